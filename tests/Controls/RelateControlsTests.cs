/*
 * Places the Relate controls and CommunicationCollection on real forms and checks what they add
 * over their DevExpress and WinForms bases. The covered behaviour is upper-case grid captions and
 * hidden columns, layout reset, the column chooser, tab skipping of read-only edits, lookup text
 * matching, and completion on leave for combos and dates. Staff and StaffGrid build the shared
 * data and designed grid that GridSettingsTests also uses. The small subclasses only expose
 * protected handlers, so the tests can fire leave and column-chooser events without moving focus
 * or clicking.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using Relate.Collection;
using Relate.Controls;
using Xunit;

namespace Tests.Controls
{
    /// <summary>The Relate controls (035) and collections (027) on a form, as the NorbeLor screens hold them.</summary>
    [Collection("RelateControls")]
    public class RelateControlsTests
    {
        /// <summary>
        /// There are three rows whose ID is one more than their row index, so row index 2 holds ID
        /// 3. The lookup asserts rely on this.
        /// </summary>
        internal static DataTable Staff()
        {
            var t = new DataTable();
            t.Columns.Add("ID", typeof(int));
            t.Columns.Add("Code", typeof(string));
            t.Columns.Add("Name", typeof(string));
            t.Rows.Add(1, "AB", "Ann Brown");
            t.Rows.Add(2, "CD", "Carl Dunn");
            t.Rows.Add(3, "EF", "Eva Ford");
            return t;
        }

        /// <summary>A lookup grid as frm_StaffLkpBrw designs it: a GridView with named columns, ID hidden.</summary>
        internal static RelateGridControl StaffGrid(out GridView view)
        {
            var grid = new RelateGridControl { Location = new Point(8, 8), Size = new Size(360, 120), FileName = "GridSettings.xml" };
            view = new GridView();
            // ID gets no VisibleIndex, so it stays hidden and appears only among the chooser's
            // available columns.
            var id = new GridColumn { Name = "gridcol_Id", FieldName = "ID", Caption = "ID" };
            var code = new GridColumn { Name = "gridcol_Code", FieldName = "Code", Caption = "Code", VisibleIndex = 0, Width = 90 };
            var name = new GridColumn { Name = "gridCol_Name", FieldName = "Name", Caption = "Name", VisibleIndex = 1, Width = 220 };
            view.Columns.AddRange(new[] { id, code, name });
            view.GridControl = grid;
            grid.MainView = view;
            return grid;
        }

        /// <summary>
        /// Each subclass exists only to call a protected handler on demand.
        /// </summary>
        class ColumnMenu : RelateGridColumnMenu { public void ChooseColumns() { OnClickedColumnSettings(this, EventArgs.Empty); } }
        class Combo : RelateComboBox { public void LeaveNow() { OnLeave(EventArgs.Empty); } }
        class DateBox : RelateDateEdit { public void LeaveNow() { OnLeave(EventArgs.Empty); } }

        [Fact]
        public void FormWithGridLookupDateAndCommunicationsOpensShowingRows()
        {
            using (var form = new Form { ClientSize = new Size(680, 320), Text = "Relate controls" })
            {
                GridView view;
                RelateGridControl grid = StaffGrid(out view);
                var lookUp = new RelateLookUpCombo { Location = new Point(380, 8), Size = new Size(150, 20) };
                lookUp.Properties.DataSource = Staff();
                lookUp.Properties.DisplayMember = "Name";
                lookUp.Properties.ValueMember = "ID";
                var date = new RelateDateEdit { Location = new Point(380, 40), Size = new Size(150, 20) };
                var comm = new CommunicationCollection { Location = new Point(8, 140) };
                form.Controls.AddRange(new Control[] { grid, lookUp, date, comm });
                // The form is shown before the data and values are set. DoEvents then lets pending
                // messages run so that the view's rows and text are up to date for the asserts.
                form.Show();
                grid.DataSource = Staff();
                lookUp.Text = "Carl Dunn";
                date.Date = new DateTime(2024, 3, 5);
                comm.Phone1 = "01234 567890";
                Application.DoEvents();

                Assert.Equal(3, view.RowCount);
                // Captions are shown in upper case, although the column is designed as "Code".
                Assert.Equal("CODE", view.GetVisibleColumn(0).Caption);
                Assert.Equal("Eva Ford", view.GetRowCellValue(2, "Name"));
                // grid.Columns is indexed here by the column's Name, gridcol_Id, not by its field
                // name.
                Assert.False(grid.Columns["gridcol_Id"].Visible);
                // Setting Text to a display name selects the row with that name, so EditValue
                // becomes that row's ID, 2.
                Assert.Equal(2, lookUp.EditValue);
                // The date text is two-digit day, then month, then four-digit year, separated by
                // slashes.
                Assert.Equal("05/03/2024", date.Text);
                Assert.Equal("01234 567890", comm.txtPhone.Text);

                form.Close();
            }
        }

        [Fact]
        public void ResetGridSettingsGoesBackToTheDesignedLayout()
        {
            GridView view;
            RelateGridControl grid = StaffGrid(out view);
            // An empty connection string means there is no database, so loading keeps the designed
            // layout as the default that reset goes back to.
            RelateGridControl.ConnStr = "";
            int changing = 0, changed = 0;
            grid.ResetGridSettingsChanging += s => changing++;
            grid.ResetGridSettingsChanged += s => changed++;
            // Without a database the designed layout stays and is kept as the default.
            grid.LoadGridSettings("StaffLookup");
            view.Columns["Name"].VisibleIndex = 0;
            // A VisibleIndex of -1 hides Code, so Name becomes the only visible column before the
            // reset.
            view.Columns["Code"].VisibleIndex = -1;
            view.Columns["Name"].Width = 50;

            // Reset restores Code then Name, with Name 220 wide, and raises
            // ResetGridSettingsChanging and ResetGridSettingsChanged once each.
            grid.ResetGridSettings();

            Assert.Equal(new[] { "CODE", "NAME" }, new[] { view.GetVisibleColumn(0).Caption, view.GetVisibleColumn(1).Caption });
            Assert.Equal(220, view.Columns["Name"].Width);
            Assert.Equal(1, changing);
            Assert.Equal(1, changed);
        }

        [Fact]
        public void ColumnChooserReordersTheGridAndReloadsItsData()
        {
            GridView view;
            RelateGridControl grid = StaffGrid(out view);
            int fills = 0;
            grid.FillData += s => fills++;
            var menu = new ColumnMenu();
            // InitMenu ties the menu to the Code column, the view and the grid, which the chooser
            // then edits.
            menu.InitMenu(view.Columns["Code"], view, grid);
            string[] available = null;
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form dlg = Application.OpenForms.OfType<RelateControls.frmGridColSettings>().FirstOrDefault(f => f.Visible);
                if (dlg == null) return;
                timer.Stop();
                // Controls.Find is called with searchAllChildren set to true, so the chooser's
                // lists and buttons are found even when they sit inside containers.
                var availableList = (DevExpress.XtraEditors.ListBoxControl)dlg.Controls.Find("lstAvailableCols", true)[0];
                var shownList = (DevExpress.XtraEditors.ListBoxControl)dlg.Controls.Find("lstActualColumns", true)[0];
                available = availableList.Items.Cast<object>().Select(o => o.ToString()).ToArray();
                // Index 1 of the shown list is Name. Moving it up puts it before Code.
                shownList.SelectedIndex = 1;
                ((Button)dlg.Controls.Find("btnMoveUp", true)[0]).PerformClick();
                ((Button)dlg.Controls.Find("btnOk", true)[0]).PerformClick();
            };
            timer.Start();
            // The call stays in the chooser's modal loop until the timer clicks OK.
            menu.ChooseColumns();

            // Only the hidden ID column is offered as available; the visible columns are listed as
            // the actual ones.
            Assert.Equal(new[] { "ID" }, available);
            Assert.Equal(new[] { "Name", "Code" }, view.VisibleColumns.Select(c => c.Caption).ToArray());
            // Confirming the chooser raised FillData exactly once.
            Assert.Equal(1, fills);
        }

        [Fact]
        public void ReadOnlyTextEditIsSkippedByTab()
        {
            using (var form = new Form())
            {
                var first = new RelateTextEdit { TabIndex = 0 };
                var locked = new RelateTextEdit { TabIndex = 1, ReadOnly = true };
                var last = new RelateTextEdit { TabIndex = 2, Top = 40 };
                form.Controls.AddRange(new Control[] { first, locked, last });
                form.Show();
                first.Focus();
                // With tabStopOnly set to true, tabbing from the first edit skips the read-only
                // one and lands on the last. Once ReadOnly is cleared, the same tab lands on it.
                // So ReadOnly decides whether the edit takes a tab stop.
                form.SelectNextControl(form.ActiveControl, true, true, true, false);
                Assert.True(last.ContainsFocus);
                locked.ReadOnly = false;
                first.Focus();
                form.SelectNextControl(form.ActiveControl, true, true, true, false);
                Assert.True(locked.ContainsFocus);
                form.Close();
            }
        }

        [Fact]
        public void LookUpTextSelectsTheMatchingRowOrShowsUnmatchedTextWithoutARow()
        {
            var lookUp = new RelateLookUpCombo();
            lookUp.Properties.DataSource = Staff();
            lookUp.Properties.DisplayMember = "Name";
            lookUp.Properties.ValueMember = "ID";

            // Text that matches no row leaves no selection and a null value. The text is kept as
            // NullText, so it still shows.
            lookUp.Text = "Nobody";
            Assert.Equal(-1, lookUp.ItemIndex);
            Assert.Null(lookUp.EditValue);
            Assert.Equal("Nobody", lookUp.Properties.NullText);
            Assert.Equal("Nobody", lookUp.Text);

            lookUp.Text = "Eva Ford";
            Assert.Equal(2, lookUp.ItemIndex);
            Assert.Equal(3, lookUp.EditValue);
            // Once a row matches, NullText is cleared again.
            Assert.Equal("", lookUp.Properties.NullText);
        }

        [Fact]
        public void ComboThatMustBeValidCompletesPartialTextOrClearsIt()
        {
            var combo = new Combo();
            combo.Items.Add("Monthly");
            combo.Items.Add("Weekly");

            // Partial text, "we" against Weekly despite the difference in case, is completed to
            // the whole item on leave.
            combo.Text = "we";
            combo.LeaveNow();
            Assert.Equal("Weekly", combo.Text);

            combo.Text = "x";
            combo.LeaveNow();
            // Text that matches no item is cleared on leave.
            Assert.Equal("", combo.Text);
        }

        [Fact]
        public void DateLeftWithOnlyADayTakesThisMonthAndYear()
        {
            var date = new DateBox();
            // Only the day is filled in. Leaving takes the current month and year, giving day 5 of
            // this month.
            date.Text = "05/  /    ";
            date.LeaveNow();
            Assert.Equal(new DateTime(DateTime.Now.Year, DateTime.Now.Month, 5), date.Date);

            // Setting Date to the default DateTime stores no date, so EditValue becomes null.
            date.Date = new DateTime();
            Assert.Null(date.EditValue);

            date.Text = "01/01/1850";
            // The early date in this text is not accepted on leave, so EditValue stays null.
            date.LeaveNow();
            Assert.Null(date.EditValue);
        }
    }
}
