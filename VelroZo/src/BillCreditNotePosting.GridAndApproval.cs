/*
 * Loads Journal master-control rows into a typed DataTable for a credit-note grid, and moves a
 * sales credit note through review, approval and sign-off. FetchGridData builds a SELECT joining
 * client, name, period, analysis, job and staff tables, filters by transaction type, fills the
 * table through the shared Connection and then closes it. ApproveBill opens its own connection
 * from ConnStr and, in one transaction, updates the Journal rows for TranID and then the WIP rows
 * linked to them. TranID, DocNo and UserID are read from class state, so they must be set before
 * ApproveBill is called. Failures are reported by return value: null with ErrorMsg set from
 * FetchGridData on a SqlException, and false from ApproveBill.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Collections.Generic;
namespace VelroZo
{
public partial class BillCreditNotePosting 
{
	#region FETCHING DATA FOR CREDIT NOTE GRID LOAD
	/// <summary>
	/// strTranType holds several type names joined by "','", for example "Sales Invoice','Sales
	/// Credit Note". boolStandAlone replaces that list with a fixed credit-note filter and also
	/// ignores TransactionYear.
	/// </summary>
	public DataTable FetchGridData(string strTranType,bool boolStandAlone,string TransactionYear)
    {
      string strSelect;
      DataTable dtgInvoice = null;
      SqlCommand cmd = new SqlCommand();
      SqlDataAdapter adapter = new SqlDataAdapter();
      List<SqlParameter> tranTypeParams = new List<SqlParameter>();
      // The wait cursor is put back to the default on both the success path and the SqlException
      // path below.
      Cursor.Current = Cursors.WaitCursor;
      
	  
		// PeriodDesc becomes 'Previous Year' whenever YearFlag is 'L'. A null or empty
		// CurrentStatus is reported as 'Signed Off'. ColorCode depends on strDraftBilling: "No"
		// marks every row Approved, and "Yes" marks a row Draft unless its status is Signed Off,
		// null or empty.
		strSelect = "Select J.ID, J.TranID,J.DocNO,J.RefNO,J.TranDate,J.PeriodNo,"
              + "PeriodDesc=CASE WHEN  J.YearFlag='L' THEN 'Previous Year' ELSE PD.PeriodDesc END,J.TranType,"
              + "J.Purpose, J.ClientID,J.JobID,J.NominalID,J.AnalysisID,NA.Description as Analysis,"
              + "J.NetAmount,J.VATAmount,J.GrossAmount, J.VATCode,J.VATRate,J.Narration,"
              + "J.ProformaBill,J.IgnoreWIP,CL.NameID, NM.Name as ClientName, JB.Name As JobName,"
              + "J.AllocAmount, J.Purpose, CL.Code as ClientCode, JB.Code as JobCode, J.YearFlag,J.ReviewedByID,J.ApprovedByID,J.SignOffByID,"
              + "S.Name as CreatedBy, J.CreatedOn, S1.Name as LastChangedBy, J.LastChangedOn,S2.Name as Partner,"
              + "CurrentStatus=CASE WHEN  J.CurrentStatus is null or J.CurrentStatus='' THEN 'Signed Off' ELSE J.CurrentStatus END,S3.Code as DraftedBy, "
			  + "J.DraftDate,S4.Code as ReviewedBy,J.ReviewDate,S5.Code as ApprovedBy,J.ApproveDate,S6.Code as SignedOffBy,J.SignOffDate,J.PartnerID,J.ManagerID,J.LeadStaffID,J.OriginalDate,  "
              + (strDraftBilling=="No" ? "ColorCode='Approved' " : strDraftBilling=="Yes" ? "ColorCode=CASE WHEN J.CurrentStatus='Signed Off' or J.CurrentStatus is null or J.CurrentStatus='' THEN 'Approved' ELSE 'Draft' END " : "")
              + "From Journal J "
              + "Inner Join Client CL ON J.ClientID = CL.ID "
              + "Inner Join Name NM ON (NM.ID = CL.NameID) "
              + "Left Outer Join PeriodsDate PD ON J.PeriodNo = PD.PeriodNo "
              + "Left Outer Join NominalAnalysis NA ON (NA.ID = J.AnalysisID) "
              + "Left Outer Join Job JB ON J.JobID = JB.ID "
              + "Left Outer Join Staff S ON S.ID = J.CreatedBy "
              + "Left Outer Join Staff S1 ON S1.ID = J.LastChangedBy "
              + "Left Outer Join Staff S2 ON S2.ID = CL.PartnerID "
              + "Left  Join Staff S3 ON S3.ID = J.DraftedByID "
              + "Left  Join Staff S4 ON S4.ID = J.ReviewedByID "
              + "Left  Join Staff S5 ON S5.ID = J.ApprovedByID "
              + "Left  Join Staff S6 ON S6.ID = J.SignOffByID ";
        // Standalone mode keeps sales credit notes, receipts, and fees journals with the two
        // listed purposes, but only where NetAmount differs from AllocAmount. The trailing AND is
        // completed by the TranSubType condition added after this branch.
        if (boolStandAlone)
		{
			strSelect = strSelect + "Where (J.TranType IN ('Sales Credit Note', 'Receipt') or (J.TranType='Fees Journal' "
                            + "AND J.PURPOSE IN('Write-Off Bad Debts', 'Rounding Credit'))) "
                            + "AND J.NetAmount<>J.AllocAmount AND ";
        }
        else
        {
            // Each split value becomes its own parameter. For example, "Sales Invoice','Sales
            // Credit Note" yields @TranType0 and @TranType1 and the clause "IN
            // (@TranType0,@TranType1)". A null strTranType is treated like an empty string and
            // still produces one parameter.
            string[] tranTypes = (strTranType ?? "").Split(new string[] { "','" }, StringSplitOptions.None);
            List<string> paramNames = new List<string>();
            for (int i = 0; i < tranTypes.Length; i++)
            {
                paramNames.Add("@TranType" + i);
                tranTypeParams.Add(new SqlParameter("@TranType" + i, tranTypes[i]));
            }
            strSelect = strSelect + "Where J.TranType IN (" + string.Join(",", paramNames) + ") AND ";
        }

        // Only master-control rows are listed. This condition closes the "AND " left open by
        // either branch above.
        strSelect = strSelect + "J.TranSubTYpe = 'Master Control' ";
		
		if (!boolStandAlone)
        {
            // Any other TransactionYear text adds no YearFlag filter, so rows from both years are
            // returned.
            if (TransactionYear == "Current Year Transactions")
                strSelect += "AND J.YearFlag = 'C' ";
            else if (TransactionYear == "Previous Year Transactions")
                strSelect += "AND J.YearFlag = 'L' ";
        }
        try
        {
			
            dtgInvoice =  new DataTable();
            cmd.Connection = Connection;
            cmd.CommandText = strSelect;
            // Connection is shared class state. It is opened here only when closed and is closed
            // again after the fill on both paths.
            if (Connection.State == ConnectionState.Closed)
            {
                Connection.Open();
            }
            // The columns are declared in advance so that the query results land in these types.
            // Query columns with no declared match, such as NameID or AllocAmount, are added by
            // Fill under the adapter's default schema handling.
            dtgInvoice.Columns.Add("ID", Type.GetType("System.Int32"));
            dtgInvoice.Columns.Add("TRANID", Type.GetType("System.Int32"));
            dtgInvoice.Columns.Add("DOCNO", Type.GetType("System.String"));
            dtgInvoice.Columns.Add("RefNo", Type.GetType("System.String"));
            dtgInvoice.Columns.Add("TranDate", Type.GetType("System.DateTime"));
            dtgInvoice.Columns.Add("PeriodNo", Type.GetType("System.Int32"));
            dtgInvoice.Columns.Add("PeriodDesc", Type.GetType("System.String"));
            dtgInvoice.Columns.Add("TranType", Type.GetType("System.String"));
            dtgInvoice.Columns.Add("Purpose", Type.GetType("System.String"));
            dtgInvoice.Columns.Add("ClientID", Type.GetType("System.Int32"));
            dtgInvoice.Columns.Add("ClientCode", Type.GetType("System.String"));
            dtgInvoice.Columns.Add("ClientName", Type.GetType("System.String"));
            dtgInvoice.Columns.Add("JobID", Type.GetType("System.Int32"));
            dtgInvoice.Columns.Add("JobCode", Type.GetType("System.String"));
            dtgInvoice.Columns.Add("JobName", Type.GetType("System.String"));
            dtgInvoice.Columns.Add("NominalID", Type.GetType("System.Int32"));
            dtgInvoice.Columns.Add("AnalysisID", Type.GetType("System.Int32"));
            dtgInvoice.Columns.Add("NetAmount", Type.GetType("System.Double"));
            dtgInvoice.Columns.Add("VATAmount", Type.GetType("System.Double"));
            dtgInvoice.Columns.Add("GrossAmount", Type.GetType("System.Double"));
            dtgInvoice.Columns.Add("Analysis", Type.GetType("System.String"));
            dtgInvoice.Columns.Add("VATCode", Type.GetType("System.String"));
            dtgInvoice.Columns.Add("VATRate", Type.GetType("System.Double"));
            dtgInvoice.Columns.Add("Narration", Type.GetType("System.String"));
            dtgInvoice.Columns.Add("ProformaBill", Type.GetType("System.String"));
            dtgInvoice.Columns.Add("IgnoreWIP", Type.GetType("System.String"));
            dtgInvoice.Columns.Add("YearFlag", Type.GetType("System.String"));
			dtgInvoice.Columns.Add("Partner", Type.GetType("System.String"));
			dtgInvoice.Columns.Add("ReviewedByID", Type.GetType("System.Int32"));
			dtgInvoice.Columns.Add("ApprovedByID", Type.GetType("System.Int32"));
			dtgInvoice.Columns.Add("SignOffByID", Type.GetType("System.Int32"));
			dtgInvoice.Columns.Add("CurrentStatus", Type.GetType("System.String"));
	        dtgInvoice.Columns.Add("DraftedBy", Type.GetType("System.String"));
	        dtgInvoice.Columns.Add("DraftDate", Type.GetType("System.DateTime"));
			dtgInvoice.Columns.Add("ReviewedBy", Type.GetType("System.String"));
			dtgInvoice.Columns.Add("ReviewDate", Type.GetType("System.DateTime"));
			dtgInvoice.Columns.Add("ApprovedBy", Type.GetType("System.String"));
			dtgInvoice.Columns.Add("ApproveDate", Type.GetType("System.DateTime"));
			dtgInvoice.Columns.Add("SignedOffBy", Type.GetType("System.String"));
			dtgInvoice.Columns.Add("SignOffDate", Type.GetType("System.DateTime"));
			dtgInvoice.Columns.Add("PartnerID", Type.GetType("System.Int32"));
			dtgInvoice.Columns.Add("ManagerID", Type.GetType("System.Int32"));
			dtgInvoice.Columns.Add("LeadStaffID", Type.GetType("System.Int32"));
			dtgInvoice.Columns.Add("ColorCode", Type.GetType("System.String"));
			dtgInvoice.Columns.Add("OriginalDate", Type.GetType("System.DateTime"));
            // The TranType parameters built for the non-standalone filter are attached to the
            // command the adapter actually runs. In standalone mode the list is empty.
            adapter.SelectCommand = new SqlCommand(strSelect, Connection);
            adapter.SelectCommand.Parameters.AddRange(tranTypeParams.ToArray());
            adapter.Fill(dtgInvoice);
            // An AnalysisID of 0 marks a row whose analysis is split. Its joined description is
            // replaced with the "Split Analysis" label for display.
            foreach (DataRow row in dtgInvoice.Select("AnalysisID=0"))
                row["Analysis"] = "Split Analysis";
            adapter.Dispose();
            cmd.Dispose();
            Connection.Close();
            Cursor.Current = Cursors.Default;
            return dtgInvoice;
        }
        catch (SqlException objException)
        {
            // Only SqlException is caught here. The full exception text goes to ErrorMsg, and the
            // null return tells the caller the grid could not be loaded.
            ErrorMsg = objException.ToString();
            adapter.Dispose();
            cmd.Dispose();
            Connection.Close();
            Cursor.Current = Cursors.Default;
            return null;
        }
    }
	#endregion
	
	#region BILL Approve
	/// <summary>
	/// strApprovalLevel is one of "Review", "Approve" or "SignOff". Each sets CurrentStatus
	/// together with its own staff ID and date columns. boolUpdateCrNoteNo matters only at SignOff,
	/// where it also writes DocNo to Journal and WIP. The method returns true after a commit and
	/// false on any error inside the try block.
	/// </summary>
	public bool ApproveBill(int intStaffID, string strApprovalLevel, bool boolUpdateCrNoteNo)
    {
        using (SqlConnection conn = new SqlConnection(ConnStr))
        {
            conn.Open();
            SqlCommand cmd = conn.CreateCommand();
            // Both the Journal and the WIP updates run in this one transaction, so they either
            // commit together or are rolled back together.
            SqlTransaction transaction = conn.BeginTransaction("DITransaction");
            cmd.Connection = conn;
            cmd.Transaction = transaction;

            try
            {
                // Both operands of & are evaluated, which gives the same result as && for these
                // two bools. DocNo is placed in the SET list only when signing off with a new
                // credit note number.
                if (strApprovalLevel == "SignOff" & boolUpdateCrNoteNo)
                    cmd.CommandText = "UPDATE JOURNAL SET DocNo=@DocNo,CurrentStatus=@CurrentStatus,";
                else
                    cmd.CommandText = "UPDATE JOURNAL SET CurrentStatus=@CurrentStatus,";
                if (strApprovalLevel == "Review")
                    cmd.CommandText += "ReviewedByID=@ReviewedByID,ReviewDate=@ReviewDate ";
                if (strApprovalLevel == "Approve")
                    cmd.CommandText += "ApprovedByID=@ApprovedByID,ApproveDate=@ApproveDate ";
                if (strApprovalLevel == "SignOff")
                    cmd.CommandText += "SignOffByID=@SignOffByID,SignOffDate=@SignOffDate ";
                // The update hits every Journal row carrying this TranID whose type is Sales
                // Credit Note, not just a single row.
                cmd.CommandText += "WHERE TRANID = @TRANID AND ";
                cmd.CommandText += "TRANTYPE='Sales Credit Note' ";
                cmd.Parameters.Clear();
                cmd.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@CurrentStatus", SqlDbType.VarChar));
                if (strApprovalLevel == "Review")
                {
                    cmd.Parameters.Add(new SqlParameter("@ReviewedByID", SqlDbType.Int));
                    cmd.Parameters.Add(new SqlParameter("@ReviewDate", SqlDbType.DateTime));
                }
                if (strApprovalLevel == "Approve")
                {
                    cmd.Parameters.Add(new SqlParameter("@ApprovedByID", SqlDbType.Int));
                    cmd.Parameters.Add(new SqlParameter("@ApproveDate", SqlDbType.DateTime));
                }
                if (strApprovalLevel == "SignOff")
                {
                    cmd.Parameters.Add(new SqlParameter("@SignOffByID", SqlDbType.Int));
                    cmd.Parameters.Add(new SqlParameter("@SignOffDate", SqlDbType.DateTime));
                    if (boolUpdateCrNoteNo)
                        cmd.Parameters.Add(new SqlParameter("@DocNo", SqlDbType.VarChar));
                }
                cmd.Parameters.Add(new SqlParameter("@LASTCHANGEDBY", SqlDbType.Int));
                cmd.Parameters.Add(new SqlParameter("@LASTCHANGEDON", SqlDbType.DateTime));
                // TranID comes from class state, so it must hold the credit note's transaction ID
                // before the call.
                cmd.Parameters["@TRANID"].Value = TranID;
                if (strApprovalLevel == "Review")
                    cmd.Parameters["@CurrentStatus"].Value = "Reviewed";
                if (strApprovalLevel == "Approve")
                    cmd.Parameters["@CurrentStatus"].Value = "Approved";
                if (strApprovalLevel == "SignOff")
                    cmd.Parameters["@CurrentStatus"].Value = "Signed Off";

                if (strApprovalLevel == "Review")
                {
                    cmd.Parameters["@ReviewedByID"].Value = intStaffID;
                    // DateTime.Today stores the date with no time part, while LastChangedOn below
                    // is given the full DateTime.Now.
                    cmd.Parameters["@ReviewDate"].Value = DateTime.Today;
                }
                if (strApprovalLevel == "Approve")
                {
                    cmd.Parameters["@ApprovedByID"].Value = intStaffID;
                    cmd.Parameters["@ApproveDate"].Value = DateTime.Today;
                }
                if (strApprovalLevel == "SignOff")
                {
                    cmd.Parameters["@SignOffByID"].Value = intStaffID;
                    cmd.Parameters["@SignOffDate"].Value = DateTime.Today;
                    if (boolUpdateCrNoteNo)
                        cmd.Parameters["@DocNo"].Value = DocNo;
                }
                cmd.Parameters["@LASTCHANGEDBY"].Value = UserID;
                cmd.Parameters["@LASTCHANGEDON"].Value = DateTime.Now;

                cmd.ExecuteNonQuery();
                // The collection is emptied so the WIP statement can declare its own parameter
                // set. Without this, re-adding @TRANID would create a duplicate name.
                cmd.Parameters.Clear();
                // WIP rows are found by joining to the Journal lines of this TranID on
                // WIP.JournalID, limited to WIP rows of type Sales Credit Note.
                if (strApprovalLevel == "SignOff" & boolUpdateCrNoteNo)
                    cmd.CommandText = "Update WIP set DocNo=@DocNo,SignedOff=@SignedOff from Journal J where WIP.Journalid=J.ID and WIP.Trantype='Sales Credit Note' and  J.Tranid=@TranID";
                else
                    cmd.CommandText = "Update WIP set SignedOff=@SignedOff from Journal J where WIP.Journalid=J.ID and WIP.Trantype='Sales Credit Note' and  J.Tranid=@TranID";
                if (strApprovalLevel == "SignOff" & boolUpdateCrNoteNo)
                    cmd.Parameters.Add(new SqlParameter("@DocNo", SqlDbType.VarChar));
                cmd.Parameters.Add(new SqlParameter("@TRANID", SqlDbType.Int));
                cmd.Parameters["@TRANID"].Value = TranID;
                cmd.Parameters.Add(new SqlParameter("@SignedOff", SqlDbType.VarChar));
                // SignedOff is "Yes" only at SignOff. Review and Approve write "No", so WIP rows
                // for those levels are marked as not signed off.
                if (strApprovalLevel == "SignOff")
                {
                    cmd.Parameters["@SignedOff"].Value = "Yes";
                    if (boolUpdateCrNoteNo)
                        cmd.Parameters["@DocNo"].Value = DocNo;
                }
                else
                    cmd.Parameters["@SignedOff"].Value = "No";
                cmd.ExecuteNonQuery();
                cmd.Parameters.Clear();
                // The commit happens only after both statements succeed. An exception in either
                // one skips this line and goes to the rollback.
                transaction.Commit();

                return true;
            }
            catch
            {
                // If the rollback itself fails, that second exception is swallowed and the caller
                // still just gets false, with no error detail kept.
                try
                {
                    transaction.Rollback();
                    return false;
                }
                catch
                {
                    return false;
                }
            }
        }

    }
	#endregion
}
}
