/*
 * Writes recurring sales-invoice postings into the RecurringJournal table as groups of rows that
 * share one TRANID, client, job and document number. InsertData writes a master control row
 * debiting the sales control nominal (Add mode only) and, for an unsplit bill, a VAT row and an
 * analysis row that credit the VAT and net amounts. InsertBillforSplit writes one VAT row and one
 * analysis row for a single split line. Each analysis row stores the identity of its VAT row in
 * VATREFID, so the VAT insert must run first. Both methods share the class's connection,
 * transaction and reader fields: when boolInTran is set they leave the connection open for the
 * caller, otherwise they close it, and on a SqlException they roll back objSQLTran.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace VelroZo
{
    public partial class RecurringBill
    {
        /// <summary>
        /// SAVES THE VALUE IN RECURRING JOURNAL TABLE
        /// </summary>
        public int InsertData(string Mode)
        {
            // Only SqlException is caught; any other exception reaches the caller without a
            // rollback or an error message being stored.
            try
            {

                // Receives the identity of the VAT row so the analysis row inserted after it can
                // point back to it through VATREFID.
                int vatrecid = 0;

                // The comparison is exact and case-sensitive. Edit removes the existing recurring
                // bill and WIP rows and calls UpdateBill before any insert; it also skips the Add
                // block below, so no master row is written in Edit mode. Any Mode other than
                // "Edit" or "Add" skips both the deletes and the master row.
                if (Mode == "Edit")
                {
                    DeleteRecurringBill();
                    DeleteRecurringWIP();
                    UpdateBill(boolIsSplitted);
                }

                objReader = null;

                // Stays 0 when no identity is read, for example in Edit mode for a split bill, and
                // is then the return value.
                int id = 0;
                // The batch inserts one row and then selects @@IDENTITY, so ExecuteReader returns
                // the new row's identity in a column named ID. The master, VAT and analysis rows
                // all use this same text; only the parameter values differ.
                string SQLInsert = "INSERT INTO RecurringJournal" + 
                     "(TRANID, CLIENTID, JOBID,DocNo, RefNo, TranDate, TranType, TranSubType, NominalID," +
                     " AnalysisID, Debit, Credit, Reconciled, ReconcileDate," +
                     " Narration, HeaderNarration, ProcessFlag, FirstEntry, NoOfEntries, Frequency," +
                     " PutOnHold, LastEntry, EntriesPosted, AmountBasis, AutoAllocate," +
                     " VATID, VATCODE, VATRATE, VATAMOUNT, VATREFID, NETAMOUNT," +
                     "GROSSAMOUNT, BALANCE, PROFORMABILL, IGNOREWIP, CostCentreID,TemplateID," +
                     "CreatedBy, CreatedOn,LastChangedBy, LastChangedOn)" +
                     " VALUES (@TRANID, @CLIENTID, @JOBID,@DocNo, @RefNo, @TranDate, @TranType, @TranSubType, @NominalID," +
                     " @AnalysisID, @Debit, @Credit, @Reconciled, @ReconcileDate," +
                     " @Narration, @HeaderNarration, @ProcessFlag, @FirstEntry, @NoOfEntries, @Frequency," +
                     " @PutOnHold, @LastEntry, @EntriesPosted, @AmountBasis, @AutoAllocate," +
                     " @VATID, @VATCODE, @VATRATE, @VATAMOUNT, @VATREFID, @NETAMOUNT," +
                     "@GROSSAMOUNT, @BALANCE, @PROFORMABILL, @IGNOREWIP, @CostCentreID, @TemplateID,@CreatedBy, @CreatedOn,@LastChangedBy, @LastChangedOn) " +
                     " SELECT @@IDENTITY AS ID";

                //INVOICE
                if ((boolInTran == false) || (objSQlComm == null))
                {
                    // Outside a transaction a new command is built on each call. Inside one, an
                    // existing objSQlComm is reused, which is why its parameters and text are
                    // reset below.
                    objSQlComm = new SqlCommand(SQLInsert, this.Connection);
                }

                // Binding the command to SQLTran makes these inserts commit or roll back together
                // with the caller's other statements when boolInTran is set.
                objSQlComm.Transaction = SQLTran;//Giving Transaction Support

                // The connection is opened only when it is closed, so a connection the caller
                // already opened for a transaction stays in use.
                if (sqlConn.State == ConnectionState.Closed)
                {
                    sqlConn.Open();
                }

                // A reused command still holds the parameters from its last use; clearing them
                // keeps stale values out of this insert.
                objSQlComm.Parameters.Clear();

                objSQlComm.CommandText = SQLInsert;

                // Master control row: debits the sales control nominal for the whole bill.
                // CostCentreID is 0 on this row. AnalysisID carries the single analysis nominal
                // only when the bill is not split, and 0 otherwise.
                if (Mode == "Add")
                {
                    AddIntParameter(objSQlComm, "@TRANID", intTranID);
                    AddIntParameter(objSQlComm, "@CLIENTID", intClientID);
                    AddIntParameter(objSQlComm, "@JOBID", intJobID);
                    AddIntParameter(objSQlComm, "@CostCentreID", 0);
                    AddCharParameter(objSQlComm, "@DocNo", strDocNO);
                    AddCharParameter(objSQlComm, "@RefNo", strRefNO);
                    AddDateParameter(objSQlComm, "@TranDate", dtTranDate);
                    AddCharParameter(objSQlComm, "@TranType", "Sales Invoice");
                    AddCharParameter(objSQlComm, "@TranSubType", "Master Control");
                    AddIntParameter(objSQlComm, "@NominalID", intSalesControlID);
                    if (this.IsSplitted == false)
                        AddIntParameter(objSQlComm, "@AnalysisID", intAnalysisID);
                    else
                        AddIntParameter(objSQlComm, "@AnalysisID", 0);
                    // Debit takes dblGrossAmount as set on the object, while GROSSAMOUNT below is
                    // recomputed as net plus VAT. With net 100 and VAT 20 the row records gross
                    // 120; the debit is 120 only if dblGrossAmount holds the same value.
                    AddDblParameter(objSQlComm, "@Debit", dblGrossAmount);
                    AddDblParameter(objSQlComm, "@Credit", 0);
                    AddCharParameter(objSQlComm, "@Reconciled", strReconciled);
                    AddDateParameter(objSQlComm, "@ReconcileDate", dtReconcileDate);
                    AddCharParameter(objSQlComm, "@Narration", strNarration);
                    AddCharParameter(objSQlComm, "@HeaderNarration", strHeaderNarration);
                    AddCharParameter(objSQlComm, "@ProcessFlag", strProcessFlag);
                    AddDateParameter(objSQlComm, "@FirstEntry", dtFirstEntry);
                    AddIntParameter(objSQlComm, "@NoOfEntries", intNoOfEntries);
                    AddCharParameter(objSQlComm, "@Frequency", strFrequency);
                    AddCharParameter(objSQlComm, "@PutOnHold", strPutOnHold);
                    AddDblParameter(objSQlComm, "@VATAMOUNT", dblVATAmount); /*Derivation*/
                    AddIntParameter(objSQlComm, "@VATID", intVATID);
                    AddCharParameter(objSQlComm, "@VATCODE", strVATCode);
                    AddDblParameter(objSQlComm, "@VATRATE", dblVATRate);
                    // The master row is not tied to a VAT row, so its VATREFID is 0.
                    AddIntParameter(objSQlComm, "@VATREFID", 0);
                    AddDblParameter(objSQlComm, "@NETAMOUNT", dblNetAmount);
                    AddDblParameter(objSQlComm, "@GROSSAMOUNT", dblNetAmount + dblVATAmount);
                    AddDblParameter(objSQlComm, "@BALANCE", 0);
                    AddCharParameter(objSQlComm, "@PROFORMABILL", strProformaBill);
                    AddCharParameter(objSQlComm, "@IGNOREWIP", strIgnoreWIP);
                    AddCharParameter(objSQlComm, "@AmountBasis", strAmountBasis);
                    AddCharParameter(objSQlComm, "@AutoAllocate", strAutoAllocate);
                    AddIntParameter(objSQlComm, "@TemplateID", intTemplateID);
                    AddDateParameter(objSQlComm, "@LastEntry", dtLastEntry);
                    AddIntParameter(objSQlComm, "@EntriesPosted", intEntriesPosted);
                    AddIntParameter(objSQlComm, "@LastChangedBy", intLastChangedBy);
                    AddDateParameter(objSQlComm, "@LastChangedOn", dtLastChangedOn);
                    AddIntParameter(objSQlComm, "@CreatedBy", intUserID);
                    AddDateParameter(objSQlComm, "@CreatedOn", dtCreatedOn);

                    // The identity is kept in intID so the master row can be found later. The
                    // reader is closed before the command runs again, because an open reader
                    // blocks further commands on the same connection.
                    objReader = objSQlComm.ExecuteReader();
                    if (objReader.Read())
                        id = Convert.ToInt32(objReader["ID"]);

                    this.intID = id;

                    objReader.Close();
                }


                // For an unsplit bill, the VAT row and the analysis row are written here on the
                // same command. For a split bill nothing more is written in this method;
                // InsertBillforSplit writes those rows line by line.
                if (this.boolIsSplitted == false)
                {
                    //VAT ENTRY
                    objSQlComm.Parameters.Clear();
                    // VAT row: credits the VAT control nominal, with AnalysisID set to the sales
                    // control nominal. Its cost centre comes from intCostCentreID, and TemplateID
                    // is 0.
                    AddIntParameter(objSQlComm, "@TRANID", intTranID);
                    AddIntParameter(objSQlComm, "@CLIENTID", intClientID);
                    AddIntParameter(objSQlComm, "@JOBID", intJobID);
                    AddIntParameter(objSQlComm, "@CostCentreID", this.intCostCentreID);
                    AddCharParameter(objSQlComm, "@DocNo", strDocNO);
                    AddCharParameter(objSQlComm, "@RefNo", strRefNO);
                    AddDateParameter(objSQlComm, "@TranDate", dtTranDate);
                    AddCharParameter(objSQlComm, "@TranType", "Sales Invoice");
                    AddCharParameter(objSQlComm, "@TranSubType", "VAT");
                    AddIntParameter(objSQlComm, "@NominalID", intVATControlID);
                    AddIntParameter(objSQlComm, "@AnalysisID", intSalesControlID);
                    AddDblParameter(objSQlComm, "@Debit", 0);
                    // With net 100 and VAT 20, this row has credit 20, and its NETAMOUNT and
                    // GROSSAMOUNT are both 20.
                    AddDblParameter(objSQlComm, "@Credit", dblVATAmount);
                    AddCharParameter(objSQlComm, "@Reconciled", strReconciled);
                    AddDateParameter(objSQlComm, "@ReconcileDate", dtReconcileDate);
                    AddCharParameter(objSQlComm, "@Narration", strNarration);
                    AddCharParameter(objSQlComm, "@HeaderNarration", strHeaderNarration);
                    AddCharParameter(objSQlComm, "@ProcessFlag", strProcessFlag);
                    AddDateParameter(objSQlComm, "@FirstEntry", dtFirstEntry);
                    AddIntParameter(objSQlComm, "@NoOfEntries", intNoOfEntries);
                    AddCharParameter(objSQlComm, "@Frequency", strFrequency);
                    AddCharParameter(objSQlComm, "@PutOnHold", strPutOnHold);
                    AddDblParameter(objSQlComm, "@VATAMOUNT", dblVATAmount); /*Derivation*/
                    AddIntParameter(objSQlComm, "@VATID", intVATID);
                    AddCharParameter(objSQlComm, "@VATCODE", strVATCode);
                    AddDblParameter(objSQlComm, "@VATRATE", dblVATRate);
                    AddIntParameter(objSQlComm, "@VATREFID", 0);
                    AddDblParameter(objSQlComm, "@NETAMOUNT", dblVATAmount);
                    AddDblParameter(objSQlComm, "@GROSSAMOUNT", dblVATAmount);
                    AddDblParameter(objSQlComm, "@BALANCE", 0);
                    AddCharParameter(objSQlComm, "@PROFORMABILL", strProformaBill);
                    AddCharParameter(objSQlComm, "@IGNOREWIP", strIgnoreWIP);
                    AddCharParameter(objSQlComm, "@AmountBasis", strAmountBasis);
                    AddCharParameter(objSQlComm, "@AutoAllocate", strAutoAllocate);
                    AddIntParameter(objSQlComm, "@TemplateID", 0);
                    AddDateParameter(objSQlComm, "@LastEntry", dtLastEntry);
                    AddIntParameter(objSQlComm, "@EntriesPosted", intEntriesPosted);
                    AddIntParameter(objSQlComm, "@LastChangedBy", intLastChangedBy);
                    AddDateParameter(objSQlComm, "@LastChangedOn", dtLastChangedOn);
                    AddIntParameter(objSQlComm, "@CreatedBy", intUserID);
                    AddDateParameter(objSQlComm, "@CreatedOn", dtCreatedOn);

                    // The trailing SELECT in the batch returns the VAT row's identity.
                    objReader = objSQlComm.ExecuteReader();
                    if (objReader.Read())
                        id = Convert.ToInt32(objReader["ID"]);


                    // id is reassigned here. For an unsplit bill the method therefore returns the
                    // VAT row's identity, while intID still holds the master row's identity from
                    // Add mode.
                    vatrecid = id;
                    // The reader must be closed before the analysis insert runs on the same
                    // connection.
                    objReader.Close();


                    //NET ENTRY
                    objSQlComm.Parameters.Clear();
                    // Analysis row: credits the analysis nominal with the net amount. Its
                    // narration comes from strSplitNarration rather than strNarration.
                    AddIntParameter(objSQlComm, "@TRANID", intTranID);
                    AddIntParameter(objSQlComm, "@CLIENTID", intClientID);
                    AddIntParameter(objSQlComm, "@JOBID", intJobID);
                    AddIntParameter(objSQlComm, "@CostCentreID", this.intCostCentreID);
                    AddCharParameter(objSQlComm, "@DocNo", strDocNO);
                    AddCharParameter(objSQlComm, "@RefNo", strRefNO);
                    AddDateParameter(objSQlComm, "@TranDate", dtTranDate);
                    AddCharParameter(objSQlComm, "@TranType", "Sales Invoice");
                    AddCharParameter(objSQlComm, "@TranSubType", "Analysis");
                    AddIntParameter(objSQlComm, "@NominalID", intAnalysisID);
                    AddIntParameter(objSQlComm, "@AnalysisID", intSalesControlID);
                    AddDblParameter(objSQlComm, "@Debit", 0);
                    // Continuing the example, this row has credit 100 and gross 120. Against a
                    // master debit of 120, the credits 20 + 100 make the three rows balance.
                    AddDblParameter(objSQlComm, "@Credit", dblNetAmount);
                    AddCharParameter(objSQlComm, "@Reconciled", strReconciled);
                    AddDateParameter(objSQlComm, "@ReconcileDate", dtReconcileDate);
                    AddCharParameter(objSQlComm, "@Narration", strSplitNarration);
                    AddCharParameter(objSQlComm, "@HeaderNarration", strHeaderNarration);
                    AddCharParameter(objSQlComm, "@ProcessFlag", strProcessFlag);
                    AddDateParameter(objSQlComm, "@FirstEntry", dtFirstEntry);
                    AddIntParameter(objSQlComm, "@NoOfEntries", intNoOfEntries);
                    AddCharParameter(objSQlComm, "@Frequency", strFrequency);
                    AddCharParameter(objSQlComm, "@PutOnHold", strPutOnHold);
                    AddDblParameter(objSQlComm, "@VATAMOUNT", dblVATAmount); /*Derivation*/
                    AddIntParameter(objSQlComm, "@VATID", intVATID);
                    AddCharParameter(objSQlComm, "@VATCODE", strVATCode);
                    AddDblParameter(objSQlComm, "@VATRATE", dblVATRate);
                    // Links this analysis row to the VAT row inserted just before it.
                    AddIntParameter(objSQlComm, "@VATREFID", vatrecid);
                    AddDblParameter(objSQlComm, "@NETAMOUNT", dblNetAmount);
                    AddDblParameter(objSQlComm, "@GROSSAMOUNT", dblNetAmount + dblVATAmount);
                    AddDblParameter(objSQlComm, "@BALANCE", 0);
                    AddCharParameter(objSQlComm, "@PROFORMABILL", strProformaBill);
                    AddCharParameter(objSQlComm, "@IGNOREWIP", strIgnoreWIP);
                    AddCharParameter(objSQlComm, "@AmountBasis", strAmountBasis);
                    AddCharParameter(objSQlComm, "@AutoAllocate", strAutoAllocate);
                    AddIntParameter(objSQlComm, "@TemplateID", 0);
                    AddDateParameter(objSQlComm, "@LastEntry", dtLastEntry);
                    AddIntParameter(objSQlComm, "@EntriesPosted", intEntriesPosted);
                    AddIntParameter(objSQlComm, "@LastChangedBy", intLastChangedBy);
                    AddDateParameter(objSQlComm, "@LastChangedOn", dtLastChangedOn);
                    AddIntParameter(objSQlComm, "@CreatedBy", intUserID);
                    AddDateParameter(objSQlComm, "@CreatedOn", dtCreatedOn);

                    // The identity of this row is not needed, so the SELECT result of the batch is
                    // discarded.
                    objSQlComm.ExecuteNonQuery();
                    // Clearing here leaves a reused command empty for the next caller inside the
                    // transaction.
                    objSQlComm.Parameters.Clear();

                }

                // Outside a transaction this method owns the connection and command and releases
                // them. Inside one, both stay open for the caller's later calls and commit.
                if (boolInTran == false)
                {
                    sqlConn.Close();
                    objSQlComm.Dispose();
                }

                // The result is the master row's identity for a split bill in Add mode, the VAT
                // row's identity for an unsplit bill, and 0 for a split bill in Edit mode.
                return id;
            }
             catch (SqlException SQLExc)
                {
                // The full exception text, including the stack trace, is stored in strErrMsg for
                // the caller, and strErrType is set to "System".
                this.strErrMsg = SQLExc.ToString();
                this.strErrType = "System";
                // Rolling back objSQLTran also undoes every earlier statement enlisted in that
                // transaction, not only the inserts from this call.
                objSQLTran.Rollback();
                objSQlComm.Dispose();

                // A failure returns 0, which is also the result of a successful Edit of a split
                // bill, so callers must check strErrMsg to tell the two apart.
                return 0;
                }
        }

        /// <summary>
        /// Insert new Sales Bill Line
        /// </summary>
        /// <returns>TRUE/FALSE</returns>
        public bool InsertBillforSplit(double NET, int VATID, string VATCode, double VATRate, double VATAmt, int NomID, string Narr,
            double Discount, int mCostCentre, string strHNarr)
        {
            // A line with zero net amount writes no rows and reports success, even when VATAmt is
            // not zero.
            if (NET == 0)
                return true;
            else
            {
                // The command is local to this call and is not shared with InsertData.
                SqlCommand objRecurringInsertComm = null;

                try
                {
                    // The column list matches InsertData except that it adds DISCAMOUNT and omits
                    // TemplateID, LastEntry and EntriesPosted, which therefore get the table's
                    // defaults.
                    string strSQL = "INSERT INTO RECURRINGJOURNAL(TRANID, CLIENTID, JOBID, CostCentreID, DocNO,";
                    strSQL += "REFNO, TRANDATE, TRANTYPE, TRANSUBTYPE,";
                    strSQL += "NOMINALID, ANALYSISID, DEBIT, CREDIT, VATAMOUNT,";
                    strSQL += "NARRATION, HEADERNARRATION, VATREFID, VATID, VATCODE, VATRATE,";
                    strSQL += "NETAMOUNT, GROSSAMOUNT, BALANCE, DISCAMOUNT, PROFORMABILL, IGNOREWIP, AMOUNTBASIS, AutoAllocate,";
                    strSQL += "RECONCILED,RECONCILEDATE,PROCESSFLAG,FIRSTENTRY,NOOFENTRIES,FREQUENCY,PUTONHOLD,";
                    strSQL += "CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON)";
                    strSQL += " VALUES ";
                    strSQL += "(@TRANID, @CLIENTID, @JOBID, @CostCentreID, @DocNO,";
                    strSQL += "@REFNO, @TRANDATE, @TRANTYPE, @TRANSUBTYPE,";
                    strSQL += "@NOMINALID, @ANALYSISID, @DEBIT, @CREDIT,";
                    strSQL += "@VATAMOUNT, @NARRATION, @HEADERNARRATION, @VATREFID, @VATID, @VATCODE, @VATRATE,";
                    strSQL += "@NETAMOUNT, @GROSSAMOUNT, @BALANCE, @DISCAMOUNT, @PROFORMABILL, @IGNOREWIP, @AMOUNTBASIS, @AutoAllocate,";
                    strSQL += "@RECONCILED,@RECONCILEDATE,@PROCESSFLAG,@FIRSTENTRY,@NOOFENTRIES,@FREQUENCY,@PUTONHOLD,";
                    strSQL += "@CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON) ";
                    strSQL += "SELECT @@IDENTITY AS ID";

                    // The local variable was just set to null, so this condition is always true
                    // and a new command is built on this.Connection for every call.
                    if ((boolInTran == false) || (objRecurringInsertComm == null))
                    {
                        objRecurringInsertComm = new SqlCommand(strSQL, this.Connection);
                    }

                    // Binding the command to SQLTran keeps the split-line rows in the caller's
                    // transaction.
                    objRecurringInsertComm.Transaction = SQLTran;//Giving Transaction Support

                    if (sqlConn.State == ConnectionState.Closed)
                    {
                        sqlConn.Open();
                    }

                    objRecurringInsertComm.Parameters.Clear();
                    objRecurringInsertComm.CommandText = strSQL;

                    // Parameters are declared here with a type and no value, and values are
                    // assigned by name below. Both rows use the same collection, so any value not
                    // reassigned for the analysis row, such as DISCAMOUNT or the creator fields,
                    // carries over from the VAT row. The double arguments are converted to the
                    // Decimal type when the command runs.
                    objRecurringInsertComm.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
                    objRecurringInsertComm.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
                    objRecurringInsertComm.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
                    objRecurringInsertComm.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.Int));
                    objRecurringInsertComm.Parameters.Add(new SqlParameter("@DocNO", SqlDbType.VarChar));
                    objRecurringInsertComm.Parameters.Add(new SqlParameter("@REFNO", SqlDbType.VarChar));
                    objRecurringInsertComm.Parameters.Add(new SqlParameter("@TRANDATE", SqlDbType.DateTime));
                    objRecurringInsertComm.Parameters.Add(new SqlParameter("@TRANTYPE", SqlDbType.VarChar));
                    objRecurringInsertComm.Parameters.Add(new SqlParameter("@TRANSUBTYPE", SqlDbType.VarChar));

                    objRecurringInsertComm.Parameters.Add(new SqlParameter("@NOMINALID", SqlDbType.Int));
                    objRecurringInsertComm.Parameters.Add(new SqlParameter("@ANALYSISID", SqlDbType.Int));
                    objRecurringInsertComm.Parameters.Add(new SqlParameter("@DEBIT", SqlDbType.Decimal));
                    objRecurringInsertComm.Parameters.Add(new SqlParameter("@CREDIT", SqlDbType.Decimal));
                    objRecurringInsertComm.Parameters.Add(new SqlParameter("@NARRATION", SqlDbType.VarChar));
                    objRecurringInsertComm.Parameters.Add(new SqlParameter("@HEADERNARRATION", SqlDbType.VarChar));
                    objRecurringInsertComm.Parameters.Add(new SqlParameter("@VATAMOUNT", SqlDbType.Decimal));
                    objRecurringInsertComm.Parameters.Add(new SqlParameter("@VATREFID", SqlDbType.Int));
                    objRecurringInsertComm.Parameters.Add(new SqlParameter("@VATID", SqlDbType.Int));
                    objRecurringInsertComm.Parameters.Add(new SqlParameter("@VATCODE", SqlDbType.VarChar));
                    objRecurringInsertComm.Parameters.Add(new SqlParameter("@VATRATE", SqlDbType.Decimal));
                    objRecurringInsertComm.Parameters.Add(new SqlParameter("@NETAMOUNT", SqlDbType.Decimal));
                    objRecurringInsertComm.Parameters.Add(new SqlParameter("@GROSSAMOUNT", SqlDbType.Decimal));
                    objRecurringInsertComm.Parameters.Add(new SqlParameter("@BALANCE", SqlDbType.Decimal));
                    objRecurringInsertComm.Parameters.Add(new SqlParameter("@DISCAMOUNT", SqlDbType.Decimal));
                    objRecurringInsertComm.Parameters.Add(new SqlParameter("@PROFORMABILL", SqlDbType.VarChar));
                    objRecurringInsertComm.Parameters.Add(new SqlParameter("@IGNOREWIP", SqlDbType.VarChar));
                    objRecurringInsertComm.Parameters.Add(new SqlParameter("@AMOUNTBASIS", SqlDbType.VarChar));
                    objRecurringInsertComm.Parameters.Add(new SqlParameter("@AutoAllocate", SqlDbType.VarChar));
                    objRecurringInsertComm.Parameters.Add(new SqlParameter("@CREATEDBY", SqlDbType.Int));
                    objRecurringInsertComm.Parameters.Add(new SqlParameter("@CREATEDON", SqlDbType.DateTime));
                    objRecurringInsertComm.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", SqlDbType.Int));
                    objRecurringInsertComm.Parameters.Add(new SqlParameter("@LASTCHANGEDON", SqlDbType.DateTime));

                    //added default values
                    AddCharParameter(objRecurringInsertComm, "@Reconciled", this.strReconciled);
                    // These recurring schedule values come from the object itself and are the same
                    // on both rows written for the line.
                    AddDateParameter(objRecurringInsertComm, "@ReconcileDate", this.dtReconcileDate);
                    
                    AddCharParameter(objRecurringInsertComm, "@ProcessFlag", this.strProcessFlag);
                    AddDateParameter(objRecurringInsertComm, "@FirstEntry", this.dtFirstEntry);
                    AddIntParameter(objRecurringInsertComm, "@NoOfEntries", this.intNoOfEntries);
                    AddCharParameter(objRecurringInsertComm, "@Frequency", this.strFrequency);
                    AddCharParameter(objRecurringInsertComm, "@PutOnHold", this.strPutOnHold);

                    // When UserID is not positive, creation falls back to the current user,
                    // intLastChangedBy, and the current time. Otherwise the stored creator and
                    // CreatedOn are kept.
                    if (this.UserID <= 0)
                    {
                        objRecurringInsertComm.Parameters["@CREATEDBY"].Value = this.intLastChangedBy;
                        objRecurringInsertComm.Parameters["@CREATEDON"].Value = DateTime.Now;
                    }
                    else
                    {
                        objRecurringInsertComm.Parameters["@CREATEDBY"].Value = this.UserID;
                        objRecurringInsertComm.Parameters["@CREATEDON"].Value = this.CreatedOn;
                    }

                    // LastChangedOn is always the current time, whichever branch set the creator
                    // fields above.
                    objRecurringInsertComm.Parameters["@LASTCHANGEDBY"].Value = this.intLastChangedBy;
                    objRecurringInsertComm.Parameters["@LASTCHANGEDON"].Value = DateTime.Now;
                    
                    // VAT row for this line: credits the VAT control nominal with VATAmt against
                    // the sales control nominal, using the cost centre passed in by the caller.
                    objRecurringInsertComm.Parameters["@TRANID"].Value = this.TranID;
                    objRecurringInsertComm.Parameters["@CLIENTID"].Value = this.ClientID;
                    objRecurringInsertComm.Parameters["@JOBID"].Value = this.JobID;
                    objRecurringInsertComm.Parameters["@CostCentreID"].Value = mCostCentre;
                    objRecurringInsertComm.Parameters["@DocNO"].Value = this.strDocNO;
                    objRecurringInsertComm.Parameters["@REFNO"].Value = this.strRefNO;
                    objRecurringInsertComm.Parameters["@TRANDATE"].Value = this.TranDate;
                    objRecurringInsertComm.Parameters["@TRANTYPE"].Value = "Sales Invoice";
                    objRecurringInsertComm.Parameters["@TRANSUBTYPE"].Value = "VAT";
                    objRecurringInsertComm.Parameters["@NOMINALID"].Value = VATControlID;
                    objRecurringInsertComm.Parameters["@ANALYSISID"].Value = SalesControlID;
                    objRecurringInsertComm.Parameters["@DEBIT"].Value = 0;
                    objRecurringInsertComm.Parameters["@CREDIT"].Value = VATAmt;
                    objRecurringInsertComm.Parameters["@VATAMOUNT"].Value = VATAmt;
                    objRecurringInsertComm.Parameters["@NARRATION"].Value = Narr;
                    objRecurringInsertComm.Parameters["@HEADERNARRATION"].Value = strHNarr;
                    objRecurringInsertComm.Parameters["@VATREFID"].Value = 0;
                    objRecurringInsertComm.Parameters["@VATID"].Value = VATID;
                    objRecurringInsertComm.Parameters["@VATCODE"].Value = VATCode;
                    objRecurringInsertComm.Parameters["@VATRATE"].Value = VATRate;
                    // NETAMOUNT, GROSSAMOUNT and BALANCE all take the VAT amount. Unlike
                    // InsertData, BALANCE is filled here rather than set to 0.
                    objRecurringInsertComm.Parameters["@NETAMOUNT"].Value = VATAmt;
                    objRecurringInsertComm.Parameters["@GROSSAMOUNT"].Value = VATAmt;
                    objRecurringInsertComm.Parameters["@BALANCE"].Value = VATAmt;
                    // The discount is set only once; the analysis row reuses this same value.
                    objRecurringInsertComm.Parameters["@DISCAMOUNT"].Value = Discount;
                    objRecurringInsertComm.Parameters["@PROFORMABILL"].Value = ProformaBill;
                    objRecurringInsertComm.Parameters["@IGNOREWIP"].Value = IgnoreWIP;
                    objRecurringInsertComm.Parameters["@AMOUNTBASIS"].Value = AmountBasis;
                    objRecurringInsertComm.Parameters["@AutoAllocate"].Value = AutoAllocate;


                    objReader = null;

                    int vatrecid = 0;

                    // The trailing SELECT returns the VAT row's identity. The reader is closed
                    // before the same command runs again.
                    objReader = objRecurringInsertComm.ExecuteReader();
                    // If no row comes back, vatrecid stays 0 and the analysis row is written
                    // without a link to its VAT row.
                    if (objReader.Read()) vatrecid = Convert.ToInt32(objReader["ID"]);
                    objReader.Close();

                    // Only the values change for the second row; the SQL text and the parameter
                    // collection are kept.
                    objRecurringInsertComm.CommandText = strSQL;
                    objRecurringInsertComm.Parameters["@TRANID"].Value = this.TranID;
                    objRecurringInsertComm.Parameters["@CLIENTID"].Value = this.ClientID;
                    objRecurringInsertComm.Parameters["@JOBID"].Value = this.JobID;
                    objRecurringInsertComm.Parameters["@CostCentreID"].Value = mCostCentre;
                    objRecurringInsertComm.Parameters["@DocNO"].Value = this.strDocNO;
                    objRecurringInsertComm.Parameters["@REFNO"].Value = this.strRefNO;
                    objRecurringInsertComm.Parameters["@TRANDATE"].Value = this.TranDate;
                    objRecurringInsertComm.Parameters["@TRANTYPE"].Value = "Sales Invoice";
                    // Analysis row: credits the nominal passed as NomID with the net amount.
                    objRecurringInsertComm.Parameters["@TRANSUBTYPE"].Value = "Analysis";
                    objRecurringInsertComm.Parameters["@NOMINALID"].Value = NomID;
                    objRecurringInsertComm.Parameters["@ANALYSISID"].Value = SalesControlID;
                    objRecurringInsertComm.Parameters["@DEBIT"].Value = 0;
                    objRecurringInsertComm.Parameters["@CREDIT"].Value = NET;
                    objRecurringInsertComm.Parameters["@VATAMOUNT"].Value = VATAmt;
                    objRecurringInsertComm.Parameters["@NARRATION"].Value = Narr;
                    objRecurringInsertComm.Parameters["@HEADERNARRATION"].Value = strHNarr;
                    objRecurringInsertComm.Parameters["@VATREFID"].Value = vatrecid;
                    objRecurringInsertComm.Parameters["@VATID"].Value = VATID;
                    objRecurringInsertComm.Parameters["@VATCODE"].Value = VATCode;
                    objRecurringInsertComm.Parameters["@VATRATE"].Value = VATRate;
                    objRecurringInsertComm.Parameters["@NETAMOUNT"].Value = NET;
                    // With NET 200 and VATAmt 40, GROSSAMOUNT and BALANCE are both 240, and this
                    // row has credit 200 while the VAT row above has credit 40.
                    objRecurringInsertComm.Parameters["@GROSSAMOUNT"].Value = NET + VATAmt;
                    objRecurringInsertComm.Parameters["@BALANCE"].Value = NET + VATAmt;
                    objRecurringInsertComm.Parameters["@PROFORMABILL"].Value = ProformaBill;
                    objRecurringInsertComm.Parameters["@IGNOREWIP"].Value = IgnoreWIP;
                    objRecurringInsertComm.Parameters["@AMOUNTBASIS"].Value = AmountBasis;
                    objRecurringInsertComm.Parameters["@AutoAllocate"].Value = AutoAllocate;
                    // The identity of the analysis row is not read; the result of the trailing
                    // SELECT is discarded.
                    objRecurringInsertComm.ExecuteNonQuery();


                    // Outside a transaction the command and connection are released. Inside one,
                    // the connection stays open for the caller.
                    if (boolInTran == false)
                    {
                        objRecurringInsertComm.Dispose();
                        sqlConn.Close();
                    }

                    return true;
                }
                catch (SqlException SQLexc)
                {
                    // The error text goes to ErrorMsg here; unlike InsertData, no error type is
                    // set.
                    this.ErrorMsg = SQLexc.ToString();
                    // Rolling back undoes everything enlisted in objSQLTran, including the rows of
                    // earlier lines written in the same transaction.
                    objSQLTran.Rollback();
                    objRecurringInsertComm.Dispose();
                    // false reports failure; a zero-net line and a written line both return true.
                    return false;
                }
            }
        }
    }
}
