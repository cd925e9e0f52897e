/*
 * Reads and writes one row of the Office table in SQL Server through a caller-supplied
 * SqlConnection, with the row's columns mirrored in properties. A caller sets Connection and the
 * properties, then calls InsertData, UpdateData, DeleteData, FetchData or GetAddrID. Fetch, delete
 * and address lookups find rows by Description, while update finds the row by ID, so ID is usually
 * filled by FetchData first. Each data method reports success as a bool and leaves the SQL error
 * text in ErrorMsg. Record locking is delegated to a separate UserLock object that shares the same
 * connection.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace VelroZo
{
    /// <summary>
    /// Holds one Office record and the database plumbing to persist it; an instance is reused
    /// across calls, so fields filled by one call stay set for the next.
    /// </summary>
    public class Office
    {
        private String strDescription;
        private String strAnalysisCode;
        /// <summary>
        /// The three address ids are stored as ints, with 0 standing for no address both when read
        /// from a NULL column and when the object is first built.
        /// </summary>
        private int intAddrID1;
        private int intAddrID2;
        private int intAddrID3;
        private String strPhone1;
        private String strPhone2;
        private String strMobile1;
        private String strMobile2;
        private String strFax;
        private String strEmail1;
        private String strEmail2;
        private String strWeb;
        private String strOther1;
        private String strOther2;
        private int intNominalID;
        /// <summary>
        /// Row key used only by UpdateData's WHERE clause; FetchData fills it from the matched row,
        /// and the constructor leaves it at 0.
        /// </summary>
        private int intID;
        /// <summary>
        /// Written to the CreatedBy and LastChangedBy audit columns on insert and update.
        /// </summary>
        private int intUserID;
        /// <summary>
        /// Supplied through the write-only Connection property; every data method dereferences it,
        /// so it must be set before any of them is called.
        /// </summary>
        private SqlConnection sqlConn;
        /// <summary>
        /// Replaced with a new command on each data call and disposed before the call returns.
        /// </summary>
        private SqlCommand objSQlComm;
        /// <summary>
        /// Kept as a field so the catch blocks can reach the transaction begun in the try block; it
        /// still holds the previous call's transaction until the next BeginTransaction succeeds.
        /// </summary>
        private SqlTransaction sqlTran;
        /// <summary>
        /// Set by the catch blocks and by SetLock; it is not cleared on success, so it is only
        /// meaningful right after a call that returned false.
        /// </summary>
        private String strErrMsg;

        /// <summary>
        /// Sets the strings to empty and the ids to 0; AnalysisCode and ID are left at their
        /// defaults of null and 0.
        /// </summary>
        public Office()
        {
            strDescription = "";
            intAddrID1 = 0;
            intAddrID2 = 0;
            intAddrID3 = 0;
            strPhone1 = "";
            strPhone2 = "";
            strMobile1 = "";
            strMobile2 = "";
            strFax = "";
            strEmail1 = "";
            strEmail2 = "";
            strWeb = "";
            strOther1 = "";
            strOther2 = "";
            intNominalID = 0;
            intUserID = 0;
            sqlConn = null;
            objSQlComm = null;
            strErrMsg = "";
        }

        /// <summary>
        /// Gate checked at the start of InsertData and UpdateData; returning false makes them
        /// return false before the database is touched. As written it accepts every state of the
        /// object.
        /// </summary>
        private bool ValidateData()
        {
            return true;
        }

        /// <summary>
        /// Adds the current properties as a new Office row inside its own transaction and commits
        /// it, returning true on success.
        /// </summary>
        public bool InsertData()
        {
            if (!ValidateData()) return false;
            
            try
            {
                // Reuses an already open connection; it is only opened here when it is closed.
                if (sqlConn.State == ConnectionState.Closed)
                {
                    sqlConn.Open();
                }
                sqlTran = sqlConn.BeginTransaction();
                objSQlComm = new SqlCommand();
                objSQlComm.Connection = sqlConn;
                objSQlComm.Transaction = sqlTran;
                // AddrID is listed as a column of its own alongside the three numbered address ids
                // and is given a fixed value below.
                string strQuery = "INSERT INTO Office (Description, AddrID, AddrID1, AddrID2, AddrID3, NominalID, ";
                strQuery += "Phone1, Phone2, Mobile1, Mobile2, Fax, Email1, Email2, Web, Other1, Other2, ";
                strQuery += "CreatedBy, CreatedOn, LastChangedBy, LastChangedOn) ";
                strQuery += "VALUES (@Description, @AddrID, @AddrID1, @AddrID2, @AddrID3, @NominalID, ";
                strQuery += "@Phone1, @Phone2, @Mobile1, @Mobile2, @Fax, @Email1, @Email2, @Web, @Other1, @Other2, ";
                strQuery += "@CreatedBy, @CreatedOn, @LastChangedBy, @LastChangedOn)";
                objSQlComm.CommandText = strQuery;
                objSQlComm.Parameters.Add(new SqlParameter("@Description", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@AddrID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@AddrID1", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@AddrID2", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@AddrID3", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@NominalID", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@Phone1", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@Phone2", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@Mobile1", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@Mobile2", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@Fax", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@Email1", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@Email2", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@Web", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@Other1", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@Other2", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));

                objSQlComm.Parameters["@Description"].Value = Description;
                // The AddrID column is always written as 0; only AddrID1 to AddrID3 carry values
                // from the properties.
                objSQlComm.Parameters["@AddrID"].Value = 0;
                objSQlComm.Parameters["@AddrID1"].Value = AddrID1;
                objSQlComm.Parameters["@AddrID2"].Value = AddrID2;
                objSQlComm.Parameters["@AddrID3"].Value = AddrID3;
                objSQlComm.Parameters["@NominalID"].Value = NominalID;
                objSQlComm.Parameters["@Phone1"].Value = Phone1;
                objSQlComm.Parameters["@Phone2"].Value = Phone2;
                objSQlComm.Parameters["@Mobile1"].Value = Mobile1;
                objSQlComm.Parameters["@Mobile2"].Value = Mobile2;
                objSQlComm.Parameters["@Fax"].Value = Fax;
                objSQlComm.Parameters["@Email1"].Value = Email1;
                objSQlComm.Parameters["@Email2"].Value = Email2;
                objSQlComm.Parameters["@Web"].Value = Web;
                objSQlComm.Parameters["@Other1"].Value = Other1;
                objSQlComm.Parameters["@Other2"].Value = Other2;
                // Both audit pairs are stamped with the same user, so a new row starts with
                // creator and last changer equal; the two DateTime.Now reads are taken separately.
                objSQlComm.Parameters["@CreatedBy"].Value = UserID;
                objSQlComm.Parameters["@CreatedOn"].Value = DateTime.Now;
                objSQlComm.Parameters["@LastChangedBy"].Value = UserID;
                objSQlComm.Parameters["@LastChangedOn"].Value = DateTime.Now;

                objSQlComm.ExecuteNonQuery();
                sqlTran.Commit();
                objSQlComm.Dispose();
                return true;
            }
            catch (SqlException ErrMsg)
            {
                strErrMsg = ErrMsg.Message.ToString();
                // A SqlTransaction's Connection becomes null once it is committed or rolled back,
                // so this check rolls back only a transaction still open, which also skips a stale
                // one left from an earlier call.
                if (sqlTran != null && sqlTran.Connection != null)
                    sqlTran.Rollback();
                if (objSQlComm != null)
                    objSQlComm.Dispose();
                return false;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Looks up the three address ids of the first row whose Description matches, stores them
        /// in AddrID1 to AddrID3 and returns AddrID1, or 0 when nothing matches or a SqlException
        /// occurs.
        /// </summary>
        public int GetAddrID()
        {
            String strQuery;
            SqlDataReader sqlResult = null;
            int iAddrID = 0;
            try
            {
                // Closes any open connection because the command is opened through Connection.Open
                // below, which would throw on a connection that is already open.
                if (sqlConn.State != ConnectionState.Closed)
                {
                    sqlConn.Close();
                }

                strQuery = "SELECT AddrID1,AddrID2,AddrID3 FROM Office WHERE Description = @Description";
                objSQlComm = new SqlCommand(strQuery, sqlConn);
                objSQlComm.Parameters.Add(new SqlParameter("@Description", SqlDbType.VarChar));
                objSQlComm.Parameters["@Description"].Value = strDescription;
                objSQlComm.Connection.Open();
                sqlResult = objSQlComm.ExecuteReader();
                if (sqlResult != null)
                {
                    // Only the first matching row is read; if none matches, the properties keep
                    // their earlier values and the method returns 0.
                    if (sqlResult.Read())
                    {
                        // A NULL column converts to an empty string through ToString, so length 0
                        // means NULL and maps to 0. For a row with 5, NULL, 7 the properties
                        // become 5, 0, 7 and the method returns 5.
                        if (sqlResult["AddrID1"].ToString().Length > 0)
                            AddrID1 = Convert.ToInt32(sqlResult["AddrID1"].ToString());
                        else
                            AddrID1 = 0;

                        if (sqlResult["AddrID2"].ToString().Length > 0)
                            AddrID2 = Convert.ToInt32(sqlResult["AddrID2"].ToString());
                        else
                            AddrID2 = 0;

                        if (sqlResult["AddrID3"].ToString().Length > 0)
                            AddrID3 = Convert.ToInt32(sqlResult["AddrID3"].ToString());
                        else
                            AddrID3 = 0;
                        iAddrID = AddrID1;
                    }
                    // The reader is closed but the connection opened above stays open for later
                    // calls.
                    sqlResult.Close();
                }
                objSQlComm.Dispose();
                return iAddrID;
            }
            catch (SqlException ErrMsg)
            {
                // Disposes the command created earlier in the try block; the reader is not closed
                // on this path.
                strErrMsg = ErrMsg.Message.ToString();
                objSQlComm.Dispose();
                return 0;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Writes every editable property back to the row whose ID equals the ID property, in its
        /// own transaction, and leaves the created-by columns untouched.
        /// </summary>
        public bool UpdateData()
        {
            if (!ValidateData()) return false;
            try
            {
                if (sqlConn.State == ConnectionState.Closed)
                {
                    sqlConn.Open();
                }
                sqlTran = sqlConn.BeginTransaction();
                objSQlComm = new SqlCommand();
                objSQlComm.Connection = sqlConn;
                objSQlComm.Transaction = sqlTran;
                string strQuery = "UPDATE Office SET Description = @Description, NominalID = @NominalID, ";
                strQuery += "AddrID1 = @AddrID1, AddrID2 = @AddrID2, AddrID3 = @AddrID3, ";
                strQuery += "Phone1 = @Phone1, Phone2 = @Phone2, Mobile1 = @Mobile1, Mobile2 = @Mobile2, Fax = @Fax, ";
                strQuery += "Email1 = @Email1, Email2 = @Email2, Web = @Web, Other1 = @Other1, Other2 = @Other2, ";
                strQuery += "LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn ";
                // The row is found by ID, not Description, so Description itself can be changed by
                // this update; with ID at 0 the statement matches whichever row has ID 0, or none.
                strQuery += "WHERE ID = @ID";
                objSQlComm.CommandText = strQuery;
                objSQlComm.Parameters.Add(new SqlParameter("@Description", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@NominalID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@AddrID1", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@AddrID2", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@AddrID3", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@Phone1", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@Phone2", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@Mobile1", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@Mobile2", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@Fax", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@Email1", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@Email2", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@Web", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@Other1", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@Other2", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                
                objSQlComm.Parameters["@Description"].Value = strDescription;
                objSQlComm.Parameters["@NominalID"].Value = intNominalID;
                objSQlComm.Parameters["@AddrID1"].Value = AddrID1;
                objSQlComm.Parameters["@AddrID2"].Value = AddrID2;
                objSQlComm.Parameters["@AddrID3"].Value = AddrID3;
                objSQlComm.Parameters["@Phone1"].Value = Phone1;
                objSQlComm.Parameters["@Phone2"].Value = Phone2;
                objSQlComm.Parameters["@Mobile1"].Value = Mobile1;
                objSQlComm.Parameters["@Mobile2"].Value = Mobile2;
                objSQlComm.Parameters["@Fax"].Value = Fax;
                objSQlComm.Parameters["@Email1"].Value = Email1;
                objSQlComm.Parameters["@Email2"].Value = Email2;
                objSQlComm.Parameters["@Web"].Value = Web;
                objSQlComm.Parameters["@Other1"].Value = Other1;
                objSQlComm.Parameters["@Other2"].Value = Other2;
                objSQlComm.Parameters["@LastChangedBy"].Value = UserID;
                // Only the last-changed audit pair is refreshed; CreatedBy and CreatedOn keep the
                // values set at insert time.
                objSQlComm.Parameters["@LastChangedOn"].Value = DateTime.Now;
                objSQlComm.Parameters["@ID"].Value = intID;

                // The affected row count is ignored, so the method returns true even when no row
                // had the given ID.
                objSQlComm.ExecuteNonQuery();
                sqlTran.Commit();
                objSQlComm.Dispose();
                return true;
            }
            catch (SqlException ErrMsg)
            {
                strErrMsg = ErrMsg.Message.ToString();
                if (sqlTran != null && sqlTran.Connection != null)
                    sqlTran.Rollback();
                if (objSQlComm != null)
                    objSQlComm.Dispose();
                return false;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Deletes by Description inside a transaction, so every row sharing that description is
        /// removed in one commit; it does not go through ValidateData.
        /// </summary>
        public bool DeleteData()
        {
            try
            {
                if (sqlConn.State == ConnectionState.Closed)
                {
                    sqlConn.Open();
                }
                sqlTran = sqlConn.BeginTransaction();
                objSQlComm = new SqlCommand();
                objSQlComm.Connection = sqlConn;
                objSQlComm.Transaction = sqlTran;
                string strQuery = "DELETE FROM Office WHERE Description = @Description";
                objSQlComm.CommandText = strQuery;
                objSQlComm.Parameters.Add(new SqlParameter("@Description", SqlDbType.VarChar));
                objSQlComm.Parameters["@Description"].Value = strDescription;
                // As with update, a description that matches no rows still leads to a commit and a
                // true result.
                objSQlComm.ExecuteNonQuery();
                sqlTran.Commit();
                objSQlComm.Dispose();
                return true;
            }
            catch (SqlException ErrMsg)
            {
                strErrMsg = ErrMsg.Message.ToString();
                if (sqlTran != null && sqlTran.Connection != null)
                    sqlTran.Rollback();
                if (objSQlComm != null)
                    objSQlComm.Dispose();
                return false;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Loads the first row matching Description into the properties and returns true, or false
        /// when no row matches or a SqlException occurs.
        /// </summary>
        public bool FetchData()
        {
            String strQuery;
            SqlDataReader sqlResult = null;
            try
            {
                // Closed first for the same reason as in GetAddrID: the command opens the
                // connection itself.
                if (sqlConn.State != ConnectionState.Closed)
                {
                    sqlConn.Close();
                }
                strQuery = "SELECT * FROM Office WHERE Description = @Description";
                objSQlComm = new SqlCommand(strQuery, sqlConn);
                objSQlComm.Parameters.Add(new SqlParameter("@Description", SqlDbType.VarChar));
                objSQlComm.Parameters["@Description"].Value = strDescription;
                objSQlComm.Connection.Open();
                sqlResult = objSQlComm.ExecuteReader();
                if (sqlResult != null)
                {
                    if (sqlResult.Read())
                    {
                        // ID is filled from the row so that a following UpdateData targets this
                        // record.
                        ID = Convert.ToInt32(sqlResult["ID"].ToString());
                        strDescription = sqlResult["Description"].ToString();

                        // A NULL NominalID is mapped to 0 explicitly, keeping the same meaning of
                        // 0 used by the constructor.
                        if(sqlResult["NominalID"] == System.DBNull.Value)
                            intNominalID = 0;
                        else
                            intNominalID = Convert.ToInt32(sqlResult["NominalID"].ToString());

                        // Unlike GetAddrID, a NULL address column leaves the property unchanged
                        // rather than resetting it, so a value from an earlier fetch can remain;
                        // for example a stored 4 stays 4 when the new row's AddrID2 is NULL.
                        if (sqlResult["AddrID1"].ToString().Length > 0)
                            AddrID1 = Convert.ToInt32(sqlResult["AddrID1"].ToString());
                        if (sqlResult["AddrID2"].ToString().Length > 0)
                            AddrID2 = Convert.ToInt32(sqlResult["AddrID2"].ToString());
                        if (sqlResult["AddrID3"].ToString().Length > 0)
                            AddrID3 = Convert.ToInt32(sqlResult["AddrID3"].ToString());
                        // Text columns are copied through ToString, so NULL becomes an empty
                        // string rather than null.
                        Phone1 = sqlResult["Phone1"].ToString();
                        Phone2 = sqlResult["Phone2"].ToString();
                        Mobile1 = sqlResult["Mobile1"].ToString();
                        Mobile2 = sqlResult["Mobile2"].ToString();
                        Fax = sqlResult["Fax"].ToString();
                        Email1 = sqlResult["Email1"].ToString();
                        Email2 = sqlResult["Email2"].ToString();
                        Web = sqlResult["Web"].ToString();
                        Other1 = sqlResult["Other1"].ToString();
                        Other2 = sqlResult["Other2"].ToString();

                        // Both success and no-match paths close the reader and dispose the
                        // command, and leave the connection open.
                        sqlResult.Close();
                        objSQlComm.Dispose();
                        return true;
                    }
                    else
                    {
                        sqlResult.Close();
                        objSQlComm.Dispose();
                        return false;
                    }
                }
                else
                {
                    objSQlComm.Dispose();
                    return false;
                }
            }
            catch (SqlException ErrMsg)
            {
                // As in GetAddrID, only the command is disposed on this path; a reader opened
                // before the error is left as it is.
                strErrMsg = ErrMsg.Message.ToString();
                objSQlComm.Dispose();
                return false;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Asks a new UserLock bound to this object's connection to take a lock, returning its
        /// result; any exception is swallowed and reported as false.
        /// </summary>
        public bool SetLock()
        {
            try
            {
                bool ret;
                UserLock usrlock;
                usrlock = new UserLock();
                usrlock.Connection = sqlConn;
                ret = usrlock.Insertlock();
                if (!ret)
                {
                    // On refusal the lock's own error text is combined with a fixed suffix and
                    // stored in ErrorMsg for display.
                    ErrorMsg = usrlock.ErrorMsg + "\nis already working on Other Information";
                } 
                return ret;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Releases the lock through a new UserLock on the same connection; as with SetLock, any
        /// exception becomes a false result with ErrorMsg left unchanged.
        /// </summary>
        public bool ReleaseLock()
        {
            try
            {
                UserLock usrlock;
                usrlock = new UserLock();
                usrlock.Connection = sqlConn;
                return usrlock.Releaselock();
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Key for FetchData, GetAddrID and DeleteData, and a value written by insert and update.
        /// </summary>
        public String Description
        {
            get { return strDescription; }
            set { strDescription = value; }
        }

        /// <summary>
        /// Not read or written by any of the SQL statements here.
        /// </summary>
        public String AnalysisCode
        {
            get { return strAnalysisCode; }
            set { strAnalysisCode = value; }
        }

        public int ID
        {
            get { return intID; }
            set { intID = value; }
        }

        public int NominalID
        {
            get { return intNominalID; }
            set { intNominalID = value; }
        }

        public int AddrID1
        {
            get { return intAddrID1; }
            set { intAddrID1 = value; }
        }

        public int AddrID2
        {
            get { return intAddrID2; }
            set { intAddrID2 = value; }
        }

        public int AddrID3
        {
            get { return intAddrID3; }
            set { intAddrID3 = value; }
        }

        public String Phone1
        {
            get { return strPhone1; }
            set { strPhone1 = value; }
        }

        public String Phone2
        {
            get { return strPhone2; }
            set { strPhone2 = value; }
        }

        public String Mobile1
        {
            get { return strMobile1; }
            set { strMobile1 = value; }
        }

        public String Mobile2
        {
            get { return strMobile2; }
            set { strMobile2 = value; }
        }

        public String Fax
        {
            get { return strFax; }
            set { strFax = value; }
        }

        public String Email1
        {
            get { return strEmail1; }
            set { strEmail1 = value; }
        }

        public String Email2
        {
            get { return strEmail2; }
            set { strEmail2 = value; }
        }

        public String Web
        {
            get { return strWeb; }
            set { strWeb = value; }
        }

        public String Other1
        {
            get { return strOther1; }
            set { strOther1 = value; }
        }

        public String Other2
        {
            get { return strOther2; }
            set { strOther2 = value; }
        }

        public int UserID
        {
            get { return intUserID; }
            set { intUserID = value; }
        }

        /// <summary>
        /// Write-only; the methods above open and close this connection as they need it but never
        /// dispose it, so its lifetime belongs to the caller.
        /// </summary>
        public SqlConnection Connection
        {
            set { sqlConn = value; }
        }

        /// <summary>
        /// Settable from outside as well, which SetLock itself relies on through this property.
        /// </summary>
        public String ErrorMsg
        {
            get { return strErrMsg; }
            set { strErrMsg = value; }
        }
    }
}
