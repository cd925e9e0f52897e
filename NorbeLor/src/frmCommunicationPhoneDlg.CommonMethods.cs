/*
 * Helpers for the phone-communication dialog form. They lock controls read-only, lay the dialog
 * out relative to its panel width, show or hide the folder pane, swap the linked-entity fields
 * when the "index on" choice changes, react to status edits, and build typed SQL parameters. The
 * index-on handler drives most of this: it calls ControlVisible to clear every entity field, shows
 * and places the fields for the chosen entity, and sets strIndexOn. It then calls ResizeForm,
 * which reads strIndexOn to size those fields, and, when comm folders are on, selects and locks or
 * unlocks a folder node. The handlers share the form-level strIndexOn, strMode, strType,
 * boolChanged, intLastSplitPosition and objCommData.
 */
using System;
using System.Linq;
using System.Net.Mail;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Data;
using DevExpress.XtraEditors;
using MstHtmlEditor;
using System.Data.SqlClient;
using Relate;
using Relate.Collection;

namespace NorbeLor
{
    public partial class frmCommunicationPhoneDlg : NorbeLor.frm_Master
    {
        #region Common_Methods
        /// <summary>
        /// Use this for making all the controls in the form, either singly or parent to child, read-only
        /// </summary>
        private void MakeReadOnly(Control ParentControl, bool boolSelfOnly)
        {
            // Locks either ParentControl alone (boolSelfOnly true) or, recursively, every
            // descendant of ParentControl (false); in the recursive case ParentControl itself is
            // never changed. Controls are matched by their exact runtime type name, so a subclass
            // with a different class name gets no locking. It still gets recursed into when it is
            // named and enabled.
            int intCount;
            int intCounter;

            string strForm;
            string strControlName;
            string strControlType;

            Relate.Controls.RelateTextEdit obj_RelateTextEdit;
            Relate.Controls.RelateFloatEdit obj_RelateFloatEdit;
            Relate.Controls.RelateIntegerEdit obj_RelateIntegerEdit;
            Relate.Controls.RelateDateEdit obj_RelateDateEdit;
            Relate.Controls.RelateSpinEdit obj_RelateSpinEdit;
            AddressCollection obj_AddressCollection;
            CommunicationCollection obj_CommunicationCollection;
            RichTextBox obj_RichTextBox;
            System.Windows.Forms.CheckedListBox obj_RelateCheckList;
            Relate.Controls.RelateComboBox obj_RelateComboBox;
            Relate.Controls.RelateLookUpCombo obj_RelateLookUpCombo;
            Relate.Controls.RelateLabel obj_RelateLabel;
            System.Windows.Forms.CheckBox obj_RelateCheckEdit;

            // Self-only mode handles just this one control and does not look at its children.
            if (boolSelfOnly)
            {
                strForm = ParentControl.Name;

                // Unnamed or already-disabled controls are skipped, and in recursive mode their
                // children are skipped too.
                if (strForm != "" && ParentControl.Enabled)
                {
                    strControlType = ParentControl.GetType().Name;

                    // Each type test is a separate if on the exact name string, so at most one
                    // branch matches; most branches set the control's own ReadOnly flag.
                    if (strControlType == "RelateTextEdit")
                    {
                        obj_RelateTextEdit = ParentControl as Relate.Controls.RelateTextEdit;
                        obj_RelateTextEdit.ReadOnly = true;
                        ParentControl = obj_RelateTextEdit;
                    }
                    if (strControlType == "RelateFloatEdit")
                    {
                        obj_RelateFloatEdit = ParentControl as Relate.Controls.RelateFloatEdit;
                        obj_RelateFloatEdit.ReadOnly = true;
                        ParentControl = obj_RelateFloatEdit;
                    }
                    if (strControlType == "RelateIntegerEdit")
                    {
                        obj_RelateIntegerEdit = ParentControl as Relate.Controls.RelateIntegerEdit;
                        obj_RelateIntegerEdit.ReadOnly = true;
                        ParentControl = obj_RelateIntegerEdit;
                    }
                    if (strControlType == "RelateDateEdit")
                    {
                        obj_RelateDateEdit = ParentControl as Relate.Controls.RelateDateEdit;
                        obj_RelateDateEdit.ReadOnly = true;
                        ParentControl = obj_RelateDateEdit;
                    }
                    if (strControlType == "RelateSpinEdit")
                    {
                        obj_RelateSpinEdit = ParentControl as Relate.Controls.RelateSpinEdit;
                        obj_RelateSpinEdit.ReadOnly = true;
                        ParentControl = obj_RelateSpinEdit;
                    }
                    if (strControlType == "AddressCollection")
                    {
                        obj_AddressCollection = ParentControl as AddressCollection;
                        obj_AddressCollection.ReadOnly = true;
                        ParentControl = obj_AddressCollection;
                    }
                    if (strControlType == "CommunicationCollection")
                    {
                        obj_CommunicationCollection = ParentControl as CommunicationCollection;
                        obj_CommunicationCollection.ReadOnly = true;
                        ParentControl = obj_CommunicationCollection;
                    }
                    // RichTextBox also gets the system Control back colour so it looks inactive
                    // while keeping its text selectable.
                    if (strControlType == "RichTextBox")
                    {
                        obj_RichTextBox = ParentControl as RichTextBox;
                        obj_RichTextBox.ReadOnly = true;
                        obj_RichTextBox.BackColor = System.Drawing.SystemColors.Control;
                        ParentControl = obj_RichTextBox;
                    }
                    // CheckedListBox has no ReadOnly flag here; SelectionMode.None stops items
                    // being selected, and the grey back colour marks it as locked.
                    if (strControlType == "CheckedListBox")
                    {
                        obj_RelateCheckList = ParentControl as System.Windows.Forms.CheckedListBox;
                        obj_RelateCheckList.SelectionMode = SelectionMode.None;
                        obj_RelateCheckList.BackColor = System.Drawing.SystemColors.Control;
                        ParentControl = obj_RelateCheckList;
                    }
                    if (strControlType == "RelateComboBox")
                    {
                        obj_RelateComboBox = ParentControl as Relate.Controls.RelateComboBox;
                        obj_RelateComboBox.ReadOnly = true;
                        ParentControl = obj_RelateComboBox;
                    }
                    if (strControlType == "RelateLookUpCombo")
                    {
                        obj_RelateLookUpCombo = ParentControl as Relate.Controls.RelateLookUpCombo;
                        obj_RelateLookUpCombo.ReadOnly = true;
                        ParentControl = obj_RelateLookUpCombo;
                    }
                    if (strControlType == "RelateLabel")
                    {
                        obj_RelateLabel = ParentControl as Relate.Controls.RelateLabel;
                        obj_RelateLabel.ReadOnly = true;
                        ParentControl = obj_RelateLabel;
                    }
                    // CheckBox and RelatePictureBox are disabled rather than made read-only, which
                    // also greys them out.
                    if (strControlType == "CheckBox")
                    {
                        obj_RelateCheckEdit = ParentControl as System.Windows.Forms.CheckBox;
                        obj_RelateCheckEdit.Enabled = false;
                        ParentControl = obj_RelateCheckEdit;
                    }
                    if (strControlType == "RelatePictureBox")
                    {
                        ParentControl.Enabled = false;
                    }
                }
            }
            else
            {
                strControlType = "";
                // The child count is read once before the loop; the loop only changes properties,
                // so the collection size stays the same.
                intCount = ParentControl.Controls.Count;

                for (intCounter = 0; intCounter < intCount; intCounter++)
                {
                    Control obj_control = ParentControl.Controls[intCounter];
                    strControlName = obj_control.Name;

                    // Same filter as self-only mode. For example, a form holding a named panel
                    // with a RelateTextEdit inside: the panel's type matches nothing, the
                    // recursion below enters it, and the text edit becomes ReadOnly.
                    if (strControlName != "" && obj_control.Enabled)
                    {
                        strControlType = obj_control.GetType().Name;

                        if (strControlType == "RelateTextEdit")
                        {
                            obj_RelateTextEdit = obj_control as Relate.Controls.RelateTextEdit;
                            obj_RelateTextEdit.ReadOnly = true;
                            obj_control = obj_RelateTextEdit;
                        }
                        if (strControlType == "RelateFloatEdit")
                        {
                            obj_RelateFloatEdit = obj_control as Relate.Controls.RelateFloatEdit;
                            obj_RelateFloatEdit.ReadOnly = true;
                            obj_control = obj_RelateFloatEdit;
                        }
                        if (strControlType == "RelateIntegerEdit")
                        {
                            obj_RelateIntegerEdit = obj_control as Relate.Controls.RelateIntegerEdit;
                            obj_RelateIntegerEdit.ReadOnly = true;
                            obj_control = obj_RelateIntegerEdit;
                        }
                        if (strControlType == "RelateDateEdit")
                        {
                            obj_RelateDateEdit = obj_control as Relate.Controls.RelateDateEdit;
                            obj_RelateDateEdit.ReadOnly = true;
                            obj_control = obj_RelateDateEdit;
                        }
                        if (strControlType == "RelateSpinEdit")
                        {
                            obj_RelateSpinEdit = obj_control as Relate.Controls.RelateSpinEdit;
                            obj_RelateSpinEdit.ReadOnly = true;
                            obj_control = obj_RelateSpinEdit;
                        }
                        if (strControlType == "AddressCollection")
                        {
                            obj_AddressCollection = obj_control as AddressCollection;
                            obj_AddressCollection.ReadOnly = true;
                            obj_control = obj_AddressCollection;
                        }
                        if (strControlType == "CommunicationCollection")
                        {
                            obj_CommunicationCollection = obj_control as CommunicationCollection;
                            obj_CommunicationCollection.ReadOnly = true;
                            obj_control = obj_CommunicationCollection;
                        }
                        if (strControlType == "RichTextBox")
                        {
                            obj_RichTextBox = obj_control as RichTextBox;
                            obj_RichTextBox.ReadOnly = true;
                            obj_RichTextBox.BackColor = System.Drawing.SystemColors.Control;
                            obj_control = obj_RichTextBox;
                        }
                        if (strControlType == "CheckedListBox")
                        {
                            obj_RelateCheckList = obj_control as System.Windows.Forms.CheckedListBox;
                            obj_RelateCheckList.SelectionMode = SelectionMode.None;
                            obj_RelateCheckList.BackColor = System.Drawing.SystemColors.Control;
                            obj_control = obj_RelateCheckList;
                        }
                        if (strControlType == "RelateComboBox")
                        {
                            obj_RelateComboBox = obj_control as Relate.Controls.RelateComboBox;
                            obj_RelateComboBox.ReadOnly = true;
                            obj_control = obj_RelateComboBox;
                        }
                        if (strControlType == "RelateLookUpCombo")
                        {
                            obj_RelateLookUpCombo = obj_control as Relate.Controls.RelateLookUpCombo;
                            obj_RelateLookUpCombo.ReadOnly = true;
                            obj_control = obj_RelateLookUpCombo;
                        }
                        if (strControlType == "RelateLabel")
                        {
                            obj_RelateLabel = obj_control as Relate.Controls.RelateLabel;
                            obj_RelateLabel.ReadOnly = true;
                            obj_control = obj_RelateLabel;
                        }
                        if (strControlType == "CheckBox")
                        {
                            obj_RelateCheckEdit = obj_control as System.Windows.Forms.CheckBox;
                            obj_RelateCheckEdit.Enabled = false;
                            obj_control = obj_RelateCheckEdit;
                        }
                        if (strControlType == "RelatePictureBox")
                        {
                            obj_control.Enabled = false;
                        }
                        // Every named, enabled child is descended into whether or not its type
                        // matched, so containers such as panels pass the locking down to their own
                        // children.
                        MakeReadOnly(obj_control, false);
                    }
                }
            }
        }

