/*
 * Posts, edits, deletes and reads purchase journals as rows of a Journal table, or supplier
 * currency adjustments when FromPosting is "Supp Currency Adj". InsertData writes one Master
 * Control header, and InsertNomAnalSplitData then writes a VAT line, an Analysis line and a
 * per-cost-centre Control line for each split, all sharing one TranID. Each posting step also
 * passes amounts to the Functions balance helpers for nominals and the supplier, and
 * InsertAllocation records allocations against supplier documents and spreads them over Control
 * lines. The caller sets Connection and the header fields and calls InsertData first, because it
 * sets intTranID and intID, on which the split, allocation, lock and conversion methods all key.
 * The posting methods share sqlConn, sqlComm and sqlTran: between BeginTransaction and
 * CommitTransaction or RollbackTransaction, boolInTran makes them join that one transaction, and
 * otherwise each opens and commits its own.
 */
using System;
using System.Data.SqlClient;

namespace VelroZo
{
	/// <summary>
	/// Data access for purchase journal entries
	/// </summary>
	public class PurchaseJournal
	{
		///Property Declaration.
		private int intID;
		/// <summary>
		/// Every row of one journal, the header and all its VAT, Analysis and Control lines,
		/// carries the same TranID, while intID is the identity of the header row only; deletes,
		/// updates and conversion work by TranID, and allocations, locks and FetchData work by
		/// intID.
		/// </summary>
		private int intTranID;
		/// <summary>
		/// The one date is written to both DocDate and TranDate. DateTime.MinValue stands for no
		/// date, and the Journal inserts and updates then write NULL to both columns.
		/// </summary>
		private DateTime dtTranDate;
		/// <summary>
		/// Period 9999 is treated as a future period: nominal balance updates are skipped for it,
		/// and the grids show "Future Period".
		/// </summary>
		private int intPeriodNo;
		private string strPeriodDesc;
		/// <summary>
		/// Stored in the Purpose column. Whether it is one of the debit-type purposes decides which
		/// column, Debit or Credit, each line is written to and which way the balances move.
		/// </summary>
		private string strJournalType;
		private string strJournalNo;
		private string strRefNo;
		private int intSupplierID;
		private string strSupplierCode;
		private string strSupplierName;
		/// <summary>
		/// On the header and Control lines this is the NominalID. On VAT and Analysis lines the
		/// same value is stored in the AnalysisID column instead.
		/// </summary>
		private int intNominalID;
		/// <summary>
		/// Written to the header's AnalysisID and copied to each new Control line's AnalysisID.
		/// FetchGridData shows "Split Analysis" when this column joins to no analysis row.
		/// </summary>
		private int intAnalysisID;
		private string strNarration;

		/// <summary>
		/// The header's Debit or Credit and its GrossAmount column are computed from net plus VAT,
		/// whereas the balance helpers are given dblGrossAmount as set through GrossAmount, so the
		/// posted row and the balance moves agree only when the caller sets GrossAmount to that
		/// sum.
		/// </summary>
		private double dblNetAmount;
		private double dblVATAmount;
		private double dblGrossAmount;
		/// <summary>
		/// VAT fields of the header row only; the split lines take their VAT details from
		/// InsertNomAnalSplitData's arguments.
		/// </summary>
		private int intVATID;
		private string strVATCode;
		private double dblVATRate;
		
		/// <summary>
		/// Supplied by the caller through Connection. The methods open and close it themselves, and
		/// several close it first if it is already open, so nothing else should be left running on
		/// it across these calls.
		/// </summary>
		private SqlConnection sqlConn;
		/// <summary>
		/// One command object reused by the transactional methods. Each statement clears its
		/// parameter collection before adding its own, because otherwise the collection still holds
		/// the previous statement's parameters.
		/// </summary>
		private SqlCommand sqlComm;
		/// <summary>
		/// Set by BeginTransaction or by whichever posting method opened its own transaction. The
		/// command's Transaction must point at it for any statement to run on the connection while
		/// it is open.
		/// </summary>
		private SqlTransaction sqlTran;
		/// <summary>
		/// True from BeginTransaction until CommitTransaction or RollbackTransaction succeeds.
		/// While it is true, the posting methods reuse sqlComm and neither open, commit, roll back
		/// nor close anything, leaving that to the caller.
		/// </summary>
		private bool boolInTran;
		/// <summary>
		/// Written to CreatedBy on new rows and to LastChangedBy on updated rows, and passed to
		/// UserLock for locking.
		/// </summary>
		private int intUserID;
		/// <summary>
		/// Holds the full exception text, from ex.ToString(), of the last failure. Methods signal
		/// failure by returning false or null, so callers read this afterwards.
		/// </summary>
		private string strErrMsg;
		/// <summary>
		/// FetchData sets this to "C" or "L" from the stored flag. The split method takes its year
		/// flag as an argument and does not read this field.
		/// </summary>
		private string strYearFlag;
		/// <summary>
		/// Stored as it is in each line's ConversionRate column. Converted amounts are computed
		/// from dblCurrencyFactor, not from this value.
		/// </summary>
		private double dblConversionRate;
		/// <summary>
		/// Only the exact text "Supp Currency Adj" switches TranType, TranID numbering and supplier
		/// balance handling to currency adjustments. Any other value, including the empty default,
		/// means "Purchase Journal".
		/// </summary>
		private string strFromPosting;
		/// <summary>
		/// Multiplier used by RecalculateConvertedAmount. While it is still 0, every converted
		/// column that method writes comes out as 0.
		/// </summary>
		private double dblCurrencyFactor = 0;

		/// <summary>
		/// Read only by InsertAllocation, where it negates the amounts added on the document side.
		/// Initialize does not reset it.
		/// </summary>
		public bool boolNegativePayment = false;

		/// <summary>
		/// sqlConn starts as null, so Connection has to be assigned before any method that touches
		/// the database.
		/// </summary>
		public PurchaseJournal()
		{
			//Class Constructor.
			Initialize();

		}

		/// <summary>
		/// To Instantiate and Initialize class variables.
		/// </summary>
		/// Method Arguments :
		/// Arg1: None.
		/// 
		/// Return Type :None
		/// 
		private void Initialize()
		{
			// Resets the data and state fields to empty values. sqlTran, dblCurrencyFactor and
			// boolNegativePayment are not touched here and keep their declared starting values.
			intID = 0;
			intTranID = 0;
			// Convert.ToDateTime(null) gives DateTime.MinValue. The insert and update methods
			// treat this value as no date and write NULL.
			dtTranDate= Convert.ToDateTime(null);
			intPeriodNo = 0;
			strPeriodDesc = "";
			strJournalType = "";
			strJournalNo = "";
			strRefNo = "";
			intSupplierID = 0;
			strSupplierCode = "";
			strSupplierName = "";
			strNarration = "";

			dblNetAmount = 0;
			dblVATAmount = 0;
			dblGrossAmount = 0;
			intNominalID = 0;
			intAnalysisID = 0;
			intVATID = 0;
			strVATCode = "";
			dblVATRate = 0;

			sqlConn = null;
			sqlComm = null;

			boolInTran = false;
			intUserID = 0;

			strErrMsg = "";
			strYearFlag = "";
			dblConversionRate = 0;
			strFromPosting = "";
		}

		/// <summary>
		/// To Create a database transaction
		/// </summary>
		public bool BeginTransaction()
		{
			// The connection is closed before reopening, so each transaction starts on a fresh
			// connection. boolInTran then makes the posting methods join this transaction instead
			// of opening their own.
			try
			{
				// A null Connection throws here, and the catch turns that, like any open failure,
				// into a false return with the text in ErrorMsg.
				if (sqlConn.State == System.Data.ConnectionState.Open)
				{
					sqlConn.Close();
				}
                // The command created here is the one every later posting call uses until
                // CommitTransaction or RollbackTransaction disposes it.
                sqlConn.Open(); sqlTran = sqlConn.BeginTransaction();
				sqlComm = new SqlCommand();
				sqlComm.Connection = this.Connection;
				sqlComm.Transaction = sqlTran;
				boolInTran = true;
				return true;
			}
			catch(Exception ex)
			{
				ErrorMsg = ex.ToString();
				return false;
			}
		}


		
		/// <summary>
		/// To Commit a database transaction
		/// </summary>
		public void CommitTransaction()
		{
			try
			{
				// If Commit throws, the catch records ErrorMsg and boolInTran stays true, because
				// the reset comes after the commit. The method returns nothing, so ErrorMsg is the
				// only sign of failure.
				sqlTran.Commit();
				sqlComm.Dispose();
				this.Connection.Close();
				boolInTran = false;
			}
			catch(Exception ex)
			{
				ErrorMsg = ex.ToString();
			}
	}

		
		/// <summary>
		/// To Rollback a database transaction
		/// </summary>
		public void RollbackTransaction()
		{
			try
			{
				// Same pattern as the commit: a failure leaves boolInTran true and only sets
				// ErrorMsg.
				sqlTran.Rollback();
				sqlComm.Dispose();
				this.Connection.Close();
				boolInTran = false;
			}
			catch(Exception ex)
			{
				ErrorMsg = ex.ToString();
			}
		}
		
