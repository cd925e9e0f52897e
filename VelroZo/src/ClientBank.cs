/*
 * Maps one row of the ClientBank table to in-memory fields and reads or writes it through SQL
 * Server. Callers set Connection and the key or data properties, then call one of the fetch or
 * write methods. Each method closes and reopens the shared connection itself, so no open state
 * carries from one call to the next. The four write methods run their single statement inside a
 * transaction kept in a field, commit on success and roll back in the catch block. The single-row
 * methods report success through a bool result and leave the failure text in ErrorMsg instead of
 * throwing.
 */
using System;
using System.Data.SqlClient;
using System.Data;


namespace VelroZo
{
    public class ClientBank
    {
        /// <summary>
        /// Working objects reused by every database method; sqlComm and sqlTran are replaced on
        /// each call, and sqlTran keeps the last transaction so the catch blocks can tell whether a
        /// rollback is still possible.
        /// </summary>
        SqlDataReader oReader;
        SqlConnection sqlConn;
        string strSQL;
        SqlCommand sqlComm;
        SqlTransaction sqlTran = null;
        string strErrMsg;

        /// <summary>
        /// Column values for one ClientBank row, exchanged with the caller through the properties
        /// below and with the database by the methods further down.
        /// </summary>
        int intID;
        int intClientID;
        string strBankCode;
        string strBankDes;
        double dblOplBalance;
        double dblBalance;
        double dblDiffBalance;
        int intUserID;

        #region "Methods"
        /// <summary>
        /// Resets every row field to zero or an empty string, so a reused instance does not carry
        /// values from an earlier record into an insert or update; ErrorMsg and Connection are left
        /// unchanged.
        /// </summary>
        public void InitDatabaseFields()
        {
            int intTmp = 0;
            string strTmp = "";
            double dblTmp = 0.0;
            intID = intTmp;
            intClientID = intTmp;
            strBankCode = strTmp;
            strBankDes = strTmp;
            dblOplBalance = dblTmp;
            dblBalance = dblTmp;
            dblDiffBalance = dblTmp;
            intUserID = intTmp;

        }

        #endregion
        #region "Properties"

        public int ID
        {
            get { return intID; }
            set { intID = value; }
        }

        public int ClientID
        {
            get { return intClientID; }
            set { intClientID = value; }
        }
        public string BankCode
        {
            get { return strBankCode; }
            set { strBankCode = value; }
        }
        public string BankDes
        {
            get { return strBankDes; }
            set { strBankDes = value; }
        }
        public double OpeningBalance
        {
            get { return dblOplBalance; }
            set { dblOplBalance = value; }
        }
        public double Balance
        {
            get { return dblBalance; }
            set { dblBalance = value; }
        }
        /// <summary>
        /// Filled by FetchData from the Balance column, so right after a fetch it equals Balance;
        /// no method here writes it back to the database.
        /// </summary>
        public double DiffBalance
        {
            get { return dblDiffBalance; }
            set { dblDiffBalance = value; }
        }
        public int UserID
        {
            get { return intUserID; }
            set { intUserID = value; }
        }

        /// <summary>
        /// Set only when a database call fails and never cleared, so after a successful call it may
        /// still hold the message of an earlier failure.
        /// </summary>
        public string ErrorMsg
        {
            set { strErrMsg = value; }
            get { return strErrMsg; }
        }
        /// <summary>
        /// Must be assigned before any database method runs; every method dereferences it without a
        /// null check, and the resulting NullReferenceException is not caught by the SqlException
        /// handlers.
        /// </summary>
        public SqlConnection Connection
        {
            set { sqlConn = value; }
            get { return sqlConn; }
        }

        #endregion

        #region "Constructor"

        public ClientBank()
        {
            sqlTran = null;
            InitDatabaseFields();
        }

        #endregion

