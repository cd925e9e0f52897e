/*
 * Saves and validates the time sheet grid and keeps each row's units, rates and amounts up to date
 * while the user edits cells. SaveData checks the staff status and fills TimeValues through
 * PopulateDataObject. It then inserts each record that has no ID yet, writes the new IDs back into
 * the grid, and updates the batch header from the form controls. gridView1_ValidatingEditor
 * recalculates a row as each cell edit is committed, working through the shared ActiveRowObj.
 * InitialiseRow zero-fills empty numeric cells, and SetDefaultRates and SetDefaultCost look up
 * rate-1 figures for the current staff. The flags boolValidated, boolValidating and
 * boolRowValidated, along with intStaffID, intBatchID and intYrPrefix, carry state between these
 * calls and the rest of the form.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using Relate;
using VelroZo;

namespace NorbeLor
{
    /// <summary>
    /// Class to add, update or delete records.
    /// </summary>    
    public partial class frm_NewTimeSheetDlg : frm_Master
    {
        /// <summary>
        /// Method to save a record
        /// </summary>
        private bool SaveData()
        {
            // When boolDeletePressed is set, nothing below runs and the caller sees a failed save.
            if (boolDeletePressed) return false;
            if (RelateSettings.AutoSaveTimeSheet == "No")
            {
                if (gridView1.FocusedRowHandle >= 0)
                {
                    var boolOutOfEditMode = true;

                    if (gridView1.FocusedColumn == col_Date)
                    {
                        if (gridView1.ActiveEditor != null)
                        {
                            if (gridView1.ActiveEditor.Text.Replace("/", "").Trim() == "")
                            {
                                boolOutOfEditMode = gridView1.GetRowCellValue(gridView1.FocusedRowHandle, col_Client) != DBNull.Value;
                                if (!boolOutOfEditMode)
                                    boolOutOfEditMode = gridView1.GetRowCellValue(gridView1.FocusedRowHandle, col_Job) != DBNull.Value;
                                if (!boolOutOfEditMode)
                                    boolOutOfEditMode = gridView1.GetRowCellValue(gridView1.FocusedRowHandle, col_WIPDr) != DBNull.Value;
                            }
                        }
                    }

                    boolOutOfEditMode = gridView1.GetRowCellValue(gridView1.FocusedRowHandle, col_Client) != DBNull.Value;
                    if (!boolOutOfEditMode)
                        boolOutOfEditMode = gridView1.GetRowCellValue(gridView1.FocusedRowHandle, col_Job) != DBNull.Value;
                    if (!boolOutOfEditMode)
                        boolOutOfEditMode = gridView1.GetRowCellValue(gridView1.FocusedRowHandle, col_WIPDr) != DBNull.Value;
                }
            }
            // The staff status is checked only once validation has started and no earlier pass has
            // already validated. A status of "D" blocks the save outright. A status of "W" asks
            // for confirmation. Any other status goes on to the save.
            if (boolStartValidating && !boolValidated)
            {
                var stu = new PostingStatus
                          {
                              Connection = RelateVariables.Conn
                          };

                // stu.Description is read only after GetStaffStatus has been called, in the two
                // messages below.
                string strStatus = stu.GetStaffStatus(intStaffID);
                if (strStatus == "D")
                {
                    RelateMessage.MsgInformation("The status of this Staff is set as '" + stu.Description + "'.\n " + "Time Sheets cannot be posted for this staff.");
                    RelateFunctions.SetFocus(cmb_Staff);
                    // Disabling the grid stops further row entry for a staff member whose time
                    // cannot be posted. Focus moves back to the staff combo so another staff
                    // member can be picked.
                    grd_TimeSheet.Enabled = false;
                    // DialogResult.None keeps the dialog open after a refused save. Every false
                    // return in this method that comes after the staff check does the same.
                    DialogResult = DialogResult.None;
                    boolRowValidated = false;
                    return false;
                }
                else if (strStatus == "W")
                    if (RelateMessage.MsgConfirmation("The status of this Staff is set as '" + stu.Description + "'. \n " + "Are you sure you want to continue?") == DialogResult.No)
                    {
                        RelateFunctions.SetFocus(cmb_Staff);
                        DialogResult = DialogResult.None;
                        boolRowValidated = false;
                        return false;
                    }
            }
            // A true boolValidated means an earlier pass already did the work. The flag is used up
            // here and true is returned without inserting anything. The next call that finds it
            // false runs the full save.
            if (boolValidated)
            {
                boolValidated = false;
                return true;
            }
            else
            {
                boolValidated = false;
                // boolValidating is true only while PopulateDataObject runs, and it is cleared
                // whichever way that call ends.
                boolValidating = true;
                if (!PopulateDataObject())
                {
                    DialogResult = DialogResult.None;
                    boolRowValidated = false;
                    boolValidating = false;
                    return false;
                }
                boolValidating = false;
                var stheader = new TimeSheetData();
                var obj = new TimeSheetData();
                obj.sYearFlag = strYearFlag;
                // Only entries whose ID is not above zero are inserted, so entries saved on an
                // earlier call are skipped. For example, entries with IDs 12, 0 and 0 give two
                // InsertData calls. A failed insert shows its error, the loop goes on, and the
                // method can still return true.
                for (int i = 0; i < TimeValues.Count; i++)
                {
                    obj = TimeValues[i] as TimeSheetData;
                    if (obj.ID > 0)
                        continue;
                    if (!obj.InsertData())
                        RelateMessage.ShowException("Inserting Time Sheet", obj.ErrorMsg);
                    else
                    {
                        int intID;
                        intID = obj.ID;
                        // After a successful insert, obj.ID holds the stored record's ID, and it
                        // is copied into the grid row given by obj.RowIndex.
                        gridView1.SetRowCellValue(obj.RowIndex, col_ID, intID);
                        // A row entered by day is a week line: ID -1, its records' IDs listed in MultyID.
                        if (BoolMultyUnits(obj.RowIndex))
                        {
                            gridView1.SetRowCellValue(obj.RowIndex, col_ID, -1);
                            // Worked example: with an empty MultyID and a new ID of 57, the text
                            // ",57" is trimmed to "57". A later ID of 58 gives "57,58".
                            gridView1.SetRowCellValue(obj.RowIndex, col_MultyID, (GetCellValue(obj.RowIndex, col_MultyID) + "," + intID).TrimStart(','));
                        }
                        // Batch, staff and year prefix are taken from the last record inserted
                        // successfully. If nothing was inserted, the values already held by the
                        // form are passed to UpdateHeader.
                        intBatchID = obj.BatchID;
                        intStaffID = obj.StaffID;
                        intYrPrefix = obj.YrPrefix;
                    }
                }
                // The header fields come straight from the form controls. Any conversion or update
                // error lands in the catch below. Records inserted above stay inserted when that
                // happens.
                try
                {
                    stheader.Connection = RelateVariables.Conn;
                    stheader.PostDate = cmb_DatePosted.Date;
                    stheader.BatchDate = cmb_BatchDate.Date;
                    stheader.RefNo = txt_RefNo.Text.Trim();
                    // Throws on an empty or non-numeric total label. The catch below then reports
                    // the error, and the method returns false.
                    stheader.AccUnits = Convert.ToDouble(lblTotAccHours.Text);
                    stheader.LogonUser = intStaffID;
                    if (chkRev.Checked)
                    {
                        stheader.Reviewed = "Yes";
                        // The reviewer's name in txtRevBy is turned into a staff ID by looking it
                        // up in the Staff table's Name column.
                        stheader.ReviewedBy = RelateFunctions.GetID("Staff", "Name", txtRevBy.Text.Trim());
                        // Convert.ToDateTime throws when txtRevOn does not hold a date. The catch
                        // below then reports it.
                        stheader.ReviewedOn = Convert.ToDateTime(txtRevOn.Text.Trim());
                    }
                    else
                    {
                        // An unreviewed header is saved with ReviewedBy 0 and the current time as
                        // ReviewedOn.
                        stheader.Reviewed = "No";
                        stheader.ReviewedBy = 0;
                        stheader.ReviewedOn = DateTime.Now;
                    }
                    // The header is identified by staff, batch and year prefix, which usually come
                    // from the inserts above.
                    stheader.UpdateHeader(intStaffID, intBatchID, intYrPrefix);
                }
                catch (Exception ex)
                {
                    RelateMessage.ShowException("Saving Time Sheet", ex.Message);
                    DialogResult = DialogResult.None;
                    return false;
                }
                // The change and lookup flags are cleared only after the header update has
                // succeeded.
                boolControlChanged = false;
                boolLookup = false;
                return true;
            }
        }

        /// <summary>
        /// Sets the initial values of rate row when
        /// a new row is added.
        /// </summary>
        private void InitialiseRow()
        {
            // A negative handle means the focus is not on a data row, and nothing is filled in.
            // Otherwise each numeric cell whose text is empty gets 0, and cells that already hold
            // values are left unchanged.
            var intActualRow = gridView1.FocusedRowHandle;
            if ( intActualRow < 0 )
                return;
            if ( GetCellValue ( gridView1.FocusedRowHandle, col_Units ) == "" )
                gridView1.SetRowCellValue ( intActualRow, col_Units, 0 );
            if ( GetCellValue ( gridView1.FocusedRowHandle, col_Mon ) == "" )
                gridView1.SetRowCellValue ( intActualRow, col_Mon, 0 );
            if ( GetCellValue ( gridView1.FocusedRowHandle, col_Tue ) == "" )
                gridView1.SetRowCellValue ( intActualRow, col_Tue, 0 );
            if ( GetCellValue ( gridView1.FocusedRowHandle, col_Wed ) == "" )
                gridView1.SetRowCellValue ( intActualRow, col_Wed, 0 );
            if ( GetCellValue ( gridView1.FocusedRowHandle, col_Thu ) == "" )
                gridView1.SetRowCellValue ( intActualRow, col_Thu, 0 );
            if ( GetCellValue ( gridView1.FocusedRowHandle, col_Fri ) == "" )
                gridView1.SetRowCellValue ( intActualRow, col_Fri, 0 );
            if ( GetCellValue ( gridView1.FocusedRowHandle, col_Sat ) == "" )
                gridView1.SetRowCellValue ( intActualRow, col_Sat, 0 );
            if ( GetCellValue ( gridView1.FocusedRowHandle, col_Sun ) == "" )
                gridView1.SetRowCellValue ( intActualRow, col_Sun, 0 );
            if ( GetCellValue ( gridView1.FocusedRowHandle, col_Rate ) == "" )
                gridView1.SetRowCellValue ( intActualRow, col_Rate, 0 );
            if ( GetCellValue ( gridView1.FocusedRowHandle, col_RateAmount ) == "" )
                gridView1.SetRowCellValue ( intActualRow, col_RateAmount, 0 );
            if ( GetCellValue ( gridView1.FocusedRowHandle, col_Amount ) == "" )
                gridView1.SetRowCellValue ( intActualRow, col_Amount, 0 );
            // UpdateCurrentRow commits the filled-in values to the row's data source.
            gridView1.UpdateCurrentRow ();
        }

        private void gridView1_ValidatingEditor ( object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e )
        {
            // An empty Units entry is committed as "0" and an empty Rate entry as "1". This
            // happens before the row check, so it applies on any focused row.
            if ( gridView1.FocusedColumn == col_Units )
            {
                if ( e.Value.ToString () == "" )
                    e.Value = "0";
            }

            if ( gridView1.FocusedColumn == col_Rate )
            {
                if ( e.Value.ToString () == "" )
                    e.Value = "1";
            }

            // boolInvalidGridVal is cleared at the start of every cell validation.
            boolInvalidGridVal = false;
            var intActualRow = 0;
            intActualRow = gridView1.FocusedRowHandle;
            if ( intActualRow < 0 )
                return;
            try
            {
                boolInvalidGridVal = false;

                // The edited day value is written into the row at once, because getTotalUnits
                // reads the row's cells. The editor's value is not yet in the row while this event
                // runs.
                if ( gridView1.FocusedColumn == col_Mon )
                    gridView1.SetRowCellValue ( intActualRow, col_Mon, e.Value );
                if ( gridView1.FocusedColumn == col_Tue )
                    gridView1.SetRowCellValue ( intActualRow, col_Tue, e.Value );
                if ( gridView1.FocusedColumn == col_Wed )
                    gridView1.SetRowCellValue ( intActualRow, col_Wed, e.Value );
                if ( gridView1.FocusedColumn == col_Thu )
                    gridView1.SetRowCellValue ( intActualRow, col_Thu, e.Value );
                if ( gridView1.FocusedColumn == col_Fri )
                    gridView1.SetRowCellValue ( intActualRow, col_Fri, e.Value );
                if ( gridView1.FocusedColumn == col_Sat )
                    gridView1.SetRowCellValue ( intActualRow, col_Sat, e.Value );
                if ( gridView1.FocusedColumn == col_Sun )
                    gridView1.SetRowCellValue ( intActualRow, col_Sun, e.Value );

                if ( gridView1.FocusedColumn == col_Mon | gridView1.FocusedColumn == col_Tue | gridView1.FocusedColumn == col_Wed | gridView1.FocusedColumn == col_Thu | gridView1.FocusedColumn == col_Fri | gridView1.FocusedColumn == col_Sat | gridView1.FocusedColumn == col_Sun)
                {
                    // Any day edit recomputes the row's Units from the day columns. For example,
                    // Mon 3 and Wed 4.5 give 7.5.
                    double dblVal = getTotalUnits ( intActualRow );
                    gridView1.SetRowCellValue ( intActualRow, col_Units, dblVal );
                }

                // Rate amount and amount are recalculated after an Amount edit or any day edit.
                if ( gridView1.FocusedColumn == col_Amount || gridView1.FocusedColumn == col_Mon || gridView1.FocusedColumn == col_Tue || gridView1.FocusedColumn == col_Wed || gridView1.FocusedColumn == col_Thu || gridView1.FocusedColumn == col_Fri || gridView1.FocusedColumn == col_Sat || gridView1.FocusedColumn == col_Sun )
                {
                    try
                    {
                        ActiveRowObj.Connection = RelateVariables.Conn;
                        ActiveRowObj.StaffID = intStaffID;
                        intActualRow = 0;
                        intActualRow = gridView1.FocusedRowHandle;
                        if ( intActualRow < 0 )
                            return;
                        if ( e.Value == null )
                            return;
                        if ( e.Value.ToString () == "" )
                            return;


                        if ( e.Value.ToString () == "-" )
                            return;
                        if ( e.Value.ToString () == "." )
                            return;
                        if ( GetCellValue ( intActualRow, col_RateAmount ) == "-" )
                            return;
                        if ( GetCellValue ( intActualRow, col_RateAmount ) == "." )
                            return;
                        if ( GetCellValue ( intActualRow, col_Amount ) == "-" )
                            return;
                        if ( GetCellValue ( intActualRow, col_Amount ) == "." )
                            return;

                        double dblEditedRateAmt;
                        double dblRateAmt;
                        // A Rate of "0" means the row keeps its own rate amount with no lookup.
                        // For example, 7.5 total units at a rate amount of 40 give an Amount of
                        // 300. When the total is 0, the rate amount is also reset to 0.
                        if ( GetCellValue ( intActualRow, col_Rate ) == "0" )
                        {
                            if ( GetCellValue ( intActualRow, col_RateAmount ) == "" )
                                return;
                            double dblAmount = getTotalUnits ( intActualRow ) * Convert.ToDouble ( GetCellValue ( intActualRow, col_RateAmount ) );
                            gridView1.SetRowCellValue ( intActualRow, col_Amount, RoundOffCurrency ( dblAmount ) );
                            if ( getTotalUnits ( intActualRow ) == 0 )
                                gridView1.SetRowCellValue ( intActualRow, col_RateAmount, 0 );
                            return;
                        }
                        // The client code in the row is turned into an ID; an empty client code
                        // gives 0.
                        if ( GetCellValue ( intActualRow, col_Client ) != "" )
                            ActiveRowObj.ClientID =
                                RelateFunctions.GetID ("Client", "Code", gridView1.GetRowCellValue(gridView1.FocusedRowHandle, col_Client).ToString ());
                        else
                            ActiveRowObj.ClientID = 0;

                        // Without a WIP code, no rate can be looked up, so the recalculation stops
                        // here.
                        if ( GetCellValue ( intActualRow, col_WIPDr ) == "" )
                            return;
                        ActiveRowObj.WIPDrID =
                            RelateFunctions.GetID ("WIPAnalysis", "Code", GetCellValue(intActualRow, col_WIPDr));
                        if ( e.Value.ToString () == "" )
                            return;
                        if ( GetCellValue ( intActualRow, col_Rate ) == "" )
                            return;
                        // Only a single-digit rate code goes on. For example, "3" becomes RateID
                        // 3, while "12" or "a" ends the recalculation. A rate of "0" has already
                        // been handled above.
                        if ( GetCellValue ( intActualRow, col_Rate ).ToString ().Trim ().Length == 1 )
                        {
                            if ( !Char.IsDigit ( Convert.ToChar ( GetCellValue ( intActualRow, col_Rate ).ToString ().Trim () ) ) )
                                return;
                        }
                        else
                            return;
                        ActiveRowObj.RateID = Convert.ToInt32 ( GetCellValue ( intActualRow, col_Rate ) );


                        // The job ID is found by the job code within the client just resolved. An
                        // empty job code gives 0.
                        if ( GetCellValue ( intActualRow, col_Job ) != "" )
                            ActiveRowObj.JobID =
                                RelateFunctions.GetJobID (ActiveRowObj.ClientID, "Code", GetCellValue(intActualRow, col_Job));
                        else
                            ActiveRowObj.JobID = 0;
                        // These checks run in order from Monday to Sunday, so TranDate ends up as
                        // the date of the last day with a non-zero value. For example, Tue 2 and
                        // Thu 3 give Thursday's date.
                        if ( gridView1.GetRowCellValue ( intActualRow, col_Mon ) != null )
                            if ( Convert.ToDouble ( gridView1.GetRowCellValue ( intActualRow, col_Mon ).ToString () ) != 0 )
                                ActiveRowObj.TranDate = GetTranDate ( intActualRow, col_Mon );
                        if ( gridView1.GetRowCellValue ( intActualRow, col_Tue ) != null )
                            if ( Convert.ToDouble ( gridView1.GetRowCellValue ( intActualRow, col_Tue ).ToString () ) != 0 )
                                ActiveRowObj.TranDate = GetTranDate ( intActualRow, col_Tue );
                        if ( gridView1.GetRowCellValue ( intActualRow, col_Wed ) != null )
                            if ( Convert.ToDouble ( gridView1.GetRowCellValue ( intActualRow, col_Wed ).ToString () ) != 0 )
                                ActiveRowObj.TranDate = GetTranDate ( intActualRow, col_Wed );
                        if ( gridView1.GetRowCellValue ( intActualRow, col_Thu ) != null )
                            if ( Convert.ToDouble ( gridView1.GetRowCellValue ( intActualRow, col_Thu ).ToString () ) != 0 )
                                ActiveRowObj.TranDate = GetTranDate ( intActualRow, col_Thu );
                        if ( gridView1.GetRowCellValue ( intActualRow, col_Fri ) != null )
                            if ( Convert.ToDouble ( gridView1.GetRowCellValue ( intActualRow, col_Fri ).ToString () ) != 0 )
                                ActiveRowObj.TranDate = GetTranDate ( intActualRow, col_Fri );
                        if ( gridView1.GetRowCellValue ( intActualRow, col_Sat ) != null )
                            if ( Convert.ToDouble ( gridView1.GetRowCellValue ( intActualRow, col_Sat ).ToString () ) != 0 )
                                ActiveRowObj.TranDate = GetTranDate ( intActualRow, col_Sat );
                        if ( gridView1.GetRowCellValue ( intActualRow, col_Sun ) != null )
                            if ( Convert.ToDouble ( gridView1.GetRowCellValue ( intActualRow, col_Sun ).ToString () ) != 0 )
                                ActiveRowObj.TranDate = GetTranDate ( intActualRow, col_Sun );


                        dblRateAmt = 0;
                        // The base rate comes from GetRateAmout, and CalculateRateAmount then
                        // adjusts it for the client, WIP code and job. The result is stored as the
                        // row's rate amount.
                        dblRateAmt = ActiveRowObj.GetRateAmout ( false );
                        dblEditedRateAmt = ActiveRowObj.CalculateRateAmount(ActiveRowObj.ClientID, ActiveRowObj.WIPDrID, ActiveRowObj.JobID, dblRateAmt);
                        gridView1.SetRowCellValue ( intActualRow, col_RateAmount, dblEditedRateAmt );

                        // The amount uses the row's total units, which getTotalUnits already gives
                        // in hours. It is skipped when the edited value is 0.
                        if ( e.Value.ToString () != "" )
                            if ( Convert.ToDouble ( e.Value.ToString () ) != 0 )
                            {
                                double dblAmount = dblEditedRateAmt * getTotalUnits ( intActualRow );
                                gridView1.SetRowCellValue ( intActualRow, col_Amount, RoundOffCurrency ( dblAmount ) );
                                gridView1.SetRowCellValue ( intActualRow, col_NetAmount, RoundOffCurrency ( dblAmount ) );
                            }
                    }
                    catch
                    {
                    }
                }
                // Choosing a client on a row whose rate is 0 or 1 sets the rate to 1 and looks up
                // its rate amount again. A rate above 1 is left as it is, and a DBNull rate skips
                // the lookup.
                if ( gridView1.FocusedColumn == col_Client )
                {
                    if ( e.Value.ToString () != "" )
                    {
                        if ( gridView1.GetRowCellValue ( intActualRow, col_Rate ) != DBNull.Value )
                        {
                            if ( Convert.ToInt32 ( gridView1.GetRowCellValue ( intActualRow, col_Rate ).ToString () ) <= 1 )
                            {
                                gridView1.SetRowCellValue ( intActualRow, col_Rate, 1 );
                                ActiveRowObj.Connection = RelateVariables.Conn;
                                ActiveRowObj.StaffID = intStaffID;
                                if ( GetCellValue ( intActualRow, col_Client ) != "" )
                                    ActiveRowObj.ClientID =
                                        RelateFunctions.GetID ("Client", "Code", gridView1.GetRowCellValue(gridView1.FocusedRowHandle, col_Client).ToString ());
                                else
                                    ActiveRowObj.ClientID = 0;
                                if ( GetCellValue ( intActualRow, col_WIPDr ) != "" )
                                    ActiveRowObj.WIPDrID =
                                        RelateFunctions.GetID ("WIPAnalysis", "Code",gridView1.GetRowCellValue(gridView1.FocusedRowHandle, col_WIPDr).ToString () );
                                // No job lookup happens here, so CalculateRateAmount gets whatever
                                // JobID ActiveRowObj still holds from an earlier edit.
                                ActiveRowObj.RateID = 1;
                                double dblRateAmt = 0;
                                dblRateAmt = ActiveRowObj.GetRateAmout ( false );
                                double dblEditedRateAmt =
                                    ActiveRowObj.CalculateRateAmount(ActiveRowObj.ClientID, ActiveRowObj.WIPDrID,
                                        ActiveRowObj.JobID, dblRateAmt);
                                gridView1.SetRowCellValue ( intActualRow, col_RateAmount, dblEditedRateAmt );
                                if ( GetCellValue ( intActualRow, col_Units ) != "" )
                                {
                                    // This amount uses the Units cell converted by GetTimeUnits
                                    // for the configured time unit type, not the day-column total
                                    // used in the day-edit branch.
                                    double dblAmount = dblEditedRateAmt * RelateFunctions.GetTimeUnits ( RelateSettings.TimeUnitType, Convert.ToDouble ( GetCellValue ( intActualRow, col_Units ) ) );
                                    gridView1.SetRowCellValue ( intActualRow, col_Amount, RoundOffCurrency ( dblAmount ) );
                                    gridView1.SetRowCellValue ( intActualRow, col_NetAmount, RoundOffCurrency ( dblAmount ) );
                                }
                            }
                            // The form's totals are refreshed after a client change, whether or
                            // not the rate was recalculated.
                            setTotalUnits ();
                        }
                    }
                    else
                    {
                        // Clearing the client zeroes the rate, rate amount and amount before the
                        // totals are refreshed.
                        gridView1.SetRowCellValue ( intActualRow, col_Rate, 0 );
                        gridView1.SetRowCellValue ( intActualRow, col_RateAmount, 0 );
                        gridView1.SetRowCellValue ( intActualRow, col_Amount, 0 );
                        setTotalUnits ();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the rate-1 charge rate for the current staff member. SetRateSource decides
        /// whether the rate is looked up by grade, using GradeID, or by staff, using StaffID. Any
        /// other rate source, or any exception, gives 0.
        /// </summary>
        private double SetDefaultRates()
        {
            double dblVal = 0;
            try
            {
                var obj = new TimeSheetData();
                obj.Connection = RelateVariables.Conn;
                obj.StaffID = intStaffID;
                obj.SetRateSource();
                obj.RateID = 1;
                if (obj.RateSource == "Grade")
                    return obj.GetStaffOrGradeRateAmout ( "Grade", obj.GradeID, false );
                if (obj.RateSource == "Staff")
                    return obj.GetStaffOrGradeRateAmout ( "Staff", obj.StaffID, false );
                return dblVal;
            }
            catch
            {
                return dblVal;
            }
        }

        /// <summary>
        /// Returns the rate-1 cost rate for the current staff member, looked up by grade or staff
        /// in the same way as SetDefaultRates. An unrecognised rate source or any exception gives
        /// 0.
        /// </summary>
        private double SetDefaultCost()
        {
            double dblVal = 0;
            try
            {
                var obj = new TimeSheetData();
                obj.Connection = RelateVariables.Conn;
                obj.StaffID = intStaffID;
                obj.SetRateSource();
                obj.RateID = 1;
                if (obj.RateSource == "Grade")
                    return obj.GetStaffOrGradeCostRate ( "Grade", obj.GradeID );
                if (obj.RateSource == "Staff")
                    return obj.GetStaffOrGradeCostRate ( "Staff", obj.StaffID );
                return dblVal;
            }
            catch
            {
                return dblVal;
            }
        }
    }
}
