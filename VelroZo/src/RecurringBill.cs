using System;
using System.Data;
using System.Data.SqlClient;

namespace VelroZo
{
	/// <summary>
	/// The RecurringJournal Class is the container for all data related to a Recurring
	/// Journal Item.
    /// </summary>
	public partial class RecurringBill
    {
        #region Database Fields

        #region Private Fields

        private SqlDataReader objReader;								//Reference to Data reader Class
        private SqlConnection sqlConn;									//Reference to Connection Class
        private String strSQL;											//SQl String
        private SqlCommand objSQlComm;									//Reference to Command Class
        private SqlTransaction objSQLTran;								//Reference to SQLTransaction Class
        private DateTime dtNull;										//To store Null date values
        private int intID;												//RecurringBill ID
        private int intTranID = 0;                                      // Sales Invoice ID.
        private int intClientID;										//Client ID
        private int intTemplateID = 0;                                  // Invoice Template ID.
        private int intJobID;											//Job ID
        private int intCostCentreID;									//CostCentre ID
        private string strErrMsg;										//To store any Error Messages
        private string strErrType;										//To Store whether error was system or user
        private string strDocNO;										//To Store Document No
        private string strRefNO;										//To Store Re. No
        private DateTime dtTranDate;									//To store date that the recurring bill was created
        private string strTranType;										//To store Type	(Sales Invoice)
        private string strTranSubType;									//To store Sub Type (Analysis, VAT, Control)
        private int intNominalID;										//To store Nominal ID
        private int intAnalysisID;										//To store Analysis ID
        private Double dblAmount;										//To store Amount
        private string strReconciled;									//To Store recon status
        private DateTime dtReconcileDate;								//To store date reconciled
        private string strNarration;									//To store narration
        private string strSplitNarration;                               //To store split narration
        private string strHeaderNarration;								//To store narration to print on bank statement header
        private string strProcessFlag;									//To store process flag
        private DateTime dtFirstEntry;									//To store date of first entry
        private int intNoOfEntries;										//To store number of entries to be made
        private string strFrequency;									//To store frequency of entries
        private string strPutOnHold;									//To store whether Recurring bill is on hold
        private DateTime dtLastEntry;									//To store date of last entry
        private int intEntriesPosted;									//To store number of recurring journals for this sales invoice that have been posted
        private string strNominalDesc;									//To store Nominal Description
        private string strAnalysisDesc;									//To store Analysis Description
        private int intVATID;											//To store VAT ID
        private string strVATCode;										//To store VAT Code
        private Double dblVATRate;										//To store VAT Rate
        private Double dblVATAmount;									//To store VAT Amount
        private Double dblNetAmount;									//To store Net Amount
        private Double dblGrossAmount;									//To store Gross Amount
        private bool boolIsSplitted = false;							//is invoice splitted?
        private string strProformaBill;									//To store proforma bill flag, used on galform2 to create billing control file.
        private string strIgnoreWIP;									//To store flag whether to ignore WIP Items, used on galform2 to create billing control file.
        private string strAutoAllocate;                                 //Is the balance cheque tolerance automatded?
        private string strAmountBasis;                                  //Net, Gross or VAT allocate
        private string strFixedBill;                                    //Is the sales invoice a fixed amount bill
        private string strInvType = "";                                 //Sales invoice type
        private string strInvSubType = "";                              //Sales invoice sub type
        private string strBillType = "";                                //Sales invoice bill type
        private bool boolInTran = false;                                //Are we in the middle of a transaction?
        private DateTime dtCreatedOn;									//To Store what date record was created
        private int intLastChangedBy;									//To Store who changed record last
        private DateTime dtLastChangedOn;								//To Store what date record was last changed
        private int intSalesControlID;									//To store Sales ledger control
        private int intVATControlID;									//To store VAT control
        private int intBillRaisedCont;									//To store the bill raised ID
        private int intWIPBilledControl;								//To store the WIP billed Control
        private int intProfitLossCont;									//To store the Profit / Loss Control
        private int intAccruedCont;										//To store Accrued Control
        private double dblCurrencyFactor = 0;                           //To store Currency factor
        private string strDraftBilling = "";                            //To store DraftBilling global setting.
        private string strAutoNumDraftBills = "";                       //To store AutoNumDraftBills global setting.
        private int intUserID;											//ID of user connected to DB passed in at construction
        #region Initialize fields to database null values
        /// <summary>
        /// This resets most fields to zero, empty strings or dtNull. It does not reset ID, TranID,
        /// TemplateID, CostCentreID, the control account IDs other than AccruedCont, or the
        /// draft-billing and invoice-type strings.
        /// </summary>
        private void InitDatabaseFields()
        {
            int intDefault = 0;
            DateTime dtnull = dtNull;
            string strDefault = "";
            double dblDefault = 0;

            intClientID = intDefault;
            intJobID = intDefault;
            strDocNO = strDefault;
            strRefNO = strDefault;
            dtTranDate = dtnull;
            strTranType = strDefault;
            strTranSubType = strDefault;
            intNominalID = intDefault;
            intAnalysisID = intDefault;
            intAccruedCont = intDefault;
            dblAmount = dblDefault;
            strReconciled = strDefault;
            dtReconcileDate = dtnull;
            strNarration = strDefault;
            strSplitNarration = strDefault;
            strHeaderNarration = strDefault;
            strProcessFlag = strDefault;
            dtFirstEntry = dtnull;
            intNoOfEntries = intDefault;
            strFrequency = strDefault;
            strPutOnHold = strDefault;
            dtLastEntry = dtnull;
            intEntriesPosted = intDefault;
            strNominalDesc = strDefault;
            strAnalysisDesc = strDefault;
            intSalesControlID = intDefault;
            intVATControlID = intDefault;
            intVATID = intDefault;
            strVATCode = strDefault;
            dblVATRate = dblDefault;
            dblVATAmount = dblDefault;
            dblNetAmount = dblDefault;
            dblGrossAmount = dblDefault;
            strProformaBill = strDefault;
            strIgnoreWIP = strDefault;
            strAutoAllocate = strDefault;
            strAmountBasis = strDefault;
            // UserID is reset to 0 here, so it has to be set again after construction before
            // UpdateBill writes LastChangedBy.
            intUserID = intDefault;
            dtCreatedOn = dtnull;
            intLastChangedBy = intDefault;
            dtLastChangedOn = dtnull;
            strErrMsg = strDefault;
            strErrType = strDefault;
            dblCurrencyFactor = dblDefault;
            boolIsSplitted = false;
        }
        #endregion

