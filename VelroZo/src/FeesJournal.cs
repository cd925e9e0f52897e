/*
 * Holds the values of one fees journal posting and writes them to the JOURNAL table over a
 * connection and transaction supplied by the caller. Set Connection, call BeginTransaction, run
 * DeleteBill and/or UpdateBill, then call EndTransaction to commit. Both database methods share
 * Connection and SQLTran. If a SqlException occurs, a method stores its text in ErrorMsg, rolls
 * back the shared transaction and returns false. FromPosting picks the transaction type that rows
 * are matched on, and FeesMode picks whether the gross goes to the debit or the credit column.
 */
namespace VelroZo
{
    using System;
    using System.Data;
    using System.Data.SqlClient;

    public partial class FeesJournal
    {
        /// <summary>
        /// These identifiers and the previous allocation and discount amounts start at zero when
        /// the object is created, before InitializeData runs. InitializeData then resets some of
        /// them again.
        /// </summary>
        private int intID = 0;
        private int intTranID;
        private int intClientID = 0;
        private int intJobID = 0;
        private int intNominalID = 0;
        private int intAnalysisID = 0;
        private double dblPrevAllocAmount = 0;
        private double dblPrevDiscAmount = 0;
        private double dblCurrencyFactor = 0;

        /// <summary>
        /// InterestCalc starts as an empty string here, but the constructor's call to
        /// InitializeData changes it to "No" straight away.
        /// </summary>
        private string strInterestCalc = "";
        private string strInvType = "";
        private string strInvSubType = "";
        private string strBillType = "";

        /// <summary>
        /// Fields without initializers keep their type defaults unless InitializeData sets them.
        /// For example, strMode, strNarration and strTranSubType stay null until a caller assigns
        /// them.
        /// </summary>
        private string strMode;
        private string strDocNo;
        private string strRefNo;
        private DateTime dtTranDate;
        private int intPeriodNo;
        private string strPeriodDesc;
        private string strTranType;
        private string strTranSubType;
       
        /// <summary>
        /// Debit and Credit are stored here but UpdateBill does not read them. It builds the row's
        /// debit and credit from NetAmount plus VATAmount, with FeesMode choosing the side.
        /// </summary>
        private double dblDebit;
        private double dblCredit;
        private double dblNetAmount;
        private double dblVATAmount;
        private double dblGrossAmount;
        /// <summary>
        /// UpdateBill writes this field to ALLOCAMOUNT exactly as it is, with no change.
        /// </summary>
        private double dblAllocAmount;
        private double dblBalance;

        private int intVATID;
        private int intVATRefID;
        private int intCostCentreID;
        private string strVATCode;
        private double dblVATRate;
        private double dblDiscAmount;
        private string strReconciled;
        private DateTime dtReconcileDate;
        private string strNarration;
        private string strSplitNarration;
        private string strProcessFlag;
        private int intCreatedBy;
        private DateTime dtCreatedOn;
        private int intLastChangedBy;
        private DateTime dtLastChangedOn;
        private bool boolHideVAT;
        private string strPurpose;
        private string strAddEditMode;
        /// <summary>
        /// UpdateBill compares this with "Debit" exactly, so case matters. Any other value,
        /// including the empty string set by InitializeData, puts the gross on the credit side.
        /// </summary>
        private string strFeesMode;

        private bool boolIsSplitted;
        /// <summary>
        /// UpdateBill writes SalesControlID, not intNominalID, into the NOMINALID column of the
        /// master control row.
        /// </summary>
        private int intSalesControlID;
        private int intVATControlID;
        private string strErrMsg;
        /// <summary>
        /// One connection and one transaction are shared by every command in DeleteBill and
        /// UpdateBill. A command run on a connection that has a pending transaction must be
        /// enlisted in that transaction.
        /// </summary>
        private SqlConnection sqlConn;
        private SqlTransaction objSQLTran;
        private SqlConnection sqlDelConn;
        private int intUserID;
        private bool boolCostCentreSplit; // TO INDICATE IF COST CENTRE SPLIT OR NOT

        private DataTable dtblAllocationDataTable;
        private DataTable dtblSplitDataTable;
        private DataTable dtblJobDataTable;
        private DataTable dtblCostCentreJobDataTable;
        private DataTable dtblCostCentreAllocationDataTable;
        private DataTable dtblHeaderTable;
        public DataTable tblCostCentreControl;
        private DataTable JournalAllocDataTable;

        private string strYearFlag;

