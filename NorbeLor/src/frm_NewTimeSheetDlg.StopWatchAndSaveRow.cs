/*
 * Runs a per-row stopwatch on the time-sheet grid and handles key, button and staff-selection
 * events. The stopwatch also saves single rows automatically and starts a fresh sheet. Start
 * records the focused day column in gcUnit and the row in intStopWatchIndx. Each timer tick then
 * adds to that cell, as a step that depends on RelateSettings.TimeUnitType. Stop rounds up the
 * partial step and resets the clock. Each change to units goes through SetRates, which recomputes
 * the rate amount and line amount. Shared flags such as boolStart, boolStartWatch and
 * strAddEditMode decide whether SaveRow may write a row. The staff and batch handlers take and
 * release a batch lock keyed by staff, batch number and year prefix.
 */
namespace NorbeLor
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Windows.Forms;
    using DevExpress.XtraBars;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraGrid;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Grid;
    using VelroZo;

    public partial class frm_NewTimeSheetDlg : frm_Master
    {
        /// <summary>
        /// Only acts once the posted date is read-only. Return, Right or Tab then move the user
        /// from the reference box into the first grid row. Pending edits on the current row are
        /// cancelled first, and the editor opens on the job column or the client column, by the
        /// same rule SaveRow uses.
        /// </summary>
        private void txt_RefNo_KeyDown(object sender, KeyEventArgs e)
        {
            if (cmb_DatePosted.ReadOnly == true)
            {
                if (((e.KeyData == Keys.Return) || (e.KeyData == Keys.Right)) || (e.KeyData == Keys.Tab))
                {
                    gridView1.CancelUpdateCurrentRow();
                    gridView1.FocusedRowHandle = 0;
                    if (!this.IsRowReadOnly())
                    {
                        grd_TimeSheet.Enabled = true;
                        if (RelateVariables.RegistrationType == "Architects" || PostTimeByJob == "Yes")
                            gridView1.FocusedColumn = this.col_Job;
                        else
                            gridView1.FocusedColumn = this.col_Client;
                        grd_TimeSheet.FocusedView.ShowEditor();
                    }
                }
            }
        }

        /// <summary>
        /// Loads the sheet for editing, then clears boolEdit.
        /// </summary>
        private void tbn_Open_ItemClick(object sender, ItemClickEventArgs e)
        {
            EditTimeSheetData();
            boolEdit = false;
        }

        private void txt_grdUnitsNew_KeyDown(object sender, KeyEventArgs e)
        {
            if (boolViewMode)
                return;
            InvokeShortCut(e);
        }

        private void txt_grdUnitsNew_KeyPress(object sender, KeyPressEventArgs e)
        {
            MaskDigit(e);
        }

        /// <summary>
        /// The batch combo's handlers are detached while the staff change rebuilds batch data, so
        /// filling cmb_BatchName here does not re-enter its own handlers. They are attached again
        /// at the end. intFirst is 0 on the first call, which skips the staff refresh, and it grows
        /// by one on every call.
        /// </summary>
        private void cmb_Staff_SelectedValueChanged(object sender, EventArgs e)
        {
            cmb_BatchName.SelectedIndexChanged -= new EventHandler(this.cmb_BatchName_SelectedIndexChanged);
            cmb_BatchName.SelectedValueChanged -= new EventHandler(this.cmb_BatchName_SelectedValueChanged);
            if (intFirst != 0)
            {
                intStaffID = RelateFunctions.GetCodeDescID("Staff", "Code", "Name", cmb_Staff.Text.Trim());

                // StartFinishTime is only re-read from the Staff table for Architects when the
                // chosen staff member is the logged-on one. Otherwise the earlier value stays.
                if (RelateVariables.RegistrationType == RelateConstants.RegistrationType.Architects && intStaffID == RelateVariables.StaffID)
                    StartFinishTime = RelateFunctions.GetString("Staff", "StartFinishTime", intStaffID);

                if (StartFinishTime == "Yes")
                {
                    // Start and Finish are placed straight after the rate amount column. A
                    // VisibleIndex of -1 hides them.
                    col_Start.VisibleIndex = col_RateAmount.VisibleIndex + 1;
                    col_Finish.VisibleIndex = col_Start.VisibleIndex + 1;
                }
                else
                {
                    col_Start.VisibleIndex = -1;
                    col_Finish.VisibleIndex = -1;
                }
                // Default WIP, non-chargeable WIP and cost-centre IDs come back by reference and
                // are then turned into their codes.
                objAccUnitData.GetStaffDefaults(intStaffID, ref intDefWIPID, ref intDefNonChWIPID, ref intDefCostCentreID);
                strDefWIPID = RelateFunctions.GetString("WIPAnalysis", "Code", intDefWIPID);
                strDefNonChWIPID = RelateFunctions.GetString("WIPAnalysis", "Code", intDefNonChWIPID);
                strDefCostCentreID = RelateFunctions.GetString("CostCentre", "Code", intDefCostCentreID);
                this.GetBatchAccountableUnits(true);
                boolControlChanged = true;
                this.AllowEditing();
            }

            if (RelateVariables.RegistrationType == RelateConstants.RegistrationType.Architects)
            {
                strDefWIPCode = objAccUnitData.GetDefaultWIPCode(intStaffID);
                strDefNonWIPCode = objAccUnitData.GetDefaultNonWIPCode(intStaffID);
            }

            // The lock follows the selected staff. Any lock held (all three lock values positive)
            // is released, and a new one is taken on the batch number and year parsed from the
            // batch name text.
            if (cmb_BatchName.Text.Trim() != "")
            {
                if (intLockStaffID > 0 && intLockBatchID > 0 && intLockYrPrefix > 0)
                    this.ReleaseLock(intLockStaffID, intLockBatchID, intLockYrPrefix);
                if (intStaffID > 0)
                    this.SetLock(intStaffID, this.GetBatchNumber(cmb_BatchName.Text.Trim()), this.GetYear(cmb_BatchName.Text.Trim()));
            }
            intFirst++;
            cmb_BatchName.SelectedIndexChanged += new EventHandler(this.cmb_BatchName_SelectedIndexChanged);
            cmb_BatchName.SelectedValueChanged += new EventHandler(this.cmb_BatchName_SelectedValueChanged);
        }

        private void cmb_Staff_TextChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Toggles the stopwatch. While the timer runs the button stops it and writes the final
        /// units. Otherwise it starts timing the focused cell. Exceptions are swallowed, so a
        /// failure leaves the grid as it was.
        /// </summary>
        private void btn_Clock_Click(object sender, EventArgs e)
        {
            try
            {
                if (timer_StopWatch.Enabled)
                {
                    StopTimeEntry();
                    // StopTimeEntry marks the form as changed. With auto-save on, that flag is
                    // cleared again here.
                    if (RelateSettings.AutoSaveTimeSheet == "Yes")
                        boolControlChanged = false;
                }
                else
                {
                    // gcUnit is stored before the range check below, which only accepts absolute
                    // column indexes 13 to 19. These are the seven day columns that GetTranDate
                    // maps to dates. On any other column focus moves to col_Mon and nothing
                    // starts.
                    gcUnit = gridView1.FocusedColumn;

                    // Enforce selecting a valid cell for a day
                    if (gridView1.FocusedColumn.AbsoluteIndex < 13 || gridView1.FocusedColumn.AbsoluteIndex > 19)
                    {
                        RelateMessage.MsgInformation("Please click on a particular day.");
                        gridView1.FocusedColumn = col_Mon;
                        grd_TimeSheet.FocusedView.ShowEditor();
                        return;
                    }
                    // SaveRow returns false while boolStartWatch is set, so the cell writes made
                    // while starting cannot trigger an automatic save.
                    boolStartWatch = true;
                    StartStopWatch();
                    boolStartWatch = false;

                    grd_TimeSheet.FocusedView.ShowEditor();
                }
                grd_TimeSheet.Select();
                grd_TimeSheet.Focus();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Timing only starts on a row whose ID cell is empty, meaning a row not yet saved. Saved
        /// rows and negative (non-data) handles return without starting the timer. intStopWatchIndx
        /// is recorded before the ID check.
        /// </summary>
        private void StartStopWatch()
        {
            int RowHandle = 0;
            RowHandle = gridView1.FocusedRowHandle;
            if (RowHandle < 0)
                return;
            intStopWatchIndx = RowHandle;

            try
            {
                if (GetCellValue(RowHandle, col_ID) == "")
                {
                    // col_Clock is set to "Updated" for the timed row and cleared again by
                    // StopTimeEntry.
                    gridView1.SetRowCellValue(intStopWatchIndx, col_Clock, "Updated");
                    SetRowReadOnly(intStopWatchIndx);
                    gridView1.RefreshEditor(true);
                    StartTimeEntry();
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Resets the state the tick handler relies on. TimerStartTime is the base for ElapsedSpan.
        /// boolChangeUnit false stops the first tick adding a minute. intTickCount 0 starts a fresh
        /// count toward the next increment.
        /// </summary>
        private void StartTimeEntry()
        {
            btn_Clock.Text = "Stop";
            TimerStartTime = System.DateTime.Now;
            boolChangeUnit = false;

            intTickCount = 0;
            timer_StopWatch.Enabled = true;
        }

        /// <summary>
        /// Finishes timing and writes the final value into the timed cell. The partial step since
        /// the last tick increment is rounded up to one whole step. With Start/Finish times on, the
        /// value is instead recomputed from the two times. It returns at once if no cell was chosen
        /// or the timer is already off.
        /// </summary>
        private void StopTimeEntry()
        {
            if (gcUnit == null) return;
            if (timer_StopWatch.Enabled == false)
                return;
            boolControlChanged = true;

            // Both times start as DateTime.MinValue and are only filled when StartFinishTime is
            // "Yes".
            System.DateTime tmStartTime = System.Convert.ToDateTime(null);
            System.DateTime tmFinishTime = System.Convert.ToDateTime(null);
            try
            {
                if (StartFinishTime == "Yes")
                {
                    tmStartTime = TimerStartTime;
                    gridView1.SetRowCellValue(intStopWatchIndx, col_Start, tmStartTime);
                }
                double dbl_Units = 0;

                if (gridView1.GetRowCellValue(intStopWatchIndx, gcUnit) != DBNull.Value)
                {
                    dbl_Units = Convert.ToDouble(GetCellValue(intStopWatchIndx, gcUnit));
                }
                // With Start/Finish on, units counted by ticks are dropped. The value then comes
                // only from the recorded start and finish times.
                if (StartFinishTime == "Yes")
                {
                    tmFinishTime = System.DateTime.Now;
                    gridView1.SetRowCellValue(intStopWatchIndx, col_Finish, tmFinishTime);
                    dbl_Units = 0;
                }

                // In Hours and Minutes the value reads as hours.minutes, so 0.01 is one minute.
                // Any seconds past the last whole minute count as a full minute.
                if (RelateSettings.TimeUnitType == "Hours and Minutes")
                {
                    if (ElapsedSpan.Seconds != 0)
                    {
                        if (StartFinishTime == "Yes")
                        {
                            dbl_Units = RelateFunctions.GetConsiderableUnits(tmStartTime, tmFinishTime);
                            if (RelateSettings.TimeUnitType == "Hours and Minutes")
                                dbl_Units = RelateFunctions.ConvertToHoursMinutes(dbl_Units);
                        }
                        else
                        {
                            // Same rounding as the tick handler. For example, 2.59 + 0.01 = 2.60,
                            // and the gap to Ceiling is 0.40 (at most 0.4), so it becomes 3.00. By
                            // contrast, 2.30 becomes 2.31 and stays. The "f" round-trips cut the
                            // values to two decimals so floating-point error does not affect the
                            // 0.4 test.
                            dbl_Units += 0.01;
                            dbl_Units = Convert.ToDouble(dbl_Units.ToString("f"));
                            double flt_Cut = Math.Ceiling(dbl_Units) - dbl_Units;
                            flt_Cut = Convert.ToDouble(flt_Cut.ToString("f"));
                            if (flt_Cut <= 0.4)
                                dbl_Units = Math.Ceiling(dbl_Units);
                        }
                        gridView1.SetRowCellValue(intStopWatchIndx, gcUnit, dbl_Units.ToString());
                        SetRates(intStopWatchIndx);
                    }
                }

                // In Decimal Hours, a partly counted block of ticks (intTickCount not 0) is
                // rounded up by 0.01.
                if (RelateSettings.TimeUnitType == "Decimal Hours")
                {
                    if (intTickCount != 0)
                    {
                        if (StartFinishTime == "Yes")
                        {
                            dbl_Units = RelateFunctions.GetConsiderableUnits(tmStartTime, tmFinishTime);
                        }
                        else
                        {
                            dbl_Units += 0.01;
                        }
                        gridView1.SetRowCellValue(intStopWatchIndx, gcUnit, dbl_Units.ToString());
                        SetRates(intStopWatchIndx);
                    }
                }

                // In Time Units, a partly counted unit is rounded up to one whole unit.
                if (RelateSettings.TimeUnitType == "Time Units")
                {
                    if (intTickCount != 0)
                    {
                        if (StartFinishTime == "Yes")
                        {
                            dbl_Units = RelateFunctions.GetConsiderableUnits(tmStartTime, tmFinishTime);
                        }
                        else
                        {
                            dbl_Units ++;
                        }
                        gridView1.SetRowCellValue(intStopWatchIndx, gcUnit, dbl_Units.ToString());
                        SetRates(intStopWatchIndx);
                    }
                }
                // Subtracting the span from itself gives zero, and the Refresh repaints the label
                // as 00:00:00.
                ElapsedSpan = ElapsedSpan.Subtract(ElapsedSpan);
                lbl_Time.Refresh();
                btn_Clock.Text = "Start";
                timer_StopWatch.Enabled = false;

                // Clears the "Updated" marker set when timing began, then re-applies the row's
                // read-only state.
                gridView1.SetRowCellValue(intStopWatchIndx, col_Clock, "");
                SetRowReadOnly(intStopWatchIndx);

                //To update units total
                double units = getTotalUnits(intStopWatchIndx);
                gridView1.SetRowCellValue(intStopWatchIndx, col_Units, units);
                // Commits the open editor so the new units and totals reach the row data.
                gridView1.PostEditor();
            }
            catch 
            {
            }
        }

        /// <summary>
        /// Runs once per timer tick while timing. It adds to the timed cell according to
        /// TimeUnitType, then recalculates rates. Focus is forced back to gcUnit each time, so the
        /// timed cell stays focused.
        /// </summary>
        private void timer_StopWatch_Tick(object sender, EventArgs e)
        {
            if (gcUnit == null) return;
            ElapsedSpan = System.DateTime.Now - TimerStartTime;
            lbl_Time.Refresh();
            double dbl_Units = 0;
            // An empty cell is seeded with 0 so later ticks can parse it. A DBNull cell is left
            // alone, and counting starts from 0.
            if (gridView1.GetRowCellValue(intStopWatchIndx, gcUnit) != DBNull.Value)
            {
                if (GetCellValue(intStopWatchIndx, gcUnit) == "")
                {
                    dbl_Units = 0;
                    gridView1.SetRowCellValue(intStopWatchIndx, gcUnit, 0);
                    gridView1.FocusedColumn = gcUnit;
                }
                else dbl_Units = Convert.ToDouble(GetCellValue(intStopWatchIndx, gcUnit));
            }

            if (RelateSettings.TimeUnitType == "Hours and Minutes")
            {
                // A minute is added when the elapsed seconds roll over to 0. boolChangeUnit is
                // false until the first tick ends, so a tick in the first second after Start,
                // while Seconds is still 0, adds nothing. The rollover to the next hour works as
                // in StopTimeEntry. For example, 0.59 becomes 0.60, and the gap of 0.40 sends it
                // to 1.00.
                if (ElapsedSpan.Seconds == 0 && boolChangeUnit)
                {
                    dbl_Units += 0.01;
                    dbl_Units = Convert.ToDouble(dbl_Units.ToString("f"));
                    double flt_Cut = Math.Ceiling(dbl_Units) - dbl_Units;
                    flt_Cut = Convert.ToDouble(flt_Cut.ToString("f"));
                    if (flt_Cut <= 0.4)
                        dbl_Units = Math.Ceiling(dbl_Units);
                    gridView1.SetRowCellValue(intStopWatchIndx, gcUnit, dbl_Units.ToString());
                    SetRates(intStopWatchIndx);
                    gridView1.FocusedColumn = gcUnit;
                }
            }

            if (RelateSettings.TimeUnitType == "Decimal Hours")
            {
                intTickCount++;

                // Decimal Hours adds 0.01 on every 36th tick and then restarts the count.
                if (intTickCount == 36)
                {
                    dbl_Units += 0.01;
                    gridView1.SetRowCellValue(intStopWatchIndx, gcUnit, dbl_Units.ToString());
                    SetRates(intStopWatchIndx);
                    intTickCount = 0;
                }
            }

            if (RelateSettings.TimeUnitType == "Time Units")
            {
                intTickCount++;
                // Time Units adds one unit after MinutesPerTimeUnit × 60 ticks. For example, 6
                // minutes per unit means 360 ticks per unit.
                if (intTickCount == Convert.ToInt32(RelateSettings.MinutesPerTimeUnit * 60))
                {
                    dbl_Units += 1;
                    gridView1.SetRowCellValue(intStopWatchIndx, gcUnit, dbl_Units.ToString());
                    SetRates(intStopWatchIndx);
                    intTickCount = 0;
                }
            }
            gridView1.FocusedColumn = gcUnit;
            boolChangeUnit = true;
        }

        /// <summary>
        /// Recomputes the rate amount and line amount for a row after its units change. It stops
        /// quietly on any incomplete input. "-" or "." alone means a number is still being typed.
        /// An empty WIP, units or rate cell also stops it. Any exception is swallowed.
        /// </summary>
        private void SetRates(int intRowNum)
        {
            if (gcUnit == null) return;
            try
            {
                boolControlChanged = true;
                ActiveRowObj.Connection = RelateVariables.Conn;
                ActiveRowObj.StaffID = this.intStaffID;
                if (GetCellValue(intRowNum, col_RateAmount) == "-") return;
                if (GetCellValue(intRowNum, col_RateAmount) == ".") return;
                if (GetCellValue(intRowNum, col_Amount) == "-") return;
                if (GetCellValue(intRowNum, col_Amount) == ".") return;
                // Rate "0" means a manual rate. The amount is time units × the typed rate amount,
                // so 2 units at 50 gives 100 before currency rounding. When the units are "0" the
                // rate amount is reset to 0 too.
                if (GetCellValue(intRowNum, col_Rate) == "0")
                {
                    if (GetCellValue(intRowNum, col_RateAmount) == "") return;
                    double tot = RelateFunctions.GetTimeUnits(RelateSettings.TimeUnitType, Convert.ToDouble(GetCellValue(intRowNum, gcUnit))) * Convert.ToDouble(GetCellValue(intRowNum, col_RateAmount));
                    gridView1.SetRowCellValue(intRowNum, col_Amount, RoundOffCurrency(tot));
                    if (GetCellValue(intRowNum, gcUnit) == "0")
                        gridView1.SetRowCellValue(intRowNum, col_RateAmount, 0);
                    return;
                }

                if (GetCellValue(intRowNum, col_Rate) == "0") return;
                // ClientID is only set when the client cell has a value. An empty cell leaves the
                // ClientID already on ActiveRowObj for the job lookup and rate calculation below.
                if (GetCellValue(intRowNum, col_Client) != "") ActiveRowObj.ClientID = RelateFunctions.GetID("Client", "Code", GetCellValue(intRowNum, col_Client));
                ActiveRowObj.TranDate = this.GetTranDate(intRowNum);
                
                //WIP Acc Dr
                if (GetCellValue(intRowNum, col_WIPDr) == "") return;
                ActiveRowObj.WIPDrID = RelateFunctions.GetID("WIPAnalysis", "Code", GetCellValue(intRowNum, col_WIPDr));
                
                if (GetCellValue(intRowNum, gcUnit) == "") return;
                
                //Rates
                if (GetCellValue(intRowNum, col_Rate) == "") return;
                // The rate must be exactly one digit character. "3" becomes RateID 3, while "12"
                // or "a" returns without change.
                if (GetCellValue(intRowNum, col_Rate).ToString().Trim().Length == 1)
                {
                    if (!char.IsDigit(Convert.ToChar(GetCellValue(intRowNum, col_Rate).ToString().Trim()))) return;
                }
                else return;
                ActiveRowObj.RateID = Convert.ToInt32(GetCellValue(intRowNum, col_Rate));
                
                //Job
                if (GetCellValue(intRowNum, col_Job) != "") ActiveRowObj.JobID = RelateFunctions.GetJobID(ActiveRowObj.ClientID, "Code", GetCellValue(intRowNum, col_Job));
                else ActiveRowObj.JobID = 0;
                // The charge-out rate comes from ActiveRowObj. It is then adjusted per client, WIP
                // code and job before it is written as the rate amount. The total amount is only
                // recalculated when the row has units.
                double chargeout = 0;
                chargeout = ActiveRowObj.GetRateAmout(false);
                double rateamount = ActiveRowObj.CalculateRateAmount(ActiveRowObj.ClientID, ActiveRowObj.WIPDrID, ActiveRowObj.JobID, chargeout);

                gridView1.SetRowCellValue(intRowNum, col_RateAmount, rateamount);

                if (getTotalUnits(intRowNum) != 0)
                {
                    CalculateTotalAnount(intRowNum);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds the clock text from ElapsedSpan each time the label is painted, which is why code
        /// elsewhere calls Refresh after changing the span. TimeSpan.Hours is the hours component,
        /// so it wraps after 23. For example, 1 h 5 min 9 s shows as 01:05:09.
        /// </summary>
        private void lbl_Time_Paint(object sender, PaintEventArgs e)
        {
            lbl_Time.Text = ElapsedSpan.Hours.ToString().PadLeft(2, '0') + ":"
                + ElapsedSpan.Minutes.ToString().PadLeft(2, '0') + ":"
                + ElapsedSpan.Seconds.ToString().PadLeft(2, '0');
        }

        /// <summary>
        /// Maps the stopwatch column gcUnit to a date within the week. It only works for unsaved
        /// rows (empty ID). Absolute index 13 gives the week start, and for example 15 gives d = 3,
        /// which is week start + 2 days. Indexes outside 13 to 19, or a saved row, give
        /// DateTime.MinValue. lbl_WeekStart must hold a parseable date.
        /// </summary>
        private System.DateTime GetTranDate(int row)
        {
            int d = 0;
            if (GetCellValue(row, col_ID) == "")
            {
                d = gcUnit.AbsoluteIndex - 12;
                if (d <= 0)
                {
                    return System.Convert.ToDateTime((string)null);
                }
                if (d > 7)
                {
                    return System.Convert.ToDateTime((string)null);
                }
                System.DateTime t = System.Convert.ToDateTime(lbl_WeekStart.Text);
                System.TimeSpan s = new TimeSpan(d - 1, 0, 0, 0, 0);
                t = t.Add(s);
                return t;
            }
            else return System.Convert.ToDateTime((string)null);
        }

        /// <summary>
        /// Same mapping as the overload above but for any given column. It also accepts rows whose
        /// ID is "-1" as unsaved.
        /// </summary>
        private System.DateTime GetTranDate(int row, DevExpress.XtraGrid.Columns.GridColumn gcCol)
        {
            int d = 0;
            if (GetCellValue(row, col_ID) == "" || GetCellValue(row, col_ID) == "-1")
            {
                d = gcCol.AbsoluteIndex - 12;
                if (d <= 0)
                {
                    return System.Convert.ToDateTime((string)null);
                }
                else if (d > 7)
                {
                    return System.Convert.ToDateTime((string)null);
                }
                System.DateTime t = System.Convert.ToDateTime(lbl_WeekStart.Text);
                System.TimeSpan s = new TimeSpan(d - 1, 0, 0, 0, 0);
                t = t.Add(s);
                return t;
            }
            else return System.Convert.ToDateTime((string)null);
        }

        /// <summary>
        /// Auto-saves one new row. It returns false, and writes nothing, when the form is read-only
        /// or a new sheet or stopwatch start is in progress. It also returns false when auto-save
        /// is off or the row already has a positive ID. Otherwise it saves through SaveData once
        /// the header is valid. It returns true only after a successful save.
        /// </summary>
        private bool SaveRow(int RowNo)
        {
            if (strAddEditMode == "ReadOnly") return false;
            if (boolStart) return false;
            if (boolStartWatch) return false;
            if (RelateSettings.AutoSaveTimeSheet == "No" || RelateSettings.AutoSaveTimeSheet == "")
            {
                return false;
            }

            int TimeEntryID = 0;
            if (gridView1.GetRowCellValue(RowNo, col_ID) != DBNull.Value)
            {
                TimeEntryID = Convert.ToInt32(gridView1.GetRowCellValue(RowNo, col_ID));
                if (TimeEntryID > 0) return false;
            }
            try
            {
                if (ValidHeaderFields())
                {
                    // SaveRowHandle and IsRowSave are set before SaveData is called, marking this
                    // as a single-row save of RowNo.
                    SaveRowHandle = RowNo;
                    IsRowSave = true;
                    if (SaveData())
                    {
                        // After the first saved row the sheet is in Edit mode, so the header is
                        // locked and the batch name can no longer change.
                        strAddEditMode = "Edit";
                        UpdatePassed();
                        DisableHeaderControls();
                        if (strAddEditMode == "Edit"){
                            cmb_BatchName.ReadOnly = true;
                        }
                        if (strAddEditMode == "Edit")
                            SetRowReadOnly(RowNo);
                    }
                    else
                    {
                        // On a failed save focus returns to the row. If the row passed validation,
                        // focus goes to the job or client column so the user can correct it.
                        if (boolRowValidated)
                        {
                            if (RelateVariables.RegistrationType == "Architects" || PostTimeByJob == "Yes")
                                gridView1.FocusedColumn = this.col_Job;
                            else
                                gridView1.FocusedColumn = this.col_Client;
                        }
                        gridView1.FocusedRowHandle = RowNo;
                        grd_TimeSheet.FocusedView.ShowEditor();

                        return false;
                    }
                    IsRowSave = false;
                }
                else
                {
                    return false;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Saves the current sheet if its header is valid and then resets the form for a new one. A
        /// failed save stops here, and an exception is shown as a message. The reset only happens
        /// when the user has "New Time Sheets" rights and the grid is not empty.
        /// </summary>
        private void tbn_SaveNew_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (ValidHeaderFields())
                {
                    if (SaveData())
                    {
                        UpdateUnits();
                    }
                    else
                    {
                        boolWIPLimit = false;
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                RelateMessage.MsgInformation(ex.Message);
                return;
            }
            // boolStart is set before the checks below and stays set through the reset. SaveRow
            // refuses to save while it is true.
            boolStart = true;
            if (!RelateFunctions.GetAccessRight("", "", "New Time Sheets"))
            {
                RelateMessage.MsgInformation("You do not have sufficient rights to add a new Time Sheet");
                RelateFunctions.SetFocus(grd_TimeSheet);
                gridView1.FocusedRowHandle = 0;
                gridView1.FocusedColumn = this.col_Date;
                grd_TimeSheet.FocusedView.ShowEditor();
            }
            else if (IsEmptyGrid())
            {
                RelateMessage.MsgInformation("Enter record before saving");
                RelateFunctions.SetFocus(grd_TimeSheet);
                gridView1.FocusedRowHandle = 0;
                gridView1.FocusedColumn = this.col_Date;
                grd_TimeSheet.FocusedView.ShowEditor();
            }
            else
            {
                boolRowValidated = false;
                try
                {
                    intBatchID = 0;
                    intYrPrefix = 0;
                    // The reset clears batch, lock-related handles, save flags and validation
                    // flags. It reloads an empty grid, generates a new reference number and
                    // unlocks the staff and batch selectors. It then zeros every daily,
                    // chargeable, non-chargeable, accumulated and outstanding total label.
                    strAddEditMode = "Add";
                    boolValidated = false;
                    boolStartValidating = false;
                    boolControlChanged = false;
                    cmb_BatchName.Items.Clear();
                    cmb_BatchName.Text = "";
                    row = 0;
                    rowHint = "";
                    strOldClient = "";
                    SaveMode = true;
                    boolValidating = false;
                    SaveRowHandle = 0;
                    SaveMultyRowHandle = 0;
                    IsRowSave = false;
                    boolStart = true;
                    boolStartWatch = false;
                    this.LoadTS(false);
                    this.SetRowReadOnly(0);
                    txt_RefNo.Text = GenReferenceNumber();
                    dblTotalUnits = 0;
                    cmb_DatePosted.Date = DateTime.Now;
                    cmb_Staff.ReadOnly = false;
                    cmb_BatchName.ReadOnly = false;
                    cmb_Staff.Focus();
                    boolControlChanged = false;

                    #region Initialise Variables
                    lblChrPer.Text = "0.00%";
                    lblNonChrPer.Text = "0.00%";
                    lblMon.Text = "0.00";
                    lblTue.Text = "0.00";
                    lblWed.Text = "0.00";
                    lblThu.Text = "0.00";
                    lblFri.Text = "0.00";
                    lblSat.Text = "0.00";
                    lblSun.Text = "0.00";
                    lblMonChr.Text = "0.00";
                    lblTueChr.Text = "0.00";
                    lblWedChr.Text = "0.00";
                    lblThuChr.Text = "0.00";
                    lblFriChr.Text = "0.00";
                    lblSatChr.Text = "0.00";
                    lblSunChr.Text = "0.00";
                    lblMonNonChr.Text = "0.00";
                    lblTueNonChr.Text = "0.00";
                    lblWedNonChr.Text = "0.00";
                    lblThuNonChr.Text = "0.00";
                    lblFriNonChr.Text = "0.00";
                    lblSatNonChr.Text = "0.00";
                    lblSunNonChr.Text = "0.00";
                    lbl_AccMon.Text = "0.00";
                    lbl_AccTue.Text = "0.00";
                    lbl_AccWed.Text = "0.00";
                    lbl_AccThu.Text = "0.00";
                    lbl_AccFri.Text = "0.00";
                    lbl_AccSat.Text = "0.00";
                    lbl_AccSun.Text = "0.00";
                    lblMonOS.Text = "0.00";
                    lblTueOS.Text = "0.00";
                    lblWedOS.Text = "0.00";
                    lblThuOS.Text = "0.00";
                    lblFriOS.Text = "0.00";
                    lblSatOS.Text = "0.00";
                    lblSunOS.Text = "0.00";
                    lblTotAmt.Text = "0.00";
                    lbl_Staff.ReadOnly = false;
                    #endregion

                    if (strAddEditMode == "Add")
                    {
                        lblRev.Visible = false;
                        lblRevBy.Visible = false;
                        lblRevOn.Visible = false;
                        chkRev.Visible = false;
                        txtRevBy.Visible = false;
                        txtRevOn.Visible = false;
                        chkRev.Checked = false;
                    }

                    strYearFlag = "C";
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Finishes a save. Any open cell editor is committed first so its value is counted. In
        /// SaveMode only UpdatePassed runs. In Edit mode the batch totals are reloaded and written
        /// back with an overtime figure. The batch lock is then released in both cases.
        /// </summary>
        private void UpdateUnits()
        {
            if (this.gridView1.ActiveEditor != null) this.gridView1.PostEditor();
            RelateVariables.gTimeDialogOccurance = 0;
            bool flag;
            VelroZo.TimeSheetData data;
            if (SaveMode)
            {
                UpdatePassed();
            }
            else
            {
                if (strAddEditMode == "Edit")
                {
                    VelroZo.TimeSheetData objTS = new VelroZo.TimeSheetData();
                    objTS.Connection = RelateVariables.Conn;
                    // GetTotal must return at least one row. Columns 0, 1 and 2 are read as
                    // chargeable, non-chargeable and total. If any of them is DBNull the method
                    // returns before the lock release below.
                    DataTable data1 = objTS.GetTotal(this.intStaffID, this.GetBatchNumber(cmb_BatchName.Text.Trim()), this.GetYear(cmb_BatchName.Text.Trim()));
                    dblChargeable = 0;
                    dblNonChargeable = 0;
                    dblTotal = 0;

                    if (data1.Rows[0][0] == DBNull.Value) return;
                    if (data1.Rows[0][1] == DBNull.Value) return;
                    if (data1.Rows[0][2] == DBNull.Value) return;                    
                    
                    if (data1.Rows[0][0] != DBNull.Value) dblChargeable = Convert.ToDouble(data1.Rows[0][0].ToString());
                    if (data1.Rows[0][1] != DBNull.Value) dblNonChargeable = Convert.ToDouble(data1.Rows[0][1].ToString());
                    if (data1.Rows[0][2] != DBNull.Value) dblTotal = Convert.ToDouble(data1.Rows[0][2].ToString());
                    objTS.Chargeable = dblChargeable;
                    objTS.NonChargeable = dblNonChargeable;
                    objTS.Total = dblTotal;
                    // Overtime is the batch total minus the hours in lblTotAccHours, in the same
                    // units as CalculateOverTime. That label must hold a number or Convert throws.
                    if (RelateSettings.TimeUnitType == "Hours and Minutes")
                        objTS.OverTime = RelateFunctions.ConvertToHoursMinutes(RelateFunctions.ConvertToDecimalHours(dblTotal) - (RelateFunctions.ConvertToDecimalHours(Convert.ToDouble(lblTotAccHours.Text))));
                    else
                        objTS.OverTime = dblTotal - Convert.ToDouble(lblTotAccHours.Text);
                    objTS.UpdatePassed(this.intStaffID, this.GetBatchNumber(cmb_BatchName.Text.Trim()), this.GetYear(cmb_BatchName.Text.Trim()));

                    
                }
            }
            data = new VelroZo.TimeSheetData();
            data.Connection = RelateVariables.Conn;
            // A separate SqlConnection from the connection string is set as the browse connection
            // for the lock release.
            data.BrowseConnection = new SqlConnection(RelateVariables.ConnectionString);
            try
            {
                if (strAddEditMode == "Edit")
                {
                    data.LogonUser = this.intStaffID;
                    data.StaffID = this.intStaffID;
                    data.BatchID = this.GetBatchNumber(cmb_BatchName.Text.Trim());
                    data.YrPrefix = this.GetYear(cmb_BatchName.Text.Trim());
                    flag = data.ReleaseLock();
                }
            }
            catch
            {
                // If the first release throws, it is tried again with intStartStaffID as StaffID.
                // LogonUser stays the current staff.
                if (strAddEditMode == "Edit")
                {
                    data.LogonUser = this.intStaffID;
                    data.StaffID = this.intStartStaffID;
                    data.BatchID = this.GetBatchNumber(cmb_BatchName.Text.Trim());
                    data.YrPrefix = this.GetYear(cmb_BatchName.Text.Trim());
                    flag = data.ReleaseLock();
                }
            }
        }

        /// <summary>
        /// F3 opens the standard narration picker. The key then still goes to InvokeShortCut.
        /// </summary>
        private void txt_grdNotes_KeyDown(object sender, KeyEventArgs e)
        {
            if (boolViewMode)
                return;

            if (e.KeyCode.ToString() == "F3")
            {
                OpenNarration();
            }
            InvokeShortCut(e);
        }

        private void txt_grdNotes_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            OpenNarration();
        }

        /// <summary>
        /// Lets the user pick a standard narrative for the focused row. Negative handles are not
        /// data rows and are ignored. On OK the text goes into col_Narration, focus moves to
        /// col_Pass and the form is marked changed.
        /// </summary>
        private void OpenNarration()
        {
            int row = gridView1.FocusedRowHandle;
            if (row < 0)
                return;

            frm_StandNarrBrw frm = new frm_StandNarrBrw();
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                gridView1.SetRowCellValue(row, col_Narration, frm.Narrative);
                gridView1.FocusedColumn = this.col_Pass;
                grd_TimeSheet.FocusedView.ShowEditor();
                boolControlChanged = true;
            }
            // A form shown with ShowDialog is not disposed when it closes, so it is released here.
            frm.Dispose();
        }
    }
}
