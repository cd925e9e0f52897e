/*
 * Drives frm_NewTimeSheetDlg and its companion dialogs the way a user would, on the UI thread. It
 * reaches private grid columns, fields and handlers through reflection, then checks the WIP,
 * UserLock and Settings tables. The constructor seeds a client, jobs, WIP codes, staff rates and a
 * narrative once per database. It also clears earlier time rows and locks, so every test starts
 * with nothing entered. While a test's job runs, a timer set up by WithDialogs answers the modal
 * dialogs: it picks lookup rows by Picks, runs OnEdit in edit dialogs and records each dialog in
 * messages for the asserts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using global::NorbeLor;
using Tests.NorbeLor;
using Xunit;

namespace Tests.Timesheets
{
    /// <summary>
    /// The timesheet jobs through frm_NewTimeSheetDlg as a user runs them: time typed into the grid for a client and
    /// job, a rate from frm_RateLookup and a narrative from frm_StandNarrBrw, saved as WIP rows; the grid's refusals;
    /// an entry edited in the full edit dialog; the batch totals; the alert that opens the timesheet.
    /// </summary>
    [Collection("NorbeLor")]
    public class TimesheetTests
    {
        /// <summary>
        /// Used both for the form's private fields and for Control's protected On... handlers.
        /// </summary>
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
        readonly NorbeLorDatabase db;
        // What the dialogs said; lookups answer with the row of one of Picks (else their first), edit dialogs through
        // OnEdit, message boxes are closed.
        readonly List<string> messages = new List<string>();
        /// <summary>
        /// The seeded client, second job, chargeable WIP code, activity, cost centre and second
        /// staff member, matched against any cell of a lookup row.
        /// </summary>
        static readonly string[] Picks = { "TSC1", "J2", "T01", "A01", "CC1", "TS2" };
        // Dialogs answered, with the ticks since; one that a refusal keeps open is closed after five seconds.
        readonly Dictionary<Form, int> answered = new Dictionary<Form, int>();
        /// <summary>
        /// Set by a test before the edit dialog opens; the timer calls it just before pressing that
        /// dialog's accept button.
        /// </summary>
        Action<Form> OnEdit = f => { };

        public TimesheetTests(NorbeLorDatabase db)
        {
            this.db = db;
            // The seed runs only while client TSC1 is absent, so the seeded rows carry over to
            // every later test on the same database.
            if (Convert.ToInt32(db.Scalar("SELECT COUNT(*) FROM Client WHERE Code = 'TSC1'")) == 0)
            {
                int year = DateTime.Today.Year;
                // One period over the current calendar year with flag 'C', matching the year and
                // flag that OpenTimesheet passes.
                db.Scalar("INSERT INTO PeriodsDate (PeriodDesc, PeriodNo, YearFlag, PracticeYearStart, PracticeYearEnd, PeriodFromDate, PeriodToDate) VALUES ('Year', 1, 'C', '" + year + "-01-01', '" + year + "-12-31', '" + year + "-01-01', '" + year + "-12-31')");
                db.Scalar("INSERT INTO Name (Name) VALUES ('Timesheet Client Ltd')");
                // MAX(ID) ties the client to the Name row inserted just before it.
                db.Scalar("INSERT INTO Client (Code, NameID, ClientType) SELECT 'TSC1', MAX(ID), 'Client' FROM Name");
                db.Scalar("INSERT INTO Job (Code, Name, ClientID) SELECT 'J1', 'Year end', ID FROM Client WHERE Code = 'TSC1'");
                db.Scalar("INSERT INTO WIPAnalysis (Code, Description, Type, Chargeable, Productive) VALUES ('T01', 'Accounts work', 'Time', 'Chargeable', 'Yes')");
                db.Scalar("INSERT INTO WIPAnalysis (Code, Description, Type, Chargeable, Productive) VALUES ('N01', 'Training', 'Time', 'Non-Chargeable', 'No')");
                // Rate number 1 of the signed-in staff member becomes 80 an hour at cost 30, and
                // rates 2 to 9 are zeroed.
                db.Scalar("UPDATE Staff SET Rate11 = 80, Cost11 = 30, Desc11 = 'Standard', Rate12 = 0, Rate13 = 0, Rate14 = 0, Rate15 = 0, Rate16 = 0, Rate17 = 0, Rate18 = 0, Rate19 = 0 WHERE ID = " + db.StaffID);
                db.Scalar("INSERT INTO StandardNarrative (Narrative) VALUES ('Prepared the year end accounts')");
                db.Scalar("INSERT INTO Job (Code, Name, ClientID) SELECT 'J2', 'Tax return', ID FROM Client WHERE Code = 'TSC1'");
                db.Scalar("INSERT INTO Activity (Code, Description) VALUES ('A01', 'Review')");
                db.Scalar("INSERT INTO CostCentre (Code, Description) VALUES ('CC1', 'Audit')");
                db.Scalar("INSERT INTO Staff (Code, Name) VALUES ('TS2', 'Second Staff')");
            }
            // Clears time entries and week locks that earlier tests saved or left behind.
            db.Scalar("DELETE FROM WIP WHERE TranType = 'Time'");
            db.Scalar("DELETE FROM UserLock");
            RelateSettings.Connection = RelateVariables.Conn;
            RelateSettings.SetProperty();
        }

        /// <summary>
        /// Depth-first search: each child is tested before its descendants, the first match in
        /// control order wins, and null means no match.
        /// </summary>
        static Control Find(Control parent, Func<Control, bool> match)
        {
            foreach (Control c in parent.Controls)
                if (match(c)) return c;
                else if (Find(c, match) is Control found) return found;
            return null;
        }

        /// <summary>
        /// DayOfWeek counts Sunday as 0, so (day + 6) % 7 is the number of days since Monday. A
        /// Wednesday gives 2, and a Sunday gives 6 and steps back to the Monday before.
        /// </summary>
        static DateTime MondayOf(DateTime dt) => dt.AddDays(-(((int)dt.DayOfWeek + 6) % 7));

        /// <summary>Runs the job with one practice setting changed, and puts it back after.</summary>
        void WithSetting(string strColumn, string strValue, Action job)
        {
            object objOld = db.Scalar("SELECT " + strColumn + " FROM Settings");
            // The value is quoted straight into the SQL, so it must not contain a single quote.
            db.Scalar("UPDATE Settings SET " + strColumn + " = '" + strValue + "'");
            RelateSettings.SetProperty();
            try { job(); }
            finally
            {
                // Any old value that is not a string, NULL included, is written back as NULL, so
                // only text columns are restored exactly.
                db.Scalar("UPDATE Settings SET " + strColumn + " = " + (objOld is string strOld ? "'" + strOld + "'" : "NULL"));
                RelateSettings.SetProperty();
            }
        }

        /// <summary>
        /// Invoking Control's protected OnKeyDown runs the control's KeyDown handlers as if F3 had
        /// been pressed.
        /// </summary>
        static void PressF3(Control c) => typeof(Control).GetMethod("OnKeyDown", Private).Invoke(c, new object[] { new KeyEventArgs(Keys.F3) });
        static void Click(Control c) => typeof(Control).GetMethod("OnClick", Private).Invoke(c, new object[] { EventArgs.Empty });

        /// <summary>Clicks a button of the timesheet's toolbar.</summary>
        static void Press(Form frm, string strButton)
        {
            ((ToolStrip)Find(frm, c => c is ToolStrip)).Items.Cast<ToolStripItem>().First(i => i.Text == strButton).PerformClick();
            // Lets work queued by the click, such as the dialogs the timer answers, run before the
            // test continues.
            Application.DoEvents();
        }

        /// <summary>
        /// Both helpers look only on the object's runtime type, so they do not find private members
        /// declared on base classes.
        /// </summary>
        static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, Private).GetValue(o);
        static object Call(object o, string name, params object[] args) => o.GetType().GetMethod(name, Private).Invoke(o, args);

        /// <summary>Runs the job with a timer that answers the dialogs it opens.</summary>
        void WithDialogs(Action job)
        {
            // A Windows Forms timer ticks through the message loop, so it fires only while the job
            // pumps messages, inside a modal dialog's loop or Application.DoEvents.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // The open forms are copied first because closing one inside the loop changes
                // Application.OpenForms.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).ToList())
                {
                    if (answered.ContainsKey(f))
                    {
                        // A dialog already answered is never answered twice; its ticks are
                        // counted, and at 100 ms each the fiftieth tick closes it.
                        if (++answered[f] == 50) f.Close();
                        continue;
                    }
                    var grid = (DataGridView)Find(f, c => c is DataGridView);
                    // Any modal form showing a filled DataGridView is treated as a lookup.
                    if (grid != null && grid.Rows.Count > 0)
                    {
                        answered[f] = 0;
                        messages.Add(f.Name);
                        // Takes the first row with a cell equal to a Picks code, else the first
                        // row; a job lookup listing J1 and J2 therefore answers J2.
                        var row = grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => r.Cells.Cast<DataGridViewCell>().Any(c => Picks.Contains(Convert.ToString(c.Value)))) ?? grid.Rows[0];
                        // The current cell must be a visible one, and setting it selects the row
                        // the OK button returns.
                        grid.CurrentCell = row.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
                        // The OK click is posted rather than made here, so the tick returns first.
                        // A button named BTN_OK in any case is preferred, with the form's
                        // AcceptButton as the fallback.
                        f.BeginInvoke(new Action(((IButtonControl)Find(f, c => c.Name.ToUpper() == "BTN_OK") ?? f.AcceptButton).PerformClick));
                    }
                    else if (f is frm_TimeSheetEditDlg || f is frm_SingleLineTimeSheetEditDlg || f is frmTimeMessage)
                    {
                        answered[f] = 0;
                        // frmTimeMessage is recorded by its label text, the edit dialogs by their
                        // form name.
                        messages.Add(f is frmTimeMessage ? ((frmTimeMessage)f).label1.Text : f.Name);
                        // Outside the tick, so that the lookups the edit opens are answered too.
                        f.BeginInvoke(new Action(() => { OnEdit(f); ((Button)f.AcceptButton).PerformClick(); }));
                    }
                    else
                    {
                        // Every other modal form is taken for a message box, recorded by its
                        // msgbox_text field when it has one, else by its caption. Closing a modal
                        // form leaves DialogResult at Cancel, so such prompts are answered Cancel.
                        messages.Add(f.GetType().GetField("msgbox_text", Private)?.GetValue(f) as string ?? f.Text);
                        f.Close();
                    }
                }
            };
            timer.Start();
            // The timer is stopped in finally, so a failing job leaves no timer answering the next
            // test's dialogs.
            try { job(); }
            finally { timer.Stop(); timer.Dispose(); }
        }

        /// <summary>The timesheet of the signed-in staff member for the current week's batch, as the alert opens it.</summary>
        frm_NewTimeSheetDlg OpenTimesheet(string strMode)
        {
            // GetBatchID(today, "Week") selects the current week's batch for the signed-in staff
            // member.
            var frm = new frm_NewTimeSheetDlg(strMode, RelateFunctions.GetBatchID(DateTime.Today, "Week"), db.StaffID, DateTime.Today.Year, "C");
            frm.Show();
            Application.DoEvents();
            // Focusing row 0 makes the first grid row the one that Edit, Type and Save work on.
            Field<GridView>(frm, "gridView1").FocusedRowHandle = 0;
            return frm;
        }

        /// <summary>Moves to a cell of the first row and opens its editor, as the keyboard does.</summary>
        static Control Edit(frm_NewTimeSheetDlg frm, string strColumn)
        {
            var gv = Field<GridView>(frm, "gridView1");
            // strColumn names the form's private GridColumn field, not a caption.
            gv.FocusedColumn = Field<GridColumn>(frm, strColumn);
            Application.DoEvents();
            gv.ShowEditor();
            // Returns the in-place editor that ShowEditor opened, so callers can set its text or
            // send it keys.
            return Field<DevExpress.XtraGrid.GridControl>(frm, "grd_TimeSheet").EditingControl;
        }

        static void Type(frm_NewTimeSheetDlg frm, string strColumn, string strText)
        {
            // Setting the editor's text stands in for typing; the value reaches the row only when
            // focus later moves.
            Edit(frm, strColumn).Text = strText;
            Application.DoEvents();
        }

        /// <summary>Saves the first row as leaving it does where the practice saves timesheets row by row (SaveRow: the
        /// header check, the entries, the batch's totals); true when the row was saved.</summary>
        static bool Save(frm_NewTimeSheetDlg frm)
        {
            var gv = Field<GridView>(frm, "gridView1");
            // Moving to the narration column first posts the cell still being edited.
            gv.FocusedColumn = Field<GridColumn>(frm, "col_Narration");
            Application.DoEvents();
            string strAutoSave = RelateSettings.AutoSaveTimeSheet;
            // AutoSaveTimeSheet is Yes only while the row is left, so leaving row 0 saves it; the
            // old setting returns even if the save throws.
            RelateSettings.AutoSaveTimeSheet = "Yes";
            try { gv.FocusedRowHandle = 1; }
            finally { RelateSettings.AutoSaveTimeSheet = strAutoSave; }
            gv.FocusedRowHandle = 0;
            Application.DoEvents();
            // col_ID holds a value only once the row has a saved entry, so an empty ID means the
            // save was refused.
            return Convert.ToString(gv.GetRowCellValue(0, Field<GridColumn>(frm, "col_ID"))) != "";
        }

        /// <summary>
        /// Fills the first row: client TSC1, job J1, WIP code T01, a rate from frm_RateLookup, 2.30
        /// on Monday and a narrative from frm_StandNarrBrw. Both lookups are answered by the timer,
        /// so callers must run inside WithDialogs.
        /// </summary>
        void EnterMondayForClientAndJob(frm_NewTimeSheetDlg frm)
        {
            Type(frm, "col_Client", "TSC1");
            Type(frm, "col_Job", "J1");
            Type(frm, "col_WIPDr", "T01");
            // The rate column is focused before OpenRateLookup runs, as it would be from the
            // keyboard.
            Field<GridView>(frm, "gridView1").FocusedColumn = Field<GridColumn>(frm, "col_Rate");
            Call(frm, "OpenRateLookup");
            Type(frm, "col_Mon", "2.30");
            Call(frm, "OpenNarration");
        }

        [Fact]
        public void TimeEnteredByDayWithRateAndNarrativeIsPostedAsWipRows()
        {
            WithDialogs(() =>
            {
                using (var frm = OpenTimesheet("Add"))
                {
                    // The week-start label gives the Monday that the Monday column's entry is
                    // dated.
                    DateTime dtMonday = Convert.ToDateTime(Field<Control>(frm, "lbl_WeekStart").Text);
                    EnterMondayForClientAndJob(frm);
                    var gv = Field<GridView>(frm, "gridView1");
                    Assert.Equal("80", Convert.ToString(gv.GetRowCellValue(0, Field<GridColumn>(frm, "col_RateAmount"))));
                    Assert.Equal("Prepared the year end accounts", gv.GetRowCellValue(0, Field<GridColumn>(frm, "col_Narration")));
                    Assert.True(Save(frm));

                    // Date, units, rate, gross amount, narration and staff of the J1 entry, joined
                    // with '|'.
                    var row = db.Scalar("SELECT CONVERT(varchar(10), TranDate, 120) + '|' + CAST(Units AS varchar(10)) + '|' + CAST(Rate AS varchar(10)) + '|' + CAST(GrossAmount AS varchar(10)) + '|' + Narration + '|' + CAST(StaffID AS varchar(10)) FROM WIP W INNER JOIN Job J ON W.JobID = J.ID AND J.Code = 'J1' WHERE TranType = 'Time'");
                    // 2.30 is two and a half hours at 80.
                    Assert.Equal(dtMonday.ToString("yyyy-MM-dd") + "|2.3|80|200|Prepared the year end accounts|" + db.StaffID, row);
                    // The batch's totals: all of it chargeable.
                    Assert.Equal("2.3|2.3|0", db.Scalar("SELECT CAST(BatchTotal AS varchar(10)) + '|' + CAST(Chargeable AS varchar(10)) + '|' + CAST(NonChargeable AS varchar(10)) FROM WIP WHERE TranType = 'Time'"));
                }
            });
            // Both lookups must have been opened and answered, not merely filled in some other
            // way.
            Assert.Contains("frm_RateLookup", messages);
            Assert.Contains("frm_StandNarrBrw", messages);
        }

        [Fact]
        public void WeekTypedShowsItsTotalsIsSavedFromTheToolbarAndClosedWithItsHours()
        {
            string strShown = null;
            WithDialogs(() =>
            {
                var frm = OpenTimesheet("Add");
                EnterMondayForClientAndJob(frm);
                // 1.45 is one hour 45 minutes; with Monday's 2.30 the row holds 4 hours 15
                // minutes, and 4.25 hours at 80 is 340.
                Type(frm, "col_Tue", "1.45");
                // Opening the Wednesday editor leaves Tuesday's cell, which posts its value before
                // the totals are read.
                Edit(frm, "col_Wed");
                // While typing: the row's amount (4 hours 15 at 80) and the week's total in hours and minutes.
                strShown = Field<GridView>(frm, "gridView1").GetRowCellValue(0, Field<GridColumn>(frm, "col_Amount")) + "|" + Field<Control>(frm, "lbl_TotalHours").Text;
                Press(frm, "Save");
                // After a save, closing raises no prompt, so the form is already disposed.
                frm.Close();
                Assert.True(frm.IsDisposed);
                frm = OpenTimesheet("Edit");
                // Open on the saved week shows frm_TimeSheetEditDlg, which the timer accepts
                // unchanged.
                Press(frm, "Open");
                frm.Close();
            });
            Assert.Equal("340|4.15", strShown);
            Assert.Contains("frm_TimeSheetEditDlg", messages);
            // Closing the saved week stores its totals: 2.30 and 1.45 make 4.15.
            Assert.Equal("4.15", db.Scalar("SELECT DISTINCT CAST(BatchTotal AS varchar(10)) FROM WIP WHERE TranType = 'Time'"));
        }

        [Fact]
        public void TheWeeksChargeableShareIsShownAsAPercentage()
        {
            string strShares = null;
            WithDialogs(() =>
            {
                using (var frm = OpenTimesheet("Add"))
                {
                    // 2.30 for the client and 1.30 of own time: 2 hours 30 of 4 hours.
                    EnterMondayForClientAndJob(frm);
                    // Moves to the second row for the non-chargeable entry.
                    Field<GridView>(frm, "gridView1").FocusedRowHandle = 1;
                    Type(frm, "col_WIPDr", "N01");
                    Type(frm, "col_Mon", "1.30");
                    Edit(frm, "col_Narration");
                    strShares = Field<Control>(frm, "lblChrPer").Text + "|" + Field<Control>(frm, "lblNonChrPer").Text;
                }
            });
            // 2.30 is 2.5 hours and 1.30 is 1.5 hours, so 2.5 of 4 is 62.50% and 1.5 of 4 is
            // 37.50%.
            Assert.Equal("62.50%|37.50%", strShares);
        }

        [Fact]
        public void EachRowIsPricedAtItsOwnRateNumber()
        {
            // Rate 2 stays at 60 for later tests too, because the constructor's seed does not run
            // again.
            db.Scalar("UPDATE Staff SET Rate12 = 60, Cost12 = 20 WHERE ID = " + db.StaffID);
            string strRates = null;
            WithDialogs(() =>
            {
                using (var frm = OpenTimesheet("Add"))
                {
                    // Rate 2 (60) on the first row, then a row of non-chargeable time at rate 1 (80).
                    EnterMondayForClientAndJob(frm);
                    Type(frm, "col_Rate", "2");
                    // Leaving the rate cell posts rate 2, which reprices the row.
                    Edit(frm, "col_Tue");
                    var gv = Field<GridView>(frm, "gridView1");
                    gv.FocusedRowHandle = 1;
                    Type(frm, "col_WIPDr", "N01");
                    Edit(frm, "col_Mon");
                    strRates = string.Join("|", new[] { 0, 1 }.Select(r => gv.GetRowCellValue(r, Field<GridColumn>(frm, "col_Rate")) + ":" + gv.GetRowCellValue(r, Field<GridColumn>(frm, "col_RateAmount"))));
                }
            });
            // Each row keeps its own rate number: row 0 at rate 2 (60), and row 1 at the default
            // rate 1 (80).
            Assert.Equal("2:60|1:80", strRates);
        }

        [Fact]
        public void ChargeableTimeWithoutAClientIsRefused()
        {
            WithDialogs(() =>
            {
                using (var frm = OpenTimesheet("Add"))
                {
                    // No client is typed, so chargeable code T01 has nothing to charge.
                    Type(frm, "col_WIPDr", "T01");
                    Type(frm, "col_Mon", "1.00");
                    // Save's result is not asserted here; the refusal is checked through the
                    // message and the empty WIP table.
                    Save(frm);
                }
            });
            Assert.Contains("WIP Analysis code must be of type \"Non-Chargeable Time\"", messages);
            Assert.Equal(0, Convert.ToInt32(db.Scalar("SELECT COUNT(*) FROM WIP WHERE TranType = 'Time'")));
        }

        [Fact]
        public void TimeOnADayOutsideTheBatchIsRefused()
        {
            // Daily batches: picking the staff member proposes the first day, 1 January.
            WithSetting("BatchPeriod", "Daily", () =>
                WithDialogs(() =>
                {
                    // Batch 0 opens the form without a batch, so one is chosen through the staff
                    // combo.
                    using (var frm = new frm_NewTimeSheetDlg("Add", 0, db.StaffID, DateTime.Today.Year, "C"))
                    {
                        frm.Show();
                        Application.DoEvents();
                        // The first change of staff is taken as the form's own load (intFirst); the next lists the days.
                        foreach (string strStaff in new[] { "TS2    Second Staff", "SYSADM    Administrator" })
                        {
                            // Combo entries read as the list shows them: code, four spaces, then
                            // name.
                            Field<Control>(frm, "cmb_Staff").Text = strStaff;
                            Application.DoEvents();
                        }
                        // With daily batches, the batch found is the first day of the seeded
                        // period.
                        Assert.Equal(new DateTime(DateTime.Today.Year, 1, 1), Field<DateTime>(frm, "dtBatchEndDate"));
                        Field<GridView>(frm, "gridView1").FocusedRowHandle = 0;
                        Type(frm, "col_WIPDr", "N01");
                        // The Monday column is a day of the week after.
                        Type(frm, "col_Mon", "1.00");
                        // Saved as the Save button saves it (the header check, then the entries).
                        Field<GridView>(frm, "gridView1").FocusedColumn = Field<GridColumn>(frm, "col_Narration");
                        // && runs SaveData only when ValidHeaderFields passes; either one refusing
                        // makes the result false.
                        Assert.False((bool)Call(frm, "ValidHeaderFields") && (bool)Call(frm, "SaveData"));
                    }
                }));
            // The refusal text goes on to name the date, so only this part of it is matched.
            Assert.Contains(messages, m => m.Contains("is not within this batch"));
            Assert.Equal(0, Convert.ToInt32(db.Scalar("SELECT COUNT(*) FROM WIP WHERE TranType = 'Time'")));
        }

        [Fact]
        public void EntryEditedInTheFullEditDialogIsWrittenBack()
        {
            WithDialogs(() =>
            {
                using (var frm = OpenTimesheet("Add"))
                {
                    EnterMondayForClientAndJob(frm);
                    Save(frm);
                }
                // Set between the two forms, so only the dialog opened from the Edit timesheet
                // changes its entry.
                OnEdit = f => ((frm_TimeSheetEditDlg)f).txt_Units.dblValue = 4;
                using (var frm = OpenTimesheet("Edit"))
                    Press(frm, "Open");
            });
            Assert.Contains("frm_TimeSheetEditDlg", messages);
            // The entry keeps its client, job and WIP code.
            Assert.Equal("4|TSC1|J1|T01", db.Scalar("SELECT CAST(W.Units AS varchar(10)) + '|' + C.Code + '|' + J.Code + '|' + A.Code FROM WIP W INNER JOIN Client C ON W.ClientID = C.ID INNER JOIN Job J ON W.JobID = J.ID INNER JOIN WIPAnalysis A ON W.WIPDrID = A.ID WHERE W.TranType = 'Time'"));
        }

        [Fact]
        public void WeekLineEditedInTheSingleLineDialogIsWrittenBackDayByDay()
        {
            // Monday of the current week, the date of the first row's Monday entry.
            DateTime dtMonday = MondayOf(DateTime.Today);
            WithDialogs(() =>
            {
                using (var frm = OpenTimesheet("Add"))
                {
                    EnterMondayForClientAndJob(frm);
                    Type(frm, "col_Wed", "1.00");
                    Assert.True(Save(frm));
                    // Tuesday gets an hour, Wednesday loses its own.
                    OnEdit = f => { ((frm_SingleLineTimeSheetEditDlg)f).txt_UnitsTue.dblValue = 1; ((frm_SingleLineTimeSheetEditDlg)f).txt_UnitsWed.dblValue = 0; };
                    Press(frm, "Open");
                }
            });
            Assert.Contains("frm_SingleLineTimeSheetEditDlg", messages);
            // Monday keeps 2.3 and Tuesday gets 1. Wednesday's row is gone, so ExecuteScalar
            // returns null and Convert.ToString makes it empty.
            Assert.Equal("2.3|1|", string.Join("|", Enumerable.Range(0, 3).Select(i => Convert.ToString(db.Scalar(
                "SELECT Units FROM WIP WHERE TranType = 'Time' AND CONVERT(varchar(10), TranDate, 120) = '" + dtMonday.AddDays(i).ToString("yyyy-MM-dd") + "'")))));
        }

        [Fact]
        public void F3LookupsInTheGridAndTheStaffLookupFillTheEntry()
        {
            string strCells = null;
            int intStaff = 0;
            WithDialogs(() =>
            {
                using (var frm = OpenTimesheet("Add"))
                {
                    // F3 in the client editor opens the client lookup, answered with TSC1, which
                    // also fills the name column.
                    PressF3(Edit(frm, "col_Client"));
                    Type(frm, "col_Job", "J1");
                    PressF3(Edit(frm, "col_WIPDr"));
                    PressF3(Edit(frm, "col_Activity"));
                    var gv = Field<GridView>(frm, "gridView1");
                    strCells = string.Join("|", new[] { "col_Client", "col_Name", "col_Job", "col_WIPDr", "col_Activity" }.Select(c => gv.GetRowCellValue(0, Field<GridColumn>(frm, c))));
                    // Clicking the staff label opens the staff lookup, answered with TS2, which
                    // becomes the form's staff member.
                    Call(frm, "lbl_Staff_Click", null, EventArgs.Empty);
                    intStaff = Field<int>(frm, "intStaffID");
                }
            });
            Assert.Equal("TSC1|Timesheet Client Ltd|J1|T01|A01", strCells);
            Assert.Equal(RelateFunctions.GetID("Staff", "Code", "TS2"), intStaff);
        }

        [Fact]
        public void SingleLineDialogLookupsPickJobCostCentreAndActivity()
        {
            // A practice that uses cost centres.
            WithSetting("UseCostCentre", "Yes", () => WithDialogs(() =>
            {
                using (var frm = OpenTimesheet("Add"))
                {
                    EnterMondayForClientAndJob(frm);
                    Assert.True(Save(frm));
                    OnEdit = f =>
                    {
                        var dlg = (frm_SingleLineTimeSheetEditDlg)f;
                        // F3 on the job combo opens the job lookup, answered with J2, the first
                        // row holding a Picks code.
                        PressF3(dlg.cmb_Job);
                        Click(Field<Control>(dlg, "lbl_Activity"));
                        Click(Field<Control>(dlg, "lbl_Cost"));
                    };
                    Press(frm, "Open");
                }
            }));
            // Only the dialogs after the edit dialog are compared, and they must appear in exactly
            // this order.
            Assert.Equal(new[] { "frm_JobLkpBrw", "frm_ActivityLkpBrw", "frm_CostCentreLkpBrw" }, messages.SkipWhile(m => m != "frm_SingleLineTimeSheetEditDlg").Skip(1));
            Assert.Equal("J2|A01|CC1", db.Scalar("SELECT J.Code + '|' + A.Code + '|' + C.Code FROM WIP W INNER JOIN Job J ON W.JobID = J.ID INNER JOIN Activity A ON W.ActivityID = A.ID INNER JOIN CostCentre C ON W.CostCentreID = C.ID WHERE W.TranType = 'Time'"));
        }

        [Fact]
        public void ACloseCancelledAtTheSavePromptKeepsTheWeeksLock()
        {
            WithDialogs(() =>
            {
                using (var frm = OpenTimesheet("Add"))
                {
                    EnterMondayForClientAndJob(frm);
                    // Typing into the week takes a single UserLock row.
                    Assert.Equal(1, Convert.ToInt32(db.Scalar("SELECT COUNT(*) FROM UserLock")));
                    // The save prompt is answered Cancel: the week stays open, and locked.
                    frm.Close();
                    // The cancelled close keeps the form shown and undisposed.
                    Assert.True(frm.Visible);
                    Assert.Equal(1, Convert.ToInt32(db.Scalar("SELECT COUNT(*) FROM UserLock")));
                }
            });
        }

        [Fact]
        public void SavedWeekOpensInEditModeOnItsOwnDates()
        {
            DateTime dtMonday = MondayOf(DateTime.Today);
            string strUnits = null;
            WithDialogs(() =>
            {
                using (var frm = OpenTimesheet("Add"))
                {
                    Assert.Equal(dtMonday.ToLongDateString(), Field<Control>(frm, "lbl_WeekStart").Text);
                    EnterMondayForClientAndJob(frm);
                    Assert.True(Save(frm));
                }
                using (var frm = OpenTimesheet("Edit"))
                {
                    Assert.Equal(dtMonday.ToLongDateString(), Field<Control>(frm, "lbl_WeekStart").Text);
                    strUnits = Convert.ToString(Field<GridView>(frm, "gridView1").GetRowCellValue(0, Field<GridColumn>(frm, "col_Mon")));
                }
            });
            // Only forms named frm_... may be recorded; the text of any message box fails the
            // test.
            Assert.Equal("", string.Join("|", messages.Where(m => !m.StartsWith("frm_"))));
            Assert.Equal("2.3", strUnits);
        }

        [Fact]
        public void WeekNumbersAndWeekDatesAgreeWhateverDayTheYearStartsOn()
        {
            // 1 January 2024 is a Monday, 2019 a Tuesday, 2025 a Wednesday, 2026 a Thursday, 2027 a Friday, 2022 a
            // Saturday, 2023 a Sunday.
            foreach (int intYear in new[] { 2024, 2019, 2025, 2026, 2027, 2022, 2023 })
            {
                // A mid-year Monday in each year, so the week numbering is tried for every weekday
                // that 1 January can fall on.
                DateTime dtMonday = MondayOf(new DateTime(intYear, 6, 1));
                int intWeek = RelateFunctions.GetBatchID(dtMonday, "Week");
                // Going from week number to start date must give back the same Monday, and the end
                // date must be the Sunday six days later.
                Assert.Equal(dtMonday, RelateFunctions.GetWeekBatchStartEnd(true, intWeek, intYear));
                Assert.Equal(dtMonday.AddDays(6), RelateFunctions.GetWeekBatchStartEnd(false, intWeek, intYear));
            }
        }

        [Fact]
        public void AlertFromTheStartOpensTheTimesheetOfAWeekThatIsBehind()
        {
            // Monitored from last week's Monday, with 7.30 hours a day due and nothing entered.
            DateTime dtLastMonday = MondayOf(DateTime.Today).AddDays(-7);
            // 7.30 hours a day over five days makes 37.30 in the hours-and-minutes form.
            db.Scalar("UPDATE Staff SET TSAlert = 'Yes', TSFreq = '30 Minutes', TSTolerance = '15 Minutes', TakeOnDate = '2000-01-01', TSMonitoringStartDate = '"
                + dtLastMonday.ToString("yyyy-MM-dd") + "', AccUnits = 37.30, AccUnits1 = 7.30, AccUnits2 = 7.30, AccUnits3 = 7.30, AccUnits4 = 7.30, AccUnits5 = 7.30 WHERE ID = " + db.StaffID);
            int intLastWeek = RelateFunctions.GetBatchID(dtLastMonday, "Week");
            // The alert reads its times back as day/month/year text, as on the UK desktops the program runs on.
            var ciTest = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-GB");
            WithDialogs(() =>
            {
                using (var frmMain = new frmReminderMain())
                {
                    // The counter is static on RelateFunctions, so it is zeroed before the sixty
                    // ticks.
                    RelateFunctions.intTSMCount = 0;
                    // The check runs once the minutes of TSFreq have ticked by, then ever more often; later alerts bring
                    // the open timesheet forward rather than open another.
                    for (int intMinute = 0; intMinute < 60; intMinute++)
                        Call(frmMain, "RemTimer_Tick", null, EventArgs.Empty);
                    Application.DoEvents();
                }
            });
            System.Threading.Thread.CurrentThread.CurrentCulture = ciTest;
            // Single requires that the alerts left exactly one timesheet open after WithDialogs.
            var frmTimesheet = Application.OpenForms.OfType<frm_NewTimeSheetDlg>().Single();
            try
            {
                Assert.Contains("Your Timesheet (Week " + intLastWeek + ") is not upto date. Please update now.", messages);
                // The timesheet opened is last week's batch, the one behind, not the current week.
                Assert.Equal(intLastWeek, Field<int>(frmTimesheet, "intBatchID"));
                Assert.Equal("Add", Field<string>(frmTimesheet, "strAddEditMode"));
            }
            finally { frmTimesheet.Dispose(); }
        }

        [Fact]
        public void BatchTotalsSplitChargeableFromOwnTime()
        {
            int intClientID = RelateFunctions.GetID("Client", "Code", "TSC1");
            // Rows go straight into WIP without the form, with the staff, batch 7 and YrPrefix
            // that GetTotal is then asked for.
            string insert = "INSERT INTO WIP (TranType, TranDate, Units, BatchID, YrPrefix, StaffID, ClientID, WIPDrID) SELECT 'Time', '" + DateTime.Today.ToString("yyyy-MM-dd") + "', ";
            db.Scalar(insert + "3, 7, 2024, " + db.StaffID + ", " + intClientID + ", ID FROM WIPAnalysis WHERE Code = 'T01'");
            // The non-chargeable row carries ClientID 0.
            db.Scalar(insert + "1.45, 7, 2024, " + db.StaffID + ", 0, ID FROM WIPAnalysis WHERE Code = 'N01'");
            var objTotal = new global::VelroZo.TimeSheetData { Connection = db.Connection() };

            var tot = objTotal.GetTotal(db.StaffID, 7, 2024);
            // In hours and minutes (the practice's time unit type): 3 + 1.45 is 4.45.
            Assert.Equal(new[] { 3.0, 1.45, 4.45 }, tot.Rows[0].ItemArray.Select(Convert.ToDouble));

            // The totals stored need not match the rows: UpdatePassed writes them as given, and
            // DISTINCT returning one value shows that every row of batch 7 got the same.
            objTotal.Chargeable = 3; objTotal.NonChargeable = 1.5; objTotal.Total = 4.5; objTotal.OverTime = -2.5;
            Assert.True(objTotal.UpdatePassed(db.StaffID, 7, 2024));
            Assert.Equal("4.5|3|1.5|-2.5", db.Scalar("SELECT DISTINCT CAST(BatchTotal AS varchar(10)) + '|' + CAST(Chargeable AS varchar(10)) + '|' + CAST(NonChargeable AS varchar(10)) + '|' + CAST(OverTime AS varchar(10)) FROM WIP WHERE BatchID = 7"));
        }

        [Fact]
        public void OnlyTheIncreaseOfAnEditedEntryCountsAgainstItsJobsWipLimit()
        {
            // The job's WIP balance of 300 holds this batch's 300 (the entry being edited among it); its limit is 350.
            db.Scalar("UPDATE Job SET WIPLimit = 350, WIPBalance = 300 WHERE Code = 'J1'");
            int intClientID = RelateFunctions.GetID("Client", "Code", "TSC1");
            int intJobID = RelateFunctions.GetJobID(intClientID, "Code", "J1");
            string strAction = RelateSettings.ActionOnWIPLimitExceeds;
            RelateSettings.ActionOnWIPLimitExceeds = "Stop";
            try
            {
                WithDialogs(() =>
                {
                    // Only the increase is added to the balance: 300 + 40 is 340, within 350, and
                    // passes, while 300 + 80 is 380, over the limit, and under Stop is refused.
                    Assert.True(RelateFunctions.CheckJobWIPLimit(intClientID, intJobID, 240, 300, 40, "Time"));
                    Assert.False(RelateFunctions.CheckJobWIPLimit(intClientID, intJobID, 280, 300, 80, "Time"));
                });
            }
            finally
            {
                RelateSettings.ActionOnWIPLimitExceeds = strAction;
                // The limit and balance are cleared so that later tests using J1 meet no limit.
                db.Scalar("UPDATE Job SET WIPLimit = NULL, WIPBalance = NULL WHERE Code = 'J1'");
            }
            // The refusal's text names the client, the job and the limit of 350.
            Assert.Contains(messages, m => m.StartsWith("WIP Limit for Client : Timesheet Client Ltd & Job : Year end is 350"));
        }
    }
}
