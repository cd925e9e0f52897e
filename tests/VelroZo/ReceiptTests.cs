/*
 * Tests for client receipts: insert, fetch and update inside receipt transactions, an
 * allocation-grid adjustment that must finish, and a delete that restores the client's fees
 * balance even when the receipt's discount is NULL.
 */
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
            // "Add" mode with TranID 701 and net and gross both 80.
            var receipt = new Receipt
            {
                Connection = db.Connection(), Mode = "Add", TranID = 701, ClientID = client, DocNo = "L1", RefNo = "CHQ1", PayType = "Cheque",
                DocDate = new DateTime(2024, 6, 3), TranDate = new DateTime(2024, 6, 3), Narration = "Payment", NetAmount = 80, GrossAmount = 80, Reconciled = "No"
            };
            receipt.BeginTransaction();
            Assert.True(receipt.InsertClientReceiptData(), receipt.ErrorMsg);
            receipt.EndTransaction();
            // The receipt's ID is found from its Master Control journal row, since the insert is
            // checked only through the database.
            int id = Convert.ToInt32(db.Scalar("SELECT ID FROM JOURNAL WHERE TRANID = 701 AND TRANTYPE = 'Receipt' AND TRANSUBTYPE = 'Master Control'"));

            var read = new Receipt { Connection = db.Connection(), ID = id };
            // FetchData returns a DataTable whose columns are read by upper-case names.
            DataTable table = read.FetchData();
            Assert.Equal(80.0, Convert.ToDouble(table.Rows[0]["GROSSAMOUNT"]));
            Assert.Equal("CHQ1", table.Rows[0]["REFNO"].ToString().Trim());

            // The same object is switched to "Edit" and saved in a new transaction, so only RefNo
            // changes.
            receipt.Mode = "Edit";
            receipt.RefNo = "CHQ2";
            receipt.BeginTransaction();
            Assert.True(receipt.UpdateClientReceiptData(), receipt.ErrorMsg);
            receipt.EndTransaction();
            Assert.Equal("CHQ2", db.Scalar("SELECT REFNO FROM JOURNAL WHERE ID = " + id).ToString().Trim());
        }

        [Fact]
        public void AllocationGridWithNoUnallocatedReceiptFinishes()
        {
            // One line for client 5, job 6 allocates 40 with no discount, against a header of 40
            // with nothing allocated yet.
            var lines = new DataTable();
            foreach (string column in new[] { "CLIENTID", "JOBID", "THISALLOC", "DISCOUNT" }) lines.Columns.Add(column);
            lines.Rows.Add(5, 6, 40, 0);
            var header = new DataTable();
            foreach (string column in new[] { "CLIENTID", "JOBID", "AMOUNT", "ALLOCATED" }) header.Columns.Add(column);
            header.Rows.Add(5, 6, 40, 0);
            var receipt = new Receipt { Connection = db.Connection(), JobDataTable = lines, HeaderTable = header };
            // The connection is opened by the test before the call.
            receipt.Connection.Open();
            // Runs on another task so that, if the adjustment never ends, the test fails after 20
            // seconds instead of hanging the run.
            var run = System.Threading.Tasks.Task.Run(() => receipt.AdjustAllocationGrid(6));
            Assert.True(run.Wait(20000), "the allocation never finished");
        }

        [Fact]
        public void DeletingAReceiptWithNoDiscountStillReversesTheFeesBalance()
        {
            int client = Convert.ToInt32(db.Scalar("INSERT INTO Client (Code, FeesBalance) VALUES ('REC2', 0) SELECT @@IDENTITY AS ID"));
            // DiscAmount is NULL, the case the delete must get through.
            int id = Convert.ToInt32(db.Scalar("INSERT INTO Journal (TranID, TranType, TranSubType, ClientID, GrossAmount, DiscAmount) VALUES (702, 'Receipt', 'Master Control', " + client + ", 80, NULL) SELECT @@IDENTITY AS ID"));
            var receipt = new Receipt { Connection = db.Connection(), DelConnection = db.Connection() };

            Assert.True(receipt.DeleteData(id, 702, client, 0), receipt.ErrorMsg);

            // The fees balance goes from 0 to 80: the receipt's gross amount is added back despite
            // the NULL discount.
            Assert.Equal(80.0, Convert.ToDouble(db.Scalar("SELECT FeesBalance FROM Client WHERE ID = " + client)));
        }
    }
}
