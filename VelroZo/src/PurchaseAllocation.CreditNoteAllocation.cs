/*
 * Posts the ledger effects of allocating a purchase credit note against an invoice-side journal
 * row, and records the pairing in the Allocation table, all inside one SQL transaction. When the
 * Settings row turns cost centres on, the part of the credit note held at the suspense cost centre
 * is spread over the cost centres of the invoice transaction's Control lines. Each of those cost
 * centres gets new VAT, Analysis and Control journal lines, and the suspense lines are reduced or
 * deleted. The allocated amount is then added to AllocAmount, either row by row per cost centre or
 * across the Master Control and Control lines of both transactions. The method uses the class's
 * shared connection, command and transaction fields, and opens and commits its own transaction
 * only when boolInTran is false; otherwise it runs inside the caller's transaction. Failures are
 * caught, the exception text is kept in strErrMsg and false is returned.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Windows.Forms;

namespace VelroZo
{
    public partial class PurchaseAllocation
	{
		#region Methods	
		
		/// <summary>
		/// This method stores allocation details once a Purchase Invoice is allocated against
		/// a Purchase Credit Note.
		/// </summary>
		/// <returns>Returns True if successful and False if an error occurred.</returns>
		/// <param name="InvoiceID">ID of Purchase Invoice to be allocated.</param>
		/// <param name="PurchaseCrNID">ID of Purchase Credit Note to be allocated.</param>
		/// <param name="SuspenseCostCentreID">ID of Suspense Cost Centre.</param>
		/// <param name="VATControlID">ID of VAT Control Account.</param>
		/// <param name="AllocAmount">Amount to be allocated.</param>
        public bool InsertAllocationForCreditNote(int InvoiceID, int PurchaseCrNID, int SuspenseCostCentreID, 
                                                    int VATControlID, double AllocAmount)
        {
            string strSql;
            string strUseCCentre = "";

            bool blContinue = false;

            // dblAmount holds the gross of the invoice-side journal row and is the denominator
            // whenever a share is apportioned by cost centre. dblAllocAmount holds the gross of
            // the credit note's Analysis line at the suspense cost centre. It stays 0 when cost
            // centres are off or no such line exists, and in that case the whole redistribution
            // block is skipped.
            double dblDebit1 = 0, dblAmount = 0, dblAllocAmount = 0;
            // dblToAllocate is the amount spread over cost centres, capped at the suspense gross.
            // dblRemainder starts equal to it and is reduced by each non-final share, so the last
            // cost centre takes whatever rounding leaves over.
            double dblRemainder = 0, dblToAllocate = 0;

            int intNoOfRecs = 0, intCCentreID = 0, intRowID = 0, intVATId1 = 0;
            int intCrNoteID = 0, intNominalID = 0,  intRecdTranID = 0;
            string strRecdTranType = "", strTranNo = "";
            // Convert.ToDateTime(null) yields DateTime.MinValue, and these dates keep that value
            // if the journal lookups below find no row.
            DateTime dtRecdTranDate = Convert.ToDateTime(null);
            string strCRef = "";
            DateTime dtCrNoteDate = Convert.ToDateTime(null);
            int intCrNPeriodNo = 0;
            int intSuppID = 0, intJrDrCentreID = 0, intAnaID = 0;
            string strVATCode1 = "", strNarr = "";
            double dblVATRate1 = 0, dblVATAmount = 0;

            // One reader variable is reused for every query. Each reader is closed before the next
            // command runs on the shared command and connection, and the catch block closes
            // whichever one is still open.
            SqlDataReader rsRecd = null;

            // Holds the invoice transaction's Control lines (journal ID, transaction ID, cost
            // centre, gross). They are walked once to post cost-centre lines and again to add
            // allocation amounts. The table is only created on the cost-centre path, which is why
            // the catch block tests it for null.
            DataTable tbl = null;

            // When set, the allocation amounts added to invoice-side journal rows are negated
            // rather than added as positive values.
            bool blIsAMovedPayment = false;

            // The wait cursor is put back to the default on both the success and the failure path.
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                // With boolInTran false this method owns its unit of work: the shared connection
                // is closed if open, then reopened, a new transaction is begun, and a new command
                // bound to both replaces sqlComm. With boolInTran true, sqlComm and sqlTran are
                // used as the caller left them, so every statement below joins the caller's
                // transaction.
                if (boolInTran == false)
                {
                    if (sqlConn.State == System.Data.ConnectionState.Open)
                    {
                        sqlConn.Close();
                    }
                    sqlConn.Open();
                    sqlTran = sqlConn.BeginTransaction();
                    sqlComm = new SqlCommand();
                    sqlComm.Connection = sqlConn;
                    sqlComm.Transaction = sqlTran;
                }

                // Reads the cost-centre switch from Settings. Only the exact text Yes enables the
                // cost-centre path. If Settings has no row, the switch stays empty and the simpler
                // non-cost-centre updates are used.
                strSql = "SELECT UseCostCentre FROM Settings ";
                sqlComm.CommandText = strSql;
                // The same command object runs every statement, so its parameter list is cleared
                // before each new SQL text to keep earlier parameters out of it.
                sqlComm.Parameters.Clear();

                rsRecd = sqlComm.ExecuteReader();
                if (rsRecd.Read())
                    strUseCCentre = Convert.ToString(rsRecd["UseCostCentre"]);
                rsRecd.Close();

                // Loads the invoice-side journal row. Its transaction ID and type locate the
                // sibling Control lines later, its date goes into the Allocation record, and its
                // gross is the base for proportional shares. If several rows matched, the loop
                // keeps the last one's values; if none matched, the fields keep their defaults.
                strSql = "SELECT TranID, TranType, TranDate, GrossAmount FROM Journal ";
                strSql = strSql + "WHERE ID = @ID ";
                sqlComm.CommandText = strSql;
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
                sqlComm.Parameters["@ID"].Value = InvoiceID;

                rsRecd = sqlComm.ExecuteReader();
                while (rsRecd.Read())
                {
                    intRecdTranID = Convert.ToInt32(rsRecd["TranID"]);
                    strRecdTranType = Convert.ToString(rsRecd["TranType"]); // Purchase Receipt, Purchase Payment etc
                    // Only a transaction type of exactly Payment sets the flag that negates the
                    // invoice-side AllocAmount increments further down.
                    if (strRecdTranType == "Payment")
                        blIsAMovedPayment = true; // Won't apply any more, as can't move a payment... but need to retain coding in the project.

                    dtRecdTranDate = Convert.ToDateTime(rsRecd["TranDate"]);
                    dblAmount = Convert.ToDouble(rsRecd["GrossAmount"]);
                }

                rsRecd.Close();

                // Loads the credit note's journal row. Its TranID identifies every line of the
                // credit note transaction. Its document number, reference, date and period are
                // copied onto each new journal line posted below. Its NominalID becomes the
                // nominal of new Control lines and the AnalysisID of new VAT and Analysis lines.
                strSql = "SELECT ID, TranID, TranDate, DocNo, RefNo, PeriodNo, ";
                strSql = strSql + "NominalID, AnalysisID, SupplierID FROM Journal ";
                strSql = strSql + "WHERE ID = @ID ";
                sqlComm.CommandText = strSql;
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
                sqlComm.Parameters["@ID"].Value = PurchaseCrNID;

                rsRecd = sqlComm.ExecuteReader();
                if (rsRecd.Read())
                {
                    intCrNoteID = Convert.ToInt32(rsRecd["TranID"]);

                    dtCrNoteDate = Convert.ToDateTime(rsRecd["TranDate"]);
                    strTranNo = Convert.ToString(rsRecd["DocNo"]);
                    strCRef = Convert.ToString(rsRecd["RefNo"]);
                    intCrNPeriodNo = Convert.ToInt32(rsRecd["PeriodNo"]);

                    intAnaID = Convert.ToInt32(rsRecd["NominalID"]);
                    intSuppID = Convert.ToInt32(rsRecd["SupplierID"]);
                }
                rsRecd.Close();

                // Check for % CostCentre Use
                if (strUseCCentre == "Yes")
                {
                    // Move Supplier Control Account to Suspense
                    strSql = "SELECT ID, GrossAmount, VATID, VATCode, VATRate, NominalID, Narration ";
                    // Finds the credit note's Analysis line posted to the suspense cost centre,
                    // and reads only the first match. Its VAT settings, nominal and narration are
                    // reused on every new line, and its gross is the most that can be moved out of
                    // suspense.
                    strSql = strSql + "FROM JOURNAL WHERE TranID = @TranID AND TranType = 'Purchase Credit Note' ";
                    strSql = strSql + "AND TranSubType = 'Analysis' AND CostCentreID = @CostCentreID ";
                    sqlComm.CommandText = strSql;
                    sqlComm.Parameters.Clear();
                    sqlComm.Parameters.Add(new SqlParameter("@TranID", System.Data.SqlDbType.Int));
                    sqlComm.Parameters["@TranID"].Value = intCrNoteID;
                    sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", System.Data.SqlDbType.Int));
                    sqlComm.Parameters["@CostCentreID"].Value = SuspenseCostCentreID;

                    rsRecd = sqlComm.ExecuteReader();

                    dblAllocAmount = 0;

                    if (rsRecd.Read())
                    {
                        intVATId1 = Convert.ToInt32(rsRecd["VATID"]);
                        strVATCode1 = Convert.ToString(rsRecd["VATCode"]);
                        dblVATRate1 = Convert.ToDouble(rsRecd["VATRate"]);
                        intNominalID = Convert.ToInt32(rsRecd["NominalID"]);
                        strNarr = Convert.ToString(rsRecd["Narration"]);
                        dblAllocAmount = Convert.ToDouble(rsRecd["GrossAmount"]);
                    }
                    rsRecd.Close();

                    tbl = new DataTable();

                    tbl.Columns.Add("ID", System.Type.GetType("System.Int32"));
                    tbl.Columns.Add("TranID", System.Type.GetType("System.Int32"));
                    tbl.Columns.Add("CostCentreID", System.Type.GetType("System.String"));
                    tbl.Columns.Add("Amount", System.Type.GetType("System.Decimal"));

                    // Redistribution only happens when a suspense Analysis line with a positive
                    // gross was found. Otherwise no journal lines are moved, and only the
                    // Allocation record and the AllocAmount totals are updated.
                    if (dblAllocAmount > 0)
                    {
                        // Collects every Control line of the invoice transaction; their cost
                        // centres and gross amounts decide how the allocated amount is split. If
                        // there are none, the posting loop below does nothing and the later
                        // per-row AllocAmount updates are skipped as well.
                        strSql = "SELECT ID, TranID, CostCentreID, GrossAmount FROM Journal ";
                        strSql = strSql + "WHERE TranID = @TranID AND TranType = @TranType ";
                        strSql = strSql + "AND TranSubType = 'Control' ";
                        sqlComm.CommandText = strSql;
                        sqlComm.Parameters.Clear();
                        sqlComm.Parameters.Add(new SqlParameter("@TranID", System.Data.SqlDbType.Int));
                        sqlComm.Parameters["@TranID"].Value = intRecdTranID;
                        sqlComm.Parameters.Add(new SqlParameter("@TranType", System.Data.SqlDbType.VarChar));
                        sqlComm.Parameters["@TranType"].Value = strRecdTranType;

                        rsRecd = sqlComm.ExecuteReader();
                        while (rsRecd.Read())
                        {
                            // Each Control line is copied into the table. A NULL CostCentreID or
                            // GrossAmount makes these conversions throw, which sends control to
                            // the catch block.
                            tbl.Rows.Add(Convert.ToInt32(rsRecd["ID"]),
                                Convert.ToInt32(rsRecd["TranID"]),
                                Convert.ToInt32(rsRecd["CostCentreID"]),
                                Convert.ToDouble(rsRecd["GrossAmount"]));
                        }

                        rsRecd.Close();

                        intRowID = 0;

                        // Caps the amount moved out of suspense at the suspense gross. For
                        // example, allocating 90 against a suspense gross of 150 moves 90, while
                        // allocating 200 against the same 150 moves only 150.
                        if (AllocAmount <= dblAllocAmount)
                        {
                            dblRemainder = AllocAmount;
                            dblToAllocate = AllocAmount;
                        }
                        else
                        {
                            dblRemainder = dblAllocAmount;
                            dblToAllocate = dblAllocAmount;
                        }

                        // Splits dblToAllocate over the Control lines in proportion to each line's
                        // gross over the invoice gross, rounding each share to 2 places, and gives
                        // the final row whatever remains, so the shares sum exactly to
                        // dblToAllocate. Example: with an invoice gross of 300, Control lines of
                        // 200 and 100, and 90 to allocate, the first line gets 200*90/300 = 60 and
                        // the remainder drops to 30, which the second line takes.
                        foreach (DataRow tblRow in tbl.Rows)
                        {
                            intRowID++;
                            intCCentreID = Convert.ToInt32(tblRow["CostCentreID"]);

                            // With a single Control line this branch runs at once, and that line
                            // receives the whole amount.
                            if (intRowID == tbl.Rows.Count)
                            {
                                dblDebit1 = dblRemainder;
                                // VAT is extracted from a VAT-inclusive gross as
                                // gross*rate/(100+rate). At a rate of 20, a share of 60 carries
                                // 60*20/120 = 10 VAT and 50 net.
                                dblVATAmount = Round((dblDebit1 * dblVATRate1) / (100 + dblVATRate1), 2);
                            }
                            else
                            {
                                // Each non-final share scales the line's gross (held in the Amount
                                // column) by the capped dblToAllocate over the invoice gross
                                // dblAmount. If dblAmount is zero, the double division gives a
                                // non-finite value rather than throwing.
                                dblDebit1 = Round((Convert.ToDouble(tblRow["Amount"]) * dblToAllocate / dblAmount), 2);
                                dblVATAmount = Round((dblDebit1 * dblVATRate1) / (100 + dblVATRate1), 2);
                                // Subtracting the rounded share, not the exact one, is what lets
                                // the last row absorb the rounding difference.
                                dblRemainder = dblRemainder - dblDebit1;
                            }

                            // A share whose cost centre is the suspense centre itself still counts
                            // toward the row total and still reduces the remainder, but nothing is
                            // posted for it.
                            if (SuspenseCostCentreID != intCCentreID)
                            {
                                // Insert journal for VAT Account
                                strSql = "";
                                // Posts the VAT part of the share as a credit to the VAT control
                                // nominal at this cost centre; net is the share minus VAT and
                                // gross is the whole share. This VAT line is written with VATRefID
                                // 0.
                                strSql = strSql + "INSERT INTO Journal (TranID, DocNo, DocDate, RefNo, TranDate, PeriodNo, ";                                
                                strSql = strSql + "TranType, TranSubType, SupplierID, NominalID, AnalysisID, CostCentreID, ";
                                strSql = strSql + "Debit, Credit, NetAmount, VATAmount, GrossAmount, VATID, ";
                                strSql = strSql + "VATRefID, VATCode, VATRate, Narration, CreatedBy, CreatedOn) ";
                                strSql = strSql + "Values (@TranID, @DocNo, @DocDate, @RefNo, @TranDate, @PeriodNo, ";
                                strSql = strSql + "@TranType, @TranSubType, @SupplierID, @NominalID, @AnalysisID, @CostCentreID,";
                                strSql = strSql + "@Debit, @Credit, @NetAmount, @VATAmount, @GrossAmount, @VATID, ";
                                strSql = strSql + "@VATRefID, @VATCode, @VATRate, @Narration, @CreatedBy, @CreatedOn) ";
                                // SELECT @@IDENTITY in the same batch returns the identity
                                // generated by this insert, read back as ID so the Analysis line
                                // below can point at this VAT line.
                                strSql = strSql + "SELECT @@IDENTITY AS ID";

                                sqlComm.CommandText = strSql;
                                sqlComm.Parameters.Clear();
                                sqlComm.Parameters.Add(new SqlParameter("@TranID", System.Data.SqlDbType.Int));
                                sqlComm.Parameters.Add(new SqlParameter("@DocNo", System.Data.SqlDbType.VarChar));
                                sqlComm.Parameters.Add(new SqlParameter("@DocDate", System.Data.SqlDbType.DateTime));
                                sqlComm.Parameters.Add(new SqlParameter("@RefNo", System.Data.SqlDbType.VarChar));
                                sqlComm.Parameters.Add(new SqlParameter("@TranDate", System.Data.SqlDbType.DateTime));
                                sqlComm.Parameters.Add(new SqlParameter("@PeriodNo", System.Data.SqlDbType.Int));
                                sqlComm.Parameters.Add(new SqlParameter("@TranType", System.Data.SqlDbType.VarChar));
                                sqlComm.Parameters.Add(new SqlParameter("@TranSubType", System.Data.SqlDbType.VarChar));
                                sqlComm.Parameters.Add(new SqlParameter("@SupplierID", System.Data.SqlDbType.Int));
                                sqlComm.Parameters.Add(new SqlParameter("@NominalID", System.Data.SqlDbType.Int));
                                sqlComm.Parameters.Add(new SqlParameter("@AnalysisID", System.Data.SqlDbType.Int));
                                sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", System.Data.SqlDbType.Int));
                                sqlComm.Parameters.Add(new SqlParameter("@Debit", System.Data.SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@Credit", System.Data.SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@NetAmount", System.Data.SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@VATAmount", System.Data.SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@GrossAmount", System.Data.SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@VATID", System.Data.SqlDbType.Int));
                                sqlComm.Parameters.Add(new SqlParameter("@VATRefID", System.Data.SqlDbType.Int));
                                sqlComm.Parameters.Add(new SqlParameter("@VATCode", System.Data.SqlDbType.VarChar));
                                sqlComm.Parameters.Add(new SqlParameter("@VATRate", System.Data.SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@Narration", System.Data.SqlDbType.VarChar));
                                sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", System.Data.SqlDbType.Int));
                                sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", System.Data.SqlDbType.DateTime));

                                sqlComm.Parameters["@TranID"].Value = intCrNoteID;
                                sqlComm.Parameters["@DocNo"].Value = strTranNo;
                                sqlComm.Parameters["@DocDate"].Value = dtCrNoteDate;
                                sqlComm.Parameters["@RefNo"].Value = strCRef;
                                sqlComm.Parameters["@TranDate"].Value = dtCrNoteDate;
                                sqlComm.Parameters["@PeriodNo"].Value = intCrNPeriodNo;
                                sqlComm.Parameters["@TranType"].Value = "Purchase Credit Note";                                
                                sqlComm.Parameters["@TranSubType"].Value = "VAT";
                                sqlComm.Parameters["@SupplierID"].Value = intSuppID;
                                sqlComm.Parameters["@NominalID"].Value = VATControlID;
                                sqlComm.Parameters["@AnalysisID"].Value = intAnaID;
                                sqlComm.Parameters["@CostCentreID"].Value = intCCentreID;
                                sqlComm.Parameters["@Debit"].Value = 0;
                                sqlComm.Parameters["@Credit"].Value = dblVATAmount;
                                sqlComm.Parameters["@NetAmount"].Value = dblDebit1 - dblVATAmount;
                                sqlComm.Parameters["@VATAmount"].Value = dblVATAmount;
                                sqlComm.Parameters["@GrossAmount"].Value = dblDebit1;
                                sqlComm.Parameters["@VATID"].Value = intVATId1;
                                sqlComm.Parameters["@VATRefID"].Value = 0;
                                sqlComm.Parameters["@VATCode"].Value = strVATCode1;
                                sqlComm.Parameters["@VATRate"].Value = dblVATRate1;
                                sqlComm.Parameters["@Narration"].Value = strNarr;
                                sqlComm.Parameters["@CreatedBy"].Value = intUserID;
                                sqlComm.Parameters["@CreatedOn"].Value = System.DateTime.Today;

                                // The batch returns its row from the trailing SELECT. If no row is
                                // read, intJrDrCentreID keeps its previous value, which is 0 on
                                // the first pass.
                                rsRecd = sqlComm.ExecuteReader();
                                if (rsRecd.Read())
                                    intJrDrCentreID = Convert.ToInt32(rsRecd["ID"]);
                                rsRecd.Close();


                                // Posts the net part of the share as a credit to the suspense
                                // line's nominal at this cost centre. VATRefID carries the ID of
                                // the VAT line just inserted, tying the two rows together.
                                strSql = "";
                                // VAT Element JOURNAL ANALYSIS
                                strSql = strSql + "INSERT INTO Journal (TranID, DocNo, DocDate, RefNo, TranDate, PeriodNo, ";
                                strSql = strSql + "TranType, TranSubType, SupplierID, NominalID, AnalysisID, CostCentreID, ";
                                strSql = strSql + "Debit, Credit, NetAmount, VATAmount, GrossAmount, VATID, ";
                                strSql = strSql + "VATRefID, VATCode, VATRate, Narration, CreatedBy, CreatedOn) ";
                                strSql = strSql + "Values (@TranID, @DocNo, @DocDate, @RefNo, @TranDate, @PeriodNo, ";
                                strSql = strSql + "@TranType, @TranSubType, @SupplierID, @NominalID, @AnalysisID, ";
                                strSql = strSql + "@CostCentreID, @Debit, @Credit, @NetAmount, @VATAmount, @GrossAmount, @VATID, ";
                                strSql = strSql + "@VATRefID, @VATCode, @VATRate, @Narration, @CreatedBy, @CreatedOn) ";

                                sqlComm.CommandText = strSql;
                                sqlComm.Parameters.Clear();
                                sqlComm.Parameters.Add(new SqlParameter("@TranID", System.Data.SqlDbType.Int));
                                sqlComm.Parameters.Add(new SqlParameter("@DocNo", System.Data.SqlDbType.VarChar));
                                sqlComm.Parameters.Add(new SqlParameter("@DocDate", System.Data.SqlDbType.DateTime));
                                sqlComm.Parameters.Add(new SqlParameter("@RefNo", System.Data.SqlDbType.VarChar));
                                sqlComm.Parameters.Add(new SqlParameter("@TranDate", System.Data.SqlDbType.DateTime));
                                sqlComm.Parameters.Add(new SqlParameter("@PeriodNo", System.Data.SqlDbType.Int));
                                sqlComm.Parameters.Add(new SqlParameter("@TranType", System.Data.SqlDbType.VarChar));
                                sqlComm.Parameters.Add(new SqlParameter("@TranSubType", System.Data.SqlDbType.VarChar));
                                sqlComm.Parameters.Add(new SqlParameter("@SupplierID", System.Data.SqlDbType.Int));
                                sqlComm.Parameters.Add(new SqlParameter("@NominalID", System.Data.SqlDbType.Int));
                                sqlComm.Parameters.Add(new SqlParameter("@AnalysisID", System.Data.SqlDbType.Int));
                                sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", System.Data.SqlDbType.Int));
                                sqlComm.Parameters.Add(new SqlParameter("@Debit", System.Data.SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@Credit", System.Data.SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@NetAmount", System.Data.SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@VATAmount", System.Data.SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@GrossAmount", System.Data.SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@VATID", System.Data.SqlDbType.Int));
                                sqlComm.Parameters.Add(new SqlParameter("@VATRefID", System.Data.SqlDbType.Int));
                                sqlComm.Parameters.Add(new SqlParameter("@VATCode", System.Data.SqlDbType.VarChar));
                                sqlComm.Parameters.Add(new SqlParameter("@VATRate", System.Data.SqlDbType.Float));
                                sqlComm.Parameters.Add(new SqlParameter("@Narration", System.Data.SqlDbType.VarChar));
                                sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", System.Data.SqlDbType.Int));
                                sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", System.Data.SqlDbType.DateTime));

                                sqlComm.Parameters["@TranID"].Value = intCrNoteID;
                                sqlComm.Parameters["@DocNo"].Value = strTranNo;
                                sqlComm.Parameters["@DocDate"].Value = dtCrNoteDate;
                                sqlComm.Parameters["@RefNo"].Value = strCRef;
                                sqlComm.Parameters["@TranDate"].Value = dtCrNoteDate;
                                sqlComm.Parameters["@PeriodNo"].Value = intCrNPeriodNo;
                                sqlComm.Parameters["@TranType"].Value = "Purchase Credit Note";                                
                                sqlComm.Parameters["@TranSubType"].Value = "Analysis";
                                sqlComm.Parameters["@SupplierID"].Value = intSuppID;
                                sqlComm.Parameters["@NominalID"].Value = intNominalID;
                                sqlComm.Parameters["@AnalysisID"].Value = intAnaID;
                                sqlComm.Parameters["@CostCentreID"].Value = intCCentreID;
                                sqlComm.Parameters["@Debit"].Value = 0;
                                sqlComm.Parameters["@Credit"].Value = dblDebit1 - dblVATAmount;
                                sqlComm.Parameters["@NetAmount"].Value = dblDebit1 - dblVATAmount;
                                sqlComm.Parameters["@VATAmount"].Value = dblVATAmount;
                                sqlComm.Parameters["@GrossAmount"].Value = dblDebit1;
                                sqlComm.Parameters["@VATID"].Value = intVATId1;
                                sqlComm.Parameters["@VATRefID"].Value = intJrDrCentreID;

                                sqlComm.Parameters["@VATCode"].Value = strVATCode1;
                                sqlComm.Parameters["@VATRate"].Value = dblVATRate1;
                                sqlComm.Parameters["@Narration"].Value = strNarr;
                                sqlComm.Parameters["@CreatedBy"].Value = intUserID;
                                sqlComm.Parameters["@CreatedOn"].Value = System.DateTime.Today;

                                sqlComm.ExecuteNonQuery();

                                // Checks whether the credit note already has a Control line at
                                // this cost centre, for example from an earlier allocation. If so,
                                // the share is added to that line instead of a second line being
                                // created.
                                strSql = "SELECT Count(ID) TotRec FROM Journal ";
                                strSql = strSql + "WHERE TranID = @TranID AND TranType = 'Purchase Credit Note' ";
                                strSql = strSql + "AND TranSubType = 'Control' AND CostCentreID = @CostCentreID ";
                                sqlComm.CommandText = strSql;
                                sqlComm.Parameters.Clear();
                                sqlComm.Parameters.Add(new SqlParameter("@TranID", System.Data.SqlDbType.Int));
                                sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", System.Data.SqlDbType.Int));
                                sqlComm.Parameters["@TranID"].Value = intCrNoteID;
                                sqlComm.Parameters["@CostCentreID"].Value = intCCentreID;
                                rsRecd = sqlComm.ExecuteReader();
                                if (rsRecd.Read())
                                    intNoOfRecs = Convert.ToInt32(rsRecd["TotRec"]);
                                rsRecd.Close();

                                if (intNoOfRecs > 0)
                                {
                                    // Adds the share to the existing Control line as a debit, and
                                    // to its net, VAT, gross and allocated totals, so the moved
                                    // amount is recorded there as already allocated.
                                    strSql = "";
                                    strSql = strSql + "UPDATE Journal SET Debit = Debit + @Debit, Credit = Credit + @Credit, ";
                                    strSql = strSql + "NetAmount = NetAmount + @NetAmount, VATAmount = VATAmount + @VATAmount, ";
                                    strSql = strSql + "GrossAmount = GrossAmount + @GrossAmount, AllocAmount = AllocAmount + @AllocAmount ";
                                    strSql = strSql + "WHERE TranID = @TranID AND TranType = 'Purchase Credit Note' ";
                                    strSql = strSql + "AND TranSubType = 'Control' AND CostCentreID = @CostCentreID ";

                                    sqlComm.CommandText = strSql;
                                    sqlComm.Parameters.Clear();
                                    sqlComm.Parameters.Add(new SqlParameter("@TranID", System.Data.SqlDbType.Int));
                                    sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", System.Data.SqlDbType.Int));
                                    sqlComm.Parameters.Add(new SqlParameter("@Debit", System.Data.SqlDbType.Float));
                                    sqlComm.Parameters.Add(new SqlParameter("@Credit", System.Data.SqlDbType.Float));
                                    sqlComm.Parameters.Add(new SqlParameter("@NetAmount", System.Data.SqlDbType.Float));
                                    sqlComm.Parameters.Add(new SqlParameter("@VATAmount", System.Data.SqlDbType.Float));
                                    sqlComm.Parameters.Add(new SqlParameter("@GrossAmount", System.Data.SqlDbType.Float));
                                    sqlComm.Parameters.Add(new SqlParameter("@AllocAmount", System.Data.SqlDbType.Float));

                                    sqlComm.Parameters["@TranID"].Value = intCrNoteID;
                                    sqlComm.Parameters["@CostCentreID"].Value = intCCentreID;
                                    sqlComm.Parameters["@Debit"].Value = dblDebit1;
                                    sqlComm.Parameters["@Credit"].Value = 0;
                                    sqlComm.Parameters["@NetAmount"].Value = dblDebit1 - dblVATAmount;
                                    sqlComm.Parameters["@VATAmount"].Value = dblVATAmount;
                                    sqlComm.Parameters["@GrossAmount"].Value = dblDebit1;
                                    sqlComm.Parameters["@AllocAmount"].Value = dblDebit1;

                                    sqlComm.ExecuteNonQuery();
                                }
                                else
                                {
                                    // Insert journal for Supplier Control Account
                                    strSql = "";
                                    // Creates the Control line for this cost centre. NominalID and
                                    // AnalysisID are swapped relative to the Analysis line: the
                                    // Control line posts to the credit note's own nominal and
                                    // analyses to the suspense line's nominal. AllocAmount starts
                                    // at the full share, and the narration is left empty.
                                    strSql = strSql + "INSERT INTO Journal (TranID, DocNo, DocDate, RefNo, TranDate, PeriodNo, ";
                                    strSql = strSql + "TranType, TranSubType, SupplierID, NominalID, AnalysisID, CostCentreID, ";
                                    strSql = strSql + "Debit, Credit, NetAmount, VATAmount, GrossAmount, AllocAmount, VATID, ";
                                    strSql = strSql + "VATRefID, VATCode, VATRate, Narration, CreatedBy, ";
                                    strSql = strSql + "CreatedOn) ";
                                    strSql = strSql + "Values (@TranID, @DocNo, @DocDate, @RefNo, @TranDate, @PeriodNo, ";
                                    strSql = strSql + "@TranType, @TranSubType, @SupplierID, @NominalID, @AnalysisID, @CostCentreID, ";
                                    strSql = strSql + "@Debit, @Credit, @NetAmount, @VATAmount, @GrossAmount, @AllocAmount, @VATID, ";
                                    strSql = strSql + "@VATRefID, @VATCode, @VATRate, @Narration, @CreatedBy, ";
                                    strSql = strSql + "@CreatedOn) ";

                                    sqlComm.CommandText = strSql;
                                    sqlComm.Parameters.Clear();
                                    sqlComm.Parameters.Add(new SqlParameter("@TranID", System.Data.SqlDbType.Int));
                                    sqlComm.Parameters.Add(new SqlParameter("@DocNo", System.Data.SqlDbType.VarChar));
                                    sqlComm.Parameters.Add(new SqlParameter("@DocDate", System.Data.SqlDbType.DateTime));
                                    sqlComm.Parameters.Add(new SqlParameter("@RefNo", System.Data.SqlDbType.VarChar));
                                    sqlComm.Parameters.Add(new SqlParameter("@TranDate", System.Data.SqlDbType.DateTime));
                                    sqlComm.Parameters.Add(new SqlParameter("@PeriodNo", System.Data.SqlDbType.Int));
                                    sqlComm.Parameters.Add(new SqlParameter("@TranType", System.Data.SqlDbType.VarChar));
                                    sqlComm.Parameters.Add(new SqlParameter("@TranSubType", System.Data.SqlDbType.VarChar));
                                    sqlComm.Parameters.Add(new SqlParameter("@SupplierID", System.Data.SqlDbType.Int));
                                    sqlComm.Parameters.Add(new SqlParameter("@NominalID", System.Data.SqlDbType.Int));
                                    sqlComm.Parameters.Add(new SqlParameter("@AnalysisID", System.Data.SqlDbType.Int));
                                    sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", System.Data.SqlDbType.Int));
                                    sqlComm.Parameters.Add(new SqlParameter("@Debit", System.Data.SqlDbType.Float));
                                    sqlComm.Parameters.Add(new SqlParameter("@Credit", System.Data.SqlDbType.Float));
                                    sqlComm.Parameters.Add(new SqlParameter("@NetAmount", System.Data.SqlDbType.Float));
                                    sqlComm.Parameters.Add(new SqlParameter("@VATAmount", System.Data.SqlDbType.Float));
                                    sqlComm.Parameters.Add(new SqlParameter("@GrossAmount", System.Data.SqlDbType.Float));
                                    sqlComm.Parameters.Add(new SqlParameter("@AllocAmount", System.Data.SqlDbType.Float));
                                    sqlComm.Parameters.Add(new SqlParameter("@VATID", System.Data.SqlDbType.Int));
                                    sqlComm.Parameters.Add(new SqlParameter("@VATRefID", System.Data.SqlDbType.Int));
                                    sqlComm.Parameters.Add(new SqlParameter("@VATCode", System.Data.SqlDbType.VarChar));
                                    sqlComm.Parameters.Add(new SqlParameter("@VATRate", System.Data.SqlDbType.Float));
                                    sqlComm.Parameters.Add(new SqlParameter("@Narration", System.Data.SqlDbType.VarChar));
                                    sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", System.Data.SqlDbType.Int));
                                    sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", System.Data.SqlDbType.DateTime));

                                    sqlComm.Parameters["@TranID"].Value = intCrNoteID;
                                    sqlComm.Parameters["@DocNo"].Value = strTranNo;
                                    sqlComm.Parameters["@DocDate"].Value = dtCrNoteDate;
                                    sqlComm.Parameters["@RefNo"].Value = strCRef;
                                    sqlComm.Parameters["@TranDate"].Value = dtCrNoteDate;
                                    sqlComm.Parameters["@PeriodNo"].Value = intCrNPeriodNo;
                                    sqlComm.Parameters["@TranType"].Value = "Purchase Credit Note";                                    
                                    sqlComm.Parameters["@TranSubType"].Value = "Control";
                                    sqlComm.Parameters["@SupplierID"].Value = intSuppID;
                                    sqlComm.Parameters["@NominalID"].Value = intAnaID;
                                    sqlComm.Parameters["@AnalysisID"].Value = intNominalID;
                                    sqlComm.Parameters["@CostCentreID"].Value = intCCentreID;
                                    sqlComm.Parameters["@Debit"].Value = dblDebit1;
                                    sqlComm.Parameters["@Credit"].Value = 0;
                                    sqlComm.Parameters["@NetAmount"].Value = dblDebit1 - dblVATAmount;
                                    sqlComm.Parameters["@VATAmount"].Value = dblVATAmount;
                                    sqlComm.Parameters["@GrossAmount"].Value = dblDebit1;
                                    sqlComm.Parameters["@AllocAmount"].Value = dblDebit1;

                                    sqlComm.Parameters["@VATID"].Value = intVATId1;
                                    sqlComm.Parameters["@VATRefID"].Value = 0;
                                    sqlComm.Parameters["@VATCode"].Value = strVATCode1;
                                    sqlComm.Parameters["@VATRate"].Value = dblVATRate1;
                                    sqlComm.Parameters["@Narration"].Value = "";
                                    sqlComm.Parameters["@CreatedBy"].Value = intUserID;
                                    sqlComm.Parameters["@CreatedOn"].Value = System.DateTime.Today;

                                    sqlComm.ExecuteNonQuery();
                                }
                                // When less than the suspense gross is being allocated, the
                                // suspense centre keeps its Control, VAT and Analysis lines and
                                // each is reduced by this cost centre's share. When the amount
                                // equals or exceeds the suspense gross, those suspense lines are
                                // deleted instead. The test uses AllocAmount as passed in, not the
                                // capped dblToAllocate.
                                if (AllocAmount < dblAllocAmount)
                                {
                                    // Reduces the suspense Control line: debit and gross drop by
                                    // the share, net by the share less VAT, and VAT by the VAT
                                    // part. For a share of 60 carrying 10 VAT, gross and debit
                                    // fall by 60, net by 50 and VAT by 10.
                                    strSql = "UPDATE Journal SET NetAmount = NetAmount - @NetAmount, ";
                                    strSql = strSql + "VATAmount = VATAmount - @VATAmount, GrossAmount = GrossAmount - @GrossAmount, ";
                                    strSql = strSql + "Debit = Debit - @Debit ";
                                    strSql = strSql + "WHERE TranID = @TranID AND TranType = 'Purchase Credit Note' ";
                                    strSql = strSql + "AND TranSubType = 'Control' AND CostCentreID = @CostCentreID ";

                                    sqlComm.CommandText = strSql;
                                    sqlComm.Parameters.Clear();
                                    sqlComm.Parameters.Add(new SqlParameter("@NetAmount", System.Data.SqlDbType.Float));
                                    sqlComm.Parameters.Add(new SqlParameter("@VATAmount", System.Data.SqlDbType.Float));
                                    sqlComm.Parameters.Add(new SqlParameter("@GrossAmount", System.Data.SqlDbType.Float));
                                    sqlComm.Parameters.Add(new SqlParameter("@Debit", System.Data.SqlDbType.Float));
                                    sqlComm.Parameters.Add(new SqlParameter("@TranID", System.Data.SqlDbType.Int));
                                    sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", System.Data.SqlDbType.Int));

                                    sqlComm.Parameters["@NetAmount"].Value = dblDebit1 - dblVATAmount;
                                    sqlComm.Parameters["@VATAmount"].Value = dblVATAmount;
                                    sqlComm.Parameters["@GrossAmount"].Value = dblDebit1;
                                    sqlComm.Parameters["@Debit"].Value = dblDebit1;
                                    sqlComm.Parameters["@TranID"].Value = intCrNoteID;
                                    sqlComm.Parameters["@CostCentreID"].Value = SuspenseCostCentreID;

                                    sqlComm.ExecuteNonQuery();

                                    // The suspense VAT line holds its amount as a credit, so its
                                    // credit falls by the VAT part only. Its net, VAT and gross
                                    // columns drop by the same amounts as the Control line's.
                                    strSql = "UPDATE Journal SET NetAmount = NetAmount - @NetAmount, ";
                                    strSql = strSql + "VATAmount = VATAmount - @VATAmount, GrossAmount = GrossAmount - @GrossAmount, ";
                                    strSql = strSql + "Credit = Credit - @Credit ";
                                    strSql = strSql + "WHERE TranID = @TranID AND TranType = 'Purchase Credit Note' ";
                                    strSql = strSql + "AND TranSubType = 'VAT' AND CostCentreID = @CostCentreID ";

                                    sqlComm.CommandText = strSql;
                                    sqlComm.Parameters.Clear();
                                    sqlComm.Parameters.Add(new SqlParameter("@NetAmount", System.Data.SqlDbType.Float));
                                    sqlComm.Parameters.Add(new SqlParameter("@VATAmount", System.Data.SqlDbType.Float));
                                    sqlComm.Parameters.Add(new SqlParameter("@GrossAmount", System.Data.SqlDbType.Float));
                                    sqlComm.Parameters.Add(new SqlParameter("@Credit", System.Data.SqlDbType.Float));
                                    sqlComm.Parameters.Add(new SqlParameter("@TranID", System.Data.SqlDbType.Int));
                                    sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", System.Data.SqlDbType.Int));

                                    sqlComm.Parameters["@NetAmount"].Value = dblDebit1 - dblVATAmount;
                                    sqlComm.Parameters["@VATAmount"].Value = dblVATAmount;
                                    sqlComm.Parameters["@GrossAmount"].Value = dblDebit1;
                                    sqlComm.Parameters["@Credit"].Value = dblVATAmount;
                                    sqlComm.Parameters["@TranID"].Value = intCrNoteID;
                                    sqlComm.Parameters["@CostCentreID"].Value = SuspenseCostCentreID;
                                    sqlComm.ExecuteNonQuery();

                                    // The suspense Analysis line is credited with the net, so its
                                    // credit falls by the share less VAT.
                                    strSql = "UPDATE Journal SET NetAmount = NetAmount - @NetAmount, ";
                                    strSql = strSql + "VATAmount = VATAmount - @VATAmount, GrossAmount = GrossAmount - @GrossAmount, ";
                                    strSql = strSql + "Credit = Credit - @Credit ";
                                    strSql = strSql + "WHERE TranID = @TranID AND TranType = 'Purchase Credit Note' ";
                                    strSql = strSql + "AND TranSubType = 'Analysis' AND CostCentreID = @CostCentreID ";

                                    sqlComm.CommandText = strSql;
                                    sqlComm.Parameters.Clear();
                                    sqlComm.Parameters.Add(new SqlParameter("@NetAmount", System.Data.SqlDbType.Float));
                                    sqlComm.Parameters.Add(new SqlParameter("@VATAmount", System.Data.SqlDbType.Float));
                                    sqlComm.Parameters.Add(new SqlParameter("@GrossAmount", System.Data.SqlDbType.Float));
                                    sqlComm.Parameters.Add(new SqlParameter("@Credit", System.Data.SqlDbType.Float));
                                    sqlComm.Parameters.Add(new SqlParameter("@TranID", System.Data.SqlDbType.Int));
                                    sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", System.Data.SqlDbType.Int));

                                    sqlComm.Parameters["@NetAmount"].Value = dblDebit1 - dblVATAmount;
                                    sqlComm.Parameters["@VATAmount"].Value = dblVATAmount;
                                    sqlComm.Parameters["@GrossAmount"].Value = dblDebit1;
                                    sqlComm.Parameters["@Credit"].Value = dblDebit1 - dblVATAmount;
                                    sqlComm.Parameters["@TranID"].Value = intCrNoteID;
                                    sqlComm.Parameters["@CostCentreID"].Value = SuspenseCostCentreID;

                                    sqlComm.ExecuteNonQuery();
                                }
                                else
                                {
                                    // Removes every suspense-centre line of the credit note across
                                    // the three subtypes. On later passes of the loop the
                                    // statement finds no remaining rows to match.
                                    strSql = "DELETE FROM JOURNAL WHERE ";
                                    strSql = strSql + "TranID = @TranID AND TranType = 'Purchase Credit Note' ";
                                    strSql = strSql + "AND TranSubType IN ('Control', 'Analysis', 'VAT') ";
                                    strSql = strSql + "AND CostCentreID = @CostCentreID ";

                                    sqlComm.CommandText = strSql;
                                    sqlComm.Parameters.Clear();
                                    sqlComm.Parameters.Add(new SqlParameter("@TranID", System.Data.SqlDbType.Int));
                                    sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", System.Data.SqlDbType.Int));
                                    sqlComm.Parameters["@TranID"].Value = intCrNoteID;
                                    sqlComm.Parameters["@CostCentreID"].Value = SuspenseCostCentreID;

                                    sqlComm.ExecuteNonQuery();
                                }
                            }
                        }
                        // After redistribution, reads the credit note's Analysis lines across all
                        // cost centres to decide which VAT details the Control lines should carry.
                        strSql = "SELECT VATID, VATCode, VATRate, NominalID FROM JOURNAL ";
                        strSql = strSql + "WHERE TranID = @TranID AND TranType = 'Purchase Credit Note' ";
                        strSql = strSql + "AND TranSubType = 'Analysis' ";

                        sqlComm.CommandText = strSql;
                        sqlComm.Parameters.Clear();
                        sqlComm.Parameters.Add(new SqlParameter("@TranID", System.Data.SqlDbType.Int));
                        sqlComm.Parameters["@TranID"].Value = intCrNoteID;

                        rsRecd = sqlComm.ExecuteReader();                       

                        intNoOfRecs = 0;
                        intVATId1 = 0;
                        strVATCode1 = "";
                        dblVATRate1 = 0;
                        intNominalID = 0;

                        // With exactly one Analysis line, its VAT ID, code, rate and nominal are
                        // kept. A second line clears them to 0 and empty and stops reading. With
                        // no lines they stay at the zero values set above. So VAT details are
                        // written only when a single Analysis line supplies them.
                        while (rsRecd.Read())
                        {
                            intNoOfRecs = intNoOfRecs + 1;
                            intVATId1 = Convert.ToInt32(rsRecd["VATID"]);
                            strVATCode1 = Convert.ToString(rsRecd["VATCode"]);
                            dblVATRate1 = Convert.ToDouble(rsRecd["VATRate"]);
                            intNominalID = Convert.ToInt32(rsRecd["NominalID"]);
                            if (intNoOfRecs > 1)
                            {
                                intVATId1 = 0;
                                strVATCode1 = "";
                                dblVATRate1 = 0;
                                intNominalID = 0;
                                break;
                            }
                        }
                        rsRecd.Close();

                        // Update JOURNAL VAT fields
                        strSql = "UPDATE JOURNAL SET VATID = @VATID, VATCode = @VATCode, ";
                        strSql = strSql + "VATRate = @VATRate, AnalysisID = @AnalysisID ";
                        strSql = strSql + "WHERE TranID = @TranID AND TranType = 'Purchase Credit Note' ";
                        strSql = strSql + "AND TranSubType IN ('Master Control', 'Control') ";

                        // Writes those VAT details onto the credit note's Master Control and
                        // Control lines, and sets their AnalysisID to the single Analysis line's
                        // nominal, or to 0 when there is not exactly one.
                        sqlComm.CommandText = strSql;
                        sqlComm.Parameters.Clear();
                        sqlComm.Parameters.Add(new SqlParameter("@VATID", System.Data.SqlDbType.Int));
                        sqlComm.Parameters.Add(new SqlParameter("@VATCode", System.Data.SqlDbType.Text));
                        sqlComm.Parameters.Add(new SqlParameter("@VATRate", System.Data.SqlDbType.Float));
                        sqlComm.Parameters.Add(new SqlParameter("@AnalysisID", System.Data.SqlDbType.Int));
                        sqlComm.Parameters.Add(new SqlParameter("@TranID", System.Data.SqlDbType.Int));

                        sqlComm.Parameters["@VATID"].Value = intVATId1;
                        sqlComm.Parameters["@VATCode"].Value = strVATCode1;
                        sqlComm.Parameters["@VATRate"].Value = dblVATRate1;
                        sqlComm.Parameters["@TranID"].Value = intCrNoteID;
                        sqlComm.Parameters["@AnalysisID"].Value = intNominalID; 

                        sqlComm.ExecuteNonQuery();
                    }                    
                }                

                // Save to ALLOCATIONS
                strSql = "SELECT * FROM Allocation WHERE DocID = @DocID ";
                strSql = strSql + "AND AdjID = @AdjID AND AdjTranType = 'Purchase Credit Note'";

                // Looks for an existing Allocation row pairing this invoice-side journal row with
                // this credit note, so repeated allocations between the same pair add up in one
                // row.
                sqlComm.CommandText = strSql;
                sqlComm.Parameters.Clear();
                sqlComm.Parameters.Add(new SqlParameter("@DocID", System.Data.SqlDbType.Int));
                sqlComm.Parameters.Add(new SqlParameter("@AdjID", System.Data.SqlDbType.Int));

                sqlComm.Parameters["@DocID"].Value = InvoiceID;
                sqlComm.Parameters["@AdjID"].Value = PurchaseCrNID;

                rsRecd = sqlComm.ExecuteReader();

                if (rsRecd.Read())
                {
                    blContinue = true;
                }
                rsRecd.Close();

                if (blContinue == false)
                {
                    // First allocation between the pair. It records both journal IDs, their
                    // transaction types and dates, and the amount exactly as passed in rather than
                    // the capped amount used for redistribution.
                    strSql = "INSERT INTO Allocation (DocID, DocTranType, DocTranDate, AdjID, ";
                    strSql = strSql + "AdjTranType, AdjTranDate, Amount, CreatedBy, CreatedOn) ";
                    strSql = strSql + "VALUES (@DocID, @DocTranType, @DocTranDate, @AdjID, ";
                    strSql = strSql + "@AdjTranType, @AdjTranDate, @Amount, @CreatedBy, @CreatedOn) ";

                    sqlComm.CommandText = strSql;
                    sqlComm.Parameters.Clear();
                    sqlComm.Parameters.Add(new SqlParameter("@DocID", System.Data.SqlDbType.Int));
                    sqlComm.Parameters.Add(new SqlParameter("@DocTranType", System.Data.SqlDbType.VarChar));
                    sqlComm.Parameters.Add(new SqlParameter("@DocTranDate", System.Data.SqlDbType.DateTime));
                    sqlComm.Parameters.Add(new SqlParameter("@AdjID", System.Data.SqlDbType.Int));
                    sqlComm.Parameters.Add(new SqlParameter("@AdjTranType", System.Data.SqlDbType.VarChar));
                    sqlComm.Parameters.Add(new SqlParameter("@AdjTranDate", System.Data.SqlDbType.DateTime));
                    sqlComm.Parameters.Add(new SqlParameter("@Amount", System.Data.SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", System.Data.SqlDbType.VarChar));
                    sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", System.Data.SqlDbType.DateTime));

                    sqlComm.Parameters["@DocID"].Value = InvoiceID;
                    sqlComm.Parameters["@DocTranType"].Value = strRecdTranType;
                    sqlComm.Parameters["@DocTranDate"].Value = dtRecdTranDate;
                    sqlComm.Parameters["@AdjID"].Value = PurchaseCrNID;
                    sqlComm.Parameters["@AdjTranType"].Value = "Purchase Credit Note";
                    sqlComm.Parameters["@AdjTranDate"].Value = dtCrNoteDate;
                    sqlComm.Parameters["@Amount"].Value = AllocAmount;
                    sqlComm.Parameters["@CreatedBy"].Value = intUserID;
                    sqlComm.Parameters["@CreatedOn"].Value = System.DateTime.Today;

                    sqlComm.ExecuteNonQuery();
                }
                else
                {
                    // Later allocation between the pair: adds the new amount to the existing row.
                    // This statement also matches on DocTranType, taken from the invoice-side row.
                    strSql = "UPDATE Allocation SET Amount = Amount + @Amount  ";
                    strSql = strSql + "WHERE DocID = @DocID AND DocTranType = @DocTranType ";
                    strSql = strSql + "AND AdjID = @AdjID  AND AdjTranType = 'Purchase Credit Note'";

                    sqlComm.CommandText = strSql;
                    sqlComm.Parameters.Clear();
                    sqlComm.Parameters.Add(new SqlParameter("@Amount", System.Data.SqlDbType.Float));
                    sqlComm.Parameters.Add(new SqlParameter("@DocID", System.Data.SqlDbType.Int));
                    sqlComm.Parameters.Add(new SqlParameter("@AdjID", System.Data.SqlDbType.Int));
                    sqlComm.Parameters.Add(new SqlParameter("@DocTranType", System.Data.SqlDbType.VarChar));

                    sqlComm.Parameters["@Amount"].Value = AllocAmount;
                    sqlComm.Parameters["@DocID"].Value = InvoiceID;
                    sqlComm.Parameters["@AdjID"].Value = PurchaseCrNID;
                    sqlComm.Parameters["@DocTranType"].Value = strRecdTranType;

                    sqlComm.ExecuteNonQuery();
                }                

                // With cost centres, allocation totals are added row by row: to the invoice-side
                // row itself, to each Control line of the invoice transaction by its share, and to
                // the credit note's own row.
                if (strUseCCentre == "Yes")
                {
                    strSql = "UPDATE Journal SET AllocAmount = AllocAmount + @AllocAmount ";
                    strSql = strSql + "WHERE ID = @ID ";
                    sqlComm.CommandText = strSql;
                    sqlComm.Parameters.Clear();
                    sqlComm.Parameters.Add(new SqlParameter("@AllocAmount", System.Data.SqlDbType.Float));
                    // Moved payments get the amount negated here and for each Control line below.
                    // The credit note row is always increased by the positive amount.
                    if (blIsAMovedPayment == true)
                        sqlComm.Parameters["@AllocAmount"].Value = -1 * AllocAmount;
                    else
                        sqlComm.Parameters["@AllocAmount"].Value = AllocAmount;
                    sqlComm.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
                    sqlComm.Parameters["@ID"].Value = InvoiceID;

                    sqlComm.ExecuteNonQuery();

                    // Each Control line gets Round(line gross * AllocAmount / invoice gross, 2),
                    // using the uncapped AllocAmount with no remainder carried between rows. For
                    // example, lines of 200 and 100 on an invoice gross of 300 with 90 allocated
                    // get 60 and 30. If no suspense line was found, the table has no rows and
                    // nothing is updated here.
                    foreach (DataRow tblRow in tbl.Rows)
                    {
                        strSql = "UPDATE Journal SET AllocAmount = AllocAmount + @AllocAmount ";
                        strSql = strSql + "WHERE ID = @ID ";
                        sqlComm.CommandText = strSql;
                        sqlComm.Parameters.Clear();
                        sqlComm.Parameters.Add(new SqlParameter("@AllocAmount", System.Data.SqlDbType.Float));
                        if (blIsAMovedPayment == true)
                            sqlComm.Parameters["@AllocAmount"].Value = -1 * Round(Convert.ToDouble(tblRow["Amount"]) * AllocAmount / dblAmount, 2);
                        else
                            sqlComm.Parameters["@AllocAmount"].Value = Round(Convert.ToDouble(tblRow["Amount"]) * AllocAmount / dblAmount, 2);
                        sqlComm.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
                        sqlComm.Parameters["@ID"].Value = Convert.ToInt32(tblRow["ID"]);

                        sqlComm.ExecuteNonQuery();
                    }
                    // Destroy the data table - dispose frees memory used by the data table
                    tbl.Dispose();

                    // The credit note's own journal row, found by the ID passed in, records the
                    // full allocated amount.
                    strSql = "UPDATE Journal SET AllocAmount = AllocAmount + @AllocAmount ";
                    strSql = strSql + "WHERE ID = @ID ";
                    sqlComm.CommandText = strSql;
                    sqlComm.Parameters.Clear();
                    sqlComm.Parameters.Add(new SqlParameter("@AllocAmount", System.Data.SqlDbType.Float));
                    sqlComm.Parameters["@AllocAmount"].Value = AllocAmount;
                    sqlComm.Parameters.Add(new SqlParameter("@ID", System.Data.SqlDbType.Int));
                    sqlComm.Parameters["@ID"].Value = PurchaseCrNID;

                    sqlComm.ExecuteNonQuery();
                }
                else
                {
                    // Without cost centres, the totals are added to the Master Control and Control
                    // lines of the invoice transaction, matched by its transaction ID and type,
                    // and then of the credit note transaction. The invoice side is negated for
                    // moved payments.
                    strSql = "UPDATE Journal SET AllocAmount = AllocAmount + @AllocAmount ";
                    strSql = strSql + "WHERE TranID = @TranID AND TranType = @TranType ";
                    strSql = strSql + "AND TranSubType IN ('Master Control', 'Control') ";
                    sqlComm.CommandText = strSql;
                    sqlComm.Parameters.Clear();
                    sqlComm.Parameters.Add(new SqlParameter("@AllocAmount", System.Data.SqlDbType.Float));
                    if (blIsAMovedPayment == true)
                        sqlComm.Parameters["@AllocAmount"].Value = -1 * AllocAmount;
                    else
                        sqlComm.Parameters["@AllocAmount"].Value = AllocAmount;
                    sqlComm.Parameters.Add(new SqlParameter("@TranID", System.Data.SqlDbType.Int));
                    sqlComm.Parameters["@TranID"].Value = intRecdTranID;
                    sqlComm.Parameters.Add(new SqlParameter("@TranType", System.Data.SqlDbType.VarChar));
                    sqlComm.Parameters["@TranType"].Value = strRecdTranType;
                    
                    sqlComm.ExecuteNonQuery();

                    strSql = "UPDATE Journal SET AllocAmount = AllocAmount + @AllocAmount ";
                    strSql = strSql + "WHERE TranID = @TranID AND TranType = 'Purchase Credit Note' ";
                    strSql = strSql + "AND TranSubType IN ('Master Control', 'Control') ";
                    sqlComm.CommandText = strSql;
                    sqlComm.Parameters.Clear();
                    sqlComm.Parameters.Add(new SqlParameter("@AllocAmount", System.Data.SqlDbType.Float));
                    sqlComm.Parameters["@AllocAmount"].Value = AllocAmount;
                    sqlComm.Parameters.Add(new SqlParameter("@TranID", System.Data.SqlDbType.Int));
                    sqlComm.Parameters["@TranID"].Value = intCrNoteID;
                    
                    sqlComm.ExecuteNonQuery();

                }       
                

                // Only a transaction opened by this method is committed here, and its command and
                // connection released. When the caller owns the transaction, these writes stay
                // pending until the caller commits.
                if (boolInTran == false)
                {
                    sqlTran.Commit();
                    sqlComm.Dispose();
                    sqlConn.Close();
                }

                Cursor.Current = Cursors.Default;

                // True means every statement ran. It does not mean journal lines were moved,
                // because the redistribution block is skipped when no suspense line with a
                // positive gross was found.
                return true;
            }
            catch (Exception err)
            {
                // Any failure, including a database error part way through the postings, ends up
                // here. The full exception text is kept in strErrMsg for the caller, and false is
                // returned.
                strErrMsg = err.ToString();
                if (tbl != null)
                    tbl.Dispose();
                if (rsRecd != null && rsRecd.IsClosed == false)
                {
                    rsRecd.Close();
                }       
                // A transaction started by this method is rolled back, so none of its partial
                // postings remain. Inside a caller's transaction nothing is rolled back here, and
                // the caller has to roll back to discard the statements already run.
                if (boolInTran == false)
                {
                    // A completed transaction reports a null Connection, so this check avoids
                    // calling Rollback on one that was already committed or rolled back.
                    if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();
                    if (sqlComm != null) sqlComm.Dispose();
                    sqlConn.Close();
                }
                Cursor.Current = Cursors.Default;
                return false;
            }
        }
        #endregion
    }
}
