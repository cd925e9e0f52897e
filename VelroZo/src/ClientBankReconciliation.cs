/*
 * Reads client receipts, payments and transfers for one bank account from SQL Server. It uses them
 * to work out a net nominal balance, to list entries for a reconciliation grid, and to write an
 * entry's reconciled flag and date back. The update, fetch and balance methods share one
 * SqlConnection supplied by the caller, closing it if open and reopening it before they query, so
 * Connection must be assigned before any call. FetchGridData and FetchGridDataNew add the net
 * movement into the NominalAccBalance figure, while the GetNominalBalance overloads only return
 * it. Receipts and incoming transfers raise a balance; payments and outgoing transfers lower it.
 * Failures come back as false, null or 0, and most methods put the exception text in ErrorMsg.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using VelroZo;

namespace VelroZo
{
	/// <summary>
	/// Each update, fetch and balance method builds a fresh command in sqlComm over the shared
	/// sqlConn and disposes it before returning, rather than reusing a command from an earlier
	/// call.
	/// </summary>
	public class ClientBankReconciliation
	{
		/// <summary>
		/// Running balance built by the fetch methods. They add to whatever value is already held,
		/// so set NominalAccBalance to 0 before a fetch if a fresh figure is wanted.
		/// </summary>
		private double	dblAccountBal;
		/// <summary>
		/// This and the next two fields are set and read only through OutstandingPayment,
		/// OutstandingReceipt and ReconciledBalance. No method in this class computes them, so they
		/// hold whatever the caller last stored, or 0.
		/// </summary>
		private double	dblOutPayment;
		private double	dblOutReceipt;
		private double	dblReconciledBal;

		/// <summary>
		/// Supplied by the caller through Connection and null until then, since Initialize clears
		/// it. Its ConnectionString is also copied to open the separate connections in
		/// FetchGridDataNew, GetSingleReceipt and IsMultipleReceipt, so those point at the same
		/// database.
		/// </summary>
		private SqlConnection	sqlConn;
		private SqlCommand		sqlComm;

		/// <summary>
		/// Passed to UserLock by SetLock and ReleaseLock. Initialize starts it at 0, so set UserID
		/// before taking a lock.
		/// </summary>
		private int		intUserID;
		/// <summary>
		/// Holds the text of the last caught exception, or the lock message from SetLock. Only
		/// Initialize clears it, so a later successful call leaves an older message in place; check
		/// the return value first.
		/// </summary>
		private string	strErrMsg;
		/// <summary>
		/// Set from the CID column for each row in FetchGridData and written into that row's CID
		/// cell. The loop does not reset it with the scratch fields below, but every row assigns it
		/// before use, and a NULL CID gives 0.
		/// </summary>
		private int		intClientsID;

		/// <summary>
		/// Scratch fields for the row being built. The fetch loop resets them before each row, so
		/// no value carries over from the previous entry.
		/// </summary>
		private	int			intpID				= 0;	
		private int			intpTranID			= 0;
		/// <summary>
		/// Convert.ToDateTime(null) gives DateTime.MinValue. Throughout this class that value
		/// stands for "no date", and UpdateData writes it to the database as NULL.
		/// </summary>
		private DateTime	dtpTranDate			= Convert.ToDateTime(null);
		private string		strpTranType		= "";
		private string		strpTranSubType		= "";
		private string		strpDocNo			= "";
		private string		strpRefNo			= "";
		private double		dblpTempCr			= 0;
		private double		dblpTempDr			= 0;
		private string		strpNarration		= "";
		private bool		boolpReconciled		= false;
		private DateTime 	dtpReconcileDate	= Convert.ToDateTime(null);
		//	-----------------------------------------------------------------------------------------
		public ClientBankReconciliation()
		{
			// Initialize leaves sqlConn null, so a new instance cannot query until Connection is
			// assigned. The balance fields start at their default of 0.
			Initialize();
		}
		//	-----------------------------------------------------------------------------------------
		private void Initialize()
		{
			sqlConn			= null;
			sqlComm			= null;
			intUserID		= 0;
			strErrMsg		= "";
		}
		//	-----------------------------------------------------------------------------------------
		public bool UpdateData(string TranType, string TranSubType, int ID, int TranID, string RefNo, string Reconciled, DateTime ReconciledDate)
		{
			// Writes the Reconciled text and the reconcile date for one entry, choosing the table
			// and, for transfers, the side from TranType, and matching the row on RefNo and ID.
			// Any exception gives false. A TranType other than the four handled leaves the command
			// text empty, so execution throws and the result is false.
			string strSQL="";
			// The wait cursor is put back to the default on both the success and the failure path.
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				// The shared connection is closed and reopened so every call starts from a known
				// state, whatever an earlier call left behind.
				if (sqlConn.State == ConnectionState.Open)
				{
					sqlConn.Close();
				}
				sqlConn.Open();	

				// Reconcile
				sqlComm = new SqlCommand();
				sqlComm.Connection = sqlConn;

				// These four strings are the TranType values the fetch queries produce, so a grid
				// row's TranType can be passed straight back here. The comparison is exact and
				// case-sensitive.
				if (TranType == "Receipt")
				{
					strSQL = "UPDATE CLIENTRECEIPT SET Reconciled = @Reconciled, ";
					// A MinValue date clears the stored date to NULL instead of sending MinValue.
					// The Unreconciled filters in the fetch methods test ReconcileDate IS NULL, so
					// they depend on this.
					if (ReconciledDate == Convert.ToDateTime(null))
						strSQL += "ReconcileDate = null ";
					else
						strSQL += "ReconcileDate = @ReconcileDate ";

					// The update matches on both RefNo and ID, so only that one row changes even
					// if several rows share a reference number.
					strSQL += "WHERE RefNo = @RefNo AND ID = @ID ";
				}
				else if (TranType == "Payment")
				{
					strSQL = "UPDATE CLIENTPAYMENTS SET Reconciled = @Reconciled, ";
					if (ReconciledDate == Convert.ToDateTime(null))
						strSQL += "ReconcileDate = null ";
					else
						strSQL += "ReconcileDate = @ReconcileDate ";

					strSQL += "WHERE RefNo = @RefNo AND ID = @ID ";
				}
				else if (TranType == "Transfer From")
				{
					// One transfer row carries both sides of the movement. Each side keeps its own
					// reconcile state, so one side can be reconciled while the other is still
					// open.
					strSQL = "UPDATE CLIENTTRANSFERS SET Reconciled1 = @Reconciled, ";
					if (ReconciledDate == Convert.ToDateTime(null))
						strSQL += "ReconcileDate1 = null ";
					else
						strSQL += "ReconcileDate1 = @ReconcileDate ";

					strSQL += "WHERE RefNo = @RefNo AND ID = @ID ";
				}
				else if (TranType == "Transfer To")
				{
					// Transfer To writes the columns ending in 2 and Transfer From the columns
					// ending in 1. The fetch queries read ReconcileDate2 for incoming and
					// ReconcileDate1 for outgoing transfers, so swapping these would mark the
					// other side.
					strSQL = "UPDATE CLIENTTRANSFERS SET Reconciled2 = @Reconciled, ";
					if (ReconciledDate == Convert.ToDateTime(null))
						strSQL += "ReconcileDate2 = null ";
					else
						strSQL += "ReconcileDate2 = @ReconcileDate ";

					strSQL += "WHERE RefNo = @RefNo AND ID = @ID ";
				}

				sqlComm.Parameters.Clear();
				sqlComm.CommandText = strSQL;
				sqlComm.Parameters.Add(new SqlParameter("@RefNo",		SqlDbType.VarChar));
				sqlComm.Parameters["@RefNo"].Value		= RefNo;
				sqlComm.Parameters.Add(new SqlParameter("@ID",			SqlDbType.Int));
				sqlComm.Parameters["@ID"].Value			= ID;
				// Reconciled is stored as text. When FetchGridData reads the column back, it maps
				// "Yes" to true and "No" or NULL to false.
				sqlComm.Parameters.Add(new SqlParameter("@Reconciled",	SqlDbType.VarChar));
				sqlComm.Parameters["@Reconciled"].Value	= Reconciled;
				// @ReconcileDate is added only when the SQL refers to it. This must stay in step
				// with the date test used to build the SQL above.
				if (ReconciledDate != Convert.ToDateTime(null))
				{
					sqlComm.Parameters.Add(new SqlParameter("@ReconcileDate",	SqlDbType.DateTime));
					sqlComm.Parameters["@ReconcileDate"].Value = ReconciledDate;
				}
				// The affected-row count is not checked, so a RefNo and ID pair that matches
				// nothing still reaches the true return.
				sqlComm.ExecuteNonQuery();
			
				sqlComm.Dispose();
				sqlConn.Close();
				Cursor.Current = Cursors.Default;
				return true;
			}
			catch (Exception SQLexc)
			{
				// The exception text is kept only in this local and ErrorMsg is left as it was, so
				// a caller learns of the failure only from the false result.
				string strErr = SQLexc.ToString();

				if (sqlComm != null)
					sqlComm.Dispose();
				// Close does nothing on a connection that is already closed, so this also covers a
				// failure that came before Open succeeded.
				sqlConn.Close();
				Cursor.Current = Cursors.Default;
				return false;
			}
		}
		//	-----------------------------------------------------------------------------------------
		public DataTable FetchGridData(int ClientID,int BankID,DateTime ReconcileDate,string Entriestype)
		{
			// Adds the net movement on the bank up to ReconcileDate into dblAccountBal, then
			// returns one DataTable row for each receipt, payment and transfer side dated on or
			// before ReconcileDate. ClientID 0 drops the client filter, so every client on BankID
			// is included. Entriestype "Reconciled" or "Unreconciled" limits the rows by whether
			// the side's reconcile date is set; any other value lists both. A SqlException returns
			// null with ErrorMsg set.
			string strSQL;
			SqlDataReader sqlRd	= null;
			DataTable dtab		= null;
			Cursor.Current = Cursors.WaitCursor;
			DateTime	FRecvDt;
			double		FRecvAmt=0, FPayAmt=0;
			try
			{
				sqlComm = new SqlCommand();
				dtab = new DataTable();
				sqlComm.Connection = sqlConn;
				if (sqlConn.State == ConnectionState.Open)
				{
					sqlConn.Close();
				}
				sqlConn.Open();	

				// First query: one summed row per source. Receipts and incoming transfers count as
				// debits, which raise the balance. Payments and outgoing transfers count as
				// credits, which lower it. For example, receipts 500, payments 200, transfers in
				// 100 and transfers out 50 give 500 - 200 + 100 - 50 = 350.
				strSQL = "SELECT Sum(Amount) Debit, 0 as Credit, ";
				strSQL += "'' as Reverse ";
				strSQL += "FROM ClientReceipt WHERE ";
				if(ClientID!=0)
				{
					strSQL += "ClientID=@ClientID and ";
				}
				// The cut-off is inclusive, so entries dated at ReconcileDate itself count toward
				// the balance and appear in the list.
				strSQL += "BankID = @BankID AND TranDate <= @TranDate ";
				// UNION ALL keeps all four summed rows. Plain UNION would merge two sums that
				// happen to be equal and lose one of them from the total.
				strSQL += "Union All ";
				strSQL += "SELECT 0 as Debit, Sum(Amount) as Credit, ";
				strSQL += "'' as Reverse ";
				strSQL += "FROM ClientPayments WHERE ";
				if(ClientID!=0)
				{
					strSQL += "ClientID=@ClientID and ";
				}
				strSQL += "BankID = @BankID AND TranDate <= @TranDate ";
				strSQL += "Union All ";
				strSQL += "SELECT Sum(Amount) Debit, 0 as Credit, ";
				strSQL += "'' as Reverse ";
				strSQL += "FROM ClientTransfers WHERE ";
				if(ClientID!=0)
				{
					// Incoming transfers are matched on the To client and To bank. Outgoing
					// transfers are matched on the From client and From bank.
					strSQL += "ToClientID=@ClientID and ";
				}
				strSQL += "ToBankID = @BankID AND TranDate <= @TranDate ";
				strSQL += "Union All ";
				strSQL += "SELECT 0 as Debit, Sum(Amount) as Credit, ";
				strSQL += "'' as Reverse ";
				strSQL += "FROM ClientTransfers WHERE ";
				if(ClientID!=0)
				{
					strSQL += "FromClientID=@ClientID and ";
				}
				strSQL += "FromBankID = @BankID AND TranDate <= @TranDate ";

				sqlComm.Parameters.Clear();
				sqlComm.CommandText = strSQL;
				// @ClientID is added only when the SQL above includes the client filter. Both
				// tests must stay the same.
				if(ClientID!=0)
				{
					sqlComm.Parameters.Add(new SqlParameter("@ClientID",	SqlDbType.Int));
					sqlComm.Parameters["@ClientID"].Value		= ClientID;
				}
				sqlComm.Parameters.Add(new SqlParameter("@BankID",	SqlDbType.Int));
				sqlComm.Parameters["@BankID"].Value		= BankID;
				sqlComm.Parameters.Add(new SqlParameter("@TranDate",SqlDbType.DateTime));
				sqlComm.Parameters["@TranDate"].Value	= ReconcileDate;			
				// Four rows come back, one per source, in the order receipts, payments, incoming
				// transfers, outgoing transfers. Each row has at most one nonzero side.
				sqlRd = sqlComm.ExecuteReader();
				
				string Reverse ="";
				while (sqlRd.Read())
				{
					FRecvAmt=0; FPayAmt=0;
					Reverse=sqlRd["Reverse"].ToString();
					if (FRecvAmt == 0)
						FRecvAmt = SetDoubleValue(sqlRd["Debit"]);
					if (FPayAmt == 0)
						FPayAmt = SetDoubleValue(sqlRd["Credit"]);

					// The balance counts every entry up to the date, whatever Entriestype says.
					// That filter applies only to the list query below.
					if (FRecvAmt != 0)
						this.dblAccountBal = this.dblAccountBal + FRecvAmt;
					if (FPayAmt != 0)
						this.dblAccountBal = this.dblAccountBal - FPayAmt;
				}
				// The reader must be closed before the command runs again on the same connection,
				// because a SqlConnection without multiple active result sets allows only one open
				// reader.
				sqlRd.Close();

				strSQL = "";
				// Second query: one row per entry, with four sources mapped onto the same column
				// list. Every branch of the UNION must keep the same column order and count.
				strSQL += "SELECT ID,0 as TranID, TranDate, ";
				strSQL += "'Receipt' As TranType, '' as DOCNO, ";
				strSQL += "RefNo, Amount as Debit, 0 as Credit, ";
				// CID carries the client on the listed side: ClientID for receipts and payments,
				// ToClientID for incoming transfers and FromClientID for outgoing ones.
				strSQL += "Narrative As Narration, Reconciled, ReconcileDate,'Single Receipt' as Type,'' as Name,'' as Reverse ,ClientID as CID ";
				strSQL += "FROM ClientReceipt WHERE ";
				if(ClientID!=0)
				{
					strSQL += "ClientID=@ClientID and ";
				}
				strSQL += "BankID = @BankID AND TranDate <= @TranDate ";
				// The filter tests the date column, not the Reconciled text; UpdateData writes
				// both in the same statement.
				if(Entriestype=="Reconciled")
					strSQL += "AND ReconcileDate IS NOT NULL ";
				else if(Entriestype=="Unreconciled")
					strSQL += "AND ReconcileDate IS NULL ";
				// Plain UNION drops rows that are identical in every column. The closing Order By
				// sorts the combined result by date.
				strSQL += "UNION ";
				strSQL += "SELECT ID,0 as TranID, Trandate, ";
				strSQL += "'Payment' As TranType, '' as DOCNO, ";
				strSQL += "RefNo, 0 as Debit, Amount as Credit, ";
				strSQL += "Narrative As Narration, Reconciled, ReconcileDate,'Single Payment' as Type,'' as Name,'' as Reverse , ClientID as CID ";
				strSQL += "FROM ClientPayments WHERE ";
				if(ClientID!=0)
				{
					strSQL += "ClientID=@ClientID and ";
				}
				strSQL += "BankID = @BankID AND TranDate <= @TranDate ";
				if(Entriestype=="Reconciled")
					strSQL += "AND ReconcileDate IS NOT NULL ";
				else if(Entriestype=="Unreconciled")
					strSQL += "AND ReconcileDate IS NULL ";
				strSQL += "UNION ";
				strSQL += "SELECT ID,0 as TranID, TranDate, ";
				strSQL += "'Transfer To' As TranType, '' as DOCNO, ";
				strSQL += "RefNo, Amount as Debit, 0 as Credit, ";
				// For transfers, the reconcile columns for the matching side are renamed to
				// Reconciled and ReconcileDate, so the reader loop handles every row the same way.
				strSQL += "Narrative As Narration, Reconciled2 as Reconciled, ReconcileDate2 as ReconcileDate,'Transfer Receipt' as Type,'' as Name,'' as Reverse,ToClientID as CID ";
				strSQL += "FROM ClientTransfers WHERE ";
				if(ClientID!=0)
				{
					strSQL += "ToClientID=@ClientID and ";
				}
				strSQL += "ToBankID = @BankID AND TranDate <= @TranDate ";
				if(Entriestype=="Reconciled")
					strSQL += "AND ReconcileDate2 IS NOT NULL ";
				else if(Entriestype=="Unreconciled")
					strSQL += "AND ReconcileDate2 IS NULL ";
				// A transfer whose FromBankID and ToBankID both equal BankID is listed twice, once
				// as Transfer To and once as Transfer From. The two rows differ in TranType and
				// amounts, so UNION keeps both.
				strSQL += "UNION ";
				strSQL += "SELECT ID,0 as TranID, Trandate, ";
				strSQL += "'Transfer From' As TranType, '' as DOCNO, ";
				strSQL += "RefNo, 0 as Debit, Amount as Credit, ";
				strSQL += "Narrative As Narration, Reconciled1 as Reconciled, ReconcileDate1 as ReconcileDate, 'Transfer Payment' as Type,'' as Name,'' as Reverse , FromClientID as CID ";
				strSQL += "FROM ClientTransfers WHERE ";
				if(ClientID!=0)
				{
					strSQL += "FromClientID=@ClientID and ";
				}
				strSQL += "FromBankID = @BankID AND TranDate <= @TranDate ";
				if(Entriestype=="Reconciled")
					strSQL += "AND ReconcileDate1 IS NOT NULL ";
				else if(Entriestype=="Unreconciled")
					strSQL += "AND ReconcileDate1 IS NULL ";
				strSQL += "Order By TranDate ";

				sqlComm.Parameters.Clear();
				sqlComm.CommandText = strSQL;
				if(ClientID!=0)
				{
					sqlComm.Parameters.Add(new SqlParameter("@ClientID",	SqlDbType.Int));
					sqlComm.Parameters["@ClientID"].Value		= ClientID;
				}
				sqlComm.Parameters.Add(new SqlParameter("@BankID",	SqlDbType.Int));
				sqlComm.Parameters["@BankID"].Value		= BankID;
				sqlComm.Parameters.Add(new SqlParameter("@TranDate",SqlDbType.DateTime));
				sqlComm.Parameters["@TranDate"].Value	= ReconcileDate;			
				sqlRd = sqlComm.ExecuteReader();
				
				// Credit is added before Debit. The array passed to Rows.Add below uses the same
				// order and must stay in step with it.
				dtab.Columns.Add("ID",					System.Type.GetType("System.Int32"));
				dtab.Columns.Add("TranID",				System.Type.GetType("System.Int32"));
				dtab.Columns.Add("TranDate",			System.Type.GetType("System.DateTime"));
				dtab.Columns.Add("TranType",			System.Type.GetType("System.String"));
				dtab.Columns.Add("TranSubType",			System.Type.GetType("System.String"));
				dtab.Columns.Add("DocNo",				System.Type.GetType("System.String"));
				dtab.Columns.Add("RefNo",				System.Type.GetType("System.String"));
				dtab.Columns.Add("Credit",				System.Type.GetType("System.Double"));
				dtab.Columns.Add("Debit",				System.Type.GetType("System.Double"));
				dtab.Columns.Add("Narration",			System.Type.GetType("System.String"));
				dtab.Columns.Add("Reconciled",			System.Type.GetType("System.Boolean"));
				dtab.Columns.Add("ReconcileDate",		System.Type.GetType("System.DateTime"));
				dtab.Columns.Add("CID",		System.Type.GetType("System.Int32"));
				bool	Recon	= false;
				Reverse="";
				string type="";
				while (sqlRd.Read())
				{
					this.intpID					= 0;
					this.intpTranID				= 0;
					this.dtpTranDate			= Convert.ToDateTime(null);
					this.strpTranType			= "";
					// No branch of the list query returns a TranSubType, so every row's
					// TranSubType cell stays empty.
					this.strpTranSubType		= "";
					this.strpDocNo				= "";
					this.strpRefNo				= "";
					this.dblpTempCr				= 0;
					this.dblpTempDr				= 0;
					this.strpNarration			= "";
					this.boolpReconciled		= false;
					this.dtpReconcileDate		= Convert.ToDateTime(null);

					Reverse=sqlRd["Reverse"].ToString();
					// SetIntegerValue gives 0 for NULL or for a value that will not convert, so
					// one bad ID cannot stop the loop.
					this.intpID				= SetIntegerValue(sqlRd["ID"]);
					this.intpTranID				= SetIntegerValue(sqlRd["TranID"]);
					// SetDateTimeValue falls back to new DateTime(1,1,1). That equals
					// DateTime.MinValue, the class's no-date value.
					this.dtpTranDate			= SetDateTimeValue(sqlRd["TranDate"]);
					this.strpTranType			= Convert.ToString(sqlRd["TranType"]);
					this.strpDocNo				= Convert.ToString(sqlRd["DocNo"]);
					this.strpRefNo				= Convert.ToString(sqlRd["RefNo"]);
					type = sqlRd["Type"].ToString();
					this.intClientsID = SetIntegerValue(sqlRd["CID"]);
					// A NULL reconcile date becomes MinValue, the class's "no date" value.
					if (sqlRd["ReconcileDate"] == System.DBNull.Value)
						FRecvDt = Convert.ToDateTime(null);
					else
						FRecvDt = Convert.ToDateTime(sqlRd["ReconcileDate"]);

					// The stored flag is text. "Yes" maps to true, and NULL or "No" map to false.
					if (sqlRd["Reconciled"] == System.DBNull.Value)
						Recon = false;
					else if (Convert.ToString(sqlRd["Reconciled"]) == "No")
						Recon = false;
					else if (Convert.ToString(sqlRd["Reconciled"]) == "Yes")
						Recon = true;

					FRecvAmt=0; FPayAmt=0;

					if (FRecvAmt == 0)
						FRecvAmt = SetDoubleValue(sqlRd["Debit"]);
					if (FPayAmt == 0)
						FPayAmt = SetDoubleValue(sqlRd["Credit"]);
					Reverse=sqlRd["Reverse"].ToString();
					// In the query, Credit is the amount paid out and Debit the amount received.
					// Cr and Dr here keep that meaning.
					dblpTempCr				= FPayAmt;
					dblpTempDr				= FRecvAmt;
					strpNarration			= Convert.ToString(sqlRd["Narration"]);
					if (strpTranType == "Payment")
					{
						// For payments, a blank narrative is replaced by Name, and a non-blank one
						// is prefixed with "Name - " when Name has a value.
						if (strpNarration.Trim() == "")
							strpNarration = Convert.ToString(sqlRd["Name"]);
						else 
						{
							if (Convert.ToString(sqlRd["Name"]) != "")
								strpNarration = Convert.ToString(sqlRd["Name"]) +
									" - " + strpNarration;
						}
					}

					boolpReconciled			= Recon;
					dtpReconcileDate		= FRecvDt;

					// The values are positional and must match the column order added above,
					// including Credit before Debit.
					dtab.Rows.Add(new object []{intpID,intpTranID,dtpTranDate,strpTranType,strpTranSubType,strpDocNo,
												   strpRefNo,dblpTempCr,dblpTempDr,strpNarration,boolpReconciled,dtpReconcileDate,intClientsID});
				}
				// Closing the reader before disposing the command and closing the connection
				// leaves the connection free for the next call.
				sqlRd.Close();

				sqlComm.Dispose();
				sqlConn.Close();
				Cursor.Current = Cursors.Default;
				return dtab;
			}
			catch(SqlException SQLexc)
			{
				// Only SqlException is caught; other exception types pass to the caller without
				// the cleanup below.
				ErrorMsg = SQLexc.ToString();
				if (sqlRd != null)
					sqlRd.Close();
				sqlComm.Dispose();
				sqlConn.Close();
				Cursor.Current = Cursors.Default;
				return null;
			}
		}

		//	-----------------------------------------------------------------------------------------
		public DataTable FetchGridDataNew(int ClientID,int BankID,DateTime ReconcileDate,string Entriestype)
		{
			// Works out the balance the same way as FetchGridData, then fills the DataTable
			// through a SqlDataAdapter on a second connection. Only "Unreconciled" selects entries
			// with no reconcile date; every other Entriestype, including "Reconciled" and empty,
			// selects entries that have one, so no setting returns both. Narration is the entry's
			// narrative, or the listed side's client name when the narrative is empty or NULL,
			// since NULL fails the <> '' test. A SqlException returns null with ErrorMsg set.
			string strSQL;
			SqlDataReader sqlRd	= null;
			DataTable dtab		= null;
			Cursor.Current = Cursors.WaitCursor;
			DateTime	FRecvDt;
			double		FRecvAmt=0, FPayAmt=0;
			try
			{
				sqlComm = new SqlCommand();
				dtab = new DataTable();
				sqlComm.Connection = sqlConn;
				if (sqlConn.State == ConnectionState.Open)
				{
					sqlConn.Close();
				}
				sqlConn.Open();	

				// This summary query is the same as the one in FetchGridData, so both methods add
				// the same amount to dblAccountBal for the same arguments.
				strSQL = "SELECT Sum(Amount) Debit, 0 as Credit, ";
				strSQL += "'' as Reverse ";
				strSQL += "FROM ClientReceipt WHERE ";
				if(ClientID!=0)
				{
					strSQL += "ClientID=@ClientID and ";
				}
				strSQL += "BankID = @BankID AND TranDate <= @TranDate ";
				strSQL += "Union All ";
				strSQL += "SELECT 0 as Debit, Sum(Amount) as Credit, ";
				strSQL += "'' as Reverse ";
				strSQL += "FROM ClientPayments WHERE ";
				if(ClientID!=0)
				{
					strSQL += "ClientID=@ClientID and ";
				}
				strSQL += "BankID = @BankID AND TranDate <= @TranDate ";
				strSQL += "Union All ";
				strSQL += "SELECT Sum(Amount) Debit, 0 as Credit, ";
				strSQL += "'' as Reverse ";
				strSQL += "FROM ClientTransfers WHERE ";
				if(ClientID!=0)
				{
					strSQL += "ToClientID=@ClientID and ";
				}
				strSQL += "ToBankID = @BankID AND TranDate <= @TranDate ";
				strSQL += "Union All ";
				strSQL += "SELECT 0 as Debit, Sum(Amount) as Credit, ";
				strSQL += "'' as Reverse ";
				strSQL += "FROM ClientTransfers WHERE ";
				if(ClientID!=0)
				{
					strSQL += "FromClientID=@ClientID and ";
				}
				strSQL += "FromBankID = @BankID AND TranDate <= @TranDate ";

				sqlComm.Parameters.Clear();
				sqlComm.CommandText = strSQL;
				if(ClientID!=0)
				{
					sqlComm.Parameters.Add(new SqlParameter("@ClientID",	SqlDbType.Int));
					sqlComm.Parameters["@ClientID"].Value		= ClientID;
				}
				sqlComm.Parameters.Add(new SqlParameter("@BankID",	SqlDbType.Int));
				sqlComm.Parameters["@BankID"].Value		= BankID;
				sqlComm.Parameters.Add(new SqlParameter("@TranDate",SqlDbType.DateTime));
				sqlComm.Parameters["@TranDate"].Value	= ReconcileDate;			
				sqlRd = sqlComm.ExecuteReader();
				
				string Reverse ="";
				while (sqlRd.Read())
				{
					FRecvAmt=0; FPayAmt=0;
					Reverse=sqlRd["Reverse"].ToString();
					if (FRecvAmt == 0)
						FRecvAmt = SetDoubleValue(sqlRd["Debit"]);
					if (FPayAmt == 0)
						FPayAmt = SetDoubleValue(sqlRd["Credit"]);

					if (FRecvAmt != 0)
						this.dblAccountBal = this.dblAccountBal + FRecvAmt;
					if (FPayAmt != 0)
						this.dblAccountBal = this.dblAccountBal - FPayAmt;
				}
				
				// Fill matches result columns to these by name, so their order need not follow the
				// SELECT list. Type, Name and Reverse have no column here, and Fill adds them.
				dtab.Columns.Add("ID",					System.Type.GetType("System.Int32"));
				dtab.Columns.Add("TranID",				System.Type.GetType("System.Int32"));
				dtab.Columns.Add("TranDate",			System.Type.GetType("System.DateTime"));
				dtab.Columns.Add("TranType",			System.Type.GetType("System.String"));
				dtab.Columns.Add("TranSubType",			System.Type.GetType("System.String"));
				dtab.Columns.Add("DocNo",				System.Type.GetType("System.String"));
				dtab.Columns.Add("RefNo",				System.Type.GetType("System.String"));
				dtab.Columns.Add("Credit",				System.Type.GetType("System.Double"));
				dtab.Columns.Add("Debit",				System.Type.GetType("System.Double"));
				dtab.Columns.Add("Narration",			System.Type.GetType("System.String"));
				dtab.Columns.Add("Reconciled",			System.Type.GetType("System.Boolean"));
				dtab.Columns.Add("ReconcileDate",		System.Type.GetType("System.DateTime"));
				dtab.Columns.Add("CID",		System.Type.GetType("System.Int32"));

				SqlDataAdapter myCommand = new SqlDataAdapter();
				// A separate connection is used because the balance reader above still holds
				// sqlConn. SqlDataAdapter.Fill opens and closes this connection itself.
				SqlConnection myConnection = new SqlConnection(this.Connection.ConnectionString);

				if(Entriestype=="Unreconciled")
				{
					strSQL = "";
					strSQL += "SELECT CR.ID,0 as TranID, TranDate, ";
					strSQL += "'Receipt' As TranType, '' as DOCNO, ";
					strSQL += "RefNo, Amount as Debit, 0 as Credit, ";
					// The left joins keep entries whose client or name row is absent; their Name
					// is NULL. The Reconciled value is fixed as text because the WHERE clause
					// already decides the state.
					strSQL += "Case when Narrative <> '' then Narrative else N.Name end as Narration, 'false' as Reconciled, ReconcileDate,'Single Receipt' as Type,'' as Name,'' as Reverse,ClientID as CID ";
					strSQL += "FROM ClientReceipt CR ";
					strSQL += "Left join Client C on CR.ClientID=C.ID ";
					strSQL += "Left join Name N on C.NameID=N.ID ";
					strSQL += "WHERE ";
					if(ClientID!=0)
					{
						strSQL += "ClientID=@ClientID and ";
					}
					strSQL += "BankID = @BankID AND TranDate <= @TranDate ";
					strSQL += "AND ReconcileDate IS NULL ";
					strSQL += "UNION ";
					strSQL += "SELECT CP.ID,0 as TranID, Trandate, ";
					strSQL += "'Payment' As TranType, '' as DOCNO, ";
					strSQL += "RefNo, 0 as Debit, Amount as Credit, ";
					strSQL += "Case when Narrative <> '' then Narrative else N.Name end as Narration, 'false' as Reconciled, ReconcileDate,'Single Payment' as Type,'' as Name,'' as Reverse,ClientID as CID  ";
					strSQL += "FROM ClientPayments CP ";
					strSQL += "Left join Client C on CP.ClientID=C.ID ";
					strSQL += "Left join Name N on C.NameID=N.ID ";
					strSQL += "WHERE ";
					if(ClientID!=0)
					{
						strSQL += "ClientID=@ClientID and ";
					}
					strSQL += "BankID = @BankID AND TranDate <= @TranDate ";
					strSQL += "AND ReconcileDate IS NULL ";
					strSQL += "UNION ";
					strSQL += "SELECT CT.ID,0 as TranID, TranDate, ";
					strSQL += "'Transfer To' As TranType, '' as DOCNO, ";
					strSQL += "RefNo, Amount as Debit, 0 as Credit, ";
					strSQL += "Case when Narrative <> '' then Narrative else N.Name end as Narration, 'false' as Reconciled, ReconcileDate2 as ReconcileDate,'Transfer Receipt' as Type,'' as Name,'' as Reverse,ToClientID as CID ";
					strSQL += "FROM ClientTransfers CT ";
					// The client name is taken from the side of the transfer that is listed: To
					// client for incoming, From client for outgoing.
					strSQL += "Left join Client C on CT.ToClientID=C.ID ";
					strSQL += "Left join Name N on C.NameID=N.ID ";
					strSQL += "WHERE ";
					if(ClientID!=0)
					{
						strSQL += "ToClientID=@ClientID and ";
					}
					strSQL += "ToBankID = @BankID AND TranDate <= @TranDate ";
					strSQL += "AND ReconcileDate2 IS NULL ";
					strSQL += "UNION ";
					strSQL += "SELECT CT.ID,0 as TranID, Trandate, ";
					strSQL += "'Transfer From' As TranType, '' as DOCNO, ";
					strSQL += "RefNo, 0 as Debit, Amount as Credit, ";
					strSQL += "Case when Narrative <> '' then Narrative else N.Name end as Narration, 'false' as Reconciled, ReconcileDate1 as ReconcileDate, 'Transfer Payment' as Type,'' as Name,'' as Reverse,FromClientID as CID ";
					strSQL += "FROM ClientTransfers CT ";
					strSQL += "Left join Client C on CT.FromClientID=C.ID ";
					strSQL += "Left join Name N on C.NameID=N.ID ";
					strSQL += "WHERE ";
					if(ClientID!=0)
					{
						strSQL += "FromClientID=@ClientID and ";
					}
					strSQL += "FromBankID = @BankID AND TranDate <= @TranDate ";
					strSQL += "AND ReconcileDate1 IS NULL ";
					strSQL += "Order By TranDate ";

					myCommand.SelectCommand = new SqlCommand(strSQL, myConnection);
					if(ClientID!=0)
					{
						myCommand.SelectCommand.Parameters.Add(new SqlParameter("@ClientID",	SqlDbType.Int));
						myCommand.SelectCommand.Parameters["@ClientID"].Value		= ClientID;
					}
					myCommand.SelectCommand.Parameters.Add(new SqlParameter("@BankID",	SqlDbType.Int));
					myCommand.SelectCommand.Parameters["@BankID"].Value		= BankID;
					myCommand.SelectCommand.Parameters.Add(new SqlParameter("@TranDate",SqlDbType.DateTime));
					myCommand.SelectCommand.Parameters["@TranDate"].Value	= ReconcileDate;	
					myCommand.Fill(dtab);
				}
				else
				{
					strSQL = "";
					strSQL += "SELECT CR.ID,0 as TranID, TranDate, ";
					strSQL += "'Receipt' As TranType, '' as DOCNO, ";
					strSQL += "RefNo, Amount as Debit, 0 as Credit, ";
					strSQL += "Case when Narrative <> '' then Narrative else N.Name end as Narration, 'true' as Reconciled, ReconcileDate,'Single Receipt' as Type,'' as Name,'' as Reverse,ClientID as CID ";
					strSQL += "FROM ClientReceipt CR ";
					strSQL += "Left join Client C on CR.ClientID=C.ID ";
					strSQL += "Left join Name N on C.NameID=N.ID ";
					strSQL += "WHERE ";
					if(ClientID!=0)
					{
						strSQL += "ClientID=@ClientID and ";
					}
					strSQL += "BankID = @BankID AND TranDate <= @TranDate ";
					strSQL += "AND ReconcileDate IS NOT NULL ";
					strSQL += "UNION ";
					strSQL += "SELECT CP.ID,0 as TranID, Trandate, ";
					strSQL += "'Payment' As TranType, '' as DOCNO, ";
					strSQL += "RefNo, 0 as Debit, Amount as Credit, ";
					strSQL += "Case when Narrative <> '' then Narrative else N.Name end as Narration, 'true' as Reconciled, ReconcileDate,'Single Payment' as Type,'' as Name,'' as Reverse,ClientID as CID  ";
					strSQL += "FROM ClientPayments CP ";
					strSQL += "Left join Client C on CP.ClientID=C.ID ";
					strSQL += "Left join Name N on C.NameID=N.ID ";
					strSQL += "WHERE ";
					if(ClientID!=0)
					{
						strSQL += "ClientID=@ClientID and ";
					}
					strSQL += "BankID = @BankID AND TranDate <= @TranDate ";
					strSQL += "AND ReconcileDate IS NOT NULL ";
					strSQL += "UNION ";
					strSQL += "SELECT CT.ID,0 as TranID, TranDate, ";
					strSQL += "'Transfer To' As TranType, '' as DOCNO, ";
					strSQL += "RefNo, Amount as Debit, 0 as Credit, ";
					strSQL += "Case when Narrative <> '' then Narrative else N.Name end as Narration, 'true' as Reconciled, ReconcileDate2 as ReconcileDate,'Transfer Receipt' as Type,'' as Name,'' as Reverse,ToClientID as CID ";
					strSQL += "FROM ClientTransfers CT ";
					strSQL += "Left join Client C on CT.ToClientID=C.ID ";
					strSQL += "Left join Name N on C.NameID=N.ID ";
					strSQL += "WHERE ";
					if(ClientID!=0)
					{
						strSQL += "ToClientID=@ClientID and ";
					}
					strSQL += "ToBankID = @BankID AND TranDate <= @TranDate ";
					strSQL += "AND ReconcileDate2 IS NOT NULL ";
					strSQL += "UNION ";
					strSQL += "SELECT CT.ID,0 as TranID, Trandate, ";
					strSQL += "'Transfer From' As TranType, '' as DOCNO, ";
					strSQL += "RefNo, 0 as Debit, Amount as Credit, ";
					strSQL += "Case when Narrative <> '' then Narrative else N.Name end as Narration, 'true' as Reconciled, ReconcileDate1 as ReconcileDate, 'Transfer Payment' as Type,'' as Name,'' as Reverse,FromClientID as CID ";
					strSQL += "FROM ClientTransfers CT ";
					strSQL += "Left join Client C on CT.FromClientID=C.ID ";
					strSQL += "Left join Name N on C.NameID=N.ID ";
					strSQL += "WHERE ";
					if(ClientID!=0)
					{
						strSQL += "FromClientID=@ClientID and ";
					}
					strSQL += "FromBankID = @BankID AND TranDate <= @TranDate ";
					strSQL += "AND ReconcileDate1 IS NOT NULL ";
					strSQL += "Order By TranDate ";

					myCommand.SelectCommand = new SqlCommand(strSQL, myConnection);
					if(ClientID!=0)
					{
						myCommand.SelectCommand.Parameters.Add(new SqlParameter("@ClientID",	SqlDbType.Int));
						myCommand.SelectCommand.Parameters["@ClientID"].Value		= ClientID;
					}
					myCommand.SelectCommand.Parameters.Add(new SqlParameter("@BankID",	SqlDbType.Int));
					myCommand.SelectCommand.Parameters["@BankID"].Value		= BankID;
					myCommand.SelectCommand.Parameters.Add(new SqlParameter("@TranDate",SqlDbType.DateTime));
					myCommand.SelectCommand.Parameters["@TranDate"].Value	= ReconcileDate;	
					myCommand.Fill(dtab);
				}								
				// The balance reader stays open through Fill and is closed only here. sqlConn is
				// not closed on this path; the update, fetch and balance methods close and reopen
				// it before querying.
				sqlRd.Close();

				sqlComm.Dispose();
				// Fill opened myConnection itself and closed it again, so this Close finds it
				// already closed.
				myConnection.Close();
				myCommand.Dispose();
				Cursor.Current = Cursors.Default;
				return dtab;
			}
			catch(SqlException SQLexc)
			{
				ErrorMsg = SQLexc.ToString();
				if (sqlRd != null)
					sqlRd.Close();
				sqlComm.Dispose();
				sqlConn.Close();
				Cursor.Current = Cursors.Default;
				return null;
			}
		}
		//	-----------------------------------------------------------------------------------------
		public double GetNominalBalance(int ClientID, int BankID, DateTime ReconcileDate)
		{
			if (BankID == 0)
				return 0;

			// Returns the net of receipts and incoming transfers minus payments and outgoing
			// transfers for one client on one bank, up to and including ReconcileDate. BankID 0
			// returns 0 before any query. The result goes only to the return value, and
			// dblAccountBal is not changed. A SqlException also gives 0, so apart from ErrorMsg a
			// failure looks like a zero balance.
			string		strSQL;
			double		dblNomBal		= 0;
			double		dblTempDr = 0.00;
			double		dblTempCr = 0.00;

			SqlDataReader sqlRd = null;
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				sqlComm = new SqlCommand();
				sqlComm.Connection = sqlConn;
				if (sqlConn.State == ConnectionState.Open)
				{
					sqlConn.Close();
				}
				sqlConn.Open();	

				// Unlike the grid queries, the client filter is always applied here. ClientID 0
				// matches only rows stored with client 0; it does not mean all clients.
				strSQL = "SELECT Sum(Amount) Debit, 0 Credit ";
				strSQL += "FROM ClientReceipt WHERE ";
				strSQL += "ClientID=@ClientID AND BankID = @BankID AND ";
				strSQL += "TranDate <= @TranDate ";
				strSQL += "Union All ";
				strSQL += "SELECT 0 Debit, Sum(Amount) Credit ";
				strSQL += "FROM ClientPayments WHERE ";
				strSQL += "ClientID=@ClientID AND BankID = @BankID AND ";
				strSQL += "TranDate <= @TranDate ";
				strSQL += "Union All ";
				strSQL += "SELECT Sum(Amount) Debit, 0 Credit ";
				strSQL += "FROM ClientTransfers WHERE ";
				strSQL += "ToClientID=@ClientID AND ToBankID = @BankID AND ";
				strSQL += "TranDate <= @TranDate ";
				strSQL += "Union All ";
				strSQL += "SELECT 0 Debit, Sum(Amount) Credit ";
				strSQL += "FROM ClientTransfers WHERE ";
				strSQL += "FromClientID=@ClientID AND FromBankID = @BankID AND ";
				strSQL += "TranDate <= @TranDate ";

				sqlComm.Parameters.Clear();
				sqlComm.CommandText = strSQL;
				sqlComm.Parameters.Add(new SqlParameter("@ClientID",		SqlDbType.Int));
				sqlComm.Parameters["@ClientID"].Value	= ClientID;
				sqlComm.Parameters.Add(new SqlParameter("@BankID",		SqlDbType.Int));
				sqlComm.Parameters["@BankID"].Value		= BankID;
				sqlComm.Parameters.Add(new SqlParameter("@TranDate",	SqlDbType.DateTime));
				sqlComm.Parameters["@TranDate"].Value	= ReconcileDate;			
				sqlRd = sqlComm.ExecuteReader();
				
				// For example, receipts 1000, payments 300, no incoming transfers and outgoing
				// transfers 200 give rows of 1000, 300, NULL and 200, and the balance is 1000 -
				// 300 - 200 = 500.
				while (sqlRd.Read())
				{
					// A source with no rows sums to NULL, which SetDoubleValue turns into 0.
					dblTempDr = SetDoubleValue(sqlRd["Debit"]);
					dblTempCr = SetDoubleValue(sqlRd["Credit"]);

					if (dblTempDr != 0)
						dblNomBal = dblNomBal + dblTempDr;
					if (dblTempCr != 0)
						dblNomBal = dblNomBal - dblTempCr;
				}
				sqlRd.Close();

				sqlComm.Dispose();
				sqlConn.Close();
				Cursor.Current = Cursors.Default;
				return dblNomBal;
			}
			catch(SqlException SQLexc)
			{
				ErrorMsg = SQLexc.ToString();
				if (sqlRd != null)
					sqlRd.Close();
				sqlComm.Dispose();
				sqlConn.Close();
				Cursor.Current = Cursors.Default;
				return 0;
			}
		}
		//	-----------------------------------------------------------------------------------------
		public double GetNominalBalance(int BankID, DateTime ReconcileDate)
		{
			if (BankID == 0)
				return 0;

			// Gives the same total as the overload above but over every client on BankID. It
			// therefore equals the amount FetchGridData adds when called with ClientID 0, without
			// changing dblAccountBal.
			string		strSQL;
			double		dblNomBal		= 0;
			double		dblTempDr = 0.00;
			double		dblTempCr = 0.00;

			SqlDataReader sqlRd = null;
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				sqlComm = new SqlCommand();
				sqlComm.Connection = sqlConn;
				if (sqlConn.State == ConnectionState.Open)
				{
					sqlConn.Close();
				}
				sqlConn.Open();	

				strSQL = "SELECT Sum(Amount) Debit, 0 Credit ";
				strSQL += "FROM ClientReceipt WHERE ";
				strSQL += "BankID = @BankID AND ";
				strSQL += "TranDate <= @TranDate ";
				strSQL += "Union All ";
				strSQL += "SELECT 0 Debit, Sum(Amount) Credit ";
				strSQL += "FROM ClientPayments WHERE ";
				strSQL += "BankID = @BankID AND ";
				strSQL += "TranDate <= @TranDate ";
				strSQL += "Union All ";
				// A transfer between two clients on the same bank matches both this branch and the
				// next. For example, 100 moved from one client to another on bank 5 adds 100 here
				// and subtracts 100 below, so the bank total does not change.
				strSQL += "SELECT Sum(Amount) Debit, 0 Credit ";
				strSQL += "FROM ClientTransfers WHERE ";
				strSQL += "ToBankID = @BankID AND ";
				strSQL += "TranDate <= @TranDate ";
				strSQL += "Union All ";
				strSQL += "SELECT 0 Debit, Sum(Amount) Credit ";
				strSQL += "FROM ClientTransfers WHERE ";
				strSQL += "FromBankID = @BankID AND ";
				strSQL += "TranDate <= @TranDate ";

				sqlComm.Parameters.Clear();
				sqlComm.CommandText = strSQL;
				sqlComm.Parameters.Add(new SqlParameter("@BankID",		SqlDbType.Int));
				sqlComm.Parameters["@BankID"].Value		= BankID;
				sqlComm.Parameters.Add(new SqlParameter("@TranDate",	SqlDbType.DateTime));
				sqlComm.Parameters["@TranDate"].Value	= ReconcileDate;			
				sqlRd = sqlComm.ExecuteReader();
				
				while (sqlRd.Read())
				{
					dblTempDr = SetDoubleValue(sqlRd["Debit"]);
					dblTempCr = SetDoubleValue(sqlRd["Credit"]);

					if (dblTempDr != 0)
						dblNomBal = dblNomBal + dblTempDr;
					if (dblTempCr != 0)
						dblNomBal = dblNomBal - dblTempCr;
				}
				sqlRd.Close();

				sqlComm.Dispose();
				sqlConn.Close();
				Cursor.Current = Cursors.Default;
				return dblNomBal;
			}
			catch(SqlException SQLexc)
			{
				ErrorMsg = SQLexc.ToString();
				if (sqlRd != null)
					sqlRd.Close();
				sqlComm.Dispose();
				sqlConn.Close();
				Cursor.Current = Cursors.Default;
				return 0;
			}
		}
		//	-----------------------------------------------------------------------------------------
		private void GetSingleReceipt(int BankID,int ClientID,string strRefNo,DateTime ReconcileDate,string strReverse)
		{
			if(ClientID==0)
			{
				return;
			}
			// Loads the receipts on BankID for ClientID with the given RefNo, dated up to
			// ReconcileDate, and copies each row into the scratch fields in turn. Afterwards the
			// fields hold the last row read; with no rows they keep their earlier values. ClientID
			// 0 returns at once without touching the fields.
			string		strSQL;

			DataSet		dstJourn			= new DataSet();

			// Uses its own connection, so the shared sqlConn and any reader open on it are left
			// alone.
			SqlConnection sqlConn2	= new SqlConnection(this.Connection.ConnectionString);
			if (sqlConn2.State == ConnectionState.Open)
			{
				sqlConn2.Close();
			}
			sqlConn2.Open();	
			SqlCommand sqlComm2 = new SqlCommand();
			sqlComm2.Connection = sqlConn2;
			try
			{
				strSQL = "Select J.ID,0 as TranID,J.TranDate,'Receipt' as TranType,'' as DocNo,J.RefNo, ";
				strSQL += "J.Narrative,J.ReconcileDate,J.Reconciled, ";
				// Here the receipt amount is read into Credit, whereas the grid queries put
				// receipts under Debit.
				strSQL += "Amount as Credit,0 as Debit,";
				strSQL += "N.Name from ClientReceipt J ";
				strSQL += "Left Join Client C on J.ClientID=C.ID ";
				strSQL += "Left Join Name N on C.NameID=N.ID ";
				if (strReverse == "Yes")
				{
					strSQL += "where J.BankID=@BankID and J.ClientID=@ClientID ";
					strSQL += "and J.RefNo=@RefNo ";
					strSQL += "and J.TranDate <= @TranDate ";
				}
				else
				{
					strSQL += "where J.BankID=@BankID and J.ClientID=@ClientID ";
					strSQL += "and J.RefNo=@RefNo ";
					strSQL += "and J.TranDate <= @TranDate ";
				}
				SqlDataAdapter sqlDa2	= new SqlDataAdapter(strSQL, sqlConn2);
				sqlDa2.SelectCommand.Parameters.Add(new SqlParameter("@ClientID",		SqlDbType.Int));
				sqlDa2.SelectCommand.Parameters["@ClientID"].Value	= ClientID;
				sqlDa2.SelectCommand.Parameters.Add(new SqlParameter("@BankID",		SqlDbType.Int));
				sqlDa2.SelectCommand.Parameters["@BankID"].Value	= BankID;
				sqlDa2.SelectCommand.Parameters.Add(new SqlParameter("@RefNo",	SqlDbType.VarChar));
				sqlDa2.SelectCommand.Parameters["@RefNo"].Value		= strRefNo;
				sqlDa2.SelectCommand.Parameters.Add(new SqlParameter("@TranDate",	SqlDbType.DateTime));
				sqlDa2.SelectCommand.Parameters["@TranDate"].Value	= ReconcileDate;
				// Fill puts the result in Tables[0], and a query that matches nothing still
				// creates that table, so the Rows.Count read below has a table to read.
				sqlDa2.Fill(dstJourn);
				sqlDa2.Dispose();
				
				int itemCount			= dstJourn.Tables[0].Rows.Count;
				for (int n = 0; n <= itemCount-1; n++)
				{				
					this.intpID				= System.Convert.ToInt32(dstJourn.Tables[0].Rows[n]["ID"]);	
					this.intpTranID				= System.Convert.ToInt32(dstJourn.Tables[0].Rows[n]["TranID"]);
					this.dtpTranDate			= System.Convert.ToDateTime(dstJourn.Tables[0].Rows[n]["TranDate"]);
					this.strpTranType			= System.Convert.ToString( dstJourn.Tables[0].Rows[n]["TranType"]);
					this.strpDocNo				= System.Convert.ToString( dstJourn.Tables[0].Rows[n]["DocNo"]);
					this.strpRefNo				= System.Convert.ToString( dstJourn.Tables[0].Rows[n]["RefNo"]);
					this.dblpTempCr				= SetDoubleValue(dstJourn.Tables[0].Rows[n]["Credit"]);
					this.dblpTempDr				= SetDoubleValue(dstJourn.Tables[0].Rows[n]["Debit"]);
					this.strpNarration			= System.Convert.ToString( dstJourn.Tables[0].Rows[n]["Narrative"]);
					// A blank narrative is replaced by the client name. Otherwise the name, when
					// present, is put in front as "Name - narrative".
					if (strpNarration.Trim() == "")
						this.strpNarration = Convert.ToString(dstJourn.Tables[0].Rows[n]["Name"]);
					else 
					{
						if (Convert.ToString(dstJourn.Tables[0].Rows[n]["Name"]) != "")
							this.strpNarration = Convert.ToString(dstJourn.Tables[0].Rows[n]["Name"]) +
								" - " + this.strpNarration;
					}

					if (dstJourn.Tables[0].Rows[n]["ReconcileDate"] == System.DBNull.Value)
						this.dtpReconcileDate = System.Convert.ToDateTime(null);
					else
						this.dtpReconcileDate = System.Convert.ToDateTime(dstJourn.Tables[0].Rows[n]["ReconcileDate"]);

					// Starting from false means any Reconciled text other than "Yes" leaves the
					// entry unreconciled.
					this.boolpReconciled = false;
					if (dstJourn.Tables[0].Rows[n]["Reconciled"] == System.DBNull.Value)
						this.boolpReconciled = false;
					else if (Convert.ToString(dstJourn.Tables[0].Rows[n]["Reconciled"]) == "No")
						this.boolpReconciled = false;
					else if (Convert.ToString(dstJourn.Tables[0].Rows[n]["Reconciled"]) == "Yes")
						this.boolpReconciled = true;
				}

				dstJourn.Dispose();
				sqlComm2.Dispose();
				sqlConn2.Close();
			}
			catch(SqlException SQLexc)
			{
				ErrorMsg = SQLexc.ToString();
				dstJourn.Dispose();
				sqlComm2.Dispose();
				sqlConn2.Close();
				Cursor.Current = Cursors.Default;
			}
		}
		//	-----------------------------------------------------------------------------------------
		private bool IsMultipleReceipt(string strDocNo)
		{
			// Looks up Journal rows with TranType 'Receipt', TranSubType 'Master Control' and this
			// DocNo. An empty DocNo returns false without a query, and a SqlException returns
			// false with ErrorMsg set.
			bool blnMultiRec			= false;
			if (strDocNo == "")
				return blnMultiRec;

			string		strSQL;

			DataSet		dstJourn			= new DataSet();

			SqlConnection sqlConn2	= new SqlConnection(this.Connection.ConnectionString);
			if (sqlConn2.State == ConnectionState.Open)
			{
				sqlConn2.Close();
			}
			sqlConn2.Open();	
			SqlCommand sqlComm2 = new SqlCommand();
			sqlComm2.Connection = sqlConn2;
			try
			{
				strSQL = "Select DocNo from Journal ";
				strSQL += "where trantype='Receipt' and TranSubtype='Master Control' ";
				strSQL += "and DocNo=@DocNo ";
				strSQL += "AND TranDate <= @TranDate";
				SqlDataAdapter sqlDa2	= new SqlDataAdapter(strSQL, sqlConn2);
				sqlDa2.SelectCommand.Parameters.Add(new SqlParameter("@DocNo",		SqlDbType.VarChar));
				sqlDa2.SelectCommand.Parameters["@DocNo"].Value		= strDocNo;
				sqlDa2.Fill(dstJourn);
				sqlDa2.Dispose();
				
				// Only a count above one sets the result: for example, 1 matching row gives false
				// and 3 give true.
				int itemCount			= dstJourn.Tables[0].Rows.Count;
				if (itemCount > 1)
					blnMultiRec = true;
				
				dstJourn.Dispose();
				sqlComm2.Dispose();
				sqlConn2.Close();

				return blnMultiRec;
			}
			catch(SqlException SQLexc)
			{
				ErrorMsg = SQLexc.ToString();
				dstJourn.Dispose();
				sqlComm2.Dispose();
				sqlConn2.Close();
				Cursor.Current = Cursors.Default;
				return blnMultiRec;
			}
		}
		//	-----------------------------------------------------------------------------------------
		private double SetDoubleValue(object Val)
		{
			double dblReturn = 0.00;

			try
			{
				dblReturn = Convert.ToDouble(Val);
			}
			catch{}
			
			return dblReturn;
		}
		//	-----------------------------------------------------------------------------------------
		private DateTime SetDateTimeValue(object Val)
		{
			// Falls back to new DateTime(1,1,1), the same value as DateTime.MinValue, so a NULL or
			// unreadable date reads as the class's no-date value.
			DateTime dtReturn =  new DateTime(1,1,1);

			try
			{
				dtReturn = Convert.ToDateTime(Val);
			}
			catch{}
			
			return dtReturn;
		}
		//	-----------------------------------------------------------------------------------------
		private int SetIntegerValue(object Val)
		{
			// Convert.ToInt32 rounds a fractional value to the nearest even integer, so 2.5 gives
			// 2 and 3.5 gives 4. DBNull, or a value outside the Int32 range, throws and is
			// returned as 0.
			int intReturn = 0;

			try
			{
				intReturn = Convert.ToInt32(Val);
			}
			catch{}
			
			return intReturn;
		}
		//-------------------------------------------------------------------------
		public bool SetLock()
		{
			// Records a lock through UserLock for UserID under code "BT" with LockUNO 0, on the
			// shared sqlConn. When Insertlock reports false, ErrorMsg gets UserLock's message
			// followed by a new line and the text about Bank Transfer. Any exception also returns
			// false, with its text in ErrorMsg.
			try
			{
				UserLock cls		= new UserLock();
				cls.Connection = sqlConn;
				cls.UserID		= UserID;
				cls.LockCode	= "BT";	// BankTransfer
				cls.LockUNO		= 0;
				
				bool blnLock =  cls.Insertlock();
				if (!blnLock)
				{
					ErrorMsg = cls.ErrorMsg + "\nis already working on Bank Transfer";
				}
				return blnLock;
			}
			catch(Exception exc)
			{
				ErrorMsg = exc.ToString();
				return false;
			}
		}
		//-------------------------------------------------------------------------
		public bool ReleaseLock()
		{
			// Builds UserLock with the same UserID, LockCode and LockUNO values as SetLock and
			// returns Releaselock's result. An exception returns false, with its text in ErrorMsg.
			try
			{
				UserLock cls		= new UserLock();
				cls.Connection = sqlConn;
				cls.UserID		= UserID;
				cls.LockCode	= "BT";	// BankTransfer
				cls.LockUNO		= 0;
				
				return cls.Releaselock();
			}
			catch(Exception exc)
			{
				ErrorMsg = exc.ToString();
				return false;
			}
		}
		//	-----------------------------------------------------------------------------------------
		public double NominalAccBalance		
		{
			// Reads the running total that the fetch methods add to. For example, starting from 0,
			// a fetch whose net movement is 350 leaves 350, and a second fetch without resetting
			// leaves 700.
			get	{return this.dblAccountBal;} 
			set	{this.dblAccountBal	= value;} 
		}
		//-------------------------------------------------------------------------------------------
		public double OutstandingPayment		
		{
			get	{return this.dblOutPayment;} 
			set	{this.dblOutPayment	= value;} 
		}
		//-------------------------------------------------------------------------------------------
		public double OutstandingReceipt		
		{
			get	{return this.dblOutReceipt;} 
			set	{this.dblOutReceipt	= value;} 
		}
		//-------------------------------------------------------------------------------------------
		public double ReconciledBalance		
		{
			get	{return this.dblReconciledBal;} 
			set	{this.dblReconciledBal	= value;} 
		}
		//-------------------------------------------------------------------------------------------
		public int UserID		
		{
			get	{return this.intUserID;} 
			set	{this.intUserID	= value;} 
		}
		//-------------------------------------------------------------------------------------------
		public SqlConnection Connection		
		{
			// This is the connection each update, fetch and balance method opens and closes, so it
			// must be set before any of them is called. The lock methods pass it to UserLock as it
			// is.
			get	{return this.sqlConn;} 
			set	{this.sqlConn	= value;} 
		}
		//-------------------------------------------------------------------------------------------
		public string ErrorMsg		
		{
			get	{return this.strErrMsg;} 
			set	{this.strErrMsg	= value;} 
		}
		//-------------------------------------------------------------------------------------------
	}
}
