/*
 * Tests BillCreditNotePosting's WIP and allocation arithmetic on hand-built Journal, WIP and
 * Allocation rows in the VelroZo practice database. Methods that write run inside a transaction
 * the test opens on the object's Connection and sets as SQLTran. The test commits and closes that
 * connection before it reads the results back through the fixture. The recalculation methods are
 * given only a Connection, and their results are read straight after the call. Row IDs in the 88xx
 * range tie each test's rows together.
 */
using System;
using Xunit;
using VelroZo;

namespace Tests.VelroZo
{
    [Collection("VelroZo")]
    public class BillCreditNotePostingTests
    {
        readonly VelroZoDatabase db;
        public BillCreditNotePostingTests(VelroZoDatabase db) { this.db = db; }

        [Fact]
        public void DeletingACreditNoteGivesItsAllocationBackToTheBillsWIPBalance()
        {
            // The bill journal is 500 gross with 200 allocated, and its WIP row below has a
            // balance of 300 (500 − 200).
            int bill = Convert.ToInt32(db.Scalar("INSERT INTO Journal (TranID, TranType, TranSubType, GrossAmount, AllocAmount) VALUES (8801, 'Sales Invoice', 'Master Control', 500, 200) SELECT @@IDENTITY AS ID"));
            db.Scalar("INSERT INTO WIP (TranType, TranSubType, JournalID, ClientID, JobID, GrossAmount, AllocAmount, Balance, AllocDisc) VALUES ('Bill', 'Bills Raised', " + bill + ", 8802, 8803, 500, 200, 300, 0)");
            // The credit note 8804 has 50 allocated against the bill.
            db.Scalar("INSERT INTO Allocation (AdjTranType, AdjID, DocTranType, DocID, ClientID, JobID, Amount, Discount) VALUES ('Sales Credit Note', 8804, 'Bill', " + bill + ", 8802, 8803, 50, 0)");
            var note = new BillCreditNotePosting { Connection = db.Connection() };
            note.Connection.Open();
            note.SQLTran = note.Connection.BeginTransaction();
            // UpdateBillControl(8804) runs before UpdateAllocatedAmount("Delete"), both in the
            // same transaction, and the transaction is committed before the checks.
            note.UpdateBillControl(8804);
            note.UpdateAllocatedAmount("Delete");
            note.SQLTran.Commit();
            note.Connection.Close();
            // Removing the 50 gives 200 − 50 = 150 allocated and 300 + 50 = 350 balance.
            Assert.Equal(150.0, Convert.ToDouble(db.Scalar("SELECT AllocAmount FROM WIP WHERE JournalID = " + bill)));
            Assert.Equal(350.0, Convert.ToDouble(db.Scalar("SELECT Balance FROM WIP WHERE JournalID = " + bill)));
        }

        [Fact]
        public void ACreditNoteIsEditableOnlyWhileTheNewAllocationStaysWithinTheWIPNetAmount()
        {
            // Bills allocated 500 of the time line and this credit note took back 100 of it.
            int wip = Convert.ToInt32(db.Scalar("INSERT INTO WIP (TranType, ClientID, JobID, NetAmount, AllocAmount) VALUES ('Time', 8811, 8812, 500, 400) SELECT @@IDENTITY AS ID"));
            // This note's share of the line is −100 against WIPID wip.
            db.Scalar("INSERT INTO WIPAllocation (WIPID, AdjID, AdjTranType, Amount) VALUES (" + wip + ", 8813, 'Sales Cr. Note', -100)");
            var note = new BillCreditNotePosting { Connection = db.Connection() };
            // Taking the note's −100 out of 400 leaves 500. A new −350 gives 150, which fits
            // within the 500 net amount; 50 gives 550, which does not.
            Assert.True(note.IsEditable(8813, wip, -350));
            Assert.False(note.IsEditable(8813, wip, 50));
        }

