/*
 * Edits one saved line of the form's time sheet grid and writes the change to the database through
 * the form's shared objAccUnitData object. The method reads the focused row and checks rights and
 * dates. It then shows one of two edit dialogs, and either rewrites a single record in place or
 * deletes a week line's records and inserts one new record per day with units. After a successful
 * save it copies the dialog's values back into the grid row. It shares state with the rest of the
 * partial class: the week labels, batch combos, staff and batch fields, edit flags and the running
 * unit totals.
 */
using System;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using System.Data.SqlClient;
using RelateControls;
using Relate.Collection;
using VelroZo;

namespace NorbeLor
{
	public partial class frm_NewTimeSheetDlg : NorbeLor.frm_Master
    {
        #region Time Sheet
        /// <summary>
        /// Opens the edit dialog for the focused grid row and saves the result. A row whose ID is
        /// -1 stands for one line spread over a week, backed by several WIP records. Any other ID
        /// is one WIP record. Edit rights, locked periods and the current-year rule are checked
        /// before any dialog opens. For a single record, a record lock is also taken before the
        /// dialog opens.
        /// </summary>
        private void EditTimeSheetData()
        {
            // intClientID starts at 0 and is only read after a dialog returns OK, when it is
            // filled from that dialog's client combo.
            int intRow = 0;
            int intClientID = 0;

            // The handle is taken once, so every later read and write goes to this row, even if
            // focus moves while a dialog is open.
            intRow = this.gridView1.FocusedRowHandle;
            // These flags are set before any check, so they stay set even when a check below
            // returns early.
            boolEdit = true;

            // A negative handle means no data row is focused, so there is nothing to edit.
            if (intRow < 0) return;
            // boolControlChanged is set to false again only after a save succeeds. Any early
            // return below, whether a failed check, a cancel or a failed save, leaves it true.
            boolControlChanged = true;
            // A row with an empty ID has never been saved, and this method leaves it alone.
            if (GetCellValue(intRow, col_ID) != "")
            {
                //Code Added for setting time sheets editable before and after passing 
                if (GetCellValue(intRow, col_Pass) == "True")
                {
                    // The right that is needed depends on the row's Pass text. "True" needs the
                    // after-passing right. Any other text, including an empty cell, needs the
                    // before-passing right. Both calls pass the same prefix and the same
                    // "AccessRights" argument and differ only in the right's name.
                    if (!RelateFunctions.GetAccessRight(strTablePrefix, "AccessRights", "Edit Time Sheets After Passing"))
                    {
                        RelateMessage.MsgInformation("You do not have sufficient rights to edit this Time Sheet");
                        return;
                    }
                }
                else
                {
                    // A row that has not been passed reaches this check, so a user with only the
                    // after-passing right still cannot edit it.
                    if (!RelateFunctions.GetAccessRight(strTablePrefix, "AccessRights", "Edit Time Sheets Before Passing"))
                    {
                        RelateMessage.MsgInformation("You do not have sufficient rights to edit this Time Sheet");
                        return;
                    }
                }
            

                // gridCol is only assigned on the single-record path. There it tracks the day
                // column that holds the record's units, first before the edit and then after it.
                GridColumn gridCol;

                // -1 marks a week line. Its real record IDs are kept as a comma-separated list in
                // col_MultyID.
                if (Convert.ToInt32(GetCellValue(intRow, col_ID)) == -1)
                {
                     // Convert.ToDateTime parses the label text with the current culture. The same
                     // two values go to the dialog, and the start date is the base from which each
                     // inserted day is dated.
                     dtBatchStartDate = Convert.ToDateTime(lbl_WeekStart.Text);
                     dtBatchEndDate   = Convert.ToDateTime(lbl_WeekEnd.Text);
                    // For a week line, only the week start date is tested against locked periods
                    // and the current year, not the other six days.
                    if (RelateFunctions.IsDateinLockedPeriod(dtBatchStartDate))
                    {
                        RelateMessage.MsgInformation("You cannot edit a Time Sheet found in a Lock Period");
                        return;
                    }


                    // The lock test comes first, so a week that is both locked and in a past year
                    // shows the lock message, not the year message.
                    if (!IsCurrentYearDate(dtBatchStartDate))
                    {
                        RelateMessage.MsgInformation("You cannot make changes to the Last Year Timesheet");
                        return;
                    }

                    // The list is read from the grid cell as text, for example "12,15,19".
                    string strMultyIntRows = GetCellValue(intRow, col_MultyID).ToString();

                    // A week line with no stored IDs has nothing to load, so the method stops
                    // here.
                    if (strMultyIntRows == "")
                        return;

                    // Only the first ID is passed to the dialog. For example, "12,15,19" opens
                    // record 12. The grid row itself supplies the per-day units for all seven
                    // days.
                    if (strMultyIntRows.IndexOf(",") > 0)
                        strMultyIntRows = strMultyIntRows.Substring(0, strMultyIntRows.IndexOf(","));

                    // When the list holds no comma, the whole text is the ID. For example, "27"
                    // opens record 27.
                    int intSingleLineID = Convert.ToInt32(strMultyIntRows);

                    // Convert.ToDateTime(null) gives DateTime.MinValue, which this code uses to
                    // mean "no date". The transaction date is not taken from the row for a week
                    // line.
                    DateTime dtSingleLineTranDate = Convert.ToDateTime(null);
                    // Each of these locals keeps its default when its grid cell holds DBNull. An
                    // empty day cell therefore reaches the dialog as 0 units, and an empty text
                    // cell as an empty string.
                    string strClient = "";
                    string strJob = "";
                    string strCost = "";
                    string strWIP = "";
                    string strActivity = "";
                    double dblMon = 0;
                    double dblTue = 0;
                    double dblWed = 0;
                    double dblThu = 0;
                    double dblFri = 0;
                    double dblSat = 0;
                    double dblSun = 0;
                    int intRateId = 0;
                    double dblRateAmount = 0;
                    double dblAmount = 0;
                    double dblNetAmount = 0;
                    bool boolSinglePassed = false;
                    string strSingleNarration = "";

                    // The code cells are read as their text. The dialog receives them as shown in
                    // the grid, not as IDs.
                    if (!(gridView1.GetRowCellValue(intRow, col_Client) == System.DBNull.Value))
                        strClient = gridView1.GetRowCellValue(intRow, col_Client).ToString();
                    if (!(gridView1.GetRowCellValue(intRow, col_Job) == System.DBNull.Value))
                        strJob = gridView1.GetRowCellValue(intRow, col_Job).ToString();
                    if (!(gridView1.GetRowCellValue(intRow, col_Cost) == System.DBNull.Value))
                        strCost = gridView1.GetRowCellValue(intRow, col_Cost).ToString();
                    if (!(gridView1.GetRowCellValue(intRow, col_WIPDr) == System.DBNull.Value))
                        strWIP = gridView1.GetRowCellValue(intRow, col_WIPDr).ToString();
                    if (!(gridView1.GetRowCellValue(intRow, col_Activity) == System.DBNull.Value))
                        strActivity = gridView1.GetRowCellValue(intRow, col_Activity).ToString();
                    // The seven day cells are read one by one, Monday to Sunday. They are what the
                    // dialog shows and edits, while only the first record ID goes along with them.
                    if (!(gridView1.GetRowCellValue(intRow, col_Mon) == System.DBNull.Value))
                        dblMon = Convert.ToDouble(gridView1.GetRowCellValue(intRow, col_Mon));
                    if (!(gridView1.GetRowCellValue(intRow, col_Tue) == System.DBNull.Value))
                        dblTue = Convert.ToDouble(gridView1.GetRowCellValue(intRow, col_Tue));
                    if (!(gridView1.GetRowCellValue(intRow, col_Wed) == System.DBNull.Value))
                        dblWed = Convert.ToDouble(gridView1.GetRowCellValue(intRow, col_Wed));
                    if (!(gridView1.GetRowCellValue(intRow, col_Thu) == System.DBNull.Value))
                        dblThu = Convert.ToDouble(gridView1.GetRowCellValue(intRow, col_Thu));
                    if (!(gridView1.GetRowCellValue(intRow, col_Fri) == System.DBNull.Value))
                        dblFri = Convert.ToDouble(gridView1.GetRowCellValue(intRow, col_Fri));
                    if (!(gridView1.GetRowCellValue(intRow, col_Sat) == System.DBNull.Value))
                        dblSat = Convert.ToDouble(gridView1.GetRowCellValue(intRow, col_Sat));
                    if (!(gridView1.GetRowCellValue(intRow, col_Sun) == System.DBNull.Value))
                        dblSun = Convert.ToDouble(gridView1.GetRowCellValue(intRow, col_Sun));
                    // col_Rate holds a rate ID, with 0 for no rate, which matches what is written
                    // back after the save.
                    if (!(gridView1.GetRowCellValue(intRow, col_Rate) == System.DBNull.Value))
                        intRateId = Convert.ToInt32(gridView1.GetRowCellValue(intRow, col_Rate));
                    if (!(gridView1.GetRowCellValue(intRow, col_RateAmount) == System.DBNull.Value))
                        dblRateAmount = Convert.ToDouble(gridView1.GetRowCellValue(intRow, col_RateAmount));
                    if (!(gridView1.GetRowCellValue(intRow, col_Amount) == System.DBNull.Value))
                        dblAmount = Convert.ToDouble(gridView1.GetRowCellValue(intRow, col_Amount));
                    if (!(gridView1.GetRowCellValue(intRow, col_NetAmount) == System.DBNull.Value))
                        dblNetAmount = Convert.ToDouble(gridView1.GetRowCellValue(intRow, col_NetAmount));
                    // The Pass cell is read here as a bool for the dialog, while the rights check
                    // above compared its text with "True".
                    if (!(gridView1.GetRowCellValue(intRow, col_Pass) == System.DBNull.Value))
                        boolSinglePassed = Convert.ToBoolean(gridView1.GetRowCellValue(intRow, col_Pass));
                    if (!(gridView1.GetRowCellValue(intRow, col_Narration) == System.DBNull.Value))
                        strSingleNarration = gridView1.GetRowCellValue(intRow, col_Narration).ToString();

                    // The argument order must match the constructor of
                    // frm_SingleLineTimeSheetEditDlg: ID, date, five code texts, seven day units,
                    // rate ID, rate amount, amount, net amount, passed flag, narration, batch
                    // name, week start and end, two zeros, boolReadonly and StartFinishTime.
                    frm_SingleLineTimeSheetEditDlg singleLine = new frm_SingleLineTimeSheetEditDlg(intSingleLineID,
                                    dtSingleLineTranDate,
                                    strClient,
                                    strJob,
                                    strCost,
                                    strWIP,
                                    strActivity,
                                    dblMon,
                                    dblTue,
                                    dblWed,
                                    dblThu,
                                    dblFri,
                                    dblSat,
                                    dblSun,
                                    intRateId,
                                    dblRateAmount,
                                    dblAmount,
                                    dblNetAmount,
                                    boolSinglePassed,
                                    strSingleNarration,
                                    lbl_BatchName.Text,
                                    dtBatchStartDate,
                                    dtBatchEndDate,
                                    0,
                                    0,
                                    boolReadonly,
                                    StartFinishTime);

                    // The full ID list is put on objAccUnitData before the dialog is shown, so the
                    // list is available while the dialog is open.
                    objAccUnitData.strMultyLineID = GetCellValue(intRow, col_MultyID).ToString();

                    // Only OK leads to a save. Any other result skips the whole save block and
                    // leaves both the grid row and the stored records as they were.
                    if (singleLine.ShowDialog(this) == DialogResult.OK)
                    {

                        //Delete all time sheets if it has been committed before
                        if (Convert.ToInt32(GetCellValue(intRow, col_ID)) == -1)
                        {
                            // With "12,15,19", records 12, 15 and 19 are deleted first. A fresh
                            // record is then inserted for each day with units, so the row's record
                            // IDs change on every saved edit.
                            string strIntRows = GetCellValue(intRow, col_MultyID).ToString();
                            // A new SqlConnection is set as BrowseConnection before the deletes.
                            // Each day block sets another one before its insert.
                            objAccUnitData.BrowseConnection = new SqlConnection(RelateVariables.ConnectionString);
                            // The stored list never ends with a comma, because the trailing comma
                            // is removed before it is written back to the grid. So each piece here
                            // parses as an ID.
                            string[] stafMulti = strIntRows.Split(new Char[] { ',' });
                            // The IDs are deleted in list order, from left to right, so a failure
                            // on the second ID leaves the first one already deleted.
                            for (int i = 0; i < stafMulti.Length; i++)
                            {
                                // If one delete fails, the method returns at that point. Records
                                // deleted earlier in this loop stay deleted, and no new records
                                // are inserted.
                                if (!objAccUnitData.DeleteData(Convert.ToInt32(stafMulti[i])))
                                {
                                    RelateMessage.ShowException("Deleting Single Line Time Sheet", objAccUnitData.ErrorMsg);
                                    // boolDeletePressed is cleared before the early return, so the
                                    // failed delete does not leave it set.
                                    boolDeletePressed = false;
                                    return;
                                }
                            }
                        }

                        //Edit the New Entry
                        string strIntRows1 = "";



                        // Codes and IDs are worked out once from the dialog's combos and reused
                        // for every day below. Only the units and the date change from day to day.
                        intClientID = RelateFunctions.GetCodeDescID("Client", "Code", "Name", singleLine.cmb_Client.Text.ToString());

                        // The job combo's text is reduced to a code. GetJobID then resolves that
                        // code together with the client ID taken from the client combo on the line
                        // above.
                        string strJobCode = RelateFunctions.GetCodeFromCodeDescCombo(singleLine.cmb_Job.Text.Trim());

                        // A job is looked up by its code within the chosen client, so the same job
                        // code under another client gives a different ID.
                        int jobID = RelateFunctions.GetJobID(intClientID, "Code", strJobCode);

                        // The text that GetString returns for this job ID is what the Job grid
                        // column receives after the save, rather than the combo's own text.
                        string strJobDescription = RelateFunctions.GetString("Job", "Code", jobID);

                        // Cost centre, WIP analysis and activity are kept as codes at this point.
                        // Each day block turns them into IDs with GetID, so the same code gives
                        // the same ID on every day.
                        string strCostcentre = RelateFunctions.GetCodeFromCodeDescCombo(singleLine.cmb_Cost.Text.ToString());

                        string strWIPAnalysis = RelateFunctions.GetCodeFromCodeDescCombo(singleLine.cmb_WIP.Text.ToString());

                        // Activity is trimmed before the code is taken, like the job. The cost and
                        // WIP combo texts are passed untrimmed.
                        string strActivity1 = RelateFunctions.GetCodeFromCodeDescCombo(singleLine.cmb_Activity.Text.Trim());


                        // A day with zero units creates no record. Days with units get one record
                        // each, dated from the week start by offset: Mon +0, Tue +1, up to Sun +6.
                        // For example, units only on Tue and Thu give two records, dated start+1
                        // and start+3.
                        if (Convert.ToDouble(singleLine.txt_UnitsMon.dblValue) != 0)
                        {
                            // Each day block fills the same shared objAccUnitData object before
                            // its insert. The blocks differ only in which unit box they read and
                            // how many days they add to the week start. A change to one block's
                            // fields has to be repeated in the other six to keep the seven records
                            // alike.
                            intClientID = RelateFunctions.GetCodeDescID("Client", "Code", "Name", singleLine.cmb_Client.Text.ToString());
                            // Staff, post date, batch date, dblAccUnits and batch name come from
                            // the form's own controls and fields, so every record of the week line
                            // shares them.
                            objAccUnitData.StaffID = intStaffID;
                            objAccUnitData.PostDate = cmb_DatePosted.Date;
                            objAccUnitData.BatchDate = cmb_BatchDate.Date;
                            objAccUnitData.AccUnits = dblAccUnits;
                            objAccUnitData.BatchNo = cmb_BatchName.Text.Trim();
                            objAccUnitData.BatchID = GetBatchNumber(cmb_BatchName.Text.Trim());
                            objAccUnitData.RefNo = txt_RefNo.Text.Trim();

                            // Monday's record is dated on the week start itself, with no days
                            // added.
                            objAccUnitData.TranDate = dtBatchStartDate;
                            objAccUnitData.ClientID = intClientID;
                            objAccUnitData.JobID = jobID;

                            objAccUnitData.CostID = Convert.ToInt32(RelateFunctions.GetID("CostCentre", "Code", strCostcentre));
                            // The debit analysis ID is set before IsWIPProductive is called with
                            // it, because the credit account chosen next depends on it.
                            objAccUnitData.WIPDrID = Convert.ToInt32(RelateFunctions.GetID("WIPAnalysis", "Code", strWIPAnalysis));
                            // Whether the debit WIP analysis is productive decides the credit
                            // control account: the productive or the non-productive setting.
                            if (objAccUnitData.IsWIPProductive(objAccUnitData.WIPDrID))
                            {
                                // Both control accounts are settings, so every record with the
                                // same debit analysis gets the same credit account.
                                objAccUnitData.WIPCrID = RelateSettings.ProdWIPControl;
                            }
                            else
                            {
                                objAccUnitData.WIPCrID = RelateSettings.NonProdWIPControl;
                            }

                            // The activity ID is looked up by code in the same way as the cost
                            // centre and WIP analysis.
                            objAccUnitData.ActivityID = Convert.ToInt32(RelateFunctions.GetID("Activity", "Code", strActivity1));

                            objAccUnitData.Units = Convert.ToDouble(singleLine.txt_UnitsMon.dblValue.ToString());
                            // Units keeps the hours as entered. CostUnits is those hours converted
                            // with the configured time unit type.
                            objAccUnitData.CostUnits = RelateFunctions.GetTimeUnits(RelateSettings.TimeUnitType, Convert.ToDouble(singleLine.txt_UnitsMon.Value.ToString()));

                            // GetRateComboID reads the same combo on every day, so all records of
                            // the week line get the same rate ID and the same rate rule.
                            objAccUnitData.RateID = singleLine.GetRateComboID(singleLine.cmb_Rate);

                            // A RateID of 0 means no rate was chosen from the combo. In that case
                            // the amount typed in the rate box is used.
                            if (objAccUnitData.RateID != 0)
                                objAccUnitData.Rate = objAccUnitData.GetRateAmout(false);
                            else
                                objAccUnitData.Rate = Convert.ToDouble(singleLine.txt_RateAmount.dblValue.ToString());
                            // RateHours starts at 0 and is replaced by the result of
                            // CalculateRateAmount, which receives the client, debit WIP and job
                            // IDs set above.
                            double RateHours = 0;
                            // The rate passed on here may be adjusted by client, WIP analysis and
                            // job. The result is what gets multiplied by the time units.
                            RateHours = objAccUnitData.CalculateRateAmount(objAccUnitData.ClientID, objAccUnitData.WIPDrID, objAccUnitData.JobID, objAccUnitData.Rate);


                            // Net amount is the adjusted rate times the converted units, rounded
                            // as currency. For example, an adjusted rate of 120 and 1.5 time units
                            // give 180.00. Gross is set equal to net for week-line records.
                            objAccUnitData.NetAmount = RoundOffCurrency(Convert.ToDouble(RateHours) * RelateFunctions.GetTimeUnits(RelateSettings.TimeUnitType, Convert.ToDouble(singleLine.txt_UnitsMon.dblValue.ToString())));
                            // Gross and net are set to the same rounded figure. For example, an
                            // adjusted rate of 80 and 2 time units give 160.00 for both.
                            objAccUnitData.GrossAmount = objAccUnitData.NetAmount;

                            // Passed is stored on the record as the text "Yes" or "No", while the
                            // grid's Pass cell later receives the check box's bool.
                            if (singleLine.chk_Passed.Checked)
                            {
                                objAccUnitData.Passed = "Yes";
                            }
                            else
                            {
                                objAccUnitData.Passed = "No";
                            }

                            // The narration is trimmed for the record, but the grid cell later
                            // receives the dialog text untrimmed.
                            objAccUnitData.Narration = singleLine.red_Narration.Text.Trim();

                            // Called after RateID and Rate are both set, since it is run on the
                            // filled-in record.
                            objAccUnitData.SetRateSource();


                            // LogonUser gets the same intStaffID as StaffID. A new SqlConnection
                            // is then built from RelateVariables.ConnectionString for this insert.
                            objAccUnitData.LogonUser = intStaffID;
                            objAccUnitData.BrowseConnection = new SqlConnection(RelateVariables.ConnectionString);
                            objAccUnitData.BatchID = GetBatchNumber(cmb_BatchName.Text.Trim());
                            // Batch ID and year prefix both come from the batch name in the combo.
                            // They are set again right before the insert.
                            objAccUnitData.YrPrefix = GetYear(cmb_BatchName.Text.Trim());

                            // If an insert fails, the method returns. Days inserted before this
                            // one stay saved, and the dialog is disposed here. The grid row is not
                            // refreshed.
                            if (!objAccUnitData.InsertData())
                            {
                                // The error message names the insert, and ErrorMsg on
                                // objAccUnitData carries the reason for the failure.
                                RelateMessage.ShowException("Inserting single line across multiple days Time Sheet", this.objAccUnitData.ErrorMsg);
                                singleLine.Dispose();
                                return;
                            }

                            // Each new record ID is appended with a trailing comma. The trailing
                            // comma is removed once all seven days are done.
                            strIntRows1 = strIntRows1 + objAccUnitData.ID.ToString() + ",";
                            // The row stays marked as a week line while records are being added.
                            // The ID may be narrowed to a single record ID further down.
                            gridView1.SetRowCellValue(intRow, col_ID, -1);

                            // The batch, staff and year of the last saved record are remembered on
                            // the form.
                            intBatchID = objAccUnitData.BatchID;
                            // After the first insert these form fields already hold the saved
                            // values, so later days read back the same staff ID through
                            // intStaffID.
                            intStaffID = objAccUnitData.StaffID;
                            intYrPrefix = objAccUnitData.YrPrefix;
                        }
                        // Tuesday repeats Monday's steps with txt_UnitsTue. A zero in that box
                        // skips the block, and no Tuesday record is made.
                        if (Convert.ToDouble(singleLine.txt_UnitsTue.dblValue) != 0)
                        {

                            // Every field is set again even though most values match Monday's, so
                            // this block does not depend on Monday having run.
                            intClientID = RelateFunctions.GetCodeDescID("Client", "Code", "Name", singleLine.cmb_Client.Text.ToString());
                            objAccUnitData.StaffID = intStaffID;
                            objAccUnitData.PostDate = cmb_DatePosted.Date;
                            objAccUnitData.BatchDate = cmb_BatchDate.Date;
                            objAccUnitData.AccUnits = dblAccUnits;
                            objAccUnitData.BatchNo = cmb_BatchName.Text.Trim();
                            objAccUnitData.BatchID = GetBatchNumber(cmb_BatchName.Text.Trim());
                            objAccUnitData.RefNo = txt_RefNo.Text.Trim();

                            // The offset is fixed, so the record is dated start plus one day,
                            // whatever weekday the week label holds.
                            objAccUnitData.TranDate = dtBatchStartDate.AddDays(1);
                            objAccUnitData.ClientID = intClientID;
                            objAccUnitData.JobID = jobID;

                            objAccUnitData.CostID = Convert.ToInt32(RelateFunctions.GetID("CostCentre", "Code", strCostcentre));
                            objAccUnitData.WIPDrID = Convert.ToInt32(RelateFunctions.GetID("WIPAnalysis", "Code", strWIPAnalysis));
                            if (objAccUnitData.IsWIPProductive(objAccUnitData.WIPDrID))
                            {
                                objAccUnitData.WIPCrID = RelateSettings.ProdWIPControl;
                            }
                            else
                            {
                                objAccUnitData.WIPCrID = RelateSettings.NonProdWIPControl;
                            }

                            objAccUnitData.ActivityID = Convert.ToInt32(RelateFunctions.GetID("Activity", "Code", strActivity1));

                            // Units and CostUnits both come from Tuesday's box. The rest of the
                            // record matches Monday's apart from the date and the amounts that
                            // follow from these units.
                            objAccUnitData.Units = Convert.ToDouble(singleLine.txt_UnitsTue.dblValue.ToString());

                            objAccUnitData.CostUnits = RelateFunctions.GetTimeUnits(RelateSettings.TimeUnitType, Convert.ToDouble(singleLine.txt_UnitsTue.Value.ToString()));

                            objAccUnitData.RateID = singleLine.GetRateComboID(singleLine.cmb_Rate);

                            if (objAccUnitData.RateID != 0)
                                objAccUnitData.Rate = objAccUnitData.GetRateAmout(false);
                            else
                                objAccUnitData.Rate = Convert.ToDouble(singleLine.txt_RateAmount.dblValue.ToString());
                            double RateHours = 0;
                            RateHours = objAccUnitData.CalculateRateAmount(objAccUnitData.ClientID, objAccUnitData.WIPDrID, objAccUnitData.JobID, objAccUnitData.Rate);


                            // Net amount uses Tuesday's units with the same adjusted rate. For
                            // example, a rate of 100 and 0.5 time units give 50.00.
                            objAccUnitData.NetAmount = RoundOffCurrency(Convert.ToDouble(RateHours) * RelateFunctions.GetTimeUnits(RelateSettings.TimeUnitType, Convert.ToDouble(singleLine.txt_UnitsTue.dblValue.ToString())));
                            objAccUnitData.GrossAmount = objAccUnitData.NetAmount;

                            if (singleLine.chk_Passed.Checked)
                            {
                                objAccUnitData.Passed = "Yes";
                            }
                            else
                            {
                                objAccUnitData.Passed = "No";
                            }

                            objAccUnitData.Narration = singleLine.red_Narration.Text.Trim();
                            objAccUnitData.SetRateSource();

                            objAccUnitData.LogonUser = intStaffID;
                            objAccUnitData.BrowseConnection = new SqlConnection(RelateVariables.ConnectionString);
                            objAccUnitData.BatchID = GetBatchNumber(cmb_BatchName.Text.Trim());
                            objAccUnitData.YrPrefix = GetYear(cmb_BatchName.Text.Trim());

                            // If the insert fails here, Monday's record stays saved if it was
                            // inserted, while the old week records were already deleted. The
                            // stored records then cover only the days inserted so far.
                            if (!objAccUnitData.InsertData())
                            {
                                RelateMessage.ShowException("Inserting single line across multiple days Time Sheet", this.objAccUnitData.ErrorMsg);
                                singleLine.Dispose();
                                return;
                            }

                            // The code reads objAccUnitData.ID after InsertData as the new
                            // record's ID. For example, Monday 41 and Tuesday 42 leave "41,42," at
                            // this point.
                            strIntRows1 = strIntRows1 + objAccUnitData.ID.ToString() + ",";
                            gridView1.SetRowCellValue(intRow, col_ID, -1);

                            // These form fields are overwritten by every day that is inserted, so
                            // after the last block they hold the values of the last day with
                            // units.
                            intBatchID = objAccUnitData.BatchID;
                            intStaffID = objAccUnitData.StaffID;
                            intYrPrefix = objAccUnitData.YrPrefix;
                        }
                        // Wednesday follows the same steps with txt_UnitsWed and is skipped when
                        // that box is zero.
                        if (Convert.ToDouble(singleLine.txt_UnitsWed.dblValue) != 0)
                        {
                            intClientID = RelateFunctions.GetCodeDescID("Client", "Code", "Name", singleLine.cmb_Client.Text.ToString());
                            objAccUnitData.StaffID = intStaffID;
                            objAccUnitData.PostDate = cmb_DatePosted.Date;
                            objAccUnitData.BatchDate = cmb_BatchDate.Date;
                            objAccUnitData.AccUnits = dblAccUnits;
                            objAccUnitData.BatchNo = cmb_BatchName.Text.Trim();
                            objAccUnitData.BatchID = GetBatchNumber(cmb_BatchName.Text.Trim());
                            objAccUnitData.RefNo = txt_RefNo.Text.Trim();

                            // Wednesday's record is dated start plus two days.
                            objAccUnitData.TranDate = dtBatchStartDate.AddDays(2);
                            objAccUnitData.ClientID = intClientID;
                            objAccUnitData.JobID = jobID;

                            objAccUnitData.CostID = Convert.ToInt32(RelateFunctions.GetID("CostCentre", "Code", strCostcentre));
                            objAccUnitData.WIPDrID = Convert.ToInt32(RelateFunctions.GetID("WIPAnalysis", "Code", strWIPAnalysis));
                            if (objAccUnitData.IsWIPProductive(objAccUnitData.WIPDrID))
                            {
                                objAccUnitData.WIPCrID = RelateSettings.ProdWIPControl;
                            }
                            else
                            {
                                objAccUnitData.WIPCrID = RelateSettings.NonProdWIPControl;
                            }

                            objAccUnitData.ActivityID = Convert.ToInt32(RelateFunctions.GetID("Activity", "Code", strActivity1));

                            // Units and CostUnits for Wednesday both come from txt_UnitsWed, in
                            // the same way as on the other days.
                            objAccUnitData.Units = Convert.ToDouble(singleLine.txt_UnitsWed.dblValue.ToString());
                            objAccUnitData.CostUnits = RelateFunctions.GetTimeUnits(RelateSettings.TimeUnitType, Convert.ToDouble(singleLine.txt_UnitsWed.Value.ToString()));

                            objAccUnitData.RateID = singleLine.GetRateComboID(singleLine.cmb_Rate);

                            if (objAccUnitData.RateID != 0)
                                objAccUnitData.Rate = objAccUnitData.GetRateAmout(false);
                            else
                                objAccUnitData.Rate = Convert.ToDouble(singleLine.txt_RateAmount.dblValue.ToString());

                            double RateHours = 0;
                            RateHours = objAccUnitData.CalculateRateAmount(objAccUnitData.ClientID, objAccUnitData.WIPDrID, objAccUnitData.JobID, objAccUnitData.Rate);


                            objAccUnitData.NetAmount = RoundOffCurrency(Convert.ToDouble(RateHours) * RelateFunctions.GetTimeUnits(RelateSettings.TimeUnitType, Convert.ToDouble(singleLine.txt_UnitsWed.dblValue.ToString())));
                            objAccUnitData.GrossAmount = objAccUnitData.NetAmount;

                            if (singleLine.chk_Passed.Checked)
                            {
                                objAccUnitData.Passed = "Yes";
                            }
                            else
                            {
                                objAccUnitData.Passed = "No";
                            }

                            objAccUnitData.Narration = singleLine.red_Narration.Text.Trim();
                            objAccUnitData.SetRateSource();

                            objAccUnitData.LogonUser = intStaffID;
                            objAccUnitData.BrowseConnection = new SqlConnection(RelateVariables.ConnectionString);
                            objAccUnitData.BatchID = GetBatchNumber(cmb_BatchName.Text.Trim());
                            objAccUnitData.YrPrefix = GetYear(cmb_BatchName.Text.Trim());

                            // A failed Wednesday insert ends the method with Monday's and
                            // Tuesday's records kept if they were inserted, and with the grid row
                            // not refreshed.
                            if (!objAccUnitData.InsertData())
                            {
                                RelateMessage.ShowException("Inserting single line across multiple days Time Sheet", this.objAccUnitData.ErrorMsg);
                                singleLine.Dispose();
                                return;
                            }

                            // With IDs 41, 42 and 43 on Monday to Wednesday, the list is now
                            // "41,42,43,".
                            strIntRows1 = strIntRows1 + objAccUnitData.ID.ToString() + ",";
                            gridView1.SetRowCellValue(intRow, col_ID, -1);

                            intBatchID = objAccUnitData.BatchID;
                            intStaffID = objAccUnitData.StaffID;
                            intYrPrefix = objAccUnitData.YrPrefix;
                        }
                        // Thursday follows the same steps with txt_UnitsThu and is skipped when
                        // that box is zero.
                        if (Convert.ToDouble(singleLine.txt_UnitsThu.dblValue) != 0)
                        {

                            intClientID = RelateFunctions.GetCodeDescID("Client", "Code", "Name", singleLine.cmb_Client.Text.ToString());
                            objAccUnitData.StaffID = intStaffID;
                            objAccUnitData.PostDate = cmb_DatePosted.Date;
                            objAccUnitData.BatchDate = cmb_BatchDate.Date;
                            objAccUnitData.AccUnits = dblAccUnits;
                            objAccUnitData.BatchNo = cmb_BatchName.Text.Trim();
                            objAccUnitData.BatchID = GetBatchNumber(cmb_BatchName.Text.Trim());
                            objAccUnitData.RefNo = txt_RefNo.Text.Trim();

                            // Thursday's record is dated start plus three days. With units only on
                            // Tue and Thu, this is the second record made.
                            objAccUnitData.TranDate = dtBatchStartDate.AddDays(3);
                            objAccUnitData.ClientID = intClientID;
                            objAccUnitData.JobID = jobID;

                            objAccUnitData.CostID = Convert.ToInt32(RelateFunctions.GetID("CostCentre", "Code", strCostcentre));
                            objAccUnitData.WIPDrID = Convert.ToInt32(RelateFunctions.GetID("WIPAnalysis", "Code", strWIPAnalysis));
                            if (objAccUnitData.IsWIPProductive(objAccUnitData.WIPDrID))
                            {
                                objAccUnitData.WIPCrID = RelateSettings.ProdWIPControl;
                            }
                            else
                            {
                                objAccUnitData.WIPCrID = RelateSettings.NonProdWIPControl;
                            }

                            objAccUnitData.ActivityID = Convert.ToInt32(RelateFunctions.GetID("Activity", "Code", strActivity1));

                            objAccUnitData.Units = Convert.ToDouble(singleLine.txt_UnitsThu.dblValue.ToString());
                            objAccUnitData.CostUnits = RelateFunctions.GetTimeUnits(RelateSettings.TimeUnitType, Convert.ToDouble(singleLine.txt_UnitsThu.Value.ToString()));

                            objAccUnitData.RateID = singleLine.GetRateComboID(singleLine.cmb_Rate);

                            if (objAccUnitData.RateID != 0)
                                objAccUnitData.Rate = objAccUnitData.GetRateAmout(false);
                            else
                                objAccUnitData.Rate = Convert.ToDouble(singleLine.txt_RateAmount.dblValue.ToString());

                            double RateHours = 0;
                            RateHours = objAccUnitData.CalculateRateAmount(objAccUnitData.ClientID, objAccUnitData.WIPDrID, objAccUnitData.JobID, objAccUnitData.Rate);


                            objAccUnitData.NetAmount = RoundOffCurrency(Convert.ToDouble(RateHours) * RelateFunctions.GetTimeUnits(RelateSettings.TimeUnitType, Convert.ToDouble(singleLine.txt_UnitsThu.dblValue.ToString())));
                            objAccUnitData.GrossAmount = objAccUnitData.NetAmount;

                            if (singleLine.chk_Passed.Checked)
                            {
                                objAccUnitData.Passed = "Yes";
                            }
                            else
                            {
                                objAccUnitData.Passed = "No";
                            }

                            objAccUnitData.Narration = singleLine.red_Narration.Text.Trim();
                            objAccUnitData.SetRateSource();


                            objAccUnitData.LogonUser = intStaffID;
                            objAccUnitData.BrowseConnection = new SqlConnection(RelateVariables.ConnectionString);
                            objAccUnitData.BatchID = GetBatchNumber(cmb_BatchName.Text.Trim());
                            objAccUnitData.YrPrefix = GetYear(cmb_BatchName.Text.Trim());

                            // On failure the dialog is disposed and the method returns, leaving
                            // boolControlChanged true.
                            if (!objAccUnitData.InsertData())
                            {
                                RelateMessage.ShowException("Inserting single line across multiple days Time Sheet", this.objAccUnitData.ErrorMsg);
                                singleLine.Dispose();
                                return;
                            }

                            // Each ID is appended in weekday order, so the list's order follows
                            // the days rather than the ID values.
                            strIntRows1 = strIntRows1 + objAccUnitData.ID.ToString() + ",";
                            gridView1.SetRowCellValue(intRow, col_ID, -1);

                            intBatchID = objAccUnitData.BatchID;
                            intStaffID = objAccUnitData.StaffID;
                            intYrPrefix = objAccUnitData.YrPrefix;
                        }

                        // Friday follows the same steps with txt_UnitsFri and is skipped when that
                        // box is zero.
                        if (Convert.ToDouble(singleLine.txt_UnitsFri.dblValue) != 0)
                        {

                            intClientID = RelateFunctions.GetCodeDescID("Client", "Code", "Name", singleLine.cmb_Client.Text.ToString());
                            objAccUnitData.StaffID = intStaffID;
                            objAccUnitData.PostDate = cmb_DatePosted.Date;
                            objAccUnitData.BatchDate = cmb_BatchDate.Date;
                            objAccUnitData.AccUnits = dblAccUnits;
                            objAccUnitData.BatchNo = cmb_BatchName.Text.Trim();
                            objAccUnitData.BatchID = GetBatchNumber(cmb_BatchName.Text.Trim());
                            objAccUnitData.RefNo = txt_RefNo.Text.Trim();

                            // Friday's record is dated start plus four days.
                            objAccUnitData.TranDate = dtBatchStartDate.AddDays(4);
                            objAccUnitData.ClientID = intClientID;
                            objAccUnitData.JobID = jobID;

                            objAccUnitData.CostID = Convert.ToInt32(RelateFunctions.GetID("CostCentre", "Code", strCostcentre));
                            objAccUnitData.WIPDrID = Convert.ToInt32(RelateFunctions.GetID("WIPAnalysis", "Code", strWIPAnalysis));
                            if (objAccUnitData.IsWIPProductive(objAccUnitData.WIPDrID))
                            {
                                objAccUnitData.WIPCrID = RelateSettings.ProdWIPControl;
                            }
                            else
                            {
                                objAccUnitData.WIPCrID = RelateSettings.NonProdWIPControl;
                            }

                            objAccUnitData.ActivityID = Convert.ToInt32(RelateFunctions.GetID("Activity", "Code", strActivity1));

                            objAccUnitData.Units = Convert.ToDouble(singleLine.txt_UnitsFri.dblValue.ToString());
                            objAccUnitData.CostUnits = RelateFunctions.GetTimeUnits(RelateSettings.TimeUnitType, Convert.ToDouble(singleLine.txt_UnitsFri.Value.ToString()));

                            objAccUnitData.RateID = singleLine.GetRateComboID(singleLine.cmb_Rate);

                            if (objAccUnitData.RateID != 0)
                                objAccUnitData.Rate = objAccUnitData.GetRateAmout(false);
                            else
                                objAccUnitData.Rate = Convert.ToDouble(singleLine.txt_RateAmount.dblValue.ToString());

                            double RateHours = 0;
                            RateHours = objAccUnitData.CalculateRateAmount(objAccUnitData.ClientID, objAccUnitData.WIPDrID, objAccUnitData.JobID, objAccUnitData.Rate);


                            objAccUnitData.NetAmount = RoundOffCurrency(Convert.ToDouble(RateHours) * RelateFunctions.GetTimeUnits(RelateSettings.TimeUnitType, Convert.ToDouble(singleLine.txt_UnitsFri.dblValue.ToString())));
                            objAccUnitData.GrossAmount = objAccUnitData.NetAmount;

                            if (singleLine.chk_Passed.Checked)
                            {
                                objAccUnitData.Passed = "Yes";
                            }
                            else
                            {
                                objAccUnitData.Passed = "No";
                            }

                            objAccUnitData.Narration = singleLine.red_Narration.Text.Trim();
                            objAccUnitData.SetRateSource();


                            objAccUnitData.LogonUser = intStaffID;
                            objAccUnitData.BrowseConnection = new SqlConnection(RelateVariables.ConnectionString);
                            objAccUnitData.BatchID = GetBatchNumber(cmb_BatchName.Text.Trim());
                            objAccUnitData.YrPrefix = GetYear(cmb_BatchName.Text.Trim());

                            // A failed Friday insert leaves any earlier days of this save stored
                            // while the grid still shows the old units.
                            if (!objAccUnitData.InsertData())
                            {
                                RelateMessage.ShowException("Inserting single line across multiple days Time Sheet", this.objAccUnitData.ErrorMsg);
                                singleLine.Dispose();
                                return;
                            }

                            strIntRows1 = strIntRows1 + objAccUnitData.ID.ToString() + ",";
                            gridView1.SetRowCellValue(intRow, col_ID, -1);

                            // intBatchID, intStaffID and intYrPrefix now reflect Friday's record
                            // if Friday had units.
                            intBatchID = objAccUnitData.BatchID;
                            intStaffID = objAccUnitData.StaffID;
                            intYrPrefix = objAccUnitData.YrPrefix;
                        }

                        // Saturday follows the same steps with txt_UnitsSat and is skipped when
                        // that box is zero.
                        if (Convert.ToDouble(singleLine.txt_UnitsSat.dblValue) != 0)
                        {

                            intClientID = RelateFunctions.GetCodeDescID("Client", "Code", "Name", singleLine.cmb_Client.Text.ToString());
                            objAccUnitData.StaffID = intStaffID;
                            objAccUnitData.PostDate = cmb_DatePosted.Date;
                            objAccUnitData.BatchDate = cmb_BatchDate.Date;
                            objAccUnitData.AccUnits = dblAccUnits;
                            objAccUnitData.BatchNo = cmb_BatchName.Text.Trim();
                            objAccUnitData.BatchID = GetBatchNumber(cmb_BatchName.Text.Trim());
                            objAccUnitData.RefNo = txt_RefNo.Text.Trim();

                            // Saturday's record is dated start plus five days.
                            objAccUnitData.TranDate = dtBatchStartDate.AddDays(5);
                            objAccUnitData.ClientID = intClientID;
                            objAccUnitData.JobID = jobID;

                            objAccUnitData.CostID = Convert.ToInt32(RelateFunctions.GetID("CostCentre", "Code", strCostcentre));
                            objAccUnitData.WIPDrID = Convert.ToInt32(RelateFunctions.GetID("WIPAnalysis", "Code", strWIPAnalysis));
                            if (objAccUnitData.IsWIPProductive(objAccUnitData.WIPDrID))
                            {
                                objAccUnitData.WIPCrID = RelateSettings.ProdWIPControl;
                            }
                            else
                            {
                                objAccUnitData.WIPCrID = RelateSettings.NonProdWIPControl;
                            }

                            objAccUnitData.ActivityID = Convert.ToInt32(RelateFunctions.GetID("Activity", "Code", strActivity1));

                            objAccUnitData.Units = Convert.ToDouble(singleLine.txt_UnitsSat.dblValue.ToString());
                            objAccUnitData.CostUnits = RelateFunctions.GetTimeUnits(RelateSettings.TimeUnitType, Convert.ToDouble(singleLine.txt_UnitsSat.Value.ToString()));

                            objAccUnitData.RateID = singleLine.GetRateComboID(singleLine.cmb_Rate);

                            if (objAccUnitData.RateID != 0)
                                objAccUnitData.Rate = objAccUnitData.GetRateAmout(false);
                            else
                                objAccUnitData.Rate = Convert.ToDouble(singleLine.txt_RateAmount.dblValue.ToString());
                            double RateHours = 0;
                            RateHours = objAccUnitData.CalculateRateAmount(objAccUnitData.ClientID, objAccUnitData.WIPDrID, objAccUnitData.JobID, objAccUnitData.Rate);


                            objAccUnitData.NetAmount = RoundOffCurrency(Convert.ToDouble(RateHours) * RelateFunctions.GetTimeUnits(RelateSettings.TimeUnitType, Convert.ToDouble(singleLine.txt_UnitsSat.dblValue.ToString())));
                            objAccUnitData.GrossAmount = objAccUnitData.NetAmount;

                            if (singleLine.chk_Passed.Checked)
                            {
                                objAccUnitData.Passed = "Yes";
                            }
                            else
                            {
                                objAccUnitData.Passed = "No";
                            }

                            objAccUnitData.Narration = singleLine.red_Narration.Text.Trim();
                            objAccUnitData.SetRateSource();


                            objAccUnitData.LogonUser = intStaffID;
                            objAccUnitData.BrowseConnection = new SqlConnection(RelateVariables.ConnectionString);
                            objAccUnitData.BatchID = GetBatchNumber(cmb_BatchName.Text.Trim());
                            objAccUnitData.YrPrefix = GetYear(cmb_BatchName.Text.Trim());

                            // A failed Saturday insert ends the method in the same way as for the
                            // earlier days.
                            if (!objAccUnitData.InsertData())
                            {
                                RelateMessage.ShowException("Inserting single line across multiple days Time Sheet", this.objAccUnitData.ErrorMsg);
                                singleLine.Dispose();
                                return;
                            }

                            // The record ID is appended with its trailing comma, as on every other
                            // day.
                            strIntRows1 = strIntRows1 + objAccUnitData.ID.ToString() + ",";
                            gridView1.SetRowCellValue(intRow, col_ID, -1);

                            intBatchID = objAccUnitData.BatchID;
                            intStaffID = objAccUnitData.StaffID;
                            intYrPrefix = objAccUnitData.YrPrefix;
                        }

                        // Sunday, the last block, follows the same steps with txt_UnitsSun and is
                        // skipped when that box is zero.
                        if (Convert.ToDouble(singleLine.txt_UnitsSun.dblValue) != 0)
                        {

                            intClientID = RelateFunctions.GetCodeDescID("Client", "Code", "Name", singleLine.cmb_Client.Text.ToString());
                            objAccUnitData.StaffID = intStaffID;
                            objAccUnitData.PostDate = cmb_DatePosted.Date;
                            objAccUnitData.BatchDate = cmb_BatchDate.Date;
                            objAccUnitData.AccUnits = dblAccUnits;
                            objAccUnitData.BatchNo = cmb_BatchName.Text.Trim();
                            objAccUnitData.BatchID = GetBatchNumber(cmb_BatchName.Text.Trim());
                            objAccUnitData.RefNo = txt_RefNo.Text.Trim();

                            // Sunday's record is dated start plus six days, the last day covered
                            // by the week line.
                            objAccUnitData.TranDate = dtBatchStartDate.AddDays(6);
                            objAccUnitData.ClientID = intClientID;
                            objAccUnitData.JobID = jobID;

                            objAccUnitData.CostID = Convert.ToInt32(RelateFunctions.GetID("CostCentre", "Code", strCostcentre));
                            objAccUnitData.WIPDrID = Convert.ToInt32(RelateFunctions.GetID("WIPAnalysis", "Code", strWIPAnalysis));
                            if (objAccUnitData.IsWIPProductive(objAccUnitData.WIPDrID))
                            {
                                objAccUnitData.WIPCrID = RelateSettings.ProdWIPControl;
                            }
                            else
                            {
                                objAccUnitData.WIPCrID = RelateSettings.NonProdWIPControl;
                            }

                            objAccUnitData.ActivityID = Convert.ToInt32(RelateFunctions.GetID("Activity", "Code", strActivity1));

                            objAccUnitData.Units = Convert.ToDouble(singleLine.txt_UnitsSun.dblValue.ToString());
                            objAccUnitData.CostUnits = RelateFunctions.GetTimeUnits(RelateSettings.TimeUnitType, Convert.ToDouble(singleLine.txt_UnitsSun.Value.ToString()));

                            objAccUnitData.RateID = singleLine.GetRateComboID(singleLine.cmb_Rate);

                            if (objAccUnitData.RateID != 0)
                                objAccUnitData.Rate = objAccUnitData.GetRateAmout(false);
                            else
                                objAccUnitData.Rate = Convert.ToDouble(singleLine.txt_RateAmount.dblValue.ToString());
                            double RateHours = 0;
                            RateHours = objAccUnitData.CalculateRateAmount(objAccUnitData.ClientID, objAccUnitData.WIPDrID, objAccUnitData.JobID, objAccUnitData.Rate);


                            objAccUnitData.NetAmount = RoundOffCurrency(Convert.ToDouble(RateHours) * RelateFunctions.GetTimeUnits(RelateSettings.TimeUnitType, Convert.ToDouble(singleLine.txt_UnitsSun.dblValue.ToString())));
                            objAccUnitData.GrossAmount = objAccUnitData.NetAmount;

                            if (singleLine.chk_Passed.Checked)
                            {
                                objAccUnitData.Passed = "Yes";
                            }
                            else
                            {
                                objAccUnitData.Passed = "No";
                            }

                            objAccUnitData.Narration = singleLine.red_Narration.Text.Trim();
                            objAccUnitData.SetRateSource();


                            objAccUnitData.LogonUser = intStaffID;
                            objAccUnitData.BrowseConnection = new SqlConnection(RelateVariables.ConnectionString);
                            objAccUnitData.BatchID = GetBatchNumber(cmb_BatchName.Text.Trim());
                            objAccUnitData.YrPrefix = GetYear(cmb_BatchName.Text.Trim());

                            // A failure on this last day still leaves Monday to Saturday's records
                            // saved if they were inserted.
                            if (!objAccUnitData.InsertData())
                            {
                                RelateMessage.ShowException("Inserting single line across multiple days Time Sheet", this.objAccUnitData.ErrorMsg);
                                singleLine.Dispose();
                                return;
                            }

                            // After this block the list holds one ID for each day with non-zero
                            // units, from none to seven IDs.
                            strIntRows1 = strIntRows1 + objAccUnitData.ID.ToString() + ",";
                            gridView1.SetRowCellValue(intRow, col_ID, -1);

                            // These are the last writes to the form's batch, staff and year fields
                            // in the week path.
                            intBatchID = objAccUnitData.BatchID;
                            intStaffID = objAccUnitData.StaffID;
                            intYrPrefix = objAccUnitData.YrPrefix;
                        }
                        // The grid row is refreshed from the dialog only after every non-zero day
                        // has been inserted.
                        gridView1.SetRowCellValue(intRow, col_Client, RelateFunctions.GetCodeFromCodeDescCombo(singleLine.cmb_Client.Text.Trim()));

                        // The Name column shows the job description for Architects registrations
                        // or when time is posted by job. Otherwise it shows the client name.
                        if (RelateVariables.RegistrationType == "Architects" || PostTimeByJob == "Yes")
                            gridView1.SetRowCellValue(intRow, col_Name, RelateFunctions.GetDescFromCodeDescCombo(singleLine.cmb_Job.Text.Trim()));
                        else
                            gridView1.SetRowCellValue(intRow, col_Name, RelateFunctions.GetDescFromCodeDescCombo(singleLine.cmb_Client.Text.Trim()));

                        // The Job cell gets the text read for the job ID above, while the Name
                        // cell may hold the job's description taken from the combo.
                        gridView1.SetRowCellValue(intRow, col_Job, strJobDescription);

                        // The Cost and WIPDr cells get codes, and WIPDesc gets the description
                        // part of the WIP combo.
                        gridView1.SetRowCellValue(intRow, col_Cost, strCostcentre);
                        gridView1.SetRowCellValue(intRow, col_WIPDr, strWIPAnalysis);
                        gridView1.SetRowCellValue(intRow, col_WIPDesc, RelateFunctions.GetDescFromCodeDescCombo(singleLine.cmb_WIP.Text.Trim()));
                        // The Activity cell gets the code, in the same form in which it was looked
                        // up.
                        gridView1.SetRowCellValue(intRow, col_Activity, strActivity1);
                        // Every day cell is written, zeros included, so a day cleared in the
                        // dialog shows 0 in the grid and has no record behind it.
                        gridView1.SetRowCellValue(intRow, col_Mon, singleLine.txt_UnitsMon.dblValue.ToString());
                        gridView1.SetRowCellValue(intRow, col_Tue, singleLine.txt_UnitsTue.dblValue.ToString());
                        gridView1.SetRowCellValue(intRow, col_Wed, singleLine.txt_UnitsWed.dblValue.ToString());
                        gridView1.SetRowCellValue(intRow, col_Thu, singleLine.txt_UnitsThu.dblValue.ToString());
                        gridView1.SetRowCellValue(intRow, col_Fri, singleLine.txt_UnitsFri.dblValue.ToString());
                        gridView1.SetRowCellValue(intRow, col_Sat, singleLine.txt_UnitsSat.dblValue.ToString());
                        gridView1.SetRowCellValue(intRow, col_Sun, singleLine.txt_UnitsSun.dblValue.ToString());
                        // The rate column holds the combo's rate ID, which is 0 when no rate was
                        // chosen.
                        gridView1.SetRowCellValue(intRow, col_Rate, singleLine.GetRateComboID(singleLine.cmb_Rate));
                        // Rate amount and amount are copied straight from the dialog's boxes, not
                        // from the per-day values calculated for the inserted records.
                        gridView1.SetRowCellValue(intRow, col_RateAmount, singleLine.txt_RateAmount.dblValue.ToString());
                        gridView1.SetRowCellValue(intRow, col_Amount, singleLine.txt_Amount.dblValue.ToString());
                        // col_NetAmount gets the dialog's NetAmount property, not a sum of the
                        // inserted records' net amounts.
                        gridView1.SetRowCellValue(intRow, col_NetAmount, singleLine.NetAmount.ToString());
                        // The Pass cell gets a bool here, while the stored records hold "Yes" or
                        // "No".
                        gridView1.SetRowCellValue(intRow, col_Pass, singleLine.chk_Passed.Checked);
                        // The narration is written as typed, without the trim that the records
                        // received.
                        gridView1.SetRowCellValue(intRow, col_Narration, singleLine.red_Narration.Text);

                        // The flag is cleared after the row is refreshed and before the ID list is
                        // written.
                        boolControlChanged = false;
                        // An empty list means no day had units, so no records were inserted and
                        // the row's ID fields are left as they were.
                        if (strIntRows1 != "")
                        {
                            // The trailing comma is removed. For example, "41,42," becomes
                            // "41,42".
                            strIntRows1 = strIntRows1.Substring(0, strIntRows1.Length - 1);
                            // When exactly one record was made, the row gets that record's real
                            // ID. The next edit then takes the single-record path. With two or
                            // more records the ID stays -1. For example, "41," sets ID 41, while
                            // "41,42" keeps -1.
                            if (strIntRows1.IndexOf(",") < 0)
                                gridView1.SetRowCellValue(intRow, col_ID, Convert.ToInt32(strIntRows1));
                            // col_MultyID always gets the full list, even when it holds one ID. A
                            // row whose ID became a real record therefore keeps its list too.
                            gridView1.SetRowCellValue(intRow, col_MultyID, strIntRows1);
                            gridView1.GetRowCellValue(intRow, col_MultyID);
                        }
                    }

                }
                else
                {
                    // The lock-period check runs only when the row has a date. A row with no date
                    // skips it.
                    if (GetCellValue(intRow, col_Date) != "")
                    {
                        // Unlike the week path, this checks the row's own date, parsed from the
                        // cell text.
                        if (RelateFunctions.IsDateinLockedPeriod(Convert.ToDateTime(GetCellValue(intRow, col_Date))))
                        {
                            RelateMessage.MsgInformation("You cannot edit a Time Sheet found in a Lock Period");
                            return;
                        }
                    }

                    // col_ID holds a real WIP record ID on this path.
                    int intID = Convert.ToInt32(GetCellValue(intRow, col_ID));

                    //  Check to see if the time sheet is currently being edited.
                    int intWipBatchID = RelateFunctions.GetIntFieldValue("WIP", "BatchID", "Where ID=" + intID);
                    // These four reads take the stored record's batch, staff, year prefix and
                    // client from table WIP. The lock below therefore uses the database values,
                    // not the grid's.
                    int intWipStaffID = RelateFunctions.GetIntFieldValue("WIP", "StaffID", "Where ID=" + intID);
                    int intWipYrPrefix = RelateFunctions.GetIntFieldValue("WIP", "yrPrefix", "Where ID=" + intID);
                    int intWipClientID = RelateFunctions.GetIntFieldValue("WIP", "ClientID", "Where ID=" + intID);

                    // A record lock is only sought when the stored record has a client.
                    if (intWipClientID > 0)
                    {
                        // A separate TimeSheetData object, with its own two connections, takes the
                        // lock. The save later goes through objAccUnitData.
                        TimeSheetData objTimeSheetData = new TimeSheetData();
                        objTimeSheetData.Connection = new SqlConnection(RelateVariables.ConnectionString);
                        objTimeSheetData.BrowseConnection = new SqlConnection(RelateVariables.ConnectionString);
                        // LogonUser is the form's staff ID, while StaffID, BatchID and YrPrefix
                        // come from the stored record. All of them are set before SetLock is first
                        // called.
                        objTimeSheetData.LogonUser = intStaffID;
                        objTimeSheetData.StaffID = intWipStaffID;
                        objTimeSheetData.BatchID = intWipBatchID;
                        objTimeSheetData.YrPrefix = intWipYrPrefix;

                        // SetLock receives the record's client ID and returns false when the lock
                        // is not taken, with the reason in ErrorMsg.
                        bool boolLocked = objTimeSheetData.SetLock(intWipClientID);
                        // The lock is retried for as long as the user picks Retry. Cancel leaves
                        // the method without opening the editor.
                        while (!boolLocked)
                        {
                            // The ErrorMsg of the last failed SetLock is shown as the retry
                            // prompt.
                            if (RelateMessage.MsgRetryCancel(objTimeSheetData.ErrorMsg) == DialogResult.Cancel)
                            {
                                return;
                            }
                            boolLocked = objTimeSheetData.SetLock(intWipClientID);
                        }
                    }

                    // dtTranDate starts as MinValue and dblUnits as 0. Both are only changed by
                    // the getUnit call below.
                    DateTime dtTranDate = Convert.ToDateTime(null);
                    string strClient = "";
                    string strJob = "";
                    string strCost = "";
                    string strWIP = "";
                    string strActivity = "";
                    double dblUnits = 0;
                    int intRateId = 0;
                    double dblRateAmount = 0;
                    double dblAmount = 0;
                    double dblNetAmount = 0;
                    bool boolPassed = false;
                    string strNarration = "";
                    if (!(gridView1.GetRowCellValue(intRow, col_Client) == System.DBNull.Value))
                        strClient = gridView1.GetRowCellValue(intRow, col_Client).ToString();
                    if (!(gridView1.GetRowCellValue(intRow, col_Job) == System.DBNull.Value))
                        strJob = gridView1.GetRowCellValue(intRow, col_Job).ToString();
                    if (!(gridView1.GetRowCellValue(intRow, col_Cost) == System.DBNull.Value))
                        strCost = gridView1.GetRowCellValue(intRow, col_Cost).ToString();
                    if (!(gridView1.GetRowCellValue(intRow, col_WIPDr) == System.DBNull.Value))
                        strWIP = gridView1.GetRowCellValue(intRow, col_WIPDr).ToString();
                    if (!(gridView1.GetRowCellValue(intRow, col_Activity) == System.DBNull.Value))
                        strActivity = gridView1.GetRowCellValue(intRow, col_Activity).ToString();
                    // getUnit fills the units and the transaction date through its ref arguments.
                    // It returns a grid column, which is kept in gridCol and cleared once the edit
                    // is saved.
                    gridCol = getUnit(intRow, ref dblUnits, ref dtTranDate);
                    if (!(gridView1.GetRowCellValue(intRow, col_Rate) == System.DBNull.Value))
                        intRateId = Convert.ToInt32(gridView1.GetRowCellValue(intRow, col_Rate));
                    if (!(gridView1.GetRowCellValue(intRow, col_RateAmount) == System.DBNull.Value))
                        dblRateAmount = Convert.ToDouble(gridView1.GetRowCellValue(intRow, col_RateAmount));
                    if (!(gridView1.GetRowCellValue(intRow, col_Amount) == System.DBNull.Value))
                        dblAmount = Convert.ToDouble(gridView1.GetRowCellValue(intRow, col_Amount));
                    if (!(gridView1.GetRowCellValue(intRow, col_NetAmount) == System.DBNull.Value))
                        dblNetAmount = Convert.ToDouble(gridView1.GetRowCellValue(intRow, col_NetAmount));
                    if (!(gridView1.GetRowCellValue(intRow, col_Pass) == System.DBNull.Value))
                        boolPassed = Convert.ToBoolean(gridView1.GetRowCellValue(intRow, col_Pass));
                    if (!(gridView1.GetRowCellValue(intRow, col_Narration) == System.DBNull.Value))
                        strNarration = gridView1.GetRowCellValue(intRow, col_Narration).ToString();

                    // Start and finish cells that hold DBNull go to the dialog as MinValue, which
                    // is the same value the save below tests for to mean no time.
                    DateTime dtStart = Convert.ToDateTime(null);
                    if (!(gridView1.GetRowCellValue(intRow, col_Start) == System.DBNull.Value))
                        dtStart = Convert.ToDateTime(gridView1.GetRowCellValue(intRow, col_Start));

                    // The finish time is read in the same way as the start time.
                    DateTime dtFinish = Convert.ToDateTime(null);
                    if (!(gridView1.GetRowCellValue(intRow, col_Finish) == System.DBNull.Value))
                        dtFinish = Convert.ToDateTime(gridView1.GetRowCellValue(intRow, col_Finish));

                    // The current-year rule is checked against the date filled in by getUnit, so
                    // it must come after that call.
                    if (!IsCurrentYearDate(dtTranDate))
                    {
                        RelateMessage.MsgInformation("You cannot make changes to the Last Year Timesheet");
                        return;
                    }

                    // The week bounds are read from the labels so the dialog can keep the date
                    // within the shown week.
                    dtBatchStartDate = Convert.ToDateTime(lbl_WeekStart.Text);
                    dtBatchEndDate   = Convert.ToDateTime(lbl_WeekEnd.Text);

                    // The trailing comments mark which values the dialog receives for display
                    // only. The two zeros are passed where the comments say Rate and RateAmount.
                    frm_TimeSheetEditDlg dlg = new frm_TimeSheetEditDlg(intID, //readonly REF
                                                                        dtTranDate, //readonly TRANDATE
                                                                        strClient, //readonly CLIENT
                                                                        strJob, //readonly JOB
                                                                        strCost, //readonly COST
                                                                        strWIP, //readonly WIP
                                                                        strActivity, //readonly ACTIVITY
                                                                        dblUnits, //readonly quantity
                                                                        intRateId,
                                                                        dblRateAmount,
                                                                        dblAmount,
                                                                        dblNetAmount,
                                                                        boolPassed,
                                                                        strNarration,
                                                                        lbl_BatchName.Text, //readonly BATCH
                                                                        dtBatchStartDate,
                                                                        dtBatchEndDate,
                                                                        0, //readonly Rate
                                                                        0, //readonly RateAmount
                                                                        boolReadonly,
                                                                        dtStart,
                                                                        dtFinish,
                                                                        StartFinishTime);

                    // Any result other than OK saves nothing. It only affects the read-only mode
                    // flag further down.
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {

                        //New database stuff
                        intClientID = RelateFunctions.GetCodeDescID("Client", "Code", "Name", dlg.cmb_Client.Text.ToString());
                        // These fields are set in the same way as on the week path, so the edited
                        // record takes the batch now chosen in cmb_BatchName, not necessarily its
                        // old one.
                        objAccUnitData.StaffID = intStaffID;
                        objAccUnitData.PostDate = cmb_DatePosted.Date;
                        objAccUnitData.BatchDate = cmb_BatchDate.Date;
                        objAccUnitData.AccUnits = dblAccUnits;
                        objAccUnitData.BatchNo = cmb_BatchName.Text.Trim();
                        // BatchID is set here and again just before the update, both times from
                        // the batch combo's name.
                        objAccUnitData.BatchID = GetBatchNumber(cmb_BatchName.Text.Trim());
                        objAccUnitData.RefNo = txt_RefNo.Text.Trim();
                        // The ID is set so UpdateData changes this existing record rather than
                        // adding one.
                        objAccUnitData.ID = intID;
                        // The transaction date comes from the dialog's date combo, which may name
                        // a different day from before. The day cells are moved to match further
                        // down.
                        objAccUnitData.TranDate = dlg.cmb_Date.Date;
                        objAccUnitData.ClientID = intClientID;

                        string strJobCode = RelateFunctions.GetCodeFromCodeDescCombo(dlg.cmb_Job.Text.Trim());

                        // The job is resolved within the client chosen in the dialog, so changing
                        // the client can change which job ID a code gives.
                        int jobID = RelateFunctions.GetJobID(intClientID, "Code", strJobCode);

                        // strJobDescription is only used for the Job grid cell after a successful
                        // update.
                        string strJobDescription = RelateFunctions.GetString("Job", "Code", jobID);

                        objAccUnitData.JobID = jobID;

                        string strCostcentre = RelateFunctions.GetCodeFromCodeDescCombo(dlg.cmb_Cost.Text.ToString());
                        // The cost centre code taken from the dialog's combo is turned into its ID
                        // in one step here.
                        objAccUnitData.CostID = Convert.ToInt32(RelateFunctions.GetID("CostCentre", "Code", strCostcentre));

                        string strWIPAnalysis = RelateFunctions.GetCodeFromCodeDescCombo(dlg.cmb_WIP.Text.ToString());
                        objAccUnitData.WIPDrID = Convert.ToInt32(RelateFunctions.GetID("WIPAnalysis", "Code", strWIPAnalysis));
                        if (objAccUnitData.IsWIPProductive(objAccUnitData.WIPDrID))
                        {
                            objAccUnitData.WIPCrID = RelateSettings.ProdWIPControl;
                        }
                        else
                        {
                            objAccUnitData.WIPCrID = RelateSettings.NonProdWIPControl;
                        }

                        // Activity is trimmed before the code is taken, as on the week path.
                        string strActivity1 = RelateFunctions.GetCodeFromCodeDescCombo(dlg.cmb_Activity.Text.Trim());
                        objAccUnitData.ActivityID = Convert.ToInt32(RelateFunctions.GetID("Activity", "Code", strActivity1));


                        // Units and CostUnits both come from the dialog's single units box.
                        objAccUnitData.Units = Convert.ToDouble(dlg.txt_Units.dblValue.ToString());

                        objAccUnitData.CostUnits = RelateFunctions.GetTimeUnits(RelateSettings.TimeUnitType, Convert.ToDouble(dlg.txt_Units.Value.ToString()));

                        // RateID is stored as chosen in the combo, and 0 means no rate was chosen.
                        objAccUnitData.RateID = dlg.GetRateComboID(dlg.cmb_Rate);

                        // On this path the rate, gross and net amounts are taken as the dialog
                        // shows them. Unlike the week path, nothing is recalculated here.
                        objAccUnitData.Rate = Convert.ToDouble(dlg.txt_RateAmount.dblValue.ToString());

                        // GrossAmount is the dialog's amount box and NetAmount its NetAmount
                        // property, so the two may hold different values on this path.
                        objAccUnitData.GrossAmount = Convert.ToDouble(dlg.txt_Amount.dblValue.ToString());
                        objAccUnitData.NetAmount = dlg.NetAmount;

                        if (dlg.chk_Passed.Checked)
                        {
                            objAccUnitData.Passed = "Yes";
                        }
                        else
                        {
                            objAccUnitData.Passed = "No";
                        }

                        objAccUnitData.Narration = dlg.red_Narration.Text.Trim();
                        // SetRateSource runs after RateID and Rate are set, in the same order as
                        // on the week path.
                        objAccUnitData.SetRateSource();

                        // LogonUser and BrowseConnection are set last, just before the year prefix
                        // and the times.
                        objAccUnitData.LogonUser = intStaffID;
                        objAccUnitData.BrowseConnection = new SqlConnection(RelateVariables.ConnectionString);
                        objAccUnitData.BatchID = GetBatchNumber(cmb_BatchName.Text.Trim());
                         objAccUnitData.YrPrefix = GetYear(cmb_BatchName.Text.Trim());

                        // The start time is saved as the transaction date plus the hour and minute
                        // of the picked time, so seconds are dropped. For example, a date at
                        // midnight plus a picked 09:30:45 is saved as 09:30 on that date. With no
                        // transaction date, the picked value is saved as it is. With no start
                        // picked, MinValue is saved.
                        if (Convert.ToDateTime(dlg.txt_Start.EditValue) != Convert.ToDateTime(null))
                        {
                            if (objAccUnitData.TranDate != Convert.ToDateTime(null))
                            {
                                DateTime dtSD = objAccUnitData.TranDate;
                                DateTime dtST = Convert.ToDateTime(dlg.txt_Start.EditValue);

                                // AddHours and AddMinutes add to whatever time TranDate already
                                // carries. With a midnight date the result is exactly the picked
                                // hour and minute.
                                dtSD = dtSD.AddHours(dtST.Hour);
                                dtSD = dtSD.AddMinutes(dtST.Minute);

                                objAccUnitData.StartTime = dtSD;
                            }
                            else
                                objAccUnitData.StartTime = Convert.ToDateTime(dlg.txt_Start.EditValue);
                        }
                        else
                            objAccUnitData.StartTime = Convert.ToDateTime(null);

                        // The finish time follows the same rule as the start time: the transaction
                        // date plus the picked hour and minute.
                        if (Convert.ToDateTime(dlg.txt_Finish.EditValue) != Convert.ToDateTime(null))
                        {
                            if (objAccUnitData.TranDate != Convert.ToDateTime(null))
                            {
                                DateTime dtSD = objAccUnitData.TranDate;
                                DateTime dtST = Convert.ToDateTime(dlg.txt_Finish.EditValue);

                                // For example, a picked finish of 17:15:10 on a midnight date is
                                // saved as 17:15.
                                dtSD = dtSD.AddHours(dtST.Hour);
                                dtSD = dtSD.AddMinutes(dtST.Minute);

                                // The finish time is built separately from the start time, so one
                                // of them may be set while the other is MinValue.
                                objAccUnitData.FinishTime = dtSD;
                            }
                            else
                                objAccUnitData.FinishTime = Convert.ToDateTime(dlg.txt_Finish.EditValue);
                        }
                        else
                            objAccUnitData.FinishTime = Convert.ToDateTime(null);

                        // If the update fails, the method returns and the grid row still shows the
                        // old values.
                        if (!objAccUnitData.UpdateData())
                        {
                            // The error message names the update, and the dialog is disposed
                            // before the return.
                            RelateMessage.ShowException("Updating Time Sheet", this.objAccUnitData.ErrorMsg);
                            dlg.Dispose();
                            return;
                        }

                        //Do Grid updates
                        gridView1.SetRowCellValue(intRow, col_Date, dlg.cmb_Date.Date.ToString(RelateFunctions.GetWIPDateFormat()));

                        // The grid cells are refreshed only after UpdateData succeeds, so they
                        // always match a saved record.
                        gridView1.SetRowCellValue(intRow, col_Client, RelateFunctions.GetCodeFromCodeDescCombo(dlg.cmb_Client.Text.Trim()));

                        // The Name rule is the same as on the week path: the job description for
                        // Architects or when posting by job, and the client name otherwise.
                        if (RelateVariables.RegistrationType == "Architects" || PostTimeByJob == "Yes")
                            gridView1.SetRowCellValue(intRow, col_Name, RelateFunctions.GetDescFromCodeDescCombo(dlg.cmb_Job.Text.Trim()));
                        else
                            gridView1.SetRowCellValue(intRow, col_Name, RelateFunctions.GetDescFromCodeDescCombo(dlg.cmb_Client.Text.Trim()));

                        // The Job cell gets the text read for the resolved job ID.
                        gridView1.SetRowCellValue(intRow, col_Job, strJobDescription);

                        gridView1.SetRowCellValue(intRow, col_Cost, strCostcentre);

                        gridView1.SetRowCellValue(intRow, col_WIPDr, strWIPAnalysis);
                        gridView1.SetRowCellValue(intRow, col_WIPDesc, RelateFunctions.GetDescFromCodeDescCombo(dlg.cmb_WIP.Text.Trim()));

                        gridView1.SetRowCellValue(intRow, col_Activity, strActivity1);

                        // col_Units gets the edited units as a string.
                        gridView1.SetRowCellValue(intRow, col_Units, dlg.txt_Units.dblValue.ToString());

                        // The Rate cell gets the rate ID again from the combo, which is 0 when no
                        // rate was chosen.
                        gridView1.SetRowCellValue(intRow, col_Rate, dlg.GetRateComboID(dlg.cmb_Rate));
                        gridView1.SetRowCellValue(intRow, col_RateAmount, dlg.txt_RateAmount.dblValue.ToString());

                        gridView1.SetRowCellValue(intRow, col_Amount, dlg.txt_Amount.dblValue.ToString());
                        gridView1.SetRowCellValue(intRow, col_NetAmount, dlg.NetAmount.ToString());

                        // The Pass cell gets the check box's bool, while the record holds "Yes" or
                        // "No".
                        gridView1.SetRowCellValue(intRow, col_Pass, dlg.chk_Passed.Checked);
                        gridView1.SetRowCellValue(intRow, col_Narration, dlg.red_Narration.Text);

                        // The Start and Finish cells get the raw picked values, not the
                        // date-combined times saved to the record.
                        gridView1.SetRowCellValue(intRow, col_Start, dlg.txt_Start.EditValue);
                        gridView1.SetRowCellValue(intRow, col_Finish, dlg.txt_Finish.EditValue);

                        // The units are cleared from the day column the record was in before the
                        // edit. This means a changed date moves the units rather than copying
                        // them.
                        if (gridCol != null)
                        {
                            gridView1.SetRowCellValue(intRow, gridCol, 0);
                            gridCol = null;
                        }

                        double dblLineUnits = objAccUnitData.Units;
                        // The saved TranDate decides which day column receives the units next.
                        DateTime dtLineDate = objAccUnitData.TranDate;

                        // The new day column is chosen from the saved transaction date's weekday.
                        // Every DayOfWeek value maps to one column, so gridCol is set here
                        // whenever a date is saved.
                        if (dtLineDate.DayOfWeek == DayOfWeek.Monday)
                            gridCol = col_Mon;
                        else
                            if (dtLineDate.DayOfWeek == DayOfWeek.Monday)
                            gridCol = col_Mon;
                        else
                                if (dtLineDate.DayOfWeek == DayOfWeek.Tuesday)
                            gridCol = col_Tue;
                        else
                                    if (dtLineDate.DayOfWeek == DayOfWeek.Wednesday)
                            gridCol = col_Wed;
                        else
                                        if (dtLineDate.DayOfWeek == DayOfWeek.Thursday)
                            gridCol = col_Thu;
                        else
                                            if (dtLineDate.DayOfWeek == DayOfWeek.Friday)
                            gridCol = col_Fri;
                        else
                                                if (dtLineDate.DayOfWeek == DayOfWeek.Saturday)
                            gridCol = col_Sat;
                        else
                                                    if (dtLineDate.DayOfWeek == DayOfWeek.Sunday)
                            gridCol = col_Sun;

                        if (gridCol != null)
                        {
                            // For example, a record moved from Tuesday to Thursday with 3 units
                            // leaves Tue at 0 and Thu at 3.
                            gridView1.SetRowCellValue(intRow, gridCol, dlg.txt_Units.dblValue.ToString());
                        }

                        // The chargeable and non-chargeable totals are rebuilt from the grid's
                        // DataTable. Only rows with a positive ID and non-null Units are counted,
                        // so unsaved rows and week lines with ID -1 are left out.
                        dblChargeable = 0;
                        // Both totals are reset before the loop, so they are rebuilt in full
                        // rather than adjusted by the difference.
                        dblNonChargeable = 0;
                        // The totals loop reads the grid's data source as a DataTable.
                        DataTable dt = grd_TimeSheet.DataSource as DataTable;
                        foreach (DataRow dr in dt.Rows)
                        {
                            // A DBNull ID counts as 0 and is skipped by the positive-ID test.
                            int Num = 0;
                            if (!(dr["ID"] == System.DBNull.Value))
                                Num = Convert.ToInt32(dr["ID"].ToString());
                            else
                                Num = 0;

                            // A week line whose ID became a real record after a single-day save is
                            // counted, because its ID is now positive.
                            if (Num > 0)
                            {
                                if (!(dr["Units"] == DBNull.Value))
                                {
                                    // A null or blank client code counts as non-chargeable, and
                                    // any other code counts as chargeable. For example, rows with
                                    // 2.0 for client "ABC", 1.5 with a blank code and 1.0 with a
                                    // null code add 2.0 chargeable and 2.5 non-chargeable.
                                    if (!(dr["ClientCode"] == DBNull.Value))
                                    {
                                        // A code made only of spaces trims to empty and counts as
                                        // non-chargeable.
                                        if (dr["ClientCode"].ToString().Trim() == "")
                                        {
                                            // The units are added onto the totals, which start
                                            // from zero before the loop.
                                            dblNonChargeable += Convert.ToDouble(dr["Units"].ToString());
                                        }
                                        else
                                        {
                                            dblChargeable += Convert.ToDouble(dr["Units"].ToString());
                                        }
                                    }
                                    else
                                    {
                                        // A row with a null client code adds its units to the
                                        // non-chargeable total.
                                        dblNonChargeable += Convert.ToDouble(dr["Units"].ToString());
                                    }
                                }
                            }
                        }
                        // The totals are passed to objAccUnitData before UpdateBalance is called.
                        // Total is the sum of the two.
                        objAccUnitData.Chargeable = dblChargeable;
                        objAccUnitData.NonChargeable = dblNonChargeable;
                        // For example, 2.0 chargeable and 2.5 non-chargeable give a Total of 4.5.
                        objAccUnitData.Total = dblChargeable + dblNonChargeable;
                        // UpdateBalance runs on objAccUnitData, which still holds the just-updated
                        // record's fields along with the new totals.
                        objAccUnitData.UpdateBalance();
                        // The flag is cleared only here on the single-record path, after the
                        // update, the grid refresh and the balance update.
                        boolControlChanged = false;

                    }
                    else
                    {
                        // A dialog closed without OK puts the form in read-only mode when
                        // boolReadonly is set.
                        if (boolReadonly)
                        {
                            // strAddEditMode changes only on this non-OK path. An OK result leaves
                            // it as it was.
                            strAddEditMode = "ReadOnly";

                        }
                    }
                    // The dialog is disposed on both the OK and the non-OK path. Only the
                    // failed-update return above disposes it earlier.
                    dlg.Dispose();
                }
            }

        }
        #endregion
    }
}
