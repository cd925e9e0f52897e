/*
 * Inserts, updates and reads single rows of a lookup table whose name is chosen at run time,
 * through a connection the caller passes in via the Connection setter. Callers set TableName and
 * the value properties, then call InsertData, UpdateData or FetchData. Each builds parameterised
 * SQL against the bracket-quoted table name and picks its column set from TableName: "EntityType"
 * carries CopyOfID instead of PostFlag, and every other table carries PostFlag. Insert and update
 * run inside a transaction and close the connection when they finish; a SqlException becomes a
 * false return with ErrorMsg set, while other exceptions are rolled back and rethrown. SetLock and
 * ReleaseLock hand the same connection to UserLock.
 */
using System;
using System.Data.SqlClient;
using System.Data;


namespace VelroZo
{
    public class ClientStatus
    {     
        /// <summary>
        /// Names the target table and also selects the column set. The comparison is exact and
        /// case-sensitive, so "entitytype" takes the PostFlag branch.
        /// </summary>
        private string strTableName;
        private string strDescription;
        private string strPostFlag;
        /// <summary>
        /// Used only by UpdateData as the WHERE key, so every row whose Description equals it is
        /// rewritten.
        /// </summary>
        private string strOldDescription;
        private int intUserID;
        /// <summary>
        /// Set once in the constructor and used for both the created and the changed timestamps.
        /// Reusing one instance stamps every call with the construction time unless Today is
        /// assigned.
        /// </summary>
        private DateTime dtToday;
        /// <summary>
        /// Read and written only when TableName is "EntityType".
        /// </summary>
        private int intCopyOfID;
        private int intID;
        private string strErrMsg;
        /// <summary>
        /// Supplied by the caller. Insert, update and fetch all leave it closed when they return or
        /// throw.
        /// </summary>
        private SqlConnection sqlConn;
        /// <summary>
        /// The command and transaction are fields, so each call overwrites whatever the previous
        /// call left in them.
        /// </summary>
        private SqlCommand objSQlComm;
        private SqlTransaction sqlTran;

        public ClientStatus()
        {
            strTableName = "";
            strDescription = "";
            strPostFlag = "";
            strOldDescription = "";
            intID = 0;
            intUserID = 0;
            intCopyOfID = 0;
            dtToday = System.DateTime.Now;
            sqlConn = null;
            objSQlComm = null;
            strErrMsg = "";
        }      


        private bool ValidateData()
        {
           
           
                return true;
            
        }       

