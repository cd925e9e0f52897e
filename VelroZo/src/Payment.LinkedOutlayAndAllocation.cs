/*
 * Records two kinds of postings for a payment against SQL Server, using the connection,
 * transaction and command fields the class shares. InsertLinkOutlayData writes one WIP expense row
 * that links an outlay amount plus markup to a client, job and cost centre. When boolRelateUser is
 * set, it passes the marked-up amount to the balance helpers in Functions. InsertAllocation
 * allocates the payment against a Journal document: it splits the allocation and discount across
 * the document's control rows per cost centre, adds an analysis record for each, inserts an
 * Allocation row, and adds to the AllocAmount and DiscAmount totals on the document, on each
 * control row and on the payment's own row. When boolInTran is false, each method opens its own
 * transaction and commits or rolls it back; otherwise it runs on the caller's sqlComm, which must
 * already carry the caller's open transaction.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace VelroZo
{
	public partial class Payment
	{
	    /// <summary>
	    /// Returns true once the WIP row and any balance updates have run, and false with the
	    /// exception text in strErrMsg. Amount is the raw cost and MarkupAmount the amount added on
	    /// top. Batch, reference, cheque, period, date, user and payment id come from class fields,
	    /// not parameters.
	    /// </summary>
	    public bool InsertLinkOutlayData(int ClientID, int JobID, int CostCentreID,
            int StaffID, int WIPDebitAnalID, int WIPOutlayControlID, double Amount,
            double BatchTotal, string strYearFlag,double MarkupAmount,string strNotes)
	    {
		    string strSQL;
		    SqlDataReader sqlRdr = null;
		    // The wait cursor is set before any work, and both return paths put the default cursor
		    // back.
		    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            double dblCostPlusMarkup = 0, dblMarkupPercent = 0;
            // With Amount 200 and MarkupAmount 30 the percent is 30 / 200 * 100 = 15. A zero or
            // negative Amount stores 0, so a division by zero never reaches the row.
            if(Amount > 0)
                dblMarkupPercent = (MarkupAmount / Amount) * 100;
		    else
			    dblMarkupPercent = 0;

		    // dblCostPlusMarkup holds cost plus markup (200 + 30 = 230 above). It is
		    // written as NetAmount and drives every balance update below.
		    dblCostPlusMarkup = Amount + MarkupAmount;
		    // A positive batch id is reused, so repeated calls on the same Payment share one batch
		    // number. This runs outside the try block, so an exception from GetMaxID goes to the
		    // caller instead of into strErrMsg.
		    if (intWIPBatchID <= 0)
                intWIPBatchID = Functions.GetMaxID(sqlComm, "LastLinkedOutlayBatchID");
            try
            {
			    // Only when no outer transaction is active does the method own the connection. A
			    // connection that is already open is closed first, so BeginTransaction starts on a
			    // fresh session.
			    if (boolInTran == false)
			    {
				    // Open sql connection
                    if (sqlConn.State == ConnectionState.Open)
                    {
                        sqlConn.Close();
                    }
				    sqlConn.Open();
				    sqlTran = sqlConn.BeginTransaction();

				    // Instantiate SQL command
				    sqlComm = new SqlCommand();
				    // Binding both Connection and Transaction is required, because SqlClient
				    // rejects commands on a connection with a pending transaction unless the
				    // command carries that transaction.
				    sqlComm.Connection = sqlConn;
				    sqlComm.Transaction = sqlTran;
			    }

			    // Insert WIP Data
			    strSQL = "INSERT INTO WIP (TranType, TranSubType, BatchID, BatchNo, YrPrefix, StaffID, ";
			    strSQL += "PostDate, RefNo, BatchTotal, CheckTotal, ChequeNo, Narration, ";
			    strSQL += "TranDate, PeriodNo, ClientID, JobID, CostCentreID, WIPDrID, WIPCrID, Units, Rate,  ";
				strSQL += "NetAmount, GrossAmount, VATCode, VATRate, VATAmount, Passed, HeaderPassed, ";
			    strSQL += "ExpenseType, LinkedOutlayRefID, CreatedBy, CreatedOn,YearFlag,CostNetAmount,CostGrossAmount,CostVATAmount,MarkupPercent,MarkupAmount) ";
			    strSQL += "VALUES (@TranType, @TranSubType, @BatchID, @BatchNo, @YrPrefix, @StaffID, ";
			    strSQL += "@PostDate, @RefNo, @BatchTotal, @CheckTotal, @ChequeNo, @Narration, ";
			    strSQL += "@TranDate, @PeriodNo, @ClientID, @JobID, @CostCentreID, @WIPDrID, @WIPCrID, @Units, @Rate, ";
                strSQL += "@NetAmount, @GrossAmount, @VATCode, @VATRate, @VATAmount, @Passed, @HeaderPassed, ";
			    strSQL += "@ExpenseType, @LinkedOutlayRefID, @CreatedBy, @CreatedOn,@YearFlag,@CostNetAmount,@CostGrossAmount,@CostVATAmount,@MarkupPercent,@MarkupAmount) ";
    		
			    sqlComm.CommandText = strSQL;
			    // sqlComm is shared by every statement in the class, so parameters left over from
			    // an earlier statement must be dropped before this INSERT declares its own.
			    sqlComm.Parameters.Clear();
    			
			    // Every placeholder in the VALUES list needs a declared parameter here, or
			    // ExecuteNonQuery fails with an undeclared-variable error.
			    sqlComm.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
			    sqlComm.Parameters.Add(new SqlParameter("@TranSubType", SqlDbType.VarChar));
			    sqlComm.Parameters.Add(new SqlParameter("@BatchID", SqlDbType.Int));
			    sqlComm.Parameters.Add(new SqlParameter("@BatchNo", SqlDbType.VarChar));
			    sqlComm.Parameters.Add(new SqlParameter("@YrPrefix", SqlDbType.Int));
			    sqlComm.Parameters.Add(new SqlParameter("@StaffID", SqlDbType.Int));
			    sqlComm.Parameters.Add(new SqlParameter("@PostDate", SqlDbType.DateTime));
			    sqlComm.Parameters.Add(new SqlParameter("@RefNo", SqlDbType.VarChar));
			    sqlComm.Parameters.Add(new SqlParameter("@BatchTotal", SqlDbType.Float));
			    sqlComm.Parameters.Add(new SqlParameter("@CheckTotal", SqlDbType.Float));
			    sqlComm.Parameters.Add(new SqlParameter("@ChequeNo", SqlDbType.VarChar));
			    sqlComm.Parameters.Add(new SqlParameter("@Narration", SqlDbType.VarChar));
			    sqlComm.Parameters.Add(new SqlParameter("@TranDate", SqlDbType.DateTime));
			    sqlComm.Parameters.Add(new SqlParameter("@PeriodNo", SqlDbType.Int));
			    sqlComm.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
			    sqlComm.Parameters.Add(new SqlParameter("@JobID", SqlDbType.Int));
			    sqlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
			    sqlComm.Parameters.Add(new SqlParameter("@WIPDrID", SqlDbType.Int));
			    sqlComm.Parameters.Add(new SqlParameter("@WIPCrID", SqlDbType.Int));
			    sqlComm.Parameters.Add(new SqlParameter("@Units", SqlDbType.Float));
			    sqlComm.Parameters.Add(new SqlParameter("@Rate", SqlDbType.Float));
			    sqlComm.Parameters.Add(new SqlParameter("@NetAmount", SqlDbType.Float));
			    sqlComm.Parameters.Add(new SqlParameter("@GrossAmount", SqlDbType.Float));
			    sqlComm.Parameters.Add(new SqlParameter("@VATCode", SqlDbType.VarChar));
			    sqlComm.Parameters.Add(new SqlParameter("@VATRate", SqlDbType.Float));
			    sqlComm.Parameters.Add(new SqlParameter("@VATAmount", SqlDbType.Float));
				sqlComm.Parameters.Add(new SqlParameter("@Passed", SqlDbType.VarChar));
				sqlComm.Parameters.Add(new SqlParameter("@HeaderPassed", SqlDbType.VarChar));
			    sqlComm.Parameters.Add(new SqlParameter("@ExpenseType", SqlDbType.VarChar));
			    sqlComm.Parameters.Add(new SqlParameter("@LinkedOutlayRefID", SqlDbType.Int));
			    sqlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.VarChar));
			    sqlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
				sqlComm.Parameters.Add(new SqlParameter("@YearFlag", SqlDbType.VarChar));
				
				sqlComm.Parameters.Add(new SqlParameter("@CostGrossAmount", SqlDbType.Float));
				sqlComm.Parameters.Add(new SqlParameter("@CostNetAmount", SqlDbType.Float));
				sqlComm.Parameters.Add(new SqlParameter("@CostVATAmount", SqlDbType.Float));
				sqlComm.Parameters.Add(new SqlParameter("@MarkupPercent", SqlDbType.Float));
				sqlComm.Parameters.Add(new SqlParameter("@MarkupAmount", SqlDbType.Float));
		
				sqlComm.Parameters["@TranType"].Value = "Expense";
				sqlComm.Parameters["@TranSubType"].Value = "Linked";
			    sqlComm.Parameters["@BatchID"].Value = intWIPBatchID;
			    // The batch label is derived from the id, e.g. batch 57 gives "Linked Outlay Batch
			    // No. 57".
			    sqlComm.Parameters["@BatchNo"].Value = "Linked Outlay Batch No. " + Convert.ToString(intWIPBatchID);
			    // YrPrefix is the calendar year of dtTranDate, and PostDate and TranDate both take
			    // that same date.
			    sqlComm.Parameters["@YrPrefix"].Value = dtTranDate.Year;
			    sqlComm.Parameters["@StaffID"].Value = StaffID;
			    sqlComm.Parameters["@PostDate"].Value = dtTranDate;
			    sqlComm.Parameters["@RefNo"].Value = strRefNo;
			    sqlComm.Parameters["@BatchTotal"].Value = BatchTotal;
			    // CheckTotal is set to BatchTotal, so the stored batch always balances against
			    // itself.
			    sqlComm.Parameters["@CheckTotal"].Value = BatchTotal;
			    sqlComm.Parameters["@ChequeNo"].Value = ChequeNo;
				// A null strNotes throws here inside the try, so the method then returns false
				// rather than inserting.
				sqlComm.Parameters["@Narration"].Value = strNotes.Trim();
			    sqlComm.Parameters["@TranDate"].Value = dtTranDate;
			    sqlComm.Parameters["@PeriodNo"].Value = intPeriodNo;
			    sqlComm.Parameters["@ClientID"].Value = ClientID;
			    sqlComm.Parameters["@JobID"].Value = JobID;
			    sqlComm.Parameters["@CostCentreID"].Value = CostCentreID;
			    sqlComm.Parameters["@WIPDrID"].Value = WIPDebitAnalID;
			    sqlComm.Parameters["@WIPCrID"].Value = WIPOutlayControlID;
			    // Linked outlays carry no units, rate or VAT; the amounts alone describe the
			    // entry.
			    sqlComm.Parameters["@Units"].Value = 0;
			    sqlComm.Parameters["@Rate"].Value = 0;
			    // NetAmount holds the marked-up figure, while GrossAmount and the Cost columns
			    // keep the raw cost: 230 versus 200 in the example.
			    sqlComm.Parameters["@NetAmount"].Value = dblCostPlusMarkup;
			    sqlComm.Parameters["@GrossAmount"].Value = Amount;
				sqlComm.Parameters["@VatCode"].Value = "";
				sqlComm.Parameters["@VATRate"].Value = 0;
				sqlComm.Parameters["@VATAmount"].Value = 0;
				sqlComm.Parameters["@Passed"].Value = "Yes";
				sqlComm.Parameters["@HeaderPassed"].Value = "Yes";
			    // A positive StaffID marks the outlay as Direct; zero or a negative id makes it
			    // Indirect.
			    if (StaffID > 0)
			    {
				    sqlComm.Parameters["@ExpenseType"].Value = "Direct";
			    }
			    else
			    {
				    sqlComm.Parameters["@ExpenseType"].Value = "Indirect";
			    }
			    // LinkedOutlayRefID ties the WIP row back to this payment through intID.
			    sqlComm.Parameters["@LinkedOutlayRefID"].Value = intID;
			    sqlComm.Parameters["@CreatedBy"].Value = intUserID;
			    sqlComm.Parameters["@CreatedOn"].Value = DateTime.Today;
				sqlComm.Parameters["@YearFlag"].Value = strYearFlag.Trim();

				sqlComm.Parameters["@CostGrossAmount"].Value = Amount;
				sqlComm.Parameters["@CostNetAmount"].Value = Amount;
				sqlComm.Parameters["@CostVATAmount"].Value = 0;
				sqlComm.Parameters["@MarkupPercent"].Value = dblMarkupPercent;
				sqlComm.Parameters["@MarkupAmount"].Value = MarkupAmount;
		
			    // The row is written before any balance helper runs, so the balances and the row
			    // are committed or rolled back together.
			    sqlComm.ExecuteNonQuery();
    			
			    // Balances move only when boolRelateUser is true. The two analysis calls put the
			    // amount in opposite argument positions, the debit analysis in the last slot and
			    // the outlay control in the first.
			    if (boolRelateUser == true)
			    {
                    // The helpers get sqlComm itself, so their statements run inside this method's
                    // transaction and change its CommandText and parameters.
                    Functions.UpdateClientWIPBalance(sqlComm, ClientID, dblCostPlusMarkup);
                    Functions.UpdateJobWIPBalance(sqlComm, JobID, dblCostPlusMarkup);
                    Functions.UpdateWIPAnalBalance(sqlComm, WIPDebitAnalID, 0, dblCostPlusMarkup);
                    Functions.UpdateWIPAnalBalance(sqlComm, WIPOutlayControlID, dblCostPlusMarkup, 0);
			    }
    		
			    // With an outer transaction the caller commits, so the connection stays open here
			    // for its later statements.
			    if (boolInTran == false)
			    {
				    // Commit transaction
				    sqlTran.Commit();

				    // Close data connection
				    sqlComm.Dispose();
				    sqlConn.Close();
			    }
			    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
			    return true;
            }
		    catch(Exception err)
		    {
			    // err.ToString() keeps the exception type and stack trace as well as the message.
			    strErrMsg = err.ToString();

                if (boolInTran == false)
                {
                    // Roll back transaction
                    if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();

                    if (sqlRdr != null)
                        sqlRdr.Close();
                    if (sqlComm != null) sqlComm.Dispose();
                    sqlConn.Close();
                }
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
			    return false;
		    }
	    }
	
        /// <summary>
        /// Allocates AllocAmount and DiscountAmount of this payment against the Journal document
        /// whose ID is InvoiceID. AnalysisID is passed to InsertNomAnalSplitData for every cost
        /// centre. The amounts arrive in payment currency and are converted with dblCurrencyFactor
        /// when boolSameCurrency is false. Returns false with strErrMsg set, or after a failed
        /// analysis insert.
        /// </summary>
        public bool InsertAllocation(int InvoiceID, int AnalysisID, double DiscountAmount,
            double AllocAmount, string Notes, string strYearFlag)
        {
		    string strSQL;
		    int intCounter = 0;
		    int intCostCentreID = 0;
		    double dblTotDocAmount = 0, dblTotDiscount = 0;
		    double dblDiscount = 0, dblAlloc = 0;
		    double dblDocAmount = 0, dblDocDiscount = 0;
		    string strDocType = "";
		    int intDocTranID = 0;
		    double dblGrossAmount = 0;
		    // Convert.ToDateTime(null) gives DateTime.MinValue, and that stays the document date
		    // if no Journal row matches.
		    DateTime dtDocDate = Convert.ToDateTime(null);
		    System.Data.DataTable dtbl = null;
		    SqlDataReader sqlRdr = null;

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            try
            {
			    if (boolInTran == false)
			    {
				    // Open sql connection
                    if (sqlConn.State == ConnectionState.Open)
                    {
                        sqlConn.Close();
                    }
				    sqlConn.Open();
				    sqlTran = sqlConn.BeginTransaction();

				    // Instantiate SQL command
				    sqlComm = new SqlCommand();
				    sqlComm.Connection = sqlConn;
				    sqlComm.Transaction = sqlTran;
			    }

			    // Read document data
			    strSQL = "SELECT TranID, TranType, TranDate, GrossAmount FROM Journal ";
			    strSQL += "WHERE ID = @ID ";
			    sqlComm.CommandText = strSQL;
			    sqlComm.Parameters.Clear();
			    sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
			    sqlComm.Parameters["@ID"].Value = InvoiceID;
			    sqlRdr = sqlComm.ExecuteReader();
			    // If no row matches, TranID stays 0, type stays empty and gross stays 0, and the
			    // later queries run with those values.
			    if (sqlRdr.Read())
			    {
				    intDocTranID = Convert.ToInt32(sqlRdr["TranID"]);
				    strDocType = Convert.ToString(sqlRdr["TranType"]);
				    dtDocDate = Convert.ToDateTime(sqlRdr["TranDate"]);
				    dblGrossAmount = Convert.ToDouble(sqlRdr["GrossAmount"]);
			    }
			    sqlRdr.Close();

			    // Get document Journal record
			    strSQL = "SELECT ID, TranID, CostCentreID, GrossAmount FROM Journal ";
			    strSQL += "WHERE TranID = @TranID AND TranType = @TranType ";
			    strSQL += "AND TranSubType = 'Control' ";
			    sqlComm.CommandText = strSQL;
			    sqlComm.Parameters.Clear();
			    sqlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
			    sqlComm.Parameters["@TranID"].Value = intDocTranID;
			    sqlComm.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
			    sqlComm.Parameters["@TranType"].Value = strDocType;
			    sqlRdr = sqlComm.ExecuteReader();
			    // Copying into a DataTable lets the reader close before the loops reuse sqlComm,
			    // because a SqlConnection allows only one open reader at a time without MARS.
			    dtbl = new System.Data.DataTable();
			    dtbl.Columns.Add("ID", System.Type.GetType("System.Int32"));
			    dtbl.Columns.Add("TranID", System.Type.GetType("System.Int32"));
			    dtbl.Columns.Add("CostCentreID", System.Type.GetType("System.String"));
			    dtbl.Columns.Add("Amount", System.Type.GetType("System.Decimal"));
			    while (sqlRdr.Read())
			    {
				    dtbl.Rows.Add(new object[] {
						Convert.ToInt32(sqlRdr["ID"]), Convert.ToInt32(sqlRdr["TranID"]),
						Convert.ToInt32(sqlRdr["CostCentreID"]), 
						Convert.ToDouble(sqlRdr["GrossAmount"])});
			    }
			    sqlRdr.Close();

			    // First pass: splits the allocation and discount across the control rows and
			    // writes one analysis record per cost centre.
			    foreach (System.Data.DataRow dr in dtbl.Rows)
			    {
				    intCounter ++;
				    intCostCentreID = Convert.ToInt32(dr["CostCentreID"]);
                    if (boolSameCurrency == false)
                    {
                        // Converts to document currency, e.g. AllocAmount 100 at factor 1.2 gives
                        // 120.00. The totals come out the same on every pass.
                        dblTotDocAmount = Round(AllocAmount * dblCurrencyFactor, 2);
                        dblTotDiscount = Round(DiscountAmount * dblCurrencyFactor, 2);
                    }
                    else
                    {
                        dblTotDocAmount = AllocAmount;
                        dblTotDiscount = DiscountAmount;
                    }
				    // Rows before the last get a share in proportion to their amount. With rows of
				    // 600 and 400, gross 1000 and total 120, the first gets 72.00 and the last
				    // gets 120 - 72 = 48, so rounding never leaves the split short or over.
				    if (dtbl.Rows.Count > intCounter)
				    {
					    // Calc pro-rata values
                        dblAlloc = Round(Convert.ToDouble(dr["Amount"]) * dblTotDocAmount / dblGrossAmount, 2);
                        dblDiscount = Round(Convert.ToDouble(dr["Amount"]) * dblTotDiscount / dblGrossAmount, 2);
				    }
				    else
				    {
					    // Fudge last values to ensure total adds up
					    dblAlloc = dblTotDocAmount - dblDocAmount;
					    dblDiscount = dblTotDiscount - dblDocDiscount;
				    }
					
				    // Add to accumulated total
				    dblDocAmount += dblAlloc;
				    dblDocDiscount += dblDiscount;
    				
				    // Update document analysis with allocation
                    double dblAllocDiscount = 0, dblAllocAll = 0;
				    // Shares go back to payment currency for the analysis record: 72 / 1.2 = 60.00
				    // and 48 / 1.2 = 40.00.
				    if (boolSameCurrency == false)
				    {
                        // A zero factor is replaced by 1 in the field itself, so every later
                        // conversion in this call uses 1.
                        if (dblCurrencyFactor == 0) dblCurrencyFactor = 1;
                        dblAllocAll = Round(dblAlloc / dblCurrencyFactor, 2);
                        dblAllocDiscount = Round(dblDiscount / dblCurrencyFactor, 2);

                    }
				    else
				    {
					    dblAllocDiscount = dblDiscount;
					    dblAllocAll = dblAlloc;
				    }


				    // Create analysis record
				    if (InsertNomAnalSplitData(dblAllocDiscount, dblAllocAll, 0, dblAllocAll,
					    0, "", 0, AnalysisID, intCostCentreID, 0, 
					    Notes, "No", strYearFlag) == false)
				    {
                        // On failure only a transaction this method opened is rolled back; under
                        // an outer transaction the caller decides.
                        if (boolInTran == false)
                        {
                            // Roll back transaction
                            sqlTran.Rollback();

                            // Close data connection
                            sqlComm.Dispose();
                            sqlConn.Close();
                        }

					    sqlRdr.Close();
					    dtbl.Dispose();
                        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
    					
					    return false;
				    }
			    }
    			
			    // UPDATE INVOICE JOURNAL with allocation 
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
			    sqlComm.Parameters["@DocTranType"].Value = strDocType;
			    sqlComm.Parameters["@DocTranDate"].Value = dtDocDate;
			    sqlComm.Parameters["@AdjID"].Value = intID;
			    sqlComm.Parameters["@AdjTranType"].Value = "Payment";
			    sqlComm.Parameters["@AdjTranDate"].Value = dtTranDate;
			    if (boolSameCurrency)
			    {
				    // Same currency stores the amounts as given. Otherwise each amount is
				    // converted and rounded to 2 places, e.g. 100 at 1.2 gives 120.00.
				    sqlComm.Parameters["@Amount"].Value = AllocAmount;
				    sqlComm.Parameters["@Discount"].Value = DiscountAmount;
			    }
			    else
			    {
				    sqlComm.Parameters["@Amount"].Value = Round(AllocAmount * dblCurrencyFactor, 2);
				    sqlComm.Parameters["@Discount"].Value = Round(DiscountAmount * dblCurrencyFactor, 2);
			    }
			    sqlComm.Parameters["@CreatedBy"].Value = intUserID;
			    sqlComm.Parameters["@CreatedOn"].Value = DateTime.Today;
			    sqlComm.ExecuteNonQuery();
    		
			    // Update Control Journal
			    if (boolPaymentAsInvoice)
			    {
				    // For a payment treated as an invoice, the negated amounts are added to the
				    // stored totals. Example: an existing AllocAmount of -100 and
				    // an allocation plus discount of 60 become -160. Otherwise the amounts are
				    // simply added.
				    strSQL = "UPDATE Journal SET DiscAmount=DiscAmount+@DiscAmount,AllocAmount = AllocAmount + @AllocAmount ";
				    strSQL += "WHERE ID = @ID ";
			    }
			    else
			    {
				    strSQL = "UPDATE Journal SET DiscAmount=DiscAmount+@DiscAmount,AllocAmount = AllocAmount + @AllocAmount ";
				    strSQL += "WHERE ID = @ID ";
			    }
			    sqlComm.CommandText = strSQL;
			    sqlComm.Parameters.Clear();
			    // On the document row, AllocAmount grows by allocation plus discount, while
			    // DiscAmount grows by the discount alone: allocation 100 with discount 5 adds 105
			    // and 5.
			    if (boolSameCurrency)
			    {
				    sqlComm.Parameters.Add(new SqlParameter("@AllocAmount", SqlDbType.Float));
				    if(boolPaymentAsInvoice)
					    sqlComm.Parameters["@AllocAmount"].Value = -1 * (DiscountAmount + AllocAmount);
				    else
					    sqlComm.Parameters["@AllocAmount"].Value = DiscountAmount + AllocAmount;

				    sqlComm.Parameters.Add(new SqlParameter("@DiscAmount", SqlDbType.Float));
				    if(boolPaymentAsInvoice)
					    sqlComm.Parameters["@DiscAmount"].Value = -1 * DiscountAmount;
				    else
					    sqlComm.Parameters["@DiscAmount"].Value = DiscountAmount;
			    }
			    else
			    {
				    sqlComm.Parameters.Add(new SqlParameter("@AllocAmount", SqlDbType.Float));
				    if(boolPaymentAsInvoice)
					    sqlComm.Parameters["@AllocAmount"].Value = -1 * ( Round(DiscountAmount * dblCurrencyFactor, 2)+ Round(AllocAmount * dblCurrencyFactor, 2));
				    else
					    sqlComm.Parameters["@AllocAmount"].Value = Round(DiscountAmount * dblCurrencyFactor, 2)+ Round(AllocAmount * dblCurrencyFactor, 2);

				    sqlComm.Parameters.Add(new SqlParameter("@DiscAmount", SqlDbType.Float));
				    if(boolPaymentAsInvoice)
					    sqlComm.Parameters["@DiscAmount"].Value = -1 * Round(DiscountAmount * dblCurrencyFactor, 2);
				    else
					    sqlComm.Parameters["@DiscAmount"].Value = Round(DiscountAmount * dblCurrencyFactor, 2);
			    }
			    sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
			    sqlComm.Parameters["@ID"].Value = InvoiceID;
			    sqlComm.ExecuteNonQuery();

			    // The counter and totals are reset because the second pass reuses them for new
			    // figures.
			    intCounter = 0;
                dblTotDocAmount = 0;
                dblTotDiscount = 0;

			    if (boolSameCurrency)
			    {
				    dblTotDiscount = DiscountAmount;
				    // Unlike the first pass, the total split here includes the discount.
				    dblTotDocAmount = AllocAmount + DiscountAmount;
			    }
			    else
			    {
				    dblTotDiscount = Round(DiscountAmount * dblCurrencyFactor, 2);
				    dblTotDocAmount = Round(DiscountAmount * dblCurrencyFactor, 2)+ Round(AllocAmount * dblCurrencyFactor, 2);
			    }
			    // The unchanged totals are kept here because the loop subtracts each share from
			    // dblTotDiscount and dblTotDocAmount to leave the remainder.
			    double dblDocShareDiscount = dblTotDiscount;
			    double dblDocShareTotal = dblTotDocAmount;
			    // Second pass: adds each control row's share to its own Journal row by that row's
			    // ID.
			    foreach (System.Data.DataRow dr in dtbl.Rows)
			    {
				    intCounter ++;
				    // Update Journal for each cost centre
				    if (boolPaymentAsInvoice)
				    {
					    strSQL = "UPDATE Journal SET DiscAmount=DiscAmount+@DiscAmount,AllocAmount = AllocAmount + @AllocAmount ";
					    strSQL += "WHERE ID = @ID ";
				    }
				    else
				    {
					    strSQL = "UPDATE Journal SET DiscAmount=DiscAmount+@DiscAmount,AllocAmount = AllocAmount + @AllocAmount ";
					    strSQL += "WHERE ID = @ID ";
				    }
				    sqlComm.CommandText = strSQL;
				    sqlComm.Parameters.Clear();
				    sqlComm.Parameters.Add(new SqlParameter("@AllocAmount", SqlDbType.Float));
				    sqlComm.Parameters.Add(new SqlParameter("@DiscAmount", SqlDbType.Float));
				    // Non-last rows are computed from the converted discount and
				    // allocation totals scaled by the invoice gross. The last row receives whatever
				    // remains of the running totals.
				    if (intCounter < dtbl.Rows.Count)
				    {
					    if(boolPaymentAsInvoice)
						    sqlComm.Parameters["@DiscAmount"].Value = -1 * Round(Convert.ToDouble(dr["Amount"]) * dblDocShareDiscount / dblGrossAmount, 2);
					    else
						    sqlComm.Parameters["@DiscAmount"].Value = Round(Convert.ToDouble(dr["Amount"]) * dblDocShareDiscount / dblGrossAmount, 2);

					    // With shares 600 and 400 of gross 1000 and a total of 105, the first row
					    // gets 63.00 and 42 is left. A discount of 5 gives 3.00, with 2 left for
					    // the last row.
					    dblTotDiscount -= Round(Convert.ToDouble(dr["Amount"]) * dblDocShareDiscount / dblGrossAmount, 2);

					    if(boolPaymentAsInvoice)
						    sqlComm.Parameters["@AllocAmount"].Value = -1 * Round(Convert.ToDouble(dr["Amount"]) * dblDocShareTotal / dblGrossAmount, 2);
					    else
						    sqlComm.Parameters["@AllocAmount"].Value = Round(Convert.ToDouble(dr["Amount"]) * dblDocShareTotal / dblGrossAmount, 2);

					    dblTotDocAmount -= Round(Convert.ToDouble(dr["Amount"]) * dblDocShareTotal / dblGrossAmount, 2);
				    }
				    else
				    {
					    // Pick up the remainder from the accumulated totals - fudge
					    if(boolPaymentAsInvoice)
						    sqlComm.Parameters["@AllocAmount"].Value = -1 * Round(dblTotDocAmount, 2);
					    else
						    sqlComm.Parameters["@AllocAmount"].Value = Round(dblTotDocAmount, 2);

					    if(boolPaymentAsInvoice)
						    sqlComm.Parameters["@DiscAmount"].Value = -1 * Round(dblTotDiscount, 2);
					    else
						    sqlComm.Parameters["@DiscAmount"].Value = Round(dblTotDiscount, 2);
				    }
				    sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
				    sqlComm.Parameters["@ID"].Value = Convert.ToInt32(dr["ID"]);
				    sqlComm.ExecuteNonQuery();
			    }
			    // The table is disposed only after the second pass, since both passes read the
			    // same rows.
			    dtbl.Dispose();
    			
			    // Update Journal for Payment or Receipt
			    strSQL = "UPDATE Journal SET AllocAmount = AllocAmount + @AllocAmount ";
			    strSQL += "WHERE ID = @ID ";
			    sqlComm.CommandText = strSQL;
			    sqlComm.Parameters.Clear();
			    if (boolSameCurrency)
			    {
				    sqlComm.Parameters.Add(new SqlParameter("@AllocAmount", SqlDbType.Float));
				    sqlComm.Parameters["@AllocAmount"].Value = AllocAmount;
			    }
			    else
			    {
				    sqlComm.Parameters.Add(new SqlParameter("@AllocAmount", SqlDbType.Float));
				    sqlComm.Parameters["@AllocAmount"].Value = Round(AllocAmount * dblCurrencyFactor, 2);
			    }
			    sqlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
			    sqlComm.Parameters["@ID"].Value = intID;
			    sqlComm.ExecuteNonQuery();
    			
			    // With an outer transaction the caller commits, so every statement above stays
			    // pending until then.
			    if (boolInTran == false)
			    {
				    // Commit transaction
				    sqlTran.Commit();

				    // Close data connection
				    sqlComm.Dispose();
				    sqlConn.Close();
			    }
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
			    return true;
            }
            catch (Exception Err)
            {
                // The reader and the table are released whether or not this method owns the
                // transaction.
                strErrMsg = Err.ToString();
                if (sqlRdr != null)
                    sqlRdr.Close();
                if (dtbl != null)
                    dtbl.Dispose();

                // Rollback and closing are left to the caller when an outer transaction is active,
                // so the caller must check the false result.
                if (boolInTran == false)
                {
                    // Roll back transaction
                    if (sqlTran != null && sqlTran.Connection != null) sqlTran.Rollback();

                    // Close data connection
                    if (sqlComm != null) sqlComm.Dispose();
                    sqlConn.Close();
                }
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                return false;
            }
        }
	}
}
