/*
 * Loads leave, worked time, per-weekday contracted units and public holidays from the SQL database
 * into DataTables, then works out per-staff TOIL earned and leave taken in days from those tables.
 * GetLeaveTakenTable, GetAllOvertimeRecords and GetAllStaffDailyAccUnits are meant to be called
 * once and their tables passed into GetTOILEarned and GetHolidayStadyExamTaken for each staff
 * member, so the per-staff work filters in memory and makes no further queries. GetPublicHolidays
 * builds a holiday-plus-weekend table that IsInHoliday then searches by date. The loaders read
 * their date range from RelateSettings: the practice year when IsPYearAsBase is "Yes", otherwise
 * the current calendar year. Window redraw locking, HTML tag stripping and a foreground-window
 * owner wrapper sit alongside.
 */
using System;
using System.Data;
using DevExpress.XtraGrid.Views.Base;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace NorbeLor
{
   // Summary description for RelateFunctions.
    public partial class
     RelateFunctions
    {
        /// <summary>
        /// One Random created at type load and shared by every caller in the process, so repeated
        /// uses draw from one sequence and do not reseed on each call.
        /// </summary>
        private static System.Random RandomNumber = new Random();
        /// <summary>
        /// Public static flags, so one value is shared by the whole process and any caller can read
        /// or change it.
        /// </summary>
        public static bool boolShowMessagePrevious = false;
        public static bool boolShowMessageCurrent = false;

        ///<summary>
        /// Gets all leave taken that need accumulation.    
        ///<summary>
        public static System.Data.DataTable GetLeaveTakenTable(DataTable dtblLeaveTaken)
        {
            // Returns one row per staff member, leave code and day, with that day's leave units
            // summed into TotUnits.
            string strSQLAll;

            // Practice-year window: from PracticeYearStart to the day before its first
            // anniversary, so it covers exactly one year of dates.
            DateTime dt1 = RelateSettings.PracticeYearStart;
            DateTime dt2 =  RelateSettings.PracticeYearStart.AddYears(1).AddDays(-1);
            string strLeaveCondition;

            // A caller's table is reused rather than replaced: its columns and rows are wiped and
            // the fixed schema below is rebuilt, so a null argument is also accepted.
            if (dtblLeaveTaken == null) dtblLeaveTaken = new DataTable();
            dtblLeaveTaken.Columns.Clear();
            dtblLeaveTaken.Rows.Clear();
            // These three columns exist even when no query runs, so callers can always filter on
            // StaffID and WIPDrID without a missing-column error.
            dtblLeaveTaken.Columns.Add("StaffID", System.Type.GetType("System.Int32"));
            dtblLeaveTaken.Columns.Add("WIPDrID", System.Type.GetType("System.Int32"));
            dtblLeaveTaken.Columns.Add("TotUnits", System.Type.GetType("System.Double"));

            strSQLAll = "";

            // Builds a comma-separated list of the configured leave codes for the SQL IN clause; a
            // code of 0 or less means not configured and is left out. For example, HolidayCont 5
            // and StudyLeaveCont 7 with the rest unset give "5,7".
            strLeaveCondition = "";
            if (RelateSettings.HolidayCont > 0) strLeaveCondition = strLeaveCondition + RelateSettings.HolidayCont.ToString() + ",";
            if (RelateSettings.TimeOffOTCont > 0) strLeaveCondition = strLeaveCondition + RelateSettings.TimeOffOTCont.ToString() + ",";
            if (RelateSettings.StudyLeaveCont > 0) strLeaveCondition = strLeaveCondition + RelateSettings.StudyLeaveCont.ToString() + ",";
            if (RelateSettings.ExamLeaveCont > 0) strLeaveCondition = strLeaveCondition + RelateSettings.ExamLeaveCont.ToString() + ",";

            // User-defined leave codes count only when their description is non-blank as well, so
            // a code left behind after its description is cleared is ignored.
            if (RelateSettings.UDLeave1Cont > 0 && RelateSettings.UDLeave1Desc.Trim().Length > 0) strLeaveCondition = strLeaveCondition + RelateSettings.UDLeave1Cont.ToString() + ",";
            if (RelateSettings.UDLeave2Cont > 0 && RelateSettings.UDLeave2Desc.Trim().Length > 0) strLeaveCondition = strLeaveCondition + RelateSettings.UDLeave2Cont.ToString() + ",";
            if (RelateSettings.UDLeave3Cont > 0 && RelateSettings.UDLeave3Desc.Trim().Length > 0) strLeaveCondition = strLeaveCondition + RelateSettings.UDLeave3Cont.ToString() + ",";
            if (RelateSettings.UDLeave4Cont > 0 && RelateSettings.UDLeave4Desc.Trim().Length > 0) strLeaveCondition = strLeaveCondition + RelateSettings.UDLeave4Cont.ToString() + ",";
            if (RelateSettings.UDLeave5Cont > 0 && RelateSettings.UDLeave5Desc.Trim().Length > 0) strLeaveCondition = strLeaveCondition + RelateSettings.UDLeave5Cont.ToString() + ",";

            if (strLeaveCondition.Length > 0)
            {
                // Drops the trailing comma left by the last append.
                strLeaveCondition = strLeaveCondition.Substring(0, strLeaveCondition.Length - 1);
            }


            // With no configured codes the IN list would be empty, so no query is sent and the
            // empty three-column table is returned.
            if (strLeaveCondition.Length > 0)
            {
                if (RelateSettings.TimeUnitType == "Hours and Minutes")
                {
                    if (RelateSettings.IsPYearAsBase == "Yes")
                    {
                        // Each row's units are turned into decimal hours before summing:
                        // floor(units) + fraction*100/60, so 7.30 gives 7 + 30/60 = 7.5.
                        // Converting per row keeps minutes from overflowing, e.g. 0.45 and 0.30
                        // sum to 0.75 + 0.5 = 1.25.
                        strSQLAll = "Select StaffID, WIPDrID, TranDate, SUM(floor(units) + ((units - floor(units))*100)/60) as TotUnits from WIP " +
                               " where TranType = 'Time' and TranDate >= @StartDateTime and TranDate <= @EndDateTime " +
                               " and WIPDrID in (" + strLeaveCondition + ") " +
                               " group by StaffID, WIPDrID, TranDate order by StaffID, WIPDrID, TranDate ";
                    }
                    else
                    {
                        // The calendar-year form embeds the current year as a literal and uses no
                        // parameters, which is why parameters are added only in the "Yes" case
                        // below.
                        strSQLAll = "Select StaffID, WIPDrID, TranDate, SUM(floor(units) + ((units - floor(units))*100)/60) as TotUnits from WIP " +
                               " where TranType = 'Time' and datepart(yy, TranDate) =" + DateTime.Now.Year.ToString() +
                               " and WIPDrID in (" + strLeaveCondition + ") " +
                               " group by StaffID, WIPDrID, TranDate order by StaffID, WIPDrID, TranDate ";

                    }
                }
                else
                {
                    if (RelateSettings.IsPYearAsBase == "Yes")
                    {
                        strSQLAll = "Select StaffID, WIPDrID, TranDate, SUM(units) as TotUnits from WIP " +
                               " where TranType = 'Time' and TranDate >= @StartDateTime and TranDate <= @EndDateTime " +
                               " and WIPDrID in (" + strLeaveCondition + ") " +
                               " group by StaffID, WIPDrID, TranDate order by StaffID, WIPDrID, TranDate ";
                    }
                    else
                    {
                        strSQLAll = "Select StaffID, WIPDrID, TranDate, SUM(units) as TotUnits from WIP " +
                               " where TranType = 'Time' and datepart(yy, TranDate) =" + DateTime.Now.Year.ToString() +
                               " and WIPDrID in (" + strLeaveCondition + ") " +
                               " group by StaffID, WIPDrID, TranDate order by StaffID, WIPDrID, TranDate ";

                    }
                }

                try
                {
                    System.Data.SqlClient.SqlConnection conData = new System.Data.SqlClient.SqlConnection(RelateVariables.ConnectionString);
                    System.Data.SqlClient.SqlDataAdapter adpData = new System.Data.SqlClient.SqlDataAdapter();
                    adpData.SelectCommand = new System.Data.SqlClient.SqlCommand(strSQLAll, conData);
                    // Parameters are bound only for the practice-year query, the only text that
                    // names @StartDateTime and @EndDateTime.
                    if (RelateSettings.IsPYearAsBase == "Yes")
                    {
                        adpData.SelectCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@StartDateTime", System.Data.SqlDbType.DateTime));
                        adpData.SelectCommand.Parameters["@StartDateTime"].Value = dt1;
                        adpData.SelectCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@EndDateTime", System.Data.SqlDbType.DateTime));
                        adpData.SelectCommand.Parameters["@EndDateTime"].Value = dt2;
                    }

                    // Fill adds the TranDate column returned by the query to the three columns
                    // declared above, and puts query values into the predeclared StaffID, WIPDrID
                    // and TotUnits columns.
                    adpData.Fill(dtblLeaveTaken);
                    adpData.Dispose();
                    conData.Dispose();
                    return dtblLeaveTaken;
                }
                catch
                {
                    // Any failure is swallowed; the caller gets the table as far as it was filled,
                    // at least with the three declared columns.
                    return dtblLeaveTaken;
                }

            }
            else
                return dtblLeaveTaken;
        }

        ///<summary>
        /// Gets Staff Daily Accountable Units  
        ///<summary>
        public static System.Data.DataTable GetAllStaffDailyAccUnits()
        {
            // Returns one row per staff ID with seven contracted-units columns; the callers here
            // read AccUnits1 as Monday through AccUnits7 as Sunday.
            System.Data.DataTable dt = new System.Data.DataTable();
            string strSQLAll = "select ID, AccUnits1, AccUnits2, AccUnits3, AccUnits4, AccUnits5, AccUnits6, AccUnits7 from Staff " +
                   " order by ID";

            try
            {
                System.Data.SqlClient.SqlConnection conData = new System.Data.SqlClient.SqlConnection(RelateVariables.ConnectionString);
                System.Data.SqlClient.SqlDataAdapter adpData = new System.Data.SqlClient.SqlDataAdapter();
                adpData.SelectCommand = new System.Data.SqlClient.SqlCommand(strSQLAll, conData);
                adpData.Fill(dt);
                adpData.Dispose();
                conData.Dispose();
            }
            catch
            {
                // On failure an empty table with the same schema is returned, so the per-staff
                // calculations see no contract rows and fall back to their default daily units
                // instead of throwing.
                dt.Columns.Clear();
                dt.Rows.Clear();
                dt.Columns.Add("ID", System.Type.GetType("System.Int32"));
                dt.Columns.Add("AccUnits1", System.Type.GetType("System.Double"));
                dt.Columns.Add("AccUnits2", System.Type.GetType("System.Double"));
                dt.Columns.Add("AccUnits3", System.Type.GetType("System.Double"));
                dt.Columns.Add("AccUnits4", System.Type.GetType("System.Double"));
                dt.Columns.Add("AccUnits5", System.Type.GetType("System.Double"));
                dt.Columns.Add("AccUnits6", System.Type.GetType("System.Double"));
                dt.Columns.Add("AccUnits7", System.Type.GetType("System.Double"));

            }
            return dt;
        }

        ///<summary>
        /// Gets all related overtime to calculate accumulation.    
        ///<summary>
        public static System.Data.DataTable GetAllOvertimeRecords()
        {
            // Same practice-year window as GetLeaveTakenTable.
            DateTime dt1 =  RelateSettings.PracticeYearStart;
            DateTime dt2 =  RelateSettings.PracticeYearStart.AddYears(1).AddDays(-1);

            System.Data.DataTable dtblOvertime = new DataTable();
            string strSQLAll;

            strSQLAll = "";

            if (RelateSettings.IsPYearAsBase == "Yes")
            {
                // Takes every 'Time' entry, whatever its leave code, summed per staff, year
                // prefix, batch and day, so one staff day can span several rows when it has more
                // than one batch.
                strSQLAll = "Select StaffID, YrPrefix, BatchID, BatchNo, TranDate, Sum(Units) as WorkedUnits from WIP " +
                            " where TranType = 'Time' and TranDate >= @StartDateTime and TranDate <= @EndDateTime " +
                            " group by StaffID, YrPrefix, BatchID, BatchNo, TranDate " +
                            " order by StaffID, YrPrefix, BatchID, BatchNo, TranDate";
            }
            else
            {
                strSQLAll = "Select StaffID, YrPrefix, BatchID, BatchNo, TranDate, Sum(Units) as WorkedUnits from WIP " +
                   " where TranType = 'Time' and datepart(yy, TranDate) =" + DateTime.Now.Year.ToString() + 
                   " group by StaffID, YrPrefix, BatchID, BatchNo, TranDate " +
                   " order by StaffID, YrPrefix, BatchID, BatchNo, TranDate";
            }

            try
            {
                System.Data.SqlClient.SqlConnection conData = new System.Data.SqlClient.SqlConnection(RelateVariables.ConnectionString);
                System.Data.SqlClient.SqlDataAdapter adpData = new System.Data.SqlClient.SqlDataAdapter();
                adpData.SelectCommand = new System.Data.SqlClient.SqlCommand(strSQLAll, conData);
                if (RelateSettings.IsPYearAsBase == "Yes")
                {
                    adpData.SelectCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@StartDateTime", System.Data.SqlDbType.DateTime));
                    adpData.SelectCommand.Parameters["@StartDateTime"].Value = dt1;
                    adpData.SelectCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@EndDateTime", System.Data.SqlDbType.DateTime));
                    adpData.SelectCommand.Parameters["@EndDateTime"].Value = dt2;
                }
                adpData.Fill(dtblOvertime);
                adpData.Dispose();
                conData.Dispose();
            }
            catch
            {
                // Fallback schema matching the query, so GetTOILEarned can still filter on StaffID
                // and read TranDate and WorkedUnits.
                dtblOvertime.Columns.Clear();
                dtblOvertime.Rows.Clear();
                dtblOvertime.Columns.Add("StaffID", System.Type.GetType("System.Int32"));
                dtblOvertime.Columns.Add("YrPrefix", System.Type.GetType("System.Int32"));
                dtblOvertime.Columns.Add("BatchID", System.Type.GetType("System.Int32"));
                dtblOvertime.Columns.Add("BatchNo", System.Type.GetType("System.String"));
                dtblOvertime.Columns.Add("TranDate", System.Type.GetType("System.DateTime"));
                dtblOvertime.Columns.Add("WorkedUnits", System.Type.GetType("System.Double"));

            }


            return dtblOvertime;
        }


        ///<summary>
        /// Gets _TOIL Earned    
        ///<summary>
        public static double GetTOILEarned(int intStaffID, System.Data.DataTable dtblOvertime, System.Data.DataTable dtblStaffDailyAccUnits)
        {
            // Adds up, over the staff member's worked-time rows, how far each day's units exceed
            // that weekday's contracted units, as a fraction of those contracted units.
            double retvalue = 0;
            DateTime dtDate;
            double dblWorkedUnits = 0;
            double dblAccUnits = 0;
            double _TOIL = 0;
            // Default divisor used when a staff member has no contracted units for the day;
            // MondayAccountableUnits replaces it when positive, converted first in
            // hours-and-minutes mode.
            double dblAcc = 9;
            string strAccUnits = "AccUnits1";

            if (RelateSettings.MondayAccountableUnits > 0)
            {
                if (RelateSettings.TimeUnitType == "Hours and Minutes") dblAcc = ConvertToDecimalHours(RelateSettings.MondayAccountableUnits);
                else dblAcc = RelateSettings.MondayAccountableUnits;
            }

            try
            {
                // The table comes from GetAllOvertimeRecords; only this staff member's rows are
                // visited.
                foreach (DataRow dr in dtblOvertime.Select("StaffID = " + intStaffID.ToString()))
                {
                    try
                    {
                        dtDate = Convert.ToDateTime(dr["TranDate"]);
                    }
                    catch
                    {
                        continue;
                    }

                    // Every weekday is covered, so the column name is always set for the current
                    // row and never carried over from the previous one.
                    if (dtDate.DayOfWeek == DayOfWeek.Monday) strAccUnits = "AccUnits1";
                    if (dtDate.DayOfWeek == DayOfWeek.Tuesday) strAccUnits = "AccUnits2";
                    if (dtDate.DayOfWeek == DayOfWeek.Wednesday) strAccUnits = "AccUnits3";
                    if (dtDate.DayOfWeek == DayOfWeek.Thursday) strAccUnits = "AccUnits4";
                    if (dtDate.DayOfWeek == DayOfWeek.Friday) strAccUnits = "AccUnits5";
                    if (dtDate.DayOfWeek == DayOfWeek.Saturday) strAccUnits = "AccUnits6";
                    if (dtDate.DayOfWeek == DayOfWeek.Sunday) strAccUnits = "AccUnits7";

                    dblAccUnits = 0;
                    // If several contract rows share the ID, the last one read wins; if none
                    // match, dblAccUnits stays 0 and the default divisor is used.
                    foreach (DataRow drD in dtblStaffDailyAccUnits.Select("ID = " + intStaffID.ToString()))
                    {
                        try
                        {
                            dblAccUnits = Convert.ToDouble(drD[strAccUnits]);
                        }
                        catch
                        {
                            dblAccUnits = 0;
                        }
                    }

       
                    try
                    {
                        dblWorkedUnits = Convert.ToDouble(dr["WorkedUnits"]);
                    }
                    catch
                    {
                        dblWorkedUnits = 0;
                    }

                    // Both values are raw hours.minutes from the database here, so both are
                    // converted before being compared.
                    if (RelateSettings.TimeUnitType == "Hours and Minutes")
                    {
                        dblWorkedUnits = ConvertToDecimalHours(dblWorkedUnits);
                        dblAccUnits = ConvertToDecimalHours(dblAccUnits);
                    }

                    // With no contract for the day the whole worked amount counts, divided by the
                    // default; with a contract only the excess counts.
                    if (dblAccUnits == 0)
                    {
                        _TOIL = dblWorkedUnits / dblAcc;

                    }
                    else
                    {
                        // For example, 9 hours worked against 7.5 contracted gives (9 - 7.5) / 7.5
                        // = 0.2.
                        _TOIL = (dblWorkedUnits - dblAccUnits) / dblAccUnits;

                    }

                    // Days worked under contract would be negative; they are floored at 0 so short
                    // days do not cancel out long ones.
                    _TOIL = Math.Max(_TOIL, 0);

                    retvalue = retvalue + _TOIL;
                    
                }


            }
            catch
            {
            }

            // An error in the outer loop, such as a null table, ends the sum early; whatever was
            // added up to then is passed through Round with 2.
            return Round(retvalue,2);
        }

        
        ///<summary>
        /// Gets Holiday, Study, Exam Leave Taken. 
        ///<summary>
        public static double GetHolidayStadyExamTaken(int intStaffID, string strType, System.Data.DataTable dtblLeaveTaken, System.Data.DataTable dtblStaffDailyAccUnits)
        {
            // Converts the staff member's leave of one type into days: each day's leave units are
            // divided by that weekday's contracted units, or by this default when the contract is
            // 0.
            double dblAcc = 9;

            if (RelateSettings.MondayAccountableUnits > 0)
            {
                if (RelateSettings.TimeUnitType == "Hours and Minutes") dblAcc = ConvertToDecimalHours(RelateSettings.MondayAccountableUnits);
                else dblAcc = RelateSettings.MondayAccountableUnits;
            }

            // strType picks the leave code; "TOIL" maps to TimeOffOTCont. Any other string leaves
            // intCont at 0, so the filter below asks for WIPDrID = 0.
            int intCont = 0;
            if (strType == "Holiday") intCont = RelateSettings.HolidayCont;
            if (strType == "TOIL") intCont = RelateSettings.TimeOffOTCont;
            if (strType == "StudyLeave") intCont = RelateSettings.StudyLeaveCont;
            if (strType == "ExamLeave") intCont = RelateSettings.ExamLeaveCont;
            if (strType == "UDLeave1") intCont = RelateSettings.UDLeave1Cont;
            if (strType == "UDLeave2") intCont = RelateSettings.UDLeave2Cont;
            if (strType == "UDLeave3") intCont = RelateSettings.UDLeave3Cont;
            if (strType == "UDLeave4") intCont = RelateSettings.UDLeave4Cont;
            if (strType == "UDLeave5") intCont = RelateSettings.UDLeave5Cont;

            double dblTotHours = 0;
            DateTime dtDate;
            double dblYears = 0;
            double dblAccUnits = 0;

            string strAccUnits = "";

            // Needs a table from GetLeaveTakenTable; unlike GetTOILEarned there is no outer try,
            // so a null table throws to the caller.
            foreach (DataRow dr in dtblLeaveTaken.Select("StaffID = " + intStaffID.ToString() + " and WIPDrID = " + intCont.ToString()))
            {
                try
                {
                    dtDate = Convert.ToDateTime(dr["TranDate"]);
                }
                catch
                {
                    continue;
                }

                if (dtDate.DayOfWeek == DayOfWeek.Monday) strAccUnits = "AccUnits1";
                if (dtDate.DayOfWeek == DayOfWeek.Tuesday) strAccUnits = "AccUnits2";
                if (dtDate.DayOfWeek == DayOfWeek.Wednesday) strAccUnits = "AccUnits3";
                if (dtDate.DayOfWeek == DayOfWeek.Thursday) strAccUnits = "AccUnits4";
                if (dtDate.DayOfWeek == DayOfWeek.Friday) strAccUnits = "AccUnits5";
                if (dtDate.DayOfWeek == DayOfWeek.Saturday) strAccUnits = "AccUnits6";
                if (dtDate.DayOfWeek == DayOfWeek.Sunday) strAccUnits = "AccUnits7";

                // Same weekday contract lookup as in GetTOILEarned: last matching row wins, none
                // leaves 0.
                dblAccUnits = 0;
                foreach (DataRow drD in dtblStaffDailyAccUnits.Select("ID = " + intStaffID.ToString()))
                {
                    try
                    {
                        dblAccUnits = Convert.ToDouble(drD[strAccUnits]);
                    }
                    catch
                    {
                        dblAccUnits = 0;
                    }
                }

                try
                {
                    dblTotHours = Convert.ToDouble(dr["TotUnits"]);
                }
                catch
                {
                    dblTotHours = 0;
                }

                // TotUnits comes from GetLeaveTakenTable already in decimal hours; only the
                // contracted units are still hours.minutes.
                if (RelateSettings.TimeUnitType == "Hours and Minutes")
                {
                    dblAccUnits = ConvertToDecimalHours(dblAccUnits);
                }

                // Each day's figure is rounded before it is added; for example 7.5 hours on a day
                // contracted at 7.5 adds 1.00, and 3.75 hours adds 0.50.
                if (dblAccUnits == 0)
                {
                    dblYears = dblYears + Round(dblTotHours / dblAcc,2);

                }
                else
                {
                    dblYears = dblYears + Round(dblTotHours / dblAccUnits,2);

                }

 
            }

            // The total is rounded again, since adding rounded doubles can leave tiny binary
            // fractions.
            dblYears = Round(dblYears, 2);

            return dblYears;

        }

        ///<summary>
        /// Gets DataTable of Public Holidays    
        ///<summary>
        public static System.Data.DataTable GetPublicHolidays()
        {
            // Returns the configured country's public-holiday tasks within the year, followed by
            // one synthetic row for each Saturday and Sunday in that range.
            System.Data.DataTable dtblPublicHolidays = new DataTable();
            DateTime dt1, dt2;

            System.Data.SqlClient.SqlDataAdapter sqlAdpData = new System.Data.SqlClient.SqlDataAdapter();

            string strSQL = "";

            dtblPublicHolidays.Rows.Clear();
            dtblPublicHolidays.Columns.Clear();

            // The practice-year query keeps holidays that both start and end inside the window;
            // dt1 and dt2 also bound the weekend loop below.
            if (RelateSettings.IsPYearAsBase == "Yes")
            {
                dt1 = RelateSettings.PracticeYearStart;
                dt2 = RelateSettings.PracticeYearStart.AddYears(1).AddDays(-1);
                strSQL = "Select TaskDesc, CountryDesc, StartDateTime, EndDateTime, " +
                    " datepart(yyyy, startdatetime) as HYear, datepart(mm, startdatetime) as HMonth, datepart(dd, startdatetime) as Hday from Task " +
                    " Where TaskType = 'PHoliday' and CountryDesc in (Select A.Country1 from Settings S Left Join Address A on S.AddrID1=A.ID) " +
                    " and StartDateTime >= @StartDateTime and EndDateTime <= @EndDateTime";
            }
            else
            {
                // The calendar-year query filters only on the start year, and dt1 and dt2 here
                // cover the current calendar year for the weekend loop.
                dt1 = new DateTime(DateTime.Now.Year, 1, 1);
                dt2 = new DateTime(DateTime.Now.Year, 12, 31);
                strSQL = "Select TaskDesc, CountryDesc, StartDateTime, EndDateTime, " +
                        " datepart(yyyy, startdatetime) as HYear, datepart(mm, startdatetime) as HMonth, datepart(dd, startdatetime) as Hday from Task " +
                        " Where TaskType = 'PHoliday' and CountryDesc in (Select A.Country1 from Settings S Left Join Address A on S.AddrID1=A.ID) " +
                        " and datepart(yyyy, startdatetime) = " + DateTime.Now.Year;

            }

            System.Data.SqlClient.SqlConnection conData = new System.Data.SqlClient.SqlConnection(RelateVariables.ConnectionString);
            try
            {

                sqlAdpData.SelectCommand = new System.Data.SqlClient.SqlCommand(strSQL, conData);
                if (RelateSettings.IsPYearAsBase == "Yes")
                {
                    sqlAdpData.SelectCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@StartDateTime", System.Data.SqlDbType.DateTime));
                    sqlAdpData.SelectCommand.Parameters["@StartDateTime"].Value = dt1;
                    sqlAdpData.SelectCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@EndDateTime", System.Data.SqlDbType.DateTime));
                    sqlAdpData.SelectCommand.Parameters["@EndDateTime"].Value = dt2;
                }

                sqlAdpData.Fill(dtblPublicHolidays);
            }
            catch
            {
                // On query failure the schema is built by hand so the weekend rows can still be
                // added and IsInHoliday still has HYear, HMonth and Hday to search.
                dtblPublicHolidays.Columns.Add("TaskDesc", System.Type.GetType("System.String"));
                dtblPublicHolidays.Columns.Add("CountryDesc", System.Type.GetType("System.String"));
                dtblPublicHolidays.Columns.Add("StartDateTime", System.Type.GetType("System.DateTime"));
                dtblPublicHolidays.Columns.Add("EndDateTime", System.Type.GetType("System.DateTime"));
                dtblPublicHolidays.Columns.Add("HYear", System.Type.GetType("System.Int32"));
                dtblPublicHolidays.Columns.Add("HMonth", System.Type.GetType("System.Int32"));
                dtblPublicHolidays.Columns.Add("Hday", System.Type.GetType("System.Int32"));
            }

            sqlAdpData.Dispose();
            conData.Close();
            conData.Dispose();

            // dt1 is advanced in place, so after the loop it no longer holds the range start.
            for (; dt1 <= dt2; dt1 = dt1.AddDays(1))
            {
                if (dt1.DayOfWeek == DayOfWeek.Saturday)
                {
                    // Values are positional and must follow the SELECT column order: TaskDesc,
                    // CountryDesc, StartDateTime, EndDateTime, HYear, HMonth, Hday; reordering the
                    // query would put values in the wrong columns or fail the add.
                    dtblPublicHolidays.Rows.Add(new object[] { "Saturday", "All", dt1, dt1, dt1.Year, dt1.Month, dt1.Day });
                }

                if (dt1.DayOfWeek == DayOfWeek.Sunday)
                {
                    dtblPublicHolidays.Rows.Add(new object[] { "Sunday", "All", dt1, dt1, dt1.Year, dt1.Month, dt1.Day });
                }
 
            }
            // Marks the added weekend rows as Unchanged so the table reads like loaded data.
            dtblPublicHolidays.AcceptChanges();

            return dtblPublicHolidays;

        }

        ///<summary>
        /// Checks if date passed is in cached DataTable of Public Holidays. Public Holidays datatable should be 
        ///result derived from GetPublicHolidays().
        ///<summary>
        public static bool IsInHoliday(DateTime dtPlannedDate, System.Data.DataTable dtblPublicHolidays)
        {
            // Takes a table from GetPublicHolidays and compares only year, month and day, so any
            // time of day on dtPlannedDate is ignored.
            bool retvalue =false;

            try
            {
                // One match is enough; a weekend public holiday yields two rows for the same date,
                // which gives the same result.
                foreach (System.Data.DataRow dr in dtblPublicHolidays.Select("HYear = " + dtPlannedDate.Year.ToString() + " and HMonth = " + dtPlannedDate.Month.ToString() +
                    " and Hday = " + dtPlannedDate.Day.ToString()))
                {
                    retvalue = true;
                    break;
                }
            }
            catch{}

            return retvalue;
        }


        ///<summary>
        /// Lock Window    
        ///<summary>
        public static void LockWindow(IntPtr hWnd)
        {
            // Stops redrawing of hWnd until UnLockWindow. Windows allows one locked window at a
            // time, so a second lock while one is held does not succeed. Where user32 has no
            // LockWindowUpdate (under Mono) the window is simply not locked.
            try { LockWindowUpdate(hWnd); }
            catch (EntryPointNotFoundException) { }
            catch (DllNotFoundException) { }
        }
        ///<summary>
        /// Unlock Window    
        ///<summary>
        public static void UnLockWindow()
        {
            // Passing IntPtr.Zero releases the redraw lock set by LockWindow.
            try { LockWindowUpdate(IntPtr.Zero); }
            catch (EntryPointNotFoundException) { }
            catch (DllNotFoundException) { }
        }

        /// <summary>
        /// Copies every character outside angle brackets, drops the brackets themselves and
        /// replaces &amp;nbsp; with a space; for example "&lt;b&gt;A&amp;nbsp;B&lt;/b&gt;" gives "A
        /// B". Other entities stay as written, and a null str throws.
        /// </summary>
        public static string ChangeHTMLtoTEXT(string str)
        {
            int i;
            bool inTag = false;
            string strTW = "";

            for (i = 0; i < str.Length; i++)
            {
                // A '>' outside a tag is also dropped, since both bracket cases skip the character
                // before the append.
                switch (str.Substring(i, 1))
                {
                    case "<":
                        inTag = true;
                        continue;

                    case ">":
                        inTag = false;
                        continue;
                }

                if (! inTag) strTW = strTW + str.Substring(i, 1);
            }

            // The replace runs after tag stripping, so an &nbsp; inside a tag has already been
            // removed.
            strTW = strTW.Replace("&nbsp;", " ");
            return strTW;
        }
        #region Defines Char to Trim

        /// <summary>
        /// Parentheses, period, space, square brackets, double quote and braces, held in one shared
        /// static array.
        /// </summary>
        static char[] trimchars = { '(', ')', '.', ' ', '[', ']', '\"', '{', '}' };

        #endregion
    }

    /// <summary>
    /// Single IWin32Window whose Handle is looked up each time it is read, so code that takes an
    /// owner window, such as MessageBox.Show, is given whichever window is in front at that moment.
    /// </summary>
    public class ForegroundWindow : IWin32Window
    {
	    /// <summary>
	    /// The private constructor means this is the only instance, reached through Instance.
	    /// </summary>
	    private static ForegroundWindow _window = new ForegroundWindow();

	    [DllImport("user32.dll")]
	    static extern IntPtr GetForegroundWindow();

	    private ForegroundWindow()
	    {
	    }

	    public static IWin32Window Instance { get { return _window;} }

        /// <summary>
        /// Explicit interface member, so Handle is only reachable through an IWin32Window
        /// reference, never directly on ForegroundWindow.
        /// </summary>
        IntPtr IWin32Window.Handle { get { return GetForegroundWindow();} }
    }
}
