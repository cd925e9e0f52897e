/*
 * Builds and runs the SELECT that fills the communication grids, returning a DataTable of
 * Communication rows joined to staff, department, status, call-type and optional client, job,
 * campaign and supplier lookups. The two fetch methods take filters from class fields
 * (strCommType, strStatus, strCommStatus, strStaffID, arrColumns), so these must be set before the
 * call. Each method first builds a WHERE string from fragments, then a column list and a join list
 * chosen from arrColumns, joins them into this.strSQL, and fills the table through a
 * SqlDataAdapter. StaffIdParameterList writes the @StaffIDn placeholder names into the SQL text
 * and AddStaffIdParameters binds their values; both split strStaffID the same way, so the names
 * and values line up. On a SqlException the message goes to strErrMsg and a message box, and the
 * table comes back empty.
 */
namespace VelroZo
{
    using System;
    using System.Windows.Forms;

    #region Communication

    public partial class Communication
    {
        #region FetchGridDataX
        /// <summary>
        /// Returns the recent or history grid rows for a staff folder or another selection. When
        /// strIDType is "Staff", intSelectionID is the viewed staff member and, with
        /// intLogonUserID, decides whether private calls are hidden. boolHistory switches between
        /// open items and items marked History, and intLastFor above zero limits rows to that many
        /// past days. Also overwrites this.strSQL, this.intOwnerID and may blank strCommType.
        /// </summary>
        public System.Data.DataTable FetchGridDataX(string strIDType, int intSelectionID, int intLogonUserID, bool boolTaskTableAlso,
            int intCmbStaffID, bool boolHistory, int intLastFor)
        {
            // strSQLwhere collects the filter fragments; strSQLtemp holds first the trailing
            // filter and later the column list; strSQLpasted collects the join clauses.
            string strSQLwhere = "";
            string strSQLtemp = "";
            string strSQLpasted = "";
            string strSQLgroup = "";
            string strSQLtype = "";
            string strDateFilter = "";
            string strStaffids = "";
            string strCompletedFilter = "";
            this.strSQL = "";
            this.intOwnerID = intSelectionID;

            // "All Communications" means no type filter, so it is cleared in the field itself and
            // later calls see an empty strCommType.
            strCommType = strCommType == "All Communications" ? "" : strCommType;
            if (strCommType.Trim().Length > 0)                                                                  //If you select call or Email or Ticket or Remote Support
                strSQLwhere = "C.CommType = @CommType and ";
            if (strStatus.Trim().Length > 0)                                                                    //if you select "Sent, "Unsent","Sched","InProgress"
            {
                // "Sent" also matches rows whose Status is an empty string, so mail that never had
                // a status set still appears in the Sent view.
                if (strStatus == "Sent")
                    strSQLwhere += "C.Status in ('',@Status) and ";
                else
                    strSQLwhere += "C.Status = @Status and ";

            }
            // Trap email that has not been sent.
            // "Not Sent" messages are now differentiated from messages that have errors sending using the unsent status. 
            // Messages that have failed to send the "Status = Error" not the "Unsent" which is what is returned from the email control 
            // when a message has not been sent and has no error. Therefore messages that used to be in the "Not Sent" folder will now
            // be put into the main "Sent" folder, but will have an error status which can be seen if the mouse is hovered over the envelope icon.

            if (strStatus != "Unsent")
            {
                // Used only inside the E-Mail part of the later type filter: in the "Unsent" view
                // only sent mail is dropped, in any other view both Sent and Unsent mail are
                // dropped.
                strCompletedFilter = " and Status not in ('Sent','Unsent') ";
            }
            else if (strStatus == "Unsent")
            {
                strCompletedFilter = " and Status !='Sent' ";
            }

            // "All" or an empty value adds no status filter. "Not Completed" also keeps rows with
            // no status, because the CommStatus left join yields null there.
            if (strCommStatus.Trim().Length > 0)
            {
                if (strCommStatus != "All")
                {
                    if (strCommStatus == "Not Completed")
                        strSQLwhere += "(CS.Description != 'Completed' or CS.Description is null) and ";
                    else
                        strSQLwhere += "CS.Description = @CommStatus and ";
                }
            }

            // Another staff member's folder hides calls of type Private; rows with no call type
            // (null from the CT left join) stay visible. The CT join is always added below for
            // this reason.
            if (strIDType == "Staff" & !(intSelectionID == intLogonUserID))                           // If a staff's folder is not being pasted by the staff exclude private
                strSQLwhere += "(CT.Description <> 'Private' or CT.Description is null) and ";

            // The Staff clause has no trailing "and"; it relies on the staff/type filter built
            // next starting with "and ". Every branch keeps only rows whose creator's or
            // assignee's department is Support.
            if (strIDType == "Staff")
            {
                if (strStatus.Trim().Length > 0)
                {
                    strSQLwhere += " (C.History<>'Yes' and C.AssignToHistory <> 'Yes' and (D.Description ='Support' or AD.Description ='Support')) ";
                }
                else
                {
                    // Open view: not moved to history by either party and not Completed. History
                    // view: both History and AssignToHistory are 'Yes'.
                    if (!boolHistory)
                        strSQLwhere += " (C.History<>'Yes' and C.AssignToHistory <> 'Yes' and (D.Description ='Support' or AD.Description ='Support') and (CS.Description <> 'Completed' or CS.Description is null)) ";
                    else
                        strSQLwhere += " (C.History = 'Yes' and C.AssignToHistory = 'Yes' and (D.Description ='Support' or AD.Description ='Support') ) ";
                }
            }

            strStaffids = "";
            // A status selection (Sent, Unsent and so on) limits the grid to outgoing e-mail,
            // optionally for the chosen staff as creator or assignee.
            if (strStatus.Trim().Length > 0)
            {
                //'Upcoming Emails list Folder & email that are to be delivered will be processed separately 
                if (strStaffID == "")
                    strSQLtemp = "and (CommType='E-Mail' and C.Direction = 'Out' ) ";
                else
                    strSQLtemp = "and (C.STAFFID IN(" + StaffIdParameterList() + ") OR C.AssignToID IN (" + StaffIdParameterList() + ")) and (CommType='E-Mail' and C.Direction = 'Out' ) ";
            }
            else
            {
                // Without a status, phone calls and e-mail are listed, and auto-replies and
                // out-of-office mail are dropped by subject. With staff IDs, the history branch's
                // E-Mail clause carries no strCompletedFilter, while the open branch below does.
                if (boolHistory)
                {
                    if (strStaffID == "")
                        strSQLtemp = "and ((CommType='Phone') or (CommType='E-Mail' " + strCompletedFilter + ")) and  (Subject not like '%Out Of Office%' and Subject not like '%AUTO-REPLY%')";
                    else
                        strSQLtemp = "and (C.STAFFID IN(" + StaffIdParameterList() + ") OR C.AssignToID IN (" + StaffIdParameterList() + ")) and ((CommType='Phone') or (CommType='E-Mail')) and (Subject not like '%Out Of Office%' and Subject not like '%AUTO-REPLY%')";
                }
                else
                {
                    // With no staff IDs this text is identical to the history branch's; history
                    // and open differ only through the Staff clause above.
                    if (strStaffID == "")
                        strSQLtemp = "and ((CommType='Phone') or (CommType='E-Mail' " + strCompletedFilter + ")) and  (Subject not like '%Out Of Office%' and Subject not like '%AUTO-REPLY%')";
                    else
                        strSQLtemp = "and (C.STAFFID IN(" + StaffIdParameterList() + ") OR C.AssignToID IN (" + StaffIdParameterList() + ")) and ((CommType='Phone') or (CommType='E-Mail' " + strCompletedFilter + ")) and (Subject not like '%Out Of Office%' and Subject not like '%AUTO-REPLY%')";
                }
            }
            //last for the number of days
            if (intLastFor > 0)
                strSQLtemp += " and C.StartDate >= GetDate() -" + intLastFor;

            // Outside a Staff folder there is no Staff clause before this text, so Substring(3)
            // removes the leading "and". The previous fragment already ends in "and ", or the
            // WHERE is empty.
            if (strSQLtemp.Trim().Length > 0)
            {
                if (strIDType != "Staff")
                    strSQLtemp = strSQLtemp.Substring(3);
                strSQLwhere += strSQLtemp;
                strSQLtemp = "";
            }

            if (strIDType == "Staff")
            {
                //Order the grid data based on start date
                if (arrColumns.IndexOf("StartDate") >= 0)
                {
                    // The ORDER BY is appended to the WHERE text itself, so it must come after
                    // every filter fragment.
                    strSQLwhere += " Order By C.StartDate Desc ";
                }
            }

            // Stays empty if the query fails, so callers get an empty grid, not null.
            System.Data.DataTable objTable = new System.Data.DataTable();
            strSQLpasted = "";
            //'Begin the select string 
            strSQLtemp = "SELECT C.ID, C.StaffID,C.AssignToID, C.ClientID, C.JobID,  C.CampaignID, C.CampaignValue,C.StartDate as SDate, C.SupplierID, C.MessageID, C.Direction, C.Priority, C.HasAttachment, C.CommType,C.IncidentNo,C.GDPRRelevant,C.IncidentDescription,C.AddTOKB, ";

            if (strIDType == "Staff")
            {
                // Outstanding is 'Y' when the status is neither In Progress nor Completed (or
                // there is none) and either read flag is 'Y'.
                strSQLtemp += "C.Completed as Completed1, C.ToAddress AS ToAddress1, C.Status, Outstanding = CASE WHEN (((CS.Description != 'In Progress' and CS.Description != 'Completed') or CS.Description is null) and (C.AssignToReadFlag='Y' or C.ReadFlag='Y')) THEN 'Y' ELSE 'N' END, ";
                // ReadFlag1 shows the assignee's read flag when the row was assigned by someone
                // else to the viewed staff member: StaffID 3, AssignToID 7, intSelectionID 7 gives
                // AssignToReadFlag; otherwise the creator's ReadFlag.
                strSQLtemp += "ReadFlag1 = CASE WHEN C.StaffID <> C.AssignToID and C.AssignToID = " + intSelectionID + " THEN C.AssignToReadFlag ELSE C.ReadFlag END, ";
            }
            else
            {
                strSQLtemp += "C.Completed as Completed1, C.ToAddress AS ToAddress1, C.Status,Outstanding = CASE WHEN (((CS.Description != 'In Progress' and CS.Description != 'Completed') or CS.Description is null) and (C.AssignToReadFlag='Y' or C.ReadFlag='Y')) THEN 'Y' ELSE 'N' END, ";
                // Outside a Staff folder the same choice is made for the logged-on user, not for
                // the selection.
                strSQLtemp += "ReadFlag1 = CASE WHEN C.StaffID <> C.AssignToID and C.AssignToID = " + intLogonUserID + " THEN C.AssignToReadFlag ELSE C.ReadFlag END, ";


            }
            //'Select required fields
            if (arrColumns.IndexOf("Issue") >= 0)
                strSQLtemp += "C.Issue as Issue, ";

            // Each optional column is added only when arrColumns contains its grid name, and each
            // ends in ", " so the last comma can be cut off after the list is built.
            if (arrColumns.IndexOf("CommType1") >= 0)
                strSQLtemp += "C.CommType as CommType1, ";

            if (arrColumns.IndexOf("StartDate") >= 0)
                strSQLtemp += "C.StartDate, ";

            if (arrColumns.IndexOf("Contact") >= 0)
                strSQLtemp += "C.Contact, ";

            // Joins are added only with the columns that need them, so the FROM clause matches the
            // requested columns.
            if (arrColumns.IndexOf("CreatedByName") >= 0)
            {
                strSQLtemp += "CB.Name as CreatedByName, ";
                strSQLpasted += " Left Join Staff CB on C.CreatedBy = CB.ID ";
            }

            if (arrColumns.IndexOf("MailSize") >= 0)
                strSQLtemp += "C.MailSize, ";

            if (arrColumns.IndexOf("Published") >= 0)
                strSQLtemp += "C.Published, ";

            if (arrColumns.IndexOf("Subject") >= 0)
                strSQLtemp += "C.Subject, ";

            if (arrColumns.IndexOf("EndDate") >= 0)
                strSQLtemp += "C.EndDate, ";

            if (arrColumns.IndexOf("FromAddress") >= 0)
                strSQLtemp += "C.FromAddress, ";

            if (arrColumns.IndexOf("ToAddress") >= 0)
                strSQLtemp += "C.ToAddress, ";

            if (arrColumns.IndexOf("CCAddress") >= 0)
                strSQLtemp += "C.CCAddress, ";

            if (arrColumns.IndexOf("BCCAddress") >= 0)
                strSQLtemp += "C.BCCAddress, ";

            if (arrColumns.IndexOf("ReadFlag") >= 0)
                strSQLtemp += "C.ReadFlag, ";

            if (arrColumns.IndexOf("DocumentFile") >= 0)
                strSQLtemp += "C.DocumentFile, ";

            if (arrColumns.IndexOf("Stage") >= 0)
                strSQLtemp += "C.Stage, ";

            if (arrColumns.IndexOf("Weighting") >= 0)
                strSQLtemp += "C.Weighting, ";

            if (arrColumns.IndexOf("CallType") >= 0)
                strSQLtemp += "CT.Description as CallType, ";

            // Always joined, even without the CallType column, because the Private filter refers
            // to CT.Description.
            strSQLpasted += " Left Join CommType CT on C.CallTypeID = CT.ID ";

            if (arrColumns.IndexOf("Completed") >= 0)
                strSQLtemp += "C.Completed, ";

            if (arrColumns.IndexOf("CompletedOn") >= 0)
                strSQLtemp += "C.CompletedOn, ";

            if (arrColumns.IndexOf("OtherRef") >= 0)
                strSQLtemp += "C.OtherRef, ";

            if (arrColumns.IndexOf("CallNumber") >= 0)
                strSQLtemp += "C.CallNumber, ";

            if (arrColumns.IndexOf("CallBackNumber") >= 0)
                strSQLtemp += "C.CallBackNumber, ";

            if (arrColumns.IndexOf("StaffName") >= 0)
                strSQLtemp += "S.Name as StaffName, ";

            if (arrColumns.IndexOf("ClientName") >= 0)
            {
                strSQLtemp += "NCL.Name as ClientName, ";
                strSQLpasted += " Left Join Client CL on C.ClientID = CL.ID ";
                strSQLpasted += " Left Join Name NCL on NCL.ID = CL.NameID ";
            }

            if (arrColumns.IndexOf("JobName") >= 0)
            {
                strSQLtemp += "J.Name as JobName, ";
                strSQLpasted += " Left Join Job J on C.JobID = J.ID ";
            }

            if (arrColumns.IndexOf("CampaignName") >= 0)
            {
                strSQLtemp += "CA.CampName as CampaignName, ";
                strSQLpasted += " Left Join Campaign CA on C.CampaignID = CA.ID ";
            }

            // The CommStatus, assignee and assignee department joins are always present because
            // the WHERE fragments refer to CS.Description and AD.Description.
            strSQLtemp += "CS.Description as CommStatus, ";
            strSQLpasted += " Left Join CommStatus CS on C.StatusID = CS.ID ";

            strSQLtemp += "AT.Name as AssignToStaff, ";
            strSQLpasted += " Left Join Staff AT on C.AssignToID = AT.ID ";
            strSQLpasted += "   Left Join Department AD on AT.DeptID = AD.ID  ";

            if (arrColumns.IndexOf("SupplierName") >= 0)
            {
                strSQLtemp += "NSP.Name as SupplierName, ";
                strSQLpasted += " Left Join Supplier SP on C.SupplierID = SP.ID ";
                strSQLpasted += " Left Join Name NSP on NSP.ID = SP.NameID ";
            }

            // Constant columns, so a grid that lists TaskRemind or RemindTime gets them filled
            // with 'No' and null.
            if (arrColumns.IndexOf("TaskRemind") >= 0)
                strSQLtemp += "'No' as TaskRemind, ";

            if (arrColumns.IndexOf("RemindTime") >= 0)
                strSQLtemp += "null as RemindTime, ";

            //'dafault columns in the table Staff and Department
            strSQLpasted += " Left Join Staff S on C.StaffID = S.ID ";
            // Always the last column. HrsOutStanding splits the hours since StartDate into days
            // and hours with integer division and remainder: 50 hours gives "2 Days 2 Hours ". S
            // and D are always joined because the Support filter uses D.Description.
            strSQLtemp += "D.Description as Department, CONVERT(varchar,DATEDIFF(HOUR, C. Startdate, GETDATE())/24 ) + ' Days '  + CONVERT(varchar,DATEDIFF(HOUR, C. Startdate, GETDATE()) % 24) +  ' Hours '   as HrsOutStanding   , ";
            strSQLpasted += " Left Join Department D on S.DeptID = D.ID ";
            // Trim removes the trailing space, so the Substring then drops exactly the final comma
            // of the column list.
            strSQLtemp = strSQLtemp.Trim();
            strSQLtemp = strSQLtemp.Substring(0, strSQLtemp.Length - 1);
            // strSQLgroup stays empty here, so only a space is added before FROM.
            strSQLtemp = strSQLtemp + " " + strSQLgroup + " From Communication C " + strSQLpasted;

            // The WHERE body is never empty at this point, because the type filter text is always
            // appended above.
            this.strSQL = strSQLtemp + strStaffids + " Where " + strSQLwhere;

            strSQLtemp = "";
            strSQLpasted = "";
            strSQL = strSQL.Trim();

            int intLength = strSQL.Length;
            // Cuts a trailing "and" left by the last fragment; the check is case-sensitive, and
            // the SELECT prefix ensures the string is longer than three characters.
            if (strSQL.Substring(intLength - 3, 3) == "and")
                strSQL = strSQL.Substring(0, strSQL.Length - 3);

            // strDateFilter and strSQLtype are empty locals in this method, so the built strSQL is
            // run unchanged.
            if (strDateFilter.Length > 0)           //This is needed to filter date to match tab headings
            {
                strSQL = strDateFilter;
            }
            else
            {
                if (strSQLtype.Length > 0)
                    strSQL += strSQLtype;
            }

            //Trap Error
            try
            {
                System.Data.SqlClient.SqlDataAdapter objAdapter = new System.Data.SqlClient.SqlDataAdapter();

                // Any open connection is closed first; Fill opens a closed connection for the
                // query and closes it again afterwards.
                if ((objConnection.State != System.Data.ConnectionState.Closed))
                    objConnection.Close();
                objAdapter.SelectCommand = new System.Data.SqlClient.SqlCommand(strSQL, objConnection);
                // Every named parameter is bound whatever the filters were, because the SQL text
                // may refer to any of them. AddWithValue infers string parameters from the trimmed
                // field values.
                objAdapter.SelectCommand.Parameters.AddWithValue("@CommType", strCommType.Trim());
                objAdapter.SelectCommand.Parameters.AddWithValue("@Status", strStatus.Trim());
                objAdapter.SelectCommand.Parameters.AddWithValue("@CommStatus", strCommStatus.Trim());
                // Binds @StaffID0 to @StaffIDn to match the names that StaffIdParameterList put
                // into the SQL text.
                AddStaffIdParameters(objAdapter.SelectCommand);
                if (strIDType != "All Communications")
                {
                    // @SelectionID is bound as an int for any selection type other than "All
                    // Communications".
                    objAdapter.SelectCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@SelectionID", System.Data.SqlDbType.Int));
                    objAdapter.SelectCommand.Parameters["@SelectionID"].Value = intSelectionID;
                }
                objAdapter.Fill(objTable);


            }
            //Trap any errors that we may encounter
            catch (System.Data.SqlClient.SqlException aex)
            {
                //Store the error message
                strErrMsg = aex.Message.ToString();
                // Only SqlException is caught: the user sees the message, strErrType is set to
                // "System" for callers to check, and the empty table is still returned. Other
                // exceptions go to the caller.
                MessageBox.Show(strErrMsg);
                strErrType = "System";
            }

            return objTable;
        }
        #endregion

