/*
 * Static helpers on RelateFunctions that read the current staff member's data-access settings,
 * turn numeric navigation tags into group and item captions, and answer accounting-period
 * questions from the PeriodsDate table. They also take and release a database-wide user lock,
 * reshape recipient lists, and read and write small files. Each period and access query opens its
 * own SqlConnection from RelateVariables.ConnectionString, reads only the rows it needs and closes
 * it again, while the VelroZo objects are handed the shared RelateVariables.Conn. The description
 * "Future Period" and the number 9999 work as a pair: GetPeriod and GetPeriodNo(DateTime) return
 * them for dates after RelateSettings.PracticeYearEnd, GetPeriodNo(string) turns the first into
 * the second, and both IsPeriodLocked overloads treat them as unlocked. Many methods either report
 * or swallow failures and fall back to an empty string, zero or false instead of throwing.
 */
namespace NorbeLor
{
    using System;
    using System.Data.SqlClient;
    using System.IO;
    using DevExpress.XtraEditors;
    using Relate.Controls;

    public partial class RelateFunctions
    {

        /// <summary>
        /// Builds the SQL selection filter that limits what the current staff member may see for
        /// one option. It first reads the staff row's AccessType and AccessGrpID, then gives them
        /// to a VelroZo.AccessRight for the "Data Selection" section and returns what
        /// GetSelectionCriteria produces, trimmed. The result is a filter string, which may be
        /// empty, or "None" when the criteria lookup fails.
        /// </summary>
        public static string GetViewRight(string strOption)
        {
            //*****************************************************************************
            //	FUNCTION      : GetViewRight()
            //	DESCRIPTION   : This function is used to read the access right
            //  PARAMETERS    :   (In) Option Name
            //	RETURN VALUE  : SQL Filter (String) or ""
            //*****************************************************************************
            string tStr;
            string accRight = "";
            int accGroupID = 0;

            tStr = "SELECT AccessType, AccessGrpID From Staff Where ID = " + RelateVariables.StaffID.ToString();

            SqlConnection myConnection = new SqlConnection(RelateVariables.ConnectionString);
            SqlCommand myCommand = new SqlCommand(tStr, myConnection);
            SqlDataReader myReader;

            // Any failure here is reported, and the code below then runs with an empty access
            // type and group 0.
            try
            {
                if (myConnection.State == System.Data.ConnectionState.Open) { myConnection.Close(); }
                myConnection.Open();
                myReader = null;
                myReader = myCommand.ExecuteReader();

                // Only the first returned row is used; when no Staff row matches, accRight stays
                // empty and accGroupID stays 0, the same values left after a failure.
                if (myReader.Read())
                {
                    accRight = myReader["AccessType"].ToString();
                    // A DBNull AccessGrpID leaves the group at 0 and keeps the AccessType already
                    // read.
                    if (myReader["AccessGrpID"] != DBNull.Value)
                        accGroupID = Convert.ToInt32(myReader["AccessGrpID"]);
                }

                myReader.Close();
                myConnection.Close();
                myConnection.Dispose();
                myCommand.Dispose();
            }
            catch (Exception ex)
            {
                RelateMessage.ShowException("Read Access Right", ex.Message);
            }

            // The AccessRight object works on the shared RelateVariables.Conn, not on the private
            // connection opened above.
            VelroZo.AccessRight theRight = new VelroZo.AccessRight();

            theRight.Connection = RelateVariables.Conn;

            // For the "Special" access type the staff member's own ID is passed as the group ID,
            // so rights are looked up per person; every other type uses the group read above,
            // which is 0 when none was found.
            if (accRight == "Special")
                theRight.AccessGroupID = RelateVariables.StaffID;
            else
                theRight.AccessGroupID = accGroupID;

            theRight.AccessType = accRight;
            theRight.SectionName = "Data Selection";
            // The option name gets "Data" appended, so an strOption of "Client" is looked up as
            // "ClientData" under the "Data Selection" section.
            theRight.OptionName = strOption + "Data";

            string tempSQL = theRight.GetSelectionCriteria(RelateVariables.SuperUser);

            // A failed lookup is reported and gives "None", so nothing is selected.
            if (tempSQL == null)
            {
                RelateMessage.ShowException("Read Token",theRight.ErrorMsg);
                return "None";
            }

            return tempSQL.Trim();
        }

        /// <summary>
        /// Returns the name of a staff-visibility level by asking GetAccessRight about six levels
        /// in turn, from "All Staff" down to "Just Me". Every check runs and each match overwrites
        /// the one before, so the last level in this order for which GetAccessRight returns false
        /// wins. If it returns true for all six, the result is an empty string. For example, false
        /// for only "All Staff" and "All Staff in my Department" gives "All Staff in my
        /// Department".
        /// </summary>
        public static string GetStaffAccessRight()
        {
            string staffAccType = "";

            if (GetAccessRight("", "", "All Staff") == false)
                staffAccType = "All Staff";

            if (GetAccessRight("", "", "All Staff in my Office") == false)
                staffAccType = "All Staff in my Office";

            if (GetAccessRight("", "", "All Staff where I am the Partner") == false)
                staffAccType = "All Staff where I am the Partner";

            if (GetAccessRight("", "", "All Staff in my Department") == false)
                staffAccType = "All Staff in my Department";

            if (GetAccessRight("", "", "All Staff where I am the Manager") == false)
                staffAccType = "All Staff where I am the Manager";

            if (GetAccessRight("", "", "Just Me") == false)
                staffAccType = "Just Me";

            return staffAccType.Trim();
        }

        /// <summary>
        /// Runs the same six checks in the same order as GetStaffAccessRight, but a level is chosen
        /// when GetAccessRight returns true. The last true level wins, so "Just Me" overrides
        /// everything above it, and no true level at all gives an empty string.
        /// </summary>
        public static string GetStaffAccessRightNew()
        {
            string staffAccType = "";

            if (GetAccessRight("", "", "All Staff"))
                staffAccType = "All Staff";

            if (GetAccessRight("", "", "All Staff in my Office"))
                staffAccType = "All Staff in my Office";

            if (GetAccessRight("", "", "All Staff where I am the Partner"))
                staffAccType = "All Staff where I am the Partner";

            if (GetAccessRight("", "", "All Staff in my Department"))
                staffAccType = "All Staff in my Department";

            if (GetAccessRight("", "", "All Staff where I am the Manager"))
                staffAccType = "All Staff where I am the Manager";

            if (GetAccessRight("", "", "Just Me"))
                staffAccType = "Just Me";

            return staffAccType.Trim();
        }