		/// <summary>
		/// To Create new Purchase Journal header
		/// </summary>
		/// Method Arguments :
		/// Arg1: None
		/// 
		/// Return Type :Boolean
		/// 
		public bool InsertData()
		{

			string strSQL;
			SqlDataReader sqlReader=null;
			// The wait cursor is set back to the default on both the success path and the failure
			// path.
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			try
			{
				// Open Connection
				if (boolInTran == false)
				{
					// Without an outer transaction the method opens a fresh one of its own,
					// closing the connection first so that it starts from a known state.
					if (sqlConn.State == System.Data.ConnectionState.Open)
					{
						sqlConn.Close();
					}
                    sqlConn.Open(); sqlTran = sqlConn.BeginTransaction();
					sqlComm = new SqlCommand();
					sqlComm.Connection = sqlConn;
					sqlComm.Transaction = sqlTran;
				}

				// Currency adjustments take their TranID as one above the current maximum for
				// their type. Purchase journals take theirs from the LastPurchaseJrnTranNo
				// counter.
				if (strFromPosting =="Supp Currency Adj")
					intTranID = Functions.GetMaxTranID(sqlComm,"Supp Currency Adj" ) +1;
				else
					intTranID = Functions.GetMaxID(sqlComm,"LastPurchaseJrnTranNo");


				// The header insert gives no value to CostCentreID or YearFlag. The split lines
				// written by InsertNomAnalSplitData carry those.
				strSQL = "INSERT INTO Journal (TranID, DocNo, DocDate, RefNo, TranDate, PeriodNo, ";
				strSQL += "TranType, TranSubType, Purpose, SupplierID, NominalID, AnalysisID, ";
				strSQL += "Debit, Credit, NetAmount, VATAmount, GrossAmount, VATID, ";
				strSQL += "VATRefID, VATCode, VATRate, Narration,ConversionRate, CreatedBy, ";
				strSQL += "CreatedOn) ";
				strSQL += "Values (@TranID, @DocNo, @DocDate, @RefNo, @TranDate, @PeriodNo, @TranType, ";
				strSQL += "@TranSubType, @Purpose, @SupplierID, @NominalID, @AnalysisID, ";
				strSQL += "@Debit, @Credit, @NetAmount, @VATAmount, @GrossAmount, @VATID, ";
				strSQL += "@VATRefID, @VATCode, @VATRate, @Narration,@ConversionRate, @CreatedBy, ";
				strSQL += "@CreatedOn) ";
				// The identity value is read back into intID. Allocation, locking and the per-ID
				// updates all key on it.
				strSQL += "SELECT @@IDENTITY AS ID";
				sqlComm.CommandText = strSQL;
				// The shared command may still hold parameters from an earlier statement, so they
				// are cleared first.
				sqlComm.Parameters.Clear();

				// intTranID was just assigned above, so this uses the newly numbered value, not
				// any value set earlier through TranID.
				sqlComm.Parameters.Add(new SqlParameter("@TranID", System.Data.SqlDbType.Int));
				sqlComm.Parameters["@TranID"].Value = intTranID;
				
				sqlComm.Parameters.Add(new SqlParameter("@DocNo", System.Data.SqlDbType.VarChar));
				sqlComm.Parameters["@DocNo"].Value = strJournalNo;

				sqlComm.Parameters.Add(new SqlParameter("@DocDate", System.Data.SqlDbType.DateTime));
				// DateTime.MinValue, which is what Convert.ToDateTime(null) returns, means no date
				// and is written as NULL.
				if (this.dtTranDate == Convert.ToDateTime(null))
				{
					sqlComm.Parameters["@DocDate"].Value = System.DBNull.Value;
				}
				else
				{
					sqlComm.Parameters["@DocDate"].Value = dtTranDate;
				}

				sqlComm.Parameters.Add(new SqlParameter("@RefNo", System.Data.SqlDbType.VarChar));
				sqlComm.Parameters["@RefNo"].Value = strRefNo;

				// Same MinValue-to-NULL rule as DocDate, since both columns come from dtTranDate.
				sqlComm.Parameters.Add(new SqlParameter("@TranDate", System.Data.SqlDbType.DateTime));
				if (this.dtTranDate == Convert.ToDateTime(null))
				{
					sqlComm.Parameters["@TranDate"].Value = System.DBNull.Value;
				}
				else
				{
					sqlComm.Parameters["@TranDate"].Value = dtTranDate;
				}

				sqlComm.Parameters.Add(new SqlParameter("@PeriodNo", System.Data.SqlDbType.Int));
				sqlComm.Parameters["@PeriodNo"].Value = intPeriodNo;

				// TranType follows FromPosting. The delete, update and fetch queries filter on the
				// same two literals, so the text must stay identical across methods.
				sqlComm.Parameters.Add(new SqlParameter("@TranType", System.Data.SqlDbType.VarChar));
				if (strFromPosting =="Supp Currency Adj")
					sqlComm.Parameters["@TranType"].Value = "Supp Currency Adj";
				else
					sqlComm.Parameters["@TranType"].Value = "Purchase Journal";

				sqlComm.Parameters.Add(new SqlParameter("@TranSubType", System.Data.SqlDbType.VarChar));
				// The header row is the Master Control line. The grid and invoice queries look for
				// this subtype only.
				sqlComm.Parameters["@TranSubType"].Value = "Master Control";

				sqlComm.Parameters.Add(new SqlParameter("@Purpose", System.Data.SqlDbType.VarChar));
				sqlComm.Parameters["@Purpose"].Value = strJournalType;

				// SupplierID, NominalID and AnalysisID are written as given, and 0 is stored as 0,
				// not as NULL.
				sqlComm.Parameters.Add(new SqlParameter("@SupplierID", System.Data.SqlDbType.Int));
				sqlComm.Parameters["@SupplierID"].Value = intSupplierID;

				sqlComm.Parameters.Add(new SqlParameter("@NominalID", System.Data.SqlDbType.Int));
				sqlComm.Parameters["@NominalID"].Value = intNominalID;

				sqlComm.Parameters.Add(new SqlParameter("@AnalysisID", System.Data.SqlDbType.Int));
				sqlComm.Parameters["@AnalysisID"].Value = intAnalysisID;


				// Purposes Debit, Op. Bal (Dr.), OpBal(Dr)NoVAT and Loss are the debit-type
				// purposes, and every method here tests this same list. For these, the header row
				// stores its gross in the Credit column. Any new purpose must be added to each
				// copy of the test.
				if (strJournalType == "Debit" || strJournalType == "Op. Bal (Dr.)"  || strJournalType == "OpBal(Dr)NoVAT" ||  strJournalType == "Loss")
				{
					sqlComm.Parameters.Add(new SqlParameter("@Debit", System.Data.SqlDbType.Float));
					sqlComm.Parameters["@Debit"].Value = 0;

					sqlComm.Parameters.Add(new SqlParameter("@Credit", System.Data.SqlDbType.Float));
					sqlComm.Parameters["@Credit"].Value = dblNetAmount + dblVATAmount;
				}
				else
				{
					sqlComm.Parameters.Add(new SqlParameter("@Debit", System.Data.SqlDbType.Float));
					sqlComm.Parameters["@Debit"].Value = dblNetAmount + dblVATAmount;

					sqlComm.Parameters.Add(new SqlParameter("@Credit", System.Data.SqlDbType.Float));
					sqlComm.Parameters["@Credit"].Value = 0;
				}


				// NetAmount and VATAmount are stored as given, and GrossAmount below is their sum,
				// not dblGrossAmount. For example, net 100 and VAT 20 store a gross of 120.
				sqlComm.Parameters.Add(new SqlParameter("@NetAmount", System.Data.SqlDbType.Float));
				sqlComm.Parameters["@NetAmount"].Value = dblNetAmount;

				sqlComm.Parameters.Add(new SqlParameter("@VATAmount", System.Data.SqlDbType.Float));
				sqlComm.Parameters["@VATAmount"].Value = dblVATAmount;

				sqlComm.Parameters.Add(new SqlParameter("@GrossAmount", System.Data.SqlDbType.Float));
				sqlComm.Parameters["@GrossAmount"].Value = dblNetAmount + dblVATAmount;

				sqlComm.Parameters.Add(new SqlParameter("@VATID", System.Data.SqlDbType.Int));
				sqlComm.Parameters["@VATID"].Value = intVATID;

				// The header links to no VAT row, so VATRefID is 0. Only Analysis lines point at
				// their VAT line.
				sqlComm.Parameters.Add(new SqlParameter("@VATRefID", System.Data.SqlDbType.Int));
				sqlComm.Parameters["@VATRefID"].Value = 0;

				sqlComm.Parameters.Add(new SqlParameter("@VATCode", System.Data.SqlDbType.VarChar));
				sqlComm.Parameters["@VATCode"].Value = strVATCode;

				sqlComm.Parameters.Add(new SqlParameter("@VATRate", System.Data.SqlDbType.Float));
				sqlComm.Parameters["@VATRate"].Value = dblVATRate;

				sqlComm.Parameters.Add(new SqlParameter("@Narration", System.Data.SqlDbType.VarChar));
				sqlComm.Parameters["@Narration"].Value = strNarration;

				sqlComm.Parameters.Add(new SqlParameter("@ConversionRate", System.Data.SqlDbType.Float));
				sqlComm.Parameters["@ConversionRate"].Value = this.ConversionRate;

				sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", System.Data.SqlDbType.Int));
				sqlComm.Parameters["@CreatedBy"].Value = intUserID;

				sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", System.Data.SqlDbType.DateTime));
				// DateTime.Today has no time part, so CreatedOn records the day only.
				sqlComm.Parameters["@CreatedOn"].Value  = DateTime.Today;

				// The batch returns the SELECT @@IDENTITY row. If it returned no row, intID would
				// keep whatever value it held before the call.
				sqlReader = sqlComm.ExecuteReader();
				if (sqlReader.Read()) intID = Convert.ToInt32(sqlReader["ID"]); 
				// The reader is closed before the balance helpers run, because a connection cannot
				// run another command while a data reader on it is open unless multiple active
				// result sets are enabled.
				sqlReader.Close();

				// Update nominal and supplier balances
				if (strJournalType == "Debit" || strJournalType == "Op. Bal (Dr.)" ||  strJournalType == "OpBal(Dr)NoVAT" || strJournalType == "Loss")
				{
					// Period 9999 marks a future period, so the nominal balance is not moved for
					// it. Currency adjustments do not move the supplier balance.
					if (intPeriodNo != 9999)
						Functions.UpdateNomAnalBalance(sqlComm, intNominalID, this.dblGrossAmount, 0);
					if (strFromPosting !="Supp Currency Adj")
						Functions.UpdateSupplierBalance(sqlComm, intSupplierID, this.dblGrossAmount);
				}
				else
				{
					// The other purposes pass the gross as the helper's last argument instead, and
					// give the supplier the negated gross; for example, a gross of 120 is passed
					// as -120.
					if (intPeriodNo != 9999)
						Functions.UpdateNomAnalBalance(sqlComm, intNominalID, 0, this.dblGrossAmount);
					if (strFromPosting !="Supp Currency Adj")
						Functions.UpdateSupplierBalance(sqlComm, intSupplierID, ((-1) * this.dblGrossAmount));
				}

				// Only a transaction this call opened is committed here. Inside an outer
				// transaction, the caller's CommitTransaction finishes the work.
				if (boolInTran == false)
				{
					sqlTran.Commit();
					sqlComm.Dispose();
					sqlConn.Close();
				}

				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				return true;
			}
			catch(Exception ex)
			{
				// Inside an outer transaction nothing is rolled back or closed here, and the open
				// transaction is left to the caller's RollbackTransaction.
				strErrMsg = ex.ToString();			
				if (boolInTran == false)
				{
					// After a commit or a rollback, a SqlTransaction's Connection is null, so this
					// check avoids rolling back a transaction that has already finished.
					if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
					if (sqlReader != null) sqlReader.Close();
					if (sqlComm != null) sqlComm.Dispose();
					sqlConn.Close();
				}
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				return false;			
			}





		}
		/// <summary>
		/// Posts one split line of the journal. It writes a VAT line (except for currency
		/// adjustments), then an Analysis line, and then adds the split into the Control line for
		/// its cost centre. It is meant to be called once per split after InsertData, with
		/// intTranID already set. The strYearFlag parameter hides the field of the same name.
		/// </summary>
		public bool InsertNomAnalSplitData(double SplitNetAmount, double SplitVATAmount, int VATID, string VATCode, double VATRate, int AnalysisID, int CostCentreID, int  VATControlID, string Notes, string strYearFlag)
		{
			string strSQL;
			// Identity of the VAT line written below. The Analysis line stores it as VATRefID so
			// that the two can be read back as a pair.
			int intJournalID = 0;
			// Number of Control lines already on this TranID and cost centre. It decides between
			// updating the Control line and inserting one.
			int intVatT = 0;
			SqlDataReader sqlReader=null;
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			try
			{
				// Open Connection
				if (boolInTran == false)
				{
					// Same own-transaction setup as InsertData, used when no outer transaction is
					// open.
					if (sqlConn.State == System.Data.ConnectionState.Open)
					{
						sqlConn.Close();
					}
                    sqlConn.Open(); sqlTran = sqlConn.BeginTransaction();
					sqlComm = new SqlCommand();
					sqlComm.Connection = sqlConn;
					sqlComm.Transaction = sqlTran;
				}

				// Currency adjustments carry no VAT, so no VAT line is written for them. In that
				// case intJournalID stays 0, and the Analysis line's VATRefID is 0.
				if (strFromPosting !="Supp Currency Adj")
				{

					// Unlike the header, the VAT line also records CostCentreID and the trimmed
					// YearFlag argument, and its identity is read back.
					strSQL = "INSERT INTO Journal (TranID, DocNo, DocDate, RefNo, TranDate, PeriodNo, ";
					strSQL += "TranType, TranSubType, Purpose, SupplierID, NominalID, AnalysisID, CostCentreID, ";
					strSQL += "Debit, Credit, NetAmount, VATAmount, GrossAmount, VATID, ";
					strSQL += "VATRefID, VATCode, VATRate, Narration,ConversionRate, CreatedBy, ";
					strSQL += "CreatedOn,YearFlag) ";
					strSQL += "Values (@TranID, @DocNo, @DocDate, @RefNo, @TranDate, @PeriodNo, ";
					strSQL += "@TranType, @TranSubType, @Purpose, @SupplierID, @NominalID, @AnalysisID, @CostCentreID,";
					strSQL += "@Debit, @Credit, @NetAmount, @VATAmount, @GrossAmount, @VATID, ";
					strSQL += "@VATRefID, @VATCode, @VATRate, @Narration,@ConversionRate, @CreatedBy, ";
					strSQL += "@CreatedOn,@YearFlag) ";
					strSQL += "SELECT @@IDENTITY AS ID";
					sqlComm.CommandText = strSQL;
					sqlComm.Parameters.Clear();

					// All parameters are declared first and given values below by name, so any
					// column added to the SQL text needs both a declaration and an assignment.
					sqlComm.Parameters.Add(new SqlParameter("@TranID", System.Data.SqlDbType.Int));
					sqlComm.Parameters.Add(new SqlParameter("@DocNo", System.Data.SqlDbType.VarChar));
					sqlComm.Parameters.Add(new SqlParameter("@DocDate", System.Data.SqlDbType.DateTime));
					sqlComm.Parameters.Add(new SqlParameter("@RefNo", System.Data.SqlDbType.VarChar));
					sqlComm.Parameters.Add(new SqlParameter("@TranDate", System.Data.SqlDbType.DateTime));
					sqlComm.Parameters.Add(new SqlParameter("@PeriodNo", System.Data.SqlDbType.Int));
					sqlComm.Parameters.Add(new SqlParameter("@TranType", System.Data.SqlDbType.VarChar));
					sqlComm.Parameters.Add(new SqlParameter("@TranSubType", System.Data.SqlDbType.VarChar));
					sqlComm.Parameters.Add(new SqlParameter("@Purpose", System.Data.SqlDbType.VarChar));
					sqlComm.Parameters.Add(new SqlParameter("@SupplierID", System.Data.SqlDbType.Int));
					sqlComm.Parameters.Add(new SqlParameter("@NominalID", System.Data.SqlDbType.Int));
					sqlComm.Parameters.Add(new SqlParameter("@AnalysisID", System.Data.SqlDbType.Int));
					sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", System.Data.SqlDbType.Int));
					sqlComm.Parameters.Add(new SqlParameter("@Debit", System.Data.SqlDbType.Float));
					sqlComm.Parameters.Add(new SqlParameter("@Credit", System.Data.SqlDbType.Float));
					sqlComm.Parameters.Add(new SqlParameter("@NetAmount", System.Data.SqlDbType.Float));
					sqlComm.Parameters.Add(new SqlParameter("@VATAmount", System.Data.SqlDbType.Float));
					sqlComm.Parameters.Add(new SqlParameter("@GrossAmount", System.Data.SqlDbType.Float));
					sqlComm.Parameters.Add(new SqlParameter("@VATID", System.Data.SqlDbType.Int));
					sqlComm.Parameters.Add(new SqlParameter("@VATRefID", System.Data.SqlDbType.Int));
					sqlComm.Parameters.Add(new SqlParameter("@VATCode", System.Data.SqlDbType.VarChar));
					sqlComm.Parameters.Add(new SqlParameter("@VATRate", System.Data.SqlDbType.Float));
					sqlComm.Parameters.Add(new SqlParameter("@Narration", System.Data.SqlDbType.VarChar));
					sqlComm.Parameters.Add(new SqlParameter("@ConversionRate", System.Data.SqlDbType.Float));
					sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", System.Data.SqlDbType.Int));
					sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", System.Data.SqlDbType.DateTime));
					// On the VAT line, NominalID takes VATControlID and AnalysisID takes the
					// header nominal, so the VAT control account is the posting account and the
					// header nominal is kept alongside it.
					sqlComm.Parameters.Add(new SqlParameter("@YearFlag", System.Data.SqlDbType.VarChar));

					// @TranID
					sqlComm.Parameters["@TranID"].Value = intTranID;

					// @DocNo
					sqlComm.Parameters["@DocNo"].Value = strJournalNo;

					//@DocDate
					if (this.dtTranDate == Convert.ToDateTime(null))
					{
						sqlComm.Parameters["@DocDate"].Value = System.DBNull.Value;
					}
					else
					{
						sqlComm.Parameters["@DocDate"].Value = dtTranDate;
					}
					// @RefNo
					sqlComm.Parameters["@RefNo"].Value = strRefNo;

					//@TranDate
					if (this.dtTranDate == Convert.ToDateTime(null))
					{
						sqlComm.Parameters["@TranDate"].Value = System.DBNull.Value;
					}
					else
					{
						sqlComm.Parameters["@TranDate"].Value = dtTranDate;
					}
					// @PeriodNo
					sqlComm.Parameters["@PeriodNo"].Value = intPeriodNo;
					// @TranType
					if (strFromPosting =="Supp Currency Adj")
						sqlComm.Parameters["@TranType"].Value = "Supp Currency Adj";
					else
						sqlComm.Parameters["@TranType"].Value = "Purchase Journal";

					//@TranSubType
					sqlComm.Parameters["@TranSubType"].Value = "VAT";

					// @Purpose
					sqlComm.Parameters["@Purpose"].Value = strJournalType;

					// @SupplierID
					sqlComm.Parameters["@SupplierID"].Value = intSupplierID;

					// @NominalID
					sqlComm.Parameters["@NominalID"].Value = VATControlID;

					// @AnalysisID
					sqlComm.Parameters["@AnalysisID"].Value = intNominalID;

					// @CostCentreID
					sqlComm.Parameters["@CostCentreID"].Value = CostCentreID;

					// The split lines post on the opposite side from the header. For debit-type
					// purposes the header is written as a credit, so the VAT and Analysis lines
					// are written as debits, and the nominal balances are moved to keep both sides
					// equal.
					if (strJournalType == "Debit" || strJournalType == "Op. Bal (Dr.)" ||  strJournalType == "OpBal(Dr)NoVAT" ||  strJournalType == "Loss")
					{
						// @Debit
						sqlComm.Parameters["@Debit"].Value = SplitVATAmount;
						// @Credit
						sqlComm.Parameters["@Credit"].Value = 0;
					}
					else
					{
						// @Debit
						sqlComm.Parameters["@Debit"].Value = 0;
						// @Credit
						sqlComm.Parameters["@Credit"].Value = SplitVATAmount;
				}

					// @NetAmount
					sqlComm.Parameters["@NetAmount"].Value = SplitNetAmount;

					// @VATAmount
					sqlComm.Parameters["@VATAmount"].Value = SplitVATAmount;
				
					// @GrossAmount
					sqlComm.Parameters["@GrossAmount"].Value = SplitNetAmount + SplitVATAmount;

					// @VATID
					sqlComm.Parameters["@VATID"].Value = VATID;

					// @VATRefID
					sqlComm.Parameters["@VATRefID"].Value = 0;

					// @VATCode
					sqlComm.Parameters["@VATCode"].Value = VATCode;

					// @VATRate
					sqlComm.Parameters["@VATRate"].Value = VATRate;

					// @Narration
					sqlComm.Parameters["@Narration"].Value = Notes;

					// ConversionRate comes from the object, not from the split, so every line
					// written by one call carries the same rate.
					sqlComm.Parameters["@ConversionRate"].Value = this.ConversionRate;
			
					// @CreatedBy
					sqlComm.Parameters["@CreatedBy"].Value = intUserID;

					// @CreatedOn
					sqlComm.Parameters["@CreatedOn"].Value  = DateTime.Today;

					// @YearFlag
					sqlComm.Parameters["@YearFlag"].Value  = strYearFlag.Trim();

					// ExecuteReader is used so that the trailing SELECT @@IDENTITY can be read. If
					// no row comes back, intJournalID stays 0.
					sqlReader = sqlComm.ExecuteReader();
					if (sqlReader.Read()) intJournalID = Convert.ToInt32(sqlReader["ID"]); 
					// The reader is closed before the balance call, which reuses the same command
					// and connection.
					sqlReader.Close();

					// Update control balances
					
					if (intPeriodNo != 9999)
					{
						// The VAT control account moves by the split VAT only, with arguments in
						// the opposite order from the header's call in InsertData, and not at all
						// for period 9999.
						if (strJournalType == "Debit" || strJournalType == "Op. Bal (Dr.)" ||  strJournalType == "OpBal(Dr)NoVAT" || strJournalType == "Loss")
							Functions.UpdateNomAnalBalance(sqlComm, VATControlID, 0, SplitVATAmount);
						else
							Functions.UpdateNomAnalBalance(sqlComm, VATControlID, SplitVATAmount, 0);
					}

				}

				// Analysis line
				strSQL = "INSERT INTO Journal (TranID, DocNo, DocDate, RefNo, TranDate, PeriodNo, ";
				// The Analysis line posts the split net under the split's AnalysisID, which is
				// stored as NominalID. The header nominal goes again into the AnalysisID column,
				// and the VAT line's identity goes into VATRefID.
				strSQL += "TranType, TranSubType, Purpose, SupplierID, NominalID, AnalysisID, CostCentreID, ";
				strSQL += "Debit, Credit, NetAmount, VATAmount, GrossAmount, VATID, ";
				strSQL += "VATRefID, VATCode, VATRate, Narration,ConversionRate, CreatedBy, ";
				strSQL += "CreatedOn,YearFlag) ";
				strSQL += "Values (@TranID, @DocNo, @DocDate, @RefNo, @TranDate, @PeriodNo, ";
				strSQL += "@TranType, @TranSubType, @Purpose, @SupplierID, @NominalID, @AnalysisID, @CostCentreID, ";
				strSQL += "@Debit, @Credit, @NetAmount, @VATAmount, @GrossAmount, @VATID, ";
				strSQL += "@VATRefID, @VATCode, @VATRate, @Narration,@ConversionRate, @CreatedBy, ";
				strSQL += "@CreatedOn,@YearFlag) ";
				sqlComm.CommandText = strSQL;
				// Clearing is needed because the VAT insert's parameters, or those left by a
				// balance helper, may still be on the shared command.
				sqlComm.Parameters.Clear();

				sqlComm.Parameters.Add(new SqlParameter("@TranID", System.Data.SqlDbType.Int));
				sqlComm.Parameters.Add(new SqlParameter("@DocNo", System.Data.SqlDbType.VarChar));
				sqlComm.Parameters.Add(new SqlParameter("@DocDate", System.Data.SqlDbType.DateTime));
				sqlComm.Parameters.Add(new SqlParameter("@RefNo", System.Data.SqlDbType.VarChar));
				sqlComm.Parameters.Add(new SqlParameter("@TranDate", System.Data.SqlDbType.DateTime));
				sqlComm.Parameters.Add(new SqlParameter("@PeriodNo", System.Data.SqlDbType.Int));
				sqlComm.Parameters.Add(new SqlParameter("@TranType", System.Data.SqlDbType.VarChar));
				sqlComm.Parameters.Add(new SqlParameter("@TranSubType", System.Data.SqlDbType.VarChar));
				sqlComm.Parameters.Add(new SqlParameter("@Purpose", System.Data.SqlDbType.VarChar));
				sqlComm.Parameters.Add(new SqlParameter("@SupplierID", System.Data.SqlDbType.Int));
				sqlComm.Parameters.Add(new SqlParameter("@NominalID", System.Data.SqlDbType.Int));
				sqlComm.Parameters.Add(new SqlParameter("@AnalysisID", System.Data.SqlDbType.Int));
				sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", System.Data.SqlDbType.Int));
				sqlComm.Parameters.Add(new SqlParameter("@Debit", System.Data.SqlDbType.Float));
				sqlComm.Parameters.Add(new SqlParameter("@Credit", System.Data.SqlDbType.Float));
				sqlComm.Parameters.Add(new SqlParameter("@NetAmount", System.Data.SqlDbType.Float));
				sqlComm.Parameters.Add(new SqlParameter("@VATAmount", System.Data.SqlDbType.Float));
				sqlComm.Parameters.Add(new SqlParameter("@GrossAmount", System.Data.SqlDbType.Float));
				sqlComm.Parameters.Add(new SqlParameter("@VATID", System.Data.SqlDbType.Int));
				sqlComm.Parameters.Add(new SqlParameter("@VATRefID", System.Data.SqlDbType.Int));
				sqlComm.Parameters.Add(new SqlParameter("@VATCode", System.Data.SqlDbType.VarChar));
				sqlComm.Parameters.Add(new SqlParameter("@VATRate", System.Data.SqlDbType.Float));
				sqlComm.Parameters.Add(new SqlParameter("@Narration", System.Data.SqlDbType.VarChar));
				sqlComm.Parameters.Add(new SqlParameter("@ConversionRate", System.Data.SqlDbType.Float));
				sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", System.Data.SqlDbType.Int));
				sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", System.Data.SqlDbType.DateTime));
				sqlComm.Parameters.Add(new SqlParameter("@YearFlag", System.Data.SqlDbType.VarChar));

				// @TranID
				sqlComm.Parameters["@TranID"].Value = intTranID;

				// @DocNo
				sqlComm.Parameters["@DocNo"].Value = strJournalNo;

				//@DocDate
				if (this.dtTranDate == Convert.ToDateTime(null))
				{
					sqlComm.Parameters["@DocDate"].Value = System.DBNull.Value;
				}
				else
				{
					sqlComm.Parameters["@DocDate"].Value = dtTranDate;
				}
				// @RefNo
				sqlComm.Parameters["@RefNo"].Value = strRefNo;

				//@TranDate
				if (this.dtTranDate == Convert.ToDateTime(null))
				{
					sqlComm.Parameters["@TranDate"].Value = System.DBNull.Value;
				}
				else
				{
					sqlComm.Parameters["@TranDate"].Value = dtTranDate;

				}
				// @PeriodNo
				sqlComm.Parameters["@PeriodNo"].Value = intPeriodNo;
				// @TranType
				if (strFromPosting =="Supp Currency Adj")
					sqlComm.Parameters["@TranType"].Value = "Supp Currency Adj";
				else
					sqlComm.Parameters["@TranType"].Value = "Purchase Journal";

				//@TranSubType
				sqlComm.Parameters["@TranSubType"].Value = "Analysis";

				// @Purpose
				sqlComm.Parameters["@Purpose"].Value = strJournalType;

				// @SupplierID
				sqlComm.Parameters["@SupplierID"].Value = intSupplierID;

				// @NominalID
				sqlComm.Parameters["@NominalID"].Value = AnalysisID;

				// @AnalysisID
				sqlComm.Parameters["@AnalysisID"].Value = intNominalID;

				// @CostCentreID
				sqlComm.Parameters["@CostCentreID"].Value = CostCentreID;

				// Same side as the VAT line, debit for debit-type purposes and credit otherwise,
				// with the split net as the amount.
				if (strJournalType == "Debit" || strJournalType == "Op. Bal (Dr.)"  ||  strJournalType == "OpBal(Dr)NoVAT" || strJournalType == "Loss")
				{
					// @Debit
					sqlComm.Parameters["@Debit"].Value = SplitNetAmount;
					// @Credit
					sqlComm.Parameters["@Credit"].Value = 0;
				}
				else
				{
					// @Debit
					sqlComm.Parameters["@Debit"].Value = 0;
					// @Credit
					sqlComm.Parameters["@Credit"].Value = SplitNetAmount;
				}

				// @NetAmount
				sqlComm.Parameters["@NetAmount"].Value = SplitNetAmount;

				// @VATAmount
				sqlComm.Parameters["@VATAmount"].Value = SplitVATAmount;
				
				// @GrossAmount
				sqlComm.Parameters["@GrossAmount"].Value = SplitNetAmount + SplitVATAmount;

				// @VATID
				sqlComm.Parameters["@VATID"].Value = VATID;

				// @VATRefID
				sqlComm.Parameters["@VATRefID"].Value  = intJournalID;

				// @VATCode
				sqlComm.Parameters["@VATCode"].Value = VATCode;

				// @VATRate
				sqlComm.Parameters["@VATRate"].Value = VATRate;

				// @Narration
				sqlComm.Parameters["@Narration"].Value = Notes;

				sqlComm.Parameters["@ConversionRate"].Value = this.ConversionRate;

				// @CreatedBy
				sqlComm.Parameters["@CreatedBy"].Value = intUserID;

				// @CreatedOn
				sqlComm.Parameters["@CreatedOn"].Value  = DateTime.Today;

				// @YearFlag
				sqlComm.Parameters["@YearFlag"].Value  = strYearFlag.Trim();

				// No identity is needed for the Analysis line, so it runs as a plain non-query.
				sqlComm.ExecuteNonQuery();

				if (intPeriodNo != 9999)
				{
					// The split's analysis nominal moves by the net only, while the VAT went to
					// the VAT control account above. The helper is again skipped for period 9999.
					if (strJournalType == "Debit" || strJournalType == "Op. Bal (Dr.)" ||  strJournalType == "OpBal(Dr)NoVAT" || strJournalType == "Loss")
						Functions.UpdateNomAnalBalance(sqlComm, AnalysisID, 0, SplitNetAmount);
					else
						Functions.UpdateNomAnalBalance(sqlComm, AnalysisID, SplitNetAmount, 0);
				}


				// One Control line exists per TranID and cost centre. The first split on a cost
				// centre inserts it, and later splits on the same cost centre add to it. For
				// example, splits of 100 and 50 on cost centre 3 leave a single Control line with
				// a gross of 150.
				strSQL = "SELECT Count(ID) TotRec FROM Journal ";
				// The count is limited to this TranID, the TranType of this posting kind and the
				// cost centre, so Control lines with the same TranID number under a different type
				// are not counted.
				strSQL += "WHERE TranID = @TranID ";
				if (strFromPosting =="Supp Currency Adj")
					strSQL += "AND TranType = 'Supp Currency Adj' ";
				else
					strSQL += "AND TranType = 'Purchase Journal' ";
				strSQL += "AND TranSubType = 'Control' AND CostCentreID = @CostCentreID ";
				sqlComm.CommandText = strSQL;
				sqlComm.Parameters.Clear();
				sqlComm.Parameters.Add(new SqlParameter("@TranID", System.Data.SqlDbType.Int));
				sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", System.Data.SqlDbType.Int));

				sqlComm.Parameters["@TranID"].Value = intTranID;
				sqlComm.Parameters["@CostCentreID"].Value = CostCentreID;

				// The reader is closed before the update or insert that follows on the same
				// connection.
				sqlReader = sqlComm.ExecuteReader();
				if (sqlReader.Read()) intVatT = Convert.ToInt32(sqlReader["TotRec"]);
				sqlReader.Close();
				
				// Any count above zero takes the update path. A count above one would add the
				// split to every matching Control row.
				if (intVatT > 0)
				{
					// The amounts are added onto the existing values, while YearFlag and
					// ConversionRate are overwritten with this call's values.
					strSQL = "UPDATE Journal SET Debit = Debit + @Debit, Credit = Credit + @Credit, ";
					strSQL += "NetAmount = NetAmount + @NetAmount, VATAmount = VATAmount + @VATAmount, ";
					strSQL += "GrossAmount = GrossAmount + @GrossAmount,YearFlag=@YearFlag,ConversionRate=@ConversionRate ";
					strSQL += "WHERE TranID = @TranID ";
					if (strFromPosting =="Supp Currency Adj")
						strSQL += "AND TranType = 'Supp Currency Adj' ";
					else
						strSQL += "AND TranType = 'Purchase Journal' ";
					strSQL += "AND TranSubType = 'Control' AND CostCentreID = @CostCentreID ";

					sqlComm.CommandText = strSQL;
					sqlComm.Parameters.Clear();

					sqlComm.Parameters.Add(new SqlParameter("@TranID", System.Data.SqlDbType.Int));
					sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", System.Data.SqlDbType.Int));
					sqlComm.Parameters.Add(new SqlParameter("@Debit", System.Data.SqlDbType.Float));
					sqlComm.Parameters.Add(new SqlParameter("@Credit", System.Data.SqlDbType.Float));
					sqlComm.Parameters.Add(new SqlParameter("@NetAmount", System.Data.SqlDbType.Float));
					sqlComm.Parameters.Add(new SqlParameter("@VATAmount", System.Data.SqlDbType.Float));
					sqlComm.Parameters.Add(new SqlParameter("@GrossAmount", System.Data.SqlDbType.Float));
					sqlComm.Parameters.Add(new SqlParameter("@YearFlag", System.Data.SqlDbType.VarChar));
					sqlComm.Parameters.Add(new SqlParameter("@ConversionRate", System.Data.SqlDbType.Float));

					sqlComm.Parameters["@TranID"].Value = intTranID;
					sqlComm.Parameters["@CostCentreID"].Value = CostCentreID;

					// This first assignment is always replaced by one of the two branches below.
					sqlComm.Parameters["@Debit"].Value = SplitNetAmount + SplitVATAmount;
					if (strJournalType == "Debit" || strJournalType == "Op. Bal (Dr.)" ||  strJournalType == "OpBal(Dr)NoVAT" ||  strJournalType == "Loss")
					{
						sqlComm.Parameters["@Debit"].Value = 0;
						sqlComm.Parameters["@Credit"].Value = SplitNetAmount + SplitVATAmount;
					}
					else
					{
						sqlComm.Parameters["@Debit"].Value = SplitNetAmount + SplitVATAmount;
						sqlComm.Parameters["@Credit"].Value = 0;
					}


					// NetAmount, VATAmount and GrossAmount grow by the split's own values whatever
					// the purpose. Only Debit and Credit depend on the side.
					sqlComm.Parameters["@NetAmount"].Value = SplitNetAmount;
					sqlComm.Parameters["@VATAmount"].Value =  SplitVATAmount;
					sqlComm.Parameters["@GrossAmount"].Value = SplitNetAmount + SplitVATAmount;

					sqlComm.Parameters["@YearFlag"].Value  = strYearFlag.Trim();
					sqlComm.Parameters["@ConversionRate"].Value  = this.ConversionRate;
					
					sqlComm.ExecuteNonQuery();
				}
				else
				{
					
					// This is the first split on this cost centre, so a new Control line is
					// created with the header's nominal and analysis IDs.
					strSQL = "INSERT INTO Journal (TranID, DocNo, DocDate, RefNo, TranDate, PeriodNo, ";
					strSQL += "TranType, TranSubType, Purpose, SupplierID, NominalID, AnalysisID, CostCentreID, ";
					strSQL += "Debit, Credit, NetAmount, VATAmount, GrossAmount, VATID, ";
					strSQL += "VATRefID, VATCode, VATRate, Narration,ConversionRate, CreatedBy, ";
					strSQL += "CreatedOn,YearFlag) ";
					strSQL += "Values (@TranID, @DocNo, @DocDate, @RefNo, @TranDate, @PeriodNo, ";
					strSQL += "@TranType, @TranSubType, @Purpose, @SupplierID, @NominalID, @AnalysisID, @CostCentreID, ";
					strSQL += "@Debit, @Credit, @NetAmount, @VATAmount, @GrossAmount, @VATID, ";
					strSQL += "@VATRefID, @VATCode, @VATRate, @Narration,@ConversionRate, @CreatedBy, ";
					strSQL += "@CreatedOn,@YearFlag) ";
					sqlComm.CommandText = strSQL;
					sqlComm.Parameters.Clear();

					sqlComm.Parameters.Add(new SqlParameter("@TranID", System.Data.SqlDbType.Int));
					sqlComm.Parameters.Add(new SqlParameter("@DocNo", System.Data.SqlDbType.VarChar));
					sqlComm.Parameters.Add(new SqlParameter("@DocDate", System.Data.SqlDbType.DateTime));
					sqlComm.Parameters.Add(new SqlParameter("@RefNo", System.Data.SqlDbType.VarChar));
					sqlComm.Parameters.Add(new SqlParameter("@TranDate", System.Data.SqlDbType.DateTime));
					sqlComm.Parameters.Add(new SqlParameter("@PeriodNo", System.Data.SqlDbType.Int));
					sqlComm.Parameters.Add(new SqlParameter("@TranType", System.Data.SqlDbType.VarChar));
					sqlComm.Parameters.Add(new SqlParameter("@TranSubType", System.Data.SqlDbType.VarChar));
					sqlComm.Parameters.Add(new SqlParameter("@Purpose", System.Data.SqlDbType.VarChar));
					sqlComm.Parameters.Add(new SqlParameter("@SupplierID", System.Data.SqlDbType.Int));
					sqlComm.Parameters.Add(new SqlParameter("@NominalID", System.Data.SqlDbType.Int));
					sqlComm.Parameters.Add(new SqlParameter("@AnalysisID", System.Data.SqlDbType.Int));
					sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", System.Data.SqlDbType.Int));
					sqlComm.Parameters.Add(new SqlParameter("@Debit", System.Data.SqlDbType.Float));
					sqlComm.Parameters.Add(new SqlParameter("@Credit", System.Data.SqlDbType.Float));
					sqlComm.Parameters.Add(new SqlParameter("@NetAmount", System.Data.SqlDbType.Float));
					sqlComm.Parameters.Add(new SqlParameter("@VATAmount", System.Data.SqlDbType.Float));
					sqlComm.Parameters.Add(new SqlParameter("@GrossAmount", System.Data.SqlDbType.Float));
					sqlComm.Parameters.Add(new SqlParameter("@VATID", System.Data.SqlDbType.Int));
					sqlComm.Parameters.Add(new SqlParameter("@VATRefID", System.Data.SqlDbType.Int));
					sqlComm.Parameters.Add(new SqlParameter("@VATCode", System.Data.SqlDbType.VarChar));
					sqlComm.Parameters.Add(new SqlParameter("@VATRate", System.Data.SqlDbType.Float));
					sqlComm.Parameters.Add(new SqlParameter("@Narration", System.Data.SqlDbType.VarChar));
					sqlComm.Parameters.Add(new SqlParameter("@ConversionRate", System.Data.SqlDbType.Float));
					sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", System.Data.SqlDbType.Int));
					sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", System.Data.SqlDbType.DateTime));
					sqlComm.Parameters.Add(new SqlParameter("@YearFlag", System.Data.SqlDbType.VarChar));


					// @TranID
					sqlComm.Parameters["@TranID"].Value = intTranID;

					// @DocNo
					sqlComm.Parameters["@DocNo"].Value = strJournalNo;

					//@DocDate
					if (this.dtTranDate == Convert.ToDateTime(null))
					{
						sqlComm.Parameters["@DocDate"].Value = System.DBNull.Value;
					}
					else
					{
						sqlComm.Parameters["@DocDate"].Value = dtTranDate;
					}
					// @RefNo
					sqlComm.Parameters["@RefNo"].Value = strRefNo;


					//@TranDate
					if (this.dtTranDate == Convert.ToDateTime(null))
					{
						sqlComm.Parameters["@TranDate"].Value = System.DBNull.Value;
					}
					else
					{
						sqlComm.Parameters["@TranDate"].Value = dtTranDate;
					}
					// @PeriodNo
					sqlComm.Parameters["@PeriodNo"].Value = intPeriodNo;
					// @TranType
					if (strFromPosting =="Supp Currency Adj")
						sqlComm.Parameters["@TranType"].Value = "Supp Currency Adj";
					else
						sqlComm.Parameters["@TranType"].Value = "Purchase Journal";

					//@TranSubType
					sqlComm.Parameters["@TranSubType"].Value = "Control";

					// @Purpose
					sqlComm.Parameters["@Purpose"].Value = strJournalType;

					// @SupplierID
					sqlComm.Parameters["@SupplierID"].Value = intSupplierID;

					// @NominalID
					sqlComm.Parameters["@NominalID"].Value = this.intNominalID;

					// @AnalysisID
					sqlComm.Parameters["@AnalysisID"].Value = intAnalysisID;

					// @CostCentreID
					sqlComm.Parameters["@CostCentreID"].Value = CostCentreID;

					// The Control line takes the same side as the header: credit for debit-type
					// purposes, debit otherwise. It carries the full gross of the split (net plus
					// VAT).
					if (strJournalType == "Debit" || strJournalType == "Op. Bal (Dr.)" ||  strJournalType == "OpBal(Dr)NoVAT" ||  strJournalType == "Loss")
					{
						// @Debit
						sqlComm.Parameters["@Debit"].Value = 0;
						// @Credit
						sqlComm.Parameters["@Credit"].Value = SplitNetAmount + SplitVATAmount;
					}
					else
					{
						// @Debit
						sqlComm.Parameters["@Debit"].Value = SplitNetAmount + SplitVATAmount;
						// @Credit
						sqlComm.Parameters["@Credit"].Value = 0;
					}

					// @NetAmount
					sqlComm.Parameters["@NetAmount"].Value = SplitNetAmount;

					// @VATAmount
					sqlComm.Parameters["@VATAmount"].Value = SplitVATAmount;
				
					// @GrossAmount
					sqlComm.Parameters["@GrossAmount"].Value = SplitNetAmount + SplitVATAmount;

					// @VATID
					sqlComm.Parameters["@VATID"].Value = 0;

					// @VATRefID
					sqlComm.Parameters["@VATRefID"].Value  = 0;

					// @VATCode
					sqlComm.Parameters["@VATCode"].Value = "";

					// @VATRate
					sqlComm.Parameters["@VATRate"].Value = 0;

					// @Narration
					sqlComm.Parameters["@Narration"].Value = strNarration;

					// Control lines take the header narration, not the split's Notes, which is why
					// UpdateHeaderData later rewrites their Narration along with the header's.
					sqlComm.Parameters["@ConversionRate"].Value = this.ConversionRate;

					// @CreatedBy
					sqlComm.Parameters["@CreatedBy"].Value = intUserID;

					// @CreatedOn
					sqlComm.Parameters["@CreatedOn"].Value  = DateTime.Today;

					// @YearFlag
					sqlComm.Parameters["@YearFlag"].Value  = strYearFlag.Trim() ;

					// No balance helper is called for the Control line. InsertData already moved
					// the header nominal by the full gross.
					sqlComm.ExecuteNonQuery();
				}
				
				// Commits only when this call opened the transaction.
				if (boolInTran == false)
				{
					sqlTran.Commit();
					sqlComm.Dispose();
					sqlConn.Close();
				}

				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				return true;
			}
			catch(Exception ex)
			{
				// As in InsertData, an outer transaction is left open for the caller. Rows already
				// inserted by this call stay pending in it until the caller commits or rolls back.
				strErrMsg = ex.ToString();			
				if (boolInTran == false)
				{
					if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();

					if (sqlReader != null) sqlReader.Close();
					if (sqlComm != null) sqlComm.Dispose();
					sqlConn.Close();
				}
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				return false;			
			}





		}

