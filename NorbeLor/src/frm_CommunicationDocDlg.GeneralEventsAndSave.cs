/*
 * Lays out the communication dialog for the record it is indexed on, locks controls, and saves the
 * completion or follow-up status. Picking an option in rdg_Indexon sets strIndexOn and moves and
 * fills the lookup combos. It then calls ResizeForm and, when comm folders are on, selects the
 * matching node in tvw_Generic and decides whether staff may change it. The status combo sets the
 * end date and time, and those edits set boolChanged. Save & Close reads boolChanged to decide
 * whether the Communication row keyed by intUniqueID is updated. The Add*Parameter helpers build
 * the typed SQL parameters, turning blank values into empty strings or DBNull.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Relate;
using Relate.Controls;
using Relate.Collection;

namespace NorbeLor
{

	public partial class frm_CommunicationDocDlg : frm_Master
    {
		#region General events
		/// <summary>
		/// Radio index 0 is Client, 1 Contact, 2 Prospect and 3 Supplier. ControlVisible runs
		/// first, and the branches below only make controls visible, so they start from the state
		/// it leaves.
		/// </summary>
		private void rdg_Indexon_SelectedIndexChanged(object sender, EventArgs e)
		{
			ControlVisible();
			if (rdg_Indexon.SelectedIndex == 0)
			{
				strIndexOn = "Client";
				// Architects index a client through a job. Job takes the top row (y 117), Client
				// sits read-only below it (139) and Contact below that (160). The radio group is
				// disabled so the index target cannot change.
				if (RelateVariables.RegistrationType.Trim() == "Architects")
				{
					lbl_Client.Visible = true;
					cmb_Client.Visible = true;
					lbl_Job.Visible = true;
					cmb_Job.Visible = true;
					lbl_Contact.Visible = true;
					lbl_Contact.Text = "Contact";
					cmb_Contact.Visible = true;
					lbl_Contact.Location = new System.Drawing.Point(10, 163);
					cmb_Contact.Location = new System.Drawing.Point(88, 160);
					cmb_Contact.Text = objCommData.Contact;
					lbl_Job.Location = new System.Drawing.Point(10, 121);
					cmb_Job.Location = new System.Drawing.Point(88, 117);
					// The job lookup is filled from the Job table's Code and Name, and job text
					// changes go to cmb_Job_TextChanged.
					RelateFunctions.PopulateDescLookUpCombo(cmb_Job, "Job", "Code", "Name"); 
					cmb_Job.TextChanged += new EventHandler(this.cmb_Job_TextChanged);
					lbl_Client.Location = new System.Drawing.Point(10, 142);
					cmb_Client.Location = new System.Drawing.Point(88, 139);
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
					btn_ClientInfo.Location = new System.Drawing.Point(379, 117);
					lbl_Job.Visible = true;
					cmb_Job.Visible = true;
					lbl_Contact.Visible = true;
					lbl_Contact.Text = "Contact";
					cmb_Contact.Visible = true;
					lbl_Contact.Location = new System.Drawing.Point(10, 163);
					cmb_Contact.Location = new System.Drawing.Point(88, 160);
					// The saved contact is restored only when a client is already chosen, so a
					// blank client leaves the contact blank.
					if (cmb_Client.Text.Trim().Length > 0) cmb_Contact.Text = objCommData.Contact;
					lbl_Job.Location = new System.Drawing.Point(10, 142);
					cmb_Job.Location = new System.Drawing.Point(88, 139);
				}
			}

			// Supplier has no job row, so Contact moves up to the second row (y 139) under the
			// supplier combo.
			if (rdg_Indexon.SelectedIndex == 3)
			{
				strIndexOn = "Supplier";
				lbl_Supplier.Visible = true;
				cmb_Supplier.Visible = true;
				lbl_Supplier.Location = new System.Drawing.Point(10, 121);
				cmb_Supplier.Location = new System.Drawing.Point(88, 117);
				btn_ClientInfo.Visible = false;
				lbl_Contact.Visible = true;
				lbl_Contact.Text = "Contact";
				cmb_Contact.Visible = true;
				lbl_Contact.Location = new System.Drawing.Point(10, 142);
				cmb_Contact.Location = new System.Drawing.Point(88, 139);
				if (cmb_Supplier.Text.Trim().Length > 0) cmb_Contact.Text = objCommData.Contact;
				// DisplayText appends the code in brackets only when it is non-empty: name Smith
				// with code S01 shows as "Smith [S01]", and an empty code shows just "Smith".
				RelateFunctions.PopulateLookUpCombo(cmb_Supplier, "Select N.Name as Name,S.Code as Code, DisplayText = CASE WHEN S.Code = '' THEN N.Name ELSE N.Name + ' [' + S.Code +']' END From Supplier S, Name N Where S.NameId = N.ID  Order By N.Name, S.Code");
			}

			// Contact and Prospect share cmb_ContactProspect and only relabel it. The lower
			// cmb_Contact becomes "Sub-Contact", and the list is Client names filtered by
			// ClientType.
			if (rdg_Indexon.SelectedIndex == 1)
			{
				strIndexOn = "Contact";
				lbl_Contacts.Visible = true;
				lbl_Contacts.Text = "Contact";
				cmb_ContactProspect.Visible = true;
				lbl_Contacts.Location = new System.Drawing.Point(10, 121);
				cmb_ContactProspect.Location = new System.Drawing.Point(88, 117);
				btn_ClientInfo.Visible = true;
				btn_ClientInfo.Location = new System.Drawing.Point(379, 117);
				lbl_Contact.Visible = true;
				lbl_Contact.Text = "Sub-Contact";
				cmb_Contact.Visible = true;
				lbl_Contact.Location = new System.Drawing.Point(10, 142);
				cmb_Contact.Location = new System.Drawing.Point(88, 139);
				if (cmb_ContactProspect.Text.Trim().Length > 0) cmb_Contact.Text = objCommData.Contact;
				RelateFunctions.PopulateLookUpCombo(cmb_ContactProspect, "Select N.Name as Name From Client C, Name N Where C.NameId = N.ID And C.ClientType='Contact' Order By N.Name");
			}
			if (rdg_Indexon.SelectedIndex == 2)
			{
				strIndexOn = "Prospect";
				// Any PostProspectWIP value other than exactly "Yes" gives the two-row layout.
				// "Yes" adds a job row at y 139 and pushes Sub-Contact down to 160.
				if (RelateSettings.PostProspectWIP != "Yes") 
				{
					lbl_Contacts.Visible = true;
					lbl_Contacts.Text = "Prospect";
					cmb_ContactProspect.Visible = true;
					lbl_Contacts.Location = new System.Drawing.Point(10, 121);
					cmb_ContactProspect.Location = new System.Drawing.Point(88, 117);
					btn_ClientInfo.Visible = true;
					btn_ClientInfo.Location = new System.Drawing.Point(379, 117); 
					lbl_Contact.Visible = true;
					lbl_Contact.Text = "Sub-Contact";
					cmb_Contact.Visible = true;
					lbl_Contact.Location = new System.Drawing.Point(10, 142);
					cmb_Contact.Location = new System.Drawing.Point(88, 139);
					if (cmb_ContactProspect.Text.Trim().Length > 0) cmb_Contact.Text = objCommData.Contact;
					RelateFunctions.PopulateLookUpCombo(cmb_ContactProspect, "Select N.Name as Name From Client C, Name N Where C.NameId = N.ID And C.ClientType='Prospect' Order By N.Name");
				}
				if (RelateSettings.PostProspectWIP == "Yes") 
				{ 
					lbl_Contacts.Visible = true;
					lbl_Contacts.Text = "Prospect";
					cmb_ContactProspect.Visible = true;
					lbl_Contacts.Location = new System.Drawing.Point(10, 121);
					cmb_ContactProspect.Location = new System.Drawing.Point(88, 117);
					btn_ClientInfo.Visible = true;
					btn_ClientInfo.Location = new System.Drawing.Point(379, 117); 
					lbl_Job.Visible = true;
					cmb_Job.Visible = true;
					lbl_Job.Location = new System.Drawing.Point(10, 142);
					cmb_Job.Location = new System.Drawing.Point(88, 139);
					lbl_Contact.Visible = true;
					lbl_Contact.Text = "Sub-Contact";
					cmb_Contact.Visible = true;
					lbl_Contact.Location = new System.Drawing.Point(10, 163);
					cmb_Contact.Location = new System.Drawing.Point(88, 160);
					if (cmb_ContactProspect.Text.Trim().Length > 0) cmb_Contact.Text = objCommData.Contact;
					RelateFunctions.PopulateLookUpCombo(cmb_ContactProspect, "Select N.Name as Name From Client C, Name N Where C.NameId = N.ID And C.ClientType='Prospect' Order By N.Name");
				}
			}
			// Runs after all controls are placed and before the folder tree is touched.
			ResizeForm();

			// PopulateTreeView returns a folder key, and "0" means none. Then the default client
			// folder ID is used, falling back to "0" if conversion throws. Nodes.Find searches
			// every level by node name, and if nothing matches, the tree and footer keep their
			// earlier state.
			if (RelateSettings.UseCommFolders == "Yes")
			{
				if (rdg_Indexon.SelectedIndex == 0 || rdg_Indexon.SelectedIndex == 1 || rdg_Indexon.SelectedIndex == 2)
				{
					if (RelateSettings.UseCommFolders == "Yes")
					{
						string strClientFolder = PopulateTreeView("Client");
						if (strClientFolder == "0") { try { strClientFolder = Convert.ToString(RelateVariables.DefClientFolderID); } catch { strClientFolder = "0"; } }
						TreeNode[] tn = tvw_Generic.Nodes.Find(strClientFolder, true);
						if (tn.Length > 0)
						{
							tvw_Generic.SelectedNode = tn[0];
							// This only hides the footer. The test below can still show it again
							// for a root node.
							if (tvw_Generic.SelectedNode.Name == "0")
							{
								pnl_FolderFooter.Visible = false;
							}
							// A staff user cannot refile when adding, or when the combo for the
							// current target (client, or contact/prospect) is empty. Otherwise the
							// tree is enabled and the footer shows the node's full path.
							if ((strType == "Staff" && strMode == "Add") || (strType == "Staff" && strIndexOn == "Client" && cmb_Client.Text.Length == 0) || (strType == "Staff" && (strIndexOn == "Prospect" || strIndexOn == "Contact") && cmb_ContactProspect.Text.Length == 0))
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
				// For suppliers a root node ("0") disables the tree outright, unlike the client
				// branch above.
				if (rdg_Indexon.SelectedIndex == 3)
				{
					if (RelateSettings.UseCommFolders == "Yes")
					{
						string strSupplierFolder = PopulateTreeView("Supplier");
						if (strSupplierFolder == "0") { try { strSupplierFolder = Convert.ToString(RelateVariables.DefSupplierFolderID); } catch { strSupplierFolder = "0"; } }
						TreeNode[] tn = tvw_Generic.Nodes.Find(strSupplierFolder, true);
						if (tn.Length > 0)
						{
							tvw_Generic.SelectedNode = tn[0];
							if (tvw_Generic.SelectedNode.Name == "0")
							{
								tvw_Generic.Enabled = false;
								pnl_FolderFooter.Visible = false;
							}
							else
							{
								// Staff are locked out when adding or when no supplier is chosen.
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

		/// <summary>
		/// Keeps the layout in step with the window size.
		/// </summary>
		private void frm_CommunicationDocDlg_Resize(object sender, System.EventArgs e)
		{
			ResizeForm();
		}

		/// <summary>
		/// With boolSelfOnly true, only ParentControl itself is locked and there is no recursion.
		/// Otherwise each named, enabled child is locked and then recursed into. Types are matched
		/// on the exact runtime type name, so a subclass with a different name is left editable.
		/// Most types get ReadOnly; RichTextBox and CheckedListBox are also greyed; CheckBox and
		/// RelatePictureBox are disabled.
		/// </summary>
		private void MakeReadOnly(Control ParentControl, bool boolSelfOnly)
		{
			// The count is read once, and the loop only changes properties, so the collection size
			// stays fixed.
			int intControlCount = ParentControl.Controls.Count;
			string strControlName="", strControlType="", strParentControlName="";

			if (boolSelfOnly)
			{
				strParentControlName = ParentControl.Name;
				if (strParentControlName != "" && ParentControl.Enabled)
				{
					strControlType = ParentControl.GetType().Name;
					if (strControlType == "RelateTextEdit")
					{
						RelateTextEdit objText = ParentControl as RelateTextEdit;
						objText.ReadOnly = true;
						ParentControl = objText;
					}
					if (strControlType == "RelateFloatEdit")
					{
						RelateFloatEdit objText = ParentControl as RelateFloatEdit;
						objText.ReadOnly = true;
						ParentControl = objText;
					}
					if (strControlType == "RelateIntegerEdit")
					{
						RelateIntegerEdit objText = ParentControl as RelateIntegerEdit;
						objText.ReadOnly = true;
						ParentControl = objText;
					}
					if (strControlType == "RelateDateEdit")
					{
						RelateDateEdit objCombo = ParentControl as RelateDateEdit;
						objCombo.ReadOnly = true;
						ParentControl = objCombo;
					}
					if (strControlType == "RelateSpinEdit")
					{
						RelateSpinEdit objText = ParentControl as RelateSpinEdit;
						objText.ReadOnly = true;
						ParentControl = objText;
					}
					if (strControlType == "AddressCollection")
					{
						AddressCollection objText = ParentControl as AddressCollection;
						objText.ReadOnly = true;
						ParentControl = objText;
					}
					if (strControlType == "CommunicationCollection")
					{
						CommunicationCollection objText = ParentControl as CommunicationCollection;
						objText.ReadOnly = true;
						ParentControl = objText;
					}
					if (strControlType == "RichTextBox")
					{
						RichTextBox objText = ParentControl as RichTextBox;
						objText.ReadOnly = true;
						objText.BackColor = SystemColors.Control;
						ParentControl = objText;
					}
					// The type name matched here is "CheckedListBox" and the cast is to the same
					// type.
					if (strControlType == "CheckedListBox")
					{
						System.Windows.Forms.CheckedListBox objText = ParentControl as System.Windows.Forms.CheckedListBox;
						objText.SelectionMode = System.Windows.Forms.SelectionMode.None;
						objText.BackColor = SystemColors.Control;
						ParentControl = objText;
					}

					if (strControlType == "RelateComboBox")
					{
						RelateComboBox objCombo = ParentControl as RelateComboBox;
						objCombo.ReadOnly = true;
						ParentControl = objCombo;
					}
					if (strControlType == "RelateLookUpCombo")
					{
						RelateLookUpCombo objCombo = ParentControl as RelateLookUpCombo;
						objCombo.ReadOnly = true;
						ParentControl = objCombo;					
					}				
					if (strControlType == "RelateLabel")
					{
						RelateLabel objCombo = ParentControl as RelateLabel;
						objCombo.ReadOnly = true;
						ParentControl = objCombo;					
					}				

					// The type name matched here is "CheckBox" and the cast is to the same
					// type; this control is disabled rather than made read-only.
					if (strControlType == "CheckBox")
					{
						System.Windows.Forms.CheckBox objCheck = ParentControl as System.Windows.Forms.CheckBox;
						objCheck.Enabled = false;
						ParentControl = objCheck;					
					}				
					if (strControlType == "RelatePictureBox")
					{
						ParentControl.Enabled = false;						
					}				
				}
			}
			else
			{
				for (int intControl=0;intControl<intControlCount;intControl ++)
				{
					strControlType = "";
					strParentControlName = ParentControl.Name;
					Control frm_Control = ParentControl.Controls[intControl];
					strControlName = frm_Control.Name;
					// Unnamed or disabled controls are skipped together with all their children.
					if (strControlName != "" && frm_Control.Enabled)
					{
						strControlType = frm_Control.GetType().Name;
						if (strControlType == "RelateTextEdit")
						{
							RelateTextEdit objText = frm_Control as RelateTextEdit;
							objText.ReadOnly = true;
							frm_Control = objText;
						}
						if (strControlType == "RelateFloatEdit")
						{
							RelateFloatEdit objText = frm_Control as RelateFloatEdit;
							objText.ReadOnly = true;
							frm_Control = objText;
						}
						if (strControlType == "RelateIntegerEdit")
						{
							RelateIntegerEdit objText = frm_Control as RelateIntegerEdit;
							objText.ReadOnly = true;
							frm_Control = objText;
						}
						if (strControlType == "RelateDateEdit")
						{
							RelateDateEdit objCombo = frm_Control as RelateDateEdit;
							objCombo.ReadOnly = true;
							frm_Control = objCombo;
						}
						if (strControlType == "RelateSpinEdit")
						{
							RelateSpinEdit objText = frm_Control as RelateSpinEdit;
							objText.ReadOnly = true;
							frm_Control = objText;
						}
						if (strControlType == "AddressCollection")
						{
							AddressCollection objText = frm_Control as AddressCollection;
							objText.ReadOnly = true;
							frm_Control = objText;
						}
						if (strControlType == "CommunicationCollection")
						{
							CommunicationCollection objText = frm_Control as CommunicationCollection;
							objText.ReadOnly = true;
							frm_Control = objText;
						}
						if (strControlType == "RichTextBox")
						{
							RichTextBox objText = frm_Control as RichTextBox;
							objText.ReadOnly = true;
							objText.BackColor = SystemColors.Control;
							frm_Control = objText;
						}
						if (strControlType == "CheckedListBox")
						{
							System.Windows.Forms.CheckedListBox objText = frm_Control as System.Windows.Forms.CheckedListBox;
							objText.SelectionMode = System.Windows.Forms.SelectionMode.None;
							objText.BackColor = SystemColors.Control;
							frm_Control = objText;
						}
						if (strControlType == "RelateComboBox")
						{
							RelateComboBox objCombo = frm_Control as RelateComboBox;
							objCombo.ReadOnly = true;
							frm_Control = objCombo;
						}
						if (strControlType == "RelateLookUpCombo")
						{
							RelateLookUpCombo objCombo = frm_Control as RelateLookUpCombo;
							objCombo.ReadOnly = true;
							frm_Control = objCombo;					
						}				
						if (strControlType == "RelateLabel")
						{
							RelateLabel objCombo = frm_Control as RelateLabel;
							objCombo.ReadOnly = true;
							frm_Control = objCombo;					
						}				
						if (strControlType == "CheckBox")
						{
							System.Windows.Forms.CheckBox objCheck = frm_Control as System.Windows.Forms.CheckBox;
							objCheck.Enabled = false;
							frm_Control = objCheck;					
						}				
						if (strControlType == "RelatePictureBox")
						{
							frm_Control.Enabled = false;						
						}				
					
						// Recursion happens after the child is locked. A child that was just
						// disabled makes its own children report Enabled as false, so they are
						// skipped.
						this.MakeReadOnly(frm_Control, false);
					}
				}
			}
		}

		/// <summary>
		/// Ignored in View mode. "Completed" stamps today's date and the current time as the end.
		/// Any other status clears the end fields, which then hold a follow-up date; the label
		/// reads "Completed on" only when the status is blank.
		/// </summary>
		private void cmb_CommStatus_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (strMode != "View")
			{
				boolChanged = true;
				if (cmb_CommStatus.Text == "Completed")
				{
					cmb_EndDate.Enabled = true;
					cmb_EndTime.Enabled = true;
					cmb_EndDate.Date = DateTime.Today;
					cmb_EndTime.Text = RelateFunctions.GetTime(DateTime.Now);
					RelateFunctions.SetFocus(cmb_EndDate);
					lbl_TimeComplete.Text = "Completed on";
				}
				else
				{
					cmb_EndDate.Date = dtNull;
					cmb_EndTime.Text = "";
					cmb_EndDate.Enabled = true;
					cmb_EndTime.Enabled = true;
					if (cmb_CommStatus.Text != "") { lbl_TimeComplete.Text = "Follow-up Date"; }
					else { lbl_TimeComplete.Text = "Completed on"; }
				}
			}
		}

		/// <summary>
		/// Any edit of the end date or time marks the dialog as changed, so Save &amp; Close writes
		/// the row.
		/// </summary>
		private void cmb_EndDate_EditValueChanged(object sender, System.EventArgs e) { boolChanged = true; }
		private void cmb_EndTime_SelectedIndexChanged(object sender, System.EventArgs e) { boolChanged = true; }
		
		/// <summary>
		/// The tooltip text doubles as the show/hide state. On showing, a remembered splitter
		/// distance of 25 or less, such as the 10 set on hide, is replaced by 120.
		/// </summary>
		private void btn_ShowHide_Click(object sender, EventArgs e)
		{
			if (btn_ShowHide.ToolTip == "Show Folders")
			{
				splitContainer1.Panel1Collapsed = false;
				if (intLastSplitPosition <= 25) intLastSplitPosition = 120;
				splitContainer1.SplitterDistance = intLastSplitPosition;
				btn_ShowHide.ToolTip = "Hide Folders";
			}
			else
			{
				// The distance is saved before collapsing so the next show can restore it.
				intLastSplitPosition = splitContainer1.SplitterDistance;

				splitContainer1.Panel1Collapsed = true;
				splitContainer1.SplitterDistance = 10;
				btn_ShowHide.ToolTip = "Show Folders";

				ResizeForm();
			}
		}

		/// <summary>
		/// A null value is sent as an empty VarChar, never as DBNull.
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
				strValue.Trim();
				objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.VarChar));
				objCmd.Parameters[strParameterName].Value = strValue.Length>0?strValue:"";
			}
		}

		/// <summary>
		/// Null or empty text is sent as DBNull; anything else is sent as NText.
		/// </summary>
		private void AddNTextParameter(SqlCommand objCmd, string strParameterName, string strValue)
		{
			if (strValue == null)
			{
				objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Char));
				objCmd.Parameters[strParameterName].Value = Convert.DBNull;
			}
			else
			{
				strValue.Trim();
				objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.NText));
				objCmd.Parameters[strParameterName].Value = strValue.Length>0?strValue:Convert.DBNull;
			}
		}

		/// <summary>
		/// A date in year 1, such as default(DateTime), is sent as DBNull, so empty date fields
		/// store NULL.
		/// </summary>
		private void AddDateParameter(SqlCommand objCmd, string strParameterName, DateTime dtValue)
		{
			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.DateTime));
			objCmd.Parameters[strParameterName].Value =dtValue.Year>1?dtValue:Convert.DBNull;
		}

		private void AddIntParameter(SqlCommand objCmd, string strParameterName, int intValue)
		{
			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Int));
			objCmd.Parameters[strParameterName].Value = intValue;
		}
		private void AddFloatParameter(SqlCommand objCmd, string strParameterName, double dblValue)
		{
			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Float));
			objCmd.Parameters[strParameterName].Value = dblValue;
		}

		/// <summary>
		/// When nothing changed, the dialog closes without touching the database.
		/// </summary>
		private void btn_SaveClose_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (boolChanged==false)
			{
				this.Close();
			}
			else
			{
				boolSaveClick = true;
				DateTime dtFollow = dtNull,dtEnd = dtNull;
				string strComplete = "";
				// The status ID is looked up by the status's description text.
				int intStatus = RelateFunctions.GetID("CommStatus", "Description", cmb_CommStatus.Text.Trim());
				// Completed sets EndDate from the date text plus the time text, falling back to
				// the date alone if parsing throws, and leaves FollowupDate empty. Any other
				// status does the reverse: a blank date with a blank time gives no follow-up date.
				if (cmb_CommStatus.Text == "Completed")
				{
					strComplete = "Yes";
					dtFollow = dtNull;
					try { dtEnd = Convert.ToDateTime(cmb_EndDate.Text + " " + cmb_EndTime.Text); }
					catch { dtEnd = cmb_EndDate.Date; }
				}
				else
				{
					strComplete = "No";
					dtEnd = dtNull;
					try 
					{
						if (RelateFunctions.IsBlankDate(cmb_EndDate.Date) && cmb_EndTime.Text.Trim().Length == 0)
						{ dtFollow = dtNull; }
						else
						{ dtFollow = Convert.ToDateTime(cmb_EndDate.Text + " " + cmb_EndTime.Text); }
					}
					catch { dtFollow = cmb_EndDate.Date; }
				}

				SqlConnection con = null;
				SqlCommand cmd = null;
				try
				{
					// Any exception is shown as text, and the Close after the finally runs either
					// way.
					con = new SqlConnection(RelateVariables.ConnectionString);
					if (con.State == ConnectionState.Open) { con.Close(); }
					con.Open();

					string strSql = "";
					strSql = "update Communication set FollowupDate = @FollowupDate ,EndDate =@EndDate,Completed =@Completed,StatusID=@StatusId where ID =@ID ";
					cmd = new SqlCommand(strSql, con);

					// Only the date, completion and status columns are written; nothing else on
					// the row changes.
					this.AddIntParameter(cmd, "@ID", intUniqueID);
					this.AddIntParameter(cmd, "@StatusID", intStatus);
					this.AddCharParameter(cmd, "@Completed", strComplete);
					this.AddDateParameter(cmd, "@FollowupDate", dtFollow);
					this.AddDateParameter(cmd, "@EndDate", dtEnd);
					cmd.ExecuteNonQuery();
					cmd.Dispose();
				}
				catch (Exception ex) { MessageBox.Show(ex.ToString()); }
				finally
				{
					if (cmd != null) cmd.Dispose();
					if (con != null) con.Dispose();
				}
				this.Close();
			}
		}

		/// <summary>
		/// Column 1 of the focused item holds the attachment path. Process.Start opens it with the
		/// program associated with that file type.
		/// </summary>
		private void lvw_Attachments_SelectedIndexChanged(object sender, EventArgs e)
		{
			string strFileName;
			if (lvw_Attachments.FocusedItem == null || !lvw_Attachments.FocusedItem.Selected) return;
			int intSelectedRow = lvw_Attachments.FocusedItem.Index;
			strFileName = lvw_Attachments.Items[intSelectedRow].SubItems[1].Text.Trim();

			try
			{
				// TopMost is cleared first so the launched program's window can come in front of
				// the dialog.
				TopMost = false;
				System.Diagnostics.Process.Start(strFileName);

			}
			catch (Exception ex)
			{
				// The failing path is shown with the error message.
				RelateMessage.MsgInformation(ex.Message+ ".\nFile Name : " + strFileName);
			}
		}

		/// <summary>
		/// Releases the designer's component container before the base form is disposed.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

	}
}