        /// <summary>
        /// The button's tooltip text doubles as the toggle state: "Show Folders" means the folder
        /// pane is collapsed and the click should open it.
        /// </summary>
        private void btn_ShowHide_Click(object sender, EventArgs e)
        {
            if (btn_ShowHide.ToolTip == "Show Folders")
            {
                splitContainer1.Panel1Collapsed = false;
                // A stored position of 25 or less (for example the 10 set on hide, or 0 before any
                // hide) would leave the pane barely visible, so 120 is used instead.
                if (intLastSplitPosition <= 25) intLastSplitPosition = 120;
                splitContainer1.SplitterDistance = intLastSplitPosition;

                btn_ShowHide.ToolTip = "Hide Folders";
            }
            else
            {
                // Remembers the user's splitter position before collapsing so the next "show" can
                // restore it.
                intLastSplitPosition = splitContainer1.SplitterDistance;
                splitContainer1.Panel1Collapsed = true;
                // With Panel1 collapsed this distance only matters for the stored value; the next
                // show reads intLastSplitPosition, not this.
                splitContainer1.SplitterDistance = 10;
                btn_ShowHide.ToolTip = "Show Folders";
                // Only the hide branch re-lays out the dialog here; the show branch does not call
                // ResizeForm.
                ResizeForm();
            }
        }

