/*
 * Builds and runs one SQL query that returns communication body text (ID, BodyText, SDate) for a
 * chosen staff member, client, job, supplier, campaign or all records, and loads it into a
 * DataTable. The method reads filter settings held in shared fields of the partial class (comm
 * type, direction, status, comm status, department, history flag and the visible-column list
 * arrColumns) and adds a clause for each one that is set. The query is put together from string
 * pieces: a list of "... and " clauses on Communication C, an optional UNION tail over Task T, or
 * a Task-only query for task-like types that replaces the communication query outright.
 * Access-rights SQL from GetAccessRightSQL and GetTaskAccessRightSQL is spliced in, and most
 * filter values are passed as command parameters. The method also writes strSQL and intOwnerID,
 * and sets strErrMsg and strErrType on a SQL error.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace VelroZo
{
	public partial class Communication
	{
        /// <summary>
        /// strIDType picks the kind of selection ("All Communications", "Staff", "Client", "Job",
        /// "Supplier", "Campaign" or "Communications History"), and intSelectionID is that record's
        /// ID. intLogonUserID drives the privacy and access clauses. boolTaskTableAlso adds the
        /// task UNION only when no comm type is set. intCampaignID always filters C.CampaignID, and
        /// boolDataMinePage chooses whether rows must have CommunicationDtl entries or must have
        /// none.
        /// </summary>
        public DataTable FetchBodyText(string strIDType, int intSelectionID, int intLogonUserID,
                                       bool boolTaskTableAlso, int intCampaignID, bool boolDataMinePage)
        {
            // strWhere collects clauses that each end in " and ". Despite its name, strOrder holds
            // the UNION task query. strCommOrder holds the ORDER BY for the plain communication
            // query, and strFromTask holds a standalone task query. strAnd is reused first for the
            // access clause and then for the CommunicationDtl join.
            string strWhere = "";
            string strTaskStatus = "";
            string strAccessSQL = "";
            string strFromTask = "";
            string strTaskFields = "";
            string strTaskFromLeftJoin = "";
            string strAnd = "";
            string strOrder = "";
            string strCommOrder = "";
            // Shared field; once the method returns it holds the SQL text that was run.
            strSQL = "";
            intOwnerID = intSelectionID;
            // This writes the shared field, so "All Communications" acts as no type filter and the
            // field stays "" after the call. The department filter further down depends on this
            // empty value.
            if (strCommType == "All Communications")
            {
                strCommType = "";
            }
            // When a type is set, the communication query filters on it and the task UNION is
            // skipped, because the UNION is only built in the else branch.
            if (strCommType.Trim().Length > 0)
            {
                strWhere = "C.CommType = @CommType and ";
            }
            else
            {
                if (boolTaskTableAlso == true)
                {
                    // Get Task SQL 
                    strTaskFields = " UNION Select T.ID, cast(T.TaskNotes as varchar(8000)) as BodyText, T.StartDateTime as SDate, ";
                    // Joins are added only for columns that arrColumns lists. CommType CT and
                    // Staff S are always joined, and S comes before Department because that join
                    // reads S.DeptID.
                    if (arrColumns.IndexOf("CreatedByName") >= 0)
                    {
                        strTaskFromLeftJoin += " Left Join Staff CB on T.CreatedBy = CB.ID ";
                    }
                    strTaskFromLeftJoin += " Left Join CommType CT on T.CallTypeID = CT.ID ";
                    if (arrColumns.IndexOf("ClientName") >= 0)
                    {
                        strTaskFromLeftJoin += " Left Join Client CL on T.ClientID = CL.ID ";
                        strTaskFromLeftJoin += " Left Join Name NCL on NCL.ID = CL.NameID ";
                    }
                    if (arrColumns.IndexOf("JobName") >= 0)
                    {
                        strTaskFromLeftJoin += " Left Join Job J on T.JobID = J.ID ";
                    }
                    if (arrColumns.IndexOf("AssignToStaff") >= 0)
                    {
                        strTaskFromLeftJoin += " Left Join Staff SA on T.AssignToID = SA.ID ";
                    }
                    if (arrColumns.IndexOf("SupplierName") >= 0)
                    {
                        strTaskFromLeftJoin += " Left Join Supplier SP on T.SupplierID = SP.ID ";
                        strTaskFromLeftJoin += " Left Join Name NSP on NSP.ID = SP.NameID ";
                    }
                    strTaskFromLeftJoin += " Left Join Staff S on T.StaffID = S.ID ";
                    if (arrColumns.IndexOf("Department") >= 0)
                    {
                        strTaskFromLeftJoin += " Left Join Department D on S.DeptID = D.ID ";
                    }
                    // Trim and dropping the last character remove the trailing comma from the
                    // select list and the leading space. For example, " UNION Select ...,
                    // T.StartDateTime as SDate, " becomes "UNION Select ..., T.StartDateTime as
                    // SDate".
                    strTaskFields = strTaskFields.Trim();
                    strTaskFields = strTaskFields.Substring(0, strTaskFields.Length - 1);
                    strAccessSQL = GetTaskAccessRightSQL(intLogonUserID);
                    // The parentheses let the access text follow " Where " or " AND " without its
                    // own OR terms mixing with the clauses around it.
                    if (strAccessSQL != "")
                        strAccessSQL = "(" + strAccessSQL + ")";
                    // strOrder now holds the full UNION tail (select list, From Task T and joins)
                    // with no WHERE yet; the branches below add one. The two scratch strings are
                    // cleared so they can be reused for the communication query.
                    strOrder = strTaskFields + " From Task T " + strTaskFromLeftJoin;
                    strTaskFields = "";
                    strTaskFromLeftJoin = "";
                }
            }
            // For task-like types, this builds a standalone query on Task T filtered by TaskType.
            // Because it replaces the communication query at the end, the communication WHERE
            // built below does not change the result for these types.
            if ((strCommType == "Task") || (strCommType == "Event") || (strCommType == "Meeting"))
            {
                strTaskFields = " Select " +
                                " T.ID, cast(T.TaskNotes as varchar(8000)) as BodyText, T.StartDateTime as SDate, ";
                if (arrColumns.IndexOf("CreatedByName") >= 0)
                {
                    strTaskFromLeftJoin += " Left Join Staff CB on T.CreatedBy = CB.ID ";
                }
                strTaskFromLeftJoin += " Left Join CommType CT on T.CallTypeID = CT.ID ";
                if (arrColumns.IndexOf("ClientName") >= 0)
                {
                    strTaskFromLeftJoin += " Left Join Client CL on T.ClientID = CL.ID ";
                    strTaskFromLeftJoin += " Left Join Name NCL on NCL.ID = CL.NameID ";
                }
                if (arrColumns.IndexOf("JobName") >= 0)
                {
                    strTaskFromLeftJoin += " Left Join Job J on T.JobID = J.ID ";
                }
                if (arrColumns.IndexOf("AssignToStaff") >= 0)
                {
                    strTaskFromLeftJoin += " Left Join Staff SA on T.AssignToID = SA.ID ";
                }
                if (arrColumns.IndexOf("SupplierName") >= 0)
                {
                    strTaskFromLeftJoin += " Left Join Supplier SP on T.SupplierID = SP.ID ";
                    strTaskFromLeftJoin += " Left Join Name NSP on NSP.ID = SP.NameID ";
                }
                strTaskFromLeftJoin += " Left Join Staff S on T.StaffID = S.ID ";
                if (arrColumns.IndexOf("Department") >= 0)
                {
                    strTaskFromLeftJoin += " Left Join Department D on S.DeptID = D.ID ";
                }
                strTaskFields = strTaskFields.Trim();
                strTaskFields = strTaskFields.Substring(0, strTaskFields.Length - 1);
                strAccessSQL = GetTaskAccessRightSQL(intLogonUserID);
                // strCommType is inserted here as a quoted literal; it can only be Task, Event or
                // Meeting at this point. The access text is not wrapped here: some later branches
                // add parentheses and others append it as it is.
                strFromTask = strTaskFields + " From Task T " + strTaskFromLeftJoin + " WHERE T.TaskType = '" +
                              strCommType + "'";
                // The chained assignment clears all three strings.
                strAnd = strTaskFields = strTaskFromLeftJoin = "";
            }
            if (strDirection.Trim().Length > 0)
                strWhere = strWhere + "C.Direction = @Direction and ";
            if (strStatus.Trim().Length > 0)
            {
                // "Sent" also matches rows whose status is empty, so the clause becomes C.Status
                // in ('','Sent'), with the value written inline instead of using @Status.
                if (strStatus == "Sent")
                    strWhere = strWhere + "C.Status in ('','" + strStatus.Trim() + "') and ";
                else
                    strWhere = strWhere + "C.Status = @Status and ";
            }
            if (strCommStatus.Trim().Length > 0)
            {
                // An empty value or "All" adds nothing. "Not Completed" keeps rows whose
                // CommStatus description is anything other than Completed, plus rows with no
                // status at all (a null from the left join on CS).
                if (strCommStatus != "All")
                {
                    if (strCommStatus == "Not Completed")
                        strWhere = strWhere + "(CS.Description != 'Completed' or CS.Description is null) and ";
                    else
                        strWhere = strWhere + "CS.Description = @CommStatus and ";
                }
            }
            if (strIDType == "All Communications")
            {
                // The "ALL" check ignores case. The department filter applies only when no comm
                // type is set, and it relies on D, which is always joined to the communication
                // query.
                if ((strCommDept.Trim().ToUpper() != "ALL") && (strCommDept.Trim() != ""))
                {
                    // Added to make selection by department
                    if (strCommType == "")
                        strWhere = strWhere + "D.Description=@CommDept and ";
                }
                // For "All Communications", access rights attach to the task queries. strOrder has
                // no WHERE yet, so this clause starts one, and no later branch adds another
                // because they all run only for other selection types.
                if ((strFromTask.Length > 0) && (strAccessSQL.Length > 0))
                    strFromTask = strFromTask + " AND (" + strAccessSQL + ")";
                if ((strOrder.Length > 0) && (strAccessSQL.Length > 0))
                    strOrder = strOrder + " Where " + strAccessSQL;
            }

            if ((strIDType == "Campaign") || (strIDType == "Client") || (strIDType == "Job") ||
                (strIDType == "Supplier") || (strIDType == "All Communications"))
            {
                // Privacy rule: the caller sees their own rows, other people's rows whose type is
                // not 'Private', and rows with no type. For example, with caller 7, a 'Private'
                // row with StaffID 9 is dropped, while a 'Private' row with StaffID 7 is kept.
                strWhere = strWhere + "((C.StaffID = " + intLogonUserID.ToString() + " ) or (C.StaffID <> " +
                           intLogonUserID.ToString() + " and CT.Description <> 'Private') or CT.Description is null) and ";
            }

            // When viewing another staff member's page, private rows are hidden whoever created
            // them.
            if ((strIDType == "Staff") && (intSelectionID != intLogonUserID))
            {
                strWhere += "(CT.Description <> 'Private' or CT.Description is null) and ";
            }

            if ((strIDType == "All Communications") || (strIDType == "Communications History"))
            {
                // With boolHistory set, this shows archived rows where the assignee has also
                // archived, there is no assignee (0), or the row is self-assigned. Without it,
                // this shows rows that are not archived, or rows assigned to someone else who has
                // not archived them yet.
                if (boolHistory == true)
                    strWhere += "C.History = 'Yes' and (C.AssignToHistory = 'Yes' or C.AssignToID=0 or C.AssignToID=C.StaffID)  and ";
                else
                    strWhere += " ((C.History <> 'Yes' or C.History is null) or (C.StaffID<>C.AssignToID and C.AssignToID<>0 and ( C.AssignToHistory <> 'Yes' or C.AssignToHistory is null))) and ";
            }
            // Viewing your own staff page skips the general access clause. Every other case
            // appends GetAccessRightSQL's text when it is non-blank.
            if ((strIDType == "Staff") && (intSelectionID == intLogonUserID))
            {
            }
            else
            {
                strAnd = GetAccessRightSQL(intLogonUserID);
                if (strAnd.Trim().Length > 0)
                {
                    strWhere = strWhere + strAnd + " and ";
                    // strAnd is cleared so it can carry the CommunicationDtl join later without
                    // repeating the access clause.
                    strAnd = "";
                }
            }
            if (strIDType != "All Communications")
            {
                // For Staff, a row counts when the selected person created it (StaffID) or it is
                // assigned to them. The assignee ID is written inline, but it is the same value as
                // @SelectionID.
                if (strIDType == "Staff")
                {
                    if (boolHistory == true)
                        strWhere = strWhere + " ((C.StaffID = @SelectionID and C.History='Yes') or (C.AssignToID = " +
                                   intSelectionID.ToString() + "  and C.AssignToHistory='Yes')) and ";
                    else
                        strWhere = strWhere + " ((C.StaffID = @SelectionID and (C.History <> 'Yes' or C.History is null)) or (C.AssignToID = " +
                                   intSelectionID.ToString() +
                                   " and C.StaffId<>C.AssignToID and C.AssignToID<>0 and (C.AssignToHistory <> 'Yes' or C.AssignToHistory is null))) and ";
                    // SDate is the shared alias, so this ORDER BY works both for the plain query
                    // and after the UNION.
                    if (arrColumns.IndexOf("StartDate") >= 0)
                    {
                        strCommOrder = " Order By SDate Desc ";
                    }
                    // The task-only query keeps tasks the selected staff member owns or is
                    // assigned to. The task access clause is added only when viewing someone else.
                    if (strFromTask.Length > 0)
                    {
                        strFromTask = strFromTask + " AND (T.StaffID = @SelectionID or T.AssignToID = @SelectionID)";
                        if ((strAccessSQL.Length > 0) && (intSelectionID != intLogonUserID))
                            strFromTask = strFromTask + " AND (" + strAccessSQL + ")";
                    }
                    // The UNION tail gets its first WHERE here. It needs no ORDER BY of its own,
                    // because strCommOrder is appended after it when the query is assembled.
                    if (strOrder.Length > 0)
                    {
                        strOrder = strOrder + " Where (T.StaffID = @SelectionID or T.AssignToID = @SelectionID)";
                        if ((strAccessSQL.Length > 0) && (intSelectionID != intLogonUserID))
                            strOrder = strOrder + " AND " + strAccessSQL;
                    }
                }
                else if (strIDType == "Client")
                {
                    // Added to include client with contact link
                    strWhere += " (CDtl.LinkID = @SelectionID or C.ClientID = @SelectionID) and ";
                    // strAnd now holds a join that is placed between the other joins and the
                    // WHERE, so communications linked to the client through detail rows count as
                    // well as those with a direct ClientID.
                    strAnd = " Left Join CommunicationDtl CDtl on C.ID = CDtl.CommID and (CDtl.LinkType = 'Client/Prospects/Contacts' or CDtl.LinkType = 'Client Contact') ";
                    if (strFromTask.Length > 0)
                    {
                        // The client ID is written inline as integer text. The comm-status filter
                        // is repeated against T.TaskStatus because tasks have no CommStatus join.
                        strFromTask = strFromTask + " AND T.ClientID =  " + intSelectionID.ToString();
                        if (strAccessSQL.Length > 0)
                            strFromTask = strFromTask + " AND " + strAccessSQL;
                        if (strCommStatus.Trim().Length > 0)
                        {
                            if (strCommStatus != "All")
                            {
                                if (strCommStatus == "Not Completed")
                                    strFromTask += " AND (T.TaskStatus != 'Completed' or T.TaskStatus is null) ";
                                else
                                    strFromTask = strFromTask + " AND T.TaskStatus = @CommStatus ";
                            }
                        }
                    }
                    // The task-only query is not a UNION, so it can order by its own column.
                    if (arrColumns.IndexOf("StartDate") >= 0)
                    {
                        if (strFromTask.Length > 0)
                            strFromTask += " Order By T.StartDateTime Desc ";
                    }
                    // When tasks are unioned, the ordering goes at the end of the task part so it
                    // comes after the UNION. Otherwise it goes at the end of the communication query.
                    if (strOrder.Length > 0)
                    {
                        // The UNION tail gets the same client, access and task-status filters as
                        // the task-only query above.
                        strOrder = strOrder + " Where T.ClientID =  " + intSelectionID.ToString();
                        if (strAccessSQL.Length > 0)
                            strOrder = strOrder + " AND " + strAccessSQL;
                        if (strCommStatus.Trim().Length > 0)
                        {
                            if (strCommStatus != "All")
                            {
                                if (strCommStatus == "Not Completed")
                                    strOrder += " AND (T.TaskStatus != 'Completed' or T.TaskStatus is null) ";
                                else
                                    strOrder = strOrder + " AND T.TaskStatus = @CommStatus ";
                            }
                        }

                        // A UNION is ordered only by a name it selects: SDate, the alias of
                        // C.StartDate and T.StartDateTime.
                        if (arrColumns.IndexOf("StartDate") >= 0)
                        {
                            strOrder += " Order By SDate Desc ";
                        }
                    }
                    else
                    {
                        // Without a UNION, ordering uses C.StartDate directly.
                        if (arrColumns.IndexOf("StartDate") >= 0)
                        {
                            strCommOrder = " Order By C.StartDate Desc ";
                        }
                    }
                }
                else if (strIDType == "Job")
                {
                    // Added to include job with contact link
                    strWhere += " (CDtl.LinkID = @SelectionID or C.JobID = @SelectionID or CDtl.JobID = @SelectionID) and ";
                    // The job join accepts detail rows of job link types, or client-contact rows
                    // tagged with this job ID. The WHERE clause then matches on CDtl.LinkID,
                    // C.JobID or CDtl.JobID.
                    strAnd = " Left Join CommunicationDtl CDtl on C.ID = CDtl.CommID and ((CDtl.LinkType = 'Job' or CDtl.LinkType = 'Job Contact') or ((CDtl.LinkType = 'Client/Prospects/Contacts' or CDtl.LinkType = 'Client Contact') and CDtl.JobID = " +
                             intSelectionID.ToString() + "))";
                    // Works like the client branch, filtering tasks on T.JobID.
                    if (strFromTask.Length > 0)
                    {
                        strFromTask = strFromTask + " AND T.JobID =  " + intSelectionID.ToString();
                        if (strAccessSQL.Length > 0)
                            strFromTask = strFromTask + " AND " + strAccessSQL;
                        if (strCommStatus.Trim().Length > 0)
                        {
                            if (strCommStatus != "All")
                            {
                                if (strCommStatus == "Not Completed")
                                    strFromTask += " AND (T.TaskStatus != 'Completed' or T.TaskStatus is null) ";
                                else
                                    strFromTask = strFromTask + " AND T.TaskStatus = @CommStatus ";
                            }
                        }
                    }
                    if (arrColumns.IndexOf("StartDate") >= 0)
                    {
                        if (strFromTask.Length > 0)
                            strFromTask += " Order By T.StartDateTime Desc ";
                    }
                    if (strOrder.Length > 0)
                    {
                        strOrder = strOrder + " Where T.JobID =  " + intSelectionID.ToString();
                        if (strAccessSQL.Length > 0)
                            strOrder = strOrder + " AND " + strAccessSQL;
                        if (strCommStatus.Trim().Length > 0)
                        {
                            if (strCommStatus != "All")
                            {
                                if (strCommStatus == "Not Completed")
                                    strOrder += " AND (T.TaskStatus != 'Completed' or T.TaskStatus is null) ";
                                else
                                    strOrder = strOrder + " AND T.TaskStatus = @CommStatus ";
                            }
                        }
                        if (arrColumns.IndexOf("StartDate") >= 0)
                        {
                            strOrder += " Order By SDate Desc ";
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
                else if (strIDType == "Supplier")
                {
                    // Added to include Supplier with contact link
                    strWhere += " (CDtl.LinkID = @SelectionID or C.SupplierID = @SelectionID) and ";
                    // Works like the client branch, using the supplier link types and
                    // T.SupplierID.
                    strAnd = " Left Join CommunicationDtl CDtl on C.ID = CDtl.CommID and (CDtl.LinkType = 'Supplier' or CDtl.LinkType = 'Supplier Contact') ";
                    if (strFromTask.Length > 0)
                    {
                        strFromTask = strFromTask + " AND T.SupplierID =  " + intSelectionID.ToString();
                        if (strAccessSQL.Length > 0)
                            strFromTask = strFromTask + " AND " + strAccessSQL;
                        if (strCommStatus.Trim().Length > 0)
                        {
                            if (strCommStatus != "All")
                            {
                                if (strCommStatus == "Not Completed")
                                    strFromTask += " AND (T.TaskStatus != 'Completed' or T.TaskStatus is null) ";
                                else
                                    strFromTask = strFromTask + " AND T.TaskStatus = @CommStatus ";
                            }
                        }
                    }
                    if (arrColumns.IndexOf("StartDate") >= 0)
                    {
                        if (strFromTask.Length > 0)
                            strFromTask += " Order By T.StartDateTime Desc ";
                    }
                    if (strOrder.Length > 0)
                    {
                        strOrder = strOrder + " Where T.SupplierID =  " + intSelectionID.ToString();
                        if (strAccessSQL.Length > 0)
                            strOrder = strOrder + " AND " + strAccessSQL;
                        if (strCommStatus.Trim().Length > 0)
                        {
                            if (strCommStatus != "All")
                            {
                                if (strCommStatus == "Not Completed")
                                    strOrder += " AND (T.TaskStatus != 'Completed' or T.TaskStatus is null) ";
                                else
                                    strOrder = strOrder + " AND T.TaskStatus = @CommStatus ";
                            }
                        }
                        if (arrColumns.IndexOf("StartDate") >= 0)
                        {
                            strOrder += " Order By SDate Desc ";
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
                else
                {
                    // Campaign, Communications History and any other type get only the SDate
                    // ordering, and only when StartDate is visible. "All Communications" skips
                    // this whole block and gets no ordering.
                    if (arrColumns.IndexOf("StartDate") >= 0)
                    {
                        strCommOrder = " Order By SDate Desc ";
                    }
                }

            }

            DataTable objDataTable = new DataTable();
            strTaskFromLeftJoin = "";
            // Memo rows read their text from C.Body and other rows from C.BodyText. Both are
            // aliased BodyText so the columns line up with the task query in a UNION.
            if (strCommType == "Memo")
                strTaskFields = "SELECT  C.ID, C.Body as BodyText, C.StartDate as SDate, ";
            else
                strTaskFields = "SELECT  C.ID, C.BodyText as BodyText, C.StartDate as SDate, ";
            if (arrColumns.IndexOf("CreatedByName") >= 0)
            {
                strTaskFromLeftJoin += " Left Join Staff CB on C.CreatedBy = CB.ID ";
            }
            // CT, CS, S and D are always joined because the privacy, comm-status and department
            // clauses refer to them. The other joins follow arrColumns.
            strTaskFromLeftJoin += " Left Join CommType CT on C.CallTypeID = CT.ID ";
            if (arrColumns.IndexOf("ClientName") >= 0)
            {
                strTaskFromLeftJoin += " Left Join Client CL on C.ClientID = CL.ID ";
                strTaskFromLeftJoin += " Left Join Name NCL on NCL.ID = CL.NameID ";
            }
            if (arrColumns.IndexOf("JobName") >= 0)
            {
                strTaskFromLeftJoin += " Left Join Job J on C.JobID = J.ID ";
            }
            if (arrColumns.IndexOf("CampaignName") >= 0)
            {
                strTaskFromLeftJoin += " Left Join Campaign CA on C.CampaignID = CA.ID ";
            }
            strTaskFromLeftJoin += " Left Join CommStatus CS on C.StatusID = CS.ID ";
            if (arrColumns.IndexOf("AssignToStaff") >= 0)
            {
                strTaskFromLeftJoin += " Left Join Staff AT on C.AssignToID = AT.ID ";
            }
            if (arrColumns.IndexOf("SupplierName") >= 0)
            {
                strTaskFromLeftJoin += " Left Join Supplier SP on C.SupplierID = SP.ID ";
                strTaskFromLeftJoin += " Left Join Name NSP on NSP.ID = SP.NameID ";
            }
            strTaskFromLeftJoin += " Left Join Staff S on C.StaffID = S.ID ";
            strTaskFromLeftJoin += " Left Join Department D on S.DeptID = D.ID ";

            // This clause is always added last, with no trailing "and". Because it requires
            // CampaignID to equal @CampID and to be non-zero, an intCampaignID of 0 returns no
            // communication rows, although task rows can still come from the UNION.
            if (boolDataMinePage == true)
                strWhere += " (C.ID in (Select  CommID from CommunicationDtl) and (C.CampaignID=@CampID)and (C.CampaignID<> 0)) ";
            else
                strWhere += " (C.ID not in (Select  CommID from CommunicationDtl) and (C.CampaignID=@CampID)and (C.CampaignID<> 0)) ";

            // Removes the trailing comma, so "SELECT C.ID, C.BodyText as BodyText, C.StartDate as
            // SDate," ends at "SDate".
            strTaskFields = strTaskFields.Trim();
            strTaskFields = strTaskFields.Substring(0, strTaskFields.Length - 1);

            strTaskFields = strTaskFields + " " + strTaskStatus + " From Communication C " + strTaskFromLeftJoin;
            // Order of pieces: select list, From Communication C, joins, then strAnd (the CDtl
            // join or nothing), then Where and the clauses. For client 42 this gives "... Left
            // Join CommunicationDtl CDtl ... Where ... (CDtl.LinkID = @SelectionID or C.ClientID =
            // @SelectionID) and ...".
            strSQL = strTaskFields + strAnd + " Where " + strWhere;
            strTaskFields = "";
            strTaskFromLeftJoin = "";
            strSQL = strSQL.Trim();
            int intlength = strSQL.Length;
            // Removes a final "and" if the trimmed text ends with one. The three-character read is
            // in range because the text always starts with the SELECT list.
            if (strSQL.Substring(intlength - 3, 3) == "and")
                strSQL = strSQL.Substring(0, strSQL.Length - 3);

            // A task-only query replaces the whole communication query.
            if (strFromTask.Length > 0)
            {
                strSQL = strFromTask;
            }
            else
            {
                // The UNION tail comes first and the communication ORDER BY after it. For Client,
                // Job and Supplier, strCommOrder stays empty when a UNION exists, because their
                // ordering lives in strOrder.
                if (strOrder.Length > 0)
                    strSQL += strOrder;
                strSQL += strCommOrder;
            }

            try
            {
                SqlDataAdapter objAdapter = new SqlDataAdapter();
                // Fill opens a closed connection and closes it again, so the connection is closed
                // first to put it in that state.
                if (objConnection.State != ConnectionState.Closed)
                    objConnection.Close();
                objAdapter.SelectCommand = new SqlCommand(strSQL, objConnection);
                // The timeout is in seconds.
                objAdapter.SelectCommand.CommandTimeout = 300;
                // Only the non-"All Communications" branches refer to @SelectionID.
                if (strIDType != "All Communications")
                {
                    objAdapter.SelectCommand.Parameters.Add(new SqlParameter("@SelectionID", SqlDbType.Int));
                    objAdapter.SelectCommand.Parameters["@SelectionID"].Value = intSelectionID;
                }
                objAdapter.SelectCommand.Parameters.Add(new SqlParameter("@CampID", SqlDbType.Int));
                objAdapter.SelectCommand.Parameters["@CampID"].Value = intCampaignID;
                // These parameters are added whether or not the SQL uses them. Values are trimmed
                // to match the Trim-based checks above, and only strCommDept is null-guarded,
                // since the other fields were already trimmed earlier.
                objAdapter.SelectCommand.Parameters.AddWithValue("@CommType", strCommType.Trim());
                objAdapter.SelectCommand.Parameters.AddWithValue("@Direction", strDirection.Trim());
                objAdapter.SelectCommand.Parameters.AddWithValue("@Status", strStatus.Trim());
                objAdapter.SelectCommand.Parameters.AddWithValue("@CommStatus", strCommStatus.Trim());
                objAdapter.SelectCommand.Parameters.AddWithValue("@CommDept", (strCommDept ?? "").Trim());
                objAdapter.Fill(objDataTable);
            }
            catch (SqlException SQLError)
            {
                // A SqlException is shown to the user and recorded in the shared error fields, and
                // whatever Fill loaded, often nothing, is returned. Other exception types are not
                // caught here.
                strErrMsg = SQLError.Message.ToString();
                MessageBox.Show(strErrMsg);
                strErrType = "System";
            }
            return objDataTable;
        }
	}
}