        #endregion

        #endregion

        #region Properties

		#region SQL Properties

		/// <summary>
		/// Set a reference to an OPEN sql connection.
		/// </summary>
		public SqlConnection Connection
		{
			set	{sqlConn = value;} 
            get { return sqlConn; }
		}

		/// <summary>
		/// Set a SQlTransaction class OPEN connection to enable Users to COMMIT or ROLLBACK the insert, delete or update.
		/// </summary>
		public SqlTransaction SQLTran
		{
			set{objSQLTran = value;}
            get { return objSQLTran; }
        }

        /// <summary>
        /// String containing last error message.
        /// </summary>
		public string ErrorMsg
		{
			set { strErrMsg = value; }
			get { return strErrMsg; }
		}

		#endregion

		#region Recurring Bill Properties

        /// <summary>
        /// The Unique Identity of the Recurring Journal
        /// </summary>
		public int ID
		{
			set	{intID = value;} 
            get { return intID; }
        }

        public int TranID
        {
            set { intTranID = value; }
            get { return intTranID; }
        }

        /// <summary>
        /// The ID of the client 
        /// </summary>
		public int ClientID
		{
			set	{intClientID = value;} 
			get { return intClientID; }
		}

		/// <summary>
		/// The ID of the job. 
		/// </summary>
		public int JobID
		{
			set	{intJobID = value;} 
			get { return intJobID; }
		}

        /// <summary>
        /// The ID of the costcentre. 
        /// </summary>
        public int CostCentreID
        {
            set { intCostCentreID = value; }
            get { return intCostCentreID; }
        }

        /// <summary>
        /// Is draft billing on for this sales invoice.
        /// </summary>
        public String DraftBilling
        {
            set { strDraftBilling = value; }
        }

        /// <summary>
        /// Automatically make draft bills permanent ?
        /// </summary>
        public String AutoNumDraftBills
        {
            set { strAutoNumDraftBills = value; }
        }

        /// <summary>
        /// The ID of the invoice template used.
        /// </summary>
        public int TemplateID
        {
            set { intTemplateID = value; }
            get { return intTemplateID; }
        }

		/// <summary>
		/// The Document No of the Original Transaction.
		/// </summary>
		public string DocNO
		{
			set	{strDocNO = value;} 
			get { return strDocNO; }
		}

		/// <summary>
        /// The Job or Client Ref field
		/// </summary>
		public string RefNO
		{
			set	{strRefNO = value;} 
			get { return strRefNO; }
		}

		/// <summary>
        /// The date bill was first created.
		/// </summary>
		public DateTime TranDate
		{
			set	{dtTranDate = value;} 
			get { return dtTranDate; }
		}

		/// <summary>
        /// The invoice type. Will be "Sales Invoice"
		/// </summary>
		public string TranType
		{
			set	{strTranType = value;} 
			get { return strTranType; }
		}

		/// <summary>
        /// The sub-type of bill. Either Analysis, VAT or Control
		/// </summary>
		public string TranSubType
		{
			set	{strTranSubType = value;} 
			get { return strTranSubType; }
		}

		/// <summary>
        /// The nominal code. This is only returned for Master Recurring Bills. Recurring Bills with 
        /// sub types have all nominal codes returned.
		/// </summary>
		public int NominalID
		{
			set	{intNominalID = value;} 
			get { return intNominalID; }
		}

