/*
 * Holds one ACTIVITY record (ID, Code, Description) with the acting user's ID, and reads or writes
 * that record through parameterized SQL on a connection the caller supplies. The caller sets
 * Connection and the record fields first, then calls a data method. Each method closes the shared
 * connection if it is open, reopens it and runs its command. Insert, update and delete each run
 * inside a local transaction that is committed on success and rolled back on a SqlException.
 * Failures surface through a false return or a fallback value, with the SQL error text placed in
 * ErrorMsg. Two further queries count WIP rows that reference this activity and read the highest
 * activity ID.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace VelroZo
{
    /// <summary>
    /// One instance is reused across calls, so the ID set on it decides which row UpdateData,
    /// DeleteData, FetchData and IsTransactionExist act on.
    /// </summary>
    public class Activity
    {
        /// <summary>
        /// Used as the row key in the WHERE clauses; InsertData never sends it.
        /// </summary>
        private int intID;
        private string strCode;
        private string strDescription;
        /// <summary>
        /// Shared by every data method; a successful call leaves it open, which is why each method
        /// starts by closing it.
        /// </summary>
        private SqlConnection sqlConn;
        /// <summary>
        /// Written only when a SqlException is caught and never cleared, so a message from an
        /// earlier failure survives a later success.
        /// </summary>
        private string strErrMsg;
        /// <summary>
        /// Stored as CreatedBy and LastChangedBy by InsertData, and as LastChangedBy by UpdateData.
        /// </summary>
        private int intUserID;

        /// <summary>
        /// Initializes a new instance of the Activity class.
        /// </summary>
        public Activity()
        {
        }

        /// <summary>
        /// Get or set the Activity ID
        /// </summary>
        public int ID
        {
            get
            {
                return intID;
            }
            set
            {
                intID = value;
            }
        }
        public string Code
        {
            get
            {
                return strCode;
            }
            set
            {
                strCode = value;
            }
        }
        public string Description
        {
            get
            {
                return strDescription;
            }
            set
            {
                strDescription = value;

            }
        }
        /// <summary>
        /// Set the SQL Connection
        /// </summary>
        public SqlConnection Connection
        {
            // Write-only; it must be assigned before any data method runs, because each method
            // first reads sqlConn.State.
            set
            {
                sqlConn = value;
            }
        }
        /// <summary>
        /// Get or set the Error Message
        /// </summary>
        public string ErrorMsg
        {
            get
            {
                return strErrMsg;
            }
            set
            {
                strErrMsg = value;
            }
        }
        public int UserID
        {
            get
            {
                return intUserID;
            }
            set
            {
                intUserID = value;
            }
        }
        /// <summary>
        /// Using the network sql connection object to 
        /// insert data to Activity Table
        /// </summary>
        /// <returns>Returns true if successful, otherwise false</returns>
        public bool InsertData()
        {
            // Shows the WinForms wait cursor; the finally block restores it on every exit,
            // including the early return false.
            Cursor.Current = Cursors.WaitCursor;
            //Close the connection
            if (sqlConn.State != ConnectionState.Closed)
            {
                // Calling Open on a SqlConnection that is already open throws
                // InvalidOperationException, so the connection is closed before it is reopened.
                sqlConn.Close();
            }
            //The	Insert SQL command
            string strSQL = "INSERT INTO ACTIVITY (Code,Description,";
            strSQL += "CreatedBy, CreatedOn, LastChangedBy, LastChangedOn)";
            strSQL += "VALUES (@Code,@Description,";
            strSQL += "@CreatedBy, @CreatedOn, @LastChangedBy, @LastChangedOn)";
            SqlCommand cmdInsert = new SqlCommand();
            cmdInsert.CommandText = strSQL;
            cmdInsert.Connection = sqlConn;
            // Stays null until BeginTransaction succeeds, so the catch and finally blocks test for
            // null; if Open fails, there is nothing to roll back.
            SqlTransaction trnInsert = null;
            try
            {
                //Open the data connection
                cmdInsert.Connection.Open();
                //Start a transaction
                trnInsert = cmdInsert.Connection.BeginTransaction();
                //Assign transaction object for a pending local transaction
                cmdInsert.Transaction = trnInsert;

                // Each parameter is typed explicitly, so the values below are sent as data and
                // never spliced into the SQL text.
                cmdInsert.Parameters.Add(new SqlParameter("@Code", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@Description", SqlDbType.VarChar));
                cmdInsert.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
                cmdInsert.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
                cmdInsert.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
                cmdInsert.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));

                cmdInsert.Parameters["@Code"].Value = Code;
                cmdInsert.Parameters["@Description"].Value = Description;
                cmdInsert.Parameters["@CreatedBy"].Value = UserID;
                // Both timestamps come from the client machine's local clock, not the database
                // server.
                cmdInsert.Parameters["@CreatedOn"].Value = System.DateTime.Now;
                cmdInsert.Parameters["@LastChangedBy"].Value = UserID;
                cmdInsert.Parameters["@LastChangedOn"].Value = System.DateTime.Now;

                //Execute the INSERT command
                cmdInsert.ExecuteNonQuery();
                // Reached only if ExecuteNonQuery did not throw; a failed insert jumps to the
                // catch block before any commit.
                trnInsert.Commit();

            }
            catch (SqlException sqlError)
            {
                // Undoes the pending insert; after return false, the finally block still runs and
                // disposes the command and transaction again.
                if (trnInsert != null)
                    trnInsert.Rollback();
                ErrorMsg = sqlError.Message;
                cmdInsert.Dispose();
                if (trnInsert != null)
                    trnInsert.Dispose();
                // Only SqlException is handled here; any other exception passes to the caller
                // after the finally block has restored the cursor.
                return false;
            }
            finally
            {
                cmdInsert.Dispose();
                if (trnInsert != null)
                    trnInsert.Dispose();
                Cursor.Current = Cursors.Default;
            }
            return true;
        }
        /// <summary>
        /// Using the network sql connection object to 
        /// Update data to Activity Table
        /// </summary>
        public bool UpdateData()
        {
            Cursor.Current = Cursors.WaitCursor;
            //Close the connection
            if (sqlConn.State != ConnectionState.Closed)
            {
                sqlConn.Close();
            }
            //The	Update SQL command
            string strSQL = "UPDATE ACTIVITY SET Code=@Code,Description=@Description,";
            strSQL += "LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn ";
            // The affected-row count is not checked, so an ID that matches no row still yields
            // true.
            strSQL += "WHERE ID=@ID";
            SqlCommand cmdUpdate = new SqlCommand();
            cmdUpdate.CommandText = strSQL;
            cmdUpdate.Connection = sqlConn;
            SqlTransaction trnUpdate = null;
            try
            {

                //Open the data connection
                cmdUpdate.Connection.Open();
                //Start a transaction
                trnUpdate = cmdUpdate.Connection.BeginTransaction();
                //Assign transaction object for a pending local transaction
                cmdUpdate.Transaction = trnUpdate;

                cmdUpdate.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                cmdUpdate.Parameters.Add(new SqlParameter("@Code", SqlDbType.VarChar));
                cmdUpdate.Parameters.Add(new SqlParameter("@Description", SqlDbType.VarChar));
                cmdUpdate.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
                cmdUpdate.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));


                cmdUpdate.Parameters["@ID"].Value = ID;
                cmdUpdate.Parameters["@Code"].Value = Code;
                cmdUpdate.Parameters["@Description"].Value = Description;
                cmdUpdate.Parameters["@LastChangedBy"].Value = UserID;
                // CreatedBy and CreatedOn are not in the SET list, so an update keeps the row's
                // original creation stamp.
                cmdUpdate.Parameters["@LastChangedOn"].Value = System.DateTime.Now;

                //Execute the Update command
                cmdUpdate.ExecuteNonQuery();
                // Commits only after the UPDATE succeeds; a SqlException skips this line and the
                // change is rolled back in the catch block.
                trnUpdate.Commit();

            }
            catch (SqlException sqlError)
            {
                if (trnUpdate != null)
                    trnUpdate.Rollback();
                ErrorMsg = sqlError.Message;
                cmdUpdate.Dispose();
                if (trnUpdate != null)
                    trnUpdate.Dispose();
                return false;
            }
            finally
            {
                cmdUpdate.Dispose();
                if (trnUpdate != null)
                    trnUpdate.Dispose();
                Cursor.Current = Cursors.Default;
            }
            return true;
        }

        /// <summary>
        /// Using the network sql connection object to 
        /// Delete data for Activity
        /// </summary>
        public bool DeleteData()
        {
            //Close the connection
            if (sqlConn.State != ConnectionState.Closed)
            {
                sqlConn.Close();
            }
            //The	Delete	SQL	command
            string strSQL = "DELETE FROM ACTIVITY WHERE ID = @ID";
            SqlCommand cmdDelete = new SqlCommand();
            cmdDelete.CommandText = strSQL;
            cmdDelete.Connection = sqlConn;
            SqlTransaction trnDelete = null;
            // Unlike insert and update, the parameter is bound before the try block, so it is in
            // place before the connection opens.
            cmdDelete.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
            cmdDelete.Parameters["@ID"].Value = ID;
            try
            {
                //Open the data connection
                cmdDelete.Connection.Open();
                //Start a transaction
                trnDelete = cmdDelete.Connection.BeginTransaction();
                //Assign transaction object for a pending local transaction
                cmdDelete.Transaction = trnDelete;
                //Delete the activity
                cmdDelete.ExecuteNonQuery();
                trnDelete.Commit();
                // The cursor is reset here on success and again in the catch block on failure.
                Cursor.Current = Cursors.Default;
            }
            catch (SqlException sqlError)
            {
                if (trnDelete != null)
                    trnDelete.Rollback();
                Cursor.Current = Cursors.Default;
                ErrorMsg = sqlError.Message;
                cmdDelete.Dispose();
                if (trnDelete != null)
                    trnDelete.Dispose();
                // On any SqlException the delete is rolled back and the row remains; ErrorMsg
                // holds the reason.
                return false;
            }
            finally
            {
                cmdDelete.Dispose();
                if (trnDelete != null)
                    trnDelete.Dispose();

            }
            return true;
        }

        /// <summary>
        /// Using the network sql connection object to 
        /// Fetch  Activity from the table to populate
        /// </summary>
        public void FetchData(string strMode)
        {
            // Loads Code and Description for the current ID into this instance; it returns
            // nothing, so a caller detects failure only through ErrorMsg.
            Cursor.Current = Cursors.WaitCursor;
            //Close the connection
            if (sqlConn.State != ConnectionState.Closed)
            {
                sqlConn.Close();
            }
            //The Fetch SQL SELECT statement
            string strSQL = "SELECT * FROM ACTIVITY  WHERE ID = @ID ";
            SqlCommand cmdFetch = new SqlCommand();
            cmdFetch.CommandText = strSQL;
            cmdFetch.Connection = sqlConn;
            cmdFetch.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
            cmdFetch.Parameters["@ID"].Value = ID;
            try
            {
                //Open the data connection
                cmdFetch.Connection.Open();
                SqlDataReader sqldrRead = null;
                //Get all data that met the select criteria
                sqldrRead = cmdFetch.ExecuteReader();
                if (sqldrRead != null)
                {
                    // If several rows match, the last one read wins; if none match, Code and
                    // Description keep whatever values they held before.
                    while (sqldrRead.Read())
                    {
                        // Columns are read by name, so SELECT * relies on the table having Code
                        // and Description columns.
                        Code = sqldrRead["Code"].ToString();
                        Description = sqldrRead["Description"].ToString();
                    }
                    Cursor.Current = Cursors.Default;
                    cmdFetch.Dispose();
                }
            }
            catch (SqlException sqlError)
            {
                Cursor.Current = Cursors.Default;
                // On a SqlException the fields are left unchanged and only the error text is
                // recorded.
                ErrorMsg = sqlError.Message;
                cmdFetch.Dispose();
            }
        }

        /// <summary>
        /// Using the network connection object to check the transaction existence
        /// </summary>
        /// <returns> >Returns true if exist, otherwise false</returns>
        public Boolean IsTransactionExist()
        {
            //Close the connection
            if (sqlConn.State != ConnectionState.Closed)
            {
                sqlConn.Close();
            }
            string strSQL = "";
            //Count the work in progress records for the activity
            strSQL = "Select Count(*) as Cnt from WIP W ";
            strSQL += "Where W.ActivityID =@WIPActivityID ";
            Boolean blnFound = false;
            SqlCommand cmdFetch = new SqlCommand();
            cmdFetch.CommandText = strSQL;
            cmdFetch.Connection = sqlConn;
            // The ID is sent as a Char parameter and the server compares it with ActivityID.
            cmdFetch.Parameters.Add(new SqlParameter("@WIPActivityID", SqlDbType.Char));
            cmdFetch.Parameters["@WIPActivityID"].Value = ID;
            try
            {
                //Open the data connection
                cmdFetch.Connection.Open();
                SqlDataReader sqldrRead = null;
                //Get all data that met the select criteria
                sqldrRead = cmdFetch.ExecuteReader();
                if (sqldrRead != null)
                {
                    while (sqldrRead.Read())
                    {
                        // COUNT(*) returns a single row; for example, 2 matching WIP rows give 2
                        // >= 1, so true, and no matching rows give 0, so false.
                        if (System.Convert.ToInt32(sqldrRead["CNT"].ToString()) >= 1)
                            blnFound = true;
                    }
                    sqldrRead.Close();
                    // Returns from inside the try, so the finally block still disposes the
                    // command.
                    return blnFound;
                }
            }
            catch (SqlException sqlError)
            {
                Cursor.Current = Cursors.Default;
                ErrorMsg = sqlError.Message;
                cmdFetch.Dispose();
                // A SqlException returns false, the same answer as "no WIP rows", so only ErrorMsg
                // tells the two cases apart.
                return blnFound;
            }
            finally
            {
                cmdFetch.Dispose();
            }
            return blnFound;
        }
        /// <summary>
        /// Returns the highest ID in the Activity table, or -1 when the table is empty, the maximum
        /// is not positive, or the query fails.
        /// </summary>
        public int GetMaxID()
        {
            // Stays 0 unless a non-null maximum is read, which leads to the -1 result below.
            int intMaxID = 0;

            //Close the connection
            if (sqlConn.State != ConnectionState.Closed)
            {
                sqlConn.Close();
            }
            string strSQL = "";
            //Fetch the highest activity ID
            strSQL = "SELECT Max(ID) AS CNT from Activity ";

            SqlCommand cmdFetch = new SqlCommand();
            cmdFetch.CommandText = strSQL;
            cmdFetch.Connection = sqlConn;
            try
            {
                //Open the data connection
                cmdFetch.Connection.Open();
                SqlDataReader sqldrRead = null;
                //Get all data that met the select criteria
                sqldrRead = cmdFetch.ExecuteReader();
                if (sqldrRead != null)
                {
                    while (sqldrRead.Read())
                    {
                        // MAX over an empty table yields NULL, read as DBNull, so the conversion
                        // is skipped and intMaxID stays 0.
                        if (sqldrRead["CNT"] != DBNull.Value)
                            intMaxID = System.Convert.ToInt32(sqldrRead["CNT"].ToString());
                    }
                    sqldrRead.Close();
                    cmdFetch.Dispose();
                    // For example, IDs 3 and 7 give MAX 7, so 7 is returned; an empty table leaves
                    // 0, so -1 is returned.
                    if (intMaxID > 0)
                        return intMaxID;
                    else
                        return -1;
                }
            }
            catch (SqlException sqlError)
            {
                Cursor.Current = Cursors.Default;
                ErrorMsg = sqlError.Message;
                cmdFetch.Dispose();
                // Errors return -1, the same value as an empty table, and set ErrorMsg.
                return -1;
            }
            finally
            {
                cmdFetch.Dispose();
            }
            // Reached only when ExecuteReader returns null, since every other path returns
            // earlier.
            return intMaxID;
        }
    }
}