        /// <summary>
        /// Repositions and resizes controls by how far pnl_Dialog is from its 775-pixel design
        /// width, inside one SuspendLayout/ResumeLayout pair so layout runs once at the end.
        /// </summary>
        private void ResizeForm()
        {
            SuspendLayout();
            // At a panel width of 875, intDiff is 100, so the right-hand labels move from 516 to
            // 616 and their combos from 604 to 704; at 775 every control sits at its design
            // position.
            int intDiff = pnl_Dialog.Width - 775;

            hd_1.Width = Width;
            hd_2.Width = pnl_Dialog.Width;
            hd_3.Width = pnl_Dialog.Width;
            hd_5.Width = pnl_Dialog.Width;

            lbl_CallType.Left = 516 + intDiff;
            lbl_CommStatus.Left = 516 + intDiff;
            lbl_TimeComplete.Left = 516 + intDiff;
            lbl_SendHistory.Left = 516 + intDiff;
            cmb_CallType.Left = 604 + intDiff;
            cmb_CommStatus.Left = 604 + intDiff;
            cmb_EndDate.Left = 604 + intDiff;
            chk_SendHistory.Left = 604 + intDiff;
            cmb_EndTime.Left = 692 + intDiff;

            lbl_TimeIn.Left = 259 + intDiff;
            lbl_Priority.Left = 259 + intDiff;
            cmb_Priority.Left = 341 + intDiff;
            cmb_StartDate.Left = 341 + intDiff;
            cmb_StartTime.Left = 429 + intDiff;

            cmb_FromTo.Width = 170 + intDiff;
            // Math.Max keeps this field usable when the panel is narrower than 775: at width 700,
            // intDiff is -75, 80 - 75 = 5, which is clamped to 50.
            cmb_Direction.Width = Math.Max(50, 80 + intDiff);
            cmb_Staff.Width = 170 + intDiff;
            cmb_AssnToStaff.Width = 170 + intDiff;
            lbl_Stage.Left = 256 + intDiff;
            lbl_Weighting.Left = 256 + intDiff;

            cmb_Stage.Left = 341 + intDiff;
            cmb_Weighting.Left = 341 + intDiff;

            lbl_Interests.Left = 516 + intDiff;
            cbx_Interests.Left = 604 + intDiff;

            cmb_Campaign.Width = 170 + intDiff;
            // Same clamp as the direction combo: the campaign value field never shrinks below 50
            // pixels.
            txt_CampaignValue.Width = Math.Max(50, 100 + intDiff);

            // The entity fields share the extra width with the right column, so they take only
            // half of intDiff, rounded down. At intDiff -75, Math.Floor(-37.5) gives -38, so the
            // width becomes 252.
            if (strIndexOn == "Client")
            {
                btn_ClientInfo.Left = 367 + Convert.ToInt32(Math.Floor((double)intDiff / 2));
                cmb_Contact.Width = 290 + Convert.ToInt32(Math.Floor((double)intDiff / 2));
                cmb_Client.Width = 290 + Convert.ToInt32(Math.Floor((double)intDiff / 2));
                cmb_Job.Width = 290 + Convert.ToInt32(Math.Floor((double)intDiff / 2));
            }
            else if (strIndexOn == "Supplier")
            {
                cmb_Supplier.Width = 290 + Convert.ToInt32(Math.Floor((double)intDiff / 2));
                cmb_Contact.Width = 290 + Convert.ToInt32(Math.Floor((double)intDiff / 2));
            }
            else if (strIndexOn == "Contact" || strIndexOn == "Prospect")
            {
                btn_ClientInfo.Left = 367 + Convert.ToInt32(Math.Floor((double)intDiff / 2));
                cmb_ContactProspect.Width = 290 + Convert.ToInt32(Math.Floor((double)intDiff / 2));
                cmb_Contact.Width = 290 + Convert.ToInt32(Math.Floor((double)intDiff / 2));
                // The prospect job combo is only shown when PostProspectWIP is "Yes" (see the
                // index-on handler), so it is only resized in that case.
                if (strIndexOn == "Prospect" && RelateSettings.PostProspectWIP == "Yes") cmb_Job.Width = 290 + Convert.ToInt32(Math.Floor((double)intDiff / 2));
            }
            rdg_Indexon.Left = 604 + intDiff;

            txt_Subject.Width = 691 + intDiff;

            pnl_Clock.Left = 307 + intDiff;
            label1.Left = 456 + intDiff;
            txtUnits.Left = 504 + intDiff;

            // Select(0, 0) puts the caret at the start with nothing highlighted, so text that was
            // selected before the resize is not left highlighted.
            cmb_Staff.Select(0,0);
            cmb_Priority.Select(0,0);
            cmb_CallType.Select(0,0);
            cmb_CommStatus.Select(0,0);
            cmb_Client.Select(0,0);
            cmb_AssnToStaff.Select(0,0);
            cmb_Job.Select(0,0);
            cmb_Supplier.Select(0,0);
            cmb_Contact.Select(0,0);
            cmb_Campaign.Select(0,0);
            cmb_Stage.Select(0,0);
            cmb_Weighting.Select(0,0);
            ResumeLayout();
        }

