/*
 * Tests for posting fees journals and keeping allocation totals in step across the Journal, WIP
 * and Allocation tables. Bill seeds a sales invoice as a Master Control journal row, a Control row
 * allocated 40, and a WIP bill of 120 with 40 allocated and a balance of 80. Most tests drive
 * FeesJournal through BeginTransaction, the call under test and EndTransaction, then read the
 * tables through Scalar. Each test uses its own TranID and client numbers, so rows left by other
 * tests do not match its queries.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Xunit;
using VelroZo;

namespace Tests.VelroZo
{
    [Collection("VelroZo")]
    public class FeesJournalTests
    {
        readonly VelroZoDatabase db;
        public FeesJournalTests(VelroZoDatabase db) { this.db = db; }

        /// <summary>
        /// Returns the Master Control row's ID, which becomes both the WIP row's JournalID and the
        /// DocID of allocations. allocAmount is SQL text, so "NULL" leaves the master's AllocAmount
        /// unset.
        /// </summary>
        int Bill(int tranID, int client, string allocAmount)
        {
            int bill = Convert.ToInt32(db.Scalar("INSERT INTO Journal (TranID, TranType, TranSubType, ClientID, JobID, GrossAmount, AllocAmount, DiscAmount) VALUES (" + tranID + ", 'Sales Invoice', 'Master Control', " + client + ", 0, 120, " + allocAmount + ", 0) SELECT @@IDENTITY AS ID"));
            db.Scalar("INSERT INTO Journal (TranID, TranType, TranSubType, ClientID, JobID, GrossAmount, AllocAmount) VALUES (" + tranID + ", 'Sales Invoice', 'Control', " + client + ", 0, 120, 40)");
            // 120 gross less 40 allocated gives the stored balance of 80.
            db.Scalar("INSERT INTO WIP (JournalID, DocNo, TranDate, TranType, TranSubType, ClientID, ParentClientID, JobID, GrossAmount, AllocAmount, AllocDisc, Balance, DiscAmount, VATAmount, ConversionRate, CostCentreID) VALUES (" + bill + ", 'B" + tranID + "', '2024-01-05', 'Bill', 'Bills Raised', " + client + ", " + client + ", 0, 120, 40, 0, 80, 0, 20, 1, 0)");
            return bill;
        }

        [Fact]
        public void PostingAFeesJournalKeepsItsIDAndADiscountOnlyAllocation()
        {
            int client = Convert.ToInt32(db.Scalar("INSERT INTO Client (Code) VALUES ('FJ1') SELECT @@IDENTITY AS ID"));
            int bill = Bill(8821, client, "0");
            var fj = new FeesJournal { Connection = db.Connection(), EnhancedLinkedClientFunction = "No" };
            // For a newly created client the only outstanding item is the seeded bill, so it is
            // row 0.
            DataTable grid = fj.FetchAllocGridData(client, 0, 0, false);
            Assert.Equal(bill.ToString(), grid.Rows[0]["JOURNALID"].ToString());
            // A discount of 5 with no THISALLOC value makes an allocation that consists only of
            // discount.
            grid.Rows[0]["DISCOUNT"] = 5.0;
            fj.TranID = 8822; fj.ClientID = client; fj.DocNo = "FJ1"; fj.TranDate = DateTime.Today;
            fj.FeesMode = "Debit"; fj.AddEditMode = "Add"; fj.NetAmount = 50; fj.VATAmount = 10; fj.AllocationDataTable = grid;
            // InsertJournal runs inside the transaction opened here, and EndTransaction closes it
            // after the posting succeeds.
            fj.BeginTransaction();
            Assert.True(fj.InsertJournal(false), fj.ErrorMsg);
            fj.EndTransaction();

            // The journal keeps the ID of its own Master Control row after posting.
            Assert.Equal(fj.ID, Convert.ToInt32(db.Scalar("SELECT ID FROM Journal WHERE TranID = 8822 AND TranSubType = 'Master Control'")));
            // The bill's master AllocAmount goes from 0 to 5, so the discount counts as allocated.
            Assert.Equal(5.0, Convert.ToDouble(db.Scalar("SELECT AllocAmount FROM Journal WHERE ID = " + bill)));
            // The Allocation row ties the bill (DocID) to this journal (AdjID) and records the
            // discount of 5.
            Assert.Equal(5.0, Convert.ToDouble(db.Scalar("SELECT Discount FROM Allocation WHERE DocID = " + bill + " AND AdjID = " + fj.ID)));
        }

        [Fact]
        public void SplitLinesAtAZeroRateBalanceTheControlRowInTheConvertedCurrency()
        {
            // CurrencyFactor 0.8 converts every amount posted under this TranID.
            var fj = new FeesJournal { Connection = db.Connection(), TranID = 8831, ClientID = 1, DocNo = "FJ3", TranDate = DateTime.Today, FeesMode = "Debit", CurrencyFactor = 0.8, IsSplitted = true };
            fj.BeginTransaction();
            Assert.True(fj.InsertBillforSplit(50, 0, "", 0, 10, 0, "Split"), fj.ErrorMsg);
            Assert.True(fj.InsertControlForCostCentre(0, 50, 10, 0), fj.ErrorMsg);
            fj.EndTransaction();

            // Net 50 plus VAT 10 is 60, and 60 × 0.8 gives 48 on each side, so debits and credits
            // balance after conversion.
            Assert.Equal(48.0, Convert.ToDouble(db.Scalar("SELECT SUM(ConvDebit) FROM Journal WHERE TranID = 8831")));
            Assert.Equal(48.0, Convert.ToDouble(db.Scalar("SELECT SUM(ConvCredit) FROM Journal WHERE TranID = 8831")));
        }

        [Fact]
        public void RemovingAllocationsRestoresTheBillBalanceAndSpreadsAnUnsetMasterTotal()
        {
            int bill = Bill(8841, 8842, "NULL");
            // The journal being removed allocated 40 to the bill, and the credit note allocated
            // nothing.
            db.Scalar("INSERT INTO Allocation (DocID, DocTranType, AdjID, AdjTranType, Amount, Discount, ClientID, JobID) VALUES (" + bill + ", 'Bill', 8843, 'Fees Journal', 40, 0, 8842, 0)");
            db.Scalar("INSERT INTO Allocation (DocID, DocTranType, AdjID, AdjTranType, Amount, Discount, ClientID, JobID) VALUES (" + bill + ", 'Bill', 8844, 'Sales Credit Note', 0, 0, 8842, 0)");

            // Only the ID is set, because removing allocations is driven by the adjuster ID 8843.
            var fj = new FeesJournal { Connection = db.Connection(), ID = 8843 };
            fj.BeginTransaction();
            // Reversing the 40 allocation takes the bill's WIP balance from 80 back to 120.
            fj.UpdateAllocatedAmount("Delete");
            Assert.True(fj.UpdateAllocatedAmtInControl(new SqlCommand("", fj.Connection, fj.SQLTran), 8843), fj.ErrorMsg);
            // The credit note shares the connection and transaction, so its update runs inside the
            // same transaction as the journal's.
            var creditNote = new FeesJournal { Connection = fj.Connection, SQLTran = fj.SQLTran, ID = 8844 };
            Assert.True(creditNote.UpdateAllocatedAmtInControl(), creditNote.ErrorMsg);
            fj.EndTransaction();

            Assert.Equal(120.0, Convert.ToDouble(db.Scalar("SELECT Balance FROM WIP WHERE JournalID = " + bill)));
            // The Control row's AllocAmount of 40 falls to 0 once no allocation remains.
            Assert.Equal(0.0, Convert.ToDouble(db.Scalar("SELECT AllocAmount FROM Journal WHERE TranID = 8841 AND TranSubType = 'Control'")));
        }

        [Fact]
        public void AnAllocationThatCannotBeSavedFailsThePostingAndLeavesTheBillAsItWas()
        {
            int client = Convert.ToInt32(db.Scalar("INSERT INTO Client (Code) VALUES ('FJ2') SELECT @@IDENTITY AS ID"));
            int bill = Bill(8851, client, "0");
            var fj = new FeesJournal { Connection = db.Connection(), EnhancedLinkedClientFunction = "No" };
            DataTable grid = fj.FetchAllocGridData(client, 0, 0, false);
            // The user allocates 30 and empties the discount cell.
            grid.Rows[0]["THISALLOC"] = 30.0;
            // An empty discount cell is the input that must make the posting fail.
            grid.Rows[0]["DISCOUNT"] = DBNull.Value;
            fj.TranID = 8852; fj.ClientID = client; fj.DocNo = "FJ2"; fj.TranDate = DateTime.Today;
            fj.FeesMode = "Debit"; fj.AddEditMode = "Add"; fj.NetAmount = 50; fj.VATAmount = 10; fj.AllocationDataTable = grid;
            fj.BeginTransaction();
            // No EndTransaction follows. Closing a SqlConnection with a pending transaction rolls
            // that transaction back.
            bool posted = fj.InsertJournal(false);
            fj.Connection.Close();
            Assert.False(posted);
            // The bill's WIP AllocAmount is still the seeded 40.
            Assert.Equal(40.0, Convert.ToDouble(db.Scalar("SELECT AllocAmount FROM WIP WHERE JournalID = " + bill)));
        }

        [Fact]
        public void AJournalWithBillAndReceiptWIPTakesBothAllocations()
        {
            int journal = Convert.ToInt32(db.Scalar("INSERT INTO Journal (TranID, TranType, TranSubType, ClientID, GrossAmount, AllocAmount) VALUES (8861, 'Fees Journal', 'Master Control', 8862, 100, 0) SELECT @@IDENTITY AS ID"));
            // The journal has two WIP rows: a bill side with 30 allocated and a receipt side with
            // 20 allocated.
            db.Scalar("INSERT INTO WIP (JournalID, TranType, TranSubType, ClientID, ParentClientID, JobID, GrossAmount, AllocAmount, AllocDisc) VALUES (" + journal + ", 'Fees Journal', 'Bills Raised', 8862, 8862, 0, 60, 30, 0)");
            db.Scalar("INSERT INTO WIP (JournalID, TranType, TranSubType, ClientID, ParentClientID, JobID, GrossAmount, AllocAmount, AllocDisc) VALUES (" + journal + ", 'Receipt', 'Receipt', 8862, 8862, 0, 40, 20, 0)");

            new FeesJournal { Connection = db.Connection() }.UpdateLinkJournalAllocAmount(journal, 8862);

            // 30 + 20 gives the journal's AllocAmount of 50.
            Assert.Equal(50.0, Convert.ToDouble(db.Scalar("SELECT AllocAmount FROM Journal WHERE ID = " + journal)));
        }

        [Fact]
        public void ABillThatIsBothDocumentAndAdjusterGetsBothAllocations()
        {
            db.Scalar("INSERT INTO WIP (JournalID, TranType, TranSubType, ClientID, ParentClientID, JobID, GrossAmount, AllocAmount, AllocDisc) VALUES (8871, 'Bill', 'Bills Raised', 8872, 8872, 3, 200, 0, 0)");
            // As a document, the bill receives 50 from a receipt.
            db.Scalar("INSERT INTO Allocation (DocID, DocTranType, AdjID, AdjTranType, Amount, Discount, ClientID, JobID) VALUES (8871, 'Bill', 8873, 'Receipt', 50, 0, 8872, 3)");
            // As an adjuster, the same bill gives 30 to a credit note.
            db.Scalar("INSERT INTO Allocation (DocID, DocTranType, AdjID, AdjTranType, Amount, Discount, ClientID, JobID) VALUES (8874, 'Sales Credit Note', 8871, 'Bill', 30, 0, 8872, 3)");

            var fj = new FeesJournal { Connection = db.Connection() };
            fj.BeginTransaction();
            fj.RecalculateJournalAllocAmount(8872, 8872, 3);
            fj.EndTransaction();

            // Both directions are counted: 50 + 30 = 80.
            Assert.Equal(80.0, Convert.ToDouble(db.Scalar("SELECT AllocAmount FROM WIP WHERE JournalID = 8871")));
        }
    }
}