        /// <summary>
        /// Maps a navigation tag number to the caption of the group it belongs to, or "None" for
        /// tags in no list, such as 79 or anything below 11. The checks are separate ifs rather
        /// than else-ifs, so a tag listed twice takes the later group. Tag 13 is in both the "DRIVE
        /// Desktop" and "My Communications" lists and therefore yields "My Communications".
        /// GetDefaultItemName uses the same tag numbers for item captions.
        /// </summary>
        public static string GetDefaultGroupName(int intTag)
        {
            string systemGroupName = "None";

            if (intTag == 11 || intTag == 12 || intTag == 13 || intTag == 14 || intTag == 15 || intTag == 16 ||
                intTag == 17 || intTag == 18 || intTag == 19 || intTag == 20 || intTag == 75 || intTag == 76  ||
                intTag == 78 || intTag == 80)
                systemGroupName = "DRIVE Desktop";

            if (intTag == 57 || intTag == 58 || intTag == 59 || intTag == 60 || intTag == 30 || intTag == 13 || intTag == 65)
                systemGroupName = "My Communications";

            if (intTag == 22 || intTag == 23)
                systemGroupName = "Marketing";

            if (intTag == 25 || intTag == 26 || intTag == 27 || intTag == 28 || intTag == 29 || intTag == 48 || intTag == 50 || intTag == 63 || intTag == 64)
                systemGroupName = "WIP Ledger";

            if (intTag == 31 || intTag == 32 || intTag == 33 || intTag == 34 || intTag == 49 || intTag == 53 || intTag == 54)
                systemGroupName = "Fees Ledger";

            if (intTag == 35 || intTag == 36 || intTag == 37 || intTag == 38 || intTag == 47 || intTag == 55 || intTag == 56 || intTag == 21)
                systemGroupName = "Purchase Ledger";

            if (intTag == 39 || intTag == 40 || intTag == 41 || intTag == 42)
                systemGroupName = "Bank and Cash";

            if (intTag == 43 || intTag == 44 || intTag == 45 || intTag == 46 || intTag == 24 || intTag == 51 || intTag == 52 || intTag == 61
                || intTag == 62)
                systemGroupName = "Nominal Ledger";

            if (intTag == 66 || intTag == 67 || intTag == 68 || intTag == 69 || intTag == 77)
                systemGroupName = "Client Accounting";

            if (intTag == 70 || intTag == 71)
                systemGroupName = "Document Management";

            if (intTag == 72 || intTag == 73 || intTag == 74)
                systemGroupName = "Deadline Management";

            if (intTag == 81 || intTag == 82)
            {
                systemGroupName = "Workflow Management";
            }

            // With MultiLingual on, the English caption, "None" included, is passed to ReadXml and
            // its return value replaces it before trimming.
            if (RelateVariables.MultiLingual)
            {
                systemGroupName = ReadXml(systemGroupName);
            }

            return systemGroupName.Trim();
        }

