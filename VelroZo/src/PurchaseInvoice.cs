/*
 * Stores supplier purchase invoices as Journal rows and their linked job outlays as WIP rows, and
 * moves balances through Functions when RelateUser is true. InsertData writes a new invoice first,
 * and InsertNomAnalSplitData and InsertLinkOutlayData then reuse the intTranID, intID and
 * intWIPBatchID it leaves behind. FetchData loads a saved invoice into the fields, where
 * UpdateData, UpdateHeaderData and DeleteData can change or remove it, and SetLock and ReleaseLock
 * add and drop UserLock entries for it. After BeginTransaction the writes share sqlComm and
 * sqlTran; otherwise each opens, commits and closes its own. Failures come back as false or null,
 * with the text in ErrorMsg.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace VelroZo
{

	/// <summary>
	/// Holds one supplier purchase invoice. In the Journal table an invoice is many rows sharing
	/// one TranID: one 'Master Control' row, whose ID is the invoice ID, plus a 'VAT' and an
	/// 'Analysis' row for each split, plus one 'Control' row for each cost centre. Linked outlays
	/// are WIP rows whose LinkedOutlayRefID is the master row ID.
	/// </summary>
	public class PurchaseInvoice
	{

		private int intID;
		/// <summary>
		/// WIP batch shared by the linked outlays of one save. Zero or below means no batch yet, so
		/// the next InsertLinkOutlayData allocates one. UpdateData refills it from the outlays it
		/// is about to delete, so outlays written again land in their old batch.
		/// </summary>
		private int intWIPBatchID;
		/// <summary>
		/// Common TranID of every Journal row of the invoice. Split inserts, UpdateHeaderData,
		/// DeleteData, the split grid and RecalculateConvertedAmount all find the invoice's rows by
		/// this value, so InsertData or FetchData must set it before any of them runs.
		/// </summary>
		private int intTranID;
		private DateTime dtTranDate;
		/// <summary>
		/// Accounting period of the invoice. The value 9999 is handled apart from the others:
		/// nominal balance calls skip it, and current-year rows in it are labelled "Future Period"
		/// in the lists and in FetchData.
		/// </summary>
		private int intPeriodNo;
		/// <summary>
		/// Display text only. FetchData fills it, and no write method stores it in the database.
		/// </summary>
		private string strPeriodDesc;
		private string strInvoiceNo;
		private string strRefNo;
		private int intSupplierID;
		/// <summary>
		/// SupplierCode and SupplierName are filled by FetchData for display. The write methods
		/// store only SupplierID, so changing these two alone changes nothing in the database.
		/// </summary>
		private string strSupplierCode;
		private string strSupplierName;
		/// <summary>
		/// Nominal account that the invoice credits. It is written as NominalID on the Master
		/// Control and Control rows and as AnalysisID on VAT and Analysis rows, and the master
		/// balance calls in InsertData and UpdateData credit it with GrossAmount.
		/// </summary>
		private int intNominalID;
		/// <summary>
		/// Stored as AnalysisID on the Master Control row and on new Control rows. FetchData does
		/// not reload it, so when a fetched invoice is saved with UpdateData, it keeps whatever
		/// value the object already held.
		/// </summary>
		private int intAnalysisID;
		private string strNarration;
		private double dblNetAmount;
		private double dblVATAmount;
		/// <summary>
		/// Loaded by FetchData from the master row's GrossAmount column. Only the balance calls
		/// read it, and the Journal rows themselves are written from NetAmount + VATAmount instead.
		/// </summary>
		private double dblGrossAmount;
		/// <summary>
		/// VATID, VATCode and VATRate describe the master row's VAT and are written only by
		/// InsertData and UpdateData. Each split passes its own VAT details as arguments, and
		/// FetchData does not reload these three.
		/// </summary>
		private int intVATID;
		private string strVATCode;
		private double dblVATRate;
        /// <summary>
        /// Multiplier from base amounts to converted amounts for every Conv* column. Apart from
        /// Initialize, only the CurrencyFactor setter changes it, and that setter never stores a
        /// value at or below zero.
        /// </summary>
        private double dblCurrencyFactor;
		/// <summary>
		/// Supplied by the caller through Connection. Write methods close and reopen it for their
		/// own transactions, and fetch methods open it when it is closed and close it before
		/// returning.
		/// </summary>
		private SqlConnection sqlConn;
		/// <summary>
		/// Command shared between calls. Write methods create a new one only when no shared
		/// transaction exists. Fetch methods and DeleteData always replace it with a new command of
		/// their own.
		/// </summary>
		private SqlCommand sqlComm;
		/// <summary>
		/// Transaction that every write statement runs under. BeginTransaction sets it for a shared
		/// unit of work, and each write method sets it for its own unit when boolInTran is false.
		/// </summary>
		private SqlTransaction sqlTran;
		/// <summary>
		/// True between a successful BeginTransaction and a successful CommitTransaction or
		/// RollbackTransaction. While it is true, write methods other than DeleteData neither begin
		/// nor end a transaction, and a failure inside them leaves the rollback to the caller.
		/// </summary>
		private bool boolInTran;
		/// <summary>
		/// Written to CreatedBy on inserted rows and to LastChangedBy on updated rows, and passed
		/// to UserLock.UserID by the lock methods.
		/// </summary>
		private int intUserID;
		/// <summary>
		/// Text of the last failure, usually the full exception text. Only Initialize clears it, so
		/// it describes a failure only after a call has returned false or null.
		/// </summary>
		private string strErrMsg;
		/// <summary>
		/// Switch for all balance bookkeeping. When it is false, every Functions balance call in
		/// this class is skipped, and only Journal and WIP rows change.
		/// </summary>
		private bool boolRelateUser;
		/// <summary>
		/// Filled by FetchData and by the YearFlag property. InsertNomAnalSplitData and
		/// InsertLinkOutlayData take a parameter with the same name, which hides this field inside
		/// those methods.
		/// </summary>
		private string strYearFlag;
        private double dblConversionRate;

        /// <summary>
        /// A new object starts from Initialize with every ID at 0, no date and CurrencyFactor 0.
        /// Connection must be assigned before any database method runs.
        /// </summary>
        public PurchaseInvoice()
		{
			Initialize();
		}

		/// <summary>
		/// Puts every field in its empty state: IDs and amounts 0, strings empty, the date
		/// DateTime.MinValue, no connection or command, and no shared transaction. sqlTran is not
		/// assigned here. The constructor is the only caller.
		/// </summary>
		private void Initialize()
		{
			intID = 0;
			intWIPBatchID = 0;
			intTranID = 0;
			// DateTime.MinValue serves as "no date" throughout this class, and the write methods
			// send it to the database as NULL.
			dtTranDate = Convert.ToDateTime(null);
			intPeriodNo = 0;
			strPeriodDesc = "";
			strInvoiceNo = "";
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
            dblCurrencyFactor = 0;
			sqlConn = null;
			sqlComm = null;
			boolInTran = false;
			intUserID = 0;
			strErrMsg = "";
			boolRelateUser = false;
			strYearFlag = "";
            dblConversionRate = 0;
        }

		/// <summary>
		/// Opens a transaction that later write calls share. While boolInTran is true, InsertData,
		/// InsertNomAnalSplitData, InsertLinkOutlayData, UpdateData, UpdateHeaderData and
		/// RecalculateConvertedAmount reuse sqlComm and sqlTran and never commit or close. The
		/// caller must end with CommitTransaction or RollbackTransaction. Connection must be set
		/// first.
		/// </summary>
		public bool BeginTransaction()
		{
            try
            {
                // An open connection is closed and reopened, so anything still pending on it is
                // dropped before the transaction starts.
                if (sqlConn.State == ConnectionState.Open)
                {
                    sqlConn.Close();
                }
                sqlConn.Open();
                sqlTran = sqlConn.BeginTransaction();

                // A fresh command bound to the new transaction. Write methods called afterwards
                // run their statements on this command instead of creating their own.
                sqlComm = new SqlCommand();
                sqlComm.Connection = this.Connection;
                sqlComm.Transaction = sqlTran;
                // Set only after the transaction exists. If Open or BeginTransaction throws,
                // boolInTran stays false, and later writes keep running in transactions of their
                // own.
                boolInTran = true;
                return true;
            }
            catch (Exception e)
            {
                // The exception text is kept and false is returned. The caller must check the
                // result before it relies on a shared transaction.
                ErrorMsg = e.ToString();
                return false;
            }
		}

		/// <summary>
		/// Errors are stored in ErrorMsg and not thrown. If Commit throws, boolInTran stays true
		/// and the connection stays open.
		/// </summary>
		public void CommitTransaction()
		{
			try
			{
				// Commit comes before Close, because closing a connection that still has a pending
				// transaction rolls that transaction back.
				sqlTran.Commit();
				sqlComm.Dispose();
				this.Connection.Close();
				boolInTran = false;
			}
			catch (Exception e)
			{
				ErrorMsg = e.ToString();
			}
		}

		/// <summary>
		/// As with commit, a failure is reported only through ErrorMsg, and boolInTran is left
		/// unchanged when Rollback throws.
		/// </summary>
		public void RollbackTransaction()
		{
			try
			{
				// Undoes every statement run on sqlComm since BeginTransaction, including the rows
				// that the individual write methods inserted, updated or deleted.
				sqlTran.Rollback();
				sqlComm.Dispose();
				this.Connection.Close();
				boolInTran = false;
			}
			catch (Exception e)
			{
				ErrorMsg = e.ToString();
			}
		}

		/*****************************************************************************
		 * Subroutine Name  : InsertData
		 * Parameter passed : None
		 * Return Type      : Boolean
		 *****************************************************************************/

		public bool InsertData()
		{

			// Writes the Master Control row of a new invoice and, when RelateUser is true, moves
			// the nominal and supplier balances by GrossAmount. It must run before
			// InsertNomAnalSplitData and InsertLinkOutlayData, because they reuse the intTranID
			// and intID it sets. It returns true on success, and false with ErrorMsg set on any
			// exception.
			string strSQLComm;
			SqlDataReader dtrTemp=null;
			// The wait cursor is reset to Cursors.Default on the success return and on the failure
			// return.
			Cursor.Current = Cursors.WaitCursor;

			try
			{

				// With no shared transaction, the method opens its own transaction on a freshly
				// reopened connection. It commits or rolls that transaction back before returning.
				if (boolInTran == false)
				{
					if (sqlConn.State == ConnectionState.Open)
					{
						sqlConn.Close();
					}
					sqlConn.Open();
					sqlTran = sqlConn.BeginTransaction();

					sqlComm = new SqlCommand();
					sqlComm.Connection = sqlConn;
					sqlComm.Transaction = sqlTran;
				}

				// Get Last Transaction ID from the Journal Table
				intTranID = Functions.GetMaxID(sqlComm, "LastPurchaseInvTranNo");
				// Resetting the batch ID makes the first InsertLinkOutlayData call for this
				// invoice allocate a new WIP batch. Later outlays on the same object reuse that
				// batch.
				intWIPBatchID = 0;

				// The master row records the whole invoice as one credit. This insert lists no
				// CostCentreID or YearFlag column, so those columns take whatever the table
				// supplies. The INSERT and the identity SELECT are sent together as one batch.
				strSQLComm = "INSERT INTO Journal (TranID, DocNo, DocDate, RefNo, TranDate, PeriodNo, ";
				strSQLComm += "TranType, TranSubType, SupplierID, NominalID, AnalysisID, ";
				strSQLComm += "Debit, Credit, ConvDebit, ConvCredit, NetAmount, VATAmount, GrossAmount, VATID, ";
				strSQLComm += "VATRefID, VATCode, VATRate, Narration,ConversionRate, CreatedBy, ";
				strSQLComm += "CreatedOn) ";
				strSQLComm += "Values (@TranID, @DocNo, @DocDate, @RefNo, @TranDate, @PeriodNo, ";
				strSQLComm += "@TranType, @TranSubType, @SupplierID, @NominalID, @AnalysisID, ";
				strSQLComm += "@Debit, @Credit, @ConvDebit, @ConvCredit, @NetAmount, @VATAmount, @GrossAmount, @VATID, ";
				strSQLComm += "@VATRefID, @VATCode, @VATRate, @Narration,@ConversionRate, @CreatedBy, ";
				strSQLComm += "@CreatedOn) ";
				// The identity of the new row becomes intID, the invoice ID that split rows, WIP
				// rows and locks refer to. If no row is read, intID keeps its previous value.
				strSQLComm += "SELECT @@IDENTITY AS ID";

				// Cleared because sqlComm may be the shared command, which can still hold the
				// parameters of an earlier call in the same transaction.
				sqlComm.Parameters.Clear();
				sqlComm.CommandText = strSQLComm;

				sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
				sqlComm.Parameters["@TranID"].Value = intTranID;

				sqlComm.Parameters.Add(new SqlParameter("@DocNo", SqlDbType.VarChar));
				sqlComm.Parameters["@DocNo"].Value = strInvoiceNo;

				sqlComm.Parameters.Add(new SqlParameter("@DocDate", SqlDbType.DateTime));
				// Convert.ToDateTime(null) is DateTime.MinValue, used here to mean "no date". Both
				// DocDate and TranDate come from dtTranDate and are stored as NULL together.
				if (dtTranDate == Convert.ToDateTime(null))
				{
					sqlComm.Parameters["@DocDate"].Value = System.DBNull.Value;
				}
				else
				{
					sqlComm.Parameters["@DocDate"].Value = dtTranDate;
				}
				
				sqlComm.Parameters.Add(new SqlParameter("@RefNo", SqlDbType.VarChar));
				sqlComm.Parameters["@RefNo"].Value = strRefNo;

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

				sqlComm.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
				// These two literals are what the rest of the class searches on. The lists, the
				// duplicate check and RecalculateConvertedAmount all pick this row by TranType
				// 'Purchase Invoice' and TranSubType 'Master Control'.
				sqlComm.Parameters["@TranType"].Value = "Purchase Invoice";

				sqlComm.Parameters.Add(new SqlParameter("@TranSubType", SqlDbType.VarChar));
				sqlComm.Parameters["@TranSubType"].Value = "Master Control";

				sqlComm.Parameters.Add(new SqlParameter("@SupplierID", SqlDbType.Int));
				sqlComm.Parameters["@SupplierID"].Value = intSupplierID;

				// The credit account goes in NominalID on this row, the column that FetchData
				// reads back into intNominalID.
				sqlComm.Parameters.Add(new SqlParameter("@NominalID", SqlDbType.Int));
				sqlComm.Parameters["@NominalID"].Value = intNominalID;
				
				sqlComm.Parameters.Add(new SqlParameter("@AnalysisID", SqlDbType.Int));
				sqlComm.Parameters["@AnalysisID"].Value = intAnalysisID;
				
				// Debit is always 0 here, and Credit is the gross. For example, net 100 with VAT
				// 20 gives Credit 120, the same total as the debits of 20 and 100 that the split
				// rows add.
				sqlComm.Parameters.Add(new SqlParameter("@Debit", SqlDbType.Float));
				sqlComm.Parameters["@Debit"].Value = 0;
				
				sqlComm.Parameters.Add(new SqlParameter("@Credit", SqlDbType.Float));
				sqlComm.Parameters["@Credit"].Value = (dblNetAmount + dblVATAmount);

                sqlComm.Parameters.Add(new SqlParameter("@ConvDebit", SqlDbType.Float));
                sqlComm.Parameters["@ConvDebit"].Value = 0;

                sqlComm.Parameters.Add(new SqlParameter("@ConvCredit", SqlDbType.Float));
                // ConvCredit is the gross times the currency factor, rounded to 2 places. For
                // example, (100 + 20) * 0.85 gives 102.00. If CurrencyFactor was never set, the
                // factor is 0 and this is 0.
                sqlComm.Parameters["@ConvCredit"].Value = Round((dblNetAmount + dblVATAmount) * dblCurrencyFactor, 2);

                sqlComm.Parameters.Add(new SqlParameter("@NetAmount", SqlDbType.Float));
				sqlComm.Parameters["@NetAmount"].Value = dblNetAmount;
				
				sqlComm.Parameters.Add(new SqlParameter("@VATAmount", SqlDbType.Float));
				sqlComm.Parameters["@VATAmount"].Value = dblVATAmount;

				sqlComm.Parameters.Add(new SqlParameter("@GrossAmount", SqlDbType.Float));
				sqlComm.Parameters["@GrossAmount"].Value = (dblNetAmount + dblVATAmount);
				
				sqlComm.Parameters.Add(new SqlParameter("@VATID", SqlDbType.Int));
				sqlComm.Parameters["@VATID"].Value = intVATID;

				sqlComm.Parameters.Add(new SqlParameter("@VATRefID", SqlDbType.Int));
				// Only Analysis rows get a nonzero VATRefID, which points to their VAT row. Master
				// and VAT rows store 0.
				sqlComm.Parameters["@VATRefID"].Value = 0;

				sqlComm.Parameters.Add(new SqlParameter("@VATCode", SqlDbType.VarChar));
				sqlComm.Parameters["@VATCode"].Value = strVATCode;

				sqlComm.Parameters.Add(new SqlParameter("@VATRate", SqlDbType.Float));
				sqlComm.Parameters["@VATRate"].Value = dblVATRate;
				
				sqlComm.Parameters.Add(new SqlParameter("@Narration", SqlDbType.VarChar));
				sqlComm.Parameters["@Narration"].Value = strNarration;

                sqlComm.Parameters.Add(new SqlParameter("@ConversionRate", SqlDbType.Float));
                // Reads the ConversionRate property, which returns the same dblConversionRate
                // field.
                sqlComm.Parameters["@ConversionRate"].Value = ConversionRate;

                sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
				sqlComm.Parameters["@CreatedBy"].Value = intUserID;

				sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
				// DateTime.Today has no time of day, so CreatedOn holds the date at midnight.
				sqlComm.Parameters["@CreatedOn"].Value = DateTime.Today;

				// The reader must be closed before sqlComm runs any other statement on this
				// connection, which is why it is closed right after the single Read.
				dtrTemp = sqlComm.ExecuteReader();
				if (dtrTemp.Read()) intID = Convert.ToInt32(dtrTemp["ID"]);

				dtrTemp.Close();

                // Ledger balances move by GrossAmount, while the row itself stores NetAmount +
                // VATAmount. The caller must keep GrossAmount equal to that sum, or the balances
                // and the journal will disagree.
                if (RelateUser == true)
                {
                    // Update Ledger Balance 
                    if (intPeriodNo != 9999)
                        Functions.UpdateNomAnalBalance(sqlComm, intNominalID, dblGrossAmount, 0);
                    // The supplier balance is updated even when the period is 9999. Only the
                    // nominal balance is skipped for that period.
                    Functions.UpdateSupplierBalance(sqlComm, intSupplierID, dblGrossAmount);
                }

                // Commits and closes only when this call opened the transaction itself.
                if (boolInTran == false)
                {
                    // Only a transaction opened by this call is committed here. A shared
                    // transaction stays open for the next call.
                    sqlTran.Commit();
                    sqlComm.Dispose();
                    sqlConn.Close();
                }

                Cursor.Current = Cursors.Default;
                return true;
            }
			catch (Exception e)
			{
				// In a shared transaction nothing is rolled back here. The caller sees false and
				// must end the transaction with RollbackTransaction.
				strErrMsg = e.ToString();

                if (boolInTran == false)
                {
                    // SqlTransaction.Connection becomes null once the transaction has been
                    // committed or rolled back. This check therefore skips a second rollback when
                    // the failure came after the commit.
                    if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                    if (dtrTemp != null) dtrTemp.Close();
                    if (sqlComm != null) sqlComm.Dispose();
                    sqlConn.Close();
                }
				Cursor.Current = Cursors.Default;
				return false;
			}
		}
		//////// INSERT NOMANAL SPLIT DATA
		public bool InsertNomAnalSplitData(double SplitNetAmount, double SplitVATAmount, int VATID, string VATCode, double VATRate, int AnalysisID, int CostCentreID, int VATControlID,string Notes, string IsLinkedOutlay, string strYearFlag)
		{

			// Writes one split of the invoice: a VAT row that debits VATControlID with
			// SplitVATAmount, an Analysis row that debits AnalysisID with SplitNetAmount and
			// points to that VAT row, and a credit of the split gross on its cost centre's Control
			// row. It relies on intTranID, intNominalID and the header fields already set by
			// InsertData or FetchData. For example, net 100 and VAT 20 gives debits of 20 and 100
			// and a Control credit of 120, so the split balances on its own.
			string strSQLComm; 
			int intVATRefID;
			int intRecCount;
			SqlDataReader dtrTemp=null;
			Cursor.Current = Cursors.WaitCursor;

			// Stays 0 unless the VAT insert returns an identity, which the Analysis row then
			// stores as its VATRefID.
			intVATRefID = 0;
			intRecCount = 0;

			try
			{
				// Without a shared transaction, this call opens its own. The VAT row, the Analysis
				// row and the Control change then commit or roll back together.
				if (boolInTran == false)
				{
					if (sqlConn.State == ConnectionState.Open)
					{
						sqlConn.Close();
					}
					sqlConn.Open();
					sqlTran = sqlConn.BeginTransaction();

					sqlComm = new SqlCommand();
					sqlComm.Connection = sqlConn;
					sqlComm.Transaction = sqlTran;
				}

				// Insert VAT Split Data
				strSQLComm = "INSERT INTO Journal (TranID, DocNo, DocDate, RefNo, TranDate, PeriodNo, ";
				// VAT and Analysis rows carry CostCentreID and YearFlag, which the master insert
				// does not write. The cost centre also decides which Control row receives the
				// split's credit.
				strSQLComm += "TranType, TranSubType, SupplierID, NominalID, AnalysisID, CostCentreID, ";
				strSQLComm += "Debit, Credit, ConvDebit, ConvCredit, NetAmount, VATAmount, GrossAmount, VATID, ";
				strSQLComm += "VATRefID, VATCode, VATRate, Narration,ConversionRate, CreatedBy, ";
				strSQLComm += "CreatedOn,YearFlag) ";
				strSQLComm += "Values (@TranID, @DocNo, @DocDate, @RefNo, @TranDate, @PeriodNo, ";
				strSQLComm += "@TranType, @TranSubType, @SupplierID, @NominalID, @AnalysisID, @CostCentreID, ";
				strSQLComm += "@Debit, @Credit, @ConvDebit, @ConvCredit, @NetAmount, @VATAmount, @GrossAmount, @VATID, ";
				strSQLComm += "@VATRefID, @VATCode, @VATRate, @Narration,@ConversionRate, @CreatedBy, ";
				strSQLComm += "@CreatedOn,@YearFlag) ";
				// The VAT row's identity is read back so the Analysis row can point to it through
				// VATRefID. If nothing is read, VATRefID stays 0.
				strSQLComm += "SELECT @@IDENTITY AS ID";

				sqlComm.CommandText = strSQLComm;
				sqlComm.Parameters.Clear();

				// Parameters are declared first and given their values by name further down. A
				// parameter left without a value would be sent as not supplied, so each one
				// declared here needs an assignment below.
				sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));

				sqlComm.Parameters.Add(new SqlParameter("@DocNo", SqlDbType.VarChar));

				sqlComm.Parameters.Add(new SqlParameter("@DocDate", SqlDbType.DateTime));

				sqlComm.Parameters.Add(new SqlParameter("@RefNo", SqlDbType.VarChar));

				sqlComm.Parameters.Add(new SqlParameter("@TranDate", SqlDbType.DateTime));

				sqlComm.Parameters.Add(new SqlParameter("@PeriodNo", SqlDbType.Int));

				sqlComm.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));

				sqlComm.Parameters.Add(new SqlParameter("@TranSubType", SqlDbType.VarChar));

				sqlComm.Parameters.Add(new SqlParameter("@SupplierID", SqlDbType.Int));

				sqlComm.Parameters.Add(new SqlParameter("@NominalID", SqlDbType.Int));

				sqlComm.Parameters.Add(new SqlParameter("@AnalysisID", SqlDbType.Int));

				sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));

				sqlComm.Parameters.Add(new SqlParameter("@Debit", SqlDbType.Float));

				sqlComm.Parameters.Add(new SqlParameter("@Credit", SqlDbType.Float));

                sqlComm.Parameters.Add(new SqlParameter("@ConvDebit", SqlDbType.Float));

                sqlComm.Parameters.Add(new SqlParameter("@ConvCredit", SqlDbType.Float));

                sqlComm.Parameters.Add(new SqlParameter("@NetAmount", SqlDbType.Float));

				sqlComm.Parameters.Add(new SqlParameter("@VATAmount", SqlDbType.Float));

				sqlComm.Parameters.Add(new SqlParameter("@GrossAmount", SqlDbType.Float));

				sqlComm.Parameters.Add(new SqlParameter("@VATID", SqlDbType.Int));

				sqlComm.Parameters.Add(new SqlParameter("@VATRefID", SqlDbType.Int));

				sqlComm.Parameters.Add(new SqlParameter("@VATCode", SqlDbType.VarChar));

				sqlComm.Parameters.Add(new SqlParameter("@VATRate", SqlDbType.Float));

				sqlComm.Parameters.Add(new SqlParameter("@Narration", SqlDbType.VarChar));

                sqlComm.Parameters.Add(new SqlParameter("@ConversionRate", SqlDbType.Float));

                sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));

				sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));

				sqlComm.Parameters.Add(new SqlParameter("@YearFlag", SqlDbType.VarChar));

				sqlComm.Parameters["@TranID"].Value = intTranID;
				sqlComm.Parameters["@DocNo"].Value = strInvoiceNo;
				if (dtTranDate == Convert.ToDateTime(null))
				{
					sqlComm.Parameters["@DocDate"].Value = System.DBNull.Value;
				}
				else
				{
					sqlComm.Parameters["@DocDate"].Value = dtTranDate;
				}

				sqlComm.Parameters["@RefNo"].Value = strRefNo;
				if (dtTranDate == Convert.ToDateTime(null))
				{
					sqlComm.Parameters["@TranDate"].Value = System.DBNull.Value;
				}
				else
				{
					sqlComm.Parameters["@TranDate"].Value = dtTranDate;
				}
				sqlComm.Parameters["@PeriodNo"].Value = intPeriodNo;
				sqlComm.Parameters["@TranType"].Value = "Purchase Invoice";
				// Marks the VAT row. RecalculateConvertedAmount converts it with the other rows
				// and counts its ConvDebit in the closing debit-and-credit check.
				sqlComm.Parameters["@TranSubType"].Value = "VAT";
				sqlComm.Parameters["@SupplierID"].Value = intSupplierID;
				// On VAT and Analysis rows, NominalID is the account being debited and AnalysisID
				// holds the invoice's master NominalID, the reverse of the master row's layout.
				sqlComm.Parameters["@NominalID"].Value = VATControlID;
				sqlComm.Parameters["@AnalysisID"].Value = intNominalID;
				// The same cost centre goes on the VAT, Analysis and Control rows of a split.
				sqlComm.Parameters["@CostCentreID"].Value = CostCentreID;
				// VAT is the debit on this row. For net 100 and VAT 20, this row debits 20 and the
				// Analysis row below debits 100.
				sqlComm.Parameters["@Debit"].Value = SplitVATAmount;
				sqlComm.Parameters["@Credit"].Value = 0;
				// Converted VAT is rounded on its own, for example 20 * 0.85 = 17.00. The sum of
				// the rounded splits can therefore differ from the master's rounded total, which
				// RecalculateConvertedAmount reconciles.
				sqlComm.Parameters["@ConvDebit"].Value = Round(SplitVATAmount*dblCurrencyFactor,2);
                sqlComm.Parameters["@ConvCredit"].Value = 0;
				// NetAmount, VATAmount and GrossAmount hold the whole split on both the VAT row
				// and the Analysis row, not just the part that each row debits.
				sqlComm.Parameters["@NetAmount"].Value = SplitNetAmount;
				sqlComm.Parameters["@VATAmount"].Value = SplitVATAmount;
				sqlComm.Parameters["@GrossAmount"].Value = (SplitNetAmount + SplitVATAmount);
				sqlComm.Parameters["@VATID"].Value = VATID;
				sqlComm.Parameters["@VATRefID"].Value = 0;
				sqlComm.Parameters["@VATCode"].Value = VATCode;
				sqlComm.Parameters["@VATRate"].Value = VATRate;
				// Notes is the split's own narration. Only a new Control row takes the invoice
				// narration instead.
				sqlComm.Parameters["@Narration"].Value = Notes;
				sqlComm.Parameters["@CreatedBy"].Value = intUserID;
				sqlComm.Parameters["@CreatedOn"].Value = DateTime.Today;
                sqlComm.Parameters["@ConversionRate"].Value = ConversionRate;
                // This is the strYearFlag parameter, not the field. A null argument makes Trim
                // throw, and the catch then reports the failure through ErrorMsg and returns
                // false.
                sqlComm.Parameters["@YearFlag"].Value = strYearFlag.Trim();

                dtrTemp = sqlComm.ExecuteReader();
				if (dtrTemp.Read()) intVATRefID = Convert.ToInt32(dtrTemp["ID"]);

				dtrTemp.Close();

                // Period 9999, shown as "Future Period" in the lists, never updates nominal
                // balances. The same check guards the Analysis balance below.
                if (RelateUser == true)
                {
                    // Update Ledger Balance 
                    if (intPeriodNo != 9999)
                        Functions.UpdateNomAnalBalance(sqlComm, VATControlID, 0, SplitVATAmount);
                }
				// Insert Analysis Split Data
				strSQLComm = "INSERT INTO Journal (TranID, DocNo, DocDate, RefNo, TranDate, PeriodNo, ";
				// Only the Analysis row stores LinkedOutlay. FetchNominalAnalysisData reads it
				// back to mark which splits feed linked outlays.
				strSQLComm += "TranType, TranSubType, SupplierID, NominalID, AnalysisID, CostCentreID, LinkedOutlay, ";
				strSQLComm += "Debit, Credit, ConvDebit, ConvCredit, NetAmount, VATAmount, GrossAmount, VATID, ";
				strSQLComm += "VATRefID, VATCode, VATRate, Narration,ConversionRate, CreatedBy, CreatedOn,YearFlag) ";
				strSQLComm += "Values (@TranID, @DocNo, @DocDate, @RefNo, @TranDate, @PeriodNo, ";
				strSQLComm += "@TranType, @TranSubType, @SupplierID, @NominalID, @AnalysisID, @CostCentreID, @LinkedOutlay, ";
				strSQLComm += "@Debit, @Credit, @ConvDebit, @ConvCredit, @NetAmount, @VATAmount, @GrossAmount, @VATID, ";
				strSQLComm += "@VATRefID, @VATCode, @VATRate, @Narration,@ConversionRate, @CreatedBy, @CreatedOn,@YearFlag) ";

				sqlComm.CommandText = strSQLComm;
				sqlComm.Parameters.Clear();

				sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));

				sqlComm.Parameters.Add(new SqlParameter("@DocNo", SqlDbType.VarChar));

				sqlComm.Parameters.Add(new SqlParameter("@DocDate", SqlDbType.DateTime));

				sqlComm.Parameters.Add(new SqlParameter("@RefNo", SqlDbType.VarChar));

				sqlComm.Parameters.Add(new SqlParameter("@TranDate", SqlDbType.DateTime));

				sqlComm.Parameters.Add(new SqlParameter("@PeriodNo", SqlDbType.Int));

				sqlComm.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));

				sqlComm.Parameters.Add(new SqlParameter("@TranSubType", SqlDbType.VarChar));

				sqlComm.Parameters.Add(new SqlParameter("@SupplierID", SqlDbType.Int));

				sqlComm.Parameters.Add(new SqlParameter("@NominalID", SqlDbType.Int));

				sqlComm.Parameters.Add(new SqlParameter("@AnalysisID", SqlDbType.Int));

				sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));

				sqlComm.Parameters.Add(new SqlParameter("@LinkedOutlay", SqlDbType.VarChar));

				sqlComm.Parameters.Add(new SqlParameter("@Debit", SqlDbType.Float));

				sqlComm.Parameters.Add(new SqlParameter("@Credit", SqlDbType.Float));

                sqlComm.Parameters.Add(new SqlParameter("@ConvDebit", SqlDbType.Float));

                sqlComm.Parameters.Add(new SqlParameter("@ConvCredit", SqlDbType.Float));

                sqlComm.Parameters.Add(new SqlParameter("@NetAmount", SqlDbType.Float));

				sqlComm.Parameters.Add(new SqlParameter("@VATAmount", SqlDbType.Float));

				sqlComm.Parameters.Add(new SqlParameter("@GrossAmount", SqlDbType.Float));

				sqlComm.Parameters.Add(new SqlParameter("@VATID", SqlDbType.Int));

				sqlComm.Parameters.Add(new SqlParameter("@VATRefID", SqlDbType.Int));

				sqlComm.Parameters.Add(new SqlParameter("@VATCode", SqlDbType.VarChar));

				sqlComm.Parameters.Add(new SqlParameter("@VATRate", SqlDbType.Float));

				sqlComm.Parameters.Add(new SqlParameter("@Narration", SqlDbType.VarChar));

                sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));

				sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));

                sqlComm.Parameters.Add(new SqlParameter("@ConversionRate", SqlDbType.Float));

                sqlComm.Parameters.Add(new SqlParameter("@YearFlag", SqlDbType.VarChar));

				sqlComm.Parameters["@TranID"].Value = intTranID;
				sqlComm.Parameters["@DocNo"].Value = strInvoiceNo;
				if (dtTranDate == Convert.ToDateTime(null))
				{
					sqlComm.Parameters["@DocDate"].Value = System.DBNull.Value;
				}
				else
				{
					sqlComm.Parameters["@DocDate"].Value = dtTranDate;
				}

				sqlComm.Parameters["@RefNo"].Value = strRefNo;
				if (dtTranDate == Convert.ToDateTime(null))
				{
					sqlComm.Parameters["@TranDate"].Value = System.DBNull.Value;
				}
				else
				{
					sqlComm.Parameters["@TranDate"].Value = dtTranDate;
				}
				sqlComm.Parameters["@PeriodNo"].Value = intPeriodNo;
				sqlComm.Parameters["@TranType"].Value = "Purchase Invoice";
				sqlComm.Parameters["@TranSubType"].Value = "Analysis";
				sqlComm.Parameters["@SupplierID"].Value = intSupplierID;
				// This NominalID is the account whose balance moves by SplitNetAmount further
				// down, and FetchNominalAnalysisData shows it as NomID.
				sqlComm.Parameters["@NominalID"].Value = AnalysisID;
				sqlComm.Parameters["@AnalysisID"].Value = intNominalID;
				sqlComm.Parameters["@CostCentreID"].Value = CostCentreID;
				// Stored exactly as passed. FetchNominalAnalysisData treats only "Yes" as linked,
				// unless the row's nominal is the outlay control from Settings.
				sqlComm.Parameters["@LinkedOutlay"].Value = IsLinkedOutlay;
				sqlComm.Parameters["@Debit"].Value = SplitNetAmount;
				sqlComm.Parameters["@Credit"].Value = 0;
                // Converted net is rounded for each split on its own. For example, 100 * 0.85
                // gives 85.00, separately from the VAT row's 17.00.
                sqlComm.Parameters["@ConvDebit"].Value = Round(SplitNetAmount * dblCurrencyFactor, 2);
                sqlComm.Parameters["@ConvCredit"].Value =0;
				sqlComm.Parameters["@NetAmount"].Value = SplitNetAmount;
				sqlComm.Parameters["@VATAmount"].Value = SplitVATAmount;
				sqlComm.Parameters["@GrossAmount"].Value = (SplitNetAmount + SplitVATAmount);
				sqlComm.Parameters["@VATID"].Value = VATID;
				// Links this Analysis row to the VAT row just inserted.
				sqlComm.Parameters["@VATRefID"].Value = intVATRefID;
				sqlComm.Parameters["@VATCode"].Value = VATCode;
				sqlComm.Parameters["@VATRate"].Value = VATRate;
				sqlComm.Parameters["@Narration"].Value = Notes;
                sqlComm.Parameters["@ConversionRate"].Value = ConversionRate;

                sqlComm.Parameters["@CreatedBy"].Value = intUserID;
				sqlComm.Parameters["@CreatedOn"].Value = DateTime.Today;
				sqlComm.Parameters["@YearFlag"].Value = strYearFlag.Trim();

				// No identity is needed from this row, so the insert runs with ExecuteNonQuery.
				sqlComm.ExecuteNonQuery();

                if (RelateUser == true)
                {
                    // Update Ledger Balance 
                    if (intPeriodNo != 9999)
                        Functions.UpdateNomAnalBalance(sqlComm, AnalysisID, 0, SplitNetAmount);
                }
				// There is at most one Control row per TranID and cost centre. A later split in
				// the same cost centre adds to it instead of inserting a second row.
				strSQLComm = "SELECT Count(ID) TotRec FROM Journal ";
				// The count runs on the same command and transaction, so a Control row inserted by
				// an earlier split of the same save is already counted.
				strSQLComm += "WHERE TranID = @TranID AND TranType = 'Purchase Invoice' ";
				strSQLComm += "AND TranSubType = 'Control' AND CostCentreID = @CostCentreID ";

				sqlComm.CommandText = strSQLComm;
				sqlComm.Parameters.Clear();

				sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));

				sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));

				sqlComm.Parameters["@TranID"].Value = intTranID;
				sqlComm.Parameters["@CostCentreID"].Value = CostCentreID;

				dtrTemp = sqlComm.ExecuteReader();
				if (dtrTemp.Read()) intRecCount = Convert.ToInt32(dtrTemp["TotRec"]);

				dtrTemp.Close();

				if (intRecCount > 0)
				{
					// Amounts are accumulated, not replaced. For example, splits of 100+20 and
					// 50+10 in the same cost centre leave Credit at 180 and NetAmount at 150.
					strSQLComm = "UPDATE Journal SET Debit = Debit + @Debit, Credit = Credit + @Credit, ";
					strSQLComm += "ConvDebit = ConvDebit + @ConvDebit, ConvCredit = ConvCredit + @ConvCredit, ";
					strSQLComm += "NetAmount = NetAmount + @NetAmount, VATAmount = VATAmount + @VATAmount, ";
					// YearFlag and ConversionRate are overwritten, not summed, so the Control row
					// takes the values of the latest split in its cost centre.
					strSQLComm += "GrossAmount = GrossAmount + @GrossAmount,YearFlag=@YearFlag,ConversionRate=@ConversionRate ";
					strSQLComm += "WHERE TranID = @TranID AND TranType = 'Purchase Invoice' ";
					strSQLComm += "AND TranSubType = 'Control' AND CostCentreID = @CostCentreID ";

					sqlComm.CommandText = strSQLComm;
					sqlComm.Parameters.Clear();

					sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));

					sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));

					sqlComm.Parameters.Add(new SqlParameter("@Debit", SqlDbType.Float));

					sqlComm.Parameters.Add(new SqlParameter("@Credit", SqlDbType.Float));

                    sqlComm.Parameters.Add(new SqlParameter("@ConvDebit", SqlDbType.Float));

                    sqlComm.Parameters.Add(new SqlParameter("@ConvCredit", SqlDbType.Float));

                    sqlComm.Parameters.Add(new SqlParameter("@NetAmount", SqlDbType.Float));

					sqlComm.Parameters.Add(new SqlParameter("@VATAmount", SqlDbType.Float));

					sqlComm.Parameters.Add(new SqlParameter("@GrossAmount", SqlDbType.Float));

					sqlComm.Parameters.Add(new SqlParameter("@YearFlag", SqlDbType.VarChar));

                    sqlComm.Parameters.Add(new SqlParameter("@ConversionRate", SqlDbType.Float));

                    sqlComm.Parameters["@TranID"].Value = intTranID;
					sqlComm.Parameters["@CostCentreID"].Value = CostCentreID;

					sqlComm.Parameters["@Debit"].Value = 0;

					// Credit grows by the split gross while Debit grows by 0, so the Control row
					// stays a pure credit.
					sqlComm.Parameters["@Credit"].Value = (SplitNetAmount + SplitVATAmount);

                    sqlComm.Parameters["@ConvDebit"].Value = 0;

                    // ConvCredit accumulates separately rounded pieces, so it can differ by a cent
                    // or more from rounding the final total.
                    sqlComm.Parameters["@ConvCredit"].Value = Round((SplitNetAmount + SplitVATAmount) * dblCurrencyFactor, 2);

                    sqlComm.Parameters["@NetAmount"].Value = SplitNetAmount;

					sqlComm.Parameters["@VATAmount"].Value = SplitVATAmount;

					sqlComm.Parameters["@GrossAmount"].Value = (SplitNetAmount + SplitVATAmount);
					sqlComm.Parameters["@YearFlag"].Value = strYearFlag.Trim();
                    sqlComm.Parameters["@ConversionRate"].Value = ConversionRate;

                    sqlComm.ExecuteNonQuery();
				}
				else
				{
					// This is the first split in this cost centre. A new Control row starts with
					// this split's credit, for example 120 for net 100 and VAT 20.
					strSQLComm = "INSERT INTO Journal (TranID, DocNo, DocDate, RefNo, TranDate, PeriodNo, ";
					strSQLComm += "TranType, TranSubType, SupplierID, NominalID, AnalysisID, CostCentreID, ";
					strSQLComm += "Debit, Credit, ConvDebit, ConvCredit, NetAmount, VATAmount, GrossAmount, VATID, ";
					strSQLComm += "VATRefID, VATCode, VATRate, Narration,ConversionRate, CreatedBy, ";
					strSQLComm += "CreatedOn,YearFlag) ";
					strSQLComm += "Values (@TranID, @DocNo, @DocDate, @RefNo, @TranDate, @PeriodNo, ";
					strSQLComm += "@TranType, @TranSubType, @SupplierID, @NominalID, @AnalysisID, @CostCentreID, ";
					strSQLComm += "@Debit, @Credit, @ConvDebit, @ConvCredit, @NetAmount, @VATAmount, @GrossAmount, @VATID, ";
					strSQLComm += "@VATRefID, @VATCode, @VATRate, @Narration,@ConversionRate, @CreatedBy, ";
					strSQLComm += "@CreatedOn,@YearFlag) ";

					sqlComm.CommandText = strSQLComm;
					sqlComm.Parameters.Clear();

					sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));

					sqlComm.Parameters.Add(new SqlParameter("@DocNo", SqlDbType.VarChar));

					sqlComm.Parameters.Add(new SqlParameter("@DocDate", SqlDbType.DateTime));

					sqlComm.Parameters.Add(new SqlParameter("@RefNo", SqlDbType.VarChar));

					sqlComm.Parameters.Add(new SqlParameter("@TranDate", SqlDbType.DateTime));

					sqlComm.Parameters.Add(new SqlParameter("@PeriodNo", SqlDbType.Int));

					sqlComm.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));

					sqlComm.Parameters.Add(new SqlParameter("@TranSubType", SqlDbType.VarChar));

					sqlComm.Parameters.Add(new SqlParameter("@SupplierID", SqlDbType.Int));

					sqlComm.Parameters.Add(new SqlParameter("@NominalID", SqlDbType.Int));

					sqlComm.Parameters.Add(new SqlParameter("@AnalysisID", SqlDbType.Int));

					sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));

					sqlComm.Parameters.Add(new SqlParameter("@Debit", SqlDbType.Float));

					sqlComm.Parameters.Add(new SqlParameter("@Credit", SqlDbType.Float));

                    sqlComm.Parameters.Add(new SqlParameter("@ConvDebit", SqlDbType.Float));

                    sqlComm.Parameters.Add(new SqlParameter("@ConvCredit", SqlDbType.Float));

                    sqlComm.Parameters.Add(new SqlParameter("@NetAmount", SqlDbType.Float));

					sqlComm.Parameters.Add(new SqlParameter("@VATAmount", SqlDbType.Float));

					sqlComm.Parameters.Add(new SqlParameter("@GrossAmount", SqlDbType.Float));

					sqlComm.Parameters.Add(new SqlParameter("@VATID", SqlDbType.Int));

					sqlComm.Parameters.Add(new SqlParameter("@VATRefID", SqlDbType.Int));

					sqlComm.Parameters.Add(new SqlParameter("@VATCode", SqlDbType.VarChar));

					sqlComm.Parameters.Add(new SqlParameter("@VATRate", SqlDbType.Float));

					sqlComm.Parameters.Add(new SqlParameter("@Narration", SqlDbType.VarChar));

                    sqlComm.Parameters.Add(new SqlParameter("@ConversionRate", SqlDbType.Float));

                    sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));

					sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));

					sqlComm.Parameters.Add(new SqlParameter("@YearFlag", SqlDbType.VarChar));

					sqlComm.Parameters["@TranID"].Value = intTranID;
					sqlComm.Parameters["@DocNo"].Value = strInvoiceNo;
					if (dtTranDate == Convert.ToDateTime(null))
					{
						sqlComm.Parameters["@DocDate"].Value = System.DBNull.Value;
					}
					else
					{
						sqlComm.Parameters["@DocDate"].Value = dtTranDate;
					}
					sqlComm.Parameters["@RefNo"].Value = strRefNo;
					if (dtTranDate == Convert.ToDateTime(null))
					{
						sqlComm.Parameters["@TranDate"].Value = System.DBNull.Value;
					}
					else
					{
						sqlComm.Parameters["@TranDate"].Value = dtTranDate;
					}
					sqlComm.Parameters["@PeriodNo"].Value = intPeriodNo;
					sqlComm.Parameters["@TranType"].Value = "Purchase Invoice";
					// A new Control row carries the invoice narration and master nominal, with VAT
					// fields zeroed, rather than the split's VAT and notes.
					sqlComm.Parameters["@TranSubType"].Value = "Control";
					sqlComm.Parameters["@SupplierID"].Value = intSupplierID;
					// The Control row follows the master row's layout, with NominalID holding the
					// invoice's credit account. For that reason, UpdateHeaderData sets NominalID
					// on Master Control and Control rows together.
					sqlComm.Parameters["@NominalID"].Value = intNominalID;
					sqlComm.Parameters["@AnalysisID"].Value = intAnalysisID;
					sqlComm.Parameters["@CostCentreID"].Value = CostCentreID;
					sqlComm.Parameters["@Debit"].Value = 0;
					sqlComm.Parameters["@Credit"].Value = (SplitNetAmount + SplitVATAmount);
                    sqlComm.Parameters["@ConvDebit"].Value = 0;
                    sqlComm.Parameters["@ConvCredit"].Value = Round((SplitNetAmount + SplitVATAmount) * dblCurrencyFactor, 2);
					sqlComm.Parameters["@NetAmount"].Value = SplitNetAmount;
					sqlComm.Parameters["@VATAmount"].Value = SplitVATAmount;
					sqlComm.Parameters["@GrossAmount"].Value = (SplitNetAmount + SplitVATAmount);
					sqlComm.Parameters["@VATID"].Value = 0;
					sqlComm.Parameters["@VATRefID"].Value = 0;
					// VATCode receives the number 0 through a VarChar parameter, so the row stores
					// it as text.
					sqlComm.Parameters["@VATCode"].Value = 0;
					sqlComm.Parameters["@VATRate"].Value = 0;
					sqlComm.Parameters["@Narration"].Value = strNarration;
                    sqlComm.Parameters["@ConversionRate"].Value = ConversionRate;

                    sqlComm.Parameters["@CreatedBy"].Value = intUserID;
					sqlComm.Parameters["@CreatedOn"].Value = DateTime.Today;
					sqlComm.Parameters["@YearFlag"].Value = strYearFlag.Trim();

					// Control rows make no balance call here. The master row already credited the
					// gross to NominalID and the supplier.
					sqlComm.ExecuteNonQuery();
				}
                // Only a transaction opened by this call is committed. In a shared transaction,
                // all splits stay pending until the caller commits.
                if (boolInTran == false)
                {
                    sqlTran.Commit();
                    sqlComm.Dispose();
                    sqlConn.Close();
                }

                Cursor.Current = Cursors.Default;
                return true;
            }
			catch (Exception e)
			{
				// The exception text is kept. A shared transaction is left for the caller to roll
				// back.
				strErrMsg = e.ToString();

                if (boolInTran == false)
                {
                    if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                    if (dtrTemp != null) dtrTemp.Close();
                    if (sqlComm != null) sqlComm.Dispose();
                    sqlConn.Close();
                }
				Cursor.Current = Cursors.Default;
				return false;
			}
		}
		//////////// Insert Linked Outlay Data
        public bool InsertLinkOutlayData(int ClientID, int JobID, int CostCentreID, int StaffID, int WIPDebitAnalID, int WIPOutlayControlID,
                                        double Amount, double BatchTotal, string strNarration, string strYearFlag, double MarkupAmount)
		{
			// Writes one Expense/Linked WIP row for a job outlay tied to this invoice's master
			// row. When RelateUser is true, it moves the client, job and two WIP analysis balances
			// by cost plus markup. intID must already hold the master row ID, from InsertData or
			// FetchData, because it is written as LinkedOutlayRefID. BatchTotal is stored on the
			// row but takes no part in any amount.
			string strSQLComm; 
			double NetAmount;

            // The markup is stored both as an amount and as a percentage of cost. For example,
            // Amount 200 with MarkupAmount 30 gives 15 and a WIP net of 230. A zero or negative
            // Amount gives 0 percent, which avoids dividing by zero.
            double MarkupPercent = 0;
            if (Amount > 0)
                MarkupPercent = (MarkupAmount / Amount) * 100;
            else
                MarkupPercent = 0;

            NetAmount = Amount + MarkupAmount;

                Cursor.Current = Cursors.WaitCursor;
                // Allocation happens before the try block, so a failure here is thrown to the
                // caller instead of being reported through ErrorMsg. A batch ID above 0, set by
                // InsertData's reset path or kept by UpdateData, is reused.
                if(intWIPBatchID <= 0)
				    intWIPBatchID = Functions.GetMaxID(sqlComm, "LastLinkedOutlayBatchID");

			    try
			    {
                    // Without a shared transaction, this call opens its own on a freshly reopened
                    // connection. The batch allocation above runs before this point, on whatever
                    // command sqlComm held then.
                    if (boolInTran == false)
                    {
                        if (sqlConn.State == ConnectionState.Open)
                        {
                            sqlConn.Close();
                        }
                        sqlConn.Open();
                        sqlTran = sqlConn.BeginTransaction();

                        sqlComm = new SqlCommand();
                        sqlComm.Connection = sqlConn;
                        sqlComm.Transaction = sqlTran;
                    }

                    // The WIP row records the outlay against client, job and cost centre, with the
                    // debit analysis in WIPDrID and the outlay control in WIPCrID.
                    strSQLComm = "INSERT INTO WIP (TranType, TranSubType, BatchID, BatchNo, YrPrefix, StaffID, ";
				    strSQLComm += "PostDate, RefNo, BatchTotal, CheckTotal, ChequeNo, Narration, ";
				    strSQLComm += "TranDate, PeriodNo, ClientID, JobID, CostCentreID, WIPDrID, WIPCrID, Units, Rate,  ";
				    strSQLComm += "NetAmount, GrossAmount, VATCode, VATRate, VATAmount, Passed, HeaderPassed,";
				    strSQLComm += "ExpenseType, LinkedOutlayRefID, CreatedBy, CreatedOn,YearFlag,CostNetAmount,CostGrossAmount,CostVATAmount,MarkupPercent,MarkupAmount) ";
				    strSQLComm += "VALUES (@TranType, @TranSubType, @BatchID, @BatchNo, @YrPrefix, @StaffID, ";
				    strSQLComm += "@PostDate, @RefNo, @BatchTotal, @CheckTotal, @ChequeNo, @Narration, ";
				    strSQLComm += "@TranDate, @PeriodNo, @ClientID, @JobID, @CostCentreID, @WIPDrID, @WIPCrID, @Units, @Rate, ";
				    strSQLComm += "@NetAmount, @GrossAmount, @VATCode, @VATRate, @VATAmount, @Passed, @HeaderPassed, ";
				    strSQLComm += "@ExpenseType, @LinkedOutlayRefID, @CreatedBy, @CreatedOn,@YearFlag,@CostNetAmount,@CostGrossAmount,@CostVATAmount,@MarkupPercent,@MarkupAmount) ";

                    sqlComm.CommandText = strSQLComm;
				    sqlComm.Parameters.Clear();

				    sqlComm.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));

				    sqlComm.Parameters.Add(new SqlParameter("@TranSubType", SqlDbType.VarChar));

				    sqlComm.Parameters.Add(new SqlParameter("@BatchID", SqlDbType.Int));

				    sqlComm.Parameters.Add(new SqlParameter("@BatchNo", SqlDbType.VarChar));

				    sqlComm.Parameters.Add(new SqlParameter("@YrPrefix", SqlDbType.Int));

				    sqlComm.Parameters.Add(new SqlParameter("@StaffID", SqlDbType.Int));

				    sqlComm.Parameters.Add(new SqlParameter("@PostDate", SqlDbType.DateTime));

				    sqlComm.Parameters.Add(new SqlParameter("@RefNo", SqlDbType.VarChar));

				    sqlComm.Parameters.Add(new SqlParameter("@BatchTotal", SqlDbType.Float));

				    sqlComm.Parameters.Add(new SqlParameter("@CheckTotal", SqlDbType.Float));

				    sqlComm.Parameters.Add(new SqlParameter("@ChequeNo", SqlDbType.VarChar));

				    sqlComm.Parameters.Add(new SqlParameter("@Narration", SqlDbType.VarChar));

				    sqlComm.Parameters.Add(new SqlParameter("@TranDate", SqlDbType.DateTime));

				    sqlComm.Parameters.Add(new SqlParameter("@PeriodNo", SqlDbType.Int));

				    sqlComm.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));

				    sqlComm.Parameters.Add(new SqlParameter("@JobID", SqlDbType.Int));

				    sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));

				    sqlComm.Parameters.Add(new SqlParameter("@WIPDrID", SqlDbType.Int));

				    sqlComm.Parameters.Add(new SqlParameter("@WIPCrID", SqlDbType.Int));

				    sqlComm.Parameters.Add(new SqlParameter("@Units", SqlDbType.Float));

				    sqlComm.Parameters.Add(new SqlParameter("@Rate", SqlDbType.Float));

				    sqlComm.Parameters.Add(new SqlParameter("@NetAmount", SqlDbType.Float));

				    sqlComm.Parameters.Add(new SqlParameter("@GrossAmount", SqlDbType.Float));

				    sqlComm.Parameters.Add(new SqlParameter("@VATCode", SqlDbType.VarChar));

				    sqlComm.Parameters.Add(new SqlParameter("@VATRate", SqlDbType.Float));

				    sqlComm.Parameters.Add(new SqlParameter("@VATAmount", SqlDbType.Float));

				    sqlComm.Parameters.Add(new SqlParameter("@Passed", SqlDbType.VarChar));

				    sqlComm.Parameters.Add(new SqlParameter("@HeaderPassed", SqlDbType.VarChar));

				    sqlComm.Parameters.Add(new SqlParameter("@ExpenseType", SqlDbType.VarChar));

				    sqlComm.Parameters.Add(new SqlParameter("@LinkedOutlayRefID", SqlDbType.Int));

				    sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.VarChar));

				    sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));

				    sqlComm.Parameters.Add(new SqlParameter("@YearFlag", SqlDbType.VarChar));

                    sqlComm.Parameters.Add(new SqlParameter("@CostGrossAmount", SqlDbType.Float));

                    sqlComm.Parameters.Add(new SqlParameter("@CostNetAmount", SqlDbType.Float));

                    sqlComm.Parameters.Add(new SqlParameter("@CostVATAmount", SqlDbType.Float));

                    sqlComm.Parameters.Add(new SqlParameter("@MarkupPercent", SqlDbType.Float));

                    sqlComm.Parameters.Add(new SqlParameter("@MarkupAmount", SqlDbType.Float));

				    // UpdateData and DeleteData find outlays by TranType 'Expense' and this
				    // LinkedOutlayRefID, so both values must stay as written here.
				    sqlComm.Parameters["@TranType"].Value = "Expense";
				    sqlComm.Parameters["@TranSubType"].Value = "Linked";
				    // BatchNo is the batch in text form. For example, batch 57 gives "Linked
				    // Outlay Batch No. 57".
				    sqlComm.Parameters["@BatchID"].Value = intWIPBatchID;
				    sqlComm.Parameters["@BatchNo"].Value = "Linked Outlay Batch No. " + intWIPBatchID.ToString();
				    // dtTranDate must already hold a real date. YrPrefix, PostDate and TranDate
				    // take it as is, without the NULL handling that the Journal writes use.
				    sqlComm.Parameters["@YrPrefix"].Value = dtTranDate.Year;
				    sqlComm.Parameters["@StaffID"].Value = StaffID;
				    sqlComm.Parameters["@PostDate"].Value = dtTranDate;
				    sqlComm.Parameters["@RefNo"].Value = strRefNo;
				    // CheckTotal receives the same BatchTotal argument as BatchTotal.
				    sqlComm.Parameters["@BatchTotal"].Value = BatchTotal;
				    sqlComm.Parameters["@CheckTotal"].Value = BatchTotal;
				    sqlComm.Parameters["@ChequeNo"].Value = "";
				    // Trimmed before it is stored. UpdateHeaderData later picks outlays by
				    // comparing Narration with the invoice narration, which it does not trim.
				    sqlComm.Parameters["@Narration"].Value = strNarration.Trim();
				    sqlComm.Parameters["@TranDate"].Value = dtTranDate;
				    sqlComm.Parameters["@PeriodNo"].Value = intPeriodNo;
				    sqlComm.Parameters["@ClientID"].Value = ClientID;
				    sqlComm.Parameters["@JobID"].Value = JobID;
				    sqlComm.Parameters["@CostCentreID"].Value = CostCentreID;
				    // The debit analysis and the outlay control also receive the two WIPAnal
				    // balance calls further down.
				    sqlComm.Parameters["@WIPDrID"].Value = WIPDebitAnalID;
				    sqlComm.Parameters["@WIPCrID"].Value = WIPOutlayControlID;
				    sqlComm.Parameters["@Units"].Value = 0;
				    sqlComm.Parameters["@Rate"].Value = 0;
				    sqlComm.Parameters["@NetAmount"].Value = NetAmount;
				    // GrossAmount and the Cost* columns hold the cost without markup, while
				    // NetAmount holds cost plus markup.
				    sqlComm.Parameters["@GrossAmount"].Value = Amount;
				    // The name differs in case from the "@VATCode" parameter added above.
				    // SqlParameterCollection looks up names without regard to case, so this sets
				    // that parameter.
				    sqlComm.Parameters["@VatCode"].Value = "";
				    sqlComm.Parameters["@VATRate"].Value = 0;
				    sqlComm.Parameters["@VATAmount"].Value = 0;
				    // Both pass flags are written as "Yes" when the outlay is inserted.
				    sqlComm.Parameters["@Passed"].Value = "Yes";
				    sqlComm.Parameters["@HeaderPassed"].Value = "Yes";
				    // A staff member makes the outlay Direct. Staff ID 0 or below makes it
				    // Indirect.
				    if (StaffID > 0)
					    sqlComm.Parameters["@ExpenseType"].Value = "Direct";
				    else
					    sqlComm.Parameters["@ExpenseType"].Value = "Indirect";
				    // This ties the WIP row to the invoice's master row. UpdateData,
				    // UpdateHeaderData, DeleteData and FetchLinkedOutlayData all find outlays
				    // through this value.
				    sqlComm.Parameters["@LinkedOutlayRefID"].Value = intID;
				    sqlComm.Parameters["@CreatedBy"].Value = intUserID;
				    sqlComm.Parameters["@CreatedOn"].Value = DateTime.Today;
				    sqlComm.Parameters["@YearFlag"].Value = strYearFlag.Trim();
                    // For Amount 200 and MarkupAmount 30, CostGrossAmount and CostNetAmount are
                    // 200, CostVATAmount is 0, and NetAmount above is 230.
                    sqlComm.Parameters["@CostGrossAmount"].Value = Amount;
                    sqlComm.Parameters["@CostNetAmount"].Value = Amount;
                    sqlComm.Parameters["@CostVATAmount"].Value = 0;
                    sqlComm.Parameters["@MarkupPercent"].Value = MarkupPercent;
                    sqlComm.Parameters["@MarkupAmount"].Value = MarkupAmount;

				    sqlComm.ExecuteNonQuery();

                    // WIP balances move by NetAmount, including markup. The two analysis calls
                    // pass that amount in opposite argument positions for the debit analysis and
                    // the outlay control.
                    if (RelateUser == true)
                    {
                        // Update Wip Balances
					    Functions.UpdateClientWIPBalance(sqlComm,ClientID, NetAmount);
					    Functions.UpdateJobWIPBalance(sqlComm,JobID, NetAmount);
					    Functions.UpdateWIPAnalBalance(sqlComm,WIPDebitAnalID, 0,NetAmount);
					    Functions.UpdateWIPAnalBalance(sqlComm,WIPOutlayControlID,NetAmount,0);
                    }
					
                    // Only a transaction opened by this call is committed. Inside a shared one,
                    // the outlay commits with the invoice rows.
                    if (boolInTran == false)
                    {
                        sqlTran.Commit();
                        sqlComm.Dispose();
                        sqlConn.Close();
                    }
				    Cursor.Current = Cursors.Default;
				    return true;
			    }
			    catch(Exception e)
			    {
				    // The batch ID allocated before the try stays in intWIPBatchID even when this
				    // insert fails, so a retry on the same object reuses it.
				    strErrMsg = e.ToString();

                    if (boolInTran == false)
                    {
                        if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                        if (sqlComm != null) sqlComm.Dispose();
                        sqlConn.Close();
                    }
				    Cursor.Current = Cursors.Default;
				    return false;
			    }
		}

		/*****************************************************************************
		 * Subroutine Name  : FetchGridData
		 * Parameter passed : TransactionYear
		 * Return Type      : DataTable
		 *****************************************************************************/

		public DataTable FetchGridData(string TransactionYear)
		{
			// Builds the invoice list: one row per Master Control journal row, joined to the
			// supplier name, analysis description, period description and creator name, and
			// filtered by the year selection. It replaces sqlComm with a command that has no
			// transaction and closes the connection at the end, so it belongs outside a
			// BeginTransaction block.
			string strSQLComm;
			// A local variable that hides the field of the same name. The grid label never changes
			// the object's PeriodDesc.
			string strPeriodDesc; 
			string strAnalysisDesc;
			SqlDataReader dtrTemp=null;
			DataTable dtbTemp=null;

			Cursor.Current = Cursors.WaitCursor;

			try
			{	
				sqlComm = new SqlCommand();
				dtbTemp = new DataTable();

				sqlComm.Connection = sqlConn;

				// Opens the connection only when it is closed. An open connection is used as it
				// is, and it is closed at the end either way.
				if (sqlConn.State == ConnectionState.Closed)
				{
					sqlConn.Open();
				}

				strSQLComm = "SELECT J.ID, J.TranId, J.TranDate, J.PeriodNo, PD.PeriodDesc, J.DocNo, ";
				strSQLComm += "J.RefNo, J.TranType, J.SupplierID, SN.Name SupplierName, J.AnalysisID, ";
				strSQLComm += "N.Description AnalysisDesc, J.NetAmount, J.VATAmount, J.GrossAmount, ";
				strSQLComm += "J.AllocAmount, SC.Name CreaterName, J.YearFlag ";
				strSQLComm += "FROM JOURNAL J ";
				strSQLComm += "LEFT OUTER JOIN Supplier S ON J.SupplierID = S.ID ";
				strSQLComm += "LEFT OUTER JOIN Nominalanalysis N ON J.AnalysisID = N.ID ";
				// This inner join drops any invoice whose supplier has no Supplier or Name row,
				// despite the outer join above it.
				strSQLComm += "INNER JOIN Name SN ON S.NameID = SN.ID ";
				strSQLComm += "LEFT OUTER JOIN PeriodsDate PD ON J.PeriodNo = PD.PeriodNo ";
				strSQLComm += "LEFT OUTER JOIN Staff SC ON J.CreatedBy = SC.ID ";
				// Restricting to Master Control gives exactly one grid row per invoice, however
				// many splits it has.
				strSQLComm += "WHERE J.TranType = 'Purchase Invoice' AND J.TranSubType = 'Master Control'  ";

                // Any other TransactionYear text adds no YearFlag condition, so rows with every
                // year flag are listed.
                if (TransactionYear == "Current Year Transactions") strSQLComm += "AND J.YEARFLAG = 'C' ";
                else if (TransactionYear == "Previous Year Transactions") strSQLComm += "AND J.YEARFLAG = 'L' ";

                // Columns are declared in the same order as the values in the object array added
                // for each row below, and the two must stay aligned.
                dtbTemp.Columns.Add("ID", Type.GetType("System.Int32"));
				dtbTemp.Columns.Add("TranID",Type.GetType("System.Int32"));
				dtbTemp.Columns.Add("TranDate", Type.GetType("System.DateTime"));
				dtbTemp.Columns.Add("PeriodDesc", Type.GetType("System.String"));
				dtbTemp.Columns.Add("DocNo", Type.GetType("System.String"));
				dtbTemp.Columns.Add("RefNo", Type.GetType("System.String"));
				dtbTemp.Columns.Add("SupplierName", Type.GetType("System.String"));
				dtbTemp.Columns.Add("NetAmount", Type.GetType("System.Double"));
				dtbTemp.Columns.Add("VATAmount", Type.GetType("System.Double"));
				dtbTemp.Columns.Add("GrossAmount", Type.GetType("System.Double"));
				dtbTemp.Columns.Add("Analysis", Type.GetType("System.String"));
				dtbTemp.Columns.Add("AllocAmount", Type.GetType("System.Double"));
				dtbTemp.Columns.Add("SupplierID", Type.GetType("System.Int32"));
				dtbTemp.Columns.Add("PeriodNo", Type.GetType("System.Int32"));
				dtbTemp.Columns.Add("CreatedBy", Type.GetType("System.String"));
				dtbTemp.Columns.Add("YearFlag", Type.GetType("System.String"));
                
                sqlComm.CommandText = strSQLComm;
				dtrTemp = sqlComm.ExecuteReader();

				// Each reader row becomes one DataTable row once its period and analysis labels
				// have been worked out.
				while(dtrTemp.Read())
				{
                    // Any YearFlag other than 'C' is labelled "Previous Year". Within 'C', period
                    // 9999 is labelled "Future Period".
                    if (Convert.ToString(dtrTemp["YearFlag"]) == "C")
                    {
                        if (Convert.ToInt32(dtrTemp["PeriodNo"]) == 9999)
                            strPeriodDesc = "Future Period";
                        else
                            strPeriodDesc = Convert.ToString(dtrTemp["PeriodDesc"]);
                    }
                    else
                    {
                        strPeriodDesc = "Previous Year";
                    }
					// A master row with no matching analysis account is shown as "Split Analysis".
					if (dtrTemp["AnalysisDesc"] != System.DBNull.Value)
						strAnalysisDesc = Convert.ToString(dtrTemp["AnalysisDesc"]);
					else
						strAnalysisDesc = "Split Analysis";

					dtbTemp.Rows.Add(new object[]
						{
							Convert.ToInt32(dtrTemp["ID"]),
							Convert.ToInt32(dtrTemp["TranID"]), 
							Convert.ToDateTime(dtrTemp["TranDate"]),
							strPeriodDesc,  
							Convert.ToString(dtrTemp["DocNo"]),
							Convert.ToString(dtrTemp["RefNo"]),
							Convert.ToString(dtrTemp["SupplierName"]),
							Convert.ToDouble(dtrTemp["NetAmount"]),
							Convert.ToDouble(dtrTemp["VATAmount"]),
							Convert.ToDouble(dtrTemp["GrossAmount"]),
							strAnalysisDesc,
							Convert.ToDouble(dtrTemp["AllocAmount"]),
							Convert.ToInt32(dtrTemp["SupplierID"]),
							Convert.ToInt32(dtrTemp["PeriodNo"]),
							Convert.ToString(dtrTemp["CreaterName"]),
							Convert.ToString(dtrTemp["YearFlag"])
						});
				}
				dtrTemp.Close();

				// On success the command is disposed and the connection closed, so the caller
				// receives a table that is detached from the database.
				sqlComm.Dispose();
				sqlConn.Close();

				Cursor.Current = Cursors.Default;
				return dtbTemp;
			}
			catch (SqlException e)
			{
				// Only SqlException is caught here. A null result tells the caller that the query
				// failed, and ErrorMsg holds the text.
				ErrorMsg = e.ToString();
				if (dtrTemp != null) dtrTemp.Close();
				sqlComm.Dispose();
				sqlConn.Close();
				Cursor.Current = Cursors.Default;
				return null;
			}
		}

		/*****************************************************************************
		 * Subroutine Name  : FetchGridData
		 * Parameter passed : TransactionYear, boolOutstanding
		 * Return Type      : DataTable
		 *****************************************************************************/
		public DataTable FetchGridData(string TransactionYear,bool boolOutstanding)
		{
			// Returns the same list as FetchGridData(string), plus three columns: PaySupplier as a
			// Boolean, Balance as GrossAmount minus AllocAmount, and DueDate taken from the
			// supplier's credit terms. When boolOutstanding is true, only invoices that are not
			// fully allocated are kept. The connection and command handling are the same as in the
			// single-argument overload.
			string strSQLComm;
			string strPeriodDesc; 
			string strAnalysisDesc;
			SqlDataReader dtrTemp=null;
			DataTable dtbTemp=null;

			Cursor.Current = Cursors.WaitCursor;

			try
			{	
				sqlComm = new SqlCommand();
				dtbTemp = new DataTable();

				sqlComm.Connection = sqlConn;

				if (sqlConn.State == ConnectionState.Closed)
				{
					sqlConn.Open();
				}

				strSQLComm = "SELECT J.ID, J.TranId, J.TranDate, J.PeriodNo, PD.PeriodDesc, J.DocNo, ";
				strSQLComm += "J.RefNo, J.TranType, J.SupplierID, SN.Name SupplierName, J.AnalysisID, ";
				strSQLComm += "N.Description AnalysisDesc, J.NetAmount, J.VATAmount, J.GrossAmount, ";
				// Balance is computed in SQL. For example, GrossAmount 120 with AllocAmount 50
				// gives 70.
				strSQLComm += "J.AllocAmount, SC.Name CreaterName, J.YearFlag,J.PaySupplier,J.GrossAmount - J.AllocAmount as Balance,CT.Terms ";
				strSQLComm += "FROM JOURNAL J ";
				strSQLComm += "LEFT OUTER JOIN Supplier S ON J.SupplierID = S.ID ";
				strSQLComm += "LEFT OUTER JOIN Nominalanalysis N ON J.AnalysisID = N.ID ";
				strSQLComm += "INNER JOIN Name SN ON S.NameID = SN.ID ";
				strSQLComm += "LEFT OUTER JOIN PeriodsDate PD ON J.PeriodNo = PD.PeriodNo ";
				strSQLComm += "LEFT OUTER JOIN Staff SC ON J.CreatedBy = SC.ID ";
				// Credit terms are joined through the supplier. A supplier without terms gives
				// NULL Terms, and the due date then falls back to TranDate.
				strSQLComm += " Left Join CreditTerms CT on CT.ID =S.CreditTermsID ";
				strSQLComm += "WHERE J.TranType = 'Purchase Invoice' AND J.TranSubType = 'Master Control'  ";

                if (TransactionYear == "Current Year Transactions") strSQLComm += "AND J.YEARFLAG = 'C' ";
                else if (TransactionYear == "Previous Year Transactions") strSQLComm += "AND J.YEARFLAG = 'L' ";

                // Comparing absolute values keeps credit-signed invoices too. For example, gross
                // -120 with -50 allocated is listed, while 120 with 120 allocated is not.
                if(boolOutstanding)
					strSQLComm += "AND abs(J.GrossAmount) > abs(J.AllocAmount) ";
				dtbTemp.Columns.Add("ID", Type.GetType("System.Int32"));
				dtbTemp.Columns.Add("TranID",Type.GetType("System.Int32"));
				dtbTemp.Columns.Add("TranDate", Type.GetType("System.DateTime"));
				dtbTemp.Columns.Add("PeriodDesc", Type.GetType("System.String"));
				dtbTemp.Columns.Add("DocNo", Type.GetType("System.String"));
				dtbTemp.Columns.Add("RefNo", Type.GetType("System.String"));
				dtbTemp.Columns.Add("SupplierName", Type.GetType("System.String"));
				dtbTemp.Columns.Add("NetAmount", Type.GetType("System.Double"));
				dtbTemp.Columns.Add("VATAmount", Type.GetType("System.Double"));
				dtbTemp.Columns.Add("GrossAmount", Type.GetType("System.Double"));
				dtbTemp.Columns.Add("Analysis", Type.GetType("System.String"));
				dtbTemp.Columns.Add("AllocAmount", Type.GetType("System.Double"));
				dtbTemp.Columns.Add("SupplierID", Type.GetType("System.Int32"));
				dtbTemp.Columns.Add("PeriodNo", Type.GetType("System.Int32"));
				dtbTemp.Columns.Add("CreatedBy", Type.GetType("System.String"));
				dtbTemp.Columns.Add("YearFlag", Type.GetType("System.String"));
				// PaySupplier, Balance and DueDate are the columns this overload adds to the basic
				// grid, and the values array below ends with them in this order.
				dtbTemp.Columns.Add("PaySupplier", Type.GetType("System.Boolean"));
				dtbTemp.Columns.Add("Balance", Type.GetType("System.Double"));
				dtbTemp.Columns.Add("DueDate", Type.GetType("System.DateTime"));

				sqlComm.CommandText = strSQLComm;
				dtrTemp = sqlComm.ExecuteReader();
				// The flag is declared outside the loop, so a PaySupplier value other than NULL,
				// "No" or "Yes" keeps the previous row's value.
				bool BoolPaySupplier = false;
				while(dtrTemp.Read())
				{
                    if (Convert.ToString(dtrTemp["YearFlag"]) == "C")
                    {
                        if (Convert.ToInt32(dtrTemp["PeriodNo"]) == 9999)
                            strPeriodDesc = "Future Period";
                        else
                            strPeriodDesc = Convert.ToString(dtrTemp["PeriodDesc"]);
                    }
                    else
                    {
                        strPeriodDesc = "Previous Year";
                    }
					if (dtrTemp["AnalysisDesc"] != System.DBNull.Value)
						strAnalysisDesc = Convert.ToString(dtrTemp["AnalysisDesc"]);
					else
						strAnalysisDesc = "Split Analysis";
					// NULL and "No" both give false, and "Yes" gives true.
					if(dtrTemp["PaySupplier"] == System.DBNull.Value)
						BoolPaySupplier = false;
					else if(Convert.ToString(dtrTemp["PaySupplier"]) == "No")
						BoolPaySupplier = false;
					else if(Convert.ToString(dtrTemp["PaySupplier"]) == "Yes")
						BoolPaySupplier = true;
					DateTime DueDate;
					// The due date is TranDate plus Terms days, for example 30 days later when
					// Terms is 30. With no terms it is TranDate itself.
					if(dtrTemp["Terms"]==System.DBNull.Value)
						DueDate = Convert.ToDateTime(dtrTemp["TranDate"]);
					else
					{
						int NoOfDays = Convert.ToInt32(dtrTemp["Terms"]);
						// Terms of 30 on a TranDate give a due date 30 days later. The terms are
						// taken as whole days.
						DueDate = Convert.ToDateTime(dtrTemp["TranDate"]).AddDays(NoOfDays);
					}
					dtbTemp.Rows.Add(new object[]
						{
							Convert.ToInt32(dtrTemp["ID"]),
							Convert.ToInt32(dtrTemp["TranID"]), 
							Convert.ToDateTime(dtrTemp["TranDate"]),
							strPeriodDesc,  
							Convert.ToString(dtrTemp["DocNo"]),
							Convert.ToString(dtrTemp["RefNo"]),
							Convert.ToString(dtrTemp["SupplierName"]),
							Convert.ToDouble(dtrTemp["NetAmount"]),
							Convert.ToDouble(dtrTemp["VATAmount"]),
							Convert.ToDouble(dtrTemp["GrossAmount"]),
							strAnalysisDesc,
							Convert.ToDouble(dtrTemp["AllocAmount"]),
							Convert.ToInt32(dtrTemp["SupplierID"]),
							Convert.ToInt32(dtrTemp["PeriodNo"]),
							Convert.ToString(dtrTemp["CreaterName"]),
							Convert.ToString(dtrTemp["YearFlag"]),
							BoolPaySupplier,
							Convert.ToDouble(dtrTemp["Balance"]),
							DueDate
						});
				}
				dtrTemp.Close();

				sqlComm.Dispose();
				sqlConn.Close();

				Cursor.Current = Cursors.Default;
				return dtbTemp;
			}
			catch (SqlException e)
			{
				ErrorMsg = e.ToString();
				if (dtrTemp != null) dtrTemp.Close();
				sqlComm.Dispose();
				sqlConn.Close();
				Cursor.Current = Cursors.Default;
				return null;
			}
		}

		/*****************************************************************************
		 * Subroutine Name  : FetchData
		 * Parameter passed : None
		 * Return Type      : Boolean
		 *****************************************************************************/
		public bool FetchData()
		{
			// Loads one invoice header into the fields by its master row ID, so intID must be set
			// first, and derives the period label the same way as the lists. It does not load
			// AnalysisID, VATID, VATCode, VATRate or CurrencyFactor, which keep the values the
			// object already had. UpdateData writes those fields back, so a caller editing a
			// fetched invoice must set them.
			string strSQLComm; 
			SqlDataReader dtrTemp=null;

			Cursor.Current = Cursors.WaitCursor;

			try
			{	
				// Replaces sqlComm with a command that has no transaction. The connection is
				// opened below only when it is closed.
				sqlComm = new SqlCommand();

				sqlComm.Connection = sqlConn;

				strSQLComm = "SELECT J.ID, J.TranID, J.TranDate, J.PeriodNo, PD.PeriodDesc, ";
				strSQLComm += "J.DocNo, J.RefNo, J.TranType, J.SupplierID, S.Code SupplierCode, ";
				strSQLComm += "SN.Name SupplierName, J.NominalID, N.Description NomDesc, J.Debit, ";
				strSQLComm += "J.Credit, J.NetAmount, J.VATAmount, J.GrossAmount, J.Narration, J.YearFlag,J.ConversionRate ";
				strSQLComm += "FROM JOURNAL J ";
				strSQLComm += "LEFT OUTER JOIN Supplier S ON J.SupplierID = S.ID ";
				strSQLComm += "LEFT OUTER JOIN Nominalanalysis N ON J.NominalID = N.ID ";
				strSQLComm += "INNER JOIN Name SN ON S.NameID = SN.ID ";
				strSQLComm += "LEFT OUTER JOIN PeriodsDate PD ON J.PeriodNo = PD.PeriodNo ";
				// Filters on ID alone, not on TranType or TranSubType, so the caller must supply
				// the ID of a Master Control row.
				strSQLComm += "WHERE J.ID = @ID ";

				sqlComm.CommandText = strSQLComm;
				sqlComm.Parameters.Clear();

				sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
				sqlComm.Parameters["@ID"].Value = intID;

				if (sqlConn.State == ConnectionState.Closed)
				{
					sqlConn.Open();
				}

				dtrTemp = sqlComm.ExecuteReader();

				if(dtrTemp.Read())
				{
					intID = Convert.ToInt32(dtrTemp["ID"]);
					intTranID = Convert.ToInt32(dtrTemp["TranID"]);
					// The date read here is the one that UpdateData and UpdateHeaderData later
					// write to both TranDate and DocDate.
					dtTranDate = Convert.ToDateTime(dtrTemp["TranDate"]);
					intPeriodNo = Convert.ToInt32(dtrTemp["PeriodNo"]);
                    if (Convert.ToString(dtrTemp["YearFlag"]) == "C")
                    {
                        if (intPeriodNo == 9999)
                            strPeriodDesc = "Future Period";
                        else
                            strPeriodDesc = Convert.ToString(dtrTemp["PeriodDesc"]);
                    }
                    else
                    {
                        strPeriodDesc = "Previous Year";
                    }
					strInvoiceNo = Convert.ToString(dtrTemp["DocNo"]);
					strRefNo = Convert.ToString(dtrTemp["RefNo"]);
					intSupplierID = Convert.ToInt32(dtrTemp["SupplierID"]);
					strSupplierCode = Convert.ToString(dtrTemp["SupplierCode"]);
					strSupplierName = Convert.ToString(dtrTemp["SupplierName"]);
					// The master row's NominalID is the invoice's credit account, the value that
					// re-inserted splits later store in AnalysisID.
					intNominalID = Convert.ToInt32(dtrTemp["NominalID"]);
					strNarration = Convert.ToString(dtrTemp["Narration"]);
					dblNetAmount = Convert.ToDouble(dtrTemp["NetAmount"]);
					dblVATAmount = Convert.ToDouble(dtrTemp["VATAmount"]);
					// The stored gross is loaded, so UpdateData's balance calls use it unless the
					// caller changes GrossAmount.
					dblGrossAmount = Convert.ToDouble(dtrTemp["GrossAmount"]);
					// YearFlag is trimmed because the lists compare it exactly with "C".
					strYearFlag = Convert.ToString(dtrTemp["YearFlag"].ToString().Trim());
                    // A ConversionRate that cannot be converted, such as NULL, is ignored and the
                    // field keeps its previous value.
                    try
                    {
                        ConversionRate = Convert.ToDouble(dtrTemp["ConversionRate"]);
                    }
                    catch
                    {
                    }
					dtrTemp.Close();

					sqlComm.Dispose();
					sqlConn.Close();

					Cursor.Current = Cursors.Default;
					return true;
				}
				else
				{
					// No row for intID. The fields keep their earlier values, and ErrorMsg is set
					// to a fixed message.
					dtrTemp.Close();
					sqlComm.Dispose();
					sqlConn.Close();

					ErrorMsg = "No Record Found";
					Cursor.Current = Cursors.Default;
					return false;
				}
			}
			catch (SqlException e)
			{
				// Only SqlException is caught, and the fields are not reset.
				ErrorMsg = e.ToString();
				sqlComm.Dispose();
				sqlConn.Close();
				Cursor.Current = Cursors.Default;
				return false;
			}
		}

		/*****************************************************************************
		 * Subroutine Name  : FetchNominalAnalysisData
		 * Parameter passed : None
		 * Return Type      : Datatable
		 *****************************************************************************/
		public DataTable FetchNominalAnalysisData()
		{
			// Returns the Analysis rows of intTranID as the split grid, each with net, VAT code
			// and rate, gross, nominal, cost centre and a linked-outlay flag. The flag is true
			// when LinkedOutlay is "Yes" or when the row's nominal equals the NominalOutlayCont
			// setting. It replaces sqlComm and closes the connection, as the other fetch methods
			// do.
			string strSQLComm;
			int intOutlayCont = 0;
			bool	boolLinkedOutlay;
			SqlDataReader dtrTemp=null;
			DataTable dtbTemp=null;

			Cursor.Current = Cursors.WaitCursor;

			try
			{	
				sqlComm = new SqlCommand();
				dtbTemp = new DataTable();

				sqlComm.Connection = sqlConn;

				if (sqlConn.State == ConnectionState.Closed)
				{
					sqlConn.Open();
				}

				// The outlay control nominal from Settings is the second way a split is recognised
				// as a linked outlay, besides the LinkedOutlay flag.
				strSQLComm = "SELECT NominalOutlayCont FROM Settings ";

				sqlComm.CommandText = strSQLComm;
				sqlComm.Parameters.Clear();

				sqlComm.CommandText = strSQLComm;
				dtrTemp = sqlComm.ExecuteReader();

				if(dtrTemp.Read())
				{
					// If Settings has no row, the outlay control stays 0, and only the "Yes" flag
					// marks linked outlays.
					intOutlayCont = Convert.ToInt32(dtrTemp["NominalOutlayCont"]);
				}
				dtrTemp.Close();

				strSQLComm = "SELECT J.ID, J.NominalID, N.Code NominalCode, N.Description NominalDesc, N.Locked NominalLocked, ";
				strSQLComm += "J.VATID, J.VATCode, J.VATRate,VR.Description, J.NetAmount, J.VATAmount, J.GrossAmount, ";
				strSQLComm += "J.Narration, J.VATRefID, J.CostCentreID, CC.Code CostCentreCode, J.LinkedOutlay,J.YearFlag ";
				strSQLComm += "FROM JOURNAL J ";
				strSQLComm += "LEFT OUTER JOIN Nominalanalysis N ON J.NominalID = N.ID ";
				strSQLComm += "LEFT OUTER JOIN CostCentre CC ON J.CostCentreID = CC.ID ";
				strSQLComm += "LEFT OUTER JOIN VATRate VR ON J.VATID = VR.ID ";
				// Only Analysis rows are listed. Their VAT figures come from the split amounts
				// stored on each Analysis row, and VATRefID names the matching VAT row.
				strSQLComm += "WHERE TranType = 'Purchase Invoice' AND TranSubType = 'Analysis' ";
				strSQLComm += "AND TranID = @TranID ";

				sqlComm.CommandText = strSQLComm;
				sqlComm.Parameters.Clear();

				sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
				sqlComm.Parameters["@TranID"].Value = intTranID;

				sqlComm.CommandText = strSQLComm;
				dtrTemp = sqlComm.ExecuteReader();
				// Column order matches the values array below.
				dtbTemp.Columns.Add("ID", Type.GetType("System.Int32"));
				dtbTemp.Columns.Add("VATRefID", Type.GetType("System.Int32"));
				dtbTemp.Columns.Add("Net", Type.GetType("System.Double"));
				dtbTemp.Columns.Add("VATID", Type.GetType("System.Int32"));
				dtbTemp.Columns.Add("VATCode", Type.GetType("System.String"));
				dtbTemp.Columns.Add("VATRate", Type.GetType("System.Double"));
				// Display text built from the code, rate and description. For example, code S,
				// rate 20 and description Standard give "S 20%   Standard".
				dtbTemp.Columns.Add("VATCodeRate", Type.GetType("System.String"));
				dtbTemp.Columns.Add("VATAmt", Type.GetType("System.Double"));
				dtbTemp.Columns.Add("Gross", Type.GetType("System.Double"));
				dtbTemp.Columns.Add("NomID", Type.GetType("System.Int32"));
				dtbTemp.Columns.Add("NomCode", Type.GetType("System.String"));
				dtbTemp.Columns.Add("NomDesc", Type.GetType("System.String"));
				dtbTemp.Columns.Add("CostCentreID", Type.GetType("System.Int32"));
				dtbTemp.Columns.Add("CostCentreCode", Type.GetType("System.String"));
				dtbTemp.Columns.Add("Narr", Type.GetType("System.String"));
				dtbTemp.Columns.Add("IsLinkedOutlay", Type.GetType("System.Boolean"));
				// TempNomID is filled with the same NominalID as NomID.
				dtbTemp.Columns.Add("TempNomID", Type.GetType("System.Int32"));
				dtbTemp.Columns.Add("Locked", Type.GetType("System.String"));
				dtbTemp.Columns.Add("YearFlag", Type.GetType("System.String"));

				while(dtrTemp.Read())
				{
					if(dtrTemp["LinkedOutlay"] != System.DBNull.Value && Convert.ToString(dtrTemp["LinkedOutlay"]) == "Yes")
					{
						boolLinkedOutlay = true;
					}
					else
					{
						// A split not flagged "Yes" still counts as linked when it posts to the
						// outlay control nominal.
						if(Convert.ToInt32(dtrTemp["NominalID"]) == intOutlayCont)
						{
							boolLinkedOutlay = true;
						}
						else
						{
							boolLinkedOutlay = false;
						}
					}

					dtbTemp.Rows.Add(new object[]
						{
							Convert.ToInt32(dtrTemp["ID"]),
							Convert.ToInt32(dtrTemp["VATRefID"]),
							Convert.ToDouble(dtrTemp["NetAmount"]),
							Convert.ToInt32(dtrTemp["VATID"]),
							Convert.ToString(dtrTemp["VATCode"]),
							Convert.ToDouble(dtrTemp["VATRate"]),
							Convert.ToString(dtrTemp["VATCode"]) + " " + Convert.ToString(dtrTemp["VATRate"])+"%   "+Convert.ToString(dtrTemp["Description"]),
							Convert.ToDouble(dtrTemp["VATAmount"]),
							Convert.ToDouble(dtrTemp["GrossAmount"]),
							Convert.ToInt32(dtrTemp["NominalID"]), 
							Convert.ToString(dtrTemp["NominalCode"]),
							Convert.ToString(dtrTemp["NominalDesc"]),
							Convert.ToInt32(dtrTemp["CostCentreID"]),
							Convert.ToString(dtrTemp["CostCentreCode"]),
							Convert.ToString(dtrTemp["Narration"]),
							boolLinkedOutlay,
							Convert.ToInt32(dtrTemp["NominalID"]),
							Convert.ToString(dtrTemp["NominalLocked"]),
							Convert.ToString(dtrTemp["YearFlag"])
						});
				}
				dtrTemp.Close();

				sqlComm.Dispose();
				sqlConn.Close();

				Cursor.Current = Cursors.Default;
				return dtbTemp;
			}
			catch (SqlException e)
			{
				ErrorMsg = e.ToString();
				if (dtrTemp != null) dtrTemp.Close();
				sqlComm.Dispose();
				sqlConn.Close();
				Cursor.Current = Cursors.Default;
				return null;
			}
		}

	/*****************************************************************************
	 * Subroutine Name  : FetchLinkedOutlayData
	 * Parameter passed : JournalID
	 * Return Type      : Datatable
	 *****************************************************************************/
	public DataTable FetchLinkedOutlayData(int JournalID)
	{
		// Returns the WIP rows whose LinkedOutlayRefID equals JournalID, with staff, client, job,
		// cost centre and WIP analysis codes joined in, plus the cost and markup fields. The
		// Amount column carries cost plus markup. It replaces sqlComm and closes the connection,
		// as the other fetch methods do.
		string strSQLComm; 
		SqlDataReader dtrTemp=null;
		DataTable dtbTemp=null;

		Cursor.Current = Cursors.WaitCursor;

		try
		{	
			sqlComm = new SqlCommand();
			dtbTemp = new DataTable();

			sqlComm.Connection = sqlConn;

			if (sqlConn.State == ConnectionState.Closed)
			{
				sqlConn.Open();
			}

			strSQLComm = "SELECT W.ID, W.BatchID, W.StaffID, S.Code StaffCode, S.Name StaffName, ";
			strSQLComm += "W.ClientID, C.Code ClientCode, CN.Name ClientName, W.JobID, J.Code JobCode, ";
			strSQLComm += "J.Name JobName, W.CostCentreID, CC.Code CostCentreCode, W.WIPDrID, ";
			// MarkupChanged always starts as 'N'. DefaultMarkupPercent comes from the WIP analysis
			// account, not from the outlay.
			strSQLComm += "WA.Code WIPDrCode, WA.Description WIPDrDesc, W.NetAmount,W.YearFlag,W.CostNetAmount,W.MarkupPercent,W.MarkupAmount,WA.MarkupPercent as DefaultMarkupPercent,'N' as MarkupChanged,W.Narration as Notes ";
			strSQLComm += "FROM WIP W ";
			strSQLComm += "LEFT OUTER JOIN STAFF S ON W.StaffID = S.ID ";
			strSQLComm += "LEFT OUTER JOIN CLIENT C ON W.ClientID = C.ID ";
			strSQLComm += "LEFT OUTER JOIN Name CN ON C.NameID = CN.ID ";
			strSQLComm += "LEFT OUTER JOIN JOB J ON W.JobID = J.ID ";
			strSQLComm += "LEFT OUTER JOIN CostCentre CC ON W.CostCentreID = CC.ID ";
			strSQLComm += "LEFT OUTER JOIN WIPAnalysis WA ON W.WIPDrID = WA.ID ";
			// Selects by the JournalID argument, not by intID. Passing the master row ID returns
			// the outlays that InsertLinkOutlayData tied to it.
			strSQLComm += "WHERE W.LinkedOutlayRefID = @LinkedOutlayRefID ";

			sqlComm.CommandText = strSQLComm;
			sqlComm.Parameters.Clear();

			sqlComm.Parameters.Add(new SqlParameter("@LinkedOutlayRefID", SqlDbType.Int));
			sqlComm.Parameters["@LinkedOutlayRefID"].Value = JournalID;

			sqlComm.CommandText = strSQLComm;
			dtrTemp = sqlComm.ExecuteReader();
			dtbTemp.Columns.Add("ID", Type.GetType("System.Int32"));
			dtbTemp.Columns.Add("ClientID", Type.GetType("System.Int32"));
			dtbTemp.Columns.Add("ClientCode", Type.GetType("System.String"));
			dtbTemp.Columns.Add("ClientName", Type.GetType("System.String"));
			dtbTemp.Columns.Add("JobID", Type.GetType("System.Int32"));
			dtbTemp.Columns.Add("JobCode", Type.GetType("System.String"));
			dtbTemp.Columns.Add("JobName", Type.GetType("System.String"));
			dtbTemp.Columns.Add("CostCentreID", Type.GetType("System.Int32"));
			dtbTemp.Columns.Add("CostCentreCode", Type.GetType("System.String"));
			dtbTemp.Columns.Add("StaffID", Type.GetType("System.Int32"));
			dtbTemp.Columns.Add("StaffCode", Type.GetType("System.String"));
			dtbTemp.Columns.Add("StaffName", Type.GetType("System.String"));
			dtbTemp.Columns.Add("WIPID", Type.GetType("System.Int32"));
			dtbTemp.Columns.Add("WIPCode", Type.GetType("System.String"));
			dtbTemp.Columns.Add("WIPDesc", Type.GetType("System.String"));
			// Amount is the WIP NetAmount, which is cost plus markup, while CostNetAmount is the
			// cost alone.
			dtbTemp.Columns.Add("Amount", Type.GetType("System.Double"));
			dtbTemp.Columns.Add("YearFlag", Type.GetType("System.String"));
            dtbTemp.Columns.Add("CostNetAmount", Type.GetType("System.Double"));
            dtbTemp.Columns.Add("MarkupPercent", Type.GetType("System.Double"));
            dtbTemp.Columns.Add("MarkupAmount", Type.GetType("System.Double"));
            dtbTemp.Columns.Add("DefaultMarkupPercent", Type.GetType("System.Double"));
            dtbTemp.Columns.Add("MarkupChanged", Type.GetType("System.String"));
            dtbTemp.Columns.Add("Notes", Type.GetType("System.String"));

			while(dtrTemp.Read())
			{
                // Reset for every row, so a NULL column reads as 0 and not as the previous row's
                // value.
                double CostNetAmount=0;
                double MarkupPercent = 0;
                double MarkupAmount = 0;
                double DefaultMarkupPercent = 0;
                // NULL cost and markup columns are read as 0.
                if (dtrTemp["CostNetAmount"] != System.DBNull.Value)
                    CostNetAmount = Convert.ToDouble(dtrTemp["CostNetAmount"].ToString());
                if (dtrTemp["MarkupPercent"] != System.DBNull.Value)
                    MarkupPercent = Convert.ToDouble(dtrTemp["MarkupPercent"].ToString());
                if (dtrTemp["MarkupAmount"] != System.DBNull.Value)
                    MarkupAmount = Convert.ToDouble(dtrTemp["MarkupAmount"].ToString());
                if (dtrTemp["DefaultMarkupPercent"] != System.DBNull.Value)
                    DefaultMarkupPercent = Convert.ToDouble(dtrTemp["DefaultMarkupPercent"].ToString());


				dtbTemp.Rows.Add(new object[]
					{
						Convert.ToInt32(dtrTemp["ID"]),
						Convert.ToInt32(dtrTemp["ClientID"]), 
						Convert.ToString(dtrTemp["ClientCode"]),
						Convert.ToString(dtrTemp["ClientName"]),
						Convert.ToInt32(dtrTemp["JobID"]), 
						Convert.ToString(dtrTemp["JobCode"]),
						Convert.ToString(dtrTemp["JobName"]),
						Convert.ToInt32(dtrTemp["CostCentreID"]), 
						Convert.ToString(dtrTemp["CostCentreCode"]),
						Convert.ToInt32(dtrTemp["StaffID"]), 
						Convert.ToString(dtrTemp["StaffCode"]),
						Convert.ToString(dtrTemp["StaffName"]),
						Convert.ToInt32(dtrTemp["WIPDrID"]), 
						Convert.ToString(dtrTemp["WIPDrCode"]),
						Convert.ToString(dtrTemp["WIPDrDesc"]),
						Convert.ToDouble(dtrTemp["NetAmount"]),
						Convert.ToString(dtrTemp["YearFlag"]),
                        CostNetAmount,
                        MarkupPercent,
                        MarkupAmount,
                        DefaultMarkupPercent,
                        dtrTemp["MarkupChanged"].ToString(),
                        Convert.ToString(dtrTemp["Notes"])
					});
			}
			dtrTemp.Close();

			sqlComm.Dispose();
			sqlConn.Close();

			Cursor.Current = Cursors.Default;
			return dtbTemp;
		}
		catch (SqlException e)
		{
			ErrorMsg = e.ToString();
			if (dtrTemp != null) dtrTemp.Close();
			sqlComm.Dispose();
			sqlConn.Close();
			Cursor.Current = Cursors.Default;
			return null;
		}
	}

		/*****************************************************************************
		 * Subroutine Name  : FetchAllocationGridData
		 * Parameter passed : None
		 * Return Type      : DataTable
		 *****************************************************************************/
		public DataTable FetchAllocationGridData()
		{
			// Lists supplier Control rows of payments, purchase credit notes and credit-purpose
			// purchase journals that are not fully allocated, and computes the unallocated amount
			// in C#. It reads none of the object's IDs, so it returns such rows for every
			// supplier. It replaces sqlComm and closes the connection, as the other fetch methods
			// do.
			string strSQLComm;
			string strAnalysisDesc;
			string strTranType;
			SqlDataReader dtrTemp=null;
			DataTable dtbTemp=null;

			Cursor.Current = Cursors.WaitCursor;

			try
			{	
				sqlComm = new SqlCommand();
				dtbTemp = new DataTable();

				sqlComm.Connection = sqlConn;

				if (sqlConn.State == ConnectionState.Closed)
				{
					sqlConn.Open();
				}

				strSQLComm = "SELECT J.ID, J.TranId, J.TranDate, J.PeriodNo, PD.PeriodDesc, ";
				strSQLComm += "J.DocNo, J.RefNo, J.TranType, J.SupplierID, SN.Name SupplierName, ";
				strSQLComm += "J.AnalysisID, N.Description AnalysisDesc, J.NetAmount,  ";
				strSQLComm += "J.VATAmount, J.GrossAmount, J.AllocAmount ";
				strSQLComm += "FROM JOURNAL J ";
				strSQLComm += "LEFT OUTER JOIN Supplier S ON J.SupplierID = S.ID ";
				strSQLComm += "LEFT OUTER JOIN Nominalanalysis N ON J.AnalysisID = N.ID ";
				strSQLComm += "INNER JOIN Name SN ON S.NameID = SN.ID ";
				strSQLComm += "LEFT OUTER JOIN PeriodsDate PD ON J.PeriodNo = PD.PeriodNo ";
				// Only credit-side supplier documents qualify: payments, purchase credit notes,
				// and purchase journals whose Purpose is 'Credit'.
				strSQLComm += "WHERE (J.TranType IN ('Payment', 'Purchase Credit Note') ";
				strSQLComm += "OR (J.TranType = 'Purchase Journal' AND Purpose = 'Credit'))  ";
				// Only Control rows with a SupplierID above 0 are taken.
				strSQLComm += "AND J.TranSubType = 'Control'  AND J.SupplierID > 0 ";
				// This is an exact inequality, so a row is listed while any part of it is
				// unallocated, whatever its sign.
				strSQLComm += "AND GrossAmount <> AllocAmount ";

				dtbTemp.Columns.Add("ID", Type.GetType("System.Int32"));
				dtbTemp.Columns.Add("TranID",Type.GetType("System.Int32"));
				dtbTemp.Columns.Add("TranDate", Type.GetType("System.DateTime"));
				dtbTemp.Columns.Add("DocNo", Type.GetType("System.String"));
				dtbTemp.Columns.Add("RefNo", Type.GetType("System.String"));
				dtbTemp.Columns.Add("TranType", Type.GetType("System.String"));
				dtbTemp.Columns.Add("SupplierName", Type.GetType("System.String"));
				dtbTemp.Columns.Add("NetAmount", Type.GetType("System.Double"));
				dtbTemp.Columns.Add("VATAmount", Type.GetType("System.Double"));
				dtbTemp.Columns.Add("GrossAmount", Type.GetType("System.Double"));
				dtbTemp.Columns.Add("Analysis", Type.GetType("System.String"));
				dtbTemp.Columns.Add("AllocAmount", Type.GetType("System.Double"));
				dtbTemp.Columns.Add("UnAllocAmount", Type.GetType("System.Double"));
				dtbTemp.Columns.Add("SupplierID", Type.GetType("System.Int32"));
				dtbTemp.Columns.Add("PeriodNo", Type.GetType("System.Int32"));
				dtbTemp.Columns.Add("PeriodDesc", Type.GetType("System.String"));

				sqlComm.CommandText = strSQLComm;
				dtrTemp = sqlComm.ExecuteReader();

				while(dtrTemp.Read())
				{
					if (dtrTemp["AnalysisDesc"] != System.DBNull.Value)
						strAnalysisDesc = Convert.ToString(dtrTemp["AnalysisDesc"]);
					else
						strAnalysisDesc = "";
					// A TranType other than the three listed gives an empty label.
					strTranType = "";
					if(Convert.ToString(dtrTemp["TranType"]) == "Payment")
						strTranType = "Payment";
					else if(Convert.ToString(dtrTemp["TranType"]) == "Purchase Credit Note")
						strTranType = "Credit Note";
					else if(Convert.ToString(dtrTemp["TranType"]) == "Purchase Journal")
						strTranType = "Journal";

					// UnAllocAmount is computed here as GrossAmount minus AllocAmount. For
					// example, 500 - 200 gives 300.
					dtbTemp.Rows.Add(new object[]
						{
							Convert.ToInt32(dtrTemp["ID"]),
							Convert.ToInt32(dtrTemp["TranID"]), 
							Convert.ToDateTime(dtrTemp["TranDate"]),
							Convert.ToString(dtrTemp["DocNo"]),
							Convert.ToString(dtrTemp["RefNo"]),
							strTranType,
							Convert.ToString(dtrTemp["SupplierName"]),
							Convert.ToDouble(dtrTemp["NetAmount"]),
							Convert.ToDouble(dtrTemp["VATAmount"]),
							Convert.ToDouble(dtrTemp["GrossAmount"]),
							strAnalysisDesc,
							Convert.ToDouble(dtrTemp["AllocAmount"]),
							(Convert.ToDouble(dtrTemp["GrossAmount"]) - Convert.ToDouble(dtrTemp["AllocAmount"])),
							Convert.ToInt32(dtrTemp["SupplierID"]),
							Convert.ToInt32(dtrTemp["PeriodNo"]),
							Convert.ToString(dtrTemp["PeriodDesc"])
						});
				}
				dtrTemp.Close();

				sqlComm.Dispose();
				sqlConn.Close();

				Cursor.Current = Cursors.Default;
				return dtbTemp;
			}
			catch (SqlException e)
			{
				ErrorMsg = e.ToString();
				if (dtrTemp != null) dtrTemp.Close();
				sqlComm.Dispose();
				sqlConn.Close();
				Cursor.Current = Cursors.Default;
				return null;
			}
		}

		/*****************************************************************************
		 * Subroutine Name  : UpdateData
		 * Parameter passed : None
		 * Return Type      : Boolean
		 *****************************************************************************/
		public bool UpdateData()
		{
			// Rewrites a saved invoice. It reverses the old balances, deletes the outlays and the
			// split and Control rows, updates the Master Control row in place, and applies the new
			// master balances. Afterwards the invoice holds only its master row, until
			// InsertNomAnalSplitData and InsertLinkOutlayData write splits and outlays again under
			// the same intTranID and, for outlays, the batch ID kept here. intID and intTranID
			// must be set, usually by FetchData.
			string strSQLComm;
			SqlDataReader dtrTemp=null;
			Cursor.Current = Cursors.WaitCursor;

			try
			{

				if (boolInTran == false)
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

				// Undo Balances
				if (ReverseBalances() == false)
				{
                    // If reversal fails, the method rolls back its own transaction. Inside a
                    // shared transaction, the caller must roll back.
                    if (boolInTran == false)
                    {
                        sqlTran.Rollback();
                        sqlComm.Dispose();
                        this.Connection.Close();
                    }

					Cursor.Current = Cursors.Default;
					return false;
				}

				// Only the first BatchID read is kept. If the outlays span more than one batch,
				// the outlays written again all go to that one batch.
				strSQLComm = "SELECT DISTINCT BatchID FROM WIP WHERE LinkedOutlayRefID = @LinkedOutlayRefID AND ";
				strSQLComm += "TranType = 'Expense' ";

				sqlComm.CommandText = strSQLComm;
				sqlComm.Parameters.Clear();

				sqlComm.Parameters.Add(new SqlParameter("@LinkedOutlayRefID", SqlDbType.Int));
				sqlComm.Parameters["@LinkedOutlayRefID"].Value = intID;
				dtrTemp = sqlComm.ExecuteReader();

				// Keeps the existing batch ID so that re-inserted outlays land in the same WIP
				// batch. With no WIP rows, intWIPBatchID keeps its current value.
				if(dtrTemp.Read()) intWIPBatchID = Convert.ToInt32(dtrTemp["BatchID"]);

				dtrTemp.Close();
				sqlComm.Parameters.Clear();

				// ReverseBalances ran above, while the WIP and Journal rows for intID and
				// intTranID still existed.
				strSQLComm = "DELETE FROM WIP WHERE LinkedOutlayRefID = @LinkedOutlayRefID AND ";
				strSQLComm += "TranType = 'Expense' ";

				sqlComm.CommandText = strSQLComm;
				sqlComm.Parameters.Add(new SqlParameter("@LinkedOutlayRefID", SqlDbType.Int));
				sqlComm.Parameters["@LinkedOutlayRefID"].Value = intID;
				sqlComm.ExecuteNonQuery();

				sqlComm.Parameters.Clear();
				// Removes every split and Control row of the invoice, including Control rows built
				// up over several splits, so the splits written again start each cost centre
				// afresh.
				strSQLComm = "DELETE FROM JOURNAL WHERE TranID = @TranID AND ";
				// Master Control is not in this list. It survives and is updated below, so the
				// invoice keeps its ID.
				strSQLComm += "TranType = 'Purchase Invoice' AND TranSubType IN ('Analysis', 'VAT', 'Control')";

				sqlComm.CommandText = strSQLComm;
				sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
				sqlComm.Parameters["@TranID"].Value = intTranID;
				sqlComm.ExecuteNonQuery();
				sqlComm.Parameters.Clear();

				// The Master Control row is rewritten in place from the fields and keeps its ID,
				// TranID and TranSubType. LastChangedBy and LastChangedOn are set here, not the
				// Created columns.
				strSQLComm = "UPDATE Journal SET DocNo = @DocNo, DocDate = @DocDate, ";
				strSQLComm += "RefNo = @RefNo, TranDate = @TranDate, PeriodNo = @PeriodNo, ";
				strSQLComm += "SupplierID = @SupplierID, NominalID = @NominalID, ";
				strSQLComm += "AnalysisID = @AnalysisID, Debit = @Debit, Credit = @Credit, ConvDebit = @ConvDebit, ConvCredit = @ConvCredit,";
				strSQLComm += "NetAmount = @NetAmount, VATAmount = @VATAmount, GrossAmount = @GrossAmount, ";
				strSQLComm += "VATID = @VATID, VATCode = @VATCode, VATRate = @VATRate, ";
				strSQLComm += "Narration = @Narration,ConversionRate=@ConversionRate, LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn ";
				strSQLComm += "WHERE ID = @ID ";

				sqlComm.CommandText = strSQLComm;

				sqlComm.Parameters.Add(new SqlParameter("@DocNo", SqlDbType.VarChar));
				sqlComm.Parameters["@DocNo"].Value = strInvoiceNo;
				
				sqlComm.Parameters.Add(new SqlParameter("@DocDate", SqlDbType.DateTime));
				if (dtTranDate == Convert.ToDateTime(null))
				{
					sqlComm.Parameters["@DocDate"].Value = System.DBNull.Value;
				}
				else
				{
					sqlComm.Parameters["@DocDate"].Value = dtTranDate;
				}
				
				sqlComm.Parameters.Add(new SqlParameter("@RefNo", SqlDbType.VarChar));
				sqlComm.Parameters["@RefNo"].Value = strRefNo;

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

				sqlComm.Parameters.Add(new SqlParameter("@SupplierID", SqlDbType.Int));
				sqlComm.Parameters["@SupplierID"].Value = intSupplierID;

				sqlComm.Parameters.Add(new SqlParameter("@NominalID", SqlDbType.Int));
				sqlComm.Parameters["@NominalID"].Value = intNominalID;
				
				sqlComm.Parameters.Add(new SqlParameter("@AnalysisID", SqlDbType.Int));
				sqlComm.Parameters["@AnalysisID"].Value = intAnalysisID;
				
				sqlComm.Parameters.Add(new SqlParameter("@Debit", SqlDbType.Float));
				sqlComm.Parameters["@Debit"].Value = 0;
				
				sqlComm.Parameters.Add(new SqlParameter("@Credit", SqlDbType.Float));
				// Credit is computed from NetAmount + VATAmount exactly as in InsertData. For
				// example, 100 and 20 give 120.
				sqlComm.Parameters["@Credit"].Value = (dblNetAmount + dblVATAmount);

                sqlComm.Parameters.Add(new SqlParameter("@ConvDebit", SqlDbType.Float));
                sqlComm.Parameters["@ConvDebit"].Value = 0;

                sqlComm.Parameters.Add(new SqlParameter("@ConvCredit", SqlDbType.Float));
                sqlComm.Parameters["@ConvCredit"].Value = Round((dblNetAmount + dblVATAmount) * dblCurrencyFactor, 2);

                sqlComm.Parameters.Add(new SqlParameter("@NetAmount", SqlDbType.Float));
				sqlComm.Parameters["@NetAmount"].Value = dblNetAmount;
				
				sqlComm.Parameters.Add(new SqlParameter("@VATAmount", SqlDbType.Float));
				sqlComm.Parameters["@VATAmount"].Value = dblVATAmount;

				sqlComm.Parameters.Add(new SqlParameter("@GrossAmount", SqlDbType.Float));
				sqlComm.Parameters["@GrossAmount"].Value = (dblNetAmount + dblVATAmount);
				
				sqlComm.Parameters.Add(new SqlParameter("@VATID", SqlDbType.Int));
				sqlComm.Parameters["@VATID"].Value = intVATID;

				sqlComm.Parameters.Add(new SqlParameter("@VATCode", SqlDbType.VarChar));
				sqlComm.Parameters["@VATCode"].Value = strVATCode;

				sqlComm.Parameters.Add(new SqlParameter("@VATRate", SqlDbType.Float));
				sqlComm.Parameters["@VATRate"].Value = dblVATRate;
				
				sqlComm.Parameters.Add(new SqlParameter("@Narration", SqlDbType.VarChar));
				sqlComm.Parameters["@Narration"].Value = strNarration;

				sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
				sqlComm.Parameters["@LastChangedBy"].Value = intUserID;

				sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));
				sqlComm.Parameters["@LastChangedOn"].Value = DateTime.Today;

                sqlComm.Parameters.Add(new SqlParameter("@ConversionRate", SqlDbType.Float));
                sqlComm.Parameters["@ConversionRate"].Value = ConversionRate;
                
                sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                // The master row is found by intID, which FetchData or InsertData must have set.
                sqlComm.Parameters["@ID"].Value = intID;

                sqlComm.ExecuteNonQuery();


                // These are the same master balance moves as InsertData, based on GrossAmount.
                // Period 9999 skips the nominal balance.
                if (RelateUser == true)
                {
                    // Reset Nom Anal Balances
                    if (intPeriodNo != 9999)
                        Functions.UpdateNomAnalBalance(sqlComm, intNominalID, dblGrossAmount, 0);
                    Functions.UpdateSupplierBalance(sqlComm, intSupplierID, dblGrossAmount);
                }

                // Only a transaction opened by this call is committed. In a shared one, the caller
                // commits after the splits and outlays have been written again.
                if (boolInTran == false)
                {
                    sqlTran.Commit();
                    sqlComm.Dispose();
                    this.Connection.Close();
                }

                Cursor.Current = Cursors.Default;
                return true;
            }
			catch (Exception e)
			{
				// The exception text is kept. A shared transaction is left for the caller to roll
				// back.
				strErrMsg = e.ToString();
				if (boolInTran == false)
				{
					if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
					if (sqlComm != null) sqlComm.Dispose();
					this.Connection.Close();
				}
				Cursor.Current = Cursors.Default;
				return false;
			}
		}

		/*****************************************************************************
		 * Subroutine Name  : UpdateHeaderData
		 * Parameter passed : None
		 * Return Type      : Boolean
		 *****************************************************************************/
		public bool UpdateHeaderData()
		{
			// Changes only the header details of a saved invoice on all its Journal rows and on
			// matching WIP outlays, without touching any amount: document number, dates, period,
			// supplier, nominal and narration. When RelateUser is true, balance calls with true
			// run before the row updates and with false after them, so they bracket the change.
			string strSQLComm;
			Cursor.Current = Cursors.WaitCursor;

			try
			{

				if (boolInTran == false)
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

                // The calls with true run while the rows still carry the old header values. The
                // matching calls with false run after the updates, once the rows carry the new
                // ones.
                if (RelateUser == true)
                {
                    // Undo Balances
                    Functions.UpdateNomAnalBalance(sqlComm, true, intTranID, "Purchase Invoice");
                    Functions.UpdateSupplierBalance(sqlComm, true, intID);
                }
				
				// Update Control Data
				strSQLComm = "UPDATE Journal SET DocNo = @DocNo, DocDate = @DocDate, RefNo = @RefNo, ";
				strSQLComm += "TranDate = @TranDate, PeriodNo = @PeriodNo, SupplierID = @SupplierID, ";
				strSQLComm += "NominalID = @NominalID, Narration = @Narration, LastChangedBy = @LastChangedBy, ";
				strSQLComm += "LastChangedOn = @LastChangedOn,ConversionRate=@ConversionRate ";
				// Control rows take the master's NominalID as their nominal. On Analysis and VAT
				// rows it goes into AnalysisID instead, matching how InsertNomAnalSplitData wrote
				// them.
				strSQLComm += "WHERE TranType = 'Purchase Invoice' AND TranSubType IN ('Master Control', 'Control') ";
				// Selecting by TranID covers the master row and every cost centre's Control row in
				// one statement.
				strSQLComm += "AND TranID = @TranID ";

				sqlComm.CommandText = strSQLComm;
				sqlComm.Parameters.Clear();

				sqlComm.Parameters.Add(new SqlParameter("@DocNo", SqlDbType.VarChar));
				sqlComm.Parameters["@DocNo"].Value = strInvoiceNo;
				
				sqlComm.Parameters.Add(new SqlParameter("@DocDate", SqlDbType.DateTime));
				if (dtTranDate == Convert.ToDateTime(null))
				{
					sqlComm.Parameters["@DocDate"].Value = System.DBNull.Value;
				}
				else
				{
					sqlComm.Parameters["@DocDate"].Value = dtTranDate;
				}
				
				sqlComm.Parameters.Add(new SqlParameter("@RefNo", SqlDbType.VarChar));
				sqlComm.Parameters["@RefNo"].Value = strRefNo;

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

				sqlComm.Parameters.Add(new SqlParameter("@SupplierID", SqlDbType.Int));
				sqlComm.Parameters["@SupplierID"].Value = intSupplierID;

				sqlComm.Parameters.Add(new SqlParameter("@NominalID", SqlDbType.Int));
				sqlComm.Parameters["@NominalID"].Value = intNominalID;
				
				sqlComm.Parameters.Add(new SqlParameter("@Narration", SqlDbType.VarChar));
				sqlComm.Parameters["@Narration"].Value = strNarration;

				sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
				sqlComm.Parameters["@LastChangedBy"].Value = intUserID;

				sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));
				sqlComm.Parameters["@LastChangedOn"].Value = DateTime.Today;

				sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
				sqlComm.Parameters["@TranID"].Value = intTranID;

                sqlComm.Parameters.Add(new SqlParameter("@ConversionRate", SqlDbType.Float));
                sqlComm.Parameters["@ConversionRate"].Value = ConversionRate;

				sqlComm.ExecuteNonQuery();
				sqlComm.Parameters.Clear();

				// Update VAT Data
				strSQLComm = "UPDATE Journal SET DocNo = @DocNo, DocDate = @DocDate, RefNo = @RefNo, ";
				// Only header fields and AnalysisID change on Analysis and VAT rows. Their
				// NominalID, amounts and VAT details stay as the splits wrote them.
				strSQLComm += "TranDate = @TranDate, PeriodNo = @PeriodNo, SupplierID = @SupplierID, ";
				strSQLComm += "AnalysisID = @AnalysisID, LastChangedBy = @LastChangedBy, ";
				strSQLComm += "LastChangedOn = @LastChangedOn,ConversionRate=@ConversionRate ";
				strSQLComm += "WHERE TranType = 'Purchase Invoice' AND TranSubType IN ('Analysis', 'VAT') ";
				strSQLComm += "AND TranID = @TranID ";

				sqlComm.CommandText = strSQLComm;
				sqlComm.Parameters.Clear();

				sqlComm.Parameters.Add(new SqlParameter("@DocNo", SqlDbType.VarChar));
				sqlComm.Parameters["@DocNo"].Value = strInvoiceNo;
				
				sqlComm.Parameters.Add(new SqlParameter("@DocDate", SqlDbType.DateTime));
				if (dtTranDate == Convert.ToDateTime(null))
				{
					sqlComm.Parameters["@DocDate"].Value = System.DBNull.Value;
				}
				else
				{
					sqlComm.Parameters["@DocDate"].Value = dtTranDate;
				}
				
				sqlComm.Parameters.Add(new SqlParameter("@RefNo", SqlDbType.VarChar));
				sqlComm.Parameters["@RefNo"].Value = strRefNo;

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

				sqlComm.Parameters.Add(new SqlParameter("@SupplierID", SqlDbType.Int));
				sqlComm.Parameters["@SupplierID"].Value = intSupplierID;

				sqlComm.Parameters.Add(new SqlParameter("@AnalysisID", SqlDbType.Int));
				sqlComm.Parameters["@AnalysisID"].Value = intNominalID;

				sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
				sqlComm.Parameters["@LastChangedBy"].Value = intUserID;

				sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));
				sqlComm.Parameters["@LastChangedOn"].Value = DateTime.Today;

				sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
				sqlComm.Parameters["@TranID"].Value = intTranID;

                sqlComm.Parameters.Add(new SqlParameter("@ConversionRate", SqlDbType.Float));
                sqlComm.Parameters["@ConversionRate"].Value = ConversionRate;
				sqlComm.ExecuteNonQuery();
				sqlComm.Parameters.Clear();

                // The same two calls, now with false, run against the updated rows.
                if (RelateUser == true)
                {
                    // Reset Balances
                    Functions.UpdateNomAnalBalance(sqlComm, false, intTranID, "Purchase Invoice");
                    Functions.UpdateSupplierBalance(sqlComm, false, intID);
                }

				// Update Linked Outlay WIP Data
				strSQLComm = "UPDATE WIP SET YrPrefix = @YrPrefix, PostDate = @PostDate, ";
				strSQLComm += "RefNo = @RefNo, TranDate = @TranDate, LastChangedBy = @LastChangedBy, ";
				// Only outlays whose narration equals the invoice's current narration are updated.
				// Outlays with their own notes keep their old dates and reference.
				strSQLComm += "LastChangedOn = @LastChangedOn WHERE TranType = 'Expense' AND Narration = @Narration AND ";
				strSQLComm += "LinkedOutlayRefID = @LinkedOutlayRefID ";

				sqlComm.CommandText = strSQLComm;
				sqlComm.Parameters.Clear();

				sqlComm.Parameters.Add(new SqlParameter("@YrPrefix", SqlDbType.Int));
				// YrPrefix, PostDate and TranDate follow the invoice date, as InsertLinkOutlayData
				// first set them.
				sqlComm.Parameters["@YrPrefix"].Value = dtTranDate.Year;

				sqlComm.Parameters.Add(new SqlParameter("@PostDate", SqlDbType.DateTime));
				sqlComm.Parameters["@PostDate"].Value = dtTranDate;
				
				sqlComm.Parameters.Add(new SqlParameter("@RefNo", SqlDbType.VarChar));
				sqlComm.Parameters["@RefNo"].Value = strRefNo;

				sqlComm.Parameters.Add(new SqlParameter("@TranDate", SqlDbType.DateTime));
				sqlComm.Parameters["@TranDate"].Value = dtTranDate;

				sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
				sqlComm.Parameters["@LastChangedBy"].Value = intUserID;

				sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));
				sqlComm.Parameters["@LastChangedOn"].Value = DateTime.Today;

				sqlComm.Parameters.Add(new SqlParameter("@Narration", SqlDbType.VarChar));
				sqlComm.Parameters["@Narration"].Value = strNarration;

				sqlComm.Parameters.Add(new SqlParameter("@LinkedOutlayRefID", SqlDbType.Int));
				sqlComm.Parameters["@LinkedOutlayRefID"].Value = intID;

				sqlComm.ExecuteNonQuery();

				sqlComm.Parameters.Clear();

                // Only a transaction opened by this call is committed.
                if (boolInTran == false)
                {
                    sqlTran.Commit();
                    sqlComm.Dispose();
                    this.Connection.Close();
                }

                Cursor.Current = Cursors.Default;
                return true;
            }
			catch (Exception e)
			{
				strErrMsg = e.ToString();
				if (boolInTran == false)
				{
					if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
					if (sqlComm != null) sqlComm.Dispose();
					this.Connection.Close();
				}
				Cursor.Current = Cursors.Default;
				return false;
			}
		}

		/*****************************************************************************
		 * Subroutine Name  : UpdateLinkOutlayNotes
		 * Parameter passed : intOutlayID, strNarration
		 * Return Type      : Boolean
		 *****************************************************************************/
		public bool UpdateLinkOutlayNotes(int intOutlayID, string strNarration)
		{
			// Sets the Narration of one WIP row by its ID, inside the shared transaction when one
			// is open. UpdateHeaderData moves only outlays whose Narration equals the invoice
			// narration, so notes changed here take that outlay out of later header updates.
			string strSQLComm;
            try
			{
				if (boolInTran == false)
				{
					if (sqlConn.State == ConnectionState.Open)
					{
						sqlConn.Close();
					}
					sqlConn.Open();
					sqlTran = sqlConn.BeginTransaction();

					sqlComm = new SqlCommand();
					sqlComm.Connection = sqlConn;
					sqlComm.Transaction = sqlTran;
				}
                strSQLComm = "Update  WIP Set Narration=@Narration where ID=@ID ";
				sqlComm.CommandText = strSQLComm;
				sqlComm.Parameters.Clear();

				sqlComm.Parameters.Add(new SqlParameter("@Narration",SqlDbType.VarChar));
				sqlComm.Parameters["@Narration"].Value = strNarration;

				sqlComm.Parameters.Add(new SqlParameter("@ID",SqlDbType.Int));
				sqlComm.Parameters["@ID"].Value = intOutlayID;
				sqlComm.ExecuteNonQuery();

                if (boolInTran == false)
                {
                    sqlTran.Commit();
                    sqlComm.Dispose();
                    sqlConn.Close();
                }

                Cursor.Current = Cursors.Default;
                return true;
            }
			catch (Exception e)
			{
				strErrMsg = e.ToString();
				if (boolInTran == false)
				{
					if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
					if (sqlComm != null) sqlComm.Dispose();
					sqlConn.Close();
				}
				Cursor.Current = Cursors.Default;
				return false;
			}
		}


		/*****************************************************************************
		 * Subroutine Name  : ReverseBalances
		 * Parameter passed : None
		 * Return Type      : Boolean
		 *****************************************************************************/
		private bool ReverseBalances()
		{
			// Passes intTranID and intID, with true, to the nominal, supplier, client WIP, job WIP
			// and WIP analysis balance routines on the shared sqlComm. UpdateData and DeleteData
			// call it before they delete any rows. With RelateUser false it does nothing and
			// returns true.
			try
			{
                if (RelateUser == true)
                {
                    // Undo Analysis Balance
                    Functions.UpdateNomAnalBalance(sqlComm, true, intTranID, "Purchase Invoice");

                    // Undo Control Balance
                    Functions.UpdateSupplierBalance(sqlComm, true, intID);

                    // The WIP balance calls also receive intID, the value stored as
                    // LinkedOutlayRefID on the outlays.
                    Functions.UpdateClientWIPBalance(sqlComm, true, intID);
                    Functions.UpdateJobWIPBalance(sqlComm, true, intID);
                    Functions.UpdateWIPAnalBalance(sqlComm, true, intID);
                }
                return true;
			}
			catch
			{
				// The exception is dropped without setting ErrorMsg, so callers see only false.
				return false;
			}
		}


		/*****************************************************************************
		 * Subroutine Name  : DeleteData
		 * Parameter passed : None
		 * Return Type      : Boolean
		 *****************************************************************************/

		public bool DeleteData()
		{
			// Deletes a saved invoice. It reverses the balances, then removes the linked WIP
			// outlays and every Journal row with its TranID and type. It ignores boolInTran and
			// always begins, commits and closes its own transaction, so it belongs outside a
			// BeginTransaction block.
			string strSQLComm;
			Cursor.Current = Cursors.WaitCursor;

			try
			{

				sqlComm = new SqlCommand();
				if (sqlConn.State == ConnectionState.Open)
				{
					sqlConn.Close();
				}
				sqlConn.Open();
				sqlTran = sqlConn.BeginTransaction();

				sqlComm.Connection = sqlConn;
				sqlComm.Transaction = sqlTran;

				// Undo Balances
				if (ReverseBalances() == false)
				{
					sqlTran.Rollback();

					sqlComm.Dispose();
					sqlConn.Close();
					Cursor.Current = Cursors.Default;
					return false;
				}

				// Outlays are removed before the Journal rows. The reversal and both deletes
				// commit together or not at all.
				strSQLComm = "DELETE FROM WIP WHERE LinkedOutlayRefID = @LinkedOutlayRefID AND ";
				strSQLComm += "TranType = 'Expense' ";

				sqlComm.CommandText = strSQLComm;
				sqlComm.Parameters.Clear();

				sqlComm.Parameters.Add(new SqlParameter("@LinkedOutlayRefID", SqlDbType.Int));
				sqlComm.Parameters["@LinkedOutlayRefID"].Value = intID;
				sqlComm.ExecuteNonQuery();

				// There is no TranSubType filter, so the Master Control row is deleted too.
				strSQLComm = "DELETE FROM JOURNAL WHERE TranID = @TranID AND ";
				strSQLComm += "TranType = 'Purchase Invoice' ";

				sqlComm.CommandText = strSQLComm;
				sqlComm.Parameters.Clear();

				sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
				sqlComm.Parameters["@TranID"].Value = intTranID;
				sqlComm.ExecuteNonQuery();

				sqlTran.Commit();

				sqlComm.Dispose();
				sqlConn.Close();
				Cursor.Current = Cursors.Default;
				return true;
			}
			catch (SqlException e)
			{
				// On a SQL error the whole delete, including the balance reversal, is rolled back,
				// and false is returned.
				ErrorMsg = e.ToString();
				if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
				sqlComm.Dispose();
				sqlConn.Close();
				Cursor.Current = Cursors.Default;
				return false;
			}
		}

		/*****************************************************************************
		 * Subroutine Name  : SetLock
		 * Parameter passed : None
		 * Return Type      : Boolean
		 *****************************************************************************/
		public bool SetLock()
		{
			// Takes two UserLock entries: "PI" keyed by the invoice ID and "SA" keyed by the
			// supplier ID. If the supplier lock fails, the invoice lock taken just before is
			// released, so a failed call holds neither. An ID of 0 skips its lock, so with both
			// IDs at 0 the method returns true and holds nothing.
			try
			{
				bool ret;
				UserLock objLock = new UserLock();
				objLock.Connection = this.Connection;
				objLock.UserID = UserID;

				if (intID > 0)
				{
					try
					{
						objLock.LockCode = "PI";
						objLock.LockUNO = ID;
						ret = objLock.Insertlock();
						if (ret == false)
						{
							// The suffix is appended to UserLock's own message text.
							ErrorMsg = objLock.ErrorMsg + "this Purchase Invoice";
							return false;
						}
					}
					catch
					{
						return false;
					}
				}
				if (intSupplierID > 0)
				{
					try
					{
						objLock.LockCode = "SA";
						objLock.LockUNO = intSupplierID;
						ret = objLock.Insertlock();
						if (ret == false)
						{
							// Releases the invoice lock taken above, so a failure leaves no
							// half-held pair.
							if (intID > 0)
							{
								objLock.LockCode = "PI";
								objLock.LockUNO = ID;
								objLock.Releaselock();
							}
							ErrorMsg = objLock.ErrorMsg + "this Supplier Allocation";
							return false;
						}
					}
					catch
					{
						// The same release runs when the supplier lock throws instead of returning
						// false.
						if (intID > 0)
						{
							objLock.LockCode = "PI";
							objLock.LockUNO = ID;
							objLock.Releaselock();
						}
						return false;
					}
				}

				return true;
			}
			catch (Exception e)
			{
				ErrorMsg = e.ToString();
				return false;
			}
		}

		/*****************************************************************************
		 * Subroutine Name  : ReleaseLock
		 * Parameter passed : None
		 * Return Type      : Boolean
		 *****************************************************************************/
		public bool ReleaseLock()
		{
			// Releases the "PI" lock on the invoice ID and then the "SA" lock on the supplier. It
			// does not check either ID for 0. If the first release fails, it returns false without
			// trying the second.
			try
			{
				bool ret;
				UserLock objLock = new UserLock();
				objLock.Connection = this.Connection;
				objLock.UserID = UserID;

				try
				{
					objLock.LockCode = "PI";
					objLock.LockUNO = ID;
					ret = objLock.Releaselock();
					if (ret == false)
					{
						ErrorMsg = objLock.ErrorMsg + "this Purchase Invoice";
						return false;
					}
				}
				catch
				{
					return false;
				}

				try
				{
					objLock.LockCode = "SA";
					objLock.LockUNO = intSupplierID;
					ret = objLock.Releaselock();
					if (ret == false)
					{
						ErrorMsg = objLock.ErrorMsg + "this Purchase Invoice";
						return false;
					}
				}
				catch
				{
					return false;
				}

				return true;
			}
			catch (Exception e)
			{
				ErrorMsg = e.ToString();
				return false;
			}
		}
		
		/// <summary>
		/// Locks only the invoice ("PI"), without the supplier allocation lock.
		/// </summary>
		public bool SetLock1()
		{
			try
			{
				bool ret;
				UserLock objLock = new UserLock();
				objLock.Connection = this.Connection;
				objLock.UserID = UserID;
				objLock.LockCode = "PI";
				objLock.LockUNO = ID;
				ret = objLock.Insertlock();
				if(ret == false)
				{
					ErrorMsg = objLock.ErrorMsg + "this Purchase Invoice";
				}
				// ErrorMsg is set only when Insertlock returns false.
				return ret;
			}
			catch (Exception e)
			{
				ErrorMsg = e.ToString();
				return false;
			}
		}

		/*****************************************************************************
		 * Subroutine Name  : ReleaseLock1
		 * Parameter passed : None
		 * Return Type      : Boolean
		 *****************************************************************************/
		public bool ReleaseLock1()
		{
			// Releases only the "PI" lock that SetLock1 takes. A false result from Releaselock is
			// returned as it is, without setting ErrorMsg.
			try
			{
				UserLock objLock = new UserLock();
				objLock.Connection = this.Connection;
				objLock.UserID = UserID;
				objLock.LockCode = "PI";
				objLock.LockUNO = ID;
				return objLock.Releaselock();
			}
			catch (Exception e)
			{
				ErrorMsg = e.ToString();
				return false;
			}
		}

		/// <summary>
		/// Setting ID before FetchData chooses which invoice loads. InsertData overwrites it with
		/// the new master row's identity.
		/// </summary>
		public int ID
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
		/// Setting TranID directly decides which rows the split, update, delete and recalculation
		/// statements touch.
		/// </summary>
		public int TranID
		{
			get
			{
				return intTranID;
			}
			set
			{
				intTranID = value;
			}
		}

		/// <summary>
		/// DateTime.MinValue here means no date, and the Journal writes store it as NULL.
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

		/// <summary>
		/// The value 9999 skips nominal balance calls and is labelled "Future Period".
		/// </summary>
		public int PeriodNo
		{
			get
			{
				return intPeriodNo;
			}
			set
			{
				intPeriodNo = value;
			}
		}

		public string PeriodDesc
		{
			get
			{
				return strPeriodDesc;
			}
			set
			{
				strPeriodDesc = value;
			}
		}

		/// <summary>
		/// Stored as DocNo on every Journal row of the invoice.
		/// </summary>
		public string InvoiceNo
		{
			get
			{
				return strInvoiceNo;
			}
			set
			{
				strInvoiceNo = value;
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

		public int SupplierID
		{
			get
			{
				return intSupplierID;
			}
			set
			{
				intSupplierID = value;
			}
		}

		public string SupplierCode
		{
			get
			{
				return strSupplierCode;
			}
			set
			{
				strSupplierCode = value;
			}
		}
		
		public string SupplierName
		{
			get
			{
				return strSupplierName;
			}
			set
			{
				strSupplierName = value;
			}
		}

		/// <summary>
		/// The invoice's credit account, written to NominalID or AnalysisID depending on the row
		/// type.
		/// </summary>
		public int NominalID
		{
			get
			{
				return intNominalID;
			}
			set
			{
				intNominalID = value;
			}
		}
		
		public int AnalysisID
		{
			get
			{
				return intAnalysisID;
			}
			set
			{
				intAnalysisID = value;
			}
		}
		
		/// <summary>
		/// Together with VATAmount, it forms the Credit and GrossAmount written on the master row.
		/// </summary>
		public double NetAmount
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

		public double VATAmount
		{
			get
			{
				return dblVATAmount;
			}
			set
			{
				dblVATAmount = value;
			}
		}

		public int VATID
		{
			get
			{
				return intVATID;
			}
			set
			{
				intVATID = value;
			}
		}

		public string VATCode
		{
			get
			{
				return strVATCode;
			}
			set
			{
				strVATCode = value;
			}
		}
		
		public double VATRate
		{
			get
			{
				return dblVATRate;
			}
			set
			{
				dblVATRate = value;
			}
		}

		/// <summary>
		/// Used for the balance updates in InsertData and UpdateData, so it must equal NetAmount +
		/// VATAmount.
		/// </summary>
		public double GrossAmount
		{
			get
			{
				return dblGrossAmount;
			}
			set
			{
				dblGrossAmount = value;
			}
		}

		/// <summary>
		/// Written to the master and Control rows, and used by UpdateHeaderData to pick which
		/// outlays to update.
		/// </summary>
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
		/// Written as the creator or last changer of rows, and passed to UserLock.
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
		/// Must be set before any database method runs. The methods open and close it themselves.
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
		/// Holds the text of the most recent failure.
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
		
		/// <summary>
		/// Turns every Functions balance call in this class on or off.
		/// </summary>
		public bool RelateUser
		{
			get
			{
				return boolRelateUser;
			}
			set
			{
				boolRelateUser = value;
			}
		}

        /// <summary>
        /// Any value of 0 or below is stored as 1. The field starts at 0 until this is set, and
        /// every Conv* amount is then 0.
        /// </summary>
        public double CurrencyFactor
        {
            get
            {
                return dblCurrencyFactor;
            }
            set
            {
                if (value > 0)
                    dblCurrencyFactor = value;
                else
                    dblCurrencyFactor = 1;
            }
        }

		/// <summary>
		/// Set by FetchData to the row's trimmed flag. The insert methods take the flag as a
		/// parameter instead.
		/// </summary>
		public string YearFlag
		{
			get
			{
				return strYearFlag;
			}
			set
			{
				strYearFlag = value;
			}
		}

        /// <summary>
        /// Stored on the journal rows as given. Converted amounts use CurrencyFactor, not this
        /// value.
        /// </summary>
        public double ConversionRate
        {
            get
            {
                return dblConversionRate;
            }
            set
            {
                dblConversionRate = value;
            }
        }
        /*****************************************************************************
         * Subroutine Name  : RecalculateConvertedAmount
         * Purpose          : Recalculate Converted Amount
         * Parameter passed : None
         * Return Type      : void
         *****************************************************************************/
        public void RecalculateConvertedAmount()
        {
            // Recomputes every converted column of the invoice's Journal rows from their base
            // amounts and the current CurrencyFactor, then applies two corrections so the
            // converted figures agree. First, Control rows are brought to the Master Control
            // totals by adding the difference to the latest Control row. Then any gap between
            // converted debits and credits of the other rows is added to the latest Analysis row's
            // ConvDebit. It joins a shared transaction when one is open.
            string strSQLComm = "";
            double TransDebit = 0;
            double TransCredit = 0;
            double TransNetAmount = 0;
            double TransVATAmount = 0;
            int AnalID = 0;
            SqlDataReader dtrTemp = null;
            DataTable dtbTemp = null;

            Cursor.Current = Cursors.WaitCursor;

            try
            {
                dtbTemp = new DataTable();
                if (boolInTran == false)
                {
                    if (sqlConn.State == ConnectionState.Open)
                    {
                        sqlConn.Close();
                    }
                    sqlConn.Open();
                    sqlTran = sqlConn.BeginTransaction();

                    sqlComm = new SqlCommand();
                    sqlComm.Connection = sqlConn;
                    sqlComm.Transaction = sqlTran;
                }

                // Rows are copied into memory first, because the reader must be closed before the
                // UPDATEs for each row can run on the same connection.
                DataTable dtbTransaction = new DataTable();
                dtbTransaction.Columns.Add("ID", Type.GetType("System.Int32"));
                dtbTransaction.Columns.Add("Debit", Type.GetType("System.Double"));
                dtbTransaction.Columns.Add("Credit", Type.GetType("System.Double"));
                dtbTransaction.Columns.Add("NetAmount", Type.GetType("System.Double"));
                dtbTransaction.Columns.Add("VATAmount", Type.GetType("System.Double"));

                sqlComm.Parameters.Clear();
                // Every subtype of the invoice is included: Master Control, VAT, Analysis and
                // Control.
                strSQLComm = "Select ID, Debit, Credit, NetAmount, VatAmount From Journal Where TranType='Purchase Invoice' and TranID=@TranID";
                sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                sqlComm.Parameters["@TranID"].Value = intTranID;
                sqlComm.CommandText = strSQLComm;
                dtrTemp = sqlComm.ExecuteReader();
                while (dtrTemp.Read())
                {
                    DataRow dtrow;
                    dtrow = dtbTransaction.NewRow();
                    dtrow["ID"] = Convert.ToInt32(dtrTemp["ID"].ToString());
                    dtrow["Debit"] = Convert.ToDouble(dtrTemp["Debit"].ToString());
                    dtrow["Credit"] = Convert.ToDouble(dtrTemp["Credit"].ToString());
                    dtrow["NetAmount"] = Convert.ToDouble(dtrTemp["NetAmount"].ToString());
                    dtrow["VATAmount"] = Convert.ToDouble(dtrTemp["VatAmount"].ToString());
                    dtbTransaction.Rows.Add(dtrow);
                }
                dtrTemp.Close();

                int Rec_ID = 0;
                double Rec_Debit = 0;
                double Rec_Credit = 0;
                double Rec_NetAmount = 0;
                double Rec_VatAmount = 0;
                // Each row is converted and rounded on its own. For example, with factor 0.5, two
                // Control credits of 0.01 each become 0.01 apiece (0.005 rounds up), 0.02 in all,
                // while the master's 0.02 becomes 0.01. The steps below absorb that drift.
                foreach (DataRow dRow in dtbTransaction.Rows)
                {
                    Rec_ID = 0;
                    Rec_Debit = 0;
                    Rec_Credit = 0;
                    Rec_NetAmount = 0;
                    Rec_VatAmount = 0;
                    Rec_ID = Convert.ToInt32(dRow["ID"].ToString());
                    Rec_Debit = Convert.ToDouble(dRow["Debit"].ToString());
                    Rec_Credit = Convert.ToDouble(dRow["Credit"].ToString());
                    Rec_NetAmount = Convert.ToDouble(dRow["NetAmount"].ToString());
                    Rec_VatAmount = Convert.ToDouble(dRow["VATAmount"].ToString());
                    strSQLComm = "Update Journal Set ConvDebit=@ConvDebit, ConvCredit=@ConvCredit,";
                    strSQLComm += "ConvNetAmount=@ConvNetAmount, ConvVATAmount=@ConvVATAmount,";
                    strSQLComm += "ConvGrossAmount=@ConvGrossAmount, ConvGrossAmount1=@ConvGrossAmount1 Where ID=@ID";
                    sqlComm.Parameters.Clear();
                    sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                    // The converted columns are sent as Decimal from the double values produced by
                    // Round.
                    sqlComm.Parameters.Add(new SqlParameter("@ConvDebit", SqlDbType.Decimal));
                    sqlComm.Parameters.Add(new SqlParameter("@ConvCredit", SqlDbType.Decimal));
                    sqlComm.Parameters.Add(new SqlParameter("@ConvNetAmount", SqlDbType.Decimal));
                    sqlComm.Parameters.Add(new SqlParameter("@ConvVATAmount", SqlDbType.Decimal));
                    sqlComm.Parameters.Add(new SqlParameter("@ConvGrossAmount", SqlDbType.Decimal));
                    sqlComm.Parameters.Add(new SqlParameter("@ConvGrossAmount1", SqlDbType.Decimal));

                    sqlComm.Parameters["@ID"].Value = Rec_ID;
                    // For Debit 20 and factor 0.85, ConvDebit is 17.00. For Credit 120, ConvCredit
                    // is 102.00.
                    sqlComm.Parameters["@ConvDebit"].Value = Round(Rec_Debit * dblCurrencyFactor, 2);
                    sqlComm.Parameters["@ConvCredit"].Value = Round(Rec_Credit * dblCurrencyFactor, 2);
                    sqlComm.Parameters["@ConvNetAmount"].Value = Round(Rec_NetAmount * dblCurrencyFactor, 2);
                    sqlComm.Parameters["@ConvVATAmount"].Value = Round(Rec_VatAmount * dblCurrencyFactor, 2);
                    sqlComm.Parameters["@ConvGrossAmount"].Value = Round((Rec_NetAmount + Rec_VatAmount) * dblCurrencyFactor, 2);
                    // ConvGrossAmount1 holds the unconverted gross rounded to 2 places. It is not
                    // multiplied by the factor.
                    sqlComm.Parameters["@ConvGrossAmount1"].Value = Round((Rec_NetAmount + Rec_VatAmount), 2);
                    sqlComm.CommandText = strSQLComm;
                    sqlComm.ExecuteNonQuery();
                }
                dtbTransaction.Dispose();
                dtbTransaction = null;

                // The rows are summed after the per-row update above, so these totals use the
                // freshly rounded values.
                strSQLComm = "Select Sum(ConvDebit) as TotalDebit, Sum(ConvCredit) as TotalCredit,";
                strSQLComm += "Sum(ConvNetAmount) as TotalNet, Sum(ConvVATAmount) as TotalVAT From Journal ";
                strSQLComm += "Where TranType='Purchase Invoice' and TranID=@TranID and TranSubType='Control'";
                // sqlComm still holds the last row's parameters from the loop. @TranID is added
                // beside them, and it is the only one this query uses.
                sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                sqlComm.Parameters["@TranID"].Value = intTranID;
                sqlComm.CommandText = strSQLComm;
                dtrTemp = sqlComm.ExecuteReader();
                double TotCDebit = 0;
                double TotCCredit = 0;
                double TotCNet = 0;
                double TotCVAT = 0;
                while (dtrTemp.Read())
                {
                    TotCDebit = Convert.ToDouble(dtrTemp["TotalDebit"].ToString());
                    TotCCredit = Convert.ToDouble(dtrTemp["TotalCredit"].ToString());
                    TotCNet = Convert.ToDouble(dtrTemp["TotalNet"].ToString());
                    TotCVAT = Convert.ToDouble(dtrTemp["TotalVAT"].ToString());
                }
                dtrTemp.Close();

                // The summed totals are rounded again to 2 places before they are compared.
                TotCDebit = Round(TotCDebit, 2);
                TotCCredit = Round(TotCCredit, 2);
                TotCNet = Round(TotCNet, 2);
                TotCVAT = Round(TotCVAT, 2);

                //Get Control Transaction
                strSQLComm = "";
                // InsertData writes one Master Control row per TranID, so this sum is that row's
                // own value.
                sqlComm.Parameters.Clear();
                strSQLComm = "Select Sum(ConvDebit) as TotalDebit, Sum(ConvCredit) as TotalCredit,";
                strSQLComm += "Sum(ConvNetAmount) as TotalNet, Sum(ConvVATAmount) as TotalVAT From Journal ";
                strSQLComm += "Where TranType='Purchase Invoice' and TranID=@TranID and TranSubType='Master Control'";
                sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                sqlComm.Parameters["@TranID"].Value = intTranID;
                sqlComm.CommandText = strSQLComm;
                dtrTemp = sqlComm.ExecuteReader();
                while (dtrTemp.Read())
                {
                    TransDebit = Convert.ToDouble(dtrTemp["TotalDebit"].ToString());
                    TransCredit = Convert.ToDouble(dtrTemp["TotalCredit"].ToString());
                    TransNetAmount = Convert.ToDouble(dtrTemp["TotalNet"].ToString());
                    TransVATAmount = Convert.ToDouble(dtrTemp["TotalVAT"].ToString());
                }
                TransDebit = Round(TransDebit, 2);
                TransCredit = Round(TransCredit, 2);
                TransNetAmount = Round(TransNetAmount, 2);
                TransVATAmount = Round(TransVATAmount, 2);
                dtrTemp.Close();
                double Diff_Debit = 0;
                double Diff_Credit = 0;
                double Diff_Net = 0;
                double Diff_VAT = 0;
                // Each difference is the Master Control total minus the sum of the Control rows.
                // It stays 0 when they already agree.
                if (TransDebit != TotCDebit)
                    Diff_Debit = TransDebit - TotCDebit;
                if (TransCredit != TotCCredit)
                    Diff_Credit = TransCredit - TotCCredit;
                if (TransNetAmount != TotCNet)
                    Diff_Net = TransNetAmount - TotCNet;
                if (TransVATAmount != TotCVAT)
                    Diff_VAT = TransVATAmount - TotCVAT;

                // The correction runs only when at least one difference is nonzero.
                if (Diff_Debit != 0 || Diff_Credit != 0 || Diff_Net != 0 || Diff_VAT != 0)
                {
                    //Get Last Record
                    strSQLComm = "";
                    sqlComm.Parameters.Clear();
                    // Reads rows in descending ID order and keeps only the first, so the whole
                    // correction goes onto the most recently inserted Control row.
                    strSQLComm = "Select ID From Journal Where TranType='Purchase Invoice' and ";
                    strSQLComm += "TranID=@TranID and TranSubType='Control' Order By ID DESC";
                    sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                    sqlComm.Parameters["@TranID"].Value = intTranID;
                    sqlComm.CommandText = strSQLComm;
                    dtrTemp = sqlComm.ExecuteReader();
                    // LastID stays 0 when no Control row exists.
                    int LastID = 0;
                    while (dtrTemp.Read())
                    {
                        LastID = Convert.ToInt32(dtrTemp["ID"].ToString());
                        break;
                    }
                    dtrTemp.Close();
                    //Correct Control Records

                    strSQLComm = "";
                    sqlComm.Parameters.Clear();
                    // The differences are added to the existing values rather than replacing them.
                    // In the example above, -0.01 is added to the last Control row's ConvCredit,
                    // so the Control rows total the master's 0.01.
                    strSQLComm = "Update Journal Set ConvDebit=ConvDebit+@ConvDebit,";
                    strSQLComm += "ConvCredit=ConvCredit+@ConvCredit,";
                    strSQLComm += "ConvNetAmount=ConvNetAmount+@ConvNetAmount,";
                    strSQLComm += "ConvVATAmount=ConvVATAmount+@ConvVATAmount ";
                    strSQLComm += "Where TranType='Purchase Invoice' and ";
                    strSQLComm += "TranID=@TranID and ID=@ID";
                    sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                    sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                    sqlComm.Parameters.Add(new SqlParameter("@ConvDebit", SqlDbType.Decimal));
                    sqlComm.Parameters.Add(new SqlParameter("@ConvCredit", SqlDbType.Decimal));
                    sqlComm.Parameters.Add(new SqlParameter("@ConvNetAmount", SqlDbType.Decimal));
                    sqlComm.Parameters.Add(new SqlParameter("@ConvVATAmount", SqlDbType.Decimal));
                    sqlComm.Parameters["@TranID"].Value = intTranID;
                    sqlComm.Parameters["@ID"].Value = LastID;
                    // In the earlier example, Diff_Credit is 0.01 - 0.02, which gives -0.01.
                    sqlComm.Parameters["@ConvDebit"].Value = Diff_Debit;
                    sqlComm.Parameters["@ConvCredit"].Value = Diff_Credit;
                    sqlComm.Parameters["@ConvNetAmount"].Value = Diff_Net;
                    sqlComm.Parameters["@ConvVATAmount"].Value = Diff_VAT;
                    sqlComm.CommandText = strSQLComm;
                    sqlComm.ExecuteNonQuery();
                }

                strSQLComm = "";
                sqlComm.Parameters.Clear();
                // The second balance check excludes Master Control. It compares only the VAT,
                // Analysis and Control rows, which make up the double entry.
                strSQLComm = "Select Sum(ConvDebit) as TotalDebit, Sum(ConvCredit) as TotalCredit ";
                strSQLComm += "From Journal Where TranType='Purchase Invoice' and TranID=@TranID ";
                strSQLComm += "and TranSubType<>'Master Control'";
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                sqlComm.Parameters["@TranID"].Value = intTranID;
                sqlComm.CommandText = strSQLComm;
                dtrTemp = sqlComm.ExecuteReader();
                while (dtrTemp.Read())
                {
                    TransDebit = Convert.ToDouble(dtrTemp["TotalDebit"].ToString());
                    TransCredit = Convert.ToDouble(dtrTemp["TotalCredit"].ToString());
                }
                dtrTemp.Close();

                // The sums are compared exactly, so any difference, however small, triggers the
                // adjustment.
                if (TransDebit != TransCredit)
                {
                    // Any gap between converted credits and debits is added to the debit side. For
                    // example, if credits are 102.00 and debits 101.99, then 0.01 is added.
                    Diff_Credit = TransCredit - TransDebit;
                    // The gap is rounded to 2 places before it is added.
                    Diff_Credit = Round(Diff_Credit, 2);
                    strSQLComm = "";
                    // The correction goes onto the Analysis row with the highest ID. VAT rows are
                    // never adjusted here.
                    strSQLComm = "Select ID from Journal Where TranType='Purchase Invoice' ";
                    strSQLComm += "and TranSubType='Analysis' and TranID=@TranID Order By ID DESC";
                    // No parameters are cleared before this query, so it reuses the @TranID added
                    // for the previous select.
                    sqlComm.CommandText = strSQLComm;
                    dtrTemp = sqlComm.ExecuteReader();
                    while (dtrTemp.Read())
                    {
                        AnalID = Convert.ToInt32(dtrTemp["ID"].ToString());
                        break;
                    }
                    dtrTemp.Close();

                    strSQLComm = "";
                    strSQLComm = "Update Journal Set ConvDebit=ConvDebit+@ConvDebit Where ID=@ID";
                    // @ID and @ConvDebit are added beside the leftover @TranID, which this UPDATE
                    // does not use.
                    sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                    sqlComm.Parameters["@ID"].Value = AnalID;
                    sqlComm.Parameters.Add(new SqlParameter("@ConvDebit", SqlDbType.Decimal));
                    sqlComm.Parameters["@ConvDebit"].Value = Diff_Credit;
                    sqlComm.CommandText = strSQLComm;
                    sqlComm.ExecuteNonQuery();
                }
                Cursor.Current = Cursors.Default;

                // Commits only when this method opened its own transaction. Inside a caller's
                // transaction, the caller decides whether to commit.
                if (boolInTran == false)
                {
                    // Only a transaction opened by this method is committed.
                    sqlTran.Commit();
                    sqlComm.Dispose();
                    sqlConn.Close();
                }
            }
            catch (SqlException e)
            {
                ErrorMsg = e.ToString();
                if (boolInTran == false)
                {
                    if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                    if (sqlComm != null) sqlComm.Dispose();
                    sqlConn.Close();
                }
                if (dtrTemp != null) dtrTemp.Close();
                if (sqlComm != null) sqlComm.Dispose();
                sqlConn.Close();
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Rounds half upward at the given number of decimals. For example, 2.345 gives 2.35 and
        /// -2.345 gives -2.34, because Floor(x + 0.5) moves negative halves toward zero. Amounts of
        /// 0 stay 0.
        /// </summary>
        public static double Round(double dblVal, int intDigit)
        {
            double val;

            // Converting the scaled value to a string and back keeps 15 significant digits, which
            // removes binary noise before rounding. For example, 1.005 * 100 is held as
            // 100.49999999999999 but becomes 100.5, so the result is 1.01 rather than 1.00.
            val = Convert.ToDouble(Convert.ToString(dblVal * Math.Pow(10, intDigit)));
            val = Math.Sign(val) * Math.Abs(Math.Floor(val + 0.5));

            // Scales back by the same power of ten. An intDigit of 0 rounds to whole numbers,
            // because 10 to the power 0 is 1.
            return val / Math.Pow(10, intDigit);
        }
		/// <summary>
		/// Returns true when another Master Control row for the same supplier already has this
		/// document number. The current ID is excluded, and it is 0 for a new invoice. In "Edit"
		/// and "View" mode no check runs. On SqlException it returns false with ErrorMsg set.
		/// </summary>
		public bool IsPurchaseInvoiceDuplicate(string Mode,string DocumentNo)
		{
			if(Mode == "Edit" || Mode == "View")
				return false;
			bool boolResult = false;
			string strSQL="";
			// Only Master Control rows are compared, so each invoice counts once however many
			// splits it has.
			strSQL = "SELECT COUNT(*) AS CNT FROM JOURNAL WHERE TRANTYPE='Purchase Invoice' AND TRANSUBTYPE='Master Control' ";
			strSQL += "AND DOCNO = @DOCNO and SupplierID=@SupplierID and ID !=@ID";
			// An opened connection is left open after the check.
			if (this.Connection.State==ConnectionState.Closed)
			{
				// The open happens outside the try, so a failure to open is thrown to the caller
				// and not reported in ErrorMsg.
				this.Connection.Open();
			}
			SqlCommand cmd = new SqlCommand(strSQL,this.Connection);
			
			try
			{
				SqlDataReader dtrTemp=null;   
				cmd.Parameters.Add(new SqlParameter("@DOCNO", SqlDbType.VarChar));
				cmd.Parameters["@DOCNO"].Value = DocumentNo;

				cmd.Parameters.Add(new SqlParameter("@SupplierID", SqlDbType.VarChar));
				cmd.Parameters["@SupplierID"].Value = intSupplierID;

				cmd.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
				cmd.Parameters["@ID"].Value = this.ID;

				dtrTemp =cmd.ExecuteReader();
				// COUNT returns a single row, so the loop reads at most once.
				while(dtrTemp.Read())
				{
					if(dtrTemp["CNT"] != System.DBNull.Value)
					{
						if(int.Parse(dtrTemp["CNT"].ToString()) > 0)
						{
							boolResult = true;
							break;
						}
					}
				}
				dtrTemp.Close();
				cmd.Dispose();
				cmd = null;
				return boolResult;
			}
			catch(SqlException e)
			{
				ErrorMsg = e.ToString();
				cmd.Dispose();
				return false;
			}
		}
	/// <summary>
	/// Returns the VatDate of the last row read for the TranID among rows where it is not NULL.
	/// With no such row it returns DateTime.MinValue, the same "no date" value used elsewhere. The
	/// connection is left open on success.
	/// </summary>
	public DateTime GetVATDate(int TranID)
	{
		DateTime dtVATDate=Convert.ToDateTime(null);
		Cursor.Current = Cursors.WaitCursor;
		string strSQL = "select VatDate from Journal where TranID=@TranID and TranType='Purchase Invoice' and VatDate is not null ";
		SqlCommand cmd = new SqlCommand(strSQL,this.Connection);
		cmd.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
		cmd.Parameters["@TranID"].Value = TranID;
		try
		{
            if (this.Connection.State == ConnectionState.Closed)
            {
                this.Connection.Open();
            }
			SqlDataReader dtrTemp=null;   
			dtrTemp = cmd.ExecuteReader();
			while(dtrTemp.Read())
			{
				dtVATDate = Convert.ToDateTime(dtrTemp["VATDate"].ToString());
			}
			dtrTemp.Close();
			cmd.Dispose();
			Cursor.Current = Cursors.Default;
			return dtVATDate;
		}
		catch(SqlException e)
		{
			Cursor.Current = Cursors.Default;
			strErrMsg = e.Message;
			// On a SQL error the connection is closed, the no-date value is returned, and the
			// message is kept in strErrMsg.
			this.Connection.Close();
			cmd.Dispose();
			return dtVATDate;
		}
	}
	}
}