        /// <summary>
        /// Wraps the name in brackets and doubles any closing bracket so the whole name stays one
        /// identifier. For example, A]B becomes [A]]B], and a null name becomes [].
        /// </summary>
        private string QuotedTableName()
        {
            return "[" + (strTableName ?? "").Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Adds one row in its own transaction. CreatedBy and LastChangedBy both take UserID, and
        /// CreatedOn and LastChangedOn both take dtToday. Connection must be set first.
        /// </summary>
        public bool InsertData()
        {
            if (ValidateData() == false)
            {
                return false;
            }
            else
            {
                try
                {
                    // Cleared so the catch blocks cannot roll back a transaction left over from an
                    // earlier call if Open or BeginTransaction fails.
                    sqlTran = null;
                    // A connection that is already open is reused as is; only a Closed one is
                    // opened here.
                    if (sqlConn.State == ConnectionState.Closed)
                    {
                        sqlConn.Open();
                    }
                    sqlTran = sqlConn.BeginTransaction();
                    objSQlComm = new SqlCommand();
                    objSQlComm.Connection = sqlConn;
                    objSQlComm.Transaction = sqlTran;
                    string InsertCommand = "INSERT INTO " + QuotedTableName();
                    // The generic branch and the ClientStatus branch produce identical columns.
                    // Only EntityType differs, swapping PostFlag for CopyOfID.
                    if ((strTableName != "EntityType") && (strTableName != "ClientStatus"))
                    {
                        InsertCommand += " (Description, PostFlag, CreatedBy, CreatedOn, LastChangedBy, LastChangedOn) ";
                        InsertCommand += "VALUES (@Description, @PostFlag, @CreatedBy, @CreatedOn, @LastChangedBy, @LastChangedOn)";
                    }
                    if (strTableName == "EntityType")
                    {
                        InsertCommand += " (Description,CreatedBy, CreatedOn, LastChangedBy, LastChangedOn,CopyOfID) ";
                        InsertCommand += "VALUES (@Description, @CreatedBy, @CreatedOn, @LastChangedBy, @LastChangedOn,@CopyOfID)";
                    }
                    if (strTableName == "ClientStatus")
                    {
                        InsertCommand += " (Description, PostFlag, CreatedBy, CreatedOn, LastChangedBy, LastChangedOn) ";
                        InsertCommand += "VALUES (@Description, @PostFlag, @CreatedBy, @CreatedOn, @LastChangedBy, @LastChangedOn)";
                    }
                    
                    objSQlComm.CommandText = InsertCommand;
                    objSQlComm.Parameters.Add(new SqlParameter("@Description", SqlDbType.VarChar));
                   // The parameters added must match the placeholders chosen above, so this
                   // PostFlag test mirrors the text-building tests.
                   if (strTableName != "EntityType")
                        objSQlComm.Parameters.Add(new SqlParameter("@PostFlag", SqlDbType.VarChar));
                    objSQlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
                    objSQlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
                    objSQlComm.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
                    objSQlComm.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));
                    if (strTableName == "EntityType")
                    {                      
                        objSQlComm.Parameters.Add(new SqlParameter("@CopyOfID", SqlDbType.Int));
                        objSQlComm.Parameters["@CopyOfID"].Value = CopyOfID;
                    }
                    objSQlComm.Parameters["@Description"].Value = Description;
                   // Only the first character is stored, so "Yes" becomes "Y". An empty or null
                   // PostFlag throws here, which is not a SqlException; the transaction is rolled
                   // back and the exception is passed on.
                   if (strTableName != "EntityType")
                       objSQlComm.Parameters["@PostFlag"].Value = PostFlag.Substring(0, 1);
                    objSQlComm.Parameters["@CreatedBy"].Value = UserID;
                    objSQlComm.Parameters["@CreatedOn"].Value = dtToday;
                    objSQlComm.Parameters["@LastChangedBy"].Value = UserID;
                    objSQlComm.Parameters["@LastChangedOn"].Value = dtToday;
                    // The affected row count is not checked; any statement that raises no error
                    // leads to a true return.
                    objSQlComm.ExecuteNonQuery();
                    sqlTran.Commit();
                    sqlConn.Close();
                    objSQlComm.Dispose();
                    return true;
                }
                catch (SqlException sqlError)
                {
                    // The caller learns of the failure only through the false return and this
                    // message.
                    ErrorMsg = sqlError.Message.ToString();
                    // sqlTran is null if the error came from Open or BeginTransaction, so the
                    // Rollback is skipped then.
                    if (sqlTran != null)
                        sqlTran.Rollback();
                    sqlConn.Close();
                    if (objSQlComm != null)
                        objSQlComm.Dispose();
                    return false;
                }
                catch (Exception)
                {
                    // Any non-SQL exception gets the same rollback and cleanup, then is rethrown
                    // unchanged so the caller sees the original error.
                    if (sqlTran != null)
                        sqlTran.Rollback();
                    sqlConn.Close();
                    if (objSQlComm != null)
                        objSQlComm.Dispose();
                    throw;
                }
                finally
                {
                }
            }

        }

