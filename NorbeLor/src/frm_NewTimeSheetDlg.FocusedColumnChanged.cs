/*
 * Drives cell-by-cell entry in the timesheet grid. Each time focus moves to another column of
 * gridView1, the handler checks the cell just left (e.PrevFocusedColumn), fills defaults into a
 * new row and often sends focus elsewhere by assigning gridView1.FocusedColumn, which is itself a
 * focus change and runs the handler again. Start/finish times, the zero-rate rule, the read-only
 * state and the last-year day lock come first. After that, existing rows stop, and new rows take
 * either the Architects path, where the job decides the client, or the general path, where the
 * client is entered first. Form fields such as boolProcessKey, boolMove, boolNextRow, boolBlankWIP
 * and strColumn carry state between passes, and ActiveRowObj is primed with connection, staff,
 * client, WIP and rate IDs before each rate lookup.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Relate.Collection;
using VelroZo;
using System.Globalization;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using RelateControls;

namespace NorbeLor
{
    public partial class frm_NewTimeSheetDlg : NorbeLor.frm_Master
    {
        //********control events********
        #region control events
        private void gridView1_FocusedColumnChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedColumnChangedEventArgs e)
        {
            // While boolValidating or boolStartWatch is set, or strAddEditMode is "ReadOnly", a
            // focus change is ignored entirely. No default, check, redirect or message below runs,
            // and the read-only state of the row is not refreshed either.
            if (boolValidating) return;
            if (boolStartWatch) return;
            if (strAddEditMode == "ReadOnly") return;

            // Only rows without an ID are filled in and checked. A row that already has an ID only
            // gets its read-only state and the last-year day lock, so every default and status
            // check below applies only to new entries.
            bool boolExistingRow = GetCellValue(gridView1.FocusedRowHandle, col_ID) != "";

            //****matter is blank
            if (!boolExistingRow && gridView1.FocusedColumn == col_Name && e.PrevFocusedColumn == col_Client &&
                GetCellValue(gridView1.FocusedRowHandle, col_Client) == "" && strColumn == "col_Narration")
            {
                // Blank-matter case: on a new row, focus moved from Client to Name while Client is
                // empty and strColumn holds "col_Narration". Job is locked and made unfocusable so
                // the row cannot take a job without a client. Cost is blanked and opened for
                // input, and focus goes back to Client.
                col_Job.OptionsColumn.ReadOnly = true;
                col_Job.OptionsColumn.AllowFocus = false;

                gridView1.SetRowCellValue(gridView1.FocusedRowHandle, col_Cost, "");
                col_Cost.OptionsColumn.ReadOnly = false;
                col_Cost.OptionsColumn.AllowFocus = true;

                gridView1.FocusedColumn = col_Client;
                // Clearing strColumn makes this case fire once. The same Client-to-Name move is
                // intercepted again only after strColumn is set to "col_Narration" once more. The
                // return also skips SetRowReadOnly and the day lock for this pass.
                strColumn = "";
                return;
            }

            // Everything below runs inside a try with an empty catch and an empty finally. A
            // lookup or conversion that throws therefore ends the pass with no message. Any cell
            // values and focus already set earlier in the pass stay as they are.
            try
            {
                // InitialiseRow runs before ActiveRowObj is given its connection and staff.
                // intClientID and intJobID start at -1 and keep that value unless a lookup below
                // assigns them. This matters where GetJobID later takes intClientID as its first
                // argument.
                InitialiseRow();
                int intClientID = -1;
                int intJobID = -1;

                // ActiveRowObj is the object that every rate calculation in this handler reads
                // from. It is given the shared connection and this dialog's staff ID on every
                // pass, before any GetRateAmout or GetCostRate call needs them.
                ActiveRowObj.Connection = RelateVariables.Conn;
                ActiveRowObj.StaffID = intStaffID;

                int intMatterID;

                int pntHandle = 0;
                pntHandle = gridView1.FocusedRowHandle;
                // A negative row handle is not a data row; DevExpress uses negative handles for
                // rows such as group rows and the new-item row. Nothing is done for it, not even
                // SetRowReadOnly.
                if (pntHandle < 0) return;
                // SetRowReadOnly runs for existing and new rows alike, and before the null-column
                // check. The row's editable state is therefore refreshed even when focus leaves
                // every column.
                SetRowReadOnly(pntHandle);

                if (e.FocusedColumn == null) return;

                // Time checks run only when StartFinishTime is "Yes". SetDateTimeValue turns each
                // cell into a DateTime. Convert.ToDateTime(null) is DateTime.MinValue, so a value
                // at or below it counts as no time entered.
                if (StartFinishTime == "Yes")
                {
                    DateTime dtStart = SetDateTimeValue(gridView1.GetRowCellValue(pntHandle, col_Start));
                    DateTime dtFinish = SetDateTimeValue(gridView1.GetRowCellValue(pntHandle, col_Finish));

                    if (e.PrevFocusedColumn == col_Start)
                    {
                        // Leaving Start for a column with AbsoluteIndex above 11 on a new row
                        // needs a start time. Moving to a column with index 11 or lower is not
                        // checked, so the user can step back without entering one. A missing time
                        // sends focus back to Start with the editor open and ends the pass.
                        if (e.FocusedColumn.AbsoluteIndex > 11 && GetCellValue(pntHandle, col_ID) == "")
                        {
                            if (dtStart <= Convert.ToDateTime(null))
                            {
                                RelateMessage.MsgEnter("Start Time");
                                gridView1.FocusedColumn = col_Start;
                                grd_TimeSheet.FocusedView.ShowEditor();
                                return;
                            }
                        }
                    }

                    // Leaving Finish for a column with AbsoluteIndex above 12 on a new row runs
                    // three checks in turn: a finish must be entered, must not be earlier than
                    // Start, and must not equal Start. With Start 09:00, a Finish of 08:30 fails
                    // the second check and 09:00 fails the third. Both show the same message and
                    // return focus to Finish.
                    if (e.PrevFocusedColumn == col_Finish)
                    {
                        if (e.FocusedColumn.AbsoluteIndex > 12 && GetCellValue(pntHandle, col_ID) == "")
                        {
                            if (dtFinish <= Convert.ToDateTime(null))
                            {
                                RelateMessage.MsgEnter("Finish Time");
                                gridView1.FocusedColumn = col_Finish;
                                grd_TimeSheet.FocusedView.ShowEditor();
                                return;
                            }
                            if (dtFinish < dtStart)
                            {
                                RelateMessage.MsgInformation("Finish Time must be greater than Start Time");
                                gridView1.FocusedColumn = col_Finish;
                                grd_TimeSheet.FocusedView.ShowEditor();
                                return;
                            }
                            if (dtFinish == dtStart)
                            {
                                RelateMessage.MsgInformation("Finish Time must be greater than Start Time");
                                gridView1.FocusedColumn = col_Finish;
                                grd_TimeSheet.FocusedView.ShowEditor();
                                return;
                            }
                        }
                    }
                }

                // Zero-rate rule for new rows with a client, applied when boolAllowPostingZeroRate
                // is false. Leaving Rate with cell text exactly "0" shows a message, keeps focus
                // on Rate and writes rate 1. The rate amount and amounts are then recomputed for
                // rate 1, so the row is never left priced at zero.
                if (boolAllowPostingZeroRate == false && !boolExistingRow)
                {
                    if (GetCellValue(pntHandle, col_Client) != "")
                    {
                        if (e.PrevFocusedColumn == col_Rate)
                        {
                            if (GetCellValue(pntHandle, col_Rate) == "0")
                            {
                                RelateMessage.MsgInformation("Zero Rate is not allowed");
                                gridView1.FocusedColumn = col_Rate;
                                gridView1.SetRowCellValue(gridView1.FocusedRowHandle, col_Rate, 1);
                                {
                                    // ActiveRowObj is primed for rate 1. The client ID comes from
                                    // the Client code, or 0 when it is blank. WIPDrID is set only
                                    // when the WIP cell is not blank, so with a blank WIP it keeps
                                    // whatever value it already held. RateID is set to 1 to match
                                    // the value just written to the cell.
                                    ActiveRowObj.Connection = RelateVariables.Conn;
                                    ActiveRowObj.StaffID = intStaffID;
                                    if (GetCellValue(pntHandle, col_Client) != "")
                                    {
                                        ActiveRowObj.ClientID = RelateFunctions.GetID("Client", "Code", gridView1.GetRowCellValue(gridView1.FocusedRowHandle, col_Client).ToString());
                                    }
                                    else
                                    {
                                        ActiveRowObj.ClientID = 0;
                                    }
                                    if (GetCellValue(pntHandle, col_WIPDr) != "") ActiveRowObj.WIPDrID = RelateFunctions.GetID("WIPAnalysis", "Code", gridView1.GetRowCellValue(gridView1.FocusedRowHandle, col_WIPDr).ToString());
                                    ActiveRowObj.RateID = 1;

                                    // GetRateAmout(false) gives the base amount for RateID 1.
                                    // CalculateRateAmount then adjusts it with the client, WIP and
                                    // job IDs held on ActiveRowObj. The adjusted figure, not the
                                    // base one, is what goes into RateAmount.
                                    double dblRateAmount = 0;
                                    dblRateAmount = ActiveRowObj.GetRateAmout(false);

                                    double dblCalcRateAmount = ActiveRowObj.CalculateRateAmount(ActiveRowObj.ClientID,
                                        ActiveRowObj.WIPDrID, ActiveRowObj.JobID, dblRateAmount);
                                    gridView1.SetRowCellValue(pntHandle, col_RateAmount, dblCalcRateAmount);

                                    // Amount is the rate amount times the units, converted by
                                    // GetTimeUnits for the configured TimeUnitType. For example, a
                                    // rate amount of 120 with units that convert to 1.5 gives 180,
                                    // which passes through RoundOffCurrency and is written to both
                                    // Amount and NetAmount. A blank Units cell leaves both amounts
                                    // untouched.
                                    if (GetCellValue(pntHandle, col_Units) != "")
                                    {
                                        double dblAmount = dblCalcRateAmount * RelateFunctions.GetTimeUnits(RelateSettings.TimeUnitType, Convert.ToDouble(GetCellValue(pntHandle, col_Units)));
                                        gridView1.SetRowCellValue(pntHandle, col_Amount, RoundOffCurrency(dblAmount));
                                        gridView1.SetRowCellValue(pntHandle, col_NetAmount, RoundOffCurrency(dblAmount));
                                    }
                                }

                            }
                        }
                    }
                }


                // Last-year day lock, run for existing and new rows. The batch start date comes
                // from the batch number and year parsed out of cmb_BatchName's trimmed text.
                // WeekDate gives the date of the focused day column. If IsCurrentYearDate rejects
                // that date, a message is shown unless boolProcessKey is set, and focus moves on
                // to a later day.
                if (e.FocusedColumn == col_Mon)
                {
                    DateTime dtStart = RelateFunctions.GetWeekBatchStartEnd(true, GetBatchNumber(cmb_BatchName.Text.Trim()), GetYear(cmb_BatchName.Text.Trim()));
                    if (!IsCurrentYearDate(WeekDate(dtStart, "col_Mon")))
                    {
                        if (boolProcessKey == false)
                        {
                            RelateMessage.MsgInformation("You cannot make changes to the Last Year Timesheet");
                        }
                        // The target day depends on the day name GatCurrentDay returns for
                        // dtStart, not on the focused column's own date. If it returns "Thursday",
                        // focusing Mon jumps to Thu. "Monday", or any name not listed, falls
                        // through to Sun. The new column fires this handler again, so a target
                        // that is also locked moves on in turn.
                        if (GatCurrentDay(dtStart) == "Tuesday") gridView1.FocusedColumn = col_Tue;
                        else if (GatCurrentDay(dtStart) == "Wednesday") gridView1.FocusedColumn = col_Wed;
                        else if (GatCurrentDay(dtStart) == "Thursday") gridView1.FocusedColumn = col_Thu;
                        else if (GatCurrentDay(dtStart) == "Friday") gridView1.FocusedColumn = col_Fri;
                        else if (GatCurrentDay(dtStart) == "Saturday") gridView1.FocusedColumn = col_Sat;
                        else gridView1.FocusedColumn = col_Sun;

                        // The editor is reopened on the new day so typing can continue there.
                        // boolProcessKey is cleared after every redirect, so setting it suppresses
                        // the message for one redirect at most.
                        grd_TimeSheet.FocusedView.ShowEditor();
                        boolProcessKey = false;
                    }
                }

                // Same lock for Tuesday. Only Wednesday to Saturday are named targets, so a
                // GatCurrentDay result of "Monday" or "Tuesday" sends focus to Sun.
                if (e.FocusedColumn == col_Tue)
                {
                    DateTime dtStart = RelateFunctions.GetWeekBatchStartEnd(true, GetBatchNumber(cmb_BatchName.Text.Trim()), GetYear(cmb_BatchName.Text.Trim()));
                    if (!IsCurrentYearDate(WeekDate(dtStart, "col_Tue")))
                    {
                        if (boolProcessKey == false)
                        {
                            RelateMessage.MsgInformation("You cannot make changes to the Last Year Timesheet");
                        }
                        if (GatCurrentDay(dtStart) == "Wednesday") gridView1.FocusedColumn = col_Wed;
                        else if (GatCurrentDay(dtStart) == "Thursday") gridView1.FocusedColumn = col_Thu;
                        else if (GatCurrentDay(dtStart) == "Friday") gridView1.FocusedColumn = col_Fri;
                        else if (GatCurrentDay(dtStart) == "Saturday") gridView1.FocusedColumn = col_Sat;
                        else gridView1.FocusedColumn = col_Sun;

                        grd_TimeSheet.FocusedView.ShowEditor();
                        boolProcessKey = false;
                    }
                }

                // Same lock for Wednesday. A result of Monday, Tuesday, Wednesday, or any unlisted
                // name, sends focus to Sun.
                if (e.FocusedColumn == col_Wed)
                {
                    DateTime dtStart = RelateFunctions.GetWeekBatchStartEnd(true, GetBatchNumber(cmb_BatchName.Text.Trim()), GetYear(cmb_BatchName.Text.Trim()));
                    if (!IsCurrentYearDate(WeekDate(dtStart, "col_Wed")))
                    {
                        if (boolProcessKey == false)
                        {
                            RelateMessage.MsgInformation("You cannot make changes to the Last Year Timesheet");
                        }
                        if (GatCurrentDay(dtStart) == "Thursday") gridView1.FocusedColumn = col_Thu;
                        else if (GatCurrentDay(dtStart) == "Friday") gridView1.FocusedColumn = col_Fri;
                        else if (GatCurrentDay(dtStart) == "Saturday") gridView1.FocusedColumn = col_Sat;
                        else gridView1.FocusedColumn = col_Sun;

                        grd_TimeSheet.FocusedView.ShowEditor();
                        boolProcessKey = false;
                    }
                }

                // Same lock for Thursday. Only Friday and Saturday are named; every other result
                // goes to Sun.
                if (e.FocusedColumn == col_Thu)
                {
                    DateTime dtStart = RelateFunctions.GetWeekBatchStartEnd(true, GetBatchNumber(cmb_BatchName.Text.Trim()), GetYear(cmb_BatchName.Text.Trim()));
                    if (!IsCurrentYearDate(WeekDate(dtStart, "col_Thu")))
                    {
                        if (boolProcessKey == false)
                        {
                            RelateMessage.MsgInformation("You cannot make changes to the Last Year Timesheet");
                        }
                        if (GatCurrentDay(dtStart) == "Friday") gridView1.FocusedColumn = col_Fri;
                        else if (GatCurrentDay(dtStart) == "Saturday") gridView1.FocusedColumn = col_Sat;
                        else gridView1.FocusedColumn = col_Sun;

                        grd_TimeSheet.FocusedView.ShowEditor();
                        boolProcessKey = false;
                    }
                }

                // Same lock for Friday. "Saturday" goes to Sat and anything else goes to Sun.
                if (e.FocusedColumn == col_Fri)
                {
                    DateTime dtStart = RelateFunctions.GetWeekBatchStartEnd(true, GetBatchNumber(cmb_BatchName.Text.Trim()), GetYear(cmb_BatchName.Text.Trim()));
                    if (!IsCurrentYearDate(WeekDate(dtStart, "col_Fri")))
                    {
                        if (boolProcessKey == false)
                        {
                            RelateMessage.MsgInformation("You cannot make changes to the Last Year Timesheet");
                        }
                        if (GatCurrentDay(dtStart) == "Saturday") gridView1.FocusedColumn = col_Sat;
                        else gridView1.FocusedColumn = col_Sun;

                        grd_TimeSheet.FocusedView.ShowEditor();
                        boolProcessKey = false;
                    }
                }

                // A locked Saturday moves to Sun whatever GatCurrentDay returns. That Sun focus
                // then gets its own lock check on the next pass.
                if (e.FocusedColumn == col_Sat)
                {
                    DateTime dtStart = RelateFunctions.GetWeekBatchStartEnd(true, GetBatchNumber(cmb_BatchName.Text.Trim()), GetYear(cmb_BatchName.Text.Trim()));
                    if (!IsCurrentYearDate(WeekDate(dtStart, "col_Sat")))
                    {
                        if (boolProcessKey == false)
                        {
                            RelateMessage.MsgInformation("You cannot make changes to the Last Year Timesheet");
                        }
                        gridView1.FocusedColumn = col_Sun;

                        grd_TimeSheet.FocusedView.ShowEditor();
                        boolProcessKey = false;
                    }
                }

                // Sun is the last day, so a locked Sunday sends focus out of the day columns to
                // Amount. A chain of locked days therefore ends at Amount: a locked Sat goes to
                // Sun and, if Sun is locked too, on to Amount.
                if (e.FocusedColumn == col_Sun)
                {
                    DateTime dtStart = RelateFunctions.GetWeekBatchStartEnd(true, GetBatchNumber(cmb_BatchName.Text.Trim()), GetYear(cmb_BatchName.Text.Trim()));
                    if (!IsCurrentYearDate(WeekDate(dtStart, "col_Sun")))
                    {
                        if (boolProcessKey == false)
                        {
                            RelateMessage.MsgInformation("You cannot make changes to the Last Year Timesheet");
                        }

                        gridView1.FocusedColumn = col_Amount;

                        grd_TimeSheet.FocusedView.ShowEditor();
                        boolProcessKey = false;
                    }
                }


                if (boolExistingRow) return;

                // intNonChTime is the rate later given to a new row that has no client, in the
                // rate default near the end of the general path. It is 0 when
                // SetDefNonChTimeValueToZero is "Yes" and 1 otherwise.
                int intNonChTime = 0;

                //****for architecht
                if (RelateVariables.RegistrationType == "Architects")
                {
                    // Architects path, where the job decides the client. The Job code is looked up
                    // to a job ID, and the job's ClientID gives the client. Client is then filled
                    // with the client code and Name with the job name. If no client is found,
                    // Client, Name and Job are all cleared. boolControlChanged is raised in both
                    // cases.
                    intMatterID = RelateFunctions.GetID("Job", "Code", GetCellValue(pntHandle, col_Job));
                    intJobID = intMatterID;
                    intClientID = RelateFunctions.GetID("Job", "ClientID", intJobID);
                    if (intClientID > 0)
                    {
                        gridView1.SetRowCellValue(pntHandle, col_Client, RelateFunctions.GetString("Client", "Code", intClientID));
                        gridView1.SetRowCellValue(pntHandle, col_Name, RelateFunctions.GetString("Job", "Name", intJobID));
                        boolControlChanged = true;
                    }
                    else
                    {
                        gridView1.SetRowCellValue(pntHandle, col_Client, "");
                        gridView1.SetRowCellValue(pntHandle, col_Name, "");
                        gridView1.SetRowCellValue(pntHandle, col_Job, "");
                        boolControlChanged = true;
                    }

                    //****use from registry
                    if (RelateSettings.SetDefNonChTimeValueToZero == "Yes")
                    {
                        // With SetDefNonChTimeValueToZero set to "Yes", a row without a client is
                        // treated as non-chargeable: Rate, RateAmount and Amount are zeroed and
                        // both rate columns turn read-only. ReadOnly is a column option, so it
                        // holds for every row of the grid, not just this one.
                        if (gridView1.GetRowCellValue(pntHandle, col_Client).ToString() == "")
                        {
                            intNonChTime = 0;
                            gridView1.SetRowCellValue(pntHandle, col_Rate, 0);
                            gridView1.SetRowCellValue(pntHandle, col_RateAmount, 0);
                            gridView1.SetRowCellValue(pntHandle, col_Amount, 0);
                            col_Rate.OptionsColumn.ReadOnly = true;
                            col_RateAmount.OptionsColumn.ReadOnly = true;

                            // Focus should not rest on a read-only rate column. It is sent to
                            // Start when start/finish times are in use, and to Mon otherwise.
                            if (gridView1.FocusedColumn == col_Rate || gridView1.FocusedColumn == col_RateAmount)
                            {
                                if (StartFinishTime == "Yes") gridView1.FocusedColumn = col_Start;
                                else gridView1.FocusedColumn = col_Mon;
                            }
                        }
                    }
                    else
                        intNonChTime = 1;

                    // In Add mode the editor opens at once on the focused cell. Later steps in the
                    // same pass may still move focus and open the editor again elsewhere.
                    if (strAddEditMode == "Add")
                    {
                        grd_TimeSheet.FocusedView.ShowEditor();
                    }

                    // DBNull in Units, the seven day cells, Rate, NetAmount, RateAmount or Amount
                    // is replaced with 0. The comparisons against "0" and the numeric conversions
                    // later in this pass then see a number instead of a null.
                    if (gridView1.GetRowCellValue(pntHandle, col_Units) == System.DBNull.Value)
                    {
                        gridView1.SetRowCellValue(pntHandle, col_Units, 0);
                    }
                    if (gridView1.GetRowCellValue(pntHandle, col_Mon) == System.DBNull.Value)
                    {
                        gridView1.SetRowCellValue(pntHandle, col_Mon, 0);
                    }
                    if (gridView1.GetRowCellValue(pntHandle, col_Tue) == System.DBNull.Value)
                    {
                        gridView1.SetRowCellValue(pntHandle, col_Tue, 0);
                    }
                    if (gridView1.GetRowCellValue(pntHandle, col_Wed) == System.DBNull.Value)
                    {
                        gridView1.SetRowCellValue(pntHandle, col_Wed, 0);
                    }
                    if (gridView1.GetRowCellValue(pntHandle, col_Thu) == System.DBNull.Value)
                    {
                        gridView1.SetRowCellValue(pntHandle, col_Thu, 0);
                    }
                    if (gridView1.GetRowCellValue(pntHandle, col_Fri) == System.DBNull.Value)
                    {
                        gridView1.SetRowCellValue(pntHandle, col_Fri, 0);
                    }
                    if (gridView1.GetRowCellValue(pntHandle, col_Sat) == System.DBNull.Value)
                    {
                        gridView1.SetRowCellValue(pntHandle, col_Sat, 0);
                    }
                    if (gridView1.GetRowCellValue(pntHandle, col_Sun) == System.DBNull.Value)
                    {
                        gridView1.SetRowCellValue(pntHandle, col_Sun, 0);
                    }
                    if (gridView1.GetRowCellValue(pntHandle, col_Rate) == System.DBNull.Value)
                    {
                        gridView1.SetRowCellValue(pntHandle, col_Rate, 0);
                    }
                    if (gridView1.GetRowCellValue(pntHandle, col_NetAmount) == System.DBNull.Value)
                    {
                        gridView1.SetRowCellValue(pntHandle, col_NetAmount, 0);
                    }
                    if (gridView1.GetRowCellValue(pntHandle, col_RateAmount) == System.DBNull.Value)
                    {
                        gridView1.SetRowCellValue(pntHandle, col_RateAmount, 0);
                    }
                    if (gridView1.GetRowCellValue(pntHandle, col_Amount) == System.DBNull.Value)
                    {
                        gridView1.SetRowCellValue(pntHandle, col_Amount, 0);
                    }
                    if (GetCellValue(pntHandle, col_ID) == "")
                    {
                        // getUnitColumn gives the day column of this new row that already holds
                        // units, or null when no day does. When it is null, focus may rest on any
                        // day.
                        GridColumn objCol = getUnitColumn(pntHandle);
                        if (objCol != null)
                        {
                            // Absolute indexes 13 to 19 are taken here as the seven day columns.
                            // When a new row already has units on another day, focus is sent to
                            // Narration instead of opening a second day. The day that holds the
                            // units is left editable.
                            if (gridView1.FocusedColumn.AbsoluteIndex >= 13 && gridView1.FocusedColumn.AbsoluteIndex <= 19)
                            {
                                if (gridView1.FocusedColumn != objCol)
                                {
                                    // The column-wide ReadOnly flag of the day that just got focus
                                    // is cleared before focus goes to Narration. The return skips
                                    // every later step of this pass.
                                    gridView1.FocusedColumn.OptionsColumn.ReadOnly = false;
                                    gridView1.FocusedColumn = col_Narration;
                                    return;
                                }
                                else
                                    gridView1.FocusedColumn.OptionsColumn.ReadOnly = false;
                            }
                        }
                    }


                    //****check if rate is valid for this job
                    if (e.PrevFocusedColumn == col_Job)
                    {
                        // After leaving Job, a rate of 1 or less is raised to 1, and the rate
                        // amount and amounts are recomputed exactly as in the zero-rate step
                        // above. The Job cell must be neither null nor empty, and Rate must not be
                        // DBNull; a DBNull Rate was already replaced by 0 above.
                        if (gridView1.GetRowCellValue(pntHandle, col_Job) != null)
                        {
                            if (gridView1.GetRowCellValue(pntHandle, col_Job).ToString() != "")
                            {
                                if (gridView1.GetRowCellValue(pntHandle, col_Rate) != System.DBNull.Value)
                                {
                                    if (Convert.ToInt32(gridView1.GetRowCellValue(pntHandle, col_Rate).ToString()) <= 1)
                                    {
                                        gridView1.SetRowCellValue(pntHandle, col_Rate, 1);
                                        {
                                            ActiveRowObj.Connection = RelateVariables.Conn;
                                            ActiveRowObj.StaffID = intStaffID;
                                            if (GetCellValue(pntHandle, col_Client) != "")
                                            {
                                                ActiveRowObj.ClientID = RelateFunctions.GetID("Client", "Code", gridView1.GetRowCellValue(gridView1.FocusedRowHandle, col_Client).ToString());
                                            }
                                            else
                                            {
                                                ActiveRowObj.ClientID = 0;
                                            }
                                            if (GetCellValue(pntHandle, col_WIPDr) != "") ActiveRowObj.WIPDrID = RelateFunctions.GetID("WIPAnalysis", "Code", gridView1.GetRowCellValue(gridView1.FocusedRowHandle, col_WIPDr).ToString());
                                            ActiveRowObj.RateID = 1;

                                            double dblRateAmount = 0;
                                            dblRateAmount = ActiveRowObj.GetRateAmout(false);

                                            double dblCalcRateAmount = ActiveRowObj.CalculateRateAmount(ActiveRowObj.ClientID,
                                                ActiveRowObj.WIPDrID, ActiveRowObj.JobID, dblRateAmount);
                                            gridView1.SetRowCellValue(pntHandle, col_RateAmount, dblCalcRateAmount);

                                            if (GetCellValue(pntHandle, col_Units) != "")
                                            {
                                                double dblAmount = dblCalcRateAmount * RelateFunctions.GetTimeUnits(RelateSettings.TimeUnitType, Convert.ToDouble(GetCellValue(pntHandle, col_Units)));
                                                gridView1.SetRowCellValue(pntHandle, col_Amount, RoundOffCurrency(dblAmount));
                                                gridView1.SetRowCellValue(pntHandle, col_NetAmount, RoundOffCurrency(dblAmount));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    //***postback WIP
                    if (e.FocusedColumn.AbsoluteIndex > 3 && GetCellValue(pntHandle, col_ID) == "")
                    {
                        // Default WIP for AbsoluteIndex 4 (above 3 and below 5) when WIP is blank.
                        // With both Job and Client filled it gets strDefWIPID; with both blank it
                        // gets strDefNonChWIPID. When just one of them is filled, nothing is
                        // written.
                        if (GetCellValue(pntHandle, col_Job) != "" && GetCellValue(pntHandle, col_Client) != "")
                        {
                            if (e.FocusedColumn.AbsoluteIndex < 5)
                            {
                                if (GetCellValue(pntHandle, col_WIPDr) == "")
                                    gridView1.SetRowCellValue(pntHandle, col_WIPDr, strDefWIPID);
                            }
                        }
                        if (GetCellValue(pntHandle, col_Job) == "" && GetCellValue(pntHandle, col_Client) == "")
                        {
                            if (e.FocusedColumn.AbsoluteIndex < 5)
                            {
                                if (GetCellValue(pntHandle, col_WIPDr) == "")
                                    gridView1.SetRowCellValue(pntHandle, col_WIPDr, strDefNonChWIPID);
                            }
                        }
                    }

                    // From AbsoluteIndex 5 on, a WIP that is still blank gets a code rather than
                    // an ID: strDefWIPCode when a job is set, strDefNonWIPCode otherwise. WIPDesc
                    // is then filled from that code's description, or from whatever the lookup
                    // gives for a blank code.
                    if (e.FocusedColumn.AbsoluteIndex >= 5 && GetCellValue(pntHandle, col_ID) == "")
                    {
                        if (GetCellValue(pntHandle, col_WIPDr) == "")
                        {
                            if (GetCellValue(pntHandle, col_Job) != "")
                            {
                                // If strDefWIPCode is not of chargeable type, it is cleared.
                                // strDefWIPCode is a form field, so the cleared value also carries
                                // over to later rows, which then get a blank WIP code at this
                                // step.
                                if (!objAccUnitData.IsWIPChargeableTime(strDefWIPCode, true))
                                {
                                    strDefWIPCode = "";
                                }
                                gridView1.SetRowCellValue(pntHandle, col_WIPDr, strDefWIPCode);
                                int intWIPID = RelateFunctions.GetID("WIPAnalysis", "Code", strDefWIPCode);
                                gridView1.SetRowCellValue(pntHandle, col_WIPDesc, RelateFunctions.GetString("WIPAnalysis", "Description", intWIPID));
                            }
                            else
                            {
                                gridView1.SetRowCellValue(pntHandle, col_WIPDr, strDefNonWIPCode);
                                int intWIPID = RelateFunctions.GetID("WIPAnalysis", "Code", strDefNonWIPCode);
                                gridView1.SetRowCellValue(pntHandle, col_WIPDesc, RelateFunctions.GetString("WIPAnalysis", "Description", intWIPID));
                            }
                        }
                    }

                    //****if column is client
                    if (e.FocusedColumn == col_Client)
                    {
                        // In this path Client and Name are filled from the job, so focus landing
                        // on either is moved on to Job with the editor open. Client's editor is
                        // switched to txt_grdName first.
                        col_Client.ColumnEdit = txt_grdName;
                        gridView1.FocusedColumn = col_Job;
                        grd_TimeSheet.FocusedView.ShowEditor();
                    }

                    //****if column is Name
                    if (e.FocusedColumn == col_Name)
                    {
                        col_Client.ColumnEdit = txt_grdName;
                        gridView1.FocusedColumn = col_Job;
                        grd_TimeSheet.FocusedView.ShowEditor();
                    }

                    //****validate cost centre
                    if (RelateSettings.UseCostCentre == "Yes")
                    {
                        // With cost centres in use, moving from Job to a Cost cell that already
                        // holds a value skips Cost and goes to WIPDr.
                        if (e.PrevFocusedColumn == col_Job && e.FocusedColumn == col_Cost)
                        {
                            if (GetCellValue(pntHandle, col_Cost) != "")
                            {
                                gridView1.FocusedColumn = col_WIPDr;
                                grd_TimeSheet.FocusedView.ShowEditor();
                            }
                        }
                    }

                    //****validate activity
                    if (RelateSettings.UseActivity == "Yes")
                    {
                        // With activities in use, moving from WIPDr to an Activity cell that
                        // already holds a value skips to Rate.
                        if (e.PrevFocusedColumn == col_WIPDr && e.FocusedColumn == col_Activity)
                        {
                            if (GetCellValue(pntHandle, col_Activity) != "")
                            {
                                gridView1.FocusedColumn = col_Rate;
                                grd_TimeSheet.FocusedView.ShowEditor();
                            }
                        }
                    }
                    if (RelateSettings.UseActivity == "No")
                    {
                        // With activities off, leaving WIPDr blank sends focus straight back to
                        // it. No message is shown here, unlike the later prompt in the general
                        // path.
                        if (e.PrevFocusedColumn == col_WIPDr)
                        {
                            if (GetCellValue(pntHandle, col_WIPDr) == "")
                            {
                                gridView1.FocusedColumn = col_WIPDr;
                                grd_TimeSheet.FocusedView.ShowEditor();
                            }
                        }
                    }

                    // When IsOneChargeOutRate holds there is no rate to pick, so the first time
                    // focus lands on Rate or RateAmount it skips ahead to Start or Mon. boolMove
                    // is set true here and is not cleared anywhere in this handler, so the skip
                    // happens once.
                    if (IsOneChargeOutRate() && !boolMove)
                    {
                        if (gridView1.FocusedColumn == col_Rate ||
                            gridView1.FocusedColumn == col_RateAmount)
                        {
                            boolMove = true;
                            if (StartFinishTime == "Yes") gridView1.FocusedColumn = col_Start;
                            else gridView1.FocusedColumn = col_Mon;
                        }
                    }

                    // boolNextRow is raised when RateAmount is left in the general path. On the
                    // next arrival at Mon, FocusedColumn is called for the row above the focused
                    // one. On row 0 there is no row above, so only the flag is cleared.
                    if (e.FocusedColumn == col_Mon && boolNextRow)
                    {
                        if (gridView1.FocusedRowHandle < 0)
                        {
                            return;
                        }
                        int row = gridView1.FocusedRowHandle;
                        if (row > 0)
                        {
                            row = row - 1;
                            FocusedColumn(row);
                        }
                        boolNextRow = false;
                    }

                    //****validate day columns
                    if (e.FocusedColumn == col_Narration)
                    {
                        // Arriving at Narration checks each day that holds a nonzero value, Monday
                        // to Sunday. Each check uses IsValidDateRange on the date WeekDate derives
                        // from the field dtBatchStartDate. The first day that fails gets focus
                        // back on this row with the editor open, and the pass ends. DBNull days
                        // and days with "0" are not checked.
                        if (gridView1.GetRowCellValue(pntHandle, col_Mon) != System.DBNull.Value)
                            if (GetCellValue(pntHandle, col_Mon) != "0")
                                if (!IsValidDateRange(WeekDate(dtBatchStartDate, "col_Mon")))
                                {
                                    gridView1.FocusedColumn = col_Mon;
                                    gridView1.FocusedRowHandle = pntHandle;
                                    grd_TimeSheet.FocusedView.ShowEditor();
                                    return;
                                }

                        if (gridView1.GetRowCellValue(pntHandle, col_Tue) != System.DBNull.Value)
                            if (GetCellValue(pntHandle, col_Tue) != "0")
                                if (!IsValidDateRange(WeekDate(dtBatchStartDate, "col_Tue")))
                                {
                                    gridView1.FocusedColumn = col_Tue;
                                    gridView1.FocusedRowHandle = pntHandle;
                                    grd_TimeSheet.FocusedView.ShowEditor();
                                    return;
                                }

                        if (gridView1.GetRowCellValue(pntHandle, col_Wed) != System.DBNull.Value)
                            if (GetCellValue(pntHandle, col_Wed) != "0")
                                if (!IsValidDateRange(WeekDate(dtBatchStartDate, "col_Wed")))
                                {
                                    gridView1.FocusedColumn = col_Wed;
                                    gridView1.FocusedRowHandle = pntHandle;
                                    grd_TimeSheet.FocusedView.ShowEditor();
                                    return;
                                }

                        if (gridView1.GetRowCellValue(pntHandle, col_Thu) != System.DBNull.Value)
                            if (GetCellValue(pntHandle, col_Thu) != "0")
                                if (!IsValidDateRange(WeekDate(dtBatchStartDate, "col_Thu")))
                                {
                                    gridView1.FocusedColumn = col_Thu;
                                    gridView1.FocusedRowHandle = pntHandle;
                                    grd_TimeSheet.FocusedView.ShowEditor();
                                    return;
                                }

                        if (gridView1.GetRowCellValue(pntHandle, col_Fri) != System.DBNull.Value)
                            if (GetCellValue(pntHandle, col_Fri) != "0")
                                if (!IsValidDateRange(WeekDate(dtBatchStartDate, "col_Fri")))
                                {
                                    gridView1.FocusedColumn = col_Fri;
                                    gridView1.FocusedRowHandle = pntHandle;
                                    grd_TimeSheet.FocusedView.ShowEditor();
                                    return;
                                }

                        if (gridView1.GetRowCellValue(pntHandle, col_Sat) != System.DBNull.Value)
                            if (GetCellValue(pntHandle, col_Sat) != "0")
                                if (!IsValidDateRange(WeekDate(dtBatchStartDate, "col_Sat")))
                                {
                                    gridView1.FocusedColumn = col_Sat;
                                    gridView1.FocusedRowHandle = pntHandle;
                                    grd_TimeSheet.FocusedView.ShowEditor();
                                    return;
                                }


                        if (gridView1.GetRowCellValue(pntHandle, col_Sun) != System.DBNull.Value)
                            if (GetCellValue(pntHandle, col_Sun) != "0")
                                if (!IsValidDateRange(WeekDate(dtBatchStartDate, "col_Sun")))
                                {
                                    gridView1.FocusedColumn = col_Sun;
                                    gridView1.FocusedRowHandle = pntHandle;
                                    grd_TimeSheet.FocusedView.ShowEditor();
                                    return;
                                }
                    }
                    // When no step above returned, the editor is opened on whatever column now has
                    // focus. That may be one of the redirect targets chosen above.
                    grd_TimeSheet.FocusedView.ShowEditor();
                }
                else
                {
                    #region For DigTimeSheet
                    //**client can relate to more than one job
                    if (PostTimeByJob == "Yes")
                    {
                        // General path. With PostTimeByJob set to "Yes", a client can have several
                        // jobs, and the job fills Client and Name the same way as in the
                        // Architects path. Otherwise Client stays as typed and is checked in the
                        // client step further down.
                        intMatterID = RelateFunctions.GetID("Job", "Code", GetCellValue(pntHandle, col_Job));
                        intJobID = intMatterID;
                        intClientID = RelateFunctions.GetID("Job", "ClientID", intJobID);
                        if (intClientID > 0)
                        {
                            gridView1.SetRowCellValue(pntHandle, col_Client, RelateFunctions.GetString("Client", "Code", intClientID));
                            gridView1.SetRowCellValue(pntHandle, col_Name, RelateFunctions.GetString("Job", "Name", intJobID));
                            boolControlChanged = true;
                        }
                        else
                        {
                            gridView1.SetRowCellValue(pntHandle, col_Client, "");
                            gridView1.SetRowCellValue(pntHandle, col_Name, "");
                            gridView1.SetRowCellValue(pntHandle, col_Job, "");
                            boolControlChanged = true;
                        }
                    }

                    //****use from registry
                    if (RelateSettings.SetDefNonChTimeValueToZero == "Yes")
                    {
                        // Same non-chargeable zeroing as in the Architects path: when the setting
                        // is "Yes", a row with no client gets zero rates, and the rate columns
                        // become read-only for the whole grid.
                        if (gridView1.GetRowCellValue(pntHandle, col_Client).ToString() == "")
                        {
                            intNonChTime = 0;
                            gridView1.SetRowCellValue(pntHandle, col_Rate, 0);
                            gridView1.SetRowCellValue(pntHandle, col_RateAmount, 0);
                            gridView1.SetRowCellValue(pntHandle, col_Amount, 0);
                            col_Rate.OptionsColumn.ReadOnly = true;
                            col_RateAmount.OptionsColumn.ReadOnly = true;

                            if (gridView1.FocusedColumn == col_Rate || gridView1.FocusedColumn == col_RateAmount)
                            {
                                if (StartFinishTime == "Yes") gridView1.FocusedColumn = col_Start;
                                else gridView1.FocusedColumn = col_Mon;
                            }
                        }
                    }
                    else
                        intNonChTime = 1;

                    if (strAddEditMode == "Add")
                    {
                        grd_TimeSheet.FocusedView.ShowEditor();
                    }

                    // Nulls are replaced by 0 as in the Architects path, so the "0" tests and
                    // conversions below work on numbers.
                    if (gridView1.GetRowCellValue(pntHandle, col_Units) == System.DBNull.Value)
                    {
                        gridView1.SetRowCellValue(pntHandle, col_Units, 0);
                    }
                    if (gridView1.GetRowCellValue(pntHandle, col_Mon) == System.DBNull.Value)
                    {
                        gridView1.SetRowCellValue(pntHandle, col_Mon, 0);
                    }
                    if (gridView1.GetRowCellValue(pntHandle, col_Tue) == System.DBNull.Value)
                    {
                        gridView1.SetRowCellValue(pntHandle, col_Tue, 0);
                    }
                    if (gridView1.GetRowCellValue(pntHandle, col_Wed) == System.DBNull.Value)
                    {
                        gridView1.SetRowCellValue(pntHandle, col_Wed, 0);
                    }
                    if (gridView1.GetRowCellValue(pntHandle, col_Thu) == System.DBNull.Value)
                    {
                        gridView1.SetRowCellValue(pntHandle, col_Thu, 0);
                    }
                    if (gridView1.GetRowCellValue(pntHandle, col_Fri) == System.DBNull.Value)
                    {
                        gridView1.SetRowCellValue(pntHandle, col_Fri, 0);
                    }
                    if (gridView1.GetRowCellValue(pntHandle, col_Sat) == System.DBNull.Value)
                    {
                        gridView1.SetRowCellValue(pntHandle, col_Sat, 0);
                    }
                    if (gridView1.GetRowCellValue(pntHandle, col_Sun) == System.DBNull.Value)
                    {
                        gridView1.SetRowCellValue(pntHandle, col_Sun, 0);
                    }
                    if (gridView1.GetRowCellValue(pntHandle, col_Rate) == System.DBNull.Value)
                    {
                        gridView1.SetRowCellValue(pntHandle, col_Rate, 0);
                    }
                    if (gridView1.GetRowCellValue(pntHandle, col_NetAmount) == System.DBNull.Value)
                    {
                        gridView1.SetRowCellValue(pntHandle, col_NetAmount, 0);
                    }
                    if (gridView1.GetRowCellValue(pntHandle, col_RateAmount) == System.DBNull.Value)
                    {
                        gridView1.SetRowCellValue(pntHandle, col_RateAmount, 0);
                    }
                    if (gridView1.GetRowCellValue(pntHandle, col_Amount) == System.DBNull.Value)
                    {
                        gridView1.SetRowCellValue(pntHandle, col_Amount, 0);
                    }
                    if (GetCellValue(pntHandle, col_ID) == "")
                    {
                        // In this path, moving to a day other than the one that holds units first
                        // validates those units with IsValidTimeUnits for the configured
                        // TimeUnitType. Only the check matching objCol.Name runs, and an empty
                        // cell is not checked.
                        GridColumn objCol = getUnitColumn(pntHandle);
                        if (objCol != null)
                        {
                            if (gridView1.FocusedColumn.AbsoluteIndex >= 13 && gridView1.FocusedColumn.AbsoluteIndex <= 19)
                            {
                                if (gridView1.FocusedColumn != objCol)
                                {
                                    //****validate the time units of the entered day
                                    if (objCol.Name == "col_Mon")
                                    {
                                        if (GetCellValue(pntHandle, col_Mon) != "")
                                        {
                                            if (!RelateFunctions.IsValidTimeUnits(RelateSettings.TimeUnitType, Convert.ToDouble(GetCellValue(pntHandle, col_Mon))))
                                            {
                                                // Invalid units are reset to "0.00", and focus
                                                // returns to the day that holds them. The user must
                                                // enter a valid figure before the row can move on to
                                                // another day.
                                                RelateMessage.MsgInvalid("Time Unit");
                                                gridView1.SetRowCellValue(gridView1.FocusedRowHandle, objCol, "0.00");
                                                gridView1.FocusedColumn = objCol;
                                                grd_TimeSheet.FocusedView.ShowEditor();
                                                return;
                                            }
                                        }
                                    }
                                    if (objCol.Name == "col_Tue")
                                    {
                                        if (GetCellValue(pntHandle, col_Tue) != "")
                                        {
                                            if (!RelateFunctions.IsValidTimeUnits(RelateSettings.TimeUnitType, Convert.ToDouble(GetCellValue(pntHandle, col_Tue))))
                                            {
                                                RelateMessage.MsgInvalid("Time Unit");
                                                gridView1.SetRowCellValue(gridView1.FocusedRowHandle, objCol, "0.00");
                                                gridView1.FocusedColumn = objCol;
                                                grd_TimeSheet.FocusedView.ShowEditor();
                                                return;
                                            }
                                        }
                                    }
                                    if (objCol.Name == "col_Wed")
                                    {
                                        if (GetCellValue(pntHandle, col_Wed) != "")
                                        {
                                            if (!RelateFunctions.IsValidTimeUnits(RelateSettings.TimeUnitType, Convert.ToDouble(GetCellValue(pntHandle, col_Wed))))
                                            {
                                                RelateMessage.MsgInvalid("Time Unit");
                                                gridView1.SetRowCellValue(gridView1.FocusedRowHandle, objCol, "0.00");
                                                gridView1.FocusedColumn = objCol;
                                                grd_TimeSheet.FocusedView.ShowEditor();
                                                return;
                                            }
                                        }
                                    }
                                    if (objCol.Name == "col_Thu")
                                    {
                                        if (GetCellValue(pntHandle, col_Thu) != "")
                                        {
                                            if (!RelateFunctions.IsValidTimeUnits(RelateSettings.TimeUnitType, Convert.ToDouble(GetCellValue(pntHandle, col_Thu))))
                                            {
                                                RelateMessage.MsgInvalid("Time Unit");
                                                gridView1.SetRowCellValue(gridView1.FocusedRowHandle, objCol, "0.00");
                                                gridView1.FocusedColumn = objCol;
                                                grd_TimeSheet.FocusedView.ShowEditor();
                                                return;
                                            }
                                        }
                                    }
                                    if (objCol.Name == "col_Fri")
                                    {
                                        if (GetCellValue(pntHandle, col_Fri) != "")
                                        {
                                            if (!RelateFunctions.IsValidTimeUnits(RelateSettings.TimeUnitType, Convert.ToDouble(GetCellValue(pntHandle, col_Fri))))
                                            {
                                                RelateMessage.MsgInvalid("Time Unit");
                                                gridView1.SetRowCellValue(gridView1.FocusedRowHandle, objCol, "0.00");
                                                gridView1.FocusedColumn = objCol;
                                                grd_TimeSheet.FocusedView.ShowEditor();
                                                return;
                                            }
                                        }
                                    }
                                    if (objCol.Name == "col_Sat")
                                    {
                                        if (GetCellValue(pntHandle, col_Sat) != "")
                                        {
                                            if (!RelateFunctions.IsValidTimeUnits(RelateSettings.TimeUnitType, Convert.ToDouble(GetCellValue(pntHandle, col_Sat))))
                                            {
                                                RelateMessage.MsgInvalid("Time Unit");
                                                gridView1.SetRowCellValue(gridView1.FocusedRowHandle, objCol, "0.00");
                                                gridView1.FocusedColumn = objCol;
                                                grd_TimeSheet.FocusedView.ShowEditor();
                                                return;
                                            }
                                        }
                                    }
                                    if (objCol.Name == "col_Sun")
                                    {
                                        if (GetCellValue(pntHandle, col_Sun) != "")
                                        {
                                            if (!RelateFunctions.IsValidTimeUnits(RelateSettings.TimeUnitType, Convert.ToDouble(GetCellValue(pntHandle, col_Sun))))
                                            {
                                                RelateMessage.MsgInvalid("Time Unit");
                                                gridView1.SetRowCellValue(gridView1.FocusedRowHandle, objCol, "0.00");
                                                gridView1.FocusedColumn = objCol;
                                                grd_TimeSheet.FocusedView.ShowEditor();
                                                return;
                                            }
                                        }
                                    }

                                    // Once the units are valid, the row is priced for the
                                    // transaction date of that day. GetTranDate derives the date
                                    // from the row and the unit column. GetRateAmout(false) and
                                    // GetCostRate then read the chargeout and cost rates. A Rate
                                    // of "0" skips all pricing.
                                    double dblRateAmount = 0;
                                    double dblCostRate = 0;
                                    if (GetCellValue(pntHandle, col_Rate) != "0")
                                    {
                                        ActiveRowObj.TranDate = GetTranDate(pntHandle, objCol);
                                        dblRateAmount = ActiveRowObj.GetRateAmout(false);
                                        dblCostRate = ActiveRowObj.GetCostRate();
                                        // With neither a chargeout rate nor a cost rate for this
                                        // RateID, the user is told, Rate, RateAmount and Amount
                                        // are zeroed, and focus goes to Rate. A chargeout rate
                                        // without a cost rate only zeroes Rate after its message.
                                        // In both cases the steps below still run.
                                        if (dblRateAmount == 0 && dblCostRate == 0)
                                        {
                                            RelateMessage.MsgInformation("Chargeout Rate No." + ActiveRowObj.RateID.ToString() + " has not been defined for this staff");
                                            grd_TimeSheet.Focus();
                                            gridView1.FocusedColumn = col_Rate;
                                            gridView1.FocusedRowHandle = pntHandle;
                                            gridView1.SetRowCellValue(pntHandle, col_Rate, 0);
                                            gridView1.SetRowCellValue(pntHandle, col_RateAmount, 0);
                                            gridView1.SetRowCellValue(pntHandle, col_Amount, 0);
                                            grd_TimeSheet.FocusedView.ShowEditor();
                                        }
                                        else if (dblRateAmount != 0 && dblCostRate == 0)
                                        {
                                            RelateMessage.MsgInformation("Cost Rate No." + ActiveRowObj.RateID.ToString() + " has not been defined for this staff");
                                            gridView1.SetRowCellValue(pntHandle, col_Rate, 0);
                                        }

                                        // The adjusted rate amount goes into RateAmount. With
                                        // start/finish times, Amount and NetAmount are Units times
                                        // that figure, as in the zero-rate step. Otherwise
                                        // CalculateTotalAnount works out the amount, but only when
                                        // getTotalUnits is not zero.
                                        double dblCalcRateAmount = ActiveRowObj.CalculateRateAmount(ActiveRowObj.ClientID,
                                            ActiveRowObj.WIPDrID, ActiveRowObj.JobID, dblRateAmount);
                                        gridView1.SetRowCellValue(pntHandle, col_RateAmount, dblCalcRateAmount);

                                        if (StartFinishTime == "Yes")
                                        {
                                            if (GetCellValue(pntHandle, col_Units) != "")
                                            {
                                                double dblAmount = dblCalcRateAmount * RelateFunctions.GetTimeUnits(RelateSettings.TimeUnitType, Convert.ToDouble(GetCellValue(pntHandle, col_Units)));
                                                gridView1.SetRowCellValue(pntHandle, col_Amount, RoundOffCurrency(dblAmount));
                                                gridView1.SetRowCellValue(pntHandle, col_NetAmount, RoundOffCurrency(dblAmount));
                                            }
                                        }
                                        else
                                        {
                                            if (getTotalUnits(pntHandle) != 0)
                                            {
                                                CalculateTotalAnount(pntHandle);
                                            }
                                        }
                                    }
                                    // The pass always ends here when focus landed on a second day,
                                    // so none of the later client, job or WIP checks run for that
                                    // move. With start/finish times in use, focus also moves on to
                                    // Narration.
                                    if (StartFinishTime == "Yes") gridView1.FocusedColumn = col_Narration;
                                    return;
                                }
                                else
                                    gridView1.FocusedColumn.OptionsColumn.ReadOnly = false;
                            }
                        }
                    }

                    //****check if rate is valid for this client
                    if (e.PrevFocusedColumn == col_Client)
                    {
                        // After leaving Client, a rate of 1 or less is raised to 1 and priced
                        // again, like the Job step of the Architects path. The difference is that
                        // the amount is worked out through CalculateTotalAnount, and only when the
                        // row has units.
                        if (gridView1.GetRowCellValue(pntHandle, col_Client) != null)
                        {
                            if (gridView1.GetRowCellValue(pntHandle, col_Client).ToString() != "")
                            {
                                if (gridView1.GetRowCellValue(pntHandle, col_Rate) != System.DBNull.Value)
                                {
                                    if (Convert.ToInt32(gridView1.GetRowCellValue(pntHandle, col_Rate).ToString()) <= 1)
                                    {
                                        gridView1.SetRowCellValue(pntHandle, col_Rate, 1);
                                        {
                                            ActiveRowObj.Connection = RelateVariables.Conn;
                                            ActiveRowObj.StaffID = intStaffID;
                                            if (GetCellValue(pntHandle, col_Client) != "")
                                            {
                                                ActiveRowObj.ClientID = RelateFunctions.GetID("Client", "Code", gridView1.GetRowCellValue(gridView1.FocusedRowHandle, col_Client).ToString());
                                            }
                                            else
                                            {
                                                ActiveRowObj.ClientID = 0;
                                            }
                                            if (GetCellValue(pntHandle, col_WIPDr) != "") ActiveRowObj.WIPDrID = RelateFunctions.GetID("WIPAnalysis", "Code", gridView1.GetRowCellValue(gridView1.FocusedRowHandle, col_WIPDr).ToString());
                                            ActiveRowObj.RateID = 1;

                                            double dblRateAmount = 0;
                                            dblRateAmount = ActiveRowObj.GetRateAmout(false);

                                            double dblCalcRateAmount = ActiveRowObj.CalculateRateAmount(ActiveRowObj.ClientID,
                                                ActiveRowObj.WIPDrID, ActiveRowObj.JobID, dblRateAmount);
                                            gridView1.SetRowCellValue(pntHandle, col_RateAmount, dblCalcRateAmount);

                                            if (getTotalUnits(pntHandle) != 0)
                                            {
                                                CalculateTotalAnount(pntHandle);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Focus landing on the column with AbsoluteIndex 2 while a new row has no
                    // client is sent to Job instead, and the pass ends.
                    if (e.FocusedColumn.AbsoluteIndex == 2)
                    {
                        if (GetCellValue(pntHandle, col_Client) == "" && GetCellValue(pntHandle, col_ID) == "")
                        {
                            gridView1.FocusedColumn = col_Job;
                            gridView1.FocusedRowHandle = pntHandle;
                            grd_TimeSheet.FocusedView.ShowEditor();
                            return;
                        }
                    }

                    //****after client
                    if (e.FocusedColumn.AbsoluteIndex > 2 && GetCellValue(pntHandle, col_ID) == "")
                    {
                        // For new rows past AbsoluteIndex 2 that have a client, the Client code is
                        // looked up. An unknown code clears Name and Job, shows a message and
                        // sends focus back to Client. A known code is rewritten from the stored
                        // client code. Name takes the client name unless PostTimeByJob is "Yes",
                        // in which case Name came from the job.
                        if (GetCellValue(pntHandle, col_Client) != "" && GetCellValue(pntHandle, col_ID) == "")
                        {
                            intMatterID = RelateFunctions.GetID("Client", "Code", GetCellValue(pntHandle, col_Client));
                            if (intMatterID <= 0)
                            {
                                RelateMessage.MsgInformation("This Client code has not been set up");
                                gridView1.SetRowCellValue(gridView1.FocusedRowHandle, col_Name, "");
                                gridView1.SetRowCellValue(gridView1.FocusedRowHandle, col_Job, "");
                                gridView1.FocusedColumn = col_Client;
                                return;
                            }

                            // intClientID is set here and used by the job lookups and status
                            // checks further down in the same pass. When this step does not run,
                            // it is still -1.
                            intClientID = intMatterID;
                            if (intClientID > 0)
                            {
                                gridView1.SetRowCellValue(pntHandle, col_Client, RelateFunctions.GetString("Client", "Code", intClientID));
                                if (PostTimeByJob != "Yes")
                                    gridView1.SetRowCellValue(pntHandle, col_Name, RelateFunctions.GetString("Client", "Name", intClientID));
                                boolControlChanged = true;
                            }
                            else
                            {
                                gridView1.SetRowCellValue(pntHandle, col_Client, "");
                                gridView1.SetRowCellValue(pntHandle, col_Name, "");
                                gridView1.SetRowCellValue(pntHandle, col_Job, "");
                                boolControlChanged = true;
                            }

                            // On arriving at Job, the client's posting status is read. For "D" the
                            // user is told that posting is not allowed, focus goes back to Client,
                            // and Name and Job are cleared. For "W" the user is asked to confirm,
                            // and a No does the same clearing. Neither case ends the pass.
                            if (e.FocusedColumn == col_Job)
                            {
                                if (GetCellValue(pntHandle, col_ID) == "")
                                {
                                    PostingStatus objPostingStatus = new PostingStatus();
                                    objPostingStatus.Connection = RelateVariables.Conn;
                                    string strStatus = objPostingStatus.GetClientStatus(intClientID);
                                    if (strStatus == "D")
                                    {
                                        RelateMessage.MsgInformation("The status of this Client is set as '" + objPostingStatus.Description
                                             + "'\n by " + objPostingStatus.LastChangedByName + " on "
                                             + objPostingStatus.LastChangedOn.ToString(DateTimeFormatInfo.CurrentInfo.ShortDatePattern)
                                             + ".\n Time Sheets cannot be posted for this Client.");
                                        gridView1.FocusedColumn = col_Client;
                                        gridView1.SetRowCellValue(gridView1.FocusedRowHandle, col_Name, "");
                                        gridView1.SetRowCellValue(gridView1.FocusedRowHandle, col_Job, "");
                                    }
                                    if (strStatus == "W")
                                    {
                                        if (RelateMessage.MsgConfirmation("The status of this Client is set as '" + objPostingStatus.Description
                                            + "'\n by " + objPostingStatus.LastChangedByName + " on "
                                            + objPostingStatus.LastChangedOn.ToString(DateTimeFormatInfo.CurrentInfo.ShortDatePattern)
                                            + "'. \n Are you sure you want to continue?"
                                            ) == DialogResult.No)
                                        {
                                            gridView1.FocusedColumn = col_Client;
                                            gridView1.SetRowCellValue(gridView1.FocusedRowHandle, col_Name, "");
                                            gridView1.SetRowCellValue(gridView1.FocusedRowHandle, col_Job, "");
                                        }
                                    }

                                    // Coming from Client or Name, WIPDr is set to strDefWIPID,
                                    // whatever the status answer above was.
                                    if (e.PrevFocusedColumn == col_Client || e.PrevFocusedColumn == col_Name)
                                    {
                                        gridView1.SetRowCellValue(pntHandle, col_WIPDr, strDefWIPID);
                                    }
                                }
                            }
                        }
                    }

                    //****datacol
                    if (e.FocusedColumn.AbsoluteIndex > 3 && GetCellValue(pntHandle, col_ID) == "")
                    {
                        // For columns past AbsoluteIndex 3 on a new row with a job, AutoJobWIPCode
                        // may return a replacement code. When it does, the code is trimmed and
                        // written back before the job is looked up with GetJobID under
                        // intClientID.
                        if (GetCellValue(pntHandle, col_Job) != "")
                        {
                            string strJobCode = AutoJobWIPCode(GetCellValue(pntHandle, col_Job), "Job");
                            if (strJobCode != "")
                            {
                                gridView1.SetRowCellValue(gridView1.FocusedRowHandle, col_Job, strJobCode.Trim());
                            }

                            intMatterID = RelateFunctions.GetJobID(intClientID, "Code", GetCellValue(pntHandle, col_Job));
                            // An unknown job code, or one that IsJobforClient reports as not set
                            // up for the row's client, clears Job, sends focus back to it and ends
                            // the pass.
                            if (intMatterID <= 0)
                            {
                                RelateMessage.MsgInformation("This Job code has not been set up");
                                gridView1.FocusedColumn = col_Job;
                                gridView1.SetRowCellValue(gridView1.FocusedRowHandle, col_Job, "");
                                return;
                            }

                            if (GetCellValue(pntHandle, col_Client) != "")
                            {
                                if (!objAccUnitData.IsJobforClient(GetCellValue(pntHandle, col_Client), GetCellValue(pntHandle, col_Job)))
                                {
                                    RelateMessage.MsgInformation("This Job code has not been set up for this client");
                                    gridView1.FocusedColumn = col_Job;
                                    gridView1.SetRowCellValue(gridView1.FocusedRowHandle, col_Job, "");
                                    return;
                                }

                                // The job's own posting status is checked next. "D" shows a
                                // message and returns focus to Job, keeping the code. "W" asks
                                // whether to continue, and a No returns focus to Job. Unlike the
                                // client status check above, both cases end the pass.
                                if (GetCellValue(pntHandle, col_ID) == "")
                                {
                                    PostingStatus objPostingStatus = new PostingStatus();
                                    objPostingStatus.Connection = RelateVariables.Conn;
                                    string strStatus = objPostingStatus.GetJobStatus(RelateFunctions.GetJobID(intClientID, "Code", GetCellValue(pntHandle, col_Job)));
                                    if (strStatus == "D")
                                    {
                                        RelateMessage.MsgInformation("The status of this Job is set as '" + objPostingStatus.Description
                                            + "'\n by " + objPostingStatus.LastChangedByName + " on "
                                            + objPostingStatus.LastChangedOn.ToString(DateTimeFormatInfo.CurrentInfo.ShortDatePattern)
                                           + ".\n Time Sheets cannot be posted for this Job.");
                                        gridView1.FocusedColumn = col_Job;
                                        return;
                                    }
                                    if (strStatus == "W")
                                    {
                                        if (RelateMessage.MsgConfirmation("The status of this Job is set as '" + objPostingStatus.Description
                                            + "'\n by " + objPostingStatus.LastChangedByName + " on "
                                            + objPostingStatus.LastChangedOn.ToString(DateTimeFormatInfo.CurrentInfo.ShortDatePattern)
                                            + "'. \n Are you sure you want to continue?"
                                            ) == DialogResult.No)
                                        {
                                            gridView1.FocusedColumn = col_Job;
                                            return;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // The client status is checked again for every column past AbsoluteIndex 3,
                    // not only on arriving at Job. Here a "D" status, or a No to a "W" prompt,
                    // clears Name and Job and ends the pass.
                    if (e.FocusedColumn.AbsoluteIndex > 3 && GetCellValue(pntHandle, col_ID) == "")
                    {
                        if (GetCellValue(pntHandle, col_Client) != "")
                        {
                            PostingStatus objPostingStatus = new PostingStatus();
                            objPostingStatus.Connection = RelateVariables.Conn;
                            string strStatus = objPostingStatus.GetClientStatus(intClientID);
                            if (strStatus == "D")
                            {
                                RelateMessage.MsgInformation("The status of this Client is set as '" + objPostingStatus.Description
                                     + "'\n by " + objPostingStatus.LastChangedByName + " on "
                                     + objPostingStatus.LastChangedOn.ToString(DateTimeFormatInfo.CurrentInfo.ShortDatePattern)
                                     + ".\n Time Sheets cannot be posted for this Client.");
                                gridView1.FocusedColumn = col_Client;
                                gridView1.SetRowCellValue(gridView1.FocusedRowHandle, col_Name, "");
                                gridView1.SetRowCellValue(gridView1.FocusedRowHandle, col_Job, "");
                                return;
                            }
                            if (strStatus == "W")
                            {
                                if (RelateMessage.MsgConfirmation("The status of this Client is set as '" + objPostingStatus.Description
                                    + "'\n by " + objPostingStatus.LastChangedByName + " on "
                                    + objPostingStatus.LastChangedOn.ToString(DateTimeFormatInfo.CurrentInfo.ShortDatePattern)
                                    + "'. \n Are you sure you want to continue?"
                                    ) == DialogResult.No)
                                {
                                    gridView1.FocusedColumn = col_Client;
                                    gridView1.SetRowCellValue(gridView1.FocusedRowHandle, col_Name, "");
                                    gridView1.SetRowCellValue(gridView1.FocusedRowHandle, col_Job, "");
                                    return;
                                }
                            }
                        }

                        // A row with a client but no job may not move past AbsoluteIndex 3. The
                        // user is asked for a Job Code, and focus returns to Job.
                        if (GetCellValue(pntHandle, col_Job) == "" && GetCellValue(pntHandle, col_Client) != "")
                        {
                            RelateMessage.MsgEnter("Job Code");
                            gridView1.FocusedColumn = col_Job;
                            return;
                        }
                    }

                    // Same default WIP ID for AbsoluteIndex 4 as in the Architects path, set only
                    // when both Job and Client are filled or both are blank.
                    if (e.FocusedColumn.AbsoluteIndex > 3 && GetCellValue(pntHandle, col_ID) == "")
                    {
                        if (GetCellValue(pntHandle, col_Job) != "" && GetCellValue(pntHandle, col_Client) != "")
                        {
                            if (e.FocusedColumn.AbsoluteIndex < 5)
                            {
                                if (GetCellValue(pntHandle, col_WIPDr) == "")
                                    gridView1.SetRowCellValue(pntHandle, col_WIPDr, strDefWIPID);
                            }
                        }
                        if (GetCellValue(pntHandle, col_Job) == "" && GetCellValue(pntHandle, col_Client) == "")
                        {
                            if (e.FocusedColumn.AbsoluteIndex < 5)
                            {
                                if (GetCellValue(pntHandle, col_WIPDr) == "")
                                    gridView1.SetRowCellValue(pntHandle, col_WIPDr, strDefNonChWIPID);
                            }
                        }
                    }

                    // Leaving WIPDr on a new row checks with GetWIPStatus that the WIP code is
                    // open. A closed code is reported and cleared, focus returns to WIPDr, and
                    // intWIPDrID is reset to 0. The pass does not end, so later steps run against
                    // the now blank WIP.
                    if (e.PrevFocusedColumn == col_WIPDr)
                    {
                        if (GetCellValue(pntHandle, col_ID) == "")
                        {
                            string strWIPCode = GetCellValue(gridView1.FocusedRowHandle, col_WIPDr).ToString();
                            if (strWIPCode != "")
                            {
                                int intWIPId = RelateFunctions.GetID("WIPAnalysis", "Code", strWIPCode);

                                PostingStatus objPostingStatus = new PostingStatus();
                                objPostingStatus.Connection = RelateVariables.Conn;
                                bool strStatus = objPostingStatus.GetWIPStatus(intWIPId);
                                if (!strStatus)
                                {
                                    RelateMessage.MsgInformation("The status of this WIP is set as 'Closed' ");
                                    gridView1.FocusedColumn = col_WIPDr;
                                    gridView1.SetRowCellValue(gridView1.FocusedRowHandle, col_WIPDr, "");
                                    intWIPDrID = 0;
                                }
                            }
                        }
                    }

                    //****check for wip status
                    if (e.FocusedColumn == col_Mon ||
                        e.FocusedColumn == col_Tue ||
                        e.FocusedColumn == col_Wed ||
                        e.FocusedColumn == col_Thu ||
                        e.FocusedColumn == col_Fri ||
                        e.FocusedColumn == col_Sat ||
                        e.FocusedColumn == col_Sun)
                    {
                        // The same closed-WIP check runs whenever focus arrives on any day column.
                        // This covers rows whose focus reached a day by a redirect rather than by
                        // leaving WIPDr.
                        if (GetCellValue(pntHandle, col_ID) == "")
                        {
                            if (GetCellValue(pntHandle, col_WIPDr) != "")
                            {
                                string strWIPCode = GetCellValue(gridView1.FocusedRowHandle, col_WIPDr).ToString();
                                int intWIPId = RelateFunctions.GetID("WIPAnalysis", "Code", strWIPCode);

                                PostingStatus objPostingStatus = new PostingStatus();
                                objPostingStatus.Connection = RelateVariables.Conn;
                                bool strStatus = objPostingStatus.GetWIPStatus(intWIPId);
                                if (!strStatus)
                                {
                                    RelateMessage.MsgInformation("The status of this WIP is set as 'Closed' ");
                                    gridView1.FocusedColumn = col_WIPDr;
                                    gridView1.SetRowCellValue(gridView1.FocusedRowHandle, col_WIPDr, "");
                                    intWIPDrID = 0;
                                }
                            }
                        }
                    }

                    // Rate defaults for AbsoluteIndex 4 to 8. With a client, a RateAmount of 0 and
                    // a Rate of "0", Rate becomes 1. Without a client, a Rate of "0" becomes
                    // intNonChTime: it stays 0 when SetDefNonChTimeValueToZero is "Yes" and
                    // becomes 1 otherwise.
                    if (e.FocusedColumn.AbsoluteIndex >= 4 && GetCellValue(pntHandle, col_ID) == "")
                    {
                        if (GetCellValue(pntHandle, col_Client) != "")
                        {
                            if (Convert.ToDouble(GetCellValue(pntHandle, col_RateAmount)) == 0)
                            {
                                if (e.FocusedColumn.AbsoluteIndex < 9)
                                {
                                    if (GetCellValue(pntHandle, col_Rate) == "0")
                                    {
                                        gridView1.SetRowCellValue(pntHandle, col_Rate, 1);
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (e.FocusedColumn.AbsoluteIndex < 9)
                            {
                                if (GetCellValue(pntHandle, col_Rate) == "0")
                                {
                                    gridView1.SetRowCellValue(pntHandle, col_Rate, intNonChTime);
                                }
                            }
                        }
                        // Cost centre defaulting runs when focus lands on Cost or Job has just
                        // been left. boolPrevious starts true, and only rows after the first look
                        // at the row above. A blank cost there makes it false, but a filled client
                        // sets it back to true, and if it is still false a filled WIP does the
                        // same. For example, a previous row with no cost but a client gives true.
                        if (e.FocusedColumn == col_Cost || e.PrevFocusedColumn == col_Job)
                        {
                            bool boolPrevious = true;

                            if (pntHandle > 0)
                            {
                                string strPrevCost = "";
                                if (gridView1.GetRowCellValue(pntHandle - 1, col_Cost) == System.DBNull.Value) strPrevCost = "";
                                else strPrevCost = gridView1.GetRowCellValue(pntHandle - 1, col_Cost).ToString();
                                if (strPrevCost.Trim() == "") boolPrevious = false;

                                if (gridView1.GetRowCellValue(pntHandle - 1, col_Client) == System.DBNull.Value) boolPrevious = false;
                                else
                                    if (gridView1.GetRowCellValue(pntHandle - 1, col_Client).ToString() != "") boolPrevious = true;

                                if (boolPrevious == false)
                                {
                                    if (gridView1.GetRowCellValue(pntHandle - 1, col_WIPDr) == System.DBNull.Value) boolPrevious = false;
                                    else
                                        if (gridView1.GetRowCellValue(pntHandle - 1, col_WIPDr).ToString() != "") boolPrevious = true;
                                }
                            }

                            if (boolPrevious == true)
                            {
                                // The client and job IDs are looked up from the focused row. The
                                // job's cost centre comes from its CostCentreID and falls back to
                                // DefaultCostCentreID when the job has none. strDefCost is the
                                // default cost centre's code. strStaffCost is read before
                                // intStaffCostID is assigned from the staff record.
                                int intPrevClientId = RelateFunctions.GetID("Client", "Code", gridView1.GetRowCellValue(gridView1.FocusedRowHandle, col_Client).ToString());
                                int intPrevJobId = RelateFunctions.GetJobID(intPrevClientId, "Code", GetCellValue(pntHandle, col_Job).ToString());

                                int intMatterCostID = RelateFunctions.GetIntFieldValue("Job", "CostCentreID", "Where id = " + intPrevJobId.ToString()) ;

                                int intStaffCostID = 0;

                                if (intMatterCostID == 0) intMatterCostID = RelateSettings.DefaultCostCentreID;

                                string strDefCost = RelateFunctions.GetString("CostCentre", "Code", RelateSettings.DefaultCostCentreID);
                                string strStaffCost = RelateFunctions.GetString("CostCentre", "Code", intStaffCostID);

                                string strCostCode = GetCellValue(pntHandle, col_Cost);

                                // The Cost cell is replaced only when it holds the default code or
                                // strStaffCost. Without a job, the staff member's cost centre is
                                // used, or the default when the staff member has none. With a job,
                                // a StaffCostCentreTime of "No" or blank picks the job's cost
                                // centre, and any other value picks the staff member's, again
                                // falling back to the default.
                                if (strCostCode == strDefCost || strCostCode == strStaffCost)
                                {
                                    if (GetCellValue(pntHandle, col_Job) == "")
                                    {

                                        intStaffCostID = RelateFunctions.GetIntFieldValue("Staff", "CostCentreID", "Where id = " + intStaffID.ToString()) ;
                                        if (intStaffCostID != 0)
                                        {
                                            string strStaffCode = RelateFunctions.GetString("CostCentre", "Code", intStaffCostID);
                                            gridView1.SetRowCellValue(pntHandle, col_Cost, strStaffCode);
                                        }
                                        else
                                        {
                                            string strDefCode = RelateFunctions.GetString("CostCentre", "Code", RelateSettings.DefaultCostCentreID);
                                            gridView1.SetRowCellValue(pntHandle, col_Cost, strDefCode);
                                        }
                                    }
                                    else
                                    {
                                        if (RelateSettings.StaffCostCentreTime == "No" || RelateSettings.StaffCostCentreTime == "")
                                        {
                                            if (intMatterCostID != 0)
                                            {
                                                gridView1.SetRowCellValue(pntHandle, col_Cost, RelateFunctions.GetString("CostCentre", "Code", intMatterCostID));
                                            }
                                            else
                                            {
                                                string strDefCode = RelateFunctions.GetString("CostCentre", "Code", RelateSettings.DefaultCostCentreID);
                                                gridView1.SetRowCellValue(pntHandle, col_Cost, strDefCode);
                                            }
                                        }
                                        else
                                        {
                                            intStaffCostID = RelateFunctions.GetIntFieldValue("Staff", "CostCentreID", "Where id = " + intStaffID.ToString());
                                            if (intStaffCostID != 0)
                                            {
                                                string strStaffCode = RelateFunctions.GetString("CostCentre", "Code", intStaffCostID);
                                                gridView1.SetRowCellValue(pntHandle, col_Cost, strStaffCode);
                                            }
                                            else
                                            {
                                                string strDefCode = RelateFunctions.GetString("CostCentre", "Code", RelateSettings.DefaultCostCentreID);
                                                gridView1.SetRowCellValue(pntHandle, col_Cost, strDefCode);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // A Cost that is neither the default nor strStaffCost is
                                    // overwritten by the job's cost centre when the job has one.
                                    // When the job's CostCentreID is 0, the typed code stays.
                                    intMatterCostID = RelateFunctions.GetIntFieldValue("Job", "CostCentreID", "Where id = " + intPrevJobId.ToString()) ;
                                    if (intMatterCostID != 0)
                                    {
                                        gridView1.SetRowCellValue(pntHandle, col_Cost, RelateFunctions.GetString("CostCentre", "Code", intMatterCostID));
                                    }
                                }
                            }
                        }

                        // Whatever ends up in Cost must exist. An unknown code keeps focus on Cost
                        // in this row with the editor open and ends the pass.
                        if (GetCellValue(pntHandle, col_Cost) != "")
                        {
                            intMatterID = RelateFunctions.GetID("CostCentre", "Code", GetCellValue(pntHandle, col_Cost));
                            if (intMatterID <= 0)
                            {
                                RelateMessage.MsgInformation("This Cost Centre Code has not been set up");
                                grd_TimeSheet.Focus();
                                gridView1.FocusedColumn = col_Cost;
                                gridView1.FocusedRowHandle = pntHandle;
                                grd_TimeSheet.FocusedView.ShowEditor();
                                return;
                            }
                        }
                    }

                    // From AbsoluteIndex 5 on, a row with neither a client nor a cost gets the
                    // staff member's cost centre, or the default when the staff member has none.
                    if (e.FocusedColumn.AbsoluteIndex >= 5 && GetCellValue(pntHandle, col_ID) == "")
                    {
                        if (GetCellValue(pntHandle, col_Cost) == "")
                        {
                            if (GetCellValue(pntHandle, col_Client) == "")
                            {
                                int intStaffCostID = RelateFunctions.GetIntFieldValue("Staff", "CostCentreID", "Where id = " + intStaffID.ToString()) ;
                                if (intStaffCostID != 0)
                                {
                                    string strStaffCode = RelateFunctions.GetString("CostCentre", "Code", intStaffCostID);
                                    gridView1.SetRowCellValue(pntHandle, col_Cost, strStaffCode);
                                }
                                else
                                {
                                    string strDefCode = RelateFunctions.GetString("CostCentre", "Code", RelateSettings.DefaultCostCentreID);
                                    gridView1.SetRowCellValue(pntHandle, col_Cost, strDefCode);
                                }
                            }
                        }

                        // A blank WIP gets strDefWIPCode when there is a client, after the
                        // chargeable check that can clear that shared field, or strDefNonWIPCode
                        // when there is no client. The choice here depends on the client, whereas
                        // the Architects path chooses by job.
                        if (GetCellValue(pntHandle, col_WIPDr) == "")
                        {
                            if (GetCellValue(pntHandle, col_Client) != "")
                            {
                                //**if wip analysis code type is not "Chargeable Time" thaen clear
                                if (!objAccUnitData.IsWIPChargeableTime(strDefWIPCode, true))
                                {
                                    strDefWIPCode = "";
                                }
                                gridView1.SetRowCellValue(pntHandle, col_WIPDr, strDefWIPCode);
                                int intWIPID = RelateFunctions.GetID("WIPAnalysis", "Code", strDefWIPCode);
                                gridView1.SetRowCellValue(pntHandle, col_WIPDesc, RelateFunctions.GetString("WIPAnalysis", "Description", intWIPID));
                            }
                            else
                            {
                                gridView1.SetRowCellValue(pntHandle, col_WIPDr, strDefNonWIPCode);
                                int intWIPID = RelateFunctions.GetID("WIPAnalysis", "Code", strDefNonWIPCode);
                                gridView1.SetRowCellValue(pntHandle, col_WIPDesc, RelateFunctions.GetString("WIPAnalysis", "Description", intWIPID));
                            }

                            // With a WIP now filled, focus jumps to the next unfilled step:
                            // Activity when activities are on and it is blank, otherwise Rate when
                            // it is blank, otherwise Mon.
                            if (GetCellValue(pntHandle, col_WIPDr) != "")
                            {
                                if (RelateSettings.UseActivity == "Yes")
                                {
                                    if (GetCellValue(pntHandle, col_Activity) == "")
                                        gridView1.FocusedColumn = col_Activity;
                                    else
                                    {
                                        if (GetCellValue(pntHandle, col_Rate) == "")
                                            gridView1.FocusedColumn = col_Rate;
                                        else
                                            gridView1.FocusedColumn = col_Mon;
                                    }
                                }
                                else
                                {
                                    if (GetCellValue(pntHandle, col_Rate) == "")
                                        gridView1.FocusedColumn = col_Rate;
                                    else
                                        gridView1.FocusedColumn = col_Mon;
                                }
                            }
                        }

                        // A WIP code may be replaced by AutoJobWIPCode, and it must exist; an
                        // unknown code clears WIPDr and WIPDesc and returns focus there. With a
                        // client the type must be chargeable, and without one it must be
                        // non-chargeable, checked by IsWIPChargeableTime with true or false.
                        if (GetCellValue(pntHandle, col_WIPDr) != "")
                        {
                            string strWIPAnalysisCode = AutoJobWIPCode(GetCellValue(pntHandle, col_WIPDr), "WIP");
                            if (strWIPAnalysisCode != "")
                            {
                                gridView1.SetRowCellValue(gridView1.FocusedRowHandle, col_WIPDr, strWIPAnalysisCode.Trim());
                            }


                            intMatterID = RelateFunctions.GetID("WIPAnalysis", "Code", GetCellValue(pntHandle, col_WIPDr));
                            if (intMatterID <= 0)
                            {
                                RelateMessage.MsgInformation("This WIP code has not been set up");
                                gridView1.SetRowCellValue(gridView1.FocusedRowHandle, col_WIPDr, "");
                                gridView1.SetRowCellValue(gridView1.FocusedRowHandle, col_WIPDesc, "");
                                gridView1.FocusedColumn = col_WIPDr;
                                gridView1.FocusedRowHandle = pntHandle;
                                grd_TimeSheet.FocusedView.ShowEditor();
                                return;
                            }
                            else
                            {
                                if (GetCellValue(gridView1.FocusedRowHandle, col_Client) != "")
                                {
                                    if (!objAccUnitData.IsWIPChargeableTime(GetCellValue(pntHandle, col_WIPDr), true))
                                    {
                                        RelateMessage.MsgInformation("WIP Analysis code must be of type \"Chargeable Time\"");
                                        gridView1.SetRowCellValue(gridView1.FocusedRowHandle, col_WIPDr, "");
                                        gridView1.FocusedColumn = col_WIPDr;
                                        gridView1.FocusedRowHandle = pntHandle;
                                        grd_TimeSheet.FocusedView.ShowEditor();
                                        return;
                                    }
                                }
                                else
                                {
                                    if (!objAccUnitData.IsWIPChargeableTime(GetCellValue(pntHandle, col_WIPDr), false))
                                    {
                                        RelateMessage.MsgInformation("WIP Analysis code must be of type \"Non-Chargeable Time\"");
                                        gridView1.SetRowCellValue(gridView1.FocusedRowHandle, col_WIPDr, "");
                                        gridView1.FocusedColumn = col_WIPDr;
                                        gridView1.FocusedRowHandle = pntHandle;
                                        grd_TimeSheet.FocusedView.ShowEditor();
                                        return;
                                    }
                                    else
                                    {
                                        // A non-chargeable row with a valid WIP and no activity
                                        // gets strDefActivityCode. That field is filled from
                                        // DefaultActivityCode when it is empty, and it keeps the
                                        // code for later rows.
                                        if (GetCellValue(gridView1.FocusedRowHandle, col_Activity) == "")
                                        {
                                            if (strDefActivityCode == "") strDefActivityCode = RelateSettings.DefaultActivityCode;
                                            gridView1.SetRowCellValue(gridView1.FocusedRowHandle, col_Activity, strDefActivityCode);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Past AbsoluteIndex 7, an entered Activity code must exist. Otherwise it is
                    // cleared and focus goes back to it.
                    if (e.FocusedColumn.AbsoluteIndex > 7 && GetCellValue(pntHandle, col_ID) == "")
                    {
                        if (GetCellValue(pntHandle, col_Activity) != "")
                        {
                            intMatterID = RelateFunctions.GetID("Activity", "Code", GetCellValue(pntHandle, col_Activity));
                            if (intMatterID <= 0)
                            {
                                RelateMessage.MsgInformation("This Activity Code has not been set up");
                                gridView1.SetRowCellValue(gridView1.FocusedRowHandle, col_Activity, "");
                                gridView1.FocusedColumn = col_Activity;
                                gridView1.FocusedRowHandle = pntHandle;
                                grd_TimeSheet.FocusedView.ShowEditor();
                                return;
                            }
                        }
                    }

                    // Leaving RateAmount recomputes Amount as converted units times RateAmount.
                    // For example, units that convert to 2 at a rate amount of 95 give 190 after
                    // RoundOffCurrency. A result of 0 or less leaves Amount as it was. boolNextRow
                    // is raised for the step at Mon.
                    if (e.PrevFocusedColumn == col_RateAmount)
                    {
                        double dblAmount = RelateFunctions.GetTimeUnits(RelateSettings.TimeUnitType,
                            Convert.ToDouble(GetCellValue(pntHandle, col_Units))) *
                            Convert.ToDouble(GetCellValue(pntHandle, col_RateAmount));
                        if (dblAmount > 0)
                        {
                            gridView1.SetRowCellValue(pntHandle, col_Amount, RoundOffCurrency(dblAmount));
                        }
                        boolNextRow = true;
                    }

                    // In this path a job cannot stay without a client. Arriving at Job with Client
                    // null or blank clears Name and Job.
                    if (e.FocusedColumn == col_Job)
                    {
                        if (gridView1.GetRowCellValue(gridView1.FocusedRowHandle, col_Client) == System.DBNull.Value)
                        {
                            gridView1.SetRowCellValue(gridView1.FocusedRowHandle, col_Name, "");
                            gridView1.SetRowCellValue(gridView1.FocusedRowHandle, col_Job, "");
                        }
                        else
                        {
                            if (gridView1.GetRowCellValue(gridView1.FocusedRowHandle, col_Client).ToString().Trim() == "")
                            {
                                gridView1.SetRowCellValue(gridView1.FocusedRowHandle, col_Name, "");
                                gridView1.SetRowCellValue(gridView1.FocusedRowHandle, col_Job, "");
                            }
                        }
                    }

                    //****validate Cost Centre
                    if (RelateSettings.UseCostCentre == "Yes")
                    {
                        // Same Cost skip and Activity skip as in the Architects path.
                        if (e.PrevFocusedColumn == col_Job && e.FocusedColumn == col_Cost)
                        {
                            if (GetCellValue(pntHandle, col_Cost) != "")
                            {
                                gridView1.FocusedColumn = col_WIPDr;
                                grd_TimeSheet.FocusedView.ShowEditor();
                            }
                        }
                    }

                    //****validate activity
                    if (RelateSettings.UseActivity == "Yes")
                    {
                        if (e.PrevFocusedColumn == col_WIPDr && e.FocusedColumn == col_Activity)
                        {
                            if (GetCellValue(pntHandle, col_Activity) != "")
                            {
                                gridView1.FocusedColumn = col_Rate;
                                grd_TimeSheet.FocusedView.ShowEditor();
                            }
                        }
                    }

                    // The first time focus passes AbsoluteIndex 5 with a blank WIP, it is sent
                    // back to WIPDr and the pass ends. boolBlankWIP is set true here and not
                    // cleared in this handler, so later passes move on without this redirect.
                    if (e.FocusedColumn.AbsoluteIndex > 5 && GetCellValue(pntHandle, col_ID) == "" && boolBlankWIP == false)
                    {
                        if (GetCellValue(pntHandle, col_WIPDr) == "")
                        {
                            gridView1.FocusedColumn = col_WIPDr;
                            grd_TimeSheet.FocusedView.ShowEditor();
                            boolBlankWIP = true;
                            return;
                        }
                    }

                    // The column after WIPDr is Rate when UseActivity is "No" and Activity for any
                    // other setting. Reaching it with WIPDr blank asks for a WIP Analysis Code and
                    // returns focus to WIPDr, without ending the pass.
                    if (RelateSettings.UseActivity == "No")
                    {
                        if (e.FocusedColumn == col_Rate)
                        {
                            if (e.PrevFocusedColumn == col_WIPDr)
                            {
                                if (GetCellValue(pntHandle, col_WIPDr) == "")
                                {
                                    RelateMessage.MsgEnter("WIP Analysis Code");
                                    gridView1.FocusedColumn = col_WIPDr;
                                    grd_TimeSheet.FocusedView.ShowEditor();
                                }
                            }
                        }
                    }
                    else
                    {
                        if (e.FocusedColumn == col_Activity)
                        {
                            if (e.PrevFocusedColumn == col_WIPDr)
                            {
                                if (GetCellValue(pntHandle, col_WIPDr) == "")
                                {
                                    RelateMessage.MsgEnter("WIP Analysis Code");
                                    gridView1.FocusedColumn = col_WIPDr;
                                    grd_TimeSheet.FocusedView.ShowEditor();
                                }
                            }
                        }
                    }

                    // One-time skip of the rate columns when IsOneChargeOutRate holds, as in the
                    // Architects path, sharing the same boolMove flag.
                    if (IsOneChargeOutRate() && !boolMove)
                    {
                        if (gridView1.FocusedColumn == col_Rate ||
                            gridView1.FocusedColumn == col_RateAmount)
                        {
                            boolMove = true;
                            if (StartFinishTime == "Yes") gridView1.FocusedColumn = col_Start;
                            else gridView1.FocusedColumn = col_Mon;
                        }
                    }

                    // Previous-row step at Mon, as in the Architects path. boolNextRow here is the
                    // flag raised when RateAmount was left above.
                    if (e.FocusedColumn == col_Mon && boolNextRow)
                    {
                        if (gridView1.FocusedRowHandle < 0)
                        {
                            return;
                        }
                        int row = gridView1.FocusedRowHandle;
                        if (row > 0)
                        {
                            row = row - 1;
                            FocusedColumn(row);
                        }
                        boolNextRow = false;
                    }

                    //****validate day columns
                    if (e.FocusedColumn == col_Narration)
                    {
                        // Date-range check of the day values on arriving at Narration, in the same
                        // Monday-to-Sunday order and against the same dtBatchStartDate as in the
                        // Architects path.
                        if (gridView1.GetRowCellValue(pntHandle, col_Mon) != System.DBNull.Value)
                            if (GetCellValue(pntHandle, col_Mon) != "0")
                                if (!IsValidDateRange(WeekDate(dtBatchStartDate, "col_Mon")))
                                {
                                    gridView1.FocusedColumn = col_Mon;
                                    gridView1.FocusedRowHandle = pntHandle;
                                    grd_TimeSheet.FocusedView.ShowEditor();
                                    return;
                                }

                        if (gridView1.GetRowCellValue(pntHandle, col_Tue) != System.DBNull.Value)
                            if (GetCellValue(pntHandle, col_Tue) != "0")
                                if (!IsValidDateRange(WeekDate(dtBatchStartDate, "col_Tue")))
                                {
                                    gridView1.FocusedColumn = col_Tue;
                                    gridView1.FocusedRowHandle = pntHandle;
                                    grd_TimeSheet.FocusedView.ShowEditor();
                                    return;
                                }

                        if (gridView1.GetRowCellValue(pntHandle, col_Wed) != System.DBNull.Value)
                            if (GetCellValue(pntHandle, col_Wed) != "0")
                                if (!IsValidDateRange(WeekDate(dtBatchStartDate, "col_Wed")))
                                {
                                    gridView1.FocusedColumn = col_Wed;
                                    gridView1.FocusedRowHandle = pntHandle;
                                    grd_TimeSheet.FocusedView.ShowEditor();
                                    return;
                                }

                        if (gridView1.GetRowCellValue(pntHandle, col_Thu) != System.DBNull.Value)
                            if (GetCellValue(pntHandle, col_Thu) != "0")
                                if (!IsValidDateRange(WeekDate(dtBatchStartDate, "col_Thu")))
                                {
                                    gridView1.FocusedColumn = col_Thu;
                                    gridView1.FocusedRowHandle = pntHandle;
                                    grd_TimeSheet.FocusedView.ShowEditor();
                                    return;
                                }

                        if (gridView1.GetRowCellValue(pntHandle, col_Fri) != System.DBNull.Value)
                            if (GetCellValue(pntHandle, col_Fri) != "0")
                                if (!IsValidDateRange(WeekDate(dtBatchStartDate, "col_Fri")))
                                {
                                    gridView1.FocusedColumn = col_Fri;
                                    gridView1.FocusedRowHandle = pntHandle;
                                    grd_TimeSheet.FocusedView.ShowEditor();
                                    return;
                                }

                        if (gridView1.GetRowCellValue(pntHandle, col_Sat) != System.DBNull.Value)
                            if (GetCellValue(pntHandle, col_Sat) != "0")
                                if (!IsValidDateRange(WeekDate(dtBatchStartDate, "col_Sat")))
                                {
                                    gridView1.FocusedColumn = col_Sat;
                                    gridView1.FocusedRowHandle = pntHandle;
                                    grd_TimeSheet.FocusedView.ShowEditor();
                                    return;
                                }


                        if (gridView1.GetRowCellValue(pntHandle, col_Sun) != System.DBNull.Value)
                            if (GetCellValue(pntHandle, col_Sun) != "0")
                                if (!IsValidDateRange(WeekDate(dtBatchStartDate, "col_Sun")))
                                {
                                    gridView1.FocusedColumn = col_Sun;
                                    gridView1.FocusedRowHandle = pntHandle;
                                    grd_TimeSheet.FocusedView.ShowEditor();
                                    return;
                                }
                    }

                    // When no step returned, the editor is opened on the column that now has
                    // focus.
                    grd_TimeSheet.FocusedView.ShowEditor();
                    #endregion
                }

            }
            catch
            {
            }
            finally
            {
            }
        }
        #endregion
    }
}
