/*
 * Drives the fax communication dialog's indexing panel. Switching the index-on radio group between
 * client, contact, prospect and supplier rearranges and refills the lookup combos. When
 * communication folders are on, it then rebuilds the folder tree through PopulateTreeView and
 * selects the communication's own folder or a default one. Shared form state (strIndexOn, strType,
 * strMode and objCommData) decides which controls show, whether the tree can be used and what the
 * footer says. Other helpers load a record and lock it in view mode, restore checked services from
 * an ID list, set controls read-only by runtime type name and build a date-based attachment path.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using VelroZo;

namespace NorbeLor
{
   public partial class frm_CommunicationFaxDlg : frm_Master
   {
      #region " DisplayText Events "

      /// <summary>
      /// Index 0 is Client, 1 is Contact, 2 is Prospect and 3 is Supplier; each sets strIndexOn,
      /// which the folder code below reads. Rows are laid out on a fixed grid: labels at x 8 and
      /// combos at x 74, with rows at y 94/98, 116/119 and 138/141. Contact and prospect share one
      /// combo, cmb_ContactProspect, and only its label text changes.
      /// </summary>
      private void rdg_Indexon_SelectedIndexChanged(object sender, EventArgs e)
      {
         // Runs before any branch so that each branch only has to switch on the controls it needs.
         ControlVisible();
         if (rdg_Indexon.SelectedIndex == 0) //Client_Architect ...
         {

            strIndexOn = "Client";

            // The registration type is trimmed before comparing, so trailing spaces in the setting
            // still match.
            if (RelateVariables.RegistrationType.Trim() == "Architects")
            {

               // For Architects the job comes first, the client is shown read-only on the second
               // row and contact is third. The radio group is disabled, so the index type cannot
               // be changed again.
               lbl_Client.Visible = true;
               cmb_Client.Visible = true;

               lbl_Job.Location = new Point(8, 98);
               cmb_Job.Location = new Point(74, 94);
               lbl_Job.Visible = true;
               cmb_Job.Visible = true;

               lbl_Contact.Visible = true;
               lbl_Contact.Text = "Contact";
               cmb_Contact.Visible = true;
               lbl_Contact.Location = new Point(8, 141);
               cmb_Contact.Location = new Point(74, 138);

               // Fills the job lookup from the Job table with the Code and Name columns, then
               // hooks cmb_Job_TextChanged.
               RelateFunctions.PopulateDescLookUpCombo(cmb_Job, "Job", "Code", "Name");
               cmb_Job.TextChanged += new EventHandler(cmb_Job_TextChanged);

               lbl_Client.Location = new Point(8, 119);
               cmb_Client.Location = new Point(74, 116);
               lbl_Client.ReadOnly = true;
               cmb_Client.ReadOnly = true;
               rdg_Indexon.Enabled = false;
               btn_ClientInfo.Visible = false;

            }
            else
            {

               // Outside Architects, the job moves to the second row instead. The client controls
               // keep whatever position they already have, and the client info button sits to the
               // right of the first row.
               lbl_Client.Visible = true;
               cmb_Client.Visible = true;
               btn_ClientInfo.Visible = true;
               btn_ClientInfo.Location = new Point(366, 94);

               lbl_Job.Visible = true;
               cmb_Job.Visible = true;

               lbl_Contact.Visible = true;
               lbl_Contact.Text = "Contact";
               cmb_Contact.Visible = true;
               lbl_Contact.Location = new Point(8, 141);
               cmb_Contact.Location = new Point(74, 138);

               // Restores the stored contact only once a client is chosen; with an empty client
               // the contact combo is left as it is.
               if (cmb_Client.Text.Trim().Length > 0) cmb_Contact.Text = objCommData.Contact;

               lbl_Job.Location = new Point(8, 119);
               cmb_Job.Location = new Point(74, 116);

            }

         }
         // For a supplier, the supplier combo takes the first row and the contact takes the
         // second; the client info button is hidden.
         if (rdg_Indexon.SelectedIndex == 3) //Supplier ...
         {

            strIndexOn = "Supplier";
            lbl_Supplier.Visible = true;
            cmb_Supplier.Visible = true;
            lbl_Supplier.Location = new Point(8, 98);
            cmb_Supplier.Location = new Point(74, 94);

            btn_ClientInfo.Visible = false;

            lbl_Contact.Visible = true;
            lbl_Contact.Text = "Contact";
            cmb_Contact.Visible = true;
            lbl_Contact.Location = new Point(8, 119);
            cmb_Contact.Location = new Point(74, 116);
            if (cmb_Supplier.Text.Trim().Length > 0) cmb_Contact.Text = objCommData.Contact;
            // Each supplier's display text is the name alone when its code is empty. Otherwise it
            // is the name followed by the code in brackets, so name X with code 7 shows as "X
            // [7]". Rows are sorted by name, then code.
            RelateFunctions.PopulateLookUpCombo(cmb_Supplier, "Select N.Name as Name,S.Code as Code, " +
            "DisplayText = CASE WHEN S.Code = '' THEN N.Name ELSE N.Name + ' [' + S.Code +']' END From Supplier S, Name N Where S.NameId = N.ID " +
            " Order By N.Name, S.Code");
         }
         // For a contact, the main combo lists clients whose ClientType is 'Contact', and the
         // contact combo is relabelled "Sub-Contact".
         if (rdg_Indexon.SelectedIndex == 1) //Contact ...
         {

            strIndexOn = "Contact";

            lbl_Contacts.Visible = true;
            lbl_Contacts.Text = "Contact"; 
            cmb_ContactProspect.Visible = true;

            lbl_Contacts.Location = new Point(8, 98);
            cmb_ContactProspect.Location = new Point(74, 94);

            btn_ClientInfo.Visible = true;
            btn_ClientInfo.Location = new Point(366, 94);

            lbl_Contact.Visible = true;
            lbl_Contact.Text = "Sub-Contact"; 
            cmb_Contact.Visible = true;
            lbl_Contact.Location = new Point(8, 119);
            cmb_Contact.Location = new Point(74, 116);
            if (cmb_ContactProspect.Text.Trim().Length > 0) cmb_Contact.Text = objCommData.Contact;
            RelateFunctions.PopulateLookUpCombo(cmb_ContactProspect, "Select N.Name as Name From Client C, Name N Where C.NameId = N.ID " +
            "And C.ClientType='Contact' Order By N.Name");
         }
         // For a prospect, the layout depends on PostProspectWIP. The two ifs below test opposite
         // conditions, so exactly one of them runs.
         if (rdg_Indexon.SelectedIndex == 2) //Prospect ...
         {

            strIndexOn = "Prospect";
            // Without prospect WIP posting, the layout matches the contact case, with the combo
            // filtered to ClientType 'Prospect'.
            if (RelateSettings.PostProspectWIP != "Yes")
            {
               lbl_Contacts.Visible = true;
               lbl_Contacts.Text = "Prospect"; 
               cmb_ContactProspect.Visible = true;
               lbl_Contacts.Location = new Point(8, 98);
               cmb_ContactProspect.Location = new Point(74, 94);

               btn_ClientInfo.Visible = true;
               btn_ClientInfo.Location = new Point(366, 94);

               lbl_Contact.Visible = true;
               lbl_Contact.Text = "Sub-Contact"; 
               cmb_Contact.Visible = true;
               lbl_Contact.Location = new Point(8, 119);
               cmb_Contact.Location = new Point(74, 116);
               if (cmb_ContactProspect.Text.Trim().Length > 0) cmb_Contact.Text = objCommData.Contact;
               RelateFunctions.PopulateLookUpCombo(cmb_ContactProspect, "Select N.Name as Name From Client C, Name N Where C.NameId = N.ID " +
               "And C.ClientType='Prospect' Order By N.Name");
            }
            // With prospect WIP posting set to "Yes", a job row is inserted at the second row and
            // the sub-contact is pushed down to the third.
            if (RelateSettings.PostProspectWIP == "Yes")
            {
               lbl_Contacts.Visible = true;
               lbl_Contacts.Text = "Prospect"; 
               cmb_ContactProspect.Visible = true;
               lbl_Contacts.Location = new Point(8, 98);
               cmb_ContactProspect.Location = new Point(74, 94);

               btn_ClientInfo.Visible = true;
               btn_ClientInfo.Location = new Point(366, 94);

               lbl_Job.Visible = true;
               cmb_Job.Visible = true;
               lbl_Job.Location = new Point(8, 119);
               cmb_Job.Location = new Point(74, 116);

               lbl_Contact.Visible = true;
               lbl_Contact.Text = "Sub-Contact"; 
               cmb_Contact.Visible = true;
               lbl_Contact.Location = new Point(8, 141);
               cmb_Contact.Location = new Point(74, 138);

               if (cmb_ContactProspect.Text.Trim().Length > 0) cmb_Contact.Text = objCommData.Contact;
               RelateFunctions.PopulateLookUpCombo(cmb_ContactProspect, "Select N.Name as Name From Client C, Name N Where C.NameId = N.ID " +
               "And C.ClientType='Prospect' Order By N.Name");
            }
         }
         // Called after all visibility and position changes so that the form size fits the rows
         // now shown.
         ResizeForm();
         // The folder tree is only rebuilt when communication folders are turned on; otherwise the
         // tree is left as it was.
         if (RelateSettings.UseCommFolders == "Yes")
         {

            string strFolderID;
            TreeNode[] tn;
            // Client, contact and prospect all use the client folder structure; only the supplier
            // uses its own.
            if (rdg_Indexon.SelectedIndex == 0 || rdg_Indexon.SelectedIndex == 1 || rdg_Indexon.SelectedIndex == 2)
            {
               // Client, Contact, Prospect
               if (RelateSettings.UseCommFolders == "Yes")
               {

                  // Returns the communication's stored folder ID as a string, with "0" meaning no
                  // folder was stored.
                  strFolderID = PopulateTreeView("Client");

                  // With no stored folder, it falls back to the default client folder. If that
                  // value cannot be converted, it stays "0".
                  if (strFolderID == "0")
                  {
                     try
                     {
                        strFolderID = Convert.ToString(RelateVariables.DefClientFolderID);
                     }
                     catch
                     {
                        strFolderID = "0";
                     }
                  }
                  // Nodes.Find matches the node key (Name) across all levels. If nothing matches,
                  // the selection and the tree's enabled state are left as PopulateTreeView set
                  // them.
                  tn = tvw_Generic.Nodes.Find(strFolderID, true);
                  if (tn.Length > 0)
                  {

                     tvw_Generic.SelectedNode = tn[0];
                     // This hides the footer for the "0" node, but the else branch below shows it
                     // again unless the staff condition holds.
                     if (tvw_Generic.SelectedNode.Name == "0")
                     {
                        pnl_FolderFooter.Visible = false;
                     }
                     // For staff, the tree is locked and the footer hidden when adding a record,
                     // or when the combo that the current index type relies on is still empty.
                     // Anyone else, or staff with a selection, gets an enabled tree and the
                     // footer.
                     if ((strType == "Staff" && strMode == "Add") || (strType == "Staff" && strIndexOn == "Client" && cmb_Client.Text.Length == 0) || (strType == "Staff" && (strIndexOn == "Prospect" || strIndexOn == "Contact") && cmb_ContactProspect.Text.Length == 0))
                     {
                        tvw_Generic.Enabled = false;
                        pnl_FolderFooter.Visible = false;
                     }
                     else
                     {
                        tvw_Generic.Enabled = true;
                        pnl_FolderFooter.Visible = true;
                        // FullPath joins the node texts from the root down to the selected node,
                        // using the tree's path separator.
                        lbl_FolderFooter.Text = "This Communication has been indexed into " + tvw_Generic.SelectedNode.FullPath + " folder.";
                     }

                  }
               }

            }
            if (rdg_Indexon.SelectedIndex == 3)
            {
               if (RelateSettings.UseCommFolders == "Yes")
               {
                  strFolderID = PopulateTreeView("Supplier");
                  // Same fallback as for clients, but using the default supplier folder ID.
                  if (strFolderID == "0")
                  {
                     try
                     {
                        strFolderID = Convert.ToString(RelateVariables.DefSupplierFolderID);
                     }
                     catch
                     {
                        strFolderID = "0";
                     }
                  }
                  tn = tvw_Generic.Nodes.Find(strFolderID, true);
                  if (tn.Length > 0)
                  {
                     tvw_Generic.SelectedNode = tn[0];
                     // Unlike the client case, a selected "0" node disables the tree and hides the
                     // footer outright, whatever the staff checks would say.
                     if (tvw_Generic.SelectedNode.Name == "0")
                     {
                        tvw_Generic.Enabled = false;
                        pnl_FolderFooter.Visible = false;
                     }
                     else
                     {
                        // Staff adding a record, or staff with no supplier chosen, cannot pick a
                        // folder.
                        if ((strType == "Staff" && strMode == "Add") || (strType == "Staff" && cmb_Supplier.Text.Length == 0))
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
      }
      #endregion
      #region " Make Read Only "
      /// <summary>
      /// Locks editing controls, picking the action by the exact runtime type name. A subclass of a
      /// listed type has a different Name and is therefore skipped. Most types get ReadOnly set.
      /// RichTextBox and CheckedListBox also get a grey background, CheckedListBox loses selection,
      /// and CheckBox and RelatePictureBox are disabled. With boolSelfOnly true only ParentControl
      /// itself is handled; otherwise its children are handled recursively.
      /// </summary>
      private void MakeReadOnly(Control ParentControl, bool boolSelfOnly)
      {
         int intCount = ParentControl.Controls.Count;
         string strControlName;
         string strParentControlName;
         string strControlType;
         if (boolSelfOnly)
         {
            strParentControlName = ParentControl.Name;
            // Unnamed or already disabled controls are left untouched.
            if (strParentControlName != "" && ParentControl.Enabled)
            {
               strControlType = ParentControl.GetType().Name;
               if (strControlType == "RelateTextEdit")
               {
                  Relate.Controls.RelateTextEdit txt_Temp = ParentControl as Relate.Controls.RelateTextEdit;
                  txt_Temp.ReadOnly = true;
                  ParentControl = txt_Temp;
               }
               if (strControlType == "RelateFloatEdit")
               {
                  Relate.Controls.RelateFloatEdit txt_Temp = ParentControl as Relate.Controls.RelateFloatEdit;
                  txt_Temp.ReadOnly = true;
                  ParentControl = txt_Temp;
               }
               if (strControlType == "RelateIntegerEdit")
               {
                  Relate.Controls.RelateIntegerEdit txt_Temp = ParentControl as Relate.Controls.RelateIntegerEdit;
                  txt_Temp.ReadOnly = true;
                  ParentControl = txt_Temp;
               }
               if (strControlType == "RelateDateEdit")
               {
                  Relate.Controls.RelateDateEdit dtp_Temp = ParentControl as Relate.Controls.RelateDateEdit;
                  dtp_Temp.ReadOnly = true;
                  ParentControl = dtp_Temp;
               }
               if (strControlType == "RelateSpinEdit")
               {
                  Relate.Controls.RelateSpinEdit dtp_Temp = ParentControl as Relate.Controls.RelateSpinEdit;
                  dtp_Temp.ReadOnly = true;
                  ParentControl = dtp_Temp;
               }
               if (strControlType == "AddressCollection")
               {
                  Relate.Collection.AddressCollection ace_Temp = ParentControl as Relate.Collection.AddressCollection;
                  ace_Temp.ReadOnly = true;
                  ParentControl = ace_Temp;
               }
               if (strControlType == "CommunicationCollection")
               {
                  Relate.Collection.CommunicationCollection cce_Temp = ParentControl as Relate.Collection.CommunicationCollection;
                  cce_Temp.ReadOnly = true;
                  ParentControl = cce_Temp;
               }
               if (strControlType == "RichTextBox")
               {
                  RichTextBox rtb_Temp = ParentControl as RichTextBox;
                  rtb_Temp.ReadOnly = true;
                  rtb_Temp.BackColor = SystemColors.Control;
                  ParentControl = rtb_Temp;
               }
               if (strControlType == "CheckedListBox")
               {
                  System.Windows.Forms.CheckedListBox clb_Temp = ParentControl as System.Windows.Forms.CheckedListBox;
                  clb_Temp.SelectionMode = SelectionMode.None;
                  clb_Temp.BackColor = SystemColors.Control;
                  ParentControl = clb_Temp;
               }
               if (strControlType == "RelateComboBox")
               {
                  Relate.Controls.RelateComboBox cmb_Temp = ParentControl as Relate.Controls.RelateComboBox;
                  cmb_Temp.ReadOnly = true;
                  ParentControl = cmb_Temp;
               }
               if (strControlType == "RelateLookUpCombo")
               {
                  Relate.Controls.RelateLookUpCombo cmbLook_Temp = ParentControl as Relate.Controls.RelateLookUpCombo;
                  cmbLook_Temp.ReadOnly = true;
                  ParentControl = cmbLook_Temp;
               }
               if (strControlType == "RelateLabel")
               {
                  Relate.Controls.RelateLabel lbl_Temp = ParentControl as Relate.Controls.RelateLabel;
                  lbl_Temp.ReadOnly = true;
                  ParentControl = lbl_Temp;
               }
               if (strControlType == "CheckBox")
               {
                  System.Windows.Forms.CheckBox chk_Temp = ParentControl as System.Windows.Forms.CheckBox;
                  chk_Temp.Enabled = false;
                  ParentControl = chk_Temp;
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

            // Walks the direct children. For each named, enabled child it applies the type rule
            // and then recurses into that child with false, so all such descendants are covered.
            // An unnamed or disabled child is skipped together with its whole subtree.
            for (int i = 0; i < intCount; i++)
            {
               Control ControlInfo = ParentControl.Controls[i];
               strControlName = ControlInfo.Name;
               if (strControlName != "" && ControlInfo.Enabled)
               {
                  strControlType = ControlInfo.GetType().Name;

                  if (strControlType == "RelateTextEdit")
                  {
                     Relate.Controls.RelateTextEdit txt_Temp = ControlInfo as Relate.Controls.RelateTextEdit;
                     txt_Temp.ReadOnly = true;
                     ControlInfo = txt_Temp;
                  }
                  if (strControlType == "RelateFloatEdit")
                  {
                     Relate.Controls.RelateFloatEdit txt_Temp = ControlInfo as Relate.Controls.RelateFloatEdit;
                     txt_Temp.ReadOnly = true;
                     ControlInfo = txt_Temp;
                  }
                  if (strControlType == "RelateIntegerEdit")
                  {
                     Relate.Controls.RelateIntegerEdit txt_Temp = ControlInfo as Relate.Controls.RelateIntegerEdit;
                     txt_Temp.ReadOnly = true;
                     ControlInfo = txt_Temp;
                  }
                  if (strControlType == "RelateDateEdit")
                  {
                     Relate.Controls.RelateDateEdit dtp_Temp = ControlInfo as Relate.Controls.RelateDateEdit;
                     dtp_Temp.ReadOnly = true;
                     ControlInfo = dtp_Temp;
                  }
                  if (strControlType == "RelateSpinEdit")
                  {
                     Relate.Controls.RelateSpinEdit dtp_Temp = ControlInfo as Relate.Controls.RelateSpinEdit;
                     dtp_Temp.ReadOnly = true;
                     ControlInfo = dtp_Temp;
                  }
                  if (strControlType == "AddressCollection")
                  {
                     Relate.Collection.AddressCollection ace_Temp = ControlInfo as Relate.Collection.AddressCollection;
                     ace_Temp.ReadOnly = true;
                     ControlInfo = ace_Temp;
                  }
                  if (strControlType == "CommunicationCollection")
                  {
                     Relate.Collection.CommunicationCollection cce_Temp = ControlInfo as Relate.Collection.CommunicationCollection;
                     cce_Temp.ReadOnly = true;
                     ControlInfo = cce_Temp;
                  }
                  if (strControlType == "RichTextBox")
                  {
                     RichTextBox rtb_Temp = ControlInfo as RichTextBox;
                     rtb_Temp.ReadOnly = true;
                     rtb_Temp.BackColor = SystemColors.Control;
                     ControlInfo = rtb_Temp;
                  }
                  // The name tested is "CheckedListBox" and the cast is to that same type, so
                  // every control reaching this branch matches it.
                  if (strControlType == "CheckedListBox")
                  {
                     System.Windows.Forms.CheckedListBox clb_Temp = ControlInfo as System.Windows.Forms.CheckedListBox;
                     clb_Temp.SelectionMode = SelectionMode.None;
                     clb_Temp.BackColor = SystemColors.Control;
                     ControlInfo = clb_Temp;
                  }
                  if (strControlType == "RelateComboBox")
                  {
                     Relate.Controls.RelateComboBox cmb_Temp = ControlInfo as Relate.Controls.RelateComboBox;
                     cmb_Temp.ReadOnly = true;
                     ControlInfo = cmb_Temp;
                  }
                  if (strControlType == "RelateLookUpCombo")
                  {
                     Relate.Controls.RelateLookUpCombo cmbLook_Temp = ControlInfo as Relate.Controls.RelateLookUpCombo;
                     cmbLook_Temp.ReadOnly = true;
                     ControlInfo = cmbLook_Temp;
                  }
                  if (strControlType == "RelateLabel")
                  {
                     Relate.Controls.RelateLabel lbl_Temp = ControlInfo as Relate.Controls.RelateLabel;
                     lbl_Temp.ReadOnly = true;
                     ControlInfo = lbl_Temp;
                  }
                  // The name tested is "CheckBox" and the cast is to that same type, so every
                  // control reaching this branch matches it.
                  if (strControlType == "CheckBox")
                  {
                     System.Windows.Forms.CheckBox chk_Temp = ControlInfo as System.Windows.Forms.CheckBox;
                     chk_Temp.Enabled = false;
                     ControlInfo = chk_Temp;
                  }
                  if (strControlType == "RelatePictureBox")
                  {
                     ControlInfo.Enabled = false;
                  }
                  // Recursion runs after the child's own rule, so a container such as a panel
                  // passes the same treatment down to its contents.
                  MakeReadOnly(ControlInfo, false);
               }
            }
         }
      }
      #endregion
      #region "Methods.."
      /// <summary>
      /// Reloads the folder table for the client or supplier of the current communication into
      /// tvw_Generic and stores it in dtClientStructure or dtSupplierStructure. It returns
      /// objCommData.FolderID as a string, or "0" if that conversion fails. Any other strRefType
      /// rebuilds nothing and only returns the folder ID.
      /// </summary>
      private string PopulateTreeView(string strRefType)
      {
         DataTable dtSource;
         VelroZo.FolderInfo objFolderInfo = new VelroZo.FolderInfo();
         objFolderInfo.ConnStr = RelateVariables.ConnectionString;
         if (strRefType == "Client")
         {
            dtClientStructure = new DataTable();
            // When Show All Folders is ticked, 0 is passed as the department instead of the user's
            // DeptID.
            if (chk_ShowAllFolders.Checked)
               dtClientStructure = objFolderInfo.FetchClientFolderInfo(objCommData.ClientID, "Client", 0);
            else
               dtClientStructure = objFolderInfo.FetchClientFolderInfo(objCommData.ClientID, "Client", RelateVariables.DeptID);
            dtSource = dtClientStructure;
            CreateDefaultFolderTree(tvw_Generic, dtSource);
            // With ClientID 0 there is no client to file against, so the tree is disabled.
            if (objCommData.ClientID == 0)
               tvw_Generic.Enabled = false;
            else
               tvw_Generic.Enabled = true;
         }
         if (strRefType == "Supplier")
         {
            dtSupplierStructure = new DataTable();
            if (chk_ShowAllFolders.Checked)
               dtSupplierStructure = objFolderInfo.FetchClientFolderInfo(objCommData.SupplierID, "Supplier", 0);
            else
               dtSupplierStructure = objFolderInfo.FetchClientFolderInfo(objCommData.SupplierID, "Supplier", RelateVariables.DeptID);
            dtSource = dtSupplierStructure;
            CreateDefaultFolderTree(tvw_Generic, dtSource);
            // The supplier case also switches the folder footer panel, which the client case
            // leaves alone.
            if (objCommData.SupplierID == 0)
            {
               pnl_FolderFooter.Visible = false;
               tvw_Generic.Enabled = false;
            }
            else
            {
               pnl_FolderFooter.Visible = true;
               tvw_Generic.Enabled = true;
            }
         }
         string strFolderID = "";
         try
         {
            strFolderID = Convert.ToString(objCommData.FolderID);
         }
         catch
         {
            strFolderID = "0";
         }
         return strFolderID;
      }

      /// <summary>
      /// Applies the same Architects arrangement as index 0 of the radio group: job on the first
      /// row, client read-only on the second, the radio group disabled and the client info button
      /// hidden. It does nothing for other registration types.
      /// </summary>
      private void ChangeClientJobLocation()
      {

         if (RelateVariables.RegistrationType.Trim() == "Architects")
         {

            lbl_Job.Location = new System.Drawing.Point(8, 98);
            cmb_Job.Location = new System.Drawing.Point(74, 94);

            RelateFunctions.PopulateDescLookUpCombo(cmb_Job, "Job", "Code", "Name");
            cmb_Job.TextChanged += new EventHandler(cmb_Job_TextChanged);

            lbl_Client.Location = new System.Drawing.Point(8, 119);
            cmb_Client.Location = new System.Drawing.Point(74, 116);
            lbl_Client.ReadOnly = true;
            cmb_Client.ReadOnly = true;
            rdg_Indexon.Enabled = false;
            btn_ClientInfo.Visible = false;

         }

      }

      /// <summary>
      /// Loads the record with the given ID into objCommData and the controls. A non-empty mail
      /// merge type, for users whose strType is not "Staff", loads through the mail-merge fetch
      /// with intTypeID; otherwise a plain fetch is used. It returns false after showing
      /// objCommData.ErrorMsg when the fetch fails.
      /// </summary>
      private bool PopulateData(int i_UniqueID)
      {
         // The ID is set on objCommData before GetMailMargeType and FetchData run, and it is also
         // kept in intUniqueID for the rest of the form.
         objCommData.ID = i_UniqueID;
         intUniqueID = i_UniqueID;
         strMailMargeType = objCommData.GetMailMargeType(objCommData.ID);
         bool boolResult = false;
         if (strMailMargeType.Length > 0 && strType != "Staff")
            boolResult = objCommData.FetchDataMailMerge(strMailMargeType, intTypeID);
         else
            boolResult = objCommData.FetchData();
         if (boolResult)
         {
            // In view mode the controls are filled first and then locked through
            // RelateFunctions.MakeReadOnly.
            SetValueToControls();
            if (strMode == "View")
               RelateFunctions.MakeReadOnly(this, false);
            return true;
         }
         else
         {
            RelateMessage.ShowException("Open Communications - Fax", objCommData.ErrorMsg);
            return false;
         }
      }


      /// <summary>
      /// Rebuilds the Interests list from the Service table and then ticks the services named in a
      /// comma-separated ID list. For example, "3, ,7" skips the blank entry, looks up the
      /// descriptions for IDs 3 and 7 and checks each item whose value equals one of them.
      /// </summary>
      private void RefreshServiceList(string strServicesPos)
      {
         RelateFunctions.PopulateCheckedListBox(cbx_Interests, "Service", "Description");
         string strDesc = "";
         string[] strList = null;

         // Every item is cleared first, so only IDs in the new list end up ticked.
         for (int i = 0; i <= cbx_Interests.Items.Count - 1; i++)
         {
            cbx_Interests.SetItemCheckState(i, CheckState.Unchecked);
         }
         strList = strServicesPos.Split(',');

         foreach (object currentStrList in strList)
         {
            if (currentStrList.ToString().Trim().Length > 0)
            {
               // Each non-blank entry is trimmed and passed through Convert.ToInt32, so a
               // non-numeric entry throws here. An ID whose description comes back blank is
               // skipped.
               strDesc = RelateFunctions.GetString("Service", "Description", Convert.ToInt32(currentStrList.ToString().Trim()));
               if (strDesc.Trim() != "")
               {
                  // Items are matched on their value against the description rather than the ID,
                  // so every item sharing that description gets ticked.
                  foreach (CheckedListBoxItem objItem in cbx_Interests.Items)
                  {
                     if (objItem.Value.Equals(strDesc))
                     {
                        objItem.CheckState = CheckState.Checked;
                     }
                  }
               }
            }
         } 
      }

      /// <summary>
      /// Builds the subfolder path under strAttachmentStore for an attachment, based on its start
      /// date and RelateVariables.OrganiseBy. Yearly gives store\Y, Monthly gives
      /// store\Y\Y-&lt;month name&gt;, Weekly gives store\Y\Y Week N [from - to], and None gives
      /// the store itself. Any other setting returns an empty string. Only the path is built; no
      /// folder is created.
      /// </summary>
      public static string GetOrganisedAttachmentStore(DateTime dtStartDate, string strAttachmentStore)
      {
         string strTempAttachmentPath = "";
         DateTime dtFrom = new DateTime();
         DateTime dtTo = new DateTime();
         int intBatch = 0;
         int intYear = 0;
         if (RelateVariables.OrganiseBy == "Yearly")
         {
            strTempAttachmentPath = strAttachmentStore + "\\" + dtStartDate.Year.ToString();
         }
         if (RelateVariables.OrganiseBy == "Monthly")
         {
            strTempAttachmentPath = strAttachmentStore + "\\" + dtStartDate.Year.ToString().Trim() + "\\" + dtStartDate.Year.ToString().Trim() +
            "-" + RelateFunctions.GetMonthName(dtStartDate.Month).Trim();
         }
         if (RelateVariables.OrganiseBy == "Weekly")
         {
            intYear = 0;
            // A week batch of 52 or 53 on a January date belongs to the previous year, so the year
            // is stepped back by one. Other batches and months keep the date's own year.
            intBatch = RelateFunctions.GetBatchID(dtStartDate, "Week");
            if (intBatch == 52 || intBatch == 53)
            {

               if (dtStartDate.Month == 1)
                  intYear = dtStartDate.Year - 1;
               else
                  intYear = dtStartDate.Year;

            }
            else
               intYear = dtStartDate.Year;
            // The week's first and last days are computed from the batch and the adjusted year,
            // and then written as dd-MM-yyyy in the folder name.
            dtFrom = RelateFunctions.GetWeekBatchStartEnd(true, intBatch, intYear);
            dtTo = RelateFunctions.GetWeekBatchStartEnd(false, intBatch, intYear);
            strTempAttachmentPath = strAttachmentStore + "\\" + intYear + "\\" + intYear + " Week " + intBatch + " [" + dtFrom.ToString("dd-MM-yyyy") + " - " + dtTo.ToString("dd-MM-yyyy") + "]";
         }
         if (RelateVariables.OrganiseBy == "None")
         {
            strTempAttachmentPath = strAttachmentStore;
         }
         // The result is trimmed, which removes any leading or trailing spaces carried in from
         // strAttachmentStore.
         return strTempAttachmentPath.Trim();
      }
      #endregion
   }
}
