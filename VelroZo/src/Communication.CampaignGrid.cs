/*
 * Builds and runs the SQL behind a campaign communications grid, returning rows from the
 * Communication table, optionally joined by UNION with rows from the Task table or replaced by a
 * task-only query. FetchGridData reads filter fields shared across the class: comm type,
 * direction, status, comm status, department, history flag and the chosen columns in arrColumns.
 * It assembles the text piece by piece in reused string buffers: a select list, a join list, a
 * WHERE list whose items end in "and", a task query and an ORDER BY. The view named by strIDType
 * decides which scope, access-right and ordering clauses are added. Filter values travel as
 * SqlCommand parameters, with SplitCommTypeLiteralList turning a quoted comm-type list into one
 * parameter per item, and the finished text stays in strSQL.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;
namespace VelroZo
{
    /// <summary>
    /// Summary description for Communication.
    /// </summary>
    public partial class Communication
    {
        /********************************************
         Routine Name: FetchGridData
        Description: Bult SQL to Retrieve Data row
         Created Date: 13/5/03
        *********************************************/
        public DataTable FetchGridData(string strIDType,int intSelectionID, int intLogonUserID, bool boolTaskTableAlso, int intCampaignID,bool boolDataMinePage)
        {
            // strWhere gathers WHERE conditions, each ending in "and " so the next can follow.
            // strGroup carries an extra CLID column for the Client, Job and Supplier views. The
            // other buffers are reused for different jobs as the method goes on: strOtherOrderBy
            // holds a select list and strTaskOrderBy its joins. strEmailOrderBy holds the task
            // UNION half and strFaxOrderBy the task-only query. strPhoneOrderBy holds the task
            // access-right condition, strMailOrderBy the communication access-right condition and
            // later the CommunicationDtl join, and strCommOrder the closing ORDER BY.
            string strWhere = "";
            string strGroup = "";
            string strEmailOrderBy = "";
            string strFaxOrderBy = "";
            string strMailOrderBy = "";
            string strPhoneOrderBy = "";
            string strOtherOrderBy = "";
            string strTaskOrderBy = "";
            string strCommOrder = "";
            // Holds the values parsed from a quoted comm-type list. It stays empty unless the All
            // Communications view has a comm type, and its count decides how many @CommTypeItem
            // parameters are added before the query runs.
            List<string> lstCommTypes = new List<string>();
            // strSQL is a shared field, cleared here and left holding the final query text after
            // the call.
            strSQL = "";
            intOwnerID = intSelectionID;
            //Include Task on Grid
            if (strCommType == "All Communications") strCommType = "";

            // The strCommType field itself is set to an empty string when it held "All
            // Communications", so this call and later ones treat that choice as no comm-type
            // filter; only with no comm type can the task UNION below be added.
            if (strCommType.Trim().Length > 0)
            {
                if (strIDType == "All Communications")
                {
                    // In the All Communications view the comm type may hold several quoted names,
                    // e.g. "'Email', 'Fax'". These are split into Email and Fax and become
                    // "C.CommType in (@CommTypeItem0, @CommTypeItem1) and ", with one parameter
                    // per item added before the query runs. Other views compare against the single
                    // @CommType parameter.
                    lstCommTypes = SplitCommTypeLiteralList(strCommType.Trim());
                    string[] arrCommTypeNames = new string[lstCommTypes.Count];
                    for (int i = 0; i < lstCommTypes.Count; i++)
                        arrCommTypeNames[i] = "@CommTypeItem" + i.ToString();
                    strWhere = "C.CommType in (" + string.Join(", ", arrCommTypeNames) + ") and ";
                }
                else
                    strWhere = "C.CommType = @CommType and ";
            }
            else
            {
                // With no comm type chosen and boolTaskTableAlso set, a second SELECT over the
                // Task table is built here to be appended with UNION. UNION pairs columns by
                // position, so this list must give the same columns in the same order as the
                // communication list built further down. Each optional column is added under the
                // same arrColumns test, in the same order, as there, with constants filling fields
                // a task lacks.
                if (boolTaskTableAlso)
                {

                    // These fixed leading columns match the communication query's leading columns
                    // one to one, from ID through ReadFlag1. CampaignID and CampaignValue are 0
                    // because task rows carry no campaign.
                    strOtherOrderBy = " UNION Select T.ID, T.StaffID, T.ClientID, T.JobID,  0 as CampaignID, 0 as CampaignValue,T.StartDateTime as SDate,T.SupplierID, '' as MessageID, ";
                    strOtherOrderBy = strOtherOrderBy + "'' as Direction, T.TaskPriority as Priority, 'N' as HasAttachment, T.TaskType as CommType, ";
                    strOtherOrderBy = strOtherOrderBy + "Completed1 = CASE WHEN T.TaskStatus = 'Completed' THEN 'Yes' ELSE 'No' END, ";
                    strOtherOrderBy = strOtherOrderBy + "'' as ToAddress1, T.DraftActual Status, 'Y' as ReadFlag1, ";

                    // Each optional column is included only when arrColumns contains its name.
                    // CreatedByName also brings in its own Staff join under the alias CB.
                    if (arrColumns.IndexOf("CommType1") >= 0)
                    {
                        strOtherOrderBy = strOtherOrderBy + "T.TaskType as CommType1, ";
                    }
                    if (arrColumns.IndexOf("StartDate") >= 0)
                    {
                        strOtherOrderBy = strOtherOrderBy + "T.StartDateTime as StartDate, ";
                    }
                    if (arrColumns.IndexOf("Contact") >= 0)
                    {
                        strOtherOrderBy = strOtherOrderBy + "T.ContactName as Contact, ";
                    }
                    if (arrColumns.IndexOf("CreatedByName") >= 0)
                    {
                        strOtherOrderBy = strOtherOrderBy + "CB.Name as CreatedByName, ";
                        strTaskOrderBy = strTaskOrderBy + " Left Join Staff CB on T.CreatedBy = CB.ID ";
                    }
                    if (arrColumns.IndexOf("MailSize") >= 0)
                    {
                        strOtherOrderBy = strOtherOrderBy + "'' as MailSize, ";
                    }
                    if (arrColumns.IndexOf("Published") >= 0)
                    {
                        strOtherOrderBy = strOtherOrderBy + "'' as Published, ";
                    }
                    if (arrColumns.IndexOf("Subject") >= 0)
                    {
                        strOtherOrderBy = strOtherOrderBy + "T.TaskDesc as Subject, ";
                    }
                    if (arrColumns.IndexOf("EndDate") >= 0)
                    {
                        strOtherOrderBy = strOtherOrderBy + "T.EndDateTime as EndDate, ";
                    }
                    if (arrColumns.IndexOf("FromAddress") >= 0)
                    {
                        strOtherOrderBy = strOtherOrderBy + "'' as FromAddress, ";
                    }
                    if (arrColumns.IndexOf("ToAddress") >= 0)
                    {
                        strOtherOrderBy = strOtherOrderBy + "'' as ToAddress, ";
                    }
                    if (arrColumns.IndexOf("CCAddress") >= 0)
                    {
                        strOtherOrderBy = strOtherOrderBy + "'' as CCAddress, ";
                    }
                    if (arrColumns.IndexOf("BCCAddress") >= 0)
                    {
                        strOtherOrderBy = strOtherOrderBy + "'' as BCCAddress, ";
                    }
                    if (arrColumns.IndexOf("ReadFlag") >= 0)
                    {
                        // Like the others, this column ends with a trailing comma.
                        strOtherOrderBy = strOtherOrderBy + "'Y' as ReadFlag, ";
                    }
                    if (arrColumns.IndexOf("DocumentFile") >= 0)
                    {
                        strOtherOrderBy = strOtherOrderBy + "'' as DocumentFile, ";
                    }
                    if (arrColumns.IndexOf("Stage") >= 0)
                    {
                        strOtherOrderBy = strOtherOrderBy + "'' as Stage, ";
                    }
                    if (arrColumns.IndexOf("Weighting") >= 0)
                    {
                        strOtherOrderBy = strOtherOrderBy + "'' as Weighting, ";
                    }
                    if (arrColumns.IndexOf("CallType") >= 0)
                    {
                        strOtherOrderBy = strOtherOrderBy + "CT.Description as CallType, ";
                    }
                    strTaskOrderBy = strTaskOrderBy + " Left Join CommType CT on T.CallTypeID = CT.ID ";
                    if (arrColumns.IndexOf("Completed") >= 0)
                    {
                        strOtherOrderBy = strOtherOrderBy + "Completed = CASE WHEN T.TaskStatus = 'Completed' THEN 'Yes' ELSE 'No' END, ";
                    }
                    if (arrColumns.IndexOf("CompletedOn") >= 0)
                    {
                        strOtherOrderBy = strOtherOrderBy + "T.EndDateTime as CompletedOn, ";
                    }
                    if (arrColumns.IndexOf("OtherRef") >= 0)
                    {
                        strOtherOrderBy = strOtherOrderBy + "'' as OtherRef, ";
                    }
                    if (arrColumns.IndexOf("CallNumber") >= 0)
                    {
                        strOtherOrderBy = strOtherOrderBy + "'' as CallNumber, ";
                    }
                    if (arrColumns.IndexOf("CallBackNumber") >= 0)
                    {
                        strOtherOrderBy = strOtherOrderBy + "'' as CallBackNumber, ";
                    }
                    if (arrColumns.IndexOf("StaffName") >= 0)
                    {
                        strOtherOrderBy = strOtherOrderBy + "S.Name as StaffName, ";
                    }
                    // Client and supplier names come from the Name table through each record's
                    // NameID, so each needs two joins.
                    if (arrColumns.IndexOf("ClientName") >= 0)
                    {
                        strOtherOrderBy = strOtherOrderBy + "NCL.Name as ClientName, ";
                        strTaskOrderBy = strTaskOrderBy + " Left Join Client CL on T.ClientID = CL.ID ";
                        strTaskOrderBy = strTaskOrderBy + " Left Join Name NCL on NCL.ID = CL.NameID ";
                    }
                    if (arrColumns.IndexOf("JobName") >= 0)
                    {
                        strOtherOrderBy = strOtherOrderBy + "J.Name as JobName, ";
                        strTaskOrderBy = strTaskOrderBy + " Left Join Job J on T.JobID = J.ID ";
                    }
                    if (arrColumns.IndexOf("CampaignName") >= 0)
                    {
                        strOtherOrderBy = strOtherOrderBy + "'' as CampaignName, ";
                    }
                    // CommStatus is not optional, matching the communication half, which always
                    // selects CS.Description as CommStatus.
                    strOtherOrderBy = strOtherOrderBy + "T.TaskStatus as CommStatus, ";
                    if (arrColumns.IndexOf("AssignToStaff") >= 0)
                    {
                        strOtherOrderBy = strOtherOrderBy + "SA.Name as AssignToStaff, ";
                        strTaskOrderBy = strTaskOrderBy + " Left Join Staff SA on T.AssignToID = SA.ID ";
                    }
                    if (arrColumns.IndexOf("SupplierName") >= 0)
                    {
                        strOtherOrderBy = strOtherOrderBy + "NSP.Name as SupplierName, ";
                        strTaskOrderBy = strTaskOrderBy + " Left Join Supplier SP on T.SupplierID = SP.ID ";
                        strTaskOrderBy = strTaskOrderBy + " Left Join Name NSP on NSP.ID = SP.NameID ";
                    }
                    if (arrColumns.IndexOf("TaskRemind") >= 0)
                    {
                        strOtherOrderBy = strOtherOrderBy + "T.TaskRemind, ";
                    }
                    if (arrColumns.IndexOf("RemindTime") >= 0)
                    {
                        strOtherOrderBy = strOtherOrderBy + "T.RemindTime, ";
                    }

                    // The communication half always selects D.Description as Department, so the
                    // task half still needs a column in that place when Department is not chosen.
                    // An empty string fills it so the column counts agree.
                    if (arrColumns.IndexOf("Department") < 0)
                        strOtherOrderBy = strOtherOrderBy + "'' as Department, ";

                    // The Staff join is always added because both StaffName and the Department
                    // join read from S.
                    strTaskOrderBy = strTaskOrderBy + " Left Join Staff S on T.StaffID = S.ID ";
                    if (arrColumns.IndexOf("Department") >= 0)
                    {
                        strOtherOrderBy = strOtherOrderBy + "D.Description as Department, ";
                        strTaskOrderBy = strTaskOrderBy + " Left Join Department D on S.DeptID = D.ID ";
                    }
                    // CLID pads the column list to match the communication half's CLID column,
                    // which comes from strGroup in the Client, Job and Supplier views only.
                    if (strIDType == "Client" || strIDType == "Job" || strIDType == "Supplier")
                        strOtherOrderBy = strOtherOrderBy + "0 as CLID, ";
                    // Trim drops the trailing space and Substring drops the last comma, e.g. "...,
                    // T.TaskStatus as CommStatus, " becomes "..., T.TaskStatus as CommStatus". The
                    // list is never empty here, since the fixed columns are always present.
                    strOtherOrderBy = strOtherOrderBy.Trim();
                    strOtherOrderBy = strOtherOrderBy.Substring(0, strOtherOrderBy.Length - 1);

                    // GetTaskAccessRightSQL returns a condition over task rows for the logged-on
                    // user, or an empty string, which adds nothing. A non-empty result is wrapped
                    // in parentheses so that, once joined to other conditions with AND, its own
                    // ORs stay grouped.
                    strPhoneOrderBy = GetTaskAccessRightSQL(intLogonUserID);

                    if (strPhoneOrderBy != "")
                        strPhoneOrderBy = "(" + strPhoneOrderBy + ")";

                    // The UNION half is finished here without a WHERE; the views below may add
                    // their own "Where" and scope. The two buffers are then cleared for reuse.
                    strEmailOrderBy = strOtherOrderBy + " From Task T " + strTaskOrderBy;
                    strOtherOrderBy = "";
                    strTaskOrderBy = "";
                }
            }
            // When a task-like type is chosen, the query is built from the Task table alone.
            // strFaxOrderBy holds it, and in the Staff, Client, Job, Supplier and All
            // Communications views it replaces the communication SQL entirely near the end.
            if (strCommType == "Task" ||
                strCommType == "Event" ||
                strCommType == "Meeting")
            {
                // This query is not unioned, so its column order is not tied to the communication
                // list. Here ReadFlag1 comes before ToAddress1 and Status, and Department is added
                // only when chosen.
                strOtherOrderBy = " Select  T.ID, T.StaffID, T.ClientID, T.JobID,  0 as CampaignID, 0 as CampaignValue,T.StartDateTime as SDate, T.SupplierID, '' as MessageID, ";
                strOtherOrderBy = strOtherOrderBy + "'' as Direction, T.TaskPriority as Priority, 'N' as HasAttachment, T.TaskType as CommType, ";
                strOtherOrderBy = strOtherOrderBy + "Completed1 = CASE WHEN T.TaskStatus = 'Completed' THEN 'Yes' ELSE 'No' END, ";
                strOtherOrderBy = strOtherOrderBy + "'Y' as ReadFlag1, '' as ToAddress1, T.DraftActual Status, ";

                if (arrColumns.IndexOf("CommType1") >= 0)
                {
                    strOtherOrderBy = strOtherOrderBy + "T.TaskType as CommType1, ";
                }
                if (arrColumns.IndexOf("StartDate") >= 0)
                {
                    strOtherOrderBy = strOtherOrderBy + "T.StartDateTime as StartDate, ";
                }
                if (arrColumns.IndexOf("Contact") >= 0)
                {
                    strOtherOrderBy = strOtherOrderBy + "T.ContactName as Contact, ";
                }
                if (arrColumns.IndexOf("CreatedByName") >= 0)
                {
                    strOtherOrderBy = strOtherOrderBy + "CB.Name as CreatedByName, ";
                    strTaskOrderBy = strTaskOrderBy + " Left Join Staff CB on T.CreatedBy = CB.ID ";
                }
                if (arrColumns.IndexOf("MailSize") >= 0)
                {
                    strOtherOrderBy = strOtherOrderBy + "'' as MailSize, ";
                }
                if (arrColumns.IndexOf("Published") >= 0)
                {
                    strOtherOrderBy = strOtherOrderBy + "'' as Published, ";
                }
                if (arrColumns.IndexOf("Subject") >= 0)
                {
                    strOtherOrderBy = strOtherOrderBy + "T.TaskDesc as Subject, ";
                }
                if (arrColumns.IndexOf("EndDate") >= 0)
                {
                    strOtherOrderBy = strOtherOrderBy + "T.EndDateTime as EndDate, ";
                }
                if (arrColumns.IndexOf("FromAddress") >= 0)
                {
                    strOtherOrderBy = strOtherOrderBy + "'' as FromAddress, ";
                }
                if (arrColumns.IndexOf("ToAddress") >= 0)
                {
                    strOtherOrderBy = strOtherOrderBy + "'' as ToAddress, ";
                }
                if (arrColumns.IndexOf("CCAddress") >= 0)
                {
                    strOtherOrderBy = strOtherOrderBy + "'' as CCAddress, ";
                }
                if (arrColumns.IndexOf("BCCAddress") >= 0)
                {
                    strOtherOrderBy = strOtherOrderBy + "'' as BCCAddress, ";
                }
                if (arrColumns.IndexOf("ReadFlag") >= 0)
                {
                    strOtherOrderBy = strOtherOrderBy + "'Y' as ReadFlag, ";
                }
                if (arrColumns.IndexOf("DocumentFile") >= 0)
                {
                    strOtherOrderBy = strOtherOrderBy + "'' as DocumentFile, ";
                }
                if (arrColumns.IndexOf("Stage") >= 0)
                {
                    strOtherOrderBy = strOtherOrderBy + "'' as Stage, ";
                }
                if (arrColumns.IndexOf("Weighting") >= 0)
                {
                    strOtherOrderBy = strOtherOrderBy + "'' as Weighting, ";
                }
                if (arrColumns.IndexOf("CallType") >= 0)
                {
                    strOtherOrderBy = strOtherOrderBy + "CT.Description as CallType, ";
                }
                strTaskOrderBy = strTaskOrderBy + " Left Join CommType CT on T.CallTypeID = CT.ID ";

                if (arrColumns.IndexOf("Completed") >= 0)
                {
                    strOtherOrderBy = strOtherOrderBy + "Completed = CASE WHEN T.TaskStatus = 'Completed' THEN 'Yes' ELSE 'No' END, ";
                }
                if (arrColumns.IndexOf("CompletedOn") >= 0)
                {
                    strOtherOrderBy = strOtherOrderBy + "T.EndDateTime as CompletedOn, ";
                }
                if (arrColumns.IndexOf("OtherRef") >= 0)
                {
                    strOtherOrderBy = strOtherOrderBy + "'' as OtherRef, ";
                }
                if (arrColumns.IndexOf("CallNumber") >= 0)
                {
                    strOtherOrderBy = strOtherOrderBy + "'' as CallNumber, ";
                }
                if (arrColumns.IndexOf("CallBackNumber") >= 0)
                {
                    strOtherOrderBy = strOtherOrderBy + "'' as CallBackNumber, ";
                }
                if (arrColumns.IndexOf("StaffName") >= 0)
                {
                    strOtherOrderBy = strOtherOrderBy + "S.Name as StaffName, ";
                }
                if (arrColumns.IndexOf("ClientName") >= 0)
                {
                    strOtherOrderBy = strOtherOrderBy + "NCL.Name as ClientName, ";
                    strTaskOrderBy = strTaskOrderBy + " Left Join Client CL on T.ClientID = CL.ID ";
                    strTaskOrderBy = strTaskOrderBy + " Left Join Name NCL on NCL.ID = CL.NameID ";
                }
                if (arrColumns.IndexOf("JobName") >= 0)
                {
                    strOtherOrderBy = strOtherOrderBy + "J.Name as JobName, ";
                    strTaskOrderBy = strTaskOrderBy + " Left Join Job J on T.JobID = J.ID ";
                }
                if (arrColumns.IndexOf("CampaignName") >= 0)
                {
                    strOtherOrderBy = strOtherOrderBy + "'' as CampaignName, ";
                }
                strOtherOrderBy = strOtherOrderBy + "T.TaskStatus as CommStatus, ";
                if (arrColumns.IndexOf("AssignToStaff") >= 0)
                {
                    strOtherOrderBy = strOtherOrderBy + "SA.Name as AssignToStaff, ";
                    strTaskOrderBy = strTaskOrderBy + " Left Join Staff SA on T.AssignToID = SA.ID ";
                }
                if (arrColumns.IndexOf("SupplierName") >= 0)
                {
                    strOtherOrderBy = strOtherOrderBy + "NSP.Name as SupplierName, ";
                    strTaskOrderBy = strTaskOrderBy + " Left Join Supplier SP on T.SupplierID = SP.ID ";
                    strTaskOrderBy = strTaskOrderBy + " Left Join Name NSP on NSP.ID = SP.NameID ";
                }
                if (arrColumns.IndexOf("TaskRemind") >= 0)
                {
                    strOtherOrderBy = strOtherOrderBy + "T.TaskRemind, ";
                }
                if (arrColumns.IndexOf("RemindTime") >= 0)
                {
                    strOtherOrderBy = strOtherOrderBy + "T.RemindTime, ";
                }
                strTaskOrderBy = strTaskOrderBy + " Left Join Staff S on T.StaffID = S.ID ";
                if (arrColumns.IndexOf("Department") >= 0)
                {
                    strOtherOrderBy = strOtherOrderBy + "D.Description as Department, ";
                    strTaskOrderBy = strTaskOrderBy + " Left Join Department D on S.DeptID = D.ID ";
                }
                // CLID is added in every view here, unlike the UNION half, which adds it only for
                // the Client, Job and Supplier views.
                strOtherOrderBy = strOtherOrderBy + "0 as CLID, ";
                strOtherOrderBy = strOtherOrderBy.Trim();
                strOtherOrderBy = strOtherOrderBy.Substring(0, strOtherOrderBy.Length - 1);
                strPhoneOrderBy = GetTaskAccessRightSQL(intLogonUserID);
                // The task-only WHERE starts with the task type, using the same @CommType
                // parameter as the communication filter, so each view below can attach its scope
                // with " AND ...".
                strFaxOrderBy = strOtherOrderBy + " From Task T " + strTaskOrderBy + " WHERE T.TaskType = @CommType";
                strMailOrderBy = "";
                strOtherOrderBy = "";
                strTaskOrderBy = "";
            }

            // Direction and Status add parameterised conditions only when their fields are not
            // blank.
            if (strDirection.Trim().Length > 0) strWhere = strWhere + "C.Direction = @Direction and ";

            if (strStatus.Trim().Length > 0)
            {
                // For status "Sent", rows whose Status is an empty string match as well as rows
                // whose Status equals the parameter.
                if (strStatus == "Sent")
                    strWhere = strWhere + "C.Status in ('',@Status) and ";
                else
                    strWhere = strWhere + "C.Status = @Status and ";
            }

            // CS is the CommStatus lookup, joined on C.StatusID further down. "All" adds nothing.
            // "Not Completed" keeps rows with any other status and also rows with no status,
            // because the left join gives them a null Description that a plain != would drop.
            if (strCommStatus.Trim().Length > 0)
            {
                if (strCommStatus != "All")
                {
                    if (strCommStatus == "Not Completed")
                        strWhere += "(CS.Description != 'Completed' or CS.Description is null) and ";
                    else
                        strWhere = strWhere +"CS.Description = @CommStatus and ";
                }
            }
            if (strIDType == "All Communications")
            {
                // The department filter applies only in this view, only when a department other
                // than ALL (in any letter case) is set, and only when no comm type is chosen. D is
                // the Department joined through the row's staff member.
                if (strCommDept.Trim().ToUpper() != "ALL" && strCommDept.Trim() != "" && strCommType =="")
                {
                    strWhere = strWhere + "D.Description=@CommDept and ";
                }
                // When the task-only query stands in for the grid in this view, the task
                // access-right condition is added to it here, wrapped in its own parentheses.
                if (strFaxOrderBy.Length > 0 && strPhoneOrderBy.Length > 0)
                    strFaxOrderBy = strFaxOrderBy + " AND (" + strPhoneOrderBy + ")";
            }
            // In these views a row is hidden only when its call type is Private and another staff
            // member wrote it. With logon user 7, a Private row with StaffID 7 shows and a Private
            // row with StaffID 9 is hidden. A row with no call type shows, because the left join
            // to CommType gives a null Description. The user ID is an int and is written into the
            // text as digits.
            if (strIDType == "Campaign" || strIDType == "Client" || strIDType == "Job" || strIDType == "Supplier" || strIDType == "All Communications")
            {
                strWhere = strWhere  + "((C.StaffID = " + intLogonUserID.ToString() + " ) or (C.StaffID <> " +
                     intLogonUserID.ToString() + " and CT.Description <> 'Private') or CT.Description is null) and ";
            }

            //For Staff, we pre-assume that people will not communicate privately with themselves.

            if (strIDType == "Staff" && intSelectionID != intLogonUserID)
            {
                // Viewing another staff member hides that person's Private rows. As in the rule
                // above, a row with no call type still shows.
                strWhere += "(CT.Description <> 'Private' or CT.Description is null) and ";
            }
            //If go All Communications  
            if (strIDType == "All Communications" || strIDType == "Communications History")
            {
                // In these two views the task UNION half gets the task access-right condition as
                // its whole WHERE.
                if (strEmailOrderBy.Length > 0 && strPhoneOrderBy.Length > 0)
                    strEmailOrderBy = strEmailOrderBy + " Where " + strPhoneOrderBy;
                // With boolHistory set, a row shows when it is marked History and its assignment
                // is settled: it is unassigned, assigned to its own author, or marked history by
                // the assignee too. Otherwise a row shows when it is not History, or when it is
                // assigned to someone else who has not yet marked it history. Null History values
                // count as not history.
                if (boolHistory)
                    strWhere += "C.History = 'Yes' and (C.AssignToHistory = 'Yes' or C.AssignToID=0 or C.AssignToID=C.StaffID)  and ";
                else
                    strWhere += " ((C.History <> 'Yes' or C.History is null) or (C.StaffID<>C.AssignToID and C.AssignToID<>0 and ( C.AssignToHistory <> 'Yes' or C.AssignToHistory is null))) and ";
            }
            if (strIDType != "Staff" || intSelectionID != intLogonUserID)
            {
                // Access rights from GetAccessRightSQL apply in every view except a staff member
                // looking at their own list. Once the condition is added to strWhere the buffer is
                // emptied, because from here on strMailOrderBy holds the CommunicationDtl join of
                // the Client, Job and Supplier views, which is written between the joins and the
                // WHERE.
                strMailOrderBy = GetAccessRightSQL(intLogonUserID);
                if (strMailOrderBy.Trim().Length > 0)
                {
                    strWhere = strWhere + strMailOrderBy + " and ";
                    strMailOrderBy = "";
                }
            }
            // The scope fragment here also ends in "and", because the campaign filter follows it.
            // The ORDER BY is kept in strCommOrder and put after the whole WHERE.
            if (strIDType != "All Communications")
            {
                if (strIDType == "Staff")
                {
                    // In the Staff view a row belongs to the selected person if they wrote it or
                    // it is assigned to them. The History and AssignToHistory flags then split
                    // history from current rows separately for each side. The assignee match
                    // writes the ID in as digits, while the author match uses @SelectionID.
                    if (boolHistory)
                        strWhere = strWhere + " ((C.StaffID = @SelectionID and C.History='Yes') or (C.AssignToID = "
                            + intSelectionID.ToString() + "  and C.AssignToHistory='Yes')) and ";

                    else
                        strWhere = strWhere + " ((C.StaffID = @SelectionID and (C.History <> 'Yes' or C.History is null)) or (C.AssignToID = "
                            + intSelectionID.ToString() + " and C.StaffId<>C.AssignToID and C.AssignToID<>0 and (C.AssignToHistory <> 'Yes' or C.AssignToHistory is null))) and ";
                    // Without the StartDate column no ORDER BY is set, and the rows come back in
                    // no set order.
                    if (arrColumns.IndexOf("StartDate") >= 0)
                    {
                        strCommOrder = " Order By C.StartDate Desc ";
                    }
                    // In the Staff view the task-only query keeps tasks the person owns or is
                    // assigned. The access-right condition applies only when looking at someone
                    // else, matching the rule for communications above.
                    if (strFaxOrderBy.Length > 0)
                    {
                        strFaxOrderBy = strFaxOrderBy + " AND (T.StaffID = @SelectionID or T.AssignToID = @SelectionID)";
                        if (strPhoneOrderBy.Length > 0 && intSelectionID != intLogonUserID)
                            strFaxOrderBy = strFaxOrderBy + " AND (" + strPhoneOrderBy + ")";
                    }
                    // The UNION half gets the same scope. Its ORDER BY comes from strCommOrder,
                    // which is appended after the whole UNION at the end.
                    if (strEmailOrderBy.Length > 0)
                    {
                        strEmailOrderBy = strEmailOrderBy + " Where (T.StaffID = @SelectionID or T.AssignToID = @SelectionID)";
                        if (strPhoneOrderBy.Length > 0 && intSelectionID != intLogonUserID)
                            strEmailOrderBy = strEmailOrderBy + " AND " + strPhoneOrderBy;
                    }
                }
                else if (strIDType == "Client")
                {
                    // A Client row matches either a CommunicationDtl link to the client or its own
                    // ClientID. CLID reports the detail row's LinkID when it is non-zero and
                    // otherwise the communication's ClientID; LinkID 0 with ClientID 42 gives 42.
                    // A missing detail row also falls to ClientID, since a null LinkID makes the
                    // WHEN test not true.
                    strWhere = strWhere + " (CDtl.LinkID = @SelectionID or C.ClientID = @SelectionID) and ";
                    strGroup = ",CLID = CASE WHEN CDtl.LinkID <> 0 THEN CDtl.LinkID ELSE C.ClientID END";
                    // Only client-type links are joined. The join sits in strMailOrderBy, so at
                    // assembly it lands after all the other joins and just before Where.
                    strMailOrderBy = " Left Join CommunicationDtl CDtl on C.ID = CDtl.CommID and (CDtl.LinkType = 'Client/Prospects/Contacts' or CDtl.LinkType = 'Client Contact') ";
                    // Task rows for a client are matched on T.ClientID only. The comm-status
                    // filter is repeated against T.TaskStatus because the CS condition in strWhere
                    // belongs to the communication query, which the task-only query replaces.
                    if (strFaxOrderBy.Length > 0)
                    {
                        strFaxOrderBy = strFaxOrderBy + " AND T.ClientID =  " + intSelectionID.ToString();
                        if (strPhoneOrderBy.Length > 0)
                            strFaxOrderBy = strFaxOrderBy + " AND " + strPhoneOrderBy;
                        if (strCommStatus.Trim().Length > 0)
                        {
                            if (strCommStatus != "All")
                            {
                                if (strCommStatus == "Not Completed")
                                    strFaxOrderBy += " AND (T.TaskStatus != 'Completed' or T.TaskStatus is null) ";
                                else
                                    strFaxOrderBy = strFaxOrderBy + " AND T.TaskStatus = @CommStatus ";
                            }
                        }
                    }
                    if (arrColumns.IndexOf("StartDate") >= 0)
                    {
                        // The task-only query selects from Task T only, so it orders by the task
                        // column.
                        if (strFaxOrderBy.Length > 0)
                            strFaxOrderBy = strFaxOrderBy + " Order By T.StartDateTime Desc ";
                    }
                    // When tasks are unioned in, the ORDER BY goes on the task half at the very
                    // end, because it must follow the whole UNION. When they are not, it goes at
                    // the end of the communication query.
                    if (strEmailOrderBy.Length > 0)
                    {
                        // The UNION half applies the same client scope, task access-right and
                        // task-status filter as the task-only query.
                        strEmailOrderBy = strEmailOrderBy + " Where T.ClientID =  " + intSelectionID.ToString();
                        if (strPhoneOrderBy.Length > 0)
                            strEmailOrderBy = strEmailOrderBy + " AND " + strPhoneOrderBy;
                        if (strCommStatus.Trim().Length > 0)
                        {
                            if (strCommStatus != "All")
                            {
                                if (strCommStatus == "Not Completed")
                                    strEmailOrderBy += " AND (T.TaskStatus != 'Completed' or T.TaskStatus is null) ";
                                else
                                    strEmailOrderBy = strEmailOrderBy + " AND T.TaskStatus = @CommStatus ";
                            }
                        }
                        if (arrColumns.IndexOf("StartDate") >= 0)
                        {
                            strEmailOrderBy = strEmailOrderBy + " Order By C.StartDate Desc ";
                        }
                    }
                    else
                    {
                        if (arrColumns.IndexOf("StartDate") >= 0)
                        {
                            strCommOrder = " Order By C.StartDate Desc ";
                        }
                    }
                }
                else if (strIDType == "Job")
                {
                    // Job rows match through a detail link, the row's own JobID, or a detail row's
                    // JobID. CLID works as in the Client view, falling back to C.JobID.
                    strWhere = strWhere + " (CDtl.LinkID = @SelectionID or C.JobID = @SelectionID or CDtl.JobID = @SelectionID) and ";
                    strGroup = ",CLID = CASE WHEN CDtl.LinkID <> 0 THEN CDtl.LinkID ELSE C.JobID END";
                    // The join accepts Job and Job Contact links, plus client links whose detail
                    // row carries this job ID, written in as digits.
                    strMailOrderBy = " Left Join CommunicationDtl CDtl on C.ID = CDtl.CommID and ((CDtl.LinkType = 'Job' or CDtl.LinkType = 'Job Contact') or ((CDtl.LinkType "
                        + "= 'Client/Prospects/Contacts' or CDtl.LinkType = 'Client Contact') and CDtl.JobID = " + intSelectionID.ToString() + "))";
                    // As in the Client view, tasks are scoped on T.JobID, with the task
                    // access-right condition and the status filter repeated against T.TaskStatus.
                    if (strFaxOrderBy.Length > 0)
                    {
                        strFaxOrderBy = strFaxOrderBy + " AND T.JobID =  " + intSelectionID.ToString();
                        if (strPhoneOrderBy.Length > 0)
                            strFaxOrderBy = strFaxOrderBy + " AND " + strPhoneOrderBy;
                        if (strCommStatus.Trim().Length > 0)
                        {
                            if (strCommStatus != "All")
                            {
                                if (strCommStatus == "Not Completed")
                                    strFaxOrderBy += " AND (T.TaskStatus != 'Completed' or T.TaskStatus is null) ";
                                else
                                    strFaxOrderBy = strFaxOrderBy + " AND T.TaskStatus = @CommStatus ";
                            }
                        }
                    }
                    if (arrColumns.IndexOf("StartDate") >= 0)
                    {
                        if (strFaxOrderBy.Length > 0)
                            strFaxOrderBy = strFaxOrderBy + " Order By T.StartDateTime Desc ";
                    }

                    if (strEmailOrderBy.Length > 0)
                    {
                        strEmailOrderBy = strEmailOrderBy + " Where T.JobID =  " + intSelectionID.ToString();
                        if (strPhoneOrderBy.Length > 0)
                            strEmailOrderBy = strEmailOrderBy + " AND " + strPhoneOrderBy;
                        if (strCommStatus.Trim().Length > 0)
                        {
                            if (strCommStatus != "All")
                            {
                                if (strCommStatus == "Not Completed")
                                    strEmailOrderBy += " AND (T.TaskStatus != 'Completed' or T.TaskStatus is null) ";
                                else
                                    strEmailOrderBy = strEmailOrderBy + " AND T.TaskStatus = @CommStatus ";
                            }
                        }
                        if (arrColumns.IndexOf("StartDate") >= 0)
                            strEmailOrderBy = strEmailOrderBy + " Order By C.StartDate Desc ";
                    }
                    else
                    {
                        if (arrColumns.IndexOf("StartDate") >= 0)
                        {
                            strCommOrder = " Order By C.StartDate Desc ";
                        }
                    }
                }
                else if (strIDType == "Supplier")
                {
                    // Supplier rows follow the same pattern as Client rows, using Supplier and
                    // Supplier Contact links and falling back to C.SupplierID for CLID.
                    strWhere = strWhere + " (CDtl.LinkID = @SelectionID or C.SupplierID = @SelectionID) and ";
                    strGroup = ",CLID = CASE WHEN CDtl.LinkID <> 0 THEN CDtl.LinkID ELSE C.SupplierID END";
                    strMailOrderBy = " Left Join CommunicationDtl CDtl on C.ID = CDtl.CommID and (CDtl.LinkType = 'Supplier' or CDtl.LinkType = 'Supplier Contact') ";
                    if (strFaxOrderBy.Length > 0)
                    {
                        // Task rows for a supplier are matched on T.SupplierID, with the same
                        // access-right and status handling as the other views.
                        strFaxOrderBy = strFaxOrderBy + " AND T.SupplierID =  " + intSelectionID.ToString();
                        if (strPhoneOrderBy.Length > 0)
                            strFaxOrderBy = strFaxOrderBy + " AND " + strPhoneOrderBy;
                        if (strCommStatus.Trim().Length > 0)
                        {
                            if (strCommStatus != "All")
                            {
                                if (strCommStatus == "Not Completed")
                                    strFaxOrderBy += " AND (T.TaskStatus != 'Completed' or T.TaskStatus is null) ";
                                else
                                    strFaxOrderBy = strFaxOrderBy + " AND T.TaskStatus = @CommStatus ";
                            }
                        }
                    }
                    if (arrColumns.IndexOf("StartDate") >= 0)
                    {
                        if (strFaxOrderBy.Length > 0)
                            strFaxOrderBy = strFaxOrderBy + " Order By T.StartDateTime Desc ";
                    }

                    if (strEmailOrderBy.Length > 0)
                    {
                        strEmailOrderBy = strEmailOrderBy + " Where T.SupplierID =  " + intSelectionID.ToString();
                        if (strPhoneOrderBy.Length > 0)
                            strEmailOrderBy = strEmailOrderBy + " AND " + strPhoneOrderBy;
                        if (strCommStatus.Trim().Length > 0)
                        {
                            if (strCommStatus != "All")
                            {
                                if (strCommStatus == "Not Completed")
                                    strEmailOrderBy += " AND (T.TaskStatus != 'Completed' or T.TaskStatus is null) ";
                                else
                                    strEmailOrderBy = strEmailOrderBy + " AND T.TaskStatus = @CommStatus ";
                            }
                        }

                        if (arrColumns.IndexOf("StartDate") >= 0)
                            strEmailOrderBy = strEmailOrderBy + " Order By C.StartDate Desc ";
                    }
                    else
                    {
                        if (arrColumns.IndexOf("StartDate") >= 0)
                        {
                            strCommOrder = " Order By C.StartDate Desc ";
                        }
                    }
                }
                else
                {
                    // Any other view, such as Campaign or Communications History, adds no
                    // selection scope here, so its rows are limited by the filters above and the
                    // campaign filter at the end.
                    if (arrColumns.IndexOf("StartDate") >= 0)
                    {
                        strCommOrder = " Order By C.StartDate Desc ";
                    }
                }
            }
            DataTable tblRelate = new DataTable();

            strTaskOrderBy = "";

            // The communication select starts with the same fixed columns, in the same order, as
            // the task UNION half. A change to either list needs the same change to the other for
            // the UNION to line up.
            strOtherOrderBy = "SELECT  C.ID, C.StaffID, C.ClientID, C.JobID,  C.CampaignID, C.CampaignValue,C.StartDate as SDate, C.SupplierID, C.MessageID, C.Direction, C.Priority, C.HasAttachment, C.CommType, ";

            // ReadFlag1 shows the assignee's own read flag when a row written by one person is
            // assigned to another. In the Staff view that other person is the selected staff
            // member; elsewhere it is the logged-on user. With StaffID 3 and AssignToID 5, viewing
            // staff 5 gives AssignToReadFlag, and viewing staff 3 gives ReadFlag.
            if (strIDType == "Staff")
            {
                strOtherOrderBy = strOtherOrderBy + "C.Completed as Completed1, C.ToAddress AS ToAddress1, C.Status, ";
                strOtherOrderBy = strOtherOrderBy + "ReadFlag1 = CASE WHEN C.StaffID <> C.AssignToID and C.AssignToID = " + intSelectionID.ToString() + " THEN C.AssignToReadFlag ELSE C.ReadFlag END, ";
            }
            else
            {
                strOtherOrderBy = strOtherOrderBy + "C.Completed as Completed1, C.ToAddress AS ToAddress1, C.Status, ";
                strOtherOrderBy = strOtherOrderBy + "ReadFlag1 = CASE WHEN C.StaffID <> C.AssignToID and C.AssignToID = " + intLogonUserID.ToString() + " THEN C.AssignToReadFlag ELSE C.ReadFlag END, ";
            }
            if (arrColumns.IndexOf("CommType1") >= 0)
            {
                strOtherOrderBy = strOtherOrderBy + "C.CommType as CommType1, ";
            }
            if (arrColumns.IndexOf("StartDate") >= 0)
            {
                strOtherOrderBy = strOtherOrderBy + "C.StartDate, ";
            }
            if (arrColumns.IndexOf("Contact") >= 0)
            {
                strOtherOrderBy = strOtherOrderBy + "C.Contact, ";
            }
            if (arrColumns.IndexOf("CreatedByName") >= 0)
            {
                strOtherOrderBy = strOtherOrderBy + "CB.Name as CreatedByName, ";
                strTaskOrderBy = strTaskOrderBy + " Left Join Staff CB on C.CreatedBy = CB.ID ";
            }
            if (arrColumns.IndexOf("MailSize") >= 0)
            {
                strOtherOrderBy = strOtherOrderBy + "C.MailSize, ";
            }
            if (arrColumns.IndexOf("Published") >= 0)
            {
                strOtherOrderBy = strOtherOrderBy + "C.Published, ";
            }
            if (arrColumns.IndexOf("Subject") >= 0)
            {
                strOtherOrderBy = strOtherOrderBy + "C.Subject, ";
            }
            if (arrColumns.IndexOf("EndDate") >= 0)
            {
                strOtherOrderBy = strOtherOrderBy + "C.EndDate, ";
            }
            if (arrColumns.IndexOf("FromAddress") >= 0)
            {
                strOtherOrderBy = strOtherOrderBy + "C.FromAddress, ";
            }
            if (arrColumns.IndexOf("ToAddress") >= 0)
            {
                strOtherOrderBy = strOtherOrderBy + "C.ToAddress, ";
            }
            if (arrColumns.IndexOf("CCAddress") >= 0)
            {
                strOtherOrderBy = strOtherOrderBy + "C.CCAddress, ";
            }
            if (arrColumns.IndexOf("BCCAddress") >= 0)
            {
                strOtherOrderBy = strOtherOrderBy + "C.BCCAddress, ";
            }
            if (arrColumns.IndexOf("ReadFlag") >= 0)
            {
                strOtherOrderBy = strOtherOrderBy + "C.ReadFlag, ";
            }
            if (arrColumns.IndexOf("DocumentFile") >= 0)
            {
                strOtherOrderBy = strOtherOrderBy + "C.DocumentFile, ";
            }
            if (arrColumns.IndexOf("Stage") >= 0)
            {
                strOtherOrderBy = strOtherOrderBy + "C.Stage, ";
            }
            if (arrColumns.IndexOf("Weighting") >= 0)
            {
                strOtherOrderBy = strOtherOrderBy + "C.Weighting, ";
            }
            if (arrColumns.IndexOf("CallType") >= 0)
            {
                strOtherOrderBy = strOtherOrderBy + "CT.Description as CallType, ";
            }
            // The CommType join is always present because the Private conditions in strWhere test
            // CT.Description even when the CallType column is not shown.
            strTaskOrderBy = strTaskOrderBy + " Left Join CommType CT on C.CallTypeID = CT.ID ";

            if (arrColumns.IndexOf("Completed") >= 0)
            {
                strOtherOrderBy = strOtherOrderBy + "C.Completed, ";
            }
            if (arrColumns.IndexOf("CompletedOn") >= 0)
            {
                strOtherOrderBy = strOtherOrderBy + "C.CompletedOn, ";
            }
            if (arrColumns.IndexOf("OtherRef") >= 0)
            {
                strOtherOrderBy = strOtherOrderBy + "C.OtherRef, ";
            }
            if (arrColumns.IndexOf("CallNumber") >= 0)
            {
                strOtherOrderBy = strOtherOrderBy + "C.CallNumber, ";
            }
            if (arrColumns.IndexOf("CallBackNumber") >= 0)
            {
                strOtherOrderBy = strOtherOrderBy + "C.CallBackNumber, ";
            }
            if (arrColumns.IndexOf("StaffName") >= 0)
            {
                strOtherOrderBy = strOtherOrderBy + "S.Name as StaffName, ";
            }
            if (arrColumns.IndexOf("ClientName") >= 0)
            {
                strOtherOrderBy = strOtherOrderBy + "NCL.Name as ClientName, ";
                strTaskOrderBy = strTaskOrderBy + " Left Join Client CL on C.ClientID = CL.ID ";
                strTaskOrderBy = strTaskOrderBy + " Left Join Name NCL on NCL.ID = CL.NameID ";
            }
            if (arrColumns.IndexOf("JobName") >= 0)
            {
                strOtherOrderBy = strOtherOrderBy + "J.Name as JobName, ";
                strTaskOrderBy = strTaskOrderBy + " Left Join Job J on C.JobID = J.ID ";
            }
            if (arrColumns.IndexOf("CampaignName") >= 0)
            {
                strOtherOrderBy = strOtherOrderBy + "CA.CampName as CampaignName, ";
                strTaskOrderBy = strTaskOrderBy + " Left Join Campaign CA on C.CampaignID = CA.ID ";
            }
            strOtherOrderBy = strOtherOrderBy + "CS.Description as CommStatus, ";
            // The CommStatus join is always present: CommStatus is a fixed column, and the
            // comm-status filter in strWhere reads CS.
            strTaskOrderBy = strTaskOrderBy + " Left Join CommStatus CS on C.StatusID = CS.ID ";
            if (arrColumns.IndexOf("AssignToStaff") >= 0)
            {
                strOtherOrderBy = strOtherOrderBy + "AT.Name as AssignToStaff, ";
                strTaskOrderBy = strTaskOrderBy + " Left Join Staff AT on C.AssignToID = AT.ID ";
            }
            if (arrColumns.IndexOf("SupplierName") >= 0)
            {
                strOtherOrderBy = strOtherOrderBy + "NSP.Name as SupplierName, ";
                strTaskOrderBy = strTaskOrderBy + " Left Join Supplier SP on C.SupplierID = SP.ID ";
                strTaskOrderBy = strTaskOrderBy + " Left Join Name NSP on NSP.ID = SP.NameID ";
            }
            // Constant values keep the columns lined up with the task half, which selects
            // T.TaskRemind and T.RemindTime under the same tests.
            if (arrColumns.IndexOf("TaskRemind") >= 0)
            {
                strOtherOrderBy = strOtherOrderBy + "'No' as TaskRemind, ";
            }
            if (arrColumns.IndexOf("RemindTime") >= 0)
            {
                strOtherOrderBy = strOtherOrderBy + "null as RemindTime, ";
            }
            // Staff and Department are always joined, because Department is a fixed column here
            // and the All Communications department filter reads D.
            strTaskOrderBy = strTaskOrderBy + " Left Join Staff S on C.StaffID = S.ID ";
            strOtherOrderBy = strOtherOrderBy + "D.Description as Department, ";
            strTaskOrderBy = strTaskOrderBy + " Left Join Department D on S.DeptID = D.ID ";

            // The campaign filter always closes the WHERE, and strCommOrder follows it at the end.
            // The data-mine page shows campaign communications that have detail links, and other
            // pages show those without links. A campaign ID of 0 therefore returns no
            // communications.
            if (boolDataMinePage)
                strWhere += " (C.ID in (Select Distinct CommID from CommunicationDtl) and (C.CampaignID=@CampID)and (C.CampaignID<> 0)) ";
            else
                strWhere += " (C.ID not in (Select Distinct CommID from CommunicationDtl) and (C.CampaignID=@CampID)and (C.CampaignID<> 0)) ";

            // The trailing comma is removed the same way as in the task lists.
            strOtherOrderBy = strOtherOrderBy.Trim();
            strOtherOrderBy = strOtherOrderBy.Substring(0, strOtherOrderBy.Length - 1);


            // strGroup begins with a comma, so appended right after the trimmed list it adds CLID
            // as the last column. It is empty outside the Client, Job and Supplier views.
            strOtherOrderBy = strOtherOrderBy + " " + strGroup + " From Communication C " + strTaskOrderBy;
           
            // The order of assembly is select list, lookup joins, then the CommunicationDtl join
            // if there is one, then Where and the accumulated conditions.
            strSQL = strOtherOrderBy + strMailOrderBy + " Where " + strWhere;
            strOtherOrderBy = "";
            strTaskOrderBy = "";
            // Trimming first lets the check see the real last three characters; a trailing "and"
            // is cut so the text does not end in a dangling AND.
            strSQL = strSQL.Trim();
            int intStrSQLLen = strSQL.Length;
            if (strSQL.Substring(intStrSQLLen - 3, 3) == "and")
                strSQL = strSQL.Substring(0, strSQL.Length - 3);

            // The task-only query, when present in the Staff, Client, Job, Supplier or All
            // Communications view, replaces the communication query. Otherwise the
            // task UNION is appended, which is why it begins with " UNION".
            if (strFaxOrderBy.Length > 0 && (strIDType == "Staff" || strIDType == "Client" || strIDType == "Job" || strIDType == "Supplier" || strIDType == "All Communications"))
            {
                strSQL = strFaxOrderBy;
            }
            else 
            {
                // The UNION half, if any, follows the communication WHERE, and strCommOrder comes
                // last. In the Client, Job and Supplier views strCommOrder stays empty when the
                // UNION half carries its own ORDER BY, so only one ORDER BY closes the text.
                if(strEmailOrderBy.Length > 0)
                    strSQL +=  strEmailOrderBy;
                strSQL += strCommOrder;
            }
            try
            {
                SqlDataAdapter objDesRcc = new SqlDataAdapter();
                // The connection is closed first. SqlDataAdapter.Fill opens a closed connection
                // itself and closes it again afterwards, leaving it closed.
                if (objConnection.State != ConnectionState.Closed)
                    objConnection.Close();
                objDesRcc.SelectCommand = new SqlCommand(strSQL, objConnection);
                // Allows the query up to 300 seconds, five minutes, before timing out.
                objDesRcc.SelectCommand.CommandTimeout = 300;
                // @SelectionID is left out in the All Communications view, whose text has no such
                // placeholder. The other parameters are added whether or not the text uses them.
                // Any placeholder the text does use must have a matching parameter here.
                if (strIDType != "All Communications")
                {
                    objDesRcc.SelectCommand.Parameters.Add(new SqlParameter("@SelectionID", SqlDbType.Int));
                    objDesRcc.SelectCommand.Parameters["@SelectionID"].Value = intSelectionID;
                }
                objDesRcc.SelectCommand.Parameters.Add(new SqlParameter("@CampID", SqlDbType.Int));
                objDesRcc.SelectCommand.Parameters["@CampID"].Value = intCampaignID;
                // The item parameters carry the parsed names without their quotes, one per entry
                // in lstCommTypes, named to match the placeholders built at the start.
                objDesRcc.SelectCommand.Parameters.AddWithValue("@CommType", strCommType.Trim());
                for (int i = 0; i < lstCommTypes.Count; i++)
                    objDesRcc.SelectCommand.Parameters.AddWithValue("@CommTypeItem" + i.ToString(), lstCommTypes[i]);
                objDesRcc.SelectCommand.Parameters.AddWithValue("@Direction", strDirection.Trim());
                objDesRcc.SelectCommand.Parameters.AddWithValue("@Status", strStatus.Trim());
                objDesRcc.SelectCommand.Parameters.AddWithValue("@CommStatus", strCommStatus.Trim());
                // A null department is passed as an empty string.
                objDesRcc.SelectCommand.Parameters.AddWithValue("@CommDept", (strCommDept ?? "").Trim());

                objDesRcc.Fill(tblRelate);
            }
            catch (SqlException errRelate)
            {
                // Only SQL errors are caught: the message is shown in a dialog and kept in
                // strErrMsg, and strErrType is set to "System". tblRelate is returned either way,
                // so strErrType and strErrMsg are what set a failure apart from an empty result.
                strErrMsg = errRelate.Message.ToString();
                MessageBox.Show(strErrMsg);
                strErrType = "System";
            }
            return tblRelate;
        }

        /// <summary>
        /// Splits a comma-separated list of SQL string literals into their values. Quotes switch
        /// between inside and outside a literal. Inside, characters are copied as they are, and a
        /// doubled quote gives one quote. Outside, a comma ends an item, whitespace is dropped, and
        /// an N or n just before a quote is skipped as the literal prefix. Example: "'Email',
        /// N'O''Brien'" gives Email and O'Brien.
        /// </summary>
        private static List<string> SplitCommTypeLiteralList(string strList)
        {
            List<string> values = new List<string>();
            StringBuilder current = new StringBuilder();
            bool inQuotes = false;
            for (int i = 0; i < strList.Length; i++)
            {
                char c = strList[i];
                if (c == '\'')
                {
                    // Only inside a literal does a doubled quote mean one quote character.
                    // Outside, each quote just opens or closes a literal, so '' there yields an
                    // empty value.
                    if (inQuotes && i + 1 < strList.Length && strList[i + 1] == '\'')
                    {
                        current.Append('\'');
                        i++;
                    }
                    else
                        inQuotes = !inQuotes;
                }
                else if (inQuotes)
                    current.Append(c);
                else if (c == ',')
                {
                    // A comma outside quotes closes the item even when it is empty, so "'A',,'B'"
                    // gives A, an empty item and B. Setting Length to 0 clears the builder for the
                    // next item.
                    values.Add(current.ToString());
                    current.Length = 0;
                }
                else if ((c == 'N' || c == 'n') && i + 1 < strList.Length && strList[i + 1] == '\'')
                    continue;
                else if (!char.IsWhiteSpace(c))
                    current.Append(c);
            }
            // The last item is added after the loop, so the result always has at least one entry;
            // an empty input gives a single empty string.
            values.Add(current.ToString());
            return values;
        }
    }
}