        /// <summary>
        /// UpdateBill stores this as-is in CONVERSIONRATE. It does not use it to derive the
        /// converted amounts below.
        /// </summary>
        private double dblConversionRate;

        private int intSuspenCentreID;
        private string strUseCostCentre;

        /// <summary>
        /// These hold the converted-currency amounts. UpdateBill works out the converted debit,
        /// credit and gross from ConvNetAmount plus ConvVATAmount, and uses ConvGrossAmount1 only
        /// when it is not zero.
        /// </summary>
        private double dblConvDebit;
        private double dblConvCredit;
        private double dblConvNetAmount;
        private double dblConvVATAmount;
        private double dblConvGrossAmount;
        private double dblConvGrossAmount1;
        /// <summary>
        /// Only the exact text "Currency Adjustment" switches DeleteBill and UpdateBill to currency
        /// adjustment rows. Null, empty or any other value means fees journal rows.
        /// </summary>
        private string strFromPosting;
        private string strEnhancedLinkedClientFunction;

        /// <summary>
        /// Runs InitializeData so a new object starts with zeroed amounts, empty strings and
        /// InterestCalc set to "No".
        /// </summary>
        public FeesJournal()
        {
            this.InitializeData();
        }
        public int ID
        {
            get
            {
                return this.intID;
            }
            set
            {
                this.intID = value;
            }
        }
        /// <summary>
        /// TranID is the key that both DeleteBill and UpdateBill use to find their JOURNAL rows. It
        /// must be set before either is called, otherwise the zero from InitializeData is used.
        /// </summary>
        public int TranID
        {
            get
            {
                return this.intTranID;
            }
            set
            {
                this.intTranID = value;
            }
        }
        public string Mode
        {
            get
            {
                return this.strMode;
            }
            set
            {
                this.strMode = value;
            }
        }
        public string DocNo
        {
            get
            {
                return this.strDocNo;
            }
            set
            {
                this.strDocNo = value;
            }
        }
        /// <summary>
        /// Set this to "Currency Adjustment" before calling DeleteBill or UpdateBill to work on
        /// currency adjustment rows rather than fees journal rows.
        /// </summary>
        public string FromPosting
        {
            get
            {
                return this.strFromPosting;
            }
            set
            {
                this.strFromPosting = value;
            }
        }
        public int SuspenCostCentreID
        {
            get
            {
                return this.intSuspenCentreID;
            }
            set
            {
                this.intSuspenCentreID = value;
            }
        }
        public string UseCostCentre
        {
            get
            {
                return this.strUseCostCentre;
            }
            set
            {
                this.strUseCostCentre = value;
            }
        }
        public double ConversionRate
        {
            get
            {
                return this.dblConversionRate;
            }
            set
            {
                this.dblConversionRate = value;
            }
        }
        public string RefNo
        {
            get
            {
                return this.strRefNo;
            }
            set
            {
                this.strRefNo = value;
            }
        }
        public DateTime TranDate
        {
            get
            {
                return this.dtTranDate;
            }
            set
            {
                this.dtTranDate = value;
            }
        }
        public int PeriodNo
        {
            get
            {
                return this.intPeriodNo;
            }
            set
            {
                this.intPeriodNo = value;
            }
        }
        public string PeriodDesc
        {
            get
            {
                return this.strPeriodDesc;
            }
            set
            {
                this.strPeriodDesc = value;
            }
        }
        public string TranType
        {
            get
            {
                return this.strTranType;
            }
            set
            {
                this.strTranType = value;
            }
        }
        public string TranSubType
        {
            get
            {
                return this.strTranSubType;
            }
            set
            {
                this.strTranSubType = value;
            }
        }

