/*
 * Posts a receipt generated from a product licence into the ledger and allocates it against the
 * client's outstanding bills. InsertIntoMainJournalTable runs the posting in one transaction on
 * TranConnection. FetchRecurringRecords turns the licence into Master Control, Control and
 * Analysis lines, and TransferTojournal writes them to JOURNAL or merges them into a same-day
 * Master Control. For a client, InsertWIP, AdjustAllocationGridRecords, UpdateReceiptAllocAmount
 * and the client and job fee updates then follow in that order. State is shared through fields set
 * by properties, and the posting methods overwrite ID, TranID, DocNo, intCostCentreID and
 * intNewMainID as they go, so later steps read values set by earlier ones. Most helpers clear and
 * reuse the caller's SqlCommand, so they run on its connection and transaction.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace VelroZo
{
	public class RecReceiptFromLicenceManager
	{
		#region Declare Global Variables and Properties
		/// <summary>
		/// Stamped into CREATEDBY and LASTCHANGEDBY of every inserted row, and used as the lock
		/// owner by SetLock and ReleaseLock.
		/// </summary>
		private int intUserID;
		/// <summary>
		/// Shared ID with several readers: FetchData treats it as a RECURRINGJOURNAL ID, DeleteWIP
		/// as a JOURNALID and SetLock as the lock number. TransferTojournal overwrites it with the
		/// Master Control journal ID of the posting.
		/// </summary>
		private int intID;
		/// <summary>
		/// Journal ID of the Master Control line for the current posting.
		/// InsertIntoMainJournalTable sets it from TransferTojournal's result before allocation
		/// runs, because InsertToAllocation writes it as ADJID and AdjustAllocationGridRecords uses
		/// it to find the receipt's TRANID and WIP cost centre.
		/// </summary>
		private int intNewMainID;
		/// <summary>
		/// Transaction number written to RECURRINGJOURNAL control rows. CheckUpdate replaces it
		/// with the TRANID of a matching Master Control, and TransferTojournal then reuses that
		/// number for the new lines.
		/// </summary>
		private int intTranID;
		/// <summary>
		/// Cost centre written to the receipt's WIP row. TransferTojournal sets it from the licence
		/// lines of a client, and InsertSplitControl replaces 0 with DefaultCostID and leaves the
		/// field changed.
		/// </summary>
		private int intCostCentreID;
		/// <summary>
		/// Substituted wherever a control row would otherwise be written with cost centre 0.
		/// </summary>
		private int intDefaultCostID;
        private string strDocNo;
        private string strRefNo;
        private string strPayType;
        private DateTime dtDocDate;
        private string strTranType;
		private string strTranSubType;
		private int intClientID;
		private int intJobID;
		private string strNarration;
		private int intNominalID;
		private int intAnalysisID;
		private int intVATControlID;
		private int intDiscountID;
		private double dblDebit;
		private double dblCredit;
		private string strReconciled;
		private double dblNetAmount;
		private double dblVATAmount;
		private double dblGrossAmount;
		/// <summary>
		/// Written unconverted to RECURRINGJOURNAL BALANCE and added, also unconverted, to BALANCE
		/// when a Master Control is merged.
		/// </summary>
		private double dblBalanceAmount;
		/// <summary>
		/// Running total of THISALLOC built by AdjustAllocationGridRecords; discounts are not
		/// included, and the total is reset to 0 at the start of each call.
		/// </summary>
		private double dblAllocAmount;
		private double dblDiscAmount;

		private double dblPrevAllocAmount;
		private double dblPrevDiscAmount;
        private double dblCurrencyFactor = 0;
        /// <summary>
        /// Every JOURNAL and WIP ledger amount and both fee balance changes are multiplied by this
        /// factor, while the CONV columns keep the unconverted values. It holds 0 until
        /// BankCurrencyFactor is assigned.
        /// </summary>
        private double dblBCurrencyFactor = 0;
        private int intVATID;
        private string strVATCode;
        private double dblVATRate;
        /// <summary>
        /// Cost-centre split rows read by InsertCostCentreSplitControl, which expects columns
        /// GROSS, VATAmt and COSTCENTREID; empty cells there count as 0.
        /// </summary>
        private DataTable dblSplitDataTable;
        /// <summary>
        /// Allocation grid with the columns built by FetchAllocRecords. The OLDDISCOUNT and
        /// OLDTHISALLOC columns keep the loaded values, so each write posts only the change against
        /// them.
        /// </summary>
        private DataTable dblAllocationDataTable;
        /// <summary>
        /// Compared against the exact string "Yes"; any other value, including null, leaves the
        /// caller's grid in place.
        /// </summary>
        private string strAutoAllocate;
        private DateTime dtFirstEntry;
        private int intNoOfEntries;
        private string strFrequency;
        private string strOnHold;
        private DateTime dtLastEntry;
        private int intEntriesPosted;
        private SqlConnection sqlConn;
        private SqlConnection sqlTranConn;
        private string strErrMsg;
        private string strMode;
        /// <summary>
        /// The helpers' catch blocks roll back through this transaction when it is set. InsertData
        /// and InsertIntoMainJournalTable open their own transactions without assigning it here, so
        /// with it unset those helpers rethrow instead.
        /// </summary>
        private SqlTransaction objSQLTran;
        private bool boolCostCentreSplit;
        public SqlTransaction SaveTran;
        private string strConnString;
        /// <summary>
        /// Set by CheckUpdate to the ID of an existing Master Control for the same client and date,
        /// or 0 when none is found.
        /// </summary>
        private int intMasterControlID;
        private int intAnalysisIDForControl;
        public RecReceiptFromLicenceManager()
        {
        }

        public double CurrencyFactor
        {
            get { return dblCurrencyFactor; }
            // Values of 0 or below are stored as 1. For example, setting 0 gives a factor of 1
            // rather than zeroing the amounts it scales.
            set { if (value > 0) dblCurrencyFactor = value; else dblCurrencyFactor = 1; }
        }

        public double BankCurrencyFactor
        {
            get { return dblBCurrencyFactor; }
            // Same rule as CurrencyFactor, so -0.5 is stored as 1. This is the factor that the
            // posting methods multiply by.
            set { if (value > 0) dblBCurrencyFactor = value; else dblBCurrencyFactor = 1; }
        }

        /// <summary>
        /// Copied into Connection or TranConnection each time a method closes and reopens it, so
        /// the connection's own string is replaced on every such call.
        /// </summary>
        public string ConnString
        {
            get
            {
                return strConnString;
            }

            set
            {
                strConnString = value;
            }
        }
        
		/// <summary>
		/// Used by FetchData, FetchRecurringRecords, InsertData, the lock methods,
		/// DeleteRecurringReceipts and GetNextLodgementNumber. Several of these close, reconfigure
		/// and reopen it, and InsertData disposes it at the end.
		/// </summary>
		public SqlConnection Connection 
		{
			get {return sqlConn;}
			set {sqlConn = value;}
		}

        /// <summary>
        /// Only InsertIntoMainJournalTable uses this connection; it reopens it with ConnString,
        /// runs the posting transaction on it and closes and disposes it afterwards.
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
        /// Some methods store the exception's Message and others its full ToString. The value is
        /// not cleared on success, so text from an earlier failure can remain after a later call
        /// succeeds.
        /// </summary>
        public string ErrorMsg
        {
            get { return strErrMsg; }
            set { strErrMsg = value; }
        }
       
        /// <summary>
        /// DeleteWIP acts only when this equals "Edit"; with any other value it returns true
        /// without deleting.
        /// </summary>
        public string Mode
        {
            get { return strMode; }
            set { strMode = value; }
        }

        public int UserID
		{
			get {return intUserID;}
			set {intUserID = value;}
		}

		public int ID
		{
			get {return intID;}
			set {intID = value;}
		}

		public int DefaultCostID
		{
			get {return intDefaultCostID;}
			set {intDefaultCostID = value;}
		}

		public int TranID
		{
			get {return intTranID;}
			set {intTranID = value;}
		}

		public int CostCentreID
		{
			get {return intCostCentreID;}
			set {intCostCentreID = value;}
		}

        /// <summary>
        /// Written to JOURNAL and WIP. CheckUpdate replaces it with the DocNo of a matched Master
        /// Control, so a merged posting keeps that row's document number.
        /// </summary>
        public string DocNo
        {
            get {return strDocNo;}
            set {strDocNo = value;}
        }

        public string RefNo
        {
            get {return strRefNo;}
            set {strRefNo = value;}
        }

        /// <summary>
        /// Written to RECURRINGJOURNAL control rows. The JOURNAL lines take PayType from the table
        /// built by FetchRecurringRecords instead, which sets it to an empty string.
        /// </summary>
        public string PayType
        {
            get { return strPayType; }
            set { strPayType = value; }
        }

        public DateTime DocDate
        {
            get {return dtDocDate;}
            set {dtDocDate = value;}
        }

        public string TranType
        {
            get {return strTranType;}
            set {strTranType = value;}
        }

        public string TranSubType
        {
			get {return strTranSubType;}
			set {strTranSubType = value;}
		}

		public int ClientID
		{
			get {return intClientID;}
			set {intClientID = value;}
		}

		public int JobID
		{
			get {return intJobID;}
			set {intJobID = value;}
		}

		public string Narration
		{
			get {return strNarration;}
			set {strNarration = value;}
		}

		public int NominalID
		{
			get {return intNominalID;}
			set {intNominalID = value;}
		}

		public int AnalysisID
		{
			get {return intAnalysisID;}
			set {intAnalysisID = value;}
		}

		public int VATControlID
		{
			get {return intVATControlID;}
			set {intVATControlID = value;}
		}

		public int DiscountID
		{
			get {return intDiscountID;}
			set {intDiscountID = value;}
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
			get {return strReconciled;}
			set {strReconciled = value;}
		}
		
        /// <summary>
        /// AutoAllocation spreads NetAmount times BankCurrencyFactor over the bills, and a merged
        /// Master Control adds the same converted figure to its NETAMOUNT.
        /// </summary>
        public double NetAmount
        {
            get { return dblNetAmount; }
            set { dblNetAmount = value; }
        }

        /// <summary>
        /// Drives the receipt's WIP amounts, the merged Master Control DEBIT and GROSSAMOUNT, and
        /// the reduction of the client and job fee balances, each multiplied by BankCurrencyFactor.
        /// </summary>
        public double GrossAmount
        {
            get { return dblGrossAmount; }
            set { dblGrossAmount = value; }
        }

        public double BalanceAmount
        {
            get { return dblBalanceAmount; }
            set { dblBalanceAmount = value; }
        }

        /// <summary>
        /// After InsertIntoMainJournalTable runs for a client, this holds the THISALLOC total
        /// written by AdjustAllocationGridRecords, and UpdateReceiptAllocAmount receives it rounded
        /// to 2 places.
        /// </summary>
        public double AllocAmount
        {
            get
            {
                return dblAllocAmount;
            }

            set
            {
                dblAllocAmount = value;
            }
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
			get {return dblVATAmount;}
			set {dblVATAmount = value;}
		}

		public string VATCode
		{
            get { return strVATCode; }
			set {strVATCode = value;}
		}

		public double VATRate
		{
            get { return dblVATRate; }
			set {dblVATRate = value;}
		}

		public int VATID
		{
			get {return intVATID;}
			set {intVATID = value;}
		}	
		
		public string AutoAllocate
		{
			get {return strAutoAllocate;}
			set {strAutoAllocate = value;}
		}

		public DateTime FirstEntry
		{
			get {return dtFirstEntry;}
			set {dtFirstEntry = value;}
		}

		public int NoOfEntries
		{
			get {return intNoOfEntries;}
			set {intNoOfEntries = value;}
		}

		public string Frequency
		{
			get {return strFrequency;}
			set {strFrequency = value;}
		}

		public string OnHold
		{
			get {return strOnHold;}
			set {strOnHold = value;}
		}		
		
		public DateTime LastEntry
		{
			get {return dtLastEntry;}
			set {dtLastEntry = value;}			
		}

		/// <summary>
		/// InsertIntoMainJournalTable increments it in memory after each committed posting; the
		/// database count is kept separately by UpdateLastEntry.
		/// </summary>
		public int EntriesPosted
		{
			get {return intEntriesPosted;}
			set {intEntriesPosted = value;}
		}

        /// <summary>
        /// Read only when CostCentreSplit is true and InsertData runs with ClientID 0.
        /// </summary>
        public DataTable SplitDataTable
        {
            get
            {
                return dblSplitDataTable;
            }

            set
            {
                dblSplitDataTable = value;
            }
        }

        /// <summary>
        /// The caller's allocation grid. InsertWIP and AdjustAllocationGridRecords replace it with
        /// a freshly loaded and auto-allocated table when AutoAllocate is "Yes".
        /// </summary>
        public DataTable AllocationDataTable
        {
            get
            {
                return dblAllocationDataTable;
            }

            set
            {
                dblAllocationDataTable = value;
            }
        }

        /// <summary>
        /// Chooses between InsertCostCentreSplitControl (one Control row per cost centre) and
        /// InsertSplitControl (one row) in InsertData.
        /// </summary>
        public bool CostCentreSplit
        {
            get { return boolCostCentreSplit; }
            set { boolCostCentreSplit = value; }
        }
        
        #endregion

        /// <summary>
        /// Loads the bills for a client and job and recomputes two columns for each row.
        /// ALLOCAMOUNT becomes what other documents have allocated, excluding this receipt's amount
        /// and discount, and UNALLOCATED becomes gross minus everything allocated.
        /// </summary>
        public DataTable FetchAllocGridData(SqlCommand objSQlComm, int intClient, int intJob, int intReceiptID, bool IsDraftBill)
        {
            DataTable tblLocal = new DataTable();
            tblLocal = FetchAllocRecords(objSQlComm,intClient, intJob, intReceiptID, IsDraftBill);
            //refresh outstanding balance
            foreach (DataRow row in tblLocal.Rows)
            {
                // The gross is rounded to 2 places with Round before the subtraction below, so
                // UNALLOCATED is based on the rounded value.
                double dblGross = Round(System.Convert.ToDouble(row["GROSSAMOUNT"].ToString()), 2);
                double dblAllocAmount = 0.00;
                double dblThisAlloc = System.Convert.ToDouble(row["THISALLOC"].ToString());
                double dblDiscount = System.Convert.ToDouble(row["DISCOUNT"].ToString());
                // INVNO is the DOCID of the ALLOCATION row joined for this receipt, stored as "0"
                // when the join found no row.
                if (System.Convert.ToInt32(row["INVNO"].ToString()) != 0)
                {
                    // Sums ALLOCATION.AMOUNT for the bill across every receipt, without discounts.
                    // It reuses the same command, which is possible because FetchAllocRecords has
                    // already closed its reader.
                    dblAllocAmount = GetTotalAllocAmount(objSQlComm, System.Convert.ToInt32(row["INVNO"].ToString()));
                    // For example, a bill with gross 500 and allocations totalling 300, of which
                    // this receipt holds 100 with a discount of 0, gets ALLOCAMOUNT 200 and
                    // UNALLOCATED 200.
                    row["ALLOCAMOUNT"] = dblAllocAmount - (dblThisAlloc + dblDiscount);
                    row["UNALLOCATED"] = dblGross - dblAllocAmount;
                }
                else
                {
                    // With no joined allocation, THISALLOC and DISCOUNT are 0, so ALLOCAMOUNT
                    // keeps the WIP value. For example, gross 250 with 100 allocated gives
                    // UNALLOCATED 150.
                    dblAllocAmount = System.Convert.ToDouble(row["ALLOCAMOUNT"].ToString());
                    row["ALLOCAMOUNT"] = dblAllocAmount - (dblThisAlloc + dblDiscount);
                    row["UNALLOCATED"] = dblGross - dblAllocAmount;
                }
            }
            return tblLocal;
        }

        /// <summary>
        /// Reads bills (TRANTYPE Bill or Fees Journal, subtype Bills Raised) for one client and
        /// job, left-joined to this receipt's allocation rows. Rows are ordered by TRANDATE, which
        /// is the order AutoAllocation later fills them in.
        /// </summary>
        public DataTable FetchAllocRecords(SqlCommand objSQlComm, int intClient, int intJob, int intReceiptID, bool IsDraftBill)
        {
            Cursor.Current = Cursors.WaitCursor;
            // The command is shared with other helpers, so parameters from the previous statement
            // are removed first.
            objSQlComm.Parameters.Clear();
            DataTable tblLocal = new DataTable();
            string strSQL = "";
            // Receipt ID 0 restricts the list to current-year bills that are not fully allocated.
            // Any other ID lists every bill of the job, paid or unpaid, so the receipt's existing
            // allocations appear.
            if (intReceiptID == 0)
            {
                strSQL = "SELECT W.ID, W.JOURNALID, W.DOCNO, W.REFNO, W.TRANDATE, W.TRANTYPE, W.TRANSUBTYPE, W.DISCAMOUNT, W.GROSSAMOUNT, W.ALLOCAMOUNT, A.DISCOUNT, A.AMOUNT AS THISALLOC, A.DOCID AS INVNO  FROM  WIP W LEFT OUTER JOIN ALLOCATION A ON W.JOURNALID = A.DOCID AND A.ADJID = @RECEIPTID ";
                strSQL += "WHERE W.TRANTYPE  IN('Bill','Fees Journal') AND W.TRANSUBTYPE = 'Bills Raised' AND W.CLIENTID = @CLIENTID AND W.ALLOCAMOUNT < W.GROSSAMOUNT ";
                // For draft billing, only bills with SignedOff 'Yes', null or empty qualify, plus
                // all Fees Journal rows whatever their flag.
                if (IsDraftBill) strSQL += " AND (W.SignedOff='Yes' or W.SignedOff is null or W.SignedOff='' or W.TRANTYPE='Fees Journal') ";
                strSQL += "AND W.JOBID = @JOBID AND W.YEARFLAG = 'C' ORDER BY W.TRANDATE ";
            }
            else
            {
                //all bills, paid or unpaid
                strSQL = "SELECT W.ID, W.JOURNALID, W.DOCNO, W.REFNO, W.TRANDATE, W.TRANTYPE, W.TRANSUBTYPE, W.DISCAMOUNT, W.GROSSAMOUNT, W.ALLOCAMOUNT, A.DISCOUNT, A.AMOUNT AS THISALLOC, A.DOCID AS INVNO  FROM  WIP W LEFT OUTER JOIN ALLOCATION A ON W.JOURNALID = A.DOCID AND A.ADJID = @RECEIPTID ";
                strSQL += "WHERE W.TRANTYPE  IN('Bill','Fees Journal') AND W.TRANSUBTYPE = 'Bills Raised' AND W.CLIENTID = @CLIENTID  ";
                if (IsDraftBill) strSQL += " AND (W.SignedOff='Yes' or W.SignedOff is null or W.SignedOff='' or W.TRANTYPE='Fees Journal') ";
                strSQL += "AND W.JOBID = @JOBID ORDER BY W.TRANDATE ";
            }
            objSQlComm.CommandText = strSQL;
            objSQlComm.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
            objSQlComm.Parameters["@CLIENTID"].Value = intClient;
            objSQlComm.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
            objSQlComm.Parameters["@JOBID"].Value = intJob;
            objSQlComm.Parameters.Add(new SqlParameter("@RECEIPTID", SqlDbType.Int));
            objSQlComm.Parameters["@RECEIPTID"].Value = intReceiptID;

            SqlDataReader objRdr = null;

            try
            {
                // The connection is opened only when closed and is left open afterwards for the
                // caller's next statements.
                if (objSQlComm.Connection.State == ConnectionState.Closed)
                {
                    objSQlComm.Connection.Open();
                }
                objRdr = objSQlComm.ExecuteReader();

                //columns
                tblLocal.Columns.Add("ID", System.Type.GetType("System.String"));
                tblLocal.Columns.Add("JOURNALID", System.Type.GetType("System.String"));
                tblLocal.Columns.Add("DOCNO", System.Type.GetType("System.String"));
                tblLocal.Columns.Add("REFNO", System.Type.GetType("System.String"));
                tblLocal.Columns.Add("INVNO", System.Type.GetType("System.String"));
                tblLocal.Columns.Add("TRANDATE", System.Type.GetType("System.DateTime"));
                tblLocal.Columns.Add("TRANTYPE", System.Type.GetType("System.String"));
                tblLocal.Columns.Add("TRANSUBTYPE", System.Type.GetType("System.String"));
                tblLocal.Columns.Add("GROSSAMOUNT", System.Type.GetType("System.Double"));
                tblLocal.Columns.Add("DISCAMOUNT", System.Type.GetType("System.Double"));
                tblLocal.Columns.Add("ALLOCAMOUNT", System.Type.GetType("System.Double"));
                tblLocal.Columns.Add("UNALLOCATED", System.Type.GetType("System.Double"));
                tblLocal.Columns.Add("DISCOUNT", System.Type.GetType("System.Double"));
                tblLocal.Columns.Add("THISALLOC", System.Type.GetType("System.Double"));
                tblLocal.Columns.Add("OLDDISCOUNT", System.Type.GetType("System.Double"));
                tblLocal.Columns.Add("OLDTHISALLOC", System.Type.GetType("System.Double"));

                while (objRdr.Read())
                {
                    // Convert.ToDateTime(null) yields DateTime.MinValue, which stands in for an
                    // empty TRANDATE.
                    DateTime dtDate = Convert.ToDateTime(null);
                    if (objRdr["TRANDATE"].ToString().Length > 0) dtDate = Convert.ToDateTime(objRdr["TRANDATE"].ToString());

                    int intInvNo = 0;
                    // No joined allocation row leaves INVNO, THISALLOC and DISCOUNT empty in the
                    // reader, and each becomes 0 here.
                    if (objRdr["INVNO"].ToString() != "") intInvNo = System.Convert.ToInt32(objRdr["INVNO"].ToString());
                    double dblThis = 0;
                    if (objRdr["THISALLOC"].ToString() != "") dblThis = System.Convert.ToDouble(objRdr["THISALLOC"].ToString());
                    double dblDisc = 0;
                    if (objRdr["DISCOUNT"].ToString() != "") dblDisc = System.Convert.ToDouble(objRdr["DISCOUNT"].ToString());
                    // UNALLOCATED starts at 0 here and is filled in by FetchAllocGridData.
                    double dblUnAllocated = 0;
                    tblLocal.Rows.Add(
                            new object[] {
                                objRdr["ID"].ToString(),
                                objRdr["JOURNALID"].ToString(),
                                objRdr["DOCNO"].ToString(),
                                objRdr["REFNO"].ToString(),
                                intInvNo.ToString(),
                                dtDate,
                                objRdr["TRANTYPE"].ToString(),
                                objRdr["TRANSUBTYPE"].ToString(),
                                System.Convert.ToDouble(objRdr["GROSSAMOUNT"].ToString()),
                                System.Convert.ToDouble(objRdr["DISCAMOUNT"].ToString()),
                                System.Convert.ToDouble(objRdr["ALLOCAMOUNT"].ToString()),
                                dblUnAllocated,
                                dblDisc,
                                dblThis,
                                dblDisc,
                                dblThis
                            }
                    );
                }
                objRdr.Close();
                Cursor.Current = Cursors.Default;
                return tblLocal;
            }
            catch (SqlException exp)
            {
                Cursor.Current = Cursors.Default;
                // On a SQL error the message is kept and null is returned instead of a table.
                strErrMsg = exp.Message;
                if (objRdr != null) objRdr.Close();
                return null;
            }
        }

        /// <summary>
        /// Returns the total AMOUNT allocated to one document across every receipt, excluding
        /// discounts. It expects the command's connection to be open already.
        /// </summary>
        public double GetTotalAllocAmount(SqlCommand objSQlComm, int intDoc)
        {
            objSQlComm.Parameters.Clear();
            double dblAllocAmount = 0;
            Cursor.Current = Cursors.WaitCursor;
            string strSQL = "SELECT  SUM (AMOUNT) AS ALLOCAMT FROM ALLOCATION WHERE DOCID = @DOCID ";
            objSQlComm.CommandText = strSQL;
            objSQlComm.Parameters.Add(new SqlParameter("@DOCID", SqlDbType.Int));
            objSQlComm.Parameters["@DOCID"].Value = intDoc;

            try
            {
                SqlDataReader objRdr = null;
                objRdr = objSQlComm.ExecuteReader();
                while (objRdr.Read())
                {
                    // SUM over no matching rows returns NULL, which reads as an empty string and
                    // gives 0.
                    if (objRdr["ALLOCAMT"].ToString() == "")
                    {
                        dblAllocAmount = 0;
                    }
                    else
                    {
                        dblAllocAmount = System.Convert.ToDouble(objRdr["ALLOCAMT"].ToString());
                    }
                }
                objRdr.Close();
                Cursor.Current = Cursors.Default;
                return dblAllocAmount;
            }
            catch (SqlException exp)
            {
                Cursor.Current = Cursors.Default;
                strErrMsg = exp.Message;
                // A SQL error also returns 0 (the initial value), with ErrorMsg set.
                return dblAllocAmount;
            }
        }

        /// <summary>
        /// Spreads the receipt over the bills in table order, oldest first, filling each
        /// outstanding amount until the receipt runs out. For example, 300 over bills outstanding
        /// 100, 250 and 50 gives THISALLOC 100, 200 and 0, and UNALLOCATED 0, 50 and 50.
        /// </summary>
        private void AutoAllocation(DataTable dtbl)
        {
            // The amount to spread is NetAmount, not GrossAmount, converted by the bank factor and
            // rounded to 2 places.
            double dblAllocAmount = Round(dblNetAmount * dblBCurrencyFactor, 2);
            foreach (DataRow dr in dtbl.Rows)
            { 
                // Any discount or allocation already in the grid is cleared, so automatic
                // allocation fully replaces manual entries.
                dr["DISCOUNT"] = 0.00;
				dr["THISALLOC"] = 0.00;
                double dblOutstanding = 0.00;
                
                // ALLOCAMOUNT here is what FetchAllocGridData left after removing this receipt's
                // share, so outstanding is measured without this receipt's own earlier allocation.
                dblOutstanding = System.Convert.ToDouble(dr["GROSSAMOUNT"]) - System.Convert.ToDouble(dr["ALLOCAMOUNT"]);
                              
				// When outstanding equals the remaining amount, the first branch takes it and
				// leaves 0. Both branches require a positive remainder, so every row after the
				// money runs out stays at 0.
				if (dblOutstanding <= dblAllocAmount && dblAllocAmount > 0)
				{						
					dr["THISALLOC"] = dblOutstanding;
					dblAllocAmount -= dblOutstanding;				
				}
				else if (dblOutstanding >= dblAllocAmount && dblAllocAmount > 0)
				{						
					dr["THISALLOC"] = dblAllocAmount;
					dblAllocAmount = 0;									
				}	
                // Unallocated is recomputed after the allocation, with the discount (always 0
                // here) also subtracted.
                dr["UNALLOCATED"] = dblOutstanding - (System.Convert.ToDouble(dr["DISCOUNT"]) + System.Convert.ToDouble(dr["THISALLOC"]));
            }
        }

        /// <summary>
        /// Writes the grid's allocations to the database. Each ledger update posts only the change,
        /// new minus old, so re-running with unchanged values adds nothing. Any exception is
        /// passed on to the caller, which rolls back its transaction.
        /// </summary>
        private void AdjustAllocationGridRecords(SqlCommand objSQlComm, DateTime dtTranDate, bool IsDraftBill)
        {
            // Reset so that the total passed to UpdateReceiptAllocAmount covers only the rows
            // written in this call.
            dblAllocAmount = 0;
			try
			{
				// Reloads the grid with receipt ID 0, so it holds only unpaid current-year bills,
				// and then fills it automatically. Any grid the caller supplied is discarded.
				if(strAutoAllocate == "Yes")
				{
                    dblAllocationDataTable = FetchAllocGridData(objSQlComm, intClientID, intJobID, 0, IsDraftBill);	
					AutoAllocation(dblAllocationDataTable);
				}

				// With no grid or no rows, nothing is written and the allocation total stays 0.
				if (dblAllocationDataTable == null) return;
				if (dblAllocationDataTable.Rows.Count == 0) return;
				int intID = 0;
				int intCostID = 0;
                string strTranType = "";
                foreach (DataRow dr in dblAllocationDataTable.Rows)
                {
                    strTranType = "";
                    strTranType = dr["TRANTYPE"].ToString().Trim();
                    // Bill rows update journal Control lines under TRANTYPE "Sales Invoice"; Fees
                    // Journal rows keep their own type.
                    if (strTranType == "Bill") strTranType = "Sales Invoice";
                    
                    // Posts the change in allocation plus discount to the bill's WIP row. For
                    // example, an old 0 + 100 and a new 0 + 150 add 50.
                    UpdateWIPAllocAmount(objSQlComm, System.Convert.ToDouble(dr["DISCOUNT"]) + System.Convert.ToDouble(dr["THISALLOC"]), 
                        System.Convert.ToDouble(dr["OLDDISCOUNT"]) + System.Convert.ToDouble(dr["OLDTHISALLOC"]),
						System.Convert.ToDouble(dr["DISCOUNT"]), System.Convert.ToDouble(dr["OLDDISCOUNT"]),
                        System.Convert.ToInt32(dr["ID"]));

                    // The bill's own JOURNAL row receives the same change, addressed by JOURNALID
                    // rather than by WIP ID.
                    UpdateJournalAllocAmount(objSQlComm, System.Convert.ToInt32(dr["JOURNALID"]), System.Convert.ToDouble(dr["DISCOUNT"]) + System.Convert.ToDouble(dr["THISALLOC"]),
                        System.Convert.ToDouble(dr["OLDDISCOUNT"]) + System.Convert.ToDouble(dr["OLDTHISALLOC"]),
                        System.Convert.ToDouble(dr["DISCOUNT"]), System.Convert.ToDouble(dr["OLDDISCOUNT"]));

                    // The bill's TRANID and WIP cost centre select which Control line of the bill
                    // receives the change.
                    intID = GetMasterTranID(objSQlComm, System.Convert.ToInt32(dr["JOURNALID"]));                    
                    intCostID = GetWIPCostCentre(objSQlComm, System.Convert.ToInt32(dr["JOURNALID"]), intClientID, intJobID, "Bill");                    
					UpdateInvoiceControl(objSQlComm, intID, intCostID, System.Convert.ToDouble(dr["DISCOUNT"]) + System.Convert.ToDouble(dr["THISALLOC"]),
						System.Convert.ToDouble(dr["OLDDISCOUNT"]) + System.Convert.ToDouble(dr["OLDTHISALLOC"]), System.Convert.ToDouble(dr["DISCOUNT"]),
						System.Convert.ToDouble(dr["OLDDISCOUNT"]), strTranType);

					// The receipt's Master Control gives its TRANID, and the cost centre comes
					// from the receipt's WIP row. That row must already exist, which is why
					// InsertWIP runs before this method.
					intID = GetMasterTranID(objSQlComm, intNewMainID);
					intCostID = GetWIPCostCentre(objSQlComm, intNewMainID, intClientID, intJobID, "Receipt");
					// The receipt's Control lines get the same change as the bill's, under
					// TRANTYPE "Receipt".
					UpdateInvoiceControl(objSQlComm, intID, intCostID, System.Convert.ToDouble(dr["DISCOUNT"]) + System.Convert.ToDouble(dr["THISALLOC"]),
						System.Convert.ToDouble(dr["OLDDISCOUNT"]) + System.Convert.ToDouble(dr["OLDTHISALLOC"]), System.Convert.ToDouble(dr["DISCOUNT"]),
						System.Convert.ToDouble(dr["OLDDISCOUNT"]), "Receipt");

                    // The old allocation row is removed first and a fresh one inserted with the
                    // current amounts. The pair (DOCID, ADJID) therefore keeps at most one row.
                    // Both the delete and the insert use JOURNALID.
                    DeleteFromAllocation(objSQlComm, System.Convert.ToInt32(dr["JOURNALID"]), intNewMainID);
                    // A row whose allocation and discount are both 0 gets no new allocation row,
                    // so clearing a row removes its link entirely.
                    InsertToAllocation(objSQlComm, System.Convert.ToInt32(dr["JOURNALID"]), dr["TRANTYPE"].ToString(), System.Convert.ToDateTime(dr["TRANDATE"]),
                        System.Convert.ToDouble(dr["THISALLOC"]), System.Convert.ToDouble(dr["DISCOUNT"]), dtTranDate);     
                    dblAllocAmount += System.Convert.ToDouble(dr["THISALLOC"]);
                }
            }

            catch
            {
                throw;
            }

        }

        /// <summary>
        /// Adds the change in allocation plus discount to ALLOCAMOUNT and subtracts it from
        /// BALANCE, and adds the discount change to ALLOCDISC. For example, new 150 against old 100
        /// raises ALLOCAMOUNT by 50 and lowers BALANCE by 50.
        /// </summary>
        private bool UpdateWIPAllocAmount(SqlCommand objSQlComm, double dblAllocAmt, double dblPrevAllocAmt, double dbldisc, double dblPrevDisc, int intWIPID)
        {
            // WIP ID 0 means there is no row to update; the method reports success without running
            // SQL.
            if (intWIPID == 0) return true;
            objSQlComm.Parameters.Clear();
			try
			{
                // The TRANTYPE and TRANSUBTYPE filter limits the update to raised bills, so a WIP
                // ID of any other kind changes nothing.
                string strSQL="UPDATE WIP SET ALLOCAMOUNT = ALLOCAMOUNT + @ALLOCAMOUNT, ALLOCDISC = ALLOCDISC + @ALLOCDISC, "+
                    "BALANCE = BALANCE - @ALLOCAMOUNT WHERE ID = @ID AND TRANTYPE IN('Bill', 'Fees Journal') AND TRANSUBTYPE = 'Bills Raised'";
                objSQlComm.CommandText = strSQL;
				objSQlComm.Parameters.Add (new SqlParameter("@ALLOCAMOUNT", SqlDbType.Decimal));
				objSQlComm.Parameters.Add (new SqlParameter("@ALLOCDISC", SqlDbType.Decimal));
				objSQlComm.Parameters.Add (new SqlParameter("@ID", SqlDbType.Int));
				objSQlComm.Parameters["@ALLOCAMOUNT"].Value = dblAllocAmt - dblPrevAllocAmt;	
				objSQlComm.Parameters["@ALLOCDISC"].Value = dbldisc - dblPrevDisc;	
				objSQlComm.Parameters["@ID"].Value = intWIPID;	
				objSQlComm.ExecuteNonQuery();  
				return true;
			}
			catch (SqlException exp)
			{
                ErrorMsg = exp.ToString();
                // Rolls back through the SQLTran property, not the command's own transaction. When
                // SQLTran is not set, the error is passed on to the caller, which rolls back.
                if (SQLTran == null) throw;
                SQLTran.Rollback();
                objSQlComm.Dispose();
				return false;
			}
		}

        /// <summary>
        /// Applies the same deltas to one JOURNAL row by ID: the allocation change to ALLOCAMOUNT
        /// and the discount change to DISCAMOUNT. No type filter is applied.
        /// </summary>
        private bool UpdateJournalAllocAmount(SqlCommand objSQlComm, int intJournalID, double dblAllocAmt, double dblPrevAllocAmt, double dbldisc, double dblPrevDisc)
        {
            objSQlComm.Parameters.Clear();
            try
            {
                string strSQL = "UPDATE JOURNAL SET ALLOCAMOUNT = ALLOCAMOUNT + @ALLOCAMOUNT,  DISCAMOUNT = DISCAMOUNT + @DISCAMOUNT WHERE ID = @ID";
                objSQlComm.CommandText = strSQL;
                objSQlComm.Parameters.Add(new SqlParameter("@ALLOCAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@DISCAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                objSQlComm.Parameters["@ALLOCAMOUNT"].Value = dblAllocAmt - dblPrevAllocAmt;
                objSQlComm.Parameters["@DISCAMOUNT"].Value = dbldisc - dblPrevDisc;
                objSQlComm.Parameters["@ID"].Value = intJournalID;
				objSQlComm.ExecuteNonQuery();  
                return true;
            }
            catch (SqlException exp)
            {
                ErrorMsg = exp.ToString();
                if (SQLTran == null) throw;
                SQLTran.Rollback();
                objSQlComm.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Adds the receipt's allocation total to the ALLOCAMOUNT of its Master Control journal
        /// row, then sets (not adds) ALLOCAMOUNT on the receipt's WIP row to that same total.
        /// </summary>
        private bool UpdateReceiptAllocAmount(SqlCommand objSQlComm, int intRec, double dblAllocAmt)
        {
            objSQlComm.Parameters.Clear();
            try
            {
                string strSQL = "UPDATE JOURNAL SET ALLOCAMOUNT = ALLOCAMOUNT + @ALLOCAMOUNT   WHERE ID = @ID";
                objSQlComm.CommandText = strSQL;
                objSQlComm.Parameters.Add(new SqlParameter("@ALLOCAMOUNT", SqlDbType.Decimal));
                if (dblAllocationDataTable == null) objSQlComm.Parameters["@ALLOCAMOUNT"].Value = 0;
                if (dblAllocationDataTable.Rows.Count == 0) objSQlComm.Parameters["@ALLOCAMOUNT"].Value = 0;
                objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                // This assignment follows the two zeroing checks above, so the journal row always
                // receives dblAllocAmt.
                objSQlComm.Parameters["@ALLOCAMOUNT"].Value = dblAllocAmt;
                objSQlComm.Parameters["@ID"].Value = intRec;
                    objSQlComm.ExecuteNonQuery();
                    // The receipt's WIP row was stored with JOURNALID equal to the Master Control
                    // ID passed in as intRec, which is how this update finds it; ClientID and
                    // JobID narrow the match further.
                    strSQL = "UPDATE WIP SET ALLOCAMOUNT = @ALLOCAMOUNT   WHERE JournalID = @ID and Clientid=@ClientID and JobID=@JobID";
                    objSQlComm.Parameters.Clear();
                    objSQlComm.Parameters.Add(new SqlParameter("@ALLOCAMOUNT", SqlDbType.Decimal));
                    objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                    objSQlComm.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
                    objSQlComm.Parameters.Add(new SqlParameter("@JobID", SqlDbType.Int));
                    objSQlComm.Parameters["@ALLOCAMOUNT"].Value = dblAllocAmt;
                    objSQlComm.Parameters["@ID"].Value = intRec;
                    objSQlComm.Parameters["@ClientID"].Value = ClientID;
                    objSQlComm.Parameters["@JobID"].Value = JobID;
                    // Here the zeroing comes after the value is set, so an empty grid writes 0 to
                    // WIP. This overrides the gross amount InsertWIP stored for an auto-allocated
                    // receipt.
                    if (dblAllocationDataTable == null) objSQlComm.Parameters["@ALLOCAMOUNT"].Value = 0;
                    if (dblAllocationDataTable.Rows.Count == 0) objSQlComm.Parameters["@ALLOCAMOUNT"].Value = 0;
                    objSQlComm.CommandText = strSQL;
                    objSQlComm.ExecuteNonQuery();
				return true;
			}
			catch (SqlException exp)
			{
                ErrorMsg = exp.ToString();
                if (SQLTran == null) throw;
                SQLTran.Rollback();
                objSQlComm.Dispose();
				return false;
			}
		}
        
		/// <summary>
		/// Removes every ALLOCATION row linking the document to the receipt; removing no rows
		/// counts as success.
		/// </summary>
		private bool DeleteFromAllocation(SqlCommand objSQlComm, int intDocID, int intReceiptID)
		{
            objSQlComm.Parameters.Clear();
			try
			{
				string strSQL = "DELETE FROM ALLOCATION WHERE DOCID = @DOCID AND ADJID = @ADJID";
				objSQlComm.CommandText = strSQL;
				objSQlComm.Parameters.Add (new SqlParameter("@DOCID", SqlDbType.Int));
				objSQlComm.Parameters.Add (new SqlParameter("@ADJID", SqlDbType.Int));
				objSQlComm.Parameters["@DOCID"].Value = intDocID;	
				objSQlComm.Parameters["@ADJID"].Value = intReceiptID;	
				objSQlComm.ExecuteNonQuery();  
				return true;
			}
			catch (SqlException exp)
			{
                ErrorMsg = exp.ToString();
                if (SQLTran == null) throw;
                SQLTran.Rollback();
                objSQlComm.Dispose();
				return false;
			}
		}

        /// <summary>
        /// Records one allocation of the current receipt (intNewMainID, type "Receipt") against a
        /// document. CONVAMOUNT repeats AMOUNT unconverted, and DOCTRANTYPE takes the grid's raw
        /// TRANTYPE, so a bill is stored as "Bill".
        /// </summary>
        private bool InsertToAllocation(SqlCommand objSQlComm, int intDocID, string strDocTranType, DateTime dtDocTranDate, double dblAllocationAmt, double dblDiscountAmt, DateTime dtTranDate)
        {
            // Nothing is inserted when both amounts are 0, so zero rows never enter ALLOCATION.
            if (dblAllocationAmt == 0 && dblDiscountAmt == 0) return true;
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
                objSQlComm.Parameters["@DOCTRANTYPE"].Value = strDocTranType;
                objSQlComm.Parameters["@DOCTRANDATE"].Value = dtDocTranDate;
                objSQlComm.Parameters["@ADJID"].Value = intNewMainID;
                objSQlComm.Parameters["@ADJTRANTYPE"].Value = "Receipt";
                objSQlComm.Parameters["@ADJTRANDATE"].Value = dtTranDate;
                objSQlComm.Parameters["@AMOUNT"].Value = dblAllocationAmt;
                objSQlComm.Parameters["@DISCOUNT"].Value = dblDiscountAmt;
                objSQlComm.Parameters["@CLIENTID"].Value = intClientID;
                objSQlComm.Parameters["@JOBID"].Value = intJobID;
                objSQlComm.Parameters["@CONVAMOUNT"].Value = dblAllocationAmt;
                objSQlComm.Parameters["@CREATEDBY"].Value = intUserID;
                objSQlComm.Parameters["@CREATEDON"].Value = DateTime.Now;
                objSQlComm.Parameters["@LASTCHANGEDBY"].Value = intUserID;
                objSQlComm.Parameters["@LASTCHANGEDON"].Value = DateTime.Now;

                objSQlComm.ExecuteNonQuery();
                return true;
            }
            catch (SqlException exp)
            {
                ErrorMsg = exp.ToString();
                if (SQLTran == null) throw;
                SQLTran.Rollback();
                objSQlComm.Dispose();
                return false;
            }
        }
        /// <summary>
        /// Reads one current-year RECURRINGJOURNAL row by ID with its client code, client name, job
        /// code and a bank account label, and returns it as a one-row table of strings, doubles and
        /// dates.
        /// </summary>
        public DataTable FetchData()
        {
            Cursor.Current = Cursors.WaitCursor;
            DataTable tblLocal = new DataTable();

            // BANKACCOUNT joins the nominal code and description with four spaces, for example
            // code 1200 and description Bank give "1200    Bank".
            string strSQL = "select R.*, C.CODE AS CLIENTCODE, NA.NAME, (N.CODE + '    ' + N.DESCRIPTION) AS BANKACCOUNT, J.CODE AS JOBCODE FROM RECURRINGJOURNAL R " + 
                                "LEFT OUTER JOIN CLIENT C ON " +
                                " R.CLIENTID = C.ID " +
                                "LEFT OUTER JOIN JOB J ON " +
                                " R.JOBID = J.ID " +
                                "LEFT OUTER JOIN NOMINALANALYSIS N ON " +
                                " R.NOMINALID = N.ID " + 
                                "LEFT JOIN NAME NA ON " +
                                " C.NAMEID = NA.ID " +
                                "WHERE R.ID = @ID AND R.YEARFLAG = 'C'";
            SqlCommand objSQlComm = new SqlCommand(strSQL, this.Connection);
            
            // The connection is opened only when closed and is left open after the read.
            if (this.Connection.State == ConnectionState.Closed)
            {
                this.Connection.Open();
            }

            objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
            objSQlComm.Parameters["@ID"].Value = intID;
            SqlDataReader objRdr = null;

            try
            {
                objRdr = objSQlComm.ExecuteReader();

                //columns
                tblLocal.Columns.Add("BANKACCOUNT", System.Type.GetType("System.String"));
                tblLocal.Columns.Add("REFNO", System.Type.GetType("System.String"));
                tblLocal.Columns.Add("PayType", System.Type.GetType("System.String"));
                tblLocal.Columns.Add("CLIENTID", System.Type.GetType("System.String"));
                tblLocal.Columns.Add("JOBID", System.Type.GetType("System.String"));
                tblLocal.Columns.Add("NARRATION", System.Type.GetType("System.String"));
                tblLocal.Columns.Add("DEBIT", System.Type.GetType("System.Double"));
                tblLocal.Columns.Add("NETAMOUNT", System.Type.GetType("System.Double"));
                tblLocal.Columns.Add("VATAMOUNT", System.Type.GetType("System.Double"));
                tblLocal.Columns.Add("GROSSAMOUNT", System.Type.GetType("System.Double"));
                tblLocal.Columns.Add("AUTOALLOCATE", System.Type.GetType("System.String"));
                tblLocal.Columns.Add("FIRSTENTRY", System.Type.GetType("System.DateTime"));
                tblLocal.Columns.Add("NOOFENTRIES", System.Type.GetType("System.String"));
                tblLocal.Columns.Add("FREQUENCY", System.Type.GetType("System.String"));
                tblLocal.Columns.Add("PUTONHOLD", System.Type.GetType("System.String"));
                tblLocal.Columns.Add("Licence_Status", System.Type.GetType("System.String"));
                tblLocal.Columns.Add("LASTENTRY", System.Type.GetType("System.DateTime"));
                tblLocal.Columns.Add("ENTRIESPOSTED", System.Type.GetType("System.String"));

                while (objRdr.Read())
                {
                    // Empty FIRSTENTRY or LASTENTRY values become DateTime.MinValue.
                    DateTime dteFirst = Convert.ToDateTime(null);
                    if (objRdr["FIRSTENTRY"].ToString().Length > 0) dteFirst = Convert.ToDateTime(objRdr["FIRSTENTRY"].ToString());
                    DateTime dteLast = Convert.ToDateTime(null);
                    if (objRdr["LASTENTRY"].ToString().Length > 0) dteLast = Convert.ToDateTime(objRdr["LASTENTRY"].ToString());

                    int intPosted = 0;
                    // An empty ENTRIESPOSTED becomes 0.
                    if (objRdr["ENTRIESPOSTED"].ToString() != "") intPosted = System.Convert.ToInt32(objRdr["ENTRIESPOSTED"].ToString());

                    tblLocal.Rows.Add(
                            new object[] {
                                objRdr["BANKACCOUNT"].ToString(),
                               objRdr["REFNO"].ToString(),
                                objRdr["PayType"].ToString(),
                                objRdr["CLIENTID"].ToString(),
                                objRdr["JOBID"].ToString(),
                                objRdr["NARRATION"].ToString(),
                                objRdr["DEBIT"].ToString(),
                                objRdr["NETAMOUNT"].ToString(),
                                objRdr["VATAMOUNT"].ToString(),
                                objRdr["GROSSAMOUNT"].ToString(),
                                objRdr["AUTOALLOCATE"].ToString(),
                                dteFirst,
                                objRdr["NOOFENTRIES"].ToString(),
                                objRdr["FREQUENCY"].ToString(),
                                objRdr["PUTONHOLD"].ToString(),
                                objRdr["Licence_Status"].ToString(),
                                dteLast,
                                intPosted
                            }
                    );
                }
                objRdr.Close();
                Cursor.Current = Cursors.Default;
                return tblLocal;
            }
            catch (SqlException exp)
            {
                Cursor.Current = Cursors.Default;
                strErrMsg = exp.Message;
                if (objRdr != null) objRdr.Close();
                objSQlComm.Dispose();
                // On a SQL error the reader and command are released and null is returned with
                // ErrorMsg set.
                return null;
            }
        }

        /// <summary>
        /// Reads one ProductLicence row and expands it into three journal lines of equal gross
        /// amount: Master Control and Control as debits, Analysis as a credit. TRANID, REFNO and
        /// PayType are left as 0 or empty for TransferTojournal.
        /// </summary>
        public DataTable FetchRecurringRecords(int intID)
        {
            Cursor.Current = Cursors.WaitCursor;
            DataTable tblLocal = new DataTable();

            string strSQL = "SELECT J.ID, J.FirstEntry as TRANDATE,";
            strSQL += "J.CLIENTID, J.JOBID, ";
            strSQL += "J.TotalNET as NetAmount, V.ID as VATID, J.TOTALVATAMOUNT as VATAmount, ";
            strSQL += "J.TotalGROSSAMOUNT as GrossAmount, J.Notes, J.PROFORMABILL, J.IGNOREWIP, ";
            strSQL += "J.AMOUNTBASIS, J.TEMPLATEID, ";
            strSQL += "J.CREATEDON, J.CREATEDBY, V.CODE AS VATCODE, ";
            strSQL += "V.RATE AS VATRATE,J.FirstEntry, J.NoOfEntries, ";
            // Job.CostCentreID comes through a left join, so a licence whose job is missing yields
            // an empty COSTCENTREID.
            strSQL += "J.Frequency, J.PutOnHold,J.Licence_Status, J.LastEntry, J.EntriesPosted,J.Notes,Job.CostCentreID ";
            strSQL += "FROM ProductLicence J  ";
            strSQL += "LEFT JOIN Job ON (Job.ID = J.JobID)  ";
            // The VAT rate is joined by code, so an unknown TotalVATCode leaves VATID, VATCODE and
            // VATRATE empty.
            strSQL += "LEFT JOIN VATRATE V ON (J.TotalVATCode = V.Code)  ";
            strSQL += "WHERE J.ID=@ID ";
            SqlCommand objSQlComm = new SqlCommand(strSQL, this.Connection);
            objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
            objSQlComm.Parameters["@ID"].Value = intID;
            SqlDataReader objRdr = null;

            try
            {
                // Connection is closed and reopened with ConnString, so any earlier state on it is
                // dropped. It is closed again at the end, outside any transaction held on
                // TranConnection.
                this.Connection.Close();
                this.Connection.ConnectionString = strConnString; 
                if (this.Connection.State == ConnectionState.Closed)
                {
                    this.Connection.Open();
                }
                objRdr = objSQlComm.ExecuteReader();

                //columns
                tblLocal.Columns.Add("ID", System.Type.GetType("System.String"));
                tblLocal.Columns.Add("COSTCENTREID", System.Type.GetType("System.String"));
                tblLocal.Columns.Add("TRANID", System.Type.GetType("System.String"));
                tblLocal.Columns.Add("REFNO", System.Type.GetType("System.String"));
                tblLocal.Columns.Add("PayType", System.Type.GetType("System.String"));
                tblLocal.Columns.Add("TRANTYPE", System.Type.GetType("System.String"));
                tblLocal.Columns.Add("TRANSUBTYPE", System.Type.GetType("System.String"));
                tblLocal.Columns.Add("CLIENTID", System.Type.GetType("System.String"));
                tblLocal.Columns.Add("JOBID", System.Type.GetType("System.String"));
                tblLocal.Columns.Add("NOMINALID", System.Type.GetType("System.String"));
                tblLocal.Columns.Add("ANALYSISID", System.Type.GetType("System.String"));
                tblLocal.Columns.Add("DEBIT", System.Type.GetType("System.Double"));
                tblLocal.Columns.Add("CREDIT", System.Type.GetType("System.Double"));
                tblLocal.Columns.Add("NETAMOUNT", System.Type.GetType("System.Double"));
                tblLocal.Columns.Add("VATAMOUNT", System.Type.GetType("System.Double"));
                tblLocal.Columns.Add("GROSSAMOUNT", System.Type.GetType("System.Double"));
                tblLocal.Columns.Add("NARRATION", System.Type.GetType("System.String"));
                tblLocal.Columns.Add("VATID", System.Type.GetType("System.String"));
                tblLocal.Columns.Add("VATREFID", System.Type.GetType("System.String"));
                tblLocal.Columns.Add("VATCODE", System.Type.GetType("System.String"));
                tblLocal.Columns.Add("VATRATE", System.Type.GetType("System.Double"));
                double dblVATRate = 0;
                while (objRdr.Read())
                {
                    // An empty or non-numeric VATRATE leaves the rate at 0, because the conversion
                    // error is swallowed.
                    dblVATRate = 0;
                    try
                    {
                        dblVATRate = System.Convert.ToDouble(objRdr["VATRATE"].ToString());
                    }
                    catch
                    {
                    }
                    // Master Control line: DEBIT, NETAMOUNT and GROSSAMOUNT equal the licence
                    // gross, CREDIT and VATAMOUNT are 0, and the nominal and analysis accounts
                    // come from the NominalID and AnalysisID properties.
                    tblLocal.Rows.Add(
                            new object[] {
                                objRdr["ID"].ToString(),
                                objRdr["COSTCENTREID"].ToString(),
                                0,
                                "",
                                "",
                                "Receipt",
                                "Master Control",
                                objRdr["CLIENTID"].ToString(),
                                objRdr["JOBID"].ToString(),
                                NominalID,
                                AnalysisID,
                                System.Convert.ToDouble(objRdr["GROSSAMOUNT"].ToString()),
                                0,
                                System.Convert.ToDouble(objRdr["GROSSAMOUNT"].ToString()),
                                0,
                                System.Convert.ToDouble(objRdr["GROSSAMOUNT"].ToString()),
                                objRdr["Notes"].ToString(),
                                objRdr["VATID"].ToString(),
                                0,objRdr["VATCODE"].ToString(),
                                dblVATRate
                            }
                    );
                    // The Control line repeats the Master Control values exactly, differing only
                    // in subtype.
                    tblLocal.Rows.Add(
                            new object[] {
                                objRdr["ID"].ToString(),
                                objRdr["COSTCENTREID"].ToString(),
                                0,
                                "",
                                "",
                                "Receipt",
                                "Control",
                                objRdr["CLIENTID"].ToString(),
                                objRdr["JOBID"].ToString(),
                                NominalID,
                                AnalysisID,
                                System.Convert.ToDouble(objRdr["GROSSAMOUNT"].ToString()),
                                0,
                                System.Convert.ToDouble(objRdr["GROSSAMOUNT"].ToString()),
                                0,
                                System.Convert.ToDouble(objRdr["GROSSAMOUNT"].ToString()),
                                objRdr["Notes"].ToString(),
                                objRdr["VATID"].ToString(),
                                0,
                                objRdr["VATCODE"].ToString(),
                                dblVATRate
                            }
                    );
                    // The Analysis line swaps the accounts, writing AnalysisID as NOMINALID and
                    // NominalID as ANALYSISID, and carries the gross as CREDIT with NETAMOUNT 0.
                    // For example, gross 120 gives Master Control debit 120, Control debit 120 and
                    // Analysis credit 120.
                    tblLocal.Rows.Add(
                            new object[] {
                                objRdr["ID"].ToString(),
                                objRdr["COSTCENTREID"].ToString(),
                                0,
                                "",
                                "",
                                "Receipt",
                                "Analysis",
                                objRdr["CLIENTID"].ToString(),
                                objRdr["JOBID"].ToString(),
                                AnalysisID,
                                NominalID,
                                0,
                                System.Convert.ToDouble(objRdr["GROSSAMOUNT"].ToString()),
                                0,
                                0,
                                System.Convert.ToDouble(objRdr["GROSSAMOUNT"].ToString()),
                                objRdr["Notes"].ToString(),
                                objRdr["VATID"].ToString(),
                                0,
                                objRdr["VATCODE"].ToString(),
                                dblVATRate
                            }
                    );
                }
                objRdr.Close();
                objSQlComm.Dispose();                                
                this.Connection.Close();
                Cursor.Current = Cursors.Default;
                return tblLocal;
            }
            catch (SqlException exp)
            {                
                Cursor.Current = Cursors.Default;
                strErrMsg = exp.Message;                
                this.Connection.Close();
                if (objRdr != null) objRdr.Close();
                objSQlComm.Dispose();
                return null;
            }
        }

        /// <summary>
        /// Writes the licence lines to JOURNAL and returns the Master Control ID. When CheckUpdate
        /// finds a processed Master Control for the same client and date, that row is increased
        /// instead, and the new lines reuse its TRANID and DocNo.
        /// </summary>
        private int TransferTojournal(SqlCommand objSQlComm, DataTable RecurringData, DateTime JournalTranDate, int JournalPeriodNo)
        {
            try
            {
                objSQlComm.Parameters.Clear();
                string strTranSubType = "";
                //CREATE INSERT QUERY
                string strSQLInsert = "INSERT INTO JOURNAL(COSTCENTREID, TRANDATE, PERIODNO, TRANID, CLIENTID, JOBID, REFNO, PayType, DOCNO, DOCDATE, ";
                strSQLInsert += "TRANTYPE, TRANSUBTYPE, ";
                strSQLInsert += "NOMINALID, ANALYSISID, DEBIT, CREDIT, NETAMOUNT, VATAMOUNT, GROSSAMOUNT, HEADERTOTAL, ";
                strSQLInsert += "NARRATION, VATID, VATREFID, VATCODE, VATRATE, ";
                strSQLInsert += "CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON, CONVDEBIT, CONVCREDIT, CONVNETAMOUNT, CONVGROSSAMOUNT, CONVVATAMOUNT, CONVGROSSAMOUNT1,ProcessFlag)";
                strSQLInsert += " VALUES ";
                strSQLInsert += "(@COSTCENTREID, @TRANDATE, @PERIODNO, @TRANID, @CLIENTID, @JOBID, @REFNO, @PayType, @DOCNO, @DOCDATE, ";
                strSQLInsert += "@TRANTYPE, @TRANSUBTYPE, ";
                strSQLInsert += "@NOMINALID, @ANALYSISID, @DEBIT, @CREDIT, @NETAMOUNT, @VATAMOUNT, @GROSSAMOUNT, @HEADERTOTAL, ";
                strSQLInsert += "@NARRATION, @VATID, @VATREFID, @VATCODE, @VATRATE, ";
                strSQLInsert += "@CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON, @CONVDEBIT, @CONVCREDIT, @CONVNETAMOUNT, @CONVGROSSAMOUNT, @CONVVATAMOUNT, @CONVGROSSAMOUNT1,@ProcessFlag)";
                // The appended SELECT returns the new identity, which is read only for the Master
                // Control insert.
                strSQLInsert += "SELECT @@IDENTITY AS AUTOID";
                int intJournalID = 0;
                // Cleared so that only a match found by the CheckUpdate call below can make this a
                // merge.
                intMasterControlID = 0;
                intAnalysisIDForControl = intAnalysisID;
                // CheckUpdate runs on a new connection, not through objSQlComm, so its lookup
                // happens outside the posting transaction.
                bool blnUpdate = CheckUpdate(JournalTranDate);
                if (blnUpdate)
                {
                    strDocNo = DocNo;
                    // TranID and DocNo now hold the values CheckUpdate read from the matched row,
                    // so every inserted line joins that transaction number.
                    intJournalID = TranID;
                    // ID becomes the matched Master Control, which the UPDATE targets and which
                    // the method returns.
                    ID = intMasterControlID;

                }
                else
                {
                    // A new receipt number is the highest Receipt TRANID plus 1: a maximum of 41
                    // gives 42, and no receipts gives 1.
                    intJournalID = GetMainTranID(objSQlComm, "Receipt");
                }
                foreach (DataRow dr in RecurringData.Rows)
                {
                    strTranSubType = dr["TRANSUBTYPE"].ToString();
                    // In a merge only the Master Control line is folded into the existing row; the
                    // Control and Analysis lines are still inserted as new rows.
                    if (blnUpdate&&strTranSubType == "Master Control")
                    {
                        objSQlComm.Parameters.Clear();
                        try
                        {
                            // Each amount column is increased rather than replaced and JOBID is
                            // set to 0. For example, receipts of 100 and 50 on the same date leave
                            // GROSSAMOUNT at 150.
                            string strSQL = "UPDATE JOURNAL SET JOBID = 0, HEADERTOTAL = HEADERTOTAL+@HEADERTOTAL,DEBIT = DEBIT+@DEBIT, ";
                            strSQL += "NETAMOUNT = NETAMOUNT+@NETAMOUNT, GROSSAMOUNT = GROSSAMOUNT+@GROSSAMOUNT, VATAMOUNT = VATAMOUNT+@VATAMOUNT, BALANCE = BALANCE+@BALANCE, ";
                            strSQL += "CONVDEBIT = CONVDEBIT+@CONVDEBIT,CONVNETAMOUNT = CONVNETAMOUNT+@CONVNETAMOUNT, CONVGROSSAMOUNT = CONVGROSSAMOUNT+@CONVGROSSAMOUNT,";
                            strSQL += "CONVVATAMOUNT = CONVVATAMOUNT+@CONVVATAMOUNT, CONVGROSSAMOUNT1 = CONVGROSSAMOUNT1+@CONVGROSSAMOUNT1 ";
                            strSQL += "WHERE TRANTYPE = 'Receipt' AND ID = @ID AND TRANSUBTYPE = 'Master Control'";
                            objSQlComm.CommandText = strSQL;
                            //must always be master control record, even in a split payment analysis there is always only one master control
                            objSQlComm.Parameters.Add(new SqlParameter("@HEADERTOTAL", SqlDbType.Decimal));                            
                            objSQlComm.Parameters.Add(new SqlParameter("@DEBIT", SqlDbType.Decimal));                            
                            objSQlComm.Parameters.Add(new SqlParameter("@NETAMOUNT", SqlDbType.Decimal));
                            objSQlComm.Parameters.Add(new SqlParameter("@GROSSAMOUNT", SqlDbType.Decimal));
                            objSQlComm.Parameters.Add(new SqlParameter("@VATAMOUNT", SqlDbType.Decimal));
                            objSQlComm.Parameters.Add(new SqlParameter("@BALANCE", SqlDbType.Decimal));
                            objSQlComm.Parameters.Add(new SqlParameter("@CONVDEBIT", SqlDbType.Decimal));
                            objSQlComm.Parameters.Add(new SqlParameter("@CONVNETAMOUNT", SqlDbType.Decimal));
                            objSQlComm.Parameters.Add(new SqlParameter("@CONVVATAMOUNT", SqlDbType.Decimal));
                            objSQlComm.Parameters.Add(new SqlParameter("@CONVGROSSAMOUNT", SqlDbType.Decimal));
                            objSQlComm.Parameters.Add(new SqlParameter("@CONVGROSSAMOUNT1", SqlDbType.Decimal));
                            objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));

                            // HEADERTOTAL and the CONV columns use the licence line unconverted,
                            // while DEBIT, NETAMOUNT, GROSSAMOUNT and VATAMOUNT use the class's
                            // amount properties times the bank factor.
                            objSQlComm.Parameters["@HEADERTOTAL"].Value = Round(System.Convert.ToDouble(dr["GROSSAMOUNT"].ToString()), 2);                            
                            objSQlComm.Parameters["@DEBIT"].Value = Round(dblGrossAmount * dblBCurrencyFactor, 2);                            
                            objSQlComm.Parameters["@NETAMOUNT"].Value = Round(dblNetAmount * dblBCurrencyFactor, 2);
                            objSQlComm.Parameters["@GROSSAMOUNT"].Value = Round(dblGrossAmount * dblBCurrencyFactor, 2);
                            objSQlComm.Parameters["@VATAMOUNT"].Value = Round(dblVATAmount * dblBCurrencyFactor, 2);
                            objSQlComm.Parameters["@BALANCE"].Value = dblBalanceAmount;
                            objSQlComm.Parameters["@CONVDEBIT"].Value = Round(System.Convert.ToDouble(dr["DEBIT"].ToString()), 2);
                            objSQlComm.Parameters["@CONVNETAMOUNT"].Value = Round(System.Convert.ToDouble(dr["NETAMOUNT"].ToString()), 2);
                            objSQlComm.Parameters["@CONVVATAMOUNT"].Value = Round(System.Convert.ToDouble(dr["VATAMOUNT"].ToString()), 2);
                            objSQlComm.Parameters["@CONVGROSSAMOUNT"].Value = Round(System.Convert.ToDouble(dr["GROSSAMOUNT"].ToString()), 2);
                            objSQlComm.Parameters["@CONVGROSSAMOUNT1"].Value = Round(System.Convert.ToDouble(dr["GROSSAMOUNT"].ToString()), 2);
                            objSQlComm.Parameters["@ID"].Value = ID;
                            objSQlComm.ExecuteNonQuery();
                        }
                        catch (SqlException exp)
                        {
                            // A failed merge only records the message; the loop carries on with
                            // the remaining lines.
                            ErrorMsg = exp.ToString();
                        }
                    }
                    else
                    {
                        objSQlComm.Parameters.Clear();
                        objSQlComm.CommandText = strSQLInsert;

                        //ADD PARAMETERS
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
                        objSQlComm.Parameters.Add(new SqlParameter("@ProcessFlag", SqlDbType.VarChar));
                        //SET PARAMTER VALUES
                        if (System.Convert.ToInt32(dr["CLIENTID"].ToString()) != 0)
                        {
                            if (dr["TRANSUBTYPE"].ToString() == "Master Control")
                            {
                                objSQlComm.Parameters["@COSTCENTREID"].Value = 0;
                            }
                            else
                            { 
                                try
                                {
                                    // An empty cost centre fails to parse and is ignored, leaving
                                    // intCostCentreID unchanged.
                                    intCostCentreID = System.Convert.ToInt32(dr["COSTCENTREID"].ToString().Trim());
                                }
                                catch  
                                {
                                }
                                objSQlComm.Parameters["@COSTCENTREID"].Value = intCostCentreID;
                            }
                        }
                        else
                        {
                            objSQlComm.Parameters["@COSTCENTREID"].Value = System.Convert.ToInt32(dr["COSTCENTREID"].ToString());
                        }
                        // An empty COSTCENTREID makes this conversion throw a FormatException.
                        // That exception reaches InsertIntoMainJournalTable's general catch, which
                        // rolls the whole posting back.
                        objSQlComm.Parameters["@COSTCENTREID"].Value = System.Convert.ToInt32(dr["COSTCENTREID"].ToString());
                        objSQlComm.Parameters["@TRANDATE"].Value = JournalTranDate;
                        objSQlComm.Parameters["@PERIODNO"].Value = JournalPeriodNo;
                        objSQlComm.Parameters["@TRANID"].Value = intJournalID;
                        objSQlComm.Parameters["@CLIENTID"].Value = System.Convert.ToInt32(dr["CLIENTID"].ToString());
                        objSQlComm.Parameters["@JOBID"].Value = System.Convert.ToInt32(dr["JOBID"].ToString());
                        objSQlComm.Parameters["@REFNO"].Value = dr["REFNO"].ToString();
                        objSQlComm.Parameters["@PayType"].Value = dr["PayType"].ToString();
                        objSQlComm.Parameters["@DOCNO"].Value = strDocNo;
                        objSQlComm.Parameters["@DOCDATE"].Value = JournalTranDate;
                        objSQlComm.Parameters["@TRANTYPE"].Value = "Receipt";
                        objSQlComm.Parameters["@TRANSUBTYPE"].Value = dr["TranSubType"].ToString();
                        objSQlComm.Parameters["@NOMINALID"].Value = System.Convert.ToInt32(dr["NOMINALID"].ToString());
                        objSQlComm.Parameters["@ANALYSISID"].Value = System.Convert.ToInt32(dr["ANALYSISID"].ToString());
                        // Ledger amounts are converted by the bank factor and rounded to 2 places.
                        objSQlComm.Parameters["@DEBIT"].Value = Round(System.Convert.ToDouble(dr["DEBIT"].ToString()) * dblBCurrencyFactor, 2);
                        objSQlComm.Parameters["@CREDIT"].Value = Round(System.Convert.ToDouble(dr["CREDIT"].ToString()) * dblBCurrencyFactor, 2);
                        objSQlComm.Parameters["@NETAMOUNT"].Value = Round(System.Convert.ToDouble(dr["NETAMOUNT"].ToString()) * dblBCurrencyFactor, 2);
                        objSQlComm.Parameters["@VATAMOUNT"].Value = Round(System.Convert.ToDouble(dr["VATAMOUNT"].ToString()) * dblBCurrencyFactor, 2);
                        // GROSSAMOUNT is rebuilt from NET plus VAT rather than taken from the
                        // line. Net 100 and VAT 20 at factor 1.1 give 132, while the Analysis line
                        // (net 0, VAT 0) gets GROSSAMOUNT 0 despite its credit.
                        objSQlComm.Parameters["@GROSSAMOUNT"].Value = Round((System.Convert.ToDouble(dr["NETAMOUNT"].ToString()) + System.Convert.ToDouble(dr["VATAMOUNT"].ToString())) * dblBCurrencyFactor, 2);
                        objSQlComm.Parameters["@HEADERTOTAL"].Value = Round(System.Convert.ToDouble(dr["GROSSAMOUNT"].ToString()), 2);
                        objSQlComm.Parameters["@NARRATION"].Value = dr["NARRATION"].ToString();
                        int intVATID = 0;
                        // VATID and VATREFID may be empty when the VAT code had no match, and
                        // empty values are stored as 0.
                        if (dr["VATID"].ToString() != "") intVATID = System.Convert.ToInt32(dr["VATID"]);
                        objSQlComm.Parameters["@VATID"].Value = intVATID;
                        int intVATREFID = 0;
                        if (dr["VATREFID"].ToString() != "") intVATREFID = System.Convert.ToInt32(dr["VATREFID"]);
                        objSQlComm.Parameters["@VATREFID"].Value = intVATREFID;
                        objSQlComm.Parameters["@VATCODE"].Value = dr["VATCODE"].ToString();
                        double dblVATRate = 0;
                        if (dr["VATRATE"].ToString() != "") dblVATRate = System.Convert.ToDouble(dr["VATRATE"]);
                        objSQlComm.Parameters["@VATRATE"].Value = dblVATRate;
                        objSQlComm.Parameters["@CREATEDBY"].Value = intUserID;
                        objSQlComm.Parameters["@CREATEDON"].Value = DateTime.Now;
                        objSQlComm.Parameters["@LASTCHANGEDBY"].Value = intUserID;
                        objSQlComm.Parameters["@LASTCHANGEDON"].Value = DateTime.Now;
                        // The CONV columns keep the amounts before the bank factor, rounded to 2
                        // places.
                        objSQlComm.Parameters["@CONVDEBIT"].Value = Round(System.Convert.ToDouble(dr["DEBIT"].ToString()), 2);
                        objSQlComm.Parameters["@CONVCREDIT"].Value = Round(System.Convert.ToDouble(dr["CREDIT"].ToString()), 2);
                        objSQlComm.Parameters["@CONVNETAMOUNT"].Value = Round(System.Convert.ToDouble(dr["NETAMOUNT"].ToString()), 2);
                        objSQlComm.Parameters["@CONVVATAMOUNT"].Value = Round(System.Convert.ToDouble(dr["VATAMOUNT"].ToString()), 2);
                        objSQlComm.Parameters["@CONVGROSSAMOUNT"].Value = Round(System.Convert.ToDouble(dr["GROSSAMOUNT"].ToString()), 2);
                        objSQlComm.Parameters["@CONVGROSSAMOUNT1"].Value = Round(System.Convert.ToDouble(dr["GROSSAMOUNT"].ToString()), 2);
                        objSQlComm.Parameters["@HEADERTOTAL"].Value = Round(System.Convert.ToDouble(dr["GROSSAMOUNT"].ToString()), 2);
                        // CheckUpdate only matches Master Controls flagged "Yes", so rows written
                        // here can be merged into by a later posting for the same client and date.
                        objSQlComm.Parameters["@ProcessFlag"].Value = "Yes";
                        try
                        {
                            // Only the Master Control insert runs as a reader, to fetch AUTOID
                            // into ID; the other lines are plain inserts.
                            if (strTranSubType == "Master Control")
                            {
                                //following is used to get the ID of the Master Control from within
                                SqlDataReader objRdr = null;
                                objRdr = objSQlComm.ExecuteReader();
                                if (objRdr.Read())
                                {
                                    ID = System.Convert.ToInt32(objRdr["AUTOID"]);
                                }
                                objRdr.Close();
                            }
                            else
                            {

                                objSQlComm.ExecuteNonQuery();
                            }
                        }
                        catch (SqlException exp)
                        {
                            // An insert failure is recorded and passed on, so no further lines
                            // are attempted.
                            strErrMsg = exp.Message;
                            throw;
                        }

                    }
                    // Period 9999 skips the nominal balance updates. Otherwise Control lines are
                    // passed with their debit in the last argument, and Analysis and VAT lines
                    // with their credit in the second-to-last; Master Control lines update
                    // nothing.
                    if (JournalPeriodNo != 9999)
                    {
                        double dblDebit = Round(System.Convert.ToDouble(dr["DEBIT"].ToString()) * dblBCurrencyFactor, 2);
                        double dblCredit = Round(System.Convert.ToDouble(dr["CREDIT"].ToString()) * dblBCurrencyFactor, 2);
                        if (strTranSubType == "Control")
                        {
                            // For the Analysis line NOMINALID holds the AnalysisID property,
                            // because FetchRecurringRecords swapped the two.
                            Functions.UpdateNomAnalBalance(objSQlComm, System.Convert.ToInt32(dr["NOMINALID"].ToString()), 0, dblDebit);
                        }
                        else if (strTranSubType == "Analysis")
                        {
                            Functions.UpdateNomAnalBalance(objSQlComm, System.Convert.ToInt32(dr["NOMINALID"].ToString()), dblCredit, 0);
                        }
                        else if (strTranSubType == "VAT")
                        {
                            Functions.UpdateNomAnalBalance(objSQlComm, System.Convert.ToInt32(dr["NOMINALID"].ToString()), dblCredit, 0);
                        }
                    }
                }
            }
            catch (SqlException exp)
            {
                // SQL errors from the outer steps are recorded and rethrown; other exception types
                // pass through without setting ErrorMsg.
                strErrMsg = exp.Message;
                throw;
            }
            // Returns the matched Master Control ID in a merge, otherwise the identity of the new
            // Master Control row.
            return ID;
        }
        /// <summary>
        /// Records one more posting on the recurring Master Control with the given TRANID:
        /// LASTENTRY becomes the date passed and ENTRIESPOSTED rises by 1. Errors are only recorded
        /// and return false.
        /// </summary>
        private bool UpdateLastEntry(SqlCommand objSQlComm, int intRecTran, DateTime dtRecTranDate, int intRecNo)
        {
            objSQlComm.Parameters.Clear();
            try
            {
                string strSQL = "UPDATE RECURRINGJOURNAL SET LASTENTRY = @LASTENTRY, ENTRIESPOSTED = ENTRIESPOSTED + @ENTRIESPOSTED WHERE TRANTYPE = 'Receipt' AND TRANID = @TRANID AND TRANSUBTYPE = 'Master Control'";
                objSQlComm.CommandText = strSQL;
                objSQlComm.Parameters.Add(new SqlParameter("@LASTENTRY", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@ENTRIESPOSTED", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
                objSQlComm.Parameters["@LASTENTRY"].Value = dtRecTranDate;
                objSQlComm.Parameters["@ENTRIESPOSTED"].Value = 1;
                objSQlComm.Parameters["@TRANID"].Value = intRecTran;
                objSQlComm.ExecuteNonQuery();
                return true;
            }
            catch (SqlException exp)
            {
                ErrorMsg = exp.ToString();
                return false;
            }
        }

        /// <summary>
        /// Saves the recurring receipt's control rows to RECURRINGJOURNAL in its own transaction on
        /// Connection. A non-zero ClientID means nothing is written, but the empty transaction is
        /// still committed and true returned.
        /// </summary>
        public bool InsertData()
        {
            SqlCommand objSQlComm = new SqlCommand();
            SqlTransaction objSQlTran = null;

            SqlConnection sqlConn = this.Connection;
            // ConnectionString can only be changed while the connection is closed, so an open
            // connection is closed first.
            if (sqlConn.State == ConnectionState.Open) sqlConn.Close();
            sqlConn.ConnectionString = strConnString; 
            sqlConn.Open();            

			objSQlTran = sqlConn.BeginTransaction();

			objSQlComm.Connection = sqlConn;
			objSQlComm.Transaction = objSQlTran;

			try
			{
				//save RECURRINGJOURNAL data
                if (intClientID != 0)
                {
                    //file has previously been posted
                }
                else
                {                    
                    //file has not been previously posted                    
                    if (CostCentreSplit)
                        InsertCostCentreSplitControl(objSQlComm);
                    else
                        InsertSplitControl(objSQlComm);                    
                }
				objSQlTran.Commit();								        
                objSQlTran.Dispose();	
		        objSQlComm.Dispose();
                sqlConn.Close();
                sqlConn.Dispose();
				return true;
			}
			catch (SqlException exp)
			{
				strErrMsg = exp.Message;
                // The helpers rethrow when SQLTran is unset, so their SQL errors land here and are
                // rolled back with this local transaction.
                objSQlTran.Rollback();
		        objSQlTran.Dispose();
		        objSQlComm.Dispose();
		        sqlConn.Close();
                sqlConn.Dispose();
				return false;
			}
        }

        /// <summary>
        /// Returns the next transaction number for a type: highest TRANID plus 1, or 1 when none
        /// exist. A SQL error returns 0 instead, with ErrorMsg set.
        /// </summary>
        public int GetMainTranID(SqlCommand objSQlComm, string TranType)
        {
            objSQlComm.Parameters.Clear();
            int intMaxID = 0;

            string strSQL = "SELECT MAX(TRANID) AS MAXID FROM JOURNAL WHERE ";
            strSQL += "TRANTYPE = @TRANTYPE";

            try
            {
                SqlDataReader objRdr = null;
                objSQlComm.CommandText = strSQL;
                objSQlComm.Parameters.Add(new SqlParameter("@TRANTYPE", SqlDbType.VarChar));
                objSQlComm.Parameters["@TRANTYPE"].Value = TranType;
                objRdr = objSQlComm.ExecuteReader();
                while (objRdr.Read())
                {
                    if (objRdr["MAXID"] == System.DBNull.Value)
                        intMaxID = 0;
                    else
                        intMaxID = int.Parse(objRdr["MAXID"].ToString());
                }
                objRdr.Close();
                intMaxID = intMaxID + 1;
                return intMaxID;
            }

            catch (SqlException exp)
            {
                Cursor.Current = Cursors.Default;
                strErrMsg = exp.Message;
                return 0;
            }
        }
        

        /// <summary>
        /// Returns the highest Master Control receipt journal ID, or 0 when there is none or a SQL
        /// error occurs.
        /// </summary>
        private int GetMaxMainID(SqlCommand objSQlComm)
        {
            int intMaxID = 0;
            objSQlComm.Parameters.Clear();
            Cursor.Current = Cursors.WaitCursor;
            String strSQL = "SELECT MAX(ID) AS MAXIMUMID FROM JOURNAL WHERE TRANTYPE = 'Receipt' AND TRANSUBTYPE = 'Master Control'";
            try
            {
                objSQlComm.CommandText = strSQL;
                SqlDataReader objRdr = null;
                objRdr = objSQlComm.ExecuteReader();
                while (objRdr.Read())
                {
                    if (objRdr["MAXIMUMID"].ToString() != "") intMaxID = System.Convert.ToInt32(objRdr["MAXIMUMID"].ToString());
                }
                objRdr.Close();
                return intMaxID;
            }
            catch (SqlException exp)
            {
                Cursor.Current = Cursors.Default;
                strErrMsg = exp.Message;
                return intMaxID;
            }
        }

        /// <summary>
        /// Posts one licence receipt in a single transaction on TranConnection and returns true
        /// only if every step committed. Any exception rolls everything back and returns false with
        /// ErrorMsg set.
        /// </summary>
        public bool InsertIntoMainJournalTable(int intRecID, DateTime dtRecTranDate, DateTime dtReceiptDate, int intPeriodNo, int intRecNo, bool IsDraftBill)
        {
            SqlCommand objSQlComm = new SqlCommand();
            SqlTransaction objSQlTran = null;

            SqlConnection sqlConn = TranConnection;
            if (sqlConn.State == ConnectionState.Open) sqlConn.Close();
            sqlConn.ConnectionString = strConnString; 
            sqlConn.Open();

            objSQlTran = sqlConn.BeginTransaction();
            objSQlComm.Connection = sqlConn;
            objSQlComm.Transaction = objSQlTran;
            DataTable tblLocalRecurringData = new DataTable();
            try
            {
                DateTime dtRecordTranDate = dtRecTranDate;
                // A receipt date other than DateTime.MinValue replaces the generation date for the
                // journal, WIP and allocation dates alike.
                if (dtReceiptDate != Convert.ToDateTime(null))
                {
                    dtRecTranDate = dtReceiptDate;
                }
                //get all records from recurring
                tblLocalRecurringData = FetchRecurringRecords(intRecID);
                //transfer to journal                
                int intGetMaxMainID = TransferTojournal(objSQlComm, tblLocalRecurringData, dtRecTranDate, intPeriodNo);
                // Must be set before the allocation steps, which read it as the receipt's ADJID
                // and Master Control ID.
                intNewMainID = intGetMaxMainID;
                //set up reference field
                RefNo = "";
                //Insert into WIP and Update other tables
                if (intClientID != 0)
                {
                    InsertWIP(objSQlComm, dtRecTranDate, intPeriodNo, intGetMaxMainID, IsDraftBill, intRecID);
                    AdjustAllocationGridRecords(objSQlComm, dtRecTranDate, IsDraftBill);
                    UpdateReceiptAllocAmount(objSQlComm, intGetMaxMainID, Round(dblAllocAmount, 2));
                    // The client and job fee balances drop by gross times the bank factor; for
                    // example, gross 120 at factor 1 passes -120.
                    Functions.UpdateClientFeesBalance(objSQlComm, intClientID, Round(dblGrossAmount * (-1) * dblBCurrencyFactor, 2));
                    Functions.UpdateJobFeesBalance(objSQlComm, intJobID, Round(dblGrossAmount * (-1) * dblBCurrencyFactor, 2));
                }
                objSQlTran.Commit();
                objSQlTran.Dispose();
                objSQlComm.Dispose();
                sqlConn.Close();
                sqlConn.Dispose();
                tblLocalRecurringData.Dispose();
                tblLocalRecurringData.Dispose();
                // The counter rises only after a successful commit.
                intEntriesPosted++;
                return true;
            }
            catch (Exception exp)
            {
                strErrMsg = exp.Message;
                tblLocalRecurringData.Dispose();
                objSQlTran.Rollback();
                objSQlTran.Dispose();
                objSQlComm.Dispose();
                sqlConn.Close();
                sqlConn.Dispose();
                tblLocalRecurringData.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Deletes every RECURRINGJOURNAL receipt row with the given TRANID outside any
        /// transaction, opening Connection if needed and leaving it open.
        /// </summary>
        public bool DeleteRecurringReceipts(int intRecTranID)
        {
            try
            {
                string strSQL = "DELETE FROM RECURRINGJOURNAL WHERE TRANTYPE = 'Receipt'  AND TRANID = @TRANID";
                SqlCommand objSQlComm = new SqlCommand(strSQL, this.Connection);
                
                if (this.Connection.State == ConnectionState.Closed)
                {
                    this.Connection.Open();
                }

                objSQlComm.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
                objSQlComm.Parameters["@TRANID"].Value = intRecTranID;
                objSQlComm.ExecuteNonQuery();
                return true;            
            }
            catch (SqlException exp)
            {
                ErrorMsg = exp.ToString();
                return false;
            }
        }
        /// <summary>
        /// Adds the receipt's WIP row. When auto-allocating, it first reloads the allocation grid,
        /// because that table decides below whether the row starts as allocated.
        /// </summary>
        public bool InsertWIP(SqlCommand objSQlComm, DateTime TrDate, int PeriodNo, int JrnlID, bool IsDraftBill, int intRecID)
        {
            if (strAutoAllocate == "Yes") dblAllocationDataTable = FetchAllocGridData(objSQlComm, intClientID, intJobID, 0, IsDraftBill);
            objSQlComm.Parameters.Clear();

            try
            {
                string strSQL = "";

                //CREATE INSERT QUERY
                strSQL = "INSERT INTO WIP(COSTCENTREID, JOURNALID, TRANDATE, PERIODNO, DOCNO, REFNO, TRANTYPE,";
                strSQL += "TRANSUBTYPE, PARENTCLIENTID, CLIENTID, JOBID, WIPDRID, WIPCRID, NETAMOUNT,";
                strSQL += "VATAMOUNT, GROSSAMOUNT, BALANCE,ALLOCAMOUNT,";
                strSQL += "DISCPERCENT, DISCAMOUNT,";
                strSQL += "CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON, CONVNETAMOUNT, CONVGROSSAMOUNT,CONVGROSSAMOUNT1, CONVVATAMOUNT,RecID)";
                strSQL += " VALUES ";
                strSQL += "(@COSTCENTREID, @JOURNALID, @TRANDATE, @PERIODNO, @DOCNO, @REFNO, @TRANTYPE, @TRANSUBTYPE,";
                strSQL += "@PARENTCLIENTID, @CLIENTID, @JOBID, @WIPDRID, @WIPCRID, @NETAMOUNT, @VATAMOUNT,";
                strSQL += "@GROSSAMOUNT, @BALANCE, @ALLOCAMOUNT,";
                strSQL += "@DISCPERCENT, @DISCAMOUNT,";
                strSQL += "@CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON, @CONVNETAMOUNT, @CONVGROSSAMOUNT,@CONVGROSSAMOUNT1, @CONVVATAMOUNT,@RecID)";

                //ADD PARAMETERS                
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
                objSQlComm.Parameters.Add(new SqlParameter("@RecID", SqlDbType.Int));

                // intCostCentreID was set by TransferTojournal from the licence lines, or still
                // holds the value the caller assigned.
                objSQlComm.Parameters["@COSTCENTREID"].Value = intCostCentreID;
                objSQlComm.Parameters["@JOURNALID"].Value = JrnlID;
                objSQlComm.Parameters["@DOCNO"].Value = DocNo;
                objSQlComm.Parameters["@REFNO"].Value = RefNo;
                objSQlComm.Parameters["@TRANTYPE"].Value = "Receipt";
                objSQlComm.Parameters["@TRANSUBTYPE"].Value = "";
                objSQlComm.Parameters["@TRANDATE"].Value = TrDate;
                objSQlComm.Parameters["@PERIODNO"].Value = PeriodNo;
                objSQlComm.Parameters["@PARENTCLIENTID"].Value = intClientID;
                objSQlComm.Parameters["@CLIENTID"].Value = intClientID;
                objSQlComm.Parameters["@JOBID"].Value = intJobID;
                objSQlComm.Parameters["@WIPDRID"].Value = 0;
                objSQlComm.Parameters["@WIPCRID"].Value = 0;

                // NETAMOUNT and GROSSAMOUNT both carry gross times the bank factor, while VAT,
                // BALANCE and discount are 0.
                objSQlComm.Parameters["@NETAMOUNT"].Value = Round(dblGrossAmount * dblBCurrencyFactor, 2);
                // With auto-allocation the receipt starts fully allocated unless the reloaded grid
                // is empty. UpdateReceiptAllocAmount later overwrites the value, so receipt 500
                // against bills outstanding 300 ends with ALLOCAMOUNT 300.
                if (strAutoAllocate == "Yes")
                {
                    objSQlComm.Parameters["@ALLOCAMOUNT"].Value = Round(dblGrossAmount * dblBCurrencyFactor, 2);
                    if (dblAllocationDataTable == null) objSQlComm.Parameters["@ALLOCAMOUNT"].Value = 0;
                    if (dblAllocationDataTable.Rows.Count == 0) objSQlComm.Parameters["@ALLOCAMOUNT"].Value = 0;
                }
                else
                {
                    objSQlComm.Parameters["@ALLOCAMOUNT"].Value = 0.00;
                }
                objSQlComm.Parameters["@VATAMOUNT"].Value = 0.00;
                objSQlComm.Parameters["@BALANCE"].Value = 0.00;
                objSQlComm.Parameters["@GROSSAMOUNT"].Value = Round(dblGrossAmount * dblBCurrencyFactor, 2);

                objSQlComm.Parameters["@DISCPERCENT"].Value = 0.00;
                objSQlComm.Parameters["@DISCAMOUNT"].Value = 0.00;
                objSQlComm.Parameters["@CREATEDBY"].Value = intUserID;
                objSQlComm.Parameters["@CREATEDON"].Value = DateTime.Now;
                objSQlComm.Parameters["@LASTCHANGEDBY"].Value = UserID;
                objSQlComm.Parameters["@LASTCHANGEDON"].Value = DateTime.Now;
                objSQlComm.Parameters["@CONVNETAMOUNT"].Value = Round(dblGrossAmount, 2);
                objSQlComm.Parameters["@CONVVATAMOUNT"].Value = 0.00;
                objSQlComm.Parameters["@CONVGROSSAMOUNT"].Value = Round(dblGrossAmount, 2);
                objSQlComm.Parameters["@CONVGROSSAMOUNT1"].Value = Round(dblGrossAmount, 2);
                // Links the WIP row to the licence ID passed in by InsertIntoMainJournalTable.
                objSQlComm.Parameters["@RecID"].Value = intRecID;

                    objSQlComm.ExecuteNonQuery();
                return true;
			}
			catch (SqlException exp)
			{
				ErrorMsg = exp.ToString();
				if (SQLTran == null) throw;
				SQLTran.Rollback();		        
                objSQlComm.Dispose();
				return false;
			}
        }

        /// <summary>
        /// Rounds half upward at the given number of digits, after passing the scaled value through
        /// a string conversion. For example, 0.125 at 2 digits gives 0.13, and -0.125 gives -0.12,
        /// because Floor(-12.5 + 0.5) is -12.
        /// </summary>
        public static double Round(double dblVal, int intDigit)
        {
            var output = Convert.ToDouble(Convert.ToString(dblVal * Math.Pow(10.0D, intDigit)));
            output = Math.Sign(output) * Math.Abs(Math.Floor(output + (0.5)));
            return output / Math.Pow(10.0D, intDigit);
        }

        /// <summary>
        /// Groups the split rows by cost centre, summing gross and VAT, and inserts one
        /// RECURRINGJOURNAL Control row per group with NETAMOUNT equal to gross minus VAT. For
        /// example, splits (3, 60, 10), (0, 40, 0) and (3, 20, 5) give rows for the default cost
        /// centre (40, 0) and for cost centre 3 (80, 15, net 65).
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
                objSQlComm.Parameters["@BALANCE"].Value = dblBalanceAmount;
                objSQlComm.Parameters["@CREATEDBY"].Value = intUserID;
                objSQlComm.Parameters["@CREATEDON"].Value = DateTime.Now;
                objSQlComm.Parameters["@LASTCHANGEDBY"].Value = intUserID;
                objSQlComm.Parameters["@LASTCHANGEDON"].Value = DateTime.Now;
                //loop through grid
                DataTable dbTbl = new DataTable();
                dbTbl.Columns.Add("COSTID", System.Type.GetType("System.Int32"));
                dbTbl.Columns.Add("GROSS", System.Type.GetType("System.Double"));
                dbTbl.Columns.Add("VAT", System.Type.GetType("System.Double"));
                int ndx = 0;

                // Rows are taken in ascending cost centre order, so the grouped table is also
                // ascending and cost centre 0 comes first.
                foreach (DataRow dr in dblSplitDataTable.Select("", "COSTCENTREID ASC"))
                {
                    double dblGross = 0;
                    double dblVAT = 0;
                    int intCostID = 0;

                    if (dr["GROSS"].ToString() != "") dblGross = System.Convert.ToDouble(dr["GROSS"]);
                    if (dr["VATAmt"].ToString() != "") dblVAT = System.Convert.ToDouble(dr["VATAmt"]);
                    if (dr["COSTCENTREID"].ToString() != "") intCostID = System.Convert.ToInt32(dr["COSTCENTREID"]);
                    // Splits with zero or negative gross are skipped and create no row.
                    if (dblGross > 0)
                    {
                        // Returns the position of the cost centre already collected, or -1 when it
                        // is new.
                        ndx = GetDataIndex(dbTbl, intCostID);
                        if (ndx < 0)
                        {
                            dbTbl.Rows.Add(
                                new Object[]{
								intCostID, 
								dblGross, 
								dblVAT
                        });
						}
						else
						{
							dbTbl.Rows[ndx]["GROSS"] = System.Convert.ToDouble(dbTbl.Rows[ndx]["GROSS"].ToString()) + dblGross;
							dbTbl.Rows[ndx]["VAT"] = System.Convert.ToDouble(dbTbl.Rows[ndx]["VAT"].ToString()) + dblVAT;
						}
                    }
                }
                foreach (DataRow dr in dbTbl.Rows)
                {
                    //rows without a cost centre are saved to the default cost centre
                    if (System.Convert.ToInt32(dr["COSTID"].ToString()) == 0)
                    {
                        objSQlComm.Parameters["@COSTCENTREID"].Value = intDefaultCostID;
                    }
                    else
                    {
                        objSQlComm.Parameters["@COSTCENTREID"].Value = System.Convert.ToInt32(dr["COSTID"].ToString());
                    }
                    objSQlComm.Parameters["@DEBIT"].Value = System.Convert.ToDouble(dr["GROSS"].ToString());
                    objSQlComm.Parameters["@NETAMOUNT"].Value = System.Convert.ToDouble(dr["GROSS"].ToString()) - System.Convert.ToDouble(dr["VAT"].ToString());
                    objSQlComm.Parameters["@VATAMOUNT"].Value = System.Convert.ToDouble(dr["VAT"].ToString());
                    objSQlComm.Parameters["@GROSSAMOUNT"].Value = System.Convert.ToDouble(dr["GROSS"].ToString());

                    objSQlComm.ExecuteNonQuery();
                }
                dbTbl.Dispose();
                return true;
            }
            catch (SqlException exp)
            {
                ErrorMsg = exp.ToString();
                if (SQLTran == null) throw;
                SQLTran.Rollback();
                objSQlComm.Dispose();
                return false;
            }
        }
        /// <summary>
        /// Inserts a single RECURRINGJOURNAL Control row carrying the class's gross, net and VAT
        /// amounts unconverted, with the gross as DEBIT.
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

                // A zero cost centre becomes DefaultCostID, and the field itself keeps the
                // replacement after this call.
                if (intCostCentreID == 0) intCostCentreID = intDefaultCostID;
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
                objSQlComm.Parameters["@VATAMOUNT"].Value = dblVATAmount;
                objSQlComm.Parameters["@BALANCE"].Value = dblBalanceAmount;
                objSQlComm.Parameters["@CREATEDBY"].Value = intUserID;
                objSQlComm.Parameters["@CREATEDON"].Value = DateTime.Now;
                objSQlComm.Parameters["@LASTCHANGEDBY"].Value = intUserID;
                objSQlComm.Parameters["@LASTCHANGEDON"].Value = DateTime.Now;
                objSQlComm.ExecuteNonQuery();
                return true;
            }
            catch (SqlException exp)
            {
                ErrorMsg = exp.ToString();
                if (SQLTran == null) throw;
                SQLTran.Rollback();
                objSQlComm.Dispose();
                return false;
            }
        }
        /// <summary>
        /// Linear search for the first row whose COSTID equals the given ID, returning its
        /// position, or -1 for no match or a null table.
        /// </summary>
        private int GetDataIndex(DataTable dbtbl, int CostID)
        {
            int intRet = -1;
            int ndx = 0;
            if (dbtbl == null) return intRet;
            foreach (DataRow dr in dbtbl.Rows)
            {
                if (System.Convert.ToInt32(dr["COSTID"].ToString()) == CostID) return ndx;
                ndx += 1;
            }
            return intRet;
        }

        /// <summary>
        /// In Edit mode removes the receipt WIP rows whose JOURNALID equals ID; in any other mode
        /// it does nothing and returns true.
        /// </summary>
        public bool DeleteWIP(SqlCommand objSQlComm)
		{
			try
			{
				string strSQL = "";
				if (strMode == "Edit")
				{
					//delete from WIP
					strSQL = "DELETE FROM WIP WHERE TRANTYPE='Receipt' AND JOURNALID = @JOURNALID ";
					//ADD PARAMETERS
					objSQlComm.Parameters.Clear();
					objSQlComm.CommandText = strSQL;
					objSQlComm.Parameters.Add (new SqlParameter("@JOURNALID", SqlDbType.Int));
					objSQlComm.Parameters["@JOURNALID"].Value = intID;
					objSQlComm.ExecuteNonQuery();
				}
				return true;
			}
			catch (SqlException exp)
			{
				ErrorMsg = exp.ToString();
				if (SQLTran == null) throw;
				SQLTran.Rollback();				
                objSQlComm.Dispose();
				return false;
			}
		}
        /// <summary>
        /// Builds a UserLock from the connection, user, code "RE" and ID, and returns its insert
        /// result. On failure ErrorMsg gets the lock's message with text appended.
        /// </summary>
        public bool SetLock()
        {
            try
            {
                bool blnRet;

                UserLock objLock = new UserLock();
                objLock.Connection = this.Connection;
                objLock.UserID = intUserID;
                objLock.LockCode = "RE";
                objLock.LockUNO = intID;
                blnRet = objLock.Insertlock();
                if (blnRet == false)
                {
                    ErrorMsg = objLock.ErrorMsg + "this Recurring Receipt";
                }
                return blnRet;
            }
            catch (Exception exp)
            {
                ErrorMsg = exp.ToString();
                return false;
            }
        }

        /// <summary>
        /// Uses the same connection, user, code and ID as SetLock. TransferTojournal replaces ID
        /// with the Master Control ID, so a release after posting targets that value.
        /// </summary>
        public bool ReleaseLock()
        {
            try
            {
                UserLock objLock = new UserLock();
                objLock.Connection = this.Connection;
                objLock.UserID = intUserID;
                objLock.LockCode = "RE";
                objLock.LockUNO = intID;
                return objLock.Releaselock();
            }
            catch (Exception exp)
            {
                ErrorMsg = exp.ToString();
                return false;
            }
        }

        /// <summary>
        /// Returns the TRANID of the JOURNAL row with the given ID, or 0 when the row is missing,
        /// the value is NULL, or a SQL error occurs.
        /// </summary>
        public int GetMasterTranID(SqlCommand objSQlComm, int MasterControlID)
        {
            objSQlComm.Parameters.Clear();
            int intMasterTranID = 0;
            Cursor.Current = Cursors.WaitCursor;
            String strSQL = "SELECT  TRANID FROM JOURNAL WHERE ID=@ID ";
            objSQlComm.CommandText = strSQL;
            objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
            objSQlComm.Parameters["@ID"].Value = MasterControlID;
            try
            {
                SqlDataReader objRdr = null;
                objRdr = objSQlComm.ExecuteReader();
                while (objRdr.Read())
                {
                    if (objRdr["TRANID"].ToString() == "")
                    {
                        intMasterTranID = 0;
                    }
                    else
                    {
                        intMasterTranID = System.Convert.ToInt32(objRdr["TRANID"].ToString());
                    }
                }
                objRdr.Close();
                Cursor.Current = Cursors.Default;
                return intMasterTranID;
            }
            catch (SqlException exp)
            {
                Cursor.Current = Cursors.Default;
                strErrMsg = exp.Message;
                return intMasterTranID;
            }
        }

        /// <summary>
        /// Returns the cost centre of the WIP row for a journal ID, client, job and type; "Bill"
        /// and "Sales Credit Note" also require subtype Bills Raised. With several matches the last
        /// row read wins, and none gives 0.
        /// </summary>
        public int GetWIPCostCentre(SqlCommand objSQlComm, int JID, int Client, int Job, string AdjType)
        {
            objSQlComm.Parameters.Clear();
            int intCosten = 0;
            Cursor.Current = Cursors.WaitCursor;
            String strSQL = "SELECT  COSTCENTREID FROM WIP WHERE JOURNALID=@JOURNALID AND CLIENTID = @CLIENTID AND JOBID = @JOBID AND TRANTYPE = @TRANTYPE ";
            if (AdjType == "Sales Credit Note" || AdjType == "Bill") strSQL += " AND TRANSUBTYPE = @TRANSUBTYPE";
            objSQlComm.CommandText = strSQL;
            objSQlComm.Parameters.Add(new SqlParameter("@JOURNALID", SqlDbType.Int));
            objSQlComm.Parameters["@JOURNALID"].Value = JID;
            objSQlComm.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
            objSQlComm.Parameters["@CLIENTID"].Value = Client;
            objSQlComm.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
            objSQlComm.Parameters["@JOBID"].Value = Job;
            objSQlComm.Parameters.Add(new SqlParameter("@TRANTYPE", SqlDbType.VarChar));
            objSQlComm.Parameters["@TRANTYPE"].Value = AdjType;
            if (AdjType == "Sales Credit Note" || AdjType == "Bill")
            {
                objSQlComm.Parameters.Add(new SqlParameter("@TRANSUBTYPE", SqlDbType.VarChar));
                objSQlComm.Parameters["@TRANSUBTYPE"].Value = "Bills Raised";
            }

            try
            {
                SqlDataReader objRdr = null;
                objRdr = objSQlComm.ExecuteReader();
                while (objRdr.Read())
                {
                    if (objRdr["COSTCENTREID"].ToString() == "")
                    {
                        intCosten = 0;
                    }
                    else
                    {
                        intCosten = System.Convert.ToInt32(objRdr["COSTCENTREID"].ToString());
                    }
                }
                objRdr.Close();
                Cursor.Current = Cursors.Default;
                return intCosten;
            }
            catch (SqlException exp)
            {
                Cursor.Current = Cursors.Default;
                strErrMsg = exp.Message;
                return intCosten;
            }
        }

        /// <summary>
        /// Adds the allocation and discount changes to the JOURNAL Control lines matching TRANID,
        /// cost centre and type. Every matching line receives the full change. Errors are only
        /// recorded and return false, and the caller ignores that result.
        /// </summary>
        private bool UpdateInvoiceControl(SqlCommand objSQlComm, int TranID, int CostID, double dblAllocAmt, double dblPrevAllocAmt, double dbldisc, double dblPrevDisc, string AdjType)
        {
            objSQlComm.Parameters.Clear();
            try
            {
                string strSQL = "UPDATE JOURNAL SET  ALLOCAMOUNT = ALLOCAMOUNT + @ALLOCAMOUNT,  DISCAMOUNT = DISCAMOUNT + @DISCAMOUNT WHERE TRANID = @TRANID AND COSTCENTREID = @COSTCENTREID AND TRANTYPE = @TRANTYPE AND TRANSUBTYPE = 'Control'";
                objSQlComm.CommandText = strSQL;
                objSQlComm.Parameters.Add(new SqlParameter("@ALLOCAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@DISCAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@COSTCENTREID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@TRANTYPE", SqlDbType.VarChar));
                objSQlComm.Parameters["@ALLOCAMOUNT"].Value = dblAllocAmt - dblPrevAllocAmt;
                objSQlComm.Parameters["@DISCAMOUNT"].Value = dbldisc - dblPrevDisc;
                objSQlComm.Parameters["@TRANID"].Value = TranID;
                objSQlComm.Parameters["@COSTCENTREID"].Value = CostID;
                objSQlComm.Parameters["@TRANTYPE"].Value = AdjType;
				objSQlComm.ExecuteNonQuery();  
				return true;
			}
			catch (SqlException exp)
			{
                ErrorMsg = exp.ToString();
                objSQlComm.Dispose();
				return false;
			}
		}

        /// <summary>
        /// Reads LASTLODGEMENTNO from TOKEN, where the last row read wins; an empty value, no rows
        /// or a SQL error all give 0.
        /// </summary>
        private int GetLastLodgementToken(SqlCommand objSQlComm)
        {
            int intMaxID = 0;
            objSQlComm.Parameters.Clear();
            Cursor.Current = Cursors.WaitCursor;
            String strSQL = "SELECT LASTLODGEMENTNO FROM TOKEN";
            try
            {
                objSQlComm.CommandText = strSQL;
                SqlDataReader objRdr = null;
                objRdr = objSQlComm.ExecuteReader();
                while (objRdr.Read())
                {
                    if (objRdr["LASTLODGEMENTNO"].ToString() == "")
                    {
                        intMaxID = 0;
                    }
                    else
                    {
                        intMaxID = System.Convert.ToInt32(objRdr["LASTLODGEMENTNO"].ToString());
                    }
                }
                objRdr.Close();
                Cursor.Current = Cursors.Default;
                return intMaxID;
            }
            catch (SqlException exp)
            {
                Cursor.Current = Cursors.Default;
                strErrMsg = exp.Message;
                return 0;
            }
        }
        /// <summary>
        /// Sets LASTLODGEMENTNO on every TOKEN row, since there is no WHERE clause; errors are only
        /// recorded.
        /// </summary>
        private void UpdateToken(SqlCommand objSQlComm, int TokenValue)
        {
            objSQlComm.Parameters.Clear();
            try
            {
                string strSQL = "UPDATE TOKEN SET LASTLODGEMENTNO = @LASTLODGEMENTNO";
                objSQlComm.CommandText = strSQL;
                objSQlComm.Parameters.Add(new SqlParameter("@LASTLODGEMENTNO", SqlDbType.Int));
                objSQlComm.Parameters["@LASTLODGEMENTNO"].Value = TokenValue;
                objSQlComm.ExecuteNonQuery();
            }
            catch (SqlException exp)
            {
                ErrorMsg = exp.ToString();
            }
        }
        /// <summary>
        /// True when any current-year Receipt journal already uses the document number; a SQL error
        /// returns false.
        /// </summary>
        private bool LodgementExists(SqlCommand objSQlComm, string intLodgDoc)
        {
            bool blnExists = false;
            objSQlComm.Parameters.Clear();
            Cursor.Current = Cursors.WaitCursor;
            String strSQL = "SELECT ID FROM JOURNAL WHERE DOCNO = @DOCNO AND TRANTYPE = 'Receipt' AND YEARFLAG = 'C' ";
            try
            {
                objSQlComm.CommandText = strSQL;
                objSQlComm.Parameters.Add(new SqlParameter("@DOCNO", SqlDbType.VarChar));
                objSQlComm.Parameters["@DOCNO"].Value = intLodgDoc;
                SqlDataReader objRdr = null;
                objRdr = objSQlComm.ExecuteReader();
                while (objRdr.Read())
                {
                    blnExists = true;
                }
                objRdr.Close();
                Cursor.Current = Cursors.Default;
                return blnExists;
            }
            catch (SqlException exp)
            {
                Cursor.Current = Cursors.Default;
                strErrMsg = exp.Message;
                return false;
            }
        }

        /// <summary>
        /// Issues the next lodgement number under a named transaction on Connection. The stored
        /// token below the start value jumps to the start, otherwise it rises by 1; for example,
        /// prefix R, start 10 and token 57 give R58, and 58 is stored.
        /// </summary>
        public string GetNextLodgementNumber(string LodgPrefix, int intLodgStart)
        {

            SqlTransaction objSaveTran = null;
            SqlCommand objSQlComm = new SqlCommand();
            try
            {
                sqlConn.Close();
                sqlConn.ConnectionString = strConnString;
                sqlConn.Open();
                objSaveTran = sqlConn.BeginTransaction("SampleTransaction");
    
                objSQlComm.Connection = sqlConn;
	            objSQlComm.Transaction = objSaveTran;
                int intTokenNumber = 0;
                string strCaseNumber = "";
                intTokenNumber = GetLastLodgementToken(objSQlComm);
                if (intTokenNumber < intLodgStart)
                    intTokenNumber = intLodgStart;
                else
                {
                    intTokenNumber = intTokenNumber + 1;
                }
                strCaseNumber = LodgPrefix + intTokenNumber.ToString();
                // Do Check in Case table
                while (LodgementExists(objSQlComm, strCaseNumber))
                {
                    intTokenNumber = GetLastLodgementToken(objSQlComm);
                    strCaseNumber = LodgPrefix + intTokenNumber.ToString();
                    intTokenNumber = intTokenNumber + 1;
                    UpdateToken(objSQlComm, intTokenNumber);
                }
                UpdateToken(objSQlComm, intTokenNumber);
                objSaveTran.Commit();
                return strCaseNumber;
            }
            catch (SqlException exp)
            {
                strErrMsg = exp.Message;
                if (objSaveTran != null)
                {
                    // The rollback names the same transaction begun above; an empty string signals
                    // failure to the caller.
                    objSaveTran.Rollback("SampleTransaction");
                    objSaveTran.Dispose();
                }
                objSQlComm.Dispose();
                sqlConn.Close();
                return "";
            }
        }
        /// <summary>
        /// Looks for a processed receipt Master Control with the same client and transaction date.
        /// On a match it loads that row's ID, TranID and DocNo into the class and returns true;
        /// with several matches the last row read supplies them.
        /// </summary>
        private bool CheckUpdate(DateTime dtGenerationDate)
        {
            intMasterControlID = 0;
            bool blnUpdate = false;

            Cursor.Current = Cursors.WaitCursor;
            string strSQL = "";

            // TranDate is compared as a full DateTime, so a stored date with a time part does not
            // match a midnight generation date.
            strSQL = "SELECT ID,DocNo,TranID,AnalysisID from journal WHERE ClientID=@ClientID and TranDate=@TranDate" +
                " and TranType='Receipt' and TranSubType='Master Control' and ProcessFlag='Yes'";
            // A separate connection built from Connection's string, which FetchRecurringRecords
            // has just set to ConnString.
            SqlConnection sqlConn = new SqlConnection(this.Connection.ConnectionString);
            if (sqlConn.State == ConnectionState.Closed)
            {
                sqlConn.Open();
            }

            SqlCommand objSQlComm = new SqlCommand(strSQL,sqlConn);

            try
            {
                SqlDataReader objRdr = null;
                objSQlComm.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@TranDate", SqlDbType.DateTime));
                
                objSQlComm.Parameters["@ClientID"].Value = ClientID;
                objSQlComm.Parameters["@TranDate"].Value = dtGenerationDate;
                objRdr = objSQlComm.ExecuteReader();
                while (objRdr.Read())
                {
                    TranID = int.Parse(objRdr["TranID"].ToString());
                    intMasterControlID = int.Parse(objRdr["ID"].ToString());
                    DocNo = objRdr["DocNo"].ToString();
                    try
                    {
                        // A NULL or non-numeric AnalysisID is ignored and the previous value kept.
                        intAnalysisIDForControl = int.Parse(objRdr["AnalysisID"].ToString());
                    }
                    catch
                    { }
                    blnUpdate = true;
                }
                objRdr.Close();
                Cursor.Current = Cursors.Default;
                objSQlComm.Dispose();
                sqlConn.Close();
                return blnUpdate;
            }
            catch (SqlException exp)
            {
                ErrorMsg = exp.ToString();
                objSQlComm.Dispose();
                return blnUpdate;
            }
        }
    }
}
