/*
 * Looks up a record's status by joining a status table to the STAFF, CLIENT or JOB row on
 * STATUSID, then turns the ID of whoever last set it into a name through the STAFF table. Each
 * public Get...Status method clears the post flag and runs its private posting query, which writes
 * the fields. It then passes the LastChangedByID field to GetStaffName, so the two queries share
 * state through fields and must run in that order. Every query uses the Connection property,
 * opening it only when it is closed. GetWIPStatus stands apart and only reports whether a WIP
 * analysis row has a status.
 */
using System;
using System.Data.SqlClient;
using System.Windows;
using System.Data;

namespace VelroZo
{
    /// <summary>
    /// Looks up the posting flag of a staff, client or job status record, along with who last
    /// changed it and when. Results are left in the fields, so each call overwrites what the
    /// previous call left.
    /// </summary>
    public class PostingStatus
    {
        /// <summary>
        /// Must be set through Connection before any lookup, because every query builds its command
        /// on it and none creates a connection.
        /// </summary>
        SqlConnection sqlConn;
        int intStaffID;        
        string strPostFlag;        
        string strDescription;        
        int intLastChangedByID;
        string strLastChangedByName;
        DateTime dtLastChangedOn;
        /// <summary>
        /// Receives the message of the most recent SqlException. No method clears it on success, so
        /// it can still hold the message from an earlier failed call.
        /// </summary>
        string strErrMsg;
        
        public SqlConnection Connection
        {
            set { this.sqlConn = value; }
            get { return this.sqlConn; }
        }

        public int StaffID
        {
            set { this.intStaffID = value; }
            get { return this.intStaffID; }
        }

        public string PostFlag
        {
             set { this.strPostFlag = value; }
             get { return this.strPostFlag; }
        }

         public string Description
        {
             set { this.strDescription = value; }
             get { return this.strDescription; }
        }


        public int LastChangedByID
        {
             set { this.intLastChangedByID = value; }
             get { return this.intLastChangedByID; }
        }
        
        public string LastChangedByName
        {
             set { this.strLastChangedByName = value; }
             get { return this.strLastChangedByName; }
        }

        public DateTime LastChangedOn
        {
             set { this.dtLastChangedOn = value; }
             get { return this.dtLastChangedOn; }
        }

        public string ErrorMsg
        {
            get { return strErrMsg; }
            set { strErrMsg = value; }
        }

        #region Constructor
        public PostingStatus()
        {
        }
        #endregion
                
        #region Staff

         //get posting status
        private string GetStaffPostingStatus(int intStaff)
        {
            // Starts empty so that a staff ID with no matching row returns an empty string.
            string strPostingStatus = "";

            // The wait cursor is shown for the duration of the query and reset to the default on
            // both the success and the SqlException exits.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            // The comma join with T.ID = S.STATUSID acts as an inner join. A staff row whose
            // STATUSID is NULL or matches no STAFFSTATUS row yields no rows at all. LASTCHANGEDBY
            // and LASTCHANGEDON come from the status row, not the staff row.
            string strSql = "SELECT T.POSTFLAG, T.DESCRIPTION, T.LASTCHANGEDBY, T.LASTCHANGEDON ";
            strSql += " FROM STAFFSTATUS T, ";
            strSql += " STAFF S ";
            strSql += " WHERE ";
            strSql += " T.ID = S.STATUSID ";
            strSql += " AND S.ID = @ID ";
            SqlCommand sqlComm = new SqlCommand(strSql, this.Connection);
           
            // The ID is sent as a typed Int parameter rather than concatenated into the SQL text.
            sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
            
            sqlComm.Parameters["@ID"].Value = intStaff;
            
            try
            {
                // Only a Closed connection is opened. After success it is left open, so the
                // GetStaffName query that follows reuses it.
                if (this.Connection.State == ConnectionState.Closed) { this.Connection.Open(); }
                SqlDataReader dtrPosting = null;

                dtrPosting = sqlComm.ExecuteReader();

                while (dtrPosting.Read())
                {
                    // These write straight to the fields rather than locals, because the public
                    // caller reads them after this method returns. If several rows come back, the
                    // last one read wins.
                    strPostFlag = dtrPosting["POSTFLAG"].ToString();
                    strDescription = dtrPosting["DESCRIPTION"].ToString();
                    // Unlike the client and job versions, this has no empty check. A NULL
                    // LASTCHANGEDBY or LASTCHANGEDON throws FormatException, which GetStaffStatus
                    // catches and turns into "".
                    try
                    {
                        intLastChangedByID = Convert.ToInt32(dtrPosting["LASTCHANGEDBY"].ToString());
                        dtLastChangedOn = Convert.ToDateTime(dtrPosting["LASTCHANGEDON"].ToString());
                    }
                    catch (FormatException)
                    {
                        // The reader is closed before rethrowing so it does not stay open on the
                        // shared connection, which would stop the next command from running on it.
                        dtrPosting.Close();
                        sqlComm.Dispose();
                        throw;
                    }
                    strPostingStatus = strPostFlag;
                   
                }

                dtrPosting.Close();

                sqlComm.Dispose();

                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

                // Returns the flag of the last row read, or "" when there was none. The public
                // callers ignore this and read the field instead.
                return strPostingStatus;
            }
            catch (SqlException sqlError)
            {
                // Closing the connection here means the next query reopens it through the Closed
                // check.
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                strErrMsg = sqlError.Message.ToString();
                Connection.Close();
                sqlComm.Dispose();
                return strPostingStatus;
            }
        }