        public int ClientID
        {
            get
            {
                return this.intClientID;
            }
            set
            {
                this.intClientID = value;
            }
        }
        public int JobID
        {
            get
            {
                return this.intJobID;
            }
            set
            {
                this.intJobID = value;
            }
        }
        public int NominalID
        {
            get
            {
                return this.intNominalID;
            }
            set
            {
                this.intNominalID = value;
            }
        }
        /// <summary>
        /// UpdateBill writes this to ANALYSISID only when bolSplit is false. For split postings the
        /// master control row gets 0 instead.
        /// </summary>
        public int AnalysisID
        {
            get
            {
                return this.intAnalysisID;
            }
            set
            {
                this.intAnalysisID = value;
            }
        }
        /// <summary>
        /// UpdateBill does not read Debit; the value it writes is recomputed there from the net and
        /// VAT amounts.
        /// </summary>
        public double Debit
        {
            get
            {
                return this.dblDebit;
            }
            set
            {
                this.dblDebit = value;
            }
        }
        public double Credit
        {
            get
            {
                return this.dblCredit;
            }
            set
            {
                this.dblCredit = value;
            }
        }
        /// <summary>
        /// NetAmount and VATAmount are the inputs from which UpdateBill builds the debit or credit,
        /// GROSSAMOUNT and the balance parameter. GrossAmount itself is not read there.
        /// </summary>
        public double NetAmount
        {
            get
            {
                return this.dblNetAmount;
            }
            set
            {
                this.dblNetAmount = value;
            }
        }
        public double VATAmount
        {
            get
            {
                return this.dblVATAmount;
            }
            set
            {
                this.dblVATAmount = value;
            }
        }
        public double GrossAmount
        {
            get
            {
                return this.dblGrossAmount;
            }
            set
            {
                this.dblGrossAmount = value;
            }
        }
        /// <summary>
        /// UpdateBill reads the backing field directly, so any value set here is written unchanged
        /// to ALLOCAMOUNT.
        /// </summary>
        public double AllocAmount
        {
            get
            {
                return this.dblAllocAmount;
            }
            set
            {
                this.dblAllocAmount = value;
            }
        }
        public double Balance
        {
            get
            {
                return this.dblBalance;
            }
            set
            {
                this.dblBalance = value;
            }
        }
        public bool CostCentreSplit
        {
            get
            {
                return this.boolCostCentreSplit;
            }
            set
            {
                this.boolCostCentreSplit = value;
            }
        }
        /// <summary>
        /// VATID, VATCode and VATRate reach the master control row only when UpdateBill is called
        /// with bolSplit false. Otherwise 0, an empty string and 0 are written.
        /// </summary>
        public int VATID
        {
            get
            {
                return this.intVATID;
            }
            set
            {
                this.intVATID = value;
            }
        }
        public int VATRefID
        {
            get
            {
                return this.intVATRefID;
            }
            set
            {
                this.intVATRefID = value;
            }
        }
        public int CostCentreID
        {
            get
            {
                return this.intCostCentreID;
            }
            set
            {
                this.intCostCentreID = value;
            }
        }
        public string VATCode
        {
            get
            {
                return this.strVATCode;
            }
            set
            {
                this.strVATCode = value;
            }
        }
        public double VATRate
        {
            get
            {
                return this.dblVATRate;
            }
            set
            {
                this.dblVATRate = value;
            }
        }
        public double DiscAmount
        {
            get
            {
                return this.dblDiscAmount;
            }
            set
            {
                this.dblDiscAmount = value;
            }
        }
        public string Reconciled
        {
            get
            {
                return this.strReconciled;
            }
            set
            {
                this.strReconciled = value;
            }
        }
        public DateTime ReconcileDate
        {
            get
            {
                return this.dtReconcileDate;
            }
            set
            {
                this.dtReconcileDate = value;
            }
        }
        public string Narration
        {
            get
            {
                return this.strNarration;
            }
            set
            {
                this.strNarration = value;
            }
        }
        public string SplitNarration
        {
            get
            {
                return this.strSplitNarration;
            }
            set
            {
                this.strSplitNarration = value;
            }
        }

