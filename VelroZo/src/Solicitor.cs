/*
 * Holds one solicitor record in memory and moves it to and from the Solicitor table over a
 * SqlConnection that the caller supplies. The caller assigns Connection and fills the properties,
 * then calls InsertData, UpdateData or DeleteData. Each of these runs one parameterized statement
 * inside its own transaction. FetchData, GetAddrID and GetSolicitorID read rows back into the same
 * properties. Rows are found by two keys: FetchData and UpdateData filter on ID, while GetAddrID,
 * GetSolicitorID and DeleteData filter on NameID, so GetSolicitorID is the step that turns a
 * NameID into the ID the others need. Each data method catches SqlException, copies its message
 * into ErrorMsg, and returns false or a sentinel number instead of throwing.
 */
namespace VelroZo
{
    using System;
    using System.Data;
    using System.Data.SqlClient;

    /// <summary>
    /// One instance is reused across calls. The read methods overwrite the same properties that the
    /// write methods send, and each data method replaces the command and transaction fields, so the
    /// state one call leaves behind is what the next call starts from.
    /// </summary>
    public class Solicitor
    {
        /// <summary>
        /// Primary key of the row and the filter for FetchData and UpdateData; GetSolicitorID
        /// stores its result here. It starts at 0, and InsertData neither reads nor sets it.
        /// </summary>
        private int intID;
        private string strDescription;
        private string strFileAs;
        /// <summary>
        /// Links the row to the NAME table through the join in FetchData. It is the key that
        /// GetAddrID and DeleteData filter on, and it is written by both InsertData and UpdateData.
        /// </summary>
        private int intNameID;

        /// <summary>
        /// InsertData and UpdateData write all three address IDs. The read methods replace one only
        /// when its column is not NULL, so a NULL column leaves the value the field already had.
        /// </summary>
        private int intAddrID1;
        private int intAddrID2;
        private int intAddrID3;

        private string strPhone1;
        private string strPhone2;
        private string strMobile1;
        private string strMobile2;
        private string strFax;
        private string strEmail1;
        private string strEmail2;
        private string strWeb;
        private string strOther1;
        private string strOther2;

        /// <summary>
        /// In FetchData the contact IDs follow the same NULL rule as the address IDs, while the
        /// name and position strings beside them are always overwritten and become "" when NULL.
        /// </summary>
        private int intContact1ID;
        private string strContact1;
        private string strPosition1;

        private int intContact2ID;
        private string strContact2;
        private string strPosition2;
        
        /// <summary>
        /// Stamped into CreatedBy and LastChangedBy on insert, and into LastChangedBy on update. No
        /// method of the class fills it, so it stays 0 unless the caller sets it.
        /// </summary>
        private int intUserID;

        /// <summary>
        /// Assigned only through the write-only Connection property and shared by every data and
        /// lock method. The class opens and closes it itself, so the state one method leaves it in
        /// decides whether the next method opens it, reuses it, or closes and reopens it.
        /// </summary>
        private SqlConnection sqlConn;
        /// <summary>
        /// Replaced by a new command in each data method; the catch blocks dispose whatever it
        /// holds when the error is raised.
        /// </summary>
        private SqlCommand objSQlComm;
        /// <summary>
        /// Kept between calls. Once Commit or Rollback has run, a SqlTransaction reports a null
        /// Connection, and the catch blocks test exactly that before rolling back.
        /// </summary>
        private SqlTransaction sqlTran;

        /// <summary>
        /// Set from the exception message by the data methods' catch blocks, and by SetLock when a
        /// lock is refused. No method resets it on success, so it can still hold the text of an
        /// earlier failure.
        /// </summary>
        private string strErrMsg;

