/*
 * Tests invoice numbering: a draft number continues from the highest purely numeric draft, and
 * department numbering fails with a set message for a client with no department.
 */
using System;
using Xunit;
using VelroZo;

namespace Tests.VelroZo
{
    [Collection("VelroZo")]
    public class InvoiceGenTests
    {
        readonly VelroZoDatabase db;
        public InvoiceGenTests(VelroZoDatabase db) { this.db = db; }

        [Fact]
        public void DraftBillNumberFollowsTheHighestNumericDraft()
        {
            // "DRAFT/0012A" has a letter after the digits. Only "DRAFT/0012" counts, so the next
            // draft is 0013 and keeps its four-digit width.
            foreach (string docNo in new[] { "DRAFT/0012", "DRAFT/0012A" })
                db.Scalar("INSERT INTO Journal (DocNo, TranType, TranSubType) VALUES ('" + docNo + "', 'Sales Invoice', 'Master Control')");

            var gen = new InvoiceGen { Connection = db.Connection() };
            Assert.True(gen.GenerateDraftBillNumber(), gen.ErrorMsg);
            Assert.Equal("DRAFT/0013", gen.InvoiceNumber);
        }

        [Fact]
        public void DepartmentNumberingStopsForAClientThatIsNotThere()
        {
            // No client with ID 8851 is created here, so the department lookup finds nothing.
            var gen = new InvoiceGen { Connection = db.Connection(), AutoInvoice = true, InvoiceType = "Department", ClientID = 8851 };
            Assert.False(gen.GenerateInvoiceNumber(true, true), gen.InvoiceNumber);
            Assert.True(gen.ErrorMsg == "There is no DeptID for this Client", gen.ErrorMsg);
        }
    }
}