        /// <summary>
        /// Read by UpdateBill to choose the side: "Debit" fills the DEBIT and CONVDEBIT columns,
        /// and any other value fills CREDIT and CONVCREDIT.
        /// </summary>
        public string FeesMode
        {
            get
            {
                return this.strFeesMode;
            }
            set
            {
                this.strFeesMode = value;
            }
        }
        public string AddEditMode
        {
            get
            {
                return this.strAddEditMode;
            }
            set
            {
                this.strAddEditMode = value;
            }
        }
        public bool IsSplitted
        {
            get
            {
                return this.boolIsSplitted;
            }
            set
            {
                this.boolIsSplitted = value;
            }
        }
        public string ProcessFlag
        {
            get
            {
                return this.strProcessFlag;
            }
            set
            {
                this.strProcessFlag = value;
            }
        }
        public int CreatedBy
        {
            get
            {
                return this.intCreatedBy;
            }
            set
            {
                this.intCreatedBy = value;
            }
        }
        public DateTime CreatedOn
        {
            get
            {
                return this.dtCreatedOn;
            }
            set
            {
                this.dtCreatedOn = value;
            }
        }
        public int LastChangedBy
        {
            get
            {
                return this.intLastChangedBy;
            }
            set
            {
                this.intLastChangedBy = value;
            }
        }
        public DateTime LastChangedOn
        {
            get
            {
                return this.dtLastChangedOn;
            }
            set
            {
                this.dtLastChangedOn = value;
            }
        }
        public string Purpose
        {
            get
            {
                return this.strPurpose;
            }
            set
            {
                this.strPurpose = value;
            }
        }
        public bool HideVAT
        {
            get
            {
                return this.boolHideVAT;
            }
            set
            {
                this.boolHideVAT = value;
            }
        }
        /// <summary>
        /// Becomes the NOMINALID of the master control row in UpdateBill.
        /// </summary>
        public int SalesControlID
        {
            get
            {
                return this.intSalesControlID;
            }
            set
            {
                this.intSalesControlID = value;
            }
        }
        public int VATControlID
        {
            get
            {
                return this.intVATControlID;
            }
            set
            {
                this.intVATControlID = value;
            }
        }
        /// <summary>
        /// Filled with the full text of the SqlException when DeleteBill or UpdateBill returns
        /// false. It is not cleared when a call succeeds.
        /// </summary>
        public string ErrorMsg
        {
            get
            {
                return this.strErrMsg;
            }
            set
            {
                this.strErrMsg = value;
            }
        }
        /// <summary>
        /// This must be set to a usable SqlConnection before BeginTransaction, which opens it.
        /// Every command in this class runs on it.
        /// </summary>
        public SqlConnection Connection
        {
            get
            {
                return this.sqlConn;
            }
            set
            {
                this.sqlConn = value;
            }
        }

        /// <summary>
        /// Set by BeginTransaction and assigned to each command. After a failed DeleteBill or
        /// UpdateBill it has already been rolled back.
        /// </summary>
        public SqlTransaction SQLTran
        {
            get
            {
                return this.objSQLTran;
            }
            set
            {
                this.objSQLTran = value;
            }
        }
        public SqlConnection DelConnection
        {
            get
            {
                return this.sqlDelConn;
            }
            set
            {
                this.sqlDelConn = value;
            }
        }
        public int UserID
        {
            get
            {
                return this.intUserID;
            }
            set
            {
                this.intUserID = value;
            }
        }
        public DataTable AllocationDataTable
        {
            get
            {
                return this.dtblAllocationDataTable;
            }
            set
            {
                this.dtblAllocationDataTable = value;
            }
        }
        public double PrevAllocAmount
        {
            get
            {
                return this.dblPrevAllocAmount;
            }
            set
            {
                this.dblPrevAllocAmount = value;
            }
        }
        public double PrevDiscAmount
        {
            get
            {
                return this.dblPrevDiscAmount;
            }
            set
            {
                this.dblPrevDiscAmount = value;
            }
        }
        public DataTable SplitDataTable
        {
            get
            {
                return this.dtblSplitDataTable;
            }
            set
            {
                this.dtblSplitDataTable = value;
            }
        }
        public DataTable JobDataTable
        {
            get
            {
                return this.dtblJobDataTable;
            }
            set
            {
                this.dtblJobDataTable = value;
            }
        }
        public DataTable CostCentreJobDataTable
        {
            get
            {
                return this.dtblCostCentreJobDataTable;
            }
            set
            {
                this.dtblCostCentreJobDataTable = value;
            }
        }
        public DataTable CostCentreAllocationDataTable
        {
            get
            {
                return this.dtblCostCentreAllocationDataTable;
            }
            set
            {
                this.dtblCostCentreAllocationDataTable = value;
            }
        }
        public double CurrencyFactor
        {
            get
            {
                return this.dblCurrencyFactor;
            }
            set
            {
                this.dblCurrencyFactor = value;
            }
        }

        public DataTable HeaderTable
        {
            get
            {
                return this.dtblHeaderTable;
            }
            set
            {
                this.dtblHeaderTable = value;
            }
        }
        public string YearFlag
        {
            get
            {
                return this.strYearFlag;
            }
            set
            {
                this.strYearFlag = value;
            }
        }