        /// <summary>
        /// Gives the item caption for a navigation tag, using the same numbering as
        /// GetDefaultGroupName. Several captions repeat under different tags: 14 and 25 are both
        /// "Timesheets", and 27, 38 and 46 are all "Journals". So a caption alone does not identify
        /// a tag; the group name from GetDefaultGroupName tells them apart. Unlisted tags,
        /// including 79, give "None".
        /// </summary>
        public static string GetDefaultItemName(int intTag)
        {
            string itemName;
            switch (intTag)
            {
                case 11:
                    itemName = "My Diary";
                    break;
                case 12:
                    itemName = "My Tasks";
                    break;
                case 13:
                    itemName = "All Communications";
                    break;
                case 14:
                    itemName = "Timesheets";
                    break;
                case 15:
                    itemName = "Expenses";
                    break;
                case 16:
                    itemName = "Client & Contact Database";
                    break;
                case 17:
                    itemName = "Staff";
                    break;
                case 18:
                    itemName = "Job Plans";
                    break;
                case 19:
                    itemName = "Reports";
                    break;
                case 20:
                    itemName = "Accounts";
                    break;
                case 21:
                    itemName = "Suppliers";
                    break;
                case 22:
                    itemName = "Campaigns";
                    break;
                case 23:
                    itemName = "Data Mining";
                    break;
                case 24:
                    itemName = "Recurring Journals";
                    break;
                case 25:
                    itemName = "Timesheets";
                    break;
                case 26:
                    itemName = "Expenses";
                    break;
                case 27:
                    itemName = "Journals";
                    break;
                case 28:
                    itemName = "Write-Offs";
                    break;
                case 29:
                    itemName = "WIP Analysis";
                    break;
                case 31:
                    itemName = "Bills";
                    break;
                case 32:
                    itemName = "Credit Notes";
                    break;
                case 33:
                    itemName = "Receipts";
                    break;
                case 34:
                    itemName = "Fees Journals";
                    break;
                case 35:
                    itemName = "Invoices";
                    break;
                case 36:
                    itemName = "Credit Notes";
                    break;
                case 37:
                    itemName = "Payments";
                    break;
                case 38:
                    itemName = "Journals";
                    break;
                case 39:
                    itemName = "Receipts";
                    break;
                case 40:
                    itemName = "Payments";
                    break;
                case 41:
                    itemName = "Bank Transfers";
                    break;
                case 42:
                    itemName = "Bank Reconciliation";
                    break;
                case 43:
                    itemName = "Nominal Accounts";
                    break;
                case 44:
                    itemName = "Accruals";
                    break;
                case 45:
                    itemName = "Prepayments";
                    break;
                case 46:
                    itemName = "Journals";
                    break;
                case 47:
                    itemName = "Purchase Allocation";
                    break;
                case 48:
                    itemName = "WIP Allocation (By Client/Job)";
                    break;
                case 49:
                    itemName = "Fees Allocation";
                    break;
                case 50:
                    itemName = "Indirect Expenses";
                    break;
                case 51:
                    itemName = "Recurring Accruals";
                    break;
                case 52:
                    itemName = "Recurring Prepayments";
                    break;
                case 53:
                    itemName = "Recurring Bills";
                    break;
                case 54:
                    itemName = "Recurring Receipts";
                    break;
                case 55:
                    itemName = "Recurring Invoices";
                    break;
                case 56:
                    itemName = "Recurring Payments";
                    break;
                case 57:
                    itemName = "Phone";
                    break;
                case 58:
                    itemName = "Fax";
                    break;
                case 59:
                    itemName = "E-Mail";
                    break;
                case 60:
                    itemName = "Document";
                    break;
                case 61:
                    itemName = "Recurring Entries";
                    break;
                case 62:
                    itemName = "Nominal Trial Balance";
                    break;
                case 30:
                    itemName = "Memos";
                    break;
                case 63:
                    itemName = "WIP Allocation (By Bill)";
                    break;
                case 64:
                    itemName = "WIP Trial Balance";
                    break;
                case 65:
                    itemName = "SMS";
                    break;
                case 66:
                    itemName = "Client Payments";
                    break;
                case 67:
                    itemName = "Client Receipts";
                    break;
                case 68:
                    itemName = "Client Transfers";
                    break;
                case 69:
                    itemName = "Banks";
                    break;
                case 70:
                    itemName = "Scaned Documents";
                    break;
                case 71:
                    itemName = "Indexed Documents";
                    break;
                case 72:
                    itemName = "Planer View";
                    break;
                case 73:
                    itemName = "Client View";
                    break;
                case 74:
                    itemName = "Staff View";
                    break;
                case 75:
                    itemName = "Alerts";
                    break;
                case 76:
                    itemName = "Time Manager";
                    break;
                case 77:
                    itemName = "Bank Reconciliation";
                    break;
                case 78:
                    itemName = "Books In";
                    break;
                case 80:
                    itemName = "Staff Holiday/Leave";
                    break;
                case 81:
                    itemName = "Workflow Manager";
                    break;
                case 82:
                    itemName = "Workflow Scheduler";
                    break;
                default:
                    itemName = "None";
                    break;

            }

            // As in GetDefaultGroupName, translation happens after the switch, so the default
            // "None" is passed to ReadXml too.
            if (RelateVariables.MultiLingual)
            {
                itemName = ReadXml(itemName);
            }

            return itemName.Trim();
        }

        /// <summary>
        /// Tells whether a date falls inside any locked period of the current year. Blank or
        /// invalid dates return false before any database work. The query counts PeriodsDate rows
        /// with IsLocked 'Yes', YearFlag 'C' and a range holding the date. Both parameters carry
        /// the same date, so the condition reads PeriodFromDate &lt;= date &lt;= PeriodToDate, with
        /// both ends inclusive.
        /// </summary>
        public static bool IsDateinLockedPeriod(DateTime DateValue)
        {
            //*****************************************************************************
            //	FUNCTION      : IsDateinLockedPeriod()
            //	DESCRIPTION   : This function is used to check whether are in locked period
            //  PARAMETERS    :   (In) Date
            //	RETURN VALUE  :   TRUE / FALSE
            //*****************************************************************************
            if (IsBlankDate(DateValue)) { return false; }
            if (!IsValidDate(DateValue)) { return false; }

            string strSQL = "";
            bool intYearFlag = false;
            SqlDataReader MyReader = null;

            strSQL = "SELECT COUNT(ID) AS RECCOUNT FROM PeriodsDate ";
            strSQL += "WHERE IsLocked = 'Yes' AND  YearFlag = 'C' AND ";
            strSQL += "PeriodToDate >= @ToDate AND PeriodFromDate <= @FromDate ";

            SqlConnection sqlConn = new SqlConnection(RelateVariables.ConnectionString);
            SqlCommand readrecs = new SqlCommand(strSQL, sqlConn);

            readrecs.Parameters.Add(new SqlParameter("@FromDate", System.Data.SqlDbType.DateTime));
            readrecs.Parameters["@FromDate"].Value = DateValue;

            readrecs.Parameters.Add(new SqlParameter("@ToDate", System.Data.SqlDbType.DateTime));
            readrecs.Parameters["@ToDate"].Value = DateValue;
            try
            {
                if (sqlConn.State == System.Data.ConnectionState.Open)
                {
                    sqlConn.Close();
                }
                sqlConn.Open();
                MyReader = readrecs.ExecuteReader();

                if (MyReader.Read())
                {
                    // Any count above zero means locked; a count of 0 or an empty result leaves
                    // the flag false.
                    if ((Convert.ToInt32(MyReader["RECCOUNT"]) > 0)) intYearFlag = true;
                }
                MyReader.Close();
                sqlConn.Close();
                sqlConn.Dispose();
                readrecs.Dispose();
            }
            catch (Exception ex)
            {
                // The failure is shown to the user and the method then returns false, so a date
                // counts as unlocked when the check cannot run.
                RelateMessage.ShowException("Checking Periods Dates Records",ex.Message);
                sqlConn.Close();
                sqlConn.Dispose();
                readrecs.Dispose();
            }

            return intYearFlag;
        }