        #region "Data Base Functions"
        /// <summary>
        /// Adds a Char parameter; a null strValue throws on the first line, and an empty string is
        /// sent as an empty value rather than as DB null.
        /// </summary>
        private void AddCharParameter(SqlCommand objCmd, string strParameterName, string strValue)
        {
            strValue.Trim();
            objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Char));
            objCmd.Parameters[strParameterName].Value = strValue.Length>0 ? strValue : "";
        }
        private void AddIntParameter(SqlCommand objCmd, string strParameterName, int iValue)
        {
            objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Int));
            objCmd.Parameters[strParameterName].Value = iValue;
        }

        /// <summary>
        /// SqlDbType.Float is the SQL float type, which holds a C# double without conversion.
        /// </summary>
        private void AddDblParameter(SqlCommand objCmd, string strParameterName, double dblValue)
        {
            objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Float));
            objCmd.Parameters[strParameterName].Value = dblValue;
        }

        /// <summary>
        /// Loads BankCode, BankDes, OpeningBalance, Balance and DiffBalance for the row whose key
        /// is ID. Returns true even when no row matches; the fields then keep their previous
        /// values, so call InitDatabaseFields first if stale data matters.
        /// </summary>
        public bool FetchData()
        {
            try
            {
                // Closing first lets Open succeed when an earlier call left the connection open,
                // since opening an already open SqlConnection throws.
                if (sqlConn.State == System.Data.ConnectionState.Open) sqlConn.Close();
                sqlConn.Open();

                sqlComm = new SqlCommand();
                sqlComm.Connection = sqlConn;
                sqlComm.CommandText = "SELECT CB.BankCode,CB.BankDescription,CB.OplBalance,CB.Balance FROM ClientBank CB where ID=@ID";
                sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                sqlComm.Parameters["@ID"].Value = ID;
                oReader = sqlComm.ExecuteReader();
                if (oReader.Read())
                {
                    BankCode = oReader["BankCode"].ToString();
                    BankDes = oReader["BankDescription"].ToString();
                    if (oReader["OplBalance"].ToString().Length > 0)
                    {
                        OpeningBalance = Convert.ToDouble(oReader["OplBalance"].ToString());
                    }
                    if (oReader["Balance"].ToString().Length > 0)
                    {
                        Balance = Convert.ToDouble(oReader["Balance"].ToString());
                    }
                    if (oReader["Balance"].ToString().Length > 0)
                    {
                        DiffBalance = Convert.ToDouble(oReader["Balance"].ToString());
                    }
                }
                oReader.Close();
                sqlConn.Close();
                sqlComm.Dispose();
                return true;
            }
            catch (SqlException ex1)
            {
                ErrorMsg = ex1.Message.ToString();
                sqlConn.Close();
                if (sqlComm != null) sqlComm.Dispose();
                return false;
            }
            finally
            {
            }

        }

        /// <summary>
        /// With ClientID above zero, returns every bank row of that client with its key and
        /// balances; otherwise returns the distinct BankCode and BankDescription pairs across all
        /// clients, sorted by BankCode, with ID and ClientID fixed at 0. Example: ClientID 0 and
        /// two clients both holding code X with the same description gives a single X row.
        /// </summary>
        public DataTable FetchGridData()
        {
            DataTable dtGrid = new DataTable();
            SqlDataAdapter adpr = new SqlDataAdapter();
            if (ClientID > 0)
                strSQL = "SELECT CB.ID,CB.ClientID,CB.BankCode,CB.BankDescription,CB.OplBalance,CB.Balance FROM ClientBank CB where ClientID=@ClientID";
            else
                strSQL = "SELECT distinct 0 as ID,0 as ClientID,BankCode,BankDescription FROM ClientBank order by BankCode ";

            // SqlDataAdapter.Fill opens a closed connection and closes it again afterwards;
            // closing here first makes that apply even when an earlier call left the connection
            // open.
            if (sqlConn.State != System.Data.ConnectionState.Closed)
            {
                sqlConn.Close();
            }
            adpr.SelectCommand = new SqlCommand(strSQL, sqlConn);
            if (ClientID > 0)
            {
                adpr.SelectCommand.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
                adpr.SelectCommand.Parameters["@ClientID"].Value = ClientID;
            }
            try
            {
                adpr.Fill(dtGrid);
            }
            catch (SqlException ex1)
            {
                // On failure the returned table may be empty, and ErrorMsg is the only sign of the
                // error.
                ErrorMsg = ex1.Message.ToString();
            }
            finally
            {
                sqlConn.Close();
                adpr.Dispose();
            }
            return dtGrid;

        }

        /// <summary>
        /// Inserts a new row from the current fields; UserID is stored as both creator and last
        /// changer, and both timestamps take the local time of the call. The generated key is not
        /// read back, so ID keeps its previous value.
        /// </summary>
        public Boolean InsertData()
        {
            try
            {
                if (sqlConn.State == System.Data.ConnectionState.Open) sqlConn.Close();
                sqlConn.Open();
                // The transaction lets the catch block undo the insert if anything between
                // ExecuteNonQuery and Commit throws a SqlException.
                sqlTran = sqlConn.BeginTransaction();

                sqlComm = new SqlCommand();
                sqlComm.Transaction = sqlTran;
                sqlComm.Connection = sqlConn;
                sqlComm.CommandText = "INSERT INTO ClientBank(ClientID,BankCode,BankDescription,OplBalance,Balance,CreatedBy,CreatedOn,LastChangedBy,LastChangedOn)" +
                            "VALUES(@ClientID,@BankCode,@BankDescription,@OplBalance,@Balance,@CreatedBy,@CreatedOn,@LastChangedBy,@LastChangedOn) ";
                AddIntParameter(sqlComm, "@ClientID", ClientID);
                AddCharParameter(sqlComm, "@BankCode", BankCode);
                AddCharParameter(sqlComm, "@BankDescription", BankDes);
                AddDblParameter(sqlComm, "@OplBalance", OpeningBalance);
                AddDblParameter(sqlComm, "@Balance", Balance);
                sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));

                sqlComm.Parameters["@CreatedBy"].Value = UserID;
                // DateTime.Now is read twice, so CreatedOn and LastChangedOn can differ by a few
                // ticks.
                sqlComm.Parameters["@CreatedOn"].Value = DateTime.Now;
                sqlComm.Parameters["@LastChangedBy"].Value = UserID;
                sqlComm.Parameters["@LastChangedOn"].Value = DateTime.Now;
                sqlComm.ExecuteNonQuery();
                sqlComm.Parameters.Clear();
                sqlTran.Commit();
                sqlConn.Close();
                sqlComm.Dispose();
                sqlTran.Dispose();
                return true;

            }
            catch (SqlException ex)
            {
                ErrorMsg = ex.Message;

                // After Commit or Rollback a SqlTransaction's Connection is null, so this skips a
                // finished transaction, including one kept from an earlier call when Open or
                // BeginTransaction failed in this one.
                if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                if (sqlComm != null) sqlComm.Dispose();
                sqlConn.Close();
                return false;
            }
            finally
            {
            }

        }

        /// <summary>
        /// Overwrites every data column of the row whose key is ID, ClientID included, and stamps
        /// LastChangedBy and LastChangedOn while leaving the creation columns untouched. Returns
        /// true even when no row has that ID, because the affected-row count is not checked.
        /// </summary>
        public Boolean UpdateData()
        {
            try
            {
                if (sqlConn.State == System.Data.ConnectionState.Open) sqlConn.Close();
                sqlConn.Open();
                sqlTran = sqlConn.BeginTransaction();

                sqlComm = new SqlCommand();
                sqlComm.Transaction = sqlTran;
                sqlComm.Connection = sqlConn;
                sqlComm.CommandText = "UPDATE ClientBank " +
                            "Set ClientID=@ClientID,BankCode=@BankCode,BankDescription=@BankDescription,OplBalance=@OplBalance,Balance=@Balance,LastChangedBy=@LastChangedBy,LastChangedOn=@LastChangedOn " +
                            "Where ID = @ID";

                AddIntParameter(sqlComm, "@ID", ID);
                AddIntParameter(sqlComm, "@ClientID", ClientID);
                AddCharParameter(sqlComm, "@BankCode", BankCode);
                AddCharParameter(sqlComm, "@BankDescription", BankDes);
                AddDblParameter(sqlComm, "@OplBalance", OpeningBalance);
                AddDblParameter(sqlComm, "@Balance", Balance);
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));
               
                sqlComm.Parameters["@LastChangedBy"].Value = UserID;
                sqlComm.Parameters["@LastChangedOn"].Value = DateTime.Now;
                sqlComm.ExecuteNonQuery();
                sqlComm.Parameters.Clear();

                sqlTran.Commit();
                sqlConn.Close();
                sqlComm.Dispose();
                return true;
            }
            catch (SqlException ex)
            {
                ErrorMsg = ex.Message.ToString();

                if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                if (sqlComm != null) sqlComm.Dispose();
                sqlConn.Close();
                return false;
            }
            finally
            {
            }

        }

        /// <summary>
        /// Deletes the row whose key is ID. This method catches every exception type and stores
        /// ex.ToString(), so ErrorMsg then holds the exception type and stack trace along with the
        /// message.
        /// </summary>
        public Boolean DeleteClientBank()
        {
            try
            {
                if (sqlConn.State == System.Data.ConnectionState.Open) sqlConn.Close();
                sqlConn.Open();
                sqlTran = sqlConn.BeginTransaction();

                sqlComm = new SqlCommand();
                sqlComm.Transaction = sqlTran;
                sqlComm.Connection = sqlConn;
                sqlComm.CommandText = "DELETE FROM ClientBank " +
                                "WHERE ID = @ID";
                AddIntParameter(sqlComm, "@ID", ID);
                sqlComm.ExecuteNonQuery();
                sqlComm.Parameters.Clear();

                sqlTran.Commit();
                sqlConn.Close();
                sqlComm.Dispose();
                return true;
            }
            catch (Exception ex)
            {
                strErrMsg = ex.ToString();
                if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                sqlConn.Close();
                if (sqlComm != null) sqlComm.Dispose();
                return false;
            }
        }


         /// <summary>
         /// Writes only the Balance column of the row whose key is ID, leaving OpeningBalance and
         /// the audit columns unchanged; both ID and Balance must be set first.
         /// </summary>
         public Boolean UpdatBalance()
        {
            try
            {
                if (sqlConn.State == System.Data.ConnectionState.Open) sqlConn.Close();
                sqlConn.Open();
                sqlTran = sqlConn.BeginTransaction();

                sqlComm = new SqlCommand();
                sqlComm.Transaction = sqlTran;
                sqlComm.Connection = sqlConn;
                sqlComm.CommandText = "UPDATE ClientBank " +
                            "Set Balance=@Balance " +
                            "Where ID=@ID";

                AddIntParameter(sqlComm, "@ID", ID);
                AddDblParameter(sqlComm, "@Balance", Balance);
                sqlComm.ExecuteNonQuery();
                sqlComm.Parameters.Clear();

                sqlTran.Commit();
                sqlConn.Close();
                sqlComm.Dispose();
                return true;
            }
            catch (SqlException ex)
            {
                ErrorMsg = ex.Message.ToString();

                if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                if (sqlComm != null) sqlComm.Dispose();
                sqlConn.Close();
                return false;
            }
            finally
            {
            }

        }






        #endregion 

    }
}