        public double ConvDebit
        {
            get
            {
                return this.dblConvDebit;
            }
            set
            {
                this.dblConvDebit = value;
            }
        }
        public double ConvCredit
        {
            get
            {
                return this.dblConvCredit;
            }
            set
            {
                this.dblConvCredit = value;
            }
        }
        public double ConvNetAmount
        {
            get
            {
                return this.dblConvNetAmount;
            }
            set
            {
                this.dblConvNetAmount = value;
            }
        }
        public double ConvVATAmount
        {
            get
            {
                return this.dblConvVATAmount;
            }
            set
            {
                this.dblConvVATAmount = value;
            }
        }
        public double ConvGrossAmount
        {
            get
            {
                return this.dblConvGrossAmount;
            }
            set
            {
                this.dblConvGrossAmount = value;
            }
        }
        /// <summary>
        /// If this is left at zero, UpdateBill writes ConvNetAmount plus ConvVATAmount to
        /// CONVGROSSAMOUNT1. Any non-zero value is written as it is.
        /// </summary>
        public double ConvGrossAmount1
        {
            get
            {
                return this.dblConvGrossAmount1;
            }
            set
            {
                this.dblConvGrossAmount1 = value;
            }
        }
        public string EnhancedLinkedClientFunction
        {
            get
            {
                return strEnhancedLinkedClientFunction;
            }
            set
            {
                strEnhancedLinkedClientFunction = value;
            }   
        }
        public string InterestCalc
        {
            get
            {
                return strInterestCalc;
            }
            set
            {
                strInterestCalc = value;
            }
        }

        /// <summary>
        /// DraftBilling is not reset by InitializeData, so it stays null until set.
        /// </summary>
        public string DraftBilling { get; set; }


        /// <summary>
        /// Brings the main identifiers, text fields and amounts back to starting values so the
        /// object can be reused. Connection, transaction, Narration, FeesMode-related tables and
        /// FromPosting are not touched.
        /// </summary>
        public void InitializeData()
        {
            this.UserID = 0;
            this.ID = 0;
            this.TranID = 0;
            this.ClientID = 0;
            this.JobID = 0;
            this.PeriodNo = 0;
            this.PeriodDesc = "";
            this.RefNo = "";
            this.DocNo = "";
            this.TranType = "";
            this.Purpose = "";
            this.AnalysisID = 0;
            this.VATID = 0;
            this.VATCode = "";
            this.VATRate = 0;
            this.VATAmount = 0;
            this.NetAmount = 0;
            this.GrossAmount = 0;
            this.VATControlID = 0;
            // This sets the backing field directly. The effect is the same as setting HideVAT,
            // because that setter only stores the value.
            this.boolHideVAT = false;
            this.SalesControlID = 0;
            this.SplitNarration = "";
            this.VATControlID = 0;
            // An empty FeesMode means UpdateBill will post to the credit side unless a caller sets
            // "Debit".
            this.strFeesMode = "";
            this.strAddEditMode = "";
            this.CreatedBy = 0;
            this.strYearFlag = "";

            // The converted amounts start at zero. If ConvGrossAmount1 stays zero, UpdateBill
            // works it out from the converted net and VAT.
            this.ConvDebit = 0;
            this.ConvCredit = 0;
            this.ConvNetAmount = 0;
            this.ConvVATAmount = 0;
            this.ConvGrossAmount = 0; 
            this.ConvGrossAmount1 = 0;
            this.InterestCalc = "No";
        }

        /// <summary>
        /// Opens Connection and starts the transaction that DeleteBill and UpdateBill enlist in. If
        /// the connection is already open, it is closed and reopened first so the transaction
        /// always starts on a newly opened connection.
        /// </summary>
        public void BeginTransaction()
        {
            // Closing an open SqlConnection ends any transaction still pending on it. Work from an
            // earlier uncommitted transaction is therefore not carried into the new one.
            if (this.Connection.State == System.Data.ConnectionState.Open)
                this.Connection.Close();
            this.Connection.Open();
            SQLTran = this.Connection.BeginTransaction();
        }

        /// <summary>
        /// Commits the work done since BeginTransaction. Call it only after every DeleteBill or
        /// UpdateBill call has returned true, because a false return means the transaction was
        /// already rolled back.
        /// </summary>
        public void EndTransaction()
        {
            SQLTran.Commit();
        }