        #region FetchCompletedGridDataX

        /// <summary>
        /// Completed-view counterpart of FetchGridDataX. It has no history switch, and
        /// strCommStatus "Completed" is matched directly. There is no status-only outgoing e-mail
        /// branch: the phone and e-mail type filter always applies. Otherwise it builds, joins,
        /// binds and fills the same way, with the same field side effects.
        /// </summary>
        public System.Data.DataTable FetchCompletedGridDataX(string strIDType, int intSelectionID, int intLogonUserID, bool boolTaskTableAlso, int intCmbStaffID, int intLastFor)
        {
            string strSQLwhere = "";
            string strSQLtemp = "";
            string strSQLpasted = "";
            string strSQLgroup = "";
            string strSQLtype = "";
            string strDateFilter = "";
            string strStaffids = "";
            string strCompletedFilter = "";
            this.strSQL = "";
            this.intOwnerID = intSelectionID;

            // As in FetchGridDataX, the "All Communications" sentinel is cleared in the field
            // itself.
            strCommType = strCommType == "All Communications" ? "" : strCommType;
            if (strCommType.Trim().Length > 0)                                                                  //If you select call or Email or Ticket or Remote Support
                strSQLwhere = "C.CommType = @CommType and ";
            if (strStatus.Trim().Length > 0)                                                                    //if you select "Sent, "Unsent","Sched","InProgress"
            {
                // "Sent" again matches an empty Status too.
                if (strStatus == "Sent")
                    strSQLwhere += "C.Status in ('',@Status) and ";
                else
                    strSQLwhere += "C.Status = @Status and ";
            }

            // Trap email that has not been sent.
            // "Not Sent" messages are now differentiated from messages that have errors sending using the unsent status. 
            // Messages that have failed to send the "Status = Error" not the "Unsent" which is what is returned from the email control 
            // when a message has not been sent and has no error. Therefore messages that used to be in the "Not Sent" folder will now
            // be put into the main "Sent" folder, but will have an error status which can be seen if the mouse is hovered over the envelope icon.

            if (strStatus != "Unsent")
            {
                // Applied only in the E-Mail part of the filter when no staff IDs are set; with
                // staff IDs the E-Mail clause below omits it.
                strCompletedFilter = " and Status not in ('Sent','Unsent') ";
            }
            else if (strStatus == "Unsent")
            {
                strCompletedFilter = " and Status !='Sent' ";
            }

            if (strCommStatus.Trim().Length > 0)
            {
                if (strCommStatus != "All")
                {
                    // "Completed" is written out as a literal; any other value goes through the
                    // @CommStatus parameter.
                    if (strCommStatus == "Not Completed")
                        strSQLwhere += "(CS.Description != 'Completed' or CS.Description is null) and ";
                    else if (strCommStatus == "Completed")
                        strSQLwhere += "(CS.Description = 'Completed') and ";
                    else
                        strSQLwhere += "CS.Description = @CommStatus and ";
                }
            }

            // Hides Private calls in another staff member's folder, keeping rows without a call
            // type.
            if (strIDType == "Staff" & !(intSelectionID == intLogonUserID))                           // If a staff's folder is not being pasted by the staff exclude private
                strSQLwhere += "(CT.Description <> 'Private' or CT.Description is null) and ";

            if (strIDType == "Staff")
            {
                // The Completed view for a staff folder keeps completed Support rows whether or
                // not they were moved to history; any other status shows open, non-history,
                // not-completed Support rows.
                if (strCommStatus == "Completed")
                    strSQLwhere += "(CS.Description = 'Completed' and (D.Description ='Support' or AD.Description ='Support'))  ";
                else
                    strSQLwhere += " (C.History<>'Yes' and C.AssignToHistory <> 'Yes' and (D.Description ='Support' or AD.Description ='Support') and (CS.Description <> 'Completed' or CS.Description is null)) ";
            }

            strStaffids = "";

            // With no staff IDs, phone calls and the e-mail allowed by strCompletedFilter are
            // listed. With staff IDs, all phone and e-mail rows created by or assigned to those
            // staff are listed; in both cases auto-reply and out-of-office subjects are excluded.
            if (strStaffID == "")
                strSQLtemp = "and ((CommType='Phone') or (CommType='E-Mail' " + strCompletedFilter + ")) and  (Subject not like '%Out Of Office%' and Subject not like '%AUTO-REPLY%')";
            else
                strSQLtemp = "and (C.STAFFID IN(" + StaffIdParameterList() + ") OR C.AssignToID IN (" + StaffIdParameterList() + ")) and ((CommType='Phone') or (CommType='E-Mail')) and (Subject not like '%Out Of Office%' and Subject not like '%AUTO-REPLY%')";

            //last for the number of days
            if (intLastFor > 0)
                strSQLtemp += " and C.StartDate >= GetDate() -" + intLastFor;

            if (strSQLtemp.Trim().Length > 0)
            {
                // Drops the leading "and" when there is no Staff clause to join it to.
                if (strIDType != "Staff")
                    strSQLtemp = strSQLtemp.Substring(3);
                strSQLwhere += strSQLtemp;
                strSQLtemp = "";
            }

            if (strIDType == "Staff")
            {
                //Order the grid data based on start date
                if (arrColumns.IndexOf("StartDate") >= 0)
                {
                    // As above, the ORDER BY is part of the WHERE text, so nothing may be appended
                    // to strSQLwhere after it.
                    strSQLwhere += " Order By C.StartDate Desc ";
                }
            }

            System.Data.DataTable objTable = new System.Data.DataTable();
            strSQLpasted = "";
            //'Begin the select string 
            strSQLtemp = "SELECT C.ID, C.StaffID, C.ClientID, C.JobID,  C.CampaignID, C.CampaignValue,C.StartDate as SDate, C.SupplierID, C.MessageID, C.Direction, C.Priority, C.HasAttachment, C.CommType,C.IncidentNo,C.GDPRRelevant,C.IncidentDescription,AddTOKB, ";
            if (strIDType == "Staff")
            {
                strSQLtemp += "C.Completed as Completed1, C.ToAddress AS ToAddress1, C.Status, C.Status, Outstanding = CASE WHEN (((CS.Description != 'In Progress' and CS.Description != 'Completed') or CS.Description is null) and (C.AssignToReadFlag='Y' or C.ReadFlag='Y')) THEN 'Y' ELSE 'N' END, ";
                // ReadFlag1 follows the viewed staff member in a Staff folder and the logged-on
                // user otherwise, as in FetchGridDataX.
                strSQLtemp += "ReadFlag1 = CASE WHEN C.StaffID <> C.AssignToID and C.AssignToID = " + intSelectionID + " THEN C.AssignToReadFlag ELSE C.ReadFlag END, ";
            }
            else
            {
                strSQLtemp += "C.Completed as Completed1, C.ToAddress AS ToAddress1, C.Status, C.Status, Outstanding = CASE WHEN (((CS.Description != 'In Progress' and CS.Description != 'Completed') or CS.Description is null) and (C.AssignToReadFlag='Y' or C.ReadFlag='Y')) THEN 'Y' ELSE 'N' END, ";
                strSQLtemp += "ReadFlag1 = CASE WHEN C.StaffID <> C.AssignToID and C.AssignToID = " + intLogonUserID + " THEN C.AssignToReadFlag ELSE C.ReadFlag END, ";
            }

            //'Select required fields
            if (arrColumns.IndexOf("Issue") >= 0)
                strSQLtemp += "C.Issue as Issue, ";

            // Optional columns and their joins are chosen from arrColumns exactly as in
            // FetchGridDataX.
            if (arrColumns.IndexOf("CommType1") >= 0)
                strSQLtemp += "C.CommType as CommType1, ";

            if (arrColumns.IndexOf("StartDate") >= 0)
                strSQLtemp += "C.StartDate, ";

            if (arrColumns.IndexOf("Contact") >= 0)
                strSQLtemp += "C.Contact, ";

            if (arrColumns.IndexOf("CreatedByName") >= 0)
            {
                strSQLtemp += "CB.Name as CreatedByName, ";
                strSQLpasted += " Left Join Staff CB on C.CreatedBy = CB.ID ";
            }

            if (arrColumns.IndexOf("MailSize") >= 0)
                strSQLtemp += "C.MailSize, ";

            if (arrColumns.IndexOf("Published") >= 0)
                strSQLtemp += "C.Published, ";

            if (arrColumns.IndexOf("Subject") >= 0)
                strSQLtemp += "C.Subject, ";

            if (arrColumns.IndexOf("EndDate") >= 0)
                strSQLtemp += "C.EndDate, ";

            if (arrColumns.IndexOf("FromAddress") >= 0)
                strSQLtemp += "C.FromAddress, ";

            if (arrColumns.IndexOf("ToAddress") >= 0)
                strSQLtemp += "C.ToAddress, ";

            if (arrColumns.IndexOf("CCAddress") >= 0)
                strSQLtemp += "C.CCAddress, ";

            if (arrColumns.IndexOf("BCCAddress") >= 0)
                strSQLtemp += "C.BCCAddress, ";

            if (arrColumns.IndexOf("ReadFlag") >= 0)
                strSQLtemp += "C.ReadFlag, ";

            if (arrColumns.IndexOf("DocumentFile") >= 0)
                strSQLtemp += "C.DocumentFile, ";

            if (arrColumns.IndexOf("Stage") >= 0)
                strSQLtemp += "C.Stage, ";

            if (arrColumns.IndexOf("Weighting") >= 0)
                strSQLtemp += "C.Weighting, ";

            if (arrColumns.IndexOf("CallType") >= 0)
                strSQLtemp += "CT.Description as CallType, ";

            // Always joined for the Private filter, whether or not CallType is shown.
            strSQLpasted += " Left Join CommType CT on C.CallTypeID = CT.ID ";

            if (arrColumns.IndexOf("Completed") >= 0)
                strSQLtemp += "C.Completed, ";

            if (arrColumns.IndexOf("CompletedOn") >= 0)
                strSQLtemp += "C.CompletedOn, ";

            if (arrColumns.IndexOf("OtherRef") >= 0)
                strSQLtemp += "C.OtherRef, ";

            if (arrColumns.IndexOf("CallNumber") >= 0)
                strSQLtemp += "C.CallNumber, ";

            if (arrColumns.IndexOf("CallBackNumber") >= 0)
                strSQLtemp += "C.CallBackNumber, ";

            if (arrColumns.IndexOf("StaffName") >= 0)
                strSQLtemp += "S.Name as StaffName, ";

            if (arrColumns.IndexOf("ClientName") >= 0)
            {
                strSQLtemp += "NCL.Name as ClientName, ";
                strSQLpasted += " Left Join Client CL on C.ClientID = CL.ID ";
                strSQLpasted += " Left Join Name NCL on NCL.ID = CL.NameID ";
            }

            if (arrColumns.IndexOf("JobName") >= 0)
            {
                strSQLtemp += "J.Name as JobName, ";
                strSQLpasted += " Left Join Job J on C.JobID = J.ID ";
            }

            if (arrColumns.IndexOf("CampaignName") >= 0)
            {
                strSQLtemp += "CA.CampName as CampaignName, ";
                strSQLpasted += " Left Join Campaign CA on C.CampaignID = CA.ID ";
            }

            // Always joined because the WHERE uses CS and AD.
            strSQLtemp += "CS.Description as CommStatus, ";
            strSQLpasted += " Left Join CommStatus CS on C.StatusID = CS.ID ";

            strSQLtemp += "AT.Name as AssignToStaff, ";
            strSQLpasted += " Left Join Staff AT on C.AssignToID = AT.ID ";
            strSQLpasted += " Left Join Department AD on AT.DeptID = AD.ID  ";

            if (arrColumns.IndexOf("SupplierName") >= 0)
            {
                strSQLtemp += "NSP.Name as SupplierName, ";
                strSQLpasted += " Left Join Supplier SP on C.SupplierID = SP.ID ";
                strSQLpasted += " Left Join Name NSP on NSP.ID = SP.NameID ";
            }

            if (arrColumns.IndexOf("TaskRemind") >= 0)
                strSQLtemp += "'No' as TaskRemind, ";

            if (arrColumns.IndexOf("RemindTime") >= 0)
                strSQLtemp += "null as RemindTime, ";

            //'dafault columns in the table Staff and Department
            strSQLpasted += " Left Join Staff S on C.StaffID = S.ID ";
            // The final column supplies the comma that is stripped below; S and D are always
            // joined for the Support filter.
            strSQLtemp += "D.Description as Department, CONVERT(varchar,DATEDIFF(HOUR, C. Startdate, GETDATE())/24 ) + ' Days '  + CONVERT(varchar,DATEDIFF(HOUR, C. Startdate, GETDATE()) % 24) +  ' Hours '   as HrsOutStanding   , ";
            strSQLpasted += " Left Join Department D on S.DeptID = D.ID ";
            // Trim and then drop the final comma of the column list.
            strSQLtemp = strSQLtemp.Trim();
            strSQLtemp = strSQLtemp.Substring(0, strSQLtemp.Length - 1);
            strSQLtemp = strSQLtemp + " " + strSQLgroup + " From Communication C " + strSQLpasted;

            // strStaffids and strSQLgroup are empty, so the query is the SELECT, the FROM with its
            // joins, and the WHERE.
            this.strSQL = strSQLtemp + strStaffids + " Where " + strSQLwhere;

            strSQLtemp = "";
            strSQLpasted = "";
            strSQL = strSQL.Trim();

            int intLength = strSQL.Length;
            // Removes a trailing "and" left by the last fragment, if there is one.
            if (strSQL.Substring(intLength - 3, 3) == "and")
                strSQL = strSQL.Substring(0, strSQL.Length - 3);

            // Both of these are empty locals, so strSQL runs unchanged.
            if (strDateFilter.Length > 0)           //This is needed to filter date to match tab headings
            {
                strSQL = strDateFilter;
            }
            else
            {
                if (strSQLtype.Length > 0)
                    strSQL += strSQLtype;
            }

            //Trap Error
            try
            {
                System.Data.SqlClient.SqlDataAdapter objAdapter = new System.Data.SqlClient.SqlDataAdapter();

                // Fill manages opening and closing, so the connection is only closed here if it
                // was left open.
                if ((objConnection.State != System.Data.ConnectionState.Closed))
                    objConnection.Close();
                objAdapter.SelectCommand = new System.Data.SqlClient.SqlCommand(strSQL, objConnection);
                // All placeholders are bound whether or not this query text uses them.
                objAdapter.SelectCommand.Parameters.AddWithValue("@CommType", strCommType.Trim());
                objAdapter.SelectCommand.Parameters.AddWithValue("@Status", strStatus.Trim());
                objAdapter.SelectCommand.Parameters.AddWithValue("@CommStatus", strCommStatus.Trim());
                AddStaffIdParameters(objAdapter.SelectCommand);
                // @SelectionID as an int for any selection type other than "All Communications".
                if (strIDType != "All Communications")
                {
                    objAdapter.SelectCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@SelectionID", System.Data.SqlDbType.Int));
                    objAdapter.SelectCommand.Parameters["@SelectionID"].Value = intSelectionID;
                }
                objAdapter.Fill(objTable);


            }
            //Trap any errors that we may encounter
            catch (System.Data.SqlClient.SqlException aex)
            {
                //Store the error message
                strErrMsg = aex.Message.ToString();
                // Shows the SQL error, records it in strErrMsg and strErrType, and falls through
                // to return the empty table.
                MessageBox.Show(strErrMsg);
                strErrType = "System";
            }

            return objTable;
        }
        #endregion

        private string StaffIdParameterList()
        {
            if (string.IsNullOrEmpty(strStaffID))
                return "";
            // Must split exactly as AddStaffIdParameters does so the placeholder count and index
            // order match the bound values.
            string[] ids = strStaffID.Split(',');
            string[] names = new string[ids.Length];
            for (int i = 0; i < ids.Length; i++)
                names[i] = "@StaffID" + i;
            return string.Join(",", names);
        }

        private void AddStaffIdParameters(System.Data.SqlClient.SqlCommand objCommand)
        {
            if (string.IsNullOrEmpty(strStaffID))
                return;
            string[] ids = strStaffID.Split(',');
            for (int i = 0; i < ids.Length; i++)
                objCommand.Parameters.AddWithValue("@StaffID" + i, ids[i].Trim());
        }

    }
    #endregion
}
