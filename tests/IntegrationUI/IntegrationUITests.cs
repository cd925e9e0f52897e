/*
 * Drives the integration's real Windows Forms dialogs and controls, on screen. For modal dialogs,
 * WhenShown queues a timer before the blocking Show call; the timer ticks inside the dialog's own
 * message loop, finds the shown form, fills it and clicks a button, and the test then checks what
 * the call returned. Controls that need mouse or keyboard input are subclassed so the tests can
 * call their protected handlers with chosen points and keys. Find looks controls up by name
 * anywhere under a form, and the click points are taken as the centres of the bounds the controls
 * hold after they are shown and painted.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Garrirel.Integration.Client;
using Garrirel.Integration.Client.UI;
using Garrirel.Integration.Common;
using Garrirel.Integration.Common.Messages;
using Garrirel.Integration.Common.Metadata;
using Garrirel.Integration.Common.Xps.DomainModel;
using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Base;
using Garrirel.Integration.Framework.Interfaces;
using Garrirel.Integration.Framework.Localization;
using Garrirel.UI;
using Xunit;

namespace Tests.IntegrationUI
{
    /// <summary>The integration's own dialogs and controls (004), run on screen under Xvfb.</summary>
    [Collection("IntegrationUI")]
    public class IntegrationUITests
    {
        /// <summary>Runs the action on the first shown form of type T once the dialog opened by the caller is up.</summary>
        internal static void WhenShown<T>(Action<T> action) where T : Form
        {
            // A Windows Forms timer ticks on the thread's message loop, which is how it runs
            // inside a modal dialog's loop; it looks every 50 ms.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms)
                {
                    // Only a visible form counts, so the action waits until the dialog is actually
                    // on screen.
                    if (form is T && form.Visible)
                    {
                        // Stopped and disposed before the action runs, so a later tick cannot act
                        // on the same form a second time.
                        timer.Stop();
                        timer.Dispose();
                        action((T)form);
                        return;
                    }
                }
            };
            timer.Start();
        }

        private static Control Find(Control parent, string name)
        {
            // Searches every descendant; the [0] throws if no control has that name, failing the
            // test at once.
            return parent.Controls.Find(name, true)[0];
        }

        /// <summary>A proxy manager that takes both kinds of sign-in.</summary>
        private class LogonProxy : IProxyManager
        {
            /// <summary>
            /// Sign-in without authentication is off, while application and Windows sign-in are
            /// both on.
            /// </summary>
            public bool NoAuthentication { get { return false; } }
            public bool ApplicationAuthentication { get { return true; } }
            public bool WindowsIntegratedAuthentication { get { return true; } }
            public IUserContextProvider UserContextProvider { get; set; } = new NullUserContextProvider();
            public ProviderServiceBase ProviderService { get; } = new ProviderService("Accounts", "1", "Accounts", IntegrationService.CommonEntityBroker, Transport.InProc, "");
            public UserTokenBase UserCredentials { get; set; }
            public bool IsLoaded { get { return true; } }
            /// <summary>
            /// Every capability is granted.
            /// </summary>
            public bool Can(string capability) { return true; }
            public void ClearProxy() { }
            public void CheckUserContext() { }
            public void ClearUserContext() { }
        }

        public IntegrationUITests()
        {
            // xUnit makes a new instance for each test, so localised texts are loaded before every
            // one.
            Language.Initialize();
        }

        [Fact]
        public void LogonFormReturnsTheTypedApplicationCredentials()
        {
            // Queued before GetLogonDetails, which blocks while the form is open; the action fills
            // both fields and clicks OK.
            WhenShown<Form>(form =>
            {
                Find(form, "UsernameInput").Text = "jsmith";
                Find(form, "PasswordInput").Text = "secret";
                ((Button)Find(form, "okButton")).PerformClick();
            });
            UserToken token = LogonForm.GetLogonDetails(new LogonProxy(), null);

            Assert.Equal("jsmith", token.UserName);
            Assert.Equal("secret", token.Password);
            // Typed credentials give a token that is not marked as a Windows user.
            Assert.False(token.IntegratedWindowsUser);
        }

        [Fact]
        public void LogonFormWithTheMachineEntryLocksTheFieldsAndCancelGivesNoToken()
        {
            bool usernameLocked = false;
            WhenShown<Form>(form =>
            {
                ComboBox domain = (ComboBox)Find(form, "DomainInput");
                // The second domain entry is chosen, and the username field's state is read
                // straight after.
                domain.SelectedIndex = 1;
                // Read inside the action, since the form is gone by the time GetLogonDetails
                // returns.
                usernameLocked = !Find(form, "UsernameInput").Enabled;
                ((Button)Find(form, "cancelButton")).PerformClick();
            });

            // Cancel gives no token at all.
            Assert.Null(LogonForm.GetLogonDetails(new LogonProxy(), null));
            Assert.True(usernameLocked);
        }

        [Fact]
        public void MoreDetailsMessageBoxExpandsItsDetailsAndReturnsTheChosenButton()
        {
            int collapsedHeight = 0, expandedHeight = 0;
            WhenShown<MoreDetailsMessageBox>(box =>
            {
                // Height is taken before and after the details button, so the expansion can be
                // compared.
                collapsedHeight = box.Height;
                ((Button)Find(box, "detailsButton")).PerformClick();
                expandedHeight = box.Height;
                // The buttons are matched by DialogResult rather than by name, so Retry is found
                // whatever its control is called.
                foreach (Control button in Find(box, "buttonPanel").Controls)
                {
                    if (((Button)button).DialogResult == DialogResult.Retry)
                        ((Button)button).PerformClick();
                }
            });

            // The call returns the DialogResult of the button that was clicked.
            DialogResult result = MoreDetailsMessageBox.Show(null, MessageBoxText.IntegrationFailure, MessageBoxExpandedText.IntegrationFailure, MessageBoxIcon.Error, MessageBoxButtons.RetryCancel, null, "Message was lost");

            Assert.Equal(DialogResult.Retry, result);
            Assert.True(expandedHeight > collapsedHeight);
        }

        /// <summary>Clicks a point of a control as the mouse does.</summary>
        private class ClickableResolutionList : ResolutionList
        {
            public void Click(Point p)
            {
                // A press and a release at the same point, the pair a left click sends; the list
                // acts on these handlers.
                OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
                OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
            }
        }

        private static Point Centre(Rectangle r)
        {
            // Integer halves, so a 16 by 16 rectangle at (0, 0) gives (8, 8).
            return new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
        }

        [Fact]
        public void ResolutionListTicksAMatchToResolveAndAgainToUnresolve()
        {
            using (Form form = new Form())
            {
                ClickableResolutionList list = new ClickableResolutionList { Dock = DockStyle.Top };
                form.Controls.Add(list);
                ResolutionListItem item = new ResolutionListItem("change", "Smith", "Person");
                // The returned match's checkbox and link bounds are the click targets; the second
                // match has a null ID.
                ResolutionListItemMatch local = item.AddMatch("local-7", "John Smith");
                item.AddMatch(null, "Create new");
                list.Items.Add(item);
                int changes = 0;
                list.ResolutionStatusChanged += (s, e) => changes++;
                ResolutionListItemMatch clicked = null;
                list.LinkClicked += (s, e) => clicked = e.Match;
                // Shown, refreshed and pumped so layout and painting have run before the clicks,
                // which go by the drawn bounds.
                form.Show();
                list.Refresh();
                Application.DoEvents();

                // A tick on a match's checkbox makes it the resolved match.
                list.Click(Centre(local.Checkbox.Bounds));
                Assert.Same(local, item.ResolvedMatch);
                Assert.True(item.Resolved);

                // A link click reports its match but changes no resolution, which is why the count
                // below is 2 for the two ticks.
                list.Click(Centre(local.Link.Bounds));
                Assert.Same(local, clicked);

                // Ticking the same checkbox again unresolves the item.
                list.Click(Centre(local.Checkbox.Bounds));
                Assert.Null(item.ResolvedMatch);
                Assert.False(item.Resolved);
                Assert.Equal(2, changes);
            }
        }

        [Fact]
        public void LinkHiddenAfterItWasPaintedLeavesItsPlaceBlank()
        {
            // Bounds set by hand to fill the bitmap, so the link paints without a list around it.
            ResolutionListLink link = new ResolutionListLink("local-7", "John Smith") { Bounds = new Rectangle(0, 0, 80, 16) };
            using (Bitmap target = new Bitmap(80, 16))
            using (Graphics g = Graphics.FromImage(target))
            {
                Func<int> inked = () =>
                {
                    // Counts pixels that are not white; ToArgb is compared because Color equality
                    // also looks at how a colour was named.
                    int count = 0;
                    for (int x = 0; x < target.Width; x++)
                        for (int y = 0; y < target.Height; y++)
                            if (target.GetPixel(x, y).ToArgb() != Color.White.ToArgb()) count++;
                    return count;
                };
                g.Clear(Color.White);
                link.Paint(g);
                Assert.NotEqual(0, inked());

                // Hidden, and then painted onto a freshly cleared bitmap, so any pixel left would
                // come from the hidden link.
                link.Visible = false;
                g.Clear(Color.White);
                link.Paint(g);
                Assert.Equal(0, inked());
            }
        }

        /// <summary>A low-relevance item does not hold back OK, so OK must take it while it is unresolved.</summary>
        [Fact]
        public void ResolveListOkTakesAnItemTickedAndUntickedAgainAsUnresolved()
        {
            // Global set-up that is needed before the form is made: the help file and a user
            // context provider from the job tests' fixture.
            HelpFile.Initialize();
            Garrirel.Integration.Core.IntegrationManager.Instance.SetUserContextProvider(new Tests.IntegrationJobs.IntegrationFixture.Caller());
            EntitySynchronizationDataMessage message = new EntitySynchronizationDataMessage();
            // A single new, added person item, so the list has exactly one row at index 0.
            message.ChangeList.Add(new MetadataItem("", DomainEntityType.Person, "P-1", EntityRelationship.None, DomainEntityType.BusinessEntity, "C-1", true, DateTime.Now, DateTime.Now, "usage", "Ann", Relevance.Low), DataChangedState.New, UsageChangedState.Added);
            // The message is passed by reference, and the test reads its change list back through
            // the same variable.
            using (ResolveList form = new ResolveList(ref message))
            {
                form.Show();
                ResolutionListItem item = ((ResolutionList)Find(form, "Resolutions")).Items[0];
                // Set in code rather than clicked: first to the first match, then back to none.
                item.ResolvedMatch = item.Matches[0];
                item.ResolvedMatch = null;
                ((Button)Find(form, "okButton")).PerformClick();

                Assert.Equal(DialogResult.OK, form.DialogResult);
                // The entry comes back Unresolved, not left on the match that was ticked once.
                Assert.Equal(EntityResolution.Unresolved, message.ChangeList[0].Resolution);
            }
        }

        private class KeyedAeroButton : AeroButton
        {
            public bool Press(char key)
            {
                // ProcessMnemonic is protected, so the subclass exposes it; it answers whether the
                // key was taken.
                return ProcessMnemonic(key);
            }
        }

        [Fact]
        public void AeroButtonAnswersOnlyTheShortcutMarkedInItsTextWhileEnabled()
        {
            using (Form form = new Form())
            {
                KeyedAeroButton apply = new KeyedAeroButton { Text = "Apply" };
                KeyedAeroButton save = new KeyedAeroButton { Text = "&Save", Top = 40 };
                form.Controls.Add(apply);
                form.Controls.Add(save);
                int clicks = 0;
                apply.Click += (s, e) => clicks++;
                save.Click += (s, e) => clicks++;
                form.Show();
                form.Refresh();
                Application.DoEvents();

                // "Apply" has no & mark, so pressing "a" must not click it.
                apply.Press('a');
                // "Save" marks S, but it is disabled before the key is pressed.
                save.Enabled = false;
                save.Press('S');
                // One counter takes both buttons' clicks, so 0 shows that neither key clicked
                // anything.
                Assert.Equal(0, clicks);
            }
        }

        private class ClickableDiffList : DiffList
        {
            public void Click(Point p)
            {
                // This list acts on a single click event, not on separate press and release
                // events.
                OnMouseClick(new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
            }
        }

        [Fact]
        public void DiffListTicksTheValueToKeepOnlyWhereValuesDiffer()
        {
            using (Form form = new Form { Width = 600 })
            {
                ClickableDiffList list = new ClickableDiffList { Dock = DockStyle.Top };
                form.Controls.Add(list);
                DiffListData data = new DiffListData(new DiffListColumn("Importing"), new DiffListColumn("Matching"));
                // Name differs between the two columns, while Town holds the same value in both.
                DiffListRow name = data.AddRow(new DiffListRow("Name", "FamilyName", new DiffListCell("Smith"), new DiffListCell("Smyth")));
                DiffListRow town = data.AddRow(new DiffListRow("Town", "Town", new DiffListCell("Cork"), new DiffListCell("Cork")));
                list.Data = data;
                form.Show();
                list.Refresh();
                Application.DoEvents();

                Assert.True(name.ValuesDiffer);
                // A row whose values match gets no checkbox, so its bounds stay empty.
                Assert.Equal(Rectangle.Empty, town.Cells[1].Checkbox.Bounds);
                // Ticking the second column's cell picks that column's value.
                list.Click(Centre(name.Cells[1].Checkbox.Bounds));
                Assert.Equal("Smyth", name.SelectedValue);
                // A second click on the same box clears the choice to null.
                list.Click(Centre(name.Cells[1].Checkbox.Bounds));
                Assert.Null(name.SelectedValue);
            }
        }
    }
}