        /// <summary>
        /// Reports whether the period with the given description is locked. "Future Period", the
        /// description GetPeriod returns for dates after the practice year end, counts as unlocked
        /// and skips the query. Only the first matching row is read. An IsLocked value other than
        /// exactly "Yes", no matching row, or any exception all give false.
        /// </summary>
        public static bool IsPeriodLocked(string PeriodDesc)
        {
            //***************************************************************************
            //FUNCTION			:	IsPeriodLocked()
            //DESCRIPTION		:	This function is used to check whether sent period is 
            //                      locked or not.
            //PARAMETERS		:	(IN) PeriodDesc -> Period Desription                     
            //RETRUN VALUE		:	TRUE / FALSE
            //***************************************************************************
            string strSQL;
            bool intFlag = false;
            SqlCommand oSqlCmd = null;
            SqlDataReader oSqlReader = null;
            SqlConnection sqlReadConn = null;

            if (PeriodDesc == "Future Period")
                return false;

            try
            {
                strSQL = "SELECT IsLocked FROM PeriodsDate Where PeriodDesc = @PeriodDesc ";
                // Rows with YearFlag 'L' are left out, so a description that also exists under
                // that flag does not decide the answer.
                strSQL += "AND YearFlag <> 'L' ";

                sqlReadConn = new SqlConnection(RelateVariables.ConnectionString);
                oSqlCmd = new SqlCommand(strSQL, sqlReadConn);

                if (sqlReadConn.State == System.Data.ConnectionState.Closed)
                {
                    sqlReadConn.Open();
                }

                oSqlCmd.CommandText = strSQL;
                oSqlCmd.Parameters.Add(new SqlParameter("@PeriodDesc", System.Data.SqlDbType.VarChar));
                oSqlCmd.Parameters["@PeriodDesc"].Value = PeriodDesc;

                oSqlReader = oSqlCmd.ExecuteReader();

                if (oSqlReader.Read())
                {
                    if (Convert.ToString(oSqlReader["IsLocked"]) == "Yes")
                    {
                        intFlag = true;
                    }
                }

                if (sqlReadConn.State == System.Data.ConnectionState.Open)
                {
                    sqlReadConn.Close();
                }
                sqlReadConn.Dispose();
                oSqlCmd.Dispose();
                oSqlReader.Close();
                return intFlag;
            }
            catch (Exception ex)
            {
                // The exception text is kept in a local only and nothing is shown, so a failed
                // lookup looks the same as an unlocked period.
                string ss = ex.ToString();
                if (sqlReadConn.State == System.Data.ConnectionState.Open)
                {
                    sqlReadConn.Close();
                }
                sqlReadConn.Dispose();
                if (oSqlReader != null) oSqlReader.Close();
                oSqlCmd.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Period-number counterpart of IsPeriodLocked(string). 9999, the number GetPeriodNo
        /// returns for "Future Period" and for dates after the practice year end, returns false at
        /// once. This query does not filter on YearFlag, so if several rows share a PeriodNo, the
        /// first one the server returns decides the answer.
        /// </summary>
        public static bool IsPeriodLocked(int PeriodNo)
        {
            //***************************************************************************
            //FUNCTION			:	IsPeriodLocked()
            //DESCRIPTION		:	This function is used to check whether sent period is 
            //                      locked or not.
            //PARAMETERS		:	(IN) PeriodNo -> Period Number                     
            //RETRUN VALUE		:	TRUE / FALSE
            //***************************************************************************
            string strSQL;
            bool intFlag = false;
            SqlCommand oSqlCmd = null;
            SqlDataReader oSqlReader = null;
            SqlConnection sqlReadConn = null;

            if (PeriodNo == 9999)
                return false;

            try
            {
                strSQL = "SELECT IsLocked FROM PeriodsDate Where PeriodNo = @PeriodNo ";
                sqlReadConn = new SqlConnection(RelateVariables.ConnectionString);
                oSqlCmd = new SqlCommand(strSQL, sqlReadConn);

                if (sqlReadConn.State == System.Data.ConnectionState.Closed)
                {
                    sqlReadConn.Open();
                }

                oSqlCmd.CommandText = strSQL;
                oSqlCmd.Parameters.Add(new SqlParameter("@PeriodNo", System.Data.SqlDbType.Int));
                oSqlCmd.Parameters["@PeriodNo"].Value = PeriodNo;

                oSqlReader = oSqlCmd.ExecuteReader();

                if (oSqlReader.Read())
                {
                    if (Convert.ToString(oSqlReader["IsLocked"]) == "Yes")
                    {
                        intFlag = true;
                    }
                }

                if (sqlReadConn.State == System.Data.ConnectionState.Open)
                {
                    sqlReadConn.Close();
                }
                sqlReadConn.Dispose();
                oSqlCmd.Dispose();
                oSqlReader.Close();
                return intFlag;
            }
            catch (Exception ex)
            {
                string ss = ex.ToString();
                if (sqlReadConn.State == System.Data.ConnectionState.Open)
                {
                    sqlReadConn.Close();
                }
                sqlReadConn.Dispose();
                if (oSqlReader != null) oSqlReader.Close();
                oSqlCmd.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Finds the period that a transaction dated TranDate should be posted to. Dates after
        /// RelateSettings.PracticeYearEnd give "Future Period" without a query. Otherwise periods
        /// are scanned in PeriodFromDate order, and the first unlocked one that either contains the
        /// date or starts after it is returned. A date in a locked period therefore moves forward
        /// to the next open period. If there is no such period, or the read fails, the result is an
        /// empty string.
        /// </summary>
        public static string GetPeriod(DateTime TranDate)
        {
            //***************************************************************************
            //FUNCTION			:	GetPeriod()
            //DESCRIPTION		:	This function is used to get the description of period
            //                      for the given date 
            //PARAMETERS		:	(IN) TranDate -> DateTime                   
            //RETRUN VALUE		:	string
            //***************************************************************************
            string strSQL;
            string retPeriod = "";
            bool intPeriodFlag = false;
            SqlCommand oSqlCmd = null;
            SqlDataReader oSqlReader = null;
            SqlConnection sqlReadConn = null;

            if (TranDate > RelateSettings.PracticeYearEnd)
                return "Future Period";

            try
            {

                strSQL = "SELECT PeriodDesc, PeriodFromDate, PeriodToDate, IsLocked ";
                strSQL += "FROM PeriodsDate Order By PeriodFromDate ";

                sqlReadConn = new SqlConnection(RelateVariables.ConnectionString);
                oSqlCmd = new SqlCommand(strSQL, sqlReadConn);

                if (sqlReadConn.State == System.Data.ConnectionState.Closed)
                {
                    sqlReadConn.Open();
                }

                oSqlReader = oSqlCmd.ExecuteReader();

                // The flag is tested after Read, so the loop stops once a period is chosen.
                // Example: March is locked and April is open, and the date is 15 March. March
                // contains the date but is locked, so it is passed over; April starts later and is
                // open, so April's description is returned.
                while (oSqlReader.Read() && intPeriodFlag == false)
                {
                    if (TranDate >= Convert.ToDateTime(oSqlReader["PeriodFromDate"]) &&
                        TranDate <= Convert.ToDateTime(oSqlReader["PeriodToDate"]))
                    {
                        if (Convert.ToString(oSqlReader["IsLocked"]) == "No")
                        {
                            retPeriod = Convert.ToString(oSqlReader["PeriodDesc"]);
                            intPeriodFlag = true;
                        }
                    }
                    else
                    {
                        // Periods that start after the date are the fallback; a period that ended
                        // before the date matches neither branch and is skipped.
                        if (Convert.ToDateTime(oSqlReader["PeriodFromDate"]) > TranDate)
                        {
                            if (Convert.ToString(oSqlReader["IsLocked"]) == "No")
                            {
                                retPeriod = Convert.ToString(oSqlReader["PeriodDesc"]);
                                intPeriodFlag = true;
                            }
                        }
                    }
                }

                if (sqlReadConn.State == System.Data.ConnectionState.Open)
                {
                    sqlReadConn.Close();
                }

                sqlReadConn.Dispose();
                oSqlCmd.Dispose();
                oSqlReader.Close();
                return retPeriod.Trim();
            }
            catch (Exception ex)
            {
                string ss = ex.ToString();
                if (sqlReadConn.State == System.Data.ConnectionState.Open)
                {
                    sqlReadConn.Close();
                }

                sqlReadConn.Dispose();
                if (oSqlReader != null) oSqlReader.Close();
                oSqlCmd.Dispose();
                return "";
            }
        }

        /// <summary>
        /// Converts a period description into its PeriodNo. "Future Period" (after trimming) maps
        /// to 9999, matching GetPeriodNo(DateTime) and the check in IsPeriodLocked(int). No
        /// matching row, or any exception, gives 0, and the first matching row decides when there
        /// are several.
        /// </summary>
        public static int GetPeriodNo(string PeriodDesc)
        {
            //***************************************************************************
            //FUNCTION			:	GetPeriodNo()
            //DESCRIPTION		:	This function is used to get the PeriodNo for the
            //                      given Period Desc. 
            //PARAMETERS		:	(IN) PeriodDesc -> Period Desription                    
            //RETRUN VALUE		:	int
            //***************************************************************************
            string strSQL;
            int retPeriodNo = 0;
            SqlCommand oSqlCmd = null;
            SqlDataReader oSqlReader = null;
            SqlConnection sqlReadConn = null;

            if (PeriodDesc.Trim() == "Future Period")
                return 9999;

            try
            {
                strSQL = "SELECT PeriodNo ";
                strSQL += "FROM PeriodsDate Where PeriodDesc = @PeriodDesc ";

                sqlReadConn = new SqlConnection(RelateVariables.ConnectionString);
                oSqlCmd = new SqlCommand(strSQL, sqlReadConn);

                oSqlCmd.Parameters.Add(new SqlParameter("@PeriodDesc", System.Data.SqlDbType.VarChar));
                oSqlCmd.Parameters["@PeriodDesc"].Value = PeriodDesc;

                if (sqlReadConn.State == System.Data.ConnectionState.Closed)
                {
                    sqlReadConn.Open();
                }

                oSqlReader = oSqlCmd.ExecuteReader();

                if (oSqlReader.Read())
                {
                    retPeriodNo = Convert.ToInt32(oSqlReader["PeriodNo"]);
                }

                if (sqlReadConn.State == System.Data.ConnectionState.Open)
                {
                    sqlReadConn.Close();
                }
                sqlReadConn.Dispose();
                oSqlCmd.Dispose();
                oSqlReader.Close();
                return retPeriodNo;
            }
            catch (Exception ex)
            {
                string ss = ex.ToString();
                if (sqlReadConn.State == System.Data.ConnectionState.Open)
                {
                    sqlReadConn.Close();
                }
                sqlReadConn.Dispose();
                if (oSqlReader != null) oSqlReader.Close();
                oSqlCmd.Dispose();
                return 0;
            }
        }

        /// <summary>
        /// Gives the PeriodNo whose inclusive date range holds the transaction date. Dates after
        /// the practice year end return 9999, the same number GetPeriodNo(string) gives for "Future
        /// Period". Unlike GetPeriod, lock status is ignored here. A date outside every period, or
        /// a failed query, returns 0.
        /// </summary>
        public static int GetPeriodNo(DateTime TransactionDate)
        {
            //***************************************************************************
            //FUNCTION			:   GetPeriodNo()
            //DESCRIPTION		:   This function is used to get the PeriodNo for the
            //                      given Date. 
            //PARAMETERS		:	(IN) TransactionDate -> DateTime                    
            //RETRUN VALUE		:	int
            //***************************************************************************
            string strSQL;
            int retPeriodNo = 0;
            SqlCommand oSqlCmd = null;
            SqlDataReader oSqlReader = null;
            SqlConnection sqlReadConn = null;

            if (TransactionDate > RelateSettings.PracticeYearEnd)
                return 9999;

            try
            {
                strSQL = "SELECT PeriodNo FROM PeriodsDate ";
                strSQL += "Where PeriodFromDate <= @PeriodDate ";
                strSQL += " AND PeriodToDate >= @PeriodDate ";

                sqlReadConn = new SqlConnection(RelateVariables.ConnectionString);
                oSqlCmd = new SqlCommand(strSQL, sqlReadConn);

                oSqlCmd.Parameters.Add(new SqlParameter("@PeriodDate", System.Data.SqlDbType.DateTime));
                oSqlCmd.Parameters["@PeriodDate"].Value = TransactionDate;

                if (sqlReadConn.State == System.Data.ConnectionState.Closed)
                {
                    sqlReadConn.Open();
                }

                oSqlReader = oSqlCmd.ExecuteReader();

                if (oSqlReader.Read())
                {
                    retPeriodNo = Convert.ToInt32(oSqlReader["PeriodNo"]);
                }

                if (sqlReadConn.State == System.Data.ConnectionState.Open)
                {
                    sqlReadConn.Close();
                }
                sqlReadConn.Dispose();
                oSqlCmd.Dispose();
                oSqlReader.Close();
                return retPeriodNo;
            }
            catch (Exception ex)
            {
                string ss = ex.ToString();
                if (sqlReadConn.State == System.Data.ConnectionState.Open)
                {
                    sqlReadConn.Close();
                }
                sqlReadConn.Dispose();
                if (oSqlReader != null) oSqlReader.Close();
                oSqlCmd.Dispose();
                return 0;
            }
        }
      
        /// <summary>
        /// Checks that at least one PeriodsDate row exists whose YearFlag is not 'L'. The flag
        /// starts true and is cleared only when the count is read as zero or less, so an exception
        /// leaves it true.
        /// </summary>
        public static bool isPracticeYearDateFound()
        {
            bool intFlag = true;

            string strSQL = "SELECT Count(ID) As Cnt FROM PeriodsDate WHERE ";
            strSQL += "YearFlag <> 'L' ";

            SqlCommand oSqlCmd = null;
            SqlDataReader oSqlReader = null;
            SqlConnection sqlReadConn = null;

            try
            {
                sqlReadConn = new SqlConnection(RelateVariables.ConnectionString);
                oSqlCmd = new SqlCommand(strSQL, sqlReadConn);

                if (sqlReadConn.State == System.Data.ConnectionState.Closed)
                {
                    sqlReadConn.Open();
                }

                oSqlReader = oSqlCmd.ExecuteReader();

                if (oSqlReader.Read())
                {
                    if (Convert.ToInt32(oSqlReader["Cnt"]) <= 0)
                    {
                        intFlag = false;
                    }
                }

                if (sqlReadConn.State == System.Data.ConnectionState.Open)
                {
                    sqlReadConn.Close();
                }

                sqlReadConn.Dispose();
                oSqlCmd.Dispose();
                oSqlReader.Close();
            }
            catch (Exception ex)
            {
                // Errors are not reported, and the method then returns the initial true.
                string ss = ex.ToString();
            }

            return intFlag;
        }
    
        /// <summary>
        /// Takes a database-wide lock for the current staff member through VelroZo.UserLock, with
        /// lock code "DL" and the staff ID as both UserID and LockUNO. When LockTotalDatabase
        /// returns false, its ErrorMsg is shown and false is returned. An exception is shown as
        /// well and also gives false. ReleaseGlobalLock sets the same four values when releasing.
        /// </summary>
        public static bool SetGlobalLock()
        {
            try
            {
                //VelroZo -> UserLock
                VelroZo.UserLock theLock = new VelroZo.UserLock();
                theLock.Connection = RelateVariables.Conn;
                theLock.UserID = RelateVariables.StaffID;
                theLock.LockCode = "DL";
                theLock.LockUNO = RelateVariables.StaffID;
                bool boolDataLock = theLock.LockTotalDatabase();
                if (!boolDataLock)
                    RelateMessage.MsgInformation(theLock.ErrorMsg);
                return boolDataLock;
            }
            catch (Exception ex)
            {
                RelateMessage.MsgInformation(ex.ToString());
                return false;
            }
    
        }

        /// <summary>
        /// Releases the lock taken by SetGlobalLock, using the same connection, user, code and
        /// LockUNO values, and returns whatever Releaselock reports. Unlike SetGlobalLock, a false
        /// result shows no message; only an exception does.
        /// </summary>
        public static bool ReleaseGlobalLock()
        {
            try
            {
                //VelroZo -> UserLock
                VelroZo.UserLock theLock = new VelroZo.UserLock();
                theLock.Connection = RelateVariables.Conn;
                theLock.UserID = RelateVariables.StaffID;
                theLock.LockCode = "DL";
                theLock.LockUNO = RelateVariables.StaffID;
                return theLock.Releaselock();
            }
            catch (Exception ex)
            {
                RelateMessage.MsgInformation(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Looks up the client code for a client's display name. The subquery finds the Name row's
        /// ID, and the outer query returns the first Client row for it with a non-empty Code. A
        /// null name is sent as an empty string. If more than one Name row carries the name, SQL
        /// Server rejects the single-value subquery with an error. The empty catch then gives an
        /// empty result, the same as no match.
        /// </summary>
        public static string GetClientCode(string strClient)
        {
            string retStr = "";

            //REL-902! --> Client.Code <> '' 
            string strSQL = "SELECT Code FROM Client WHERE Code <> '' and NameID = (Select ID From Name Where Name = @ClientName)" ;

            SqlConnection conClient = new SqlConnection(RelateVariables.ConnectionString);

            try {
                if (conClient.State == System.Data.ConnectionState.Open) conClient.Close() ;
                conClient.Open() ;
                SqlCommand cmdClient = new SqlCommand(strSQL, conClient ) ;
                cmdClient.Parameters.AddWithValue("@ClientName", strClient ?? "") ;
                SqlDataReader readClient = cmdClient.ExecuteReader() ;

                if (readClient.Read()) retStr = readClient["Code"].ToString() ;

                readClient.Close() ;
                conClient.Close() ;
                conClient.Dispose() ;
                cmdClient.Dispose() ;
            } 
            catch 
            {
                conClient.Close() ;
                conClient.Dispose() ;
            }

            return retStr.Trim() ;
        }

        /// <summary>
        /// Pre-selects the only job in a job lookup combo when the form is not in "View" mode. It
        /// acts only when the data source has exactly one row and the combo text is empty, so an
        /// existing entry is never replaced. With zero or several rows the combo is left as it is.
        /// </summary>
        public static void SetSingleJobToDefault(RelateLookUpCombo cmbJob,string strMode)
        {
            if (strMode != "View")
            {
                if (cmbJob.Properties.GetDataSourceRowCount() == 1 && cmbJob.Text.Length == 0)
                {
                    cmbJob.ItemIndex = 0;
                }
            }
        }

        public static string ValidateEMailAddresses(string strRecipientNames)
        {
            //Check for Valid E-Mail Address(es) for each recipient
            string strRetVal = "";
            string strName = "";

            try
            {
                if (strRecipientNames.Trim() != "")
                {
                    VelroZo.Address theToAddress = new VelroZo.Address();
                    theToAddress.Connection = RelateVariables.Conn;

                    foreach (string strEntry in strRecipientNames.Split(',', ';'))
                    {
                        if (strEntry.Trim().Length > 0)
                        {
                            strName = theToAddress.ValidateEMailAddress(strEntry.Trim());

                            strRetVal = strRetVal + strName + ",";
                        }
                    }

                    // Drops the trailing comma. When every entry was blank the string is empty,
                    // Substring throws, and the empty catch returns "". If the validator throws
                    // part-way, the entries gathered so far are returned with their trailing comma
                    // still in place.
                    strRetVal = strRetVal.Substring(0, (strRetVal.Length - 1));
                }

            }
            catch
            {
            }

            return strRetVal.Trim();
        }

        public static string RemoveSelfEMailAddresses(string strSelfEMailAddresses, string strRecipientNames)
        {
            string strRetVal = "";
            string strName = "";
            int intPos = 0;

            intPos = strSelfEMailAddresses.IndexOf("     (");
            if (intPos > -1)
                strSelfEMailAddresses = strSelfEMailAddresses.Substring(0, intPos);

            strSelfEMailAddresses = strSelfEMailAddresses.Trim();

            if (strSelfEMailAddresses.Length == 0)
                return strRecipientNames;

            try
            {
                if (strRecipientNames.Trim() != "")
                {
                    foreach (string strEntry in strRecipientNames.Split(',', ';'))
                    {
                        strName = strEntry.Trim();
                        intPos = strEntry.IndexOf(strSelfEMailAddresses);

                        if (intPos < 0)
                            strRetVal = strRetVal + strName + ",";
                    }

                    // When every entry was removed or blank the string is empty, Substring throws,
                    // and the empty catch returns "".
                    strRetVal = strRetVal.Substring(0, (strRetVal.Length - 1));
                }

            }
            catch { }

            return strRetVal.Trim();
        }

        /// <summary>
        /// Turns a comma-separated list of recipient display names into a comma-separated list of
        /// staff IDs through VelroZo.Communication.GetStaffID. Only commas split this list, unlike
        /// the e-mail helpers above, which also accept semicolons. Each name loses any "     ("
        /// suffix before the lookup. The result is all or nothing: if any name resolves to 0, "" is
        /// returned at once, so "Ann     (Sales),Unknown" yields "" even when Ann has an ID.
        /// </summary>
        public static string GetInternalStaffIDs(string strRecipientNames)
        {
            //gets the Internal Staff ID(s) for the given recipients (in string format seperated by comma)
            string strRetVal = "";

            string strName = "";
            int intStaffID = 0;

            int intPos = 0;

            string[] strNames = null;

            try
            {
                if (strRecipientNames.Trim() != "")
                {
                    VelroZo.Communication theComm = new VelroZo.Communication();
                    theComm.Connection = RelateVariables.Conn;

                    strNames = strRecipientNames.Split (',') ;

                    foreach (string s in strNames)
                    {
                        if (s.Trim().Length > 0)
                        {
                            strName = s;
                            intPos = strName.IndexOf("     (");

                            if (intPos > -1)
                                strName = strName.Substring(0 , intPos);

                            intStaffID = theComm.GetStaffID(strName.Trim());
                            
                            if (intStaffID == 0)
                                return "" ;

                            strRetVal = strRetVal + intStaffID.ToString() + ",";
                        }
                    }

                    // Removes the trailing comma; input made only of blank entries makes this
                    // throw, and the catch returns "".
                    strRetVal = strRetVal.Substring(0 , (strRetVal.Length -1 ));
                }

            }
            catch
            {
                strRetVal = "";
            }

            return strRetVal.Trim();
        }

        public static string GetWebFromEMail(string strEMailAddress)
        {
            //strEMailAddress format should be <name>@<web>
            string strRetVal = "";
            int intPos = 0;

            try
            {
                strEMailAddress = strEMailAddress.Trim();

                if (strEMailAddress != "")
                {
                    intPos = strEMailAddress.IndexOf(","); //if more than one email Address
                    if (intPos > -1)
                        strEMailAddress = strEMailAddress.Substring(0, intPos);

                    intPos = strEMailAddress.IndexOf("@");
                    if (intPos > -1)
                        strRetVal = "www." + strEMailAddress.Substring(intPos + 1);
                     
                }
            }
            catch
            {
            }

            return strRetVal.Trim();
        }

        /// <summary>
        /// Reads a whole text file, ends each line with "\n" and trims the final string. Leading
        /// and trailing blank lines and spaces therefore disappear, while inner line breaks become
        /// "\n". A file that cannot be opened gives "", and an error part-way returns the text read
        /// so far.
        /// </summary>
        public static string ReadTextFile(string strFileName)
        {
            string strRetVal = "";

            try
            {
                TextReader Reader = new StreamReader(File.OpenRead(strFileName));

                while (Reader.Peek() > -1)
                {
                    strRetVal = strRetVal + Reader.ReadLine() + "\n";
                }
                Reader.Close();
            }
            catch { }

            return strRetVal.Trim();
        }

        /// <summary>
        /// Reads a file and joins its lines with no separator, so line breaks vanish: "&lt;a&gt;"
        /// then "  &lt;b/&gt;" then "&lt;/a&gt;" comes back as "&lt;a&gt;  &lt;b/&gt;&lt;/a&gt;". A
        /// file that cannot be opened gives "", and an error part-way returns what was read so far.
        /// </summary>
        public static string ReadXMLFile(string strXMLFileName)
        {
            string strRetVal = "";

            try
            {
                StreamReader stx = new StreamReader(File.OpenRead(strXMLFileName));
                stx.BaseStream.Seek(0, SeekOrigin.Begin);
                while (stx.Peek() > -1)
                {
                    strRetVal = strRetVal + stx.ReadLine();
                }
                stx.DiscardBufferedData();
                stx.Close();
            }
            catch
            {
            }

            return strRetVal.Trim();
        }

        /// <summary>
        /// Writes the given text to a file, replacing any existing file of that name because
        /// FileMode.Create truncates it. WriteLine adds a line break after the text. All errors,
        /// such as a missing folder, are ignored, so the caller cannot tell whether the file was
        /// written.
        /// </summary>
        public static void CreateXMLFile(string strXMLFileName, string strFileContains)
        {
            try
            {
                FileStream Fs = new FileStream(strXMLFileName, System.IO.FileMode.Create, System.IO.FileAccess.Write);
                StreamWriter swr = new StreamWriter(Fs);

                swr.BaseStream.Seek(0, SeekOrigin.Begin);
                swr.WriteLine(strFileContains);
                swr.Flush();
                Fs.Close();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Tests whether a folder can be written by creating a file in it, named with a number from
        /// RandomNumber.Next() plus ".tst", and then removing it with DeleteTempFile. An empty
        /// name, a missing folder, a stream that reports it cannot write, or any exception gives
        /// false. boolShowMsg controls whether the user is told, with one message for an undefined
        /// location and another for every other failure.
        /// </summary>
        public static bool IsFolderWritable(string strFolderName, bool boolShowMsg)
        {
            if (strFolderName.ToString().Length > 0)
            {
                if (System.IO.Directory.Exists(strFolderName))
                {
                    try
                    {

                        Int32 RandomFileNo = RandomNumber.Next();

                        string TempFile = strFolderName + "\\" + RandomFileNo.ToString() + ".tst";
                        FileStream oTemp = new FileStream(TempFile, System.IO.FileMode.Create, System.IO.FileAccess.Write);
                        if (oTemp.CanWrite)
                        {
                            oTemp.Close();
                            DeleteTempFile(TempFile);
                            return true;
                        }
                        else
                        {
                            oTemp.Close();
                            DeleteTempFile(TempFile);

                            if (boolShowMsg == true)
                                RelateMessage.MsgInformation("Cannot access E-Mail Storage Location");

                            return false;
                        }
                    }
                    catch
                    {
                        if (boolShowMsg == true)
                            RelateMessage.MsgInformation("Cannot access E-Mail Storage Location");

                        return false;
                    }

                }
                else
                {
                    if (boolShowMsg == true)
                        RelateMessage.MsgInformation("Cannot access E-Mail Storage Location");

                    return false;
                }
            }
            else
            {
                if (boolShowMsg == true)
                    RelateMessage.MsgInformation("No E-Mail Storage Location has been defined");

                return false;
            }


        }

        /// <summary>
        /// Appends an SMS XML string to a per-communication file in an SMSXML folder under the
        /// user's local application data folder. The folder is created on first use. Failures to
        /// create it or to write to the file are shown and return false. The file is named after
        /// the communication ID, so intCommID 42 writes to SMSXML\42.XML.
        /// </summary>
        public static bool WriteSMSXML(string strXML, int intCommID)
        {
            //*****************************************************************************
            // Function     : WriteSMSXML
            // DESCRIPTION  : Write the XML String to SMSXML directory
            // PARAMETERS   : ((IN) strXML -> XML String , (IN) intCommID -> Comm ID
            // RETURN VALUE  :  Boolean
            //*****************************************************************************
            string strToXMLFileName;
            string strSMSXMLDirectory = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

            // An empty folder path skips straight to the "Could not find SMS Temporary Directory"
            // message and returns false.
            if (strSMSXMLDirectory.ToString().Length > 0)
            {
                strSMSXMLDirectory = strSMSXMLDirectory + "\\" + "SMSXML";

                //................check whether SMSXML subdirectory exists, if not then create it

                if (!Directory.Exists(strSMSXMLDirectory))
                {
                    try
                    {
                        Directory.CreateDirectory(strSMSXMLDirectory);
                    }
                    catch (Exception ex)
                    {
                        RelateMessage.ShowException("Create SMS Temporary Directory",ex.ToString());
                        return false;
                    }
                }

                strToXMLFileName = strSMSXMLDirectory + "\\" + intCommID.ToString() + ".XML";

                
                try
                {
                    // OpenOrCreate together with the seek to the end means an existing file is
                    // extended rather than replaced. Calling twice for the same ID leaves both XML
                    // strings in the file, each followed by a line break.
                    FileStream Fs = new FileStream(strToXMLFileName, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write);
                    StreamWriter swr = new StreamWriter(Fs);
                    swr.BaseStream.Seek(0, SeekOrigin.End);
                    swr.WriteLine(strXML);
                    swr.Flush();
                    swr.Close();
                    Fs.Close();

                    return true;
                }
                catch (Exception ex)
                {
                    RelateMessage.ShowException("Write to SMS XML file",ex.ToString());
                    return false;
                }

            }
            else
            {
                RelateMessage.MsgInformation("Could not find SMS Temporary Directory");
                return false;
            }
        }

        /// <summary>
        /// Gives a file's size as a whole number of kilobytes followed by " KB". The byte count is
        /// divided by 1024 with integer division and 1 is added: 0 bytes gives "1 KB", 500 bytes "1
        /// KB", 1024 bytes "2 KB" and 2047 bytes "2 KB". A missing file makes Length throw, which
        /// the empty catch turns into "0 KB".
        /// </summary>
        public static string GetFileSize(string strFileName)
        {
            long intRetVal = 0;
            
            // The FileInfo is created outside the try, so a path that FileInfo rejects, such as an
            // empty string, throws to the caller instead of giving "0 KB".
            System.IO.FileInfo objFile = new System.IO.FileInfo(@strFileName);
            
            try
            {
                intRetVal = objFile.Length;  
                intRetVal = (intRetVal/1024)+1;  
            }
            catch
            {}

            return intRetVal.ToString() + " KB";
        }

    }
}
