/*
 * Builds and runs the SQL behind a communications grid, returning Communication rows, optionally
 * with Task rows, as a DataTable. FetchGridData takes the view type, selected record and user as
 * arguments but reads the remaining filters from class fields such as strCommType, strDirection,
 * strStatus, strCommStatus, strCommDept, boolHistory and arrColumns. Communication rows are first
 * narrowed in a derived table aliased C, then joined to lookup tables and filtered again in an
 * outer WHERE. Task rows either form a separate query that replaces that statement or a UNION part
 * whose columns must match it position by position. SplitCommTypeList turns a quoted type list
 * into values bound as parameters.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;

namespace VelroZo
{
    /// <summary>
    /// This class contains all communication methods.
    /// </summary>
    public partial class Communication
    {
        /// <summary>
        /// Assembles the statement from string parts and fills a new DataTable with it. strIDType
        /// picks the view ("Staff", "Client", "Job", "Supplier", "All Communications" or
        /// "Communications History"). intSelectionID is the selected record and intLogonUserID the
        /// signed-in staff member, used for privacy and access-right rules. boolTaskTableAlso
        /// merges tasks in through UNION, but only when no communication type is set.
        /// boolShowLinkComm widens the Client view to linked client IDs. boolHideDuplicates applies
        /// to the Client view only. strCommFilter is a year number or "All".
        /// </summary>
        public DataTable FetchGridData(string strIDType, int intSelectionID, int intLogonUserID, bool boolTaskTableAlso,
                                        bool boolShowLinkComm, bool boolHideDuplicates, string strCommFilter)
        {
            // Roles of the string parts. strTaskSQL is a task-only query that, once set, becomes
            // the whole statement. strTaskUnionSQL is a " UNION Select" part added after the
            // communication query. strWhereSQL filters inside the derived table. strWhereSQLComm
            // filters the outer query, with each condition ending in "and ". strLinkSQL collects
            // LEFT JOINs for whichever SELECT is being built.
            string strTaskSQL = "";
            string strCommSQL = "";
            string strCompSQL = "";
            string strTaskUnionSQL = "";
            string strWhereSQL = "";
            string strWhereSQLComm = "";
            string strAccessRightWhereSQL = "";
            string strLinkSQL = "";
            string strDtlLinkSQL = "";
            string strOtherColumns = "";
            string strCLIDColumns = "";
            string strLinkIDs = "";
            string strWork = "";
            List<string> lstCommTypes = null;

            // GetLinkedIDs supplies the text that goes inside the IN (...) lists of the Client
            // view. It is fetched only when linked communications are requested, because that view
            // is the only place it is used.
            if (boolShowLinkComm)
                strLinkIDs = GetLinkedIDs(intSelectionID);

            // strSQL is a class field. By the end of the method it holds the exact text sent to
            // the server, so it can be read after the call to see what ran.
            strSQL = "";
            intOwnerID = intSelectionID;

            // This changes the class field itself, so the "All Communications" choice is stored as
            // empty for later calls too. An empty type means "no type filter" everywhere below.
            if (strCommType == "All Communications")
                strCommType = "";

            if (strCommType.Trim().Length > 0)
            {
                // A quote in the type marks it as a list, but only in the two all-staff views. A
                // plain value such as E-Mail, or a quoted value in any other view, falls through
                // to the single @CommType equality test.
                if ((strIDType == "All Communications" || strIDType == "Communications History") &&
                     strCommType.IndexOf("'") >= 0)
                {
                    // Example: "'E-Mail','Letter'" splits into E-Mail and Letter. This gives
                    // "C.CommType in (@CommTypeList0,@CommTypeList1) and ", and the same names are
                    // bound to those values when the command is built.
                    lstCommTypes = SplitCommTypeList(strCommType.Trim());
                    string[] arrCommTypeParams = new string[lstCommTypes.Count];
                    for (int i = 0; i < lstCommTypes.Count; i++)
                        arrCommTypeParams[i] = "@CommTypeList" + i.ToString();
                    strWhereSQLComm = "C.CommType in (" + string.Join(",", arrCommTypeParams) + ") and ";
                }
                else
                    strWhereSQLComm = "C.CommType = @CommType and ";
            }
            else
            {
                // The task union is built only when no communication type is chosen. A type filter
                // would otherwise compare C.CommType against task rows that have no such column.
                if (boolTaskTableAlso)
                {
                    // SQL UNION matches columns by position, not by name. Every column here must
                    // therefore sit where the communication SELECT further down puts its own: ID
                    // through CommType, then Completed1, ToAddress1, Status and ReadFlag1. Blank
                    // literals stand in for communication-only fields.
                    strCompSQL = " UNION Select T.ID, T.StaffID, T.ClientID, T.JobID,  0 as CampaignID, 0 as CampaignValue,T.StartDateTime as SDate,T.SupplierID, '' as MessageID, ";
                    strCompSQL = strCompSQL + "'' as Direction, T.TaskPriority as Priority, 'N' as HasAttachment, T.TaskType as CommType, ";
                    strCompSQL = strCompSQL + "Completed1 = CASE WHEN T.TaskStatus = 'Completed' THEN 'Yes' ELSE 'No' END, ";
                    strCompSQL = strCompSQL + "'' as ToAddress1, T.DraftActual Status, 'Y' as ReadFlag1, ";
                    // FolderID goes early only in the Staff and all-staff views, mirroring the
                    // communication side. In the Client, Job and Supplier views it is added at the
                    // end of the list instead.
                    if (strIDType == "Staff" || strIDType == "All Communications" || strIDType == "Communications History")
                        strCompSQL = strCompSQL + "T.FolderID, ";
                    // Each optional column below is added only when arrColumns reports that grid
                    // column. It must appear in the same order and under the same conditions as
                    // the matching block in the communication SELECT, or the UNION columns shift.
                    if (arrColumns.IndexOf("CommType1") >= 0)
                    {
                        strCompSQL = strCompSQL + "T.TaskType as CommType1, ";
                    }
                    if (arrColumns.IndexOf("StartDate") >= 0)
                    {
                        strCompSQL = strCompSQL + "T.StartDateTime as StartDate, ";
                    }
                    if (arrColumns.IndexOf("Contact") >= 0)
                    {
                        strCompSQL = strCompSQL + "T.ContactName as Contact, ";
                    }
                    if (arrColumns.IndexOf("CreatedByName") >= 0)
                    {
                        strCompSQL = strCompSQL + "CB.Name as CreatedByName, ";
                        strLinkSQL = strLinkSQL + " Left Join Staff CB on T.CreatedBy = CB.ID ";
                    }
                    if (arrColumns.IndexOf("MailSize") >= 0)
                    {
                        strCompSQL = strCompSQL + "'' as MailSize, ";
                    }
                    if (arrColumns.IndexOf("Published") >= 0)
                    {
                        strCompSQL = strCompSQL + "'' as Published, ";
                    }
                    if (arrColumns.IndexOf("Subject") >= 0)
                    {
                        strCompSQL = strCompSQL + "T.TaskDesc as Subject, ";
                    }
                    if (arrColumns.IndexOf("EndDate") >= 0)
                    {
                        strCompSQL = strCompSQL + "T.EndDateTime as EndDate, ";
                    }
                    if (arrColumns.IndexOf("FromAddress") >= 0)
                    {
                        strCompSQL = strCompSQL + "'' as FromAddress, ";
                    }
                    if (arrColumns.IndexOf("ToAddress") >= 0)
                    {
                        strCompSQL = strCompSQL + "'' as ToAddress, ";
                    }
                    if (arrColumns.IndexOf("CCAddress") >= 0)
                    {
                        strCompSQL = strCompSQL + "'' as CCAddress, ";
                    }
                    if (arrColumns.IndexOf("BCCAddress") >= 0)
                    {
                        strCompSQL = strCompSQL + "'' as BCCAddress, ";
                    }
                    if (arrColumns.IndexOf("ReadFlag") >= 0)
                    {
                        strCompSQL = strCompSQL + "'Y' as ReadFlag, ";
                    }
                    if (arrColumns.IndexOf("DocumentFile") >= 0)
                    {
                        strCompSQL = strCompSQL + "'' as DocumentFile, ";
                    }
                    if (arrColumns.IndexOf("Stage") >= 0)
                    {
                        strCompSQL = strCompSQL + "'' as Stage, ";
                    }
                    if (arrColumns.IndexOf("Weighting") >= 0)
                    {
                        strCompSQL = strCompSQL + "'' as Weighting, ";
                    }
                    if (arrColumns.IndexOf("CallType") >= 0)
                    {
                        strCompSQL = strCompSQL + "CT.Description as CallType, ";
                    }
                    // The CommType join is always added, whether or not CallType is shown. This
                    // keeps the alias CT present for any text that refers to it.
                    strLinkSQL = strLinkSQL + " Left Join CommType CT on T.CallTypeID = CT.ID ";
                    if (arrColumns.IndexOf("Completed") >= 0)
                    {
                        strCompSQL = strCompSQL + "Completed = CASE WHEN T.TaskStatus = 'Completed' THEN 'Yes' ELSE 'No' END, ";
                    }
                    if (arrColumns.IndexOf("CompletedOn") >= 0)
                    {
                        strCompSQL = strCompSQL + "T.EndDateTime as CompletedOn, ";
                    }
                    if (arrColumns.IndexOf("OtherRef") >= 0)
                    {
                        strCompSQL = strCompSQL + "'' as OtherRef, ";
                    }
                    if (arrColumns.IndexOf("CallNumber") >= 0)
                    {
                        strCompSQL = strCompSQL + "'' as CallNumber, ";
                    }
                    if (arrColumns.IndexOf("CallBackNumber") >= 0)
                    {
                        strCompSQL = strCompSQL + "'' as CallBackNumber, ";
                    }
                    if (arrColumns.IndexOf("StaffName") >= 0)
                    {
                        strCompSQL = strCompSQL + "S.Name as StaffName, ";
                    }
                    // CL is joined here when ClientName is shown. The lead staff, partner and
                    // manager blocks below reuse that alias, so each of them adds its own Client
                    // join only when no earlier block has added one.
                    if (arrColumns.IndexOf("ClientName") >= 0)
                    {
                        strCompSQL = strCompSQL + "NCL.Name as ClientName, ";
                        strLinkSQL = strLinkSQL + " Left Join Client CL on T.ClientID = CL.ID ";
                        strLinkSQL = strLinkSQL + " Left Join Name NCL on NCL.ID = CL.NameID ";
                    }

                    // Example: if LeadStaff is listed but ClientName is not, the else branch joins
                    // Client CL first and then Staff LDS on CL.LeadStaffID. The join order matters
                    // because each ON clause may only refer to aliases that come before it.
                    if ((arrColumns.IndexOf("LeadStaff") >= 0 || arrColumns.IndexOf("LeadStaffCode") >= 0) && arrColumns.IndexOf("ClientName") >= 0)
                    {
                        strCompSQL = strCompSQL + " LDS.Name as LeadStaff,LDS.Code as LeadStaffCode, ";
                        strLinkSQL = strLinkSQL + " Left Join Staff LDS on CL.LeadStaffID = LDS.ID ";

                    }
                    else if (arrColumns.IndexOf("LeadStaff") >= 0 || arrColumns.IndexOf("LeadStaffCode") >= 0)
                    {
                        strCompSQL = strCompSQL + " LDS.Name as LeadStaff,LDS.Code as LeadStaffCode, ";
                        strLinkSQL = strLinkSQL + " Left Join Client CL on T.ClientID = CL.ID ";
                        strLinkSQL = strLinkSQL + " Left Join Staff LDS on CL.LeadStaffID = LDS.ID ";
                    }

                    // CL already exists when ClientName, LeadStaff or LeadStaffCode is listed, so
                    // only Staff PART is joined. Otherwise the Client join is added along with it.
                    if ((arrColumns.IndexOf("Partner") >= 0 || arrColumns.IndexOf("PartnerCode") >= 0) && (arrColumns.IndexOf("ClientName") >= 0 || arrColumns.IndexOf("LeadStaff") >= 0 || arrColumns.IndexOf("LeadStaffCode") >= 0))
                    {
                        strCompSQL = strCompSQL + " PART.Name as Partner,PART.Code as PartnerCode, ";
                        strLinkSQL = strLinkSQL + " Left Join Staff PART on CL.PartnerID = PART.ID ";

                    }
                    else if (arrColumns.IndexOf("Partner") >= 0 || arrColumns.IndexOf("PartnerCode") >= 0)
                    {
                        strCompSQL = strCompSQL + " PART.Name as Partner,PART.Code as PartnerCode, ";
                        strLinkSQL = strLinkSQL + " Left Join Client CL on T.ClientID = CL.ID ";
                        strLinkSQL = strLinkSQL + " Left Join Staff PART on CL.PartnerID = PART.ID ";
                    }

                    // The first branch also fires when Partner or PartnerCode is listed on their
                    // own. In that case the partner block has already joined CL, and Manager
                    // columns are added too. The communication SELECT uses the same condition, so
                    // the UNION stays aligned.
                    if (((arrColumns.IndexOf("Manager") >= 0 || arrColumns.IndexOf("ManagerCode") >= 0) && (arrColumns.IndexOf("ClientName") >= 0 || arrColumns.IndexOf("LeadStaff") >= 0 || arrColumns.IndexOf("LeadStaffCode") >= 0)) || arrColumns.IndexOf("Partner") >= 0 || (arrColumns.IndexOf("PartnerCode") >= 0))
                    {
                        strCompSQL = strCompSQL + " MAN.Name as Manager,MAN.Code as ManagerCode, ";
                        strLinkSQL = strLinkSQL + " Left Join Staff MAN on CL.ManagerID = MAN.ID ";

                    }
                    else if (arrColumns.IndexOf("Manager") >= 0 || arrColumns.IndexOf("ManagerCode") >= 0)
                    {
                        strCompSQL = strCompSQL + " MAN.Name as Manager,MAN.Code as ManagerCode, ";
                        strLinkSQL = strLinkSQL + " Left Join Client CL on T.ClientID = CL.ID ";
                        strLinkSQL = strLinkSQL + " Left Join Staff MAN on CL.ManagerID = MAN.ID ";
                    }

                    if (arrColumns.IndexOf("JobName") >= 0)
                    {
                        strCompSQL = strCompSQL + "J.Name as JobName, ";
                        strLinkSQL = strLinkSQL + " Left Join Job J on T.JobID = J.ID ";
                    }
                    if (arrColumns.IndexOf("CampaignName") >= 0)
                    {
                        strCompSQL = strCompSQL + "'' as CampaignName, ";
                    }
                    // CommStatus is always present, matching the always-present CS.Description
                    // column on the communication side. Tasks supply their own TaskStatus text
                    // here.
                    strCompSQL = strCompSQL + "T.TaskStatus as CommStatus, ";
                    if (arrColumns.IndexOf("AssignToStaff") >= 0)
                    {
                        strCompSQL = strCompSQL + "SA.Name as AssignToStaff, ";
                        strLinkSQL = strLinkSQL + " Left Join Staff SA on T.AssignToID = SA.ID ";
                    }
                    if (arrColumns.IndexOf("SupplierName") >= 0)
                    {
                        strCompSQL = strCompSQL + "NSP.Name as SupplierName, ";
                        strLinkSQL = strLinkSQL + " Left Join Supplier SP on T.SupplierID = SP.ID ";
                        strLinkSQL = strLinkSQL + " Left Join Name NSP on NSP.ID = SP.NameID ";
                    }
                    if (arrColumns.IndexOf("TaskRemind") >= 0)
                    {
                        strCompSQL = strCompSQL + "T.TaskRemind, ";
                    }
                    if (arrColumns.IndexOf("RemindTime") >= 0)
                    {
                        strCompSQL = strCompSQL + "T.RemindTime, ";
                    }
                    if (arrColumns.IndexOf("IncidentNo") >= 0)
                    {
                        strCompSQL = strCompSQL + " '' as IncidentNo, ";
                    }
                    if (arrColumns.IndexOf("GDPRRelevant") >= 0)
                    {
                        strCompSQL = strCompSQL + " '' as GDPRRelevant, ";
                    }
                    // The communication side always selects D.Description as Department. The task
                    // part therefore adds a blank Department when the grid does not list it,
                    // keeping the column counts equal. When it is listed, it is added after the
                    // Staff join below.
                    if (arrColumns.IndexOf("Department") < 0)
                        strCompSQL = strCompSQL + "'' as Department, ";
                    // Staff S is joined unconditionally. StaffName and the Department join on
                    // S.DeptID both need it, and it has to come before the Department join.
                    strLinkSQL = strLinkSQL + " Left Join Staff S on T.StaffID = S.ID ";
                    if (arrColumns.IndexOf("Department") >= 0)
                    {
                        strCompSQL = strCompSQL + "D.Description as Department, ";
                        strLinkSQL = strLinkSQL + " Left Join Department D on S.DeptID = D.ID ";
                    }
                    // These placeholders line up with c.Notes and, in the Client, Job and Supplier
                    // views, the CLID/FolderID columns that the communication side appends through
                    // strOtherColumns. The other views take FolderID after ReadFlag1 above.
                    strCompSQL = strCompSQL + "'' As Notes, ";
                    if (strIDType == "Client" || strIDType == "Job" || strIDType == "Supplier")
                        strCompSQL = strCompSQL + "0 as CLID,T.FolderID, ";

                    // Every fragment ends with ", ". Trim drops the trailing space, and the
                    // Substring then removes the final comma. For example, "..., T.FolderID, "
                    // becomes "..., T.FolderID".
                    strCompSQL = strCompSQL.Trim();

                    strCompSQL = strCompSQL.Substring(0, strCompSQL.Length - 1);
                    // GetTaskAccessRightSQL returns a condition or an empty string. A non-empty
                    // condition is wrapped in parentheses so that any OR inside it stays grouped
                    // when it is joined to other conditions with AND.
                    strAccessRightWhereSQL = GetTaskAccessRightSQL(intLogonUserID);

                    if (strAccessRightWhereSQL != "")
                        strAccessRightWhereSQL = "(" + strAccessRightWhereSQL + ")";

                    // The union part now has its SELECT, FROM and joins but no WHERE. Each view
                    // adds its own WHERE below. The shared builders are then cleared so the
                    // communication SELECT starts from empty.
                    strTaskUnionSQL = strCompSQL + " From Task T " + strLinkSQL;
                    strCompSQL = "";
                    strLinkSQL = "";

                }
            }
            // For these task-like types, a query over Task alone is built, filtered by T.TaskType
            // = @CommType. Once strTaskSQL is non-empty it replaces the communication statement
            // completely near the end. The communication filters collected in strWhereSQLComm then
            // have no effect.
            if (strCommType == "Task" || strCommType == "Event" || strCommType == "Meeting" || strCommType == "Training")
            {
                // Show Tasks within Comm Table
                strCompSQL = " Select T.ID, T.StaffID, T.ClientID, T.JobID,  0 as CampaignID, 0 as CampaignValue,T.StartDateTime, T.SupplierID, '' as MessageID, ";
                strCompSQL = strCompSQL + "'' as Direction, T.TaskPriority as Priority, 'N' as HasAttachment, T.TaskType as CommType, ";
                strCompSQL = strCompSQL + "Completed1 = CASE WHEN T.TaskStatus = 'Completed' THEN 'Yes' ELSE 'No' END, ";
                // ReadFlag1 comes before ToAddress1 here, unlike in the union part. This query is
                // never unioned with the communication SELECT, so its column order does not need
                // to match.
                strCompSQL = strCompSQL + "'Y' as ReadFlag1, '' as ToAddress1, T.DraftActual Status, ";
                if (arrColumns.IndexOf("CommType1") >= 0)
                {
                    strCompSQL = strCompSQL + "T.TaskType as CommType1, ";
                }
                if (arrColumns.IndexOf("StartDate") >= 0)
                {
                    strCompSQL = strCompSQL + "T.StartDateTime as StartDate, ";
                }
                if (arrColumns.IndexOf("Contact") >= 0)
                {
                    strCompSQL = strCompSQL + "T.ContactName as Contact, ";
                }
                if (arrColumns.IndexOf("CreatedByName") >= 0)
                {
                    strCompSQL = strCompSQL + "CB.Name as CreatedByName, ";
                    strLinkSQL = strLinkSQL + " Left Join Staff CB on T.CreatedBy = CB.ID ";
                }
                if (arrColumns.IndexOf("MailSize") >= 0)
                {
                    strCompSQL = strCompSQL + "'' as MailSize, ";
                }
                if (arrColumns.IndexOf("Published") >= 0)
                {
                    strCompSQL = strCompSQL + "'' as Published, ";
                }
                if (arrColumns.IndexOf("Subject") >= 0)
                {
                    strCompSQL = strCompSQL + "T.TaskDesc as Subject, ";
                }
                if (arrColumns.IndexOf("EndDate") >= 0)
                {
                    strCompSQL = strCompSQL + "T.EndDateTime as EndDate, ";
                }
                if (arrColumns.IndexOf("FromAddress") >= 0)
                {
                    strCompSQL = strCompSQL + "'' as FromAddress, ";
                }
                if (arrColumns.IndexOf("ToAddress") >= 0)
                {
                    strCompSQL = strCompSQL + "'' as ToAddress, ";
                }
                if (arrColumns.IndexOf("CCAddress") >= 0)
                {
                    strCompSQL = strCompSQL + "'' as CCAddress, ";
                }
                if (arrColumns.IndexOf("BCCAddress") >= 0)
                {
                    strCompSQL = strCompSQL + "'' as BCCAddress, ";
                }
                if (arrColumns.IndexOf("ReadFlag") >= 0)
                {
                    strCompSQL = strCompSQL + "'Y' as ReadFlag, ";
                }
                if (arrColumns.IndexOf("DocumentFile") >= 0)
                {
                    strCompSQL = strCompSQL + "'' as DocumentFile, ";
                }
                if (arrColumns.IndexOf("Stage") >= 0)
                {
                    strCompSQL = strCompSQL + "'' as Stage, ";
                }
                if (arrColumns.IndexOf("Weighting") >= 0)
                {
                    strCompSQL = strCompSQL + "'' as Weighting, ";
                }
                if (arrColumns.IndexOf("CallType") >= 0)
                {
                    strCompSQL = strCompSQL + "CT.Description as CallType, ";
                }
                strLinkSQL = strLinkSQL + " Left Join CommType CT on T.CallTypeID = CT.ID ";
                if (arrColumns.IndexOf("Completed") >= 0)
                {
                    strCompSQL = strCompSQL + "Completed = CASE WHEN T.TaskStatus = 'Completed' THEN 'Yes' ELSE 'No' END, ";
                }
                if (arrColumns.IndexOf("CompletedOn") >= 0)
                {
                    strCompSQL = strCompSQL + "T.EndDateTime as CompletedOn, ";
                }
                if (arrColumns.IndexOf("OtherRef") >= 0)
                {
                    strCompSQL = strCompSQL + "'' as OtherRef, ";
                }
                if (arrColumns.IndexOf("CallNumber") >= 0)
                {
                    strCompSQL = strCompSQL + "'' as CallNumber, ";
                }
                if (arrColumns.IndexOf("CallBackNumber") >= 0)
                {
                    strCompSQL = strCompSQL + "'' as CallBackNumber, ";
                }
                if (arrColumns.IndexOf("StaffName") >= 0)
                {
                    strCompSQL = strCompSQL + "S.Name as StaffName, ";
                }
                if (arrColumns.IndexOf("ClientName") >= 0)
                {
                    strCompSQL = strCompSQL + "NCL.Name as ClientName, ";
                    strLinkSQL = strLinkSQL + " Left Join Client CL on T.ClientID = CL.ID ";
                    strLinkSQL = strLinkSQL + " Left Join Name NCL on NCL.ID = CL.NameID ";
                }

                if ((arrColumns.IndexOf("LeadStaff") >= 0 || arrColumns.IndexOf("LeadStaffCode") >= 0) && arrColumns.IndexOf("ClientName") >= 0)
                {
                    strCompSQL = strCompSQL + " LDS.Name as LeadStaff,LDS.Code as LeadStaffCode, ";
                    strLinkSQL = strLinkSQL + " Left Join Staff LDS on CL.LeadStaffID = LDS.ID ";

                }
                else if (arrColumns.IndexOf("LeadStaff") >= 0 || arrColumns.IndexOf("LeadStaffCode") >= 0)
                {
                    strCompSQL = strCompSQL + " LDS.Name as LeadStaff,LDS.Code as LeadStaffCode, ";
                    strLinkSQL = strLinkSQL + " Left Join Client CL on T.ClientID = CL.ID ";
                    strLinkSQL = strLinkSQL + " Left Join Staff LDS on CL.LeadStaffID = LDS.ID ";
                }

                if ((arrColumns.IndexOf("Partner") >= 0 || arrColumns.IndexOf("PartnerCode") >= 0) && (arrColumns.IndexOf("ClientName") >= 0 || arrColumns.IndexOf("LeadStaff") >= 0 || arrColumns.IndexOf("LeadStaffCode") >= 0))
                {
                    strCompSQL = strCompSQL + " PART.Name as Partner,PART.Code as PartnerCode, ";
                    strLinkSQL = strLinkSQL + " Left Join Staff PART on CL.PartnerID = PART.ID ";

                }
                else if (arrColumns.IndexOf("Partner") >= 0 || arrColumns.IndexOf("PartnerCode") >= 0)
                {
                    strCompSQL = strCompSQL + " PART.Name as Partner,PART.Code as PartnerCode, ";
                    strLinkSQL = strLinkSQL + " Left Join Client CL on T.ClientID = CL.ID ";
                    strLinkSQL = strLinkSQL + " Left Join Staff PART on CL.PartnerID = PART.ID ";
                }

                if (((arrColumns.IndexOf("Manager") >= 0 || arrColumns.IndexOf("ManagerCode") >= 0) && (arrColumns.IndexOf("ClientName") >= 0 || arrColumns.IndexOf("LeadStaff") >= 0 || arrColumns.IndexOf("LeadStaffCode") >= 0)) || arrColumns.IndexOf("Partner") >= 0 || (arrColumns.IndexOf("PartnerCode") >= 0))
                {
                    strCompSQL = strCompSQL + " MAN.Name as Manager,MAN.Code as ManagerCode, ";
                    strLinkSQL = strLinkSQL + " Left Join Staff MAN on CL.ManagerID = MAN.ID ";

                }
                else if (arrColumns.IndexOf("Manager") >= 0 || arrColumns.IndexOf("ManagerCode") >= 0)
                {
                    strCompSQL = strCompSQL + " MAN.Name as Manager,MAN.Code as ManagerCode, ";
                    strLinkSQL = strLinkSQL + " Left Join Client CL on T.ClientID = CL.ID ";
                    strLinkSQL = strLinkSQL + " Left Join Staff MAN on CL.ManagerID = MAN.ID ";
                }

                if (arrColumns.IndexOf("JobName") >= 0)
                {
                    strCompSQL = strCompSQL + "J.Name as JobName, ";
                    strLinkSQL = strLinkSQL + " Left Join Job J on T.JobID = J.ID ";
                }
                if (arrColumns.IndexOf("CampaignName") >= 0)
                {
                    strCompSQL = strCompSQL + "'' as CampaignName, ";
                }
                strCompSQL = strCompSQL + "T.TaskStatus as CommStatus, ";
                if (arrColumns.IndexOf("AssignToStaff") >= 0)
                {
                    strCompSQL = strCompSQL + "SA.Name as AssignToStaff, ";
                    strLinkSQL = strLinkSQL + " Left Join Staff SA on T.AssignToID = SA.ID ";
                }
                if (arrColumns.IndexOf("SupplierName") >= 0)
                {
                    strCompSQL = strCompSQL + "NSP.Name as SupplierName, ";
                    strLinkSQL = strLinkSQL + " Left Join Supplier SP on T.SupplierID = SP.ID ";
                    strLinkSQL = strLinkSQL + " Left Join Name NSP on NSP.ID = SP.NameID ";
                }
                if (arrColumns.IndexOf("TaskRemind") >= 0)
                {
                    strCompSQL = strCompSQL + "T.TaskRemind, ";
                }
                if (arrColumns.IndexOf("RemindTime") >= 0)
                {
                    strCompSQL = strCompSQL + "T.RemindTime, ";
                }
                if (arrColumns.IndexOf("IncidentNo") >= 0)
                {
                    strCompSQL = strCompSQL + " '' as IncidentNo, ";
                }
                if (arrColumns.IndexOf("GDPRRelevant") >= 0)
                {
                    strCompSQL = strCompSQL + " '' as GDPRRelevant, ";
                }
                strLinkSQL = strLinkSQL + " Left Join Staff S on T.StaffID = S.ID ";
                if (arrColumns.IndexOf("Department") >= 0)
                {
                    strCompSQL = strCompSQL + "D.Description as Department, ";
                    strLinkSQL = strLinkSQL + " Left Join Department D on S.DeptID = D.ID ";
                }
                // Tasks have no link ID, so CLID is fixed at 0. FolderID comes from the task row
                // in every view.
                strCompSQL = strCompSQL + "0 as CLID,T.FolderID, ";

                strCompSQL = strCompSQL.Trim();

                strCompSQL = strCompSQL.Substring(0, strCompSQL.Length - 1);
                strAccessRightWhereSQL = GetTaskAccessRightSQL(intLogonUserID);
                if (strAccessRightWhereSQL != "")
                    strAccessRightWhereSQL = "(" + strAccessRightWhereSQL + ")";

                // The WHERE already starts here, so each view extends it with " AND ..." rather
                // than adding a new WHERE.
                strTaskSQL = strCompSQL + " From Task T " + strLinkSQL + " WHERE T.TaskType = @CommType";
                strWork = "";
                strCompSQL = "";
                strLinkSQL = "";

            }
            // The filters below are added only when their class field is non-blank. Each one ends
            // with "and ", which is later removed or folded into an Order By.
            if (strDirection.Trim().Length > 0)
                strWhereSQLComm = strWhereSQLComm + "C.Direction = @Direction and ";

            if (strStatus.Trim().Length > 0)
            {
                // Choosing "Sent" also matches rows with an empty Status, so rows with no recorded
                // status appear with sent items.
                if (strStatus == "Sent")
                    strWhereSQLComm = strWhereSQLComm + "C.Status in ('',@Status) and ";
                else
                    strWhereSQLComm = strWhereSQLComm + "C.Status = @Status and ";
            }

            if (strCommStatus.Trim().Length > 0)
            {
                if (strCommStatus != "All")
                {
                    // "Not Completed" uses a fixed text test that also keeps rows whose status
                    // lookup is null. Those come from the left join on CommStatus when C.StatusID
                    // has no match.
                    if (strCommStatus == "Not Completed")
                        strWhereSQLComm += "(CS.Description != 'Completed' or CS.Description is null) and ";
                    else
                        strWhereSQLComm = strWhereSQLComm + "CS.Description = @CommStatus and ";
                }
            }

            if (strIDType == "All Communications" || strIDType == "Communications History")
            {
                // The department filter applies only in the two all-staff views. It is skipped
                // when the value is blank or "All" in any letter case.
                if (strCommDept.Trim().ToUpper() != "ALL" && strCommDept.Trim() != "")
                {
                    strWhereSQLComm = strWhereSQLComm + "D.Description=@CommDept and ";
                }
            }
            if (strIDType == "Client" || strIDType == "Job" || strIDType == "Supplier" || strIDType == "All Communications" || strIDType == "Communications History")
            {
                // Privacy rule: a row whose call type is 'Private' is shown only to the staff
                // member who owns it (C.StaffID equals the logon user). Rows with no call type
                // always pass.
                strWhereSQLComm = strWhereSQLComm + "((C.StaffID = " + intLogonUserID.ToString() + " ) or (C.StaffID <> " + intLogonUserID.ToString() + " and CT.Description <> 'Private') or CT.Description is null) and ";
            }

            if (strIDType == "Staff" && intSelectionID != intLogonUserID)
            {
                // When a Staff view shows someone other than the signed-in user, private rows are
                // hidden entirely. In the user's own Staff view no privacy condition is added.
                strWhereSQLComm = strWhereSQLComm + "(CT.Description <> 'Private' or CT.Description is null) and ";
            }
            if (strIDType == "All Communications" || strIDType == "Communications History")
            {
                // History filtering for the two all-staff views. With boolHistory set, a row
                // counts only if it is marked history and, when assigned to someone else, the
                // assignee has also marked it. Without boolHistory, a row shows if it is not
                // history, or if it is assigned to another staff member who has not filed it to
                // history.
                if (boolHistory)
                    strWhereSQLComm = strWhereSQLComm + "C.History = 'Yes' and (C.AssignToHistory = 'Yes' or C.AssignToID=0 or C.AssignToID=C.StaffID)  and ";
                else
                    strWhereSQLComm = strWhereSQLComm + " ((C.History <> 'Yes' or C.History is null) or (C.StaffID<>C.AssignToID and C.AssignToID<>0 and ( C.AssignToHistory <> 'Yes' or C.AssignToHistory is null))) and ";
            }

            if (strIDType == "Communications History" || strCommType == "E-Mail")
            {
                // The year filter applies to the History view and to the E-Mail type. It compares
                // Year(C.StartDate) with @CommFilter, and is skipped when the filter is blank or
                // "All".
                if (strCommFilter != "" && strCommFilter != "All")
                    strWhereSQLComm = strWhereSQLComm + " Year(C.StartDate) = @CommFilter and ";
            }

            // Access-right conditions from GetAccessRightSQL are added in every case except a user
            // viewing their own Staff view.
            if (strIDType == "Staff" && intSelectionID == intLogonUserID)
            {
            }
            else
            {
                strWork = GetAccessRightSQL(intLogonUserID);
                if (strWork.Trim().Length > 0)
                {
                    strWhereSQLComm = strWhereSQLComm + strWork + " and ";
                    strWork = "";
                }
            }

            if (strIDType != "All Communications")
            {
                // Staff view: a row belongs to the selected staff member as owner, or as an
                // assignee different from the owner. The history flag of that role decides whether
                // it shows. This is the last condition and has no trailing "and".
                if (strIDType == "Staff")
                {
                    if (boolHistory)
                        strWhereSQLComm = strWhereSQLComm + " ((C.StaffID = @SelectionID and C.History='Yes') or (C.AssignToID = " + intSelectionID.ToString() + "  and C.AssignToHistory='Yes')) ";
                    else
                        strWhereSQLComm = strWhereSQLComm + " ((C.StaffID = @SelectionID and (C.History <> 'Yes' or C.History is null)) or (C.AssignToID = " + intSelectionID.ToString() + " and C.StaffId<>C.AssignToID and C.AssignToID<>0 and (C.AssignToHistory <> 'Yes' or C.AssignToHistory is null))) ";

                    // The task union for the Staff view takes tasks owned by or assigned to the
                    // selected staff member. Task access rights are added only when someone else
                    // is being viewed.
                    if (strTaskUnionSQL.Length > 0)
                    {
                        strTaskUnionSQL = strTaskUnionSQL + " Where (T.StaffID = @SelectionID or T.AssignToID = @SelectionID)";
                        if (strAccessRightWhereSQL.Length > 0 && intSelectionID != intLogonUserID)
                            strTaskUnionSQL = strTaskUnionSQL + " AND " + strAccessRightWhereSQL;
                    }
                    // Order By is appended into the condition text. The "and Order By" left behind
                    // is rewritten further down so it becomes valid SQL. With tasks merged in it
                    // goes after the union part, as in the Client, Job and Supplier views.
                    if (arrColumns.IndexOf("StartDate") >= 0)
                    {
                        // With a standalone task query, the Order By goes into strWhereSQLComm,
                        // which that query then replaces. With a union it goes last on the union
                        // part. Otherwise it ends the communication WHERE.
                        if (strTaskSQL.Length > 0)
                            strWhereSQLComm += " Order By T.StartDateTime Desc ";
                        else if (strTaskUnionSQL.Length > 0)
                            strTaskUnionSQL += " Order By C.StartDate Desc ";
                        else
                            strWhereSQLComm += " Order By C.StartDate Desc ";
                    }
                    // The standalone task query gets the same owner-or-assignee rule and the same
                    // access-right rule as the union part.
                    if (strTaskSQL.Length > 0)
                    {
                        strTaskSQL = strTaskSQL + " AND (T.StaffID = @SelectionID or T.AssignToID = @SelectionID)";
                        if (strAccessRightWhereSQL.Length > 0 && intSelectionID != intLogonUserID)
                            strTaskSQL = strTaskSQL + " AND (" + strAccessRightWhereSQL + ")";
                    }
                }
                // Client view: a communication matches when the selected client is its own
                // ClientID, or when a detail row links it to the client. Tasks are matched on
                // T.ClientID.
                if (strIDType == "Client")
                {
                    if (boolShowLinkComm)
                    {
                        // With linked communications, the own-client test becomes an IN list built
                        // from GetLinkedIDs. Detail links still match only on the selected ID
                        // itself.
                        strWhereSQL = strWhereSQL + " (CDtl.LinkID = @SelectionID or C.ClientID IN (" + strLinkIDs.Trim() + "))";
                    }
                    else
                    {
                        strWhereSQL = strWhereSQL + " (CDtl.LinkID = @SelectionID or C.ClientID = @SelectionID) ";
                    }
                    // CLID and FolderID are computed inside the derived table. A non-zero detail
                    // LinkID wins over the communication's own ClientID, and its folder over
                    // C.FolderID. For example, a detail link of 42 gives CLID 42 and the detail
                    // FolderID. strOtherColumns then passes both to the outer SELECT.
                    strOtherColumns = ",C.CLID,C.FolderID ";
                    strCLIDColumns = ",CLID = CASE WHEN CDtl.LinkID <> 0 THEN CDtl.LinkID ELSE C.ClientID END,CASE WHEN CDtl.LinkID <> 0 THEN CDtl.FolderID ELSE C.FolderID END as FolderID";
                    // The detail join is restricted to client link types. Without that
                    // restriction, a row linked to some other kind of record through
                    // CommunicationDtl could match on LinkID alone.
                    strDtlLinkSQL = " Left Join CommunicationDtl CDtl on C.ID = CDtl.CommID and (CDtl.LinkType = 'Client/Prospects/Contacts' or CDtl.LinkType = 'Client Contact') ";
                    strWork = "";
                    // The task query gets the same client rule, the task access rights and the
                    // CommStatus choice, applied to T.TaskStatus. "Not Completed" also keeps tasks
                    // with a null status.
                    if (strTaskSQL.Length > 0)
                    {
                        if (boolShowLinkComm)
                        {
                            strTaskSQL = strTaskSQL + " AND T.ClientID IN( " + strLinkIDs.Trim() + ")";
                        }
                        else
                            strTaskSQL = strTaskSQL + " AND T.ClientID =  " + intSelectionID.ToString();

                        if (strAccessRightWhereSQL.Length > 0)
                            strTaskSQL = strTaskSQL + " AND " + strAccessRightWhereSQL;

                        if (strCommStatus.Trim().Length > 0)
                        {
                            if (strCommStatus != "All")
                            {
                                if (strCommStatus == "Not Completed")
                                    strTaskSQL += " AND (T.TaskStatus != 'Completed' or T.TaskStatus is null) ";
                                else
                                    strTaskSQL = strTaskSQL + " AND T.TaskStatus = @CommStatus ";
                            }
                        }
                    }

                    // With a task union, the sort is attached to the union part because it must
                    // come after the last SELECT. The communication WHERE then ends with "and ",
                    // which is trimmed before the union is appended.
                    if (strTaskUnionSQL.Length > 0)
                    {
                        if (boolShowLinkComm)
                        {
                            strTaskUnionSQL = strTaskUnionSQL + " Where T.ClientID IN(" + strLinkIDs.Trim() + ")";
                        }
                        else
                            strTaskUnionSQL = strTaskUnionSQL + " Where T.ClientID = " + intSelectionID.ToString();

                        if (strAccessRightWhereSQL.Length > 0)
                            strTaskUnionSQL = strTaskUnionSQL + " AND " + strAccessRightWhereSQL;

                        if (strCommStatus.Trim().Length > 0)
                        {
                            if (strCommStatus != "All")
                            {
                                if (strCommStatus == "Not Completed")
                                    strTaskUnionSQL += " AND (T.TaskStatus != 'Completed' or T.TaskStatus is null) ";
                                else
                                    strTaskUnionSQL = strTaskUnionSQL + " AND T.TaskStatus = @CommStatus ";
                            }
                        }
                        if (arrColumns.IndexOf("StartDate") >= 0)
                        {
                            if (strTaskSQL.Length > 0)
                                strTaskUnionSQL += " Order By T.StartDateTime Desc ";
                            else
                                strTaskUnionSQL += " Order By C.StartDate Desc ";
                        }
                    }
                    else
                    {
                        // Without a union, the sort ends the communication WHERE. The "and  Order
                        // By" this creates is repaired further down.
                        if (arrColumns.IndexOf("StartDate") >= 0)
                        {
                            if (strTaskSQL.Length > 0)
                                strWhereSQLComm += " Order By T.StartDateTime Desc ";
                            else
                                strWhereSQLComm += " Order By C.StartDate Desc ";
                        }
                    }
                }
                // Job view: a communication matches through its own JobID or through a detail row
                // whose LinkID or JobID is the selected job.
                if (strIDType == "Job")
                {
                    strWhereSQL = strWhereSQL + " (CDtl.LinkID = @SelectionID or C.JobID = @SelectionID or CDtl.JobID = @SelectionID) ";
                    strOtherColumns = ",C.CLID,C.FolderID ";
                    strCLIDColumns = ",CLID = CASE WHEN CDtl.LinkID <> 0 THEN CDtl.LinkID ELSE C.JobID END,CASE WHEN CDtl.LinkID <> 0 THEN CDtl.FolderID ELSE C.FolderID END as FolderID";
                    // The detail join accepts job links, and also client links whose detail JobID
                    // is this job. This lets client-linked items filed against the job appear.
                    strDtlLinkSQL = " Left Join CommunicationDtl CDtl on C.ID = CDtl.CommID and ((CDtl.LinkType = 'Job' or CDtl.LinkType = 'Job Contact') or ((CDtl.LinkType = 'Client/Prospects/Contacts' or CDtl.LinkType = 'Client Contact') and CDtl.JobID = " + intSelectionID.ToString() + "))";
                    strWork = "";
                    if (strTaskSQL.Length > 0)
                    {
                        strTaskSQL = strTaskSQL + " AND T.JobID =  " + intSelectionID.ToString();

                        if (strAccessRightWhereSQL.Length > 0)
                            strTaskSQL = strTaskSQL + " AND " + strAccessRightWhereSQL;

                        if (strCommStatus.Trim().Length > 0)
                        {
                            if (strCommStatus != "All")
                            {
                                if (strCommStatus == "Not Completed")
                                    strTaskSQL += " AND (T.TaskStatus != 'Completed' or T.TaskStatus is null) ";
                                else
                                    strTaskSQL = strTaskSQL + " AND T.TaskStatus = @CommStatus ";
                            }
                        }
                    }

                    if (strTaskUnionSQL.Length > 0)
                    {
                        strTaskUnionSQL = strTaskUnionSQL + " Where T.JobID =  " + intSelectionID.ToString();

                        if (strAccessRightWhereSQL.Length > 0)
                            strTaskUnionSQL = strTaskUnionSQL + " AND " + strAccessRightWhereSQL;

                        if (strCommStatus.Trim().Length > 0)
                        {
                            if (strCommStatus != "All")
                            {
                                if (strCommStatus == "Not Completed")
                                    strTaskUnionSQL += " AND (T.TaskStatus != 'Completed' or T.TaskStatus is null) ";
                                else
                                    strTaskUnionSQL = strTaskUnionSQL + " AND T.TaskStatus = @CommStatus ";
                            }
                        }
                        if (arrColumns.IndexOf("StartDate") >= 0)
                        {
                            if (strTaskSQL.Length > 0)
                                strTaskUnionSQL += " Order By T.StartDateTime Desc ";
                            else
                                strTaskUnionSQL += " Order By C.StartDate Desc ";
                        }
                    }
                    else
                    {
                        if (arrColumns.IndexOf("StartDate") >= 0)
                        {
                            if (strTaskSQL.Length > 0)
                                strWhereSQLComm += " Order By T.StartDateTime Desc ";
                            else
                                strWhereSQLComm += " Order By C.StartDate Desc ";
                        }
                    }
                }
                // Supplier view follows the Client pattern, matching on C.SupplierID or
                // supplier-type detail links. It has no linked-ID list.
                if (strIDType == "Supplier")
                {
                    strWhereSQL = strWhereSQL + " (CDtl.LinkID = @SelectionID or C.SupplierID = @SelectionID) ";
                    strOtherColumns = ",C.CLID,C.FolderID ";
                    strCLIDColumns = ",CLID = CASE WHEN CDtl.LinkID <> 0 THEN CDtl.LinkID ELSE C.SupplierID END,CASE WHEN CDtl.LinkID <> 0 THEN CDtl.FolderID ELSE C.FolderID END as FolderID";
                    strDtlLinkSQL = " Left Join CommunicationDtl CDtl on C.ID = CDtl.CommID and (CDtl.LinkType = 'Supplier' or CDtl.LinkType = 'Supplier Contact') ";
                    strWork = "";
                    if (strTaskSQL.Length > 0)
                    {
                        strTaskSQL = strTaskSQL + " AND T.SupplierID =  " + intSelectionID.ToString();

                        if (strAccessRightWhereSQL.Length > 0)
                            strTaskSQL = strTaskSQL + " AND " + strAccessRightWhereSQL;

                        if (strCommStatus.Trim().Length > 0)
                        {
                            if (strCommStatus != "All")
                            {
                                if (strCommStatus == "Not Completed")
                                    strTaskSQL += " AND (T.TaskStatus != 'Completed' or T.TaskStatus is null) ";
                                else
                                    strTaskSQL = strTaskSQL + " AND T.TaskStatus = @CommStatus ";
                            }
                        }
                    }
                    if (strTaskUnionSQL.Length > 0)
                    {
                        strTaskUnionSQL = strTaskUnionSQL + " Where T.SupplierID =  " + intSelectionID.ToString();

                        if (strAccessRightWhereSQL.Length > 0)
                            strTaskUnionSQL = strTaskUnionSQL + " AND " + strAccessRightWhereSQL;

                        if (strCommStatus.Trim().Length > 0)
                        {
                            if (strCommStatus != "All")
                            {
                                if (strCommStatus == "Not Completed")
                                    strTaskUnionSQL += " AND (T.TaskStatus != 'Completed' or T.TaskStatus is null) ";
                                else
                                    strTaskUnionSQL = strTaskUnionSQL + " AND T.TaskStatus = @CommStatus ";
                            }
                        }
                        if (arrColumns.IndexOf("StartDate") >= 0)
                        {
                            if (strTaskSQL.Length > 0)
                                strTaskUnionSQL += " Order By T.StartDateTime Desc ";
                            else
                                strTaskUnionSQL += " Order By C.StartDate Desc ";
                        }
                    }
                    else
                    {
                        if (arrColumns.IndexOf("StartDate") >= 0)
                        {
                            if (strTaskSQL.Length > 0)
                                strWhereSQLComm += " Order By T.StartDateTime Desc ";
                            else
                                strWhereSQLComm += " Order By C.StartDate Desc ";
                        }
                    }
                }

            }
            // The two all-staff views do not pass through the per-view blocks above. Task access
            // rights are added here instead: with AND on the standalone query, which already has a
            // WHERE, and as a new WHERE on the union part, which has none yet.
            if ((strIDType == "All Communications" || strIDType == "Communications History") && strTaskSQL.Length > 0 && strAccessRightWhereSQL.Length > 0)
                strTaskSQL = strTaskSQL + " AND (" + strAccessRightWhereSQL + ")";
            if ((strIDType == "All Communications" || strIDType == "Communications History") && strTaskUnionSQL.Length > 0 && strAccessRightWhereSQL.Length > 0)
                strTaskUnionSQL = strTaskUnionSQL + " Where " + strAccessRightWhereSQL;

            // From here the communication SELECT is built in two layers. strCommSQL is the outer
            // list seen by the grid. strWorkComm is the inner derived table that the outer list
            // and joins read through the alias C.
            DataTable objDataTable = new DataTable();
            String strWorkComm = "";

            strLinkSQL = "";

            strCommSQL = "SELECT C.ID, C.StaffID, C.ClientID, C.JobID,  C.CampaignID, C.CampaignValue,C.StartDate as SDate, C.SupplierID, C.MessageID, C.Direction, C.Priority, C.HasAttachment, C.CommType, ";
            // Every C.x that the outer SELECT, joins or WHERE uses must also be selected in
            // strWorkComm. Otherwise the outer query refers to a column the derived table does not
            // have. Columns such as ToAddress, ReadFlag and Completed come from this base list.
            strWorkComm = "SELECT C.ID, C.StaffID, C.ClientID, C.JobID,  C.CampaignID, C.CampaignValue,C.StartDate, C.SupplierID, C.MessageID, C.Direction, C.Priority, C.HasAttachment, C.CommType, ";
            strWorkComm += "C.History,C.AssignToHistory,";

            if (strIDType == "Staff")
            {
                strCommSQL = strCommSQL + "C.Completed as Completed1, C.ToAddress AS ToAddress1, C.Status, ";
                // ReadFlag1 shows the read state of the person viewing the row. When the row is
                // assigned to that person and they are not its owner, AssignToReadFlag is used.
                // Otherwise it is the owner's ReadFlag. The Staff view tests the selected staff
                // member, and other views test the logon user.
                strCommSQL = strCommSQL + "ReadFlag1 = CASE WHEN C.StaffID <> C.AssignToID and C.AssignToID = " + intSelectionID.ToString() + " THEN C.AssignToReadFlag ELSE C.ReadFlag END, ";
            }
            else
            {
                strCommSQL = strCommSQL + "C.Completed as Completed1, C.ToAddress AS ToAddress1, C.Status, ";
                strCommSQL = strCommSQL + "ReadFlag1 = CASE WHEN C.StaffID <> C.AssignToID and C.AssignToID = " + intLogonUserID.ToString() + " THEN C.AssignToReadFlag ELSE C.ReadFlag END, ";
            }
            strWorkComm = strWorkComm + "C.Completed, C.ToAddress, C.Status, ";
            strWorkComm = strWorkComm + "C.AssignToID,C.AssignToReadFlag,C.ReadFlag, ";

            // This FolderID is paired with the early FolderID in the task union. In the Client,
            // Job and Supplier views, FolderID comes from strCLIDColumns instead.
            if (strIDType == "Staff" || strIDType == "All Communications" || strIDType == "Communications History")
            {
                strCommSQL = strCommSQL + "C.FolderID, ";
                strWorkComm = strWorkComm + "C.FolderID, ";
            }

            if (arrColumns.IndexOf("CommType1") >= 0)
            {
                strCommSQL = strCommSQL + "C.CommType as CommType1, ";
            }
            if (arrColumns.IndexOf("StartDate") >= 0)
            {
                strCommSQL = strCommSQL + "C.StartDate, ";
            }
            // From here each optional grid column adds its outer expression and, where it reads a
            // new C field, the same field in strWorkComm. Each block's position must match the
            // union task SELECT above.
            if (arrColumns.IndexOf("Contact") >= 0)
            {
                strCommSQL = strCommSQL + "C.Contact, ";
                strWorkComm = strWorkComm + "C.Contact, ";
            }
            if (arrColumns.IndexOf("CreatedByName") >= 0)
            {
                strCommSQL = strCommSQL + "CB.Name as CreatedByName, ";
                strLinkSQL = strLinkSQL + " Left Join Staff CB on C.CreatedBy = CB.ID ";
                strWorkComm = strWorkComm + "C.CreatedBy, ";
            }
            if (arrColumns.IndexOf("MailSize") >= 0)
            {
                strCommSQL = strCommSQL + "C.MailSize, ";
                strWorkComm = strWorkComm + "C.MailSize, ";
            }
            if (arrColumns.IndexOf("Published") >= 0)
            {
                strCommSQL = strCommSQL + "C.Published, ";
                strWorkComm = strWorkComm + "C.Published, ";
            }
            if (arrColumns.IndexOf("Subject") >= 0)
            {
                strCommSQL = strCommSQL + "C.Subject, ";
                strWorkComm = strWorkComm + "C.Subject, ";
            }
            if (arrColumns.IndexOf("EndDate") >= 0)
            {
                strCommSQL = strCommSQL + "C.EndDate, ";
                strWorkComm = strWorkComm + "C.EndDate, ";
            }
            if (arrColumns.IndexOf("FromAddress") >= 0)
            {
                strCommSQL = strCommSQL + "C.FromAddress, ";
                strWorkComm = strWorkComm + "C.FromAddress, ";
            }
            // ToAddress is already in the inner base list, so only the outer column is added.
            // StartDate and ReadFlag work the same way.
            if (arrColumns.IndexOf("ToAddress") >= 0)
            {
                strCommSQL = strCommSQL + "C.ToAddress, ";
            }
            if (arrColumns.IndexOf("CCAddress") >= 0)
            {
                strCommSQL = strCommSQL + "C.CCAddress, ";
                strWorkComm = strWorkComm + "C.CCAddress, ";
            }
            if (arrColumns.IndexOf("BCCAddress") >= 0)
            {
                strCommSQL = strCommSQL + "C.BCCAddress, ";
                strWorkComm = strWorkComm + "C.BCCAddress, ";
            }
            if (arrColumns.IndexOf("ReadFlag") >= 0)
            {
                strCommSQL = strCommSQL + "C.ReadFlag, ";
            }
            if (arrColumns.IndexOf("DocumentFile") >= 0)
            {
                strCommSQL = strCommSQL + "C.DocumentFile, ";
                strWorkComm = strWorkComm + "C.DocumentFile, ";
            }
            if (arrColumns.IndexOf("Stage") >= 0)
            {
                strCommSQL = strCommSQL + "C.Stage, ";
                strWorkComm = strWorkComm + "C.Stage, ";
            }
            if (arrColumns.IndexOf("Weighting") >= 0)
            {
                strCommSQL = strCommSQL + "C.Weighting, ";
                strWorkComm = strWorkComm + "C.Weighting, ";
            }
            if (arrColumns.IndexOf("CallType") >= 0)
            {
                strCommSQL = strCommSQL + "CT.Description as CallType, ";
            }
            // The CommType join is always present. Both the privacy rule on CT.Description and the
            // CallType column depend on it.
            strLinkSQL = strLinkSQL + " Left Join CommType CT on C.CallTypeID = CT.ID ";
            if (arrColumns.IndexOf("Completed") >= 0)
            {
                strCommSQL = strCommSQL + "C.Completed, ";
            }
            if (arrColumns.IndexOf("CompletedOn") >= 0)
            {
                strCommSQL = strCommSQL + "C.CompletedOn, ";
                strWorkComm = strWorkComm + "C.CompletedOn, ";
            }
            if (arrColumns.IndexOf("OtherRef") >= 0)
            {
                strCommSQL = strCommSQL + "C.OtherRef, ";
                strWorkComm = strWorkComm + "C.OtherRef, ";
            }
            if (arrColumns.IndexOf("CallNumber") >= 0)
            {
                strCommSQL = strCommSQL + "C.CallNumber, ";
                strWorkComm = strWorkComm + "C.CallNumber, ";
            }
            if (arrColumns.IndexOf("CallBackNumber") >= 0)
            {
                strCommSQL = strCommSQL + "C.CallBackNumber, ";
                strWorkComm = strWorkComm + "C.CallBackNumber, ";
            }
            if (arrColumns.IndexOf("StaffName") >= 0)
            {
                strCommSQL = strCommSQL + "S.Name as StaffName, ";
            }
            if (arrColumns.IndexOf("ClientName") >= 0)
            {
                strCommSQL = strCommSQL + "NCL.Name as ClientName, ";
                strLinkSQL = strLinkSQL + " Left Join Client CL on C.ClientID = CL.ID ";
                strLinkSQL = strLinkSQL + " Left Join Name NCL on NCL.ID = CL.NameID ";
            }
            if ((arrColumns.IndexOf("LeadStaff") >= 0 || arrColumns.IndexOf("LeadStaffCode") >= 0) && arrColumns.IndexOf("ClientName") >= 0)
            {
                strCommSQL = strCommSQL + " LDS.Name as LeadStaff,LDS.Code as LeadStaffCode, ";
                strLinkSQL = strLinkSQL + " Left Join Staff LDS on CL.LeadStaffID = LDS.ID ";

            }
            else if (arrColumns.IndexOf("LeadStaff") >= 0 || arrColumns.IndexOf("LeadStaffCode") >= 0)
            {
                strCommSQL = strCommSQL + " LDS.Name as LeadStaff,LDS.Code as LeadStaffCode, ";
                strLinkSQL = strLinkSQL + " Left Join Client CL on C.ClientID = CL.ID ";
                strLinkSQL = strLinkSQL + " Left Join Staff LDS on CL.LeadStaffID = LDS.ID ";
            }

            if ((arrColumns.IndexOf("Partner") >= 0 || arrColumns.IndexOf("PartnerCode") >= 0) && (arrColumns.IndexOf("ClientName") >= 0 || arrColumns.IndexOf("LeadStaff") >= 0 || arrColumns.IndexOf("LeadStaffCode") >= 0))
            {
                strCommSQL = strCommSQL + " PART.Name as Partner,PART.Code as PartnerCode, ";
                strLinkSQL = strLinkSQL + " Left Join Staff PART on CL.PartnerID = PART.ID ";

            }
            else if (arrColumns.IndexOf("Partner") >= 0 || arrColumns.IndexOf("PartnerCode") >= 0)
            {
                strCommSQL = strCommSQL + " PART.Name as Partner,PART.Code as PartnerCode, ";
                strLinkSQL = strLinkSQL + " Left Join Client CL on C.ClientID = CL.ID ";
                strLinkSQL = strLinkSQL + " Left Join Staff PART on CL.PartnerID = PART.ID ";
            }

            if (((arrColumns.IndexOf("Manager") >= 0 || arrColumns.IndexOf("ManagerCode") >= 0) && (arrColumns.IndexOf("ClientName") >= 0 || arrColumns.IndexOf("LeadStaff") >= 0 || arrColumns.IndexOf("LeadStaffCode") >= 0)) || arrColumns.IndexOf("Partner") >= 0 || (arrColumns.IndexOf("PartnerCode") >= 0))
            {
                strCommSQL = strCommSQL + " MAN.Name as Manager,MAN.Code as ManagerCode, ";
                strLinkSQL = strLinkSQL + " Left Join Staff MAN on CL.ManagerID = MAN.ID ";

            }
            else if (arrColumns.IndexOf("Manager") >= 0 || arrColumns.IndexOf("ManagerCode") >= 0)
            {
                strCommSQL = strCommSQL + " MAN.Name as Manager,MAN.Code as ManagerCode, ";
                strLinkSQL = strLinkSQL + " Left Join Client CL on C.ClientID = CL.ID ";
                strLinkSQL = strLinkSQL + " Left Join Staff MAN on CL.ManagerID = MAN.ID ";
            }

            if (arrColumns.IndexOf("JobName") >= 0)
            {
                strCommSQL = strCommSQL + "J.Name as JobName, ";
                strLinkSQL = strLinkSQL + " Left Join Job J on C.JobID = J.ID ";
            }
            if (arrColumns.IndexOf("CampaignName") >= 0)
            {
                strCommSQL = strCommSQL + "CA.CampName as CampaignName, ";
                strLinkSQL = strLinkSQL + " Left Join Campaign CA on C.CampaignID = CA.ID ";
            }
            // CS is always joined, because the CommStatus filters and the CommStatus column both
            // read CS.Description.
            strCommSQL = strCommSQL + "CS.Description as CommStatus, ";
            strLinkSQL = strLinkSQL + " Left Join CommStatus CS on C.StatusID = CS.ID ";

            if (arrColumns.IndexOf("AssignToStaff") >= 0)
            {
                strCommSQL = strCommSQL + "AT.Name as AssignToStaff, ";
                strLinkSQL = strLinkSQL + " Left Join Staff AT on C.AssignToID = AT.ID ";
            }
            if (arrColumns.IndexOf("SupplierName") >= 0)
            {
                strCommSQL = strCommSQL + "NSP.Name as SupplierName, ";
                strLinkSQL = strLinkSQL + " Left Join Supplier SP on C.SupplierID = SP.ID ";
                strLinkSQL = strLinkSQL + " Left Join Name NSP on NSP.ID = SP.NameID ";
            }
            // Communications have no reminders, so fixed values fill these columns. This keeps
            // them present, and in the same position, as the task part's T.TaskRemind and
            // T.RemindTime.
            if (arrColumns.IndexOf("TaskRemind") >= 0)
            {
                strCommSQL = strCommSQL + "'No' as TaskRemind, ";
            }
            if (arrColumns.IndexOf("RemindTime") >= 0)
            {
                strCommSQL = strCommSQL + "null as RemindTime, ";
            }
            if (arrColumns.IndexOf("IncidentNo") >= 0)
            {
                strCommSQL = strCommSQL + "C.IncidentNo, ";
                strWorkComm = strWorkComm + "C.IncidentNo, ";
            }
            if (arrColumns.IndexOf("GDPRRelevant") >= 0)
            {
                strCommSQL = strCommSQL + "C.GDPRRelevant, ";
                strWorkComm = strWorkComm + "C.GDPRRelevant, ";
            }

            // Staff S must be joined before Department D, whose ON clause reads S.DeptID.
            // Department and Notes are always selected, which is why the task union adds blank
            // placeholders for them.
            strLinkSQL = strLinkSQL + " Left Join Staff S on C.StaffID = S.ID ";
            strCommSQL = strCommSQL + "D.Description as Department,c.Notes, ";
            strLinkSQL = strLinkSQL + " Left Join Department D on S.DeptID = D.ID ";

            // This is the same trailing ", " removal as in the task SELECT. It leaves the list
            // ending in "c.Notes".
            strCommSQL = strCommSQL.Trim();
            strCommSQL = strCommSQL.Substring(0, strCommSQL.Length - 1);
            // CallTypeID and StatusID are needed by the CT and CS joins on the derived table, and
            // Notes by the outer c.Notes. strCLIDColumns adds CLID and FolderID only in the
            // Client, Job and Supplier views.
            strWorkComm = strWorkComm + "C.CallTypeID,C.StatusID,C.Notes " + strCLIDColumns;
            strWorkComm = strWorkComm.Trim();
            if (strWorkComm.Substring(strWorkComm.Length) == ",")
                strWorkComm = strWorkComm.Substring(0, strWorkComm.Length - 1);

            // strWhereSQL is set only by the Client, Job and Supplier views. In other views the
            // derived table spans every communication, and all filtering happens in the outer
            // WHERE.
            if (strWhereSQL.Trim() != "")
                strWhereSQL = " Where " + strWhereSQL;

            // The inner query is wrapped as "( ... ) C", so every C. reference outside it reads
            // the derived table, not the Communication table.
            String strNewWorkComm = " From ( " + strWorkComm + " From Communication C " + strDtlLinkSQL + strWhereSQL + " ) C ";
            String strGroupBy = "";
            // Hide duplicates keeps the lowest ID in each group of Subject, ClientID, StartDate,
            // Direction and SupplierID. The join is on ID alone, so rows without a subject or
            // linked through detail rows or linked clients stay when they are not duplicates.
            if (strIDType == "Client" & boolHideDuplicates)
            {
                strGroupBy = " inner join (Select Distinct Subject,Clientid,Startdate,Direction,Supplierid, min(id) as ID from communication ";
                strGroupBy = strGroupBy + " group by Subject,ClientID,Startdate,Direction,SupplierID) as b on c.ID = b.ID ";
            }

            // Final shape: the outer column list, then strOtherColumns, then FROM the derived
            // table, then the optional duplicate-hiding join, then the lookup joins. The outer
            // WHERE follows.
            strCommSQL = strCommSQL + strOtherColumns + strNewWorkComm + strGroupBy.Trim() + strLinkSQL;

            // An Order By added after a condition leaves "and  Order By" with two spaces, or "and
            // Order By" with one. Example: "C.Direction = @Direction and  Order By C.StartDate
            // Desc" becomes "C.Direction = @Direction  Order By C.StartDate Desc".
            strWhereSQLComm = strWhereSQLComm.Replace("and Order By", " Order By");
            strWhereSQLComm = strWhereSQLComm.Replace("and  Order By", " Order By");

            // strWork sits between the joins and the WHERE. The paths above that set it clear it
            // again after use.
            strSQL = strCommSQL + strWork + " Where " + strWhereSQLComm;
            strCommSQL = "";
            strLinkSQL = "";
            strSQL = strSQL.Trim();
            int len = strSQL.Length;
            // When the statement ends with a condition's trailing "and", those three characters
            // are cut. For example, "... Where C.Status = @Status and" becomes "... Where C.Status
            // = @Status ".
            if (strSQL.Substring(len - 3, 3) == "and")
                strSQL = strSQL.Substring(0, strSQL.Length - 3);
            // A standalone task query discards the communication statement built above. Otherwise
            // the union part, which starts with " UNION Select", is appended after the trailing
            // "and" has been cut.
            if (strTaskSQL.Length > 0)
            {
                strSQL = strTaskSQL;
            }
            else
            {
                if (strTaskUnionSQL.Length > 0)
                    strSQL = strSQL + strTaskUnionSQL;
            }

            try
            {
                System.Data.SqlClient.SqlDataAdapter myAdapter = new System.Data.SqlClient.SqlDataAdapter();
                // The connection is closed first. SqlDataAdapter.Fill opens a closed connection
                // itself and closes it again when it finishes.
                if (objConnection.State != System.Data.ConnectionState.Closed)
                    objConnection.Close();
                myAdapter.SelectCommand = new System.Data.SqlClient.SqlCommand(strSQL, objConnection);

                // The timeout is 300 seconds, giving the nested SELECT with its many joins time to
                // run on large tables.
                myAdapter.SelectCommand.CommandTimeout = 300;

                // The All Communications view never refers to @SelectionID, so the parameter is
                // left off there.
                if (strIDType != "All Communications")
                {
                    myAdapter.SelectCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@SelectionID", System.Data.SqlDbType.Int));
                    myAdapter.SelectCommand.Parameters["@SelectionID"].Value = intSelectionID;
                }
                // These parameters are added on every call. Whether the statement actually uses
                // each one depends on which filters were added above. Null department and year
                // values are bound as empty strings.
                myAdapter.SelectCommand.Parameters.AddWithValue("@CommType", strCommType.Trim());
                // lstCommTypes is set only when a quoted type list was split. The names match the
                // @CommTypeList placeholders written into the IN list, in the same order.
                if (lstCommTypes != null)
                {
                    for (int i = 0; i < lstCommTypes.Count; i++)
                        myAdapter.SelectCommand.Parameters.AddWithValue("@CommTypeList" + i.ToString(), lstCommTypes[i]);
                }
                myAdapter.SelectCommand.Parameters.AddWithValue("@Direction", strDirection.Trim());
                myAdapter.SelectCommand.Parameters.AddWithValue("@Status", strStatus.Trim());
                myAdapter.SelectCommand.Parameters.AddWithValue("@CommStatus", strCommStatus.Trim());
                myAdapter.SelectCommand.Parameters.AddWithValue("@CommDept", (strCommDept ?? "").Trim());
                myAdapter.SelectCommand.Parameters.AddWithValue("@CommFilter", strCommFilter ?? "");
                myAdapter.Fill(objDataTable);
            }
            catch (SqlException sqlErr)
            {
                // Only SqlException is caught. Its message is shown to the user and stored in
                // strErrMsg, with strErrType set to "System". The DataTable is still returned, and
                // may hold no rows.
                strErrMsg = sqlErr.Message.ToString();
                MessageBox.Show(strErrMsg);
                strErrType = "System";
            }

            return objDataTable;

        }

        /// <summary>
        /// Parses a comma-separated list whose items may be wrapped in single quotes. Inside
        /// quotes, characters are kept as they are, including spaces and commas, and a doubled
        /// quote gives one quote. Outside quotes, whitespace is dropped. For example, "'E-Mail',
        /// 'Phone Call'" gives E-Mail and Phone Call.
        /// </summary>
        private static List<string> SplitCommTypeList(string strList)
        {
            List<string> lstItems = new List<string>();
            System.Text.StringBuilder sbItem = new System.Text.StringBuilder();
            bool boolInQuote = false;
            for (int i = 0; i < strList.Length; i++)
            {
                char ch = strList[i];
                if (boolInQuote)
                {
                    if (ch == '\'')
                    {
                        // Example: 'O''Brien' yields O'Brien. The index also skips the second
                        // quote so it is not read as the end of the item.
                        if (i + 1 < strList.Length && strList[i + 1] == '\'')
                        {
                            sbItem.Append('\'');
                            i++;
                        }
                        else
                            boolInQuote = false;
                    }
                    else
                        sbItem.Append(ch);
                }
                else if (ch == '\'')
                    boolInQuote = true;
                else if (ch == ',')
                {
                    lstItems.Add(sbItem.ToString());
                    sbItem.Length = 0;
                }
                else if (!char.IsWhiteSpace(ch))
                    sbItem.Append(ch);
            }
            // The last item is always added, so the list is never empty. An empty input, or a
            // trailing comma, leaves an empty final item.
            lstItems.Add(sbItem.ToString());
            return lstItems;
        }

    }

}
