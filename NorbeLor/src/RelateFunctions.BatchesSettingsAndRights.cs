/*
 * Static helpers on the RelateFunctions partial class, in four groups. Batch calendar arithmetic
 * turns a year or date range into week, fortnight, month or day batch boundaries and fills combo
 * boxes with labels built from RelateSettings.BatchPeriod. Time and text helpers cover worked
 * minutes net of lunch, date pattern derivation, merge-field substitution and quote and ampersand
 * doubling. Per-user preferences are stored one value per subkey under the current user's registry
 * hive. Access checks answer true at once for RelateVariables.SuperUser and otherwise defer to
 * VelroZo.AccessRight. The methods keep no state of their own, but they read RelateSettings and
 * RelateVariables, which must be loaded first.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using Microsoft.Win32;
using System.Text;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Relate.Controls;

namespace NorbeLor
{
	public partial class RelateFunctions
    {
		/// <summary>
		/// Returns the first or last day of fortnight batch intBatchNo in intYear, counting from
		/// the Monday found below. When 1 January is not a Monday, intYearlyBatchNo becomes 1, so
		/// that Monday begins batch 2 and batch 1 starts fourteen days earlier, in the previous
		/// December.
		/// </summary>
		public static DateTime GetFortnightBatchStartEnd(bool boolStart,int intBatchNo, int intYear)
        {
            DateTime dtYearStart = new DateTime(intYear, 1, 1);
            DateTime dtWeekStart;

            int intYearlyBatchNo = 0;

            if (dtYearStart.DayOfWeek == DayOfWeek.Monday)
            {
                dtWeekStart = dtYearStart;
            }
            else
            {
                if (dtYearStart.DayOfWeek < DayOfWeek.Monday)
                {
                    // Sunday (0) moves one day forward, to Monday the 2nd.
                    dtWeekStart = dtYearStart.AddDays(Math.Abs((int)dtYearStart.DayOfWeek - 1));
                }
                else
                {
                    // Tuesday to Saturday (2 to 6) move 15 minus the day number. A Tuesday 1
                    // January moves 13 days to Monday the 14th, which is the second Monday of the
                    // year, not the first.
                    dtWeekStart = dtYearStart.AddDays(Math.Abs(15 - (int)dtYearStart.DayOfWeek));
                }

                intYearlyBatchNo++;
            }

            if (boolStart)
                return dtWeekStart.AddDays(((intBatchNo - intYearlyBatchNo) * 14)-14);
            else
                return dtWeekStart.AddDays((((intBatchNo - intYearlyBatchNo) + 1) * 14) - 14  - 1);
        }
        /// <summary>
        /// Returns the time between two instants on one day, less any overlap with the lunch window
        /// from RelateSettings, in the unit RelateSettings.TimeUnitType names. An end before the
        /// start gives 0.
        /// </summary>
        public static double GetConsiderableUnits(DateTime dtDayStartDateTime, DateTime dtDayEndDateTime)
        {
            if (dtDayStartDateTime > dtDayEndDateTime) return 0.0;

            DateTime dtLunchHrFrom = Convert.ToDateTime(null);
            DateTime dtLunchHrTo = Convert.ToDateTime(null);
            TimeSpan uts;

            double dMinutes = 0;
            double dTempMinutes = 0;

            // Both lunch bounds take the start instant's date. An hour of 0 falls back to 12:00
            // whatever the minutes, so a From and a To both at hour 0 give an empty window at
            // noon.
            if (RelateSettings.LunchHrFrom.Hour > 0 && RelateSettings.LunchHrFrom.Minute == 0)
                dtLunchHrFrom = new DateTime(dtDayStartDateTime.Year, dtDayStartDateTime.Month, dtDayStartDateTime.Day, RelateSettings.LunchHrFrom.Hour, 0, 0);
            else
                if (RelateSettings.LunchHrFrom.Hour > 0 && RelateSettings.LunchHrFrom.Minute > 0)
                    dtLunchHrFrom = new DateTime(dtDayStartDateTime.Year, dtDayStartDateTime.Month, dtDayStartDateTime.Day, RelateSettings.LunchHrFrom.Hour, RelateSettings.LunchHrFrom.Minute, 0);
                else
                    dtLunchHrFrom = new DateTime(dtDayStartDateTime.Year, dtDayStartDateTime.Month, dtDayStartDateTime.Day, 12, 0, 0);

            if (RelateSettings.LunchHrTo.Hour > 0 && RelateSettings.LunchHrTo.Minute == 0)
                dtLunchHrTo = new DateTime(dtDayStartDateTime.Year, dtDayStartDateTime.Month, dtDayStartDateTime.Day, RelateSettings.LunchHrTo.Hour, 0, 0);
            else
                if (RelateSettings.LunchHrTo.Hour > 0 && RelateSettings.LunchHrTo.Minute > 0)
                    dtLunchHrTo = new DateTime(dtDayStartDateTime.Year, dtDayStartDateTime.Month, dtDayStartDateTime.Day, RelateSettings.LunchHrTo.Hour, RelateSettings.LunchHrTo.Minute, 0);
                else
                    dtLunchHrTo = new DateTime(dtDayStartDateTime.Year, dtDayStartDateTime.Month, dtDayStartDateTime.Day, 12, 0, 0);

            // The five cases are tested in order, and a later match overwrites dMinutes. With
            // lunch from 12:00 to 13:00, 09:00 to 17:00 gives 480 − 60 = 420 minutes here. 08:00
            // to 12:30 matches the next case and gives 240, and 12:30 to 14:00 gives 60 in the
            // fourth.
            if (dtDayStartDateTime <= dtLunchHrFrom && dtDayEndDateTime >= dtLunchHrTo)
            {
                uts = dtDayEndDateTime - dtDayStartDateTime;
                dMinutes = uts.TotalMinutes;
                uts = dtLunchHrTo - dtLunchHrFrom;
                dMinutes = dMinutes - uts.TotalMinutes;
            }

            if (dtDayStartDateTime <= dtLunchHrFrom && dtDayEndDateTime >= dtLunchHrFrom && dtDayEndDateTime <= dtLunchHrTo)
            {
                uts = dtLunchHrFrom - dtDayStartDateTime;
                dMinutes = uts.TotalMinutes;
            }

            if (dtDayStartDateTime >= dtLunchHrFrom && dtDayEndDateTime <= dtLunchHrTo)
            {
                dMinutes = 0;
            }

            if (dtDayStartDateTime >= dtLunchHrFrom && dtDayStartDateTime <= dtLunchHrTo && dtDayEndDateTime > dtLunchHrTo)
            {
                uts = dtDayEndDateTime - dtLunchHrTo;
                dMinutes = uts.TotalMinutes;
            }

            // Spans wholly before or after lunch count in full, and so do spans that touch the
            // window only at an edge.
            if (dtDayStartDateTime >= dtLunchHrTo || dtDayEndDateTime <= dtLunchHrFrom)
            {
                uts = dtDayEndDateTime - dtDayStartDateTime;
                dMinutes = uts.TotalMinutes;
            }

            // 420 minutes becomes 7 in decimal hours, or 70 with six minutes per time unit before
            // rounding to two places; the hours-and-minutes option passes 7 to
            // ConvertToHoursMinutes. An unrecognised setting returns 0.
            if (RelateSettings.TimeUnitType == "Hours and Minutes")
            {
                dTempMinutes = ConvertToHoursMinutes(dMinutes / 60);
            }
            else if (RelateSettings.TimeUnitType == "Decimal Hours")
            {
                dTempMinutes = dMinutes / 60;
            }
            else if (RelateSettings.TimeUnitType == "Time Units")
            {
                dTempMinutes = Round((dMinutes / RelateSettings.MinutesPerTimeUnit), 2);
            }

            return dTempMinutes;
        }
        /// <summary>
        /// Returns the Monday on or after dtBatchStartDate, or the Sunday six days after that
        /// Monday. A Sunday moves one day and Tuesday to Saturday move 8 minus their day number, so
        /// a Wednesday (3) moves five days to the following Monday.
        /// </summary>
        public static DateTime GetWeekBatchStartEnd(bool boolStart, DateTime dtBatchStartDate)
        {
            DateTime dtWeekStart;

            if (dtBatchStartDate.DayOfWeek == DayOfWeek.Monday)
            {
                dtWeekStart = dtBatchStartDate;
            }
            else
            {
                if (dtBatchStartDate.DayOfWeek < DayOfWeek.Monday)
                {
                    dtWeekStart = dtBatchStartDate.AddDays(Math.Abs((int)dtBatchStartDate.DayOfWeek - 1));
                }
                else
                {
                    dtWeekStart = dtBatchStartDate.AddDays(Math.Abs(8 - (int)dtBatchStartDate.DayOfWeek));
                }
            }

            if (boolStart)
                return dtWeekStart;
            else
                return dtWeekStart.AddDays(6);
        }
        /// <summary>
        /// Adds labels of the form year/BatchPeriod No. n for each batch of intBatchSlab days, from
        /// the first Monday on or after dtStartDate up to dtEndDate. Labels already in the combo
        /// are skipped, and every label carries dtStartDate's year.
        /// </summary>
        public static void LoadWeekComboItems(int intBatchSlab, DateTime dtStartDate, DateTime dtEndDate, ComboBoxEdit cmb_Batch)
        {
            DateTime dtFirstYearWeekStart;
            int intBatchCount = 0;

            if (dtStartDate.DayOfWeek == DayOfWeek.Monday)
            {
                dtFirstYearWeekStart = dtStartDate;
            }
            else
            {
                if (dtStartDate.DayOfWeek < DayOfWeek.Monday)
                {
                    dtFirstYearWeekStart = dtStartDate.AddDays(Math.Abs((int)dtStartDate.DayOfWeek - 1));
                }
                else
                {
                    dtFirstYearWeekStart = dtStartDate.AddDays(Math.Abs(8 - (int)dtStartDate.DayOfWeek));
                }
            }

            int intTempEndCount;
            // The number of days from 1 January of the start year to that Monday decides the first
            // batch number.
            TimeSpan inFirstBatch = dtFirstYearWeekStart - new DateTime(dtStartDate.Year,1,1,0,0,0);

            int intStartCount = 0;

            // Past the first week, the first number is those days divided by the slab and rounded
            // up, so 69 days with a slab of 7 gives 10. A Monday start with a weekly slab uses
            // floor plus one instead, so 70 days gives 11.
            if (inFirstBatch.Days > 7)
            {
                intStartCount = 0;

                if (dtStartDate.DayOfWeek == DayOfWeek.Monday && intBatchSlab == 7)
                {
                    intStartCount = Convert.ToInt32(Math.Floor(Convert.ToDouble(inFirstBatch.Days) / intBatchSlab) + 1);
                }
                else
                {
                    intStartCount = Convert.ToInt32(Math.Ceiling(Convert.ToDouble(inFirstBatch.Days) / intBatchSlab));
                }
            }
            else
            {
                intStartCount = 1;
            }

            // The last batch number is counted from the first Monday, not from 1 January. A Monday
            // end date adds six days and rounds down; any other end date rounds up.
            TimeSpan inActualDateEndCount = dtEndDate - dtFirstYearWeekStart;

            if (dtEndDate.DayOfWeek == DayOfWeek.Monday)
            {
                intTempEndCount = inActualDateEndCount.Days + 6;
                intBatchCount = Convert.ToInt32(Math.Floor(Convert.ToDouble(intTempEndCount) / intBatchSlab));
            }
            else
            {
                intTempEndCount = inActualDateEndCount.Days;
                intBatchCount = Convert.ToInt32(Math.Ceiling(Convert.ToDouble(intTempEndCount) / intBatchSlab));
            }

            string strBatch;

            int intNextYearBatch = 1;
            
            for (int i = intStartCount; i <= intBatchCount; i++)
            {
                // Numbers above 53 are relabelled from 1 again through intNextYearBatch, while the
                // year in the label stays the start year.
                if (i <= 53)
                {
                    strBatch = i.ToString();
                }
                else
                {
                    strBatch = intNextYearBatch.ToString();
                    intNextYearBatch++;
                }

                // Padding to width two puts a space before single digits, so 5 becomes ' 5'.
                strBatch = strBatch.PadLeft(2, ' ');

                string strBatchText = "";

                strBatchText = "" + dtStartDate.Year + "/" + RelateSettings.BatchPeriod + " No. " + strBatch;

                if (cmb_Batch.Properties.Items.IndexOf(strBatchText) < 0)
                {
                    cmb_Batch.Properties.Items.Add(strBatchText);
                }
            }
        }
        /// <summary>
        /// Adds one label per week, from the week start found below to 180 days past dtEndDate.
        /// Each label has the week number from GetBatchID and a year chosen for that week, and
        /// labels already present are skipped.
        /// </summary>
        public static void LoadWeekComboItems(DateTime dtStartDate, DateTime dtEndDate, ComboBoxEdit cmb_Batch)
        {
            DateTime dtFirstWeekStart;

            int intBatchCount = 0;

            string strWeekNo = string.Empty;
            string strYear = string.Empty;

            if (dtStartDate.DayOfWeek == DayOfWeek.Monday)
            {
                dtFirstWeekStart = dtStartDate;
            }
            else
            {
                if (dtStartDate.DayOfWeek != DayOfWeek.Monday)
                {
                    // When IsLastYearTimePosted is false, a Thursday start moves back three days
                    // to its Monday. Every other case moves forward by the absolute value of
                    // DayOfWeek minus 1, so a Sunday (0) moves one day and a Wednesday (3) moves
                    // two.
                    if (!IsLastYearTimePosted())
                    {
                        if (dtStartDate.DayOfWeek == DayOfWeek.Thursday)
                            dtFirstWeekStart = dtStartDate.AddDays(-3);
                        else
                            dtFirstWeekStart = dtStartDate.AddDays(Math.Abs((int)dtStartDate.DayOfWeek - 1));
                    }
                    else
                    {
                        dtFirstWeekStart = dtStartDate.AddDays(Math.Abs((int)dtStartDate.DayOfWeek - 1));
                    }
                }
                else
                {
                    dtFirstWeekStart = dtStartDate.AddDays(Math.Abs(8 - (int)dtStartDate.DayOfWeek));
                }
            }
            
            TimeSpan inActualDateEndCount = dtEndDate - dtFirstWeekStart;

            DateTime dtPreposted = dtEndDate.AddDays(180); //180 days 6 months (26 weeks)

            // Days from the first week start to dtEndDate, plus 180. Divided by 7 and rounded up,
            // this bounds the loop, and it also caps the item count below.
            int intTempEndCount = inActualDateEndCount.Days + 180;

            intBatchCount = Convert.ToInt32(Math.Ceiling(Convert.ToDouble(intTempEndCount)/7));
		
			for (int i = 0; i <= intBatchCount; i++)
			{
                // Once the week start passes dtEndDate plus 180 days, nothing is added and the
                // date stops advancing, so the remaining passes do nothing.
                if (dtFirstWeekStart > dtPreposted) //Validate weekly batch start date
                { 
                }
                else
                {
                    strWeekNo = GetBatchID(dtFirstWeekStart, "Week").ToString();
                    strWeekNo = strWeekNo.PadLeft(2, ' ');

                    // Weeks numbered 52 or 53 that start in January take the previous year; those
                    // starting in any other month take their own year.
                    if (Convert.ToInt32(strWeekNo) == 52 || Convert.ToInt32(strWeekNo) == 53) //Week No. 52 or 53
                    {
                        if (dtFirstWeekStart.Month == 1)
                            strYear = Convert.ToString(dtFirstWeekStart.Year - 1).Trim();
                        else
                            strYear = dtFirstWeekStart.Year.ToString().Trim();
                    }
                    else
                    {
                        DateTime currentDate = dtFirstWeekStart;
                        System.Globalization.CalendarWeekRule rule = System.Globalization.CalendarWeekRule.FirstFourDayWeek;
                        DayOfWeek firstDayOfWeek = DayOfWeek.Monday;

                        // Other weeks take the year of their Thursday: a Monday (1) adds 3 days
                        // and a Sunday (0) adds 4. A week whose Monday is 30 December and whose
                        // Thursday is 2 January therefore gets the new year.
                        if (currentDate.DayOfWeek != DayOfWeek.Thursday)
                            currentDate = currentDate.AddDays(4 - (int)currentDate.DayOfWeek);

                        strYear = currentDate.Year.ToString().Trim();                        
                    }

                    string strBatchText = "";
                    strBatchText = strYear.ToString().Trim() + "/" + RelateSettings.BatchPeriod + " No. " + strWeekNo;

                    if (cmb_Batch.Properties.Items.IndexOf(strBatchText) < 0)
                    {
                        cmb_Batch.Properties.Items.Add(strBatchText);

                        // The count includes every item in the combo, even those added before this
                        // call.
                        if (cmb_Batch.Properties.Items.Count > intTempEndCount)
                            break;
                    }

                    // The week advances even when its label was a duplicate.
                    dtFirstWeekStart = dtFirstWeekStart.AddDays(7);
                }
            }
        }
        /// <summary>
        /// Adds year/month-name labels from dtStartDate's month to dtEndDate's month. When the end
        /// month is not later than the start month, the range runs to December instead, so March to
        /// March gives March through December. Every label carries the start year.
        /// </summary>
        public static void LoadMonthComboItems(DateTime dtStartDate, DateTime dtEndDate, RelateComboBox cmb_Batch)
        {
            int intBatchStart,intBatchEnd;
            string strYear;

            strYear = dtStartDate.Year.ToString();

            intBatchStart = dtStartDate.Month;
            intBatchEnd = dtEndDate.Month;

            if(intBatchStart >= intBatchEnd)
                intBatchEnd = 12;

            for (int i = intBatchStart; i <= intBatchEnd; i++)
            {
                cmb_Batch.Items.Add(dtStartDate.Year.ToString() + "/" + GetMonthName(i));
            }
        }
        /// <summary>
        /// Uses the same rule by day of year: when the end day is not after the start day, the
        /// range runs to the last day of the start year, 365 or 366. In a common year, day 300 to
        /// day 10 gives days 300 to 365.
        /// </summary>
        public static void LoadDayComboItems(DateTime dtStartDate, DateTime dtEndDate, ComboBoxEdit cmb_Batch)
        {
            int intBatchStart,intBatchEnd;
            int intDaysInYear;

            string strYear;

            int intNoBatchs;
            string strBatch;

            strYear = dtStartDate.Year.ToString();

            intBatchStart = dtStartDate.DayOfYear;
            intBatchEnd = dtEndDate.DayOfYear;

            if (DateTime.IsLeapYear(dtStartDate.Year))
            {
                intDaysInYear = 366;
            }
            else
            {
                intDaysInYear = 365;
            }

            if (intBatchStart >= intBatchEnd)
                intBatchEnd = intDaysInYear;

            for (int i = intBatchStart; i <= intBatchEnd; i++)
            {
                strBatch = i.ToString();
                strBatch = strBatch.Trim();
                cmb_Batch.Properties.Items.Add(dtStartDate.Year.ToString() + "/Day No. " + strBatch);
            }
        }
        /// <summary>
        /// Maps RelateSettings.BatchPeriod to its caption text; any value not listed gives an empty
        /// string.
        /// </summary>
        public static string GetBatchText()
        {
            if (RelateSettings.BatchPeriod == "None")
                return "Batch No.";
            else if (RelateSettings.BatchPeriod == "Week")
                return "Week No.";
            else if (RelateSettings.BatchPeriod == "Fortnight")
                return "Fortnight No.";
            else if (RelateSettings.BatchPeriod == "Month")
                return "Month No.";
            else if (RelateSettings.BatchPeriod == "Daily")
                return "Day No.";
            else
                return "";
        }
        /// <summary>
        /// Rebuilds the current culture's short date pattern with two-digit fields in the same
        /// order, so M/d/yyyy with '/' gives MM/dd/yy and yyyy-MM-dd gives yy-MM-dd. A pattern
        /// without exactly two separators, with an unrecognised segment, or missing a field falls
        /// back to dd, MM and yy joined by the separator.
        /// </summary>
        public static string GetWIPDateFormat()
        {
            string strCurrentDateFormat = System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortDatePattern;
            string dateSeparator = System.Globalization.DateTimeFormatInfo.CurrentInfo.DateSeparator.ToString();

            // GetOccurance compares only the separator's first character.
            if (GetOccurance(strCurrentDateFormat, dateSeparator) != 2)
                return "dd" + dateSeparator + "MM" + dateSeparator + "yy";


            try
            {
                int intFirst = strCurrentDateFormat.IndexOf(dateSeparator);
                int intLast = strCurrentDateFormat.LastIndexOf(dateSeparator);
                string result = "";
                
                // Only the first letter of each segment is read: the pattern's start, and the
                // characters just after the first and last separators.
                if (strCurrentDateFormat.Substring(0, 1).ToUpper() == "D")
                    result = "dd" + dateSeparator;

                if (strCurrentDateFormat.Substring(0, 1).ToUpper() == "M")
                    result = "MM" + dateSeparator;

                if (strCurrentDateFormat.Substring(0, 1).ToUpper() == "Y")
                    result = "yy" + dateSeparator;


                if (strCurrentDateFormat.Substring(intFirst + 1, 1).ToUpper() == "D")
                    result = result + "dd" + dateSeparator;

                if (strCurrentDateFormat.Substring(intFirst + 1, 1).ToUpper() == "M")
                    result = result + "MM" + dateSeparator;

                if (strCurrentDateFormat.Substring(intFirst + 1, 1).ToUpper() == "Y")
                    result = result + "yy" + dateSeparator;


                if (strCurrentDateFormat.Substring(intLast + 1, 1).ToUpper() == "D")
                    result = result + "dd";

                if (strCurrentDateFormat.Substring(intLast + 1, 1).ToUpper() == "M")
                    result = result + "MM";

                if (strCurrentDateFormat.Substring(intLast + 1, 1).ToUpper() == "Y")
                    result = result + "yy";

                if (result.Trim() == "")
                    return "dd" + dateSeparator + "MM" + dateSeparator + "yy";


                if(result.IndexOf("dd") >=0 && result.IndexOf("MM") >= 0 && result.IndexOf("yy") >= 0)
                    return result;
                else
                    return "dd" + dateSeparator + "MM" + dateSeparator + "yy";
            }
            catch
            {
                // Substring throws when a separator is the pattern's last character, and this
                // fallback covers that case.
                return "dd" + dateSeparator + "MM" + dateSeparator + "yy";
            }
        }
        /// <summary>
        /// Counts the characters of strText that equal strFind's first character; the rest of
        /// strFind is ignored. An empty strFind throws as soon as strText has a character.
        /// </summary>
        public static int GetOccurance(string strText, string strFind)
        {
            int intOccurances = 0;

            for (int i = 0; i < strText.Length; i++)
            {
                if (strText[i] == strFind[0])
                {
                    intOccurances = intOccurances + 1;
                }
            }

            return intOccurances;
        }
        /// <summary>
        /// Replaces «name» markers with the FieldValue of the row whose FieldName matches. A name
        /// with no row becomes an empty string, and with several rows the last one wins. Each pass
        /// takes the name between the last « and the last » and replaces every copy of that marker
        /// at once.
        /// </summary>
        public static string ReplaceMergeField(string strTemplateContent,DataTable dtblRTFFieldValue)
        {   
            string strFullDocContent = strTemplateContent;

            int intEnd = 1;
            int intStart = 0;

            string strFieldName = "";
            string strFieldValue = "";

            while (intEnd > 0)
            {
                strFieldName = "";
                strFieldValue = "";

                try
                {
                    intEnd = strFullDocContent.LastIndexOf("«");

                    intStart = strFullDocContent.LastIndexOf("»");

                    // When no « or » remains, both indexes are -1 and Substring gets a negative
                    // length and throws; the catch then sets intEnd to 0, which ends the loop.
                    strFieldName = strFullDocContent.Substring(intEnd + 1, intStart - intEnd - 1);

                    // Quotes in the name are doubled because DataTable.Select parses a filter
                    // expression, in which a single quote ends a literal.
                    foreach (DataRow dtrMergeFieldValue in dtblRTFFieldValue.Select("FieldName='" + strFieldName.Replace("'", "''") + "'"))
                    {
                        strFieldValue = dtrMergeFieldValue["FieldValue"].ToString();
                    }
                    
                    strFullDocContent = strFullDocContent.Replace("«" + strFieldName + "»", strFieldValue);
                }
                catch
                {
                    intEnd = 0;
                }
            }

            return strFullDocContent;
        }
        /// <summary>
        /// Fills objChkListBox through VelroZo.StandardLookup from strFieldName of strTableName on
        /// a new connection, and clears its Text when that text is not among the loaded items. The
        /// connection is disposed before each return, and the result is FetchData's answer, or
        /// false after an exception.
        /// </summary>
        public static bool PopulateCheckedListBox(RelateCheckList objChkListBox, string strTableName, string strFieldName)
        {
            SqlConnection saveConnection = null;

            try
            {
                VelroZo.StandardLookup objStandardLookup = new VelroZo.StandardLookup();

                saveConnection = new SqlConnection(RelateVariables.ConnectionString);
                objStandardLookup.Connection = saveConnection;

                objStandardLookup.TableName = strTableName;
                objStandardLookup.FieldName = strFieldName;

                objChkListBox.Items.Clear();

                if (objStandardLookup.FetchData(objChkListBox))
                {
                    if (objChkListBox.Items.IndexOf(objChkListBox.Text) < 0)
                    {
                        objChkListBox.Text = "";
                    }

                    saveConnection.Dispose();

                    return true;
                }
                else
                {
                    saveConnection.Dispose();

                    return false;
                }
            }
            catch
            {
                saveConnection.Dispose();

                return false;
            }
        }
        /// <summary>
        /// Doubles each ampersand and trims the ends, so 'A &amp; B' becomes 'A &amp;&amp; B'.
        /// </summary>
        public static string DoubleAmpersand(string strPara)
        {
            string strReturn = "";
            string strValue;

            for (int i = 0; i <= strPara.Length - 1; i++)
            {
                strValue = strPara.Substring(i, 1);

                if (strValue == "&")
                    strReturn = strReturn + "&";

                strReturn = strReturn + strValue;
            }

            return strReturn.Trim();
        }
        /// <summary>
        /// Each ampersand becomes three, since two are added before the original, so 'A&amp;B'
        /// becomes 'A&amp;&amp;&amp;B'.
        /// </summary>
        public static string DoubleAmpersandForHint(string strPara)
        {
            string strReturn = "";
            string strValue;

            for (int i = 0; i <= strPara.Length - 1; i++)
            {
                strValue = strPara.Substring(i, 1);

                if (strValue == "&")
                    strReturn = strReturn + "&&";

                strReturn = strReturn + strValue;
            }

            return strReturn.Trim();
        }

		/// <summary>
		/// Doubles each single quote and trims the ends, so it's becomes it''s.
		/// </summary>
		public static string DoubleQuotes(string strPara)
		{
			string strReturn = "";
			string strValue;
			int i;
			
			for(i = 0; i <= strPara.Length - 1; i++)
			{
				strValue = strPara.Substring(i,1); 
				
				if(strValue == @"'") strReturn = strReturn + @"'";

				strReturn = strReturn + strValue;
			}

			return strReturn.Trim();
		}
		public static string GetTempDirectory()
		{
            return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
		}
        /// <summary>
        /// Returns the TempDriveAppointments folder under the local application data folder,
        /// creating it when missing. If creation fails, the error is shown and the path is still
        /// returned, so callers may get a folder that does not exist.
        /// </summary>
        public static string GetTempAppDirectory()
        {
            string strTempApp = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            strTempApp += @"\TempDriveAppointments";

            if (System.IO.Directory.Exists(strTempApp))
                return strTempApp.Trim();
            else
            {
                try
                {
                    System.IO.Directory.CreateDirectory(strTempApp);
                }
                catch (System.Exception ex)
                {
                    RelateMessage.ShowException("Create Temporary Directory", ex.ToString());
                }

                return strTempApp.Trim();
            }
        }
        public static string GetTime(DateTime DateValue)
        {
            string strTime = "";

            try
            {
                // Uses the 24-hour clock, so quarter past two in the afternoon gives 14:15.
                strTime = DateValue.ToString("HH:mm");
            }
            catch { }

            return strTime.Trim();
        }
        public static bool IsClient(string strComboText)
        {
            // True only when four consecutive spaces appear after the first character; four spaces
            // at position 0 give false.
            if (strComboText.IndexOf("    ") > 0)
                return true;
            else
                return false;
        }
		/// <summary>
		/// Each preference lives in its own subkey under HKEY_CURRENT_USER, in a value named like
		/// the path's last part. The default, 'No' here, is used only when the subkey is missing.
		/// </summary>
		public static string GetShowDetailFromRegistry(string strCommunicationType)
		{
			string strResult = "No";
			
			RegistryKey rk = Registry.CurrentUser;
			RegistryKey sk1 = rk.OpenSubKey("Software\\VelteNex\\NorbeLor\\" + @"\ShowDetail\" + strCommunicationType);
			
			if(sk1 != null)
				strResult = sk1.GetValue(strCommunicationType).ToString();
			
			rk.Close();
			
			return strResult.Trim();
		}
		public static void SetShowDetailInRegistry(string strCommunicationType,string strYesNo)
		{
			// An empty value is not written, so the stored choice is kept.
			if(strYesNo.Length > 0)
			{
				RegistryKey rk  = Registry.CurrentUser;
				RegistryKey sk1 = rk.CreateSubKey("Software\\VelteNex\\NorbeLor\\" + @"\ShowDetail\" + strCommunicationType);
				
				sk1.SetValue(strCommunicationType,strYesNo);				
				
				rk.Close();
			}
		}
        /// <summary>
        /// Defaults to an empty string when the subkey is missing.
        /// </summary>
        public static string GetSynchroniseOptionFromRegistry(string strOption)
        {
            string strResult = "";

            RegistryKey rk = Registry.CurrentUser;
            RegistryKey sk1 = rk.OpenSubKey("Software\\VelteNex\\NorbeLor\\" + @"\SynchroniseOption\" + strOption);

            if (sk1 != null)
                strResult = sk1.GetValue(strOption).ToString();

            rk.Close();

            return strResult.Trim();
        }
        /// <summary>
        /// Unlike the other setters, this one writes even an empty value.
        /// </summary>
        public static void SetSynchroniseOptionInRegistry(string strOption, string strValue)
        {
            RegistryKey rk = Registry.CurrentUser;
            RegistryKey sk1 = rk.CreateSubKey("Software\\VelteNex\\NorbeLor\\" + @"\SynchroniseOption\" + strOption);

            sk1.SetValue(strOption, strValue);

            rk.Close();
        }
		/// <summary>
		/// Defaults to 'Yes', unlike the per-type show settings.
		/// </summary>
		public static string GetShowPreviewPaneFromRegistry()
		{
			string strResult = "Yes";
			RegistryKey rk = Registry.CurrentUser;
			
			RegistryKey sk1 = rk.OpenSubKey("Software\\VelteNex\\NorbeLor\\" + @"\ShowPreviewPane");
			
			if(sk1 != null)
				strResult = sk1.GetValue("ShowPreviewPane").ToString();
			
			rk.Close();
			
			return strResult.Trim();
		}
		public static void SetShowPreviewPaneInRegistry(string strYesNo)
		{
			if(strYesNo.Length > 0)
			{
				RegistryKey rk  = Registry.CurrentUser;
				RegistryKey sk1 = rk.CreateSubKey("Software\\VelteNex\\NorbeLor\\" + @"\ShowPreviewPane");
				
				sk1.SetValue("ShowPreviewPane",strYesNo);				
				
				rk.Close();
			}
		}
        public static string GetShowPreviewPaneForDocMan(string strDocManType)
        {
            string strResult = "No";

            RegistryKey rk = Registry.CurrentUser;

            RegistryKey sk1 = rk.OpenSubKey("Software\\VelteNex\\NorbeLor\\" + @"\ShowDocManPreviewPane\" + strDocManType);

            if (sk1 != null)
                strResult = sk1.GetValue(strDocManType).ToString();

            rk.Close();

            return strResult.Trim();
        }
        public static void SetShowPreviewPaneForDocMan(string strDocManType, string strYesNo)
        {
            if (strYesNo.Length > 0)
            {
                RegistryKey rk = Registry.CurrentUser;
                RegistryKey sk1 = rk.CreateSubKey("Software\\VelteNex\\NorbeLor\\" + @"\ShowDocManPreviewPane\" + strDocManType);

                sk1.SetValue(strDocManType, strYesNo);

                rk.Close();
            }
        }
		/// <summary>
		/// Defaults to 200 when the subkey is missing or its value does not parse as an integer.
		/// </summary>
		public static int GetPreviewPaneHeightFromRegistry(string strCommunicationType)
		{
			int intResult = 200;

			RegistryKey rk = Registry.CurrentUser;
			RegistryKey sk1 = rk.OpenSubKey("Software\\VelteNex\\NorbeLor\\" + @"\PreviewPaneHeight\" + strCommunicationType);
			
			if(sk1 != null)
			{
				try
				{
					intResult = Convert.ToInt32(sk1.GetValue(strCommunicationType).ToString());
				}
				catch
				{
					intResult = 200;
				}
			}
			
			rk.Close();
			
			return intResult;
		}
		public static void SetPreviewPaneHeightInRegistry(string strCommunicationType,int intHeight)
		{
			// Zero and negative heights are not stored.
			if(intHeight > 0)
			{
				RegistryKey rk  = Registry.CurrentUser;
                RegistryKey sk1 = rk.CreateSubKey("Software\\VelteNex\\NorbeLor\\" + @"\PreviewPaneHeight\" + strCommunicationType);
				
				sk1.SetValue(strCommunicationType,intHeight.ToString());				
				
				rk.Close();
			}
		}
		public static string GetSaveOpenStatusFromRegistry()
		{
			string strResult = "Save";
			RegistryKey rk = Registry.CurrentUser;
			
			RegistryKey sk1 = rk.OpenSubKey("Software\\VelteNex\\NorbeLor\\" + @"\Attachments\SaveOpenStatus");
			
			if(sk1 != null)
				strResult = sk1.GetValue("SaveOpenStatus").ToString();
			
			rk.Close();
			
			return strResult.Trim();
		}
		public static void SetSaveOpenStatusInRegistry(string strSaveOpen)
		{
			if(strSaveOpen.Length > 0)
			{
				RegistryKey rk  = Registry.CurrentUser;
                RegistryKey sk1 = rk.CreateSubKey("Software\\VelteNex\\NorbeLor\\" + @"\Attachments\SaveOpenStatus");
				
				sk1.SetValue("SaveOpenStatus",strSaveOpen);				
				
				rk.Close();
			}
		}
        public static string GetOverlappedOptionFromRegistry()
        {
            string strResult = "Keep DRIVE";
            RegistryKey rk = Registry.CurrentUser;

            RegistryKey sk1 = rk.OpenSubKey("Software\\VelteNex\\NorbeLor\\" + @"\OverlappedOption\Option");

            if (sk1 != null)
                strResult = sk1.GetValue("Option").ToString();

            rk.Close();

            return strResult.Trim();
        }
        public static void SetOverlappedOptionInRegistry(string strOption)
        {
            if (strOption.Length > 0)
            {
                RegistryKey rk = Registry.CurrentUser;
                RegistryKey sk1 = rk.CreateSubKey("Software\\VelteNex\\NorbeLor\\" + @"\OverlappedOption\Option");

                sk1.SetValue("Option", strOption);

                rk.Close();
            }
        }
		/// <summary>
		/// Writes the logged-on staff code, then that staff member's password read through
		/// GetString, into two subkeys; the password is passed through GetEncryptedString when
		/// non-empty. Any exception is swallowed, so a failure after the first write leaves only
		/// the staff code stored.
		/// </summary>
		public static void SaveDRIVEMailClientInfoInRegistry()
		{
			try
			{
				string strPassword = "";
				
				RegistryKey rk = Registry.CurrentUser;
				RegistryKey sk1 = rk.CreateSubKey("Software\\VelteNex\\NorbeLor\\" + @"\DefaultMailClient\StaffCode");			
				
				sk1.SetValue("StaffCode",RelateVariables.LogonUser.StaffCode.ToString());			
				
				rk.Close();

				strPassword = GetString("Staff","Password",RelateVariables.StaffID);
				strPassword = strPassword.Trim();
			
				if(strPassword.Length > 0)
					strPassword = GetEncryptedString(strPassword);
			
				rk = Registry.CurrentUser;
				sk1 = rk.CreateSubKey("Software\\VelteNex\\NorbeLor\\" + @"\DefaultMailClient\Password");			
			
				sk1.SetValue("Password",strPassword);			
			
				rk.Close();
			}
			catch
			{
			}
		}
		/// <summary>
		/// Turns each ASCII byte b into the decimal text of b + 171 + p + p², where p starts at the
		/// string's length and falls by one per character. 'AB' gives 65 + 171 + 2 + 4 = 242 and 66
		/// + 171 + 1 + 1 = 239, so '242239'. Non-ASCII characters become '?' before the sum.
		/// </summary>
		public static string GetEncryptedString(string strString)
		{
			string result = "";
			try
			{
				int  intPower = strString.Length;

				if(intPower == 0)
					return strString;
			
				System.Text.ASCIIEncoding bb = new System.Text.ASCIIEncoding();
			
				byte[] bArray = bb.GetBytes(strString);
			
				foreach(byte bVar in bArray)
				{
					result += Convert.ToString(bVar + 171 + intPower + (intPower * intPower));
					intPower = intPower - 1;
				}
			}
			catch
			{
			}

			return result.Trim();
		}
		/// <summary>
		/// Reverses GetEncryptedString by reading three-digit groups, with p starting at the group
		/// count. '242239' gives p = 2, then 242 − 171 − 2 − 4 = 65 ('A') and 239 − 171 − 1 − 1 =
		/// 66 ('B'). The two round-trip only while every encoded sum stays below 1000. Trailing
		/// digits beyond a multiple of three are ignored, and a parse error returns the characters
		/// decoded so far.
		/// </summary>
		public static string GetDecryptedString(string strString)
		{
			string result = "";
			
			try
			{
				int  intChars  = strString.Length/3;
				int intTruePow = intChars;

				char output;
				int intInteger = 0;

				if(intTruePow == 0)
					return strString;
			

				for(int j = 0; j < intChars; j++)
				{
					intInteger = Convert.ToInt32(strString.Substring(j * 3,3));
				
					output = Convert.ToChar(intInteger - 171 - intTruePow - (intTruePow * intTruePow));
					result += output;
					intTruePow = intTruePow - 1;
				}
			}
			catch
			{
			}

			return result.Trim();
		}
        /// <summary>
        /// SuperUser skips the lookup; otherwise the answer comes from HasPermission for the
        /// current staff member, on a new AccessRight built for each call.
        /// </summary>
        public static bool GetAccessRight(string strSection, string strOption, string strFunction)
        {
            if (RelateVariables.SuperUser)
            {
                return true;
            }
            else
            {
                VelroZo.AccessRight objAccessRight = new VelroZo.AccessRight();

                objAccessRight.Connection = RelateVariables.Conn;
                objAccessRight.SectionName = strSection;
                objAccessRight.OptionName = strOption;
                objAccessRight.FunctionName = strFunction;

                return objAccessRight.HasPermission(RelateVariables.StaffID, false);
            }
        }
        public static bool GetArchiveDocumentAccessRight(string strSection, string strOption, string strFunction)
        {
            if (RelateVariables.SuperUser)
            {
                return true;
            }
            else
            {
                VelroZo.AccessRight objAccessRight = new VelroZo.AccessRight();

                objAccessRight.Connection = RelateVariables.Conn;
                objAccessRight.SectionName = strSection;
                objAccessRight.OptionName = strOption;
                objAccessRight.FunctionName = strFunction;

                return objAccessRight.HasArchiveDocumentPermission(RelateVariables.StaffID, false);
            }
        }
        public static bool GetCommunicationAccessRight(string strCommunicationType)
        {
            if (RelateVariables.SuperUser)
            {
                return true;
            }
            else
            {
                bool blnResult = false;

                // 'All Communications' is granted when any one of the six access functions is, and
                // the || stops at the first true. 'Memos' maps to the singular 'Access Memo', and
                // any other type is prefixed, so 'Fax' checks 'Access Fax'.
                if (strCommunicationType == "All Communications")
                {
                    if (GetAccessRight("", "", "Access Phone") ||
                        GetAccessRight("", "", "Access Fax") ||
                        GetAccessRight("", "", "Access E-Mail") ||
                        GetAccessRight("", "", "Access Memo") ||
                        GetAccessRight("", "", "Access Document") ||
                        GetAccessRight("", "", "Access SMS")
                        )
                        blnResult = true;
                    else
                        blnResult = false;
                }
                else
                {
                    if (strCommunicationType == "Memos")
                        blnResult = GetAccessRight("", "", "Access Memo");
                    else
                        blnResult = GetAccessRight("", "", "Access " + strCommunicationType);
                }

                return blnResult;
            }
        }
        /// <summary>
        /// All four GetReportRight overloads grant SuperUser at once. This one also passes the
        /// access group and access type to HasPermission and the next one omits them. The name-only
        /// form asks ShowReportName, and the form without arguments asks HasReportPermission.
        /// </summary>
        public static bool GetReportRight(string strReportName, bool boolCanView, int intAccessGroupID, string strAccessType)
        {
            if (RelateVariables.SuperUser)
            {
                return true;
            }
            else
            {
                VelroZo.AccessRight objAccessRight = new VelroZo.AccessRight();

                objAccessRight.Connection = RelateVariables.Conn;
                objAccessRight.SectionName = "Access Functions";
                objAccessRight.OptionName = @"Reports";
                objAccessRight.AccessType = strAccessType;
                objAccessRight.FunctionName = strReportName;

                return objAccessRight.HasPermission(RelateVariables.StaffID, boolCanView, intAccessGroupID);
            }
        }
        public static bool GetReportRight(string strReportName, bool boolCanView)
        {
            if (RelateVariables.SuperUser)
            {
                return true;
            }
            else
            {
                VelroZo.AccessRight objAccessRight = new VelroZo.AccessRight();

                objAccessRight.Connection = RelateVariables.Conn;
                objAccessRight.SectionName = "Access Functions";
                objAccessRight.OptionName = @"Reports";
                objAccessRight.FunctionName = strReportName;

                return objAccessRight.HasPermission(RelateVariables.StaffID, boolCanView);
            }
        }
        public static bool GetReportRight(string strReportName)
        {
            if (RelateVariables.SuperUser)
            {
                return true;
            }
            else
            {
                VelroZo.AccessRight objAccessRight = new VelroZo.AccessRight();

                objAccessRight.Connection = RelateVariables.Conn;
                objAccessRight.FunctionName = strReportName;

                return objAccessRight.ShowReportName(RelateVariables.StaffID);
            }
        }
        public static bool GetReportRight()
        {
            if (RelateVariables.SuperUser)
            {
                return true;
            }
            else
            {
                VelroZo.AccessRight objAccessRight = new VelroZo.AccessRight();
                objAccessRight.Connection = RelateVariables.Conn;

                return objAccessRight.HasReportPermission(RelateVariables.StaffID);
            }
        }
		/// <summary>
		/// Unlike the checks above, this has no SuperUser shortcut.
		/// </summary>
		public static string GetReportAccessGroups(string strReportName)
		{
            VelroZo.AccessRight objAccessRight = new VelroZo.AccessRight();

            objAccessRight.Connection = RelateVariables.Conn;
            objAccessRight.FunctionName = strReportName;

            return objAccessRight.GetReportAccessGroups().Trim();
        }
		/// <summary>
		/// Splits strGroupsName on commas, trims each name and looks up its AccessGroup id by
		/// Description, so 'Managers, Staff' gives two lookups; the ids then go to
		/// UpdateReportAccessGroups. A blank string passes null. An exception during the lookups is
		/// swallowed, leaving the remaining entries 0.
		/// </summary>
		public static bool UpdateReportAccessGroups(string strReportName,string strGroupsName)
		{
			string[] arrGroupName = null;
			int[] arrGroupID = null;
			
			int intGroupID = 0;
			
			try
			{
				if(strGroupsName.Trim() != "")
				{			
					arrGroupName = strGroupsName.Split(',');

					int i = 0;

					arrGroupID = new int[arrGroupName.Length];

					foreach(object objGroup in arrGroupName)
					{						
						intGroupID = GetID("AccessGroup","Description",objGroup.ToString().Trim());
						arrGroupID[i] = intGroupID;

						i = i + 1;
					}

					arrGroupName = null;
				}
			}
			catch
			{
			}

            VelroZo.AccessRight objAccessRight = new VelroZo.AccessRight();

            objAccessRight.Connection = RelateVariables.Conn;
            objAccessRight.SectionName = "Access Functions";
            objAccessRight.OptionName = @"Reports";
            objAccessRight.FunctionName = strReportName;

            return objAccessRight.UpdateReportAccessGroups(arrGroupID);
        }
    }
}