        //get staff name
        private string GetStaffName(int intStaff)
        {
            // Stays empty if no STAFF row has the given ID, which becomes the LastChangedByName.
            string strStaff = "";
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            string strSql = "SELECT NAME FROM STAFF WHERE ID = @ID";
            SqlCommand sqlComm = new SqlCommand(strSql, this.Connection);
            
            // Create and add parameters to Parameters collection. 
            sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
            
            sqlComm.Parameters["@ID"].Value = intStaff;
            
            try
            {
                if (this.Connection.State == ConnectionState.Closed) { this.Connection.Open(); }
                SqlDataReader dtrPosting = null;
                dtrPosting = sqlComm.ExecuteReader();
                while (dtrPosting.Read())
                {
                    strStaff = dtrPosting["NAME"].ToString();
                }

                dtrPosting.Close();
                sqlComm.Dispose();
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                return strStaff;
            }
            catch (SqlException sqlError)
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                strErrMsg = sqlError.Message.ToString();
                Connection.Close();
                sqlComm.Dispose();
                return strStaff;
            }
        }

        /// <summary>
        /// The posting query must run first, because it sets intLastChangedByID, which is then used
        /// to look up the name. The return value is the strPostFlag field, which is cleared first,
        /// so a lookup that finds nothing returns an empty string.
        /// </summary>
        public string GetStaffStatus(int intStaff)
        {
            
            try
            {
                // The flag and ID are reset so that a staff member with no row gives "" and ID 0
                // rather than values from a previous call. Description and LastChangedOn are not
                // reset, so they keep earlier values when no row is found.
                strPostFlag = "";
                intLastChangedByID = 0;
                GetStaffPostingStatus(intStaff);
                strLastChangedByName = GetStaffName(intLastChangedByID);
                return strPostFlag;
                
            }
            catch
            {
                // Any exception ends up here, including the rethrown FormatException and a failure
                // on a null Connection. The fields may already hold partly updated values.
                return "";
            }
        }
        #endregion 

        #region Client
        //get posting status

