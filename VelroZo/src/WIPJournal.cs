/*
 * Keeps journal-type rows in the WIP table for one batch, along with the client, job and WIP
 * analysis balances that each row's net amount feeds. A caller fills the instance through its
 * properties and assigns a SqlConnection, then calls InsertData, UpdateData, UpdateHeaderInfo or
 * DeleteBatchData. Each of these opens, commits and closes its own transaction, unless
 * BeginTransaction was called first; then all of them share one command and transaction until
 * CommitTransaction or RollBackTransaction. Balance changes go through Functions helpers on that
 * same command, so they commit or roll back together with the row changes. FetchData loads one row
 * into the fields, FetchGridData returns a journal grid as a DataTable, and SetLock/ReleaseLock
 * guard a batch with a user lock keyed by batch ID.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace VelroZo
{
	/// <summary>
	/// One instance holds one journal line plus its batch header values. The same instance is
	/// reused across calls within a batch, so BatchID and the shared transaction state carry over
	/// from one call to the next.
	/// </summary>
	public class WIPJournal
	{
		/// <summary>
		/// Key of the WIP row. After InsertData it holds the identity of the new row, and FetchData
		/// and UpdateData use it to find the row.
		/// </summary>
		private Int32		intID;
		private Int32		intStaffID;
        private String      strStaffName;
        /// <summary>
        /// DateTime.MinValue (what Convert.ToDateTime(null) returns) marks "no post date"; the
        /// insert and update methods write that value as database NULL.
        /// </summary>
        private DateTime    dtPostDate;
        private String      strRefNo;
		/// <summary>
		/// Zero means no batch yet, and InsertData then allocates one. A non-zero value selects the
		/// batch for FetchGridData, header updates, DeleteBatchData and the user lock.
		/// </summary>
		private Int32		intBatchID;
		private String		strBatchNo;
		private DateTime	dtTranDate;
		/// <summary>
		/// Only InsertData writes this field to the database. UpdateData and UpdateHeaderInfo
		/// derive a period from TranDate in a local variable of the same name instead.
		/// </summary>
		private Int32		intPeriodNo;
		private String		strTranType;
		private String		strTranSubType;
		private Int32		intClientID;
        private String      strClientCode;
		private String		strClientName;
		private Int32		intJobID;
		private String		strJobCode;
		private String		strJobName;
		private Int32		intCostCentreID;
		private String		strCostCentreCode;
		private String		strCostCentreDesc;
		/// <summary>
		/// WIPAnalysis row whose balance moves with NetAmount in every insert, update and delete
		/// path. The credit-side ID is stored on the row but is not passed to the balance helpers.
		/// </summary>
		private Int32		intWIPDrID;
		private Int32		intWIPCrID;
		private Int32		intActivityID;
        /// <summary>
        /// Signed amount: a positive value shows as a debit and a negative one as a credit in
        /// FetchGridData. It is written to both NetAmount and GrossAmount.
        /// </summary>
        private Double      dblNetAmount;
        private String      strNarration;
        private Double      dblBatchTotal;
        private Double      dblBalance;
        /// <summary>
        /// The connection is supplied by the caller through Connection. The command and transaction
        /// are created by whichever method starts a transaction, and while boolInTran is true they
        /// persist across calls.
        /// </summary>
        private SqlConnection   sqlConn;
        private SqlCommand  sqlComm;
        private SqlTransaction  sqlTran;
        /// <summary>
        /// Set only by BeginTransaction and cleared by a successful commit or rollback. While true,
        /// the write methods neither open nor commit a transaction; they run on the shared command
        /// and leave completion to the caller.
        /// </summary>
        private Boolean     boolInTran;
		private Int32      intUserID;
		
		/// <summary>
		/// Last failure text, exposed through ErrorMsg; the methods report failure by returning
		/// false or null.
		/// </summary>
		private String		strErrMsg;

		public WIPJournal()
		{
			Initialize();
		}

		/// <summary>
		/// Puts every field into its empty state: zeros, empty strings and the MinValue date
		/// marker. The command and transaction fields are left at their defaults.
		/// </summary>
		private void Initialize()
		{
			intID				= 0;
			intStaffID			= 0;
            strStaffName        = "";			
            dtPostDate          = Convert.ToDateTime(null);
            strRefNo            = "";
			intBatchID			= 0;
			strBatchNo			= "";
			dtTranDate			= Convert.ToDateTime(null);
			intPeriodNo			= 0;
			strTranType			= "";
			strTranSubType		= "";
			intClientID			= 0;
			strClientName		= "";
            strClientCode       = "";
			intJobID			= 0;
			strJobCode			= "";
			strJobName			= "";
			intCostCentreID		= 0;
			strCostCentreCode	= "";
			strCostCentreDesc	= "";
			intWIPDrID			= 0;
			intWIPCrID			= 0;
			intActivityID		= 0;
			dblNetAmount		= 0;
            strNarration        = "";
            dblBatchTotal       = 0;
            dblBalance          = 0;
            // No connection exists until the caller assigns Connection. Any database method called
            // before that fails on its first use of sqlConn.
            sqlConn             = null;
            boolInTran          = false;
			intUserID			= 0;
            strErrMsg           = "";

		}
        /// <summary>
        /// Starts a transaction that the write methods share until CommitTransaction or
        /// RollBackTransaction. Returns false and sets ErrorMsg if opening fails.
        /// </summary>
        public bool BeginTransaction()
        {
            // Sets a Long Transaction for Addition, Updation or Deletion of Data
            try
            {
                // An open connection is closed first so that Open below does not throw and the
                // transaction starts on a freshly opened connection.
                if (sqlConn.State == ConnectionState.Open)
                {
                    sqlConn.Close();
                }

                sqlConn.Open();
                sqlTran = sqlConn.BeginTransaction();
                sqlComm = new SqlCommand();
                // this.Connection returns sqlConn, so the command is bound to the connection that
                // owns the transaction, which SqlClient requires.
                sqlComm.Connection = this.Connection;
                sqlComm.Transaction = sqlTran;
                // From here on, the write methods see boolInTran and skip opening their own
                // transaction.
                boolInTran = true;
                return true;
            }
            catch (Exception ex)
            {
                ErrorMsg = ex.ToString();
                return false;
            }
        }
		
        /// <summary>
        /// Requires a successful BeginTransaction. Otherwise sqlTran is null or already completed,
        /// the call throws, and false is returned. boolInTran is cleared only when the commit
        /// succeeds.
        /// </summary>
        public bool CommitTransaction()
        {
            // Commits the Long Transaction of Addition, Updation or Deletion of Data
            try
            {
                sqlTran.Commit();
                sqlComm.Dispose();
                this.Connection.Close();
                boolInTran = false;
                return true;
            }
            catch (Exception ex)
            {
                ErrorMsg = ex.ToString();
                return false;
            }
        }

        /// <summary>
        /// Undoes every row and balance change made on the shared command since BeginTransaction,
        /// then closes the connection. Like the commit, it leaves boolInTran set if it throws.
        /// </summary>
        public bool RollBackTransaction()
        {
            // UnDoes the Long Transaction of Addition, Updation or Deletion of Data
            try
            {
                sqlTran.Rollback();
                sqlComm.Dispose();
                this.Connection.Close();
                boolInTran = false;
                return true;
            }
            catch (Exception ex)
            {
                ErrorMsg = ex.ToString();
                return false;
            }
        }				
	
		/// <summary>
		/// Inserts one journal line, captures its new identity into ID, and then adds its amount to
		/// the client, job and WIP analysis balances, all on one command and transaction. On the
		/// first line of a new batch it also allocates the batch ID that later lines reuse.
		/// </summary>
		public bool InsertData()
		{
            string          strSQL;
            SqlDataReader   idr = null;
            // Saved so that a failed insert can put BatchID back to what the caller had, for
            // example 0, and the next attempt allocates a batch again.
            Int32           intOrigBatchID = intBatchID;
            Cursor.Current = Cursors.WaitCursor;
			try
			{
                // No shared transaction is active, so this call owns a local one and commits or
                // rolls it back itself.
                if (!boolInTran)
                {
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
                // A batch ID is allocated only when none is set, which is the first line of a
                // batch. Later calls on the same instance keep the allocated value, so all their
                // lines share it.
                if (intBatchID == 0)    intBatchID = Functions.GetMaxID(sqlComm, "LastWIPJournalBatchID");
                
                // The command may be the shared one from earlier calls, so leftover parameters are
                // removed before new ones with the same names are added.
                sqlComm.Parameters.Clear();

                strSQL = "INSERT INTO WIP (TranDate, PeriodNo, TranType, BatchID, BatchNo, StaffID, ";
                strSQL = strSQL + "PostDate, RefNo, CheckTotal, Narration, ClientID, JobID, CostCentreID, WIPDrID, ";
                strSQL = strSQL + "WIPCrID, ActivityID, NetAmount, GrossAmount, Balance, Passed, YearFlag, ";
                strSQL = strSQL + "CreatedBy, CreatedOn) ";
                strSQL = strSQL + "Values(@TranDate, @PeriodNo, @TranType, @BatchID, @BatchNo, @StaffID, ";
                strSQL = strSQL + "@PostDate, @RefNo, @CheckTotal, @Narration, @ClientID, @JobID, @CostCentreID, ";
                strSQL = strSQL + "@WIPDrID, @WIPCrID, @ActivityID, @NetAmount, @GrossAmount, ";
                strSQL = strSQL + "@Balance, @Passed, @YearFlag, @CreatedBy, @CreatedOn) ";
                // Running the identity select in the same batch as the INSERT lets the reader
                // below return the new row's ID.
                strSQL = strSQL + "SELECT @@IDENTITY AS ID";

                sqlComm.CommandText = strSQL;

                sqlComm.Parameters.Add(new SqlParameter("@TranDate", SqlDbType.DateTime));
                // The MinValue marker becomes NULL in the database rather than a real date.
                if (dtTranDate == Convert.ToDateTime(null))
                {
                    sqlComm.Parameters["@TranDate"].Value = System.DBNull.Value;
                }
                else
                {
                    sqlComm.Parameters["@TranDate"].Value = dtTranDate;
                }

                sqlComm.Parameters.Add(new SqlParameter("@PeriodNo", SqlDbType.Int));
                sqlComm.Parameters["@PeriodNo"].Value = intPeriodNo;
                sqlComm.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
                // The type is written as "Journal" whatever TranType holds, which is the value the
                // fetch, header-update and delete filters look for.
                sqlComm.Parameters["@TranType"].Value = "Journal";
                sqlComm.Parameters.Add(new SqlParameter("@BatchID", SqlDbType.Int));
                sqlComm.Parameters["@BatchID"].Value = intBatchID;
                sqlComm.Parameters.Add(new SqlParameter("@BatchNo", SqlDbType.VarChar));
                sqlComm.Parameters["@BatchNo"].Value = strBatchNo;
                sqlComm.Parameters.Add(new SqlParameter("@StaffID", SqlDbType.Int));
                sqlComm.Parameters["@StaffID"].Value = intStaffID;
                sqlComm.Parameters.Add(new SqlParameter("@PostDate", SqlDbType.DateTime));
                if (dtPostDate == Convert.ToDateTime(null))
                {
                    sqlComm.Parameters["@PostDate"].Value = System.DBNull.Value;
                }
                else
                {
                    sqlComm.Parameters["@PostDate"].Value = dtPostDate;
                }
                
                sqlComm.Parameters.Add(new SqlParameter("@RefNo", SqlDbType.VarChar));
                sqlComm.Parameters["@RefNo"].Value = strRefNo;
                sqlComm.Parameters.Add(new SqlParameter("@CheckTotal", SqlDbType.Float));
                // The check total is written as 0 here and in both update paths.
                sqlComm.Parameters["@CheckTotal"].Value = 0;
                sqlComm.Parameters.Add(new SqlParameter("@Narration", SqlDbType.VarChar));
                sqlComm.Parameters["@Narration"].Value = strNarration;
                sqlComm.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
                sqlComm.Parameters["@ClientID"].Value = intClientID;
                sqlComm.Parameters.Add(new SqlParameter("@JobID", SqlDbType.Int));
                sqlComm.Parameters["@JobID"].Value = intJobID;
                sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                sqlComm.Parameters["@CostCentreID"].Value = intCostCentreID;
                sqlComm.Parameters.Add(new SqlParameter("@WIPDrID", SqlDbType.Int));
                sqlComm.Parameters["@WIPDrID"].Value = intWIPDrID;
                sqlComm.Parameters.Add(new SqlParameter("@WIPCrID", SqlDbType.Int));
                sqlComm.Parameters["@WIPCrID"].Value = intWIPCrID;
                sqlComm.Parameters.Add(new SqlParameter("@ActivityID", SqlDbType.Int));
                sqlComm.Parameters["@ActivityID"].Value = intActivityID;
                sqlComm.Parameters.Add(new SqlParameter("@NetAmount", SqlDbType.Float));
                sqlComm.Parameters["@NetAmount"].Value = dblNetAmount;
                sqlComm.Parameters.Add(new SqlParameter("@GrossAmount", SqlDbType.Float));
                sqlComm.Parameters["@GrossAmount"].Value = dblNetAmount;
                sqlComm.Parameters.Add(new SqlParameter("@Balance", SqlDbType.Float));
                sqlComm.Parameters["@Balance"].Value = dblBalance;
                sqlComm.Parameters.Add(new SqlParameter("@Passed", SqlDbType.VarChar));
                // New rows are always marked passed and flagged "C". That is the flag
                // FetchGridData selects for "Current Year Transactions".
                sqlComm.Parameters["@Passed"].Value = "Yes";
                sqlComm.Parameters.Add(new SqlParameter("@YearFlag", SqlDbType.VarChar));
                sqlComm.Parameters["@YearFlag"].Value = "C";
                sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
                sqlComm.Parameters["@CreatedBy"].Value = UserID;
                sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
                // Today carries a midnight time, so only the creation date is kept.
                sqlComm.Parameters["@CreatedOn"].Value = System.DateTime.Today;

                idr = sqlComm.ExecuteReader();
                // If the reader returns no row, ID keeps its previous value.
                if (idr.Read())    ID = Convert.ToInt32(idr["ID"]);
                // The reader must be closed before the balance helpers run more commands on the
                // same connection.
                idr.Close();

                // Client and job balances take the signed amount as is.
                Functions.UpdateClientWIPBalance(sqlComm, intClientID, dblNetAmount);
                Functions.UpdateJobWIPBalance(sqlComm, intJobID, dblNetAmount);
                // The sign decides which argument slot of UpdateWIPAnalBalance receives the
                // magnitude. For example, 120 is passed as (id, 0, 120) and -45 as (id, 45, 0).
                // DeleteBatchData passes the negated forms of these to reverse them.
                if (dblNetAmount >= 0)
                {
                    Functions.UpdateWIPAnalBalance(sqlComm, intWIPDrID, 0, dblNetAmount);
                }
                else
                {
                    Functions.UpdateWIPAnalBalance(sqlComm, intWIPDrID, -1 * dblNetAmount, 0);
                }
                // Only a transaction this call opened is committed here. A shared one stays open
                // for the caller.
                if (!boolInTran)
                {
                    sqlTran.Commit();
                    sqlComm.Dispose();
                    this.Connection.Close();
                }
                Cursor.Current = Cursors.Default;
                return true;
			}
			catch (Exception ex)
			{
				strErrMsg = ex.ToString();
                // Restores the caller's batch ID so that an ID allocated inside the failed call is
                // not kept.
                intBatchID = intOrigBatchID;
                // Cleanup happens only for a local transaction. Inside a shared transaction the
                // caller must call RollBackTransaction to undo earlier work.
                if (!boolInTran)
                {
                    if (idr != null)    idr.Close();
                    // After a commit or rollback, SqlTransaction.Connection is null, so this check
                    // skips a transaction that is already finished.
                    if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                    if (sqlComm != null) sqlComm.Dispose();
                    this.Connection.Close();
                }
                Cursor.Current = Cursors.Default;
				return false;
			}
		}
		
		/// <summary>
		/// Edits one existing journal line. It first backs the stored row out of the client, job
		/// and WIP analysis balances, then rewrites the row, pushes the header values to every
		/// journal line in the batch, and finally applies the new amounts to the new client, job
		/// and WIP analysis targets.
		/// </summary>
		public bool UpdateData()
		{
            string          strSQL;
            // This local shadows the field, so the PeriodNo set by the caller is not used here.
            // The period comes from TranDate instead.
            Int32           intPeriodNo = 0;
            SqlDataReader   idr = null;
            Cursor.Current = Cursors.WaitCursor;
			try
			{
                // The period is looked up through Connection before this method opens its local
                // transaction.
                intPeriodNo = Functions.GetPeriodNo(this.Connection, dtTranDate);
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

                // Called with the row ID while the WIP row still holds its old values, before the
                // UPDATE below overwrites them.
                Functions.UpdateClientWIPBalance(sqlComm, intID, true);
                Functions.UpdateJobWIPBalance(sqlComm, intID, true);

                sqlComm.Parameters.Clear();

                // Backs a stored positive amount out of the debit of its WIP analysis row. For
                // example, a stored NetAmount of 100 on analysis row 7 lowers that row's Debit by
                // 100. Rows whose amount is zero or negative are not matched.
                strSQL = "UPDATE WIPANALYSIS SET WIPANALYSIS.Debit = WA.Debit - W.NetAmount ";
                strSQL = strSQL + "FROM WIPANALYSIS WA, WIP W WHERE W.WIPDrID = WA.ID AND W.ID = @ID ";
                strSQL = strSQL + "AND W.NetAmount > 0 ";

                sqlComm.CommandText = strSQL;

                sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                sqlComm.Parameters["@ID"].Value = intID;

                sqlComm.ExecuteNonQuery();

                sqlComm.Parameters.Clear();

                // Backs a stored negative amount out of the credit. Adding a stored -40 lowers the
                // Credit by 40, which undoes the (id, 40, 0) call that recorded it.
                strSQL = "UPDATE WIPANALYSIS SET WIPANALYSIS.Credit = WA.Credit + W.NetAmount ";
                strSQL = strSQL + "FROM WIPANALYSIS WA, WIP W WHERE W.WIPDrID = WA.ID AND W.ID = @ID ";
                strSQL = strSQL + "AND W.NetAmount < 0 ";

                sqlComm.CommandText = strSQL;

                sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                sqlComm.Parameters["@ID"].Value = intID;

                sqlComm.ExecuteNonQuery();
                
                sqlComm.Parameters.Clear();

                strSQL = "";
                // Rewrites the line's own columns. TranType, BatchID, YearFlag and the creation
                // columns are left as stored.
                strSQL = strSQL + "UPDATE WIP SET TranDate = @TranDate, PeriodNo = @PeriodNo, ";
                strSQL = strSQL + "BatchNo = @BatchNo, StaffID = @StaffID, ";
                strSQL = strSQL + "PostDate = @PostDate, RefNo = @RefNo, CheckTotal = @CheckTotal,";
                strSQL = strSQL + "Narration = @Narration, ClientID = @ClientID, JobID = @JobID, ";
                strSQL = strSQL + "CostCentreID = @CostCentreID, WIPDrID = @WIPDrID, WIPCrID = @WIPCrID, ";
                strSQL = strSQL + "ActivityID = @ActivityID, NetAmount = @NetAmount, GrossAmount = @GrossAmount, ";
                strSQL = strSQL + "Balance = @Balance, Passed = @Passed, ";
                strSQL = strSQL + "LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn ";
                strSQL = strSQL + "WHERE ID = @ID ";

                sqlComm.CommandText = strSQL;

                sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                sqlComm.Parameters["@ID"].Value = intID;
                
                sqlComm.Parameters.Add(new SqlParameter("@TranDate", SqlDbType.DateTime));
                if (dtTranDate == Convert.ToDateTime(null))
                {
                    sqlComm.Parameters["@TranDate"].Value = System.DBNull.Value;
                }
                else
                {
                    sqlComm.Parameters["@TranDate"].Value = dtTranDate;
                }

                sqlComm.Parameters.Add(new SqlParameter("@PeriodNo", SqlDbType.Int));
                sqlComm.Parameters["@PeriodNo"].Value = intPeriodNo;
                sqlComm.Parameters.Add(new SqlParameter("@BatchNo", SqlDbType.VarChar));
                sqlComm.Parameters["@BatchNo"].Value = strBatchNo;
                sqlComm.Parameters.Add(new SqlParameter("@StaffID", SqlDbType.Int));
                sqlComm.Parameters["@StaffID"].Value = intStaffID;
                sqlComm.Parameters.Add(new SqlParameter("@PostDate", SqlDbType.DateTime));
                if (dtPostDate == Convert.ToDateTime(null))
                {
                    sqlComm.Parameters["@PostDate"].Value = System.DBNull.Value;
                }
                else
                {
                    sqlComm.Parameters["@PostDate"].Value = dtPostDate;
                }
                
                sqlComm.Parameters.Add(new SqlParameter("@RefNo", SqlDbType.VarChar));
                sqlComm.Parameters["@RefNo"].Value = strRefNo;
                sqlComm.Parameters.Add(new SqlParameter("@CheckTotal", SqlDbType.Float));
                sqlComm.Parameters["@CheckTotal"].Value = 0;
                sqlComm.Parameters.Add(new SqlParameter("@Narration", SqlDbType.VarChar));
                sqlComm.Parameters["@Narration"].Value = strNarration;
                sqlComm.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
                sqlComm.Parameters["@ClientID"].Value = intClientID;
                sqlComm.Parameters.Add(new SqlParameter("@JobID", SqlDbType.Int));
                sqlComm.Parameters["@JobID"].Value = intJobID;
                sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                sqlComm.Parameters["@CostCentreID"].Value = intCostCentreID;
                sqlComm.Parameters.Add(new SqlParameter("@WIPDrID", SqlDbType.Int));
                sqlComm.Parameters["@WIPDrID"].Value = intWIPDrID;
                sqlComm.Parameters.Add(new SqlParameter("@WIPCrID", SqlDbType.Int));
                sqlComm.Parameters["@WIPCrID"].Value = intWIPCrID;
                sqlComm.Parameters.Add(new SqlParameter("@ActivityID", SqlDbType.Int));
                sqlComm.Parameters["@ActivityID"].Value = intActivityID;
                sqlComm.Parameters.Add(new SqlParameter("@NetAmount", SqlDbType.Float));
                sqlComm.Parameters["@NetAmount"].Value = dblNetAmount;
                sqlComm.Parameters.Add(new SqlParameter("@GrossAmount", SqlDbType.Float));
                sqlComm.Parameters["@GrossAmount"].Value = dblNetAmount;
                sqlComm.Parameters.Add(new SqlParameter("@Balance", SqlDbType.Float));
                sqlComm.Parameters["@Balance"].Value = dblBalance;
                sqlComm.Parameters.Add(new SqlParameter("@Passed", SqlDbType.VarChar));
                sqlComm.Parameters["@Passed"].Value = "Yes";
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
                sqlComm.Parameters["@LastChangedBy"].Value = UserID;
                sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));
                sqlComm.Parameters["@LastChangedOn"].Value = System.DateTime.Today;

                sqlComm.ExecuteNonQuery();

                sqlComm.Parameters.Clear();
                
                // Copies the header values to every journal line of the batch, including this one,
                // so that all lines of a batch share the same date, period, post date and
                // reference.
                strSQL = "UPDATE WIP SET TranDate = @TranDate, PeriodNo = @PeriodNo, ";
                strSQL = strSQL + "PostDate = @PostDate, RefNo = @RefNo, CheckTotal = @CheckTotal ";
                strSQL = strSQL + "WHERE BatchID = @BatchID AND TranType = 'Journal'";

                sqlComm.CommandText = strSQL;

                sqlComm.Parameters.Add(new SqlParameter("@BatchID", SqlDbType.Int));
                sqlComm.Parameters["@BatchID"].Value = intBatchID;
                sqlComm.Parameters.Add(new SqlParameter("@TranDate", SqlDbType.DateTime));
                if (dtTranDate == Convert.ToDateTime(null))
                {
                    sqlComm.Parameters["@TranDate"].Value = System.DBNull.Value;
                }
                else
                {
                    sqlComm.Parameters["@TranDate"].Value = dtTranDate;
                }

				sqlComm.Parameters.Add(new SqlParameter("@PeriodNo", SqlDbType.Int));
				sqlComm.Parameters["@PeriodNo"].Value = intPeriodNo;
                sqlComm.Parameters.Add(new SqlParameter("@PostDate", SqlDbType.DateTime));
                if (dtPostDate == Convert.ToDateTime(null))
                {
                    sqlComm.Parameters["@PostDate"].Value = System.DBNull.Value;
                }
                else
                {
                    sqlComm.Parameters["@PostDate"].Value = dtPostDate;
                }
                
                sqlComm.Parameters.Add(new SqlParameter("@RefNo", SqlDbType.VarChar));
                sqlComm.Parameters["@RefNo"].Value = strRefNo;
                sqlComm.Parameters.Add(new SqlParameter("@CheckTotal", SqlDbType.Float));
                sqlComm.Parameters["@CheckTotal"].Value = 0;
                
                sqlComm.ExecuteNonQuery();

                // The new amounts are applied only after both backing-out steps and the row
                // rewrite. This lets a line that moved to another client, job or analysis row
                // update both the old and the new target.
                Functions.UpdateClientWIPBalance(sqlComm, intClientID, dblNetAmount);
                Functions.UpdateJobWIPBalance(sqlComm, intJobID, dblNetAmount);
                if (dblNetAmount >= 0)
                {
                    Functions.UpdateWIPAnalBalance(sqlComm, intWIPDrID, 0, dblNetAmount);
                }
                else
                {
                    Functions.UpdateWIPAnalBalance(sqlComm, intWIPDrID, -1 * dblNetAmount, 0);
                }
                if (!boolInTran)
                {
                    sqlTran.Commit();
                    sqlComm.Dispose();
                    this.Connection.Close();
                }
                Cursor.Current = Cursors.Default;
                return true;
			}
			catch (Exception ex)
			{
				// The local transaction is rolled back, so neither the backed-out balances nor the
				// row changes persist.
				strErrMsg = ex.ToString();
                if (!boolInTran)
                {
                    if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                    if (idr != null)    idr.Close();
                    if (sqlComm != null) sqlComm.Dispose();
                    this.Connection.Close();
                }
                Cursor.Current = Cursors.Default;
				return false;
			}
		}

        /// <summary>
        /// Updates only the batch-wide header columns on every journal line of BatchID. No balances
        /// are touched, because amounts and targets do not change.
        /// </summary>
        public bool UpdateHeaderInfo()
        {
            string strSQL;
            Int32 intPeriodNo = 0;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // As in UpdateData, the period comes from TranDate, not from the PeriodNo
                // property.
                intPeriodNo = Functions.GetPeriodNo(this.Connection, dtTranDate);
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

                sqlComm.Parameters.Clear();

                strSQL = "UPDATE WIP SET ";
                strSQL = strSQL + "TranDate = @TranDate, PeriodNo = @PeriodNo, PostDate = @PostDate, ";
                strSQL = strSQL + "RefNo = @RefNo, CheckTotal = @CheckTotal ";
                strSQL = strSQL + "WHERE BatchID = @BatchID  AND TranType = 'Journal'";

                sqlComm.CommandText = strSQL;

                sqlComm.Parameters.Add(new SqlParameter("@BatchID", SqlDbType.Int));
                sqlComm.Parameters["@BatchID"].Value = intBatchID;
                sqlComm.Parameters.Add(new SqlParameter("@TranDate", SqlDbType.DateTime));
                if (dtTranDate == Convert.ToDateTime(null))
                {
                    sqlComm.Parameters["@TranDate"].Value = System.DBNull.Value;
                }
                else
                {
                    sqlComm.Parameters["@TranDate"].Value = dtTranDate;
                }

                sqlComm.Parameters.Add(new SqlParameter("@PeriodNo", SqlDbType.Int));
                sqlComm.Parameters["@PeriodNo"].Value = intPeriodNo;
                sqlComm.Parameters.Add(new SqlParameter("@PostDate", SqlDbType.DateTime));
                if (dtPostDate == Convert.ToDateTime(null))
                {
                    sqlComm.Parameters["@PostDate"].Value = System.DBNull.Value;
                }
                else
                {
                    sqlComm.Parameters["@PostDate"].Value = dtPostDate;
                }

                sqlComm.Parameters.Add(new SqlParameter("@RefNo", SqlDbType.VarChar));
                sqlComm.Parameters["@RefNo"].Value = strRefNo;
                sqlComm.Parameters.Add(new SqlParameter("@CheckTotal", SqlDbType.Float));
                sqlComm.Parameters["@CheckTotal"].Value = 0;

                sqlComm.ExecuteNonQuery();
              
                if (!boolInTran)
                {
                    sqlTran.Commit();
                    sqlComm.Dispose();
                    this.Connection.Close();
                }
                Cursor.Current = Cursors.Default;
                return true;
            }
            catch (Exception ex)
            {
                strErrMsg = ex.ToString();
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
		/// Builds a grid of journal lines with their code and name lookups, splitting the signed
		/// amount into debit and credit columns. It returns null on a SqlException.
		/// </summary>
		public DataTable FetchGridData(String DateFormat, String TransactionYear)
		{
			string			strSQL;
			Double			dblDebit;
			Double			dblCredit;
			SqlDataReader	myData			= null;
			DataTable		dtblResult		= null;
            Cursor.Current = Cursors.WaitCursor;

			strSQL = "SELECT W.ID, W.TranDate, W.TranType, W.TranSubType, W.BatchID, W.BatchNo, ";
			strSQL = strSQL + "W.StaffID, W.PostDate, W.RefNo, W.CheckTotal, W.Narration, W.ClientID, W.JobID, ";
			strSQL = strSQL + "W.WIPDrID, W.WIPCrID, W.ActivityID, W.NetAmount, W.Balance, W.AllocAmount, ";
			strSQL = strSQL + "NC.Name ClientName, C.Code ClientCode, C.ClientType, J.Name JobName, J.Code JobCode, ";
			strSQL = strSQL + "W.CostCentreID, CC.Code CostCentreCode, CC.Description CostCentreDesc, ";
			strSQL = strSQL + "S.Code StaffCode, S.Name StaffName, WD.Code WIPDrCode, WD.Description WIPDrDesc, ";
			strSQL = strSQL + "WC.Code WIPCrCode, A.Description ActivityDesc, A.Code ActivityCode, W.Passed, ";
			strSQL = strSQL + "SC.Name CreaterName, W.YearFlag ";
			strSQL = strSQL + "FROM WIP W ";
			strSQL = strSQL + "LEFT OUTER JOIN Client C ON W.ClientID = C.ID ";
			strSQL = strSQL + "LEFT OUTER JOIN Job J ON W.JobID = J.ID ";
			strSQL = strSQL + "LEFT OUTER JOIN CostCentre CC ON W.CostCentreID = CC.ID ";
			strSQL = strSQL + "LEFT OUTER JOIN Staff S ON W.StaffID = S.ID ";
			strSQL = strSQL + "LEFT OUTER JOIN WIPAnalysis WD ON W.WIPDrID = WD.ID ";
			strSQL = strSQL + "LEFT OUTER JOIN WIPAnalysis WC ON W.WIPCrID = WC.ID ";
			strSQL = strSQL + "LEFT OUTER JOIN Activity A ON W.ActivityID = A.ID ";
			strSQL = strSQL + "LEFT OUTER JOIN Name NC ON C.NameID = NC.ID ";
			strSQL = strSQL + "LEFT OUTER JOIN Staff SC ON W.CreatedBy = SC.ID ";
			strSQL = strSQL + "WHERE W.TranType = 'Journal' ";
			// A set BatchID limits the grid to that batch and ignores TransactionYear.
			if (intBatchID > 0)		strSQL = strSQL + "AND BatchID = @BatchID ";
			else
			{
				// Without a batch, the exact strings "Current Year Transactions" and "Previous
				// Year Transactions" select flag 'C' or 'L'. Any other value adds no year filter,
				// so journals of every year are returned.
				if (TransactionYear == "Current Year Transactions")
					strSQL = strSQL + "AND W.YearFlag = 'C' ";
				else if (TransactionYear == "Previous Year Transactions")
					strSQL = strSQL + "AND W.YearFlag = 'L' ";
			}

			try
			{
				// A new command with no transaction is assigned to the shared sqlComm field,
				// replacing any command that a transaction method created.
				sqlComm				= new SqlCommand();
				dtblResult			= new DataTable();
				sqlComm.Connection	= Connection;
				sqlComm.CommandText	= strSQL;

				if (intBatchID > 0)
				{
					sqlComm.Parameters.Add(new SqlParameter("@BatchID", SqlDbType.Int));
					sqlComm.Parameters["@BatchID"].Value = BatchID;
				}

				// The connection is opened only if it is closed. Both exit paths below close it.
				if(Connection.State == ConnectionState.Closed)	Connection.Open();

				myData = sqlComm.ExecuteReader();
            
				// The columns are positional: their order must match the object array passed to
				// Rows.Add below.
				dtblResult.Columns.Add("ID", System.Type.GetType("System.Int32"));
				dtblResult.Columns.Add("BatchID", System.Type.GetType("System.Int32"));
				dtblResult.Columns.Add("TranDate", System.Type.GetType("System.DateTime"));
				dtblResult.Columns.Add("ClientCode", System.Type.GetType("System.String"));
				dtblResult.Columns.Add("ClientName", System.Type.GetType("System.String"));
				dtblResult.Columns.Add("JobCode", System.Type.GetType("System.String"));
				dtblResult.Columns.Add("JobName", System.Type.GetType("System.String"));
				dtblResult.Columns.Add("WIPCode", System.Type.GetType("System.String"));
				dtblResult.Columns.Add("WIPDesc", System.Type.GetType("System.String"));
				dtblResult.Columns.Add("ActivityCode", System.Type.GetType("System.String"));
				dtblResult.Columns.Add("ActivityDesc", System.Type.GetType("System.String"));
				dtblResult.Columns.Add("DebitAmount", System.Type.GetType("System.Double"));
				dtblResult.Columns.Add("CreditAmount", System.Type.GetType("System.Double"));
				dtblResult.Columns.Add("AllocAmount", System.Type.GetType("System.Double"));
				dtblResult.Columns.Add("Narration", System.Type.GetType("System.String"));
				dtblResult.Columns.Add("CreatedBy", System.Type.GetType("System.String"));
				dtblResult.Columns.Add("PostDate", System.Type.GetType("System.DateTime"));
				dtblResult.Columns.Add("RefNo", System.Type.GetType("System.String"));
				dtblResult.Columns.Add("CheckTotal", System.Type.GetType("System.Double"));
				dtblResult.Columns.Add("CostCentreID", System.Type.GetType("System.Int32"));
				dtblResult.Columns.Add("CostCentreCode", System.Type.GetType("System.String"));
				dtblResult.Columns.Add("CostCentreDesc", System.Type.GetType("System.String"));
				dtblResult.Columns.Add("StaffID", System.Type.GetType("System.Int32"));
				dtblResult.Columns.Add("StaffCode", System.Type.GetType("System.String"));
				dtblResult.Columns.Add("StaffName", System.Type.GetType("System.String"));
				dtblResult.Columns.Add("ClientID", System.Type.GetType("System.Int32"));
				dtblResult.Columns.Add("JobID", System.Type.GetType("System.Int32"));
				dtblResult.Columns.Add("WIPID", System.Type.GetType("System.Int32"));
				dtblResult.Columns.Add("ActivityID", System.Type.GetType("System.Int32"));
				dtblResult.Columns.Add("YearFlag", System.Type.GetType("System.String"));
				dtblResult.Columns.Add("IsProspect", System.Type.GetType("System.String"));

				while (myData.Read())
				{
					dblDebit	= 0;
					dblCredit	= 0;
					// For example, -250 gives Debit 0 and Credit 250, while 300 gives Debit 300
					// and Credit 0. An amount of zero lands in Debit as 0.
					if (Convert.ToDouble(myData["NetAmount"]) < 0)		dblCredit = -1 * Convert.ToDouble(myData["NetAmount"]);
					else												dblDebit  = Convert.ToDouble(myData["NetAmount"]);

					// "Yes" only when the joined client's ClientType, trimmed, equals "Prospect".
					// A missing client yields "No".
					string IsProspect = "No";
                        if (myData["CLIENTTYPE"].ToString().Trim() == "Prospect")
                            IsProspect = "Yes";
					// TranDate is formatted with DateFormat and parsed back with the current
					// culture, which drops any time part that DateFormat does not show. The WIP
					// code, description and ID columns come from the debit-side analysis row.
					// PostDate keeps DBNull when it is null.
					dtblResult.Rows.Add(new object[] { 
												Convert.ToInt32(myData["ID"]),
												Convert.ToInt32(myData["BatchID"]),
												DateTime.ParseExact(Convert.ToDateTime(myData["TranDate"]).ToString(DateFormat), DateFormat, null),
												Convert.ToString(myData["ClientCode"]),
												Convert.ToString(myData["ClientName"]),
												Convert.ToString(myData["JobCode"]),
												Convert.ToString(myData["JobName"]),
												Convert.ToString(myData["WIPDrCode"]),
												Convert.ToString(myData["WIPDrDesc"]),
												Convert.ToString(myData["ActivityCode"]),
												Convert.ToString(myData["ActivityDesc"]),
												dblDebit,
												dblCredit,
												Convert.ToDouble(myData["AllocAmount"]),
												Convert.ToString(myData["Narration"]), 
												Convert.ToString(myData["CreaterName"]),
												myData["PostDate"] == DBNull.Value ? DBNull.Value : Convert.ToDateTime(myData["PostDate"]),
												Convert.ToString(myData["RefNo"]),
												Convert.ToDouble(myData["CheckTotal"]),
												Convert.ToInt32(myData["CostCentreID"]),
												Convert.ToString(myData["CostCentreCode"]),
												Convert.ToString(myData["CostCentreDesc"]),
												Convert.ToInt32(myData["StaffID"]),
												Convert.ToString(myData["StaffCode"]),
												Convert.ToString(myData["StaffName"]),
												Convert.ToInt32(myData["ClientID"]),
												Convert.ToInt32(myData["JobID"]),
												Convert.ToInt32(myData["WIPDrID"]),
												Convert.ToInt32(myData["ActivityID"]),
												Convert.ToString(myData["YearFlag"]),
												IsProspect });
			}
				myData.Close();
				sqlComm.Dispose();
				Connection.Close();
                Cursor.Current = Cursors.Default;
				return dtblResult;
			}

			catch (SqlException ex)
			{
				// Only SqlException is caught here; other exceptions reach the caller.
				ErrorMsg = ex.ToString();
				if (myData != null)	myData.Close();
				sqlComm.Dispose();
				Connection.Close();
                Cursor.Current = Cursors.Default;
				return null;
			}
			finally
			{
			}
		}

		/// <summary>
		/// Loads the row whose ID equals ID into the fields. Returns false with ErrorMsg set when
		/// no row matches or a SqlException occurs.
		/// </summary>
		public bool FetchData()
		{
			string strSQL;
			SqlDataReader myData;
            Cursor.Current = Cursors.WaitCursor;

			try
			{
				// Like FetchGridData, this replaces the shared command with one that has no
				// transaction.
				sqlComm = new SqlCommand();
				sqlComm.Connection = this.Connection;

				strSQL = "SELECT W.ID, W.TranDate, W.TranType, W.TranSubType, W.BatchID, W.BatchNo, ";
				strSQL = strSQL + "W.StaffID, W.PostDate, W.RefNo, W.CheckTotal, W.Narration, W.ClientID, W.JobID, ";
				strSQL = strSQL + "W.WIPDrID, W.WIPCrID, W.ActivityID, W.NetAmount, W.Balance, W.Passed, ";
                strSQL = strSQL + "NC.Name As ClientName, C.Code As ClientCode, J.Name As JobName,  ";
				strSQL = strSQL + "J.Code As JobCode, W.CostCentreID, CC.Code CostCentreCode,   ";
                strSQL = strSQL + "CC.Description CostCentreDesc ";
				strSQL = strSQL + "FROM WIP W ";
                strSQL = strSQL + "LEFT OUTER JOIN Client C ON W.ClientID = C.ID ";
                strSQL = strSQL + "LEFT OUTER JOIN Job J ON W.JobID = J.ID ";
                strSQL = strSQL + "LEFT OUTER JOIN CostCentre CC ON W.CostCentreID = CC.ID ";
                strSQL = strSQL + "LEFT OUTER JOIN Name NC ON C.NameID = NC.ID ";
				strSQL = strSQL + "WHERE W.ID = @ID";

				sqlComm.CommandText = strSQL;

				sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
				sqlComm.Parameters["@ID"].Value = intID;
				if(this.Connection.State == ConnectionState.Closed)	this.Connection.Open();

				myData = sqlComm.ExecuteReader();

				// ID is the key, so at most one row is read.
				if (myData.Read())
				{
					intID					= Convert.ToInt32(myData["ID"]);
					dtTranDate				= Convert.ToDateTime(myData["TranDate"]);
					strTranType				= Convert.ToString(myData["TranType"]);
                    strTranSubType          = Convert.ToString(myData["TranSubType"]);
					intBatchID				= Convert.ToInt32(myData["BatchID"]);
					strBatchNo				= Convert.ToString(myData["BatchNo"]);
					intStaffID				= Convert.ToInt32(myData["StaffID"]);
					// A NULL post date becomes the MinValue marker, so a later update writes NULL
					// back instead of a real date.
					dtPostDate				= myData["PostDate"] == DBNull.Value ? Convert.ToDateTime(null) : Convert.ToDateTime(myData["PostDate"]);
					strRefNo				= Convert.ToString(myData["RefNo"]);
					strNarration			= Convert.ToString(myData["Narration"]);
					intClientID				= Convert.ToInt32(myData["ClientID"]);
                    strClientCode           = Convert.ToString(myData["ClientCode"]);
					intJobID				= Convert.ToInt32(myData["JobID"]);
					strJobCode				= Convert.ToString(myData["JobCode"]);
					intCostCentreID			= Convert.ToInt32(myData["CostCentreID"]);
					strCostCentreCode		= Convert.ToString(myData["CostCentreCode"]);
					intWIPCrID				= Convert.ToInt32(myData["WIPCrID"]);
					intWIPDrID				= Convert.ToInt32(myData["WIPDrID"]);
					intActivityID			= Convert.ToInt32(myData["ActivityID"]);
					dblNetAmount			= Convert.ToDouble(myData["NetAmount"]);
					dblBalance				= Convert.ToDouble(myData["Balance"]);
			
					myData.Close();
					sqlComm.Dispose();
					this.Connection.Close();
                    Cursor.Current = Cursors.Default;
					return true;
				}
				else
				{
					myData.Close();
					sqlComm.Dispose();
					this.Connection.Close();
					// A missing row is reported through ErrorMsg rather than by an exception.
					ErrorMsg = "No Record Found";
                    Cursor.Current = Cursors.Default;
					return false;
				}
			}
			catch (SqlException se)
			{
				ErrorMsg = se.ToString();
				sqlComm.Dispose();
				this.Connection.Close();
                Cursor.Current = Cursors.Default;
				return false;
			}
			finally
			{
			}
		}

        /// <summary>
        /// Deletes the unallocated journal lines of BatchID after backing their amounts out of the
        /// client, job and WIP analysis balances. Lines with a non-zero AllocAmount, and their
        /// balance effects, are kept. It catches only SqlException.
        /// </summary>
        public bool DeleteBatchData()
        {
            Cursor.Current = Cursors.WaitCursor;
			try
			{
                // As in the other write methods, a local transaction is opened only when no shared
                // one is active.
                if (!boolInTran)
                {
				    sqlComm				 = new SqlCommand();

				    if (this.Connection.State == ConnectionState.Open)	this.Connection.Close();

				    this.Connection.Open();
                    sqlTran = sqlConn.BeginTransaction();
			        sqlComm.Connection  = this.Connection;
                    sqlComm.Transaction = sqlTran;
                }

				string			strSQL;
				SqlDataReader	myData			= null;
				DataTable		dtblResult		= null;

				// Sums per client so that each client balance is adjusted once. For example,
				// client lines of 100 and -30 give 70, which is applied as -70.
				strSQL = "Select Sum(NetAmount) NetAmount, ClientID  ";
				strSQL = strSQL + "FROM WIP WHERE BatchID = @BatchID ";
				strSQL = strSQL + "AND TranType = 'JOURNAL' AND AllocAmount = 0 ";
				strSQL = strSQL + "Group By ClientID ";
				sqlComm.CommandText = strSQL;
				sqlComm.Parameters.Clear();
				sqlComm.Parameters.Add(new SqlParameter("@BatchID", SqlDbType.Int));
				sqlComm.Parameters["@BatchID"].Value = intBatchID;
				myData = sqlComm.ExecuteReader();

				dtblResult = new DataTable();
				dtblResult.Columns.Add("ClientID", System.Type.GetType("System.Int32"));
				dtblResult.Columns.Add("NetAmount", System.Type.GetType("System.Decimal"));

				while (myData.Read())
				{
					dtblResult.Rows.Add(new object[] { Convert.ToInt32(myData["ClientID"]), 
                                            Convert.ToDouble(myData["NetAmount"]) });
				}
				// Each reader is closed before the next command runs on the connection, since
				// SqlClient allows one open reader per connection unless multiple active result
				// sets are enabled.
				myData.Close();

				// An empty batch skips the loop; the delete below then removes nothing.
				if (dtblResult.Rows.Count > 0)
				{
					for (int i = 0; i < dtblResult.Rows.Count; i++)
					{
						Functions.UpdateClientWIPBalance(sqlComm, Convert.ToInt32(dtblResult.Rows[i]["ClientID"]), -1 * Convert.ToDouble(dtblResult.Rows[i]["NetAmount"]));
					}
				}
								
				dtblResult.Dispose();

				// The same grouping, per job.
				strSQL = "Select Sum(NetAmount) NetAmount, JobID  ";
				strSQL = strSQL + "FROM WIP WHERE BatchID = @BatchID ";
				strSQL = strSQL + "AND TranType = 'JOURNAL' AND AllocAmount = 0 ";
				strSQL = strSQL + "Group By JobID ";
				sqlComm.CommandText = strSQL;
				sqlComm.Parameters.Clear();
				sqlComm.Parameters.Add(new SqlParameter("@BatchID", SqlDbType.Int));
				sqlComm.Parameters["@BatchID"].Value = intBatchID;
				myData = sqlComm.ExecuteReader();

				dtblResult = new DataTable();
				dtblResult.Columns.Add("JobID", System.Type.GetType("System.Int32"));
				dtblResult.Columns.Add("NetAmount", System.Type.GetType("System.Decimal"));

				while (myData.Read())
				{
					dtblResult.Rows.Add(new object[] { Convert.ToInt32(myData["JobID"]), 
                                            Convert.ToDouble(myData["NetAmount"]) });
				}
				myData.Close();

				if (dtblResult.Rows.Count > 0)
				{
					for (int i = 0; i < dtblResult.Rows.Count; i++)
					{
						Functions.UpdateJobWIPBalance(sqlComm, Convert.ToInt32(dtblResult.Rows[i]["JobID"]), -1 * Convert.ToDouble(dtblResult.Rows[i]["NetAmount"]));
					}
				}
								
				dtblResult.Dispose();

				// Analysis rows are read one line at a time because the debit or credit side
				// depends on each line's own sign.
				strSQL = "Select NetAmount, WIPDrID, WIPCrID ";
				strSQL = strSQL + "FROM WIP WHERE BatchID = @BatchID ";
				strSQL = strSQL + "AND TranType = 'JOURNAL' AND AllocAmount = 0 ";
				sqlComm.CommandText = strSQL;
				sqlComm.Parameters.Clear();
				sqlComm.Parameters.Add(new SqlParameter("@BatchID", SqlDbType.Int));
				sqlComm.Parameters["@BatchID"].Value = intBatchID;											
				myData = sqlComm.ExecuteReader();

				dtblResult = new DataTable();
				dtblResult.Columns.Add("WIPDrID", System.Type.GetType("System.Int32"));
				dtblResult.Columns.Add("NetAmount", System.Type.GetType("System.Decimal"));

				while (myData.Read())
				{
					dtblResult.Rows.Add(new object[] { Convert.ToInt32(myData["WIPDrID"]), 
                                            Convert.ToDouble(myData["NetAmount"]) });
				}
				myData.Close();
				
				if (dtblResult.Rows.Count > 0)
				{
					for (int i = 0; i < dtblResult.Rows.Count; i++)
					{
						// These calls mirror InsertData with the sign flipped. A line of 100 is
						// reversed with (id, 0, -100) and a line of -30 with (id, -30, 0), undoing
						// (id, 30, 0).
						if (Convert.ToDouble(dtblResult.Rows[i]["NetAmount"]) >= 0)
							Functions.UpdateWIPAnalBalance(sqlComm, Convert.ToInt32(dtblResult.Rows[i]["WIPDrID"]), 0, -1 * Convert.ToDouble(dtblResult.Rows[i]["NetAmount"]));
						else if (Convert.ToDouble(dtblResult.Rows[i]["NetAmount"]) < 0)
							Functions.UpdateWIPAnalBalance(sqlComm, Convert.ToInt32(dtblResult.Rows[i]["WIPDrID"]), Convert.ToDouble(dtblResult.Rows[i]["NetAmount"]), 0);
					}
				}
				
				dtblResult.Dispose();
              
				// Runs after all three reads, since they need the rows. It uses the same filter,
				// so exactly the lines that were backed out are removed.
				strSQL = "DELETE FROM WIP WHERE BatchID = @BatchID AND TranType = 'JOURNAL' ";
				strSQL = strSQL + "AND ALLOCAMOUNT = 0";
				sqlComm.CommandText = strSQL;
				sqlComm.Parameters.Clear();
				sqlComm.Parameters.Add(new SqlParameter("@BatchID", SqlDbType.Int));
				sqlComm.Parameters["@BatchID"].Value = intBatchID;
				sqlComm.ExecuteNonQuery();
				
				sqlComm.Parameters.Clear();
                if (!boolInTran)
                {
				    sqlTran.Commit();
				    sqlComm.Dispose();
				    this.Connection.Close();
                }
                Cursor.Current = Cursors.Default;
				return true;
			}
			catch (SqlException ex)
			{
				ErrorMsg = ex.ToString();
                if (!boolInTran)
                {
				    if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
				    sqlComm.Dispose();
				    this.Connection.Close();
                }
                Cursor.Current = Cursors.Default;
				return false;
			}
        }

		/// <summary>
		/// Takes the "WJ" user lock keyed by batch ID, then refuses the lock if the batch is locked
		/// for allocation. Returns true only when the lock is held and the batch is not locked for
		/// allocation.
		/// </summary>
		public bool SetLock()
		{
			bool		blnError;
            try
            {
                UserLock    userlock    = new UserLock();
                userlock.Connection = this.Connection;
                userlock.UserID     = UserID;
                userlock.LockCode   = "WJ";
                userlock.LockUNO    = intBatchID;

                // Despite the variable name, true from Insertlock means the lock was taken. False
                // means it failed, and the lock's message gets "this WIP Journal" appended.
                blnError = userlock.Insertlock();

                if (!blnError)
                {
                    ErrorMsg = userlock.ErrorMsg + "this WIP Journal";
                    return blnError;
                }

                // Here true means the batch is locked for allocation.
                blnError = userlock.IsWIPBatchLockedForAlloc("Journal", intBatchID);

                // The lock taken above is released so that a refused batch is not left locked by
                // this user.
                if (blnError)
                {
                    userlock.LockCode   = "WJ";
                    userlock.LockUNO    = intBatchID;
                    userlock.Releaselock();
                    ErrorMsg = userlock.ErrorMsg;
                }
                return !blnError;

			}
			catch (Exception ex)
			{
				ErrorMsg = ex.ToString();
				return false;
			}
		}

		/// <summary>
		/// Releases the same "WJ" lock keyed by the current BatchID. BatchID must therefore still
		/// hold the value it had when SetLock ran.
		/// </summary>
		public bool ReleaseLock()
		{
            try
            {
                UserLock    userlock    = new UserLock();
                userlock.Connection = this.Connection;
                userlock.UserID     = UserID;
                userlock.LockCode   = "WJ";
                userlock.LockUNO    = intBatchID;

                return userlock.Releaselock();
            }
            catch (Exception ex)
            {
                ErrorMsg = ex.ToString();
                return false;
            }
		}

		//PROPERITIES
		public Int32 ID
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

		/// <summary>
		/// Maps to the StaffID column, which is written on insert and update and loaded by
		/// FetchData.
		/// </summary>
		public Int32 PostedByID
		{
			get
			{
				return intStaffID;
			}
			set
			{
				intStaffID = value;
			}
		}

        public String PostedByName
        {
            get
            {
                return strStaffName;
            }
            set
            {
                strStaffName = value;
            }
        }

        public DateTime PostDate
        {
            get
            {
                return dtPostDate;
            }
            set
            {
                dtPostDate = value;
            }
        }

        public String RefNo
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

		public Int32 BatchID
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

		public String BatchNo
		{
			get
			{
				return strBatchNo;
			}
			set
			{
				strBatchNo = value;
			}
		}
		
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

		/// <summary>
		/// Write-only. Only InsertData reads the stored value; both update paths compute their own
		/// period.
		/// </summary>
		public Int32 PeriodNo
		{
			set
			{
				intPeriodNo = value;
			}
		}

		public String TranType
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

		public String TranSubType
		{
			get
			{
				return strTranSubType;
			}
			set
			{
				strTranSubType = value;
			}
		}
		
		public Int32 ClientID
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

		public String ClientCode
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

		public String ClientName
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

		public Int32 JobID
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

		public String JobCode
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

		public String JobName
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

		public Int32 CostCentreID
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

		public String CostCentreCode
		{
			get
			{
				return strCostCentreCode;
			}
			set
			{
				strCostCentreCode = value;
			}
		}

		public String CostCentreDesc
		{
			get
			{
				return strCostCentreDesc;
			}
			set
			{
				strCostCentreDesc = value;
			}
		}

		/// <summary>
		/// The WIPAnalysis row that receives balance changes in the insert, update and delete
		/// paths.
		/// </summary>
		public Int32 WIPDebitID
		{
			get
			{
				return intWIPDrID;
			}
			set
			{
				intWIPDrID = value;
			}
		}

		/// <summary>
		/// Stored in WIPCrID but never used for balance changes.
		/// </summary>
		public Int32 WIPCreditID
		{
			get
			{
				return intWIPCrID;
			}
			set
			{
				intWIPCrID = value;
			}
		}
		
		public Int32 ActivityID
		{
			get
			{
				return intActivityID;
			}
			set
			{
				intActivityID = value;
			}
		}

		public Double NetAmount
		{
			get
			{
				return dblNetAmount;
			}
			set
			{
				dblNetAmount = value;
			}
		}

		public String Narration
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

		public Double BatchTotal
		{
			get
			{
				return dblBatchTotal;
			}
			set
			{
				dblBatchTotal = value;
			}
		}

		public Double Balance
		{
			get
			{
				return dblBalance;
			}
			set
			{
				dblBalance = value;
			}
		}

		public Int32 UserID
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
		/// The same connection the transaction methods open and close. Every method that does not
		/// run under a shared transaction closes it before returning.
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
		/// Holds the full exception text of the last failure, "No Record Found" from FetchData, or
		/// a message from the user lock.
		/// </summary>
		public String ErrorMsg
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