		/// <summary>
		/// Allocates AllocAmount of this journal against one open document. It writes an Allocation
		/// row, raises AllocAmount on the document header and on its Control lines, and then does
		/// the same on this journal's header and Control lines. It must run after InsertData,
		/// because AdjID is taken from intID.
		/// </summary>
		public bool InsertAllocation(int InvoiceID, double AllocAmount, int SuspenseCostCentreID)
		{
			string strSQL;
			// Type, TranID, date and gross of the document being allocated against, read from that
			// document's row.
			string strDocTranType = "";
			int intDocTranID = 0;
			int intCountRec = 0;
			// dblDocTranAmount becomes the divisor for the document-side shares below.
			double dblDocTranAmount=0;
			// dblAmount is the running remainder for the current spread, and dblAmount2 is the
			// total gross of this journal's Control lines.
			double dblAmount = 0;
			double dblAmount2 = 0;

			DateTime dtDocDate=Convert.ToDateTime(null);
			SqlDataReader sqlReader = null;

			System.Data.DataTable dtDetails=null;

			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			try
			{

				// Open Connection
				if (boolInTran == false)
				{
					// Own transaction when no outer one is open, as in the other posting methods.
					if (sqlConn.State == System.Data.ConnectionState.Open)
					{
						sqlConn.Close();
					}
                    sqlConn.Open(); sqlTran = sqlConn.BeginTransaction();
					sqlComm = new SqlCommand();
					sqlComm.Connection = sqlConn;
					sqlComm.Transaction = sqlTran;
				}

				// Reads the document's TranID, type, date and gross so that its Control lines can
				// be found and shared out. If no row matches InvoiceID, these keep their defaults
				// of 0, an empty string and DateTime.MinValue.
				strSQL = "SELECT TranID, TranType, TranDate, GrossAmount FROM Journal ";
				strSQL += "WHERE ID = @ID ";
				sqlComm.CommandText = strSQL;
				sqlComm.Parameters.Clear();
				sqlComm.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
				sqlComm.Parameters["@ID"].Value = InvoiceID;


				sqlReader = sqlComm.ExecuteReader();
				// ID identifies one row, so the loop reads at most one row. When there is none,
				// the defaults stay.
				while (sqlReader.Read())
				{
					intDocTranID = Convert.ToInt32(sqlReader["TranID"]); 
					strDocTranType = Convert.ToString(sqlReader["TranType"]); 
					dtDocDate = Convert.ToDateTime(sqlReader["TranDate"]); 
					dblDocTranAmount = Convert.ToDouble(sqlReader["GrossAmount"]); 
				}
				sqlReader.Close();

				// The Allocation row names the document as DocID and this journal as AdjID. No
				// Discount value is given here, though FetchInvoiceData and ReverseAllocation read
				// Discount from this table.
				strSQL = "INSERT INTO Allocation (DocID, DocTranType, DocTranDate, AdjID, ";
				strSQL += "AdjTranType, AdjTranDate, Amount, CreatedBy, CreatedOn) ";
				strSQL += "VALUES (@DocID, @DocTranType, @DocTranDate, @AdjID, ";
				strSQL += "@AdjTranType, @AdjTranDate, @Amount, @CreatedBy, @CreatedOn) ";

				sqlComm.CommandText = strSQL;
				sqlComm.Parameters.Clear();
				sqlComm.Parameters.Add(new SqlParameter("@DocID", System.Data.SqlDbType.Int));
				sqlComm.Parameters.Add(new SqlParameter("@DocTranType", System.Data.SqlDbType.VarChar));
				sqlComm.Parameters.Add(new SqlParameter("@DocTranDate", System.Data.SqlDbType.DateTime));
				sqlComm.Parameters.Add(new SqlParameter("@AdjID", System.Data.SqlDbType.Int));
				sqlComm.Parameters.Add(new SqlParameter("@AdjTranType", System.Data.SqlDbType.VarChar));
				sqlComm.Parameters.Add(new SqlParameter("@AdjTranDate", System.Data.SqlDbType.DateTime));
				sqlComm.Parameters.Add(new SqlParameter("@Amount", System.Data.SqlDbType.Float));
				sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", System.Data.SqlDbType.VarChar));
				sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", System.Data.SqlDbType.DateTime));

				sqlComm.Parameters["@DocID"].Value = InvoiceID;
				sqlComm.Parameters["@DocTranType"].Value = strDocTranType;
				sqlComm.Parameters["@DocTranDate"].Value = dtDocDate;
				// intID must already hold this journal's header ID, from InsertData or from ID;
				// otherwise the row names a different adjustment.
				sqlComm.Parameters["@AdjID"].Value = intID;
				if (strFromPosting =="Supp Currency Adj")
					sqlComm.Parameters["@AdjTranType"].Value = "Supp Currency Adj";
				else
					sqlComm.Parameters["@AdjTranType"].Value = "Purchase Journal";
				sqlComm.Parameters["@AdjTranDate"].Value = dtTranDate;
				// The stored Amount is AllocAmount as passed, whatever boolNegativePayment says.
				sqlComm.Parameters["@Amount"].Value = AllocAmount;
				sqlComm.Parameters["@CreatedBy"].Value = intUserID;
				sqlComm.Parameters["@CreatedOn"].Value = DateTime.Today;
				sqlComm.ExecuteNonQuery();

				strSQL = "UPDATE Journal SET AllocAmount = AllocAmount + @AllocAmount ";
				strSQL += "WHERE ID = @ID ";
				sqlComm.CommandText = strSQL;
				sqlComm.Parameters.Clear();
				sqlComm.Parameters.Add(new SqlParameter("@AllocAmount", System.Data.SqlDbType.Float));
				// With boolNegativePayment set, the amount added to the document's AllocAmount is
				// negated, so the document side moves the opposite way from the allocation row
				// stored above.
				if (boolNegativePayment)
					sqlComm.Parameters["@AllocAmount"].Value = (-1) * AllocAmount;
				else
					sqlComm.Parameters["@AllocAmount"].Value = AllocAmount;
				sqlComm.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
				sqlComm.Parameters["@ID"].Value = InvoiceID;
				// Only the document's own row, found by InvoiceID, gets this update. Its Control
				// lines follow below.
				sqlComm.ExecuteNonQuery();

				// The document's Control lines are found by its own TranID and TranType, which may
				// be an invoice, a payment or a journal.
				strSQL = "SELECT ID, GrossAmount FROM Journal ";
				strSQL += "WHERE TranID = @TranID AND TranType = @TranType ";
				strSQL += "AND TranSubType = 'Control' ";
				sqlComm.CommandText = strSQL;
				sqlComm.Parameters.Clear();
				sqlComm.Parameters.Add(new SqlParameter("@TranID", System.Data.SqlDbType.Int));
				sqlComm.Parameters["@TranID"].Value = intDocTranID;
				sqlComm.Parameters.Add(new SqlParameter("@TranType", System.Data.SqlDbType.VarChar));
				sqlComm.Parameters["@TranType"].Value = strDocTranType;
				sqlReader = sqlComm.ExecuteReader();
				// The rows are copied into a DataTable because the reader must be closed before
				// the UPDATE statements can run on the same connection.
				dtDetails = new System.Data.DataTable();
				dtDetails.Columns.Add("ID",System.Type.GetType("System.Int32"));
				dtDetails.Columns.Add("Amount",System.Type.GetType("System.Double"));

				while (sqlReader.Read())
				{
					dtDetails.Rows.Add(new object[] {Convert.ToInt32(sqlReader["ID"]), 
													Convert.ToDouble(sqlReader["GrossAmount"])});
				}
				sqlReader.Close();

				// The allocated amount is spread over the document's Control lines in proportion
				// to each line's gross. Every line except the last takes its rounded share, and
				// the last takes what remains, so the shares always add up to AllocAmount exactly.
				// For example, a document gross of 100 with Control lines of 60 and 40 and an
				// allocation of 50 gives the first line 30.00 and the last 50 - 30 = 20.00.
				dblAmount = AllocAmount;

				// If the document has no Control lines, nothing is spread, and only the header
				// update above takes effect.
				foreach (System.Data.DataRow dr in dtDetails.Rows)
				{
					intCountRec = intCountRec + 1;

					strSQL = "UPDATE Journal SET AllocAmount = AllocAmount + @AllocAmount ";
					strSQL += "WHERE ID = @ID ";
					sqlComm.CommandText = strSQL;
					sqlComm.Parameters.Clear();
					// Only the last row (intCountRec == Rows.Count) takes the remainder in
					// dblAmount instead of a computed share. dblDocTranAmount is the document
					// header's gross, so a zero gross would make the shares divide by zero.
					if (intCountRec < dtDetails.Rows.Count)
					{
						sqlComm.Parameters.Add(new SqlParameter("@AllocAmount", System.Data.SqlDbType.Float));
						if (boolNegativePayment)
							sqlComm.Parameters["@AllocAmount"].Value = (-1) * Round(Convert.ToDouble(dr["Amount"]) * AllocAmount/dblDocTranAmount,2);
		
						else
							sqlComm.Parameters["@AllocAmount"].Value = Round(Convert.ToDouble(dr["Amount"]) * AllocAmount/dblDocTranAmount,2);
						// Each share is taken off the remainder after rounding, so the last line
						// absorbs the rounding. For example, Control lines of 60, 30 and 10 on a
						// gross of 100 with an allocation of 33.33 give 20.00 and 10.00, and the
						// last line gets 33.33 - 30.00 = 3.33.
						dblAmount = dblAmount - (Round(Convert.ToDouble(dr["Amount"]) * AllocAmount/dblDocTranAmount,2));
					}
					else
					{
						// With boolNegativePayment the remainder is negated too, so all the
						// document's Control lines move the same way as its header.
						sqlComm.Parameters.Add(new SqlParameter("@AllocAmount", System.Data.SqlDbType.Float));
						if (boolNegativePayment)
							sqlComm.Parameters["@AllocAmount"].Value = (-1) * Round(dblAmount,2);
						else
							sqlComm.Parameters["@AllocAmount"].Value = Round(dblAmount,2);
					}
					sqlComm.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
					sqlComm.Parameters["@ID"].Value = Convert.ToInt32(dr["ID"]);
					sqlComm.ExecuteNonQuery();
				}

				// The table is emptied but kept, because the same columns are reused below for
				// this journal's own Control lines.
				if (dtDetails != null)
					dtDetails.Clear();

				// Records the allocation against this journal's own header row, identified by
				// intID.
				strSQL = "UPDATE Journal SET AllocAmount = AllocAmount + @AllocAmount ";
				strSQL += "WHERE ID = @ID ";
				sqlComm.CommandText = strSQL;
				sqlComm.Parameters.Clear();
				sqlComm.Parameters.Add(new SqlParameter("@AllocAmount", System.Data.SqlDbType.Float));
				// This journal's header always receives the positive AllocAmount.
				// boolNegativePayment affects only the document side.
				sqlComm.Parameters["@AllocAmount"].Value = AllocAmount;
				sqlComm.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
				sqlComm.Parameters["@ID"].Value = intID;
				sqlComm.ExecuteNonQuery();

				// This journal's own Control lines are found by intTranID and the TranType of this
				// posting kind.
				strSQL = "SELECT ID, GrossAmount FROM Journal ";
				strSQL += "WHERE TranID = @TranID ";
				if (strFromPosting =="Supp Currency Adj")
					strSQL += "AND TranType = 'Supp Currency Adj' ";
				else
					strSQL += "AND TranType = 'Purchase Journal' ";
				// Rows on the cost centre passed in as SuspenseCostCentreID are left out. The
				// allocation is spread only across this journal's other Control lines.
				strSQL += "AND TranSubType = 'Control' AND CostCentreID <> @CostCentreID ";
				sqlComm.CommandText = strSQL;
				sqlComm.Parameters.Clear();
				sqlComm.Parameters.Add(new SqlParameter("@TranID", System.Data.SqlDbType.Int));
				sqlComm.Parameters["@TranID"].Value = intTranID;
				sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", System.Data.SqlDbType.Int));
				sqlComm.Parameters["@CostCentreID"].Value = SuspenseCostCentreID;
				sqlReader = sqlComm.ExecuteReader();
				// Reset before summing, so the total covers only the rows read here.
				dblAmount2 = 0;
				while (sqlReader.Read())
				{
					// dblAmount2 is the total gross of the lines being spread over. It is the
					// divisor for each share, so each line gets AllocAmount in proportion to its
					// own gross.
					dblAmount2 = dblAmount2 + Convert.ToDouble(sqlReader["GrossAmount"]);
					dtDetails.Rows.Add(new object[] {Convert.ToInt32(sqlReader["ID"]), 
													Convert.ToDouble(sqlReader["GrossAmount"])});
				}
				sqlReader.Close();

				// The remainder is reset to the full allocation for the second spread. The last
				// row again takes whatever the rounded shares leave over. For example, an
				// allocation of 10 over lines of 1, 1 and 1 gives 3.33, 3.33 and 3.34.
				dblAmount = AllocAmount;
				// The counter restarts so that the last-row test works for the second table.
				intCountRec = 0 ;
				foreach (System.Data.DataRow dr in dtDetails.Rows)
				{
					intCountRec = intCountRec + 1;

					strSQL = "UPDATE Journal SET AllocAmount = AllocAmount + @AllocAmount ";
					strSQL += "WHERE ID = @ID ";
					sqlComm.CommandText = strSQL;
					sqlComm.Parameters.Clear();
					// Only the last row takes the remainder. If no row was read, the loop never
					// runs, so a zero total in dblAmount2 is never divided by.
					if (intCountRec < dtDetails.Rows.Count)
					{
						sqlComm.Parameters.Add(new SqlParameter("@AllocAmount", System.Data.SqlDbType.Float));
						// There is no sign change here, so this journal's Control lines get
						// positive shares.
						sqlComm.Parameters["@AllocAmount"].Value = Round(Convert.ToDouble(dr["Amount"]) * AllocAmount/dblAmount2,2);
						dblAmount = dblAmount - (Round(Convert.ToDouble(dr["Amount"]) * AllocAmount/dblAmount2,2));
					}
					else
					{
						sqlComm.Parameters.Add(new SqlParameter("@AllocAmount", System.Data.SqlDbType.Float));
						sqlComm.Parameters["@AllocAmount"].Value = Round(dblAmount,2);
					}
					sqlComm.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
					sqlComm.Parameters["@ID"].Value = Convert.ToInt32(dr["ID"]);
					sqlComm.ExecuteNonQuery();
				}

				dtDetails.Dispose();
			
				// Commits only a transaction this call opened.
				if (boolInTran == false)
				{
					sqlTran.Commit();
					sqlComm.Dispose();
					sqlConn.Close();
				}

				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				return true;
			}
			catch(Exception ex)
			{
				// The error text is kept in strErrMsg. Inside an outer transaction, the Allocation
				// row and AllocAmount changes already made stay pending for the caller to roll
				// back.
				strErrMsg = ex.ToString();
				if (dtDetails != null) dtDetails.Dispose();

				if(!sqlReader.IsClosed)
				{
					if (sqlReader != null) sqlReader.Close();
				}

				if (boolInTran == false)
				{
					if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
					if (sqlReader != null) sqlReader.Close();
					if (sqlComm != null) sqlComm.Dispose();
					sqlConn.Close();
				}
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				return false;			
			}
		}

