/*
 * Keeps record locks in the UserLock table. Each row's LockItem is LockCode.Trim() + ":" +
 * LockUNO, stored with the user ID, the user name and a machine string of the form
 * machine\account. Insertlock refuses while any row whose item starts with DL exists; otherwise it
 * inserts a row, and if the insert throws it still succeeds when the same user and machine already
 * hold that item. On refusal the holder's name and machine go into UserName, MachineName and
 * ErrorMsg. The IsWIP methods read WIP rows on their own connection and probe each related lock by
 * taking it and releasing it again, while other methods list, delete or clear locks and keep
 * per-machine version rows in ApplicationVersion. Connection must be set before any database call;
 * methods close it if open and then reopen it themselves, and only the constructor resets ErrorMsg
 * to empty.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace VelroZo
{
    /// <summary>
    /// Holds one lock request: who (UserID, UserName), what (LockCode, LockUNO) and the outcome
    /// text (ErrorMsg), reused across calls, so each call reads whatever state earlier calls left
    /// behind.
    /// </summary>
    public class UserLock
    {
        /// <summary>
        /// Used as a SQL Int parameter in some queries, a VarChar parameter in others, and as text
        /// in the "LS:" login item.
        /// </summary>
        private long lngUserID;
        private string strUserName;
        private string strLockCode;
        /// <summary>
        /// Appended after the colon in the lock item, so LockCode "CL" with LockUNO 42 gives
        /// "CL:42".
        /// </summary>
        private long lngLockUNO;
        private SqlConnection sqlConn;
        /// <summary>
        /// Overwritten by failures and lock refusals, appended to by the IsWIP methods, and never
        /// emptied by a successful call.
        /// </summary>
        private string strErrMsg;
        /// <summary>
        /// Holds this machine's string after GetMachineName, but IsLockedDatabase,
        /// LockTotalDatabase and GetLockedUserStatus replace it with the machine of the user
        /// holding a lock.
        /// </summary>
        private string strMachineName;

        /// <summary>
        /// Starts as 1 January year 1. SQL Server datetime cannot store that value, so callers must
        /// set LastAccessedOn before writing version rows.
        /// </summary>
        private DateTime dtLastAccessedOn;
        private Int32 intLastAccessedBy;
        private string strVersion;
        private string strVersion2;
        private string strVersion3;
        /// <summary>
        /// Builds an empty request. Connection stays null until the caller assigns one, so every
        /// database method needs it set first.
        /// </summary>
        public UserLock()
        {
            Initialize();
        }

        private void Initialize()
        {
            UserID = 0;
            UserName = "";
            LockCode = "";
            LockUNO = 0;
            ErrorMsg = "";
            Connection = null;

            strVersion = "";
            strVersion2 = "";
            strVersion3 = "";
            dtLastAccessedOn = new DateTime(1, 1, 1);
            intLastAccessedBy = 0;
        }

        /// <summary>
        /// Fills UserName from the Staff row whose ID equals UserID. If there is no row, UserName
        /// keeps its current value; if several rows match, the last one read wins. Failures only
        /// set ErrorMsg.
        /// </summary>
        private void GetUserName()
        {
            string strQuery;
            SqlDataReader sqlREd = null;
            SqlCommand sqlCmd = null;

            try
            {
                // Closes in any state other than Closed, not just Open, because Open throws unless
                // the connection is fully closed.
                if (this.Connection.State != ConnectionState.Closed) { this.Connection.Close(); }
                strQuery = "Select Name From Staff Where ID = @ID";
                sqlCmd = new SqlCommand(strQuery, sqlConn);
                sqlCmd.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                sqlCmd.Parameters["@ID"].Value = UserID;
                sqlCmd.Connection.Open();

                sqlREd = sqlCmd.ExecuteReader();

                while (sqlREd.Read()) { UserName = Convert.ToString(sqlREd["Name"]); }

                sqlREd.Close();
                sqlCmd.Dispose();
                this.Connection.Close();
            }
            catch (Exception ex) { ErrorMsg = ex.ToString(); if (sqlREd != null) sqlREd.Close(); sqlCmd.Dispose(); this.Connection.Close(); }
        }

        /// <summary>
        /// Returns Environment.MachineName and Environment.UserName joined by a backslash, for
        /// example "PC01\jsmith". This string is the MachineName stored in lock rows, so one
        /// machine with two accounts yields two different values. Any exception gives an empty
        /// string.
        /// </summary>
        public string GetMachineName()
        {
            try
            {
                string hostName = System.Net.Dns.GetHostName();
                string userName = System.Environment.MachineName + "\\" + System.Environment.UserName;
                return userName.ToString();
            }
            catch { return ""; }

        }

        /// <summary>
        /// Maps an exact, case-sensitive lock code to display text by checking every code in turn.
        /// An unknown code, or a code carrying extra characters such as "TS1224", returns an empty
        /// string.
        /// </summary>
        private string GetLockDescription(string strLockCode)
        {
            string strLockDesc = "";

            if (strLockCode == "CL") { strLockDesc = "Edit Client"; }
            if (strLockCode == "TS") { strLockDesc = "Edit Time sheet"; }
            if (strLockCode == "BI") { strLockDesc = "Edit Bill"; }
            if (strLockCode == "PI") { strLockDesc = "Edit Purchase Invoice"; }
            if (strLockCode == "RI") { strLockDesc = "Edit Recurring Purchase Invoice"; }             
            if (strLockCode == "OC") { strLockDesc = "Edit Client Other Information"; }
            if (strLockCode == "WS") { strLockDesc = "Edit Job Plan"; }
            if (strLockCode == "AC") { strLockDesc = "Edit Accrual"; }
            if (strLockCode == "RA") { strLockDesc = "Edit Recurring Accrual"; }             
            if (strLockCode == "WO") { strLockDesc = "Write-Off"; }
            if (strLockCode == "PA") { strLockDesc = "Purchase Allocation"; }            
            if (strLockCode == "SA") { strLockDesc = "Supplier Allocation Record"; }
            if (strLockCode == "CA") { strLockDesc = "Client Allocation Record"; }
            if (strLockCode == "DL") { strLockDesc = "Total Database Lock"; }
            if (strLockCode == "SP") { strLockDesc = "Edit Supplier"; }
            if (strLockCode == "OL") { strLockDesc = "Edit OutLay/Expense"; }
            if (strLockCode == "BC") { strLockDesc = "Edit Bill Credit Note"; }
            if (strLockCode == "PC") { strLockDesc = "Edit Purchase Credit Note"; }
            if (strLockCode == "RY") { strLockDesc = "Edit Recurring Payment"; }
            if (strLockCode == "OU") { strLockDesc = "Edit Staff Other Information"; }
            if (strLockCode == "JB") { strLockDesc = "Edit Job"; }
            if (strLockCode == "PR") { strLockDesc = "Edit Prepayment"; }
            if (strLockCode == "RP") { strLockDesc = "Edit Recurring Prepayment"; }
            if (strLockCode == "RJ") { strLockDesc = "Edit Recurring Journal"; }
            if (strLockCode == "ST") { strLockDesc = "Edit Staff"; }
            if (strLockCode == "WJ") { strLockDesc = "Edit WIP Journal"; }
            if (strLockCode == "RC") { strLockDesc = "Edit Receipt"; }
            if (strLockCode == "PM") { strLockDesc = "Edit Payment"; }
            if (strLockCode == "PJ") { strLockDesc = "Edit Purchase Journal"; }
            if (strLockCode == "OS") { strLockDesc = "Edit Supplier Other Information"; }
            if (strLockCode == "ME") { strLockDesc = "Edit Nominal Journal"; }
            if (strLockCode == "RM") { strLockDesc = "Edit Recurring Nominal Journal"; }
            if (strLockCode == "LS") { strLockDesc = "Logged on to Drive"; }
            if (strLockCode == "RB") { strLockDesc = "Edit Recurring Bill"; }

            return strLockDesc;
        }

        /// <summary>
        /// Takes the text before the first colon of a lock item and describes it. "CL:17" gives
        /// "CL", which becomes "Edit Client".
        /// </summary>
        private string GetActivityDesc(string strLockItem)
        {
            string strRetValue = strLockItem;
            int intPosition = 0;

            // With no colon, IndexOf returns -1 and Substring throws. FetchGridData catches that
            // and shows an empty description.
            intPosition = strLockItem.IndexOf(":", 0);

            strRetValue = strLockItem.Substring(0, intPosition);

            return GetLockDescription(strRetValue);
        }

        /// <summary>
        /// Returns every lock row with its LockItem, UserName and MachineName, plus a description
        /// derived from LockItem. LockType and UserID are read but not placed in the table.
        /// </summary>
        public DataTable FetchGridData()
        {
            DataTable dtbl = new DataTable();
            SqlDataReader sqlREd = null;
            SqlCommand sqlCmd = null;

            string strSQL = "Select LockItem, LockType, UserID, UserName, MachineName FROM UserLock";

            try
            {
                if (this.Connection.State == ConnectionState.Open) { this.Connection.Close(); }

                this.Connection.Open();
                sqlCmd = new SqlCommand(strSQL, this.Connection);
                sqlREd = sqlCmd.ExecuteReader();

                dtbl.Columns.Add("LockItem", Type.GetType("System.String"));
                dtbl.Columns.Add("UserName", Type.GetType("System.String"));
                dtbl.Columns.Add("MachineName", Type.GetType("System.String"));
                dtbl.Columns.Add("ActivityDesc", Type.GetType("System.String"));

                while (sqlREd.Read())
                {                    
                    string strActivityDesc;
                    // A malformed item only blanks that row's description instead of ending the
                    // whole listing.
                    try { strActivityDesc = GetActivityDesc(sqlREd["LockItem"].ToString()); }
                    catch { strActivityDesc =""; }
                    dtbl.Rows.Add(sqlREd["LockItem"].ToString(),
                                  sqlREd["UserName"].ToString(),
                                  sqlREd["MachineName"].ToString(),
                                  strActivityDesc);
                }
                sqlREd.Close();
                sqlCmd.Dispose();

            }

            catch (Exception exc) { strErrMsg = exc.ToString(); }

            return dtbl;
        }

        /// <summary>
        /// Grants the whole-database lock only when no other lock row exists. The item used is
        /// whatever LockCode and LockUNO already hold, because it ends in Insertlock.
        /// </summary>
        public bool LockTotalDatabase()
        {
            string strQuery;
            SqlCommand sqlCmd = null;

            try
            {
                // Login rows have the form "LS:<UserID>", so UserID 7 skips only "LS:7". Another
                // user's login row, or any other lock including one of this user's own, blocks the
                // request.
                strQuery = "SELECT UserName, MachineName FROM UserLock WHERE LockItem <> @LockItem";
                if (this.Connection.State == ConnectionState.Open) { this.Connection.Close(); }

                sqlCmd = new SqlCommand(strQuery, sqlConn);
                sqlCmd.Parameters.Add(new SqlParameter("@LockItem", SqlDbType.Char));
                sqlCmd.Parameters["@LockItem"].Value = "LS:" + UserID;
                sqlCmd.Connection.Open();

                SqlDataReader sqlReader = sqlCmd.ExecuteReader();
                if (sqlReader.Read())
                {
                    // UserName and MachineName now describe the blocking row's user, not the
                    // caller.
                    UserName = sqlReader["UserName"].ToString();
                    strMachineName = sqlReader["MachineName"].ToString();
                    ErrorMsg = "There is more than one user logged into the database.\n\n";
                    ErrorMsg += "Please ensure all other users have exited the application before continuing";
                    sqlReader.Close();
                    sqlCmd.Dispose();
                    this.Connection.Close();
                    return false;
                }
                else
                {
                    sqlReader.Close();
                    sqlCmd.Dispose();
                    this.Connection.Close();
                    // Insertlock again refuses if a DL row already exists, and it re-reads
                    // UserName from Staff before inserting.
                    return Insertlock();
                }
            }
            catch (Exception exc)
            {
                ErrorMsg = exc.ToString();
                sqlCmd.Dispose();
                // An exception returns false, with the exception text in ErrorMsg.
                return false;
            }
        }

        /// <summary>
        /// Reports whether any item starting with "DL" exists, for any user, including the caller.
        /// When one is found, the first holder's name and machine are copied into UserName and
        /// MachineName and described in ErrorMsg.
        /// </summary>
        private bool IsLockedDatabase()
        {
            bool blnRetValue = false;
            string strQuery;
            SqlCommand sqlCmd = null;

            try
            {
                strQuery = "SELECT UserName, MachineName FROM UserLock WHERE LockItem LIKE 'DL' + '%'";
                if (this.Connection.State == ConnectionState.Open) { this.Connection.Close(); }

                sqlCmd = new SqlCommand(strQuery, sqlConn);
                sqlCmd.Connection.Open();

                SqlDataReader sqlReader = sqlCmd.ExecuteReader();
                if (sqlReader.Read())
                {
                    UserName = sqlReader["UserName"].ToString();
                    strMachineName = sqlReader["MachineName"].ToString();
                    ErrorMsg = "Total Database has been Locked by User : " + UserName + " from Machine : " + MachineName ;
                    blnRetValue = true;
                }

                sqlReader.Close();
                sqlCmd.Dispose(); ;
                this.Connection.Close();
                return blnRetValue;
            }
            catch (Exception exc)
            {
                ErrorMsg = exc.ToString();
                sqlCmd.Dispose();
                // An error counts as locked, so Insertlock refuses rather than proceeding without
                // the check.
                return true;
            }
        }

        /// <summary>
        /// Takes the lock for LockCode:LockUNO. Returns true when the row was inserted or this user
        /// on this machine already holds it. Returns false when the database is locked or someone
        /// else holds the item.
        /// </summary>
        public bool Insertlock() 
        {
            string strQuery;
            SqlCommand sqlCmd = null;

            // When this fails, UserName and MachineName already hold the DL holder's details and
            // ErrorMsg describes them.
            if (IsLockedDatabase()) { return false; }

            // Refreshed here because earlier refusals may have left another user's name and
            // machine in these fields.
            strMachineName = GetMachineName();
            GetUserName();
            try
            {
                strQuery = "INSERT INTO UserLock (LockItem, LockType, UserID, UserName, MachineName) ";
                strQuery = strQuery + "Values (@LockItem, @LockType, @UserID, @UserName, @MachineName) ";

                if (this.Connection.State == ConnectionState.Open) { this.Connection.Close(); }

                sqlCmd = new SqlCommand(strQuery, sqlConn);
                sqlCmd.Parameters.Add(new SqlParameter("@LockItem", SqlDbType.VarChar));
                // Trim applies only to LockCode, so " CL " with LockUNO 42 is stored as "CL:42".
                // The same expression builds the item in the check, status and release methods, so
                // they must stay in step.
                sqlCmd.Parameters["@LockItem"].Value = LockCode.Trim() + ":" + LockUNO.ToString();
                sqlCmd.Parameters.Add(new SqlParameter("@LockType", SqlDbType.VarChar));
                sqlCmd.Parameters["@LockType"].Value = "R";
                sqlCmd.Parameters.Add(new SqlParameter("@UserID", SqlDbType.VarChar));
                sqlCmd.Parameters["@UserId"].Value = UserID;
                sqlCmd.Parameters.Add(new SqlParameter("@UserName", SqlDbType.VarChar));
                sqlCmd.Parameters["@UserName"].Value = UserName;
                sqlCmd.Parameters.Add(new SqlParameter("@MachineName", SqlDbType.VarChar));
                sqlCmd.Parameters["@MachineName"].Value = strMachineName;
                sqlCmd.Connection.Open();
                sqlCmd.ExecuteNonQuery();
                sqlCmd.Dispose();

                this.Connection.Close();
                return true;
            }

            catch
            {

                // Any insert failure lands here. A matching row for the same user, item and
                // machine makes the request succeed, though GetLockedUserStatus still rewrites
                // ErrorMsg and MachineName. Otherwise the holder's details are recorded and false
                // is returned.
                if (CheckIfItemAlreadyLockedBySameUser(strMachineName))
                {
                    GetLockedUserStatus();
                    sqlCmd.Dispose();

                    if (this.Connection.State == ConnectionState.Open) { this.Connection.Close(); }

                    return true;
                }

                GetLockedUserStatus();
                sqlCmd.Dispose();

                if ((this.Connection.State == ConnectionState.Open)) { this.Connection.Close(); }

                return false;
            }

        }

        /// <summary>
        /// Public form of the ownership check. It returns false while the database is DL-locked,
        /// and otherwise true only if this user on this machine already holds LockCode:LockUNO,
        /// filling ErrorMsg with the holder text in that case.
        /// </summary>
        public bool CheckIfItemAlreadyLockedBySameUser()
        {

            if (IsLockedDatabase()) { return false; }

            strMachineName = GetMachineName();

            if (CheckIfItemAlreadyLockedBySameUser(strMachineName))
            {
                GetLockedUserStatus();
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Adds an ApplicationVersion row for this machine from Version, Version2, Version3,
        /// LastAccessedOn and LastAccessedBy. Any failure returns false without setting ErrorMsg.
        /// </summary>
        public bool InsertApplicationVersion()
        {
            string strQuery;
            SqlCommand sqlCmd = null;

            strMachineName = GetMachineName();
            GetUserName();
            try
            {
                strQuery = "INSERT INTO ApplicationVersion (MachineName, Version, Version2,Version3,LastAccessedOn,LastAccessedBy) ";
                strQuery = strQuery + "Values (@MachineName, @Version, @Version2,@Version3,@LastAccessedOn,@LastAccessedBy) ";

                if (this.Connection.State == ConnectionState.Open) { this.Connection.Close(); }

                sqlCmd = new SqlCommand(strQuery, sqlConn);
                // A name whose trimmed length exceeds 40 is cut to its first 39 characters, so a
                // 45-character name is stored as 39 characters and a 40-character name is stored
                // unchanged.
                if (strMachineName.Trim().Length > 40) strMachineName = strMachineName.Substring(0,39);
                sqlCmd.Parameters.Add(new SqlParameter("@MachineName", SqlDbType.VarChar));
                sqlCmd.Parameters["@MachineName"].Value = strMachineName;
                sqlCmd.Parameters.Add(new SqlParameter("@Version", SqlDbType.VarChar));
                sqlCmd.Parameters["@Version"].Value = strVersion;
                sqlCmd.Parameters.Add(new SqlParameter("@Version2", SqlDbType.VarChar));
                sqlCmd.Parameters["@Version2"].Value = strVersion2;
                sqlCmd.Parameters.Add(new SqlParameter("@Version3", SqlDbType.VarChar));
                sqlCmd.Parameters["@Version3"].Value = strVersion3;
                sqlCmd.Parameters.Add(new SqlParameter("@LastAccessedOn", SqlDbType.DateTime));
                sqlCmd.Parameters["@LastAccessedOn"].Value = dtLastAccessedOn;
                sqlCmd.Parameters.Add(new SqlParameter("@LastAccessedBy", SqlDbType.Int));
                sqlCmd.Parameters["@LastAccessedBy"].Value = intLastAccessedBy;
                
                sqlCmd.Connection.Open();
                sqlCmd.ExecuteNonQuery();
                sqlCmd.Dispose();

                this.Connection.Close();
                return true;
            }

            catch
            {
                sqlCmd.Dispose();
                this.Connection.Close();
                return false;
            }

        }

        /// <summary>
        /// Rewrites Version3 and the last-access fields of every ApplicationVersion row carrying
        /// this machine's name. It returns true whenever the statement runs, even if no row
        /// matched.
        /// </summary>
        public bool UpdateApplicationVersion()
        {
            string strQuery;
            SqlCommand sqlCmd = null;

            strMachineName = GetMachineName();

            try
            {
                strQuery = "UPDATE ApplicationVersion SET Version3=@Version3,LastAccessedOn=@LastAccessedOn,LastAccessedBy=@LastAccessedBy where MachineName=@MachineName ";

                if (this.Connection.State == ConnectionState.Open) { this.Connection.Close(); }

                sqlCmd = new SqlCommand(strQuery, sqlConn);
                sqlCmd.Parameters.Add(new SqlParameter("@MachineName", SqlDbType.VarChar));
                sqlCmd.Parameters["@MachineName"].Value = strMachineName;
                sqlCmd.Parameters.Add(new SqlParameter("@Version3", SqlDbType.VarChar));
                sqlCmd.Parameters["@Version3"].Value = strVersion3;
                sqlCmd.Parameters.Add(new SqlParameter("@LastAccessedOn", SqlDbType.DateTime));
                sqlCmd.Parameters["@LastAccessedOn"].Value = dtLastAccessedOn;
                sqlCmd.Parameters.Add(new SqlParameter("@LastAccessedBy", SqlDbType.Int));
                sqlCmd.Parameters["@LastAccessedBy"].Value = intLastAccessedBy;
                sqlCmd.Connection.Open();
                sqlCmd.ExecuteNonQuery();
                sqlCmd.Dispose();

                this.Connection.Close();
                return true;
            }

            catch
            {
                sqlCmd.Dispose();
                this.Connection.Close();
                return false;
            }

        }

        /// <summary>
        /// True when at least one ApplicationVersion row has this machine's name.
        /// </summary>
        public bool IsExist()
        {
            string strQuery = "";
            SqlCommand sqlCmd = null;
            SqlDataReader sqlREd = null;
            bool blnRetValue = false;

            strMachineName = GetMachineName();

            strQuery = "Select count(*) as CNT from ApplicationVersion where MachineName=@MachineName ";

            try
            {
                if (this.Connection.State == ConnectionState.Open) { this.Connection.Close(); }
                this.Connection.Open();

                sqlCmd = new SqlCommand(strQuery, sqlConn);
                sqlCmd.Parameters.Add(new SqlParameter("@MachineName", SqlDbType.VarChar));
                sqlCmd.Parameters["@MachineName"].Value = strMachineName;

                sqlREd = sqlCmd.ExecuteReader();
                if (sqlREd.Read())
                {
                    if (Convert.ToInt32(sqlREd["CNT"]) > 0) blnRetValue = true; else blnRetValue = false;
                }
                sqlCmd.Dispose();
                sqlREd.Close();
                return blnRetValue;
            }
            catch (SqlException)
            {
                if (sqlCmd != null) sqlCmd.Dispose();
                if (sqlREd != null) sqlREd.Close();
                return false;
            }
        }
        /// <summary>
        /// Counts lock rows whose item, user and machine all match the current request, and returns
        /// true for a count above zero. An error before the count is read yields false.
        /// </summary>
        private bool CheckIfItemAlreadyLockedBySameUser(string MachineName)
        {
            
            string strQuery;
            bool blnRetValue = false;
            SqlCommand sqlCmd = null;
            SqlDataReader sqlREd = null;

            try
            {
                strQuery = "SELECT Count(LockItem) As TotRec FROM UserLock ";
                strQuery = strQuery + "WHERE LockItem = @LockItem AND UserID = @UserID AND MachineName = @MachineName ";
                if (this.Connection.State == ConnectionState.Open)
                {
                    this.Connection.Close();
                }
                sqlCmd = new SqlCommand(strQuery, sqlConn);
                sqlCmd.Parameters.Add(new SqlParameter("@LockItem", SqlDbType.VarChar));
                sqlCmd.Parameters["@LockItem"].Value = LockCode.Trim() + ":" + LockUNO.ToString();
                sqlCmd.Parameters.Add(new SqlParameter("@UserID", SqlDbType.VarChar));
                sqlCmd.Parameters["@UserId"].Value = UserID;
                sqlCmd.Parameters.Add(new SqlParameter("@MachineName", SqlDbType.VarChar));
                sqlCmd.Parameters["@MachineName"].Value = MachineName;
                sqlCmd.Connection.Open();

                sqlREd = sqlCmd.ExecuteReader();

                if (sqlREd.Read())
                {
                    if (sqlREd["TotRec"] != DBNull.Value)
                    {
                        if (Convert.ToInt32(sqlREd["TotRec"]) > 0)
                        {
                            blnRetValue = true;
                        }
                    }
                }

                sqlREd.Close();
                sqlCmd.Dispose(); ;
                this.Connection.Close();
                return blnRetValue;
            }

            catch { if (sqlREd != null && !sqlREd.IsClosed) { sqlREd.Close(); } sqlCmd.Dispose(); return blnRetValue; }

        }

        /// <summary>
        /// Deletes only this user's row for LockCode:LockUNO on this machine, and returns true even
        /// when no row matched.
        /// </summary>
        public bool Releaselock()
        {
            string strQuery;
            SqlCommand sqlCmd = null;

            try
            {
                strQuery = "DELETE FROM USERLOCK WHERE MachineName = @MachineName AND UserID=@UserID AND ";
                strQuery = strQuery + "LockItem = @LockItem ";
                if (this.Connection.State != ConnectionState.Closed) { this.Connection.Close(); }

                sqlCmd = new SqlCommand(strQuery, sqlConn);
                sqlCmd.Parameters.Add(new SqlParameter("@UserID", SqlDbType.Int));
                sqlCmd.Parameters["@UserID"].Value = UserID;
                sqlCmd.Parameters.Add(new SqlParameter("@MachineName", SqlDbType.VarChar));
                // Taken fresh rather than from MachineName, so another holder's machine left there
                // by a refused lock cannot change which row is deleted.
                sqlCmd.Parameters["@MachineName"].Value = GetMachineName();
                sqlCmd.Parameters.Add(new SqlParameter("@LockItem", SqlDbType.VarChar));
                sqlCmd.Parameters["@LockItem"].Value = LockCode.Trim() + ":" + LockUNO.ToString();
                sqlCmd.Connection.Open();
                sqlCmd.ExecuteNonQuery();
                sqlCmd.Dispose();

                this.Connection.Close();

                return true;
            }

            catch (Exception exc) { sqlCmd.Dispose(); ErrorMsg = exc.ToString(); if (this.Connection.State == ConnectionState.Open) { this.Connection.Close(); } return false; }
        }

        /// <summary>
        /// Deletes a lock by the MachineName and LockItem values that FetchGridData exposes,
        /// whatever user holds it.
        /// </summary>
        public bool DeleteData(string strMachineName, string strLockItem)
        {
            string strQuery;
            SqlCommand sqlCmd = null;

            try
            {
                strQuery = "DELETE FROM USERLOCK WHERE MachineName = @MachineName AND LockItem = @LockItem ";
                if (this.Connection.State != ConnectionState.Closed) { this.Connection.Close(); }

                sqlCmd = new SqlCommand(strQuery, sqlConn);
                sqlCmd.Parameters.Add(new SqlParameter("@MachineName", SqlDbType.VarChar));
                sqlCmd.Parameters["@MachineName"].Value = strMachineName;
                sqlCmd.Parameters.Add(new SqlParameter("@LockItem", SqlDbType.VarChar));
                sqlCmd.Parameters["@LockItem"].Value = strLockItem;
                sqlCmd.Connection.Open();
                sqlCmd.ExecuteNonQuery();
                sqlCmd.Dispose();

                this.Connection.Close();
                return true;
            }

            catch (Exception exc) { sqlCmd.Dispose(); ErrorMsg = exc.ToString(); if (this.Connection.State == ConnectionState.Open) { this.Connection.Close(); } return false; }
        }

        /// <summary>
        /// Removes every lock row, including DL and LS rows, for all users.
        /// </summary>
        public bool InitializeLockTable()
        {
            string strQuery;
            SqlCommand sqlCmd = null;

            try
            {
                strQuery = "DELETE FROM USERLOCK ";
                if (this.Connection.State == ConnectionState.Open) { this.Connection.Close(); }

                sqlCmd = new SqlCommand(strQuery, sqlConn);
                sqlCmd.Connection.Open();
                sqlCmd.ExecuteNonQuery();
                sqlCmd.Dispose();
                this.Connection.Close();
                return true;
            }

            catch (Exception exc) { ErrorMsg = exc.ToString(); sqlCmd.Dispose(); if (this.Connection.State == ConnectionState.Open) { this.Connection.Close(); } return false; }
        }

        /// <summary>
        /// Drops every lock whose stored machine string equals the argument. Rows written by
        /// Insertlock use the machine\account form from GetMachineName, so the argument must use
        /// that form to match them.
        /// </summary>
        public bool RemoveUnNecessaryLock(string MachineName)
        {
            string strQuery;
            SqlCommand sqlCmd = null;

            try
            {
                strQuery = "DELETE FROM USERLOCK WHERE MachineName = @MachineName";
                if (this.Connection.State == ConnectionState.Open) { this.Connection.Close(); }

                sqlCmd = new SqlCommand(strQuery, sqlConn);
                sqlCmd.Parameters.Add(new SqlParameter("@MachineName", SqlDbType.VarChar));
                sqlCmd.Parameters["@MachineName"].Value = MachineName;
                sqlCmd.Connection.Open();
                sqlCmd.ExecuteNonQuery();
                sqlCmd.Dispose();
                this.Connection.Close();
                return true;
            }

            catch (Exception exc) { ErrorMsg = exc.ToString(); sqlCmd.Dispose(); if (this.Connection.State == ConnectionState.Open) { this.Connection.Close(); } return false; }
        }

        /// <summary>
        /// As above, but only for the given user on that machine string.
        /// </summary>
        public bool RemoveUnNecessaryLock(string MachineName, int UserID)
        {
            string strQuery;
            SqlCommand sqlCmd = null;

            try
            {
                strQuery = "DELETE FROM USERLOCK WHERE MachineName = @MachineName AND UserID = @UserID";
                if (this.Connection.State == ConnectionState.Open) { this.Connection.Close(); }

                sqlCmd = new SqlCommand(strQuery, sqlConn);
                sqlCmd.Parameters.Add(new SqlParameter("@MachineName", SqlDbType.VarChar));
                sqlCmd.Parameters["@MachineName"].Value = MachineName;
                sqlCmd.Parameters.Add(new SqlParameter("@UserID", SqlDbType.Int));
                sqlCmd.Parameters["@UserID"].Value = UserID;
                sqlCmd.Connection.Open();
                sqlCmd.ExecuteNonQuery();
                sqlCmd.Dispose();
                this.Connection.Close();
                return true;
            }

            catch (Exception exc) { ErrorMsg = exc.ToString(); sqlCmd.Dispose(); if (this.Connection.State == ConnectionState.Open) { this.Connection.Close(); } return false; }
        }

        /// <summary>
        /// Describes the first holder of LockCode:LockUNO in ErrorMsg and copies its machine into
        /// MachineName. If no row is found, both are left unchanged.
        /// </summary>
        private void GetLockedUserStatus()              
        {
            string strSQL;
            SqlDataReader SQLreader = null;
            SqlCommand sqlCmd = null;

            try
            {
                if (this.Connection.State == ConnectionState.Open) { this.Connection.Close(); }
                strSQL = "Select UserName, MachineName From UserLock Where LockItem = @LockItem ";

                sqlCmd = new SqlCommand(strSQL, sqlConn);
                sqlCmd.Parameters.Add(new SqlParameter("@LockItem", SqlDbType.VarChar));
                sqlCmd.Parameters["@LockItem"].Value = LockCode.Trim() + ":" + LockUNO.ToString();
                sqlCmd.Connection.Open();

                SQLreader = sqlCmd.ExecuteReader();

                if (SQLreader.Read())
                {
                    // The text ends with "is already working on ", and the IsWIP methods append
                    // what the item is.
                    ErrorMsg = "User : " + Convert.ToString(SQLreader["UserName"] + " from Machine : " + Convert.ToString(SQLreader["MachineName"]) + "\n\nis already working on ");
                    strMachineName = Convert.ToString(SQLreader["MachineName"]);
                }

                
                SQLreader.Close();
                sqlCmd.Dispose();
                this.Connection.Close();
            }

            catch (Exception exc)
            {
                if (SQLreader != null) SQLreader.Close();
                sqlCmd.Dispose();
                ErrorMsg = exc.ToString(); if (this.Connection.State == ConnectionState.Open) { this.Connection.Close(); }
            }
        }

        private bool looged()
        {
            return true;
        }

        /// <summary>
        /// True when a client with ClientID above zero in this batch and transaction type is locked
        /// by someone else, or when any error occurs. False means every such client passed the
        /// probe.
        /// </summary>
        public bool IsWIPBatchLockedForAlloc(string TranType, int BatchNo)
        {
            bool blnRetValue;
            int intClientID;
            string strSql;

            SqlCommand sqlCmd = null;
            SqlDataReader sqlREd = null;
            SqlConnection sqlConn = null;

            try
            {
                strSql = "SELECT DISTINCT CLIENTID FROM WIP WHERE BatchID = @BatchID ";
                strSql += "AND TranType = @TranType AND CLIENTID > 0 ORDER BY CLIENTID ";

                // The reader needs its own connection because the lock methods called inside the
                // loop close and reopen the shared Connection.
                sqlConn = new SqlConnection(this.sqlConn.ConnectionString);
                if (sqlConn.State == ConnectionState.Open) { sqlConn.Close(); }

                sqlCmd = new SqlCommand(strSql, sqlConn);
                sqlCmd.Parameters.Add(new SqlParameter("@BatchID", SqlDbType.Int));
                sqlCmd.Parameters["@BatchID"].Value = BatchNo;
                sqlCmd.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
                sqlCmd.Parameters["@TranType"].Value = TranType;
                sqlCmd.Connection.Open();
                sqlREd = sqlCmd.ExecuteReader();

                while (sqlREd.Read())
                {
                    if (sqlREd["ClientID"] != DBNull.Value)
                    {
                        intClientID = Convert.ToInt32(sqlREd["ClientID"]);

                        // Overwrites the caller's LockCode and LockUNO; after the call they hold
                        // "CA" and the last client probed.
                        strLockCode = "CA";
                        lngLockUNO = intClientID;
                        // Recorded before the probe, so a lock this user already held survives;
                        // only a lock taken purely for the test is released again.
                        bool blnHeld = CheckIfItemAlreadyLockedBySameUser(GetMachineName());
                        blnRetValue = Insertlock();

                        if (blnRetValue) { if (!blnHeld) Releaselock(); }
                        else
                        {
                            // Appended to the holder text left by Insertlock, so ErrorMsg reads as
                            // one sentence.
                            ErrorMsg += "a Client of this Batch ";
                            sqlREd.Close();
                            sqlCmd.Dispose();
                            sqlConn.Close();
                            return true;
                        }
                    }
                }

                sqlREd.Close();
                sqlCmd.Dispose();
                sqlConn.Close();
                return false;
            }
            catch (Exception exc)
            {
                ErrorMsg = exc.ToString();
                sqlCmd.Dispose();
                if (sqlConn.State == ConnectionState.Open) { sqlConn.Close(); }
                return true;
            }
        }

        /// <summary>
        /// Same probe restricted to one client. The DISTINCT match on CLIENTID returns at most one
        /// row, and there is no check that the ID is above zero.
        /// </summary>
        public bool IsWIPBatchLockedForAlloc(string TranType, int BatchNo, int intClientID)
        {
            bool blnRetValue;
            int intClients;            
            string strSql;

            SqlCommand sqlCmd = null;
            SqlDataReader sqlREd = null;
            SqlConnection sqlConn = null;

            try
            {
                strSql = "SELECT DISTINCT CLIENTID FROM WIP WHERE BatchID = @BatchID ";
                strSql += "AND TranType = @TranType AND CLIENTID = @CLIENTID ORDER BY CLIENTID ";

                sqlConn = new SqlConnection(this.sqlConn.ConnectionString);
                if (sqlConn.State == ConnectionState.Open) { sqlConn.Close(); }

                sqlCmd = new SqlCommand(strSql, sqlConn);
                sqlCmd.Parameters.Add(new SqlParameter("@BatchID", SqlDbType.Int));
                sqlCmd.Parameters["@BatchID"].Value = BatchNo;
                sqlCmd.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
                sqlCmd.Parameters["@TranType"].Value = TranType;
                sqlCmd.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
                sqlCmd.Parameters["@CLIENTID"].Value = intClientID;
                sqlCmd.Connection.Open();
                sqlREd = sqlCmd.ExecuteReader();

                while (sqlREd.Read())
                {
                    if (sqlREd["ClientID"] != DBNull.Value)
                    {
                        intClients = Convert.ToInt32(sqlREd["ClientID"]);

                        strLockCode = "CA";
                        lngLockUNO = intClients;
                        bool blnHeld = CheckIfItemAlreadyLockedBySameUser(GetMachineName());
                        blnRetValue = Insertlock();

                        if (blnRetValue) { if (!blnHeld) Releaselock(); }

                        else
                        {
                            // Returns while the reader and its connection are still open.
                            ErrorMsg += "this Client";                                
                            return true ;
                        }
                    }
                }                
                sqlREd.Close();
                sqlCmd.Dispose();
                sqlConn.Close();
                return false;
            }

            catch (Exception exc)
            {
                ErrorMsg = exc.ToString();
                sqlCmd.Dispose();
                if (sqlConn.State == ConnectionState.Open) { sqlConn.Close(); }
                return true;
            }
        }

        /// <summary>
        /// Same probe as the two-argument form, narrowed to one staff member and YrPrefix within
        /// the batch.
        /// </summary>
        public bool IsWIPBatchLockedForAlloc(string TranType, int BatchNo, int StaffID, int YearPrefix)
        {
            bool blnRetValue;
            int intClientID;
            string strSql;

            SqlCommand sqlCmd = null;
            SqlDataReader sqlREd = null;
            SqlConnection sqlConn = null;

            try
            {
                strSql = "SELECT DISTINCT CLIENTID FROM WIP WHERE BatchID = @BatchID ";
                strSql += "AND StaffID = @StaffID AND YrPrefix = @YrPrefix ";
                strSql += "AND TranType = @TranType AND CLIENTID > 0 ORDER BY CLIENTID ";

                sqlConn = new SqlConnection(this.sqlConn.ConnectionString);
                if (sqlConn.State == ConnectionState.Open) { sqlConn.Close(); }

                sqlCmd = new SqlCommand(strSql, sqlConn);
                sqlCmd.Parameters.Add(new SqlParameter("@BatchID", SqlDbType.Int));
                sqlCmd.Parameters["@BatchID"].Value = BatchNo;
                sqlCmd.Parameters.Add(new SqlParameter("@StaffID", SqlDbType.Int));
                sqlCmd.Parameters["@StaffID"].Value = StaffID;
                sqlCmd.Parameters.Add(new SqlParameter("@YrPrefix", SqlDbType.Int));
                sqlCmd.Parameters["@YrPrefix"].Value = YearPrefix;
                sqlCmd.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
                sqlCmd.Parameters["@TranType"].Value = TranType;
                sqlCmd.Connection.Open();
                sqlREd = sqlCmd.ExecuteReader();

                while (sqlREd.Read())
                {
                    if (sqlREd["ClientID"] != DBNull.Value)
                    {
                        intClientID = Convert.ToInt32(sqlREd["ClientID"]);

                        strLockCode = "CA";
                        lngLockUNO = intClientID;
                        bool blnHeld = CheckIfItemAlreadyLockedBySameUser(GetMachineName());
                        blnRetValue = Insertlock();

                        if (blnRetValue) { if (!blnHeld) Releaselock();}
                        else
                        {
                            ErrorMsg += "a Client of this Batch ";
                            sqlREd.Close();
                            sqlCmd.Dispose();
                            sqlConn.Close();
                            return true;
                        }
                    }
                }

                sqlREd.Close();
                sqlCmd.Dispose();
                sqlConn.Close();
                return false;
            }
            catch (Exception exc)
            {
                ErrorMsg = exc.ToString();
                sqlCmd.Dispose();
                if (sqlConn.State == ConnectionState.Open) { sqlConn.Close(); }
                return true;
            }
        }

        /// <summary>
        /// Probes one client within a staff member's batch for one YrPrefix. The DISTINCT equality
        /// match returns at most one row, so the method returns after the first probe either way.
        /// </summary>
        public bool IsWIPBatchLockedForAlloc(string TranType, int BatchNo, int StaffID, int YearPrefix, int intClientID)
        {
            bool blnRetValue;
            int intClients;            
            string strSql;

            SqlCommand sqlCmd = null;
            SqlDataReader sqlREd = null;
            SqlConnection sqlConn = null;

            try
            {
                strSql = "SELECT DISTINCT CLIENTID FROM WIP WHERE BatchID = @BatchID ";
                strSql += "AND StaffID = @StaffID AND YrPrefix = @YrPrefix ";
                strSql += "AND TranType = @TranType AND CLIENTID =@CLIENTID ORDER BY CLIENTID ";

                sqlConn = new SqlConnection(this.sqlConn.ConnectionString);
                if (sqlConn.State == ConnectionState.Open) { sqlConn.Close(); }

                sqlCmd = new SqlCommand(strSql, sqlConn);
                sqlCmd.Parameters.Add(new SqlParameter("@BatchID", SqlDbType.Int));
                sqlCmd.Parameters["@BatchID"].Value = BatchNo;
                sqlCmd.Parameters.Add(new SqlParameter("@StaffID", SqlDbType.Int));
                sqlCmd.Parameters["@StaffID"].Value = StaffID;
                sqlCmd.Parameters.Add(new SqlParameter("@YrPrefix", SqlDbType.Int));
                sqlCmd.Parameters["@YrPrefix"].Value = YearPrefix;
                sqlCmd.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
                sqlCmd.Parameters["@CLIENTID"].Value = intClientID;
                sqlCmd.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
                sqlCmd.Parameters["@TranType"].Value = TranType;

                sqlCmd.Connection.Open();
                sqlREd = sqlCmd.ExecuteReader();

                while (sqlREd.Read())
                {
                    if (sqlREd["ClientID"] != DBNull.Value)
                    {
                        intClients = Convert.ToInt32(sqlREd["ClientID"]);

                        strLockCode = "CA";
                        // Uses the argument rather than the value read, which is equal because of
                        // the CLIENTID filter.
                        lngLockUNO = intClientID;
                        bool blnHeld = CheckIfItemAlreadyLockedBySameUser(GetMachineName());
                        blnRetValue = Insertlock();

                        if (blnRetValue) { if (!blnHeld) Releaselock(); return false; }

                        else
                        {
                            ErrorMsg += "this Client";
                            return true;
                        }
                    }
                }

                sqlREd.Close();
                sqlCmd.Dispose();
                sqlConn.Close();
                return false;
            }
            catch (Exception exc)
            {
                ErrorMsg = exc.ToString();
                sqlCmd.Dispose();
                if (sqlConn.State == ConnectionState.Open) { sqlConn.Close(); }
                return true;
            }
        }

        /// <summary>
        /// True when any Time, Expense or Journal WIP batch for this client is locked by someone
        /// else, or on error. Each distinct batch row is probed with the same take-and-release step
        /// as the allocation checks, and LockCode and LockUNO are left at the last item probed.
        /// </summary>
        public bool IsWIPLockedForEdit(int ClientID)
        {
            bool blnRetValue;
            int intBatchNo, intStaffID, intYearPrefix;
            string strSql, strTranType;

            SqlCommand sqlCmd = null;
            SqlDataReader sqlREd = null;
            SqlConnection sqlConn = null;

            try
            {
                strSql = "SELECT DISTINCT BatchID, StaffID, YrPrefix, TranType  ";
                strSql += "FROM WIP WHERE ClientID = @ClientID ";
                strSql += "AND TranType IN ('Time','Expense','Journal') ORDER BY BatchID ";

                sqlConn = new SqlConnection(this.sqlConn.ConnectionString);
                if (sqlConn.State == ConnectionState.Open) { sqlConn.Close(); }

                sqlCmd = new SqlCommand(strSql, sqlConn);
                sqlCmd.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
                sqlCmd.Parameters["@ClientID"].Value = ClientID;
                sqlCmd.Connection.Open();
                sqlREd = sqlCmd.ExecuteReader();

                while (sqlREd.Read())
                {
                    // Only BatchID is tested for null. A null StaffID or YrPrefix makes
                    // Convert.ToInt32 throw, and the catch reports that as locked.
                    if (sqlREd["BatchID"] != DBNull.Value)
                    {
                        intBatchNo = Convert.ToInt32(sqlREd["BatchID"]);
                        intStaffID = Convert.ToInt32(sqlREd["StaffID"]);
                        intYearPrefix= Convert.ToInt32(sqlREd["YrPrefix"]);
                        strTranType= Convert.ToString(sqlREd["TranType"]);

                        if (strTranType == "Time")
                        {
                            // Staff 12, YrPrefix 24 and batch 305 give the item "TS1224:305".
                            // GetActivityDesc cannot describe such codes because they are longer
                            // than two letters.
                            strLockCode = "TS" + intStaffID.ToString() + intYearPrefix.ToString();
                            lngLockUNO = intBatchNo;
                            bool blnHeld = CheckIfItemAlreadyLockedBySameUser(GetMachineName());
                            blnRetValue = Insertlock();

                            if (blnRetValue) { if (!blnHeld) Releaselock(); }

                            else
                            {
                                ErrorMsg += "a WIP allocated in this Write-Off";
                                sqlREd.Close();
                                sqlCmd.Dispose();
                                sqlConn.Close();
                                // The insert failed, so blnRetValue is false and this returns
                                // true, meaning locked.
                                return !blnRetValue;
                            }
                        }
                        else if (strTranType == "Expense")
                        {
                            // Expense batches use "OL" followed by staff and YrPrefix, in the same
                            // form as Time.
                            strLockCode = "OL" + intStaffID.ToString() + intYearPrefix.ToString();
                            lngLockUNO = intBatchNo;
                            bool blnHeld = CheckIfItemAlreadyLockedBySameUser(GetMachineName());
                            blnRetValue = Insertlock();

                            if (blnRetValue) { if (!blnHeld) Releaselock(); }

                            else
                            {
                                ErrorMsg += "a WIP allocated in this Write-Off";
                                sqlREd.Close();
                                sqlCmd.Dispose();
                                sqlConn.Close();
                                return !blnRetValue;
                            }
                        }
                        else if (strTranType == "Journal")
                        {
                            // Journal batches lock by batch number alone, for example "WJ:305".
                            strLockCode = "WJ";
                            lngLockUNO = intBatchNo;
                            bool blnHeld = CheckIfItemAlreadyLockedBySameUser(GetMachineName());
                            blnRetValue = Insertlock();

                            if (blnRetValue) { if (!blnHeld) Releaselock(); }

                            else
                            {
                                ErrorMsg += "a WIP allocated in this Write-Off";
                                sqlREd.Close();
                                sqlCmd.Dispose();
                                sqlConn.Close();
                                return !blnRetValue;
                            }
                        }
                    }
                }
                sqlREd.Close();
                sqlCmd.Dispose();
                sqlConn.Close();
                return false;
            }

            catch (Exception exc)
            {
                ErrorMsg = exc.ToString();
                sqlCmd.Dispose();
                if (sqlConn.State == ConnectionState.Open) { sqlConn.Close(); }
                return true;
            }
        }
        public long UserID
        {
            get { return lngUserID; }
            set { lngUserID = value; }
        }

        public string UserName
        {
            get { return strUserName; }
            set { strUserName = value; }
        }

        /// <summary>
        /// Must be assigned before any database call. The IsWIP methods also read its
        /// ConnectionString to open their own connection.
        /// </summary>
        public SqlConnection Connection
        {
            get { return sqlConn; }
            set { sqlConn = value; }
        }

        public string LockCode
        {
            get { return strLockCode; }
            set { strLockCode = value; }
        }

        public long LockUNO
        {
            get { return lngLockUNO; }
            set { lngLockUNO = value; }
        }

        public string ErrorMsg
        {
            get { return strErrMsg; }
            set { strErrMsg = value; }
        }

        /// <summary>
        /// Read-only. Its value is this machine's string or another holder's machine, depending on
        /// which method ran last.
        /// </summary>
        public string MachineName
        {
            get { return strMachineName; }
        }

        public string Version
        {
            get { return strVersion; }
            set { strVersion = value; }
        }

        public string Version2
        {
            get { return strVersion2; }
            set { strVersion2 = value; }
        }

        public string Version3
        {
            get { return strVersion3; }
            set { strVersion3 = value; }
        }

        /// <summary>
        /// Must fall within SQL Server's datetime range before InsertApplicationVersion or
        /// UpdateApplicationVersion run, or the write fails and returns false.
        /// </summary>
        public DateTime LastAccessedOn
        {
            get { return dtLastAccessedOn; }
            set { dtLastAccessedOn = value; }
        }

        public Int32 LastAccessedBy
        {
            get { return intLastAccessedBy; }
            set { intLastAccessedBy = value; }
        }

        
    }
}
