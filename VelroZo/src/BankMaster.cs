/*
 * Loads, lists, inserts, updates and deletes rows of a BankMaster table through a SqlConnection
 * that the caller assigns to Connection, with one instance carrying one bank's values in its
 * properties. A caller sets Connection and whatever properties a call reads, such as ID, BankCode,
 * BankName, Balance, UserID, CurrencyID, Mode or ClientID, and then calls a method. FetchData
 * copies the code, name and currency of the row with the current ID back into the properties. Each
 * data method first closes the connection if it is not closed, then opens it directly or through
 * SqlDataAdapter.Fill. The write methods run one statement inside a transaction and, on a caught
 * exception, roll back, put the message in ErrorMsg and return false.
 */
using System;
using System.Data.SqlClient;
using System.Data;

namespace VelroZo
{
    /// <summary>
    /// The connection, command, transaction and reader live in shared fields, and every data method
    /// closes and reopens the same connection, so overlapping calls on one instance would close
    /// each other's connection.
    /// </summary>
    public class BankMaster
    {
        /// <summary>
        /// Used only by FetchData; IsDuplicate and IsTransactionExists declare local readers of the
        /// same name that hide this field.
        /// </summary>
        SqlDataReader oReader;
        SqlConnection sqlConn;
        string strSQL;
        /// <summary>
        /// Holds the command of the last FetchData or write call; IsDuplicate and
        /// IsTransactionExists use a local command of the same name instead.
        /// </summary>
        SqlCommand sqlComm;
        /// <summary>
        /// Null after construction and replaced by BeginTransaction in each write method. The catch
        /// blocks test both the field and its Connection before rolling back, because a
        /// SqlTransaction reports a null Connection once it has been committed or rolled back, and
        /// a leftover transaction from an earlier call may still sit here.
        /// </summary>
        SqlTransaction sqlTran;
        /// <summary>
        /// Filled only by catch blocks: with the exception's Message in most methods, and with the
        /// full e.ToString() text in DeleteBank. A successful call does not clear it, so it is
        /// meaningful only right after a false return or a suspect result.
        /// </summary>
        string strErrMsg;
        int intID;
        string strBankCode;
        /// <summary>
        /// Read only by IsDuplicate, where exactly "Edit" selects the query that leaves the row's
        /// own ID out of the count.
        /// </summary>
        string strMode;
        string strBankName;
        /// <summary>
        /// Sent by InsertData and UpdatBalance; FetchData does not load it back from the table.
        /// </summary>
        double dblBalance;
        int intUserID;
        /// <summary>
        /// Read only by FetchGridData, where any value above zero limits the grid to banks linked
        /// to that client.
        /// </summary>
        int intClientID;
        int intCurrency;
        /// <summary>
        /// Resets the record fields to zero or empty. ClientID, the connection and ErrorMsg keep
        /// their values, so the instance can be reused for a new record without losing them.
        /// </summary>
        public void InitDatabaseFields()
        {
            int intZero = 0;
            string strEmpty = "";
            double dblZero = 0;
            intID = intZero;
            strBankCode = strEmpty;
            strBankName = strEmpty;
            dblBalance = dblZero;
            intUserID = intZero;
            strMode = strEmpty;
            intCurrency = 0;
        }
        public int ID
        {
            set { this.intID = value; }
            get { return this.intID; }
        }
        public string BankCode
        {
            set { this.strBankCode = value; }
            get { return this.strBankCode; }
        }
        public string BankName
        {
            set { this.strBankName = value; }
            get { return this.strBankName; }
        }
        public double Balance
        {
            set { this.dblBalance = value; }
            get { return this.dblBalance; }
        }
        public int UserID
        {
            set { this.intUserID = value; }
            get { return this.intUserID; }
        }
        public int ClientID
        {
            set { this.intClientID = value; }
            get { return this.intClientID; }
        }
        public string Mode
        {
            get { return this.strMode; }
            set { this.strMode = value; }
        }
        public string ErrorMsg
        {
            get { return this.strErrMsg; }
            set { this.strErrMsg = value; }
        }
        /// <summary>
        /// Must be assigned before any data method runs, because every method uses sqlConn.State
        /// without a null check.
        /// </summary>
        public SqlConnection Connection
        {
            get { return this.sqlConn; }
            set { this.sqlConn = value; }
        }
        public int CurrencyID
        {
            get { return this.intCurrency; }
            set { this.intCurrency = value; }
        }

