/*
 * Exercises bank postings. BankTransfer.InsertData adds to the Credit and Debit totals of two
 * NominalAnalysis rows, and DeleteData on the reloaded transfer takes them back off.
 * BankMaster.IsTransactionExists reports a bank as in use when a ClientReceipt refers to it.
 */
using System;
using Xunit;
using VelroZo;

namespace Tests.VelroZo
{
    [Collection("VelroZo")]
    public class BankTests
    {
        readonly VelroZoDatabase db;
        public BankTests(VelroZoDatabase db) { this.db = db; }

        /// <summary>
        /// Reads one named column of a NominalAnalysis row as a decimal. The column name is placed
        /// straight into the SQL, so it must be a real column such as Credit or Debit.
        /// </summary>
        decimal Balance(int id, string column) => Convert.ToDecimal(db.Scalar("SELECT " + column + " FROM NominalAnalysis WHERE ID = " + id));

        [Fact]
        public void BankTransferPostsAndReversesTheJournalAmountOnBothBanks()
        {
            // Both accounts start at zero, so after posting their totals equal exactly what the
            // transfer added.
            int from = Convert.ToInt32(db.Scalar("INSERT INTO NominalAnalysis (Code, Credit, Debit) VALUES ('BKA', 0, 0) SELECT @@IDENTITY AS ID"));
            int to = Convert.ToInt32(db.Scalar("INSERT INTO NominalAnalysis (Code, Credit, Debit) VALUES ('BKB', 0, 0) SELECT @@IDENTITY AS ID"));
            var transfer = new BankTransfer
            {
                Connection = db.Connection(), TranDate = new DateTime(2024, 5, 2), PeriodNo = 1, RefNo = "TR1", Narration = "Move",
                FromBankAccountID = from, ToBankAccountID = to, Amount = 100, SameCurrencyFromAmount = 95
            };
            Assert.True(transfer.InsertData(), transfer.ErrorMsg);
            // Amount is 100 but both accounts move by 95, so SameCurrencyFromAmount is the figure
            // posted to the nominal totals.
            Assert.Equal(95m, Balance(from, "Credit"));
            Assert.Equal(95m, Balance(to, "Debit"));

            // The reversal runs on the record as reloaded from the database, and both totals fall
            // back from 95 to 0.
            Assert.True(transfer.FetchData(), transfer.ErrorMsg);
            Assert.True(transfer.DeleteData(), transfer.ErrorMsg);
            Assert.Equal(0m, Balance(from, "Credit"));
            Assert.Equal(0m, Balance(to, "Debit"));
        }

        [Fact]
        public void BankUsedOnlyByAClientReceiptIsInUse()
        {
            int bank = Convert.ToInt32(db.Scalar("INSERT INTO BankMaster (BankCode, BankName) VALUES ('RCPT', 'Receipts') SELECT @@IDENTITY AS ID"));
            // The receipt is this bank's only reference, so a true result shows ClientReceipt is
            // among the tables the check searches.
            db.Scalar("INSERT INTO ClientReceipt (BankID, Amount) VALUES (" + bank + ", 10)");
            var master = new BankMaster { Connection = db.Connection(), ID = bank };
            Assert.True(master.IsTransactionExists(), master.ErrorMsg);
        }
    }
}
