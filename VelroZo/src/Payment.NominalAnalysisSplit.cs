/*
 * Posts one split of a supplier or non-supplier payment to the Journal table and keeps related
 * balances in step, all inside one SQL transaction. The method either opens its own connection and
 * transaction or reuses ones the caller already holds, depending on boolInTran. It writes an
 * optional VAT row first, then the analysis row, then calls InsertDiscountData and
 * InsertControlData. The VAT row's identity value links it to the analysis row. The shared fields
 * sqlConn, sqlTran and sqlComm carry the transaction through every statement, including the helper
 * calls, so the steps must run in this order on the same command object.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using VelroZo;

namespace VelroZo
{
    public partial class Payment
    {
        /// <summary>
        /// Returns true when every step succeeds and false otherwise. On an exception the text is
        /// kept in strErrMsg. Header values such as intTranID, strChequeNo, dtTranDate,
        /// intPeriodNo, intSupplierID, intNominalID, ConversionRate and intUserID come from fields
        /// of the partial Payment class, so the caller must set them first. The arguments carry
        /// only this split's amounts and codes. When boolInTran is true the caller owns the
        /// transaction and must roll back on a false result, because this method then neither
        /// commits nor rolls back.
        /// </summary>
        public bool InsertNomAnalSplitData(double SplitDiscAmount, double SplitNetAmount, double SplitVATAmount,
        double SplitAllocAmount, int VATID, string VATCode, double VATRate, int AnalysisID, int CostCentreID,
        int VATControlID, string Notes, string IsLinkedOutlay, string strYearFlag)
        {
            // Reused for every statement text below; each branch rebuilds it from scratch before
            // assigning it to sqlComm.CommandText.
            string strSQL;
            // Holds the identity of the VAT row inserted below, or stays 0 when no VAT row is
            // written. The analysis row stores it in its VATRefID column.
            int intVATRefID = 0;
            // Count of existing analysis rows for this transaction and cost centre. It decides
            // between insert and update in the supplier branch.
            int intRowCount = 0;

            // Every return path below sets the cursor back to Default, so a new early return must
            // do the same.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            // Declared outside the try so the failure paths and the catch block can close a reader
            // left open by a failed statement.
            SqlDataReader sqlRdr = null;

            try
            {
                // Standalone mode: this call owns the whole unit of work and must end it with
                // Commit or Rollback on every exit path.
                if (!boolInTran)
                {
                    // Closing an already open connection first lets Open succeed, since
                    // SqlConnection.Open throws when the connection is not closed.
                    if (sqlConn.State == System.Data.ConnectionState.Open)
                        sqlConn.Close();
                    sqlConn.Open();
                    // The transaction is kept in the shared field so that helpers using sqlComm
                    // enlist in it too.
                    sqlTran = sqlConn.BeginTransaction();

                    // A fresh command bound to the new connection and transaction. In caller-owned
                    // mode the existing sqlComm is reused as it stands.
                    sqlComm = new SqlCommand();
                    sqlComm.Connection = sqlConn;
                    sqlComm.Transaction = sqlTran;
                }

                // A VAT row is written whenever a VAT code id is given, even if SplitVATAmount is
                // 0. Non-positive ids skip it and leave intVATRefID at 0.
                if (VATID > 0)
                {
                    strSQL = "INSERT INTO Journal (TranID, DocNo, DocDate, RefNo, PayType, TranDate, PeriodNo, ";
                    strSQL += "TranType, TranSubType, SupplierID, NominalID, AnalysisID, CostCentreID, ";
                    strSQL += "Debit, Credit, NetAmount, VATAmount, GrossAmount, VATID, ";
                    strSQL += "VATRefID, VATCode, VATRate, Narration,ConversionRate, CreatedBy, ";
                    strSQL += "CreatedOn,YearFlag) ";
                    strSQL += "Values (@TranID, @DocNo, @DocDate, @RefNo, @PayType, @TranDate, @PeriodNo, ";
                    strSQL += "@TranType, @TranSubType, @SupplierID, @NominalID, @AnalysisID, @CostCentreID, ";
                    strSQL += "@Debit, @Credit, @NetAmount, @VATAmount, @GrossAmount, @VATID, ";
                    strSQL += "@VATRefID, @VATCode, @VATRate, @Narration,@ConversionRate, @CreatedBy, ";
                    strSQL += "@CreatedOn,@YearFlag) ";
                    // Appending SELECT @@IDENTITY makes the insert return the new row's identity
                    // as a one-row result named ID, read back through ExecuteReader below.
                    strSQL += "SELECT @@IDENTITY AS ID";

                    sqlComm.CommandText = strSQL;

                    // The command is shared across statements, so the previous parameter set must
                    // be cleared before adding new ones, or duplicate names would collide.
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
                    sqlComm.Parameters.Add(new SqlParameter("@ConversionRate", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
                    sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
                    sqlComm.Parameters.Add(new SqlParameter("@YearFlag", SqlDbType.VarChar));

                    // The parameter values mix class fields with this split's arguments. Only the
                    // amounts, VAT details, cost centre, notes and year flag vary per call.
                    sqlComm.Parameters["@TranID"].Value = intTranID;
                    sqlComm.Parameters["@DocNo"].Value = strChequeNo;
                    // Convert.ToDateTime(null) yields DateTime.MinValue, so an unset date field is
                    // sent as SQL NULL rather than as that minimum date.
                    if (dtTranDate == Convert.ToDateTime(null))
                        sqlComm.Parameters["@DocDate"].Value = DBNull.Value;
                    else
                        sqlComm.Parameters["@DocDate"].Value = dtTranDate;

                    sqlComm.Parameters["@RefNo"].Value = strRefNo;
                    sqlComm.Parameters["@PayType"].Value = strPayType;
                    if (dtTranDate == Convert.ToDateTime(null))
                        sqlComm.Parameters["@TranDate"].Value = DBNull.Value;
                    else
                        sqlComm.Parameters["@TranDate"].Value = dtTranDate;

                    sqlComm.Parameters["@PeriodNo"].Value = intPeriodNo;
                    // TranType "Payment" and TranSubType "VAT" are the literals that identify this
                    // row type. The later analysis lookup filters on the sibling value "Analysis".
                    sqlComm.Parameters["@TranType"].Value = "Payment";
                    sqlComm.Parameters["@TranSubType"].Value = "VAT";
                    sqlComm.Parameters["@SupplierID"].Value = intSupplierID;
                    // On the VAT row, NominalID takes the VAT control account id, while the
                    // AnalysisID column takes the intNominalID field.
                    sqlComm.Parameters["@NominalID"].Value = VATControlID;
                    sqlComm.Parameters["@AnalysisID"].Value = intNominalID;
                    sqlComm.Parameters["@CostCentreID"].Value = CostCentreID;
                    // The VAT row is a pure debit of the split's VAT amount, so Credit is fixed at
                    // 0. For example, net 100 and VAT 20 give Debit 20, NetAmount 100, VATAmount
                    // 20 and GrossAmount 120.
                    sqlComm.Parameters["@Debit"].Value = SplitVATAmount;
                    sqlComm.Parameters["@Credit"].Value = 0;
                    sqlComm.Parameters["@NetAmount"].Value = SplitNetAmount;
                    sqlComm.Parameters["@VATAmount"].Value = SplitVATAmount;
                    sqlComm.Parameters["@GrossAmount"].Value = SplitNetAmount + SplitVATAmount;
                    sqlComm.Parameters["@VATID"].Value = VATID;
                    // The VAT row itself carries no back-reference. Only the analysis row points
                    // at it, through intVATRefID.
                    sqlComm.Parameters["@VATRefID"].Value = 0;
                    sqlComm.Parameters["@VATCode"].Value = VATCode;
                    sqlComm.Parameters["@VATRate"].Value = VATRate;
                    sqlComm.Parameters["@Narration"].Value = Notes;
                    sqlComm.Parameters["@ConversionRate"].Value = ConversionRate;
                    sqlComm.Parameters["@CreatedBy"].Value = intUserID;
                    // DateTime.Today stores the date with a midnight time component, not the exact
                    // moment of posting.
                    sqlComm.Parameters["@CreatedOn"].Value = DateTime.Today;
                    // The year flag is stored trimmed. The balance checks below compare the
                    // untrimmed argument.
                    sqlComm.Parameters["@YearFlag"].Value = strYearFlag.Trim();


                    // Read returns false if no identity came back, and intVATRefID then stays 0.
                    sqlRdr = sqlComm.ExecuteReader();
                    if (sqlRdr.Read())
                        intVATRefID = System.Convert.ToInt32(sqlRdr["ID"]);

                    // The reader must be closed before the same connection runs another command,
                    // so this close comes before any balance update or further insert.
                    sqlRdr.Close();

                    // Balance maintenance runs only when boolRelateUser is set. The helper gets
                    // the shared command, which already carries the open transaction.
                    if (boolRelateUser)
                    {
                        // Balances are skipped when intPeriodNo is 9999 or the year flag is
                        // exactly "L". The arguments 0 and the VAT amount are passed in the
                        // helper's third and fourth positions, in the same way as the analysis
                        // update further down.
                        if (intPeriodNo != 9999 && strYearFlag != "L")
                            Functions.UpdateNomAnalBalance(sqlComm, VATControlID, 0, SplitVATAmount);
                    }
                }

                // insert data for ANALYSIS
                if (SplitNetAmount != 0)
                {
                    // Any non-zero net amount, negative included, produces or changes an analysis
                    // row. A zero net skips this whole block and its balance update.
                    if (intSupplierID > 0)  // has supplier; insert or update
                    {
                        // Counts Analysis rows already posted for this transaction and cost
                        // centre. The analysis nominal is not part of the match, so a second split
                        // to the same cost centre merges into the existing row.
                        strSQL = "SELECT Count(ID) TotRec FROM Journal ";
                        strSQL += "WHERE TranID = @TranID AND TranType = 'Payment' AND TranSubType = 'Analysis' ";
                        // Rows whose NominalID or AnalysisID equals the discount account are
                        // excluded, which keeps discount postings out of the merge.
                        strSQL += "AND NominalID != @DiscountID AND AnalysisID != @DiscountID ";
                        strSQL += "AND CostCentreID = @CostCentreID ";

                        sqlComm.CommandText = strSQL;

                        sqlComm.Parameters.Clear();
                        sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                        sqlComm.Parameters["@TranID"].Value = intTranID;
                        sqlComm.Parameters.Add(new SqlParameter("@DiscountID", SqlDbType.Int));
                        sqlComm.Parameters["@DiscountID"].Value = intDiscountID;
                        sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                        sqlComm.Parameters["@CostCentreID"].Value = CostCentreID;

                        sqlRdr = sqlComm.ExecuteReader();

                        // COUNT always returns one row, so Read normally succeeds. A missing row
                        // would leave intRowCount at 0, which leads to an insert.
                        if (sqlRdr.Read())
                            intRowCount = System.Convert.ToInt32(sqlRdr["TotRec"]);

                        sqlRdr.Close();

                        // No matching row yet, so a full new analysis row is inserted. Its layout
                        // is the same as the VAT insert except for the subtype, the account ids
                        // and VATRefID.
                        if (intRowCount <= 0)    // new Analysis & CostCentre record
                        {
                            strSQL = "INSERT INTO Journal (TranID, DocNo, DocDate, RefNo, PayType, TranDate, PeriodNo, ";
                            strSQL += "TranType, TranSubType, SupplierID, NominalID, AnalysisID, CostCentreID, ";
                            strSQL += "Debit, Credit, NetAmount, VATAmount, GrossAmount, VATID, ";
                            strSQL += "VATRefID, VATCode, VATRate, Narration,ConversionRate, CreatedBy, ";
                            strSQL += "CreatedOn,YearFlag) ";
                            strSQL += "Values (@TranID, @DocNo, @DocDate, @RefNo, @PayType, @TranDate, @PeriodNo, ";
                            strSQL += "@TranType, @TranSubType, @SupplierID, @NominalID, @AnalysisID, @CostCentreID, ";
                            strSQL += "@Debit, @Credit, @NetAmount, @VATAmount, @GrossAmount, @VATID, ";
                            strSQL += "@VATRefID, @VATCode, @VATRate, @Narration,@ConversionRate, @CreatedBy, ";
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
                            if (dtTranDate == Convert.ToDateTime(null))
                                sqlComm.Parameters["@DocDate"].Value = DBNull.Value;
                            else
                                sqlComm.Parameters["@DocDate"].Value = dtTranDate;

                            sqlComm.Parameters["@RefNo"].Value = strRefNo;
                            sqlComm.Parameters["@PayType"].Value = strPayType;
                            if (dtTranDate == Convert.ToDateTime(null))
                                sqlComm.Parameters["@TranDate"].Value = DBNull.Value;
                            else
                                sqlComm.Parameters["@TranDate"].Value = dtTranDate;

                            sqlComm.Parameters["@PeriodNo"].Value = intPeriodNo;
                            sqlComm.Parameters["@TranType"].Value = "Payment";
                            // The analysis row's NominalID takes the AnalysisID argument, and the
                            // AnalysisID column again takes the intNominalID field.
                            sqlComm.Parameters["@TranSubType"].Value = "Analysis";
                            sqlComm.Parameters["@SupplierID"].Value = intSupplierID;
                            sqlComm.Parameters["@NominalID"].Value = AnalysisID;
                            sqlComm.Parameters["@AnalysisID"].Value = intNominalID;
                            sqlComm.Parameters["@CostCentreID"].Value = CostCentreID;
                            sqlComm.Parameters["@Debit"].Value = SplitNetAmount;
                            sqlComm.Parameters["@Credit"].Value = 0;
                            sqlComm.Parameters["@NetAmount"].Value = SplitNetAmount;
                            sqlComm.Parameters["@VATAmount"].Value = SplitVATAmount;
                            sqlComm.Parameters["@GrossAmount"].Value = SplitNetAmount + SplitVATAmount;
                            sqlComm.Parameters["@VATID"].Value = VATID;
                            // Links this analysis row to the VAT row written above. The link is 0
                            // when VATID was not positive.
                            sqlComm.Parameters["@VATRefID"].Value = intVATRefID;
                            sqlComm.Parameters["@VATCode"].Value = VATCode;
                            sqlComm.Parameters["@VATRate"].Value = VATRate;
                            sqlComm.Parameters["@Narration"].Value = Notes;
                            sqlComm.Parameters["@ConversionRate"].Value = ConversionRate;
                            sqlComm.Parameters["@CreatedBy"].Value = intUserID;
                            sqlComm.Parameters["@CreatedOn"].Value = DateTime.Today;
                            sqlComm.Parameters["@YearFlag"].Value = strYearFlag.Trim();

                            sqlComm.ExecuteNonQuery();
                        }
                        else
                        {
                            // Adds this split's amounts onto every row that matched the count
                            // query. For example, an existing row at Debit 100 and Gross 120, plus
                            // a split of net 50 and VAT 10, becomes Debit 150 and Gross 180.
                            strSQL = "UPDATE Journal SET Debit = Debit + @Debit, Credit = Credit + @Credit, ";
                            strSQL += "NetAmount = NetAmount + @NetAmount, VATAmount = VATAmount + @VATAmount,";
                            // ConversionRate and YearFlag are overwritten with the latest values
                            // rather than summed. VATRefID, VAT code, narration and LinkedOutlay
                            // keep the values of the first insert.
                            strSQL += "GrossAmount = GrossAmount  + @GrossAmount,ConversionRate=@ConversionRate, YearFlag=@YearFlag ";
                            strSQL += "WHERE TranID = @TranID AND TranType = 'Payment' ";
                            strSQL += "AND TranSubType = 'Analysis' AND CostCentreID = @CostCentreID ";
                            strSQL += "AND NominalID != @DiscountID AND AnalysisID != @DiscountID ";

                            sqlComm.CommandText = strSQL;

                            // Only the parameters this UPDATE references are added. The WHERE
                            // clause repeats the count query's filter so it hits exactly the rows
                            // that were counted.
                            sqlComm.Parameters.Clear();
                            sqlComm.Parameters.Add(new SqlParameter("@Debit", SqlDbType.Float));
                            sqlComm.Parameters.Add(new SqlParameter("@Credit", SqlDbType.Float));
                            sqlComm.Parameters.Add(new SqlParameter("@NetAmount", SqlDbType.Float));
                            sqlComm.Parameters.Add(new SqlParameter("@VATAmount", SqlDbType.Float));
                            sqlComm.Parameters.Add(new SqlParameter("@GrossAmount", SqlDbType.Float));
                            sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                            sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                            sqlComm.Parameters.Add(new SqlParameter("@DiscountID", SqlDbType.Int));
                            sqlComm.Parameters.Add(new SqlParameter("@ConversionRate", SqlDbType.Float));
                            sqlComm.Parameters.Add(new SqlParameter("@YearFlag", SqlDbType.VarChar));

                            // Credit stays additive with 0, and Gross is derived as net plus VAT,
                            // keeping the running totals consistent with the insert path.
                            sqlComm.Parameters["@Debit"].Value = SplitNetAmount;
                            sqlComm.Parameters["@Credit"].Value = 0;
                            sqlComm.Parameters["@NetAmount"].Value = SplitNetAmount;
                            sqlComm.Parameters["@VATAmount"].Value = SplitVATAmount;
                            sqlComm.Parameters["@GrossAmount"].Value = SplitNetAmount + SplitVATAmount;
                            sqlComm.Parameters["@TranID"].Value = intTranID;
                            sqlComm.Parameters["@CostCentreID"].Value = CostCentreID;
                            sqlComm.Parameters["@DiscountID"].Value = intDiscountID;
                            sqlComm.Parameters["@YearFlag"].Value = strYearFlag.Trim();
                            sqlComm.Parameters["@ConversionRate"].Value = ConversionRate;

                            sqlComm.ExecuteNonQuery();
                        }
                    }
                    else // no supplier; always insert
                    {
                        // Without a supplier, each split always gets its own row, and LinkedOutlay
                        // is written only here, from the IsLinkedOutlay argument.
                        strSQL = "INSERT INTO Journal (TranID, DocNo, DocDate, RefNo, PayType, TranDate, PeriodNo, ";
                        strSQL += "TranType, TranSubType, SupplierID, NominalID, AnalysisID, CostCentreID, LinkedOutlay, ";
                        strSQL += "Debit, Credit, NetAmount, VATAmount, GrossAmount, VATID, ";
                        strSQL += "VATRefID, VATCode, VATRate, Narration,ConversionRate, CreatedBy, ";
                        strSQL += "CreatedOn,YearFlag) ";
                        strSQL += "Values (@TranID, @DocNo, @DocDate, @RefNo, @PayType, @TranDate, @PeriodNo, ";
                        strSQL += "@TranType, @TranSubType, @SupplierID, @NominalID, @AnalysisID, @CostCentreID, @LinkedOutlay, ";
                        strSQL += "@Debit, @Credit, @NetAmount, @VATAmount, @GrossAmount, @VATID, ";
                        strSQL += "@VATRefID, @VATCode, @VATRate, @Narration,@ConversionRate, @CreatedBy, ";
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
                        sqlComm.Parameters.Add(new SqlParameter("@ConversionRate", SqlDbType.Float));
                        sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
                        sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
                        sqlComm.Parameters.Add(new SqlParameter("@YearFlag", SqlDbType.VarChar));

                        sqlComm.Parameters["@TranID"].Value = intTranID;
                        sqlComm.Parameters["@DocNo"].Value = strChequeNo;
                        if (dtTranDate == Convert.ToDateTime(null))
                            sqlComm.Parameters["@DocDate"].Value = DBNull.Value;
                        else
                            sqlComm.Parameters["@DocDate"].Value = dtTranDate;

                        sqlComm.Parameters["@RefNo"].Value = strRefNo;
                        sqlComm.Parameters["@PayType"].Value = strPayType;
                        if (dtTranDate == Convert.ToDateTime(null))
                            sqlComm.Parameters["@TranDate"].Value = DBNull.Value;
                        else
                            sqlComm.Parameters["@TranDate"].Value = dtTranDate;

                        sqlComm.Parameters["@PeriodNo"].Value = intPeriodNo;
                        sqlComm.Parameters["@TranType"].Value = "Payment";
                        sqlComm.Parameters["@TranSubType"].Value = "Analysis";
                        sqlComm.Parameters["@SupplierID"].Value = intSupplierID;
                        sqlComm.Parameters["@NominalID"].Value = AnalysisID;
                        sqlComm.Parameters["@AnalysisID"].Value = intNominalID;
                        sqlComm.Parameters["@CostCentreID"].Value = CostCentreID;
                        // LinkedOutlay is stored as the string passed in; none of the supplier
                        // paths set this column.
                        sqlComm.Parameters["@LinkedOutlay"].Value = IsLinkedOutlay;
                        sqlComm.Parameters["@Debit"].Value = SplitNetAmount;
                        sqlComm.Parameters["@Credit"].Value = 0;
                        sqlComm.Parameters["@NetAmount"].Value = SplitNetAmount;
                        sqlComm.Parameters["@VATAmount"].Value = SplitVATAmount;
                        sqlComm.Parameters["@GrossAmount"].Value = SplitNetAmount + SplitVATAmount;
                        sqlComm.Parameters["@VATID"].Value = VATID;
                        sqlComm.Parameters["@VATRefID"].Value = intVATRefID;
                        sqlComm.Parameters["@VATCode"].Value = VATCode;
                        sqlComm.Parameters["@VATRate"].Value = VATRate;
                        sqlComm.Parameters["@Narration"].Value = Notes;
                        sqlComm.Parameters["@ConversionRate"].Value = ConversionRate;
                        sqlComm.Parameters["@CreatedBy"].Value = intUserID;
                        sqlComm.Parameters["@CreatedOn"].Value = DateTime.Today;
                        sqlComm.Parameters["@YearFlag"].Value = strYearFlag.Trim();

                        sqlComm.ExecuteNonQuery();
                    }

                    // The analysis balance uses the AnalysisID argument and the net amount, with
                    // the same period and year-flag conditions as the VAT update.
                    if (boolRelateUser)
                    {
                        // This update runs after either the insert or the merge, so merged splits
                        // still add their net amount to the balance each time.
                        if (intPeriodNo != 9999 && strYearFlag != "L")
                            Functions.UpdateNomAnalBalance(sqlComm, AnalysisID, 0, SplitNetAmount);
                    }
                }

                // insert data for DISCOUNT
                if (SplitDiscAmount > 0)
                {
                    // Discount posting runs only for a strictly positive discount, and is
                    // delegated with the split's cost centre and year flag.
                    if (InsertDiscountData(SplitDiscAmount, CostCentreID, strYearFlag) == false)
                    {
                        // In standalone mode a helper failure undoes everything this call wrote,
                        // including the VAT and analysis rows, before the connection is closed.
                        if (!boolInTran)
                        {
                            sqlTran.Rollback();
                            if (sqlRdr != null)
                                sqlRdr.Close();
                            sqlComm.Dispose();
                            sqlConn.Close();
                        }

                        // The cursor is reset before returning false, leaving the error detail to
                        // whatever the helper recorded.
                        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                        return false;
                    }
                }

                // The control posting always runs, even when every amount is zero. It receives the
                // strNarration field rather than the Notes argument, along with all four split
                // amounts.
                if (InsertControlData(SplitNetAmount, SplitVATAmount, SplitDiscAmount, SplitAllocAmount, 
                    CostCentreID, strNarration, strYearFlag) == false)
                {
                    if (!boolInTran)
                    {
                        sqlTran.Rollback();
                        if (sqlRdr != null)
                            sqlRdr.Close();
                        sqlComm.Dispose();
                        sqlConn.Close();
                    }

                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                    return false;
                }

                // Reached only when every step succeeded. The commit happens only in standalone
                // mode; in caller-owned mode the work stays pending in the caller's transaction.
                if (!boolInTran)
                {
                    sqlTran.Commit();
                    sqlComm.Dispose();
                    sqlConn.Close();
                }
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

                return true;
            }
            catch (Exception ex)
            {
                // The full exception text, including stack trace, is kept for the caller, since
                // the method reports failure only through its return value.
                strErrMsg = ex.ToString();
                if (!boolInTran)
                {
                    // SqlTransaction.Connection becomes null once the transaction has completed,
                    // so this check avoids a second rollback on an already finished transaction.
                    if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                    if (sqlRdr != null)
                        sqlRdr.Close();
                    if (sqlComm != null) sqlComm.Dispose();
                    // The connection is closed only in standalone mode. In caller-owned mode it
                    // stays open, with the transaction intact, for the caller to roll back.
                    sqlConn.Close();
                }

                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                // Exceptions are never rethrown from here; callers must check the false result and
                // strErrMsg.
                return false;
            }
        }

    }

}
