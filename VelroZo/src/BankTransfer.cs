/*
 * Records a transfer between two bank nominal accounts as a pair of JOURNAL rows that share one
 * TranID: a 'From' row crediting the source bank and a 'To' row debiting the destination bank,
 * with NominalAnalysis balances kept in step. Callers set Connection, UserID and the transfer
 * properties, then call InsertData, UpdateData or DeleteData. Each of these reopens the
 * connection, works inside its own SqlTransaction, and reports failure by returning false with the
 * exception text in ErrorMsg. FetchGridData lists the From rows for a grid, and FetchData loads
 * one row by ID back into the properties, filling the ID and TranID that UpdateData and DeleteData
 * key on. Balance changes are skipped for period 9999, which the listing shows as 'Future Period'.
 * SetLock and ReleaseLock guard a record through UserLock under the code 'BT'.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Data;
namespace VelroZo
{
public class BankTransfer
    {
        /// <summary>
        /// JOURNAL row ID. After InsertData it holds the identity of the From row, and UpdateData
        /// and FetchData locate the transfer through it.
        /// </summary>
        private Int32 intID;
        /// <summary>
        /// Transaction number shared by the From and To rows. DeleteData removes every Bank
        /// Transfer row carrying it.
        /// </summary>
        private Int32 intTranID;
        private DateTime dtTranDate;
        private Int32 intPeriodNo;
        private Int32 intCostCentreID;
        private String strPeriodDesc;
        private String strTranType;
        private String strRefNo;
        private Int32 intFromBankID;
        private String strFromBankCode;
        private String strFromBankDesc;
        private Int32 intToBankID;
        private String strToBankCode;
        private String strToBankDesc;
        /// <summary>
        /// Amount in the From bank's figures. It goes to Credit and Debit unless
        /// SameCurrencyFromAmount is non-zero.
        /// </summary>
        private Double dblAmount;
/// <summary>
/// Converted amount, written to ConvCredit on the From row and ConvDebit on the To row.
/// </summary>
private Double dblConvAmount;
 /// <summary>
 /// Written only to the To row's ConvGrossAmount1. The From row gets the same-currency amount
 /// instead.
 /// </summary>
 private Double dblConvGrossAmt1;
private String strNarration;
        private String strCCCode;
        private String strCCDescription;
        private Double dblConversionRate;
        /// <summary>
        /// Supplied by the caller through Connection and required before any data method runs. Each
        /// method opens it and closes it again.
        /// </summary>
        private SqlConnection sqlConn;
        /// <summary>
        /// Recreated by every data method, so no command state carries over from one call to the
        /// next.
        /// </summary>
        private SqlCommand sqlComm;
        /// <summary>
        /// Set by InsertData, UpdateData and DeleteData. The catch blocks roll it back only while
        /// it is still attached to a connection.
        /// </summary>
        private SqlTransaction sqlTran;
        private Int32 intUserID;
        /// <summary>
        /// Holds the full exception text, or a short message, after a method returns false.
        /// </summary>
        private String strErrMsg;
        /// <summary>
        /// Zero means 'not set'. InsertData and UpdateData then use Amount.
        /// </summary>
        private double dblSameCurrencyFromAmount;

        public BankTransfer()
        {
            Initialize();
        }
        private void Initialize()
        {
            intID = 0;
            intTranID = 0;
            // Convert.ToDateTime(null) yields DateTime.MinValue, which serves throughout as 'no
            // date' and is written to the database as NULL.
            dtTranDate = Convert.ToDateTime(null);
            intPeriodNo = 0;
            intCostCentreID = 0;
            strPeriodDesc = "";
            strTranType = "";
            strRefNo = "";
            intFromBankID = 0;
            strFromBankCode = "";
            strFromBankDesc = "";
            intToBankID = 0;
            strToBankCode = "";
            strToBankDesc = "";
            dblAmount = 0;
            dblConvAmount = 0;
            dblConvGrossAmt1 = 0;
            strNarration = "";
            sqlConn = null;
            intUserID = 0;
            strErrMsg = "";
            strCCCode = "";
            strCCDescription = "";
            dblConversionRate = 0;
            dblSameCurrencyFromAmount = 0;
        }

        // Functions.
public Boolean InsertData()
{
	string strSQL;
	Double dblSameCurrAmount = 0;
	SqlDataReader dr = null;
	// The wait cursor is reset to Default on both the success and the failure path.
	Cursor.Current = Cursors.WaitCursor;
	try
	{
		// An open connection is closed and reopened, so the insert always starts on a fresh
		// connection with no reader or transaction left over from an earlier call.
		if (sqlConn.State == ConnectionState.Open)
		{
			sqlConn.Close();
		}
		sqlConn.Open();
		sqlTran = sqlConn.BeginTransaction();
		sqlComm = new SqlCommand();
		sqlComm.Connection = sqlConn;
		sqlComm.Transaction = sqlTran;
// A non-zero SameCurrencyFromAmount replaces Amount in the journal Credit and Debit and in the
// From row's ConvGrossAmount1. Zero means use Amount. The balance calls further down pass the
// same amount.
if( SameCurrencyFromAmount != 0)
dblSameCurrAmount = SameCurrencyFromAmount;
else
	dblSameCurrAmount = dblAmount;
		// Runs through the command that is already enlisted in the transaction, so a rollback also
		// covers whatever GetMaxID does under the key LastBankTransferTranNo.
		intTranID = Functions.GetMaxID(sqlComm,"LastBankTransferTranNo");
		// Clears any parameters that GetMaxID may have left on the shared command before the
		// insert parameters are added.
		sqlComm.Parameters.Clear();
		strSQL = "INSERT INTO JOURNAL(TranID, TranDate, PeriodNo, CostCentreID, TranType, TranSubType, RefNo, ";
		strSQL += "NominalID, AnalysisID, Credit, Debit,ConvCredit, ConvDebit,ConvGrossAmount1, ConversionRate,Narration, YearFlag, CreatedBy, CreatedOn) ";
		strSQL += "Values (@TranID, @TranDate, @PeriodNo, @CostCentreID, @TranType, @TranSubType, @RefNo, ";
		strSQL += "@NominalID, @AnalysisID, @Credit, @Debit,@ConvCredit, @ConvDebit,@ConvGrossAmount1,@ConversionRate, @Narration, @YearFlag, @CreatedBy, @CreatedOn) ";
		// Returns the identity of the row just inserted in the same batch. Only the first
		// execution reads it.
		strSQL += "SELECT @@IDENTITY AS ID";
		sqlComm.CommandText = strSQL;
		sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
		sqlComm.Parameters.Add(new SqlParameter("@TranDate", SqlDbType.DateTime));
		sqlComm.Parameters.Add(new SqlParameter("@PeriodNo", SqlDbType.Int));
		sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
		sqlComm.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
		sqlComm.Parameters.Add(new SqlParameter("@TranSubType", SqlDbType.VarChar));
		sqlComm.Parameters.Add(new SqlParameter("@RefNo", SqlDbType.VarChar));
		sqlComm.Parameters.Add(new SqlParameter("@NominalID", SqlDbType.Int));
		sqlComm.Parameters.Add(new SqlParameter("@AnalysisID", SqlDbType.Int));
		sqlComm.Parameters.Add(new SqlParameter("@Credit", SqlDbType.Float));
		sqlComm.Parameters.Add(new SqlParameter("@Debit", SqlDbType.Float));
			sqlComm.Parameters.Add(new SqlParameter("@ConvCredit", SqlDbType.Float));
		sqlComm.Parameters.Add(new SqlParameter("@ConvDebit", SqlDbType.Float));
		sqlComm.Parameters.Add(new SqlParameter("@ConvGrossAmount1", SqlDbType.Float));
		sqlComm.Parameters.Add(new SqlParameter("@ConversionRate", SqlDbType.Float));
		sqlComm.Parameters.Add(new SqlParameter("@Narration", SqlDbType.VarChar));
		sqlComm.Parameters.Add(new SqlParameter("@YearFlag", SqlDbType.VarChar));
		sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
		sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
		sqlComm.Parameters["@TranID"].Value = intTranID;
		// An unset date (DateTime.MinValue) is stored as NULL rather than as the minimum date.
		if (dtTranDate == Convert.ToDateTime(null))
		{
			sqlComm.Parameters["@TranDate"].Value = DBNull.Value;
		}
		else
		{
			sqlComm.Parameters["@TranDate"].Value = dtTranDate;
		}
		sqlComm.Parameters["@PeriodNo"].Value = intPeriodNo;
		sqlComm.Parameters["@CostCentreID"].Value = intCostCentreID;
		sqlComm.Parameters["@TranType"].Value = "Bank Transfer";
		sqlComm.Parameters["@TranSubType"].Value = "From";
		sqlComm.Parameters["@RefNo"].Value = strRefNo;
		// On the From row, NominalID is the source bank and AnalysisID the destination. The To row
		// swaps them, so each row names its counterpart.
		sqlComm.Parameters["@NominalID"].Value = intFromBankID;
		sqlComm.Parameters["@AnalysisID"].Value = intToBankID;
		// Example: Amount 500 and SameCurrencyFromAmount 480 put 480 in this Credit, in the To
		// row's Debit and in both balance calls, while ConvCredit stays at ConvAmount.
		sqlComm.Parameters["@Credit"].Value = dblSameCurrAmount;
		sqlComm.Parameters["@Debit"].Value = 0;
		sqlComm.Parameters["@ConvCredit"].Value = dblConvAmount;
		sqlComm.Parameters["@ConvDebit"].Value = 0;
		// The From row stores the same-currency amount as its gross figure, whereas the To row
		// further down stores ConvGrossAmt1.
		sqlComm.Parameters["@ConvGrossAmount1"].Value = dblSameCurrAmount;
		sqlComm.Parameters["@ConversionRate"].Value = dblConversionRate;
		sqlComm.Parameters["@Narration"].Value = strNarration;
		// New rows are always flagged 'C'. FetchGridData's year filter and both period-description
		// rules read this flag.
		sqlComm.Parameters["@YearFlag"].Value = "C";
		sqlComm.Parameters["@CreatedBy"].Value = intUserID;
		// DateTime.Today carries no time part, so only the date of creation is kept.
		sqlComm.Parameters["@CreatedOn"].Value = System.DateTime.Today;
		dr = sqlComm.ExecuteReader();
		// Captures the From row's identity before the same parameters are reused for the To row.
		if (dr.Read()) intID = Convert.ToInt32(dr["ID"]);
		dr.Close();
		// The command text and parameter set are reused, and only the values change. The batch
		// still ends in SELECT @@IDENTITY, but ExecuteNonQuery discards that result, so intID
		// keeps the From row's ID.
		sqlComm.Parameters["@TranID"].Value = intTranID;
		if (dtTranDate == Convert.ToDateTime(null))
		{
			sqlComm.Parameters["@TranDate"].Value = DBNull.Value;
		}
		else
		{
			sqlComm.Parameters["@TranDate"].Value = dtTranDate;
		}
		sqlComm.Parameters["@PeriodNo"].Value = intPeriodNo;
		sqlComm.Parameters["@CostCentreID"].Value = intCostCentreID;
		sqlComm.Parameters["@TranType"].Value = "Bank Transfer";
		// The second row of the pair mirrors the first: destination bank as NominalID, amount on
		// the debit side.
		sqlComm.Parameters["@TranSubType"].Value = "To";
		sqlComm.Parameters["@RefNo"].Value = strRefNo;
		sqlComm.Parameters["@NominalID"].Value = intToBankID;
		sqlComm.Parameters["@AnalysisID"].Value = intFromBankID;
		sqlComm.Parameters["@Credit"].Value = 0;
		sqlComm.Parameters["@Debit"].Value = dblSameCurrAmount;
		sqlComm.Parameters["@ConvCredit"].Value = 0;
		sqlComm.Parameters["@ConvDebit"].Value = dblConvAmount;
		sqlComm.Parameters["@ConvGrossAmount1"].Value = dblConvGrossAmt1;
		sqlComm.Parameters["@ConversionRate"].Value = dblConversionRate;
		sqlComm.Parameters["@Narration"].Value = strNarration;
		sqlComm.Parameters["@YearFlag"].Value = "C";
		sqlComm.Parameters["@CreatedBy"].Value = intUserID;
		sqlComm.Parameters["@CreatedOn"].Value = System.DateTime.Today;
		sqlComm.ExecuteNonQuery();
		//Update the period balance only for the transactions in the current year periods
		if (intPeriodNo != 9999)
		Functions.UpdateNomAnalBalance(sqlComm, intFromBankID, dblSameCurrAmount, 0);
		// The From bank gets the amount in the third argument and the To bank in the fourth,
		// matching the Credit on the From row and the Debit on the To row. Example: a 200 transfer
		// passes (from, 200, 0) and then (to, 0, 200).
		if (intPeriodNo != 9999)
		Functions.UpdateNomAnalBalance(sqlComm, intToBankID, 0, dblSameCurrAmount);
		// Nothing is visible to other connections until this commit, so a failure in either insert
		// or either balance call leaves no partial transfer.
		sqlTran.Commit();
		sqlComm.Dispose();
		sqlConn.Close();
		Cursor.Current = Cursors.Default;
		return true;
	}
	catch (Exception e)
	{
		strErrMsg = e.ToString();
		// After a commit or rollback the transaction's Connection becomes null. This check avoids
		// a second rollback on a transaction that has already completed.
		if (sqlTran != null && sqlTran.Connection != null)
		sqlTran.Rollback();
		if (dr != null)
		dr.Close();
		if (sqlComm != null)
		sqlComm.Dispose();
		// sqlConn is closed here without a null check, so Connection must have been set before
		// InsertData is called.
		sqlConn.Close();
		Cursor.Current = Cursors.Default;
		return false;
	}
}


// Functions.
public Boolean UpdateData()
{
	// Rewrites both rows of an existing transfer in three stages: back out the old balances,
	// overwrite the From and To rows, then apply the new amount.
	Cursor.Current = Cursors.WaitCursor;
	try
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
		string strSQL;
		double dblSameCurrAmount = 0;
		
		// Picks the amount by the same rule as InsertData.
		if( SameCurrencyFromAmount != 0)
			dblSameCurrAmount = SameCurrencyFromAmount;
		else
			dblSameCurrAmount = dblAmount;

		// Subtracts each old Bank Transfer row's Credit and Debit from the account named in its
		// NominalID, for every row sharing the TranID of row @ID. The PeriodNo test reads the
		// stored row, so an old period of 9999 backs nothing out. Example: an old 100 transfer
		// changed to 150 first removes 100 from both banks, then the calls at the end add 150.
		strSQL = "UPDATE NominalAnalysis SET NominalAnalysis.Credit = NA.Credit - J.Credit, ";
		strSQL += "NominalAnalysis.Debit = NA.Debit - J.Debit   ";
		strSQL += "FROM NominalAnalysis NA, JOURNAL J WHERE J.NominalID = NA.ID ";
		strSQL += "AND J.ID IN (SELECT ID FROM JOURNAL WHERE TranID IN ";
		strSQL += "(SELECT TranID FROM JOURNAL WHERE ID = @ID AND PeriodNo <> 9999) ";
		strSQL += "AND TranType = 'Bank Transfer') ";
		sqlComm.CommandText = strSQL;
		sqlComm.Parameters.Clear();
		sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
		sqlComm.Parameters["@ID"].Value = intID;
		sqlComm.ExecuteNonQuery();
		sqlComm.Parameters.Clear();
		// Rows are found through the TranID of row @ID, so intID may name either row of the pair.
		// TranSubType limits this statement to the From row.
		strSQL = "UPDATE JOURNAL SET TranDate = @TranDate, PeriodNo = @PeriodNo, CostCentreID = @CostCentreID, RefNo = @RefNo,";
		strSQL += "NominalID = @NominalID, AnalysisID = @AnalysisID, Credit = @Credit, ";
		strSQL += "Debit = @Debit,ConvCredit = @ConvCredit,ConvDebit = @ConvDebit,ConvGrossAmount1=@ConvGrossAmount1,ConversionRate=@ConversionRate, Narration = @Narration, LastChangedBy = @LastChangedBy, ";
		strSQL += "LastChangedOn = @LastChangedOn ";
		strSQL += "WHERE ID IN (SELECT ID FROM JOURNAL WHERE TranID IN ";
		strSQL += "(SELECT TranID FROM JOURNAL WHERE ID = @ID) ";
		strSQL += "AND TranType = 'Bank Transfer' AND TranSubType = 'From') ";
		sqlComm.CommandText = strSQL;
		sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
		sqlComm.Parameters["@ID"].Value = intID;
		sqlComm.Parameters.Add(new SqlParameter("@TranDate", SqlDbType.DateTime));
		if (dtTranDate == Convert.ToDateTime(null))
		{
			sqlComm.Parameters["@TranDate"].Value = DBNull.Value;
		}
		else
		{
			sqlComm.Parameters["@TranDate"].Value = dtTranDate;
		}
		sqlComm.Parameters.Add(new SqlParameter("@PeriodNo", SqlDbType.Int));
		sqlComm.Parameters["@PeriodNo"].Value = intPeriodNo;
		sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
		sqlComm.Parameters["@CostCentreID"].Value = intCostCentreID;
		sqlComm.Parameters.Add(new SqlParameter("@RefNo", SqlDbType.VarChar));
		sqlComm.Parameters["@RefNo"].Value = strRefNo;
		sqlComm.Parameters.Add(new SqlParameter("@NominalID", SqlDbType.Int));
		sqlComm.Parameters["@NominalID"].Value = intFromBankID;
		sqlComm.Parameters.Add(new SqlParameter("@AnalysisID", SqlDbType.Int));
		sqlComm.Parameters["@AnalysisID"].Value = intToBankID;
		sqlComm.Parameters.Add(new SqlParameter("@Credit", SqlDbType.Float));
		sqlComm.Parameters["@Credit"].Value = dblSameCurrAmount;
		sqlComm.Parameters.Add(new SqlParameter("@Debit", SqlDbType.Float));
		sqlComm.Parameters["@Debit"].Value = 0;

		sqlComm.Parameters.Add(new SqlParameter("@ConvCredit", SqlDbType.Float));
		sqlComm.Parameters["@ConvCredit"].Value = dblConvAmount;
		sqlComm.Parameters.Add(new SqlParameter("@ConvDebit", SqlDbType.Float));
		sqlComm.Parameters["@ConvDebit"].Value = 0;
		sqlComm.Parameters.Add(new SqlParameter("@ConvGrossAmount1", SqlDbType.Float));
		sqlComm.Parameters["@ConvGrossAmount1"].Value = dblSameCurrAmount;
		sqlComm.Parameters.Add(new SqlParameter("@ConversionRate", SqlDbType.Float));
		sqlComm.Parameters["@ConversionRate"].Value = dblConversionRate;
 
		sqlComm.Parameters.Add(new SqlParameter("@Narration", SqlDbType.VarChar));
		sqlComm.Parameters["@Narration"].Value = strNarration;
		sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
		sqlComm.Parameters["@LastChangedBy"].Value = intUserID;
		sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));
		sqlComm.Parameters["@LastChangedOn"].Value = System.DateTime.Today;
		sqlComm.ExecuteNonQuery();
		sqlComm.Parameters.Clear();
		// The same update for the To row, with NominalID and AnalysisID swapped and the amount
		// moved to the debit side.
		strSQL = "UPDATE JOURNAL SET TranDate = @TranDate, PeriodNo = @PeriodNo, CostCentreID = @CostCentreID, RefNo = @RefNo,";
		strSQL += "NominalID = @NominalID, AnalysisID = @AnalysisID, Credit = @Credit, ";
		strSQL += "Debit = @Debit,ConvCredit = @ConvCredit,ConvDebit = @ConvDebit,ConvGrossAmount1=@ConvGrossAmount1,ConversionRate=@ConversionRate, Narration = @Narration, LastChangedBy = @LastChangedBy, ";
		strSQL += "LastChangedOn = @LastChangedOn ";
		strSQL += "WHERE ID IN (SELECT ID FROM JOURNAL WHERE TranID IN ";
		strSQL += "(SELECT TranID FROM JOURNAL WHERE ID = @ID) ";
		strSQL += "AND TranType = 'Bank Transfer' AND TranSubType = 'To') ";
		sqlComm.CommandText = strSQL;
		sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
		sqlComm.Parameters["@ID"].Value = intID;
		sqlComm.Parameters.Add(new SqlParameter("@TranDate", SqlDbType.DateTime));
		if (dtTranDate == Convert.ToDateTime(null))
		{
			sqlComm.Parameters["@TranDate"].Value = DBNull.Value;
		}
		else
		{
			sqlComm.Parameters["@TranDate"].Value = dtTranDate;
		}
		sqlComm.Parameters.Add(new SqlParameter("@PeriodNo", SqlDbType.Int));
		sqlComm.Parameters["@PeriodNo"].Value = intPeriodNo;
		sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
		sqlComm.Parameters["@CostCentreID"].Value = intCostCentreID;
		sqlComm.Parameters.Add(new SqlParameter("@RefNo", SqlDbType.VarChar));
		sqlComm.Parameters["@RefNo"].Value = strRefNo;
		sqlComm.Parameters.Add(new SqlParameter("@NominalID", SqlDbType.Int));
		sqlComm.Parameters["@NominalID"].Value = intToBankID;
		sqlComm.Parameters.Add(new SqlParameter("@AnalysisID", SqlDbType.Int));
		sqlComm.Parameters["@AnalysisID"].Value = intFromBankID;
		sqlComm.Parameters.Add(new SqlParameter("@Credit", SqlDbType.Float));
		sqlComm.Parameters["@Credit"].Value = 0;
		sqlComm.Parameters.Add(new SqlParameter("@Debit", SqlDbType.Float));
		sqlComm.Parameters["@Debit"].Value = dblSameCurrAmount;

		sqlComm.Parameters.Add(new SqlParameter("@ConvCredit", SqlDbType.Float));
		sqlComm.Parameters["@ConvCredit"].Value = 0;
		sqlComm.Parameters.Add(new SqlParameter("@ConvDebit", SqlDbType.Float));
		sqlComm.Parameters["@ConvDebit"].Value = dblConvAmount;
		sqlComm.Parameters.Add(new SqlParameter("@ConvGrossAmount1", SqlDbType.Float));
		// The To row takes ConvGrossAmt1, matching what InsertData writes.
		sqlComm.Parameters["@ConvGrossAmount1"].Value = dblConvGrossAmt1;
		sqlComm.Parameters.Add(new SqlParameter("@ConversionRate", SqlDbType.Float));
		sqlComm.Parameters["@ConversionRate"].Value = dblConversionRate;

		sqlComm.Parameters.Add(new SqlParameter("@Narration", SqlDbType.VarChar));
		sqlComm.Parameters["@Narration"].Value = strNarration;
		sqlComm.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
		sqlComm.Parameters["@LastChangedBy"].Value = intUserID;
		sqlComm.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));
		sqlComm.Parameters["@LastChangedOn"].Value = System.DateTime.Today;
		sqlComm.ExecuteNonQuery();
		//Update the period balance only for the transactions in the current year periods
		if (intPeriodNo != 9999)
		Functions.UpdateNomAnalBalance(sqlComm, intFromBankID, dblSameCurrAmount, 0);
		if (intPeriodNo != 9999)
		Functions.UpdateNomAnalBalance(sqlComm, intToBankID, 0, dblSameCurrAmount);
		sqlTran.Commit();
		sqlComm.Dispose();
		sqlConn.Close();
		Cursor.Current = Cursors.Default;
		return true;
	}
	catch (Exception e)
	{
		strErrMsg = e.ToString();
		// Rolls back the reversal and both row updates together, so the balances and rows stay at
		// their old values.
		if (sqlTran != null && sqlTran.Connection != null)
		sqlTran.Rollback();
		if (sqlComm != null)
		sqlComm.Dispose();
		sqlConn.Close();
		Cursor.Current = Cursors.Default;
		return false;
	}
}

/// <summary>
/// Builds a grid table with one row per transfer, using only From rows so each transfer appears
/// once. TransactionYear selects current-year rows (YearFlag not 'L') or previous-year rows
/// (YearFlag 'L'). Any other text applies no year filter.
/// </summary>
public DataTable FetchGridData(String TransactionYear)
{
// Read before the listing query. GetPracticeCurrency returns 0 on any failure, which turns the
// conversion test below off.
int intCompanyCurrency = GetPracticeCurrency();
int intAccCurrency = 0;
double dblAmt = 0;
	string strSQL;
	SqlDataReader dr = null;
	DataTable dtTransaction = null;
	Cursor.Current = Cursors.WaitCursor;
	strSQL = "SELECT J.ID, J.TranID, J.TranDate, J.PeriodNo, PD.PeriodDesc, J.CostCentreID, CC.Code as CCCode, ";
	strSQL += "J.RefNo, J.NominalID, NC.Code FromBankCode, NC.Description FromBankDesc, ";
	strSQL += "J.AnalysisID, ND.Code ToBankCode, ND.Description ToBankDesc, J.Credit,J.ConvCredit, ";
	strSQL += "J.Narration, SC.Name CreaterName, J.YearFlag,NC.CurrencyID as FromCurrencyID,ND.CurrencyID as ToCurrencyID ";
	strSQL += "FROM JOURNAL J ";
	strSQL += "LEFT OUTER JOIN NominalAnalysis NC ON J.NominalID  = NC.ID ";
	strSQL += "LEFT OUTER JOIN NominalAnalysis ND ON J.AnalysisID = ND.ID ";
	strSQL += "LEFT OUTER JOIN PeriodsDate PD ON J.PeriodNo = PD.PeriodNo ";
	strSQL += "LEFT OUTER JOIN CostCentre CC ON J.CostCentreID = CC.ID ";
	strSQL += "LEFT OUTER JOIN Staff SC ON J.CreatedBy = SC.ID ";
	strSQL += "WHERE J.TranType = 'Bank Transfer' AND J.TranSubType = 'From' ";
	if (TransactionYear == "Current Year Transactions")
		strSQL += "AND J.YEARFLAG <> 'L' ";
	else if (TransactionYear == "Previous Year Transactions")
		strSQL += "AND J.YEARFLAG = 'L' ";
	try
	{
		// Only SqlException is caught here. Other exceptions propagate to the caller.
		sqlComm = new SqlCommand();
		dtTransaction = new DataTable();
		sqlComm.Connection = this.Connection;
		sqlComm.CommandText = strSQL;
		if (sqlConn.State == ConnectionState.Closed)
		{
			sqlConn.Open();
		}
		dr = sqlComm.ExecuteReader();
		// Column order must match the object array passed to Rows.Add below.
		dtTransaction.Columns.Add("ID", Type.GetType("System.Int32"));
		dtTransaction.Columns.Add("TranID", Type.GetType("System.Int32"));
		dtTransaction.Columns.Add("TranDate", Type.GetType("System.DateTime"));
		dtTransaction.Columns.Add("RefNo", Type.GetType("System.String"));
		dtTransaction.Columns.Add("FromBankCodeDesc", Type.GetType("System.String"));
		dtTransaction.Columns.Add("ToBankCodeDesc", Type.GetType("System.String"));
		dtTransaction.Columns.Add("Amount", Type.GetType("System.Double"));
		dtTransaction.Columns.Add("PeriodNo", Type.GetType("System.Int32"));
		dtTransaction.Columns.Add("PeriodDesc", Type.GetType("System.String"));
		dtTransaction.Columns.Add("CreatedBy", Type.GetType("System.String"));
		dtTransaction.Columns.Add("CostCentreID", Type.GetType("System.Int32"));
		dtTransaction.Columns.Add("CCCode", Type.GetType("System.String"));
		dtTransaction.Columns.Add("YearFlag", Type.GetType("System.String"));
		while (dr.Read())
		{
			// The period description is written into the strPeriodDesc field, so after the call
			// PeriodDesc holds the last listed row's text.
			if (Convert.ToString(dr["YearFlag"]) == "C")
			{
				if (Convert.ToInt32(dr["PeriodNo"]) == 9999)
					strPeriodDesc = "Future Period";
				else
					strPeriodDesc = Convert.ToString(dr["PeriodDesc"]);
			}
			else
			{
				strPeriodDesc = "Previous Year";
			}
try
{
// A failed conversion is ignored and leaves intAccCurrency unchanged. It starts at 0 before the
// first row.
intAccCurrency = Convert.ToInt32(dr["ToCurrencyID"]);
}
catch
{
}

// Shows ConvCredit when the destination bank's currency is known and differs from the company
// currency, otherwise Credit. Example: company currency 1 and To currency 2 shows ConvCredit; To
// currency 1, or either value 0, shows Credit.
if(intAccCurrency != intCompanyCurrency && intCompanyCurrency > 0 && intAccCurrency > 0)
{
	dblAmt = Convert.ToDouble(dr["ConvCredit"]);
}
else
{
	dblAmt = Convert.ToDouble(dr["Credit"]);
}

			// Bank columns join code and description with four spaces, and a NULL TranDate stays
			// DBNull in the grid.
			dtTransaction.Rows.Add(new object[]{Convert.ToInt32(dr["ID"]),
                            Convert.ToInt32(dr["TranID"]), dr["TranDate"] == DBNull.Value ? DBNull.Value : Convert.ToDateTime(dr["TranDate"]), 
                            Convert.ToString(dr["RefNo"]), Convert.ToString(dr["FromBankCode"]) + 
                            "    " + Convert.ToString(dr["FromBankDesc"]), Convert.ToString(dr["ToBankCode"]) +
                            "    " + Convert.ToString(dr["ToBankDesc"]), dblAmt, Convert.ToInt32(dr["PeriodNo"]), 
                            strPeriodDesc, Convert.ToString(dr["CreaterName"]), Convert.ToInt32(dr["CostCentreID"]), 
                            Convert.ToString(dr["CCCode"]), Convert.ToString(dr["YearFlag"])});
		}
		dr.Close();
		sqlComm.Dispose();
		sqlConn.Close();
		Cursor.Current = Cursors.Default;
		return (dtTransaction);
	}
	catch (SqlException e)
	{
		ErrorMsg = e.ToString();
		if (dr != null)
		dr.Close();
		sqlComm.Dispose();
		sqlConn.Close();
		Cursor.Current = Cursors.Default;
		return null;
	}
}


/// <summary>
/// Loads the JOURNAL row whose ID is intID into the properties. It returns false with 'No Record
/// Found' when there is no such row.
/// </summary>
public Boolean FetchData()
{
	string strSQL;
	SqlDataReader dr = null;
	Cursor.Current = Cursors.WaitCursor;
	try
	{
		sqlComm = new SqlCommand();
		sqlComm.Connection = this.Connection;
			strSQL = "SELECT J.ID, J.TranID, J.TranDate, J.PeriodNo, PD.PeriodDesc, ";
		strSQL += "J.CostCentreID, CC.Code as CCCode, CC.Description as CCDescription,";
		strSQL += "J.RefNo, J.NominalID, NC.Description FromBankDesc, ";
		strSQL += "NC.Code FromBankCode, J.AnalysisID, ND.Description ToBankDesc, ";
		strSQL += "ND.Code ToBankCode, J.Credit, J.Narration, J.YearFlag,J.ConversionRate,J.ConvCredit ";
		strSQL += "FROM JOURNAL J ";
		strSQL += "LEFT OUTER JOIN NominalAnalysis NC ON J.NominalID  = NC.ID ";
		strSQL += "LEFT OUTER JOIN NominalAnalysis ND ON J.AnalysisID = ND.ID ";
		strSQL += "LEFT OUTER JOIN PeriodsDate PD ON J.PeriodNo = PD.PeriodNo ";
		strSQL += "LEFT OUTER JOIN CostCentre CC ON J.CostCentreID = CC.ID ";
		strSQL += "WHERE J.ID = @ID ";
		sqlComm.CommandText = strSQL;
		sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
		sqlComm.Parameters["@ID"].Value = intID;
		// Opens only if closed, unlike the write methods, and closes on every exit path.
		if (this.Connection.State == ConnectionState.Closed)
		{
			this.Connection.Open();
		}
		dr = sqlComm.ExecuteReader();
		if (dr.Read())
		{
			intID = Convert.ToInt32(dr["ID"]);
			intTranID = Convert.ToInt32(dr["TranID"]);
			// A NULL date becomes DateTime.MinValue, the same 'no date' marker that InsertData
			// turns back into NULL.
			dtTranDate = dr["TranDate"] == DBNull.Value ? Convert.ToDateTime(null) : Convert.ToDateTime(dr["TranDate"]);
			intPeriodNo = Convert.ToInt32(dr["PeriodNo"]);
			if (Convert.ToString(dr["YearFlag"]) == "C")
			{
				if (intPeriodNo == 9999)
					strPeriodDesc = "Future Period";
				else
					strPeriodDesc = Convert.ToString(dr["PeriodDesc"]);
			}
			else
			{
				strPeriodDesc = "Previous Year";
			}
			strRefNo = Convert.ToString(dr["RefNo"]);
			// NominalID is read as the source bank and AnalysisID as the destination. This matches
			// the From row that InsertData creates and FetchGridData lists.
			intFromBankID = Convert.ToInt32(dr["NominalID"]);
			strFromBankCode = Convert.ToString(dr["FromBankCode"]);
			strFromBankDesc = Convert.ToString(dr["FromBankDesc"]);
			intToBankID = Convert.ToInt32(dr["AnalysisID"]);
			strToBankCode = Convert.ToString(dr["ToBankCode"]);
			strToBankDesc = Convert.ToString(dr["ToBankDesc"]);
			// Credit is read as Amount. SameCurrencyFromAmount is not reloaded, so it keeps
			// whatever value it already had.
			dblAmount = Convert.ToDouble(dr["Credit"]);
			try
			{
// Conversion errors, such as a NULL ConvCredit, are swallowed and leave the field at its previous
// value.
dblConvAmount = Convert.ToDouble(dr["ConvCredit"]);
}catch{}
			strNarration = Convert.ToString(dr["Narration"]);
			intCostCentreID = Convert.ToInt32(dr["CostCentreID"]);
			strCCCode = Convert.ToString(dr["CCCode"]);
			strCCDescription = Convert.ToString(dr["CCDescription"]);
			try{
			// Same handling as ConvCredit: a NULL ConversionRate leaves the field unchanged.
			dblConversionRate = Convert.ToDouble(dr["ConversionRate"]);
			}catch{}
			dr.Close();
			sqlComm.Dispose();
			sqlConn.Close();
			Cursor.Current = Cursors.Default;
			return true;
		}
		dr.Close();
		sqlComm.Dispose();
		sqlConn.Close();
		ErrorMsg = "No Record Found";
		Cursor.Current = Cursors.Default;
		return false;
	}
	catch (SqlException e)
	{
		ErrorMsg = e.ToString();
		sqlComm.Dispose();
		sqlConn.Close();
		Cursor.Current = Cursors.Default;
		return false;
	}
}



// Functions.
	public Boolean DeleteData()
	{
		// Keyed on intTranID rather than intID, so TranID must be set, for example by FetchData,
		// before calling.
		Cursor.Current = Cursors.WaitCursor;
		try
		{
			sqlComm = new SqlCommand();
			//  Open the connection and assign the sqlcommand to the connection.
			if (sqlConn.State == ConnectionState.Open)
			{
				sqlConn.Close();
			}
			sqlConn.Open();
			sqlTran = sqlConn.BeginTransaction();
			sqlComm.Connection = sqlConn;
			sqlComm.Transaction = sqlTran;
			// Deletion code ...
			string strSQL;
			// Backs out the balance effect of every Bank Transfer row with this TranID outside
			// period 9999. This has to run before the DELETE because it joins to those rows.
			strSQL = "UPDATE NominalAnalysis SET NominalAnalysis.Credit = NA.Credit - J.Credit, ";
			strSQL += "NominalAnalysis.Debit = NA.Debit - J.Debit   ";
			strSQL += "FROM NominalAnalysis NA, JOURNAL J ";
			strSQL += "WHERE J.NominalID = NA.ID AND J.TranID = @TranID ";
			strSQL += "AND J.TranType = 'Bank Transfer' AND J.PeriodNo <> 9999 ";
			sqlComm.CommandText = strSQL;
			sqlComm.Parameters.Clear();
			sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
			sqlComm.Parameters["@TranID"].Value = intTranID;
			sqlComm.ExecuteNonQuery();
			sqlComm.Parameters.Clear();
			// Removes the From and To rows together inside the same transaction as the balance
			// reversal.
			strSQL = "DELETE FROM JOURNAL WHERE TranID = @TranID AND ";
			strSQL += "TranType = 'Bank Transfer' ";
			sqlComm.CommandText = strSQL;
			sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
			sqlComm.Parameters["@TranID"].Value = intTranID;
			sqlComm.ExecuteNonQuery();
			sqlTran.Commit();
			sqlComm.Dispose();
			//  Close the connection.
			sqlConn.Close();
			Cursor.Current = Cursors.Default;
			return true;
		}
		catch (SqlException e)
		{
			ErrorMsg = e.ToString();
			if (sqlTran != null && sqlTran.Connection != null)
			sqlTran.Rollback();
			sqlComm.Dispose();
			sqlConn.Close();
			Cursor.Current = Cursors.Default;
			return false;
		}
	}


    /// <summary>
    /// Returns the first CurrencyID in Settings, or 0 if there is no row, the value does not
    /// convert, or the query fails.
    /// </summary>
    private int GetPracticeCurrency()
{
int intPracticeCurrency = 0;
String strSql = "";
   strSql = "SELECT CurrencyID "+
               " FROM Settings ";
     // Opens the connection if needed but leaves it open. FetchGridData, the caller, closes it
     // after its own query.
     if (Connection.State == ConnectionState.Closed)
	    {
		    Connection.Open();
	    }
	// This local command shadows the sqlComm field, so FetchGridData's command is unaffected.
	SqlCommand sqlComm = new SqlCommand(strSql, Connection);
		try
		{
			SqlDataReader dr = null;
			dr = sqlComm.ExecuteReader();
			while (dr.Read())
			{
				try
				{
					intPracticeCurrency = Convert.ToInt32(dr["CurrencyID"].ToString());
				}
				catch
				{
				}
				// Only the first Settings row is read.
				break;
			}
			dr.Close();
			sqlComm.Dispose();
			return intPracticeCurrency;
		}
		catch (SqlException e)
		{
			Cursor.Current = Cursors.Default;
			ErrorMsg = e.ToString();
			sqlComm.Dispose();
			return 0;
		}
}


/// <summary>
/// Registers a user lock on this transfer under code 'BT' keyed by ID. Connection, UserID and ID
/// must be set first.
/// </summary>
public Boolean SetLock()
{
	try
	{
	bool blnReturn;
	UserLock oLock = new UserLock();
	oLock.Connection = sqlConn;
	oLock.UserID = UserID;
	oLock.LockCode = "BT";
	oLock.LockUNO = ID;
	blnReturn = oLock.Insertlock();
		if (blnReturn == false)
	{
		// On failure the lock's own message is prefixed to the text, building the 'already
		// working' notice shown to the user.
		ErrorMsg = oLock.ErrorMsg+"\nis already working on Bank Transfer";
	}
	return blnReturn;
}
	catch (Exception e)
	{
		ErrorMsg = e.ToString();
		return false;
	}
}

// Function.
public Boolean ReleaseLock()
{
	try
	{
		UserLock oLock = new UserLock();
		oLock.Connection = sqlConn;
		oLock.UserID = UserID;
		oLock.LockCode = "BT";
		oLock.LockUNO = ID;
		return oLock.Releaselock();
	}
	catch (Exception e)
	{
		ErrorMsg = e.ToString();
		return false;
	}
}

// Properties.
        public Int32 ID
{
	get{return intID;}
	set{intID = value;}
}

public Int32 TranID
{
	get{return intTranID;}
	set{intTranID = value;}
}

/// <summary>
/// DateTime.MinValue means 'no date' and is written to the database as NULL.
/// </summary>
public DateTime TranDate
{
	get{return dtTranDate;}
	set{dtTranDate = value;}
}

/// <summary>
/// Period 9999 rows are listed as 'Future Period' and are left out of every balance update.
/// </summary>
public Int32 PeriodNo
{
	get{return intPeriodNo;}
	set{intPeriodNo = value;}
}

/// <summary>
/// Filled by FetchData and FetchGridData from the period description, 'Future Period' or 'Previous
/// Year'. The write methods do not use it.
/// </summary>
public String PeriodDesc
{
	get{return strPeriodDesc;}
	set{strPeriodDesc = value;}
}

public Int32 CostCentreID
{
	get{return intCostCentreID;}
	set{intCostCentreID = value;}
}

/// <summary>
/// Read-only, and filled only by FetchData from the cost centre join.
/// </summary>
public String CCCode
{
	get{return strCCCode;}
    }

public String CCDescription
{
	get{return strCCDescription;}
}
        
/// <summary>
/// Not used by the SQL, which writes and matches the literal 'Bank Transfer'.
/// </summary>
public String TranType
{
	get{return strTranType;}
	set{strTranType = value;}
}

// Property.
public String RefNo
{
	get{return strRefNo;}
	set{strRefNo = value;}
}

// Property.
public Int32 FromBankAccountID
{
	get{return intFromBankID;}
	set{intFromBankID = value;}
}

// Property.
public String FromBankAccountCode
{
	get{return strFromBankCode;}
	set{strFromBankCode = value;}
}

// Property.
public String FromBankAccountDesc
{
	get{return strFromBankDesc;}
	set{strFromBankDesc = value;}
}

// Property.
public Int32 ToBankAccountID
{
	get{return intToBankID;}
	set{intToBankID = value;}
}

// Property.
public String ToBankAccountCode
{
	get{return strToBankCode;}
	set{strToBankCode = value;}
}

// Property.
public String ToBankAccountDesc
{
	get{return strToBankDesc;}
	set{strToBankDesc = value;}
}

public Double Amount
{
	get{return dblAmount;}
	set{dblAmount = value;}
}

public Double ConvAmount
        {
    get { return dblConvAmount; }
    set { dblConvAmount = value; }
}

/// <summary>
/// Used only for the To row's ConvGrossAmount1.
/// </summary>
public Double ConvGrossAmt1
{
    get { return dblConvGrossAmt1; }
    set { dblConvGrossAmt1 = value; }
}

public Double ConversionRate
{
    get { return dblConversionRate; }
    set { dblConversionRate = value; }
}

public String Narration
{
	get{return strNarration;}
	set{strNarration = value;}
}

// Property.
public Int32 UserID
{
	get{return intUserID;}
	set{intUserID = value;}
}

// Property.
public SqlConnection Connection
{
	get{return sqlConn;}
	set{sqlConn = value;}
}

// Property.
public String ErrorMsg
{
	get{return strErrMsg;}
	set{strErrMsg = value;}
}

/// <summary>
/// When non-zero, replaces Amount for journal Credit and Debit and for the balance updates.
/// </summary>
public double SameCurrencyFromAmount
{
	get{return dblSameCurrencyFromAmount;}
	set{dblSameCurrencyFromAmount = value;}
}

    }
}