        /// <summary>
        /// Strings start as "" and numbers as 0, so the properties never read as null before a
        /// fetch. Connection must still be assigned before any data method, because every one of
        /// them reads sqlConn.State first; a null connection raises NullReferenceException, which
        /// the SqlException handlers do not catch.
        /// </summary>
        public Solicitor()
        {
            strDescription = "";
            strFileAs = "";
            intAddrID1 = 0;
            intAddrID2 = 0;
            intAddrID3 = 0;
            intNameID = 0;
            intID = 0;
            intUserID = 0;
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
            intContact1ID = 0;
            strContact1 = "";
            strPosition1 = "";
            intContact2ID = 0;
            strContact2 = "";
            strPosition2 = "";

            sqlConn = null;
            objSQlComm = null;

            strErrMsg = "";
        }

        private Boolean ValidateData()
        {
            return true;
        }

        /// <summary>
        /// Returns true once the row is committed, or false with ErrorMsg set when SQL Server
        /// raises an error. The connection is opened only if it is closed, used for one
        /// transaction, and closed after the commit.
        /// </summary>
        public bool InsertData()
        {
            string strSQLComm;

            if(!ValidateData())
            {
                return false;
            }

            //Open Connection
            try
            {
                if(sqlConn.State == ConnectionState.Closed)
                {
                    // A connection that is already open, such as one that GetAddrID or
                    // GetSolicitorID left open, is used as it is.
                    sqlConn.Open();
                }

                //Begin Transaction
                //Insert Data
                sqlTran = sqlConn.BeginTransaction();

                objSQlComm = new SqlCommand();
                objSQlComm.Connection = sqlConn;
                objSQlComm.Transaction = sqlTran;
                // The column list and the VALUES list must stay in the same order. Every
                // placeholder has a matching parameter added below and is then given its value by
                // name.
                strSQLComm = "INSERT INTO Solicitor (NameID, AddrID, AddrID1, AddrID2, AddrID3, FileAs, ";
                strSQLComm += "Phone1, Phone2, Mobile1, Mobile2, Fax, Email1, Email2, Web, Other1, Other2, ";
                strSQLComm += "Contact1ID, Contact1, Position1, Contact2ID, Contact2, Position2, ";
                strSQLComm += "CreatedBy, CreatedOn, LastChangedBy, LastChangedOn) ";
                strSQLComm += "VALUES (@NameID, @AddrID, @AddrID1, @AddrID2, @AddrID3, @FileAs, ";
                strSQLComm += "@Phone1, @Phone2, @Mobile1, @Mobile2, @Fax, @Email1, @Email2, @Web, @Other1, @Other2, ";
                strSQLComm += "@Contact1ID, @Contact1, @Position1, @Contact2ID, @Contact2, @Position2, ";
                strSQLComm += "@CreatedBy, @CreatedOn, @LastChangedBy, @LastChangedOn)";
                
                objSQlComm.CommandText = strSQLComm;
                objSQlComm.Parameters.Add(new SqlParameter("@NameID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@AddrID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@AddrID1", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@AddrID2", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@AddrID3", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@FileAs", SqlDbType.VarChar));                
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
                objSQlComm.Parameters.Add(new SqlParameter("@Contact1ID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@Contact1", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@Position1", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@Contact2ID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@Contact2", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@Position2", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));

                objSQlComm.Parameters["@NameID"].Value = NameID;
                // AddrID is sent as 0 on every insert and is absent from UpdateData's SET list, so
                // it keeps that 0.
                objSQlComm.Parameters["@AddrID"].Value = 0;                
                objSQlComm.Parameters["@AddrID1"].Value = AddrID1;
                objSQlComm.Parameters["@AddrID2"].Value = AddrID2;
                objSQlComm.Parameters["@AddrID3"].Value = AddrID3;
                objSQlComm.Parameters["@FileAs"].Value = FileAs;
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
                objSQlComm.Parameters["@Contact1ID"].Value = Contact1ID;
                objSQlComm.Parameters["@Contact1"].Value = Contact1;
                objSQlComm.Parameters["@Position1"].Value = Position1;
                objSQlComm.Parameters["@Contact2ID"].Value = Contact2ID;
                objSQlComm.Parameters["@Contact2"].Value = Contact2;
                objSQlComm.Parameters["@Position2"].Value = Position2;
                // Creator and last changer are both UserID. Both timestamps come from separate
                // DateTime.Now calls on the local clock, so the two times can differ by a fraction
                // of a second.
                objSQlComm.Parameters["@CreatedBy"].Value = UserID;
                objSQlComm.Parameters["@CreatedOn"].Value = DateTime.Now;
                objSQlComm.Parameters["@LastChangedBy"].Value = UserID;
                objSQlComm.Parameters["@LastChangedOn"].Value = DateTime.Now;
                
                // The affected-row count is discarded; success means only that no SqlException was
                // raised.
                objSQlComm.ExecuteNonQuery();

                // The commit has to come before the connection is closed, because closing a
                // connection with a pending transaction rolls that transaction back.
                sqlTran.Commit();
                objSQlComm.Dispose();
                sqlConn.Close();

                return true;
            }
            catch(SqlException SQLExc)
            {
                // Only SqlException is caught. Unlike the handlers in UpdateData and DeleteData,
                // this one does not close the connection.
                strErrMsg = SQLExc.Message.ToString();
                // If Open itself threw, sqlTran still holds the previous call's finished
                // transaction or null, so the rollback is skipped.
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
        /// Copies the address IDs of the first row the reader returns for the current NameID into
        /// AddrID1 to AddrID3 and returns AddrID1. It returns 0 when no row matches and -1 after a
        /// SqlException. Example: for a row (AddrID1 NULL, 5, 9) with AddrID1 already 3, AddrID2
        /// becomes 5 and AddrID3 becomes 9, and the result is 3 because the NULL column leaves the
        /// old value.
        /// </summary>
        public int GetAddrID()
        {
            string strSQLComm;
            int intAddrID;
            SqlDataReader objSQLDR=null;

            intAddrID = 0;

            //Open Connection
            try
            {
                // Any open connection is closed so the command can open it fresh; closing also
                // drops any transaction still pending on it.
                if(sqlConn.State != ConnectionState.Closed)
                {
                    sqlConn.Close();
                }
                strSQLComm = "SELECT AddrID1,AddrID2,AddrID3 FROM Solicitor WHERE NameID = @NameID";
                objSQlComm = new SqlCommand(strSQLComm,sqlConn);
                objSQlComm.Parameters.Add(new SqlParameter("@NameID", SqlDbType.Int));
                objSQlComm.Parameters["@NameID"].Value = NameID;
                // The connection is opened through the command. On success only the reader is
                // closed and the command disposed, so the connection stays open for the next call.
                objSQlComm.Connection.Open();
                objSQLDR = objSQlComm.ExecuteReader();
                if(objSQLDR != null )
                {
                    if(objSQLDR.Read()) 
                    {
                        // As in FetchData, an address ID is set only when its column is not NULL.
                        if(objSQLDR["AddrID1"].ToString().Length > 0) AddrID1 = System.Convert.ToInt32(objSQLDR["AddrID1"].ToString());
                        if(objSQLDR["AddrID2"].ToString().Length > 0) AddrID2 = System.Convert.ToInt32(objSQLDR["AddrID2"].ToString());
                        if(objSQLDR["AddrID3"].ToString().Length > 0) AddrID3 = System.Convert.ToInt32(objSQLDR["AddrID3"].ToString());
                        // Only AddrID1 is returned; AddrID2 and AddrID3 reach the caller through
                        // the properties alone.
                        intAddrID = AddrID1;
                    }
                    objSQLDR.Close();
                }
                
                objSQlComm.Dispose();
                return intAddrID;
            }
            catch(SqlException SQLExc)
            {
                // The -1 lets callers tell a failure apart from 0, which means no matching row.
                this.ErrorMsg = SQLExc.Message.ToString();                
                objSQlComm.Dispose();
                sqlConn.Close();
                return -1;
            }
            finally
            {                
            }
        }
        /// <summary>
        /// Finds the ID of the first row whose NameID equals the argument, stores it in the ID
        /// property and returns it; the NameID property is neither read nor changed. When no row
        /// matches, the method returns 0 and sets ID to 0. A SqlException also returns 0 but leaves
        /// ID untouched, and ErrorMsg is the only trace of the error.
        /// </summary>
        public int GetSolicitorID(int intName_ID)
        {
            string strSQLComm;
            int intSolicitorID;
            SqlDataReader objSQLDR = null;

            intSolicitorID = 0;

            //Open Connection
            try
            {
                // Same close-then-reopen sequence as GetAddrID, and the connection is likewise
                // left open on success.
                if (sqlConn.State != ConnectionState.Closed)
                {
                    sqlConn.Close();
                }
                strSQLComm = "SELECT ID FROM Solicitor WHERE NameID = @NameID";
                objSQlComm = new SqlCommand(strSQLComm, sqlConn);
                objSQlComm.Parameters.Add(new SqlParameter("@NameID", SqlDbType.Int));
                objSQlComm.Parameters["@NameID"].Value = intName_ID;
                objSQlComm.Connection.Open();
                objSQLDR = objSQlComm.ExecuteReader();
                if (objSQLDR != null)
                {
                    // Only one row is read, so if several rows share the NameID, the rest are
                    // ignored.
                    if (objSQLDR.Read()) intSolicitorID = System.Convert.ToInt32(objSQLDR["ID"].ToString());
                    objSQLDR.Close();
                }
                objSQlComm.Dispose();

                // Setting ID here lets FetchData or UpdateData run next against the row just
                // found.
                ID = intSolicitorID;

                return intSolicitorID;
            }
            catch (SqlException SQLExc)
            {
                this.ErrorMsg = SQLExc.Message.ToString();
                objSQlComm.Dispose();
                sqlConn.Close();
                return 0;
            }
            finally
            {
            }
        }
        /// <summary>
        /// Overwrites every data column of the row whose key is the ID property, and returns true
        /// after the commit or false with ErrorMsg set. CreatedBy and CreatedOn are not in the SET
        /// list, so the creation stamp written by InsertData survives every update. The connection
        /// is opened only if closed and is left open on success.
        /// </summary>
        public bool UpdateData()
        {
            string strSQLComm;

            if(!ValidateData())
            {
                return false;
            }

            //Open Connection
            try
            {
                if(sqlConn.State == ConnectionState.Closed)
                {
                    sqlConn.Open();
                }

                //Begin Transaction
                //Update Data
                sqlTran = sqlConn.BeginTransaction();

                objSQlComm = new SqlCommand();
                objSQlComm.Connection = sqlConn;
                objSQlComm.Transaction = sqlTran;
                strSQLComm = "UPDATE Solicitor SET NameID = @NameID, FileAs = @FileAs, AddrID1 = @AddrID1, AddrID2 = @AddrID2, AddrID3 = @AddrID3, ";
                strSQLComm += "Phone1 = @Phone1, Phone2 = @Phone2, Mobile1 = @Mobile1, Mobile2 = @Mobile2, Fax = @Fax, ";
                strSQLComm += "Email1 = @Email1, Email2 = @Email2, Web = @Web, Other1 = @Other1, Other2 = @Other2, ";
                strSQLComm += "Contact1ID = @Contact1ID, Contact1 = @Contact1, Position1 = @Position1, ";
                strSQLComm += "Contact2ID = @Contact2ID, Contact2 = @Contact2, Position2 = @Position2, ";
                strSQLComm += "LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn ";
                // If ID is 0 or matches no row, the statement changes nothing, still commits, and
                // the method returns true.
                strSQLComm += "WHERE ID = @ID";

                objSQlComm.CommandText = strSQLComm;
                objSQlComm.Parameters.Add(new SqlParameter("@NameID", SqlDbType.Int));                
                objSQlComm.Parameters.Add(new SqlParameter("@FileAs", SqlDbType.VarChar));                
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
                objSQlComm.Parameters.Add(new SqlParameter("@Contact1ID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@Contact1", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@Position1", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@Contact2ID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@Contact2", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@Position2", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));
                // @ID is added last, but parameters are bound by name, so its position among them
                // does not matter.
                objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));

                objSQlComm.Parameters["@NameID"].Value = NameID;
                objSQlComm.Parameters["@FileAs"].Value = FileAs;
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
                objSQlComm.Parameters["@Contact1ID"].Value = Contact1ID;
                objSQlComm.Parameters["@Contact1"].Value = Contact1;
                objSQlComm.Parameters["@Position1"].Value = Position1;
                objSQlComm.Parameters["@Contact2ID"].Value = Contact2ID;
                objSQlComm.Parameters["@Contact2"].Value = Contact2;
                objSQlComm.Parameters["@Position2"].Value = Position2;                
                objSQlComm.Parameters["@LastChangedBy"].Value = UserID;
                objSQlComm.Parameters["@LastChangedOn"].Value = DateTime.Now;
                objSQlComm.Parameters["@ID"].Value = ID;

                objSQlComm.ExecuteNonQuery();

                sqlTran.Commit();
                objSQlComm.Dispose();

                return true;
            }
            catch(SqlException SQLExc)
            {
                // This handler closes the connection after the rollback.
                ErrorMsg = SQLExc.Message.ToString();
                if (sqlTran != null && sqlTran.Connection != null)
                    sqlTran.Rollback();
                if (objSQlComm != null)
                    objSQlComm.Dispose();
                sqlConn.Close();
                return false;
            }
            finally
            {                
            }
        }

        /// <summary>
        /// Deletes every row whose NameID matches the property, not only the row with the current
        /// ID, and does so without calling ValidateData. Returns true after the commit even when no
        /// row matched, or false with ErrorMsg set on a SqlException. On success the connection is
        /// left open.
        /// </summary>
        public bool DeleteData()
        {
            string strSQLComm;
            //Open Connection
            try
            {
                if(sqlConn.State == ConnectionState.Closed)
                {
                    sqlConn.Open();
                }

                //Begin Transaction
                //Delete Data
                sqlTran = sqlConn.BeginTransaction();

                objSQlComm = new SqlCommand();
                objSQlComm.Connection = sqlConn;
                objSQlComm.Transaction = sqlTran;
                strSQLComm = "DELETE FROM Solicitor WHERE NameID = @NameID";

                objSQlComm.CommandText = strSQLComm;
                objSQlComm.Parameters.Add(new SqlParameter("@NameID", SqlDbType.Int));
                
                objSQlComm.Parameters["@NameID"].Value = NameID;

                objSQlComm.ExecuteNonQuery();

                sqlTran.Commit();
                objSQlComm.Dispose();

                return true;
            }
            catch(SqlException SQLExc)
            {
                ErrorMsg = SQLExc.Message.ToString();
                if (sqlTran != null && sqlTran.Connection != null)
                    sqlTran.Rollback();
                if (objSQlComm != null)
                    objSQlComm.Dispose();
                sqlConn.Close();
                return false;
            }
            finally
            {                
            }
        }

        /// <summary>
        /// Loads the row with the current ID into the properties and fills Description from the
        /// joined NAME row. It returns true whether or not a row was found, so a missing row shows
        /// only as properties that kept their old values; false means a SqlException was caught and
        /// ErrorMsg was set. Every path that returns true closes the connection.
        /// </summary>
        public bool FetchData()
        {
            string strSQLComm;
            SqlDataReader objSQLDR = null;

            //Open Connection
            try
            {
                if(sqlConn.State != ConnectionState.Closed)
                {
                    sqlConn.Close();
                }
                // The LEFT JOIN keeps the Solicitor row even when no NAME row matches; Description
                // then reads DBNull, whose ToString() is "".
                strSQLComm = "SELECT S.ID, S.NameID, N.Name as Description, S.AddrID1, S.AddrID2,  S.AddrID3, S.FileAs, S.Phone1, S.Phone2, S.Mobile1, S.Mobile2, S.Fax, S.Email1, S.Email2, S.Web, S.Other1, S.Other2, S.Contact1ID, S.Contact1, S.Position1, S.Contact2ID, S.Contact2, S.Position2 FROM Solicitor S LEFT JOIN NAME N ON S.NameID = N.ID WHERE S.ID = @ID";
                
                objSQlComm = new SqlCommand(strSQLComm,sqlConn);
                objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                objSQlComm.Parameters["@ID"].Value = ID;
                objSQlComm.Connection.Open();
                objSQLDR = objSQlComm.ExecuteReader();
                if(objSQLDR != null )
                {
                    if(objSQLDR.Read()) 
                    {
                        NameID = System.Convert.ToInt32(objSQLDR["NameID"].ToString());
                        // Description, FileAs and the text columns below are always overwritten,
                        // and a NULL column becomes "" through DBNull's ToString().
                        Description = objSQLDR["Description"].ToString();
                        FileAs = objSQLDR["FileAs"].ToString();
                        // Address and contact IDs are replaced only when their column is not NULL.
                        // Example: a row with AddrID2 NULL, read while AddrID2 is 7, leaves
                        // AddrID2 at 7.
                        if (objSQLDR["AddrID1"].ToString().Length > 0) AddrID1 = System.Convert.ToInt32(objSQLDR["AddrID1"].ToString());
                        if(objSQLDR["AddrID2"].ToString().Length > 0) AddrID2 = System.Convert.ToInt32(objSQLDR["AddrID2"].ToString());
                        if(objSQLDR["AddrID3"].ToString().Length > 0) AddrID3 = System.Convert.ToInt32(objSQLDR["AddrID3"].ToString());
                        Phone1 = objSQLDR["Phone1"].ToString();
                        Phone2 = objSQLDR["Phone2"].ToString();
                        Mobile1 = objSQLDR["Mobile1"].ToString();
                        Mobile2 = objSQLDR["Mobile2"].ToString();
                        Fax = objSQLDR["Fax"].ToString();
                        Email1 = objSQLDR["Email1"].ToString();
                        Email2 = objSQLDR["Email2"].ToString();
                        Web = objSQLDR["Web"].ToString();
                        Other1 = objSQLDR["Other1"].ToString();
                        Other2 = objSQLDR["Other2"].ToString();
                        if(objSQLDR["Contact1ID"].ToString().Length > 0) Contact1ID = System.Convert.ToInt32(objSQLDR["Contact1ID"].ToString());
                        Contact1 = objSQLDR["Contact1"].ToString();
                        Position1 = objSQLDR["Position1"].ToString();
                        if(objSQLDR["Contact2ID"].ToString().Length > 0) Contact2ID = System.Convert.ToInt32(objSQLDR["Contact2ID"].ToString());
                        Contact2 = objSQLDR["Contact2"].ToString();
                        Position2 = objSQLDR["Position2"].ToString();
                      
                        objSQLDR.Close();
                        objSQlComm.Dispose();
                        sqlConn.Close();

                        
                    }
                    else
                    {
                        objSQLDR.Close();
                        objSQlComm.Dispose();
                        sqlConn.Close();
                    }
                }
                else
                {
                    objSQlComm.Dispose();
                    sqlConn.Close();
                }

                return true;
            }
            catch(SqlException SQLExc)
            {
                ErrorMsg = SQLExc.Message.ToString();
                sqlConn.Close();
                objSQlComm.Dispose();
                sqlConn.Close();
                return false;
            }
            finally
            {                
            }
        }

        /// <summary>
        /// Creates a UserLock, gives it this object's connection and returns the result of its
        /// Insertlock. When that result is false, ErrorMsg becomes the lock's message followed by a
        /// newline and a fixed note. An exception of any type yields false and leaves ErrorMsg
        /// unchanged.
        /// </summary>
        public bool SetLock()
        {
            try
            {
                bool bolRet;
                UserLock objLock = new UserLock();

                objLock.Connection = sqlConn;
                bolRet = objLock.Insertlock();
                if(!bolRet)
                {
                    ErrorMsg = objLock.ErrorMsg + "\nis already working on Other Information";
                }
                return bolRet;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Gives the shared connection to a new UserLock and returns its Releaselock result. An
        /// exception of any type is swallowed and reported only as false.
        /// </summary>
        public bool ReleaseLock()
        {
            try
            {
                UserLock objLock = new UserLock();

                objLock.Connection = sqlConn;
                return objLock.Releaselock();
            }
            catch
            {
                return false;
            }
        }

        //Properties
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

        public int NameID
        {
            get
            {
                return intNameID;
            }
            set
            {
                intNameID = value;
            }
        }

        /// <summary>
        /// Filled only by FetchData from the joined NAME row; neither InsertData nor UpdateData
        /// writes it to the table.
        /// </summary>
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

        public string FileAs
        {
            get
            {
                return strFileAs;
            }
            set
            {
                strFileAs = value;
            }
        }

        public int AddrID1
        {
            get
            {
                return intAddrID1;
            }
            set
            {
                intAddrID1 = value;
            }
        }

        public int AddrID2
        {
            get
            {
                return intAddrID2;
            }
            set
            {
                intAddrID2 = value;
            }
        }

        public int AddrID3
        {
            get
            {
                return intAddrID3;
            }
            set
            {
                intAddrID3 = value;
            }
        }

        public string Phone1
        {
            get
            {
                return strPhone1;
            }
            set
            {
                strPhone1 = value;
            }
        }

        public string Phone2
        {
            get
            {
                return strPhone2;
            }
            set
            {
                strPhone2 = value;
            }
        }

        public string Mobile1
        {
            get
            {
                return strMobile1;
            }
            set
            {
                strMobile1 = value;
            }
        }
        
        public string Mobile2
        {
            get
            {
                return strMobile2;
            }
            set
            {
                strMobile2 = value;
            }
        }

        public string Fax
        {
            get
            {
                return strFax;
            }
            set
            {
                strFax = value;
            }
        }
        
        public string Email1
        {
            get
            {
                return strEmail1;
            }
            set
            {
                strEmail1 = value;
            }
        }
        
        public string Email2
        {
            get
            {
                return strEmail2;
            }
            set
            {
                strEmail2 = value;
            }
        }
        
        public string Web
        {
            get
            {
                return strWeb;
            }
            set
            {
                strWeb = value;
            }
        }

        public string Other1
        {
            get
            {
                return strOther1;
            }
            set
            {
                strOther1 = value;
            }
        }

        public string Other2
        {
            get
            {
                return strOther2;
            }
            set
            {
                strOther2 = value;
            }
        }

        public int Contact1ID
        {
            get
            {
                return intContact1ID;
            }
            set
            {
                intContact1ID = value;
            }
        }

        public string Contact1
        {
            get
            {
                return strContact1;
            }
            set
            {
                strContact1 = value;
            }
        }

        public int Contact2ID
        {
            get
            {
                return intContact2ID;
            }
            set
            {
                intContact2ID = value;
            }
        }
        public string Contact2
        {
            get
            {
                return strContact2;
            }
            set
            {
                strContact2 = value;
            }
        }

        public string Position1
        {
            get
            {
                return strPosition1;
            }
            set
            {
                strPosition1 = value;
            }
        }

        public string Position2
        {
            get
            {
                return strPosition2;
            }
            set
            {
                strPosition2 = value;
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
        /// Write-only. The class never creates or returns the connection; this setter is its only
        /// source.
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
            set
            {
                strErrMsg = value;
            }
        }
    }
}