		/// <summary>
        /// The nominal analysis code.  This is only returned for Master Recurring Bills. Recurring Bills with 
        /// sub types have all nominal analysis codes returned.

		/// </summary>
		public int AnalysisID
		{
			set	{intAnalysisID = value;} 
			get { return intAnalysisID; }
		}

		/// <summary>
        /// The amount to bill monthly.
		/// </summary>
		public Double Amount
		{
			set	{dblAmount = value;} 
			get { return dblAmount; }
		}

		/// <summary>
        /// Has this been reconciled?
		/// </summary>
		public string Reconciled
		{
			set	{strReconciled = value;} 
			get { return strReconciled; }
		}

		/// <summary>
        /// The date this item was reconcilled. Will be left blank if not.
		/// </summary>
		public DateTime ReconcileDate
		{
			set	{dtReconcileDate = value;} 
			get { return dtReconcileDate; }
		}

        /// <summary>
        /// Narration to be automatically placed on the generated invoice.
        /// </summary>
        public String Narration
        {
            set { strNarration = value; }
            get { return strNarration; }
        }

        public string HeaderNarration
        {
            set { strHeaderNarration = value; }
            get { return strHeaderNarration; }
        }

        public string SplitNarration
        {
            set { strSplitNarration = value; }
            get { return strSplitNarration; }
        }
		/// <summary>
        /// Flag to indicate to the Galform process that this item has been processed previously.
        /// The process flag will be set to F to indicate that it has been processed. Users must set 
        /// back to T to force reprocess.
		/// </summary>
		public string ProcessFlag
		{
			set	{strProcessFlag = value;} 
			get { return strProcessFlag; }
		}

		/// <summary>
        /// The Date for the first entry. Ignored if period data is correct.
		/// </summary>
		public DateTime FirstEntry
		{
			set	{dtFirstEntry = value;} 
			get { return dtFirstEntry; }
		}

		/// <summary>
        /// The number of entries to be posted.
		/// </summary>
		public int NoOfEntries
		{
			set	{intNoOfEntries = value;} 
			get { return intNoOfEntries; }
		}

		/// <summary>
        /// The Frequency to be used. Valid Values are Monthly, Quarterly ( starts at the end of ), Annually.
		/// </summary>
		public string Frequency
		{
			set	{strFrequency = value;} 
			get { return strFrequency; }
		}

		/// <summary>
        /// Is this bill temporarily on hold? If the Process flag is T to indicate that this item is to be processed,
        /// this flag can be set to F to tempoarily stop this being processed. If the process flag is F, to indicate that
        /// this item has been processed, then this flag has no effect.
		/// </summary>
		public string PutOnHold
		{
			set	{strPutOnHold = value;} 
			get { return strPutOnHold; }
		}

		/// <summary>
        /// The date that the last entry should be posted on. This programme will attempt to post one entry to all bills
        /// on the first day of every month. The programme will stop posting once the date this field is set to has been reached.
        /// If there is a period available for the last entry date, that will be used. if not, the earliest available period after
        /// the Last Entry date will be used.
		/// </summary>
		public DateTime LastEntry
		{
			set	{dtLastEntry = value;} 
			get { return dtLastEntry; }
		}

		/// <summary>
        /// The number entries that have been posted so far. Once this number equals the No. of Entries, the item will
        /// stop processing.
		/// </summary>
		public int EntriesPosted
		{
			set	{intEntriesPosted = value;} 
			get { return intEntriesPosted; }
		}

		/// <summary>
        /// Nominal Description. No corresponding database field (used for evaluation display by Maintained file)
		/// </summary>
		public string NominalDesc
		{
			set	{strNominalDesc = value;} 
			get { return strNominalDesc; }
		}

		/// <summary>
        /// Analysis Description. No corresponding database field (used for evaluation display by Maintained file)
		/// </summary>
		public string AnalysisDesc
		{
			set	{strAnalysisDesc = value;} 
			get { return strAnalysisDesc; }
		}

        /// <summary>
        /// The VAT ID used. Only returned for a Recurring Bill with Sub Type of VAT.
        /// </summary>
        public int VATID
        {
            set { intVATID = value; }
            get { return intVATID; }
        }

        /// <summary>
        /// The VAT Code used. Only returned for a Recurring Bill with Sub Type of VAT.
        /// </summary>
        public String VATCode
        {
            set { strVATCode = value; }
            get { return strVATCode; }
        }

        /// <summary>
        /// The rate of VAT charged. Only returned for a Recurring Bill Sub Type of VAT.
        /// </summary>
        public Double VATRate
        {
            set { dblVATRate = value; }
            get { return dblVATRate; }
        }

        /// <summary>
        /// The amount of VAT charged. Only returned for a Recurring Bill Sub Type of VAT.
        /// </summary>
        public Double VATAmount
        {
            set { dblVATAmount = value; }
            get { return dblVATAmount; }
        }