        /// <summary>
        /// Removes the Analysis, VAT and Control detail rows of one posting, matched by TranID and
        /// by the type chosen through FromPosting. The Master Control row is left for UpdateBill to
        /// rewrite. It returns true after the delete runs, even if no row matched.
        /// </summary>
        public bool DeleteBill()
        {
            SqlCommand objCommand = null;

            try
            {
                string strSQL = "";
                // The subtype list excludes 'Master Control', so the header row of the posting
                // survives. The transaction type must match what UpdateBill uses, or the two
                // methods would touch different postings.
                if (strFromPosting == "Currency Adjustment")
                    strSQL = "DELETE FROM JOURNAL WHERE TRANID = @TRANID AND TRANTYPE='Currency Adjustment' AND TRANSUBTYPE IN('Analysis', 'VAT', 'Control')";
                else
                    strSQL = "DELETE FROM JOURNAL WHERE TRANID = @TRANID AND TRANTYPE='Fees Journal' AND TRANSUBTYPE IN('Analysis', 'VAT', 'Control')";
                objCommand = new SqlCommand(strSQL, this.Connection);
                // The command has to be enlisted in SQLTran because the connection has a pending
                // transaction. BeginTransaction must therefore be called first.
                objCommand.Transaction = this.SQLTran;

                objCommand.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
                // TranID comes from the property. With the default of 0, only rows whose TRANID is
                // 0 would be matched.
                objCommand.Parameters["@TRANID"].Value = this.TranID;

                // Any number of rows may be deleted, including none, and the count is not checked.
                objCommand.ExecuteNonQuery();

                return true;
            }
            catch (SqlException objSQLExc)
            {
                this.ErrorMsg = objSQLExc.ToString();
                // Rolling back here undoes everything done so far in the shared transaction,
                // including work from earlier successful calls.
                this.SQLTran.Rollback();
                return false;
            }
        }