        [Fact]
        public void ANewAccruedWIPRowTakesTheDocumentDetailsOfItsCreditNote()
        {
            // This is the credit note's own WIP row, and the new Accrued WIP row must copy its
            // DocNo and ParentClientID.
            db.Scalar("INSERT INTO WIP (JournalID, TranType, TranSubType, DocNo, RefNo, ParentClientID, ClientID, JobID, ProformaBill) VALUES (8821, 'Sales Credit Note', 'Bills Raised', 'CN8821', 'R8821', 8822, 8823, 0, 'No')");
            // TranDate, PeriodNo and CurrentStatus are set before UpdateWIP, which is given none
            // of them as arguments.
            var note = new BillCreditNotePosting { Connection = db.Connection(), TranDate = new DateTime(2024, 6, 3), PeriodNo = 6, CurrentStatus = "" };
            note.Connection.Open();
            note.SQLTran = note.Connection.BeginTransaction();
            // ErrorMsg is the failure message if UpdateWIP returns false.
            Assert.True(note.UpdateWIP(8821, 8823, 8824, "Accrued WIP", 50, 0), note.ErrorMsg);
            note.SQLTran.Commit();
            note.Connection.Close();
            Assert.Equal("CN8821", db.Scalar("SELECT DocNo FROM WIP WHERE JournalID = 8821 AND TranSubType = 'Accrued WIP'").ToString().Trim());
            Assert.Equal(8822, Convert.ToInt32(db.Scalar("SELECT ParentClientID FROM WIP WHERE JournalID = 8821 AND TranSubType = 'Accrued WIP'")));
        }

        [Fact]
        public void AClientRecalculationGivesAJournalWithBillAndReceiptWIPBothAllocations()
        {
            int journal = Convert.ToInt32(db.Scalar("INSERT INTO Journal (TranID, TranType, TranSubType, ClientID, GrossAmount, AllocAmount) VALUES (8891, 'Fees Journal', 'Master Control', 8892, 100, 0) SELECT @@IDENTITY AS ID"));
            // Two WIP rows share the journal: a Fees Journal line with 30 allocated and a Receipt
            // line with 20 allocated.
            db.Scalar("INSERT INTO WIP (JournalID, TranType, TranSubType, ClientID, ParentClientID, JobID, GrossAmount, AllocAmount, AllocDisc, ConvAllocDisc) VALUES (" + journal + ", 'Fees Journal', 'Bills Raised', 8892, 8892, 0, 60, 30, 0, 0)");
            db.Scalar("INSERT INTO WIP (JournalID, TranType, TranSubType, ClientID, ParentClientID, JobID, GrossAmount, AllocAmount, AllocDisc, ConvAllocDisc) VALUES (" + journal + ", 'Receipt', 'Receipt', 8892, 8892, 0, 40, 20, 0, 0)");

            new BillCreditNotePosting { Connection = db.Connection() }.UpdateJournalAllocAmount(8892);

            // Both rows count, so the journal gets 30 + 20 = 50, not just one of them.
            Assert.Equal(50.0, Convert.ToDouble(db.Scalar("SELECT AllocAmount FROM Journal WHERE ID = " + journal)));
        }

        [Fact]
        public void AClientRecalculationGivesABillThatIsBothDocumentAndAdjusterBothAllocations()
        {
            // The bill's WIP row starts with nothing allocated.
            db.Scalar("INSERT INTO WIP (JournalID, TranType, TranSubType, ClientID, ParentClientID, JobID, GrossAmount, AllocAmount, AllocDisc) VALUES (8895, 'Bill', 'Bills Raised', 8896, 8896, 3, 200, 0, 0)");
            // The bill is the document here, with 50 received against it.
            db.Scalar("INSERT INTO Allocation (DocID, DocTranType, AdjID, AdjTranType, Amount, Discount, ConvDiscount, ClientID, JobID) VALUES (8895, 'Bill', 8897, 'Receipt', 50, 0, 0, 8896, 3)");
            // The same bill is the adjuster here, with 30 set against credit note 8898.
            db.Scalar("INSERT INTO Allocation (DocID, DocTranType, AdjID, AdjTranType, Amount, Discount, ConvDiscount, ClientID, JobID) VALUES (8898, 'Sales Credit Note', 8895, 'Bill', 30, 0, 0, 8896, 3)");

            new BillCreditNotePosting { Connection = db.Connection() }.UpdateWIPAllocAmount(8896);

            // The recalculation adds both sides: 50 + 30 = 80.
            Assert.Equal(80.0, Convert.ToDouble(db.Scalar("SELECT AllocAmount FROM WIP WHERE JournalID = 8895")));
        }
    }
}
