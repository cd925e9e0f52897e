/*
 * Writes receipt control lines into the JOURNAL table through parameterised INSERTs whose values
 * come mostly from fields of the Receipt partial class. InsertSplitControl and
 * InsertCostCentreSplitControl run on a SqlCommand the caller passes in. InsertSEPAControl instead
 * builds its own command on the shared Connection and SaveTran and stores it in SaveComm. Each
 * method posts gross amounts as debits with a zero credit and picks the analysis ID by whether a
 * client is set. When boolRelateUser is true and the period and year flag allow it, each then
 * calls Functions.UpdateNomAnalBalance once on the same command. A SqlException is recorded in
 * ErrorMsg and reported as false; other exceptions reach the caller.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace VelroZo
{
    public partial class Receipt
    {
        /// <summary>
        /// Inserts one control row for the whole receipt, debiting dblGrossAmount against
        /// intNominalID. The caller's command is reused with its existing connection and
        /// transaction. Its parameters are cleared first so bindings left from an earlier statement
        /// cannot clash with the names added here. Returns true once the insert and any balance
        /// update have run.
        /// </summary>
        private bool InsertSplitControl(SqlCommand objSQlComm)
        {
            objSQlComm.Parameters.Clear();
            try
            {
                String sqlCommText = "INSERT INTO JOURNAL(COSTCENTREID, TRANID, CLIENTID, JOBID, DocNO, REFNO, PayType, ";
                sqlCommText = sqlCommText + "DOCDATE, TRANDATE, PERIODNO, TRANTYPE, TRANSUBTYPE, HEADERTOTAL, HEADERNARRATION, ";
                sqlCommText = sqlCommText + "NOMINALID, ANALYSISID, DEBIT, CREDIT, NARRATION, ";
                sqlCommText = sqlCommText + "NETAMOUNT, GROSSAMOUNT, VATAMOUNT, BALANCE, YEARFLAG,RECONCILED,RECONCILEDATE, ";
                sqlCommText = sqlCommText + "CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON)";
                sqlCommText = sqlCommText + " VALUES ";
                sqlCommText = sqlCommText + "(@COSTCENTREID, @TRANID, @CLIENTID, @JOBID, @DocNO, @REFNO, @PayType, ";
                sqlCommText = sqlCommText + "@DOCDATE, @TRANDATE, @PERIODNO, @TRANTYPE, @TRANSUBTYPE, @HEADERTOTAL, @HEADERNARRATION, ";
                sqlCommText = sqlCommText + "@NOMINALID, @ANALYSISID, @DEBIT, @CREDIT, @NARRATION, ";
                sqlCommText = sqlCommText + "@NETAMOUNT, @GROSSAMOUNT, @VATAMOUNT, @BALANCE, @YEARFLAG,@RECONCILED,@RECONCILEDATE,";
                sqlCommText = sqlCommText + "@CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON)";

                objSQlComm.CommandText = sqlCommText;

                // Parameters are matched by name, so the order they are added in need not follow
                // the column order in the INSERT text above.
                objSQlComm.Parameters.Add(new SqlParameter("@COSTCENTREID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@DocNO", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@REFNO", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@PayType", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@DOCDATE", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@TRANDATE", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@PERIODNO", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@TRANTYPE", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@TRANSUBTYPE", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@HEADERTOTAL", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@HEADERNARRATION", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@NOMINALID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@ANALYSISID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@DEBIT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@CREDIT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@NARRATION", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@NETAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@GROSSAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@VATAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@BALANCE", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@RECONCILED", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@RECONCILEDATE", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@CREATEDBY", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@CREATEDON", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDON", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@YEARFLAG", SqlDbType.VarChar));

                // A zero cost centre falls back to intDefaultCostID. The field itself is
                // overwritten, so later inserts made through this object also see the default.
                if (intCostCentreID == 0) intCostCentreID = intDefaultCostID;

                objSQlComm.Parameters["@COSTCENTREID"].Value = intCostCentreID;
                objSQlComm.Parameters["@TRANID"].Value = intTranID;
                objSQlComm.Parameters["@CLIENTID"].Value = intClientID;
                objSQlComm.Parameters["@JOBID"].Value = intJobID;
                objSQlComm.Parameters["@DocNO"].Value = strDocNo;
                objSQlComm.Parameters["@REFNO"].Value = strRefNo;
                objSQlComm.Parameters["@PayType"].Value = strPayType;
                objSQlComm.Parameters["@DOCDATE"].Value = dtDocDate;
                objSQlComm.Parameters["@TRANDATE"].Value = dtTranDate;
                objSQlComm.Parameters["@PERIODNO"].Value = intPeriodNo;
                objSQlComm.Parameters["@TRANTYPE"].Value = "Receipt";
                objSQlComm.Parameters["@TRANSUBTYPE"].Value = "Control";
                objSQlComm.Parameters["@HEADERTOTAL"].Value = dblHeaderTotal;
                objSQlComm.Parameters["@HEADERNARRATION"].Value = strHeaderNarration;
                objSQlComm.Parameters["@NOMINALID"].Value = intNominalID;
                // A client ID above zero analyses the row to intAnalysisID. A zero or negative
                // client ID uses intNonDebtorsID instead.
                if (intClientID > 0)
                    objSQlComm.Parameters["@ANALYSISID"].Value = intAnalysisID;
                else
                    objSQlComm.Parameters["@ANALYSISID"].Value = intNonDebtorsID;
                // The control line carries the full gross as a debit and a fixed zero credit. For
                // example, a gross of 120.00 posts DEBIT 120.00 and CREDIT 0.00.
                objSQlComm.Parameters["@DEBIT"].Value = dblGrossAmount;
                objSQlComm.Parameters["@CREDIT"].Value = 0.00;
                objSQlComm.Parameters["@NARRATION"].Value = strNarration;
                objSQlComm.Parameters["@NETAMOUNT"].Value = dblNetAmount;
                objSQlComm.Parameters["@GROSSAMOUNT"].Value = dblGrossAmount;
                objSQlComm.Parameters["@VATAMOUNT"].Value = dblVATAmount;
                objSQlComm.Parameters["@BALANCE"].Value = dblBalanceAmount;
                objSQlComm.Parameters["@YEARFLAG"].Value = strYearFlag;
                objSQlComm.Parameters["@RECONCILED"].Value = Reconciled;
                // Convert.ToDateTime(null) yields DateTime.MinValue, so an unset ReconcileDate is
                // stored as SQL NULL rather than as that minimum date.
                if (ReconcileDate != Convert.ToDateTime(null))
                    objSQlComm.Parameters["@RECONCILEDATE"].Value = ReconcileDate;
                else
                    objSQlComm.Parameters["@RECONCILEDATE"].Value = DBNull.Value;
                objSQlComm.Parameters["@CREATEDBY"].Value = intUserID;
                // Both the creation and last-change stamps take the local clock at insert time and
                // the same intUserID.
                objSQlComm.Parameters["@CREATEDON"].Value = DateTime.Now;
                objSQlComm.Parameters["@LASTCHANGEDBY"].Value = intUserID;
                objSQlComm.Parameters["@LASTCHANGEDON"].Value = DateTime.Now;

                // The insert executes before the balance update. If the update then fails, this
                // row has already been sent on the command's connection and transaction.
                objSQlComm.ExecuteNonQuery();

                //update nominal account balance record
                if (boolRelateUser == true)
                {
                    // The balance update is skipped when boolRelateUser is false, when intPeriodNo
                    // is 9999, or when strYearFlag is "L". Otherwise it is passed 0.00 together
                    // with the receipt's gross.
                    if (intPeriodNo != 9999 && strYearFlag !="L")
                        Functions.UpdateNomAnalBalance(objSQlComm, intNominalID, 0.00, dblGrossAmount);
                }
                return true;
            }
            catch (SqlException sqlEx)
            {
                // ErrorMsg receives the full exception text, not just its message. The command is
                // disposed here, so a caller must not reuse it after a false result.
                ErrorMsg = sqlEx.ToString();
                objSQlComm.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Inserts the same single control row as InsertSplitControl, adding ALLOCAMOUNT from
        /// dblAllocAmount, on a fresh command enlisted in SaveTran. The new command replaces
        /// whatever SaveComm held. Connection must therefore be open and SaveTran begun on it
        /// before this call, or the execute fails.
        /// </summary>
        public bool InsertSEPAControl()
        {
            // The placeholder text is replaced by the INSERT statement before anything executes.
            SaveComm = new SqlCommand(" ", Connection);
            SaveComm.Transaction = SaveTran;

            SaveComm.Parameters.Clear();
            try
            {
                String sqlCommText = "INSERT INTO JOURNAL(COSTCENTREID, TRANID, CLIENTID, JOBID, DOCNO, REFNO, PAYTYPE, DOCDATE, ";
                sqlCommText = sqlCommText + "TRANDATE, PERIODNO, TRANTYPE, TRANSUBTYPE, HEADERTOTAL, HEADERNARRATION, NOMINALID, ANALYSISID, ";
                sqlCommText = sqlCommText + "DEBIT, CREDIT, NARRATION, NETAMOUNT, GROSSAMOUNT, ALLOCAMOUNT, VATAMOUNT, BALANCE, YEARFLAG, ";
                sqlCommText = sqlCommText + "RECONCILED, RECONCILEDATE, CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON)";
                sqlCommText = sqlCommText + " VALUES ";
                sqlCommText = sqlCommText + "(@COSTCENTREID, @TRANID, @CLIENTID, @JOBID, @DOCNO, @REFNO, @PAYTYPE, @DOCDATE, @TRANDATE, @PERIODNO, ";
                sqlCommText = sqlCommText + "@TRANTYPE, @TRANSUBTYPE, @HEADERTOTAL, @HEADERNARRATION, @NOMINALID, @ANALYSISID, @DEBIT, @CREDIT, @NARRATION, ";
                sqlCommText = sqlCommText + "@NETAMOUNT, @GROSSAMOUNT, @ALLOCAMOUNT, @VATAMOUNT, @BALANCE, @YEARFLAG, @RECONCILED, @RECONCILEDATE,";

                sqlCommText = sqlCommText + "@CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON)";

                SaveComm.CommandText = sqlCommText;

                SaveComm.Parameters.Add(new SqlParameter("@COSTCENTREID", SqlDbType.Int));
                SaveComm.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
                SaveComm.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
                SaveComm.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
                SaveComm.Parameters.Add(new SqlParameter("@DocNO", SqlDbType.VarChar));
                SaveComm.Parameters.Add(new SqlParameter("@REFNO", SqlDbType.VarChar));
                SaveComm.Parameters.Add(new SqlParameter("@PayType", SqlDbType.VarChar));
                SaveComm.Parameters.Add(new SqlParameter("@DOCDATE", SqlDbType.DateTime));
                SaveComm.Parameters.Add(new SqlParameter("@TRANDATE", SqlDbType.DateTime));
                SaveComm.Parameters.Add(new SqlParameter("@PERIODNO", SqlDbType.Int));
                SaveComm.Parameters.Add(new SqlParameter("@TRANTYPE", SqlDbType.VarChar));
                SaveComm.Parameters.Add(new SqlParameter("@TRANSUBTYPE", SqlDbType.VarChar));
                SaveComm.Parameters.Add(new SqlParameter("@HEADERTOTAL", SqlDbType.Decimal));
                SaveComm.Parameters.Add(new SqlParameter("@HEADERNARRATION", SqlDbType.VarChar));
                SaveComm.Parameters.Add(new SqlParameter("@NOMINALID", SqlDbType.Int));
                SaveComm.Parameters.Add(new SqlParameter("@ANALYSISID", SqlDbType.Int));
                SaveComm.Parameters.Add(new SqlParameter("@DEBIT", SqlDbType.Decimal));
                SaveComm.Parameters.Add(new SqlParameter("@CREDIT", SqlDbType.Decimal));
                SaveComm.Parameters.Add(new SqlParameter("@NARRATION", SqlDbType.VarChar));
                SaveComm.Parameters.Add(new SqlParameter("@NETAMOUNT", SqlDbType.Decimal));
                SaveComm.Parameters.Add(new SqlParameter("@GROSSAMOUNT", SqlDbType.Decimal));
                // ALLOCAMOUNT is the one column this insert writes beyond those of
                // InsertSplitControl.
                SaveComm.Parameters.Add(new SqlParameter("@ALLOCAMOUNT", SqlDbType.Decimal));
                SaveComm.Parameters.Add(new SqlParameter("@VATAMOUNT", SqlDbType.Decimal));
                SaveComm.Parameters.Add(new SqlParameter("@BALANCE", SqlDbType.Decimal));
                SaveComm.Parameters.Add(new SqlParameter("@RECONCILED", SqlDbType.VarChar));
                SaveComm.Parameters.Add(new SqlParameter("@RECONCILEDATE", SqlDbType.DateTime));
                SaveComm.Parameters.Add(new SqlParameter("@CREATEDBY", SqlDbType.Int));
                SaveComm.Parameters.Add(new SqlParameter("@CREATEDON", SqlDbType.DateTime));
                SaveComm.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", SqlDbType.Int));
                SaveComm.Parameters.Add(new SqlParameter("@LASTCHANGEDON", SqlDbType.DateTime));
                SaveComm.Parameters.Add(new SqlParameter("@YEARFLAG", SqlDbType.VarChar));

                // Same fallback as the other single-row insert: a zero cost centre becomes
                // intDefaultCostID, and the field keeps the new value.
                if (intCostCentreID == 0) intCostCentreID = intDefaultCostID;

                SaveComm.Parameters["@COSTCENTREID"].Value = intCostCentreID;
                SaveComm.Parameters["@TRANID"].Value = intTranID;
                SaveComm.Parameters["@CLIENTID"].Value = intClientID;
                SaveComm.Parameters["@JOBID"].Value = intJobID;
                SaveComm.Parameters["@DocNO"].Value = strDocNo;
                SaveComm.Parameters["@REFNO"].Value = strRefNo;
                SaveComm.Parameters["@PayType"].Value = strPayType;
                SaveComm.Parameters["@DOCDATE"].Value = dtDocDate;
                SaveComm.Parameters["@TRANDATE"].Value = dtTranDate;
                SaveComm.Parameters["@PERIODNO"].Value = intPeriodNo;
                SaveComm.Parameters["@TRANTYPE"].Value = "Receipt";
                SaveComm.Parameters["@TRANSUBTYPE"].Value = "Control";
                SaveComm.Parameters["@HEADERTOTAL"].Value = dblHeaderTotal;
                SaveComm.Parameters["@HEADERNARRATION"].Value = strHeaderNarration;
                SaveComm.Parameters["@NOMINALID"].Value = intNominalID;
                // Analysis ID rule as before: intAnalysisID when a client is set, intNonDebtorsID
                // otherwise.
                if (intClientID > 0)
                    SaveComm.Parameters["@ANALYSISID"].Value = intAnalysisID;
                else
                    SaveComm.Parameters["@ANALYSISID"].Value = intNonDebtorsID;
                SaveComm.Parameters["@DEBIT"].Value = dblGrossAmount;
                SaveComm.Parameters["@CREDIT"].Value = 0.00;
                SaveComm.Parameters["@NARRATION"].Value = strNarration;
                SaveComm.Parameters["@NETAMOUNT"].Value = dblNetAmount;
                SaveComm.Parameters["@GROSSAMOUNT"].Value = dblGrossAmount;
                SaveComm.Parameters["@ALLOCAMOUNT"].Value = dblAllocAmount;
                SaveComm.Parameters["@VATAMOUNT"].Value = dblVATAmount;
                SaveComm.Parameters["@BALANCE"].Value = dblBalanceAmount;
                SaveComm.Parameters["@YEARFLAG"].Value = strYearFlag;
                SaveComm.Parameters["@RECONCILED"].Value = Reconciled;
                // An unset ReconcileDate, equal to DateTime.MinValue, is written as NULL.
                if (ReconcileDate != Convert.ToDateTime(null))
                    SaveComm.Parameters["@RECONCILEDATE"].Value = ReconcileDate;
                else
                    SaveComm.Parameters["@RECONCILEDATE"].Value = DBNull.Value;
                SaveComm.Parameters["@CREATEDBY"].Value = intUserID;
                SaveComm.Parameters["@CREATEDON"].Value = DateTime.Now;
                SaveComm.Parameters["@LASTCHANGEDBY"].Value = intUserID;
                SaveComm.Parameters["@LASTCHANGEDON"].Value = DateTime.Now;

                // Executed within SaveTran, so the row stays subject to that transaction's later
                // commit or rollback.
                SaveComm.ExecuteNonQuery();

                //update nominal account balance record
                if (boolRelateUser == true)
                {
                    // Same balance-update conditions and arguments as InsertSplitControl, run on
                    // SaveComm.
                    if (intPeriodNo != 9999 && strYearFlag != "L")
                        Functions.UpdateNomAnalBalance(SaveComm, intNominalID, 0.00, dblGrossAmount);
                }
                return true;
            }
            catch (SqlException sqlEx)
            {
                // On a SqlException SaveComm is disposed while the field still refers to it, and
                // false is returned with ErrorMsg set.
                ErrorMsg = sqlEx.ToString();
                SaveComm.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Writes one control row per cost centre instead of one for the whole receipt. The split
        /// lines in dblSplitDataTable are summed by cost centre, and each total is inserted with
        /// the shared header values bound only once. Amounts in each row are divided by
        /// dblCurrencyFactor and rounded to two places. The caller's command is used and, on
        /// failure, disposed, as in InsertSplitControl.
        /// </summary>
        private bool InsertCostCentreSplitControl(SqlCommand objSQlComm)
        {
            objSQlComm.Parameters.Clear();
            try
            {
                String sqlCommText = "INSERT INTO JOURNAL(COSTCENTREID, TRANID, CLIENTID, JOBID, DocNO, REFNO, PayType, ";
                sqlCommText = sqlCommText + "DOCDATE, TRANDATE, PERIODNO, TRANTYPE, TRANSUBTYPE, HEADERTOTAL, HEADERNARRATION, ";
                sqlCommText = sqlCommText + "NOMINALID, ANALYSISID, DEBIT, CREDIT, NARRATION, ";
                sqlCommText = sqlCommText + "NETAMOUNT, GROSSAMOUNT, VATAMOUNT, BALANCE,RECONCILED,RECONCILEDATE, ";
                sqlCommText = sqlCommText + "YEARFLAG, CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON)";
                sqlCommText = sqlCommText + " VALUES ";
                sqlCommText = sqlCommText + "(@COSTCENTREID, @TRANID, @CLIENTID, @JOBID, @DocNO, @REFNO, @PayType, ";
                sqlCommText = sqlCommText + "@DOCDATE, @TRANDATE, @PERIODNO, @TRANTYPE, @TRANSUBTYPE, @HEADERTOTAL, @HEADERNARRATION, ";
                sqlCommText = sqlCommText + "@NOMINALID, @ANALYSISID, @DEBIT, @CREDIT, @NARRATION, ";
                sqlCommText = sqlCommText + "@NETAMOUNT, @GROSSAMOUNT, @VATAMOUNT, @BALANCE,@RECONCILED,@RECONCILEDATE, ";
                sqlCommText = sqlCommText + "@YEARFLAG, @CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON)";

                objSQlComm.CommandText = sqlCommText;

                objSQlComm.Parameters.Add(new SqlParameter("@COSTCENTREID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@DocNO", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@REFNO", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@PayType", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@DOCDATE", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@TRANDATE", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@PERIODNO", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@TRANTYPE", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@TRANSUBTYPE", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@HEADERTOTAL", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@HEADERNARRATION", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@NOMINALID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@ANALYSISID", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@DEBIT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@CREDIT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@NARRATION", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@NETAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@GROSSAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@VATAMOUNT", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@BALANCE", SqlDbType.Decimal));
                objSQlComm.Parameters.Add(new SqlParameter("@YEARFLAG", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@RECONCILED", SqlDbType.VarChar));
                objSQlComm.Parameters.Add(new SqlParameter("@RECONCILEDATE", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@CREATEDBY", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@CREATEDON", SqlDbType.DateTime));
                objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", SqlDbType.Int));
                objSQlComm.Parameters.Add(new SqlParameter("@LASTCHANGEDON", SqlDbType.DateTime));


                // Values shared by every cost-centre row are bound once here. COSTCENTREID, DEBIT,
                // NETAMOUNT, VATAMOUNT and GROSSAMOUNT are set per row inside the insert loop
                // below, and intCostCentreID is not consulted.
                objSQlComm.Parameters["@TRANID"].Value = intTranID;
                objSQlComm.Parameters["@CLIENTID"].Value = intClientID;
                objSQlComm.Parameters["@JOBID"].Value = intJobID;
                objSQlComm.Parameters["@DocNO"].Value = strDocNo;
                objSQlComm.Parameters["@REFNO"].Value = strRefNo;
                objSQlComm.Parameters["@PayType"].Value = strPayType;
                objSQlComm.Parameters["@DOCDATE"].Value = dtDocDate;
                objSQlComm.Parameters["@TRANDATE"].Value = dtTranDate;
                objSQlComm.Parameters["@PERIODNO"].Value = intPeriodNo;
                objSQlComm.Parameters["@TRANTYPE"].Value = "Receipt";
                objSQlComm.Parameters["@TRANSUBTYPE"].Value = "Control";
                objSQlComm.Parameters["@HEADERTOTAL"].Value = dblHeaderTotal;
                objSQlComm.Parameters["@HEADERNARRATION"].Value = strHeaderNarration;
                objSQlComm.Parameters["@NOMINALID"].Value = intNominalID;
                if (intClientID > 0)
                    objSQlComm.Parameters["@ANALYSISID"].Value = intAnalysisID;
                else
                    objSQlComm.Parameters["@ANALYSISID"].Value = intNonDebtorsID;
                // CREDIT is zero on every row, as in the single-row inserts.
                objSQlComm.Parameters["@CREDIT"].Value = 0.00;
                objSQlComm.Parameters["@NARRATION"].Value = strNarration;
                objSQlComm.Parameters["@BALANCE"].Value = dblBalanceAmount;
                objSQlComm.Parameters["@YEARFLAG"].Value = strYearFlag;
                objSQlComm.Parameters["@RECONCILED"].Value = Reconciled;
                if (ReconcileDate != Convert.ToDateTime(null))
                    objSQlComm.Parameters["@RECONCILEDATE"].Value = ReconcileDate;
                else
                    objSQlComm.Parameters["@RECONCILEDATE"].Value = DBNull.Value;
                objSQlComm.Parameters["@CREATEDBY"].Value = intUserID;
                objSQlComm.Parameters["@CREATEDON"].Value = DateTime.Now;
                objSQlComm.Parameters["@LASTCHANGEDBY"].Value = intUserID;
                objSQlComm.Parameters["@LASTCHANGEDON"].Value = DateTime.Now;

                // Working table of per-cost-centre totals. It holds one row per distinct COSTID,
                // with the summed GROSS and VAT stored as doubles.
                DataTable dt = new DataTable();
                dt.Columns.Add("COSTID", System.Type.GetType("System.Int32"));
                dt.Columns.Add("GROSS", System.Type.GetType("System.Double"));
                dt.Columns.Add("VAT", System.Type.GetType("System.Double"));

                int intIndex = 0;

                // Split lines are read in ascending COSTCENTREID order, so totals are created, and
                // later inserted, in that order. For example, lines (3, 120, 20), (0, 50, 0) and
                // (3, 60, 10) become dt rows (0, 50, 0) and (3, 180, 30).
                foreach (DataRow dr in dblSplitDataTable.Select("", "COSTCENTREID ASC"))
                {
                    double dblRowNet = 0.00;
                    double dblRowVAT = 0.00;
                    int intCostID = 0;
                    // Null cells convert to an empty string, so empty or null GROSS, VATAmt or
                    // COSTCENTREID cells leave their value at the default of zero.
                    if (dr["GROSS"].ToString() != "")
                        dblRowNet = SetDoubleValue(dr["GROSS"]);
                    if (dr["VATAmt"].ToString() != "")
                        dblRowVAT = SetDoubleValue(dr["VATAmt"]);
                    if (dr["COSTCENTREID"].ToString() != "")
                        intCostID = SetIntegerValue(dr["COSTCENTREID"]);

                    // Lines with a zero gross are left out entirely, even when their VAT is
                    // non-zero. A cost centre made up only of such lines therefore gets no journal
                    // row.
                    if (dblRowNet != 0.00)
                    {
                        // GetDataIndex looks up intCostID in dt. A negative result is treated as
                        // meaning the cost centre has no total row yet.
                        intIndex = GetDataIndex(dt, intCostID);
                        //add to existing costcentre total or create new
                        if (intIndex < 0)
                        {
                            dt.Rows.Add(new object[] { intCostID, dblRowNet, dblRowVAT });
                        }
                        else
                        {
                            // Running totals are written back into the existing row, so repeated
                            // cost centres add up instead of producing extra rows.
                            dt.Rows[intIndex]["GROSS"] = (SetDoubleValue(dt.Rows[intIndex]["GROSS"].ToString()) + dblRowNet);
                            dt.Rows[intIndex]["VAT"] = (SetDoubleValue(dt.Rows[intIndex]["VAT"].ToString()) + dblRowVAT);
                        }
                    }
                }

                foreach (DataRow dr in dt.Rows)
                {
                    // A cost centre of zero, including a blank one in the split data, is posted to
                    // intDefaultCostID. Totals grouped under 0 and under the default's own ID
                    // still remain two separate rows.
                    if (SetIntegerValue(dr["COSTID"].ToString()) == 0)
                    {
                        objSQlComm.Parameters["@COSTCENTREID"].Value = intDefaultCostID;
                    }
                    else
                    {
                        objSQlComm.Parameters["@COSTCENTREID"].Value = SetIntegerValue(dr["COSTID"].ToString());
                    }
                    // Each amount is divided by dblCurrencyFactor and rounded to two places. DEBIT
                    // and GROSSAMOUNT are the same figure, and NETAMOUNT is gross minus VAT. With
                    // a factor of 2 and totals of 180 gross and 30 VAT, this gives DEBIT 90.00,
                    // NETAMOUNT 75.00, VATAMOUNT 15.00 and GROSSAMOUNT 90.00.
                    objSQlComm.Parameters["@DEBIT"].Value = Round((SetDoubleValue(dr["GROSS"].ToString()) / dblCurrencyFactor), 2);
                    objSQlComm.Parameters["@NETAMOUNT"].Value = Round(((SetDoubleValue(dr["GROSS"].ToString()) - SetDoubleValue(dr["VAT"].ToString())) / dblCurrencyFactor), 2);
                    objSQlComm.Parameters["@VATAMOUNT"].Value = Round((SetDoubleValue(dr["VAT"].ToString()) / dblCurrencyFactor), 2);
                    objSQlComm.Parameters["@GROSSAMOUNT"].Value = Round((SetDoubleValue(dr["GROSS"].ToString()) / dblCurrencyFactor), 2);
                    // The same command and parameter set are executed once per total, with only
                    // the five per-row values changed between runs.
                    objSQlComm.ExecuteNonQuery();
                }
                dt.Dispose();

                //update nominal account balance record
                if (boolRelateUser == true)
                {
                    // The balance update runs once, after all rows are inserted, using
                    // dblGrossAmount as held on the object rather than the per-row totals. The
                    // conditions are the same as in the single-row inserts.
                    if (intPeriodNo != 9999 && strYearFlag != "L")
                        Functions.UpdateNomAnalBalance(objSQlComm, intNominalID, 0.00, dblGrossAmount);
                }
                return true;
            }
            catch (SqlException sqlEx)
            {
                // On a SqlException, rows inserted by earlier loop passes have already executed.
                // The command is disposed and false returned with ErrorMsg set.
                ErrorMsg = sqlEx.ToString();
                objSQlComm.Dispose();
                return false;
            }
        }
    }
}