        /// <summary>
        /// Rewrites the Master Control row of one posting from the current property values. It
        /// recomputes the side, gross and converted totals rather than reading Debit, Credit or
        /// GrossAmount. When bolSplit is true, the analysis and VAT columns are cleared because the
        /// detail sits on other rows. Example: NetAmount 100, VATAmount 20, FeesMode "Debit" gives
        /// DEBIT 120, CREDIT 0 and GROSSAMOUNT 120; any other FeesMode gives DEBIT 0 and CREDIT
        /// 120.
        /// </summary>
        public bool UpdateBill(bool bolSplit)
        {
            string strSQL;
            SqlCommand objCommand = null;

            try
            {
                // TRANID, TRANTYPE and TRANSUBTYPE are not in the SET list. They only pick out the
                // row through the WHERE clause.
                strSQL = "UPDATE JOURNAL SET TRANDATE=@TRANDATE,PERIODNO=@PERIODNO,DEBIT=@DEBIT,CREDIT=@CREDIT,CLIENTID=@CLIENTID,";
                strSQL += "JOBID=@JOBID, DOCNO=@DOCNO, REFNO=@REFNO, NETAMOUNT=@NETAMOUNT, VATAMOUNT=@VATAMOUNT,";
                strSQL += "GROSSAMOUNT=@GROSSAMOUNT, ALLOCAMOUNT=@ALLOCAMOUNT, VATID=@VATID, VATCODE=@VATCODE,";
                strSQL += "VATRATE=@VATRATE, NARRATION=@NARRATION,ANALYSISID=@ANALYSISID,NOMINALID=@NOMINALID,PURPOSE=@PURPOSE,";
                strSQL += "LASTCHANGEDBY = @LASTCHANGEDBY, LASTCHANGEDON = @LASTCHANGEDON, CONVERSIONRATE = @CONVERSIONRATE, ";
                strSQL += "CONVDEBIT = @CONVDEBIT, CONVCREDIT = @CONVCREDIT, CONVNETAMOUNT=@CONVNETAMOUNT, CONVVATAMOUNT=@CONVVATAMOUNT, ";
                strSQL += "CONVGROSSAMOUNT = @CONVGROSSAMOUNT, CONVGROSSAMOUNT1 = @CONVGROSSAMOUNT1 ";  
                // Only the row with subtype 'Master Control' for this TranID and transaction type
                // is updated. If none exists, nothing changes and the method still returns true.
                strSQL += "WHERE TRANID = @TRANID AND ";
                if (strFromPosting == "Currency Adjustment")
                    strSQL += "TRANTYPE='Currency Adjustment' AND TRANSUBTYPE ='Master Control'";
                else
                    strSQL += "TRANTYPE='Fees Journal' AND TRANSUBTYPE ='Master Control'";

                objCommand = new SqlCommand(strSQL, Connection);
                objCommand.Transaction = this.SQLTran;

                // Each parameter is declared with an explicit SQL type before its value is set, so
                // the doubles held by this object are sent as Decimal.
                objCommand.Parameters.Add(new SqlParameter("@TRANDATE", SqlDbType.DateTime));
                objCommand.Parameters.Add(new SqlParameter("@PERIODNO", SqlDbType.Int));
                objCommand.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
                objCommand.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
                objCommand.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
                objCommand.Parameters.Add(new SqlParameter("@DocNO", SqlDbType.VarChar));
                objCommand.Parameters.Add(new SqlParameter("@REFNO", SqlDbType.VarChar));
                objCommand.Parameters.Add(new SqlParameter("@TRANTYPE", SqlDbType.VarChar));
                objCommand.Parameters.Add(new SqlParameter("@TRANSUBTYPE", SqlDbType.VarChar));
                objCommand.Parameters.Add(new SqlParameter("@DEBIT", SqlDbType.Decimal));
                objCommand.Parameters.Add(new SqlParameter("@CREDIT", SqlDbType.Decimal));
                objCommand.Parameters.Add(new SqlParameter("@NOMINALID", SqlDbType.Int));
                objCommand.Parameters.Add(new SqlParameter("@ANALYSISID", SqlDbType.Int));
                objCommand.Parameters.Add(new SqlParameter("@NARRATION", SqlDbType.VarChar));
                objCommand.Parameters.Add(new SqlParameter("@VATAMOUNT", SqlDbType.Decimal));
                objCommand.Parameters.Add(new SqlParameter("@VATID", SqlDbType.Int));
                objCommand.Parameters.Add(new SqlParameter("@VATCODE", SqlDbType.VarChar));
                objCommand.Parameters.Add(new SqlParameter("@VATRATE", SqlDbType.Decimal));
                objCommand.Parameters.Add(new SqlParameter("@ALLOCAMOUNT", SqlDbType.Decimal));
                objCommand.Parameters.Add(new SqlParameter("@NETAMOUNT", SqlDbType.Decimal));
                objCommand.Parameters.Add(new SqlParameter("@GROSSAMOUNT", SqlDbType.Decimal));
                objCommand.Parameters.Add(new SqlParameter("@BALANCE", SqlDbType.Decimal));
                objCommand.Parameters.Add(new SqlParameter("@PURPOSE", SqlDbType.VarChar));
                objCommand.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", SqlDbType.Int));
                objCommand.Parameters.Add(new SqlParameter("@LASTCHANGEDON", SqlDbType.DateTime));
                objCommand.Parameters.Add(new SqlParameter("@CONVERSIONRATE", SqlDbType.Decimal));
                objCommand.Parameters.Add(new SqlParameter("@CONVDEBIT", SqlDbType.Decimal));
                objCommand.Parameters.Add(new SqlParameter("@CONVCREDIT", SqlDbType.Decimal));
                objCommand.Parameters.Add(new SqlParameter("@CONVNETAMOUNT", SqlDbType.Decimal));
                objCommand.Parameters.Add(new SqlParameter("@CONVVATAMOUNT", SqlDbType.Decimal));
                objCommand.Parameters.Add(new SqlParameter("@CONVGROSSAMOUNT", SqlDbType.Decimal));
                objCommand.Parameters.Add(new SqlParameter("@CONVGROSSAMOUNT1", SqlDbType.Decimal));

                objCommand.Parameters["@TRANDATE"].Value = this.TranDate;
                objCommand.Parameters["@PERIODNO"].Value = this.PeriodNo;
                objCommand.Parameters["@TRANID"].Value = this.TranID;
                objCommand.Parameters["@CLIENTID"].Value = this.ClientID;
                objCommand.Parameters["@JOBID"].Value = this.JobID;
                // The transaction type follows the same FromPosting rule as the WHERE clause built
                // above.
                if (strFromPosting == "Currency Adjustment")
                    objCommand.Parameters["@TRANTYPE"].Value = "Currency Adjustment";
                else
                    objCommand.Parameters["@TRANTYPE"].Value = "Fees Journal";
                objCommand.Parameters["@TRANSUBTYPE"].Value = "Master Control";

                // The control account comes from SalesControlID, not from NominalID.
                objCommand.Parameters["@NOMINALID"].Value = this.SalesControlID;
                // For a split posting, ANALYSISID is 0 because the analysis lines hold their own
                // analysis codes.
                if (bolSplit == false)
                    objCommand.Parameters["@ANALYSISID"].Value = this.AnalysisID;
                else
                    objCommand.Parameters["@ANALYSISID"].Value = 0;
                
                // The gross is NetAmount plus VATAmount and goes to exactly one side; the other
                // side is set to 0. For example, net 250 and VAT 50 with FeesMode "Credit" gives
                // CREDIT 300 and DEBIT 0.
                if(strFeesMode == "Debit")
                {
                    objCommand.Parameters["@DEBIT"].Value = this.NetAmount + this.VATAmount;
                    objCommand.Parameters["@CREDIT"].Value = 0;
                }
                else
                {
                    objCommand.Parameters["@DEBIT"].Value = 0;
                    objCommand.Parameters["@CREDIT"].Value = this.NetAmount + this.VATAmount;
                }
                objCommand.Parameters["@DOCNO"].Value = this.DocNo;
                objCommand.Parameters["@REFNO"].Value = this.RefNo;
                objCommand.Parameters["@VATAMOUNT"].Value = this.VATAmount;
                objCommand.Parameters["@NARRATION"].Value = this.Narration;
                // For a split posting, the master row holds no single VAT code, so the ID, code
                // and rate are reset to 0, an empty string and 0.
                if (bolSplit == false)
                {
                    objCommand.Parameters["@VATID"].Value = this.VATID;
                    objCommand.Parameters["@VATCODE"].Value = this.VATCode;
                    objCommand.Parameters["@VATRATE"].Value = this.VATRate;
                }
                else
                {
                    objCommand.Parameters["@VATID"].Value = 0;
                    objCommand.Parameters["@VATCODE"].Value = "";
                    objCommand.Parameters["@VATRATE"].Value = 0;
                }

                // This reads the field directly, so it writes whatever AllocAmount was set to, and
                // 0 if it was never set after construction.
                objCommand.Parameters["@ALLOCAMOUNT"].Value = this.dblAllocAmount; 
                objCommand.Parameters["@NETAMOUNT"].Value = this.NetAmount;
                // GROSSAMOUNT is recomputed as NetAmount plus VATAmount each time, so a separately
                // set GrossAmount has no effect on the row.
                objCommand.Parameters["@GROSSAMOUNT"].Value = this.NetAmount + this.VATAmount;
                objCommand.Parameters["@BALANCE"].Value = this.NetAmount + this.VATAmount;
                objCommand.Parameters["@PURPOSE"].Value = this.Purpose;
                objCommand.Parameters["@LASTCHANGEDBY"].Value = this.UserID;
                // The change time is the local clock of the machine running this code when the
                // parameters are filled in.
                objCommand.Parameters["@LASTCHANGEDON"].Value = System.DateTime.Now;
                objCommand.Parameters["@CONVERSIONRATE"].Value = this.ConversionRate;
                
                // The converted amounts follow the same side rule as the base amounts. For
                // example, ConvNetAmount 90 and ConvVATAmount 18 with FeesMode "Debit" gives
                // CONVDEBIT 108 and CONVCREDIT 0.
                if(strFeesMode == "Debit")
                {
                    objCommand.Parameters["@CONVDEBIT"].Value = this.ConvNetAmount + this.ConvVATAmount;
                    objCommand.Parameters["@CONVCREDIT"].Value = 0;
                }
                else
                {
                    objCommand.Parameters["@CONVDEBIT"].Value = 0;
                    objCommand.Parameters["@CONVCREDIT"].Value = this.ConvNetAmount + this.ConvVATAmount;
                }
                objCommand.Parameters["@CONVVATAMOUNT"].Value = this.ConvVATAmount;
                objCommand.Parameters["@CONVNETAMOUNT"].Value = this.ConvNetAmount;
                objCommand.Parameters["@CONVGROSSAMOUNT"].Value = this.ConvNetAmount + this.ConvVATAmount;
                // Zero means "not supplied", so the converted net plus VAT is used instead. For
                // example, 90 + 18 gives 108 when ConvGrossAmount1 is 0, but a ConvGrossAmount1 of
                // 110 is written as 110.
                if (this.ConvGrossAmount1 == 0)
                    objCommand.Parameters["@CONVGROSSAMOUNT1"].Value = this.ConvNetAmount + this.ConvVATAmount;
                else
                    objCommand.Parameters["@CONVGROSSAMOUNT1"].Value = this.ConvGrossAmount1;

                // The number of rows affected is not checked, so success means only that the
                // statement ran without a SqlException.
                objCommand.ExecuteNonQuery();

                return true;
            }
            catch (SqlException objSQLExc)
            {
                this.ErrorMsg = objSQLExc.ToString();
                // A failure here rolls back the whole shared transaction, including deletes
                // already done by DeleteBill in the same unit of work.
                this.SQLTran.Rollback();
                return false;
            }
        }

    }
}