        /// <summary>
        /// Starts with no transaction and empty fields, so BankCode and BankName are non-null
        /// strings, as AddCharParameter requires.
        /// </summary>
        public BankMaster()
        {
            sqlTran = null;
            this.InitDatabaseFields();
        }
        /// <summary>
        /// Adds a Char-typed parameter. A null strValue throws at the Trim call, so BankCode and
        /// BankName must never be set to null before a call that passes them here. An empty string
        /// and any other value are both stored as given.
        /// </summary>
        private void AddCharParameter(SqlCommand objCmd, string strParameterName, string strValue)
        {
            strValue.Trim();
            objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Char));
            objCmd.Parameters[strParameterName].Value = (strValue.Length > 0) ? strValue : "";
        }
        /// <summary>
        /// Adds an Int parameter by name and then sets its value through the collection's name
        /// indexer.
        /// </summary>
        private void AddIntParameter(SqlCommand objCmd, string strParameterName, int iValue)
        {
            objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Int));
            objCmd.Parameters[strParameterName].Value = iValue;
        }
        /// <summary>
        /// SqlDbType.Float is SQL Server's 8-byte float, which matches a .NET double without loss.
        /// </summary>
        private void AddDblParameter(SqlCommand objCmd, string strParameterName, double dblValue)
        {
            objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Float));
            objCmd.Parameters[strParameterName].Value = dblValue;
        }
        /// <summary>
        /// Looks up the row whose ID equals the ID property and copies BankCode, BankName and
        /// CurrencyID into the properties. It returns true even when no row matches, and in that
        /// case those properties are left as they were. Balance is not read.
        /// </summary>
        public bool FetchData()
        {
            try
            {
                // SqlConnection.Open throws if the connection is already open, so an open
                // connection is closed before it is reopened.
                if (sqlConn.State == System.Data.ConnectionState.Open)
                    sqlConn.Close();
                sqlConn.Open();
                sqlComm = new SqlCommand();
                sqlComm.Connection = sqlConn;
                sqlComm.CommandText = "SELECT BM.BankCode,BM.BankName,BM.CurrencyID FROM BankMaster BM where ID=@ID";
                sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                sqlComm.Parameters["@ID"].Value = ID;
                oReader = sqlComm.ExecuteReader();
                // Only the first row is read; any further rows with the same ID are ignored.
                if (oReader.Read())
                {
                    BankCode = oReader["BankCode"].ToString();
                    BankName = oReader["BankName"].ToString();

                    // CurrencyID is set to 0 first so that a failed conversion leaves 0 rather
                    // than an earlier value. For example, a NULL column gives DBNull, whose
                    // ToString is an empty string; Convert.ToInt32 then throws FormatException,
                    // the empty catch swallows it, and CurrencyID stays 0.
                    CurrencyID = 0;
                    try
                    {
                        CurrencyID = Convert.ToInt32(oReader["CurrencyID"].ToString());
                    }
                    catch
                    {

                    }
                }
                // The reader is closed before the connection, and the command is disposed last.
                oReader.Close();
                sqlConn.Close();
                sqlComm.Dispose();
                return true;
            }
            catch (SqlException ex)
            {
                // Only SqlException is caught here; any other exception leaves the method without
                // this cleanup.
                this.ErrorMsg = ex.Message.ToString();
                sqlConn.Close();
                sqlComm.Dispose();
                return false;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Builds one of two queries depending on ClientID. With ClientID above zero, an inner join
        /// with ClientBankLink keeps only that client's banks and adds a ClientID column but no
        /// Balance column. Otherwise every bank is returned, with its Balance. Both queries return
        /// BM.ID twice, as ID and as BankID. The LEFT JOIN keeps banks whose CurrencyID has no
        /// Currency row, leaving CurrCode, CurrDesc and CurrencySymbol null for them.
        /// </summary>
        public DataTable FetchGridData()
        {
            DataTable dt = new DataTable();
            SqlDataAdapter daAdapter = new SqlDataAdapter();
            if (ClientID > 0)
            {
                strSQL = "SELECT CBL.ClientID as ClientID,BM.ID, BM.ID as BankID, BM.BankCode,BM.BankName, ";
                strSQL = strSQL + "CURR.Code as CurrCode,CURR.Description as CurrDesc,CURR.CurrencySymbol ";
                strSQL = strSQL + "FROM BankMaster BM ";
                strSQL = strSQL + "INNER Join ClientBankLink CBL on BM.ID=CBL.BankID ";
                strSQL = strSQL + "LEFT Join Currency CURR on CURR.ID=BM.CurrencyID ";
                strSQL = strSQL + "where ClientID=@ClientID ";
            }
            else
            {
                strSQL = "SELECT BM.ID, BM.ID as BankID, BM.BankCode,BM.BankName,BM.Balance, ";
                strSQL = strSQL + "CURR.Code as CurrCode,CURR.Description as CurrDesc,CURR.CurrencySymbol ";
                strSQL = strSQL + "FROM BankMaster BM ";
                strSQL = strSQL + "LEFT Join Currency CURR on CURR.ID=BM.CurrencyID ";
            }
            // The connection is only closed here, never opened, because SqlDataAdapter.Fill opens
            // a closed connection itself and closes it again when it finishes.
            if (sqlConn.State != System.Data.ConnectionState.Closed)
            {
                sqlConn.Close();
            }
            daAdapter.SelectCommand = new SqlCommand(strSQL, sqlConn);
            // The @ClientID parameter is added only for the client query, the one that contains
            // that placeholder.
            if (ClientID > 0)
            {
                daAdapter.SelectCommand.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
                daAdapter.SelectCommand.Parameters["@ClientID"].Value = ClientID;
            }
            try
            {
                // If Fill fails, the error text goes to ErrorMsg and the table that is returned is
                // empty or partly filled. A caller can tell a failure from an empty result only by
                // checking ErrorMsg.
                daAdapter.Fill(dt);
            }
            catch (SqlException ex)
            {
                this.ErrorMsg = ex.Message.ToString();
            }
            finally
            {
                sqlConn.Close();
                daAdapter.Dispose();
            }
            return dt;
        }

        /// <summary>
        /// Inserts a new row from BankCode, BankName, Balance and CurrencyID, with UserID as both
        /// CreatedBy and LastChangedBy and the local clock for both timestamps. The new row's ID is
        /// not read back, so the ID property is unchanged afterwards.
        /// </summary>
        public bool InsertData()
        {
            try
            {
                if (sqlConn.State == System.Data.ConnectionState.Open)
                    sqlConn.Close();
                sqlConn.Open();
                sqlTran = sqlConn.BeginTransaction();
                sqlComm = new SqlCommand();
                sqlComm.Transaction = sqlTran;
                sqlComm.Connection = sqlConn;
                sqlComm.CommandText = "INSERT INTO BankMaster(BankCode,BankName,Balance,CreatedBy,CreatedOn,LastChangedBy,LastChangedOn,CurrencyID) ";
                sqlComm.CommandText = sqlComm.CommandText + "VALUES(@BankCode,@BankName,@Balance,@CreatedBy,@CreatedOn,@LastChangedBy,@LastChangedOn,@CurrencyID) ";
                AddCharParameter(sqlComm, "@BankCode", BankCode);
                AddCharParameter(sqlComm, "@BankName", BankName);

                AddDblParameter(sqlComm, "@Balance", Balance);
                sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));
                sqlComm.Parameters.Add(new SqlParameter("@CurrencyID", SqlDbType.Int));
                sqlComm.Parameters["@CreatedBy"].Value = UserID;
                // DateTime.Now is evaluated separately for CreatedOn and LastChangedOn, so the two
                // stored times can differ slightly.
                sqlComm.Parameters["@CreatedOn"].Value = System.DateTime.Now;
                sqlComm.Parameters["@LastChangedBy"].Value = UserID;
                sqlComm.Parameters["@LastChangedOn"].Value = System.DateTime.Now;
                sqlComm.Parameters["@CurrencyID"].Value = CurrencyID;
                sqlComm.ExecuteNonQuery();
                // Parameters are cleared and the transaction is committed before the connection is
                // closed; closing first would end the transaction without a commit.
                sqlComm.Parameters.Clear();
                sqlTran.Commit();
                sqlConn.Close();
                sqlComm.Dispose();
                sqlTran.Dispose();
                return true;
            }
            catch (SqlException e)
            {
                this.ErrorMsg = e.Message;
                // Rollback runs only while the transaction is still live, meaning its Connection
                // is not null; this skips a transaction that was never started or was already
                // finished.
                if (sqlTran != null && sqlTran.Connection != null)
                    sqlTran.Rollback();
                if (sqlComm != null)
                    sqlComm.Dispose();
                sqlConn.Close();
                return false;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Updates the code, name, currency and last-changed fields of the row with the current ID.
        /// Balance, CreatedBy and CreatedOn are left untouched; balance changes go through
        /// UpdatBalance or UpdateBalance. The affected-row count is ignored, so an ID that matches
        /// no row still returns true.
        /// </summary>
        public bool UpdateData()
        {
            try
            {
                if (this.sqlConn.State == System.Data.ConnectionState.Open)
                    this.sqlConn.Close();
                this.sqlConn.Open();
                this.sqlTran = this.sqlConn.BeginTransaction();
                this.sqlComm = new SqlCommand();
                sqlComm.Transaction = this.sqlTran;
                sqlComm.Connection = this.sqlConn;
                sqlComm.CommandText = "UPDATE BankMaster Set BankCode=@BankCode,BankName=@BankName,LastChangedBy=@LastChangedBy,LastChangedOn=@LastChangedOn,CurrencyID=@CurrencyID Where ID = @ID";
                // SqlClient binds parameters by name, so the order in which they are added does
                // not have to follow the order of the placeholders in the statement.
                this.AddIntParameter(sqlComm, "@ID", ID);
                this.AddCharParameter(sqlComm, "@BankCode", BankCode);
                this.AddCharParameter(sqlComm, "@BankName", BankName);
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));
                sqlComm.Parameters.Add(new SqlParameter("@CurrencyID", SqlDbType.Int));

                sqlComm.Parameters["@LastChangedBy"].Value = UserID;
                sqlComm.Parameters["@LastChangedOn"].Value = System.DateTime.Now;
                sqlComm.Parameters["@CurrencyID"].Value = CurrencyID;
                sqlComm.ExecuteNonQuery();
                sqlComm.Parameters.Clear();
                sqlTran.Commit();
                sqlConn.Close();
                sqlComm.Dispose();
                return true;
            }
            catch (SqlException e)
            {
                this.ErrorMsg = e.Message.ToString();
                if (sqlTran != null && sqlTran.Connection != null)
                    sqlTran.Rollback();
                if (sqlComm != null)
                    sqlComm.Dispose();
                sqlConn.Close();

                return false;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Deletes the row with the current ID inside a transaction. It catches every exception
        /// type, not only SqlException, and stores the full exception text, stack trace included.
        /// As elsewhere, the affected-row count is ignored.
        /// </summary>
        public bool DeleteBank()
        {
            try
            {
                if (sqlConn.State == System.Data.ConnectionState.Open)
                    sqlConn.Close();
                sqlConn.Open();
                sqlTran = sqlConn.BeginTransaction();
                sqlComm = new SqlCommand();
                sqlComm.Transaction = sqlTran;
                sqlComm.Connection = sqlConn;
                sqlComm.CommandText = "DELETE FROM BankMaster WHERE ID = @ID";
                AddIntParameter(sqlComm, "@ID", ID);
                sqlComm.ExecuteNonQuery();
                sqlComm.Parameters.Clear();
                sqlTran.Commit();
                sqlConn.Close();
                sqlComm.Dispose();
                return true;
            }
            catch (Exception e)
            {
                // Only this method writes strErrMsg directly, with e.ToString(); the others set
                // the Message through the ErrorMsg property.
                strErrMsg = e.ToString();
                if (sqlTran != null && sqlTran.Connection != null)
                    sqlTran.Rollback();
                sqlConn.Close();
                if (sqlComm != null)
                    sqlComm.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Overwrites the stored balance with the absolute value of the Balance property for the
        /// current ID, so whatever was stored before is replaced rather than adjusted.
        /// </summary>
        public bool UpdatBalance()
        {
            try
            {
                if (this.sqlConn.State == System.Data.ConnectionState.Open)
                    this.sqlConn.Close();
                this.sqlConn.Open();
                this.sqlTran = this.sqlConn.BeginTransaction();
                this.sqlComm = new SqlCommand();
                sqlComm.Transaction = this.sqlTran;
                sqlComm.Connection = this.sqlConn;
                sqlComm.CommandText = "UPDATE BankMaster Set Balance=@Balance Where ID=@ID";
                this.AddIntParameter(sqlComm, "@ID", ID);
                this.AddDblParameter(sqlComm, "@Balance", Balance);
                sqlComm.ExecuteNonQuery();
                sqlComm.Parameters.Clear();
                sqlTran.Commit();
                sqlConn.Close();
                sqlComm.Dispose();
                return true;
            }
            catch (SqlException e)
            {
                this.ErrorMsg = e.Message.ToString();
                if (sqlTran != null && sqlTran.Connection != null)
                    sqlTran.Rollback();
                if (sqlComm != null)
                    sqlComm.Dispose();
                sqlConn.Close();
                return false;
            }
            finally
            {
            }
        }
        /// <summary>
        /// Adds dblAmount to, or subtracts it from, the stored balance of intBankID inside the
        /// database. Neither the ID property nor the Balance property is used or changed. For
        /// example, a stored balance of 500 with boolPositive false and dblAmount 120 becomes 380.
        /// A negative amount reverses the direction, so true with -50 subtracts 50.
        /// </summary>
        public bool UpdateBalance(bool boolPositive, int intBankID, double dblAmount)
        {
            try
            {
                if (this.sqlConn.State == System.Data.ConnectionState.Open)
                    this.sqlConn.Close();
                this.sqlConn.Open();
                this.sqlTran = this.sqlConn.BeginTransaction();
                this.sqlComm = new SqlCommand();
                sqlComm.Transaction = this.sqlTran;
                sqlComm.Connection = this.sqlConn;
                // The direction is chosen in the SQL text rather than by negating the amount, so
                // @Balance always carries dblAmount exactly as passed.
                if (boolPositive)
                    sqlComm.CommandText = "UPDATE BankMaster Set Balance=Balance+@Balance Where ID=@ID";
                else
                    sqlComm.CommandText = "UPDATE BankMaster Set Balance=Balance-@Balance Where ID=@ID";
                this.AddIntParameter(sqlComm, "@ID", intBankID);
                this.AddDblParameter(sqlComm, "@Balance", dblAmount);
                sqlComm.ExecuteNonQuery();
                sqlComm.Parameters.Clear();
                sqlTran.Commit();
                sqlConn.Close();
                sqlComm.Dispose();
                return true;
            }
            catch (SqlException e)
            {
                this.ErrorMsg = e.Message.ToString();
                if (sqlTran != null && sqlTran.Connection != null)
                    sqlTran.Rollback();
                if (sqlComm != null)
                    sqlComm.Dispose();
                sqlConn.Close();
                return false;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Counts the rows whose BankCode equals the BankCode property and returns true when the
        /// count is at least one. In "Edit" mode the row with the current ID is excluded, so a
        /// record that keeps its own code is not reported. For example, if only row 7 holds a given
        /// code and ID is 7, the count is 0 and the method returns false in Edit mode; in any other
        /// mode the count is 1 and it returns true.
        /// </summary>
        public bool IsDuplicate()
        {
            if (sqlConn.State != System.Data.ConnectionState.Closed)
            {
                sqlConn.Close();
            }
            string sql = "";
            if (strMode == "Edit")
            {
                sql = "Select Count(*) as Cnt from BankMaster where BankCode=@BankCode and ID<>@ID";
            }
            else
            {
                sql = "Select Count(*) as Cnt from BankMaster where BankCode=@BankCode ";
            }
            SqlCommand sqlComm = new SqlCommand();
            sqlComm.CommandText = sql;
            sqlComm.Connection = this.sqlConn;
            AddCharParameter(sqlComm, "@BankCode", BankCode);
            // @ID is added in both modes; the non-Edit query simply does not reference it, and SQL
            // Server accepts an unused parameter.
            AddIntParameter(sqlComm, "@ID", ID);

            try
            {
                sqlComm.Connection.Open();
                SqlDataReader oReader = null;
                oReader = sqlComm.ExecuteReader();
                if (oReader != null)
                {
                    while (oReader.Read())
                    {
                        // COUNT(*) returns exactly one row, so the first Read decides the result
                        // and the loop body returns on its first pass.
                        if (Convert.ToInt32(oReader["CNT"].ToString()) >= 1)
                            return true;
                        else
                            return false;
                    }
                    oReader.Close();
                    return true;
                }
            }
            catch (SqlException ex)
            {
                // Sets the Windows Forms mouse cursor back to the default before recording the
                // error.
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                ErrorMsg = ex.Message;
                sqlComm.Dispose();
                // A failed query returns false, the same answer as "no duplicate", so ErrorMsg has
                // to be checked to tell the two apart.
                return false;
            }
            finally
            {
                // Runs on every exit, including the returns inside the read loop, and disposes the
                // local command.
                sqlComm.Dispose();
            }
            return false;
        }
        /// <summary>
        /// Checks five places in a fixed order for rows that reference the current bank ID:
        /// ClientBankLink.BankID, ClientReceipt.BankID, ClientPayments.BankID,
        /// ClientTransfers.FromBankID and ClientTransfers.ToBankID. It returns true at the first
        /// non-zero count, so a later query runs only when every earlier one found nothing. For
        /// example, a bank with no client link but one receipt gets a count of 0 and then 1, and
        /// the method returns true without querying payments or transfers. Any SqlException returns
        /// false, the same answer as "no rows".
        /// </summary>
        public bool IsTransactionExists()
        {
            if (sqlConn.State != System.Data.ConnectionState.Closed)
            {
                sqlConn.Close();
            }
            // Each stage overwrites this flag with the count test of its own query.
            bool boolRecordExists = false;
            string sql = "";
            sql = "Select Count(*) as Cnt from ClientBankLink where BankID=@BankID ";
            // One local command is reused for all five queries; each stage swaps the SQL text and
            // rebuilds the parameter list.
            SqlCommand sqlComm = new SqlCommand();
            sqlComm.CommandText = sql;
            sqlComm.Connection = this.sqlConn;
            AddIntParameter(sqlComm, "@BankID", ID);
            try
            {
                sqlComm.Connection.Open();
                SqlDataReader oReader = null;
                oReader = sqlComm.ExecuteReader();
                if (oReader != null)
                {
                    while (oReader.Read())
                    {
                        boolRecordExists = Convert.ToInt32(oReader["CNT"].ToString()) >= 1;
                    }
                    oReader.Close();
                }
            }
            catch (SqlException ex)
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                ErrorMsg = ex.Message;
                sqlComm.Dispose();
                return false;
            }
            // Closing the reader does not close the connection, so each later stage closes it
            // before opening it again, because Open fails on a connection that is already open.
            if (boolRecordExists)
                return true;
            else
            {
                if (sqlConn.State != System.Data.ConnectionState.Closed)
                {
                    sqlConn.Close();
                }
                sql = "Select Count(*) as Cnt from ClientReceipt where BankID=@BankID ";
                sqlComm.CommandText = sql;
                sqlComm.Connection = this.sqlConn;
                // The collection is cleared before @BankID is added again, so the command carries
                // a single @BankID parameter and not two copies of it.
                sqlComm.Parameters.Clear();
                AddIntParameter(sqlComm, "@BankID", ID);
                try
                {
                    sqlComm.Connection.Open();
                    SqlDataReader oReader = null;
                    oReader = sqlComm.ExecuteReader();
                    if (oReader != null)
                    {
                        while (oReader.Read())
                        {
                            boolRecordExists = Convert.ToInt32(oReader["CNT"].ToString()) >= 1;
                        }
                        oReader.Close();
                    }
                }
                catch (SqlException ex)
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                    ErrorMsg = ex.Message;
                    sqlComm.Dispose();
                    return false;
                }
                if (boolRecordExists)
                    return true;
                else
                {
                    if (sqlConn.State != System.Data.ConnectionState.Closed)
                    {
                        sqlConn.Close();
                    }
                    // Third check, on payments, reached only when the link and receipt counts were
                    // both zero.
                    sql = "Select Count(*) as Cnt from ClientPayments where BankID=@BankID ";
                    sqlComm.CommandText = sql;
                    sqlComm.Connection = this.sqlConn;
                    sqlComm.Parameters.Clear();
                    AddIntParameter(sqlComm, "@BankID", ID);
                    try
                    {
                        sqlComm.Connection.Open();
                        SqlDataReader oReader = null;
                        oReader = sqlComm.ExecuteReader();
                        if (oReader != null)
                        {
                            while (oReader.Read())
                            {
                                boolRecordExists = Convert.ToInt32(oReader["CNT"].ToString()) >= 1;
                            }
                            oReader.Close();
                        }
                    }
                    catch (SqlException ex)
                    {
                        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                        ErrorMsg = ex.Message;
                        sqlComm.Dispose();
                        return false;
                    }
                    if (boolRecordExists)
                        return true;
                    else
                    {
                        if (sqlConn.State != System.Data.ConnectionState.Closed)
                        {
                            sqlConn.Close();
                        }
                        // Fourth check, on transfers that leave this bank.
                        sql = "Select Count(*) as Cnt from ClientTransfers where FromBankID=@BankID ";
                        sqlComm.CommandText = sql;
                        sqlComm.Connection = this.sqlConn;
                        sqlComm.Parameters.Clear();
                        AddIntParameter(sqlComm, "@BankID", ID);
                        try
                        {
                            sqlComm.Connection.Open();
                            SqlDataReader oReader = null;
                            oReader = sqlComm.ExecuteReader();
                            if (oReader != null)
                            {
                                while (oReader.Read())
                                {
                                    boolRecordExists = Convert.ToInt32(oReader["CNT"].ToString()) >= 1;
                                }
                                oReader.Close();
                            }
                        }
                        catch (SqlException ex)
                        {
                            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                            ErrorMsg = ex.Message;
                            sqlComm.Dispose();
                            return false;
                        }
                        if (boolRecordExists)
                            return true;
                        else
                        {
                            // Last check, on transfers into this bank. Its finally block is the
                            // only one in this method that closes the connection and disposes the
                            // command.
                            sql = "Select Count(*) as Cnt from ClientTransfers where ToBankID=@BankID ";
                            if (sqlConn.State != System.Data.ConnectionState.Closed)
                            {
                                sqlConn.Close();
                            }
                            sqlComm.CommandText = sql;
                            sqlComm.Connection = this.sqlConn;
                            sqlComm.Parameters.Clear();
                            AddIntParameter(sqlComm, "@BankID", ID);
                            try
                            {
                                sqlComm.Connection.Open();
                                SqlDataReader oReader = null;
                                oReader = sqlComm.ExecuteReader();
                                if (oReader != null)
                                {
                                    while (oReader.Read())
                                    {
                                        boolRecordExists = Convert.ToInt32(oReader["CNT"].ToString()) >= 1;
                                    }
                                    oReader.Close();
                                }
                            }
                            catch (SqlException ex)
                            {
                                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                                ErrorMsg = ex.Message;
                                sqlComm.Dispose();
                                return false;
                            }
                            finally
                            {
                                if (sqlConn.State != System.Data.ConnectionState.Closed)
                                {
                                    sqlConn.Close();
                                }
                                sqlComm.Dispose();
                            }
                            // The result of the last query alone decides the outcome here, since
                            // every earlier stage has already counted zero rows.
                            return boolRecordExists;
                        }
                    }
                }
            }
        }
    }
}
