/*
 * Checks the follow-up browser against the shared NorbeLor database: a memo due for follow-up and
 * assigned to the fixture's staff member must appear under its kind in the first node of the
 * pending-alert tree, and ticking the alert check box before showing and closing the form must set
 * that row's ReminderShown to No.
 */
using System;
using System.Reflection;
using global::NorbeLor;
using Xunit;

namespace Tests.NorbeLor
{
    /// <summary>
    /// The follow-up browser: due follow-ups assigned to the staff member are listed by kind, and
    /// closing with "stop reminding" turns their reminder off.
    /// </summary>
    [Collection("NorbeLor")]
    public class FollowUpTests
    {
        readonly NorbeLorDatabase db;

        public FollowUpTests(NorbeLorDatabase db) { this.db = db; }

        [Fact]
        public void DueFollowUpIsListedAndStoppedOnClose()
        {
            db.Scalar("INSERT INTO Communication (Subject, CommType, AssignToID, FollowupDate, ReminderShown, Completed, StartDate) VALUES ('Chase the VAT return', 'Memo', "
                + db.StaffID + ", '2020-01-01 09:00', 'Yes', 'No', '2020-01-01 09:00')");
            // MAX(ID) is taken as the new row's key, which holds only while nothing else inserts
            // into Communication between the two statements.
            int intCommID = Convert.ToInt32(db.Scalar("SELECT MAX(ID) FROM Communication"));

            using (var frmBrw = new frmFollowUpBrw(db.ConnectionString, db.StaffID))
            {
                Assert.Equal("Memo - For Follow-up (1)", frmBrw.trl_PendingAlert.Nodes[0].GetValue(1));
                // chk_Alert is private, so it is read by reflection; the cast throws if the
                // field's type changes.
                var chkAlert = (Relate.Controls.RelateCheckEdit)typeof(frmFollowUpBrw).GetField("chk_Alert", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(frmBrw);
                chkAlert.Checked = true;
                frmBrw.Show();
                frmBrw.Close();
            }
            Assert.Equal("No", db.Scalar("SELECT ReminderShown FROM Communication WHERE ID = " + intCommID));
        }
    }
}
