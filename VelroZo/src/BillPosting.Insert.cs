/*
 * Posts a sales invoice to the JOURNAL table as double-entry rows, all written through one reused
 * parameterised SqlCommand on the shared Connection and SQLTran. In Edit mode it first calls
 * DeleteBill and then UpdateBill. In Add mode it inserts a master control row that debits the
 * gross amount, then reads that row's identity back into ID. Unless the bill is split by items, it
 * also inserts a VAT row and an analysis row whose credits together equal the master debit. A
 * SqlException is recorded in ErrorMsg, rolls back SQLTran and makes the method return false.
 */
#region NameSpace

using System;
using System.Data;
using System.Data.SqlClient;

#endregion

namespace VelroZo
{
    public partial class BillPosting
    {
        #region Public Methods
        /// <summary>
        /// Insert bill to journal table
        /// </summary>
        /// <param name="Mode"> Edit or Add the bill</param>
        /// <param name="bolSplit">To be split by Bill Items or not</param>
        /// <returns>the insert bool</returns>
        public bool InsertBill(String Mode, bool bolSplit)
        {

            // The match against "Edit" is exact and case-sensitive. DeleteBill and UpdateBill run
            // before the try block, so exceptions they throw are not handled by the catch below.
            // Edit mode inserts no master row further down, so intNewID stays 0 and ID keeps its
            // current value.
            if (Mode == "Edit")
            {
                DeleteBill();
                UpdateBill(bolSplit);
            }

            // Declared outside the try so the catch block can dispose it.
            SqlCommand cmd = null;
            try
            {
                String strSQL;
                // Identity of the master row. It is filled only in Add mode, by the SCOPE_IDENTITY
                // query, and is later used to look up ID.
                int intNewID = 0;
                // The same INSERT text is used for every journal row this method writes. The
                // column list and the VALUES list must keep the same count and order.
                strSQL = "INSERT INTO JOURNAL(TRANID, CLIENTID, JOBID, DocNO,";
                strSQL = strSQL + "REFNO, TRANDATE, PERIODNO, TRANTYPE, TRANSUBTYPE,";
                strSQL = strSQL + "NOMINALID, ANALYSISID, DEBIT, CREDIT, VATAMOUNT,";
                strSQL = strSQL + "NARRATION, VATID, VATCODE, VATRATE, NETAMOUNT,";
                strSQL = strSQL + "GROSSAMOUNT, BALANCE, PROFORMABILL, IGNOREWIP,CurrentStatus,DraftedByID,DraftDate,ReviewedByID,ReviewDate,ApprovedByID,ApproveDate,SignOffByID,SignOffDate,PartnerID,ManagerID,LeadStaffID,";
                strSQL = strSQL + "FIXEDBILL, COSTCENTREID, TEMPLATEID, VATDATE, YEARFLAG,";
                strSQL = strSQL + "CREATEDBY, CREATEDON, LASTCHANGEDBY, LASTCHANGEDON,CONVERSIONRATE)";
                strSQL = strSQL + " VALUES ";
                strSQL = strSQL + "(@TRANID, @CLIENTID, @JOBID, @DocNO,";
                strSQL = strSQL + "@REFNO, @TRANDATE, @PERIODNO, @TRANTYPE, @TRANSUBTYPE,";
                strSQL = strSQL + "@NOMINALID, @ANALYSISID, @DEBIT, @CREDIT,";
                strSQL = strSQL + "@VATAMOUNT, @NARRATION, @VATID, @VATCODE, @VATRATE,";
                strSQL = strSQL + "@NETAMOUNT, @GROSSAMOUNT, @BALANCE, @PROFORMABILL,";
                strSQL = strSQL + "@IGNOREWIP,@CurrentStatus,@DraftedByID,@DraftDate,@ReviewedByID,@ReviewDate,@ApprovedByID,@ApproveDate,@SignOffByID,@SignOffDate,@PartnerID,@ManagerID,@LeadStaffID, @FIXEDBILL, @COSTCENTREID, @TEMPLATEID, @VATDATE, @YEARFLAG,";
                strSQL = strSQL + "@CREATEDBY, @CREATEDON, @LASTCHANGEDBY, @LASTCHANGEDON,@CONVERSIONRATE)";

                // The command is enlisted in SQLTran, so the rollback in the catch undoes every
                // row this method has inserted so far.
                cmd = new SqlCommand(strSQL, Connection);
                cmd.Transaction = SQLTran;
                // Parameters are bound by name, so the order they are added in need not match the
                // column order. Each is declared once, and its Value is overwritten for each row.
                cmd.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@CLIENTID", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@JOBID", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@DocNO", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@REFNO", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@TRANDATE", SqlDbType.DateTime));
                cmd.Parameters.Add(new SqlParameter("@PERIODNO", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@TRANTYPE", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@TRANSUBTYPE", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@NOMINALID", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@ANALYSISID", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@COSTCENTREID", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@DEBIT", SqlDbType.Decimal));
                cmd.Parameters.Add(new SqlParameter("@CREDIT", SqlDbType.Decimal));
                cmd.Parameters.Add(new SqlParameter("@NARRATION", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@VATAMOUNT", SqlDbType.Decimal));
                cmd.Parameters.Add(new SqlParameter("@VATID", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@VATCODE", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@VATRATE", SqlDbType.Decimal));
                cmd.Parameters.Add(new SqlParameter("@NETAMOUNT", SqlDbType.Decimal));
                cmd.Parameters.Add(new SqlParameter("@GROSSAMOUNT", SqlDbType.Decimal));
                cmd.Parameters.Add(new SqlParameter("@BALANCE", SqlDbType.Decimal));
                cmd.Parameters.Add(new SqlParameter("@PROFORMABILL", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@IGNOREWIP", SqlDbType.VarChar));
                //Bill Statuses
                cmd.Parameters.Add(new SqlParameter("@CurrentStatus", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@DraftedByID", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@DraftDate", SqlDbType.DateTime));
                cmd.Parameters.Add(new SqlParameter("@ReviewedByID", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@ReviewDate", SqlDbType.DateTime));
                cmd.Parameters.Add(new SqlParameter("@ApprovedByID", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@ApproveDate", SqlDbType.DateTime));
                cmd.Parameters.Add(new SqlParameter("@SignOffByID", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@SignOffDate", SqlDbType.DateTime));
                cmd.Parameters.Add(new SqlParameter("@PartnerID", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@ManagerID", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@LeadStaffID", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@FIXEDBILL", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@TEMPLATEID", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@VATDATE", SqlDbType.DateTime));
                cmd.Parameters.Add(new SqlParameter("@YEARFLAG", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@CREATEDBY", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@CREATEDON", SqlDbType.DateTime));
                cmd.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@LASTCHANGEDON", SqlDbType.DateTime));
                cmd.Parameters.Add(new SqlParameter("@CONVERSIONRATE", SqlDbType.Decimal));
                // A CreatedBy of zero or less is treated as unset, so the current user and time
                // are used; otherwise the stored creator and creation time are kept. These values,
                // and the last-changed pair below, are set once and shared by every row this call
                // inserts.
                if (CreatedBy <= 0)
                {
                    cmd.Parameters["@CREATEDBY"].Value = UserID;
                    cmd.Parameters["@CREATEDON"].Value = DateTime.Now;
                }
                else
                {
                    cmd.Parameters["@CREATEDBY"].Value = CreatedBy;
                    cmd.Parameters["@CREATEDON"].Value = CreatedOn;
                }
                cmd.Parameters["@LASTCHANGEDBY"].Value = UserID;
                cmd.Parameters["@LASTCHANGEDON"].Value = DateTime.Now;
                // In split mode the master row carries cost centre 0. The VAT and analysis rows
                // set CostCentreID again themselves.
                if (bolSplit == false)
                    cmd.Parameters["@COSTCENTREID"].Value = CostCentreID;
                else
                    cmd.Parameters["@COSTCENTREID"].Value = 0;
                // Set once here and reused unchanged on every row.
                cmd.Parameters["@YEARFLAG"].Value = strYearFlag;

                // VATDATE starts as NULL, so the master row never gets a VAT date. Only the VAT
                // and analysis rows replace it, and only when dtVATDate is set.
                cmd.Parameters["@VATDATE"].Value = DBNull.Value;

                // The match against "Add" is exact. Only this branch writes the master control
                // row, which debits the full gross amount to SalesControlID.
                if (Mode == "Add")
                {
                    cmd.Parameters["@TRANID"].Value = TranID;
                    cmd.Parameters["@CLIENTID"].Value = ClientID;
                    cmd.Parameters["@JOBID"].Value = JobID;
                    cmd.Parameters["@DocNO"].Value = DocNo;
                    cmd.Parameters["@REFNO"].Value = REFNO;
                    cmd.Parameters["@TRANDATE"].Value = TranDate;
                    cmd.Parameters["@PERIODNO"].Value = PeriodNo;
                    cmd.Parameters["@TRANTYPE"].Value = "Sales Invoice";
                    cmd.Parameters["@TRANSUBTYPE"].Value = "Master Control";
                    cmd.Parameters["@NOMINALID"].Value = SalesControlID;

                    // A split bill's master row has no analysis account, so 0 is stored.
                    if (bolSplit == false)
                        cmd.Parameters["@ANALYSISID"].Value = DefAnalysisID;
                    else
                        cmd.Parameters["@ANALYSISID"].Value = 0;

                    // Debit, gross and balance are all NetAmount + VATAmount. For example, net 100
                    // and VAT 20 give 120 in each, and credit is 0.
                    cmd.Parameters["@DEBIT"].Value = NetAmount + VATAmount;
                    cmd.Parameters["@CREDIT"].Value = 0;
                    cmd.Parameters["@VATAMOUNT"].Value = VATAmount;
                    // Narration is cut to its first 2048 characters. A 3000-character narration is
                    // stored as characters 0 to 2047, and a shorter one is stored unchanged.
                    if (Narration.Length > 2048)
                        cmd.Parameters["@NARRATION"].Value = Narration.Substring(0, 2048);
                    else
                        cmd.Parameters["@NARRATION"].Value = Narration;
                    // A split bill's master row stores no VAT code: ID 0, empty code and rate 0.
                    if (bolSplit == false)
                    {
                        cmd.Parameters["@VATID"].Value = VATID;
                        cmd.Parameters["@VATCODE"].Value = VATCode;
                        cmd.Parameters["@VATRATE"].Value = VATRate;
                    }
                    else
                    {
                        cmd.Parameters["@VATID"].Value = 0;
                        cmd.Parameters["@VATCODE"].Value = "";
                        cmd.Parameters["@VATRATE"].Value = 0;
                    }
                    cmd.Parameters["@NETAMOUNT"].Value = NetAmount;
                    cmd.Parameters["@GROSSAMOUNT"].Value = NetAmount + VATAmount;
                    cmd.Parameters["@BALANCE"].Value = NetAmount + VATAmount;
                    cmd.Parameters["@PROFORMABILL"].Value = ProformaBill;
                    cmd.Parameters["@IGNOREWIP"].Value = IgnoreWIP;
                    //Bill Statuses
                    cmd.Parameters["@CurrentStatus"].Value = CurrentStatus;
                    cmd.Parameters["@DraftedByID"].Value = DraftedByID;
                    // A Year of 1 is DateTime's default value. It is treated as "no date" and sent
                    // as NULL, because SqlDbType.DateTime cannot hold dates before 1753.
                    if (DraftDate.Year == 1)
                        cmd.Parameters["@DraftDate"].Value = System.DBNull.Value;
                    else
                        cmd.Parameters["@DraftDate"].Value = DraftDate;
                    cmd.Parameters["@ReviewedByID"].Value = ReviewedByID;
                    if (ReviewDate.Year == 1)
                        cmd.Parameters["@ReviewDate"].Value = System.DBNull.Value;
                    else
                        cmd.Parameters["@ReviewDate"].Value = ReviewDate;
                    cmd.Parameters["@ApprovedByID"].Value = ApprovedByID;
                    if (ApproveDate.Year == 1)
                        cmd.Parameters["@ApproveDate"].Value = System.DBNull.Value;
                    else
                        cmd.Parameters["@ApproveDate"].Value = ApproveDate;
                    cmd.Parameters["@SignOffByID"].Value = SignOffByID;
                    if (SignOffDate.Year == 1)
                        cmd.Parameters["@SignOffDate"].Value = System.DBNull.Value;
                    else
                        cmd.Parameters["@SignOffDate"].Value = SignOffDate;
                    cmd.Parameters["@PartnerID"].Value = PartnerID;
                    cmd.Parameters["@ManagerID"].Value = ManagerID;
                    cmd.Parameters["@LeadStaffID"].Value = LeadStaffID;
                    cmd.Parameters["@FIXEDBILL"].Value = FixedBill;
                    cmd.Parameters["@TEMPLATEID"].Value = TemplateID;
                    cmd.Parameters["@CONVERSIONRATE"].Value = ConversionRate;
                    // The appended SELECT returns the identity this INSERT generated in the same
                    // scope. CommandText is restored straight after, so the later rows run the
                    // plain INSERT.
                    cmd.CommandText = strSQL + "; SELECT CAST(SCOPE_IDENTITY() AS INT)";
                    intNewID = Convert.ToInt32(cmd.ExecuteScalar());
                    cmd.CommandText = strSQL;
                }

                // Only non-split bills get VAT and analysis rows here. With bolSplit true, Add
                // inserts just the master row, and Edit inserts nothing after UpdateBill.
                if (bolSplit == false)
                {
                    //VAT LINE
                    cmd.Parameters["@TRANID"].Value = TranID;
                    // The VAT row credits VATAmount to VATControlID, with SalesControlID as its
                    // analysis account. Every row-specific parameter is set again, because the
                    // command still holds the previous row's values and any left unset would carry
                    // over.
                    cmd.Parameters["@CLIENTID"].Value = ClientID;
                    cmd.Parameters["@JOBID"].Value = JobID;
                    cmd.Parameters["@DocNO"].Value = DocNo;
                    cmd.Parameters["@REFNO"].Value = REFNO;
                    cmd.Parameters["@TRANDATE"].Value = TranDate;
                    cmd.Parameters["@PERIODNO"].Value = PeriodNo;
                    cmd.Parameters["@TRANTYPE"].Value = "Sales Invoice";
                    cmd.Parameters["@TRANSUBTYPE"].Value = "VAT";
                    cmd.Parameters["@NOMINALID"].Value = VATControlID;
                    cmd.Parameters["@ANALYSISID"].Value = SalesControlID;
                    cmd.Parameters["@COSTCENTREID"].Value = CostCentreID;
                    cmd.Parameters["@DEBIT"].Value = 0;
                    cmd.Parameters["@CREDIT"].Value = VATAmount;
                    cmd.Parameters["@VATAMOUNT"].Value = VATAmount;
                    cmd.Parameters["@VATID"].Value = VATID;
                    cmd.Parameters["@VATCODE"].Value = VATCode;
                    cmd.Parameters["@VATRATE"].Value = VATRate;
                    cmd.Parameters["@NETAMOUNT"].Value = NetAmount;
                    // Gross and balance repeat the master row's NetAmount + VATAmount, even though
                    // this row only credits the VAT part.
                    cmd.Parameters["@GROSSAMOUNT"].Value = VATAmount + NetAmount;
                    cmd.Parameters["@BALANCE"].Value = VATAmount + NetAmount;
                    if (Narration.Length > 2048)
                        cmd.Parameters["@NARRATION"].Value = Narration.Substring(0, 2048);
                    else
                        cmd.Parameters["@NARRATION"].Value = Narration;
                    cmd.Parameters["@PROFORMABILL"].Value = ProformaBill;
                    cmd.Parameters["@IGNOREWIP"].Value = IgnoreWIP;
                    //Bill Statuses
                    cmd.Parameters["@CurrentStatus"].Value = CurrentStatus;
                    cmd.Parameters["@DraftedByID"].Value = DraftedByID;
                    if (DraftDate.Year == 1)
                        cmd.Parameters["@DraftDate"].Value = System.DBNull.Value;
                    else
                        cmd.Parameters["@DraftDate"].Value = DraftDate;
                    cmd.Parameters["@ReviewedByID"].Value = ReviewedByID;
                    if (ReviewDate.Year == 1)
                        cmd.Parameters["@ReviewDate"].Value = System.DBNull.Value;
                    else
                        cmd.Parameters["@ReviewDate"].Value = ReviewDate;
                    cmd.Parameters["@ApprovedByID"].Value = ApprovedByID;
                    if (ApproveDate.Year == 1)
                        cmd.Parameters["@ApproveDate"].Value = System.DBNull.Value;
                    else
                        cmd.Parameters["@ApproveDate"].Value = ApproveDate;
                    cmd.Parameters["@SignOffByID"].Value = SignOffByID;
                    if (SignOffDate.Year == 1)
                        cmd.Parameters["@SignOffDate"].Value = System.DBNull.Value;
                    else
                        cmd.Parameters["@SignOffDate"].Value = SignOffDate;
                    cmd.Parameters["@PartnerID"].Value = PartnerID;
                    cmd.Parameters["@ManagerID"].Value = ManagerID;
                    cmd.Parameters["@LeadStaffID"].Value = LeadStaffID;
                    // FIXEDBILL and TEMPLATEID are blanked on the VAT row. In this method, only
                    // the master row carries them.
                    cmd.Parameters["@FIXEDBILL"].Value = "";
                    cmd.Parameters["@TEMPLATEID"].Value = 0;
                    cmd.Parameters["@CONVERSIONRATE"].Value = ConversionRate;
                    // Convert.ToDateTime(null) yields DateTime.MinValue, so the VAT date is sent
                    // only when dtVATDate has been set. Otherwise the NULL set earlier stays.
                    if (dtVATDate != Convert.ToDateTime(null))
                    {
                        cmd.Parameters["@VATDATE"].Value = dtVATDate;
                    }

                    // Inserts the VAT row. A SqlException here rolls back the master row already
                    // inserted in Add mode.
                    cmd.ExecuteNonQuery();

                    //analysis

                    cmd.Parameters["@TRANID"].Value = TranID;
                    // The analysis row credits NetAmount to DefAnalysisID, so the two credit rows
                    // balance the master debit. With net 100 and VAT 20, the master debits 120,
                    // and the VAT and analysis rows credit 20 and 100.
                    cmd.Parameters["@CLIENTID"].Value = ClientID;
                    cmd.Parameters["@JOBID"].Value = JobID;
                    cmd.Parameters["@DocNO"].Value = DocNo;
                    cmd.Parameters["@REFNO"].Value = REFNO;
                    cmd.Parameters["@TRANDATE"].Value = TranDate;
                    cmd.Parameters["@PERIODNO"].Value = PeriodNo;
                    cmd.Parameters["@TRANTYPE"].Value = "Sales Invoice";
                    cmd.Parameters["@TRANSUBTYPE"].Value = "Analysis";
                    cmd.Parameters["@NOMINALID"].Value = DefAnalysisID;
                    cmd.Parameters["@ANALYSISID"].Value = SalesControlID;

                    cmd.Parameters["@COSTCENTREID"].Value = CostCentreID;
                    cmd.Parameters["@DEBIT"].Value = 0;
                    cmd.Parameters["@CREDIT"].Value = NetAmount;
                    cmd.Parameters["@VATAMOUNT"].Value = VATAmount;
                    cmd.Parameters["@VATID"].Value = VATID;
                    cmd.Parameters["@VATCODE"].Value = VATCode;
                    cmd.Parameters["@VATRATE"].Value = VATRate;
                    cmd.Parameters["@NETAMOUNT"].Value = NetAmount;
                    cmd.Parameters["@GROSSAMOUNT"].Value = NetAmount + VATAmount;
                    cmd.Parameters["@BALANCE"].Value = NetAmount + VATAmount;
                    // This row uses SplitNarration instead of Narration, truncated to 2048
                    // characters in the same way.
                    if (SplitNarration.Length > 2048)
                        cmd.Parameters["@NARRATION"].Value = SplitNarration.Substring(0, 2048);
                    else
                        cmd.Parameters["@NARRATION"].Value = SplitNarration;
                    cmd.Parameters["@PROFORMABILL"].Value = ProformaBill;
                    cmd.Parameters["@IGNOREWIP"].Value = IgnoreWIP;
                    cmd.Parameters["@CurrentStatus"].Value = CurrentStatus;
                    cmd.Parameters["@DraftedByID"].Value = DraftedByID;
                    if (DraftDate.Year == 1)
                        cmd.Parameters["@DraftDate"].Value = System.DBNull.Value;
                    else
                        cmd.Parameters["@DraftDate"].Value = DraftDate;
                    cmd.Parameters["@ReviewedByID"].Value = ReviewedByID;
                    if (ReviewDate.Year == 1)
                        cmd.Parameters["@ReviewDate"].Value = System.DBNull.Value;
                    else
                        cmd.Parameters["@ReviewDate"].Value = ReviewDate;
                    cmd.Parameters["@ApprovedByID"].Value = ApprovedByID;
                    if (ApproveDate.Year == 1)
                        cmd.Parameters["@ApproveDate"].Value = System.DBNull.Value;
                    else
                        cmd.Parameters["@ApproveDate"].Value = ApproveDate;
                    cmd.Parameters["@SignOffByID"].Value = SignOffByID;
                    if (SignOffDate.Year == 1)
                        cmd.Parameters["@SignOffDate"].Value = System.DBNull.Value;
                    else
                        cmd.Parameters["@SignOffDate"].Value = SignOffDate;
                    cmd.Parameters["@PartnerID"].Value = PartnerID;
                    cmd.Parameters["@ManagerID"].Value = ManagerID;
                    cmd.Parameters["@LeadStaffID"].Value = LeadStaffID;
                    // As on the VAT row, the fixed-bill flag and template are blanked here.
                    cmd.Parameters["@FIXEDBILL"].Value = "";
                    cmd.Parameters["@TEMPLATEID"].Value = 0;
                    cmd.Parameters["@CONVERSIONRATE"].Value = ConversionRate;
                    // Same test as on the VAT row. If dtVATDate is unset, VATDATE is still the
                    // NULL set before the master row.
                    if (dtVATDate != Convert.ToDateTime(null))
                    {
                        cmd.Parameters["@VATDATE"].Value = dtVATDate;
                    }
                    // Inserts the analysis row, the last journal row this method writes.
                    cmd.ExecuteNonQuery();

                }

                // The new entry's identifier is the ID of the master control line inserted
                // above, read inside the same transaction. The loop keeps the last value
                // read, and an aggregate query yields a single row.
                if (Mode == "Add")
                {
                    int I = 0;
                    strSQL = "SELECT MAX(ID) AS MAXID FROM JOURNAL WHERE ID = @NEWID AND ";
                    strSQL = strSQL + "TRANTYPE = 'Sales Invoice' AND TRANSUBTYPE='Master Control'";
                    cmd.CommandText = strSQL;
                    // @NEWID is appended to the parameters already on the command. Its value is
                    // the SCOPE_IDENTITY result read when the master row was inserted.
                    cmd.Parameters.Add(new SqlParameter("@NEWID", SqlDbType.Int));
                    cmd.Parameters["@NEWID"].Value = intNewID;
                    SqlDataReader dtrMAXID = null;
                    // MAX over the matching rows returns exactly one row, so the loop body runs
                    // once.
                    dtrMAXID = cmd.ExecuteReader();
                    while (dtrMAXID.Read())
                        I = Int32.Parse(dtrMAXID["MAXID"].ToString());
                    // ID is assigned only in Add mode.
                    ID = I;
                    // The reader must be closed before the command is disposed and before any
                    // other command runs on the same connection.
                    dtrMAXID.Close();
                }

                // On success SQLTran is left open; this method neither commits it nor rolls it
                // back.
                cmd.Dispose();
                cmd = null;
                return true;
            }
            catch (SqlException SQLexc)
            {
                // ErrorMsg receives the full exception text, including the stack trace. Only
                // SqlException is caught; any other exception leaves SQLTran untouched and reaches
                // the caller.
                ErrorMsg = SQLexc.ToString();
                // Rolling back undoes every row inserted through SQLTran so far, including the
                // rows from earlier in this call.
                SQLTran.Rollback();
                cmd.Dispose();
                // False tells the caller the posting failed and the transaction has already been
                // rolled back.
                return false;
            }
        }

        #endregion 
    }
}
