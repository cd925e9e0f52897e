/*
 * Holds one client receipt row together with looked-up client, job and bank details, and moves it
 * between these properties and the ClientReceipt table in SQL Server. A caller assigns Connection,
 * sets ID and/or the field properties, then calls FetchData, InsertData, UpdateData or
 * DeleteClientReceipt, while FetchGridData returns every receipt as a DataTable for listing. Each
 * method closes the shared connection if needed, opens it itself and closes it again, so no open
 * state carries between calls. The write methods run inside a transaction on that same connection.
 * Every method reports database failures through ErrorMsg, and all except FetchGridData also
 * return false.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace VelroZo
{
    public class ClientReceipts
    {
        /// <summary>
        /// Command, transaction and reader are fields that each data method replaces, so two such
        /// methods running at once on one instance would overwrite each other's objects.
        /// </summary>
        SqlCommand sqlComm;
        private SqlTransaction sqlTran;
        SqlDataReader oReader;
        SqlConnection sqlConn;
        string strSQL;

        string strErrMsg;
        /// <summary>
        /// Stays at year 1, the DateTime default; a TranDate equal to it means no date, which
        /// AddDateParameter turns into a database NULL.
        /// </summary>
        DateTime dtNull;

        //variables in database 
        int intID;
        DateTime dtTranDate;
        int intClientID;
        int intJobID;
        int intBankID;
        /// <summary>
        /// Starting as empty strings keeps these non-null, which AddCharParameter requires because
        /// it calls Trim on the value.
        /// </summary>
        string strRefNo = "";
        int intReceiptTypeID;
        string strNote = "";
        double dblAmount = 0;
        int intUserID;

        //related tables
        int intCID = 0;
        /// <summary>
        /// These mirror columns from the joined Client, Name, Job and BankMaster tables; FetchData
        /// fills them, and neither InsertData nor UpdateData writes them back.
        /// </summary>
        string strClientCode = "";
        int intNameID = 0;
        int intNID;
        string strName;
        //
        int intJID;
        string strJobCode;
        string strJob;
        //
        int intBID;
        string strBankCode;
        string strBankDes;
        double dblBalance;

        string strDescription;

        /// <summary>
        /// Resets the record and looked-up fields so the object can describe a new receipt; ID is
        /// left as is, so a following UpdateData or DeleteClientReceipt still targets the same row.
        /// </summary>
        public void InitDatabaseFields()
        {
            //initialising all the Database fields
            dtTranDate = dtNull;
            intClientID = 0;
            intJobID = 0;
            intBankID = 0;
            strRefNo = "";
            intReceiptTypeID = 0;
            strNote = "";
            dblAmount = 0;
            intUserID = 0;
            //
            intCID = 0;
            strClientCode = "";
            intNameID = 0;
            intNID = 0;
            strName = "";
            intJID = 0;
            strJob = "";
            intBID = 0;
            strBankDes = "";
            dblBalance = 0;
            
            strDescription = "";
        }

        public ClientReceipts()
        {
            // dtNull still holds the DateTime default when InitDatabaseFields runs, and that
            // equals the year-1 value assigned next, so TranDate starts as the no-date marker
            // either way.
            InitDatabaseFields();
            dtNull = new DateTime(1, 1, 1);
        }

        #region properties for fields which has its own table

        //fields which has its own table
        public int ID
        {
            get { return intID; }
            set { intID = value; }
        }

        public DateTime TranDate
        {
            get { return dtTranDate; }
            set { dtTranDate = value; }
        }

        public int ClientID
        {
            get { return intClientID; }
            set { intClientID = value; }
        }

        public int JobID
        {
            get { return intJobID; }
            set { intJobID = value; }
        }

        public int BankID
        {
            get { return intBankID; }
            set { intBankID = value; }
        }

        public string RefNo
        {
            get { return strRefNo; }
            set { strRefNo = value; }
        }

        /// <summary>
        /// Reads and writes the receipt type key that is stored in the ReceiptTypeID column, not
        /// the receipt's own ID.
        /// </summary>
        public int ReceiptID
        {
            get { return intReceiptTypeID; }
            set { intReceiptTypeID = value; }
        }

        public string Note
        {
            get { return strNote; }
            set { strNote = value; }
        }

        public Double Amount
        {
            get { return dblAmount; }
            set { dblAmount = value; }
        }

        public int CID
        {
            get { return intCID; }
            set { intCID = value; }
        }

        public string Code
        {
            get { return strClientCode; }
            set { strClientCode = value; }
        }

        public int NameID
        {
            get { return intNameID; }
            set { intNameID = value; }
        }

        public int NID
        {
            get { return intNID; }
            set { intNID = value; }
        }

        public string Name
        {
            get { return strName; }
            set { strName = value; }
        }

        public int JID
        {
            get { return intJID; }
            set { intJID = value; }
        }

        public string JobCode
        {
            get { return strJobCode; }
            set { strJobCode = value; }
        }

        public string Job
        {
            get { return strJob; ; }
            set { strJob = value; }
        }

        public int BID
        {
            get { return intBID; }
            set { intBID = value; }
        }

        public string BankCode
        {
            get { return strBankCode; }
            set { strBankCode = value; }
        }

        public string Bank
        {
            get { return strBankDes; }
            set { strBankDes = value; }
        }

        /// <summary>
        /// Filled from BankMaster.Balance for the receipt's bank by FetchData; none of the write
        /// methods send it to the database.
        /// </summary>
        public double Balance
        {
            get { return dblBalance; }
            set { dblBalance = value; }
        }

        //
        public int UserID
        {
            get { return intUserID; }
            set { intUserID = value; }
        }

        public string Description
        {
            get { return strDescription; }
            set { strDescription = value; }
        }
        #endregion

        /// <summary>
        /// Assigned only when a method fails and not cleared on success, so it may still hold an
        /// older message after a later call succeeds.
        /// </summary>
        public string ErrorMsg
        {
            get { return strErrMsg; }
            set { strErrMsg = value; }
        }

        /// <summary>
        /// Must be assigned before any data method runs; every method closes and reopens it, so any
        /// command already using it would be cut off.
        /// </summary>
        public SqlConnection Connection
        {
            get { return sqlConn; }
            set { sqlConn = value; }
        }

        /// <summary>
        /// A value whose Year is 1, such as an unset TranDate, is sent as DBNull, and a value from
        /// year 2 onward is sent unchanged.
        /// </summary>
        private void AddDateParameter(SqlCommand objCmd, String strParameterName, DateTime dtValue)
        {
            //for datetime field in db
            objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.DateTime));
            //chk if date field is empty or not
            if (dtValue.Year > 1)
                objCmd.Parameters[strParameterName].Value = dtValue;
            else //pass null to db else it will save 1/1/1900
                objCmd.Parameters[strParameterName].Value = System.Convert.DBNull;
        }

        /// <summary>
        /// Sends the value as SqlDbType.Char; the value must be non-null, because Trim is called on
        /// it first and a null would raise NullReferenceException before any parameter is added.
        /// </summary>
        private void AddCharParameter(SqlCommand objCmd, String strParameterName, String strValue)
        {
            strValue.Trim();
            objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Char));
            objCmd.Parameters[strParameterName].Value = strValue.Length > 0 ? strValue : "";
        }

        private void AddIntParameter(SqlCommand objCmd, String strParameterName, int iValue)
        {
            objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Int));
            objCmd.Parameters[strParameterName].Value = iValue;
        }

        /// <summary>
        /// SqlDbType.Float is the SQL Server eight-byte float, which holds a C# double without
        /// conversion.
        /// </summary>
        private void AddDblParameter(SqlCommand objCmd, String strParameterName, double dblValue)
        {
            objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Float));
            objCmd.Parameters[strParameterName].Value = dblValue;
        }

        public DataTable FetchGridData()
        {
            DataTable dtblClientReceipt = new DataTable();
            SqlDataAdapter sqlAdapt = new SqlDataAdapter();
            // The inner joins drop a receipt whose receipt type, client or name row is missing, or
            // whose ClientID and BankID pair has no ClientBankLink row; Job is a left join, so a
            // receipt without a job still appears with a null JobName.
            strSQL = "SELECT CR.ID,CR.TranDate,RT.Description,CR.ClientID,C.CODE AS ClientCode,N.NAME AS ClientName,CR.JobID,J.Name AS JobName,CR.BankID,BM.BankName,CR.RefNo,CR.Narrative,CR.Amount,BM.Balance FROM ClientReceipt CR INNER Join ReceiptType RT on CR.ReceiptTypeID=RT.ID INNER Join Client C on CR.ClientID=C.ID INNER Join Name N on C.NameID=N.ID Left Join Job J on CR.JobID=J.ID INNER Join ClientBankLink CBL on CBL.ClientID=CR.ClientID and CBL.BankID=CR.BankID INNER Join BankMaster BM on CBL.BankID=BM.ID ";
            // Closing first leaves the connection closed for Fill, which then opens it and closes
            // it again on its own.
            if (sqlConn.State != ConnectionState.Closed)
                sqlConn.Close();
            sqlAdapt.SelectCommand = new SqlCommand(strSQL, sqlConn);
            try
            {
                sqlAdapt.Fill(dtblClientReceipt);
            }
            catch (SqlException e)
            {
                // The table is still returned, possibly empty or partly filled, so only ErrorMsg
                // tells a failure apart from a query with no rows.
                ErrorMsg = e.Message.ToString();
            }
            finally
            {
                sqlConn.Close();
                sqlAdapt.Dispose();
            }
            return dtblClientReceipt;
        }

        public bool FetchData()
        {
            try
            {
                //check if connection is open
                if (sqlConn.State == ConnectionState.Open)
                    sqlConn.Close();
                sqlConn.Open();
                sqlComm = new SqlCommand();
                sqlComm.Connection = sqlConn;
                // Client and Job both supply Code and Name columns; the reader's name lookup tries
                // a case-sensitive match first, so Code and NAME resolve to the client columns and
                // CODE and Name resolve to the job columns, and the casing in the lookups below
                // must be kept.
                sqlComm.CommandText = "SELECT CR.TranDate,CR.ReceiptTypeID,RT.Description,C.Code,N.NAME,J.CODE,J.Name,BM.BankCode,CR.ClientID,CR.JobID,CR.BankID,BM.BankName,CR.RefNo,CR.Narrative,CR.Amount,BM.Balance FROM ClientReceipt CR INNER Join ReceiptType RT on CR.ReceiptTypeID=RT.ID INNER Join Client C on CR.ClientID=C.ID INNER Join Name N on C.NameID=N.ID left Join Job J on CR.JobID=J.ID INNER Join ClientBankLink CBL on CBL.ClientID=CR.ClientID and CBL.BankID=CR.BankID INNER Join BankMaster BM on CBL.BankID=BM.ID where CR.ID=@ID";
                sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                sqlComm.Parameters["@ID"].Value = ID;

                oReader = sqlComm.ExecuteReader();
                // Only the first row is read; when no row matches ID, the properties keep their
                // earlier values and the method still returns true.
                if (oReader.Read())
                {
                    // A NULL column becomes an empty string through ToString, so this length check
                    // leaves TranDate unchanged instead of parsing an empty value.
                    if (oReader["TranDate"].ToString().Length > 0)
                    {
                        TranDate = Convert.ToDateTime(oReader["TranDate"].ToString());
                    }
                    ClientID = Convert.ToInt32(oReader["ClientID"].ToString());
                    JobID = Convert.ToInt32(oReader["JobID"].ToString());
                    BankID = Convert.ToInt32(oReader["BankID"].ToString());
                    Code = oReader["Code"].ToString();
                    Name = oReader["NAME"].ToString();
                    JobCode = oReader["CODE"].ToString();
                    Job = oReader["Name"].ToString();
                    BankCode = oReader["BankCode"].ToString();
                    Bank = oReader["BankName"].ToString();

                    RefNo = oReader["RefNo"].ToString();
                    ReceiptID = Convert.ToInt32(oReader["ReceiptTypeID"].ToString());
                    Description = oReader["Description"].ToString();
                    Note = oReader["Narrative"].ToString();
                    // Same NULL guard as TranDate: a NULL Amount or Balance keeps the value the
                    // property held before.
                    if (oReader["Amount"].ToString().Length > 0)
                    {
                        Amount = Convert.ToDouble(oReader["Amount"].ToString());
                    }
                    if (oReader["Balance"].ToString().Length > 0)
                    {
                        Balance = Convert.ToDouble(oReader["Balance"].ToString());
                    }
                }

                // This cleanup runs only on the success path; the catch block repeats the
                // connection close and command disposal for a SqlException.
                oReader.Close();
                sqlConn.Close();
                sqlComm.Dispose();
                return true;
            }
            catch (SqlException e)
            {
                ErrorMsg = e.Message.ToString();
                sqlConn.Close();
                if (sqlComm != null)
                    sqlComm.Dispose();
                return false;
            }
            finally 
            {}
        }

        public bool InsertData()
        {
            try
            {
                // Reset first so that the catch block only rolls back a transaction that this call
                // actually started.
                sqlTran = null;
                //check if connection is open
                if (sqlConn.State == ConnectionState.Open)
                    sqlConn.Close();
                sqlConn.Open();
                sqlTran = sqlConn.BeginTransaction();
                sqlComm = new SqlCommand();
                // The command must be enlisted in the transaction as well as bound to the
                // connection, because SqlClient refuses to run a command on a connection that has
                // a pending local transaction unless the command is part of it.
                sqlComm.Transaction = sqlTran;
                sqlComm.Connection = sqlConn;
                sqlComm.CommandText = "INSERT INTO ClientReceipt(TranDate,ClientID,JobID,BankID,RefNo,ReceiptTypeID,Narrative,Amount,CreatedBy,CreatedOn,LastChangedBy,LastChangedOn)VALUES(@TranDate,@ClientID,@JobID,@BankID,@RefNo,@ReceiptTypeID,@Narrative,@Amount,@CreatedBy,@CreatedOn,@LastChangedBy,@LastChangedOn) ";

                AddDateParameter(sqlComm, "@TranDate", TranDate);
                AddIntParameter(sqlComm, "@ClientID", ClientID);
                AddIntParameter(sqlComm, "@JobID", JobID);
                AddIntParameter(sqlComm, "@BankID", BankID);
                AddCharParameter(sqlComm, "@RefNo", RefNo);
                AddIntParameter(sqlComm, "@ReceiptTypeID", ReceiptID);
                AddCharParameter(sqlComm, "@Narrative", Note);
                AddDblParameter(sqlComm, "@Amount", Amount);

                // Creator and last changer are both UserID, and both timestamps are read from the
                // local clock at run time, so a new row starts with practically the same created
                // and changed values.
                sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));
                sqlComm.Parameters["@CreatedBy"].Value = UserID;
                sqlComm.Parameters["@CreatedOn"].Value = DateTime.Now;
                sqlComm.Parameters["@LastChangedBy"].Value = UserID;
                sqlComm.Parameters["@LastChangedOn"].Value = DateTime.Now;
                
                // The affected row count is ignored; any insert that raises no SqlException is
                // committed.
                sqlComm.ExecuteNonQuery();
                sqlComm.Parameters.Clear();
                sqlTran.Commit();
                sqlConn.Close();
                sqlComm.Dispose();
                sqlTran.Dispose();

                return true;
            }
            catch (SqlException e)
            {
                ErrorMsg = e.Message;
                // A SqlTransaction's Connection is null once it has been committed or rolled back,
                // so this check skips a rollback for a transaction that has already finished.
                if (sqlTran != null && sqlTran.Connection != null)
                    sqlTran.Rollback();
                if (sqlComm != null)
                    sqlComm.Dispose();
                sqlConn.Close();
                return false;
            }
            finally 
            {}
        }

        public bool UpdateData()
        {
            try
            {
                sqlTran = null;
                //check if connection is open
                if (sqlConn.State == ConnectionState.Open)
                    sqlConn.Close();
                sqlConn.Open();
                sqlTran = sqlConn.BeginTransaction();
                sqlComm = new SqlCommand();
                sqlComm.Transaction = sqlTran;
                sqlComm.Connection = sqlConn;
                // CreatedBy and CreatedOn are not in the SET list, so an update keeps the original
                // creator and creation time and only changes the last-changed pair.
                sqlComm.CommandText = "UPDATE ClientReceipt Set TranDate=@TranDate,ClientID=@ClientID,JobID=@JobID,BankID=@BankID,RefNo=@RefNo,ReceiptTypeID=@ReceiptTypeID,Narrative=@Narrative,Amount=@Amount,LastChangedBy=@LastChangedBy,LastChangedOn=@LastChangedOn Where ID = @ID";

                AddIntParameter(sqlComm, "@ID", ID);
                AddDateParameter(sqlComm, "@TranDate", TranDate);
                AddIntParameter(sqlComm, "@ClientID", ClientID);
                AddIntParameter(sqlComm, "@JobID", JobID);
                AddIntParameter(sqlComm, "@BankID", BankID);
                AddCharParameter(sqlComm, "@RefNo", RefNo);
                AddIntParameter(sqlComm, "@ReceiptTypeID", ReceiptID);
                AddCharParameter(sqlComm, "@Narrative", Note);
                AddDblParameter(sqlComm, "@Amount", Amount);
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));
                sqlComm.Parameters["@LastChangedBy"].Value = UserID;
                sqlComm.Parameters["@LastChangedOn"].Value = DateTime.Now;

                // If no row has the given ID, nothing changes, but the transaction is still
                // committed and the method returns true, because the row count is discarded.
                sqlComm.ExecuteNonQuery();
                sqlComm.Parameters.Clear();
                sqlTran.Commit();

                sqlConn.Close();
                sqlComm.Dispose();

                return true;
            }
            catch (SqlException e)
            {
                ErrorMsg = e.Message.ToString();
                if (sqlTran != null && sqlTran.Connection != null)
                    sqlTran.Rollback();
                if (sqlComm != null)
                    sqlComm.Dispose();
                sqlConn.Close();
                return false;
            }
            finally 
            {}
        }

        /// <summary>
        /// Deletes the row whose key equals ID inside a transaction; as with UpdateData, an ID that
        /// matches no row deletes nothing and still returns true.
        /// </summary>
        public bool DeleteClientReceipt()
        {
            try
            {
                sqlTran = null;
                if (sqlConn.State == ConnectionState.Open)
                    sqlConn.Close();
                sqlConn.Open();
                sqlTran = sqlConn.BeginTransaction();
                sqlComm = new SqlCommand();
                sqlComm.Transaction = sqlTran;
                sqlComm.Connection = sqlConn;

                sqlComm.CommandText = "DELETE FROM ClientReceipt WHERE ID = @ID";
                AddIntParameter(sqlComm, "@ID", ID);//create a paramater
                
                sqlComm.ExecuteNonQuery();
                sqlComm.Parameters.Clear();
                sqlTran.Commit();
                sqlConn.Close();
                sqlComm.Dispose();
                return true;
            }
            catch (Exception e)
            {
                // Unlike the other methods, this catches every exception type and stores the full
                // exception text, including the stack trace, in the field behind ErrorMsg.
                strErrMsg = e.ToString();
                if (sqlTran != null && sqlTran.Connection != null)
                    sqlTran.Rollback();
                sqlConn.Close();
                if (sqlComm != null)
                    sqlComm.Dispose();
                return false;
            }
        }
    }
}
