using System;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data;
using System.Globalization;
using Relate;
using Relate.Data;
using Relate.Controls;
using Relate.Collections;
using System.IO;
using Microsoft.Win32;

namespace NorbeLor
{
	public partial class RelateFunctions
	{
		#region RELATE FUNCTIONS

        /// <summary>
        /// This method checks whether locked nominal codes are present in any of the entries.
        /// </summary>
        /// <returns></returns>
        public static bool CheckForLockedNominalCode(string TableName, int TranID, string TranType)
        {
            // Any failure in the query or the connection makes this method return false, which
            // callers read as "no locked code".
            string strSQL;
            bool lockflag = false;
            SqlCommand Command = null;
            SqlDataReader dr = null;
            SqlConnection objConnection = null;

            try
            {
                objConnection = new SqlConnection(RelateFunctions.objConnection.ConnectionString);
                if (objConnection.State == ConnectionState.Closed)
                {
                    objConnection.Open();
                }

                Command = new SqlCommand();
                Command.Connection = objConnection;

                // Each group of transaction types has its own query. A type not listed in any
                // branch runs no query.
                if (TranType == "Sales Invoice" || TranType == "Receipt" || TranType == "Sales Credit Note" || TranType == "Fees Journal" || TranType == "Purchase Invoice" || TranType == "Payment" || TranType == "Purchase Credit Note" || TranType == "Purchase Journal")
                {

                    strSQL = "SELECT J.NominalID, N.Locked NomLock ";
                    strSQL += "FROM " + TableName + " J ";
                    strSQL += "LEFT OUTER JOIN Nominalanalysis N ON J.NominalID = N.ID ";
                    strSQL += "WHERE J.TranID = @TranID AND J.TranType = @TranType ";
                    // Only the 'Analysis' sub-type rows are checked for these types. Grouping on
                    // NominalID and Locked collapses repeated codes to one row each.
                    strSQL += "AND TranSubType = 'Analysis' ";
                    strSQL += "Group By J.NominalID, N.Locked ";

                    Command.Parameters.Clear();
                    Command.CommandText = strSQL;
                    Command.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                    Command.Parameters["@TranID"].Value = TranID;
                    Command.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
                    Command.Parameters["@TranType"].Value = TranType;

                    dr = Command.ExecuteReader();

                    while (dr.Read())
                    {
                        if (dr["NomLock"] != null)
                        {
                            // A nominal with no matching NominalAnalysis row comes back as DBNull,
                            // which converts to "" and so never counts as locked. Only the exact
                            // text "Yes" does.
                            if (Convert.ToString(dr["NomLock"]) == "Yes")
                            {
                                lockflag = true;
                                break;
                            }
                        }
                    }

                }
                else if (TranType == "Accrual" || TranType == "Prepayment")
                {
                    // Accruals and prepayments carry both a nominal code and an analysis code.
                    // Both are joined to NominalAnalysis separately, so a lock on either one
                    // blocks.
                    strSQL = "SELECT J.NominalID, J.AnalysisID, N.Locked NomLock, A.Locked AnalLock ";
                    strSQL += "FROM " + TableName + " J ";
                    strSQL += "LEFT OUTER JOIN Nominalanalysis N ON J.NominalID = N.ID ";
                    strSQL += "LEFT OUTER JOIN Nominalanalysis A ON J.AnalysisID = A.ID ";
                    // There is no TranSubType filter here, unlike the sales and purchase branch,
                    // so every row of the transaction is checked.
                    strSQL += "WHERE J.TranID = @TranID AND J.TranType = @TranType ";

                    Command.Parameters.Clear();
                    Command.CommandText = strSQL;
                    Command.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                    Command.Parameters["@TranID"].Value = TranID;
                    Command.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
                    Command.Parameters["@TranType"].Value = TranType;

                    dr = Command.ExecuteReader();

                    while (dr.Read())
                    {
                        if (dr["NomLock"] != null)
                        {
                            if (Convert.ToString(dr["NomLock"]) == "Yes")
                            {
                                lockflag = true;
                                break;
                            }
                        }
                        // The analysis lock is only reached when the nominal on the same row is
                        // not locked. The first "Yes" found ends the scan.
                        if (dr["AnalLock"] != null)
                        {
                            if (Convert.ToString(dr["AnalLock"]) == "Yes")
                            {
                                lockflag = true;
                                break;
                            }
                        }
                    }
                }
                else if (TranType == "Nominal Journal")
                {
                    // Nominal journals check every row's nominal code with no sub-type filter.
                    strSQL = "SELECT J.NominalID, N.Locked NomLock ";
                    strSQL += "FROM " + TableName + " J ";
                    strSQL += "LEFT OUTER JOIN Nominalanalysis N ON J.NominalID = N.ID ";
                    strSQL += "WHERE J.TranID = @TranID AND J.TranType = @TranType ";
                    strSQL += "Group By J.NominalID, N.Locked ";

                    Command.Parameters.Clear();
                    Command.CommandText = strSQL;
                    Command.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                    Command.Parameters["@TranID"].Value = TranID;
                    Command.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
                    Command.Parameters["@TranType"].Value = TranType;

                    dr = Command.ExecuteReader();

                    while (dr.Read())
                    {
                        if (dr["NomLock"] != null)
                        {
                            if (Convert.ToString(dr["NomLock"]) == "Yes")
                            {
                                lockflag = true;
                                break;
                            }
                        }
                    }
                }

                Command.Dispose();
                dr.Close();

                objConnection.Close();
                objConnection.Dispose();

                return lockflag;
            }
            catch
            {
                dr.Close();
                Command.Dispose();
                objConnection.Close();
                objConnection.Dispose();
                return false;
            }
        }
        /// <summary>
        /// This method checks whether the specified nominal account is locked.
        /// </summary>
        /// <returns></returns>
        public static bool IsLockedNominalAccount(int NominalID)
        {
            string strSQL;
            bool lockflag = false;
            SqlCommand Command = null;
            SqlDataReader dr = null;
            SqlConnection objConnection = null;

            try
            {
                // A separate connection is opened on the shared connection string, so the shared
                // connection's state is left alone.
                objConnection = new SqlConnection(RelateFunctions.objConnection.ConnectionString);
                if (objConnection.State == ConnectionState.Closed)
                {
                    objConnection.Open();
                }

                Command = new SqlCommand();
                Command.Connection = objConnection;

                strSQL = "SELECT Locked FROM NominalAnalysis WHERE ID = @ID ";

                Command.Parameters.Clear();
                Command.CommandText = strSQL;
                Command.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                Command.Parameters["@ID"].Value = NominalID;

                dr = Command.ExecuteReader();

                if (dr.Read())
                {
                    if (dr["Locked"] != null)
                    {
                        if (Convert.ToString(dr["Locked"]) == "Yes")
                            lockflag = true;
                    }
                }

                objConnection.Dispose();
                Command.Dispose();
                dr.Close();

                return lockflag;
            }
            catch (Exception e)
            {
                string x = e.Message;
                objConnection.Dispose();
                dr.Close();
                Command.Dispose();

                return false;
            }
        }
        public static void WriteToLogFile(string strLine)
        {
            try
            {
                // OpenOrCreate, followed by seeking to the end, makes each call append a line
                // instead of overwriting the file.
                FileStream objFileStream = new FileStream(Application.StartupPath + "\\DRIVE_v2_Log.txt", FileMode.OpenOrCreate, FileAccess.Write);
                StreamWriter objStreamWriter = new StreamWriter(objFileStream);
                objStreamWriter.BaseStream.Seek(0, SeekOrigin.End);

                objStreamWriter.WriteLine(DateTime.Now.ToString() + " - " + strLine);
                objStreamWriter.Flush();
                objStreamWriter.Close();
                objFileStream.Close();
            }
            catch (Exception e)
            {
                // A logging failure is shown to the user rather than thrown, so the caller carries
                // on.
                RelateMessage.ShowException("Writing to Log File", e.Message);
            }
        }
        public static void WriteSyncronizeLogFile(string strLine)
        {
            try
            {
                // The sync log sits in the temp directory, apart from the main log next to the
                // executable.
                string strPath = GetTempDirectory();
                FileStream objFileStream = new FileStream(strPath + "Syncronise_Log.txt", FileMode.OpenOrCreate, FileAccess.Write);
                StreamWriter objStreamWriter = new StreamWriter(objFileStream);
                objStreamWriter.BaseStream.Seek(0, SeekOrigin.End);

                objStreamWriter.WriteLine(DateTime.Now.ToString() + " - " + strLine);
                objStreamWriter.Flush();
                objStreamWriter.Close();
                objFileStream.Close();
            }
            catch (Exception e)
            {
                RelateMessage.ShowException("Writing to Log File", e.Message);
            }
        }
        public static void ClearSyncronizeLogFile()
        {
            try
            {
                string strPath = GetTempDirectory();

                // The old file is deleted and then recreated with FileMode.Create, leaving an
                // empty log that later appends can extend.
                DeleteTempFile(strPath + "Syncronise_Log.txt");

                FileStream objFileStream = new FileStream(strPath + "Syncronise_Log.txt", FileMode.Create, FileAccess.Write);
                objFileStream.Close();
            }
            catch (Exception e)
            {
                RelateMessage.ShowException("Writing to Log File", e.Message);
            }
        }
        /// <summary>
        /// This method returns the posting status for the specified supplier, i.e, Stop, Warning or Proceed
        /// </summary>
        /// <param name="SupplierID"></param>
        /// <returns></returns>
        public static string GetSupplierPostingStatus(int SupplierID)
        {
            SqlCommand Command = null;
            SqlDataReader dr = null;

            string strPostFlag = "";
            string strSQL = "";

            try
            {
                Command = new SqlCommand();
                // This uses the shared connection and opens it if it is closed. It is not closed
                // here, so it stays open for other callers.
                Command.Connection = RelateFunctions.objConnection;

                if (RelateFunctions.objConnection.State == ConnectionState.Closed)
                {
                    RelateFunctions.objConnection.Open();
                }

                strSQL = "SELECT SS.Description, SS.PostFlag FROM Supplier S ";
                strSQL += "LEFT JOIN SupplierStatus SS ON S.StatusID = SS.ID ";
                strSQL += "WHERE S.ID = @ID ";

                Command.CommandText = strSQL;
                Command.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                Command.Parameters["@ID"].Value = SupplierID;

                dr = Command.ExecuteReader();

                if (dr.Read())
                {
                    strPostFlag = Convert.ToString(dr["PostFlag"]);
                }

                dr.Close();
                Command.Dispose();

                return strPostFlag.Trim();
            }
            catch
            {
                if (dr.IsClosed == false)
                {
                    dr.Close();
                }

                Command.Dispose();
                return "";
            }
        }
        /// <summary>
        /// This method checks the posting status for the specified supplier and returns whether the transaction may proceed
        /// </summary>
        /// <param name="SupplierID"></param>
        /// <returns></returns>
        public static bool CheckSupplierPostingStatus(int SupplierID, string TranType, string TranMode)
        {
            SqlCommand Command = null;
            SqlDataReader dr = null;

            string strPostFlag = "";
            string strStatusDescription = "";
            string strModifiedBy = "";
            string strSQL = "";
            string strMessage = "";
            DateTime dtModifiedOn = Convert.ToDateTime(null);
            bool blnFlag = false;

            try
            {
                Command = new SqlCommand();
                Command.Connection = RelateFunctions.objConnection;

                if (RelateFunctions.objConnection.State == ConnectionState.Closed)
                {
                    RelateFunctions.objConnection.Open();
                }

                strSQL = "SELECT SS.Description, SS.PostFlag, SS.CreatedBy, SS.CreatedOn, SS.LastChangedBy, SS.LastChangedOn, ";
                strSQL += "SC.Name CreaterStaffName, SL.Name ChangedStaffName FROM Supplier S ";
                strSQL += "LEFT JOIN SupplierStatus SS ON S.StatusID = SS.ID ";
                strSQL += "LEFT JOIN Staff SC ON SS.CreatedBy = SC.ID ";
                strSQL += "LEFT JOIN Staff SL ON SS.LastChangedBy = SL.ID ";
                strSQL += "WHERE S.ID = @ID ";

                Command.CommandText = strSQL;
                Command.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                Command.Parameters["@ID"].Value = SupplierID;

                dr = Command.ExecuteReader();

                if (dr.Read())
                {
                    strPostFlag = Convert.ToString(dr["PostFlag"]);
                    strStatusDescription = Convert.ToString(dr["Description"]);

                    // The last person to change the status is reported if there is one. Otherwise
                    // the creator and the creation date are used.
                    if (dr["ChangedStaffName"] != DBNull.Value)
                    {
                        strModifiedBy = Convert.ToString(dr["ChangedStaffName"]);
                        dtModifiedOn = Convert.ToDateTime(dr["LastChangedOn"]);
                    }

                    if (strModifiedBy == "")
                    {
                        strModifiedBy = Convert.ToString(dr["CreaterStaffName"]);
                        dtModifiedOn = Convert.ToDateTime(dr["CreatedOn"]);
                    }
                }

                dr.Close();
                Command.Dispose();

                if (strPostFlag == "D")
                {
                    strMessage = "The status of the supplier is set as '" + strStatusDescription;
                    strMessage += "'\nby " + strModifiedBy + " on " + dtModifiedOn.ToString() + "\n" + TranType + " cannot be ";
                    // TranMode only changes the verb in the message. Anything other than "Delete"
                    // or "Generate" reads as "posted".
                    if (TranMode == "Delete")
                        strMessage += "deleted for the Supplier ";
                    else if (TranMode == "Generate")
                        strMessage += "generated for the Supplier ";
                    else
                        strMessage += "posted for the Supplier ";

                    RelateMessage.MsgInformation(strMessage);
                    blnFlag = false;
                }
                else if (strPostFlag == "W")
                {
                    strMessage = "The status of the supplier is set as '" + strStatusDescription;
                    strMessage += "'\nby " + strModifiedBy + " on " + dtModifiedOn.ToString();
                    strMessage += "\nAre you sure you want to continue?";
                    // Any answer other than Yes leaves blnFlag false, so the transaction is
                    // stopped.
                    if (RelateMessage.MsgConfirmation(strMessage) == DialogResult.Yes)
                        blnFlag = true;
                }
                else
                {
                    blnFlag = true;
                }

                return blnFlag;
            }
            catch (Exception e)
            {
                string x = e.Message;

                if (dr.IsClosed == false)
                {
                    dr.Close();
                }

                Command.Dispose();
                return false;
            }
        }
        /// <summary>
        /// This method is called to save the Cost Centre name in the registry
        /// </summary>
        /// <param name="UserID"></param>
        /// <param name="CostCentreID"></param>
        public static void SaveCostCentreinRegisrty(int UserID, int CostCentreID)
        {
            RegistryKey objKey1 = Registry.CurrentUser;
            // Each user gets their own subkey under ShowCostCentre, named by UserID. The value
            // inside it is also named by UserID and holds the cost centre ID as text.
            RegistryKey objKey = objKey1.CreateSubKey(@"Software\Relate Software\NorbeLor\" + @"\ShowCostCentre\" + @UserID.ToString());

            objKey.SetValue(@UserID.ToString(), @CostCentreID.ToString());
            objKey1.Close();
        }
        /// <summary>
        /// This method is called to retieve the CostCentreID from the registry
        /// </summary>
        /// <param name="UserID"></param>
        /// <returns></returns>
        public static int LoadCostCentreFromRegistry(int UserID)
        {
            // Returns 0 when the key is missing or the stored text is not a whole number.
            int Flag = 0;
            string v = "";

            RegistryKey objKey1 = Registry.CurrentUser;
            RegistryKey objKey = objKey1.OpenSubKey(@"Software\Relate Software\NorbeLor\" + @"\ShowCostCentre\" + @UserID.ToString());

            if (objKey != null)
                v = objKey.GetValue(UserID.ToString()).ToString();

            try
            {
                Flag = System.Convert.ToInt32(v);
            }
            catch
            {
            }

            objKey1.Close();

            return Flag;
        }
        /// <summary>
        /// This method returns the last day of the month
        /// </summary>
        /// <param name="Date"></param>
        /// <returns></returns>
        public static int GetLastDayOfMonth(DateTime Date)
        {
            int Dy, DayOfMonth;

            Dy = Date.Year;

            switch (Date.Month)
            {
                case 1:
                case 3:
                case 5:
                case 7:
                case 8:
                case 10:
                case 12:
                    DayOfMonth = 31;
                    break;
                case 4:
                case 6:
                case 9:
                case 11:
                    DayOfMonth = 30;
                    break;
                // The default case is only reached for February (month 2), whose length depends on
                // whether the year is a leap year.
                default:
                    if (DateTime.IsLeapYear(Dy))
                        DayOfMonth = 29;
                    else
                        DayOfMonth = 28;
                    break;
            }

            return DayOfMonth;
        }
        /// <summary>
        /// This method returns the last date of the month
        /// </summary>
        /// <param name="Date"></param>
        /// <returns></returns>
        public static System.DateTime GetLastDateOfMonth(DateTime Date)
        {
            int Dy, DayOfMonth;

            Dy = Date.Year;

            switch (Date.Month)
            {
                case 1:
                case 3:
                case 5:
                case 7:
                case 8:
                case 10:
                case 12:
                    DayOfMonth = 31;
                    break;
                case 4:
                case 6:
                case 9:
                case 11:
                    DayOfMonth = 30;
                    break;
                default:
                    if (DateTime.IsLeapYear(Dy))
                        DayOfMonth = 29;
                    else
                        DayOfMonth = 28;
                    break;
            }

            // The time of day is dropped. For example, 15 Feb 2024 14:30 gives 29 Feb 2024 00:00.
            DateTime LastDate = new System.DateTime(Date.Year, Date.Month, DayOfMonth);

            return LastDate;
        }
        /// <summary>
        /// This method returns the valid date in a leap year
        /// </summary>
        /// <param name="Date"></param>
        /// <returns></returns>
        public static System.DateTime GetDate(DateTime Date)
        {
            int Dy, Mnth, dt;

            Dy = Date.Year;
            Mnth = Date.Month;
            dt = Date.Day;

            if (!DateTime.IsLeapYear(Dy) && Mnth == 2 && dt == 29)
            {
                Date = Date.AddDays(-1);
            }
            return Date;
        }
        /// <summary>
        /// This method returns the value of the specified field as a date
        /// </summary>
        /// <param name="strTable"></param>
        /// <param name="strField"></param>
        /// <param name="intID"></param>
        /// <returns></returns>
        public static System.DateTime GetDate(string strTable, string strField, int intID)
        {
            System.DateTime dt = new System.DateTime(1, 1, 1);
            string strSQL = "";
            SqlDataReader dr = null;

            // The table and field names are put straight into the SQL, so they must be column and
            // table names, not user text.
            strSQL = "SELECT " + strField + " FROM " + strTable + " ";
            strSQL = strSQL + "WHERE ID = " + intID.ToString() + " ";

            SqlConnection objConnection1 = new SqlConnection(RelateFunctions.strConnectionString);
            SqlCommand objCommand1 = new SqlCommand(strSQL, objConnection1);

            try
            {
                if (objConnection1.State == ConnectionState.Open)
                {
                    objConnection1.Close();
                }

                objConnection1.Open();

                dr = objCommand1.ExecuteReader();
                if (dr.Read())
                {
                    // A NULL field, a missing row, or an error all return 1/1/0001, which callers
                    // can test for as "no date".
                    if (Convert.IsDBNull(dr[strField]))
                    {
                        dt = new System.DateTime(1, 1, 1);
                    }
                    else
                    {
                        dt = Convert.ToDateTime(dr[strField]);
                    }
                }
                dr.Close();
                objConnection1.Close();
                objConnection1.Dispose();
                objCommand1.Dispose();
            }
            catch (Exception eSQL)
            {                
                string strMessage = eSQL.Message;
                RelateMessage.ShowException("Read ClientMapping", strMessage);
                objConnection1.Close();
                objConnection1.Dispose();
                objCommand1.Dispose();
            }

            return dt;
        }
        /// <summary>
        /// This method returns the date in the order of the current short date format.
        /// </summary>
        /// <param name="Day"></param>
        /// <param name="Month"></param>
        /// <param name="Year"></param>
        /// <returns></returns>
        public static string GetDate(string Day, string Month, string Year)
        {
            string strDateFormat = DateTimeFormatInfo.CurrentInfo.ShortDatePattern;
            string strDateSeperator = DateTimeFormatInfo.CurrentInfo.DateSeparator.ToString();

            // Only a pattern with exactly two separators can be split into three parts. Any other
            // pattern falls back to Day, Month, Year order.
            if (GetOccurance(strDateFormat, strDateSeperator) == 2)
            {
                try
                {
                    int SeperatorPos1 = strDateFormat.IndexOf(strDateSeperator);
                    int SeperatorPos2 = strDateFormat.LastIndexOf(strDateSeperator);
                    string strDate = "";

                    if (strDateFormat.Substring(0, 1).ToUpper() == "D") strDate = Day + strDateSeperator;
                    if (strDateFormat.Substring(0, 1).ToUpper() == "M") strDate = Month + strDateSeperator;
                    if (strDateFormat.Substring(0, 1).ToUpper() == "Y") strDate = Year + strDateSeperator;

                    if (strDateFormat.Substring(SeperatorPos1 + 1, 1).ToUpper() == "D") strDate = strDate + Day + strDateSeperator;
                    if (strDateFormat.Substring(SeperatorPos1 + 1, 1).ToUpper() == "M") strDate = strDate + Month + strDateSeperator;
                    if (strDateFormat.Substring(SeperatorPos1 + 1, 1).ToUpper() == "Y") strDate = strDate + Year + strDateSeperator;

                    if (strDateFormat.Substring(SeperatorPos2 + 1, 1).ToUpper() == "D") strDate = strDate + Day;
                    if (strDateFormat.Substring(SeperatorPos2 + 1, 1).ToUpper() == "M") strDate = strDate + Month;
                    if (strDateFormat.Substring(SeperatorPos2 + 1, 1).ToUpper() == "Y") strDate = strDate + Year;

                    if (strDate.Trim() == "")
                        return Day + strDateSeperator + Month + strDateSeperator + Year; // if not suceeded
                    else
                    {
                        // If the pattern letters did not produce all three values, the result
                        // falls back to Day, Month, Year order.
                        if ((strDate.IndexOf(Day) >= 0) && (strDate.IndexOf(Month) >= 0) && (strDate.IndexOf(Year) >= 0))
                            return strDate;
                        else
                            return Day + strDateSeperator + Month + strDateSeperator + Year; // if not suceeded
                    }
                }
                catch
                {
                    return Day + strDateSeperator + Month + strDateSeperator + Year; // if error
                }
            }
            else
            {
                return Day + strDateSeperator + Month + strDateSeperator + Year;
            }
        }
        /// <summary>
        /// This function returns the batchId in succession for a year.
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="BatchPeriod"></param>
        /// <returns></returns>
        public static int GetBatchID(DateTime dt, string BatchPeriod)
        {
            int intBatchId = 0;
            CultureInfo cult = new CultureInfo("en-US");
            System.Globalization.Calendar oCalendar = cult.Calendar;

            if (BatchPeriod == "Week")
            {
                CalendarWeekRule RuleUsed = CalendarWeekRule.FirstFourDayWeek;
                DayOfWeek FirstDayOfWeek = DayOfWeek.Monday;

                // Monday to Saturday are moved to the Thursday of the same Monday-start week:
                // Monday (1) moves +3 and Saturday (6) moves −2. The week that holds that Thursday
                // then decides the number, under the first-four-day rule. Sunday (0) is left where
                // it is, because 4 − 0 would jump forward into the next week.
                if (dt.DayOfWeek != DayOfWeek.Thursday && dt.DayOfWeek != DayOfWeek.Sunday)
                    dt = dt.AddDays(4 - (int)dt.DayOfWeek);

                intBatchId = oCalendar.GetWeekOfYear(dt, RuleUsed, FirstDayOfWeek);
            }
            if (BatchPeriod == "Month")
            {
                intBatchId = dt.Month;
            }
            if (BatchPeriod == "Fortnight")
            {
                // Fortnights use the en-US week rule, not the first-four-day rule used for weeks.
                CalendarWeekRule RuleUsed = cult.DateTimeFormat.CalendarWeekRule;
                DayOfWeek FirstDayOfWeek = DayOfWeek.Monday;
                intBatchId = oCalendar.GetWeekOfYear(dt, RuleUsed, FirstDayOfWeek);

                // Odd week numbers are rounded up before halving, so weeks 1 and 2 both give 1,
                // and weeks 3 and 4 both give 2.
                if (intBatchId % 2 > 0)
                {
                    intBatchId = intBatchId + 1;
                }
                intBatchId = intBatchId / 2;
                return intBatchId;
            }
            if (BatchPeriod == "Daily")
            {
                intBatchId = oCalendar.GetDayOfYear(dt);
            }
            return intBatchId;
        }
        /// <summary>
        /// This method returns the total time entered for the current day
        /// </summary>
        /// <returns></returns>
        public static double GetTimeEnteredToday(int logonstaffid, string strPassed)
        {
            SqlConnection objConnection = new SqlConnection(RelateFunctions.strConnectionString);
            objConnection.Open();

            SqlCommand objCommand = new SqlCommand();
            SqlDataReader objReader = null;

            objCommand.Connection = objConnection;
            objCommand.CommandText = "Select units from wip where trandate=@trandate and staffid=@satffid and trantype='Time' ";
            if (strPassed.Trim() == "Yes" || strPassed.Trim() == "No")
                objCommand.CommandText = objCommand.CommandText + "and Passed = '" + strPassed.Trim() + "' ";
            objCommand.Parameters.Add(new SqlParameter("@trandate", SqlDbType.DateTime));
            objCommand.Parameters["@trandate"].Value = DateTime.Today;

            objCommand.Parameters.Add(new SqlParameter("@satffid", SqlDbType.Int));
            objCommand.Parameters["@satffid"].Value = logonstaffid;

            try
            {
                objReader = objCommand.ExecuteReader();
                double temp = 0;
		double tempDec = 0;

                while (objReader.Read())
                {
                    double totalUnits = 0;
                    try
                    {
                        // A units value that cannot be converted, such as NULL, counts as 0.
                        totalUnits = Convert.ToDouble(objReader["units"]);
                    }
                    catch
                    {
                    }
                    if (RelateSettings.TimeUnitType == "Hours and Minutes")
                    {

                        // In "Hours and Minutes" mode the running total is stored in
                        // hours-and-minutes form. Both it and the entry are converted to decimal
                        // hours before adding, and the sum is converted back each time.
                        temp = ConvertToDecimalHours(temp) + ConvertToDecimalHours(totalUnits);
                        temp = ConvertToHoursMinutes(temp);

			            tempDec = temp;

                    }
                    else
                    {
                        tempDec += totalUnits;
                    }
                }

                objReader.Close();

                objCommand.Dispose();
                objConnection.Close();
                objConnection.Dispose();

                return tempDec;
            }
            catch (Exception e)
            {
                objCommand.Dispose();
                objConnection.Close();
                objConnection.Dispose();
                return 0;
            }
        }
        /// <summary>
        /// This method returns the total time entered for the previous days
        /// </summary>
        /// <returns></returns>
        public static double GetTimeEnteredPrevDays(int logonstaffid, DateTime dt)
        {
            SqlConnection objConnection = new SqlConnection(RelateFunctions.strConnectionString);
            objConnection.Open();

            SqlCommand objCommand = new SqlCommand();
            SqlDataReader objReader = null;

            objCommand.Connection = objConnection;
            objCommand.CommandText = "Select units from wip where trandate=@trandate and staffid=@satffid and trantype='Time' ";
            objCommand.Parameters.Add(new SqlParameter("@trandate", SqlDbType.DateTime));
            objCommand.Parameters["@trandate"].Value = dt;

            objCommand.Parameters.Add(new SqlParameter("@satffid", SqlDbType.Int));
            objCommand.Parameters["@satffid"].Value = logonstaffid;

            try
            {
                objReader = objCommand.ExecuteReader();
                double temp = 0;
		double tempDec = 0;

                while (objReader.Read())
                {
                    double totalUnits = Convert.ToDouble(objReader["units"].ToString());
                    if (RelateSettings.TimeUnitType == "Hours and Minutes")
                    {

                        temp = ConvertToDecimalHours(temp) + ConvertToDecimalHours(totalUnits);
                        temp = ConvertToHoursMinutes(temp);

			            tempDec = temp;

                    }
                    else
                    {
                        tempDec += Convert.ToDouble(objReader["units"].ToString());
                    }
                }

                objReader.Close();
                objCommand.Dispose();
                objCommand = null;
                objConnection.Close();
                objConnection.Dispose();
                objConnection = null;

                return tempDec;
            }
            catch (Exception)
            {
                objReader.Close();
                objCommand.Dispose();
                objCommand = null;
                objConnection.Close();
                objConnection.Dispose();
                objConnection = null;

                return 0;
            }
        }
        /// <summary>
        /// This method returns the total units for the specified Staff, Year Prefix and Batch ID
        /// </summary>
        /// <param name="intSID"></param>
        /// <param name="intYrP"></param>
        /// <param name="intBID"></param>
        /// <returns></returns>
        public static double GetUnits(int intSID, int intYrP, int intBID, string strPassed)
        {
            SqlConnection objConnection = new SqlConnection(RelateFunctions.strConnectionString);
            objConnection.Open();

            SqlCommand objCommand = new SqlCommand();
            SqlDataReader objReader = null;

            objCommand.Connection = objConnection;
            // All the values placed in this SQL are integers. Only Passed is added as text, and
            // only when it is the literal "Yes" or "No".
            objCommand.CommandText = "Select units from wip where batchid=" + intBID.ToString() + " and yrprefix =" + intYrP.ToString() +
                " and staffid=" + intSID.ToString() + " and trantype='Time' ";
            if (strPassed.Trim() == "Yes" || strPassed.Trim() == "No")
                objCommand.CommandText = objCommand.CommandText + "and Passed = '" + strPassed.Trim() + "' ";

            try
            {
                objReader = objCommand.ExecuteReader();
                double temp = 0;
		double tempDec = 0;

                while (objReader.Read())
                {
                    double totalUnits = Convert.ToDouble(objReader["units"].ToString());
                    if (RelateSettings.TimeUnitType == "Hours and Minutes")
                    {

                        temp = ConvertToDecimalHours(temp) + ConvertToDecimalHours(totalUnits);
                        temp = ConvertToHoursMinutes(temp);

			            tempDec = temp;

                    }
                    else
                    {
                        tempDec += Convert.ToDouble(objReader["units"].ToString());
                    }
                }

                tempDec = Round(tempDec, 2);

                objReader.Close();
                objCommand.Dispose();
                objCommand = null;
                objConnection.Close();
                objConnection.Dispose();
                objConnection = null;

                return tempDec;
            }
            catch (Exception)
            {
                objReader.Close();
                objCommand.Dispose();
                objCommand = null;
                objConnection.Close();
                objConnection.Dispose();
                objConnection = null;

                return 0;
            }
        }
        /// <summary>
        /// This method returns the max acc unit for the specific staff.
        /// </summary>
        /// <param name="intDayofWeek"></param>
        /// <returns></returns>
        public static double GetMaxAccUnits(int intDayofWeek, int StaffID)
        {
            if (intDayofWeek < 1)
                return 0;
            else if (intDayofWeek > 7)
                return 0;
            else
            {
                string ColumnName = "AccUnits" + intDayofWeek.ToString();

                double Value = 0;

                SqlConnection objConnection = new SqlConnection(RelateFunctions.strConnectionString);
                objConnection.Open();

                SqlCommand objCommand = new SqlCommand();
                SqlDataReader objReader = null;

                objCommand.Connection = objConnection;
                objCommand.CommandText = "Select " + ColumnName + " from staff where id = " + StaffID.ToString();

                try
                {
                    objReader = objCommand.ExecuteReader();

                    if (objReader.Read())
                    {
                        try
                        {
                            // A NULL or non-numeric column value leaves the result at 0.
                            Value = Convert.ToDouble(objReader[ColumnName]);
                        }
                        catch
                        {
                        }

                    }

                    objReader.Close();
                    objCommand.Dispose();
                    objConnection.Close();
                    objConnection.Dispose();
                }
                catch
                {
                    objCommand.Dispose();
                    objConnection.Close();
                    objConnection.Dispose();
                }

                return Value;
            }
        }
        /// <summary>
        /// This method returns the accumulateed units for the staff
        /// </summary>
        /// <param name="intSID"></param>
        /// <param name="intYrP"></param>
        /// <param name="intBID"></param>
        /// <returns></returns>
        public static double GetAccUnits(int intSID, int intYrP, int intBID)
        {
            SqlConnection objConnection = new SqlConnection(RelateFunctions.strConnectionString);
            objConnection.Open();

            SqlCommand objCommand = new SqlCommand();

            objCommand.Connection = objConnection;
            objCommand.CommandText = "Select accunits from staff where id=" + intSID.ToString();

            try
            {
                object objResult = objCommand.ExecuteScalar();
                // A staff member who is not found gives a null scalar, which Convert turns into 0.
                double intResult = Convert.ToDouble(objResult);

                objCommand.Dispose();
                objCommand = null;

                objConnection.Close();
                objConnection.Dispose();
                objConnection = null;

                return intResult;
            }
            catch (Exception)
            {
                objCommand.Dispose();
                objCommand = null;

                objConnection.Close();
                objConnection.Dispose();
                objConnection = null;

                return 0;
            }
        }
        /// <summary>
        /// This method returns the monitoring date for the staff.
        /// </summary>
        /// <returns></returns>
        public static DateTime MonitoringDate()
        {
            SqlConnection objConnection = new SqlConnection(RelateFunctions.strConnectionString);
            objConnection.Open();

            SqlCommand objCommand = new SqlCommand();

            objCommand.Connection = objConnection;

            int StaffId = RelateFunctions.intDRIVEStaffID;
            objCommand.CommandText = "Select TSMonitoringStartDate from Staff where ID=" + StaffId.ToString();

            try
            {
                // A NULL or missing date comes back as 1/1/0001 through SetDateTimeValue.
                DateTime MonitoringDate = SetDateTimeValue((object)objCommand.ExecuteScalar());

                objCommand.Dispose();
                objCommand = null;

                objConnection.Close();
                objConnection.Dispose();
                objConnection = null;

                return MonitoringDate;
            }
            catch (Exception)
            {
                objCommand.Dispose();
                objCommand = null;

                objConnection.Close();
                objConnection.Dispose();
                objConnection = null;

                return new DateTime(1, 1, 1);
            }
        }
        /// <summary>
        /// This method populates the combo with CodeDesc type, where the Code is the Client Code and Desc is the JOB Code and JOB Desc.
        /// </summary>
        /// <param name="objCombo"></param>
        /// <param name="strTableName"></param>
        /// <param name="strCodeFieldName"></param>
        /// <param name="strDescFieldName"></param>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static bool PopulateLinkClientJobDescCombo(RelateComboBox objCombo, string strTableName, string strCodeFieldName, string strDescFieldName, string strCondition)
        {
            string strOrderBy = "";
            DataSet dsTemp = new DataSet();
            bool populatecombo = false;

            string strSQL, strCombotext;
            string strClientCode = "";
            int intClientID = 0;

            // strCondition is inserted right before ORDER BY, so it must be empty or a full clause
            // such as "WHERE ...". The first selected column must be ClientID, because each row is
            // read by position.
            strSQL = "SELECT ClientID," + strCodeFieldName + "," + strDescFieldName + " FROM " + strTableName + " " + strCondition + strOrderBy + " ORDER BY " + strCodeFieldName + "," + strDescFieldName;

            SqlConnection objConnection1 = new SqlConnection(RelateFunctions.strConnectionString);
            SqlDataAdapter objDataAdapter1 = new SqlDataAdapter();
            objDataAdapter1.SelectCommand = new SqlCommand(strSQL, objConnection1);

            try
            {
                if (objConnection1.State == ConnectionState.Open) { objConnection1.Close(); }
                objConnection1.Open();
                objDataAdapter1.Fill(dsTemp);

                objCombo.Items.Clear();

                if (dsTemp.Tables[0].Rows.Count > 0)
                {
                    DataRowCollection drtemp = dsTemp.Tables[0].Rows;

                    for (int i = 0; i <= dsTemp.Tables[0].Rows.Count - 1; i++)
                    {
                        DataRow rvrow = drtemp[i];
                        intClientID = System.Convert.ToInt32(rvrow[0].ToString());
                        // The client code is looked up once per row, which means one extra query
                        // for every job listed.
                        strClientCode = GetString("Client", "Code", intClientID);
                        // Items have the form "[ClientCode]    JobCode    JobDesc" with four-space
                        // gaps. The Get...FromCodeDescCombo methods depend on that exact gap.
                        strCombotext = "[" + strClientCode + "]    " + rvrow[1].ToString() + "    " + rvrow[2].ToString();
                        objCombo.Items.Add(strCombotext.Trim());
                        populatecombo = true;
                    }
                }

                // Text that no longer matches a listed item is cleared, so a stale selection
                // cannot stay after a refill.
                if (objCombo.Items.IndexOf(objCombo.Text) < 0) objCombo.Text = "";

                objConnection1.Close();
                objConnection1.Dispose();
                objDataAdapter1.Dispose();

                return populatecombo;
            }
            catch
            {
                objConnection1.Close();
                objConnection1.Dispose();
                objDataAdapter1.Dispose();
                return false;
            }
        }
        /// <summary>
        /// This method returns only the client code from the code descript combo
        /// </summary>
        /// <param name="strCodeDescValue"></param>
        /// <returns></returns>
        public static string GetClientCodeFromCodeDescCombo(string strCodeDescValue)
        {
            try
            {
                // Everything before the first four-space gap is returned, including the brackets.
                // For "[AB1]    J01    Audit" this gives "[AB1]". Text with no such gap makes
                // Substring throw, which gives "".
                int intPos = strCodeDescValue.IndexOf("    ");
                return strCodeDescValue.Substring(0, intPos);
            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// This method returns the JOB Code from the code descript combo value.
        /// </summary>
        /// <param name="strCodeDescValue"></param>
        /// <returns></returns>
        public static string GetJobCodeFromCodeDescCombo(string strCodeDescValue)
        {
            try
            {
                // This takes the same first segment as GetClientCodeFromCodeDescCombo, so for a
                // "[Client]    Job    Desc" item it returns the bracketed client part.
                int intPos = strCodeDescValue.IndexOf("    ");
                return strCodeDescValue.Substring(0, intPos);
            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// This method takes the take on date for the staff.
        /// </summary>
        /// <returns></returns>
        public static DateTime TakeDate()
        {
            SqlConnection objConnection = new SqlConnection(RelateFunctions.strConnectionString);
            objConnection.Open();

            SqlCommand objCommand = new SqlCommand();

            objCommand.Connection = objConnection;

            int StaffId = RelateFunctions.intDRIVEStaffID;
            objCommand.CommandText = "Select TakeOnDate from Staff where ID=" + StaffId.ToString();

            try
            {
                DateTime takeondate = SetDateTimeValue((object)objCommand.ExecuteScalar());

                objCommand.Dispose();
                objCommand = null;

                objConnection.Close();
                objConnection.Dispose();
                objConnection = null;

                return takeondate;
            }
            catch (Exception)
            {
                objCommand.Dispose();
                objCommand = null;

                objConnection.Close();
                objConnection.Dispose();
                objConnection = null;

                return new DateTime(1, 1, 1);
            }
        }
        /// <summary>
        /// This method returns the date value from the object
        /// </summary>
        /// <param name="Val"></param>
        /// <returns></returns>
        public static DateTime SetDateTimeValue(object Val)
        {
            DateTime dtTemp = new DateTime(1, 1, 1);

            try
            {
                // Convert.ToDateTime returns DateTime.MinValue for null and throws for DBNull or
                // bad text. Both cases end up as 1/1/0001.
                dtTemp = Convert.ToDateTime(Val);
            }
            catch
            {
            }
            return dtTemp;
        }
        /// <summary>
        /// This method checks the TaskType in Task table whether it is used for logging Absence.
        /// </summary>
        /// <param name="strUDTaskType"></param>
        /// <returns></returns>
        public static bool IsUserDefinedLeaveUsed(string strUDTaskType)
        {
            SqlConnection objConnection;
            SqlCommand Command = null;
            SqlDataReader dr = null;

            int flag = 0;
            string strSQL;
            // For a type "Study", the column checked is StudyEntitlement.
            string strEntitlementFld = strUDTaskType + "Entitlement";

            strSQL = "Select Count(ID) as RecCount from Task where TaskType = @TaskType";

            objConnection = new SqlConnection(RelateFunctions.strConnectionString);
            Command = new SqlCommand(strSQL, objConnection);
            Command.Parameters.Add(new SqlParameter("@TaskType", SqlDbType.VarChar));
            Command.Parameters["@TaskType"].Value = (object)strUDTaskType ?? DBNull.Value;

            try
            {
                if (objConnection.State == ConnectionState.Closed)
                {
                    objConnection.Open();
                }

                dr = Command.ExecuteReader();
                if (dr.Read())
                {
                    try
                    {
                        flag = Convert.ToInt32(dr["RecCount"]);
                    }
                    catch
                    {
                    }
                }
                dr.Close();
                dr = null;

                // The Staff check runs only when no Task row matched, which saves a second query
                // once the type is known to be in use.
                if (flag == 0)
                {
                    Command.Parameters.Clear();
                    // The column name cannot be a parameter, so it is bracket-quoted with any "]"
                    // doubled to keep it a single identifier.
                    Command.CommandText = "Select Count(ID) as RecCount from Staff where [" + strEntitlementFld.Replace("]", "]]") + "] > 0 ";
                    dr = Command.ExecuteReader();
                    if (dr.Read())
                    {
                        try
                        {
                            flag = Convert.ToInt32(dr["RecCount"]);
                        }
                        catch
                        {
                        }
                    }
                    dr.Close();
                    dr = null;
                }

                Command.Dispose();

                objConnection.Close();
                objConnection.Dispose();
            }
            catch
            {
                // An error, such as a missing entitlement column, keeps whatever count had already
                // been read.
                Command.Dispose();

                objConnection.Close();
                objConnection.Dispose();
            }

            if (flag > 0)
                return true;
            else
                return false;
        }
		#endregion RELATE FUNCTIONS
	}
}
