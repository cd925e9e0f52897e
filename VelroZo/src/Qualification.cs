/*
 * Reads and writes rows of a SQL Server Qualification table, using each row's Description text as
 * its key for insert, rename and delete, and its ID for a single lookup. Callers set Connection,
 * and then Description, OldDescription, UserID or ID, before calling a public method. Each write
 * first runs one of three private Validate overloads, which count matching descriptions. Any
 * failure leaves text in ErrorMsg and returns false or an empty string. Every method opens the
 * shared connection itself, reuses the sqlComm and sqlTran fields, and closes the connection when
 * it finishes.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Collections;
using DevExpress.XtraEditors;

namespace VelroZo
{
    public class Qualification
    {
        /// <summary>
        /// Current qualification name: the new value for an insert or rename, and the key that
        /// DeleteData matches on.
        /// </summary>
        private string strDescName = "";
        /// <summary>
        /// Name the row has before a rename; UpdateData uses it as the WHERE key, so it must match
        /// a stored Description exactly.
        /// </summary>
        private string strOldDescName = "";
        /// <summary>
        /// Row key used only by the single-row FetchData overload.
        /// </summary>
        private int intID = 0;
        /// <summary>
        /// Stored as CreatedBy on insert and as LastChangedBy on insert and update.
        /// </summary>
        private int intUserID = 0;
        /// <summary>
        /// Only failure paths assign this. It is not cleared when a later call succeeds, so read it
        /// only after a false or empty return.
        /// </summary>
        private string strErrMsg = "";

        /// <summary>
        /// Every method reassigns these fields, so one instance cannot run two operations at the
        /// same time.
        /// </summary>
        private SqlConnection sqlConn;
        private SqlCommand sqlComm;
        private SqlTransaction sqlTran;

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
        /// Write-only, and it must be set before any data method runs; otherwise the first
        /// sqlConn.State access throws NullReferenceException.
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

        /// <summary>
        /// Insert check: rejects a blank or whitespace-only name, then counts rows whose
        /// Description equals the trimmed name, and treats any count above zero as a duplicate. For
        /// example, " MBA " is looked up as "MBA".
        /// </summary>
        private bool Validate()
        {
            bool success = true;

            if (Description.Trim() == "")
            {
                strErrMsg = "Qualification Name Missing";
                success = false;
            }

            // Returns before touching the database, so a blank name costs no query.
            if ( ! success )
                return success;

            SqlDataReader loader = null;

            try
            {
                // Open throws InvalidOperationException on a connection that is already open, so
                // any open state is closed first.
                if (sqlConn.State != System.Data.ConnectionState.Closed)
                {
                    sqlConn.Close();
                }

                string strSQL;

                strSQL = "SELECT COUNT(Description) AS CNT FROM Qualification WHERE Description = @Description";

                sqlComm = new SqlCommand(strSQL, sqlConn);
                sqlComm.Parameters.Add(new SqlParameter("@Description", SqlDbType.VarChar));
                sqlComm.Parameters["@Description"].Value = this.Description.Trim();
                sqlConn.Open();
                loader = sqlComm.ExecuteReader();

                // COUNT returns exactly one row, so Read normally succeeds, and the result depends
                // only on CNT.
                if (loader.Read())
                {
                    if (Convert.ToInt32(loader["CNT"]) > 0)
                    {
                        this.strErrMsg = "This qualification already exists";
                        success = false;
                    }
                }
            }
            catch (SqlException sqlErr)
            {
                strErrMsg = sqlErr.Message;
                success = false;
            }
            finally
            {
                // The reader is closed before the connection and the command are released, and the
                // cursor is reset even on error.
                if (loader != null)
                    loader.Close();
                sqlConn.Close();
                sqlComm.Dispose();
                Cursor.Current = Cursors.Default;
            }

            return success ;
        }

        /// <summary>
        /// Delete check: the given name must exist. A blank name fails at once; otherwise a count
        /// of zero, or no row at all, fails with a not-found message. The name is passed to the
        /// query untrimmed.
        /// </summary>
        private bool Validate(string strDelCode)
        {
            bool success = true;

            if (strDelCode.Trim() == "")
            {
                strErrMsg = "Qualification Name Missing";
                return false;
            }

            Cursor.Current = Cursors.WaitCursor;

            SqlDataReader loader = null;

            try
            {
                if (sqlConn.State != System.Data.ConnectionState.Closed)
                {
                    sqlConn.Close();
                }

                string strSQL;

                strSQL = "SELECT COUNT(Description) AS CNT FROM Qualification WHERE Description = @Description";

                sqlComm = new SqlCommand(strSQL, sqlConn);
                sqlComm.Parameters.Add(new SqlParameter("@Description", SqlDbType.VarChar));
                sqlComm.Parameters["@Description"].Value = strDelCode;
                sqlConn.Open();
                loader = sqlComm.ExecuteReader();

                if (loader.Read())
                {
                    // CNT of 0 means no row has this description.
                    if (Convert.ToInt32(loader["CNT"]) < 1)
                    {
                        strErrMsg = "Qualification Name not Found";
                        success = false;
                    }
                }
                else
                {
                    // Reached only if the COUNT query returns no row.
                    success = false;
                    strErrMsg = "Record not Found";
                }
            }
            catch (SqlException sqlErr)
            {
                strErrMsg = sqlErr.Message;
                success = false;
            }
            finally
            {
                if (loader != null)
                    loader.Close();
                sqlConn.Close();
                sqlComm.Dispose();
                Cursor.Current = Cursors.Default;
            }

            return success;
        }


        /// <summary>
        /// Rename check in two phases. The old name must exist; then, if the trimmed names differ,
        /// the new name must not exist yet. For example, old "BSc" and new "MSc" when "MSc" is
        /// already stored gives a count of 1 and "This qualification already exists".
        /// </summary>
        private bool Validate(string strOldCode, string strNewCode)
        {
            if (strNewCode.Trim() == "")
            {
                strErrMsg = "Qualification Name Missing";
                return false;
            }

            if (strOldCode.Trim() == "")
            {
                strErrMsg = "Qualification Name Missing";
                return false;
            }

            // Both blank checks return before this, so blank input never changes the cursor.
            bool success = true;
            Cursor.Current = Cursors.WaitCursor;

            SqlDataReader loader = null;

            try
            {
                if (sqlConn.State != System.Data.ConnectionState.Closed)
                {
                    sqlConn.Close();
                }

                string strSQL;

                strSQL = "SELECT COUNT(Description) AS CNT FROM Qualification WHERE Description = @Description";

                sqlComm = new SqlCommand(strSQL, sqlConn);
                sqlComm.Parameters.Add(new SqlParameter("@Description", SqlDbType.VarChar));
                // Looked up untrimmed, so an old name with extra spaces counts as not found unless
                // it is stored that way.
                sqlComm.Parameters["@Description"].Value = strOldCode;
                sqlConn.Open();
                loader = sqlComm.ExecuteReader();

                if (loader.Read())
                {
                    if (Convert.ToInt32(loader["CNT"]) < 1)
                    {
                        strErrMsg = "Qualification Name not Found";
                        success = false;
                    }
                }
            }
            catch (SqlException sqlErr)
            {
                strErrMsg = sqlErr.Message;
                success = false;
            }
            finally
            {
                if (loader != null)
                    loader.Close();
                sqlConn.Close();
                sqlComm.Dispose();
                Cursor.Current = Cursors.Default;
            }

            // Old "BSc" and new "BSc " trim to the same text, so the duplicate check is skipped.
            // Otherwise the new name would match its own row and block a rename that only changes
            // whitespace. This phase runs even after the first phase has failed, so ErrorMsg holds
            // the message of the last check that failed.
            if (strNewCode.Trim() != strOldCode.Trim())
            {
                try
                {
                    if (sqlConn.State != System.Data.ConnectionState.Closed)
                    {
                        sqlConn.Close();
                    }

                    string strSQL;

                    strSQL = "SELECT COUNT(Description) AS CNT FROM Qualification WHERE Description = @Description";

                    sqlComm = new SqlCommand(strSQL, sqlConn);
                    sqlComm.Parameters.Add(new SqlParameter("@Description", SqlDbType.VarChar));
                    sqlComm.Parameters["@Description"].Value = strNewCode;
                    sqlConn.Open();
                    loader = sqlComm.ExecuteReader();

                    if (loader.Read())
                    {
                        if (Convert.ToInt32(loader["CNT"]) > 0)
                        {
                            this.strErrMsg = "This qualification already exists";
                            success = false;
                        }
                    }
                }
                catch (SqlException sqlErr)
                {
                    strErrMsg = sqlErr.Message;
                    success = false;
                }
                finally
                {
                    if (loader != null)
                        loader.Close();
                    sqlConn.Close();
                    sqlComm.Dispose();
                    Cursor.Current = Cursors.Default;
                }
            }

            return success;
        }

        /// <summary>
        /// Validates, then inserts one row inside a transaction. The creator and last-changer are
        /// both UserID, and both timestamps come from separate DateTime.Now calls.
        /// </summary>
        public bool InsertData()
        {
            if (!Validate())
            {
                return false;
            }

            bool success = true;
            string strSQL;

            try
            {
                Cursor.Current = Cursors.WaitCursor;
                strSQL  = "INSERT INTO Qualification (Description, CreatedBy, CreatedOn, LastChangedBy, LastChangedOn) ";
                strSQL += "VALUES (@Description, @CreatedBy, @CreatedOn, @LastChangedBy, @LastChangedOn)";

                // Validate always closes the connection in its finally block, so it is normally
                // closed here. BeginTransaction needs an open connection.
                if (sqlConn.State == ConnectionState.Closed)
                {
                    sqlConn.Open();
                }
                sqlTran = sqlConn.BeginTransaction();

                sqlComm = new SqlCommand(strSQL, sqlConn);
                // SqlCommand refuses to execute on a connection with a pending transaction unless
                // the command is enlisted in it.
                sqlComm.Transaction = sqlTran;
                sqlComm.Parameters.Add(new SqlParameter("@Description", SqlDbType.VarChar));
                sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));

                sqlComm.Parameters["@Description"].Value = this.Description;
                sqlComm.Parameters["@CreatedBy"].Value = this.UserID;
                sqlComm.Parameters["@CreatedOn"].Value = DateTime.Now;
                sqlComm.Parameters["@LastChangedBy"].Value = this.UserID;
                sqlComm.Parameters["@LastChangedOn"].Value = DateTime.Now;

                sqlComm.ExecuteNonQuery();
                sqlTran.Commit();
            }
            catch (SqlException sqlErr)
            {
                // sqlTran may still hold a finished transaction from an earlier call when the
                // failure comes before BeginTransaction. A finished transaction's Connection is
                // null, so no rollback is tried on it.
                if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                strErrMsg = sqlErr.Message;
                success = false;
            }
            finally
            {
                // The connection is closed on both success and failure, so the next call starts
                // from a closed state.
                sqlConn.Close();
                if (sqlComm != null) sqlComm.Dispose();
                if (sqlTran != null) sqlTran.Dispose();
                Cursor.Current = Cursors.Default;
            }

            return success;
        }

        /// <summary>
        /// Renames every row whose Description equals OldDescription to Description, and stamps
        /// LastChangedBy and LastChangedOn. CreatedBy and CreatedOn are left unchanged.
        /// </summary>
        public bool UpdateData()
        {
            if (!Validate(OldDescription, Description))
            {
                return false;
            }

            bool success = true;
            string strSQL;
            

            try
            {
                Cursor.Current = Cursors.WaitCursor;
                strSQL  = "UPDATE Qualification SET Description = @Description, ";
                strSQL += "LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn ";
                // Rows are matched by name, not by ID, so OldDescription must hold the stored name
                // exactly.
                strSQL += "WHERE Description = @OldDescription ";

                if (sqlConn.State == ConnectionState.Closed)
                {
                    sqlConn.Open();
                }
                sqlTran = sqlConn.BeginTransaction();

                sqlComm = new SqlCommand(strSQL, sqlConn);
                sqlComm.Transaction = sqlTran;
                sqlComm.Parameters.Add(new SqlParameter("@OldDescription", SqlDbType.VarChar));
                sqlComm.Parameters.Add(new SqlParameter("@Description", SqlDbType.VarChar));
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));

                sqlComm.Parameters["@Description"].Value = this.Description;
                // Parameters are filled by name, so the order they were added in does not matter.
                sqlComm.Parameters["@OldDescription"].Value = this.OldDescription;
                sqlComm.Parameters["@LastChangedBy"].Value = this.UserID;
                sqlComm.Parameters["@LastChangedOn"].Value = DateTime.Now;

                sqlComm.ExecuteNonQuery();
                sqlTran.Commit();
            }
            catch (SqlException sqlErr)
            {
                if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                strErrMsg = sqlErr.Message;
                success = false;
            }
            finally
            {
                sqlConn.Close();
                if (sqlComm != null) sqlComm.Dispose();
                if (sqlTran != null) sqlTran.Dispose();
                Cursor.Current = Cursors.Default;
            }

            return success;
        }


        /// <summary>
        /// Confirms the name exists, then deletes every row whose Description equals Description,
        /// inside a transaction.
        /// </summary>
        public bool DeleteData()
        {
            // The existence check is a separate query run before the transaction starts.
            if (!Validate(Description))
            {
                return false;
            }

            bool success = true;
            string strSQL;

            try
            {
                Cursor.Current = Cursors.WaitCursor;
                strSQL = "DELETE FROM Qualification WHERE Description = @Description";

                if (sqlConn.State == ConnectionState.Closed)
                {
                    sqlConn.Open();
                }
                sqlTran = sqlConn.BeginTransaction();

                sqlComm = new SqlCommand(strSQL, sqlConn);
                sqlComm.Transaction = sqlTran;
                sqlComm.Parameters.Add(new SqlParameter("@Description", SqlDbType.VarChar));
                sqlComm.Parameters["@Description"].Value = Description;

                sqlComm.ExecuteNonQuery();
                sqlTran.Commit();
            }
            catch (SqlException sqlErr)
            {
                if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                strErrMsg = sqlErr.Message;
                success = false;
            }
            finally
            {
                sqlConn.Close();
                if (sqlComm != null) sqlComm.Dispose();
                if (sqlTran != null) sqlTran.Dispose();
                Cursor.Current = Cursors.Default;
            }

            return success;
        }

        /// <summary>
        /// Returns the Description of the row whose key equals ID. If there is no such row, or a
        /// SqlException occurs, it returns an empty string and sets ErrorMsg.
        /// </summary>
        public string FetchData()
        {
            string strSQL;
            string strRetValue = "";
            
            Cursor.Current = Cursors.WaitCursor;
            SqlDataReader loader = null;


            try
            {
                // Same close-before-open step as in Validate, because this method opens the
                // connection itself.
                if (sqlConn.State != ConnectionState.Closed)
                {
                    sqlConn.Close();
                }

                strSQL = "SELECT Description FROM Qualification WHERE ID = @ID";

                sqlComm = new SqlCommand(strSQL, sqlConn);
                sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                sqlComm.Parameters["@ID"].Value = ID;
                sqlConn.Open();
                loader = sqlComm.ExecuteReader();

                if (loader.Read())
                {
                    strRetValue = loader["Description"].ToString();
                }
                else
                {
                    strErrMsg = "Record not Found";
                }

                // The reader is closed inside the try, so on success it is released before the
                // connection.
                loader.Close();
            }
            catch (SqlException sqlErr)
            {
                strErrMsg = sqlErr.Message;
            }

            // These steps sit after the catch rather than in a finally block, so they run after
            // success or a SqlException.
            sqlConn.Close();
            sqlComm.Dispose();
            Cursor.Current = Cursors.Default;

            return strRetValue;
        }

        /// <summary>
        /// Appends every row, sorted by Description, to the control's items and to arListIdValue.
        /// Element i of the list holds the ID (as a string) of item i in the control. Neither is
        /// cleared first, so calling this twice duplicates the entries.
        /// </summary>
        public bool FetchData(DevExpress.XtraEditors.CheckedListBoxControl cbx_Qualification, ArrayList arListIdValue)
        {
            bool success = true;
            string strSQL;
            
            Cursor.Current = Cursors.WaitCursor;
            SqlDataReader loader = null;

            try
            {
                if (sqlConn.State != ConnectionState.Closed)
                {
                    sqlConn.Close();
                }

                // Sorting in SQL fixes the display order, and the index pairing between the two
                // lists depends on it.
                strSQL = "SELECT ID,Description FROM Qualification ORDER BY Description";

                sqlComm = new SqlCommand(strSQL, sqlConn);
                sqlConn.Open();
                loader = sqlComm.ExecuteReader();

                while (loader.Read())
                {
                    // The ID and the description are added together in each iteration, which keeps
                    // the two collections the same length.
                    arListIdValue.Add(loader["ID"].ToString());
                    cbx_Qualification.Items.Add(loader["Description"].ToString());
                }
                loader.Close();
            }
            catch (SqlException sqlErr)
            {
                // A failure midway leaves the rows read so far in both collections.
                strErrMsg = sqlErr.Message;
                success = false;
            }

            sqlConn.Close();
            sqlComm.Dispose();
            Cursor.Current = Cursors.Default;

            return success;

        }

    }
}