		/// <summary>
		/// Returns one row per Master Control header of this posting kind, filtered by YearFlag
		/// when TransactionYear names the current or previous year, and returns null after a
		/// SqlException. Other exceptions are not caught here and reach the caller.
		/// </summary>
		public System.Data.DataTable FetchGridData(string TransactionYear)
		{
			string strSQL;
			string strAnal;
			SqlDataReader sqlReader=null;
			System.Data.DataTable dtDetail = null;
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			try
			{
				// A new command with no transaction is used. The connection is opened only when it
				// is closed, and it is closed at the end.
				sqlComm = new SqlCommand();
				dtDetail = new System.Data.DataTable();
				sqlComm.Connection = this.sqlConn;
				// Open Connection
				if (sqlConn.State == System.Data.ConnectionState.Closed)
				{
					sqlConn.Open();
				}
				// Outer joins keep headers whose supplier, analysis, period or creator is missing.
				// Those joined columns then come back as DBNull, which Convert.ToString turns into
				// an empty string.
				strSQL = "SELECT J.ID, J.TranId, J.TranDate, J.PeriodNo, PD.PeriodDesc, ";
				strSQL += "J.DocNo, J.RefNo, J.TranType, J.SupplierID, SN.Name SupplierName, ";
				strSQL += "J.AnalysisID, N.Description AnalysisDesc, J.NetAmount, ";
				strSQL += "J.VATAmount, J.GrossAmount, J.AllocAmount, J.Purpose, ";
				strSQL += "SC.Name CreaterName, J.YearFlag ";
				strSQL += "FROM JOURNAL J ";
				strSQL += "LEFT OUTER JOIN Supplier S ON J.SupplierID = S.ID ";
				strSQL += "LEFT OUTER JOIN Name SN ON S.NameID = SN.ID ";
				strSQL += "LEFT OUTER JOIN Nominalanalysis N ON J.AnalysisID = N.ID ";
				strSQL += "LEFT OUTER JOIN PeriodsDate PD ON J.PeriodNo = PD.PeriodNo ";
				strSQL += "LEFT OUTER JOIN Staff SC ON J.CreatedBy = SC.ID ";
				// Only header rows are listed, so each journal appears once however many split
				// lines it has.
				strSQL += "WHERE J.TranSubType = 'Master Control' AND ";
				if (strFromPosting =="Supp Currency Adj")
					strSQL += "J.TranType = 'Supp Currency Adj' ";
				else
					strSQL += "J.TranType = 'Purchase Journal' ";
				// "Current Year Transactions" keeps YearFlag C, and "Previous Year Transactions"
				// keeps L. Any other text applies no year filter.
				if (TransactionYear == "Current Year Transactions")
					strSQL += "AND J.YEARFLAG = 'C' ";
				else if (TransactionYear == "Previous Year Transactions")
					strSQL += "AND J.YEARFLAG = 'L' ";
 
				
				// Columns are declared in the order the values are passed to Rows.Add below.
				// Rows.Add matches by position, so the two lists must stay in step.
				dtDetail.Columns.Add("ID",System.Type.GetType("System.Int32"));
				dtDetail.Columns.Add("TranID",System.Type.GetType("System.Int32"));
				dtDetail.Columns.Add("TranDate",System.Type.GetType("System.DateTime"));
				dtDetail.Columns.Add("DocNo",System.Type.GetType("System.String"));
				dtDetail.Columns.Add("RefNo",System.Type.GetType("System.String"));
				dtDetail.Columns.Add("JournalType",System.Type.GetType("System.String"));
				dtDetail.Columns.Add("SupplierName",System.Type.GetType("System.String"));
				dtDetail.Columns.Add("NetAmount",System.Type.GetType("System.Double"));
				dtDetail.Columns.Add("VATAmount",System.Type.GetType("System.Double"));
				dtDetail.Columns.Add("GrossAmount",System.Type.GetType("System.Double"));
				dtDetail.Columns.Add("Analysis",System.Type.GetType("System.String"));
				dtDetail.Columns.Add("AllocAmount",System.Type.GetType("System.Double"));
				dtDetail.Columns.Add("SupplierID",System.Type.GetType("System.Int32"));
				dtDetail.Columns.Add("PeriodNo",System.Type.GetType("System.Int32"));
				dtDetail.Columns.Add("PeriodDesc",System.Type.GetType("System.String"));
				dtDetail.Columns.Add("CreatedBy",System.Type.GetType("System.String"));
				dtDetail.Columns.Add("YearFlag",System.Type.GetType("System.String"));
				sqlComm.CommandText = strSQL;
				sqlReader = sqlComm.ExecuteReader();
				while (sqlReader.Read())
				{
					// Only current-year rows show a period. Period 9999 is shown as Future Period,
					// and any flag other than C is shown as Previous Year.
					if(Convert.ToString(sqlReader["YearFlag"]) == "C")
					{
						// The year flag is tested first, so a previous-year row with period 9999
						// still shows "Previous Year".
						if (Convert.ToInt32(sqlReader["PeriodNo"]) == 9999)
							this.strPeriodDesc = "Future Period";
						else
							this.strPeriodDesc = Convert.ToString(sqlReader["PeriodDesc"]);
					}
					else
					{
						this.strPeriodDesc = "Previous Year";
					}

					// A header with no analysis nominal has its analysis held in split lines, so
					// the grid shows Split Analysis instead.
					if (sqlReader["AnalysisDesc"] == System.DBNull.Value)
						strAnal = "Split Analysis";
					else
						strAnal = Convert.ToString(sqlReader["AnalysisDesc"]);

					// Stored purpose codes without VAT are expanded to their display text. Other
					// purposes are shown as stored.
					if (Convert.ToString(sqlReader["Purpose"]) == "OpBal(Dr)NoVAT")
						this.strJournalType = "Op. Bal (Dr.) without VAT";
					else if (Convert.ToString(sqlReader["Purpose"]) == "OpBal(Cr)NoVAT")
						this.strJournalType = "Op. Bal (Cr.) without VAT";
					else
						this.strJournalType = Convert.ToString(sqlReader["Purpose"]);

					// strPeriodDesc and strJournalType are the object's own fields used as scratch
					// values, so after the call they hold the last row's display text.
					dtDetail.Rows.Add(new object[] {Convert.ToInt32(sqlReader["ID"]), 
													Convert.ToInt32(sqlReader["TranID"]), 
													Convert.ToDateTime(sqlReader["TranDate"]), 
													Convert.ToString(sqlReader["DocNo"]),
													Convert.ToString(sqlReader["RefNo"]),
													this.strJournalType,
													Convert.ToString(sqlReader["SupplierName"]),
													Convert.ToDouble(sqlReader["NetAmount"]), 
													Convert.ToDouble(sqlReader["VATAmount"]), 
													Convert.ToDouble(sqlReader["GrossAmount"]), 
													strAnal, 
													Convert.ToDouble(sqlReader["AllocAmount"]), 
													Convert.ToInt32(sqlReader["SupplierID"]),
													Convert.ToInt32(sqlReader["PeriodNo"]), 
													this.strPeriodDesc, 
													Convert.ToString(sqlReader["CreaterName"]), 
													Convert.ToString(sqlReader["YearFlag"])});
				}
				// The connection is closed even if the caller had opened it before the call.
				sqlReader.Close();
				sqlComm.Dispose();
				sqlConn.Close();
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
		
				return dtDetail;
			}
			catch(SqlException ex)
			{
				// On failure the method returns null, so callers need a null check before binding
				// the result.
				ErrorMsg = ex.ToString();
				if (sqlReader != null) sqlReader.Close();
				sqlComm.Dispose();
				sqlConn.Close();
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				return null;

			}
			finally
			{

			}
		}

		
		
		/// <summary>
		/// To get all Purchase Journal data into respective variable
		/// </summary>
		/// Method Arguments :
		///Arg1: None
		/// 
		/// Return Type : true for success and false for error
		/// 
		public bool FetchData()
		{
			// Loads the single Journal row whose ID equals intID into the fields, so ID must be
			// set before the call. When no row matches, it returns false with "No Record Found".
			string strSQL;
			SqlDataReader sqlReader=null;
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			try
			{
				// The command has no transaction, and SqlClient refuses to run such a command on a
				// connection that has a pending local transaction, so this method is called
				// outside BeginTransaction.
				sqlComm = new SqlCommand();
				sqlComm.Connection = this.sqlConn;
				strSQL = "SELECT J.ID, J.TranID, J.TranDate, J.PeriodNo, PD.PeriodDesc, ";
				strSQL += "J.DocNo, J.RefNo, J.TranType, J.Purpose, J.SupplierID, ";
				strSQL += "S.Code SupplierCode, SN.Name SupplierName, J.NominalID, ";
				strSQL += "N.Description NomDesc, J.Debit, J.Credit, J.NetAmount, ";
				strSQL += "J.VATAmount, J.GrossAmount, J.Narration, J.YearFlag,J.ConversionRate ";
				strSQL += "FROM JOURNAL J ";
				strSQL += "LEFT OUTER JOIN Supplier S ON J.SupplierID = S.ID ";
				strSQL += "LEFT OUTER JOIN Name SN ON S.NameID = SN.ID ";
				// The nominal description is joined on NominalID here, whereas the grid joins on
				// AnalysisID.
				strSQL += "LEFT OUTER JOIN Nominalanalysis N ON J.NominalID = N.ID ";
				strSQL += "LEFT OUTER JOIN PeriodsDate PD ON J.PeriodNo = PD.PeriodNo ";
				strSQL += "WHERE J.ID = @ID ";
				sqlComm.CommandText = strSQL;
				sqlComm.Parameters.Clear();
				sqlComm.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
				sqlComm.Parameters["@ID"].Value = this.intID;
				// Open Connection
				if (sqlConn.State == System.Data.ConnectionState.Closed)
				{
					// Opened only if closed, and closed again on both return paths below.
					sqlConn.Open();
				}
				sqlReader = sqlComm.ExecuteReader();
				if (sqlReader.Read()) 
				{
					this.intID = Convert.ToInt32(sqlReader["ID"]);
					this.intTranID = Convert.ToInt32(sqlReader["TranID"]);
					this.dtTranDate = Convert.ToDateTime(sqlReader["TranDate"]);
					this.intPeriodNo = Convert.ToInt32(sqlReader["PeriodNo"]);
					// Any YearFlag other than C is loaded as L.
					if (Convert.ToString(sqlReader["YearFlag"]) =="C")
					{
						if (this.intPeriodNo == 9999)
							this.strPeriodDesc = "Future Period";
						else
							this.strPeriodDesc = "" + Convert.ToString(sqlReader["PeriodDesc"]);
						this.strYearFlag = "C";
					}
					else
					{
						this.strPeriodDesc = "Previous Year";
						this.strYearFlag = "L";
					}
					
					// Purpose is loaded as stored, so the display texts built by FetchGridData do
					// not apply here, and the debit-type tests see the stored code.
					this.strJournalNo = Convert.ToString(sqlReader["DocNo"]);
					this.strJournalType = Convert.ToString(sqlReader["Purpose"]);
					this.strRefNo = Convert.ToString(sqlReader["RefNo"]);
					this.intSupplierID = Convert.ToInt32(sqlReader["SupplierID"]);
					this.strSupplierCode = Convert.ToString(sqlReader["SupplierCode"]);
					this.strSupplierName = Convert.ToString(sqlReader["SupplierName"]);
					this.intNominalID = Convert.ToInt32(sqlReader["NominalID"]);
					this.strNarration = Convert.ToString(sqlReader["Narration"]);
					this.dblNetAmount = Convert.ToDouble(sqlReader["NetAmount"]);
					this.dblVATAmount = Convert.ToDouble(sqlReader["VATAmount"]);
					// AnalysisID, VATID, VATCode and VATRate are not read back, so those fields
					// keep whatever they held before the call.
					this.dblGrossAmount = Convert.ToDouble(sqlReader["GrossAmount"]);
					// A ConversionRate that cannot be converted, such as NULL, leaves the previous
					// value in place.
					try
					{
						this.ConversionRate = Convert.ToDouble(sqlReader["ConversionRate"]);
					}
					catch
					{
					}
					sqlReader.Close();
					sqlComm.Dispose();
					sqlConn.Close();
					System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
					return true;
				}
				else
				{
					sqlReader.Close();
					sqlComm.Dispose();
					sqlConn.Close();
					// A missing row closes everything and reports through ErrorMsg instead of
					// throwing.
					ErrorMsg = "No Record Found";
					System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
					return false;
				}		
			}
			catch(SqlException ex)
			{
				ErrorMsg = ex.ToString();
				sqlComm.Dispose();
				sqlConn.Close();
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				return false;

			}
		}


		/// <summary>
		/// Returns the Analysis lines of intTranID as split rows for editing, or null after a
		/// SqlException. The TranType filter is fixed to "Purchase Journal" whatever FromPosting
		/// holds.
		/// </summary>
		public System.Data.DataTable FetchNominalAnalysisData()
		{
			string strSQL;
			string strVATRate = "";

			SqlDataReader sqlReader=null;
			System.Data.DataTable dtDetail = null;
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			try
			{
				sqlComm = new SqlCommand();
				dtDetail = new System.Data.DataTable();
				sqlComm.Connection = this.sqlConn;
				// Open Connection
				if (sqlConn.State == System.Data.ConnectionState.Closed)
				{
					sqlConn.Open();
				}

				strSQL = "";			
				// On Analysis lines NominalID holds the split's analysis nominal, so the code,
				// description and lock state joined here are those of the split account.
				strSQL += "SELECT J.ID, J.NominalID, N.Code NominalCode, N.Description NominalDesc, N.Locked NominalLocked, ";
				strSQL += "J.VATID, J.VATCode,VR.Description, J.VATRate, J.NetAmount, J.VATAmount, J.GrossAmount, ";
				// VATRefID ties each row to its VAT line, and CostCentreID to its Control line.
				strSQL += "J.Narration, J.VATRefID, J.CostCentreID, CC.Code CostCentreCode ";
				strSQL += "FROM JOURNAL J ";
				strSQL += "LEFT OUTER JOIN Nominalanalysis N ON J.NominalID = N.ID ";
				strSQL += "LEFT OUTER JOIN CostCentre CC ON J.CostCentreID = CC.ID ";
				strSQL += "LEFT OUTER JOIN VATRate VR ON J.VATID = VR.ID ";
				strSQL += "WHERE TranType = 'Purchase Journal' AND TranSubType = 'Analysis' ";
				strSQL += "AND TranID = @TranID ";
				sqlComm.CommandText = strSQL;
				sqlComm.Parameters.Clear();
				sqlComm.Parameters.Add(new SqlParameter("@TranID", System.Data.SqlDbType.Int));
				// intTranID must already be set, normally by FetchData, before this runs.
				sqlComm.Parameters["@TranID"].Value = this.intTranID;
				sqlComm.CommandText = strSQL;


				sqlReader = sqlComm.ExecuteReader();
				dtDetail.Columns.Add("ID",System.Type.GetType("System.Int32"));
				dtDetail.Columns.Add("VATRefID",System.Type.GetType("System.Int32"));
				dtDetail.Columns.Add("Net",System.Type.GetType("System.Double"));
				dtDetail.Columns.Add("VATID",System.Type.GetType("System.Int32"));
				dtDetail.Columns.Add("VATCode",System.Type.GetType("System.String"));
				dtDetail.Columns.Add("VATRate",System.Type.GetType("System.Double"));
				dtDetail.Columns.Add("VATCodeRate",System.Type.GetType("System.String"));
				dtDetail.Columns.Add("VATAmt",System.Type.GetType("System.Double"));
				dtDetail.Columns.Add("Gross",System.Type.GetType("System.Double"));
				dtDetail.Columns.Add("NomID",System.Type.GetType("System.Int32"));
				dtDetail.Columns.Add("NomCode",System.Type.GetType("System.String"));
				dtDetail.Columns.Add("NomDesc",System.Type.GetType("System.String"));
				dtDetail.Columns.Add("CostCentreID",System.Type.GetType("System.Int32"));
				dtDetail.Columns.Add("CostCentreCode",System.Type.GetType("System.String"));
				dtDetail.Columns.Add("Narr",System.Type.GetType("System.String"));
				// IsLinkedOutlay starts false, and TempNomID starts as a copy of NomID.
				dtDetail.Columns.Add("IsLinkedOutlay",System.Type.GetType("System.Boolean"));
				dtDetail.Columns.Add("TempNomID",System.Type.GetType("System.Int32"));
				dtDetail.Columns.Add("Locked", System.Type.GetType("System.String"));
				while (sqlReader.Read())
				{
					// A VATID of 0 means the line has no VAT code, so the combined code, rate and
					// description text is left blank.
					if (Convert.ToInt32(sqlReader["VATID"]) == 0)
						strVATRate = "";
					else
						strVATRate = Convert.ToString(sqlReader["VATCode"]) + " " + Convert.ToString(sqlReader["VATRate"]) + "%   " + Convert.ToString(sqlReader["Description"]);
					// The values follow the column order declared above, including the fixed false
					// for IsLinkedOutlay and the repeated NominalID for TempNomID.
					dtDetail.Rows.Add(new object[] {Convert.ToInt32(sqlReader["ID"]),
													Convert.ToInt32(sqlReader["VATRefID"]), 
													Convert.ToDouble(sqlReader["NetAmount"]), 
													Convert.ToInt32(sqlReader["VATID"]), 
													Convert.ToString(sqlReader["VATCode"]), 
													Convert.ToDouble(sqlReader["VATRate"]), 
													strVATRate,
													Convert.ToDouble(sqlReader["VATAmount"]), 
													Convert.ToDouble(sqlReader["GrossAmount"]), 
													Convert.ToInt32(sqlReader["NominalID"]),
													Convert.ToString(sqlReader["NominalCode"]), 
													Convert.ToString(sqlReader["NominalDesc"]), 
													Convert.ToInt32(sqlReader["CostCentreID"]),
													Convert.ToString(sqlReader["CostCentreCode"]),
													Convert.ToString(sqlReader["Narration"]),
													false,
													Convert.ToInt32(sqlReader["NominalID"]),
													Convert.ToString(sqlReader["NominalLocked"])
				
				});
				}
				// The connection is closed even if the caller had opened it.
				sqlReader.Close();
				sqlComm.Dispose();
				sqlConn.Close();
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				return dtDetail;		
			}
			catch(SqlException ex)
			{
				ErrorMsg = ex.ToString();
				if (sqlReader != null) sqlReader.Close();
				sqlComm.Dispose();
				sqlConn.Close();
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				return null;

			}
			finally
			{

			}
		}


