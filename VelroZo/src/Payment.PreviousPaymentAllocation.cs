/*
 * Allocates an existing payment to an invoice and reposts the payment's journal lines by cost
 * centre, using the class's shared connection, transaction and command fields. The method reads
 * the invoice and payment journal rows and buffers the invoice's Control lines. For each buffered
 * line it writes an Analysis line, adds to or creates a Payment Control line for that cost centre,
 * and takes the same amount off the payment's lines held on SuspenseCostCentreID. It then inserts
 * or tops up the Allocation row, recomputes converted allocation amounts, and raises AllocAmount
 * on the invoice, on its Control lines and on the payment. When boolInTran is false the method
 * opens, commits or rolls back its own transaction; otherwise it runs inside the caller's
 * transaction and leaves commit and rollback to the caller.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace VelroZo
{
    public partial class Payment
    {
        /// <summary>
        /// InvoiceID and PaymentID are Journal row IDs, not TranIDs. AllocAmount is spread over the
        /// invoice's cost centres in proportion to each Control line's share of the invoice gross.
        /// DiscountAmount counts towards the invoice-side AllocAmount figures and the Allocation
        /// row, but not towards the payment's AllocAmount. Returns true on success; on failure it
        /// returns false with the exception text in strErrMsg instead of throwing.
        /// </summary>
        public bool InsertAllocationForPrevPayment(int InvoiceID,
            int PaymentID, int PurchLedgContID,
            int SuspenseCostCentreID, double DiscountAmount, double AllocAmount)
        {
            //Function to write a new allocation to the allocation table for a
            //prev Payment
            string strSQLComm;
            // Set when an Allocation row for this invoice/payment pair already exists, so the
            // amounts are added to that row rather than written as a second row.
            bool boolRecExists = false;
            double dblCostAmt = 0;
            int intCostCentreID = 0, intTotRec = 0,
                intTranID = 0, intInvoiceTranID = 0;
            // The invoice's TranType. It selects the invoice's Control lines and is stored as
            // DocTranType on the Allocation row.
            string strTranType = "";
            int intSuppID = 0;
            double dblInvGrossAmount = 0;
            // Convert.ToDateTime(null) yields DateTime.MinValue, which stays in place if the
            // invoice lookup returns no row.
            DateTime datInvTranDate = Convert.ToDateTime(null);
            string strDocNo = "", strRef = "", strPayType = "";
            DateTime datPaymentDate = Convert.ToDateTime(null);
            // intTranNominalID is the payment's NominalID. It becomes the AnalysisID of each new
            // Analysis line and the NominalID of a newly inserted Control line.
            int intPeriodNo = 0, intTranNominalID = 0, intAnalysisID = 0;

            // Holds the invoice's Control lines so they can be walked twice: once to post
            // cost-centre lines and once to raise their AllocAmount.
            DataTable datTableNoAlloc = null;
            SqlDataReader sqlDataReader = null;

            // The wait cursor is reset to Default on both the success path and the catch path.
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                // With no outer transaction, any open connection is closed and reopened so that
                // BeginTransaction starts on a freshly opened connection. The shared sqlComm is
                // then rebuilt and bound to that transaction, and every later command in this
                // method runs through it.
                if (!boolInTran)
                {
                    //Set up SQL Server Transaction
                    if (sqlConn.State == ConnectionState.Open)
                        sqlConn.Close();

                    sqlConn.Open();
                    sqlTran = sqlConn.BeginTransaction();
                    sqlComm = new SqlCommand();
                    sqlComm.Connection = sqlConn;
                    sqlComm.Transaction = sqlTran;
                }

                //Get the Invoice TranID, TranType, TranDate and Amount
                strSQLComm = "SELECT TranID, TranType, TranDate, GrossAmount FROM Journal ";
                strSQLComm += "WHERE ID = @ID ";
                sqlComm.CommandText = strSQLComm;
                // Parameters are cleared before each command because sqlComm is reused throughout
                // the method. A leftover parameter with the same name would make Add fail or bind
                // the wrong value.
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                sqlComm.Parameters["@ID"].Value = InvoiceID;

                sqlDataReader = sqlComm.ExecuteReader();

                // ID is the key filter, so at most one row is expected. If several rows came back,
                // the last row's values would stand. With no row, TranID stays 0 and TranType
                // stays empty, and the Control-line query below then matches on those defaults.
                while (sqlDataReader.Read())
                {
                    intInvoiceTranID = Convert.ToInt32(sqlDataReader["TranID"]);
                    strTranType = Convert.ToString(sqlDataReader["TranType"]);
                    datInvTranDate = Convert.ToDateTime(sqlDataReader["TranDate"]);
                    dblInvGrossAmount = Convert.ToDouble(sqlDataReader["GrossAmount"]);
                }
                // The reader must be closed before the next command runs on the same connection,
                // because only one open reader per connection is allowed unless multiple active
                // result sets are enabled.
                sqlDataReader.Close();

                //Get the PaymentID , TranDate, RefNo, DateNo, PayType
                strSQLComm = "SELECT ID, TranID, TranDate, DocNo, RefNo, PayType, PeriodNo, ";
                strSQLComm += "NominalID, AnalysisID, SupplierID FROM Journal ";
                strSQLComm += "WHERE ID = @ID ";
                sqlComm.CommandText = strSQLComm;
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                // The payment row supplies TranID, dates, document fields, period, nominal,
                // analysis and supplier. Every journal line written below copies these values, so
                // all the new lines join the payment's own transaction (intTranID).
                sqlComm.Parameters["@ID"].Value = PaymentID;

                sqlDataReader = sqlComm.ExecuteReader();
                if (sqlDataReader.Read())
                {
                    intTranID = Convert.ToInt32(sqlDataReader["TranID"]);
                    datPaymentDate = Convert.ToDateTime(sqlDataReader["TranDate"]);
                    strDocNo = Convert.ToString(sqlDataReader["DocNo"]);
                    strRef = Convert.ToString(sqlDataReader["RefNo"]);
                    strPayType = Convert.ToString(sqlDataReader["PayType"]);
                    intPeriodNo = Convert.ToInt32(sqlDataReader["PeriodNo"]);
                    intTranNominalID = Convert.ToInt32(sqlDataReader["NominalID"]);
                    intAnalysisID = Convert.ToInt32(sqlDataReader["AnalysisID"]);
                    intSuppID = Convert.ToInt32(sqlDataReader["SupplierID"]);
                }
                sqlDataReader.Close();

                //Get the Invoice Control Costs
                strSQLComm = "SELECT ID, TranID, CostCentreID, GrossAmount FROM Journal ";
                // The invoice's Control lines carry its split by cost centre, and each line's
                // GrossAmount is that cost centre's share of the invoice gross.
                strSQLComm += "WHERE TranID = @TranID AND TranType = @TranType ";
                strSQLComm += "AND TranSubType = 'Control' ";

                sqlComm.CommandText = strSQLComm;
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                sqlComm.Parameters["@TranID"].Value = intInvoiceTranID;
                sqlComm.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
                sqlComm.Parameters["@TranType"].Value = strTranType;

                sqlDataReader = sqlComm.ExecuteReader();

                // The reader is copied into a DataTable so it can be closed before the
                // INSERT/UPDATE commands in the loop run on the same connection. The table is
                // walked again later to update AllocAmount on each Control line.
                datTableNoAlloc = new DataTable();
                datTableNoAlloc.Columns.Add("ID", System.Type.GetType("System.Int32"));
                datTableNoAlloc.Columns.Add("TranID", System.Type.GetType("System.Int32"));
                datTableNoAlloc.Columns.Add("CostCentreID", System.Type.GetType("System.String"));
                datTableNoAlloc.Columns.Add("Amount", System.Type.GetType("System.Decimal"));

                while (sqlDataReader.Read())
                {
                    // The cost-centre value is stored as an Int32 and read back below with
                    // Convert.ToInt32. GrossAmount goes into the Decimal Amount column.
                    datTableNoAlloc.Rows.Add(Convert.ToInt32(sqlDataReader["ID"]), Convert.ToInt32(sqlDataReader["TranID"]),
                        Convert.ToInt32(sqlDataReader["CostCentreID"]), Convert.ToDouble(sqlDataReader["GrossAmount"]));
                }
                sqlDataReader.Close();

                // Each buffered Control line is one cost centre. Every pass moves that cost
                // centre's share of AllocAmount from the suspense cost centre onto the real cost
                // centre, posting the lines in the order Analysis, Control, suspense reduction,
                // then cleanup.
                foreach (DataRow dataRow in datTableNoAlloc.Rows)
                {
                    intCostCentreID = Convert.ToInt32(dataRow["CostCentreID"]);
                    // The share is proportional to the line's weight in the invoice. Example: an
                    // invoice grossing 1000 with Control lines of 600 and 400, and AllocAmount
                    // 250, gives 600*250/1000 = 150 and 400*250/1000 = 100. This value is not
                    // rounded. If the invoice gross is 0, double division gives Infinity or NaN
                    // rather than throwing in C#.
                    dblCostAmt = Convert.ToDouble(dataRow["Amount"]) * AllocAmount / dblInvGrossAmount;

                    //Write an Analysis Journal Line on Purchase Ledger Control for the cost centre
                    strSQLComm = "INSERT INTO Journal (TranID, DocNo, DocDate, RefNo, PayType, TranDate, PeriodNo, ";
                    strSQLComm += "TranType, TranSubType, SupplierID, NominalID, AnalysisID, CostCentreID, ";
                    strSQLComm += "Debit, Credit, NetAmount, VATAmount, GrossAmount, VATID, ";
                    strSQLComm += "VATRefID, VATCode, VATRate, Narration, CreatedBy, ";
                    strSQLComm += "CreatedOn,ConversionRate) ";
                    strSQLComm += "Values (@TranID, @DocNo, @DocDate, @RefNo, @PayType, @TranDate, @PeriodNo, ";
                    strSQLComm += "@TranType, @TranSubType, @SupplierID, @NominalID, @AnalysisID, @CostCentreID, ";
                    strSQLComm += "@Debit, @Credit, @NetAmount, @VATAmount, @GrossAmount, @VATID, ";
                    strSQLComm += "@VATRefID, @VATCode, @VATRate, @Narration, @CreatedBy, ";
                    strSQLComm += "@CreatedOn,@ConversionRate) ";

                    sqlComm.CommandText = strSQLComm;
                    sqlComm.Parameters.Clear();
                    sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                    sqlComm.Parameters.Add(new SqlParameter("@DocNo", SqlDbType.VarChar));
                    sqlComm.Parameters.Add(new SqlParameter("@DocDate", SqlDbType.DateTime));
                    sqlComm.Parameters.Add(new SqlParameter("@RefNo", SqlDbType.VarChar));
                    sqlComm.Parameters.Add(new SqlParameter("@PayType", SqlDbType.VarChar));
                    sqlComm.Parameters.Add(new SqlParameter("@TranDate", SqlDbType.DateTime));
                    sqlComm.Parameters.Add(new SqlParameter("@PeriodNo", SqlDbType.Int));
                    sqlComm.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
                    sqlComm.Parameters.Add(new SqlParameter("@TranSubType", SqlDbType.VarChar));
                    sqlComm.Parameters.Add(new SqlParameter("@SupplierID", SqlDbType.Int));
                    sqlComm.Parameters.Add(new SqlParameter("@NominalID", SqlDbType.Int));
                    sqlComm.Parameters.Add(new SqlParameter("@AnalysisID", SqlDbType.Int));
                    sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                    sqlComm.Parameters.Add(new SqlParameter("@Debit", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@Credit", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@NetAmount", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@VATAmount", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@GrossAmount", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@VATID", SqlDbType.Int));
                    sqlComm.Parameters.Add(new SqlParameter("@VATRefID", SqlDbType.Int));
                    sqlComm.Parameters.Add(new SqlParameter("@VATCode", SqlDbType.VarChar));
                    sqlComm.Parameters.Add(new SqlParameter("@VATRate", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@Narration", SqlDbType.VarChar));
                    sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
                    sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
                    sqlComm.Parameters.Add(new SqlParameter("@ConversionRate", SqlDbType.Float));

                    sqlComm.Parameters["@TranID"].Value = intTranID;
                    sqlComm.Parameters["@DocNo"].Value = strDocNo;
                    sqlComm.Parameters["@DocDate"].Value = datPaymentDate;
                    sqlComm.Parameters["@RefNo"].Value = strRef;
                    sqlComm.Parameters["@PayType"].Value = strPayType;
                    sqlComm.Parameters["@TranDate"].Value = datPaymentDate;
                    sqlComm.Parameters["@PeriodNo"].Value = intPeriodNo;
                    sqlComm.Parameters["@TranType"].Value = "Payment";
                    sqlComm.Parameters["@TranSubType"].Value = "Analysis";
                    sqlComm.Parameters["@SupplierID"].Value = intSuppID;
                    sqlComm.Parameters["@NominalID"].Value = PurchLedgContID;
                    sqlComm.Parameters["@AnalysisID"].Value = intTranNominalID;
                    sqlComm.Parameters["@CostCentreID"].Value = intCostCentreID;
                    sqlComm.Parameters["@Debit"].Value = dblCostAmt;
                    sqlComm.Parameters["@Credit"].Value = 0;
                    sqlComm.Parameters["@NetAmount"].Value = dblCostAmt;
                    sqlComm.Parameters["@VATAmount"].Value = 0;
                    sqlComm.Parameters["@GrossAmount"].Value = dblCostAmt;
                    sqlComm.Parameters["@VATID"].Value = 0;
                    sqlComm.Parameters["@VATRefID"].Value = 0;
                    sqlComm.Parameters["@VATCode"].Value = "";
                    sqlComm.Parameters["@VATRate"].Value = 0;
                    sqlComm.Parameters["@Narration"].Value = "";
                    sqlComm.Parameters["@CreatedBy"].Value = intUserID;
                    sqlComm.Parameters["@CreatedOn"].Value = DateTime.Today;
                    // ConversionRate is read from the instance property at call time, so the
                    // caller must set it before calling.
                    sqlComm.Parameters["@ConversionRate"].Value = this.ConversionRate;

                    sqlComm.ExecuteNonQuery();

                    //Now write a Journal Line for total Amount on Purchase Ledger Control
                    strSQLComm = "SELECT Count(ID) TotRec FROM Journal ";
                    strSQLComm += "WHERE TranID = @TranID AND TranType = 'Payment' ";
                    strSQLComm += "AND TranSubType = 'Control' AND CostCentreID = @CostCentreID ";

                    sqlComm.CommandText = strSQLComm;
                    sqlComm.Parameters.Clear();
                    sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                    sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                    sqlComm.Parameters["@TranID"].Value = intTranID;
                    sqlComm.Parameters["@CostCentreID"].Value = intCostCentreID;

                    sqlDataReader = sqlComm.ExecuteReader();

                    if (sqlDataReader.Read())
                        intTotRec = Convert.ToInt32(sqlDataReader["TotRec"]);

                    sqlDataReader.Close();

                    // A Payment Control line for this TranID and cost centre is kept as a single
                    // row. If one already exists, this share is added to it instead of inserting a
                    // duplicate. For example, two invoices that both carry cost centre 5 and are
                    // allocated from the same payment build up one Control line.
                    if (intTotRec > 0) //Update
                    {
                        // Only Credit, NetAmount and GrossAmount actually grow, because Debit and
                        // VATAmount are bound to 0. ConversionRate is overwritten with the current
                        // value, not accumulated.
                        strSQLComm = "UPDATE Journal SET Debit = Debit + @Debit, Credit = Credit + @Credit, ";
                        strSQLComm += "NetAmount = NetAmount + @NetAmount, VATAmount = VATAmount + @VATAmount, ";
                        strSQLComm += "GrossAmount = GrossAmount + @GrossAmount,ConversionRate=@ConversionRate ";
                        strSQLComm += "WHERE TranID = @TranID AND TranType = 'Payment' ";
                        strSQLComm += "AND TranSubType = 'Control' AND CostCentreID = @CostCentreID ";

                        sqlComm.CommandText = strSQLComm;
                        sqlComm.Parameters.Clear();
                        sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                        sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                        sqlComm.Parameters.Add(new SqlParameter("@Debit", SqlDbType.Float));
                        sqlComm.Parameters.Add(new SqlParameter("@Credit", SqlDbType.Float));
                        sqlComm.Parameters.Add(new SqlParameter("@NetAmount", SqlDbType.Float));
                        sqlComm.Parameters.Add(new SqlParameter("@VATAmount", SqlDbType.Float));
                        sqlComm.Parameters.Add(new SqlParameter("@GrossAmount", SqlDbType.Float));
                        sqlComm.Parameters.Add(new SqlParameter("@ConversionRate", SqlDbType.Float));


                        sqlComm.Parameters["@TranID"].Value = intTranID;
                        sqlComm.Parameters["@CostCentreID"].Value = intCostCentreID;
                        sqlComm.Parameters["@Debit"].Value = 0;
                        sqlComm.Parameters["@Credit"].Value = dblCostAmt;
                        sqlComm.Parameters["@NetAmount"].Value = dblCostAmt;
                        sqlComm.Parameters["@VATAmount"].Value = 0;
                        sqlComm.Parameters["@GrossAmount"].Value = dblCostAmt;
                        sqlComm.Parameters["@ConversionRate"].Value = this.ConversionRate;

                        sqlComm.ExecuteNonQuery();
                    }
                    else //Write
                    {
                        // The first Control line for this cost centre takes the payment's own
                        // NominalID and AnalysisID and posts the share as a credit, which mirrors
                        // the debit on the Analysis line just written.
                        strSQLComm = "INSERT INTO Journal (TranID, DocNo, DocDate, RefNo, PayType, TranDate, PeriodNo, ";
                        strSQLComm += "TranType, TranSubType, SupplierID, NominalID, AnalysisID, CostCentreID, ";
                        strSQLComm += "Debit, Credit, NetAmount, VATAmount, GrossAmount, VATID, ";
                        strSQLComm += "VATRefID, VATCode, VATRate, Narration, CreatedBy, ";
                        strSQLComm += "CreatedOn,ConversionRate) ";
                        strSQLComm += "Values (@TranID, @DocNo, @DocDate, @RefNo, @PayType, @TranDate, @PeriodNo, ";
                        strSQLComm += "@TranType, @TranSubType, @SupplierID, @NominalID, @AnalysisID, @CostCentreID, ";
                        strSQLComm += "@Debit, @Credit, @NetAmount, @VATAmount, @GrossAmount, @VATID, ";
                        strSQLComm += "@VATRefID, @VATCode, @VATRate, @Narration, @CreatedBy, ";
                        strSQLComm += "@CreatedOn,@ConversionRate) ";

                        sqlComm.CommandText = strSQLComm;
                        sqlComm.Parameters.Clear();
                        sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                        sqlComm.Parameters.Add(new SqlParameter("@DocNo", SqlDbType.VarChar));
                        sqlComm.Parameters.Add(new SqlParameter("@DocDate", SqlDbType.DateTime));
                        sqlComm.Parameters.Add(new SqlParameter("@RefNo", SqlDbType.VarChar));
                        sqlComm.Parameters.Add(new SqlParameter("@PayType", SqlDbType.VarChar));
                        sqlComm.Parameters.Add(new SqlParameter("@TranDate", SqlDbType.DateTime));
                        sqlComm.Parameters.Add(new SqlParameter("@PeriodNo", SqlDbType.Int));
                        sqlComm.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
                        sqlComm.Parameters.Add(new SqlParameter("@TranSubType", SqlDbType.VarChar));
                        sqlComm.Parameters.Add(new SqlParameter("@SupplierID", SqlDbType.Int));
                        sqlComm.Parameters.Add(new SqlParameter("@NominalID", SqlDbType.Int));
                        sqlComm.Parameters.Add(new SqlParameter("@AnalysisID", SqlDbType.Int));
                        sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                        sqlComm.Parameters.Add(new SqlParameter("@Debit", SqlDbType.Float));
                        sqlComm.Parameters.Add(new SqlParameter("@Credit", SqlDbType.Float));
                        sqlComm.Parameters.Add(new SqlParameter("@NetAmount", SqlDbType.Float));
                        sqlComm.Parameters.Add(new SqlParameter("@VATAmount", SqlDbType.Float));
                        sqlComm.Parameters.Add(new SqlParameter("@GrossAmount", SqlDbType.Float));
                        sqlComm.Parameters.Add(new SqlParameter("@VATID", SqlDbType.Int));
                        sqlComm.Parameters.Add(new SqlParameter("@VATRefID", SqlDbType.Int));
                        sqlComm.Parameters.Add(new SqlParameter("@VATCode", SqlDbType.VarChar));
                        sqlComm.Parameters.Add(new SqlParameter("@VATRate", SqlDbType.Float));
                        sqlComm.Parameters.Add(new SqlParameter("@Narration", SqlDbType.VarChar));
                        sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
                        sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
                        sqlComm.Parameters.Add(new SqlParameter("@ConversionRate", SqlDbType.Float));

                        sqlComm.Parameters["@TranID"].Value = intTranID;
                        sqlComm.Parameters["@DocNo"].Value = strDocNo;
                        sqlComm.Parameters["@DocDate"].Value = datPaymentDate;
                        sqlComm.Parameters["@RefNo"].Value = strRef;
                        sqlComm.Parameters["@PayType"].Value = strPayType;
                        sqlComm.Parameters["@TranDate"].Value = datPaymentDate;
                        sqlComm.Parameters["@PeriodNo"].Value = intPeriodNo;
                        sqlComm.Parameters["@TranType"].Value = "Payment";
                        sqlComm.Parameters["@TranSubType"].Value = "Control";
                        sqlComm.Parameters["@SupplierID"].Value = intSuppID;
                        sqlComm.Parameters["@NominalID"].Value = intTranNominalID;
                        sqlComm.Parameters["@AnalysisID"].Value = intAnalysisID;
                        sqlComm.Parameters["@CostCentreID"].Value = intCostCentreID;
                        sqlComm.Parameters["@Debit"].Value = 0;
                        sqlComm.Parameters["@Credit"].Value = dblCostAmt;
                        sqlComm.Parameters["@NetAmount"].Value = dblCostAmt;
                        sqlComm.Parameters["@VATAmount"].Value = 0;
                        sqlComm.Parameters["@GrossAmount"].Value = dblCostAmt;
                        sqlComm.Parameters["@VATID"].Value = 0;
                        sqlComm.Parameters["@VATRefID"].Value = 0;
                        sqlComm.Parameters["@VATCode"].Value = "";
                        sqlComm.Parameters["@VATRate"].Value = 0;
                        sqlComm.Parameters["@Narration"].Value = "";
                        sqlComm.Parameters["@CreatedBy"].Value = intUserID;
                        sqlComm.Parameters["@CreatedOn"].Value = DateTime.Today;
                        sqlComm.Parameters["@ConversionRate"].Value = this.ConversionRate;

                        sqlComm.ExecuteNonQuery();
                    }

                    //Update old (Suspense) account journals
                    strSQLComm = "UPDATE Journal SET NetAmount = NetAmount - @NetAmount, ";
                    strSQLComm += "Debit = CASE WHEN Debit <> 0 THEN Debit - @GrossAmount ELSE Debit END, ";
                    strSQLComm += "Credit = CASE WHEN Credit <> 0 THEN Credit - @GrossAmount ELSE Credit END, ";
                    strSQLComm += "GrossAmount = GrossAmount - @GrossAmount ";
                    strSQLComm += "WHERE TranID = @TranID AND TranType = 'Payment' ";
                    strSQLComm += "AND TranSubType IN ('Control', 'Analysis') ";
                    strSQLComm += "AND CostCentreID = @CostCentreID ";

                    sqlComm.CommandText = strSQLComm;
                    sqlComm.Parameters.Clear();
                    sqlComm.Parameters.Add(new SqlParameter("@NetAmount", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@GrossAmount", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                    sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));

                    sqlComm.Parameters["@NetAmount"].Value = dblCostAmt;
                    sqlComm.Parameters["@GrossAmount"].Value = dblCostAmt;
                    sqlComm.Parameters["@TranID"].Value = intTranID;
                    // SuspenseCostCentreID, not the loop's cost centre, is the target. Every pass
                    // therefore reduces the same suspense lines, and their total reduction equals
                    // the sum of all the shares.
                    sqlComm.Parameters["@CostCentreID"].Value = SuspenseCostCentreID;

                    sqlComm.ExecuteNonQuery();

                    //Delete Suspense Payment Lines where nothing is left
                    strSQLComm = "DELETE FROM JOURNAL WHERE GrossAmount = 0  ";
                    strSQLComm += "AND TranID = @TranID AND TranType = 'Payment' ";
                    strSQLComm += "AND TranSubType IN ('Control', 'Analysis') ";
                    strSQLComm += "AND CostCentreID = @CostCentreID ";

                    sqlComm.CommandText = strSQLComm;
                    sqlComm.Parameters.Clear();
                    sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                    sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                    sqlComm.Parameters["@TranID"].Value = intTranID;
                    sqlComm.Parameters["@CostCentreID"].Value = SuspenseCostCentreID;

                    sqlComm.ExecuteNonQuery();
                }

                //Create a new Allocation for the Previous Payment being associated to the Invoice
                //First Make Sure that a Allocation Record for previous payment doesn't already exist
                strSQLComm = "SELECT * FROM Allocation WHERE DocID = @DocID ";
                strSQLComm += "AND AdjID = @AdjID AND AdjTranType = 'Payment' ";

                sqlComm.CommandText = strSQLComm;
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@DocID", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@AdjID", SqlDbType.Int));
                sqlComm.Parameters["@DocID"].Value = InvoiceID;
                sqlComm.Parameters["@AdjID"].Value = PaymentID;

                sqlDataReader = sqlComm.ExecuteReader();
                if (sqlDataReader.Read())
                {
                    //Payment Allocation Record Already exists
                    boolRecExists = true;
                }
                sqlDataReader.Close();

                // A new row records both transaction dates and the amounts as passed in, without
                // any cost-centre split.
                if (!boolRecExists) //Write new Allocation Record
                {
                    strSQLComm = "INSERT INTO Allocation (DocID, DocTranType, DocTranDate, AdjID, ";
                    strSQLComm += "AdjTranType, AdjTranDate, Amount, Discount, CreatedBy, CreatedOn) ";
                    strSQLComm += "VALUES (@DocID, @DocTranType, @DocTranDate, @AdjID, ";
                    strSQLComm += "@AdjTranType, @AdjTranDate, @Amount, @Discount, @CreatedBy, @CreatedOn) ";

                    sqlComm.CommandText = strSQLComm;
                    sqlComm.Parameters.Clear();
                    sqlComm.Parameters.Add(new SqlParameter("@DocID", SqlDbType.Int));
                    sqlComm.Parameters.Add(new SqlParameter("@DocTranType", SqlDbType.VarChar));
                    sqlComm.Parameters.Add(new SqlParameter("@DocTranDate", SqlDbType.DateTime));
                    sqlComm.Parameters.Add(new SqlParameter("@AdjID", SqlDbType.Int));
                    sqlComm.Parameters.Add(new SqlParameter("@AdjTranType", SqlDbType.VarChar));
                    sqlComm.Parameters.Add(new SqlParameter("@AdjTranDate", SqlDbType.DateTime));
                    sqlComm.Parameters.Add(new SqlParameter("@Amount", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@Discount", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.VarChar));
                    sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));

                    sqlComm.Parameters["@DocID"].Value = InvoiceID;
                    sqlComm.Parameters["@DocTranType"].Value = strTranType;
                    sqlComm.Parameters["@DocTranDate"].Value = datInvTranDate;
                    sqlComm.Parameters["@AdjID"].Value = PaymentID;
                    sqlComm.Parameters["@AdjTranType"].Value = "Payment";
                    sqlComm.Parameters["@AdjTranDate"].Value = datPaymentDate;
                    sqlComm.Parameters["@Amount"].Value = AllocAmount;
                    sqlComm.Parameters["@Discount"].Value = DiscountAmount;
                    sqlComm.Parameters["@CreatedBy"].Value = intUserID;
                    sqlComm.Parameters["@CreatedOn"].Value = DateTime.Today;

                    sqlComm.ExecuteNonQuery();
                    sqlComm.Parameters.Clear();
                }
                else //Update existing Allocation Record
                {
                    // This UPDATE also filters on DocTranType, which the existence check above
                    // does not. It matches the row found there only when that row's DocTranType
                    // equals the invoice's current TranType.
                    strSQLComm = "UPDATE Allocation SET Amount = Amount + @Amount,  ";
                    strSQLComm += "Discount = Discount + @Discount WHERE DocID = @DocID ";
                    strSQLComm += "AND DocTranType = @DocTranType AND AdjID = @AdjID  ";
                    strSQLComm += "AND AdjTranType = 'Payment'";

                    sqlComm.CommandText = strSQLComm;
                    sqlComm.Parameters.Clear();
                    sqlComm.Parameters.Add(new SqlParameter("@Amount", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@Discount", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@DocID", SqlDbType.Int));
                    sqlComm.Parameters.Add(new SqlParameter("@AdjID", SqlDbType.Int));
                    sqlComm.Parameters.Add(new SqlParameter("@DocTranType", SqlDbType.VarChar));

                    sqlComm.Parameters["@Amount"].Value = AllocAmount;
                    sqlComm.Parameters["@Discount"].Value = DiscountAmount;
                    sqlComm.Parameters["@DocID"].Value = InvoiceID;
                    sqlComm.Parameters["@AdjID"].Value = PaymentID;
                    sqlComm.Parameters["@DocTranType"].Value = strTranType;

                    sqlComm.ExecuteNonQuery();
                    sqlComm.Parameters.Clear();
                }

                //Conversion rate for allocation
                strSQLComm = "Update Allocation Set ConvAmount=ROUND(Amount/@Conv,2),";
                strSQLComm += "ConvDiscount=Discount/@Conv ";
                strSQLComm += "Where ADJTranType='Payment' and ";
                strSQLComm += "AdjID=@ID";
                sqlComm.CommandText = strSQLComm;
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@Conv", SqlDbType.Decimal));
                sqlComm.Parameters["@ID"].Value = PaymentID;
                sqlComm.Parameters["@Conv"].Value = dblSuppCurrencyFactor;
                sqlComm.ExecuteNonQuery();
                // Clearing here matters because the next block adds its parameters without
                // clearing first. Without this line, @ID would already exist and the Add would
                // fail.
                sqlComm.Parameters.Clear();


                //Increment the Allocation Amount on the Invoice Journal
                strSQLComm = "UPDATE Journal SET AllocAmount = AllocAmount + @AllocAmount ";
                strSQLComm += "WHERE ID = @ID ";

                sqlComm.CommandText = strSQLComm;
                sqlComm.Parameters.Add(new SqlParameter("@AllocAmount", SqlDbType.Float));
                sqlComm.Parameters["@AllocAmount"].Value = DiscountAmount + AllocAmount;
                sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                sqlComm.Parameters["@ID"].Value = InvoiceID;

                sqlComm.ExecuteNonQuery();

                sqlComm.Parameters.Clear();

                // The same buffered Control lines get the combined payment and discount amount,
                // split by the same proportion and rounded to 2 places. Example: 600*260/1000 =
                // 156 and 400*260/1000 = 104. Because each line is rounded on its own, the line
                // totals can differ from the header figure by a few pence when the shares are not
                // exact.
                foreach (DataRow dataRow in datTableNoAlloc.Rows)
                {
                    //Update Allocation on Invoice (Control Lines)
                    strSQLComm = "UPDATE Journal SET AllocAmount = AllocAmount + @AllocAmount ";
                    strSQLComm += "WHERE ID = @ID ";

                    sqlComm.CommandText = strSQLComm;
                    sqlComm.Parameters.Clear();
                    sqlComm.Parameters.Add(new SqlParameter("@AllocAmount", SqlDbType.Float));
                    sqlComm.Parameters["@AllocAmount"].Value = Round((Convert.ToDouble(dataRow["Amount"]) *
                        (DiscountAmount + AllocAmount)) / dblInvGrossAmount, 2);

                    sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                    sqlComm.Parameters["@ID"].Value = Convert.ToInt32(dataRow["ID"]);

                    sqlComm.ExecuteNonQuery();
                }

                // The table is disposed only after both loops have used it. The catch block also
                // disposes it, so an early failure does not depend on reaching this line.
                datTableNoAlloc.Dispose();

                //Update Payment Journal with Amount Allocated
                strSQLComm = "UPDATE Journal SET AllocAmount = AllocAmount + @AllocAmount ";
                strSQLComm += "WHERE ID = @ID ";

                sqlComm.CommandText = strSQLComm;
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@AllocAmount", SqlDbType.Float));
                sqlComm.Parameters["@AllocAmount"].Value = AllocAmount;
                sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                sqlComm.Parameters["@ID"].Value = PaymentID;

                sqlComm.ExecuteNonQuery();

                // Only a transaction this method opened is committed and its connection closed.
                // Under an outer transaction, all the writes above remain pending until the caller
                // commits.
                if (!boolInTran)
                {
                    sqlTran.Commit();
                    sqlComm.Dispose();
                    sqlConn.Close();
                }

                Cursor.Current = Cursors.Default;
                return true;
            }
            catch (Exception ex)
            {
                // The full exception text is kept in strErrMsg for the caller, which only receives
                // false.
                strErrMsg = ex.ToString();
                if (datTableNoAlloc != null)
                    datTableNoAlloc.Dispose();
                // A reader left open by a failure mid-read is closed first, so the connection can
                // be rolled back and closed cleanly.
                if (sqlDataReader != null && !sqlDataReader.IsClosed)
                    sqlDataReader.Close();
                if (!boolInTran)
                {
                    // The method rolls back only a transaction it owns. A transaction that has
                    // already been committed or rolled back has a null Connection, so this check
                    // stops a second Rollback. Under an outer transaction nothing is undone here,
                    // and the caller must roll back when it gets false.
                    if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                    if (sqlComm != null) sqlComm.Dispose();
                    sqlConn.Close();
                }
                Cursor.Current = Cursors.Default;
                return false;
            }
        }    //End Function InsertAllocation
    }
}