        /// <summary>
        /// Hides every entity-link label and combo and blanks their text, giving the index-on
        /// handler an empty layout to build the chosen entity's fields on.
        /// </summary>
        private void ControlVisible()
        {
            lbl_Client.Visible = false;
            cmb_Client.Visible = false;
            btn_ClientInfo.Visible = false;
            // Blanking the text drops the previous entity's selection when the user switches what
            // the communication is indexed on.
            cmb_Client.Text = "";

            lbl_Job.Visible = false;
            cmb_Job.Visible = false;
            cmb_Job.Text = "";

            lbl_Supplier.Visible = false;
            cmb_Supplier.Visible = false;
            cmb_Supplier.Text = "";

            lbl_Contact.Visible = false;
            cmb_Contact.Visible = false;
            cmb_Contact.Text = "";

            lbl_Contacts.Visible = false;
            cmb_ContactProspect.Visible = false;
            cmb_ContactProspect.Text = "";
        }

        private void rdg_Indexon_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clears all entity fields first; the blocks below then show only the set for the
            // selected index: 0 Client, 1 Contact, 2 Prospect, 3 Supplier.
            ControlVisible();

            if (rdg_Indexon.SelectedIndex == 0)
            {
                strIndexOn = "Client";
                // For the "Architects" registration type, Job is placed first (y 118), with Client
                // under it (y 140), and Contact below.
                if (RelateVariables.RegistrationType.Trim() == "Architects")
                {
                    lbl_Client.Visible = true;
                    cmb_Client.Visible = true;
                    lbl_Job.Visible = true;

                    cmb_Job.Visible = true;

                    lbl_Contact.Visible = true;
                    lbl_Contact.Text = "Contact";
                    cmb_Contact.Visible = true;

                    lbl_Contact.Location = new Point(8, 162);
                    cmb_Contact.Location = new Point(75, 159);
                    cmb_Contact.Text = objCommData.Contact;

                    lbl_Job.Location = new Point(8, 118);
                    cmb_Job.Location = new Point(75, 114);
                    // The job list is filled here so the job can be picked first;
                    // cmb_Job_TextChanged runs when the job text changes.
                    RelateFunctions.PopulateDescLookUpCombo(cmb_Job, "Job", "Code", "Name");
                    cmb_Job.TextChanged += new EventHandler(cmb_Job_TextChanged);

                    lbl_Client.Location = new Point(8, 140);
                    cmb_Client.Location = new Point(75, 137);
                    // Client is read-only and the index selector is disabled, so in this layout
                    // the user cannot pick a client directly or switch to another entity type.
                    lbl_Client.ReadOnly = true;
                    cmb_Client.ReadOnly = true;
                    rdg_Indexon.Enabled = false;
                    btn_ClientInfo.Visible = false;
                }
                else
                {
                    lbl_Client.Visible = true;
                    cmb_Client.Visible = true;
                    btn_ClientInfo.Visible = true;
                    btn_ClientInfo.Location = new Point(367, 114);

                    lbl_Job.Visible = true;
                    cmb_Job.Visible = true;

                    lbl_Contact.Visible = true;
                    lbl_Contact.Text = "Contact";
                    cmb_Contact.Visible = true;

                    lbl_Contact.Location = new Point(8, 162);
                    cmb_Contact.Location = new Point(75, 159);
                    // The stored contact is only put back when a client name is present.
                    if (cmb_Client.Text.Trim().Length > 0) cmb_Contact.Text = objCommData.Contact;

                    lbl_Job.Location = new Point(8, 140);
                    cmb_Job.Location = new Point(75, 137);
                }
            }
            // Supplier layout: the supplier combo takes the first row and Contact the second. The
            // client-info button is hidden because it is not used for suppliers.
            if (rdg_Indexon.SelectedIndex == 3)
            {
                strIndexOn = "Supplier";
                lbl_Supplier.Visible = true;
                cmb_Supplier.Visible = true;

                lbl_Supplier.Location = new Point(8, 118);
                cmb_Supplier.Location = new Point(75, 114);
                btn_ClientInfo.Visible = false;

                lbl_Contact.Visible = true;
                lbl_Contact.Text = "Contact";
                cmb_Contact.Visible = true;

                lbl_Contact.Location = new Point(8, 140);
                cmb_Contact.Location = new Point(75, 137);
                if (cmb_Supplier.Text.Trim().Length > 0) cmb_Contact.Text = objCommData.Contact;

                // The list shows a name alone when the supplier code is blank, otherwise the name
                // followed by the code in brackets. A name N with code C displays as "N [C]". Rows
                // are ordered by name, then code.
                RelateFunctions.PopulateLookUpCombo(cmb_Supplier, "Select N.Name as Name,S.Code as Code, DisplayText = CASE WHEN S.Code = '' THEN N.Name ELSE N.Name + ' [' + S.Code +']' END From Supplier S, Name N Where S.NameId = N.ID " + " Order By N.Name, S.Code");
            }
            if (rdg_Indexon.SelectedIndex == 1)
            {
                strIndexOn = "Contact";
                lbl_Contacts.Visible = true;
                lbl_Contacts.Text = "Contact";
                cmb_ContactProspect.Visible = true;

                lbl_Contacts.Location = new Point(8, 118);
                cmb_ContactProspect.Location = new Point(75, 114);
                btn_ClientInfo.Visible = true;
                btn_ClientInfo.Location = new Point(367, 114);

                lbl_Contact.Visible = true;
                lbl_Contact.Text = "Sub-Contact";
                cmb_Contact.Visible = true;

                lbl_Contact.Location = new Point(8, 140);
                cmb_Contact.Location = new Point(75, 137);
                if (cmb_ContactProspect.Text.Trim().Length > 0) cmb_Contact.Text = objCommData.Contact;
                // The shared cmb_ContactProspect combo is loaded only with Client rows whose
                // ClientType is 'Contact'; the Prospect branch reloads it with 'Prospect' rows.
                RelateFunctions.PopulateLookUpCombo(cmb_ContactProspect, "Select N.Name as Name From Client C, Name N Where C.NameId = N.ID And C.ClientType='Contact' Order By N.Name");
            }

