/*
 * Drives WIPJournal and UserLock against the shared VelroZo database, with each test creating its
 * own rows and checking the results by direct SQL. The first test takes one journal through
 * insert, fetch, update and batch delete, and watches the client's WIPBalance rise by the net
 * amount and fall back to zero. The second saves a line with no PostDate and lists its batch. The
 * third checks what SetLock does with a client lock the same user already holds.
 */
using System;
using System.Data;
using Xunit;
using VelroZo;

namespace Tests.VelroZo
{
    [Collection("VelroZo")]
    public class WIPTests
    {
        readonly VelroZoDatabase db;
        public WIPTests(VelroZoDatabase db) { this.db = db; }

        [Fact]
        public void WIPJournalIsInsertedFetchedAndUpdatedAndMovesTheClientWIPBalance()
        {
            int client = Convert.ToInt32(db.Scalar("INSERT INTO Client (Code, WIPBalance) VALUES ('WIP1', 0) SELECT @@IDENTITY AS ID"));
            var wip = new WIPJournal { Connection = db.Connection(), TranDate = DateTime.Today, PostDate = DateTime.Today, ClientID = client, NetAmount = 150, Narration = "Work" };
            Assert.True(wip.InsertData(), wip.ErrorMsg);
            // Inserting a journal of 150 for a client that starts at 0 leaves its WIPBalance at
            // 150.
            Assert.Equal(150.0, Convert.ToDouble(db.Scalar("SELECT WIPBalance FROM Client WHERE ID = " + client)));

            var read = new WIPJournal { Connection = db.Connection(), ID = wip.ID };
            Assert.True(read.FetchData(), read.ErrorMsg);
            // Narration is trimmed before comparing, so trailing padding from the stored column
            // does not fail the check.
            Assert.Equal("Work", read.Narration.Trim());
            Assert.Equal(150.0, read.NetAmount);

            read.Narration = "More work";
            Assert.True(read.UpdateData(), read.ErrorMsg);
            Assert.Equal("More work", db.Scalar("SELECT Narration FROM WIP WHERE ID = " + wip.ID).ToString().Trim());

            // DeleteBatchData removes every row of the journal's batch, found through the BatchID
            // set on insert, and the client's balance returns from 150 to 0.
            Assert.True(read.DeleteBatchData(), read.ErrorMsg);
            Assert.Equal(0, Convert.ToInt32(db.Scalar("SELECT COUNT(*) FROM WIP WHERE BatchID = " + wip.BatchID)));
            Assert.Equal(0.0, Convert.ToDouble(db.Scalar("SELECT WIPBalance FROM Client WHERE ID = " + client)));
        }

        [Fact]
        public void AJournalLineSavedWithoutAPostDateIsFetchedAndListed()
        {
            var wip = new WIPJournal { Connection = db.Connection(), TranDate = DateTime.Today, NetAmount = 20, Narration = "Undated" };
            Assert.True(wip.InsertData(), wip.ErrorMsg);

            var read = new WIPJournal { Connection = db.Connection(), ID = wip.ID };
            Assert.True(read.FetchData(), read.ErrorMsg);
            // The grid is fetched by BatchID alone, with a date format and an empty second
            // argument, and the unset PostDate comes back as DBNull.
            DataTable lines = new WIPJournal { Connection = db.Connection(), BatchID = wip.BatchID }.FetchGridData("dd/MM/yyyy", "");
            Assert.NotNull(lines);
            Assert.Equal(DBNull.Value, lines.Rows[0]["PostDate"]);
        }

        [Fact]
        public void LockingAJournalKeepsTheUsersOwnClientLock()
        {
            // This journal row of batch 9911 names client 9912, the client that SetLock reaches.
            // Both numbers are fixed and not taken from identity values.
            db.Scalar("INSERT INTO WIP (BatchID, TranType, ClientID) VALUES (9911, 'Journal', 9912)");
            UserLock clientLock = new UserLock { Connection = db.Connection(), UserID = 1, LockCode = "CA", LockUNO = 9912 };
            Assert.True(clientLock.Insertlock(), clientLock.ErrorMsg);
            var wip = new WIPJournal { Connection = db.Connection(), UserID = 1, BatchID = 9911 };
            Assert.True(wip.SetLock(), wip.ErrorMsg);
            // After SetLock, the user's own lock on that client is still present exactly once,
            // stored under the item text CA:9912 built from LockCode and LockUNO.
            Assert.Equal(1, Convert.ToInt32(db.Scalar("SELECT COUNT(*) FROM UserLock WHERE LockItem = 'CA:9912'")));
        }
    }
}