         private string GetClientPostingStatus(int intClient)
        {
            string strPostingStatus = "";

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            // Unlike the staff query, the setter and date come from the CLIENT row itself rather
            // than from the status table.
            string strSql = "SELECT T.POSTFLAG, T.DESCRIPTION, C.SETBYID, C.DATESET ";
            strSql += " FROM CLIENTSTATUS T, ";
            strSql += " CLIENT C ";
            strSql += " WHERE ";
            strSql += " T.ID = C.STATUSID ";
            strSql += " AND C.ID = @ID ";
            SqlCommand sqlComm = new SqlCommand(strSql, this.Connection);

            sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));

            sqlComm.Parameters["@ID"].Value = intClient;

            try
            {
                if (this.Connection.State == ConnectionState.Closed) { this.Connection.Open(); }

                SqlDataReader dtrPosting = null;

                dtrPosting = sqlComm.ExecuteReader();
                while (dtrPosting.Read())
                {
                    strPostFlag = dtrPosting["POSTFLAG"].ToString();
                    strDescription = dtrPosting["DESCRIPTION"].ToString();
                    // A NULL SETBYID resets the ID to 0, which gives an empty name. A NULL DATESET
                    // instead leaves the previous LastChangedOn in place.
                    intLastChangedByID = 0;
                    // DBNull.ToString() returns an empty string, so comparing with "" is how NULL
                    // is detected here.
                    if (dtrPosting["SETBYID"].ToString() != "")
                        intLastChangedByID = Convert.ToInt32(dtrPosting["SETBYID"].ToString());
                    if (dtrPosting["DATESET"].ToString() != "") 
                            dtLastChangedOn = Convert.ToDateTime(dtrPosting["DATESET"].ToString());


                    strPostingStatus = strPostFlag;
         
                }

                dtrPosting.Close();

                sqlComm.Dispose();

                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

                return strPostingStatus;
            }
            catch (SqlException sqlError)
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                strErrMsg = sqlError.Message.ToString();
                Connection.Close();
                sqlComm.Dispose();
                return strPostingStatus;
            }
        }

        /// <summary>
        /// The person who set a client status is treated as a staff ID when the name is looked up.
        /// </summary>
        public string GetClientStatus(int intClient)
        {

            try
            {
                // intLastChangedByID is not reset here. If the client has no row, the ID left by
                // the previous call is looked up. For example, an earlier lookup that left ID 7
                // would make LastChangedByName the name of staff 7.
                strPostFlag = "";
                GetClientPostingStatus(intClient);
                strLastChangedByName = GetStaffName(intLastChangedByID);
                return strPostFlag;

            }
            catch
            {
                return "";
            }
        }
        #endregion

        #region Job

        /// <summary>
        /// This is the same as the client lookup, except that a NULL SETBYID keeps the previous
        /// intLastChangedByID instead of resetting it to 0.
        /// </summary>
        private string GetJobPostingStatus(int intJob)
        {
            string strPostingStatus = "";

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            // As in the client query, SETBYID and DATESET are read from the JOB row, not from
            // JOBSTATUS.
            string strSql = "SELECT T.POSTFLAG, T.DESCRIPTION, J.SETBYID, J.DATESET ";
            strSql += " FROM JOBSTATUS T, ";
            strSql += " JOB J ";
            strSql += " WHERE ";
            strSql += " T.ID = J.STATUSID ";
            strSql += " AND J.ID = @ID ";
            SqlCommand sqlComm = new SqlCommand(strSql, this.Connection);

            sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));

            sqlComm.Parameters["@ID"].Value = intJob;

            try
            {
                if (this.Connection.State == ConnectionState.Closed) { this.Connection.Open(); }

                SqlDataReader dtrPosting = null;

                dtrPosting = sqlComm.ExecuteReader();
                while (dtrPosting.Read())
                {
                    strPostFlag = dtrPosting["POSTFLAG"].ToString();
                    strDescription = dtrPosting["DESCRIPTION"].ToString();
                    // This tests DBNull.Value directly, whereas the DATESET check below relies on
                    // the empty string from ToString().
                    if (dtrPosting["SETBYID"] != DBNull.Value)
                    {
                        intLastChangedByID = Convert.ToInt32(dtrPosting["SETBYID"].ToString());
                    }
                    if (dtrPosting["DATESET"].ToString() != "")
                    {
                        dtLastChangedOn = Convert.ToDateTime(dtrPosting["DATESET"].ToString());
                    }
                    strPostingStatus = strPostFlag;

                }

                dtrPosting.Close();

                sqlComm.Dispose();

                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

                return strPostingStatus;
            }
            catch (SqlException sqlError)
            {
                
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                strErrMsg = sqlError.Message.ToString();
                Connection.Close();
                sqlComm.Dispose();
                return strPostingStatus;
            }
        }

        /// <summary>
        /// Returns the job's post flag, or "" when no row is found or any exception occurs. It
        /// fills Description, LastChangedByID, LastChangedOn and LastChangedByName along the way.
        /// </summary>
        public string GetJobStatus(int intJob)
        {

            try
            {
                // Only the flag is reset. When the job has no row, the name lookup below uses
                // whatever ID an earlier call left in intLastChangedByID.
                strPostFlag = "";
                GetJobPostingStatus(intJob);
                strLastChangedByName = GetStaffName(intLastChangedByID);
                return strPostFlag;

            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// Returns true only when the WIPANALYSIS row has no status, meaning STATUSID is NULL or 0,
        /// or when no row exists. Any nonzero status, or a SqlException, gives false.
        /// </summary>
        public bool GetWIPStatus(int intWIP)
        {
            // Starts at 0, so a missing row is treated the same as a row with no status and gives
            // true.
            int intWIPStatus = 0;
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            
            string strSql = "SELECT STATUSID FROM WIPANALYSIS WHERE ID = @ID ";
            SqlCommand sqlComm = new SqlCommand(strSql, this.Connection);

            sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));

            sqlComm.Parameters["@ID"].Value = intWIP;

            try
            {
                // This uses the same shared connection as the posting queries and leaves it open
                // after success.
                if (this.Connection.State == ConnectionState.Closed) { this.Connection.Open(); }
                SqlDataReader dtrPosting = null;

                dtrPosting = sqlComm.ExecuteReader();
                while (dtrPosting.Read())
                {
                    // The check is guarded against NULL so that a missing status counts as 0.
                    if (dtrPosting["STATUSID"] != DBNull.Value) intWIPStatus = Convert.ToInt32(dtrPosting["STATUSID"].ToString());
                }

                dtrPosting.Close();

                sqlComm.Dispose();

                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                // For example, STATUSID 3 gives false, while NULL leaves the value at 0 and gives
                // true.
                if (intWIPStatus == 0)
                { return true; }
                else
                { return false; }
            }
            catch (SqlException sqlError)
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                strErrMsg = sqlError.Message.ToString();
                Connection.Close();
                sqlComm.Dispose();
                // A SqlException returns the same false as a set status. The two cases can only be
                // told apart through ErrorMsg.
                return false;
            }
        }

        #endregion

    }
}
