/*
 * Tests BillPosting against the shared test database. They post a bill, read it back and edit it,
 * convert a journal line by a currency factor, and run each posting check twice over a
 * one-connection pool. They also confirm that the adjusted allocation is read through an open
 * transaction, and that a load failure is reported in ErrorMsg. Each test seeds rows with raw SQL
 * through db.Scalar and then checks the stored columns directly, so the assertions do not depend
 * on the class reading its own writes. Post wraps InsertBill in a transaction it opens itself.
 */
using System;
using System.Data.SqlClient;
using Xunit;
using VelroZo;

namespace Tests.VelroZo
{
    /// <summary>
    /// Joins the "VelroZo" xUnit collection, so this class shares the VelroZoDatabase fixture with
    /// the other classes in it, and xUnit does not run those classes in parallel.
    /// </summary>
    [Collection("VelroZo")]
    public class BillPostingTests
    {
        readonly VelroZoDatabase db;
        public BillPostingTests(VelroZoDatabase db) { this.db = db; }

        /// <summary>
        /// Opens the connection and stores a new transaction on SQLTran before InsertBill, so the
        /// bill's commands run inside it. The transaction is committed only when InsertBill returns
        /// true. On false the connection is closed with the transaction still pending, and
        /// SqlClient rolls it back.
        /// </summary>
        bool Post(BillPosting bill, string mode)
        {
            bill.Connection.Open();
            bill.SQLTran = bill.Connection.BeginTransaction();
            bool posted = bill.InsertBill(mode, false);
            if (posted) bill.SQLTran.Commit();
            bill.Connection.Close();
            return posted;
        }

        [Fact]
        public void BillIsPostedFetchedAndEdited()
        {
            // @@IDENTITY returns the key of the client row just inserted, which the bill then
            // posts against.
            int client = Convert.ToInt32(db.Scalar("INSERT INTO Client (Code) VALUES ('BILL1') SELECT @@IDENTITY AS ID"));
            var bill = new BillPosting
            {
                Connection = db.Connection(), TranID = 501, ClientID = client, TranDate = new DateTime(2024, 6, 3), DocNo = "INV1", REFNO = "R1",
                Narration = "Fees", NetAmount = 100, VATAmount = 23, VATRate = 23, VATCode = "S", YearFlag = "C", ProformaBill = "No",
                IgnoreWIP = "No", FixedBill = "No", CurrentStatus = ""
            };
            // Passing ErrorMsg as the assertion message makes a failed post show the reason the
            // class recorded.
            Assert.True(Post(bill, "Add"), bill.ErrorMsg);
            // The Master Control debit is the gross amount: NetAmount 100 plus VATAmount 23 gives
            // 123.
            Assert.Equal(123.0, Convert.ToDouble(db.Scalar("SELECT DEBIT FROM JOURNAL WHERE TRANID = 501 AND TRANSUBTYPE = 'Master Control'")));

            // The bill leaves DISCAMOUNT to the column default, which database/schema.sql lacks.
            db.Scalar("UPDATE JOURNAL SET DISCAMOUNT = 0 WHERE TRANID = 501");
            // A fresh object with only TranID set shows that FetchData loads the bill from the
            // transaction number alone.
            var read = new BillPosting { Connection = db.Connection(), TranID = 501 };
            Assert.True(read.FetchData(), read.ErrorMsg);
            Assert.Equal("INV1", read.DocNo.Trim());
            Assert.Equal("Fees", read.Narration.Trim());

            // Post closed the previous connection, so the edit is posted on a new one.
            bill.Connection = db.Connection();
            bill.NetAmount = 200;
            bill.VATAmount = 46;
            Assert.True(Post(bill, "Edit"), bill.ErrorMsg);
            // Expected 246 is the new net 200 plus VAT 46. Limiting the query to the lowest
            // journal ID of transaction 501 makes the scalar read a single row, and that row must
            // be the Master Control line.
            Assert.Equal(246.0, Convert.ToDouble(db.Scalar("SELECT DEBIT FROM JOURNAL WHERE TRANID = 501 AND TRANSUBTYPE = 'Master Control' AND ID = (SELECT MIN(ID) FROM JOURNAL WHERE TRANID = 501)")));
        }

