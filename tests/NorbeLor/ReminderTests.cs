/*
 * Runs the reminder side against the shared NorbeLor database. It covers the user and connection
 * that frmReminderMain sets up, task reminders fetched, snoozed and stopped through ReminderData,
 * the task and reminder dialogs, snooze intervals, and quote reminders through Quotes. Each test
 * inserts its own row, reads its ID back and filters the fetched DataTable by that ID, so rows
 * other tests leave behind do not change the result. Snooze times are checked against a window
 * around DateTime.Now rather than an exact value, since they are computed at call time.
 */
using System;
using System.Data;
using global::NorbeLor;
using Xunit;

namespace Tests.NorbeLor
{
    /// <summary>
    /// The start and the reminder jobs: frmReminderMain's set-up against the database, due task
    /// and quote reminders, snoozing and stopping them.
    /// </summary>
    [Collection("NorbeLor")]
    public class ReminderTests
    {
        readonly NorbeLorDatabase db;

        public ReminderTests(NorbeLorDatabase db) { this.db = db; }

        [Fact]
        public void StartSignsInTheAdministratorAndLoadsTheSettings()
        {
            // These are asserted before any form exists, so the logon user and staff ID must
            // already be set when this test starts.
            Assert.Equal("SYSADM", RelateVariables.LogonUser.StaffCode);
            Assert.Equal(db.StaffID, RelateVariables.StaffID);
            using (var frmMain = new frmReminderMain())
            {
                // The connection string and open connection are checked only inside the using
                // block, after frmReminderMain's constructor has run.
                Assert.Equal(db.ConnectionString, RelateVariables.ConnectionString);
                Assert.Equal(ConnectionState.Open, RelateVariables.Conn.State);
            }
        }

        [Fact]
        public void DueTaskReminderIsFetchedSnoozedAndStopped()
        {
            // RemindTime and StartDateTime lie in the past, so the task counts as due for the
            // current time passed to FetchReminder.
            db.Scalar("INSERT INTO Task (TaskDesc, StaffID, TaskRemind, RemindTime, StartDateTime, EndDateTime, TaskType) VALUES ('Call the bank', "
                + db.StaffID + ", 'Yes', '2020-01-01 09:00', '2020-01-01 09:00', '2020-01-01 10:00', 'Task')");
            int intTaskID = Convert.ToInt32(db.Scalar("SELECT MAX(ID) FROM Task"));
            var objReminder = new global::VelroZo.ReminderData { Connection = db.Connection() };

            DataRow[] drDue = objReminder.FetchReminder(db.StaffID, DateTime.Now).Select("ID = " + intTaskID);
            Assert.Single(drDue);
            Assert.Equal("Call the bank", drDue[0]["TaskDesc"]);

            // With the stop flag false, the "2 hours" interval is stored as SnoozeDateTime. The
            // window of 115 to 125 minutes from now allows for time spent between the call and the
            // check.
            objReminder.UpdateSnoozeDateTimeStatus(intTaskID, "2 hours", false);
            DateTime dtSnooze = Convert.ToDateTime(db.Scalar("SELECT SnoozeDateTime FROM Task WHERE ID = " + intTaskID));
            Assert.InRange(dtSnooze, DateTime.Now.AddMinutes(115), DateTime.Now.AddMinutes(125));

            // Passing true with an empty interval stops the reminder, after which the task is no
            // longer listed even though its remind time is past.
            objReminder.UpdateSnoozeDateTimeStatus(intTaskID, "", true);
            Assert.Empty(objReminder.FetchReminder(db.StaffID, DateTime.Now).Select("ID = " + intTaskID));
        }