		/// <summary>
		/// Lists a supplier's open documents that this journal could be allocated against. These
		/// are purchase invoices, negative payments, and debit-type purchase journals.
		/// </summary>
		public System.Data.DataTable FetchInvoiceData(int Supplier_ID)
		{
			string strSQL;

			double dblAmount;
			double discount;
			double remain;

			SqlDataReader sqlReader=null;
			System.Data.DataTable dtDetail = null;
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			try
			{
				// Uses a fresh command and opens the connection only when it is closed.
				sqlComm = new SqlCommand();
				dtDetail = new System.Data.DataTable();
				sqlComm.Connection = this.sqlConn;
				// Open Connection
				if (sqlConn.State == System.Data.ConnectionState.Closed)
				{
					sqlConn.Open();
				}

				strSQL = "";			
				// abs turns a negative gross or allocated amount, such as a negative payment's,
				// into a positive one, so all document types are compared the same way.
				strSQL += "SELECT J.ID, J.TranId, J.TranDate, J.TranType, J.DocNo, abs(J.GrossAmount) as GrossAmount, ";
				strSQL += "abs(J.AllocAmount) as AllocAmount, A.Discount, A.Amount ";
				strSQL += "FROM JOURNAL J ";
				// The join only picks up allocations made by this journal (AdjID = intID). When
				// editing, they are added back so the amounts it already holds show as available
				// again.
				strSQL += "LEFT OUTER JOIN Allocation A ON (J.ID = A.DocID AND A.AdjID = @AdjID) ";
				// The OR list decides which document types are offered. A type not listed here
				// never appears, whatever its outstanding amount.
				strSQL += "WHERE (J.TranType = 'Purchase Invoice' OR (J.TranType = 'Payment' AND J.GrossAmount<0) OR";
				strSQL += "(J.TranType = 'Purchase Journal' AND J.Purpose = 'Debit') OR ";
				strSQL += "(J.TranType = 'Purchase Journal' AND J.Purpose = 'Op. Bal (Dr.)') OR ";
				strSQL += "(J.TranType = 'Purchase Journal' AND J.Purpose = 'OpBal(Dr)NoVAT')) AND ";
				strSQL += "J.TranSubType = 'Master Control' AND J.SupplierID = @SupplierID ";
				// A supplier ID of 0 never matches, so a journal without a supplier gets an empty
				// list.
				strSQL += " and J.SupplierID > 0 ";
				sqlComm.CommandText = strSQL;
				sqlComm.Parameters.Clear();
				sqlComm.Parameters.Add(new SqlParameter("@AdjID", System.Data.SqlDbType.Int));
				// For a journal not yet saved, intID is 0, so only allocations with an AdjID of 0
				// could join.
				sqlComm.Parameters["@AdjID"].Value = this.intID;
				sqlComm.Parameters.Add(new SqlParameter("@SupplierID", System.Data.SqlDbType.Int));
				sqlComm.Parameters["@SupplierID"].Value = Supplier_ID;
				sqlComm.CommandText = strSQL;
				sqlReader = sqlComm.ExecuteReader();
				dtDetail.Columns.Add("ID",System.Type.GetType("System.Int32"));
				dtDetail.Columns.Add("TranID",System.Type.GetType("System.Int32"));
				dtDetail.Columns.Add("TranType",System.Type.GetType("System.String"));
				dtDetail.Columns.Add("TranDate",System.Type.GetType("System.DateTime"));
				dtDetail.Columns.Add("InvNo",System.Type.GetType("System.String"));
				dtDetail.Columns.Add("Amount",System.Type.GetType("System.Double"));
				dtDetail.Columns.Add("AmountPaid",System.Type.GetType("System.Double"));
				dtDetail.Columns.Add("AmountUnPaid",System.Type.GetType("System.Double"));
				dtDetail.Columns.Add("Discount",System.Type.GetType("System.Double"));
				dtDetail.Columns.Add("Allocation",System.Type.GetType("System.Double"));
				while (sqlReader.Read())
				{
					// DBNull means this journal has no Allocation row on that document, which is
					// counted as 0.
					if (sqlReader["Amount"] ==System.DBNull.Value)
					{
						dblAmount= 0;
					}
					else
					{
						dblAmount = Convert.ToDouble(sqlReader["Amount"]);
					}
					if (sqlReader["Discount"] ==System.DBNull.Value)
					{
						discount = 0;
					}
					else
					{
						discount = Convert.ToDouble(sqlReader["Discount"]);
					}
							
					// The outstanding amount is gross less allocated, plus this journal's own
					// allocation and discount. For example, gross 100 and allocated 70, of which
					// this journal holds 20, gives 50 outstanding, and AmountPaid shows 70 - 20 =
					// 50.
					remain = Convert.ToDouble(sqlReader["GrossAmount"]) - (Convert.ToDouble(sqlReader["AllocAmount"])) + discount + dblAmount;

					// Fully settled documents (exactly 0 outstanding) are left out of the list.
					if (remain == 0)
					{

					}
					else	
						dtDetail.Rows.Add(new object[] {Convert.ToInt32(sqlReader["ID"]),
													Convert.ToInt32(sqlReader["TranID"]),
													Convert.ToString(sqlReader["TranType"]),
													Convert.ToDateTime(sqlReader["TranDate"]),
													Convert.ToString(sqlReader["DocNo"]),
													Convert.ToDouble(sqlReader["GrossAmount"]),
													Convert.ToDouble(sqlReader["AllocAmount"]) - discount - dblAmount,
													remain,
													discount,
													dblAmount});
				}
				sqlReader.Close();
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				return dtDetail;		
			}
			catch
			{
				// Any exception gives null, without setting ErrorMsg.
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				return null;

			}
			finally
			{

			}
		}

		
		/// <summary>
		/// To Update Purchase Journal header
		/// </summary>
		/// Method Arguments :none
		/// 
		/// Return Type :Boolean
		/// 
		public bool UpdateData()
		{

			// intID and intTranID must already identify the stored journal, normally from
			// FetchData, since every step here keys on them.
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			try
			{
				// Open Connection
				if (boolInTran == false)
				{
					// Own transaction when no outer one is open, as in InsertData.
					if (this.Connection.State == System.Data.ConnectionState.Open)
					{
						this.Connection.Close();
					}
                    sqlConn.Open(); sqlTran = sqlConn.BeginTransaction();
					sqlComm = new SqlCommand();
					sqlComm.Connection = this.Connection;
					sqlComm.Transaction = sqlTran;
				}
				// The order is fixed. Balances and allocations are reversed while the old lines
				// still exist, then those lines are deleted, and the header is rewritten and
				// reposted. Deleting first would leave nothing to reverse.
				if (ReverseBalances() == false)
				{
					// Inside an outer transaction nothing is rolled back here. ReverseBalances
					// sets no ErrorMsg, so the false return is the only signal.
					if (boolInTran == false)
					{
					
						sqlTran.Rollback();
						sqlComm.Dispose();
						this.Connection.Close();
					}
					System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
					return false;
				}
				// Reverse allocation
				if (ReverseAllocation() == false)
				{
					sqlTran.Rollback();
					sqlComm.Dispose();
					sqlConn.Close();
					System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
					return false;
				}

				// Delete analysis, VAT and control lines for this transaction
				string strSQL;
				// The Master Control header is kept and updated in place, so its ID stays the
				// same, and the locks and Allocation rows that key on it stay valid. The split
				// lines are expected to be posted again afterwards with InsertNomAnalSplitData.
				strSQL = "DELETE FROM JOURNAL WHERE TranID = @TranID AND ";
				if (strFromPosting =="Supp Currency Adj")
					strSQL += "TranType = 'Supp Currency Adj' ";
				else
					strSQL += "TranType = 'Purchase Journal' ";
				// The Master Control row is left out of the delete, so the update below still
				// finds it by intID.
				strSQL += "AND TranSubType IN ('Analysis', 'VAT', 'Control')";

				sqlComm.CommandText = strSQL;
				sqlComm.Parameters.Clear();				
				sqlComm.Parameters.Add(new SqlParameter("@TranID", System.Data.SqlDbType.Int));
				sqlComm.Parameters["@TranID"].Value = intTranID;
				sqlComm.ExecuteNonQuery();

				// CreatedBy and CreatedOn are left as they were. Only LastChangedBy and
				// LastChangedOn record the edit.
				strSQL = "UPDATE Journal SET DocNo = @DocNo, DocDate = @DocDate, RefNo = @RefNo, ";
				strSQL += "TranDate = @TranDate, PeriodNo = @PeriodNo, Purpose = @Purpose, ";
				strSQL += "SupplierID = @SupplierID, NominalID = @NominalID, AnalysisID = @AnalysisID, ";
				strSQL += "Debit = @Debit, Credit = @Credit, NetAmount = @NetAmount, VATAmount = @VATAmount, ";
				strSQL += "GrossAmount = @GrossAmount, VATID = @VATID, VATCode = @VATCode, VATRate = @VATRate, ";
				strSQL += "Narration = @Narration, LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn,ConversionRate=@ConversionRate ";
				strSQL += "WHERE ID = @ID ";

				sqlComm.CommandText = strSQL;
				sqlComm.Parameters.Clear();

				sqlComm.Parameters.Add(new SqlParameter("@DocNo", System.Data.SqlDbType.VarChar));
				sqlComm.Parameters["@DocNo"].Value = strJournalNo;

				sqlComm.Parameters.Add(new SqlParameter("@DocDate", System.Data.SqlDbType.DateTime));
				if (this.dtTranDate == Convert.ToDateTime(null))
				{
					sqlComm.Parameters["@DocDate"].Value = System.DBNull.Value;
				}
				else
				{
					sqlComm.Parameters["@DocDate"].Value = dtTranDate;
				}

				sqlComm.Parameters.Add(new SqlParameter("@RefNo", System.Data.SqlDbType.VarChar));
				sqlComm.Parameters["@RefNo"].Value = strRefNo;

				sqlComm.Parameters.Add(new SqlParameter("@TranDate", System.Data.SqlDbType.DateTime));
				if (this.dtTranDate == Convert.ToDateTime(null))
				{
					sqlComm.Parameters["@TranDate"].Value = System.DBNull.Value;
				}
				else
				{
					sqlComm.Parameters["@TranDate"].Value = dtTranDate;
				}

				sqlComm.Parameters.Add(new SqlParameter("@PeriodNo", System.Data.SqlDbType.Int));
				sqlComm.Parameters["@PeriodNo"].Value = intPeriodNo;
				
				sqlComm.Parameters.Add(new SqlParameter("@Purpose", System.Data.SqlDbType.VarChar));
				sqlComm.Parameters["@Purpose"].Value = strJournalType;

				sqlComm.Parameters.Add(new SqlParameter("@SupplierID", System.Data.SqlDbType.Int));
				sqlComm.Parameters["@SupplierID"].Value = intSupplierID;

				sqlComm.Parameters.Add(new SqlParameter("@NominalID", System.Data.SqlDbType.Int));
				sqlComm.Parameters["@NominalID"].Value = intNominalID;

				sqlComm.Parameters.Add(new SqlParameter("@AnalysisID", System.Data.SqlDbType.Int));
				sqlComm.Parameters["@AnalysisID"].Value = intAnalysisID;


				// Same debit-type test as InsertData, applied to the edited purpose, so a change
				// of purpose moves the header's amount to the other column.
				if (strJournalType == "Debit" || strJournalType == "Op. Bal (Dr.)"  || strJournalType == "OpBal(Dr)NoVAT" || strJournalType == "Loss")
				{
					sqlComm.Parameters.Add(new SqlParameter("@Debit", System.Data.SqlDbType.Float));
					sqlComm.Parameters["@Debit"].Value = 0;

					sqlComm.Parameters.Add(new SqlParameter("@Credit", System.Data.SqlDbType.Float));
					sqlComm.Parameters["@Credit"].Value = dblNetAmount + dblVATAmount;
				}
				else
				{
					sqlComm.Parameters.Add(new SqlParameter("@Debit", System.Data.SqlDbType.Float));
					sqlComm.Parameters["@Debit"].Value = dblNetAmount + dblVATAmount;

					sqlComm.Parameters.Add(new SqlParameter("@Credit", System.Data.SqlDbType.Float));
					sqlComm.Parameters["@Credit"].Value = 0;
				}


				sqlComm.Parameters.Add(new SqlParameter("@NetAmount", System.Data.SqlDbType.Float));
				sqlComm.Parameters["@NetAmount"].Value = dblNetAmount;

				sqlComm.Parameters.Add(new SqlParameter("@VATAmount", System.Data.SqlDbType.Float));
				sqlComm.Parameters["@VATAmount"].Value = dblVATAmount;

				sqlComm.Parameters.Add(new SqlParameter("@GrossAmount", System.Data.SqlDbType.Float));
				sqlComm.Parameters["@GrossAmount"].Value = dblNetAmount + dblVATAmount;

				sqlComm.Parameters.Add(new SqlParameter("@VATID", System.Data.SqlDbType.Int));
				sqlComm.Parameters["@VATID"].Value = intVATID;

				sqlComm.Parameters.Add(new SqlParameter("@VATCode", System.Data.SqlDbType.VarChar));
				sqlComm.Parameters["@VATCode"].Value = strVATCode;

				sqlComm.Parameters.Add(new SqlParameter("@VATRate", System.Data.SqlDbType.Float));
				sqlComm.Parameters["@VATRate"].Value = dblVATRate;

				sqlComm.Parameters.Add(new SqlParameter("@ConversionRate", System.Data.SqlDbType.Float));
				sqlComm.Parameters["@ConversionRate"].Value = this.ConversionRate;

				sqlComm.Parameters.Add(new SqlParameter("@Narration", System.Data.SqlDbType.VarChar));
				sqlComm.Parameters["@Narration"].Value = strNarration;

				sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy", System.Data.SqlDbType.Int));
				sqlComm.Parameters["@LastChangedBy"].Value = intUserID;

				sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn", System.Data.SqlDbType.DateTime));
				sqlComm.Parameters["@LastChangedOn"].Value  = DateTime.Today;

				sqlComm.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
				sqlComm.Parameters["@ID"].Value = intID;

				sqlComm.ExecuteNonQuery();

				// Update nominal and supplier balances
				if (strJournalType == "Debit" || strJournalType == "Op. Bal (Dr.)" ||  strJournalType == "OpBal(Dr)NoVAT" || strJournalType == "Loss")
				{
					// The header balances are posted again from the edited fields, the same way
					// InsertData posts them, after ReverseBalances took the stored ones off.
					if (intPeriodNo != 9999)
						Functions.UpdateNomAnalBalance(sqlComm, intNominalID, this.dblGrossAmount, 0);
					if (strFromPosting !="Supp Currency Adj")
						Functions.UpdateSupplierBalance(sqlComm, intSupplierID, this.dblGrossAmount);
				}
				else
				{
					if (intPeriodNo != 9999)
						Functions.UpdateNomAnalBalance(sqlComm, intNominalID, 0, this.dblGrossAmount);
					if (strFromPosting !="Supp Currency Adj")
						Functions.UpdateSupplierBalance(sqlComm, intSupplierID, ((-1) * this.dblGrossAmount));
				}

				// Commits only a transaction this call opened.
				if (boolInTran == false)
				{
					sqlTran.Commit();
					sqlComm.Dispose();
					this.Connection.Close();
				}

				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				return true;
			}
			catch(Exception ex)
			{
				// ErrorMsg gets the text, and an outer transaction is left pending for the caller.
				strErrMsg = ex.ToString();

				if (boolInTran == false)
				{
					if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
					if (sqlComm != null) sqlComm.Dispose();
					this.Connection.Close();
				}
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				return false;
			}





		}
		/// <summary>
		/// Edits descriptive header fields on all lines of the transaction without reposting the
		/// splits. Balances are reversed with the flag true before the update and reapplied with it
		/// false after, so a change of period or supplier moves the existing amounts.
		/// </summary>
		public bool UpdateHeaderData()
		{

			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			try
			{
				// Open Connection
				if (boolInTran == false)
				{
					if (this.Connection.State == System.Data.ConnectionState.Open)
					{
						this.Connection.Close();
					}
                    sqlConn.Open(); sqlTran = sqlConn.BeginTransaction();
					sqlComm = new SqlCommand();
					sqlComm.Connection = this.Connection;
					sqlComm.Transaction = sqlTran;
				}

				// The reversal call runs before any row is changed, and its mirror call with false
				// runs only after both updates below.
				if (strFromPosting =="Supp Currency Adj")
					Functions.UpdateNomAnalBalance(sqlComm, true, this.intTranID, "Supp Currency Adj");
				else
					Functions.UpdateNomAnalBalance(sqlComm, true, this.intTranID, "Purchase Journal");

				// For debit-type purposes the supplier is reversed with true and reapplied with
				// false below. Other purposes use the opposite pair.
				if (strJournalType == "Debit" || strJournalType == "Op. Bal (Dr.)"  || strJournalType == "OpBal(Dr)NoVAT" || strJournalType == "Loss")
					Functions.UpdateSupplierBalance(sqlComm, true, this.intID);
				else
					Functions.UpdateSupplierBalance(sqlComm, false, this.intID);


				string strSQL;
				// Header and Control lines get the new document fields, supplier, nominal and
				// narration. Amounts, purpose and cost centres are not changed.
				strSQL = "UPDATE Journal SET DocNo = @DocNo, DocDate = @DocDate, RefNo = @RefNo, ";
				strSQL += "TranDate = @TranDate, PeriodNo = @PeriodNo, SupplierID = @SupplierID, ";
				strSQL += "NominalID = @NominalID, Narration = @Narration, LastChangedBy = @LastChangedBy, ";
				strSQL += "LastChangedOn = @LastChangedOn,ConversionRate=@ConversionRate ";
				if (strFromPosting =="Supp Currency Adj")
					strSQL += "WHERE TranType = 'Supp Currency Adj' ";
				else
					strSQL += "WHERE TranType = 'Purchase Journal' ";
				strSQL += "AND TranSubType IN ('Master Control', 'Control') ";
				strSQL += "AND TranID = @TranID ";

				sqlComm.CommandText = strSQL;
				sqlComm.Parameters.Clear();

				sqlComm.Parameters.Add(new SqlParameter("@DocNo", System.Data.SqlDbType.VarChar));
				sqlComm.Parameters["@DocNo"].Value = strJournalNo;

				sqlComm.Parameters.Add(new SqlParameter("@DocDate", System.Data.SqlDbType.DateTime));
				if (this.dtTranDate == Convert.ToDateTime(null))
				{
					sqlComm.Parameters["@DocDate"].Value = System.DBNull.Value;
				}
				else
				{
					sqlComm.Parameters["@DocDate"].Value = dtTranDate;
				}

				sqlComm.Parameters.Add(new SqlParameter("@RefNo", System.Data.SqlDbType.VarChar));
				sqlComm.Parameters["@RefNo"].Value = strRefNo;

				sqlComm.Parameters.Add(new SqlParameter("@TranDate", System.Data.SqlDbType.DateTime));
				if (this.dtTranDate == Convert.ToDateTime(null))
				{
					sqlComm.Parameters["@TranDate"].Value = System.DBNull.Value;
				}
				else
				{
					sqlComm.Parameters["@TranDate"].Value = dtTranDate;
				}

				sqlComm.Parameters.Add(new SqlParameter("@PeriodNo", System.Data.SqlDbType.Int));
				sqlComm.Parameters["@PeriodNo"].Value = intPeriodNo;
				
				sqlComm.Parameters.Add(new SqlParameter("@SupplierID", System.Data.SqlDbType.Int));
				sqlComm.Parameters["@SupplierID"].Value = intSupplierID;

				sqlComm.Parameters.Add(new SqlParameter("@NominalID", System.Data.SqlDbType.Int));
				sqlComm.Parameters["@NominalID"].Value = intNominalID;

				sqlComm.Parameters.Add(new SqlParameter("@Narration", System.Data.SqlDbType.VarChar));
				sqlComm.Parameters["@Narration"].Value = strNarration;

				sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy", System.Data.SqlDbType.Int));
				sqlComm.Parameters["@LastChangedBy"].Value = intUserID;

				sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn", System.Data.SqlDbType.DateTime));
				sqlComm.Parameters["@LastChangedOn"].Value  = DateTime.Today;

				sqlComm.Parameters.Add(new SqlParameter("@TranID", System.Data.SqlDbType.Int));
				sqlComm.Parameters["@TranID"].Value = intTranID;

				sqlComm.Parameters.Add(new SqlParameter("@ConversionRate", System.Data.SqlDbType.Float));
				sqlComm.Parameters["@ConversionRate"].Value = this.ConversionRate;

				sqlComm.ExecuteNonQuery();
				sqlComm.Parameters.Clear();

				sqlComm.Parameters.Clear();

				// Analysis and VAT lines keep their own NominalID and Narration, so the split
				// accounts and split notes survive a header edit.
				strSQL = "UPDATE Journal SET DocNo = @DocNo, DocDate = @DocDate, RefNo = @RefNo, ";
				strSQL += "TranDate = @TranDate, PeriodNo = @PeriodNo, SupplierID = @SupplierID, ";
				strSQL += "AnalysisID = @AnalysisID, LastChangedBy = @LastChangedBy, ";
				strSQL += "LastChangedOn = @LastChangedOn,ConversionRate=@ConversionRate ";
				if (strFromPosting =="Supp Currency Adj")
					strSQL += "WHERE TranType = 'Supp Currency Adj' ";
				else
					strSQL += "WHERE TranType = 'Purchase Journal' ";
				// On Analysis and VAT lines, AnalysisID holds the header's nominal, so it is set
				// from intNominalID here.
				strSQL += "AND TranSubType IN ('Analysis', 'VAT') ";
				strSQL += "AND TranID = @TranID ";

				sqlComm.CommandText = strSQL;
				sqlComm.Parameters.Clear();

				sqlComm.Parameters.Add(new SqlParameter("@DocNo", System.Data.SqlDbType.VarChar));
				sqlComm.Parameters["@DocNo"].Value = strJournalNo;

				sqlComm.Parameters.Add(new SqlParameter("@DocDate", System.Data.SqlDbType.DateTime));
				if (this.dtTranDate == Convert.ToDateTime(null))
				{
					sqlComm.Parameters["@DocDate"].Value = System.DBNull.Value;
				}
				else
				{
					sqlComm.Parameters["@DocDate"].Value = dtTranDate;
				}

				sqlComm.Parameters.Add(new SqlParameter("@PeriodNo", System.Data.SqlDbType.Int));
				sqlComm.Parameters["@PeriodNo"].Value = intPeriodNo;
				
				sqlComm.Parameters.Add(new SqlParameter("@RefNo", System.Data.SqlDbType.VarChar));
				sqlComm.Parameters["@RefNo"].Value = strRefNo;

				sqlComm.Parameters.Add(new SqlParameter("@TranDate", System.Data.SqlDbType.DateTime));
				if (this.dtTranDate == Convert.ToDateTime(null))
				{
					sqlComm.Parameters["@TranDate"].Value = System.DBNull.Value;
				}
				else
				{
					sqlComm.Parameters["@TranDate"].Value = dtTranDate;
				}

				sqlComm.Parameters.Add(new SqlParameter("@SupplierID", System.Data.SqlDbType.Int));
				sqlComm.Parameters["@SupplierID"].Value = intSupplierID;

				sqlComm.Parameters.Add(new SqlParameter("@AnalysisID", System.Data.SqlDbType.Int));
				sqlComm.Parameters["@AnalysisID"].Value = intNominalID;

				sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy", System.Data.SqlDbType.Int));
				sqlComm.Parameters["@LastChangedBy"].Value = intUserID;

				sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn", System.Data.SqlDbType.DateTime));
				sqlComm.Parameters["@LastChangedOn"].Value  = DateTime.Today;

				sqlComm.Parameters.Add(new SqlParameter("@TranID", System.Data.SqlDbType.Int));
				sqlComm.Parameters["@TranID"].Value = intTranID;

				sqlComm.Parameters.Add(new SqlParameter("@ConversionRate", System.Data.SqlDbType.Float));
				sqlComm.Parameters["@ConversionRate"].Value = this.ConversionRate;

				sqlComm.ExecuteNonQuery();
				sqlComm.Parameters.Clear();

				// Reapplied after both updates, with the same TranID and type as the reversal
				// above.
				if (strFromPosting =="Supp Currency Adj")
					Functions.UpdateNomAnalBalance(sqlComm, false, intTranID,"Supp Currency Adj");
				else
					Functions.UpdateNomAnalBalance(sqlComm, false, intTranID,"Purchase Journal");

				// The purpose used here is the in-memory one, the same value used for the reversal
				// above, since this method does not change Purpose.
				if (strJournalType == "Debit" || strJournalType == "Op. Bal (Dr.)"  || strJournalType == "OpBal(Dr)NoVAT" || strJournalType == "Loss")
					Functions.UpdateSupplierBalance(sqlComm, false, this.intID);
				else
					Functions.UpdateSupplierBalance(sqlComm, true, this.intID);

				// Keeps the allocation dates in step with the journal's new date.
				strSQL = "UPDATE Allocation SET AdjTranDate = @AdjTranDate, ";
				strSQL += "LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn ";
				// The update matches every Allocation row with this AdjID, with no AdjTranType
				// filter.
				strSQL += "WHERE AdjID = @AdjID ";
				sqlComm.CommandText = strSQL;
				sqlComm.Parameters.Clear();
				sqlComm.Parameters.Add(new SqlParameter("@AdjID", System.Data.SqlDbType.Int));
				sqlComm.Parameters.Add(new SqlParameter("@AdjTranDate", System.Data.SqlDbType.DateTime));
				sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy", System.Data.SqlDbType.VarChar));
				sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn", System.Data.SqlDbType.DateTime));

				sqlComm.Parameters["@AdjID"].Value = intID;
				// The date is written as held, without the MinValue-to-NULL rule of the Journal
				// updates.
				sqlComm.Parameters["@AdjTranDate"].Value = dtTranDate;
				sqlComm.Parameters["@LastChangedBy"].Value = intUserID;
				sqlComm.Parameters["@LastChangedOn"].Value = DateTime.Today;
				sqlComm.ExecuteNonQuery();
				sqlComm.Parameters.Clear();

				// Commits only a transaction this call opened.
				if (boolInTran == false)
				{
					sqlTran.Commit();
					sqlComm.Dispose();
					this.Connection.Close();
				}

				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				return true;
			}
			catch(Exception ex)
			{
				// ErrorMsg gets the text, and an outer transaction is left pending for the caller.
				strErrMsg = ex.ToString();

				if (boolInTran == false)
				{
					if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
					if (sqlComm != null) sqlComm.Dispose();
					this.Connection.Close();
				}
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				return false;
			}
		}

