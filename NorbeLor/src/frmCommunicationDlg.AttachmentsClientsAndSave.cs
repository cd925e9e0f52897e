/*
 * Gives a communication dialog its attachment handling, client, job and supplier lookups, and a
 * status save. GetOrganisedAttachmentStore maps a record's start date to a sub-folder of the
 * attachment store. GetContentID and GetAttachmentNames use that folder to reopen the stored .rml
 * message, decode its parts into temp folders and fill dtContentID, lvw_Attachments and
 * ils_attachment. Client and supplier combo text in the form "Name [Code]" is resolved to IDs on
 * objCommData, and those IDs drive the job combo, the contact query and the folder tree. The load
 * handler checks storage and locks the index controls, and the Save & Close button writes status
 * and dates for intUniqueID with a parameterised update.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using Relate.Controls;
using Relate.Collection;
using VelroZo;
using Quiksoft.EasyMail;
using Quiksoft.EasyMail.SMTP;
using Parse = Quiksoft.EasyMail.Parse;
using System.Data.SqlClient;

namespace NorbeLor
{
    public partial class frmCommunicationDlg : frm_Master
    {
        /// <summary>
        /// Builds the folder for a record from RelateVariables.OrganiseBy and the start date.
        /// "Yearly" gives store\Y. "Monthly" gives store\Y\Y-&lt;month name&gt;. "Weekly" gives
        /// store\Y\Y Week N [start - end]. "None" gives the store itself. The checks are separate
        /// ifs, but only one can match, because each compares the same setting for equality. Any
        /// other setting value leaves the result as an empty string.
        /// </summary>
        public static string GetOrganisedAttachmentStore(DateTime dtStartDate, string strAttachmentStore)
        {
            string strOrganisedStore = "";

            DateTime dtStart = new DateTime();
            DateTime dtEnd = new DateTime();

            int intWeek = 0;
            int intYear = 0;

            if (RelateVariables.OrganiseBy == "Yearly")
            {
                strOrganisedStore = strAttachmentStore + @"\" + dtStartDate.Year.ToString();
            }

            if (RelateVariables.OrganiseBy == "Monthly")
            {
                strOrganisedStore = strAttachmentStore + @"\" + dtStartDate.Year.ToString().Trim() + @"\" + dtStartDate.Year.ToString().Trim() + "-" + RelateFunctions.GetMonthName(dtStartDate.Month).Trim();
            }

            if (RelateVariables.OrganiseBy == "Weekly")
            {
                intYear = 0;
                // GetBatchID supplies the week number, and the year is then chosen to match it.
                intWeek = RelateFunctions.GetBatchID(dtStartDate, "Week");
                // A January date numbered week 52 or 53 belongs to the last week of the previous
                // year, so it is filed under Y-1. A December date with the same week number stays
                // in year Y, and so does every other week.
                if (intWeek == 52 || intWeek == 53)
                {
                    if (dtStartDate.Month == 1)
                        intYear = dtStartDate.Year - 1;
                    else
                        intYear = dtStartDate.Year;
                }
                else
                    intYear = dtStartDate.Year;

                // The week's first and last days come from the adjusted year, so the bracketed
                // range in the folder name agrees with the year folder it sits in.
                dtStart = RelateFunctions.GetWeekBatchStartEnd(true, intWeek, intYear);
                dtEnd = RelateFunctions.GetWeekBatchStartEnd(false, intWeek, intYear);

                strOrganisedStore = strAttachmentStore + @"\" + intYear.ToString().Trim() + @"\" + intYear.ToString().Trim() + " Week " + intWeek.ToString().Trim() +
                                    " [" + dtStart.ToString("dd-MM-yyyy") + " - " + dtEnd.ToString("dd-MM-yyyy") + "]";
            }

            if (RelateVariables.OrganiseBy == "None")
            {
                strOrganisedStore = strAttachmentStore;
            }

            // Trimming cannot turn a non-empty path into an empty one, so callers can test the
            // result for emptiness to detect an unknown OrganiseBy value.
            return strOrganisedStore.Trim();
        }

        /// <summary>
        /// Extracts every message part that carries a Content-ID into the record's temp directory
        /// and lists it in dtContentID. The file read is &lt;organised
        /// store&gt;\&lt;Direction&gt;MSG_&lt;ID&gt;.rml. Nothing is extracted unless the record is
        /// an E-Mail or Fax and that file opens; in those cases the table ends up empty.
        /// </summary>
        private void GetContentID()
        {
            // Sets the strAttachmentStore field, which GetAttachmentNames later reads to build the
            // same organised path.
            strAttachmentStore = RelateVariables.AttachmentStore;

            string strOrganisedStore = "";

            // The table is rebuilt before the type check, so callers always get the three columns
            // and never rows left over from a previous call.
            dtContentID = new DataTable();

            dtContentID.Columns.Add("ContentID", System.Type.GetType("System.String"));
            dtContentID.Columns.Add("FileName", System.Type.GetType("System.String"));
            dtContentID.Columns.Add("AttachFile", System.Type.GetType("System.String"));

            if (objCommData.CommType != "E-Mail" && objCommData.CommType != "Fax")
                return;

            FileStream ofsDecode = null;
            string strType = "";
            string strSubType = "";

            // A saved record is reloaded first, so StartDate and Direction, which build the file
            // path, are current.
            if (objCommData.ID > 0)
                objCommData.FetchData();

            strOrganisedStore = GetOrganisedAttachmentStore(objCommData.StartDate, strAttachmentStore);
            string strFilename = strOrganisedStore + @"\" + objCommData.Direction + "MSG_" + objCommData.ID.ToString() + ".rml";

            try
            {
                // A missing or locked message file ends the method silently with the empty table.
                ofsDecode = new FileStream(strFilename, FileMode.Open, FileAccess.Read);
            }
            catch { return; }

            // The parsed message is kept in the Message field, so the rest of the form can use it
            // after this method returns.
            Message = new Parse.EmailMessage(ofsDecode);
            string strImageName = "";

            try
            {
                int i = 0;

                string strAttachmentFile = "";
                bool boolDecoded = false;

                string strContentID = "";

                foreach (Parse.EmailMessagePart oPart in Message.EmailMessageParts)
                {
                    strContentID = oPart.ContentID;
                    // The name is reset for every part, so the test below always generates a fresh
                    // name.
                    strImageName = "";

                    // Only parts with a Content-ID are decoded. boolDecoded is cleared again after
                    // each decoded part, so the next part is judged on its own ID.
                    if (strContentID.Length > 0)
                    {
                        boolDecoded = true;
                        strType = oPart.ContentType.Trim();
                        strSubType = oPart.ContentSubType.Trim();
                    }

                    if (boolDecoded)
                    {
                        // i counts decoded parts only. For example, the third part with a
                        // Content-ID and subtype png is written as image2.png.
                        if (strImageName.Length == 0) strImageName = "image" + i.ToString().Trim() + "." + strSubType;

                        strAttachmentFile = GetTempDirectory(objCommData.ID) + @"\" + strImageName;

                        try
                        {
                            // FileMode.Create overwrites any file of the same name left from an
                            // earlier open of this record.
                            FileStream ofsDecode2 = new FileStream(strAttachmentFile, FileMode.Create, FileAccess.Write);
                            oPart.DecodePart(ofsDecode2);
                            ofsDecode2.Close();

                            // The angle brackets around the header value are removed, so "<part1>"
                            // is stored as "part1".
                            if (strContentID.StartsWith("<"))
                                strContentID = strContentID.Remove(0, 1);
                            if (strContentID.EndsWith(">"))
                                strContentID = strContentID.Remove(strContentID.Length - 1, 1);

                            // The FileName column receives the full temp path and AttachFile
                            // receives the bare generated name. If decoding throws, no row is
                            // added, but i still advances, so names are never reused.
                            dtContentID.Rows.Add(new object[] { strContentID, strAttachmentFile, strImageName });
                        }
                        catch (Exception)
                        {
                        }

                        ++i;
                        boolDecoded = false;
                    }
                }

                // AcceptChanges marks the added rows as unchanged.
                dtContentID.AcceptChanges();
                ofsDecode.Close();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Fills the attachment list view and its image list. The primary source is the
        /// pipe-separated objCommData.Attachments string. If that yields no items and the record is
        /// flagged as having attachments, the method falls back to reading the attachments straight
        /// out of the stored .rml message. Paths here are built from intUniqueID rather than
        /// objCommData.ID.
        /// </summary>
        private void GetAttachmentNames()
        {
            int iPos = 0;
            string strFull = "";
            DataRow[] drrows = null;
            FileStream ofsDecode = null;

            string strOrganisedStore = "";
            strOrganisedStore = GetOrganisedAttachmentStore(objCommData.StartDate, strAttachmentStore);
            // The path is kept in strOriginalEMailFile, and the fallback below opens that file.
            strOriginalEMailFile = strOrganisedStore + @"\" + objCommData.Direction + "MSG_" + intUniqueID.ToString() + ".rml";

            char[] invalidChars = System.IO.Path.GetInvalidFileNameChars();

            if (objCommData.Attachments.Length > 0)
            {
                string[] values = null;
                // For example, "a\x.pdf|y.doc" gives two entries. An empty Attachments string
                // skips this whole block.
                values = objCommData.Attachments.Split(Convert.ToChar("|"));

                int c = 0;
                string Attachment = "";
                string strAbsoluteFileName = "";

                ils_attachment.Images.Clear();

                int j = 0;

                foreach (Object member in values)
                {
                    #region comments
                    //The if condition must be nested with the for loop
                    //to set absoute file name with this temp id
                    #endregion comments

                    if (objCommData.CommType == "Scanned-Doc" || objCommData.CommType == "Document")
                        strAbsoluteFileName = member.ToString();
                    else
                    {
                        Attachment = member.ToString();

                        // Strips any directory, so "a\b\x.pdf" becomes "x.pdf".
                        iPos = Attachment.LastIndexOf(@"\");
                        if (iPos > -1)
                            Attachment = Attachment.Substring(iPos + 1);

                        // Each e-mail entry gets its own numbered folder, so the second entry
                        // "x.pdf" maps to <temp>\1\x.pdf. Two attachments with the same name
                        // therefore get different paths.
                        strFull = GetTempDirectory(intUniqueID) + @"\" + j.ToString() + @"\" + Attachment;
                        j++;

                        strAbsoluteFileName = strFull;
                    }

                    // FileInfo.Name takes the last path segment, which gives a display name for
                    // document types whose entries are full paths.
                    FileInfo fiInfo = new FileInfo(strAbsoluteFileName);
                    Attachment = fiInfo.Name;

                    if (this.dtAttachFileNames != null)
                    {
                        // Single quotes are dropped so the filter expression stays well formed. As
                        // a result, a name such as O'Neil.pdf is compared as ONeil.pdf. A name
                        // already present in dtAttachFileNames is not listed again.
                        drrows = dtAttachFileNames.Select("FileName='" + Attachment.Replace("'", "") + "'");
                        if (drrows.Length == 0)
                        {
                            // The image list and the item index advance together through c, so
                            // item c always uses image c.
                            Icon icnImage = GetFileImageIndex(Attachment);
                            ils_attachment.Images.Add(icnImage);

                            lvw_Attachments.Items.Insert(c, Attachment, c);
                            // The first subitem holds the full path for the item.
                            lvw_Attachments.Items[c].SubItems.Add(strAbsoluteFileName);
                            c = c + 1;
                        }
                    }
                    else if (objCommData.CommType == "Scanned-Doc" || objCommData.CommType == "Document")
                    {
                        Icon icnImage = GetFileImageIndex(Attachment);
                        ils_attachment.Images.Add(icnImage);

                        lvw_Attachments.Items.Insert(c, Attachment, c);
                        lvw_Attachments.Items[c].SubItems.Add(strAbsoluteFileName);
                        c = c + 1;
                    }
                }

                values = null;
            }

            // The fallback runs only when the pass above listed nothing and HasAttachment is "Y".
            if (lvw_Attachments.Items.Count == 0 && objCommData.HasAttachment == "Y")
            {
                /**
				This method catches all attachments
				The normal read through Parse library doesn't read messages
				which do not have contentyyype specifically set as attachment
				**/

                try
                {
                    try
                    {
                        ofsDecode = new FileStream(strOriginalEMailFile, FileMode.Open, FileAccess.Read);
                    }
                    catch (Exception)
                    {
                        // An unreadable message file leaves the list empty without reporting an
                        // error.
                        return;
                    }

                    Parse.EmailMessage objMessage = new Parse.EmailMessage(ofsDecode);
                    string strImageName = "";
                    string Attachment = "";

                    int c = 0;
                    int i = 0;

                    foreach (Parse.Attachment memAttachment in objMessage.Attachments)
                    {
                        // Characters that are invalid in file names are removed from the
                        // attachment's file name before the name is matched and used as a path
                        // segment.
                        Attachment = memAttachment.Filename;
                        if (Attachment != "")
                        {
                            foreach (char invalidFileNameChar in invalidChars)
                            {
                                Attachment = Attachment.Replace(invalidFileNameChar.ToString(), "");
                            }
                        }

                        // Matching is a substring search across the whole pipe-joined Attachments
                        // string, not a comparison with each entry. An attachment whose name is
                        // not found is skipped.
                        iPos = objCommData.Attachments.IndexOf(Attachment);
                        if (iPos < 0)
                        {
                            #region comments
                            //Disconnect attachment rows from the attachment column in Communications table
                            //Attachment file doesn't even exist!
                            #endregion comments
                        }
                        else
                        {
                            strImageName = Attachment;

                            // i counts matched attachments only, so the numbered folders follow
                            // the order in which matches are found.
                            strFull = GetTempDirectory(intUniqueID) + @"\" + i.ToString() + @"\" + strImageName;

                            Icon icnImage = GetFileImageIndex(strImageName);
                            ils_attachment.Images.Add(icnImage);

                            lvw_Attachments.Items.Insert(c, strImageName, c);
                            lvw_Attachments.Items[c].SubItems.Add(GetTempDirectory(intUniqueID) + @"\" + i.ToString() + @"\" + strImageName);
                            c = c + 1;
                            i++;
                        }
                    }

                    ofsDecode.Close();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Removes every opening &lt;html...&gt; and &lt;body...&gt; tag and every closing
        /// &lt;/html&gt; and &lt;/body&gt; tag. It then wraps the result in fresh HTML and BODY
        /// tags, with BODY placed after &lt;/head&gt; when a head is present. For example,
        /// "&lt;html&gt;&lt;head&gt;h&lt;/head&gt;&lt;body&gt;x&lt;/body&gt;&lt;/html&gt;" becomes
        /// "&lt;HTML&gt;&lt;head&gt;h&lt;/head&gt;&lt;BODY&gt;x&lt;/BODY&gt;&lt;/HTML&gt;". The
        /// search is case-insensitive. If an exception is thrown, the string is returned as far as
        /// it was processed.
        /// </summary>
        public static string RemoveAllHTMLnBodyTags(string strHTML)
        {
            string strFormattedHTML = strHTML;

            int iStart = 0;
            int iEnd = 0;
            try
            {
                while (true)
                {
                    // Each pass searches again from the start of the string and removes one tag,
                    // from "<html" through the next ">". The loop ends when no "<html" remains.
                    iStart = strFormattedHTML.IndexOf("<html", StringComparison.OrdinalIgnoreCase);
                    if (iStart > -1)
                    {
                        // If a tag has no closing ">", IndexOf returns -1 and the Remove call
                        // below throws. The catch then returns the partly processed string.
                        iEnd = strFormattedHTML.IndexOf(">", iStart);
                        iEnd++;
                        strFormattedHTML = strFormattedHTML.Remove(iStart, iEnd - iStart);
                        iStart = iEnd - (iEnd - iStart);
                    }
                    else
                        break;
                    if (iStart >= strFormattedHTML.Length)
                        break;
                }

                while (true)
                {
                    iStart = strFormattedHTML.IndexOf("<body", StringComparison.OrdinalIgnoreCase);
                    if (iStart > -1)
                    {
                        iEnd = strFormattedHTML.IndexOf(">", iStart);
                        iEnd++;
                        strFormattedHTML = strFormattedHTML.Remove(iStart, iEnd - iStart);
                        iStart = iEnd - (iEnd - iStart);
                    }
                    else
                        break;
                    if (iStart >= strFormattedHTML.Length)
                        break;
                }

                // The regular expression removes every closing tag in a single call, whatever its
                // case.
                System.Text.RegularExpressions.Regex rgx0 = new System.Text.RegularExpressions.Regex("</html>", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                strFormattedHTML = rgx0.Replace(strFormattedHTML, "");
                rgx0 = new System.Text.RegularExpressions.Regex("</body>", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                strFormattedHTML = rgx0.Replace(strFormattedHTML, "");

                strFormattedHTML = strFormattedHTML.Insert(0, "<HTML>");
                // 7 is the length of "</head>", so BODY is inserted just after it. Without a head,
                // 6 is the length of the just-inserted "<HTML>", so BODY follows it directly.
                iEnd = strFormattedHTML.IndexOf("</head>", StringComparison.OrdinalIgnoreCase);
                if (iEnd == -1)
                    iEnd = 6;
                else
                    iEnd = iEnd + 7;
                strFormattedHTML = strFormattedHTML.Insert(iEnd, "<BODY>");
                strFormattedHTML = strFormattedHTML.Insert(strFormattedHTML.Length, "</BODY></HTML>");

            }
            catch { }

            return strFormattedHTML;
        }

        /// <summary>
        /// Rebuilds the folder tree for the current index type and reselects the node whose name
        /// matches the text that PopulateTreeView returns. Contacts and prospects share the client
        /// tree.
        /// </summary>
        private void chk_ShowAllFolders_CheckStateChanged(object sender, EventArgs e)
        {
            string strText = "";
            if (strIndexOn == "Client" || strIndexOn == "Contact" || strIndexOn == "Prospect")
                strText = PopulateTreeView("Client");

            if (strIndexOn == "Supplier")
                strText = PopulateTreeView(strIndexOn);

            TreeNode[] tn = null;
            tn = this.tvw_Generic.Nodes.Find(strText, true);
            if (tn.Length > 0)
                this.tvw_Generic.SelectedNode = tn[0];
        }

        /// <summary>
        /// Loads record i_UniqueID into the form. A mail-merge fetch is used only when the record
        /// has a mail-merge type, the dialog type is neither Staff nor All Communications, and
        /// intTypeID is positive; otherwise the plain fetch is used. On success, the controls are
        /// filled, View mode is made read-only, and the record is marked read for StaffId. On
        /// failure, the fetch error is shown and false is returned.
        /// </summary>
        private bool PopulateData(int i_UniqueID)
        {
            objCommData.ID = i_UniqueID;

            strMailMargeType = objCommData.GetMailMargeType(objCommData.ID);

            bool dataOK = false;
            if (strMailMargeType.Length > 0 && strType != "Staff" && strType != "All Communications" && intTypeID > 0)
                dataOK = objCommData.FetchDataMailMerge(strMailMargeType, intTypeID);
            else
                dataOK = objCommData.FetchData();

            if (dataOK)
            {
                SetValueToControls();
                if (strMode == "View")
                    RelateFunctions.MakeReadOnly(this, false);

                objCommData.MakeRead("Y", StaffId);
                return true;
            }
            else
            {
                RelateMessage.MsgInformation("Could not open E-Mail\n\n" + objCommData.ErrorMsg);
                return false;
            }
        }

        /// <summary>
        /// Adjusts the layout to suit an editable or read-only dialog. A read-only subject hides
        /// the send-to-history checkbox. An editable one widens the subject to the form width minus
        /// the folder panel and 215, places the checkbox, and loads the address data set into
        /// dtsetEMails. The layout is suspended around these changes so they apply in a single
        /// pass.
        /// </summary>
        private void RedesignDialog()
        {
            this.SuspendLayout();

            if (txt_Subject.ReadOnly)
            {
                chk_SendToHistory.Visible = false;
            }
            else
            {
                chk_SendToHistory.Visible = true;
                txt_Subject.Width = this.Width - pnl_Folder.Width - 215;
                chk_SendToHistory.Left = cbx_Interests.Left + 64;

                dtsetEMails = objCommData.FetchEMailAddresses();
            }
            this.ResumeLayout();
        }

        /// <summary>
        /// Parses combo text of the form "Name [Code]" using the last "[" and last "]". For
        /// example, "North Farm [NF1]" gives the name "North Farm" and the code "NF1". A "[" at
        /// position 0, a missing bracket, or brackets in the wrong order make the whole text the
        /// name, with an empty code. The result is true only when a code was found and the lookup
        /// returns a positive ID, so plain-name text never counts.
        /// </summary>
        private bool IsClient(string strComboValue)
        {
            int iClientID = 0;
            string strClientName = "";
            string strClientCode = "";

            strComboValue = strComboValue.Trim();
            if (strComboValue.Length > 0)
            {
                int ibracketpos = strComboValue.LastIndexOf("[");
                int ibracketclose = strComboValue.LastIndexOf("]");
                if (ibracketpos > 0 && ibracketclose > 0)
                {
                    if (ibracketclose > ibracketpos)
                    {
                        strClientCode = strComboValue.Substring(ibracketpos + 1, ibracketclose - ibracketpos - 1);
                        strClientName = strComboValue.Substring(0, ibracketpos);
                        strClientName = strClientName.Trim();
                    }
                    else
                    {
                        strClientName = strComboValue;
                    }
                }
                else
                {
                    strClientName = strComboValue;
                }
                iClientID = objCommData.GetClientIDByCodeAndName(strClientName, strClientCode);
            }

            if (iClientID > 0 && strClientCode.Length > 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Uses the same "Name [Code]" parsing as IsClient but returns the looked-up ID itself.
        /// Empty or blank text returns 0 without any lookup.
        /// </summary>
        private int GetClientID(string strComboValue)
        {
            int iClientID = 0;
            string strClientName = "";
            string strClientCode = "";

            strComboValue = strComboValue.Trim();
            if (strComboValue.Length > 0)
            {
                int ibracketpos = strComboValue.LastIndexOf("[");
                int ibracketclose = strComboValue.LastIndexOf("]");
                if (ibracketpos > 0 && ibracketclose > 0)
                {
                    if (ibracketclose > ibracketpos)
                    {
                        strClientCode = strComboValue.Substring(ibracketpos + 1, ibracketclose - ibracketpos - 1);
                        strClientName = strComboValue.Substring(0, ibracketpos);
                        strClientName = strClientName.Trim();
                    }
                    else
                    {
                        strClientName = strComboValue;
                    }
                }
                else
                {
                    strClientName = strComboValue;
                }
                iClientID = objCommData.GetClientIDByCodeAndName(strClientName, strClientCode);
            }
            return iClientID;
        }

        /// <summary>
        /// Reacts to edits of the client text by updating objCommData.ClientID, the job combo, the
        /// folder tree and the contact combo. It does nothing while the combo is read-only, and the
        /// load handler makes it read-only after loading.
        /// </summary>
        private void cmb_Client_TextChanged(object sender, EventArgs e)
        {
            if (cmb_Client.ReadOnly == true) return;
            string strComboValue = cmb_Client.Text.Trim();

            if (strComboValue.Length > 0)
            {
                objCommData.ClientID = this.GetClientID(strComboValue);
                if (objCommData.ClientID > 0)
                {
                    // A client identified by name alone still sets ClientID, but the job combo
                    // stays cleared and locked because no code was given.
                    if (IsClient(strComboValue) == true)
                    {
                        RelateFunctions.MakeEnabled(cmb_Job, true);

                        // Fills the job combo with this client's jobs. In editable modes the first
                        // job is preselected when the job text is empty.
                        bool boolHasJob = RelateFunctions.PopulateDescLookUpCombo(cmb_Job, "Job",
                            "Code", "Name", "Where ClientID = " + objCommData.ClientID.ToString() + " ");

                        this.boolHasJob = boolHasJob;
                        if (strMode != "View" && boolHasJob == true && cmb_Job.Text.Length == 0)
                            cmb_Job.ItemIndex = 0;
                    }
                    else
                    {
                        this.cmb_Job.Text = "";
                        RelateFunctions.MakeReadOnly(cmb_Job, true);
                        lbl_Job.ReadOnly = true;
                    }

                    if (RelateSettings.UseCommFolders == "Yes")
                    {
                        // PopulateTreeView returns the name of the client's folder node. "0" means
                        // no folder, in which case the configured default client folder is used.
                        string strFolderName = PopulateTreeView("Client");
                        if (strFolderName == "0")
                        {
                            try
                            {
                                strFolderName = Convert.ToString(RelateVariables.DefClientFolderID);
                            }
                            catch
                            {
                                strFolderName = "0";
                            }
                        }

                        TreeNode[] tn = null;
                        tn = this.tvw_Generic.Nodes.Find(strFolderName, true);
                        if (tn.Length > 0)
                        {
                            this.tvw_Generic.SelectedNode = tn[0];

                            // The node named "0" stands for no folder, so the footer is hidden for
                            // it.
                            if (this.tvw_Generic.SelectedNode.Name == "0")
                            {
                                this.pnl_FolderFooter.Visible = false;
                            }
                            else
                            {
                                this.pnl_FolderFooter.Visible = true;
                                this.lbl_FolderFooter.Text = "This Communication has been indexed into " + this.tvw_Generic.SelectedNode.FullPath + " folder.";
                            }
                            this.tvw_Generic.Enabled = true;
                        }
                    }
                }
                else // Client does not exists
                {
                    tvw_Generic.Enabled = false;
                    pnl_FolderFooter.Visible = false;
                    this.cmb_Job.Text = "";
                    RelateFunctions.MakeReadOnly(cmb_Job, true);
                    lbl_Job.ReadOnly = true;
                }
            }
            else // no text in text editor, just cleared
            {
                tvw_Generic.Enabled = false;
                pnl_FolderFooter.Visible = false;
                objCommData.ClientID = 0;
                objCommData.JobID = 0;
                this.cmb_Job.Text = "";
                RelateFunctions.MakeReadOnly(cmb_Job, true);
                lbl_Job.ReadOnly = true;

                string strContactName = this.cmb_Contact.Text;
                // An index of -1 means the typed contact is not in the current list. In that case
                // it is shown through NullText instead of being rebuilt.
                cmb_Contact.ItemIndex = cmb_Contact.Properties.GetDataSourceRowIndex("Name", strContactName);
                if (cmb_Contact.ItemIndex >= 0)
                {
                    PopulateContactComboNew();
                    cmb_Contact.Properties.NullText = "";
                }
                else
                    cmb_Contact.Properties.NullText = strContactName;
            }

            // This runs after both branches, so clearing the client always clears the contact text
            // as well.
            if (this.cmb_Client.Text.Trim().Length == 0)
                this.cmb_Contact.Text = "";
        }

        /// <summary>
        /// Builds the SQL for the contact lookup from the current index type and selection, then
        /// reselects the contact name that was typed before. Client and job contacts are joined
        /// with UNION. In the Architects registration, job contacts are appended as well.
        /// </summary>
        private void PopulateContactComboNew()
        {
            string strContactName = cmb_Contact.Text;
            string strSQLContact = "";

            if (strIndexOn == "Client")
            {
                // Client contacts are skipped when the record's mail-merge type is
                // "Client/Prospects/Contacts".
                if (cmb_Client.Text.Trim().Length > 0 && strMailMargeType != "Client/Prospects/Contacts")
                {
                    // IDs are re-resolved only from editable combos. Read-only combos keep the IDs
                    // already set on objCommData.
                    if (this.cmb_Client.ReadOnly == false)
                        objCommData.ClientID = this.GetClientID(cmb_Client.Text);
                    strSQLContact = "SELECT N.Name as Name, C.CPosition as Position,DisplayText=N.Name FROM Contact C " +
                        "INNER Join Name N On C.NameID = N.ID Where C.Type = 'Client' And C.RefID = " + objCommData.ClientID.ToString();
                }

                if (cmb_Job.Text.Trim().Length > 0 && objCommData.ClientID > 0)
                {
                    if (this.cmb_Job.ReadOnly == false)
                        objCommData.JobID = RelateFunctions.GetJobCodeDescID(cmb_Job.Text.Trim(), objCommData.ClientID);
                    // The union is added only when a client query was built just above; the job
                    // branch runs only when ClientID > 0.
                    if (strSQLContact.Length > 0)
                        strSQLContact += " Union ";
                    strSQLContact +=
                    "SELECT N.Name as Name,C.CPosition as Position,DisplayText=N.Name FROM Contact C " +
                    "INNER Join Name N On C.NameID=N.ID Where C.Type = 'Job' And C.RefID = " + objCommData.JobID.ToString();
                }
            }

            if (strIndexOn == "Contact" || strIndexOn == "Prospect")
            {
                // For contacts and prospects, the client ID comes from cmb_ContactProspect, and
                // any query built above is replaced.
                if (this.cmb_ContactProspect.ReadOnly == false)
                    objCommData.ClientID = this.GetClientID(cmb_ContactProspect.Text);
                strSQLContact = "SELECT N.Name as Name,C.CPosition as Position,DisplayText=Name FROM Contact C INNER Join Name N " +
                    "On C.NameID = N.ID Where C.Type = 'Client' And C.RefID = " + objCommData.ClientID.ToString();
            }

            if (strIndexOn == "Supplier")
            {
                if (cmb_Supplier.Text.Trim().Length > 0 && strMailMargeType != "Supplier")
                {
                    if (this.cmb_Supplier.ReadOnly == false)
                        objCommData.SupplierID = this.GetSupplierID(cmb_Supplier.Text.Trim());
                    if (strSQLContact.Length > 0)
                        strSQLContact += " Union ";
                    strSQLContact = strSQLContact + "SELECT N.Name as Name,C.CPosition as Position,DisplayText=Name FROM Contact C INNER Join Name N " +
                        "On C.NameID=N.ID Where C.Type = 'Supplier' And C.RefID = " + objCommData.SupplierID.ToString();
                }
            }

            if (RelateVariables.RegistrationType.Trim() == "Architects")
            {
                if (cmb_Job.Text.Trim().Length > 0)
                {
                    string strCode = "";
                    int iID = 0;
                    int iJobID = 0;
                    // The job code is taken from the job text and resolved through the Job table.
                    // That ID is stored only while the job combo is editable.
                    strCode = RelateFunctions.GetCodeFromCodeDescCombo(cmb_Job.Text.Trim());
                    iID = RelateFunctions.GetID("Job", "Code", strCode);

                    if (this.cmb_Job.ReadOnly == false)
                        objCommData.JobID = iID;

                    strSQLContact += " Union " +
                    "SELECT N.Name as Name,C.CPosition as Position,DisplayText=Name FROM Contact C " +
                    "INNER Join Name N On C.NameID=N.ID Where C.Type = 'Job' And C.RefID = " + objCommData.JobID.ToString();
                }
            }

            // With no query built, the same three columns are selected, filtered by N.ID < 0, so
            // the combo still receives its expected column layout.
            if (strSQLContact.Length == 0)
                strSQLContact = "SELECT N.Name as Name,C.CPosition as Position,DisplayText=Name from Contact C Inner Join Name " +
                    "N on C.NameID = N.ID where N.ID < 0 ";

            strSQLContact += " order by name";

            RelateFunctions.PopulateLookUpComboX(this.cmb_Contact, strSQLContact);

            // Restores the previously typed contact after repopulating. If the contact is not
            // found, the typed name stays visible as NullText.
            cmb_Contact.ItemIndex = cmb_Contact.Properties.GetDataSourceRowIndex("Name", strContactName);
            if (cmb_Contact.ItemIndex == -1)
                cmb_Contact.Properties.NullText = strContactName;

        }

        /// <summary>
        /// Uses the same "Name [Code]" parsing as GetClientID, resolved against suppliers. Empty
        /// text returns 0.
        /// </summary>
        private int GetSupplierID(string strComboValue)
        {
            int iSupplierID = 0;
            string strSupplierName = "";
            string strSupplierCode = "";

            strComboValue = strComboValue.Trim();
            if (strComboValue.Length > 0)
            {
                int ibracketpos = strComboValue.LastIndexOf("[");
                int ibracketclose = strComboValue.LastIndexOf("]");
                if (ibracketpos > 0 && ibracketclose > 0)
                {
                    if (ibracketclose > ibracketpos)
                    {
                        strSupplierCode = strComboValue.Substring(ibracketpos + 1, ibracketclose - ibracketpos - 1);
                        strSupplierName = strComboValue.Substring(0, ibracketpos);
                        strSupplierName = strSupplierName.Trim();
                    }
                    else
                    {
                        strSupplierName = strComboValue;
                    }
                }
                else
                {
                    strSupplierName = strComboValue;
                }
                iSupplierID = objCommData.GetSupplierIDByCodeAndName(strSupplierName, strSupplierCode);
            }
            return iSupplierID;
        }

        /// <summary>
        /// Checks the e-mail storage setting before anything else. IsStorageValid returning 0 means
        /// no location is set and 1 means the location is invalid; either closes the form with a
        /// message. Otherwise the form is loaded, the layout is adjusted, and in Add mode a preset
        /// client is filled in. Captions and validation are then set, and finally the client, job,
        /// supplier, contact/prospect, index choice and folder tree are made read-only or disabled.
        /// </summary>
        private void frmCommunicationDlg_Load(object sender, EventArgs e)
        {
            if (this.IsStorageValid() == 0)
            {
                RelateMessage.MsgInformation("E-Mail Storage Location not set");
                this.Close();
            }
            else if (IsStorageValid() == 1)
            {
                RelateMessage.MsgInformation("Invalid E-Mail Storage Location " + strAttachmentStore);
                this.Close();
            }
            else
            {
                // The read-receipt option is offered for Add, Reply and Forward, but not for
                // ReplyAll.
                if (strMode == "Add" || strMode == "Reply" || strMode == "Forward")
                {
                    chk_ReadReceipt.Visible = true;
                }
                else
                    chk_ReadReceipt.Visible = false;

                try
                {
                    TopMost = true;
                    this.LoadForm("");
                    RedesignDialog();

                    if (strMode == "Add" || strMode == "Reply" || strMode == "ReplyAll" || strMode == "Forward")
                    {
                        if (strMode == "Add")
                        {
                            // A new communication starts with the completion date and time
                            // disabled. Choosing a status enables them again.
                            this.cmb_EndDate.Enabled = false;
                            this.cmb_EndTime.Enabled = false;

                            if (this.intCID > 0)
                            {
                                // The handler is called directly because a preset client needs the
                                // job, folder and contact updates. Architects registrations skip
                                // this call.
                                this.cmb_Client.Text = GetClientNameCode(this.intCID).Trim();
                                if (RelateVariables.RegistrationType.Trim() == "Architects")
                                { }
                                else
                                    this.cmb_Client_TextChanged(this, null);
                            }
                        }
                    }
                }
                finally
                {
                }

                ChangeClientJobLocation();

                if (RelateVariables.RegistrationType.Trim() == "Architects")
                {
                    if (RelateVariables.MultiLingual)
                        RelateFunctions.LebelCaptionChange(this);
                }
                else
                {
                    if (RelateVariables.MultiLingual)
                        RelateFunctions.LabelCaptionChangeToOriginal(this);
                }

                // A From value must be valid only while the From combo is editable.
                if (cmb_From.ReadOnly == false)
                    cmb_From.MustBeValid = true;
                else
                    cmb_From.MustBeValid = false;

                MakeReadOnly(this, false);

                this.cmb_Client.ReadOnly = true;
                this.cmb_Job.ReadOnly = true;
                this.cmb_Supplier.ReadOnly = true;
                this.cmb_ContactProspect.ReadOnly = true;
                this.rdg_Indexon.Enabled = false;
                this.tvw_Generic.Enabled = false;
            }
        }

        /// <summary>
        /// The tooltip text doubles as the panel state. Showing restores the last splitter
        /// distance, using 120 when it was 25 or less. Hiding saves the current distance, collapses
        /// the panel to 10 and resizes the form.
        /// </summary>
        private void btn_ShowHide_Click(object sender, EventArgs e)
        {
            if (btn_ShowHide.ToolTip == "Show Folders")
            {
                this.splitContainer1.Panel1Collapsed = false;
                if (intLastSplitPosition <= 25)
                    intLastSplitPosition = 120;
                this.splitContainer1.SplitterDistance = intLastSplitPosition;
                btn_ShowHide.ToolTip = "Hide Folders";
            }
            else
            {
                intLastSplitPosition = splitContainer1.SplitterDistance;
                this.splitContainer1.Panel1Collapsed = true;
                this.splitContainer1.SplitterDistance = 10;
                btn_ShowHide.ToolTip = "Show Folders";
                ResizeForm();
            }
        }

        private void frmCommunicationDlg_Resize(object sender, EventArgs e)
        {
            ResizeForm();
        }

        /// <summary>
        /// Marks the record as changed outside View mode. "Completed" fills in today's date and the
        /// current time. Any other status clears both fields and relabels them "Follow-up Date", or
        /// "Completed on" when the status is blank.
        /// </summary>
        private void cmb_CommStatus_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (strMode != "View")
            {
                boolChanged = true;
                if (this.cmb_CommStatus.Text == "Completed")
                {
                    this.cmb_EndDate.Enabled = true;
                    this.cmb_EndTime.Enabled = true;

                    this.cmb_EndDate.Date = DateTime.Today;
                    this.cmb_EndTime.Text = RelateFunctions.GetTime(DateTime.Now);
                    RelateFunctions.SetFocus(this.cmb_EndDate);
                    this.lbl_TimeComplete.Text = "Completed on";
                }
                else
                {
                    this.cmb_EndDate.Date = dtNull;
                    this.cmb_EndTime.Text = "";
                    this.cmb_EndDate.Enabled = true;
                    this.cmb_EndTime.Enabled = true;

                    if (this.cmb_CommStatus.Text != "")
                    {
                        this.lbl_TimeComplete.Text = "Follow-up Date";
                    }
                    else
                    {
                        this.lbl_TimeComplete.Text = "Completed on";
                    }
                }
            }
        }

        /// <summary>
        /// Any date edit marks the record dirty; without this flag, Save &amp; Close would close
        /// without writing.
        /// </summary>
        private void cmb_EndDate_EditValueChanged(object sender, EventArgs e)
        {
            boolChanged = true;
        }

        private void cmb_EndTime_SelectedIndexChanged(object sender, EventArgs e)
        {
            boolChanged = true;
        }

        /// <summary>
        /// Adds a VarChar parameter. A null value is stored as an empty string rather than DBNull.
        /// </summary>
        private void AddCharParameter(SqlCommand objCmd, string strParameterName, string strValue)
        {
            if (strValue == null)
            {
                objCmd.Parameters.Add(new SqlParameter(strParameterName, System.Data.SqlDbType.VarChar));
                objCmd.Parameters[strParameterName].Value = "";
            }
            else
            {
                strValue.Trim();
                objCmd.Parameters.Add(new SqlParameter(strParameterName, System.Data.SqlDbType.VarChar));
                objCmd.Parameters[strParameterName].Value = strValue.Length > 0 ? strValue : "";
            }
        }

        /// <summary>
        /// Adds an NText parameter. Null and empty values both become DBNull; the null case uses
        /// the Char type.
        /// </summary>
        private void AddNTextParameter(SqlCommand objCmd, string strParameterName, string strValue)
        {
            if (strValue == null)
            {
                objCmd.Parameters.Add(new SqlParameter(strParameterName, System.Data.SqlDbType.Char));
                objCmd.Parameters[strParameterName].Value = System.Convert.DBNull;
            }
            else
            {
                strValue.Trim();
                objCmd.Parameters.Add(new SqlParameter(strParameterName, System.Data.SqlDbType.NText));
                objCmd.Parameters[strParameterName].Value = strValue.Length > 0 ? strValue : System.Convert.DBNull;
            }
        }

        /// <summary>
        /// A date whose year is 1, such as an unset DateTime, is written as NULL.
        /// </summary>
        private void AddDateParameter(SqlCommand objCmd, string strParameterName, DateTime dtValue)
        {
            objCmd.Parameters.Add(new SqlParameter(strParameterName, System.Data.SqlDbType.DateTime));
            objCmd.Parameters[strParameterName].Value = dtValue.Year > 1 ? dtValue : System.Convert.DBNull;
        }

        private void AddIntParameter(SqlCommand objCmd, string strParameterName, int intValue)
        {
            objCmd.Parameters.Add(new SqlParameter(strParameterName, System.Data.SqlDbType.Int));
            objCmd.Parameters[strParameterName].Value = intValue;
        }

        private void AddFloatParameter(SqlCommand objCmd, string strParameterName, double dblValue)
        {
            objCmd.Parameters.Add(new SqlParameter(strParameterName, System.Data.SqlDbType.Float));
            objCmd.Parameters[strParameterName].Value = dblValue;
        }

        /// <summary>
        /// Saves only the status, completion flag, end date and follow-up date of record
        /// intUniqueID. If nothing changed, the form closes without touching the database. For
        /// "Completed", EndDate is taken from the date and time text and the follow-up date is left
        /// null. For any other status, the follow-up date is taken from those fields unless both
        /// are blank, and EndDate is left null.
        /// </summary>
        private void btn_SaveClose_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (!boolChanged)
            {
                this.Close();
                return;
            }

            // boolSaveClick records that the form is being closed by this save.
            boolSaveClick = true;

            DateTime dtFollowup = dtNull;
            DateTime dtEnd = dtNull;
            string strCompleted = "";

            int intStatusID = RelateFunctions.GetID("CommStatus", "Description", this.cmb_CommStatus.Text.Trim());

            if (this.cmb_CommStatus.Text == "Completed")
            {
                strCompleted = "Yes";
                dtFollowup = dtNull;
                try
                {
                    // If the combined date and time text does not parse, only the date part is
                    // kept.
                    dtEnd = Convert.ToDateTime(cmb_EndDate.Text + " " + cmb_EndTime.Text);
                }
                catch
                {
                    dtEnd = cmb_EndDate.Date;
                }
            }
            else
            {
                strCompleted = "No";
                dtEnd = dtNull;
                try
                {
                    if (RelateFunctions.IsBlankDate(cmb_EndDate.Date) && cmb_EndTime.Text.Trim().Length == 0)
                    {
                        dtFollowup = dtNull;
                    }
                    else
                    {
                        dtFollowup = Convert.ToDateTime(cmb_EndDate.Text + " " + cmb_EndTime.Text);
                    }

                }
                catch
                {
                    dtFollowup = cmb_EndDate.Date;
                }
            }

            SqlConnection cnnSave = null;
            try
            {
                cnnSave = new SqlConnection(RelateVariables.ConnectionString);
                // A newly created SqlConnection starts closed, so in practice only the Open call
                // runs.
                if (cnnSave.State == System.Data.ConnectionState.Open)
                    cnnSave.Close();
                cnnSave.Open();

                string strSql = "";
                strSql = "update Communication set FollowupDate = @FollowupDate ,EndDate =@EndDate,Completed =@Completed,StatusID=@StatusId " +
                             "where ID =@ID ";

                SqlCommand cmdSave = new SqlCommand(strSql, cnnSave);
                // The WHERE clause targets intUniqueID, and no other columns of the record are
                // touched.
                this.AddIntParameter(cmdSave, "@ID", intUniqueID);
                this.AddIntParameter(cmdSave, "@StatusID", intStatusID);
                this.AddCharParameter(cmdSave, "@Completed", strCompleted);
                this.AddDateParameter(cmdSave, "@FollowupDate", dtFollowup);
                this.AddDateParameter(cmdSave, "@EndDate", dtEnd);
                cmdSave.ExecuteNonQuery();
                cmdSave.Dispose();
            }
            catch (Exception ex)
            {
                // A failed update is shown in a message box, but the form still closes afterwards.
                MessageBox.Show(ex.ToString());
            }
            finally
            {
                if (cnnSave != null)
                    cnnSave.Dispose();
            }
            this.Close();
        }
    }
}
