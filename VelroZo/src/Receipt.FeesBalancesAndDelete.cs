/*
 * Reverses and deletes receipt postings and keeps the fee, nominal, allocation and bank import
 * records they touched in step. DeleteData opens a connection and transaction and passes one
 * SqlCommand through each reversal and delete helper in turn, so balances are restored from the
 * rows before those rows are removed, and the whole set commits or rolls back together.
 * DeleteLodgementBatchData and DeleteReceiptData fetch the rows to remove, reset the bank import
 * flag and call DeleteData once per row. The parameterless balance helpers instead run on
 * this.Connection under the shared SaveTran transaction and take the journal id from intID.
 * Lookups over dblHeaderTable and dblJobDataTable and small SQL readers supply totals, indexes and
 * ids, several of them reporting a SqlException through strErrMsg and a false, zero or null
 * result, while the reversal helpers that read rows rethrow.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace VelroZo
{
    public partial class Receipt
    {
        /// <summary>
        /// Adds back onto each job's fees balance what the receipt with journal id _id took off,
        /// using the caller's command so the updates join its transaction. WIP rows are copied into
        /// a DataTable first because the reader must be closed before the same command can run the
        /// updates. Example: a row with GROSSAMOUNT 100 and ALLOCDISC 5 adds 105 to its job; a row
        /// where both are zero is skipped.
        /// </summary>
        public void ReverseJobFeesBalance(SqlCommand _com,int _id)
        {
            SqlDataReader objRdr = null;

            try
            {
                string sqlstr = "Select JOBID, GROSSAMOUNT, ALLOCDISC From WIP Where TranType='Receipt' ";
                sqlstr += "And JournalID = @JournalID";

                // The shared command still carries the previous helper's parameters, so they are
                // cleared before this query's own parameter is added.
                _com.Parameters.Clear();
                _com.CommandText = sqlstr;
                _com.Parameters.Add(new SqlParameter("@JournalID", System.Data.SqlDbType.Int));
                _com.Parameters["@JournalID"].Value = _id;

                objRdr = _com.ExecuteReader();

                DataTable dbtblTmp = new DataTable();
                dbtblTmp.Columns.Add("JOBID", Type.GetType("System.Int32"));
                dbtblTmp.Columns.Add("GROSSAMOUNT", Type.GetType("System.Decimal"));
                dbtblTmp.Columns.Add("ALLOCDISC", Type.GetType("System.Decimal"));

                while (objRdr.Read())
                {
                    // A null JOBID or GROSSAMOUNT turns into an empty string here and the Parse
                    // call throws, which the catch below rethrows; only ALLOCDISC is null-checked
                    // and then defaults to 0.
                    int intJobID = int.Parse(objRdr["JOBID"].ToString());
                    double dblAmount = double.Parse(objRdr["GROSSAMOUNT"].ToString());
                    double dblDiscAmount = 0;
                    if (objRdr["ALLOCDISC"] != DBNull.Value)
                        dblDiscAmount = double.Parse(objRdr["ALLOCDISC"].ToString());
                    dbtblTmp.Rows.Add(new object[] { intJobID, dblAmount,dblDiscAmount});
                }
                // Closed before the loop because the updates below reuse _com on the same
                // connection.
                objRdr.Close();
                foreach (DataRow dbrwTmp in dbtblTmp.Rows)
                {
                   // update job amount if there are changes
                    if (double.Parse(dbrwTmp["GROSSAMOUNT"].ToString()) != 0 || double.Parse(dbrwTmp["ALLOCDISC"].ToString()) != 0)
                    {
                        // The sum is passed with a positive sign, the opposite of
                        // UpdateJobFeesBalance(int,double,double), which negates it.
                        Functions.UpdateJobFeesBalance(_com,int.Parse(dbrwTmp["JOBID"].ToString()), (double.Parse(dbrwTmp["GROSSAMOUNT"].ToString()) +
                        double.Parse(dbrwTmp["ALLOCDISC"].ToString())));
                    }
                }

                dbtblTmp.Dispose();

            }
            catch
            {
                // The reader is closed and the exception rethrown, leaving the rollback to the
                // caller that owns the transaction.
                if (objRdr != null) objRdr.Close();
                throw;
            }

        }

        /// <summary>
        /// Deletes one receipt and reverses its effects inside a single new transaction, returning
        /// true on commit and false after a rollback.
        /// </summary>
        public bool DeleteData(int intRecID, int intRecTranID, int intRecClient, int intRecJob, string strDoc)
        {
            SqlCommand objSQlComm = new SqlCommand();
            SqlTransaction objSQLTran = null;

            // DelConnection is closed if still open, pointed at strConnectionString and reopened,
            // so each call starts a fresh transaction on it.
            SqlConnection objDelCon = DelConnection;
            if (objDelCon.State == ConnectionState.Open)
                objDelCon.Close();
            objDelCon.ConnectionString = strConnectionString;
            objDelCon.Open();


            // The one transaction and command created here are handed to every helper below, so
            // all reversals and deletes commit or roll back as a unit.
            objSQLTran = objDelCon.BeginTransaction();
            objSQlComm.Connection = objDelCon;
            objSQlComm.Transaction = objSQLTran;

            try
            {
                // With a client, fee and allocation balances are reversed before the deletes
                // because those helpers read the WIP and Journal rows the later steps remove;
                // reordering them would leave nothing to reverse. A client id of 0 skips the fee
                // reversals, the allocation balance update and the client payment delete.
                if (intRecClient != 0)
                {
                    ReverseClientFeesBalance(objSQlComm, intRecID);
                    ReverseJobFeesBalance(objSQlComm, intRecID);
                    UpdateNominalBalances(objSQlComm, intRecTranID, strDoc);
                    UpdateAllocationBalances(objSQlComm, intRecID, intRecClient);
                    DeleteAllocation(objSQlComm, intRecID);
                    DeleteWIPAllocation(objSQlComm, intRecID);
                    DeleteClientPayments(objSQlComm, intRecID);
                    DeleteReceipts(objSQlComm, strDoc, intRecTranID);
                }
                else
                {
                    UpdateNominalBalances(objSQlComm, intRecTranID, strDoc);
                    DeleteAllocation(objSQlComm, intRecID);
                    DeleteWIPAllocation(objSQlComm, intRecID);
                    DeleteReceipts(objSQlComm, strDoc, intRecTranID);
                }
                // Commit is reached only after every step returned without throwing.
                objSQLTran.Commit();
                objSQLTran.Dispose();
                objSQlComm.Dispose();
                objDelCon.Close();
                objDelCon.Dispose();

                return true;
            }
            catch (SqlException errinfo)
            {
                // Only SqlException is caught: its message goes to strErrMsg and everything done
                // in this call is rolled back. Any other exception type passes to the caller.
                strErrMsg = errinfo.Message;
                objSQLTran.Rollback();
                objSQLTran.Dispose();
                objSQlComm.Dispose();
                objDelCon.Close();
                objDelCon.Dispose();
                return false;
            }

        }

        /// <summary>
        /// Follows the same flow as the five-argument overload, but keeps whatever connection
        /// string DelConnection already holds, stores intRecClient in the intClientID field before
        /// the helpers run, takes the document number from strDocNo, deletes receipts by
        /// transaction id alone and has no client payment step.
        /// </summary>
        public bool DeleteData(int intRecID, int intRecTranID, int intRecClient, int intRecJob)
        {
            SqlCommand objSQlComm = new SqlCommand();
            SqlTransaction objSQLTran = null;

            SqlConnection objDelCon = DelConnection;
            if (objDelCon.State == ConnectionState.Open)
                objDelCon.Close();
            objDelCon.Open();
            objSQLTran = objDelCon.BeginTransaction();
            objSQlComm.Connection = objDelCon;
            objSQlComm.Transaction = objSQLTran;

            try
            {
                if (intRecClient != 0)
                {
                    intClientID = intRecClient;
                    ReverseClientFeesBalance(objSQlComm, intRecID);
                    ReverseJobFeesBalance(objSQlComm, intRecID);
                    UpdateNominalBalances(objSQlComm, intRecTranID, strDocNo);
                    UpdateAllocationBalances(objSQlComm, intRecID, intRecClient);
                    DeleteAllocation(objSQlComm, intRecID);
                    DeleteWIPAllocation(objSQlComm, intRecID);
                    DeleteReceipts(objSQlComm, intRecTranID);
                }
                else
                {
                    UpdateNominalBalances(objSQlComm, intRecTranID, strDocNo);
                    DeleteAllocation(objSQlComm, intRecID);
                    DeleteWIPAllocation(objSQlComm, intRecID);
                    DeleteReceipts(objSQlComm, intRecTranID);
                }
                objSQLTran.Commit();
                objSQLTran.Dispose();
                objSQlComm.Dispose();
                objDelCon.Close();
                objDelCon.Dispose();

                return true;
            }
            catch (SqlException errinfo)
            {
                strErrMsg = errinfo.Message;
                objSQLTran.Rollback();
                objSQLTran.Dispose();
                objSQlComm.Dispose();
                objDelCon.Close();
                objDelCon.Dispose();
                return false;
            }

        }

        /// <summary>
        /// Deletes every receipt row of lodgement document strDoc. strDocNo is assigned before
        /// FetchBatchData is called. Each row is deleted in its own DeleteData transaction, so a
        /// failure returns false at that row while rows already processed stay deleted.
        /// </summary>
        public bool DeleteLodgementBatchData(string strDoc)
        {
            DataTable objResultTbl = new DataTable();

            strDocNo = strDoc;
            objResultTbl = FetchBatchData();

            try
            {
                foreach (DataRow objItem in objResultTbl.Rows)
                {
                    intClientID = SetIntegerValue(objItem["CLIENTID"]);
                    // The bank import flag is reset before DeleteData begins its transaction and
                    // on a command with no transaction set, so a later rollback of that row's
                    // delete does not undo the reset.
                    UpdateBankImportStatus(SetIntegerValue(objItem["TRANID"]));
                    if (!DeleteData(SetIntegerValue(objItem["ID"]), SetIntegerValue(objItem["TRANID"]), SetIntegerValue(objItem["CLIENTID"]), SetIntegerValue(objItem["JOBID"]),objItem["DOCNO"].ToString()))
                    {
                        objResultTbl.Dispose();
                        return false;
                    }
                }
                objResultTbl.Dispose();
                return true;
            }
            catch (SqlException errinfo)
            {
                strErrMsg = errinfo.Message;
                objResultTbl.Dispose();
                return false;
            }

        }

        /// <summary>
        /// Finds the bank import line behind receipt transaction intJRTranID and marks it Import =
        /// 'No'. If several master control lines match, the last one read wins, and a null
        /// BankImportID counts as 0, in which case no update runs. Example: BankImportID 42 leads
        /// to an update of BankImportDetail row 42.
        /// </summary>
        public void UpdateBankImportStatus(int intJRTranID)
        {
            string sqlstr = "";
            SqlCommand dbcmd = null;

            dbcmd = new SqlCommand(sqlstr, this.Connection);


            dbcmd.Parameters.Clear();
            try
            {
                sqlstr = "SELECT BankImportID FROM Journal WHERE TranID = @JRTranID AND TranSubType = 'Master Control' AND  TranType ='Receipt' ";
                dbcmd.CommandText = sqlstr;
                dbcmd.Parameters.Add(new SqlParameter("@JRTranID", SqlDbType.Int));
                dbcmd.Parameters["@JRTranID"].Value = intJRTranID;
                SqlDataReader objRdr = null;
                objRdr = dbcmd.ExecuteReader();
                int intID = 0;
                while (objRdr.Read())
                {
                    if (objRdr["BankImportID"] != DBNull.Value )
                    {
                        intID = Convert.ToInt32(objRdr["BankImportID"]);
                    }
                    else
                    {
                        intID = 0;
                    }
                }
                objRdr.Close();

                // Ids of 0 or below are treated as no linked import line.
                if (intID > 0)
                {
                    sqlstr = "";
                    sqlstr = "UPDATE BankImportDetail Set Import = 'No' Where ID = @ID";
                    dbcmd.Parameters.Clear();
                    dbcmd.CommandText = sqlstr;
                    dbcmd.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                    dbcmd.Parameters["@ID"].Value = intID;
                    dbcmd.ExecuteNonQuery();
                    dbcmd.Dispose();
                }

            }
            catch (SqlException errinfo)
            {
                // A SqlException is not rethrown; its full text goes to ErrorMsg rather than
                // strErrMsg, and callers such as DeleteLodgementBatchData carry on with the
                // delete.
                ErrorMsg = errinfo.ToString();
                dbcmd.Dispose();

            }
            
        }

        /// <summary>
        /// Assigns intRecID to ID, calls FetchData, then for each returned row resets the bank
        /// import and deletes using intRecID as the receipt id with that row's TRANID, CLIENTID and
        /// JOBID. Returns false at the first failed DeleteData, leaving earlier rows deleted.
        /// </summary>
        public bool DeleteReceiptData(int intRecID)
        {
            DataTable objResultTbl = new DataTable();

            ID = intRecID;
            objResultTbl = FetchData();

            try
            {
                foreach (DataRow objItem in objResultTbl.Rows)
                {
                    UpdateBankImportStatus(SetIntegerValue(objItem["TRANID"]));
                    if (!DeleteData(intRecID,SetIntegerValue(objItem["TRANID"]), SetIntegerValue(objItem["CLIENTID"]),SetIntegerValue(objItem["JOBID"])))
                    {
                        objResultTbl.Dispose();
                        return false;
                    }
                }
                objResultTbl.Dispose();
                return true;
            }
            catch (SqlException errinfo)
            {
                strErrMsg = errinfo.Message;
                objResultTbl.Dispose();
                return false;
            }

        }


        /// <summary>
        /// Passes the negated sum of amount and discount for client intClientID on this.Connection
        /// inside SaveTran, so it commits or rolls back with the caller's save. Example: 200 and 10
        /// pass -210; when both are zero no call is made.
        /// </summary>
        public void UpdateClientFeesBalance(double dblAmount, double dblDiscount)
        {
            if (dblAmount != 0 || dblDiscount != 0)
            {
                // there are changes, update the balance
                SqlCommand objCom = new SqlCommand("", this.Connection);
                objCom.Transaction = SaveTran;

                Functions.UpdateClientFeesBalance(objCom, intClientID, -(dblAmount + dblDiscount));

            }
        }

        /// <summary>
        /// Mirror of UpdateClientFeesBalance for an explicit client: the sum is passed positive, so
        /// 200 and 10 pass +210.
        /// </summary>
        public void ReverseClientFeesBalance(int intclient, double dblAmount, double dblDiscount)
        {
            if (dblAmount != 0 || dblDiscount != 0)
            {
                // there are changes, update the balance
                SqlCommand objCom = new SqlCommand("", this.Connection);
                objCom.Transaction = SaveTran;

                Functions.UpdateClientFeesBalance(objCom, intclient, (dblAmount + dblDiscount));

            }
        }



        /// <summary>
        /// Passes the positive sum for job JID inside SaveTran; both values zero means no update.
        /// </summary>
        public void ReverseJobFeesBalance(int JID, double dblAmount, double dblDiscAmount)
        {
            if (dblAmount != 0 || dblDiscAmount != 0)
            {
                // there are changes, update the balance
                SqlCommand objCom = new SqlCommand("", this.Connection);
                objCom.Transaction = SaveTran;

                Functions.UpdateJobFeesBalance(objCom, JID, (dblAmount + dblDiscAmount));

            }
        }

        /// <summary>
        /// Passes the negated sum for job JID inside SaveTran, undoing the change
        /// ReverseJobFeesBalance(int,double,double) makes for the same figures.
        /// </summary>
        public void UpdateJobFeesBalance(int JID, double dblAmount, double dblDiscAmount)
        {
            if (dblAmount != 0 || dblDiscAmount != 0)
            {
                // there are changes, update the balance
                SqlCommand objCom = new SqlCommand("", this.Connection);
                objCom.Transaction = SaveTran;

                Functions.UpdateJobFeesBalance(objCom, JID, -(dblAmount + dblDiscAmount));

            }
        }

        /// <summary>
        /// Reads the client, gross and discount of the master control receipt line whose ID is
        /// intID and adds them back to that client's fees balance. If several rows match the last
        /// one wins; if none match the client stays 0 and both amounts 0, so the nested call makes
        /// no update.
        /// </summary>
        public void ReverseClientFeesBalance()
        {
            SqlCommand objSQLComm = null;
            SqlDataReader objRdr = null;
            try
            {
                string sqlstr = "Select CLIENTID, GROSSAMOUNT, DISCAMOUNT From Journal Where TranType='Receipt' And ";
                sqlstr += "TranSubType='Master Control' And ID = @JournalID";

                if (this.Connection.State == System.Data.ConnectionState.Closed)
                    this.Connection.Open();

                objSQLComm = new SqlCommand(" ", this.Connection);
                // SqlClient requires a command on a connection with a pending transaction to carry
                // that transaction, otherwise ExecuteReader throws.
                objSQLComm.Transaction = SaveTran;
                objSQLComm.CommandText = sqlstr;

                objSQLComm.Parameters.Clear();
                objSQLComm.Parameters.Add(new SqlParameter("@JournalID", System.Data.SqlDbType.Int));
                objSQLComm.Parameters["@JournalID"].Value = intID;

                objRdr = objSQLComm.ExecuteReader();
                double dblAmount = 0;
                double dblDiscAmount = 0;
                int iClientId = 0;
                while (objRdr.Read())
                {
                    iClientId = SetIntegerValue(objRdr["CLIENTID"]);
                    dblAmount = SetDoubleValue(objRdr["GROSSAMOUNT"]);
                    dblDiscAmount = SetDoubleValue(objRdr["DISCAMOUNT"]);

                }
                // The reader and command are released before the nested call, which opens its own
                // command on the same connection.
                objRdr.Close();
                objSQLComm.Dispose();

                ReverseClientFeesBalance(iClientId,dblAmount,dblDiscAmount);

            }
            catch
            {
                if (objRdr != null) objRdr.Close();
                if (objSQLComm != null) objSQLComm.Dispose();
                throw;
            }

        }

        /// <summary>
        /// Same buffering as the command-taking overload, but reads journal intID under SaveTran
        /// and sends each job through ReverseJobFeesBalance(int,double,double). A SqlException
        /// closes the reader and command and is rethrown.
        /// </summary>
        public void ReverseJobFeesBalance()
        {
            SqlCommand objSQLComm = null;
            SqlDataReader objRdr = null;

            try
            {
                string sqlstr = "Select JOBID, GROSSAMOUNT, ALLOCDISC From WIP Where TranType='Receipt' ";
                sqlstr += "And JournalID = @JournalID";

                objSQLComm = new SqlCommand(sqlstr, this.Connection);
                objSQLComm.Transaction = SaveTran;
                objSQLComm.Parameters.Clear();
                objSQLComm.Parameters.Add(new SqlParameter("@JournalID", System.Data.SqlDbType.Int));
                objSQLComm.Parameters["@JournalID"].Value = intID;

                objRdr = objSQLComm.ExecuteReader();

                DataTable dbtblTmp = new DataTable();
                dbtblTmp.Columns.Add("JOBID", Type.GetType("System.Int32"));
                dbtblTmp.Columns.Add("GROSSAMOUNT", Type.GetType("System.Decimal"));
                dbtblTmp.Columns.Add("ALLOCDISC", Type.GetType("System.Decimal"));

                while (objRdr.Read())
                {
                    double dblDiscAmount = 0;
                    int intJobID = int.Parse(objRdr["JOBID"].ToString());
                    double dblAmount = double.Parse(objRdr["GROSSAMOUNT"].ToString());
                    if (objRdr["ALLOCDISC"] != DBNull.Value)
                        dblDiscAmount = double.Parse(objRdr["ALLOCDISC"].ToString());
                    dbtblTmp.Rows.Add(new object[] { intJobID, dblAmount, dblDiscAmount});

                }

                objRdr.Close();
                objSQLComm.Dispose();

                foreach (DataRow dbrwTmp in dbtblTmp.Rows)
                {
                    // reverse to job amount
                    ReverseJobFeesBalance(int.Parse(dbrwTmp["JOBID"].ToString()), 
                    double.Parse(dbrwTmp["GROSSAMOUNT"].ToString()),
                    double.Parse(dbrwTmp["ALLOCDISC"].ToString()));

                }

                dbtblTmp.Dispose();


            }
            catch (SqlException errinfo)
            {
                string Err = errinfo.Message;
                if (objRdr != null) objRdr.Close();
                objSQLComm.Dispose();
                throw;
            }

        }

        /// <summary>
        /// Writes AllocAmount onto the master control receipt line whose TranID is intTranID,
        /// inside SaveTran. Any exception is caught after disposing the command and is not
        /// rethrown, so the caller gets no result to check.
        /// </summary>
        public void UpdateReceiptAlloc()
        {
            SqlCommand objSQLComm = null;
            try
            {
                string sqlstr = "UPDATE JOURNAL SET  ALLOCAMOUNT = @ALLOCAMOUNT WHERE TranID = @ID and TranType='Receipt' and Transubtype='Master Control'";
                objSQLComm = new SqlCommand(sqlstr, this.Connection);
                objSQLComm.Transaction = SaveTran;
                objSQLComm.CommandText = sqlstr;
                objSQLComm.Parameters.Add(new SqlParameter("@ALLOCAMOUNT", SqlDbType.Decimal));
                objSQLComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                objSQLComm.Parameters["@ALLOCAMOUNT"].Value = AllocAmount;
                objSQLComm.Parameters["@ID"].Value = intTranID;
                objSQLComm.ExecuteNonQuery();

            }
            catch 
            {
                objSQLComm.Dispose();
            }
        }

        /// <summary>
        /// Applies receipt intID to each job: WIP rows are buffered, then each job receives the
        /// negated gross plus discount. ALLOCDISC is parsed here without a null check, so a null
        /// value makes double.Parse throw; that and any other exception is caught and not rethrown,
        /// and jobs already updated keep their change unless SaveTran is rolled back.
        /// </summary>
        public void UpdateJobFeesBalance()
        {
            SqlCommand objSQLComm = null;
            SqlDataReader objRdr = null;

            try
            {
                string sqlstr = "Select JOBID, GROSSAMOUNT, ALLOCDISC From WIP Where TranType='Receipt' ";
                sqlstr += "And JournalID = @JournalID";

                objSQLComm = new SqlCommand(sqlstr, this.Connection);
                objSQLComm.Transaction = SaveTran;
                objSQLComm.Parameters.Add(new SqlParameter("@JournalID", System.Data.SqlDbType.Int));
                objSQLComm.Parameters["@JournalID"].Value = intID;

                objRdr = objSQLComm.ExecuteReader();

                DataTable dbtblTmp = new DataTable();
                dbtblTmp.Columns.Add("JOBID", Type.GetType("System.Int32"));
                dbtblTmp.Columns.Add("GROSSAMOUNT", Type.GetType("System.Decimal"));
                dbtblTmp.Columns.Add("ALLOCDISC", Type.GetType("System.Decimal"));

                while (objRdr.Read())
                {

                    int intJobID = int.Parse(objRdr["JOBID"].ToString());
                    double dblAmount = double.Parse(objRdr["GROSSAMOUNT"].ToString());
                    double dblDiscAmount = double.Parse(objRdr["ALLOCDISC"].ToString());
                    dbtblTmp.Rows.Add(new object[] { intJobID, dblAmount, dblDiscAmount });

                }

                objRdr.Close();
                objSQLComm.Dispose();

                foreach (DataRow dbrwTmp in dbtblTmp.Rows)
                {
                   UpdateJobFeesBalance(int.Parse(dbrwTmp["JOBID"].ToString()),
                    double.Parse(dbrwTmp["GROSSAMOUNT"].ToString()),
                    double.Parse(dbrwTmp["ALLOCDISC"].ToString()));

                }

                dbtblTmp.Dispose();

            }
            catch
            {
                if (objRdr != null) objRdr.Close();
                objSQLComm.Dispose();
            }

        }

        /// <summary>
        /// Builds a table with at most one row from the header allocation for the client and job,
        /// taken as an absolute value. Example: ALLOCATED -150 gives a row of intID, 0, 150, 150,
        /// 150; an allocation of 0 gives an empty table. All columns are string-typed, so DataTable
        /// stores the numbers converted to text.
        /// </summary>
        private DataTable FetchUnallocatedReceipts(SqlCommand Comm, int ClientID, int ParentClientID, int JOBID)
        {
            double dblAlloc = GetHeaderAllocation(ClientID, JOBID);
            DataTable dbtbl = new DataTable();

            try
            {
                dbtbl.Columns.Add("JOURNALID", Type.GetType("System.String"));
                dbtbl.Columns.Add("GROSSAMOUNT", Type.GetType("System.String"));
                dbtbl.Columns.Add("LEFTAMOUNT", Type.GetType("System.String"));
                dbtbl.Columns.Add("BALANCEAMOUNT", Type.GetType("System.String"));
                dbtbl.Columns.Add("ALLOCAMOUNT", Type.GetType("System.String"));

                dblAlloc = Math.Abs(dblAlloc);

                if (dblAlloc != 0)
                    dbtbl.Rows.Add(new object[] { intID, 0, dblAlloc, dblAlloc, dblAlloc });

                return dbtbl;

            }
            catch (SqlException errinfo)
            {
                Cursor.Current = Cursors.Default;
                strErrMsg = errinfo.Message;
                return null;
            }
        }

        /// <summary>
        /// Returns an empty schema only; every column is string-typed, so code reading it parses
        /// values back to numbers.
        /// </summary>
        private DataTable GetResultTable()
        {
            DataTable dtbl = new DataTable();
            dtbl.Columns.Add("DOCID", Type.GetType("System.String"));
            dtbl.Columns.Add("ADJID", Type.GetType("System.String"));
            dtbl.Columns.Add("ALLOCATION", Type.GetType("System.String"));
            dtbl.Columns.Add("DISCOUNT", Type.GetType("System.String"));
            dtbl.Columns.Add("OLDALLOCATION", Type.GetType("System.String"));
            dtbl.Columns.Add("OLDDISCOUNT", Type.GetType("System.String"));
            dtbl.Columns.Add("WIPID", Type.GetType("System.String"));
            dtbl.Columns.Add("TRANTYPE", Type.GetType("System.String"));
            dtbl.Columns.Add("TRANDATE", Type.GetType("System.String"));
            return dtbl;
        }

        /// <summary>
        /// Returns ALLOCATED from the first dblHeaderTable row matching both client and job, or 0
        /// when no row matches.
        /// </summary>
        private double GetHeaderAllocation(int intClient, int intJob)
        {
            double dbl = 0;
            foreach (DataRow dbrw in dblHeaderTable.Rows)
            {
                if (SetIntegerValue(dbrw["CLIENTID"]) == intClient && SetIntegerValue(dbrw["JOBID"]) == intJob)
                {
                    dbl = SetDoubleValue(dbrw["ALLOCATED"]);
                    return dbl;
                }
            }
            return dbl;
        }

        /// <summary>
        /// Same match as GetHeaderAllocation but returns AMOUNT, treating an empty AMOUNT as 0.
        /// </summary>
        private double GetHeaderAmount(int intClient, int intJob)
        {
            double dbl = 0;
            foreach (DataRow dbrw in dblHeaderTable.Rows)
            {
                if (SetIntegerValue(dbrw["CLIENTID"]) == intClient && SetIntegerValue(dbrw["JOBID"]) == intJob)
                {
                    if (dbrw["AMOUNT"].ToString() != "") dbl = SetDoubleValue(dbrw["AMOUNT"]);
                    return dbl;
                }
            }
            return dbl;
        }

        /// <summary>
        /// Unlike the other header lookups this matches on job alone and does not stop at the first
        /// hit, so the last matching row wins; each ref argument keeps the caller's value when no
        /// row matches or that field is empty.
        /// </summary>
        private void GetHeaderDetails(int intJob, ref int intClient, ref int intCostID,  ref double dblAmount, ref double dblAllocation)
        {
            foreach (DataRow dbrw in dblHeaderTable.Rows)
            {
                if (SetIntegerValue(dbrw["JOBID"]) == intJob)
                {
                    if (dbrw["CLIENTID"].ToString() != "") intClient = SetIntegerValue(dbrw["CLIENTID"]);
                    if (dbrw["COSTCENTREID"].ToString() != "") intCostID = SetIntegerValue(dbrw["COSTCENTREID"]);
                    if (dbrw["AMOUNT"].ToString() != "") dblAmount = SetDoubleValue(dbrw["AMOUNT"]);
                    if (dbrw["ALLOCATED"].ToString() != "") dblAllocation = SetDoubleValue(dbrw["ALLOCATED"]);
                    
                }
            }
        }

        /// <summary>
        /// Sums AMOUNT over header rows that have an amount but nothing allocated. Example: rows
        /// with amount and allocated of 100 and 0, 50 and 20, 30 and 0 give 130.
        /// </summary>
        private double GetHeaderAmount()
        {
            double dbl = 0;
            foreach (DataRow dbrw in dblHeaderTable.Rows)
            {
                if (SetDoubleValue(dbrw["AMOUNT"]) != 0 && SetDoubleValue(dbrw["ALLOCATED"]) == 0)
                {
                    if (dbrw["AMOUNT"].ToString() != "") dbl = dbl + SetDoubleValue(dbrw["AMOUNT"]);
                }
            }
            return dbl;
        }

        /// <summary>
        /// Returns COSTCENTREID of the first row matching client and job, or 0 when none matches or
        /// the field is empty.
        /// </summary>
        private int GetHeaderCostCentre(int intClient, int intJob)
        {
            int iReturn = 0;
            foreach (DataRow dbrw in dblHeaderTable.Rows)
            {
                if (SetIntegerValue(dbrw["CLIENTID"]) == intClient && SetIntegerValue(dbrw["JOBID"]) == intJob)
                {
                    if (dbrw["COSTCENTREID"].ToString() != "") iReturn = SetIntegerValue(dbrw["COSTCENTREID"]);
                    return iReturn;
                }
            }
            return iReturn;
        }

        /// <summary>
        /// Returns LEFTALLOCATED of the first row matching client and job, or 0 when none matches.
        /// </summary>
        private double GetHeaderLeftAllocated(int intClient, int intJob)
        {

            double dbl = 0;
            foreach (DataRow dbrw in dblHeaderTable.Rows)
            {
                if (SetIntegerValue(dbrw["CLIENTID"]) == intClient && SetIntegerValue(dbrw["JOBID"]) == intJob)
                {
                    dbl = SetDoubleValue(dbrw["LEFTALLOCATED"]);
                    return dbl;
                }
            }
            return dbl;
        }

        /// <summary>
        /// Sums THISALLOC over every row of dblJobDataTable; an empty table gives 0.
        /// </summary>
        private double GetAllocationTotal()
        {
            double dblResult = 0;
            foreach (DataRow dbrw in dblJobDataTable.Rows)
            {
              dblResult = dblResult + SetDoubleValue(dbrw["THISALLOC"]);
            }
            return dblResult;
        }

        /// <summary>
        /// Sums DISCOUNT over every row of dblJobDataTable; an empty table gives 0.
        /// </summary>
        private double GetDiscountTotal()
        {
            double dblResult = 0;
            foreach (DataRow dbrw in dblJobDataTable.Rows)
            {
                dblResult = dblResult + SetDoubleValue(dbrw["DISCOUNT"]);
            }
            return dblResult;
        }

        /// <summary>
        /// Lists the master control receipt lines of document DocNo with year flag 'C', oldest
        /// TRANDATE first, as string ID and CLIENTID columns. The wait cursor shows while it runs.
        /// On SqlException it closes this.Connection and returns null, so callers test for null
        /// before reading rows.
        /// </summary>
        public DataTable FetchBatchIDs(string DocNo)
        {
            Cursor.Current = Cursors.WaitCursor;

            DataTable dbtbl = new DataTable();
            string SQlStr = "SELECT ID, CLIENTID FROM JOURNAL WHERE TRANTYPE = 'RECEIPT'";
            SQlStr += "AND TRANSUBTYPE = 'Master Control' AND DOCNO = @DOCNO AND YEARFLAG = 'C' ORDER BY TRANDATE";

            SqlCommand dbcmd = new SqlCommand(SQlStr, this.Connection);
            dbcmd.Parameters.Add(new SqlParameter("@DOCNO", SqlDbType.VarChar));
            dbcmd.Parameters["@DOCNO"].Value = DocNo;

            SqlDataReader dbRdr = null;

            try
            {
                if (this.Connection.State == ConnectionState.Closed)
                {
                    this.Connection.Open();
                }
                dbRdr = dbcmd.ExecuteReader();

                dbtbl.Columns.Add("ID", Type.GetType("System.String"));
                dbtbl.Columns.Add("CLIENTID", Type.GetType("System.String"));

                while (dbRdr.Read())
                {
                    // A null CLIENTID reads as an empty string and is stored as "0", so later
                    // integer parsing of the column succeeds.
                    if (dbRdr["CLIENTID"].ToString() == "")
                    {
                        dbtbl.Rows.Add(new object[] { dbRdr["ID"].ToString(), "0" });
                    }
                    else
                    {
                        dbtbl.Rows.Add(new object[] { dbRdr["ID"].ToString(), dbRdr["CLIENTID"].ToString() });
                    }
                }
                dbRdr.Close();
                dbcmd.Dispose();

                Cursor.Current = Cursors.Default;
                return dbtbl;

            }
            catch (SqlException errinfo)
            {
                Cursor.Current = Cursors.Default;
                strErrMsg = errinfo.Message;
                this.Connection.Close();
                if (dbRdr != null) dbRdr.Close();
                dbcmd.Dispose();
                return null;
            }
        }


        /// <summary>
        /// Returns the client of master control receipt intReceipt with year flag 'C', or 0 when
        /// there is no row or the client is null; after a SqlException it returns whatever was read
        /// so far. The local intClientID hides the class field of the same name, so the field is
        /// left unchanged.
        /// </summary>
        public int FetchClientID(int intReceipt)
        {
            Cursor.Current = Cursors.WaitCursor;

            int intClientID = 0;
            string SQlStr = "SELECT CLIENTID FROM JOURNAL WHERE TRANTYPE = 'RECEIPT'";
            SQlStr += "AND TRANSUBTYPE = 'Master Control' AND ID = @ID AND YEARFLAG = 'C'";

            SqlCommand dbcmd = new SqlCommand(SQlStr, this.Connection);
            dbcmd.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
            dbcmd.Parameters["@ID"].Value = intReceipt;

            SqlDataReader dbRdr = null;

            try
            {
                if (this.Connection.State == ConnectionState.Closed)
                {
                    this.Connection.Open();
                }
                dbRdr = dbcmd.ExecuteReader();

                while (dbRdr.Read())
                {
                    if (dbRdr["CLIENTID"].ToString() != "") intClientID = SetIntegerValue(dbRdr["CLIENTID"].ToString());
                }
                dbRdr.Close();
                dbcmd.Dispose();

                Cursor.Current = Cursors.Default;
                return intClientID;

            }
            catch (SqlException errinfo)
            {
                Cursor.Current = Cursors.Default;
                strErrMsg = errinfo.Message;
                this.Connection.Close();
                if (dbRdr != null) dbRdr.Close();
                dbcmd.Dispose();
                return intClientID;
            }
        }

        /// <summary>
        /// Returns true without using the command.
        /// </summary>
        private bool UpdateReconciled(SqlCommand objSQlComm)
        {
            return true;
        }

        /// <summary>
        /// Reverses the nominal and analysis balances posted by receipt transaction intTranID.
        /// Journal lines are read on a separate connection, while each balance change goes through
        /// DeleteSQlComm and so joins the caller's transaction.
        /// </summary>
        public bool UpdateNominalBalances(SqlCommand DeleteSQlComm)
        {
            bool boolResult = false;

            DeleteSQlComm.Parameters.Clear();

            string SQlStr = "SELECT ID, TRANID, DOCNO, TRANTYPE, TRANSUBTYPE, NOMINALID, DEBIT, CREDIT ";
            // Lines in period 9999 and lines flagged 'L' are left out; the document number filter
            // is added only when UseReceiptOnly is not "Yes", and the @DOCNO parameter below
            // follows the same test.
            SQlStr += "FROM JOURNAL WHERE TRANTYPE = 'RECEIPT' AND TRANID = @TRANID AND PERIODNO <> 9999 and YearFlag<>'L' ";

            if (UseReceiptOnly != "Yes")
                SQlStr += "AND DOCNO = @DOCNO ";

            // A separate connection carries the reader so it does not occupy DeleteSQlComm's
            // connection while the balance updates run through that command.
            SqlConnection Cnn = new SqlConnection(this.Connection.ConnectionString);
            if (Cnn.State == ConnectionState.Open)
            {
                Cnn.Close();
            }
            SqlCommand dbcmd = new SqlCommand(SQlStr, Cnn);
            if (UseReceiptOnly != "Yes")
            {
                dbcmd.Parameters.Add(new SqlParameter("@DOCNO", SqlDbType.VarChar));
                dbcmd.Parameters["@DOCNO"].Value = strDocNo;
            }

            dbcmd.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
            dbcmd.Parameters["@TRANID"].Value = intTranID;

            try
            {
                if (Cnn.State == ConnectionState.Closed)
                {
                    Cnn.Open();
                }
                SqlDataReader objRdr = null;

                objRdr = dbcmd.ExecuteReader();

                while (objRdr.Read())
                {
                    // Each subtype sends its negated figure to a fixed argument position: Control
                    // lines send the negated DEBIT as the last argument; Analysis lines send DEBIT
                    // that way for the discount nominal intDiscountID and otherwise send the
                    // negated CREDIT as the third argument. Example: an Analysis line with CREDIT
                    // 84 on another nominal sends -84 and 0.
                    if (objRdr["TRANSUBTYPE"].ToString() == "Control")
                    {

                        // Every balance change in this loop runs only when boolRelateUser is set;
                        // otherwise the lines are read and nothing is updated.
                        if (boolRelateUser)
                        {
                            Functions.UpdateNomAnalBalance(DeleteSQlComm, SetIntegerValue(objRdr["NOMINALID"].ToString()),
                                0, -(SetDoubleValue(objRdr["DEBIT"].ToString())));
                        }
                    }
                    if (objRdr["TRANSUBTYPE"].ToString() == "Analysis")
                    {
                        if (SetIntegerValue(objRdr["NOMINALID"].ToString()) == intDiscountID)
                        {
                            if (boolRelateUser)
                            {
                                Functions.UpdateNomAnalBalance( DeleteSQlComm, SetIntegerValue(objRdr["NOMINALID"].ToString()),
                                    0, -(SetDoubleValue(objRdr["DEBIT"].ToString())));
                            }
                        }
                        else
                        {
                            if (boolRelateUser)
                            {
                                Functions.UpdateNomAnalBalance(DeleteSQlComm, SetIntegerValue(objRdr["NOMINALID"].ToString()),
                                    -(SetDoubleValue(objRdr["CREDIT"].ToString())), 0);
                            }
                        }
                    }
                    if (objRdr["TRANSUBTYPE"].ToString() == "VAT")
                    {
                        // VAT lines reverse the other way round: the VAT control nominal
                        // intVATControlID sends its negated CREDIT, any other VAT nominal its
                        // negated DEBIT.
                        if (SetIntegerValue(objRdr["NOMINALID"].ToString()) == intVATControlID)
                        {
                            if (boolRelateUser)
                            {
                                Functions.UpdateNomAnalBalance(DeleteSQlComm, SetIntegerValue(objRdr["NOMINALID"].ToString()),
                                    -(SetDoubleValue(objRdr["CREDIT"].ToString())), 0);
                            }
                        }
                        else
                        {
                            if (boolRelateUser)
                            {
                                Functions.UpdateNomAnalBalance(DeleteSQlComm, SetIntegerValue(objRdr["NOMINALID"].ToString()),
                                    0, -(SetDoubleValue(objRdr["DEBIT"].ToString())));
                            }
                        }
                    }

                }
                objRdr.Close();
                dbcmd.Dispose();

                return boolResult;
            }
            catch (SqlException errinfo)
            {
                // A SqlException is recorded only in a local and gives false; balance changes
                // already sent through DeleteSQlComm stay pending in the caller's transaction.
                string Err = errinfo.Message;
                dbcmd.Dispose();
                return false;
            }
            finally
            {
                // Runs on every exit path, so the separate reader connection is always closed.
                Cnn.Close();
            }

        }

        /// <summary>
        /// Returns the zero-based position of the first row whose COSTID equals CostID, or -1 for a
        /// null table or no match.
        /// </summary>
        private int GetDataIndex(DataTable dbtbl, int CostID)
        {
            int intResult = -1;
            int i = 0;
            if (dbtbl == null)
                return intResult;
            else
            {
                foreach (DataRow dbrw in dbtbl.Rows)
                {
                    if (SetIntegerValue(dbrw["COSTID"].ToString()) == CostID)
                        return i;
                    i++;
                }
                return intResult;
            }
        }

        /// <summary>
        /// Like GetDataIndex but the row must also match JobID; returns -1 for a null table or no
        /// match.
        /// </summary>
        private int GetJobDataIndex(DataTable dbtbl, int CostID, int JobID)
        {
            int intResult = -1;
            int i = 0;
            if (dbtbl == null)
                return intResult;
            else
            {
                foreach (DataRow dbrw in dbtbl.Rows)
                {
                    if (SetIntegerValue(dbrw["COSTID"].ToString()) == CostID && SetIntegerValue(dbrw["JOBID"].ToString()) == JobID)
                        return i;
                    i++;
                }
                return intResult;
            }
        }

        /// <summary>
        /// Reads one integer field with SQL built from the given table, field and condition;
        /// strCondition is appended as given after a space, so it carries its own WHERE keyword.
        /// The command joins SaveTran.
        /// </summary>
        public int GetIntFieldValue(string strTableName, string strFieldName, string strCondition)
        {
            int intResult = 0;
            string SQlStr = "SELECT " + strFieldName + " From " + strTableName + " ";
            if (strCondition.Trim() != "")
            {
                SQlStr += strCondition.Trim();
            }

            SqlCommand dbcmd = new SqlCommand(SQlStr, this.Connection);
            dbcmd.Transaction = SaveTran;

            try
            {
                SqlDataReader dbRdr = null;
                dbRdr = dbcmd.ExecuteReader();

                // Only the first row is used; no row, or any exception, gives 0.
                if (dbRdr.Read())
                {
                    intResult = SetIntegerValue(dbRdr[strFieldName]);
                }
                dbRdr.Close();
                dbcmd.Dispose();

                return intResult;
            }
            catch (System.Exception excep)
            {
                string Err = excep.Message;
                dbcmd.Dispose();
                return 0;
            }
        }

        /// <summary>
        /// Returns the sum of CONVGROSSAMOUNT over master control receipt lines of document
        /// strDocNo for the given year flag. A null strDocNo returns 0 before any database access.
        /// </summary>
        public double GetLodgementTotal(string TransactionYear)
        {
            if (strDocNo == null)
                return 0;

            SqlCommand dbcmd = null;
            double dblTotal = 0;

            Cursor.Current = Cursors.WaitCursor;

            string SQlStr = "SELECT SUM(CONVGROSSAMOUNT) AS TOTAMOUNT FROM JOURNAL WHERE TRANTYPE = 'Receipt' AND TRANSUBTYPE = 'Master Control' ";
            SQlStr += " AND DOCNO = @DOCNO AND YEARFLAG = @YEARFLAG";

            dbcmd = new SqlCommand(SQlStr, this.Connection);

            if (this.Connection.State == ConnectionState.Closed)
            {
                this.Connection.Open();
            }

            dbcmd.Parameters.Add(new SqlParameter("@DOCNO", SqlDbType.VarChar));
            dbcmd.Parameters["@DOCNO"].Value = strDocNo;

            // @YEARFLAG is added only for "C" or "L"; any other value leaves the parameter
            // undeclared, SQL Server rejects the query, and the catch returns 0 with the message
            // in strErrMsg.
            if (TransactionYear == "C")
            {
                dbcmd.Parameters.Add(new SqlParameter("@YEARFLAG", SqlDbType.VarChar));
                dbcmd.Parameters["@YEARFLAG"].Value = "C";
            }
            else if (TransactionYear == "L")
            {
                dbcmd.Parameters.Add(new SqlParameter("@YEARFLAG", SqlDbType.VarChar));
                dbcmd.Parameters["@YEARFLAG"].Value = "L";
            }

            try
            {
                SqlDataReader dbRdr = null;

                dbRdr = dbcmd.ExecuteReader();

                while (dbRdr.Read())
                {
                    // SUM over no matching rows returns NULL, which reads as an empty string and
                    // gives 0.
                    if (dbRdr["TOTAMOUNT"].ToString() == "")
                    {
                        dblTotal = 0;
                    }
                    else
                    {
                        dblTotal =  SetDoubleValue(dbRdr["TOTAMOUNT"].ToString());
                    }
                }
                dbRdr.Close();
                Cursor.Current = Cursors.Default;
                dbcmd.Dispose();
                // this.Connection is closed after reading, so later helpers that use it must
                // reopen it, as those here do when they find it closed.
                this.Connection.Close();

                return dblTotal;
            }
            catch (SqlException errinfo)
            {
                this.Connection.Close();
                dbcmd.Dispose();
                strErrMsg = errinfo.Message;
                Cursor.Current = Cursors.Default;
                return dblTotal;
            }

        }


    }
}