		/// <summary>
		/// Backs out the balances posted by this transaction through the Functions helpers, using
		/// the stored rows rather than the edited fields. For purchase journals it also reverses
		/// the supplier balance. The direction comes from the Purpose held in the database, because
		/// the in-memory type may already have been edited.
		/// </summary>
		private bool ReverseBalances()
		{
			string strSQL;
			string strPurpose = "";
			SqlDataReader sqlReader=null;

			// Runs on the shared sqlComm and never opens, commits or rolls back, so the caller
			// must already have an open transaction with sqlComm set, as UpdateData and DeleteData
			// do.
			try
			{							
				// this.TranID is the property over intTranID, so the stored rows of the current
				// transaction are used.
				if (this.strFromPosting =="Supp Currency Adj")
					Functions.UpdateNomAnalBalance(sqlComm, true,this.TranID,"Supp Currency Adj");
				else
					Functions.UpdateNomAnalBalance(sqlComm, true,this.TranID,"Purchase Journal");

				// Currency adjustments never moved a supplier balance, so there is nothing more to
				// reverse for them.
				if (this.strFromPosting =="Supp Currency Adj")
					return true;
			
				strSQL = "SELECT Purpose FROM Journal WHERE ID = @ID ";
				sqlComm.CommandText = strSQL;
				sqlComm.Parameters.Clear();
				sqlComm.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
				sqlComm.Parameters["@ID"].Value = this.intID;
				sqlReader = sqlComm.ExecuteReader();
				// If the row is missing, strPurpose stays empty and the non-debit branch is used.
				if (sqlReader.Read()) strPurpose = Convert.ToString(sqlReader["Purpose"]);
				sqlReader.Close();
		
				if (strPurpose == "Debit" || strPurpose == "Op. Bal (Dr.)" || strPurpose == "OpBal(Dr)NoVAT" || strPurpose == "Loss")
					Functions.UpdateSupplierBalance(sqlComm, true, this.intID);
				else
					Functions.UpdateSupplierBalance(sqlComm, false, this.intID);

				return true;

			}
			catch
			{
				// The exception is dropped without setting ErrorMsg, so the caller sees only
				// false.
				return false;
			}

		}

		/// <summary>
		/// To Delete the purchase journal transaction
		/// </summary>
		/// Method Arguments :none
		/// 
		/// Return Type :Boolean
		/// 
		public bool DeleteData()
		{

			// Deletes the whole transaction inside a transaction of its own, closing the
			// connection first if it is open, after reversing balances and allocations.
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			try
			{
				sqlComm = new SqlCommand();
				// Open Connection
				if (sqlConn.State == System.Data.ConnectionState.Open)
				{
					sqlConn.Close();
				}
                sqlConn.Open(); sqlTran = sqlConn.BeginTransaction();
				sqlComm.Connection = sqlConn;
				sqlComm.Transaction = sqlTran;
				// Deletion always runs in its own transaction. boolInTran is set so that
				// ReverseBalances and ReverseAllocation join it instead of committing separately.
				boolInTran = true;

				// Balances are reversed while every line still exists, since the reversal works
				// from the stored rows.
				if (ReverseBalances() == false)
				{
					sqlTran.Rollback();
					sqlComm.Dispose();
					sqlConn.Close();
					System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
					return false;
				}

				// Allocations are undone before the delete, because ReverseAllocation reads the
				// Allocation rows and the documents' Control lines.
				if (ReverseAllocation() == false)
				{
					sqlTran.Rollback();
					sqlComm.Dispose();
					sqlConn.Close();
					System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
					return false;
				}

				string strSQL;
				// Removes every line of the transaction, including the Master Control header.
				strSQL = "DELETE FROM JOURNAL WHERE TranID = @TranID AND ";
				// The delete is limited to this TranID and posting kind, so rows with the same
				// TranID number under another TranType are untouched.
				if (strFromPosting =="Supp Currency Adj")
					strSQL += "TranType = 'Supp Currency Adj' ";
				else
					strSQL += "TranType = 'Purchase Journal' ";
				sqlComm.CommandText = strSQL;
				sqlComm.Parameters.Clear();				
				sqlComm.Parameters.Add(new SqlParameter("@TranID", System.Data.SqlDbType.Int));
				sqlComm.Parameters["@TranID"].Value = intTranID;
				sqlComm.ExecuteNonQuery();


				// The deletes and both reversals become permanent together here.
				sqlTran.Commit();
				sqlComm.Dispose();
				sqlConn.Close();

				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				return true;
			}
			catch(SqlException ex)
			{
				// Only SqlException is caught here. The reversal helpers report their own failures
				// by returning false.
				ErrorMsg = ex.ToString();
				if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
				sqlComm.Dispose();
				sqlConn.Close();
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				return false;
			}
		}

		/// <summary>
		/// Undoes every allocation made by this journal (AdjID = intID) on both the document side
		/// and this journal's header. When called from UpdateData or DeleteData it runs inside
		/// their transaction.
		/// </summary>
		public bool ReverseAllocation()
		{
			string strSQL;
			System.Data.DataTable dtAlloc = null;
			System.Data.DataTable dtAdjAlloc = null;
			SqlDataReader sqlReader=null;
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			try
			{
				// Open Connection
				if (boolInTran == false)
				{
					// Own transaction when no outer one is open, as in the posting methods.
					if (this.Connection.State == System.Data.ConnectionState.Open)
					{
						this.Connection.Close();
					}
                    sqlConn.Open(); sqlTran = sqlConn.BeginTransaction();
					sqlComm = new SqlCommand();
					sqlComm.Connection = this.Connection;
					sqlComm.Transaction = sqlTran;
				}
			
				// Update the docid record first to take off the allocated amount
				strSQL = "UPDATE Journal SET Journal.AllocAmount = abs(J.AllocAmount) - A.Amount - A.Discount ";
				strSQL += "FROM Journal J, Allocation A WHERE A.DocID = J.ID AND A.AdjID = @AdjID ";
				sqlComm.CommandText = strSQL;
				sqlComm.Parameters.Clear();
				sqlComm.Parameters.Add(new SqlParameter("@AdjID", System.Data.SqlDbType.Int));
				sqlComm.Parameters["@AdjID"].Value = this.intID;
				sqlComm.ExecuteNonQuery();

				// Get details from allocation
				strSQL = "SELECT J.ID, J.TranID, J.TranType, J.GrossAmount, A.DocID, ";
				strSQL += "A.Amount AllocAmount, Discount FROM Allocation A, Journal J ";
				strSQL += "WHERE A.AdjID = @AdjID  ";
				if (strFromPosting =="Supp Currency Adj")
					strSQL += "AND A.AdjTranType = 'Supp Currency Adj' ";
				else
					strSQL += "AND A.AdjTranType = 'Purchase Journal' ";
				strSQL += "AND A.DocID = J.ID ";
				sqlComm.CommandText = strSQL;
				sqlComm.Parameters.Clear();
				sqlComm.Parameters.Add(new SqlParameter("@AdjID", System.Data.SqlDbType.Int));
				sqlComm.Parameters["@AdjID"].Value = this.intID;

				sqlReader = sqlComm.ExecuteReader();

				// Rows are buffered so that the reader can be closed before the per-document
				// queries and updates.
				dtAlloc = new System.Data.DataTable();
				dtAlloc.Columns.Add("ID",System.Type.GetType("System.Int32"));
				dtAlloc.Columns.Add("TranID",System.Type.GetType("System.Int32"));
				dtAlloc.Columns.Add("TranType",System.Type.GetType("System.String"));
				dtAlloc.Columns.Add("GrossAmount",System.Type.GetType("System.Double"));
				dtAlloc.Columns.Add("AllocAmount",System.Type.GetType("System.Double"));
				dtAlloc.Columns.Add("DiscAmount",System.Type.GetType("System.Double"));
				while (sqlReader.Read())
				{
					dtAlloc.Rows.Add(new object[] {Convert.ToInt32(sqlReader["ID"]),
													Convert.ToInt32(sqlReader["TranID"]),
													Convert.ToString(sqlReader["TranType"]),
													Convert.ToDouble(sqlReader["GrossAmount"]),
													Convert.ToDouble(sqlReader["AllocAmount"]),
													Convert.ToDouble(sqlReader["Discount"])});
				}
				sqlReader.Close();

				// Get control id
				dtAdjAlloc = new System.Data.DataTable();
				dtAdjAlloc.Columns.Add("ID",System.Type.GetType("System.Int32"));
				dtAdjAlloc.Columns.Add("Amount",System.Type.GetType("System.Double"));
				// For each allocated document, takes the allocation back off its Control lines in
				// proportion to each line's gross. For example, a document gross of 100 with
				// Control lines of 60 and 40, allocation 45 and discount 5, gives 30.00 and 20.00.
				// Unlike InsertAllocation, each share is rounded separately, with no remainder
				// line.
				foreach (System.Data.DataRow dr in dtAlloc.Rows)
				{
					strSQL = "SELECT ID, GrossAmount FROM Journal ";
					strSQL += "WHERE TranID = @TranID AND TranType = @TranType ";
					strSQL += "AND TranSubType = 'Control' ";
					sqlComm.CommandText = strSQL;
					sqlComm.Parameters.Clear();
					sqlComm.Parameters.Add(new SqlParameter("@TranID", System.Data.SqlDbType.Int));
					sqlComm.Parameters["@TranID"].Value = Convert.ToInt32(dr["TranID"]);
					sqlComm.Parameters.Add(new SqlParameter("@TranType", System.Data.SqlDbType.VarChar));
					sqlComm.Parameters["@TranType"].Value = Convert.ToString(dr["TranType"]);
					sqlReader = sqlComm.ExecuteReader();
					// The table is cleared for each document so that its Control lines are not
					// mixed with the previous document's.
					dtAdjAlloc.Rows.Clear();
					while (sqlReader.Read())
					{
						dtAdjAlloc.Rows.Add(new object[] {Convert.ToInt32(sqlReader["ID"]), Convert.ToDouble(sqlReader["GrossAmount"])});
					}
					sqlReader.Close();
					
					// Update the alloc amount in the document control records
					foreach (System.Data.DataRow dr2 in dtAdjAlloc.Rows)
					{
						// abs is applied to the stored value before the share is taken off, as on
						// the header above.
						strSQL = "UPDATE Journal SET AllocAmount = abs(AllocAmount) - @AllocAmount ";
						strSQL += "WHERE ID = @ID ";
						sqlComm.CommandText = strSQL;
						sqlComm.Parameters.Clear();
						sqlComm.Parameters.Add(new SqlParameter("@AllocAmount", System.Data.SqlDbType.Float));
						// The divisor is the document's stored GrossAmount as read, without abs,
						// so a negative gross gives a negative share, which this subtraction then
						// adds.
						sqlComm.Parameters["@AllocAmount"].Value = Round(Convert.ToDouble(dr2["Amount"]) * (Convert.ToDouble(dr["AllocAmount"]) + Convert.ToDouble(dr["DiscAmount"]))/Convert.ToDouble(dr["GrossAmount"]),2);
						sqlComm.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
						sqlComm.Parameters["@ID"].Value = Convert.ToInt32(dr2["ID"]);
						sqlComm.ExecuteNonQuery();
					}
					
				}
				// Dispose
				dtAlloc.Dispose();
				dtAdjAlloc.Dispose();

				// Set alloc amount in the header zero if this is a credit
				strSQL = "UPDATE Journal SET AllocAmount = 0 WHERE ID = @ID ";
				// Only credit-type purposes have their header reset to 0. Other purposes keep
				// their header AllocAmount.
				strSQL += "AND (Purpose = 'Credit' OR Purpose = 'Op. Bal (Cr.)' OR Purpose = 'OpBal(Cr)NoVAT') ";
				sqlComm.CommandText = strSQL;
				sqlComm.Parameters.Clear();
				sqlComm.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
				sqlComm.Parameters["@ID"].Value = this.intID;
				sqlComm.ExecuteNonQuery();

				// remove record from allocation for the adjusted ID
				strSQL = "DELETE FROM Allocation WHERE AdjID = @AdjID AND ";
				// Only rows of this posting kind are deleted, matching the read above.
				if (strFromPosting =="Supp Currency Adj")
					strSQL += "AdjTranType = 'Supp Currency Adj' ";
				else
					strSQL += "AdjTranType = 'Purchase Journal' ";
				sqlComm.CommandText = strSQL;
				sqlComm.Parameters.Clear();
				sqlComm.Parameters.Add(new SqlParameter("@AdjID", System.Data.SqlDbType.Int));
				sqlComm.Parameters["@AdjID"].Value = this.intID;
				sqlComm.ExecuteNonQuery();

				// Commits only a transaction this call opened.
				if (boolInTran == false)
				{
					sqlTran.Commit();
					sqlComm.Dispose();
					this.Connection.Close();
				}
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				return true;
			}
				
			catch(SqlException ex)
			{
				// Only SqlException is caught here. With an outer transaction the rollback is left
				// to the caller.
				ErrorMsg = ex.ToString();
				if (dtAlloc != null) dtAlloc.Dispose();
				if (dtAdjAlloc != null) dtAdjAlloc.Dispose();
				if (!sqlReader.IsClosed)
				{
					if (sqlReader != null) sqlReader.Close();
				}
				if (boolInTran == false)
				{
					if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
					if (sqlComm != null) sqlComm.Dispose();
					this.Connection.Close();
				}
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				return false;

			}
		}