        [Fact]
        public void JournalLineIsConvertedWithTheCurrencyFactor()
        {
            // Seeds an Analysis line with net 100 and VAT 20, crediting the gross of 120.
            db.Scalar("INSERT INTO JOURNAL (TRANTYPE, TRANSUBTYPE, TRANID, DEBIT, CREDIT, NETAMOUNT, VATAMOUNT) VALUES ('Sales Invoice', 'Analysis', 503, 0, 120, 100, 20)");
            var bill = new BillPosting { Connection = db.Connection(), TranID = 503, CurrencyFactor = 0.8 };
            bill.Connection.Open();
            // Runs on the opened connection without setting SQLTran.
            bill.RecalculateConvertedAmount();
            bill.Connection.Close();
            Assert.Equal("", bill.ErrorMsg);
            // Each stored amount is scaled by the factor 0.8: net 100 becomes 80, VAT 20 becomes
            // 16 and gross 120 becomes 96.
            foreach (var converted in new[] { Tuple.Create("CONVNETAMOUNT", 80.0), Tuple.Create("CONVVATAMOUNT", 16.0), Tuple.Create("CONVGROSSAMOUNT", 96.0) })
                Assert.Equal(converted.Item2, Convert.ToDouble(db.Scalar("SELECT " + converted.Item1 + " FROM JOURNAL WHERE TRANID = 503")));
        }

        [Fact]
        public void ChecksGiveBackTheConnectionsTheyOpen()
        {
            // With one pooled connection, a check that keeps its own connection starves the next.
            var bill = new BillPosting { Connection = new SqlConnection(db.ConnectionString + ";Max Pool Size=1;Connect Timeout=2"), ID = 601, ClientID = 1, JobID = 1 };
            // Two rounds make every check run after every other check, including after the last
            // one in the list.
            for (int round = 0; round < 2; round++)
            {
                bill.GetAdjustedAlloc();
                Assert.True(bill.IsBillDeleteable());
                Assert.True(bill.IsBillEditable());
                Assert.True(bill.IsAdjusted());
                Assert.False(bill.IsBillPaid());
                Assert.False(bill.IsWIPAllocated());
                Assert.False(bill.IsAccruedWIPAllocated());
                Assert.False(bill.IsWriteOff());
            }
            // An empty ErrorMsg shows that no check recorded a failure across both rounds.
            Assert.Equal("", bill.ErrorMsg);
        }

        [Fact]
        public void AdjustedAllocationIsReadInsideThePostingTransaction()
        {
            // Seeds a WIP allocation for journal 602 with a discount percentage of 10.
            db.Scalar("INSERT INTO WIP (TranType, TranSubType, JournalID, JobID, AllocAmount, AllocDisc, DiscPercent) VALUES ('Bill', 'Bills Raised', 602, 1, 50, 5, 10)");
            var bill = new BillPosting { Connection = db.Connection(), ID = 602 };
            bill.Connection.Open();
            // While a local transaction is pending on the connection, SqlClient refuses to run
            // commands that do not carry it. GetAdjustedAlloc therefore only succeeds here if it
            // reads through SQLTran.
            bill.SQLTran = bill.Connection.BeginTransaction();
            bill.GetAdjustedAlloc();
            bill.SQLTran.Rollback();
            bill.Connection.Close();
            // DiscPercent equals the seeded value, so the read found the WIP row.
            Assert.Equal(10.0, bill.DiscPercent);
        }

        [Fact]
        public void AFailedLoadOfTheAdjustedAllocationIsReported()
        {
            // Points at a catalog that is not there and turns off connection retries, so the open
            // fails at once.
            var bill = new BillPosting { Connection = new SqlConnection(db.ConnectionString + ";initial catalog=VelroZoMissing;ConnectRetryCount=0"), ID = 603 };
            bill.GetAdjustedAlloc();
            // The failure must come back through ErrorMsg; an exception escaping GetAdjustedAlloc
            // would fail the test before this assertion.
            Assert.NotEqual("", bill.ErrorMsg);
        }
    }
}
