/*
 * Loads journal transactions into a DataTable for a billing grid by building one SQL SELECT string
 * step by step and filling the table from it. The query joins client, name, period, analysis, job
 * and staff rows, and adds display columns derived from status and year flags. The WHERE clause
 * depends on the standalone flag, then on the year choice, then on the bill-by mode and the four
 * status flags. When the bill-by mode is "My" or "All" but no status flag is "Yes", an empty table
 * with the same preset columns is returned without querying. The method relies on the shared
 * Connection, the strDraftBilling field and ErrorMsg, which receives the text of any SqlException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using System.Windows.Forms;

namespace VelroZo
{
    public partial class BillCreditNotePosting
    {
        /// <summary>
        /// Returns the filled table, an empty preset table when a "My" or "All" filter has no
        /// status chosen, or null after a SqlException. The filter strings are compared with "Yes",
        /// "My" and "All" exactly, so any other value, including null, counts as not selected. Only
        /// strTranType travels as a SQL parameter; intStaffID is written into the text as an
        /// integer.
        /// </summary>
        public DataTable FetchDraftGridData(String strTranType, bool boolStandAlone, String TransactionYear, String strBillByFilterData, String strDraftFilterData, String strReviewFilterData, String strApproveFilterData, String strSignOffFilterData, int intStaffID)
        {
            string sqlSelect;
            DataTable dt = null;
            SqlCommand cmd = new SqlCommand();
            SqlDataAdapter adap = new SqlDataAdapter();

            // The wait cursor is reset to the default on every return path shown below, including
            // the early empty-table returns and the SqlException path.
            Cursor.Current = Cursors.WaitCursor;

            // PeriodDesc shows 'Previous Year' for rows whose YearFlag is 'L' and takes the period
            // table's text otherwise, so last-year rows do not depend on the PeriodsDate join.
            sqlSelect = "Select J.ID, J.TranID,J.DocNO,J.RefNO,J.TranDate,J.PeriodNo,PeriodDesc=CASE WHEN  J.YearFlag='L' THEN 'Previous Year' ELSE PD.PeriodDesc END,J.TranType,";
            sqlSelect = sqlSelect + "J.Purpose, J.ClientID,J.JobID,J.NominalID,J.AnalysisID,NA.Description as Analysis,";
            sqlSelect = sqlSelect + "J.NetAmount,J.VATAmount,J.GrossAmount, J.VATCode,J.VATRate,J.Narration,";
            sqlSelect = sqlSelect + "J.ProformaBill,J.IgnoreWIP,CL.NameID, NM.Name as ClientName, JB.Name As JobName,";
            sqlSelect = sqlSelect + "J.AllocAmount, J.Purpose, CL.Code as ClientCode, JB.Code as JobCode, J.YearFlag,J.ReviewedByID,J.ApprovedByID,J.SignOffByID,";
            sqlSelect = sqlSelect + "S.Name as CreatedBy, J.CreatedOn, S1.Name as LastChangedBy, J.LastChangedOn,S2.Name as Partner,";
            // A null or empty CurrentStatus is shown as 'Signed Off'. The status filters below
            // test the raw J.CurrentStatus column, so a 'Signed Off' filter does not match rows
            // whose stored status is null or empty even though the grid shows them that way.
            sqlSelect = sqlSelect + "CurrentStatus=CASE WHEN  J.CurrentStatus is null or J.CurrentStatus='' THEN 'Signed Off' ELSE J.CurrentStatus END,S3.Code as DraftedBy, ";
            // This fragment ends with a comma, so one of the ColorCode expressions that follow
            // must complete the select list before FROM.
            sqlSelect = sqlSelect + "J.DraftDate,S4.Code as ReviewedBy,J.ReviewDate,S5.Code as ApprovedBy,J.ApproveDate,S6.Code as SignedOffBy,J.SignOffDate,J.PartnerID,J.ManagerID,J.LeadStaffID,J.OriginalDate,  ";
            // With draft billing off, every row is coloured as approved whatever its status.
            if (strDraftBilling == "No") sqlSelect = sqlSelect + "ColorCode='Approved' ";
            // With draft billing on, a row is 'Approved' when its status is 'Signed Off', null or
            // empty, and 'Draft' for any other status such as 'Reviewed'.
            if (strDraftBilling == "Yes") sqlSelect = sqlSelect + "ColorCode=CASE WHEN J.CurrentStatus='Signed Off' or J.CurrentStatus is null or J.CurrentStatus='' THEN 'Approved' ELSE 'Draft' END ";
            sqlSelect = sqlSelect + "From Journal J ";
            // Inner joins drop journals whose client or client name row is missing. All later
            // joins are left joins, so missing jobs, periods, analysis codes or staff only leave
            // those columns null.
            sqlSelect = sqlSelect + "Inner Join Client CL ON J.ClientID = CL.ID ";
            sqlSelect = sqlSelect + "Inner Join Name NM ON (NM.ID = CL.NameID) ";
            sqlSelect = sqlSelect + "Left Outer Join PeriodsDate PD ON J.PeriodNo = PD.PeriodNo ";
            sqlSelect = sqlSelect + "Left Outer Join NominalAnalysis NA ON (NA.ID = J.AnalysisID) ";
            sqlSelect = sqlSelect + "Left Outer Join Job JB ON J.JobID = JB.ID ";
            sqlSelect = sqlSelect + "Left Outer Join Staff S ON S.ID = J.CreatedBy ";
            sqlSelect = sqlSelect + "Left Outer Join Staff S1 ON S1.ID = J.LastChangedBy ";
            // The Partner name comes from the client's partner, while the PartnerID column in the
            // select list is the journal's own field.
            sqlSelect = sqlSelect + "Left Outer Join Staff S2 ON S2.ID = CL.PartnerID ";
            sqlSelect = sqlSelect + "Left  Join Staff S3 ON S3.ID = J.DraftedByID ";
            sqlSelect = sqlSelect + "Left  Join Staff S4 ON S4.ID = J.ReviewedByID ";
            sqlSelect = sqlSelect + "Left  Join Staff S5 ON S5.ID = J.ApprovedByID ";
            sqlSelect = sqlSelect + "Left  Join Staff S6 ON S6.ID = J.SignOffByID ";


            // Standalone mode ignores strTranType and TransactionYear. It instead lists
            // credit-side entries whose net amount differs from the allocated amount, meaning
            // entries not yet fully allocated.
            if (boolStandAlone)
            {
                // A Fees Journal qualifies only for the two listed purposes. The extra parentheses
                // keep this OR inside the type test so the allocation and sub-type conditions
                // apply to every row.
                sqlSelect = sqlSelect + "Where (J.TranType IN ('Sales Credit Note', 'Receipt') or (J.TranType='Fees Journal' ";
                sqlSelect = sqlSelect + "AND J.PURPOSE IN('Write-Off Bad Debts', 'Rounding Credit'))) ";
                sqlSelect = sqlSelect + "AND J.NetAmount<>J.AllocAmount AND ";
            }
            else
                sqlSelect = sqlSelect + "Where J.TranType IN (@TranType) AND ";
            // Both WHERE branches above end in "AND ", so this condition always completes the
            // clause and every row must be a 'Master Control' entry.
            sqlSelect = sqlSelect + "J.TranSubTYpe = 'Master Control' ";
            // Apply transactionYear filter
            if (!boolStandAlone)
            {
                // Any other year text adds no YearFlag condition, so both current and previous
                // year rows are returned.
                if (TransactionYear == "Current Year Transactions")
                    sqlSelect = sqlSelect + "AND J.YearFlag = 'C' ";
                else if (TransactionYear == "Previous Year Transactions")
                    sqlSelect = sqlSelect + "AND J.YearFlag = 'L' ";
            }


            // "My" keeps rows where the given staff member holds any of seven roles on the
            // journal, further limited to the selected statuses.
            if (strBillByFilterData == "My")
            {
                // If none of the four status flags is "Yes", the else branch below returns an
                // empty table instead of running the query.
                if (strDraftFilterData == "Yes" || strApproveFilterData == "Yes" || strReviewFilterData == "Yes" || strSignOffFilterData == "Yes")
                {
                    // The outer group is opened with two parentheses: one wraps the whole
                    // condition and one wraps the staff-role ORs. Example: staff 42 with Draft and
                    // Sign Off selected gives rows where any role ID equals 42 and the status is
                    // 'Drafted' or 'Signed Off'.
                    sqlSelect = sqlSelect + "AND ((J.PartnerID=" + intStaffID + " OR J.ManagerID=" + intStaffID + " OR J.LeadStaffID=" + intStaffID + " OR J.DraftedByID=" + intStaffID + " OR J.ReviewedByID=" + intStaffID + " OR J.ApprovedByID=" + intStaffID + " OR J.SignOffByID=" + intStaffID + ") AND (";
                    if (strDraftFilterData == "Yes")
                        sqlSelect = sqlSelect + "J.CurrentStatus ='Drafted'";
                    // Each later status adds a leading OR only when an earlier flag was "Yes".
                    // This keeps the first term in the list free of a leading OR whichever flags
                    // are set.
                    if (strReviewFilterData == "Yes")
                    {
                        if (strDraftFilterData == "Yes")
                            sqlSelect = sqlSelect + "OR J.CurrentStatus ='Reviewed' ";
                        else
                            sqlSelect = sqlSelect + "J.CurrentStatus ='Reviewed' ";
                    }
                    if (strApproveFilterData == "Yes")
                    {
                        if (strDraftFilterData == "Yes" || strReviewFilterData == "Yes")
                            sqlSelect = sqlSelect + "OR J.CurrentStatus ='Approved' ";
                        else
                            sqlSelect = sqlSelect + "J.CurrentStatus ='Approved' ";
                    }
                    if (strSignOffFilterData == "Yes")
                    {
                        if (strDraftFilterData == "Yes" || strReviewFilterData == "Yes" || strApproveFilterData == "Yes")
                            sqlSelect = sqlSelect + "OR J.CurrentStatus ='Signed Off' ";
                        else
                            sqlSelect = sqlSelect + "J.CurrentStatus ='Signed Off' ";
                    }
                    // On the closing path, "))" ends the status OR list and then the outer group
                    // opened with the staff test, which balances the two parentheses opened above.
                    if (sqlSelect.EndsWith("AND ("))
                    {
                        sqlSelect = sqlSelect.Remove(sqlSelect.LastIndexOf("AND ("), 5);
                    }
                    else
                        sqlSelect = sqlSelect + "))";
                }
                else
                {
                    // This empty table carries the same preset columns as the filled one. It has
                    // none of the columns Fill would add, such as CreatedBy, so callers should not
                    // assume those columns exist when the table is empty.
                    dt = new DataTable();
                    dt.Columns.Add("ID", System.Type.GetType("System.Int32"));
                    dt.Columns.Add("TRANID", System.Type.GetType("System.Int32"));
                    dt.Columns.Add("DOCNO", System.Type.GetType("System.String"));
                    dt.Columns.Add("RefNo", System.Type.GetType("System.String"));
                    dt.Columns.Add("TranDate", System.Type.GetType("System.DateTime"));
                    dt.Columns.Add("PeriodNo", System.Type.GetType("System.Int32"));
                    dt.Columns.Add("PeriodDesc", System.Type.GetType("System.String"));
                    dt.Columns.Add("TranType", System.Type.GetType("System.String"));
                    dt.Columns.Add("Purpose", System.Type.GetType("System.String"));
                    dt.Columns.Add("ClientID", System.Type.GetType("System.Int32"));
                    dt.Columns.Add("ClientCode", System.Type.GetType("System.String"));
                    dt.Columns.Add("ClientName", System.Type.GetType("System.String"));
                    dt.Columns.Add("JobID", System.Type.GetType("System.Int32"));
                    dt.Columns.Add("JobCode", System.Type.GetType("System.String"));
                    dt.Columns.Add("JobName", System.Type.GetType("System.String"));
                    dt.Columns.Add("NominalID", System.Type.GetType("System.Int32"));
                    dt.Columns.Add("AnalysisID", System.Type.GetType("System.Int32"));
                    dt.Columns.Add("NetAmount", System.Type.GetType("System.Double"));
                    dt.Columns.Add("VATAmount", System.Type.GetType("System.Double"));
                    dt.Columns.Add("GrossAmount", System.Type.GetType("System.Double"));
                    dt.Columns.Add("Analysis", System.Type.GetType("System.String"));
                    dt.Columns.Add("VATCode", System.Type.GetType("System.String"));
                    dt.Columns.Add("VATRate", System.Type.GetType("System.Double"));
                    dt.Columns.Add("Narration", System.Type.GetType("System.String"));
                    dt.Columns.Add("ProformaBill", System.Type.GetType("System.String"));
                    dt.Columns.Add("IgnoreWIP", System.Type.GetType("System.String"));
                    dt.Columns.Add("YearFlag", System.Type.GetType("System.String"));
                    dt.Columns.Add("Partner", System.Type.GetType("System.String"));
                    dt.Columns.Add("ReviewedByID", System.Type.GetType("System.Int32"));
                    dt.Columns.Add("ApprovedByID", System.Type.GetType("System.Int32"));
                    dt.Columns.Add("SignOffByID", System.Type.GetType("System.Int32"));
                    dt.Columns.Add("CurrentStatus", System.Type.GetType("System.String"));
                    dt.Columns.Add("DraftedBy", System.Type.GetType("System.String"));
                    dt.Columns.Add("DraftDate", System.Type.GetType("System.DateTime"));
                    dt.Columns.Add("ReviewedBy", System.Type.GetType("System.String"));
                    dt.Columns.Add("ReviewDate", System.Type.GetType("System.DateTime"));
                    dt.Columns.Add("ApprovedBy", System.Type.GetType("System.String"));
                    dt.Columns.Add("ApproveDate", System.Type.GetType("System.DateTime"));
                    dt.Columns.Add("SignedOffBy", System.Type.GetType("System.String"));
                    dt.Columns.Add("SignOffDate", System.Type.GetType("System.DateTime"));
                    dt.Columns.Add("PartnerID", System.Type.GetType("System.Int32"));
                    dt.Columns.Add("ManagerID", System.Type.GetType("System.Int32"));
                    dt.Columns.Add("LeadStaffID", System.Type.GetType("System.Int32"));
                    dt.Columns.Add("ColorCode", System.Type.GetType("System.String"));
                    dt.Columns.Add("OriginalDate", System.Type.GetType("System.DateTime"));
                    
                    // The method returns here, skipping the query, and never opens the connection.
                    adap.Dispose();
                    adap = null;
                    Cursor.Current = Cursors.Default;
                    return dt;
                }
            }
            // "All" applies the status filter only, with no staff-role restriction. A bill-by
            // value other than "My" or "All" adds no status condition at all.
            if (strBillByFilterData == "All")
            {
                if (strDraftFilterData == "Yes" || strApproveFilterData == "Yes" || strReviewFilterData == "Yes" || strSignOffFilterData == "Yes")
                {
                    // A single "AND (" opens the status group; unlike the "My" branch there is no
                    // outer staff group to open.
                    sqlSelect = sqlSelect + "AND (";
                    if (strDraftFilterData == "Yes")
                        sqlSelect = sqlSelect + "J.CurrentStatus ='Drafted'";
                    if (strReviewFilterData == "Yes")
                    {
                        if (strDraftFilterData == "Yes")
                            sqlSelect = sqlSelect + "OR J.CurrentStatus ='Reviewed' ";
                        else
                            sqlSelect = sqlSelect + "J.CurrentStatus ='Reviewed' ";
                    }
                    if (strApproveFilterData == "Yes")
                    {
                        if (strDraftFilterData == "Yes" || strReviewFilterData == "Yes")
                            sqlSelect = sqlSelect + "OR J.CurrentStatus ='Approved' ";
                        else
                            sqlSelect = sqlSelect + "J.CurrentStatus ='Approved' ";
                    }
                    if (strSignOffFilterData == "Yes")
                    {
                        if (strDraftFilterData == "Yes" || strReviewFilterData == "Yes" || strApproveFilterData == "Yes")
                            sqlSelect = sqlSelect + "OR J.CurrentStatus ='Signed Off' ";
                        else
                            sqlSelect = sqlSelect + "J.CurrentStatus ='Signed Off' ";
                    }
                    // On the closing path, one ")" ends the status OR list. Example: Review and
                    // Approve selected gives AND (J.CurrentStatus ='Reviewed' OR J.CurrentStatus
                    // ='Approved' ).
                    if (sqlSelect.EndsWith("AND ("))
                    {
                        sqlSelect = sqlSelect.Remove(sqlSelect.LastIndexOf("AND ("), 5);
                    }
                    else
                        sqlSelect = sqlSelect + ")";
                }
                else
                {
                    // As in the "My" branch, choosing "All" with no status selected returns an
                    // empty table with the preset schema instead of querying.
                    dt = new DataTable();
                    dt.Columns.Add("ID", System.Type.GetType("System.Int32"));
                    dt.Columns.Add("TRANID", System.Type.GetType("System.Int32"));
                    dt.Columns.Add("DOCNO", System.Type.GetType("System.String"));
                    dt.Columns.Add("RefNo", System.Type.GetType("System.String"));
                    dt.Columns.Add("TranDate", System.Type.GetType("System.DateTime"));
                    dt.Columns.Add("PeriodNo", System.Type.GetType("System.Int32"));
                    dt.Columns.Add("PeriodDesc", System.Type.GetType("System.String"));
                    dt.Columns.Add("TranType", System.Type.GetType("System.String"));
                    dt.Columns.Add("Purpose", System.Type.GetType("System.String"));
                    dt.Columns.Add("ClientID", System.Type.GetType("System.Int32"));
                    dt.Columns.Add("ClientCode", System.Type.GetType("System.String"));
                    dt.Columns.Add("ClientName", System.Type.GetType("System.String"));
                    dt.Columns.Add("JobID", System.Type.GetType("System.Int32"));
                    dt.Columns.Add("JobCode", System.Type.GetType("System.String"));
                    dt.Columns.Add("JobName", System.Type.GetType("System.String"));
                    dt.Columns.Add("NominalID", System.Type.GetType("System.Int32"));
                    dt.Columns.Add("AnalysisID", System.Type.GetType("System.Int32"));
                    dt.Columns.Add("NetAmount", System.Type.GetType("System.Double"));
                    dt.Columns.Add("VATAmount", System.Type.GetType("System.Double"));
                    dt.Columns.Add("GrossAmount", System.Type.GetType("System.Double"));
                    dt.Columns.Add("Analysis", System.Type.GetType("System.String"));
                    dt.Columns.Add("VATCode", System.Type.GetType("System.String"));
                    dt.Columns.Add("VATRate", System.Type.GetType("System.Double"));
                    dt.Columns.Add("Narration", System.Type.GetType("System.String"));
                    dt.Columns.Add("ProformaBill", System.Type.GetType("System.String"));
                    dt.Columns.Add("IgnoreWIP", System.Type.GetType("System.String"));
                    dt.Columns.Add("YearFlag", System.Type.GetType("System.String"));
                    dt.Columns.Add("Partner", System.Type.GetType("System.String"));
                    dt.Columns.Add("ReviewedByID", System.Type.GetType("System.Int32"));
                    dt.Columns.Add("ApprovedByID", System.Type.GetType("System.Int32"));
                    dt.Columns.Add("SignOffByID", System.Type.GetType("System.Int32"));
                    dt.Columns.Add("CurrentStatus", System.Type.GetType("System.String"));
                    dt.Columns.Add("DraftedBy", System.Type.GetType("System.String"));
                    dt.Columns.Add("DraftDate", System.Type.GetType("System.DateTime"));
                    dt.Columns.Add("ReviewedBy", System.Type.GetType("System.String"));
                    dt.Columns.Add("ReviewDate", System.Type.GetType("System.DateTime"));
                    dt.Columns.Add("ApprovedBy", System.Type.GetType("System.String"));
                    dt.Columns.Add("ApproveDate", System.Type.GetType("System.DateTime"));
                    dt.Columns.Add("SignedOffBy", System.Type.GetType("System.String"));
                    dt.Columns.Add("SignOffDate", System.Type.GetType("System.DateTime"));
                    dt.Columns.Add("PartnerID", System.Type.GetType("System.Int32"));
                    dt.Columns.Add("ManagerID", System.Type.GetType("System.Int32"));
                    dt.Columns.Add("LeadStaffID", System.Type.GetType("System.Int32"));
                    dt.Columns.Add("ColorCode", System.Type.GetType("System.String"));
                    dt.Columns.Add("OriginalDate", System.Type.GetType("System.DateTime"));
                    adap.Dispose();
                    adap = null;
                    Cursor.Current = Cursors.Default;
                    return dt;
                }
            }
            // Only SqlException is caught below. Any other exception leaves this method without
            // resetting the cursor or closing the connection.
            try
            {

                dt = new DataTable();
                cmd.Connection = this.Connection;
                cmd.CommandText = sqlSelect;
                // The connection is opened only if it is closed, and it is closed again on both
                // the success and SqlException paths.
                if (this.Connection.State == ConnectionState.Closed)
                {
                    this.Connection.Open();
                }

                // Columns are defined before Fill so their types and order are fixed. Fill matches
                // result columns by name and appends any it does not find, such as CreatedBy and
                // LastChangedBy.
                dt.Columns.Add("ID", System.Type.GetType("System.Int32"));
                dt.Columns.Add("TRANID", System.Type.GetType("System.Int32"));
                dt.Columns.Add("DOCNO", System.Type.GetType("System.String"));
                dt.Columns.Add("RefNo", System.Type.GetType("System.String"));
                dt.Columns.Add("TranDate", System.Type.GetType("System.DateTime"));
                dt.Columns.Add("PeriodNo", System.Type.GetType("System.Int32"));
                dt.Columns.Add("PeriodDesc", System.Type.GetType("System.String"));
                dt.Columns.Add("TranType", System.Type.GetType("System.String"));
                dt.Columns.Add("Purpose", System.Type.GetType("System.String"));
                dt.Columns.Add("ClientID", System.Type.GetType("System.Int32"));
                dt.Columns.Add("ClientCode", System.Type.GetType("System.String"));
                dt.Columns.Add("ClientName", System.Type.GetType("System.String"));
                dt.Columns.Add("JobID", System.Type.GetType("System.Int32"));
                dt.Columns.Add("JobCode", System.Type.GetType("System.String"));
                dt.Columns.Add("JobName", System.Type.GetType("System.String"));
                dt.Columns.Add("NominalID", System.Type.GetType("System.Int32"));
                dt.Columns.Add("AnalysisID", System.Type.GetType("System.Int32"));
                dt.Columns.Add("NetAmount", System.Type.GetType("System.Double"));
                dt.Columns.Add("VATAmount", System.Type.GetType("System.Double"));
                dt.Columns.Add("GrossAmount", System.Type.GetType("System.Double"));
                dt.Columns.Add("Analysis", System.Type.GetType("System.String"));
                dt.Columns.Add("VATCode", System.Type.GetType("System.String"));
                dt.Columns.Add("VATRate", System.Type.GetType("System.Double"));
                dt.Columns.Add("Narration", System.Type.GetType("System.String"));
                dt.Columns.Add("ProformaBill", System.Type.GetType("System.String"));
                dt.Columns.Add("IgnoreWIP", System.Type.GetType("System.String"));
                dt.Columns.Add("YearFlag", System.Type.GetType("System.String"));
                dt.Columns.Add("Partner", System.Type.GetType("System.String"));
                dt.Columns.Add("ReviewedByID", System.Type.GetType("System.Int32"));
                dt.Columns.Add("ApprovedByID", System.Type.GetType("System.Int32"));
                dt.Columns.Add("SignOffByID", System.Type.GetType("System.Int32"));
                dt.Columns.Add("CurrentStatus", System.Type.GetType("System.String"));
                dt.Columns.Add("DraftedBy", System.Type.GetType("System.String"));
                dt.Columns.Add("DraftDate", System.Type.GetType("System.DateTime"));
                dt.Columns.Add("ReviewedBy", System.Type.GetType("System.String"));
                dt.Columns.Add("ReviewDate", System.Type.GetType("System.DateTime"));
                dt.Columns.Add("ApprovedBy", System.Type.GetType("System.String"));
                dt.Columns.Add("ApproveDate", System.Type.GetType("System.DateTime"));
                dt.Columns.Add("SignedOffBy", System.Type.GetType("System.String"));
                dt.Columns.Add("SignOffDate", System.Type.GetType("System.DateTime"));
                dt.Columns.Add("PartnerID", System.Type.GetType("System.Int32"));
                dt.Columns.Add("ManagerID", System.Type.GetType("System.Int32"));
                dt.Columns.Add("LeadStaffID", System.Type.GetType("System.Int32"));
                dt.Columns.Add("ColorCode", System.Type.GetType("System.String"));
                dt.Columns.Add("OriginalDate", System.Type.GetType("System.DateTime"));
                // The adapter runs its own command built from the finished SQL text on the shared
                // connection.
                adap.SelectCommand = new SqlCommand(sqlSelect, Connection);
                // @TranType is bound only when the WHERE text contains it, which is the
                // non-standalone branch. Because IN holds a single parameter, it matches one
                // transaction type exactly. A null type is sent as DBNull, which matches no row.
                if (!boolStandAlone)
                    adap.SelectCommand.Parameters.AddWithValue("@TranType", (object)strTranType ?? DBNull.Value);
                // Fill adds one DataRow per result row. Values go into the preset typed columns by
                // name, so a database value that cannot convert to its column's type raises an
                // error here.
                adap.Fill(dt);

                // Rows with AnalysisID 0 have their Analysis text replaced with "Split Analysis",
                // whatever the join returned. Rows with a null AnalysisID do not match this filter
                // and keep their joined value.
                foreach (var dr in dt.Select("AnalysisID=0"))
                    dr["Analysis"] = "Split Analysis";

                adap.Dispose();
                cmd.Dispose();
                this.Connection.Close();
                Cursor.Current = Cursors.Default;
                return dt;

            }
            catch (SqlException ex)
            {
                // The full exception text is kept in ErrorMsg and the method returns null, so
                // callers must check for null before binding the result.
                ErrorMsg = ex.ToString();
                adap.Dispose();
                cmd.Dispose();
                this.Connection.Close();
                Cursor.Current = Cursors.Default;
                dt = null;
                return dt;
            }
            finally
            {

            }
        }
    }
}
