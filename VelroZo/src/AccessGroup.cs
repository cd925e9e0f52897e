/*
 * Reads and writes rows of the AccessGroup table and clears related AccessRight rows through a
 * SqlConnection that the caller must assign to Connection before any data call. One instance
 * carries a single group's AccessGroupID and Description, plus the acting UserID that is stamped
 * into the audit columns. Every write method wraps its SQL in a transaction held in the shared
 * sqlTran field, and each call replaces the shared sqlComm and sqlTran fields. Failures are
 * reported by returning false, or null for the grid, with the error text left in ErrorMsg. The
 * data methods show the WinForms wait cursor while they run.
 */
namespace VelroZo
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Windows.Forms;

    public class AccessGroup
    {
        /// <summary>
        /// Key of the group row. It is 0 until InsertData or the caller sets it, and FetchData
        /// treats any value not above 0 as "no filter".
        /// </summary>
        int intAccessGroupID;
        string strDescription;
        /// <summary>
        /// Only closed by these methods, never disposed, so the caller keeps ownership of the
        /// connection object.
        /// </summary>
        SqlConnection sqlConn;
        /// <summary>
        /// Each data method replaces this field with a new command, so calls on one instance must
        /// not overlap.
        /// </summary>
        SqlCommand sqlComm;
        /// <summary>
        /// Replaced by each transactional method. The rollback checks in the catch blocks read it,
        /// so a value left over from an earlier call can still be present there.
        /// </summary>
        SqlTransaction sqlTran;
        /// <summary>
        /// Acting user's ID, written into CreatedBy and LastChangedBy on insert and into
        /// LastChangedBy on update.
        /// </summary>
        int intUserID;
        /// <summary>
        /// Not cleared on success, so it is only meaningful right after a call returns false or
        /// null.
        /// </summary>
        string strErrMsg;

        /// <summary>
        /// This is a method to AccessGroupID property
        /// </summary>
        public int AccessGroupID
        {
            get { return intAccessGroupID; }
            set { intAccessGroupID = value; }
        }

        /// <summary>
        /// This is a method to Description property
        /// </summary>
        public string Description
        {
            get { return strDescription; }
            set { strDescription = value; }
        }

        /// <summary>
        /// This is a method to UserID property
        /// </summary>
        public int UserID
        {
            get { return intUserID; }
            set { intUserID = value; }
        }

        public SqlConnection Connection
        {
            get
            {
                return sqlConn;
            }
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
            set
            {
                strErrMsg = value;
            }
        }

        /// <summary>
        /// Starts with ID 0, an empty description, UserID 0 and no connection, so Connection must
        /// be set before any data method is called.
        /// </summary>
        public AccessGroup()
        {
            Initialize();
        }

        private void Initialize()
        {
            AccessGroupID = 0;
            Description = "";
            sqlConn = null;
            sqlComm = null;
            sqlTran = null;
            UserID = 0;
            ErrorMsg = "";
        }

        private bool Validate()
        {
            return true;
        }

        /// <summary>
        /// Inserts a new group from Description and UserID and, on success, sets AccessGroupID to
        /// the key the server generated.
        /// </summary>
        public bool InsertData()
        {
            string strSql;
            SqlDataReader sqlReader = null;

            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // Closing first means Open cannot hit an already-open connection, which
                // SqlConnection rejects with InvalidOperationException.
                if (sqlConn.State == System.Data.ConnectionState.Open)
                {
                    sqlConn.Close();
                }
                sqlConn.Open();
                sqlTran = sqlConn.BeginTransaction();
                sqlComm = new SqlCommand();
                sqlComm.Connection = Connection;
                sqlComm.Transaction = sqlTran;

                // The INSERT and the SELECT @@IDENTITY run as one batch, so the reader's first row
                // carries the new ID in the same round trip.
                strSql = "";
                strSql = strSql + "INSERT INTO AccessGroup (";
                strSql = strSql + "Description, AccessLevel, CreatedBy, CreatedOn, LastChangedBy, LastChangedOn) ";
                strSql = strSql + "Values(@Description, @AccessLevel, @CreatedBy, @CreatedOn, @LastChangedBy, @LastChangedOn) ";
                strSql = strSql + "SELECT @@IDENTITY AS ID";

                sqlComm.CommandText = strSql;

                sqlComm.Parameters.Add(new SqlParameter("@Description", SqlDbType.VarChar));
                sqlComm.Parameters["@Description"].Value = Description;
                sqlComm.Parameters.Add(new SqlParameter("@AccessLevel", SqlDbType.Int));
                // AccessLevel is always written as 0, and no property feeds it.
                sqlComm.Parameters["@AccessLevel"].Value = 0;
                sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
                sqlComm.Parameters["@CreatedBy"].Value = UserID;
                sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
                // DateTime.Today has a midnight time part, so CreatedOn and LastChangedOn record
                // the date only.
                sqlComm.Parameters["@CreatedOn"].Value = DateTime.Today;
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
                sqlComm.Parameters["@LastChangedBy"].Value = UserID;
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));
                sqlComm.Parameters["@LastChangedOn"].Value = DateTime.Today;

                sqlReader = sqlComm.ExecuteReader();
                // If no row comes back, AccessGroupID keeps whatever value it had before the call.
                if (sqlReader.Read())
                    AccessGroupID = Convert.ToInt32(sqlReader["ID"]);
                // The reader must be closed before Commit, because the connection cannot run other
                // work while a reader is open on it.
                sqlReader.Close();
                sqlTran.Commit();
                sqlComm.Dispose();
                Connection.Close();
                Cursor.Current = Cursors.Default;
                return true;
            }
            catch (SqlException err)
            {
                strErrMsg = err.Message.ToString();
                // SqlTransaction.Connection becomes null once a transaction is committed or rolled
                // back, so this check skips a transaction that is already finished or stale from
                // an earlier call.
                if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                if (sqlComm != null) sqlComm.Dispose();
                Connection.Close();
                Cursor.Current = Cursors.Default;
                return false;
            }
        }

        /// <summary>
        /// Updates Description and the last-changed audit columns of the row whose ID equals
        /// AccessGroupID. The affected row count is not read, so an ID that matches nothing still
        /// returns true.
        /// </summary>
        public bool UpdateData()
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                if (Connection.State == System.Data.ConnectionState.Open)
                {
                    Connection.Close();
                }
                Connection.Open();
                sqlTran = sqlConn.BeginTransaction();
                sqlComm = new SqlCommand();
                sqlComm.Connection = Connection;
                sqlComm.Transaction = sqlTran;

                string strSql;

                strSql = "";
                strSql = strSql + "UPDATE AccessGroup SET ";
                strSql = strSql + "Description = @Description, ";
                strSql = strSql + "LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn ";
                strSql = strSql + "WHERE ID = @ID ";

                sqlComm.CommandText = strSql;

                sqlComm.Parameters.Add(new SqlParameter("@Description", SqlDbType.VarChar));
                sqlComm.Parameters["@Description"].Value = Description;
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.VarChar));
                sqlComm.Parameters["@LastChangedBy"].Value = UserID;
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));
                sqlComm.Parameters["@LastChangedOn"].Value = DateTime.Today;
                sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                sqlComm.Parameters["@ID"].Value = AccessGroupID;

                sqlComm.ExecuteNonQuery();
                sqlTran.Commit();
                sqlComm.Dispose();
                Connection.Close();
                Cursor.Current = Cursors.Default;
                return true;
            }
            catch (Exception err)
            {
                strErrMsg = err.ToString();
                if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                if (sqlComm != null) sqlComm.Dispose();
                Connection.Close();
                Cursor.Current = Cursors.Default;
                return false;
            }
        }

        /// <summary>
        /// Loads Description for AccessGroupID. It returns false with "No Record Found" when the
        /// query yields no row.
        /// </summary>
        public bool FetchData()
        {
            string strSql;
            SqlDataReader sqlReader = null;

            Cursor.Current = Cursors.WaitCursor;
            try
            {
                sqlComm = new SqlCommand();
                sqlComm.Connection = Connection;

                strSql = "Select ";
                strSql = strSql + "AG.Description ";
                strSql = strSql + "From AccessGroup AG ";

                // With AccessGroupID 0, the SELECT has no WHERE clause, so Description comes from
                // whichever row the server returns first, and the method returns true if the table
                // has any rows.
                if (AccessGroupID > 0)
                {
                    strSql = strSql + "WHERE AG.ID = @ID";
                }

                sqlComm.CommandText = strSql;

                // The @ID parameter is added only when the WHERE clause was added, which keeps the
                // parameters matching the SQL text.
                if (AccessGroupID > 0)
                {
                    sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                    sqlComm.Parameters["@ID"].Value = AccessGroupID;
                }
                if (Connection.State == System.Data.ConnectionState.Open)
                {
                    Connection.Close();
                }
                Connection.Open();
                sqlReader = sqlComm.ExecuteReader();

                if (sqlReader.Read())
                {
                    // Only Description is read. AccessGroupID stays as it was set by the caller.
                    Description = Convert.ToString(sqlReader["Description"]);
                    sqlReader.Close();
                    sqlComm.Dispose();
                    Connection.Close();
                    Cursor.Current = Cursors.Default;
                    return true;
                }
                else
                {
                    sqlReader.Close();
                    sqlComm.Dispose();
                    Connection.Close();
                    ErrorMsg = "No Record Found";
                    Cursor.Current = Cursors.Default;
                    return false;
                }
            }
            catch (SqlException err)
            {
                ErrorMsg = err.ToString();
                sqlComm.Dispose();
                Connection.Close();
                Cursor.Current = Cursors.Default;
                return false;
            }
            finally
            {
            }

        }

        /// <summary>
        /// Returns every group sorted by Description as a two-column table for display. An empty
        /// AccessGroup table gives an empty DataTable, and a SqlException gives null.
        /// </summary>
        public DataTable FetchGridData()
        {
            string strSql;
            DataTable dataTable = null;
            SqlDataReader sqlReader = null;

            Cursor.Current = Cursors.WaitCursor;

            strSql = "";
            strSql = strSql + "Select * FROM AccessGroup ";
            strSql = strSql + "Order By Description";

            try
            {
                sqlComm = new SqlCommand();
                sqlComm.Connection = this.Connection;
                sqlComm.CommandText = strSql;
                if (Connection.State == System.Data.ConnectionState.Open)
                {
                    Connection.Close();
                }
                Connection.Open();
                sqlReader = sqlComm.ExecuteReader();

                dataTable = new DataTable();
                // The table's ID column is renamed AccessGroupID, so consumers must use that name,
                // not ID.
                dataTable.Columns.Add("AccessGroupID", System.Type.GetType("System.Int32"));
                dataTable.Columns.Add("Description", System.Type.GetType("System.String"));

                while (sqlReader.Read())
                {
                    dataTable.Rows.Add(
                       Convert.ToInt32(sqlReader["ID"]),
                       Convert.ToString(sqlReader["Description"])
                    );
                }
                sqlReader.Close();
                sqlComm.Dispose();
                Connection.Close();
                Cursor.Current = Cursors.Default;

                return dataTable;
            }
            catch (SqlException err)
            {
                ErrorMsg = err.ToString();
                if (sqlReader != null) sqlReader.Close();
                sqlComm.Dispose();
                // The catch only runs before the return, so a partly filled table is disposed and
                // never handed to the caller.
                if (dataTable != null) dataTable.Dispose();
                Connection.Close();
                Cursor.Current = Cursors.Default;
                return null;
            }
            finally
            {
            }
        }
        /// <summary>
        /// Reports whether a group can be removed, judged only by whether any STAFF row has
        /// AccessGrpID equal to the argument. When it cannot, ErrorMsg explains why.
        /// </summary>
        public bool IsAccessGroupDeletable(int intAccGrpID)
        {
            if (IsAccessGroupExists("STAFF", "AccessGrpID", intAccGrpID))
            {
                ErrorMsg = "There are one or more Staff under this Access Group, cannot delete";
                return false;
            }
            else
                return true;
        }
        /// <summary>
        /// Counts the rows of strTableName whose strFieldName equals iID and returns true when the
        /// count is above zero. The table and field names are pasted into the SQL text and only the
        /// ID is a parameter, so callers pass fixed names, as IsAccessGroupDeletable does.
        /// </summary>
        private bool IsAccessGroupExists(string strTableName, string strFieldName, int iID)
        {
            int iTotal = 0;
            SqlDataReader sqlReader = null;

            string strSql = "";
            strSql = "";
            strSql = strSql + "SELECT COUNT(ID) AS RECCOUNT from ";
            strSql = strSql + strTableName + " Where " + strFieldName + " = @ID";

            try
            {
                sqlComm = new SqlCommand(strSql, sqlConn);
                // Any state other than Closed is closed first, so the Open call further down
                // starts from a closed connection.
                if (sqlComm.Connection.State != ConnectionState.Closed)
                {
                    sqlComm.Connection.Close();
                }
                sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                sqlComm.Parameters["@ID"].Value = iID;

                sqlComm.Connection.Open();
                sqlReader = sqlComm.ExecuteReader();
                if (sqlReader.Read())
                {
                    // Example: three staff rows in the group give RECCOUNT 3, so iTotal is 3 and
                    // the method returns true.
                    iTotal = Convert.ToInt32(sqlReader["RECCOUNT"].ToString());
                }
                sqlReader.Close();
                sqlComm.Connection.Close();
                sqlComm.Dispose();

                if (iTotal > 0) return true;
                return false;
            }
            catch (Exception err)
            {
                sqlComm.Connection.Close();
                ErrorMsg = err.ToString();
                return false;
            }
        }
        /// <summary>
        /// This is a method to DeleteAccessRight
        /// </summary>
        public bool DeleteAccessRight(int intAccGroupID, string strAccessType)
        {
            string strSql;

            Cursor.Current = Cursors.WaitCursor;
            try
            { 
                    if (Connection.State == System.Data.ConnectionState.Open) Connection.Close();
                    Connection.Open();
                    sqlTran = Connection.BeginTransaction();
            
                sqlComm = new SqlCommand();

                sqlComm.Transaction = sqlTran;
                sqlComm.Connection = Connection;

                strSql = "DELETE FROM AccessRight WHERE AccessGroupID = @AccessGroupID and AccessType = @AccessType";
                sqlComm.CommandText = strSql;

                sqlComm.Parameters.Add(new SqlParameter("@AccessGroupID", SqlDbType.Int));
                sqlComm.Parameters["@AccessGroupID"].Value = intAccGroupID;
                // SqlDbType.Char sends the type as a fixed-length character value, which the
                // server compares against AccessType.
                sqlComm.Parameters.Add(new SqlParameter("@AccessType", SqlDbType.Char));
                sqlComm.Parameters["@AccessType"].Value = strAccessType;
                sqlComm.ExecuteNonQuery();
                sqlComm.Parameters.Clear();

                sqlTran.Commit();
                sqlComm.Dispose();
                Cursor.Current = Cursors.Default;
                return true;
            }
            catch (SqlException err)
            {
                ErrorMsg = err.ToString();
                if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                if (sqlComm != null) sqlComm.Dispose();
                Cursor.Current = Cursors.Default;
                return false;
            }
            finally
            {
            }
        }
        /// <summary>
        /// Deletes every AccessRight row, across all groups and access types, in one transaction.
        /// The connection is left open afterwards.
        /// </summary>
        public bool DeleteAllAccessRight()
        {
            string strSql;

            Cursor.Current = Cursors.WaitCursor;
            try
            {
                if (Connection.State == System.Data.ConnectionState.Open) Connection.Close();
                Connection.Open();
                sqlTran = Connection.BeginTransaction();

                sqlComm = new SqlCommand();

                sqlComm.Transaction = sqlTran;
                sqlComm.Connection = Connection;

                strSql = "DELETE FROM AccessRight ";
                sqlComm.CommandText = strSql;

                sqlComm.ExecuteNonQuery();
                sqlComm.Parameters.Clear();

                sqlTran.Commit();
                sqlComm.Dispose();
                Cursor.Current = Cursors.Default;
                return true;
            }
            catch (SqlException err)
            {
                ErrorMsg = err.ToString();
                if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                if (sqlComm != null) sqlComm.Dispose();
                Cursor.Current = Cursors.Default;
                return false;
            }
            finally
            {
            }
        }
        /// <summary>
        /// Removes the group's 'Group'-type access rights and then the group row itself in one
        /// transaction, keyed on AccessGroupID. It does not itself call IsAccessGroupDeletable.
        /// </summary>
        public bool DeleteData()
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                sqlComm = new SqlCommand();
                // Unlike the other methods, this one reuses an already-open connection instead of
                // closing and reopening it.
                if (Connection.State == System.Data.ConnectionState.Closed)
                {
                    Connection.Open();
                }

                sqlTran = sqlConn.BeginTransaction();
                sqlComm.Connection = Connection;
                sqlComm.Transaction = sqlTran;

                string strSql = "DELETE FROM AccessRight WHERE AccessType = 'Group' and AccessGroupID = @AccessGroupID";
                sqlComm.CommandText = strSql;
                sqlComm.Parameters.Add(new SqlParameter("@AccessGroupID", SqlDbType.Int));
                sqlComm.Parameters["@AccessGroupID"].Value = this.AccessGroupID;
                sqlComm.ExecuteNonQuery();
                // The command is reused for the second DELETE, so clearing leaves only the @ID
                // parameter that statement needs.
                sqlComm.Parameters.Clear();

                strSql = "DELETE FROM AccessGroup WHERE ID = @ID";
                sqlComm.CommandText = strSql;
                sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                sqlComm.Parameters["@ID"].Value = this.AccessGroupID;
                sqlComm.ExecuteNonQuery();
                sqlComm.Parameters.Clear();

                sqlTran.Commit();
                sqlComm.Dispose();
                Connection.Close();
                Cursor.Current = Cursors.Default;
                return true;
            }
            catch (SqlException err)
            {
                // Rolling back here undoes the AccessRight delete if the AccessGroup delete fails,
                // so either both deletes take effect or neither does.
                if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                ErrorMsg = err.ToString();
                sqlComm.Dispose();
                Connection.Close();
                Cursor.Current = Cursors.Default;
                return false;
            }
            finally
            {
            }
        }
    }
}
