/*
 * Staff lookups and lock handling. Most methods share the class's objCommand, objReader and
 * objConnection fields; the two workflow-state methods each open their own SqlConnection from
 * ConnStr instead. The read helpers fetch names, codes, department and office IDs, ID lists and
 * counts with queries against the Staff table. Several of them close the shared connection if it
 * is open before reopening it, so they don't depend on the state an earlier call left. The lock
 * methods build a UserLock from Connection, LastChangedBy and ID, using code "ST" for record locks
 * and "LS" for logon locks. SetLock and SetLogonUserLock pair with ReleaseLock and
 * ReleaseLogonUserLock, and most failures are caught and reported through ErrorMsg or strErrMsg
 * rather than thrown.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
namespace VelroZo
{
    public partial class Staff
    {

        /// <summary>
        /// Get the staff name for ID
        /// </summary>
        /// <param name="iStaffID"></param>
        /// <returns></returns>
        private string GetStaffName(int iStaffID)
        {
            string strData = "";
            strSQL = "SELECT Name from Staff where ID = @ID";

            try
            {
                objCommand = new SqlCommand(strSQL, objConnection);

                // Closing whatever state the previous method left on the shared connection lets
                // the Open below start from a closed connection.
                if (objCommand.Connection.State != ConnectionState.Closed)
                    objCommand.Connection.Close();

                objCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                objCommand.Parameters["@ID"].Value = iStaffID;

                objCommand.Connection.Open();
                objReader = objCommand.ExecuteReader();
                // With no matching row strData stays empty; with several rows, the last Name read
                // wins.
                while (objReader.Read())
                {
                    strData = objReader["Name"].ToString();
                }

                // Only the reader is closed here, so the shared connection stays open until a
                // later method closes it.
                objReader.Close();
                objCommand.Dispose();
            }
            catch (Exception ex)
            {
                // Stores the error message for exception occured
                strErrMsg = ex.ToString();
                // Errors go to strErrMsg and strErrType instead of being thrown, so an empty
                // result alone can't tell a failure from a missing row.
                strErrType = "System";
            }

            return strData;
        }

        /// <summary>
        /// Get the staff code and name for ID
        /// </summary>
        /// <param name="iStaffID"></param>
        /// <returns></returns>
        private string GetStaffCodeAndName(int iStaffID)
        {
            string strData = "";
            string strCode = "";
            string strName = "";
            strSQL = "SELECT Code, Name from Staff where ID = @ID";

            try
            {
                objCommand = new SqlCommand(strSQL, objConnection);

                if (objCommand.Connection.State != ConnectionState.Closed)
                    objCommand.Connection.Close();

                objCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                objCommand.Parameters["@ID"].Value = iStaffID;

                objCommand.Connection.Open();
                objReader = objCommand.ExecuteReader();
                while (objReader.Read())
                {
                    strCode = objReader["Code"].ToString();
                    strName = objReader["Name"].ToString();
                    // Code and name are each trimmed and joined with four spaces, e.g. Code "S01 "
                    // and Name "Admin" give "S01    Admin".
                    strData = strCode.Trim() + "    " + strName.Trim();
                }

                objReader.Close();
                objCommand.Dispose();
            }
            catch (Exception ex)
            {
                // Stores the error message for exception occured
                strErrMsg = ex.ToString();
                strErrType = "System";
            }

            return strData;
        }

        /// <summary>
        /// Creates a lock for allow only one record in a
        /// system at any time
        /// </summary>
        /// <returns>bool</returns>
        public bool SetLock()
        {
            bool blnRetVal;
            string sTempUserName = "";

            //user locks
            try
            {
                // The lock is identified by code "ST" plus this staff ID and carries LastChangedBy
                // as its user, the same three values ReleaseLock passes when removing it.
                UserLock objUserLock = new UserLock();
                objUserLock.Connection = Connection;
                objUserLock.UserID = LastChangedBy;
                objUserLock.LockCode = "ST";
                objUserLock.LockUNO = ID;

                blnRetVal = objUserLock.Insertlock();

                // The name is looked up whether or not the insert succeeded, but it is only used
                // in the failure message.
                sTempUserName = GetStaffName(ID);

                if (!blnRetVal)
                    this.ErrorMsg = objUserLock.ErrorMsg + "Staff : " + sTempUserName;

                return blnRetVal;
            }
            catch (System.Exception ex)
            {
                ErrorMsg = ex.ToString();
                return false;
            }
        }
        /// <summary>
        /// Removes the lock created
        /// </summary>
        /// <returns>bool</returns>
        public bool ReleaseLock()
        {
            try
            {
                UserLock objUserLock = new UserLock();
                objUserLock.Connection = Connection;
                objUserLock.UserID = LastChangedBy;
                objUserLock.LockCode = "ST";
                objUserLock.LockUNO = ID;

                // Returns whatever Releaselock reports; an exception instead sets ErrorMsg and
                // yields false.
                return objUserLock.Releaselock();
            }
            catch (System.Exception ex)
            {
                ErrorMsg = ex.ToString();
                return false;
            }

        }
               
        /// <summary>
        /// Creates a lock for logon user so that second user cannot logon with
        /// the same user id until the first user logs off
        /// </summary>
        /// <returns>bool</returns>
        public bool SetLogonUserLock()
        {
            bool blnRetVal;

            string sTempUserName = "";

            string machinename = "";
            try
            {
                UserLock objUserLock = new UserLock();
                objUserLock.Connection = Connection;
                objUserLock.UserID = LastChangedBy;
                // "LS" separates the logon lock from the "ST" record lock held on the same staff
                // ID.
                objUserLock.LockCode = "LS";
                objUserLock.LockUNO = ID;

                machinename = objUserLock.GetMachineName();

                // RemoveUnNecessaryLock runs with this machine's name and ID before Insertlock, so
                // its effect is in place when the new lock is attempted.
                objUserLock.RemoveUnNecessaryLock(machinename, ID);
                blnRetVal = objUserLock.Insertlock();
                

                sTempUserName = GetStaffName(ID);

                if (!blnRetVal)
                    this.ErrorMsg = "User : " + sTempUserName + 
                    "\nhas already logged on\nfrom Machine : " + objUserLock.MachineName;

                return blnRetVal;
            }
            catch (System.Exception ex)
            {
                ErrorMsg = ex.ToString();
                return false;
            }
        }
        /// <summary>
        /// Set Application Version
        /// </summary>
        public void SetApplicationVersion()
        { 

            try
            {
                UserLock objUserLock = new UserLock();
                objUserLock.Connection = Connection;
                // Three version strings plus the access time and this staff ID go on the UserLock;
                // IsExist then decides between updating and inserting the version record.
                objUserLock.Version=strVersion1;
                objUserLock.Version2 = strVersion2;
                objUserLock.Version3 = strVersion3;              
                objUserLock.LastAccessedOn = System.DateTime.Now;
                objUserLock.LastAccessedBy = ID;
                if(objUserLock.IsExist())
                   objUserLock.UpdateApplicationVersion();
                else
                    objUserLock.InsertApplicationVersion();
            }
            catch (System.Exception ex)
            {
                // There is no return value, so ErrorMsg is the only sign that this failed.
                ErrorMsg = ex.ToString();            
            }
        }
        /// <summary>
        /// Removes the lock created
        /// Logon user is to be maintained
        /// </summary>
        /// <returns>bool</returns>
        public bool ReleaseLogonUserLock()
        {
            string machinename = "";
            try
            {
                UserLock objUserLock = new UserLock();
                objUserLock.Connection = Connection;
                objUserLock.UserID = LastChangedBy;
                objUserLock.LockCode = "LS";
                objUserLock.LockUNO = ID;

                machinename = objUserLock.GetMachineName();

                // Same order as SetLogonUserLock: the cleanup for this machine and ID runs before
                // the release.
                objUserLock.RemoveUnNecessaryLock(machinename, ID);
                return objUserLock.Releaselock();
            }
            catch (System.Exception ex)
            {
                ErrorMsg = ex.ToString();
                return false;
            }

        }
        /// <summary>
        /// Get the unique ID from incremented prefix
        /// </summary>
        /// <param name="strPrefix"></param>
        /// <returns>string</returns>
        public string GetUniqueNumber(string strPrefix)
        {
            string strSerial = "0";
            int intLength = 0;
            int iStaffIDNo = 0;
            // The numeric part starts right after the prefix: for prefix "ST", intLength is 2 and
            // iStaffIDNo is 3, so SUBSTRING(Code,3,10) reads up to ten characters after it.
            intLength = strPrefix.Length;
            iStaffIDNo = strPrefix.Length + 1;

            // Only the lengths are concatenated into the SQL; the prefix itself goes in as
            // @Prefix. ISNUMERIC drops codes with a non-numeric tail before the CAST, so codes
            // ST007, ST12 and STAB give 7 and 12, and MaxStaffNo is 12.
            strSQL = "SELECT distinct MAX(CAST(SUBSTRING(Code," + iStaffIDNo.ToString() + ",10) AS int)) as MaxStaffNo FROM Staff WHERE LEFT(Code," + intLength.ToString() + ")= @Prefix " +
                "AND ISNUMERIC(SUBSTRING(Code," + iStaffIDNo.ToString() + ",10))<>0 ";

            try
            {
                objCommand = new SqlCommand(strSQL, objConnection);
                if (objCommand.Connection.State != ConnectionState.Closed)
                    objCommand.Connection.Close();
                objCommand.Connection.Open();
                AddCharParameter(objCommand, "@Prefix", strPrefix);
                objReader = objCommand.ExecuteReader();
                if (objReader.Read())
                {
                    // MAX over no matching codes yields one row holding NULL, whose text is empty,
                    // so that case returns "0". The value returned is the highest existing number
                    // as found, with nothing added to it.
                    if (objReader["MaxStaffNo"].ToString().Trim().Length > 0)
                    {
                        strSerial = objReader["MaxStaffNo"].ToString();
                    }
                    else
                        strSerial = "0";
                }

                // Unlike the name lookups, this method closes the shared connection when done.
                objCommand.Connection.Close();
                objCommand.Dispose();
            }
            catch (SqlException se)
            {
                // Only SqlException is caught, and it makes the result null, which is distinct
                // from "0" for no match; other exceptions propagate to the caller.
                objCommand.Connection.Close();
                objCommand.Dispose();
                ErrorMsg = se.Message.ToString();
                strSerial = null;
            }
            finally
            {
            }
            return strSerial;
        }

        /// <summary>
        /// Get office & dept id, to be used in 
        /// Feeedback Log search 
        /// </summary>
        /// <returns></returns>
        public bool FetchDeptandOfficeID()
        {
            strSQL = "Select DeptID, OfficeID from Staff where ID=@ID ";
            try
            {
                objCommand = new SqlCommand(strSQL, objConnection);
                // The connection is opened only if it is closed, so an already-open shared
                // connection is reused as it is.
                if (objCommand.Connection.State == System.Data.ConnectionState.Closed)
                {
                    objCommand.Connection.Open();
                }

                AddIntParameter(objCommand, "@ID", this.intID);
                objReader = objCommand.ExecuteReader();
                if (objReader.Read())
                {
                    // A NULL column reads as empty text, so intDeptID and intOfficeID keep their
                    // earlier values; true is returned even when no staff row matches.
                    if (objReader["DeptID"].ToString().Length > 0)
                    {
                        intDeptID = Convert.ToInt32(objReader["DeptID"].ToString());
                    }
                    if (objReader["OfficeID"].ToString().Length > 0)
                    {
                        intOfficeID = Convert.ToInt32(objReader["OfficeID"].ToString());
                    }
                }
                objReader.Close();
                objCommand.Dispose();
                return true;
            }
            catch (Exception ex)
            {
                ErrorMsg = ex.ToString();
                strErrType = "System";
                return false;
            }
        }

        public string StaffIDforAllStaffDiary(int intFilterID, string strCriteria)
        {
            string strMembers = "";
            try
            {
                string strwhere = "";
                // The filter applies only when intFilterID is positive. Partnerwise and
                // Managerwise also include this staff's own intID alongside those linked by
                // PartnerID or ManagerID.
                if (intFilterID > 0)
                {
                    // on filter id
                    if (strCriteria == "Staffwise")
                        strwhere = "ID = @FilterID ";
                    else if (strCriteria == "Partnerwise")
                        strwhere = "(ID = " + intID.ToString() + " OR PartnerID = @FilterID) ";
                    else if (strCriteria == "Managerwise")
                        strwhere = "(ID = " + intID.ToString() + " OR ManagerID = @FilterID) ";
                    else if (strCriteria == "Deptwise")
                        strwhere = "DeptID = @FilterID ";
                    else if (strCriteria == "Officewise")
                        strwhere = "OfficeID = @FilterID ";
                }
                string strsql = "";
                // "All" ignores any filter ID and lists every staff ID.
                if (strCriteria != "All")
                {
                    strsql = "select ID from staff Where " + strwhere;
                }
                else
                {
                    strsql = "select ID from staff ";
                }

                objCommand = new SqlCommand(strsql, objConnection);
                if (objCommand.Connection.State == System.Data.ConnectionState.Closed)
                {
                    objCommand.Connection.Open();
                }

                // @FilterID is added only when intFilterID is positive, the same condition under
                // which the where clause above is built to reference it.
                if (intFilterID > 0)
                {
                    objCommand.Parameters.Add("@FilterID", SqlDbType.Int);
                    objCommand.Parameters["@FilterID"].Value = intFilterID;
                }


                objReader = objCommand.ExecuteReader();
                while (objReader.Read())
                {
                    strMembers = strMembers + objReader["ID"].ToString() + ",";

                }
                // Drops the trailing comma: IDs 3, 7 and 9 build "3,7,9," which becomes "3,7,9".
                strMembers = strMembers.Remove(strMembers.Length - 1, 1);
                objReader.Close();
                objCommand.Dispose();

            }
            catch (Exception ex)
            {
                ErrorMsg = ex.ToString();
            }
            return strMembers;
        }


        public int ActiveStaff()
        {
            int intCount = 0;
            // This local strSQL hides the class field, which stays unchanged. It counts staff
            // whose status description is 'Active', excluding Code SYSADM.
            string strSQL = "SELECT COUNT(ID) AS RECCOUNT from staff where statusid in (select id from staffstatus where Description='Active')  and Code != 'SYSADM'";

            try
            {

                objCommand = new SqlCommand(strSQL, objConnection);

                if (objCommand.Connection.State != ConnectionState.Closed)
                    objCommand.Connection.Close();

                objCommand.Connection.Open(); 
                objReader = objCommand.ExecuteReader();
                if (objReader.Read())
                {
                    // COUNT always yields exactly one row, so on success Read returns true and an
                    // empty table gives 0.
                    intCount = Convert.ToInt32(objReader["RECCOUNT"].ToString());
                }

                objReader.Close();
                objCommand.Dispose();
                return intCount;
            }
            catch
            {
                // On any failure this returns 0 and closes the shared objConnection, which the
                // other methods of this class then reuse.
                objConnection.Close();
                objCommand.Dispose();
                intCount = 0;
                return intCount;
            }
        }
        /// <summary>
        /// Gets Workflow state
        /// </summary>
        /// <returns></returns>
        public DataTable GetWorkflowState()
        {
            DataTable dtState = new DataTable();
            // Uses its own connection from ConnStr, disposed by the using block, so objConnection
            // is not touched; SqlDataAdapter.Fill opens and closes this closed connection itself.
            using (SqlConnection Conn = new SqlConnection(ConnStr))
            {
                try
                {
                    string sqlStat = "";
                    // ISNULL supplies defaults for unset columns: 5 resources, 'Proj' for the last
                    // view and 'Yes' for the left panel.
                    sqlStat = "Select isnull(WFResourceCnt,5) as WFResourceCnt,isnull(WFLastView,'Proj') as WFLastView,isnull(WFLeftPanelState,'Yes') as WFLeftPanelState from Staff where ID=@ID";

                    SqlDataAdapter sqlDa = new SqlDataAdapter();
                    SqlCommand sqlComm = new SqlCommand(sqlStat, Conn);
                    sqlDa.SelectCommand = sqlComm;
                    AddIntParameter(sqlComm, "@ID", this.ID);
                    dtState.Rows.Clear();
                    sqlDa.Fill(dtState);
                    sqlComm.Dispose();

                }
                catch
                {
                }
            }
            // On error the exception is discarded and the table comes back as filled so far,
            // possibly with no columns; with no matching staff row it has the columns but no rows.
            return dtState;
        }
        /// <summary>
        /// Sets Workflow state
        /// </summary>
        /// <param name="dtState"></param>
        public void SetWorkflowState(DataTable dtState)
        {
            // These are the defaults written when a column in the row is DBNull: 0, "Yes" and
            // "Yes". WFLastView falls back to "Yes" here, while GetWorkflowState substitutes
            // 'Proj'.
            int iWFResourceCnt=0;
            string sWFLastView="Yes";
            string sWFLeftPanelState="Yes";
            using (SqlConnection Conn = new SqlConnection(ConnStr))
            {
                try
                {
                    string sqlStat = "";
                    sqlStat = "Update Staff set WFResourceCnt=@WFResourceCnt,WFLastView=@WFLastView,WFLeftPanelState=@WFLeftPanelState where ID=@ID";
                    Conn.Open();
                    SqlCommand objComm = new SqlCommand(sqlStat, Conn);
                    AddIntParameter(objComm, "@ID", this.ID);

                    // Only row 0 is read, by the column names GetWorkflowState returns. An empty
                    // table or a missing column throws, which the empty catch swallows, so no
                    // update is made.
                    if (dtState.Rows[0]["WFResourceCnt"] != DBNull.Value)
                        iWFResourceCnt = Convert.ToInt32(dtState.Rows[0]["WFResourceCnt"].ToString());
                    if (dtState.Rows[0]["WFLastView"] != DBNull.Value)
                        sWFLastView = dtState.Rows[0]["WFLastView"].ToString();
                    if (dtState.Rows[0]["WFLeftPanelState"] != DBNull.Value)
                        sWFLeftPanelState = dtState.Rows[0]["WFLeftPanelState"].ToString();

                    AddIntParameter(objComm, "@WFResourceCnt", iWFResourceCnt);
                    AddCharParameter(objComm, "@WFLastView", sWFLastView);
                    AddCharParameter(objComm, "@WFLeftPanelState", sWFLeftPanelState);
                    // Updates the row for this.ID; any error is dropped silently, with no ErrorMsg
                    // and no return value.
                    objComm.ExecuteNonQuery();
                    objComm.Dispose();

                }
                catch
                {
                }
            }
        }
    }
}