            if (rdg_Indexon.SelectedIndex == 2)
            {
                strIndexOn = "Prospect";
                // Without the PostProspectWIP setting, a prospect has no job row: Prospect is on
                // the first row and Sub-Contact on the second.
                if (RelateSettings.PostProspectWIP != "Yes")
                {
                    lbl_Contacts.Visible = true;
                    lbl_Contacts.Text = "Prospect";
                    cmb_ContactProspect.Visible = true;

                    lbl_Contacts.Location = new Point(8, 118);
                    cmb_ContactProspect.Location = new Point(75, 114);
                    btn_ClientInfo.Visible = true;
                    btn_ClientInfo.Location = new Point(367, 114);

                    lbl_Contact.Visible = true;
                    lbl_Contact.Text = "Sub-Contact";
                    cmb_Contact.Visible = true;

                    lbl_Contact.Location = new Point(8, 140);
                    cmb_Contact.Location = new Point(75, 137);
                    if (cmb_ContactProspect.Text.Trim().Length > 0) cmb_Contact.Text = objCommData.Contact;
                    RelateFunctions.PopulateLookUpCombo(cmb_ContactProspect, "Select N.Name as Name From Client C, Name N Where C.NameId = N.ID And C.ClientType='Prospect' Order By N.Name");
                }

                // With PostProspectWIP "Yes", a Job row is inserted at y 137 and Sub-Contact moves
                // down to y 159, matching the three-row client layout. ResizeForm then widens
                // cmb_Job too.
                if (RelateSettings.PostProspectWIP == "Yes")
                {
                    lbl_Contacts.Visible = true;
                    lbl_Contacts.Text = "Prospect";
                    cmb_ContactProspect.Visible = true;

                    lbl_Contacts.Location = new Point(8, 118);
                    cmb_ContactProspect.Location = new Point(75, 114);
                    btn_ClientInfo.Visible = true;
                    btn_ClientInfo.Location = new Point(367, 114);

                    lbl_Job.Location = new Point(8, 140);
                    cmb_Job.Location = new Point(75, 137);

                    lbl_Job.Visible = true;
                    cmb_Job.Visible = true;

                    lbl_Contact.Visible = true;
                    lbl_Contact.Text = "Sub-Contact";
                    cmb_Contact.Visible = true;

                    lbl_Contact.Location = new Point(8, 162);
                    cmb_Contact.Location = new Point(75, 159);
                    if (cmb_ContactProspect.Text.Trim().Length > 0) cmb_Contact.Text = objCommData.Contact;

                    RelateFunctions.PopulateLookUpCombo(cmb_ContactProspect, "Select N.Name as Name From Client C, Name N Where C.NameId = N.ID And C.ClientType='Prospect' Order By N.Name");
                }
            }
            // Runs after strIndexOn is set so ResizeForm sizes the combos that were just made
            // visible.
            ResizeForm();

