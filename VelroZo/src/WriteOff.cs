/*
 * Records write-offs of client and job work in progress in the WIP and WIPAllocation tables, keeps
 * the related analysis-code, client, job and source-entry balances in step through the Functions
 * helpers, and also lists, loads, deletes and locks them. Every method works on the one
 * SqlConnection given through Connection and keeps its current command and transaction in the
 * sqlComm and sqlTran fields, so calls share that state and must run one at a time. Each writing
 * method either joins the transaction opened by BeginTransaction, while boolInTran is true, or
 * opens, commits and closes its own. UpdateData and DeleteData first call ReverseBlances inside
 * their transaction to undo the earlier save, then rewrite or remove the header. Most failures
 * come back as a false or null result, with the text in ErrorMsg.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace VelroZo
{
    /// <summary>
    /// One write-off is a header row in WIP with TranType 'Write-Off'. Its split across analysis
    /// codes is stored as 'Write-Off Alloc' rows with the same BatchID. WIPAllocation rows, with
    /// AdjID set to the header ID, link it to each time, expense or journal entry it reduces. A
    /// save is InsertData or UpdateData first, then InsertAllocData and InsertAllocReferenceData
    /// for each line.
    /// </summary>
    public class WriteOff
    {
        /// <summary>
        /// Identity of the header row in WIP. It is 0 until InsertData reads the new identity back
        /// or a caller sets ID. FetchData, UpdateData, DeleteData and ReverseBlances all select by
        /// it, and InsertAllocReferenceData stores it as AdjID on each link row.
        /// </summary>
        private int intID;
        /// <summary>
        /// Batch number shared by the header and its allocation rows. While it is 0, the next
        /// InsertData or InsertAllocData draws a new number. DeleteData reloads it from the header
        /// before reversing, and UpdateData relies on FetchData having loaded it.
        /// </summary>
        private int intBatchID;
        /// <summary>
        /// Copied unchanged onto the header and onto every allocation row, and shown in the
        /// FetchGridData list.
        /// </summary>
        private string strRefNo;
        /// <summary>
        /// Stored as given on the header and on each allocation row. Nothing in this class checks
        /// it against TotalAllocatedAmt.
        /// </summary>
        private double dblCheckTotal;
        /// <summary>
        /// Besides being stored as TranDate, this date is what each insert and update passes to
        /// Functions.GetPeriodNo for PeriodNo, and it is copied as AdjTranDate onto every link row.
        /// </summary>
        private DateTime dtTranDate;
        private string strTranType;
        /// <summary>
        /// Picks the client passed to Functions.UpdateClientWIPBalance on every save, filters the
        /// candidates in FetchAllocData, and is the LockUNO for the OL and TS locks.
        /// </summary>
        private int intClientID;
        /// <summary>
        /// The client code, client name, job code and job name are filled by FetchData from the
        /// joined rows for display. None of the save statements include them.
        /// </summary>
        private string strClientCode;
        private string strClientName;
        /// <summary>
        /// Picks the job passed to Functions.UpdateJobWIPBalance on every save, and together with
        /// the client limits FetchAllocData to one job's entries.
        /// </summary>
        private int intJobID;
        private string strJobCode;
        private string strJobName;
        /// <summary>
        /// Backing field for TotalAllocatedAmt. FetchData reloads it from the header's NetAmount,
        /// so an edit starts from the stored total.
        /// </summary>
        private double dblTotAllocAmt;
        /// <summary>
        /// Written to the header and to every allocation row. FetchGridData returns it under the
        /// column name Notes.
        /// </summary>
        private string strNarration;
        /// <summary>
        /// Analysis code stored as the header's WIPDrID. Each header save passes it to
        /// Functions.UpdateWIPAnalBalance with the total in the third argument. Allocation rows use
        /// the second argument instead.
        /// </summary>
        private int intWIPDebitID;
        private int intWIPCreditID;
        /// <summary>
        /// Stored on the header and on each allocation row. UpdateData rewrites it, and FetchData
        /// reads it back.
        /// </summary>
        private int intCostCentreID;

        /// <summary>
        /// The one connection every method uses. The writing methods close it when it is open and
        /// then reopen it, so anything still open on it is ended first. Its ConnectionString also
        /// seeds the short-lived period-lookup connections.
        /// </summary>
        private SqlConnection sqlConn;
        /// <summary>
        /// Current command. Most methods replace it with a new one, but inside a caller transaction
        /// this single instance carries the transaction through every call, which is why most
        /// methods clear its Parameters before setting new SQL.
        /// </summary>
        private SqlCommand sqlComm;
        /// <summary>
        /// Set by BeginTransaction or by a writing method that opens its own transaction. The catch
        /// blocks roll back only while its Connection is non-null, because SqlTransaction reports a
        /// null Connection once it has been committed or rolled back.
        /// </summary>
        private SqlTransaction sqlTran;
        //Added: 29/03/05
        //Changing to support Transaction
        private bool boolInTran;

        /// <summary>
        /// Written as CreatedBy or LastChangedBy on every row, and handed to UserLock as the lock
        /// owner. If it is never set, 0 is stored.
        /// </summary>
        private int intUserID;
        private string strErrMsg;

        /// <summary>
        /// A new object starts with every field reset. Connection, and usually UserID, must be
        /// assigned before any database call.
        /// </summary>
        public WriteOff()
        {
            Initialize();
        }

        /// <summary>
        /// Puts every field back to its empty value: zeros, empty strings, DateTime.MinValue for
        /// the date, no connection and no caller transaction.
        /// </summary>
        private void Initialize()
        {
            intID = 0;
            intBatchID = 0;
            strRefNo = "";
            dblCheckTotal = 0;
            // Convert.ToDateTime(null) gives DateTime.MinValue. That value stands for "no date",
            // and the inserts and updates write NULL for it.
            dtTranDate = Convert.ToDateTime(null);
            strTranType = "";
            intClientID = 0;
            strClientName = "";
            strClientCode = "";
            intJobID = 0;
            strJobCode = "";
            strJobName = "";
            dblTotAllocAmt = 0;
            strNarration = "";
            intWIPDebitID = 0;
            intWIPCreditID = 0;
            intCostCentreID = 0;
            // With no connection, any data method called before Connection is set fails on its
            // first use of sqlConn.
            sqlConn = null;
            //Added: 29/03/05
            //Changing to support Transaction
            boolInTran = false;
            intUserID = 0;
            strErrMsg = "";
        }

        /// <summary>
        /// Any open connection is closed first, so the transaction starts on a freshly opened
        /// connection. Returns false with ErrorMsg set on failure, and boolInTran then stays false.
        /// </summary>
        public bool BeginTransaction()
        {
            // Starts a caller-owned transaction. Until CommitTransaction or RollbackTransaction,
            // InsertData, InsertAllocData, InsertAllocReferenceData and UpdateData all run on it
            // and leave the outcome to the caller. DeleteData always runs its own transaction
            // instead.
            try
            {
                // SqlConnection.Open throws on a connection that is already open, so it is closed
                // first.
                if (sqlConn.State == ConnectionState.Open)
                {
                    sqlConn.Close();
                }

                sqlConn.Open();
                sqlTran = sqlConn.BeginTransaction();
                // A fresh command is bound to the new transaction. Every writing method reuses
                // this same instance while boolInTran is true.
                sqlComm = new SqlCommand();
                sqlComm.Connection = this.Connection;
                sqlComm.Transaction = sqlTran;

                // Set only after every step above has succeeded, so a failure leaves the writing
                // methods in their self-committing mode.
                boolInTran = true;

                return true;
            }
            catch (Exception err)
            {
                ErrorMsg = err.ToString();
                return false;
            }
        }

        /// <summary>
        /// Nothing is returned. A failed commit shows only in ErrorMsg, and boolInTran then stays
        /// true.
        /// </summary>
        public void CommitTransaction()
        {
            try
            {
                // Commit runs before Dispose and Close. If Commit throws, the later steps are
                // skipped, so the command and the connection stay open.
                sqlTran.Commit();
                sqlComm.Dispose();
                this.Connection.Close();
                boolInTran = false;
            }
            catch (Exception err)
            {
                ErrorMsg = err.ToString();
            }
        }

        /// <summary>
        /// Mirrors CommitTransaction. It discards everything run on the transaction since
        /// BeginTransaction, then disposes the shared command and closes the connection. A failure
        /// shows only in ErrorMsg and leaves boolInTran true.
        /// </summary>
        public void RollbackTransaction()
        {
            try
            {
                sqlTran.Rollback();
                sqlComm.Dispose();
                this.Connection.Close();
                boolInTran = false;
            }
            catch (Exception err)
            {
                ErrorMsg = err.ToString();
            }
        }

        /// <summary>
        /// Writes the header row and reads its identity back into ID. It then passes the total to
        /// the balance helpers for the debit analysis code, the client and the job. Returns true on
        /// success. On failure it returns false with ErrorMsg set, and rolls back only a
        /// transaction it opened itself.
        /// </summary>
        public bool InsertData()
        {
            //Methods added for Transaction

            string strSQL;
            // Declared outside the try so that the catch can close a reader left open by a
            // failure.
            var reader = default(SqlDataReader);
            int intPeriodNo = default;

            // The wait cursor is set before any database work and is reset on both the success
            // path and the failure path.
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                {
                    // The period number is read on a separate connection. GetPeriodNo takes a
                    // connection, not the command, so it cannot join the transaction held on
                    // sqlConn.
                    SqlConnection sqlConn0 = new SqlConnection(sqlConn.ConnectionString);
                    sqlConn0.Open();
                    intPeriodNo = Functions.GetPeriodNo(sqlConn0, dtTranDate);
                    sqlConn0.Close();
                    sqlConn0.Dispose();
                }

                // Outside a caller's transaction, each call opens and commits its own.
                if (!boolInTran)
                {
                    // Open below would throw on an already open connection, so an open one is
                    // closed first.
                    if (sqlConn.State == ConnectionState.Open)
                    {
                        sqlConn.Close();
                    }

                    sqlConn.Open();
                    sqlTran = sqlConn.BeginTransaction();
                    sqlComm = new SqlCommand();
                    sqlComm.Connection = this.Connection;
                    sqlComm.Transaction = sqlTran;
                }

                // A BatchID of 0 draws a new batch number inside the transaction. The allocation
                // calls that follow reuse it because the field is then non-zero, so header and
                // allocation rows share one batch.
                if (intBatchID == 0)
                    intBatchID = Functions.GetMaxID(sqlComm, "LastWriteOffBatchID");

                // Every value, including the fixed strings, goes in as a parameter, so none of the
                // field text is joined into the SQL.
                strSQL = "INSERT INTO WIP (TranDate, TranType, TranSubType, RefNo, BatchID, ";
                strSQL += "CheckTotal, ClientID, JobID, CostCentreID, WIPDrID, WIPCrID, NetAmount, ";
                strSQL += "GrossAmount, Narration, Passed, YearFlag, PeriodNo, CreatedBy, CreatedOn) ";
                strSQL += "Values (@TranDate, @TranType, @TranSubType, @RefNo, @BatchID, ";
                strSQL += "@CheckTotal, @ClientID, @JobID, @CostCentreID, @WIPDrID, @WIPCrID, @NetAmount, ";
                strSQL += "@GrossAmount, @Narration, @Passed, @YearFlag, @PeriodNo, @CreatedBy, @CreatedOn) ";
                // The new identity is returned in the same batch, so ID is set below.
                // InsertAllocReferenceData uses ID as AdjID, so it must come after this call.
                strSQL += "SELECT @@IDENTITY AS ID";
                sqlComm.CommandText = strSQL;

                // Add Parameters to SPROC
                sqlComm.Parameters.Add(new SqlParameter("@TranDate", SqlDbType.DateTime));
                if (dtTranDate == Convert.ToDateTime(null))
                {
                    sqlComm.Parameters["@TranDate"].Value = DBNull.Value;
                }
                else
                {
                    sqlComm.Parameters["@TranDate"].Value = dtTranDate;
                }

                sqlComm.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
                // The literal 'Write-Off' marks header rows, and FetchGridData and ReverseBlances
                // tell headers from allocation rows by it. Write-off rows fall outside both
                // TranType lists that FetchAllocData accepts, so they are never offered as
                // candidates.
                sqlComm.Parameters["@TranType"].Value = "Write-Off";

                sqlComm.Parameters.Add(new SqlParameter("@TranSubType", SqlDbType.VarChar));
                sqlComm.Parameters["@TranSubType"].Value = "";

                sqlComm.Parameters.Add(new SqlParameter("@RefNo", SqlDbType.VarChar));
                sqlComm.Parameters["@RefNo"].Value = strRefNo;

                sqlComm.Parameters.Add(new SqlParameter("@BatchID", SqlDbType.Int));
                // Read after the possible draw above, so a new write-off stores the freshly drawn
                // batch number.
                sqlComm.Parameters["@BatchID"].Value = intBatchID;

                sqlComm.Parameters.Add(new SqlParameter("@CheckTotal", SqlDbType.Float));
                sqlComm.Parameters["@CheckTotal"].Value = dblCheckTotal;

                sqlComm.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
                sqlComm.Parameters["@ClientID"].Value = intClientID;

                sqlComm.Parameters.Add(new SqlParameter("@JobID", SqlDbType.Int));
                sqlComm.Parameters["@JobID"].Value = intJobID;

                sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                sqlComm.Parameters["@CostCentreID"].Value = intCostCentreID;

                sqlComm.Parameters.Add(new SqlParameter("@WIPDrID", SqlDbType.Int));
                sqlComm.Parameters["@WIPDrID"].Value = intWIPDebitID;

                sqlComm.Parameters.Add(new SqlParameter("@WIPCrID", SqlDbType.Int));
                // The header never names a credit code; the credit side lives on the allocation
                // rows.
                sqlComm.Parameters["@WIPCrID"].Value = 0;

                sqlComm.Parameters.Add(new SqlParameter("@NetAmount", SqlDbType.Float));
                // Net and gross are both the allocated total; no tax is split out.
                sqlComm.Parameters["@NetAmount"].Value = TotalAllocatedAmt;

                sqlComm.Parameters.Add(new SqlParameter("@GrossAmount", SqlDbType.Float));
                sqlComm.Parameters["@GrossAmount"].Value = TotalAllocatedAmt;

                sqlComm.Parameters.Add(new SqlParameter("@Narration", SqlDbType.VarChar));
                sqlComm.Parameters["@Narration"].Value = strNarration;

                sqlComm.Parameters.Add(new SqlParameter("@Passed", SqlDbType.VarChar));
                // Header rows are written as passed straight away. There is no separate posting
                // step in this class.
                sqlComm.Parameters["@Passed"].Value = "Yes";

                sqlComm.Parameters.Add(new SqlParameter("@YearFlag", SqlDbType.VarChar));
                // 'C' marks the current year; FetchGridData filters on it.
                sqlComm.Parameters["@YearFlag"].Value = "C";

                sqlComm.Parameters.Add(new SqlParameter("@PeriodNo", SqlDbType.Int));
                // Taken from the lookup made before the transaction began. Because that lookup
                // sits inside the try, a lookup error lands in the catch before any row is
                // written.
                sqlComm.Parameters["@PeriodNo"].Value = intPeriodNo;

                sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
                // Taken from the property, so UserID must be set before saving or 0 is stored as
                // the creator.
                sqlComm.Parameters["@CreatedBy"].Value = UserID;

                sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
                // DateTime.Today stores the date with no time part.
                sqlComm.Parameters["@CreatedOn"].Value = DateTime.Today;

                // Execute Sql Reder
                reader = sqlComm.ExecuteReader();
                // The SELECT after the INSERT returns one row. If none is read, ID keeps its
                // earlier value.
                if (reader.Read())
                    ID = Convert.ToInt32(reader["ID"]);
                // The reader must be closed before the same command runs the balance helpers,
                // because a SqlConnection without multiple active result sets allows only one open
                // reader. The debit code was just passed 0 and the total, in that order.
                reader.Close();

                // Update Balances
                Functions.UpdateWIPAnalBalance(sqlComm, intWIPDebitID, 0, TotalAllocatedAmt);
                // The client and the job are each passed the negated total. Example: a total of
                // 250 passes 0 and 250 for the debit code, then -250 to the client and -250 to the
                // job.
                Functions.UpdateClientWIPBalance(sqlComm, intClientID, -1 * TotalAllocatedAmt);
                Functions.UpdateJobWIPBalance(sqlComm, intJobID, -1 * TotalAllocatedAmt);

                //Added: 29/03/05
                //Changing to support Transaction
                if (!boolInTran)
                {
                    // Only in self-committing mode are the header and balance changes committed
                    // here. Inside a caller transaction nothing is final until CommitTransaction.
                    sqlTran.Commit();
                    sqlComm.Dispose();
                    this.Connection.Close();
                }
                Cursor.Current = Cursors.Default;

                return true;
            }
            catch (Exception err)
            {
                // ErrorMsg keeps the full exception text. boolInTran is not changed, so a caller's
                // transaction stays open for the caller to roll back.
                strErrMsg = err.ToString();

                //Added: 29/03/05
                //Changing to support Transaction
                if (!boolInTran)
                {
                    // A rollback is attempted only while the transaction still has a connection,
                    // that is, when it was neither committed nor rolled back before the failure.
                    if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                    if (reader != null)
                        reader.Close();
                    if (sqlComm != null) sqlComm.Dispose();
                    this.Connection.Close();
                }
                Cursor.Current = Cursors.Default;
                return false;
            }

        }

        /// <summary>
        /// Writes one allocation row crediting WIPAnalID with WriteOffAmt under the current
        /// BatchID. Call it after InsertData or UpdateData so the batch is shared.
        /// </summary>
        public bool InsertAllocData(int WIPAnalID, double WriteOffAmt)
        {
            //Methods added for Transaction
            try
            {
                // Like InsertData, this method looks up the period and writes one row. Unlike
                // InsertData, it reads no identity back, so ID keeps pointing at the header.
                string strSQL;
                int intPeriodNo = 0;

                // The same separate-connection period lookup as InsertData, repeated for each
                // line, so every allocation row gets the period of the shared dtTranDate.
                SqlConnection sqlConn0 = new SqlConnection(sqlConn.ConnectionString);
                sqlConn0.Open();
                intPeriodNo = Functions.GetPeriodNo(sqlConn0, dtTranDate);
                sqlConn0.Close();
                sqlConn0.Dispose();

                if (!boolInTran)
                {
                    if (this.Connection.State == ConnectionState.Open)
                    {
                        this.Connection.Close();
                    }

                    sqlConn.Open();
                    sqlTran = sqlConn.BeginTransaction();
                    sqlComm = new SqlCommand();
                    sqlComm.Connection = this.Connection;
                    sqlComm.Transaction = sqlTran;
                }

                // Normally the header save has already set the batch, so nothing is drawn here. If
                // this runs first, it draws the number and a later InsertData reuses it.
                if (intBatchID == 0)
                    intBatchID = Functions.GetMaxID(sqlComm, "LastWriteOffBatchID");

                // The column list matches the header insert except that YearFlag is not written,
                // and no identity SELECT follows.
                strSQL = "INSERT INTO WIP (TranDate, TranType, TranSubType, RefNo, BatchID, ";
                strSQL += "CheckTotal, ClientID, JobID, CostCentreID, WIPDrID, WIPCrID, NetAmount, ";
                strSQL += "GrossAmount, Narration, Passed, PeriodNo, CreatedBy, CreatedOn) ";
                strSQL += "Values (@TranDate, @TranType, @TranSubType, @RefNo, @BatchID, ";
                strSQL += "@CheckTotal, @ClientID, @JobID, @CostCentreID, @WIPDrID, @WIPCrID, @NetAmount, ";
                strSQL += "@GrossAmount, @Narration, @Passed, @PeriodNo, @CreatedBy, @CreatedOn) ";

                // The command is shared with earlier calls and the balance helpers, so old
                // parameters are cleared first.
                sqlComm.Parameters.Clear();
                sqlComm.CommandText = strSQL;

                // Add Parameters to SPROC
                sqlComm.Parameters.Add(new SqlParameter("@TranDate", SqlDbType.DateTime));
                if (dtTranDate == Convert.ToDateTime(null))
                {
                    sqlComm.Parameters["@TranDate"].Value = DBNull.Value;
                }
                else
                {
                    sqlComm.Parameters["@TranDate"].Value = dtTranDate;
                }

                sqlComm.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
                // 'Write-Off Alloc' is the type that ReverseBlances sums and deletes by, and that
                // DeleteData deletes by, each together with BatchID.
                sqlComm.Parameters["@TranType"].Value = "Write-Off Alloc";

                sqlComm.Parameters.Add(new SqlParameter("@TranSubType", SqlDbType.VarChar));
                sqlComm.Parameters["@TranSubType"].Value = "";

                sqlComm.Parameters.Add(new SqlParameter("@RefNo", SqlDbType.VarChar));
                sqlComm.Parameters["@RefNo"].Value = strRefNo;

                sqlComm.Parameters.Add(new SqlParameter("@BatchID", SqlDbType.Int));
                sqlComm.Parameters["@BatchID"].Value = intBatchID;

                sqlComm.Parameters.Add(new SqlParameter("@CheckTotal", SqlDbType.Float));
                sqlComm.Parameters["@CheckTotal"].Value = dblCheckTotal;

                sqlComm.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
                sqlComm.Parameters["@ClientID"].Value = intClientID;

                sqlComm.Parameters.Add(new SqlParameter("@JobID", SqlDbType.Int));
                sqlComm.Parameters["@JobID"].Value = intJobID;

                sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                sqlComm.Parameters["@CostCentreID"].Value = intCostCentreID;

                sqlComm.Parameters.Add(new SqlParameter("@WIPDrID", SqlDbType.Int));
                // Debit and credit swap relative to the header: the allocation row carries no
                // debit code and credits WIPAnalID.
                sqlComm.Parameters["@WIPDrID"].Value = 0;

                sqlComm.Parameters.Add(new SqlParameter("@WIPCrID", SqlDbType.Int));
                sqlComm.Parameters["@WIPCrID"].Value = WIPAnalID;

                sqlComm.Parameters.Add(new SqlParameter("@NetAmount", SqlDbType.Float));
                // Net and gross both equal this line's amount. The header carries the sum of the
                // lines through TotalAllocatedAmt.
                sqlComm.Parameters["@NetAmount"].Value = WriteOffAmt;

                sqlComm.Parameters.Add(new SqlParameter("@GrossAmount", SqlDbType.Float));
                sqlComm.Parameters["@GrossAmount"].Value = WriteOffAmt;

                sqlComm.Parameters.Add(new SqlParameter("@Narration", SqlDbType.VarChar));
                sqlComm.Parameters["@Narration"].Value = strNarration;

                sqlComm.Parameters.Add(new SqlParameter("@Passed", SqlDbType.VarChar));
                sqlComm.Parameters["@Passed"].Value = "Yes";

                sqlComm.Parameters.Add(new SqlParameter("@PeriodNo", SqlDbType.Int));
                sqlComm.Parameters["@PeriodNo"].Value = intPeriodNo;

                sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
                sqlComm.Parameters["@CreatedBy"].Value = UserID;

                sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
                sqlComm.Parameters["@CreatedOn"].Value = DateTime.Today;

                // Execute Sql Reder
                sqlComm.ExecuteNonQuery();
                // Cleared before the shared command is handed to the balance helper. That helper
                // then gets the line amount in the second argument and 0 in the third. Example:
                // lines of 100 and 150 pass 100 and 150 for their own codes, while InsertData
                // passed 250 for the debit code.
                sqlComm.Parameters.Clear();

                // Update Balances
                Functions.UpdateWIPAnalBalance(sqlComm, WIPAnalID, WriteOffAmt, 0);

                //Added: 29/03/05
                //Changing to support Transaction
                if (!boolInTran)
                {
                    sqlTran.Commit();
                    sqlComm.Dispose();
                    this.Connection.Close();
                }
                Cursor.Current = Cursors.Default;
                return true;
            }
            catch (Exception err)
            {
                strErrMsg = err.ToString();
                if (!boolInTran)
                {
                    if (sqlTran != null && sqlTran.Connection != null)
                        sqlTran.Rollback();
                    if (sqlComm != null)
                        sqlComm.Dispose();
                    this.Connection.Close();
                }
                return false;
            }
        }

        /// <summary>
        /// Links one source WIP row to this write-off. ID must already be set by InsertData or
        /// FetchData, because it is stored as AdjID.
        /// </summary>
        public bool InsertAllocReferenceData(int WIPRecID, string WIPRecType, DateTime WIPRecDate, double WriteOffAmt)
        {
            //Methods added for Transaction
            try
            {
                if (!boolInTran)
                {
                    if (this.Connection.State == ConnectionState.Open)
                    {
                        this.Connection.Close();
                    }

                    sqlConn.Open();
                    sqlTran = sqlConn.BeginTransaction();
                    sqlComm = new SqlCommand();
                    sqlComm.Connection = this.Connection;
                    sqlComm.Transaction = sqlTran;
                }

                // Writes one link row. WIPID, WIPTranType and WIPTranDate describe the entry being
                // reduced, while AdjID and the fixed AdjTranType 'Write-Off' point back at this
                // header. ReverseBlances later deletes the link rows by exactly that AdjID and
                // type.
                string strSQL = "INSERT INTO WIPAllocation (WIPID, WIPTranType, WIPTranDate, ";
                strSQL += "AdjID, AdjTranType, AdjTranDate, Amount, CreatedBy, CreatedOn) ";
                strSQL += "VALUES (@WIPID, @WIPTranType,  @WIPTranDate, @AdjID, ";
                strSQL += "@AdjTranType, @AdjTranDate, @Amount, @CreatedBy, @CreatedOn) ";

                sqlComm.Parameters.Clear();
                sqlComm.CommandText = strSQL;

                sqlComm.Parameters.Add(new SqlParameter("@WIPID", SqlDbType.Int));
                sqlComm.Parameters["@WIPID"].Value = WIPRecID;

                sqlComm.Parameters.Add(new SqlParameter("@WIPTranType", SqlDbType.VarChar));
                sqlComm.Parameters["@WIPTranType"].Value = WIPRecType;

                sqlComm.Parameters.Add(new SqlParameter("@WIPTranDate", SqlDbType.DateTime));
                // A source date of DateTime.MinValue is stored as NULL, the same rule that applies
                // to the write-off's own date.
                if (WIPRecDate == Convert.ToDateTime(null))
                    sqlComm.Parameters["@WIPTranDate"].Value = DBNull.Value;
                else
                    sqlComm.Parameters["@WIPTranDate"].Value = WIPRecDate;


                sqlComm.Parameters.Add(new SqlParameter("@AdjID", SqlDbType.Int));
                // If ID is still 0, the link row is stored with AdjID 0, and a later
                // ReverseBlances for the real write-off will not find it.
                sqlComm.Parameters["@AdjID"].Value = ID;

                sqlComm.Parameters.Add(new SqlParameter("@AdjTranType", SqlDbType.VarChar));
                sqlComm.Parameters["@AdjTranType"].Value = "Write-Off";

                sqlComm.Parameters.Add(new SqlParameter("@AdjTranDate", SqlDbType.DateTime));
                if (dtTranDate == Convert.ToDateTime(null))
                    sqlComm.Parameters["@AdjTranDate"].Value = DBNull.Value;
                else
                    sqlComm.Parameters["@AdjTranDate"].Value = dtTranDate;

                sqlComm.Parameters.Add(new SqlParameter("@Amount", SqlDbType.Float));
                sqlComm.Parameters["@Amount"].Value = WriteOffAmt;

                sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
                sqlComm.Parameters["@CreatedBy"].Value = UserID;

                sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
                sqlComm.Parameters["@CreatedOn"].Value = DateTime.Today;

                // After the link row is written, the source entry's id and the amount go to
                // Functions.UpdateWIPAllocAmount on the same command and transaction. In
                // self-committing mode, a failure there therefore also rolls back the link row.
                sqlComm.ExecuteNonQuery();

                // Update Alloc Amount
                Functions.UpdateWIPAllocAmount(sqlComm, WIPRecID, WriteOffAmt);

                //Added: 29/03/05
                //Changing to support Transaction
                if (!boolInTran)
                {
                    sqlTran.Commit();
                    sqlComm.Dispose();
                    this.Connection.Close();
                }
                Cursor.Current = Cursors.Default;
                return true;
            }
            catch (Exception err)
            {
                strErrMsg = err.ToString();
                if (!boolInTran)
                {
                    if (sqlTran != null && sqlTran.Connection != null)
                        sqlTran.Rollback();
                    if (sqlComm != null)
                        sqlComm.Dispose();
                    this.Connection.Close();
                }
                Cursor.Current = Cursors.Default;
                return false;
            }
        }

        /// <summary>
        /// The period lookup runs before the try, so a failure there throws to the caller instead
        /// of returning false. BatchID must have been loaded by FetchData: ReverseBlances keys on
        /// it, and new allocation rows reuse it.
        /// </summary>
        public bool UpdateData()
        {

            Cursor.Current = Cursors.WaitCursor;

            string strSQL;
            int intPeriodNo = 0;

            SqlConnection sqlConn0 = new SqlConnection(Connection.ConnectionString);
            sqlConn0.Open();
            intPeriodNo = Functions.GetPeriodNo(sqlConn0, dtTranDate);
            sqlConn0.Close();
            sqlConn0.Dispose();

            try
            {
                if (!boolInTran)
                {
                    if (this.Connection.State == ConnectionState.Open)
                    {
                        this.Connection.Close();
                    }

                    sqlConn.Open();
                    sqlTran = sqlConn.BeginTransaction();
                    sqlComm = new SqlCommand();
                    sqlComm.Connection = this.Connection;
                    sqlComm.Transaction = sqlTran;
                }

                // Reverse Blance
                if (!ReverseBlances())
                {
                    // Only a transaction this method opened is rolled back here. ErrorMsg already
                    // holds the reversal's exception text, and inside a caller transaction the
                    // caller decides what happens.
                    if (!boolInTran)
                    {
                        sqlTran.Rollback();
                        sqlComm.Dispose();
                        this.Connection.Close();
                    }
                    Cursor.Current = Cursors.Default;
                    return false;
                }

                // ReverseBlances leaves its last parameter on the shared command.
                sqlComm.Parameters.Clear();


                // The header is rewritten in place under the same ID. BatchID, Passed, YearFlag,
                // TranSubType and CreatedBy are not in the SET list, so they keep their stored
                // values.
                strSQL = "UPDATE WIP SET PeriodNo=@PeriodNo, TranDate = @TranDate, TranType = @TranType,";
                strSQL += "RefNo = @RefNo, CheckTotal = @CheckTotal, ClientID = @ClientID, ";
                strSQL += "JobID = @JobID, CostCentreID = @CostCentreID, WIPDrID = @WIPDrID, ";
                strSQL += "WIPCrID = @WIPCrID, NetAmount = @NetAmount, GrossAmount = @GrossAmount, ";
                strSQL += "Narration = @Narration,  LastChangedBy = @LastChangedBy, ";
                strSQL += "LastChangedOn = @LastChangedOn WHERE ID = @ID ";

                sqlComm.CommandText = strSQL;

                // Add Parameters to SPROC

                sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                // Must be the header ID loaded by FetchData, the same ID that ReverseBlances has
                // just reversed.
                sqlComm.Parameters["@ID"].Value = intID;

                sqlComm.Parameters.Add(new SqlParameter("@PeriodNo", SqlDbType.Int));
                sqlComm.Parameters["@PeriodNo"].Value = intPeriodNo;

                sqlComm.Parameters.Add(new SqlParameter("@TranDate", SqlDbType.DateTime));
                if (dtTranDate == Convert.ToDateTime(null))
                {
                    sqlComm.Parameters["@TranDate"].Value = DBNull.Value;
                }
                else
                {
                    sqlComm.Parameters["@TranDate"].Value = dtTranDate;
                }

                sqlComm.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
                sqlComm.Parameters["@TranType"].Value = "Write-Off";

                sqlComm.Parameters.Add(new SqlParameter("@RefNo", SqlDbType.VarChar));
                sqlComm.Parameters["@RefNo"].Value = strRefNo;

                sqlComm.Parameters.Add(new SqlParameter("@CheckTotal", SqlDbType.Float));
                sqlComm.Parameters["@CheckTotal"].Value = dblCheckTotal;

                sqlComm.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
                sqlComm.Parameters["@ClientID"].Value = intClientID;

                sqlComm.Parameters.Add(new SqlParameter("@JobID", SqlDbType.Int));
                sqlComm.Parameters["@JobID"].Value = intJobID;

                sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                sqlComm.Parameters["@costCentreID"].Value = intCostCentreID;

                sqlComm.Parameters.Add(new SqlParameter("@WIPDrID", SqlDbType.Int));
                sqlComm.Parameters["@WIPDrID"].Value = intWIPDebitID;

                sqlComm.Parameters.Add(new SqlParameter("@WIPCrID", SqlDbType.Int));
                sqlComm.Parameters["@WIPCrID"].Value = 0;

                sqlComm.Parameters.Add(new SqlParameter("@NetAmount", SqlDbType.Float));
                // The new total replaces the old one after ReverseBlances has undone the old save.
                // Example: editing a total of 300 down to 200 first reverses the 300, then the
                // updates below apply 200.
                sqlComm.Parameters["@NetAmount"].Value = TotalAllocatedAmt;

                sqlComm.Parameters.Add(new SqlParameter("@GrossAmount", SqlDbType.Float));
                sqlComm.Parameters["@GrossAmount"].Value = TotalAllocatedAmt;

                sqlComm.Parameters.Add(new SqlParameter("@Narration", SqlDbType.VarChar));
                sqlComm.Parameters["@Narration"].Value = strNarration;

                sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
                sqlComm.Parameters["@LastChangedBy"].Value = UserID;

                sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));
                sqlComm.Parameters["@LastChangedOn"].Value = DateTime.Today;

                // Execute Sql Reder
                sqlComm.ExecuteNonQuery();

                sqlComm.Parameters.Clear();

                // Update Balance
                Functions.UpdateWIPAnalBalance(sqlComm, intWIPDebitID, 0, TotalAllocatedAmt);
                // The same three balance calls as InsertData, in the same order, so an edit
                // reapplies what a fresh save would. Because the reversal deleted the old lines,
                // the caller must re-add them with InsertAllocData and InsertAllocReferenceData.
                Functions.UpdateClientWIPBalance(sqlComm, intClientID, -1 * TotalAllocatedAmt);
                Functions.UpdateJobWIPBalance(sqlComm, intJobID, -1 * TotalAllocatedAmt);

                if (!boolInTran)
                {
                    sqlTran.Commit();
                    sqlComm.Dispose();
                    this.Connection.Close();
                }
                Cursor.Current = Cursors.Default;
                return true;
            }
            catch (Exception err)
            {
                strErrMsg = err.ToString();

                if (!boolInTran)
                {
                    if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                    if (sqlComm != null) sqlComm.Dispose();
                    this.Connection.Close();
                }
                Cursor.Current = Cursors.Default;
                return false;
            }

        }

        /// <summary>
        /// This undoes everything an earlier save of this write-off applied. Callers must have
        /// intID and intBatchID loaded first. Afterwards the allocation rows and reference rows are
        /// gone but the header row stays; UpdateData rewrites it and DeleteData deletes it. On
        /// failure nothing is rolled back here; the caller must roll back.
        /// </summary>
        private bool ReverseBlances()
        {
            // This is a private method to reverse client and job balances
            try
            {
                // These calls take only the write-off ID, so they run before the header or its
                // allocation rows are changed by this method or its callers.
                Functions.UpdateClientWIPBalance(sqlComm, intID, false);
                Functions.UpdateJobWIPBalance(sqlComm, intID, false);
                Functions.UpdateWIPAnalBalance(sqlComm, intID, true);

                string strSQL;
                var reader = default(SqlDataReader);
                var dtTemp = default(DataTable);


                // Update Alloc Amounts
                strSQL = "SELECT Sum(NetAmount) NetAmount, WIPCrID ";
                // Grouping by WIPCrID gives one total per credited code. Example: allocation rows
                // of 100 and 50 to code 7 and 80 to code 9 give two rows, 150 for code 7 and 80
                // for code 9.
                strSQL += "FROM WIP WHERE BatchID = @BatchID AND ";
                strSQL += "TranType = 'Write-Off Alloc' ";
                strSQL += "Group By WIPCrID ";

                sqlComm.CommandText = strSQL;

                sqlComm.Parameters.Add(new SqlParameter("@BatchID", SqlDbType.Int));
                sqlComm.Parameters["@BatchID"].Value = intBatchID;

                // The results are read fully into a table first, because the loop below needs the
                // shared command for balance calls, and those cannot run while this reader is
                // open.
                reader = sqlComm.ExecuteReader();
                dtTemp = new DataTable();
                dtTemp.Columns.Add("WIPCrID", Type.GetType("System.Int32"));
                dtTemp.Columns.Add("NetAmount", Type.GetType("System.Decimal"));

                while (reader.Read())
                {
                    dtTemp.Rows.Add(Convert.ToInt32(reader["WIPCrID"]), Convert.ToDouble(reader["NetAmount"]));
                }

                reader.Close();

                // With no allocation rows the table is empty, and no analysis-code balance is
                // touched.
                if (dtTemp.Rows.Count > 0)
                {
                    for (int Index = 0; Index <= dtTemp.Rows.Count - 1; Index++)
                    {
                        // The negated sum goes in the same argument position InsertAllocData uses,
                        // so it cancels what the insert added.
                        Functions.UpdateWIPAnalBalance(sqlComm, Convert.ToInt32(dtTemp.Rows[Index]["WIPCrID"]), -1 * Convert.ToDouble(dtTemp.Rows[Index]["NetAmount"]), 0);
                    }
                }

                dtTemp.Dispose();

                // This runs before the WIPAllocation rows below are deleted, while the rows
                // linking this write-off to its source entries still exist.
                Functions.UpdateWIPAllocAmount(sqlComm, intID, true);

                // Cleared so that each delete starts from an empty parameter list on the shared
                // command.
                sqlComm.Parameters.Clear();

                // Delete Current Alloc Records executed on 05/01/2005
                strSQL = "DELETE FROM WIP WHERE BatchID = @BatchID  ";
                strSQL += "AND TranType = 'Write-Off Alloc' ";
                sqlComm.CommandText = strSQL;

                sqlComm.Parameters.Add(new SqlParameter("@BatchID", SqlDbType.Int));
                sqlComm.Parameters["@BatchID"].Value = intBatchID;
                sqlComm.ExecuteNonQuery();

                // Delete Alloc Reference Records
                strSQL = "DELETE FROM WIPAllocation WHERE AdjID = @ID AND ADJTRANTYPE='Write-Off' ";

                sqlComm.Parameters.Clear();
                sqlComm.CommandText = strSQL;

                sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                // ID is the same value as the intID used above, so the link rows removed are
                // exactly the ones InsertAllocReferenceData wrote for this header.
                sqlComm.Parameters["@ID"].Value = ID;

                sqlComm.ExecuteNonQuery();

                // Returns without committing. The reversal only becomes final when the caller's
                // transaction commits.
                return true;
            }
            catch (Exception err)
            {
                strErrMsg = err.ToString();
                // The cursor is reset here because the callers return straight away on false.
                Cursor.Current = Cursors.Default;
                return false;
            }
        }

        /// <summary>
        /// TransactionYear selects 'C' or 'L' rows. Any other text applies no year filter.
        /// </summary>
        public DataTable FetchGridData(string TransactionYear)
        {
            string strSQL;
            var reader = default(SqlDataReader);
            var dtTrans = default(DataTable);



            // The SQL is built before the try. Only the database work is guarded, and only a
            // SqlException is caught there.
            Cursor.Current = Cursors.WaitCursor;

            // Lists header rows only, one per write-off. Each row's NetAmount is that write-off's
            // total.
            strSQL = "SELECT W.ID, W.JournalID, W.BatchID, W.TranDate, W.TranType, W.PostDate, ";
            strSQL += "W.RefNo, W.CheckTotal, W.Narration, W.ClientID, W.JobID, W.WIPDrID, ";
            strSQL += "W.WIPCrID, W.NetAmount, CN.Name ClientName, C.Code ClientCode, ";
            strSQL += "J.Name JobName, J.Code JobCode, WD.Code WIPDrCode, WC.Code WIPCrCode, ";
            strSQL += "SC.Name CreaterName, W.YearFlag ";
            strSQL += "FROM WIP W ";
            strSQL += "LEFT OUTER JOIN Client C ON W.ClientID = C.ID ";
            // Only write-offs whose client has a Name row are listed.
            strSQL += "INNER JOIN Name CN ON C.NameID = CN.ID ";
            strSQL += "LEFT OUTER JOIN Job J ON W.JobID = J.ID ";
            strSQL += "LEFT OUTER JOIN WIPAnalysis WD ON W.WIPDrID = WD.ID ";
            strSQL += "LEFT OUTER JOIN WIPAnalysis WC ON W.WIPCrID = WC.ID ";
            strSQL += "LEFT OUTER JOIN Staff SC ON W.CreatedBy = SC.ID ";
            strSQL += "WHERE W.TranType = 'Write-Off' ";
            // The labels are matched exactly, case included. Example: 'current year transactions'
            // matches neither branch and returns every year's write-offs.
            if (TransactionYear == "Current Year Transactions")
            {
                strSQL += "AND W.YearFlag = 'C' ";
            }
            else if (TransactionYear == "Previous Year Transactions")
            {
                strSQL += "AND W.YearFlag = 'L' ";
            }

            try
            {
                // Runs outside any transaction. It opens the connection only if it is closed, and
                // always closes it before returning.
                sqlComm = new SqlCommand();
                dtTrans = new DataTable();

                sqlComm.Connection = this.Connection;
                sqlComm.CommandText = strSQL;
                // The timeout is 300 seconds because the list can cover a whole year of
                // write-offs.
                sqlComm.CommandTimeout = 300;

                if (this.Connection.State == ConnectionState.Closed)
                {
                    this.Connection.Open();
                }
                reader = sqlComm.ExecuteReader();
                // The result columns differ from the query's: Narration is exposed as Notes, and
                // CreaterName as CreatedBy.
                dtTrans.Columns.Add("ID", Type.GetType("System.Int32"));
                dtTrans.Columns.Add("BatchID", Type.GetType("System.Int32"));
                dtTrans.Columns.Add("TranDate", Type.GetType("System.DateTime"));
                dtTrans.Columns.Add("RefNo", Type.GetType("System.String"));
                dtTrans.Columns.Add("Notes", Type.GetType("System.String"));
                dtTrans.Columns.Add("ClientID", Type.GetType("System.Int32"));
                dtTrans.Columns.Add("ClientCode", Type.GetType("System.String"));
                dtTrans.Columns.Add("ClientName", Type.GetType("System.String"));
                dtTrans.Columns.Add("JobCode", Type.GetType("System.String"));
                dtTrans.Columns.Add("JobName", Type.GetType("System.String"));
                dtTrans.Columns.Add("NetAmount", Type.GetType("System.Double"));
                dtTrans.Columns.Add("JournalID", Type.GetType("System.Int32"));
                dtTrans.Columns.Add("CreatedBy", Type.GetType("System.String"));
                dtTrans.Columns.Add("YearFlag", Type.GetType("System.String"));
                int intDBValue = 0;
                while (reader.Read())
                {
                    // Reset for every row, so that a NULL JournalID does not inherit the previous
                    // row's value.
                    intDBValue = 0;
                    // A missing JournalID is shown as 0.
                    if (!(reader["JournalID"] == System.DBNull.Value))
                    {
                        intDBValue = Convert.ToInt32(reader["JournalID"].ToString());
                    }
                    // A NULL TranDate stays DBNull in the table, and NULL text columns become
                    // empty strings through Convert.ToString. ID, BatchID, ClientID and NetAmount
                    // are converted directly, so each must be non-null.
                    dtTrans.Rows.Add(Convert.ToInt32(reader["ID"]), Convert.ToInt32(reader["BatchID"]), reader["TranDate"] == System.DBNull.Value ? System.DBNull.Value : Convert.ToDateTime(reader["TranDate"]), Convert.ToString(reader["RefNo"]), Convert.ToString(reader["Narration"]), Convert.ToInt32(reader["ClientID"]), Convert.ToString(reader["ClientCode"]), Convert.ToString(reader["ClientName"]), Convert.ToString(reader["JobCode"]), Convert.ToString(reader["JobName"]), Convert.ToDouble(reader["NetAmount"]), intDBValue, Convert.ToString(reader["CreaterName"]), Convert.ToString(reader["YearFlag"]));
                }
                reader.Close();
                sqlComm.Dispose();
                this.Connection.Close();
                Cursor.Current = Cursors.Default;
                return dtTrans;
            }
            catch (SqlException err)
            {
                // Returns null on a database error, so callers must check the result before
                // binding it.
                ErrorMsg = err.ToString();
                if (reader != null)
                    reader.Close();
                sqlComm.Dispose();
                this.Connection.Close();
                Cursor.Current = Cursors.Default;
                return null;
            }
        }

        /// <summary>
        /// Lists the entries for this client and job that this write-off may reduce. Each row
        /// splits the entry's NetAmount into what is still free, what other adjustments have taken,
        /// and what this write-off has taken. ClientID and JobID must be set, and ID as well when
        /// editing.
        /// </summary>
        public DataTable FetchAllocData()
        {
            string strSQL;
            double dblNetAmount;
            double dblAllocAmount;
            double dblAdjPreviousAmt;
            var reader = default(SqlDataReader);
            var dtTrans = default(DataTable);

            Cursor.Current = Cursors.WaitCursor;

            try
            {
                sqlComm = new SqlCommand();
                sqlComm.Connection = this.Connection;


                strSQL = "SELECT W.ID, W.TranDate, W.TranType, W.StaffID, W.ClientID, ";
                strSQL += "W.JobID, W.WIPDrID, W.NetAmount, ";
                strSQL += "S.Name StaffName, S.Code StaffCode, WD.Code WIPDrCode, ";
                strSQL += "WD.Description WIPDrDesc, ";
                strSQL += "W.AllocAmount, WA.Amount PreviousAmt ";
                strSQL += "FROM WIP W ";
                strSQL += "LEFT OUTER JOIN Staff S ON W.StaffID = S.ID ";
                strSQL += "LEFT OUTER JOIN WIPAnalysis WD ON W.WIPDrID = WD.ID ";
                // The join is limited to this write-off's ID, so PreviousAmt is only what this
                // write-off already allocated to the row. It is NULL when this write-off has not
                // touched the row, or when ID is still 0 for a new one.
                strSQL += "LEFT OUTER JOIN WIPAllocation WA ON (W.ID = WA.WIPID AND WA.AdjID = @AdjID) ";
                // Candidates are passed time, expense and journal entries, plus bills and sales
                // credit notes with the 'Accrued WIP' subtype, for this client and job only.
                strSQL += "WHERE ((W.TranType IN ('Time', 'Expense', 'Journal') AND Passed = 'Yes' ) ";
                strSQL += " or (W.TranType IN ('Bill', 'Sales Credit Note') AND TranSubType = 'Accrued WIP')) ";
                // A row drops out only when it is fully allocated and this write-off's share of it
                // is zero. When this write-off has no WIPAllocation row, WA.Amount is NULL, the
                // whole test is unknown, and fully allocated rows are still excluded. Example:
                // NetAmount 400 and AllocAmount 400 with a WA row of 150 for this write-off is
                // listed, so it can be edited. Partly allocated rows are always listed.
                strSQL += "AND NOT (W.NetAmount = W.AllocAmount AND WA.Amount = 0) ";
                // Both filters are equality tests, so an entry for another job of the same client
                // is never offered.
                strSQL += "AND W.ClientID = @ClientID AND W.JobID = @JobID ";

                sqlComm = new SqlCommand(strSQL, this.Connection);

                sqlComm.Parameters.Add(new SqlParameter("@AdjID", SqlDbType.Int));
                sqlComm.Parameters["@AdjID"].Value = intID;

                sqlComm.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
                sqlComm.Parameters["@ClientID"].Value = intClientID;

                sqlComm.Parameters.Add(new SqlParameter("@JobID", SqlDbType.Int));
                sqlComm.Parameters["@JobID"].Value = intJobID;

                if (this.Connection.State == ConnectionState.Closed)
                {
                    this.Connection.Open();
                }

                reader = sqlComm.ExecuteReader();
                dtTrans = new DataTable();

                dtTrans.Columns.Add("ID", Type.GetType("System.Int64"));
                dtTrans.Columns.Add("TRANDATE", Type.GetType("System.DateTime"));
                dtTrans.Columns.Add("TRANTYPE", Type.GetType("System.String"));
                dtTrans.Columns.Add("CLIENTID", Type.GetType("System.Int64"));
                dtTrans.Columns.Add("JOBID", Type.GetType("System.Int64"));
                dtTrans.Columns.Add("STAFFID", Type.GetType("System.Int64"));
                dtTrans.Columns.Add("STAFFCODE", Type.GetType("System.String"));
                dtTrans.Columns.Add("STAFFDESCRIPTION", Type.GetType("System.String"));
                dtTrans.Columns.Add("WIPID", Type.GetType("System.Int64"));
                dtTrans.Columns.Add("WIPCODE", Type.GetType("System.String"));
                dtTrans.Columns.Add("DESCRIPTION", Type.GetType("System.String"));
                // AMOUNT holds the full NetAmount. UNALLOC, PREVALLOC and ALLOC are worked out for
                // each row from NetAmount, AllocAmount and this write-off's share.
                dtTrans.Columns.Add("AMOUNT", Type.GetType("System.Double"));
                dtTrans.Columns.Add("UNALLOC", Type.GetType("System.Double"));
                dtTrans.Columns.Add("PREVALLOC", Type.GetType("System.Double"));
                dtTrans.Columns.Add("ALLOC", Type.GetType("System.Double"));

                while (reader.Read())
                {
                    dblNetAmount = Convert.ToDouble(reader["NetAmount"]);
                    dblAllocAmount = Convert.ToDouble(reader["AllocAmount"]);
                    // A NULL share becomes 0. For a new write-off, ALLOC therefore starts at 0 and
                    // PREVALLOC equals the whole AllocAmount.
                    if (reader["PreviousAmt"] == System.DBNull.Value)
                    {
                        dblAdjPreviousAmt = 0;
                    }
                    else
                    {
                        dblAdjPreviousAmt = Convert.ToDouble(reader["PreviousAmt"]);
                    }

                    // The remaining amounts are worked out per row. Example: NetAmount 500 and
                    // AllocAmount 300, of which 120 came from this write-off, gives UNALLOC 200,
                    // PREVALLOC 180 (allocated by other adjustments) and ALLOC 120.
                    dtTrans.Rows.Add(Convert.ToInt32(reader["ID"]), Convert.ToDateTime(reader["TranDate"]), Convert.ToString(reader["TranType"]), Convert.ToInt32(reader["ClientID"]), Convert.ToInt32(reader["JobID"]), Convert.ToInt32(reader["StaffID"]), Convert.ToString(reader["StaffCode"]), Convert.ToString(reader["StaffName"]), Convert.ToInt32(reader["WIPDrID"]), Convert.ToString(reader["WIPDrCode"]), Convert.ToString(reader["WIPDrDesc"]), dblNetAmount, dblNetAmount - dblAllocAmount, dblAllocAmount - dblAdjPreviousAmt, dblAdjPreviousAmt);
                }

                reader.Close();
                sqlComm.Dispose();
                this.Connection.Close();
                Cursor.Current = Cursors.Default;
                return dtTrans;
            }
            catch (SqlException err)
            {
                ErrorMsg = err.ToString();

                sqlComm.Dispose();
                this.Connection.Close();
                Cursor.Current = Cursors.Default;
                return null;
            }
        }

        /// <summary>
        /// Loads the header by intID. TotalAllocatedAmt comes from NetAmount and BatchID from the
        /// row, both of which UpdateData relies on. Returns false with "No Record Found" when no
        /// row matches.
        /// </summary>
        public bool FetchData()
        {

            string strSQL;
            var reader = default(SqlDataReader);

            Cursor.Current = Cursors.WaitCursor;

            try
            {
                sqlComm = new SqlCommand();
                sqlComm.Connection = this.Connection;

                // The Name join is inner, so a write-off whose client has no Name row reads as not
                // found and returns "No Record Found".
                strSQL = "SELECT W.ID, W.BatchID, W.TranDate, W.TranType, W.PostDate, W.RefNo, W.CheckTotal, ";
                strSQL += "W.Narration, W.ClientID, W.JobID, W.CostCentreID, W.NetAmount, W.WIPDrID, W.WIPCrID, ";
                strSQL += "CN.Name ClientName, C.Code ClientCode, J.Name JobName, J.Code JobCode  ";
                strSQL += "FROM WIP W ";
                strSQL += "LEFT OUTER JOIN Client C ON W.ClientID = C.ID ";
                strSQL += "INNER JOIN Name CN ON C.NameID = CN.ID ";
                strSQL += "LEFT OUTER JOIN Job J ON W.JobID = J.ID ";
                strSQL += "WHERE W.ID = @ID";

                sqlComm.CommandText = strSQL;

                sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                // intID, set through ID, is the only input. Every other field is overwritten when
                // a row is found.
                sqlComm.Parameters["@ID"].Value = intID;

                if (this.Connection.State == ConnectionState.Closed)
                {
                    this.Connection.Open();
                }

                reader = sqlComm.ExecuteReader();

                if (reader.Read())
                {
                    intID = Convert.ToInt32(reader["ID"]);
                    intBatchID = Convert.ToInt32(reader["BatchID"]);
                    // A NULL date is loaded as DateTime.MinValue, the same value the save methods
                    // turn back into NULL, so a record that is fetched and then updated keeps its
                    // NULL date.
                    TranDate = reader["TranDate"] == System.DBNull.Value ? Convert.ToDateTime(null) : Convert.ToDateTime(reader["TranDate"]);
                    strRefNo = Convert.ToString(reader["RefNo"]);
                    // ClientID, JobID, CostCentreID, WIPDrID and WIPCrID are converted directly,
                    // so each must be non-null in the row.
                    intClientID = Convert.ToInt32(reader["ClientID"]);
                    strClientCode = Convert.ToString(reader["ClientCode"]);
                    strClientName = Convert.ToString(reader["ClientName"]);
                    intJobID = Convert.ToInt32(reader["JobID"]);
                    strJobCode = Convert.ToString(reader["JobCode"]);
                    strJobName = Convert.ToString(reader["JobName"]);
                    intCostCentreID = Convert.ToInt32(reader["CostCentreID"]);
                    intWIPDebitID = Convert.ToInt32(reader["WIPDrID"]);
                    intWIPCreditID = Convert.ToInt32(reader["WIPCrID"]);
                    strNarration = Convert.ToString(reader["Narration"]);
                    dblCheckTotal = Convert.ToDouble(reader["CheckTotal"]);
                    dblTotAllocAmt = Convert.ToDouble(reader["NetAmount"]);
                    // Every exit path closes the reader, disposes the command and closes the
                    // connection before it returns.
                    reader.Close();
                    sqlComm.Dispose();
                    this.Connection.Close();
                    Cursor.Current = Cursors.Default;
                    return true;
                }
                else
                {
                    reader.Close();
                    sqlComm.Dispose();
                    this.Connection.Close();
                    ErrorMsg = "No Record Found";
                    Cursor.Current = Cursors.Default;
                    return false;
                }

            }
            catch (SqlException err)
            {

                ErrorMsg = err.ToString();
                sqlComm.Dispose();
                this.Connection.Close();
                Cursor.Current = Cursors.Default;
                return false;
            }
        }

        /// <summary>
        /// Always uses its own transaction, whatever boolInTran holds.
        /// </summary>
        public bool DeleteData()
        {
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                // A new command replaces the shared one. ReverseBlances, called below, works
                // through this same sqlComm and so runs inside this method's transaction.
                sqlComm = new SqlCommand();


                if (this.Connection.State == ConnectionState.Open)
                {
                    this.Connection.Close();
                }

                this.Connection.Open();
                // sqlConn and Connection are the same object, so the transaction belongs to the
                // connection opened just above.
                sqlTran = sqlConn.BeginTransaction();
                sqlComm.Connection = this.Connection;
                sqlComm.Transaction = sqlTran;

                string strSQL;
                var reader = default(SqlDataReader);

                // Get BatchID
                strSQL = "SELECT BatchID FROM WIP WHERE ID = @ID ";
                // The batch is read again from the header rather than taken from the field, so
                // only ID has to be set before deleting.
                sqlComm.Parameters.Clear();
                sqlComm.CommandText = strSQL;
                sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                sqlComm.Parameters["@ID"].Value = intID;

                reader = sqlComm.ExecuteReader();
                // If no header row matches, intBatchID keeps whatever value it held before.
                if (reader.Read())
                    intBatchID = Convert.ToInt32(reader["BatchID"]);
                reader.Close();

                // reverse balance
                if (!ReverseBlances())
                {
                    // Unlike in the other writing methods, this rollback is unconditional, because
                    // DeleteData always owns its transaction.
                    sqlTran.Rollback();
                    sqlComm.Dispose();
                    this.Connection.Close();
                    Cursor.Current = Cursors.Default;
                    return false;
                }

                // Delete Recorde
                strSQL = "DELETE FROM WIP WHERE TranType IN ('Write-Off', 'Write-Off Alloc') ";
                // ReverseBlances has already removed the allocation rows, so this mainly removes
                // the header. Both types are listed, so no row of the batch survives.
                strSQL += "AND BatchID = @BatchID ";

                sqlComm.Parameters.Clear();
                sqlComm.CommandText = strSQL;

                sqlComm.Parameters.Add(new SqlParameter("@BatchID", SqlDbType.Int));
                sqlComm.Parameters["@BatchID"].Value = intBatchID;

                sqlComm.ExecuteNonQuery();

                // The reversal and both deletes are committed together in one step.
                sqlTran.Commit();
                sqlComm.Dispose();
                this.Connection.Close();
                Cursor.Current = Cursors.Default;
                return true;
            }
            catch (SqlException err)
            {
                ErrorMsg = err.ToString();
                if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                sqlComm.Dispose();
                this.Connection.Close();
                Cursor.Current = Cursors.Default;
                return false;
            }

        }

        /// <summary>
        /// The locks are taken in order: "WO" on the write-off (only once it has an ID), then "OL"
        /// and "TS" on the client. The first refusal returns false, and locks already taken are
        /// kept, so the caller should call ReleaseLock.
        /// </summary>
        public bool SetLock()
        {
            try
            {
                // A single UserLock is reused for every lock. LockCode and LockUNO are changed
                // before each Insertlock call.
                var Lock = new UserLock();
                Lock.Connection = this.Connection;
                Lock.UserID = UserID;
                // A new write-off still has ID 0, so it takes only the client locks.
                if (intID > 0)
                {
                    try
                    {
                        Lock.LockCode = "WO";
                        Lock.LockUNO = ID;
                        bool arglockadd = Lock.Insertlock();
                        if (!arglockadd)
                        {
                            // The lock's own message has 'this WriteOff' appended directly, with
                            // no separator added.
                            ErrorMsg = Lock.ErrorMsg + "this WriteOff";
                            return false;
                        }
                    }
                    catch
                    {
                        // An exception from the lock call returns false and leaves ErrorMsg
                        // unchanged.
                        return false;
                    }
                }

                // The client locks are skipped when no client is set, so a write-off with ClientID
                // 0 takes at most the WO lock.
                if (intClientID > 0)
                {
                    try
                    {
                        Lock.LockCode = "OL";
                        Lock.LockUNO = intClientID;
                        // The message is cleared so that any text found after a successful
                        // Insertlock comes from this call. Such text is also treated as a refusal.
                        Lock.ErrorMsg = "";
                        bool arglockadd = Lock.Insertlock();
                        if (!arglockadd)
                        {
                            ErrorMsg = Lock.ErrorMsg + "this Client";
                            return false;
                        }
                        if (Lock.ErrorMsg.Trim() != "")
                        {
                            ErrorMsg = Lock.ErrorMsg + "this Client";
                            return false;
                        }
                    }
                    catch
                    {
                        return false;
                    }

                    try
                    {
                        // TS is taken on the same client number as OL, immediately after it.
                        Lock.LockCode = "TS";
                        Lock.LockUNO = intClientID;
                        bool arglockadd = Lock.Insertlock();
                        if (!arglockadd)
                        {
                            ErrorMsg = Lock.ErrorMsg + "this Client";
                            return false;
                        }
                    }
                    catch
                    {
                        return false;
                    }
                }

                return true;
            }
            catch (Exception err)
            {
                ErrorMsg = err.ToString();
                return false;
            }
        }

        /// <summary>
        /// Releases all three locks whether or not they were taken. It stops at the first failure,
        /// so later locks stay held.
        /// </summary>
        public bool ReleaseLock()
        {
            try
            {
                var Lock = new UserLock();
                Lock.Connection = this.Connection;
                Lock.UserID = UserID;
                try
                {
                    // The WO release runs even when ID is 0, in which case LockUNO is 0.
                    Lock.LockCode = "WO";
                    Lock.LockUNO = ID;
                    bool argblnResult = Lock.Releaselock();
                    if (!argblnResult)
                    {
                        ErrorMsg = Lock.ErrorMsg + "this WriteOff";
                        return false;
                    }
                }
                catch
                {
                    return false;
                }

                try
                {
                    Lock.LockCode = "OL";
                    Lock.LockUNO = intClientID;
                    bool argblnResult1 = Lock.Releaselock();
                    if (!argblnResult1)
                    {
                        ErrorMsg = Lock.ErrorMsg + "this Client";
                        return false;
                    }
                }
                catch
                {
                    return false;
                }

                try
                {
                    Lock.LockCode = "TS";
                    Lock.LockUNO = intClientID;
                    bool argblnResult2 = Lock.Releaselock();
                    if (!argblnResult2)
                    {
                        ErrorMsg = Lock.ErrorMsg + "this Client";
                        return false;
                    }
                }
                catch
                {
                    return false;
                }
                return true;
            }
            catch (Exception err)
            {
                ErrorMsg = err.ToString();
                return false;
            }
        }

        // Properties follow from the next line.
        public int ID
        {
            // Setting ID selects the write-off for FetchData, UpdateData, DeleteData and
            // FetchAllocData. InsertData overwrites it with the new identity.
            get
            {
                return intID;
            }

            set
            {
                intID = value;
            }
        }

        /// <summary>
        /// Setting a non-zero BatchID before InsertData makes the header join that batch instead of
        /// drawing a new number.
        /// </summary>
        public int BatchID
        {
            get
            {
                return intBatchID;
            }

            set
            {
                intBatchID = value;
            }
        }

        public string RefNo
        {
            get
            {
                return strRefNo;
            }

            set
            {
                strRefNo = value;
            }
        }

        public double CheckTotal
        {
            get
            {
                return dblCheckTotal;
            }

            set
            {
                dblCheckTotal = value;
            }
        }

        /// <summary>
        /// Leave this at DateTime.MinValue for no date. Any other value is stored and also decides
        /// the period lookup.
        /// </summary>
        public DateTime TranDate
        {
            get
            {
                return dtTranDate;
            }

            set
            {
                dtTranDate = value;
            }
        }

        public string TranType
        {
            get
            {
                return strTranType;
            }

            set
            {
                strTranType = value;
            }
        }

        /// <summary>
        /// ReleaseLock uses the current value, so changing ClientID between SetLock and ReleaseLock
        /// releases locks on a different client from the one locked.
        /// </summary>
        public int ClientID
        {
            get
            {
                return intClientID;
            }

            set
            {
                intClientID = value;
            }
        }

        /// <summary>
        /// Filled by FetchData for display. The save methods do not write it.
        /// </summary>
        public string ClientCode
        {
            get
            {
                return strClientCode;
            }

            set
            {
                strClientCode = value;
            }
        }

        public string ClientName
        {
            get
            {
                return strClientName;
            }

            set
            {
                strClientName = value;
            }
        }

        public int JobID
        {
            get
            {
                return intJobID;
            }

            set
            {
                intJobID = value;
            }
        }

        public string JobCode
        {
            get
            {
                return strJobCode;
            }

            set
            {
                strJobCode = value;
            }
        }

        public string JobName
        {
            get
            {
                return strJobName;
            }

            set
            {
                strJobName = value;
            }
        }

        /// <summary>
        /// Must be set before InsertData or UpdateData, since each passes TotalAllocatedAmt to the
        /// balance update for this code.
        /// </summary>
        public int WIPDebitID
        {
            get
            {
                return intWIPDebitID;
            }

            set
            {
                intWIPDebitID = value;
            }
        }

        public int WIPCreditID
        {
            get
            {
                return intWIPCreditID;
            }

            set
            {
                intWIPCreditID = value;
            }
        }

        /// <summary>
        /// This total is written as NetAmount and GrossAmount and drives every balance change. Keep
        /// it equal to the sum of the allocation amounts.
        /// </summary>
        public double TotalAllocatedAmt
        {
            get
            {
                return dblTotAllocAmt;
            }

            set
            {
                dblTotAllocAmt = value;
            }
        }

        public int CostCentreID
        {
            get
            {
                return intCostCentreID;
            }

            set
            {
                intCostCentreID = value;
            }
        }

        public string Narration
        {
            get
            {
                return strNarration;
            }

            set
            {
                strNarration = value;
            }
        }

        /// <summary>
        /// Used both for the audit columns and as the lock owner, so set it before SetLock as well
        /// as before saving.
        /// </summary>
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
        /// This must be set before any call. Its ConnectionString is also used to open the separate
        /// period-lookup connections.
        /// </summary>
        public SqlConnection Connection
        {
            get
            {
                return sqlConn;
            }

            set
            {
                sqlConn = value;
            }
        }

        /// <summary>
        /// Holds the full exception text, including the stack trace, or a plain message.
        /// </summary>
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
