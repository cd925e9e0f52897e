/*
 * Maintains the link rows that tie a client to a BankMaster entry in the ClientBankLink table, and
 * checks whether a client and bank pair is already linked or already used elsewhere. Callers set
 * Connection, ClientID and BankID, plus UserID for inserts, before calling any method. IsDuplicate
 * counts existing link rows for the pair, and IsTransactionExists counts uses of the pair in the
 * receipt, payment and transfer tables. The two write methods run one statement inside a
 * transaction, commit on success and roll back on failure. The check methods report failures only
 * through ErrorMsg and a false result.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Data;

namespace VelroZo
{
    public class ClientBankLink
    {
        /// <summary>
        /// Working objects shared by the database methods; sqlComm and sqlTran are replaced on each
        /// write call.
        /// </summary>
        SqlConnection sqlConn;
        string strSQL;
        SqlCommand sqlComm;
        SqlTransaction sqlTran = null;
        string strErrMsg;

        /// <summary>
        /// ID is neither read nor written by any database method here; inserts and deletes work on
        /// the ClientID and BankID pair.
        /// </summary>
        int intID;
        int intClientID;
        int intBankID;
        int intUserID;

        #region "Methods"
        /// <summary>
        /// Resets the four id fields to zero so a reused instance starts from a blank link;
        /// ErrorMsg and Connection are kept.
        /// </summary>
        public void InitDatabaseFields()
        {
            int intTmp = 0;
           
            intID = intTmp;
            intClientID = intTmp;
            intBankID = intTmp;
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
        public int BankID
        {
            get { return intBankID; }
            set { intBankID = value; }
        }

        public int UserID
        {
            get { return intUserID; }
            set { intUserID = value; }
        }
        /// <summary>
        /// Only set on failure and never cleared, so it can hold a message from an earlier call.
        /// </summary>
        public string ErrorMsg
        {
            set { strErrMsg = value; }
            get { return strErrMsg; }
        }
        /// <summary>
        /// Must be assigned before any database method, since each one uses it without a null
        /// check.
        /// </summary>
        public SqlConnection Connection
        {
            set { sqlConn = value; }
            get { return sqlConn; }
        }



        #endregion

        #region "Constructor"

        public ClientBankLink()
        {
            InitDatabaseFields();
        }

        #endregion

        #region "Data Base Functions"
      
        private void AddIntParameter(SqlCommand objCmd, string strParameterName, int iValue)
        {
            objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Int));
            objCmd.Parameters[strParameterName].Value = iValue;
        }

        /// <summary>
        /// Sends DB null for any DateTime in year 1, which covers default(DateTime) and
        /// DateTime.MinValue. Example: new DateTime() has Year 1 and is sent as DBNull, while
        /// DateTime.Now is sent unchanged.
        /// </summary>
        private void AddDateParameter(SqlCommand objCmd, string strParameterName, DateTime dtValue)
        {
            objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.DateTime));
            objCmd.Parameters[strParameterName].Value = dtValue.Year > 1 ? dtValue : Convert.DBNull;
        }

        /// <summary>
        /// Returns the links of ClientID joined to BankMaster, exposing the link key as ID, the
        /// BankMaster key as BankID, and the bank's code and name; a client with no links gives an
        /// empty table.
        /// </summary>
        public DataTable FetchGridData()
        {
            DataTable dtGrid = new DataTable();
            SqlDataAdapter adpr = new SqlDataAdapter();
            strSQL = "SELECT CBL.ID as ID,CBL.ClientID as ClientID,BM.ID as BankID,BM.BankCode,BM.BankName FROM BankMaster BM " +
                     "INNER Join ClientBankLink CBL on BM.ID=CBL.BankID where ClientID=@ClientID";
            try
            {
                // Fill opens a closed connection itself and closes it again, so closing here first
                // lets it take that path.
                if (sqlConn.State != System.Data.ConnectionState.Closed)
                {
                    sqlConn.Close();
                }
                adpr.SelectCommand = new SqlCommand(strSQL, sqlConn);
                
                adpr.SelectCommand.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
                adpr.SelectCommand.Parameters["@ClientID"].Value = ClientID;
                adpr.Fill(dtGrid);
                adpr.Dispose();
                sqlConn.Close();
            }
            catch (SqlException ex1)
            {
                // On SqlException the table is returned as it stands, and only ErrorMsg records
                // the failure.
                ErrorMsg = ex1.Message.ToString();
                adpr.Dispose();
                sqlConn.Close();
            }
            return dtGrid;

        }

        /// <summary>
        /// Adds one link for ClientID and BankID with UserID and the current time in both audit
        /// pairs. No check for an existing pair is made here; IsDuplicate does that separately.
        /// </summary>
        public Boolean InsertData()
        {
            try
            {
                // Clearing the field first keeps the catch block from calling Rollback on a
                // transaction left from an earlier call when Open or BeginTransaction fails here.
                sqlTran = null;
                if (sqlConn.State == System.Data.ConnectionState.Open) sqlConn.Close();
                sqlConn.Open();
                sqlTran = sqlConn.BeginTransaction();

                sqlComm = new SqlCommand();
                sqlComm.Transaction = sqlTran;
                sqlComm.Connection = sqlConn;
                sqlComm.CommandText = "INSERT INTO ClientBankLink(ClientID,BankID,CreatedBy,CreatedOn,LastChangedBy,LastChangedOn)" +
                            "VALUES(@ClientID,@BankID,@CreatedBy,@CreatedOn,@LastChangedBy,@LastChangedOn) ";
                AddIntParameter(sqlComm, "@ClientID", ClientID);
                AddIntParameter(sqlComm, "@BankID", BankID);
                AddIntParameter(sqlComm, "@CreatedBy", UserID);
                AddDateParameter(sqlComm, "@CreatedOn", DateTime.Now);
                AddIntParameter(sqlComm, "@LastChangedBy", UserID);
                AddDateParameter(sqlComm, "@LastChangedOn", DateTime.Now);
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

                if (sqlTran != null) sqlTran.Rollback();
                if (sqlComm != null) sqlComm.Dispose();
                sqlConn.Close();
                return false;
            }

        }
        /// <summary>
        /// Returns true when at least one ClientBankLink row already joins ClientID and BankID. A
        /// SqlException leaves the count at 0, so a failed check returns false with the message in
        /// ErrorMsg.
        /// </summary>
        public Boolean IsDuplicate()
        {
            int iCnt = 0;

            if (sqlConn.State != System.Data.ConnectionState.Closed)
            {
                sqlConn.Close();
            }
            SqlCommand Comm = new SqlCommand();
            try
            {
                Comm.CommandText = "Select Count(*) as Cnt from ClientBankLink where ClientID=@ClientID and BankID=@BankID ";
                Comm.Connection = sqlConn;
                AddIntParameter(Comm, "@ClientID", ClientID);
                AddIntParameter(Comm, "@BankID", BankID);
                Comm.Connection.Open();
                SqlDataReader oDr = Comm.ExecuteReader();

                if (oDr.Read())
                {
                    // Count(*) yields exactly one row, so Read succeeds whenever the query runs.
                    iCnt = Convert.ToInt32(oDr["Cnt"]);
                }
                oDr.Close();
                oDr = null;
                Comm.Dispose();
            }
            catch (SqlException ex)
            {
                ErrorMsg = ex.Message;
                Comm.Dispose();
            }
            if (iCnt > 0)
                return true;
            else
                return false;

        }

        /// <summary>
        /// Removes every link row for the ClientID and BankID pair, not the row keyed by ID, so a
        /// pair stored twice is removed in full. Any exception type is caught and stored with
        /// ex.ToString(), including type and stack trace.
        /// </summary>
        public Boolean DeleteClientBank()
        {
            try
            {
                sqlTran = null;
                if (sqlConn.State == System.Data.ConnectionState.Open) sqlConn.Close();
                sqlConn.Open();
                sqlTran = sqlConn.BeginTransaction();

                sqlComm = new SqlCommand();
                sqlComm.Transaction = sqlTran;
                sqlComm.Connection = sqlConn;
                sqlComm.CommandText = "DELETE FROM ClientBankLink " +
                                "WHERE ClientID=@ClientID and BankID = @BankID";
                AddIntParameter(sqlComm, "@ClientID", intClientID);
                AddIntParameter(sqlComm, "@BankID", intBankID);
               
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
                if (sqlTran != null) sqlTran.Rollback();
                sqlConn.Close();
                if (sqlComm != null) sqlComm.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Returns true when the pair appears in ClientReceipt, in ClientPayments, as the source of
        /// a ClientTransfers row or as its destination, checked in that order. Each later query
        /// runs only while the count is still 0, so the first table with a match ends the search.
        /// </summary>
        public Boolean IsTransactionExists()
        {
            int iCnt = 0;

            if (sqlConn.State != System.Data.ConnectionState.Closed)
            {
                sqlConn.Close();
            }
            SqlCommand Comm = new SqlCommand();
            try
            {
                Comm.CommandText = "Select Count(*) as Cnt from ClientReceipt where ClientID=@ClientID and BankID=@BankID ";
                Comm.Connection = sqlConn;
                // One open connection and one command serve all four queries; each reader is
                // closed before the same command runs again.
                Comm.Connection.Open();
                AddIntParameter(Comm, "@ClientID", ClientID);
                AddIntParameter(Comm, "@BankID", BankID);
                SqlDataReader oDr = Comm.ExecuteReader();
                if (oDr.Read())
                {
                    iCnt = Convert.ToInt32(oDr["Cnt"]);
                }
                oDr.Close();
                oDr = null;
                // Clearing is needed because every query re-adds @ClientID and @BankID, which
                // would otherwise leave two parameters of each name on the command.
                Comm.Parameters.Clear();
                if (iCnt == 0)
                {
                    Comm.CommandText = "Select Count(*) as Cnt from ClientPayments where ClientID=@ClientID and BankID=@BankID ";
                    AddIntParameter(Comm, "@ClientID", ClientID);
                    AddIntParameter(Comm, "@BankID", BankID);
                    oDr = Comm.ExecuteReader();
                    if (oDr.Read())
                    {
                        iCnt = Convert.ToInt32(oDr["Cnt"]);
                    }
                    oDr.Close();
                    oDr = null;
                    Comm.Parameters.Clear();




                }
                if (iCnt == 0)
                {
                    // Transfers count on either side: this query matches the pair as sender and
                    // the next as receiver. Example: a single transfer from client 5, bank 2 marks
                    // the pair (5, 2) as used even with no receipts or payments.
                    Comm.CommandText = "Select Count(*) as Cnt from ClientTransfers where FromClientID=@ClientID and FromBankID=@BankID";
                    AddIntParameter(Comm, "@ClientID", ClientID);
                    AddIntParameter(Comm, "@BankID", BankID);
                    oDr = Comm.ExecuteReader();
                    if (oDr.Read())
                    {
                        iCnt = Convert.ToInt32(oDr["Cnt"]);
                    }
                    oDr.Close();
                    oDr = null;
                    Comm.Parameters.Clear();




                }
                if (iCnt == 0)
                {
                    Comm.CommandText = "Select Count(*) as Cnt from ClientTransfers where ToClientID=@ClientID and ToBankID=@BankID";
                    AddIntParameter(Comm, "@ClientID", ClientID);
                    AddIntParameter(Comm, "@BankID", BankID);
                    oDr = Comm.ExecuteReader();
                    if (oDr.Read())
                    {
                        iCnt = Convert.ToInt32(oDr["Cnt"]);
                    }
                    oDr.Close();
                    oDr = null;
                    Comm.Parameters.Clear();




                }
               
                Comm.Dispose();
            }
            catch (SqlException ex)
            {
                // A failure part-way keeps the count reached so far: if an earlier table already
                // matched, the result is still true, and if the first query fails it is false.
                ErrorMsg = ex.Message;
                Comm.Dispose();
            }
            if (iCnt > 0)
                return true;
            else
                return false;

        }

        #endregion


    }
}
