/*
 * Raises periodic reminders when a staff member's timesheet falls behind, and prorates a leave
 * entitlement over the practice year. doTSAlert is meant to be called repeatedly: it counts calls
 * in intTSMCount until that equals intMinutes, then weighs today's posted time against working
 * time elapsed since 09:00, less lunch and a tolerance, and also looks at earlier days of the week
 * and the week's totals. When behind, it either calls GenerateTS or shortens the interval.
 * GenerateTS reads the shared dbldiff and dblDecHoursPosted left by the last doTSAlert pass, flags
 * up to four earlier weekly batches or else the current week, shows a frmTimeMessage and opens a
 * timesheet dialog. GetTSMSettings reloads the staff alert settings and rebuilds intMinutes;
 * GetEntitlementInProRata stands apart from the alert path.
 */
using System;
using System.Windows.Forms;
using VelroZo;
using Relate.Collection;
using RelateControls;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList;
using DevExpress.XtraEditors;
using System.Data.SqlClient;
using System.Data;

namespace NorbeLor
{
    public partial class RelateFunctions
    {

        /// <summary>
        /// Returns false when alerts are off, when posted time pushes the start-based clock past
        /// 23, or when nothing is behind. Returns true both while still counting towards the next
        /// check and when a shortfall is found. With ShowMessage false it only shortens the
        /// interval instead of prompting. Exceptions from the database helpers or from parsing the
        /// settings text propagate to the caller, since the try block has no catch.
        /// </summary>
        public static bool doTSAlert(bool ShowMessage)
        {
            // An empty TSAlert value is treated like "No", so a staff member with no stored
            // setting gets no reminders.
            if (strStaffAlert == "No" || strStaffAlert == "")
            {
                return false;
            }
            else
            {

                // Any value other than exactly "Yes" is reduced to an empty string; this flag is
                // passed on to GetTimeEnteredToday and GetUnits.
                String userpassed = GetString("Staff", "TSMPassedunits", intDRIVEStaffID);
                if ((userpassed != "Yes")) userpassed = "";


                // The full check runs only when the call counter reaches intMinutes; with
                // intMinutes 14 the counter steps through 0 to 13 on fourteen calls and the
                // fifteenth call performs the check.
                if (intMinutes == intTSMCount)
                {
                    try
                    {

                        dblTime = 0;
                        dblTime = GetTimeEnteredToday(intDRIVEStaffID, userpassed);


                        double hh = 0;
                        double mm = 0;
                        // Each TimeUnitType branch splits dblTime into whole hours hh and minutes
                        // mm; an unrecognised type leaves both at 0. For "Hours and Minutes" the
                        // value is already in h.mm form, so 7.30 gives hh 7 and mm 30.
                        if (RelateSettings.TimeUnitType == "Hours and Minutes")
                        {
                            hh = Math.Floor(dblTime);
                            mm = Round((dblTime - System.Math.Floor(dblTime)) * 100, 2);
                        }

                        // For "Decimal Hours", 7.25 gives hh 7 and mm 25 (hundredths), then mm
                        // becomes total minutes 420 + 15 = 435; Math.IEEERemainder(435, 60) leaves
                        // 15, and Math.Abs keeps mm non-negative because that remainder can come
                        // out negative.
                        if (RelateSettings.TimeUnitType == "Decimal Hours")
                        {
                            dblTime = Math.Abs(dblTime);

                            hh = Math.Floor(dblTime);
                            mm = Round((dblTime - Math.Floor(dblTime)) * 100, 0);

                            mm = hh * 60 + mm * 60 / 100;
                            mm = Convert.ToDouble(mm.ToString("0.00"));
                            if (mm >= 60) mm = Math.IEEERemainder(mm, 60);
                            mm = Math.Abs(mm);
                        }

                        // For "Time Units" the count is turned into minutes first: 45 units at 6
                        // minutes each is 270 minutes, giving hh 4 and mm 30.
                        if (RelateSettings.TimeUnitType == "Time Units")
                        {
                            mm = dblTime * RelateSettings.MinutesPerTimeUnit;
                            hh = Math.Floor(mm / 60);
                            mm = mm - hh * 60;
                            mm = Convert.ToDouble(mm.ToString("0.00"));
                        }

                        dblDecHoursPosted = 0;
                        double dblHour = 0;

                        // Minutes of 60 or more are carried into the hours, so an "Hours and
                        // Minutes" value of 7.75 (mm 75) becomes 8 hours and 15 minutes.
                        int intAddHours = (int)mm / 60;
                        hh = hh + Convert.ToDouble(intAddHours);
                        int HH = (int)hh;
                        int intAddMin = (int)mm % 60;
                        string strMin = "";

                        // Minutes below 10 are left-padded to two digits, so that 5
                        // becomes "05" and not "5".
                        if (intAddMin < 10) strMin = intAddMin.ToString().PadLeft(2, '0');
                        else strMin = intAddMin.ToString();

                        // dblDecHoursPosted is built as an h.mm number, not decimal hours: 8 hours
                        // 5 minutes becomes the string "8.05" and the value 8.05, which is why the
                        // minutes are padded above.
                        dblDecHoursPosted = Convert.ToDouble(HH.ToString() + "." + strMin);
                        dblDecHoursPosted = Round(dblDecHoursPosted, 2);

                        DateTime dtCurrentTime = DateTime.Now;
                        int intOfficeStart = 0;
                        // The office day is taken to start at 09:00 on today's date, built from
                        // the day, month and year passed to GetDate.
                        string strOfficeStartTime = GetDate(DateTime.Now.Day.ToString(), DateTime.Now.Month.ToString(), DateTime.Now.Year.ToString());
                        dtOfficeStart = Convert.ToDateTime(strOfficeStartTime + " " + "09:00:00");

                        TimeSpan ts = dtCurrentTime.Subtract(dtOfficeStart);

                        int days = ts.Hours;
                        int Minutes = ts.Minutes;
                        dblHour = days + Convert.ToDouble(Minutes / 60 * 100);
                        dblHour = Round(dblHour, 2);

                        // dblStartHrs is the h.mm clock time at which today's posted time runs out
                        // if work began at the start hour; with 09 and 3.30 posted it is 12.30.
                        // Past 23 no valid clock time can be built, so the check ends with false.
                        dblStartHrs = ConvertToHoursMinutes(09);
                        dblStartHrs += dblDecHoursPosted;
                        if (dblStartHrs > 23) return false;

                        // Formats the h.mm value as a clock string by swapping the point for a
                        // colon, so 12.30 becomes "12:30".
                        string dblstrh = dblStartHrs.ToString("##.00").ToString().Replace(".", ":");

                        string dblstrmm = dblstrh.Substring(dblstrh.IndexOf(":") + 1).Trim();

                        string dblstrh2 = "";
                        // A single-digit minute part gets a trailing zero so "12:3" reads as
                        // "12:30" and not "12:03".
                        if (dblstrmm.Length == 1)
                        {
                            dblstrmm += "0";
                            dblstrh2 = dblstrh.Substring(0, dblstrh.IndexOf(":"));
                            dblstrh = dblstrh2 + ":" + dblstrmm;
                        }

                        // tsDurationDateTime is today at that clock time, parsed from a
                        // day/month/year string; the lunch strings below use the same format so
                        // all three fall on the same day.
                        DateTime tsDurationDateTime = Convert.ToDateTime(DateTime.Today.ToString("dd/MM/yyyy") + " " + dblstrh);

                        DateTime dtCurrentDateTime = dtCurrentTime;
                        string strFromLunch = DateTime.Today.ToString("dd/MM/yyyy") + " " +
                                               RelateSettings.LunchHrFrom.Hour.ToString("00") + ":" + RelateSettings.LunchHrFrom.Minute.ToString("00");
                        string strToLunch = DateTime.Today.ToString("dd/MM/yyyy") + " " +
                                               RelateSettings.LunchHrTo.Hour.ToString("00") + ":" + RelateSettings.LunchHrTo.Minute.ToString("00");

                        DateTime dtFromLunch = Convert.ToDateTime(strFromLunch);
                        DateTime dtToLunch = Convert.ToDateTime(strToLunch);
                        // Starts at zero so that, if no branch matches, no elapsed time is
                        // counted. The three cases measure working time from tsDurationDateTime to
                        // now without lunch: before lunch it is the plain difference, during lunch
                        // it stops at lunch start, and after lunch the lunch length is taken off.
                        // Example: posted time runs out at 11:00, lunch is 13:00 to 14:00, now is
                        // 15:00: 4 hours less 1 gives 3.
                        TimeSpan tsAcSunits = new DateTime(1, 1, 1) - new DateTime(1, 1, 1);
                        if (dtCurrentDateTime <= dtFromLunch) tsAcSunits = dtCurrentDateTime.Subtract(tsDurationDateTime);
                        if (dtCurrentDateTime > dtFromLunch && dtCurrentDateTime < dtToLunch) tsAcSunits = dtFromLunch.Subtract(tsDurationDateTime);
                        if (dtCurrentDateTime >= dtToLunch)
                        {
                            TimeSpan AccHr = dtCurrentDateTime.Subtract(tsDurationDateTime);
                            TimeSpan luncHr = dtToLunch.Subtract(dtFromLunch);
                            tsAcSunits = AccHr.Subtract(luncHr);
                        }

                        int hr = tsAcSunits.Hours;
                        int min = tsAcSunits.Minutes;
                        double daystoprior = 0;
                        string strToLunchTime = "";
                        if (min < 10) strToLunchTime = min.ToString().PadLeft(2, '0');
                        else strToLunchTime = min.ToString().Trim();

                        // Only the Hours and Minutes parts are used, joined into h.mm form like
                        // dblDecHoursPosted. When the span is negative, because posted time
                        // reaches past now, neither part is positive, so daystoprior stays 0.
                        if (hr > 0 || min > 0) daystoprior = Convert.ToDouble(hr.ToString().Trim() + "." + strToLunchTime);
                        dblTolerance = 0;
                        string strMinutessTolerance = "";

                        // TSTolerance is parsed from text: "1 Hour" or "2 Hours" gives the number
                        // before the first space, while a value whose text from the fourth
                        // character on is "Minutes" gives an h.mm fraction, so "30 Minutes"
                        // becomes ".30" and 0.30. Other text leaves the tolerance at 0, and a
                        // non-empty value shorter than three characters makes Substring(3) throw.
                        if (RelateSettings.TSTolerance.Length > 0)
                        {
                            if (RelateSettings.TSTolerance.Trim().EndsWith("Hour") || RelateSettings.TSTolerance.Trim().EndsWith("Hours"))
                            {
                                dblTolerance = Convert.ToDouble(RelateSettings.TSTolerance.Substring(0, RelateSettings.TSTolerance.IndexOf(" ")).Trim());
                            }
                            if (RelateSettings.TSTolerance.Substring(3).Trim() == "Minutes")
                            {
                                strMinutessTolerance = "." + RelateSettings.TSTolerance.Substring(0, 2).Trim();
                                dblTolerance = Convert.ToDouble(strMinutessTolerance);
                            }
                        }
                        daystoprior = Round(daystoprior, 2);
                        // In "Time Units" mode the tolerance is turned into units by dividing by
                        // MinutesPerTimeUnit and multiplying by 60: 1 hour at 6 minutes per unit
                        // gives 10. A MinutesPerTimeUnit of 0 skips the conversion rather than
                        // dividing by zero.
                        if (RelateSettings.TimeUnitType == "Time Units")
                        {
                            if (RelateSettings.MinutesPerTimeUnit != 0)
                                dblTolerance = (dblTolerance / RelateSettings.MinutesPerTimeUnit) * 60;
                        }
                        dblTolerance = Round(dblTolerance, 2);
                        // dbldiff is the unposted working time beyond the tolerance; a positive
                        // value means the staff member is behind. Example: 3.00 elapsed and a 1
                        // hour tolerance give 2.00. GenerateTS reads this shared field later.
                        dbldiff = daystoprior - dblTolerance;
                        dbldiff = Round(dbldiff, 2);
                        DateTime dtCurrentDate = DateTime.Now;
                        string strDayOfWeek = dtCurrentDate.DayOfWeek.ToString().Trim();
                        int intDayCount = 0;
                        // Maps today to a day index, Monday 1 through Sunday 7, which
                        // GetMaxAccUnits takes to look up the expected amount for that day.
                        switch (strDayOfWeek)
                        {
                            case "Monday": intDayCount = 1; break;
                            case "Tuesday": intDayCount = 2; break;
                            case "Wednesday": intDayCount = 3; break;
                            case "Thursday": intDayCount = 4; break;
                            case "Friday": intDayCount = 5; break;
                            case "Saturday": intDayCount = 6; break;
                            case "Sunday": intDayCount = 7; break;
                            default: break;
                        }

                        // dblMaxAccunits is today's expected amount; it is compared with
                        // dblDecHoursPosted in the final test.
                        dblMaxAccunits = GetMaxAccUnits(intDayCount, intDRIVEStaffID);

                        int intYear = DateTime.Now.Year;
                        int intStaffID = intDRIVEStaffID;
                        // The current week's batch, with the calendar year, keys the week's posted
                        // units dblUnit and expected units dblAccUnit.
                        int intBatchID = GetBatchID(DateTime.Now, "Week"); ;

                        dblUnit = GetUnits(intStaffID, intYear, intBatchID, userpassed);
                        dblAccUnit = GetAccUnits(intStaffID, intYear, intBatchID);

                        strDayOfWeek = DateTime.Now.DayOfWeek.ToString().Trim();
                        switch (strDayOfWeek)
                        {
                            case "Monday": intDayCount = 1; break;
                            case "Tuesday": intDayCount = 2; break;
                            case "Wednesday": intDayCount = 3; break;
                            case "Thursday": intDayCount = 4; break;
                            case "Friday": intDayCount = 5; break;
                            case "Saturday": intDayCount = 6; break;
                            case "Sunday": intDayCount = 7; break;
                            default: break;
                        }

                        // Sums the expected amounts of the days before today in the week, with
                        // "Hours and Minutes" figures turned to decimal hours first; Monday has no
                        // earlier days and keeps 0.
                        double dblPrevAccUnits = 0;
                        double dblPreviousAccUnit = 0;
                        if (intDayCount == 1) //Monday
                        {
                        }
                        else
                        {
                            for (int i = 1; i < intDayCount; i++)
                            {
                                dblPreviousAccUnit = GetMaxAccUnits(i, intDRIVEStaffID);
                                if (RelateSettings.TimeUnitType == "Hours and Minutes")
                                {
                                    dblPrevAccUnits += ConvertToDecimalHours(dblPreviousAccUnit);
                                }
                                else dblPrevAccUnits += dblPreviousAccUnit;
                            }
                        }
                        // Tuesday to Friday step back to Monday, one day per day index above 1;
                        // Monday, Saturday and Sunday give 0, so the walk below starts from today.
                        int prvNoOfDaysForTakeDate = 0;
                        switch (intDayCount)
                        {
                            case 1: prvNoOfDaysForTakeDate = 0; break;
                            case 2: prvNoOfDaysForTakeDate = 1; break;
                            case 3: prvNoOfDaysForTakeDate = 2; break;
                            case 4: prvNoOfDaysForTakeDate = 3; break;
                            case 5: prvNoOfDaysForTakeDate = 4; break;
                        }
                        DateTime dtPreviousDate = DateTime.Today.AddDays(-prvNoOfDaysForTakeDate);
                        double dblWorkingHours = 0;
                        double dblCompletedhours = 0;
                        if (intDayCount == 1) //Monday
                        {
                        }
                        else
                        {
                            // Walks forward from dtPreviousDate one day per earlier weekday,
                            // looking for the first day whose entered time is below its expected
                            // amount; a day that is up to date just moves the date on.
                            for (int i = 1; i < intDayCount; i++)
                            {
                                dblPreviousAccUnit = GetMaxAccUnits(i, intDRIVEStaffID);
                                dblWorkingHours = GetTimeEnteredPrevDays(intDRIVEStaffID, dtPreviousDate);
                                if (dblPreviousAccUnit > dblWorkingHours)
                                {
                                    // From the first short day, expected and entered amounts are
                                    // summed through yesterday: intDays is the gap to today and j
                                    // runs from 2 to intDays, so on a Wednesday with Monday short
                                    // the loop adds Tuesday once. The expected amount of each
                                    // added day is looked up with j as the day index.
                                    int intDays = (DateTime.Today - dtPreviousDate).Days;

                                    DateTime dtDate = dtPreviousDate;
                                    double dblWHours = dblPreviousAccUnit;
                                    double dblCHours = dblWorkingHours;
                                    for (int j = 2; j <= intDays; j++)
                                    {
                                        dtDate = dtDate.AddDays(1);
                                        dblWHours += GetMaxAccUnits(j, intDRIVEStaffID);
                                        dblCHours += GetTimeEnteredPrevDays(intDRIVEStaffID, dtDate);
                                    }
                                    // If the summed shortfall exceeds the tolerance, it replaces
                                    // dbldiff only when today's own figure was negative, so a
                                    // positive figure for today is kept.
                                    if (dblWHours - dblCHours > dblTolerance)
                                    {
                                        if (dbldiff < 0) dbldiff = dblWHours - dblCHours - dblTolerance;
                                    }
                                    else
                                    {
                                        // tol is the tolerance less the earlier shortfall; a
                                        // tolerance of 1 and a shortfall of 0.40 leave 0.60, and
                                        // today's elapsed unposted time is measured again, as
                                        // above, against that remainder.
                                        double tol = dblTolerance + dblCHours - dblWHours;
                                        DateTime dt = DateTime.Now;


                                        if (dt <= dtFromLunch) tsAcSunits = dt.Subtract(tsDurationDateTime);
                                        if (dt > dtFromLunch && dt < dtToLunch) tsAcSunits = dtFromLunch.Subtract(tsDurationDateTime);

                                        if (dt >= dtToLunch)
                                        {
                                            TimeSpan AccHr = dt.Subtract(tsDurationDateTime);
                                            TimeSpan luncHr = dtToLunch.Subtract(dtFromLunch);
                                            tsAcSunits = AccHr.Subtract(luncHr);
                                        }

                                        hr = tsAcSunits.Hours;
                                        min = tsAcSunits.Minutes;
                                        double dblLunch = 0;
                                        strToLunchTime = "";
                                        if (min < 10) strToLunchTime = min.ToString().PadLeft(2, '0');
                                        else strToLunchTime = min.ToString().Trim();

                                        if (hr > 0 || min > 0) dblLunch = Convert.ToDouble(hr.ToString().Trim() + "." + strToLunchTime);
                                        dblLunch = Round(dblLunch, 2);
                                        dblTolerance = Round(tol, 2);
                                        // A tol of 0 or less clears dbldiff; otherwise dbldiff is
                                        // today's elapsed unposted time less the tolerance left
                                        // over.
                                        if (tol <= 0) dbldiff = 0;
                                        else
                                        {
                                            dbldiff = dblLunch - tol;
                                            dbldiff = Round(dbldiff, 2);
                                        }
                                    }
                                    // Only the first short day is handled; the walk stops here.
                                    break;
                                }
                                else
                                {
                                    dtPreviousDate = dtPreviousDate.AddDays(1);
                                }
                            }
                        }

                        // Any of three conditions counts as behind: unposted time beyond the
                        // tolerance, less posted today than today's expected amount, or fewer
                        // units in the week's batch than expected.
                        if (dbldiff > 0 || dblDecHoursPosted < dblMaxAccunits || dblUnit < dblAccUnit)
                        {
                            if (ShowMessage)
                            {
                                GenerateTS();
                            }
                            else
                            {
                                // Halves the check interval instead of prompting, so 20 becomes
                                // 10, and drops it to 0 once it would be 1 or less; the counter
                                // restarts from 0, so the next checks come sooner.
                                intMinutes = Convert.ToInt32(Round(Convert.ToDouble(intMinutes) / 2d, 0));
                                if (intMinutes <= 1) intMinutes = 0;
                                intTSMCount = 0;
                            }

                            return true;
                        }
                        else
                        {
                            // When nothing is behind, the staff settings are reloaded, which
                            // restores intMinutes to the configured frequency after any halving.
                            GetTSMSettings();
                            return false;
                        }
                    }
                    finally
                    {
                    }
                }
                else
                {
                    // Not yet time for a check; the counter moves one step and true here only
                    // signals that alerts are on.
                    intTSMCount++;
                    return true;
                }
            }
        }

