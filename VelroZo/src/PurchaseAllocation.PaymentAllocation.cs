/*
 * Records the allocation of a payment journal row, with any discount, against another journal row
 * (InvoiceID), writing to the Journal and Allocation tables on one SQL transaction. It reads the
 * cost-centre setting, the invoice row and the payment row. When cost centres are on, it spreads
 * the allocation over the invoice's Control lines in proportion to their amounts, and moves each
 * share out of the payment's suspense cost centre into Analysis and Control lines for that centre.
 * It then inserts or tops up the Allocation link row and adds the allocated and discount amounts
 * to the invoice and payment rows. The connection, transaction and command are class fields shared
 * with the caller, and boolInTran decides whether this method opens and commits its own
 * transaction or runs inside the caller's.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace VelroZo
{
    public partial class PurchaseAllocation
    {
        /// <summary>
        /// InvoiceID and PaymentID are Journal row IDs. SuspenseCostCentreID names the cost centre
        /// whose payment Analysis and Control lines are reduced or deleted as shares move to other
        /// cost centres. DiscountCont is an ID excluded from both NominalID and AnalysisID when
        /// matching existing Analysis lines. Returns true after all writes succeed and false after
        /// any exception, with the exception text left in strErrMsg.
        /// </summary>
        public bool InsertAllocationForPayment(int InvoiceID, int PaymentID, int SuspenseCostCentreID, int DiscountCont, double DiscountAmount, double AllocAmount)
        {
            string strSQL;
            // Filled from the Settings table. The cost-centre work runs only for the exact text
            // "Yes", and the final payment Control update runs only for "No". Any other value,
            // including this empty default when Settings has no row, takes neither of those
            // branches.
            string strUseCostCentre = "";
            bool boolExist = false;
            // The share of the allocation given to the current cost centre in the split loop.
            double ldcAllocAmount = 0;
            // The part of the converted allocation not yet handed out in the split loop; the last
            // Control row receives whatever is left.
            double ldcAllocBalance = 0;
            // The discount share for the current cost centre, written to DiscAmount on that
            // centre's Control line.
            double ldcDiscount3 = 0;
            // The amount on the payment's suspense Analysis line. It stays 0 when no such line
            // exists, which sends every later comparison to the delete branch.
            double ldcFNAmount = 0;
            int lintRecs = 0;
            int lintCostCentreID = 0;
            // Set when the invoice row's own TranType is "Payment"; the amounts added to the
            // invoice row and its Control lines are then negated.
            bool boolCredit = false;
            string strTranType = "";
            string strYearFlag = "";
            // Holds the invoice row's TranID, which identifies the invoice's Control lines.
            int lintStkAdjID = 0;
            // The invoice row's GrossAmount, used as the denominator of every pro-rata share.
            double ldcTotalAmount = 0;
            // The invoice row's TranDate, stored as DocTranDate on a new Allocation row.
            DateTime ldtReconDate = DateTime.MinValue;
            string strDocNo = "";
            string strRefNo = "";
            string strNarration = "";
            DateTime ldtTranDate = DateTime.MinValue;
            int lintTranID = 0;
            int lintPeriod = 0;
            int lintSupplierID = 0;
            int lintCCID = 0;
            // lintNominalID and lintAnalysisID start from the payment row. lintAnalysisID is
            // overwritten by the suspense Analysis line's NominalID when that line exists.
            int lintNominalID = 0;
            int lintAnalysisID = 0;
            double DAmount = 0;
            // DateTime.MinValue marks "no reconcile date" and is written as DBNull on every
            // inserted line.
            DateTime ldtReconcile = DateTime.MinValue;
            // Replaced by the payment row's Reconciled text when that row is found, and copied
            // as-is onto every inserted line.
            string strReconcile = "No";

            SqlDataReader dbRead = null;
            DataTable dTable = null;

            // The wait cursor is reset to Default on both the success and the failure return.
            Cursor.Current = Cursors.WaitCursor;

            try
            {

                // Without an outer transaction, this method owns the connection, transaction and
                // command. With one, sqlComm must already carry the caller's connection and
                // transaction, because every query below reuses sqlComm and only changes
                // CommandText and Parameters.
                if (!boolInTran)
                {
                    if (sqlConn.State == ConnectionState.Open)
                    {
                        // SqlConnection.Open throws on a connection that is already open, so an
                        // open connection is closed first.
                        sqlConn.Close();
                    }

                    sqlConn.Open();

                    sqlTran = sqlConn.BeginTransaction();
                    // A fresh command is bound to the new transaction. Each later step clears its
                    // Parameters before adding its own, so no parameter leaks from one statement
                    // to the next.
                    sqlComm = new SqlCommand();

                    sqlComm.Connection = sqlConn;
                    sqlComm.Transaction = sqlTran;
                }
                // Only the first Settings row is read.
                strSQL = "SELECT UseCostCentre FROM Settings ";

                sqlComm.CommandText = strSQL;
                sqlComm.Parameters.Clear();

                dbRead = sqlComm.ExecuteReader();
                if (dbRead.Read())
                    strUseCostCentre = Convert.ToString(dbRead["UseCostCentre"]);
                dbRead.Close();

                // Reads the invoice row. If several rows match, the loop keeps the values of the
                // last one. If none match, TranID and GrossAmount stay 0 and TranType stays empty.
                strSQL = "SELECT TranID, TranType, TranDate, GrossAmount FROM Journal ";
                strSQL = strSQL + "WHERE ID = @ID ";

                sqlComm.CommandText = strSQL;
                sqlComm.Parameters.Clear();

                sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                sqlComm.Parameters["@ID"].Value = InvoiceID;
                dbRead = sqlComm.ExecuteReader();

                while (dbRead.Read())
                {
                    lintStkAdjID = Convert.ToInt32(dbRead["TranID"]);
                    strTranType = Convert.ToString(dbRead["TranType"]);
                    // Exact, case-sensitive comparison; any other TranType leaves boolCredit
                    // false.
                    if (strTranType == "Payment")
                        boolCredit = true;
                    ldtReconDate = Convert.ToDateTime(dbRead["TranDate"]);
                    ldcTotalAmount = Convert.ToDouble(dbRead["GrossAmount"]);
                }
                dbRead.Close();

                // Reads the payment row, joining NominalAnalysis through the payment's NominalID
                // for the bank currency and Supplier through SupplierID for the supplier currency.
                // When the two differ, amounts are converted later.
                strSQL = "SELECT J.ID,J.TranID, J.TranDate, J.DocNo, J.RefNo, J.PeriodNo, ";
                strSQL = strSQL + "J.NominalID, J.AnalysisID, J.SupplierID,N.CurrencyID as BankCurrency,S.CurrencyID as SupplierCurrency ,J.ConversionRate,J.ReconcileDate,J.Reconciled FROM Journal J ";
                strSQL = strSQL + "LEFT JOIN NominalAnalysis N ON N.ID = J.NominalID ";
                strSQL = strSQL + "LEFT JOIN Supplier S ON S.ID=J.SupplierID ";
                strSQL = strSQL + "WHERE J.ID = @ID ";

                sqlComm.CommandText = strSQL;
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                sqlComm.Parameters["@ID"].Value = PaymentID;
                dbRead = sqlComm.ExecuteReader();
                int bankCurrency = 0;
                int supplierCurrency = 0;
                double conversionRate = 0;

                // If no payment row is found, lintTranID stays 0 and the currencies stay equal at
                // 0, so no conversion happens and later lookups by TranID 0 find only whatever
                // rows carry that value.
                if (dbRead.Read())
                {
                    // Convert.ToInt32 and Convert.ToDateTime throw on a NULL column. That
                    // exception goes to the catch block, and the method returns false.
                    lintTranID = Convert.ToInt32(dbRead["TranID"]);
                    ldtTranDate = Convert.ToDateTime(dbRead["TranDate"]);
                    strDocNo = Convert.ToString(dbRead["DocNo"]);
                    strRefNo = Convert.ToString(dbRead["RefNo"]);

                    lintPeriod = Convert.ToInt32(dbRead["PeriodNo"]);
                    lintNominalID = Convert.ToInt32(dbRead["NominalID"]);
                    lintAnalysisID = Convert.ToInt32(dbRead["AnalysisID"]);
                    lintSupplierID = Convert.ToInt32(dbRead["SupplierID"]);
                  

                    
  
                        try
                        {
                            // A NULL ReconcileDate turns into an empty string, which
                            // Convert.ToDateTime rejects. The empty catch then leaves ldtReconcile
                            // at MinValue, so inserted lines get a NULL reconcile date.
                            ldtReconcile = Convert.ToDateTime(dbRead["ReconcileDate"].ToString());
                       
                        }
                        catch
                        {
                          
                        }

                    strReconcile = dbRead["Reconciled"].ToString();

                    bankCurrency = Convert.ToInt32(dbRead["BankCurrency"]);
                    supplierCurrency = Convert.ToInt32(dbRead["SupplierCurrency"]);
                    // This rate is stored on every Journal line written below and is passed to
                    // GetCurrencyRate when the currencies differ.
                    conversionRate = SetDoubleValue(dbRead["ConversionRate"]);
                }
                dbRead.Close();

                // Cost-centre mode: the allocation is split across the invoice's Control lines,
                // and each share is moved out of the payment's suspense cost centre.
                if (strUseCostCentre == "Yes")
                {
                    // Finds the payment's Analysis line in the suspense cost centre. Its
                    // narration, year flag and NominalID are reused on the new Analysis lines, and
                    // its amount becomes ldcFNAmount.
                    strSQL = "SELECT ID, GrossAmount,ConvGrossAmount, NominalID, Narration, YEARFLAG ";
                    strSQL = strSQL + "FROM JOURNAL WHERE TranID = @TranID AND TranType = 'Payment' ";
                    strSQL = strSQL + "AND TranSubType = 'Analysis' AND CostCentreID = @CostCentreID ";

                    sqlComm.CommandText = strSQL;
                    sqlComm.Parameters.Clear();

                    sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                    sqlComm.Parameters["@TranID"].Value = lintTranID;
                    sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                    sqlComm.Parameters["@CostCentreID"].Value = SuspenseCostCentreID;

                    dbRead = sqlComm.ExecuteReader();

                    ldcFNAmount = 0;

                    if (dbRead.Read())
                    {
                        // If no suspense line is found, lintAnalysisID keeps the payment row's
                        // AnalysisID and ldcFNAmount stays 0.
                        lintAnalysisID = Convert.ToInt32(dbRead["NominalID"]);
                        strNarration = Convert.ToString(dbRead["Narration"]);
                        // The converted column is compared when the bank and supplier currencies
                        // differ, which matches the converted allocation the suspense check
                        // compares against it.
                        if (bankCurrency != supplierCurrency)
                            ldcFNAmount = Convert.ToDouble(dbRead["ConvGrossAmount"]);
                        else
                            ldcFNAmount = Convert.ToDouble(dbRead["GrossAmount"]);
                        strYearFlag = Convert.ToString(dbRead["YearFlag"]);
                    }
                    dbRead.Close();

                    // Loads the invoice's Control lines, one row per cost centre, using the
                    // invoice's TranID and TranType. The rows are buffered into dTable so the
                    // reader can be closed before other commands run on the same command object.
                    strSQL = "SELECT ID, TranID, CostCentreID, GrossAmount FROM Journal ";
                    strSQL = strSQL + "WHERE TranID = @TranID AND TranType = @TranType ";
                    strSQL = strSQL + "AND TranSubType = 'Control' ";

                    sqlComm.CommandText = strSQL;
                    sqlComm.Parameters.Clear();

                    sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                    sqlComm.Parameters["@TranID"].Value = lintStkAdjID;
                    sqlComm.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
                    sqlComm.Parameters["@TranType"].Value = strTranType;

                    dbRead = sqlComm.ExecuteReader();

                    // dTable is used twice: by the split loop below and again by the per-line
                    // DiscAmount/AllocAmount updates after the Allocation row is written. Amount
                    // holds each line's GrossAmount.
                    dTable = new DataTable();
                    dTable.Columns.Add("ID", Type.GetType("System.Int32"));
                    dTable.Columns.Add("TranID", Type.GetType("System.Int32"));
                    dTable.Columns.Add("CostCentreID", Type.GetType("System.String"));
                    dTable.Columns.Add("Amount", Type.GetType("System.Decimal"));

                    bool blnFound = false;

                    while (dbRead.Read())
                    {
                        if (!blnFound)
                        {
                            if (Convert.ToInt32(dbRead["CostCentreID"]) == SuspenseCostCentreID)
                            {
                                blnFound = true;
                            }
                        }
                        dTable.Rows.Add(Convert.ToInt32(dbRead["ID"]),
                                     Convert.ToInt32(dbRead["TranID"]),
                                     Convert.ToInt32(dbRead["CostCentreID"]),
                                     Convert.ToDouble(dbRead["GrossAmount"]));

                    }
                    dbRead.Close();

                    lintCCID = 0;
                    // The running balance and discount start at the caller's amounts, in the
                    // invoice's currency.
                    ldcAllocBalance = AllocAmount;
                    DAmount = DiscountAmount;
                    double converrate = 1;
                    // With different currencies, the balance and discount are divided by the rate.
                    // For example, AllocAmount 500 at a rate of 1.25 leaves a balance of 400.
                    if (bankCurrency != supplierCurrency)
                    {
                        converrate = GetCurrencyRate(supplierCurrency, ldtTranDate, conversionRate);
                        // A zero rate is replaced by 1, so the divisions below always have a
                        // non-zero divisor.
                        if (converrate == 0) converrate = 1;
                        ldcAllocBalance = Round(ldcAllocBalance / converrate, 2);
                        DAmount = Round(DAmount / converrate, 2);
                    }

                    // Each Control row gets a share of the allocation in proportion to its amount.
                    // lintCCID counts rows so the last row can be recognised. If there is only one
                    // row, it takes the last-row branch at once, and no division by ldcTotalAmount
                    // happens.
                    foreach (System.Data.DataRow row in dTable.Rows)
                    {
                        lintCCID += 1;
                        lintCostCentreID = Convert.ToInt32(row["CostCentreID"]);

                        // The last row takes the remaining balance and discount instead of a
                        // computed share, so the shares always add up to the converted total. For
                        // example, rows of 333.33, 333.33 and 333.34 out of 1000 with an
                        // allocation of 100 get 33.33, 33.33 and then 100 - 66.66 = 33.34.
                        if (lintCCID == dTable.Rows.Count)
                        {
                            ldcAllocAmount = ldcAllocBalance;
                            ldcAllocBalance = 0;
                            ldcDiscount3 = DAmount;
                            DAmount = 0;
                        }
                        else
                        {
                            // A share is the row amount times the converted allocation, divided by
                            // the invoice gross, then passed through Round(…, 2). For example, a
                            // row of 600 on an invoice of 1000 with an allocation of 500 at rate 1
                            // gets 300, which leaves 200 in the balance. The discount is split the
                            // same way.
                            ldcAllocAmount = Round((Convert.ToDouble(row["Amount"]) * (AllocAmount / converrate)) / ldcTotalAmount, 2);
                            ldcAllocBalance = ldcAllocBalance - ldcAllocAmount;
                            ldcDiscount3 = Round((Convert.ToDouble(row["Amount"]) * (DiscountAmount / converrate)) / ldcTotalAmount, 2);
                            DAmount = DAmount - ldcDiscount3;
                        }

                        // A Control row in the suspense cost centre still takes its share out of
                        // the balance, but nothing is written for it.
                        if (SuspenseCostCentreID == lintCostCentreID)
                        {
                            // Nothing!
                        }
                        else
                        {

                            // Counts the payment's existing Analysis lines for this cost centre,
                            // ignoring lines whose NominalID or AnalysisID equals DiscountCont.
                            // The count decides between inserting a new line and adding to an
                            // existing one.
                            strSQL = "SELECT Count(ID) TotRec FROM Journal ";
                            strSQL = strSQL + "WHERE TranID = @TranID AND TranType = 'Payment' AND TranSubType = 'Analysis' ";
                            strSQL = strSQL + "AND NominalID != @DiscountID AND AnalysisID != @DiscountID ";
                            strSQL = strSQL + "AND CostCentreID = @CostCentreID ";

                            sqlComm.CommandText = strSQL;
                            sqlComm.Parameters.Clear();

                            sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                            sqlComm.Parameters["@TranID"].Value = lintTranID;
                            sqlComm.Parameters.Add(new SqlParameter("@DiscountID", SqlDbType.Int));
                            sqlComm.Parameters["@DiscountID"].Value = DiscountCont;
                            sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                            sqlComm.Parameters["@CostCentreID"].Value = lintCostCentreID;
                            dbRead = sqlComm.ExecuteReader();

                            lintRecs = 0;

                            if (dbRead.Read())
                                lintRecs = Convert.ToInt32(dbRead["TotRec"]);
                            dbRead.Close();

                            if (lintRecs <= 0)
                            {
                                // Inserts a new payment Analysis line for this cost centre. The
                                // share goes on the debit side, and the converted columns get the
                                // same value. Narration and YearFlag come from the suspense
                                // Analysis line.
                                strSQL = "INSERT INTO Journal (TranID, DocNo, DocDate, RefNo, TranDate, PeriodNo, ";
                                strSQL = strSQL + "TranType, TranSubType, SupplierID, NominalID, AnalysisID, CostCentreID, ";
                                strSQL = strSQL + "Debit, Credit, NetAmount, VATAmount, GrossAmount, VATID, ";
                                strSQL = strSQL + "VATRefID, VATCode, VATRate, Narration , ConvDebit, ConvCredit, ConvNetAmount, ConvVatAmount, ConvGrossAmount, ConvGrossAmount1,ConversionRate, YearFlag, CreatedBy, ";
                                strSQL = strSQL + "CreatedOn,ReconcileDate,Reconciled) ";
                                strSQL = strSQL + "Values (@TranID, @DocNo, @DocDate, @RefNo, @TranDate, @PeriodNo, ";
                                strSQL = strSQL + "@TranType, @TranSubType, @SupplierID, @NominalID, @AnalysisID, @CostCentreID, ";
                                strSQL = strSQL + "@Debit, @Credit, @NetAmount, @VATAmount, @GrossAmount, @VATID, ";
                                strSQL = strSQL + "@VATRefID, @VATCode, @VATRate, @Narration, @ConvDebit, @ConvCredit, @ConvNetAmount, @ConvVatAmount, @ConvGrossAmount, @ConvGrossAmount1,@ConversionRate, @YearFlag, @CreatedBy, ";
                                strSQL = strSQL + "@CreatedOn,@ReconcileDate,@Reconciled) ";

                                sqlComm.CommandText = strSQL;
                                sqlComm.Parameters.Clear();

                                sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                                sqlComm.Parameters.Add(new SqlParameter("@DocNo", SqlDbType.VarChar));
                                sqlComm.Parameters.Add(new SqlParameter("@DocDate", SqlDbType.DateTime));
                                sqlComm.Parameters.Add(new SqlParameter("@RefNo", SqlDbType.VarChar));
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
                                sqlComm.Parameters.Add(new SqlParameter("@ConvDebit", SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@ConvCredit", SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@ConvNetAmount", SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@ConvGrossAmount", SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@ConvGrossAmount1", SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@ConversionRate", SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@ConvVatAmount", SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@YearFlag", SqlDbType.VarChar));
                                sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
                                sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
                                sqlComm.Parameters.Add(new SqlParameter("@Reconciled", SqlDbType.VarChar));
                                sqlComm.Parameters.Add(new SqlParameter("@ReconcileDate", SqlDbType.DateTime));

                                sqlComm.Parameters["@TranID"].Value = lintTranID;
                                sqlComm.Parameters["@DocNo"].Value = strDocNo;
                                sqlComm.Parameters["@DocDate"].Value = ldtTranDate;
                                sqlComm.Parameters["@RefNo"].Value = strRefNo;
                                sqlComm.Parameters["@TranDate"].Value = ldtTranDate;
                                sqlComm.Parameters["@PeriodNo"].Value = lintPeriod;
                                sqlComm.Parameters["@TranType"].Value = "Payment";
                                sqlComm.Parameters["@TranSubType"].Value = "Analysis";
                                sqlComm.Parameters["@SupplierID"].Value = lintSupplierID;
                                // NominalID takes lintAnalysisID, which holds the suspense line's
                                // NominalID when one was found. AnalysisID takes the payment row's
                                // NominalID. The Control insert below uses the opposite
                                // assignment.
                                sqlComm.Parameters["@NominalID"].Value = lintAnalysisID;
                                sqlComm.Parameters["@AnalysisID"].Value = lintNominalID;
                                sqlComm.Parameters["@CostCentreID"].Value = lintCostCentreID;
                                sqlComm.Parameters["@Debit"].Value = ldcAllocAmount;
                                sqlComm.Parameters["@Credit"].Value = 0;
                                sqlComm.Parameters["@NetAmount"].Value = ldcAllocAmount;
                                sqlComm.Parameters["@VATAmount"].Value = 0;
                                sqlComm.Parameters["@GrossAmount"].Value = ldcAllocAmount;
                                sqlComm.Parameters["@ConvDebit"].Value = ldcAllocAmount;
                                sqlComm.Parameters["@ConvCredit"].Value = 0;
                                sqlComm.Parameters["@ConvNetAmount"].Value = ldcAllocAmount;
                                sqlComm.Parameters["@ConvVatAmount"].Value = 0;
                                sqlComm.Parameters["@ConvGrossAmount"].Value = ldcAllocAmount;
                                sqlComm.Parameters["@ConvGrossAmount1"].Value = ldcAllocAmount;
                                sqlComm.Parameters["@ConversionRate"].Value = conversionRate;
                                sqlComm.Parameters["@VATID"].Value = 0;
                                sqlComm.Parameters["@VATRefID"].Value = 0;
                                sqlComm.Parameters["@VATCode"].Value = "";
                                sqlComm.Parameters["@VATRate"].Value = 0;
                                sqlComm.Parameters["@Narration"].Value = strNarration;
                                sqlComm.Parameters["@YearFlag"].Value = strYearFlag;
                                sqlComm.Parameters["@CreatedBy"].Value = intUserID;
                                sqlComm.Parameters["@CreatedOn"].Value = DateTime.Today;
                                // The MinValue sentinel becomes a database NULL.
                                if (ldtReconcile == DateTime.MinValue)
                                {
                                    sqlComm.Parameters["@ReconcileDate"].Value = DBNull.Value;
                                }
                                else
                                {
                                    sqlComm.Parameters["@ReconcileDate"].Value = ldtReconcile;
                                }
                                sqlComm.Parameters["@Reconciled"].Value = strReconcile;

                                sqlComm.ExecuteNonQuery();
                            }
                            else
                            {
                                // Adds the share to the existing Analysis line, using the same
                                // filter as the count above. If several lines match, each one
                                // receives the full share.
                                strSQL = "UPDATE Journal SET Debit = Debit + @Debit, Credit = Credit + @Credit, ";
                                strSQL = strSQL + "NetAmount = NetAmount + @NetAmount, VATAmount = VATAmount + @VATAmount,";
                                strSQL = strSQL + "GrossAmount = GrossAmount  + @GrossAmount, ";
                                strSQL = strSQL + "ConvDebit = ConvDebit + @ConvDebit, ConvCredit = ConvCredit + @ConvCredit, ";
                                strSQL = strSQL + "ConvNetAmount = ConvNetAmount + @ConvNetAmount, ConvVatAmount = ConvVatAmount + @ConvVatAmount, ";
                                strSQL = strSQL + "ConvGrossAmount = ConvGrossAmount + @ConvGrossAmount , ConvGrossAmount1 = ConvGrossAmount1 + @ConvGrossAmount1,ConversionRate=@ConversionRate ";
                                strSQL = strSQL + "WHERE TranID = @TranID AND TranType = 'Payment' ";
                                strSQL = strSQL + "AND TranSubType = 'Analysis' AND CostCentreID = @CostCentreID ";
                                strSQL = strSQL + "AND NominalID != @DiscountID AND AnalysisID != @DiscountID ";

                                sqlComm.CommandText = strSQL;
                                sqlComm.Parameters.Clear();

                                sqlComm.Parameters.Add(new SqlParameter("@Debit", SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@Credit", SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@NetAmount", SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@VATAmount", SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@GrossAmount", SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@ConvDebit", SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@ConvCredit", SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@ConvNetAmount", SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@ConvVatAmount", SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@ConvGrossAmount", SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@ConvGrossAmount1", SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@ConversionRate", SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                                sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                                sqlComm.Parameters.Add(new SqlParameter("@DiscountID", SqlDbType.Int));

                                sqlComm.Parameters["@Debit"].Value = ldcAllocAmount;
                                sqlComm.Parameters["@Credit"].Value = 0;
                                sqlComm.Parameters["@NetAmount"].Value = ldcAllocAmount;
                                sqlComm.Parameters["@VATAmount"].Value = 0;
                                sqlComm.Parameters["@GrossAmount"].Value = ldcAllocAmount;
                                sqlComm.Parameters["@ConvDebit"].Value = ldcAllocAmount;
                                sqlComm.Parameters["@ConvCredit"].Value = 0;
                                sqlComm.Parameters["@ConvNetAmount"].Value = ldcAllocAmount;
                                sqlComm.Parameters["@ConvVatAmount"].Value = 0;
                                sqlComm.Parameters["@ConvGrossAmount"].Value = ldcAllocAmount;
                                sqlComm.Parameters["@ConvGrossAmount1"].Value = ldcAllocAmount;
                                sqlComm.Parameters["@ConversionRate"].Value = conversionRate;
                                sqlComm.Parameters["@TranID"].Value = lintTranID;
                                sqlComm.Parameters["@CostCentreID"].Value = lintCostCentreID;
                                sqlComm.Parameters["@DiscountID"].Value = DiscountCont;

                                sqlComm.ExecuteNonQuery();

                            }

                            // Looks for the payment's Control line for this cost centre. Unlike
                            // the Analysis count, this one has no DiscountCont filter.
                            strSQL = "SELECT Count(ID) TotRec FROM Journal ";
                            strSQL = strSQL + "WHERE TranID = @TranID AND TranType = 'Payment' ";
                            strSQL = strSQL + "AND TranSubType = 'Control' AND CostCentreID = @CostCentreID ";

                            sqlComm.CommandText = strSQL;
                            sqlComm.Parameters.Clear();

                            sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                            sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                            sqlComm.Parameters["@TranID"].Value = lintTranID;
                            sqlComm.Parameters["@CostCentreID"].Value = lintCostCentreID;
                            dbRead = sqlComm.ExecuteReader();

                            lintRecs = 0;
                            if (dbRead.Read())
                                lintRecs = Convert.ToInt32(dbRead["TotRec"]);
                            dbRead.Close();

                            if (lintRecs > 0)
                            {
                                // Adds the share to the existing Control line on the credit side,
                                // together with the discount share in DiscAmount and the share in
                                // AllocAmount.
                                strSQL = "UPDATE Journal SET Debit = Debit + @Debit, Credit = Credit + @Credit, ";
                                strSQL = strSQL + "NetAmount = NetAmount + @NetAmount, VATAmount = VATAmount + @VATAmount, ";
                                strSQL = strSQL + "GrossAmount = GrossAmount + @GrossAmount, DiscAmount = DiscAmount + @DiscAmount ,AllocAmount = AllocAmount + @AllocAmount, ";
                                strSQL = strSQL + "ConvDebit = ConvDebit + @ConvDebit, ConvCredit = ConvCredit + @ConvCredit, ";
                                strSQL = strSQL + "ConvNetAmount = ConvNetAmount + @ConvNetAmount, ConvVatAmount = ConvVatAmount + @ConvVatAmount, ";
                                strSQL = strSQL + "ConvGrossAmount = ConvGrossAmount + @ConvGrossAmount , ConvGrossAmount1 = ConvGrossAmount1 + @ConvGrossAmount1,ConversionRate=@ConversionRate ";
                                strSQL = strSQL + "WHERE TranID = @TranID AND TranType = 'Payment' ";
                                strSQL = strSQL + "AND TranSubType = 'Control' AND CostCentreID = @CostCentreID ";

                                sqlComm.CommandText = strSQL;
                                sqlComm.Parameters.Clear();

                                sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                                sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                                sqlComm.Parameters.Add(new SqlParameter("@Debit", SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@Credit", SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@NetAmount", SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@VATAmount", SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@GrossAmount", SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@DiscAmount", SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@AllocAmount", SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@ConvDebit", SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@ConvCredit", SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@ConvNetAmount", SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@ConvVatAmount", SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@ConvGrossAmount", SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@ConvGrossAmount1", SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@ConversionRate", SqlDbType.Float));

                                sqlComm.Parameters["@TranID"].Value = lintTranID;
                                sqlComm.Parameters["@CostCentreID"].Value = lintCostCentreID;

                                sqlComm.Parameters["@Debit"].Value = 0;
                                sqlComm.Parameters["@Credit"].Value = ldcAllocAmount;
                                sqlComm.Parameters["@NetAmount"].Value = ldcAllocAmount;
                                sqlComm.Parameters["@VATAmount"].Value = 0;
                                sqlComm.Parameters["@GrossAmount"].Value = ldcAllocAmount;
                                sqlComm.Parameters["@DiscAmount"].Value = ldcDiscount3;
                                sqlComm.Parameters["@AllocAmount"].Value = ldcAllocAmount;
                                sqlComm.Parameters["@ConvDebit"].Value = 0;
                                sqlComm.Parameters["@ConvCredit"].Value = ldcAllocAmount;
                                sqlComm.Parameters["@ConvNetAmount"].Value = ldcAllocAmount;
                                sqlComm.Parameters["@ConvVatAmount"].Value = 0;
                                sqlComm.Parameters["@ConvGrossAmount"].Value = ldcAllocAmount;
                                sqlComm.Parameters["@ConvGrossAmount1"].Value = ldcAllocAmount;
                                sqlComm.Parameters["@ConversionRate"].Value = conversionRate;

                                sqlComm.ExecuteNonQuery();
                            }
                            else
                            {
                                // Inserts a new payment Control line for this cost centre. It
                                // carries the credit, the discount share and the allocated share,
                                // with an empty narration. It uses the payment's NominalID and
                                // lintAnalysisID in their own columns.
                                strSQL = "INSERT INTO Journal (TranID, DocNo, DocDate, RefNo, TranDate, PeriodNo, ";
                                strSQL = strSQL + "TranType, TranSubType, SupplierID, NominalID, AnalysisID, CostCentreID, ";
                                strSQL = strSQL + "Debit, Credit, NetAmount, VATAmount, GrossAmount,DiscAmount,AllocAmount, VATID, ";
                                strSQL = strSQL + "VATRefID, VATCode, VATRate, Narration, ";
                                strSQL = strSQL + "ConvDebit, ConvCredit, ConvNetAmount, ConvVatAmount, ConvGrossAmount, ConvGrossAmount1,ConversionRate, YearFlag, CreatedBy, ";
                                strSQL = strSQL + "CreatedOn,ReconcileDate,Reconciled) ";
                                strSQL = strSQL + "Values (@TranID, @DocNo, @DocDate, @RefNo, @TranDate, @PeriodNo, ";
                                strSQL = strSQL + "@TranType, @TranSubType, @SupplierID, @NominalID, @AnalysisID, @CostCentreID, ";
                                strSQL = strSQL + "@Debit, @Credit, @NetAmount, @VATAmount, @GrossAmount,@DiscAmount,@AllocAmount, @VATID, ";
                                strSQL = strSQL + "@VATRefID, @VATCode, @VATRate, @Narration, ";
                                strSQL = strSQL + "@ConvDebit, @ConvCredit, @ConvNetAmount, @ConvVatAmount, @ConvGrossAmount, @ConvGrossAmount1,@ConversionRate, @YearFlag, @CreatedBy, ";
                                strSQL = strSQL + "@CreatedOn,@ReconcileDate,@Reconciled) ";

                                sqlComm.CommandText = strSQL;
                                sqlComm.Parameters.Clear();

                                sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                                sqlComm.Parameters.Add(new SqlParameter("@DocNo", SqlDbType.VarChar));
                                sqlComm.Parameters.Add(new SqlParameter("@DocDate", SqlDbType.DateTime));
                                sqlComm.Parameters.Add(new SqlParameter("@RefNo", SqlDbType.VarChar));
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
                                sqlComm.Parameters.Add(new SqlParameter("@DiscAmount", SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@AllocAmount", SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@VATID", SqlDbType.Int));
                                sqlComm.Parameters.Add(new SqlParameter("@VATRefID", SqlDbType.Int));
                                sqlComm.Parameters.Add(new SqlParameter("@VATCode", SqlDbType.VarChar));
                                sqlComm.Parameters.Add(new SqlParameter("@VATRate", SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@Narration", SqlDbType.VarChar));
                                sqlComm.Parameters.Add(new SqlParameter("@ConvDebit", SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@ConvCredit", SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@ConvNetAmount", SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@ConvGrossAmount", SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@ConvGrossAmount1", SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@ConversionRate", SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@ConvVatAmount", SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@YearFlag", SqlDbType.VarChar));
                                sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
                                sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
                                sqlComm.Parameters.Add(new SqlParameter("@Reconciled", SqlDbType.VarChar));
                                sqlComm.Parameters.Add(new SqlParameter("@ReconcileDate", SqlDbType.DateTime));

                                sqlComm.Parameters["@TranID"].Value = lintTranID;
                                sqlComm.Parameters["@DocNo"].Value = strDocNo;
                                sqlComm.Parameters["@DocDate"].Value = ldtTranDate;
                                sqlComm.Parameters["@RefNo"].Value = strRefNo;
                                sqlComm.Parameters["@TranDate"].Value = ldtTranDate;
                                sqlComm.Parameters["@PeriodNo"].Value = lintPeriod;
                                sqlComm.Parameters["@TranType"].Value = "Payment";
                                sqlComm.Parameters["@TranSubType"].Value = "Control";
                                sqlComm.Parameters["@SupplierID"].Value = lintSupplierID;
                                sqlComm.Parameters["@NominalID"].Value = lintNominalID;
                                sqlComm.Parameters["@AnalysisID"].Value = lintAnalysisID;
                                sqlComm.Parameters["@CostCentreID"].Value = lintCostCentreID;
                                sqlComm.Parameters["@Debit"].Value = 0;
                                sqlComm.Parameters["@Credit"].Value = ldcAllocAmount;
                                sqlComm.Parameters["@NetAmount"].Value = ldcAllocAmount;
                                sqlComm.Parameters["@VATAmount"].Value = 0;
                                sqlComm.Parameters["@GrossAmount"].Value = ldcAllocAmount;
                                sqlComm.Parameters["@DiscAmount"].Value = ldcDiscount3;
                                sqlComm.Parameters["@AllocAmount"].Value = ldcAllocAmount;
                                sqlComm.Parameters["@VATID"].Value = 0;
                                sqlComm.Parameters["@VATRefID"].Value = 0;
                                sqlComm.Parameters["@VATCode"].Value = "";
                                sqlComm.Parameters["@VATRate"].Value = 0;
                                sqlComm.Parameters["@Narration"].Value = "";
                                sqlComm.Parameters["@ConvDebit"].Value = 0;
                                sqlComm.Parameters["@ConvCredit"].Value = ldcAllocAmount;
                                sqlComm.Parameters["@ConvNetAmount"].Value = ldcAllocAmount;
                                sqlComm.Parameters["@ConvVatAmount"].Value = 0;
                                sqlComm.Parameters["@ConvGrossAmount"].Value = ldcAllocAmount;
                                sqlComm.Parameters["@ConvGrossAmount1"].Value = ldcAllocAmount;
                                sqlComm.Parameters["@ConversionRate"].Value = conversionRate;
                                sqlComm.Parameters["@YearFlag"].Value = strYearFlag;
                                sqlComm.Parameters["@CreatedBy"].Value = intUserID;
                                sqlComm.Parameters["@CreatedOn"].Value = DateTime.Today;
                                if (ldtReconcile == DateTime.MinValue)
                                {
                                    sqlComm.Parameters["@ReconcileDate"].Value = DBNull.Value;
                                }
                                else
                                {
                                    sqlComm.Parameters["@ReconcileDate"].Value = ldtReconcile;
                                }
                                sqlComm.Parameters["@Reconciled"].Value = strReconcile;

                                sqlComm.ExecuteNonQuery();
                            }

                            // While the allocation is smaller than the suspense amount, each cost
                            // centre's share is moved out of suspense. Both the suspense Control
                            // line and the suspense Analysis line are reduced, so the payment
                            // stays balanced. The comparison uses the converted AllocAmount
                            // against ldcFNAmount.
                            if (Round(AllocAmount / converrate, 2) < ldcFNAmount)
                            {
                                // Takes this cost centre's share off the credit of the suspense
                                // Control line, then the same share off the debit of the suspense
                                // Analysis line. This runs once per non-suspense row, each time
                                // with that row's share. For example, a suspense amount of 1000
                                // with shares of 300 and 200 is left at 500.
                                strSQL = "UPDATE Journal SET NetAmount = NetAmount - @NetAmount, ";
                                strSQL = strSQL + "GrossAmount = GrossAmount - @GrossAmount, ConvGrossAmount = ConvGrossAmount - @ConvGrossAmount, ConvGrossAmount1 = ConvGrossAmount1 - @ConvGrossAmount1,ConversionRate=@ConversionRate, Credit = Credit - @Credit, ConvCredit = ConvCredit - @ConvCredit ";
                                strSQL = strSQL + "WHERE TranID = @TranID AND TranType = 'Payment' ";
                                strSQL = strSQL + "AND TranSubType = 'Control' AND CostCentreID = @CostCentreID ";

                                sqlComm.CommandText = strSQL;
                                sqlComm.Parameters.Clear();

                                sqlComm.Parameters.Add(new SqlParameter("@NetAmount", SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@GrossAmount", SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@ConvGrossAmount", SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@ConvGrossAmount1", SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@ConversionRate", SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@Credit", SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@ConvCredit", SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                                sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));

                                sqlComm.Parameters["@NetAmount"].Value = ldcAllocAmount;
                                sqlComm.Parameters["@GrossAmount"].Value = ldcAllocAmount;
                                sqlComm.Parameters["@ConvGrossAmount"].Value = ldcAllocAmount;
                                sqlComm.Parameters["@ConvGrossAmount1"].Value = ldcAllocAmount;
                                sqlComm.Parameters["@ConversionRate"].Value = conversionRate;
                                sqlComm.Parameters["@Credit"].Value = ldcAllocAmount;
                                sqlComm.Parameters["@ConvCredit"].Value = ldcAllocAmount;
                                sqlComm.Parameters["@TranID"].Value = lintTranID;
                                sqlComm.Parameters["@CostCentreID"].Value = SuspenseCostCentreID;

                                sqlComm.ExecuteNonQuery();

                                strSQL = "UPDATE Journal SET NetAmount = NetAmount - @NetAmount, ";
                                strSQL = strSQL + "GrossAmount = GrossAmount - @GrossAmount, ConvGrossAmount = ConvGrossAmount - @ConvGrossAmount,ConvGrossAmount1 = ConvGrossAmount1 - @ConvGrossAmount1,ConversionRate=@ConversionRate, Debit = Debit - @Debit, ConvDebit = ConvDebit - @ConvDebit  ";
                                strSQL = strSQL + "WHERE TranID = @TranID AND TranType = 'Payment' ";
                                strSQL = strSQL + "AND TranSubType = 'Analysis' AND CostCentreID = @CostCentreID ";

                                sqlComm.CommandText = strSQL;
                                sqlComm.Parameters.Clear();

                                sqlComm.Parameters.Add(new SqlParameter("@NetAmount", SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@GrossAmount", SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@ConvGrossAmount", SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@ConvGrossAmount1", SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@ConversionRate", SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@Debit", SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@ConvDebit", SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                                sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));

                                sqlComm.Parameters["@NetAmount"].Value = ldcAllocAmount;
                                sqlComm.Parameters["@GrossAmount"].Value = ldcAllocAmount;
                                sqlComm.Parameters["@ConvGrossAmount"].Value = ldcAllocAmount;
                                sqlComm.Parameters["@ConvGrossAmount1"].Value = ldcAllocAmount;
                                sqlComm.Parameters["@ConversionRate"].Value = conversionRate;
                                sqlComm.Parameters["@Debit"].Value = ldcAllocAmount;
                                sqlComm.Parameters["@ConvDebit"].Value = ldcAllocAmount;
                                sqlComm.Parameters["@TranID"].Value = lintTranID;
                                sqlComm.Parameters["@CostCentreID"].Value = SuspenseCostCentreID;

                                sqlComm.ExecuteNonQuery();
                            }
                            else
                            {
                                // When the converted allocation reaches or exceeds ldcFNAmount,
                                // both suspense lines of the payment are deleted. A later
                                // iteration's delete then matches nothing. When no suspense
                                // Analysis line was found, ldcFNAmount is 0, so any positive
                                // allocation lands here.
                                strSQL = "DELETE FROM JOURNAL WHERE  ";
                                strSQL = strSQL + "TranID = @TranID AND TranType = 'Payment' ";
                                strSQL = strSQL + "AND TranSubType IN ('Control', 'Analysis') ";
                                strSQL = strSQL + "AND CostCentreID = @CostCentreID ";

                                sqlComm.CommandText = strSQL;
                                sqlComm.Parameters.Clear();

                                sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                                sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                                sqlComm.Parameters["@TranID"].Value = lintTranID;
                                sqlComm.Parameters["@CostCentreID"].Value = SuspenseCostCentreID;

                                sqlComm.ExecuteNonQuery();
                            }
                        }
                    }
                }

                // Checks for an existing link between this invoice and this payment. A repeat call
                // for the same pair then adds to that row instead of creating a second one.
                strSQL = "SELECT * FROM Allocation WHERE DocID = @DocID ";
                strSQL = strSQL + "AND AdjID = @AdjID AND AdjTranType = 'Payment'";

                sqlComm.CommandText = strSQL;
                sqlComm.Parameters.Clear();

                sqlComm.Parameters.Add(new SqlParameter("@DocID", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@AdjID", SqlDbType.Int));

                sqlComm.Parameters["@DocID"].Value = InvoiceID;
                sqlComm.Parameters["@AdjID"].Value = PaymentID;
                dbRead = sqlComm.ExecuteReader();

                if (dbRead.Read())
                {
                    boolExist = true;
                }
                dbRead.Close();

                if (boolExist == false)
                {
                    // New link row. It stores the caller's unconverted amount and discount, the
                    // invoice's TranType and date, and the payment's date.
                    strSQL = "INSERT INTO Allocation (DocID, DocTranType, DocTranDate, AdjID, ";
                    strSQL = strSQL + "AdjTranType, AdjTranDate, Amount, Discount, CreatedBy, CreatedOn) ";
                    strSQL = strSQL + "VALUES (@DocID, @DocTranType, @DocTranDate, @AdjID, ";
                    strSQL = strSQL + "@AdjTranType, @AdjTranDate, @Amount, @Discount, @CreatedBy, @CreatedOn) ";

                    sqlComm.CommandText = strSQL;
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
                    sqlComm.Parameters["@DocTranDate"].Value = ldtReconDate;
                    sqlComm.Parameters["@AdjID"].Value = PaymentID;
                    sqlComm.Parameters["@AdjTranType"].Value = "Payment";
                    sqlComm.Parameters["@AdjTranDate"].Value = ldtTranDate;
                    sqlComm.Parameters["@Amount"].Value = AllocAmount;
                    sqlComm.Parameters["@Discount"].Value = DiscountAmount;
                    sqlComm.Parameters["@CreatedBy"].Value = intUserID;
                    sqlComm.Parameters["@CreatedOn"].Value = DateTime.Today;

                    sqlComm.ExecuteNonQuery();
                }
                else
                {
                    // Adds to the existing link row. This statement also filters on DocTranType,
                    // which the existence check did not.
                    strSQL = "UPDATE Allocation SET Amount = Amount + @Amount,  ";
                    strSQL = strSQL + "Discount = Discount + @Discount WHERE DocID = @DocID ";
                    strSQL = strSQL + "AND DocTranType = @DocTranType AND AdjID = @AdjID  ";
                    strSQL = strSQL + "AND AdjTranType = 'Payment'";

                    sqlComm.CommandText = strSQL;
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
                }

                // Adds to the invoice row. DiscAmount grows by the discount, and AllocAmount grows
                // by discount plus allocation. For example, a discount of 10 and an allocation of
                // 490 add 500, or -500 when boolCredit is set.
                strSQL = "UPDATE Journal SET DiscAmount = DiscAmount + @DiscAmount,AllocAmount = AllocAmount + @AllocAmount ";
                strSQL = strSQL + "WHERE ID = @ID ";

                if (strUseCostCentre == "Yes")
                {
                    // In cost-centre mode, an invoice row in the suspense cost centre is left
                    // unchanged.
                    strSQL = strSQL + "And CostCentreID <> @CostCentreID ";
                }

                sqlComm.CommandText = strSQL;
                sqlComm.Parameters.Clear();

                sqlComm.Parameters.Add(new SqlParameter("@DiscAmount", SqlDbType.Float));
                if (boolCredit)
                    sqlComm.Parameters["@DiscAmount"].Value = -1 * DiscountAmount;
                else
                    sqlComm.Parameters["@DiscAmount"].Value = DiscountAmount;
                sqlComm.Parameters.Add(new SqlParameter("@AllocAmount", SqlDbType.Float));
                if (boolCredit)
                    sqlComm.Parameters["@AllocAmount"].Value = -1 * (DiscountAmount + AllocAmount);
                else
                    sqlComm.Parameters["@AllocAmount"].Value = DiscountAmount + AllocAmount;

                sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                sqlComm.Parameters["@ID"].Value = InvoiceID;
                if (strUseCostCentre == "Yes")
                {
                    sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                    sqlComm.Parameters["@CostCentreID"].Value = SuspenseCostCentreID;
                }
                sqlComm.ExecuteNonQuery();

                if (strUseCostCentre == "Yes")
                {
                    // Adds each invoice Control line's pro-rata part of the unconverted discount
                    // and of discount plus allocation, signed like the invoice row. For example, a
                    // line of 600 on an invoice of 1000 with a discount of 10 and an allocation of
                    // 490 gets 6 and 300. No remainder goes to a last line here, so rounded parts
                    // can differ from the totals by a few cents.
                    foreach (System.Data.DataRow row in dTable.Rows)
                    {
                        strSQL = "UPDATE Journal SET DiscAmount = DiscAmount + @DiscAmount,AllocAmount = AllocAmount + @AllocAmount ";
                        strSQL = strSQL + "WHERE ID = @ID ";

                        if (strUseCostCentre == "Yes")
                        {
                            strSQL = strSQL + "And CostCentreID <> @CostCentreID ";
                        }

                        sqlComm.CommandText = strSQL;
                        sqlComm.Parameters.Clear();

                        sqlComm.Parameters.Add(new SqlParameter("@DiscAmount", SqlDbType.Float));
                        if (boolCredit)
                            sqlComm.Parameters["@DiscAmount"].Value = -1 * Round((Convert.ToDouble(row["Amount"]) * DiscountAmount) / ldcTotalAmount, 2);
                        else
                            sqlComm.Parameters["@DiscAmount"].Value = Round((Convert.ToDouble(row["Amount"]) * DiscountAmount) / ldcTotalAmount, 2);
                        sqlComm.Parameters.Add(new SqlParameter("@AllocAmount", SqlDbType.Float));
                        if (boolCredit)
                            sqlComm.Parameters["@AllocAmount"].Value = -1 * Round((Convert.ToDouble(row["Amount"]) * (DiscountAmount + AllocAmount)) / ldcTotalAmount, 2);
                        else
                            sqlComm.Parameters["@AllocAmount"].Value = Round((Convert.ToDouble(row["Amount"]) * (DiscountAmount + AllocAmount)) / ldcTotalAmount, 2);

                        sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                        sqlComm.Parameters["@ID"].Value = Convert.ToInt32(row["ID"]);
                        if (strUseCostCentre == "Yes")
                        {
                            sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                            sqlComm.Parameters["@CostCentreID"].Value = SuspenseCostCentreID;
                        }
                        sqlComm.ExecuteNonQuery();
                    }

                    // dTable is not needed after this loop; the catch block disposes it if an
                    // exception occurs first.
                    dTable.Dispose();
                }
                else
                {
                    // Without cost centres, every Control line of the invoice gets the full
                    // unsigned discount and allocation. Here AllocAmount does not include the
                    // discount, unlike the update on the invoice row.
                    strSQL = "UPDATE Journal SET DiscAmount = DiscAmount + @DiscAmount,AllocAmount = AllocAmount + @AllocAmount ";
                    strSQL = strSQL + "WHERE TranID = @TranID AND TranType = @TranType AND TranSubType = 'Control' ";

                    sqlComm.CommandText = strSQL;
                    sqlComm.Parameters.Clear();

                    sqlComm.Parameters.Add(new SqlParameter("@DiscAmount", SqlDbType.Float));
                    sqlComm.Parameters["@DiscAmount"].Value = DiscountAmount;
                    sqlComm.Parameters.Add(new SqlParameter("@AllocAmount", SqlDbType.Float));
                    sqlComm.Parameters["@AllocAmount"].Value = AllocAmount;
                    sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                    sqlComm.Parameters["@TranID"].Value = lintStkAdjID;
                    sqlComm.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
                    sqlComm.Parameters["@TranType"].Value = strTranType;
                    sqlComm.ExecuteNonQuery();
                }

                // Adds the unconverted discount and allocation to the payment row. In cost-centre
                // mode, a payment row in the suspense cost centre is skipped.
                strSQL = "UPDATE Journal SET DiscAmount = DiscAmount + @DiscAmount,AllocAmount = AllocAmount + @AllocAmount ";
                strSQL = strSQL + "WHERE ID = @ID ";

                if (strUseCostCentre == "Yes")
                {
                    strSQL = strSQL + "and CostCentreID <> @CostCentreID ";
                }

                sqlComm.CommandText = strSQL;
                sqlComm.Parameters.Clear();

                sqlComm.Parameters.Add(new SqlParameter("@DiscAmount", SqlDbType.Float));
                sqlComm.Parameters["@DiscAmount"].Value = DiscountAmount;
                sqlComm.Parameters.Add(new SqlParameter("@AllocAmount", SqlDbType.Float));
                sqlComm.Parameters["@AllocAmount"].Value = AllocAmount;
                sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                sqlComm.Parameters["@ID"].Value = PaymentID;
                if (strUseCostCentre == "Yes")
                {
                    sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                    sqlComm.Parameters["@CostCentreID"].Value = SuspenseCostCentreID;
                }
                sqlComm.ExecuteNonQuery();

                // Only the exact value "No" reaches this step, which adds the allocation to every
                // Control line of the payment.
                if (strUseCostCentre == "No")
                {
                    strSQL = "UPDATE Journal SET AllocAmount = AllocAmount + @AllocAmount ";
                    strSQL = strSQL + "WHERE TranID = @TranID AND TranType = 'Payment' AND TranSubType = 'Control' ";


                    sqlComm.CommandText = strSQL;
                    sqlComm.Parameters.Clear();

                    sqlComm.Parameters.Add(new SqlParameter("@AllocAmount", SqlDbType.Float));
                    sqlComm.Parameters["@AllocAmount"].Value = AllocAmount;
                    sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                    sqlComm.Parameters["@TranID"].Value = lintTranID;
                    sqlComm.ExecuteNonQuery();
                }

                // Commits and releases the connection only when this method opened the
                // transaction. Otherwise the caller's transaction stays open and uncommitted.
                if (!boolInTran)
                {
                    sqlTran.Commit();

                    sqlComm.Dispose();
                    sqlConn.Close();
                }

                Cursor.Current = Cursors.Default;
                return true;
            }
            catch (Exception Ex)
            {
                // Any failure in any step lands here. strErrMsg keeps the full exception text for
                // the caller to show or log.
                strErrMsg = Ex.ToString();
                if (dTable != null)
                    dTable.Dispose();

                if (dbRead != null && !dbRead.IsClosed)
                {
                    dbRead.Close();
                }

                // With the caller's transaction, nothing is rolled back or closed here, so the
                // caller must roll back when this returns false.
                if (!boolInTran)
                {
                    // SqlTransaction.Connection becomes null once the transaction has completed,
                    // so Rollback is attempted only on a transaction that is still active.
                    if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();

                    if (sqlComm != null) sqlComm.Dispose();
                    sqlConn.Close();
                }

                Cursor.Current = Cursors.Default;
                return false;
            }
        }
    }
}
