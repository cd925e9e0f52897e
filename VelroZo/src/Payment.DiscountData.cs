/*
 * Posts one cost-centre share of a payment discount into the Journal table as a matched pair of
 * 'Payment'/'Analysis' rows: one credits the discount account in intDiscountID and one debits the
 * account in intAnalysisID, each naming the other account in its AnalysisID column. The method
 * takes the other row values from fields of the partial Payment class (transaction id, cheque
 * number, dates, period, supplier, user, conversion rate) and writes through the shared sqlConn,
 * sqlTran and sqlComm. When boolInTran is false it opens, commits and closes its own transaction;
 * when true it runs inside the caller's transaction and leaves commit, rollback and cleanup to the
 * caller. For a supplier payment, repeated calls for the same cost centre add onto the existing
 * pair instead of inserting again. After each leg, when boolRelateUser is set, the account balance
 * is adjusted through Functions.UpdateNomAnalBalance.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms; 


namespace VelroZo
{
    public partial class Payment
    {
#region "Miscellaneous Member Functions"

        /// <summary>
        /// Returns true after both legs are written, and committed when the method owns the
        /// transaction; returns false on any exception, with the full exception text left in
        /// strErrMsg. SplitDiscountAmount is posted as given: nothing rejects zero or negative
        /// values, so zero writes or adds zeros and a negative amount is posted with its sign.
        /// strYearFlag must not be null, because every write trims it and the resulting exception
        /// ends in the false path.
        /// </summary>
        private bool InsertDiscountData(double SplitDiscountAmount, int CostCentreID, string strYearFlag)
        {
            string strSQL;
            // Row count from the supplier-path lookup. It stays 0 when there is no supplier, and
            // the same value later decides insert or update for the debit leg too.
            int intRecords = 0;
            // Declared outside the try so the catch can close a reader left open by a failed
            // lookup.
            SqlDataReader sdr = null;

            // The wait cursor is set back to Default on both the success exit and the failure
            // exit.
            Cursor.Current = Cursors.WaitCursor;

            try
            {

                // Only when no outer transaction is active does the method build its own
                // connection, transaction and command. Otherwise sqlComm must already be bound to
                // the open sqlConn and the caller's sqlTran, or every command below fails.
                if (!boolInTran)
                {
                    // Opening a SqlConnection that is already open throws, so a connection left
                    // open elsewhere is closed first and then reopened.
                    if (sqlConn.State == ConnectionState.Open)
                    {
                        sqlConn.Close();
                    }
                    sqlConn.Open();

                    // Every command from here to the commit runs in this one transaction, so the
                    // credit row, the debit row and both balance updates are kept or discarded
                    // together.
                    sqlTran = sqlConn.BeginTransaction();
                    // A new command is created and bound to the transaction, because SQL Server
                    // rejects a command on a connection with a pending local transaction unless
                    // the command carries that transaction.
                    sqlComm = new SqlCommand();
                    sqlComm.Connection = sqlConn;
                    sqlComm.Transaction = sqlTran;
                }

                // With a supplier, the pair of rows is keyed by transaction and cost centre and
                // accumulated. Without one (intSupplierID zero or negative), each call inserts a
                // new pair.
                if (intSupplierID > 0)
                {
                    // COUNT always returns one row, so TotRec is 0 rather than missing when
                    // nothing matches.
                    strSQL = "SELECT Count(ID) TotRec FROM Journal WHERE TranID = @TranID ";
                    strSQL += "AND TranType = 'Payment' AND TranSubType = 'Analysis' ";
                    // The OR matches both legs of an existing pair: the credit row holds the
                    // discount id in NominalID and the debit row holds it in AnalysisID, so a
                    // complete pair counts as 2. The count is taken once, before either leg is
                    // written, because after the credit insert below it would no longer be 0 for
                    // the debit leg.
                    strSQL += "AND (NominalID = @DiscountID OR AnalysisID = @DiscountID) ";
                    strSQL += "AND CostCentreID = @CostCentreID ";

                    sqlComm.CommandText = strSQL;
                    // sqlComm is reused for every statement, so its parameter list is cleared and
                    // rebuilt before each one.
                    sqlComm.Parameters.Clear();
                    sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                    sqlComm.Parameters["@TranID"].Value = intTranID;
                    sqlComm.Parameters.Add(new SqlParameter("@DiscountID", SqlDbType.Int));
                    sqlComm.Parameters["@DiscountID"].Value = intDiscountID;
                    sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                    sqlComm.Parameters["@CostCentreID"].Value = CostCentreID;
                    sdr = sqlComm.ExecuteReader();

                    if (sdr.Read())
                        intRecords = Convert.ToInt32(sdr["TotRec"]);

                    // The reader still holds the connection, and without this close the next
                    // command on sqlComm would fail because a reader is open.
                    sdr.Close();

                    // Example: the first call for cost centre 3 with 10.00 finds 0 and inserts a
                    // credit row of 10.00. A second call for the same transaction and cost centre
                    // with 5.00 finds 2 and adds 5.00 to that row, making it 15.00.
                    if (intRecords <= 0)
                    {
                        // The column order here differs from the later inserts, with
                        // ConversionRate placed before CreatedBy, but values bind by parameter
                        // name, so the order has no effect.
                        strSQL = "INSERT INTO Journal (TranID, DocNo, DocDate, RefNo, PayType, TranDate, PeriodNo, ";
                        strSQL += "TranType, TranSubType, SupplierID, NominalID, AnalysisID, CostCentreID, ";
                        strSQL += "Debit, Credit, NetAmount, VATAmount, GrossAmount, DiscAmount, ";
                        strSQL += "VATID, VATRefID, VATCode, VATRate, Narration,ConversionRate, CreatedBy, ";
                        strSQL += "CreatedOn,YearFlag) ";
                        strSQL += "Values (@TranID, @DocNo, @DocDate, @RefNo, @PayType, @TranDate, @PeriodNo, ";
                        strSQL += "@TranType, @TranSubType, @SupplierID, @NominalID, @AnalysisID, @CostCentreID, ";
                        strSQL += "@Debit, @Credit, @NetAmount, @VATAmount, @GrossAmount, @DiscAmount, ";
                        strSQL += "@VATID, @VATRefID, @VATCode, @VATRate, @Narration,@ConversionRate, @CreatedBy, ";
                        strSQL += "@CreatedOn,@YearFlag) ";

                        sqlComm.CommandText = strSQL;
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
                        sqlComm.Parameters.Add(new SqlParameter("@DiscAmount", SqlDbType.Float));
                        sqlComm.Parameters.Add(new SqlParameter("@VATID", SqlDbType.Int));
                        sqlComm.Parameters.Add(new SqlParameter("@VATRefID", SqlDbType.Int));
                        sqlComm.Parameters.Add(new SqlParameter("@VATCode", SqlDbType.VarChar));
                        sqlComm.Parameters.Add(new SqlParameter("@VATRate", SqlDbType.Float));
                        sqlComm.Parameters.Add(new SqlParameter("@Narration", SqlDbType.VarChar));
                        sqlComm.Parameters.Add(new SqlParameter("@ConversionRate", SqlDbType.Float));
                        sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
                        sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
                        sqlComm.Parameters.Add(new SqlParameter("@YearFlag", SqlDbType.VarChar));

                        sqlComm.Parameters["@TranID"].Value = intTranID;
                        sqlComm.Parameters["@DocNo"].Value = strChequeNo;

                        // Convert.ToDateTime(null) gives DateTime.MinValue, so an unset dtTranDate
                        // is stored as SQL NULL instead of a date that falls below the range of
                        // SQL Server's datetime type.
                        if (dtTranDate == Convert.ToDateTime(null))
                        {
                            sqlComm.Parameters["@DocDate"].Value = DBNull.Value;
                        }
                        else
                        {
                            sqlComm.Parameters["@DocDate"].Value = dtTranDate;
                        }

                        sqlComm.Parameters["@RefNo"].Value = strRefNo;
                        sqlComm.Parameters["@PayType"].Value = strPayType;

                        // TranDate is filled from the same dtTranDate as DocDate, under the same
                        // NULL rule.
                        if (dtTranDate == Convert.ToDateTime(null))
                        {
                            sqlComm.Parameters["@TranDate"].Value = DBNull.Value;
                        }
                        else
                        {
                            sqlComm.Parameters["@TranDate"].Value = dtTranDate;
                        }

                        sqlComm.Parameters["@PeriodNo"].Value = intPeriodNo;
                        sqlComm.Parameters["@TranType"].Value = "Payment";
                        sqlComm.Parameters["@TranSubType"].Value = "Analysis";
                        sqlComm.Parameters["@SupplierID"].Value = intSupplierID;
                        // On the credit row, NominalID is the discount account and AnalysisID is
                        // the counter account. This is the layout that the lookup's NominalID test
                        // and the later UPDATE match on.
                        sqlComm.Parameters["@NominalID"].Value = intDiscountID;
                        sqlComm.Parameters["@AnalysisID"].Value = intAnalysisID;
                        sqlComm.Parameters["@CostCentreID"].Value = CostCentreID;
                        // The credit row carries the amount in Credit, NetAmount and GrossAmount
                        // alike, with Debit, VAT and discount columns set to zero.
                        sqlComm.Parameters["@Debit"].Value = 0;
                        sqlComm.Parameters["@Credit"].Value = SplitDiscountAmount;
                        sqlComm.Parameters["@NetAmount"].Value = SplitDiscountAmount;
                        sqlComm.Parameters["@VATAmount"].Value = 0;
                        sqlComm.Parameters["@GrossAmount"].Value = SplitDiscountAmount;
                        sqlComm.Parameters["@DiscAmount"].Value = 0;
                        sqlComm.Parameters["@VATID"].Value = 0;
                        sqlComm.Parameters["@VATRefID"].Value = 0;
                        // The VAT fields and the narration are written as zero or empty rather
                        // than NULL.
                        sqlComm.Parameters["@VATCode"].Value = "";
                        sqlComm.Parameters["@VATRate"].Value = 0;
                        sqlComm.Parameters["@Narration"].Value = "";
                        sqlComm.Parameters["@ConversionRate"].Value = ConversionRate;
                        sqlComm.Parameters["@CreatedBy"].Value = intUserID;
                        // DateTime.Today stamps only the date part, with the time at midnight.
                        sqlComm.Parameters["@CreatedOn"].Value = DateTime.Today;
                        // The year flag is stored trimmed. A null strYearFlag throws here and
                        // sends the call to the catch.
                        sqlComm.Parameters["@YearFlag"].Value = strYearFlag.Trim();
                        sqlComm.ExecuteNonQuery();

                    }
                    else
                    {
                        // For an existing credit row, the amounts are added to what is stored,
                        // while YearFlag and ConversionRate are overwritten with this call's
                        // values.
                        strSQL = "UPDATE Journal SET Debit = Debit + @Debit, Credit = Credit + @Credit, ";
                        strSQL += "NetAmount = NetAmount + @NetAmount, VATAmount = VATAmount + @VATAmount, ";
                        strSQL += "GrossAmount = GrossAmount + @GrossAmount, DiscAmount = DiscAmount + @DiscAmount,YearFlag=@YearFlag,ConversionRate=@ConversionRate ";
                        strSQL += "WHERE TranID = @TranID AND TranType = 'Payment' AND TranSubType = 'Analysis' ";
                        // This WHERE matches on NominalID only, so it updates the credit row of
                        // the pair and not the debit row, which holds the discount id in
                        // AnalysisID.
                        strSQL += "AND NominalID = @NominalID AND CostCentreID = @CostCentreID ";

                        sqlComm.CommandText = strSQL;
                        sqlComm.Parameters.Clear();
                        sqlComm.Parameters.Add(new SqlParameter("@Debit", SqlDbType.Float));
                        sqlComm.Parameters.Add(new SqlParameter("@Credit", SqlDbType.Float));
                        sqlComm.Parameters.Add(new SqlParameter("@NetAmount", SqlDbType.Float));
                        sqlComm.Parameters.Add(new SqlParameter("@VATAmount", SqlDbType.Float));
                        sqlComm.Parameters.Add(new SqlParameter("@GrossAmount", SqlDbType.Float));
                        sqlComm.Parameters.Add(new SqlParameter("@DiscAmount", SqlDbType.Float));
                        sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                        sqlComm.Parameters.Add(new SqlParameter("@NominalID", SqlDbType.Int));
                        sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                        sqlComm.Parameters.Add(new SqlParameter("@YearFlag", SqlDbType.VarChar));
                        sqlComm.Parameters.Add(new SqlParameter("@ConversionRate", SqlDbType.Float));
                        // Adding 0 leaves the Debit, VAT and discount columns unchanged; only
                        // Credit, NetAmount and GrossAmount grow by the split amount.
                        sqlComm.Parameters["@Debit"].Value = 0;
                        sqlComm.Parameters["@Credit"].Value = SplitDiscountAmount;
                        sqlComm.Parameters["@NetAmount"].Value = SplitDiscountAmount;
                        sqlComm.Parameters["@VATAmount"].Value = 0;
                        sqlComm.Parameters["@GrossAmount"].Value = SplitDiscountAmount;
                        sqlComm.Parameters["@DiscAmount"].Value = 0;
                        sqlComm.Parameters["@TranID"].Value = intTranID;
                        sqlComm.Parameters["@NominalID"].Value = intDiscountID;
                        sqlComm.Parameters["@CostCentreID"].Value = CostCentreID;
                        sqlComm.Parameters["@YearFlag"].Value = strYearFlag.Trim();
                        sqlComm.Parameters["@ConversionRate"].Value = ConversionRate;
                        
                        sqlComm.ExecuteNonQuery();
                    }
                }
                else
                {
                    // With no supplier, a new credit row is inserted on every call, even for a
                    // cost centre already posted in this transaction.
                    strSQL = "INSERT INTO Journal (TranID, DocNo, DocDate, RefNo, PayType, TranDate, PeriodNo, ";
                    strSQL += "TranType, TranSubType, SupplierID, NominalID, AnalysisID, CostCentreID, ";
                    strSQL += "Debit, Credit, NetAmount, VATAmount, GrossAmount, DiscAmount, ";
                    strSQL += "VATID, VATRefID, VATCode, VATRate, Narration, CreatedBy, ";
                    strSQL += "CreatedOn,YearFlag,ConversionRate) ";
                    strSQL += "Values (@TranID, @DocNo, @DocDate, @RefNo, @PayType, @TranDate, @PeriodNo, ";
                    strSQL += "@TranType, @TranSubType, @SupplierID, @NominalID, @AnalysisID, @CostCentreID, ";
                    strSQL += "@Debit, @Credit, @NetAmount, @VATAmount, @GrossAmount, @DiscAmount, ";
                    strSQL += "@VATID, @VATRefID, @VATCode, @VATRate, @Narration, @CreatedBy, ";
                    strSQL += "@CreatedOn,@YearFlag,@ConversionRate) ";

                    sqlComm.CommandText = strSQL;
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
                    sqlComm.Parameters.Add(new SqlParameter("@DiscAmount", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@VATID", SqlDbType.Int));
                    sqlComm.Parameters.Add(new SqlParameter("@VATRefID", SqlDbType.Int));
                    sqlComm.Parameters.Add(new SqlParameter("@VATCode", SqlDbType.VarChar));
                    sqlComm.Parameters.Add(new SqlParameter("@VATRate", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@Narration", SqlDbType.VarChar));
                    sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
                    sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
                    sqlComm.Parameters.Add(new SqlParameter("@YearFlag", SqlDbType.VarChar));
                    sqlComm.Parameters.Add(new SqlParameter("@ConversionRate", SqlDbType.Float));
                    sqlComm.Parameters["@TranID"].Value = intTranID;
                    sqlComm.Parameters["@DocNo"].Value = strChequeNo;

                    if (dtTranDate == Convert.ToDateTime(null))
                    {
                        sqlComm.Parameters["@DocDate"].Value = DBNull.Value;
                    }
                    else
                    {
                        sqlComm.Parameters["@DocDate"].Value = dtTranDate;
                    }

                    sqlComm.Parameters["@RefNo"].Value = strRefNo;
                    sqlComm.Parameters["@PayType"].Value = strPayType;

                    if (dtTranDate == Convert.ToDateTime(null))
                    {
                        sqlComm.Parameters["@TranDate"].Value = DBNull.Value;
                    }
                    else
                    {
                        sqlComm.Parameters["@TranDate"].Value = dtTranDate;
                    }

                    sqlComm.Parameters["@PeriodNo"].Value = intPeriodNo;
                    sqlComm.Parameters["@TranType"].Value = "Payment";
                    sqlComm.Parameters["@TranSubType"].Value = "Analysis";
                    sqlComm.Parameters["@SupplierID"].Value = intSupplierID;
                    sqlComm.Parameters["@NominalID"].Value = intDiscountID;
                    sqlComm.Parameters["@AnalysisID"].Value = intNominalID;
                    sqlComm.Parameters["@CostCentreID"].Value = CostCentreID;
                    sqlComm.Parameters["@Debit"].Value = 0;
                    sqlComm.Parameters["@Credit"].Value = SplitDiscountAmount;
                    sqlComm.Parameters["@NetAmount"].Value = SplitDiscountAmount;
                    sqlComm.Parameters["@VATAmount"].Value = 0;
                    sqlComm.Parameters["@GrossAmount"].Value = SplitDiscountAmount;
                    sqlComm.Parameters["@DiscAmount"].Value = 0;
                    sqlComm.Parameters["@VATID"].Value = 0;
                    sqlComm.Parameters["@VATRefID"].Value = 0;
                    sqlComm.Parameters["@VATCode"].Value = "";
                    sqlComm.Parameters["@VATRate"].Value = 0;
                    sqlComm.Parameters["@Narration"].Value = "";
                    sqlComm.Parameters["@CreatedBy"].Value = intUserID;
                    sqlComm.Parameters["@CreatedOn"].Value = DateTime.Today;
                    sqlComm.Parameters["@YearFlag"].Value = strYearFlag.Trim();
                    sqlComm.Parameters["@ConversionRate"].Value = ConversionRate;
                    sqlComm.ExecuteNonQuery();

                }

                // The discount account's balance is updated right after its row is written. The
                // update runs on sqlComm, so it is part of the same transaction. Here the amount
                // goes in the first amount argument; for the debit leg below it goes in the
                // second.
                if (boolRelateUser)
                {
                    // Balances are left unchanged when intPeriodNo is 9999 or strYearFlag is
                    // exactly "L". The journal rows are still written in both cases.
                    if (intPeriodNo != 9999 && strYearFlag !="L")
                        Functions.UpdateNomAnalBalance(sqlComm, intDiscountID, SplitDiscountAmount, 0);
                }

                // The debit leg mirrors the credit leg, with the two account ids swapped between
                // NominalID and AnalysisID.
                if (intSupplierID > 0)
                {
                    // This reuses the count taken before the credit leg. A pair is either absent,
                    // so both legs insert, or present, so both legs add.
                    if (intRecords <= 0)
                    {
                        strSQL = "INSERT INTO Journal (TranID, DocNo, DocDate, RefNo, PayType, TranDate, PeriodNo, ";
                        strSQL += "TranType, TranSubType, SupplierID, NominalID, AnalysisID, CostCentreID, ";
                        strSQL += "Debit, Credit, NetAmount, VATAmount, GrossAmount, DiscAmount, ";
                        strSQL += "VATID, VATRefID, VATCode, VATRate, Narration, CreatedBy, ";
                        strSQL += "CreatedOn,YearFlag,ConversionRate) ";
                        strSQL += "Values (@TranID, @DocNo, @DocDate, @RefNo, @PayType, @TranDate, @PeriodNo, ";
                        strSQL += "@TranType, @TranSubType, @SupplierID, @NominalID, @AnalysisID, @CostCentreID, ";
                        strSQL += "@Debit, @Credit, @NetAmount, @VATAmount, @GrossAmount, @DiscAmount, ";
                        strSQL += "@VATID, @VATRefID, @VATCode, @VATRate, @Narration, @CreatedBy, ";
                        strSQL += "@CreatedOn,@YearFlag,@ConversionRate) ";

                        sqlComm.CommandText = strSQL;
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
                        sqlComm.Parameters.Add(new SqlParameter("@DiscAmount", SqlDbType.Float));
                        sqlComm.Parameters.Add(new SqlParameter("@VATID", SqlDbType.Int));
                        sqlComm.Parameters.Add(new SqlParameter("@VATRefID", SqlDbType.Int));
                        sqlComm.Parameters.Add(new SqlParameter("@VATCode", SqlDbType.VarChar));
                        sqlComm.Parameters.Add(new SqlParameter("@VATRate", SqlDbType.Float));
                        sqlComm.Parameters.Add(new SqlParameter("@Narration", SqlDbType.VarChar));
                        sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
                        sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
                        sqlComm.Parameters.Add(new SqlParameter("@YearFlag", SqlDbType.VarChar));
                        sqlComm.Parameters.Add(new SqlParameter("@ConversionRate", SqlDbType.Float));
                        sqlComm.Parameters["@TranID"].Value = intTranID;
                        sqlComm.Parameters["@DocNo"].Value = strChequeNo;

                        if (dtTranDate == Convert.ToDateTime(null))
                        {
                            sqlComm.Parameters["@DocDate"].Value = DBNull.Value;
                        }
                        else
                        {
                            sqlComm.Parameters["@DocDate"].Value = dtTranDate;
                        }

                        sqlComm.Parameters["@RefNo"].Value = strRefNo;
                        sqlComm.Parameters["@PayType"].Value = strPayType;

                        if (dtTranDate == Convert.ToDateTime(null))
                        {
                            sqlComm.Parameters["@TranDate"].Value = DBNull.Value;
                        }
                        else
                        {
                            sqlComm.Parameters["@TranDate"].Value = dtTranDate;
                        }

                        sqlComm.Parameters["@PeriodNo"].Value = intPeriodNo;
                        sqlComm.Parameters["@TranType"].Value = "Payment";
                        sqlComm.Parameters["@TranSubType"].Value = "Analysis";
                        sqlComm.Parameters["@SupplierID"].Value = intSupplierID;
                        // The account roles swap on this leg: NominalID is intAnalysisID and
                        // AnalysisID is the discount account. This is the row that the lookup's
                        // AnalysisID test finds on later calls.
                        sqlComm.Parameters["@NominalID"].Value = intAnalysisID;
                        sqlComm.Parameters["@AnalysisID"].Value = intDiscountID;
                        sqlComm.Parameters["@CostCentreID"].Value = CostCentreID;
                        // The debit row carries the amount in Debit only. NetAmount and
                        // GrossAmount stay 0, unlike on the credit row.
                        sqlComm.Parameters["@Debit"].Value = SplitDiscountAmount;
                        sqlComm.Parameters["@Credit"].Value = 0;
                        sqlComm.Parameters["@NetAmount"].Value = 0;
                        sqlComm.Parameters["@VATAmount"].Value = 0;
                        sqlComm.Parameters["@GrossAmount"].Value = 0;
                        sqlComm.Parameters["@DiscAmount"].Value = 0;
                        sqlComm.Parameters["@VATID"].Value = 0;
                        sqlComm.Parameters["@VATRefID"].Value = 0;
                        sqlComm.Parameters["@VATCode"].Value = "";
                        sqlComm.Parameters["@VATRate"].Value = 0;
                        sqlComm.Parameters["@Narration"].Value = "";
                        sqlComm.Parameters["@CreatedBy"].Value = intUserID;
                        sqlComm.Parameters["@CreatedOn"].Value = DateTime.Today;
                        sqlComm.Parameters["@YearFlag"].Value = strYearFlag.Trim();
                        sqlComm.Parameters["@ConversionRate"].Value = ConversionRate;
                        sqlComm.ExecuteNonQuery();

                    }
                    else
                    {
                        // For an existing debit row, Debit grows by the split amount, the other
                        // sums grow by 0, and YearFlag and ConversionRate are overwritten.
                        strSQL = "UPDATE Journal SET Debit = Debit + @Debit, Credit = Credit + @Credit, ";
                        strSQL += "NetAmount = NetAmount + @NetAmount, VATAmount = VATAmount + @VATAmount, ";
                        strSQL += "GrossAmount = GrossAmount + @GrossAmount, DiscAmount = DiscAmount + @DiscAmount,YearFlag=@YearFlag,ConversionRate=@ConversionRate ";
                        strSQL += "WHERE TranID = @TranID AND TranType = 'Payment' AND TranSubType = 'Analysis' ";
                        // Matching AnalysisID to the discount id selects the debit row, because
                        // the credit row of the same pair holds that id in NominalID instead.
                        // Example: after calls of 10.00 and then 5.00 for one cost centre, both
                        // rows show 15.00, one in Credit and one in Debit.
                        strSQL += "AND AnalysisID = @AnalysisID AND CostCentreID = @CostCentreID ";

                        sqlComm.CommandText = strSQL;
                        sqlComm.Parameters.Clear();
                        sqlComm.Parameters.Add(new SqlParameter("@Debit", SqlDbType.Float));
                        sqlComm.Parameters.Add(new SqlParameter("@Credit", SqlDbType.Float));
                        sqlComm.Parameters.Add(new SqlParameter("@NetAmount", SqlDbType.Float));
                        sqlComm.Parameters.Add(new SqlParameter("@VATAmount", SqlDbType.Float));
                        sqlComm.Parameters.Add(new SqlParameter("@GrossAmount", SqlDbType.Float));
                        sqlComm.Parameters.Add(new SqlParameter("@DiscAmount", SqlDbType.Float));
                        sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                        sqlComm.Parameters.Add(new SqlParameter("@AnalysisID", SqlDbType.Int));
                        sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                        sqlComm.Parameters.Add(new SqlParameter("@YearFlag", SqlDbType.VarChar));
                        sqlComm.Parameters.Add(new SqlParameter("@ConversionRate", SqlDbType.Float));
                        sqlComm.Parameters["@Debit"].Value = SplitDiscountAmount;
                        sqlComm.Parameters["@Credit"].Value = 0;
                        sqlComm.Parameters["@NetAmount"].Value = 0;
                        sqlComm.Parameters["@VATAmount"].Value = 0;
                        sqlComm.Parameters["@GrossAmount"].Value =0;
                        sqlComm.Parameters["@DiscAmount"].Value = 0;
                        sqlComm.Parameters["@TranID"].Value = intTranID;
                        sqlComm.Parameters["@AnalysisID"].Value = intDiscountID;
                        sqlComm.Parameters["@CostCentreID"].Value = CostCentreID;
                        sqlComm.Parameters["@YearFlag"].Value = strYearFlag.Trim();
                        sqlComm.Parameters["@ConversionRate"].Value = ConversionRate;
                        
                        sqlComm.ExecuteNonQuery();
                    }
                }
                else
                {
                    // With no supplier, the debit row is inserted new on every call, like the
                    // unconditional credit insert earlier.
                    strSQL = "INSERT INTO Journal (TranID, DocNo, DocDate, RefNo, PayType, TranDate, PeriodNo, ";
                    strSQL += "TranType, TranSubType, SupplierID, NominalID, AnalysisID, CostCentreID, ";
                    strSQL += "Debit, Credit, NetAmount, VATAmount, GrossAmount, DiscAmount, ";
                    strSQL += "VATID, VATRefID, VATCode, VATRate, Narration, CreatedBy, ";
                    strSQL += "CreatedOn,YearFlag,ConversionRate) ";
                    strSQL += "Values (@TranID, @DocNo, @DocDate, @RefNo, @PayType, @TranDate, @PeriodNo, ";
                    strSQL += "@TranType, @TranSubType, @SupplierID, @NominalID, @AnalysisID, @CostCentreID, ";
                    strSQL += "@Debit, @Credit, @NetAmount, @VATAmount, @GrossAmount, @DiscAmount, ";
                    strSQL += "@VATID, @VATRefID, @VATCode, @VATRate, @Narration, @CreatedBy, ";
                    strSQL += "@CreatedOn,@YearFlag,@ConversionRate) ";

                    sqlComm.CommandText = strSQL;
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
                    sqlComm.Parameters.Add(new SqlParameter("@DiscAmount", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@VATID", SqlDbType.Int));
                    sqlComm.Parameters.Add(new SqlParameter("@VATRefID", SqlDbType.Int));
                    sqlComm.Parameters.Add(new SqlParameter("@VATCode", SqlDbType.VarChar));
                    sqlComm.Parameters.Add(new SqlParameter("@VATRate", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@Narration", SqlDbType.VarChar));
                    sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
                    sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
                    sqlComm.Parameters.Add(new SqlParameter("@YearFlag", SqlDbType.VarChar));
                    sqlComm.Parameters.Add(new SqlParameter("@ConversionRate", SqlDbType.Float));

                    sqlComm.Parameters["@TranID"].Value = intTranID;
                    sqlComm.Parameters["@DocNo"].Value = strChequeNo;

                    if (dtTranDate == Convert.ToDateTime(null))
                    {
                        sqlComm.Parameters["@DocDate"].Value = DBNull.Value;
                    }
                    else
                    {
                        sqlComm.Parameters["@DocDate"].Value = dtTranDate;
                    }

                    sqlComm.Parameters["@RefNo"].Value = strRefNo;
                    sqlComm.Parameters["@PayType"].Value = strPayType;

                    if (dtTranDate == Convert.ToDateTime(null))
                    {
                        sqlComm.Parameters["@TranDate"].Value = DBNull.Value;
                    }
                    else
                    {
                        sqlComm.Parameters["@TranDate"].Value = dtTranDate;
                    }

                    sqlComm.Parameters["@PeriodNo"].Value = intPeriodNo;
                    sqlComm.Parameters["@TranType"].Value = "Payment";
                    sqlComm.Parameters["@TranSubType"].Value = "Analysis";
                    sqlComm.Parameters["@SupplierID"].Value = intSupplierID;
                    sqlComm.Parameters["@NominalID"].Value = intAnalysisID;
                    sqlComm.Parameters["@AnalysisID"].Value = intDiscountID;
                    sqlComm.Parameters["@CostCentreID"].Value = CostCentreID;
                    sqlComm.Parameters["@Debit"].Value = SplitDiscountAmount;
                    sqlComm.Parameters["@Credit"].Value = 0;
                    sqlComm.Parameters["@NetAmount"].Value = 0;
                    sqlComm.Parameters["@VATAmount"].Value = 0;
                    sqlComm.Parameters["@GrossAmount"].Value = 0;
                    sqlComm.Parameters["@DiscAmount"].Value = 0;
                    sqlComm.Parameters["@VATID"].Value = 0;
                    sqlComm.Parameters["@VATRefID"].Value = 0;
                    sqlComm.Parameters["@VATCode"].Value = "";
                    sqlComm.Parameters["@VATRate"].Value = 0;
                    sqlComm.Parameters["@Narration"].Value = "";
                    sqlComm.Parameters["@CreatedBy"].Value = intUserID;
                    sqlComm.Parameters["@CreatedOn"].Value = DateTime.Today;
                    sqlComm.Parameters["@YearFlag"].Value = strYearFlag.Trim();
                    sqlComm.Parameters["@ConversionRate"].Value = ConversionRate;
                    sqlComm.ExecuteNonQuery();

                }

                // The counter account's balance is adjusted by the same amount, passed in the
                // second amount argument, under the same period and year-flag test used for the
                // discount account.
                if (boolRelateUser)
                {
                    if (intPeriodNo != 9999 && strYearFlag != "L")
                        Functions.UpdateNomAnalBalance(sqlComm, intAnalysisID, 0, SplitDiscountAmount);
                }

                // Only a transaction started by this method is committed here; an outer
                // transaction is committed by whoever opened it.
                if (!boolInTran)
                {
                    sqlTran.Commit();

                    // The command is disposed and the connection closed only in this branch. When
                    // boolInTran is true, both stay open for the caller's next step.
                    sqlComm.Dispose();
                    sqlConn.Close();
                }

                Cursor.Current = Cursors.Default;
                return (true);
            }
            catch (Exception Ex)
            {
                // The method itself only returns false, so the complete exception text, stack
                // trace included, is stored for the caller.
                strErrMsg = Ex.ToString();

                // Cleanup runs only when the method owns the transaction. Inside an outer
                // transaction nothing is rolled back here, so the caller must roll back on false,
                // or the rows written before the failure stay pending in its transaction.
                if (!boolInTran)
                {
                    // A committed or rolled-back SqlTransaction has a null Connection. This test
                    // therefore skips a transaction that is already finished, such as one left
                    // from an earlier call when the failure came before BeginTransaction.
                    if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                    // A reader left open by a failure during the supplier lookup is closed before
                    // the command and connection are released.
                    if (sdr != null)
                        sdr.Close();
                    if (sqlComm != null) sqlComm.Dispose();
                    sqlConn.Close();
                }
                
                Cursor.Current = Cursors.Default;
                return (false);
            }

        }

#endregion
    }
}