        [Fact]
        public void ReminderDialogShowsTheTaskAndSnoozesOnClose()
        {
            db.Scalar("INSERT INTO Task (TaskDesc, StaffID, TaskRemind, RemindTime, StartDateTime, EndDateTime, TaskType) VALUES ('File the return', "
                + db.StaffID + ", 'Yes', '2020-01-01 09:00', '2020-01-01 09:00', '2020-01-01 10:00', 'Task')");
            int intTaskID = Convert.ToInt32(db.Scalar("SELECT MAX(ID) FROM Task"));
            var objSettings = new global::VelroZo.clsSettings { Connection = db.Connection() };
            objSettings.FetchData();

            using (var frmTask = new frm_TaskDlg(intTaskID, db.ConnectionString, objSettings))
            {
                frmTask.Show();
                frmTask.Close();
            }
            using (var frmDlg = new frm_ReminderDlg(DateTime.Now, DateTime.Now, DateTime.Now.AddHours(1), "File the return", intTaskID, "", "", true, "Task", db.StaffID, intTaskID, db.ConnectionString, objSettings, false))
            {
                frmDlg.Show();
                // The snooze combo is private and is set after Show, so closing works from the
                // value typed here. "1 day" is accepted anywhere from 23 to 25 hours ahead.
                var cmbSnooze = (Relate.Controls.RelateComboBox)typeof(frm_ReminderDlg).GetField("cmb_SnoozeDateTime", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(frmDlg);
                cmbSnooze.Text = "1 day";
                frmDlg.Close();
            }
            DateTime dtSnooze = Convert.ToDateTime(db.Scalar("SELECT SnoozeDateTime FROM Task WHERE ID = " + intTaskID));
            Assert.InRange(dtSnooze, DateTime.Now.AddHours(23), DateTime.Now.AddHours(25));
        }

        [Fact]
        public void SnoozeIntervalsCountFromNow()
        {
            // Each interval is a count and a unit (weeks, minutes or days here). The result must
            // fall close to now plus that span: one minute either side for weeks and days, two
            // minutes wide for the minutes case.
            Assert.InRange(global::VelroZo.ReminderData.GetSnoozeDateTime("1 week"), DateTime.Now.AddDays(7).AddMinutes(-1), DateTime.Now.AddDays(7).AddMinutes(1));
            Assert.InRange(global::VelroZo.ReminderData.GetSnoozeDateTime("15 minutes"), DateTime.Now.AddMinutes(14), DateTime.Now.AddMinutes(16));
            Assert.InRange(global::VelroZo.ReminderData.GetSnoozeDateTime("3 days"), DateTime.Now.AddDays(3).AddMinutes(-1), DateTime.Now.AddDays(3).AddMinutes(1));
        }

        [Fact]
        public void OpenQuoteIsRemindedUntilItsReminderIsStopped()
        {
            // Only the creation fields are set here, and that is enough for FetchRemainderData to
            // list the quote for this staff member.
            var objQuote = new global::VelroZo.Quotes { Connection = db.Connection(), RefNo = "Q-1", Description = "Year-end accounts", Amount = 1200, CreatedBy = db.StaffID, LastChangedBy = db.StaffID, QuoteDate = DateTime.Today };
            int intQuoteID = objQuote.InsertData();
            Assert.True(intQuoteID > 0);

            var objQuotes = new global::VelroZo.Quotes { Connection = db.Connection() };
            DataRow[] drDue = objQuotes.FetchRemainderData(db.StaffID).Select("ID = " + intQuoteID);
            Assert.Single(drDue);
            Assert.Equal("Q-1", drDue[0]["REFNO"]);

            // Stopping uses ReminderData's quote variant, on a fresh instance that shares only the
            // database with objQuote.
            new global::VelroZo.ReminderData { Connection = db.Connection() }.UpdateSnoozeDateTimeStatusForQuotes(intQuoteID, "", true);
            Assert.Empty(objQuotes.FetchRemainderData(db.StaffID).Select("ID = " + intQuoteID));

            objQuote.Accepted = "Yes";
            // UpdateData must report exactly one row changed, and the stored Accepted column is
            // then read back directly.
            Assert.Equal(1, objQuote.UpdateData());
            Assert.Equal("Yes", db.Scalar("SELECT Accepted FROM Quote WHERE ID = " + intQuoteID));
        }

        [Fact]
        public void QuoteReminderShowsTheQuoteAndSnoozesOnClose()
        {
            var objQuote = new global::VelroZo.Quotes { Connection = db.Connection(), RefNo = "Q-2", Description = "Payroll", Amount = 300, CreatedBy = db.StaffID, LastChangedBy = db.StaffID, QuoteDate = DateTime.Today };
            int intQuoteID = objQuote.InsertData();
            // Convert.ToDateTime(null) gives DateTime.MinValue, which is passed for each date the
            // quote does not have.
            DateTime dtNone = Convert.ToDateTime(null);
            using (var frmDlg = new frm_QuotesReminderDlg(db.ConnectionString, intQuoteID, 0, "No", "No", "", "Payroll", "", 300, 0, DateTime.Today, dtNone, dtNone, "Q-2", 0, 0, db.StaffID, dtNone, 0))
            {
                frmDlg.Show();
                using (var frmQuote = new frm_QuotesDlg(intQuoteID, 0, "No", "No", "", "Payroll", "", 300, 0, DateTime.Today, dtNone, dtNone, "Q-2", 0, 0, db.StaffID, dtNone, 0))
                {
                    frmQuote.Show();
                    frmQuote.Close();
                }
                var cmbSnooze = (Relate.Controls.RelateComboBox)typeof(frm_QuotesReminderDlg).GetField("cmb_SnoozeDateTime", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(frmDlg);
                cmbSnooze.Text = "4 hours";
                frmDlg.Close();
            }
            DateTime dtSnooze = Convert.ToDateTime(db.Scalar("SELECT SnoozeDateTime FROM Quote WHERE ID = " + intQuoteID));
            // "4 hours" is accepted within 3.9 to 4.1 hours, six minutes either side.
            Assert.InRange(dtSnooze, DateTime.Now.AddHours(3.9), DateTime.Now.AddHours(4.1));
        }
    }
}
