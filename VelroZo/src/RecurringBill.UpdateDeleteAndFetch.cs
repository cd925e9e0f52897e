/*
 * Reads and writes recurring sales-invoice journal rows in RECURRINGJOURNAL and RECURRINGWIP,
 * takes and releases a user lock on a journal, and looks up a default nominal for a client or job.
 * Most methods share the object's connection and transaction state: they attach SQLTran, open
 * sqlConn if it is closed, bind parameters, execute, and close the connection only when boolInTran
 * is false, so a caller running a transaction keeps one open connection across several calls and
 * commits it itself. On a database error they record the message, roll back any open transaction
 * and return false rather than throwing. FetchData loads the header fields from the row whose
 * sub-type is "Master Control" and totals the VAT rows, and the UserID and CreatedOn it loads
 * decide whether later inserts keep the original creator. GetDefaultAnalysis uses its own
 * connection, so it runs outside any transaction these methods share.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace VelroZo 
{
	/// <summary>
	/// 
	/// This is a business object for the table called 'RECURRINGJOURNAL'
	/// 
	/// </summary>
	public partial class RecurringBill
	{
		#region Methods

        /// <summary>
        /// Writes one "Sales Invoice" / "Control" row for a single cost centre that carries the net
        /// plus VAT as a debit. It takes TranID, ClientID, JobID, the document and reference
        /// numbers, the date and the recurrence fields from the object, and it takes the cost
        /// centre, amounts and header narration from the arguments. It returns true on success and
        /// false after a SqlException.
        /// </summary>
        public bool InsertControlForCostCentre(double NET, int mCostCentreID, int VATID, string VATCode, double VATRate, double VATAmt, int NomID, string Narr, double Discount, string strHNarr)
        {
            // A zero net amount writes nothing and reports success, even when VATAmt is not zero,
            // so callers can pass every cost centre without filtering out the empty ones.
            if (NET == 0) return true;

            SqlCommand objSQlComm1 = null;

            try
            {
                String strSQLComm1 = "INSERT INTO RECURRINGJOURNAL(TRANID, CLIENTID, JOBID, CostCentreID, DocNO,";
                strSQLComm1 += "REFNO, TRANDATE, TRANTYPE, TRANSUBTYPE,";
                strSQLComm1 += "NOMINALID, ANALYSISID, DEBIT, CREDIT, VATAMOUNT,";
                strSQLComm1 += "NARRATION, HEADERNARRATION, VATREFID, VATID, VATCODE, VATRATE,";
                strSQLComm1 += "NETAMOUNT, GROSSAMOUNT, BALANCE, DISCAMOUNT, PROFORMABILL, IGNOREWIP, AMOUNTBASIS, AutoAllocate,";
                strSQLComm1 += "RECONCILED,RECONCILEDATE,PROCESSFLAG,FIRSTENTRY,NOOFENTRIES,FREQUENCY,PUTONHOLD,";
                strSQLComm1 += "CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON)";
                strSQLComm1 += " VALUES ";
                strSQLComm1 += "(@TRANID, @CLIENTID, @JOBID, @CostCentreID, @DocNO,";
                strSQLComm1 += "@REFNO, @TRANDATE, @TRANTYPE, @TRANSUBTYPE,";
                strSQLComm1 += "@NOMINALID, @ANALYSISID, @DEBIT, @CREDIT,";
                strSQLComm1 += "@VATAMOUNT, @NARRATION, @HEADERNARRATION, @VATREFID, @VATID, @VATCODE, @VATRATE,";
                strSQLComm1 += "@NETAMOUNT, @GROSSAMOUNT, @BALANCE, @DISCAMOUNT, @PROFORMABILL, @IGNOREWIP, @AMOUNTBASIS, @AutoAllocate,";
                strSQLComm1 += "@RECONCILED,@RECONCILEDATE,@PROCESSFLAG,@FIRSTENTRY,@NOOFENTRIES,@FREQUENCY,@PUTONHOLD,";
                strSQLComm1 += "@CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON) ";
                strSQLComm1 += "SELECT @@IDENTITY AS ID";

                // objSQlComm1 is a local that has just been set to null, so this test always
                // passes and each call builds its own command, even inside a transaction.
                if (!boolInTran || objSQlComm1 == null)
                {
                    objSQlComm1 = new SqlCommand(strSQLComm1, this.Connection);
                }

                // Setting the transaction enlists the insert in the caller's open transaction.
                // ADO.NET rejects a command that runs on a connection with a pending local
                // transaction unless this is set.
                objSQlComm1.Transaction = SQLTran;

                if (sqlConn.State == ConnectionState.Closed)
                {
                    sqlConn.Open();
                }

                // Clearing the collection first means each named parameter below is added exactly
                // once, and the values are assigned to them by name further down.
                objSQlComm1.Parameters.Clear();
                objSQlComm1.CommandText = strSQLComm1;

                objSQlComm1.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
                objSQlComm1.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
                objSQlComm1.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
                objSQlComm1.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                objSQlComm1.Parameters.Add(new SqlParameter("@DocNO", SqlDbType.VarChar));
                objSQlComm1.Parameters.Add(new SqlParameter("@REFNO", SqlDbType.VarChar));
                objSQlComm1.Parameters.Add(new SqlParameter("@TRANDATE", SqlDbType.DateTime));
                objSQlComm1.Parameters.Add(new SqlParameter("@TRANTYPE", SqlDbType.VarChar));
                objSQlComm1.Parameters.Add(new SqlParameter("@TRANSUBTYPE", SqlDbType.VarChar));
                objSQlComm1.Parameters.Add(new SqlParameter("@NOMINALID", SqlDbType.Int));
                objSQlComm1.Parameters.Add(new SqlParameter("@ANALYSISID", SqlDbType.Int));
                objSQlComm1.Parameters.Add(new SqlParameter("@DEBIT", SqlDbType.Decimal));
                objSQlComm1.Parameters.Add(new SqlParameter("@CREDIT", SqlDbType.Decimal));
                objSQlComm1.Parameters.Add(new SqlParameter("@NARRATION", SqlDbType.VarChar));
                objSQlComm1.Parameters.Add(new SqlParameter("@HEADERNARRATION", SqlDbType.VarChar));
                objSQlComm1.Parameters.Add(new SqlParameter("@VATAMOUNT", SqlDbType.Decimal));
                objSQlComm1.Parameters.Add(new SqlParameter("@VATREFID", SqlDbType.Int));
                objSQlComm1.Parameters.Add(new SqlParameter("@VATID", SqlDbType.Int));
                objSQlComm1.Parameters.Add(new SqlParameter("@VATCODE", SqlDbType.VarChar));
                objSQlComm1.Parameters.Add(new SqlParameter("@VATRATE", SqlDbType.Decimal));
                objSQlComm1.Parameters.Add(new SqlParameter("@NETAMOUNT", SqlDbType.Decimal));
                objSQlComm1.Parameters.Add(new SqlParameter("@GROSSAMOUNT", SqlDbType.Decimal));
                objSQlComm1.Parameters.Add(new SqlParameter("@BALANCE", SqlDbType.Decimal));
                objSQlComm1.Parameters.Add(new SqlParameter("@DISCAMOUNT", SqlDbType.Decimal));
                objSQlComm1.Parameters.Add(new SqlParameter("@PROFORMABILL", SqlDbType.VarChar));
                objSQlComm1.Parameters.Add(new SqlParameter("@IGNOREWIP", SqlDbType.VarChar));
                objSQlComm1.Parameters.Add(new SqlParameter("@AMOUNTBASIS", SqlDbType.VarChar));
                objSQlComm1.Parameters.Add(new SqlParameter("@AutoAllocate", SqlDbType.VarChar));
                objSQlComm1.Parameters.Add(new SqlParameter("@CREATEDBY", SqlDbType.Int));
                objSQlComm1.Parameters.Add(new SqlParameter("@CREATEDON", SqlDbType.DateTime));
                objSQlComm1.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", SqlDbType.Int));
                objSQlComm1.Parameters.Add(new SqlParameter("@LASTCHANGEDON", SqlDbType.DateTime));

                // The recurrence and reconciliation columns come from the object's own fields
                // through the shared helpers, which add each parameter and set its value in one
                // step.
                AddCharParameter(objSQlComm1, "@Reconciled", strReconciled);
                AddDateParameter(objSQlComm1, "@ReconcileDate", dtReconcileDate);
                AddCharParameter(objSQlComm1, "@ProcessFlag", strProcessFlag);
                AddDateParameter(objSQlComm1, "@FirstEntry", dtFirstEntry);
                AddIntParameter(objSQlComm1, "@NoOfEntries", intNoOfEntries);
                AddCharParameter(objSQlComm1, "@Frequency", strFrequency);
                AddCharParameter(objSQlComm1, "@PutOnHold", strPutOnHold);

                // A UserID of zero or less marks a new record: the creator is the current user,
                // LastChangedBy, stamped now. Otherwise the stored creator and CreatedOn are kept,
                // so re-saving a record does not change who created it or when.
                if (UserID <= 0)
                {
                    objSQlComm1.Parameters["@CREATEDBY"].Value = intLastChangedBy;
                    objSQlComm1.Parameters["@CREATEDON"].Value = DateTime.Now;
                }
                else
                {
                    objSQlComm1.Parameters["@CREATEDBY"].Value = this.UserID;
                    objSQlComm1.Parameters["@CREATEDON"].Value = this.CreatedOn;
                }

                // The last-changed stamp always names the current user and the current time, for
                // new and existing records alike.
                objSQlComm1.Parameters["@LASTCHANGEDBY"].Value = intLastChangedBy;
                objSQlComm1.Parameters["@LASTCHANGEDON"].Value = DateTime.Now;

                objSQlComm1.Parameters["@TRANID"].Value = TranID;
                objSQlComm1.Parameters["@CLIENTID"].Value = ClientID;
                objSQlComm1.Parameters["@JOBID"].Value = JobID;
                objSQlComm1.Parameters["@CostCentreID"].Value = mCostCentreID;
                objSQlComm1.Parameters["@DocNO"].Value = strDocNO;
                objSQlComm1.Parameters["@REFNO"].Value = strRefNO;
                objSQlComm1.Parameters["@TRANDATE"].Value = TranDate;
                // These fixed type values matter elsewhere: FetchData and GetDefaultAnalysis only
                // look at rows whose TRANTYPE is 'Sales Invoice'. FetchData reads only the "Master
                // Control" and "VAT" sub-types, so it skips these "Control" rows when it fills the
                // fields.
                objSQlComm1.Parameters["@TRANTYPE"].Value = "Sales Invoice";
                objSQlComm1.Parameters["@TRANSUBTYPE"].Value = "Control";
                // The row posts to the account held in SalesControlID.
                objSQlComm1.Parameters["@NOMINALID"].Value = SalesControlID;

                // A split journal carries no analysis of its own, so it stores 0. FetchData turns
                // this back into boolIsSplitted by testing AnalysisID == 0.
                if (boolIsSplitted)
                    objSQlComm1.Parameters["@ANALYSISID"].Value = 0;
                else
                    objSQlComm1.Parameters["@ANALYSISID"].Value = AnalysisID;

                // Debit, gross and balance all equal the net plus VAT, while NETAMOUNT keeps the
                // net alone. For example, NET 100 and VATAmt 20 give a debit, gross and balance of
                // 120, a net of 100 and a credit of 0.
                objSQlComm1.Parameters["@DEBIT"].Value = NET + VATAmt;
                objSQlComm1.Parameters["@CREDIT"].Value = 0;
                objSQlComm1.Parameters["@VATAMOUNT"].Value = VATAmt;
                objSQlComm1.Parameters["@NARRATION"].Value = "";
                objSQlComm1.Parameters["@HEADERNARRATION"].Value = strHNarr;
                objSQlComm1.Parameters["@VATREFID"].Value = 0;
                objSQlComm1.Parameters["@VATID"].Value = 0;
                objSQlComm1.Parameters["@VATCODE"].Value = "";
                // this.VATRate reads the object's property, because the VATRate argument would
                // otherwise shadow it.
                objSQlComm1.Parameters["@VATRATE"].Value = this.VATRate;
                objSQlComm1.Parameters["@NETAMOUNT"].Value = NET;
                objSQlComm1.Parameters["@GROSSAMOUNT"].Value = NET + VATAmt;
                objSQlComm1.Parameters["@BALANCE"].Value = NET + VATAmt;
                objSQlComm1.Parameters["@DISCAMOUNT"].Value = 0;
                objSQlComm1.Parameters["@PROFORMABILL"].Value = ProformaBill;
                objSQlComm1.Parameters["@IGNOREWIP"].Value = IgnoreWIP;
                objSQlComm1.Parameters["@AMOUNTBASIS"].Value = AmountBasis;
                objSQlComm1.Parameters["@AutoAllocate"].Value = AutoAllocate;

                objSQlComm1.ExecuteNonQuery();

                // Inside a transaction the connection stays open for the next call and for the
                // commit; outside one, the command is released and the connection closed here.
                if (!this.boolInTran)
                {
                    objSQlComm1.Dispose();
                    sqlConn.Close();
                }

                return true;
            }
            catch (SqlException se)
            {
                // Only SqlException is caught here, so any other exception reaches the caller.
                // After the rollback the caller's transaction is finished, so a false result means
                // earlier work in the same transaction was undone too.
                ErrorMsg = se.ToString();
                if (objSQLTran != null) objSQLTran.Rollback();
                objSQlComm1.Dispose();
                return false;
            }
        }//end of method InsertControlForCostCentre
		
	
		/// <summary>
		/// Rewrites the RecurringJournal row whose ID is intID from the object's fields and returns
		/// true, or false after any exception. Debit and NetAmount both take dblAmount, Credit is 0
		/// and GrossAmount adds dblVATAmount: for example, 250 and 50 give a debit and net of 250
		/// and a gross of 300. TranID, ClientID, JobID, RefNO, the VAT columns and the billing
		/// flags are not part of this statement and keep their stored values.
		/// </summary>
		public bool UpdateData() 
		{
			try
			{
				String strSQLComm;
				
				strSQLComm = "UPDATE RecurringJournal Set DocNO = @DocNO, TranDate = @TranDate, TranType = @TranType, TranSubType = @TranSubType, NominalID = @NominalID, AnalysisID = @AnalysisID, Debit = @Debit, Credit = @Credit, NetAmount=@NetAmount, GrossAmount=@GrossAmount,Reconciled = @Reconciled, ReconcileDate = @ReconcileDate, Narration = @Narration, HeaderNarration = @HeaderNarration,ProcessFlag = @ProcessFlag, FirstEntry = @FirstEntry, NoOfEntries = @NoOfEntries, Frequency = @Frequency, PutOnHold = @PutOnHold, LastEntry = @LastEntry, EntriesPosted = @EntriesPosted, LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn";
				strSQLComm += " Where ID = @ID";
				
				// objSQlComm is a shared field, so inside a transaction the command built by an
				// earlier call is reused. Outside a transaction, or when none exists yet, a new
				// one is built.
				if (!boolInTran || objSQlComm == null)
				{
					objSQlComm = new SqlCommand(strSQLComm, this.Connection);
				}

				objSQlComm.Transaction = SQLTran;
				if (sqlConn.State == System.Data.ConnectionState.Closed)
				{
					sqlConn.Open();
				}
				objSQlComm.Parameters.Clear();
				objSQlComm.CommandText = strSQLComm;

                // intID is normally filled by FetchData from the "Master Control" row, so this
                // updates that header row only.
                AddIntParameter(objSQlComm, "@ID", intID);
                AddCharParameter(objSQlComm, "@DocNO", strDocNO);
                AddDateParameter(objSQlComm, "@TranDate", dtTranDate);
                AddCharParameter(objSQlComm, "@TranType", strTranType);
                AddCharParameter(objSQlComm, "@TranSubType", strTranSubType);
                AddIntParameter(objSQlComm, "@NominalID", intNominalID);
                AddIntParameter(objSQlComm, "@AnalysisID", intAnalysisID);
                AddDblParameter(objSQlComm, "@Debit", dblAmount);
                AddDblParameter(objSQlComm, "@Credit", 0);
                AddDblParameter(objSQlComm, "@NetAmount", dblAmount);
                AddDblParameter(objSQlComm, "@GrossAmount", dblAmount + dblVATAmount);
                AddCharParameter(objSQlComm, "@Reconciled", strReconciled);
                AddDateParameter(objSQlComm, "@ReconcileDate", dtReconcileDate);
                AddCharParameter(objSQlComm, "@Narration", strNarration);
                AddCharParameter(objSQlComm, "@HeaderNarration", strHeaderNarration);
                AddCharParameter(objSQlComm, "@ProcessFlag", strProcessFlag);
                AddDateParameter(objSQlComm, "@FirstEntry", dtFirstEntry);
                AddIntParameter(objSQlComm, "@NoOfEntries", intNoOfEntries);
                AddCharParameter(objSQlComm, "@Frequency", strFrequency);
                AddCharParameter(objSQlComm, "@PutOnHold", strPutOnHold);
                AddDateParameter(objSQlComm, "@LastEntry", dtLastEntry);
                AddIntParameter(objSQlComm, "@EntriesPosted", intEntriesPosted);
                AddIntParameter(objSQlComm, "@LastChangedBy", intLastChangedBy);
                // Unlike the insert methods, the change time comes from the dtLastChangedOn field
                // and not from DateTime.Now, so the caller must set it before saving.
                AddDateParameter(objSQlComm, "@LastChangedOn", dtLastChangedOn);

				objSQlComm.ExecuteNonQuery();
				// Emptying the parameters after execution leaves a reused command clean for the
				// next method that borrows it within the transaction.
				objSQlComm.Parameters.Clear();

                if (!boolInTran)
                {
                    objSQlComm.Dispose();
                    sqlConn.Close();
                }

                return true;
			}
			catch(Exception err)
			{		
				strErrMsg = err.ToString();
				strErrType = "System"; 
				if (objSQLTran != null) objSQLTran.Rollback();
                objSQlComm.Dispose();
				return false;
			}
		}//end of method UpdateData
		
        /// <summary>
        /// Adds one RECURRINGWIP row for the journal held in intID, marked "Bills" / "Bills
        /// Raised", with the debit WIP account taken from BillRaisedCont and a credit account of 0.
        /// Inside the body JobID is the argument, which shadows the class member of the same name.
        /// The method must run after intID holds the journal's ID, because that value links the WIP
        /// row to the journal.
        /// </summary>
        public bool InsertRecurringWIP(int JobID, int WIPDrID, int WIPCrID, double NetAmount)
        {
            SqlCommand objSQlComm1 = null;

            try
            {
                String strSQLComm1 = "INSERT INTO RECURRINGWIP(JOURNALID, TRANDATE, TRANTYPE, TRANSUBTYPE,";
                strSQLComm1 += "CLIENTID, JOBID, WIPDRID, WIPCRID, NETAMOUNT, GROSSAMOUNT, PROFORMABILL, IGNOREWIP,";
                strSQLComm1 += "CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON)";
                strSQLComm1 += " VALUES ";
                strSQLComm1 += "(@JOURNALID, @TRANDATE, @TRANTYPE, @TRANSUBTYPE,";
                strSQLComm1 += "@CLIENTID, @JOBID, @WIPDRID, @WIPCRID, @NETAMOUNT, @GROSSAMOUNT, @PROFORMABILL, @IGNOREWIP,";
                strSQLComm1 += "@CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON)";

                if (!boolInTran || objSQlComm1 == null)
                {
                    objSQlComm1 = new SqlCommand(strSQLComm1, this.Connection);
                }

                objSQlComm1.Transaction = SQLTran;

                if (sqlConn.State == ConnectionState.Closed)
                {
                    sqlConn.Open();
                }

                objSQlComm1.Parameters.Clear();
                objSQlComm1.CommandText = strSQLComm1;


                objSQlComm1.Parameters.Add(new SqlParameter("@JOURNALID", SqlDbType.Int));
                objSQlComm1.Parameters.Add(new SqlParameter("@TRANTYPE", SqlDbType.VarChar));
                objSQlComm1.Parameters.Add(new SqlParameter("@TRANSUBTYPE", SqlDbType.VarChar));
                objSQlComm1.Parameters.Add(new SqlParameter("@TRANDATE", SqlDbType.DateTime));
                objSQlComm1.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
                objSQlComm1.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
                objSQlComm1.Parameters.Add(new SqlParameter("@WIPDRID", SqlDbType.Int));
                objSQlComm1.Parameters.Add(new SqlParameter("@WIPCRID", SqlDbType.Int));
                objSQlComm1.Parameters.Add(new SqlParameter("@NETAMOUNT", SqlDbType.Decimal));
                objSQlComm1.Parameters.Add(new SqlParameter("@GROSSAMOUNT", SqlDbType.Decimal));
                objSQlComm1.Parameters.Add(new SqlParameter("@PROFORMABILL", SqlDbType.VarChar));
                objSQlComm1.Parameters.Add(new SqlParameter("@IGNOREWIP", SqlDbType.VarChar));
                objSQlComm1.Parameters.Add(new SqlParameter("@CREATEDBY", SqlDbType.Int));
                objSQlComm1.Parameters.Add(new SqlParameter("@CREATEDON", SqlDbType.DateTime));
                objSQlComm1.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", SqlDbType.Int));
                objSQlComm1.Parameters.Add(new SqlParameter("@LASTCHANGEDON", SqlDbType.DateTime));

                objSQlComm1.Parameters["@JOURNALID"].Value = intID;
                objSQlComm1.Parameters["@TRANTYPE"].Value = "Bills";
                objSQlComm1.Parameters["@TRANSUBTYPE"].Value = "Bills Raised";
                objSQlComm1.Parameters["@TRANDATE"].Value = dtTranDate;
                objSQlComm1.Parameters["@CLIENTID"].Value = intClientID;
                objSQlComm1.Parameters["@JOBID"].Value = JobID;
                objSQlComm1.Parameters["@WIPDRID"].Value = BillRaisedCont;
                objSQlComm1.Parameters["@WIPCRID"].Value = 0;
                // No VAT is involved here, so net and gross are the same value: a NetAmount of 500
                // stores 500 in both columns.
                objSQlComm1.Parameters["@NETAMOUNT"].Value = NetAmount;
                objSQlComm1.Parameters["@GROSSAMOUNT"].Value = NetAmount;
                objSQlComm1.Parameters["@PROFORMABILL"].Value = ProformaBill;
                objSQlComm1.Parameters["@IGNOREWIP"].Value = IgnoreWIP;
                // A new record (UserID 0 or less) is created by the current user, LastChangedBy,
                // stamped now; otherwise the stored creator and CreatedOn are kept.
                if (UserID <= 0)
                {
                    objSQlComm1.Parameters["@CREATEDBY"].Value = intLastChangedBy;
                    objSQlComm1.Parameters["@CREATEDON"].Value = DateTime.Now;
                }
                else
                {
                    objSQlComm1.Parameters["@CREATEDBY"].Value = UserID;
                    objSQlComm1.Parameters["@CREATEDON"].Value = CreatedOn;
                }

                objSQlComm1.Parameters["@LASTCHANGEDBY"].Value = intLastChangedBy;
                objSQlComm1.Parameters["@LASTCHANGEDON"].Value = DateTime.Now;

                // A failure lands in the SqlException handler below, which rolls back the shared
                // transaction just as InsertControlForCostCentre does.
                objSQlComm1.ExecuteNonQuery();

                if (!boolInTran)
                {
                    objSQlComm1.Dispose();
                    sqlConn.Close();
                }
                return true;
            }
            catch (SqlException se)
            {
                ErrorMsg = se.ToString();
                if (objSQLTran != null) objSQLTran.Rollback();
                objSQlComm1.Dispose();
                return false;
            }
        }//end of method InsertRecurringWIP
		
		/// <summary>
		/// Deletes only the RecurringJournal row whose ID is intID. Other rows that share its
		/// TRANID, such as the Control and VAT rows, are outside this statement.
		/// </summary>
		public bool DeleteData()
		{
			try
			{				
				string strSQLComm = "DELETE FROM RecurringJournal WHERE ID = @ID";
				
				// Unlike the other methods, this one builds a command only when no transaction is
				// active. Inside a transaction it relies on objSQlComm already existing from an
				// earlier call in that transaction.
				if (!boolInTran)
				{
					objSQlComm = new SqlCommand(strSQLComm, this.Connection);
				}

                objSQlComm.Transaction = SQLTran;
				if (sqlConn.State == System.Data.ConnectionState.Closed)
				{
					sqlConn.Open();
				}
				objSQlComm.Parameters.Clear();
				objSQlComm.CommandText = strSQLComm;
                AddIntParameter(objSQlComm, "@ID", intID);

				objSQlComm.ExecuteNonQuery();
                objSQlComm.Parameters.Clear();

				if (!boolInTran)
				{
                    objSQlComm.Dispose();
                    sqlConn.Close();
				}

				return true;
			}
			catch(Exception err)
			{		
				strErrMsg = err.ToString();
				strErrType = "System"; 
				// This handler rolls back through SQLTran, the same transaction it attached to the
				// command above.
				if (SQLTran != null) SQLTran.Rollback();
                objSQlComm.Dispose();
				return false;
			}
		}//end of method DeleteData

        /// <summary>
        /// Takes a user lock with code "RJ" on this journal's ID for the user in LastChangedBy, so
        /// that two users cannot edit the same recurring journal at once. When the lock is refused,
        /// the text "is already working on Recurring Journal" is added on a new line after the
        /// lock's own message. Any exception also yields false.
        /// </summary>
        public bool SetLock()
        {
            try
            {
                bool bolResult;
                UserLock objLock = new UserLock();
                objLock.Connection = this.Connection;
                objLock.UserID = LastChangedBy;
                objLock.LockCode = "RJ";
                objLock.LockUNO = this.ID;
                bolResult = objLock.Insertlock();

                if (!bolResult)
                {
                    ErrorMsg = objLock.ErrorMsg + "\nis already working on Recurring Journal";
                }

                return bolResult;
            }
            catch (Exception err)
            {
                ErrorMsg = err.ToString();
                return false;
            }
        }

        /// <summary>
        /// Releases the lock with the same user, code "RJ" and ID that SetLock used, so
        /// LastChangedBy and ID must be unchanged between the two calls for the release to match.
        /// Any exception yields false.
        /// </summary>
        public bool ReleaseLock()
        {
            try
            {
                UserLock objLock = new UserLock();
                objLock.Connection = this.Connection;
                objLock.UserID = LastChangedBy;
                objLock.LockCode = "RJ";
                objLock.LockUNO = this.ID;
                return objLock.Releaselock();
            }
            catch (Exception err)
            {
                ErrorMsg = err.ToString();
                return false;
            }
        }
	
		/// <summary>
		/// Loads the journal whose TranID matches, reading every 'Sales Invoice' row for it. The
		/// "Master Control" row fills the header fields, and each "VAT" row adds its credit to
		/// VATAmount and may set the VAT id, code and rate. It returns true once the rows are read,
		/// even if none matched, and false after a SqlException.
		/// </summary>
		public bool FetchData()
		{
            Cursor.Current = Cursors.WaitCursor;
            // Both values are reset before reading: VATAmount is built up with +=, so without this
            // a second fetch would add to the first total.
            boolIsSplitted = false;
            VATAmount = 0;

            String strFetchComm = "SELECT J.ID, J.TRANID, J.DOCNO, J.REFNO, J.TRANDATE,";
            strFetchComm += "J.TRANTYPE, J.TRANSUBTYPE, J.CLIENTID, J.JOBID, J.NOMINALID,";
            strFetchComm += "J.ANALYSISID, J.DEBIT, J.CREDIT, J.NETAMOUNT, J.VATID, J.VATAMOUNT,";
            strFetchComm += "J.GROSSAMOUNT, J.NARRATION, J.HEADERNARRATION, J.PROFORMABILL, J.IGNOREWIP,";
            strFetchComm += "J.AutoAllocate, J.AMOUNTBASIS, J.TEMPLATEID,";
            strFetchComm += "J.CREATEDON, J.CREATEDBY, V.CODE AS VATCODE,";
            strFetchComm += "V.RATE AS VATRATE,J.ProcessFlag, J.FirstEntry, J.NoOfEntries,";
            strFetchComm += "J.Frequency, J.PutOnHold, J.LastEntry, J.EntriesPosted,";
            strFetchComm += "N.Description as NominalDesc, A.Description as AnalysisDesc ";
            strFetchComm += "FROM RECURRINGJOURNAL J ";
            // Left joins keep journal rows that have no VAT rate or analysis. Their VATCODE,
            // VATRATE and description columns then come back NULL, and ToString turns NULL into an
            // empty string.
            strFetchComm += "LEFT JOIN VATRATE V ON (J.VATID = V.ID) ";
            strFetchComm += "Left Join NominalAnalysis N on (J.NominalID = N.ID) ";
            strFetchComm += "Left Join NominalAnalysis A on (J.AnalysisID = A.ID) ";
            strFetchComm += "WHERE J.TRANID=@TRANID AND J.TRANTYPE='Sales Invoice'";

            if (!boolInTran || objSQlComm == null)
			{
				objSQlComm = new SqlCommand(strFetchComm, this.Connection);
			}

			objSQlComm.Transaction = SQLTran;
			if (sqlConn.State == System.Data.ConnectionState.Closed)
			{
				sqlConn.Open();
			}
			objSQlComm.Parameters.Clear();
			objSQlComm.CommandText = strFetchComm;

			// Building the command and opening the connection happen before this try, so errors
			// there reach the caller without setting ErrorMsg.
			try
			{		
				SqlDataReader dtrFetchData = null;

                objSQlComm.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
                objSQlComm.Parameters["@TRANID"].Value = this.TranID;

				dtrFetchData = objSQlComm.ExecuteReader();

                while (dtrFetchData.Read())
                {
                    // If several rows are "Master Control", the last one read overwrites the
                    // fields. If none is, the header fields keep whatever values they held before
                    // the call.
                    if (dtrFetchData["TranSubType"].ToString() == "Master Control")
                    {
                        // ID, ClientID, JobID and TemplateID are parsed with no null check. A NULL
                        // becomes an empty string, int.Parse then throws a FormatException, and
                        // the SqlException handler does not catch it.
                        intID = int.Parse(dtrFetchData["ID"].ToString());
                        intClientID = int.Parse(dtrFetchData["ClientID"].ToString());
                        intJobID = int.Parse(dtrFetchData["JobID"].ToString());
                        strDocNO = dtrFetchData["DocNO"].ToString();
                        strTranType = dtrFetchData["TranType"].ToString();
                        strTranSubType = dtrFetchData["TranSubType"].ToString();
                        strNarration = dtrFetchData["Narration"].ToString();
                        strHeaderNarration = dtrFetchData["HeaderNarration"].ToString();
                        strProcessFlag = dtrFetchData["ProcessFlag"].ToString();
                        strFrequency = dtrFetchData["Frequency"].ToString();
                        strPutOnHold = dtrFetchData["PutOnHold"].ToString();
                        strNominalDesc = dtrFetchData["NominalDesc"].ToString();
                        strAnalysisDesc = dtrFetchData["AnalysisDesc"].ToString();
                        strProformaBill = dtrFetchData["PROFORMABILL"].ToString();
                        strIgnoreWIP = dtrFetchData["IGNOREWIP"].ToString();

                        // strFixedBill follows IGNOREWIP: a value of exactly "Yes" gives "Yes",
                        // and any other value, including NULL, gives an empty string.
                        if (strIgnoreWIP == "Yes")
                            strFixedBill = "Yes";
                        else
                            strFixedBill = "";

                        intTemplateID = int.Parse(dtrFetchData["TemplateID"].ToString());

                        // The nullable columns below are guarded by a length check, so a NULL
                        // leaves the field's earlier value in place instead of failing to convert.
                        if (dtrFetchData["TranDate"].ToString().Length > 0)
                        {
                            dtTranDate = Convert.ToDateTime(dtrFetchData["TranDate"].ToString());
                        }

                        if (dtrFetchData["FirstEntry"].ToString().Length > 0)
                        {
                            dtFirstEntry = Convert.ToDateTime(dtrFetchData["FirstEntry"].ToString()); 
                        }

                        if (dtrFetchData["LastEntry"].ToString().Length > 0)
                        {
                            dtLastEntry = Convert.ToDateTime(dtrFetchData["LastEntry"].ToString());
                        }

                        if (dtrFetchData["CreatedOn"].ToString().Length > 0)
                        {
                            dtCreatedOn = Convert.ToDateTime(dtrFetchData["CreatedOn"].ToString());
                        }

                        if (dtrFetchData["NominalID"].ToString().Length > 0)
                        {
                            intNominalID = Convert.ToInt32(dtrFetchData["NominalID"].ToString());
                        }

                        if (dtrFetchData["AnalysisID"].ToString().Length > 0)
                        {
                            intAnalysisID = Convert.ToInt32(dtrFetchData["AnalysisID"].ToString());
                        }

                        if (dtrFetchData["NoOfEntries"].ToString().Length > 0)
                        {
                            intNoOfEntries = Convert.ToInt32(dtrFetchData["NoOfEntries"].ToString());
                        }

                        if (dtrFetchData["EntriesPosted"].ToString().Length > 0)
                        {
                            intEntriesPosted = Convert.ToInt32(dtrFetchData["EntriesPosted"].ToString());
                        }

                        if (dtrFetchData["CreatedBy"].ToString().Length > 0)
                        {
                            intUserID = Convert.ToInt32(dtrFetchData["CreatedBy"].ToString());
                        }

                        // A zero analysis marks a split journal, matching what
                        // InsertControlForCostCentre stores. The query has no ORDER BY, so a VAT
                        // row read before the "Master Control" row is handled with the false value
                        // set at the top.
                        boolIsSplitted = intAnalysisID == 0;

                        strRefNO = dtrFetchData["REFNO"].ToString();
                        strNarration = dtrFetchData["Narration"].ToString();
                        strHeaderNarration = dtrFetchData["HeaderNarration"].ToString();
                        strAmountBasis = dtrFetchData["AMOUNTBASIS"].ToString();
                        strAutoAllocate = dtrFetchData["AutoAllocate"].ToString();
                        NetAmount = double.Parse(dtrFetchData["NETAMOUNT"].ToString());
                        GrossAmount = double.Parse(dtrFetchData["GROSSAMOUNT"].ToString());
                        // Loading the creator and creation time makes the insert methods see
                        // UserID > 0, so rows written after a fetch keep the original creator and
                        // CreatedOn.
                        UserID = int.Parse(dtrFetchData["CREATEDBY"].ToString());
                        CreatedOn = DateTime.Parse(dtrFetchData["CREATEDON"].ToString());
                    }

                    if (dtrFetchData["TranSubType"].ToString() == "VAT")
                    {
                        // The VAT total is the sum of the Credit column over all VAT rows. For
                        // example, two rows crediting 12.5 and 7.5 give a VATAmount of 20.
                        VATAmount += double.Parse(dtrFetchData["Credit"].ToString());

                        // For an unsplit journal each VAT row overwrites the VAT id, code and
                        // rate, so the last VAT row read wins. A split journal clears them to 0,
                        // an empty code and 0, since its VAT is not a single rate.
                        if (!boolIsSplitted)
                        {
                            intVATID = int.Parse(dtrFetchData["VATID"].ToString());
                            strVATCode = dtrFetchData["VATCode"].ToString();
                            dblVATRate = double.Parse(dtrFetchData["VATRate"].ToString());
                        }
                        else
                        {
                            intVATID = 0;
                            strVATCode = "";
                            dblVATRate = 0;
                        }
                    }
				}//end of while loop
				
				dtrFetchData.Close();

				// The connection and command are released only outside a transaction. Inside one
				// they stay available to the caller's later calls.
				if(!boolInTran)
				{
					sqlConn.Close();
                    objSQlComm.Dispose();
				}

                Cursor.Current = Cursors.Default;
                return true;
			}
			catch(SqlException err)
			{			    			
                ErrorMsg = err.ToString();
                objSQlComm.Dispose();
                return false;
			}		
		}//end of method FetchData
        /// <summary>
        /// Returns a default nominal ID for the bill and also stores it in intAnalysisID. The
        /// client's NOMINALID is tried first; if that gives 0 or less, the job's is used instead.
        /// In "Edit" mode the client and job are found through the journal's 'Sales Invoice' row
        /// for TranID; in any other mode ClientID is used directly. A SqlException returns 0, the
        /// same value as when no default is found.
        /// </summary>
        public int GetDefaultAnalysis(String Mode)
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            String strSQLComm;

            if (Mode == "Edit")
                strSQLComm = "SELECT NOMINALID FROM CLIENT WHERE ID=(SELECT CLIENTID FROM RECURRINGJOURNAL WHERE TRANTYPE='Sales Invoice' AND TRANID=@TRANID)";
            else
                strSQLComm = "SELECT NOMINALID FROM CLIENT WHERE ID=@ID";

            // The lookup opens its own connection from the same connection string. It therefore
            // runs outside SQLTran and leaves sqlConn and the shared command untouched.
            SqlConnection myConnection = new SqlConnection(Connection.ConnectionString);
            SqlCommand myCommand = new SqlCommand(strSQLComm, myConnection);

            if (myConnection.State == ConnectionState.Closed)
            {
                myConnection.Open();
            }

            try
            {
                SqlDataReader dtrFetchData = null;

                if (Mode == "Edit")
                {
                    myCommand.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
                    myCommand.Parameters["@TRANID"].Value = this.TranID;
                }
                else
                {
                    myCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                    myCommand.Parameters["@ID"].Value = this.ClientID;
                }

                dtrFetchData = myCommand.ExecuteReader();
                // Starting from 0 means that no matching row, or a NULL NOMINALID, yields 0, which
                // then triggers the fallback to the job below.
                intAnalysisID = 0;

                while (dtrFetchData.Read())
                {
                    if (dtrFetchData["NOMINALID"] == DBNull.Value)
                        intAnalysisID = 0;
                    else
                        intAnalysisID = int.Parse(dtrFetchData["NOMINALID"].ToString());
                }

                dtrFetchData.Close();

                // The fallback runs only when the client gave no positive nominal.
                if (intAnalysisID <= 0)
                {
                    if (Mode == "Edit")
                        strSQLComm = "SELECT NOMINALID FROM JOB WHERE ID=(SELECT JOBID FROM RECURRINGJOURNAL WHERE TRANTYPE='Sales Invoice' AND TRANID=@TRANID)";
                    else
                        strSQLComm = "SELECT NOMINALID FROM JOB WHERE CLIENTID=@CLIENTID";

                    myCommand.CommandText = strSQLComm;
                    // The parameters are cleared because the second query may use a different
                    // parameter name (@CLIENTID instead of @ID), and a leftover parameter would
                    // remain attached to the command.
                    myCommand.Parameters.Clear();

                    if (Mode == "Edit")
                    {
                        myCommand.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
                        myCommand.Parameters["@TRANID"].Value = this.TranID;
                    }
                    else
                    {
                        myCommand.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
                        myCommand.Parameters["@CLIENTID"].Value = this.ClientID;
                    }

                    dtrFetchData = myCommand.ExecuteReader();

                    while (dtrFetchData.Read())
                    {
                        if (dtrFetchData["NOMINALID"] == DBNull.Value)
                            intAnalysisID = 0;
                        else
                            intAnalysisID = int.Parse(dtrFetchData["NOMINALID"].ToString());
                    }

                    dtrFetchData.Close();
                }

                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                myCommand.Dispose();
                myConnection.Close();
                return intAnalysisID;
            }
            catch (SqlException SqlErr)
            {
                ErrorMsg = SqlErr.ToString();
                myCommand.Dispose();
                return 0;
            }
        }

		#endregion //end of Methods

	}
}
