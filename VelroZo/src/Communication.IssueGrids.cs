/*
 * Builds and runs ad hoc SELECT statements over the Communication table to fill issue grids, and
 * returns each result as a DataTable. Each fetch method first reads shared instance state set
 * beforehand: strStatus, strCommStatus, strStaffID, strCommType, the chosen grid columns in
 * arrColumns, and objConnection. From these it builds a WHERE clause out of filter fragments, plus
 * a column list and matching LEFT JOINs taken from arrColumns, then fills the table through
 * SqlDataAdapter. The methods also write back to shared fields: strSQL holds the statement that
 * was run, intOwnerID the selection, and strErrMsg and strErrType any SQL error.
 * SanitizeStaffIDList reduces the team list to integers before it is spliced into IN lists.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlTypes;
using System.Data.SqlClient;

namespace VelroZo
{
    public partial class Communication
    {
        #region Fetching stored procedures

        /// <summary>
        /// Returns communications limited to phone calls and unsent e-mails, or to the one CommType
        /// given by strType. For a Staff selection it further limits them to open, non-history
        /// items of the Support department, newest first when StartDate is a chosen column. The
        /// shared filter fields and arrColumns must be set before the call. On a SqlException it
        /// shows a message box and returns an empty or partly filled table instead of throwing.
        /// </summary>
        public DataTable FetchGridDataX(string strIDType, int intSelectionID, int intLogonUserID, bool boolTaskTableAlso,
                              int intCmbStaffID, string strType)
        {
            string strWhereClause = "", strWhereSQL = "", strWhereDynSQL = "", strExecSQL = "", strNewDynSelectSQL = "";
            string strDynSelectSQL = "", strOrderBy = "", strJoinSQL = "";

            // strSQL is a shared field, so it is cleared first; after the call it holds the
            // statement this call ran, even when the fill failed.
            strSQL = "";

            // Every fetch records the selection in the shared intOwnerID field as a side effect.
            intOwnerID = intSelectionID;

            // Each status fragment ends in 'and ' so the next condition can follow directly; a
            // blank strStatus adds nothing.
            if (strStatus.Trim().Length > 0)
            {
                // For 'Sent' the value is written inline and blank statuses match too, giving
                // C.Status in ('','Sent'); any other status is passed through the @Status
                // parameter.
                if (strStatus == "Sent")
                    strWhereClause = strWhereClause + "C.Status in ('','" + strStatus.Trim() + "') and ";
                else
                    strWhereClause = strWhereClause + "C.Status = @Status and ";
            }
            if (strCommStatus.Trim().Length > 0)
            {
                if (strCommStatus != "All")
                {
                    // 'Not Completed' also keeps rows whose StatusID has no CommStatus row,
                    // because the LEFT JOIN then gives a null Description; 'All' adds no condition
                    // at all.
                    if (strCommStatus == "Not Completed")
                        strWhereClause = strWhereClause + "(CS.Description != 'Completed' or CS.Description is null) and ";
                    else
                        strWhereClause = strWhereClause + "CS.Description = @CommStatus and ";
                }
            }
            // The below test allows Staff to check their own private notes, but prevents others
            if (strIDType == "Staff" && intSelectionID != intLogonUserID)
            {
                // CT is joined unconditionally further down, so this condition works even when the
                // CallType column is not chosen.
                strWhereClause += "(CT.Description <> 'Private' or CT.Description is null) and ";
            }
            // Check the current selection is a staff
            if (strIDType == "Staff")
            {
                // Unlike the other fragments this one has no trailing 'and', so the merge step
                // below keeps the leading 'and' of the type filter; the D and CS aliases it uses
                // are always joined.
                strWhereClause += " (C.History<>'Yes' and C.AssignToHistory <> 'Yes' and D.Description ='Support' and (CS.Description <> 'Completed' or CS.Description is null)) ";
            }
            // strStaffID will be set to non zero when an Issue is selected in
            // the Staff/Issue form AND the Team box is expanded AND one or more team members are checked
            if (strStaffID == "")
            {
                // i.e. "Team" isn't being used - see above
                if (strType == "All")
                    strWhereDynSQL = "and ((CommType='Phone') or (CommType='E-Mail' and Status !='Sent')) ";
                else
                    strWhereDynSQL = "and (CommType=@Type) ";

                // With strType 'All' the filter is phone calls or e-mails not yet sent; otherwise
                // CommType must equal @Type, and an 'E-Mail' type then also drops sent mail.
                if (strType == "E-Mail")
                    strWhereDynSQL = strWhereDynSQL + " and Status !='Sent' ";

                // Subjects containing 'Out Of Office' or 'AUTO-REPLY' are excluded whatever the
                // type.
                strWhereDynSQL = strWhereDynSQL + " and (Subject not like '%Out Of Office%' and Subject not like '%AUTO-REPLY%')";
            }
            else
            {
                // Only integer entries survive, so a list such as '12, 7' becomes '12,7' before it
                // is pasted into both IN lists; rows then qualify when created by or assigned to
                // any checked team member.
                string strSafeStaffID = SanitizeStaffIDList(strStaffID);
                if (strType == "All")
                    strWhereDynSQL = "and (C.STAFFID IN(" + strSafeStaffID + ") OR C.AssignToID IN (" + strSafeStaffID + ")) and ((CommType='Phone') or (CommType='E-Mail' and Status !='Sent')) ";
                else
                    strWhereDynSQL = "and (C.STAFFID IN(" + strSafeStaffID + ") OR C.AssignToID IN (" + strSafeStaffID + ")) and (CommType=@Type) ";

                // The same type and sent-mail rules as the branch above, now behind the team
                // restriction.
                if (strType == "E-Mail")
                    strWhereDynSQL = strWhereDynSQL + " and Status !='Sent' ";

                strWhereDynSQL = strWhereDynSQL + " and (Subject not like '%Out Of Office%' and Subject not like '%AUTO-REPLY%')";
            }
            // Merges the type filter into the main clause. This fragment always starts with 'and',
            // which has to go when nothing comes before it or when the clause already ends in
            // 'and'. Example: with no status filters and a non-Staff selection, strWhereClause is
            // empty, so 'and (CommType=@Type) ...' is cut to ' (CommType=@Type) ...'. With
            // strStatus 'Open' the clause ends 'C.Status = @Status and ', and the same cut avoids
            // 'and and'.
            if (strWhereDynSQL.Trim().Length > 0)
            {
                // After Trim, Substring(3) removes exactly the three letters of the leading 'and'
                // and leaves the space that follows.
                if (strWhereClause.Trim().Length == 0 || strWhereClause.TrimEnd().EndsWith(" and"))
                    strWhereDynSQL = strWhereDynSQL.Trim().Substring(3);
                strWhereClause = strWhereClause + strWhereDynSQL;
                // Cleared so the later strNewDynSelectSQL + strWhereDynSQL adds nothing between
                // the joins and ' Where '; the filter now lives only in strWhereClause.
                strWhereDynSQL = "";
            }
            // HERE IS WHERE WE ADD 'ORDER BY' if the table contains 'StartDate'
            if (strIDType == "Staff")
            {
                // The sort is appended to the WHERE text itself, after every condition, so it ends
                // the final statement. It is added only for a Staff selection whose grid includes
                // StartDate.
                if (arrColumns.IndexOf("StartDate") >= 0)
                {
                    strWhereClause = strWhereClause + " Order By C.StartDate Desc ";
                }
            }
            // Create the select clause for the columns selected
            DataTable objDataTable = new DataTable();
            // The join list starts empty; each optional column below adds the joins its alias
            // needs, and the unconditional joins are added among them.
            strJoinSQL = "";
            // These key columns are selected whatever arrColumns holds, so the grid can always
            // read the row ID and its linked IDs; SDate is StartDate under a fixed name.
            strNewDynSelectSQL = "SELECT C.ID, C.StaffID, C.ClientID, C.JobID,  C.CampaignID, C.CampaignValue,C.StartDate as SDate, C.SupplierID, C.MessageID, C.Direction, C.Priority, C.HasAttachment, C.CommType,C.IncidentNo,C.GDPRRelevant,C.IncidentDescription, ";

            // Add the 'Completed1' field for sorting
            if (strIDType == "Staff")
            {
                // Completed1 and ToAddress1 repeat columns under names that exist even when the
                // chosen Completed or ToAddress columns are absent. ReadFlag1 takes
                // AssignToReadFlag when StaffID and AssignToID differ and AssignToID is the viewed
                // staff member, otherwise ReadFlag. Example: StaffID 4, AssignToID 9 and selection
                // 9 give AssignToReadFlag.
                strNewDynSelectSQL = strNewDynSelectSQL + "C.Completed as Completed1, C.ToAddress AS ToAddress1, C.Status, " +
                                    "ReadFlag1 = CASE WHEN C.StaffID <> C.AssignToID and C.AssignToID = " + intSelectionID.ToString() + " THEN C.AssignToReadFlag ELSE C.ReadFlag END, ";
            }
            else
            {
                // For any other selection the same choice is tested against the logged-on user
                // instead, so the read state shown is that user's own.
                strNewDynSelectSQL = strNewDynSelectSQL + "C.Completed as Completed1, C.ToAddress AS ToAddress1, C.Status, " +
                                    "ReadFlag1 = CASE WHEN C.StaffID <> C.AssignToID and C.AssignToID = " + intLogonUserID.ToString() + " THEN C.AssignToReadFlag ELSE C.ReadFlag END, ";

            }

            // Each block adds a column only when its name is in arrColumns. Every item ends with
            // ', ' and the last comma is cut off later, so the order of these blocks sets the
            // column order of the result.
            if (arrColumns.IndexOf("CommType1") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.CommType as CommType1, ";
            }
            if (arrColumns.IndexOf("StartDate") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.StartDate, ";
            }
            if (arrColumns.IndexOf("Contact") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.Contact, ";
            }
            if (arrColumns.IndexOf("CreatedByName") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "CB.Name as CreatedByName, ";
                // The creator's name needs its own Staff alias CB, separate from S, which is bound
                // to C.StaffID.
                strJoinSQL = strJoinSQL + " Left Join Staff CB on C.CreatedBy = CB.ID ";
            }
            if (arrColumns.IndexOf("MailSize") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.MailSize, ";
            }
            if (arrColumns.IndexOf("Published") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.Published, ";
            }
            if (arrColumns.IndexOf("Subject") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.Subject, ";
            }
            if (arrColumns.IndexOf("EndDate") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.EndDate, ";
            }
            if (arrColumns.IndexOf("FromAddress") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.FromAddress, ";
            }
            if (arrColumns.IndexOf("ToAddress") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.ToAddress, ";
            }
            if (arrColumns.IndexOf("CCAddress") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.CCAddress, ";
            }
            if (arrColumns.IndexOf("BCCAddress") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.BCCAddress, ";
            }
            if (arrColumns.IndexOf("ReadFlag") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.ReadFlag, ";
            }
            if (arrColumns.IndexOf("DocumentFile") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.DocumentFile, ";
            }
            if (arrColumns.IndexOf("Stage") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.Stage, ";
            }
            if (arrColumns.IndexOf("Weighting") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.Weighting, ";
            }
            if (arrColumns.IndexOf("CallType") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "CT.Description as CallType, ";
            }
            // The CommType join is added whether or not CallType is chosen, because the
            // private-note filter reads CT.Description.
            strJoinSQL = strJoinSQL + " Left Join CommType CT on C.CallTypeID = CT.ID ";
            if (arrColumns.IndexOf("Completed") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.Completed, ";
            }
            if (arrColumns.IndexOf("CompletedOn") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.CompletedOn, ";
            }
            if (arrColumns.IndexOf("OtherRef") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.OtherRef, ";
            }
            if (arrColumns.IndexOf("CallNumber") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.CallNumber, ";
            }
            if (arrColumns.IndexOf("CallBackNumber") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.CallBackNumber, ";
            }
            if (arrColumns.IndexOf("StaffName") >= 0)
            {
                // S is joined unconditionally near the end, so StaffName needs no join of its own
                // here.
                strNewDynSelectSQL = strNewDynSelectSQL + "S.Name as StaffName, ";
            }
            if (arrColumns.IndexOf("ClientName") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "NCL.Name as ClientName, ";
                // Client names are held in the Name table, so two joins are needed: Communication
                // to Client, then Client.NameID to Name.
                strJoinSQL = strJoinSQL + " Left Join Client CL on C.ClientID = CL.ID ";
                strJoinSQL = strJoinSQL + " Left Join Name NCL on NCL.ID = CL.NameID ";
            }
            if (arrColumns.IndexOf("JobName") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "J.Name as JobName, ";
                strJoinSQL = strJoinSQL + " Left Join Job J on C.JobID = J.ID ";
            }
            if (arrColumns.IndexOf("CampaignName") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "CA.CampName as CampaignName, ";
                strJoinSQL = strJoinSQL + " Left Join Campaign CA on C.CampaignID = CA.ID ";
            }
            // CommStatus is selected for every grid.
            strNewDynSelectSQL = strNewDynSelectSQL + "CS.Description as CommStatus, ";
            // Joined unconditionally because the status and completion filters above refer to
            // CS.Description.
            strJoinSQL = strJoinSQL + " Left Join CommStatus CS on C.StatusID = CS.ID ";
            if (arrColumns.IndexOf("AssignToStaff") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "AT.Name as AssignToStaff, ";
                // AT is a third Staff alias, joined on AssignToID, separate from S and CB.
                strJoinSQL = strJoinSQL + " Left Join Staff AT on C.AssignToID = AT.ID ";
            }
            if (arrColumns.IndexOf("SupplierName") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "NSP.Name as SupplierName, ";
                // Suppliers follow the same two-step route as clients: Supplier, then its NameID
                // into Name.
                strJoinSQL = strJoinSQL + " Left Join Supplier SP on C.SupplierID = SP.ID ";
                strJoinSQL = strJoinSQL + " Left Join Name NSP on NSP.ID = SP.NameID ";
            }
            if (arrColumns.IndexOf("TaskRemind") >= 0)
            {
                // A constant placeholder keeps the TaskRemind column present with 'No' on every
                // row.
                strNewDynSelectSQL = strNewDynSelectSQL + "'No' as TaskRemind, ";
            }
            if (arrColumns.IndexOf("RemindTime") >= 0)
            {
                // A constant placeholder keeps RemindTime present as null on every row.
                strNewDynSelectSQL = strNewDynSelectSQL + "null as RemindTime, ";
            }
            // Staff S is joined for every query; StaffName and the Department join both rely on
            // it.
            strJoinSQL = strJoinSQL + " Left Join Staff S on C.StaffID = S.ID ";
            // HrsOutStanding is text built from whole hours since StartDate: integer division by
            // 24 gives days and the remainder gives hours, so 53 hours reads '2 Days 5 Hours '.
            // This item closes the list, trailing comma included.
            strNewDynSelectSQL = strNewDynSelectSQL + "D.Description as Department, CONVERT(varchar,DATEDIFF(HOUR, C. Startdate, GETDATE())/24 ) + ' Days '  + CONVERT(varchar,DATEDIFF(HOUR, C. Startdate, GETDATE()) % 24) +  ' Hours '   as HrsOutStanding   , ";
            // This must follow the S join, since its ON clause refers to S.DeptID.
            strJoinSQL = strJoinSQL + " Left Join Department D on S.DeptID = D.ID ";

            // After trimming, the last character is the comma, which the next step cuts off; '...
            // as HrsOutStanding   ,' loses only the ','.
            strNewDynSelectSQL = strNewDynSelectSQL.Trim();
            // Remove the " , " after the last field
            strNewDynSelectSQL = strNewDynSelectSQL.Substring(0, strNewDynSelectSQL.Length - 1);
            // The FROM clause and every join gathered above follow the column list.
            strNewDynSelectSQL = strNewDynSelectSQL + " " + strWhereSQL + " From Communication C " + strJoinSQL;

            // The statement is the select list, the joins, then ' Where ' and the merged filters.
            // The type filter is always present, so the WHERE clause is never empty.
            strSQL = strNewDynSelectSQL + strWhereDynSQL + " Where " + strWhereClause;

            strNewDynSelectSQL = "";
            strJoinSQL = "";

            // Trimming first lets the check below see the real end of the text; the statement
            // always starts with a long SELECT, so taking the last three characters stays in
            // range.
            strSQL = strSQL.Trim();
            int iLen = strSQL.Length;
            // If the last three characters are 'and',remove them before exec
            if (strSQL.Substring(iLen - 3, 3) == "and")
                strSQL = strSQL.Substring(0, strSQL.Length - 3);
            // And execute the SQL to fetch the rows
            if (strExecSQL.Length > 0)
            {
                strSQL = strExecSQL;
            }
            else
            {
                if (strOrderBy.Length > 0)
                    strSQL = strSQL + strOrderBy;
            }
            try
            {
                SqlDataAdapter objDataAdapter = new SqlDataAdapter();

                // SqlDataAdapter.Fill opens a closed connection and closes it again afterwards,
                // but leaves an open one open. Closing it first means Fill opens and closes it
                // itself.
                if (objConnection.State != System.Data.ConnectionState.Closed)
                    objConnection.Close();
                // The command runs as plain text on the shared connection.
                objDataAdapter.SelectCommand = new SqlCommand(strSQL, objConnection);
                // @Status, @CommStatus and @Type are supplied every time, whether or not the built
                // text refers to them.
                objDataAdapter.SelectCommand.Parameters.AddWithValue("@Status", strStatus.Trim());
                objDataAdapter.SelectCommand.Parameters.AddWithValue("@CommStatus", strCommStatus.Trim());
                objDataAdapter.SelectCommand.Parameters.AddWithValue("@Type", strType.Trim());
                // @SelectionID is added as an int for every selection type except 'All
                // Communications'.
                if (strIDType != "All Communications")
                {
                    objDataAdapter.SelectCommand.Parameters.Add(new SqlParameter("@SelectionID", SqlDbType.Int));
                    objDataAdapter.SelectCommand.Parameters["@SelectionID"].Value = intSelectionID;
                }
                // The table's column names follow the aliases above, such as SDate, Completed1,
                // ReadFlag1 and CommStatus.
                objDataAdapter.Fill(objDataTable);
            }
            catch (SqlException SQLexc)
            {
                // Only SqlException is caught here; other exception types reach the caller.
                strErrMsg = SQLexc.Message.ToString();
                MessageBox.Show(strErrMsg);
                // strErrMsg and strErrType are set only on failure and never cleared by this
                // method.
                strErrType = "System";
            }
            // Returned even after a caught error, so an empty table can mean no matching rows or a
            // failed query.
            return objDataTable;
        }

        /// <summary>
        /// Builds the same query as FetchGridDataX with two differences. The Staff condition leaves
        /// out the Support-department test, so open non-history items of any department appear.
        /// C.FolderID is also added to the fixed columns.
        /// </summary>
        public DataTable FetchGridDataForIssueHistory(string strIDType, int intSelectionID, int intLogonUserID, bool boolTaskTableAlso,
                         int intCmbStaffID, string strType, int intIssue)
        {
            string strWhereClause = "", strWhereSQL = "", strWhereDynSQL = "", strExecSQL = "", strNewDynSelectSQL = "";
            string strDynSelectSQL = "", strOrderBy = "", strJoinSQL = "";

            // Cleared up front; the shared strSQL ends up holding the statement this call ran.
            strSQL = "";

            // Like the other fetch methods, this overwrites the shared intOwnerID with the
            // selection.
            intOwnerID = intSelectionID;

            if (strStatus.Trim().Length > 0)
            {
                // 'Sent' also matches a blank status and is written inline; any other value is
                // bound through @Status.
                if (strStatus == "Sent")
                    strWhereClause = strWhereClause + "C.Status in ('','" + strStatus.Trim() + "') and ";
                else
                    strWhereClause = strWhereClause + "C.Status = @Status and ";
            }
            if (strCommStatus.Trim().Length > 0)
            {
                if (strCommStatus != "All")
                {
                    // A null CommStatus description counts as not completed here, because of the
                    // LEFT JOIN to CommStatus.
                    if (strCommStatus == "Not Completed")
                        strWhereClause = strWhereClause + "(CS.Description != 'Completed' or CS.Description is null) and ";
                    else
                        strWhereClause = strWhereClause + "CS.Description = @CommStatus and ";
                }
            }
            // The below test allows Staff to check their own private notes, but prevents others
            if (strIDType == "Staff" && intSelectionID != intLogonUserID)
            {
                // Hides private-type items only when someone views another staff member's list;
                // the CT alias is always joined below.
                strWhereClause += "(CT.Description <> 'Private' or CT.Description is null) and ";
            }
            // Check the current selection is a staff
            if (strIDType == "Staff")
            {
                // Leaves out D.Description = 'Support' compared with FetchGridDataX. It still has
                // no trailing 'and', so the merged type filter keeps its own.
                strWhereClause += " (C.History<>'Yes' and C.AssignToHistory <> 'Yes'  and (CS.Description <> 'Completed' or CS.Description is null)) ";
            }
            // strStaffID will be set to non zero when an Issue is selected in
            // the Staff/Issue form AND the Team box is expanded AND one or more team members are checked
            if (strStaffID == "")
            {
                // i.e. "Team" isn't being used - see above
                if (strType == "All")
                    strWhereDynSQL = "and ((CommType='Phone') or (CommType='E-Mail' and Status !='Sent')) ";
                else
                    strWhereDynSQL = "and (CommType=@Type) ";

                // An 'E-Mail' type additionally drops sent mail, matching the 'All' rule for
                // e-mails.
                if (strType == "E-Mail")
                    strWhereDynSQL = strWhereDynSQL + " and Status !='Sent' ";

                strWhereDynSQL = strWhereDynSQL + " and (Subject not like '%Out Of Office%' and Subject not like '%AUTO-REPLY%')";
            }
            else
            {
                // Both IN lists receive the same sanitized integers, covering items owned by or
                // assigned to a checked team member.
                string strSafeStaffID = SanitizeStaffIDList(strStaffID);
                if (strType == "All")
                    strWhereDynSQL = "and (C.STAFFID IN(" + strSafeStaffID + ") OR C.AssignToID IN (" + strSafeStaffID + ")) and ((CommType='Phone') or (CommType='E-Mail' and Status !='Sent')) ";
                else
                    strWhereDynSQL = "and (C.STAFFID IN(" + strSafeStaffID + ") OR C.AssignToID IN (" + strSafeStaffID + ")) and (CommType=@Type) ";

                if (strType == "E-Mail")
                    strWhereDynSQL = strWhereDynSQL + " and Status !='Sent' ";

                strWhereDynSQL = strWhereDynSQL + " and (Subject not like '%Out Of Office%' and Subject not like '%AUTO-REPLY%')";
            }

            // Example for a Staff view of one's own list with no status filters: the clause ends
            // with the closing parenthesis of the History condition, not ' and', so the result
            // reads '...is null)) and (CommType=@Type) and (Subject not like ...)'.
            if (strWhereDynSQL.Trim().Length > 0)
            {
                if (strWhereClause.Trim().Length == 0 || strWhereClause.TrimEnd().EndsWith(" and"))
                    strWhereDynSQL = strWhereDynSQL.Trim().Substring(3);
                strWhereClause = strWhereClause + strWhereDynSQL;
                strWhereDynSQL = "";
            }
            // HERE IS WHERE WE ADD 'ORDER BY'
            if (strIDType == "Staff")
            {
                if (arrColumns.IndexOf("StartDate") >= 0)
                {
                    // The ORDER BY goes onto the end of the WHERE text, after the merged filters.
                    strWhereClause = strWhereClause + " Order By C.StartDate Desc ";
                }
            }
            // Create the select clause for the columns selected
            DataTable objDataTable = new DataTable();
            strJoinSQL = "";
            // The fixed columns match FetchGridDataX plus C.FolderID.
            strNewDynSelectSQL = "SELECT C.ID, C.StaffID, C.ClientID, C.JobID,  C.CampaignID, C.CampaignValue,C.StartDate as SDate, C.SupplierID, C.MessageID, C.Direction, C.Priority, C.HasAttachment, C.CommType,C.IncidentNo,C.GDPRRelevant,C.IncidentDescription,C.FolderID, ";

            // Add the 'Completed1' field for sorting
            if (strIDType == "Staff")
            {
                // ReadFlag1 is judged against the viewed staff member; the selection ID is written
                // into the SQL as a number.
                strNewDynSelectSQL = strNewDynSelectSQL + "C.Completed as Completed1, C.ToAddress AS ToAddress1, C.Status, " +
                                    "ReadFlag1 = CASE WHEN C.StaffID <> C.AssignToID and C.AssignToID = " + intSelectionID.ToString() + " THEN C.AssignToReadFlag ELSE C.ReadFlag END, ";
            }
            else
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.Completed as Completed1, C.ToAddress AS ToAddress1, C.Status, " +
                                    "ReadFlag1 = CASE WHEN C.StaffID <> C.AssignToID and C.AssignToID = " + intLogonUserID.ToString() + " THEN C.AssignToReadFlag ELSE C.ReadFlag END, ";

            }

            if (arrColumns.IndexOf("CommType1") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.CommType as CommType1, ";
            }
            if (arrColumns.IndexOf("StartDate") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.StartDate, ";
            }
            if (arrColumns.IndexOf("Contact") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.Contact, ";
            }
            if (arrColumns.IndexOf("CreatedByName") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "CB.Name as CreatedByName, ";
                strJoinSQL = strJoinSQL + " Left Join Staff CB on C.CreatedBy = CB.ID ";
            }
            if (arrColumns.IndexOf("MailSize") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.MailSize, ";
            }
            if (arrColumns.IndexOf("Published") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.Published, ";
            }
            if (arrColumns.IndexOf("Subject") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.Subject, ";
            }
            if (arrColumns.IndexOf("EndDate") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.EndDate, ";
            }
            if (arrColumns.IndexOf("FromAddress") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.FromAddress, ";
            }
            if (arrColumns.IndexOf("ToAddress") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.ToAddress, ";
            }
            if (arrColumns.IndexOf("CCAddress") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.CCAddress, ";
            }
            if (arrColumns.IndexOf("BCCAddress") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.BCCAddress, ";
            }
            if (arrColumns.IndexOf("ReadFlag") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.ReadFlag, ";
            }
            if (arrColumns.IndexOf("DocumentFile") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.DocumentFile, ";
            }
            if (arrColumns.IndexOf("Stage") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.Stage, ";
            }
            if (arrColumns.IndexOf("Weighting") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.Weighting, ";
            }
            if (arrColumns.IndexOf("CallType") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "CT.Description as CallType, ";
            }
            // The CT join stays unconditional because the private-note filter above needs it.
            strJoinSQL = strJoinSQL + " Left Join CommType CT on C.CallTypeID = CT.ID ";
            if (arrColumns.IndexOf("Completed") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.Completed, ";
            }
            if (arrColumns.IndexOf("CompletedOn") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.CompletedOn, ";
            }
            if (arrColumns.IndexOf("OtherRef") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.OtherRef, ";
            }
            if (arrColumns.IndexOf("CallNumber") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.CallNumber, ";
            }
            if (arrColumns.IndexOf("CallBackNumber") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.CallBackNumber, ";
            }
            if (arrColumns.IndexOf("StaffName") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "S.Name as StaffName, ";
            }
            if (arrColumns.IndexOf("ClientName") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "NCL.Name as ClientName, ";
                strJoinSQL = strJoinSQL + " Left Join Client CL on C.ClientID = CL.ID ";
                strJoinSQL = strJoinSQL + " Left Join Name NCL on NCL.ID = CL.NameID ";
            }
            if (arrColumns.IndexOf("JobName") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "J.Name as JobName, ";
                strJoinSQL = strJoinSQL + " Left Join Job J on C.JobID = J.ID ";
            }
            if (arrColumns.IndexOf("CampaignName") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "CA.CampName as CampaignName, ";
                strJoinSQL = strJoinSQL + " Left Join Campaign CA on C.CampaignID = CA.ID ";
            }
            strNewDynSelectSQL = strNewDynSelectSQL + "CS.Description as CommStatus, ";
            // CS is always joined; the status conditions in the WHERE clause depend on it.
            strJoinSQL = strJoinSQL + " Left Join CommStatus CS on C.StatusID = CS.ID ";
            if (arrColumns.IndexOf("AssignToStaff") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "AT.Name as AssignToStaff, ";
                strJoinSQL = strJoinSQL + " Left Join Staff AT on C.AssignToID = AT.ID ";
            }
            if (arrColumns.IndexOf("SupplierName") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "NSP.Name as SupplierName, ";
                strJoinSQL = strJoinSQL + " Left Join Supplier SP on C.SupplierID = SP.ID ";
                strJoinSQL = strJoinSQL + " Left Join Name NSP on NSP.ID = SP.NameID ";
            }
            if (arrColumns.IndexOf("TaskRemind") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "'No' as TaskRemind, ";
            }
            if (arrColumns.IndexOf("RemindTime") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "null as RemindTime, ";
            }
            // S must come before the Department join, whose ON clause reads S.DeptID.
            strJoinSQL = strJoinSQL + " Left Join Staff S on C.StaffID = S.ID ";
            // Days and hours outstanding come from one whole-hour DATEDIFF, split by /24 and %24.
            strNewDynSelectSQL = strNewDynSelectSQL + "D.Description as Department, CONVERT(varchar,DATEDIFF(HOUR, C. Startdate, GETDATE())/24 ) + ' Days '  + CONVERT(varchar,DATEDIFF(HOUR, C. Startdate, GETDATE()) % 24) +  ' Hours '   as HrsOutStanding   , ";
            strJoinSQL = strJoinSQL + " Left Join Department D on S.DeptID = D.ID ";

            // The trimmed list ends in a comma, which the next line removes.
            strNewDynSelectSQL = strNewDynSelectSQL.Trim();
            // Remove the " , " after the last field
            strNewDynSelectSQL = strNewDynSelectSQL.Substring(0, strNewDynSelectSQL.Length - 1);
            strNewDynSelectSQL = strNewDynSelectSQL + " " + strWhereSQL + " From Communication C " + strJoinSQL;

            // strWhereDynSQL is empty by now, so nothing is inserted before ' Where '.
            strSQL = strNewDynSelectSQL + strWhereDynSQL + " Where " + strWhereClause;

            strNewDynSelectSQL = "";
            strJoinSQL = "";

            strSQL = strSQL.Trim();
            int iLen = strSQL.Length;
            // If the last three characters are 'and',remove them before exec
            if (strSQL.Substring(iLen - 3, 3) == "and")
                strSQL = strSQL.Substring(0, strSQL.Length - 3);

            // And execute the SQL to fetch the rows
            if (strExecSQL.Length > 0)
            {
                strSQL = strExecSQL;
            }
            else
            {
                if (strOrderBy.Length > 0)
                    strSQL = strSQL + strOrderBy;
            }
            try
            {
                SqlDataAdapter objDataAdapter = new SqlDataAdapter();

                // Closing first leaves opening and closing of the connection to Fill.
                if (objConnection.State != System.Data.ConnectionState.Closed)
                    objConnection.Close();
                objDataAdapter.SelectCommand = new SqlCommand(strSQL, objConnection);
                // The filter parameters are bound whether or not the clause uses them.
                objDataAdapter.SelectCommand.Parameters.AddWithValue("@Status", strStatus.Trim());
                objDataAdapter.SelectCommand.Parameters.AddWithValue("@CommStatus", strCommStatus.Trim());
                objDataAdapter.SelectCommand.Parameters.AddWithValue("@Type", strType.Trim());
                if (strIDType != "All Communications") // using All Communications as identifiertype. And this no need parameter.
                {
                    objDataAdapter.SelectCommand.Parameters.Add(new SqlParameter("@SelectionID", SqlDbType.Int));
                    objDataAdapter.SelectCommand.Parameters["@SelectionID"].Value = intSelectionID;
                }
                // Rows land in objDataTable under the select-list aliases.
                objDataAdapter.Fill(objDataTable);
            }
            catch (SqlException SQLexc)
            {
                // A failed query is reported through a message box and the shared error fields
                // instead of an exception.
                strErrMsg = SQLexc.Message.ToString();
                MessageBox.Show(strErrMsg);
                strErrType = "System";
            }
            // Callers get a table back in every SqlException case.
            return objDataTable;
        }

        public DataTable FetchGridDataForClientIssue(string strIDType, int intSelectionID, int intLogonUserID, bool boolTaskTableAlso, int intCmbStaffID, int intClientIID)
        {
            string strWhereClause = "", strWhereSQL = "", strWhereDynSQL = "", strExecSQL = "", strNewDynSelectSQL = "";
            string strDynSelectSQL = "", strOrderBy = "", strJoinSQL = "";

            strSQL = "";

            intOwnerID = intSelectionID;

            // 'All Communications' is rewritten to '' in the shared field itself, so it adds no
            // filter now and stays blank for later calls.
            if (strCommType == "All Communications")
                strCommType = "";

            // As the first fragment this assigns rather than appends; like the others it ends in
            // 'and '.
            if (strCommType.Trim().Length > 0)
                strWhereClause = "C.CommType = @CommType and ";


            if (strStatus.Trim().Length > 0)
            {
                if (strStatus == "Sent")
                    strWhereClause = strWhereClause + "C.Status in ('','" + strStatus.Trim() + "') and ";
                else
                    strWhereClause = strWhereClause + "C.Status = @Status and ";
            }
            if (strCommStatus.Trim().Length > 0)
            {
                if (strCommStatus != "All")
                {
                    if (strCommStatus == "Not Completed")
                        strWhereClause = strWhereClause + "(CS.Description != 'Completed' or CS.Description is null) and ";
                    else
                        strWhereClause = strWhereClause + "CS.Description = @CommStatus and ";
                }
            }
            // The below test allows Staff to check their own private notes, but prevents others
            if (strIDType == "Staff" && intSelectionID != intLogonUserID)
            {
                strWhereClause += "(CT.Description <> 'Private' or CT.Description is null) and ";
            }
            // Check the current selection is a staff
            if (strIDType == "Staff")
            {
                // Same Staff condition as FetchGridDataX, Support department included, with no
                // trailing 'and'.
                strWhereClause += " (C.History<>'Yes' and C.AssignToHistory <> 'Yes' and D.Description ='Support' and (CS.Description <> 'Completed' or CS.Description is null)) ";
            }
            // strStaffID will be set to non zero when an Issue is selected in
            // the Staff/Issue form AND the Team box is expanded AND one or more team members are checked
            if (strStaffID == "")
                strWhereDynSQL = "and (CommType='Phone' or CommType='E-Mail')";
            else
                strWhereDynSQL = "and (C.STAFFID IN(" + SanitizeStaffIDList(strStaffID) + ") OR C.AssignToID IN (" + SanitizeStaffIDList(strStaffID) + ")) and (CommType='Phone' or CommType='E-Mail') ";

            // For a positive client ID this restricts rows to that client and hides completed
            // items; a null CommStatus description fails the <> test, so such rows are dropped
            // too. ' and ' is inserted first only for Staff, whose clause lacks one, since every
            // other fragment already ends in 'and '. Example: client 42, strStatus 'Open',
            // non-Staff gives 'C.Status = @Status and  CS.Description <> 'Completed' and
            // ClientID=42'.
            if (intClientIID > 0)
            {
                if (strIDType == "Staff")
                    strWhereClause = strWhereClause + " and ";
                strWhereClause = strWhereClause + " CS.Description <> 'Completed' and ClientID=" + intClientIID.ToString();
            }

            // Same merge rule as the other fetch methods: the Phone/E-Mail filter loses its
            // leading 'and' when nothing, or an 'and', comes before it.
            if (strWhereDynSQL.Trim().Length > 0)
            {
                if (strWhereClause.Trim().Length == 0 || strWhereClause.TrimEnd().EndsWith(" and"))
                    strWhereDynSQL = strWhereDynSQL.Trim().Substring(3);
                strWhereClause = strWhereClause + strWhereDynSQL;
                strWhereDynSQL = "";
            }
            // HERE IS WHERE WE ADD 'ORDER BY'
            if (strIDType == "Staff")
            {
                if (arrColumns.IndexOf("StartDate") >= 0)
                {
                    // The sort still applies only to a Staff selection with StartDate among the
                    // chosen columns.
                    strWhereClause = strWhereClause + " Order By C.StartDate Desc ";
                }
            }
            // Create the select clause for the columns selected
            DataTable objDataTable = new DataTable();
            strJoinSQL = "";
            // The fixed columns match the other methods, without GDPRRelevant and with FolderID.
            strNewDynSelectSQL = "SELECT C.ID, C.StaffID, C.ClientID, C.JobID,  C.CampaignID, C.CampaignValue,C.StartDate as SDate, C.SupplierID, C.MessageID, C.Direction, C.Priority, C.HasAttachment, C.CommType,C.IncidentNo,C.IncidentDescription,C.FolderID, ";

            // Add the 'Completed1' field for sorting
            if (strIDType == "Staff")
            {
                // ReadFlag1 follows the viewed staff member for a Staff selection, and the
                // logged-on user otherwise.
                strNewDynSelectSQL = strNewDynSelectSQL + "C.Completed as Completed1, C.ToAddress AS ToAddress1, C.Status, " +
                                    "ReadFlag1 = CASE WHEN C.StaffID <> C.AssignToID and C.AssignToID = " + intSelectionID.ToString() + " THEN C.AssignToReadFlag ELSE C.ReadFlag END, ";
            }
            else
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.Completed as Completed1, C.ToAddress AS ToAddress1, C.Status, " +
                                    "ReadFlag1 = CASE WHEN C.StaffID <> C.AssignToID and C.AssignToID = " + intLogonUserID.ToString() + " THEN C.AssignToReadFlag ELSE C.ReadFlag END, ";

            }

            if (arrColumns.IndexOf("CommType1") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.CommType as CommType1, ";
            }
            if (arrColumns.IndexOf("StartDate") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.StartDate, ";
            }
            if (arrColumns.IndexOf("Contact") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.Contact, ";
            }
            if (arrColumns.IndexOf("CreatedByName") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "CB.Name as CreatedByName, ";
                strJoinSQL = strJoinSQL + " Left Join Staff CB on C.CreatedBy = CB.ID ";
            }
            if (arrColumns.IndexOf("MailSize") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.MailSize, ";
            }
            if (arrColumns.IndexOf("Published") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.Published, ";
            }
            if (arrColumns.IndexOf("Subject") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.Subject, ";
            }
            if (arrColumns.IndexOf("EndDate") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.EndDate, ";
            }
            if (arrColumns.IndexOf("FromAddress") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.FromAddress, ";
            }
            if (arrColumns.IndexOf("ToAddress") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.ToAddress, ";
            }
            if (arrColumns.IndexOf("CCAddress") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.CCAddress, ";
            }
            if (arrColumns.IndexOf("BCCAddress") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.BCCAddress, ";
            }
            if (arrColumns.IndexOf("ReadFlag") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.ReadFlag, ";
            }
            if (arrColumns.IndexOf("DocumentFile") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.DocumentFile, ";
            }
            if (arrColumns.IndexOf("Stage") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.Stage, ";
            }
            if (arrColumns.IndexOf("Weighting") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.Weighting, ";
            }
            if (arrColumns.IndexOf("CallType") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "CT.Description as CallType, ";
            }
            // CT is joined every time for the private-note condition.
            strJoinSQL = strJoinSQL + " Left Join CommType CT on C.CallTypeID = CT.ID ";
            if (arrColumns.IndexOf("Completed") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.Completed, ";
            }
            if (arrColumns.IndexOf("CompletedOn") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.CompletedOn, ";
            }
            if (arrColumns.IndexOf("OtherRef") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.OtherRef, ";
            }
            if (arrColumns.IndexOf("CallNumber") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.CallNumber, ";
            }
            if (arrColumns.IndexOf("CallBackNumber") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "C.CallBackNumber, ";
            }
            if (arrColumns.IndexOf("StaffName") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "S.Name as StaffName, ";
            }
            if (arrColumns.IndexOf("ClientName") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "NCL.Name as ClientName, ";
                strJoinSQL = strJoinSQL + " Left Join Client CL on C.ClientID = CL.ID ";
                strJoinSQL = strJoinSQL + " Left Join Name NCL on NCL.ID = CL.NameID ";
            }
            if (arrColumns.IndexOf("JobName") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "J.Name as JobName, ";
                strJoinSQL = strJoinSQL + " Left Join Job J on C.JobID = J.ID ";
            }
            if (arrColumns.IndexOf("CampaignName") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "CA.CampName as CampaignName, ";
                strJoinSQL = strJoinSQL + " Left Join Campaign CA on C.CampaignID = CA.ID ";
            }
            strNewDynSelectSQL = strNewDynSelectSQL + "CS.Description as CommStatus, ";
            // CS is joined every time; the status and client conditions read CS.Description.
            strJoinSQL = strJoinSQL + " Left Join CommStatus CS on C.StatusID = CS.ID ";
            if (arrColumns.IndexOf("AssignToStaff") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "AT.Name as AssignToStaff, ";
                strJoinSQL = strJoinSQL + " Left Join Staff AT on C.AssignToID = AT.ID ";
            }
            if (arrColumns.IndexOf("SupplierName") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "NSP.Name as SupplierName, ";
                strJoinSQL = strJoinSQL + " Left Join Supplier SP on C.SupplierID = SP.ID ";
                strJoinSQL = strJoinSQL + " Left Join Name NSP on NSP.ID = SP.NameID ";
            }
            if (arrColumns.IndexOf("TaskRemind") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "'No' as TaskRemind, ";
            }
            if (arrColumns.IndexOf("RemindTime") >= 0)
            {
                strNewDynSelectSQL = strNewDynSelectSQL + "null as RemindTime, ";
            }
            strJoinSQL = strJoinSQL + " Left Join Staff S on C.StaffID = S.ID ";
            // Department closes the list here; this grid has no HrsOutStanding column.
            strNewDynSelectSQL = strNewDynSelectSQL + "D.Description as Department, ";
            // Department depends on the S join added just before it.
            strJoinSQL = strJoinSQL + " Left Join Department D on S.DeptID = D.ID ";
            strNewDynSelectSQL = strNewDynSelectSQL.Trim();
            // Remove the " , " after the last field
            strNewDynSelectSQL = strNewDynSelectSQL.Substring(0, strNewDynSelectSQL.Length - 1);
            // The joins follow FROM in the order they were gathered, so S precedes D as its ON
            // clause needs.
            strNewDynSelectSQL = strNewDynSelectSQL + " " + strWhereSQL + " From Communication C " + strJoinSQL;

            strSQL = strNewDynSelectSQL + strWhereDynSQL + " Where " + strWhereClause;

            strNewDynSelectSQL = "";
            strJoinSQL = "";

            // Trimming lets the trailing-'and' check below look at the true end of the statement.
            strSQL = strSQL.Trim();
            int iLen = strSQL.Length;
            // If the last three characters are 'and',remove them before exec
            if (strSQL.Substring(iLen - 3, 3) == "and")
                strSQL = strSQL.Substring(0, strSQL.Length - 3);
            // And execute the SQL to fetch the rows
            if (strExecSQL.Length > 0)
            {
                strSQL = strExecSQL;
            }
            else
            {
                if (strOrderBy.Length > 0)
                    strSQL = strSQL + strOrderBy;
            }
            try
            {
                SqlDataAdapter objDataAdapter = new SqlDataAdapter();

                // Closing first makes Fill open the connection and close it again when finished.
                if (objConnection.State != System.Data.ConnectionState.Closed)
                    objConnection.Close();
                objDataAdapter.SelectCommand = new SqlCommand(strSQL, objConnection);
                // @CommType is bound here in place of @Type, since this method takes no strType
                // argument.
                objDataAdapter.SelectCommand.Parameters.AddWithValue("@CommType", strCommType.Trim());
                objDataAdapter.SelectCommand.Parameters.AddWithValue("@Status", strStatus.Trim());
                objDataAdapter.SelectCommand.Parameters.AddWithValue("@CommStatus", strCommStatus.Trim());
                // As in the other methods, @SelectionID is bound unless the selection type is 'All
                // Communications'.
                if (strIDType != "All Communications")
                {
                    objDataAdapter.SelectCommand.Parameters.Add(new SqlParameter("@SelectionID", SqlDbType.Int));
                    objDataAdapter.SelectCommand.Parameters["@SelectionID"].Value = intSelectionID;
                }
                objDataAdapter.Fill(objDataTable);
            }
            catch (SqlException SQLexc)
            {
                // Only SqlException is caught; its message goes into strErrMsg and is shown to the
                // user.
                strErrMsg = SQLexc.Message.ToString();
                MessageBox.Show(strErrMsg);
                strErrType = "System";
            }
            // The table is returned in every SqlException case, empty when the query failed before
            // any rows loaded.
            return objDataTable;
        }

        // Keeps only the numeric IDs of a comma separated staff list
        private static string SanitizeStaffIDList(string strIDs)
        {
            // Splits on commas, trims each piece and keeps it only if int.TryParse accepts it,
            // writing back the parsed value; ' 5, 09,abc,3' yields '5,9,3'. With no valid number
            // the result is an empty string. A null input would throw at Split, and the callers
            // reach this only after checking that strStaffID is not empty.
            List<string> lstIDs = new List<string>();
            foreach (string strPart in strIDs.Split(','))
            {
                int intID;
                // Re-emitting intID rather than the raw piece normalises forms such as '09' or ' 7
                // '.
                if (int.TryParse(strPart.Trim(), out intID))
                    lstIDs.Add(intID.ToString());
            }
            // The joined result contains only digits, minus signs and commas.
            return string.Join(",", lstIDs);
        }
        #endregion
    }   // End of Class
}   // End of Namespace
