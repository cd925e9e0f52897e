/*
 * Builds the form's "index on" selector and handles disposal. When the radio group changes,
 * ControlVisible first hides every selector row and clears its text. The handler then shows and
 * places the rows for the chosen index: 0 Client, 1 Contact, 2 Prospect, 3 Supplier. It sets
 * strIndexOn and fills the matching lookup combo, then calls ResizeForm. When communication
 * folders are switched on, it asks PopulateTreeView for a folder id and selects that node in
 * tvw_Generic, enabling the tree and footer only for a non-"0" node and a filled-in main combo.
 */
using System;
using System.Windows.Forms;
using Relate;

namespace NorbeLor
{
    public partial class frm_Index : NorbeLor.frm_Master
    {
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Standard designer disposal: components is only disposed on an explicit Dispose call,
            // not from a finalizer, and the base form is always disposed afterwards.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Resets every selector row (label, combo and the client info button) to hidden with empty
        /// text, so each selection starts from a blank layout and no value from a previous choice
        /// is kept.
        /// </summary>
        private void ControlVisible()
        {
            lbl_Client.Visible = false;
            cmb_Client.Visible = false;
            btn_ClientInfo.Visible = false;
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

            lbl_ContactProspect.Visible = false;
            cmb_ContactProspect.Visible = false;
            cmb_ContactProspect.Text = "";
        }

        /// <summary>
        /// Handles a change of the index-on choice. Branches test indexes 0, 3, 1, 2 in that order;
        /// an index outside 0 to 3, such as -1, leaves all rows hidden and keeps the previous
        /// strIndexOn.
        /// </summary>
        private void rdg_Indexon_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            ControlVisible();
            // Layout uses a fixed grid: labels at x 10, combos at x 112, rows at label y
            // 122/146/170 and combo y 118/143/167. The Client branch puts Client first, Job second
            // and Contact third.
            if (rdg_Indexon.SelectedIndex == 0)
            {
                strIndexOn = "Client";                
                lbl_Client.Visible = true;
                cmb_Client.Visible = true;
                btn_ClientInfo.Visible = true;
                btn_ClientInfo.Visible = true;
                btn_ClientInfo.Location = new System.Drawing.Point(397, 118);
                lbl_Job.Visible = true;
                cmb_Job.Visible = true;
                lbl_Job.Location = new System.Drawing.Point(10, 146);
                cmb_Job.Location = new System.Drawing.Point(112, 143);
                lbl_Contact.Visible = true;
                cmb_Contact.Visible = true;
                lbl_Contact.Text = "Contact";
                lbl_Contact.Location = new System.Drawing.Point(10, 170);
                cmb_Contact.Location = new System.Drawing.Point(112, 167);
               
            }

            // Supplier shows no client info button and puts Contact on the second row, directly
            // under Supplier.
            if (rdg_Indexon.SelectedIndex == 3)
            {
                strIndexOn = "Supplier";
                lbl_Supplier.Visible = true;
                cmb_Supplier.Visible = true;
                lbl_Supplier.Location = new System.Drawing.Point(10, 122);
                cmb_Supplier.Location = new System.Drawing.Point(112, 118);
                btn_ClientInfo.Visible = false;
                lbl_Contact.Visible = true;
                cmb_Contact.Visible = true;
                lbl_Contact.Location = new System.Drawing.Point(10, 146);
                cmb_Contact.Location = new System.Drawing.Point(112, 143);
                lbl_Contact.Text = "Contact";
                // The lookup's DisplayText is the name alone when the supplier code is empty,
                // otherwise the name plus the code in brackets. For example, name North with code
                // N1 gives "North [N1]".
                RelateFunctions.PopulateLookUpCombo(cmb_Supplier, "Select N.Name as Name,S.Code as Code, DisplayText = CASE WHEN S.Code = '' THEN N.Name ELSE N.Name + ' [' + S.Code +']' END From Supplier S, Name N Where S.NameId = N.ID  Order By N.Name, S.Code");
            }

