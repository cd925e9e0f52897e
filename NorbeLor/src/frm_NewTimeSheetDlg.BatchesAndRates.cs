/*
 * Lets the user pick a timesheet batch for a staff member, turns that choice into a start and end
 * date, and works out the staff member's accountable hours across those dates. It also sets up the
 * grid around the batch: day-column captions, numeric key filtering, and rate and amount lookups.
 * The shared fields dtPracticeStartDate, dtBatchStartDate and dtBatchEndDate link the steps:
 * SetBatchComboBox sets the first, SetBatchDates sets the other two, and SetColumnName,
 * GetBatchAccountableUnits and OpenRateLookup read them afterwards. In Add mode, choosing a staff
 * member runs the chain in this order: refill combo, SetMaxBatchNumber, BatchNameChange,
 * SetColumnName, then a new reference number. Changing the batch runs BatchNameChange and then
 * SetColumnName.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Relate;

namespace NorbeLor
{
    public partial class frm_NewTimeSheetDlg : frm_Master
    {
        // Enter name value scroll combo box.

        private void SetBatchComboBox()
        {
            // dtPracticeStartDate is a form field, not a local. SetBatchDates later uses it as the
            // lower limit for batch dates, so this method must run first for that limit to match
            // the current settings.
            DateTime dtPracticeEndDate = RelateSettings.PracticeYearEnd;
            dtPracticeStartDate = RelateSettings.PracticeYearStart;

            // For "None", only the label changes and no items are loaded. SetBatchDates then uses
            // the whole practice year.
            if (RelateSettings.BatchPeriod == "None")
            {
                lbl_BatchName.Text = "Batch No.";
            }

            if (RelateSettings.BatchPeriod == "Week")
            {
                // Get combo box items.
                lbl_BatchName.Text = "Week No.";
                // Weeks are loaded only for the practice year itself. Unlike the fortnight, month
                // and daily periods, there is no second load from 1 January and no future
                // half-year.
                RelateFunctions.LoadWeekComboItems(dtPracticeStartDate, dtPracticeEndDate, cmb_BatchName);
            }

            if (RelateSettings.BatchPeriod == "Fortnight")
            {
                // Get combo box items.
                lbl_BatchName.Text = "Fortnight No.";
                // Loads items in 14-day steps over the practice year. When the year spans two
                // calendar years, a second load starts at 1 January of the end year.
                RelateFunctions.LoadWeekComboItems(14, dtPracticeStartDate, dtPracticeEndDate, cmb_BatchName);
                if (dtPracticeStartDate.Year != dtPracticeEndDate.Year)
                {
                    RelateFunctions.LoadWeekComboItems(14, new DateTime(dtPracticeEndDate.Year, 1, 1), dtPracticeEndDate, cmb_BatchName);
                }

                // The future range runs from the day after year end to 182 days after it, so
                // batches beyond the current year can be chosen. Example: year end 30 Jun 2024
                // gives 1 Jul 2024 to 29 Dec 2024, all in one calendar year, so no second load.
                // Year end 31 Aug 2024 gives 1 Sep 2024 to 1 Mar 2025, which adds a second load
                // from 1 Jan 2025.
                DateTime dtFutStartDate = RelateSettings.PracticeYearEnd.AddDays(1);
                DateTime dtFutEndDate = RelateSettings.PracticeYearEnd.AddDays(182);
                RelateFunctions.LoadWeekComboItems(14, dtFutStartDate, dtFutEndDate, cmb_BatchName);
                if (dtFutStartDate.Year != dtFutEndDate.Year)
                {
                    RelateFunctions.LoadWeekComboItems(14, new System.DateTime(dtFutEndDate.Year, 1, 1), dtFutEndDate, cmb_BatchName);
                }
            }

            if (RelateSettings.BatchPeriod == "Month")
            {
                lbl_BatchName.Text = "Month";
                // Months follow the same pattern as fortnights: the practice year, a split at 1
                // January when the year crosses a calendar year, then the following 182 days split
                // the same way.
                RelateFunctions.LoadMonthComboItems(dtPracticeStartDate, dtPracticeEndDate, cmb_BatchName);
                if (dtPracticeStartDate.Year != dtPracticeEndDate.Year)
                {
                    RelateFunctions.LoadMonthComboItems(new System.DateTime(dtPracticeEndDate.Year, 1, 1), dtPracticeEndDate, cmb_BatchName);
                }
                DateTime dtFutStartDate = RelateSettings.PracticeYearEnd.AddDays(1);
                DateTime dtFutEndDate = RelateSettings.PracticeYearEnd.AddDays(182);
                RelateFunctions.LoadMonthComboItems(dtFutStartDate, dtFutEndDate, cmb_BatchName);
                if (dtFutStartDate.Year != dtFutEndDate.Year)
                {
                    RelateFunctions.LoadMonthComboItems(new System.DateTime(dtFutEndDate.Year, 1, 1), dtFutEndDate, cmb_BatchName);
                }
            }

            if (RelateSettings.BatchPeriod == "Daily")
            {
                lbl_BatchName.Text = "Date";
                // Days follow the same pattern again, using the day loader.
                RelateFunctions.LoadDayComboItems(dtPracticeStartDate, dtPracticeEndDate, cmb_BatchName);
                if (dtPracticeStartDate.Year != dtPracticeEndDate.Year)
                {
                    RelateFunctions.LoadDayComboItems(new System.DateTime(dtPracticeEndDate.Year, 1, 1), dtPracticeEndDate, cmb_BatchName);
                }
                DateTime dtFutStartDate = RelateSettings.PracticeYearEnd.AddDays(1);
                DateTime dtFutEndDate = RelateSettings.PracticeYearEnd.AddDays(182);
                RelateFunctions.LoadDayComboItems(dtFutStartDate, dtFutEndDate, cmb_BatchName);
                if (dtFutStartDate.Year != dtFutEndDate.Year)
                {
                    RelateFunctions.LoadDayComboItems(new System.DateTime(dtFutEndDate.Year, 1, 1), dtFutEndDate, cmb_BatchName);
                }
            }
        }

        /// <summary>
        /// Returns the next reference number as text: the highest numeric RefNo among this staff
        /// member's 'Time' rows in WIP with YEARFLAG 'C', plus one. Every path that cannot produce
        /// a number, including an exception, returns "1". Example: a highest RefNo of 41 gives
        /// "42".
        /// </summary>
        private string GenReferenceNumber()
        {
            string strSQL;
            string strValue;
            SqlCommand objSQLCmd = null;
            SqlDataReader objSQLReader = null;

            try
            {
                // Get maximum reference number.
                strSQL = "SELECT  Max(cast(RefNo as int)) as MaxRefNo FROM WIP WHERE TranType = 'Time' and staffid = @staffid AND IsNumeric(RefNo) <> 0 AND YEARFLAG = 'C'";
                objSQLCmd = new SqlCommand(strSQL, RelateVariables.Conn);
                // Uses the shared connection, opens it only when it is closed, and leaves it open
                // afterwards for other callers.
                if (RelateVariables.Conn.State == ConnectionState.Closed)
                {
                    RelateVariables.Conn.Open();
                }

                objSQLCmd.Parameters.Add(new SqlParameter("@staffid", SqlDbType.Int));
                objSQLCmd.Parameters["@staffid"].Value = intStaffID;

                objSQLReader = objSQLCmd.ExecuteReader();
                if (objSQLReader.Read())
                {
                    // When no rows match, MAX returns a database NULL. That arrives as
                    // DBNull.Value, not null, so it passes this test. Convert.ToString turns it
                    // into an empty string, which then goes to the IsNumeric check and, failing
                    // it, falls through to "1".
                    if (objSQLReader["MaxRefNo"] != null)
                    {
                        strValue = System.Convert.ToString(objSQLReader["MaxRefNo"]);
                        // A highest value of zero maps straight to "1", the same result as 0 + 1.
                        if (strValue == "0")
                        {
                            objSQLCmd.Dispose();
                            objSQLReader.Close();
                            return "1";
                        }

                        if (RelateFunctions.IsNumeric(strValue))
                        {
                            objSQLCmd.Dispose();
                            objSQLReader.Close();
                            return System.Convert.ToString(System.Convert.ToInt32(strValue) + 1);
                        }
                    }

                    objSQLCmd.Dispose();
                    objSQLReader.Close();
                    return "1";
                }
                else
                {
                    objSQLCmd.Dispose();
                    objSQLReader.Close();
                    return "1";
                }
            }
            catch
            {
                // Both objects are released here because an exception can happen before either one
                // is created or while the reader is open.
                if (objSQLReader != null) objSQLReader.Close();
                if (objSQLCmd != null) objSQLCmd.Dispose();
                return "1";
            }
        }

        /// <summary>
        /// Reloads dtblProspects with clients whose type is 'Prospect' and whose code is neither
        /// null nor empty. IsProspect looks codes up in this table. Clearing the columns as well as
        /// the rows lets Fill rebuild the schema from the query. The method uses its own connection
        /// rather than the shared one. It has no try block, so database errors reach the caller.
        /// </summary>
        private void GetProspects()
        {
            dtblProspects.Rows.Clear();
            dtblProspects.Columns.Clear();
            string strSQL;
            strSQL = "Select ID,Code, ClientType from client where ClientType = 'Prospect' and Code is not null and Code != ''";
            SqlConnection objSQLConn = new SqlConnection(RelateVariables.ConnectionString);
            objSQLConn.Open();
            SqlDataAdapter objSQLAdapt = new SqlDataAdapter(strSQL, objSQLConn);
            objSQLAdapt.Fill(dtblProspects);
            objSQLAdapt.Dispose();
            objSQLAdapt = null;
            objSQLConn.Close();
        }

        /// <summary>
        /// Reports whether the trimmed code matches any row loaded by GetProspects. An empty code
        /// returns false without a lookup. A null code throws at Trim, before the try.
        /// </summary>
        private bool IsProspect(string strCLCode)
        {
            strCLCode = strCLCode.Trim();
            bool boolValue = false;
            if (strCLCode.Length > 0)
            {
                try
                {
                    // Single quotes are doubled so the code stays inside the DataTable filter
                    // literal; for example, O'Brien becomes 'O''Brien'. Any match sets the result
                    // to true, and a filter error is swallowed so the result stays false.
                    foreach (DataRow rw in dtblProspects.Select("Code='" + strCLCode.Replace("'", "''") + "'"))
                    {
                        boolValue = true;
                    }
                }
                catch { }
            }
            return boolValue;
        }

        /// <summary>
        /// Pulls the batch number out of the combo text. Month text such as "2011/January" gives
        /// the month number 1. For other periods, the number after the last space is parsed. Any
        /// exception returns 0.
        /// </summary>
        private int GetBatchNumber(string strBatchMode)
        {
            try
            {
                // Check if the batch period is month, the value will not be an integer but a string e.g 2011/January
                if (RelateSettings.BatchPeriod == "Month")
                {
                    int intPos;
                    int intMonth;
                    // Takes the text after the first '/'. If there is no '/', IndexOf returns -1,
                    // so the whole string is kept. Empty text goes the same way and hits the
                    // default.
                    intPos = strBatchMode.IndexOf("/", 0, strBatchMode.Length);
                    strBatchMode = strBatchMode.Substring(intPos + 1, strBatchMode.Length - intPos - 1);
                    switch (strBatchMode)
                    {
                        case "January":
                            intMonth = 1;
                            break;
                        case "February":
                            intMonth = 2;
                            break;
                        case "March":
                            intMonth = 3;
                            break;
                        case "April":
                            intMonth = 4;
                            break;
                        case "May":
                            intMonth = 5;
                            break;
                        case "June":
                            intMonth = 6;
                            break;
                        case "July":
                            intMonth = 7;
                            break;
                        case "August":
                            intMonth = 8;
                            break;
                        case "September":
                            intMonth = 9;
                            break;
                        case "October":
                            intMonth = 10;
                            break;
                        case "November":
                            intMonth = 11;
                            break;
                        case "December":
                            intMonth = 12;
                            break;
                        // Any name not in the list, including empty text, becomes month 1.
                        default:
                            intMonth = 1;
                            break;
                    }
                    return intMonth;
                }
                else
                {
                    // The daily period also uses this branch. SetBatchDates treats its result as a
                    // day of the year.
                    if (strBatchMode.Trim() == "") return 0;
                    // Text with no space makes LastIndexOf return -1, and Substring(-1, ...)
                    // throws, so the catch returns 0. Example: text ending in " 17" returns 17.
                    int intPos = strBatchMode.LastIndexOf(" ");
                    string strValue = strBatchMode.Substring(intPos, strBatchMode.Length - intPos).Trim();
                    return System.Convert.ToInt32(strValue);
                }
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Returns the batch year. In Edit mode, a positive intYrPrefix wins. Otherwise the year is
        /// the first four characters of cmb_BatchName.Text; the parameter is only checked for being
        /// empty. Example: "2011/January" gives 2011.
        /// </summary>
        private int GetYear(string strBatch)
        {
            if (strAddEditMode == "Edit")
            {
                if (intYrPrefix > 0) return intYrPrefix;
                else
                {
                    // The Edit branch has no try, so text shorter than four characters, or not
                    // numeric, throws to the caller. Other modes return 0 in that case.
                    if (strBatch == "") return 0;
                    else return System.Convert.ToInt32(cmb_BatchName.Text.Trim().Substring(0, 4));
                }
            }
            else
            {
                try
                {
                    if (RelateSettings.BatchPeriod == "None") { }
                    if (strBatch == "") return 0;
                    return System.Convert.ToInt32(cmb_BatchName.Text.Trim().Substring(0, 4));
                }
                catch
                {
                    return 0;
                }
            }
        }

        private void SetBatchDates()
        {
            // Set batch date
            if (strAddEditMode == "ReadOnly" && RelateSettings.BatchPeriod != "Month" && RelateSettings.BatchPeriod != "Fortnight" && RelateSettings.BatchPeriod != "Daily")
            {
                // These practice-year defaults are overwritten straight away. ReadOnly mode uses
                // week arithmetic here; month, fortnight and daily periods use the paths below.
                dtBatchStartDate = dtPracticeStartDate;
                dtBatchEndDate = RelateSettings.PracticeYearEnd;
                // Each call parses the combo text again. The flag true asks for the batch start
                // and false for the end.
                dtBatchStartDate = RelateFunctions.GetWeekBatchStartEnd(true, GetBatchNumber(cmb_BatchName.Text.Trim()), GetYear(cmb_BatchName.Text.Trim()));
                dtBatchEndDate = RelateFunctions.GetWeekBatchStartEnd(false, GetBatchNumber(cmb_BatchName.Text.Trim()), GetYear(cmb_BatchName.Text.Trim()));
                lbl_WeekStart.Text = dtBatchStartDate.ToLongDateString();
                lbl_WeekEnd.Text = dtBatchEndDate.ToLongDateString();
                return;
            }

            // With no batch chosen, the batch covers the whole practice year.
            if (cmb_BatchName.Text.Trim() == "")
            {
                dtBatchStartDate = dtPracticeStartDate;
                dtBatchEndDate = RelateSettings.PracticeYearEnd;
            }
            else
            {
                if (RelateSettings.BatchPeriod == "None")
                {
                    dtBatchStartDate = RelateSettings.PracticeYearStart;
                    dtBatchEndDate = RelateSettings.PracticeYearEnd;
                }
                else
                {
                    if (RelateSettings.BatchPeriod == "Week")
                    {
                        dtBatchStartDate = RelateFunctions.GetWeekBatchStartEnd(true, GetBatchNumber(cmb_BatchName.Text.Trim()), GetYear(cmb_BatchName.Text.Trim()));
                        dtBatchEndDate = RelateFunctions.GetWeekBatchStartEnd(false, GetBatchNumber(cmb_BatchName.Text.Trim()), GetYear(cmb_BatchName.Text.Trim()));
                    }

                    if (RelateSettings.BatchPeriod == "Fortnight")
                    {
                        dtBatchStartDate = RelateFunctions.GetFortnightBatchStartEnd(true, GetBatchNumber(cmb_BatchName.Text.Trim()), GetYear(cmb_BatchName.Text.Trim()));
                        dtBatchEndDate = RelateFunctions.GetFortnightBatchStartEnd(false, GetBatchNumber(cmb_BatchName.Text.Trim()), GetYear(cmb_BatchName.Text.Trim()));
                    }

                    if (RelateSettings.BatchPeriod == "Month")
                    {
                        int intDays;
                        // Example: "2024/February" gives year 2024 and month 2, so 29 days, and
                        // the batch runs from 1 Feb 2024 to 29 Feb 2024. A year of 0 from GetYear
                        // makes DaysInMonth throw, and this method does not catch it.
                        intDays = DateTime.DaysInMonth(GetYear(cmb_BatchName.Text.Trim()), GetBatchNumber(cmb_BatchName.Text.Trim()));
                        dtBatchStartDate = new System.DateTime(GetYear(cmb_BatchName.Text.Trim()), GetBatchNumber(cmb_BatchName.Text.Trim()), 1);
                        dtBatchEndDate = new System.DateTime(GetYear(cmb_BatchName.Text.Trim()), GetBatchNumber(cmb_BatchName.Text.Trim()), intDays);
                    }

                    if (RelateSettings.BatchPeriod == "Daily")
                    {
                        DateTime date;
                        // The daily number counts days from 1 January of the batch year. Example:
                        // year 2024 and number 60 give 1 Jan + 59 days, which is 29 Feb 2024.
                        // Start and end are the same day.
                        date = new DateTime(GetYear(cmb_BatchName.Text.Trim()), 1, 1);
                        dtBatchStartDate = date.AddDays(GetBatchNumber(cmb_BatchName.Text.Trim()) - 1);
                        dtBatchEndDate = dtBatchStartDate;
                    }

                    if (RelateSettings.BatchPeriod == "None")
                    {
                        dtBatchStartDate = dtPracticeStartDate;
                        dtBatchEndDate = RelateSettings.PracticeYearEnd;
                    }

                    // The corrections below apply to the fortnight, month and daily periods. Week
                    // dates are kept as GetWeekBatchStartEnd returns them.
                    if (RelateSettings.BatchPeriod != "Week")
                    {
                        // Batch 1 always starts on 1 January of the batch year, so a first
                        // fortnight whose computed start falls in the previous December begins on
                        // 1 January instead.
                        if (GetBatchNumber(cmb_BatchName.Text.Trim()) == 1 && RelateSettings.BatchPeriod != "None")
                        {
                            dtBatchStartDate = new System.DateTime(GetYear(cmb_BatchName.Text.Trim()), 1, 1);
                            if (RelateSettings.BatchPeriod == "Daily") dtBatchEndDate = dtBatchStartDate;
                        }
                        // A batch that runs into the next calendar year is cut at 31 December of
                        // the batch year. For example, a computed range of 24 Dec 2024 to 6 Jan
                        // 2025 ends on 31 Dec 2024. For the daily period, the start moves to
                        // match.
                        if (dtBatchStartDate.Year < dtBatchEndDate.Year && RelateSettings.BatchPeriod != "None")
                        {
                            dtBatchEndDate = new System.DateTime(GetYear(cmb_BatchName.Text.Trim()), 12, 31);
                            if (RelateSettings.BatchPeriod == "Daily") dtBatchStartDate = dtBatchEndDate;
                        }

                        // No batch may start before the practice year starts.
                        if (dtBatchStartDate < dtPracticeStartDate) dtBatchStartDate = dtPracticeStartDate;
                        if (RelateSettings.BatchPeriod != "Fortnight")
                        {
                            // Month and daily ends more than 184 days past year end are reset to
                            // year end. Example: year end 30 Jun 2024 puts the limit at 31 Dec
                            // 2024.
                            if (dtBatchEndDate > RelateSettings.PracticeYearEnd.AddDays(184))
                                if (RelateSettings.BatchPeriod != "Week") dtBatchEndDate = RelateSettings.PracticeYearEnd;
                                else if (dtBatchEndDate > RelateSettings.PracticeYearEnd.AddDays(196)) dtBatchEndDate = RelateSettings.PracticeYearEnd;
                        }

                        // After the limits above, this keeps the end from falling before the
                        // start, which can collapse the batch to a single day.
                        if (dtBatchStartDate > dtBatchEndDate) dtBatchEndDate = dtBatchStartDate;
                    }
                    // The labels use the long date format of the current culture. OpenRateLookup
                    // parses lbl_WeekStart.Text back into a date.
                    lbl_WeekStart.Text = dtBatchStartDate.ToLongDateString();
                    lbl_WeekEnd.Text = dtBatchEndDate.ToLongDateString();
                }
            }
        }

        /// <summary>
        /// Adds up the accountable hours for each day from dtBatchStartDate to dtBatchEndDate and
        /// shows the total in two labels. With BatchParam true, it first refills the combo and
        /// recalculates the batch dates. BatchNameChange passes false so the combo is not refilled
        /// while a selection is being handled.
        /// </summary>
        private void GetBatchAccountableUnits(bool BatchParam)
        {
            if (RelateSettings.BatchPeriod == "None")
            {
                // The "None" period sets only this label and returns. lblTotAccHours and the
                // per-day labels keep their previous values.
                lbl_AccountableHours.Text = "0.00";
                return;
            }

            if (BatchParam)
            {
                SetBatchComboBox();
                if (strAddEditMode == "Add")
                {
                    SetMaxBatchNumber();
                } 
                
                    // Despite the indentation, SetBatchDates runs in every mode whenever
                    // BatchParam is true, not only in Add mode.
                    SetBatchDates();
            }


            double dblTotalHour = 0;
            double dblHour = 0;
            DateTime dtDate;
            dtDate = dtBatchStartDate;

            bool boolEntry = false;
            double dblMonHours = 0;
            double dblTueHours = 0;
            double dblWedHours = 0;
            double dblThuHours = 0;
            double dblFriHours = 0;
            double dblSatHours = 0;
            double dblSunHours = 0;
            double dblDefaultHints = 0;
            // Fills the seven weekday values, a default, and boolEntry by reference. boolEntry
            // decides which of the two loops below runs: false uses these staff values, true uses
            // the weekday values from RelateSettings.
            objAccUnitData.GetStaffDailyAccountableunits(intStaffID, ref boolEntry, ref dblMonHours, ref dblTueHours, ref dblWedHours, ref dblThuHours, ref dblFriHours, ref dblSatHours, ref dblSunHours, ref dblDefaultHints);
            dtTakeOnDate = RelateFunctions.GetDate("Staff", "TakeOnDate", intStaffID);
            dtLeavingDate = RelateFunctions.GetDate("Staff", "LeavingDate", intStaffID);

            if (boolEntry == false)
            {
                // Days after a non-blank leaving date end the loop, and days before a non-blank
                // take-on date are skipped. Example: decimal units, 8 hours Monday to Friday, and
                // a take-on date on the Wednesday of a Monday-to-Sunday batch give Wed + Thu + Fri
                // = 24.00.
                while (dtDate <= dtBatchEndDate)
                {
                    if (!RelateFunctions.IsBlankDate(dtLeavingDate))
                    {
                        if (dtDate > dtLeavingDate)
                        {
                            break;
                        }
                    }
                    if (!RelateFunctions.IsBlankDate(dtTakeOnDate))
                    {
                        if (dtDate < dtTakeOnDate)
                        {
                            dtDate = dtDate.AddDays(1);
                            continue;
                        }
                    }
                    dblHour = 0;
                    if (dtDate.DayOfWeek == DayOfWeek.Monday)
                    {
                        dblHour = dblMonHours;
                        // Each weekday label shows the value for the last matching date that was
                        // counted. Weekdays with no counted date keep their old text.
                        lbl_AccMon.Text = dblHour.ToString("0.00");
                    }
                    if (dtDate.DayOfWeek == DayOfWeek.Tuesday)
                    {
                        dblHour = dblTueHours;
                        lbl_AccTue.Text = dblHour.ToString("0.00");
                    }
                    if (dtDate.DayOfWeek == DayOfWeek.Wednesday)
                    {
                        dblHour = dblWedHours;
                        lbl_AccWed.Text = dblHour.ToString("0.00");
                    }
                    if (dtDate.DayOfWeek == DayOfWeek.Thursday)
                    {
                        dblHour = dblThuHours;
                        lbl_AccThu.Text = dblHour.ToString("0.00");
                    }
                    if (dtDate.DayOfWeek == DayOfWeek.Friday)
                    {
                        dblHour = dblFriHours;
                        lbl_AccFri.Text = dblHour.ToString("0.00");
                    }
                    if (dtDate.DayOfWeek == DayOfWeek.Saturday)
                    {
                        dblHour = dblSatHours;
                        lbl_AccSat.Text = dblHour.ToString("0.00");
                    }
                    if (dtDate.DayOfWeek == DayOfWeek.Sunday)
                    {
                        dblHour = dblSunHours;
                        lbl_AccSun.Text = dblHour.ToString("0.00");
                    }
                    if (RelateSettings.TimeUnitType == "Hours and Minutes") dblTotalHour += RelateFunctions.ConvertToDecimalHours(dblHour);
                    else dblTotalHour += dblHour;

                    dtDate = dtDate.AddDays(1);
                }
                // A zero total falls back to the default only in "Hours and Minutes" mode. In
                // other modes it stays 0.
                if (dblTotalHour == 0)
                {
                    if (RelateSettings.TimeUnitType == "Hours and Minutes") dblTotalHour = RelateFunctions.ConvertToDecimalHours(dblDefaultHints);
                }
            }

            dblHour = 0;
            // The date is reset because the first loop may have advanced it. boolEntry is fixed by
            // this point, so only one of the two loops runs.
            dtDate = dtBatchStartDate;

            if (boolEntry == true)
            {
                while (dtDate <= dtBatchEndDate)
                {
                    if (!RelateFunctions.IsBlankDate(dtLeavingDate))
                    {
                        if (dtDate > dtLeavingDate)
                        {
                            break;
                        }
                    }
                    if (!RelateFunctions.IsBlankDate(dtTakeOnDate))
                    {
                        if (dtDate < dtTakeOnDate)
                        {
                            dtDate = dtDate.AddDays(1);
                            continue;
                        }
                    }
                    dblHour = 0;
                    if (dtDate.DayOfWeek == DayOfWeek.Monday)
                    {
                        dblHour = RelateSettings.MondayAccountableUnits;
                        lbl_AccMon.Text = dblHour.ToString("0.00");
                    }
                    if (dtDate.DayOfWeek == DayOfWeek.Tuesday)
                    {
                        dblHour = RelateSettings.TuesdayAccountableUnits;
                        lbl_AccTue.Text = dblHour.ToString("0.00");
                    }
                    if (dtDate.DayOfWeek == DayOfWeek.Wednesday)
                    {
                        dblHour = RelateSettings.WednesdayAccountableUnits;
                        lbl_AccWed.Text = dblHour.ToString("0.00");
                    }
                    if (dtDate.DayOfWeek == DayOfWeek.Thursday)
                    {
                        dblHour = RelateSettings.ThursdayAccountableUnits;
                        lbl_AccThu.Text = dblHour.ToString("0.00");
                    }
                    if (dtDate.DayOfWeek == DayOfWeek.Friday)
                    {
                        dblHour = RelateSettings.FridayAccountableUnits;
                        lbl_AccFri.Text = dblHour.ToString("0.00");
                    }
                    if (dtDate.DayOfWeek == DayOfWeek.Saturday)
                    {
                        dblHour = RelateSettings.SaturdayAccountableUnits;
                        lbl_AccSat.Text = dblHour.ToString("0.00");
                    }
                    if (dtDate.DayOfWeek == DayOfWeek.Sunday)
                    {
                        dblHour = RelateSettings.SundayAccountableUnits;
                        lbl_AccSun.Text = dblHour.ToString("0.00");
                    }
                    if (RelateSettings.TimeUnitType == "Hours and Minutes") dblTotalHour += RelateFunctions.ConvertToDecimalHours(dblHour);
                    else dblTotalHour += dblHour;

                    dtDate = dtDate.AddDays(1);
                }
                if (dblTotalHour == 0)
                {
                    if (RelateSettings.TimeUnitType == "Hours and Minutes") dblTotalHour = RelateFunctions.ConvertToDecimalHours(dblDefaultHints);
                }
            }
            // The total goes back to hours-and-minutes form only for display. Both labels show the
            // same value.
            if (RelateSettings.TimeUnitType == "Hours and Minutes") dblTotalHour = RelateFunctions.ConvertToHoursMinutes(dblTotalHour);
            lbl_AccountableHours.Text = dblTotalHour.ToString("0.00");
            lblTotAccHours.Text = dblTotalHour.ToString("0.00");

        }

        private void cmb_Staff_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Unhooking the batch handlers stops the combo refill and selection changes below from
            // running BatchNameChange through cmb_BatchName_SelectedValueChanged. BatchNameChange
            // is called once, directly. Removing a new delegate works because delegates compare
            // equal by target and method.
            cmb_BatchName.SelectedIndexChanged -= new EventHandler(this.cmb_BatchName_SelectedIndexChanged);
            cmb_BatchName.SelectedValueChanged -= new EventHandler(this.cmb_BatchName_SelectedValueChanged);
            if (strAddEditMode == "Add")
            {
                // Order matters here. GetBatchAccountableUnits refills the combo and sets the
                // dates, BatchNameChange locks and validates the batch, and SetColumnName reads
                // the resulting dates.
                GetBatchAccountableUnits(true);
                SetMaxBatchNumber();
                BatchNameChange();
                SetColumnName();
                txt_RefNo.Text = GenReferenceNumber();
            }
            boolControlChanged = true;
            cmb_BatchName.SelectedIndexChanged += new System.EventHandler(this.cmb_BatchName_SelectedIndexChanged);
            cmb_BatchName.SelectedValueChanged += new System.EventHandler(this.cmb_BatchName_SelectedValueChanged);
        }

        private void SetColumnName()
        {
            // Captions each weekday column with its day of the month over the batch dates.
            // DayOfWeek numbers run from Sunday = 0 to Saturday = 6. Example: 1 to 7 Jan 2024
            // gives "MON 1" through "SUN 7". In longer batches, later dates overwrite earlier
            // ones. Columns with no date in the range keep their old caption.
            for (DateTime d = dtBatchStartDate; d <= dtBatchEndDate; d = d.AddDays(1))
            {
                int intValue = System.Convert.ToInt32(d.DayOfWeek);
                if (intValue == 1)
                {
                    gridView1.Columns["Mon"].Caption = "MON " + d.Day.ToString();
                }
                if (intValue == 2)
                {
                    gridView1.Columns["Tue"].Caption = "TUE " + d.Day.ToString();
                }

                if (intValue == 3)
                {
                    gridView1.Columns["Wed"].Caption = "WED " + d.Day.ToString();
                }

                if (intValue == 4)
                {
                    gridView1.Columns["Thu"].Caption = "THU " + d.Day.ToString();
                }

                if (intValue == 5)
                {
                    gridView1.Columns["Fri"].Caption = "FRI " + d.Day.ToString();
                }

                if (intValue == 6)
                {
                    gridView1.Columns["Sat"].Caption = "SAT " + d.Day.ToString();
                }

                if (intValue == 0)
                {
                    gridView1.Columns["Sun"].Caption = "SUN " + d.Day.ToString();
                }
            }
        }

        private void MaskDigit(KeyPressEventArgs e)
        {
            //	FROM WIZARD... Limit the editor to accept only numeric data 
            //  Note that we do want to accept backspace characters. 
            //  Note that we also want to accept "." (decimals). 
            string strPrevContent;
            // Reads the text already in the cell editor so a second leading minus can be refused.
            strPrevContent = gridView1.EditingValue.ToString();
            // Only digits, backspace, '-' and '.' get through. All other keys are marked as
            // handled and dropped.
            if (!Char.IsDigit(e.KeyChar) &&
                e.KeyChar != '\b' && e.KeyChar != '-' && e.KeyChar != '.')
            {
                e.Handled = true;
            }
            else if (e.KeyChar == '.')
            {
                e.Handled = false;
            }
            else
            {
                if (e.KeyChar == '-')
                {
                    // A '-' is refused only when the current value already starts with '-'. A '.'
                    // is always allowed.
                    if (strPrevContent.IndexOf('-', 0, strPrevContent.Length) == 0)
                    {
                        e.Handled = true;
                        return;
                    }
                }
                e.Handled = false;
            }
        }

        // Ensure the user only enters in numeric characters.

        private void txt_grdUnits_KeyPress(object sender, KeyPressEventArgs e)
        {
            MaskDigit(e);
        }

        private void txt_grdUnits_KeyDown(object sender, KeyEventArgs e)
        {
            // In view mode, shortcut keys in the grid editors do nothing.
            if (boolViewMode) return;
            InvokeShortCut(e);
        }

        private void txt_grdRateAmount_KeyPress(object sender, KeyPressEventArgs e)
        {
            MaskDigit(e);
        }

        private void txt_grdRateAmount_KeyDown(object sender, KeyEventArgs e)
        {
            if (boolViewMode) return;
            InvokeShortCut(e);
        }

        /// <summary>
        /// Recalculates the row Amount while a rate amount is typed. This happens only when the
        /// row's Rate cell is "0", meaning no rate was chosen from the lookup, so a manually
        /// entered rate amount drives the amount.
        /// </summary>
        private void txt_grdRateAmount_ValueChanging(object sender, ChangingEventArgs e)
        {
            try
            {
                boolControlChanged = true;
                int i = 0;
                i = gridView1.FocusedRowHandle;
                if (e.NewValue.ToString() == "") return;
                if (i < 0) return;
                if (GetCellValue(i, col_Rate) != "0") return;
                // Partial entries such as a lone '-' or '.', in the new value or in the Units and
                // Amount cells, are skipped because they cannot be converted yet.
                if (e.NewValue.ToString() == "-") return;
                if (e.NewValue.ToString() == ".") return;
                if (GetCellValue(i, col_Units) == "-") return;
                if (GetCellValue(i, col_Units) == ".") return;
                if (GetCellValue(i, col_Amount) == "-") return;
                if (GetCellValue(i, col_Amount) == ".") return;

                if (GetCellValue(i, col_Units) == "0")
                {
                    gridView1.SetRowCellValue(i, col_Amount, 0);
                    return;
                }


                // Example: if GetTimeUnits returns 2.5 for the row's units, a rate amount of 100
                // gives 250 before RoundOffCurrency. A conversion error is swallowed and leaves
                // Amount unchanged.
                double dblValue = RelateFunctions.GetTimeUnits
                    (RelateSettings.TimeUnitType , Convert.ToDouble(GetCellValue(i, col_Units))) * Convert.ToDouble(e.NewValue.ToString());
                gridView1.SetRowCellValue(i, col_Amount, RoundOffCurrency(dblValue));
            }
            catch { }
        }

        /// <summary>
        /// Opens the rate lookup for the focused data row and writes the chosen rate back into the
        /// grid. It needs a focused data row: a negative row handle returns at once.
        /// </summary>
        private void OpenRateLookup()
        {
            int i = 0;
            i = gridView1.FocusedRowHandle;
            if (i < 0) return;

            string strDate;
            DateTime dtDate;
            strDate = lbl_WeekStart.Text;
            dtDate = System.Convert.ToDateTime(null);
            // If the week-start label cannot be parsed, Convert.ToDateTime(null) gives
            // DateTime.MinValue, and that is what the dialog receives.
            try { dtDate = System.Convert.ToDateTime(strDate); }
            catch { dtDate = System.Convert.ToDateTime(null); }

            frm_RateLookup objDlg = new frm_RateLookup(intStaffID, dtDate);
            if (objDlg.ShowDialog(this) == DialogResult.OK)
            {
                boolNextRow = true;
                // With no rate amount and no cost amount, the rate, rate amount and amount are all
                // reset to 0 and the rate cell is reopened for editing.
                if (objDlg.RateAmount == 0 && objDlg.CostAmount == 0)
                {
                    RelateMessage.MsgInformation("Chargeout Rate No." + objDlg.Rate + " has not been defined for this staff");
                    grd_TimeSheet.Focus();
                    gridView1.FocusedColumn = col_Rate;
                    gridView1.FocusedRowHandle = i;
                    gridView1.SetRowCellValue(i, col_Rate, 0);
                    gridView1.SetRowCellValue(i, col_RateAmount, 0);
                    gridView1.SetRowCellValue(i, col_Amount, 0);
                    grd_TimeSheet.FocusedView.ShowEditor();
                }
                else if (objDlg.RateAmount != 0 && objDlg.CostAmount == 0)
                {
                    RelateMessage.MsgInformation("Cost Rate No." + objDlg.Rate + " has not been defined for this staff");
                    gridView1.SetRowCellValue(i, col_Rate, 0);
                }
                else
                {
                    gridView1.SetRowCellValue(i, col_Rate, objDlg.Rate);
                    // Only this branch accepts the chosen rate. FillAmount then fills the row's
                    // amounts from it.
                    FillAmount(objDlg.Rate);
                }

                // If the rate amount is still "0" after any branch, the rate is cleared and focus
                // returns to the rate cell. Otherwise focus moves to the Start column or the
                // Monday column.
                if (gridView1.GetRowCellValue(gridView1.FocusedRowHandle, col_RateAmount).ToString().Trim() == "0")
                {
                    grd_TimeSheet.Focus();
                    gridView1.FocusedColumn = col_Rate;
                    gridView1.FocusedRowHandle = i;
                    gridView1.SetRowCellValue(i, col_Rate, 0);
                    grd_TimeSheet.FocusedView.ShowEditor();
                }
                else
                {
                    if (StartFinishTime == "Yes") gridView1.FocusedColumn = col_Start;
                    else gridView1.FocusedColumn = col_Mon;

                    grd_TimeSheet.FocusedView.ShowEditor();
                }

                boolControlChanged = true;
            }
            // The dialog is disposed whether or not the user pressed OK.
            objDlg.Dispose();

            //   If this flag is set to NO,  system will prompt user to enter rate.
            if (boolAllowPostingZeroRate == false)
            {
                grd_TimeSheet.Focus();
                gridView1.FocusedColumn = col_Rate;
                gridView1.FocusedRowHandle = i;
                grd_TimeSheet.FocusedView.ShowEditor();
            }
        }

        private void cmb_grdRateID_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            OpenRateLookup();
        }

        private void cmb_grdRateID_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        private void cmb_grdRateID_KeyDown(object sender, KeyEventArgs e)
        {
            if (boolViewMode) return;
            // The key is matched by its enum name. InvokeShortCut still runs after F3 has opened
            // the lookup.
            if (System.Convert.ToString(e.KeyCode) == "F3")
            {
                OpenRateLookup();
            }
            InvokeShortCut(e);
        }

        private void cmb_BatchName_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void cmb_BatchName_SelectedValueChanged(object sender, EventArgs e)
        {
            // boolStart suppresses this handler while the form is still loading.
            if (boolStart) return;

            BatchNameChange();
            // SetColumnName must run after BatchNameChange, because it reads the dates that
            // BatchNameChange sets through SetBatchDates.
            SetColumnName();
        }

        private void BatchNameChange()
        {
            // Daily batches return here, so choosing a day does not take a lock, recalculate
            // dates, or update accountable hours.
            if (RelateSettings.BatchPeriod == "Daily") return;

            if (cmb_BatchName.Text.Trim() != "" && intStaffID > 0)
            {
                // The previous lock is released only when all three stored lock values are
                // positive. A new lock is then taken for this staff member, batch number and year.
                if (intLockStaffID > 0 && intLockBatchID > 0 && intLockYrPrefix > 0)
                    ReleaseLock(intLockStaffID, intLockBatchID, intLockYrPrefix);

                SetLock(intStaffID, GetBatchNumber(cmb_BatchName.Text.Trim()), GetYear(cmb_BatchName.Text.Trim()));
            }

            if (cmb_BatchName.Text.Trim() != "")
            {
                if (this.strAddEditMode == "Add")
                {
                    if (objAccUnitData.IsBatchExist(intStaffID, GetYear(cmb_BatchName.Text.Trim()), GetBatchNumber(cmb_BatchName.Text.Trim())))
                    {
                        RelateMessage.MsgInformation("Time Sheets for this staff with this\n" + lbl_BatchName.Text + " has already been entered");
                        // On a duplicate, the next item is selected. On the last item the
                        // selection stays where it is.
                        int i = cmb_BatchName.SelectedIndex;
                        // When the batch handlers are attached, setting SelectedIndex raises
                        // SelectedValueChanged, which runs this method again for the next item, so
                        // that item goes through the same duplicate check.
                        if (cmb_BatchName.Items.Count != i + 1)
                            cmb_BatchName.SelectedIndex = i + 1;
                        RelateFunctions.SetFocus(cmb_BatchName);
                    }
                }
            }

            boolControlChanged = true;
            try
            {
                boolControlChanged = true;
                // Text that does not match a combo item shows an error and returns, so the batch
                // dates and hours keep their previous values.
                if (RelateSettings.BatchPeriod != "None" && RelateSettings.BatchPeriod != "Daily")
                {
                    if (!RelateFunctions.IsValidComboTextEntry(cmb_BatchName))
                    {
                        RelateMessage.MsgInvalid(lbl_BatchName.Text);
                        RelateFunctions.SetFocus(cmb_BatchName);
                        return;
                    }
                }

                SetBatchDates();

                if (this.strAddEditMode == "Add")
                {
                     // Passing false here recalculates hours for the new dates without refilling
                     // the combo. Refilling would reset the selection being handled. Exceptions
                     // from this block are swallowed.
                     GetBatchAccountableUnits(false);
                }
            }
            catch { }


        }
    }
}
