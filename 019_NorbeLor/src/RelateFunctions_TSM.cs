using System;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using DevExpress.Utils;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using VelroZo;

namespace NorbeLor
{
    public partial class RelateFunctions
    {
        public static bool IsValidTimeUnits(string strWIPTrType, double dblTime)
        {
            if (strWIPTrType == "Hours and Minutes")
            {
                dblTime = System.Math.Abs(dblTime);
                if (System.Math.Abs(dblTime) < 1.0)
                {
                    double dblMinutes = System.Math.Abs(dblTime);
                    if (dblMinutes >= 0.6)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
                else
                {
                    double dblHours = System.Math.Floor(dblTime);
                    double dblMinutes = (dblTime - dblHours) * 100;
                    dblMinutes = System.Convert.ToDouble(dblMinutes.ToString("f"));
                    if (dblMinutes >= 0 && dblMinutes <= 59)
                    {
                        return true;
                    }
                    else
                        return false;
                }
            }
            else
                return true;
        }

        public static DateTime GetFortnightBatchStartEnd(bool boolStart, DateTime dtBatchStartDate)
        {
            DateTime resultDate;
            if (dtBatchStartDate.DayOfWeek == DayOfWeek.Monday)
            {
                resultDate = dtBatchStartDate;
            }
            else
            {
                if ((int)dtBatchStartDate.DayOfWeek < 1)
                {
                    resultDate = dtBatchStartDate.AddDays(System.Math.Abs((int)dtBatchStartDate.DayOfWeek - 1));
                }
                else
                {
                    resultDate = dtBatchStartDate.AddDays(System.Math.Abs(15 - (int)dtBatchStartDate.DayOfWeek));
                }
            }
            return resultDate;
        }

        public static DateTime GetFortnightBatchStartEnd(bool boolStart, int intBatchNo, int intYear)
        {
            DateTime dtStartOfFortnightYear = new DateTime(intYear, 1, 1);
            DateTime resultDate;
            int intCorrectBatchNo = 0;

            if (dtStartOfFortnightYear.DayOfWeek == DayOfWeek.Monday)
            {
                resultDate = dtStartOfFortnightYear;
            }
            else
            {
                if ((int)dtStartOfFortnightYear.DayOfWeek < 1)
                {
                    resultDate = dtStartOfFortnightYear.AddDays(System.Math.Abs((int)dtStartOfFortnightYear.DayOfWeek - 1));
                }
                else
                {
                    resultDate = dtStartOfFortnightYear.AddDays(System.Math.Abs(15 - (int)dtStartOfFortnightYear.DayOfWeek));
                }
                intCorrectBatchNo += 1;
            }
            if (boolStart)
            {
                DateTime BatchStart = resultDate.AddDays((intBatchNo - intCorrectBatchNo) * 14 - 14);
                return BatchStart;
            }
            else
            {
                DateTime BatchEnd =  resultDate.AddDays((intBatchNo - intCorrectBatchNo + 1) * 14 - 1 - 14);
                return BatchEnd;
            }
        }

        public static double GetConsiderableUnits(DateTime dtDayStartDateTime, DateTime dtDayEndDateTime) 
        { 
            if (dtDayStartDateTime > dtDayEndDateTime)
                return 0;
            DateTime StartLunch = Convert.ToDateTime(null);
            DateTime EndLunch = Convert.ToDateTime(null);

            if (RelateSettings.LunchHrFrom.Hour > 0 && RelateSettings.LunchHrFrom.Minute == 0) 
                StartLunch = new DateTime(dtDayStartDateTime.Year, dtDayStartDateTime.Month, dtDayStartDateTime.Day, RelateSettings.LunchHrFrom.Hour,0,0); 
            else if (RelateSettings.LunchHrFrom.Hour > 0 && RelateSettings.LunchHrFrom.Minute > 0) 
                StartLunch = new DateTime(dtDayStartDateTime.Year, dtDayStartDateTime.Month, dtDayStartDateTime.Day, RelateSettings.LunchHrFrom.Hour, RelateSettings.LunchHrFrom.Minute, 0); 
            else 
                StartLunch = new DateTime(dtDayStartDateTime.Year, dtDayStartDateTime.Month, dtDayStartDateTime.Day, 12, 0, 0); 
            
            if (RelateSettings.LunchHrTo.Hour > 0 && RelateSettings.LunchHrTo.Minute == 0) 
                EndLunch = new DateTime(dtDayStartDateTime.Year, dtDayStartDateTime.Month, dtDayStartDateTime.Day, RelateSettings.LunchHrTo.Hour, 0,0); 
            else if (RelateSettings.LunchHrTo.Hour > 0 && RelateSettings.LunchHrTo.Minute > 0) 
                EndLunch = new DateTime(dtDayStartDateTime.Year, dtDayStartDateTime.Month, dtDayStartDateTime.Day, RelateSettings.LunchHrTo.Hour, RelateSettings.LunchHrTo.Minute, 0); 
            else 
                EndLunch = new DateTime(dtDayStartDateTime.Year, dtDayStartDateTime.Month, dtDayStartDateTime.Day, 12,0,0); 

            TimeSpan tsDayDiff;

            double dblMins = 0;
            double dblUnits = 0;

            if (dtDayStartDateTime <= StartLunch && dtDayEndDateTime >= EndLunch)
            {
                tsDayDiff = dtDayEndDateTime - dtDayStartDateTime;
                dblMins = tsDayDiff.TotalMinutes;
                tsDayDiff = EndLunch - StartLunch;
                dblMins = dblMins - tsDayDiff.TotalMinutes;
            }

            if (dtDayStartDateTime <= StartLunch && dtDayEndDateTime >= StartLunch && dtDayEndDateTime <= EndLunch)
            {
                tsDayDiff = StartLunch - dtDayStartDateTime;
                dblMins = tsDayDiff.TotalMinutes;
            }

            if (dtDayStartDateTime >= StartLunch && dtDayEndDateTime <= EndLunch)
            {
                dblMins = 0;
            }

            if (dtDayStartDateTime >= StartLunch && dtDayStartDateTime <= EndLunch && dtDayEndDateTime > EndLunch)
            {
                tsDayDiff = dtDayEndDateTime - EndLunch;
                dblMins = tsDayDiff.TotalMinutes;
            }

            if (dtDayStartDateTime >= EndLunch || dtDayEndDateTime <= StartLunch)
            {
                tsDayDiff = dtDayEndDateTime - dtDayStartDateTime;
                dblMins = tsDayDiff.TotalMinutes;
            }

            if (RelateSettings.TimeUnitType == "Hours and Minutes")
            {
                dblUnits = dblMins / 60;
            }
            else if (RelateSettings.TimeUnitType == "Decimal Hours")
            {
                dblUnits = dblMins / 60;
            }
            else if (RelateSettings.TimeUnitType == "Time Units" && RelateSettings.MinutesPerTimeUnit > 0)
            {
                dblUnits = Round(dblMins / RelateSettings.MinutesPerTimeUnit, 2);
                
            } 

            return dblUnits; 
        } 

        //Returns the Monday on or after the given date
        public static DateTime GetWeekBatchStartEnd(bool boolStart, DateTime dtBatchStartDate)
        {
            DateTime resultDate;
            if (dtBatchStartDate.DayOfWeek == DayOfWeek.Monday)
            {
                resultDate = dtBatchStartDate;
            }
            else
            {
                if ((int)dtBatchStartDate.DayOfWeek < 1)
                {
                    resultDate = dtBatchStartDate.AddDays(System.Math.Abs((int)dtBatchStartDate.DayOfWeek - 1));
                }
                else
                {
                    resultDate = dtBatchStartDate.AddDays(System.Math.Abs(8 - (int)dtBatchStartDate.DayOfWeek));
                }
            }
            return resultDate;
        }

        public static DateTime GetWeekBatchStartEnd(bool boolStart, int intBatchNo, int intYear)
        {
            DateTime dtStartOfTheWeekYear = new DateTime(intYear, 1, 1);
            if (dtStartOfTheWeekYear.DayOfWeek == DayOfWeek.Monday)
            {
                DateTime dtPreviousMonday = dtStartOfTheWeekYear;
                if (!boolStart)
                {
                    DateTime dtQQQ = dtPreviousMonday.AddDays(intBatchNo * 7 - 1);
                    return dtQQQ;
                }
                else
                {
                    DateTime dtQQQ = dtPreviousMonday.AddDays((intBatchNo - 1) * 7);
                    return dtQQQ;
                }
            }
            else
            {
                int intDaysDifference = 4 - (int) dtStartOfTheWeekYear.DayOfWeek;
                DateTime dtFirstThursday = dtStartOfTheWeekYear.AddDays(intDaysDifference);
                System.Globalization.Calendar objCalendar = System.Globalization.CultureInfo.CurrentCulture.Calendar;
                int intWeekNoFirstWeek = objCalendar.GetWeekOfYear(dtFirstThursday, System.Globalization.CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);

                int intCorrectBatchNo = intBatchNo;
                if (!(intWeekNoFirstWeek > 1))
                {
                    intCorrectBatchNo -= 1;
                } 
                DateTime CorrectDate = dtFirstThursday.AddDays(intCorrectBatchNo * 7);
                if (boolStart)
                    return CorrectDate.AddDays(-3);
                else
                    return CorrectDate.AddDays(3);

            }
        }

        public static DateTime GetWeekBatchStartEndOld(bool boolStart, int intBatchNo, int intYear)
        {
            DateTime dtStartOfTheWeekYear = new DateTime(intYear, 1, 1);
            DateTime resultDate;
            int intCorrectBatchNo = 0;

            if (dtStartOfTheWeekYear.DayOfWeek == DayOfWeek.Monday)
            {
                resultDate = dtStartOfTheWeekYear;
                if (!boolStart)
                {
                    DateTime dtQQQ = resultDate.AddDays(intBatchNo * 7 - 1);
                    return dtQQQ;
                }
                else
                {
                    DateTime dtQQQ = resultDate.AddDays((intBatchNo - 1) * 7);
                    return dtQQQ;
                }
            }
            else
            {
                if ((int)dtStartOfTheWeekYear.DayOfWeek < 1)
                {
                    resultDate = dtStartOfTheWeekYear.AddDays(System.Math.Abs((int)dtStartOfTheWeekYear.DayOfWeek - 1));
                }
                else
                {
                    resultDate = dtStartOfTheWeekYear.AddDays(System.Math.Abs(8 - (int)dtStartOfTheWeekYear.DayOfWeek));
                }
                intCorrectBatchNo += 1;
            }

            if (boolStart)
            {
                DateTime BatchStart = resultDate.AddDays((intBatchNo - intCorrectBatchNo) * 7);
                return BatchStart;
            }
            else
            {
                DateTime BatchEnd = resultDate.AddDays((intBatchNo +1)* 7-1 - intCorrectBatchNo * 7);
                return BatchEnd;
            }
        }


        //Loads the given combo with the weeks
        public static void LoadWeekComboItems(int intBatchSlab, DateTime dtStartDate, DateTime dtEndDate, DevExpress.XtraEditors.ComboBoxEdit cmb_Batch)
        {
            DateTime dtNextMonday;
            int intFirstBatchNumber = 0;
            if (dtStartDate.DayOfWeek == DayOfWeek.Monday)
            {
                dtNextMonday = dtStartDate;
            }
            else
            {
                if (!(dtStartDate.DayOfWeek == DayOfWeek.Monday))
                {
                    dtNextMonday = dtStartDate.AddDays(System.Math.Abs((int)dtStartDate.DayOfWeek - 1));
                }
                else
                {
                    dtNextMonday = dtStartDate.AddDays(System.Math.Abs(8 - (int)dtStartDate.DayOfWeek));
                }
            }

            int intTotalDays;

            TimeSpan ts = dtNextMonday - new DateTime(dtStartDate.Year, 1, 1, 0, 0, 0);
            Int32 intBatchStart = 0;
            if (ts.Days > 7)
            {
                intBatchStart = 0;
                if (dtStartDate.DayOfWeek == DayOfWeek.Monday)
                {
                    if (intBatchSlab == 7)
                    {
                        intBatchStart = System.Convert.ToInt32(System.Math.Floor(System.Convert.ToDouble(ts.Days)/ intBatchSlab) + 1);
                    }
                    else
                    {
                        intBatchStart = System.Convert.ToInt32(System.Math.Ceiling(System.Convert.ToDouble(ts.Days) / intBatchSlab));
                    }
                }
                else
                {
                    intBatchStart = System.Convert.ToInt32(System.Math.Ceiling(System.Convert.ToDouble(ts.Days) / intBatchSlab));
                }
            }
            else
            {
                intBatchStart = 1;
            }

            ts = dtEndDate - dtNextMonday;
            if (dtEndDate.DayOfWeek == DayOfWeek.Monday)
            {
                intTotalDays = ts.Days + 6;
                intFirstBatchNumber = System.Convert.ToInt32(System.Math.Floor(System.Convert.ToDouble(intTotalDays) / intBatchSlab));
            }
            else
            {
                intTotalDays = ts.Days;
                intFirstBatchNumber = System.Convert.ToInt32(System.Math.Ceiling(System.Convert.ToDouble(intTotalDays) / intBatchSlab));
            }

            string strBatch;
            int intNextYearWeekCounter = 1;
            for (int i = intBatchStart; i <= intFirstBatchNumber; i++)
            {
                if (!(i > 53))
                {
                    strBatch = i.ToString();
                }
                else
                {
                    strBatch = intNextYearWeekCounter.ToString();
                    intNextYearWeekCounter++;
                }
                
                strBatch = strBatch.PadLeft(2, ' ');
                string strFullText = "";
                strFullText = dtStartDate.Year.ToString() + "/" + RelateSettings.BatchPeriod + " No. " + strBatch;
                if (cmb_Batch.Properties.Items.IndexOf(strFullText) < 0)
                {
                    cmb_Batch.Properties.Items.Add(strFullText);
                }
            }
        }

        public static void LoadWeekComboItems(DateTime dtStartDate, DateTime dtEndDate, DevExpress.XtraEditors.ComboBoxEdit cmb_Batch) 
        { 
            DateTime dtNextMonday; 
            int intFirstBatchNumber = 0;
            string strBatch = string.Empty;
            string strYear = string.Empty;
            if (dtStartDate.DayOfWeek == DayOfWeek.Monday)
            { 
                dtNextMonday = dtStartDate; 
            } 
            else 
            {
                if (!(dtStartDate.DayOfWeek == DayOfWeek.Monday))
                {
                    if (!IsLastYearTimePosted())
                    {
                        if (dtStartDate.DayOfWeek == DayOfWeek.Thursday)
                            dtNextMonday = dtStartDate.AddDays(-3);
                        else if (dtStartDate.DayOfWeek == DayOfWeek.Friday)
                            dtNextMonday = dtStartDate.AddDays(-4);
                        else
                            dtNextMonday = dtStartDate.AddDays(System.Math.Abs((int)dtStartDate.DayOfWeek - 1));
                    }
                    else
                        dtNextMonday = dtStartDate.AddDays(System.Math.Abs((int)dtStartDate.DayOfWeek - 1));
                }
                else
                {
                    dtNextMonday = dtStartDate.AddDays(System.Math.Abs(8 - (int)dtStartDate.DayOfWeek));
                }
            }
            int intTotalDays = (dtEndDate - dtNextMonday).Days +180 ;
            intFirstBatchNumber = System.Convert.ToInt32(System.Math.Ceiling(System.Convert.ToDouble(intTotalDays) / 7));
            for (int i = 0; i <= intFirstBatchNumber; i++)
            {
                strBatch = GetBatchID(dtNextMonday, "Week").ToString();
                strBatch = strBatch.PadLeft(2, ' ');
                if (System.Convert.ToInt32(strBatch) == 52 || System.Convert.ToInt32(strBatch) == 53)
                {
                    if (dtNextMonday.Month == 1)
                        strYear = System.Convert.ToString(dtNextMonday.Year - 1).Trim();
                    else
                        strYear = dtNextMonday.Year.ToString().Trim();
                }
                else
                    strYear = dtNextMonday.Year.ToString().Trim();
                string strFullText = "";
                strFullText = strYear.ToString().Trim() + "/" + RelateSettings.BatchPeriod + " No. " + strBatch;
                if (cmb_Batch.Properties.Items.IndexOf(strFullText) < 0)
                {
                    cmb_Batch.Properties.Items.Add(strFullText);
                    if (cmb_Batch.Properties.Items.Count> intTotalDays)
                        return;
                }

                dtNextMonday = dtNextMonday.AddDays(7);
            }
        }

        //Loads the given combo with the months
        public static void LoadMonthComboItems(DateTime dtStartDate, DateTime dtEndDate, Relate.Controls.RelateComboBox cmb_Batch)
        {
            int intBatchStart = dtStartDate.Month;
            int intBatchEnd = dtEndDate.Month;
            if (!(intBatchStart < intBatchEnd)) intBatchEnd = 12;
            for (int i = intBatchStart; i <= intBatchEnd; i++)
            {
                cmb_Batch.Items.Add(dtStartDate.Year.ToString() + "/"+ GetMonthName(i));
            }

        }

        //Loads the given combo with the days
        public static void LoadDayComboItems(DateTime dtStartDate, DateTime dtEndDate, DevExpress.XtraEditors.ComboBoxEdit cmb_Batch)
        {
            int intBatchStart = dtStartDate.DayOfYear;
            int intBatchEnd = dtEndDate.DayOfYear;
            int nDays;

		    if (DateTime.IsLeapYear(dtStartDate.Year))
            {
			    nDays = 366;
            }
            else
            {
                nDays = 365;
            }

		    if (!(intBatchStart < intBatchEnd))
                intBatchEnd = nDays;


            string strBatch;
            for (int i = intBatchStart; i <= intBatchEnd; i++)
            {
                strBatch = i.ToString();
                strBatch = strBatch.Trim();
                cmb_Batch.Properties.Items.Add(dtStartDate.Year.ToString()+ "/Day No. "+strBatch);
            }
        }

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

        public static string GetWIPDateFormat()
        {
            string strDateFormat = System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortDatePattern;
            string strSeparator = System.Globalization.DateTimeFormatInfo.CurrentInfo.DateSeparator.ToString();

            if( GetOccurance(strDateFormat, strSeparator) != 2)
                return "dd" + strSeparator + "MM" + strSeparator + "yy";
            else
            {
                try
                {
                    int intFirstOccurance = strDateFormat.IndexOf(strSeparator);
                    int intSecondOccurance = strDateFormat.LastIndexOf(strSeparator);
                    string strNewFormat = "";

                    if ( strDateFormat.Substring(0,1).ToUpper() =="D" ) strNewFormat = "dd"+strSeparator;

                    if ( strDateFormat.Substring(0,1).ToUpper() =="M" ) strNewFormat = "MM"+strSeparator;
                    
                    if ( strDateFormat.Substring(0,1).ToUpper() =="Y" ) strNewFormat = "yy"+strSeparator;
                    
                    if ( strDateFormat.Substring(intFirstOccurance + 1 , 1).ToUpper() =="D" ) strNewFormat = strNewFormat + "dd" + strSeparator;
                    
                    if ( strDateFormat.Substring(intFirstOccurance + 1 , 1).ToUpper() =="M" )strNewFormat = strNewFormat + "MM" + strSeparator ;
                    
                    if ( strDateFormat.Substring(intFirstOccurance + 1 , 1).ToUpper() =="Y" )strNewFormat = strNewFormat + "yy" + strSeparator;

                    
                    if ( strDateFormat.Substring(intSecondOccurance + 1 , 1).ToUpper() =="D" ) strNewFormat += "dd";
                    
                    if ( strDateFormat.Substring(intSecondOccurance + 1, 1).ToUpper() =="M" ) strNewFormat += "MM";
                    
                    if ( strDateFormat.Substring(intSecondOccurance + 1 , 1).ToUpper() =="Y" ) strNewFormat += "yy";
                    
                    if ( strNewFormat.Trim() == "")  return "dd" + strSeparator + "MM" + strSeparator + "yy";

                    if ( strNewFormat.IndexOf("dd") >= 0 && strNewFormat.IndexOf("MM") >= 0 && strNewFormat.IndexOf("yy") >= 0  )
                    {
                        return strNewFormat;
                    }
                    else
                        return "dd" + strSeparator + "MM" + strSeparator + "yy";
                }
                catch
                {
                    return "dd" + strSeparator + "MM" + strSeparator + "yy";
                }
            }
        }

        public static int GetOccurance(string strText, string strFind)
        {
            int intCount = 0;

            for (int intCnt = 0; intCnt < strText.Length; intCnt++)
            {
                if (strText[intCnt] == strFind[0])
                {
                    intCount += 1;
                }
            }
            return intCount;
        }

        public static string ReplaceMergeField(string strTemplateContent, System.Data.DataTable dtblRTFFieldValue)
        {
            string strReplaced = strTemplateContent;
            int intStartPos = 1;
            int intEndPos = 0;
            string strFieldName = "";
            string strFieldValue = "";
            while (intStartPos > 0)
            {
                strFieldName = "";
                strFieldValue = "";
                try
                {
                    intStartPos = strReplaced.LastIndexOf("«");
                    intEndPos = strReplaced.LastIndexOf("»");
                    strFieldName = strReplaced.Substring(intStartPos + 1, intEndPos - intStartPos - 1);

                    foreach (System.Data.DataRow drowRTFFieldValue in dtblRTFFieldValue.Select("FieldName='" + strFieldName.Replace("'", "''") + "'"))
                    {
                        strFieldValue = drowRTFFieldValue["FieldValue"].ToString();
                    }
                    strReplaced = strReplaced.Replace("«" + strFieldName + "»", strFieldValue);
                }
                catch
                {
                    intStartPos = 0;
                }
            }
            return strReplaced;
        }

        public static bool PopulateCheckedListBox(Relate.Controls.RelateCheckList objChkListBox, string strTableName, string strFieldName)
        {
            System.Data.SqlClient.SqlConnection objConnection = null;

            try
            {
                StandardLookup objLookUp = new StandardLookup();
                objConnection = new System.Data.SqlClient.SqlConnection(strConnectionString);
                objLookUp.Connection = objConnection;
                objLookUp.TableName = strTableName;
                objLookUp.FieldName = strFieldName;

                objChkListBox.Items.Clear();
                if (objLookUp.FetchData(objChkListBox))
                {
                    if (objChkListBox.Items.IndexOf(objChkListBox.Text) < 0)
                    {
                        objChkListBox.Text = "";
                    }
                    objConnection.Dispose();
                    return true;
                }
                else
                {
                    objConnection.Dispose();
                    return false;
                }
            }
            catch
            {
                objConnection.Dispose();
                return false;
            }
        }

        public static string DoubleAmpersand(string strPara)
        {
            string strResult = "";
            string strStr = "";

            for (int intCnt = 0; intCnt <= strPara.Length - 1; intCnt++)
            {
                strStr = strPara.Substring(intCnt, 1);
                if (strStr == "&") strResult = strResult + "&";
                strResult = strResult + strStr;
            }
            return strResult.Trim();
        }

        public static string DoubleAmpersandForHint(string strPara)
        {
            string strResult = "";
            string strStr = "";


            for (int intCnt = 0; intCnt <= strPara.Length - 1; intCnt++)
            {
                strStr = strPara.Substring(intCnt, 1);
                if (strStr == "&") strResult = strResult + "&&";
                strResult = strResult + strStr;
            }

            return strResult.Trim();
        }

        public static string DoubleQuotes(string strPara)
        {
            string strResult = "";
            string strStr = "";

            for (int intCnt = 0; intCnt <= strPara.Length - 1; intCnt++)
            {
                strStr = strPara.Substring(intCnt, 1);
                if (strStr == "'") strResult = strResult + "'";
                strResult = strResult + strStr;
            }
            return strResult.Trim();
        }

        public static string GetTempDirectory()
        {
            return System.IO.Path.GetTempPath();
        }

        public static string GetTempAppDirectory()
        {
            string strTempDirectory, strTempAppDirectory;
            strTempDirectory = GetTempDirectory();
            strTempAppDirectory = strTempDirectory + "TempDriveAppointments";

            if (System.IO.Directory.Exists(strTempAppDirectory))
                return strTempAppDirectory.Trim();
            else
            {
                try
                {
                    System.IO.Directory.CreateDirectory(strTempAppDirectory);
                }
                catch (Exception ex)
                {
                    RelateMessage.ShowException("Create Temporary Directory", ex.ToString());
                }

                return strTempAppDirectory.Trim();
            }
        }

        public static string GetTime(DateTime DateValue)
        {
            string strTime = "";
            try
            {
                strTime = DateValue.ToString("HH:mm");
            }
            catch
            {
            }
            return strTime.Trim();
        }

        public static bool IsClient(string strComboText)
        {
            if (strComboText.IndexOf("    ") > 0)
                return true;
            else
                return false;
        }
        
        #region RegistryFunctions

        public static string GetShowDetailFromRegistry(string strCommunicationType)
        {
            string strResult = "No";

            Microsoft.Win32.RegistryKey objRegistryKey = Microsoft.Win32.Registry.CurrentUser;

            Microsoft.Win32.RegistryKey objSubKey = objRegistryKey.OpenSubKey("Software\\Relate Software\\NorbeLor\\" + "\\ShowDetail\\" + strCommunicationType);

            if (objSubKey != null) strResult = objSubKey.GetValue(strCommunicationType).ToString();
           
            objRegistryKey.Close();

            return strResult.Trim();
        }

        public static void SetShowDetailInRegistry(string strCommunicationType, string strYesNo)
        {
            if (strYesNo.Length > 0)
            {
                Microsoft.Win32.RegistryKey objRegistryKey = Microsoft.Win32.Registry.CurrentUser;

                Microsoft.Win32.RegistryKey objSubKey = objRegistryKey.CreateSubKey("Software\\Relate Software\\NorbeLor\\" + "\\ShowDetail\\" + strCommunicationType);

                objSubKey.SetValue(strCommunicationType, strYesNo);
                
                objRegistryKey.Close();
            }
        }

        public static string GetSynchroniseOptionFromRegistry(string strOption)
        {
            string strResult = "";

            Microsoft.Win32.RegistryKey objRegistryKey = Microsoft.Win32.Registry.CurrentUser;

            Microsoft.Win32.RegistryKey objSubKey = objRegistryKey.OpenSubKey("Software\\Relate Software\\NorbeLor\\" + "\\SynchroniseOption\\" + strOption);

            if (objSubKey != null) strResult = objSubKey.GetValue(strOption).ToString();

            objRegistryKey.Close();

            return strResult.Trim();
        }

        public static void SetSynchroniseOptionInRegistry(string strOption, string strValue)
        {
            Microsoft.Win32.RegistryKey objRegistryKey = Microsoft.Win32.Registry.CurrentUser;

            Microsoft.Win32.RegistryKey objSubKey = objRegistryKey.CreateSubKey("Software\\Relate Software\\NorbeLor\\" + "\\SynchroniseOption\\" + strOption);

            objSubKey.SetValue(strOption, strValue);

            objRegistryKey.Close();
        }

        public static string GetShowPreviewPaneFromRegistry()
        {
            string strResult = "Yes";

            Microsoft.Win32.RegistryKey objRegistryKey = Microsoft.Win32.Registry.CurrentUser;

            Microsoft.Win32.RegistryKey objSubKey = objRegistryKey.OpenSubKey("Software\\Relate Software\\NorbeLor\\" + "\\ShowPreviewPane");

            if (objSubKey != null) strResult = objSubKey.GetValue("ShowPreviewPane").ToString();

            objRegistryKey.Close();

            return strResult.Trim();
        }

        public static void SetShowPreviewPaneInRegistry(string strYesNo)
        {
            if (strYesNo.Length > 0)
            {
                Microsoft.Win32.RegistryKey objRegistryKey = Microsoft.Win32.Registry.CurrentUser;

                Microsoft.Win32.RegistryKey objSubKey = objRegistryKey.CreateSubKey("Software\\Relate Software\\NorbeLor\\" + "\\ShowPreviewPane");

                objSubKey.SetValue("ShowPreviewPane", strYesNo);

                objRegistryKey.Close();
            }
        }

        public static string GetShowPreviewPaneForDocMan(string strDocManType)
        {
            string strResult = "No";

            Microsoft.Win32.RegistryKey objRegistryKey = Microsoft.Win32.Registry.CurrentUser;

            Microsoft.Win32.RegistryKey objSubKey = objRegistryKey.OpenSubKey("Software\\Relate Software\\NorbeLor\\" + "\\ShowDocManPreviewPane\\" + strDocManType);

            if (objSubKey != null) strResult = objSubKey.GetValue(strDocManType).ToString();

            objRegistryKey.Close();

            return strResult.Trim();
        }

        public static void SetShowPreviewPaneForDocMan(string strDocManType, string strYesNo)
        {
            if (strYesNo.Length > 0)
            {
                Microsoft.Win32.RegistryKey objRegistryKey = Microsoft.Win32.Registry.CurrentUser;

                Microsoft.Win32.RegistryKey objSubKey = objRegistryKey.CreateSubKey("Software\\Relate Software\\NorbeLor\\" + "\\ShowDocManPreviewPane\\" + strDocManType);

                objSubKey.SetValue(strDocManType, strYesNo);

                objRegistryKey.Close();
            }
        }

        public static int GetPreviewPaneHeightFromRegistry(string strCommunicationType)
        {
            int intResult = 200;

            Microsoft.Win32.RegistryKey objRegistryKey = Microsoft.Win32.Registry.CurrentUser;

            Microsoft.Win32.RegistryKey objSubKey = objRegistryKey.OpenSubKey("Software\\Relate Software\\NorbeLor\\" + "\\PreviewPaneHeight\\" + strCommunicationType);

            if (objSubKey != null)
            {
                try
                {
                    intResult = System.Convert.ToInt32(objSubKey.GetValue(strCommunicationType).ToString());
                }
                catch
                {
                    intResult = 200;
                }
            }

            objRegistryKey.Close();

            return intResult;
        }

        public static void SetPreviewPaneHeightInRegistry(string strCommunicationType, int intHeight)
        {
            if (intHeight > 0)
            {
                Microsoft.Win32.RegistryKey objRegistryKey = Microsoft.Win32.Registry.CurrentUser;

                Microsoft.Win32.RegistryKey objSubKey = objRegistryKey.CreateSubKey("Software\\Relate Software\\NorbeLor\\" + "\\PreviewPaneHeight\\" + strCommunicationType);

                objSubKey.SetValue(strCommunicationType, intHeight.ToString());

                objRegistryKey.Close();
            }
        }

        public static string GetSaveOpenStatusFromRegistry()
        {
            string strResult = "Save";

            Microsoft.Win32.RegistryKey objRegistryKey = Microsoft.Win32.Registry.CurrentUser;

            Microsoft.Win32.RegistryKey objSubKey = objRegistryKey.OpenSubKey("Software\\Relate Software\\NorbeLor\\" + "\\Attachments\\SaveOpenStatus");

            if (objSubKey != null) strResult = objSubKey.GetValue("SaveOpenStatus").ToString();

            objRegistryKey.Close();

            return strResult.Trim();
        }

        public static void SetSaveOpenStatusInRegistry(string strSaveOpen)
        {
            if (strSaveOpen.Length > 0)
            {
                Microsoft.Win32.RegistryKey objRegistryKey = Microsoft.Win32.Registry.CurrentUser;

                Microsoft.Win32.RegistryKey objSubKey = objRegistryKey.CreateSubKey("Software\\Relate Software\\NorbeLor\\" + "\\Attachments\\SaveOpenStatus");

                objSubKey.SetValue("SaveOpenStatus", strSaveOpen);

                objRegistryKey.Close();
            }
        }

        public static string GetOverlappedOptionFromRegistry()
        {
            string strResult = "Keep DRIVE";

            Microsoft.Win32.RegistryKey objRegistryKey = Microsoft.Win32.Registry.CurrentUser;

            Microsoft.Win32.RegistryKey objSubKey = objRegistryKey.OpenSubKey("Software\\Relate Software\\NorbeLor\\" + "\\OverlappedOption\\Option");

            if (objSubKey != null) strResult = objSubKey.GetValue("Option").ToString();
           
            objRegistryKey.Close();

            return strResult.Trim();
        }

        public static void SetOverlappedOptionInRegistry(string strOption)
        {
            if (strOption.Length > 0)
            {
                Microsoft.Win32.RegistryKey objRegistryKey = Microsoft.Win32.Registry.CurrentUser;

                Microsoft.Win32.RegistryKey objSubKey = objRegistryKey.CreateSubKey("Software\\Relate Software\\NorbeLor\\" + "\\OverlappedOption\\Option");

                objSubKey.SetValue("Option", strOption);

                objRegistryKey.Close();
            }
        }
        #endregion

        public static string GetEncryptedString(string strString)
        {
            string strResult = "";
            try
            {
                int intSubstract = strString.Length;
                if (intSubstract == 0) return strString;
                System.Text.ASCIIEncoding RelateEncoder = new System.Text.ASCIIEncoding();
                byte[] akBytes = RelateEncoder.GetBytes(strString);
                for (int intCnt = 0; intCnt <= akBytes.Length - 1; intCnt++)
                {
                    strResult = strResult + System.Convert.ToString(akBytes[intCnt] + 171 + intSubstract + intSubstract * intSubstract);
                    intSubstract = intSubstract - 1;
                }
            }
            catch
            {
            }
            return strResult.Trim();
        }

        public static string GetDecryptedString(string strString)
        {
            string strResult = "";
            try
            {
                int intSubstract = strString.Length / 3;
                int intDivision = intSubstract;
                if (intDivision == 0) return strString;
                int intConverted = 0;
                char chConverted;

                for (int intCnt = 0; intCnt <= intSubstract - 1; intCnt++)
                {
                    intConverted = System.Convert.ToInt32(strString.Substring(intCnt * 3, 3));
                    chConverted = System.Convert.ToChar(intConverted - 171 - intDivision - intDivision * intDivision);
                    strResult = strResult + chConverted.ToString();
                    intDivision = intDivision - 1;
                }
            }
            catch
            {
            }

            return strResult.Trim();
        }
        public static bool GetAccessRight(string strSection, string strOption, string strFunction)
        {
            if (RelateVariables.SuperUser)
                return true;

            VelroZo.AccessRight objAccess = new VelroZo.AccessRight();
            objAccess.Connection = objConnection;
            objAccess.SectionName = strSection;
            objAccess.OptionName = strOption;
            objAccess.FunctionName = strFunction;
            return (objAccess.HasPermission(intDRIVEStaffID, false));
        }
#region BilllInfo
        public static bool IsDateinLockedPeriod(DateTime DateValue)
        {
            //Ignore Period Lock if the user has access right
            if (GetAccessRight("", "", "Access IgnorePeriodLock"))
            {
                return false;
            }

            if (IsBlankDate(DateValue))
            {
                return false;
            }
            
            if (!IsValidDate(DateValue))
            {
                return false;
            } 

            string strSQL;
            bool blnResult = false;

            System.Data.SqlClient.SqlDataReader objReader = null;

            strSQL = "SELECT COUNT(ID) AS RECCOUNT FROM PeriodsDate ";
            strSQL = strSQL + "WHERE IsLocked = 'Yes' AND  YearFlag = 'C' AND ";

            strSQL = strSQL + "PeriodToDate >= @ToDate AND PeriodFromDate <= @FromDate ";

            SqlConnection LockConn = new System.Data.SqlClient.SqlConnection(strConnectionString);
            SqlCommand objCommand = new SqlCommand(strSQL, LockConn);

            objCommand.Parameters.Add(new SqlParameter("@FromDate", System.Data.SqlDbType.DateTime));
            objCommand.Parameters["@FromDate"].Value = DateValue;
            objCommand.Parameters.Add(new SqlParameter("@ToDate", System.Data.SqlDbType.DateTime));
            objCommand.Parameters["@ToDate"].Value = DateValue;

            try
            {
                if (LockConn.State == System.Data.ConnectionState.Open)
                {
                    LockConn.Close();
                }
                LockConn.Open();
                objReader = objCommand.ExecuteReader();
                if (objReader.Read())
                {
                    if (System.Convert.ToInt32(objReader["RECCOUNT"]) > 0) blnResult = true;
                }
                objReader.Close();
                LockConn.Close();
                LockConn.Dispose();
                objCommand.Dispose();
            }
            catch (Exception ex)
            {
                RelateMessage.ShowException("Checking Periods Dates Records", ex.Message);
                LockConn.Close();
                LockConn.Dispose();
                objCommand.Dispose();
            }
            return blnResult;
        }

        public static bool IsPeriodLocked(string PeriodDesc)
        {
            //Check whether Period is locked or not
            string strSQL;
            bool blnResult = false;
            System.Data.SqlClient.SqlCommand objCommand = null;
            System.Data.SqlClient.SqlDataReader objReader = null;
            SqlConnection objConnection = null;
            if (PeriodDesc == "Future Period") return false;

            //Ignore Period Lock if the user has access right
            if (GetAccessRight("", "", "Access IgnorePeriodLock"))
            {
                return false;
            }
            try
            {
                strSQL = "SELECT IsLocked FROM PeriodsDate Where PeriodDesc = @PeriodDesc ";
                strSQL = strSQL + "AND YearFlag <> 'L' ";
                objConnection = new System.Data.SqlClient.SqlConnection(strConnectionString);
                objCommand = new System.Data.SqlClient.SqlCommand(strSQL, objConnection);
                if (objConnection.State == System.Data.ConnectionState.Closed)
                {
                    objConnection.Open();
                }
                objCommand.CommandText = strSQL;
                objCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@PeriodDesc", System.Data.SqlDbType.VarChar));
                objCommand.Parameters["@PeriodDesc"].Value = PeriodDesc;
                objReader = objCommand.ExecuteReader();
                if (objReader.Read())
                {
                    if (System.Convert.ToString(objReader["IsLocked"]) == "Yes")
                    {
                        blnResult = true;
                    }
                }
                if (objConnection.State == System.Data.ConnectionState.Open)
                {
                    objConnection.Close();
                }
                objConnection.Dispose();
                objCommand.Dispose();
                objReader.Close();
                return blnResult;
            }
            catch (Exception ex)
            {
                string strMsg = ex.ToString();
                if (objConnection != null)
                {
                    if (objConnection.State == System.Data.ConnectionState.Open)
                    {
                        objConnection.Close();
                    }
                    objConnection.Dispose();
                }
                if (objReader != null) objReader.Close();
                if (objCommand != null) objCommand.Dispose();
                return (false);
            }
        }
#endregion
        
    }
}