        /// <summary>
        /// The Net amount of bill. Only returned for a Recurring Bill with Sub Type of Control.
        /// </summary>
        public Double NetAmount
        {
            set { dblNetAmount = value; }
            get { return dblNetAmount; }
        }

        /// <summary>
        /// The Gross amount of bill. Only returned for a Recurring Bill with Sub Type of Control.
        /// </summary>
        public Double GrossAmount
        {
            set { dblGrossAmount = value; }
            get { return dblGrossAmount; }
        }

        public bool IsSplitted
        {
            set { boolIsSplitted = value; }
            get { return boolIsSplitted; }
        }

        public string ProformaBill
        {
            set { strProformaBill = value; }
            get { return strProformaBill; }
        }

        public string IgnoreWIP
        {
            set { strIgnoreWIP = value; }
            get { return strIgnoreWIP; }
        }

        public string AutoAllocate
        {
            set { strAutoAllocate = value; }
            get { return strAutoAllocate; }
        }

        public String AmountBasis
        {
            set { strAmountBasis = value; }
            get { return strAmountBasis; }
        }

        public int SalesControlID
        {
            set { intSalesControlID = value; }
            get { return intSalesControlID; }
        }

        public int VATControlID
        {
            set { intVATControlID = value; }
            get { return intVATControlID; }
        }

        public int BillRaisedCont
        {
            set { intBillRaisedCont = value; }
            get { return intBillRaisedCont; }
        }

        public int WIPBilledControl
        {
            set { intWIPBilledControl = value; }
            get { return intWIPBilledControl; }
        }

        public int ProfitLossCont
        {
            set { intProfitLossCont = value; }
            get { return intProfitLossCont; }
        }

        public int AccruedCont
        {
            set { intAccruedCont = value; }
            get { return intAccruedCont; }
        }

        public int UserID
        {
            set { intUserID = value; }
            get { return intUserID; }
        }

        public DateTime CreatedOn
        {
            set { dtCreatedOn = value; }
            get { return dtCreatedOn; }
        }

        public int LastChangedBy
        {
            set { intLastChangedBy = value; }
            get { return intLastChangedBy; }
        }

        public DateTime LastChangedOn
        {
            set { dtLastChangedOn = value; }
            get { return dtLastChangedOn; }
        }

        public double CurrencyFactor
        {
            // Any value that is zero or negative is stored as 1, so the factor never becomes zero
            // through this setter. For example, setting -2.5 or 0 gives 1, and setting 1.25 keeps
            // 1.25. The field itself starts at 0, and InitDatabaseFields also resets it to 0, so a
            // zero factor can still be read back until this setter is called.
            set { if (value > 0) dblCurrencyFactor = value; else dblCurrencyFactor = 1; }
            get { return dblCurrencyFactor; }
        }
		#endregion

		#region Error Properties

		/// <summary>
        /// Type of the last error. Either System when a Sql Server/Database Error has occurred or User, when a validation error has occurred.
		/// </summary>
		public string ErrorType
		{
			set	{strErrType = value;} 
			get { return strErrType; }
		}

		#endregion

		#endregion

		/// <summary>
        /// Public Constructor Class to create instance of a RecurringJournal class.
		/// </summary>
		public RecurringBill()
		{
			// dtNull has to be set before InitDatabaseFields runs, because that method copies
			// dtNull into every date field.
			dtNull = new DateTime(1,1,1);
			intID = 0;							
			InitDatabaseFields();			// Initialize Database fields to blank		
		}

        #region Object Functions

        #region Transaction Methods
        /// <summary>
        /// Begin a new transaction
        /// </summary>
        public void BeginTransaction()
        {
            try
            {                                             //Open a new connection for the SQLTransaction Class
                // An already open connection is closed and reopened, so each transaction starts on
                // a fresh open connection. The order must stay close, then open, then
                // BeginTransaction.
                if (Connection.State == ConnectionState.Open)
                    Connection.Close();
                Connection.Open();
                SQLTran = Connection.BeginTransaction();           // Set the Transaction Class
                // boolInTran is set only when the transaction has started. If opening the
                // connection fails, only ErrorMsg records the failure and SQLTran keeps its
                // earlier value.
                boolInTran = true;
            }
            catch (Exception E)
            {
                ErrorMsg = E.ToString();	// Record Error
            }
        }

        /// <summary>
        /// Rollback any changes since the last commit
        /// </summary>
        public void RollbackTransaction()
        {
            try
            {
                // objSQlComm is disposed here but is never assigned anywhere in this class, so
                // this call depends on some other code setting it. If that dispose throws, the
                // connection stays open and boolInTran stays true, with the error recorded in
                // ErrorMsg.
                SQLTran.Rollback();		 // RollBackTransaction
                objSQlComm.Dispose();
                Connection.Close();        //Close Connection
                boolInTran = false;
            }
            catch (Exception E)
            {
                ErrorMsg = E.ToString();		//Record Error if any
            }
        }


