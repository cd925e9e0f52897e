/*
 * Allocates an adjustment journal against a purchase document inside one database transaction,
 * then records the allocation and updates the allocated totals on both sides. If cost centres are
 * enabled and the adjustment still carries an amount on the suspense cost centre, that amount is
 * split across the document's Control cost centres in proportion to their gross amounts. For each
 * share it writes VAT, Analysis and Control lines and reduces or removes the suspense lines. Every
 * statement runs through the shared sqlComm and sqlTran, which are either opened here or supplied
 * by a caller that has set boolInTran.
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
        /// Allocates AllocAmount plus DiscountAmount from the adjustment Journal row JournalID to
        /// the document Journal row InvoiceID, and returns true once every statement has run. On
        /// any exception it stores the full exception text in strErrMsg and returns false. If it
        /// owns the transaction it also rolls back. SuspenseCostCentreID identifies the cost centre
        /// whose lines are moved. VATControlID becomes the NominalID of each new VAT line. TranType
        /// is the adjustment's transaction type and is matched against the TranType column of the
        /// adjustment's lines.
        /// </summary>
        public bool InsertAllocationForJournal(int InvoiceID, int JournalID, int SuspenseCostCentreID, int VATControlID, double AllocAmount, double DiscountAmount,string TranType)
        {
            string strSQL;
            String strUseCostCentre = "";
            bool boolFound = false;
            double dblGrossAmount = 0;
            // Running remainder of the gross being spread across cost centres. Each row except the
            // last subtracts its rounded share, so the last row takes whatever is left.
            double dblAllocAmount = 0;
            double dblDiscountAmount = 0;
            // Running remainder of the discount, kept in step with dblAllocAmount. It stays at
            // zero when the allocation is capped at the suspense gross.
            double dblTotDiscAmount = 0;
            int intJourRecCount = 0;
            int intCostCentreID = 0;
            // Not a Journal ID here. It counts loop passes so the final Control row can be
            // recognised and given the remainder.
            int intAdjID = 0;
            bool boolIsPayment = false;
            string strAdjTranType = "";
            int intDocTranID = 0;
            double dblDocGrossAmount = 0;
            // Convert.ToDateTime(null) gives DateTime.MinValue. That value is written to the
            // Allocation row if the document row is not found.
            DateTime dtDocTranDate = Convert.ToDateTime(null);
            string strDocDocNo = "";
            string strDocRefNo = "";
            string strDocPurpose = "";
            DateTime dtAdjTranDate = Convert.ToDateTime(null);
            int intAdjTranID = 0;
            int intAdjPeriodNo = 0;
            int intAdjNominalID = 0;
            int intAdjAnalysisID = 0;
            int intAdjSupplierID = 0;
            string strAdjNarration = "";
            int intTempID = 0;
            int intAdjVATID = 0;
            string strAdjVATCode = "";
            double dblAdjVATRate = 0;
            // Gross of the adjustment's Analysis line on the suspense cost centre. It caps how
            // much can be redistributed, and it decides whether the suspense lines are reduced or
            // deleted.
            double dblAdjCostCentreGrossAmount = 0;
            double dblJourAllocAmount = 0;
            double dblTotAllocAmount = 0;
            // Declared outside the try block so the catch handler can close a reader or dispose a
            // table that was still open when a statement failed.
            SqlDataReader DataRead = null;
            DataTable dt = null;
            // The wait cursor is reset to Cursors.Default on both the success and the failure
            // return.
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                // When boolInTran is set, the caller has already prepared sqlConn, sqlTran and
                // sqlComm, and it keeps responsibility for committing or rolling back. Otherwise
                // this method builds its own transaction and finishes it before returning.
                if (!boolInTran) //Not part of multiple table update this app
                {
                    // Closing an already-open connection first means BeginTransaction always
                    // starts on a freshly opened connection.
                    if (sqlConn.State == ConnectionState.Open)
                        sqlConn.Close();
                    sqlConn.Open();
                    sqlTran = sqlConn.BeginTransaction();
                    sqlComm = new SqlCommand();
                    sqlComm.Connection = sqlConn;
                    sqlComm.Transaction = sqlTran;
                }

                //First Check cost centre settings
                strSQL = "SELECT UseCostCentre FROM Settings ";
                // The same command object is reused for every statement, so its parameters are
                // cleared each time. Only the first Settings row is read. The comparisons with
                // "Yes" later on are exact and case-sensitive.
                sqlComm.CommandText = strSQL;
                sqlComm.Parameters.Clear();
                DataRead = sqlComm.ExecuteReader();
                if (DataRead.Read())
                    strUseCostCentre = Convert.ToString(DataRead["UseCostCentre"]);
                DataRead.Close();

                //Get the document transaction type
                strSQL = "SELECT TranID, TranType, TranDate, DiscAmount, GrossAmount FROM Journal ";
                // Reads the document row. Its TranID and TranType identify the document's other
                // Journal lines, and its GrossAmount is the denominator for every proportional
                // share below.
                strSQL += "WHERE ID = @ID ";
                sqlComm.CommandText = strSQL;
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                sqlComm.Parameters["@ID"].Value = InvoiceID;
                DataRead = sqlComm.ExecuteReader();
                // If several rows matched, the values from the last row read would win.
                while (DataRead.Read())
                {
                    intDocTranID = Convert.ToInt32(DataRead["TranID"]);
                    strAdjTranType = Convert.ToString(DataRead["TranType"]);
                    // Only an exact "Payment" type makes the later AllocAmount and DiscAmount
                    // updates on the document side negative.
                    if (strAdjTranType == "Payment")
                        boolIsPayment = true;
                    dtDocTranDate = Convert.ToDateTime(DataRead["TranDate"]);
                    // This value is overwritten per cost centre inside the distribution loop
                    // before it is used again.
                    dblDiscountAmount = Convert.ToDouble(DataRead["DiscAmount"]);
                    dblDocGrossAmount = Convert.ToDouble(DataRead["GrossAmount"]);
                }
                DataRead.Close();


                //Get the adjustment details
                strSQL = "SELECT ID, TranID, TranDate, DocNo, RefNo, PeriodNo, ";
                // Reads the adjustment row. Its TranID, dates, DocNo, RefNo, PeriodNo, NominalID,
                // SupplierID and Purpose are copied onto every VAT, Analysis and Control line
                // inserted below.
                strSQL += "NominalID, AnalysisID, SupplierID, Purpose FROM Journal ";
                strSQL += "WHERE ID = @ID ";
                sqlComm.CommandText = strSQL;
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                sqlComm.Parameters["@ID"].Value = JournalID;
                DataRead = sqlComm.ExecuteReader();
                // If JournalID matches nothing, the zero, empty and MinValue defaults are used for
                // the inserted lines.
                if (DataRead.Read())
                {
                    intAdjTranID = Convert.ToInt32(DataRead["TranID"]);
                    dtAdjTranDate = Convert.ToDateTime(DataRead["TranDate"]);
                    strDocDocNo = Convert.ToString(DataRead["DocNo"]);
                    strDocRefNo = Convert.ToString(DataRead["RefNo"]);
                    intAdjPeriodNo = Convert.ToInt32(DataRead["PeriodNo"]);
                    intAdjNominalID = Convert.ToInt32(DataRead["NominalID"]);
                    intAdjSupplierID = Convert.ToInt32(DataRead["SupplierID"]);
                    strDocPurpose = Convert.ToString(DataRead["Purpose"]);
                }
                DataRead.Close();

                // Everything up to the Allocation record runs only when cost centres are enabled.
                // This branch also creates dt, which the later "Yes" branch depends on.
                if (strUseCostCentre == "Yes")
                {
                    strSQL = "SELECT ID, GrossAmount, VATID, VATCode, VATRate, NominalID, Narration ";
                    // Looks for the adjustment's Analysis line that still sits on the suspense
                    // cost centre. Its VAT settings, nominal, narration and gross drive the
                    // redistribution. Only the first matching row is read.
                    strSQL += "FROM JOURNAL WHERE TranID = @TranID AND ";
                    strSQL += "TranType = @TranType ";
                    strSQL += "AND TranSubType = 'Analysis' AND CostCentreID = @CostCentreID ";
                    sqlComm.CommandText = strSQL;
                    sqlComm.Parameters.Clear();
                    sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                    sqlComm.Parameters["@TranID"].Value = intAdjTranID;
                    sqlComm.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
                    sqlComm.Parameters["@TranType"].Value = TranType ?? "";
                    sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                    sqlComm.Parameters["@CostCentreID"].Value = SuspenseCostCentreID;
                   
                    DataRead = sqlComm.ExecuteReader();
                    // Reset to zero so that no matching suspense line means nothing is
                    // redistributed.
                    dblAdjCostCentreGrossAmount = 0;
                    if (DataRead.Read())
                    {
                        intAdjVATID = Convert.ToInt32(DataRead["VATID"]);
                        strAdjVATCode = Convert.ToString(DataRead["VATCode"]);
                        dblAdjVATRate = Convert.ToDouble(DataRead["VATRate"]);
                        // The Analysis line's NominalID is kept in intAdjAnalysisID. It becomes
                        // the NominalID of new Analysis lines and the AnalysisID of new Control
                        // lines.
                        intAdjAnalysisID = Convert.ToInt32(DataRead["NominalID"]);
                        strAdjNarration = Convert.ToString(DataRead["Narration"]);
                        dblAdjCostCentreGrossAmount = Convert.ToDouble(DataRead["GrossAmount"]);
                    }
                    DataRead.Close();

                    // Holds the document's Control lines, one per cost centre: ID, TranID,
                    // CostCentreID and gross Amount. It is used twice: to split the adjustment
                    // here, and later to raise each Control line's AllocAmount. It stays empty
                    // when there is no suspense gross.
                    dt = new DataTable();
                    dt.Columns.Add("ID", System.Type.GetType("System.Int32"));
                    dt.Columns.Add("TranID", System.Type.GetType("System.Int32"));
                    dt.Columns.Add("CostCentreID", System.Type.GetType("System.String"));
                    dt.Columns.Add("Amount", System.Type.GetType("System.Decimal"));
                    // Zero or negative suspense gross skips the whole redistribution. The Master
                    // Control/Control VAT refresh is skipped as well.
                    if (dblAdjCostCentreGrossAmount > 0)
                    {
                        strSQL = "SELECT ID, TranID, CostCentreID, GrossAmount FROM Journal ";
                        // Loads every Control line of the document transaction. Each one
                        // represents a cost centre share of the document's gross.
                        strSQL += "WHERE TranID = @TranID AND TranType = @TranType ";
                        strSQL += "AND TranSubType = 'Control' ";
                        sqlComm.CommandText = strSQL;
                        sqlComm.Parameters.Clear();
                        sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                        sqlComm.Parameters["@TranID"].Value = intDocTranID;
                        sqlComm.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
                        sqlComm.Parameters["@TranType"].Value = strAdjTranType;
                        DataRead = sqlComm.ExecuteReader();
                        while (DataRead.Read())
                        {
                            dt.Rows.Add(new object[] { Convert.ToInt32(DataRead["ID"]), Convert.ToInt32(DataRead["TranID"]), Convert.ToInt32(DataRead["CostCentreID"]), Convert.ToDouble(DataRead["GrossAmount"]) });
                        }
                        DataRead.Close();

                        intAdjID = 0;
                        // Caps the amount to spread at the suspense gross. For example, with
                        // suspense gross 500, an AllocAmount of 400 and a discount of 10 spreads
                        // 400 with discount 10. An AllocAmount of 600 spreads only 500, and the
                        // discount total stays zero.
                        if (AllocAmount <= dblAdjCostCentreGrossAmount)
                        {
                            dblAllocAmount = AllocAmount;
                            dblTotDiscAmount = DiscountAmount;
                            dblTotAllocAmount = AllocAmount;
                        }
                        else
                        {
                            dblAllocAmount = dblAdjCostCentreGrossAmount;
                            dblTotAllocAmount = dblAdjCostCentreGrossAmount;
                        }
                        // Rows are visited in the order the Control query returned them. Whichever
                        // row comes last absorbs the rounding remainder.
                        foreach (DataRow dr in dt.Rows)
                        {
                            intAdjID++;
                            intCostCentreID = Convert.ToInt32(dr["CostCentreID"]);
                            // The last row takes the remaining dblAllocAmount instead of its own
                            // proportional share. This keeps the per-row grosses summing exactly
                            // to the capped amount.
                            if (intAdjID==dt.Rows.Count)
                            {
                                dblGrossAmount = dblAllocAmount;
                                // Extracts VAT from a VAT-inclusive gross. A gross of 120 at rate
                                // 20 gives 120*20/120 = 20.00 VAT and a net of 100. A rate of 0
                                // gives zero VAT.
                                dblJourAllocAmount = Round((dblGrossAmount * dblAdjVATRate / (100 + dblAdjVATRate)), 2);
                                dblDiscountAmount = dblTotDiscAmount;
                                dblTotDiscAmount = 0;
                            }
                            else
                            {
                                // Proportional share by document gross. With Control amounts 200
                                // and 100, a document gross of 300 and 100 to spread, the first
                                // row gets 66.67 and 33.33 is left for the last row.
                                dblGrossAmount = Round((Convert.ToDouble(dr["Amount"]) * dblTotAllocAmount / dblDocGrossAmount),2);
                                dblJourAllocAmount = Round((dblGrossAmount * dblAdjVATRate / (100 + dblAdjVATRate)), 2);
                                dblAllocAmount -= dblGrossAmount;
                                // The discount share is worked out the same way from the full
                                // DiscountAmount, and the last row takes what remains in
                                // dblTotDiscAmount.
                                dblDiscountAmount = Round((Convert.ToDouble(dr["Amount"]) * DiscountAmount / dblDocGrossAmount), 2);
                                dblTotDiscAmount -= dblDiscountAmount;
                            }
                            // A document Control line on the suspense cost centre gets no new
                            // lines and no suspense adjustment. The loop simply moves on, although
                            // its share has already been taken from the running remainders.
                            if (SuspenseCostCentreID == intCostCentreID)
                            {
                                //Do not do anything as gross amount already allocated
                            }
                            else
                            {
                                strSQL = "";
                                // Inserts the VAT line first, because the Analysis line inserted
                                // next stores this line's new ID in VATRefID. The trailing SELECT
                                // returns that identity value in the same batch.
                                strSQL += "INSERT INTO Journal (TranID, DocNo, DocDate, RefNo, TranDate, PeriodNo, ";
                                strSQL += "TranType, TranSubType, Purpose, SupplierID, NominalID, AnalysisID, CostCentreID, ";
                                strSQL += "Debit, Credit, NetAmount, VATAmount, GrossAmount, VATID, ";
                                strSQL += "VATRefID, VATCode, VATRate, Narration, CreatedBy, ";
                                strSQL += "CreatedOn) ";
                                strSQL += "Values (@TranID, @DocNo, @DocDate, @RefNo, @TranDate, @PeriodNo, ";
                                strSQL += "@TranType, @TranSubType, @Purpose, @SupplierID, @NominalID, @AnalysisID, @CostCentreID,";
                                strSQL += "@Debit, @Credit, @NetAmount, @VATAmount, @GrossAmount, @VATID, ";
                                strSQL += "@VATRefID, @VATCode, @VATRate, @Narration, @CreatedBy, ";
                                strSQL += "@CreatedOn) ";
                                strSQL += "SELECT @@IDENTITY AS ID";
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
                                sqlComm.Parameters.Add(new SqlParameter("@Purpose", SqlDbType.VarChar));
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
                                sqlComm.Parameters["@TranID"].Value = intAdjTranID;
                                sqlComm.Parameters["@DocNo"].Value = strDocDocNo;
                                sqlComm.Parameters["@DocDate"].Value = dtAdjTranDate;
                                sqlComm.Parameters["@RefNo"].Value = strDocRefNo;
                                sqlComm.Parameters["@TranDate"].Value = dtAdjTranDate;
                                sqlComm.Parameters["@PeriodNo"].Value = intAdjPeriodNo;
                                // TranType is passed as given here, while the lookups use TranType
                                // ?? "".
                                sqlComm.Parameters["@TranType"].Value = TranType;
                                sqlComm.Parameters["@TranSubType"].Value = "VAT";
                                sqlComm.Parameters["@Purpose"].Value = strDocPurpose;
                                sqlComm.Parameters["@SupplierID"].Value = intAdjSupplierID;
                                // The VAT line posts to the VAT control nominal. The adjustment's
                                // own nominal goes in AnalysisID.
                                sqlComm.Parameters["@NominalID"].Value = VATControlID;
                                sqlComm.Parameters["@AnalysisID"].Value = intAdjNominalID;
                                sqlComm.Parameters["@CostCentreID"].Value = intCostCentreID;
                                sqlComm.Parameters["@Debit"].Value = 0;
                                // VAT lines are credits of the VAT portion. Net and gross are
                                // stored alongside it for reporting.
                                sqlComm.Parameters["@Credit"].Value = dblJourAllocAmount;
                                sqlComm.Parameters["@NetAmount"].Value = dblGrossAmount - dblJourAllocAmount;
                                sqlComm.Parameters["@VATAmount"].Value = dblJourAllocAmount;
                                sqlComm.Parameters["@GrossAmount"].Value = dblGrossAmount;
                                sqlComm.Parameters["@VATID"].Value = intAdjVATID;
                                sqlComm.Parameters["@VATRefID"].Value = 0;
                                sqlComm.Parameters["@VATCode"].Value = strAdjVATCode;
                                sqlComm.Parameters["@VATRate"].Value = dblAdjVATRate;
                                sqlComm.Parameters["@Narration"].Value = strAdjNarration;
                                sqlComm.Parameters["@CreatedBy"].Value = intUserID;
                                sqlComm.Parameters["@CreatedOn"].Value = DateTime.Today;
                                // The insert batch ends in a SELECT, so it is run as a reader to
                                // capture the new VAT line's ID. If no row comes back, intTempID
                                // keeps its previous value.
                                DataRead = sqlComm.ExecuteReader();
                                if (DataRead.Read())
                                    intTempID = Convert.ToInt32(DataRead["ID"]);
                                DataRead.Close();

                                strSQL = "";
                                // Inserts the Analysis line for this cost centre, crediting the
                                // net amount. Its NominalID comes from the suspense Analysis line,
                                // so the expense stays on the same nominal but moves cost centre.
                                strSQL += "INSERT INTO Journal (TranID, DocNo, DocDate, RefNo, TranDate, PeriodNo, ";
                                strSQL += "TranType, TranSubType, Purpose, SupplierID, NominalID, AnalysisID, CostCentreID, ";
                                strSQL += "Debit, Credit, NetAmount, VATAmount, GrossAmount,VATID, ";
                                strSQL += "VATRefID, VATCode, VATRate, Narration, CreatedBy, ";
                                strSQL += "CreatedOn) ";
                                strSQL += "Values (@TranID, @DocNo, @DocDate, @RefNo, @TranDate, @PeriodNo, ";
                                strSQL += "@TranType, @TranSubType, @Purpose, @SupplierID, @NominalID, @AnalysisID, @CostCentreID, ";
                                strSQL += "@Debit, @Credit, @NetAmount, @VATAmount, @GrossAmount, @VATID, ";
                                strSQL += "@VATRefID, @VATCode, @VATRate, @Narration, @CreatedBy, ";
                                strSQL += "@CreatedOn) ";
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
                                sqlComm.Parameters.Add(new SqlParameter("@Purpose", SqlDbType.VarChar));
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
                                sqlComm.Parameters["@TranID"].Value = intAdjTranID;
                                sqlComm.Parameters["@DocNo"].Value = strDocDocNo;
                                sqlComm.Parameters["@DocDate"].Value = dtAdjTranDate;
                                sqlComm.Parameters["@RefNo"].Value = strDocRefNo;
                                sqlComm.Parameters["@TranDate"].Value = dtAdjTranDate;
                                sqlComm.Parameters["@PeriodNo"].Value = intAdjPeriodNo;
                                sqlComm.Parameters["@TranType"].Value = TranType;
                                sqlComm.Parameters["@TranSubType"].Value = "Analysis";
                                sqlComm.Parameters["@Purpose"].Value = strDocPurpose;
                                sqlComm.Parameters["@SupplierID"].Value = intAdjSupplierID;
                                sqlComm.Parameters["@NominalID"].Value = intAdjAnalysisID;
                                sqlComm.Parameters["@AnalysisID"].Value = intAdjNominalID;
                                sqlComm.Parameters["@CostCentreID"].Value = intCostCentreID;
                                sqlComm.Parameters["@Debit"].Value = 0;
                                sqlComm.Parameters["@Credit"].Value = dblGrossAmount - dblJourAllocAmount;
                                sqlComm.Parameters["@NetAmount"].Value = dblGrossAmount - dblJourAllocAmount;
                                sqlComm.Parameters["@VATAmount"].Value = dblJourAllocAmount;
                                sqlComm.Parameters["@GrossAmount"].Value = dblGrossAmount;
                                sqlComm.Parameters["@VATID"].Value = intAdjVATID;
                                // Links this Analysis line to the VAT line just inserted.
                                sqlComm.Parameters["@VATRefID"].Value = intTempID;
                                sqlComm.Parameters["@VATCode"].Value = strAdjVATCode;
                                sqlComm.Parameters["@VATRate"].Value = dblAdjVATRate;
                                sqlComm.Parameters["@Narration"].Value = strAdjNarration;
                                sqlComm.Parameters["@CreatedBy"].Value = intUserID;
                                sqlComm.Parameters["@CreatedOn"].Value = DateTime.Today;
                                sqlComm.ExecuteNonQuery();

                                // Checks whether the adjustment already has a Control line on this
                                // cost centre, for example from an earlier allocation. This
                                // decides between adding to it and creating one.
                                strSQL = "SELECT Count(ID) TotRec FROM Journal ";
                                strSQL += "WHERE TranID = @TranID AND TranType = @TranType ";
                                strSQL += "AND TranSubType = 'Control' AND CostCentreID = @CostCentreID ";
                                sqlComm.CommandText = strSQL;
                                sqlComm.Parameters.Clear();
                                sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                                sqlComm.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
                                sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                                sqlComm.Parameters["@TranID"].Value = intAdjTranID;
                                sqlComm.Parameters["@TranType"].Value = TranType ?? "";
                                sqlComm.Parameters["@CostCentreID"].Value = intCostCentreID;
                                DataRead = sqlComm.ExecuteReader();
                                if (DataRead.Read())
                                    intJourRecCount = Convert.ToInt32(DataRead["TotRec"]);
                                DataRead.Close();

                                // An existing Control line is topped up. The debit, net, VAT,
                                // gross and AllocAmount all grow by this share, so repeated
                                // allocations accumulate on one line per cost centre.
                                if (intJourRecCount > 0)
                                {
                                    strSQL = "";
                                    strSQL += "UPDATE Journal SET Debit = Debit + @Debit, Credit = Credit + @Credit, ";
                                    strSQL += "NetAmount = NetAmount + @NetAmount, VATAmount = VATAmount + @VATAmount, ";
                                    strSQL += "GrossAmount = GrossAmount + @GrossAmount, AllocAmount = AllocAmount + @AllocAmount ";
                                    strSQL += "WHERE TranID = @TranID AND TranType = @TranType ";
                                    strSQL += "AND TranSubType = 'Control' AND CostCentreID = @CostCentreID ";
                                    sqlComm.CommandText = strSQL;
                                    sqlComm.Parameters.Clear();
                                    sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                                    sqlComm.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
                                    sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                                    sqlComm.Parameters.Add(new SqlParameter("@Debit", SqlDbType.Float));
                                    sqlComm.Parameters.Add(new SqlParameter("@Credit", SqlDbType.Float));
                                    sqlComm.Parameters.Add(new SqlParameter("@NetAmount", SqlDbType.Float));
                                    sqlComm.Parameters.Add(new SqlParameter("@VATAmount", SqlDbType.Float));
                                    sqlComm.Parameters.Add(new SqlParameter("@GrossAmount", SqlDbType.Float));
                                    sqlComm.Parameters.Add(new SqlParameter("@AllocAmount", SqlDbType.Float));
                                    sqlComm.Parameters["@TranID"].Value = intAdjTranID;
                                    sqlComm.Parameters["@TranType"].Value = TranType ?? "";
                                    sqlComm.Parameters["@CostCentreID"].Value = intCostCentreID;
                                    sqlComm.Parameters["@Debit"].Value = dblGrossAmount;
                                    sqlComm.Parameters["@Credit"].Value = 0;
                                    sqlComm.Parameters["@NetAmount"].Value = dblGrossAmount - dblJourAllocAmount;
                                    sqlComm.Parameters["@VATAmount"].Value = dblJourAllocAmount;
                                    sqlComm.Parameters["@GrossAmount"].Value = dblGrossAmount;
                                    sqlComm.Parameters["@AllocAmount"].Value = dblGrossAmount;
                                    sqlComm.ExecuteNonQuery();
                                }
                                else
                                {
                                    strSQL = "";
                                    // A new Control line starts with the share as its debit and as
                                    // already allocated. Unlike the VAT and Analysis lines, it
                                    // gets an empty narration.
                                    strSQL += "INSERT INTO Journal (TranID, DocNo, DocDate, RefNo, TranDate, PeriodNo, ";
                                    strSQL += "TranType, TranSubType,Purpose, SupplierID, NominalID, AnalysisID, CostCentreID, ";
                                    strSQL += "Debit, Credit, NetAmount, VATAmount, GrossAmount, AllocAmount, VATID, ";
                                    strSQL += "VATRefID, VATCode, VATRate, Narration, CreatedBy, ";
                                    strSQL += "CreatedOn) ";
                                    strSQL += "Values (@TranID, @DocNo, @DocDate, @RefNo, @TranDate, @PeriodNo, ";
                                    strSQL += "@TranType, @TranSubType,@Purpose, @SupplierID, @NominalID, @AnalysisID, @CostCentreID, ";
                                    strSQL += "@Debit, @Credit, @NetAmount, @VATAmount, @GrossAmount, @AllocAmount, @VATID, ";
                                    strSQL += "@VATRefID, @VATCode, @VATRate, @Narration, @CreatedBy, ";
                                    strSQL += "@CreatedOn) ";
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
                                    sqlComm.Parameters.Add(new SqlParameter("@Purpose", SqlDbType.VarChar));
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
                                    sqlComm.Parameters.Add(new SqlParameter("@VATID", SqlDbType.Int));
                                    sqlComm.Parameters.Add(new SqlParameter("@VATRefID", SqlDbType.Int));
                                    sqlComm.Parameters.Add(new SqlParameter("@VATCode", SqlDbType.VarChar));
                                    sqlComm.Parameters.Add(new SqlParameter("@VATRate", SqlDbType.Float));
                                    sqlComm.Parameters.Add(new SqlParameter("@Narration", SqlDbType.VarChar));
                                    sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
                                    sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
                                    sqlComm.Parameters["@TranID"].Value = intAdjTranID;
                                    sqlComm.Parameters["@DocNo"].Value = strDocDocNo;
                                    sqlComm.Parameters["@DocDate"].Value = dtAdjTranDate;
                                    sqlComm.Parameters["@RefNo"].Value = strDocRefNo;
                                    sqlComm.Parameters["@TranDate"].Value = dtAdjTranDate;
                                    sqlComm.Parameters["@PeriodNo"].Value = intAdjPeriodNo;
                                    sqlComm.Parameters["@TranType"].Value = TranType;
                                    sqlComm.Parameters["@TranSubType"].Value = "Control";
                                    sqlComm.Parameters["@Purpose"].Value = strDocPurpose;
                                    sqlComm.Parameters["@SupplierID"].Value = intAdjSupplierID;
                                    sqlComm.Parameters["@NominalID"].Value = intAdjNominalID;
                                    sqlComm.Parameters["@AnalysisID"].Value = intAdjAnalysisID;
                                    sqlComm.Parameters["@CostCentreID"].Value = intCostCentreID;
                                    sqlComm.Parameters["@Debit"].Value = dblGrossAmount;
                                    sqlComm.Parameters["@Credit"].Value = 0;
                                    sqlComm.Parameters["@NetAmount"].Value = dblGrossAmount - dblJourAllocAmount;
                                    sqlComm.Parameters["@VATAmount"].Value = dblJourAllocAmount;
                                    sqlComm.Parameters["@GrossAmount"].Value = dblGrossAmount;
                                    sqlComm.Parameters["@AllocAmount"].Value = dblGrossAmount;
                                    sqlComm.Parameters["@VATID"].Value = intAdjVATID;
                                    sqlComm.Parameters["@VATRefID"].Value = 0;
                                    sqlComm.Parameters["@VATCode"].Value = strAdjVATCode;
                                    sqlComm.Parameters["@VATRate"].Value = dblAdjVATRate;
                                    sqlComm.Parameters["@Narration"].Value = "";
                                    sqlComm.Parameters["@CreatedBy"].Value = intUserID;
                                    sqlComm.Parameters["@CreatedOn"].Value = DateTime.Today;
                                    sqlComm.ExecuteNonQuery();
                                }
                                // Strictly less than the suspense gross means part of the suspense
                                // amount stays on the suspense cost centre. Its Control, VAT and
                                // Analysis lines are reduced by exactly what was just posted to
                                // this cost centre.
                                if (AllocAmount < dblAdjCostCentreGrossAmount)
                                {

                                    //Update the suspense cost centre details
                                    strSQL = "UPDATE Journal SET NetAmount = NetAmount - @NetAmount, ";
                                    strSQL += "VATAmount = VATAmount - @VATAmount, GrossAmount = GrossAmount - @GrossAmount, ";
                                    strSQL += "Debit = Debit - @Debit ";
                                    strSQL += "WHERE TranID = @TranID AND TranType = @TranType ";
                                    strSQL += "AND TranSubType = 'Control' AND CostCentreID = @CostCentreID ";
                                    sqlComm.CommandText = strSQL;
                                    sqlComm.Parameters.Clear();
                                    sqlComm.Parameters.Add(new SqlParameter("@NetAmount", SqlDbType.Float));
                                    sqlComm.Parameters.Add(new SqlParameter("@VATAmount", SqlDbType.Float));
                                    sqlComm.Parameters.Add(new SqlParameter("@GrossAmount", SqlDbType.Float));
                                    sqlComm.Parameters.Add(new SqlParameter("@Debit", SqlDbType.Float));
                                    sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                                    sqlComm.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
                                    sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                                    sqlComm.Parameters["@NetAmount"].Value = dblGrossAmount - dblJourAllocAmount;
                                    sqlComm.Parameters["@VATAmount"].Value = dblJourAllocAmount;
                                    sqlComm.Parameters["@GrossAmount"].Value = dblGrossAmount;
                                    // The suspense Control line loses its debit by the same gross
                                    // that the new Control line gained.
                                    sqlComm.Parameters["@Debit"].Value = dblGrossAmount;
                                    sqlComm.Parameters["@TranID"].Value = intAdjTranID;
                                    sqlComm.Parameters["@TranType"].Value = TranType ?? "";
                                    sqlComm.Parameters["@CostCentreID"].Value = SuspenseCostCentreID;
                                    sqlComm.ExecuteNonQuery();

                                    //Reverse the VAT
                                    strSQL = "UPDATE Journal SET NetAmount = NetAmount - @NetAmount, ";
                                    strSQL += "VATAmount = VATAmount - @VATAmount, GrossAmount = GrossAmount - @GrossAmount, ";
                                    strSQL += "Credit = Credit - @Credit ";
                                    strSQL += "WHERE TranID = @TranID AND TranType = @TranType ";
                                    strSQL += "AND TranSubType = 'VAT' AND CostCentreID = @CostCentreID ";
                                    sqlComm.CommandText = strSQL;
                                    sqlComm.Parameters.Clear();
                                    sqlComm.Parameters.Add(new SqlParameter("@NetAmount", SqlDbType.Float));
                                    sqlComm.Parameters.Add(new SqlParameter("@VATAmount", SqlDbType.Float));
                                    sqlComm.Parameters.Add(new SqlParameter("@GrossAmount", SqlDbType.Float));
                                    sqlComm.Parameters.Add(new SqlParameter("@Credit", SqlDbType.Float));
                                    sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                                    sqlComm.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
                                    sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                                    sqlComm.Parameters["@NetAmount"].Value = dblGrossAmount - dblJourAllocAmount;
                                    sqlComm.Parameters["@VATAmount"].Value = dblJourAllocAmount;
                                    sqlComm.Parameters["@GrossAmount"].Value = dblGrossAmount;
                                    // The suspense VAT line's credit falls by the VAT share,
                                    // matching the new VAT line's credit.
                                    sqlComm.Parameters["@Credit"].Value = dblJourAllocAmount;
                                    sqlComm.Parameters["@TranID"].Value = intAdjTranID;
                                    sqlComm.Parameters["@TranType"].Value = TranType ?? "";
                                    sqlComm.Parameters["@CostCentreID"].Value = SuspenseCostCentreID;
                                    sqlComm.ExecuteNonQuery();

                                    //Reverse the Analysis Entry
                                    strSQL = "UPDATE Journal SET NetAmount = NetAmount - @NetAmount, ";
                                    strSQL += "VATAmount = VATAmount - @VATAmount, GrossAmount = GrossAmount - @GrossAmount, ";
                                    strSQL += "Credit = Credit - @Credit ";
                                    strSQL += "WHERE TranID = @TranID AND TranType = @TranType ";
                                    strSQL += "AND TranSubType = 'Analysis' AND CostCentreID = @CostCentreID ";
                                    sqlComm.CommandText = strSQL;
                                    sqlComm.Parameters.Clear();
                                    sqlComm.Parameters.Add(new SqlParameter("@NetAmount", SqlDbType.Float));
                                    sqlComm.Parameters.Add(new SqlParameter("@VATAmount", SqlDbType.Float));
                                    sqlComm.Parameters.Add(new SqlParameter("@GrossAmount", SqlDbType.Float));
                                    sqlComm.Parameters.Add(new SqlParameter("@Credit", SqlDbType.Float));
                                    sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                                    sqlComm.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
                                    sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                                    sqlComm.Parameters["@NetAmount"].Value = dblGrossAmount - dblJourAllocAmount;
                                    sqlComm.Parameters["@VATAmount"].Value = dblJourAllocAmount;
                                    sqlComm.Parameters["@GrossAmount"].Value = dblGrossAmount;
                                    // The suspense Analysis line's credit falls by the net share,
                                    // matching the new Analysis line's credit.
                                    sqlComm.Parameters["@Credit"].Value = dblGrossAmount - dblJourAllocAmount;
                                    sqlComm.Parameters["@TranID"].Value = intAdjTranID;
                                    sqlComm.Parameters["@TranType"].Value = TranType ?? "";
                                    sqlComm.Parameters["@CostCentreID"].Value = SuspenseCostCentreID;
                                    sqlComm.ExecuteNonQuery();
                                }
                                else
                                {
                                    // When the allocation reaches or exceeds the suspense gross,
                                    // the suspense Control, Analysis and VAT lines are deleted
                                    // instead of reduced. Later passes of the loop run the same
                                    // delete again. The equal case also lands here, even though
                                    // the cap above kept AllocAmount.
                                    strSQL = "DELETE FROM JOURNAL WHERE ";
                                    strSQL += "TranID = @TranID AND TranType = @TranType ";
                                    strSQL += "AND TranSubType IN ('Control', 'Analysis', 'VAT') ";
                                    strSQL += "AND CostCentreID = @CostCentreID ";
                                    sqlComm.CommandText = strSQL;
                                    sqlComm.Parameters.Clear();
                                    sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                                    sqlComm.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
                                    sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                                    sqlComm.Parameters["@TranID"].Value = intAdjTranID;
                                    sqlComm.Parameters["@TranType"].Value = TranType ?? "";
                                    sqlComm.Parameters["@CostCentreID"].Value = SuspenseCostCentreID;
                                    sqlComm.ExecuteNonQuery();
                                }
                            }
                        }

                        //Check the number of VAT items for the Transaction
                        strSQL = "SELECT VATID, VATCode, VATRate, NominalID FROM JOURNAL ";
                        // Counts the adjustment's Analysis lines after redistribution. Only one
                        // distinct line lets a single VAT code and nominal be stamped on the
                        // header lines.
                        strSQL += "WHERE TranID = @TranID AND TranType = @TranType ";
                        strSQL += "AND TranSubType = 'Analysis' ";
                        sqlComm.CommandText = strSQL;
                        sqlComm.Parameters.Clear();
                        sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                        sqlComm.Parameters["@TranID"].Value = intAdjTranID;
                        sqlComm.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
                        sqlComm.Parameters["@TranType"].Value = TranType ?? "";
                        DataRead = sqlComm.ExecuteReader();
                        // Values are reset before reading, so having no Analysis lines also leaves
                        // zero and empty values.
                        intJourRecCount = 0;
                        intAdjVATID = 0;
                        strAdjVATCode = "";
                        dblAdjVATRate = 0;
                        intAdjAnalysisID = 0;
                        while (DataRead.Read())
                        {
                            intJourRecCount++;
                            intAdjVATID = Convert.ToInt32(DataRead["VATID"]);
                            strAdjVATCode = Convert.ToString(DataRead["VATCode"]);
                            dblAdjVATRate = Convert.ToDouble(DataRead["VATRate"]);
                            intAdjAnalysisID = Convert.ToInt32(DataRead["NominalID"]);
                            // A second line clears the captured values and stops reading. The
                            // header update below then writes zero and empty, meaning mixed
                            // analysis.
                            if (intJourRecCount > 1)
                            {
                                intAdjVATID = 0;
                                strAdjVATCode = "";
                                dblAdjVATRate = 0;
                                intAdjAnalysisID = 0;
                                break;
                            }
                        }
                        DataRead.Close();

                        //Update the Master Control and Control transactions with the VAT code
                        strSQL = "UPDATE JOURNAL SET VATID = @VATID, VATCode = @VATCode, ";
                        // Copies the single Analysis line's VAT code, rate and nominal onto all
                        // Master Control and Control lines of the adjustment transaction, or
                        // blanks them when there is more than one line.
                        strSQL += "VATRate = @VATRate, AnalysisID = @AnalysisID ";
                        strSQL += "WHERE TranID = @TranID AND TranType = @TranType ";
                        strSQL += "AND TranSubType IN ('Master Control', 'Control') ";
                        sqlComm.CommandText = strSQL;
                        sqlComm.Parameters.Clear();
                        sqlComm.Parameters.Add(new SqlParameter("@VATID", SqlDbType.Int));
                        sqlComm.Parameters.Add(new SqlParameter("@VATCode", SqlDbType.Text));
                        sqlComm.Parameters.Add(new SqlParameter("@VATRate", SqlDbType.Float));
                        sqlComm.Parameters.Add(new SqlParameter("@AnalysisID", SqlDbType.Int));
                        sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                        sqlComm.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
                        sqlComm.Parameters["@VATID"].Value = intAdjVATID;
                        sqlComm.Parameters["@VATCode"].Value = strAdjVATCode;
                        sqlComm.Parameters["@VATRate"].Value = dblAdjVATRate;
                        sqlComm.Parameters["@TranID"].Value = intAdjTranID;
                        sqlComm.Parameters["@TranType"].Value = TranType ?? "";
                        sqlComm.Parameters["@AnalysisID"].Value = intAdjAnalysisID;
                        sqlComm.ExecuteNonQuery();
                    }
                }

                // In all cases do the following updates.........
                //Save allocation record for the invoice/Journal combination
                strSQL = "SELECT * FROM Allocation WHERE DocID = @DocID ";
                // One Allocation row exists per document, adjustment and adjustment type
                // combination. Finding it decides between inserting a row and adding to it.
                strSQL += "AND AdjID = @AdjID AND AdjTranType = @AdjTranType ";
                sqlComm.CommandText = strSQL;
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@DocID", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@AdjID", SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@AdjTranType", SqlDbType.VarChar));
                sqlComm.Parameters["@DocID"].Value = InvoiceID;
                sqlComm.Parameters["@AdjID"].Value = JournalID;
                sqlComm.Parameters["@AdjTranType"].Value = TranType ?? "";
                DataRead = sqlComm.ExecuteReader();
                if (DataRead.Read())
                {
                    // Only existence matters. The row's columns are not read.
                    boolFound = true;
                }
                DataRead.Close();
                // A new allocation row stores Amount and Discount. A later call for the same
                // pair adds to both.
                if (!boolFound)
                {
                    strSQL = "INSERT INTO Allocation (DocID, DocTranType, DocTranDate, AdjID, ";
                    strSQL += "AdjTranType, AdjTranDate, Amount, Discount, CreatedBy, CreatedOn) ";
                    strSQL += "VALUES (@DocID, @DocTranType, @DocTranDate, @AdjID, ";
                    strSQL += "@AdjTranType, @AdjTranDate, @Amount, @Discount, @CreatedBy, @CreatedOn) ";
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
                    // strAdjTranType holds the document row's TranType, read at the start, so
                    // DocTranType records the document's type.
                    sqlComm.Parameters["@DocTranType"].Value = strAdjTranType;
                    sqlComm.Parameters["@DocTranDate"].Value = dtDocTranDate;
                    sqlComm.Parameters["@AdjID"].Value = JournalID;
                    sqlComm.Parameters["@AdjTranType"].Value = TranType;
                    sqlComm.Parameters["@AdjTranDate"].Value = dtAdjTranDate;
                    // The uncapped AllocAmount and DiscountAmount are recorded, whatever part of
                    // them was redistributed across cost centres.
                    sqlComm.Parameters["@Amount"].Value = AllocAmount;
                    sqlComm.Parameters["@Discount"].Value = DiscountAmount;
                    sqlComm.Parameters["@CreatedBy"].Value = intUserID;
                    sqlComm.Parameters["@CreatedOn"].Value = DateTime.Today;
                    sqlComm.ExecuteNonQuery();
                }
                else
                {
                    strSQL = "UPDATE Allocation SET Amount = Amount + @Amount , Discount = Discount + @Discount ";
                    // The update also filters on DocTranType, which the existence check did not
                    // use.
                    strSQL += "WHERE DocID = @DocID AND DocTranType = @DocTranType ";
                    strSQL += "AND AdjID = @AdjID  AND AdjTranType = @AdjTranType ";
                    sqlComm.CommandText = strSQL;
                    sqlComm.Parameters.Clear();
                    sqlComm.Parameters.Add(new SqlParameter("@Amount", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@Discount", SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@DocID", SqlDbType.Int));
                    sqlComm.Parameters.Add(new SqlParameter("@AdjID", SqlDbType.Int));
                    sqlComm.Parameters.Add(new SqlParameter("@DocTranType", SqlDbType.VarChar));
                    sqlComm.Parameters.Add(new SqlParameter("@AdjTranType", SqlDbType.VarChar));
                    sqlComm.Parameters["@Amount"].Value = AllocAmount;
                    sqlComm.Parameters["@Discount"].Value = DiscountAmount;
                    sqlComm.Parameters["@DocID"].Value = InvoiceID;
                    sqlComm.Parameters["@AdjID"].Value = JournalID;
                    sqlComm.Parameters["@DocTranType"].Value = strAdjTranType;
                    sqlComm.Parameters["@AdjTranType"].Value = TranType ?? "";
                    sqlComm.ExecuteNonQuery();
                }

                //Update the invoice journal record
                if (strUseCostCentre == "Yes")
                {
                    // The document row's AllocAmount grows by the allocation plus the discount,
                    // and DiscAmount by the discount. For a Payment document both are negated. For
                    // example, 100 with discount 5 adds -105 and -5; otherwise it adds 105 and 5.
                    strSQL = "UPDATE Journal SET AllocAmount = AllocAmount + @AllocAmount,DiscAmount= DiscAmount + @DiscAmount ";
                    strSQL += "WHERE ID = @ID ";
                    sqlComm.CommandText = strSQL;
                    sqlComm.Parameters.Clear();
                    sqlComm.Parameters.Add(new SqlParameter("@AllocAmount", SqlDbType.Float));
                    if (boolIsPayment)
                        sqlComm.Parameters["@AllocAmount"].Value = -1 * (AllocAmount + DiscountAmount);
                    else
                        sqlComm.Parameters["@AllocAmount"].Value = AllocAmount + DiscountAmount; 
                    sqlComm.Parameters.Add(new SqlParameter("@DiscAmount", SqlDbType.Float));
                    if(boolIsPayment)
                        sqlComm.Parameters["@DiscAmount"].Value = -1 * DiscountAmount;
                    else
                    sqlComm.Parameters["@DiscAmount"].Value = DiscountAmount;
                    sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                    sqlComm.Parameters["@ID"].Value = InvoiceID;
                    sqlComm.ExecuteNonQuery();

                    // dt is never null here, because the earlier branch with the same "Yes" test
                    // created it. With no suspense gross it has no rows, so this loop does
                    // nothing.
                    foreach (DataRow dr in dt.Rows)
                    {
                        strSQL = "UPDATE Journal SET AllocAmount = AllocAmount + @AllocAmount ";
                        strSQL += "WHERE ID = @ID ";
                        sqlComm.CommandText = strSQL;
                        sqlComm.Parameters.Clear();
                        sqlComm.Parameters.Add(new SqlParameter("@AllocAmount", SqlDbType.Float));
                        if (boolIsPayment)
                            sqlComm.Parameters["@AllocAmount"].Value = -1 * ((Round((Convert.ToDouble(dr["Amount"]) * AllocAmount / dblDocGrossAmount), 2)) + (Round((Convert.ToDouble(dr["Amount"]) * DiscountAmount / dblDocGrossAmount), 2)));
                        else
                        sqlComm.Parameters["@AllocAmount"].Value = (Round((Convert.ToDouble(dr["Amount"]) * AllocAmount / dblDocGrossAmount), 2)) + (Round((Convert.ToDouble(dr["Amount"]) * DiscountAmount / dblDocGrossAmount), 2));
                        sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                        sqlComm.Parameters["@ID"].Value = Convert.ToInt32(dr["ID"]);
                        sqlComm.ExecuteNonQuery();
                    }
                    // Released here on success. The catch handler disposes it on failure.
                    dt.Dispose();

                    strSQL = "UPDATE Journal SET AllocAmount = AllocAmount + @AllocAmount ";
                    strSQL += "WHERE ID = @ID ";
                    sqlComm.CommandText = strSQL;
                    sqlComm.Parameters.Clear();
                    sqlComm.Parameters.Add(new SqlParameter("@AllocAmount", SqlDbType.Float));
                    // The adjustment row itself records the full allocation, without the discount
                    // and without a sign change.
                    sqlComm.Parameters["@AllocAmount"].Value = AllocAmount;
                    sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                    sqlComm.Parameters["@ID"].Value = JournalID;
                    sqlComm.ExecuteNonQuery();
                }
                else
                {
                    // Without cost centres, no lines are split. The allocation is added to every
                    // Master Control and Control line of the document transaction, unsigned and
                    // without the discount.
                    strSQL = "UPDATE Journal SET AllocAmount = AllocAmount + @AllocAmount ";
                    strSQL += "WHERE TranID = @TranID AND TranType = @TranType ";
                    strSQL += "AND TranSubType IN ('Master Control', 'Control') ";
                    sqlComm.CommandText = strSQL;
                    sqlComm.Parameters.Clear();
                    sqlComm.Parameters.Add(new SqlParameter("@AllocAmount", SqlDbType.Float));
                    sqlComm.Parameters["@AllocAmount"].Value = AllocAmount;
                    sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                    sqlComm.Parameters["@TranID"].Value = intDocTranID;
                    sqlComm.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
                    sqlComm.Parameters["@TranType"].Value = strAdjTranType;
                    sqlComm.ExecuteNonQuery();

                    strSQL = "UPDATE Journal SET AllocAmount = AllocAmount + @AllocAmount ";
                    strSQL += "WHERE TranID = @TranID AND TranType = @TranType ";
                    strSQL += "AND TranSubType IN ('Master Control', 'Control') ";
                    sqlComm.CommandText = strSQL;
                    sqlComm.Parameters.Clear();
                    sqlComm.Parameters.Add(new SqlParameter("@AllocAmount", SqlDbType.Float));
                    sqlComm.Parameters["@AllocAmount"].Value = AllocAmount;
                    sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                    // The same increase is applied to the adjustment transaction's Master Control
                    // and Control lines, matched by its TranID and the TranType argument.
                    sqlComm.Parameters["@TranID"].Value = intAdjTranID;
                    sqlComm.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
                    sqlComm.Parameters["@TranType"].Value = TranType ?? "";
                    sqlComm.ExecuteNonQuery();
                }
                // Only a transaction opened by this method is committed and its connection closed
                // here. A caller-supplied transaction is left open for the caller to finish.
                if (!boolInTran)
                {
                    sqlTran.Commit();
                    sqlComm.Dispose();
                    sqlConn.Close();
                }
                Cursor.Current = Cursors.Default;
                // Reaching here means every statement succeeded. Under a caller's transaction,
                // nothing is committed yet.
                return true;
            }
            catch (Exception e)
            {
                // The full exception text, stack included, is kept in strErrMsg for the caller to
                // show or log, since the method itself only returns false.
                strErrMsg = e.ToString();
                if (dt != null)
                    dt.Dispose();
                // A reader left open by the failing statement is closed before the connection is
                // closed.
                if (DataRead != null && !DataRead.IsClosed)
                {
                    DataRead.Close();
                }
                if (!boolInTran)
                {
                    // SqlTransaction.Connection is null once the transaction has completed, so
                    // this rolls back only a transaction that is still active. With boolInTran
                    // set, rolling back is left to the caller.
                    if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                    if (sqlComm != null) sqlComm.Dispose();
                    sqlConn.Close();
                }
                Cursor.Current = Cursors.Default;
                // False tells the caller that nothing from this call should be considered applied.
                // The reason is in strErrMsg.
                return false;
            }
        }
    }
}
