/*
 * Posts a sales credit note to the JOURNAL table as up to three rows, all through one SqlCommand
 * bound to Connection and the shared SQLTran transaction. In Add mode a "Master Control" row
 * credits SalesControlID with the gross amount, and its new identity is read back into ID. Unless
 * the posting is split, a "VAT" row and an "Analysis" row follow, debiting VATControlID and
 * AnalysisID. In Edit mode DeleteBill and UpdateBill run first, and only the VAT and Analysis rows
 * can be written here. A SqlException rolls back SQLTran and makes the method return false.
 */
namespace VelroZo {
    using System;
    using System.Data.SqlClient;
    public partial class BillCreditNotePosting {
        /// <summary>
        /// Returns true once every insert for the mode has run, and false only after a
        /// SqlException, which is caught and rolled back. Other exception types are not caught and
        /// pass to the caller. bolSplit decides two things: whether the control row carries
        /// AnalysisID and the VAT fields or zeros and blanks, and whether the VAT and Analysis rows
        /// are written at all.
        /// </summary>
        public bool InsertJournal(bool bolSplit) {
            // In Edit mode DeleteBill runs before UpdateBill, and both run before any insert. The
            // Add-only blocks below are then skipped, so no control row is inserted, intControlID
            // stays 0 and ID is left unchanged.
            if ((strAddEditMode == "Edit")) {
                DeleteBill();
                UpdateBill(bolSplit);
            }
            // The class's own VAT fields are zeroed here, not just the parameters, so every row
            // built below sees zero VAT. For example, NetAmount 100 with hidden VAT gives a
            // control credit of 100 and a VAT row debit of 0.
            if (boolHideVAT) {
                VATID = 0;
                VATCode = "";
                VATAmount = 0;
                VATRate = 0;
                VATRefID = 0;
                VATControlID = 0;
            }
            // intControlID is only set by the Add-mode control insert, and it is only read again
            // in the Add-mode lookup at the end.
            SqlCommand objCommand = default(SqlCommand);
            int intControlID = 0;
            try {
                // One INSERT text is built and reused for every row. Between executions only the
                // parameter values change, and any value a later row does not set keeps what the
                // previous row gave it.
                string strSQL = "INSERT INTO JOURNAL(TRANID, CLIENTID, JOBID, DocNO,";
                strSQL = (strSQL + "REFNO, TRANDATE, PERIODNO, TRANTYPE, TRANSUBTYPE,");
                strSQL = (strSQL + "NOMINALID, ANALYSISID, DEBIT, CREDIT, VATAMOUNT, ALLOCAMOUNT,");
                strSQL = (strSQL + "NARRATION, VATID, VATCODE, VATRATE, NETAMOUNT,");
                strSQL = (strSQL + "GROSSAMOUNT, BALANCE,PROFORMABILL,IGNOREWIP,CurrentStatus,DraftedByID,DraftDate,ReviewedByID,ReviewDate,ApprovedByID,ApproveDate,SignOffByID,SignOffDate,PartnerID,ManagerID,LeadStaffID,");
                strSQL = (strSQL + "FIXEDBILL, COSTCENTREID, TEMPLATEID, CREATEDBY, CREATEDON,YEARFLAG,CONVERSIONRATE,VATDATE)");
                strSQL = (strSQL + " VALUES ");
                strSQL = (strSQL + "(@TRANID, @CLIENTID, @JOBID, @DocNO,");
                strSQL = (strSQL + "@REFNO, @TRANDATE, @PERIODNO, @TRANTYPE, @TRANSUBTYPE,");
                strSQL = (strSQL + "@NOMINALID, @ANALYSISID, @DEBIT, @CREDIT,");
                strSQL = (strSQL + "@VATAMOUNT, @ALLOCAMOUNT, @NARRATION, @VATID, @VATCODE, @VATRATE,");
                strSQL = (strSQL + "@NETAMOUNT, @GROSSAMOUNT, @BALANCE,@PROFORMABILL,@IGNOREWIP,@CurrentStatus,@DraftedByID,@DraftDate,@ReviewedByID,@ReviewDate,@ApprovedByID,@ApproveDate,@SignOffByID,@SignOffDate,@PartnerID,@ManagerID,@LeadStaffID,");
                strSQL = (strSQL + "@FIXEDBILL, @COSTCENTREID, @TEMPLATEID, @CREATEDBY, @CREATEDON,@YEARFLAG,@CONVERSIONRATE,@VATDATE)");
                // Attaching SQLTran puts every insert in the same transaction, and that is the
                // transaction the catch block rolls back.
                objCommand = new SqlCommand(strSQL, Connection);
                objCommand.Transaction = SQLTran;
                // The parameters are matched by name, so the order they are added in does not have
                // to follow the column list. Every placeholder in the VALUES clause needs a
                // parameter here, or execution fails.
                objCommand.Parameters.Add(new SqlParameter("@TRANID", System.Data.SqlDbType.Int));
                objCommand.Parameters.Add(new SqlParameter("@CLIENTID", System.Data.SqlDbType.Int));
                objCommand.Parameters.Add(new SqlParameter("@JOBID", System.Data.SqlDbType.Int));
                objCommand.Parameters.Add(new SqlParameter("@DocNO", System.Data.SqlDbType.VarChar));
                objCommand.Parameters.Add(new SqlParameter("@REFNO", System.Data.SqlDbType.VarChar));
                objCommand.Parameters.Add(new SqlParameter("@TRANDATE", System.Data.SqlDbType.DateTime));
                objCommand.Parameters.Add(new SqlParameter("@PERIODNO", System.Data.SqlDbType.Int));
                objCommand.Parameters.Add(new SqlParameter("@TRANTYPE", System.Data.SqlDbType.VarChar));
                objCommand.Parameters.Add(new SqlParameter("@TRANSUBTYPE", System.Data.SqlDbType.VarChar));
                objCommand.Parameters.Add(new SqlParameter("@NOMINALID", System.Data.SqlDbType.Int));
                objCommand.Parameters.Add(new SqlParameter("@ANALYSISID", System.Data.SqlDbType.Int));
                objCommand.Parameters.Add(new SqlParameter("@COSTCENTREID", System.Data.SqlDbType.Int));
                objCommand.Parameters.Add(new SqlParameter("@DEBIT", System.Data.SqlDbType.Decimal));
                objCommand.Parameters.Add(new SqlParameter("@CREDIT", System.Data.SqlDbType.Decimal));
                objCommand.Parameters.Add(new SqlParameter("@NARRATION", System.Data.SqlDbType.VarChar));
                objCommand.Parameters.Add(new SqlParameter("@VATAMOUNT", System.Data.SqlDbType.Decimal));
                objCommand.Parameters.Add(new SqlParameter("@VATID", System.Data.SqlDbType.Int));
                objCommand.Parameters.Add(new SqlParameter("@VATCODE", System.Data.SqlDbType.VarChar));
                objCommand.Parameters.Add(new SqlParameter("@VATRATE", System.Data.SqlDbType.Decimal));
                objCommand.Parameters.Add(new SqlParameter("@NETAMOUNT", System.Data.SqlDbType.Decimal));
                objCommand.Parameters.Add(new SqlParameter("@GROSSAMOUNT", System.Data.SqlDbType.Decimal));
                objCommand.Parameters.Add(new SqlParameter("@BALANCE", System.Data.SqlDbType.Decimal));
                objCommand.Parameters.Add(new SqlParameter("@ALLOCAMOUNT", System.Data.SqlDbType.Decimal));
                objCommand.Parameters.Add(new SqlParameter("@PROFORMABILL", System.Data.SqlDbType.VarChar));
                objCommand.Parameters.Add(new SqlParameter("@IGNOREWIP", System.Data.SqlDbType.VarChar));
                objCommand.Parameters.Add(new SqlParameter("@CurrentStatus", System.Data.SqlDbType.VarChar));
                objCommand.Parameters.Add(new SqlParameter("@DraftedByID", System.Data.SqlDbType.Int));
                objCommand.Parameters.Add(new SqlParameter("@DraftDate", System.Data.SqlDbType.DateTime));
                objCommand.Parameters.Add(new SqlParameter("@ReviewedByID", System.Data.SqlDbType.Int));
                objCommand.Parameters.Add(new SqlParameter("@ReviewDate", System.Data.SqlDbType.DateTime));
                objCommand.Parameters.Add(new SqlParameter("@ApprovedByID", System.Data.SqlDbType.Int));
                objCommand.Parameters.Add(new SqlParameter("@ApproveDate", System.Data.SqlDbType.DateTime));
                objCommand.Parameters.Add(new SqlParameter("@SignOffByID", System.Data.SqlDbType.Int));
                objCommand.Parameters.Add(new SqlParameter("@SignOffDate", System.Data.SqlDbType.DateTime));
                objCommand.Parameters.Add(new SqlParameter("@PartnerID", System.Data.SqlDbType.Int));
                objCommand.Parameters.Add(new SqlParameter("@ManagerID", System.Data.SqlDbType.Int));
                objCommand.Parameters.Add(new SqlParameter("@LeadStaffID", System.Data.SqlDbType.Int));
                objCommand.Parameters.Add(new SqlParameter("@FIXEDBILL", System.Data.SqlDbType.VarChar));
                objCommand.Parameters.Add(new SqlParameter("@TEMPLATEID", System.Data.SqlDbType.Int));
                objCommand.Parameters.Add(new SqlParameter("@CREATEDBY", System.Data.SqlDbType.Int));
                objCommand.Parameters.Add(new SqlParameter("@CREATEDON", System.Data.SqlDbType.DateTime));
                objCommand.Parameters.Add(new SqlParameter("@YEARFLAG", System.Data.SqlDbType.VarChar));
                objCommand.Parameters.Add(new SqlParameter("@CONVERSIONRATE", System.Data.SqlDbType.Decimal));
                objCommand.Parameters.Add(new SqlParameter("@VATDATE", System.Data.SqlDbType.DateTime));
                // A CreatedBy of zero or less marks a new entry, stamped with the current UserID
                // and the local time. Otherwise the stored CreatedBy and CreatedOn are written
                // back unchanged.
                if ((CreatedBy <= 0)) {
                    objCommand.Parameters["@CREATEDBY"].Value = UserID;
                    objCommand.Parameters["@CREATEDON"].Value = System.DateTime.Now;
                }
                else {
                    objCommand.Parameters["@CREATEDBY"].Value = CreatedBy;
                    objCommand.Parameters["@CREATEDON"].Value = CreatedOn;
                }
                // An empty ProformaBill or IgnoreWIP is replaced by "No" on the field itself, so
                // the default stays in place after this call returns.
                if ((ProformaBill == "")) {
                    ProformaBill = "No";
                }
                objCommand.Parameters["@PROFORMABILL"].Value = ProformaBill;
                if ((IgnoreWIP == "")) {
                    IgnoreWIP = "No";
                }
                objCommand.Parameters["@IGNOREWIP"].Value = IgnoreWIP;
                objCommand.Parameters["@CurrentStatus"].Value = CurrentStatus;
                objCommand.Parameters["@DraftedByID"].Value = DraftedByID;
                // A date whose year is 1 is the default DateTime value and is stored as NULL. The
                // review, approval and sign-off dates below follow the same rule.
                if ((DraftDate.Year == 1)) {
                    objCommand.Parameters["@DraftDate"].Value = System.DBNull.Value;
                }
                else {
                    objCommand.Parameters["@DraftDate"].Value = DraftDate;
                }
                objCommand.Parameters["@ReviewedByID"].Value = ReviewedByID;
                if ((ReviewDate.Year == 1)) {
                    objCommand.Parameters["@ReviewDate"].Value = System.DBNull.Value;
                }
                else {
                    objCommand.Parameters["@ReviewDate"].Value = ReviewDate;
                }
                objCommand.Parameters["@ApprovedByID"].Value = ApprovedByID;
                if ((ApproveDate.Year == 1)) {
                    objCommand.Parameters["@ApproveDate"].Value = System.DBNull.Value;
                }
                else {
                    objCommand.Parameters["@ApproveDate"].Value = ApproveDate;
                }
                objCommand.Parameters["@SignOffByID"].Value = SignOffByID;
                if ((SignOffDate.Year == 1)) {
                    objCommand.Parameters["@SignOffDate"].Value = System.DBNull.Value;
                }
                else {
                    objCommand.Parameters["@SignOffDate"].Value = SignOffDate;
                }
                objCommand.Parameters["@PartnerID"].Value = PartnerID;
                objCommand.Parameters["@ManagerID"].Value = ManagerID;
                objCommand.Parameters["@LeadStaffID"].Value = LeadStaffID;
                // These are the control row's values. The VAT and Analysis rows overwrite
                // COSTCENTREID with CostCentreID, and they overwrite VATDATE only when dtVATDate
                // is set.
                objCommand.Parameters["@COSTCENTREID"].Value = 0;
                objCommand.Parameters["@VATDATE"].Value = System.DBNull.Value;
                if ((strAddEditMode == "Add")) {
                    objCommand.Parameters["@TRANID"].Value = TranID;
                    objCommand.Parameters["@CLIENTID"].Value = ClientID;
                    // When IsJobSplitted is true, JOBID is written as 0 instead of JobID. The same
                    // choice is made again for the VAT and Analysis rows.
                    if (IsJobSplitted) {
                        objCommand.Parameters["@JOBID"].Value = 0;
                    }
                    else {
                        objCommand.Parameters["@JOBID"].Value = JobID;
                    }
                    objCommand.Parameters["@DocNO"].Value = DocNo;
                    objCommand.Parameters["@REFNO"].Value = RefNo;
                    objCommand.Parameters["@TRANDATE"].Value = TranDate;
                    objCommand.Parameters["@PERIODNO"].Value = PeriodNo;
                    objCommand.Parameters["@TRANTYPE"].Value = "Sales Credit Note";
                    objCommand.Parameters["@TRANSUBTYPE"].Value = "Master Control";
                    objCommand.Parameters["@NOMINALID"].Value = SalesControlID;
                    // A split posting leaves the control row without an analysis code, so
                    // ANALYSISID is 0.
                    if ((bolSplit == false)) {
                        objCommand.Parameters["@ANALYSISID"].Value = AnalysisID;
                    }
                    else {
                        objCommand.Parameters["@ANALYSISID"].Value = 0;
                    }
                    objCommand.Parameters["@DEBIT"].Value = 0;
                    // The control row credits the gross amount. With NetAmount 100 and VATAmount
                    // 20, the credit is 120.
                    objCommand.Parameters["@CREDIT"].Value = (NetAmount + VATAmount);
                    objCommand.Parameters["@VATAMOUNT"].Value = VATAmount;
                    // Narration is cut to its first 2048 characters. A 3000-character narration is
                    // stored as characters 0 to 2047.
                    if ((Narration.Length > 2048)) {
                        objCommand.Parameters["@NARRATION"].Value = Narration.Substring(0, 2048);
                    }
                    else {
                        objCommand.Parameters["@NARRATION"].Value = Narration;
                    }
                    // On a split posting the control row has no VAT id, code or rate. The
                    // VATAMOUNT column above still carries VATAmount.
                    if ((bolSplit == false)) {
                        objCommand.Parameters["@VATID"].Value = VATID;
                        objCommand.Parameters["@VATCODE"].Value = VATCode;
                        objCommand.Parameters["@VATRATE"].Value = VATRate;
                    }
                    else {
                        objCommand.Parameters["@VATID"].Value = 0;
                        objCommand.Parameters["@VATCODE"].Value = "";
                        objCommand.Parameters["@VATRATE"].Value = 0;
                    }
                    objCommand.Parameters["@NETAMOUNT"].Value = NetAmount;
                    objCommand.Parameters["@GROSSAMOUNT"].Value = (NetAmount + VATAmount);
                    objCommand.Parameters["@BALANCE"].Value = (NetAmount + VATAmount);
                    // The allocation is stored with its sign reversed, so a dblAllocAmount of 50
                    // is written as -50. The VAT and Analysis rows store 0.
                    objCommand.Parameters["@ALLOCAMOUNT"].Value = (-1 * dblAllocAmount);
                    objCommand.Parameters["@FIXEDBILL"].Value = FixedBill;
                    objCommand.Parameters["@TEMPLATEID"].Value = TemplateID;
                    objCommand.Parameters["@YEARFLAG"].Value = YearFlag;
                    objCommand.Parameters["@CONVERSIONRATE"].Value = ConversionRate;
                    // The identity query is appended to this one execution, so ExecuteScalar
                    // returns the ID of the control row just inserted.
                    objCommand.CommandText = (strSQL + "; SELECT CAST(SCOPE_IDENTITY() AS INT)");
                    intControlID = System.Convert.ToInt32(objCommand.ExecuteScalar());
                    // The plain INSERT text is restored so the VAT and Analysis executions below
                    // do not also run the identity query.
                    objCommand.CommandText = strSQL;
                }
                // The non-split path adds two debit rows that balance the control credit. Each
                // field is set again, because the command still holds the previous row's values.
                if ((bolSplit == false)) {
                    objCommand.Parameters["@TRANID"].Value = TranID;
                    objCommand.Parameters["@CLIENTID"].Value = ClientID;
                    if (IsJobSplitted) {
                        objCommand.Parameters["@JOBID"].Value = 0;
                    }
                    else {
                        objCommand.Parameters["@JOBID"].Value = JobID;
                    }
                    objCommand.Parameters["@DocNO"].Value = DocNo;
                    objCommand.Parameters["@REFNO"].Value = RefNo;
                    objCommand.Parameters["@TRANDATE"].Value = TranDate;
                    objCommand.Parameters["@PERIODNO"].Value = PeriodNo;
                    objCommand.Parameters["@TRANTYPE"].Value = "Sales Credit Note";
                    objCommand.Parameters["@TRANSUBTYPE"].Value = "VAT";
                    // The VAT row posts to VATControlID and records SalesControlID as its
                    // ANALYSISID.
                    objCommand.Parameters["@NOMINALID"].Value = VATControlID;
                    objCommand.Parameters["@ANALYSISID"].Value = SalesControlID;
                    objCommand.Parameters["@COSTCENTREID"].Value = CostCentreID;
                    // The VAT row debits only the VAT. With 100 net and 20 VAT it debits 20, and
                    // GROSSAMOUNT and BALANCE still show 120.
                    objCommand.Parameters["@DEBIT"].Value = VATAmount;
                    objCommand.Parameters["@CREDIT"].Value = 0;
                    objCommand.Parameters["@VATAMOUNT"].Value = VATAmount;
                    if ((Narration.Length > 2048)) {
                        objCommand.Parameters["@NARRATION"].Value = Narration.Substring(0, 2048);
                    }
                    else {
                        objCommand.Parameters["@NARRATION"].Value = Narration;
                    }
                    objCommand.Parameters["@VATID"].Value = VATID;
                    objCommand.Parameters["@VATCODE"].Value = VATCode;
                    objCommand.Parameters["@VATRATE"].Value = VATRate;
                    objCommand.Parameters["@NETAMOUNT"].Value = NetAmount;
                    objCommand.Parameters["@GROSSAMOUNT"].Value = (NetAmount + VATAmount);
                    objCommand.Parameters["@BALANCE"].Value = (NetAmount + VATAmount);
                    objCommand.Parameters["@ALLOCAMOUNT"].Value = 0;
                    objCommand.Parameters["@FIXEDBILL"].Value = "";
                    objCommand.Parameters["@TEMPLATEID"].Value = 0;
                    objCommand.Parameters["@YEARFLAG"].Value = YearFlag;
                    objCommand.Parameters["@CONVERSIONRATE"].Value = ConversionRate;
                    // Convert.ToDateTime(null) gives the default DateTime, so VATDate is written
                    // only when dtVATDate holds a real date. Otherwise the parameter keeps its
                    // current value, which is DBNull on the first row.
                    if ((dtVATDate != System.Convert.ToDateTime(null))) {
                        objCommand.Parameters["@VATDATE"].Value = VATDate;
                    }
                    // Writes the VAT row. The same parameter set is then refilled for the Analysis
                    // row.
                    objCommand.ExecuteNonQuery();
                    objCommand.Parameters["@TRANID"].Value = TranID;
                    objCommand.Parameters["@CLIENTID"].Value = ClientID;
                    if (IsJobSplitted) {
                        objCommand.Parameters["@JOBID"].Value = 0;
                    }
                    else {
                        objCommand.Parameters["@JOBID"].Value = JobID;
                    }
                    objCommand.Parameters["@DocNO"].Value = DocNo;
                    objCommand.Parameters["@REFNO"].Value = RefNo;
                    objCommand.Parameters["@TRANDATE"].Value = TranDate;
                    objCommand.Parameters["@PERIODNO"].Value = PeriodNo;
                    objCommand.Parameters["@TRANTYPE"].Value = "Sales Credit Note";
                    // The Analysis row posts to AnalysisID and again records SalesControlID as
                    // ANALYSISID.
                    objCommand.Parameters["@TRANSUBTYPE"].Value = "Analysis";
                    objCommand.Parameters["@NOMINALID"].Value = AnalysisID;
                    objCommand.Parameters["@ANALYSISID"].Value = SalesControlID;
                    objCommand.Parameters["@COSTCENTREID"].Value = CostCentreID;
                    // Debiting NetAmount here completes the balance. With 100 net and 20 VAT, the
                    // debits are 20 plus 100, which equals the control credit of 120.
                    objCommand.Parameters["@DEBIT"].Value = NetAmount;
                    objCommand.Parameters["@CREDIT"].Value = 0;
                    objCommand.Parameters["@VATAMOUNT"].Value = VATAmount;
                    // The Analysis row takes its text from SplitNarration, not Narration, and cuts
                    // it at 2048 characters in the same way.
                    if ((SplitNarration.Length > 2048)) {
                        objCommand.Parameters["@NARRATION"].Value = SplitNarration.Substring(0, 2048);
                    }
                    else {
                        objCommand.Parameters["@NARRATION"].Value = SplitNarration;
                    }
                    objCommand.Parameters["@VATID"].Value = VATID;
                    objCommand.Parameters["@VATCODE"].Value = VATCode;
                    objCommand.Parameters["@VATRATE"].Value = VATRate;
                    objCommand.Parameters["@NETAMOUNT"].Value = NetAmount;
                    objCommand.Parameters["@GROSSAMOUNT"].Value = (NetAmount + VATAmount);
                    objCommand.Parameters["@BALANCE"].Value = (NetAmount + VATAmount);
                    objCommand.Parameters["@ALLOCAMOUNT"].Value = 0;
                    objCommand.Parameters["@FIXEDBILL"].Value = "";
                    objCommand.Parameters["@TEMPLATEID"].Value = 0;
                    objCommand.Parameters["@YEARFLAG"].Value = YearFlag;
                    objCommand.Parameters["@CONVERSIONRATE"].Value = ConversionRate;
                    // This is the same date check as on the VAT row, so both rows get the same
                    // VATDATE.
                    if ((dtVATDate != System.Convert.ToDateTime(null))) {
                        objCommand.Parameters["@VATDATE"].Value = VATDate;
                    }
                    objCommand.ExecuteNonQuery();
                }
                // The new control line's ID is recovered from the identity produced by this
                // command's own control insert, so rows added by other sessions are not picked up.
                if ((strAddEditMode == "Add")) {
                    // The insert parameters are cleared and replaced by the single one the SELECT
                    // that follows takes.
                    objCommand.Parameters.Clear();
                    // Clearing the insert parameters earlier means only @CONTROLID is sent with
                    // the lookup.
                    objCommand.Parameters.Add(new SqlParameter("@CONTROLID", System.Data.SqlDbType.Int));
                    objCommand.Parameters["@CONTROLID"].Value = intControlID;
                    int intMax = 0;
                    strSQL = "";
                    strSQL = "SELECT MAX(ID) AS MAXID FROM JOURNAL WHERE ";
                    strSQL = (strSQL + "TRANTYPE = \'Sales Credit Note\' AND TRANSUBTYPE=\'Master Control\' AND ID = @CONTROLID");
                    objCommand.CommandText = strSQL;
                    SqlDataReader objReader = null;
                    objReader = objCommand.ExecuteReader();
                    // Each row read overwrites intMax, so it ends with the last MAXID returned, or
                    // 0 if no row is read.
                    while (objReader.Read()) {
                        intMax = int.Parse(objReader["MAXID"].ToString());
                    }
                    // ID receives the control row's identity, which links later work to this
                    // credit note.
                    ID = intMax;
                    objReader.Close();
                }
                return true;
            }
            catch (SqlException e) {
                ErrorMsg = e.ToString();
                SQLTran.Rollback();
                objCommand.Dispose();
                return false;
            }
        }
    }
}
