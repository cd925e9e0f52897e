/*
 * Prepares the communication dialog. LoadForm fills the lookup lists, then either applies defaults
 * for a new message or loads record intUniqueID through PopulateData; SetValueToControls copies
 * the record held in objCommData onto the controls and decides whether the message is indexed
 * against a client, contact, prospect or supplier, and which folder node is selected. AddHtmlTag
 * turns a plain-text body into HTML by wrapping web, mail, ftp and news addresses in anchors.
 * ReplaceContentID rewrites embedded image sources from the dtContentID table. The methods share
 * form fields such as objCommData, strMode, strIndexOn and boolHasAttachment, so a field one step
 * sets is read by a later one.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Relate.Controls;
using VelroZo;
namespace NorbeLor
{
    public partial class frmCommunicationDlg : NorbeLor.frm_Master
    {
        /// <summary>
        /// strMode picks the branch. Add sets defaults. Edit, Resend, View, Reply, ReplyAll,
        /// Forward and Redirect all load record intUniqueID through PopulateData. The reply and
        /// forward modes then clear the status and end time, so the copy starts as an unsent
        /// outgoing message. The wait cursor set here is put back to Default at the end of the
        /// method.
        /// </summary>
        public void LoadForm(string strToAddress)
        {
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            SaveFrmDimensions objSaveFormDims = new SaveFrmDimensions();
            objSaveFormDims.GetParameters(this);

            // The current staff id and temporary directory are kept in form fields for later
            // steps.
            intStaffID = StaffId;
            strTempDirectory = GetTempDirectory();
            // Only "Yes", "No" and an empty value are acted on below, so any other stored value
            // leaves the checkbox in its designer state.
            string strCurStatus = GetShowAllFolderStatusInRegistry("Status");
            // load all combo boxex.

            if (RelateSettings.UseDepartment == "Yes")
            {
                if (strCurStatus == "Yes")
                {
                    chk_ShowAllFolders.CheckState = CheckState.Checked;
                }
                if (strCurStatus == "No" || strCurStatus == "")
                {
                    chk_ShowAllFolders.CheckState = CheckState.Unchecked;
                }
            }
            // When departments are not used, the box is forced to Checked and disabled, whatever
            // the stored flag says.
            if (RelateSettings.UseDepartment != "Yes")
            {
                chk_ShowAllFolders.CheckState = CheckState.Checked;
                this.chk_ShowAllFolders.Enabled = false;
            }
            // The handler is attached only after the initial check state is set, so the
            // assignments above do not raise it.
            chk_ShowAllFolders.CheckStateChanged += new EventHandler(chk_ShowAllFolders_CheckStateChanged);
            // Painting is locked while the lookups below load and is released by UnLockWindow near
            // the end. Client and supplier entries show the name alone when the code is blank and
            // "Name [Code]" otherwise, sorted by name then code.
            RelateFunctions.LockWindow(this.Handle);

            //Client
            RelateFunctions.PopulateLookUpCombo(cmb_Client, "Select N.Name as Name,C.Code as Code, DisplayText = CASE WHEN C.Code = '' THEN N.Name ELSE N.Name + ' [' + C.Code +']' END From Client C, Name N Where C.NameId = N.ID And C.ClientType='Client' Order By N.Name, C.Code");
            //Supplier
            RelateFunctions.PopulateLookUpCombo(cmb_Supplier, "Select N.Name as Name,S.Code as Code, DisplayText = CASE WHEN S.Code = '' THEN N.Name ELSE N.Name + ' [' + S.Code +']' END From Supplier S, Name N Where S.NameId = N.ID " +
                                                       " Order By N.Name, S.Code");
            // Call Type
            RelateFunctions.PopulateCombo(cmb_CallType, "CommType", "Description");
            // Comm Status
            RelateFunctions.PopulateCombo(cmb_CommStatus, "CommStatus", "Description");

            // assign to staff
            RelateFunctions.PopulateAllStaffDescLookUpCombo(cmb_AssnToStaff);

            // campaigns
            RelateFunctions.PopulateCombo(cmb_Campaign, "Campaign", "CampName", false);

            // interest
            RelateFunctions.PopulateCheckedListBox(cbx_Interests, "Service", "Description");
            // Stage, weighting and call-type lists come from the distinct values already stored on
            // Communication rows, not from a lookup table.
            string strSQL = "Select Distinct Stage as Description From Communication Order By Description";
            //Stage
            RelateFunctions.PopulateCombo(cmb_Stage, strSQL);

            strSQL = "Select Distinct Weighting as Description From Communication Order By Description";
            // weighting
            RelateFunctions.PopulateCombo(cmb_Weighting, strSQL);

            strSQL = "Select Distinct CallType as Description From Communication Order By Description";
            // Add creates a new outgoing message. The caller's id is copied onto the new record
            // only when it is positive, so an id of 0 leaves ClientID and SupplierID untouched.
            if (strMode == "Add")
            {
                if (strType == "Client" && intTypeID > 0)
                    objCommData.ClientID = intTypeID;
                if (strType == "Supplier" && intTypeID > 0)
                    objCommData.SupplierID = intTypeID;

                strDirection = "Out";

                //Set the default values
                cmb_Priority.SelectedIndex = cmb_Priority.Items.IndexOf("Normal");
                RelateFunctions.SetFocus(txt_To);
                // Staff callers get no prefilled address. For other types the To box takes the
                // e-mail address looked up for that record.
                if (strType != "Staff")
                    txt_To.Text = objCommData.GetEMailAddress(strType, intTypeID);

                // rdg_Indexon positions used throughout are 0 Client, 1 Contact, 2 Prospect and 3
                // Supplier, with strIndexOn holding the matching word.
                if (strType == "Supplier")
                {
                    rdg_Indexon.SelectedIndex = 3;
                    strIndexOn = "Supplier";
                }
                else
                {
                    // get the list or prospect, and index this to the operations as
                    // the default item!
                    if (intTypeID > 0 && strType == "Client")
                    {
                        // The client's stored ClientType decides the index. A type other than
                        // Client, Contact or Prospect still goes into strIndexOn but leaves the
                        // radio group unchanged.
                        strCType = RelateFunctions.GetString("Client", "ClientType", intTypeID);
                        strIndexOn = strCType;
                        if (strCType == "Client")
                            rdg_Indexon.SelectedIndex = 0;
                        if (strCType == "Contact")
                            rdg_Indexon.SelectedIndex = 1;
                        if (strCType == "Prospect")
                            rdg_Indexon.SelectedIndex = 2;
                    }
                    else
                    {
                        // Reached for a client with no positive id and for any type other than
                        // Supplier or Client, such as Staff.
                        rdg_Indexon.SelectedIndex = 0;
                        strIndexOn = "Client";
                    }
                }
            }
            // The attachment check reads boolHasAttachment as it stands after PopulateData. View
            // loads the record without fetching attachments.
            if (strMode == "Edit" || strMode == "Resend")
            {
                PopulateData(intUniqueID);
                if (boolHasAttachment)
                    GetAttachments();
            }
            if (strMode == "View")
            {
                PopulateData(intUniqueID);
            }
            // A reply starts from the original record but becomes an unsent outgoing message with
            // no status or end time. Its end fields are disabled, and unlike Forward and Redirect
            // below, attachments are not fetched.
            if (strMode == "Reply" || strMode == "ReplyAll")
            {
                PopulateData(intUniqueID);
                cmb_CommStatus.Text = "";
                cmb_EndDate.Date = dtNull;
                cmb_EndTime.Text = "";
                cmb_EndDate.Enabled = false;
                cmb_EndTime.Enabled = false;
                objCommData.Direction = "Out";
                objCommData.Status = "Unsent";
            }

            // Forward and Redirect reset the record like a reply, but they keep the attachments
            // and move focus to the recipient box.
            if (strMode == "Forward" || strMode == "Redirect")
            {
                PopulateData(intUniqueID);
                if (boolHasAttachment)
                    GetAttachments();
                cmb_CommStatus.Text = "";
                cmb_EndDate.Date = dtNull;
                cmb_EndTime.Text = "";
                cmb_EndDate.Enabled = false;
                cmb_EndTime.Enabled = false;
                objCommData.Direction = "Out";
                objCommData.Status = "Unsent";
                RelateFunctions.SetFocus(txt_To);
            }

            // The client TextChanged handler is attached last, so text set while loading does not
            // fire it. For the Architects registration type it is not attached at all.
            if (RelateVariables.RegistrationType.Trim() == "Architects")
            {
            }
            else
                cmb_Client.TextChanged += new EventHandler(cmb_Client_TextChanged);
            RelateFunctions.UnLockWindow();
            this.Refresh();
            System.Windows.Forms.Cursor.Current = Cursors.Default;
        }

        private string ReplaceContentID(string strInner)
        {
            int i = 0, i1 = 0, i2 = 0, i3 = 0, i4 = 0, i5 = 0;
            string strHere = "";
            while (true)
            {
                i = strInner.IndexOf("<IMG", i, StringComparison.OrdinalIgnoreCase);
                if (i > -1)
                {
                    i4 = strInner.IndexOf(">", i + 1);
                    i1 = strInner.IndexOf("SRC", i, i4 - i, StringComparison.OrdinalIgnoreCase);
                    //We got everything in between the <IMAGE and the > please extract the contentID
                    if (i1 < 0)
                    {
                        i = i + 4;
                        continue;
                    }
                    i4 = strInner.IndexOf(">", i + 1);
                    i1 = strInner.IndexOf("=http://", i1, i4 - i1, StringComparison.OrdinalIgnoreCase);
                    if (i1 >= 0)
                    {
                        i = i + 4;
                        continue;
                    }
                    if (i1 == -1)
                    {
                        i1 = strInner.IndexOf("SRC", i, StringComparison.OrdinalIgnoreCase);
                        if (i1 < 0)
                        {
                            i = i + 4;
                            continue;
                        }
                        // i1 now points at the = of the src attribute.
                        i1 = strInner.IndexOf("=", i1, i4 - i1, StringComparison.OrdinalIgnoreCase);
                        if (i1 < 0)
                        {
                            i = i + 4;
                            continue;
                        }
                        // A count of 1 tests only the character right after =. i3 is the closing
                        // quote.
                        i2 = strInner.IndexOf("\"", i1 + 1, 1);
                        i3 = strInner.IndexOf("\"", i2 + 1);
                        // The start, i1+6, skips =, the opening quote and four prefix characters.
                        // The length, i3-i1-6, stops before the closing quote. Example: with = at
                        // 20, the quote at 21 and the closing quote at 30, the id is characters 26
                        // to 29.
                        strHere = strInner.Substring(i1 + 6, i3 + 1 - (i1 + 7));

                        // Single quotes are doubled so the id cannot close the DataTable filter
                        // literal early.
                        DataRow[] dr = dtContentID.Select("ContentID='" + strHere.Replace("'", "''") + "'");

                        if (dr.Length > 0)
                        {
                            // Removes the id plus its four prefix characters from just after the
                            // opening quote. The mapped value is then inserted at i2+1, which is
                            // the same position, i1+2.
                            strInner = strInner.Remove(i1 + 2, strHere.Length + 4);
                            strInner = strInner.Insert(i2 + 1, dr[0][1].ToString());

                            i5++;
                        }
                        // Scanning resumes from the closing quote's position.
                        if (i3 >= 0)
                            i = i3;
                        else
                            i = i + 4;
                    }
                }
                else
                {
                    break;
                }
                if (i >= strInner.Length)
                {
                    break;
                }
            }
            return strInner;
        }

        /// <summary>
        /// Rebuilds the interests list, clears every tick, then ticks the services whose ids appear
        /// in the comma-separated strServicesPos. Example: "3, 7," ticks the descriptions of
        /// services 3 and 7, and the empty trailing piece is skipped. Items are matched by
        /// description, so every item carrying that description is ticked.
        /// </summary>
        private void RefreshServiceList(string strServicesPos)
        {
            RelateFunctions.PopulateCheckedListBox(cbx_Interests, "Service", "Description");
            string strInterest = "";
            string[] strArray = null;
            for (int i = 0; i <= cbx_Interests.Items.Count - 1; i++)
            {
                cbx_Interests.SetItemCheckState(i, System.Windows.Forms.CheckState.Unchecked);
            }
            strArray = strServicesPos.Split(',');
            foreach (object objService in strArray)
            {
                if (objService.ToString().Trim().Length > 0)
                {
                    // Convert.ToInt32 throws on a non-numeric piece, and nothing here catches it.
                    // A service whose description comes back blank ticks nothing.
                    strInterest = RelateFunctions.GetString("Service", "Description", Convert.ToInt32(objService.ToString().Trim()));
                    if (strInterest.Trim() != "")
                    {
                        foreach (CheckedListBoxItem objItem in cbx_Interests.Items)
                        {
                            if ((objItem.Value).Equals(strInterest))
                            {
                                objItem.CheckState = CheckState.Checked;
                            }//if
                        }//foreach
                    }//if
                }
            } // foreach inner
        }

        public static void AddHtmlTag(Communication objComdata, string strBodyContents)
        {
            int i = 0, v = 0, k = 0;
            string strHere = "";
            bool boolHasHTTP = false;
            // Delimiters that end an address. Because <br> contains < and >, converted line breaks
            // also end an address.
            char[] chrDest = new char[] { ' ', '<', '>', ':', '[', ']' };
            try
            {
                // \r\n is replaced before \n so a Windows line break gives one <br>, not two.
                strBodyContents = strBodyContents.Replace("\r\n", "<br>");
                strBodyContents = strBodyContents.Replace("\n", "<br>");
                i = strBodyContents.IndexOf("www.");
                //No HTTPS....
                while (i > -1)
                {
                    boolHasHTTP = false;
                    if (i > 6)
                    {
                        if (strBodyContents.Substring(i - 7, 7) == "http://")
                            boolHasHTTP = true;
                    }
                    //Find the First ' ' or < or > or :
                    k = strBodyContents.IndexOfAny(chrDest, i);
                    if (boolHasHTTP)
                    {
                        i = i - 7;
                        strHere = strBodyContents.Substring(i, k - i);
                        strBodyContents = strBodyContents.Substring(0, i) + "<a href='" + strHere + "'>" + strHere + "</a>" + strBodyContents.Substring(k);
                        k = k + 14 + strHere.Length;
                    }
                    else
                    {
                        strHere = strBodyContents.Substring(i, k - i);
                        strBodyContents = strBodyContents.Substring(0, i) + "<a href='http://" + strHere + "'>" + strHere + "</a>" + strBodyContents.Substring(k);
                        k = k + 21 + strHere.Length;
                    }
                    i = strBodyContents.IndexOf("www.", k);
                }

                // An @ is treated as part of an e-mail address only when the characters on both
                // sides are not spaces. Otherwise the search moves to the next @.
                i = strBodyContents.IndexOf("@");
                k = 0;
                bool boolIsMailTo = false;
                while (i > -1)
                {
                    boolIsMailTo = false;
                    try
                    {
                        // At the very start or end of the body Substring throws; the exception is
                        // swallowed and strHere keeps its earlier value.
                        strHere = strBodyContents.Substring(i - 1, 1);
                    }
                    catch
                    { }
                    if (strHere != " ")
                    {
                        try
                        {
                            strHere = strBodyContents.Substring(i + 1, 1);
                        }
                        catch
                        { }
                        if (strHere != " ")
                        {
                            for (int i1 = i; i1 > 0; i1--)
                            {
                                strHere = strBodyContents.Substring(0, i);
                                v = strHere.IndexOfAny(chrDest, i1);
                                if (v > -1)
                                {
                                    break;
                                }
                            }
                            v = v + 1;
                            //Find the previous character which is a space or < or > or :
                            if (v > 6)
                            {
                                if (strBodyContents.Substring(v - 7, 7) == "mailto:")
                                    boolIsMailTo = true;
                            }
                            //Find the First ' ' or < or > or :
                            k = strBodyContents.IndexOfAny(chrDest, i);
                            if (boolIsMailTo)
                            {
                                v = v - 7;
                                strHere = strBodyContents.Substring(v, k - v);
                                strBodyContents = strBodyContents.Substring(0, v) + "<a href='" + strHere + "'>" + strHere + "</a>" + strBodyContents.Substring(k);
                                k = k + 14 + strHere.Length;
                            }
                            else
                            {
                                strHere = strBodyContents.Substring(v, k - v);
                                strBodyContents = strBodyContents.Substring(0, v) + "<a href='mailto:" + strHere + "'>" + strHere + "</a>" + strBodyContents.Substring(k);
                                k = k + 21 + strHere.Length;
                            }
                            i = strBodyContents.IndexOf("@", k);
                        }
                        else
                            i = strBodyContents.IndexOf("@", i + 1);
                    }
                    else
                        i = strBodyContents.IndexOf("@", i + 1);
                }

                i = strBodyContents.IndexOf("ftp://");
                while (i > -1)
                {
                    i = i + 6;
                    k = strBodyContents.IndexOfAny(chrDest, i);
                    i = i - 6;
                    strHere = strBodyContents.Substring(i, k - i);
                    strBodyContents = strBodyContents.Substring(0, i) + "<a href='" + strHere + "'>" + strHere + "</a>" + strBodyContents.Substring(k);
                    // Here the anchor adds exactly 15 characters, so k lands just after </a>.
                    k = k + 15 + strHere.Length;
                    i = strBodyContents.IndexOf("ftp://", k);
                }
                i = strBodyContents.IndexOf("news://");
                while (i > -1)
                {
                    i = i + 7;
                    k = strBodyContents.IndexOfAny(chrDest, i);
                    i = i - 7;
                    strHere = strBodyContents.Substring(i, k - i);
                    strBodyContents = strBodyContents.Substring(0, i) + "<a href='" + strHere + "'>" + strHere + "</a>" + strBodyContents.Substring(k);
                    k = k + 15 + strHere.Length;
                    i = strBodyContents.IndexOf("news://", k);
                }

                //https://
                i = strBodyContents.IndexOf("https://");
                while (i > -1)
                {
                    i = i + 8;
                    k = strBodyContents.IndexOfAny(chrDest, i);
                    i = i - 8;
                    strHere = strBodyContents.Substring(i, k - i);
                    strBodyContents = strBodyContents.Substring(0, i) + "<a href='" + strHere + "'>" + strHere + "</a>" + strBodyContents.Substring(k);
                    k = k + 15 + strHere.Length;
                    i = strBodyContents.IndexOf("https://", k);
                }
                i = strBodyContents.IndexOf("http://");
                while (i > -1)
                {
                    i = i + 7;
                    if (strBodyContents.Substring(i, 3) == "www")
                    {
                        i = strBodyContents.IndexOf("http://", i);
                    }
                    else
                    {
                        //Find the First ' ' or < or > or :
                        k = strBodyContents.IndexOfAny(chrDest, i);
                        i = i - 7;
                        strHere = strBodyContents.Substring(i, k - i);
                        strBodyContents = strBodyContents.Substring(0, i) + "<a href='" + strHere + "'>" + strHere + "</a>" + strBodyContents.Substring(k);
                        k = k + 15 + strHere.Length;
                        i = strBodyContents.IndexOf("http://", k);
                    }
                }
                // Only reached when every pass completed; the catch below stores the partly
                // converted body the same way.
                objComdata.PlainText = "N";
                objComdata.Body = strBodyContents;
            }
            catch
            {
                objComdata.PlainText = "N";
                objComdata.Body = strBodyContents;
            }
        }

        /// <summary>
        /// Copies objCommData onto the controls in this order: owner and status, history flag,
        /// assignment, sent time, campaign, stage, weighting, interests and end or follow-up time.
        /// It then sets the client or supplier indexing and folder, the read-only locks for Edit,
        /// and finally, for Edit, View and Resend, the addresses, subject and body.
        /// </summary>
        private void SetValueToControls()
        {
            // The record's owner and status replace any earlier values in intStaffID and
            // strStatus.
            intStaffID = objCommData.StaffID;
            strStatus = objCommData.Status;
            string strIndex = "";
            cmb_Priority.SelectedIndex = cmb_Priority.Items.IndexOf(objCommData.Priority.Trim());
            // The history flag is read as History for the current staff member's own records and
            // as AssignToHistory for records owned by someone else.
            if (objCommData.StaffID == StaffId)
                chk_SendToHistory.Checked = objCommData.CheckStatus("History", objCommData.ID);
            else
                chk_SendToHistory.Checked = objCommData.CheckStatus("AssignToHistory", objCommData.ID);
            // An assignment id of 0 or less leaves the assigned-staff box blank.
            if (objCommData.AssignToID > 0)
                cmb_AssnToStaff.Text = RelateFunctions.GetDescComboText("Staff", "Code", "Name", objCommData.AssignToID);
            else
                cmb_AssnToStaff.Text = "";
            // The sent label shows the start date, with the start time appended when one is
            // stored. It is blank when the start date is blank.
            if (
            RelateFunctions.IsBlankDate(objCommData.StartDate) == false)
            {
                if (objCommData.StartTime.Length == 0)
                    lbl_SentValue.Text = objCommData.StartDate.ToShortDateString();
                else
                    lbl_SentValue.Text = objCommData.StartDate.ToShortDateString() + " " + objCommData.StartTime;
            }
            else
                lbl_SentValue.Text = "";

            // Any id above -1, including 0, is treated as a set campaign.
            if (objCommData.CampaignID > -1)
            {
                cmb_Campaign.Text = objCommData.CampaignName;
            }
            else
                cmb_Campaign.Text = "";
            txt_CampaignValue.dblValue = objCommData.CampaignValue;
            cmb_Stage.Text = objCommData.Stage;
            cmb_Weighting.Text = objCommData.Weighting;
            // Interest holds the comma-separated service ids that get ticked in the interests
            // list.
            RefreshServiceList(objCommData.Interest);
            cmb_CallType.Text = objCommData.CallType;
            cmb_CommStatus.Text = objCommData.CommStatus;
            // Both branches enable the end date and time. Only Completed shows the end date,
            // falling back to today and the current time when none is stored. Any other status
            // shows the follow-up date in the same control.
            if (objCommData.CommStatus == "Completed")
            {
                cmb_EndDate.Enabled = true;
                cmb_EndTime.Enabled = true;

                // For a completed message, the stored end date and time are shown. The current
                // date and time are used only when no end date is stored.
                cmb_EndDate.Date = objCommData.EndDate;
                cmb_EndTime.Text = objCommData.EndTime.ToString();
                if (RelateFunctions.IsBlankDate(objCommData.EndDate))
                {
                    cmb_EndDate.Date = System.DateTime.Today;
                    cmb_EndTime.Text = RelateFunctions.GetTime(System.DateTime.Now);
                }
            }
            else
            {
                cmb_EndDate.Enabled = true;
                cmb_EndTime.Enabled = true;
                cmb_EndDate.Date = objCommData.FollowupDate;
                cmb_EndTime.Text = objCommData.EndTime.ToString();
            }
            // Client/prospect/contact and job mail merges show "Multiple Clients" and, for jobs,
            // "Multiple Jobs". The client and job boxes are locked, and indexing is fixed on
            // Client.
            if (strMailMargeType == "Client/Prospects/Contacts" || strMailMargeType == "Job")
            {
                rdg_Indexon.SelectedIndex = 0;
                cmb_Client.Text = "Multiple Clients";
                if (strMailMargeType == "Job")
                    cmb_Job.Text = "Multiple Jobs";
                else
                    cmb_Job.Text = "";
                RelateFunctions.MakeReadOnly(cmb_Client, true);
                rdg_Indexon.Enabled = false;
                lbl_Client.ReadOnly = true;

                RelateFunctions.MakeReadOnly(cmb_Job, true);
                lbl_Job.ReadOnly = true;
            }
            else
            {
                // strIndexOn is a form field. The client's type overrides it, and a supplier id
                // sets Supplier only when there is no client id. A Supplier mail merge always sets
                // Supplier, and an empty value falls back to Client. Any other value already in
                // the field is kept.
                RelateFunctions.MakeEnabled(cmb_Client, true);
                rdg_Indexon.Enabled = true;
                if (objCommData.ClientID > 0)
                {
                    string strClientType = RelateFunctions.GetString("Client", "ClientType", objCommData.ClientID).Trim();
                    if (strClientType != "")
                    {
                        strIndexOn = strClientType;
                    }
                }
                else
                {
                    if (objCommData.SupplierID > 0)
                    {
                        strIndexOn = "Supplier";
                    }
                }
                if (strMailMargeType == "Supplier")
                {
                    strIndexOn = "Supplier";
                }
                if (strIndexOn == "")
                    strIndexOn = "Client";
                if (strIndexOn == "Client")
                    rdg_Indexon.SelectedIndex = 0;
                else if (strIndexOn == "Contact")
                    rdg_Indexon.SelectedIndex = 1;
                else if (strIndexOn == "Prospect")
                    rdg_Indexon.SelectedIndex = 2;
                else if (strIndexOn == "Supplier")
                    rdg_Indexon.SelectedIndex = 3;

                if (strIndexOn == "Client")
                {
                    if (objCommData.ClientID > 0)
                    {
                        cmb_Client.Text = objCommData.GetClientNameWithCode();
                        // Jobs are loaded only when IsClient accepts the displayed name. Otherwise
                        // the job box is cleared and locked.
                        if (IsClient(cmb_Client.Text))
                        {
                            RelateFunctions.MakeEnabled(cmb_Job, true);
                            boolHasJob = RelateFunctions.PopulateDescLookUpCombo(cmb_Job, "Job", "Code", "Name", "Where ClientID = " + objCommData.ClientID.ToString() + " ");
                            if (objCommData.JobID > 0)
                                cmb_Job.Text = RelateFunctions.GetDescComboText("Job", "Code", "Name", objCommData.JobID);
                            else
                                cmb_Job.Text = "";
                        }
                        else
                        {
                            cmb_Job.Text = "";
                            RelateFunctions.MakeReadOnly(cmb_Job, true);
                            lbl_Job.ReadOnly = true;
                        }

                        if (RelateSettings.UseCommFolders == "Yes")
                        {
                            FolderInfo objFolderInfo = new FolderInfo();
                            objFolderInfo.ConnStr = RelateVariables.ConnectionString;

                            //Get the Client Structure Table...
                            dtClientStructure = new DataTable();

                            // PopulateTreeView returns the key of this record's folder node, and
                            // the whole tree is searched for it. When it is missing, the default
                            // client folder id is used instead.
                            string strNodeKey = PopulateTreeView("Client");

                            TreeNode[] tn = tvw_Generic.Nodes.Find(strNodeKey, true);
                            if (tn.Length > 0)
                            {
                                tvw_Generic.Enabled = true;
                                tvw_Generic.SelectedNode = tn[0];
                            }
                            else
                            {
                                string nkey = "";
                                //there is no folder for this client or prospect..
                                try
                                {
                                    // A failed conversion gives "0". Key "0" disables the tree and
                                    // hides the footer; any other default key shows the footer
                                    // with the selected folder's full path.
                                    nkey = Convert.ToString(RelateVariables.DefClientFolderID);
                                }
                                catch
                                {
                                    nkey = "0";
                                }

                                tn = tvw_Generic.Nodes.Find(nkey, true);
                                tvw_Generic.SelectedNode = tn[0];
                                if (nkey == "0")
                                {
                                    tvw_Generic.Enabled = false;
                                    pnl_FolderFooter.Visible = false;
                                }
                                else
                                {
                                    tvw_Generic.Enabled = true;
                                    pnl_FolderFooter.Visible = true;
                                    lbl_FolderFooter.Text = "This Communication has been indexed into " + tvw_Generic.SelectedNode.FullPath + " folder.";
                                }
                            }
                        }
                        // A stored contact name is shown only when it is not empty.
                        if (objCommData.Contact.Length > 0)
                            cmb_Contact.Text = objCommData.Contact;
                    }
                    else
                    {
                        cmb_Client.Text = "";
                        cmb_Job.Text = "";
                        RelateFunctions.MakeReadOnly(cmb_Job, true);
                        lbl_Job.ReadOnly = true;
                    }
                }
                else if (strIndexOn == "Supplier")
                {
                    // A supplier mail merge shows the "Multiple Supplier" placeholder and locks
                    // both the supplier box and the indexing choice.
                    if (strMailMargeType == "Supplier")
                    {
                        cmb_Supplier.Text = "Multiple Supplier";
                        RelateFunctions.MakeReadOnly(cmb_Supplier, true);
                        rdg_Indexon.Enabled = false;
                        lbl_Supplier.ReadOnly = true;
                    }
                    else
                    {
                        RelateFunctions.MakeEnabled(cmb_Supplier, true);
                        rdg_Indexon.Enabled = true;
                        if (objCommData.SupplierID > 0)
                        {
                            cmb_Supplier.Text = objCommData.GetSupplierNameWithCode();
                            if (RelateSettings.UseCommFolders == "Yes")
                            {
                                // The supplier folder is resolved like the client one, falling
                                // back to DefSupplierFolderID.
                                string strNodeKey = PopulateTreeView("Supplier");

                                TreeNode[] tn = tvw_Generic.Nodes.Find(strNodeKey, true);
                                if (tn.Length > 0)
                                {
                                    tvw_Generic.Enabled = true;
                                    tvw_Generic.SelectedNode = tn[0];
                                }
                                else
                                {
                                    string nkey = "";
                                    //there is no folder for this supplier..
                                    try
                                    {
                                        nkey = Convert.ToString(RelateVariables.DefSupplierFolderID);
                                    }
                                    catch
                                    {
                                        nkey = "0";
                                    }

                                    tn = tvw_Generic.Nodes.Find(nkey, true);
                                    tvw_Generic.SelectedNode = tn[0];
                                    if (nkey == "0")
                                    {
                                        tvw_Generic.Enabled = false;
                                        pnl_FolderFooter.Visible = false;
                                    }
                                    else
                                    {
                                        tvw_Generic.Enabled = true;
                                        pnl_FolderFooter.Visible = true;
                                        lbl_FolderFooter.Text = "This Communication has been indexed into " + tvw_Generic.SelectedNode.FullPath + " folder.";
                                    }
                                }
                            }
                            if (objCommData.Contact.Length > 0)
                                cmb_Contact.Text = objCommData.Contact;
                        }
                        else
                            cmb_Supplier.Text = "";
                    }
                }
                else if (strIndexOn == "Contact" || strIndexOn == "Prospect")
                {
                    //either contact and prospect...
                    if (objCommData.ClientID > 0)
                    {
                        cmb_ContactProspect.Text = RelateFunctions.GetDescComboText("Client", "", "Name", objCommData.ClientID);
                        // With PostProspectWIP set to Yes, a prospect's jobs are loaded as for a
                        // client, and the displayed text is reduced by GetDescFromCodeDescCombo.
                        if (RelateSettings.PostProspectWIP == "Yes" && strIndexOn == "Prospect")
                        {
                            cmb_ContactProspect.Text = RelateFunctions.GetDescFromCodeDescCombo(cmb_ContactProspect.Text);
                            RelateFunctions.MakeEnabled(cmb_Job, true);
                            boolHasJob = RelateFunctions.PopulateDescLookUpCombo(cmb_Job, "Job", "Code", "Name", "Where ClientID = " + objCommData.ClientID.ToString() + " ");
                            if (objCommData.JobID > 0)
                                cmb_Job.Text = RelateFunctions.GetDescComboText("Job", "Code", "Name", objCommData.JobID);
                            else
                                cmb_Job.Text = "";
                        }
                        if (RelateSettings.UseCommFolders == "Yes")
                        {
                            string strNodeKey = PopulateTreeView("Client");

                            TreeNode[] tn = tvw_Generic.Nodes.Find(strNodeKey, true);
                            if (tn.Length > 0)
                                tvw_Generic.SelectedNode = tn[0];
                            else
                            {
                                //there is no folder for this client or prospect..
                                string nkey = "";
                                try
                                {
                                    nkey = Convert.ToString(RelateVariables.DefClientFolderID);
                                }
                                catch
                                {
                                    nkey = "0";
                                }

                                tn = tvw_Generic.Nodes.Find(nkey, true);
                                tvw_Generic.SelectedNode = tn[0];
                                if (nkey == "0")
                                {
                                    tvw_Generic.Enabled = false;
                                    pnl_FolderFooter.Visible = false;
                                }
                                else
                                {
                                    tvw_Generic.Enabled = true;
                                    pnl_FolderFooter.Visible = true;
                                    lbl_FolderFooter.Text = "This Communication has been indexed into " + tvw_Generic.SelectedNode.FullPath + " folder.";
                                }
                            }
                        }
                        if (objCommData.Contact.Length > 0)
                            cmb_Contact.Text = objCommData.Contact;
                    }
                    else
                    {
                    }
                }
            }

            // Editing a message whose status is neither Unsent nor Draft locks the sender,
            // priority, recipients and subject. An unsent mail-merge message, whose To begins with
            // Undisclosed-Recipient, locks the same fields except the subject.
            if (strMode == "Edit")
            {
                if (objCommData.Status != "Unsent" && objCommData.Status != "Draft")
                {
                    cmb_From.ReadOnly = true;
                    cmb_From.MustBeValid = false;

                    cmb_Priority.ReadOnly = true;

                    lbl_To.ReadOnly = true;
                    txt_To.ReadOnly = true;

                    lbl_Cc.ReadOnly = true;
                    txt_CC.ReadOnly = true;

                    lbl_Bcc.ReadOnly = true;
                    txt_BCC.ReadOnly = true;

                    txt_Subject.ReadOnly = true;
                }
                if (objCommData.Status == "Unsent" && objCommData.ToAddress.StartsWith("Undisclosed-Recipient"))
                {
                    cmb_From.ReadOnly = true;
                    cmb_From.MustBeValid = false;

                    cmb_Priority.ReadOnly = true;

                    lbl_To.ReadOnly = true;
                    txt_To.ReadOnly = true;

                    lbl_Cc.ReadOnly = true;
                    txt_CC.ReadOnly = true;

                    lbl_Bcc.ReadOnly = true;
                    txt_BCC.ReadOnly = true;
                }
                chk_Fax.Visible = true;
            }

            //Check whether there is any HTML Code only at that point of time act...
            if (objCommData.PlainText == "Y")
                AddHtmlTag(objCommData, objCommData.Body);

            if (strMode == "Edit")
            {
                if (objCommData.Status != "Unsent" && objCommData.Status != "Draft")
                {
                }
            }
            // A body stored as plain text was converted by AddHtmlTag just above, so SetBodyHTML
            // below receives HTML. Scanned documents always count as having an attachment; other
            // types follow HasAttachment = Y.
            if (objCommData.CommType == "Scanned-Doc")
                boolHasAttachment = true;
            else
            {
                if (objCommData.HasAttachment == "Y")
                    boolHasAttachment = true;
                else
                    boolHasAttachment = false;
            }

            // Edit, View and Resend show the stored direction, subject, addresses and body.
            if (strMode == "Edit" || strMode == "View" || strMode == "Resend")
            {
                strDirection = objCommData.Direction;
                txt_Subject.Text = objCommData.Subject;
                string strHere = "";
                // For a mail-merge message the To box shows the address fetched for this record
                // and caller, falling back to the stored To text when the fetch returns nothing.
                if (objCommData.ToAddress.StartsWith("Undisclosed-Recipient"))
                {
                    strHere = objCommData.FetchMailMergeAddressID(intUniqueID, intTypeID, strType, RelateVariables.ConnectionString);
                    if (strHere.Length > 0)
                        txt_To.Text = strHere.Trim();
                    else
                        txt_To.Text = objCommData.ToAddress;
                }
                else
                    txt_To.Text = objCommData.ToAddress;
                txt_CC.Text = objCommData.CCAddress;
                txt_BCC.Text = objCommData.BCCAddress;
                // Resend sends from strEMailAddress. The other modes replace the sender list with
                // only the stored sender and select it.
                if (strMode == "Resend")
                    cmb_From.Text = strEMailAddress;
                else
                {
                    cmb_From.Items.Clear();
                    cmb_From.Items.Add(objCommData.FromAddress);
                    cmb_From.SelectedIndex = cmb_From.Items.IndexOf(objCommData.FromAddress);
                }
                try
                {
                    // The body is first shown as stored, and any failure here is ignored.
                    SetBodyHTML(objCommData.Body);
                }
                catch
                {
                }

                lvw_Attachments.Items.Clear();
                // ReplaceContentID looks ids up in dtContentID and runs after GetContentID and
                // GetAttachmentNames. Its rewritten body replaces the first one; if it throws, the
                // first body stays on screen.
                GetContentID();
                GetAttachmentNames();
                try
                {
                    try
                    {
                        string strTemp = ReplaceContentID(objCommData.Body);
                        SetBodyHTML(strTemp);
                    }
                    catch
                    {
                    }
                }
                finally
                {
                }
            }
            // The attachment list collapses to zero height when it has no items.
            if (this.lvw_Attachments.Items.Count > 0)
                lvw_Attachments.Height = 65;
            else
                lvw_Attachments.Height = 0;
            // AttachmentExtracted is set for the Scanned-Doc and Document types and cleared for
            // all others.
            if (this.objCommData.CommType == "Scanned-Doc" || objCommData.CommType == "Document")
                AttachmentExtracted = true;
            else
                AttachmentExtracted = false;
        }
    }
}