        /// <summary>
        /// Steps run in a fixed order: pick the start date, check earlier weekly batches, and only
        /// if none is flagged, check the current week. boolShowMessagePrevious and
        /// boolShowMessageCurrent start false on each call and are set once the matching message
        /// has been shown.
        /// </summary>
        public static void GenerateTS()
        {
            boolShowMessagePrevious = false;
            boolShowMessageCurrent = false;

            SqlConnection selCon = new SqlConnection(strConnectionString);
            TimeSheetData oData = new TimeSheetData(true);
            oData.Connection = selCon;
            oData.TimeUnitType = RelateSettings.TimeUnitType;

            // TakeDate and MonitoringDate decide how far back checking starts.
            // Convert.ToDateTime(null) yields DateTime.MinValue, so a blank date compares equal to
            // it.
            DateTime takedate = TakeDate();
            DateTime monitordate = MonitoringDate();

            // The order of these tests matters: with both dates blank, the first test picks the
            // blank monitoring date and the second replaces it with today. With both set, a
            // monitoring date after the take-on date wins, otherwise today is used; a monitoring
            // date of today always gives today.
            DateTime takeondate = new DateTime(1, 1, 1);
            if (takedate == Convert.ToDateTime(null)) takeondate = monitordate;
            if (monitordate == Convert.ToDateTime(null)) takeondate = DateTime.Today;
            if (takedate != Convert.ToDateTime(null) && monitordate != Convert.ToDateTime(null))
            {
                if (monitordate > takedate) takeondate = monitordate;
                else takeondate = DateTime.Today;
            }
            if (monitordate == DateTime.Today) takeondate = DateTime.Today;
            DateTime dtToday = DateTime.Today;
            string prevBathesId = "";
            int intStaffID = 0;
            int intBatchID = 0;
            int intYear = 0;
            int WeekNo = 0;
            double intPostedUnits = 0;
            double intAccUnits = 0;

            // The weekday is read before shifting, so a Saturday moves forward two days and a
            // Sunday one, both landing on the following Monday.
            string strDayOfWeek = takeondate.DayOfWeek.ToString().Trim();
            if (strDayOfWeek.Trim() == "Saturday") takeondate = takeondate.AddDays(2);
            if (strDayOfWeek.Trim() == "Sunday") takeondate = takeondate.AddDays(1);

            // prevspan is the distance back from today to the start date; weekno is the start
            // date's batch number.
            TimeSpan prevspan = dtToday - takeondate;
            int weekno = GetBatchID(takeondate, "Week");

            // Computes today's ISO-style week number: with FirstFourDayWeek and Monday as first
            // day, the date is moved to the Thursday of its Monday-based week, so a Tuesday gets
            // +2 and a Saturday -2, and that Thursday's week number is the week's number. Sunday
            // is left as it is because 4 - 0 would jump to the next week's Thursday.
            System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("en-US");

            System.Globalization.Calendar cal = ci.Calendar;

            DateTime currentDate = System.DateTime.Today;
            System.Globalization.CalendarWeekRule rule = System.Globalization.CalendarWeekRule.FirstFourDayWeek;
            System.DayOfWeek firstDayOfWeek = DayOfWeek.Monday;
            if (currentDate.DayOfWeek != DayOfWeek.Thursday && currentDate.DayOfWeek != DayOfWeek.Sunday)
                currentDate = currentDate.AddDays(4 - (int)currentDate.DayOfWeek);
            int currentWeekOfYear = cal.GetWeekOfYear(currentDate, rule, firstDayOfWeek);

            intStaffID = intDRIVEStaffID;

            String userpassed = GetString("Staff", "TSMPassedunits", intDRIVEStaffID);
            if ((userpassed != "Yes")) userpassed = "";

            int intBat = 0;
            int intYr = 0;

            // Earlier weeks are checked only when the start date lies in another week and before
            // today.
            if (weekno != currentWeekOfYear && takeondate < DateTime.Today)
            {

                // With a positive gap, WeekNo counts the weeks to look back, rounded up and capped
                // at 4: 10 days give 1 full week plus a remainder, so 2; 30 days give 4.
                if (prevspan.Days > 0)
                {
                    WeekNo = prevspan.Days / 7;
                    if (WeekNo >= 4) WeekNo = 4;
                    else
                    {
                        int restdays = 0;
                        restdays = prevspan.Days % 7;
                        if (restdays > 0) WeekNo++;
                    }

                    // Each pass steps back one week from today. A step landing exactly on the
                    // start date checks that week and stops; a step still after it checks the week
                    // and goes on; a step before it checks nothing.
                    for (int i = 1; i <= WeekNo; i++)
                    {
                        dtToday = dtToday.AddDays(-7);
                        if (dtToday == takeondate)
                        {
                            intStaffID = intDRIVEStaffID;
                            intBatchID = GetBatchID(dtToday, "Week");


                            // Batches 52 and 53 met in January belong to the previous year, so the
                            // year is taken back by one; the same rule repeats in each branch
                            // below.
                            if (intBatchID == 52 || intBatchID == 53)
                            {
                                if (dtToday.Month == 1)
                                    intYear = dtToday.Year - 1;
                                else
                                    intYear = dtToday.Year;
                            }
                            else
                            {
                                intYear = dtToday.Year;
                            }


                            // A week counts as behind when its batch exists with fewer posted than
                            // expected units, or when no batch exists at all. Its number is added
                            // to the comma list, and intBat and intYr keep the last week added,
                            // for the single-week case.
                            if (oData.IsBatchExist(intStaffID, intYear, intBatchID))
                            {
                                intPostedUnits = GetUnits(intStaffID, intYear, intBatchID, userpassed);
                                intAccUnits = GetAccUnits(intStaffID, intYear, intBatchID);
                                if (intPostedUnits < intAccUnits)
                                {
                                    prevBathesId += intBatchID.ToString() + ",";
                                    intBat = intBatchID;
                                    intYr = intYear;
                                }
                            }
                            else
                            {
                                prevBathesId += intBatchID.ToString() + ",";
                                intBat = intBatchID;
                                intYr = intYear;
                            }
                            break;
                        }
                        else if (dtToday > takeondate)
                        {
                            intStaffID = intDRIVEStaffID;
                            intBatchID = GetBatchID(dtToday, "Week");

                            if (intBatchID == 52 || intBatchID == 53)
                            {
                                if (dtToday.Month == 1)
                                    intYear = dtToday.Year - 1;
                                else
                                    intYear = dtToday.Year;
                            }
                            else
                            {
                                intYear = dtToday.Year;
                            }

                            if (oData.IsBatchExist(intStaffID, intYear, intBatchID))
                            {
                                intPostedUnits = GetUnits(intStaffID, intYear, intBatchID, userpassed);
                                intAccUnits = GetAccUnits(intStaffID, intYear, intBatchID);
                                if (intPostedUnits < intAccUnits)
                                {
                                    prevBathesId += intBatchID.ToString() + ",";
                                    intBat = intBatchID;
                                    intYr = intYear;
                                }
                            }
                            else
                            {
                                prevBathesId += intBatchID.ToString() + ",";
                                intBat = intBatchID;
                                intYr = intYear;
                            }
                        }
                    }
                }
                else
                {
                    // A gap of no whole days looks back over the four previous weeks, with no
                    // start-date limit.
                    WeekNo = 4;
                    for (int i = 1; i <= WeekNo; i++)
                    {
                        dtToday = dtToday.AddDays(-7);
                        intStaffID = intDRIVEStaffID;
                        intBatchID = GetBatchID(dtToday, "Week");

                        if (intBatchID == 52 || intBatchID == 53)
                        {
                            if (dtToday.Month == 1)
                                intYear = dtToday.Year - 1;
                            else
                                intYear = dtToday.Year;
                        }
                        else
                        {
                            intYear = dtToday.Year;
                        }

                        if (oData.IsBatchExist(intStaffID, intYear, intBatchID))
                        {
                            intPostedUnits = GetUnits(intStaffID, intYear, intBatchID, userpassed);
                            intAccUnits = GetAccUnits(intStaffID, intYear, intBatchID);
                            if (intPostedUnits < intAccUnits)
                            {
                                prevBathesId += intBatchID.ToString() + ",";
                                intBat = intBatchID;
                                intYr = intYear;
                            }
                        }
                        else
                        {
                            prevBathesId += intBatchID.ToString() + ",";
                            intBat = intBatchID;
                            intYr = intYear;
                        }

                    }
                }
                // The comma list is turned into integers and sorted ascending by exchanging pairs,
                // so weeks gathered while stepping back, such as "12,11,10", are listed as
                // "10,11,12".
                if (prevBathesId != "")
                {
                    prevBathesId = prevBathesId.TrimEnd(',');
                    string[] numberarry = prevBathesId.Split(',');
                    int[] numberIndex = new int[numberarry.Length];
                    for (int i = 0; i < numberarry.Length; i++)
                        numberIndex[i] = Convert.ToInt32(numberarry[i]);

                    for (int i = 0; i < numberIndex.Length - 1; i++)
                    {
                        for (int k = i + 1; k < numberIndex.Length; k++)
                        {
                            if (numberIndex[i] > numberIndex[k])
                            {
                                int numbertemp = numberIndex[i];
                                numberIndex[i] = numberIndex[k];
                                numberIndex[k] = numbertemp;
                            }
                        }
                    }

                    prevBathesId = "";
                    for (int i = 0; i < numberIndex.Length; i++)
                        prevBathesId += numberIndex[i].ToString().Trim() + ",";

                    prevBathesId = prevBathesId.TrimEnd(',');


                    frmTimeMessage frm = new frmTimeMessage();
                    if (prevBathesId != "")
                    {
                        Boolean boolIsSingle = false;
                        // A list with no comma is one week, which gets the singular wording and
                        // later opens that week's timesheet directly; several weeks only get the
                        // message.
                        if (prevBathesId.IndexOf(",") < 0)
                        {
                            boolIsSingle = true;
                            frm.label1.Text = "Your Timesheet (Week " + prevBathesId + ") is not upto date. Please update now.";
                        }
                        else
                            frm.label1.Text = "Your Timesheets (Week " + prevBathesId + ") are not upto date. Please update now.";
                        // The dialog blocks until it is closed; only an OK result shortens the
                        // interval and resets the counter, the same way doTSAlert does.
                        DialogResult dialogResult = frm.ShowDialog();
                        boolShowMessagePrevious = true;
                        if (dialogResult == DialogResult.OK)
                        {
                            frm.Close();
                            frm.Dispose();
                            intMinutes = Convert.ToInt32(Round(Convert.ToDouble(intMinutes) / 2d, 0));
                            if (intMinutes <= 1) intMinutes = 0;
                            intTSMCount = 0;
                        }
                        // intBat and intYr pick the dialog mode: "Edit" when the batch already
                        // exists, "Add" when it does not; the timesheet opens whatever the message
                        // result was.
                        if (boolIsSingle)
                        {
                            frm_NewTimeSheetDlg frmTimesheet = null;

                            if (oData.IsBatchExist(intDRIVEStaffID, intYr, intBat))
                            {
                                frmTimesheet =
                                 new frm_NewTimeSheetDlg("Edit", intBat, intDRIVEStaffID, intYr, "C");
                            }
                            else
                            {
                                frmTimesheet =
                                 new frm_NewTimeSheetDlg("Add", intBat, intDRIVEStaffID, intYr, "C");
                            }

                            ShowTimesheet(frmTimesheet);

                        }
                    }
                }

            }


            // The current week is checked only when no earlier week was flagged and the start date
            // is not in the future.
            if (prevBathesId == "" && takeondate <= DateTime.Today)
            {

                intStaffID = intDRIVEStaffID;
                intBatchID = GetBatchID(takeondate, "Week");
                WeekNo = 0;
                intYear = 0;

                // Here the year comes from today's date rather than the start date, with the same
                // January rule for batches 52 and 53.
                if (intBatchID == 52 || intBatchID == 53)
                {
                    if (DateTime.Today.Month == 1)
                        intYear = DateTime.Today.Year - 1;
                    else
                        intYear = DateTime.Today.Year;
                }
                else
                {
                    intYear = DateTime.Today.Year;
                }



                // If the start date's batch is already complete, the check moves on to the current
                // week's batch; a missing or incomplete batch stays selected.
                if (oData.IsBatchExist(intStaffID, intYear, intBatchID))
                {
                    intPostedUnits = GetUnits(intStaffID, intYear, intBatchID, userpassed);
                    intAccUnits = GetAccUnits(intStaffID, intYear, intBatchID);
                    if (intPostedUnits >= intAccUnits)
                    {
                        intBatchID = GetBatchID(DateTime.Today, "Week");
                    }
                }

                // WeekNo is reused as today's day index, Monday 1 through Sunday 7.
                strDayOfWeek = DateTime.Now.DayOfWeek.ToString().Trim();
                switch (strDayOfWeek)
                {
                    case "Monday": WeekNo = 1; break;
                    case "Tuesday": WeekNo = 2; break;
                    case "Wednesday": WeekNo = 3; break;
                    case "Thursday": WeekNo = 4; break;
                    case "Friday": WeekNo = 5; break;
                    case "Saturday": WeekNo = 6; break;
                    case "Sunday": WeekNo = 7; break;
                    default: break;
                }
                // dblAccUnit sums the expected amounts of the days before today; dblMax keeps the
                // figure of the last day read, which on a Monday is Monday's own.
                double dblMax = 0;
                double dblAccUnit = 0;

                if (WeekNo == 1)
                {
                    dblMax = GetMaxAccUnits(1, intDRIVEStaffID);
                    if (RelateSettings.TimeUnitType == "Hours and Minutes")
                    {
                        dblAccUnit += ConvertToDecimalHours(dblMax);
                    }
                    else dblAccUnit += dblMax;
                }
                else
                {
                    for (int i = 1; i < WeekNo; i++)
                    {
                        dblMax = GetMaxAccUnits(i, intDRIVEStaffID);
                        if (RelateSettings.TimeUnitType == "Hours and Minutes")
                        {
                            dblAccUnit += ConvertToDecimalHours(dblMax);
                        }
                        else dblAccUnit += dblMax;
                    }
                }
                // Same walk start as in doTSAlert: Tuesday to Friday go back to Monday, the other
                // days start from today.
                int prvNoOfDaysForTakeDate = 0;
                switch (WeekNo)
                {
                    case 1: prvNoOfDaysForTakeDate = 0; break;
                    case 2: prvNoOfDaysForTakeDate = 1; break;
                    case 3: prvNoOfDaysForTakeDate = 2; break;
                    case 4: prvNoOfDaysForTakeDate = 3; break;
                    case 5: prvNoOfDaysForTakeDate = 4; break;
                }
                DateTime dtPreviousDate = DateTime.Today.AddDays(-prvNoOfDaysForTakeDate);
                double dblWorkingHours = 0;
                double dblCompletedhours = 0;

                // dblCompletedhours sums the time entered on each earlier day of the week, moving
                // one day forward per pass, with "Hours and Minutes" figures turned into decimal
                // hours.
                if (WeekNo == 1)
                {
                    dblWorkingHours = GetTimeEnteredPrevDays(intDRIVEStaffID, dtPreviousDate);
                    if (RelateSettings.TimeUnitType == "Hours and Minutes")
                    {
                        dblCompletedhours += ConvertToDecimalHours(dblWorkingHours);
                    }
                    else dblCompletedhours += dblWorkingHours;
                }
                else
                {
                    for (int i = 1; i < WeekNo; i++)
                    {
                        dblWorkingHours = GetTimeEnteredPrevDays(intDRIVEStaffID, dtPreviousDate);
                        if (RelateSettings.TimeUnitType == "Hours and Minutes")
                        {
                            dblCompletedhours += ConvertToDecimalHours(dblWorkingHours);
                        }
                        else dblCompletedhours += dblWorkingHours;
                        dtPreviousDate = dtPreviousDate.AddDays(1);
                    }
                }

                // On a Monday there are no earlier days, so both weekly sums are cleared and only
                // the first half of the test below can hold.
                if (WeekNo == 1) //Monday
                {
                    dblCompletedhours = 0;
                    dblAccUnit = 0;
                }
                // A prompt needs dbldiff from doTSAlert above 0 together with either today's
                // posted time below dblMax or the earlier days below their expected total.
                if ((dbldiff > 0 && dblDecHoursPosted < dblMax) || ((dbldiff > 0) && dblCompletedhours < dblAccUnit))
                {
                    frmTimeMessage frm = new frmTimeMessage();
                    frm.label1.Text = "Your Timesheet is not upto date. Please enter now.";
                    DialogResult dialogResult = frm.ShowDialog();
                    boolShowMessageCurrent = true;
                    if (dialogResult == DialogResult.OK)
                    {
                        frm.Close();
                        frm.Dispose();
                        intMinutes = Convert.ToInt32(Round(Convert.ToDouble(intMinutes) / 2d, 0));
                        if (intMinutes <= 1) intMinutes = 0;
                        intTSMCount = 0;
                    }
                    // Opens the selected week's timesheet after the message closes, whatever its
                    // result: "Edit" mode when its batch exists, "Add" mode otherwise.
                    frm_NewTimeSheetDlg frmTimesheet = null;

                    if (oData.IsBatchExist(intStaffID, intYear, intBatchID))
                    {
                        frmTimesheet =
                         new frm_NewTimeSheetDlg("Edit", intBatchID, intStaffID, intYear, "C");
                    }
                    else
                    {
                        frmTimesheet =
                         new frm_NewTimeSheetDlg("Add", intBatchID, intStaffID, intYear, "C");
                    }

                    ShowTimesheet(frmTimesheet);

                }
                else
                {
                    // Nothing is behind, so the staff settings are reloaded, which resets
                    // intMinutes.
                    GetTSMSettings();
                }
            }
            // Closed only after all batch lookups are done, since oData uses this connection
            // throughout.
            selCon.Close();
            selCon.Dispose();
        }

