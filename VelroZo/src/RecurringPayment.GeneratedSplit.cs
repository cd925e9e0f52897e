/*
 * Posts one split of a payment to the Journal table as up to three rows that share the payment's
 * TranID: an optional VAT row, an analysis row for the net amount, and a control row that carries
 * the gross credit. The control row is keyed by TranID, sub-type and CostCentreID, and so is the
 * analysis row when intSupplierID is positive. Calling the method again for the same cost centre
 * therefore adds onto those rows instead of inserting new ones. Header values such as strRefNo,
 * strPayType, intSupplierID, intNominalID and the currency factors come from class fields, as do
 * the shared sqlConn, sqlTran and sqlComm. boolInTran decides whether the method runs inside a
 * caller's transaction or opens and commits its own, and the method returns true on success or
 * false after storing the exception text in strErrMsg.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows;

namespace VelroZo
{
    /// <summary>
    /// Summary description for RecurringPayment.
    /// </summary>
    public partial class RecurringPayment
    {
        /// <summary>
        /// Returns true only when every statement ran without throwing. SplitNetAmount and
        /// SplitVATAmount are posted as given, and the converted amounts are derived from them with
        /// dblCurrencyFactor, rounded to two places. A positive VATID adds a VAT row. A
        /// PaymentPeriodNo of 9999 skips both balance updates but still writes the journal rows.
        /// IsLinkedOutlay is written only when intSupplierID is not positive. Notes fills the
        /// narration of the VAT and analysis rows, while strHNotes is the header narration of every
        /// row and the narration of the control row.
        /// </summary>
        private bool GenNomAnalSplitData(int PaymentID, int PaymentTranID, DateTime PaymentTranDate, int PaymentPeriodNo,
            double SplitNetAmount, double SplitVATAmount, double SplitAllocAmt, int VATID, string VATCode,
            double VATRate, int AnalysisID, int CostCentreID, int VATControlID, string Notes, string IsLinkedOutlay, string strHNotes)
        {

            string strSQL;

            // intVATRefID stays 0 unless a VAT row is inserted and its ID read back, so an
            // analysis row written without VAT refers to no VAT row. intCount holds each existence
            // check's result and is reset before reuse.
            int intVATRefID = 0, intCount = 0;
            // One reader variable serves every query. It is declared outside the try so the catch
            // block can close it if a failure leaves it open.
            SqlDataReader dcSupp = null;

            // The wait cursor is set back to the default on both the success return and the
            // failure return below.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            try
            {
                // When boolInTran is true, the caller has already set up sqlConn, sqlTran and
                // sqlComm, and every statement here runs on that existing command. The caller then
                // owns the commit and the rollback.
                if (!boolInTran)
                {
                    // Closing an already open connection first means the transaction below always
                    // starts on a freshly opened connection.
                    if (sqlConn.State == System.Data.ConnectionState.Open) { sqlConn.Close(); }
                    sqlConn.Open();
                    // Every insert, update and balance call that follows goes through sqlComm, so
                    // binding it to this transaction makes them commit or roll back together.
                    sqlTran = sqlConn.BeginTransaction();
                    sqlComm = new SqlCommand();
                    sqlComm.Connection = sqlConn;
                    sqlComm.Transaction = sqlTran;
                }

                // A VAT row is written only for a positive VATID. With VATID 0, the analysis row
                // carries VATRefID 0.
                if (VATID > 0)
                {
                    // The VAT row debits the VAT control nominal with the split's VAT amount. The
                    // trailing SELECT @@IDENTITY returns the new row's ID in the same batch, so
                    // the analysis row can be linked to it.
                    strSQL = "INSERT INTO Journal (TranID, DocNo, DocDate, RefNo, PayType, TranDate, PeriodNo, ";
                    strSQL = strSQL + "TranType, TranSubType, SupplierID, NominalID, AnalysisID, CostCentreID, ";
                    strSQL = strSQL + "Debit, Credit, NetAmount, VATAmount, GrossAmount, VATID, ";
                    strSQL = strSQL + "VATRefID, VATCode, VATRate, Narration, HeaderNarration, CreatedBy, ";
                    strSQL = strSQL + "CreatedOn, ConvDebit, ConvCredit, ConvNetAmount, ConvVATAmount, ConvGrossAmount, ConvGrossAmount1) ";
                    strSQL = strSQL + "Values (@TranID, @DocNo, @DocDate, @RefNo, @PayType, @TranDate, @PeriodNo, ";
                    strSQL = strSQL + "@TranType, @TranSubType, @SupplierID, @NominalID, @AnalysisID, @CostCentreID, ";
                    strSQL = strSQL + "@Debit, @Credit, @NetAmount, @VATAmount, @GrossAmount, @VATID, ";
                    strSQL = strSQL + "@VATRefID, @VATCode, @VATRate, @Narration, @HeaderNarration, @CreatedBy, ";
                    strSQL = strSQL + "@CreatedOn, @ConvDebit, @ConvCredit, @ConvNetAmount, @ConvVATAmount, @ConvGrossAmount, @ConvGrossAmount1) ";
                    strSQL = strSQL + "SELECT @@IDENTITY AS ID";
                    sqlComm.CommandText = strSQL;
                    // sqlComm is reused for every statement, so its parameter collection is
                    // cleared before each new statement to keep the previous statement's
                    // parameters out.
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
                    sqlComm.Parameters.Add(new SqlParameter("@HeaderNarration", SqlDbType.VarChar));
                    sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
                    sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
                    sqlComm.Parameters.Add(new SqlParameter("@ConvDebit", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@ConvCredit", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@ConvNetAmount", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@ConvVATAmount", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@ConvGrossAmount", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@ConvDiscAmount", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@ConvGrossAmount1", SqlDbType.Float));
                    sqlComm.Parameters["@TranID"].Value = PaymentTranID;
                    // DocNo is stored as an empty string on every row this method writes.
                    sqlComm.Parameters["@DocNo"].Value = "";
                    sqlComm.Parameters["@DocDate"].Value = PaymentTranDate;
                    // Reference, payment type, supplier and user are read from class fields, not
                    // parameters, so they reflect whatever the class holds at the time of the
                    // call.
                    sqlComm.Parameters["@RefNo"].Value = strRefNo;
                    sqlComm.Parameters["@PayType"].Value = strPayType;
                    sqlComm.Parameters["@TranDate"].Value = PaymentTranDate;
                    sqlComm.Parameters["@PeriodNo"].Value = PaymentPeriodNo;
                    sqlComm.Parameters["@TranType"].Value = "Payment";
                    sqlComm.Parameters["@TranSubType"].Value = "VAT";
                    sqlComm.Parameters["@SupplierID"].Value = intSupplierID;
                    // On the VAT row, NominalID is the VATControlID argument. The AnalysisID
                    // column holds the class field intNominalID, on this row and on the analysis
                    // row alike.
                    sqlComm.Parameters["@NominalID"].Value = VATControlID;
                    sqlComm.Parameters["@AnalysisID"].Value = intNominalID;
                    sqlComm.Parameters["@CostCentreID"].Value = CostCentreID;
                    // The VAT row is debit-only. Debit equals the VAT amount, while NetAmount and
                    // GrossAmount still record the whole split; net 100 and VAT 20 give Debit 20,
                    // NetAmount 100 and GrossAmount 120.
                    sqlComm.Parameters["@Debit"].Value = SplitVATAmount;
                    sqlComm.Parameters["@Credit"].Value = 0;
                    sqlComm.Parameters["@NetAmount"].Value = SplitNetAmount;
                    sqlComm.Parameters["@VATAmount"].Value = SplitVATAmount;
                    sqlComm.Parameters["@GrossAmount"].Value = (SplitNetAmount + SplitVATAmount);
                    sqlComm.Parameters["@VATID"].Value = VATID;
                    // VATRefID is 0 on the VAT row itself; only the analysis row refers back to
                    // the VAT row.
                    sqlComm.Parameters["@VATRefID"].Value = 0;
                    sqlComm.Parameters["@VATCode"].Value = VATCode;
                    sqlComm.Parameters["@VATRate"].Value = VATRate;
                    sqlComm.Parameters["@Narration"].Value = Notes;
                    sqlComm.Parameters["@HeaderNarration"].Value = strHNotes;
                    sqlComm.Parameters["@CreatedBy"].Value = intUserID;
                    // CreatedOn uses DateTime.Today, so it records the date with a midnight time,
                    // not the moment of posting.
                    sqlComm.Parameters["@CreatedOn"].Value = System.DateTime.Today;
                    // Converted amounts are multiplied by dblCurrencyFactor and rounded to two
                    // places. With VAT 20 and a factor of 1.5, ConvDebit is Round(30, 2) = 30;
                    // with net 100, ConvGrossAmount is Round(120 * 1.5, 2) = 180.
                    sqlComm.Parameters["@ConvDebit"].Value = Round(SplitVATAmount * dblCurrencyFactor, 2);
                    sqlComm.Parameters["@ConvCredit"].Value = 0;
                    sqlComm.Parameters["@ConvNetAmount"].Value = Round(SplitNetAmount * dblCurrencyFactor, 2);
                    sqlComm.Parameters["@ConvVATAmount"].Value = Round(SplitVATAmount * dblCurrencyFactor, 2);
                    sqlComm.Parameters["@ConvGrossAmount"].Value = Round((SplitNetAmount + SplitVATAmount) * dblCurrencyFactor, 2);
                    sqlComm.Parameters["@ConvDiscAmount"].Value = 0;

                    // ConvGrossAmount1 converts a gross amount and then divides it back. When
                    // SameCurrency holds, it uses the split's own gross and the same factor: gross
                    // 120 at factor 1.5 gives g = 180, then Round(180 / 1.5, 2) = 120. The result
                    // is the split gross after rounding through the converted figure.
                    if (SameCurrency)
                    {
                        double g = Round(((SplitNetAmount + SplitVATAmount) * dblCurrencyFactor), 2);
                        sqlComm.Parameters["@ConvGrossAmount1"].Value = Round((g / dblCurrencyFactor), 2);
                    }
                    else
                    {
                        // Otherwise the figure comes from the class totals dblNetAmount and
                        // dblVATAmount, not from the split, and is divided by
                        // dblSuppCurrencyFactor. For totals 200 and 40 with factors 1.5 and 2, g =
                        // Round(240 * 1.5, 2) = 360 and the stored value is Round(360 / 2, 2) =
                        // 180.
                        double g = Round(((dblNetAmount + dblVATAmount) * dblCurrencyFactor), 2);
                        sqlComm.Parameters["@ConvGrossAmount1"].Value = Round((g / dblSuppCurrencyFactor), 2);
                    }

                    // ExecuteReader runs the insert and exposes the identity returned by the
                    // SELECT at the end of the batch.
                    dcSupp = sqlComm.ExecuteReader();
                    // If no row comes back, intVATRefID stays 0 and the analysis row is linked to
                    // nothing.
                    if (dcSupp.Read()) intVATRefID = Convert.ToInt32(dcSupp["ID"]);
                    // The reader must be closed before sqlComm runs anything else. A connection
                    // without multiple active result sets allows only one open reader, so the next
                    // command would throw.
                    dcSupp.Close();

                    // Period 9999 skips the balance update. The helper receives sqlComm, which
                    // carries the current transaction, along with the VAT control account and the
                    // VAT amount.
                    if (PaymentPeriodNo != 9999)
                        Functions.UpdateNomAnalBalance(sqlComm, VATControlID, 0, SplitVATAmount);
                }

                // With a positive supplier, the analysis row is merged per TranID and cost centre.
                // Without one, each call inserts a fresh analysis row that also records the
                // linked-outlay flag.
                if (intSupplierID > 0)
                {
                    // Counts the analysis rows already written for this payment and cost centre.
                    // The first split for a cost centre creates the row, and later splits for the
                    // same cost centre add to it.
                    strSQL = "SELECT Count(ID) TotRec FROM Journal ";
                    strSQL = strSQL + "WHERE TranID = @TranID AND TranType = 'Payment' AND ";
                    strSQL = strSQL + "TranSubType = 'Analysis' AND CostCentreID = @CostCentreID ";
                    sqlComm.CommandText = strSQL;
                    sqlComm.Parameters.Clear();
                    sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                    sqlComm.Parameters["@TranID"].Value = PaymentTranID;
                    sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                    sqlComm.Parameters["@CostCentreID"].Value = CostCentreID;
                    dcSupp = sqlComm.ExecuteReader();
                    // Reset so that an empty result reads as "no existing row".
                    intCount = 0;
                    if (dcSupp.Read()) intCount = Convert.ToInt32(dcSupp["TotRec"]);
                    dcSupp.Close();

                    // A count of zero or less means this is the first analysis posting for this
                    // cost centre within the payment.
                    if (intCount <= 0)
                    {
                        // Same column list as the VAT insert, but with sub-type Analysis and no
                        // identity query, so this row's ID is not read back.
                        strSQL = "INSERT INTO Journal (TranID, DocNo, DocDate, RefNo, PayType, TranDate, PeriodNo, ";
                        strSQL = strSQL + "TranType, TranSubType, SupplierID, NominalID, AnalysisID, CostCentreID, ";
                        strSQL = strSQL + "Debit, Credit, NetAmount, VATAmount, GrossAmount, VATID, ";
                        strSQL = strSQL + "VATRefID, VATCode, VATRate, Narration, HeaderNarration, CreatedBy, ";
                        strSQL = strSQL + "CreatedOn, ConvDebit, ConvCredit, ConvNetAmount, ConvVATAmount, ConvGrossAmount, ConvGrossAmount1) ";
                        strSQL = strSQL + "Values (@TranID, @DocNo, @DocDate, @RefNo, @PayType, @TranDate, @PeriodNo, ";
                        strSQL = strSQL + "@TranType, @TranSubType, @SupplierID, @NominalID, @AnalysisID, @CostCentreID, ";
                        strSQL = strSQL + "@Debit, @Credit, @NetAmount, @VATAmount, @GrossAmount, @VATID, ";
                        strSQL = strSQL + "@VATRefID, @VATCode, @VATRate, @Narration, @HeaderNarration, @CreatedBy, ";
                        strSQL = strSQL + "@CreatedOn , @ConvDebit, @ConvCredit, @ConvNetAmount, @ConvVATAmount, @ConvGrossAmount, @ConvGrossAmount1 ) ";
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
                        sqlComm.Parameters.Add(new SqlParameter("@VATID", SqlDbType.Int));
                        sqlComm.Parameters.Add(new SqlParameter("@VATRefID", SqlDbType.Int));
                        sqlComm.Parameters.Add(new SqlParameter("@VATCode", SqlDbType.VarChar));
                        sqlComm.Parameters.Add(new SqlParameter("@VATRate", SqlDbType.Float));
                        sqlComm.Parameters.Add(new SqlParameter("@Narration", SqlDbType.VarChar));
                        sqlComm.Parameters.Add(new SqlParameter("@HeaderNarration", SqlDbType.VarChar));
                        sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
                        sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));

                        sqlComm.Parameters.Add(new SqlParameter("@ConvDebit", SqlDbType.Float));
                        sqlComm.Parameters.Add(new SqlParameter("@ConvCredit", SqlDbType.Float));
                        sqlComm.Parameters.Add(new SqlParameter("@ConvNetAmount", SqlDbType.Float));
                        sqlComm.Parameters.Add(new SqlParameter("@ConvVATAmount", SqlDbType.Float));
                        sqlComm.Parameters.Add(new SqlParameter("@ConvGrossAmount", SqlDbType.Float));
                        sqlComm.Parameters.Add(new SqlParameter("@ConvDiscAmount", SqlDbType.Float));
                        sqlComm.Parameters.Add(new SqlParameter("@ConvGrossAmount1", SqlDbType.Float));

                        sqlComm.Parameters["@TranID"].Value = PaymentTranID;
                        sqlComm.Parameters["@DocNo"].Value = "";
                        sqlComm.Parameters["@DocDate"].Value = PaymentTranDate;
                        sqlComm.Parameters["@RefNo"].Value = strRefNo;
                        sqlComm.Parameters["@PayType"].Value = strPayType;
                        sqlComm.Parameters["@TranDate"].Value = PaymentTranDate;
                        sqlComm.Parameters["@PeriodNo"].Value = PaymentPeriodNo;
                        sqlComm.Parameters["@TranType"].Value = "Payment";
                        sqlComm.Parameters["@TranSubType"].Value = "Analysis";
                        sqlComm.Parameters["@SupplierID"].Value = intSupplierID;
                        // The analysis row posts the net amount as a debit to the nominal given by
                        // the AnalysisID argument.
                        sqlComm.Parameters["@NominalID"].Value = AnalysisID;
                        sqlComm.Parameters["@AnalysisID"].Value = intNominalID;
                        sqlComm.Parameters["@CostCentreID"].Value = CostCentreID;
                        sqlComm.Parameters["@Debit"].Value = SplitNetAmount;
                        sqlComm.Parameters["@Credit"].Value = 0;
                        sqlComm.Parameters["@NetAmount"].Value = SplitNetAmount;
                        sqlComm.Parameters["@VATAmount"].Value = SplitVATAmount;
                        sqlComm.Parameters["@GrossAmount"].Value = (SplitNetAmount + SplitVATAmount);
                        sqlComm.Parameters["@VATID"].Value = VATID;
                        // Links this analysis row to the VAT row inserted above through its
                        // identity, or 0 when no VAT row was written.
                        sqlComm.Parameters["@VATRefID"].Value = intVATRefID;
                        sqlComm.Parameters["@VATCode"].Value = VATCode;
                        sqlComm.Parameters["@VATRate"].Value = VATRate;
                        sqlComm.Parameters["@Narration"].Value = Notes;
                        sqlComm.Parameters["@HeaderNarration"].Value = strHNotes;
                        sqlComm.Parameters["@CreatedBy"].Value = intUserID;
                        sqlComm.Parameters["@CreatedOn"].Value = System.DateTime.Today;

                        // Converted debit and net use the net amount only (net 100 at factor 1.5
                        // gives 150), while ConvGrossAmount below still includes VAT.
                        sqlComm.Parameters["@ConvDebit"].Value = Round(SplitNetAmount * dblCurrencyFactor, 2);
                        sqlComm.Parameters["@ConvCredit"].Value = 0;
                        sqlComm.Parameters["@ConvNetAmount"].Value = Round(SplitNetAmount * dblCurrencyFactor, 2);
                        sqlComm.Parameters["@ConvVATAmount"].Value = Round(SplitVATAmount * dblCurrencyFactor, 2);
                        sqlComm.Parameters["@ConvGrossAmount"].Value = Round((SplitNetAmount + SplitVATAmount) * dblCurrencyFactor, 2);
                        sqlComm.Parameters["@ConvDiscAmount"].Value = 0;

                        // Same ConvGrossAmount1 rule as on the VAT row: the split's gross when
                        // SameCurrency holds, otherwise the class totals divided by the supplier
                        // factor.
                        if (SameCurrency)
                        {
                            double g = Round(((SplitNetAmount + SplitVATAmount) * dblCurrencyFactor), 2);
                            sqlComm.Parameters["@ConvGrossAmount1"].Value = Round((g / dblCurrencyFactor), 2);
                        }
                        else
                        {
                            double g = Round(((dblNetAmount + dblVATAmount) * dblCurrencyFactor), 2);
                            sqlComm.Parameters["@ConvGrossAmount1"].Value = Round((g / dblSuppCurrencyFactor), 2);
                        }
                        sqlComm.ExecuteNonQuery();
                    }
                    else
                    {
                        // Adds this split's figures to the matching row's Debit, Credit,
                        // NetAmount, VATAmount, GrossAmount, ConvDebit and ConvCredit. Two splits
                        // of net 100 and net 50 for one cost centre leave a single analysis row
                        // with Debit 150.
                        strSQL = "UPDATE Journal SET Debit = Debit + @Debit, Credit = Credit + @Credit, ";
                        strSQL = strSQL + "NetAmount = NetAmount + @NetAmount, VATAmount = VATAmount + @VATAmount,";
                        strSQL = strSQL + "GrossAmount = GrossAmount  + @GrossAmount,ConvDebit=ConvDebit + @ConvDebit,ConvCredit=ConvCredit + @ConvCredit ";
                        strSQL = strSQL + "WHERE TranID = @TranID AND TranType = 'Payment' ";
                        strSQL = strSQL + "AND TranSubType = 'Analysis' AND CostCentreID = @CostCentreID ";
                        sqlComm.CommandText = strSQL;
                        sqlComm.Parameters.Clear();
                        sqlComm.Parameters.Add(new SqlParameter("@Debit", SqlDbType.Float));
                        sqlComm.Parameters.Add(new SqlParameter("@Credit", SqlDbType.Float));
                        sqlComm.Parameters.Add(new SqlParameter("@NetAmount", SqlDbType.Float));
                        sqlComm.Parameters.Add(new SqlParameter("@VATAmount", SqlDbType.Float));
                        sqlComm.Parameters.Add(new SqlParameter("@GrossAmount", SqlDbType.Float));
                        sqlComm.Parameters.Add(new SqlParameter("@ConvDebit", SqlDbType.Float));
                        sqlComm.Parameters.Add(new SqlParameter("@ConvCredit", SqlDbType.Float));
                        sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                        sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                        // Credit and ConvCredit are added as 0, so those columns do not change on
                        // the analysis row.
                        sqlComm.Parameters["@Debit"].Value = SplitNetAmount;
                        sqlComm.Parameters["@Credit"].Value = 0;
                        sqlComm.Parameters["@NetAmount"].Value = SplitNetAmount;
                        sqlComm.Parameters["@VATAmount"].Value = SplitVATAmount;
                        sqlComm.Parameters["@GrossAmount"].Value = (SplitNetAmount + SplitVATAmount);
                        // ConvDebit grows by the converted net, rounded to two places, matching
                        // how it was first inserted.
                        sqlComm.Parameters["@ConvDebit"].Value = Round(SplitNetAmount * dblCurrencyFactor, 2);
                        sqlComm.Parameters["@ConvCredit"].Value = 0;
                        sqlComm.Parameters["@TranID"].Value = PaymentTranID;
                        sqlComm.Parameters["@CostCentreID"].Value = CostCentreID;
                        sqlComm.ExecuteNonQuery();
                    }
                }
                else
                {
                    // This insert includes a LinkedOutlay column holding IsLinkedOutlay, which the
                    // supplier path does not write.
                    strSQL = "INSERT INTO Journal (TranID, DocNo, DocDate, RefNo, PayType, TranDate, PeriodNo, ";
                    strSQL = strSQL + "TranType, TranSubType, SupplierID, NominalID, AnalysisID, CostCentreID, LinkedOutlay, ";
                    strSQL = strSQL + "Debit, Credit, NetAmount, VATAmount, GrossAmount, VATID, ";
                    strSQL = strSQL + "VATRefID, VATCode, VATRate, Narration, HeaderNarration, CreatedBy, ";
                    strSQL = strSQL + "CreatedOn , ConvDebit, ConvCredit, ConvNetAmount, ConvVATAmount, ConvGrossAmount, ConvGrossAmount1 ) ";
                    strSQL = strSQL + "Values (@TranID, @DocNo, @DocDate, @RefNo, @PayType, @TranDate, @PeriodNo, ";
                    strSQL = strSQL + "@TranType, @TranSubType, @SupplierID, @NominalID, @AnalysisID, @CostCentreID, @LinkedOutlay, ";
                    strSQL = strSQL + "@Debit, @Credit, @NetAmount, @VATAmount, @GrossAmount, @VATID, ";
                    strSQL = strSQL + "@VATRefID, @VATCode, @VATRate, @Narration, @HeaderNarration, @CreatedBy, ";
                    strSQL = strSQL + "@CreatedOn , @ConvDebit, @ConvCredit, @ConvNetAmount, @ConvVATAmount, @ConvGrossAmount, @ConvGrossAmount1 ) ";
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
                    sqlComm.Parameters.Add(new SqlParameter("@LinkedOutlay", SqlDbType.VarChar));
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
                    sqlComm.Parameters.Add(new SqlParameter("@HeaderNarration", SqlDbType.VarChar));
                    sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
                    sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
                    sqlComm.Parameters.Add(new SqlParameter("@ConvDebit", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@ConvCredit", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@ConvNetAmount", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@ConvVATAmount", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@ConvGrossAmount", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@ConvDiscAmount", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@ConvGrossAmount1", SqlDbType.Float));
                    sqlComm.Parameters["@TranID"].Value = PaymentTranID;
                    sqlComm.Parameters["@DocNo"].Value = "";
                    sqlComm.Parameters["@DocDate"].Value = PaymentTranDate;
                    sqlComm.Parameters["@RefNo"].Value = strRefNo;
                    sqlComm.Parameters["@PayType"].Value = strPayType;
                    sqlComm.Parameters["@TranDate"].Value = PaymentTranDate;
                    sqlComm.Parameters["@PeriodNo"].Value = PaymentPeriodNo;
                    sqlComm.Parameters["@TranType"].Value = "Payment";
                    sqlComm.Parameters["@TranSubType"].Value = "Analysis";
                    sqlComm.Parameters["@SupplierID"].Value = intSupplierID;
                    sqlComm.Parameters["@NominalID"].Value = AnalysisID;
                    sqlComm.Parameters["@AnalysisID"].Value = intNominalID;
                    sqlComm.Parameters["@CostCentreID"].Value = CostCentreID;
                    sqlComm.Parameters["@LinkedOutlay"].Value = IsLinkedOutlay;
                    sqlComm.Parameters["@Debit"].Value = SplitNetAmount;
                    sqlComm.Parameters["@Credit"].Value = 0;
                    sqlComm.Parameters["@NetAmount"].Value = SplitNetAmount;
                    sqlComm.Parameters["@VATAmount"].Value = SplitVATAmount;
                    sqlComm.Parameters["@GrossAmount"].Value = (SplitNetAmount + SplitVATAmount);
                    sqlComm.Parameters["@VATID"].Value = VATID;
                    sqlComm.Parameters["@VATRefID"].Value = intVATRefID;
                    sqlComm.Parameters["@VATCode"].Value = VATCode;
                    sqlComm.Parameters["@VATRate"].Value = VATRate;
                    sqlComm.Parameters["@Narration"].Value = Notes;
                    sqlComm.Parameters["@HeaderNarration"].Value = strHNotes;
                    sqlComm.Parameters["@CreatedBy"].Value = intUserID;
                    sqlComm.Parameters["@CreatedOn"].Value = System.DateTime.Today;
                    // On this path the Conv columns take the unconverted split amounts, and
                    // dblCurrencyFactor is not applied. Net 100 and VAT 20 give ConvDebit 100 and
                    // ConvGrossAmount 120 for any factor.
                    sqlComm.Parameters["@ConvDebit"].Value = SplitNetAmount;
                    sqlComm.Parameters["@ConvCredit"].Value = 0;
                    sqlComm.Parameters["@ConvNetAmount"].Value = SplitNetAmount;
                    sqlComm.Parameters["@ConvVATAmount"].Value = SplitVATAmount;
                    sqlComm.Parameters["@ConvGrossAmount"].Value = SplitNetAmount + SplitVATAmount;
                    sqlComm.Parameters["@ConvDiscAmount"].Value = 0;
                    // ConvGrossAmount1 here is simply net plus VAT, without the SameCurrency rule
                    // used on the other rows.
                    sqlComm.Parameters["@ConvGrossAmount1"].Value = SplitNetAmount + SplitVATAmount;
                    sqlComm.ExecuteNonQuery();
                }

                // The analysis nominal's balance is updated with the net amount on every path,
                // including when the analysis row was merged rather than inserted. Period 9999
                // again skips this.
                if (PaymentPeriodNo != 9999)
                    Functions.UpdateNomAnalBalance(sqlComm, AnalysisID, 0, SplitNetAmount);

                // The control row is merged per TranID and cost centre whatever the supplier, so
                // repeated splits for a cost centre build up on one control row.
                strSQL = "SELECT Count(ID) TotRec FROM Journal ";
                strSQL = strSQL + "WHERE TranID = @TranID AND TranType = 'Payment' ";
                strSQL = strSQL + "AND TranSubType = 'Control' AND CostCentreID = @CostCentreID ";
                sqlComm.CommandText = strSQL;
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                sqlComm.Parameters["@TranID"].Value = PaymentTranID;
                sqlComm.Parameters["@CostCentreID"].Value = CostCentreID;
                // Same count pattern as above: the reader is closed before the update or insert
                // below runs on the same command.
                dcSupp = sqlComm.ExecuteReader();
                intCount = 0;
                if (dcSupp.Read()) intCount = Convert.ToInt32(dcSupp["TotRec"]);
                dcSupp.Close();

                // An existing control row for the cost centre is topped up rather than duplicated.
                if (intCount > 0)
                {
                    // Credit grows by the gross and AllocAmount by SplitAllocAmt, while Debit,
                    // DiscAmount and ConvDebit are increased by zero. For net 100, VAT 20,
                    // allocation 120 and factor 1.5, Credit rises by 120 and ConvCredit by 180.
                    strSQL = "UPDATE Journal SET Debit = Debit + @Debit, Credit = Credit + @Credit, ";
                    strSQL = strSQL + "NetAmount = NetAmount + @NetAmount, VATAmount = VATAmount + @VATAmount, ";
                    strSQL = strSQL + "GrossAmount = GrossAmount + @GrossAmount, AllocAmount = AllocAmount + @AllocAmount, ";
                    strSQL = strSQL + "DiscAmount = DiscAmount + @DiscAmount,ConvDebit=ConvDebit + @ConvDebit,ConvCredit=ConvCredit + @ConvCredit ";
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
                    sqlComm.Parameters.Add(new SqlParameter("@AllocAmount", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@DiscAmount", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@ConvDebit", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@ConvCredit", SqlDbType.Float));
                    sqlComm.Parameters["@TranID"].Value = PaymentTranID;
                    sqlComm.Parameters["@CostCentreID"].Value = CostCentreID;
                    sqlComm.Parameters["@Debit"].Value = 0;
                    sqlComm.Parameters["@Credit"].Value = SplitNetAmount + SplitVATAmount;
                    sqlComm.Parameters["@NetAmount"].Value = SplitNetAmount;
                    sqlComm.Parameters["@VATAmount"].Value = SplitVATAmount;
                    sqlComm.Parameters["@GrossAmount"].Value = (SplitNetAmount + SplitVATAmount);
                    // SplitAllocAmt is recorded only on the control row, never on the VAT or
                    // analysis rows.
                    sqlComm.Parameters["@AllocAmount"].Value = SplitAllocAmt;
                    sqlComm.Parameters["@DiscAmount"].Value = 0;
                    sqlComm.Parameters["@ConvDebit"].Value = 0;
                    // ConvCredit grows by the converted gross rounded to two places. The control
                    // row's other Conv columns are set only when it is first inserted.
                    sqlComm.Parameters["@ConvCredit"].Value = Round(((SplitNetAmount + SplitVATAmount) * dblCurrencyFactor), 2);
                    sqlComm.ExecuteNonQuery();
                }
                else
                {
                    // The first split for the cost centre creates the control row. It credits the
                    // gross amount to the class's intNominalID and takes the class's intAnalysisID
                    // rather than the AnalysisID argument.
                    strSQL = "INSERT INTO Journal (TranID, DocNo, DocDate, RefNo, PayType, TranDate, PeriodNo, ";
                    strSQL = strSQL + "TranType, TranSubType, SupplierID, NominalID, AnalysisID, CostCentreID, ";
                    strSQL = strSQL + "Debit, Credit, NetAmount, VATAmount, GrossAmount, AllocAmount, DiscAmount, ";
                    strSQL = strSQL + "VATID, VATRefID, VATCode, VATRate, Narration, HeaderNarration, CreatedBy, CreatedOn, ";
                    strSQL = strSQL + "ConvDebit, ConvCredit, ConvNetAmount, ConvVatAmount, ConvGrossAmount, ConvGrossAmount1) ";
                    strSQL = strSQL + "Values (@TranID, @DocNo, @DocDate, @RefNo, @PayType, @TranDate, @PeriodNo, ";
                    strSQL = strSQL + "@TranType, @TranSubType, @SupplierID, @NominalID, @AnalysisID, @CostCentreID, ";
                    strSQL = strSQL + "@Debit, @Credit, @NetAmount, @VATAmount, @GrossAmount, @AllocAmount, @DiscAmount, ";
                    strSQL = strSQL + "@VATID, @VATRefID, @VATCode, @VATRate, @Narration, @HeaderNarration, @CreatedBy, ";
                    strSQL = strSQL + "@CreatedOn, @ConvDebit, @ConvCredit, @ConvNetAmount, @ConvVatAmount, @ConvGrossAmount, @ConvGrossAmount1) ";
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
                    sqlComm.Parameters.Add(new SqlParameter("@AllocAmount", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@DiscAmount", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@VATID", SqlDbType.Int));
                    sqlComm.Parameters.Add(new SqlParameter("@VATRefID", SqlDbType.Int));
                    sqlComm.Parameters.Add(new SqlParameter("@VATCode", SqlDbType.VarChar));
                    sqlComm.Parameters.Add(new SqlParameter("@VATRate", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@Narration", SqlDbType.VarChar));
                    sqlComm.Parameters.Add(new SqlParameter("@HeaderNarration", SqlDbType.VarChar));
                    sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
                    sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
                    sqlComm.Parameters.Add(new SqlParameter("@ConvDebit", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@ConvCredit", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@ConvNetAmount", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@ConvVatAmount", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@ConvGrossAmount", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@ConvGrossAmount1", SqlDbType.Float));
                    sqlComm.Parameters["@TranID"].Value = PaymentTranID;
                    sqlComm.Parameters["@DocNo"].Value = "";
                    sqlComm.Parameters["@DocDate"].Value = PaymentTranDate;
                    sqlComm.Parameters["@RefNo"].Value = strRefNo;
                    sqlComm.Parameters["@PayType"].Value = strPayType;
                    sqlComm.Parameters["@TranDate"].Value = PaymentTranDate;
                    sqlComm.Parameters["@PeriodNo"].Value = PaymentPeriodNo;
                    sqlComm.Parameters["@TranType"].Value = "Payment";
                    sqlComm.Parameters["@TranSubType"].Value = "Control";
                    sqlComm.Parameters["@SupplierID"].Value = intSupplierID;
                    sqlComm.Parameters["@NominalID"].Value = intNominalID;
                    sqlComm.Parameters["@AnalysisID"].Value = intAnalysisID;
                    sqlComm.Parameters["@CostCentreID"].Value = CostCentreID;
                    sqlComm.Parameters["@Debit"].Value = 0;
                    // When a VAT row was written, this credit equals the two debits above, so the
                    // rows balance: net 100 and VAT 20 debit 20 and 100 and credit 120.
                    sqlComm.Parameters["@Credit"].Value = SplitNetAmount + SplitVATAmount;
                    sqlComm.Parameters["@NetAmount"].Value = SplitNetAmount;
                    sqlComm.Parameters["@VATAmount"].Value = SplitVATAmount;
                    sqlComm.Parameters["@GrossAmount"].Value = (SplitNetAmount + SplitVATAmount);
                    sqlComm.Parameters["@AllocAmount"].Value = SplitAllocAmt;
                    sqlComm.Parameters["@DiscAmount"].Value = 0;
                    sqlComm.Parameters["@ConvDebit"].Value = 0;
                    // ConvCredit and ConvGrossAmount both hold the converted gross; for gross 120
                    // at factor 1.5 that is 180.
                    sqlComm.Parameters["@ConvCredit"].Value = Round(((SplitNetAmount + SplitVATAmount) * dblCurrencyFactor), 2);
                    sqlComm.Parameters["@ConvNetAmount"].Value = Round((SplitNetAmount * dblCurrencyFactor), 2);
                    sqlComm.Parameters["@ConvVATAmount"].Value = Round((SplitVATAmount * dblCurrencyFactor), 2);
                    sqlComm.Parameters["@ConvGrossAmount"].Value = Round(((SplitNetAmount + SplitVATAmount) * dblCurrencyFactor), 2);
                    sqlComm.Parameters["@ConvGrossAmount1"].Value = Round(((SplitNetAmount + SplitVATAmount) * dblCurrencyFactor), 2);

                    // The stored ConvGrossAmount1 is decided here, by the same two rules used on
                    // the VAT and analysis rows.
                    if (SameCurrency)
                    {
                        double g = Round(((SplitNetAmount + SplitVATAmount) * dblCurrencyFactor), 2);
                        sqlComm.Parameters["@ConvGrossAmount1"].Value = Round((g / dblCurrencyFactor), 2);
                    }
                    else
                    {
                        double g = Round(((dblNetAmount + dblVATAmount) * dblCurrencyFactor), 2);
                        sqlComm.Parameters["@ConvGrossAmount1"].Value = Round((g / dblSuppCurrencyFactor), 2);
                    }
                    
                    // The control row carries no VAT details: its VAT ID, reference and rate are
                    // zero and its code is empty.
                    sqlComm.Parameters["@VATID"].Value = 0;
                    sqlComm.Parameters["@VATRefID"].Value = 0;
                    sqlComm.Parameters["@VATCode"].Value = "";
                    sqlComm.Parameters["@VATRate"].Value = 0;
                    // Narration repeats the header notes rather than the split's Notes.
                    sqlComm.Parameters["@Narration"].Value = strHNotes;
                    sqlComm.Parameters["@HeaderNarration"].Value = strHNotes;
                    sqlComm.Parameters["@CreatedBy"].Value = intUserID;
                    sqlComm.Parameters["@CreatedOn"].Value = System.DateTime.Today;
                    sqlComm.ExecuteNonQuery();
                }

                // Only a transaction opened by this call is committed here. Under a caller's
                // transaction nothing is committed, and the connection stays open for further
                // statements.
                if (!boolInTran)
                {
                    sqlTran.Commit();
                    sqlComm.Dispose();
                    sqlConn.Close();
                }

                // Reached only after every statement has run without throwing.
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                return true;
            }
            catch (Exception e)
            {
                // The full exception text, including the stack trace, is kept in strErrMsg so the
                // caller can read it after a false return.
                strErrMsg = e.ToString();
                // Rollback and cleanup happen only for a transaction this call opened. With
                // boolInTran true, the caller's transaction is left open and uncommitted, so the
                // caller decides whether to roll it back when false is returned.
                if (!boolInTran)
                {
                    // The Connection check avoids calling Rollback on a transaction that has
                    // already completed, whose Connection is null.
                    if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                    // A query that failed mid-read can leave the reader open, so it is closed
                    // before the command is disposed and the connection is closed.
                    if (dcSupp != null && !dcSupp.IsClosed) { dcSupp.Close(); }
                    if (sqlComm != null) sqlComm.Dispose();
                    sqlConn.Close();
                }
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                // A false return means the rows for this split may be incomplete. Rows written
                // under a caller's transaction stay pending until that caller commits or rolls
                // back.
                return false;
            }
        }
    }
}