		/// <summary>
		/// Takes the PJ lock on this journal and the SA lock on its supplier. If the SA lock fails,
		/// the PJ lock already taken is released, so a failed call does not keep half the locks.
		/// Either lock is skipped when its ID is 0.
		/// </summary>
		public bool SetLock()
		{
			try
			{
				bool boolOK;
				
				// One UserLock object on this connection and user takes both locks in turn,
				// changing LockCode and LockUNO between calls.
				UserLock user = new UserLock();
				user.Connection = this.Connection;
				user.UserID = this.UserID;
				// Lock Purchase Journal
				if (intID > 0)
				{
					try
					{
						// "PJ" locks this journal by its header ID.
						user.LockCode = "PJ";
						user.LockUNO = this.ID;
						boolOK = user.Insertlock();
						if (boolOK == false)
						{
							ErrorMsg = user.ErrorMsg + "this Purchase Journal";
							return false;
						}
					}
					catch
					{
						return false;
					}
				}
				// Lock supplier allocation
				if (intSupplierID > 0)
				{
					try
					{
						// "SA" locks the supplier's allocations by supplier ID.
						user.LockCode = "SA";
						user.LockUNO = this.SupplierID;
						boolOK = user.Insertlock();
						if (boolOK == false)
						{
							if (intID > 0)
							{
								user.LockCode = "PJ";
								user.LockUNO = this.ID;
								user.Releaselock();
							}
							ErrorMsg = user.ErrorMsg + "this Supplier Allocation";
							return false;
						}
					}
					catch
					{
						if (intID > 0)
						{
							user.LockCode = "PJ";
							user.LockUNO = this.ID;
							user.Releaselock();
						}
						return false;
					}
				}
				return true;
			}
			catch(Exception ex)
			{
				ErrorMsg = ex.ToString();
				return false;
			}

		}

		/// <summary>
		/// Releases PJ first and stops at the first failure, so the SA lock stays held if PJ cannot
		/// be released.
		/// </summary>
		public bool ReleaseLock()
		{

			try
			{
				bool boolOK;
				UserLock user = new UserLock();
				user.Connection = this.Connection;
				user.UserID = this.UserID;
				// Unlock purchase journal
				try
				{
					// Unlike SetLock, there is no check for an ID of 0, so a release is attempted
					// for both codes with whatever IDs are held.
					user.LockCode = "PJ";
					user.LockUNO = this.ID;
					boolOK = user.Releaselock();
					if (boolOK == false)
					{
						ErrorMsg = user.ErrorMsg + "this Purchase Journal";
						return false;
					}
				}
				catch
				{
					return false;
				}
				try
				{
					user.LockCode = "SA";
					user.LockUNO = this.intSupplierID;
					boolOK = user.Releaselock();
					if (boolOK == false)
					{
						ErrorMsg = user.ErrorMsg + "this Purchase Journal";
						return false;
					}
				}
				catch
				{
					return false;
				}
				return true;
			}
			catch(Exception ex)
			{
				ErrorMsg = ex.ToString();
				return false;
			}
		}
		/// <summary>
		/// Fills the converted columns of every line as the currency amount times CurrencyFactor,
		/// rounded to 2 places. ConvGrossAmount1 keeps the unconverted gross. Because each line is
		/// rounded separately, the sides can drift apart, so the differences are corrected
		/// afterwards.
		/// </summary>
		public void RecalculateConvertedAmount()
		{
			string strSQL ="";
			double TotalDebit = 0;
			double TotalCredit = 0;
			double TotalDiffAmount=0;
			int intDebitAnalID = 0;
			
			SqlDataReader sqlReader=null;
			
			System.Data.DataTable dtDetails=null;
			
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			
			// The method returns nothing. A SqlException is recorded only in ErrorMsg, and other
			// exceptions reach the caller.
			try
			{
				dtDetails = new System.Data.DataTable();
				
				// Open Connection
				
				if (boolInTran == false)
				{
					// Own transaction when no outer one is open, as in the posting methods.
					if (sqlConn.State == System.Data.ConnectionState.Open)
					{
						sqlConn.Close();
					}
					sqlConn.Open();

					sqlTran = sqlConn.BeginTransaction();
					sqlComm = new SqlCommand();
					sqlComm.Connection = sqlConn;
					sqlComm.Transaction = sqlTran;
				}

				// Rows are copied into dt1 because the reader must be closed before the per-row
				// updates.
				System.Data.DataTable dt1 = new System.Data.DataTable();

				dt1.Columns.Add("ID",System.Type.GetType("System.Int32"));
				dt1.Columns.Add("Debit",System.Type.GetType("System.Double"));
				dt1.Columns.Add("Credit",System.Type.GetType("System.Double"));
				dt1.Columns.Add("NetAmount",System.Type.GetType("System.Double"));
				dt1.Columns.Add("VATAmount",System.Type.GetType("System.Double"));

				sqlComm.Parameters.Clear();
				// Every line of the transaction, the Master Control header included, is read and
				// converted.
				strSQL = "Select ID, Debit, Credit, NetAmount, VatAmount From Journal Where TranID=@TranID ";
				if (strFromPosting =="Supp Currency Adj")
					strSQL +=  "and TranType='Supp Currency Adj' ";
				else
					strSQL +=  "and TranType='Purchase Journal' ";
				sqlComm.Parameters.Add(new SqlParameter("@TranID",System.Data.SqlDbType.Int));
				sqlComm.Parameters["@TranID"].Value = intTranID;

				sqlComm.CommandText = strSQL;						
				sqlReader = sqlComm.ExecuteReader();

				while(sqlReader.Read())
				{
					System.Data.DataRow dr = dt1.NewRow();
					// Values go through ToString and the Set helpers, so a NULL column becomes 0
					// instead of throwing.
					dr["ID"] = SetIntegerValue(sqlReader["ID"].ToString());
					dr["Debit"] = SetDoubleValue(sqlReader["Debit"].ToString());
					dr["Credit"] = SetDoubleValue(sqlReader["Credit"].ToString());
					dr["NetAmount"] = SetDoubleValue(sqlReader["NetAmount"].ToString());
					dr["VATAmount"] = SetDoubleValue(sqlReader["VATAmount"].ToString());

					dt1.Rows.Add(dr);
				}

				sqlReader.Close();

				// These locals share names with fields (intID, dblNetAmount, dblVATAmount), so
				// inside this method those names mean the locals and the fields are left
				// unchanged. this.ID below still reads the field.
				int intID = 0;
				double dblDebit = 0;
				double dblCredit = 0;
				double dblNetAmount = 0;
				double dblVATAmount = 0;

				foreach(System.Data.DataRow dr1 in dt1.Rows)
				{
					intID = 0;
					dblDebit = 0;
					dblCredit = 0;
					dblNetAmount = 0;
					dblVATAmount = 0;

					intID = SetIntegerValue(dr1["ID"].ToString());
					dblDebit = SetDoubleValue(dr1["Debit"].ToString());
					dblCredit = SetDoubleValue(dr1["Credit"].ToString());
					dblNetAmount = SetDoubleValue(dr1["NetAmount"].ToString());
					dblVATAmount = SetDoubleValue(dr1["VATAmount"].ToString());

					strSQL = "Update Journal Set ConvDebit=@ConvDebit, ConvCredit=@ConvCredit,";
					strSQL += "ConvNetAmount=@ConvNetAmount, ConvVATAmount=@ConvVATAmount,";
					strSQL += "ConvGrossAmount=@ConvGrossAmount, ConvGrossAmount1=@ConvGrossAmount1 Where ID=@ID";

					sqlComm.Parameters.Clear();
				
					sqlComm.Parameters.Add(new SqlParameter("@ID",System.Data.SqlDbType.Int));
					sqlComm.Parameters.Add(new SqlParameter("@ConvDebit",System.Data.SqlDbType.Decimal));
					sqlComm.Parameters.Add(new SqlParameter("@ConvCredit",System.Data.SqlDbType.Decimal));
					sqlComm.Parameters.Add(new SqlParameter("@ConvNetAmount",System.Data.SqlDbType.Decimal));
					sqlComm.Parameters.Add(new SqlParameter("@ConvVATAmount",System.Data.SqlDbType.Decimal));
					sqlComm.Parameters.Add(new SqlParameter("@ConvGrossAmount",System.Data.SqlDbType.Decimal));
					sqlComm.Parameters.Add(new SqlParameter("@ConvGrossAmount1",System.Data.SqlDbType.Decimal));

					sqlComm.Parameters["@ID"].Value = intID;
					// Each column is converted and rounded on its own. For example, Debit 100 at a
					// factor of 1.25 gives 125.00.
					sqlComm.Parameters["@ConvDebit"].Value = Round(dblDebit*this.dblCurrencyFactor, 2);
					sqlComm.Parameters["@ConvCredit"].Value = Round(dblCredit*this.dblCurrencyFactor, 2);;
					sqlComm.Parameters["@ConvNetAmount"].Value = Round(dblNetAmount*this.dblCurrencyFactor, 2);;
					sqlComm.Parameters["@ConvVATAmount"].Value = Round(dblVATAmount*this.dblCurrencyFactor, 2);
					// Converted gross is taken from net plus VAT before rounding, so it can differ
					// by a cent from the rounded parts. For example, net 10.004 and VAT 10.004 at
					// factor 1 give a gross of 20.01, but 10.00 and 10.00 as the parts.
					sqlComm.Parameters["@ConvGrossAmount"].Value = Round((dblNetAmount+dblVATAmount)*this.dblCurrencyFactor, 2);
					// ConvGrossAmount1 is the same gross without the factor, rounded to 2 places.
					sqlComm.Parameters["@ConvGrossAmount1"].Value = Round(dblNetAmount+dblVATAmount, 2);
				
					sqlComm.CommandText = strSQL;						
					sqlComm.ExecuteNonQuery();
				}

				dt1.Dispose();
				dt1 = null;

				// Totals the converted debits and credits over the split lines.
				strSQL = "Select Sum(ConvDebit) as TotalDebit, Sum(ConvCredit) as TotalCredit ";
				strSQL +=  "From Journal Where TranID=@TranID ";
				if (strFromPosting =="Supp Currency Adj")
					strSQL +=  "and TranType='Supp Currency Adj' ";
				else
					strSQL +=  "and TranType='Purchase Journal' ";
				// Only the split lines are checked for balance here, since the Master Control line
				// is excluded.
				strSQL += "and TranSubType<>'Master Control'";

				sqlComm.Parameters.Clear();
				sqlComm.Parameters.Add(new SqlParameter("@TranID",System.Data.SqlDbType.Int));
				sqlComm.Parameters["@TranID"].Value = intTranID;
				
				sqlComm.CommandText = strSQL;						
				sqlReader = sqlComm.ExecuteReader();

				// The aggregate returns one row. SUM over no rows gives NULL, which SetDoubleValue
				// reads as 0.
				while(sqlReader.Read())
				{
					TotalDebit = SetDoubleValue(sqlReader["TotalDebit"].ToString());
					TotalCredit = SetDoubleValue(sqlReader["TotalCredit"].ToString());
				}

				sqlReader.Close();

				// Any rounding difference between the converted debits and credits goes onto the
				// highest-ID Analysis line. For example, converted debits of 33.33 + 33.33 against
				// a credit of 66.67 leave 0.01, which is added to that line's ConvDebit.
				if (TotalDebit != TotalCredit)
				{
					// Credit minus debit, so a positive result raises the converted debit and a
					// negative one lowers it.
					TotalDiffAmount = TotalCredit - TotalDebit;
					TotalDiffAmount = Round(TotalDiffAmount, 2);

					strSQL = "";
					strSQL="Select ID from Journal ";
					if (strFromPosting =="Supp Currency Adj")
						strSQL +=  "where TranType='Supp Currency Adj' ";
					else
						strSQL +=  "where TranType='Purchase Journal' ";
					strSQL += "and TranSubType='Analysis' and TranID=@TranID Order By ID DESC";
					sqlComm.CommandText = strSQL;						
					// This query uses the @TranID parameter still on the command from the totals
					// query, since the collection was not cleared in between.
					sqlReader = sqlComm.ExecuteReader();

					while(sqlReader.Read())
					{
						// Rows come highest ID first, and the break keeps that first one.
						intDebitAnalID = SetIntegerValue(sqlReader["ID"].ToString());
						break;
					}
					sqlReader.Close();

					strSQL = "";
					strSQL="Update Journal Set ConvDebit=ConvDebit+@ConvDebit Where ID=@ID";
					// The command still holds the @TranID parameter from the total query. The two
					// added here join it.
					sqlComm.Parameters.Add(new SqlParameter("@ID",System.Data.SqlDbType.Int));
					sqlComm.Parameters["@ID"].Value = intDebitAnalID;
					sqlComm.Parameters.Add(new SqlParameter("@ConvDebit",System.Data.SqlDbType.Decimal));
					sqlComm.Parameters["@ConvDebit"].Value = TotalDiffAmount;

					sqlComm.CommandText = strSQL;						
					sqlComm.ExecuteNonQuery();
				}

				strSQL="";
				sqlComm.Parameters.Clear();
				strSQL =  "Select Sum(ConvDebit) as TotalDebit, Sum(ConvCredit) as TotalCredit,";
				strSQL += "Sum(ConvNetAmount) as TotalNet, Sum(ConvVATAmount) as TotalVAT From Journal ";
				// Sums the converted amounts of the Control lines only.
				strSQL +=  "Where TranID=@TranID and TranSubType='Control' ";
				if (strFromPosting =="Supp Currency Adj")
					strSQL +=  "and TranType='Supp Currency Adj' ";
				else
					strSQL +=  "and TranType='Purchase Journal' ";
				sqlComm.Parameters.Add(new SqlParameter("@TranID",System.Data.SqlDbType.Int));
				sqlComm.Parameters["@TranID"].Value = intTranID;

				sqlComm.CommandText = strSQL;
				sqlReader = sqlComm.ExecuteReader();

				double ConvDebit1 = 0;
				double ConvCredit1 = 0;
				double ConvNet1 = 0;
				double ConvVAT1 = 0;
						
				while(sqlReader.Read())
				{
					ConvDebit1 = SetDoubleValue(sqlReader["TotalDebit"].ToString());
					ConvCredit1 = SetDoubleValue(sqlReader["TotalCredit"].ToString());
					ConvNet1 = SetDoubleValue(sqlReader["TotalNet"].ToString());
					ConvVAT1 = SetDoubleValue(sqlReader["TotalVAT"].ToString());
				}

				sqlReader.Close();

				// Sums are rounded to 2 places before comparing, so floating-point noise from SUM
				// does not count as a difference.
				ConvDebit1=Round(ConvDebit1, 2); 
				ConvCredit1=Round(ConvCredit1, 2); 
				ConvNet1=Round(ConvNet1, 2); 
				ConvVAT1=Round(ConvVAT1, 2);

				strSQL = "";
				sqlComm.Parameters.Clear();
				strSQL =  "Select Sum(ConvDebit) as TotalDebit, Sum(ConvCredit) as TotalCredit,";
				strSQL += "Sum(ConvNetAmount) as TotalNet, Sum(ConvVATAmount) as TotalVAT From Journal ";
				// The header's converted totals replace the split totals in TotalDebit and
				// TotalCredit and fill the local net and VAT variables.
				strSQL +=  "Where TranID=@TranID and TranSubType='Master Control' ";
				if (strFromPosting =="Supp Currency Adj")
					strSQL +=  "and TranType='Supp Currency Adj' ";
				else
					strSQL +=  "and TranType='Purchase Journal' ";
				sqlComm.Parameters.Add(new SqlParameter("@TranID",System.Data.SqlDbType.Int));
				sqlComm.Parameters["@TranID"].Value = intTranID;
				
				sqlComm.CommandText = strSQL;
				sqlReader = sqlComm.ExecuteReader();

				while(sqlReader.Read())
				{
					TotalDebit = SetDoubleValue(sqlReader["TotalDebit"].ToString());
					TotalCredit = SetDoubleValue(sqlReader["TotalCredit"].ToString());
					dblNetAmount = SetDoubleValue(sqlReader["TotalNet"].ToString());
					dblVATAmount = SetDoubleValue(sqlReader["TotalVAT"].ToString());
				}

				TotalDebit=Round(TotalDebit, 2); 
				TotalCredit=Round(TotalCredit, 2); 
				dblNetAmount=Round(dblNetAmount, 2); 
				dblVATAmount=Round(dblVATAmount, 2);

				sqlReader.Close();

				double ConvDebitDiff=0;
				double ConvCreditDiff=0;
				double ConvNetDiff=0;
				double ConvVATDiff=0;

				// The Control lines together must match the Master Control header. Each difference
				// is added to the Control line with the highest ID, which the loop leaves as its
				// last row. For example, a header ConvCredit of 100.00 against Control lines
				// summing to 99.99 adds 0.01.
				if (TotalDebit != ConvDebit1)
					ConvDebitDiff =TotalDebit - ConvDebit1;
				if (TotalCredit != ConvCredit1)
					ConvCreditDiff =TotalCredit - ConvCredit1;
				if (dblNetAmount != ConvNet1)
					ConvNetDiff =dblNetAmount - ConvNet1;
				if (dblVATAmount != ConvVAT1)
					ConvVATDiff =dblVATAmount-ConvVAT1;
			
				// A Control line is adjusted only when at least one of the four totals differs,
				// and all four differences go onto the same row.
				if (ConvDebitDiff!=0 || ConvCreditDiff!=0 || ConvNetDiff!=0 || ConvVATDiff!=0)
				{
					strSQL = "";

					sqlComm.Parameters.Clear();
					strSQL = "Select ID From Journal Where ";
					if (strFromPosting =="Supp Currency Adj")
						strSQL +=  "TranType='Supp Currency Adj' ";
					else
						strSQL +=  "TranType='Purchase Journal' ";
					strSQL += "and TranID=@TranID and TranSubType='Control' Order By ID DESC";

					sqlComm.Parameters.Add(new SqlParameter("@TranID",System.Data.SqlDbType.Int));
					sqlComm.Parameters["@TranID"].Value = intTranID;

					sqlComm.CommandText = strSQL;						
					sqlReader = sqlComm.ExecuteReader();

					int intRecID=0;
					// Rows arrive in descending ID order and each one overwrites intRecID, so
					// after the loop it holds the last row read, which is the lowest Control ID.
					while(sqlReader.Read())
					{
						intRecID = System.Convert.ToInt32(sqlReader["ID"].ToString());
					}

					sqlReader.Close();
					strSQL = "";

					sqlComm.Parameters.Clear();
					strSQL = "Update Journal Set ConvDebit=ConvDebit+@ConvDebit,";
					strSQL +="ConvCredit=ConvCredit+@ConvCredit,";
					strSQL +="ConvNetAmount=ConvNetAmount+@ConvNetAmount,";
					strSQL +="ConvVATAmount=ConvVATAmount+@ConvVATAmount ";
					strSQL += "Where ";
					if (strFromPosting =="Supp Currency Adj")
						strSQL += "TranType='Supp Currency Adj' ";
					else
						strSQL += "TranType='Purchase Journal' ";
					// The update also checks TranType and TranID, so it changes nothing unless the
					// ID belongs to this transaction.
					strSQL += "and TranID=@TranID and ID=@ID";

					sqlComm.Parameters.Add(new SqlParameter("@TranID",System.Data.SqlDbType.Int));
					sqlComm.Parameters.Add(new SqlParameter("@ID",System.Data.SqlDbType.Int));
					sqlComm.Parameters.Add(new SqlParameter("@ConvDebit",System.Data.SqlDbType.Decimal));
					sqlComm.Parameters.Add(new SqlParameter("@ConvCredit",System.Data.SqlDbType.Decimal));
					sqlComm.Parameters.Add(new SqlParameter("@ConvNetAmount",System.Data.SqlDbType.Decimal));
					sqlComm.Parameters.Add(new SqlParameter("@ConvVATAmount",System.Data.SqlDbType.Decimal));

					sqlComm.Parameters["@TranID"].Value = intTranID;
					sqlComm.Parameters["@ID"].Value = intRecID;

					// A difference of 0 is added unchanged, so columns that already matched keep
					// their values.
					sqlComm.Parameters["@ConvDebit"].Value = ConvDebitDiff;
					sqlComm.Parameters["@ConvCredit"].Value = ConvCreditDiff;
					sqlComm.Parameters["@ConvNetAmount"].Value = ConvNetDiff;
					sqlComm.Parameters["@ConvVATAmount"].Value = ConvVATDiff;
				
					sqlComm.CommandText = strSQL;						
					sqlComm.ExecuteNonQuery();
				}

				// Allocation rows made by this journal get converted amounts at the same factor.
				// ConvAmount is rounded in SQL, while ConvDiscount is not.
				strSQL = "Update Allocation Set ConvAmount=ROUND(Amount*@Conv,2),";
				strSQL +="ConvDiscount=Discount*@Conv ";
				strSQL += "Where ";
				if (strFromPosting =="Supp Currency Adj")
					strSQL +="ADJTranType='Supp Currency Adj' ";
				else
					strSQL +="ADJTranType='Purchase Journal' ";
				// Only allocations where this journal is the adjustment side, by AdjID and type,
				// are converted.
				strSQL +="and AdjID=@ID";

				sqlComm.Parameters.Clear();
				sqlComm.Parameters.Add(new SqlParameter("@ID",System.Data.SqlDbType.Int));
				sqlComm.Parameters.Add(new SqlParameter("@Conv",System.Data.SqlDbType.Decimal));

				// this.ID reads the field, not this method's local intID.
				sqlComm.Parameters["@ID"].Value = this.ID;
				sqlComm.Parameters["@Conv"].Value = this.dblCurrencyFactor;

				sqlComm.CommandText = strSQL;	
				sqlComm.ExecuteNonQuery();


				sqlComm.Dispose();


				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				// Commits only a transaction this call opened.
				if (boolInTran == false)
				{
					sqlTran.Commit();
					sqlComm.Dispose();
					sqlConn.Close();
				}
			}
			catch(SqlException ex)
			{
				// With an outer transaction only ErrorMsg is set here, before the reader and
				// command cleanup below.
				ErrorMsg = ex.ToString();
				if (boolInTran == false)
				{
					if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
					if (sqlComm != null) sqlComm.Dispose();
					sqlConn.Close();
				}
				if (sqlReader != null) sqlReader.Close();
				if (sqlComm != null) sqlComm.Dispose();
				sqlConn.Close();
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
			}
		}


