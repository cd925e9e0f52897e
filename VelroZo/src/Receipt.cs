/*
 * Holds the data for a receipt journal entry in a set of get/set properties over private fields,
 * and loads receipt journals from SQL Server into DataTables for display grids. FetchGridData
 * lists the distinct 'Master Control' receipt headers with their bank account and currency.
 * FetchBatchData returns one detailed row per journal with client, job, period and analysis text,
 * and derives how much of each receipt is still unallocated. Both methods run on the shared
 * Connection, which the caller must set first; they open it only when it is closed and leave it
 * open after success. On a SqlException they record the message in ErrorMsg, close the connection
 * and return null. FetchBatchData also overwrites the YearFlag and PeriodDesc fields as a side
 * effect.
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
		/// Does no setup; every field keeps its initializer until a caller sets it through the
		/// properties.
		/// </summary>
		public Receipt()
		{
		}

		private int intUserID;
		private int intParentClientID;
		private int intID;
		private int intTranID;
		private int intCostCentreID;
		private int intSuspenCentreID;
		private int intDefaultCostID;

		private string strDocNo;
		private string strRefNo;
		private string strPayType;

		/// <summary>
		/// FetchBatchData declares a local of the same name, so loading the batch grid never
		/// changes this field or the TranDate property.
		/// </summary>
		private DateTime dtTranDate;
		private int intPeriodNo;
		/// <summary>
		/// FetchBatchData writes this field for each row it reads, so after a call PeriodDesc holds
		/// the text of the last row, or keeps its old value if no rows came back.
		/// </summary>
		private string strPeriodDesc;
		/// <summary>
		/// FetchBatchData hides this field with a local of the same name, so the DocDate property
		/// is not changed by loading the batch grid.
		/// </summary>
		private DateTime dtDocDate;
		private string strTranType;
		private string strTranSubType;

		private int intClientID;
		private int intJobID;
		private string strNarration;
		private string strHeaderNarration;
		private double dblHeaderTotal;

		private int intNominalID;
		private int intAnalysisID;

		private int intNonDebtorsID;
		private int intVATControlID;
		private int intDiscountID;

		private double dblDebit;
		private double dblCredit;

		private string strReconciled;

		private double dblNetAmount;
		private double dblVATAmount;
		private double dblGrossAmount;

		private double dblBalanceAmount;

		private double dblAllocAmount;
		private double dblDiscAmount;

		private double dblPrevAllocAmount;
		private double dblPrevDiscAmount;

		private int intVATID;
		private string strVATCode;
		private double dblVATRate;

		private DataTable dblAllocationDataTable;
		private DataTable dblSplitDataTable;
		private DataTable dblJobDataTable;
		private DataTable dblCostCentreJobDataTable;
		private DataTable dblCostCentreAllocationDataTable;
		private DataTable dblHeaderTable;

		private SqlConnection	sqlConn;
		private SqlConnection sqlDelConn;
		private SqlTransaction objSQLTranGlobal;
 
		/// <summary>
		/// Only the SqlException handlers in the fetch methods set this, and it is never cleared on
		/// success, so it can still hold the message from an earlier failed call.
		/// </summary>
		private string	strErrMsg;
		private string	strMode;
		private string  strUseCostCentre;

		private string  strClientLink;
		private bool    boolCostCentreSplit;
		private bool    boolDiscountSplit;

		private bool    boolRelateUser = false;
		private bool    boolNegativeReceipt = false;
		private bool    boolIsLink = false;
		private bool    boolStandAlone = false;

		private string  strConnectionString;

		public DataTable tblCostCentreControl;
		public SqlTransaction SaveTran;
		public SqlCommand SaveComm;
		public SqlConnection SaveCon;

		private int intComboClientID;
		private DateTime dt_DocDate;
		private DateTime dt_TranDate;
		private double dblConversionRate;
		/// <summary>
		/// Starts at 0 but the CurrencyFactor setter never stores 0 or a negative value, so 0 here
		/// means the property has not been set yet.
		/// </summary>
		private double dblCurrencyFactor = 0;
		private double dblClientCurrencyFactor = 0;
		private bool boolMultiCurr = false;
		private string  strClientAccRefID = "";
		private int intClientBankID = 0;

		/// <summary>
		/// FetchBatchData sets this to "C" or "L" when it filters by year; for any other year
		/// choice the earlier value stays.
		/// </summary>
		private string  strYearFlag = "";
		private int     int_CostCentreID = 0;

		public string DraftBilling { get; set; }
		/// <summary>
		/// Reads back the year flag that FetchBatchData last chose, unless a caller has set it
		/// since.
		/// </summary>
		public string YearFlag
		{
			set { strYearFlag = value; }
			get { return strYearFlag; }
		}

		//----------------------------------------------------------------------------------------------------

		public SqlConnection Connection
		{
			// Both fetch methods build their commands on this connection and open it themselves if
			// its state is Closed, so it must be assigned, not null, before either is called.
			set { sqlConn = value; }
			get { return sqlConn; }
		}

		//----------------------------------------------------------------------------------------------------

		public string ConnectionString
		{
			set { strConnectionString = value; }
			get { return strConnectionString; }
		}

		//----------------------------------------------------------------------------------------------------

		public SqlConnection DelConnection
		{
			set { sqlDelConn = value; }
			get { return sqlDelConn; }
		}

		//----------------------------------------------------------------------------------------------------

		public SqlTransaction SQLTran
		{
			set { objSQLTranGlobal = value; }
			get { return objSQLTranGlobal; }
		}

		//----------------------------------------------------------------------------------------------------

		public string ErrorMsg
		{
			set { strErrMsg = value; }
			get { return strErrMsg; }
		}
        
		//----------------------------------------------------------------------------------------------------

		public string Mode
		{
			set { strMode = value; }
			get { return strMode; }
		}

		//----------------------------------------------------------------------------------------------------
    
		public double ConversionRate
		{
			set { dblConversionRate = value; }
			get { return dblConversionRate; }
		}

		//----------------------------------------------------------------------------------------------------
    
		public int UserID
		{
			set { intUserID = value; }
			get { return intUserID; }
		}

		//--------------------------------------------------------------------------------------
   
		public int ID
		{
			set { intID = value; }
			get { return intID; }
		}

		//--------------------------------------------------------------------------------------
   
		public int TranID
		{
			set { intTranID = value; }
			get { return intTranID; }
		}

		//--------------------------------------------------------------------------------------
   
		public int CostCentreID
		{
			set { intCostCentreID = value; }
			get { return intCostCentreID; }
		}

		//--------------------------------------------------------------------------------------
   
		public int SuspenCostCentreID
		{
			set { intSuspenCentreID = value; }
			get { return intSuspenCentreID; }
		}
        //--------------------------------------------------------------------------------------
   
		public int DefaultCostID
		{
			set { intDefaultCostID = value; }
			get { return intDefaultCostID; }
		}

		//--------------------------------------------------------------------------------------

		public string DocNo
		{
			set { strDocNo = value; }
			get { return strDocNo; }
		}

		//--------------------------------------------------------------------------------------

		public string RefNo
		{
			set { strRefNo = value; }
			get { return strRefNo; }
		}

		//--------------------------------------------------------------------------------------

		public string PayType
		{
			set { strPayType = value; }
			get { return strPayType; }
		}

		//--------------------------------------------------------------------------------------

		public string UseCostCentre
		{
			set { strUseCostCentre = value; }
			get { return strUseCostCentre; }
		}

		//--------------------------------------------------------------------------------------
    		
		public DateTime DocDate
		{
			set { dtDocDate = value; }
			get { return dtDocDate; }
		}

		//--------------------------------------------------------------------------------------
   
		public bool IsLink
		{
			set { boolIsLink = value; }
			get { return boolIsLink; }
		}

		//--------------------------------------------------------------------------------------

		public bool StandAlone
		{
			set { boolStandAlone = value; }
			get { return boolStandAlone; }
		}

		//--------------------------------------------------------------------------------------
   
		public bool CostCentreSplit
		{
			set { boolCostCentreSplit = value; }
			get { return boolCostCentreSplit; }
		}

		//--------------------------------------------------------------------------------------
   
		public bool DiscountSplit
		{
			set { boolDiscountSplit = value; }
			get { return boolDiscountSplit; }
		}

		//--------------------------------------------------------------------------------------
   
		public string ClientLink
		{
			set { strClientLink = value; }
			get { return strClientLink; }
		}

		//--------------------------------------------------------------------------------------
   
		public string TranType
		{
			set { strTranType = value; }
			get { return strTranType; }
		}

		//--------------------------------------------------------------------------------------
   
		public string TranSubType
		{
			set { strTranSubType = value; }
			get { return strTranSubType; }
		}

		//--------------------------------------------------------------------------------------
    
		public int ParentClientID
		{
			set { intParentClientID = value; }
			get { return intParentClientID; }
		}

		//--------------------------------------------------------------------------------------
    
		public int ClientID
		{
			set { intClientID = value; }
			get { return intClientID; }
		}

		//--------------------------------------------------------------------------------------
    
		public int JobID
		{
			set { intJobID = value; }
			get { return intJobID; }
		}

		//--------------------------------------------------------------------------------------
    
		public string Narration
		{
			set { strNarration = value; }
			get { return strNarration; }
		}

		//--------------------------------------------------------------------------------------
    
		public string HeaderNarration
		{
			set { strHeaderNarration = value; }
			get { return strHeaderNarration; }
		}

		//--------------------------------------------------------------------------------------
    
		public double HeaderTotal
		{
			set { dblHeaderTotal = value; }
			get { return dblHeaderTotal; }
		}

		//--------------------------------------------------------------------------------------
    		
		public DateTime TranDate
		{
			set { dtTranDate = value; }
			get { return dtTranDate; }
		}

		//--------------------------------------------------------------------------------------
    
		public int PeriodNo
		{
			set { intPeriodNo = value; }
			get { return intPeriodNo; }
		}

		//--------------------------------------------------------------------------------------
    
		public string PeriodDesc
		{
			// Returns the period text left by the last row that FetchBatchData read, unless a
			// caller has set it since.
			set { strPeriodDesc = value; }
			get { return strPeriodDesc; }
		}

		//--------------------------------------------------------------------------------------
    
		public int NominalID
		{
			set { intNominalID = value; }
			get { return intNominalID; }
		}

		//--------------------------------------------------------------------------------------
    
		public int AnalysisID
		{
			set { intAnalysisID = value; }
			get { return intAnalysisID; }
		}

		//--------------------------------------------------------------------------------------
    
		public int NonDebtorsID
		{
			set { intNonDebtorsID = value; }
			get { return intNonDebtorsID; }
		}

		//--------------------------------------------------------------------------------------
    
		public int VATControlID
		{
			set { intVATControlID = value; }
			get { return intVATControlID; }
		}

		//--------------------------------------------------------------------------------------
    
		public int DiscountID
		{
			set { intDiscountID = value; }
			get { return intDiscountID; }
		}

		//--------------------------------------------------------------------------------------
    
		public double Debit
		{
			set { dblDebit = value; }
			get { return dblDebit; }
		}

		//--------------------------------------------------------------------------------------
    
		public double Credit
		{
			set { dblCredit = value; }
			get { return dblCredit; }
		}

		//--------------------------------------------------------------------------------------
    
		public string Reconciled
		{
			set { strReconciled = value; }
			get { return strReconciled; }
		}

        //--------------------------------------------------------------------------------------
         
        public double NetAmount
		{
			set { dblNetAmount = value; }
			get { return dblNetAmount; }
		}

		//--------------------------------------------------------------------------------------
    
		public double GrossAmount
		{
			set { dblGrossAmount = value; }
			get { return dblGrossAmount; }
		}

		//--------------------------------------------------------------------------------------
    
		public double BalanceAmount
		{
			set { dblBalanceAmount = value; }
			get { return dblBalanceAmount; }
		}

		//--------------------------------------------------------------------------------------
    
		public double AllocAmount
		{
			set { dblAllocAmount = value; }
			get { return dblAllocAmount; }
		}

        //--------------------------------------------------------------------------------------
    
		public double DiscAmount
		{
			set { dblDiscAmount = value; }
			get { return dblDiscAmount; }
		}

		//--------------------------------------------------------------------------------------
    
		public double PrevAllocAmount
		{
			set { dblPrevAllocAmount = value; }
			get { return dblPrevAllocAmount; }
		}

		//--------------------------------------------------------------------------------------
    
		public double PrevDiscAmount
		{
			set { dblPrevDiscAmount = value; }
			get { return dblPrevDiscAmount; }
		}

		//--------------------------------------------------------------------------------------
    
		public double VATAmount
		{
			set { dblVATAmount = value; }
			get { return dblVATAmount; }
		}

		//--------------------------------------------------------------------------------------
    
		public string VATCode
		{
			set { strVATCode = value; }
			get { return strVATCode; }
		}

		//--------------------------------------------------------------------------------------
    
		public double VATRate
		{
			set { dblVATRate = value; }
			get { return dblVATRate; }
		}

		//--------------------------------------------------------------------------------------
    
		public int VATID
		{
			set { intVATID = value; }
			get { return intVATID; }
		}

		//--------------------------------------------------------------------------------------

		public DataTable AllocationDataTable
		{
			set { dblAllocationDataTable = value; }
			get { return dblAllocationDataTable; }
		}

		//--------------------------------------------------------------------------------------

		public DataTable JobDataTable
		{
			set { dblJobDataTable = value; }
			get { return dblJobDataTable; }
		}

		//--------------------------------------------------------------------------------------

		public int ComboClientID
		{
			set { intComboClientID = value; }
			get { return intComboClientID; }
		}

		//--------------------------------------------------------------------------------------

		public DataTable CostCentreJobDataTable
		{
			set { dblCostCentreJobDataTable = value; }
			get { return dblCostCentreJobDataTable; }
		}

		//--------------------------------------------------------------------------------------

		public DataTable CostCentreAllocationDataTable
		{
			set { dblCostCentreAllocationDataTable = value; }
			get { return dblCostCentreAllocationDataTable; }
		}

		//--------------------------------------------------------------------------------------

		public DataTable HeaderTable
		{
			set { dblHeaderTable = value; }
			get { return dblHeaderTable; }
		}

		//--------------------------------------------------------------------------------------

		public bool RelateUser
		{
			set { boolRelateUser = value; }
			get { return boolRelateUser; }
		}

		//--------------------------------------------------------------------------------------

		public  bool NegativeReceipt
		{
			set { boolNegativeReceipt = value; }
			get { return boolNegativeReceipt; }
		}

		//--------------------------------------------------------------------------------------	

		public DataTable SplitDataTable
		{
			set { dblSplitDataTable = value; }
			get { return dblSplitDataTable; }
		}
		#region "User Defined Properties"
		/// <summary>
		/// Values of zero or below are replaced by 1, so setting -2 or 0 stores 1, while setting
		/// 1.25 stores 1.25.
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
		/// Same rule as CurrencyFactor: any value that is not positive is stored as 1, and the
		/// field reads 0 only until the first set.
		/// </summary>
		public double ClientCurrencyFactor
		{
			get
			{
				return dblClientCurrencyFactor;
			}
			set
			{
				if (value > 0)
					dblClientCurrencyFactor = value;
				else
					dblClientCurrencyFactor = 1;
			}
		}
		//--------------------------------------------------------------------------------------

		public bool MultiCurr
		{
			set { boolMultiCurr = value; }
			get { return boolMultiCurr; }
		}

		//--------------------------------------------------------------------------------------

		public string ClientAccRefID
		{
			set { strClientAccRefID = value; }
			get { return strClientAccRefID; }
		}

		//--------------------------------------------------------------------------------------

		public int ClientBankID
		{
			set { intClientBankID = value; }
			get { return intClientBankID; }
		}
		#endregion

		private int int_TranID = 0;
		private int int_CID = 0;
		private int int_JID = 0;
		private  string str_DocNo = "";
		private  string str_RefNo = "";
		private  string str_PayType = "";
		/// <summary>
		/// Convert.ToDateTime on null yields DateTime.MinValue, which serves as the unset reconcile
		/// date.
		/// </summary>
		private DateTime dtReconcileDate = Convert.ToDateTime(null);
		private int int_PeriodNo = 0;
		private  double dbl_HeaderTotal = 0;
		private  string str_HeaderNarration = "";
		private int int_AnalysisID = 0;
		private int int_DiscountID = 0;
		private double dbl_DiscAmount = 0;
		private double dbl_DAmt = 0;
		private  string str_YearFlag = "";

		//--------------------------------------------------------------------------------------
    		
		public DateTime ReconcileDate
		{
			set { dtReconcileDate = value; }
			get { return dtReconcileDate; }
		}

		//--------------------------------------------------------------------------------------

		private  string strEnhancedLinkedClientFunction;

		public string EnhancedLinkedClientFunction
		{
			set { strEnhancedLinkedClientFunction = value; }
			get { return strEnhancedLinkedClientFunction; }
		}
		private  string strUseReceiptOnly = "";

		public string UseReceiptOnly
		{
			set { strUseReceiptOnly = value; }
			get { return strUseReceiptOnly; }
		}
		/// <summary>
		/// Returns a table of distinct receipt 'Master Control' journal headers, newest document
		/// date first, or null after a SqlException with the message left in ErrorMsg.
		/// </summary>
		public DataTable FetchGridData(string BankSelection, string TransactionYear)
		{
			Cursor.Current = Cursors.WaitCursor;

			DataTable objDataTable = new DataTable();
			string strSelect = "";

			// The inner and outer selects both emit a literal 0 as ID, so every row carries ID
			// "0"; DISTINCT then merges rows whose selected columns are all equal.
			strSelect = "SELECT Distinct 0 as ID, J.DOCNO, J.DOCDATE, J.TRANTYPE, J.RECONCILED, ";
			strSelect = strSelect + "N.ID AS BANKID,J.TRANSUBTYPE,J.HEADERTOTAL AS TOTAL, ";
			strSelect = strSelect + "N.DESCRIPTION AS BANKACCOUNT, ";
			strSelect = strSelect + "N.CODE AS BANKCODE, C.DESCRIPTION AS CURRENCY, J.YEARFLAG ";
			strSelect = strSelect + "FROM ( ";
			strSelect = strSelect + "SELECT 0 as ID, DOCNO, DOCDATE, TRANTYPE, RECONCILED,";
			strSelect = strSelect + " NominalID,Transubtype,HEADERTOTAL,";
			strSelect = strSelect + "YEARFLAG ";
			strSelect = strSelect + "FROM Journal ";
			strSelect = strSelect + "WHERE TRANTYPE = 'RECEIPT'AND TRANSUBTYPE = 'Master Control' ";

			// Only these two exact strings add a year filter ('C' or 'L'); any other text, such as
			// "All", lists journals from every year.
			if (TransactionYear == "Current Year Transactions")
				strSelect = strSelect + "AND YEARFLAG = 'C' ";
			else if (TransactionYear == "Previous Year Transactions")
				strSelect = strSelect + "AND YEARFLAG = 'L' ";

			strSelect = strSelect + ") J ";
			// The bank subquery keeps only accounts flagged ISBANKACC = 'Yes'; a journal posted to
			// any other nominal still appears, but with empty bank and currency columns.
			strSelect = strSelect + "LEFT OUTER JOIN ( ";
			strSelect = strSelect + "SELECT ID, Code, Description,CurrencyID FROM NominalAnalysis WHERE ISBANKACC = 'Yes' ";
			strSelect = strSelect + ") N ON J.NOMINALID = N.ID ";
			strSelect = strSelect + "LEFT OUTER JOIN ( ";
			strSelect = strSelect + "SELECT ID,DESCRIPTION FROM Currency ";
			strSelect = strSelect + ") C ON N.CurrencyID = C.ID ";

			// The bank filter is skipped for "All" or an empty string; otherwise rows must match
			// the bank description exactly, and rows with no bank account drop out because a null
			// description never matches.
			if (BankSelection != "All" && BankSelection != "")
				strSelect = strSelect + "Where N.DESCRIPTION = @BankName ";

			strSelect = strSelect + "ORDER BY J.DocDate DESC ";

			// The bank name goes in as a parameter rather than being joined into the SQL text, so
			// quotes in a description are passed through as data.
			SqlCommand objSQLComm = new SqlCommand(strSelect, this.Connection);
			if (BankSelection != "All" && BankSelection != "")
			{
				objSQLComm.Parameters.Add(new SqlParameter("@BankName", SqlDbType.VarChar));
				objSQLComm.Parameters["@BankName"].Value = BankSelection;
			}

			SqlDataReader objSQLDR = null;

			try
			{
				// Only a Closed connection is opened here; after success it is left open for the
				// next call to reuse.
				if(this.Connection.State == ConnectionState.Closed)
				{
					this.Connection.Open();
				}
			
				objSQLDR = objSQLComm.ExecuteReader();
					
				// The 13 columns are defined in the same order as the value array built below, so
				// adding a column means changing both places together.
				objDataTable.Columns.Add("ID", Type.GetType("System.String"));
				objDataTable.Columns.Add("BANKID", Type.GetType("System.String"));
				objDataTable.Columns.Add("TYPE", Type.GetType("System.String"));
				objDataTable.Columns.Add("TRANTYPE", Type.GetType("System.String"));
				objDataTable.Columns.Add("TRANSUBTYPE", Type.GetType("System.String"));
				objDataTable.Columns.Add("DOCDATE", Type.GetType("System.DateTime"));
				objDataTable.Columns.Add("BANKACCOUNT", Type.GetType("System.String"));
				objDataTable.Columns.Add("BANKCODE", Type.GetType("System.String"));
				objDataTable.Columns.Add("CURRENCY", Type.GetType("System.String"));
				objDataTable.Columns.Add("DOCNO", Type.GetType("System.String"));
				objDataTable.Columns.Add("TOTAL", Type.GetType("System.Double"));
				objDataTable.Columns.Add("RECONCILED", Type.GetType("System.String"));
				objDataTable.Columns.Add("YEARFLAG", Type.GetType("System.String"));
				
				while(objSQLDR.Read())
				{
					string strType = "";
					string strReconciledFlag = "";

					// The result depends on what SetDoubleValue returns for the ID text: zero
					// gives "Lodgement", anything else gives "Receipt". Since the query fixes ID
					// at 0, the outcome turns on the return for "0".
					if (SetDoubleValue(objSQLDR["ID"].ToString()) == 0)
					{
						strType = "Lodgement";
					}
					else
					{
						strType = "Receipt";
					}

					strReconciledFlag = objSQLDR["RECONCILED"].ToString();

					object objDocDate;
					// A null DOCDATE becomes a null entry in the row array, which leaves that cell
					// empty (DBNull) rather than holding a made-up date.
					if (objSQLDR["DOCDATE"] == System.DBNull.Value)
						objDocDate = null;
					else
						objDocDate = Convert.ToDateTime(objSQLDR["DOCDATE"]);

					// The bank account column joins code and description with four spaces, so code
					// "1200" and description "Current" show as "1200    Current"; with no bank
					// match it is just the four spaces.
					objDataTable.Rows.Add(new object [] {objSQLDR["ID"].ToString(), objSQLDR["BANKID"].ToString(), strType, objSQLDR["TRANTYPE"].ToString(), objSQLDR["TRANSUBTYPE"].ToString(), objDocDate,
															objSQLDR["BANKCODE"].ToString() + "    " + objSQLDR["BANKACCOUNT"].ToString(), objSQLDR["BANKCODE"].ToString(), objSQLDR["CURRENCY"].ToString(),
															objSQLDR["DOCNO"].ToString(), SetDoubleValue(objSQLDR["TOTAL"].ToString()), strReconciledFlag, objSQLDR["YEARFLAG"].ToString()  });

				}

				// The reader must be closed before the connection can run another command; the
				// connection itself stays open.
				objSQLDR.Close();
				objSQLComm.Dispose();

				Cursor.Current = Cursors.Default;
				return objDataTable;

			}
			catch (SqlException e)
			{	
				// Only SqlException is caught here; any other exception goes to the caller without
				// this cleanup.
				Cursor.Current = Cursors.Default;
				strErrMsg = e.Message;
				// Closes the shared connection, so the next fetch call reopens it through the
				// Closed check above.
				this.Connection.Close();
				if (objSQLDR != null)
					objSQLDR.Close();
				objSQLComm.Dispose();

				// Callers must test for null and read ErrorMsg, because no partial table is
				// returned.
				return null;
			}
		}
		
		//-------------------------------------------------------------------------------------------

		/// <summary>
		/// used to retrieve transaction data to be displayed in the batch listing grid
		/// </summary>
		public DataTable FetchBatchData(string BankSelection, string TransactionYear)
		{
			Cursor.Current = Cursors.WaitCursor;

			DataTable objDataTable = new DataTable();
			string strSelect = "";

			strSelect = "SELECT J.ID, J.TranID, J.DocNo, J.DocDate, J.RefNo, J.PayType, J.TranDate, J.PeriodNo, PD.PeriodDesc, J.TranType, J.TranSubType,  ";
			// Each joined allocation adds its converted amount, with the sign flipped when the
			// matching WIP net amount is negative. For example, allocations of 100 (WIP positive)
			// and 30 (WIP negative) sum to 70.
			strSelect = strSelect + "sum(case when WIP.netamount <0 then -AL.CONVAMOUNT else AL.CONVAMOUNT end) AS ALLOCAMOUNT, J.ClientID, ";
			strSelect = strSelect + "J.JobID, J.Reconciled, J.Narration, J.HeaderNarration, J.HeaderTotal, J.ConvDebit AS TOTAL, NA.Name AS CLIENTNAME, ";
			strSelect = strSelect + "CL.Code As CLIENTCODE, JO.Name AS JOBNAME, JO.Code AS JOBCODE, ";
			strSelect = strSelect + "J.AnalysisID, J.ConvNetAmount AS NETAMOUNT, J.ConvVATAmount AS VATAMOUNT, (N.Code +'    '+ N.Description) AS BANKACCOUNT, ";
			strSelect = strSelect + "N.ID AS BANKID, N1.Description AS ANALYSISDESC, ";
			strSelect = strSelect + "C.DESCRIPTION AS CURRENCY, J.YEARFLAG ";
			strSelect = strSelect + "FROM JOURNAL J ";
			strSelect = strSelect + "LEFT OUTER JOIN CLIENT CL On J.ClientID = CL.ID ";
			strSelect = strSelect + "LEFT OUTER JOIN JOB JO ON J.JobID = JO.ID ";
			strSelect = strSelect + "LEFT OUTER JOIN NAME NA ON CL.NameID = NA.ID ";
			strSelect = strSelect + "LEFT OUTER JOIN NOMINALANALYSIS N ON J.NominalID = N.ID ";
			strSelect = strSelect + "LEFT OUTER JOIN NOMINALANALYSIS N1 ON J.AnalysisID = N1.ID ";
			strSelect = strSelect + "LEFT OUTER JOIN CURRENCY C ON N.CURRENCYID=C.ID ";
			strSelect = strSelect + "LEFT OUTER JOIN PERIODSDATE PD ON J.PERIODNO=PD.PERIODNO ";
			// WIP rows are matched by journal and type 'Receipt'. Allocations then match when
			// their ADJID or DocID equals that journal and the client and job agree, so one
			// journal can join many rows before GROUP BY collapses them.
			strSelect = strSelect + "LEFT Join WIP on WIP.Journalid=J.ID and WIP.TranType='Receipt' ";
			strSelect = strSelect + "LEFT OUTER JOIN ALLOCATION AL ON ((WIP.Journalid = AL.ADJID or WIP.Journalid = AL.DocID) and WIP.Clientid=AL.Clientid and WIP.Jobid=AL.Jobid) ";
			strSelect = strSelect + "WHERE J.TRANTYPE = 'RECEIPT'AND J.TRANSUBTYPE = 'Master Control' ";
			// Testing N here in WHERE removes the rows the earlier left join would have kept with
			// a null N, so only journals posted to a bank nominal account are returned.
			strSelect = strSelect + "AND J.NOMINALID = N.ID AND N.ISBANKACC = 'Yes' ";

			// Besides filtering, each branch records the chosen flag in strYearFlag, and YearFlag
			// then reports it; "All" or other text leaves the flag unchanged.
			if (TransactionYear == "Current Year Transactions")
			{
				strSelect = strSelect + "AND J.YEARFLAG = 'C' ";
				strYearFlag = "C";
			}
			else if (TransactionYear == "Previous Year Transactions")
			{
				strSelect = strSelect + "AND J.YEARFLAG = 'L' ";
				strYearFlag = "L";
			}

			// Same bank rule as FetchGridData: "All" or empty means no filter, and any other value
			// must equal the bank description exactly.
			if (BankSelection != "All" && BankSelection != "")
				strSelect = strSelect + "AND N.DESCRIPTION = @BankName ";

			// Every column in the SELECT that is not inside SUM must also be listed here,
			// otherwise SQL Server rejects the query; a new SELECT column needs a matching entry
			// in this list.
			strSelect = strSelect + "GROUP BY J.ID, J.TranID, J.DocNo, J.DocDate, J.RefNo, J.PayType, J.TranDate, J.PeriodNo, PD.PeriodDesc, J.TranType, ";
			strSelect = strSelect + "J.TranSubType,J.ClientID, J.JobID, J.Reconciled, J.Narration, J.HeaderNarration, J.HeaderTotal, J.ConvDebit,NA.Name, CL.Code, JO.Code, JO.Name, ";
			strSelect = strSelect + "JO.Code, J.AnalysisID, J.ConvNetAmount, J.ConvVATAmount, N.Code,N.Description, N.ID, N1.Description, C.Description, J.YearFlag ";
			strSelect = strSelect + "ORDER BY J.TRANDATE, J.DOCNO ";

			SqlCommand objSQLComm = new SqlCommand(strSelect, this.Connection);
			// Allows up to 300 seconds for this joined and grouped query instead of the 30-second
			// default.
			objSQLComm.CommandTimeout = 300;
			if (BankSelection != "All" && BankSelection != "")
			{
				objSQLComm.Parameters.Add(new SqlParameter("@BankName", SqlDbType.VarChar));
				objSQLComm.Parameters["@BankName"].Value = BankSelection;
			}

			SqlDataReader objSQLDR = null;

			try
			{
				if(this.Connection.State == ConnectionState.Closed)
				{
					this.Connection.Open();
				}
			
				objSQLDR = objSQLComm.ExecuteReader();
					
				// These 29 columns must stay in the same order as the 29 values in the row array
				// below.
				objDataTable.Columns.Add("ID", Type.GetType("System.String"));
				objDataTable.Columns.Add("TRANID", Type.GetType("System.String"));
				objDataTable.Columns.Add("REFNO", Type.GetType("System.String"));
				objDataTable.Columns.Add("PayType", Type.GetType("System.String"));
				objDataTable.Columns.Add("TRANTYPE", Type.GetType("System.String"));
				objDataTable.Columns.Add("TRANSUBTYPE", Type.GetType("System.String"));
				objDataTable.Columns.Add("ALLOCAMOUNT", Type.GetType("System.Double"));
				objDataTable.Columns.Add("CLIENTID", Type.GetType("System.String"));
				objDataTable.Columns.Add("JOBID", Type.GetType("System.String"));
				objDataTable.Columns.Add("CLIENTNAME", Type.GetType("System.String"));
				objDataTable.Columns.Add("JOBNAME", Type.GetType("System.String"));
				objDataTable.Columns.Add("CLIENTCODE", Type.GetType("System.String"));
				objDataTable.Columns.Add("JOBCODE", Type.GetType("System.String"));
				objDataTable.Columns.Add("TRANDATE", Type.GetType("System.DateTime"));
				objDataTable.Columns.Add("PERIODNO", Type.GetType("System.String"));
				objDataTable.Columns.Add("PERIODDESC", Type.GetType("System.String"));
				objDataTable.Columns.Add("BANKACCOUNT", Type.GetType("System.String"));
				objDataTable.Columns.Add("DOCNO", Type.GetType("System.String"));
				objDataTable.Columns.Add("DOCDATE", Type.GetType("System.DateTime"));
				objDataTable.Columns.Add("HEADERTOTAL", Type.GetType("System.Double"));
				objDataTable.Columns.Add("HEADERNARRATION", Type.GetType("System.String"));
				objDataTable.Columns.Add("NARRATION", Type.GetType("System.String"));
				objDataTable.Columns.Add("TOTAL", Type.GetType("System.Double"));
				objDataTable.Columns.Add("NETAMOUNT", Type.GetType("System.Double"));
				objDataTable.Columns.Add("VATAMOUNT", Type.GetType("System.Double"));
				objDataTable.Columns.Add("ANALYSISDESC", Type.GetType("System.String"));
				objDataTable.Columns.Add("BANKID", Type.GetType("System.String"));
				objDataTable.Columns.Add("RECONCILED", Type.GetType("System.String"));
				objDataTable.Columns.Add("UNALLOCAMOUNT", Type.GetType("System.Double"));
				
				while(objSQLDR.Read())
				{

					// An empty TRANDATE stays at DateTime.MinValue instead of DBNull. This differs
					// from FetchGridData, so grid code may need to treat MinValue as "no date".
					DateTime dtTranDate = Convert.ToDateTime(null);
					if (objSQLDR["TRANDATE"].ToString().Length > 0)
						dtTranDate = Convert.ToDateTime(objSQLDR["TRANDATE"].ToString());

					// A local that hides the dtDocDate field; it is converted from the reader's
					// string form, and an empty value stays at DateTime.MinValue.
					DateTime dtDocDate = Convert.ToDateTime(null);
					if (objSQLDR["DOCDATE"].ToString().Length > 0)
						dtDocDate = Convert.ToDateTime(objSQLDR["DOCDATE"].ToString());

					string strAnalysisDescription = "";
					// A journal whose analysis id converts to 0 has no single analysis account, so
					// the row shows "Split Analysis" instead of the joined description.
					if(SetIntegerValue(objSQLDR["ANALYSISID"].ToString()) == 0)
					{
						strAnalysisDescription = "Split Analysis";
					}
					else
					{
						strAnalysisDescription = objSQLDR["ANALYSISDESC"].ToString();
					}
					// For current-year rows, period 9999 shows as "Future Period" and any other
					// period uses its joined description. Rows with any other year flag, including
					// an empty one, show "Previous Year".
					if (Convert.ToString(objSQLDR["YearFlag"]) == "C")
					{
						if (SetIntegerValue(objSQLDR["PeriodNo"]) == 9999)
							strPeriodDesc = "Future Period";
						else
							strPeriodDesc = Convert.ToString(objSQLDR["PeriodDesc"]);
					}
					else
					{
						strPeriodDesc = "Previous Year";
					}

					double dblAlloc = 0;
					// SUM gives NULL when no allocation row matched, so a DBNull here counts as
					// nothing allocated.
					if(objSQLDR["ALLOCAMOUNT"]!=System.DBNull.Value)
						dblAlloc = SetDoubleValue(objSQLDR["ALLOCAMOUNT"].ToString());
					// Unallocated equals net amount minus allocated. For example, net 500 with 320
					// allocated leaves 180, and net 500 with no allocations leaves 500.
					double dblUnAlloc = SetDoubleValue(objSQLDR["NETAMOUNT"].ToString()) - dblAlloc;
					
					objDataTable.Rows.Add(new object [] {objSQLDR["ID"].ToString(), objSQLDR["TRANID"].ToString(), objSQLDR["REFNO"].ToString(), objSQLDR["PayType"].ToString(),
															objSQLDR["TRANTYPE"].ToString(), objSQLDR["TRANSUBTYPE"].ToString(), dblAlloc, objSQLDR["CLIENTID"].ToString(), objSQLDR["JOBID"].ToString(), objSQLDR["CLIENTNAME"].ToString(), objSQLDR["JOBNAME"].ToString(), objSQLDR["CLIENTCODE"].ToString(), objSQLDR["JOBCODE"].ToString(), dtTranDate,
															objSQLDR["PERIODNO"].ToString(), strPeriodDesc, objSQLDR["BANKACCOUNT"].ToString(), objSQLDR["DOCNO"].ToString(), dtDocDate, SetDoubleValue(objSQLDR["HEADERTOTAL"].ToString()), 
															objSQLDR["HEADERNARRATION"].ToString(), objSQLDR["NARRATION"].ToString(), SetDoubleValue(objSQLDR["TOTAL"].ToString()), SetDoubleValue(objSQLDR["NETAMOUNT"].ToString()), SetDoubleValue(objSQLDR["VATAMOUNT"].ToString()), 
															strAnalysisDescription, objSQLDR["BANKID"].ToString(), objSQLDR["RECONCILED"].ToString(), dblUnAlloc  });

				}

				// Closes the reader so the shared connection can run further commands; the
				// connection stays open for the next call.
				objSQLDR.Close();
				objSQLComm.Dispose();

				Cursor.Current = Cursors.Default;
				return objDataTable;

			}
			catch (SqlException e)
			{	
				// Same handling as in FetchGridData: the cursor is reset, the message is stored in
				// ErrorMsg, the connection is closed so the next call reopens it, and null tells
				// the caller the load failed.
				Cursor.Current = Cursors.Default;
				strErrMsg = e.Message;
				this.Connection.Close();
				if (objSQLDR != null)
					objSQLDR.Close();
				objSQLComm.Dispose();

				return null;
			}
		}
	}
}