            // Contact and Prospect share cmb_ContactProspect for the main entry, and relabel
            // cmb_Contact as "Sub-Contact".
            if (rdg_Indexon.SelectedIndex == 1)
            {
                strIndexOn = "Contact";
                lbl_ContactProspect.Visible = true;
                cmb_ContactProspect.Visible = true;
                btn_ClientInfo.Visible = true;
                btn_ClientInfo.Location = new System.Drawing.Point(397, 118);
                lbl_ContactProspect.Location = new System.Drawing.Point(10, 122);
                cmb_ContactProspect.Location = new System.Drawing.Point(112, 118);
                lbl_ContactProspect.Text = "Contact";
                lbl_Contact.Visible = true;
                cmb_Contact.Visible = true;
                lbl_Contact.Location = new System.Drawing.Point(10, 146);
                cmb_Contact.Location = new System.Drawing.Point(112, 143);
                lbl_Contact.Text = "Sub-Contact";
                // Loads only names whose client type is 'Contact', sorted by name.
                RelateFunctions.PopulateLookUpCombo(cmb_ContactProspect, "Select N.Name as Name From Client C, Name N Where C.NameId = N.ID And C.ClientType='Contact' Order By N.Name");
            }

            if (rdg_Indexon.SelectedIndex == 2)
            {
                strIndexOn = "Prospect";
                // The two PostProspectWIP checks are exact comparisons with "Yes" and complement
                // each other, so exactly one layout applies. Any other value, including different
                // casing, takes this no-job layout.
                if (RelateSettings.PostProspectWIP != "Yes")
                {
                    lbl_ContactProspect.Visible = true;
                    cmb_ContactProspect.Visible = true;
                    btn_ClientInfo.Visible = true;
                    btn_ClientInfo.Location = new System.Drawing.Point(397, 118);
                    lbl_ContactProspect.Location = new System.Drawing.Point(10, 122);
                    cmb_ContactProspect.Location = new System.Drawing.Point(112, 118);
                    lbl_ContactProspect.Text = "Prospect";
                    lbl_Contact.Visible = true;
                    cmb_Contact.Visible = true;
                    lbl_Contact.Location = new System.Drawing.Point(10, 146);
                    cmb_Contact.Location = new System.Drawing.Point(112, 143);
                    lbl_Contact.Text = "Sub-Contact";
                    RelateFunctions.PopulateLookUpCombo(cmb_ContactProspect, "Select N.Name as Name From Client C, Name N Where C.NameId = N.ID And C.ClientType='Prospect' Order By N.Name");
                }

                // With PostProspectWIP "Yes", a Job row is inserted at y 146 and Sub-Contact moves
                // down to y 170, matching the Client layout.
                if (RelateSettings.PostProspectWIP == "Yes")
                {
                    lbl_ContactProspect.Visible = true;
                    cmb_ContactProspect.Visible = true;
                    btn_ClientInfo.Visible = true;
                    btn_ClientInfo.Location = new System.Drawing.Point(397, 118);
                    lbl_ContactProspect.Location = new System.Drawing.Point(10, 122);
                    cmb_ContactProspect.Location = new System.Drawing.Point(112, 118);
                    lbl_ContactProspect.Text = "Prospect";
                    lbl_Job.Visible = true;
                    cmb_Job.Visible = true;
                    lbl_Job.Location = new System.Drawing.Point(10, 146);
                    cmb_Job.Location = new System.Drawing.Point(112, 143);
                    lbl_Contact.Visible = true;
                    cmb_Contact.Visible = true;
                    lbl_Contact.Location = new System.Drawing.Point(10, 170);
                    cmb_Contact.Location = new System.Drawing.Point(112, 167);
                    lbl_Contact.Text = "Sub-Contact";
                    RelateFunctions.PopulateLookUpCombo(cmb_ContactProspect, "Select N.Name as Name From Client C, Name N Where C.NameId = N.ID And C.ClientType='Prospect' Order By N.Name");
                }
            }

            // Runs after all visibility and positions are settled, so it sees the final set of
            // visible rows.
            ResizeForm();