        /// <summary>
        /// Follows the same open, transaction and commit flow as InsertData. It matches rows by
        /// OldDescription rather than ID and leaves CreatedBy and CreatedOn untouched. A match of
        /// zero rows still returns true.
        /// </summary>
        public bool UpdateData()
        {

            if (ValidateData() == false)
            {

                return false;
            }

            else
            {
                //Open the connection if it is not opened
                try
                {
                    sqlTran = null;
                    if (sqlConn.State == ConnectionState.Closed)
                    {
                        sqlConn.Open();
                    }
                    //Begin the transaction
                    sqlTran = sqlConn.BeginTransaction();
                    //Create SqlCommand object and use it to update data
                    objSQlComm = new SqlCommand();
                    objSQlComm.Connection = sqlConn;
                    objSQlComm.Transaction = sqlTran;
                    // Uses the same quoting and the same EntityType/PostFlag split as InsertData,
                    // here with @NewDescription and @OldDescription.
                    string sqlCommand = "UPDATE " + QuotedTableName();
                    if ((strTableName != "EntityType") && (strTableName != "ClientStatus"))
                    {
                        sqlCommand += " SET Description = @NewDescription, PostFlag = @PostFlag, ";
                        sqlCommand += "LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn ";
                        sqlCommand += "WHERE Description = @OldDescription";
                    }
                    if (strTableName == "EntityType")
                    {
                        sqlCommand += " SET Description = @NewDescription,  ";
                        sqlCommand += "LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn,CopyOfID=@CopyOfID ";
                        sqlCommand += "WHERE Description = @OldDescription";
                    }
                    if (strTableName == "ClientStatus")
                    {
                        sqlCommand += " SET Description = @NewDescription, PostFlag = @PostFlag, ";
                        sqlCommand += "LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn ";
                        sqlCommand += "WHERE Description = @OldDescription";
                    }
                    
                    objSQlComm.CommandText = sqlCommand;
                    objSQlComm.Parameters.Add(new SqlParameter("@NewDescription", SqlDbType.VarChar));
                 if (strTableName != "EntityType")
                        objSQlComm.Parameters.Add(new SqlParameter("@PostFlag", SqlDbType.VarChar));
                    objSQlComm.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.VarChar));
                    objSQlComm.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));
                    objSQlComm.Parameters.Add(new SqlParameter("@OldDescription", SqlDbType.VarChar));
                    if (strTableName == "EntityType")
                    {                      
                        objSQlComm.Parameters.Add(new SqlParameter("@CopyOfID", SqlDbType.Int));
                        objSQlComm.Parameters["@CopyOfID"].Value = CopyOfID;
                    }
                    objSQlComm.Parameters["@NewDescription"].Value = Description;
                    if (strTableName != "EntityType")
                        objSQlComm.Parameters["@PostFlag"].Value = PostFlag.Substring(0, 1);
                    objSQlComm.Parameters["@LastChangedBy"].Value = UserID;
                    objSQlComm.Parameters["@LastChangedOn"].Value = dtToday;
                    objSQlComm.Parameters["@OldDescription"].Value = OldDescription;
                    objSQlComm.ExecuteNonQuery();
                    sqlTran.Commit();
                    sqlConn.Close();
                    objSQlComm.Dispose();
                    return true;
                }
                catch (SqlException sqlErr)
                {
                    ErrorMsg = sqlErr.Message.ToString();
                    if (sqlTran != null)
                        sqlTran.Rollback();
                    sqlConn.Close();
                    if (objSQlComm != null)
                        objSQlComm.Dispose();
                    return false;
                }
                catch (Exception)
                {
                    if (sqlTran != null)
                        sqlTran.Rollback();
                    sqlConn.Close();
                    if (objSQlComm != null)
                        objSQlComm.Dispose();
                    throw;
                }
                finally
                {
                }
            }

        }

        /// <summary>
        /// Loads the row whose key equals ID into Description and either PostFlag or CopyOfID. If
        /// no row matches, the properties keep their previous values and the method still returns
        /// true.
        /// </summary>
        public bool FetchData()
        {
            SqlDataReader sqlReader = null;
            try
            {
 
                // Closing first lets the explicit Open below succeed whatever state the caller
                // left the connection in.
                if (sqlConn.State != ConnectionState.Closed)
                {
                    sqlConn.Close();
                }
                string sqlCommand = "SELECT * FROM " + QuotedTableName() +
                    " WHERE ID = @ID";
                objSQlComm = new SqlCommand(sqlCommand, sqlConn);

                objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                objSQlComm.Parameters["@ID"].Value = ID;
                //Open the connection
                objSQlComm.Connection.Open();
                //Execute the Reader

                sqlReader = objSQlComm.ExecuteReader();

                // Only the first row is read, since ID is expected to pick at most one.
                if (sqlReader.Read())
                {
                    Description = sqlReader["Description"].ToString();
                   if (strTableName != "EntityType")
                        PostFlag = sqlReader["PostFlag"].ToString();
                    if (strTableName == "EntityType")
                    {
                        try
                        {
                            // A NULL CopyOfID becomes 0. Other values pass through a string
                            // conversion, so 7 becomes "7" and then 7, and any value that fails to
                            // convert also becomes 0.
                            if (sqlReader["CopyOfID"] != System.DBNull.Value)
                            {
                                CopyOfID = Convert.ToInt32(Convert.ToString(sqlReader["CopyOfID"]));
                            }
                            else
                                CopyOfID = 0;
                        }
                        catch
                        {
                            CopyOfID = 0;
                        }
                    }
                }
                // The reader is closed before the connection it is reading from.
                sqlReader.Close();
                //Close the connection
                sqlConn.Close();
                objSQlComm.Dispose();
                return true;

            }
            catch (SqlException sqlErr)
            {
                // No transaction is used here, so failure only records the message and closes up.
                ErrorMsg = sqlErr.Message.ToString();
                sqlConn.Close();
                objSQlComm.Dispose();
                return false;
            }
            finally
            {
            }

        }

        /// <summary>
        /// Takes a lock through UserLock on the same connection. strLockMsg is always returned
        /// empty. On refusal, ErrorMsg is the lock's message plus a fixed suffix. Any exception is
        /// swallowed into false without setting ErrorMsg.
        /// </summary>
        public bool SetLock(out string strLockMsg)
        {
            strLockMsg = "";
            try
            {
                bool blnRst;
                UserLock objLock = new UserLock();
                objLock.Connection = sqlConn;
                blnRst = objLock.Insertlock();
                if (blnRst == false)
                {
                    ErrorMsg = objLock.ErrorMsg + "\nis already working on Other Information";
                }
                return blnRst;
            }

            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Asks UserLock to release the lock on this connection. Any exception becomes false with
        /// no message.
        /// </summary>
        public bool ReleaseLock()
        {
            try
            {
                UserLock objLock = new UserLock();
                objLock.Connection = sqlConn;
                //Release lock for the current form
                return objLock.Releaselock();
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Must be set before any data call because it chooses both the table and the columns.
        /// </summary>
        public string TableName
        {
            get { return strTableName; }
            set { strTableName = value; }
        }

        public string Description
        {
            get { return strDescription; }
            set { strDescription = value; }
        }
        
        public int ID
        {
            get { return intID; }
            set { intID = value; }
        }        

        public string OldDescription
        {
            get { return strOldDescription; }
            set { strOldDescription = value; }
        }

        /// <summary>
        /// For any table other than EntityType, this must hold at least one character before
        /// InsertData or UpdateData runs.
        /// </summary>
        public string PostFlag
        {
            get { return strPostFlag; }
            set { strPostFlag = value; }
        }

        public int UserID
        {
            get { return intUserID; }
            set { intUserID = value; }
        }

        public int CopyOfID
        {
            get { return intCopyOfID; }
            set { intCopyOfID = value; }
        }

        /// <summary>
        /// Lets the caller replace the construction-time stamp before an insert or update.
        /// </summary>
        public DateTime Today
        {
            get { return dtToday; }
            set { dtToday = value; }
        }

        /// <summary>
        /// Write-only; the class never creates or disposes the connection itself.
        /// </summary>
        public SqlConnection Connection
        {
            set { sqlConn = value; }
        }

        /// <summary>
        /// Never cleared on success, so a message from an earlier failed call can remain after a
        /// later call succeeds.
        /// </summary>
        public string ErrorMsg
        {
            get { return strErrMsg; }
            set { strErrMsg = value; }
        }       

    }



}
