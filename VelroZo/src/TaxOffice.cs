/*
 * Maps one row of the TaxOffice table onto an object: callers fill the public properties, supply a
 * SqlConnection through Connection, and then call InsertData, UpdateData, DeleteData or one of the
 * read methods. Each write method opens the connection if it is closed and runs one parameterised
 * statement inside a transaction held in a field. It then commits and leaves the connection open.
 * The read methods instead close the connection first and reopen it through their command. All
 * methods share the same connection, command and transaction fields, so calls on one instance must
 * not overlap. SQL Server failures come back as a false or zero result with the message in
 * ErrorMsg, and SetLock and ReleaseLock pass the same connection to a UserLock object to take or
 * drop a lock.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace VelroZo
{
    /// <summary>
    /// Holds values in memory only: nothing reaches the database until a data method runs, and the
    /// property setters do no checks.
    /// </summary>
    public class TaxOffice
    {
        #region appdecl


        /// <summary>
        /// Primary key of the TaxOffice row. UpdateData and FetchData select by it, and
        /// GetTaxOfficeID assigns it from a NameID lookup; it is zero after construction.
        /// </summary>
        private int intID;
        /// <summary>
        /// Key into the Name table. InsertData stores it, DeleteData, GetAddrID and GetTaxOfficeID
        /// filter on it, and FetchData joins Name on it.
        /// </summary>
        private int intNameID;
        /// <summary>
        /// Filled only by FetchData, from Name.Name through the left join. No write method sends
        /// it, so setting it changes nothing in the database.
        /// </summary>
        private string strDescription;
        private string strFileAs;
        /// <summary>
        /// The three address keys are held as ints. GetAddrID turns a NULL column into 0, while
        /// FetchData leaves the previous value in place for a NULL column.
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
        /// FetchData overwrites each contact ID only when its column is non-NULL; the contact names
        /// and positions beside it are plain text.
        /// </summary>
        private int intContact1ID;
        private string strContact1;
        private string strPosition1;
        private int intContact2ID;
        private string strContact2;
        private string strPosition2;
        /// <summary>
        /// Written to CreatedBy and LastChangedBy by the write methods; nothing in this class reads
        /// it back.
        /// </summary>
        private int intUserID;

        //database
        private SqlConnection sqlConn;
        /// <summary>
        /// Each data method replaces this with a new command and disposes it on success or on a
        /// SqlException, so it lives for one call only.
        /// </summary>
        private SqlCommand objSQlComm;
        /// <summary>
        /// Transaction of the most recent write method; the note in InsertData explains why it is a
        /// field.
        /// </summary>
        private SqlTransaction sqlTran;
        /// <summary>
        /// Holds the Message of the last caught SqlException, or the refusal text from SetLock;
        /// successful calls do not clear it.
        /// </summary>
        private string strErrMsg;
        #endregion

        #region subprocdecl
        /// <summary>
        /// Sets every value field to zero or an empty string, so an unfilled object writes zeros
        /// and empty strings rather than NULLs. The connection stays null, so Connection must be
        /// set before any data method, or the first use of sqlConn throws a NullReferenceException
        /// that no catch here handles.
        /// </summary>
        public TaxOffice()
        {
            intID = 0;
            intNameID = 0;
            strDescription = "";
            strFileAs = "";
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
            intContact1ID = 0;
            strContact1 = "";
            strPosition1 = "";
            intContact2ID = 0;
            strContact2 = "";
            strPosition2 = "";
            intUserID = 0;

            //database
            sqlConn = null;
            objSQlComm = null;
            strErrMsg = "";
        }

        /// <summary>
        /// Returns true for every object, so the guard in InsertData and UpdateData passes whatever
        /// the properties hold.
        /// </summary>
        private bool ValidateData()
        {
            return true;

        }

        /// <summary>
        /// Inserts the current property values as a new row and returns true once committed. The
        /// new row's ID is not read back, so ID keeps its old value afterwards, and GetTaxOfficeID
        /// has to be called to learn it.
        /// </summary>
        public bool InsertData()
        {
            string strSQL;
            if (ValidateData() == false)
                return false;

            #region Save New IRD
            try
            {
                // Opens the connection only when it is closed. A connection left open by an
                // earlier write is reused as it is.
                if (sqlConn.State == ConnectionState.Closed)
                {
                    sqlConn.Open();
                }
                // The transaction is stored in a field, so the catch block rolls back whatever
                // BeginTransaction last set. If Open or BeginTransaction itself throws, the field
                // is null or an earlier, finished transaction, and the catch skips the rollback.
                sqlTran = sqlConn.BeginTransaction();
                // The command must carry the transaction as well as the connection, because
                // SqlClient refuses to run a command on a connection with a pending local
                // transaction unless the command is enlisted in it.
                objSQlComm = new SqlCommand();
                objSQlComm.Connection = sqlConn;
                objSQlComm.Transaction = sqlTran;

                // The column list and the VALUES list must stay in the same order: 26 columns map
                // one-to-one onto the 26 parameters added below.
                strSQL = "INSERT INTO TaxOffice (NameID, AddrID, AddrID1, AddrID2, AddrID3, ";
                strSQL += "Phone1, Phone2, Mobile1, Mobile2, Fax, Email1, Email2, Web, Other1, Other2, ";
                strSQL += "FileAs, Contact1ID, Contact1, Position1, Contact2ID, Contact2, Position2, ";
                strSQL += "CreatedBy, CreatedOn, LastChangedBy, LastChangedOn) ";
                strSQL += "VALUES (@NameID, @AddrID, @AddrID1, @AddrID2, @AddrID3, ";
                strSQL += "@Phone1, @Phone2, @Mobile1, @Mobile2, @Fax, @Email1, @Email2, @Web, @Other1, @Other2, ";
                strSQL += "@FileAs, @Contact1ID, @Contact1, @Position1, @Contact2ID, @Contact2, @Position2, ";
                strSQL += "@CreatedBy, @CreatedOn, @LastChangedBy, @LastChangedOn)";

                objSQlComm.CommandText = strSQL;
                objSQlComm.Parameters.Add(new SqlParameter("@NameID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@AddrID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@AddrID1", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@AddrID2", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@AddrID3", SqlDbType.Int));
                // The VarChar parameters are added without a size, so SqlClient sizes each one
                // from the string value assigned below.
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
                objSQlComm.Parameters.Add(new SqlParameter("@FileAs", SqlDbType.VarChar));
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

                // Each parameter is looked up by name. A name spelled differently here than in the
                // Add calls throws IndexOutOfRangeException, which the SqlException catch does not
                // handle.
                objSQlComm.Parameters["@NameID"].Value = NameID;
                // The AddrID column always receives 0; only the three numbered address keys carry
                // the object's values.
                objSQlComm.Parameters["@AddrID"].Value = 0;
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
                objSQlComm.Parameters["@FileAs"].Value = FileAs;
                objSQlComm.Parameters["@Contact1ID"].Value = Contact1ID;
                objSQlComm.Parameters["@Contact1"].Value = Contact1;
                objSQlComm.Parameters["@Position1"].Value = Position1;
                objSQlComm.Parameters["@Contact2ID"].Value = Contact2ID;
                objSQlComm.Parameters["@Contact2"].Value = Contact2;
                objSQlComm.Parameters["@Position2"].Value = Position2;
                objSQlComm.Parameters["@CreatedBy"].Value = UserID;
                // CreatedOn and LastChangedOn each call DateTime.Now separately, so the two stamps
                // can differ slightly. Both are the local time of the machine running this code,
                // not UTC.
                objSQlComm.Parameters["@CreatedOn"].Value = DateTime.Now;
                objSQlComm.Parameters["@LastChangedBy"].Value = UserID;
                objSQlComm.Parameters["@LastChangedOn"].Value = DateTime.Now;
                objSQlComm.ExecuteNonQuery();
                // On success the connection stays open with no active transaction, and the next
                // write method reuses it.
                sqlTran.Commit();
                objSQlComm.Dispose();
                return true;
            }

            catch (SqlException err)
            {
                // Only SqlException is caught. Any other exception reaches the caller without the
                // rollback below.
                strErrMsg = err.Message.ToString();
                // SqlTransaction.Connection is null once a transaction has committed or rolled
                // back. This test therefore skips the rollback when the field still holds an
                // earlier, finished transaction.
                if (sqlTran != null && sqlTran.Connection != null)
                    sqlTran.Rollback();
                if (objSQlComm != null)
                    objSQlComm.Dispose();
                return false;
            }

            finally
            {
            }
            #endregion

        }

        /// <summary>
        /// Finds the TaxOffice ID for a Name key, stores it in ID and returns it. For example,
        /// GetTaxOfficeID(42) with a matching row of ID 7 returns 7 and sets ID to 7. With no
        /// matching row it returns 0, and ID also becomes 0.
        /// </summary>
        public int GetTaxOfficeID(int intName_ID)
        {
            string strSQL;
            int intID = 0;
            SqlDataReader rows = null;

            try
            {
                // Closes any open connection, including one left open by a write, so that the Open
                // through the command below does not throw on an already open connection.
                if (sqlConn.State != ConnectionState.Closed)
                {
                    sqlConn.Close();
                }

                strSQL = "SELECT ID FROM TaxOffice WHERE NameID = @NameID";

                objSQlComm = new SqlCommand(strSQL, sqlConn);
                objSQlComm.Parameters.Add(new SqlParameter("@NameID", SqlDbType.Int));
                objSQlComm.Parameters["@NameID"].Value = intName_ID;

                // The connection is still open when this method returns. The next read method
                // closes it again, and a write method reuses it.
                objSQlComm.Connection.Open();
                rows = objSQlComm.ExecuteReader();
                if (rows != null)
                {
                    // Only one Read is made, so if several rows share the NameID the first one
                    // returned wins, and intID stays 0 when the query is empty.
                    if (rows.Read() == true)
                        intID = Convert.ToInt32(rows["ID"].ToString());

                    rows.Close();
                }

                objSQlComm.Dispose();
                // Assigns the property as well as returning the value, so a later UpdateData or
                // FetchData acts on the row found here.
                ID = intID;
                return intID;
            }
            catch (SqlException err)
            {
                // A 0 here is indistinguishable from the not-found result, and ID is left
                // unchanged.
                ErrorMsg = err.Message.ToString();
                objSQlComm.Dispose();
                return 0;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Reads the three address keys of the row whose NameID matches the NameID property, writes
        /// them into AddrID1 to AddrID3 and returns AddrID1. For example, a row holding 5, NULL, 9
        /// yields 5, 0, 9 and returns 5. With no matching row, the three properties keep their
        /// earlier values and the earlier AddrID1 is returned.
        /// </summary>
        public int GetAddrID()
        {
            string strSQL;
            SqlDataReader rows = null;

            try
            {
                if (sqlConn.State != ConnectionState.Closed)
                {
                    sqlConn.Close();
                }

                strSQL = "SELECT AddrID1,AddrID2,AddrID3 FROM TaxOffice WHERE NameID = @NameID";

                objSQlComm = new SqlCommand(strSQL, sqlConn);
                objSQlComm.Parameters.Add(new SqlParameter("@NameID", SqlDbType.Int));
                objSQlComm.Parameters["@NameID"].Value = NameID;

                objSQlComm.Connection.Open();
                rows = objSQlComm.ExecuteReader();
                if (rows != null)
                {
                    if (rows.Read() == true)
                    {
                        // DBNull.ToString gives an empty string, so a NULL column is caught by the
                        // length test and becomes 0 instead of reaching Convert.ToInt32, which
                        // throws on an empty string.
                        if (rows["AddrID1"].ToString().Length > 0)
                            AddrID1 = Convert.ToInt32(rows["AddrID1"].ToString());
                        else
                            AddrID1 = 0;

                        if (rows["AddrID2"].ToString().Length > 0)
                            AddrID2 = Convert.ToInt32(rows["AddrID2"].ToString());
                        else
                            AddrID2 = 0;

                        if (rows["AddrID3"].ToString().Length > 0)
                            AddrID3 = Convert.ToInt32(rows["AddrID3"].ToString());
                        else
                            AddrID3 = 0;
                    }

                    rows.Close();
                }

                objSQlComm.Dispose();
                return AddrID1;
            }
            catch (SqlException err)
            {
                // A 0 returned on failure cannot be told apart from a row whose first address key
                // is NULL.
                ErrorMsg = err.Message.ToString();
                objSQlComm.Dispose();
                return 0;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Writes every property except Description back to the row whose ID equals the ID
        /// property, in one transaction. CreatedBy and CreatedOn are not in the SET list, so they
        /// keep their insert values. An ID that matches no row updates nothing and still returns
        /// true, since the row count from ExecuteNonQuery is not checked.
        /// </summary>
        public bool UpdateData()
        {
            string strSQL;
            if (ValidateData() == false)
                return false;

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

                // NameID is in the SET list, so this can move the row to a different Name. Unlike
                // InsertData, the plain AddrID column is not touched.
                strSQL = "UPDATE TaxOffice SET NameID = @NameID, FileAs = @FileAs, AddrID1 = @AddrID1, AddrID2 = @AddrID2, AddrID3 = @AddrID3, ";
                strSQL += "Phone1 = @Phone1, Phone2 = @Phone2, Mobile1 = @Mobile1, Mobile2 = @Mobile2, Fax = @Fax, ";
                strSQL += "Email1 = @Email1, Email2 = @Email2, Web = @Web, Other1 = @Other1, Other2 = @Other2, ";
                strSQL += "Contact1ID = @Contact1ID, Contact1 = @Contact1, Position1 = @Position1, ";
                strSQL += "Contact2ID = @Contact2ID, Contact2 = @Contact2, Position2 = @Position2, ";
                strSQL += "LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn ";
                strSQL += "WHERE ID = @ID";

                objSQlComm.CommandText = strSQL;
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
                // @ID is added last, but SqlClient binds parameters by name, so its position in
                // the collection does not matter.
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

            catch (SqlException err)
            {
                ErrorMsg = err.Message.ToString();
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
        /// Deletes by NameID rather than ID, so one statement removes every TaxOffice row for that
        /// Name. A NameID with no rows still commits and returns true.
        /// </summary>
        public bool DeleteData()
        {
            string strSQL;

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

                strSQL = "DELETE FROM TaxOffice WHERE NameID = @NameID";

                objSQlComm.CommandText = strSQL;
                objSQlComm.Parameters.Add(new SqlParameter("@NameID", SqlDbType.Int));
                objSQlComm.Parameters["@NameID"].Value = NameID;
                objSQlComm.ExecuteNonQuery();
                sqlTran.Commit();
                objSQlComm.Dispose();
                return true;
            }

            catch (SqlException err)
            {
                ErrorMsg = err.Message.ToString();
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
        /// Loads the row with the current ID into the properties, along with the joined Name text
        /// as Description. Returns true whenever no SqlException occurs, including when no row
        /// matches; in that case every property keeps its earlier value. Unlike the other read
        /// methods, it closes the connection on every path.
        /// </summary>
        public bool FetchData()
        {
            string strSQL;
            SqlDataReader rows = null;

            try
            {
                if (sqlConn.State != ConnectionState.Closed)
                {
                    sqlConn.Close();
                }

                strSQL = "SELECT T.NameID, N.Name as Description,";
                strSQL += "T.AddrID1, T.AddrID2, T.AddrID3, T.Phone1, T.Phone2, T.Mobile1, T.Mobile2, ";
                strSQL += "T.Fax, T.Email1, T.Email2, T.Web, T.Other1, T.Other2, T.FileAs, T.Contact1ID, T.Contact1, T.Position1, T.Contact2ID, T.Contact2, T.Position2 ";
                // The left join keeps the TaxOffice row even when no Name matches, and Description
                // then reads as an empty string.
                strSQL += "FROM TaxOffice T Left Join Name N On N.ID = T.NameID WHERE T.ID = @ID";

                objSQlComm = new SqlCommand(strSQL, sqlConn);
                objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                objSQlComm.Parameters["@ID"].Value = ID;

                objSQlComm.Connection.Open();
                rows = objSQlComm.ExecuteReader();
                if (rows != null)
                {
                    if (rows.Read() == true)
                    {
                        Description = rows["Description"].ToString();
                        FileAs = rows["FileAs"].ToString();
                        NameID = Convert.ToInt32(rows["NameID"].ToString());

                        // Each nullable key is assigned only when non-empty, so a NULL leaves the
                        // property's previous value instead of resetting it to 0 as GetAddrID
                        // does. For example, if GetAddrID has set AddrID2 to 4 and the fetched row
                        // holds NULL there, AddrID2 stays 4.
                        if (rows["AddrID1"].ToString().Length > 0)
                            AddrID1 = Convert.ToInt32(rows["AddrID1"].ToString());
                        if (rows["AddrID2"].ToString().Length > 0)
                            AddrID2 = Convert.ToInt32(rows["AddrID2"].ToString());
                        if (rows["AddrID3"].ToString().Length > 0)
                            AddrID3 = Convert.ToInt32(rows["AddrID3"].ToString());

                        // DBNull turns into an empty string through ToString, so NULL text columns
                        // read back as empty text.
                        Phone1 = rows["Phone1"].ToString();
                        Phone2 = rows["Phone2"].ToString();
                        Mobile1 = rows["Mobile1"].ToString();
                        Mobile2 = rows["Mobile2"].ToString();
                        Fax = rows["Fax"].ToString();
                        Email1 = rows["Email1"].ToString();
                        Email2 = rows["Email2"].ToString();
                        Web = rows["Web"].ToString();
                        Other1 = rows["Other1"].ToString();
                        Other2 = rows["Other2"].ToString();
                        if (rows["Contact1ID"].ToString().Length > 0)
                            Contact1ID = Convert.ToInt32(rows["Contact1ID"].ToString());
                        Contact1 = rows["Contact1"].ToString();
                        Position1 = rows["Position1"].ToString();
                        if (rows["Contact2ID"].ToString().Length > 0)
                            Contact2ID = Convert.ToInt32(rows["Contact2ID"].ToString());
                        Contact2 = rows["Contact2"].ToString();
                        Position2 = rows["Position2"].ToString();

                        // The reader is closed before the connection, and the branches release the
                        // same resources, so the connection ends closed whether or not a row was
                        // found.
                        rows.Close();
                        sqlConn.Close();
                        objSQlComm.Dispose();
                    }
                    else
                    {
                        rows.Close();
                        sqlConn.Close();
                        objSQlComm.Dispose();
                    }

                }
                else
                {
                    sqlConn.Close();
                    objSQlComm.Dispose();
                }
                return true;
            }

            catch (SqlException err)
            {
                // The catch closes the connection too, so FetchData does not leave it open after a
                // SqlException.
                ErrorMsg = err.Message.ToString();
                sqlConn.Close();
                objSQlComm.Dispose();
                return false;
            }

            finally
            {
            }
        }

        /// <summary>
        /// Asks a UserLock object on this object's connection to insert a lock, and returns its
        /// result. The out message is always set to an empty string; the text for a refused lock
        /// goes into ErrorMsg as the UserLock message followed by a line naming Tax Office. Any
        /// exception, not only SqlException, becomes false and leaves ErrorMsg untouched.
        /// </summary>
        public bool SetLock(out string strLockMsg)
        {
            strLockMsg = "";
            try
            {
                bool blnLock;
                VelroZo.UserLock objUserLock = new VelroZo.UserLock();

                // sqlConn is handed over in whatever state the last data method left it.
                objUserLock.Connection = sqlConn;

                blnLock = objUserLock.Insertlock();
                if (blnLock == false)
                {
                    ErrorMsg = objUserLock.ErrorMsg + "\nis already working on Tax Office";
                }

                return blnLock;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Releases the lock through a new UserLock on the same connection. Any exception becomes
        /// false, and nothing is recorded in ErrorMsg.
        /// </summary>
        public bool ReleaseLock()
        {
            try
            {
                VelroZo.UserLock objUserLock = new VelroZo.UserLock();

                objUserLock.Connection = sqlConn;

                return objUserLock.Releaselock();
            }
            catch
            {
                return false;
            }

        }
        #endregion

        #region appdefn
        /// <summary>
        /// Plain field accessors with no checks. The data methods read and write values through
        /// these rather than through the fields.
        /// </summary>
        public int NameID
        {
            set { intNameID = value; }
            get { return intNameID; }
        }

        public string Description
        {
            set { strDescription = value; }
            get { return strDescription; }
        }

        public string FileAs
        {
            set { strFileAs = value; }
            get { return strFileAs; }
        }

        public int Contact1ID
        {
            set { intContact1ID = value; }
            get { return intContact1ID; }
        }

        public string Contact1
        {
            set { strContact1 = value; }
            get { return strContact1; }
        }

        public int Contact2ID
        {
            set { intContact2ID = value; }
            get { return intContact2ID; }
        }

        public string Contact2
        {
            set { strContact2 = value; }
            get { return strContact2; }
        }

        public string Position1
        {
            set { strPosition1 = value; }
            get { return strPosition1; }
        }

        public string Position2
        {
            set { strPosition2 = value; }
            get { return strPosition2; }
        }

        public int AddrID1
        {
            set { intAddrID1 = value; }
            get { return intAddrID1; }
        }

        public int AddrID2
        {
            set { intAddrID2 = value; }
            get { return intAddrID2; }
        }

        public int AddrID3
        {
            set { intAddrID3 = value; }
            get { return intAddrID3; }
        }

        public string Phone1
        {
            set { strPhone1 = value; }
            get { return strPhone1; }
        }

        public string Phone2
        {
            set { strPhone2 = value; }
            get { return strPhone2; }
        }

        public string Mobile1
        {
            set { strMobile1 = value; }
            get { return strMobile1; }
        }

        public string Mobile2
        {
            set { strMobile2 = value; }
            get { return strMobile2; }
        }

        public string Fax
        {
            set { strFax = value; }
            get { return strFax; }
        }

        public string Email1
        {
            set { strEmail1 = value; }
            get { return strEmail1; }
        }

        public string Email2
        {
            set { strEmail2 = value; }
            get { return strEmail2; }
        }

        public string Web
        {
            set { strWeb = value; }
            get { return strWeb; }
        }

        public string Other1
        {
            set { strOther1 = value; }
            get { return strOther1; }
        }

        public string Other2
        {
            set { strOther2 = value; }
            get { return strOther2; }
        }

        /// <summary>
        /// Key used by UpdateData and FetchData. GetTaxOfficeID sets it; InsertData does not.
        /// </summary>
        public int ID
        {
            set { intID = value; }
            get { return intID; }
        }

        public int UserID
        {
            set { intUserID = value; }
            get { return intUserID; }
        }

        /// <summary>
        /// Write-only. The class opens and closes this connection but never creates or disposes it,
        /// so its lifetime belongs to the caller.
        /// </summary>
        public SqlConnection Connection
        {
            set { sqlConn = value; }
        }

        /// <summary>
        /// No successful call clears this, so a stale message can remain after a later success.
        /// </summary>
        public string ErrorMsg
        {
            set { strErrMsg = value; }
            get { return strErrMsg; }
        }
        #endregion
    }
}
