/*
 * Writes sales credit note postings into the JOURNAL table inside the class's open transaction
 * SQLTran. Most column values come from shared state of the partial class, such as TranID,
 * ClientID, DocNo and the workflow IDs and dates. InsertBillforSplit posts two debit rows for one
 * split line: a VAT row first, then an analysis row that points back to it through VATREFID.
 * InsertControlForCostCentre posts a single credit row to the sales control account for one cost
 * centre. Both return true on success. On a SqlException they store the text in ErrorMsg, roll
 * back the whole transaction and return false.
 */
using System;
using System.Data.SqlClient;

namespace VelroZo
{
    public partial class BillCreditNotePosting
    {
        /// <summary>
        /// Posts two JOURNAL rows for one split line. The first is a VAT row debiting VATControlID
        /// with VATAmt, and the second is an analysis row debiting NomID with NET. Both rows carry
        /// NET, VATAmt, the gross NET + VATAmt and the given VAT code and rate, and both use
        /// SalesControlID as ANALYSISID. Connection and SQLTran must already be open. A null Narr
        /// throws NullReferenceException at the length check, which the SqlException handler does
        /// not catch, so this method does not roll back in that case.
        /// </summary>
        public bool InsertBillforSplit(double NET, int VATID, string VATCode, double VATRate, double VATAmt, int NomID, string Narr)
        {

            // Declared outside the try so that the catch block can dispose it.
            SqlCommand Cmd = null;
            try
            {
                // Each column in the list has a matching @ placeholder in the same position, and
                // parameters are bound by name. Adding a column therefore means adding it to both
                // lists and adding a parameter below.
                string strInsert;

                strInsert = "INSERT INTO JOURNAL(TRANID, CLIENTID, JOBID, DocNO,";
                strInsert += "REFNO, TRANDATE, PERIODNO, TRANTYPE, TRANSUBTYPE,";
                strInsert += "NOMINALID, ANALYSISID, DEBIT, CREDIT, VATAMOUNT,";
                strInsert += "NARRATION, VATREFID, VATID, VATCODE, VATRATE,";
                strInsert += "NETAMOUNT, GROSSAMOUNT, BALANCE, COSTCENTREID,CurrentStatus,DraftedByID,DraftDate,ReviewedByID,ReviewDate,ApprovedByID,ApproveDate,SignOffByID,SignOffDate,PartnerID,ManagerID,LeadStaffID, ";
                strInsert += "CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON,YEARFLAG,CONVERSIONRATE,VATDATE)";
                strInsert += " VALUES ";
                strInsert += "(@TRANID, @CLIENTID, @JOBID, @DocNO,";
                strInsert += "@REFNO, @TRANDATE, @PERIODNO, @TRANTYPE, @TRANSUBTYPE,";
                strInsert += "@NOMINALID, @ANALYSISID, @DEBIT, @CREDIT,";
                strInsert += "@VATAMOUNT, @NARRATION, @VATREFID, @VATID, @VATCODE, @VATRATE,";
                strInsert += "@NETAMOUNT, @GROSSAMOUNT, @BALANCE, @COSTCENTREID,@CurrentStatus,@DraftedByID,@DraftDate,@ReviewedByID,@ReviewDate,@ApprovedByID,@ApproveDate,@SignOffByID,@SignOffDate,@PartnerID,@ManagerID,@LeadStaffID,";
                strInsert += "@CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON,@YEARFLAG,@CONVERSIONRATE,@VATDATE)";

                Cmd = new SqlCommand(strInsert, this.Connection);
                // A command on a connection with a pending local transaction must be given that
                // transaction, or ADO.NET refuses to execute it. This also puts both inserts
                // inside SQLTran, so the rollback in the catch undoes them together.
                Cmd.Transaction = SQLTran;

                // Parameters are declared with types but no sizes, and values are assigned only
                // after all of them are added. The double arguments bound to Decimal parameters
                // are converted when the command runs.
                Cmd.Parameters.Add(new SqlParameter("@TRANID", System.Data.SqlDbType.Int));
                Cmd.Parameters.Add(new SqlParameter("@CLIENTID", System.Data.SqlDbType.Int));
                Cmd.Parameters.Add(new SqlParameter("@JOBID", System.Data.SqlDbType.Int));
                Cmd.Parameters.Add(new SqlParameter("@DocNO", System.Data.SqlDbType.VarChar));
                Cmd.Parameters.Add(new SqlParameter("@REFNO", System.Data.SqlDbType.VarChar));
                Cmd.Parameters.Add(new SqlParameter("@TRANDATE", System.Data.SqlDbType.DateTime));
                Cmd.Parameters.Add(new SqlParameter("@PERIODNO", System.Data.SqlDbType.Int));
                Cmd.Parameters.Add(new SqlParameter("@TRANTYPE", System.Data.SqlDbType.VarChar));
                Cmd.Parameters.Add(new SqlParameter("@TRANSUBTYPE", System.Data.SqlDbType.VarChar));
                Cmd.Parameters.Add(new SqlParameter("@NOMINALID", System.Data.SqlDbType.Int));
                Cmd.Parameters.Add(new SqlParameter("@ANALYSISID", System.Data.SqlDbType.Int));
                Cmd.Parameters.Add(new SqlParameter("@COSTCENTREID", System.Data.SqlDbType.Int));
                Cmd.Parameters.Add(new SqlParameter("@DEBIT", System.Data.SqlDbType.Decimal));
                Cmd.Parameters.Add(new SqlParameter("@CREDIT", System.Data.SqlDbType.Decimal));
                Cmd.Parameters.Add(new SqlParameter("@NARRATION", System.Data.SqlDbType.VarChar));
                Cmd.Parameters.Add(new SqlParameter("@VATAMOUNT", System.Data.SqlDbType.Decimal));
                Cmd.Parameters.Add(new SqlParameter("@VATREFID", System.Data.SqlDbType.Int));
                Cmd.Parameters.Add(new SqlParameter("@VATID", System.Data.SqlDbType.Int));
                Cmd.Parameters.Add(new SqlParameter("@VATCODE", System.Data.SqlDbType.VarChar));
                Cmd.Parameters.Add(new SqlParameter("@VATRATE", System.Data.SqlDbType.Decimal));
                Cmd.Parameters.Add(new SqlParameter("@NETAMOUNT", System.Data.SqlDbType.Decimal));
                Cmd.Parameters.Add(new SqlParameter("@GROSSAMOUNT", System.Data.SqlDbType.Decimal));
                Cmd.Parameters.Add(new SqlParameter("@BALANCE", System.Data.SqlDbType.Decimal));
                Cmd.Parameters.Add(new SqlParameter("@CurrentStatus", System.Data.SqlDbType.VarChar));
                Cmd.Parameters.Add(new SqlParameter("@DraftedByID", System.Data.SqlDbType.Int));
                Cmd.Parameters.Add(new SqlParameter("@DraftDate", System.Data.SqlDbType.DateTime));
                Cmd.Parameters.Add(new SqlParameter("@ReviewedByID", System.Data.SqlDbType.Int));
                Cmd.Parameters.Add(new SqlParameter("@ReviewDate", System.Data.SqlDbType.DateTime));
                Cmd.Parameters.Add(new SqlParameter("@ApprovedByID", System.Data.SqlDbType.Int));
                Cmd.Parameters.Add(new SqlParameter("@ApproveDate", System.Data.SqlDbType.DateTime));
                Cmd.Parameters.Add(new SqlParameter("@SignOffByID", System.Data.SqlDbType.Int));
                Cmd.Parameters.Add(new SqlParameter("@SignOffDate", System.Data.SqlDbType.DateTime));
                Cmd.Parameters.Add(new SqlParameter("@PartnerID", System.Data.SqlDbType.Int));
                Cmd.Parameters.Add(new SqlParameter("@ManagerID", System.Data.SqlDbType.Int));
                Cmd.Parameters.Add(new SqlParameter("@LeadStaffID", System.Data.SqlDbType.Int));

                Cmd.Parameters.Add(new SqlParameter("@CREATEDBY", System.Data.SqlDbType.Int));
                Cmd.Parameters.Add(new SqlParameter("@CREATEDON", System.Data.SqlDbType.DateTime));
                Cmd.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", System.Data.SqlDbType.Int));
                Cmd.Parameters.Add(new SqlParameter("@LASTCHANGEDON", System.Data.SqlDbType.DateTime));
                Cmd.Parameters.Add(new SqlParameter("@YEARFLAG", System.Data.SqlDbType.VarChar));
                Cmd.Parameters.Add(new SqlParameter("@CONVERSIONRATE", System.Data.SqlDbType.Decimal));
                Cmd.Parameters.Add(new SqlParameter("@VATDATE", System.Data.SqlDbType.DateTime));

                // A positive CreatedBy keeps the stored creator and CreatedOn. Otherwise the
                // current UserID and the local time now are recorded as the creator. LASTCHANGEDBY
                // and LASTCHANGEDON always take the current user and time.
                if (CreatedBy > 0)
                {
                    Cmd.Parameters["@CREATEDBY"].Value = CreatedBy;
                    Cmd.Parameters["@CREATEDON"].Value = CreatedOn;
                }
                else
                {
                    Cmd.Parameters["@CREATEDBY"].Value = UserID;
                    Cmd.Parameters["@CREATEDON"].Value = System.DateTime.Now;
                }

                Cmd.Parameters["@LASTCHANGEDBY"].Value = UserID;
                Cmd.Parameters["@LASTCHANGEDON"].Value = System.DateTime.Now;
                // VATDATE starts as database NULL. It is replaced further down only when dtVATDate
                // holds a set date.
                Cmd.Parameters["@VATDATE"].Value = DBNull.Value;

                Cmd.Parameters["@TRANID"].Value = TranID;
                Cmd.Parameters["@CLIENTID"].Value = ClientID;
                // When IsJobSplitted is set, the row is not tied to a single job and JOBID is
                // stored as 0.
                if (IsJobSplitted)
                    Cmd.Parameters["@JOBID"].Value = 0;
                else
                    Cmd.Parameters["@JOBID"].Value = JobID;

                Cmd.Parameters["@DocNO"].Value = DocNo;
                Cmd.Parameters["@REFNO"].Value = RefNo;
                Cmd.Parameters["@TRANDATE"].Value = TranDate;
                Cmd.Parameters["@PERIODNO"].Value = PeriodNo;
                // The VAT row goes to the VAT control nominal VATControlID as a debit of VATAmt
                // with CREDIT 0. Its VATREFID is 0, while the analysis row below stores this row's
                // new ID.
                Cmd.Parameters["@TRANTYPE"].Value = "Sales Credit Note";
                Cmd.Parameters["@TRANSUBTYPE"].Value = "VAT";
                Cmd.Parameters["@NOMINALID"].Value = VATControlID;
                Cmd.Parameters["@ANALYSISID"].Value = SalesControlID;
                Cmd.Parameters["@COSTCENTREID"].Value = CostCentreID;
                Cmd.Parameters["@DEBIT"].Value = VATAmt;
                Cmd.Parameters["@CREDIT"].Value = 0;
                Cmd.Parameters["@VATAMOUNT"].Value = VATAmt;
                // Narration is cut to its first 2048 characters, so a 3000-character Narr is
                // stored as characters 0 to 2047. Shorter text goes in unchanged.
                if (Narr.Length > 2048)
                    Cmd.Parameters["@NARRATION"].Value = Narr.Substring(0, 2048);
                else
                    Cmd.Parameters["@NARRATION"].Value = Narr;
                Cmd.Parameters["@VATREFID"].Value = 0;
                Cmd.Parameters["@VATID"].Value = VATID;
                Cmd.Parameters["@VATCODE"].Value = VATCode;
                Cmd.Parameters["@VATRATE"].Value = VATRate;
                Cmd.Parameters["@NETAMOUNT"].Value = NET;
                // Gross and balance are both NET + VATAmt. For example, NET 100 and VATAmt 20 give
                // 120 on each row of the pair.
                Cmd.Parameters["@GROSSAMOUNT"].Value = NET + VATAmt;
                Cmd.Parameters["@BALANCE"].Value = NET + VATAmt;
                Cmd.Parameters["@YEARFLAG"].Value = YearFlag;
                Cmd.Parameters["@CONVERSIONRATE"].Value = ConversionRate;
                Cmd.Parameters["@CurrentStatus"].Value = CurrentStatus;
                Cmd.Parameters["@DraftedByID"].Value = DraftedByID;
                // An unset DateTime has year 1 (DateTime.MinValue) and is mapped to database NULL.
                // The same test is used for each of the four workflow dates.
                if (DraftDate.Year == 1)
                    Cmd.Parameters["@DraftDate"].Value = DBNull.Value;
                else
                    Cmd.Parameters["@DraftDate"].Value = DraftDate;
                Cmd.Parameters["@ReviewedByID"].Value = ReviewedByID;
                if (ReviewDate.Year == 1)
                    Cmd.Parameters["@ReviewDate"].Value = DBNull.Value;
                else
                    Cmd.Parameters["@ReviewDate"].Value = ReviewDate;
                Cmd.Parameters["@ApprovedByID"].Value = ApprovedByID;
                if (ApproveDate.Year == 1)
                    Cmd.Parameters["@ApproveDate"].Value = DBNull.Value;
                else
                    Cmd.Parameters["@ApproveDate"].Value = ApproveDate;
                Cmd.Parameters["@SignOffByID"].Value = SignOffByID;
                if (SignOffDate.Year == 1)
                    Cmd.Parameters["@SignOffDate"].Value = DBNull.Value;
                else
                    Cmd.Parameters["@SignOffDate"].Value = SignOffDate;
                Cmd.Parameters["@PartnerID"].Value = PartnerID;
                Cmd.Parameters["@ManagerID"].Value = ManagerID;
                Cmd.Parameters["@LeadStaffID"].Value = LeadStaffID;
                // Convert.ToDateTime(null) returns DateTime.MinValue, so this test is true
                // whenever dtVATDate has been set. The value bound is VATDate.
                if (dtVATDate != Convert.ToDateTime(null))
                {
                    Cmd.Parameters["@VATDATE"].Value = VATDate;
                }


                // The VAT line is inserted and its new ID read back with SCOPE_IDENTITY() in the
                // same batch, so only the row inserted by this statement is returned. This must
                // run before the analysis insert, which stores the ID in VATREFID.
                int VATRefID = 0;
                // The SELECT is appended to the insert text so that both statements run as one
                // batch in one call. The result column is named MAXID and is read by that name
                // below.
                string strVATRef = strInsert + "; SELECT CAST(SCOPE_IDENTITY() AS INT) AS MAXID";

                // The parameters stay attached while this batch runs; its insert part uses them.
                Cmd.CommandText = strVATRef;
                SqlDataReader rsRefId = null;
                // ExecuteReader runs the insert and returns the one-row result of the SELECT. The
                // loop keeps the last MAXID it reads.
                rsRefId = Cmd.ExecuteReader();
                // A NULL result reads back as an empty string, so
                // int.Parse throws a FormatException here rather than leaving VATRefID at 0.
                while (rsRefId.Read())
                    VATRefID = int.Parse(rsRefId["MAXID"].ToString());
                // The reader must be closed before this connection runs another command. Otherwise
                // the ExecuteNonQuery further down fails while the reader is still open, unless
                // multiple active result sets are enabled.
                rsRefId.Close();

                // Restoring the plain insert text stops the second execution from running the
                // SELECT again. The same parameter collection is reused, and each value set below
                // overwrites the value bound for the VAT row.
                Cmd.CommandText = strInsert;

                // Parameters not set again in this block keep the values bound for the VAT row, so
                // both rows share the same creation and change timestamps. These include
                // CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON and CONVERSIONRATE.
                Cmd.Parameters["@TRANID"].Value = TranID;
                Cmd.Parameters["@CLIENTID"].Value = ClientID;
                if (IsJobSplitted)
                    Cmd.Parameters["@JOBID"].Value = 0;
                else
                    Cmd.Parameters["@JOBID"].Value = JobID;
                Cmd.Parameters["@DocNO"].Value = DocNo;
                Cmd.Parameters["@REFNO"].Value = RefNo;
                Cmd.Parameters["@TRANDATE"].Value = TranDate;
                Cmd.Parameters["@PERIODNO"].Value = PeriodNo;
                Cmd.Parameters["@TRANTYPE"].Value = "Sales Credit Note";
                // The analysis row debits NomID with NET and keeps SalesControlID as ANALYSISID.
                // With NET 100 and VATAmt 20, the pair debits 20 and then 100, which is 120 in
                // all.
                Cmd.Parameters["@TRANSUBTYPE"].Value = "Analysis";
                Cmd.Parameters["@NOMINALID"].Value = NomID;
                Cmd.Parameters["@ANALYSISID"].Value = SalesControlID;
                Cmd.Parameters["@COSTCENTREID"].Value = CostCentreID;
                Cmd.Parameters["@DEBIT"].Value = NET;
                Cmd.Parameters["@CREDIT"].Value = 0;
                Cmd.Parameters["@VATAMOUNT"].Value = VATAmt;
                if (Narr.Length > 2048)
                    Cmd.Parameters["@NARRATION"].Value = Narr.Substring(0, 2048);
                else
                    Cmd.Parameters["@NARRATION"].Value = Narr;
                // VATREFID links this row to the VAT row inserted just above, using the ID read
                // from SCOPE_IDENTITY().
                Cmd.Parameters["@VATREFID"].Value = VATRefID;
                Cmd.Parameters["@VATID"].Value = VATID;
                Cmd.Parameters["@VATCODE"].Value = VATCode;
                Cmd.Parameters["@VATRATE"].Value = VATRate;
                Cmd.Parameters["@NETAMOUNT"].Value = NET;
                Cmd.Parameters["@GROSSAMOUNT"].Value = NET + VATAmt;
                Cmd.Parameters["@BALANCE"].Value = NET + VATAmt;
                Cmd.Parameters["@YEARFLAG"].Value = YearFlag;
                Cmd.Parameters["@CurrentStatus"].Value = CurrentStatus;
                Cmd.Parameters["@DraftedByID"].Value = DraftedByID;
                if (DraftDate.Year == 1)
                    Cmd.Parameters["@DraftDate"].Value = DBNull.Value;
                else
                    Cmd.Parameters["@DraftDate"].Value = DraftDate;
                Cmd.Parameters["@ReviewedByID"].Value = ReviewedByID;
                if (ReviewDate.Year == 1)
                    Cmd.Parameters["@ReviewDate"].Value = DBNull.Value;
                else
                    Cmd.Parameters["@ReviewDate"].Value = ReviewDate;
                Cmd.Parameters["@ApprovedByID"].Value = ApprovedByID;
                if (ApproveDate.Year == 1)
                    Cmd.Parameters["@ApproveDate"].Value = DBNull.Value;
                else
                    Cmd.Parameters["@ApproveDate"].Value = ApproveDate;
                Cmd.Parameters["@SignOffByID"].Value = SignOffByID;
                if (SignOffDate.Year == 1)
                    Cmd.Parameters["@SignOffDate"].Value = DBNull.Value;
                else
                    Cmd.Parameters["@SignOffDate"].Value = SignOffDate;
                Cmd.Parameters["@PartnerID"].Value = PartnerID;
                Cmd.Parameters["@ManagerID"].Value = ManagerID;
                Cmd.Parameters["@LeadStaffID"].Value = LeadStaffID;
                if (dtVATDate != Convert.ToDateTime(null))
                {
                    Cmd.Parameters["@VATDATE"].Value = VATDate;
                }
                // If this insert fails, the catch rolls back SQLTran, which also removes the VAT
                // row inserted above.
                Cmd.ExecuteNonQuery();


                return true;
            }

            catch (SqlException SQLExc)
            {
                // ErrorMsg gets SqlException.ToString(), which holds the message and the stack
                // trace. The rollback undoes every statement run under SQLTran, including rows
                // posted by earlier calls.
                ErrorMsg = SQLExc.ToString();
                SQLTran.Rollback();
                Cmd.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Posts one Control row crediting SalesControlID with NET + VATAmt for the cost centre
        /// mCostCentreID. Unlike the split rows, it uses ParentClientID as CLIENTID and leaves the
        /// VAT code, rate and narration blank. It also writes ALLOCAMOUNT and IGNOREWIP. Called
        /// with NET 100 and VATAmt 20, its credit of 120 equals the debits of 20 and 100 that
        /// InsertBillforSplit posts for the same figures.
        /// </summary>
        public bool InsertControlForCostCentre(int mCostCentreID, double NET, double VATAmt, double ALLOC)
        {

            SqlCommand Cmd = null;
            try
            {
                string strInsert;

                // This column list differs from the split insert: it adds ALLOCAMOUNT and
                // IGNOREWIP and places the workflow columns in another position. Each list must
                // stay aligned with its own VALUES list.
                strInsert = "INSERT INTO JOURNAL(TRANID, CLIENTID, JOBID, DocNO,";
                strInsert += "REFNO, TRANDATE, PERIODNO, TRANTYPE, TRANSUBTYPE,";
                strInsert += "NOMINALID, ANALYSISID, DEBIT, CREDIT, VATAMOUNT,";
                strInsert += "NARRATION, VATREFID, VATID, VATCODE, VATRATE,";
                strInsert += "NETAMOUNT, GROSSAMOUNT, ALLOCAMOUNT, BALANCE, COSTCENTREID, ";
                strInsert += "CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON,YEARFLAG,IGNOREWIP,CurrentStatus,DraftedByID,DraftDate,";
                strInsert += "ReviewedByID,ReviewDate,ApprovedByID,ApproveDate,SignOffByID,SignOffDate,PartnerID,ManagerID,LeadStaffID,CONVERSIONRATE,VATDATE)";
                strInsert += " VALUES ";
                strInsert += "(@TRANID, @CLIENTID, @JOBID, @DocNO,";
                strInsert += "@REFNO, @TRANDATE, @PERIODNO, @TRANTYPE, @TRANSUBTYPE,";
                strInsert += "@NOMINALID, @ANALYSISID, @DEBIT, @CREDIT,";
                strInsert += "@VATAMOUNT, @NARRATION, @VATREFID, @VATID, @VATCODE, @VATRATE,";
                strInsert += "@NETAMOUNT, @GROSSAMOUNT, @ALLOCAMOUNT, @BALANCE, @COSTCENTREID, @CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON,@YEARFLAG,@IGNOREWIP,@CurrentStatus,@DraftedByID,@DraftDate,";
                strInsert += "@ReviewedByID,@ReviewDate,@ApprovedByID,@ApproveDate,@SignOffByID,@SignOffDate,@PartnerID,@ManagerID,@LeadStaffID,@CONVERSIONRATE,@VATDATE)";

                Cmd = new SqlCommand(strInsert, this.Connection);
                // Enlisting in SQLTran lets the command run on a connection with a pending
                // transaction. It also makes the row part of the rollback on failure.
                Cmd.Transaction = SQLTran;

                Cmd.Parameters.Add(new SqlParameter("@TRANID", System.Data.SqlDbType.Int));
                Cmd.Parameters.Add(new SqlParameter("@CLIENTID", System.Data.SqlDbType.Int));
                Cmd.Parameters.Add(new SqlParameter("@JOBID", System.Data.SqlDbType.Int));
                Cmd.Parameters.Add(new SqlParameter("@DocNO", System.Data.SqlDbType.VarChar));
                Cmd.Parameters.Add(new SqlParameter("@REFNO", System.Data.SqlDbType.VarChar));
                Cmd.Parameters.Add(new SqlParameter("@TRANDATE", System.Data.SqlDbType.DateTime));
                Cmd.Parameters.Add(new SqlParameter("@PERIODNO", System.Data.SqlDbType.Int));
                Cmd.Parameters.Add(new SqlParameter("@TRANTYPE", System.Data.SqlDbType.VarChar));
                Cmd.Parameters.Add(new SqlParameter("@TRANSUBTYPE", System.Data.SqlDbType.VarChar));
                Cmd.Parameters.Add(new SqlParameter("@NOMINALID", System.Data.SqlDbType.Int));
                Cmd.Parameters.Add(new SqlParameter("@ANALYSISID", System.Data.SqlDbType.Int));
                Cmd.Parameters.Add(new SqlParameter("@COSTCENTREID", System.Data.SqlDbType.Int));
                Cmd.Parameters.Add(new SqlParameter("@DEBIT", System.Data.SqlDbType.Decimal));
                Cmd.Parameters.Add(new SqlParameter("@CREDIT", System.Data.SqlDbType.Decimal));
                Cmd.Parameters.Add(new SqlParameter("@NARRATION", System.Data.SqlDbType.VarChar));
                Cmd.Parameters.Add(new SqlParameter("@VATAMOUNT", System.Data.SqlDbType.Decimal));
                Cmd.Parameters.Add(new SqlParameter("@VATREFID", System.Data.SqlDbType.Int));
                Cmd.Parameters.Add(new SqlParameter("@VATID", System.Data.SqlDbType.Int));
                Cmd.Parameters.Add(new SqlParameter("@VATCODE", System.Data.SqlDbType.VarChar));
                Cmd.Parameters.Add(new SqlParameter("@VATRATE", System.Data.SqlDbType.Decimal));
                Cmd.Parameters.Add(new SqlParameter("@NETAMOUNT", System.Data.SqlDbType.Decimal));
                Cmd.Parameters.Add(new SqlParameter("@GROSSAMOUNT", System.Data.SqlDbType.Decimal));
                Cmd.Parameters.Add(new SqlParameter("@ALLOCAMOUNT", System.Data.SqlDbType.Decimal));
                Cmd.Parameters.Add(new SqlParameter("@BALANCE", System.Data.SqlDbType.Decimal));
                Cmd.Parameters.Add(new SqlParameter("@CREATEDBY", System.Data.SqlDbType.Int));
                Cmd.Parameters.Add(new SqlParameter("@CREATEDON", System.Data.SqlDbType.DateTime));
                Cmd.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", System.Data.SqlDbType.Int));
                Cmd.Parameters.Add(new SqlParameter("@LASTCHANGEDON", System.Data.SqlDbType.DateTime));
                Cmd.Parameters.Add(new SqlParameter("@YEARFLAG", System.Data.SqlDbType.VarChar));
                Cmd.Parameters.Add(new SqlParameter("@IGNOREWIP", System.Data.SqlDbType.VarChar));
                Cmd.Parameters.Add(new SqlParameter("@CurrentStatus", System.Data.SqlDbType.VarChar));
                Cmd.Parameters.Add(new SqlParameter("@DraftedByID", System.Data.SqlDbType.Int));
                Cmd.Parameters.Add(new SqlParameter("@DraftDate", System.Data.SqlDbType.DateTime));
                Cmd.Parameters.Add(new SqlParameter("@ReviewedByID", System.Data.SqlDbType.Int));
                Cmd.Parameters.Add(new SqlParameter("@ReviewDate", System.Data.SqlDbType.DateTime));
                Cmd.Parameters.Add(new SqlParameter("@ApprovedByID", System.Data.SqlDbType.Int));
                Cmd.Parameters.Add(new SqlParameter("@ApproveDate", System.Data.SqlDbType.DateTime));
                Cmd.Parameters.Add(new SqlParameter("@SignOffByID", System.Data.SqlDbType.Int));
                Cmd.Parameters.Add(new SqlParameter("@SignOffDate", System.Data.SqlDbType.DateTime));
                Cmd.Parameters.Add(new SqlParameter("@PartnerID", System.Data.SqlDbType.Int));
                Cmd.Parameters.Add(new SqlParameter("@ManagerID", System.Data.SqlDbType.Int));
                Cmd.Parameters.Add(new SqlParameter("@LeadStaffID", System.Data.SqlDbType.Int));

                Cmd.Parameters.Add(new SqlParameter("@CONVERSIONRATE", System.Data.SqlDbType.Decimal));
                Cmd.Parameters.Add(new SqlParameter("@VATDATE", System.Data.SqlDbType.DateTime));

                // Follows the same creator rule as the split insert: a positive CreatedBy keeps
                // the stored creator and CreatedOn, otherwise UserID and the current time are
                // used.
                if (CreatedBy > 0)
                {
                    Cmd.Parameters["@CREATEDBY"].Value = CreatedBy;
                    Cmd.Parameters["@CREATEDON"].Value = CreatedOn;
                }
                else
                {
                    Cmd.Parameters["@CREATEDBY"].Value = UserID;
                    Cmd.Parameters["@CREATEDON"].Value = System.DateTime.Now;
                }
                Cmd.Parameters["@LASTCHANGEDBY"].Value = UserID;
                Cmd.Parameters["@LASTCHANGEDON"].Value = System.DateTime.Now;
                Cmd.Parameters["@VATDATE"].Value = DBNull.Value;
                Cmd.Parameters["@TRANID"].Value = TranID;
                // CLIENTID is ParentClientID here, whereas the split rows use ClientID.
                Cmd.Parameters["@CLIENTID"].Value = ParentClientID;

                if (IsJobSplitted)
                    Cmd.Parameters["@JOBID"].Value = 0;
                else
                    Cmd.Parameters["@JOBID"].Value = JobID;

                Cmd.Parameters["@DocNO"].Value = DocNo;
                Cmd.Parameters["@REFNO"].Value = RefNo;
                Cmd.Parameters["@TRANDATE"].Value = TranDate;
                Cmd.Parameters["@PERIODNO"].Value = PeriodNo;
                Cmd.Parameters["@TRANTYPE"].Value = "Sales Credit Note";
                Cmd.Parameters["@TRANSUBTYPE"].Value = "Control";
                Cmd.Parameters["@NOMINALID"].Value = SalesControlID;

                // When boolIsSplitted is set, ANALYSISID is stored as 0. Otherwise AnalysisID is
                // stored.
                if (boolIsSplitted)
                    Cmd.Parameters["@ANALYSISID"].Value = 0;
                else
                    Cmd.Parameters["@ANALYSISID"].Value = AnalysisID;

                Cmd.Parameters["@COSTCENTREID"].Value = mCostCentreID;
                // This row is credit only: DEBIT is 0 and CREDIT is NET + VATAmt. For example, NET
                // 250 and VATAmt 50 give a credit of 300, and GROSSAMOUNT and BALANCE are also
                // 300.
                Cmd.Parameters["@DEBIT"].Value = 0;
                Cmd.Parameters["@CREDIT"].Value = NET + VATAmt;
                Cmd.Parameters["@VATAMOUNT"].Value = VATAmt;
                // Narration, VAT reference, VAT ID, code and rate are blank or 0 on this row,
                // while VATAMOUNT still carries VATAmt.
                Cmd.Parameters["@NARRATION"].Value = "";
                Cmd.Parameters["@VATREFID"].Value = 0;
                Cmd.Parameters["@VATID"].Value = 0;
                Cmd.Parameters["@VATCODE"].Value = "";
                Cmd.Parameters["@VATRATE"].Value = 0;
                Cmd.Parameters["@NETAMOUNT"].Value = NET;
                Cmd.Parameters["@GROSSAMOUNT"].Value = NET + VATAmt;
                // ALLOCAMOUNT is stored with its sign flipped, so ALLOC 40 becomes -40.
                Cmd.Parameters["@ALLOCAMOUNT"].Value = -1 * ALLOC;
                Cmd.Parameters["@BALANCE"].Value = NET + VATAmt;
                Cmd.Parameters["@YEARFLAG"].Value = YearFlag;
                Cmd.Parameters["@IGNOREWIP"].Value = IgnoreWIP;
                Cmd.Parameters["@CurrentStatus"].Value = CurrentStatus;
                Cmd.Parameters["@DraftedByID"].Value = DraftedByID;
                if (DraftDate.Year == 1)
                    Cmd.Parameters["@DraftDate"].Value = DBNull.Value;
                else
                    Cmd.Parameters["@DraftDate"].Value = DraftDate;
                Cmd.Parameters["@ReviewedByID"].Value = ReviewedByID;
                if (ReviewDate.Year == 1)
                    Cmd.Parameters["@ReviewDate"].Value = DBNull.Value;
                else
                    Cmd.Parameters["@ReviewDate"].Value = ReviewDate;
                Cmd.Parameters["@ApprovedByID"].Value = ApprovedByID;
                if (ApproveDate.Year == 1)
                    Cmd.Parameters["@ApproveDate"].Value = DBNull.Value;
                else
                    Cmd.Parameters["@ApproveDate"].Value = ApproveDate;
                Cmd.Parameters["@SignOffByID"].Value = SignOffByID;
                if (SignOffDate.Year == 1)
                    Cmd.Parameters["@SignOffDate"].Value = DBNull.Value;
                else
                    Cmd.Parameters["@SignOffDate"].Value = SignOffDate;
                Cmd.Parameters["@PartnerID"].Value = PartnerID;
                Cmd.Parameters["@ManagerID"].Value = ManagerID;
                Cmd.Parameters["@LeadStaffID"].Value = LeadStaffID;
                Cmd.Parameters["@CONVERSIONRATE"].Value = ConversionRate;
                // As in the split insert, VATDATE stays NULL unless dtVATDate differs from
                // DateTime.MinValue, in which case it takes VATDate.
                if (dtVATDate != Convert.ToDateTime(null))
                {
                    Cmd.Parameters["@VATDATE"].Value = VATDate;
                }
                // A single ExecuteNonQuery is run, and no ID is read back for this row.
                Cmd.ExecuteNonQuery();
                return true;
            }

            catch (SqlException SQLExc)
            {
                // On failure the whole of SQLTran is rolled back, including rows from earlier
                // calls, and the caller sees only false with the text in ErrorMsg. Other exception
                // types are not caught here and leave the transaction as it was.
                ErrorMsg = SQLExc.ToString();
                SQLTran.Rollback();
                Cmd.Dispose();
                return false;
            }
        }



    }
}
