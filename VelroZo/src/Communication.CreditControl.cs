/*
 * Builds and runs one SQL Server query that fills a grid with credit-control communications, tasks
 * or both, for a staff member, client, job, supplier or across all communications.
 * FetchCreditControlGridData reads filter fields already set on the object: comm type, direction,
 * status, comm status, department, history flag and the list of requested grid columns. It
 * assembles the statement from separate string pieces: a WHERE clause, a column list, join lists,
 * a task UNION piece and a task-only query. For task-like comm types the task-only query replaces
 * the communication query; otherwise the communication query runs, with the task UNION appended
 * when one was built. Filter values are bound as named parameters, and
 * SplitCreditControlCommTypeList breaks a quoted comma list of comm types into items so each item
 * gets its own parameter.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using System.Windows.Forms;

namespace VelroZo
{
    public partial class Communication : DataObject1
    {


        /// <summary>
        /// This is a generic method to retrieve communications by different type of id.
        /// </summary>
        public DataTable FetchCreditControlGridData(string strIDType, Int32 intSelectionID, Int32 intLogonUserID, bool boolTaskTableAlso, bool boolShowLinkComm, bool boolHideDuplicates)
        {
            // Each condition added to strSQLSnippet1 ends in "and ", so conditions can be chained
            // in any order; a single trailing "and" is cut off once the statement is assembled.
            string strSQLSnippet1 = ""; //where condition
            string strSQLSnippet3 = ""; // Select columns
            string strSQLSnippet4 = ""; // Task union
            string strSQLSnippet5 = ""; // Task Access Rights
            string strSQLSnippet6 = ""; // Access Rights
            string strSQLSnippet7 = ""; // Joins
            string strSQLSnippet8 = ""; // Join Scripts
            // Filled only for Client, Job and Supplier selections, with CASE expressions that
            // produce CLID and FolderID from either the detail link row or the communication
            // itself.
            string strSQLSnippet9 = ""; // Comm id column
            string strSQLSnippet10 = ""; // Task only query
            // Stays empty unless boolShowLinkComm is set; when filled it is pasted as raw text
            // inside SQL IN (...) lists, so it has to be a comma-separated list of IDs.
            string strLinkedGroup2 = "";
            // Stays empty unless the multi-type branch runs. Its count later decides how many
            // @CommTypeListN parameters are bound, which keeps the placeholders written into the
            // SQL and the bound values in step.
            List<string> lstCommTypes = new List<string>();
            if (boolShowLinkComm) strLinkedGroup2 = GetLinkedIDs(intSelectionID);
            // strSQL is an object field, so it is reset first; this stops text from an earlier
            // call from leaking into this query.
            strSQL = "";
            // Records the selection id on the object; nothing else in this method reads
            // intOwnerID.
            intOwnerID = intSelectionID;
            // "All Communications" as a comm type means no type filter. Because the field itself
            // is overwritten, the blank value also holds for later calls on the same object.
            if (strCommType == "All Communications") strCommType = "";
            //Select Selection condition
            if (strCommType.Trim().Length > 0)
            {
                // Only the two broad views accept a list of comm types; every other selection type
                // compares C.CommType with the single @CommType value.
                if (strIDType == "All Communications" || strIDType == "Communications History")
                {
                    // Example: a strCommType of 'Letter','Phone' gives two items, so the loop
                    // below writes "C.CommType in (@CommTypeList0,@CommTypeList1) and ".
                    lstCommTypes = SplitCreditControlCommTypeList(strCommType.Trim());
                    string strCommTypeParams = "";
                    // Writes a comma before every placeholder except the first, so the list never
                    // starts or ends with a comma.
                    for (int k = 0; k < lstCommTypes.Count; k++)
                    {
                        if (k > 0) strCommTypeParams = strCommTypeParams + ",";
                        strCommTypeParams = strCommTypeParams + "@CommTypeList" + k.ToString();
                    }
                    strSQLSnippet1 = "C.CommType in (" + strCommTypeParams + ") and ";
                }
                else
                    strSQLSnippet1 = "C.CommType = @CommType and ";
            }
            else
            {
                // A task UNION piece is built only when no comm type is filtered and
                // boolTaskTableAlso is set. UNION pairs columns by position, so the optional
                // columns here are checked in the same order as the communication column list
                // built further down.
                if (boolTaskTableAlso)
                {
                    // Tasks have no campaign, message, direction or attachment data, so those
                    // positions are filled with constants (0, '' or 'N'), and StartDateTime is
                    // aliased SDate to line up with the communication side.
                    strSQLSnippet3 = " UNION Select T.ID, T.StaffID, T.ClientID, T.JobID,  0 as CampaignID, 0 as CampaignValue,T.StartDateTime as SDate,T.SupplierID, '' as MessageID, ";
                    strSQLSnippet3 = strSQLSnippet3 + "'' as Direction, T.TaskPriority as Priority, 'N' as HasAttachment, T.TaskType as CommType, ";
                    strSQLSnippet3 = strSQLSnippet3 + "Completed1 = CASE WHEN T.TaskStatus = 'Completed' THEN 'Yes' ELSE 'No' END, ";
                    strSQLSnippet3 = strSQLSnippet3 + "'' as ToAddress1, T.DraftActual Status, 'Y' as ReadFlag1, ";
                    // The grid's requested columns come from arrColumns; a column and any join it
                    // needs are added only when its name is found there.
                    if (arrColumns.IndexOf("CommType1") >= 0)
                    {
                        strSQLSnippet3 = strSQLSnippet3 + "T.TaskType as CommType1, ";
                    }
                    if (arrColumns.IndexOf("StartDate") >= 0)
                    {
                        strSQLSnippet3 = strSQLSnippet3 + "T.StartDateTime as StartDate, ";
                    }
                    if (arrColumns.IndexOf("Contact") >= 0)
                    {
                        strSQLSnippet3 = strSQLSnippet3 + "T.ContactName as Contact, ";
                    }
                    // CreatedByName needs its own Staff join under the CB alias, so the join is
                    // added together with the column.
                    if (arrColumns.IndexOf("CreatedByName") >= 0)
                    {
                        strSQLSnippet3 = strSQLSnippet3 + "CB.Name as CreatedByName, ";
                        strSQLSnippet7 = strSQLSnippet7 + " Left Join Staff CB on T.CreatedBy = CB.ID ";
                    }
                    // Columns that only exist for emails or documents are filled with empty
                    // strings for tasks, so a requested grid column is present on the task rows
                    // too.
                    if (arrColumns.IndexOf("MailSize") >= 0)
                    {
                        strSQLSnippet3 = strSQLSnippet3 + "'' as MailSize, ";
                    }
                    if (arrColumns.IndexOf("Published") >= 0)
                    {
                        strSQLSnippet3 = strSQLSnippet3 + "'' as Published, ";
                    }
                    if (arrColumns.IndexOf("Subject") >= 0)
                    {
                        strSQLSnippet3 = strSQLSnippet3 + "T.TaskDesc as Subject, ";
                    }
                    if (arrColumns.IndexOf("EndDate") >= 0)
                    {
                        strSQLSnippet3 = strSQLSnippet3 + "T.EndDateTime as EndDate, ";
                    }
                    if (arrColumns.IndexOf("FromAddress") >= 0)
                    {
                        strSQLSnippet3 = strSQLSnippet3 + "'' as FromAddress, ";
                    }
                    if (arrColumns.IndexOf("ToAddress") >= 0)
                    {
                        strSQLSnippet3 = strSQLSnippet3 + "'' as ToAddress, ";
                    }
                    if (arrColumns.IndexOf("CCAddress") >= 0)
                    {
                        strSQLSnippet3 = strSQLSnippet3 + "'' as CCAddress, ";
                    }
                    if (arrColumns.IndexOf("BCCAddress") >= 0)
                    {
                        strSQLSnippet3 = strSQLSnippet3 + "'' as BCCAddress, ";
                    }
                    if (arrColumns.IndexOf("ReadFlag") >= 0)
                    {
                        strSQLSnippet3 = strSQLSnippet3 + "'Y' as ReadFlag, ";
                    }
                    if (arrColumns.IndexOf("DocumentFile") >= 0)
                    {
                        strSQLSnippet3 = strSQLSnippet3 + "'' as DocumentFile, ";
                    }
                    if (arrColumns.IndexOf("Stage") >= 0)
                    {
                        strSQLSnippet3 = strSQLSnippet3 + "'' as Stage, ";
                    }
                    if (arrColumns.IndexOf("Weighting") >= 0)
                    {
                        strSQLSnippet3 = strSQLSnippet3 + "'' as Weighting, ";
                    }
                    if (arrColumns.IndexOf("CallType") >= 0)
                    {
                        strSQLSnippet3 = strSQLSnippet3 + "CT.Description as CallType, ";
                    }
                    // The inner join to CommType with Description 'Credit Control' is what limits
                    // rows to credit-control tasks; a task whose CallTypeID has no such row is
                    // dropped, unlike rows missing a left-joined table.
                    strSQLSnippet7 = strSQLSnippet7 + " inner Join CommType CT on T.CallTypeID = CT.ID and  CT.Description='Credit Control' ";
                    if (arrColumns.IndexOf("Completed") >= 0)
                    {
                        strSQLSnippet3 = strSQLSnippet3 + "Completed = CASE WHEN T.TaskStatus = 'Completed' THEN 'Yes' ELSE 'No' END, ";
                    }
                    if (arrColumns.IndexOf("CompletedOn") >= 0)
                    {
                        strSQLSnippet3 = strSQLSnippet3 + "T.EndDateTime as CompletedOn, ";
                    }
                    if (arrColumns.IndexOf("OtherRef") >= 0)
                    {
                        strSQLSnippet3 = strSQLSnippet3 + "'' as OtherRef, ";
                    }
                    if (arrColumns.IndexOf("CallNumber") >= 0)
                    {
                        strSQLSnippet3 = strSQLSnippet3 + "'' as CallNumber, ";
                    }
                    if (arrColumns.IndexOf("CallBackNumber") >= 0)
                    {
                        strSQLSnippet3 = strSQLSnippet3 + "'' as CallBackNumber, ";
                    }
                    if (arrColumns.IndexOf("StaffName") >= 0)
                    {
                        strSQLSnippet3 = strSQLSnippet3 + "S.Name as StaffName, ";
                    }
                    // ClientName joins Client as CL and Name as NCL. The LeadStaff, Partner and
                    // Manager checks below reuse CL when one of the earlier checks has already
                    // joined it, and join it themselves otherwise, so Client is joined under CL
                    // only once.
                    if (arrColumns.IndexOf("ClientName") >= 0)
                    {
                        strSQLSnippet3 = strSQLSnippet3 + "NCL.Name as ClientName, ";
                        strSQLSnippet7 = strSQLSnippet7 + " Left Join Client CL on T.ClientID = CL.ID ";
                        strSQLSnippet7 = strSQLSnippet7 + " Left Join Name NCL on NCL.ID = CL.NameID ";
                    }
                    // Example: when ClientName and LeadStaffCode are both requested, only the LDS
                    // Staff join is added here, because CL was joined just above; LeadStaff and
                    // LeadStaffCode are always added as a pair.
                    if ((arrColumns.IndexOf("LeadStaff") >= 0 || arrColumns.IndexOf("LeadStaffCode") >= 0) && arrColumns.IndexOf("ClientName") >= 0)
                    {
                        strSQLSnippet3 = strSQLSnippet3 + " LDS.Name as LeadStaff,LDS.Code as LeadStaffCode, ";
                        strSQLSnippet7 = strSQLSnippet7 + " Left Join Staff LDS on CL.LeadStaffID = LDS.ID ";
                    }
                    else if (arrColumns.IndexOf("LeadStaff") >= 0 || arrColumns.IndexOf("LeadStaffCode") >= 0)
                    {
                        strSQLSnippet3 = strSQLSnippet3 + " LDS.Name as LeadStaff,LDS.Code as LeadStaffCode, ";
                        strSQLSnippet7 = strSQLSnippet7 + " Left Join Client CL on T.ClientID = CL.ID ";
                        strSQLSnippet7 = strSQLSnippet7 + " Left Join Staff LDS on CL.LeadStaffID = LDS.ID ";
                    }
                    // CL already exists when ClientName or either lead-staff column was requested,
                    // so only the PART Staff join is needed in that case.
                    if ((arrColumns.IndexOf("Partner") >= 0 || arrColumns.IndexOf("PartnerCode") >= 0) && (arrColumns.IndexOf("ClientName") >= 0 || arrColumns.IndexOf("LeadStaff") >= 0 || arrColumns.IndexOf("LeadStaffCode") >= 0))
                    {
                        strSQLSnippet3 = strSQLSnippet3 + " PART.Name as Partner,PART.Code as PartnerCode, ";
                        strSQLSnippet7 = strSQLSnippet7 + " Left Join Staff PART on CL.PartnerID = PART.ID ";
                    }
                    else if (arrColumns.IndexOf("Partner") >= 0 || arrColumns.IndexOf("PartnerCode") >= 0)
                    {
                        strSQLSnippet3 = strSQLSnippet3 + " PART.Name as Partner,PART.Code as PartnerCode, ";
                        strSQLSnippet7 = strSQLSnippet7 + " Left Join Client CL on T.ClientID = CL.ID ";
                        strSQLSnippet7 = strSQLSnippet7 + " Left Join Staff PART on CL.PartnerID = PART.ID ";
                    }
                    if ((((arrColumns.IndexOf("Manager") >= 0 || arrColumns.IndexOf("ManagerCode") >= 0) && (arrColumns.IndexOf("ClientName") >= 0 || arrColumns.IndexOf("LeadStaff") >= 0 || arrColumns.IndexOf("LeadStaffCode") >= 0)) || arrColumns.IndexOf("Partner") >= 0) || arrColumns.IndexOf("PartnerCode") >= 0)
                    {
                        strSQLSnippet3 = strSQLSnippet3 + " MAN.Name as Manager,MAN.Code as ManagerCode, ";
                        strSQLSnippet7 = strSQLSnippet7 + " Left Join Staff MAN on CL.ManagerID = MAN.ID ";
                    }
                    else if (arrColumns.IndexOf("Manager") >= 0 || arrColumns.IndexOf("ManagerCode") >= 0)
                    {
                        strSQLSnippet3 = strSQLSnippet3 + " MAN.Name as Manager,MAN.Code as ManagerCode, ";
                        strSQLSnippet7 = strSQLSnippet7 + " Left Join Client CL on T.ClientID = CL.ID ";
                        strSQLSnippet7 = strSQLSnippet7 + " Left Join Staff MAN on CL.ManagerID = MAN.ID ";
                    }
                    if (arrColumns.IndexOf("JobName") >= 0)
                    {
                        strSQLSnippet3 = strSQLSnippet3 + "J.Name as JobName, ";
                        strSQLSnippet7 = strSQLSnippet7 + " Left Join Job J on T.JobID = J.ID ";
                    }
                    if (arrColumns.IndexOf("CampaignName") >= 0)
                    {
                        strSQLSnippet3 = strSQLSnippet3 + "'' as CampaignName, ";
                    }
                    // CommStatus is always selected, because the grid takes it whether or not it
                    // was requested; for tasks it carries the raw TaskStatus text.
                    strSQLSnippet3 = strSQLSnippet3 + "T.TaskStatus as CommStatus, ";

                    if (arrColumns.IndexOf("AssignToStaff") >= 0)
                    {
                        strSQLSnippet3 = strSQLSnippet3 + "SA.Name as AssignToStaff, ";
                        strSQLSnippet7 = strSQLSnippet7 + " Left Join Staff SA on T.AssignToID = SA.ID ";
                    }

                    if (arrColumns.IndexOf("SupplierName") >= 0)
                    {
                        strSQLSnippet3 = strSQLSnippet3 + "NSP.Name as SupplierName, ";
                        strSQLSnippet7 = strSQLSnippet7 + " Left Join Supplier SP on T.SupplierID = SP.ID ";
                        strSQLSnippet7 = strSQLSnippet7 + " Left Join Name NSP on NSP.ID = SP.NameID ";
                    }
                    if (arrColumns.IndexOf("TaskRemind") >= 0)
                    {
                        strSQLSnippet3 = strSQLSnippet3 + "T.TaskRemind, ";
                    }
                    if (arrColumns.IndexOf("RemindTime") >= 0)
                    {
                        strSQLSnippet3 = strSQLSnippet3 + "T.RemindTime, ";
                    }
                    if (arrColumns.IndexOf("IncidentNo") >= 0)
                    {
                        strSQLSnippet3 = strSQLSnippet3 + " '' as IncidentNo, ";
                    }
                    if (arrColumns.IndexOf("GDPRRelevant") >= 0)
                    {
                        strSQLSnippet3 = strSQLSnippet3 + " '' as GDPRRelevant, ";
                    }

                    if (arrColumns.IndexOf("Department") <= 0) strSQLSnippet3 = strSQLSnippet3 + "'' as Department, ";
                    // Staff S is always joined, because both StaffName and the Department join
                    // below refer to alias S.
                    strSQLSnippet7 = strSQLSnippet7 + " Left Join Staff S on T.StaffID = S.ID ";
                    if (arrColumns.IndexOf("Department") >= 0)
                    {
                        strSQLSnippet3 = strSQLSnippet3 + "D.Description as Department, ";
                        strSQLSnippet7 = strSQLSnippet7 + " Left Join Department D on S.DeptID = D.ID ";
                    }
                    // Notes, CLID and FolderID close the task column list; CLID is a constant 0
                    // because tasks have no detail-link row.
                    strSQLSnippet3 = strSQLSnippet3 + "'' As Notes,0 as CLID,T.FolderID, ";
                    // Every piece ends in ", ", so trimming and then dropping the last character
                    // removes the final comma. Example: "...T.FolderID, " becomes
                    // "...T.FolderID,", then "...T.FolderID".
                    strSQLSnippet3 = strSQLSnippet3.Trim();
                    strSQLSnippet3 = strSQLSnippet3.Substring(0, strSQLSnippet3.Length - 1);
                    // The task access-right condition comes back as SQL text, possibly empty. It
                    // is wrapped in parentheses so that ORs inside it cannot mix with the ANDs it
                    // is joined to.
                    strSQLSnippet5 = GetTaskAccessRightSQL(intLogonUserID);
                    if (strSQLSnippet5 != "") strSQLSnippet5 = "(" + strSQLSnippet5 + ")";
                    // The UNION piece has no WHERE yet; each selection-type branch below adds its
                    // own WHERE for the task rows.
                    strSQLSnippet4 = strSQLSnippet3 + " From Task T " + strSQLSnippet7;

                    // Cleared so the communication column and join lists later start from empty
                    // instead of carrying task columns or T-based joins.
                    strSQLSnippet3 = "";
                    strSQLSnippet7 = "";
                }
            }
            // For task-like comm types the communication table is not queried at all: a standalone
            // task query is built here and later replaces the whole statement. Because strCommType
            // is non-empty here, the UNION branch above cannot also have run.
            if (strCommType == "Task" || strCommType == "Event" || strCommType == "Meeting" || strCommType == "Training")
            {

                // Starts with a plain Select and no UNION, since this text becomes the entire
                // statement; StartDateTime keeps its own name here instead of the SDate alias.
                strSQLSnippet3 = " Select T.ID, T.StaffID, T.ClientID, T.JobID,  0 as CampaignID, 0 as CampaignValue,T.StartDateTime, T.SupplierID, '' as MessageID, ";
                strSQLSnippet3 = strSQLSnippet3 + "'' as Direction, T.TaskPriority as Priority, 'N' as HasAttachment, T.TaskType as CommType, ";
                strSQLSnippet3 = strSQLSnippet3 + "Completed1 = CASE WHEN T.TaskStatus = 'Completed' THEN 'Yes' ELSE 'No' END, ";
                strSQLSnippet3 = strSQLSnippet3 + "'Y' as ReadFlag1, '' as ToAddress1, T.DraftActual Status, ";
                if (arrColumns.IndexOf("CommType1") >= 0)
                {
                    strSQLSnippet3 = strSQLSnippet3 + "T.TaskType as CommType1, ";
                }
                if (arrColumns.IndexOf("StartDate") >= 0)
                {
                    strSQLSnippet3 = strSQLSnippet3 + "T.StartDateTime as StartDate, ";
                }
                if (arrColumns.IndexOf("Contact") >= 0)
                {
                    strSQLSnippet3 = strSQLSnippet3 + "T.ContactName as Contact, ";
                }
                if (arrColumns.IndexOf("CreatedByName") >= 0)
                {
                    strSQLSnippet3 = strSQLSnippet3 + "CB.Name as CreatedByName, ";
                    strSQLSnippet7 = strSQLSnippet7 + " Left Join Staff CB on T.CreatedBy = CB.ID ";
                }
                if (arrColumns.IndexOf("MailSize") >= 0)
                {
                    strSQLSnippet3 = strSQLSnippet3 + "'' as MailSize, ";
                }
                if (arrColumns.IndexOf("Published") >= 0)
                {
                    strSQLSnippet3 = strSQLSnippet3 + "'' as Published, ";
                }
                if (arrColumns.IndexOf("Subject") >= 0)
                {
                    strSQLSnippet3 = strSQLSnippet3 + "T.TaskDesc as Subject, ";
                }
                if (arrColumns.IndexOf("EndDate") >= 0)
                {
                    strSQLSnippet3 = strSQLSnippet3 + "T.EndDateTime as EndDate, ";
                }
                if (arrColumns.IndexOf("FromAddress") >= 0)
                {
                    strSQLSnippet3 = strSQLSnippet3 + "'' as FromAddress, ";
                }
                if (arrColumns.IndexOf("ToAddress") >= 0)
                {
                    strSQLSnippet3 = strSQLSnippet3 + "'' as ToAddress, ";
                }
                if (arrColumns.IndexOf("CCAddress") >= 0)
                {
                    strSQLSnippet3 = strSQLSnippet3 + "'' as CCAddress, ";
                }
                if (arrColumns.IndexOf("BCCAddress") >= 0)
                {
                    strSQLSnippet3 = strSQLSnippet3 + "'' as BCCAddress, ";
                }
                if (arrColumns.IndexOf("ReadFlag") >= 0)
                {
                    strSQLSnippet3 = strSQLSnippet3 + "'Y' as ReadFlag, ";
                }
                if (arrColumns.IndexOf("DocumentFile") >= 0)
                {
                    strSQLSnippet3 = strSQLSnippet3 + "'' as DocumentFile, ";
                }
                if (arrColumns.IndexOf("Stage") >= 0)
                {
                    strSQLSnippet3 = strSQLSnippet3 + "'' as Stage, ";
                }
                if (arrColumns.IndexOf("Weighting") >= 0)
                {
                    strSQLSnippet3 = strSQLSnippet3 + "'' as Weighting, ";
                }
                if (arrColumns.IndexOf("CallType") >= 0)
                {
                    strSQLSnippet3 = strSQLSnippet3 + "CT.Description as CallType, ";
                }
                // Same Credit Control inner join as the UNION piece, so only tasks whose call type
                // is Credit Control come back.
                strSQLSnippet7 = strSQLSnippet7 + " inner Join CommType CT on T.CallTypeID = CT.ID and  CT.Description='Credit Control' ";
                if (arrColumns.IndexOf("Completed") >= 0)
                {
                    strSQLSnippet3 = strSQLSnippet3 + "Completed = CASE WHEN T.TaskStatus = 'Completed' THEN 'Yes' ELSE 'No' END, ";
                }
                if (arrColumns.IndexOf("CompletedOn") >= 0)
                {
                    strSQLSnippet3 = strSQLSnippet3 + "T.EndDateTime as CompletedOn, ";
                }
                if (arrColumns.IndexOf("OtherRef") >= 0)
                {
                    strSQLSnippet3 = strSQLSnippet3 + "'' as OtherRef, ";
                }
                if (arrColumns.IndexOf("CallNumber") >= 0)
                {
                    strSQLSnippet3 = strSQLSnippet3 + "'' as CallNumber, ";
                }
                if (arrColumns.IndexOf("CallBackNumber") >= 0)
                {
                    strSQLSnippet3 = strSQLSnippet3 + "'' as CallBackNumber, ";
                }
                if (arrColumns.IndexOf("StaffName") >= 0)
                {
                    strSQLSnippet3 = strSQLSnippet3 + "S.Name as StaffName, ";
                }
                if (arrColumns.IndexOf("ClientName") >= 0)
                {
                    strSQLSnippet3 = strSQLSnippet3 + "NCL.Name as ClientName, ";
                    strSQLSnippet7 = strSQLSnippet7 + " Left Join Client CL on T.ClientID = CL.ID ";
                    strSQLSnippet7 = strSQLSnippet7 + " Left Join Name NCL on NCL.ID = CL.NameID ";
                }
                if ((arrColumns.IndexOf("LeadStaff") >= 0 || arrColumns.IndexOf("LeadStaffCode") >= 0) && arrColumns.IndexOf("ClientName") >= 0)
                {
                    strSQLSnippet3 = strSQLSnippet3 + " LDS.Name as LeadStaff,LDS.Code as LeadStaffCode, ";
                    strSQLSnippet7 = strSQLSnippet7 + " Left Join Staff LDS on CL.LeadStaffID = LDS.ID ";
                }
                else if (arrColumns.IndexOf("LeadStaff") >= 0 || arrColumns.IndexOf("LeadStaffCode") >= 0)
                {
                    strSQLSnippet3 = strSQLSnippet3 + " LDS.Name as LeadStaff,LDS.Code as LeadStaffCode, ";
                    strSQLSnippet7 = strSQLSnippet7 + " Left Join Client CL on T.ClientID = CL.ID ";
                    strSQLSnippet7 = strSQLSnippet7 + " Left Join Staff LDS on CL.LeadStaffID = LDS.ID ";
                }
                if ((arrColumns.IndexOf("Partner") >= 0 || arrColumns.IndexOf("PartnerCode") >= 0) && (arrColumns.IndexOf("ClientName") >= 0 || arrColumns.IndexOf("LeadStaff") >= 0 || arrColumns.IndexOf("LeadStaffCode") >= 0))
                {
                    strSQLSnippet3 = strSQLSnippet3 + " PART.Name as Partner,PART.Code as PartnerCode, ";
                    strSQLSnippet7 = strSQLSnippet7 + " Left Join Staff PART on CL.PartnerID = PART.ID ";
                }
                else if (arrColumns.IndexOf("Partner") >= 0 || arrColumns.IndexOf("PartnerCode") >= 0)
                {
                    strSQLSnippet3 = strSQLSnippet3 + " PART.Name as Partner,PART.Code as PartnerCode, ";
                    strSQLSnippet7 = strSQLSnippet7 + " Left Join Client CL on T.ClientID = CL.ID ";
                    strSQLSnippet7 = strSQLSnippet7 + " Left Join Staff PART on CL.PartnerID = PART.ID ";
                }
                if ((((arrColumns.IndexOf("Manager") >= 0 || arrColumns.IndexOf("ManagerCode") >= 0) && (arrColumns.IndexOf("ClientName") >= 0 || arrColumns.IndexOf("LeadStaff") >= 0 || arrColumns.IndexOf("LeadStaffCode") >= 0)) || arrColumns.IndexOf("Partner") >= 0) || arrColumns.IndexOf("PartnerCode") >= 0)
                {
                    strSQLSnippet3 = strSQLSnippet3 + " MAN.Name as Manager,MAN.Code as ManagerCode, ";
                    strSQLSnippet7 = strSQLSnippet7 + " Left Join Staff MAN on CL.ManagerID = MAN.ID ";
                }
                else if (arrColumns.IndexOf("Manager") >= 0 || arrColumns.IndexOf("ManagerCode") >= 0)
                {
                    strSQLSnippet3 = strSQLSnippet3 + " MAN.Name as Manager,MAN.Code as ManagerCode, ";
                    strSQLSnippet7 = strSQLSnippet7 + " Left Join Client CL on T.ClientID = CL.ID ";
                    strSQLSnippet7 = strSQLSnippet7 + " Left Join Staff MAN on CL.ManagerID = MAN.ID ";
                }
                if (arrColumns.IndexOf("JobName") >= 0)
                {
                    strSQLSnippet3 = strSQLSnippet3 + "J.Name as JobName, ";
                    strSQLSnippet7 = strSQLSnippet7 + " Left Join Job J on T.JobID = J.ID ";
                }
                if (arrColumns.IndexOf("CampaignName") >= 0)
                {
                    strSQLSnippet3 = strSQLSnippet3 + "'' as CampaignName, ";
                }
                strSQLSnippet3 = strSQLSnippet3 + "T.TaskStatus as CommStatus, ";

                if (arrColumns.IndexOf("AssignToStaff") >= 0)
                {
                    strSQLSnippet3 = strSQLSnippet3 + "SA.Name as AssignToStaff, ";
                    strSQLSnippet7 = strSQLSnippet7 + " Left Join Staff SA on T.AssignToID = SA.ID ";
                }

                if (arrColumns.IndexOf("SupplierName") >= 0)
                {
                    strSQLSnippet3 = strSQLSnippet3 + "NSP.Name as SupplierName, ";
                    strSQLSnippet7 = strSQLSnippet7 + " Left Join Supplier SP on T.SupplierID = SP.ID ";
                    strSQLSnippet7 = strSQLSnippet7 + " Left Join Name NSP on NSP.ID = SP.NameID ";
                }
                if (arrColumns.IndexOf("TaskRemind") >= 0)
                {
                    strSQLSnippet3 = strSQLSnippet3 + "T.TaskRemind, ";
                }
                if (arrColumns.IndexOf("RemindTime") >= 0)
                {
                    strSQLSnippet3 = strSQLSnippet3 + "T.RemindTime, ";
                }
                if (arrColumns.IndexOf("IncidentNo") >= 0)
                {
                    strSQLSnippet3 = strSQLSnippet3 + " '' as IncidentNo, ";
                }
                if (arrColumns.IndexOf("GDPRRelevant") >= 0)
                {
                    strSQLSnippet3 = strSQLSnippet3 + " '' as GDPRRelevant, ";
                }

                // S is joined unconditionally, because StaffName and the Department join both
                // reference it.
                strSQLSnippet7 = strSQLSnippet7 + " Left Join Staff S on T.StaffID = S.ID ";
                if (arrColumns.IndexOf("Department") >= 0)
                {
                    strSQLSnippet3 = strSQLSnippet3 + "D.Description as Department, ";
                    strSQLSnippet7 = strSQLSnippet7 + " Left Join Department D on S.DeptID = D.ID ";
                }
                // The standalone task query ends with CLID and FolderID, without the Notes column
                // that the UNION piece adds.
                strSQLSnippet3 = strSQLSnippet3 + "0 as CLID,T.FolderID, ";
                strSQLSnippet3 = strSQLSnippet3.Trim();
                strSQLSnippet3 = strSQLSnippet3.Substring(0, strSQLSnippet3.Length - 1);
                // Unlike the UNION case, the access-right text is left unwrapped here; each
                // selection branch below decides how to append it.
                strSQLSnippet5 = GetTaskAccessRightSQL(intLogonUserID);
                // The WHERE starts with the task-type match on @TaskType, so every later task
                // condition can be appended with a leading AND.
                strSQLSnippet10 = strSQLSnippet3 + " From Task T " + strSQLSnippet7 + " WHERE T.TaskType = @TaskType";

                // Clearing these makes sure the communication query built below starts from empty
                // lists and has no leftover access-right text.
                strSQLSnippet6 = "";
                strSQLSnippet3 = "";
                strSQLSnippet7 = "";
            }

            //Select Direction condition
            if (strDirection.Trim().Length > 0)
                strSQLSnippet1 = strSQLSnippet1 + "C.Direction = @Direction and ";
            //Select Status Condition
            if (strStatus.Trim().Length > 0)
            {
                // A "Sent" filter also matches communications whose Status is an empty string.
                if (strStatus == "Sent")
                    strSQLSnippet1 = strSQLSnippet1 + "C.Status in ('',@Status) and ";
                else
                    strSQLSnippet1 = strSQLSnippet1 + "C.Status = @Status and ";
            }
            //Select Comm Status Condition    
            if (strCommStatus.Trim().Length > 0)
            {
                // "All" adds no condition. "Not Completed" also keeps rows with a NULL
                // description, which happens when CommStatus is left-joined and finds no match for
                // C.StatusID.
                if (strCommStatus != "All")
                {
                    if (strCommStatus == "Not Completed")
                        strSQLSnippet1 = strSQLSnippet1 + "(CS.Description != 'Completed' or CS.Description is null) and ";
                    else
                        strSQLSnippet1 = strSQLSnippet1 + "CS.Description = @CommStatus and ";

                }
            }
            // The department filter applies only to the all-communications view. It is skipped for
            // a blank value or for "ALL" in any letter case, and it tests the D alias that is
            // always joined on the communication side.
            if (strIDType == "All Communications")
            {
                if (strCommDept.Trim().ToUpper() != "ALL" && strCommDept.Trim() != "")
                {
                    strSQLSnippet1 = strSQLSnippet1 + "D.Description=@CommDept and ";
                }
            }

            // For these selection types, a communication owned by another staff member is hidden
            // when its call type is 'Private'; rows with no call type description pass. The logon
            // user id is written into the SQL as number text.
            if (strIDType == "Client" || strIDType == "Job" || strIDType == "Supplier" || strIDType == "All Communications")
            {
                strSQLSnippet1 = strSQLSnippet1 + "((C.StaffID = " + intLogonUserID.ToString() + " ) or (C.StaffID <> " + intLogonUserID.ToString() + " and CT.Description <> 'Private') or CT.Description is null) and ";
            }
            // A staff member viewing their own list sees their private items; viewing someone
            // else's list hides items whose call type is 'Private'.
            if (strIDType == "Staff" && intSelectionID != intLogonUserID)
            {
                strSQLSnippet1 += "(CT.Description <> 'Private' or CT.Description is null) and ";
            }
            //Select History Condition
            if (strIDType == "All Communications" || strIDType == "Communications History")
            {
                // boolHistory chooses archived or current rows. The current view also keeps a row
                // the owner has archived while a different, non-zero assignee has not yet archived
                // it.
                if (boolHistory)
                    strSQLSnippet1 += "C.History = 'Yes' and (C.AssignToHistory = 'Yes' or C.AssignToID=0 or C.AssignToID=C.StaffID)  and ";
                else
                    strSQLSnippet1 += " ((C.History <> 'Yes' or C.History is null) or (C.StaffID<>C.AssignToID and C.AssignToID<>0 and ( C.AssignToHistory <> 'Yes' or C.AssignToHistory is null))) and ";
            }

            // For a staff member's own list, GetAccessRightSQL is skipped and no access-right
            // condition is added.
            if (strIDType == "Staff" && intSelectionID == intLogonUserID)
            {
                //Do not add access right because logon user is go through all record connected to her/him...
            }
            else
            {
                //Add Access Right Code
                strSQLSnippet6 = GetAccessRightSQL(intLogonUserID);
                // A non-blank access-right condition becomes part of the WHERE, and strSQLSnippet6
                // is then cleared so the statement assembly below does not also place it between
                // the joins and the Where keyword.
                if (strSQLSnippet6.Trim().Length > 0)
                {
                    strSQLSnippet1 = strSQLSnippet1 + strSQLSnippet6 + " and ";
                    strSQLSnippet6 = "";
                }
            }
            //Select selection type condition
            //Select selection based staff id
            if (strIDType != "All Communications")
            {
                // A staff selection matches communications the person owns, or ones assigned to
                // them. The owner test uses @SelectionID while the assignee test writes
                // intSelectionID into the text; both hold the same number.
                if (strIDType == "Staff")
                {
                    if (boolHistory)
                        strSQLSnippet1 = strSQLSnippet1 + " ((C.StaffID = @SelectionID and C.History='Yes') or (C.AssignToID = " + intSelectionID.ToString() + "  and C.AssignToHistory='Yes')) ";
                    else
                        strSQLSnippet1 = strSQLSnippet1 + " ((C.StaffID = @SelectionID and (C.History <> 'Yes' or C.History is null)) or (C.AssignToID = " + intSelectionID.ToString() + " and C.StaffId<>C.AssignToID and C.AssignToID<>0 and (C.AssignToHistory <> 'Yes' or C.AssignToHistory is null))) ";

                    // The Order By is appended directly to the WHERE clause. It becomes the end of
                    // the communication statement, so the later trailing-"and" trim does not fire.
                    if (arrColumns.IndexOf("StartDate") >= 0)
                    {
                        strSQLSnippet1 = strSQLSnippet1 + " Order By C.StartDate Desc ";
                    }
                    // For the standalone task query, a staff member's tasks are the ones they own
                    // or are assigned to. The task access rule is added only when viewing another
                    // person's list.
                    if (strSQLSnippet10.Length > 0)
                    {
                        strSQLSnippet10 = strSQLSnippet10 + " AND (T.StaffID = @SelectionID or T.AssignToID = @SelectionID)";
                        if (strSQLSnippet5.Length > 0 && intSelectionID != intLogonUserID) strSQLSnippet10 = strSQLSnippet10 + " AND (" + strSQLSnippet5 + ")";
                    }
                }
                //Select selection based client
                if (strIDType == "Client")
                {
                    // With linked communications shown, the client test uses the linked-ID list in
                    // place of the single client id; a detail-row link to the selected client
                    // still matches either way.
                    if (boolShowLinkComm)
                    {
                        strSQLSnippet1 = strSQLSnippet1 + " (CDtl.LinkID = @SelectionID or C.ClientID IN (" + strLinkedGroup2.Trim() + "))";
                    }
                    else
                        strSQLSnippet1 = strSQLSnippet1 + " (CDtl.LinkID = @SelectionID or C.ClientID = @SelectionID) ";
                    // CLID and FolderID come from the detail link when its LinkID is non-zero,
                    // otherwise from the communication. Example: a detail row with LinkID 42 gives
                    // CLID 42 and the detail FolderID. With no matching detail row, LinkID is
                    // NULL, NULL <> 0 is not true, and C.ClientID and C.FolderID are used.
                    strSQLSnippet9 = ",CLID = CASE WHEN CDtl.LinkID <> 0 THEN CDtl.LinkID ELSE C.ClientID END,CASE WHEN CDtl.LinkID <> 0 THEN CDtl.FolderID ELSE C.FolderID END as FolderID";
                    // The left join keeps only detail rows of client link types. A communication
                    // with several such detail rows appears once per matching row.
                    strSQLSnippet8 = " Left Join CommunicationDtl CDtl on C.ID = CDtl.CommID and (CDtl.LinkType = 'Client/Prospects/Contacts' or CDtl.LinkType = 'Client Contact') ";
                    // strSQLSnippet6 is cleared so nothing is inserted before the Where keyword
                    // when the statement is assembled.
                    strSQLSnippet6 = "";
                    // The standalone task query for a client filters on T.ClientID, either against
                    // the linked group or against the single id written in as text.
                    if (strSQLSnippet10.Length > 0)
                    {
                        if (boolShowLinkComm)
                        {
                            strSQLSnippet10 = strSQLSnippet10 + " AND T.ClientID IN( " + strLinkedGroup2.Trim() + ")";
                        }
                        else
                            strSQLSnippet10 = strSQLSnippet10 + " AND T.ClientID =  " + intSelectionID.ToString();

                        // Here the access-right text is appended as it came back from
                        // GetTaskAccessRightSQL, without extra parentheses.
                        if (strSQLSnippet5.Length > 0) strSQLSnippet10 = strSQLSnippet10 + " AND " + strSQLSnippet5;
                        // The task side applies the comm-status filter to T.TaskStatus text,
                        // because tasks have no CommStatus join; "Not Completed" again keeps NULL
                        // values.
                        if (strCommStatus.Trim().Length > 0)
                        {
                            if (strCommStatus != "All")
                            {
                                if (strCommStatus == "Not Completed")
                                    strSQLSnippet10 = strSQLSnippet10 + " AND (T.TaskStatus != 'Completed' or T.TaskStatus is null) ";
                                else
                                    strSQLSnippet10 = strSQLSnippet10 + " AND T.TaskStatus = @CommStatus ";
                            }

                        }
                    }
                    // Ordering for the standalone task query uses the task's StartDateTime column.
                    if (arrColumns.IndexOf("StartDate") >= 0)
                    {
                        if (strSQLSnippet10.Length > 0) strSQLSnippet10 = strSQLSnippet10 + " Order By T.StartDateTime Desc ";
                    }

                    // The UNION piece gets its own Where on the client, plus the parenthesised
                    // access rule, plus the same comm-status filter the communication side uses.
                    if (strSQLSnippet4.Length > 0)
                    {
                        if (boolShowLinkComm)
                        {
                            strSQLSnippet4 = strSQLSnippet4 + " Where T.ClientID IN(" + strLinkedGroup2.Trim() + ")";
                        }
                        else
                            strSQLSnippet4 = strSQLSnippet4 + " Where T.ClientID = " + intSelectionID.ToString();

                        if (strSQLSnippet5.Length > 0) strSQLSnippet4 = strSQLSnippet4 + " AND " + strSQLSnippet5;
                        if (strCommStatus.Trim().Length > 0)
                        {
                            if (strCommStatus != "All")
                            {

                                if (strCommStatus == "Not Completed")
                                    strSQLSnippet4 = strSQLSnippet4 + " AND (T.TaskStatus != 'Completed' or T.TaskStatus is null) ";
                                else
                                    strSQLSnippet4 = strSQLSnippet4 + " AND T.TaskStatus = @CommStatus ";
                            }
                        }
                        // The ordering is placed after the task piece because that piece is
                        // appended last in the final statement.
                        if (arrColumns.IndexOf("StartDate") >= 0)
                        {
                            strSQLSnippet4 = strSQLSnippet4 + " Order By C.StartDate Desc ";
                        }
                    }
                    else
                    {
                        // With no UNION piece, the ordering goes on the communication WHERE
                        // instead.
                        if (arrColumns.IndexOf("StartDate") >= 0)
                        {
                            strSQLSnippet1 = strSQLSnippet1 + " Order By C.StartDate Desc ";
                        }
                    }
                }
                //Select selection based job
                if (strIDType == "Job")
                {
                    // A job selection matches a detail link to the job, the communication's own
                    // JobID, or a detail row that carries the job id.
                    strSQLSnippet1 += " (CDtl.LinkID = @SelectionID or C.JobID = @SelectionID or CDtl.JobID = @SelectionID) ";
                    strSQLSnippet9 = ",CLID = CASE WHEN CDtl.LinkID <> 0 THEN CDtl.LinkID ELSE C.JobID END,CASE WHEN CDtl.LinkID <> 0 THEN CDtl.FolderID ELSE C.FolderID END as FolderID";

                    // Detail rows qualify when they are job links, or client links tagged with
                    // this job id; the job id is written into the join text as a number.
                    strSQLSnippet8 = @" Left Join CommunicationDtl CDtl on C.ID = CDtl.CommID and ((CDtl.LinkType = 'Job' or CDtl.LinkType = 'Job Contact') or ((CDtl.LinkType = 'Client/Prospects/Contacts' or CDtl.LinkType = 'Client Contact') and CDtl.JobID = " + intSelectionID.ToString() + "))";
                    strSQLSnippet6 = "";
                    if (strSQLSnippet10.Length > 0)
                    {
                        // The standalone task query for a job filters on T.JobID, written into the
                        // text as a number.
                        strSQLSnippet10 = strSQLSnippet10 + " AND T.JobID =  " + intSelectionID.ToString();
                        if (strSQLSnippet5.Length > 0) strSQLSnippet10 = strSQLSnippet10 + " AND " + strSQLSnippet5;
                        if (strCommStatus.Trim().Length > 0)
                        {
                            if (strCommStatus != "All")
                            {

                                if (strCommStatus == "Not Completed")
                                    strSQLSnippet10 = strSQLSnippet10 + " AND (T.TaskStatus != 'Completed' or T.TaskStatus is null) ";
                                else
                                    strSQLSnippet10 = strSQLSnippet10 + " AND T.TaskStatus = @CommStatus ";
                            }
                        }
                    }
                    if (arrColumns.IndexOf("StartDate") >= 0)
                    {
                        if (strSQLSnippet10.Length > 0) strSQLSnippet10 = strSQLSnippet10 + " Order By T.StartDateTime Desc ";
                    }
                    // The UNION task rows for a job get the same job, access-right and comm-status
                    // conditions as the standalone task query.
                    if (strSQLSnippet4.Length > 0)
                    {
                        strSQLSnippet4 = strSQLSnippet4 + " Where T.JobID =  " + intSelectionID.ToString();
                        if (strSQLSnippet5.Length > 0) strSQLSnippet4 = strSQLSnippet4 + " AND " + strSQLSnippet5;
                        if (strCommStatus.Trim().Length > 0)
                        {
                            if (strCommStatus != "All")
                            {

                                if (strCommStatus == "Not Completed")
                                    strSQLSnippet4 = strSQLSnippet4 + " AND (T.TaskStatus != 'Completed' or T.TaskStatus is null) ";
                                else
                                    strSQLSnippet4 = strSQLSnippet4 + " AND T.TaskStatus = @CommStatus ";
                            }
                        }
                        if (arrColumns.IndexOf("StartDate") >= 0)
                        {
                            strSQLSnippet4 = strSQLSnippet4 + " Order By C.StartDate Desc ";
                        }
                    }
                    else
                    {
                        if (arrColumns.IndexOf("StartDate") >= 0)
                        {
                            strSQLSnippet1 = strSQLSnippet1 + " Order By C.StartDate Desc ";
                        }
                    }
                }

                //Select selection based supplier
                if (strIDType == "Supplier")
                {
                    // A supplier selection matches a detail link to the supplier or the
                    // communication's own SupplierID.
                    strSQLSnippet1 = strSQLSnippet1 + " (CDtl.LinkID = @SelectionID or C.SupplierID = @SelectionID) ";
                    strSQLSnippet9 = ",CLID = CASE WHEN CDtl.LinkID <> 0 THEN CDtl.LinkID ELSE C.SupplierID END,CASE WHEN CDtl.LinkID <> 0 THEN CDtl.FolderID ELSE C.FolderID END as FolderID";

                    // Only supplier and supplier-contact detail rows are joined. As with clients,
                    // several matching detail rows give several result rows.
                    strSQLSnippet8 = " Left Join CommunicationDtl CDtl on C.ID = CDtl.CommID and (CDtl.LinkType = 'Supplier' or CDtl.LinkType = 'Supplier Contact') ";
                    strSQLSnippet6 = "";
                    if (strSQLSnippet10.Length > 0)
                    {
                        // The standalone task query for a supplier filters on T.SupplierID.
                        strSQLSnippet10 = strSQLSnippet10 + " AND T.SupplierID =  " + intSelectionID.ToString();
                        if (strSQLSnippet5.Length > 0) strSQLSnippet10 = strSQLSnippet10 + " AND " + strSQLSnippet5;
                        if (strCommStatus.Trim().Length > 0)
                        {
                            if (strCommStatus != "All")
                            {

                                if (strCommStatus == "Not Completed")
                                    strSQLSnippet10 = strSQLSnippet10 + " AND (T.TaskStatus != 'Completed' or T.TaskStatus is null) ";
                                else
                                    strSQLSnippet10 = strSQLSnippet10 + " AND T.TaskStatus = @CommStatus ";
                            }
                        }
                    }
                    if (arrColumns.IndexOf("StartDate") >= 0)
                    {
                        if (strSQLSnippet10.Length > 0) strSQLSnippet10 = strSQLSnippet10 + " Order By T.StartDateTime Desc ";
                    }
                    // The UNION task rows for a supplier are filtered on T.SupplierID before any
                    // access and status conditions are added.
                    if (strSQLSnippet4.Length > 0)
                    {
                        strSQLSnippet4 = strSQLSnippet4 + " Where T.SupplierID =  " + intSelectionID.ToString();
                        if (strSQLSnippet5.Length > 0) strSQLSnippet4 = strSQLSnippet4 + " AND " + strSQLSnippet5;
                        if (strCommStatus.Trim().Length > 0)
                        {
                            if (strCommStatus != "All")
                            {

                                if (strCommStatus == "Not Completed")
                                    strSQLSnippet4 = strSQLSnippet4 + " AND (T.TaskStatus != 'Completed' or T.TaskStatus is null) ";
                                else
                                    strSQLSnippet4 = strSQLSnippet4 + " AND T.TaskStatus = @CommStatus ";
                            }
                        }
                        if (arrColumns.IndexOf("StartDate") >= 0)
                        {
                            strSQLSnippet4 = strSQLSnippet4 + " Order By C.StartDate Desc ";
                        }
                    }
                    else
                    {
                        if (arrColumns.IndexOf("StartDate") >= 0)
                        {
                            strSQLSnippet1 = strSQLSnippet1 + " Order By C.StartDate Desc ";
                        }
                    }
                }

            }
            else if (strSQLSnippet10.Length > 0 && strSQLSnippet5.Length > 0) strSQLSnippet10 = strSQLSnippet10 + " AND (" + strSQLSnippet5 + ")";
            DataTable dtbl = new DataTable();
            // The join list is rebuilt from empty for the communication query, and it always uses
            // C-based joins.
            strSQLSnippet7 = "";

            // The fixed leading columns come first, and StartDate is aliased SDate to match the
            // task side.
            strSQLSnippet3 = "SELECT C.ID, C.StaffID, C.ClientID, C.JobID,  C.CampaignID, C.CampaignValue,C.StartDate as SDate, C.SupplierID, C.MessageID, C.Direction, C.Priority, C.HasAttachment, C.CommType, ";
            // ReadFlag1 shows the assignee's read flag when the communication is assigned to
            // someone other than its owner and that assignee is the viewer; otherwise it shows the
            // owner's flag. Example: owner 5, assignee 9, viewer 9 gives AssignToReadFlag; viewer
            // 5 gives ReadFlag.
            if (strIDType == "Staff")
            {
                strSQLSnippet3 = strSQLSnippet3 + "C.Completed as Completed1, C.ToAddress AS ToAddress1, C.Status, ";
                // For a staff selection, the viewer is the selected staff member rather than the
                // logon user.
                strSQLSnippet3 = strSQLSnippet3 + "ReadFlag1 = CASE WHEN C.StaffID <> C.AssignToID and C.AssignToID = " + intSelectionID.ToString() + " THEN C.AssignToReadFlag ELSE C.ReadFlag END, ";
            }
            else
            {
                strSQLSnippet3 = strSQLSnippet3 + "C.Completed as Completed1, C.ToAddress AS ToAddress1, C.Status, ";
                strSQLSnippet3 = strSQLSnippet3 + "ReadFlag1 = CASE WHEN C.StaffID <> C.AssignToID and C.AssignToID = " + intLogonUserID.ToString() + " THEN C.AssignToReadFlag ELSE C.ReadFlag END, ";
            }
            // C.FolderID is selected directly only for Staff and All Communications; the other
            // selection types get FolderID from the CASE expression in strSQLSnippet9.
            if (strIDType == "Staff" || strIDType == "All Communications")
            {
                strSQLSnippet3 = strSQLSnippet3 + "C.FolderID, ";
            }
            if (arrColumns.IndexOf("CommType1") >= 0)
            {
                strSQLSnippet3 = strSQLSnippet3 + "C.CommType as CommType1, ";
            }
            if (arrColumns.IndexOf("StartDate") >= 0)
            {
                strSQLSnippet3 = strSQLSnippet3 + "C.StartDate, ";
            }
            if (arrColumns.IndexOf("Contact") >= 0)
            {
                strSQLSnippet3 = strSQLSnippet3 + "C.Contact, ";
            }
            if (arrColumns.IndexOf("CreatedByName") >= 0)
            {
                strSQLSnippet3 = strSQLSnippet3 + "CB.Name as CreatedByName, ";
                strSQLSnippet7 = strSQLSnippet7 + " Left Join Staff CB on C.CreatedBy = CB.ID ";
            }
            if (arrColumns.IndexOf("MailSize") >= 0)
            {
                strSQLSnippet3 = strSQLSnippet3 + "C.MailSize, ";
            }
            if (arrColumns.IndexOf("Published") >= 0)
            {
                strSQLSnippet3 = strSQLSnippet3 + "C.Published, ";
            }
            if (arrColumns.IndexOf("Subject") >= 0)
            {
                strSQLSnippet3 = strSQLSnippet3 + "C.Subject, ";
            }
            if (arrColumns.IndexOf("EndDate") >= 0)
            {
                strSQLSnippet3 = strSQLSnippet3 + "C.EndDate, ";
            }
            if (arrColumns.IndexOf("FromAddress") >= 0)
            {
                strSQLSnippet3 = strSQLSnippet3 + "C.FromAddress, ";
            }
            if (arrColumns.IndexOf("ToAddress") >= 0)
            {
                strSQLSnippet3 = strSQLSnippet3 + "C.ToAddress, ";
            }
            if (arrColumns.IndexOf("CCAddress") >= 0)
            {
                strSQLSnippet3 = strSQLSnippet3 + "C.CCAddress, ";
            }
            if (arrColumns.IndexOf("BCCAddress") >= 0)
            {
                strSQLSnippet3 = strSQLSnippet3 + "C.BCCAddress, ";
            }
            if (arrColumns.IndexOf("ReadFlag") >= 0)
            {
                strSQLSnippet3 = strSQLSnippet3 + "C.ReadFlag, ";
            }
            if (arrColumns.IndexOf("DocumentFile") >= 0)
            {
                strSQLSnippet3 = strSQLSnippet3 + "C.DocumentFile, ";
            }
            if (arrColumns.IndexOf("Stage") >= 0)
            {
                strSQLSnippet3 = strSQLSnippet3 + "C.Stage, ";
            }
            if (arrColumns.IndexOf("Weighting") >= 0)
            {
                strSQLSnippet3 = strSQLSnippet3 + "C.Weighting, ";
            }
            if (arrColumns.IndexOf("CallType") >= 0)
            {
                strSQLSnippet3 = strSQLSnippet3 + "CT.Description as CallType, ";
            }
            // The Credit Control inner join limits communications to that call type, so rows whose
            // CallTypeID matches no such CommType row are excluded.
            strSQLSnippet7 = strSQLSnippet7 + " inner Join CommType CT on C.CallTypeID = CT.ID and  CT.Description='Credit Control' ";
            if (arrColumns.IndexOf("Completed") >= 0)
            {
                strSQLSnippet3 = strSQLSnippet3 + "C.Completed, ";
            }
            if (arrColumns.IndexOf("CompletedOn") >= 0)
            {
                strSQLSnippet3 = strSQLSnippet3 + "C.CompletedOn, ";
            }
            if (arrColumns.IndexOf("OtherRef") >= 0)
            {
                strSQLSnippet3 = strSQLSnippet3 + "C.OtherRef, ";
            }
            if (arrColumns.IndexOf("CallNumber") >= 0)
            {
                strSQLSnippet3 = strSQLSnippet3 + "C.CallNumber, ";
            }
            if (arrColumns.IndexOf("CallBackNumber") >= 0)
            {
                strSQLSnippet3 = strSQLSnippet3 + "C.CallBackNumber, ";
            }
            if (arrColumns.IndexOf("StaffName") >= 0)
            {
                strSQLSnippet3 = strSQLSnippet3 + "S.Name as StaffName, ";
            }
            if (arrColumns.IndexOf("ClientName") >= 0)
            {
                strSQLSnippet3 = strSQLSnippet3 + "NCL.Name as ClientName, ";
                strSQLSnippet7 = strSQLSnippet7 + " Left Join Client CL on C.ClientID = CL.ID ";
                strSQLSnippet7 = strSQLSnippet7 + " Left Join Name NCL on NCL.ID = CL.NameID ";
            }
            // The lead-staff, partner and manager joins follow the same CL-reuse rules as on the
            // task side, using C.ClientID to reach Client.
            if ((arrColumns.IndexOf("LeadStaff") >= 0 || arrColumns.IndexOf("LeadStaffCode") >= 0) && arrColumns.IndexOf("ClientName") >= 0)
            {
                strSQLSnippet3 = strSQLSnippet3 + " LDS.Name as LeadStaff,LDS.Code as LeadStaffCode, ";
                strSQLSnippet7 = strSQLSnippet7 + " Left Join Staff LDS on CL.LeadStaffID = LDS.ID ";
            }
            else if (arrColumns.IndexOf("LeadStaff") >= 0 || arrColumns.IndexOf("LeadStaffCode") >= 0)
            {
                strSQLSnippet3 = strSQLSnippet3 + " LDS.Name as LeadStaff,LDS.Code as LeadStaffCode, ";
                strSQLSnippet7 = strSQLSnippet7 + " Left Join Client CL on C.ClientID = CL.ID ";
                strSQLSnippet7 = strSQLSnippet7 + " Left Join Staff LDS on CL.LeadStaffID = LDS.ID ";
            }
            if ((arrColumns.IndexOf("Partner") >= 0 || arrColumns.IndexOf("PartnerCode") >= 0) && (arrColumns.IndexOf("ClientName") >= 0 || arrColumns.IndexOf("LeadStaff") >= 0 || arrColumns.IndexOf("LeadStaffCode") >= 0))
            {
                strSQLSnippet3 = strSQLSnippet3 + " PART.Name as Partner,PART.Code as PartnerCode, ";
                strSQLSnippet7 = strSQLSnippet7 + " Left Join Staff PART on CL.PartnerID = PART.ID ";
            }
            else if (arrColumns.IndexOf("Partner") >= 0 || arrColumns.IndexOf("PartnerCode") >= 0)
            {
                strSQLSnippet3 = strSQLSnippet3 + " PART.Name as Partner,PART.Code as PartnerCode, ";
                strSQLSnippet7 = strSQLSnippet7 + " Left Join Client CL on C.ClientID = CL.ID ";
                strSQLSnippet7 = strSQLSnippet7 + " Left Join Staff PART on CL.PartnerID = PART.ID ";
            }
            if ((((arrColumns.IndexOf("Manager") >= 0 || arrColumns.IndexOf("ManagerCode") >= 0) && (arrColumns.IndexOf("ClientName") >= 0 || arrColumns.IndexOf("LeadStaff") >= 0 || arrColumns.IndexOf("LeadStaffCode") >= 0)) || arrColumns.IndexOf("Partner") >= 0) || arrColumns.IndexOf("PartnerCode") >= 0)
            {
                strSQLSnippet3 = strSQLSnippet3 + " MAN.Name as Manager,MAN.Code as ManagerCode, ";
                strSQLSnippet7 = strSQLSnippet7 + " Left Join Staff MAN on CL.ManagerID = MAN.ID ";
            }
            else if (arrColumns.IndexOf("Manager") >= 0 || arrColumns.IndexOf("ManagerCode") >= 0)
            {
                strSQLSnippet3 = strSQLSnippet3 + " MAN.Name as Manager,MAN.Code as ManagerCode, ";
                strSQLSnippet7 = strSQLSnippet7 + " Left Join Client CL on C.ClientID = CL.ID ";
                strSQLSnippet7 = strSQLSnippet7 + " Left Join Staff MAN on CL.ManagerID = MAN.ID ";
            }
            if (arrColumns.IndexOf("JobName") >= 0)
            {
                strSQLSnippet3 = strSQLSnippet3 + "J.Name as JobName, ";
                strSQLSnippet7 = strSQLSnippet7 + " Left Join Job J on C.JobID = J.ID ";
            }
            if (arrColumns.IndexOf("CampaignName") >= 0)
            {
                strSQLSnippet3 = strSQLSnippet3 + "CA.CampName as CampaignName, ";
                strSQLSnippet7 = strSQLSnippet7 + " Left Join Campaign CA on C.CampaignID = CA.ID ";
            }
            // CommStatus is left-joined, so a communication without a status still appears, with a
            // NULL CommStatus.
            strSQLSnippet3 = strSQLSnippet3 + "CS.Description as CommStatus, ";
            strSQLSnippet7 = strSQLSnippet7 + " Left Join CommStatus CS on C.StatusID = CS.ID ";
            if (arrColumns.IndexOf("AssignToStaff") >= 0)
            {
                strSQLSnippet3 = strSQLSnippet3 + "AT.Name as AssignToStaff, ";
                strSQLSnippet7 = strSQLSnippet7 + " Left Join Staff AT on C.AssignToID = AT.ID ";
            }

            if (arrColumns.IndexOf("SupplierName") >= 0)
            {
                strSQLSnippet3 = strSQLSnippet3 + "NSP.Name as SupplierName, ";
                strSQLSnippet7 = strSQLSnippet7 + " Left Join Supplier SP on C.SupplierID = SP.ID ";
                strSQLSnippet7 = strSQLSnippet7 + " Left Join Name NSP on NSP.ID = SP.NameID ";
            }
            // Communications have no reminders, so fixed values stand in for these task columns
            // and the grid has the same columns whichever source a row came from.
            if (arrColumns.IndexOf("TaskRemind") >= 0)
            {
                strSQLSnippet3 = strSQLSnippet3 + "'No' as TaskRemind, ";
            }
            if (arrColumns.IndexOf("RemindTime") >= 0)
            {
                strSQLSnippet3 = strSQLSnippet3 + "null as RemindTime, ";
            }
            // These two columns are selected without a table alias.
            if (arrColumns.IndexOf("IncidentNo") >= 0)
            {
                strSQLSnippet3 = strSQLSnippet3 + "IncidentNo, ";
            }
            if (arrColumns.IndexOf("GDPRRelevant") >= 0)
            {
                strSQLSnippet3 = strSQLSnippet3 + "GDPRRelevant, ";
            }
            // S and D are always joined here, because Department is always selected on the
            // communication side and the department filter refers to D.
            strSQLSnippet7 = strSQLSnippet7 + " Left Join Staff S on C.StaffID = S.ID ";


            // Department and Notes are selected whether or not they were requested.
            strSQLSnippet3 = strSQLSnippet3 + "D.Description as Department,c.Notes, ";
            strSQLSnippet7 = strSQLSnippet7 + " Left Join Department D on S.DeptID = D.ID ";
            // Removes the trailing comma left by the last column piece, as on the task side.
            strSQLSnippet3 = strSQLSnippet3.Trim();
            strSQLSnippet3 = strSQLSnippet3.Substring(0, strSQLSnippet3.Length - 1);
            string strDuplicateJoin = "";
            // With hide-duplicates set for a client, communications sharing Subject, ClientID,
            // StartDate, Direction and SupplierID collapse to the lowest ID. Example: rows 10, 11
            // and 12 with equal keys keep only 10. The join also restricts rows to the selected
            // client.
            if (strIDType == "Client" && boolHideDuplicates)
            {
                strDuplicateJoin = " inner join (Select Distinct Subject,Clientid,Startdate,Direction,Supplierid, min(id) as ID from communication ";
                // The join compares Subject with =, so rows whose Subject is NULL do not satisfy
                // it and are left out whenever this option is on.
                strDuplicateJoin = strDuplicateJoin + " group by Subject,ClientID,Startdate,Direction,SupplierID) as b on c.Subject = b.Subject and c.ID = b.ID and c.Clientid=@SelectionID ";
            }
            // Assembly order is column list, CLID/FolderID expressions, FROM, duplicate filter,
            // detail-link join, then the other joins.
            strSQLSnippet3 = strSQLSnippet3 + " " + strSQLSnippet9 + " From Communication C " + strDuplicateJoin.Trim() + strSQLSnippet8 + strSQLSnippet7;
            // strSQLSnippet6 is normally empty by this point, because every path that fills it
            // either moves it into the WHERE or clears it.
            strSQL = strSQLSnippet3 + strSQLSnippet6 + " Where " + strSQLSnippet1;
            strSQLSnippet3 = "";
            strSQLSnippet7 = "";
            // Removes a single trailing "and". Example: a WHERE ending "...History is null))) and
            // " becomes "...History is null))) and" after Trim and then loses the last three
            // characters. A WHERE ending in an Order By is left untouched.
            strSQL = strSQL.Trim();
            int l = strSQL.Length;
            if (strSQL.Substring(l - 3, 3) == "and") strSQL = strSQL.Substring(0, strSQL.Length - 3);
            // A non-empty task-only query replaces the communication statement entirely; otherwise
            // any UNION piece is appended after it.
            if (strSQLSnippet10.Length > 0)
            {
                strSQL = strSQLSnippet10;
            }
            else
            {
                if (strSQLSnippet4.Length > 0) strSQL = strSQL + strSQLSnippet4;
            }

            try
            {
                // define the SqlCommand object
                SqlDataAdapter sqlAdapter = new SqlDataAdapter();
                // The connection is closed first. SqlDataAdapter.Fill opens a closed connection
                // itself and closes it again afterwards.
                if (objConnection.State != ConnectionState.Closed) objConnection.Close();
                sqlAdapter.SelectCommand = new SqlCommand(strSQL, objConnection);
                // The timeout is set to 300 seconds, because the built query can join many tables.
                sqlAdapter.SelectCommand.CommandTimeout = 300;

                // @SelectionID is bound for every selection type except All Communications, which
                // has no single selected id.
                if (strIDType != "All Communications")
                {
                    SqlParameter sqlp_SelectionID = sqlAdapter.SelectCommand.Parameters.Add("@SelectionID", SqlDbType.Int);
                    sqlp_SelectionID.Value = intSelectionID;
                }
                // Every filter parameter is bound whether or not the built text refers to it, so
                // whichever branch produced the SQL finds its placeholders filled. AddWithValue
                // takes the type from each string value.
                sqlAdapter.SelectCommand.Parameters.AddWithValue("@CommType", strCommType.Trim());
                // One value is bound for each item split from the comm type list, under the same
                // @CommTypeListN names that were written into the IN clause.
                for (int k = 0; k < lstCommTypes.Count; k++)
                {
                    sqlAdapter.SelectCommand.Parameters.AddWithValue("@CommTypeList" + k.ToString(), lstCommTypes[k]);
                }
                sqlAdapter.SelectCommand.Parameters.AddWithValue("@TaskType", strCommType);
                sqlAdapter.SelectCommand.Parameters.AddWithValue("@Direction", strDirection.Trim());
                sqlAdapter.SelectCommand.Parameters.AddWithValue("@Status", strStatus.Trim());
                sqlAdapter.SelectCommand.Parameters.AddWithValue("@CommStatus", strCommStatus.Trim());
                // A null department is bound as an empty string.
                sqlAdapter.SelectCommand.Parameters.AddWithValue("@CommDept", strCommDept == null ? "" : strCommDept.Trim());
                // Fill runs the statement and loads every returned row into dtbl.
                sqlAdapter.Fill(dtbl);
            }
            catch (SqlException exc)
            {
                // On a SqlException the message is shown and stored with error type "System", and
                // dtbl is still returned, empty or only partly filled.
                strErrMsg = exc.Message.ToString();
                MessageBox.Show(strErrMsg);
                strErrType = "System";
            }
            return dtbl;


        }

        /// <summary>
        /// Splits a comma list in which an item may be wrapped in single quotes, with '' inside
        /// quotes standing for one quote. Quoted items are kept exactly as written; unquoted items
        /// are trimmed. Example: 'O''Brien', Phone ,'a,b' gives O'Brien, Phone and a,b. Empty input
        /// gives an empty list; A,,B gives A, an empty item, then B.
        /// </summary>
        private static List<string> SplitCreditControlCommTypeList(string strList)
        {
            List<string> values = new List<string>();
            int i = 0;
            int n = strList.Length;
            while (i < n)
            {
                while (i < n && char.IsWhiteSpace(strList[i])) i++;
                // Stops when only whitespace is left, so a trailing blank after the last comma
                // adds no empty item.
                if (i >= n) break;
                // A quote at the start of an item switches to quoted reading, where commas are
                // taken as text until the closing quote.
                if (strList[i] == '\'')
                {
                    StringBuilder sb = new StringBuilder();
                    i++;
                    while (i < n)
                    {
                        if (strList[i] == '\'')
                        {
                            // A doubled quote inside a quoted item adds one literal quote and
                            // skips both characters, so the item does not end there.
                            if (i + 1 < n && strList[i + 1] == '\'')
                            {
                                sb.Append('\'');
                                i += 2;
                                continue;
                            }
                            // A single quote closes the item. An unterminated quote instead runs
                            // to the end of the string, and everything after the opening quote
                            // becomes the item.
                            i++;
                            break;
                        }
                        sb.Append(strList[i]);
                        i++;
                    }
                    // After a quoted item, any text up to the next comma is skipped and discarded.
                    values.Add(sb.ToString());
                    while (i < n && strList[i] != ',') i++;
                }
                else
                {
                    // An unquoted item runs up to the next comma or the end of the string and is
                    // trimmed; two commas in a row produce an empty string.
                    int start = i;
                    while (i < n && strList[i] != ',') i++;
                    values.Add(strList.Substring(start, i - start).Trim());
                }
                // Steps past the comma that ended the item. At the end of the string this moves i
                // past n, which ends the loop.
                i++;
            }
            return values;
        }
    }
}