		#region Set & Get properties

		/// <summary>
		/// Header row identity used by FetchData, allocation, locking and UpdateData. InsertData
		/// overwrites it with the new identity.
		/// </summary>
		public int ID
		{
			set{intID = value;}
			get{return intID;}
		}

		/// <summary>
		/// InsertData replaces any value set here with a newly numbered one.
		/// </summary>
		public int TranID
		{
			set{intTranID = value;}
			get{return intTranID;}
		}

		/// <summary>
		/// DateTime.MinValue, the value after construction, is stored as NULL by the Journal
		/// inserts and updates.
		/// </summary>
		public DateTime TranDate
		{
			set{dtTranDate = value;}
			get{return dtTranDate;}
		}

		public int PeriodNo
		{
			set{intPeriodNo = value;}
			get{return intPeriodNo;}
		}

		/// <summary>
		/// Display text only. FetchData, FetchGridData and FetchCurrencyAdjGridData set it, and no
		/// insert or update writes it.
		/// </summary>
		public string PeriodDesc
		{
			set{strPeriodDesc = value;}
			get{return strPeriodDesc;}
		}
		/// <summary>
		/// Compared by exact, case-sensitive string equality, so any other spelling falls into the
		/// non-debit branch of every posting method.
		/// </summary>
		public string JournalType
		{
			set{strJournalType = value;}
			get{return strJournalType;}
		}

		public string JournalNo
		{
			set{strJournalNo = value;}
			get{return strJournalNo;}
		}

		public string RefNo
		{
			set{strRefNo = value;}
			get{return strRefNo;}
		}

		public int SupplierID
		{
			set{intSupplierID = value;}
			get{return intSupplierID;}
		}

		/// <summary>
		/// Set only by FetchData and never written to the database.
		/// </summary>
		public string SupplierCode
		{
			set{strSupplierCode = value;}
			get{return strSupplierCode;}
		}

		public string SupplierName
		{
			set{strSupplierName = value;}
			get{return strSupplierName;}
		}

		public int NominalID
		{
			set{intNominalID = value;}
			get{return intNominalID;}
		}

		public int AnalysisID
		{
			set{intAnalysisID = value;}
			get{return intAnalysisID;}
		}

		public double NetAmount
		{
			set{dblNetAmount = value;}
			get{return dblNetAmount;}
		}

		public double VATAmount
		{
			set{dblVATAmount = value;}
			get{return dblVATAmount;}
		}

		/// <summary>
		/// Passed to the balance helpers by InsertData and UpdateData, whereas the stored
		/// GrossAmount column is computed from net plus VAT.
		/// </summary>
		public double GrossAmount
		{
			set{dblGrossAmount = value;}
			get{return dblGrossAmount;}
		}

		public int VATID
		{
			set{intVATID = value;}
			get {return intVATID;}
		}

		public string VATCode
		{
			set {strVATCode = value;}
			get{return strVATCode;}
		}

		public double VATRate
		{
			set{dblVATRate = value;}
			get {return dblVATRate;}
		}

		public double CurrencyFactor
		{
			// Any factor of zero or below is stored as 1. The field starts at 0 and keeps that
			// value until this setter runs.
			set
			{
				if (value > 0)
					dblCurrencyFactor = value;
				else
					dblCurrencyFactor = 1;
			}
			get{return dblCurrencyFactor;}
		}

		public string Narration
		{
			set{strNarration = value;}
			get{return strNarration;}
		}

		public int UserID
		{
			set{intUserID = value;}
			get{return intUserID;}
		}

		/// <summary>
		/// Must be set before any database call. The class opens and closes this connection itself.
		/// </summary>
		public SqlConnection Connection
		{
			set{sqlConn =value;}
			get{return sqlConn;}
		}

		public string ErrorMsg
		{
			set{strErrMsg = value;}
			get{return strErrMsg;}
		}

		/// <summary>
		/// No insert or update in this class reads the field behind this property.
		/// </summary>
		public string YearFlag
		{
			set{strYearFlag = value;}
			get{return strYearFlag;}
		}
		/// <summary>
		/// Written to every inserted or updated line. FetchData leaves it unchanged when the stored
		/// value cannot be converted.
		/// </summary>
		public double ConversionRate
		{
			set{dblConversionRate = value;}
			get{return dblConversionRate;}
		}

		/// <summary>
		/// Compared with the exact text "Supp Currency Adj" throughout, so it should be set before
		/// any posting or fetch call.
		/// </summary>
		public string FromPosting
		{
			set{strFromPosting = value;}
			get{return strFromPosting;}
		}
		#endregion

		/// <summary>
		/// Rounds half away from zero to intDigit places by adding half a unit in the last place,
		/// then truncating the digits through string handling. The sign is taken off first and put
		/// back at the end, so -2.345 rounds the same way as 2.345. With intDigit = 2, 2.344
		/// becomes 2.349 and truncates to 2.34, while 2.346 becomes 2.351 and truncates to 2.35.
		/// </summary>
		public static double Round(double dblVal, int intDigit)
		{
			// boolP records the sign, so that the work below is done on the absolute value.
			bool boolP=true;
			if (dblVal<0)
				boolP = false;

			dblVal = Math.Abs(dblVal);
			if (Convert.ToString(dblVal).Length==0) return 0;
			// Zero returns at once, before the offset is added.
			if (dblVal==0) return 0;

			double dblTemp=0;
			int intTempAmt;
			double dblTempAmt;
			string strDecimal;
			string strOP="";
			string strMain="";
			double dblOutput=0;
			int intI;

			// Builds the half-unit offset as text. For intDigit = 2 the loop gives ".00", and the
			// trailing 5 makes it ".005".
			strOP = ".";
			// Runs intDigit times, adding one zero per decimal place before the final 5.
			for (intI = 0;intI <= (intDigit-1); intI++)
			{
				strOP += "0";
			}
			strOP += "5";
			// Adding half a unit and then cutting the extra digits rounds half away from zero. For
			// example, 2.345 + .005 gives 2.35, which truncates to 2.35.
			dblTemp = dblVal + Convert.ToDouble(strOP);
			// Splits the shifted value into a whole part and a fraction. Only the fraction's text
			// is trimmed below, so the whole part is never cut.
			intTempAmt = Convert.ToInt32(Math.Floor(dblTemp)); 
			// dblTempAmt is only the fractional part, between 0 and 1; for example, 2.351 leaves
			// about 0.351.
			dblTempAmt = dblTemp-intTempAmt;
			strDecimal = Convert.ToString(dblTempAmt); 
			
			// A fraction of exactly zero stringifies as "0" and is left as is, giving "2" + "0" =
			// "20". Any other fraction is padded with zeros so Substring never runs short. For
			// example, "0.5" becomes "0.5000", and Substring(1, 3) gives ".50".
			if (strDecimal != "0")
			{
				strDecimal = strDecimal + "000";
				// Substring(1, intDigit + 1) skips the leading "0" and keeps the point and
				// intDigit digits, so "0.351000" becomes ".35".
				strDecimal = strDecimal.Substring(1, intDigit + 1); 
			}

			// Joins the whole part and the truncated decimal text, then parses them back into a
			// double.
			strMain = Convert.ToString(intTempAmt) + strDecimal;
			dblOutput = 0;
			// Parsing the joined text gives the truncated value; for example, "2" + ".35" gives
			// 2.35.
			dblOutput = Convert.ToDouble(strMain);
			// The sign is put back last.
			if (boolP==false)
				dblOutput = -dblOutput;

			return dblOutput;
		}

		/// <summary>
		/// Lists the Master Control headers whose TranType is one of the parts of strTranType, with
		/// supplier name, analysis and period text, filtered by YearFlag when TransactionYear names
		/// the current or previous year. It returns null after a SqlException.
		/// </summary>
		public System.Data.DataTable FetchCurrencyAdjGridData(string strTranType, string TransactionYear)
		{
			string strSQL;
			SqlDataReader sqlReader=null;
			System.Data.DataTable dtDetail = null;
			// A local command is used, so the shared sqlComm and any transaction state are not
			// touched.
			System.Data.SqlClient.SqlCommand comm = new SqlCommand();

			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			// strTranType is split on the three characters ',' (quote, comma, quote). Each part
			// becomes its own parameter in the IN list. For example, "A','B" gives @TranType0 = A
			// and @TranType1 = B.
			string[] arrTranTypes = (strTranType ?? "").Split(new string[] {"','"}, StringSplitOptions.None);
			// A null strTranType is treated as empty, which gives one parameter with an empty
			// value.
			string strTypeParams = "";
			for (int intT = 0; intT < arrTranTypes.Length; intT++)
			{
				if (intT > 0)
					strTypeParams += ", ";
				strTypeParams += "@TranType" + intT;
				// The values go in as parameters, so only the placeholder names are joined into
				// the SQL text.
				comm.Parameters.Add(new SqlParameter("@TranType" + intT, System.Data.SqlDbType.VarChar));
				comm.Parameters["@TranType" + intT].Value = arrTranTypes[intT];
			}

			strSQL = "Select J.ID, J.TranID,J.DocNO,J.RefNO,J.TranDate,J.PeriodNo,PD.PeriodDesc,J.TranType, ";
			strSQL += "J.TranSubType,J.SupplierID,J.NominalID,J.AnalysisID,J.Purpose,NA.Description, ";
			strSQL += "J.NetAmount,J.Narration, ";
			strSQL += "NM.Name SupplierName, J.YearFlag From Journal J ";
			// Inner joins drop headers whose supplier or supplier name row is missing.
			strSQL += "Inner Join Supplier S ON J.SupplierID = S.ID ";
			strSQL += "Inner Join Name NM ON NM.ID = S.NameID ";
			strSQL += "Left Join NominalAnalysis NA ON (NA.ID = J.AnalysisID) ";
			strSQL += "Left Join PeriodsDate PD ON J.PeriodNo = PD.PeriodNo ";
			strSQL += "Where J.TranType IN (" + strTypeParams + ") AND ";
			strSQL += "J.TranSubTYpe = 'Master Control' ";
			if (TransactionYear == "Current Year Transactions")
				strSQL += "AND J.YearFlag = 'C' ";
			else if (TransactionYear == "Previous Year Transactions")
				strSQL += "AND J.YearFlag = 'L' ";


			try
			{
				dtDetail = new System.Data.DataTable();
				comm.Connection = this.Connection;
				comm.CommandText = strSQL;

				// Open Connection
				if (this.Connection.State == System.Data.ConnectionState.Closed)
				{
					// Opened only when closed, and closed again after reading.
					this.Connection.Open();
				}

				// The column order declared below must match the order of the Rows.Add values,
				// since Rows.Add matches by position.
				sqlReader = comm.ExecuteReader();

				dtDetail.Columns.Add("ID",System.Type.GetType("System.Int32"));
				dtDetail.Columns.Add("TRANID",System.Type.GetType("System.Int32"));
				dtDetail.Columns.Add("DOCNO",System.Type.GetType("System.String"));
				dtDetail.Columns.Add("RefNo",System.Type.GetType("System.String"));
				dtDetail.Columns.Add("TranDate",System.Type.GetType("System.DateTime"));
				dtDetail.Columns.Add("PeriodNo",System.Type.GetType("System.Int32"));
				dtDetail.Columns.Add("PeriodDesc",System.Type.GetType("System.String"));
				dtDetail.Columns.Add("TranType",System.Type.GetType("System.String"));
				dtDetail.Columns.Add("TranSubType",System.Type.GetType("System.String"));
				dtDetail.Columns.Add("SupplierID",System.Type.GetType("System.Int32"));
				dtDetail.Columns.Add("SupplierName",System.Type.GetType("System.String"));
				dtDetail.Columns.Add("NominalID",System.Type.GetType("System.Int32"));
				dtDetail.Columns.Add("AnalysisID",System.Type.GetType("System.Int32"));
				dtDetail.Columns.Add("Purpose",System.Type.GetType("System.String"));
				dtDetail.Columns.Add("NetAmount",System.Type.GetType("System.Double"));
				dtDetail.Columns.Add("Analysis",System.Type.GetType("System.String"));
				dtDetail.Columns.Add("Narration",System.Type.GetType("System.String"));
				dtDetail.Columns.Add("YearFlag",System.Type.GetType("System.String"));

				while (sqlReader.Read())
				{
					// A null TranDate is shown as DateTime.MinValue, the same value used elsewhere
					// to mean no date.
					if (sqlReader["TranDate"] ==System.DBNull.Value)
					{
						// The object's dtTranDate and PeriodDesc are used as scratch values, so
						// after the call they hold the last row's date and period text.
						this.dtTranDate= Convert.ToDateTime(null);
					}
					else
					{
						this.dtTranDate = Convert.ToDateTime(sqlReader["TranDate"]);
					}

					string strAnalDesc = "";
					// A header whose AnalysisID joins to nothing gives DBNull, which
					// Convert.ToString turns into an empty string, shown as "Split Analysis".
					strAnalDesc = Convert.ToString(sqlReader["Description"]);
					if (strAnalDesc.Trim() == "")
						strAnalDesc = "Split Analysis";

					if (Convert.ToString(sqlReader["YearFlag"]) =="C")
					{
						if (Convert.ToInt32(sqlReader["PeriodNo"]) == 9999)
							this.PeriodDesc = "Future Period";
						else
							this.PeriodDesc = Convert.ToString(sqlReader["PeriodDesc"]);
					}
					else
					{
						this.PeriodDesc = "Previous Year";
					}


					// TranSubType is filled with the literal "Master Control", which the WHERE
					// clause already requires.
					dtDetail.Rows.Add(new object[] {
													   Convert.ToInt32(sqlReader["ID"]),
													   Convert.ToInt32(sqlReader["TRANID"]),
													   Convert.ToString(sqlReader["DOCNO"]),
													   Convert.ToString(sqlReader["RefNo"]),
													   this.dtTranDate,
													   Convert.ToInt32(sqlReader["PeriodNo"]),
													   PeriodDesc,
													   Convert.ToString(sqlReader["TranType"]),
													   "Master Control",
													   Convert.ToInt32(sqlReader["SupplierID"]),
													   Convert.ToString(sqlReader["SupplierName"]),
													   Convert.ToInt32(sqlReader["NominalID"]),
													   Convert.ToInt32(sqlReader["AnalysisID"]),
													   Convert.ToString(sqlReader["Purpose"]),
													   Convert.ToDouble(sqlReader["NetAmount"]),
													   strAnalDesc,
													   Convert.ToString(sqlReader["Narration"]),
														Convert.ToString(sqlReader["YearFlag"])});

				}
				sqlReader.Close();
			
				comm.Dispose();
				comm = null;

				// The connection is closed even if the caller had opened it.
				this.Connection.Close();

				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
		
				return dtDetail;
			}
			catch(SqlException ex)
			{
				ErrorMsg = ex.ToString();
				if (sqlReader != null) sqlReader.Close();
				comm.Dispose();
				this.Connection.Close();
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				return null;

			}
			finally
			{

			}

		}

		/// <summary>
		/// In any mode other than "Edit", reports whether a Master Control row with this DocNo
		/// already exists under the TranType written in the query.
		/// </summary>
		public bool IsCurrAdjustDuplicate(string Mode, string DocumentNo)
		{
			// Edit mode never counts as a duplicate, so an existing document keeps its own number.
			if (Mode == "Edit") 
				return false;
			else
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
				
				bool IsDuplicate = false;
				
				string strSQL = "";

				// Only the literal TranType in this text is counted, so documents of other types
				// never count as duplicates.
				strSQL = "SELECT COUNT(*) AS CNT FROM JOURNAL WHERE TRANTYPE='Supp Adjustment Adj' AND TRANSUBTYPE='Master Control' ";
				strSQL = strSQL + "AND DOCNO = @DOCNO";

				// Open Connection
				if (this.Connection.State == System.Data.ConnectionState.Closed)
				{
					// The connection is opened only if it is closed, and this method does not
					// close it.
					this.Connection.Open();
				}
				
				SqlCommand comm = new SqlCommand(strSQL, this.Connection);
				SqlDataReader sqlReader=null;

				try
				{
					comm.Parameters.Add(new SqlParameter("@DOCNO", System.Data.SqlDbType.VarChar));

					comm.Parameters["@DOCNO"].Value = DocumentNo;
					
					sqlReader = comm.ExecuteReader();

					// COUNT(*) returns exactly one row, so the loop reads it once.
					while (sqlReader.Read())
					{
						if (sqlReader["CNT"] !=System.DBNull.Value)
						{
							if (int.Parse(sqlReader["CNT"].ToString()) > 0)
							{
								IsDuplicate = true;
								break;
							}
						}
					}
					sqlReader.Close();

					comm.Dispose();
					
					System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

					return IsDuplicate;
				}
				catch(SqlException ex)
				{
					if (sqlReader != null) sqlReader.Close();
					comm.Dispose();

					ErrorMsg = ex.ToString();
					
					// A query failure returns false, the same answer as no duplicate, with the
					// text in ErrorMsg.
					return false;
				}
			}
		}

		/// <summary>
		/// Any value that cannot be converted comes back as 0 instead of throwing, so blank or NULL
		/// sums read as 0.
		/// </summary>
		private double SetDoubleValue(object Val)
		{
			double ReturnValue = 0;
			try
			{
				ReturnValue = Convert.ToDouble(Val);
			}
			catch
			{
			}
			return ReturnValue;
		}

		private DateTime SetDateTimeValue(object Val)
		{
			// Any value that cannot be converted comes back as 1/1/0001.
			DateTime ReturnValue=new DateTime(1, 1, 1);
			try
			{
				ReturnValue = Convert.ToDateTime(Val);
			}
			catch
			{
			}
			return ReturnValue;
		}

		private int SetIntegerValue(object Val)
		{
			int ReturnValue=0;
			try
			{
				// Text that is empty or not a whole number, such as "12.5", throws in
				// Convert.ToInt32 and comes back as 0.
				ReturnValue = Convert.ToInt32(Val);
			}
			catch
			{
			}
			return ReturnValue;
		}

		/// <summary>
		/// Counts the Allocation rows for intID on both sides with UNION ALL, which gives two count
		/// rows. The loop returns true as soon as either count is above zero.
		/// </summary>
		public bool IsPurchaseAllocationExist()
		{
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
				
			bool IsDuplicate = false;
				
			string strSQL = "";
			// Returns true when this journal appears on either side of any Allocation row, as
			// document or as adjustment, for the type chosen below.
			if (strFromPosting =="Supp Currency Adj")
			{
				strSQL = "SELECT COUNT(*) AS CNT FROM ALLOCATION WHERE DOCTRANTYPE='Supp Currency Adj' ";
				strSQL += "AND DOCID = @ID ";
				strSQL += " UNION ALL ";
				strSQL += "SELECT COUNT(*) AS CNT FROM ALLOCATION WHERE ADJTRANTYPE='Supp Currency Adj' ";
				strSQL += "AND ADJID = @ID ";
			}
			else
			{
				strSQL = "SELECT COUNT(*) AS CNT FROM ALLOCATION WHERE DOCTRANTYPE='Fees Journal' ";
				strSQL += "AND DOCID = @ID ";
				strSQL += " UNION ALL ";
				strSQL += "SELECT COUNT(*) AS CNT FROM ALLOCATION WHERE ADJTRANTYPE='Fees Journal' ";
				strSQL += "AND ADJID = @ID ";
			}

			// Open Connection
			if (this.Connection.State == System.Data.ConnectionState.Closed)
			{
				this.Connection.Open();
			}
				
			// Own command on the connection, which is opened if closed and left open afterwards.
			SqlCommand comm = new SqlCommand(strSQL, this.Connection);
			SqlDataReader sqlReader=null;

			try
			{
				comm.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));

				// intID must hold the header ID. With 0 it counts rows whose DocID or AdjID is 0.
				comm.Parameters["@ID"].Value = intID;
					
				sqlReader = comm.ExecuteReader();

				while (sqlReader.Read())
				{
					if (sqlReader["CNT"] !=System.DBNull.Value)
					{
						if (int.Parse(sqlReader["CNT"].ToString()) > 0)
						{
							IsDuplicate = true;
							break;
						}
					}
				}
				sqlReader.Close();
					
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

				comm.Dispose();
				

				return IsDuplicate;
			}
			catch(SqlException ex)
			{
				if (sqlReader != null) sqlReader.Close();
				comm.Dispose();

				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				ErrorMsg = ex.ToString();
					
				// A SqlException returns false, the same answer as no allocation, with the text in
				// ErrorMsg.
				return false;
			}
		}
	}
}
