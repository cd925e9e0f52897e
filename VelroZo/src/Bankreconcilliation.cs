/*
 * Builds the data for a bank reconciliation screen from the Journal table of one nominal account
 * up to a cut-off date, and writes the reconciled flags back. FetchGridData first caches per-line
 * receipt data through FillSingleReceipt and adds the account balance into NominalAccBalance. It
 * then runs one large UNION query and turns each result row into a grid row, using the shared
 * fields named with a p as a per-row buffer that GetSingleReceipt can overwrite. UpdateData marks
 * the journal lines behind one grid row, choosing its WHERE clause from the row's TranType, and
 * GetNominalBalance sums the account separately. Connection must be assigned before any database
 * method runs, and SetLock/ReleaseLock guard the work under lock code "BT".
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace VelroZo
{
	/// <summary>
	/// Holds state between calls: the balance fields, the row buffer fields and the two cached
	/// DataSets live on the instance, and FetchGridData relies on its helpers writing into those
	/// same fields while it builds each row.
	/// </summary>
	public class BankReconcilliation
	{
		/// <summary>
		/// Running nominal balance. FetchGridData adds to it rather than replacing it, so it must
		/// be reset through NominalAccBalance before a new fetch, or the sums of two fetches add
		/// up.
		/// </summary>
		private double dblAccountBal = 0;
		/// <summary>
		/// These three are read and written only through their properties; no method in this class
		/// computes them.
		/// </summary>
		private double dblOutPayment = 0;
		private double dblOutReceipt = 0 ;
		private double dblReconciledBal = 0 ;

		/// <summary>
		/// Row buffer. FetchGridData clears these for each result row, fills them from the reader
		/// or through GetSingleReceipt, and then copies them into one DataTable row, so they are
		/// meaningful only inside that loop.
		/// </summary>
		private int intpID = 0;
		private int intpTranID = 0;
		/// <summary>
		/// Convert.ToDateTime(null) yields DateTime.MinValue, which this class uses throughout as
		/// its "no date" marker; UpdateData turns that marker into SQL NULL.
		/// </summary>
		private DateTime dtpTranDate = Convert.ToDateTime(null);
		private string strpTranType = "";
		private string strpTranSubType = "";
		private string strpDocNo = "";
		private string strpRefNo = "";
		private double dblpTempCr = 0;
		private double dblpTempDr = 0;
		private string strpNarration = "";
		private bool boolpReconciled = false;
		private DateTime dtpReconcileDate = Convert.ToDateTime(null);

		/// <summary>
		/// Currency scratch values. dblTempCuCr and dblTempCuDr hold the alternate-side amounts
		/// read for a row, and dblCurrency first holds the chosen alternate amount and then, after
		/// the swap at the end of each row, the value written to the grid's Currency column.
		/// </summary>
		private double dblTempCuCr = 0;
		private double  dblTempCuDr = 0;
		private double dblCurrency = 0;

		/// <summary>
		/// Shared connection supplied through Connection. The helpers that query while a data
		/// reader is open on it build their own SqlConnection from its connection string, because a
		/// connection cannot run a second command while its reader is open (without MARS).
		/// </summary>
		private SqlConnection sqlConn;
		private SqlCommand sqlComm;
		private int intUserID;
		/// <summary>
		/// Receives the text of the last caught SqlException or lock failure; a later successful
		/// call does not clear it.
		/// </summary>
		private string strErrMsg;

		/// <summary>
		/// Per-line receipt caches filled by FillSingleReceipt at the start of FetchGridData: the
		/// first holds "Master Control" receipt lines, the Reverse one holds "Analysis" lines.
		/// GetSingleReceipt(string,string) filters them by DocNo, so they must be filled before it
		/// runs.
		/// </summary>
		private DataSet dsSingleReceipt=null;
		private DataSet dsSingleReceiptReverse=null;


		/// <summary>
		/// Leaves Connection null, so it has to be set before any database method is called.
		/// </summary>
		public BankReconcilliation()
		{
			Initialize();
		}

		private void Initialize()
		{
			this.sqlConn = null;
			this.sqlComm = null;
			this.intUserID = 0;
			this.strErrMsg = "";
		}

		/// <summary>
		/// Sets Reconciled, BankRecID and ReconcileDate on the Journal lines behind one grid row.
		/// TranType and TranSubType decide which key identifies those lines, so callers pass the
		/// values from the row that FetchGridData built. Returns true once the UPDATE has run and
		/// false on any exception; the exception text is not copied into ErrorMsg. The affected row
		/// count is not checked, so an update that matches no line still returns true.
		/// </summary>
		public bool UpdateData(string TranType, string TranSubType, int ID,int TranID, string DocNo, string Reconciled, 
			DateTime ReconciledDate,int intBankRecID)
		{
			Cursor.Current = Cursors.WaitCursor;
			try
			{

				// Closing an open connection first means every call starts from a freshly opened
				// connection, whatever state an earlier call left it in.
				if(sqlConn.State==ConnectionState.Open)
				{
					sqlConn.Close();
				}
				sqlConn.Open();
			
				sqlComm = new SqlCommand();

				sqlComm.Connection = sqlConn;

				string sql = "UPDATE JOURNAL SET Reconciled = @Reconciled,BankRecID=@BankRecID, ";
				// The MinValue marker means "no date", so the column is written as NULL and no
				// @ReconcileDate parameter is added further down.
				if (ReconciledDate == Convert.ToDateTime(null))
					sql += "ReconcileDate = null ";
				else
					sql += "ReconcileDate = @ReconcileDate ";
				// Lodgement rows stand for several receipts under one DocNo, so every RECEIPT line
				// with that DocNo is updated, whatever its subtype. Receipt plus Analysis rows
				// come from FetchGridData relabelling a reversed single lodgement and match on
				// DocNo within the Analysis lines only. Plain Receipt and Payment rows need DocNo
				// and TranID together, journals use TranID, and any other type is matched by its
				// Journal ID.
				if (TranType == "Lodgement")
					sql += "WHERE DocNo = @DocNo AND TranType = 'RECEIPT' ";
				else if (TranType == "Purchase Journal")
					sql += "WHERE TranID = @TranID AND TranType = 'Purchase Journal' ";
				else if (TranType == "Fees Journal")
					sql += "WHERE TranID = @TranID AND TranType = 'Fees Journal' ";
				else if (TranType == "Receipt" && TranSubType =="Analysis")
					sql += "WHERE DocNo = @DocNo AND TranType = 'RECEIPT' and TranSubType ='Analysis' ";
				else if (TranType == "Receipt")
					sql += "WHERE DocNo = @DocNo AND TranID = @TranID AND TranType = 'RECEIPT' ";
				else if (TranType == "Payment")
					sql += "WHERE DocNo = @DocNo AND TranID = @TranID AND TranType = 'Payment' ";
				else
					sql += "WHERE ID = @ID ";
				sqlComm.Parameters.Clear();
				sqlComm.CommandText = sql;
				// Parameters are added in the same branch order as the WHERE clause, so each
				// placeholder chosen above gets exactly one value; a new branch above needs a
				// matching branch here.
				if (TranType == "Lodgement")
				{
					sqlComm.Parameters.Add(new SqlParameter("@DocNo",SqlDbType.VarChar));
					sqlComm.Parameters["@DocNo"].Value = DocNo;
				}
				else if (TranType == "Purchase Journal")
				{
					sqlComm.Parameters.Add(new SqlParameter("@TranID",SqlDbType.Int));
					sqlComm.Parameters["@TranID"].Value = TranID;
				}
				else if (TranType == "Fees Journal")
				{
					sqlComm.Parameters.Add(new SqlParameter("@TranID",SqlDbType.Int));
					sqlComm.Parameters["@TranID"].Value = TranID;
				}
				else if (TranType == "Receipt" && TranSubType =="Analysis")
				{
					sqlComm.Parameters.Add(new SqlParameter("@DocNo",SqlDbType.VarChar));
					sqlComm.Parameters["@DocNo"].Value = DocNo;
				}
				else if (TranType == "Receipt")
				{
					sqlComm.Parameters.Add(new SqlParameter("@DocNo",SqlDbType.VarChar));
					sqlComm.Parameters.Add(new SqlParameter("@TranID",SqlDbType.Int));
					sqlComm.Parameters["@DocNo"].Value = DocNo;
					sqlComm.Parameters["@TranID"].Value = TranID;
				}
				else if (TranType == "Payment")
				{
					sqlComm.Parameters.Add(new SqlParameter("@DocNo",SqlDbType.VarChar));
					sqlComm.Parameters.Add(new SqlParameter("@TranID",SqlDbType.Int));
					sqlComm.Parameters["@DocNo"].Value = DocNo;
					sqlComm.Parameters["@TranID"].Value = TranID;
				}
				else
				{
					sqlComm.Parameters.Add(new SqlParameter("@ID",SqlDbType.Int));
					sqlComm.Parameters["@ID"].Value = ID;
				}
				sqlComm.Parameters.Add(new SqlParameter("@Reconciled",SqlDbType.VarChar));
				sqlComm.Parameters["@Reconciled"].Value = Reconciled;
				// Uses the same test as the SQL text, so the parameter exists only when the
				// statement refers to it.
				if (ReconciledDate != Convert.ToDateTime(null))
				{
					sqlComm.Parameters.Add(new SqlParameter("@ReconcileDate",SqlDbType.DateTime));
					sqlComm.Parameters["@ReconcileDate"].Value = ReconciledDate;
				}
				sqlComm.Parameters.Add(new SqlParameter("@BankRecID",SqlDbType.Int));
				// BankRecID links the lines to a reconciliation only when they are marked "Yes";
				// any other Reconciled value, such as "No", resets it to 0.
				if (Reconciled == "Yes")
					sqlComm.Parameters["@BankRecID"].Value = intBankRecID;
				else
					sqlComm.Parameters["@BankRecID"].Value = 0;
				sqlComm.ExecuteNonQuery();
				sqlComm.Dispose();
				sqlConn.Close();
				Cursor.Current = Cursors.Default;
				return true;
			}
			catch(Exception e1)
			{
				string strErr= e1.ToString();
				sqlComm.Dispose();
				sqlConn.Close();
				Cursor.Current = Cursors.Default;
				return false;
			}			
		}

		/// <summary>
		/// Returns the reconciliation grid rows for NominalID dated on or before ReconcileDate, and
		/// as a side effect adds the account balance into NominalAccBalance. An Entriestype of
		/// "Reconciled" or "Unreconciled" filters on ReconcileDate being set or NULL; any other
		/// value returns both. boolReceiptOnly lists receipts per DocNo and TranID; otherwise
		/// receipts that share a DocNo and date collapse into one Lodgement row. Returns null on a
		/// SqlException, with the text in ErrorMsg.
		/// </summary>
		public DataTable FetchGridData(int NominalID, DateTime ReconcileDate, string Entriestype,bool boolReceiptOnly)
		{
			// Must run before the row loop because it fills the two DataSets that
			// GetSingleReceipt(string,string) searches for "Single Receipt" rows; it opens its own
			// connection, so sqlConn does not need to be open yet.
			FillSingleReceipt(NominalID,ReconcileDate);
			string strSqlCommand;
			SqlDataReader sqlRead=null;
			DataTable sqlTable=null;
			Cursor.Current = Cursors.WaitCursor;
		
			DateTime dateReconciledDate ;
			double dblibCr = 0;
			double dblibDr = 0;
			double dblTemp = 0;

			try
			{			
				sqlComm =new SqlCommand();
				sqlTable = new DataTable();
				sqlComm.Connection = sqlConn;
				if(sqlConn.State==ConnectionState.Open)
				{
					sqlConn.Close();
				}
			
				sqlConn.Open();
			
				// Balance query, one row per TranType. The second SELECT takes Payment and Receipt
				// "Analysis" lines with Sum(Debit) and Sum(Credit) swapped, so when the loop below
				// adds debits and subtracts credits, those lines move the balance in the opposite
				// direction to the rest.
				strSqlCommand = "SELECT TranType,Sum(Credit) Credit, Sum(Debit) Debit,Sum(ConvCredit) ConvCredit, Sum(ConvDebit) ConvDebit,Sum(ConvGrossAmount1) ConvGrossAmount1,";
				strSqlCommand +=" Sum(VATAmount) VATAmount,Sum(ConvVATAmount) ConvVATAmount,'' as Reverse ";
				strSqlCommand +="FROM Journal WHERE ";
				strSqlCommand +="((TranType IN ('Payment','Receipt') AND TranSubType = 'Master Control') ";
				strSqlCommand +="OR (TranType = 'Bank Transfer') ";
				strSqlCommand +="OR ((TranType = 'Nominal Journal') and (TransubType !='Opening Balance')) ";
				strSqlCommand +="OR (TranType IN ('Purchase Journal','Purchase Invoice','Purchase Credit Note','Fees Journal','Sales Invoice','Sales Credit Note') AND TranSubType = 'Analysis')) ";
				// The balance takes every matching line up to @TranDate, whatever its reconciled
				// state.
				strSqlCommand +="AND (NominalID = @NominalID) AND TranDate <= @TranDate ";
				strSqlCommand +="Group by TranType ";
				strSqlCommand +="Union All ";
				strSqlCommand +="SELECT TranType,Sum(Debit) Credit, Sum(Credit) Debit,Sum(ConvCredit) ConvCredit, Sum(ConvDebit) ConvDebit,Sum(ConvGrossAmount1) ConvGrossAmount1,";
				strSqlCommand +=" Sum(VATAmount) VATAmount,Sum(ConvVATAmount) ConvVATAmount,'Yes' as Reverse ";
				strSqlCommand +="FROM Journal WHERE ";
				strSqlCommand +="((TranType IN ('Payment','Receipt') AND TranSubType = 'Analysis')) ";
				strSqlCommand +="AND (NominalID = @NominalID) AND TranDate <= @TranDate ";
				strSqlCommand +="Group by TranType ";

				sqlComm.Parameters.Clear();
				sqlComm.CommandText = strSqlCommand;
				sqlComm.Parameters.Add(new SqlParameter("@NominalID",SqlDbType.Int));
				sqlComm.Parameters["@NominalID"].Value = NominalID;
				sqlComm.Parameters.Add(new SqlParameter("@TranDate",SqlDbType.DateTime));
				sqlComm.Parameters["@TranDate"].Value = ReconcileDate;
				// Allows five minutes for the aggregate. The setting also carries over to the grid
				// query, because the same sqlComm is reused for it.
				sqlComm.CommandTimeout = 300;
	
				//get nominal account balance
				sqlRead= sqlComm.ExecuteReader();

				while( sqlRead.Read() )
				{			
					strpTranType = sqlRead["TranType"].ToString();

					// Transfers and nominal journals may carry a gross amount in ConvGrossAmount1.
					// When that sum is non-zero it replaces Credit/Debit: it is added if the type
					// has any debit and subtracted if it has any credit. Example: Debit 500,
					// Credit 0 and gross 450 add 450. When both sides are non-zero the gross
					// amount is added and then subtracted, leaving the balance unchanged.
					if (strpTranType == "Bank Transfer" || strpTranType == "Nominal Journal")
					{
						dblTemp = SetDoubleValue(sqlRead["ConvGrossAmount1"]);
						dblibCr = SetDoubleValue(sqlRead["Credit"]);
						dblibDr = SetDoubleValue(sqlRead["Debit"]);
						if (dblTemp == 0)
							dblAccountBal = dblAccountBal + dblibDr - dblibCr;
						else
						{
							if (dblibCr != 0)
								dblAccountBal -= dblTemp;
							if (dblibDr != 0)
								dblAccountBal += dblTemp;
						}
					}
					else
					{
						// Receipts prefer the converted sums and fall back to Credit/Debit only
						// when a converted sum is zero; every other type uses Credit/Debit
						// directly. Example: a Receipt with Debit 200 and ConvDebit 0 adds 200.
						if (strpTranType == "Lodgement" || strpTranType == "Receipt")
						{
							dblibDr = SetDoubleValue(sqlRead["ConvDebit"]);
							dblibCr = SetDoubleValue(sqlRead["ConvCredit"]);
							if (dblibDr == 0)
								dblibDr = SetDoubleValue(sqlRead["Debit"]);
							if (dblibCr == 0)
								dblibCr = SetDoubleValue(sqlRead["Credit"]);
						}
						else
						{
							dblibCr = SetDoubleValue(sqlRead["Credit"]);
							dblibDr = SetDoubleValue(sqlRead["Debit"]);
						}
						if (dblibCr != 0)
							dblAccountBal -= dblibCr;
						if (dblibDr != 0)
							dblAccountBal += dblibDr;
					}
				}
				sqlRead.Close();

				// The two modes differ only in how receipts with a DocNo are grouped; everything
				// from the shared UNION after this block onward is identical in both.
				if(boolReceiptOnly)
				{
					// Receipt-only mode keeps one row per TranID within a DocNo, labelled
					// "Receipt" with its TranID and RefNo, so UpdateData can match it on DocNo
					// plus TranID. The Analysis half carries Reverse "Yes".
					strSqlCommand = "SELECT 0 AS ID, TranID, DOCDATE AS TrnDate, ";
					strSqlCommand += "'Receipt' As TranType, DOCNO, ";
					strSqlCommand += "RefNo, SUM(Credit) Credit, SUM(Debit) Debit, ";
					strSqlCommand += "Sum(ConvCredit) ConvCredit, Sum(ConvDebit) ConvDebit,Sum(ConvGrossAmount1) ConvGrossAmount1, ";
					strSqlCommand += "Sum(VATAmount) VATAmount, Sum(ConvVATAmount) ConvVATAmount, ";
					// Casting through Float and FLOOR drops the time of day, so lines reconciled
					// at different times on the same date fall into one group.
					strSqlCommand += "HeaderNarration As Narration, Reconciled, CAST(FLOOR(CAST(Reconciledate AS Float)) AS DateTime) as ReconcileDate,'' as Type,'' as Name,'' as Reverse ";
					strSqlCommand += "FROM JOURNAL WHERE ";
					strSqlCommand += "TRANTYPE = 'RECEIPT' AND TRANSUBTYPE = 'Master Control' AND ";
					// Grouped receipts are cut off by DocDate, while receipts without a DocNo and
					// all other types below are cut off by TranDate.
					strSqlCommand += "DOCNO IS NOT NULL AND NominalID = @NominalID AND DOCDATE <= @TranDate ";
					if (Entriestype == "Reconciled")
						strSqlCommand += "AND ReconcileDate IS NOT NULL ";
					else if (Entriestype == "Unreconciled")
						strSqlCommand += "AND ReconcileDate IS NULL ";
					strSqlCommand += "GROUP By TranID,DocDate, DocNo,RefNo, HeaderNarration, Reconciled, CAST(FLOOR(CAST(Reconciledate AS Float)) AS DateTime) ";
					strSqlCommand += "UNION ";
					strSqlCommand += "SELECT 0 AS ID, TranID, DOCDATE AS TrnDate, ";
					strSqlCommand += "'Receipt' As TranType, DOCNO, ";
					strSqlCommand += "RefNo, SUM(Credit) Credit, SUM(Debit) Debit, ";
					strSqlCommand += "Sum(ConvCredit) ConvCredit, Sum(ConvDebit) ConvDebit,Sum(ConvGrossAmount1) ConvGrossAmount1, ";
					strSqlCommand += "Sum(VATAmount) VATAmount, Sum(ConvVATAmount) ConvVATAmount, ";
					strSqlCommand += "HeaderNarration As Narration, Reconciled,CAST(FLOOR(CAST(Reconciledate AS Float)) AS DateTime) as ReconcileDate,'' as Type,'' as Name ,'Yes' as Reverse ";
					strSqlCommand += "FROM JOURNAL WHERE ";
					strSqlCommand += "TRANTYPE = 'RECEIPT' AND TRANSUBTYPE = 'Analysis' AND ";
					strSqlCommand += "DOCNO IS NOT NULL AND NominalID = @NominalID AND DOCDATE <= @TranDate ";
					if (Entriestype == "Reconciled")
						strSqlCommand += "AND ReconcileDate IS NOT NULL ";
					else if (Entriestype == "Unreconciled")
						strSqlCommand += "AND ReconcileDate IS NULL ";
					strSqlCommand += "GROUP By TranID,DocDate, DocNo,RefNo, HeaderNarration, Reconciled, CAST(FLOOR(CAST(Reconciledate AS Float)) AS DateTime) ";
				}
				else
				{
					// Grouping by DocDate and DocNo without TranID. A group where Count(TranID)
					// exceeds one becomes a "Lodgement" row whose ID and TranID are 0, so
					// UpdateData matches it by DocNo alone. A group counting one or fewer is
					// tagged Type "Single Receipt", and the row loop replaces its figures with the
					// individual line from the cached DataSets.
					strSqlCommand = "SELECT 0 AS ID, 0 AS TranID, DOCDATE AS TrnDate, ";
					strSqlCommand += "'Lodgement' As TranType, DOCNO, ";
					strSqlCommand += "'' AS RefNo, SUM(Credit) Credit, SUM(Debit) Debit, ";
					strSqlCommand += "Sum(ConvCredit) ConvCredit, Sum(ConvDebit) ConvDebit,Sum(ConvGrossAmount1) ConvGrossAmount1, ";
					strSqlCommand += "Sum(VATAmount) VATAmount, Sum(ConvVATAmount) ConvVATAmount, ";
					strSqlCommand += "HeaderNarration As Narration, Reconciled, CAST(FLOOR(CAST(Reconciledate AS Float)) AS DateTime) as ReconcileDate,'' as Type,'' as Name,'' as Reverse ";
					strSqlCommand += "FROM JOURNAL WHERE ";
					strSqlCommand += "TRANTYPE = 'RECEIPT' AND TRANSUBTYPE = 'Master Control' AND ";
					strSqlCommand += "DOCNO IS NOT NULL AND NominalID = @NominalID AND DOCDATE <= @TranDate ";
					if (Entriestype == "Reconciled")
						strSqlCommand += "AND ReconcileDate IS NOT NULL ";
					else if (Entriestype == "Unreconciled")
						strSqlCommand += "AND ReconcileDate IS NULL ";
					strSqlCommand += "GROUP By DocDate, DocNo, HeaderNarration, Reconciled, CAST(FLOOR(CAST(Reconciledate AS Float)) AS DateTime) ";
					// The HAVING clauses > 1 and <= 1 split the same groups into two sets that do
					// not overlap, so each DocNo group appears once.
					strSqlCommand += "having Count(TranID) >1 ";
					strSqlCommand += "UNION ";
					strSqlCommand += "SELECT 0 AS ID,0 as TranID, DOCDATE AS TrnDate, ";
					strSqlCommand += "'Receipt' As TranType, DOCNO, ";
					strSqlCommand += "'' as RefNo, SUM(Credit) Credit, SUM(Debit) Debit, ";
					strSqlCommand += "Sum(ConvCredit) ConvCredit, Sum(ConvDebit) ConvDebit,Sum(ConvGrossAmount1) ConvGrossAmount1, ";
					strSqlCommand += "Sum(VATAmount) VATAmount, Sum(ConvVATAmount) ConvVATAmount, ";
					strSqlCommand += "HeaderNarration As Narration, Reconciled, CAST(FLOOR(CAST(Reconciledate AS Float)) AS DateTime) as ReconcileDate,'Single Receipt' as Type,'' as Name,'' as Reverse ";
					strSqlCommand += "FROM JOURNAL WHERE ";
					strSqlCommand += "TRANTYPE = 'RECEIPT' AND TRANSUBTYPE = 'Master Control' AND ";
					strSqlCommand += "DOCNO IS NOT NULL AND NominalID = @NominalID AND DOCDATE <= @TranDate ";
					if (Entriestype == "Reconciled")
						strSqlCommand += "AND ReconcileDate IS NOT NULL ";
					else if (Entriestype == "Unreconciled")
						strSqlCommand += "AND ReconcileDate IS NULL ";
					strSqlCommand += "GROUP By DocDate, DocNo, HeaderNarration, Reconciled, CAST(FLOOR(CAST(Reconciledate AS Float)) AS DateTime) ";
					strSqlCommand += "having Count(TranID) <=1 ";
					strSqlCommand += "UNION ";
					// Same pair of groupings for "Analysis" lines, marked Reverse "Yes". The row
					// loop may relabel such a Lodgement as Receipt/Analysis when IsMultipleReceipt
					// finds no more than one Master Control line for its DocNo.
					strSqlCommand += "SELECT 0 AS ID, 0 AS TranID, DOCDATE AS TrnDate, ";
					strSqlCommand += "'Lodgement' As TranType, DOCNO, ";
					strSqlCommand += "'' AS RefNo, SUM(Credit) Credit, SUM(Debit) Debit, ";
					strSqlCommand += "Sum(ConvCredit) ConvCredit, Sum(ConvDebit) ConvDebit,Sum(ConvGrossAmount1) ConvGrossAmount1, ";
					strSqlCommand += "Sum(VATAmount) VATAmount, Sum(ConvVATAmount) ConvVATAmount, ";
					strSqlCommand += "HeaderNarration As Narration, Reconciled,CAST(FLOOR(CAST(Reconciledate AS Float)) AS DateTime) as ReconcileDate,'' as Type,'' as Name ,'Yes' as Reverse ";
					strSqlCommand += "FROM JOURNAL WHERE ";
					strSqlCommand += "TRANTYPE = 'RECEIPT' AND TRANSUBTYPE = 'Analysis' AND ";
					strSqlCommand += "DOCNO IS NOT NULL AND NominalID = @NominalID AND DOCDATE <= @TranDate ";
					if (Entriestype == "Reconciled")
						strSqlCommand += "AND ReconcileDate IS NOT NULL ";
					else if (Entriestype == "Unreconciled")
						strSqlCommand += "AND ReconcileDate IS NULL ";
					strSqlCommand += "GROUP By DocDate, DocNo, HeaderNarration, Reconciled, CAST(FLOOR(CAST(Reconciledate AS Float)) AS DateTime) ";
					strSqlCommand += "having Count(TranID) >1 ";
					strSqlCommand += "UNION ";
					strSqlCommand += "SELECT 0 AS ID,0 as TranID, DOCDATE AS TrnDate, ";
					strSqlCommand += "'Receipt' As TranType, DOCNO, ";
					strSqlCommand += "'' AS RefNo, SUM(Credit) Credit, SUM(Debit) Debit, ";
					strSqlCommand += "Sum(ConvCredit) ConvCredit, Sum(ConvDebit) ConvDebit,Sum(ConvGrossAmount1) ConvGrossAmount1, ";
					strSqlCommand += "Sum(VATAmount) VATAmount, Sum(ConvVATAmount) ConvVATAmount, ";
					strSqlCommand += "HeaderNarration As Narration, Reconciled, CAST(FLOOR(CAST(Reconciledate AS Float)) AS DateTime) as ReconcileDate,'Single Receipt' as Type,'' as Name,'Yes' as Reverse ";
					strSqlCommand += "FROM JOURNAL WHERE ";
					strSqlCommand += "TRANTYPE = 'RECEIPT' AND TRANSUBTYPE = 'Analysis' AND ";
					strSqlCommand += "DOCNO IS NOT NULL AND NominalID = @NominalID AND DOCDATE <= @TranDate ";
					if (Entriestype == "Reconciled")
						strSqlCommand += "AND ReconcileDate IS NOT NULL ";
					else if (Entriestype == "Unreconciled")
						strSqlCommand += "AND ReconcileDate IS NULL ";
					strSqlCommand += "GROUP By DocDate, DocNo, HeaderNarration, Reconciled, CAST(FLOOR(CAST(Reconciledate AS Float)) AS DateTime) ";
					strSqlCommand += "having Count(TranID) <=1 ";
				}
			
				// Receipts without a DocNo cannot be grouped or looked up by DocNo, so each such
				// line is listed on its own with its real ID and TranID. UNION, unlike UNION ALL,
				// merges result rows whose selected columns are all identical.
				strSqlCommand += "UNION ";
				strSqlCommand += "SELECT ID, TranID, TranDate AS TrnDate, TranType, DOCNO, ";
				strSqlCommand += "RefNo, Credit, Debit,";
				strSqlCommand += "ConvCredit,ConvDebit,ConvGrossAmount1, ";
				strSqlCommand += "VATAmount, ConvVATAmount, ";
				strSqlCommand += "Narration, Reconciled, CAST(FLOOR(CAST(Reconciledate AS Float)) AS DateTime) as ReconcileDate,'' as Type,'' as Name,'' as Reverse ";
				strSqlCommand += "FROM JOURNAL WHERE ";
				strSqlCommand += "TRANTYPE = 'RECEIPT' AND TRANSUBTYPE = 'Master Control' AND ";
				strSqlCommand += "(DOCNO IS NULL OR DOCNO = '') AND NominalID = @NominalID AND ";
				strSqlCommand += "TranDate <= @TranDate ";
				if (Entriestype == "Reconciled")
					strSqlCommand += "AND ReconcileDate IS NOT NULL ";
				else if (Entriestype == "Unreconciled")
					strSqlCommand += "AND ReconcileDate IS NULL ";

					strSqlCommand += "UNION ";
					strSqlCommand += "SELECT ID, TranID, TranDate AS TrnDate, TranType, DOCNO, ";
					strSqlCommand += "RefNo, Credit, Debit,";
					strSqlCommand += "ConvCredit,ConvDebit,ConvGrossAmount1, ";
					strSqlCommand += "VATAmount, ConvVATAmount, ";
					strSqlCommand += "Narration, Reconciled, CAST(FLOOR(CAST(Reconciledate AS Float)) AS DateTime) as ReconcileDate,'' as Type,'' as Name,'' as Reverse ";
					strSqlCommand += "FROM JOURNAL WHERE ";
					strSqlCommand += "TRANTYPE = 'RECEIPT' AND TRANSUBTYPE = 'Analysis' AND ";
					strSqlCommand += "(DOCNO IS NULL OR DOCNO = '') AND NominalID = @NominalID AND ";
					strSqlCommand += "TranDate <= @TranDate ";
					if (Entriestype == "Reconciled")
						strSqlCommand += "AND ReconcileDate IS NOT NULL ";
					else if (Entriestype == "Unreconciled")
						strSqlCommand += "AND ReconcileDate IS NULL ";

					strSqlCommand += "UNION ";
				// Payment lines with the supplier's name joined in through Supplier and Name. The
				// left joins keep payments that have no supplier, with a NULL Name; the "Analysis"
				// half is marked Reverse "Yes".
				strSqlCommand += "SELECT J.ID, J.TranID, J.TranDate AS TrnDate, J.TranType, J.DocNo, ";
				strSqlCommand += "J.RefNo, J.Credit, J.Debit,";
				strSqlCommand += "J.ConvCredit,J.ConvDebit,ConvGrossAmount1, ";
				strSqlCommand += "J.VATAmount,J.ConvVATAmount, ";
				strSqlCommand += "J.Narration, J.Reconciled, J.ReconcileDate,'' as Type,N.Name,'' as Reverse ";
				strSqlCommand += "FROM JOURNAL J ";
				strSqlCommand += "Left Join Supplier S on J.SupplierID=S.ID ";
				strSqlCommand += "Left Join Name N on S.NameID=N.ID ";
				strSqlCommand += "WHERE J.TranType = 'Payment' AND J.TranSubType = 'Master Control' AND ";
				strSqlCommand += "(J.NominalID = @NominalID) AND J.TranDate <= @TranDate ";
				if (Entriestype == "Reconciled")
					strSqlCommand += "AND J.ReconcileDate IS NOT NULL ";
				else if (Entriestype == "Unreconciled")
					strSqlCommand += "AND J.ReconcileDate IS NULL ";

				strSqlCommand += "UNION ";
				strSqlCommand += "SELECT J.ID, J.TranID, J.TranDate AS TrnDate, J.TranType, J.DocNo, ";
				strSqlCommand += "J.RefNo, J.Credit, J.Debit,";
				strSqlCommand += "J.ConvCredit,J.ConvDebit,ConvGrossAmount1, ";
				strSqlCommand += "J.VATAmount,J.ConvVATAmount, ";
				strSqlCommand += "J.Narration, J.Reconciled, J.ReconcileDate,'' as Type,N.Name,'Yes' as Reverse ";
				strSqlCommand += "FROM JOURNAL J ";
				strSqlCommand += "Left Join Supplier S on J.SupplierID=S.ID ";
				strSqlCommand += "Left Join Name N on S.NameID=N.ID ";
				strSqlCommand += "WHERE J.TranType = 'Payment' AND J.TranSubType = 'Analysis' AND ";
				strSqlCommand += "(J.NominalID = @NominalID) AND J.TranDate <= @TranDate ";
				if (Entriestype == "Reconciled")
					strSqlCommand += "AND J.ReconcileDate IS NOT NULL ";
				else if (Entriestype == "Unreconciled")
					strSqlCommand += "AND J.ReconcileDate IS NULL ";

				strSqlCommand += "UNION ";
				strSqlCommand += "SELECT ID, TranID, TranDate AS TrnDate, TranType, DocNo, ";
				strSqlCommand += "RefNo, Credit, Debit,";
				strSqlCommand += "ConvCredit,ConvDebit,ConvGrossAmount1, ";
				strSqlCommand += "VATAmount,ConvVATAmount, ";
				strSqlCommand += "Narration, Reconciled, ReconcileDate,'' as Type,'' as Name,'' as Reverse ";
				strSqlCommand += "FROM JOURNAL WHERE ";
				// SQL evaluates AND before OR, so the "Opening Balance" exclusion applies only to
				// Nominal Journal lines, and every Bank Transfer line is included.
				strSqlCommand += "((TranType ='Bank Transfer') or ";
				strSqlCommand += "(TranType='Nominal Journal') and (TransubType !='Opening Balance')) ";
				strSqlCommand += "and NominalID = @NominalID AND TranDate <= @TranDate ";
				if (Entriestype == "Reconciled")
					strSqlCommand += "AND ReconcileDate IS NOT NULL ";
				else if (Entriestype == "Unreconciled")
					strSqlCommand += "AND ReconcileDate IS NULL ";

				strSqlCommand += "UNION ";
				strSqlCommand += "SELECT ID, TranID, TranDate AS TrnDate, TranType, DocNo, ";
				strSqlCommand += "RefNo, Credit, Debit,";
				strSqlCommand += "ConvCredit,ConvDebit,ConvGrossAmount1, ";
				strSqlCommand += "VATAmount,ConvVATAmount, ";
				strSqlCommand += "Narration, Reconciled, ReconcileDate,'' as Type,'' as Name,'' as Reverse ";
				strSqlCommand += "FROM JOURNAL WHERE ";
				strSqlCommand += "TranType IN ('Purchase Journal','Purchase Invoice','Purchase Credit Note','Fees Journal','Sales Invoice','Sales Credit Note') AND TranSubType = 'Analysis' AND ";
				strSqlCommand += "NominalID = @NominalID AND TranDate <= @TranDate ";
				if (Entriestype=="Reconciled")
					strSqlCommand += "AND ReconcileDate IS NOT NULL ";
				else if (Entriestype=="Unreconciled")
					strSqlCommand += "AND ReconcileDate IS NULL ";
				
				// ORDER BY applies to the whole UNION and sorts the grid by transaction date
				// through the TrnDate alias.
				strSqlCommand += "Order By TrnDate ";

				// The command object is reused from the balance query, so its parameters are
				// cleared and added again for the grid query.
				sqlComm.Parameters.Clear();
				sqlComm.CommandText = strSqlCommand;
				sqlComm.Parameters.Add(new SqlParameter("@NominalID",SqlDbType.Int));
				sqlComm.Parameters["@NominalID"].Value = NominalID;
				sqlComm.Parameters.Add(new SqlParameter("@TranDate",SqlDbType.DateTime));
				sqlComm.Parameters["@TranDate"].Value = ReconcileDate;
				sqlRead= sqlComm.ExecuteReader();
		
				// The column order here must match the object array passed to Rows.Add below,
				// because rows are added by position.
				sqlTable.Columns.Add("ID",System.Type.GetType("System.Int32"));
				sqlTable.Columns.Add("TranID",System.Type.GetType("System.Int32"));
				sqlTable.Columns.Add("TranDate",System.Type.GetType("System.DateTime"));
				sqlTable.Columns.Add("TranType",System.Type.GetType("System.String"));
				sqlTable.Columns.Add("TranSubType",System.Type.GetType("System.String"));
				sqlTable.Columns.Add("DocNo",System.Type.GetType("System.String"));
				sqlTable.Columns.Add("RefNo",System.Type.GetType("System.String"));
				sqlTable.Columns.Add("Currency",System.Type.GetType("System.Double"));
				sqlTable.Columns.Add("Credit",System.Type.GetType("System.Double"));
				sqlTable.Columns.Add("Debit",System.Type.GetType("System.Double"));
				sqlTable.Columns.Add("Narration",System.Type.GetType("System.String"));
				sqlTable.Columns.Add("Reconciled",System.Type.GetType("System.Boolean"));
				sqlTable.Columns.Add("ReconcileDate",System.Type.GetType("System.DateTime"));

				// Declared outside the loop; only NULL, "No" and "Yes" change it, so it is not
				// reset for each row.
				bool bolReconciled=false;
				string strReverse = "";
				string strType = "";

				while( sqlRead.Read() )
				{
					// Clears the row buffer so that nothing from the previous row, or from an
					// earlier GetSingleReceipt call, carries into this one.
					intpID=0;
					intpTranID=0; 
					dtpTranDate = Convert.ToDateTime(null);
					strpTranType="";
					strpTranSubType="";
					strpDocNo="";
					strpRefNo="";
					dblpTempCr=0;
					dblpTempDr=0;
					strpNarration="";
					boolpReconciled = false;
					dtpReconcileDate = Convert.ToDateTime(null); 

					// Reverse is read early because both the Lodgement relabelling and the
					// GetSingleReceipt lookup depend on it.
					strReverse = sqlRead["Reverse"].ToString();

					intpID = SetIntegerValue(sqlRead["ID"]);
					intpTranID = SetIntegerValue(sqlRead["TranID"]);
					dtpTranDate = SetDateTimeValue(sqlRead["TrnDate"]);
					strpTranType = Convert.ToString(sqlRead["TranType"]);
					strpDocNo = Convert.ToString(sqlRead["DocNo"]);
					strpRefNo = Convert.ToString(sqlRead["RefNo"]);

					strType= sqlRead["Type"].ToString();
					// A reversed Lodgement whose DocNo has at most one Master Control receipt line
					// is shown as a Receipt with subtype Analysis. That sends UpdateData to its
					// DocNo-plus-Analysis branch instead of updating every receipt line with that
					// DocNo. IsMultipleReceipt opens its own connection because the reader on
					// sqlConn is still open.
					if (strReverse == "Yes" && strpTranType == "Lodgement")
					{
						if (!IsMultipleReceipt(strpDocNo))
						{
							strpTranSubType = "Analysis";
							strpTranType = "Receipt";
						}
					}

					// For "Single Receipt" rows the buffer comes from the cached line for this
					// DocNo, replacing the grouped values read above. When several cached lines
					// share the DocNo, the last one is kept; when none match, the grouped ID,
					// TranID, DocNo and date remain and the amounts stay zero.
					if (strType == "Single Receipt")
					{
						GetSingleReceipt(sqlRead["DocNo"].ToString(),strReverse);
					}
					else
					{
						// Reset here because the branches below set dblCurrency only when an
						// amount is non-zero.
						dblCurrency = 0;
						if (sqlRead["ReconcileDate"] == System.DBNull.Value)
							dateReconciledDate = Convert.ToDateTime(null);
						else
							dateReconciledDate = Convert.ToDateTime(sqlRead["ReconcileDate"]);
						if (sqlRead["Reconciled"] == System.DBNull.Value)
							bolReconciled = false;
						else if (Convert.ToString(sqlRead["Reconciled"]) == "No")
							bolReconciled = false;
						else if (Convert.ToString(sqlRead["Reconciled"]) == "Yes")
							bolReconciled = true;
					
						// Receipts and lodgements start from Credit/Debit and take the converted
						// amounts into dblCurrency. Every other type starts from the converted
						// amounts and takes Credit/Debit into dblCurrency. Because of the zero
						// fallbacks below, a non-receipt row with no converted figures ends up
						// using Credit/Debit for both.
						if (strpTranType == "Lodgement" || strpTranType == "Receipt")
						{
							dblibDr = SetDoubleValue(sqlRead["Debit"]);
							dblibCr = SetDoubleValue(sqlRead["Credit"]);
						}
						else
						{
							dblibDr = SetDoubleValue(sqlRead["ConvDebit"]);
							dblibCr = SetDoubleValue(sqlRead["ConvCredit"]);
						}
				
						if (dblibDr == 0)
							dblibDr = SetDoubleValue(sqlRead["Debit"]);
						if (dblibCr == 0)
							dblibCr = SetDoubleValue(sqlRead["Credit"]);

						// For transfers and nominal journals the alternate amount is the gross
						// amount, used only when it is non-zero; otherwise dblCurrency stays 0.
						if (strpTranType == "Bank Transfer" || strpTranType == "Nominal Journal")
						{
							dblTemp = SetDoubleValue(sqlRead["ConvGrossAmount1"]);
							if (dblTemp != 0)
								dblCurrency = dblTemp;
						}
						else
						{
							if (strpTranType == "Lodgement" || strpTranType == "Receipt")
							{
								dblTempCuCr = SetDoubleValue(sqlRead["ConvCredit"]);
								dblTempCuDr = SetDoubleValue(sqlRead["ConvDebit"]);
							}
							else
							{
								dblTempCuCr = SetDoubleValue(sqlRead["Credit"]);
								dblTempCuDr = SetDoubleValue(sqlRead["Debit"]);
							}
							
							// When both sides are non-zero, the debit value is the one kept.
							if (dblTempCuCr != 0)
								dblCurrency = dblTempCuCr;
							if (dblTempCuDr != 0)
								dblCurrency = dblTempCuDr;
						}

						strReverse = sqlRead["Reverse"].ToString();
					
						dblpTempCr = dblibCr;
						dblpTempDr = dblibDr;
						strpNarration = Convert.ToString(sqlRead["Narration"]);
						// Payment narrations are prefixed with the supplier name: Name "X" and
						// narration "Rent" give "X - Rent". An empty narration is replaced by the
						// name alone.
						if (strpTranType == "Payment")
						{
							if (strpNarration.Trim() == "")
								strpNarration = Convert.ToString(sqlRead["Name"]);
							else
							{
								if (Convert.ToString(sqlRead["Name"]) != "")
									strpNarration = Convert.ToString(sqlRead["Name"]) + " - " + strpNarration;
							}
						}
						boolpReconciled = bolReconciled;
						dtpReconcileDate = dateReconciledDate;
					}
				
					// Swap step: the side that has an amount takes dblCurrency, and the Currency
					// column gets that side's original figure, negative for credits. Example: a
					// Payment with Credit 100 and ConvCredit 80 arrives with dblpTempCr 80 and
					// dblCurrency 100, so the row shows Credit 100 and Currency -80. If
					// dblCurrency is 0, the side keeps its own amount. When both sides are set,
					// the debit decides Currency.
					double dblTemp1 = 0;
					double dblTempC = 0;
					double dblTempD = 0;
					if (dblpTempCr != 0)
					{
						dblTempC = dblCurrency;
						dblTempD = -dblpTempCr;
					}
					if (dblpTempDr != 0)
					{
						dblTemp1 = dblCurrency;
						dblTempD = dblpTempDr;
					}

					if (dblTempC != 0)
						dblpTempCr = dblTempC;
					if (dblTemp1 != 0)
						dblpTempDr = dblTemp1;
					dblCurrency = dblTempD;

					sqlTable.Rows.Add(new object[] {intpID,intpTranID,dtpTranDate,strpTranType,strpTranSubType,strpDocNo, 
						strpRefNo, dblCurrency, dblpTempCr,dblpTempDr,strpNarration,boolpReconciled,dtpReconcileDate});

				}
				sqlRead.Close();
				sqlComm.Dispose();
				sqlConn.Close();
				Cursor.Current = Cursors.Default;
				return sqlTable;
			}
			catch(SqlException ex)
			{
				this.ErrorMsg = ex.ToString();
				if (sqlRead != null)
					sqlRead.Close();
				sqlComm.Dispose();
				sqlConn.Close();
				Cursor.Current = Cursors.Default;
				return null;
			}
		}

	
		/// <summary>
		/// Returns debits minus credits for the nominal account up to ReconcileDate. It returns 0
		/// for NominalID 0 or on a SqlException, with the text in ErrorMsg. CurrentYearOnly adds
		/// YearFlag = 'C' to every SELECT. Without multi-currency each SELECT yields a single
		/// summed row; with it, rows come per TranType, plus each individual Nominal Journal and
		/// Bank Transfer line so their gross amounts can be weighed line by line. Unlike
		/// FetchGridData it returns its result and leaves NominalAccBalance alone.
		/// </summary>
		public double GetNominalBalance(int NominalID, DateTime ReconcileDate,bool CurrentYearOnly,bool boolMultiCurrency)
		{
			if (NominalID == 0)
				return 0;
			string strSqlCommand = "";
			double dblTemp=0;
			double dblibCr=0;
			double dblibDr=0;
			double dblTemp1=0;
			SqlDataReader sqlRead=null;
			Cursor.Current = Cursors.WaitCursor;

			try
			{
				sqlComm =new SqlCommand();
				sqlComm.Connection = sqlConn;
				if(sqlConn.State==ConnectionState.Open)
				{
					sqlConn.Close();
				}
				sqlConn.Open();
				if (boolMultiCurrency)
				{
					if (CurrentYearOnly)
					{
						//current year only balances
						strSqlCommand = "SELECT Sum(Credit) Credit, Sum(Debit) Debit,Sum(ConvCredit) ConvCredit, Sum(ConvDebit) ConvDebit,0 as ConvGrossAmount,0 as ConvGrossAmount1,TranType ";
						strSqlCommand += "FROM Journal WHERE ";
						strSqlCommand += "TranSubType <> 'Control' AND NominalID = @NominalID AND ";
						strSqlCommand += "TranDate <= @TranDate AND YearFlag = 'C' ";
						strSqlCommand += "and TranType not in ('Purchase Invoice','Purchase Credit Note','Purchase Journal','Payment','Bank Transfer','Nominal Journal') ";
						strSqlCommand += "Group by TranType ";
						strSqlCommand += "Union All ";
						strSqlCommand += "SELECT Sum(Credit) Credit, Sum(Debit) Debit,Sum(ConvCredit) ConvCredit, Sum(ConvDebit) ConvDebit,0 as ConvGrossAmount,0 as ConvGrossAmount1,TranType ";
						strSqlCommand += "FROM Journal WHERE ";
						strSqlCommand += "TranSubType <> 'Control' AND NominalID = @NominalID AND ";
						strSqlCommand += "TranDate <= @TranDate AND YearFlag = 'C' ";
						strSqlCommand += "and TranType in ('Purchase Invoice','Purchase Credit Note','Purchase Journal','Payment') ";
						strSqlCommand += "Group by TranType ";
						strSqlCommand +="Union All ";
						strSqlCommand +="SELECT Credit, Debit,ConvCredit, ConvDebit,ConvGrossAmount,ConvGrossAmount1,TranType ";
						strSqlCommand += "FROM Journal WHERE ";
						strSqlCommand += "NominalID = @NominalID AND ";
						strSqlCommand += "TranDate <= @TranDate AND YearFlag = 'C' ";
						strSqlCommand += "and TranType in ('Nominal Journal','Bank Transfer') ";
					}
					else
					{
						strSqlCommand = "SELECT Sum(Credit) Credit, Sum(Debit) Debit,Sum(ConvCredit) ConvCredit, Sum(ConvDebit) ConvDebit,0 as ConvGrossAmount,0 as ConvGrossAmount1,TranType ";
						strSqlCommand += "FROM Journal WHERE ";
						strSqlCommand += "TranSubType <> 'Control' AND NominalID = @NominalID AND ";
						strSqlCommand += "TranDate <= @TranDate ";
						strSqlCommand += "and TranType not in ('Purchase Invoice','Purchase Credit Note','Purchase Journal','Payment','Bank Transfer','Nominal Journal') ";
						strSqlCommand += "Group by TranType ";
						strSqlCommand += "Union All ";
						strSqlCommand += "SELECT Sum(Credit) Credit, Sum(Debit) Debit,Sum(ConvCredit) ConvCredit, Sum(ConvDebit) ConvDebit,0 as ConvGrossAmount,0 as ConvGrossAmount1,TranType ";
						strSqlCommand += "FROM Journal WHERE ";
						strSqlCommand += "TranSubType <> 'Control' AND NominalID = @NominalID AND ";
						strSqlCommand += "TranDate <= @TranDate ";
						strSqlCommand += "and TranType in ('Purchase Invoice','Purchase Credit Note','Purchase Journal','Payment') ";
						strSqlCommand += "Group by TranType ";
						strSqlCommand +="Union All ";
						strSqlCommand +="SELECT Credit, Debit,ConvCredit, ConvDebit,ConvGrossAmount,ConvGrossAmount1,TranType ";
						strSqlCommand += "FROM Journal WHERE ";
						strSqlCommand += "NominalID = @NominalID AND ";
						strSqlCommand += "TranDate <= @TranDate ";
						strSqlCommand += "and TranType in ('Nominal Journal','Bank Transfer') ";
					}
				}
				else
				{
					if (CurrentYearOnly)
					{
						//current year only balances
						strSqlCommand = "SELECT Sum(Credit) Credit, Sum(Debit) Debit ";
						strSqlCommand += "FROM Journal WHERE ";
						strSqlCommand += "TranSubType <> 'Control' AND NominalID = @NominalID AND ";
						strSqlCommand += "TranDate <= @TranDate AND YearFlag = 'C' ";
						strSqlCommand += "and TranType not in ('Purchase Invoice','Purchase Credit Note','Purchase Journal','Payment','Bank Transfer') ";
						strSqlCommand += "Union All ";
						// Purchase, payment and bank-transfer types contribute their converted
						// sums, aliased Credit and Debit so the loop reads both halves the same
						// way. With no GROUP BY, each SELECT always returns one row, holding NULL
						// sums when nothing matches; these read as 0.
						strSqlCommand += "SELECT Sum(ConvCredit) Credit, Sum(ConvDebit) Debit ";
						strSqlCommand += "FROM Journal WHERE ";
						strSqlCommand += "TranSubType <> 'Control' AND NominalID = @NominalID AND ";
						strSqlCommand += "TranDate <= @TranDate AND YearFlag = 'C' ";
						strSqlCommand += "and TranType in ('Purchase Invoice','Purchase Credit Note','Purchase Journal','Payment','Bank Transfer') ";
					}
					else
					{
						strSqlCommand = "SELECT Sum(Credit) Credit, Sum(Debit) Debit ";
						strSqlCommand += "FROM Journal WHERE ";
						strSqlCommand += "TranSubType <> 'Control' AND NominalID = @NominalID AND ";
						strSqlCommand += "TranDate <= @TranDate ";
						strSqlCommand += "and TranType not in ('Purchase Invoice','Purchase Credit Note','Purchase Journal','Payment','Bank Transfer') ";
						strSqlCommand += "Union All ";
						strSqlCommand += "SELECT Sum(ConvCredit) Credit, Sum(ConvDebit) Debit ";
						strSqlCommand += "FROM Journal WHERE ";
						strSqlCommand += "TranSubType <> 'Control' AND NominalID = @NominalID AND ";
						strSqlCommand += "TranDate <= @TranDate ";
						strSqlCommand += "and TranType in ('Purchase Invoice','Purchase Credit Note','Purchase Journal','Payment','Bank Transfer') ";
					}

				}
				sqlComm.Parameters.Clear();
				sqlComm.CommandText = strSqlCommand;
				sqlComm.Parameters.Add(new SqlParameter("@NominalID",SqlDbType.Int));
				sqlComm.Parameters["@NominalID"].Value = NominalID;
				sqlComm.Parameters.Add(new SqlParameter("@TranDate",SqlDbType.DateTime));
				sqlComm.Parameters["@TranDate"].Value = ReconcileDate;
				sqlRead= sqlComm.ExecuteReader();
				string strTranType;
				dblTemp=0;
				while( sqlRead.Read() )
				{			
					if (boolMultiCurrency)
					{
						dblibCr = 0;
						dblibDr = 0;
						strTranType = sqlRead["TranType"].ToString();
						// Receipts prefer the converted sums. Any value that is still zero falls
						// back to Credit/Debit, so every other type, which starts at zero, always
						// uses Credit/Debit.
						if (strTranType == "Receipt")
						{
							dblibDr = SetDoubleValue(sqlRead["ConvDebit"]);
							dblibCr = SetDoubleValue(sqlRead["ConvCredit"]);
						}
						if (dblibDr == 0)
							dblibDr = SetDoubleValue(sqlRead["Debit"]);
						if (dblibCr == 0)
							dblibCr = SetDoubleValue(sqlRead["Credit"]);
						dblTemp1 = 0;
						// For each Nominal Journal or Bank Transfer line, ConvGrossAmount1, or
						// else ConvGrossAmount, replaces the debit or credit when it is non-zero.
						// Example: Debit 100, ConvGrossAmount1 0 and ConvGrossAmount 90 add 90;
						// with no gross amount, the 100 is added.
						if (strTranType == "Nominal Journal" || strTranType =="Bank Transfer")
						{
							dblTemp1 = SetDoubleValue(sqlRead["ConvGrossamount1"]);
							if (dblTemp1 == 0)
								dblTemp1 = SetDoubleValue(sqlRead["ConvGrossamount"]);
							if (dblTemp1 != 0)
							{
								if (dblibDr != 0)
									dblTemp += dblTemp1;
								if (dblibCr != 0)
									dblTemp -= dblTemp1;
							}
							else
							{
								if (dblibDr != 0)
									dblTemp += dblibDr;
								if (dblibCr != 0)
									dblTemp -= dblibCr;
							}
						}
						else
						{
							if (dblibDr != 0)
								dblTemp += dblibDr;
							if (dblibCr != 0)
								dblTemp -= dblibCr;
						}
					}
					else
					{
						// Single-currency mode nets each of the two summed rows as Debit minus
						// Credit.
						dblibDr = SetDoubleValue(sqlRead["Debit"]);
						dblibCr = SetDoubleValue(sqlRead["Credit"]);
				
						if (dblibDr != 0)
							dblTemp += dblibDr;
						if (dblibCr != 0)
							dblTemp -= dblibCr;
					}
				}
				sqlRead.Close();
				sqlComm.Dispose();
				sqlConn.Close();
				Cursor.Current = Cursors.Default;
				return dblTemp;
			}
			catch(SqlException ex)
			{
				this.ErrorMsg = ex.ToString();
				if (sqlRead != null)
					sqlRead.Close();
				sqlComm.Dispose();
				sqlConn.Close();
				Cursor.Current = Cursors.Default;
				return 0;
			}
		}

		/// <summary>
		/// Queries one DocNo's receipt lines for the account directly: "Analysis" lines when
		/// strReverse is "Yes", "Master Control" lines otherwise. It writes each line into the row
		/// buffer fields in turn, so the last line returned is what remains. Unlike the
		/// two-argument overload it reads the database itself, and it takes converted amounts
		/// without falling back to Credit/Debit. An empty DocNo returns without touching the
		/// fields.
		/// </summary>
		private void GetSingleReceipt(int NominalID, string strDocNo, DateTime ReconcileDate, string strReverse)
		{
			if (strDocNo =="")
				return;
			string strSqlCommand;
			System.Data.DataSet dsSingReceipt = new System.Data.DataSet();
			// A separate connection lets this run while a reader is open on the shared one.
			SqlConnection sqlNConn = new SqlConnection(this.Connection.ConnectionString);		
			if(sqlNConn.State==ConnectionState.Open)
			{
				sqlNConn.Close();
			}
			
			sqlNConn.Open();

			SqlCommand sqlNComm= new SqlCommand();
			sqlNComm.Connection = sqlNConn;

			try
			{			
				strSqlCommand = "Select J.ID,J.TranID,J.DocDate,J.TranType,J.DocNo,J.RefNo, ";
				strSqlCommand += "J.Narration,CAST(FLOOR(CAST(J.Reconciledate AS Float)) AS DateTime) as ReconcileDate,J.Reconciled, ";
				strSqlCommand += "Sum(J.Credit) as Credit,Sum(J.Debit) as Debit,Sum(J.ConvCredit) as ConvCredit,Sum(J.ConvDebit) as ConvDebit,";
				strSqlCommand += "Sum(J.VATAmount) as VATAmount,Sum(J.ConvVATAmount) as ConvVATAmount, ";
				strSqlCommand += "N.Name from Journal J ";
				strSqlCommand += "Left Join Client C on J.ClientID=C.ID ";
				strSqlCommand += "Left Join Name N on C.NameID=N.ID ";
				if (strReverse == "Yes")
				{
					strSqlCommand += "where J.trantype='Receipt' and J.TranSubtype='Analysis' ";
					strSqlCommand += "and J.NominalID=@NominalID and J.DocNo=@DocNo and J.DocDate <= @TranDate ";
				}
				else
				{
					strSqlCommand += "where J.trantype='Receipt' and J.TranSubtype='Master Control' ";
					strSqlCommand += "and J.NominalID=@NominalID and J.DocNo=@DocNo and J.DocDate <= @TranDate ";
				}
				strSqlCommand += "Group by J.ID,J.TranID,J.DocDate,J.TranType,J.DocNo,J.RefNo, ";
				strSqlCommand += "J.Narration,CAST(FLOOR(CAST(J.Reconciledate AS Float)) AS DateTime),J.Reconciled,N.Name ";

				SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(strSqlCommand,sqlNConn);
	
				sqlDataAdapter.SelectCommand.Parameters.Add(new SqlParameter("@NominalID",SqlDbType.Int));
				sqlDataAdapter.SelectCommand.Parameters["@NominalID"].Value = NominalID;
				sqlDataAdapter.SelectCommand.Parameters.Add(new SqlParameter("@DocNo",SqlDbType.VarChar));
				sqlDataAdapter.SelectCommand.Parameters["@DocNo"].Value = strDocNo;
				sqlDataAdapter.SelectCommand.Parameters.Add(new SqlParameter("@TranDate",SqlDbType.DateTime));
				sqlDataAdapter.SelectCommand.Parameters["@TranDate"].Value = ReconcileDate;

				sqlDataAdapter.Fill(dsSingReceipt);
				sqlDataAdapter.Dispose();

				int intMax = dsSingReceipt.Tables[0].Rows.Count;
				for(int j=0;j<=intMax-1;j++)
				{
					intpID = Convert.ToInt32(dsSingReceipt.Tables[0].Rows[j]["ID"]);
					intpTranID = Convert.ToInt32(dsSingReceipt.Tables[0].Rows[j]["TranID"]);
					dtpTranDate = Convert.ToDateTime(dsSingReceipt.Tables[0].Rows[j]["DocDate"]);
					strpTranType = Convert.ToString(dsSingReceipt.Tables[0].Rows[j]["TranType"]);
					strpDocNo = Convert.ToString(dsSingReceipt.Tables[0].Rows[j]["DocNo"]);
					strpRefNo = Convert.ToString(dsSingReceipt.Tables[0].Rows[j]["RefNo"]);
					dblpTempCr = SetDoubleValue(dsSingReceipt.Tables[0].Rows[j]["Credit"]);
					dblpTempDr = SetDoubleValue(dsSingReceipt.Tables[0].Rows[j]["Debit"]);
					dblTempCuCr = SetDoubleValue(dsSingReceipt.Tables[0].Rows[j]["ConvCredit"]);
					dblTempCuDr = SetDoubleValue(dsSingReceipt.Tables[0].Rows[j]["ConvDebit"]);
							
					if (dblTempCuCr != 0)
						dblCurrency = dblTempCuCr;
					if (dblTempCuDr != 0)
						dblCurrency = dblTempCuDr;

					strpNarration = Convert.ToString(dsSingReceipt.Tables[0].Rows[j]["Narration"]);
					if (strpNarration.Trim() == "")
						strpNarration = Convert.ToString(dsSingReceipt.Tables[0].Rows[j]["Name"]);
					else
					{
						if (Convert.ToString(dsSingReceipt.Tables[0].Rows[j]["Name"]) != "")
							strpNarration = Convert.ToString(dsSingReceipt.Tables[0].Rows[j]["Name"]) + " - " + strpNarration;
					}
					if (dsSingReceipt.Tables[0].Rows[j]["ReconcileDate"] == System.DBNull.Value)
						dtpReconcileDate = Convert.ToDateTime(null);
					else
						dtpReconcileDate = Convert.ToDateTime(dsSingReceipt.Tables[0].Rows[j]["ReconcileDate"]);
					boolpReconciled = false;
					if (dsSingReceipt.Tables[0].Rows[j]["Reconciled"] == System.DBNull.Value)
						boolpReconciled = false;
					else if (Convert.ToString(dsSingReceipt.Tables[0].Rows[j]["Reconciled"]) == "No")
						boolpReconciled = false;
					else if (Convert.ToString(dsSingReceipt.Tables[0].Rows[j]["Reconciled"]) == "Yes")
						boolpReconciled = true;
				}
				dsSingReceipt.Dispose();
				sqlNComm.Dispose();
				sqlNConn.Close();
			}
			catch(SqlException ex)
			{
				this.ErrorMsg = ex.ToString();
				dsSingReceipt.Dispose();
				sqlNComm.Dispose();
				sqlNConn.Close();
				Cursor.Current = Cursors.Default;
			}
		}


		/// <summary>
		/// Returns true when more than one "Master Control" receipt line carries this DocNo. The
		/// count spans all nominal accounts and dates, since the query filters on DocNo alone. An
		/// empty DocNo, or a SqlException (with its text in ErrorMsg), gives false.
		/// </summary>
		private bool IsMultipleReceipt(string strDocNo)
		{
			bool bolIsMulti = false;
			if (strDocNo =="")
				return bolIsMulti;
			string strSqlCommand;
			System.Data.DataSet dsSingReceipt = new System.Data.DataSet();
			// Uses its own connection because FetchGridData calls this while its reader still
			// holds the shared one.
			SqlConnection sqlNConn = new SqlConnection(this.Connection.ConnectionString);		
			if(sqlNConn.State==ConnectionState.Open)
			{
				sqlNConn.Close();
			}
			
			sqlNConn.Open();

			SqlCommand sqlNComm= new SqlCommand();
			sqlNComm.Connection = sqlNConn;

			try
			{			
				strSqlCommand = "Select DocNo from Journal ";
				strSqlCommand += "where trantype='Receipt' and TranSubtype='Master Control' ";
				strSqlCommand += "and DocNo=@DocNo ";

				SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(strSqlCommand,sqlNConn);
	
				sqlDataAdapter.SelectCommand.Parameters.Add(new SqlParameter("@DocNo",SqlDbType.VarChar));
				sqlDataAdapter.SelectCommand.Parameters["@DocNo"].Value = strDocNo;

				sqlDataAdapter.Fill(dsSingReceipt);
				sqlDataAdapter.Dispose();

				int intMax = dsSingReceipt.Tables[0].Rows.Count;
				if (intMax>1)
					bolIsMulti = true;
				dsSingReceipt.Dispose();
				sqlNComm.Dispose();
				sqlNConn.Close();
				return bolIsMulti;

			}
			catch(SqlException ex)
			{
				this.ErrorMsg = ex.ToString();
				dsSingReceipt.Dispose();
				sqlNComm.Dispose();
				sqlNConn.Close();
				Cursor.Current = Cursors.Default;
				return bolIsMulti;
			}
		}

		/// <summary>
		/// Caches every receipt line for the account up to ReconcileDate, one row per Journal line
		/// because ID is in the GROUP BY: "Master Control" lines go into dsSingleReceipt and
		/// "Analysis" lines into dsSingleReceiptReverse. Both DataSets are replaced on each call.
		/// Any exception is swallowed after the connection is closed, leaving any DataSet not yet
		/// filled without tables.
		/// </summary>
		private void FillSingleReceipt(int NominalID, DateTime ReconcileDate)
		{
			dsSingleReceipt = new System.Data.DataSet();
			dsSingleReceiptReverse = new System.Data.DataSet();
			string strSqlCommand;
			SqlConnection sqlNConn = new SqlConnection(this.Connection.ConnectionString);		
			if(sqlNConn.State==ConnectionState.Open)
			{
				sqlNConn.Close();
			}
			
			sqlNConn.Open();
			
			try
			{			
				// Apostrophes in DocNo are stored as the literal text chr(39) so that
				// GetSingleReceipt can put the DocNo inside a quoted DataTable.Select filter; it
				// applies the same replacement to the value it searches for.
				strSqlCommand = "Select J.ID,J.TranID,J.DocDate,J.TranType,Replace(J.Docno,char(39),'chr(39)') as DocNo,J.RefNo, ";
				strSqlCommand += "J.Narration,CAST(FLOOR(CAST(J.Reconciledate AS Float)) AS DateTime) as ReconcileDate,J.Reconciled, ";
				strSqlCommand += "Sum(J.Credit) as Credit,Sum(J.Debit) as Debit,Sum(J.ConvCredit) as ConvCredit,Sum(J.ConvDebit) as ConvDebit,";
				strSqlCommand += "Sum(J.VATAmount) as VATAmount,Sum(J.ConvVATAmount) as ConvVATAmount, ";
				strSqlCommand += "N.Name from Journal J ";
				strSqlCommand += "Left Join Client C on J.ClientID=C.ID ";
				strSqlCommand += "Left Join Name N on C.NameID=N.ID ";
				strSqlCommand += "where J.trantype='Receipt' and J.TranSubtype='Master Control' ";
				strSqlCommand += "and J.NominalID=@NominalID and J.DocDate <= @TranDate ";
				strSqlCommand += "Group by J.ID,J.TranID,J.DocDate,J.TranType,J.DocNo,J.RefNo, ";
				strSqlCommand += "J.Narration,CAST(FLOOR(CAST(J.Reconciledate AS Float)) AS DateTime),J.Reconciled,N.Name ";

				SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(strSqlCommand,sqlNConn);
	
				sqlDataAdapter.SelectCommand.Parameters.Add(new SqlParameter("@NominalID",SqlDbType.Int));
				sqlDataAdapter.SelectCommand.Parameters["@NominalID"].Value = NominalID;
				sqlDataAdapter.SelectCommand.Parameters.Add(new SqlParameter("@TranDate",SqlDbType.DateTime));
				sqlDataAdapter.SelectCommand.Parameters["@TranDate"].Value = ReconcileDate;

				sqlDataAdapter.Fill(dsSingleReceipt);
				sqlDataAdapter.Dispose();

				if(sqlNConn.State==ConnectionState.Open)
				{
					sqlNConn.Close();
				}
			
				sqlNConn.Open();

				SqlDataAdapter sqlRDataAdapter = null;
				strSqlCommand = "Select J.ID,J.TranID,J.DocDate,J.TranType,Replace(J.Docno,char(39),'chr(39)') as DocNo,J.RefNo, ";
				strSqlCommand += "J.Narration,CAST(FLOOR(CAST(J.Reconciledate AS Float)) AS DateTime) as ReconcileDate,J.Reconciled, ";
				strSqlCommand += "Sum(J.Credit) as Credit,Sum(J.Debit) as Debit,Sum(J.ConvCredit) as ConvCredit,Sum(J.ConvDebit) as ConvDebit,";
				strSqlCommand += "Sum(J.VATAmount) as VATAmount,Sum(J.ConvVATAmount) as ConvVATAmount, ";
				strSqlCommand += "N.Name from Journal J ";
				strSqlCommand += "Left Join Client C on J.ClientID=C.ID ";
				strSqlCommand += "Left Join Name N on C.NameID=N.ID ";
				strSqlCommand += "where J.trantype='Receipt' and J.TranSubtype='Analysis' ";
				strSqlCommand += "and J.NominalID=@NominalID and J.DocDate <= @TranDate ";
				strSqlCommand += "Group by J.ID,J.TranID,J.DocDate,J.TranType,J.DocNo,J.RefNo, ";
				strSqlCommand += "J.Narration,CAST(FLOOR(CAST(J.Reconciledate AS Float)) AS DateTime),J.Reconciled,N.Name ";

				sqlRDataAdapter = new SqlDataAdapter(strSqlCommand,sqlNConn);

				sqlRDataAdapter.SelectCommand.Parameters.Add(new SqlParameter("@NominalID",SqlDbType.Int));
				sqlRDataAdapter.SelectCommand.Parameters["@NominalID"].Value = NominalID;
				sqlRDataAdapter.SelectCommand.Parameters.Add(new SqlParameter("@TranDate",SqlDbType.DateTime));
				sqlRDataAdapter.SelectCommand.Parameters["@TranDate"].Value = ReconcileDate;

				sqlRDataAdapter.Fill(dsSingleReceiptReverse);
				sqlRDataAdapter.Dispose();
				sqlNConn.Close();
			}
			catch
			{
				sqlNConn.Close();
			}	
		}

		/// <summary>
		/// Looks up this DocNo in the cached DataSets and writes each matching line into the row
		/// buffer in turn, so after the loop the fields hold the last match. When nothing matches,
		/// the fields are left unchanged. FillSingleReceipt must already have run for the same
		/// account and date.
		/// </summary>
		private void GetSingleReceipt(string strDocNo, string strReverse)
		{
			if (strDocNo =="")
				return;
			bool strChange =false;
			// Encodes apostrophes the same way FillSingleReceipt stored them, because a raw
			// apostrophe would end the quoted literal in the Select filter; strChange records that
			// the displayed DocNo must be turned back.
			if (strDocNo.IndexOf("'")>=0)
			{	
				strDocNo = strDocNo.Replace("'", "chr(39)");
				strChange =true;
			}
			System.Data.DataRow[] dr =null;
			// Reversed rows are looked up among the "Analysis" lines and all others among the
			// "Master Control" lines, matching how FetchGridData labels them.
			if (strReverse == "Yes")
				dr = dsSingleReceiptReverse.Tables[0].Select("DocNo='"+strDocNo+"'");
			else
				dr = dsSingleReceipt.Tables[0].Select("DocNo='"+strDocNo+"'");
			int intMax = dr.Length; 
			if (intMax<0)
				return;
			else 
			{
				for(int j=0;j<=intMax-1;j++)
				{
					intpID = Convert.ToInt32(dr[j]["ID"]);
					intpTranID = Convert.ToInt32(dr[j]["TranID"]);
					dtpTranDate = Convert.ToDateTime(dr[j]["DocDate"]);
					strpTranType = Convert.ToString(dr[j]["TranType"]);
					strpDocNo = strDocNo;
					if (strChange)
						strpDocNo = strpDocNo.Replace("chr(39)","'");
					strpRefNo = Convert.ToString(dr[j]["RefNo"]);
					dblpTempCr = SetDoubleValue(dr[j]["Credit"]);
					dblpTempDr = SetDoubleValue(dr[j]["Debit"]);
					dblTempCuCr = SetDoubleValue(dr[j]["ConvCredit"]);
					dblTempCuDr = SetDoubleValue(dr[j]["ConvDebit"]);
					// Zero converted amounts fall back to Credit/Debit, so for a line without
					// conversion dblCurrency equals the line's own amount. Example: Debit 100 and
					// no ConvDebit give dblCurrency 100, and the swap in FetchGridData then shows
					// Debit 100 and Currency 100.
					if (dblTempCuCr == 0)
						dblTempCuCr = SetDoubleValue(dr[j]["Credit"]);
					if (dblTempCuDr == 0)
						dblTempCuDr = SetDoubleValue(dr[j]["Debit"]);
				
					if (dblTempCuCr != 0)
						dblCurrency = dblTempCuCr;
					if (dblTempCuDr != 0)
						dblCurrency = dblTempCuDr;
					 
					strpNarration = Convert.ToString(dr[j]["Narration"]);
					if (strpNarration.Trim() == "")
						strpNarration = Convert.ToString(dr[j]["Name"]);
					else
					{
						if (Convert.ToString(dr[j]["Name"]) != "")
							strpNarration = Convert.ToString(dr[j]["Name"]) + " - " + strpNarration;
					}
					if (dr[j]["ReconcileDate"] == System.DBNull.Value)
						dtpReconcileDate = Convert.ToDateTime(null);
					else
						dtpReconcileDate = Convert.ToDateTime(dr[j]["ReconcileDate"]);
					boolpReconciled = false;
					if (dr[j]["Reconciled"] == System.DBNull.Value)
						boolpReconciled = false;
					else if (Convert.ToString(dr[j]["Reconciled"]) == "No")
						boolpReconciled = false;
					else if (Convert.ToString(dr[j]["Reconciled"]) == "Yes")
						boolpReconciled = true;
				}
			}
		}

		/// <summary>
		/// Converts a database value to double and returns 0 when the conversion throws, which
		/// covers DBNull values and NULL sums.
		/// </summary>
		private double SetDoubleValue(object Val)
		{
			double dblTemp = 0;
			try
			{
				dblTemp = Convert.ToDouble(Val);
			}
			catch{}
			return dblTemp;
		}

		/// <summary>
		/// Same pattern for dates: a failed conversion, such as DBNull, gives DateTime.MinValue,
		/// the class's "no date" marker.
		/// </summary>
		private DateTime SetDateTimeValue(object Val)
		{
			DateTime dtTemp = new DateTime(1,1,1);
			try
			{
				dtTemp = Convert.ToDateTime(Val);
			}
			catch{}
			return dtTemp;
		}
		
		/// <summary>
		/// Same pattern for integers: a failed conversion gives 0.
		/// </summary>
		private int SetIntegerValue(object Val)
		{
			int intTemp = 0;
			try
			{
				intTemp = Convert.ToInt32(Val);
			}
			catch{}
			return intTemp;
		}

		/// <summary>
		/// Registers a UserLock with code "BT" and unit 0 for UserID on the same connection, and
		/// returns whether Insertlock succeeded. On refusal, ErrorMsg becomes the lock's own
		/// message followed by a line break and "is already working on Bank Transfer". Any
		/// exception gives false, with its text in ErrorMsg.
		/// </summary>
		public bool SetLock() 
		{ 
			try
			{
				bool isSuccess; 
				UserLock lock1 =new UserLock(); 
				lock1.Connection = Connection; 
				lock1.UserID = UserID; 
				lock1.LockCode = "BT"; 
				lock1.LockUNO = 0; 
				isSuccess= lock1.Insertlock(); 
				if (!isSuccess) 
				{ 
					this.ErrorMsg=lock1.ErrorMsg + "\nis already working on Bank Transfer"; 
				}
                return isSuccess;
			}
			catch(Exception ex)
			{
				this.ErrorMsg=ex.ToString();
				return false;
			}
		} 

		/// <summary>
		/// Builds a UserLock with the same code, unit 0 and UserID as SetLock and returns
		/// Releaselock's result; any exception gives false, with its text in ErrorMsg.
		/// </summary>
		public bool ReleaseLock()
		{
			try
			{
				UserLock lock1 =new UserLock();
				lock1.Connection = Connection;
				lock1.UserID = UserID;
				lock1.LockCode = "BT";
				lock1.LockUNO = 0;
				return lock1.Releaselock();
			}
			catch(Exception ex)
			{
				this.ErrorMsg=ex.ToString();
				return false;
			}
		}

		#region Properties

	    /// <summary>
	    /// Exposes the running balance that FetchGridData adds into; set it to 0 before a fetch to
	    /// get that fetch's balance alone.
	    /// </summary>
	    public double NominalAccBalance
		 {
			 get {return dblAccountBal;}  
		     set {dblAccountBal = value;} 
		} 
		
		public double OutstandingPayment
		{
			get {return dblOutPayment;}  
		    set {dblOutPayment = value;}  
		}

		public double OutstandingReceipt
		{
			get {return dblOutReceipt;}  
		    set {dblOutReceipt = value;}  
		}

		public double ReconciledBalance
		{
			get {return dblReconciledBal;}  
		    set {dblReconciledBal = value;}  
		}

		public int UserID
		{
		 get {return intUserID;}  
		 set {intUserID = value;}  
		}

		/// <summary>
		/// Must be set before any database method runs. The helpers open their own connections from
		/// its ConnectionString, and the main methods open and close this one themselves.
		/// </summary>
		public SqlConnection Connection
		{
		 get {return sqlConn;}  
		 set {sqlConn = value;}  
		}

		public string ErrorMsg
		{
			get {return strErrMsg;}  
			set {strErrMsg = value;}  
		}

		#endregion
	}
}
