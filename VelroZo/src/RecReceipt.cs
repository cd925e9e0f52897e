/*
 * Keeps one recurring receipt template in fields and stores it as RECURRINGJOURNAL lines sharing
 * one TRANID: Master Control, Analysis, VAT and Control. InsertData saves it in its own
 * transaction on Connection, using the client layout when ClientID is non-zero and the office
 * split layout otherwise, and rewrites every line but Master Control. InsertIntoMainJournalTable
 * posts it in a transaction on TranConnection: it copies each line into JOURNAL under a new
 * transaction number, stamps the template, and for client receipts writes a WIP row and moves
 * allocations. The helpers share one SqlCommand and clear its parameters each time, so they run
 * strictly in turn.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace VelroZo
{
    /// <summary>
    /// Data Object to save Recurring Receipts
    /// </summary>
    public class RecReceipt
    {
        /// <summary>
        /// Both factors start at 0 and only the setters turn 0 or a negative value into 1. If a
        /// caller never sets them, every converted amount below is multiplied by 0.
        /// </summary>
        double dblCurrencyFactor = 0, dblBCurrencyFactor = 0;
        /// <summary>
        /// Any value of 0 or below is stored as 1, so the factor is never negative after a set.
        /// Example: setting -2 or 0 stores 1, and setting 1.25 stores 1.25.
        /// </summary>
        public double CurrencyFactor { get { return dblCurrencyFactor; } set { if (value > 0) dblCurrencyFactor = value; else dblCurrencyFactor = 1; } }
        /// <summary>
        /// Clamped the same way as CurrencyFactor. This factor scales CONVDEBIT, CONVCREDIT,
        /// CONVNETAMOUNT, CONVVATAMOUNT, CONVGROSSAMOUNT and HEADERTOTAL in TransferTojournal, and
        /// the converted net and gross in InsertWIP. Example: a factor of 0.8 turns a template
        /// debit of 250.00 into a converted debit of 200.00.
        /// </summary>
        public double BankCurrencyFactor { get { return dblBCurrencyFactor; } set { if (value > 0) dblBCurrencyFactor = value; else dblBCurrencyFactor = 1; } }

        /// <summary>
        /// intID is the RECURRINGJOURNAL row of the Master Control line. It is set from the
        /// identity on insert and used by FetchData, UpdateControlAnalysisID and the lock methods.
        /// intTranID groups every line of one template. intNewMainID is the JOURNAL ID of the
        /// posted Master Control line, set by GetMaxMainID during posting and used as the receipt
        /// side of allocations. intDefaultCostID replaces a cost centre of 0.
        /// </summary>
        private int intUserID, intID, intNewMainID, intTranID, intCostCentreID, intDefaultCostID;
        private string strDocNo, strRefNo, strPayType;
        private DateTime dtDocDate;
        private string strTranType, strTranSubType;
        private int intClientID, intJobID;
        private string strNarration;
        /// <summary>
        /// On Master Control and Control lines, NominalID is the nominal and AnalysisID the
        /// analysis. Analysis lines swap the two, and VAT lines post to VATControlID. Analysis and
        /// VAT lines both carry NominalID in their ANALYSISID column.
        /// </summary>
        private int intNominalID, intAnalysisID, intVATControlID, intDiscountID;
        /// <summary>
        /// GrossAmount is the debit on the Master Control line and on single Control lines.
        /// NetAmount is what auto allocation spends and what the receipt's WIP row holds. VATAmount
        /// is subtracted from net in InsertAnalysisSplit.
        /// </summary>
        private double dblDebit, dblCredit, dblNetAmount, dblVATAmount, dblGrossAmount, dblBalanceAmount;
        /// <summary>
        /// AllocAmount is written to the client Master Control template line on save. It is
        /// recalculated during posting as the sum of the grid's THISALLOC values.
        /// </summary>
        private double dblAllocAmount, dblDiscAmount, dblPrevAllocAmount, dblPrevDiscAmount;
        private string strReconciled;

        private int intVATID;
        private string strVATCode;
        private double dblVATRate;

        /// <summary>
        /// The split grid for office receipts, read by column name: GROSS, VATID, VATRate, VATAmt,
        /// VATCode, NomID, COSTCENTREID, DiscountNet and Narr. Null means there is no grid. A row
        /// whose GROSS is empty is skipped everywhere the grid is read.
        /// </summary>
        private DataTable dblSplitDataTable;
        /// <summary>
        /// The bill grid for allocations, with the columns that FetchAllocRecords builds.
        /// AdjustAllocationGridRecords replaces it with a fresh fetch when AutoAllocate is "Yes".
        /// </summary>
        private DataTable dblAllocationDataTable;

        /// <summary>
        /// Compared with the exact string "Yes". Any other value, null included, means no auto
        /// allocation.
        /// </summary>
        private string strAutoAllocate;
        /// <summary>
        /// The schedule values are stored on the template lines. LastEntry at DateTime.MinValue is
        /// saved as NULL, and EntriesPosted counts posts.
        /// </summary>
        private DateTime dtFirstEntry;
        private int intNoOfEntries;
        private string strFrequency, strOnHold;
        private DateTime dtLastEntry;
        private int intEntriesPosted;

        /// <summary>
        /// sqlConn backs Connection, which is used for saving and reading templates. sqlTranConn
        /// backs TranConnection, which is used only for posting. Each is closed and disposed by the
        /// method that opens a transaction on it.
        /// </summary>
        private SqlConnection sqlConn;
        private SqlConnection sqlTranConn;
        /// <summary>
        /// strMode "Add" makes InsertData insert the Master Control line, and any other value
        /// updates it. "Edit" also lets posting delete a receipt WIP row first.
        /// </summary>
        private string strErrMsg, strMode;
        /// <summary>
        /// Backs SQLTran. Several helpers roll this transaction back themselves when it is set and
        /// rethrow when it is null. It is separate from the local transactions that InsertData and
        /// InsertIntoMainJournalTable open.
        /// </summary>
        private SqlTransaction objSQLTran;

        private bool boolCostCentreSplit;
        public SqlTransaction SaveTran;
        /// <summary>
        /// InsertData, InsertIntoMainJournalTable, FetchRecurringRecords and GetNextLodgementNumber
        /// reset the connection's ConnectionString to this value before opening it, so it must be
        /// set before any of them runs.
        /// </summary>
        private string strConnString;

        /// <summary>
        /// Nothing is initialised here. Numbers start at 0, strings and tables at null, dates at
        /// DateTime.MinValue, and both currency factors at 0.
        /// </summary>
        public RecReceipt()
        {

        }

        #region "Properties"
        public string ConnString
        {
            get { return strConnString; }
            set { strConnString = value; }
        }
        public SqlConnection Connection
        {
            get { return sqlConn; }
            set { sqlConn = value; }
        }
        /// <summary>
        /// Must be assigned before InsertIntoMainJournalTable, which closes it, resets its
        /// connection string, opens it for its transaction and disposes it at the end.
        /// </summary>
        public SqlConnection TranConnection
        {
            get { return sqlTranConn; }
            set { sqlTranConn = value; }
        }
        public SqlTransaction SQLTran
        {
            get { return objSQLTran; }
            set { objSQLTran = value; }
        }
        /// <summary>
        /// Holds the text of the last failure. Most write helpers store a SqlException in full,
        /// with its stack trace, while the read helpers store only its Message.
        /// </summary>
        public string ErrorMsg
        {
            get { return strErrMsg; }
            set { strErrMsg = value; }
        }
        public string Mode
        {
            get { return strMode; }
            set { strMode = value; }
        }
        /// <summary>
        /// Written as CREATEDBY and LASTCHANGEDBY on every line this class inserts, and used as the
        /// lock owner.
        /// </summary>
        public int UserID
        {
            get { return intUserID; }
            set { intUserID = value; }
        }
        /// <summary>
        /// The identity of the Master Control template line. FetchData reads the template by it,
        /// and SetLock and ReleaseLock lock on it.
        /// </summary>
        public int ID
        {
            get { return intID; }
            set { intID = value; }
        }
        /// <summary>
        /// Substituted when a cost centre of 0 reaches InsertAnalysisReceipt, InsertBillforSplit,
        /// InsertSplitControl or a cost-centre split row.
        /// </summary>
        public int DefaultCostID
        {
            get { return intDefaultCostID; }
            set { intDefaultCostID = value; }
        }
        /// <summary>
        /// Shared by every line of one template. Updates, deletes and posting all find the lines
        /// through it together with TRANTYPE 'Receipt'.
        /// </summary>
        public int TranID
        {
            get { return intTranID; }
            set { intTranID = value; }
        }
        /// <summary>
        /// May be overwritten with DefaultCostID during a save when it is 0, so reading it
        /// afterwards returns the cost centre actually stored.
        /// </summary>
        public int CostCentreID
        {
            get { return intCostCentreID; }
            set { intCostCentreID = value; }
        }
        /// <summary>
        /// Stored on every template line. Every journal line of a post takes this value rather than
        /// the template's own DocNO.
        /// </summary>
        public string DocNo
        {
            get { return strDocNo; }
            set { strDocNo = value; }
        }
        public string RefNo
        {
            get { return strRefNo; }
            // Stored on every template line and copied line by line into the journal when posting.
            set { strRefNo = value; }
        }
        public string PayType
        {
            // Like RefNo, copied from each template line into its journal line when posting.
            get { return strPayType; }
            set { strPayType = value; }
        }
        public DateTime DocDate
        {
            get { return dtDocDate; }
            set { dtDocDate = value; }
        }
        public string TranType
        {
            get { return strTranType; }
            set { strTranType = value; }
        }
        public string TranSubType
        {
            get { return strTranSubType; }
            set { strTranSubType = value; }
        }
        /// <summary>
        /// A non-zero value selects the client layout in InsertData, and the WIP and allocation
        /// steps when posting. 0 selects the office layout.
        /// </summary>
        public int ClientID
        {
            get { return intClientID; }
            set { intClientID = value; }
        }
        public int JobID
        {
            get { return intJobID; }
            set { intJobID = value; }
        }
        /// <summary>
        /// Master Control, Analysis and Control lines share this text. Split lines use each grid
        /// row's own Narr instead.
        /// </summary>
        public string Narration
        {
            get { return strNarration; }
            set { strNarration = value; }
        }
        /// <summary>
        /// The bank nominal. It is the nominal on Master Control and Control lines and the
        /// ANALYSISID on Analysis and VAT lines.
        /// </summary>
        public int NominalID
        {
            get { return intNominalID; }
            set { intNominalID = value; }
        }
        /// <summary>
        /// The analysis on Master Control and Control lines, and the nominal on the single Analysis
        /// line of a client or grid-less office receipt.
        /// </summary>
        public int AnalysisID
        {
            get { return intAnalysisID; }
            set { intAnalysisID = value; }
        }
        /// <summary>
        /// The nominal for every VAT line written from the split grid.
        /// </summary>
        public int VATControlID
        {
            get { return intVATControlID; }
            set { intVATControlID = value; }
        }
        public int DiscountID
        {
            get { return intDiscountID; }
            set { intDiscountID = value; }
        }
        public double Debit
        {
            get { return dblDebit; }
            set { dblDebit = value; }
        }
        public double Credit
        {
            get { return dblCredit; }
            set { dblCredit = value; }
        }
        public string Reconciled
        {
            get { return strReconciled; }
            set { strReconciled = value; }
        }
        public double NetAmount
        {
            get { return dblNetAmount; }
            set { dblNetAmount = value; }
        }
        /// <summary>
        /// The debit on client lines, on the office Master Control line and on a single office
        /// Control line. Posting a client receipt lowers the client and job fee balances by this
        /// amount.
        /// </summary>
        public double GrossAmount
        {
            get { return dblGrossAmount; }
            set { dblGrossAmount = value; }
        }
        /// <summary>
        /// Stored unchanged as BALANCE on office Master Control and Control lines.
        /// </summary>
        public double BalanceAmount
        {
            get { return dblBalanceAmount; }
            set { dblBalanceAmount = value; }
        }
        public double AllocAmount
        {
            get { return dblAllocAmount; }
            set { dblAllocAmount = value; }
        }
        public double DiscAmount
        {
            get { return dblDiscAmount; }
            set { dblDiscAmount = value; }
        }
        public double PrevAllocAmount
        {
            get { return dblPrevAllocAmount; }
            set { dblPrevAllocAmount = value; }
        }
        public double PrevDiscAmount
        {
            get { return dblPrevDiscAmount; }
            set { dblPrevDiscAmount = value; }
        }
        public double VATAmount
        {
            get { return dblVATAmount; }
            set { dblVATAmount = value; }
        }
        public string VATCode
        {
            get { return strVATCode; }
            set { strVATCode = value; }
        }
        public double VATRate
        {
            get { return dblVATRate; }
            set { dblVATRate = value; }
        }
        public int VATID
        {
            get { return intVATID; }
            set { intVATID = value; }
        }
        public string AutoAllocate
        {
            get { return strAutoAllocate; }
            set { strAutoAllocate = value; }
        }
        public DateTime FirstEntry
        {
            get { return dtFirstEntry; }
            set { dtFirstEntry = value; }
        }
        /// <summary>
        /// Stored on the Master Control line with the other schedule values. This class does not
        /// compare it with EntriesPosted.
        /// </summary>
        public int NoOfEntries
        {
            get { return intNoOfEntries; }
            set { intNoOfEntries = value; }
        }
        public string Frequency
        {
            get { return strFrequency; }
            set { strFrequency = value; }
        }
        public string OnHold
        {
            get { return strOnHold; }
            set { strOnHold = value; }
        }
        public DateTime LastEntry
        {
            get { return dtLastEntry; }
            set { dtLastEntry = value; }
        }
        /// <summary>
        /// Written to the template by the two Master Control updates, and raised by one in memory
        /// after each successful post.
        /// </summary>
        public int EntriesPosted
        {
            get { return intEntriesPosted; }
            set { intEntriesPosted = value; }
        }
        public DataTable SplitDataTable
        {
            get { return dblSplitDataTable; }
            set { dblSplitDataTable = value; }
        }
        public DataTable AllocationDataTable
        {
            get { return dblAllocationDataTable; }
            set { dblAllocationDataTable = value; }
        }
        public bool CostCentreSplit
        {
            get { return boolCostCentreSplit; }
            set { boolCostCentreSplit = value; }
        }
        #endregion

        #region "Private Methods"

        /// <summary>
        /// Method to create a recurring receipt against client or job control
        /// </summary>
        /// <param name="objSQlComm"></param>
        /// <returns></returns>
        private bool InsertMasterControlReceipt(SqlCommand objSQlComm)
        {
            // The command is shared by every helper, so parameters left by the previous one are
            // cleared before this statement's parameters are added.
            objSQlComm.Parameters.Clear();
            try
            {
                // The Master Control line for a client receipt. It carries the schedule columns
                // together with the bank nominal and the full debit.
                string strSQL = "INSERT INTO RECURRINGJOURNAL(TRANID, CLIENTID, JOBID, DocNO, REFNO, PayType, ";
                strSQL += "TRANTYPE, TRANSUBTYPE, ";
                strSQL += "NOMINALID, ANALYSISID, DEBIT, CREDIT, NETAMOUNT, GROSSAMOUNT, NARRATION, ALLOCAMOUNT, DISCAMOUNT,";
                strSQL += "AUTOALLOCATE, FIRSTENTRY, NOOFENTRIES, FREQUENCY, PUTONHOLD, ";
                strSQL += "CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON)";
                strSQL += " VALUES ";
                strSQL += "(@TRANID, @CLIENTID, @JOBID, @DocNO, @REFNO, @PayType, ";
                strSQL += "@TRANTYPE, @TRANSUBTYPE, ";
                strSQL += "@NOMINALID, @ANALYSISID, @DEBIT, @CREDIT, @NETAMOUNT, @GROSSAMOUNT, @NARRATION, @ALLOCAMOUNT, @DISCAMOUNT,";
                strSQL += "@AUTOALLOCATE, @FIRSTENTRY, @NOOFENTRIES, @FREQUENCY, @PUTONHOLD, ";
                strSQL += "@CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON)";
                // The new row's identity is returned in the same batch and kept in ID for later
                // updates such as the analysis ID.
                strSQL += "SELECT @@IDENTITY AS AUTOID";
                objSQlComm.CommandText = strSQL;

                SqlDataReader drd = null;

                objSQlComm.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@DocNO", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@REFNO", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@PayType", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@TRANTYPE", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@TRANSUBTYPE", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@NOMINALID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@ANALYSISID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@DEBIT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@CREDIT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@NETAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@GROSSAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@NARRATION", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@ALLOCAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@DISCAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@AUTOALLOCATE", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@FIRSTENTRY", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@NOOFENTRIES", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@FREQUENCY", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@PUTONHOLD", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@CREATEDBY", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@CREATEDON", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDON", SqlDbType.DateTime));


                // TranID must already be set by the caller. It ties this line to the Analysis and
                // Control lines written next.
                objSQlComm.Parameters["@TRANID"].Value = intTranID;
                objSQlComm.Parameters["@CLIENTID"].Value = intClientID;
                objSQlComm.Parameters["@JOBID"].Value = intJobID;
                objSQlComm.Parameters["@DocNO"].Value = strDocNo;
                objSQlComm.Parameters["@REFNO"].Value = strRefNo;
                objSQlComm.Parameters["@PayType"].Value = strPayType;
                // The pair Receipt and Master Control is the key used by
                // UpdateMasterControlReceipt and UpdateLastEntry. DeleteAnalysisRecords excludes
                // this subtype from its delete.
                objSQlComm.Parameters["@TRANTYPE"].Value = "Receipt";
                objSQlComm.Parameters["@TRANSUBTYPE"].Value = "Master Control";
                objSQlComm.Parameters["@NOMINALID"].Value = intNominalID;
                objSQlComm.Parameters["@ANALYSISID"].Value = intAnalysisID;
                // Master Control takes the whole gross as its debit and no credit.
                objSQlComm.Parameters["@DEBIT"].Value = dblGrossAmount;
                objSQlComm.Parameters["@CREDIT"].Value = 0;
                objSQlComm.Parameters["@NETAMOUNT"].Value = dblNetAmount;
                objSQlComm.Parameters["@GROSSAMOUNT"].Value = dblGrossAmount;
                objSQlComm.Parameters["@NARRATION"].Value = strNarration;
                objSQlComm.Parameters["@ALLOCAMOUNT"].Value = dblAllocAmount;
                objSQlComm.Parameters["@DISCAMOUNT"].Value = dblDiscAmount;
                objSQlComm.Parameters["@AUTOALLOCATE"].Value = strAutoAllocate;
                objSQlComm.Parameters["@FIRSTENTRY"].Value = dtFirstEntry;
                objSQlComm.Parameters["@NOOFENTRIES"].Value = intNoOfEntries;
                objSQlComm.Parameters["@FREQUENCY"].Value = strFrequency;
                objSQlComm.Parameters["@PUTONHOLD"].Value = strOnHold;
                objSQlComm.Parameters["@CREATEDBY"].Value = intUserID;
                // Creation and change times come from the client clock and are set equal on
                // insert.
                objSQlComm.Parameters["@CREATEDON"].Value = DateTime.Now;
                objSQlComm.Parameters["@LASTCHANGEDBY"].Value = intUserID;
                objSQlComm.Parameters["@LASTCHANGEDON"].Value = DateTime.Now;

                // The insert yields no rows, so the reader's first result is the AUTOID row from
                // the SELECT at the end of the batch.
                drd = objSQlComm.ExecuteReader();
                // ID changes only when a row comes back. If none does, the previous ID stays.
                if (drd.Read())
                    intID = Convert.ToInt32(drd["AUTOID"]);

                // The reader is closed here so that the shared command can run the next helper's
                // statement on the same connection.
                drd.Close();
                return true;
            }

            catch (SqlException err)
            {
                // Only SqlException is caught. ErrorMsg gets the full exception text, and the
                // false result makes InsertData throw and roll back.
                ErrorMsg = err.ToString();
                return false;
            }
        }

        /// <summary>
        /// Method to update a recurring receipt against client or job control
        /// </summary>
        /// <param name="objSQlComm"></param>
        /// <returns></returns>
        private bool UpdateMasterControlReceipt(SqlCommand objSQlComm)
        {
            // Clears the previous helper's parameters before binding the update's.
            objSQlComm.Parameters.Clear();
            try
            {
                // Templates are found by type, TRANID and subtype, so each recurring receipt has
                // one Master Control line per TRANID.
                string strSQL = "UPDATE RECURRINGJOURNAL SET CLIENTID = @CLIENTID, JOBID = @JOBID, REFNO = @REFNO, PayType = @PayType, NOMINALID = @NOMINALID, ANALYSISID = @ANALYSISID, DEBIT = @DEBIT, CREDIT = @CREDIT, NETAMOUNT = @NETAMOUNT, GROSSAMOUNT = @GROSSAMOUNT,VATAMOUNT = @VATAMOUNT, NARRATION = @NARRATION, ALLOCAMOUNT = @ALLOCAMOUNT, DISCAMOUNT = @DISCAMOUNT, AUTOALLOCATE = @AUTOALLOCATE, FIRSTENTRY = @FIRSTENTRY, NOOFENTRIES = @NOOFENTRIES, FREQUENCY = @FREQUENCY, PUTONHOLD = @PUTONHOLD,  LASTENTRY=@LASTENTRY, ENTRIESPOSTED=@ENTRIESPOSTED, LASTCHANGEDBY = @LASTCHANGEDBY, LASTCHANGEDON = @LASTCHANGEDON WHERE TRANTYPE = 'Receipt' AND TRANID = @TRANID AND TRANSUBTYPE = 'Master Control'";

                // DocNO, TRANID and the creation columns are not in the SET list, so an edit keeps
                // them as first stored.
                objSQlComm.CommandText = strSQL;

                objSQlComm.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@REFNO", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@PayType", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@NOMINALID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@ANALYSISID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@DEBIT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@CREDIT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@NETAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@GROSSAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@VATAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@NARRATION", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@ALLOCAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@DISCAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@AUTOALLOCATE", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@FIRSTENTRY", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@NOOFENTRIES", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@FREQUENCY", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@PUTONHOLD", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@LASTENTRY", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@ENTRIESPOSTED", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDON", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));

                objSQlComm.Parameters["@CLIENTID"].Value = intClientID;
                objSQlComm.Parameters["@JOBID"].Value = intJobID;
                objSQlComm.Parameters["@REFNO"].Value = strRefNo;
                objSQlComm.Parameters["@PayType"].Value = strPayType;
                objSQlComm.Parameters["@NOMINALID"].Value = intNominalID;
                objSQlComm.Parameters["@ANALYSISID"].Value = intAnalysisID;
                // Gross is again the debit, and the credit is forced to 0.
                objSQlComm.Parameters["@DEBIT"].Value = dblGrossAmount;
                objSQlComm.Parameters["@CREDIT"].Value = 0;
                objSQlComm.Parameters["@NETAMOUNT"].Value = dblNetAmount;
                objSQlComm.Parameters["@GROSSAMOUNT"].Value = dblGrossAmount;
                objSQlComm.Parameters["@VATAMOUNT"].Value = dblVATAmount;
                objSQlComm.Parameters["@NARRATION"].Value = strNarration;
                objSQlComm.Parameters["@ALLOCAMOUNT"].Value = dblAllocAmount;
                objSQlComm.Parameters["@DISCAMOUNT"].Value = dblDiscAmount;
                objSQlComm.Parameters["@AUTOALLOCATE"].Value = strAutoAllocate;
                objSQlComm.Parameters["@FIRSTENTRY"].Value = dtFirstEntry;
                objSQlComm.Parameters["@NOOFENTRIES"].Value = intNoOfEntries;
                objSQlComm.Parameters["@FREQUENCY"].Value = strFrequency;
                objSQlComm.Parameters["@PUTONHOLD"].Value = strOnHold;

                // Convert.ToDateTime(null) is DateTime.MinValue, so a last entry that was never
                // set is stored as NULL.
                if (LastEntry == Convert.ToDateTime(null))
                {
                    objSQlComm.Parameters["@LASTENTRY"].Value = System.DBNull.Value;
                }
                else
                {
                    objSQlComm.Parameters["@LASTENTRY"].Value = LastEntry;
                }

                // The in-memory EntriesPosted replaces the stored count. UpdateLastEntry, by
                // contrast, adds to the stored value.
                objSQlComm.Parameters["@ENTRIESPOSTED"].Value = EntriesPosted;
                objSQlComm.Parameters["@LASTCHANGEDBY"].Value = intUserID;
                objSQlComm.Parameters["@LASTCHANGEDON"].Value = DateTime.Now;
                objSQlComm.Parameters["@TRANID"].Value = intTranID;
                // True is returned whether or not a Master Control line matched the TRANID.
                objSQlComm.ExecuteNonQuery();
                return true;
            }

            catch (SqlException err)
            {
                ErrorMsg = err.ToString();
                return false;
            }
        }

        /// <summary>
        /// Method to create a recurring receipt against a office account
        /// </summary>
        /// <param name="objSQlComm"></param>
        /// <returns></returns>
        private bool InsertControlReceipt(SqlCommand objSQlComm)
        {
            objSQlComm.Parameters.Clear();
            try
            {
                // Unlike the Master Control insert, this one stores COSTCENTREID and reads no
                // identity back, so ID keeps the Master Control row's value.
                string strSQL = "INSERT INTO RECURRINGJOURNAL(COSTCENTREID, TRANID, CLIENTID, JOBID, DocNO, REFNO, PayType, ";
                strSQL += "TRANTYPE, TRANSUBTYPE, ";
                strSQL += "NOMINALID, ANALYSISID, DEBIT, CREDIT, NETAMOUNT, GROSSAMOUNT, NARRATION, ALLOCAMOUNT, DISCAMOUNT,";
                strSQL += "AUTOALLOCATE, FIRSTENTRY, NOOFENTRIES, FREQUENCY, PUTONHOLD, ";
                strSQL += "CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON)";
                strSQL += " VALUES ";
                strSQL += "(@COSTCENTREID, @TRANID, @CLIENTID, @JOBID, @DocNO, @REFNO, @PayType, ";
                strSQL += "@TRANTYPE, @TRANSUBTYPE, ";
                strSQL += "@NOMINALID, @ANALYSISID, @DEBIT, @CREDIT, @NETAMOUNT, @GROSSAMOUNT, @NARRATION, @ALLOCAMOUNT, @DISCAMOUNT,";
                strSQL += "@AUTOALLOCATE, @FIRSTENTRY, @NOOFENTRIES, @FREQUENCY, @PUTONHOLD, ";
                strSQL += "@CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON)";
                strSQL += "SELECT @@IDENTITY AS AUTOID";
                objSQlComm.CommandText = strSQL;

                objSQlComm.Parameters.Add(new SqlParameter("@COSTCENTREID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@DocNO", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@REFNO", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@PayType", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@TRANTYPE", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@TRANSUBTYPE", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@NOMINALID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@ANALYSISID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@DEBIT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@CREDIT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@NETAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@GROSSAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@NARRATION", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@ALLOCAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@DISCAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@AUTOALLOCATE", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@FIRSTENTRY", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@NOOFENTRIES", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@FREQUENCY", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@PUTONHOLD", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@CREATEDBY", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@CREATEDON", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDON", SqlDbType.DateTime));

                // In InsertData this runs after InsertAnalysisReceipt, so a cost centre of 0 has
                // already been replaced there by DefaultCostID.
                objSQlComm.Parameters["@COSTCENTREID"].Value = intCostCentreID;
                objSQlComm.Parameters["@TRANID"].Value = intTranID;
                objSQlComm.Parameters["@CLIENTID"].Value = intClientID;
                objSQlComm.Parameters["@JOBID"].Value = intJobID;
                objSQlComm.Parameters["@DocNO"].Value = strDocNo;
                objSQlComm.Parameters["@REFNO"].Value = strRefNo;
                objSQlComm.Parameters["@PayType"].Value = strPayType;
                objSQlComm.Parameters["@TRANTYPE"].Value = "Receipt";
                objSQlComm.Parameters["@TRANSUBTYPE"].Value = "Control";
                objSQlComm.Parameters["@NOMINALID"].Value = intNominalID;
                objSQlComm.Parameters["@ANALYSISID"].Value = intAnalysisID;
                // The Control line repeats the Master Control debit of the whole gross, while the
                // Analysis line credits the same gross.
                objSQlComm.Parameters["@DEBIT"].Value = dblGrossAmount;
                objSQlComm.Parameters["@CREDIT"].Value = 0;
                objSQlComm.Parameters["@NETAMOUNT"].Value = dblNetAmount;
                objSQlComm.Parameters["@GROSSAMOUNT"].Value = dblGrossAmount;
                objSQlComm.Parameters["@NARRATION"].Value = strNarration;
                objSQlComm.Parameters["@ALLOCAMOUNT"].Value = dblAllocAmount;
                objSQlComm.Parameters["@DISCAMOUNT"].Value = dblDiscAmount;
                objSQlComm.Parameters["@AUTOALLOCATE"].Value = strAutoAllocate;
                objSQlComm.Parameters["@FIRSTENTRY"].Value = dtFirstEntry;
                objSQlComm.Parameters["@NOOFENTRIES"].Value = intNoOfEntries;
                objSQlComm.Parameters["@FREQUENCY"].Value = strFrequency;
                objSQlComm.Parameters["@PUTONHOLD"].Value = strOnHold;
                objSQlComm.Parameters["@CREATEDBY"].Value = intUserID;
                objSQlComm.Parameters["@CREATEDON"].Value = DateTime.Now;
                objSQlComm.Parameters["@LASTCHANGEDBY"].Value = intUserID;
                objSQlComm.Parameters["@LASTCHANGEDON"].Value = DateTime.Now;
                objSQlComm.ExecuteNonQuery();

                return true;
            }

            catch (SqlException err)
            {
                // A false result here stops the rest of the chain in InsertData through its &&
                // tests.
                ErrorMsg = err.ToString();
                return false;
            }
        }

        /// <summary>
        /// Method to delete the existing analysis records
        /// </summary>
        /// <param name="objSQlComm"></param>
        /// <returns></returns>
        private bool DeleteAnalysisRecords(SqlCommand objSQlComm)
        {
            objSQlComm.Parameters.Clear();
            try
            {
                // Deletes every line of the template except Master Control. Master Control is
                // inserted or updated on its own.
                string strSqlQry = "DELETE FROM RECURRINGJOURNAL WHERE TRANTYPE = 'Receipt' AND TRANID = @TRANID AND TRANSUBTYPE <> 'Master Control'";
                objSQlComm.CommandText = strSqlQry;
                objSQlComm.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
                objSQlComm.Parameters["@TRANID"].Value = intTranID;
                // Deleting nothing, as on a first save, is not an error.
                objSQlComm.ExecuteNonQuery();
                return true;
            }

            catch (SqlException err)
            {
                ErrorMsg = err.ToString();
                return false;
            }
        }

        /// <summary>
        /// Method to save as analysis
        /// </summary>
        /// <param name="objSQlComm"></param>
        /// <returns></returns>
        private bool InsertAnalysisReceipt(SqlCommand objSQlComm)
        {
            objSQlComm.Parameters.Clear();
            try
            {
                // This insert has no NETAMOUNT, GROSSAMOUNT or schedule columns. The Analysis line
                // records only its debit, credit and the shared identifying columns.
                string strSQL = "INSERT INTO RECURRINGJOURNAL(COSTCENTREID,TRANID, CLIENTID, JOBID, DocNO, REFNO, PayType, ";
                strSQL += "TRANTYPE, TRANSUBTYPE, ";
                strSQL += "NOMINALID, ANALYSISID, DEBIT, CREDIT, NARRATION, ALLOCAMOUNT, DISCAMOUNT,";
                strSQL += "CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON)";
                strSQL += " VALUES ";
                strSQL += "(@COSTCENTREID, @TRANID, @CLIENTID, @JOBID, @DocNO, @REFNO, @PayType, ";
                strSQL += "@TRANTYPE, @TRANSUBTYPE, ";
                strSQL += "@NOMINALID, @ANALYSISID, @DEBIT, @CREDIT, @NARRATION, @ALLOCAMOUNT, @DISCAMOUNT,";
                strSQL += "@CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON)";

                objSQlComm.CommandText = strSQL;

                objSQlComm.Parameters.Add(new SqlParameter("@COSTCENTREID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@DocNO", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@REFNO", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@PayType", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@TRANTYPE", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@TRANSUBTYPE", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@NOMINALID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@ANALYSISID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@DEBIT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@CREDIT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@NARRATION", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@ALLOCAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@DISCAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@CREATEDBY", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@CREATEDON", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDON", SqlDbType.DateTime));

                // A missing cost centre falls back to DefaultCostID. This also changes the field
                // for the insert that follows.
                if (intCostCentreID == 0)
                    intCostCentreID = intDefaultCostID;

                objSQlComm.Parameters["@COSTCENTREID"].Value = intCostCentreID;
                objSQlComm.Parameters["@TRANID"].Value = intTranID;
                objSQlComm.Parameters["@CLIENTID"].Value = intClientID;
                objSQlComm.Parameters["@JOBID"].Value = intJobID;
                objSQlComm.Parameters["@DocNO"].Value = strDocNo;
                objSQlComm.Parameters["@REFNO"].Value = strRefNo;
                objSQlComm.Parameters["@PayType"].Value = strPayType;
                objSQlComm.Parameters["@TRANTYPE"].Value = "Receipt";
                objSQlComm.Parameters["@TRANSUBTYPE"].Value = "Analysis";
                // The nominal and analysis IDs are swapped on the Analysis line. It posts to the
                // analysis account and refers back to the bank nominal.
                objSQlComm.Parameters["@NOMINALID"].Value = intAnalysisID;
                objSQlComm.Parameters["@ANALYSISID"].Value = intNominalID;
                objSQlComm.Parameters["@DEBIT"].Value = 0;
                // The Analysis line credits the full gross, which balances the Master Control
                // debit of the same amount.
                objSQlComm.Parameters["@CREDIT"].Value = dblGrossAmount;
                objSQlComm.Parameters["@NARRATION"].Value = strNarration;
                // Allocation and discount stay on the Master Control line, and the Analysis line
                // stores 0 for both.
                objSQlComm.Parameters["@ALLOCAMOUNT"].Value = 0;
                objSQlComm.Parameters["@DISCAMOUNT"].Value = 0;
                objSQlComm.Parameters["@CREATEDBY"].Value = intUserID;
                objSQlComm.Parameters["@CREATEDON"].Value = DateTime.Now;
                objSQlComm.Parameters["@LASTCHANGEDBY"].Value = intUserID;
                objSQlComm.Parameters["@LASTCHANGEDON"].Value = DateTime.Now;
                objSQlComm.ExecuteNonQuery();

                return true;
            }

            catch (SqlException err)
            {
                ErrorMsg = err.ToString();
                // When SQLTran is set, it is rolled back and the shared command is disposed before
                // false is returned. When it is null, the exception rises to InsertData, whose
                // catch rolls back the local transaction.
                if (SQLTran == null)
                    throw;
                SQLTran.Rollback();
                objSQlComm.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Method to save as split
        /// </summary>
        /// <param name="objSQlComm"></param>
        /// <returns></returns>
        private bool InsertSplitMasterControl(SqlCommand objSQlComm)
        {
            objSQlComm.Parameters.Clear();
            try
            {
                // The Master Control line for an office receipt. Unlike the client version, it
                // stores VATAMOUNT and BALANCE but not ALLOCAMOUNT or DISCAMOUNT.
                string strSQL = "INSERT INTO RECURRINGJOURNAL(TRANID, CLIENTID, JOBID, DocNO, REFNO, PayType, ";
                strSQL += "TRANTYPE, TRANSUBTYPE,  ";
                strSQL += "NOMINALID, ANALYSISID, DEBIT, CREDIT, NARRATION, ";
                strSQL += "NETAMOUNT, GROSSAMOUNT, VATAMOUNT, BALANCE, ";
                strSQL += "AUTOALLOCATE, FIRSTENTRY, NOOFENTRIES, FREQUENCY, PUTONHOLD, ";
                strSQL += "CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON)";
                strSQL += " VALUES ";

                strSQL += "(@TRANID, @CLIENTID, @JOBID, @DocNO, @REFNO, @PayType, ";
                strSQL += "@TRANTYPE, @TRANSUBTYPE,  ";
                strSQL += "@NOMINALID, @ANALYSISID, @DEBIT, @CREDIT, @NARRATION, ";
                strSQL += "@NETAMOUNT, @GROSSAMOUNT, @VATAMOUNT, @BALANCE, ";
                strSQL += "@AUTOALLOCATE, @FIRSTENTRY, @NOOFENTRIES, @FREQUENCY, @PUTONHOLD, ";
                strSQL += "@CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON)";
                strSQL += "SELECT @@IDENTITY AS AUTOID";

                objSQlComm.CommandText = strSQL;
                SqlDataReader drd = null;

                objSQlComm.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@DocNO", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@REFNO", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@PayType", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@TRANTYPE", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@TRANSUBTYPE", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@NOMINALID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@ANALYSISID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@DEBIT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@CREDIT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@NARRATION", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@NETAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@GROSSAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@VATAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@BALANCE", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@AUTOALLOCATE", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@FIRSTENTRY", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@NOOFENTRIES", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@FREQUENCY", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@PUTONHOLD", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@CREATEDBY", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@CREATEDON", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDON", SqlDbType.DateTime));


                // TranID must be set already. The split grid lines written later use the same
                // value.
                objSQlComm.Parameters["@TRANID"].Value = intTranID;
                objSQlComm.Parameters["@CLIENTID"].Value = intClientID;
                objSQlComm.Parameters["@JOBID"].Value = intJobID;
                objSQlComm.Parameters["@DocNO"].Value = strDocNo;
                objSQlComm.Parameters["@REFNO"].Value = strRefNo;
                objSQlComm.Parameters["@PayType"].Value = strPayType;
                objSQlComm.Parameters["@TRANTYPE"].Value = "Receipt";
                objSQlComm.Parameters["@TRANSUBTYPE"].Value = "Master Control";
                objSQlComm.Parameters["@NOMINALID"].Value = intNominalID;
                objSQlComm.Parameters["@ANALYSISID"].Value = intAnalysisID;
                objSQlComm.Parameters["@DEBIT"].Value = dblGrossAmount;
                objSQlComm.Parameters["@CREDIT"].Value = 0;
                objSQlComm.Parameters["@NARRATION"].Value = strNarration;

                objSQlComm.Parameters["@NETAMOUNT"].Value = dblNetAmount;
                objSQlComm.Parameters["@GROSSAMOUNT"].Value = dblGrossAmount;
                objSQlComm.Parameters["@VATAMOUNT"].Value = dblVATAmount;
                // BALANCE takes BalanceAmount exactly as the caller set it.
                objSQlComm.Parameters["@BALANCE"].Value = dblBalanceAmount;

                objSQlComm.Parameters["@AUTOALLOCATE"].Value = strAutoAllocate;
                objSQlComm.Parameters["@FIRSTENTRY"].Value = dtFirstEntry;
                objSQlComm.Parameters["@NOOFENTRIES"].Value = intNoOfEntries;
                objSQlComm.Parameters["@FREQUENCY"].Value = strFrequency;
                objSQlComm.Parameters["@PUTONHOLD"].Value = strOnHold;
                objSQlComm.Parameters["@CREATEDBY"].Value = intUserID;
                objSQlComm.Parameters["@CREATEDON"].Value = DateTime.Now;
                objSQlComm.Parameters["@LASTCHANGEDBY"].Value = intUserID;
                objSQlComm.Parameters["@LASTCHANGEDON"].Value = DateTime.Now;

                // As in the client insert, the AUTOID row gives the new ID, which
                // UpdateControlAnalysisID uses next.
                drd = objSQlComm.ExecuteReader();
                if (drd.Read())
                    intID = Convert.ToInt32(drd["AUTOID"]);

                drd.Close();
                return true;
            }

            catch (SqlException err)
            {
                ErrorMsg = err.ToString();
                if (SQLTran == null)
                    throw;
                SQLTran.Rollback();
                objSQlComm.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Method to update a split recurring receipt master control
        /// </summary>
        /// <param name="objSQlComm"></param>
        /// <returns></returns>
        private bool UpdateMasterControlSplit(SqlCommand objSQlComm)
        {
            objSQlComm.Parameters.Clear();
            try
            {
                // Same key as UpdateMasterControlReceipt, but this update writes BALANCE and
                // leaves ALLOCAMOUNT and DISCAMOUNT as stored.
                string strSQL = "UPDATE RECURRINGJOURNAL SET CLIENTID = @CLIENTID, JOBID = @JOBID, REFNO = @REFNO, PayType = @PayType, NOMINALID = @NOMINALID, ANALYSISID = @ANALYSISID, DEBIT = @DEBIT, CREDIT = @CREDIT, NARRATION = @NARRATION, AUTOALLOCATE = @AUTOALLOCATE, FIRSTENTRY = @FIRSTENTRY, NETAMOUNT = @NETAMOUNT, GROSSAMOUNT = @GROSSAMOUNT, VATAMOUNT = @VATAMOUNT, BALANCE = @BALANCE, NOOFENTRIES = @NOOFENTRIES, FREQUENCY = @FREQUENCY, PUTONHOLD = @PUTONHOLD,  LASTENTRY=@LASTENTRY, ENTRIESPOSTED=@ENTRIESPOSTED, LASTCHANGEDBY = @LASTCHANGEDBY, LASTCHANGEDON = @LASTCHANGEDON WHERE TRANTYPE = 'Receipt' AND TRANID = @TRANID AND TRANSUBTYPE = 'Master Control'";

                objSQlComm.CommandText = strSQL;

                objSQlComm.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@REFNO", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@PayType", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@NOMINALID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@ANALYSISID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@DEBIT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@CREDIT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@NARRATION", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@NETAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@GROSSAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@VATAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@BALANCE", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@AUTOALLOCATE", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@FIRSTENTRY", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@NOOFENTRIES", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@FREQUENCY", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@PUTONHOLD", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@LASTENTRY", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@ENTRIESPOSTED", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDON", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));

                objSQlComm.Parameters["@CLIENTID"].Value = intClientID;
                objSQlComm.Parameters["@JOBID"].Value = intJobID;
                objSQlComm.Parameters["@REFNO"].Value = strRefNo;
                objSQlComm.Parameters["@PayType"].Value = strPayType;
                objSQlComm.Parameters["@NOMINALID"].Value = intNominalID;
                objSQlComm.Parameters["@ANALYSISID"].Value = intAnalysisID;
                objSQlComm.Parameters["@DEBIT"].Value = dblGrossAmount;
                objSQlComm.Parameters["@CREDIT"].Value = 0;
                objSQlComm.Parameters["@NARRATION"].Value = strNarration;
                objSQlComm.Parameters["@NETAMOUNT"].Value = dblNetAmount;
                objSQlComm.Parameters["@GROSSAMOUNT"].Value = dblGrossAmount;
                objSQlComm.Parameters["@VATAMOUNT"].Value = dblVATAmount;
                objSQlComm.Parameters["@BALANCE"].Value = dblBalanceAmount;
                objSQlComm.Parameters["@AUTOALLOCATE"].Value = strAutoAllocate;
                objSQlComm.Parameters["@FIRSTENTRY"].Value = dtFirstEntry;
                objSQlComm.Parameters["@NOOFENTRIES"].Value = intNoOfEntries;
                objSQlComm.Parameters["@FREQUENCY"].Value = strFrequency;
                objSQlComm.Parameters["@PUTONHOLD"].Value = strOnHold;

                // MinValue marks a template that has never posted, and it is saved as NULL.
                if (LastEntry == Convert.ToDateTime(null))
                {
                    objSQlComm.Parameters["@LASTENTRY"].Value = System.DBNull.Value;
                }
                else
                {
                    objSQlComm.Parameters["@LASTENTRY"].Value = LastEntry;
                }

                objSQlComm.Parameters["@ENTRIESPOSTED"].Value = EntriesPosted;
                objSQlComm.Parameters["@LASTCHANGEDBY"].Value = intUserID;
                objSQlComm.Parameters["@LASTCHANGEDON"].Value = DateTime.Now;
                objSQlComm.Parameters["@TRANID"].Value = intTranID;
                objSQlComm.ExecuteNonQuery();

                return true;
            }

            catch (SqlException err)
            {
                ErrorMsg = err.ToString();
                return false;
            }
        }

        /// <summary>
        /// Method to update AnalysisID in RECURRINGJOURNAL (Master Control) table
        /// </summary>
        /// <param name="objSQlComm"></param>
        /// <returns></returns>
        private bool UpdateControlAnalysisID(SqlCommand objSQlComm)
        {
            // intNomID keeps the last non-empty NomID seen among the counted rows, and intRec
            // counts the rows that have a gross.
            int intNomID = 0, intRec = 0;
            // With no split grid there is nothing to count, and the Master Control analysis stays
            // as saved.
            if (dblSplitDataTable == null)
                return true;

            // The count covers only split rows with a gross value. One such row puts its nominal
            // on the Master Control line, and several rows put 0 there.
            foreach (DataRow dr in dblSplitDataTable.Rows)
            {
                if (dr["GROSS"].ToString() == "")
                    continue;
                else
                {
                    // A blank NomID still counts its row but keeps the nominal found earlier.
                    if (dr["NomID"].ToString() != "")
                        intNomID = Convert.ToInt32(dr["NomID"]);
                    intRec++;
                }
            }

            //if only one record found then pass the nominal id against master control record.
            if (intRec > 1)
                intNomID = 0;

            objSQlComm.Parameters.Clear();

            try
            {
                // Example: a grid with one gross row whose NomID is 12 and one row with an empty
                // gross gives intRec 1, so ANALYSISID becomes 12. Two gross rows would give 0.
                string strSqlQry = "UPDATE RECURRINGJOURNAL SET ANALYSISID = @ANALYSISID WHERE ID = @ID";
                objSQlComm.CommandText = strSqlQry;
                objSQlComm.Parameters.Add(new SqlParameter("@ANALYSISID", SqlDbType.Int));
                objSQlComm.Parameters["@ANALYSISID"].Value = intNomID;

                objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                // ID is the Master Control line. InsertSplitMasterControl sets it in Add mode, and
                // otherwise the caller sets it through the ID property.
                objSQlComm.Parameters["@ID"].Value = intID;
                objSQlComm.ExecuteNonQuery();
                return true;
            }

            catch (SqlException err)
            {
                ErrorMsg = err.ToString();
                return false;
            }
        }

        /// <summary>
        /// Method to adjust analysis records with in split grid according to user entered values
        /// </summary>
        private void AdjustSplitGridRecords(SqlCommand objSQlComm)
        {
            try
            {
                // With no split grid, one Analysis line for the whole net less VAT is written
                // instead, and the method stops there.
                if (dblSplitDataTable == null)
                {
                    // A SqlException inside InsertAnalysisSplit is rethrown into the catch below
                    // when SQLTran is null.
                    InsertAnalysisSplit(objSQlComm);
                }

                if (dblSplitDataTable == null)
                    return;

                UpdateControlForSplit(objSQlComm);

                foreach (DataRow dblDataRow in dblSplitDataTable.Rows)
                {
                    // Split rows with an empty gross are skipped, as are zero-gross rows inside
                    // InsertBillforSplit.
                    if (dblDataRow["GROSS"].ToString() == "")
                        continue;
                    else
                    {
                        // Each numeric cell defaults to 0 when empty, so a missing VAT rate or VAT
                        // amount gives a line pair with no VAT.
                        double dblGross = 0; int intVAT = 0; double dblVATRate = 0, dblVATAmt = 0;
                        int intCost = 0, intNom = 0;
                        double dblNet = 0;

                        if (dblDataRow["GROSS"].ToString() != "")
                            dblGross = Convert.ToDouble(dblDataRow["GROSS"]);

                        if (dblDataRow["VATID"].ToString() != "")
                            intVAT = Convert.ToInt32(dblDataRow["VATID"]);

                        if (dblDataRow["VATRate"].ToString() != "")
                            dblVATRate = Convert.ToDouble(dblDataRow["VATRate"]);

                        if (dblDataRow["VATAmt"].ToString() != "")
                            dblVATAmt = Convert.ToDouble(dblDataRow["VATAmt"]);

                        // A blank NomID passes 0, so that row's Analysis line is posted to nominal
                        // 0.
                        if (dblDataRow["NomID"].ToString() != "")
                            intNom = Convert.ToInt32(dblDataRow["NomID"]);

                        // A blank cost centre passes 0, which InsertBillforSplit replaces with
                        // DefaultCostID.
                        if (dblDataRow["COSTCENTREID"].ToString() != "")
                            intCost = Convert.ToInt32(dblDataRow["COSTCENTREID"]);

                        if (dblDataRow["DiscountNet"].ToString() != "")
                            dblNet = Convert.ToDouble(dblDataRow["DiscountNet"]);

                        // A false result becomes an exception that carries ErrorMsg. The catch
                        // below and then InsertData's rollback handle it like any other failure.
                        if (!InsertBillforSplit(objSQlComm, dblGross, intVAT, dblDataRow["VATCode"].ToString(),
                            dblVATRate, dblVATAmt, intCost, intNom, dblDataRow["Narr"].ToString(), dblNet))
                            throw new InvalidOperationException(ErrorMsg);
                    }
                }
            }

            catch (Exception err)
            {
                // Errors are recorded in ErrorMsg and passed on to the caller, which rolls back.
                ErrorMsg = err.Message;
                // The original exception is rethrown unchanged after its message is stored.
                throw;
            }
        }

        /// <summary>
        /// Method to save a split line as VAT and analysis records
        /// </summary>
        /// <param name="objSQlComm"></param>
        /// <param name="GROSS"></param>
        /// <param name="CostID"></param>
        /// <param name="NomID"></param>
        /// <param name="Narr"></param>
        /// <param name="Discount"></param>
        /// <param name="VATID"></param>
        /// <param name="VATCode"></param>
        /// <param name="VATRate"></param>
        /// <param name="VATAmt"></param>
        /// <returns></returns>
        public bool InsertBillforSplit(SqlCommand objSQlComm, double GROSS, int VATID, string VATCode,
            double VATRate, double VATAmt, int CostID, int NomID, string Narr, double Discount)
        {
            // A zero gross line writes nothing and reports success.
            if (GROSS == 0)
                return true;

            // Clears the previous parameters before the VAT line's parameters are built.
            objSQlComm.Parameters.Clear();

            try
            {
                // The same INSERT text serves both lines of the pair, and only the parameter
                // values differ.
                string strSQL = "INSERT INTO RECURRINGJOURNAL(TRANID, COSTCENTREID, DocNO,";
                strSQL += "REFNO, PayType, TRANTYPE, TRANSUBTYPE,";
                strSQL += "NOMINALID, ANALYSISID, DEBIT, CREDIT, VATAMOUNT,";
                strSQL += "NARRATION, VATREFID, VATID, VATCODE, VATRATE,";
                strSQL += "NETAMOUNT, GROSSAMOUNT, BALANCE, DISCAMOUNT,";
                strSQL += "CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON)";
                strSQL += " VALUES ";
                strSQL += "(@TRANID, @COSTCENTREID, @DocNO,";
                strSQL += "@REFNO, @PayType, @TRANTYPE, @TRANSUBTYPE,";
                strSQL += "@NOMINALID, @ANALYSISID, @DEBIT, @CREDIT,";
                strSQL += "@VATAMOUNT, @NARRATION, @VATREFID, @VATID, @VATCODE, @VATRATE,";
                strSQL += "@NETAMOUNT, @GROSSAMOUNT, @BALANCE, @DISCAMOUNT, @CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON)";

                objSQlComm.CommandText = strSQL;

                objSQlComm.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@COSTCENTREID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@DocNO", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@REFNO", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@PayType", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@TRANTYPE", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@TRANSUBTYPE", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@NOMINALID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@ANALYSISID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@DEBIT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@CREDIT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@NARRATION", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@VATAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@VATREFID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@VATID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@VATCODE", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@VATRATE", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@NETAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@GROSSAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@BALANCE", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@DISCAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@CREATEDBY", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@CREATEDON", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDON", SqlDbType.DateTime));

                // The audit fields and TranID are the same on both lines.
                objSQlComm.Parameters["@CREATEDBY"].Value = intUserID;
                objSQlComm.Parameters["@CREATEDON"].Value = DateTime.Now;
                objSQlComm.Parameters["@LASTCHANGEDBY"].Value = intUserID;
                objSQlComm.Parameters["@LASTCHANGEDON"].Value = DateTime.Now;
                objSQlComm.Parameters["@TRANID"].Value = intTranID;

                // Example: a split row with no cost centre and a DefaultCostID of 4 writes both of
                // its lines under cost centre 4.
                if (CostID == 0)
                    CostID = intDefaultCostID;

                objSQlComm.Parameters["@COSTCENTREID"].Value = CostID;
                objSQlComm.Parameters["@DocNO"].Value = strDocNo;
                objSQlComm.Parameters["@REFNO"].Value = strRefNo;
                objSQlComm.Parameters["@PayType"].Value = strPayType;
                objSQlComm.Parameters["@TRANTYPE"].Value = "Receipt";
                // Each split line becomes two records: a VAT credit for the VAT amount, then an
                // Analysis credit for gross less VAT. Together they credit the full gross.
                objSQlComm.Parameters["@TRANSUBTYPE"].Value = "VAT";
                // The VAT line posts to the VAT control nominal and carries the bank nominal as
                // its analysis.
                objSQlComm.Parameters["@NOMINALID"].Value = intVATControlID;
                objSQlComm.Parameters["@ANALYSISID"].Value = intNominalID;
                objSQlComm.Parameters["@DEBIT"].Value = 0;
                objSQlComm.Parameters["@CREDIT"].Value = VATAmt;
                objSQlComm.Parameters["@VATAMOUNT"].Value = VATAmt;
                objSQlComm.Parameters["@NARRATION"].Value = Narr;
                // The VAT line itself links to nothing. Only the Analysis line points back to it.
                objSQlComm.Parameters["@VATREFID"].Value = 0;
                objSQlComm.Parameters["@VATID"].Value = VATID;
                objSQlComm.Parameters["@VATCODE"].Value = VATCode;
                objSQlComm.Parameters["@VATRATE"].Value = VATRate;
                // Example: a gross of 120 with VAT of 20 gives net 100. The VAT line credits 20
                // and the Analysis line credits 100.
                objSQlComm.Parameters["@NETAMOUNT"].Value = GROSS - VATAmt;
                // Both lines store the full gross and the same net, so either one shows the whole
                // split row.
                objSQlComm.Parameters["@GROSSAMOUNT"].Value = GROSS;
                // BALANCE starts at the full gross on both lines.
                objSQlComm.Parameters["@BALANCE"].Value = GROSS;
                objSQlComm.Parameters["@DISCAMOUNT"].Value = 0;
                // The identity query is appended only for this first insert. SCOPE_IDENTITY gives
                // the VAT line's own ID, cast to int.
                objSQlComm.CommandText = strSQL + "; SELECT CAST(SCOPE_IDENTITY() AS INT)";
                // ExecuteScalar returns the first column of the first row, which here is the new
                // VAT line's ID.
                int intNewVATID = Convert.ToInt32(objSQlComm.ExecuteScalar());

                // The parameters are cleared so that the lookup binds only @NEWID.
                objSQlComm.Parameters.Clear();

                int intVATREFID = 0;
                // The new VAT line's ID is the one its insert returned, and the Analysis
                // line stores it in VATREFID to link the pair.
                string strSQLST = "SELECT MAX(ID) AS MAXID FROM RECURRINGJOURNAL WHERE ID = @NEWID AND ";
                strSQLST += "TRANTYPE = 'Receipt' AND TRANSUBTYPE='VAT'";
                objSQlComm.CommandText = strSQLST;
                objSQlComm.Parameters.Add(new SqlParameter("@NEWID", SqlDbType.Int));
                objSQlComm.Parameters["@NEWID"].Value = intNewVATID;

                SqlDataReader drd = null;
                // MAX returns a single row even when nothing matches, so the loop body runs once.
                drd = objSQlComm.ExecuteReader();
                while (drd.Read())
                    intVATREFID = int.Parse(drd["MAXID"].ToString());
                drd.Close();
                objSQlComm.Parameters.Clear();

                // The text is reset to the plain INSERT, without the identity query, for the
                // Analysis line.
                objSQlComm.CommandText = strSQL;

                objSQlComm.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@COSTCENTREID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@DocNO", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@REFNO", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@PayType", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@TRANTYPE", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@TRANSUBTYPE", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@NOMINALID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@ANALYSISID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@DEBIT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@CREDIT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@NARRATION", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@VATAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@VATREFID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@VATID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@VATCODE", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@VATRATE", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@NETAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@GROSSAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@BALANCE", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@DISCAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@CREATEDBY", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@CREATEDON", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDON", SqlDbType.DateTime));


                objSQlComm.Parameters["@TRANID"].Value = intTranID;
                // CostID already received its default above, so this check never changes it.
                if (CostID == 0)
                    CostID = intDefaultCostID;

                objSQlComm.Parameters["@COSTCENTREID"].Value = CostID;
                objSQlComm.Parameters["@DocNO"].Value = strDocNo;
                objSQlComm.Parameters["@REFNO"].Value = strRefNo;
                objSQlComm.Parameters["@PayType"].Value = strPayType;
                objSQlComm.Parameters["@TRANTYPE"].Value = "Receipt";
                objSQlComm.Parameters["@TRANSUBTYPE"].Value = "Analysis";
                // The Analysis line posts to the split row's own nominal, not to AnalysisID.
                objSQlComm.Parameters["@NOMINALID"].Value = NomID;
                objSQlComm.Parameters["@ANALYSISID"].Value = intNominalID;
                objSQlComm.Parameters["@DEBIT"].Value = 0;
                objSQlComm.Parameters["@CREDIT"].Value = GROSS - VATAmt;
                // VATAMOUNT is repeated on the Analysis line, so it shows the VAT that belongs
                // with it.
                objSQlComm.Parameters["@VATAMOUNT"].Value = VATAmt;
                objSQlComm.Parameters["@NARRATION"].Value = Narr;
                // Links this line to the VAT line just written.
                objSQlComm.Parameters["@VATREFID"].Value = intVATREFID;
                objSQlComm.Parameters["@VATID"].Value = VATID;
                objSQlComm.Parameters["@VATCODE"].Value = VATCode;
                objSQlComm.Parameters["@VATRATE"].Value = VATRate;
                objSQlComm.Parameters["@NETAMOUNT"].Value = GROSS - VATAmt; ;
                objSQlComm.Parameters["@GROSSAMOUNT"].Value = GROSS;
                objSQlComm.Parameters["@BALANCE"].Value = GROSS;
                objSQlComm.Parameters["@DISCAMOUNT"].Value = 0;
                objSQlComm.Parameters["@CREATEDBY"].Value = intUserID;
                objSQlComm.Parameters["@CREATEDON"].Value = DateTime.Now;
                objSQlComm.Parameters["@LASTCHANGEDBY"].Value = intUserID;
                objSQlComm.Parameters["@LASTCHANGEDON"].Value = DateTime.Now;
                objSQlComm.ExecuteNonQuery();

                return true;
            }

            catch (SqlException err)
            {
                ErrorMsg = err.ToString();
                // Returns false without rolling back. AdjustSplitGridRecords turns that into an
                // exception.
                return false;
            }
        }

        /// <summary>
        /// Method to save as a Split Analysis
        /// </summary>
        /// <param name="objSQlComm"></param>
        /// <returns></returns>
        private bool InsertAnalysisSplit(SqlCommand objSQlComm)
        {
            objSQlComm.Parameters.Clear();
            try
            {
                // The single Analysis line written when no split grid exists. Its NETAMOUNT,
                // GROSSAMOUNT, VATAMOUNT and BALANCE columns are all set to 0 below.
                string strSQL = "INSERT INTO RECURRINGJOURNAL(TRANID, CLIENTID, JOBID, DocNO, REFNO, PayType, ";
                strSQL += "TRANTYPE, TRANSUBTYPE,  ";
                strSQL += "NOMINALID, ANALYSISID, DEBIT, CREDIT, NARRATION, ";
                strSQL += "NETAMOUNT, GROSSAMOUNT, VATAMOUNT, BALANCE, ";
                strSQL += "CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON)";
                strSQL += " VALUES ";

                strSQL += "(@TRANID, @CLIENTID, @JOBID, @DocNO, @REFNO, @PayType, ";
                strSQL += "@TRANTYPE, @TRANSUBTYPE,  ";
                strSQL += "@NOMINALID, @ANALYSISID, @DEBIT, @CREDIT, @NARRATION, ";
                strSQL += "@NETAMOUNT, @GROSSAMOUNT, @VATAMOUNT, @BALANCE, ";
                strSQL += "@CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON)";

                objSQlComm.CommandText = strSQL;

                objSQlComm.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@DocNO", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@REFNO", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@PayType", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@TRANTYPE", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@TRANSUBTYPE", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@NOMINALID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@ANALYSISID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@DEBIT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@CREDIT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@NARRATION", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@NETAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@GROSSAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@VATAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@BALANCE", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@CREATEDBY", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@CREATEDON", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDON", SqlDbType.DateTime));

                objSQlComm.Parameters["@TRANID"].Value = intTranID;
                objSQlComm.Parameters["@CLIENTID"].Value = intClientID;
                objSQlComm.Parameters["@JOBID"].Value = intJobID;
                objSQlComm.Parameters["@DocNO"].Value = strDocNo;
                objSQlComm.Parameters["@REFNO"].Value = strRefNo;
                objSQlComm.Parameters["@PayType"].Value = strPayType;
                objSQlComm.Parameters["@TRANTYPE"].Value = "Receipt";
                objSQlComm.Parameters["@TRANSUBTYPE"].Value = "Analysis";
                objSQlComm.Parameters["@NOMINALID"].Value = intAnalysisID;
                objSQlComm.Parameters["@ANALYSISID"].Value = intNominalID;
                objSQlComm.Parameters["@DEBIT"].Value = 0;
                // This credits net minus VAT, unlike the gross credited in InsertAnalysisReceipt.
                objSQlComm.Parameters["@CREDIT"].Value = dblNetAmount - dblVATAmount;
                objSQlComm.Parameters["@NARRATION"].Value = strNarration;
                // Example: a net of 100 with VAT of 20 credits 80 on this line, while its
                // NETAMOUNT stays 0.
                objSQlComm.Parameters["@NETAMOUNT"].Value = 0;
                objSQlComm.Parameters["@GROSSAMOUNT"].Value = 0;
                objSQlComm.Parameters["@VATAMOUNT"].Value = 0;
                objSQlComm.Parameters["@BALANCE"].Value = 0;
                objSQlComm.Parameters["@CREATEDBY"].Value = intUserID;
                objSQlComm.Parameters["@CREATEDON"].Value = DateTime.Now;
                objSQlComm.Parameters["@LASTCHANGEDBY"].Value = intUserID;
                objSQlComm.Parameters["@LASTCHANGEDON"].Value = DateTime.Now;
                objSQlComm.ExecuteNonQuery();

                return true;
            }

            catch (SqlException err)
            {
                ErrorMsg = err.ToString();
                if (SQLTran == null)
                    throw;
                SQLTran.Rollback();
                objSQlComm.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Method to save a control account split  (when user splits through split grid)
        /// </summary>
        /// <param name="objSQlComm"></param>
        /// <returns></returns>
        private bool UpdateControlForSplit(SqlCommand objSQlComm)
        {
            objSQlComm.Parameters.Clear();

            try
            {
                // For a split, the Master Control line has its analysis ID set back to AnalysisID.
                // This undoes the single-nominal value set by UpdateControlAnalysisID.
                string strSqlQry = "UPDATE RECURRINGJOURNAL SET ANALYSISID = @ANALYSISID WHERE TRANTYPE = 'Receipt' AND TRANID = @TRANID AND TRANSUBTYPE = 'Master Control'";
                objSQlComm.CommandText = strSqlQry;
                objSQlComm.Parameters.Add(new SqlParameter("@ANALYSISID", SqlDbType.Int));
                objSQlComm.Parameters["@ANALYSISID"].Value = intAnalysisID;
                objSQlComm.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
                objSQlComm.Parameters["@TRANID"].Value = intTranID;
                // Every Master Control line of this template is changed, and there is one per
                // TRANID.
                objSQlComm.ExecuteNonQuery();
                return true;
            }

            catch (SqlException err)
            {
                ErrorMsg = err.ToString();
                return false;
            }
        }

        /// <summary>
        /// Method to fetch allocation grid data
        /// </summary>
        /// <param name="objSQlComm"></param>
        /// <param name="intClient"></param>
        /// <param name="intJob"></param>
        /// <param name="intReceiptID"></param>
        /// <param name="IsDraftBill"></param>
        /// <returns>DataTable</returns>
        public DataTable FetchAllocGridData(SqlCommand objSQlComm, int intClient, int intJob, int intReceiptID, bool IsDraftBill)
        {
            DataTable dtbl = new DataTable();
            // The fetch fills UNALLOCATED with 0 and ALLOCAMOUNT with the WIP total. The loop
            // below turns them into figures relative to this receipt.
            dtbl = FetchAllocRecords(objSQlComm, intClient, intJob, intReceiptID, IsDraftBill);

            foreach (DataRow dr in dtbl.Rows)
            {
                double dblGross = Convert.ToDouble(dr["GROSSAMOUNT"].ToString());
                double dblAlloc = 0;
                // THISALLOC and DISCOUNT are this receipt's own allocation and discount on the
                // bill, or 0 when it has none.
                double dblThisAlloc = Convert.ToDouble(dr["THISALLOC"].ToString());
                double dblDisc = Convert.ToDouble(dr["DISCOUNT"].ToString());

                // INVNO is 0 when the bill has no allocation from this receipt. In that case the
                // WIP row's own ALLOCAMOUNT is used instead of summing the ALLOCATION table.
                if (Convert.ToInt32(dr["INVNO"].ToString()) != 0)
                {
                    // The total is summed from ALLOCATION for the bill, over every receipt
                    // including this one.
                    dblAlloc = GetTotalAllocAmount(objSQlComm, Convert.ToInt32(dr["INVNO"].ToString()));
                    // ALLOCAMOUNT becomes what other documents have allocated: the total allocated
                    // minus this receipt's own amount and discount. This lets the grid edit this
                    // receipt's share without counting it twice.
                    dr["ALLOCAMOUNT"] = dblAlloc - (dblThisAlloc + dblDisc);
                    // Example: a gross of 500, with 300 allocated in total, of which 100 is from
                    // this receipt, shows 200 allocated elsewhere and 200 unallocated.
                    dr["UNALLOCATED"] = dblGross - dblAlloc;
                }
                else
                {
                    // Example: a bill with a gross of 500, whose WIP row shows 120 allocated and
                    // no allocation from this receipt, keeps ALLOCAMOUNT 120 and shows 380
                    // unallocated.
                    dblAlloc = Convert.ToDouble(dr["ALLOCAMOUNT"].ToString());
                    dr["ALLOCAMOUNT"] = dblAlloc - (dblThisAlloc + dblDisc);
                    dr["UNALLOCATED"] = dblGross - dblAlloc;
                }
            }

            return dtbl;
        }

        /// <summary>
        /// Method to fetch allocation records
        /// </summary>
        /// <param name="objSQlComm"></param>
        /// <param name="intClient"></param>
        /// <param name="intJob"></param>
        /// <param name="intReceiptID"></param>
        /// <param name="IsDraftBill"></param>
        /// <returns>DataTable</returns>
        public DataTable FetchAllocRecords(SqlCommand objSQlComm, int intClient, int intJob, int intReceiptID, bool IsDraftBill)
        {
            // The wait cursor is reset on both the success path and the error path below.
            Cursor.Current = Cursors.WaitCursor;
            objSQlComm.Parameters.Clear();
            DataTable dtbl = new DataTable();
            string strSQL = "";
            // A new receipt, with ID 0, only sees current-year bills that are not yet fully
            // allocated. An existing receipt sees all its client and job bills so that its earlier
            // allocations stay visible.
            if (intReceiptID == 0)
            {
                // The left join on ADJID keeps every matching bill even when this receipt has no
                // allocation on it, and its DISCOUNT, THISALLOC and INVNO then come back NULL.
                // Only raised Bills and Fees Journals for the client and job are listed.
                strSQL = "SELECT W.ID, W.JOURNALID, W.DOCNO, W.REFNO, W.TRANDATE, W.TRANTYPE, W.TRANSUBTYPE, W.DISCAMOUNT, W.GROSSAMOUNT, W.ALLOCAMOUNT, A.DISCOUNT, A.AMOUNT AS THISALLOC, A.DOCID AS INVNO " +
                    " FROM  WIP W LEFT OUTER JOIN ALLOCATION A ON W.JOURNALID = A.DOCID AND A.ADJID = @RECEIPTID " +
                    "WHERE W.TRANTYPE  IN('Bill','Fees Journal') AND W.TRANSUBTYPE = 'Bills Raised' AND W.CLIENTID = @CLIENTID AND W.ALLOCAMOUNT < W.GROSSAMOUNT ";
                // With draft checking on, only signed-off bills, or those with no sign-off value,
                // and fees journals can be allocated.
                if (IsDraftBill)
                    strSQL += " AND (W.SignedOff='Yes' or W.SignedOff is null or W.SignedOff='' or W.TRANTYPE='Fees Journal') ";
                strSQL += "AND W.JOBID = @JOBID AND W.YEARFLAG = 'C' ORDER BY W.TRANDATE ";
            }
            else
            {
                // This form has no YEARFLAG or ALLOCAMOUNT test, so an existing receipt also lists
                // fully allocated and earlier-year bills, with its own share on each.
                strSQL = "SELECT W.ID, W.JOURNALID, W.DOCNO, W.REFNO, W.TRANDATE, W.TRANTYPE, W.TRANSUBTYPE, W.DISCAMOUNT, W.GROSSAMOUNT, W.ALLOCAMOUNT, A.DISCOUNT, A.AMOUNT AS THISALLOC, A.DOCID AS INVNO  FROM  WIP W LEFT OUTER JOIN ALLOCATION A ON W.JOURNALID = A.DOCID AND A.ADJID = @RECEIPTID " +
                    "WHERE W.TRANTYPE  IN('Bill','Fees Journal') AND W.TRANSUBTYPE = 'Bills Raised' AND W.CLIENTID = @CLIENTID  ";
                if (IsDraftBill)
                    strSQL += " AND (W.SignedOff='Yes' or W.SignedOff is null or W.SignedOff='' or W.TRANTYPE='Fees Journal') ";
                strSQL += "AND W.JOBID = @JOBID ORDER BY W.TRANDATE ";
            }
            objSQlComm.CommandText = strSQL;

            objSQlComm.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
            objSQlComm.Parameters["@CLIENTID"].Value = intClient;

            objSQlComm.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
            objSQlComm.Parameters["@JOBID"].Value = intJob;

            objSQlComm.Parameters.Add(new SqlParameter("@RECEIPTID", SqlDbType.Int));
            objSQlComm.Parameters["@RECEIPTID"].Value = intReceiptID;

            SqlDataReader drd = null;
            try
            {
                // The connection is opened if needed and left open afterwards for the caller's
                // next command.
                if (objSQlComm.Connection.State == ConnectionState.Closed)
                    objSQlComm.Connection.Open();
                drd = objSQlComm.ExecuteReader();
                // The columns are built here rather than taken from the reader, so their types are
                // fixed. IDs are kept as strings.
                dtbl.Columns.Add("ID", System.Type.GetType("System.String"));
                dtbl.Columns.Add("JOURNALID", System.Type.GetType("System.String"));
                dtbl.Columns.Add("DOCNO", System.Type.GetType("System.String"));
                dtbl.Columns.Add("REFNO", System.Type.GetType("System.String"));
                // INVNO is stored as a string, and FetchAllocGridData converts it back to test it
                // for 0.
                dtbl.Columns.Add("INVNO", System.Type.GetType("System.String"));
                dtbl.Columns.Add("TRANDATE", System.Type.GetType("System.DateTime"));
                dtbl.Columns.Add("TRANTYPE", System.Type.GetType("System.String"));
                dtbl.Columns.Add("TRANSUBTYPE", System.Type.GetType("System.String"));
                dtbl.Columns.Add("GROSSAMOUNT", System.Type.GetType("System.Double"));
                dtbl.Columns.Add("DISCAMOUNT", System.Type.GetType("System.Double"));
                dtbl.Columns.Add("ALLOCAMOUNT", System.Type.GetType("System.Double"));
                dtbl.Columns.Add("UNALLOCATED", System.Type.GetType("System.Double"));
                dtbl.Columns.Add("DISCOUNT", System.Type.GetType("System.Double"));
                dtbl.Columns.Add("THISALLOC", System.Type.GetType("System.Double"));
                dtbl.Columns.Add("OLDDISCOUNT", System.Type.GetType("System.Double"));
                dtbl.Columns.Add("OLDTHISALLOC", System.Type.GetType("System.Double"));

                while (drd.Read())
                {
                    // A NULL transaction date stays DateTime.MinValue.
                    DateTime tranDate = Convert.ToDateTime(null);
                    if (drd["TRANDATE"].ToString().Length > 0)
                        tranDate = Convert.ToDateTime(drd["TRANDATE"].ToString());
                    int intInv = 0;
                    // A bill with no allocation from this receipt gets INVNO 0, which
                    // FetchAllocGridData uses to choose its branch.
                    if (drd["INVNO"].ToString() != "")
                        intInv = Convert.ToInt32(drd["INVNO"].ToString());
                    double dblThisAlloc = 0;
                    if (drd["THISALLOC"].ToString() != "")
                        dblThisAlloc = Convert.ToDouble(drd["THISALLOC"].ToString());
                    double dblDiscount = 0;
                    if (drd["DISCOUNT"].ToString() != "")
                        dblDiscount = Convert.ToDouble(drd["DISCOUNT"].ToString());

                    // UNALLOCATED is a placeholder here, and FetchAllocGridData fills it in.
                    double dblUnalloc = 0;

                    // OLDDISCOUNT and OLDTHISALLOC keep the values as read, so that saving can
                    // post only the change against each bill.
                    dtbl.Rows.Add(new object[] {	drd["ID"].ToString(),drd["JOURNALID"].ToString(),drd["DOCNO"].ToString(),
													drd["REFNO"].ToString(), intInv.ToString(), tranDate,
													drd["TRANTYPE"].ToString(), drd["TRANSUBTYPE"].ToString(), 
													Convert.ToDouble(drd["GROSSAMOUNT"].ToString()), Convert.ToDouble(drd["DISCAMOUNT"].ToString()),
													Convert.ToDouble(drd["ALLOCAMOUNT"].ToString()), dblUnalloc,dblDiscount,dblThisAlloc, dblDiscount, dblThisAlloc});
                }
                drd.Close();
                Cursor.Current = Cursors.Default;
                return dtbl;
            }

            catch (SqlException err)
            {
                Cursor.Current = Cursors.Default;
                strErrMsg = err.Message;
                if (drd != null) drd.Close();
                // Null is returned on a database error, with the message stored in ErrorMsg.
                return null;
            }
        }

        /// <summary>
        /// Method to get Total Allocated Amount
        /// </summary>
        /// <param name="objSQlComm"></param>
        /// <param name="intDoc"></param>
        /// <returns>TotalAllocAmt</returns>
        public double GetTotalAllocAmount(SqlCommand objSQlComm, int intDoc)
        {
            objSQlComm.Parameters.Clear();
            double dblTotalAlloc = 0;
            Cursor.Current = Cursors.WaitCursor;
            // The sum covers every receipt allocated to the bill, so FetchAllocGridData has to
            // take this receipt's part back out.
            string strSQL = "SELECT  SUM (AMOUNT) AS ALLOCAMT FROM ALLOCATION WHERE DOCID = @DOCID ";
            // A bill with no allocations gives a NULL sum, which is read as 0.
            objSQlComm.CommandText = strSQL;
            objSQlComm.Parameters.Add(new SqlParameter("@DOCID", SqlDbType.Int));
            objSQlComm.Parameters["@DOCID"].Value = intDoc;

            try
            {
                SqlDataReader drd = null;
                drd = objSQlComm.ExecuteReader();

                while (drd.Read())
                {
                    if (drd["ALLOCAMT"].ToString() == "")
                    {
                        dblTotalAlloc = 0;
                    }
                    else
                    {
                        dblTotalAlloc = Convert.ToDouble(drd["ALLOCAMT"].ToString());
                    }
                }

                drd.Close();
                Cursor.Current = Cursors.Default;
                return dblTotalAlloc;
            }

            catch (SqlException err)
            {
                Cursor.Current = Cursors.Default;
                strErrMsg = err.Message;
                // On an error, the value returned is 0 unless a row had already been read.
                return dblTotalAlloc;
            }
        }

        /// <summary>
        /// Method to fill Allocation Grid when Auto Allocate flag is checked
        /// </summary>
        /// <param name="dtbl"></param>
        private void AutoAllocation(DataTable dtbl)
        {
            // Auto allocation spends the net amount against bills in the order given, oldest
            // transaction date first from the fetch, until it runs out.
            double dblRecord = dblNetAmount;
            foreach (DataRow dtblRow in dtbl.Rows)
            {
                // Any discount or amount typed into the grid is discarded, so auto allocation
                // starts every bill from nothing.
                dtblRow["DISCOUNT"] = 0;
                dtblRow["THISALLOC"] = 0;
                double dblUnAlloc = 0;
                // After FetchAllocGridData, ALLOCAMOUNT already excludes this receipt, so this is
                // what other documents leave unpaid on the bill.
                dblUnAlloc = Convert.ToDouble(dtblRow["GROSSAMOUNT"]) - Convert.ToDouble(dtblRow["ALLOCAMOUNT"]);

                // Example: a net of 150 against bills with 100 and 80 unallocated gives 100 to the
                // first and 50 to the second, leaving 30 unallocated. Once the remainder is 0, the
                // later bills get nothing.
                if (dblUnAlloc <= dblRecord && dblRecord > 0)
                {
                    dtblRow["THISALLOC"] = dblUnAlloc;
                    dblRecord = dblRecord - dblUnAlloc;
                }
                else if (dblUnAlloc >= dblRecord && dblRecord > 0)
                {
                    // Reached only when the bill needs more than remains, because an exact match
                    // took the first branch. The bill takes all that is left.
                    dtblRow["THISALLOC"] = dblRecord;
                    dblRecord = 0;
                }
                // Discount is reset to 0 above, so the unallocated figure here is just what this
                // receipt leaves unpaid.
                dtblRow["UNALLOCATED"] = dblUnAlloc - (Convert.ToDouble(dtblRow["DISCOUNT"]) + Convert.ToDouble(dtblRow["THISALLOC"]));
            }
        }

        /// <summary>
        /// Method to save Allocations according to user entered values
        /// </summary>
        /// <param name="objSQlComm"></param>
        /// <param name="dtTranDate"></param>
        private void AdjustAllocationGridRecords(SqlCommand objSQlComm, DateTime dtTranDate, bool IsDraftBill)
        {
            // The total starts from 0 on every call, and the loop rebuilds it.
            dblAllocAmount = 0;
            try
            {
                // With auto allocation on, the grid from the caller is replaced by a fresh fetch
                // that is then filled automatically.
                if (strAutoAllocate == "Yes")
                {
                    // Receipt ID 0 selects the new-receipt form of the query.
                    dblAllocationDataTable = FetchAllocGridData(objSQlComm, intClientID, intJobID, 0, IsDraftBill);
                    AutoAllocation(dblAllocationDataTable);
                }
                if (dblAllocationDataTable == null)
                    return;

                // With no bills there is nothing to move, and AllocAmount stays 0.
                if (dblAllocationDataTable.Rows.Count == 0)
                    return;

                int intMaster = 0, intWIPCost = 0;
                string strTranType = "";

                foreach (DataRow dblDataRow in dblAllocationDataTable.Rows)
                {
                    strTranType = "";
                    strTranType = dblDataRow["TRANTYPE"].ToString().Trim();
                    // WIP stores bills as "Bill", but their journal Control lines are looked up
                    // under "Sales Invoice".
                    if (strTranType == "Bill")
                        strTranType = "Sales Invoice";
                    // Each grid row moves the bill's WIP and journal totals and both parties'
                    // Control lines by the difference from the old values, then replaces its
                    // ALLOCATION row.
                    UpdateWIPAllocAmount(objSQlComm, Convert.ToDouble(dblDataRow["DISCOUNT"]) + Convert.ToDouble(dblDataRow["THISALLOC"]),
                        Convert.ToDouble(dblDataRow["OLDDISCOUNT"]) + Convert.ToDouble(dblDataRow["OLDTHISALLOC"]), Convert.ToDouble(dblDataRow["DISCOUNT"]),
                        Convert.ToDouble(dblDataRow["OLDDISCOUNT"]), Convert.ToInt32(dblDataRow["ID"]));
                    // The bill's journal line moves by the same amount and discount changes as its
                    // WIP row.
                    UpdateJournalAllocAmount(objSQlComm, Convert.ToInt32(dblDataRow["JOURNALID"]),
                        Convert.ToDouble(dblDataRow["DISCOUNT"]) + Convert.ToDouble(dblDataRow["THISALLOC"]),
                        Convert.ToDouble(dblDataRow["OLDDISCOUNT"]) + Convert.ToDouble(dblDataRow["OLDTHISALLOC"]),
                        Convert.ToDouble(dblDataRow["DISCOUNT"]), Convert.ToDouble(dblDataRow["OLDDISCOUNT"]));

                    // The bill's transaction number is read from its journal line, so that all its
                    // Control lines can be matched.
                    intMaster = GetMasterTranID(objSQlComm, Convert.ToInt32(dblDataRow["JOURNALID"]));
                    // The bill's cost centre comes from its raised WIP row for this client and
                    // job.
                    intWIPCost = GetWIPCostCentre(objSQlComm, Convert.ToInt32(dblDataRow["JOURNALID"]), intClientID, intJobID, "Bill");

                    // Bill side: the Control lines of the bill's transaction in that cost centre
                    // take the change in amount plus discount, and the change in discount.
                    UpdateInvoiceControl(objSQlComm, intMaster, intWIPCost,
                        Convert.ToDouble(dblDataRow["DISCOUNT"]) + Convert.ToDouble(dblDataRow["THISALLOC"]),
                        Convert.ToDouble(dblDataRow["OLDDISCOUNT"]) + Convert.ToDouble(dblDataRow["OLDTHISALLOC"]),
                        Convert.ToDouble(dblDataRow["DISCOUNT"]),
                        Convert.ToDouble(dblDataRow["OLDDISCOUNT"]), strTranType);

                    // The receipt's own Control line is found through the Master Control journal
                    // ID saved in intNewMainID.
                    intMaster = GetMasterTranID(objSQlComm, intNewMainID);
                    // The receipt's WIP row, written by InsertWIP, supplies the receipt's cost
                    // centre.
                    intWIPCost = GetWIPCostCentre(objSQlComm, intNewMainID, intClientID, intJobID, "Receipt");

                    // Receipt side: the same changes are applied to the receipt's own Control
                    // journal lines.
                    UpdateInvoiceControl(objSQlComm, intMaster, intWIPCost,
                        Convert.ToDouble(dblDataRow["DISCOUNT"]) + Convert.ToDouble(dblDataRow["THISALLOC"]),
                        Convert.ToDouble(dblDataRow["OLDDISCOUNT"]) + Convert.ToDouble(dblDataRow["OLDTHISALLOC"]),
                        Convert.ToDouble(dblDataRow["DISCOUNT"]),
                        Convert.ToDouble(dblDataRow["OLDDISCOUNT"]), "Receipt");

                    // The old allocation row for this bill and receipt is deleted before a new one
                    // is inserted, so that each pair has at most one row.
                    DeleteFromAllocation(objSQlComm, Convert.ToInt32(dblDataRow["JOURNALID"]), intNewMainID);
                    // The allocation stores the grid's own TRANTYPE, so a bill keeps "Bill" here
                    // rather than the mapped "Sales Invoice".
                    InsertToAllocation(objSQlComm, Convert.ToInt32(dblDataRow["JOURNALID"]), dblDataRow["TRANTYPE"].ToString(),
                        Convert.ToDateTime(dblDataRow["TRANDATE"]), Convert.ToDouble(dblDataRow["THISALLOC"]),
                        Convert.ToDouble(dblDataRow["DISCOUNT"]), dtTranDate);
                    // The total that is written back to the receipt's journal and WIP allocation
                    // counts amounts only, not discounts.
                    dblAllocAmount += Convert.ToDouble(dblDataRow["THISALLOC"]);
                }
            }
            catch { throw; }
        }

        /// <summary>
        /// Method to update wip (amounts) because of changes in allocation grid
        /// </summary>
        /// <param name="objSQlComm"></param>
        /// <param name="dblAllocAmt"></param>
        /// <param name="dblPrevAllocAmt"></param>
        /// <param name="dbldisc"></param>
        /// <param name="dblPrevDisc"></param>
        /// <param name="intWIPID"></param>
        /// <returns></returns>
        private bool UpdateWIPAllocAmount(SqlCommand objSQlComm, double dblAllocAmt, double dblPrevAllocAmt,
            double dbldisc, double dblPrevDisc, int intWIPID)
        {
            // An ID of 0 means there is no WIP bill row to update, and it is treated as success.
            if (intWIPID == 0)
                return true;

            objSQlComm.Parameters.Clear();
            try
            {
                string strSQL = "UPDATE WIP SET ALLOCAMOUNT = ALLOCAMOUNT + @ALLOCAMOUNT, ALLOCDISC = ALLOCDISC + @ALLOCDISC, BALANCE = BALANCE - @ALLOCAMOUNT WHERE ID = @ID AND TRANTYPE IN('Bill', 'Fees Journal') AND TRANSUBTYPE = 'Bills Raised'";
                objSQlComm.CommandText = strSQL;
                objSQlComm.Parameters.Add(new SqlParameter("@ALLOCAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@ALLOCDISC", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                // Only the change since the last save is added. Example: raising an allocation
                // from 40 to 70 adds 30 to ALLOCAMOUNT and takes 30 off BALANCE.
                objSQlComm.Parameters["@ALLOCAMOUNT"].Value = (dblAllocAmt - dblPrevAllocAmt);
                // Example: a row moving from amount 40 and discount 0 to amount 60 and discount 10
                // adds 30 to ALLOCAMOUNT and 10 to ALLOCDISC, and takes 30 off BALANCE.
                objSQlComm.Parameters["@ALLOCDISC"].Value = (dbldisc - dblPrevDisc);
                // The WHERE clause also requires a raised Bill or Fees Journal, so any other WIP
                // row with this ID is left alone.
                objSQlComm.Parameters["@ID"].Value = intWIPID;
                objSQlComm.ExecuteNonQuery();
                return true;
            }
            catch (SqlException err)
            {
                ErrorMsg = err.ToString();
                if (SQLTran == null)
                    throw;
                SQLTran.Rollback();
                objSQlComm.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Method to update journal (Allocation amounts) because of changes in allocation grid
        /// </summary>
        /// <param name="objSQlComm"></param>
        /// <param name="intJournalID"></param>
        /// <param name="dblAllocAmt"></param>
        /// <param name="dblPrevAllocAmt"></param>
        /// <param name="dbldisc"></param>
        /// <param name="dblPrevDisc"></param>
        /// <returns></returns>
        private bool UpdateJournalAllocAmount(SqlCommand objSQlComm, int intJournalID, double dblAllocAmt,
            double dblPrevAllocAmt, double dbldisc, double dblPrevDisc)
        {
            objSQlComm.Parameters.Clear();

            try
            {
                // The bill's JOURNAL row, matched by ID alone, gets the same changes as its WIP
                // row. A journal ID with no row changes nothing.
                string strSQL = "UPDATE JOURNAL SET ALLOCAMOUNT = ALLOCAMOUNT + @ALLOCAMOUNT,  DISCAMOUNT = DISCAMOUNT + @DISCAMOUNT WHERE ID = @ID";
                objSQlComm.CommandText = strSQL;
                objSQlComm.Parameters.Add(new SqlParameter("@ALLOCAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@DISCAMOUNT", SqlDbType.Decimal));

                objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                objSQlComm.Parameters["@ALLOCAMOUNT"].Value = (dblAllocAmt - dblPrevAllocAmt);
                objSQlComm.Parameters["@DISCAMOUNT"].Value = (dbldisc - dblPrevDisc);
                objSQlComm.Parameters["@ID"].Value = intJournalID;
                objSQlComm.ExecuteNonQuery();
                return true;
            }

            catch (SqlException err)
            {
                ErrorMsg = err.ToString();
                if (SQLTran == null)
                    throw;
                SQLTran.Rollback();
                objSQlComm.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Method to update receipt journal (Allocation amount) because of changes in allocation grid
        /// </summary>
        /// <param name="objSQlComm"></param>
        /// <param name="intRec"></param>
        /// <param name="dblAllocAmt"></param>
        /// <returns></returns>
        private bool UpdateReceiptAllocAmount(SqlCommand objSQlComm, int intRec, double dblAllocAmt)
        {
            objSQlComm.Parameters.Clear();

            try
            {
                // The receipt's own journal line has the allocation total added to it. The
                // parameter value is set further down.
                string strSQL = "UPDATE JOURNAL SET ALLOCAMOUNT = ALLOCAMOUNT + @ALLOCAMOUNT   WHERE ID = @ID";
                objSQlComm.CommandText = strSQL;
                objSQlComm.Parameters.Add(new SqlParameter("@ALLOCAMOUNT", SqlDbType.Decimal));
                if (dblAllocationDataTable == null)
                    objSQlComm.Parameters["@ALLOCAMOUNT"].Value = 0;
                if (dblAllocationDataTable.Rows.Count == 0)
                    objSQlComm.Parameters["@ALLOCAMOUNT"].Value = 0;

                objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                // This assignment overwrites the zeroing above, so the journal always receives
                // dblAllocAmt.
                objSQlComm.Parameters["@ALLOCAMOUNT"].Value = dblAllocAmt;
                // intRec is the posted Master Control journal ID passed in from
                // InsertIntoMainJournalTable.
                objSQlComm.Parameters["@ID"].Value = intRec;
                objSQlComm.ExecuteNonQuery();

                // The WIP update reuses the @ID value, the receipt's journal ID, and the current
                // @ALLOCAMOUNT. WIP receives the allocation as a set value while JOURNAL had it
                // added.
                strSQL = "UPDATE WIP SET ALLOCAMOUNT = @ALLOCAMOUNT   WHERE JournalID = @ID";

                // Example: with an empty grid, AdjustAllocationGridRecords left AllocAmount at 0,
                // so the journal has 0 added and the WIP row is set to 0 as well.
                if (dblAllocationDataTable == null)
                    objSQlComm.Parameters["@ALLOCAMOUNT"].Value = 0;
                if (dblAllocationDataTable.Rows.Count == 0)
                    objSQlComm.Parameters["@ALLOCAMOUNT"].Value = 0;
                objSQlComm.CommandText = strSQL;
                objSQlComm.ExecuteNonQuery();

                return true;
            }

            catch (SqlException Err)
            {
                ErrorMsg = Err.ToString();
                if (SQLTran == null)
                    throw;
                SQLTran.Rollback();
                objSQlComm.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Method to delete from ALLOCATION table because of changes in allocation grid
        /// </summary>
        /// <param name="objSQlComm"></param>
        /// <param name="intDocID"></param>
        /// <param name="intReceiptID"></param>
        /// <returns></returns>
        private bool DeleteFromAllocation(SqlCommand objSQlComm, int intDocID, int intReceiptID)
        {
            objSQlComm.Parameters.Clear();

            try
            {
                string strSqlQry = "DELETE FROM ALLOCATION WHERE DOCID = @DOCID AND ADJID = @ADJID";
                objSQlComm.CommandText = strSqlQry;

                objSQlComm.Parameters.Add(new SqlParameter("@DOCID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@ADJID", SqlDbType.Int));

                objSQlComm.Parameters["@DOCID"].Value = intDocID;
                // The receipt side is the posted Master Control journal ID, the same ID that
                // InsertToAllocation writes as ADJID.
                objSQlComm.Parameters["@ADJID"].Value = intReceiptID;

                objSQlComm.ExecuteNonQuery();
                return true;
            }
            catch (SqlException err)
            {
                ErrorMsg = err.ToString();
                if (SQLTran == null)
                    throw;
                SQLTran.Rollback();
                objSQlComm.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Method to save allocation because of changes in allocation grid
        /// </summary>
        /// <param name="objSQlComm"></param>
        /// <param name="intDocID"></param>
        /// <param name="strDocTranType"></param>
        /// <param name="dtDocTranDate"></param>
        /// <param name="dblAllocationAmt"></param>
        /// <param name="dblDiscountAmt"></param>
        /// <param name="dtTranDate"></param>
        /// <returns></returns>
        private bool InsertToAllocation(SqlCommand objSQlComm, int intDocID, string strDocTranType, DateTime dtDocTranDate, double dblAllocationAmt, double dblDiscountAmt, DateTime dtTranDate)
        {
            // A row with neither amount nor discount writes no allocation record, so cleared grid
            // lines leave nothing behind.
            if (dblAllocationAmt == 0 && dblDiscountAmt == 0)
                return true;

            objSQlComm.Parameters.Clear();

            try
            {
                string strSQL = "INSERT INTO ALLOCATION(DOCID, DOCTRANTYPE, DOCTRANDATE, ADJID, ADJTRANTYPE, ADJTRANDATE, ";
                strSQL += "AMOUNT, DISCOUNT, CLIENTID, JOBID, CONVAMOUNT, ";
                strSQL += "CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON)";
                strSQL += " VALUES ";
                strSQL += "(@DOCID, @DOCTRANTYPE, @DOCTRANDATE, @ADJID, @ADJTRANTYPE, @ADJTRANDATE, ";
                strSQL += "@AMOUNT, @DISCOUNT, @CLIENTID, @JOBID, @CONVAMOUNT, ";
                strSQL += "@CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON)";

                objSQlComm.CommandText = strSQL;
                objSQlComm.Parameters.Add(new SqlParameter("@DOCID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@DOCTRANTYPE", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@DOCTRANDATE", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@ADJID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@ADJTRANTYPE", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@ADJTRANDATE", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@AMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@DISCOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@CONVAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@CREATEDBY", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@CREATEDON", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDON", SqlDbType.DateTime));

                objSQlComm.Parameters["@DOCID"].Value = intDocID;
                // DOCTRANDATE is the bill's own date from the grid, and ADJTRANDATE below is the
                // posting date.
                objSQlComm.Parameters["@DOCTRANTYPE"].Value = strDocTranType;
                objSQlComm.Parameters["@DOCTRANDATE"].Value = dtDocTranDate;
                // The receipt side of the allocation is always the Master Control journal ID of
                // the entry being posted.
                objSQlComm.Parameters["@ADJID"].Value = intNewMainID;
                objSQlComm.Parameters["@ADJTRANTYPE"].Value = "Receipt";
                objSQlComm.Parameters["@ADJTRANDATE"].Value = dtTranDate;
                objSQlComm.Parameters["@AMOUNT"].Value = dblAllocationAmt;
                objSQlComm.Parameters["@DISCOUNT"].Value = dblDiscountAmt;
                objSQlComm.Parameters["@CLIENTID"].Value = intClientID;
                objSQlComm.Parameters["@JOBID"].Value = intJobID;
                // CONVAMOUNT takes the amount unchanged, with no currency factor applied to
                // allocations.
                objSQlComm.Parameters["@CONVAMOUNT"].Value = dblAllocationAmt;
                objSQlComm.Parameters["@CREATEDBY"].Value = intUserID;
                objSQlComm.Parameters["@CREATEDON"].Value = DateTime.Now;
                objSQlComm.Parameters["@LASTCHANGEDBY"].Value = intUserID;
                objSQlComm.Parameters["@LASTCHANGEDON"].Value = DateTime.Now;
                objSQlComm.ExecuteNonQuery();

                return true;
            }

            catch (SqlException err)
            {
                ErrorMsg = err.ToString();
                if (SQLTran == null)
                    throw;
                SQLTran.Rollback();
                objSQlComm.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Method to fetch recurring control records
        /// </summary>
        /// <returns></returns>
        public DataTable FetchData()
        {
            Cursor.Current = Cursors.WaitCursor;
            DataTable dtbl = new DataTable();
            // Reads only the row whose ID is this template's ID, in the current year. It is joined
            // to its client code and name and its job code, and the bank account text is built
            // from the nominal code, four spaces and the description.
            string strSQL = "select R.*, C.CODE AS CLIENTCODE, NA.NAME, (N.CODE + '    ' + N.DESCRIPTION) AS BANKACCOUNT, J.CODE AS JOBCODE FROM RECURRINGJOURNAL R LEFT OUTER JOIN CLIENT C ON  R.CLIENTID = C.ID LEFT OUTER JOIN JOB J ON  R.JOBID = J.ID LEFT OUTER JOIN NOMINALANALYSIS N ON  R.NOMINALID = N.ID LEFT JOIN NAME NA ON  C.NAMEID = NA.ID WHERE R.ID = @ID AND R.YEARFLAG = 'C'";

            SqlCommand objSQlComm = new SqlCommand(strSQL, this.Connection);
            // The connection is opened if closed and left open after the read.
            if (this.Connection.State == ConnectionState.Closed)
                this.Connection.Open();
            objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
            objSQlComm.Parameters["@ID"].Value = intID;
            SqlDataReader drd = null;

            try
            {
                drd = objSQlComm.ExecuteReader();
                // The order of these columns must match the order of the values added in the loop.
                dtbl.Columns.Add("BANKACCOUNT", System.Type.GetType("System.String"));
                dtbl.Columns.Add("REFNO", System.Type.GetType("System.String"));
                dtbl.Columns.Add("PayType", System.Type.GetType("System.String"));
                dtbl.Columns.Add("CLIENTID", System.Type.GetType("System.String"));
                dtbl.Columns.Add("JOBID", System.Type.GetType("System.String"));
                dtbl.Columns.Add("NARRATION", System.Type.GetType("System.String"));
                dtbl.Columns.Add("DEBIT", System.Type.GetType("System.Double"));
                dtbl.Columns.Add("NETAMOUNT", System.Type.GetType("System.Double"));
                dtbl.Columns.Add("VATAMOUNT", System.Type.GetType("System.Double"));
                dtbl.Columns.Add("GROSSAMOUNT", System.Type.GetType("System.Double"));
                dtbl.Columns.Add("AUTOALLOCATE", System.Type.GetType("System.String"));
                dtbl.Columns.Add("FIRSTENTRY", System.Type.GetType("System.DateTime"));
                dtbl.Columns.Add("NOOFENTRIES", System.Type.GetType("System.String"));
                dtbl.Columns.Add("FREQUENCY", System.Type.GetType("System.String"));
                dtbl.Columns.Add("PUTONHOLD", System.Type.GetType("System.String"));
                dtbl.Columns.Add("LASTENTRY", System.Type.GetType("System.DateTime"));
                // ENTRIESPOSTED is a string column, and the int read below is stored in it.
                dtbl.Columns.Add("ENTRIESPOSTED", System.Type.GetType("System.String"));

                while (drd.Read())
                {
                    // A NULL date reads as an empty string and stays DateTime.MinValue. This is
                    // the same marker the updates turn back into NULL.
                    DateTime firstEntry = Convert.ToDateTime(null);
                    if (drd["FIRSTENTRY"].ToString().Length > 0)
                        firstEntry = Convert.ToDateTime(drd["FIRSTENTRY"].ToString());
                    DateTime lastEntry = Convert.ToDateTime(null);
                    if (drd["LASTENTRY"].ToString().Length > 0)
                        lastEntry = Convert.ToDateTime(drd["LASTENTRY"].ToString());
                    int intEntries = 0;
                    // A NULL count reads as 0.
                    if (drd["ENTRIESPOSTED"].ToString() != "")
                        intEntries = Convert.ToInt32(drd["ENTRIESPOSTED"].ToString());

                    dtbl.Rows.Add(new object[] {	drd["BANKACCOUNT"].ToString(),drd["REFNO"].ToString(),
													drd["PayType"].ToString(),
													drd["CLIENTID"].ToString(), drd["JOBID"].ToString(),
													drd["NARRATION"].ToString(), drd["DEBIT"].ToString(),drd["NETAMOUNT"].ToString(),
													drd["VATAMOUNT"].ToString(), drd["GROSSAMOUNT"].ToString(),
													drd["AUTOALLOCATE"].ToString(), firstEntry, drd["NOOFENTRIES"].ToString(),
													drd["FREQUENCY"].ToString(), drd["PUTONHOLD"].ToString(), lastEntry,intEntries	});
                }

                drd.Close();
                Cursor.Current = Cursors.Default;
                return dtbl;
            }
            catch (SqlException err)
            {
                Cursor.Current = Cursors.Default;
                strErrMsg = err.Message;
                if (drd != null) drd.Close();
                objSQlComm.Dispose();
                // On an error, the reader and command are released and null is returned.
                return null;
            }
        }

        /// <summary>
        /// Method to fetch recurring receipts details
        /// </summary>
        /// <param name="intTran"></param>
        /// <returns></returns>
        public DataTable FetchRecurringRecords(int intTran)
        {
            Cursor.Current = Cursors.WaitCursor;
            DataTable dtbl = new DataTable();
            // Returns every line of the template, Master Control included, and TransferTojournal
            // copies them one by one.
            string strSQL = "SELECT * FROM RECURRINGJOURNAL WHERE TRANTYPE = 'Receipt' AND TRANID = @TRANID";

            SqlCommand objSQlComm = new SqlCommand(strSQL, this.Connection);
            objSQlComm.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
            objSQlComm.Parameters["@TRANID"].Value = intTran;
            SqlDataReader drd = null;

            try
            {
                // The connection is closed and its connection string reset before reading, so any
                // open reader or command on it is ended.
                this.Connection.Close();
                this.Connection.ConnectionString = strConnString;

                if (this.Connection.State == ConnectionState.Closed)
                    this.Connection.Open();
                drd = objSQlComm.ExecuteReader();
                dtbl.Columns.Add("ID", System.Type.GetType("System.String"));
                dtbl.Columns.Add("COSTCENTREID", System.Type.GetType("System.String"));
                dtbl.Columns.Add("TRANID", System.Type.GetType("System.String"));
                dtbl.Columns.Add("REFNO", System.Type.GetType("System.String"));
                dtbl.Columns.Add("PayType", System.Type.GetType("System.String"));
                dtbl.Columns.Add("TRANTYPE", System.Type.GetType("System.String"));
                dtbl.Columns.Add("TRANSUBTYPE", System.Type.GetType("System.String"));
                dtbl.Columns.Add("CLIENTID", System.Type.GetType("System.String"));
                dtbl.Columns.Add("JOBID", System.Type.GetType("System.String"));
                dtbl.Columns.Add("NOMINALID", System.Type.GetType("System.String"));
                dtbl.Columns.Add("ANALYSISID", System.Type.GetType("System.String"));
                dtbl.Columns.Add("DEBIT", System.Type.GetType("System.Double"));
                dtbl.Columns.Add("CREDIT", System.Type.GetType("System.Double"));
                dtbl.Columns.Add("NETAMOUNT", System.Type.GetType("System.Double"));
                dtbl.Columns.Add("VATAMOUNT", System.Type.GetType("System.Double"));
                dtbl.Columns.Add("GROSSAMOUNT", System.Type.GetType("System.Double"));
                dtbl.Columns.Add("NARRATION", System.Type.GetType("System.String"));
                dtbl.Columns.Add("VATID", System.Type.GetType("System.String"));
                dtbl.Columns.Add("VATREFID", System.Type.GetType("System.String"));
                dtbl.Columns.Add("VATCODE", System.Type.GetType("System.String"));
                dtbl.Columns.Add("VATRATE", System.Type.GetType("System.Double"));

                while (drd.Read())
                {
                    dtbl.Rows.Add(new object[] {			
							drd["ID"].ToString(),
							drd["COSTCENTREID"].ToString(),
							drd["TRANID"].ToString(),
							drd["REFNO"].ToString(),
							drd["PayType"].ToString(),
							drd["TRANTYPE"].ToString(), 
							drd["TRANSUBTYPE"].ToString(), 
							drd["CLIENTID"].ToString(),
							drd["JOBID"].ToString(),
							drd["NOMINALID"].ToString(),
							drd["ANALYSISID"].ToString(),
							Convert.ToDouble(drd["DEBIT"].ToString()),
							Convert.ToDouble(drd["CREDIT"].ToString()),
							Convert.ToDouble(drd["NETAMOUNT"].ToString()),
							Convert.ToDouble(drd["VATAMOUNT"].ToString()),
							Convert.ToDouble(drd["GROSSAMOUNT"].ToString()),
							drd["NARRATION"].ToString(),
							drd["VATID"].ToString(),
							drd["VATREFID"].ToString(),
							drd["VATCODE"].ToString(),
							Convert.ToDouble(drd["VATRATE"].ToString())});
                }
                drd.Close();
                objSQlComm.Dispose();
                // Connection is closed after the read, so a caller that had it open finds it
                // closed.
                this.Connection.Close();
                Cursor.Current = Cursors.Default;
                return dtbl;
            }
            catch (SqlException err)
            {
                Cursor.Current = Cursors.Default;
                strErrMsg = err.Message;
                this.Connection.Close();
                if (drd != null) drd.Close();
                objSQlComm.Dispose();
                return null;
            }
        }

        /// <summary>
        /// Method to transfer records to JOURNAL table from RECURRINGJOURNAL table
        /// </summary>
        /// <param name="objSQlComm"></param>
        /// <param name="RecurringData"></param>
        /// <param name="JournalTranDate"></param>
        /// <param name="JournalPeriodNo"></param>
        private void TransferTojournal(SqlCommand objSQlComm, DataTable RecurringData, DateTime JournalTranDate, int JournalPeriodNo)
        {
            try
            {
                objSQlComm.Parameters.Clear();
                string strSQLT = "";
                // One INSERT text is built once and reused for every template line. Only the
                // parameters are rebuilt for each row.
                string strSQL = "INSERT INTO JOURNAL(COSTCENTREID, TRANDATE, PERIODNO, TRANID, CLIENTID, JOBID, REFNO, PayType, DOCNO, DOCDATE, ";
                strSQL += "TRANTYPE, TRANSUBTYPE, ";
                strSQL += "NOMINALID, ANALYSISID, DEBIT, CREDIT, NETAMOUNT, VATAMOUNT, GROSSAMOUNT, HEADERTOTAL, ";
                strSQL += "NARRATION, VATID, VATREFID, VATCODE, VATRATE, ";
                strSQL += "CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON, CONVDEBIT, CONVCREDIT, CONVNETAMOUNT, CONVGROSSAMOUNT, CONVVATAMOUNT, CONVGROSSAMOUNT1)";
                strSQL += " VALUES ";
                strSQL += "(@COSTCENTREID, @TRANDATE, @PERIODNO, @TRANID, @CLIENTID, @JOBID, @REFNO, @PayType, @DOCNO, @DOCDATE, ";
                strSQL += "@TRANTYPE, @TRANSUBTYPE, ";
                strSQL += "@NOMINALID, @ANALYSISID, @DEBIT, @CREDIT, @NETAMOUNT, @VATAMOUNT, @GROSSAMOUNT, @HEADERTOTAL, ";
                strSQL += "@NARRATION, @VATID, @VATREFID, @VATCODE, @VATRATE, ";
                strSQL += "@CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON, @CONVDEBIT, @CONVCREDIT, @CONVNETAMOUNT, @CONVGROSSAMOUNT, @CONVVATAMOUNT, @CONVGROSSAMOUNT1)";
                strSQL += "SELECT @@IDENTITY AS AUTOID";

                // Every row of the template goes into the journal under one shared TRANID, which
                // is the highest Receipt TRANID plus 1.
                int intJMainID = GetMainTranID(objSQlComm, "Receipt");

                // Rows are posted in the order FetchRecurringRecords returned them.
                foreach (DataRow drRecRow in RecurringData.Rows)
                {
                    // The subtype is kept for the balance update that follows the insert.
                    strSQLT = drRecRow["TRANSUBTYPE"].ToString();
                    // The parameters are rebuilt from scratch for every row, since the previous
                    // row's balance update receives the same command.
                    objSQlComm.Parameters.Clear();
                    objSQlComm.CommandText = strSQL;
                    objSQlComm.Parameters.Add(new SqlParameter("@COSTCENTREID", SqlDbType.Int));
                    objSQlComm.Parameters.Add(new SqlParameter("@TRANDATE", SqlDbType.DateTime));
                    objSQlComm.Parameters.Add(new SqlParameter("@PERIODNO", SqlDbType.Int));
                    objSQlComm.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
                    objSQlComm.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
                    objSQlComm.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
                    objSQlComm.Parameters.Add(new SqlParameter("@REFNO", SqlDbType.VarChar));
                    objSQlComm.Parameters.Add(new SqlParameter("@PayType", SqlDbType.VarChar));
                    objSQlComm.Parameters.Add(new SqlParameter("@DOCNO", SqlDbType.VarChar));
                    objSQlComm.Parameters.Add(new SqlParameter("@DOCDATE", SqlDbType.DateTime));
                    objSQlComm.Parameters.Add(new SqlParameter("@TRANTYPE", SqlDbType.VarChar));
                    objSQlComm.Parameters.Add(new SqlParameter("@TRANSUBTYPE", SqlDbType.VarChar));
                    objSQlComm.Parameters.Add(new SqlParameter("@NOMINALID", SqlDbType.Int));
                    objSQlComm.Parameters.Add(new SqlParameter("@ANALYSISID", SqlDbType.Int));
                    objSQlComm.Parameters.Add(new SqlParameter("@DEBIT", SqlDbType.Decimal));
                    objSQlComm.Parameters.Add(new SqlParameter("@CREDIT", SqlDbType.Decimal));
                    objSQlComm.Parameters.Add(new SqlParameter("@NETAMOUNT", SqlDbType.Decimal));
                    objSQlComm.Parameters.Add(new SqlParameter("@VATAMOUNT", SqlDbType.Decimal));
                    objSQlComm.Parameters.Add(new SqlParameter("@GROSSAMOUNT", SqlDbType.Decimal));
                    objSQlComm.Parameters.Add(new SqlParameter("@HEADERTOTAL", SqlDbType.Decimal));
                    objSQlComm.Parameters.Add(new SqlParameter("@NARRATION", SqlDbType.VarChar));
                    objSQlComm.Parameters.Add(new SqlParameter("@VATID", SqlDbType.Int));
                    objSQlComm.Parameters.Add(new SqlParameter("@VATREFID", SqlDbType.Int));
                    objSQlComm.Parameters.Add(new SqlParameter("@VATCODE", SqlDbType.VarChar));
                    objSQlComm.Parameters.Add(new SqlParameter("@VATRATE", SqlDbType.Decimal));
                    objSQlComm.Parameters.Add(new SqlParameter("@CREATEDBY", SqlDbType.Int));
                    objSQlComm.Parameters.Add(new SqlParameter("@CREATEDON", SqlDbType.DateTime));
                    objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", SqlDbType.Int));
                    objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDON", SqlDbType.DateTime));
                    objSQlComm.Parameters.Add(new SqlParameter("@CONVDEBIT", SqlDbType.Decimal));
                    objSQlComm.Parameters.Add(new SqlParameter("@CONVCREDIT", SqlDbType.Decimal));
                    objSQlComm.Parameters.Add(new SqlParameter("@CONVNETAMOUNT", SqlDbType.Decimal));
                    objSQlComm.Parameters.Add(new SqlParameter("@CONVVATAMOUNT", SqlDbType.Decimal));
                    objSQlComm.Parameters.Add(new SqlParameter("@CONVGROSSAMOUNT", SqlDbType.Decimal));
                    objSQlComm.Parameters.Add(new SqlParameter("@CONVGROSSAMOUNT1", SqlDbType.Decimal));

                    if (Convert.ToInt32(drRecRow["CLIENTID"].ToString()) != 0)
                    {
                        if (drRecRow["TRANSUBTYPE"].ToString() == "Master Control")
                        {
                            objSQlComm.Parameters["@COSTCENTREID"].Value = 0;
                        }
                        else
                        {
                            objSQlComm.Parameters["@COSTCENTREID"].Value = intCostCentreID;
                        }
                    }
                    else
                    {
                        objSQlComm.Parameters["@COSTCENTREID"].Value = Convert.ToInt32(drRecRow["COSTCENTREID"].ToString());
                    }

                    // This assignment always runs after the branch above, so the journal line
                    // always takes the template row's own COSTCENTREID whatever the client check
                    // chose.
                    objSQlComm.Parameters["@COSTCENTREID"].Value = Convert.ToInt32(drRecRow["COSTCENTREID"].ToString());
                    objSQlComm.Parameters["@TRANDATE"].Value = JournalTranDate;
                    objSQlComm.Parameters["@PERIODNO"].Value = JournalPeriodNo;
                    // Every line of this post shares intJMainID as its TRANID.
                    objSQlComm.Parameters["@TRANID"].Value = intJMainID;
                    objSQlComm.Parameters["@CLIENTID"].Value = Convert.ToInt32(drRecRow["CLIENTID"].ToString());
                    objSQlComm.Parameters["@JOBID"].Value = Convert.ToInt32(drRecRow["JOBID"].ToString());
                    objSQlComm.Parameters["@REFNO"].Value = drRecRow["REFNO"].ToString();
                    objSQlComm.Parameters["@PayType"].Value = drRecRow["PayType"].ToString();
                    // DOCNO comes from DocNo on this object, not from the template line.
                    objSQlComm.Parameters["@DOCNO"].Value = strDocNo;
                    // The document date is set to the posting date.
                    objSQlComm.Parameters["@DOCDATE"].Value = JournalTranDate;
                    objSQlComm.Parameters["@TRANTYPE"].Value = "Receipt";
                    objSQlComm.Parameters["@TRANSUBTYPE"].Value = drRecRow["TRANSUBTYPE"].ToString();
                    objSQlComm.Parameters["@NOMINALID"].Value = Convert.ToInt32(drRecRow["NOMINALID"].ToString());
                    objSQlComm.Parameters["@ANALYSISID"].Value = Convert.ToInt32(drRecRow["ANALYSISID"].ToString());
                    // Debit and credit are copied as stored. Only the converted columns below are
                    // scaled.
                    objSQlComm.Parameters["@DEBIT"].Value = Convert.ToDouble(drRecRow["DEBIT"].ToString());
                    objSQlComm.Parameters["@CREDIT"].Value = Convert.ToDouble(drRecRow["CREDIT"].ToString());
                    objSQlComm.Parameters["@NETAMOUNT"].Value = Convert.ToDouble(drRecRow["NETAMOUNT"].ToString());
                    objSQlComm.Parameters["@VATAMOUNT"].Value = Convert.ToDouble(drRecRow["VATAMOUNT"].ToString());
                    // Example: net 100.00 and VAT 20.00 post a gross of 120.00 even when the
                    // template row stores a different GROSSAMOUNT. For an Analysis row written by
                    // InsertAnalysisSplit, both are 0, so 0 is posted.
                    objSQlComm.Parameters["@GROSSAMOUNT"].Value = Convert.ToDouble(drRecRow["NETAMOUNT"].ToString()) + Convert.ToDouble(drRecRow["VATAMOUNT"].ToString());
                    // HEADERTOTAL is set here from GROSSAMOUNT times the bank factor, and again
                    // with the same value further down. The stored GROSSAMOUNT two lines up is
                    // NETAMOUNT plus VATAMOUNT, not the template's GROSSAMOUNT.
                    objSQlComm.Parameters["@HEADERTOTAL"].Value = Round(Convert.ToDouble(drRecRow["GROSSAMOUNT"].ToString()) * dblBCurrencyFactor, 2);
                    objSQlComm.Parameters["@NARRATION"].Value = drRecRow["NARRATION"].ToString();

                    int intVATID = 0;
                    // A NULL VATID becomes 0. Among the template inserts, only InsertBillforSplit
                    // stores a VATID.
                    if (drRecRow["VATID"].ToString() != "")
                        intVATID = Convert.ToInt32(drRecRow["VATID"]);
                    objSQlComm.Parameters["@VATID"].Value = intVATID;
                    int intVATREFID = 0;
                    if (drRecRow["VATREFID"].ToString() != "")
                        intVATREFID = Convert.ToInt32(drRecRow["VATREFID"]);
                    objSQlComm.Parameters["@VATREFID"].Value = intVATREFID;
                    objSQlComm.Parameters["@VATCODE"].Value = drRecRow["VATCODE"].ToString();
                    double dblVATRate = 0;
                    if (drRecRow["VATRATE"].ToString() != "")
                        dblVATRate = Convert.ToDouble(drRecRow["VATRATE"]);
                    objSQlComm.Parameters["@VATRATE"].Value = dblVATRate;
                    objSQlComm.Parameters["@CREATEDBY"].Value = intUserID;
                    objSQlComm.Parameters["@CREATEDON"].Value = DateTime.Now;
                    objSQlComm.Parameters["@LASTCHANGEDBY"].Value = intUserID;
                    objSQlComm.Parameters["@LASTCHANGEDON"].Value = DateTime.Now;
                    // Each converted amount is the template amount times BankCurrencyFactor,
                    // rounded to 2 places. Example: 120.00 at a factor of 1.1 gives 132.00.
                    objSQlComm.Parameters["@CONVDEBIT"].Value = Round(Convert.ToDouble(drRecRow["DEBIT"].ToString()) * dblBCurrencyFactor, 2);
                    objSQlComm.Parameters["@CONVCREDIT"].Value = Round(Convert.ToDouble(drRecRow["CREDIT"].ToString()) * dblBCurrencyFactor, 2);
                    objSQlComm.Parameters["@CONVNETAMOUNT"].Value = Round(Convert.ToDouble(drRecRow["NETAMOUNT"].ToString()) * dblBCurrencyFactor, 2);
                    objSQlComm.Parameters["@CONVVATAMOUNT"].Value = Round(Convert.ToDouble(drRecRow["VATAMOUNT"].ToString()) * dblBCurrencyFactor, 2);
                    objSQlComm.Parameters["@CONVGROSSAMOUNT"].Value = Round(Convert.ToDouble(drRecRow["GROSSAMOUNT"].ToString()) * dblBCurrencyFactor, 2);
                    // CONVGROSSAMOUNT1 uses CurrencyFactor rather than BankCurrencyFactor. It is
                    // the only converted column here that does.
                    objSQlComm.Parameters["@CONVGROSSAMOUNT1"].Value = Round(Convert.ToDouble(drRecRow["GROSSAMOUNT"].ToString()) * dblCurrencyFactor, 2);
                    objSQlComm.Parameters["@HEADERTOTAL"].Value = Round(Convert.ToDouble(drRecRow["GROSSAMOUNT"].ToString()) * dblBCurrencyFactor, 2);

                    // A failed insert of one line records the message and stops the post before
                    // any balance is updated for it.
                    try
                    {
                        objSQlComm.ExecuteNonQuery();
                    }
                    catch (SqlException err)
                    {
                        strErrMsg = err.Message;
                        throw;
                    }

                    // Period 9999 still gets its journal lines, but it skips the nominal and
                    // analysis balance updates.
                    if (JournalPeriodNo != 9999)
                    {
                        // Control rows move the nominal balance on the debit side, while Analysis
                        // and VAT rows move it on the credit side. Master Control rows do not
                        // touch balances here.
                        if (strSQLT == "Control")
                        {
                            Functions.UpdateNomAnalBalance(objSQlComm, Convert.ToInt32(drRecRow["NOMINALID"].ToString()),
                                0, Convert.ToDouble(drRecRow["DEBIT"].ToString()));
                        }
                        else if (strSQLT == "Analysis")
                        {
                            Functions.UpdateNomAnalBalance(objSQlComm, Convert.ToInt32(drRecRow["NOMINALID"].ToString()),
                                Convert.ToDouble(drRecRow["CREDIT"].ToString()), 0);
                        }
                        else if (strSQLT == "VAT")
                        {
                            Functions.UpdateNomAnalBalance(objSQlComm, Convert.ToInt32(drRecRow["NOMINALID"].ToString()),
                                Convert.ToDouble(drRecRow["CREDIT"].ToString()), 0);
                        }
                    }
                }
            }
            catch (SqlException err)
            {
                // The message is recorded again and the exception rethrown, so
                // InsertIntoMainJournalTable rolls back.
                strErrMsg = err.Message;
                throw;
            }
        }

        /// <summary>
        /// Stamps the template's Master Control line after a post. intRecTran must be the
        /// template's TRANID.
        /// </summary>
        private bool UpdateLastEntry(SqlCommand objSQlComm, int intRecTran, DateTime dtRecTranDate, int intRecNo)
        {
            objSQlComm.Parameters.Clear();
            try
            {
                // The posted count is increased in the database rather than set, so each post adds
                // exactly 1 regardless of EntriesPosted in memory.
                string strSQL = "UPDATE RECURRINGJOURNAL SET LASTENTRY = @LASTENTRY, ENTRIESPOSTED = ENTRIESPOSTED + @ENTRIESPOSTED WHERE TRANTYPE = 'Receipt' AND TRANID = @TRANID AND TRANSUBTYPE = 'Master Control'";
                objSQlComm.CommandText = strSQL;
                objSQlComm.Parameters.Add(new SqlParameter("@LASTENTRY", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@ENTRIESPOSTED", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
                // LASTENTRY becomes the posting date passed in.
                objSQlComm.Parameters["@LASTENTRY"].Value = dtRecTranDate;
                objSQlComm.Parameters["@ENTRIESPOSTED"].Value = 1;
                objSQlComm.Parameters["@TRANID"].Value = intRecTran;
                objSQlComm.ExecuteNonQuery();
                return true;
            }

            catch (SqlException err)
            {
                ErrorMsg = err.ToString();
                return false;
            }
        }

        #endregion

        #region "Public Methods"

        /// <summary>
        /// To insert recurring receipt data into the table
        /// </summary>
        /// <returns>True / False</returns>
        public bool InsertData()
        {
            // A new command is created for this save, and every helper below uses it.
            SqlCommand objSQlComm = new SqlCommand();
            SqlTransaction objSQLTran = null;

            SqlConnection sqlConn;
            // The local sqlConn refers to the same object as the Connection property.
            sqlConn = this.Connection;
            if (sqlConn.State == ConnectionState.Open) sqlConn.Close();
            // Connection is closed if it is open and reopened from ConnString, so ConnString must
            // be set.
            sqlConn.ConnectionString = strConnString; sqlConn.Open();
            // Every helper runs inside this transaction through the command's Transaction
            // property. SQLTran is not set from it.
            objSQLTran = sqlConn.BeginTransaction();
            objSQlComm.Connection = sqlConn;
            objSQlComm.Transaction = objSQLTran;

            try
            {
                // A client receipt is stored as a Master Control line, then a single Analysis line
                // and a Control line. An office receipt is stored as a split: Master Control, VAT
                // and Analysis lines for each split row, and one or more Control lines.
                bool blnSaved;
                if (intClientID != 0)
                {
                    if (strMode == "Add")
                    {
                        blnSaved = InsertMasterControlReceipt(objSQlComm);
                    }
                    else
                    {
                        blnSaved = UpdateMasterControlReceipt(objSQlComm);
                    }

                    // Every non-Master-Control line is deleted and written again, so an edit never
                    // leaves stale analysis, VAT or control lines.
                    blnSaved = blnSaved && DeleteAnalysisRecords(objSQlComm);
                    // InsertAnalysisReceipt may replace a cost centre of 0 with DefaultCostID, and
                    // InsertControlReceipt after it then stores the replaced value.
                    blnSaved = blnSaved && InsertAnalysisReceipt(objSQlComm);
                    blnSaved = blnSaved && InsertControlReceipt(objSQlComm);
                }
                else
                {
                    if (strMode == "Add")
                    {
                        // Add mode gives the office Master Control line a new identity in ID,
                        // which UpdateControlAnalysisID uses.
                        blnSaved = InsertSplitMasterControl(objSQlComm);
                    }
                    else
                    {
                        blnSaved = UpdateMasterControlSplit(objSQlComm);
                    }
                    blnSaved = blnSaved && DeleteAnalysisRecords(objSQlComm);
                    blnSaved = blnSaved && UpdateControlAnalysisID(objSQlComm);
                    // AdjustSplitGridRecords reports failure by throwing, which lands in the catch
                    // below.
                    if (blnSaved)
                        AdjustSplitGridRecords(objSQlComm);

                    // With a cost-centre split, one Control line is written for each cost centre
                    // in the split grid. Otherwise a single Control line carries the whole gross.
                    if (CostCentreSplit)
                        blnSaved = blnSaved && InsertCostCentreSplitControl(objSQlComm);
                    else
                        blnSaved = blnSaved && InsertSplitControl(objSQlComm);
                }

                // The helper methods return false rather than throwing, and any false result
                // sends the save to the rollback below instead of this commit.
                if (!blnSaved)
                    throw new InvalidOperationException(strErrMsg);
                // The commit happens only when every step returned true and nothing threw.
                objSQLTran.Commit();
                objSQLTran.Dispose();
                objSQlComm.Dispose();
                sqlConn.Close();
                // The Connection object is disposed on both the success path and the failure path.
                sqlConn.Dispose();
                return true;
            }

            catch (Exception err)
            {
                strErrMsg = err.Message;
                objSQLTran.Rollback();
                objSQLTran.Dispose();
                objSQlComm.Dispose();
                sqlConn.Close();
                sqlConn.Dispose();
                // On any failure the whole save is undone and false is returned, with the message
                // in ErrorMsg.
                return false;
            }
        }

        /// <summary>
        /// Method to get the next transaction id for the given transaction type
        /// </summary>
        /// <param name="objSQlComm"></param>
        /// <param name="TranType"></param>
        /// <returns></returns>
        public int GetMainTranID(SqlCommand objSQlComm, string TranType)
        {
            // The highest number is read and then used, so two posts at once could end up with the
            // same number.
            objSQlComm.Parameters.Clear();
            int MainID = 0;
            string strSQL = "SELECT MAX(TRANID) AS MAXID FROM JOURNAL WHERE ";
            strSQL += "TRANTYPE = @TRANTYPE";
            try
            {
                SqlDataReader drd = null;
                objSQlComm.CommandText = strSQL;

                objSQlComm.Parameters.Add(new SqlParameter("@TRANTYPE", SqlDbType.VarChar));
                objSQlComm.Parameters["@TRANTYPE"].Value = TranType;

                drd = objSQlComm.ExecuteReader();
                while (drd.Read())
                {
                    // A NULL maximum means no journal rows of this type exist yet.
                    if (drd["MAXID"] == System.DBNull.Value)
                        MainID = 0;
                    else
                        MainID = int.Parse(drd["MAXID"].ToString());
                }
                drd.Close();
                // The next transaction number is one above the highest in the journal for this
                // type. It starts at 1 when there is none.
                MainID++;
                return MainID;

            }
            catch (SqlException err)
            {
                Cursor.Current = Cursors.Default;
                strErrMsg = err.Message;
                // On an error, 0 is returned and ErrorMsg holds the message.
                return 0;
            }
        }


        /// <summary>
        /// Method to get maximum Journal id for Master Control Receipt
        /// </summary>
        /// <param name="objSQlComm"></param>
        /// <returns></returns>
        private int GetMaxMainID(SqlCommand objSQlComm)
        {
            // Returns 0 when JOURNAL holds no Receipt Master Control line.
            int intMainID = 0;
            objSQlComm.Parameters.Clear();
            Cursor.Current = Cursors.WaitCursor;
            string strSQL = "SELECT MAX(ID) AS MAXIMUMID FROM JOURNAL WHERE TRANTYPE = 'Receipt' AND TRANSUBTYPE = 'Master Control'";

            try
            {
                objSQlComm.CommandText = strSQL;
                SqlDataReader drd = null;
                drd = objSQlComm.ExecuteReader();

                while (drd.Read())
                {
                    if (drd["MAXIMUMID"].ToString() != "")
                        intMainID = Convert.ToInt32(drd["MAXIMUMID"].ToString());
                }

                drd.Close();
                return intMainID;
            }

            catch (SqlException err)
            {
                Cursor.Current = Cursors.Default;
                strErrMsg = err.Message;
                return intMainID;
            }
        }

        /// <summary>
        /// Posts one occurrence of template intRecTranID, dated dtRecTranDate and in period
        /// intPeriodNo, inside one transaction on TranConnection. True means the transaction was
        /// committed.
        /// </summary>
        public bool InsertIntoMainJournalTable(int intRecTranID, DateTime dtRecTranDate, int intPeriodNo, int intRecNo, bool IsDraftBill)
        {
            SqlCommand objSQlComm = new SqlCommand();
            SqlTransaction objSQLTran = null;

            SqlConnection sqlConn;
            // Posting uses TranConnection, not Connection.
            sqlConn = TranConnection;
            if (sqlConn.State == ConnectionState.Open) sqlConn.Close();
            sqlConn.ConnectionString = strConnString;
            sqlConn.Open();

            objSQLTran = sqlConn.BeginTransaction();
            objSQlComm.Connection = sqlConn;
            objSQlComm.Transaction = objSQLTran;

            DataTable dtbl = new DataTable();

            try
            {
                // FetchRecurringRecords runs on Connection, not on this transaction's connection.
                // The rows it reads are outside the transaction.
                dtbl = FetchRecurringRecords(intRecTranID);

                // Any failure in the copy throws, so none of the steps below runs.
                TransferTojournal(objSQlComm, dtbl, dtRecTranDate, intPeriodNo);
                // This relies on the Master Control line just inserted having the highest journal
                // ID of its kind. Allocation and WIP below are keyed to it.
                intNewMainID = GetMaxMainID(objSQlComm);

                // A false result from UpdateLastEntry becomes an exception, so the whole post
                // rolls back.
                if (!UpdateLastEntry(objSQlComm, intRecTranID, dtRecTranDate, intRecNo))
                    throw new InvalidOperationException(ErrorMsg);

                // WIP, allocation and fee balances are only touched for client receipts. Office
                // receipts stop at the journal and the entry count.
                if (intClientID != 0)
                {
                    // DeleteWIP also checks Mode itself.
                    if (strMode == "Edit")
                        DeleteWIP(objSQlComm, intNewMainID);
                    // InsertWIP writes the receipt's WIP row before allocation, because
                    // GetWIPCostCentre reads its cost centre during AdjustAllocationGridRecords.
                    InsertWIP(objSQlComm, dtRecTranDate, intPeriodNo, intNewMainID, IsDraftBill);

                    AdjustAllocationGridRecords(objSQlComm, dtRecTranDate, IsDraftBill);
                    // The receipt's own journal and WIP rows take the allocation total just
                    // summed.
                    UpdateReceiptAllocAmount(objSQlComm, intNewMainID, dblAllocAmount);
                    // The fee balances fall by the full gross amount, whatever part of it was
                    // allocated.
                    Functions.UpdateClientFeesBalance(objSQlComm, intClientID, dblGrossAmount * -1);
                    Functions.UpdateJobFeesBalance(objSQlComm, intJobID, dblGrossAmount * -1);
                }
                objSQLTran.Commit();
                objSQLTran.Dispose();
                objSQlComm.Dispose();
                sqlConn.Close();
                sqlConn.Dispose();
                dtbl.Dispose();
                dtbl.Dispose();
                // The in-memory count only rises after a successful commit. The stored
                // ENTRIESPOSTED was already raised by UpdateLastEntry inside the transaction.
                intEntriesPosted++;
                return true;
            }

            catch (Exception err)
            {
                strErrMsg = err.Message;
                dtbl.Dispose();
                // A failure anywhere undoes the journal lines, the template stamp and every WIP
                // and allocation change together.
                objSQLTran.Rollback();
                objSQLTran.Dispose();
                objSQlComm.Dispose();
                sqlConn.Close();
                sqlConn.Dispose();
                dtbl.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Method to delete recurring receipts
        /// </summary>
        /// <param name="intRecTranID"></param>
        /// <returns></returns>
        public bool DeleteRecurringReceipts(int intRecTranID)
        {
            // Deletes every line of the template, Master Control included, outside any
            // transaction, and leaves Connection open.
            SqlCommand objSQlComm = new SqlCommand();

            try
            {
                string strSQL = "DELETE FROM RECURRINGJOURNAL WHERE TRANTYPE = 'Receipt'  AND TRANID = @TRANID";
                objSQlComm = new SqlCommand(strSQL, this.Connection);
                if (this.Connection.State == ConnectionState.Closed)
                    this.Connection.Open();
                objSQlComm.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
                objSQlComm.Parameters["@TRANID"].Value = intRecTranID;
                objSQlComm.ExecuteNonQuery();
                return true;
            }

            catch (SqlException err)
            {
                ErrorMsg = err.ToString();
                return false;
            }
        }

        /// <summary>
        /// Writes the receipt's WIP row under journal ID JrnlID. Its ALLOCAMOUNT depends on whether
        /// auto allocation finds open bills.
        /// </summary>
        public bool InsertWIP(SqlCommand objSQlComm, DateTime TrDate, int PeriodNo, int JrnlID, bool IsDraftBill)
        {
            // When auto-allocating, the bill grid fetched here decides the opening allocation
            // below, and AdjustAllocationGridRecords fetches it again.
            if (strAutoAllocate == "Yes") dblAllocationDataTable = FetchAllocGridData(objSQlComm, intClientID, intJobID, 0, IsDraftBill);
            objSQlComm.Parameters.Clear();

            try
            {
                string strSQL;
                strSQL = "INSERT INTO WIP(COSTCENTREID, JOURNALID, TRANDATE, PERIODNO, DOCNO, REFNO, TRANTYPE,";
                strSQL += "TRANSUBTYPE, PARENTCLIENTID, CLIENTID, JOBID, WIPDRID, WIPCRID, NETAMOUNT,";
                strSQL += "VATAMOUNT, GROSSAMOUNT, BALANCE,ALLOCAMOUNT,";
                strSQL += "DISCPERCENT, DISCAMOUNT,";
                strSQL += "CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON, CONVNETAMOUNT, CONVGROSSAMOUNT,CONVGROSSAMOUNT1, CONVVATAMOUNT)";
                strSQL += " VALUES ";
                strSQL += "(@COSTCENTREID, @JOURNALID, @TRANDATE, @PERIODNO, @DOCNO, @REFNO, @TRANTYPE, @TRANSUBTYPE,";
                strSQL += "@PARENTCLIENTID, @CLIENTID, @JOBID, @WIPDRID, @WIPCRID, @NETAMOUNT, @VATAMOUNT,";
                strSQL += "@GROSSAMOUNT, @BALANCE, @ALLOCAMOUNT,";
                strSQL += "@DISCPERCENT, @DISCAMOUNT,";
                strSQL += "@CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON, @CONVNETAMOUNT, @CONVGROSSAMOUNT,@CONVGROSSAMOUNT1, @CONVVATAMOUNT)";

                objSQlComm.Parameters.Clear();
                objSQlComm.CommandText = strSQL;
                objSQlComm.Parameters.Add(new SqlParameter("@COSTCENTREID", SqlDbType.Int));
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
                objSQlComm.Parameters.Add(new SqlParameter("@NETAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@ALLOCAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@VATAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@GROSSAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@BALANCE", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@CONVNETAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@CONVVATAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@CONVGROSSAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@CONVGROSSAMOUNT1", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@CREATEDBY", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@CREATEDON", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDON", SqlDbType.DateTime));

                // CostCentreID may already hold DefaultCostID from an earlier substitution.
                objSQlComm.Parameters["@COSTCENTREID"].Value = intCostCentreID;
                objSQlComm.Parameters["@JOURNALID"].Value = JrnlID;
                objSQlComm.Parameters["@DOCNO"].Value = DocNo;
                objSQlComm.Parameters["@REFNO"].Value = RefNo;
                objSQlComm.Parameters["@TRANTYPE"].Value = "Receipt";
                // The subtype is left empty. GetWIPCostCentre looks up receipts without a subtype
                // filter, so this row still matches.
                objSQlComm.Parameters["@TRANSUBTYPE"].Value = "";
                objSQlComm.Parameters["@TRANDATE"].Value = TrDate;
                objSQlComm.Parameters["@PERIODNO"].Value = PeriodNo;
                // The receipt's client is also recorded as its parent client.
                objSQlComm.Parameters["@PARENTCLIENTID"].Value = intClientID;
                objSQlComm.Parameters["@CLIENTID"].Value = intClientID;
                objSQlComm.Parameters["@JOBID"].Value = intJobID;
                objSQlComm.Parameters["@WIPDRID"].Value = 0;
                objSQlComm.Parameters["@WIPCRID"].Value = 0;
                objSQlComm.Parameters["@NETAMOUNT"].Value = dblNetAmount;

                // With auto allocation on, the receipt's WIP row starts fully allocated to its net
                // amount, unless no open bills were found.
                if (strAutoAllocate == "Yes")
                {
                    objSQlComm.Parameters["@ALLOCAMOUNT"].Value = dblNetAmount;
                    if (dblAllocationDataTable == null)
                        objSQlComm.Parameters["@ALLOCAMOUNT"].Value = 0;
                    if (dblAllocationDataTable.Rows.Count == 0)
                        objSQlComm.Parameters["@ALLOCAMOUNT"].Value = 0;
                }
                else
                {
                    objSQlComm.Parameters["@ALLOCAMOUNT"].Value = 0;
                }

                objSQlComm.Parameters["@VATAMOUNT"].Value = 0;
                // BALANCE starts at 0.
                objSQlComm.Parameters["@BALANCE"].Value = 0;
                // The WIP receipt row holds net as gross with no VAT, so gross equals net here.
                objSQlComm.Parameters["@GROSSAMOUNT"].Value = dblNetAmount;
                objSQlComm.Parameters["@DISCPERCENT"].Value = 0;
                objSQlComm.Parameters["@DISCAMOUNT"].Value = 0;
                objSQlComm.Parameters["@CREATEDBY"].Value = intUserID;
                objSQlComm.Parameters["@CREATEDON"].Value = DateTime.Now;
                objSQlComm.Parameters["@LASTCHANGEDBY"].Value = UserID;
                objSQlComm.Parameters["@LASTCHANGEDON"].Value = DateTime.Now;
                // Example: a net of 100 with a bank factor of 1.2 gives a converted net and gross
                // of 120.
                objSQlComm.Parameters["@CONVNETAMOUNT"].Value = Round(dblNetAmount * dblBCurrencyFactor, 2);
                objSQlComm.Parameters["@CONVVATAMOUNT"].Value = 0;
                objSQlComm.Parameters["@CONVGROSSAMOUNT"].Value = Round(dblNetAmount * dblBCurrencyFactor, 2);
                objSQlComm.Parameters["@CONVGROSSAMOUNT1"].Value = Round(dblNetAmount * dblCurrencyFactor, 2);
                objSQlComm.ExecuteNonQuery();

                return true;
            }

            catch (SqlException err)
            {
                ErrorMsg = err.ToString();
                if (SQLTran == null)
                    throw;
                SQLTran.Rollback();
                objSQlComm.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Rounds to intDigit decimal places, used for every converted amount posted to the journal
        /// and WIP.
        /// </summary>
        public static double Round(double dblVal, int intDigit)
        {
            // The scaled value is taken through a string so that float noise such as 12.344999999
            // is read back as its shortest form before rounding.
            double dblNum = Convert.ToDouble(Convert.ToString(dblVal * System.Math.Pow(10, intDigit)));
            // This rounds half away from zero. Example: 2.345 with 2 digits becomes 234.5, then
            // 235, then 2.35. Likewise -2.345 becomes -2.35.
            dblNum = Math.Sign(dblNum) * System.Math.Abs(System.Math.Floor(dblNum + 0.5));
            // Dividing by ten to the power of the digits restores the scale. With 0 digits, the
            // value is rounded to a whole number.
            return dblNum / System.Math.Pow(10, intDigit);
        }

        /// <summary>
        /// Writes office Control lines, one for each cost centre found in the split grid, with
        /// gross and VAT summed for each centre.
        /// </summary>
        private bool InsertCostCentreSplitControl(SqlCommand objSQlComm)
        {
            objSQlComm.Parameters.Clear();

            try
            {
                string strSQL = "INSERT INTO RECURRINGJOURNAL(COSTCENTREID, TRANID, CLIENTID, JOBID, DocNO, REFNO, PayType, ";
                strSQL += "TRANTYPE, TRANSUBTYPE, ";
                strSQL += "NOMINALID, ANALYSISID, DEBIT, CREDIT, NARRATION, ";
                strSQL += "NETAMOUNT, GROSSAMOUNT, VATAMOUNT, BALANCE, ";
                strSQL += "CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON)";
                strSQL += " VALUES ";
                strSQL += "(@COSTCENTREID, @TRANID, @CLIENTID, @JOBID, @DocNO, @REFNO, @PayType, ";
                strSQL += "@TRANTYPE, @TRANSUBTYPE, ";
                strSQL += "@NOMINALID, @ANALYSISID, @DEBIT, @CREDIT, @NARRATION, ";
                strSQL += "@NETAMOUNT, @GROSSAMOUNT, @VATAMOUNT, @BALANCE, ";
                strSQL += "@CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON)";

                objSQlComm.CommandText = strSQL;

                objSQlComm.Parameters.Add(new SqlParameter("@COSTCENTREID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@DocNO", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@REFNO", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@PayType", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@TRANTYPE", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@TRANSUBTYPE", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@NOMINALID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@ANALYSISID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@DEBIT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@CREDIT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@NARRATION", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@NETAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@GROSSAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@VATAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@BALANCE", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@CREATEDBY", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@CREATEDON", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDON", SqlDbType.DateTime));

                // The parameters shared by all cost-centre lines are set once. The loop below
                // changes only the cost centre and amounts before each insert.
                objSQlComm.Parameters["@TRANID"].Value = intTranID;
                objSQlComm.Parameters["@CLIENTID"].Value = intClientID;
                objSQlComm.Parameters["@JOBID"].Value = intJobID;
                objSQlComm.Parameters["@DocNO"].Value = strDocNo;
                objSQlComm.Parameters["@REFNO"].Value = strRefNo;
                objSQlComm.Parameters["@PayType"].Value = strPayType;
                objSQlComm.Parameters["@TRANTYPE"].Value = "Receipt";
                objSQlComm.Parameters["@TRANSUBTYPE"].Value = "Control";
                objSQlComm.Parameters["@NOMINALID"].Value = intNominalID;
                objSQlComm.Parameters["@ANALYSISID"].Value = intAnalysisID;
                objSQlComm.Parameters["@CREDIT"].Value = 0;
                objSQlComm.Parameters["@NARRATION"].Value = strNarration;
                // Every cost-centre line stores the same BalanceAmount.
                objSQlComm.Parameters["@BALANCE"].Value = dblBalanceAmount;
                objSQlComm.Parameters["@CREATEDBY"].Value = intUserID;
                objSQlComm.Parameters["@CREATEDON"].Value = DateTime.Now;
                objSQlComm.Parameters["@LASTCHANGEDBY"].Value = intUserID;
                objSQlComm.Parameters["@LASTCHANGEDON"].Value = DateTime.Now;

                // Holds one row per cost centre: its ID, its summed gross and its summed VAT.
                DataTable dblCostCentreTotalsDataTable = new DataTable();

                dblCostCentreTotalsDataTable.Columns.Add("COSTID", System.Type.GetType("System.Int32"));
                dblCostCentreTotalsDataTable.Columns.Add("GROSS", System.Type.GetType("System.Double"));
                dblCostCentreTotalsDataTable.Columns.Add("VAT", System.Type.GetType("System.Double"));

                int intIndex = 0;

                // Rows are taken in cost-centre order and summed for each cost centre. Example:
                // rows of 100 and 50 in centre 3 give one Control line with a debit of 150.
                foreach (DataRow dblDataRow in dblSplitDataTable.Select("", "COSTCENTREID ASC"))
                {
                    double dblGross = 0;
                    double dblVat = 0;
                    int intCost = 0;

                    if (dblDataRow["GROSS"].ToString() != "")
                        dblGross = Convert.ToDouble(dblDataRow["GROSS"]);
                    if (dblDataRow["VATAmt"].ToString() != "")
                        dblVat = Convert.ToDouble(dblDataRow["VATAmt"]);
                    if (dblDataRow["COSTCENTREID"].ToString() != "")
                        intCost = Convert.ToInt32(dblDataRow["COSTCENTREID"]);
                    // A zero or empty gross does not add a cost-centre line, so a centre with only
                    // such rows gets no Control line.
                    if (dblGross == 0)
                        continue;

                    // Returns -1 for a cost centre that is not yet in the totals table.
                    intIndex = GetDataIndex(dblCostCentreTotalsDataTable, intCost);
                    if (intIndex < 0)
                    {
                        // The first row for a cost centre starts its totals.
                        dblCostCentreTotalsDataTable.Rows.Add(new object[] { intCost, dblGross, dblVat });
                    }
                    else
                    {
                        // Later rows for the same centre add to its gross and VAT.
                        dblCostCentreTotalsDataTable.Rows[intIndex]["GROSS"] = Convert.ToDouble(dblCostCentreTotalsDataTable.Rows[intIndex]["GROSS"].ToString()) + dblGross;
                        dblCostCentreTotalsDataTable.Rows[intIndex]["VAT"] = Convert.ToDouble(dblCostCentreTotalsDataTable.Rows[intIndex]["VAT"].ToString()) + dblVat;
                    }
                }

                foreach (DataRow dblDataRow in dblCostCentreTotalsDataTable.Rows)
                {
                    // Cost centre 0 is written under DefaultCostID. Blank cost centres also end up
                    // there, because they are read as 0.
                    if (Convert.ToInt32(dblDataRow["COSTID"].ToString()) == 0)
                    {
                        objSQlComm.Parameters["@COSTCENTREID"].Value = intDefaultCostID;
                    }
                    else
                    {
                        objSQlComm.Parameters["@COSTCENTREID"].Value = Convert.ToInt32(dblDataRow["COSTID"].ToString());
                    }
                    // Each centre's debit is its summed gross.
                    objSQlComm.Parameters["@DEBIT"].Value = Convert.ToDouble(dblDataRow["GROSS"].ToString());
                    // Net for each cost centre is the summed gross less the summed VAT.
                    objSQlComm.Parameters["@NETAMOUNT"].Value = Convert.ToDouble(dblDataRow["GROSS"].ToString()) - Convert.ToDouble(dblDataRow["VAT"].ToString());
                    objSQlComm.Parameters["@VATAMOUNT"].Value = Convert.ToDouble(dblDataRow["VAT"].ToString());
                    objSQlComm.Parameters["@GROSSAMOUNT"].Value = Convert.ToDouble(dblDataRow["GROSS"].ToString());
                    // One insert runs for each centre, reusing the parameters set above.
                    objSQlComm.ExecuteNonQuery();
                }

                dblCostCentreTotalsDataTable.Dispose();

                return true;
            }

            catch (SqlException err)
            {
                ErrorMsg = err.ToString();
                if (SQLTran == null)
                    throw;
                SQLTran.Rollback();
                objSQlComm.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Writes an office Control line whose totals come from the object, not from the grid.
        /// </summary>
        private bool InsertSplitControl(SqlCommand objSQlComm)
        {
            objSQlComm.Parameters.Clear();
            try
            {
                string strSQL = "INSERT INTO RECURRINGJOURNAL(COSTCENTREID, TRANID, CLIENTID, JOBID, DocNO, REFNO, PayType, ";
                strSQL += "TRANTYPE, TRANSUBTYPE, ";
                strSQL += "NOMINALID, ANALYSISID, DEBIT, CREDIT, NARRATION, ";
                strSQL += "NETAMOUNT, GROSSAMOUNT, VATAMOUNT, BALANCE, ";
                strSQL += "CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON)";
                strSQL += " VALUES ";
                strSQL += "(@COSTCENTREID, @TRANID, @CLIENTID, @JOBID, @DocNO, @REFNO, @PayType, ";
                strSQL += "@TRANTYPE, @TRANSUBTYPE, ";
                strSQL += "@NOMINALID, @ANALYSISID, @DEBIT, @CREDIT, @NARRATION, ";
                strSQL += "@NETAMOUNT, @GROSSAMOUNT, @VATAMOUNT, @BALANCE, ";
                strSQL += "@CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON)";

                objSQlComm.CommandText = strSQL;

                objSQlComm.Parameters.Add(new SqlParameter("@COSTCENTREID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@DocNO", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@REFNO", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@PayType", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@TRANTYPE", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@TRANSUBTYPE", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@NOMINALID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@ANALYSISID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@DEBIT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@CREDIT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@NARRATION", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@NETAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@GROSSAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@VATAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@BALANCE", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@CREATEDBY", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@CREATEDON", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDON", SqlDbType.DateTime));

                // A blank cost centre takes the default, and the field keeps that value
                // afterwards.
                if (intCostCentreID == 0)
                    intCostCentreID = intDefaultCostID;

                objSQlComm.Parameters["@COSTCENTREID"].Value = intCostCentreID;
                objSQlComm.Parameters["@TRANID"].Value = intTranID;
                objSQlComm.Parameters["@CLIENTID"].Value = intClientID;
                objSQlComm.Parameters["@JOBID"].Value = intJobID;
                objSQlComm.Parameters["@DocNO"].Value = strDocNo;
                objSQlComm.Parameters["@REFNO"].Value = strRefNo;
                objSQlComm.Parameters["@PayType"].Value = strPayType;
                objSQlComm.Parameters["@TRANTYPE"].Value = "Receipt";
                objSQlComm.Parameters["@TRANSUBTYPE"].Value = "Control";
                objSQlComm.Parameters["@NOMINALID"].Value = intNominalID;
                objSQlComm.Parameters["@ANALYSISID"].Value = intAnalysisID;
                objSQlComm.Parameters["@DEBIT"].Value = dblGrossAmount;
                objSQlComm.Parameters["@CREDIT"].Value = 0;
                objSQlComm.Parameters["@NARRATION"].Value = strNarration;
                objSQlComm.Parameters["@NETAMOUNT"].Value = dblNetAmount;
                objSQlComm.Parameters["@GROSSAMOUNT"].Value = dblGrossAmount;
                // The line stores the receipt's own net, gross and VAT totals.
                objSQlComm.Parameters["@VATAMOUNT"].Value = dblVATAmount;
                objSQlComm.Parameters["@BALANCE"].Value = dblBalanceAmount;
                objSQlComm.Parameters["@CREATEDBY"].Value = intUserID;
                objSQlComm.Parameters["@CREATEDON"].Value = DateTime.Now;
                objSQlComm.Parameters["@LASTCHANGEDBY"].Value = intUserID;
                objSQlComm.Parameters["@LASTCHANGEDON"].Value = DateTime.Now;
                objSQlComm.ExecuteNonQuery();

                return true;
            }

            catch (SqlException err)
            {
                ErrorMsg = err.ToString();
                if (SQLTran == null)
                    throw;
                SQLTran.Rollback();
                objSQlComm.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Returns the row position of CostID in the totals table, or -1 when it is absent or the
        /// table is null.
        /// </summary>
        private int GetDataIndex(DataTable dbtbl, int CostID)
        {
            int RetVal = -1;
            int cnt = 0;

            if (dbtbl == null)
                return RetVal;

            foreach (DataRow dbtblRow in dbtbl.Rows)
            {
                // Example: with COSTID rows 3, 0 and 5, a CostID of 5 returns 2 and a CostID of 7
                // returns -1.
                if (Convert.ToInt32(dbtblRow["COSTID"].ToString()) == CostID)
                    return cnt;
                cnt++;
            }
            return RetVal;
        }

        /// <summary>
        /// Deletes the receipt's WIP row only in Edit mode, so that InsertWIP can write it again
        /// without a duplicate.
        /// </summary>
        public bool DeleteWIP(SqlCommand objSQlComm, int JrnlID)
        {
            try
            {
                string strSQL = "";
                if (strMode == "Edit")
                {
                    // All Receipt WIP rows with this journal ID are removed.
                    strSQL = "DELETE FROM WIP WHERE TRANTYPE='Receipt' AND JOURNALID = @JOURNALID ";
                    objSQlComm.Parameters.Clear();
                    objSQlComm.CommandText = strSQL;
                    objSQlComm.Parameters.Add(new SqlParameter("@JOURNALID", SqlDbType.Int));
                    objSQlComm.Parameters["@JOURNALID"].Value = JrnlID;
                    objSQlComm.ExecuteNonQuery();
                }
                // In any mode other than Edit, nothing is deleted and true is returned.
                return true;
            }
            catch (SqlException err)
            {
                ErrorMsg = err.ToString();
                if (SQLTran == null)
                    throw;
                SQLTran.Rollback();
                objSQlComm.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Takes a user lock on this template for UserID. When the lock is refused, false is
        /// returned and the message is left in ErrorMsg.
        /// </summary>
        public bool SetLock()
        {
            try
            {
                bool bRetVal;
                UserLock Lck = new UserLock();
                Lck.Connection = this.Connection;
                Lck.UserID = intUserID;
                // Recurring receipts lock under the code "RE" and the template's ID.
                Lck.LockCode = "RE";
                Lck.LockUNO = intID;
                bRetVal = Lck.Insertlock();

                if (bRetVal == false)
                {
                    // The lock class's message is followed by the name of this record type for
                    // display.
                    ErrorMsg = Lck.ErrorMsg + "this Recurring Receipt";
                }
                return bRetVal;
            }
            catch (Exception err)
            {
                ErrorMsg = err.ToString();
                return false;
            }
        }

        /// <summary>
        /// Releases the lock under the same code, ID and user that SetLock used.
        /// </summary>
        public bool ReleaseLock()
        {
            try
            {
                UserLock Lck = new UserLock();
                Lck.Connection = this.Connection;
                Lck.UserID = intUserID;
                Lck.LockCode = "RE";
                Lck.LockUNO = intID;
                return Lck.Releaselock();
            }
            catch (Exception err)
            {
                ErrorMsg = err.ToString();
                return false;
            }
        }

        /// <summary>
        /// Method to get Master Tran ID 
        /// </summary>
        /// <param name="objSQlComm"></param>
        /// <param name="MasterControlID"></param>
        /// <returns>TranID</returns>
        public int GetMasterTranID(SqlCommand objSQlComm, int MasterControlID)
        {
            objSQlComm.Parameters.Clear();
            int localtranid = 0;
            Cursor.Current = Cursors.WaitCursor;
            // Given a journal row's own ID, returns that row's TRANID.
            string strSQL = "SELECT  TRANID FROM JOURNAL WHERE ID=@ID ";
            objSQlComm.CommandText = strSQL;
            objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
            objSQlComm.Parameters["@ID"].Value = MasterControlID;

            try
            {
                SqlDataReader drd = null;
                drd = objSQlComm.ExecuteReader();

                // If more than one row matches, the last row read wins. If none matches, 0 is
                // returned.
                while (drd.Read())
                {
                    if (drd["TRANID"].ToString() == "")
                    {
                        localtranid = 0;
                    }
                    else
                    {
                        localtranid = Convert.ToInt32(drd["TRANID"].ToString());
                    }
                }

                drd.Close();
                Cursor.Current = Cursors.Default;
                return localtranid;
            }
            catch (SqlException err)
            {
                Cursor.Current = Cursors.Default;
                strErrMsg = err.Message;
                return localtranid;
            }
        }

        /// <summary>
        /// Method to get Costcentre Id from WIP table
        /// </summary>
        /// <param name="objSQlComm"></param>
        /// <param name="JID"></param>
        /// <param name="Client"></param>
        /// <param name="Job"></param>
        /// <param name="AdjType"></param>
        /// <returns></returns>
        public int GetWIPCostCentre(SqlCommand objSQlComm, int JID, int Client, int Job, string AdjType)
        {
            objSQlComm.Parameters.Clear();
            int localcostid = 0;
            Cursor.Current = Cursors.WaitCursor;
            // Matched by journal ID, client, job and transaction type.
            string strSQL = "SELECT  COSTCENTREID FROM WIP WHERE JOURNALID=@JOURNALID AND CLIENTID = @CLIENTID AND JOBID = @JOBID AND TRANTYPE = @TRANTYPE ";
            // Only bills and sales credit notes are narrowed to 'Bills Raised'. Receipts match on
            // journal, client, job and type only.
            if (AdjType == "Sales Credit Note" || AdjType == "Bill")
                strSQL += " AND TRANSUBTYPE = @TRANSUBTYPE";
            objSQlComm.CommandText = strSQL;
            objSQlComm.Parameters.Add(new SqlParameter("@JOURNALID", SqlDbType.Int));
            objSQlComm.Parameters["@JOURNALID"].Value = JID;

            objSQlComm.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
            objSQlComm.Parameters["@CLIENTID"].Value = Client;

            objSQlComm.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
            objSQlComm.Parameters["@JOBID"].Value = Job;

            objSQlComm.Parameters.Add(new SqlParameter("@TRANTYPE", SqlDbType.VarChar));
            objSQlComm.Parameters["@TRANTYPE"].Value = AdjType;

            // The subtype parameter is bound only when the query text above asked for it.
            if (AdjType == "Sales Credit Note" || AdjType == "Bill")
            {
                objSQlComm.Parameters.Add(new SqlParameter("@TRANSUBTYPE", SqlDbType.VarChar));
                objSQlComm.Parameters["@TRANSUBTYPE"].Value = "Bills Raised";
            }
            try
            {
                SqlDataReader drd = null;
                drd = objSQlComm.ExecuteReader();

                while (drd.Read())
                {
                    // A NULL cost centre reads as 0.
                    if (drd["COSTCENTREID"].ToString() == "")
                    {
                        localcostid = 0;
                    }
                    else
                    {
                        localcostid = Convert.ToInt32(drd["COSTCENTREID"].ToString());
                    }
                }

                drd.Close();
                Cursor.Current = Cursors.Default;
                return localcostid;
            }
            catch (SqlException err)
            {
                Cursor.Current = Cursors.Default;
                strErrMsg = err.Message;
                // On an error, the value read so far is returned, or 0 if nothing was read.
                return localcostid;
            }
        }

        /// <summary>
        /// Method to update journal (Allocation Control Party) because of changes in allocation grid
        /// </summary>
        /// <param name="objSQlComm"></param>
        /// <param name="TranID"></param>
        /// <param name="CostID"></param>
        /// <param name="dblAllocAmt"></param>
        /// <param name="dblPrevAllocAmt"></param>
        /// <param name="dbldisc"></param>
        /// <param name="dblPrevDisc"></param>
        /// <param name="AdjType"></param>
        /// <returns></returns>
        private bool UpdateInvoiceControl(SqlCommand objSQlComm, int TranID, int CostID, double dblAllocAmt, double dblPrevAllocAmt, double dbldisc, double dblPrevDisc, string AdjType)
        {
            objSQlComm.Parameters.Clear();

            try
            {
                // Only the change is added to Control lines with this transaction number and cost
                // centre. If the cost centre does not match, nothing is updated.
                string strSQL = "UPDATE JOURNAL SET  ALLOCAMOUNT = ALLOCAMOUNT + @ALLOCAMOUNT,  DISCAMOUNT = DISCAMOUNT + @DISCAMOUNT WHERE TRANID = @TRANID AND COSTCENTREID = @COSTCENTREID AND TRANTYPE = @TRANTYPE AND TRANSUBTYPE = 'Control'";
                objSQlComm.CommandText = strSQL;
                objSQlComm.Parameters.Add(new SqlParameter("@ALLOCAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@DISCAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@COSTCENTREID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@TRANTYPE", SqlDbType.VarChar));

                // These changes match those applied to WIP and to the bill's journal row. Example:
                // amount plus discount going from 50 to 80 adds 30 to ALLOCAMOUNT.
                objSQlComm.Parameters["@ALLOCAMOUNT"].Value = (dblAllocAmt - dblPrevAllocAmt);
                objSQlComm.Parameters["@DISCAMOUNT"].Value = (dbldisc - dblPrevDisc);
                objSQlComm.Parameters["@TRANID"].Value = TranID;
                objSQlComm.Parameters["@COSTCENTREID"].Value = CostID;
                objSQlComm.Parameters["@TRANTYPE"].Value = AdjType;
                objSQlComm.ExecuteNonQuery();
                return true;
            }

            catch (SqlException err)
            {
                // The error is recorded and false is returned. No rollback happens here.
                ErrorMsg = err.ToString();
                objSQlComm.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Method to get last lodgement token
        /// </summary>
        /// <param name="objSQlComm"></param>
        /// <returns></returns>
        private int GetLastLodgementToken(SqlCommand objSQlComm)
        {
            int intLastLodgementNo = 0;
            objSQlComm.Parameters.Clear();
            Cursor.Current = Cursors.WaitCursor;
            // The TOKEN table is read with no filter. The value of the last row read is returned.
            string strSQL = "SELECT LASTLODGEMENTNO FROM TOKEN";

            try
            {
                objSQlComm.CommandText = strSQL;
                SqlDataReader drd = null;
                drd = objSQlComm.ExecuteReader();

                while (drd.Read())
                {
                    // A NULL token reads as 0.
                    if (drd["LASTLODGEMENTNO"].ToString() == "")
                    {
                        intLastLodgementNo = 0;
                    }
                    else
                    {
                        intLastLodgementNo = Convert.ToInt32(drd["LASTLODGEMENTNO"].ToString());
                    }
                }

                drd.Close();
                Cursor.Current = Cursors.Default;
                return intLastLodgementNo;
            }
            catch (SqlException err)
            {
                Cursor.Current = Cursors.Default;
                strErrMsg = err.Message;
                // On an error 0 is returned, which GetNextLodgementNumber treats as below any
                // positive start, so numbering begins at intLodgStart.
                return 0;
            }
        }

        private void UpdateToken(SqlCommand objSQlComm, int TokenValue)
        {
            objSQlComm.Parameters.Clear();

            try
            {
                // This updates every row of TOKEN, so the table is expected to hold a single row.
                string strSQL = "UPDATE TOKEN SET LASTLODGEMENTNO = @LASTLODGEMENTNO";
                objSQlComm.CommandText = strSQL;
                objSQlComm.Parameters.Add(new SqlParameter("@LASTLODGEMENTNO", SqlDbType.Int));

                objSQlComm.Parameters["@LASTLODGEMENTNO"].Value = TokenValue;
                objSQlComm.ExecuteNonQuery();
            }

            catch (SqlException err)
            {
                // Errors are recorded in ErrorMsg only, and nothing is returned to the caller.
                ErrorMsg = err.ToString();
            }
        }

        /// <summary>
        /// Any current-year receipt line with this document number counts as existing.
        /// </summary>
        private bool LodgementExists(SqlCommand objSQlComm, string intLodgDoc)
        {
            bool blExists = false;
            objSQlComm.Parameters.Clear();
            Cursor.Current = Cursors.WaitCursor;

            // Matched against every current-year receipt journal line, not only Master Control
            // lines.
            string strSQL = "SELECT ID FROM JOURNAL WHERE DOCNO = @DOCNO AND TRANTYPE = 'Receipt' AND YEARFLAG = 'C' ";
            try
            {
                objSQlComm.CommandText = strSQL;
                objSQlComm.Parameters.Add(new SqlParameter("@DOCNO", SqlDbType.VarChar));

                objSQlComm.Parameters["@DOCNO"].Value = intLodgDoc;
                SqlDataReader drd = null;
                drd = objSQlComm.ExecuteReader();

                while (drd.Read())
                {
                    // Any returned row is enough.
                    blExists = true;
                }

                drd.Close();
                Cursor.Current = Cursors.Default;
                return blExists;
            }
            catch (SqlException err)
            {
                Cursor.Current = Cursors.Default;
                strErrMsg = err.Message;
                return false;
            }
        }

        /// <summary>
        /// Reserves the next lodgement number as the prefix plus a number. The number is checked
        /// against current-year receipts, and the token is updated in the same transaction.
        /// </summary>
        public string GetNextLodgementNumber(string LodgPrefix, int intLodgStart)
        {
            SqlTransaction objSQLTran = null;
            SqlCommand objSQlComm = new SqlCommand();
            try
            {
                // Uses the Connection object, reopened from ConnString.
                sqlConn.Close();
                sqlConn.ConnectionString = strConnString;
                sqlConn.Open();
                // The transaction is named so that the catch can roll it back by that name.
                objSQLTran = sqlConn.BeginTransaction("SampleTransaction");
                objSQlComm.Connection = sqlConn;
                objSQlComm.Transaction = objSQLTran;

                int intLastLodgementNo = 0;
                string strMaxLodgementNo = "";
                intLastLodgementNo = GetLastLodgementToken(objSQlComm);

                // Numbering starts at intLodgStart when the token is below it. Otherwise it goes
                // one past the stored token.
                if (intLastLodgementNo < intLodgStart)
                    intLastLodgementNo = intLodgStart;
                else
                    intLastLodgementNo++;

                // Example: prefix "L" with a token of 41 and a start of 10 gives "L42". If the
                // token were 5, it would give "L10".
                strMaxLodgementNo = LodgPrefix + intLastLodgementNo.ToString();

                // While the candidate number is already used by a current-year receipt, the token
                // is re-read, the candidate rebuilt from it, and the token increased.
                while (LodgementExists(objSQlComm, strMaxLodgementNo))
                {
                    intLastLodgementNo = GetLastLodgementToken(objSQlComm);
                    strMaxLodgementNo = LodgPrefix + intLastLodgementNo.ToString();

                    intLastLodgementNo++;
                    UpdateToken(objSQlComm, intLastLodgementNo);
                }

                // The token saved is the number handed out, or one past it after a clash, and it
                // is committed together with the check.
                UpdateToken(objSQlComm, intLastLodgementNo);
                // The connection stays open after the commit.
                objSQLTran.Commit();
                return strMaxLodgementNo;
            }

            catch (SqlException err)
            {
                strErrMsg = err.Message;
                objSQLTran.Rollback("SampleTransaction");
                SaveTran.Dispose();
                objSQlComm.Dispose();
                sqlConn.Close();
                // An empty string means that no number was reserved.
                return "";
            }
        }

        #endregion
    }
}