        public void EndTransaction()
        {
            try
            {
                // Commit leaves the connection open, unlike RollbackTransaction, which closes it.
                SQLTran.Commit();                          //EndTransaction
                boolInTran = false;
            }
            catch (Exception E)
            {
                ErrorMsg = E.ToString();			//Record Er	
            }
        }
        #endregion

        #region Parameter handling functions
        private void AddDateParameter(SqlCommand objCmd, string strParameterName, DateTime dtValue)
        {
            objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.DateTime));

            // A year of 1 marks the unset date that the constructor puts in dtNull. Any such date
            // is sent as NULL; every later date is sent as it is.
            objCmd.Parameters[strParameterName].Value = (dtValue.Year > 1) ? dtValue : Convert.DBNull;
        }

        private void AddCharParameter(SqlCommand objCmd, string strParameterName, string strValue)
        {
            // Trim fails if strValue is null, so callers must pass a string. A string that is
            // empty or only spaces after trimming is stored as NULL.
            strValue = strValue.Trim();
            objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Char));

            objCmd.Parameters[strParameterName].Value = (strValue.Length > 0) ? strValue : Convert.DBNull;
        }

        private void AddIntParameter(SqlCommand objCmd, string strParameterName, int intValue)
        {
            objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Int));

            objCmd.Parameters[strParameterName].Value = intValue;
        }

        private void AddDblParameter(SqlCommand objCmd, string strParameterName, Double dblValue)
        {
            objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Float));

            objCmd.Parameters[strParameterName].Value = dblValue;
        }
        #endregion

        /// <summary>
        /// Returns a data table containing all Recurring Bills.
        /// </summary>
        /// <returns>Data Table</returns>
        public DataTable FetchGridData()
        {
            DataTable dtblRecurringBill = new DataTable();                 // Declare new data table

            // The column list includes CostCentreID, which the row loop reads. The DataTable is
            // filled only as far as the loop gets before any error. An error is recorded in
            // ErrorMsg and ErrorType, and whatever has been loaded is still returned.
            strSQL = "SELECT RJ.ID, RJ.DocNO, RJ.TranDate, RJ.TranType, RJ.TranSubType, RJ.NominalID, RJ.AnalysisID, RJ.Debit, RJ.Credit, RJ.Reconciled, RJ.ReconcileDate, " +
                "RJ.Narration, RJ.HeaderNarration, RJ.ProcessFlag, RJ.FirstEntry, RJ.NoOfEntries, RJ.Frequency, RJ.PutOnHold, RJ.LastEntry, RJ.EntriesPosted, RJ.CostCentreID, " +
                "N.Description as NominalDesc, A.Description as AnalysisDesc " +
                "FROM RecurringJournal RJ Left Join NominalAnalysis N on RJ.NominalID = N.ID Left Join NominalAnalysis A on RJ.AnalysisID = A.ID ";
            try
            {
                SqlCommand sqlComm = new SqlCommand(strSQL, Connection);      
               
                // The connection is opened only if it is closed. It is not closed again here, so
                // the caller owns closing it.
                if (Connection.State == ConnectionState.Closed)
                    Connection.Open();                                          // if not open already, Open connection
                sqlComm = new SqlCommand(strSQL, Connection);                 // Create new instance of sqlCommand Class
                objReader = sqlComm.ExecuteReader();                              // Execute reader on object

                dtblRecurringBill.Columns.Add("ID", Type.GetType("System.Int32"));
                dtblRecurringBill.Columns.Add("DocNO", Type.GetType("System.String"));
                dtblRecurringBill.Columns.Add("TranDate", Type.GetType("System.DateTime"));
                dtblRecurringBill.Columns.Add("TranType", Type.GetType("System.String"));
                dtblRecurringBill.Columns.Add("TranSubType", Type.GetType("System.String"));
                dtblRecurringBill.Columns.Add("Debit", Type.GetType("System.Decimal"));
                dtblRecurringBill.Columns.Add("Credit", Type.GetType("System.Decimal"));
                dtblRecurringBill.Columns.Add("Reconciled", Type.GetType("System.String"));
                dtblRecurringBill.Columns.Add("ReconcileDate", Type.GetType("System.DateTime"));
                dtblRecurringBill.Columns.Add("Narration", Type.GetType("System.String"));
                dtblRecurringBill.Columns.Add("HeaderNarration", Type.GetType("System.String"));
                dtblRecurringBill.Columns.Add("ProcessFlag", Type.GetType("System.String"));
                dtblRecurringBill.Columns.Add("FirstEntry", Type.GetType("System.DateTime"));
                dtblRecurringBill.Columns.Add("NoOfEntries", Type.GetType("System.Int32"));
                dtblRecurringBill.Columns.Add("Frequency", Type.GetType("System.String"));
                dtblRecurringBill.Columns.Add("PutOnHold", Type.GetType("System.String"));
                dtblRecurringBill.Columns.Add("LastEntry", Type.GetType("System.DateTime"));
                dtblRecurringBill.Columns.Add("EntriesPosted", Type.GetType("System.Int32"));
                dtblRecurringBill.Columns.Add("NominalDesc", Type.GetType("System.String"));
                dtblRecurringBill.Columns.Add("AnalysisDesc", Type.GetType("System.String"));
                dtblRecurringBill.Columns.Add("CostCentreID", Type.GetType("System.Int32"));


                while (objReader.Read())
                {
                    DateTime dtInvoice;
                    DateTime dtReconciledDate;
                    DateTime dtFirstEntry;
                    DateTime dtLastEntry;

                    // NULL dates come back as an empty string through ToString. They are mapped to
                    // dtNull (1 January 0001) so the DateTime columns never hold DBNull.
                    if (objReader["TranDate"].ToString().Length > 0)
                        dtInvoice = Convert.ToDateTime(objReader["TranDate"].ToString());
                    else
                        dtInvoice = dtNull;

                    if (objReader["ReconcileDate"].ToString().Length > 0)
                        dtReconciledDate = Convert.ToDateTime(objReader["ReconcileDate"].ToString());
                    else
                        dtReconciledDate = dtNull;

                    if (objReader["FirstEntry"].ToString().Length > 0)
                        dtFirstEntry = Convert.ToDateTime(objReader["FirstEntry"].ToString());
                    else
                        dtFirstEntry = dtNull;

                    if (objReader["LastEntry"].ToString().Length > 0)
                        dtLastEntry = Convert.ToDateTime(objReader["LastEntry"].ToString());
                    else
                        dtLastEntry = dtNull;

                    // The values must follow the order in which the columns were added above,
                    // because Rows.Add matches values by position. Convert.ToDecimal and
                    // Convert.ToInt32 throw on an empty string, so a NULL Debit, Credit,
                    // NoOfEntries, EntriesPosted or CostCentreID value ends the load early.
                    dtblRecurringBill.Rows.Add(new object[] {Convert.ToInt32(objReader["ID"].ToString()),
                                                            objReader["DocNO"].ToString(),
                                                            dtInvoice,
                                                            objReader["TranType"].ToString(),
                                                            objReader["TranSubType"].ToString(),
                                                            Convert.ToDecimal(objReader["Debit"].ToString()),
                                                            Convert.ToDecimal(objReader["Credit"].ToString()),
                                                            objReader["Reconciled"].ToString(),
                                                            dtReconciledDate,
                                                            objReader["Narration"].ToString(),
                                                            objReader["HeaderNarration"].ToString(),
                                                            objReader["ProcessFlag"].ToString(),
                                                            dtFirstEntry,
                                                            Convert.ToInt32(objReader["NoOfEntries"].ToString()),
                                                            objReader["Frequency"].ToString(),
                                                            objReader["PutOnHold"].ToString(),
                                                            dtLastEntry,
                                                            Convert.ToInt32(objReader["EntriesPosted"].ToString()),
                                                            objReader["NominalDesc"].ToString(),
                                                            objReader["AnalysisDesc"].ToString(),
                                                            Convert.ToInt32(objReader["CostCentreID"].ToString())});
                }
                objReader.Close();
                sqlComm.Dispose();
            }
            catch (Exception E)
            {
                if (objReader != null && !objReader.IsClosed)
                    objReader.Close();
                strErrMsg = E.ToString();
                strErrType = "System";
            }

            return dtblRecurringBill;		                   // return data table  
        }

        public bool DeleteRecurringBill()
        {
            SqlCommand objCmd = null;

            try
            {		                        //Create Delete SQL statement
                // Only the Analysis, VAT and Control lines of this sales invoice are deleted. The
                // 'Master Control' row is kept because its sub type is not in the list. If nothing
                // matches, the method still returns true.
                string strSQL = "DELETE FROM RECURRINGJOURNAL WHERE TRANID = @TRANID AND TRANTYPE='Sales Invoice' AND TRANSUBTYPE IN('Analysis', 'VAT', 'Control')";

                objCmd = new SqlCommand(strSQL, Connection);			//Create new command class using SQL string and connection object
                // The command must enlist in SQLTran. SqlClient rejects a command on a connection
                // that has a pending local transaction when the command has no transaction set.
                objCmd.Transaction = SQLTran;
                objCmd.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));

                objCmd.Parameters["@TRANID"].Value = TranID;
                objCmd.ExecuteNonQuery();			    //Execute delete query
                return true;
            }
            catch (SqlException sqlError)					//Catch errors
            {
                ErrorMsg = sqlError.ToString();		//Record error description
                objSQLTran.Rollback();					//RollbackTransaction;
                objCmd.Dispose();
                return false;
            }
        }

        public bool DeleteRecurringWIP()
        {
            SqlCommand objCmd = null;

            try
            {		
                // The delete matches on ID, the recurring journal ID, not on TranID. Because of
                // this, ID must be set before the call even when TranID is already known.
                string strSQL = "DELETE FROM RECURRINGWIP WHERE JOURNALID = @JOURNALID";

                objCmd = new SqlCommand(strSQL, Connection);			//Create new command class using SQL string and connection object
                objCmd.Transaction = SQLTran;
                objCmd.Parameters.Add(new SqlParameter("@JOURNALID", SqlDbType.Int));

                objCmd.Parameters["@JOURNALID"].Value = ID;
                objCmd.ExecuteNonQuery();			    //Execute delete query
                return true;
            }
            catch (SqlException sqlError)					//Catch errors
            {
                ErrorMsg = sqlError.ToString();		//Record error description
                objSQLTran.Rollback();					//RollbackTransaction;
                objCmd.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Update the master record.
        /// </summary>
        /// <returns></returns>
        public bool UpdateBill(bool boolSplit)
        {
            SqlCommand objCmd = null;

            try
            {
                string strSQL = "UPDATE RECURRINGJOURNAL SET TEMPLATEID=@TEMPLATEID,";		//Create UPDATE SQL statement                        
                strSQL = strSQL + "CLIENTID=@CLIENTID, JOBID=@JOBID, DOCNO=@DOCNO, REFNO=@REFNO, DEBIT=@DEBIT,";  
                strSQL = strSQL + "NETAMOUNT=@NETAMOUNT, VATAMOUNT=@VATAMOUNT,";
                strSQL = strSQL + "GROSSAMOUNT=@GROSSAMOUNT, VATID=@VATID, VATCODE=@VATCODE,"; 
                strSQL = strSQL + "VATRATE=@VATRATE, NARRATION=@NARRATION,HEADERNARRATION=@HEADERNARRATION,ANALYSISID=@ANALYSISID,";        
                strSQL = strSQL + "NOOFENTRIES=@NOOFENTRIES, FREQUENCY=@FREQUENCY, PUTONHOLD=@PUTONHOLD,";
                strSQL = strSQL + "AUTOALLOCATE=@AUTOALLOCATE, AMOUNTBASIS=@AMOUNTBASIS,";
                strSQL = strSQL + "PROFORMABILL=@PROFORMABILL, IGNOREWIP=@IGNOREWIP, FIRSTENTRY=@FIRSTENTRY,";
                strSQL = strSQL + "ENTRIESPOSTED=@ENTRIESPOSTED, LASTENTRY=@LASTENTRY, LASTCHANGEDBY=@LASTCHANGEDBY, LASTCHANGEDON=@LASTCHANGEDON ";
                //build update where SQL statement
                strSQL = strSQL + "WHERE TRANID=@TRANID AND ";
                strSQL = strSQL + "TRANTYPE='Sales Invoice' AND TRANSUBTYPE ='Master Control'";

				objCmd=new SqlCommand(strSQL,Connection);		//Create new command class containing SQL string and connection class 
                objCmd.Transaction = SQLTran;
			    objCmd.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
                objCmd.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
                objCmd.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
                objCmd.Parameters.Add(new SqlParameter("@DOCNO", SqlDbType.VarChar));
                objCmd.Parameters.Add(new SqlParameter("@REFNO", SqlDbType.VarChar));
                objCmd.Parameters.Add(new SqlParameter("@DEBIT", SqlDbType.Decimal));
                objCmd.Parameters.Add(new SqlParameter("@ANALYSISID", SqlDbType.Int));
                objCmd.Parameters.Add(new SqlParameter("@NARRATION", SqlDbType.VarChar));
                objCmd.Parameters.Add(new SqlParameter("@HEADERNARRATION", SqlDbType.VarChar));
                objCmd.Parameters.Add(new SqlParameter("@VATAMOUNT", SqlDbType.Decimal));
                objCmd.Parameters.Add(new SqlParameter("@VATID", SqlDbType.Int));
                objCmd.Parameters.Add(new SqlParameter("@VATCODE", SqlDbType.VarChar));
                objCmd.Parameters.Add(new SqlParameter("@VATRATE", SqlDbType.Decimal));
                objCmd.Parameters.Add(new SqlParameter("@NETAMOUNT", SqlDbType.Decimal));
                objCmd.Parameters.Add(new SqlParameter("@GROSSAMOUNT", SqlDbType.Decimal));
                objCmd.Parameters.Add(new SqlParameter("@NOOFENTRIES", SqlDbType.Int));
                objCmd.Parameters.Add(new SqlParameter("@FREQUENCY", SqlDbType.VarChar));
                objCmd.Parameters.Add(new SqlParameter("@PUTONHOLD", SqlDbType.VarChar));
                objCmd.Parameters.Add(new SqlParameter("@AUTOALLOCATE", SqlDbType.VarChar));
                objCmd.Parameters.Add(new SqlParameter("@AMOUNTBASIS", SqlDbType.VarChar));
                objCmd.Parameters.Add(new SqlParameter("@PROFORMABILL", SqlDbType.VarChar));
                objCmd.Parameters.Add(new SqlParameter("@IGNOREWIP", SqlDbType.VarChar));
                objCmd.Parameters.Add(new SqlParameter("@TEMPLATEID", SqlDbType.Int)); 
				objCmd.Parameters.Add(new SqlParameter("@LASTENTRY", SqlDbType.DateTime));
				objCmd.Parameters.Add(new SqlParameter("@ENTRIESPOSTED", SqlDbType.Int));
				objCmd.Parameters.Add(new SqlParameter("@FIRSTENTRY", SqlDbType.DateTime));
                objCmd.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", SqlDbType.Int));
                objCmd.Parameters.Add(new SqlParameter("@LASTCHANGEDON", SqlDbType.DateTime));

                objCmd.Parameters["@TRANID"].Value = TranID;
                objCmd.Parameters["@CLIENTID"].Value = ClientID;
                objCmd.Parameters["@JOBID"].Value = JobID;
                // On a split bill the master row carries no single analysis code, so AnalysisID is
                // written as 0 instead of the current value.
                if (!boolSplit)
                    objCmd.Parameters["@ANALYSISID"].Value = intAnalysisID;
                else
                    objCmd.Parameters["@ANALYSISID"].Value = 0;
                // Debit is always written as NetAmount plus VATAmount; the Amount property is
                // ignored here. For example, NetAmount 100 and VATAmount 20 give a debit of 120.
                // GrossAmount is computed the same way on the gross line below, so the two columns
                // always match after an update.
                objCmd.Parameters["@DEBIT"].Value = NetAmount + VATAmount;
                objCmd.Parameters["@VATAMOUNT"].Value = VATAmount;
                objCmd.Parameters["@NARRATION"].Value = Narration;  
                objCmd.Parameters["@HEADERNARRATION"].Value = HeaderNarration;  
                // On a split bill the master row also carries no single VAT code, so VATID and
                // VATRate are set to 0 and VATCode to an empty string. A non-split bill keeps the
                // values held in the object.
                if (!boolSplit)
                {
                objCmd.Parameters["@VATID"].Value = VATID;
                objCmd.Parameters["@VATCODE"].Value = VATCode;      
                objCmd.Parameters["@VATRATE"].Value = VATRate;
                }
                else
                {
                    objCmd.Parameters["@VATID"].Value = 0;
                    objCmd.Parameters["@VATCODE"].Value = "";
                    objCmd.Parameters["@VATRATE"].Value = 0;
                }
                objCmd.Parameters["@DOCNO"].Value = DocNO;      
                objCmd.Parameters["@REFNO"].Value = RefNO;
                objCmd.Parameters["@NETAMOUNT"].Value = NetAmount;
                // GrossAmount is recomputed from net and VAT rather than taken from the
                // GrossAmount property, so any value set on that property is not saved.
                objCmd.Parameters["@GROSSAMOUNT"].Value = NetAmount + VATAmount;  
                objCmd.Parameters["@NOOFENTRIES"].Value = NoOfEntries;
                objCmd.Parameters["@FREQUENCY"].Value = Frequency; 
                objCmd.Parameters["@PUTONHOLD"].Value = PutOnHold;  
                objCmd.Parameters["@AUTOALLOCATE"].Value = AutoAllocate;
                objCmd.Parameters["@AMOUNTBASIS"].Value = strAmountBasis;
                objCmd.Parameters["@PROFORMABILL"].Value = ProformaBill;
                objCmd.Parameters["@IGNOREWIP"].Value = IgnoreWIP;     
                objCmd.Parameters["@TEMPLATEID"].Value = TemplateID;
                // FirstEntry uses the same null-date check as LastEntry.
                // An unset FirstEntry is sent as a database NULL.
                objCmd.Parameters["@FIRSTENTRY"].Value = (dtFirstEntry == dtNull) ? System.DBNull.Value : dtFirstEntry;
				// Convert.ToDateTime(null) returns DateTime.MinValue, which equals dtNull (1
				// January 0001). An unset LastEntry is therefore written as a database NULL rather
				// than as a date the server would reject.
				if (LastEntry == Convert.ToDateTime(null))			
				{
					objCmd.Parameters["@LASTENTRY"].Value = System.DBNull.Value;		//Set last entry to null value
				}
				else
				{
					objCmd.Parameters["@LASTENTRY"].Value = LastEntry;		
				}
				objCmd.Parameters["@ENTRIESPOSTED"].Value = EntriesPosted;
                objCmd.Parameters["@LASTCHANGEDBY"].Value = UserID;
                // The change time is taken from the client clock, not from the server.
                objCmd.Parameters["@LASTCHANGEDON"].Value = System.DateTime.Now;
			    objCmd.ExecuteNonQuery();			//Execute Update query			
                return true;
            }
            catch (SqlException sqlError)					//Catch errors
            {
                ErrorMsg=sqlError.ToString();   //Record error description
                objSQLTran.Rollback();					//RollbackTransaction;
                objCmd.Dispose();
                return false;
            }
        }
            #endregion
    }
}