        /// <summary>
        /// Reads the staff member's alert flag, frequency and tolerance, copies the last two into
        /// RelateSettings for doTSAlert, and turns the frequency text into intMinutes.
        /// </summary>
        public static void GetTSMSettings()
        {
            strStaffAlert = GetString("Staff", "TSAlert", intDRIVEStaffID);
            strStaffTSFreq = GetString("Staff", "TSFreq", intDRIVEStaffID);
            strStaffTSTolerance = GetString("Staff", "TSTolerance", intDRIVEStaffID);

            RelateSettings.TSFreq = strStaffTSFreq;
            RelateSettings.TSTolerance = strStaffTSTolerance;

            string strMinutes = "";
            strMinutes = RelateSettings.TSFreq;

            // The frequency text is stripped of "Minutes", "Hour" and every lowercase "s" to leave
            // the number; text shorter than two characters leaves intMinutes unchanged.
            if (RelateSettings.TSFreq.Length >= 2)
            {
                strMinutes = strMinutes.Replace("Minutes", "");
                strMinutes = strMinutes.Replace("Hour", "");
                strMinutes = strMinutes.Replace("s", "");
                strMinutes = strMinutes.Trim();

                // One is taken off because doTSAlert counts from 0 and checks when the counter
                // equals intMinutes: "15 Minutes" gives 14, so the check runs on the fifteenth
                // call.
                if (RelateSettings.TSFreq.EndsWith("Minutes"))
                {
                    try
                    {
                        intMinutes = Convert.ToInt32(strMinutes) - 1;
                    }
                    catch { }
                }
                else
                {
                    try
                    {
                        // Text not ending in "Minutes" is read as hours: "2 Hours" gives 120 - 1 =
                        // 119. A number that fails to parse is ignored and intMinutes keeps its
                        // old value.
                        intMinutes = Convert.ToInt32(Convert.ToDouble(strMinutes) * 60d) - 1;
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Scales dblEntitlement by the share of the practice year worked. An entitlement of 0 or
        /// less, or a leaving date on or before the year start, returns 0.
        /// </summary>
        public static double GetEntitlementInProRata(double dblEntitlement, DateTime dtLeavingDate, DateTime dtTakeOnDate)
        {
            double dblDays = 0;
            double dblTotalDays = 365;
            TimeSpan tsDays;
            double dblentinprorata = 0;
            if (dblEntitlement > 0)
            {
                // The year runs from RelateSettings.PracticeYearStart for one calendar year; the
                // divisor dblTotalDays counts from the later of the year start and a non-blank
                // take-on date up to the year end.
                DateTime dtPracticeYearEnd = RelateSettings.PracticeYearStart.AddYears(1);

                if (IsBlankDate(dtTakeOnDate) == false)
                {
                    if (dtTakeOnDate > RelateSettings.PracticeYearStart)
                        tsDays = (dtPracticeYearEnd - dtTakeOnDate);
                    else
                        tsDays = (dtPracticeYearEnd - RelateSettings.PracticeYearStart);
                }
                else
                    tsDays = (dtPracticeYearEnd - RelateSettings.PracticeYearStart);

                dblTotalDays = tsDays.TotalDays;

                // A leaving date on or after the year end returns dblEntitlement unchanged.
                if (dtLeavingDate >= dtPracticeYearEnd)
                {
                    dblentinprorata = dblEntitlement;
                }

                // For a leaving date inside the year, the days worked run from the later of the
                // year start and the take-on date up to the leaving date. Example: entitlement 20,
                // no take-on date, a 365-day year and leaving 73 days after the start give 20 × 73
                // / 365 = 4.00.
                if ((dtLeavingDate > RelateSettings.PracticeYearStart) && (dtLeavingDate < dtPracticeYearEnd))
                {

                    if (IsBlankDate(dtTakeOnDate) == false)
                    {
                        if (dtTakeOnDate > RelateSettings.PracticeYearStart)
                            tsDays = (dtLeavingDate - dtTakeOnDate);
                        else
                            tsDays = (dtLeavingDate - RelateSettings.PracticeYearStart);
                    }
                    else
                        tsDays = (dtLeavingDate - RelateSettings.PracticeYearStart);

                    dblDays = tsDays.TotalDays;
                    dblentinprorata = Round(((dblEntitlement * dblDays) / dblTotalDays), 2);
                }
            }

            return dblentinprorata;
        }
    }
}
