/*
 * Drives CommunicationCollection's phone dialogs through their real modal loops. Each test first
 * arms WhenOpen, whose timer finds the visible dialog, reads and edits its text boxes and clicks
 * OK. The test then calls the opener, which stays in ShowDialog until that click closes the
 * dialog. The asserts that follow check what the dialog showed when it opened and what OK wrote
 * back to the collection. The last test calls ParsePhoneString directly to pin down how a number
 * is split by its count of separators.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Relate.Collection;
using Xunit;

namespace Tests.Controls
{
    /// <summary>The phone dialogs that CommunicationCollection opens.</summary>
    [Collection("RelateControls")]
    public class CommunicationCollectionTests
    {
        /// <summary>Acts on the dialog of type T once it is open (the caller's ShowDialog keeps the message loop running).</summary>
        static void WhenOpen<T>(Action<T> act) where T : Form
        {
            // The timer ticks on the UI thread inside the dialog's own message loop, so act runs
            // while the caller is blocked in ShowDialog. WhenOpen must therefore be called before
            // the opener, because nothing can arm it once the opener is blocking.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // Only a visible form counts, so a tick that fires before the dialog is shown
                // returns and waits for the next one.
                T dlg = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (dlg == null) return;
                // The timer is stopped before act, so the action runs once even if it takes longer
                // than the 50 ms interval.
                timer.Stop();
                act(dlg);
            };
            timer.Start();
        }

        [Fact]
        public void MoreDialogShowsTheNumbersAndOkCopiesThemBack()
        {
            using (var comm = new CommunicationCollection())
            {
                comm.Phone1 = "01234 567890";
                comm.Phone2 = "09876 543210";
                string shownPhone2 = null;
                WhenOpen<frmPhoneDlg>(dlg =>
                {
                    shownPhone2 = dlg.txtPhone2.Text;
                    dlg.txtMobile2.Text = "07700 900123";
                    dlg.txtPhone1.Text = "01111 222333";
                    dlg.btnOk.PerformClick();
                });
                // This call returns only after the timer's OK click closes the dialog, so the
                // asserts below see the values copied back.
                comm.OpenPhoneDialog(null, EventArgs.Empty);

                Assert.Equal("09876 543210", shownPhone2);
                Assert.Equal("07700 900123", comm.Mobile2);
                // The first phone edited in the dialog is what the collection's own txtPhone shows
                // afterwards.
                Assert.Equal("01111 222333", comm.txtPhone.Text);
            }
        }

        [Fact]
        public void FaxCheckDialogSplitsTheNumberAndOkJoinsTheParts()
        {
            using (var comm = new CommunicationCollection())
            {
                // Four space-separated parts fill the country, city, local and extension boxes in
                // that order, as the assert below shows.
                comm.Fax = "44 20 7946 0000";
                string[] parts = null;
                WhenOpen<frmCheckPhoneDlg>(dlg =>
                {
                    parts = new[] { dlg.txtCountry.Text, dlg.txtCity.Text, dlg.txtLocal.Text, dlg.txtExtension.Text };
                    // The padded extension comes back trimmed, and the parts are joined with
                    // single spaces, giving "44 20 7946 12".
                    dlg.txtExtension.Text = " 12 ";
                    dlg.btnOk.PerformClick();
                });
                comm.OpenCheckPhoneDialogFax(null, EventArgs.Empty);

                Assert.Equal(new[] { "44", "20", "7946", "0000" }, parts);
                Assert.Equal("44 20 7946 12", comm.Fax);
            }
        }

        [Fact]
        public void NumberSplitsByItsSeparatorCount()
        {
            // A new dialog is used for each case, so no part is left over from the previous parse.
            using (var dlg = new frmCheckPhoneDlg("", "Phone"))
            {
                // One separator: the first part is the city, not the country.
                dlg.ParsePhoneString("020-7946");
                Assert.Equal(new[] { "", "020", "7946" }, new[] { dlg.txtCountry.Text, dlg.txtCity.Text, dlg.txtLocal.Text });
            }
            using (var dlg = new frmCheckPhoneDlg("", "Phone"))
            {
                // Four or more separators: the whole string is the local number.
                dlg.ParsePhoneString("1 2 3 4 5");
                // The string has four separators, so it is kept whole in txtLocal. GetPhoneNumber
                // returns it unchanged because every other part is empty.
                Assert.Equal("1 2 3 4 5", dlg.txtLocal.Text);
                Assert.Equal("", dlg.txtCountry.Text);
                Assert.Equal("1 2 3 4 5", dlg.GetPhoneNumber());
            }
        }
    }
}
