/*
 * Turns one recurring sales-invoice template into a posted or drafted invoice, writing every row
 * inside a single SQL transaction that commits only at the end. It first loads the template
 * through FetchData and issues a number through GenerateInvoice, then inserts a master journal
 * line whose identity links all later rows. It walks the job's WIP rows from FetchJobData to write
 * Bills Raised, WIP Billed and Accrued WIP lines, WIPALLOCATION records and WIP balance changes,
 * summing what each row actually charged. That charged total then drives the VAT, Analysis and
 * Control journal lines built from the nominal analysis rows, after which the WIP summary, master
 * totals, fee balances and schedule are updated. All steps share member fields such as objSQlComm,
 * SQLTran, dblCurrencyFactor and AutoAllocate, so the order of the steps matters throughout.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace VelroZo
{

    //----------------------------------------------------------------
    // RecurringBill

    public partial class RecurringBill
    {
        /// <summary>
        /// Builds one sales invoice from recurring template RecurringInvoiceID, dated
        /// GenerationDate, in period PeriodNo. It returns true when the invoice was committed and
        /// false when there is no template data, when number generation fails, or when a SQL error
        /// occurs. MaskDigit zero-pads the sequence part of the number. intLoginStaffID is recorded
        /// as the drafter on every journal line.
        /// </summary>
        public bool GenerateRecurringInvoice(int RecurringInvoiceID, DateTime GenerationDate, int PeriodNo,
                                            int MaskDigit, int intLoginStaffID)
        {

            // A factor of 0 is treated as 1, meaning no conversion. Every converted amount below
            // divides by this factor, so it must never be zero.
            if (dblCurrencyFactor == 0)
                dblCurrencyFactor = 1;
            // strSQL holds the text of whichever statement is about to run. Each block rebuilds it
            // from an empty string and then assigns it to objSQlComm.CommandText, so no statement
            // text carries over from one block to the next.
            string strSQL;
            // One reader variable serves both the identity reads and the WIP read-back. Each use
            // closes it before the next command runs, because a SqlConnection without multiple
            // active result sets cannot execute another command while a reader is still open on
            // it.
            SqlDataReader objDataReader = null;
            // tblNomAnalysis holds the template's nominal analysis rows. tblWIP first holds the
            // job WIP rows and is later rebuilt for the summary update. tblWIPData holds the
            // outstanding WIP items for one client and job at a time during allocation.
            DataTable tblNomAnalysis, tblWIP, tblWIPData;
            // intInvoiceID receives the master line's identity. If the identity read returns no
            // row, it stays 0, and every WIP line, allocation and later update keyed on it then
            // points at 0.
            int intInvoiceID = 0;
            // intCount is the invoice's TranID, not a counter. It is written unchanged onto the
            // master, VAT, Analysis and Control lines and is passed to RecalculateConvertedAmount
            // near the end.
            int intCount = 0;
            int intVATJournalID = 0;
            // intGenID is the sequence number returned by GenerateInvoice. It is used only to
            // build the document number.
            int intGenID = 0;
            string strInvoiceNO = "";
            // dblVAT is reused by every WIP branch to hold the VAT on the amount charged for the
            // current row. It is set again inside each branch before it is read.
            double dblVAT = 0.0;
            // Any exception inside this block ends in the catch at the bottom, including the
            // InvalidOperationException thrown for a missing template or number. That catch rolls
            // back while the transaction is still live, closes the connection and returns false.
            try
            {
                // The VAT on the bill starts at zero. The VAT used in the row split is VATAmount,
                // which is read from the template.
                dblVATAmount = 0;
                // The transaction is begun on sqlConn, while the command is bound to Connection.
                // ADO.NET requires a command's Transaction to belong to the command's own
                // Connection, so both must refer to the same connection object for the statements
                // below to run.
                if (Connection.State == ConnectionState.Open)
                {
                    // Opening a SqlConnection that is already open throws, so an open Connection
                    // is closed here first.
                    Connection.Close();
                }
                sqlConn.Open();
                // Every statement run through objSQlComm enlists in this one transaction. A
                // failure at any later step therefore leaves no journal, WIP, allocation or
                // balance change behind once the transaction is rolled back.
                SQLTran = sqlConn.BeginTransaction();
                // A single SqlCommand object is reused for every statement this method issues, and
                // it is handed to the Functions helpers. Its CommandText and parameters are
                // replaced before each use.
                objSQlComm = new SqlCommand();
                objSQlComm.Connection = Connection;
                objSQlComm.Transaction = SQLTran;
                // boolInTran marks the transaction as open. The method's success result is the
                // negation of this flag at the end, so true is returned only if the flag is false
                // by then.
                boolInTran = true;
                // One TranID is shared by the master line and all VAT, Analysis and Control lines
                // of this invoice. It is read as the current maximum plus one inside the open
                // transaction, before any line is written.
                intCount = Functions.GetMaxTranID(objSQlComm,"Sales Invoice") + 1;
                // FetchData reads the template through intID, so the id must be set before that
                // call.
                intID = RecurringInvoiceID;
                // The template members read below must be filled by this call. A false result
                // aborts before any row is written, and ErrorMsg is carried in the exception to
                // the outer catch.
                if (FetchData() == false) //check for all the recur work assign
                {
                    throw new InvalidOperationException(ErrorMsg);
                }               
                //modified so that we can have a user defined invoice 
                string strPrefix = "";
                int intLength;
                // strDocNO must not be null here, because reading its Length would throw and send
                // the method to the catch. The same value becomes the leading part of the invoice
                // number.
                intLength = strDocNO.Length;
                // A result below 1 means no sequence number was issued. The method then stops
                // before any journal line is written.
                intGenID = GenerateInvoice();
                if (intGenID < 1) throw new InvalidOperationException(ErrorMsg);

                // For example, a prefix of "INV" with number 42 and a MaskDigit of 5 gives
                // "INV00042". PadLeft never shortens, so a longer number is kept whole.
                if (MaskDigit > 0)
                {
                    strInvoiceNO = strDocNO + intGenID.ToString().PadLeft(MaskDigit, '0');
                }
                else
                { strInvoiceNO = strDocNO + intGenID.ToString(); }


                // if draft bill and manual draft bill is not ticked then regen invoice number for draft bills
                if (strDraftBilling == "Yes" && strAutoNumDraftBills != "Yes")
                {
                    // The draft generator is given the same Connection. When
                    // GenerateDraftBillNumber returns false, the sequence-based number built above
                    // is kept unchanged.
                    InvoiceGen oGen = new InvoiceGen();
                    oGen.Connection = Connection;
                    if (oGen.GenerateDraftBillNumber())
                    {
                        strInvoiceNO = oGen.InvoiceNumber;
                    }
                }

                // The analysis rows are fetched here but are posted only after the WIP loop. Their
                // amounts are rescaled by total, which is the charged sum that loop produces.
                tblNomAnalysis = FetchNominalAnalysisData();

                // Add entry for PrimaryRow

                strSQL = "";
                // The master line is the debit side of the invoice. It carries the bill's own
                // client, job, nominal and analysis ids, and the TranSubType "Master Control",
                // which the final UPDATE uses together with the line's ID to find it again.
                strSQL = strSQL + "INSERT INTO Journal (TranID, DocNo, DocDate, RefNo, TranDate, PeriodNo, ";
                strSQL = strSQL + "TranType, TranSubType, ClientID, JobID, NominalID, AnalysisID, ";
                strSQL = strSQL + "ConvDebit, ConvCredit, ConvNetAmount, ConvVATAmount, ConvGrossAmount, VATID, ";
                strSQL = strSQL + "VATRefID, VATCode, VATRate, Narration, HeaderNarration, ProformaBill, IgnoreWIP,CurrentStatus,DraftedByID,DraftDate, TemplateID, CreatedBy, ";
                strSQL = strSQL + "CreatedOn,FixedBill) ";
                strSQL = strSQL + "Values (@TranID, @DocNo, @DocDate, @RefNo, @TranDate, @PeriodNo, ";
                strSQL = strSQL + "@TranType, @TranSubType, @ClientID, @JobID, @NominalID, @AnalysisID, ";
                strSQL = strSQL + "@ConvDebit, @ConvCredit, @ConvNetAmount, @ConvVATAmount, @ConvGrossAmount, @VATID, ";
                strSQL = strSQL + "@VATRefID, @VATCode, @VATRate, @Narration, @HeaderNarration, @ProformaBill, @IgnoreWIP,@CurrentStatus,@DraftedByID,@DraftDate, @TemplateID, @CreatedBy, ";
                strSQL = strSQL + "@CreatedOn,@FixedBill) ";
                // The new line's identity is read back in the same batch. It becomes the invoice
                // id that every WIP line and allocation record points to through JOURNALID or
                // ADJID.
                strSQL = strSQL + "SELECT @@IDENTITY AS ID";

                // Clearing first means only the parameters declared next are sent with this batch,
                // whatever the shared command last held.
                objSQlComm.Parameters.Clear();
                objSQlComm.CommandText = strSQL;

                objSQlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                objSQlComm.Parameters["@TranID"].Value = intCount;
                objSQlComm.Parameters.Add(new SqlParameter("@DocNo", SqlDbType.VarChar));
                objSQlComm.Parameters["@DocNo"].Value = strInvoiceNO;
                objSQlComm.Parameters.Add(new SqlParameter("@DocDate", SqlDbType.DateTime));
                objSQlComm.Parameters["@DocDate"].Value = GenerationDate;
                objSQlComm.Parameters.Add(new SqlParameter("@RefNo", SqlDbType.VarChar));
                // The master and nominal lines take strRefNO, while the WIP lines below take RefNO
                // trimmed. The two reference values therefore come from different members.
                objSQlComm.Parameters["@RefNo"].Value = strRefNO;
                objSQlComm.Parameters.Add(new SqlParameter("@TranDate", SqlDbType.DateTime));
                objSQlComm.Parameters["@TranDate"].Value = GenerationDate;
                objSQlComm.Parameters.Add(new SqlParameter("@PeriodNo", SqlDbType.Int));
                objSQlComm.Parameters["@PeriodNo"].Value = PeriodNo;
                objSQlComm.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
                objSQlComm.Parameters["@TranType"].Value = "Sales Invoice";
                objSQlComm.Parameters.Add(new SqlParameter("@TranSubType", SqlDbType.VarChar));
                objSQlComm.Parameters["@TranSubType"].Value = "Master Control";
                objSQlComm.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
                // The master line's client, job and nominal come from the template's fields. The
                // WIP lines instead take their client and job from each WIP row.
                objSQlComm.Parameters["@ClientID"].Value = intClientID;
                objSQlComm.Parameters.Add(new SqlParameter("@JobID", SqlDbType.Int));
                objSQlComm.Parameters["@JobID"].Value = intJobID;
                objSQlComm.Parameters.Add(new SqlParameter("@NominalID", SqlDbType.Int));
                objSQlComm.Parameters["@NominalID"].Value = intNominalID;
                objSQlComm.Parameters.Add(new SqlParameter("@AnalysisID", SqlDbType.Int));
                objSQlComm.Parameters["@AnalysisID"].Value = intAnalysisID;
                objSQlComm.Parameters.Add(new SqlParameter("@ConvDebit", SqlDbType.Float));
                // These are the template figures. After all rows are processed, the amounts are
                // replaced with the actual charged totals.
                objSQlComm.Parameters["@ConvDebit"].Value = dblNetAmount + dblVATAmount;
                objSQlComm.Parameters.Add(new SqlParameter("@ConvCredit", SqlDbType.Float));
                objSQlComm.Parameters["@ConvCredit"].Value = 0;
                objSQlComm.Parameters.Add(new SqlParameter("@ConvNetAmount", SqlDbType.Float));
                objSQlComm.Parameters["@ConvNetAmount"].Value = dblNetAmount;
                objSQlComm.Parameters.Add(new SqlParameter("@ConvVATAmount", SqlDbType.Float));
                objSQlComm.Parameters["@ConvVATAmount"].Value = dblVATAmount;
                objSQlComm.Parameters.Add(new SqlParameter("@ConvGrossAmount", SqlDbType.Float));
                objSQlComm.Parameters["@ConvGrossAmount"].Value = dblNetAmount + dblVATAmount;
                objSQlComm.Parameters.Add(new SqlParameter("@VATID", SqlDbType.Int));
                objSQlComm.Parameters["@VATID"].Value = intVATID;
                objSQlComm.Parameters.Add(new SqlParameter("@VATRefID", SqlDbType.Int));
                // The master line points to no VAT line, so VATRefID is 0. Only Analysis lines
                // carry a non-zero VATRefID.
                objSQlComm.Parameters["@VATRefID"].Value = 0;
                objSQlComm.Parameters.Add(new SqlParameter("@VATCode", SqlDbType.VarChar));
                objSQlComm.Parameters["@VATCode"].Value = strVATCode;
                objSQlComm.Parameters.Add(new SqlParameter("@VATRate", SqlDbType.Float));
                objSQlComm.Parameters["@VATRate"].Value = dblVATRate;
                objSQlComm.Parameters.Add(new SqlParameter("@Narration", SqlDbType.VarChar));
                // Both narration columns take the header narration here. The VAT and Analysis
                // lines later take each analysis row's own Narr instead.
                objSQlComm.Parameters["@Narration"].Value = strHeaderNarration;
                objSQlComm.Parameters.Add(new SqlParameter("@HeaderNarration", SqlDbType.VarChar));
                objSQlComm.Parameters["@HeaderNarration"].Value = strHeaderNarration;
                objSQlComm.Parameters.Add(new SqlParameter("@ProformaBill", SqlDbType.VarChar));
                // The proforma and ignore-WIP flags are copied unchanged onto every journal and
                // WIP line of the invoice.
                objSQlComm.Parameters["@ProformaBill"].Value = ProformaBill;
                objSQlComm.Parameters.Add(new SqlParameter("@IgnoreWIP", SqlDbType.VarChar));
                objSQlComm.Parameters["@IgnoreWIP"].Value = IgnoreWIP;
                objSQlComm.Parameters.Add(new SqlParameter("@CurrentStatus", SqlDbType.VarChar));
                // Only a "Yes" draft flag marks the line as drafted. Any other value posts
                // normally with an empty status.
                if (strDraftBilling == "Yes")
                    objSQlComm.Parameters["@CurrentStatus"].Value = "Drafted";
                else
                    objSQlComm.Parameters["@CurrentStatus"].Value = ""; //normal posting.
                objSQlComm.Parameters.Add(new SqlParameter("@DraftedByID", SqlDbType.Int));
                objSQlComm.Parameters["@DraftedByID"].Value = intLoginStaffID;
                objSQlComm.Parameters.Add(new SqlParameter("@DraftDate", SqlDbType.DateTime));
                // The draft date and creation date are today's date, not GenerationDate, so a
                // back-dated run still records when it was created.
                objSQlComm.Parameters["@DraftDate"].Value = DateTime.Today;
                objSQlComm.Parameters.Add(new SqlParameter("@TemplateID", SqlDbType.Int));
                // TemplateID is written only on the master line. The nominal lines' insert has no
                // TemplateID column.
                objSQlComm.Parameters["@TemplateID"].Value = intTemplateID;
                objSQlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
                objSQlComm.Parameters["@CreatedBy"].Value = intUserID;
                objSQlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
                objSQlComm.Parameters["@CreatedOn"].Value = DateTime.Today;
                objSQlComm.Parameters.Add(new SqlParameter("@FixedBill", SqlDbType.VarChar));
                // FixedBill is trimmed on the master line but is passed as stored on the VAT,
                // Analysis and Control lines.
                objSQlComm.Parameters["@FixedBill"].Value = strFixedBill.Trim();

                {
                    // ExecuteReader runs the INSERT and the SELECT as one batch. The reader's
                    // result set is the SELECT's single row holding the new identity.
                    objDataReader = objSQlComm.ExecuteReader();
                    if (objDataReader.Read())
                        intInvoiceID = Convert.ToInt32(objDataReader["ID"]);
                    // The reader is closed at once, because the next command on this connection
                    // cannot run while it is open.
                    objDataReader.Close();
                }

                // total starts at zero and gains each posted row's dblActualAmount. Rows skipped
                // for a null or zero net add nothing to it.
                double total = 0.0;

                // Fetch Client Job Data
                tblWIP = FetchJobData();
                // dblCURNetAmount and dblCURVATAmount sum the per-row converted net and VAT. These
                // sums are compared with the bill totals to find the rounding drift.
                double dblCURNetAmount = 0.0;
                double dblCURVATAmount = 0.0;
                double dblDiffNetAmount = 0.0;
                double dblDiffVATAmount = 0.0;
                // Converted net and VAT for the whole bill, rounded to two places. Each WIP row is
                // converted and rounded on its own below, so the sum of the rows can drift from
                // this figure by a cent or more. For example, a net of 100.00 at a factor of 3
                // gives 33.33, but two rows of 50.00 give 16.67 each, which sums to 33.34.
                double dblConvNetAmount = Round(dblNetAmount / dblCurrencyFactor, 2);
                double dblConvVATAmount = Round(dblVATAmount / dblCurrencyFactor, 2);
                double dblRowNetAmount = 0.0;
                // This first pass writes nothing. It only sums the rounded per-row figures, so
                // that the drift can be measured before any row is posted.
                foreach (DataRow row in tblWIP.Rows)
                {
                    // Each row is converted and rounded on its own, in the same way as its split
                    // in the posting loop. The drift found here is therefore exactly the amount by
                    // which the posted rows would miss the bill total.
                    dblRowNetAmount = Round(SetDoubleValue(row["NETAMOUNT"]) / dblCurrencyFactor, 2);
                    dblCURNetAmount += dblRowNetAmount;
                    // This VAT share is the bill's VAT-to-net ratio applied to the row's converted
                    // net, and it needs a non-zero dblNetAmount. For example, a VAT of 20 on a net
                    // of 100, applied to a row of 16.67, gives 3.33.
                    double dblRowVATAmount = Round(VATAmount / dblNetAmount * dblRowNetAmount, 2);
                    dblCURVATAmount += dblRowVATAmount;
                }
                // The rounding drift between the bill total and the per-row sums. With the figures
                // above this is 33.33 - 33.34 = -0.01. It is later added to one row so that the
                // rows sum back to the bill total.
                dblDiffNetAmount = Round(dblConvNetAmount - dblCURNetAmount, 2);
                dblDiffVATAmount = Round(dblConvVATAmount - dblCURVATAmount, 2);

                // These hold the client and job of the row that takes the drift. The block below
                // runs only for a non-zero net drift, so a VAT-only drift leaves both ids at 0.
                int intSplitClientID = 0;
                int intSplitJobID = 0;
                // To allocate the difference throughout the job with same amount as in the original jouranls used.
                if (dblDiffNetAmount != 0)
                {
                    // Only rows with a non-zero NETAMOUNT get WIP lines in the loop below, so the
                    // drift is parked on the last such row. After this loop, intSplitClientID and
                    // intSplitJobID hold that row's client and job. If no row is non-zero, both
                    // stay 0, and no row is likely to match at the check further down.
                    DataRow[] rows = tblWIP.Select("NETAMOUNT <>0");
                    int intCountRowsNotZero = rows.Length;
                    int intCount2 = 0;
                    if (intCountRowsNotZero >= 0)
                    {
                        // Every non-zero row is visited, but only the last index assigns. The
                        // chosen row therefore depends on the row order that Select returns.
                        for (intCount2 = 0; intCount2 <= intCountRowsNotZero - 1; intCount2++)
                        {

                            if (intCount2 == intCountRowsNotZero - 1)
                            {
                                intSplitClientID = SetIntegerValue(rows[intCount2]["ClientID"].ToString());
                                intSplitJobID = SetIntegerValue(rows[intCount2]["JobID"].ToString());
                            }

                        }
                    }
                }

                // The posting pass handles each WIP row on its own. It computes the row's
                // converted split, writes the row's WIP lines according to AutoAllocate and
                // AmountBasis, changes the client and job WIP balances, records the charged
                // amount, and allocates billed WIP to outstanding items.
                foreach (DataRow row in tblWIP.Rows)
                {

                    // An SQL error while posting a row rolls the transaction back here and is
                    // rethrown. Once a transaction has been rolled back, its Connection is null,
                    // so the method-level catch skips its own Rollback and returns false.
                    try
                    {
                        // Rows with a null or zero NETAMOUNT produce no WIP lines, no allocation
                        // and no balance change. Their ACTUALNETAMOUNT stays unset.
                        if (row["NETAMOUNT"] != DBNull.Value && Convert.ToDouble(row["NETAMOUNT"]) != 0)
                        {
                            // dblNAmount is the row's unconverted net. dblUnAllocAmount is the WIP
                            // still unallocated on the row, read as stored with no currency
                            // conversion.
                            double dblNAmount = 0.0;
                            double dblUnAllocAmount = 0.0;
                            double dblActualAmount = 0.0;
                            double dbldiffnetamount = 0.0;
                            double dblBilled = 0.0;
                            dblNAmount = Convert.ToDouble(row["NETAMOUNT"].ToString());
                            dblUnAllocAmount = Convert.ToDouble(row["UNALLOCAMOUNT"].ToString());
                            double dblNetSplit, dblVATSplit;
                            // The row net is converted to the invoice currency before the rounding
                            // drift is added.
                            dblNetSplit = Round(dblNAmount / dblCurrencyFactor, 2);
                            // This VAT share uses the converted split, while the Bills Raised line
                            // later computes its own VAT from the unconverted charge. The two VAT
                            // figures agree only at a factor of 1.
                            dblVATSplit = Round(VATAmount / dblNetAmount * dblNetSplit, 2);
                            // The drift goes to every row whose client and job match the chosen
                            // pair, not only to the last row. A table holding two non-zero rows
                            // for the same client and job would therefore receive the adjustment
                            // twice.
                            if (SetIntegerValue(row["ClientID"]) == intSplitClientID && Convert.ToDouble(row["JobID"]) == intSplitJobID)
                            {
                                // For example, with a drift of -0.01, a row split of 16.67 becomes
                                // 16.66. The row splits of 16.67 and 16.66 then sum again to the
                                // bill's converted 33.33.
                                dblNetSplit = dblNetSplit + dblDiffNetAmount;
                                dblVATSplit = dblVATSplit + dblDiffVATAmount;
                            }
                            // Insert WIP Credit
                            strSQL = "";
                            // This one statement is executed up to three times per row with
                            // different values: once for the Bills Raised line, once for the WIP
                            // Billed line when auto-allocation is on, and once for the Accrued WIP
                            // line when there is a reversal.
                            strSQL =
                                "INSERT INTO WIP(JOURNALID, TRANDATE, PERIODNO, DOCNO, REFNO, TRANTYPE,";
                            strSQL = strSQL +
                                "TRANSUBTYPE, PARENTCLIENTID, CLIENTID, JOBID,WIPDRID, WIPCRID, ";
                            strSQL = strSQL +
                                "NETAMOUNT,VATAMOUNT, GROSSAMOUNT, ";
                            strSQL = strSQL +
                                "CONVNETAMOUNT,CONVVATAMOUNT, CONVGROSSAMOUNT, ";
                            strSQL = strSQL +
                                "BALANCE,PROFORMABILL, IGNOREWIP,SignedOff,";
                            strSQL = strSQL +
                                "DISCPERCENT, DISCAMOUNT,";
                            strSQL = strSQL +
                                "CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON)";
                            strSQL = strSQL + " VALUES ";
                            strSQL = strSQL +
                                "(@JOURNALID, @TRANDATE, @PERIODNO, @DOCNO, @REFNO, @TRANTYPE, @TRANSUBTYPE,";
                            strSQL = strSQL +
                                "@PARENTCLIENTID, @CLIENTID, @JOBID, @WIPDRID, @WIPCRID, ";
                            strSQL = strSQL +
                                "@NETAMOUNT, @VATAMOUNT,@GROSSAMOUNT, ";
                            strSQL = strSQL +
                                "@CONVNETAMOUNT, @CONVVATAMOUNT,@CONVGROSSAMOUNT, ";
                            strSQL = strSQL +
                                "@BALANCE, @PROFORMABILL, @IGNOREWIP,@SignedOff,@DISCPERCENT, @DISCAMOUNT,";
                            strSQL = strSQL +
                                "@CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON)";

                            // The parameters are declared once per row, and their values are
                            // overwritten between executions. Any value that a branch does not set
                            // again carries over from the previous line of the same row.
                            objSQlComm.Parameters.Clear();
                            objSQlComm.CommandText = strSQL;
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
                            // The amount parameters are typed Decimal but receive double values.
                            // ADO.NET converts them when the command runs.
                            objSQlComm.Parameters.Add(new SqlParameter("@NETAMOUNT", SqlDbType.Decimal));
                            objSQlComm.Parameters.Add(new SqlParameter("@VATAMOUNT", SqlDbType.Decimal));
                            objSQlComm.Parameters.Add(new SqlParameter("@GROSSAMOUNT", SqlDbType.Decimal));
                            objSQlComm.Parameters.Add(new SqlParameter("@DISCPERCENT", SqlDbType.Decimal));
                            objSQlComm.Parameters.Add(new SqlParameter("@DISCAMOUNT", SqlDbType.Decimal));
                            objSQlComm.Parameters.Add(new SqlParameter("@CONVNETAMOUNT", SqlDbType.Decimal));
                            objSQlComm.Parameters.Add(new SqlParameter("@CONVVATAMOUNT", SqlDbType.Decimal));
                            objSQlComm.Parameters.Add(new SqlParameter("@CONVGROSSAMOUNT", SqlDbType.Decimal));
                            objSQlComm.Parameters.Add(new SqlParameter("@BALANCE", SqlDbType.Decimal));
                            objSQlComm.Parameters.Add(new SqlParameter("@PROFORMABILL", SqlDbType.VarChar));
                            objSQlComm.Parameters.Add(new SqlParameter("@IGNOREWIP", SqlDbType.VarChar));
                            objSQlComm.Parameters.Add(new SqlParameter("@SignedOff", SqlDbType.VarChar));
                            objSQlComm.Parameters.Add(new SqlParameter("@CREATEDBY", SqlDbType.Int));
                            objSQlComm.Parameters.Add(new SqlParameter("@CREATEDON", SqlDbType.DateTime));
                            objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", SqlDbType.Int));
                            objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDON", SqlDbType.DateTime));

                            // JOURNALID ties every WIP line to the master journal line. The
                            // summary read-back and FetchWIPJobData later find these lines through
                            // it.
                            objSQlComm.Parameters["@JOURNALID"].Value = intInvoiceID;
                            objSQlComm.Parameters["@DOCNO"].Value = strInvoiceNO;
                            objSQlComm.Parameters["@REFNO"].Value = RefNO.Trim();
                            objSQlComm.Parameters["@TRANTYPE"].Value = "Bill";
                            objSQlComm.Parameters["@TRANDATE"].Value = GenerationDate;
                            objSQlComm.Parameters["@PERIODNO"].Value = PeriodNo;
                            // PARENTCLIENTID is set to the same client as CLIENTID.
                            objSQlComm.Parameters["@PARENTCLIENTID"].Value = Convert.ToInt32(row["CLIENTID"].ToString());
                            objSQlComm.Parameters["@CLIENTID"].Value = Convert.ToInt32(row["CLIENTID"].ToString());
                            objSQlComm.Parameters["@JOBID"].Value = Convert.ToInt32(row["JOBID"].ToString());
                            // The WIP lines debit the bills-raised control by default. The
                            // branches below change the subtype and control ids per line while
                            // reusing the same parameters.
                            objSQlComm.Parameters["@WIPDRID"].Value = BillRaisedCont;
                            objSQlComm.Parameters["@WIPCRID"].Value = 0;
                            // These first values are the converted split, including any drift.
                            // They stay on every Bills Raised line except under auto-allocation
                            // with WIP Maximum or WIP Minimum, which overwrite them with the
                            // charged amount.
                            objSQlComm.Parameters["@NETAMOUNT"].Value = dblNetSplit;
                            objSQlComm.Parameters["@VATAMOUNT"].Value = dblVATSplit;


                            objSQlComm.Parameters["@GROSSAMOUNT"].Value = dblNetSplit + dblVATSplit;
                            objSQlComm.Parameters["@PROFORMABILL"].Value = ProformaBill;
                            objSQlComm.Parameters["@IGNOREWIP"].Value = IgnoreWIP;
                            objSQlComm.Parameters["@SignedOff"].Value = "No";

                            // Both branches record UserID as the creator. They differ only in the
                            // date, which is the current time when intUserID is zero or less and
                            // the member CreatedOn otherwise.
                            if (intUserID <= 0)
                            {
                                objSQlComm.Parameters["@CREATEDBY"].Value = UserID;
                                objSQlComm.Parameters["@CREATEDON"].Value = DateTime.Now;

                            }
                            else
                            {
                                objSQlComm.Parameters["@CREATEDBY"].Value = UserID;
                                objSQlComm.Parameters["@CREATEDON"].Value = CreatedOn;

                            }
                            // LASTCHANGEDBY and LASTCHANGEDON always take UserID and the current
                            // time, whichever branch ran above.
                            objSQlComm.Parameters["@LASTCHANGEDBY"].Value = UserID;
                            objSQlComm.Parameters["@LASTCHANGEDON"].Value = DateTime.Now;
                            // Ignoring WIP also switches off auto-allocation for this row and
                            // every later row, because AutoAllocate is a member field that stays
                            // "No" once set here.
                            if (IgnoreWIP == "Yes")
                            {
                                // With WIP ignored, the lines are still written, but they carry no
                                // control account ids.
                                objSQlComm.Parameters["@WIPDRID"].Value = 0;
                                objSQlComm.Parameters["@WIPCRID"].Value = 0;
                                AutoAllocate = "No";
                            }
                            // Without auto-allocation, every basis charges the full row net and
                            // writes no WIP Billed or allocation lines, so dblBilled stays 0.
                            if (AutoAllocate == "No")
                            {
                                // Without auto-allocation, the three bases differ only in the
                                // Accrued WIP line. Fixed gives that line's NETAMOUNT and
                                // GROSSAMOUNT the converted split, while WIP Maximum and WIP
                                // Minimum give them the unconverted charge. Any other AmountBasis
                                // writes no WIP line for the row and leaves dblActualAmount at 0,
                                // though the balance update below still runs.
                                if (AmountBasis == "Fixed")
                                {
                                    dblVAT = 0;
                                    // The charge is the full unconverted row net. For example, a
                                    // row net of 50 with a template VAT of 20 on a net of 100
                                    // gives a VAT of 10.00 and a balance of 60.00.
                                    dblActualAmount = dblNAmount;
                                    dblVAT = Round(VATAmount / dblNetAmount * dblActualAmount, 2);
                                    objSQlComm.Parameters["@TRANSUBTYPE"].Value = "Bills Raised";
                                    objSQlComm.Parameters["@WIPDRID"].Value = BillRaisedCont;
                                    objSQlComm.Parameters["@CONVNETAMOUNT"].Value = dblActualAmount;
                                    objSQlComm.Parameters["@CONVVATAMOUNT"].Value = dblVAT;
                                    objSQlComm.Parameters["@BALANCE"].Value = dblActualAmount + dblVAT;
                                    objSQlComm.Parameters["@CONVGROSSAMOUNT"].Value = dblActualAmount + dblVAT;
                                    objSQlComm.Parameters["@DISCPERCENT"].Value = 0;
                                    objSQlComm.Parameters["@DISCAMOUNT"].Value = 0;
                                    // The subtype step above resets WIPDRID to the bills-raised
                                    // control, so the ignore-WIP override has to be applied again
                                    // after it.
                                    if (IgnoreWIP == "Yes")
                                    {
                                        objSQlComm.Parameters["@WIPDRID"].Value = 0;
                                        objSQlComm.Parameters["@WIPCRID"].Value = 0;
                                    }
                                    // The Bills Raised line is written first. The reversal that
                                    // follows reuses every parameter it does not reset.
                                    objSQlComm.ExecuteNonQuery();

                                    // The Accrued WIP reversal is written only when WIP is not
                                    // ignored. It mirrors the Bills Raised line with a negative
                                    // net and no VAT, so the two lines net to zero in WIP.
                                    if (IgnoreWIP == "" || IgnoreWIP == "No")
                                    {
                                        objSQlComm.Parameters["@TRANSUBTYPE"].Value = "Accrued WIP";
                                        objSQlComm.Parameters["@WIPDRID"].Value = intAccruedCont;
                                        objSQlComm.Parameters["@WIPCRID"].Value = 0;
                                        // Here the converted columns use the unconverted row
                                        // amount, while NETAMOUNT and GROSSAMOUNT use the
                                        // converted split. The two sides can therefore differ when
                                        // a currency factor other than 1 is in use.
                                        objSQlComm.Parameters["@CONVNETAMOUNT"].Value = (dblActualAmount) * -1;
                                        objSQlComm.Parameters["@CONVVATAMOUNT"].Value = 0;
                                        // The Accrued WIP line has a zero balance, so only the
                                        // Bills Raised line carries an amount still due.
                                        objSQlComm.Parameters["@BALANCE"].Value = 0;
                                        objSQlComm.Parameters["@CONVGROSSAMOUNT"].Value = (dblActualAmount) * -1;
                                        if (IgnoreWIP == "Yes")
                                        {
                                            objSQlComm.Parameters["@WIPDRID"].Value = 0;
                                            objSQlComm.Parameters["@WIPCRID"].Value = 0;
                                        }
                                        // The unconverted columns use the negated converted split,
                                        // including any drift. For example, a split of 16.66 gives
                                        // -16.66 here, while the converted columns hold the
                                        // negated unconverted row net.
                                        objSQlComm.Parameters["@NETAMOUNT"].Value = (dblNetSplit) * -1;
                                        objSQlComm.Parameters["@VATAMOUNT"].Value = 0;
                                        objSQlComm.Parameters["@GROSSAMOUNT"].Value = (dblNetSplit) * -1;
                                        objSQlComm.ExecuteNonQuery();
                                    }
                                }
                                else if (AmountBasis == "WIP Maximum")
                                {
                                    // The charge is again the full unconverted row net. WIP
                                    // Maximum limits the charge only when auto-allocation is on.
                                    dblActualAmount = dblNAmount;
                                    dblVAT = 0;
                                    dblVAT = Round(VATAmount / dblNetAmount * dblActualAmount, 2);
                                    objSQlComm.Parameters["@TRANSUBTYPE"].Value = "Bills Raised";
                                    objSQlComm.Parameters["@WIPDRID"].Value = BillRaisedCont;
                                    objSQlComm.Parameters["@WIPCRID"].Value = 0;
                                    objSQlComm.Parameters["@CONVNETAMOUNT"].Value = dblActualAmount;
                                    objSQlComm.Parameters["@CONVVATAMOUNT"].Value = dblVAT;
                                    objSQlComm.Parameters["@BALANCE"].Value = dblActualAmount + dblVAT;
                                    objSQlComm.Parameters["@CONVGROSSAMOUNT"].Value = dblActualAmount + dblVAT;
                                    objSQlComm.Parameters["@DISCPERCENT"].Value = 0;
                                    objSQlComm.Parameters["@DISCAMOUNT"].Value = 0;
                                    if (IgnoreWIP == "Yes")
                                    {
                                        objSQlComm.Parameters["@WIPDRID"].Value = 0;
                                        objSQlComm.Parameters["@WIPCRID"].Value = 0;
                                    }
                                    objSQlComm.ExecuteNonQuery();

                                    if (IgnoreWIP == "" || IgnoreWIP == "No")
                                    {
                                        objSQlComm.Parameters["@TRANSUBTYPE"].Value = "Accrued WIP";
                                        objSQlComm.Parameters["@WIPDRID"].Value = intAccruedCont;
                                        objSQlComm.Parameters["@WIPCRID"].Value = 0;
                                        objSQlComm.Parameters["@CONVNETAMOUNT"].Value = (dblActualAmount) * -1;
                                        objSQlComm.Parameters["@CONVVATAMOUNT"].Value = 0;
                                        objSQlComm.Parameters["@BALANCE"].Value = 0;
                                        objSQlComm.Parameters["@CONVGROSSAMOUNT"].Value = (dblActualAmount) * -1;
                                        if (IgnoreWIP == "Yes")
                                        {
                                            objSQlComm.Parameters["@WIPDRID"].Value = 0;
                                            objSQlComm.Parameters["@WIPCRID"].Value = 0;
                                        }
                                        // Here the unconverted columns of the reversal take the
                                        // negated unconverted charge rather than the split. At a
                                        // factor of 1 with no drift, both column sets hold the
                                        // same figure.
                                        objSQlComm.Parameters["@NETAMOUNT"].Value = (dblActualAmount) * -1;
                                        objSQlComm.Parameters["@VATAMOUNT"].Value = 0;
                                        objSQlComm.Parameters["@GROSSAMOUNT"].Value = (dblActualAmount) * -1;
                                        objSQlComm.ExecuteNonQuery();
                                    }
                                }
                                else if (AmountBasis == "WIP Minimum")
                                {
                                    // WIP Minimum without auto-allocation writes the same pair of
                                    // lines as WIP Maximum, with the same amounts.
                                    dblActualAmount = dblNAmount;
                                    dblVAT = 0;
                                    dblVAT = Round(VATAmount / dblNetAmount * dblActualAmount, 2);
                                    objSQlComm.Parameters["@TRANSUBTYPE"].Value = "Bills Raised";
                                    objSQlComm.Parameters["@WIPDRID"].Value = BillRaisedCont;
                                    objSQlComm.Parameters["@CONVNETAMOUNT"].Value = dblActualAmount;
                                    objSQlComm.Parameters["@CONVVATAMOUNT"].Value = dblVAT;
                                    objSQlComm.Parameters["@BALANCE"].Value = dblActualAmount + dblVAT;
                                    objSQlComm.Parameters["@CONVGROSSAMOUNT"].Value = dblActualAmount + dblVAT;
                                    objSQlComm.Parameters["@DISCPERCENT"].Value = 0;
                                    objSQlComm.Parameters["@DISCAMOUNT"].Value = 0;
                                    if (IgnoreWIP == "Yes")
                                    {
                                        objSQlComm.Parameters["@WIPDRID"].Value = 0;
                                        objSQlComm.Parameters["@WIPCRID"].Value = 0;
                                    }
                                    objSQlComm.ExecuteNonQuery();

                                    if (IgnoreWIP == "" || IgnoreWIP == "No")
                                    {
                                        objSQlComm.Parameters["@TRANSUBTYPE"].Value = "Accrued WIP";
                                        objSQlComm.Parameters["@WIPDRID"].Value = intAccruedCont;
                                        objSQlComm.Parameters["@WIPCRID"].Value = 0;
                                        objSQlComm.Parameters["@CONVNETAMOUNT"].Value = (dblActualAmount) * -1;
                                        objSQlComm.Parameters["@CONVVATAMOUNT"].Value = 0;
                                        objSQlComm.Parameters["@BALANCE"].Value = 0;
                                        objSQlComm.Parameters["@CONVGROSSAMOUNT"].Value = (dblActualAmount) * -1;
                                        if (IgnoreWIP == "Yes")
                                        {
                                            objSQlComm.Parameters["@WIPDRID"].Value = 0;
                                            objSQlComm.Parameters["@WIPCRID"].Value = 0;
                                        }
                                        objSQlComm.Parameters["@NETAMOUNT"].Value = (dblActualAmount) * -1;
                                        objSQlComm.Parameters["@VATAMOUNT"].Value = 0;
                                        objSQlComm.Parameters["@GROSSAMOUNT"].Value = (dblActualAmount) * -1;
                                        objSQlComm.ExecuteNonQuery();
                                    }
                                }

                                if (IgnoreWIP != "Yes")
                                {
                                    // Without auto-allocation, the client and job WIP balances
                                    // drop by the row's converted split, including any rounding
                                    // drift, rather than by dblActualAmount.
                                    Functions.UpdateClientWIPBalance(objSQlComm, Convert.ToInt32(row["CLIENTID"]), (dblNetSplit) * (-1));
                                    Functions.UpdateJobWIPBalance(objSQlComm, Convert.ToInt32(row["JOBID"]), (dblNetSplit) * (-1));
                                }
                            }
                            else
                            {
                                // Auto-allocation with a Fixed basis. The row is always charged
                                // its full net, and only the part covered by unallocated WIP
                                // counts as billed. The rest is reversed as accrued WIP. For
                                // example, a net of 100 with 60 unallocated gives billed 60 and a
                                // difference of -40. With nothing unallocated, it gives billed 0
                                // and a difference of -100.
                                if (AmountBasis == "Fixed")
                                {
                                    // Unallocated WIP is compared with the converted split. For
                                    // example, 120 unallocated against a split of 100 bills 100
                                    // and leaves a difference of 0, so only the Bills Raised and
                                    // WIP Billed lines are written.
                                    if (dblUnAllocAmount > 0)
                                    {
                                        // When unallocated WIP covers the whole split, the full
                                        // split is billed and no accrued line is written. When it
                                        // falls short, only the unallocated part is billed.
                                        if (dblUnAllocAmount < dblNetSplit)
                                        {
                                            dblActualAmount = dblNAmount;

                                            dblBilled = dblUnAllocAmount;

                                            // The shortfall uses the unconverted row net. For
                                            // example, a net of 100 with 60 unallocated gives
                                            // -(100 - 60) = -40.
                                            dbldiffnetamount = -(dblActualAmount - dblUnAllocAmount);
                                        }
                                        else
                                        {
                                            dblActualAmount = dblNAmount;
                                            dblBilled = dblNetSplit;
                                            dbldiffnetamount = 0;
                                        }
                                    }
                                    else
                                    {
                                        dblActualAmount = dblNAmount;
                                        dblBilled = 0;
                                        // With no unallocated WIP, the whole converted split is
                                        // reversed as accrued WIP.
                                        dbldiffnetamount = -dblNetSplit;
                                    }
                                    dblVAT = 0;
                                    // In this basis, VAT is always computed on the full
                                    // unconverted net, whatever part was billed.
                                    dblVAT = Round(VATAmount / dblNetAmount * dblActualAmount, 2);
                                    objSQlComm.Parameters["@TRANSUBTYPE"].Value = "Bills Raised";
                                    objSQlComm.Parameters["@WIPDRID"].Value = BillRaisedCont;
                                    objSQlComm.Parameters["@CONVNETAMOUNT"].Value = dblActualAmount;
                                    objSQlComm.Parameters["@CONVVATAMOUNT"].Value = dblVAT;
                                    objSQlComm.Parameters["@BALANCE"].Value = dblActualAmount + dblVAT;
                                    objSQlComm.Parameters["@CONVGROSSAMOUNT"].Value = dblActualAmount + dblVAT;
                                    objSQlComm.Parameters["@DISCPERCENT"].Value = 0;
                                    objSQlComm.Parameters["@DISCAMOUNT"].Value = 0;
                                    if (IgnoreWIP == "Yes")
                                    {
                                        objSQlComm.Parameters["@WIPDRID"].Value = 0;
                                        objSQlComm.Parameters["@WIPCRID"].Value = 0;
                                    }
                                    // In this branch, the unconverted columns keep the converted
                                    // split set earlier, while the converted columns hold the
                                    // unconverted charge.
                                    objSQlComm.ExecuteNonQuery();

                                    // The WIP Billed line credits the billed-WIP control with only
                                    // the portion matched against unallocated WIP. It carries no
                                    // VAT and no balance.
                                    objSQlComm.Parameters["@TRANSUBTYPE"].Value = "WIP Billed";
                                    objSQlComm.Parameters["@WIPDRID"].Value = 0;
                                    objSQlComm.Parameters["@WIPCRID"].Value = WIPBilledControl;
                                    objSQlComm.Parameters["@CONVNETAMOUNT"].Value = dblBilled;
                                    objSQlComm.Parameters["@CONVVATAMOUNT"].Value = 0;
                                    objSQlComm.Parameters["@BALANCE"].Value = 0;
                                    objSQlComm.Parameters["@CONVGROSSAMOUNT"].Value = dblBilled;
                                    objSQlComm.Parameters["@NETAMOUNT"].Value = dblBilled;
                                    objSQlComm.Parameters["@VATAMOUNT"].Value =0;
                                    objSQlComm.Parameters["@GROSSAMOUNT"].Value = dblBilled;
                                    if (IgnoreWIP == "Yes")
                                    {
                                        objSQlComm.Parameters["@WIPDRID"].Value = 0;
                                        objSQlComm.Parameters["@WIPCRID"].Value = 0;
                                    }
                                    // Unlike the accrued line, this line is written even when
                                    // dblBilled is 0, which gives a WIP Billed line of 0.00.
                                    objSQlComm.ExecuteNonQuery();

                                    // The accrued line is skipped when the whole charge was
                                    // covered by WIP, so no zero-value rows are written.
                                    if (dbldiffnetamount != 0)
                                    {
                                        objSQlComm.Parameters["@TRANSUBTYPE"].Value = "Accrued WIP";
                                        objSQlComm.Parameters["@WIPDRID"].Value = intAccruedCont;
                                        objSQlComm.Parameters["@WIPCRID"].Value = 0;
                                        objSQlComm.Parameters["@CONVNETAMOUNT"].Value = dbldiffnetamount;
                                        objSQlComm.Parameters["@CONVVATAMOUNT"].Value = 0;
                                        objSQlComm.Parameters["@BALANCE"].Value = 0;
                                        objSQlComm.Parameters["@CONVGROSSAMOUNT"].Value = dbldiffnetamount;
                                        objSQlComm.Parameters["@NETAMOUNT"].Value = dbldiffnetamount;
                                        objSQlComm.Parameters["@VATAMOUNT"].Value = 0;
                                        objSQlComm.Parameters["@GROSSAMOUNT"].Value = dbldiffnetamount;
                                        objSQlComm.ExecuteNonQuery();
                                    }
                                }
                                else if (AmountBasis == "WIP Maximum")
                                {
                                    // WIP Maximum charges whatever unallocated WIP exists, whether
                                    // above or below the row net. For example, a row net of 100
                                    // with 60 unallocated charges and bills 60. With 150
                                    // unallocated, it charges and bills 150. With none, it charges
                                    // 100, bills 0 and reverses -100.
                                    if (dblUnAllocAmount > 0)
                                    {
                                        dblActualAmount = dblUnAllocAmount;

                                        dblBilled = dblUnAllocAmount;

                                        dbldiffnetamount = 0;
                                    }
                                    else
                                    {
                                        dblActualAmount = dblNAmount;
                                        dblBilled = 0;
                                        dbldiffnetamount = -dblNAmount;
                                    }
                                    dblVAT = 0;
                                    // VAT follows the charge. For example, a charge of 60 with a
                                    // template VAT of 20 on a net of 100 gives 12.00.
                                    dblVAT = Round(VATAmount / dblNetAmount * dblActualAmount, 2);
                                    objSQlComm.Parameters["@TRANSUBTYPE"].Value = "Bills Raised";
                                    objSQlComm.Parameters["@WIPDRID"].Value = BillRaisedCont;
                                    objSQlComm.Parameters["@CONVNETAMOUNT"].Value = dblActualAmount;
                                    objSQlComm.Parameters["@CONVVATAMOUNT"].Value = dblVAT;
                                    objSQlComm.Parameters["@BALANCE"].Value = dblActualAmount + dblVAT;
                                    objSQlComm.Parameters["@CONVGROSSAMOUNT"].Value = dblActualAmount + dblVAT;
                                    objSQlComm.Parameters["@DISCPERCENT"].Value = 0;
                                    objSQlComm.Parameters["@DISCAMOUNT"].Value = 0;
                                    if (IgnoreWIP == "Yes")
                                    {
                                        objSQlComm.Parameters["@WIPDRID"].Value = 0;
                                        objSQlComm.Parameters["@WIPCRID"].Value = 0;
                                    }
                                    // Unlike the Fixed branch, WIP Maximum and WIP Minimum also
                                    // overwrite the unconverted NETAMOUNT, VATAMOUNT and
                                    // GROSSAMOUNT columns with the charged amount.
                                    objSQlComm.Parameters["@NETAMOUNT"].Value = dblActualAmount;
                                    objSQlComm.Parameters["@VATAMOUNT"].Value = dblVAT ;
                                    objSQlComm.Parameters["@GROSSAMOUNT"].Value = dblActualAmount + dblVAT ;
                                    objSQlComm.ExecuteNonQuery();

                                    // As in the Fixed branch, the WIP Billed line reuses the same
                                    // parameters with its VAT and balance set to zero.
                                    objSQlComm.Parameters["@TRANSUBTYPE"].Value = "WIP Billed";
                                    objSQlComm.Parameters["@WIPDRID"].Value = 0;
                                    objSQlComm.Parameters["@WIPCRID"].Value = WIPBilledControl;
                                    objSQlComm.Parameters["@CONVNETAMOUNT"].Value = dblBilled;
                                    objSQlComm.Parameters["@CONVVATAMOUNT"].Value = 0;
                                    objSQlComm.Parameters["@BALANCE"].Value = 0;
                                    objSQlComm.Parameters["@CONVGROSSAMOUNT"].Value = dblBilled;
                                    objSQlComm.Parameters["@NETAMOUNT"].Value = dblBilled;
                                    objSQlComm.Parameters["@VATAMOUNT"].Value = 0;
                                    objSQlComm.Parameters["@GROSSAMOUNT"].Value = dblBilled;
                                    if (IgnoreWIP == "Yes")
                                    {
                                        objSQlComm.Parameters["@WIPDRID"].Value = 0;
                                        objSQlComm.Parameters["@WIPCRID"].Value = 0;
                                    }
                                    objSQlComm.ExecuteNonQuery();

                                    // A reversal occurs here only when no unallocated WIP existed.
                                    // Its size is then the full unconverted row net.
                                    if (dbldiffnetamount != 0)
                                    {
                                        objSQlComm.Parameters["@TRANSUBTYPE"].Value = "Accrued WIP";
                                        objSQlComm.Parameters["@WIPDRID"].Value = intAccruedCont;
                                        objSQlComm.Parameters["@WIPCRID"].Value = 0;
                                        objSQlComm.Parameters["@CONVNETAMOUNT"].Value = dbldiffnetamount;
                                        objSQlComm.Parameters["@CONVVATAMOUNT"].Value = 0;
                                        objSQlComm.Parameters["@BALANCE"].Value = 0;
                                        objSQlComm.Parameters["@CONVGROSSAMOUNT"].Value = dbldiffnetamount;
                                        objSQlComm.Parameters["@NETAMOUNT"].Value = dbldiffnetamount;
                                        objSQlComm.Parameters["@VATAMOUNT"].Value = 0;
                                        objSQlComm.Parameters["@GROSSAMOUNT"].Value = dbldiffnetamount;
                                        if (IgnoreWIP == "Yes")
                                        {
                                            objSQlComm.Parameters["@WIPDRID"].Value = 0;
                                            objSQlComm.Parameters["@WIPCRID"].Value = 0;
                                        }
                                        objSQlComm.ExecuteNonQuery();
                                    }

                                }

                                else if (AmountBasis == "WIP Minimum")
                                {
                                    // WIP Minimum never charges less than the row net. It compares
                                    // unallocated WIP with the unconverted net, not with the
                                    // converted split as the Fixed branch does. For example, a net
                                    // of 100 with 150 unallocated charges and bills 150. With 60,
                                    // it charges 100, bills 60 and reverses -40. With none, it
                                    // charges 100 and reverses -100.
                                    if (dblUnAllocAmount > 0)
                                    {
                                        if (dblUnAllocAmount > dblNAmount)
                                        {
                                            dblActualAmount = dblUnAllocAmount;

                                            dblBilled = dblUnAllocAmount;

                                            dbldiffnetamount = 0;
                                        }
                                        else
                                        {
                                            dblActualAmount = dblNAmount;

                                            dblBilled = dblUnAllocAmount;

                                            dbldiffnetamount = -(dblNAmount - dblUnAllocAmount);
                                        }
                                    }
                                    else
                                    {
                                        dblActualAmount = dblNAmount;

                                        dblBilled = 0;

                                        dbldiffnetamount = -dblNAmount;
                                    }
                                    dblVAT = 0;
                                    // VAT follows the charge. For example, charging 150 with a
                                    // template VAT of 20 on a net of 100 gives 30.00.
                                    dblVAT = Round(VATAmount / dblNetAmount * dblActualAmount, 2);
                                    objSQlComm.Parameters["@TRANSUBTYPE"].Value = "Bills Raised";
                                    objSQlComm.Parameters["@WIPDRID"].Value = BillRaisedCont;
                                    objSQlComm.Parameters["@CONVNETAMOUNT"].Value = dblActualAmount;
                                    objSQlComm.Parameters["@CONVVATAMOUNT"].Value = dblVAT;
                                    objSQlComm.Parameters["@BALANCE"].Value = dblActualAmount + dblVAT;
                                    objSQlComm.Parameters["@CONVGROSSAMOUNT"].Value = dblActualAmount + dblVAT;
                                    objSQlComm.Parameters["@DISCPERCENT"].Value = 0;
                                    objSQlComm.Parameters["@DISCAMOUNT"].Value = 0;
                                    if (IgnoreWIP == "Yes")
                                    {
                                        objSQlComm.Parameters["@WIPDRID"].Value = 0;
                                        objSQlComm.Parameters["@WIPCRID"].Value = 0;
                                    }
                                    // The charged amount and its VAT overwrite the unconverted
                                    // columns on the Bills Raised line, as well as the converted
                                    // ones.
                                    objSQlComm.Parameters["@NETAMOUNT"].Value = dblActualAmount;
                                    objSQlComm.Parameters["@VATAMOUNT"].Value = dblVAT;
                                    objSQlComm.Parameters["@GROSSAMOUNT"].Value = dblActualAmount + dblVAT;
                                    objSQlComm.ExecuteNonQuery();

                                    objSQlComm.Parameters["@TRANSUBTYPE"].Value = "WIP Billed";
                                    objSQlComm.Parameters["@WIPDRID"].Value = 0;
                                    objSQlComm.Parameters["@WIPCRID"].Value = WIPBilledControl;
                                    objSQlComm.Parameters["@CONVNETAMOUNT"].Value = dblBilled;
                                    objSQlComm.Parameters["@CONVVATAMOUNT"].Value = 0;
                                    objSQlComm.Parameters["@BALANCE"].Value = 0;
                                    objSQlComm.Parameters["@CONVGROSSAMOUNT"].Value = dblBilled;
                                    objSQlComm.Parameters["@NETAMOUNT"].Value =dblBilled;
                                    objSQlComm.Parameters["@VATAMOUNT"].Value =0;
                                    objSQlComm.Parameters["@GROSSAMOUNT"].Value = dblBilled;
                                    if (IgnoreWIP == "Yes")
                                    {
                                        objSQlComm.Parameters["@WIPDRID"].Value = 0;
                                        objSQlComm.Parameters["@WIPCRID"].Value = 0;
                                    }
                                    objSQlComm.ExecuteNonQuery();

                                    if (dbldiffnetamount != 0)
                                    {
                                        objSQlComm.Parameters["@TRANSUBTYPE"].Value = "Accrued WIP";
                                        objSQlComm.Parameters["@WIPDRID"].Value = intAccruedCont;
                                        objSQlComm.Parameters["@WIPCRID"].Value = 0;
                                        objSQlComm.Parameters["@CONVNETAMOUNT"].Value = dbldiffnetamount;
                                        objSQlComm.Parameters["@CONVVATAMOUNT"].Value = 0;
                                        objSQlComm.Parameters["@BALANCE"].Value = 0;
                                        objSQlComm.Parameters["@CONVGROSSAMOUNT"].Value = dbldiffnetamount;
                                        objSQlComm.Parameters["@NETAMOUNT"].Value = dbldiffnetamount;
                                        objSQlComm.Parameters["@VATAMOUNT"].Value = 0;
                                        objSQlComm.Parameters["@GROSSAMOUNT"].Value = dbldiffnetamount;
                                        if (IgnoreWIP == "Yes")
                                        {
                                            objSQlComm.Parameters["@WIPDRID"].Value = 0;
                                            objSQlComm.Parameters["@WIPCRID"].Value = 0;
                                        }
                                        objSQlComm.ExecuteNonQuery();
                                    }

                                }
                                if (IgnoreWIP != "Yes")
                                {
                                    // The WIP balance drops by the billed amount plus the size of
                                    // the accrued reversal. For example, billed 60 with a
                                    // difference of -40 lowers both the client and job balances by
                                    // 100.00. Absolute values are used so that the sign of the
                                    // difference cannot cancel the billed part.
                                    Functions.UpdateClientWIPBalance(objSQlComm, Convert.ToInt32(row["CLIENTID"]), (Round(Math.Abs(dblBilled) + Math.Abs(dbldiffnetamount), 2)) * (-1));
                                    Functions.UpdateJobWIPBalance(objSQlComm, Convert.ToInt32(row["JOBID"]), (Round(Math.Abs(dblBilled) + Math.Abs(dbldiffnetamount), 2)) * (-1));
                                }
                            }
                            // total is the sum of the actual amounts charged across all rows. It
                            // drives the analysis split below and the final figures on the master
                            // line, which can differ from the template net once WIP limits apply.
                            total = total + dblActualAmount;
                            // The amount actually charged for this row is written back into
                            // tblWIP. Under WIP Maximum, the nominal analysis step reads this
                            // column per cost centre, so this line must run before that step.
                            row["ACTUALNETAMOUNT"] = dblActualAmount;

                            // Fetch records to make an allocation into WIPALLOCATION
                            double dblRemainingBilled = 0;
                            dblRemainingBilled = dblBilled;
                            // Allocation records are written only when some WIP was actually
                            // billed. A zero or negative billed amount writes none.
                            if (dblRemainingBilled > 0)
                            {
                                // The outstanding items are queried once per posted row, for that
                                // row's own client and job.
                                tblWIPData = FetchWIPAllocationData(Convert.ToInt32(row["CLIENTID"].ToString()), Convert.ToInt32(row["JOBID"].ToString()));
                                // Outstanding WIP items are consumed in the order
                                // FetchWIPAllocationData returns them, each up to its unallocated
                                // amount, until the billed amount is used up. For example, billed
                                // 60 against items of 40 and 50 allocates 40, then 20. The
                                // remaining items are then skipped by the check below.
                                foreach (DataRow rowWIPData in tblWIPData.Rows)
                                {
                                    // Each item's insert has its own handler. On an SQL error, it
                                    // rolls back the whole invoice and rethrows.
                                    try
                                    {
                                        if (dblRemainingBilled != 0)
                                        {
                                            // The statement text is rebuilt for every item. The
                                            // padding spaces and tabs inside it are ordinary
                                            // whitespace to SQL Server. The WIP insert's
                                            // parameters are replaced here, and the next row
                                            // declares its own again after Parameters.Clear.
                                            strSQL = "";
                                            strSQL = "INSERT INTO WIPALLOCATION(WIPID, WIPTRANTYPE,    ";
                                            strSQL = strSQL + "WIPTRANDATE, ADJID, ADJTRANTYPE, ADJTRANDATE,    ";
                                            strSQL = strSQL + "AMOUNT, STAFFID, CREATEDBY, CREATEDON,           ";
                                            strSQL = strSQL + "LASTCHANGEDBY, LASTCHANGEDON)                    ";
                                            strSQL = strSQL + " VALUES\t\t\t\t\t\t\t\t\t\t\t ";
                                            strSQL = strSQL + "(@WIPID, @WIPTRANTYPE,";
                                            strSQL = strSQL + "@WIPTRANDATE, @ADJID, @ADJTRANTYPE, @ADJTRANDATE,";
                                            strSQL = strSQL + "@AMOUNT, @STAFFID, @CREATEDBY, @CREATEDON,\t\t ";
                                            strSQL = strSQL + "@LASTCHANGEDBY, @LASTCHANGEDON)\t\t\t\t\t ";

                                            objSQlComm.Parameters.Clear();
                                            objSQlComm.CommandText = strSQL;
                                            objSQlComm.Parameters.Add(new SqlParameter("@WIPID", SqlDbType.Int));
                                            objSQlComm.Parameters.Add(new SqlParameter("@WIPTRANTYPE", SqlDbType.VarChar));
                                            objSQlComm.Parameters.Add(new SqlParameter("@WIPTRANDATE", SqlDbType.DateTime));
                                            objSQlComm.Parameters.Add(new SqlParameter("@ADJID", SqlDbType.Int));
                                            objSQlComm.Parameters.Add(new SqlParameter("@ADJTRANTYPE", SqlDbType.VarChar));
                                            objSQlComm.Parameters.Add(new SqlParameter("@ADJTRANDATE", SqlDbType.DateTime));
                                            objSQlComm.Parameters.Add(new SqlParameter("@AMOUNT", SqlDbType.Decimal));
                                            objSQlComm.Parameters.Add(new SqlParameter("@STAFFID", SqlDbType.Int));
                                            objSQlComm.Parameters.Add(new SqlParameter("@CREATEDBY", SqlDbType.Int));
                                            objSQlComm.Parameters.Add(new SqlParameter("@CREATEDON", SqlDbType.DateTime));
                                            objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", SqlDbType.Int));
                                            objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDON", SqlDbType.DateTime));



                                            double dblWipAmount = 0;
                                            // The item's own unallocated amount caps what that
                                            // item can take.
                                            dblWipAmount = Convert.ToDouble(rowWIPData["UNALLOCAMOUNT"].ToString());
                                            // If the remaining amount is smaller than the item,
                                            // only the remainder is allocated and nothing is left.
                                            // Otherwise the whole item is taken and the remainder
                                            // shrinks by that amount.
                                            if (dblRemainingBilled < dblWipAmount)
                                            {
                                                // For example, 20 remaining against an item of 50
                                                // allocates 20 and sets the remainder to 0, so all
                                                // later items are skipped.
                                                dblWipAmount = dblRemainingBilled;
                                                dblRemainingBilled = 0;
                                            }
                                            else
                                            {
                                                // For example, 60 remaining against an item of 40
                                                // allocates the whole 40 and leaves 20 for the next
                                                // item.
                                                dblRemainingBilled = dblRemainingBilled - dblWipAmount;
                                            }

                                            // The allocation records the WIP item's id, type and
                                            // date, so that it can be matched back to that item.
                                            objSQlComm.Parameters["@WIPID"].Value = Convert.ToInt32(rowWIPData["ID"].ToString());
                                            objSQlComm.Parameters["@WIPTRANTYPE"].Value = rowWIPData["TRANTYPE"].ToString();
                                            objSQlComm.Parameters["@WIPTRANDATE"].Value = Convert.ToDateTime(rowWIPData["TRANDATE"].ToString());
                                            // Each allocation points back to the master journal
                                            // line through ADJID, with the type "Bill". Its
                                            // adjustment date is the WIP item's own date.
                                            objSQlComm.Parameters["@ADJID"].Value = intInvoiceID;
                                            objSQlComm.Parameters["@ADJTRANTYPE"].Value = "Bill";
                                            objSQlComm.Parameters["@ADJTRANDATE"].Value = Convert.ToDateTime(rowWIPData["TRANDATE"].ToString());
                                            // No currency factor is applied to AMOUNT. It is the
                                            // portion of the billed amount assigned to this item.
                                            objSQlComm.Parameters["@AMOUNT"].Value = dblWipAmount;
                                            // STAFFID copies the WIP item's staff id, converted
                                            // through a double into the Int parameter.
                                            objSQlComm.Parameters["@STAFFID"].Value = Convert.ToDouble(rowWIPData["STAFFID"].ToString());
                                            // Here the date choice depends on UserID, not on
                                            // intUserID as in the WIP lines. CREATEDBY is always
                                            // UserID, and CREATEDON is the current time when
                                            // UserID is zero or less and CreatedOn otherwise.
                                            if (UserID <= 0)
                                            {
                                                objSQlComm.Parameters["@CREATEDBY"].Value = UserID;
                                                objSQlComm.Parameters["@CREATEDON"].Value = DateTime.Now;

                                            }
                                            else
                                            {
                                                objSQlComm.Parameters["@CREATEDBY"].Value = UserID;
                                                objSQlComm.Parameters["@CREATEDON"].Value = CreatedOn;

                                            }
                                            objSQlComm.Parameters["@LASTCHANGEDBY"].Value = UserID;
                                            objSQlComm.Parameters["@LASTCHANGEDON"].Value = DateTime.Now;
                                            objSQlComm.ExecuteNonQuery();
                                        }
                                    }
                                    catch (SqlException SqlExcep)
                                    {
                                        // ErrorMsg keeps the full exception text, including the
                                        // stack trace, before the rollback.
                                        ErrorMsg = SqlExcep.ToString();
                                        SQLTran.Rollback();
                                        throw;
                                    }
                                }
                            }

                            dblVAT = Round(VATAmount / dblNetAmount * dblActualAmount, 2);
                        }
                    }
                    catch (SqlException SqlExcep)
                    {
                        // Errors in the row's WIP inserts and balance updates are recorded and
                        // rolled back in the same way before being rethrown.
                        ErrorMsg = SqlExcep.ToString();
                        SQLTran.Rollback();
                        throw;
                    }
                }


                // Add entry for NominalAnalysis



                double dblAnalVATTotal = 0.0;
                // Each nominal analysis row of the template becomes journal lines. An "Analysis"
                // row with a non-zero net gives a VAT line followed by an Analysis line. Any other
                // subtype gives one Control line. A row with a null TranSubType gives nothing.
                foreach (DataRow de in tblNomAnalysis.Rows)
                {
                    // Resetting per row stops an earlier row's VAT line id from being linked to a
                    // later Analysis line when an identity read returns nothing.
                    intVATJournalID = 0;
                    {
                        if (de["TranSubType"] != DBNull.Value)
                        {
                            // The subtype is compared exactly, so any other spelling or case takes
                            // the Control path.
                            if (de["TranSubType"].ToString() == "Analysis")
                            {
                                // Analysis rows with a null or zero net write no lines and add no
                                // VAT.
                                if (de["Net"] != DBNull.Value && Convert.ToDouble(de["Net"]) != 0)
                                {
                                    double dblAmt = 0.0;
                                    double dblAnalVAT = 0.0;
                                    double dblVATRate = 0.0;
                                    double dblActualNetAmount = Convert.ToDouble(de["Net"]);
                                    double dblActualVatAmount = Convert.ToDouble(de["VATAmt"]);
                                    dblVATRate = Convert.ToDouble(de["VATRate"]);
                                    // The template's analysis net is rescaled to what was actually
                                    // charged. For example, an analysis net of 40 out of a
                                    // template net of 100, with a charged total of 150, gives
                                    // 60.00.
                                    dblAmt = Round(dblActualNetAmount / dblNetAmount * total, 2);
                                    // Under WIP Maximum, when the analysis row has a cost centre,
                                    // the amount becomes the sum of the actual charges on WIP rows
                                    // in that same cost centre. This replaces the proportional
                                    // figure only when that sum is positive.
                                    if (AmountBasis == "WIP Maximum")
                                    {
                                        // CostCentreID is converted without a null check, so it
                                        // must be non-null on every row that reaches here under
                                        // WIP Maximum.
                                        int intCostCentre = Convert.ToInt32(de["CostCentreID"]);
                                        if (intCostCentre > 0)
                                        {
                                            double dblActualAmount = 0;
                                            // The cost centre is compared as a quoted string in
                                            // the DataTable filter expression. Rows without a
                                            // written ACTUALNETAMOUNT add nothing through
                                            // SetDoubleValue.
                                            DataRow[] foundRows = tblWIP.Select("CostCentreID='" + intCostCentre.ToString() + "'");
                                            int intFoundCount = foundRows.Length;
                                            if (intFoundCount >= 0)
                                            {
                                                for (int loop = 0; loop <= intFoundCount - 1; loop++)
                                                {
                                                    // For example, two WIP rows in cost centre 3 that
                                                    // charged 60 and 90 give 150. That sum replaces the
                                                    // proportional amount for an analysis row in that
                                                    // centre.
                                                    dblActualAmount = dblActualAmount + SetDoubleValue(foundRows[loop]["ACTUALNETAMOUNT"].ToString());
                                                }
                                            }
                                            if (dblActualAmount > 0)
                                                dblAmt = dblActualAmount;
                                        }
                                        // Under WIP Maximum, VAT is recomputed from the rate on
                                        // the new amount, but only when the template line carried
                                        // VAT at all. For example, 60.00 at 20 gives 12.00.
                                        if (dblActualVatAmount != 0)
                                        {
                                            // The row's VATRate is applied as a percentage, and
                                            // only the product is rounded. When the template line
                                            // had no VAT, dblAnalVAT stays 0 whatever the rate.
                                            dblAnalVAT = dblAmt * dblVATRate * 0.01;
                                            dblAnalVAT = Round(dblAnalVAT, 2);
                                        }
                                    }
                                    else
                                    {
                                        // For the other bases, the template's own VAT figure is
                                        // reused unchanged, even though the net was rescaled. The
                                        // inner branch computing VAT from the rate is only reached
                                        // when the VAT is zero, and in that case the zero VAT is
                                        // simply kept.
                                        if (dblActualVatAmount != 0)
                                        {
                                            dblAnalVAT = dblActualVatAmount;
                                        }
                                        else
                                        {
                                            if (dblActualVatAmount == 0)
                                                dblAnalVAT = dblActualVatAmount;
                                            else
                                            {
                                                dblAnalVAT = dblAmt * dblVATRate * 0.01;
                                                dblAnalVAT = Round(dblAnalVAT, 2);
                                            }
                                        }
                                    }
                                    // Only the VAT line's batch ends with an identity select,
                                    // because its id must be linked from the Analysis line.
                                    strSQL = "";
                                    strSQL = strSQL + "INSERT INTO Journal (TranID, DocNo, DocDate, RefNo, TranDate, PeriodNo, ";
                                    strSQL = strSQL + "TranType, TranSubType, ClientID, JobID, CostCentreID, NominalID, AnalysisID, ";
                                    strSQL = strSQL + "ConvDebit, ConvCredit, ConvNetAmount, ConvVATAmount, ConvGrossAmount, VATID, ";
                                    strSQL = strSQL + "VATRefID, VATCode, VATRate, Narration, HeaderNarration, ProformaBill, IgnoreWIP,CurrentStatus,DraftedByID,DraftDate, CreatedBy, ";
                                    strSQL = strSQL + "CreatedOn,FixedBill) ";

                                    strSQL = strSQL + "Values (@TranID, @DocNo, @DocDate, @RefNo, @TranDate, @PeriodNo, ";
                                    strSQL = strSQL + "@TranType, @TranSubType, @ClientID, @JobID, @CostCentreID, @NominalID, @AnalysisID, ";
                                    strSQL = strSQL + "@ConvDebit, @ConvCredit, @ConvNetAmount, @ConvVATAmount, @ConvGrossAmount, @VATID, ";
                                    strSQL = strSQL + "@VATRefID, @VATCode, @VATRate, @Narration, @HeaderNarration, @ProformaBill, @IgnoreWIP,@CurrentStatus,@DraftedByID,@DraftDate, @CreatedBy, ";
                                    strSQL = strSQL + "@CreatedOn,@FixedBill) ";
                                    strSQL = strSQL + "SELECT @@IDENTITY AS ID";
                                    // The text is set before the parameters are cleared. The order
                                    // does not matter, because nothing runs until ExecuteReader.
                                    objSQlComm.CommandText = strSQL;

                                    objSQlComm.Parameters.Clear();

                                    objSQlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                                    objSQlComm.Parameters.Add(new SqlParameter("@DocNo", SqlDbType.VarChar));
                                    objSQlComm.Parameters.Add(new SqlParameter("@DocDate", SqlDbType.DateTime));
                                    objSQlComm.Parameters.Add(new SqlParameter("@RefNo", SqlDbType.VarChar));
                                    objSQlComm.Parameters.Add(new SqlParameter("@TranDate", SqlDbType.DateTime));
                                    objSQlComm.Parameters.Add(new SqlParameter("@PeriodNo", SqlDbType.Int));
                                    objSQlComm.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
                                    objSQlComm.Parameters.Add(new SqlParameter("@TranSubType", SqlDbType.VarChar));
                                    objSQlComm.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
                                    objSQlComm.Parameters.Add(new SqlParameter("@JobID", SqlDbType.Int));
                                    objSQlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                                    objSQlComm.Parameters.Add(new SqlParameter("@NominalID", SqlDbType.Int));
                                    objSQlComm.Parameters.Add(new SqlParameter("@AnalysisID", SqlDbType.Int));
                                    objSQlComm.Parameters.Add(new SqlParameter("@ConvDebit", SqlDbType.Float));
                                    objSQlComm.Parameters.Add(new SqlParameter("@ConvCredit", SqlDbType.Float));
                                    objSQlComm.Parameters.Add(new SqlParameter("@ConvNetAmount", SqlDbType.Float));
                                    objSQlComm.Parameters.Add(new SqlParameter("@ConvVATAmount", SqlDbType.Float));
                                    objSQlComm.Parameters.Add(new SqlParameter("@ConvGrossAmount", SqlDbType.Float));
                                    objSQlComm.Parameters.Add(new SqlParameter("@VATID", SqlDbType.Int));
                                    objSQlComm.Parameters.Add(new SqlParameter("@VATRefID", SqlDbType.Int));
                                    objSQlComm.Parameters.Add(new SqlParameter("@VATCode", SqlDbType.VarChar));
                                    objSQlComm.Parameters.Add(new SqlParameter("@VATRate", SqlDbType.Float));
                                    objSQlComm.Parameters.Add(new SqlParameter("@Narration", SqlDbType.VarChar));
                                    objSQlComm.Parameters.Add(new SqlParameter("@HeaderNarration", SqlDbType.VarChar));
                                    objSQlComm.Parameters.Add(new SqlParameter("@ProformaBill", SqlDbType.VarChar));
                                    objSQlComm.Parameters.Add(new SqlParameter("@IgnoreWIP", SqlDbType.VarChar));
                                    objSQlComm.Parameters.Add(new SqlParameter("@CurrentStatus", SqlDbType.VarChar));
                                    objSQlComm.Parameters.Add(new SqlParameter("@DraftedByID", SqlDbType.Int));
                                    objSQlComm.Parameters.Add(new SqlParameter("@DraftDate", SqlDbType.DateTime));
                                    objSQlComm.Parameters.Add(new SqlParameter("@FixedBill", SqlDbType.VarChar));
                                    objSQlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
                                    objSQlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));

                                    // Every nominal line shares the master's TranID and document
                                    // number, which groups it with the master as one transaction.
                                    objSQlComm.Parameters["@TranID"].Value = intCount;
                                    objSQlComm.Parameters["@DocNo"].Value = strInvoiceNO;
                                    // A GenerationDate equal to the default DateTime is stored as
                                    // NULL rather than as that date.
                                    if (GenerationDate == Convert.ToDateTime(null))
                                    {
                                        objSQlComm.Parameters["@DocDate"].Value = DBNull.Value;
                                    }
                                    else
                                    {
                                        // The master and WIP lines pass GenerationDate as it is,
                                        // so only the nominal lines map the default date to NULL.
                                        objSQlComm.Parameters["@DocDate"].Value = GenerationDate;
                                    }
                                    objSQlComm.Parameters["@RefNo"].Value = strRefNO;
                                    if (GenerationDate == Convert.ToDateTime(null))
                                    {
                                        objSQlComm.Parameters["@TranDate"].Value = DBNull.Value;
                                    }
                                    else
                                    {
                                        objSQlComm.Parameters["@TranDate"].Value = GenerationDate;
                                    }
                                    objSQlComm.Parameters["@PeriodNo"].Value = PeriodNo;
                                    objSQlComm.Parameters["@TranType"].Value = "Sales Invoice";
                                    // The VAT line is inserted first, and its identity is read
                                    // back so that the matching Analysis line can point to it
                                    // through VATRefID. Swapping the two inserts would leave
                                    // VATRefID at 0.
                                    objSQlComm.Parameters["@TranSubType"].Value = "VAT";
                                    objSQlComm.Parameters["@ClientID"].Value = intClientID;
                                    objSQlComm.Parameters["@JobID"].Value = intJobID;
                                    objSQlComm.Parameters["@CostCentreID"].Value = Convert.ToInt32(de["CostCentreID"]);
                                    // The VAT line posts to the analysis row's VAT control
                                    // nominal. AnalysisID carries the bill's nominal, so the line
                                    // can be traced back to the master line.
                                    objSQlComm.Parameters["@NominalID"].Value = Convert.ToInt32(de["VATContID"]);
                                    objSQlComm.Parameters["@AnalysisID"].Value = intNominalID;
                                    objSQlComm.Parameters["@ConvDebit"].Value = 0;
                                    // The VAT line carries only the VAT as its credit. The net is
                                    // stored for reference.
                                    objSQlComm.Parameters["@ConvCredit"].Value = dblAnalVAT;
                                    objSQlComm.Parameters["@ConvNetAmount"].Value = dblAmt;
                                    objSQlComm.Parameters["@ConvVATAmount"].Value = dblAnalVAT;
                                    objSQlComm.Parameters["@ConvGrossAmount"].Value = dblAmt + dblAnalVAT;
                                    // The VAT id, code and rate come from the analysis row, so
                                    // each analysis row can carry its own rate.
                                    objSQlComm.Parameters["@VATID"].Value = Convert.ToInt32(de["VATID"]);
                                    objSQlComm.Parameters["@VATRefID"].Value = 0;
                                    objSQlComm.Parameters["@VATCode"].Value = Convert.ToString(de["VATCode"]);
                                    objSQlComm.Parameters["@VATRate"].Value = Convert.ToDouble(de["VATRate"]);
                                    // The nominal lines use the analysis row's own narration
                                    // rather than the bill header.
                                    objSQlComm.Parameters["@Narration"].Value = Convert.ToString(de["Narr"]);
                                    objSQlComm.Parameters["@HeaderNarration"].Value = de["HeaderNarration"].ToString();
                                    objSQlComm.Parameters["@ProformaBill"].Value = ProformaBill;
                                    objSQlComm.Parameters["@IgnoreWIP"].Value = IgnoreWIP;
                                    if (strDraftBilling == "Yes")
                                        objSQlComm.Parameters["@CurrentStatus"].Value = "Drafted";
                                    else
                                        objSQlComm.Parameters["@CurrentStatus"].Value = ""; //normal posting.
                                    // intLoginStaffID is recorded as the drafter on every nominal
                                    // line, whatever the draft flag.
                                    objSQlComm.Parameters["@DraftedByID"].Value = intLoginStaffID;
                                    objSQlComm.Parameters["@DraftDate"].Value = DateTime.Today;
                                    objSQlComm.Parameters["@FixedBill"].Value = strFixedBill;
                                    objSQlComm.Parameters["@CreatedBy"].Value = intUserID;
                                    objSQlComm.Parameters["@CreatedOn"].Value = DateTime.Today;
                                    // ExecuteReader returns the identity of the VAT line. If no
                                    // row comes back, intVATJournalID keeps the 0 it was reset to.
                                    objDataReader = objSQlComm.ExecuteReader();
                                    if (objDataReader.Read())
                                        intVATJournalID = Convert.ToInt32(objDataReader["ID"]);
                                    objDataReader.Close();

                                    // The Analysis insert has no identity select and runs through
                                    // ExecuteNonQuery, because no other line refers to it.
                                    strSQL = "";
                                    strSQL = strSQL + "INSERT INTO Journal (TranID, DocNo, DocDate, RefNo, TranDate, PeriodNo, ";
                                    strSQL = strSQL + "TranType, TranSubType, ClientID, JobID, CostCentreID, NominalID, AnalysisID, ";
                                    strSQL = strSQL + "ConvDebit, ConvCredit, ConvNetAmount, ConvVATAmount, ConvGrossAmount, VATID, ";
                                    strSQL = strSQL + "VATRefID, VATCode, VATRate, Narration, HeaderNarration, ProformaBill, IgnoreWIP,CurrentStatus,DraftedByID,DraftDate, CreatedBy, ";
                                    strSQL = strSQL + "CreatedOn,FixedBill) ";
                                    strSQL = strSQL + "Values (@TranID, @DocNo, @DocDate, @RefNo, @TranDate, @PeriodNo, ";
                                    strSQL = strSQL + "@TranType, @TranSubType, @ClientID, @JobID, @CostCentreID, @NominalID, @AnalysisID, ";
                                    strSQL = strSQL + "@ConvDebit, @ConvCredit, @ConvNetAmount, @ConvVATAmount, @ConvGrossAmount, @VATID, ";
                                    strSQL = strSQL + "@VATRefID, @VATCode, @VATRate, @Narration, @HeaderNarration, @ProformaBill, @IgnoreWIP,@CurrentStatus,@DraftedByID,@DraftDate, @CreatedBy, ";
                                    strSQL = strSQL + "@CreatedOn,@FixedBill) ";
                                    objSQlComm.CommandText = strSQL;

                                    objSQlComm.Parameters.Clear();

                                    objSQlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                                    objSQlComm.Parameters.Add(new SqlParameter("@DocNo", SqlDbType.VarChar));
                                    objSQlComm.Parameters.Add(new SqlParameter("@DocDate", SqlDbType.DateTime));
                                    objSQlComm.Parameters.Add(new SqlParameter("@RefNo", SqlDbType.VarChar));
                                    objSQlComm.Parameters.Add(new SqlParameter("@TranDate", SqlDbType.DateTime));
                                    objSQlComm.Parameters.Add(new SqlParameter("@PeriodNo", SqlDbType.Int));
                                    objSQlComm.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
                                    objSQlComm.Parameters.Add(new SqlParameter("@TranSubType", SqlDbType.VarChar));
                                    objSQlComm.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
                                    objSQlComm.Parameters.Add(new SqlParameter("@JobID", SqlDbType.Int));
                                    objSQlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                                    objSQlComm.Parameters.Add(new SqlParameter("@NominalID", SqlDbType.Int));
                                    objSQlComm.Parameters.Add(new SqlParameter("@AnalysisID", SqlDbType.Int));
                                    objSQlComm.Parameters.Add(new SqlParameter("@ConvDebit", SqlDbType.Float));
                                    objSQlComm.Parameters.Add(new SqlParameter("@ConvCredit", SqlDbType.Float));
                                    objSQlComm.Parameters.Add(new SqlParameter("@ConvNetAmount", SqlDbType.Float));
                                    objSQlComm.Parameters.Add(new SqlParameter("@ConvVATAmount", SqlDbType.Float));
                                    objSQlComm.Parameters.Add(new SqlParameter("@ConvGrossAmount", SqlDbType.Float));
                                    objSQlComm.Parameters.Add(new SqlParameter("@VATID", SqlDbType.Int));
                                    objSQlComm.Parameters.Add(new SqlParameter("@VATRefID", SqlDbType.Int));
                                    objSQlComm.Parameters.Add(new SqlParameter("@VATCode", SqlDbType.VarChar));
                                    objSQlComm.Parameters.Add(new SqlParameter("@VATRate", SqlDbType.Float));
                                    objSQlComm.Parameters.Add(new SqlParameter("@Narration", SqlDbType.VarChar));
                                    objSQlComm.Parameters.Add(new SqlParameter("@HeaderNarration", SqlDbType.VarChar));
                                    objSQlComm.Parameters.Add(new SqlParameter("@ProformaBill", SqlDbType.VarChar));
                                    objSQlComm.Parameters.Add(new SqlParameter("@IgnoreWIP", SqlDbType.VarChar));
                                    objSQlComm.Parameters.Add(new SqlParameter("@CurrentStatus", SqlDbType.VarChar));
                                    objSQlComm.Parameters.Add(new SqlParameter("@DraftedByID", SqlDbType.Int));
                                    objSQlComm.Parameters.Add(new SqlParameter("@DraftDate", SqlDbType.DateTime));
                                    objSQlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
                                    objSQlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
                                    objSQlComm.Parameters.Add(new SqlParameter("@FixedBill", SqlDbType.VarChar));


                                    objSQlComm.Parameters["@TranID"].Value = intCount;
                                    objSQlComm.Parameters["@DocNo"].Value = strInvoiceNO;
                                    if (GenerationDate == Convert.ToDateTime(null))
                                    {
                                        objSQlComm.Parameters["@DocDate"].Value = DBNull.Value;
                                    }
                                    else
                                    {
                                        objSQlComm.Parameters["@DocDate"].Value = GenerationDate;
                                    }
                                    objSQlComm.Parameters["@RefNo"].Value = strRefNO;
                                    if (GenerationDate == Convert.ToDateTime(null))
                                    {
                                        objSQlComm.Parameters["@TranDate"].Value = DBNull.Value;
                                    }
                                    else
                                    {
                                        objSQlComm.Parameters["@TranDate"].Value = GenerationDate;
                                    }
                                    objSQlComm.Parameters["@PeriodNo"].Value = PeriodNo;
                                    objSQlComm.Parameters["@TranType"].Value = "Sales Invoice";
                                    objSQlComm.Parameters["@TranSubType"].Value = "Analysis";
                                    objSQlComm.Parameters["@ClientID"].Value = intClientID;
                                    objSQlComm.Parameters["@JobID"].Value = intJobID;
                                    objSQlComm.Parameters["@CostCentreID"].Value = Convert.ToInt32(de["CostCentreID"]);
                                    // The Analysis line posts to the row's NomID, while the VAT
                                    // line posted to the row's VATContID.
                                    objSQlComm.Parameters["@NominalID"].Value = Convert.ToInt32(de["NomID"]);
                                    objSQlComm.Parameters["@AnalysisID"].Value = intNominalID;
                                    objSQlComm.Parameters["@ConvDebit"].Value = 0;
                                    // The Analysis line credits the net to the row's nominal. Its
                                    // VAT goes to the VAT line linked through VATRefID.
                                    objSQlComm.Parameters["@ConvCredit"].Value = dblAmt;
                                    objSQlComm.Parameters["@ConvNetAmount"].Value = dblAmt;
                                    objSQlComm.Parameters["@ConvVATAmount"].Value = dblAnalVAT;
                                    objSQlComm.Parameters["@ConvGrossAmount"].Value = dblAmt + dblAnalVAT;
                                    objSQlComm.Parameters["@VATID"].Value = Convert.ToInt32(de["VATID"]);
                                    // VATRefID holds the VAT line id read back above, which pairs
                                    // the two lines.
                                    objSQlComm.Parameters["@VATRefID"].Value = intVATJournalID;
                                    objSQlComm.Parameters["@VATCode"].Value = Convert.ToString(de["VATCode"]);
                                    objSQlComm.Parameters["@VATRate"].Value = Convert.ToDouble(de["VATRate"]);
                                    objSQlComm.Parameters["@Narration"].Value = Convert.ToString(de["Narr"]);
                                    objSQlComm.Parameters["@HeaderNarration"].Value = Convert.ToString(de["HeaderNarration"]);
                                    objSQlComm.Parameters["@ProformaBill"].Value = ProformaBill;
                                    objSQlComm.Parameters["@IgnoreWIP"].Value = IgnoreWIP;
                                    if (strDraftBilling == "Yes")
                                        objSQlComm.Parameters["@CurrentStatus"].Value = "Drafted";
                                    else
                                        objSQlComm.Parameters["@CurrentStatus"].Value = ""; //normal posting.
                                    objSQlComm.Parameters["@DraftedByID"].Value = intLoginStaffID;
                                    objSQlComm.Parameters["@DraftDate"].Value = DateTime.Today;
                                    objSQlComm.Parameters["@CreatedBy"].Value = intUserID;
                                    objSQlComm.Parameters["@CreatedOn"].Value = DateTime.Today;
                                    objSQlComm.Parameters["@FixedBill"].Value = strFixedBill;
                                    objSQlComm.ExecuteNonQuery();
                                    // dblAnalVATTotal accumulates the VAT of the
                                    // Analysis rows. It becomes the VAT total on the master line
                                    // and in the fees balance.
                                    dblAnalVATTotal = dblAnalVATTotal + dblAnalVAT;
                                }
                            }
                            else
                            {

                                // For Control rows, the same rescaling of the net is applied, and
                                // the same WIP Maximum cost-centre override is used as for
                                // Analysis rows.
                                double dblAmt = 0.0;
                                double dblAnalVAT = 0.0;
                                double dblActualNetAmount = Convert.ToDouble(de["Net"]);
                                double dblActualVatAmount = Convert.ToDouble(de["VATAmt"]);
                                // For example, a Control net of 120 against a template net of 100,
                                // with a charged total of 150, gives 180.00.
                                dblAmt = Round(dblActualNetAmount / dblNetAmount * total, 2);
                                if (AmountBasis == "WIP Maximum")
                                {
                                    int intCostCentre = Convert.ToInt32(de["CostCentreID"]);
                                    if (intCostCentre > 0)
                                    {
                                        double dblActualAmount = 0;
                                        DataRow[] foundRows = tblWIP.Select("CostCentreID='" + intCostCentre.ToString() + "'");
                                        int intFoundCount = foundRows.Length;
                                        if (intFoundCount >= 0)
                                        {
                                            for (int loop = 0; loop <= intFoundCount - 1; loop++)
                                            {
                                                dblActualAmount = dblActualAmount + SetDoubleValue(foundRows[loop]["ACTUALNETAMOUNT"].ToString());
                                            }
                                        }
                                        if (dblActualAmount > 0)
                                            dblAmt = dblActualAmount;
                                    }
                                    if (dblActualVatAmount != 0)
                                    {
                                        // The VAT is scaled in proportion to the new amount using
                                        // the template's own VAT-to-net ratio. For example, a VAT
                                        // of 20 on a net of 100, with an amount of 60, gives
                                        // 12.00. This needs a non-zero template net on the row.
                                        dblAnalVAT = Round((dblActualVatAmount / dblActualNetAmount * dblAmt), 2);
                                    }
                                }
                                else
                                {
                                    // Outside WIP Maximum, the Control line keeps the template's
                                    // VAT unchanged even though its net was rescaled. For example,
                                    // a VAT of 24 stays 24 when the net moves from 120 to 180.
                                    if (dblActualVatAmount != 0)
                                    {
                                        dblAnalVAT = dblActualVatAmount;
                                    }
                                    else
                                    {
                                        if (dblActualVatAmount == 0)
                                            dblAnalVAT = dblActualVatAmount;
                                        else
                                        {
                                            dblAnalVAT = Round(dblActualVatAmount / dblNetAmount * total, 2);
                                        }
                                    }
                                }
                                // The Control insert reads back no identity, because no other line
                                // refers to it.
                                strSQL = "";
                                strSQL = strSQL + "INSERT INTO Journal (TranID, DocNo, DocDate, RefNo, TranDate, PeriodNo, ";
                                strSQL = strSQL + "TranType, TranSubType, ClientID, JobID, CostCentreID, NominalID, AnalysisID, ";
                                strSQL = strSQL + "ConvDebit, ConvCredit, ConvNetAmount, ConvVATAmount, ConvGrossAmount, VATID, ";
                                strSQL = strSQL + "VATRefID, VATCode, VATRate, Narration, HeaderNarration, ProformaBill, IgnoreWIP,CurrentStatus,DraftedByID,DraftDate, CreatedBy, ";
                                strSQL = strSQL + "CreatedOn,FixedBill) ";
                                strSQL = strSQL + "Values (@TranID, @DocNo, @DocDate, @RefNo, @TranDate, @PeriodNo, ";
                                strSQL = strSQL + "@TranType, @TranSubType, @ClientID, @JobID, @CostCentreID, @NominalID, @AnalysisID, ";
                                strSQL = strSQL + "@ConvDebit, @ConvCredit, @ConvNetAmount, @ConvVATAmount, @ConvGrossAmount, @VATID, ";
                                strSQL = strSQL + "@VATRefID, @VATCode, @VATRate, @Narration, @HeaderNarration, @ProformaBill, @IgnoreWIP,@CurrentStatus,@DraftedByID,@DraftDate, @CreatedBy, ";
                                strSQL = strSQL + "@CreatedOn,@FixedBill) ";
                                objSQlComm.CommandText = strSQL;

                                objSQlComm.Parameters.Clear();

                                objSQlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                                objSQlComm.Parameters.Add(new SqlParameter("@DocNo", SqlDbType.VarChar));
                                objSQlComm.Parameters.Add(new SqlParameter("@DocDate", SqlDbType.DateTime));
                                objSQlComm.Parameters.Add(new SqlParameter("@RefNo", SqlDbType.VarChar));
                                objSQlComm.Parameters.Add(new SqlParameter("@TranDate", SqlDbType.DateTime));
                                objSQlComm.Parameters.Add(new SqlParameter("@PeriodNo", SqlDbType.Int));
                                objSQlComm.Parameters.Add(new SqlParameter("@TranType", SqlDbType.VarChar));
                                objSQlComm.Parameters.Add(new SqlParameter("@TranSubType", SqlDbType.VarChar));
                                objSQlComm.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
                                objSQlComm.Parameters.Add(new SqlParameter("@JobID", SqlDbType.Int));
                                objSQlComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                                objSQlComm.Parameters.Add(new SqlParameter("@NominalID", SqlDbType.Int));
                                objSQlComm.Parameters.Add(new SqlParameter("@AnalysisID", SqlDbType.Int));
                                objSQlComm.Parameters.Add(new SqlParameter("@ConvDebit", SqlDbType.Float));
                                objSQlComm.Parameters.Add(new SqlParameter("@ConvCredit", SqlDbType.Float));
                                objSQlComm.Parameters.Add(new SqlParameter("@ConvNetAmount", SqlDbType.Float));
                                objSQlComm.Parameters.Add(new SqlParameter("@ConvVATAmount", SqlDbType.Float));
                                objSQlComm.Parameters.Add(new SqlParameter("@ConvGrossAmount", SqlDbType.Float));
                                objSQlComm.Parameters.Add(new SqlParameter("@VATID", SqlDbType.Int));
                                objSQlComm.Parameters.Add(new SqlParameter("@VATRefID", SqlDbType.Int));
                                objSQlComm.Parameters.Add(new SqlParameter("@VATCode", SqlDbType.VarChar));
                                objSQlComm.Parameters.Add(new SqlParameter("@VATRate", SqlDbType.Float));
                                objSQlComm.Parameters.Add(new SqlParameter("@Narration", SqlDbType.VarChar));
                                objSQlComm.Parameters.Add(new SqlParameter("@HeaderNarration", SqlDbType.VarChar));
                                objSQlComm.Parameters.Add(new SqlParameter("@ProformaBill", SqlDbType.VarChar));
                                objSQlComm.Parameters.Add(new SqlParameter("@IgnoreWIP", SqlDbType.VarChar));
                                objSQlComm.Parameters.Add(new SqlParameter("@CurrentStatus", SqlDbType.VarChar));
                                objSQlComm.Parameters.Add(new SqlParameter("@DraftedByID", SqlDbType.Int));
                                objSQlComm.Parameters.Add(new SqlParameter("@DraftDate", SqlDbType.DateTime));
                                objSQlComm.Parameters.Add(new SqlParameter("@CreatedBy", SqlDbType.Int));
                                objSQlComm.Parameters.Add(new SqlParameter("@CreatedOn", SqlDbType.DateTime));
                                objSQlComm.Parameters.Add(new SqlParameter("@FixedBill", SqlDbType.VarChar));


                                objSQlComm.Parameters["@TranID"].Value = intCount;
                                objSQlComm.Parameters["@DocNo"].Value = strInvoiceNO;
                                if (GenerationDate == Convert.ToDateTime(null))
                                {
                                    objSQlComm.Parameters["@DocDate"].Value = DBNull.Value;
                                }
                                else
                                {
                                    objSQlComm.Parameters["@DocDate"].Value = GenerationDate;
                                }
                                objSQlComm.Parameters["@RefNo"].Value = strRefNO;
                                if (GenerationDate == Convert.ToDateTime(null))
                                {
                                    objSQlComm.Parameters["@TranDate"].Value = DBNull.Value;
                                }
                                else
                                {
                                    objSQlComm.Parameters["@TranDate"].Value = GenerationDate;
                                }
                                objSQlComm.Parameters["@PeriodNo"].Value = PeriodNo;
                                objSQlComm.Parameters["@TranType"].Value = "Sales Invoice";
                                objSQlComm.Parameters["@TranSubType"].Value = "Control";
                                objSQlComm.Parameters["@ClientID"].Value = intClientID;
                                objSQlComm.Parameters["@JobID"].Value = intJobID;
                                objSQlComm.Parameters["@CostCentreID"].Value = Convert.ToInt32(de["CostCentreID"]);
                                objSQlComm.Parameters["@NominalID"].Value = Convert.ToInt32(de["NomID"]);
                                objSQlComm.Parameters["@AnalysisID"].Value = intNominalID;
                                // A Control line debits the gross amount and carries no VAT code.
                                // Its VAT is not added to dblAnalVATTotal, so it does not appear in
                                // the master line's VAT.
                                objSQlComm.Parameters["@ConvDebit"].Value = dblAmt + dblAnalVAT;
                                objSQlComm.Parameters["@ConvCredit"].Value = 0;
                                objSQlComm.Parameters["@ConvNetAmount"].Value = dblAmt;
                                objSQlComm.Parameters["@ConvVATAmount"].Value = dblAnalVAT;
                                objSQlComm.Parameters["@ConvGrossAmount"].Value = dblAmt + dblAnalVAT;
                                // A Control line has no VAT coding: VATID, VATRefID and VATRate
                                // are 0, and VATCode is empty.
                                objSQlComm.Parameters["@VATID"].Value = 0;
                                objSQlComm.Parameters["@VATRefID"].Value = 0;
                                objSQlComm.Parameters["@VATCode"].Value = "";
                                objSQlComm.Parameters["@VATRate"].Value = 0;
                                // Both narrations come from the HeaderNarration member. The master
                                // line instead takes strHeaderNarration, and the Analysis lines
                                // take the row's Narr.
                                objSQlComm.Parameters["@Narration"].Value = HeaderNarration;
                                objSQlComm.Parameters["@HeaderNarration"].Value = HeaderNarration;
                                objSQlComm.Parameters["@ProformaBill"].Value = ProformaBill;
                                objSQlComm.Parameters["@IgnoreWIP"].Value = IgnoreWIP;
                                if (strDraftBilling == "Yes")
                                    objSQlComm.Parameters["@CurrentStatus"].Value = "Drafted";
                                else
                                    objSQlComm.Parameters["@CurrentStatus"].Value = ""; //normal posting.
                                objSQlComm.Parameters["@DraftedByID"].Value = intLoginStaffID;
                                objSQlComm.Parameters["@DraftDate"].Value = DateTime.Today;
                                objSQlComm.Parameters["@CreatedBy"].Value = intUserID;
                                objSQlComm.Parameters["@CreatedOn"].Value = DateTime.Today;
                                objSQlComm.Parameters["@FixedBill"].Value = strFixedBill;
                                objSQlComm.ExecuteNonQuery();
                            }
                        }
                    }

                }

                // Every WIP line written for this invoice is read back, so that the summary
                // accounts can be updated from what was actually stored. This includes the Bills
                // Raised, Accrued WIP and WIP Billed lines. The statement uses @JournalID, while
                // the parameter is named @JOURNALID; SQL Server treats parameter names
                // case-insensitively.
                objSQlComm.CommandText = "Select JOURNALID, WIPDRID, WIPCRID, CONVNETAMOUNT from WIP where JournalID=@JournalID";

                // Only the master line id is bound, so every WIP line written for this invoice is
                // returned, whatever its subtype.
                objSQlComm.Parameters.Clear();
                objSQlComm.Parameters.Add(new SqlParameter("@JOURNALID", SqlDbType.Int));
                objSQlComm.Parameters["@JOURNALID"].Value = intInvoiceID;

                // Fetch WIP records
                tblWIP = new DataTable();
                // tblWIP is reused for the summary update. The per-row data and the
                // ACTUALNETAMOUNT values are no longer needed past this point.
                tblWIP.Columns.Add("WIPDRID", Type.GetType("System.Int32"));
                tblWIP.Columns.Add("WIPCRID", Type.GetType("System.Int32"));
                tblWIP.Columns.Add("AMOUNT", Type.GetType("System.Double"));
                // The lines are read back as stored, so ignored-WIP lines with zero control ids
                // are included as well.
                objDataReader = objSQlComm.ExecuteReader();
                while (objDataReader.Read())
                {
                    // Amounts are divided by the currency factor and rounded to two places before
                    // they are posted to the summary.
                    tblWIP.Rows.Add(new object[] {
                                     Convert.ToInt32(objDataReader["WIPDRID"].ToString()),
                                     Convert.ToInt32(objDataReader["WIPCRID"].ToString()),
                                     Round(Convert.ToDouble(objDataReader["CONVNETAMOUNT"].ToString()) / dblCurrencyFactor, 2)
                                 });
                }
                // The reader is closed and cleared before the summary updates run on the same
                // connection.
                objDataReader.Close();
                objDataReader = null;

                // Update WIP Summary table from above records		
                int intDebitID = 0;
                int intCreditID = 0;
                double dblAmount = 0;
                // Each stored WIP line becomes exactly one WIPAnalysis update.
                foreach (DataRow dd in tblWIP.Rows)
                {
                    intDebitID = Convert.ToInt32(dd["WIPDRID"].ToString());
                    intCreditID = Convert.ToInt32(dd["WIPCRID"].ToString());
                    dblAmount = Convert.ToDouble(dd["AMOUNT"].ToString());
                    int intTemp = 0;
                    //amounts cant be with "-" value.
                    if (dblAmount < 0)
                    {
                        // For example, an Accrued WIP line with WIPDRID set to the accrued control
                        // and an amount of -40 swaps to a debit id of 0 and a credit id of that
                        // control. The else branch then adds 40 to that control's Credit.
                        intTemp = intDebitID;
                        intDebitID = intCreditID;
                        intCreditID = intTemp;
                        dblAmount = Math.Abs(dblAmount);
                    }
                    // Only one side is updated per line. The debit account wins when it is set.
                    // When both ids are 0, as when WIP is ignored, the update targets ID 0.
                    if (intDebitID > 0)
                    {
                        // Debit and Credit are incremented rather than set, so the summary keeps
                        // running totals across invoices.
                        objSQlComm.CommandText = "Update WIPAnalysis Set Debit=Debit+@Amount Where ID=@ID";
                        intTemp = intDebitID;
                    }
                    else
                    {
                        objSQlComm.CommandText = "Update WIPAnalysis Set Credit=Credit+@Amount Where ID=@ID";
                        intTemp = intCreditID;
                    }
                    objSQlComm.Parameters.Clear();
                    objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                    objSQlComm.Parameters["@ID"].Value = intTemp;
                    objSQlComm.Parameters.Add(new SqlParameter("@Amount", SqlDbType.Decimal));
                    objSQlComm.Parameters["@Amount"].Value = dblAmount;
                    objSQlComm.ExecuteNonQuery();
                    // The parameters are cleared after each update, so the next statement starts
                    // with none.
                    objSQlComm.Parameters.Clear();
                }

                // Update Nominal Line
                double dblNet = 0;
                double dblVAT2 = 0;
                double dblGross = 0;
                string strFilter = "NETAMOUNT <> 0";
                objSQlComm.Parameters.Clear();
                // The master line was inserted with the template's net and VAT. Here it is
                // rewritten with the charged total and the summed analysis VAT, so that its debit
                // matches the lines posted above. For example, a total of 150 plus VAT of 30 gives
                // a debit and gross of 180.
                strSQL = "UPDATE Journal SET ConvDebit=@ConvDebit, ConvNetAmount=@ConvNetAmount, ConvGrossAmount=@ConvGrossAmount,";
                strSQL = strSQL +
                    "ConvVATAmount=@ConvVATAmount WHERE TranType='Sales Invoice' and TranSubType='Master Control' ";
                strSQL = strSQL + "and ID = @ID";
                objSQlComm.CommandText = strSQL;
                objSQlComm.Parameters.Clear();
                objSQlComm.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
                objSQlComm.Parameters["@ID"].Value = intInvoiceID;
                objSQlComm.Parameters.Add(new SqlParameter("@ConvDebit", SqlDbType.Decimal));
                // The debit and gross both equal the charged net plus the summed Analysis VAT, so
                // Control-line VAT is left out of them.
                objSQlComm.Parameters["@ConvDebit"].Value = total + dblAnalVATTotal;
                objSQlComm.Parameters.Add(new SqlParameter("@ConvNetAmount", SqlDbType.Decimal));
                objSQlComm.Parameters["@ConvNetAmount"].Value = total;
                objSQlComm.Parameters.Add(new SqlParameter("@ConvVATAmount", SqlDbType.Decimal));
                objSQlComm.Parameters["@ConvVATAmount"].Value = dblAnalVATTotal;
                objSQlComm.Parameters.Add(new SqlParameter("@ConvGrossAmount", SqlDbType.Decimal));
                objSQlComm.Parameters["@ConvGrossAmount"].Value = total + dblAnalVATTotal;
                objSQlComm.ExecuteNonQuery();



                // Begin VAT Rate Recalculator
                if (intCount > 0)
                {
                    RecalculateConvertedAmount(objSQlComm, intCount, intInvoiceID);
                }
                // End VAT Rate Recalculator

                // Update Client Fees Balance
                double dblFeesAmount = Round(total / dblCurrencyFactor, 2) + Round(dblAnalVATTotal / dblCurrencyFactor, 2);
                // Rounding the sum again removes any binary floating-point residue left by adding
                // the two rounded figures.
                dblFeesAmount = Round(dblFeesAmount, 2);
                // Draft bills leave the client, job and nominal fee balances untouched. Only their
                // journal and WIP lines are written.
                if (strDraftBilling != "Yes")
                {
                    Functions.UpdateClientFeesBalance(objSQlComm, intClientID, dblFeesAmount);
                }

                // Update Job Fees Balance
                DataTable tblWIPJob = FetchWIPJobData(intInvoiceID);
                string strJobFilter = "CONVNETAMOUNT <> 0";
                DataRow[] Rows;
                // Job fee balances are raised per job from this invoice's WIP lines with a
                // non-zero converted net. Each job is raised by the rounded net plus VAT of those
                // lines.
                Rows = tblWIPJob.Select(strJobFilter);

                foreach (DataRow row in Rows)
                {
                    // The draft check runs per line, so a draft bill walks the rows but changes no
                    // job balance.
                    if (strDraftBilling != "Yes")
                        Functions.UpdateJobFeesBalance(objSQlComm, Convert.ToInt32(row["JOBID"].ToString()),
                                        Round(SetDoubleValue(row["NetAmount"].ToString()) + SetDoubleValue(row["VATAmount"].ToString()), 2));
                }
                // The WIP allocation adjustment is given the master line id. It runs only after
                // all WIP lines and allocation records for this invoice exist.
                AdjustWIPAlloc(intInvoiceID);
                // SqlTransaction.Connection becomes null once the transaction has been committed
                // or rolled back. This check therefore stops the method when an earlier step has
                // already ended the transaction, and the catch then skips its own Rollback for the
                // same reason.
                if (SQLTran.Connection == null) throw new InvalidOperationException(ErrorMsg);
                // Update RecurringJournal
                objSQlComm.Parameters.Clear();
                // The schedule is advanced by one entry, and its last entry date is set to the
                // date of this run. The row is matched on the template's TranID, not on this
                // invoice's TranID.
                strSQL = "UPDATE RecurringJournal SET LastEntry = @LastEntry, EntriesPosted = EntriesPosted + 1 ";
                strSQL = strSQL + "WHERE TranID = @TranID AND TranType = 'Sales Invoice' ";
                objSQlComm.CommandText = strSQL;
                objSQlComm.Parameters.Clear();
                objSQlComm.Parameters.Add(new SqlParameter("@LastEntry", SqlDbType.DateTime));
                // LastEntry takes GenerationDate, not today's date, so a back-dated run records
                // the date it was generated for.
                objSQlComm.Parameters["@LastEntry"].Value = GenerationDate;
                objSQlComm.Parameters.Add(new SqlParameter("@TranID", SqlDbType.Int));
                objSQlComm.Parameters["@TranID"].Value = intTranID;
                objSQlComm.ExecuteNonQuery();
                // Nominal analysis balances are updated only for posted bills, and only after all
                // journal lines exist.
                if (strDraftBilling != "Yes")
                    UpdateNomAnalBal(intInvoiceID);
                // Everything above, including the balance updates made through Functions, commits
                // together here in one transaction.
                EndTransaction();
                // The command is disposed and the connection closed only after EndTransaction has
                // run.
                objSQlComm.Dispose();
                Connection.Close();
                // The result is true only when boolInTran is false at this point.
                return !boolInTran;
            }
            catch (Exception SqlExcep)
            {
                // Every exception type is caught here. A failure from any step, including the
                // InvalidOperationException thrown for a missing template or sequence number,
                // returns false with its full text in strErrMsg.
                strErrMsg = SqlExcep.ToString();
                // Rollback runs only while the transaction is still live. A transaction that an
                // inner handler has already rolled back has a null Connection and is left alone.
                if (SQLTran != null && SQLTran.Connection != null) SQLTran.Rollback();
                if (objSQlComm != null) objSQlComm.Dispose();
                // The connection is closed on every failure path as well, so the caller gets false
                // with the connection already closed.
                Connection.Close();
                return false;
            }

        }
    }
}
