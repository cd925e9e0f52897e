/*
 * Decides, for the focused row of a DevExpress timesheet grid, which cells can be edited or
 * focused, how focus and selection are drawn, and which values are recalculated after an edit.
 * SetRowReadOnly sets ReadOnly and AllowFocus on whole columns, so its result covers every row but
 * follows only the row index it was given; it must run again when a different row needs its own
 * rules. SetFocusStyle chooses between a plain editing look and a highlighted locked look, using
 * IsEmptyGrid and IsRowReadOnly, and can open an editor. The cell-change handler keeps the pass
 * flag, unit totals and rate amount of the focused row in step. SetMaxBatchNumber picks the batch
 * entry after the highest stored batch.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;




namespace NorbeLor
{
    public partial class frm_NewTimeSheetDlg : frm_Master 
    {
        
        /// <summary>
        /// Moves grid focus to the first weekday column, Monday through Sunday, whose trimmed cell
        /// text is not "0". For example Mon "0" and Tue "1.5" focuses Tue. If all seven read "0",
        /// the focused column is left as it was. Nothing happens while boolProcessKey is false.
        /// </summary>
        private void FocusedColumn(int intRow)
        {
            if (!boolProcessKey)
                return;

            // The test compares text, so only the exact text 0 after trimming counts as an empty
            // day; "0.00" would count as holding a value.
            if (gridView1.GetRowCellValue(intRow, col_Mon).ToString().Trim() != "0")
                gridView1.FocusedColumn = col_Mon;
            else if (gridView1.GetRowCellValue(intRow, col_Tue).ToString().Trim() != "0")
                gridView1.FocusedColumn = col_Tue;
            else if (gridView1.GetRowCellValue(intRow, col_Wed).ToString().Trim() != "0")
                gridView1.FocusedColumn = col_Wed;
            else if (gridView1.GetRowCellValue(intRow, col_Thu).ToString().Trim() != "0")
                gridView1.FocusedColumn = col_Thu;
            else if (gridView1.GetRowCellValue(intRow, col_Fri).ToString().Trim() != "0")
                gridView1.FocusedColumn = col_Fri;
            else if (gridView1.GetRowCellValue(intRow, col_Sat).ToString().Trim() != "0")
                gridView1.FocusedColumn = col_Sat;
            else if (gridView1.GetRowCellValue(intRow, col_Sun).ToString().Trim() != "0")
                gridView1.FocusedColumn = col_Sun;
        }

        /// <summary>
        /// Runs the same Monday-to-Sunday scan as FocusedColumn but returns the column instead of
        /// moving focus, and ignores boolProcessKey.
        /// </summary>
        private DevExpress.XtraGrid.Columns.GridColumn GetColumn(int intRow)  
        {
            // This new column is returned only when all seven days read "0"; it is not one of
            // gridView1's columns, so callers cannot treat the result as a grid column in that
            // case.
            DevExpress.XtraGrid.Columns.GridColumn objCol = new DevExpress.XtraGrid.Columns.GridColumn();
            if (gridView1.GetRowCellValue(intRow, col_Mon).ToString().Trim() != "0")
                objCol = col_Mon;
            else if (gridView1.GetRowCellValue(intRow, col_Tue).ToString().Trim() != "0")
                objCol = col_Tue;
            else if (gridView1.GetRowCellValue(intRow, col_Wed).ToString().Trim() != "0")
                objCol = col_Wed;
            else if (gridView1.GetRowCellValue(intRow, col_Thu).ToString().Trim() != "0")
                objCol = col_Thu;
            else if (gridView1.GetRowCellValue(intRow, col_Fri).ToString().Trim() != "0")
                objCol = col_Fri;
            else if (gridView1.GetRowCellValue(intRow, col_Sat).ToString().Trim() != "0")
                objCol = col_Sat;
            else if (gridView1.GetRowCellValue(intRow, col_Sun).ToString().Trim() != "0")
                objCol = col_Sun;
           
            return objCol;
        
        }

        /// <summary>
        /// Sets column-level ReadOnly and AllowFocus for the row at intIndex. A whole-form
        /// "ReadOnly" mode locks everything. Otherwise a row with a blank ID gets a broad unlock
        /// first and is then narrowed by rate, client, registration type and clock state, while a
        /// row with an ID is fully locked.
        /// </summary>
        private void SetRowReadOnly(int intIndex)
        {
            // Locks every column in the view, not just the named ones, and returns nothing else to
            // do since the rest sits in the else branch.
            if (strAddEditMode == "ReadOnly")
            {
                for (int intLoop = 0; intLoop < gridView1.Columns.Count; intLoop++)
                {
                    gridView1.Columns[intLoop].OptionsColumn.ReadOnly = true;
                    gridView1.Columns[intLoop].OptionsColumn.AllowFocus = false;
                }
            }
            else
            {
                // A blank ID cell marks the row for the editable path; any ID value sends it to
                // the fully locked branch below.
                if (GetCellValue(intIndex, col_ID) == "")
                {
                    col_Date.OptionsColumn.ReadOnly = false;
                    col_Date.OptionsColumn.AllowFocus = true;

                    // With PostTimeByJob "Yes", Client is locked here; the Job column stays
                    // unlocked below.
                    if (PostTimeByJob == "Yes")
                    {
                        col_Client.OptionsColumn.ReadOnly = true;
                        col_Client.OptionsColumn.AllowFocus = false;
                    }
                    else
                    {
                        col_Client.OptionsColumn.ReadOnly = false;
                        col_Client.OptionsColumn.AllowFocus = true;
                    }

                    col_Job.OptionsColumn.ReadOnly = false;
                    col_Job.OptionsColumn.AllowFocus = true;
                    col_Cost.OptionsColumn.ReadOnly = false;
                    col_Cost.OptionsColumn.AllowFocus = true;
                    col_WIPDr.OptionsColumn.ReadOnly = false;
                    col_WIPDr.OptionsColumn.AllowFocus = true;
                    col_Activity.OptionsColumn.ReadOnly = false;
                    col_Activity.OptionsColumn.AllowFocus = true;
                    col_Units.OptionsColumn.ReadOnly = false;
                    col_Units.OptionsColumn.AllowFocus = true;
                    
                    // Start, Finish, the seven day columns and RateAmount are unlocked only when
                    // they are not the focused column; the focused one keeps its current options
                    // until the method runs again with focus elsewhere.
                    if (gridView1.FocusedColumn != col_Start )
                    {
                        col_Start.OptionsColumn.ReadOnly = false;
                        col_Start.OptionsColumn.AllowFocus = true;
                    }

                    if (gridView1.FocusedColumn != col_Finish)
                    {
                        col_Finish.OptionsColumn.ReadOnly = false;
                        col_Finish.OptionsColumn.AllowFocus = true;
                    }

                    if (gridView1.FocusedColumn != col_Mon)
                    {
                        col_Mon.OptionsColumn.ReadOnly = false;
                        col_Mon.OptionsColumn.AllowFocus = true;
                    }

                    if (gridView1.FocusedColumn != col_Tue)
                    {
                        col_Tue.OptionsColumn.ReadOnly = false;
                        col_Tue.OptionsColumn.AllowFocus = true;
                    }

                    if (gridView1.FocusedColumn != col_Wed)
                    {
                        col_Wed.OptionsColumn.ReadOnly = false;
                        col_Wed.OptionsColumn.AllowFocus = true;
                    }

                    if (gridView1.FocusedColumn != col_Thu)
                    {
                        col_Thu.OptionsColumn.ReadOnly = false;
                        col_Thu.OptionsColumn.AllowFocus = true;
                    }

                    if (gridView1.FocusedColumn != col_Fri)
                    {
                        col_Fri.OptionsColumn.ReadOnly = false;
                        col_Fri.OptionsColumn.AllowFocus = true;
                    }
                    
                    if (gridView1.FocusedColumn != col_Sat)
                    {
                        col_Sat.OptionsColumn.ReadOnly = false;
                        col_Sat.OptionsColumn.AllowFocus = true;
                    }

                    if (gridView1.FocusedColumn != col_Sun)
                    {
                        col_Sun.OptionsColumn.ReadOnly = false;
                        col_Sun.OptionsColumn.AllowFocus = true;
                    }
                    
                    col_Rate.OptionsColumn.ReadOnly = false;
                    col_Rate.OptionsColumn.AllowFocus = true;

                    if (gridView1.FocusedColumn != col_RateAmount )
                    {
                        col_RateAmount.OptionsColumn.ReadOnly = false;
                        col_RateAmount.OptionsColumn.AllowFocus = true;
                    }
                    col_Narration.OptionsColumn.ReadOnly = false;
                    col_Narration.OptionsColumn.AllowFocus = true;
                    col_Pass.OptionsColumn.ReadOnly = false;
                    col_Pass.OptionsColumn.AllowFocus = true;

                    // Name and Amount only have AllowFocus set; their ReadOnly option is not
                    // changed anywhere in this method.
                    col_Name.OptionsColumn.AllowFocus = true;
                    col_Amount.OptionsColumn.AllowFocus = true;
                }
                else
                {
                    // Every column listed here is locked whatever column has focus, unlike the
                    // blank-ID path. Columns not named here, such as ID and Clock, are left
                    // untouched.
                    col_Date.OptionsColumn.ReadOnly = true;
                    col_Date.OptionsColumn.AllowFocus = false;

                    col_Client.OptionsColumn.ReadOnly = true;
                    col_Client.OptionsColumn.AllowFocus = false;
                    col_Job.OptionsColumn.ReadOnly = true;
                    col_Job.OptionsColumn.AllowFocus = false;
                    col_Cost.OptionsColumn.ReadOnly = true;
                    col_Cost.OptionsColumn.AllowFocus = false;
                    col_WIPDr.OptionsColumn.ReadOnly = true;
                    col_WIPDr.OptionsColumn.AllowFocus = false;
                    col_Activity.OptionsColumn.ReadOnly = true;
                    col_Activity.OptionsColumn.AllowFocus = false;
                    col_Units.OptionsColumn.ReadOnly = true;
                    col_Units.OptionsColumn.AllowFocus = false;
                    col_Start.OptionsColumn.ReadOnly = true;
                    col_Start.OptionsColumn.AllowFocus = false;
                    col_Finish.OptionsColumn.ReadOnly = true;
                    col_Finish.OptionsColumn.AllowFocus = false;
                    col_Mon.OptionsColumn.ReadOnly = true;
                    col_Mon.OptionsColumn.AllowFocus = false;
                    col_Tue.OptionsColumn.ReadOnly = true;
                    col_Tue.OptionsColumn.AllowFocus = false;
                    col_Wed.OptionsColumn.ReadOnly = true;
                    col_Wed.OptionsColumn.AllowFocus = false;
                    col_Thu.OptionsColumn.ReadOnly = true;
                    col_Thu.OptionsColumn.AllowFocus = false;
                    col_Fri.OptionsColumn.ReadOnly = true;
                    col_Fri.OptionsColumn.AllowFocus = false;
                    col_Sat.OptionsColumn.ReadOnly = true;
                    col_Sat.OptionsColumn.AllowFocus = false;
                    col_Sun.OptionsColumn.ReadOnly = true;
                    col_Sun.OptionsColumn.AllowFocus = false;
                    col_Rate.OptionsColumn.ReadOnly = true;
                    col_Rate.OptionsColumn.AllowFocus = false;
                    col_RateAmount.OptionsColumn.ReadOnly = true;
                    col_RateAmount.OptionsColumn.AllowFocus = false;
                    col_Narration.OptionsColumn.ReadOnly = true;
                    col_Narration.OptionsColumn.AllowFocus = false;
                    col_Pass.OptionsColumn.ReadOnly = true;
                    col_Pass.OptionsColumn.AllowFocus = false;

                    col_Name.OptionsColumn.AllowFocus = false;
                    col_Amount.OptionsColumn.AllowFocus = false;
                }

                // A second pass over the same blank-ID row narrows the broad unlock above, so the
                // order matters: moving these checks before the first block would let it undo
                // them.
                if (GetCellValue(intIndex, col_ID) == "")
                {
                    // RateAmount is editable only while the Rate cell reads "0"; with a rate
                    // chosen, the cell-change handler writes the amount from that rate instead.
                    if (GetCellValue(intIndex, col_Rate) != "0")
                    {
                        col_RateAmount.OptionsColumn.ReadOnly = true;
                        col_RateAmount.OptionsColumn.AllowFocus = false;
                    }
                    else
                    {
                        col_RateAmount.OptionsColumn.ReadOnly = false;
                        col_RateAmount.OptionsColumn.AllowFocus = true;
                    }

                    // Without a client, Job is locked unless PostTimeByJob is "Yes"; once a client
                    // is entered, Job is unlocked whatever that setting is.
                    if (GetCellValue(intIndex, col_Client) == "")
                    {
                        if (PostTimeByJob != "Yes")
                        {
                            col_Job.OptionsColumn.ReadOnly = true;
                            col_Job.OptionsColumn.AllowFocus = false;
                        }
                    }
                    else
                    {
                        col_Job.OptionsColumn.ReadOnly = false;
                        col_Job.OptionsColumn.AllowFocus = true;
                    }

                    // For registrations other than "Architects" this sets only ReadOnly on Job
                    // from the client cell, leaving AllowFocus as the step above set it.
                    if (RelateVariables.RegistrationType != "Architects")
                    {
                        if (PostTimeByJob != "Yes")
                        {
                            if (GetCellValue(intIndex, col_Client) == "")
                                col_Job.OptionsColumn.ReadOnly = true;
                            else
                                col_Job.OptionsColumn.ReadOnly = false;
                        }
                    }

                    // A Clock value of "Updated" locks most columns again, but Date, Narration,
                    // Name and Amount keep what the first block gave them, and the focused column
                    // among Start, Finish and the days is skipped as before.
                    if (GetCellValue(intIndex, col_Clock) == "Updated")
                    {
                        col_Client.OptionsColumn.ReadOnly = true;
                        col_Client.OptionsColumn.AllowFocus = false;
                        col_Job.OptionsColumn.ReadOnly = true;
                        col_Job.OptionsColumn.AllowFocus = false;
                        col_Cost.OptionsColumn.ReadOnly = true;
                        col_Cost.OptionsColumn.AllowFocus = false;
                        col_WIPDr.OptionsColumn.ReadOnly = true;
                        col_WIPDr.OptionsColumn.AllowFocus = false;
                        col_Activity.OptionsColumn.ReadOnly = true;
                        col_Activity.OptionsColumn.AllowFocus = false;
                        col_Units.OptionsColumn.ReadOnly = true;
                        col_Units.OptionsColumn.AllowFocus = false;
                        
                        if (gridView1.FocusedColumn != col_Start)
                        {
                            col_Start.OptionsColumn.ReadOnly = true;
                            col_Start.OptionsColumn.AllowFocus = false;
                        }

                        if (gridView1.FocusedColumn != col_Finish)
                        {
                            col_Finish.OptionsColumn.ReadOnly = true;
                            col_Finish.OptionsColumn.AllowFocus = false;
                        }

                        if (gridView1.FocusedColumn != col_Mon)
                        {
                            col_Mon.OptionsColumn.ReadOnly = true;
                            col_Mon.OptionsColumn.AllowFocus = false;
                        }

                        if (gridView1.FocusedColumn != col_Tue)
                        {
                            col_Tue.OptionsColumn.ReadOnly = true;
                            col_Tue.OptionsColumn.AllowFocus = false;
                        }

                        if (gridView1.FocusedColumn != col_Wed)
                        {
                            col_Wed.OptionsColumn.ReadOnly = true;
                            col_Wed.OptionsColumn.AllowFocus = false;
                        }

                        if (gridView1.FocusedColumn != col_Thu)
                        {
                            col_Thu.OptionsColumn.ReadOnly = true;
                            col_Thu.OptionsColumn.AllowFocus = false;
                        }

                        if (gridView1.FocusedColumn != col_Fri)
                        {
                            col_Fri.OptionsColumn.ReadOnly = true;
                            col_Fri.OptionsColumn.AllowFocus = false;
                        }

                        if (gridView1.FocusedColumn != col_Sat)
                        {
                            col_Sat.OptionsColumn.ReadOnly = true;
                            col_Sat.OptionsColumn.AllowFocus = false;
                        }

                        if (gridView1.FocusedColumn != col_Sun)
                        {
                            col_Sun.OptionsColumn.ReadOnly = true;
                            col_Sun.OptionsColumn.AllowFocus = false;
                        }
                        
                        col_Rate.OptionsColumn.ReadOnly = true;
                        col_Rate.OptionsColumn.AllowFocus = false;
                        col_RateAmount.OptionsColumn.ReadOnly = true;
                        col_RateAmount.OptionsColumn.AllowFocus = false;
                        col_Pass.OptionsColumn.ReadOnly = true;
                        col_Pass.OptionsColumn.AllowFocus = false;
                    }
                }
            }
        }

        /// <summary>
        /// Reacts to any edit in the grid, but acts on the focused row (FocusedRowHandle), not on
        /// e.RowHandle. It marks the row passed, refreshes unit totals, and recomputes the rate
        /// amount after the WIP code changes.
        /// </summary>
        private void gridView1_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            // Edits to Pass itself skip all of the handler's work, including the auto-pass step
            // below.
            if (e.Column == col_Pass)
            {
                return;
            }
            else
            {
                // With PassAllTimeSheet "Yes", an edit sets Pass to true when it is null (DBNull),
                // or when it is false and boolEdit is false; a false Pass is kept while boolEdit
                // is true.
                if (RelateSettings.PassAllTimeSheet == "Yes")
                {
                    if (gridView1.GetRowCellValue(gridView1.FocusedRowHandle, col_Pass) == DBNull.Value)
                        gridView1.SetRowCellValue(gridView1.FocusedRowHandle, col_Pass, true);
                    else if (Convert.ToBoolean(gridView1.GetRowCellValue(gridView1.FocusedRowHandle, col_Pass)) == false && boolEdit == false)
                        gridView1.SetRowCellValue(gridView1.FocusedRowHandle, col_Pass, true);
                }

                // Columns at absolute positions 13 to 19, seven in all, trigger a totals refresh;
                // these positions follow the order of the view's column collection, so inserting
                // or moving a column there changes which edits count.
                if (e.Column.AbsoluteIndex > 12 && e.Column.AbsoluteIndex < 20)
                {
                    setTotalUnits();
                }

                if (e.Column == col_Client)
                    setTotalUnits();

                if (e.Column == col_WIPDr)
                {
                    // The chained assignment stores the client ID looked up by code in
                    // ActiveRowObj.ClientID and also keeps it locally for the rate calculation.
                    int intClientID = ActiveRowObj.ClientID = RelateFunctions.GetID("Client", "Code", gridView1.GetRowCellValue(gridView1.FocusedRowHandle, col_Client).ToString());
                    int intWIPID = RelateFunctions.GetID("WIPAnalysis", "Code", gridView1.GetRowCellValue(gridView1.FocusedRowHandle, col_WIPDr).ToString());

                    // The rate amount is recomputed only when a rate is chosen, that is, when the
                    // Rate cell does not read "0".
                    if (gridView1.GetRowCellValue(gridView1.FocusedRowHandle, col_Rate).ToString() != "0")
                    {
                        // The row's own rate number, not the one an earlier row left in ActiveRowObj.
                        int intRateID;
                        // If the Rate text does not parse as an integer, RateID keeps the value it
                        // already had.
                        if (int.TryParse(GetCellValue(gridView1.FocusedRowHandle, col_Rate), out intRateID)) ActiveRowObj.RateID = intRateID;
                        double dblRateAmount = 0;
                        // The base amount comes from ActiveRowObj and is then adjusted by client,
                        // WIP code and ActiveRowObj.JobID; the job ID is not refreshed from the
                        // row here, so it is whatever ActiveRowObj already holds.
                        dblRateAmount = ActiveRowObj.GetRateAmout(false);

                        double dblRateAmt = ActiveRowObj.CalculateRateAmount(intClientID, intWIPID, ActiveRowObj.JobID, dblRateAmount);
                          gridView1.SetRowCellValue(gridView1.FocusedRowHandle, col_RateAmount, dblRateAmt);

                        // The total amount is recalculated only when the row has units; with zero
                        // units only RateAmount is written.
                        if (getTotalUnits(gridView1.FocusedRowHandle) != 0)
                        {
                            CalculateTotalAnount(gridView1.FocusedRowHandle);
                        }

                    }
                }
            }
        }
        
        /// <summary>
        /// Sets NoAction so the grid shows no error message when a cell's value fails validation.
        /// </summary>
        private void gridView1_InvalidValueException(object sender, DevExpress.XtraEditors.Controls.InvalidValueExceptionEventArgs e)
        {
            e.ExceptionMode = DevExpress.XtraEditors.Controls.ExceptionMode.NoAction;
        }

        /// <summary>
        /// Sets focus and selection appearance from the grid's state. With an empty grid, or a
        /// focused row that has a blank ID, it uses plain window colours with no focus rectangle,
        /// attaches the editors and opens an editor. A row with an ID gets a highlighted look
        /// instead. Any exception is ignored.
        /// </summary>
        private void SetFocusStyle()
        {
            try
            {
                // An empty grid is styled like an editable row, and the method returns before the
                // row check below.
                if (IsEmptyGrid())
                {

                    gridView1.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
                    gridView1.Appearance.FocusedCell.BackColor = System.Drawing.SystemColors.Window;
                    gridView1.Appearance.FocusedCell.ForeColor = System.Drawing.SystemColors.WindowText;
                    gridView1.Appearance.SelectedRow.BackColor = System.Drawing.SystemColors.Window;
                    gridView1.Appearance.SelectedRow.ForeColor = System.Drawing.SystemColors.WindowText;
                    gridView1.OptionsSelection.EnableAppearanceFocusedRow = false;
                    gridView1.OptionsSelection.EnableAppearanceHideSelection = false;

                    // This branch reattaches editors for Job, WIPDr, Activity, Rate, Pass, Start
                    // and Finish, but not for Date and Client as the editable-row branch does.
                    col_Job.ColumnEdit = txt_grdJob;
                    col_WIPDr.ColumnEdit = txt_grdWIPDr;
                    col_Activity.ColumnEdit = txt_grdActivity;
                    col_Rate.ColumnEdit = cmb_grdRateID;
                    col_Pass.ColumnEdit = chk_grdPassed;
                    col_Start.ColumnEdit = txt_Start;
                    col_Finish.ColumnEdit = txt_Finish;

                    // If focus sits on a read-only column it is moved to Client. Because the next
                    // test skips Client, no editor is opened after that move.
                    if (gridView1.FocusedColumn != null)
                    {
                        if (gridView1.FocusedColumn.ReadOnly)
                        {
                            gridView1.FocusedColumn = col_Client;
                        }

                        if (gridView1.FocusedColumn != col_Client)
                        {
                            if (!gridView1.FocusedColumn.ReadOnly)
                            {
                                try
                                {
                                    gridView1.ShowEditor();
                                    // If showing or focusing the editor fails, for instance when
                                    // no editor becomes active, the error is ignored and focus
                                    // stays on the cell.
                                    gridView1.ActiveEditor.Focus();
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                    return;
                }

                // A focused row with an ID gets HotTrack colours with a cell focus rectangle, so
                // locked rows read as selected rather than open for editing.
                if (IsRowReadOnly())
                {
                    gridView1.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.CellFocus;
                    gridView1.Appearance.FocusedCell.BackColor = System.Drawing.SystemColors.HotTrack;
                    gridView1.Appearance.FocusedCell.ForeColor = System.Drawing.SystemColors.HighlightText;
                    gridView1.Appearance.FocusedRow.BackColor = System.Drawing.SystemColors.HotTrack;
                    gridView1.Appearance.FocusedRow.ForeColor = System.Drawing.SystemColors.HighlightText;
                    gridView1.Appearance.SelectedRow.BackColor = System.Drawing.SystemColors.HotTrack;
                    gridView1.Appearance.SelectedRow.ForeColor = System.Drawing.SystemColors.HighlightText;
                    gridView1.OptionsSelection.EnableAppearanceFocusedRow = true;
                    gridView1.OptionsSelection.EnableAppearanceHideSelection = true;

                    // Only the Pass editor is reattached for a locked row, and no editor is
                    // opened.
                    col_Pass.ColumnEdit = chk_grdPassed;
                }
                else
                {
                    // A row with a blank ID gets the same plain look as an empty grid, and
                    // additionally reattaches the Date and Client editors.
                    gridView1.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
                    gridView1.Appearance.FocusedCell.BackColor = System.Drawing.SystemColors.Window;
                    gridView1.Appearance.FocusedCell.ForeColor = System.Drawing.SystemColors.WindowText;
                    gridView1.Appearance.SelectedRow.BackColor = System.Drawing.SystemColors.Window;
                    gridView1.Appearance.SelectedRow.ForeColor = System.Drawing.SystemColors.WindowText;
                    gridView1.OptionsSelection.EnableAppearanceFocusedRow = false;
                    gridView1.OptionsSelection.EnableAppearanceHideSelection = false;

                    col_Date.ColumnEdit = txt_gridDate;
                    col_Client.ColumnEdit = txt_grdClient;
                    col_Job.ColumnEdit = txt_grdJob;
                    col_WIPDr.ColumnEdit = txt_grdWIPDr;
                    col_Activity.ColumnEdit = txt_grdActivity;
                    col_Rate.ColumnEdit = cmb_grdRateID;
                    col_Pass.ColumnEdit = chk_grdPassed;
                    col_Start.ColumnEdit = txt_Start;
                    col_Finish.ColumnEdit = txt_Finish;

                    if (gridView1.FocusedColumn != null)
                    {
                        if (gridView1.FocusedColumn.ReadOnly)
                        {
                            gridView1.FocusedColumn = col_Client;
                        }

                        if (gridView1.FocusedColumn != col_Client)
                        {
                            if (!gridView1.FocusedColumn.ReadOnly)
                            {
                                    try
                                    {
                                        gridView1.ShowEditor();
                                        gridView1.ActiveEditor.Focus();
                                    }
                                    catch
                                    {
                                    }
                            }
                        }
                    }
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// Returns true when every row has blank Date, Client, Job, WIPDr and Units; a row with
        /// only Narration filled still counts as blank. With no rows the loop does not run and the
        /// result is true.
        /// </summary>
        private bool IsEmptyGrid()
        {
            for (int intLoop = 0; intLoop <= gridView1.RowCount - 1; intLoop++)
            {
                if (GetCellValue(intLoop, col_Date) == "" && GetCellValue(intLoop, col_Client) == ""
                    && GetCellValue(intLoop, col_Job) == "" && GetCellValue(intLoop, col_WIPDr) == "" && GetCellValue(intLoop, col_Units) == "")
                {
                }
                else
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Reports the focused row as locked when its ID cell is not blank; an unsaved row has a
        /// blank ID and so reports false.
        /// </summary>
        private bool IsRowReadOnly()
        {
            if (GetCellValue(gridView1.FocusedRowHandle, col_ID) == "")
                return false;

            return true;
        }
        
        /// <summary>
        /// Runs when focus enters the grid control: focuses the grid, turns off KeyPreview in
        /// "Edit" mode, and styles focus only if the grid is still not focused.
        /// </summary>
        private void grd_TimeSheet_Enter(object sender, EventArgs e)
        {
            grd_TimeSheet.Focus();
            
            // With KeyPreview false the form no longer sees key events before the grid, so
            // form-level key handling stops while editing.
            if (strAddEditMode == "Edit")
                KeyPreview = false;
                    
            // SetFocusStyle is called only when the Focus call above did not leave the grid
            // focused.
            if (!grd_TimeSheet.IsFocused)
            {
                SetFocusStyle();
            }
           this.TopMost = false;
        }

        /// <summary>
        /// Selects the batch entry after the highest batch already stored for this staff member in
        /// the year of dtPracticeStartDate. The text it builds must match an entry in cmb_BatchName
        /// for the selection step to work.
        /// </summary>
        private void SetMaxBatchNumber()
        {
            objAccUnitData.Connection = RelateVariables.Conn;
            int intBatch = objAccUnitData.GetMaxBatch(intStaffID, dtPracticeStartDate.Year);

            string strBatchName = "";

            // No stored batch selects the first entry.
            if (intBatch == 0)
                cmb_BatchName.SelectedIndex = 0;
            else
            {
                string strBatch = intBatch.ToString();
                // Pads to width two with a space, for example 7 becomes " 7" and 12 stays "12", so
                // the built text matches the spacing of the list entries.
                strBatch = strBatch.PadLeft(2, ' ');

                if (RelateSettings.BatchPeriod == "Week")
                {
                    // The year comes from GetMaxYear, not from dtPracticeStartDate, giving text
                    // such as the stored year followed by "/Week No.  7".
                    strBatchName = objAccUnitData.GetMaxYear(intStaffID).ToString() + "/" + RelateSettings.BatchPeriod + " No. " + strBatch;
        
                    cmb_BatchName.Text = strBatchName;

                    // After the text is set, the index now selected is read and moved one entry
                    // forward, so batch 7 selects the entry for batch 8; on the last entry the
                    // selection stays put.
                    int intIndexNumber = cmb_BatchName.SelectedIndex;

                    if (cmb_BatchName.Items.Count != cmb_BatchName.SelectedIndex + 1)
                        cmb_BatchName.SelectedIndex = intIndexNumber + 1;
                }
                // The period checks are separate ifs rather than else-ifs, but only one can match;
                // any other BatchPeriod value leaves the combo unchanged.
                if (RelateSettings.BatchPeriod == "Fortnight")
                {
                    strBatchName = objAccUnitData.GetMaxYear(intStaffID).ToString() + "/" + RelateSettings.BatchPeriod + " No. " + strBatch;

                    cmb_BatchName.Text = strBatchName;

                    int intIndexNumber = cmb_BatchName.SelectedIndex;

                    if (cmb_BatchName.Items.Count != cmb_BatchName.SelectedIndex + 1)
                        cmb_BatchName.SelectedIndex = intIndexNumber + 1;
                }

                if (RelateSettings.BatchPeriod == "Month")
                {
                    // Month batches use the month name for intBatch instead of a padded number, so
                    // strBatch is not used in this branch.
                    strBatchName = objAccUnitData.GetMaxYear(intStaffID).ToString() + "/" + RelateFunctions.GetMonthName(intBatch);
                    cmb_BatchName.Text = strBatchName;
                    int intIndexNumber = cmb_BatchName.SelectedIndex;
                    if (cmb_BatchName.Items.Count != cmb_BatchName.SelectedIndex + 1)
                        cmb_BatchName.SelectedIndex = intIndexNumber + 1;
                }
                if (RelateSettings.BatchPeriod == "Daily")
                {
                    // Daily batches use the fixed label "/Day No. " rather than the BatchPeriod
                    // text.
                    strBatchName = objAccUnitData.GetMaxYear(intStaffID).ToString() + "/Day No. " + strBatch;
                    cmb_BatchName.Text = strBatchName;

                    int intIndexNumber = cmb_BatchName.SelectedIndex;

                    if (cmb_BatchName.Items.Count != cmb_BatchName.SelectedIndex + 1)
                        cmb_BatchName.SelectedIndex = intIndexNumber + 1;
                }
            }
        }
    }
}
