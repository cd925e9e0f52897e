/*
 * Reads a supplier's purchase-ledger entries from the JOURNAL table and shapes them into a
 * DataTable of signed amounts for an allocation screen. It also wraps one SqlConnection in begin,
 * commit and rollback helpers. Every method shares the sqlConn connection and the sqlComm command
 * field. BeginTransaction binds sqlComm to a new transaction, while each fetch replaces sqlComm
 * with a plain command, opens the connection if it is closed and closes it when done. Commit and
 * rollback depend on the sqlTran and sqlComm that a successful BeginTransaction set. Handled
 * failures are not rethrown: their text goes to ErrorMsg and the caller gets false or null.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace VelroZo
{
    /// <summary>
    /// Purchase Allocation Class
    /// </summary>
    public partial class PurchaseAllocation
    {
        /// <summary>
        /// Supplier identity fields; Initialize sets the ID to 0 and the code and name to empty
        /// strings.
        /// </summary>
        private int intSupplierID;
        private string strSupplierCode;
        private string strSupplierName;

        /// <summary>
        /// Single connection shared by the transaction helpers and both fetch methods. Initialize
        /// leaves it null, so it must be set before any of them runs; otherwise BeginTransaction
        /// returns false and the fetches fail on sqlConn.State.
        /// </summary>
        private SqlConnection sqlConn;

        /// <summary>
        /// Command reused across calls. BeginTransaction replaces it with one enlisted in sqlTran,
        /// and each fetch replaces it with a new command that has no transaction and disposes it
        /// afterwards.
        /// </summary>
        private SqlCommand sqlComm;
        /// <summary>
        /// Assigned only by BeginTransaction. CommitTransaction and RollbackTransaction call into
        /// it, so calling either one first ends in their catch block with ErrorMsg set.
        /// </summary>
        private SqlTransaction sqlTran;

        /// <summary>
        /// True from a successful BeginTransaction until a commit or rollback completes; if Commit
        /// or Rollback throws, it stays true.
        /// </summary>
        private bool boolInTran;
        private int intUserID;

        private string strErrMsg;

        private ArrayList arrTranID = new ArrayList();
        private bool boolRelateUser;


        #region Constructor & Load Methods
        /// <summary>
        /// Purchase Allocation Default Constructor
        /// </summary>
        public PurchaseAllocation()
        {
            // All construction goes through Initialize, so a new instance starts with no
            // connection and no transaction.
            Initialize();
        }

        /// <summary>
        /// Resets the scalar fields and the connection and command references to their defaults;
        /// sqlTran, arrTranID and the DataTable fields are not touched here.
        /// </summary>
        private void Initialize()
        {
            intSupplierID = 0;
            strSupplierCode = "";
            strSupplierName = "";
            sqlConn = null;
            sqlComm = null;
            boolInTran = false;
            intUserID = 0;
            strErrMsg = "";
            boolRelateUser = false;
        }
        #endregion

        #region Transaction Routines
        /// <summary>
        /// To Begin the Transaction
        /// </summary>
        public bool BeginTransaction()
        {

            // Closing an already open connection before reopening it rolls back any transaction
            // still pending on it, so each call starts a fresh transaction on a freshly opened
            // connection.
            try
            {
                if (sqlConn.State == ConnectionState.Open)
                {
                    sqlConn.Close();
                }
                sqlConn.Open();
                sqlTran = sqlConn.BeginTransaction();
                sqlComm = new SqlCommand();
                // The command takes its connection from the Connection property rather than from
                // sqlConn directly. Its Transaction must be sqlTran, because SqlClient rejects
                // commands on a connection with a pending local transaction unless they carry that
                // transaction.
                sqlComm.Connection = this.Connection;
                sqlComm.Transaction = sqlTran;
                boolInTran = true;

                return true;
            }

            catch (Exception ex)
            {
                // Any failure ends here, including a null sqlConn; the flag stays false and the
                // exception text is kept in ErrorMsg for the caller.
                ErrorMsg = ex.ToString();
                return false;
            }

        }

        /// <summary>
        /// To Commit the Transaction
        /// </summary>
        public void CommitTransaction()
        {
            try
            {
                // The commit runs before the command is disposed and the connection closed. If
                // Commit throws, the later steps are skipped, so the connection stays open and
                // boolInTran stays true.
                sqlTran.Commit();
                sqlComm.Dispose();
                this.Connection.Close();
                boolInTran = false;
            }

            catch (Exception ex)
            {
                ErrorMsg = ex.ToString();
            }

        }

        /// <summary>
        /// To Rollback the Transaction if Some error Occurs
        /// </summary>
        public void RollbackTransaction()
        {
            try
            {
                // Same sequence as the commit. A rollback failure, for example when no transaction
                // was begun and sqlTran is null, skips the later steps, leaves boolInTran and the
                // connection unchanged, and only sets ErrorMsg.
                sqlTran.Rollback();
                sqlComm.Dispose();
                this.Connection.Close();
                boolInTran = false;
            }

            catch (Exception ex)
            {
                ErrorMsg = ex.ToString();
            }
        }
        #endregion
        public DataTable dtblAlloc = null;
        private DataSet dsConversionRate = null;
        /// <summary>
        /// Fetch SupplierAllocableData
        /// </summary>
        public DataTable FetchSupplierAllocableData(int SupplierID, bool AllData, bool OnlyCurrentYearData, bool OnlyLastYearData)
        {
            // Returns one row per not-fully-allocated purchase entry of the supplier, ordered by
            // date and then ID. Amounts are signed so that invoices and debit journals are
            // positive and credit notes, credit journals and payments are negative. Returns null
            // after a SqlException.
            string strSQL;
            string strTranType;
            string strTranTypeDisp;
            string strNTranType;
            double dblGAmt = 0;
            double dblAllocAmt = 0;
            double dblAmt = 0;
            double dblDiscAmt = 0;
            #region Local Variables
            SqlDataReader objSQLReader = null;
            DataTable dtblSuppAlloc = null;
            #endregion Local Variables

            #region Main Code
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // A new command replaces the shared field, so after this call sqlComm no longer
                // refers to a command created by BeginTransaction.
                sqlComm = new SqlCommand();
                dtblSuppAlloc = new DataTable();

                sqlComm.Connection = sqlConn;

                // The connection is opened only when it is Closed, and it is closed again at the
                // end, so a caller that had it open finds it closed afterwards.
                if (sqlConn.State == ConnectionState.Closed)
                {
                    sqlConn.Open();
                }
                #region SQL Pass
                strSQL = "SELECT J.ID, J.TranId, J.TranDate, J.PeriodNo, PD.PeriodDesc, ";
                strSQL += "J.DocNo, J.RefNo, J.TranType, J.SupplierID, ";
                strSQL += "J.AnalysisID, N.Description AnalysisDesc, J.NetAmount,  ";
                strSQL += "J.VATAmount, J.GrossAmount, J.ConvGrossAmount1, J.AllocAmount,J.DiscAmount, J.Purpose ";
                strSQL += "FROM JOURNAL J ";

                strSQL += "LEFT OUTER JOIN Nominalanalysis N ON J.AnalysisID = N.ID ";
                strSQL += "LEFT OUTER JOIN PeriodsDate PD ON J.PeriodNo = PD.PeriodNo ";


                // Only 'Master Control' entries of these four transaction types are read. An entry
                // counts as allocable while its allocated amount differs from its full amount:
                // payments compare against ConvGrossAmount1, and the other three types compare
                // against GrossAmount.
                strSQL += "WHERE (J.TranType IN ('Purchase Invoice', 'Payment', 'Purchase Credit Note', 'Purchase Journal')) ";
                strSQL += "AND J.TranSubType = 'Master Control'  AND J.SupplierID = @SupplierID AND ";
                strSQL += "(((J.ConvGrossAmount1 <> AllocAmount) and (J.TranType IN ('Payment'))) OR ";
                strSQL += "((J.GrossAmount <> AllocAmount) and (J.TranType IN ('Purchase Invoice', 'Purchase Credit Note', 'Purchase Journal'))))";

                // Each year flag appends its own filter. With both flags true the query needs
                // YearFlag to be both 'C' and 'L', so no row comes back; with both false, all
                // years are included.
                if (OnlyCurrentYearData == true)
                {
                    strSQL += "AND J.YearFlag = 'C' ";
                }
                if (OnlyLastYearData == true)
                {
                    strSQL += "AND J.YearFlag = 'L' ";
                }

                // Oldest entries come first, and ID breaks ties between entries on the same date.
                strSQL += "Order By J.TranDate, J.ID ";

                // The schema is fixed here, and the positional object array in the Rows.Add call
                // below must keep the same 15-column order.
                dtblSuppAlloc.Columns.Add("ID", System.Type.GetType("System.Int32"));
                dtblSuppAlloc.Columns.Add("TranID", System.Type.GetType("System.Int32"));
                dtblSuppAlloc.Columns.Add("TranDate", System.Type.GetType("System.DateTime"));
                dtblSuppAlloc.Columns.Add("DocNo", System.Type.GetType("System.String"));
                dtblSuppAlloc.Columns.Add("RefNo", System.Type.GetType("System.String"));
                dtblSuppAlloc.Columns.Add("TranType", System.Type.GetType("System.String"));
                dtblSuppAlloc.Columns.Add("TranTypeDisp", System.Type.GetType("System.String"));
                dtblSuppAlloc.Columns.Add("GrossAmount", System.Type.GetType("System.Double"));
                dtblSuppAlloc.Columns.Add("UnAllocAmount", System.Type.GetType("System.Double"));
                dtblSuppAlloc.Columns.Add("Allocation", System.Type.GetType("System.Double"));
                dtblSuppAlloc.Columns.Add("Discount", System.Type.GetType("System.Double"));
                dtblSuppAlloc.Columns.Add("OldAllocation", System.Type.GetType("System.Double"));
                dtblSuppAlloc.Columns.Add("PrevAlloc", System.Type.GetType("System.Double"));
                dtblSuppAlloc.Columns.Add("PeriodNo", System.Type.GetType("System.Int32"));
                dtblSuppAlloc.Columns.Add("PeriodDesc", System.Type.GetType("System.String"));

                sqlComm.CommandText = strSQL;

                sqlComm.Parameters.Clear();

                // SupplierID is sent as a typed Int parameter instead of being concatenated into
                // the SQL text.
                sqlComm.Parameters.Add(new SqlParameter("@SupplierID", System.Data.SqlDbType.Int));
                sqlComm.Parameters["@SupplierID"].Value = SupplierID;

                // This command carries no transaction. If sqlConn still holds a pending
                // transaction from BeginTransaction, SqlClient raises an InvalidOperationException
                // here, which the SqlException handler does not catch, so fetch outside a
                // transaction.
                objSQLReader = sqlComm.ExecuteReader();
                #endregion
                while (objSQLReader.Read())
                {

                    // Per-row values are reset each time, so a row that matches no branch below
                    // gets an empty display type and zero amounts rather than the previous row's
                    // values.
                    strNTranType = "";
                    strTranTypeDisp = "";
                    dblGAmt = 0;
                    dblAllocAmt = 0;
                    strTranType = Convert.ToString(objSQLReader["TranType"]);
                    // Purpose is read only for journals and currency adjustments, where it picks
                    // both the display label and the sign.
                    if (strTranType == "Purchase Journal")
                    {
                        strNTranType = Convert.ToString(objSQLReader["Purpose"]);
                    }
                    if (strTranType == "Supp Currency Adj")
                    {
                        strNTranType = Convert.ToString(objSQLReader["Purpose"]);
                    }
                    if (strTranType == "Purchase Invoice")
                    {
                        strTranTypeDisp = "Invoice";
                    }
                    if (strTranType == "Purchase Credit Note")
                    {
                        strTranTypeDisp = "Credit Note";
                    }
                    if (strTranType == "Payment")
                    {
                        strTranTypeDisp = "Payment";
                    }
                    // A journal whose Purpose is none of the six known values keeps an empty label
                    // and, further down, zero gross and allocation.
                    if (strTranType == "Purchase Journal")
                    {
                        if (strNTranType == "Debit")
                        {
                            strTranTypeDisp = "Journal-Debit";
                        }
                        else if (strNTranType == "Credit")
                        {
                            strTranTypeDisp = "Journal-Credit";
                        }
                        else if (strNTranType == "Op. Bal (Dr.)")
                        {
                            strTranTypeDisp = "Journal-Op. Bal (Dr.)";
                        }
                        else if (strNTranType == "Op. Bal (Cr.)")
                        {
                            strTranTypeDisp = "Journal-Op. Bal (Cr.)";
                        }
                        else if (strNTranType == "OpBal(Dr)NoVAT")
                        {
                            strTranTypeDisp = "Journal-Op. Bal (Dr.) Without VAT";
                        }
                        else if (strNTranType == "OpBal(Cr)NoVAT")
                        {
                            strTranTypeDisp = "Journal-Op. Bal (Cr.) Without VAT";
                        }
                    }
                    if (strTranType == "Supp Currency Adj")
                    {
                        if (strNTranType == "Gain")
                        {
                            strTranTypeDisp = "Currency-Gain";
                        }
                        else if (strNTranType == "Loss")
                        {
                            strTranTypeDisp = "Currency-Loss";
                        }
                    }
                    // Debit-side entries keep their stored sign. For example, an invoice with
                    // GrossAmount 120 and AllocAmount 20 gives GrossAmount 120 and UnAllocAmount
                    // 100.
                    if ((strTranType == "Purchase Invoice") || (strTranType == "Purchase Journal" && strNTranType == "Debit") ||
                    (strTranType == "Purchase Journal" && strNTranType == "Op. Bal (Dr.)") || (strTranType == "Purchase Journal" && strNTranType == "OpBal(Dr)NoVAT"))
                    {
                        dblGAmt = Convert.ToDouble(objSQLReader["GrossAmount"]);
                        dblAllocAmt = Convert.ToDouble(objSQLReader["AllocAmount"]);
                    }
                    else if (strTranType == "Supp Currency Adj" && strNTranType == "Loss")
                    {
                        dblGAmt = Convert.ToDouble(objSQLReader["GrossAmount"]);
                        dblAllocAmt = Convert.ToDouble(objSQLReader["AllocAmount"]);

                    }
                    else if ((strTranType == "Purchase Credit Note") || (strTranType == "Supp Currency Adj" && strNTranType == "Gain") ||
                    (strTranType == "Purchase Journal" && strNTranType == "Credit") || (strTranType == "Purchase Journal" && strNTranType == "Op. Bal (Cr.)") || (strTranType == "Purchase Journal" && strNTranType == "OpBal(Cr)NoVAT"))
                    {
                        // Credit-side entries are negated. For example, a credit note with
                        // GrossAmount 50 and AllocAmount 10 becomes -50 gross and -40 unallocated.
                        dblGAmt = -1 * Convert.ToDouble(objSQLReader["GrossAmount"]);
                        dblAllocAmt = -1 * Convert.ToDouble(objSQLReader["AllocAmount"]);
                    }

                    else if (strTranType == "Payment")
                    {
                        //EXCHANGE RATE
                        dblGAmt = -1 * Convert.ToDouble(objSQLReader["ConvGrossAmount1"]);
                        // Payments use the converted gross, matching the query's filter. For
                        // example, ConvGrossAmount1 200 with AllocAmount 50 gives -200 gross and
                        // -150 unallocated.
                        dblAllocAmt = -1 * Convert.ToDouble(objSQLReader["AllocAmount"]);
                    }

                    if (strTranType == "Purchase Invoice" || (strTranType == "Purchase Journal" && dblGAmt > 0) || (strTranType == "Supp Currency Adj" && dblGAmt > 0))
                        dblDiscAmt = Convert.ToDouble(objSQLReader["DiscAmount"]);
                    else
                        dblDiscAmt = 0;


                    // UnAllocAmount is the signed gross minus the signed allocation. In this
                    // overload the discount is placed in the Allocation column, and Discount,
                    // OldAllocation and PrevAlloc are set to 0.
                    dtblSuppAlloc.Rows.Add(new object[] {
												   Convert.ToInt32(objSQLReader["ID"]),
												   Convert.ToInt32(objSQLReader["TranID"]),
												   Convert.ToDateTime(objSQLReader["TranDate"]),
												   Convert.ToString(objSQLReader["DocNo"]),
												   Convert.ToString(objSQLReader["RefNo"]),
												   (strTranType),
												   (strTranTypeDisp),
                                                   dblGAmt,
                                                   (dblGAmt - dblAllocAmt),
                                                   Round(dblDiscAmt,2),												   
												   0,
                                                   0,
                                                   0,
                                                   Convert.ToInt32(objSQLReader["PeriodNo"]),
                                                   Convert.ToString(objSQLReader["PeriodDesc"])
											   });

                }
                // On the normal path the reader is closed first, then the command is disposed and
                // the connection closed. A supplier with no matching entries yields an empty
                // table, not null.
                objSQLReader.Close();
                sqlComm.Dispose();
                sqlConn.Close();

                Cursor.Current = Cursors.Default;

                return dtblSuppAlloc;
            }
            catch (System.Data.SqlClient.SqlException SQLex)
            {
                // The reader is closed only if ExecuteReader had returned one; callers must treat
                // null as failure and read ErrorMsg.
                ErrorMsg = SQLex.ToString();

                if (objSQLReader != null) objSQLReader.Close();
                sqlComm.Dispose();
                sqlConn.Close();

                Cursor.Current = Cursors.Default;
                return null;
            }
            finally
            {

            }
            #endregion Main Code
        }
        // This Function is Create for Alloction Program Because In  Open And Outsatnding Data For All With Respect Of TranType To Be Create
        public DataTable FetchSupplierAllocableData(int SupplierID, bool AllData, bool OnlyCurrentYearData, bool OnlyLastYearData, string mFetchType)
        {
            // mFetchType picks the row set: 'Outstanding' keeps only entries that are not fully
            // allocated, and any other value returns every entry. It also decides which columns
            // receive the existing allocation and the stored discount, and the table gains a 16th
            // column, OldDiscAllocation.
            string strSQL;
            string strTranType;
            string strTranTypeDisp;
            string strNTranType;
            double dblGAmt = 0;
            double dblAllocAmt = 0;
            // Carries the existing signed allocation into PrevAlloc whenever mFetchType is not
            // 'All'.
            double dblAllocvalue_2 = 0;
            double dblAmt = 0;
            double dblDiscAmt = 0;
            // Declared outside the loop but assigned only in 'Outstanding' mode, where it is set
            // for every row; in other modes it stays 0 for all rows.
            double dblOldDiscAmt = 0;
            #region Local Variables
            SqlDataReader objSQLReader = null;
            DataTable dtblSuppAlloc = null;
            #endregion Local Variables

            #region Main Code
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                sqlComm = new SqlCommand();
                dtblSuppAlloc = new DataTable();

                sqlComm.Connection = sqlConn;

                if (sqlConn.State == ConnectionState.Closed)
                {
                    sqlConn.Open();
                }
                #region SQL Pass
                strSQL = "SELECT J.ID, J.TranId, J.TranDate, J.PeriodNo, PD.PeriodDesc, ";
                strSQL += "J.DocNo, J.RefNo, J.TranType, J.SupplierID, ";
                strSQL += "J.AnalysisID, N.Description AnalysisDesc, J.NetAmount,  ";
                strSQL += "J.VATAmount, J.GrossAmount, J.ConvGrossAmount1, J.AllocAmount,J.DiscAmount, J.Purpose ";
                strSQL += "FROM JOURNAL J ";

                strSQL += "LEFT OUTER JOIN Nominalanalysis N ON J.AnalysisID = N.ID ";
                strSQL += "LEFT OUTER JOIN PeriodsDate PD ON J.PeriodNo = PD.PeriodNo ";


                strSQL += "WHERE (J.TranType IN ('Purchase Invoice', 'Payment', 'Purchase Credit Note', 'Purchase Journal')) ";
                strSQL += "AND J.TranSubType = 'Master Control'  AND J.SupplierID = @SupplierID ";

                // The comparison is exact and case-sensitive, so 'outstanding' or any other string
                // falls through to the unfiltered query.
                if (mFetchType == "Outstanding")
                {
                    // Same allocable test as the other overload: payments against
                    // ConvGrossAmount1, the other types against GrossAmount.
                    strSQL += "AND (((J.GrossAmount <> J.AllocAmount) and (J.TranType IN ('Purchase Invoice', 'Purchase Credit Note', 'Purchase Journal')))";
                    strSQL += "or ((J.ConvGrossAmount1 <> J.AllocAmount) and (J.TranType IN ('Payment'))))";
                }

                if (OnlyCurrentYearData == true)
                {
                    strSQL += "AND J.YearFlag = 'C' ";
                }
                if (OnlyLastYearData == true)
                {
                    strSQL += "AND J.YearFlag = 'L' ";
                }

                strSQL += "Order By J.TranDate, J.ID ";

                dtblSuppAlloc.Columns.Add("ID", System.Type.GetType("System.Int32"));
                dtblSuppAlloc.Columns.Add("TranID", System.Type.GetType("System.Int32"));
                dtblSuppAlloc.Columns.Add("TranDate", System.Type.GetType("System.DateTime"));
                dtblSuppAlloc.Columns.Add("DocNo", System.Type.GetType("System.String"));
                dtblSuppAlloc.Columns.Add("RefNo", System.Type.GetType("System.String"));
                dtblSuppAlloc.Columns.Add("TranType", System.Type.GetType("System.String"));
                dtblSuppAlloc.Columns.Add("TranTypeDisp", System.Type.GetType("System.String"));
                dtblSuppAlloc.Columns.Add("GrossAmount", System.Type.GetType("System.Double"));
                dtblSuppAlloc.Columns.Add("UnAllocAmount", System.Type.GetType("System.Double"));
                dtblSuppAlloc.Columns.Add("Allocation", System.Type.GetType("System.Double"));
                dtblSuppAlloc.Columns.Add("Discount", System.Type.GetType("System.Double"));
                dtblSuppAlloc.Columns.Add("OldAllocation", System.Type.GetType("System.Double"));
                dtblSuppAlloc.Columns.Add("PrevAlloc", System.Type.GetType("System.Double"));
                dtblSuppAlloc.Columns.Add("PeriodNo", System.Type.GetType("System.Int32"));
                dtblSuppAlloc.Columns.Add("PeriodDesc", System.Type.GetType("System.String"));
                // This 16th column is the only schema difference from the other overload; the
                // Rows.Add array below must follow this order.
                dtblSuppAlloc.Columns.Add("OldDiscAllocation", System.Type.GetType("System.Double"));

                sqlComm.CommandText = strSQL;

                sqlComm.Parameters.Clear();

                sqlComm.Parameters.Add(new SqlParameter("@SupplierID", System.Data.SqlDbType.Int));
                sqlComm.Parameters["@SupplierID"].Value = SupplierID;

                objSQLReader = sqlComm.ExecuteReader();
                #endregion
                while (objSQLReader.Read())
                {

                    strNTranType = "";
                    strTranTypeDisp = "";
                    dblGAmt = 0;
                    dblAllocAmt = 0;
                    strTranType = Convert.ToString(objSQLReader["TranType"]);
                    if (strTranType == "Purchase Journal")
                    {
                        strNTranType = Convert.ToString(objSQLReader["Purpose"]);
                    }
                    if (strTranType == "Supp Currency Adj")
                    {
                        strNTranType = Convert.ToString(objSQLReader["Purpose"]);
                    }
                    if (strTranType == "Purchase Invoice")
                    {
                        strTranTypeDisp = "Invoice";
                    }
                    if (strTranType == "Purchase Credit Note")
                    {
                        strTranTypeDisp = "Credit Note";
                    }
                    if (strTranType == "Payment")
                    {
                        strTranTypeDisp = "Payment";
                    }
                    if (strTranType == "Purchase Journal")
                    {
                        if (strNTranType == "Debit")
                        {
                            strTranTypeDisp = "Journal-Debit";
                        }
                        else if (strNTranType == "Credit")
                        {
                            strTranTypeDisp = "Journal-Credit";
                        }
                        else if (strNTranType == "Op. Bal (Dr.)")
                        {
                            strTranTypeDisp = "Journal-Op. Bal (Dr.)";
                        }
                        else if (strNTranType == "Op. Bal (Cr.)")
                        {
                            strTranTypeDisp = "Journal-Op. Bal (Cr.)";
                        }
                        else if (strNTranType == "OpBal(Dr)NoVAT")
                        {
                            strTranTypeDisp = "Journal-Op. Bal (Dr.) Without VAT";
                        }
                        else if (strNTranType == "OpBal(Cr)NoVAT")
                        {
                            strTranTypeDisp = "Journal-Op. Bal (Cr.) Without VAT";
                        }
                    }
                    if (strTranType == "Supp Currency Adj")
                    {
                        if (strNTranType == "Gain")
                        {
                            strTranTypeDisp = "Currency-Gain";
                        }
                        else if (strNTranType == "Loss")
                        {
                            strTranTypeDisp = "Currency-Loss";
                        }
                    }
                    // Signing rules are the same as in the other overload, with currency losses
                    // listed on the debit side and so keeping their sign.
                    if ((strTranType == "Purchase Invoice") || (strTranType == "Supp Currency Adj" && strNTranType == "Loss")
                    || (strTranType == "Purchase Journal" && strNTranType == "Debit") || (strTranType == "Purchase Journal" && strNTranType == "Op. Bal (Dr.)") || (strTranType == "Purchase Journal" && strNTranType == "OpBal(Dr)NoVAT"))
                    {
                        dblGAmt = Convert.ToDouble(objSQLReader["GrossAmount"]);
                        dblAllocAmt = Convert.ToDouble(objSQLReader["AllocAmount"]);
                    }
                    else
                        if ((strTranType == "Purchase Credit Note") || (strTranType == "Supp Currency Adj" && strNTranType == "Gain") ||
                    (strTranType == "Purchase Journal" && strNTranType == "Credit") || (strTranType == "Purchase Journal" && strNTranType == "Op. Bal (Cr.)") || (strTranType == "Purchase Journal" && strNTranType == "OpBal(Cr)NoVAT"))
                    {
                        dblGAmt = -1 * Convert.ToDouble(objSQLReader["GrossAmount"]);
                        dblAllocAmt = -1 * Convert.ToDouble(objSQLReader["AllocAmount"]);
                    }

                    else if (strTranType == "Payment")
                    {
                        //EXCHANGE RATE
                        dblGAmt = -1 * Convert.ToDouble(objSQLReader["ConvGrossAmount1"]);
                        dblAllocAmt = -1 * Convert.ToDouble(objSQLReader["AllocAmount"]);
                    }

                    // Example with mFetchType 'All' for an invoice of 120 with AllocAmount 30 and
                    // DiscAmount 5: OldAllocation 30, PrevAlloc 0, Discount 5, Allocation 30 - 5 =
                    // 25, UnAllocAmount 90.
                    dblAllocvalue_2 = 0;
                    if (mFetchType == "All")
                    {
                        dblAmt = dblAllocAmt;
                        dblAllocvalue_2 = 0;
                    }
                    else
                    {
                        // For any mode other than 'All', the existing allocation moves to
                        // PrevAlloc and Allocation starts from zero. The same invoice gives
                        // PrevAlloc 30 and OldAllocation 0, and UnAllocAmount stays 90.
                        dblAmt = 0;
                        dblAllocvalue_2 = dblAllocAmt;
                    }

                    // 'Outstanding' zeroes the editable discount and keeps the stored DiscAmount,
                    // unsigned and for every row type, as OldDiscAllocation, so the invoice above
                    // gets Discount 0, Allocation 0 and OldDiscAllocation 5. Other modes use the
                    // invoice or positive-gross rule, so a mode other than 'All' or 'Outstanding'
                    // yields Allocation equal to minus that discount.
                    if (mFetchType == "Outstanding")
                    {
                        dblDiscAmt = 0;
                        dblOldDiscAmt = Convert.ToDouble(objSQLReader["DiscAmount"]);
                    }
                    else if (strTranType == "Purchase Invoice" || (strTranType == "Purchase Journal" && dblGAmt > 0) || (strTranType == "Supp Currency Adj" && dblGAmt > 0))
                        dblDiscAmt = Convert.ToDouble(objSQLReader["DiscAmount"]);
                    else
                        dblDiscAmt = 0;


                    // Allocation is dblAmt minus the discount, and each of the last six amounts
                    // goes through Round with 2. UnAllocAmount always uses the full signed
                    // allocation, whatever the mode.
                    dtblSuppAlloc.Rows.Add(new object[] {
												   Convert.ToInt32(objSQLReader["ID"]),
												   Convert.ToInt32(objSQLReader["TranID"]),
												   Convert.ToDateTime(objSQLReader["TranDate"]),
												   Convert.ToString(objSQLReader["DocNo"]),
												   Convert.ToString(objSQLReader["RefNo"]),
												   (strTranType),
												   (strTranTypeDisp),
                                                   dblGAmt,
                                                   (dblGAmt - dblAllocAmt),
                                                   Round((dblAmt - dblDiscAmt),2) ,
                                                   
                                                   Round(dblDiscAmt,2),
                                                   Round(dblAmt,2) ,
                                                   Round(dblAllocvalue_2,2) ,
                                                   Convert.ToInt32(objSQLReader["PeriodNo"]),
                                                   Convert.ToString(objSQLReader["PeriodDesc"]),
                                                   Round(dblOldDiscAmt,2)
											   });

                }
                // Cleanup and return behave as in the other overload: an empty table comes back
                // when nothing matches.
                objSQLReader.Close();
                sqlComm.Dispose();
                sqlConn.Close();

                Cursor.Current = Cursors.Default;

                return dtblSuppAlloc;
            }
            catch (System.Data.SqlClient.SqlException SQLex)
            {
                // As in the other overload, only SqlException is handled: it yields null with
                // ErrorMsg set, and other exceptions propagate to the caller.
                ErrorMsg = SQLex.ToString();

                if (objSQLReader != null) objSQLReader.Close();
                sqlComm.Dispose();
                sqlConn.Close();

                Cursor.Current = Cursors.Default;
                return null;
            }
            finally
            {

            }
            #endregion Main Code
        }
    }
}