            // Folder selection runs only when UseCommFolders is exactly "Yes". Otherwise the
            // tree's state is left as it was.
            if (RelateSettings.UseCommFolders == "Yes")
            {
                string strGenericFolderId;
                TreeNode[] tn;
                // Client, Contact and Prospect all use the "Client" folder tree.
                if (rdg_Indexon.SelectedIndex == 0 || rdg_Indexon.SelectedIndex == 1 || rdg_Indexon.SelectedIndex == 2)
                {
                    if (RelateSettings.UseCommFolders == "Yes")
                    {
                        strGenericFolderId = PopulateTreeView("Client");
                        // A "0" from PopulateTreeView falls back to the default client folder id.
                        // If that conversion throws, the id stays "0", which leads to the
                        // disabled-tree path below.
                        if (strGenericFolderId == "0")
                        {
                            try
                            {
                                strGenericFolderId = Convert.ToString(RelateVariables.DefClientFolderID);
                            }
                            catch
                            {
                                strGenericFolderId = "0";
                            }
                        }
                        // Nodes.Find with searchAllChildren true matches node Name keys at every
                        // depth. When nothing matches, the selection, enabled state and footer are
                        // all left unchanged.
                        tn = tvw_Generic.Nodes.Find(strGenericFolderId, true);
                        if (tn.Length > 0)
                        {
                            tvw_Generic.SelectedNode = tn[0];
                            // A selected node named "0" disables the tree and hides the footer.
                            if (tvw_Generic.SelectedNode.Name == "0")
                            {
                                tvw_Generic.Enabled = false;
                                pnl_FolderFooter.Visible = false;
                            }
                            else
                            {
                                // The tree is enabled only when the combo for the current
                                // strIndexOn has text: cmb_Client for Client, cmb_ContactProspect
                                // for Prospect or Contact. Since ControlVisible cleared these
                                // combos, this reads whatever text they hold after the calls
                                // above.
                                if ((strIndexOn == "Client" && cmb_Client.Text.Length == 0) || ((strIndexOn == "Prospect" || strIndexOn == "Contact") && cmb_ContactProspect.Text.Length == 0))
                                {
                                    tvw_Generic.Enabled = false;
                                    pnl_FolderFooter.Visible = false;
                                }
                                else
                                {
                                    tvw_Generic.Enabled = true;
                                    pnl_FolderFooter.Visible = true;
                                    // FullPath joins the texts from the root node down to the
                                    // selected node, using the tree's PathSeparator.
                                    lbl_FolderFooter.Text = "This Communication has been indexed into " + tvw_Generic.SelectedNode.FullPath + " folder.";
                                }
                            }
                        }
                    }
                      
                }

                // Supplier uses its own "Supplier" folder tree and its own default folder id.
                if (rdg_Indexon.SelectedIndex == 3)
                {
                    if (RelateSettings.UseCommFolders == "Yes")
                    {
                        strGenericFolderId = PopulateTreeView("Supplier");
                        // Same fallback as for clients: a "0" result tries DefSupplierFolderID,
                        // and a failed conversion keeps "0".
                        if (strGenericFolderId == "0")
                        {
                            try
                            {
                                strGenericFolderId = Convert.ToString(RelateVariables.DefSupplierFolderID);
                            }
                            catch
                            {
                                strGenericFolderId = "0";
                            }
                        }
                        tn = tvw_Generic.Nodes.Find(strGenericFolderId, true);
                        if (tn.Length > 0)
                        {
                            tvw_Generic.SelectedNode = tn[0];
                            if (tvw_Generic.SelectedNode.Name == "0")
                            {
                                tvw_Generic.Enabled = false;
                                pnl_FolderFooter.Visible = false;
                            }
                            else if (cmb_Supplier.Text.Length == 0)
                            {
                                tvw_Generic.Enabled = false;
                                pnl_FolderFooter.Visible = false;
                            }
                            else
                            {
                                tvw_Generic.Enabled = true;
                                pnl_FolderFooter.Visible = true;
                                // The footer reports the selected folder's full path only when the
                                // tree is enabled.
                                lbl_FolderFooter.Text = "This Communication has been indexed into " + tvw_Generic.SelectedNode.FullPath + " folder.";
                            }
                        }
                    }
                }
            }
        }
    }
}