            if (RelateSettings.UseCommFolders == "Yes")
            {
                string strID;
                TreeNode[] foundNodes;
                if (rdg_Indexon.SelectedIndex == 0 || rdg_Indexon.SelectedIndex == 1 || rdg_Indexon.SelectedIndex == 2)
                {
                    if (RelateSettings.UseCommFolders == "Yes")
                    {
                        // PopulateTreeView returns a folder node key for the chosen entity kind;
                        // "0" is treated as no folder found, so the kind's default folder ID is
                        // tried next.
                        strID = PopulateTreeView("Client");
                        if (strID == "0")
                        {
                            try
                            {
                                // If the default ID cannot be converted to a string, the key falls
                                // back to "0".
                                strID = Convert.ToString(RelateVariables.DefClientFolderID);
                            }
                            catch (Exception)
                            {
                                strID = "0";
                            }
                        }

                        // Nodes.Find matches node Name keys and, with true, searches the whole
                        // tree; if no node matches, the selection and the footer are left
                        // unchanged.
                        foundNodes = tvw_Generic.Nodes.Find(strID, true);

                        if (foundNodes.Length > 0)
                        {
                            tvw_Generic.SelectedNode = foundNodes[0];
                            // A node keyed "0" locks the tree and hides the footer, so the
                            // communication cannot be moved into a folder.
                            if (tvw_Generic.SelectedNode.Name == "0")
                            {
                                tvw_Generic.Enabled = false;
                                pnl_FolderFooter.Visible = false;
                            }
                            else if (strType == "Staff" && strMode == "Add" || (strType == "Staff" && strIndexOn == "Client" && cmb_Client.Text.Length == 0) || (strType =="Staff" && (strIndexOn == "Prospect" || strIndexOn == "Contact") && cmb_ContactProspect.Text.Length == 0))
                            {
                                // The tree is also locked for Staff while adding, or while no
                                // client, contact or prospect is chosen for the current index.
                                // Since && binds tighter than ||, the first test reads as (Staff
                                // and Add).
                                tvw_Generic.Enabled = false;
                                pnl_FolderFooter.Visible = false;
                            }
                            else
                            {
                                tvw_Generic.Enabled = true;
                                pnl_FolderFooter.Visible = true;
                                // FullPath joins node texts from the root with the tree's path
                                // separator, so a node "Active" under "Clients" is reported as
                                // Clients\Active.
                                lbl_FolderFooter.Text = "This Communication has been indexed into " + tvw_Generic.SelectedNode.FullPath + " folder.";
                            }
                        }
                    }
                }

                if (rdg_Indexon.SelectedIndex == 3)
                {
                    if (RelateSettings.UseCommFolders == "Yes")
                    {
                        // Same lookup as the client branch, but it uses the supplier folder tree
                        // and the default supplier folder ID.
                        strID = PopulateTreeView("Supplier");
                        if (strID == "0")
                        {
                            try
                            {
                                strID = Convert.ToString(RelateVariables.DefSupplierFolderID);
                            }
                            catch (Exception)
                            {
                                strID = "0";
                            }
                        }

                        foundNodes = tvw_Generic.Nodes.Find(strID, true);

                        if (foundNodes.Length > 0)
                        {
                            tvw_Generic.SelectedNode = foundNodes[0];
                            if (tvw_Generic.SelectedNode.Name == "0")
                            {
                                pnl_FolderFooter.Visible = false;
                            }
                            // For Staff, the tree is locked while adding or while no supplier is
                            // chosen; otherwise it is unlocked and the footer shows the folder
                            // path.
                            if (strType == "Staff" && strMode == "Add" || (strType == "Staff" && cmb_Supplier.Text.Length == 0))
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
                }
            }
        }

        /// <summary>
        /// The end date and time fields serve two purposes: completion time when the status is
        /// "Completed", and a follow-up date for any other status. The label text follows the
        /// status.
        /// </summary>
        private void cmb_CommStatus_SelectedIndexChanged(object sender, EventArgs e)
        {
            // In View mode nothing is changed and the dialog is not marked as edited.
            if (strMode != "View")
            {
                boolChanged = true;
                // Choosing "Completed" stamps today's date and the current time and moves focus to
                // the date so the user can adjust it.
                if (cmb_CommStatus.Text == "Completed")
                {
                    cmb_EndDate.Enabled = true;
                    cmb_EndTime.Enabled = true;
                    cmb_EndDate.Date = System.DateTime.Today;
                    cmb_EndTime.Text = RelateFunctions.GetTime(System.DateTime.Now);
                    RelateFunctions.SetFocus(cmb_EndDate);
                    lbl_TimeComplete.Text = "Completed on";
                }
                else
                {
                    // Any other status clears the stamped values; both fields stay enabled so a
                    // follow-up date can be entered.
                    cmb_EndDate.Date = dtNull;
                    cmb_EndTime.Text = "";
                    cmb_EndDate.Enabled = true;
                    cmb_EndTime.Enabled = true;
                    // A blank status falls back to the "Completed on" caption; any non-empty
                    // status other than "Completed" reads as a follow-up.
                    if (cmb_CommStatus.Text != "")
                    {
                        lbl_TimeComplete.Text = "Follow-up Date";
                    }
                    else
                    {
                        lbl_TimeComplete.Text = "Completed on";
                    }
                }
            }
        }

        /// <summary>
        /// Marks the dialog as edited whenever the end date changes. Unlike the status handler,
        /// there is no View-mode check here.
        /// </summary>
        private void cmb_EndDate_EditValueChanged(object sender, EventArgs e)
        {
            boolChanged = true;
        }

        #region methods to handle sqlparameters
        /// <summary>
        /// Adds a VarChar parameter that never holds DBNull: null and blank input are both stored
        /// as an empty string.
        /// </summary>
        private void AddCharParameter(SqlCommand objCmd, string strParameterName, string strValue)
        {
            if (strValue == null)
            {
                objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.VarChar));
                objCmd.Parameters[strParameterName].Value = "";
            }
            else
            {
                // Trimming first means "  abc " is sent as "abc" and "   " is sent as "".
                strValue = strValue.Trim();
                objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.VarChar));
                objCmd.Parameters[strParameterName].Value = (strValue.Length > 0 ? strValue : "");
            }
        }

        /// <summary>
        /// Unlike the VarChar helper, null or blank text is sent as database NULL rather than an
        /// empty string.
        /// </summary>
        private void AddNTextParameter(SqlCommand objCmd, string strParameterName, string strValue)
        {
            if (strValue == null)
            {
                // A null value gets a Char-typed parameter holding DBNull; only non-null input
                // gets the NText type.
                objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Char));
                objCmd.Parameters[strParameterName].Value = Convert.DBNull;
            }
            else
            {
                strValue = strValue.Trim();
                objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.NText));
                // After trimming, an all-space value is empty and is stored as NULL.
                objCmd.Parameters[strParameterName].Value = (strValue.Length > 0 ? strValue : Convert.DBNull);
            }
        }

        /// <summary>
        /// Any date whose year is 1, such as an unset default(DateTime), is sent as NULL; every
        /// later date is passed through unchanged.
        /// </summary>
        private void AddDateParameter(SqlCommand objCmd, string strParameterName, DateTime dtValue)
        {
            objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.DateTime));
            objCmd.Parameters[strParameterName].Value = (dtValue.Year > 1) ? dtValue : Convert.DBNull;
        }

        private void AddIntParameter(SqlCommand objCmd, string strParameterName, int intValue)
        {
            objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Int));
            // No null mapping is done here: zero is stored as 0, not NULL.
            objCmd.Parameters[strParameterName].Value = intValue;
        }

        private void AddFloatParameter(SqlCommand objCmd, string strParameterName, Double dblValue)
        {
            objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Float));
            // As with the int helper, the value is sent as given, so 0.0 is stored as 0 and not as
            // NULL.
            objCmd.Parameters[strParameterName].Value = dblValue;
        }
        #endregion
        #endregion
    }
}
