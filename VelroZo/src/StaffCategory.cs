/*
 * Keeps the "STAF" group of the Category table in SQL Server for a Windows Forms screen that shows
 * the group in a DevExpress checked list. The caller sets Connection and UserID, plus Description,
 * OldDescription or ID as the chosen call needs, then calls InsertData, UpdateData, DeleteData or
 * one of the two FetchData overloads. Each write first runs a private Validate overload, which
 * uses COUNT queries on Description and GroupID to check that a name is present or absent, and
 * then writes inside its own transaction. The connection, command and transaction live in shared
 * fields that every call reassigns, so one instance should serve one call at a time. Failures come
 * back as false or an empty string, with the reason left in ErrorMsg.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using System.Collections;
namespace VelroZo
{
    /// <summary>
    /// Maintains the categories whose GroupID is "STAF". Descriptions are unique within that group,
    /// and update and delete find a row by its description rather than its ID.
    /// </summary>
    public class StaffCategory
    {
        //fields
        private int intID = 0;
        /// <summary>
        /// Holds the category text: the value InsertData stores, the new name for UpdateData and
        /// the name DeleteData looks up. It starts as "" so the Trim calls in Validate have a
        /// string to work on before the caller sets one.
        /// </summary>
        private string strDescName = "";
        /// <summary>
        /// Holds the name a row has before a rename; UpdateData finds the rows to change by this
        /// text, not by ID.
        /// </summary>
        private string strOldDescName = "";
        /// <summary>
        /// Written to CreatedBy and LastChangedBy on insert, and to LastChangedBy on update.
        /// </summary>
        private int intUserID;
        /// <summary>
        /// Set only when something fails and never cleared, so read it only after a call has
        /// returned false or an empty string.
        /// </summary>
        private string strErrMsg;
        /// <summary>
        /// Supplied by the caller; the methods open and close it around each query.
        /// </summary>
        private SqlConnection sqlConn;
        /// <summary>
        /// Replaced with a new command in every query method and disposed before the method
        /// returns.
        /// </summary>
        private SqlCommand sqlComm;
        /// <summary>
        /// Set by each write method; the catch blocks read it to decide whether to roll back.
        /// </summary>
        private SqlTransaction sqlTran;

        //properties
        public int ID
        {
            // ID is read only by the string-returning FetchData, which looks up a single row by
            // it.
            get
            {
                return intID;
            }
            set
            {
                intID = value;
            }
        }
        public string Description
        {
            get
            {
                return strDescName;
            }
            set
            {
                strDescName = value;
            }
        }
        public string OldDescription
        {
            get
            {
                return strOldDescName;
            }
            set
            {
                strOldDescName = value;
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
        /// Set-only: every method opens and closes this connection itself, so the caller supplies
        /// it but does not manage its state.
        /// </summary>
        public SqlConnection Connection
        {
            set
            {
                sqlConn = value;
            }
        }
        public string ErrorMsg
        {
            get
            {
                return strErrMsg;
            }
        }
        //validate data
        private bool Validate()
        {
            //initialize 
            bool blnTrue = true;
            //mandatory fields                 
            if (Description.Trim() == "")
            {
                // On this path the method returns before touching the database, so no query runs
                // for a blank name.
                strErrMsg = "Category Name Missing";
                blnTrue = false;
            }
            //return if error
            if (!blnTrue)
                return blnTrue;

            // Declared outside the try so the finally block can close it.
            SqlDataReader sqlReader = null;
            try
            {
                // Closes a connection left open elsewhere, because SqlConnection.Open throws if
                // the connection is already open.
                if (sqlConn.State != ConnectionState.Closed)
                    sqlConn.Close();

                // An aggregate with no GROUP BY always returns exactly one row, so the Read below
                // finds that row even when nothing matches. COUNT(Description) skips NULL
                // descriptions.
                string strSQL = "SELECT COUNT(Description) AS CNT FROM Category WHERE Description = @Description AND GROUPID = @GroupID";
                sqlComm = new SqlCommand(strSQL, sqlConn);

                sqlComm.Parameters.Add(new SqlParameter("@Description", SqlDbType.VarChar));
                // The duplicate check uses the trimmed text, but InsertData stores Description
                // untrimmed, so " Sales " passes this check and is saved with its spaces.
                sqlComm.Parameters["@Description"].Value = Description.Trim();


                sqlComm.Parameters.Add(new SqlParameter("@GroupID", SqlDbType.VarChar));
                // Every query in this class is limited to this group, so names only need to be
                // unique within it.
                sqlComm.Parameters["@GroupID"].Value = "STAF";

                sqlConn.Open();
                sqlReader = sqlComm.ExecuteReader();
                if (sqlReader.Read())
                {
                    // For example, if "Sales" already exists in the group, CNT is 1 and the insert
                    // is refused.
                    if (Convert.ToInt32(sqlReader["CNT"]) > 0)
                    {
                        strErrMsg = "This category already exists";
                        blnTrue = false;
                    }
                }

                // Returning from inside the try still runs the finally block, which closes the
                // reader and the connection.
                return blnTrue;
            }
            catch (SqlException sqlError)
            {
                strErrMsg = sqlError.Message;
                blnTrue = false;
            }
            finally
            {
                // sqlReader is still null if the failure happens before ExecuteReader.
                if (sqlReader != null) sqlReader.Close();
                sqlConn.Close();
                sqlComm.Dispose();
                // This overload never sets the wait cursor; InsertData sets it only after
                // validation has passed.
                Cursor.Current = Cursors.Default;
            }
            // Reached only after the catch block has recorded the SQL error.
            return blnTrue;
        }
        //validate data
        private bool Validate(string strDelCode)
        {
            // Used by DeleteData: the name must be non-blank and must exist in the group before
            // the delete runs.
            if (strDelCode.Trim() == "")
            {
                strErrMsg = "Category Name Missing";
                return false;
            }
            else
            {

                bool blnTrue = true;
                Cursor.Current = Cursors.WaitCursor;
                SqlDataReader sqlReader = null;
                try
                {
                    if (sqlConn.State != ConnectionState.Closed)
                        sqlConn.Close();

                    string strSQL = "SELECT COUNT(Description) AS CNT FROM Category WHERE Description = @Description AND GroupID = @GroupID ";
                    sqlComm = new SqlCommand(strSQL, sqlConn);

                    sqlComm.Parameters.Add(new SqlParameter("@Description", SqlDbType.VarChar));
                    // The name is sent untrimmed here, so it is matched exactly as the caller gave
                    // it.
                    sqlComm.Parameters["@Description"].Value = strDelCode;


                    sqlComm.Parameters.Add(new SqlParameter("@GroupID", SqlDbType.VarChar));
                    sqlComm.Parameters["@GroupID"].Value = "STAF";

                    sqlConn.Open();
                    sqlReader = sqlComm.ExecuteReader();
                    if (sqlReader.Read())
                    {
                        // A count of 0 means no row with that name exists, so there is nothing to
                        // delete.
                        if (!(Convert.ToInt32(sqlReader["CNT"]) > 0))
                        {
                            strErrMsg = "Category not Found";
                            blnTrue = false;
                        }
                    }
                    else
                    {
                        // Reached only if the query returns no row at all.
                        blnTrue = false;
                        strErrMsg = "Record not Found";
                    }
                    return blnTrue;
                }
                catch (SqlException sqlError)
                {
                    strErrMsg = sqlError.Message;
                    blnTrue = false;
                }
                finally
                {
                    if (sqlReader != null) sqlReader.Close();
                    sqlConn.Close();
                    sqlComm.Dispose();
                    Cursor.Current = Cursors.Default;
                }
                return blnTrue;
            }
        }
        //validate data
        private bool Validate(string strOldCode, string strNewCode)
        {
            // Used by UpdateData: both the current and the new name must be non-blank before any
            // query runs.
            if (strNewCode.Trim() == "")
            {
                strErrMsg = "Category Name Missing";
                return false;
            }
            else if (strOldCode.Trim() == "")
            {
                strErrMsg = "Category Name Missing";
                return false;
            }
            else
            {
                bool blnTrue = true;
                Cursor.Current = Cursors.WaitCursor;
                SqlDataReader sqlReader = null;
                try
                {
                    if (sqlConn.State != ConnectionState.Closed)
                        sqlConn.Close();

                    string strSQL = "SELECT COUNT(Description) AS CNT FROM Category WHERE Description = @Description AND GROUPID = @GroupID";
                    sqlComm = new SqlCommand(strSQL, sqlConn);

                    sqlComm.Parameters.Add(new SqlParameter("@Description", SqlDbType.VarChar));
                    // The first query checks that the row being renamed still exists under its old
                    // name.
                    sqlComm.Parameters["@Description"].Value = strOldCode;


                    sqlComm.Parameters.Add(new SqlParameter("@GroupID", SqlDbType.VarChar));
                    sqlComm.Parameters["@GroupID"].Value = "STAF";

                    sqlConn.Open();
                    sqlReader = sqlComm.ExecuteReader();
                    if (sqlReader.Read())
                    {
                        if (!(Convert.ToInt32(sqlReader["CNT"]) > 0))
                        {
                            strErrMsg = "Category not Found";
                            blnTrue = false;
                        }
                    }
                    else
                    {
                        blnTrue = false;
                        strErrMsg = "Record not Found";
                    }
                }
                catch (SqlException sqlError)
                {
                    strErrMsg = sqlError.Message;
                    blnTrue = false;
                }
                finally
                {
                    if (sqlReader != null) sqlReader.Close();
                    sqlConn.Close();
                    sqlComm.Dispose();
                    Cursor.Current = Cursors.Default;
                }

                // Stops before the duplicate check when the old name was not found or the first
                // query failed.
                if (!blnTrue)
                    return blnTrue;

                // The second query runs only when the name actually changes, so saving a category
                // without renaming it is not rejected as a duplicate of itself.
                if (strOldCode.Trim() != strNewCode.Trim())
                {
                    // This block reuses the sqlComm field and the sqlReader variable; the previous
                    // finally has already closed and disposed them.
                    try
                    {
                        if (sqlConn.State != ConnectionState.Closed)
                            sqlConn.Close();

                        string strSQL = "SELECT COUNT(Description) AS CNT FROM Category WHERE Description = @Description AND GROUPID = @GroupID";
                        sqlComm = new SqlCommand(strSQL, sqlConn);

                        sqlComm.Parameters.Add(new SqlParameter("@Description", SqlDbType.VarChar));
                        // Example: renaming "Sales" to "Admin" while an "Admin" row exists gives
                        // CNT 1, and the update is refused with "This category already exists".
                        sqlComm.Parameters["@Description"].Value = strNewCode.Trim();


                        sqlComm.Parameters.Add(new SqlParameter("@GroupID", SqlDbType.VarChar));
                        sqlComm.Parameters["@GroupID"].Value = "STAF";

                        sqlConn.Open();
                        sqlReader = sqlComm.ExecuteReader();
                        if (sqlReader.Read())
                        {
                            if (Convert.ToInt32(sqlReader["CNT"]) > 0)
                            {
                                strErrMsg = "This category already exists";
                                blnTrue = false;
                            }
                        }
                    }
                    catch (SqlException sqlError)
                    {
                        strErrMsg = sqlError.Message;
                        blnTrue = false;
                    }
                    finally
                    {
                        if (sqlReader != null) sqlReader.Close();
                        sqlConn.Close();
                        sqlComm.Dispose();
                        Cursor.Current = Cursors.Default;
                    }

                }
                // True only when the old name exists and, for a real rename, the new name is still
                // free.
                return blnTrue;
            }
        }
        //insert data
        public bool InsertData()
        {
            //Validate
            if (!Validate())
            {
                // ErrorMsg already holds the reason set by Validate.
                return false;
            }

            Cursor.Current = Cursors.WaitCursor;
            bool blnTrue = true;

            try
            {
                //create sql
                string strSQL = "INSERT INTO Category (GroupID, Description, CreatedBy, CreatedOn, LastChangedBy, LastChangedOn) ";
                strSQL += "VALUES (@GroupID, @Description, @CreatedBy, @CreatedOn, @LastChangedBy, @LastChangedOn)";
                // Validate closes the connection before it returns, so it is normally closed at
                // this point.
                if (sqlConn.State == ConnectionState.Closed)
                {
                    sqlConn.Open();
                }
                // Insert, update and delete each run in their own transaction, which is rolled
                // back on a SqlException and disposed in finally.
                sqlTran = sqlConn.BeginTransaction();
                sqlComm = new SqlCommand(strSQL, sqlConn);
                // SqlCommand must be given the pending local transaction, or ExecuteNonQuery
                // throws InvalidOperationException.
                sqlComm.Transaction = sqlTran;

                sqlComm.Parameters.Add(new SqlParameter("@GroupID", SqlDbType.VarChar));
                sqlComm.Parameters.Add(new SqlParameter("@Description", SqlDbType.VarChar));
                sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));

                sqlComm.Parameters["@GroupID"].Value = "STAF";
                sqlComm.Parameters["@Description"].Value = Description;
                sqlComm.Parameters["@CreatedBy"].Value = UserID;
                // DateTime.Now is client local time, and the two calls can differ by a few ticks.
                sqlComm.Parameters["@CreatedOn"].Value = DateTime.Now;
                sqlComm.Parameters["@LastChangedBy"].Value = UserID;
                sqlComm.Parameters["@LastChangedOn"].Value = DateTime.Now;

                sqlComm.ExecuteNonQuery();
                // The row becomes visible to other connections only after this commit.
                sqlTran.Commit();
            }
            catch (SqlException sqlError)
            {
                // Catches only SqlException; if BeginTransaction is never reached, sqlTran here
                // refers to a previous call's transaction or is null, and is not rolled back.
                if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                strErrMsg = sqlError.Message;
                blnTrue = false;
            }
            finally
            {
                // Closing the connection here leaves it ready for the next call, which opens it
                // again.
                sqlConn.Close();
                if (sqlComm != null) sqlComm.Dispose();
                if (sqlTran != null) sqlTran.Dispose();
                Cursor.Current = Cursors.Default;
            }
            // True only when the insert has been committed.
            return blnTrue;
        }
        //update data
        public bool UpdateData()
        {
            //Validate
            if (!Validate(OldDescription, Description))
            {
                // Nothing is written if the old name is missing or the new name would duplicate
                // another row.
                return false;
            }
            Cursor.Current = Cursors.WaitCursor;
            bool blnTrue = true;

            try
            {
                //create sql
                string strSQL = "UPDATE Category SET Description = @Description, ";
                strSQL += "LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn ";
                // Matches on the old description within the STAF group, so every row with that
                // text is renamed. Validate ensures at least one such row exists.
                strSQL += "WHERE Description = @OldDescription AND GroupID = @GroupID";
                if (sqlConn.State == ConnectionState.Closed)
                {
                    sqlConn.Open();
                }
                sqlTran = sqlConn.BeginTransaction();
                sqlComm = new SqlCommand(strSQL, sqlConn);
                sqlComm.Transaction = sqlTran;

                sqlComm.Parameters.Add(new SqlParameter("@GroupID", SqlDbType.VarChar));
                sqlComm.Parameters.Add(new SqlParameter("@OldDescription", SqlDbType.VarChar));
                sqlComm.Parameters.Add(new SqlParameter("@Description", SqlDbType.VarChar));
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));

                // The new name is stored as given, while Validate compared its trimmed form.
                sqlComm.Parameters["@Description"].Value = Description;
                sqlComm.Parameters["@GroupID"].Value = "STAF";
                sqlComm.Parameters["@OldDescription"].Value = OldDescription;
                sqlComm.Parameters["@LastChangedBy"].Value = UserID;
                sqlComm.Parameters["@LastChangedOn"].Value = DateTime.Now;

                // The number of affected rows is not checked, so success means only that the
                // statement ran and was committed.
                sqlComm.ExecuteNonQuery();
                sqlTran.Commit();
            }
            catch (SqlException sqlError)
            {
                if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                strErrMsg = sqlError.Message;
                blnTrue = false;
            }
            finally
            {
                sqlConn.Close();
                if (sqlComm != null) sqlComm.Dispose();
                if (sqlTran != null) sqlTran.Dispose();
                Cursor.Current = Cursors.Default;
            }
            return blnTrue;
        }
        //delete data
        public bool DeleteData()
        {
            //Validate
            if (!Validate((Description)))
            {
                // Validate checks that Description exists in the group; ErrorMsg explains a
                // refusal.
                return false;
            }

            // Unlike the insert and update methods, this one does not set the wait cursor, though
            // its finally block resets it.
            bool blnTrue = true;

            try
            {
                //create sql
                string strSQL = "DELETE FROM CateGory WHERE Description = @Description AND GroupID = @GroupID";
                if (sqlConn.State == ConnectionState.Closed)
                {
                    sqlConn.Open();
                }
                sqlTran = sqlConn.BeginTransaction();
                sqlComm = new SqlCommand(strSQL, sqlConn);
                sqlComm.Transaction = sqlTran;

                sqlComm.Parameters.Add(new SqlParameter("@Description", SqlDbType.VarChar));
                // The rows to delete are found by the exact Description text, so all rows in the
                // group with that name are removed.
                sqlComm.Parameters["@Description"].Value = Description;

                sqlComm.Parameters.Add(new SqlParameter("@GroupID", SqlDbType.VarChar));
                sqlComm.Parameters["@GroupID"].Value = "STAF";

                // The delete is committed as a single statement; rows in other groups are kept
                // because of the GroupID condition.
                sqlComm.ExecuteNonQuery();
                sqlTran.Commit();
            }
            catch (SqlException sqlError)
            {
                if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                strErrMsg = sqlError.Message;
                blnTrue = false;
            }
            finally
            {
                sqlConn.Close();
                if (sqlComm != null) sqlComm.Dispose();
                if (sqlTran != null) sqlTran.Dispose();
                Cursor.Current = Cursors.Default;
            }
            return blnTrue;
        }


        //fetch data
        public bool FetchData(CheckedListBoxControl cbx_Category, ArrayList arListIdValue)
        {
            // The caller supplies both collections; this method only appends to them.
            Cursor.Current = Cursors.WaitCursor;
            SqlDataReader sqlReader = null;
            bool blnTrue = true;
            try
            {
                if (sqlConn.State != ConnectionState.Closed)
                    sqlConn.Close();

                // Ordering by Description gives the checked list its alphabetical order, and the
                // ID list follows the same order.
                string strSQL = "SELECT ID,Description FROM Category WHERE GroupID = @GroupID ORDER BY Description";
                sqlComm = new SqlCommand(strSQL, sqlConn);

                sqlComm.Parameters.Add(new SqlParameter("@GroupID", SqlDbType.VarChar));
                sqlComm.Parameters["@GroupID"].Value = "STAF";

                sqlConn.Open();
                sqlReader = sqlComm.ExecuteReader();
                while (sqlReader.Read())
                {
                    // Fills the list and the control in the same order, so index i of
                    // arListIdValue holds the ID for item i of cbx_Category. Neither is cleared
                    // first, so repeated calls append duplicates.
                    arListIdValue.Add(sqlReader["ID"].ToString());
                    // Each description is added as plain text, so a caller maps a checked index
                    // back to its ID through arListIdValue.
                    cbx_Category.Items.Add(sqlReader["Description"].ToString());
                }
                // The reader is closed inside the try, on the success path only.
                sqlReader.Close();
            }
            catch (SqlException sqlError)
            {
                strErrMsg = sqlError.Message;
                blnTrue = false;
            }
            // The close and dispose run after the catch, without a finally, so an exception other
            // than SqlException skips them and leaves the wait cursor showing.
            sqlConn.Close();
            sqlComm.Dispose();
            Cursor.Current = Cursors.Default;
            // False only when a SqlException was caught; an empty group still returns true with
            // both collections unchanged.
            return blnTrue;
        }
        //fetch data
        public string FetchData()
        {
            // Returns the description for ID within the STAF group. When there is no match, it
            // returns "" with ErrorMsg set to "Record not Found".
            Cursor.Current = Cursors.WaitCursor;
            // Declared before the try so it can be closed on the success path.
            SqlDataReader sqlReader = null;
            // Starts as "" so a missing row or a SQL error returns an empty string instead of
            // null.
            string strDesc = "";
            try
            {
                if (sqlConn.State != ConnectionState.Closed)
                    sqlConn.Close();

                string strSQL = "SELECT ID,Description FROM Category WHERE GroupID = @GroupID AND ID = @ID";
                sqlComm = new SqlCommand(strSQL, sqlConn);

                sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                // ID must be set on the instance before this call; the lookup uses no other
                // property.
                sqlComm.Parameters["@ID"].Value = ID;

                sqlComm.Parameters.Add(new SqlParameter("@GroupID", SqlDbType.VarChar));
                sqlComm.Parameters["@GroupID"].Value = "STAF";

                sqlConn.Open();
                sqlReader = sqlComm.ExecuteReader();
                if (sqlReader.Read())
                {
                    // ID is expected to be unique, so only the first row read is used.
                    strDesc = sqlReader["Description"].ToString();
                }
                else
                {
                    // The caller tells a missing row apart from a real description by the empty
                    // result and this message.
                    strErrMsg = "Record not Found";
                }
                sqlReader.Close();
            }
            catch (SqlException sqlError)
            {
                // A SqlException also leaves the result as "", with the server's message in
                // ErrorMsg.
                strErrMsg = sqlError.Message;
            }
            sqlConn.Close();
            sqlComm.Dispose();
            Cursor.Current = Cursors.Default;
            // Returns the description, or "" when nothing was found or the query failed.
            return strDesc;
        }
    }
}
