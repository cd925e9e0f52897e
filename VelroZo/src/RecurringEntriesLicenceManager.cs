/*
 * Turns one product licence row into a posted sales invoice inside a single SQL transaction, and
 * offers lookup helpers for VAT rates and WIP balances. GenerateRecurringInvoice opens the
 * transaction and loads the licence through FetchData. It asks CheckUpdate whether an existing
 * Master Control header for the same client, date and frequency can absorb the licence, then
 * writes or updates that header, adds a Bills Raised WIP line, and adds VAT, Analysis and Control
 * journal lines for the product part and, when present, the support part. After fee balances are
 * updated for non-draft bills, RecalculateConvertedAmount derives base-currency amounts and pushes
 * rounding gaps onto single lines so that debits, credits, the header and WIP agree. The methods
 * share the connection, the transaction, one reusable command and the boolInTran flag, which tells
 * each helper either to reuse that command and leave the connection open, or to use its own
 * command and close afterwards.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace VelroZo
{
	/// <summary>
	/// One instance holds one licence at a time. FetchData fills the fields and the generation
	/// steps read them, while InitDatabaseFields resets them only in the constructor. Reusing an
	/// instance therefore relies on FetchData, or the caller, overwriting each value the next run
	/// needs.
	/// </summary>
	public class RecurringEntriesLicenceManager
	{
		//Add Database Fields As  Private Data Member
		private SqlDataReader objReader;
		/// <summary>
		/// The same object is exposed as Connection. Methods use sqlConn and this.Connection
		/// interchangeably, so opening or closing through either one affects both.
		/// </summary>
		private SqlConnection sqlConn;
		private string strSQL;
		/// <summary>
		/// Shared command reused across calls. GenerateRecurringInvoice binds it to SQLTran, and
		/// while boolInTran is true, FetchData, FetchJobData, GenerateInvoice and the other helpers
		/// run on it instead of creating their own, which keeps every statement inside the one
		/// transaction.
		/// </summary>
		private SqlCommand objSQlComm;
		/// <summary>
		/// Transaction of the current generation run. It stays referenced after commit or rollback
		/// until the next run replaces it.
		/// </summary>
		private SqlTransaction objSQLTran;
		
		/// <summary>
		/// Year-1 date used as the empty-date value throughout the class, matching the Year &gt; 1
		/// test in AddDateParameter and the fallback in SetDateTimeValue.
		/// </summary>
		private DateTime dtNull;
		private int intID;
		private int intBillID;
		private int intClientID;
		private int intJobID;
		private int intCostCentreID;
		/// <summary>
		/// Before generation this holds the document number prefix that GenerateInvoice searches
		/// on. When boolBraveVelClient is false, CheckUpdate can overwrite it with the full DocNo
		/// of an existing master invoice.
		/// </summary>
		private string strDocNO;
		private string strRefNO;
		private DateTime dtTranDate;
		private string strTranType;
		private string strTranSubType;
		private int intNominalID;
		private int intAnalysisID;
		private double dblAmount;
		private string strReconciled;
		private DateTime dtReconcileDate;
		private string strNarration;
		private string strSplitNarration;
		/// <summary>
		/// Written as both Narration and HeaderNarration on a new Master Control header and on the
		/// Control line. FetchData does not load it, so its value comes through the HeaderNarration
		/// property.
		/// </summary>
		private string strHeaderNarration;   
		/// <summary>
		/// FetchData sets this field, but the header insert writes its own literal "Yes", and "Yes"
		/// is the value CheckUpdate searches for.
		/// </summary>
		private string strProcessFlag;
		private DateTime dtFirstEntry;
		private int    intNoOfEntries;
		private string strFrequency;
		private string strPutOnHold;
		private string strLicenceStatus;
		private DateTime dtLastEntry;
		private int    intEntriesPosted;        
		private string strNominalDesc; 
		private string strAnalysisDesc; 
		private int    intVATID; 
		private string strVATCode; 
		private double dblVATRate; 
		private double dblVATAmount; 
		private double dblNetAmount; 
		private double dblGrossAmount;    
		//Product VAT
		private int intProductVATID; 
		private string strProductVATCode; 
		private double dblProductVATRate; 
		private double dblProductVATAmount; 
		private double dblProductNetAmount; 
		private double dblProductGrossAmount;  
		//Support VAT
		private int intSupportAnalysisID;
		private int intSupportVATID; 
		private string strSupportVATCode; 
		private double dblSupportVATRate; 
		private double dblSupportVATAmount; 
		private double dblSupportNetAmount; 
		private double dblSupportGrossAmount;               
		/// <summary>
		/// Copied unchanged onto the header, the WIP bill line and every detail line of the
		/// invoice.
		/// </summary>
		private string strProformaBill;
		private string strIgnoreWIP;
		private string strAutoAllocate;
		private string strAmountBasis;
		/// <summary>
		/// Derived from IgnoreWIP in FetchData and written to FixedBill on the header and on each
		/// detail line. It has no property, and InitDatabaseFields does not reset it.
		/// </summary>
		private string strFixedBill;
		private DateTime dtCreatedOn;
		private int     intLastChangedBy; 
		private DateTime dtLastChangedOn;
		private int intSalesControlID;
		/// <summary>
		/// Nominal used by every VAT line, product and support alike. Each line keeps the header
		/// nominal in its AnalysisID.
		/// </summary>
		private int intVATControlID;
		/// <summary>
		/// Becomes WIPDRID on the Bills Raised WIP line unless IgnoreWIP is "Yes", in which case
		/// both WIP control IDs are posted as 0.
		/// </summary>
		private int intBillRaisedCont;        
		private int intWIPBilledControl; 
		private int intProfitLossCont;
		private int intAccruedCont;       
		/// <summary>
		/// Set through the TranID property by CheckUpdate when a master is found.
		/// GenerateRecurringInvoice declares a local intTranID of its own and copies this value
		/// into it only when combining.
		/// </summary>
		private int intTranID = 0;
		private int intTemplateID=0;                       
		private bool boolIsSplitted=false;  
		private int intUserID;
		private string strErrMsg;    
		private string strErrType;      
		/// <summary>
		/// True from the start of a generation run until a successful commit or rollback. Helpers
		/// test it to decide between reusing objSQlComm and leaving the connection open (true), or
		/// building a fresh command and closing the connection when done (false).
		/// </summary>
		private bool boolInTran=false;
		/// <summary>
		/// Exchange factor between converted and base amounts: base equals converted divided by the
		/// factor, rounded to two places. It starts at 0, and only the CurrencyFactor setter
		/// replaces a non-positive value with 1.
		/// </summary>
		private double dblCurrencyFactor=0;
		/// <summary>
		/// ID of an existing Master Control journal row chosen by CheckUpdate. A value of 0 means a
		/// new header is inserted.
		/// </summary>
		private int intMasterControlID;
		/// <summary>
		/// Analysis ID written on the Control line. It starts as the licence's intAnalysisID, and
		/// CheckUpdate replaces it with the master's AnalysisID when a master is found and that
		/// column parses.
		/// </summary>
		private int intAnalysisIDForControl;
		private string strInvType = "";
		private string strInvSubType = "";
		private string strBillType = "";
		/// <summary>
		/// Only the exact value "Yes" turns on draft billing. Headers and detail lines then get
		/// CurrentStatus "Drafted", and the client and job fee balance update is skipped.
		/// </summary>
		private string strDraftBilling = "";
		/// <summary>
		/// Compared with "Yes". When draft billing is on, any other value, empty included, lets the
		/// bill take its number from InvoiceGen.GenerateDraftBillNumber instead of the masked
		/// sequence.
		/// </summary>
		private string strAutoNumDraftBills = "";
		/// <summary>
		/// Resets most licence, VAT and audit fields to 0, an empty string or the year-1 date. It
		/// is called only from the constructor, so later fetches overwrite values rather than clear
		/// them. Fields it does not list, such as intCostCentreID, intTemplateID and
		/// intBillRaisedCont, keep their declared defaults.
		/// </summary>
		private void InitDatabaseFields()
		{
			int    intZero=0;
			// Dates are reset to the year-1 marker rather than to the current time, so the year
			// checks elsewhere treat them as empty.
			DateTime dtZero=this.dtNull;
			string strZero="";
			double dblZero=0.0;

			this.intClientID=intZero;
			this.intJobID=intZero; 
			this.strDocNO=strZero;
			this.strRefNO=strZero;
			this.dtTranDate=dtZero;
			this.strTranType=strZero;
			this.strTranSubType=strZero;
			this.intNominalID=intZero;  
			this.intAnalysisID=intZero;
			intAccruedCont=intZero;
			this.dblAmount=dblZero;
			this.strReconciled=strZero;
			this.dtReconcileDate=dtZero;
			this.strNarration=strZero;
			this.strSplitNarration=strZero;
			this.strHeaderNarration=strZero;
			this.strProcessFlag=strZero;
			this.dtFirstEntry=dtZero;
			this.intNoOfEntries=intZero;
			this.strFrequency=strZero;
			this.strPutOnHold=strZero;
			this.strLicenceStatus=strZero;
			this.dtLastEntry=dtZero;
			this.intEntriesPosted=intZero;
			this.strNominalDesc=strZero;
			this.strAnalysisDesc=strZero;
			this.intSalesControlID=intZero;
			this.intVATControlID=intZero;      
			this.intVATID=intZero;
			this.strVATCode=strZero;
			this.dblVATRate=dblZero;
			this.dblVATAmount=dblZero;
			this.dblNetAmount=dblZero;  
			this.dblGrossAmount=dblZero;      
			this.strProformaBill = strZero;
			this.strIgnoreWIP = strZero;
			this.strAutoAllocate = strZero;
			this.strAmountBasis = strZero;  
			this.intUserID = intZero;
			this.dtCreatedOn = dtZero;
			this.intLastChangedBy = intZero; 
			this.dtLastChangedOn = dtZero; 
			this.strErrMsg=strZero;
			this.strErrType=strZero;
			// Written to the field directly, so the CurrencyFactor setter's fallback to 1 does not
			// apply here. The factor stays 0 until that setter runs.
			dblCurrencyFactor=dblZero;    
			this.intBillID=intZero;  
			//Support VAT
			intSupportAnalysisID=intZero;
			//Product VAT
			intProductVATID=intZero; 
			strProductVATCode=strZero;
			dblProductVATRate=dblZero;
			dblProductVATAmount=dblZero;
			dblProductNetAmount=dblZero;
			dblProductGrossAmount=dblZero;    
			intSupportVATID=intZero; 
			strSupportVATCode=strZero;
			dblSupportVATRate=dblZero;
			dblSupportVATAmount=dblZero;
			dblSupportNetAmount=dblZero;
			dblSupportGrossAmount=dblZero;   
			boolIsSplitted = false;
		}
        #region Public Property
		/// <summary>
		/// Must be assigned before any database method is called. BeginTransaction,
		/// GenerateRecurringInvoice and UpdateNomAnalBal close and reopen it, while SetVATCodeRate
		/// and CheckUpdate only borrow its ConnectionString to build a separate connection.
		/// </summary>
		public SqlConnection Connection
		{
			get{return this.sqlConn;}
			set{this.sqlConn=value;}
		}
		/// <summary>
		/// Set by BeginTransaction and GenerateRecurringInvoice. FetchData copies it onto the
		/// shared command, and OldUpdateNomAnalBal runs its command under it.
		/// </summary>
		public SqlTransaction SQLTran
		{
			get{return this.objSQLTran;}
			set{this.objSQLTran=value;}
		}
		/// <summary>
		/// Holds the full exception text of the last failure. Most methods store it here instead of
		/// throwing, while RecalculateConvertedAmount stores it and rethrows. Later successful
		/// calls do not clear it.
		/// </summary>
		public string ErrorMsg
		{
			get{return this.strErrMsg;}
			set{this.strErrMsg=value;}
		}
		/// <summary>
		/// Licence key that FetchData queries and that FetchJobData passes as JOURNALID. During a
		/// combined generation it is switched to the master journal ID, so after that run it no
		/// longer names the licence.
		/// </summary>
		public int ID
		{
			get{return this.intID;}
			set{this.intID=value;}
		}
		/// <summary>
		/// Journal ID of the Master Control header that the last generation posted to, whether that
		/// header was newly inserted or combined into.
		/// </summary>
		public int BillID
		{
			get{return this.intBillID;}
			set{this.intBillID=value;}
		}
		/// <summary>
		/// Carries the TranID of the master found by CheckUpdate. A newly generated invoice's
		/// TranID is not written back here.
		/// </summary>
		public int TranID
		{
			get{return this.intTranID;}
			set{this.intTranID=value;}
		}        
		public int ClientID
		{
			get{return this.intClientID;}
			set{this.intClientID=value;}
		}
		public int JobID
		{
			get{return this.intJobID;}
			set{this.intJobID=value;}
		}
		/// <summary>
		/// Filled from the licence's job in FetchData. When the job has no cost centre, the parse
		/// failure is swallowed and the previous value stays. The value is written to the WIP bill
		/// line and to all detail lines.
		/// </summary>
		public int CostCentreID
		{
			get{return this.intCostCentreID;}
			set{this.intCostCentreID=value;}
		}
		/// <summary>
		/// Write-only. Only the exact value "Yes" changes behaviour: draft status, the skipped fee
		/// balance update and the optional draft number.
		/// </summary>
		public string DraftBilling
		{
			set{strDraftBilling=value;}
		}
		public string AutoNumDraftBills
		{
			set{strAutoNumDraftBills=value;}
		}
		/// <summary>
		/// Loaded from the licence and stored only on a newly inserted Master Control header.
		/// Detail lines and combined headers do not receive it.
		/// </summary>
		public int TemplateID
		{
			get{return this.intTemplateID;}
			set{this.intTemplateID=value;}
		}
		/// <summary>
		/// GenerateInvoice reads this as the prefix, so it must hold only the prefix whenever a new
		/// invoice number is needed.
		/// </summary>
		public string DocNO
		{
			get{return this.strDocNO;}
			set{this.strDocNO=value;}
		}
		public string RefNO
		{
			get{return this.strRefNO;}
			set{this.strRefNO=value;}
		}
		/// <summary>
		/// FetchData fills it from FirstEntry. Generation posts GenerationDate as DocDate and
		/// TranDate rather than this value.
		/// </summary>
		public DateTime TranDate
		{
			get{return this.dtTranDate;}
			set{this.dtTranDate=value;}
		}
		public string TranType
		{
			get{return this.strTranType;}
			set{this.strTranType=value;}
		}
		public string TranSubType
		{
			get{return this.strTranSubType;}
			set{this.strTranSubType=value;}
		}
		/// <summary>
		/// Header nominal. It is the NominalID of the header and of the Control line, and the
		/// AnalysisID of every VAT and Analysis line. FetchData does not set it.
		/// </summary>
		public int NominalID
		{
			get{return this.intNominalID;}
			set{this.intNominalID=value;}
		}
		/// <summary>
		/// Nominal credited by the product Analysis line and stored as AnalysisID on a newly
		/// inserted header.
		/// </summary>
		public int AnalysisID
		{
			get{return this.intAnalysisID;}
			set{this.intAnalysisID=value;}
		}
		public double Amount
		{
			get{return this.dblAmount;}
			set{this.dblAmount=value;}
		}
		public string Reconciled
		{
			get{return this.strReconciled;}
			set{this.strReconciled=value;}
		}
		public DateTime ReconcileDate
		{
			get{return this.dtReconcileDate;}
			set{this.dtReconcileDate=value;}
		}
		public string Narration
		{
			get{return this.strNarration;}
			set{this.strNarration=value;}
		}
		public string HeaderNarration
		{
			get{return this.strHeaderNarration;}
			set{this.strHeaderNarration=value;}
		}
		public string SplitNarration
		{
			get{return this.strSplitNarration;}
			set{this.strSplitNarration=value;}
		}
		public string ProcessFlag
		{
			get{return this.strProcessFlag;}
			set{this.strProcessFlag=value;}
		}
		public DateTime FirstEntry
		{
			get{return this.dtFirstEntry;}
			set{this.dtFirstEntry=value;}
		}
		public int NoOfEntries
		{
			get{return this.intNoOfEntries;}
			set{this.intNoOfEntries=value;}
		}
		/// <summary>
		/// Loaded from the licence and written to a new header. CheckUpdate then uses it so that
		/// only masters of the same frequency are combined.
		/// </summary>
		public string Frequency
		{
			get{return this.strFrequency;}
			set{this.strFrequency=value;}
		}
		public string PutOnHold
		{
			get{return this.strPutOnHold;}
			set{this.strPutOnHold=value;}
		}
		public string LicenceStatus
		{
			get{return this.strLicenceStatus;}
			set{this.strLicenceStatus=value;}
		}
		public DateTime LastEntry
		{
			get{return this.dtLastEntry;}
			set{this.dtLastEntry=value;}
		}
		public int EntriesPosted
		{
			get{return this.intEntriesPosted;}
			set{this.intEntriesPosted=value;}
		}
		public string NominalDesc
		{
			get{return this.strNominalDesc;}
			set{this.strNominalDesc=value;}
		}
		public string AnalysisDesc
		{
			get{return this.strAnalysisDesc;}
			set{this.strAnalysisDesc=value;}
		} 
		public int VATID
		{
			get{return this.intVATID;}
			set{this.intVATID=value;}
		}
		public string VATCode
		{
			get{return this.strVATCode;}
			set{this.strVATCode=value;}
		}
		public double VATRate
		{
			get{return this.dblVATRate;}
			set{this.dblVATRate=value;}
		}
		public double VATAmount
		{
			get{return this.dblVATAmount;}
			set{this.dblVATAmount=value;}
		}
		public double NetAmount
		{
			get{return this.dblNetAmount;}
			set{this.dblNetAmount=value;}
		}
		/// <summary>
		/// Total gross of the licence, product plus support. It becomes the header debit, the
		/// Control line debit and the gross of the WIP bill line.
		/// </summary>
		public double GrossAmount
		{
			get{return this.dblGrossAmount;}
			set{this.dblGrossAmount=value;}
		}
		public bool IsSplitted
		{
			get{return this.boolIsSplitted;}
			set{this.boolIsSplitted=value;}
		}
		public string ProformaBill
		{
			get{return this.strProformaBill;}
			set{this.strProformaBill=value;}
		}
		/// <summary>
		/// The exact value "Yes" also sets FixedBill to "Yes" in FetchData, and posts the WIP bill
		/// line with both WIP control IDs at 0.
		/// </summary>
		public string IgnoreWIP
		{
			get{return this.strIgnoreWIP;}
			set{this.strIgnoreWIP = value;}
		}
		public string AutoAllocate
		{
			get{return this.strAutoAllocate;}
			set{this.strAutoAllocate = value;}
		}
		public string AmountBasis
		{
			get{return this.strAmountBasis;}
			set{this.strAmountBasis=value;}
		}   
		public int SalesControlID
		{
			get{return this.intSalesControlID;}
			set{this.intSalesControlID=value;}
		}  
		/// <summary>
		/// Exposes the VAT control nominal used as NominalID on each VAT journal line.
		/// </summary>
		public int VATControlID
		{
			get{return this.intVATControlID;}
			set{this.intVATControlID=value;}
		}                
		/// <summary>
		/// Exposes the nominal placed in WIPDRID of the Bills Raised WIP line.
		/// </summary>
		public int BillRaisedCont
		{
			get{return this.intBillRaisedCont;}
			set{this.intBillRaisedCont=value;}
		}                        
		public int WIPBilledControl
		{
			get{return this.intWIPBilledControl;}
			set{this.intWIPBilledControl=value;}
		}  
		public int ProfitLossCont
		{
			get{return this.intProfitLossCont;}
			set{this.intProfitLossCont=value;}
		}
		public int AccruedCont
		{
			get{return this.intAccruedCont;}
			set{this.intAccruedCont=value;}
		}  
		/// <summary>
		/// Creator written as CreatedBy on all posted rows. FetchData replaces it with the
		/// licence's CreatedBy, or with 0 when that column is empty.
		/// </summary>
		public int UserID
		{
			get{return this.intUserID;}
			set{this.intUserID=value;}
		}
		public DateTime CreatedOn
		{
			get{return this.dtCreatedOn;}
			set{this.dtCreatedOn=value;}
		}
		public int LastChangedBy
		{
			get{return this.intLastChangedBy;}
			set{this.intLastChangedBy=value;}
		}
		public DateTime LastChangedOn
		{
			get{return this.dtLastChangedOn;}
			set{this.dtLastChangedOn=value;}
		}
		public double CurrencyFactor
		{
			get
			{
				return dblCurrencyFactor;
			}
			set
			{
				// A zero or negative factor falls back to 1, because amounts are divided by it
				// during conversion.
				if (value > 0) dblCurrencyFactor = value;
				else dblCurrencyFactor = 1;
			}
		}
		public string ErrorType
		{
			get{return this.strErrType;}
			set{this.strErrType=value;}
		}   
		/// <summary>
		/// Nominal credited by the support Analysis line. InitDatabaseFields resets it to 0 and
		/// FetchData does not load it.
		/// </summary>
		public int SupportAnalysisID
		{
			get{return this.intSupportAnalysisID;}
			set{this.intSupportAnalysisID=value;}
		}                        
		#endregion   

		public RecurringEntriesLicenceManager()
		{  
			// Set first because InitDatabaseFields copies dtNull into every date field, and would
			// otherwise copy the default value.
			dtNull = new System.DateTime(1, 1, 1);
			intID=0;
			InitDatabaseFields();
		}
		/// <summary>
		/// Any open connection is closed and reopened so that the transaction starts on a fresh
		/// session. Errors are stored in ErrorMsg instead of being thrown.
		/// </summary>
		public void BeginTransaction()
		{
			try
			{
				if (this.Connection.State == ConnectionState.Open) 
				{
					this.Connection.Close();
				}
				this.Connection.Open();               
				// boolInTran is set only after BeginTransaction succeeds. If opening fails, the
				// helpers stay in standalone mode and the error is left in ErrorMsg for the caller
				// to check.
				SQLTran=this.Connection.BeginTransaction();
				boolInTran=true;
			}
			catch(Exception ex) 
			{
				ErrorMsg=ex.ToString();	
			}
		}
		public void RollbackTransaction()
		{
			try
			{
				// The steps run in order and stop at the first exception, which goes to ErrorMsg.
				// A failure in Rollback or in Dispose therefore leaves the connection open and
				// boolInTran true.
				SQLTran.Rollback();
				objSQlComm.Dispose();
				this.Connection.Close();
				boolInTran=false;
			}
			catch(Exception ex) 
			{
				ErrorMsg=ex.ToString();	
			}
		}
		public void EndTransaction()
		{
			try
			{
				// Commits only. The connection stays open and the shared command is not disposed
				// here, so the caller does both afterwards, as GenerateRecurringInvoice does right
				// after this call.
				SQLTran.Commit();
				boolInTran=false;
			}
			catch(Exception ex) 
			{
				ErrorMsg=ex.ToString();	
			}
		}  
		#region AddParameters
		private void AddDateParameter(SqlCommand objCmd,string strParameterName,DateTime dtValue)
		{
			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.DateTime));
			// Dates in year 1 (the null marker) are sent as DB NULL.
			objCmd.Parameters[strParameterName].Value = (dtValue.Year>1)?dtValue:System.Convert.DBNull;
		}
		private void AddCharParameter(SqlCommand objCmd,string strParameterName,string strValue)
		{
			// Trim's result is discarded, so whitespace-only strings are still sent as values
			// rather than NULL.
			strValue.Trim();
			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Char));//add @parameter
			// Only a zero-length string becomes NULL. A null string reaches Trim first and throws
			// NullReferenceException.
			objCmd.Parameters[strParameterName].Value = (strValue.Length>0)?strValue:System.Convert.DBNull;
		}  
		/// <summary>
		/// Sends 0 as a real value. Unlike the date and char helpers, there is no NULL mapping.
		/// </summary>
		private void AddIntParameter(SqlCommand objCmd,string strParameterName,int intValue)
		{
			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Int));//add @parameter
			objCmd.Parameters[strParameterName].Value = intValue;
		} 
		/// <summary>
		/// Sends 0.0 as a real Float value, with no NULL mapping, in the same way as
		/// AddIntParameter.
		/// </summary>
		private void AddDblParameter(SqlCommand objCmd,string strParameterName,double dblValue)
		{
			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Float));//add @parameter
			objCmd.Parameters[strParameterName].Value = dblValue;
		}   
		#endregion             
		/// <summary>
		/// Loads one licence by ID into the fields. It joins the licence's job for the cost centre,
		/// and joins VATRATE twice, once on the product VAT code and once on the support VAT code.
		/// It returns true even when no row matches, and every field then keeps its earlier value.
		/// It returns false only on SqlException.
		/// </summary>
		public bool FetchData()
		{
			Cursor.Current = Cursors.WaitCursor;
			this.boolIsSplitted=false;		
			strSQL = "";   
			// FirstEntry is selected twice, once as TRANDATE, so dtTranDate and dtFirstEntry both
			// receive the first entry date.
			strSQL = "SELECT J.ID, J.FirstEntry as TRANDATE,";
			strSQL = strSQL + "J.CLIENTID, J.JOBID, ";
			// VATID, VATCODE and VATRATE come from the product VAT join V. The net, VAT and gross
			// amounts are the licence totals that cover both product and support.
			strSQL = strSQL + "J.TotalNET as NetAmount, V.ID as VATID, J.TOTALVATAMOUNT as VATAmount, ";            
			strSQL = strSQL + "J.TotalGROSSAMOUNT as GrossAmount, J.Notes, J.PROFORMABILL, J.IGNOREWIP, ";
			strSQL = strSQL + "J.AMOUNTBASIS, J.TEMPLATEID, ";
			strSQL = strSQL + "J.CREATEDON, J.CREATEDBY, V.CODE AS VATCODE, ";
			strSQL = strSQL + "V.RATE AS VATRATE,J.FirstEntry, J.NoOfEntries, ";
			strSQL = strSQL + "J.Frequency, J.PutOnHold,J.Licence_Status, J.LastEntry, J.EntriesPosted, ";
			strSQL = strSQL + "J.ProductNet,J.ProductVATAmount,J.ProductGrossAmount,J.SupportNet,J.SupportVATAmount,J.SupportGrossAmount, ";
			strSQL = strSQL + "VS.ID as SupportVATID,VS.CODE AS SupportVATCODE,VS.RATE AS SupportVATRATE,Job.CostCentreID ";
			strSQL = strSQL + "FROM ProductLicence J  ";
			// LEFT JOINs keep the licence when its job or VAT codes have no match. The missing
			// columns then read as empty strings, and the guarded parses below turn them into 0 or
			// keep earlier values.
			strSQL = strSQL + "LEFT JOIN Job ON (J.JobID=Job.ID)  ";
			strSQL = strSQL + "LEFT JOIN VATRATE V ON (J.ProductVATCode = V.Code)  ";
			strSQL = strSQL + "LEFT JOIN VATRATE VS ON (J.SupportVATCode = VS.Code)  ";
			strSQL = strSQL + "WHERE J.ID=@ID ";
			// Inside a transaction the shared command is reused so that it stays bound to SQLTran.
			// Otherwise a fresh command is created for each call.
			if(!(boolInTran) || objSQlComm==null)
			{
				objSQlComm = new SqlCommand(strSQL, this.Connection);
			}
			// Assigned on every call because SqlClient rejects a command on a connection with a
			// pending local transaction unless the command carries that transaction.
			objSQlComm.Transaction = this.SQLTran;
			// sqlConn and Connection are the same object. During generation it is already open, so
			// this only opens it for a standalone call.
			if (sqlConn.State == ConnectionState.Closed)
			{
				sqlConn.Open();
			}
			// The command may be the shared one left from an earlier statement, so its parameters
			// are cleared and its text reset before @ID is added.
			objSQlComm.Parameters.Clear();
			objSQlComm.CommandText=strSQL;
			try
			{
				objReader = null;
				objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
				objSQlComm.Parameters["@ID"].Value=this.ID;
				objReader=objSQlComm.ExecuteReader();
				// If the joins produce several rows, each row overwrites the fields and the last
				// one read wins.
				while(objReader.Read()) 
				{	
					intID=int.Parse(objReader["ID"].ToString());
					intClientID=int.Parse(objReader["ClientID"].ToString());
					intJobID=int.Parse(objReader["JobID"].ToString());
					strNarration=objReader["Notes"].ToString();	
					// ProcessFlag is forced to "C" for every fetched licence, whatever is stored.
					strProcessFlag = "C";
					strFrequency	 = objReader["Frequency"].ToString();
					strPutOnHold	 = objReader["PutOnHold"].ToString();
					strLicenceStatus = objReader["Licence_Status"].ToString();
					strProformaBill = objReader["PROFORMABILL"].ToString();
					strIgnoreWIP = objReader["IGNOREWIP"].ToString();
					// Ignoring WIP marks the bill as fixed. Any other value leaves FixedBill
					// blank.
					if(strIgnoreWIP == "Yes")strFixedBill = "Yes";
					else strFixedBill = "";

					intTemplateID=int.Parse(objReader["TemplateID"].ToString());
					// An empty string here means the column was NULL. The date field then keeps
					// its earlier value instead of being reset.
					if(objReader["TranDate"].ToString().Length>0)
					{
						dtTranDate=System.Convert.ToDateTime(objReader["TranDate"].ToString());
					}
					if(objReader["FirstEntry"].ToString().Length>0)
					{
						dtFirstEntry=System.Convert.ToDateTime(objReader["FirstEntry"].ToString());
					}
					if(objReader["LastEntry"].ToString().Length>0)
					{
						dtLastEntry=System.Convert.ToDateTime(objReader["LastEntry"].ToString());
					}
					if(objReader["CreatedOn"].ToString().Length>0)
					{
						dtCreatedOn=System.Convert.ToDateTime(objReader["CreatedOn"].ToString());
					}
					// CostCentreID comes through the LEFT JOIN on Job, so it is NULL when the
					// licence has no job. The swallowed parse failure keeps the previous cost
					// centre.
					try
					{
						CostCentreID=int.Parse(objReader["CostCentreID"].ToString());
					}
					catch{}
					if(objReader["NoOfEntries"].ToString().Length>0)
					{
						intNoOfEntries=System.Convert.ToInt32(objReader["NoOfEntries"].ToString());
					}
					if(objReader["EntriesPosted"].ToString().Length>0)
					{
						intEntriesPosted=System.Convert.ToInt32(objReader["EntriesPosted"].ToString());
					}
					// CreatedBy is read here and again below through UserID. The later read
					// decides the result, leaving 0 when the column is empty.
					if(objReader["CreatedBy"].ToString().Length>0)
					{
						intUserID=System.Convert.ToInt32(objReader["CreatedBy"].ToString());
					}
					// intAnalysisID is not read by this query, so after InitDatabaseFields it
					// stays 0 and every fetched entry counts as split.
					this.boolIsSplitted = ((intAnalysisID==0)?true:false);
					strAmountBasis = objReader["AMOUNTBASIS"].ToString();
					strAutoAllocate = "";
					// These parses are not guarded. A NULL total makes double.Parse throw
					// FormatException out of this method, because only SqlException is caught, and
					// the same holds for ClientID, JobID and TemplateID above.
					NetAmount = double.Parse(objReader["NETAMOUNT"].ToString());
					GrossAmount = double.Parse(objReader["GROSSAMOUNT"].ToString());
					try
					{
						UserID = int.Parse(objReader["CREATEDBY"].ToString());
					}
					catch
					{
						UserID = 0;
					}
					// Example: a NULL CreatedOn fails to parse and becomes the current time. This
					// overrides the guarded read above only in that case.
					try
					{
						CreatedOn = DateTime.Parse(objReader["CREATEDON"].ToString());
					}
					catch
					{
						CreatedOn = DateTime.Now;
					}
					VATAmount = double.Parse(objReader["VATAmount"].ToString());              
					try
					{
						// With no product VAT match the column is empty, int.Parse fails, and the
						// VAT ID falls back to 0. Code and rate then read as empty and 0.
						intVATID=int.Parse(objReader["VATID"].ToString());
					}
					catch
					{
						intVATID = 0;
					}
					strVATCode=objReader["VATCode"].ToString();
					try
					{
						dblVATRate=double.Parse(objReader["VATRate"].ToString());
					}
					catch
					{
						dblVATRate = 0;
					}
					//Product VAT
					intProductVATID = intVATID;
					// Product VAT mirrors the header VAT because V is joined on the product VAT
					// code. Only the product amounts come from separate columns.
					strProductVATCode = strVATCode;
					dblProductVATRate = dblVATRate;
					try
					{
						dblProductVATAmount = double.Parse(objReader["ProductVATAmount"].ToString());
					}
					catch
					{
						dblProductVATAmount = 0;
					}
					try
					{
						dblProductNetAmount = double.Parse(objReader["ProductNet"].ToString());
					}
					catch
					{
						dblProductNetAmount = 0;
					}
					try
					{
						dblProductGrossAmount = double.Parse(objReader["ProductGrossAmount"].ToString());
					}
					catch
					{
						dblProductGrossAmount = 0;
					} 
					//Support VAT
					try
					{
						// Support VAT has its own join VS, so its ID, code and rate are
						// independent of the product VAT.
						intSupportVATID = int.Parse(objReader["SupportVATID"].ToString());
					}
					catch
					{
						intSupportVATID = 0;
					}
					strSupportVATCode = objReader["SupportVATCode"].ToString();
					try
					{
						dblSupportVATRate = double.Parse(objReader["SupportVATRATE"].ToString());
					}
					catch
					{
						dblSupportVATRate = 0;
					}
					try
					{
						dblSupportVATAmount = double.Parse(objReader["SupportVATAmount"].ToString());
					}
					catch
					{
						dblSupportVATAmount = 0;
					}
					try
					{
						dblSupportNetAmount = double.Parse(objReader["SupportNet"].ToString());
					}
					catch
					{
						dblSupportNetAmount = 0;
					}
					try
					{
						dblSupportGrossAmount = double.Parse(objReader["SupportGrossAmount"].ToString());
					}
					catch
					{
						dblSupportGrossAmount = 0;
					}                                
				}                	
				//Close Connection                   
				objReader.Close();
				// Outside a transaction the connection is closed here. Inside one, it must stay
				// open for the posting steps that follow.
				if (!boolInTran)
				{
					sqlConn.Close();
					// Disposed only outside a transaction. During generation the same command
					// object goes on to run the inserts that follow.
					objSQlComm.Dispose();
				}
				Cursor.Current = Cursors.Default;
				return true;
			}
			catch(SqlException ex) 
			{	
				// A false return makes GenerateRecurringInvoice roll back the whole run.
				ErrorMsg=ex.ToString();	
				objSQlComm.Dispose();
				return false;
			}
		} 
		/// <summary>
		/// This returns the job's VAT when ClientJobType is "Job" and the job has a positive VAT
		/// ID, otherwise the client's VAT. It returns 0 if there is none or the query fails.
		/// </summary>
		public int GetDefaultVAT(string ClientJobType)
		{
			Cursor.Current = Cursors.WaitCursor;
			int intClientVATID=0;
			string strClientVATCode="";
			double dblClientVATRate=0;
			string strSQL="";            
			// Cleared first, so a client without a VAT rate, or an SQL error, leaves the
			// properties at zero and empty.
			VATID=0;
			VATCode="";
			VATRate=0;
			//Client VAT ID
			strSQL = "SELECT C.VATID, VR.CODE, VR.RATE FROM CLIENT C, VATRATE VR WHERE VR.ID=C.VATID AND C.ID=@ID";
			// The comma join in this query is an inner join. A client whose VATID has no VATRATE
			// row yields no row, and the client fallback stays 0.
			SqlCommand objCmd = new SqlCommand(strSQL, this.Connection);
			if (this.Connection.State == ConnectionState.Closed) 
			{
				this.Connection.Open();
			}
			objCmd = new SqlCommand(strSQL, this.Connection);
			try
			{
				objReader = null;
				objCmd.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
				objCmd.Parameters["@ID"].Value=this.ClientID;
				objReader=objCmd.ExecuteReader();
				VATID=0;                
				while(objReader.Read()) 
				{	
					intClientVATID=int.Parse(objReader["VATID"].ToString());
					strClientVATCode=objReader["CODE"].ToString().Trim();
					dblClientVATRate=double.Parse(objReader["RATE"].ToString().Trim());
				}
				objReader.Close();
				// Case-sensitive: only the exact string "Job" looks at the job's VAT. Any other
				// value goes straight to the client's VAT.
				if(ClientJobType == "Job")
				{                
					// Both client and job IDs must match, so a job that belongs to another client
					// contributes nothing.
					strSQL = "SELECT J.VATID, VR.CODE, VR.RATE FROM JOB J, VATRATE VR WHERE VR.ID=J.VATID AND J.CLIENTID=@CLIENTID AND J.ID=@JOBID";
					objCmd.CommandText=strSQL;
					objCmd.Parameters.Clear();
					objCmd.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
					objCmd.Parameters["@CLIENTID"].Value=this.ClientID;
					objCmd.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
					objCmd.Parameters["@JOBID"].Value=this.JobID;
					objReader = objCmd.ExecuteReader();
					while(objReader.Read()) 
					{	
						VATID=int.Parse(objReader["VATID"].ToString());
						VATCode=objReader["CODE"].ToString().Trim();
						VATRate=double.Parse(objReader["RATE"].ToString().Trim());
					}
					objReader.Close();
				}
				// Example: a job with VAT ID 4 keeps 4. A job with VAT ID 0, or with no matching
				// row, falls back to the client's VAT ID, code and rate.
				if (!(VATID > 0))
				{
					//clientVAT
					VATID = intClientVATID;
					VATCode = strClientVATCode;
					VATRate = dblClientVATRate;
				}
				Cursor.Current = Cursors.Default;
				objCmd.Dispose();
				// Returns the chosen ID and leaves VATCode and VATRate describing the same rate.
				// The connection opened above is left open.
				return VATID;
			}
			catch(SqlException ex) 
			{	
				ErrorMsg=ex.ToString();	
				objCmd.Dispose();
				return 0;
			}
			finally
			{
				// Runs on every exit. Closing a reader that is already closed has no effect.
				if (objReader != null) objReader.Close();
			}
		}  
		/// <summary>
		/// Looks up code and rate for the current VATID on a separate connection built from the
		/// same connection string, so it runs outside any transaction on Connection. When no row
		/// matches, VATCode and VATRate keep their previous values.
		/// </summary>
		public void SetVATCodeRate()
		{
			Cursor.Current = Cursors.WaitCursor;
			string strSQL="";            
			strSQL = "SELECT CODE AS VATCODE, RATE AS VATRATE FROM VATRATE WHERE ID=@ID";
			SqlConnection objSqlConn = new SqlConnection(this.Connection.ConnectionString);
			if (objSqlConn.State == ConnectionState.Closed) 
			{
				objSqlConn.Open();
			}
			SqlCommand objCmd = new SqlCommand(strSQL, objSqlConn);
			try
			{
				objReader = null;
				objCmd.Parameters.Add(new SqlParameter("@ID",SqlDbType.Int));
				objCmd.Parameters["@ID"].Value=this.VATID;
				objReader=objCmd.ExecuteReader();
				while(objReader.Read()) 
				{	
					VATCode=objReader["VATCODE"].ToString().Trim();
					VATRate=double.Parse(objReader["VATRATE"].ToString());
				}
				objReader.Close();
				Cursor.Current = Cursors.Default;
				objCmd.Dispose();
				objSqlConn.Close();
				return;
			}
			catch(SqlException ex) 
			{	
				ErrorMsg=ex.ToString();	
				objCmd.Dispose();
			}
		} 
		/// <summary>
		/// Builds one row per client and job listed in RECURRINGWIP for the journal ID held in
		/// intID, together with that job's unallocated WIP. It returns null on SqlException, so
		/// callers must tell failure (null) apart from no rows (an empty table).
		/// </summary>
		public DataTable FetchJobData()
		{
			string strSQL;
			SqlDataReader objReader=null;
			DataTable dataTab=null;
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				// Inside a transaction the shared command is kept so that the query joins it.
				// Outside, a fresh command on the same connection is used and disposed at the end.
				if (!boolInTran)
				{
					objSQlComm = new SqlCommand();
					objSQlComm.Connection=this.sqlConn;
				}
				dataTab=new DataTable();
				if (sqlConn.State == ConnectionState.Closed) 
				{
					sqlConn.Open();
				}  
				strSQL = "";
				strSQL += "SELECT RW.CLIENTID, RW.JOBID, RW.NETAMOUNT,";
				// The unallocated amount per job is net minus allocated, summed over the matching
				// WIP rows.
				strSQL += "\tSUM(W.NETAMOUNT-W.ALLOCAMOUNT) AS UNALLOCAMOUNT ";
				strSQL += "FROM RECURRINGWIP RW LEFT OUTER JOIN WIP W ";
				strSQL += "ON (RW.CLIENTID=W.CLIENTID AND W.JOBID=RW.JOBID AND ";
				// Only passed time and expense entries plus journals count toward unallocated WIP.
				// The left join keeps jobs that have no WIP, and their null sum becomes 0 below.
				strSQL += "((W.TRANTYPE IN ('Time', 'Expense')) AND (W.PASSED = 'Yes') OR (W.TRANTYPE = 'Journal'))) ";
				// intID, the licence ID property, is used as the journal ID here.
				strSQL += "WHERE RW.JOURNALID=@JOURNALID ";
				strSQL += "GROUP BY RW.CLIENTID, RW.JOBID, RW.NETAMOUNT ";                
				
				objSQlComm.CommandText=strSQL;
				objSQlComm.Parameters.Clear();
				objSQlComm.Parameters.Add(new SqlParameter("@JOURNALID", SqlDbType.Int));
				objSQlComm.Parameters["@JOURNALID"].Value=intID;
				objSQlComm.CommandText=strSQL;
				objReader=objSQlComm.ExecuteReader();
				dataTab.Columns.Add("CLIENTID",Type.GetType("System.Int32"));
				dataTab.Columns.Add("JOBID",Type.GetType("System.Int32"));
				dataTab.Columns.Add("NETAMOUNT",Type.GetType("System.Double"));   
				dataTab.Columns.Add("UNALLOCAMOUNT",Type.GetType("System.Double"));  
				// ACTUALNETAMOUNT is not read from the database, and every row starts it at 0.
				dataTab.Columns.Add("ACTUALNETAMOUNT",Type.GetType("System.Double"));
				double dblAmt=0;
				while(objReader.Read()) 
				{	
					if(objReader["UNALLOCAMOUNT"] == System.DBNull.Value)dblAmt=0;
					else dblAmt = System.Convert.ToDouble(objReader["UNALLOCAMOUNT"]);
					// Example: job 12 of client 5 with net 500 and no WIP rows gives the row 5,
					// 12, 500, 0, 0.
					dataTab.Rows.Add(new object[]{
													 System.Convert.ToInt32(objReader["CLIENTID"]),
													 System.Convert.ToInt32(objReader["JOBID"]),
													 System.Convert.ToDouble(objReader["NETAMOUNT"]),
													 dblAmt,0
												 }); 		
				}  
				objReader.Close();                	
				if (!boolInTran)
				{
					objSQlComm.Dispose();
					sqlConn.Close();
				}                     
				Cursor.Current = Cursors.Default;
				return dataTab;
			}
			catch(SqlException ex) 
			{	
				ErrorMsg=ex.ToString();	
				if (objReader != null) objReader.Close();
				if (!boolInTran)
				{
					objSQlComm.Dispose();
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
		/// Returns JOBID with converted net and VAT for each Bills Raised WIP line of the given
		/// journal, or null on SqlException. The two amounts are converted without a DBNull check,
		/// so a NULL there throws InvalidCastException, which is not caught.
		/// </summary>
		public DataTable FetchWIPJobData(int intJournalID)
		{
			string strSQL;
			SqlDataReader objReader=null;
			DataTable dataTab=null;
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				if (!boolInTran)
				{
					objSQlComm = new SqlCommand();
					objSQlComm.Connection=this.sqlConn;
				}
				dataTab=new DataTable();
				if (sqlConn.State == ConnectionState.Closed) 
				{
					sqlConn.Open();
				}   
				strSQL="SELECT JOBID,CONVNETAMOUNT,CONVVATAMOUNT FROM WIP Where TranSubType=@TranSubType and JOURNALID=@JOURNALID ";
				objSQlComm.CommandText=strSQL;
				objSQlComm.Parameters.Clear();
				objSQlComm.Parameters.Add(new SqlParameter("@TranSubType", SqlDbType.VarChar));
				// Only bill lines with this subtype are returned, which is the subtype
				// GenerateRecurringInvoice gives its WIP bill line.
				objSQlComm.Parameters["@TranSubType"].Value="Bills Raised";
				objSQlComm.Parameters.Add(new SqlParameter("@JOURNALID", SqlDbType.Int));
				objSQlComm.Parameters["@JOURNALID"].Value=intJournalID;
				objSQlComm.CommandText=strSQL;
				objReader=objSQlComm.ExecuteReader();
				dataTab.Columns.Add("JOBID",Type.GetType("System.Int32"));
				dataTab.Columns.Add("CONVNETAMOUNT",Type.GetType("System.Double"));   
				dataTab.Columns.Add("CONVVATAMOUNT",Type.GetType("System.Double"));
				double dblAmt=0;
				while(objReader.Read()) 
				{	
					dataTab.Rows.Add(new object[]{
													 System.Convert.ToInt32(objReader["JOBID"]),
													 System.Convert.ToDouble(objReader["CONVNETAMOUNT"]),
													 System.Convert.ToDouble(objReader["CONVVATAMOUNT"])
												 }); 		
				}  
				objReader.Close();                	
				if (!boolInTran)
				{
					objSQlComm.Dispose();
					sqlConn.Close();
				}                     
				Cursor.Current = Cursors.Default;
				return dataTab;
			}
			catch(SqlException ex) 
			{	
				ErrorMsg=ex.ToString();	
				if (objReader != null) objReader.Close();
				if (!boolInTran)
				{
					objSQlComm.Dispose();
					sqlConn.Close();
				}
				Cursor.Current = Cursors.Default;
				return null;
			}
			finally
			{
			}
		}
        //Added to fetch unallocated amount of the WIP
        public DataTable FetchWIPAllocationData(int CID, int JID)
        {
			// Lists the WIP rows of one client and job that still carry an unallocated amount,
			// oldest first, or returns null on SqlException. Unlike FetchJobData, which works from
			// net, the unallocated amount here is gross minus allocated.
			string strSQL;
			SqlDataReader objReader=null;
			DataTable dataTab=null;
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				if (!boolInTran)
				{
					objSQlComm = new SqlCommand();
					objSQlComm.Connection=this.sqlConn;
				}
				dataTab = new DataTable();
				if (sqlConn.State == ConnectionState.Closed) 
				{
					sqlConn.Open();
				}   
				strSQL = ""; 
				strSQL += "SELECT ID, JOURNALID, CLIENTID, JOBID, STAFFID,";
				strSQL += "TRANTYPE, TRANDATE, WIPDRID, WIPCRID,";
				strSQL += "(GROSSAMOUNT-ALLOCAMOUNT) AS UNALLOCAMOUNT FROM WIP ";
				// AND binds tighter than OR, so this means (passed time or expense) or journal.
				// Rows are ordered by date and then ID so that allocation runs oldest first.
				strSQL += "WHERE ((TRANTYPE IN ('Time', 'Expense')) AND (PASSED = 'Yes') OR (TRANTYPE = 'Journal')) ";
				// Fully allocated rows, where gross equals allocated, are left out. Rows with a
				// negative remainder are kept.
				strSQL += "AND (GROSSAMOUNT-ALLOCAMOUNT)<>0 ";
				strSQL += "AND CLIENTID=@CLIENTID AND JOBID=@JOBID ";
				strSQL += "ORDER BY TRANDATE,ID";
				objSQlComm.CommandText=strSQL;
				objSQlComm.Parameters.Clear();
				objSQlComm.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
				objSQlComm.Parameters["@CLIENTID"].Value=CID;
				objSQlComm.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
				objSQlComm.Parameters["@JOBID"].Value=JID;
				objSQlComm.CommandText=strSQL;
				objReader=objSQlComm.ExecuteReader();
                                                                      
				dataTab.Columns.Add("ID",Type.GetType("System.Int32"));
				dataTab.Columns.Add("JOURNALID",Type.GetType("System.Int32"));
				dataTab.Columns.Add("CLIENTID",Type.GetType("System.Int32"));
				dataTab.Columns.Add("JOBID",Type.GetType("System.Int32"));
				dataTab.Columns.Add("STAFFID",Type.GetType("System.Int32"));
				dataTab.Columns.Add("TRANTYPE",Type.GetType("System.String"));   
				dataTab.Columns.Add("TRANDATE",Type.GetType("System.DateTime"));   
				dataTab.Columns.Add("WIPDRID",Type.GetType("System.Int32"));   
				dataTab.Columns.Add("WIPCRID",Type.GetType("System.Int32"));   
				dataTab.Columns.Add("UNALLOCAMOUNT",Type.GetType("System.Double"));   
				double dblAmt=0;
				while(objReader.Read()) 
				{   
					if(objReader["UNALLOCAMOUNT"] == System.DBNull.Value)dblAmt=0;                           
					else dblAmt = System.Convert.ToDouble(objReader["UNALLOCAMOUNT"]);
					// Every ID column is converted with Convert.ToInt32, so a NULL STAFFID,
					// WIPDRID or WIPCRID throws InvalidCastException, which is not caught.
					dataTab.Rows.Add(new object[]{
													 System.Convert.ToInt32(objReader["ID"]),
													 System.Convert.ToInt32(objReader["JOURNALID"]),
													 System.Convert.ToInt32(objReader["CLIENTID"]),
													 System.Convert.ToInt32(objReader["JOBID"]),
													 System.Convert.ToInt32(objReader["STAFFID"]),
													 System.Convert.ToString(objReader["TRANTYPE"]),
													 System.Convert.ToDateTime(objReader["TRANDATE"]),
													 System.Convert.ToInt32(objReader["WIPDRID"]),
													 System.Convert.ToInt32(objReader["WIPCRID"]),
													 dblAmt
												 }); 		
				}  
				objReader.Close();                	
				if (!boolInTran)
				{
					objSQlComm.Dispose();
					sqlConn.Close();
				}                     
				Cursor.Current = Cursors.Default;
				return dataTab;
			}
			catch(SqlException ex) 
			{	
				ErrorMsg=ex.ToString();	
				if (objReader != null) objReader.Close();
				if (!boolInTran)
				{
					objSQlComm.Dispose();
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
		/// Posts one invoice for licence RecurringInvoiceID dated GenerationDate, and returns true
		/// only when the transaction commits. PeriodNo is stored on every row, MaskDigit pads the
		/// document number, intLoginStaffID becomes DraftedByID, and intOfficeID with
		/// boolBraveVelClient steer CheckUpdate. A failed fetch or failed numbering rolls back and
		/// returns false, and a SqlException rolls back, closes the connection and returns false
		/// with the text in ErrorMsg.
		/// </summary>
		public bool GenerateRecurringInvoice(int RecurringInvoiceID, DateTime GenerationDate, int PeriodNo, int MaskDigit, int intLoginStaffID, int intOfficeID, bool boolBraveVelClient)
		{
			string strSQL;
			SqlDataReader objReader=null;
			int intDocNoControlID = 0;
			int intMasterInvoiceID = 0;
			int intVATRefID = 0;
			string strDocNoToPost = "";
            // Local TranID for this invoice. When combining it is the master's TranID, and
            // otherwise it is one more than Functions.GetMaxTranID returns for "Sales Invoice".
            // Every journal line written below shares it, and it shadows the intTranID field.
            int intTranID;
			try
			{
				// FetchData overwrites this through VATAmount when the licence row is found.
				dblVATAmount = 0;
				// The connection is reopened so the transaction starts on a fresh session. This
				// repeats BeginTransaction's steps inline, but lets a SqlException reach the catch
				// below instead of only filling ErrorMsg.
				if (this.Connection.State == ConnectionState.Open) 
				{
					this.Connection.Close();
				}
				sqlConn.Open();
				SQLTran=sqlConn.BeginTransaction();
				objSQlComm = new SqlCommand();
				objSQlComm.Connection=this.Connection;
				objSQlComm.Transaction = this.SQLTran;
				// Set before FetchData so that FetchData reuses this command and keeps the
				// connection open.
				boolInTran = true;

				//Check if Recurring Invoice can generate
				intID = RecurringInvoiceID;
				// FetchData returns false only on SqlException. A missing licence row still
				// continues with whatever values the fields already held.
				if(!FetchData())
				{
					RollbackTransaction();
					return false;
				}
				intMasterControlID = 0;
				intAnalysisIDForControl = intAnalysisID;
				// This looks for an existing master invoice for the same client, date and
				// frequency so that this licence can be added to it instead of starting a new
				// invoice. For the BraveVel flag, combining is always switched off afterwards,
				// whatever the query finds.
				bool CanCombine = CheckUpdate(GenerationDate,intOfficeID, boolBraveVelClient);
				if(boolBraveVelClient)CanCombine = false;
				if(CanCombine)
				{
					// Combining reuses the TranID and DocNo that CheckUpdate took from the master,
					// so every detail line below lands in the master's transaction group.
					intTranID = TranID;
					strDocNoToPost = DocNO;
					intID = RecurringInvoiceID;
					// When combining, ID becomes the existing master journal row. The header
					// UPDATE and the WIP bill line then attach to it, and the new TranID and DocNo
					// are not generated.
					ID = intMasterControlID;
				}
				else
				{
					//First we pick up generated TranID
					intTranID = Functions.GetMaxTranID(objSQlComm,"Sales Invoice") + 1; 
					//Now pick up the mask document no.
					string strNextDocNo = "";
					int	intDigits = 0;                    
					intDigits = strDocNO.Length;                                       
					// The document number is the prefix plus the highest numeric suffix already
					// used plus one. A return below 1 means the lookup failed, and the method rolls
					// back and returns false.
					intDocNoControlID=GenerateInvoice();
                    if (intDocNoControlID < 1)
                    {
                        RollbackTransaction();
                        return false;
                    }
					// A MaskDigit of 0 or less means no padding. PadLeft never truncates, so
					// 123456 with MaskDigit 5 stays "INV123456".
					if(MaskDigit > 0)
					{
						// Example: prefix "INV", next number 42 and MaskDigit 5 give "INV00042".
						strDocNoToPost = strDocNO + intDocNoControlID.ToString().PadLeft(MaskDigit,'0');
					}
					else
					{
						// Example: prefix "INV" and next number 42 give "INV42".
						strDocNoToPost = strDocNO + intDocNoControlID.ToString() ;                    
					}
					// With draft billing on and auto-numbering off, the draft number from
					// InvoiceGen replaces the masked document number. If that generation fails,
					// the masked number is kept.
					if(strDraftBilling == "Yes" && strAutoNumDraftBills != "Yes")
					{
						string InvNum = "";
						InvoiceGen objInvoice = new InvoiceGen();
						objInvoice.Connection = Connection;
						if(objInvoice.GenerateDraftBillNumber())
						{
							InvNum = objInvoice.InvoiceNumber;
							strDocNoToPost = InvNum;
						}
					}  
				}               
				strSQL = "";
				if(CanCombine)
				{
					strSQL = strSQL + "Update Journal set ConvDebit=ConvDebit+@ConvDebit,ConvNetAmount=ConvNetAmount+@ConvNetAmount,ConvVATAmount=ConvVATAmount+@ConvVATAmount,";
					// A combined header spans several licences, so its JobID is cleared to 0.
					// Amounts are added to the existing totals rather than replacing them.
					strSQL = strSQL + "ConvGrossAmount=ConvGrossAmount+@ConvGrossAmount,JobID=0 ";  
					strSQL = strSQL + "Where ID=@ID";
					objSQlComm.Parameters.Clear();
					objSQlComm.CommandText=strSQL;            
					objSQlComm.Parameters.Add(new SqlParameter("@ConvDebit", SqlDbType.Float));
					// ConvDebit and ConvGrossAmount both grow by this licence's gross,
					// ConvNetAmount by its net and ConvVATAmount by its VAT. Example: a master at
					// gross 120 that absorbs a licence of gross 60 ends at 180.
					objSQlComm.Parameters["@ConvDebit"].Value=dblGrossAmount;
					objSQlComm.Parameters.Add(new SqlParameter("@ConvNetAmount", SqlDbType.Float));
					objSQlComm.Parameters["@ConvNetAmount"].Value=dblNetAmount;
					objSQlComm.Parameters.Add(new SqlParameter("@ConvVATAmount", SqlDbType.Float));
					objSQlComm.Parameters["@ConvVATAmount"].Value=dblVATAmount;                
					objSQlComm.Parameters.Add(new SqlParameter("@ConvGrossAmount", SqlDbType.Float));
					objSQlComm.Parameters["@ConvGrossAmount"].Value=dblGrossAmount;
					objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
					objSQlComm.Parameters["@ID"].Value=ID;
					objSQlComm.ExecuteNonQuery();                 
					// BillID and the local master ID now name the existing header, so the WIP bill
					// line attaches to it.
					BillID = ID;
					intMasterInvoiceID = ID;
				}
				else
				{
					//Insert values into Master Record in Journal Table                     
					strSQL = "";
					// New header. The insert and the identity read run as one batch on the
					// transaction's command, and ExecuteReader returns the identity row.
					strSQL = strSQL + "INSERT INTO Journal (TranID, DocNo, DocDate, RefNo, TranDate, PeriodNo, ";
					strSQL = strSQL + "TranType, TranSubType, ClientID, JobID, NominalID, AnalysisID, ";
					strSQL = strSQL + "ConvDebit, ConvCredit, ConvNetAmount, ConvVATAmount, ConvGrossAmount, VATID, ";
					strSQL = strSQL + "VATRefID, VATCode, VATRate, Narration, HeaderNarration, ProformaBill, IgnoreWIP,CurrentStatus,DraftedByID,DraftDate, TemplateID, CreatedBy, ";
					strSQL = strSQL + "CreatedOn,FixedBill,ProcessFlag,Frequency) ";
					strSQL = strSQL + "Values (@TranID, @DocNo, @DocDate, @RefNo, @TranDate, @PeriodNo, ";
					strSQL = strSQL + "@TranType, @TranSubType, @ClientID, @JobID, @NominalID, @AnalysisID, ";
					strSQL = strSQL + "@ConvDebit, @ConvCredit, @ConvNetAmount, @ConvVATAmount, @ConvGrossAmount, @VATID, ";
					strSQL = strSQL + "@VATRefID, @VATCode, @VATRate, @Narration, @HeaderNarration, @ProformaBill, @IgnoreWIP,@CurrentStatus,@DraftedByID,@DraftDate, @TemplateID, @CreatedBy, ";
					strSQL = strSQL + "@CreatedOn,@FixedBill,@ProcessFlag,@Frequency) ";
					// @@IDENTITY returns the last identity in the session, including any created
					// by triggers. The header ID read here becomes BillID and the JournalID for
					// the WIP bill line.
					strSQL = strSQL + "SELECT @@IDENTITY AS ID";
					objSQlComm.Parameters.Clear();
					objSQlComm.CommandText=strSQL;	
					objSQlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
					objSQlComm.Parameters["@TranID"].Value=intTranID;
					objSQlComm.Parameters.Add(new SqlParameter("@DocNo", SqlDbType.VarChar));
					objSQlComm.Parameters["@DocNo"].Value=strDocNoToPost;
					objSQlComm.Parameters.Add(new SqlParameter("@DocDate", SqlDbType.DateTime));				  
					objSQlComm.Parameters["@DocDate"].Value=GenerationDate;
					objSQlComm.Parameters.Add(new SqlParameter("@RefNo", SqlDbType.VarChar));
					objSQlComm.Parameters["@RefNo"].Value=strRefNO;
					objSQlComm.Parameters.Add(new SqlParameter("@TranDate", SqlDbType.DateTime));				  
					objSQlComm.Parameters["@TranDate"].Value=GenerationDate;
					objSQlComm.Parameters.Add(new SqlParameter("@PeriodNo", SqlDbType.Int));
					objSQlComm.Parameters["@PeriodNo"].Value=PeriodNo;
					objSQlComm.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
					objSQlComm.Parameters["@TranType"].Value="Sales Invoice";
					objSQlComm.Parameters.Add(new SqlParameter("@TranSubType", SqlDbType.VarChar));
					// A new invoice's header is a Master Control row. RecalculateConvertedAmount
					// later compares the Control line and the Analysis and VAT lines against it.
					objSQlComm.Parameters["@TranSubType"].Value="Master Control";
					objSQlComm.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
					objSQlComm.Parameters["@ClientID"].Value=intClientID;
					objSQlComm.Parameters.Add(new SqlParameter("@JobID", SqlDbType.Int));
					objSQlComm.Parameters["@JobID"].Value=intJobID;
					objSQlComm.Parameters.Add(new SqlParameter("@NominalID", SqlDbType.Int));
					objSQlComm.Parameters["@NominalID"].Value=intNominalID;
					objSQlComm.Parameters.Add(new SqlParameter("@AnalysisID", SqlDbType.Int));
					objSQlComm.Parameters["@AnalysisID"].Value=intAnalysisID;
					objSQlComm.Parameters.Add(new SqlParameter("@ConvDebit", SqlDbType.Float));
					objSQlComm.Parameters["@ConvDebit"].Value=dblGrossAmount;
					objSQlComm.Parameters.Add(new SqlParameter("@ConvCredit", SqlDbType.Float));
					objSQlComm.Parameters["@ConvCredit"].Value=0;
					objSQlComm.Parameters.Add(new SqlParameter("@ConvNetAmount", SqlDbType.Float));
					objSQlComm.Parameters["@ConvNetAmount"].Value=dblNetAmount;
					objSQlComm.Parameters.Add(new SqlParameter("@ConvVATAmount", SqlDbType.Float));
					objSQlComm.Parameters["@ConvVATAmount"].Value=dblVATAmount;                
					objSQlComm.Parameters.Add(new SqlParameter("@ConvGrossAmount", SqlDbType.Float));
					objSQlComm.Parameters["@ConvGrossAmount"].Value=dblGrossAmount;
					objSQlComm.Parameters.Add(new SqlParameter("@VATID", SqlDbType.Int));
					objSQlComm.Parameters["@VATID"].Value=intVATID;
					objSQlComm.Parameters.Add(new SqlParameter("@VATRefID", SqlDbType.Int));
					objSQlComm.Parameters["@VATRefID"].Value=0;
					objSQlComm.Parameters.Add(new SqlParameter("@VATCode", SqlDbType.VarChar));
					objSQlComm.Parameters["@VATCode"].Value=strVATCode;
					objSQlComm.Parameters.Add(new SqlParameter("@VATRate", SqlDbType.Float));
					objSQlComm.Parameters["@VATRate"].Value=dblVATRate;
					objSQlComm.Parameters.Add(new SqlParameter("@Narration", SqlDbType.VarChar));
					// On the master row, Narration and HeaderNarration both take the header
					// narration.
					objSQlComm.Parameters["@Narration"].Value=strHeaderNarration;
					objSQlComm.Parameters.Add(new SqlParameter("@HeaderNarration", SqlDbType.VarChar));
					objSQlComm.Parameters["@HeaderNarration"].Value=strHeaderNarration;
					objSQlComm.Parameters.Add(new SqlParameter("@ProformaBill", SqlDbType.VarChar));
					objSQlComm.Parameters["@ProformaBill"].Value=this.ProformaBill;
					objSQlComm.Parameters.Add(new SqlParameter("@IgnoreWIP", SqlDbType.VarChar));
					objSQlComm.Parameters["@IgnoreWIP"].Value=this.IgnoreWIP;
					objSQlComm.Parameters.Add(new SqlParameter("@CurrentStatus", SqlDbType.VarChar));
					if(strDraftBilling == "Yes")objSQlComm.Parameters["@CurrentStatus"].Value="Drafted";
                    else objSQlComm.Parameters["@CurrentStatus"].Value="";
					objSQlComm.Parameters.Add(new SqlParameter("@DraftedByID", SqlDbType.Int));
					objSQlComm.Parameters["@DraftedByID"].Value=intLoginStaffID;
					objSQlComm.Parameters.Add(new SqlParameter("@DraftDate", SqlDbType.DateTime));
					// DraftedByID and DraftDate are written whether or not the bill is a draft.
					// Only CurrentStatus reflects draft billing.
					objSQlComm.Parameters["@DraftDate"].Value=DateTime.Today;     
					objSQlComm.Parameters.Add(new SqlParameter("@TemplateID", SqlDbType.Int));
					objSQlComm.Parameters["@TemplateID"].Value=intTemplateID;
					objSQlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
					objSQlComm.Parameters["@CreatedBy"].Value=this.intUserID;
					objSQlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
					objSQlComm.Parameters["@CreatedOn"].Value=DateTime.Today;    
					objSQlComm.Parameters.Add(new SqlParameter("@FixedBill", SqlDbType.VarChar));
					objSQlComm.Parameters["@FixedBill"].Value=this.strFixedBill.Trim();     
					objSQlComm.Parameters.Add(new SqlParameter("@ProcessFlag", SqlDbType.VarChar));
					// ProcessFlag "Yes" and Frequency are the columns CheckUpdate matches on. A
					// later licence for the same client and date can therefore be combined into
					// this header, provided its Bills Raised WIP job passes CheckUpdate's office
					// filter.
					objSQlComm.Parameters["@ProcessFlag"].Value="Yes"; 
					objSQlComm.Parameters.Add(new SqlParameter("@Frequency", SqlDbType.VarChar));
					objSQlComm.Parameters["@Frequency"].Value=this.strFrequency;    
					objReader=objSQlComm.ExecuteReader();
					// When no identity comes back, BillID keeps its previous value and the master
					// ID stays 0, so the WIP bill line gets JOURNALID 0.
					if(objReader.Read()) 
					{	
						intDocNoControlID=System.Convert.ToInt32(objReader["ID"]);
						BillID = intDocNoControlID;
						intMasterInvoiceID = intDocNoControlID;
					}	
					objReader.Close();   
				}

				//Bill line in WIP
				strSQL = "";
				// One Bills Raised WIP line per licence records the billed amount against the job.
				// It links to the header through JOURNALID and to the licence through RecID.
				strSQL = "INSERT INTO WIP(JOURNALID, TRANDATE, PERIODNO, DOCNO, REFNO, TRANTYPE,";
				strSQL += "TRANSUBTYPE, PARENTCLIENTID, CLIENTID, JOBID,WIPDRID, WIPCRID, ";
				strSQL += "CONVNETAMOUNT,CONVVATAMOUNT, CONVGROSSAMOUNT, ";
				strSQL += "BALANCE,PROFORMABILL, IGNOREWIP,SignedOff,";
				strSQL += "DISCPERCENT, DISCAMOUNT,RecID,CostCentreID,";
				strSQL += "CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON)";
				strSQL += " VALUES ";
				strSQL += "(@JOURNALID, @TRANDATE, @PERIODNO, @DOCNO, @REFNO, @TRANTYPE, @TRANSUBTYPE,";
				strSQL += "@PARENTCLIENTID, @CLIENTID, @JOBID, @WIPDRID, @WIPCRID, ";
				strSQL += "@CONVNETAMOUNT, @CONVVATAMOUNT,@CONVGROSSAMOUNT, ";
				strSQL += "@BALANCE, @PROFORMABILL, @IGNOREWIP,@SignedOff,@DISCPERCENT, @DISCAMOUNT,@RecID,@CostCentreID,";
				strSQL += "@CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON)";

				objSQlComm.Parameters.Clear();
				objSQlComm.CommandText = strSQL;
				// All parameters are declared first and filled below. Amounts on this insert use
				// Decimal, while the journal inserts use Float.
				objSQlComm.Parameters.Add(new SqlParameter("@JOURNALID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@DOCNO", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@REFNO", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@TRANTYPE", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@TRANSUBTYPE", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@TRANDATE", SqlDbType.DateTime));
				objSQlComm.Parameters.Add(new SqlParameter("@PERIODNO", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@PARENTCLIENTID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@WIPDRID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@WIPCRID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@DISCPERCENT", SqlDbType.Decimal));
				objSQlComm.Parameters.Add(new SqlParameter("@DISCAMOUNT", SqlDbType.Decimal));
				objSQlComm.Parameters.Add(new SqlParameter("@CONVNETAMOUNT", SqlDbType.Decimal));
				objSQlComm.Parameters.Add(new SqlParameter("@CONVVATAMOUNT", SqlDbType.Decimal));
				objSQlComm.Parameters.Add(new SqlParameter("@CONVGROSSAMOUNT", SqlDbType.Decimal));
				objSQlComm.Parameters.Add(new SqlParameter("@BALANCE", SqlDbType.Decimal));
				objSQlComm.Parameters.Add(new SqlParameter("@PROFORMABILL", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@IGNOREWIP", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@SignedOff", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@RecID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@CREATEDBY", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@CREATEDON", SqlDbType.DateTime));
				objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDON", SqlDbType.DateTime));

				objSQlComm.Parameters["@JOURNALID"].Value = intMasterInvoiceID;
				objSQlComm.Parameters["@DOCNO"].Value = strDocNoToPost;
				// RefNO is trimmed here, but the journal rows post it untrimmed.
				objSQlComm.Parameters["@REFNO"].Value = RefNO.Trim();
				objSQlComm.Parameters["@TRANTYPE"].Value = "Bill";
				objSQlComm.Parameters["@TRANDATE"].Value = GenerationDate;
				objSQlComm.Parameters["@PERIODNO"].Value = PeriodNo;
				// Parent client and client are the same ID on generated bills.
				objSQlComm.Parameters["@PARENTCLIENTID"].Value = ClientID;
				objSQlComm.Parameters["@CLIENTID"].Value = ClientID;
				objSQlComm.Parameters["@JOBID"].Value = JobID;
				objSQlComm.Parameters["@WIPDRID"].Value = this.BillRaisedCont;
				objSQlComm.Parameters["@WIPCRID"].Value = 0;
				objSQlComm.Parameters["@PROFORMABILL"].Value = ProformaBill;
				objSQlComm.Parameters["@IGNOREWIP"].Value = IgnoreWIP;
				objSQlComm.Parameters["@SignedOff"].Value = "No";
				// Both branches store UserID as the creator. They differ only in using now rather
				// than the licence's CreatedOn when no creator was loaded.
				if (!(this.intUserID > 0))
				{
					objSQlComm.Parameters["@CREATEDBY"].Value = UserID;
					objSQlComm.Parameters["@CREATEDON"].Value = System.DateTime.Now;
				}
				else
				{
					objSQlComm.Parameters["@CREATEDBY"].Value = UserID;
					objSQlComm.Parameters["@CREATEDON"].Value = this.CreatedOn;
				}
				objSQlComm.Parameters["@LASTCHANGEDBY"].Value = UserID;
				objSQlComm.Parameters["@LASTCHANGEDON"].Value = System.DateTime.Now;
				if (IgnoreWIP == "Yes")
				{
					objSQlComm.Parameters["@WIPDRID"].Value = 0;
					objSQlComm.Parameters["@WIPCRID"].Value = 0;
					AutoAllocate = "No";
				}

				objSQlComm.Parameters["@TRANSUBTYPE"].Value = "Bills Raised";
				// This line runs after the IgnoreWIP check above and sets WIPDRID back to the
				// bill-raised control. The second IgnoreWIP check below clears it again, so that
				// later check is the one that takes effect.
				objSQlComm.Parameters["@WIPDRID"].Value = this.BillRaisedCont;
				objSQlComm.Parameters["@CONVNETAMOUNT"].Value = NetAmount;
				// The VAT comes from the field, which holds the licence's total VAT, product plus
				// support, after FetchData.
				objSQlComm.Parameters["@CONVVATAMOUNT"].Value = dblVATAmount;
				// The WIP balance starts at the full net amount, since nothing has been allocated
				// against the bill yet.
				objSQlComm.Parameters["@BALANCE"].Value = NetAmount;
				objSQlComm.Parameters["@CONVGROSSAMOUNT"].Value = GrossAmount;
				// Generated bills carry no discount.
				objSQlComm.Parameters["@DISCPERCENT"].Value = 0;
				objSQlComm.Parameters["@DISCAMOUNT"].Value = 0;
				if (this.IgnoreWIP == "Yes")
				{
					objSQlComm.Parameters["@WIPDRID"].Value = 0;
					objSQlComm.Parameters["@WIPCRID"].Value = 0;
				}

				// RecID links the WIP line back to the licence that produced it, using the
				// parameter rather than ID, which may already point at a master.
				objSQlComm.Parameters["@RecID"].Value = RecurringInvoiceID;
				objSQlComm.Parameters["@CostCentreID"].Value = CostCentreID;

				objSQlComm.ExecuteNonQuery();

				//Insert values into Detail Record                     
                strSQL = "";
				// The first detail line is the product VAT line. Its identity is read back so the
				// product Analysis line can reference it.
				strSQL = strSQL + "INSERT INTO Journal (TranID, DocNo, DocDate, RefNo, TranDate, PeriodNo, ";
				strSQL = strSQL + "TranType, TranSubType, ClientID, JobID, CostCentreID, NominalID, AnalysisID, ";
				strSQL = strSQL + "ConvDebit, ConvCredit, ConvNetAmount, ConvVATAmount, ConvGrossAmount, VATID, ";
				strSQL = strSQL + "VATRefID, VATCode, VATRate, Narration, HeaderNarration, ProformaBill, IgnoreWIP,CurrentStatus,DraftedByID,DraftDate, CreatedBy, ";
				strSQL = strSQL + "CreatedOn,FixedBill) ";
				strSQL = strSQL + "Values (@TranID, @DocNo, @DocDate, @RefNo, @TranDate, @PeriodNo, ";
				strSQL = strSQL + "@TranType, @TranSubType, @ClientID, @JobID, @CostCentreID, @NominalID, @AnalysisID, ";
				strSQL = strSQL + "@ConvDebit, @ConvCredit, @ConvNetAmount, @ConvVATAmount, @ConvGrossAmount, @VATID, ";
				strSQL = strSQL + "@VATRefID, @VATCode, @VATRate, @Narration, @HeaderNarration, @ProformaBill, @IgnoreWIP,@CurrentStatus,@DraftedByID,@DraftDate, @CreatedBy, ";
				strSQL = strSQL + "@CreatedOn,@FixedBill) ";
				strSQL = strSQL + "SELECT @@IDENTITY AS ID";
				objSQlComm.CommandText = strSQL;
				objSQlComm.Parameters.Clear();
				objSQlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@DocNo", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@DocDate", SqlDbType.DateTime));
				objSQlComm.Parameters.Add(new SqlParameter("@RefNo", SqlDbType.VarChar));  
				objSQlComm.Parameters.Add(new SqlParameter("@TranDate", SqlDbType.DateTime));
				objSQlComm.Parameters.Add(new SqlParameter("@PeriodNo", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@TranSubType", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@JobID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@NominalID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@AnalysisID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@ConvDebit", SqlDbType.Float));
				objSQlComm.Parameters.Add(new SqlParameter("@ConvCredit", SqlDbType.Float));
				objSQlComm.Parameters.Add(new SqlParameter("@ConvNetAmount", SqlDbType.Float));
				objSQlComm.Parameters.Add(new SqlParameter("@ConvVATAmount", SqlDbType.Float));
				objSQlComm.Parameters.Add(new SqlParameter("@ConvGrossAmount", SqlDbType.Float));
				objSQlComm.Parameters.Add(new SqlParameter("@VATID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@VATRefID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@VATCode", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@VATRate", SqlDbType.Float));
				objSQlComm.Parameters.Add(new SqlParameter("@Narration", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@HeaderNarration", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@ProformaBill", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@IgnoreWIP", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@CurrentStatus", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@DraftedByID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@DraftDate", SqlDbType.DateTime));
				objSQlComm.Parameters.Add(new SqlParameter("@FixedBill", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));  
				
				// In a combined run this is the master's TranID, so the new lines join the lines
				// already posted under that header.
				objSQlComm.Parameters["@TranID"].Value = intTranID;
				objSQlComm.Parameters["@DocNo"].Value = strDocNoToPost;
				// GenerationDate is compared with DateTime.MinValue, which is what
				// Convert.ToDateTime(null) returns. A default date is stored as NULL rather than
				// year 1.
				if(GenerationDate == System.Convert.ToDateTime(null))
				{
					objSQlComm.Parameters["@DocDate"].Value = DBNull.Value;
				}
				else
				{
					objSQlComm.Parameters["@DocDate"].Value = GenerationDate;
				}				
				objSQlComm.Parameters["@RefNo"].Value = strRefNO;				
				if(GenerationDate == System.Convert.ToDateTime(null))
				{
					objSQlComm.Parameters["@TranDate"].Value = DBNull.Value;
				}
				else
				{
					objSQlComm.Parameters["@TranDate"].Value = GenerationDate;
				}
				objSQlComm.Parameters["@PeriodNo"].Value = PeriodNo;				    
				objSQlComm.Parameters["@TranType"].Value = "Sales Invoice";
				objSQlComm.Parameters["@TranSubType"].Value = "VAT";
				objSQlComm.Parameters["@ClientID"].Value = intClientID;
				objSQlComm.Parameters["@JobID"].Value = intJobID;
				objSQlComm.Parameters["@CostCentreID"].Value = CostCentreID;
				// The VAT line posts to the VAT control nominal and keeps the header nominal in
				// AnalysisID. Its credit, net, VAT and gross all carry the VAT amount alone.
				objSQlComm.Parameters["@NominalID"].Value = VATControlID;
				objSQlComm.Parameters["@AnalysisID"].Value = intNominalID;
				objSQlComm.Parameters["@ConvDebit"].Value = 0;
				// Only the product part's VAT is posted here. Any support VAT gets its own VAT
				// line further down.
				objSQlComm.Parameters["@ConvCredit"].Value = dblProductVATAmount;
				objSQlComm.Parameters["@ConvNetAmount"].Value = dblProductVATAmount;
				objSQlComm.Parameters["@ConvVATAmount"].Value = dblProductVATAmount;
				objSQlComm.Parameters["@ConvGrossAmount"].Value = dblProductVATAmount;
				objSQlComm.Parameters["@VATID"].Value = intVATID;
				objSQlComm.Parameters["@VATRefID"].Value = 0;
				objSQlComm.Parameters["@VATCode"].Value = VATCode;
				objSQlComm.Parameters["@VATRate"].Value = dblVATRate;
				objSQlComm.Parameters["@Narration"].Value = Narration;
				// Detail lines leave HeaderNarration empty. Only the header and the Control line
				// carry it.
				objSQlComm.Parameters["@HeaderNarration"].Value = "";
				objSQlComm.Parameters["@ProformaBill"].Value = ProformaBill;
				objSQlComm.Parameters["@IgnoreWIP"].Value = IgnoreWIP;
				if(strDraftBilling == "Yes")objSQlComm.Parameters["@CurrentStatus"].Value="Drafted";
                else objSQlComm.Parameters["@CurrentStatus"].Value="";
				objSQlComm.Parameters["@DraftedByID"].Value= intLoginStaffID;
				objSQlComm.Parameters["@DraftDate"].Value= System.DateTime.Today;
				objSQlComm.Parameters["@FixedBill"].Value = this.strFixedBill;
				// CreatedOn on detail lines is today's date, while the WIP bill line may take the
				// licence's own CreatedOn.
				objSQlComm.Parameters["@CreatedBy"].Value = intUserID;
				objSQlComm.Parameters["@CreatedOn"].Value = System.DateTime.Today;
				objReader = objSQlComm.ExecuteReader();
				// The new VAT line ID is kept so that the following analysis line can point to it
				// through VATRefID.
				if(objReader.Read()) intVATRefID=System.Convert.ToInt32(objReader["ID"]);
				objReader.Close();

                strSQL = "";
				// Product Analysis line. Unlike the VAT inserts, it has no identity read back.
				strSQL = strSQL + "INSERT INTO Journal (TranID, DocNo, DocDate, RefNo, TranDate, PeriodNo, ";
				strSQL = strSQL + "TranType, TranSubType, ClientID, JobID, CostCentreID, NominalID, AnalysisID, ";
				strSQL = strSQL + "ConvDebit, ConvCredit, ConvNetAmount, ConvVATAmount, ConvGrossAmount, VATID, ";
				strSQL = strSQL + "VATRefID, VATCode, VATRate, Narration, HeaderNarration, ProformaBill, IgnoreWIP,CurrentStatus,DraftedByID,DraftDate, CreatedBy, ";
				strSQL = strSQL + "CreatedOn,FixedBill) ";
				strSQL = strSQL + "Values (@TranID, @DocNo, @DocDate, @RefNo, @TranDate, @PeriodNo, ";
				strSQL = strSQL + "@TranType, @TranSubType, @ClientID, @JobID, @CostCentreID, @NominalID, @AnalysisID, ";
				strSQL = strSQL + "@ConvDebit, @ConvCredit, @ConvNetAmount, @ConvVATAmount, @ConvGrossAmount, @VATID, ";
				strSQL = strSQL + "@VATRefID, @VATCode, @VATRate, @Narration, @HeaderNarration, @ProformaBill, @IgnoreWIP,@CurrentStatus,@DraftedByID,@DraftDate, @CreatedBy, ";
				strSQL = strSQL + "@CreatedOn,@FixedBill) ";
				objSQlComm.CommandText = strSQL;
				objSQlComm.Parameters.Clear();
				objSQlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@DocNo", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@DocDate", SqlDbType.DateTime));
				objSQlComm.Parameters.Add(new SqlParameter("@RefNo", SqlDbType.VarChar));  
				objSQlComm.Parameters.Add(new SqlParameter("@TranDate", SqlDbType.DateTime));
				objSQlComm.Parameters.Add(new SqlParameter("@PeriodNo", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@TranSubType", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@JobID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@NominalID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@AnalysisID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@ConvDebit", SqlDbType.Float));
				objSQlComm.Parameters.Add(new SqlParameter("@ConvCredit", SqlDbType.Float));
				objSQlComm.Parameters.Add(new SqlParameter("@ConvNetAmount", SqlDbType.Float));
				objSQlComm.Parameters.Add(new SqlParameter("@ConvVATAmount", SqlDbType.Float));
				objSQlComm.Parameters.Add(new SqlParameter("@ConvGrossAmount", SqlDbType.Float));
				objSQlComm.Parameters.Add(new SqlParameter("@VATID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@VATRefID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@VATCode", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@VATRate", SqlDbType.Float));
				objSQlComm.Parameters.Add(new SqlParameter("@Narration", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@HeaderNarration", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@ProformaBill", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@IgnoreWIP", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@CurrentStatus", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@DraftedByID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@DraftDate", SqlDbType.DateTime));
				objSQlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));  
				objSQlComm.Parameters.Add(new SqlParameter("@FixedBill", SqlDbType.VarChar));
				objSQlComm.Parameters["@TranID"].Value = intTranID;
				objSQlComm.Parameters["@DocNo"].Value = strDocNoToPost;
				if(GenerationDate == System.Convert.ToDateTime(null))
				{
					objSQlComm.Parameters["@DocDate"].Value = DBNull.Value;
				}
				else
				{
					objSQlComm.Parameters["@DocDate"].Value = GenerationDate;
				}				
				objSQlComm.Parameters["@RefNo"].Value = strRefNO;				
				if(GenerationDate == System.Convert.ToDateTime(null))
				{
					objSQlComm.Parameters["@TranDate"].Value = DBNull.Value;
				}
				else
				{
					objSQlComm.Parameters["@TranDate"].Value = GenerationDate;
				}
				objSQlComm.Parameters["@PeriodNo"].Value = PeriodNo;				    
				objSQlComm.Parameters["@TranType"].Value = "Sales Invoice";
				objSQlComm.Parameters["@TranSubType"].Value = "Analysis";
				objSQlComm.Parameters["@ClientID"].Value = intClientID;
				objSQlComm.Parameters["@JobID"].Value = intJobID;
				objSQlComm.Parameters["@CostCentreID"].Value = CostCentreID;
				// The product analysis line credits the licence's analysis nominal with the
				// product net, and links back to the VAT line inserted just before.
				objSQlComm.Parameters["@NominalID"].Value = AnalysisID;
				objSQlComm.Parameters["@AnalysisID"].Value = intNominalID;
				objSQlComm.Parameters["@ConvDebit"].Value = 0;
				objSQlComm.Parameters["@ConvCredit"].Value = dblProductNetAmount;
				objSQlComm.Parameters["@ConvNetAmount"].Value = dblProductNetAmount;
				// The credit is the product net only. VAT and gross are stored alongside it and do
				// not enter the debit and credit balance.
				objSQlComm.Parameters["@ConvVATAmount"].Value = dblProductVATAmount;
				objSQlComm.Parameters["@ConvGrossAmount"].Value = dblProductGrossAmount;
				objSQlComm.Parameters["@VATID"].Value = VATID;
				// Points at the product VAT line inserted just before, through the ID read into
				// intVATRefID.
				objSQlComm.Parameters["@VATRefID"].Value = intVATRefID;
				objSQlComm.Parameters["@VATCode"].Value = VATCode;
				objSQlComm.Parameters["@VATRate"].Value = VATRate;
				objSQlComm.Parameters["@Narration"].Value = Narration;
				objSQlComm.Parameters["@HeaderNarration"].Value = "";
				objSQlComm.Parameters["@ProformaBill"].Value = ProformaBill;
				objSQlComm.Parameters["@IgnoreWIP"].Value = IgnoreWIP;
				if(strDraftBilling == "Yes")objSQlComm.Parameters["@CurrentStatus"].Value="Drafted";
                else objSQlComm.Parameters["@CurrentStatus"].Value="";
				objSQlComm.Parameters["@DraftedByID"].Value= intLoginStaffID;
				objSQlComm.Parameters["@DraftDate"].Value= System.DateTime.Today;
				objSQlComm.Parameters["@CreatedBy"].Value = intUserID;
				objSQlComm.Parameters["@CreatedOn"].Value = System.DateTime.Today;
				objSQlComm.Parameters["@FixedBill"].Value = this.strFixedBill;
				objSQlComm.ExecuteNonQuery();
				//DR                    
                strSQL = "";
				// Control line that debits the header nominal with the full gross, balancing the
				// credits of the VAT and Analysis lines.
				strSQL = strSQL + "INSERT INTO Journal (TranID, DocNo, DocDate, RefNo, TranDate, PeriodNo, ";
				strSQL = strSQL + "TranType, TranSubType, ClientID, JobID, CostCentreID, NominalID, AnalysisID, ";
				strSQL = strSQL + "ConvDebit, ConvCredit, ConvNetAmount, ConvVATAmount, ConvGrossAmount, VATID, ";
				strSQL = strSQL + "VATRefID, VATCode, VATRate, Narration, HeaderNarration, ProformaBill, IgnoreWIP,CurrentStatus,DraftedByID,DraftDate, CreatedBy, ";
				strSQL = strSQL + "CreatedOn,FixedBill) ";
				strSQL = strSQL + "Values (@TranID, @DocNo, @DocDate, @RefNo, @TranDate, @PeriodNo, ";
				strSQL = strSQL + "@TranType, @TranSubType, @ClientID, @JobID, @CostCentreID, @NominalID, @AnalysisID, ";
				strSQL = strSQL + "@ConvDebit, @ConvCredit, @ConvNetAmount, @ConvVATAmount, @ConvGrossAmount, @VATID, ";
				strSQL = strSQL + "@VATRefID, @VATCode, @VATRate, @Narration, @HeaderNarration, @ProformaBill, @IgnoreWIP,@CurrentStatus,@DraftedByID,@DraftDate, @CreatedBy, ";
				strSQL = strSQL + "@CreatedOn,@FixedBill) ";
				objSQlComm.CommandText = strSQL;
				objSQlComm.Parameters.Clear();
				objSQlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@DocNo", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@DocDate", SqlDbType.DateTime));
				objSQlComm.Parameters.Add(new SqlParameter("@RefNo", SqlDbType.VarChar));  
				objSQlComm.Parameters.Add(new SqlParameter("@TranDate", SqlDbType.DateTime));
				objSQlComm.Parameters.Add(new SqlParameter("@PeriodNo", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@TranSubType", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@JobID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@NominalID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@AnalysisID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@ConvDebit", SqlDbType.Float));
				objSQlComm.Parameters.Add(new SqlParameter("@ConvCredit", SqlDbType.Float));
				objSQlComm.Parameters.Add(new SqlParameter("@ConvNetAmount", SqlDbType.Float));
				objSQlComm.Parameters.Add(new SqlParameter("@ConvVATAmount", SqlDbType.Float));
				objSQlComm.Parameters.Add(new SqlParameter("@ConvGrossAmount", SqlDbType.Float));
				objSQlComm.Parameters.Add(new SqlParameter("@VATID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@VATRefID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@VATCode", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@VATRate", SqlDbType.Float));
				objSQlComm.Parameters.Add(new SqlParameter("@Narration", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@HeaderNarration", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@ProformaBill", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@IgnoreWIP", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@CurrentStatus", SqlDbType.VarChar));
				objSQlComm.Parameters.Add(new SqlParameter("@DraftedByID", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@DraftDate", SqlDbType.DateTime));
				objSQlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
				objSQlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));  
				objSQlComm.Parameters.Add(new SqlParameter("@FixedBill", SqlDbType.VarChar));
				objSQlComm.Parameters["@TranID"].Value = intTranID;
				objSQlComm.Parameters["@DocNo"].Value = strDocNoToPost;
				if(GenerationDate == System.Convert.ToDateTime(null))
				{
					objSQlComm.Parameters["@DocDate"].Value = DBNull.Value;
				}
				else
				{
					objSQlComm.Parameters["@DocDate"].Value = GenerationDate;
				}				
				objSQlComm.Parameters["@RefNo"].Value = strRefNO;				
				if(GenerationDate == System.Convert.ToDateTime(null))
				{
					objSQlComm.Parameters["@TranDate"].Value = DBNull.Value;
				}
				else
				{
					objSQlComm.Parameters["@TranDate"].Value = GenerationDate;
				}
				objSQlComm.Parameters["@PeriodNo"].Value = PeriodNo;				    
				objSQlComm.Parameters["@TranType"].Value = "Sales Invoice";
				objSQlComm.Parameters["@TranSubType"].Value = "Control";
				objSQlComm.Parameters["@ClientID"].Value = intClientID;
				objSQlComm.Parameters["@JobID"].Value = intJobID;
				objSQlComm.Parameters["@CostCentreID"].Value = CostCentreID;
				objSQlComm.Parameters["@NominalID"].Value = NominalID;
				// The control debit uses the analysis ID of the combined master when one was
				// found, otherwise the licence's own analysis ID.
				objSQlComm.Parameters["@AnalysisID"].Value = intAnalysisIDForControl;
				// Example: product net 100 with VAT 20 and support net 50 with VAT 10 give credits
				// of 20 + 100 + 10 + 50 = 180. These match a gross debit of 180 when the stored
				// totals equal the parts.
				objSQlComm.Parameters["@ConvDebit"].Value = dblGrossAmount;
				objSQlComm.Parameters["@ConvCredit"].Value = 0;
				objSQlComm.Parameters["@ConvNetAmount"].Value = dblNetAmount;
				objSQlComm.Parameters["@ConvVATAmount"].Value = dblVATAmount;
				objSQlComm.Parameters["@ConvGrossAmount"].Value = dblGrossAmount;
				// The Control line carries no VAT ID, code or rate. VAT appears only on the
				// separate VAT lines.
				objSQlComm.Parameters["@VATID"].Value = 0;
				objSQlComm.Parameters["@VATRefID"].Value = 0;
				objSQlComm.Parameters["@VATCode"].Value = "";
				objSQlComm.Parameters["@VATRate"].Value = 0;
				objSQlComm.Parameters["@Narration"].Value = HeaderNarration;
				objSQlComm.Parameters["@HeaderNarration"].Value = HeaderNarration;
				objSQlComm.Parameters["@ProformaBill"].Value = ProformaBill;
				objSQlComm.Parameters["@IgnoreWIP"].Value = IgnoreWIP;
				if(strDraftBilling == "Yes")objSQlComm.Parameters["@CurrentStatus"].Value="Drafted";
                else objSQlComm.Parameters["@CurrentStatus"].Value="";
				objSQlComm.Parameters["@DraftedByID"].Value= intLoginStaffID;
				objSQlComm.Parameters["@DraftDate"].Value= System.DateTime.Today;
				objSQlComm.Parameters["@CreatedBy"].Value = intUserID;
				objSQlComm.Parameters["@CreatedOn"].Value = System.DateTime.Today;
				objSQlComm.Parameters["@FixedBill"].Value = this.strFixedBill;
				objSQlComm.ExecuteNonQuery();
				// Support VAT and analysis lines are written only when there is a support net
				// amount. A support entry with VAT but zero net posts nothing.
				if(!(dblSupportNetAmount == 0))
				{
                    strSQL = "";
					// Support VAT line, shaped like the product one but carrying the support VAT
					// ID, code, rate and amount.
					strSQL = strSQL + "INSERT INTO Journal (TranID, DocNo, DocDate, RefNo, TranDate, PeriodNo, ";
					strSQL = strSQL + "TranType, TranSubType, ClientID, JobID, CostCentreID, NominalID, AnalysisID, ";
					strSQL = strSQL + "ConvDebit, ConvCredit, ConvNetAmount, ConvVATAmount, ConvGrossAmount, VATID, ";
					strSQL = strSQL + "VATRefID, VATCode, VATRate, Narration, HeaderNarration, ProformaBill, IgnoreWIP,CurrentStatus,DraftedByID,DraftDate, CreatedBy, ";
					strSQL = strSQL + "CreatedOn,FixedBill) ";
					strSQL = strSQL + "Values (@TranID, @DocNo, @DocDate, @RefNo, @TranDate, @PeriodNo, ";
					strSQL = strSQL + "@TranType, @TranSubType, @ClientID, @JobID, @CostCentreID, @NominalID, @AnalysisID, ";
					strSQL = strSQL + "@ConvDebit, @ConvCredit, @ConvNetAmount, @ConvVATAmount, @ConvGrossAmount, @VATID, ";
					strSQL = strSQL + "@VATRefID, @VATCode, @VATRate, @Narration, @HeaderNarration, @ProformaBill, @IgnoreWIP,@CurrentStatus,@DraftedByID,@DraftDate, @CreatedBy, ";
					strSQL = strSQL + "@CreatedOn,@FixedBill) ";
					strSQL = strSQL + "SELECT @@IDENTITY AS ID";
					objSQlComm.CommandText = strSQL;
					objSQlComm.Parameters.Clear();
					objSQlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
					objSQlComm.Parameters.Add(new SqlParameter("@DocNo", SqlDbType.VarChar));
					objSQlComm.Parameters.Add(new SqlParameter("@DocDate", SqlDbType.DateTime));
					objSQlComm.Parameters.Add(new SqlParameter("@RefNo", SqlDbType.VarChar));  
					objSQlComm.Parameters.Add(new SqlParameter("@TranDate", SqlDbType.DateTime));
					objSQlComm.Parameters.Add(new SqlParameter("@PeriodNo", SqlDbType.Int));
					objSQlComm.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
					objSQlComm.Parameters.Add(new SqlParameter("@TranSubType", SqlDbType.VarChar));
					objSQlComm.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
					objSQlComm.Parameters.Add(new SqlParameter("@JobID", SqlDbType.Int));
					objSQlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
					objSQlComm.Parameters.Add(new SqlParameter("@NominalID", SqlDbType.Int));
					objSQlComm.Parameters.Add(new SqlParameter("@AnalysisID", SqlDbType.Int));
					objSQlComm.Parameters.Add(new SqlParameter("@ConvDebit", SqlDbType.Float));
					objSQlComm.Parameters.Add(new SqlParameter("@ConvCredit", SqlDbType.Float));
					objSQlComm.Parameters.Add(new SqlParameter("@ConvNetAmount", SqlDbType.Float));
					objSQlComm.Parameters.Add(new SqlParameter("@ConvVATAmount", SqlDbType.Float));
					objSQlComm.Parameters.Add(new SqlParameter("@ConvGrossAmount", SqlDbType.Float));
					objSQlComm.Parameters.Add(new SqlParameter("@VATID", SqlDbType.Int));
					objSQlComm.Parameters.Add(new SqlParameter("@VATRefID", SqlDbType.Int));
					objSQlComm.Parameters.Add(new SqlParameter("@VATCode", SqlDbType.VarChar));
					objSQlComm.Parameters.Add(new SqlParameter("@VATRate", SqlDbType.Float));
					objSQlComm.Parameters.Add(new SqlParameter("@Narration", SqlDbType.VarChar));
					objSQlComm.Parameters.Add(new SqlParameter("@HeaderNarration", SqlDbType.VarChar));
					objSQlComm.Parameters.Add(new SqlParameter("@ProformaBill", SqlDbType.VarChar));
					objSQlComm.Parameters.Add(new SqlParameter("@IgnoreWIP", SqlDbType.VarChar));
					objSQlComm.Parameters.Add(new SqlParameter("@CurrentStatus", SqlDbType.VarChar));
					objSQlComm.Parameters.Add(new SqlParameter("@DraftedByID", SqlDbType.Int));
					objSQlComm.Parameters.Add(new SqlParameter("@DraftDate", SqlDbType.DateTime));
					objSQlComm.Parameters.Add(new SqlParameter("@FixedBill", SqlDbType.VarChar));
					objSQlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
					objSQlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));  
					
					objSQlComm.Parameters["@TranID"].Value = intTranID;
					objSQlComm.Parameters["@DocNo"].Value = strDocNoToPost;
					if(GenerationDate == System.Convert.ToDateTime(null))
					{
						objSQlComm.Parameters["@DocDate"].Value = DBNull.Value;
					}
					else
					{
						objSQlComm.Parameters["@DocDate"].Value = GenerationDate;
					}				
					objSQlComm.Parameters["@RefNo"].Value = strRefNO;				
					if(GenerationDate == System.Convert.ToDateTime(null))
					{
						objSQlComm.Parameters["@TranDate"].Value = DBNull.Value;
					}
					else
					{
						objSQlComm.Parameters["@TranDate"].Value = GenerationDate;
					}
					objSQlComm.Parameters["@PeriodNo"].Value = PeriodNo;				    
					objSQlComm.Parameters["@TranType"].Value = "Sales Invoice";
					objSQlComm.Parameters["@TranSubType"].Value = "VAT";
					objSQlComm.Parameters["@ClientID"].Value = intClientID;
					objSQlComm.Parameters["@JobID"].Value = intJobID;
					objSQlComm.Parameters["@CostCentreID"].Value = CostCentreID;
					objSQlComm.Parameters["@NominalID"].Value = VATControlID;
					objSQlComm.Parameters["@AnalysisID"].Value = intNominalID;
					objSQlComm.Parameters["@ConvDebit"].Value = 0;
					objSQlComm.Parameters["@ConvCredit"].Value = dblSupportVATAmount;
					objSQlComm.Parameters["@ConvNetAmount"].Value = dblSupportVATAmount;
					objSQlComm.Parameters["@ConvVATAmount"].Value = dblSupportVATAmount;
					objSQlComm.Parameters["@ConvGrossAmount"].Value = dblSupportVATAmount;
					objSQlComm.Parameters["@VATID"].Value = intSupportVATID;
					objSQlComm.Parameters["@VATRefID"].Value = 0;
					objSQlComm.Parameters["@VATCode"].Value = strSupportVATCode;
					objSQlComm.Parameters["@VATRate"].Value = dblSupportVATRate;
					objSQlComm.Parameters["@Narration"].Value = Narration;
					objSQlComm.Parameters["@HeaderNarration"].Value = "";
					objSQlComm.Parameters["@ProformaBill"].Value = ProformaBill;
					objSQlComm.Parameters["@IgnoreWIP"].Value = IgnoreWIP;
					if(strDraftBilling == "Yes")objSQlComm.Parameters["@CurrentStatus"].Value="Drafted";
                    else objSQlComm.Parameters["@CurrentStatus"].Value="";
					objSQlComm.Parameters["@DraftedByID"].Value= intLoginStaffID;
					objSQlComm.Parameters["@DraftDate"].Value= System.DateTime.Today;
					objSQlComm.Parameters["@FixedBill"].Value = this.strFixedBill;
					objSQlComm.Parameters["@CreatedBy"].Value = intUserID;
					objSQlComm.Parameters["@CreatedOn"].Value = System.DateTime.Today;
					objReader = objSQlComm.ExecuteReader();
					// The support VAT line's ID replaces the product one, so the support Analysis
					// line below refers to its own VAT line.
					if(objReader.Read()) intVATRefID=System.Convert.ToInt32(objReader["ID"]);
					objReader.Close();

                    strSQL = "";
					// Support Analysis line that credits SupportAnalysisID with the support net.
					strSQL = strSQL + "INSERT INTO Journal (TranID, DocNo, DocDate, RefNo, TranDate, PeriodNo, ";
					strSQL = strSQL + "TranType, TranSubType, ClientID, JobID, CostCentreID, NominalID, AnalysisID, ";
					strSQL = strSQL + "ConvDebit, ConvCredit, ConvNetAmount, ConvVATAmount, ConvGrossAmount, VATID, ";
					strSQL = strSQL + "VATRefID, VATCode, VATRate, Narration, HeaderNarration, ProformaBill, IgnoreWIP,CurrentStatus,DraftedByID,DraftDate, CreatedBy, ";
					strSQL = strSQL + "CreatedOn,FixedBill) ";
					strSQL = strSQL + "Values (@TranID, @DocNo, @DocDate, @RefNo, @TranDate, @PeriodNo, ";
					strSQL = strSQL + "@TranType, @TranSubType, @ClientID, @JobID, @CostCentreID, @NominalID, @AnalysisID, ";
					strSQL = strSQL + "@ConvDebit, @ConvCredit, @ConvNetAmount, @ConvVATAmount, @ConvGrossAmount, @VATID, ";
					strSQL = strSQL + "@VATRefID, @VATCode, @VATRate, @Narration, @HeaderNarration, @ProformaBill, @IgnoreWIP,@CurrentStatus,@DraftedByID,@DraftDate, @CreatedBy, ";
					strSQL = strSQL + "@CreatedOn,@FixedBill) ";
					objSQlComm.CommandText = strSQL;
					objSQlComm.Parameters.Clear();
					objSQlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
					objSQlComm.Parameters.Add(new SqlParameter("@DocNo", SqlDbType.VarChar));
					objSQlComm.Parameters.Add(new SqlParameter("@DocDate", SqlDbType.DateTime));
					objSQlComm.Parameters.Add(new SqlParameter("@RefNo", SqlDbType.VarChar));  
					objSQlComm.Parameters.Add(new SqlParameter("@TranDate", SqlDbType.DateTime));
					objSQlComm.Parameters.Add(new SqlParameter("@PeriodNo", SqlDbType.Int));
					objSQlComm.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
					objSQlComm.Parameters.Add(new SqlParameter("@TranSubType", SqlDbType.VarChar));
					objSQlComm.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
					objSQlComm.Parameters.Add(new SqlParameter("@JobID", SqlDbType.Int));
					objSQlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
					objSQlComm.Parameters.Add(new SqlParameter("@NominalID", SqlDbType.Int));
					objSQlComm.Parameters.Add(new SqlParameter("@AnalysisID", SqlDbType.Int));
					objSQlComm.Parameters.Add(new SqlParameter("@ConvDebit", SqlDbType.Float));
					objSQlComm.Parameters.Add(new SqlParameter("@ConvCredit", SqlDbType.Float));
					objSQlComm.Parameters.Add(new SqlParameter("@ConvNetAmount", SqlDbType.Float));
					objSQlComm.Parameters.Add(new SqlParameter("@ConvVATAmount", SqlDbType.Float));
					objSQlComm.Parameters.Add(new SqlParameter("@ConvGrossAmount", SqlDbType.Float));
					objSQlComm.Parameters.Add(new SqlParameter("@VATID", SqlDbType.Int));
					objSQlComm.Parameters.Add(new SqlParameter("@VATRefID", SqlDbType.Int));
					objSQlComm.Parameters.Add(new SqlParameter("@VATCode", SqlDbType.VarChar));
					objSQlComm.Parameters.Add(new SqlParameter("@VATRate", SqlDbType.Float));
					objSQlComm.Parameters.Add(new SqlParameter("@Narration", SqlDbType.VarChar));
					objSQlComm.Parameters.Add(new SqlParameter("@HeaderNarration", SqlDbType.VarChar));
					objSQlComm.Parameters.Add(new SqlParameter("@ProformaBill", SqlDbType.VarChar));
					objSQlComm.Parameters.Add(new SqlParameter("@IgnoreWIP", SqlDbType.VarChar));
					objSQlComm.Parameters.Add(new SqlParameter("@CurrentStatus", SqlDbType.VarChar));
					objSQlComm.Parameters.Add(new SqlParameter("@DraftedByID", SqlDbType.Int));
					objSQlComm.Parameters.Add(new SqlParameter("@DraftDate", SqlDbType.DateTime));
					objSQlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
					objSQlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));  
					objSQlComm.Parameters.Add(new SqlParameter("@FixedBill", SqlDbType.VarChar));

					objSQlComm.Parameters["@TranID"].Value = intTranID;
					objSQlComm.Parameters["@DocNo"].Value = strDocNoToPost;
					if(GenerationDate == System.Convert.ToDateTime(null))
					{
						objSQlComm.Parameters["@DocDate"].Value = DBNull.Value;
					}
					else
					{
						objSQlComm.Parameters["@DocDate"].Value = GenerationDate;
					}				
					objSQlComm.Parameters["@RefNo"].Value = strRefNO;				
					if(GenerationDate == System.Convert.ToDateTime(null))
					{
						objSQlComm.Parameters["@TranDate"].Value = DBNull.Value;
					}
					else
					{
						objSQlComm.Parameters["@TranDate"].Value = GenerationDate;
					}
					objSQlComm.Parameters["@PeriodNo"].Value = PeriodNo;				    
					objSQlComm.Parameters["@TranType"].Value = "Sales Invoice";
					objSQlComm.Parameters["@TranSubType"].Value = "Analysis";
					objSQlComm.Parameters["@ClientID"].Value = intClientID;
					objSQlComm.Parameters["@JobID"].Value = intJobID;
					objSQlComm.Parameters["@CostCentreID"].Value = CostCentreID;
					objSQlComm.Parameters["@NominalID"].Value = SupportAnalysisID;
					objSQlComm.Parameters["@AnalysisID"].Value = intNominalID;
					objSQlComm.Parameters["@ConvDebit"].Value = 0;
					objSQlComm.Parameters["@ConvCredit"].Value = dblSupportNetAmount;
					objSQlComm.Parameters["@ConvNetAmount"].Value = dblSupportNetAmount;
					objSQlComm.Parameters["@ConvVATAmount"].Value = dblSupportVATAmount;
					objSQlComm.Parameters["@ConvGrossAmount"].Value = dblSupportGrossAmount;
					objSQlComm.Parameters["@VATID"].Value = intSupportVATID;
					objSQlComm.Parameters["@VATRefID"].Value = intVATRefID;
					objSQlComm.Parameters["@VATCode"].Value = strSupportVATCode;               
					objSQlComm.Parameters["@VATRate"].Value = dblSupportVATRate;
					objSQlComm.Parameters["@Narration"].Value = Narration;
					objSQlComm.Parameters["@HeaderNarration"].Value = "";
					objSQlComm.Parameters["@ProformaBill"].Value = ProformaBill;
					objSQlComm.Parameters["@IgnoreWIP"].Value = IgnoreWIP;
					if(strDraftBilling == "Yes")objSQlComm.Parameters["@CurrentStatus"].Value="Drafted";
                    else objSQlComm.Parameters["@CurrentStatus"].Value="";
					objSQlComm.Parameters["@DraftedByID"].Value= intLoginStaffID;
					objSQlComm.Parameters["@DraftDate"].Value= System.DateTime.Today;
					objSQlComm.Parameters["@CreatedBy"].Value = intUserID;
					objSQlComm.Parameters["@CreatedOn"].Value = System.DateTime.Today;
					objSQlComm.Parameters["@FixedBill"].Value = this.strFixedBill;
					objSQlComm.ExecuteNonQuery();
				}
				// Cleared so that the fee balance updates start from an empty parameter list on
				// the shared command.
				objSQlComm.Parameters.Clear();
				if(strDraftBilling != "Yes")
				{
					// Fee balances are kept in base currency, so the converted totals are divided
					// by the currency factor and rounded to two places. Example: net 100 plus VAT
					// 20 at factor 1.2 posts 100.00. Draft bills skip this update, so balances
					// move only for live invoices.
					Functions.UpdateClientFeesBalance(objSQlComm, intClientID, Round((dblNetAmount + dblVATAmount)/dblCurrencyFactor,2));
					Functions.UpdateJobFeesBalance(objSQlComm,intJobID, Round((dblNetAmount + dblVATAmount)/dblCurrencyFactor,2));
				}
				objSQlComm.Parameters.Clear();                                                                   
				// A combined invoice uses the master's TranID, so the recalculation covers every
				// licence posted under it. RecalculateConvertedAmount rethrows SqlException, which
				// lands in the catch below and rolls the whole invoice back.
				if(intTranID > 0)
				{
					// The converted amounts must be rewritten into base-currency columns only
					// after every journal and WIP line for this TranID exists, because the
					// equalisation steps that follow sum across all of those lines.
					RecalculateConvertedAmount(objSQlComm,intTranID,intMasterInvoiceID);
				}
            
				EndTransaction();
				objSQlComm.Dispose();
				this.Connection.Close();
				// EndTransaction clears boolInTran only after a successful commit. This returns
				// true on commit, and false when the commit failed, with the error in ErrorMsg.
				return !boolInTran;
			}
			catch(SqlException ex) 
			{	
				// Only SqlException is handled here. Any other exception, such as a
				// FormatException from FetchData, leaves the method with the transaction still
				// pending.
				strErrMsg = ex.ToString();
				// SqlTransaction.Connection becomes null once the transaction is committed or
				// rolled back, so this rolls back only a transaction that is still open.
				if(SQLTran != null && SQLTran.Connection != null) SQLTran.Rollback();
				if(objSQlComm != null) objSQlComm.Dispose();
				this.Connection.Close();
				return false;
			}
		}            
		
		/// <summary>
		/// Returns the next numeric suffix for the prefix in strDocNO, counting Sales Invoice
		/// journal rows, or -1 on SqlException.
		/// </summary>
		private int GenerateInvoice()
		{

			string strSQL="";            
			strSQL = strDocNO;
			string strTransactionPartLeft;
			SqlDataReader objReader=null;
			try
			{
				if (!boolInTran)
				{
					objSQlComm = new SqlCommand();
					objSQlComm.Connection=this.sqlConn;
				}
				if (sqlConn.State == ConnectionState.Closed) 
				{
					sqlConn.Open();
				}  
				
				int intDocNoLen=0;
				int intDataIndexDocNo=0;
				// Example: prefix "INV" gives intDocNoLen 3 and a suffix start of 4, since SQL
				// SUBSTRING positions start at 1.
				intDocNoLen=strDocNO.Length;
				intDataIndexDocNo=strDocNO.Length+1;

				strTransactionPartLeft="";
				// The prefix length is built into the SQL text because SUBSTRING and LEFT need
				// positions. The prefix value itself is still passed as a parameter. Only up to
				// ten characters after the prefix are read, and only numeric suffixes count.
				// Example: prefix "INV" reads from position 4, so "INV00041" gives 41.
				strTransactionPartLeft="SELECT top 1 CAST(SUBSTRING(DocNo,"+intDataIndexDocNo.ToString()+",10) AS int) as MaxDocNo FROM Journal ";
				strTransactionPartLeft= strTransactionPartLeft+"WHERE LEFT(DocNo,"+intDocNoLen.ToString()+")= @DocNO ";
				// Document numbers of other transaction types that share the prefix are ignored.
				strTransactionPartLeft=strTransactionPartLeft+"AND TranType='Sales Invoice' ";
				strTransactionPartLeft=strTransactionPartLeft+"AND ISNUMERIC(SUBSTRING(DocNo,"+intDataIndexDocNo.ToString()+",10))<>0 ";
				// Sorting on the cast suffix and taking the top row gives the highest number.
				// "INV10" therefore ranks above "INV9", although "INV9" sorts higher as text.
				strTransactionPartLeft=strTransactionPartLeft+"Order By CAST(SUBSTRING(DocNo,"+intDataIndexDocNo.ToString()+",10) AS int) Desc ";

				objSQlComm.CommandText=strTransactionPartLeft;
				objSQlComm.Parameters.Clear();
				objSQlComm.Parameters.Add(new SqlParameter("@DocNO", SqlDbType.VarChar));
				objSQlComm.Parameters["@DocNO"].Value=strDocNO;
				objReader=objSQlComm.ExecuteReader();
				int intMaxDocNo=0;
				if (objReader.Read()) 
				{		      
					// An empty or NULL MaxDocNo counts as 0, so the result is 1.
					if(objReader["MaxDocNo"].ToString().Trim().Length>0)
					{
						if(!(objReader["MaxDocNo"] == System.DBNull.Value))intMaxDocNo=System.Convert.ToInt32(objReader["MaxDocNo"].ToString());
						else intMaxDocNo = 0;
					}
					else intMaxDocNo=0;
				}
				objReader.Close();
				// Inside the generation transaction, the shared command and the open connection
				// are kept for the inserts that follow.
				if (!boolInTran)
				{
					objSQlComm.Dispose();
					sqlConn.Close();
				} 
				// No matching invoice gives 0 plus 1, so numbering for a new prefix starts at 1.
				return intMaxDocNo + 1;
			}
			catch(SqlException ex) 
			{	
				ErrorMsg=ex.ToString();	
				if (objReader != null) objReader.Close();
				if (!boolInTran)
				{
					objSQlComm.Dispose();
					sqlConn.Close();
				} 
				// -1 is below 1, which GenerateRecurringInvoice treats as failure, so it rolls
				// back.
				return -1;
			}
			finally
			{
			}
		}
		/// <summary>
		/// Overwrites gross and VAT on the Bills Raised bill lines that match the journal, client
		/// and job. It uses the shared command inside a transaction, or a fresh one outside that it
		/// disposes afterwards.
		/// </summary>
		private void UpdateVATforWIP(int CID, int JID, int JournalID, double GrossAmt, double VATAmt)
		{
			objSQlComm.Parameters.Clear();

			string strSQL="UPDATE WIP SET GrossAmount=@GrossAmount, VATAmount=@VATAmount ";
			strSQL+="Where JournalID=@JournalID and ClientID=@ClientID and JobID=@JobID ";
			strSQL+="and TranType='Bill' and TranSubType='Bills Raised'";

			if (!boolInTran)
			{
				objSQlComm = new SqlCommand();
				objSQlComm.Connection=this.sqlConn;
			}
			if (sqlConn.State == ConnectionState.Closed) 
			{
				sqlConn.Open();
			}   

			objSQlComm.Parameters.Clear();
			objSQlComm.CommandText=strSQL;

			objSQlComm.Parameters.Add(new SqlParameter("@JournalID", SqlDbType.Int));
			objSQlComm.Parameters["@JournalID"].Value=JournalID;
			objSQlComm.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
			objSQlComm.Parameters["@ClientID"].Value=CID;
			objSQlComm.Parameters.Add(new SqlParameter("@JobID", SqlDbType.Int));
			objSQlComm.Parameters["@JobID"].Value=JID;
			objSQlComm.Parameters.Add(new SqlParameter("@GrossAmount", SqlDbType.Float));
			objSQlComm.Parameters["@GrossAmount"].Value=GrossAmt;
			objSQlComm.Parameters.Add(new SqlParameter("@VATAmount", SqlDbType.Float));
			objSQlComm.Parameters["@VATAmount"].Value=VATAmt;

			objSQlComm.ExecuteNonQuery();
			if (!boolInTran)
			{
				objSQlComm.Dispose();
				sqlConn.Close();
			} 
		}
		/// <summary>
		/// This runs outside any transaction on a reopened connection, so it should be called after
		/// generation has committed.
		/// </summary>
		public void UpdateNomAnalBal(int InvoiceID)
		{
			// The command is bound to the connection object, so reopening that same object below
			// still serves it.
			SqlCommand myCommand = new SqlCommand("", this.Connection);
			if(this.Connection.State == ConnectionState.Open) 
			{
				this.Connection.Close();
			}
			this.Connection.Open();
			Functions.UpdateNomAnalBalance(myCommand, InvoiceID,"Sales Invoice", false);
			// The connection reopened above is left open.
			myCommand.Dispose();
		}
		public void OldUpdateNomAnalBal(int InvoiceID)
		{
			SqlCommand myCommand = new SqlCommand("", this.Connection);
			// Runs under SQLTran on the connection as it stands. Connection must therefore already
			// be open with that transaction pending.
			myCommand.Transaction = this.SQLTran;
			Functions.UpdateNomAnalBalance(myCommand, InvoiceID,"Sales Invoice", false);
			myCommand.Dispose();
		}

		public string InvoiceType
		{
			get
			{
				return strInvType;
			}
			set
			{
				strInvType = value;
			}
		}
		
		public string InvoiceSubType
		{
			get
			{
				return strInvSubType;
			}
			set
			{
				strInvSubType = value;
			}
		}
		
		public string BillType
		{
			get
			{
				return strBillType;
			}
			set
			{
				strBillType = value;
			}
		}
		
		private double Round(double dblVal, int intDigit)
		{
			// Rounds half away from zero to intDigit places. The value is passed through a string
			// first so that binary noise in the product (such as 1.005*100 giving 100.49999...) is
			// cut off before flooring. Example: 2.345 with two digits gives 234.5, then
			// floor(235.0) = 235, so the result is 2.35; -2.345 gives -2.35 because the sign is
			// applied after taking the absolute value.
			double val = Convert.ToDouble(Convert.ToString(dblVal * Math.Pow(10, intDigit)));
			val = Math.Sign(val) * Math.Abs(Math.Floor(val + 0.5));
			// Example: intDigit 0 divides by 1, so 2.5 becomes 3 and -2.5 becomes -3.
			return val/Math.Pow(10, intDigit);
		}
		
		/// <summary>
		/// Rewrites the base-currency columns of every Sales Invoice journal line of mTranID. It
		/// then settles rounding gaps in three passes: debits against credits, the Control total
		/// against the Master Control header, and the Analysis and VAT total against the header's
		/// opposite side. Finally it derives base amounts for the WIP bill lines of intSalesInvID
		/// and aligns their gross with the header. objCommand must already carry the open
		/// connection and the transaction.
		/// </summary>
		public void RecalculateConvertedAmount(SqlCommand objCommand, int mTranID, int intSalesInvID)
		{
			string strSQL = "";
			double TotalDebit = 0;
			double TotalCredit = 0;
			double DifferenceAmt = 0;
			int maxID = 0;

			SqlDataReader objReader=null;

			Cursor.Current = Cursors.WaitCursor;
			
			try
			{
				//Sequential update
				System.Data.DataTable objRecalc = new System.Data.DataTable();

				// Rows are buffered in a table first because SqlClient allows one open reader per
				// connection unless MARS is enabled, and the updates below run on the same
				// command.
				objRecalc.Columns.Add("ID", Type.GetType("System.Int32"));
				objRecalc.Columns.Add("ConvDebit", Type.GetType("System.Double"));
				objRecalc.Columns.Add("ConvCredit", Type.GetType("System.Double"));
				objRecalc.Columns.Add("ConvNetAmount", Type.GetType("System.Double"));
				objRecalc.Columns.Add("ConvVATAmount", Type.GetType("System.Double"));

				objCommand.Parameters.Clear();
				
				// Master Control rows are included, so the header also receives base amounts. In a
				// combined run its converted totals cover every licence merged into it.
				strSQL = "Select ID, ConvDebit, ConvCredit, ConvNetAmount, ConvVatAmount From Journal Where TranType='Sales Invoice' and TranID=@TranID";
				objCommand.Parameters.Add(new SqlParameter("@TranID",SqlDbType.Int));
				objCommand.Parameters["@TranID"].Value = mTranID;
				objCommand.CommandText=strSQL;
				
				objReader=objCommand.ExecuteReader();
				
				while(objReader.Read())
				{
					DataRow dr = objRecalc.NewRow();
					dr["ID"] = Convert.ToInt32(objReader["ID"].ToString());
					dr["ConvDebit"] = Convert.ToDouble(objReader["ConvDebit"].ToString());
					dr["ConvCredit"] = Convert.ToDouble(objReader["ConvCredit"].ToString());
					dr["ConvNetAmount"] = Convert.ToDouble(objReader["ConvNetAmount"].ToString());
					dr["ConvVATAmount"] = Convert.ToDouble(objReader["ConvVATAmount"].ToString());
					
					objRecalc.Rows.Add(dr);
				}

				objReader.Close();
				
				int Id = 0;
				double journalConvDebit = 0;
				double journalConvCredit = 0;
				double journalConvNetAmount = 0;
				double journalConvVATAmount = 0;
				
				// Each row's base columns are replaced, not added to. Equalisation adjustments
				// made on these rows by an earlier run for the same TranID are therefore
				// overwritten and worked out again.
				foreach(System.Data.DataRow dr in objRecalc.Rows)
				{
					// update Journal Debit, Credit,NetAmount, VATAmount, GrossAmount
					Id = 0;
					journalConvDebit = 0;		
					journalConvCredit = 0;	
					journalConvNetAmount = 0;	
					journalConvVATAmount = 0;	
				
					Id = Convert.ToInt32(dr["ID"].ToString());
					journalConvDebit = Convert.ToDouble(dr["ConvDebit"].ToString());	
					journalConvCredit = Convert.ToDouble(dr["ConvCredit"].ToString());	
					journalConvNetAmount = Convert.ToDouble(dr["ConvNetAmount"].ToString());	
					journalConvVATAmount = Convert.ToDouble(dr["ConvVATAmount"].ToString());	

					strSQL = "Update Journal Set Debit=@Debit, Credit=@Credit,";
					strSQL+= "NetAmount=@NetAmount, VATAmount=@VATAmount,";
					strSQL+= "GrossAmount=@GrossAmount Where ID=@ID";
					
					objCommand.Parameters.Clear();
					objCommand.Parameters.Add(new SqlParameter("@ID",SqlDbType.Int));
					objCommand.Parameters.Add(new SqlParameter("@Debit",SqlDbType.Decimal));
					objCommand.Parameters.Add(new SqlParameter("@Credit",SqlDbType.Decimal));
					objCommand.Parameters.Add(new SqlParameter("@NetAmount",SqlDbType.Decimal));
					objCommand.Parameters.Add(new SqlParameter("@VATAmount",SqlDbType.Decimal));
					objCommand.Parameters.Add(new SqlParameter("@GrossAmount",SqlDbType.Decimal));
					
					objCommand.Parameters["@ID"].Value = Id;
					// Example: ConvDebit 120 at factor 1.2 stores Debit 100.00.
					objCommand.Parameters["@Debit"].Value = Round(journalConvDebit / dblCurrencyFactor, 2);
					objCommand.Parameters["@Credit"].Value = Round(journalConvCredit / dblCurrencyFactor, 2);
					objCommand.Parameters["@NetAmount"].Value = Round(journalConvNetAmount / dblCurrencyFactor, 2);
					objCommand.Parameters["@VATAmount"].Value = Round(journalConvVATAmount / dblCurrencyFactor, 2);
					// Gross is rebuilt from converted net plus VAT rather than read from
					// ConvGrossAmount. Example: net 100 and VAT 20 at factor 1 give 120.00.
					objCommand.Parameters["@GrossAmount"].Value = Round((journalConvNetAmount + journalConvVATAmount) / dblCurrencyFactor, 2);
					
					objCommand.CommandText=strSQL;
					objCommand.ExecuteNonQuery();
				}

				objRecalc.Dispose();
				objRecalc = null;
				
				//UPDATE to Equalise
				strSQL = "Select Sum(Debit) as TotalDebit, Sum(Credit) as TotalCredit ";
				strSQL+= "From Journal Where TranType='Sales Invoice' and TranID=@TranID ";
				strSQL+= "and TranSubType<>'Master Control'";
				objCommand.Parameters.Clear();
				objCommand.Parameters.Add(new SqlParameter("@TranID",SqlDbType.Int));
				objCommand.Parameters["@TranID"].Value = mTranID;
				objCommand.CommandText=strSQL;
				
				objReader=objCommand.ExecuteReader();
                
				while(objReader.Read())
				{
					TotalDebit = Convert.ToDouble(objReader["TotalDebit"].ToString());
					TotalCredit = Convert.ToDouble(objReader["TotalCredit"].ToString());
				}

				objReader.Close();
                
				// Rounding each line separately can leave debits and credits a cent apart.
				// Example: three credits of 33.333 round to 33.33 each, totalling 99.99 against a
				// 100.00 debit. The gap is put on the newest Analysis line's debit so the
				// transaction balances.
				if(TotalDebit != TotalCredit)
				{
					strSQL = "";
					
					// Example continued from the note above: credits of 99.99 minus a debit of
					// 100.00 give -0.01. That amount is added to an Analysis debit, so total
					// debits also become 99.99.
					DifferenceAmt = TotalCredit - TotalDebit;
					DifferenceAmt = Round(DifferenceAmt,2);
					
					maxID = 0;
					// IDs are read newest first and the loop stops after one row, so maxID is the
					// highest Analysis ID. With no Analysis line it stays 0, and the update
					// matches nothing.
					strSQL = "Select ID from Journal Where TranType='Sales Invoice' ";
					strSQL+= "and TranSubType='Analysis' and TranID=@TranID Order By ID DESC";
					objCommand.CommandText=strSQL;
					objReader=objCommand.ExecuteReader();

					while(objReader.Read())
					{
						maxID = Convert.ToInt32(objReader["ID"].ToString());
						break;
					}	

					objReader.Close();
					
					strSQL = "";

					strSQL = "Update Journal Set Debit=Debit+@Debit Where ID=@ID";
					// Parameters are not cleared before this step. The @TranID from the total
					// query is still present, and the UPDATE simply does not use it.
					objCommand.Parameters.Add(new SqlParameter("@ID",SqlDbType.Int));
					objCommand.Parameters["@ID"].Value = maxID;
					objCommand.Parameters.Add(new SqlParameter("@Debit",SqlDbType.Decimal ));
					objCommand.Parameters["@Debit"].Value = DifferenceAmt;

					objCommand.CommandText=strSQL;
					objCommand.ExecuteNonQuery();
				}

				strSQL = "";
				objCommand.Parameters.Clear();
				
				// Totals of the Control lines. SUM over no rows is NULL, which the guards below
				// leave at 0.
				strSQL = "Select Sum(Debit) as TotalDebit, Sum(Credit) as TotalCredit,";
				strSQL+= "Sum(NetAmount) as TotalNet, Sum(VATAmount) as TotalVAT From Journal ";
				strSQL+= "Where TranType='Sales Invoice' and TranID=@TranID and TranSubType='Control'";
				objCommand.Parameters.Add(new SqlParameter("@TranID",SqlDbType.Int));
				objCommand.Parameters["@TranID"].Value = mTranID;
				objCommand.CommandText=strSQL;
				
				objReader=objCommand.ExecuteReader();
				
				double ControlDebit = 0;
				double ControlCredit = 0;
				double ControlNetAmount = 0;
				double ControlVATAmount = 0;

				while(objReader.Read())
				{
					if(objReader["TotalDebit"] != System.DBNull.Value)ControlDebit = Convert.ToDouble(objReader["TotalDebit"].ToString());
					if(objReader["TotalCredit"] != System.DBNull.Value)ControlCredit = Convert.ToDouble(objReader["TotalCredit"].ToString());
					if(objReader["TotalNet"] != System.DBNull.Value)ControlNetAmount = Convert.ToDouble(objReader["TotalNet"].ToString());
					if(objReader["TotalVAT"] != System.DBNull.Value)ControlVATAmount = Convert.ToDouble(objReader["TotalVAT"].ToString());
				}

				objReader.Close();

				ControlDebit = Round(ControlDebit,2);
				ControlCredit = Round(ControlCredit,2);
				ControlNetAmount = Round(ControlNetAmount,2);
				ControlVATAmount = Round(ControlVATAmount,2);

				strSQL = "";
				objCommand.Parameters.Clear();
				
				strSQL = "Select Sum(Debit) as TotalDebit, Sum(Credit) as TotalCredit,";
				strSQL+= "Sum(NetAmount) as TotalNet, Sum(VATAmount) as TotalVAT From Journal ";
				strSQL+= "Where TranType='Sales Invoice' and TranID=@TranID and TranSubType='Master Control'";
				objCommand.Parameters.Add(new SqlParameter("@TranID",SqlDbType.Int));
				objCommand.Parameters["@TranID"].Value = mTranID;
				objCommand.CommandText=strSQL;
				
				objReader=objCommand.ExecuteReader();
				
				// These start from the last journal row processed above. When the master-control
				// query returns nulls, such as when no master row exists, those values are kept.
				double MasterControlDebit = journalConvDebit;
				double MasterControlCredit = journalConvCredit;
				double MasterControlNetAmount = journalConvNetAmount;
				double MasterControlVATAmount = journalConvVATAmount;

				while(objReader.Read())
				{
					if(objReader["TotalDebit"] != System.DBNull.Value)MasterControlDebit = Convert.ToDouble(objReader["TotalDebit"].ToString());
					if(objReader["TotalCredit"] != System.DBNull.Value)MasterControlCredit = Convert.ToDouble(objReader["TotalCredit"].ToString());
					if(objReader["TotalNet"] != System.DBNull.Value)MasterControlNetAmount = Convert.ToDouble(objReader["TotalNet"].ToString());
					if(objReader["TotalVAT"] != System.DBNull.Value)MasterControlVATAmount = Convert.ToDouble(objReader["TotalVAT"].ToString());
				}

				MasterControlDebit = Round(MasterControlDebit,2);
				MasterControlCredit = Round(MasterControlCredit,2);
				MasterControlNetAmount = Round(MasterControlNetAmount,2);
				MasterControlVATAmount = Round(MasterControlVATAmount,2);

				objReader.Close();
				
				double DebitDifferenceAmt = 0;
				double CreditDifferenceAmt = 0;
				double NetAmtDifferenceAmt = 0;
				double VATAmtDifferenceAmt = 0;

				// The Control line (receivable) must match the Master Control header. Any rounding
				// gap is added to the newest Control line.
				if(MasterControlDebit != ControlDebit)DebitDifferenceAmt = MasterControlDebit - ControlDebit;
				if(MasterControlCredit != ControlCredit)CreditDifferenceAmt = MasterControlCredit - ControlCredit;
				if(MasterControlNetAmount != ControlNetAmount)NetAmtDifferenceAmt = MasterControlNetAmount - ControlNetAmount;
				if(MasterControlVATAmount != ControlVATAmount)VATAmtDifferenceAmt = MasterControlVATAmount - ControlVATAmount;

				// Rounding again removes binary noise from the subtraction. Example: 100.00 minus
				// 99.99 as doubles is about 0.0100000000000051, which becomes 0.01.
				DebitDifferenceAmt = Round(DebitDifferenceAmt,2);
				CreditDifferenceAmt = Round(CreditDifferenceAmt,2);
				NetAmtDifferenceAmt = Round(NetAmtDifferenceAmt,2);
				VATAmtDifferenceAmt = Round(VATAmtDifferenceAmt,2);
				
				// The update runs when any one of the four sums differs. Differences that are
				// already 0 add nothing.
				if(DebitDifferenceAmt != 0 || CreditDifferenceAmt != 0 || NetAmtDifferenceAmt != 0 || VATAmtDifferenceAmt != 0)
				{
					strSQL = "";
					objCommand.Parameters.Clear();

					strSQL = "Select ID From Journal Where TranType='Sales Invoice' and ";
					strSQL+= "TranID=@TranID and TranSubType='Control' Order By ID DESC";
					objCommand.Parameters.Add(new SqlParameter("@TranID",SqlDbType.Int));
					objCommand.Parameters["@TranID"].Value = mTranID;
					objCommand.CommandText=strSQL;
                
					objReader=objCommand.ExecuteReader();

					int ID = 0;

					// There is no break, so every row is read. With IDs in descending order, the
					// last one read, the lowest Control ID, receives the adjustment.
					while(objReader.Read())
					{
						ID = Convert.ToInt32(objReader["ID"].ToString());
					}			

					objReader.Close();
					
					strSQL = "";
					objCommand.Parameters.Clear();					
					strSQL = "Update Journal Set Debit=Debit+@Debit,";
					strSQL+= "Credit=Credit+@Credit,";
					strSQL+= "NetAmount=NetAmount+@NetAmount,";
					strSQL+= "VATAmount=VATAmount+@VATAmount ";
					strSQL+= "Where TranType='Sales Invoice' and ";
					strSQL+= "TranID=@TranID and ID=@ID";
					objCommand.Parameters.Add(new SqlParameter("@TranID",SqlDbType.Int));
					objCommand.Parameters.Add(new SqlParameter("@ID",SqlDbType.Int));
					objCommand.Parameters.Add(new SqlParameter("@Debit",SqlDbType.Decimal));
					objCommand.Parameters.Add(new SqlParameter("@Credit",SqlDbType.Decimal));
					objCommand.Parameters.Add(new SqlParameter("@NetAmount",SqlDbType.Decimal));
					objCommand.Parameters.Add(new SqlParameter("@VATAmount",SqlDbType.Decimal));
					objCommand.Parameters["@TranID"].Value = mTranID;
					objCommand.Parameters["@ID"].Value = ID;
					objCommand.Parameters["@Debit"].Value = DebitDifferenceAmt;
					objCommand.Parameters["@Credit"].Value = CreditDifferenceAmt;
					objCommand.Parameters["@NetAmount"].Value = NetAmtDifferenceAmt;
					objCommand.Parameters["@VATAmount"].Value = VATAmtDifferenceAmt;
					objCommand.CommandText=strSQL;
					objCommand.ExecuteNonQuery();
				}

				objCommand.Parameters.Clear();
				
				// Second pass: the debits and credits of all Analysis and VAT lines, after the
				// first pass may already have moved an Analysis debit.
				strSQL = "Select Sum(Debit) as TotalDebit, Sum(Credit) as TotalCredit,";
				strSQL+= "Sum(NetAmount) as TotalNet, Sum(VATAmount) as TotalVAT From Journal ";
				strSQL+= "Where TranType='Sales Invoice' and TranID=@TranID and TranSubType in ('Analysis','VAT')";
				objCommand.Parameters.Add(new SqlParameter("@TranID",SqlDbType.Int));
				objCommand.Parameters["@TranID"].Value = mTranID;
				objCommand.CommandText=strSQL;
				
				objReader=objCommand.ExecuteReader();
				
				ControlDebit = 0;
				ControlCredit = 0;
				ControlNetAmount = 0;
				ControlVATAmount = 0;

				// Only debit and credit are read here, so the net and VAT totals compared below
				// stay at 0.
				while(objReader.Read())
				{
					if(objReader["TotalDebit"] != System.DBNull.Value)ControlDebit = Convert.ToDouble(objReader["TotalDebit"].ToString());
					if(objReader["TotalCredit"] != System.DBNull.Value)ControlCredit = Convert.ToDouble(objReader["TotalCredit"].ToString());
				}

				objReader.Close();

				ControlDebit = Round(ControlDebit,2);
				ControlCredit = Round(ControlCredit,2);
				ControlNetAmount = Round(ControlNetAmount,2);
				ControlVATAmount = Round(ControlVATAmount,2);

				strSQL = "";
				objCommand.Parameters.Clear();
				
				strSQL = "Select Sum(Debit) as TotalDebit, Sum(Credit) as TotalCredit,";
				strSQL+= "Sum(NetAmount) as TotalNet, Sum(VATAmount) as TotalVAT From Journal ";
				strSQL+= "Where TranType='Sales Invoice' and TranID=@TranID and TranSubType='Master Control'";
				objCommand.Parameters.Add(new SqlParameter("@TranID",SqlDbType.Int));
				objCommand.Parameters["@TranID"].Value = mTranID;
				objCommand.CommandText=strSQL;
				
				objReader=objCommand.ExecuteReader();

				while(objReader.Read())
				{
					if(objReader["TotalDebit"] != System.DBNull.Value)MasterControlDebit = Convert.ToDouble(objReader["TotalDebit"].ToString());
					if(objReader["TotalCredit"] != System.DBNull.Value)MasterControlCredit = Convert.ToDouble(objReader["TotalCredit"].ToString());
				}

				// Net and VAT master totals are not read again in this pass, and keep the values
				// from the first master query.
				MasterControlDebit = Round(MasterControlDebit,2);
				MasterControlCredit = Round(MasterControlCredit,2);
				MasterControlNetAmount = Round(MasterControlNetAmount,2);
				MasterControlVATAmount = Round(MasterControlVATAmount,2);

				objReader.Close();
				
				DebitDifferenceAmt = 0;
				CreditDifferenceAmt = 0;
				NetAmtDifferenceAmt = 0;
				VATAmtDifferenceAmt = 0;

				// Analysis and VAT lines sit on the opposite side to the master header, so the
				// header's debit is compared with their credits and its credit with their debits.
				// Net and VAT totals are not read in this pass, which keeps their differences at
				// zero unless the master values carried over differ.
				if(MasterControlDebit != ControlCredit)CreditDifferenceAmt = MasterControlDebit - ControlCredit;
				// Example: a master debit of 180.00 against Analysis and VAT credits of 179.99
				// gives a credit difference of 0.01, added to an Analysis credit.
				if(MasterControlCredit != ControlDebit)DebitDifferenceAmt = MasterControlCredit - ControlDebit;
				if(MasterControlNetAmount != ControlNetAmount)NetAmtDifferenceAmt = MasterControlNetAmount - ControlNetAmount;
				if(MasterControlVATAmount != ControlVATAmount)VATAmtDifferenceAmt = MasterControlVATAmount - ControlVATAmount;

				DebitDifferenceAmt = Round(DebitDifferenceAmt,2);
				CreditDifferenceAmt = Round(CreditDifferenceAmt,2);
				NetAmtDifferenceAmt = Round(NetAmtDifferenceAmt,2);
				VATAmtDifferenceAmt = Round(VATAmtDifferenceAmt,2);

				// Net and VAT differences can start this update but are not written. The UPDATE
				// touches only Debit and Credit, adding 0 to whichever side already matches.
				if(DebitDifferenceAmt != 0 || CreditDifferenceAmt != 0 || NetAmtDifferenceAmt != 0 || VATAmtDifferenceAmt != 0)
				{
					strSQL = "";
					objCommand.Parameters.Clear();

					strSQL = "Select ID From Journal Where TranType='Sales Invoice' and ";
					strSQL+= "TranID=@TranID and TranSubType='Analysis' Order By ID DESC";
					objCommand.Parameters.Add(new SqlParameter("@TranID",SqlDbType.Int));
					objCommand.Parameters["@TranID"].Value = mTranID;
					objCommand.CommandText=strSQL;
                
					objReader=objCommand.ExecuteReader();

					int ID = 0;

					// Again there is no break, so the lowest Analysis ID, read last, is the one
					// adjusted.
					while(objReader.Read())
					{
						ID = Convert.ToInt32(objReader["ID"].ToString());
					}			

					objReader.Close();
					
					strSQL = "";
					objCommand.Parameters.Clear();					
					strSQL = "Update Journal Set Debit=Debit+@Debit,";
					strSQL+= "Credit=Credit+@Credit ";
					strSQL+= "Where TranType='Sales Invoice' and ";
					strSQL+= "TranID=@TranID and ID=@ID";
					objCommand.Parameters.Add(new SqlParameter("@TranID",SqlDbType.Int));
					objCommand.Parameters.Add(new SqlParameter("@ID",SqlDbType.Int));
					objCommand.Parameters.Add(new SqlParameter("@Debit",SqlDbType.Decimal));
					objCommand.Parameters.Add(new SqlParameter("@Credit",SqlDbType.Decimal));
					objCommand.Parameters["@TranID"].Value = mTranID;
					objCommand.Parameters["@ID"].Value = ID;
					objCommand.Parameters["@Debit"].Value = DebitDifferenceAmt;
					objCommand.Parameters["@Credit"].Value = CreditDifferenceAmt;
					objCommand.CommandText=strSQL;
					objCommand.ExecuteNonQuery();
				}

				// Bill WIP rows store only converted amounts when inserted, so base amounts are
				// derived here by dividing by the same factor used for the journal. Example:
				// ConvGrossAmount 120 at factor 1.2 gives GrossAmount 100.
				strSQL="Update WIP Set NetAmount=ConvNetAmount/@Conv,";
				strSQL+="GrossAmount=ConvGrossAmount/@Conv,";
				strSQL+="VATAmount=ConvVATAmount/@Conv ";
				strSQL+="Where TranType='Bill' and ";
				strSQL+="JournalID=@ID";
				objCommand.Parameters.Clear();
				objCommand.Parameters.Add(new SqlParameter("@ID",SqlDbType.Int));
				objCommand.Parameters.Add(new SqlParameter("@Conv",SqlDbType.Decimal));
				objCommand.Parameters["@ID"].Value=intSalesInvID;
				// The same factor divides the journal lines, so WIP and journal base amounts come
				// from one conversion. intSalesInvID selects the bill lines attached to the
				// header.
				objCommand.Parameters["@Conv"].Value=dblCurrencyFactor;
				objCommand.CommandText=strSQL;
				objCommand.ExecuteNonQuery();

				// This compares the invoice's base gross with the sum of its Bills Raised WIP
				// lines. A row comes back only when they differ, and the difference is then pushed
				// onto the newest WIP bill line so the two ledgers agree.
				strSQL = "select w.Journalid,abs(j.NetAmount) JNet,sum(abs(w.Netamount)) WNet,";
				strSQL+= "abs(j.VATAmount) JVAT,sum(abs(w.VATamount)) as WVAT, ";
				strSQL+= "abs(j.GrossAmount) JGross,sum(abs(w.grossamount)) WGross ";
				strSQL+= "from journal j,wip w ";
				strSQL+= "where j.id = w.journalid ";
				strSQL+= "and JournalID=@JournalID and W.TranSubType='Bills Raised' ";
				strSQL+= "group by w.Journalid,j.NetAmount,j.VATAmount,j.GrossAmount ";
				// A row comes back only for a gross mismatch. When gross agrees, the net and VAT
				// differences stay 0 and nothing is adjusted.
				strSQL+= "having abs(j.GrossAmount)<>sum(abs(w.grossamount)) ";
				objCommand.Parameters.Add(new SqlParameter("@JournalID",SqlDbType.Int));
				objCommand.Parameters["@JournalID"].Value=intSalesInvID;
				objCommand.CommandText=strSQL;
				objReader=objCommand.ExecuteReader();
				double DifferenceNetAmt = 0;
				double DifferenceVatAmt = 0;
				double DifferenceGrossAmt = 0;
				double DiffferenceAmt = 0;
				while(objReader.Read())
				{
					// SetDoubleValue turns an empty or unreadable value into 0 instead of
					// throwing.
					DifferenceNetAmt = SetDoubleValue(objReader["JNet"].ToString()) - SetDoubleValue(objReader["WNet"].ToString());
					DifferenceVatAmt = SetDoubleValue(objReader["JVAT"].ToString()) - SetDoubleValue(objReader["WVAT"].ToString());
					DifferenceGrossAmt = SetDoubleValue(objReader["JGross"].ToString()) - SetDoubleValue(objReader["WGross"].ToString());
				}
				DifferenceNetAmt = Round(DifferenceNetAmt,2);
				DifferenceVatAmt = Round(DifferenceVatAmt,2);
				DifferenceGrossAmt = Round(DifferenceGrossAmt,2);
				DiffferenceAmt = Round(DiffferenceAmt,2);
				objReader.Close();

				// DiffferenceAmt is always zero here, so only a gross difference triggers the WIP
				// correction.
				if(DifferenceGrossAmt != 0 || DiffferenceAmt != 0)
				{
					strSQL = "";
					objCommand.Parameters.Clear();

					strSQL = "Select ID From WIP Where TranType='Bill' and TranSubType='Bills Raised' ";
					strSQL+= "and JournalID=@JournalID Order By ID DESC";
					objCommand.Parameters.Add(new SqlParameter("@JournalID",SqlDbType.Int));
					objCommand.Parameters["@JournalID"].Value=intSalesInvID;
					objCommand.CommandText=strSQL;
                
					objReader=objCommand.ExecuteReader();

					int iD = 0;

					// There is no break here either, so the lowest bill line ID receives the
					// difference.
					while(objReader.Read())
					{
						iD = Convert.ToInt32(objReader["ID"].ToString());				
					}			

					objReader.Close();
					
					strSQL = "";
					objCommand.Parameters.Clear();					
					strSQL = "Update WIP Set NetAmount=NetAmount+@NetAmount,";
					strSQL+= "VATAmount=VATAmount+@VATAmount, ";
					strSQL+= "GrossAmount=GrossAmount+@GrossAmount ";
					strSQL+= "Where TranType='Bill' and TranSubType='Bills Raised' and ";
					strSQL+= "ID=@ID";
					objCommand.Parameters.Add(new SqlParameter("@ID",SqlDbType.Int));
					objCommand.Parameters.Add(new SqlParameter("@NetAmount",SqlDbType.Decimal));
					objCommand.Parameters.Add(new SqlParameter("@VATAmount",SqlDbType.Decimal));
					objCommand.Parameters.Add(new SqlParameter("@GrossAmount",SqlDbType.Decimal));
					objCommand.Parameters["@ID"].Value=iD;
					// Net and VAT differences are applied together with the gross one. Example: a
					// header gross of 100.00 against a WIP gross of 99.99 adds 0.01 to that WIP
					// line's gross.
					objCommand.Parameters["@NetAmount"].Value = DifferenceNetAmt;
					objCommand.Parameters["@VATAmount"].Value = DifferenceVatAmt;
					objCommand.Parameters["@GrossAmount"].Value = DifferenceGrossAmt;
					objCommand.CommandText=strSQL;
					objCommand.ExecuteNonQuery();		
				}
				Cursor.Current = Cursors.Default;  
			}
			catch(SqlException ex) 
			{	
				ErrorMsg=ex.ToString();	
				if (objReader != null) objReader.Close();
				Cursor.Current = Cursors.Default;  
				// Rethrown so that the catch in GenerateRecurringInvoice rolls back the whole
				// invoice.
				throw;
			}
		}      
		
		/// <summary>
		/// Searches committed Sales Invoice Master Control headers for the same client, exact
		/// transaction date and frequency. A match must have ProcessFlag "Yes" and at least one
		/// Bills Raised WIP line on a job in the selected office range. On a match it sets TranID,
		/// intMasterControlID and intAnalysisIDForControl, and also DocNO unless boolBraveVelClient
		/// is set, and returns true.
		/// </summary>
		private bool CheckUpdate(DateTime dtGenerationDate,int intOfficeID, bool boolBraveVelClient)
		{
			intMasterControlID = 0;
			bool UpdateInvoice = false;
			Cursor.Current = Cursors.WaitCursor;
			string strSQL="";
			strSQL = "SELECT distinct Jr.ID,Jr.DocNo,Jr.TranID,Jr.AnalysisID ";
			// The comma joins are inner joins, so a header without a Bills Raised WIP line, or
			// whose WIP job is missing from Job, is not found.
			strSQL+= "from journal Jr,WIP W,Job J WHERE Jr.ClientID=@ClientID and Jr.TranDate=@TranDate and ";
			strSQL+= "Jr.TranType='Sales Invoice' and Jr.TranSubType='Master Control' ";
			strSQL+= "and Jr.ProcessFlag='Yes' and Jr.Frequency=@Frequency ";
			// The office comes from the job on each WIP line, not from the header, whose JobID a
			// combined run sets to 0.
			strSQL+= "and Jr.ID=W.JournalID and W.TranSubType='Bills Raised' and J.ID=W.JobID ";
			// The office ID is concatenated directly into the SQL. The BraveVel flag picks
			// same-office masters, and any other value picks other-office masters.
			if(boolBraveVelClient)strSQL = strSQL + "and J.OfficeID=" + intOfficeID.ToString();
			else strSQL = strSQL + "and J.OfficeID<>" + intOfficeID.ToString();
			// This opens a separate connection outside the generation transaction, so uncommitted
			// headers from the current transaction are not visible to it.
			SqlConnection objSqlConn = new SqlConnection(this.Connection.ConnectionString);
			if (objSqlConn.State == ConnectionState.Closed) 
			{
				objSqlConn.Open();
			}
			SqlCommand objCmd = new SqlCommand(strSQL, objSqlConn);
			try
			{
				objReader = null;
				objCmd.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
				objCmd.Parameters.Add(new SqlParameter("@TranDate", SqlDbType.DateTime));	
				objCmd.Parameters.Add(new SqlParameter("@Frequency", SqlDbType.VarChar));
				objCmd.Parameters["@ClientID"].Value=this.ClientID;
				// Compared for exact equality, time of day included, against the TranDate that
				// earlier runs wrote from their GenerationDate.
				objCmd.Parameters["@TranDate"].Value=dtGenerationDate;
				objCmd.Parameters["@Frequency"].Value=this.strFrequency;
				objReader=objCmd.ExecuteReader();
				while(objReader.Read()) 
				{	
					TranID=int.Parse(objReader["TranID"].ToString());	
					intMasterControlID=int.Parse(objReader["ID"].ToString());
					// For BraveVel the existing document number is not adopted. With several
					// matches, the last row read wins for TranID, ID and DocNo.
					if(!boolBraveVelClient)DocNO=objReader["DocNo"].ToString();
					try
					{
						// A failed parse keeps the analysis ID already set, which is the licence's
						// own.
						intAnalysisIDForControl=int.Parse(objReader["AnalysisID"].ToString());
					}
					catch{}
					UpdateInvoice = true;
				}
				objReader.Close();
				Cursor.Current = Cursors.Default;
				objCmd.Dispose();
				objSqlConn.Close();
				return UpdateInvoice;
			}
			catch(SqlException ex) 
			{	
				// On SqlException the value found so far is returned. A false result leads
				// GenerateRecurringInvoice to start a new invoice.
				ErrorMsg=ex.ToString();	
				objCmd.Dispose();
				return UpdateInvoice;
			}
		} 
		private double SetDoubleValue(object Val)
		{
			double temp = 0;
			try
			{
				temp = Convert.ToDouble(Val);
			}
			catch
			{
			}
			return temp;
		}
		/// <summary>
		/// Falls back to the year-1 date, the same value as dtNull, when the value cannot be
		/// converted.
		/// </summary>
		private DateTime SetDateTimeValue(object Val)
		{
			System.DateTime temp = new System.DateTime(1,1,1);
			try
			{
				temp = Convert.ToDateTime(Val);
			}
			catch{}
			return temp;
		}
		/// <summary>
		/// Returns 0 when the value cannot be converted. A string such as "12.5" also fails
		/// Convert.ToInt32 and yields 0.
		/// </summary>
		private int SetIntegerValue(object Val)
		{
			int temp=0;
			try
			{
				temp = Convert.ToInt32(Val);
			}
			catch{}
			return temp;
		}        
	}
}
