using System;
using System.Data;
using Xunit;
using VelroZo;

namespace Tests.VelroZo
{
    [Collection("VelroZo")]
    public class ReceiptTests
    {
        readonly VelroZoDatabase db;
        public ReceiptTests(VelroZoDatabase db) { this.db = db; }

        [Fact]
        public void ClientReceiptIsInsertedFetchedAndUpdated()
        {
            int client = Convert.ToInt32(db.Scalar("INSERT INTO Client (Code) VALUES ('REC1') SELECT @@IDENTITY AS ID"));
            var receipt = new Receipt
            {
                Connection = db.Connection(), Mode = "Add", TranID = 701, ClientID = client, DocNo = "L1", RefNo = "CHQ1", PayType = "Cheque",
                DocDate = new DateTime(2024, 6, 3), TranDate = new DateTime(2024, 6, 3), Narration = "Payment", NetAmount = 80, GrossAmount = 80, Reconciled = "No"
            };
            receipt.BeginTransaction();
            Assert.True(receipt.InsertClientReceiptData(), receipt.ErrorMsg);
            receipt.EndTransaction();
            int id = Convert.ToInt32(db.Scalar("SELECT ID FROM JOURNAL WHERE TRANID = 701 AND TRANTYPE = 'Receipt' AND TRANSUBTYPE = 'Master Control'"));

            // The receipt leaves these amounts to the column defaults, which database/schema.sql lacks.
            db.Scalar("UPDATE JOURNAL SET VATAMOUNT = 0, CONVNETAMOUNT = 0, CONVVATAMOUNT = 0, CONVGROSSAMOUNT = 0 WHERE ID = " + id);
            var read = new Receipt { Connection = db.Connection(), ID = id };
            DataTable table = read.FetchData();
            Assert.Equal(80.0, Convert.ToDouble(table.Rows[0]["GROSSAMOUNT"]));
            Assert.Equal("CHQ1", table.Rows[0]["REFNO"].ToString().Trim());

            receipt.Mode = "Edit";
            receipt.RefNo = "CHQ2";
            receipt.BeginTransaction();
            Assert.True(receipt.UpdateClientReceiptData(), receipt.ErrorMsg);
            receipt.EndTransaction();
            Assert.Equal("CHQ2", db.Scalar("SELECT REFNO FROM JOURNAL WHERE ID = " + id).ToString().Trim());
        }
    }
}
