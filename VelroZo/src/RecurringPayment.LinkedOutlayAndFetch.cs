/*
 * Stores and reads the data behind the RecurringPayment class. One method inserts a marked-up
 * linked-outlay row into RecurringWIP, and four read methods fetch master payments from JOURNAL,
 * one recurring journal record into fields, that record's analysis lines, and its linked-outlay
 * rows. All of them share the instance's sqlConn and sqlComm. When boolInTran is set, every method
 * except FetchGridData reuses the caller's command and transaction and leaves the connection open;
 * otherwise each one opens, uses and closes the connection itself. FetchData sets intTranID, which
 * FetchNominalAnalysisData filters on. InsertLinkOutlayData stamps rows with intID, which
 * FetchLinkedOutlayData matches through its JournalID argument.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace VelroZo
{
	public partial class RecurringPayment
	{
		/// <summary>
		/// Inserts one linked-outlay row into RecurringWIP for the current recurring record
		/// (intID). It adds dblDefaultMarkupPercent on top of Amount and returns true on success.
		/// It returns false if an exception is caught, in which case the error text is in
		/// strErrMsg. BatchTotal is written unchanged to both BatchTotal and CheckTotal.
		/// </summary>
		public bool InsertLinkOutlayData(int ClientID, int JobID, int CostCentreID, int StaffID,
			int WIPDebitAnalID, int WIPOutlayControlID, double Amount,double BatchTotal,double dblDefaultMarkupPercent, string strNotes)
		{
			string strSQL;
			SqlDataReader sqlDR = null;
			// Each of the two return paths below puts the cursor back to Default.
			Cursor.Current = Cursors.WaitCursor;

			// The batch id is fetched only while intWIPBatchID is not positive, so later calls on
			// the same instance put their rows in the same batch. The call runs before the
			// transaction block below and uses whatever sqlComm holds at that moment.
			if (intWIPBatchID <= 0) intWIPBatchID = Functions.GetMaxID(sqlComm, "LastLinkedOutlayBatchID");
			double CostNetAmount=0;
			double dblMarkupAmount=0;
			// Markup is a percentage of Amount. For example, Amount 200 at 15% gives 200 +
			// 200*15*0.01 = 230, and the markup amount on the next line is 230 - 200 = 30.
			CostNetAmount = Amount+(Amount*dblDefaultMarkupPercent*0.01); 
			dblMarkupAmount = CostNetAmount - Amount;
			try
			{
				// When no outer transaction is active, this method owns one. It opens a fresh
				// connection, starts a transaction and binds a new command to both. When
				// boolInTran is true, the caller's sqlComm must already carry its connection and
				// transaction.
				if (!boolInTran)
				{
					// Closing first ensures that BeginTransaction runs on a connection this method
					// has just opened itself.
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

				// Columns and values are matched by parameter name, so a new column needs an entry
				// in both lists and a matching parameter below.
				strSQL = "INSERT INTO RecurringWIP (TranType, TranSubType, BatchID, BatchNo, YrPrefix, StaffID, ";
				strSQL += "PostDate, RefNo, BatchTotal, CheckTotal, ChequeNo, Narration, ";
				strSQL += "TranDate, ClientID, JobID, CostCentreID, WIPDrID, WIPCrID, Units, Rate,  ";
				strSQL += "NetAmount, GrossAmount, VATCode, VATRate, VATAmount, Passed, HeaderPassed, ";
				strSQL += "ExpenseType, LinkedOutlayRefID, CreatedBy, CreatedOn,CostNetAmount,CostGrossAmount,CostVATAmount,MarkupPercent,MarkupAmount) ";

				strSQL += "VALUES (@TranType, @TranSubType, @BatchID, @BatchNo, @YrPrefix, @StaffID, ";
				strSQL += "@PostDate, @RefNo, @BatchTotal, @CheckTotal, @ChequeNo, @Narration, ";
				strSQL += "@TranDate, @ClientID, @JobID, @CostCentreID, @WIPDrID, @WIPCrID, @Units, @Rate, ";
				strSQL += "@NetAmount, @GrossAmount, @VATCode, @VATRate, @VATAmount, @Passed, @HeaderPassed, ";
				strSQL += "@ExpenseType, @LinkedOutlayRefID, @CreatedBy, @CreatedOn,@CostNetAmount,@CostGrossAmount,@CostVATAmount,@MarkupPercent,@MarkupAmount) ";

				sqlComm.CommandText = strSQL;
				// sqlComm may be a reused command that still holds parameters from an earlier
				// statement, so they are cleared before this statement's set is added.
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
				sqlComm.Parameters.Add(new SqlParameter("@CostGrossAmount", SqlDbType.Float));
				sqlComm.Parameters.Add(new SqlParameter("@CostNetAmount", SqlDbType.Float));
				sqlComm.Parameters.Add(new SqlParameter("@CostVATAmount", SqlDbType.Float));
				sqlComm.Parameters.Add(new SqlParameter("@MarkupPercent", SqlDbType.Float));
				sqlComm.Parameters.Add(new SqlParameter("@MarkupAmount", SqlDbType.Float));
				// These rows are always typed Expense / Linked, and the BatchNo text is built from
				// the batch id. For example, batch 12 gives "Linked Outlay Batch No. 12".
				sqlComm.Parameters["@TranType"].Value = "Expense";
				sqlComm.Parameters["@TranSubType"].Value = "Linked";
				sqlComm.Parameters["@BatchID"].Value = intWIPBatchID;
				sqlComm.Parameters["@BatchNo"].Value = "Linked Outlay Batch No. " + intWIPBatchID.ToString();
				// YrPrefix, PostDate, TranDate and CreatedOn all take the local date at the time
				// of the call, with DateTime.Today giving midnight.
				sqlComm.Parameters["@YrPrefix"].Value = DateTime.Today.Year;
				sqlComm.Parameters["@StaffID"].Value = StaffID;
				sqlComm.Parameters["@PostDate"].Value = DateTime.Today;
				sqlComm.Parameters["@RefNo"].Value = "";
				sqlComm.Parameters["@BatchTotal"].Value = BatchTotal;
				sqlComm.Parameters["@CheckTotal"].Value = BatchTotal;
				sqlComm.Parameters["@ChequeNo"].Value = "";
				// A null strNotes throws here inside the try, so the call ends in the catch block
				// and returns false.
				sqlComm.Parameters["@Narration"].Value = strNotes.Trim();
				sqlComm.Parameters["@TranDate"].Value = DateTime.Today;
				sqlComm.Parameters["@ClientID"].Value = ClientID;
				sqlComm.Parameters["@JobID"].Value = JobID;
				sqlComm.Parameters["@CostCentreID"].Value = CostCentreID;
				sqlComm.Parameters["@WIPDrID"].Value = WIPDebitAnalID;
				sqlComm.Parameters["@WIPCrID"].Value = WIPOutlayControlID;
				// The outlay is stored as a plain amount with no units, rate or VAT.
				sqlComm.Parameters["@Units"].Value = 0;
				sqlComm.Parameters["@Rate"].Value = 0;
				// NetAmount receives the marked-up figure, while GrossAmount and both Cost amounts
				// receive the raw Amount. With 200 at 15%, the row gets NetAmount 230, GrossAmount
				// 200, CostNetAmount 200, MarkupPercent 15 and MarkupAmount 30.
				sqlComm.Parameters["@NetAmount"].Value = CostNetAmount;
				sqlComm.Parameters["@GrossAmount"].Value = Amount;
				sqlComm.Parameters["@VatCode"].Value = "";
				sqlComm.Parameters["@VATRate"].Value = 0;
				sqlComm.Parameters["@VATAmount"].Value = 0;
				sqlComm.Parameters["@Passed"].Value = "Yes";
				sqlComm.Parameters["@HeaderPassed"].Value = "Yes";
				// A positive StaffID marks the outlay as Direct; a StaffID of zero or below marks
				// it as Indirect.
				if (StaffID>0) sqlComm.Parameters["@ExpenseType"].Value = "Direct";
				else sqlComm.Parameters["@ExpenseType"].Value = "Indirect";
				// Links the row to the current recurring record. FetchLinkedOutlayData finds these
				// rows again when passed this id.
				sqlComm.Parameters["@LinkedOutlayRefID"].Value = intID;
				sqlComm.Parameters["@CreatedBy"].Value = intUserID;
                sqlComm.Parameters["@CreatedOn"].Value = DateTime.Today;
				sqlComm.Parameters["@CostGrossAmount"].Value = Amount;
				sqlComm.Parameters["@CostNetAmount"].Value = Amount;
				sqlComm.Parameters["@CostVATAmount"].Value = 0;
				sqlComm.Parameters["@MarkupPercent"].Value = dblDefaultMarkupPercent;
				sqlComm.Parameters["@MarkupAmount"].Value = dblMarkupAmount;
				sqlComm.ExecuteNonQuery();
				
				// Commit and cleanup happen only for a transaction this method started; inside an
				// outer transaction, the caller commits.
				if (!boolInTran)
				{
					sqlTran.Commit();
					sqlComm.Dispose();
					sqlConn.Close();
				}
				Cursor.Current = Cursors.Default;
				return true;
			}
			catch (Exception err)
			{
				// The error text goes to strErrMsg; the fetch methods below write theirs to
				// ErrorMsg instead.
				strErrMsg = err.ToString();
				// Inside an outer transaction, nothing is rolled back or closed here; the caller
				// sees false and handles its own transaction.
				if (!boolInTran)
				{
					if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
					if (sqlDR != null) sqlDR.Close();
					if (sqlComm != null) sqlComm.Dispose();
					sqlConn.Close();
				}
				Cursor.Current = Cursors.Default;
				return false;
			}
		}

		/// <summary>
		/// Returns every JOURNAL row with TranType Payment and sub-type Master Control, with
		/// supplier name and analysis description, as a 12-column DataTable. It returns an empty
		/// table when nothing matches and null after a SqlException. It ignores boolInTran: it
		/// always creates its own command and closes the shared connection before returning.
		/// </summary>
		public DataTable FetchGridData()
		{
			string strSQL, analName;
			SqlDataReader sqlDR = null;
			DataTable dtbl = null;
			Cursor.Current = Cursors.WaitCursor;

			try
			{
				sqlComm = new SqlCommand();
				dtbl = new DataTable();

				sqlComm.Connection = sqlConn;
				if (sqlConn.State == ConnectionState.Closed)
				{
					sqlConn.Open();
				}
				strSQL = "SELECT J.ID, J.TranId, J.TranDate, J.DocNo, J.RefNo, J.PayType, J.TranType, ";
				strSQL += "J.SupplierID, SN.Name SupplierName, J.AnalysisID, N.Description AnalysisDesc, ";
				strSQL += "J.NetAmount, J.VATAmount, J.GrossAmount ";
				strSQL += "FROM JOURNAL J ";
				strSQL += "LEFT OUTER JOIN Supplier S ON J.SupplierID = S.ID ";
				strSQL += "LEFT OUTER JOIN Name SN ON S.NameID = SN.ID ";
				strSQL += "LEFT OUTER JOIN Nominalanalysis N ON J.AnalysisID = N.ID ";
				// This reads the posted JOURNAL table, not RECURRINGJOURNAL, and takes no
				// parameters.
				strSQL += "WHERE J.TranType = 'Payment' AND J.TranSubType = 'Master Control' ";
	
				// The values in each row array below are positional, so they must follow the order
				// of these columns, not the order of the SELECT list.
				dtbl.Columns.Add("ID", System.Type.GetType("System.Int32"));
				dtbl.Columns.Add("TranID", System.Type.GetType("System.Int32"));
				dtbl.Columns.Add("TranDate", System.Type.GetType("System.DateTime"));
				dtbl.Columns.Add("DocNo", System.Type.GetType("System.String"));
				dtbl.Columns.Add("RefNo", System.Type.GetType("System.String"));
				dtbl.Columns.Add("PayType", System.Type.GetType("System.String"));
				dtbl.Columns.Add("TranType", System.Type.GetType("System.String"));
				dtbl.Columns.Add("SupplierName", System.Type.GetType("System.String"));
				dtbl.Columns.Add("NetAmount", System.Type.GetType("System.Double"));
				dtbl.Columns.Add("VATAmount", System.Type.GetType("System.Double"));
				dtbl.Columns.Add("GrossAmount", System.Type.GetType("System.Double"));
				dtbl.Columns.Add("Analysis", System.Type.GetType("System.String"));
                
				sqlComm.CommandText = strSQL;
				sqlDR = sqlComm.ExecuteReader();
				while (sqlDR.Read())
				{
					// A line with no matching analysis row comes back as DBNull from the outer
					// join and is shown as an empty string.
					if (sqlDR["AnalysisDesc"] != DBNull.Value)
						analName = Convert.ToString(sqlDR["AnalysisDesc"]);
					else analName = "";
					
					// SupplierName can also be DBNull when the supplier join finds nothing, and
					// Convert.ToString turns that into an empty string.
					dtbl.Rows.Add(new object[] {Convert.ToInt32(sqlDR["ID"]),
						Convert.ToInt32(sqlDR["TranID"]),
						Convert.ToDateTime(sqlDR["TranDate"]),
						Convert.ToString(sqlDR["DocNo"]),
						Convert.ToString(sqlDR["RefNo"]),
						Convert.ToString(sqlDR["PayType"]),
						Convert.ToString(sqlDR["TranType"]),
						Convert.ToString(sqlDR["SupplierName"]),
						Convert.ToDouble(sqlDR["NetAmount"]),
						Convert.ToDouble(sqlDR["VATAmount"]),
						Convert.ToDouble(sqlDR["GrossAmount"]),
						analName});
				}
				// The reader is closed before the command and connection so that nothing is left
				// holding the connection.
				sqlDR.Close();
				sqlComm.Dispose();
				sqlConn.Close();
				
				Cursor.Current = Cursors.Default;
				return dtbl;
			}
			catch (SqlException err)
			{
				// Callers tell a failure apart from an empty result by the null return, and then
				// read ErrorMsg.
				ErrorMsg = err.ToString();
				if (sqlDR != null) sqlDR.Close();
				sqlComm.Dispose();
				sqlConn.Close();
				Cursor.Current = Cursors.Default;
				return null;
			}
		}

		/// <summary>
		/// Loads the RECURRINGJOURNAL record whose ID is intID into the instance fields. Supplier
		/// code and name come from joins. Returns true if found; otherwise returns false with
		/// ErrorMsg set to "No Record Found" or to the SqlException text.
		/// </summary>
		public bool FetchData() 
		{
			string strSQL;
			SqlDataReader sqlDR = null;
			Cursor.Current = Cursors.WaitCursor;

			try
			{
				// Inside an outer transaction, the caller's sqlComm is reused so the query runs
				// under that transaction.
				if (!boolInTran)
				{
					sqlComm = new SqlCommand();
					sqlComm.Connection = sqlConn;
				}
				strSQL = "SELECT J.ID, J.TranID, J.TranDate, J.DocNo, J.RefNo, J.PayType, J.TranType, J.SupplierID, ";
				strSQL += "S.Code SupplierCode, SN.Name SupplierName, J.NominalID, N.Description NomDesc, ";
				strSQL += "J.AnalysisID, NA.Description AnalDesc, J.Debit, J.Credit, J.NetAmount, J.VATAmount, ";
				strSQL += "J.GrossAmount, J.Narration, J.HeaderNarration, J.VATID, J.VATCode, J.VATRate, J.AutoAllocate, J.FirstEntry, ";
				strSQL += "J.NoOfEntries, J.Frequency, J.LastEntry, J.EntriesPosted, J.PutOnHold ";
				strSQL += "FROM RECURRINGJOURNAL J ";
				strSQL += "LEFT OUTER JOIN Supplier S ON J.SupplierID = S.ID ";
				strSQL += "LEFT OUTER JOIN Name SN ON S.NameID = SN.ID ";
				strSQL += "LEFT OUTER JOIN Nominalanalysis N ON J.NominalID = N.ID ";
				strSQL += "LEFT OUTER JOIN Nominalanalysis NA ON J.AnalysisID = NA.ID ";
				strSQL += "WHERE J.ID = @ID ";

				sqlComm.CommandText = strSQL;
				sqlComm.Parameters.Clear();
				sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
				// intID is the lookup key and is also overwritten below with the ID read back.
				sqlComm.Parameters["@ID"].Value = intID;

				// Inside a transaction the connection is already open, so it is opened here only
				// when it is closed.
				if (sqlConn.State == ConnectionState.Closed)
				{
					sqlConn.Open();
				}
				sqlDR = sqlComm.ExecuteReader();

				// Only the first row is read, since the filter is on the record ID.
				if (sqlDR.Read())
				{
					intID = Convert.ToInt32(sqlDR["ID"]);
					// intTranID read here is the key FetchNominalAnalysisData uses to find this
					// record's analysis lines.
					intTranID = Convert.ToInt32(sqlDR["TranID"]);
					strRefNo = Convert.ToString(sqlDR["RefNo"]);
					strPayType = Convert.ToString(sqlDR["PayType"]);
					intSupplierID = Convert.ToInt32(sqlDR["SupplierID"]);
					strSupplierCode = Convert.ToString(sqlDR["SupplierCode"]);
					strSupplierName = Convert.ToString(sqlDR["SupplierName"]);
					intNominalID = Convert.ToInt32(sqlDR["NominalID"]);
					intAnalysisID = Convert.ToInt32(sqlDR["AnalysisID"]);
					strNarration = Convert.ToString(sqlDR["Narration"]);
					// HeaderNarration uses ToString directly, so a DBNull value becomes an empty
					// string.
					strHeaderNarration = sqlDR["HeaderNarration"].ToString();
					dblNetAmount = Convert.ToDouble(sqlDR["NetAmount"]);
					dblVATAmount = Convert.ToDouble(sqlDR["VATAmount"]);
					dblGrossAmount = Convert.ToDouble(sqlDR["GrossAmount"]);
					intVATID = Convert.ToInt32(sqlDR["VATID"]);
					VATCode = Convert.ToString(sqlDR["VATCode"]);
					VATRate = Convert.ToDouble(sqlDR["VATRate"]);
					strAutoAllocate = Convert.ToString(sqlDR["AutoAllocate"]);
					dtFirstEntryDate = Convert.ToDateTime(sqlDR["FirstEntry"]);
					intNoOfEntries = Convert.ToInt32(sqlDR["NoOfEntries"]);
					strFrequency = Convert.ToString(sqlDR["Frequency"]);
					// When LastEntry or EntriesPosted is null, dtLastEntryDate and
					// intEntriesPosted keep whatever values they held before this call.
					if (sqlDR["LastEntry"] != DBNull.Value)
						dtLastEntryDate = Convert.ToDateTime(sqlDR["LastEntry"]);
					if (sqlDR["EntriesPosted"] != DBNull.Value)
						intEntriesPosted = Convert.ToInt32(sqlDR["EntriesPosted"]);
					strPutOnHold = Convert.ToString(sqlDR["PutOnHold"]);
					
					sqlDR.Close();
					if (!boolInTran)
					{
						sqlComm.Dispose();
						sqlConn.Close();
					}
					Cursor.Current = Cursors.Default;
					return true;
				}

				sqlDR.Close();
				if (!boolInTran)
				{
					sqlComm.Dispose();
					sqlConn.Close();
				}
				// A missing record is reported through ErrorMsg and a false return, not as an
				// exception.
				ErrorMsg = "No Record Found";
				Cursor.Current = Cursors.Default;
				return false;
			}
			catch (SqlException err)
			{
				ErrorMsg = err.ToString();
				if (!boolInTran)
				{
					sqlComm.Dispose();
					sqlConn.Close();
				}
				Cursor.Current = Cursors.Default;
				return false;
			}
		}
		/// <summary>
		/// Builds a 20-column DataTable of the Payment / Analysis lines in RecurringJournal whose
		/// TranID equals intTranID. It first reads the outlay control nominal from Settings and
		/// uses it to flag linked-outlay lines. Returns null after a SqlException, with ErrorMsg
		/// set.
		/// </summary>
		public DataTable FetchNominalAnalysisData() 
		{
			string strSQL;
			int intNominalOutlayContID=0;
			int intTempContID=0;
			bool boolIsLinkedOutlay=false;
			SqlDataReader sqlDR = null;
			DataTable dtbl = null;
			Cursor.Current = Cursors.WaitCursor;

			try
			{
				if (!boolInTran)
				{
					sqlComm = new SqlCommand();
					sqlComm.Connection = sqlConn;
				}
				dtbl = new DataTable();

				if (sqlConn.State == ConnectionState.Closed)
				{
					sqlConn.Open();
				}
                // Reads the NominalOutlayCont value used below to flag outlay lines.
                strSQL = "SELECT NominalOutlayCont FROM Settings ";
                sqlComm.CommandText = strSQL;

                sqlComm.Parameters.Clear();
                sqlComm.CommandText = strSQL;
                sqlDR = sqlComm.ExecuteReader();
                // If Settings has no row, intNominalOutlayContID stays 0.
                if (sqlDR.Read())
                {
                    intNominalOutlayContID = Convert.ToInt32(sqlDR["NominalOutlayCont"]);
                }
				// The first reader must be closed before the second ExecuteReader on the same
				// connection, because a connection allows only one open reader by default.
				sqlDR.Close();

				strSQL = "SELECT J.ID, J.NominalID, N.Code NominalCode, N.Description NominalDesc,  N.Locked NominalLocked, ";
                strSQL += "J.VATID, J.VATCode, J.VATRate,VR.Description, J.NetAmount, J.VATAmount, ";
                strSQL += "J.GrossAmount, J.Narration, J.HeaderNarration, J.VATRefID, RJ.NominalID VATContID, ";
                strSQL += "J.CostCentreID, CC.Code CostCentreCode, J.LinkedOutlay ";
                strSQL += "FROM RecurringJournal J ";
                strSQL += "LEFT OUTER JOIN Nominalanalysis N ON J.NominalID = N.ID ";
                strSQL += "LEFT OUTER JOIN CostCentre CC ON J.CostCentreID = CC.ID ";
                // The self-join follows VATRefID to another RecurringJournal row and returns that
                // row's NominalID as VATContID.
                strSQL += "LEFT OUTER JOIN RecurringJournal RJ ON J.VATRefID = RJ.ID ";
                strSQL += "LEFT OUTER JOIN VATRate VR ON J.VATID = VR.ID ";
                strSQL += "WHERE J.TranType = 'Payment' AND J.TranSubType = 'Analysis' ";
                strSQL += "AND J.TranID = @TranID ";

                sqlComm.CommandText = strSQL;
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                // intTranID must already hold the record's TranID, for example from FetchData;
                // otherwise the filter matches a different set of lines or none.
                sqlComm.Parameters["@TranID"].Value = intTranID;

				sqlComm.CommandText = strSQL;
				sqlDR = sqlComm.ExecuteReader();

                // Row arrays below are positional and must keep this column order.
                dtbl.Columns.Add("ID", System.Type.GetType("System.Int32"));
                dtbl.Columns.Add("VATRefID", System.Type.GetType("System.Int32"));
                dtbl.Columns.Add("Net", System.Type.GetType("System.Double"));
                dtbl.Columns.Add("VATID", System.Type.GetType("System.Int32"));
                dtbl.Columns.Add("VATCode", System.Type.GetType("System.String"));
                dtbl.Columns.Add("VATRate", System.Type.GetType("System.Double"));
                dtbl.Columns.Add("VATCodeRate", System.Type.GetType("System.String"));
                dtbl.Columns.Add("VATAmt", System.Type.GetType("System.Double"));
                dtbl.Columns.Add("Gross", System.Type.GetType("System.Double"));
                dtbl.Columns.Add("VATContID", System.Type.GetType("System.Int32"));
                dtbl.Columns.Add("NomID", System.Type.GetType("System.Int32"));
                dtbl.Columns.Add("NomCode", System.Type.GetType("System.String"));
                dtbl.Columns.Add("NomDesc", System.Type.GetType("System.String"));
                dtbl.Columns.Add("CostCentreID", System.Type.GetType("System.Int32"));
                dtbl.Columns.Add("CostCentreCode", System.Type.GetType("System.String"));
                dtbl.Columns.Add("Narr", System.Type.GetType("System.String"));
				dtbl.Columns.Add("HeaderNarration", System.Type.GetType("System.String"));
                dtbl.Columns.Add("IsLinkedOutlay", System.Type.GetType("System.Boolean"));
				dtbl.Columns.Add("TempNomID", System.Type.GetType("System.Int32"));
				dtbl.Columns.Add("Locked", System.Type.GetType("System.String"));
				string strVATCodeRate = "";
			
                while (sqlDR.Read())
                {
                    // When VATID is 0 the label is empty. Otherwise it joins code, rate and
                    // description; for example, code T1, rate 17.5 and description Std give "T1
                    // 17.5%   Std", with three spaces after the percent sign.
                    if (Convert.ToInt32(sqlDR["VATID"]) == 0)
                        strVATCodeRate = "";
                    else
                        strVATCodeRate = Convert.ToString(sqlDR["VATCode"]) + " "
                            + Convert.ToString(sqlDR["VATRate"]) + "%   "
                            + Convert.ToString(sqlDR["Description"]);
                    // Lines whose VATRefID has no matching row get VATContID 0.
                    if (sqlDR["VATContID"] == DBNull.Value)
						intTempContID = 0;
                    else
						intTempContID = Convert.ToInt32(sqlDR["VATContID"]);
                        
					// A line counts as a linked outlay when its LinkedOutlay column is exactly
					// "Yes". Failing that, it counts when its nominal equals the Settings outlay
					// control. For example, with a control of 45, a line on nominal 45 with a null
					// LinkedOutlay is still flagged.
					if (sqlDR["LinkedOutlay"] != DBNull.Value && Convert.ToString(sqlDR["LinkedOutlay"])=="Yes")
					{
						boolIsLinkedOutlay = true;
					}
					else
					{
						if (Convert.ToInt32(sqlDR["NominalID"]) == intNominalOutlayContID) boolIsLinkedOutlay = true;
						else boolIsLinkedOutlay = false;
					}
					// NominalID is written twice, to NomID and again to TempNomID as the
					// last-but-one value. Locked holds the nominal's Locked value as text.
					dtbl.Rows.Add(new object [] {Convert.ToInt32(sqlDR["ID"]),
											    Convert.ToInt32(sqlDR["VATRefID"]),
											    Convert.ToDouble(sqlDR["NetAmount"]),
											    Convert.ToInt32(sqlDR["VATID"]),
											    Convert.ToString(sqlDR["VATCode"]),
											    Convert.ToDouble(sqlDR["VATRate"]),
											    strVATCodeRate,
											    Convert.ToDouble(sqlDR["VATAmount"]),
											    Convert.ToDouble(sqlDR["GrossAmount"]),
											    intTempContID,
											    Convert.ToInt32(sqlDR["NominalID"]),
											    Convert.ToString(sqlDR["NominalCode"]),
											    Convert.ToString(sqlDR["NominalDesc"]),
											    Convert.ToInt32(sqlDR["CostCentreID"]),
											    Convert.ToString(sqlDR["CostCentreCode"]),
											    Convert.ToString(sqlDR["Narration"]),
												sqlDR["HeaderNarration"].ToString(),
											    boolIsLinkedOutlay,
											    Convert.ToInt32(sqlDR["NominalID"]),
											    Convert.ToString(sqlDR["NominalLocked"])});
				}
				sqlDR.Close();

				// Inside an outer transaction, the command and connection are left for the caller.
				if (!boolInTran)
				{
					sqlComm.Dispose();
					sqlConn.Close();
				}
				Cursor.Current = Cursors.Default;
				return dtbl;
			}
			catch (SqlException err)
			{
				// The reader may still be open if the failure happened while rows were being read,
				// so it is closed before the connection.
				ErrorMsg = err.ToString();
				if (sqlDR != null) sqlDR.Close();
				if (!boolInTran)
				{
					sqlComm.Dispose();
					sqlConn.Close();
				}
				Cursor.Current = Cursors.Default;
				return null;
			}
			finally
			{
			}
		}
		/// <summary>
		/// Returns the RecurringWIP rows whose LinkedOutlayRefID equals JournalID, which are the
		/// rows InsertLinkOutlayData wrote while intID held that id. Each row comes with staff,
		/// client, job, cost centre and WIP analysis details. Returns null after a SqlException,
		/// with ErrorMsg set.
		/// </summary>
		public DataTable FetchLinkedOutlayData(int JournalID) 
		{
			string strSQL;
			SqlDataReader sqlDR = null;
			DataTable dtbl = null;
			Cursor.Current = Cursors.WaitCursor;

			try
			{
				if (!boolInTran)
				{
					sqlComm = new SqlCommand();
					sqlComm.Connection = sqlConn;
				}
				dtbl = new DataTable();

				if (sqlConn.State == ConnectionState.Closed)
				{
					sqlConn.Open();
				}
				strSQL = "SELECT W.ID, W.BatchID, W.StaffID, S.Code StaffCode, S.Name StaffName, ";
				strSQL += "W.ClientID, C.Code ClientCode, CN.Name ClientName, W.JobID, J.Code JobCode, ";
				strSQL += "J.Name JobName, W.CostCentreID, CC.Code CostCentreCOde, W.WIPDrID, ";
                // DefaultMarkupPercent comes from the WIPAnalysis row joined on WIPDrID, not from
                // the stored line, so it reflects that analysis's current default.
                strSQL += "WA.Code WIPDrCode, WA.Description WIPDrDesc,  W.WIPCrID, W.NetAmount,W.CostNetAmount,W.MarkupPercent,W.MarkupAmount,WA.MarkupPercent as DefaultMarkupPercent,W.Narration as Notes ";
				strSQL += "FROM RECURRINGWIP W ";
				strSQL += "LEFT OUTER JOIN STAFF S ON W.StaffID = S.ID ";
				strSQL += "LEFT OUTER JOIN CLIENT C ON W.ClientID = C.ID ";
				strSQL += "LEFT OUTER JOIN Name CN ON C.NameID = CN.ID ";
				strSQL += "LEFT OUTER JOIN JOB J ON W.JobID = J.ID ";
				strSQL += "LEFT OUTER JOIN CostCentre CC ON W.CostCentreID = CC.ID ";
				strSQL += "LEFT OUTER JOIN WIPAnalysis WA ON W.WIPDrID = WA.ID ";
				strSQL += "WHERE W.LinkedOutlayRefID = @LinkedOutlayRefID ";

				sqlComm.CommandText = strSQL;
				sqlComm.Parameters.Clear();
				sqlComm.Parameters.Add(new SqlParameter("@LinkedOutlayRefID", SqlDbType.Int));
				sqlComm.Parameters["@LinkedOutlayRefID"].Value = JournalID;

				sqlComm.CommandText = strSQL;
				sqlDR = sqlComm.ExecuteReader();

                // Row arrays below are positional and must keep this column order.
                dtbl.Columns.Add("ID", System.Type.GetType("System.Int32"));
                dtbl.Columns.Add("ClientID", System.Type.GetType("System.Int32"));
                dtbl.Columns.Add("ClientCode", System.Type.GetType("System.String"));
                dtbl.Columns.Add("ClientName", System.Type.GetType("System.String"));
                dtbl.Columns.Add("JobID", System.Type.GetType("System.Int32"));
                dtbl.Columns.Add("JobCode", System.Type.GetType("System.String"));
                dtbl.Columns.Add("JobName", System.Type.GetType("System.String"));
                dtbl.Columns.Add("CostCentreID", System.Type.GetType("System.Int32"));
                dtbl.Columns.Add("CostCentreCode", System.Type.GetType("System.String"));
                dtbl.Columns.Add("StaffID", System.Type.GetType("System.Int32"));
                dtbl.Columns.Add("StaffCode", System.Type.GetType("System.String"));
                dtbl.Columns.Add("StaffName", System.Type.GetType("System.String"));
                dtbl.Columns.Add("WIPID", System.Type.GetType("System.Int32"));
                dtbl.Columns.Add("WIPCode", System.Type.GetType("System.String"));
                dtbl.Columns.Add("WIPDesc", System.Type.GetType("System.String"));
                dtbl.Columns.Add("WIPOutLayContID", System.Type.GetType("System.Int32"));
                dtbl.Columns.Add("Amount", System.Type.GetType("System.Double"));
				dtbl.Columns.Add("CostNetAmount", System.Type.GetType("System.Double"));
				dtbl.Columns.Add("MarkupPercent", System.Type.GetType("System.Double"));
				dtbl.Columns.Add("MarkupAmount", System.Type.GetType("System.Double"));
				dtbl.Columns.Add("DefaultMarkupPercent", System.Type.GetType("System.Double"));
				dtbl.Columns.Add("Notes", System.Type.GetType("System.String"));
				

				while (sqlDR.Read())
                {
					// The four values are reset for every row, so a null column gives 0 instead of
					// the previous row's value.
					double dblCostNetAmount = 0;
					double dblMarkupPercent = 0;
					double dblMarkupAmount = 0;
					double dblDefaultMarkupPercent = 0;

					// Null cost or markup columns, including a DefaultMarkupPercent missing
					// because the WIPAnalysis join found nothing, are left at 0.
					if (sqlDR["CostNetAmount"] != DBNull.Value) dblCostNetAmount = Convert.ToDouble(sqlDR["CostNetAmount"].ToString());
					if (sqlDR["MarkupPercent"] != DBNull.Value) dblMarkupPercent = Convert.ToDouble(sqlDR["MarkupPercent"].ToString());
					if (sqlDR["MarkupAmount"] != DBNull.Value) dblMarkupAmount = Convert.ToDouble(sqlDR["MarkupAmount"].ToString());
					if (sqlDR["DefaultMarkupPercent"] != DBNull.Value) dblDefaultMarkupPercent = Convert.ToDouble(sqlDR["DefaultMarkupPercent"].ToString());
                    // Amount is read from NetAmount, which InsertLinkOutlayData sets to the
                    // marked-up figure. A row inserted as 200 at 15% comes back as Amount 230,
                    // CostNetAmount 200, MarkupPercent 15 and MarkupAmount 30. WIPOutLayContID is
                    // read from WIPCrID.
                    dtbl.Rows.Add(new object [] {Convert.ToInt32(sqlDR["ID"]),
												Convert.ToInt32(sqlDR["ClientID"]),
												Convert.ToString(sqlDR["ClientCode"]),
												Convert.ToString(sqlDR["ClientName"]),
												Convert.ToInt32(sqlDR["JobID"]),
												Convert.ToString(sqlDR["JobCode"]),
												Convert.ToString(sqlDR["JobName"]),
												Convert.ToInt32(sqlDR["CostCentreID"]),
												Convert.ToString(sqlDR["CostCentreCode"]),
												Convert.ToInt32(sqlDR["StaffID"]),
												Convert.ToString(sqlDR["StaffCode"]),
												Convert.ToString(sqlDR["StaffName"]),
												Convert.ToInt32(sqlDR["WIPDrID"]),
												Convert.ToString(sqlDR["WIPDrCode"]),
												Convert.ToString(sqlDR["WIPDrDesc"]),
					                            Convert.ToInt32(sqlDR["WIPCrID"]),
					                            Convert.ToDouble(sqlDR["NetAmount"]),
												dblCostNetAmount,
												dblMarkupPercent,
												dblMarkupAmount,
												dblDefaultMarkupPercent,
												Convert.ToString(sqlDR["Notes"])});
                }
				sqlDR.Close();

				if (!boolInTran)
				{
					sqlComm.Dispose();
					sqlConn.Close();
				}
				Cursor.Current = Cursors.Default;
				return dtbl;
			}
			catch (SqlException err)
			{
				// A null return means failure; an empty table means the journal has no
				// linked-outlay rows.
				ErrorMsg = err.ToString();
				if (sqlDR != null) sqlDR.Close();
				if (!boolInTran)
				{
					sqlComm.Dispose();
					sqlConn.Close();
				}
				Cursor.Current = Cursors.Default;
				return null;
			}
		}
	}
}
