using System;
using Xunit;
using VelroZo;

namespace Tests.VelroZo
{
    [Collection("VelroZo")]
    public class PurchaseInvoiceTests
    {
        readonly VelroZoDatabase db;
        public PurchaseInvoiceTests(VelroZoDatabase db) { this.db = db; }

        [Fact]
        public void PurchaseInvoiceIsInsertedFetchedAndUpdatedAndRaisesTheSupplierBalance()
        {
            int name = Convert.ToInt32(db.Scalar("INSERT INTO Name (Name) VALUES ('Paper Co') SELECT @@IDENTITY AS ID"));
            var saved = new Supplier { Connection = db.Connection() };
            saved.InitDatabaseFields();
            saved.Code = "SUP1";
            saved.NameID = name;
            Assert.True(saved.InsertData(), saved.ErrorMsg);
            int supplier = saved.ID;
            var invoice = new PurchaseInvoice
            {
                Connection = db.Connection(), TranID = 601, TranDate = new DateTime(2024, 6, 3), InvoiceNo = "PI1", SupplierID = supplier,
                Narration = "Stationery", NetAmount = 50, VATAmount = 11.5, GrossAmount = 61.5, RelateUser = true
            };
            Assert.True(invoice.InsertData(), invoice.ErrorMsg);
            Assert.Equal(61.5, Convert.ToDouble(db.Scalar("SELECT Balance FROM Supplier WHERE ID = " + supplier)));

            var read = new PurchaseInvoice { Connection = db.Connection(), ID = invoice.ID };
            Assert.True(read.FetchData(), read.ErrorMsg);
            Assert.Equal("PI1", read.InvoiceNo.Trim());
            Assert.Equal(61.5, read.GrossAmount);
            Assert.Equal("Paper Co", read.SupplierName.Trim());

            read.Narration = "Paper";
            Assert.True(read.UpdateData(), read.ErrorMsg);
            Assert.Equal("Paper", db.Scalar("SELECT Narration FROM Journal WHERE ID = " + invoice.ID).ToString().Trim());
        }
    }
}
