/*
 * Shows the document being indexed, fills the form's lookup lists, locks most of the form against
 * editing, and writes the record's completion and follow-up status back to the Communication
 * table. On load, the lists are filled first. In Edit mode the record intID is fetched into the
 * controls; otherwise defaults are set. LoadImage then shows the file at strFilePath, either in
 * the pix_Index image viewer or as one icon row in lvw_Attachments, and MakeReadOnly walks the
 * control tree. Status and end-date handlers set the shared boolChanged flag, and the Save & Close
 * handler only writes to the database when that flag is set. ResizeForm lays the controls out
 * relative to a 775-pixel design width.
 */
using System;
using System.Drawing;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList;
using Relate.Controls;


namespace NorbeLor
{
		public partial class frm_Index : NorbeLor.frm_Master
	{
		/// <summary>
		/// Picks one of two display modes. List mode hides the image viewer, shows the file as a
		/// single icon row and disables the image tools. Image mode fills the panel with pix_Index,
		/// fitted to the window, and enables the tools. boolCorrectFormat is set to false in list
		/// mode and true in image mode, so other code can tell which mode is active.
		/// </summary>
		private void LoadImage()
		{
			// In external-viewer mode the image library is never called: the viewer is collapsed
			// to zero height, the list fills the panel and the method returns early.
			if (RelateVariables.UseExternalViewer)
			{
				lvw_Attachments.Dock = DockStyle.Fill;
				pix_Index.Dock = DockStyle.None; 
				pix_Index.Height = 0;
				ils_attachment.Images.Clear();
				lvw_Attachments.Items.Clear();
				// Any exception here is swallowed, and the steps after the failing one are
				// skipped.
				try
				{
					FileInfo objFile = new FileInfo(strFilePath);										
					System.Drawing.Icon TempIcon = GetFileImageIndex(objFile.Name);					
					ils_attachment.Images.Add(TempIcon);
					// Image index 0 is the only icon in ils_attachment, because the list was
					// cleared just above; the full path goes into the first subitem.
					lvw_Attachments.Items.Insert(0, objFile.Name, 0);
					lvw_Attachments.Items[0].SubItems.Add(strFilePath);
					bbtn_ZoomOut.Enabled = false;
					bbtn_ZoomIn.Enabled = false;
					bbtn_Fit.Enabled = false;
					bei_RotAngle.Enabled = false;
					bbtn_RotateLeft.Enabled = false;
					bbtn_RotateRight.Enabled =false;
					bbtn_FlipHorizontal.Enabled = false;
					bei_Brightness.Enabled = false;
					bei_Contrast.Enabled = false;
					boolCorrectFormat = false;
				}
				catch{}
				pix_Index.Refresh();
				return;
			}

			try
			{
				// The first load is attempted for every file type; on failure the full exception
				// text is shown and the viewer is left with no image.
				pix_Index.Image = PegasusImaging.WinForms.ImagXpress8.ImageX.FromFile(this.strFilePath);
				pix_Index.Image.Page = 1;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
				pix_Index.Image = null;
			}
			// Convert.ToInt32 on a null EditValue yields 0.
			pix_Index.Brightness = Convert.ToInt32(bei_Brightness.EditValue);
			pix_Index.Contrast = Convert.ToInt32(bei_Contrast.EditValue);

			// The extension test is case-insensitive: "scan.Tif" becomes "SCAN.TIF" and matches.
			// These types are loaded again so paging can be set up, and they fall back to list
			// mode if that load fails.
			if (strFilePath.ToUpper().EndsWith(".TIF") || strFilePath.ToUpper().EndsWith(".PDF") || strFilePath.ToUpper().EndsWith(".TIFF"))
			{
				try
				{
					pix_Index.Image = PegasusImaging.WinForms.ImagXpress8.ImageX.FromFile(strFilePath);
					pix_Index.Image.Page = 1;
					// Next is enabled only when there is more than one page; Previous starts
					// disabled because page 1 is shown.
					if (pix_Index.Image.PageCount > 1)
						bbtn_NextPage.Enabled = true;
					else
						bbtn_NextPage.Enabled = false;
					bbtn_PrevPage.Enabled = false;
					pix_Index.Dock = DockStyle.Fill;
					pix_Index.ZoomToFit(PegasusImaging.WinForms.ImagXpress8.ZoomToFitType.FitAlways);
					lvw_Attachments.Dock = DockStyle.None;
					lvw_Attachments.Height = 0;
					bbtn_ZoomOut.Enabled = true;
					bbtn_ZoomIn.Enabled = true;
					bbtn_Fit.Enabled = true;
					bei_RotAngle.Enabled = true;
					bbtn_RotateLeft.Enabled = true;
					bbtn_RotateRight.Enabled =true;
					bbtn_FlipHorizontal.Enabled = true;
					bei_Brightness.Enabled = true;
					bei_Contrast.Enabled = true;
					boolCorrectFormat = true;
				}
				catch
				{
					// This fallback repeats the list-mode setup from above, and also disables both
					// paging buttons and makes the list visible and brought to the front.
					pix_Index.Image = null;
					pix_Index.Dock = DockStyle.None;
					pix_Index.Height = 0;	
					lvw_Attachments.Visible = true;
					lvw_Attachments.Dock = DockStyle.Fill;
					lvw_Attachments.BringToFront();
					ils_attachment.Images.Clear();
					lvw_Attachments.Items.Clear();
					FileInfo objFile = new FileInfo(strFilePath);										
					System.Drawing.Icon TempIcon = GetFileImageIndex(objFile.Name);					
					ils_attachment.Images.Add(TempIcon);
					lvw_Attachments.Items.Insert(0, objFile.Name, 0);
					lvw_Attachments.Items[0].SubItems.Add(strFilePath);

					bbtn_ZoomOut.Enabled = false;
					bbtn_ZoomIn.Enabled = false;
					bbtn_Fit.Enabled = false;
					bei_RotAngle.Enabled = false;
					bbtn_RotateLeft.Enabled = false;
					bbtn_RotateRight.Enabled =false;
					bbtn_FlipHorizontal.Enabled = false;
					bbtn_NextPage.Enabled = false;   				
					bbtn_PrevPage.Enabled = false;
					bei_Brightness.Enabled = false;
					bei_Contrast.Enabled = false;
					boolCorrectFormat = false;
				}
			}
			else
			{
				// Any other extension is treated as a single-page image: the image tools are
				// enabled and paging is disabled.
				pix_Index.Dock = DockStyle.Fill;
				pix_Index.ZoomToFit(PegasusImaging.WinForms.ImagXpress8.ZoomToFitType.FitAlways);
				lvw_Attachments.Dock = DockStyle.None;
				lvw_Attachments.Height = 0;	
				bbtn_ZoomOut.Enabled = true;
				bbtn_ZoomIn.Enabled = true;
				bbtn_Fit.Enabled = true;
				bei_RotAngle.Enabled = true;
				bbtn_RotateLeft.Enabled = true;
				bbtn_RotateRight.Enabled =true;
				bbtn_FlipHorizontal.Enabled = true;
				bei_Brightness.Enabled = true;
				bei_Contrast.Enabled = true;
				boolCorrectFormat = true;
				bbtn_NextPage.Enabled = false;   				
				bbtn_PrevPage.Enabled = false;
			}
			pix_Index.Refresh();
		}
		/// <summary>
		/// Returns the small shell icon for the file name, which is used as the single entry in
		/// ils_attachment.
		/// </summary>
		private System.Drawing.Icon GetFileImageIndex(string strFileName)
		{
			return FileIcon.GetFileIcon(strFileName,FileIcon.IconSize.Small,false);			
		}
		/// <summary>
		/// GetClientID returns the ClientID of the identified ComboValue
		/// </summary>
		private int GetClientID( string strComboValue)
		{
			
			#region Get NameID
			int intClientID = 0;
			string strName = "";
			string strAccountNo = "";
			
			// Parses the "Name [Code]" text that the client combo displays. For example, "Smith
			// Ltd [S01]" gives intStart 10 and intEnd 14, so the code is Substring(11, 3) = "S01"
			// and the name is "Smith Ltd".
			strComboValue = strComboValue.Trim();
			
			// Empty or all-blank input skips the lookup, so the method returns 0.
			if (strComboValue.Length > 0)
			{
				int intStart = strComboValue.LastIndexOf("[");
				int intEnd = strComboValue.LastIndexOf("]");
				// The "> 0" test means a "[" at position 0 is not treated as a code marker. In
				// that case, or when "]" comes before "[", the whole text becomes the name and the
				// code stays empty.
				if (intStart > 0 && intEnd > 0)
				{																		
					if (intEnd > intStart)
					{
						strAccountNo = strComboValue.Substring(intStart + 1, intEnd - intStart - 1);
						strName = strComboValue.Substring(0, intStart);
						strName = strName.Trim();
					}
					else
						strName = strComboValue;
				}
				else
					strName = strComboValue;
							
				// The lookup uses both the name and the code; the code is an empty string when the
				// text had no usable brackets.
				intClientID = objCommunication.GetClientIDByCodeAndName(strName, strAccountNo);
			}
			#endregion

			return intClientID;
		}
		/// <summary>
		/// Uses the same bracket test as GetClientID, without checking the bracket order: "Acme
		/// [C1]" gives true and "Acme" gives false.
		/// </summary>
		private bool IsClient(string strComboText)
		{
			if (strComboText.LastIndexOf("[") > 0 && strComboText.LastIndexOf("]") > 0)
			   return true;
			   else
			   return false;
		}
		/// <summary>
		/// Restores the saved form dimensions, then sets the show-all-folders box. The registry
		/// value only matters when departments are in use; otherwise the box is forced on and
		/// locked.
		/// </summary>
		private void frm_Index_Load(object sender, System.EventArgs e)
		{
			SaveFrmDimensions current_form_dimensions = new SaveFrmDimensions();
			current_form_dimensions.GetParameters(this);
			string Showallfolderstatus = GetShowAllFolderStatusInRegistry("Status");
			if(RelateSettings.UseDepartment =="Yes")
			{
				if(Showallfolderstatus =="Yes")
				{
					this.chk_ShowAllFolders.CheckState = CheckState.Checked;
				}
				// A missing (empty) registry value counts as "No"; any other value leaves the box
				// in its designer state.
				if(Showallfolderstatus =="No" || Showallfolderstatus =="")
				{
					this.chk_ShowAllFolders.CheckState = CheckState.Unchecked;
				}
			}
			if(RelateSettings.UseDepartment!="Yes")
			{
				this.chk_ShowAllFolders.CheckState = CheckState.Checked;
				this.chk_ShowAllFolders.Enabled = false;
			}
			// The handler is attached only after the initial state is set, so the assignments
			// above do not trigger it.
			this.chk_ShowAllFolders.CheckStateChanged+= new EventHandler(chk_ShowAllFolders_CheckStateChanged);
			// The display text is "Name [Code]", or just the name when the code is empty;
			// GetClientID and IsClient parse this format.
			RelateFunctions.PopulateLookUpCombo(cmb_Client, "Select N.Name as Name,C.Code as Code, DisplayText = CASE WHEN C.Code = '' THEN N.Name ELSE N.Name + ' [' + C.Code +']' END From Client C, Name N Where C.NameId = N.ID And C.ClientType='Client' Order By N.Name, C.Code");
			RelateFunctions.PopulateDescLookUpCombo(cmb_Staff, "Staff", "Code", "Name");
			RelateFunctions.PopulateLookUpCombo(cmb_Supplier, "Select N.Name as Name,S.Code as Code, DisplayText = CASE WHEN S.Code = '' THEN N.Name ELSE N.Name + ' [' + S.Code +']' END From Supplier S, Name N Where S.NameId = N.ID  Order By N.Name, S.Code");
			RelateFunctions.PopulateAllStaffDescLookUpCombo(this.cmb_AssnToStaff);
			RelateFunctions.PopulateCombo(cmb_CallType, "CommType", "Description");			
			RelateFunctions.PopulateCombo(cmb_CommStatus, "CommStatus", "Description");
			RelateFunctions.PopulateCombo(cmb_Campaign, "Campaign", "CampName", false);			
			RelateFunctions.PopulateCheckedListBox(cbx_Interests, "Service", "Description");						
			// Stage and Weighting offer only values already stored in Communication rows.
			string strSQL = "Select Distinct Stage as Description From Communication Order By Description";
			RelateFunctions.PopulateCombo(cmb_Stage, strSQL);
			strSQL = "Select Distinct Weighting as Description From Communication Order By Description";
			RelateFunctions.PopulateCombo(cmb_Weighting, strSQL);		
			
			// In Edit mode, if the fetch succeeds the record is shown and marked as read for the
			// current staff member; if it fails, the error is shown and the controls keep their
			// defaults. Other modes default the staff, date, year and time, collapse pnl_Hide and
			// index on Client.
			if (strMode == "Edit")
			{
				objCommunication.ID = intID;
				if (objCommunication.FetchData())
				{
					SetValueToControl();
					objCommunication.MakeRead("Y", StaffID);
				}
				else
					RelateMessage.ShowException("Select Document", objCommunication.ErrorMsg);			
			}
			else
			{
				cmb_Staff.Text = RelateFunctions.GetDescComboText("Staff", "Code", "Name", StaffID);
				cmb_DateIn.Date = DateTime.Today;
				cmb_Year.Text = cmb_DateIn.Date.Year.ToString();
				cmb_TimeIn.Text = RelateFunctions.GetTime(DateTime.Now);				
				pnl_Hide.Height = 0;

				strIndexOn = "Client";
				rdg_Indexon.SelectedIndex = 0;
			}

			pix_Index.AutoImageDispose = true;
			LoadImage();	
			// The recursive pass skips controls that are disabled or unnamed, and everything
			// inside them. The lookup combos, radio group and tree are therefore set explicitly
			// afterwards.
			MakeReadOnly(this, false);
			barEditItem1.Enabled = false;
			barEditItem2.Enabled = false;
			
			cmb_Client.ReadOnly = true;
			cmb_Job.ReadOnly = true;
			cmb_Supplier.ReadOnly = true; 
			cmb_ContactProspect.ReadOnly = true; 
			cmb_Contact.ReadOnly = true;
			rdg_Indexon.Enabled = false;
			tvw_Generic.Enabled = false;
		}
		/// <summary>
		/// Ignored in View mode. For "Completed", the end date and time are pre-filled with now,
		/// focus moves to the date and the label reads "Completed on". Any other status clears both
		/// fields and relabels them "Follow-up Date", or "Completed on" when the status is blank.
		/// The fields stay enabled either way.
		/// </summary>
		private void cmb_CommStatus_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if ((strMode != "View"))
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
		private void cmb_EndDate_EditValueChanged(object sender, System.EventArgs e)
		{
			boolChanged = true;
		}
		/// <summary>
		/// With boolSelfOnly true, only ParentControl itself is locked; with false, each named,
		/// enabled child is locked and then recursed into. Matching is on the exact runtime type
		/// name, so a subclass with a different name is not matched. Editors become ReadOnly,
		/// RichTextBox and CheckedListBox also turn grey, CheckedListBox loses selection, and
		/// CheckBox and RelatePictureBox are disabled.
		/// </summary>
		private void MakeReadOnly(System.Windows.Forms.Control ParentControl, bool boolSelfOnly)
		{
		
			int intControlsCount = ParentControl.Controls.Count;
			
			if (boolSelfOnly)
			{
				string strName = "";

				strName = ParentControl.Name;
				if (strName != "" && ParentControl.Enabled)
				{				
					string strType = "";

					strType = ParentControl.GetType().Name;
					if (strType == "RelateTextEdit")
					{
						RelateTextEdit relateTextEdit = ParentControl as RelateTextEdit;
						relateTextEdit.ReadOnly = true;
						ParentControl = relateTextEdit;							
					}		
					if (strType == "RelateFloatEdit")
					{
						RelateFloatEdit relateFloatEdit = ParentControl as RelateFloatEdit;
						relateFloatEdit.ReadOnly = true;
						ParentControl = relateFloatEdit;							
					}	
					if (strType == "RelateIntegerEdit")
					{
						RelateIntegerEdit relateIntegerEdit= ParentControl as RelateIntegerEdit;
						relateIntegerEdit.ReadOnly = true;
						ParentControl = relateIntegerEdit;							
					}						
					if (strType == "RelateDateEdit")
					{
						RelateDateEdit relateDateEdit = ParentControl as RelateDateEdit;
						relateDateEdit.ReadOnly = true;
						ParentControl = relateDateEdit;							
					}	
					if (strType == "RelateSpinEdit")
					{
						RelateSpinEdit relateSpinEdit = ParentControl as RelateSpinEdit;
						relateSpinEdit.ReadOnly = true;
						ParentControl = relateSpinEdit;							
					}	
					if (strType == "AddressCollection")
					{
						Relate.Collection.AddressCollection addressCollection = ParentControl as Relate.Collection.AddressCollection;
						addressCollection.ReadOnly = true;
						ParentControl = addressCollection;							
					}
					if (strType == "CommunicationCollection")
					{
						Relate.Collection.CommunicationCollection communicationCollection = ParentControl as Relate.Collection.CommunicationCollection;
						communicationCollection.ReadOnly = true;
						ParentControl = communicationCollection;							
					}
					if (strType == "RichTextBox")
					{
						System.Windows.Forms.RichTextBox richTextBox = ParentControl as System.Windows.Forms.RichTextBox;
						richTextBox.ReadOnly = true;
						richTextBox.BackColor = SystemColors.Control;
						ParentControl = richTextBox;							
					}
					if (strType == "CheckedListBox")
					{
						System.Windows.Forms.CheckedListBox relateCheckList = ParentControl as System.Windows.Forms.CheckedListBox;
						relateCheckList.SelectionMode = SelectionMode.None;
						relateCheckList.BackColor = SystemColors.Control;
						ParentControl = relateCheckList;							
					}					
					if (strType == "RelateComboBox")
					{
						RelateComboBox relateComboBox = ParentControl as RelateComboBox;
						relateComboBox.ReadOnly = true;
						ParentControl = relateComboBox;							
					}
					if (strType == "RelateLookUpCombo")
					{
						RelateLookUpCombo relateLookUpCombo = ParentControl as RelateLookUpCombo ;
						relateLookUpCombo.ReadOnly = true;
						ParentControl = relateLookUpCombo  ;							
					}
					if (strType == "RelateLabel")
					{
						RelateLabel relateLabel = ParentControl as RelateLabel ;
						relateLabel.ReadOnly = true;
						ParentControl = relateLabel  ;							
					}
					if (strType == "CheckBox")
					{
						System.Windows.Forms.CheckBox relateCheckBox = ParentControl as System.Windows.Forms.CheckBox;
						relateCheckBox.Enabled = false;
						ParentControl = relateCheckBox;							
					}
					if (strType == "RelatePictureBox")
					{
						ParentControl.Enabled = false;							
					}
				}
			}
			else
			{
				string strType = "";
		
				// The child count was read before the loop; locking a child does not add or remove
				// controls, so the count stays valid.
				for (int intControlCount=0; intControlCount < intControlsCount; intControlCount++)
				{
					Control childControl = ParentControl.Controls[intControlCount];
					string strName = childControl.Name;
					if (strName != "" && childControl.Enabled)
					{
						strType = childControl.GetType().Name;
						if (strType == "RelateTextEdit")
						{
							RelateTextEdit relateTextEdit = childControl as RelateTextEdit;
							relateTextEdit.ReadOnly = true;
							childControl = relateTextEdit;							
						}
						if (strType == "RelateFloatEdit")
						{
							RelateFloatEdit relateFloatEdit = childControl as RelateFloatEdit;
							relateFloatEdit.ReadOnly = true;
							childControl = relateFloatEdit;							
						}	
						if (strType == "RelateIntegerEdit")
						{
							RelateIntegerEdit relateIntegerEdit= childControl as RelateIntegerEdit;
							relateIntegerEdit.ReadOnly = true;
							childControl = relateIntegerEdit;
						}
							
						if (strType == "RelateDateEdit")
						{
							RelateDateEdit relateDateEdit= childControl as RelateDateEdit;
							relateDateEdit.ReadOnly = true;
							childControl = relateDateEdit;							
						}	
						if (strType == "RelateSpinEdit")
						{
							RelateSpinEdit relateSpinEdit= childControl as RelateSpinEdit;
							relateSpinEdit.ReadOnly = true;
							childControl = relateSpinEdit;							
						}	
						if (strType == "AddressCollection")
						{
							Relate.Collection.AddressCollection addressCollection = childControl as Relate.Collection.AddressCollection;
							addressCollection.ReadOnly = true;
							childControl = addressCollection;							
						}
						if (strType == "CommunicationCollection")
						{
							Relate.Collection.CommunicationCollection communicationCollection = childControl as Relate.Collection.CommunicationCollection;
							communicationCollection.ReadOnly = true;
							childControl = communicationCollection;							
						}
						if (strType == "RichTextBox")
						{
							System.Windows.Forms.RichTextBox richTextBox = childControl as System.Windows.Forms.RichTextBox;
							richTextBox.ReadOnly = true;
							richTextBox.BackColor = SystemColors.Control;
							childControl = richTextBox;							
						}
						if (strType == "CheckedListBox")
						{
							System.Windows.Forms.CheckedListBox relateCheckList = childControl as System.Windows.Forms.CheckedListBox;
							relateCheckList.SelectionMode = SelectionMode.None;
							relateCheckList.BackColor = SystemColors.Control;
							childControl = relateCheckList;							
						}						
						if (strType == "RelateComboBox")
						{
							RelateComboBox relateComboBox = childControl as RelateComboBox ;
							relateComboBox.ReadOnly = true;
							childControl = relateComboBox;							
						}
						if (strType == "RelateLookUpCombo")
						{
							RelateLookUpCombo relateLookUpCombo = childControl as RelateLookUpCombo ;
							relateLookUpCombo.ReadOnly = true;
							childControl = relateLookUpCombo  ;							
						}
						if (strType == "RelateLabel")
						{
							RelateLabel relateLabel = childControl as RelateLabel ;
							relateLabel.ReadOnly = true;
							childControl = relateLabel  ;							
						}
						if (strType == "CheckBox")
						{
							System.Windows.Forms.CheckBox relateCheckBox = childControl as System.Windows.Forms.CheckBox;
							relateCheckBox.Enabled = false;
							childControl = relateCheckBox;							
						}
						if (strType == "RelatePictureBox")
						{
							childControl.Enabled = false;							
						}

						// Recursing with false handles the grandchildren, since the child itself
						// was already locked above.
						MakeReadOnly(childControl, false);
					}
				}
			}
		}
		
		private void cmb_EndTime_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			boolChanged = true;
		}
		/// <summary>
		/// The layout was designed for a pnl_Dialog width of 775, and intOffset is the width beyond
		/// that. At width 875 the offset is 100: right-hand labels and combos move 100 px right,
		/// the wide fields grow by 100 px, and the date and time boxes each grow by 50 px. A
		/// negative offset shrinks and shifts the controls the other way. Layout is suspended so
		/// these changes are applied in one pass.
		/// </summary>
		private void ResizeForm()
			{

				int intOffset;
				this.SuspendLayout();
				intOffset = pnl_Dialog.Width - 775;

				hd_1.Width = pnl_Dialog.Width;
				hd_2.Width = pnl_Dialog.Width;
				// intOffset/2 is integer division, so an odd offset loses one pixel: an offset of
				// 101 widens each box by 50.
				cmb_DateIn.Width = 82 + (intOffset/2);
				cmb_TimeIn.Left = cmb_DateIn.Left + cmb_DateIn.Width + 5;
				cmb_TimeIn.Width = 80 + (intOffset/2);
				cmb_Year.Width = cmb_DateIn.Width;

				lbl_Priority.Left = 296 + intOffset;
				lbl_CallType.Left = 296 + intOffset;
				lbl_Published.Left = 296 + intOffset;
				chk_Published.Left = 349 + intOffset;
				cmb_Priority.Left = 352 + intOffset;
				cmb_CallType.Left = 352 + intOffset;
				lbl_CommStatus.Left = 520 + intOffset;
				lbl_TimeComplete.Left = 520 + intOffset;				
				cmb_CommStatus.Left = 600 + intOffset;
				cmb_EndDate.Left = 600 + intOffset;
				cmb_EndTime.Left = 688 + intOffset;				
				
				cmb_Staff.Width = 168 + intOffset;
				cmb_AssnToStaff.Width = 168 + intOffset;
				// Only the party combos for the current strIndexOn are resized; a Prospect also
				// resizes cmb_Job when prospect WIP posting is on.
				if (strIndexOn == "Client")
				{
					btn_ClientInfo.Left = 397 + intOffset; 
					cmb_Client.Width = 285 + intOffset;
					cmb_Job.Width = 285 + intOffset;
					cmb_Contact.Width = 285 + intOffset;				
				}
				else
					if (strIndexOn == "Supplier")
					{
						cmb_Supplier.Width = 285 + intOffset;
						cmb_Contact.Width = 285 + intOffset;				
					}
					else
						if (strIndexOn == "Contact" || strIndexOn == "Prospect")
						{
							btn_ClientInfo.Left = 397 + intOffset; 
							cmb_ContactProspect.Width = 285 + intOffset;
							cmb_Contact.Width = 285 + intOffset;				
							if (strIndexOn == "Prospect" && RelateSettings.PostProspectWIP == "Yes")
								cmb_Job.Width = 285 + intOffset;
						}

				txt_Desc.Width = 656 + intOffset;
				lbl_Stage.Left = 296 + intOffset;
				lbl_Weighting.Left = 296 + intOffset;
				cmb_Stage.Left = 352 + intOffset;
				cmb_Weighting.Left = 352 + intOffset;
				lbl_Interests.Left = 520 + intOffset;
				cbx_Interests.Left = 598 + intOffset;
				cmb_Campaign.Width = 170 + intOffset;							
				
				// Select(0,0) leaves each combo with an empty selection at the start of its text.
				cmb_Staff.Select(0,0);
				cmb_Priority.Select(0,0);
				cmb_CallType.Select(0,0);
				cmb_CommStatus.Select(0,0);
				cmb_Year.Select(0,0);						
				cmb_Client.Select(0,0);
				cmb_Job.Select(0,0);
				cmb_Supplier.Select(0,0);
				cmb_Contact.Select(0,0);
				cmb_Campaign.Select(0,0);
				cmb_Stage.Select(0,0);
				cmb_Weighting.Select(0,0);
				cmb_AssnToStaff.Select(0,0);
				rdg_Indexon.Left = 600 + intOffset;
				// Zoom failures are ignored, for example when the viewer holds no image.
				try
				{
					pix_Index.ZoomToFit(PegasusImaging.WinForms.ImagXpress8.ZoomToFitType.FitAlways);
				}
				catch{}
				this.ResumeLayout();
			}
		/// <summary>
		/// A null value is stored as an empty string; any other value is stored as given, as
		/// VarChar.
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
				objCmd.Parameters[strParameterName].Value = (strValue.Length > 0 ? strValue : "");
			}
		}
		/// <summary>
		/// Null or empty text is stored as DBNull; the parameter is declared as Char for null and
		/// NText otherwise.
		/// </summary>
		private void AddNTextParameter(SqlCommand objCmd, string strParameterName, string strValue)
		{
			if (strValue == null)
			{
				objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Char));
				objCmd.Parameters[strParameterName].Value = DBNull.Value;
			}
			else
			{
				strValue.Trim();
				objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.NText));
				objCmd.Parameters[strParameterName].Value = (strValue.Length > 0 ? strValue : DBNull.Value);
			}
		}
		/// <summary>
		/// Any date in year 1, such as default(DateTime), is sent as DBNull rather than as a date.
		/// </summary>
		private void AddDateParameter(SqlCommand objCmd, string strParameterName, DateTime dtValue)
		{
			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.DateTime));
			objCmd.Parameters[strParameterName].Value = (dtValue.Year > 1 ? dtValue : System.DBNull.Value); 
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
		/// If nothing changed, the form closes without writing. Otherwise the method works out the
		/// completed flag and the end or follow-up date from the status, then updates those fields
		/// and StatusID on the single Communication row intID.
		/// </summary>
		private void btn_SaveClose_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (!boolChanged)
			{
				this.Close();	
				return;
			}
			boolSaveClick = true;
			
			DateTime dtFollowupOn = dtNull;
			DateTime dtEndOn = dtNull;
			string strCompletedStatus = ""; 
			// The status ID is looked up by the trimmed status description.
			int StatusID = RelateFunctions.GetID("CommStatus", "Description", cmb_CommStatus.Text.Trim());
					
				// Completed: the end timestamp combines the date text with the time text. If that
				// string does not parse, only the date part is used, and the follow-up date is
				// cleared.
				if (cmb_CommStatus.Text == "Completed")
				{
					 strCompletedStatus = "Yes";
					 dtFollowupOn = dtNull;
					 try
					 {
						 dtEndOn = System.Convert.ToDateTime(cmb_EndDate.Text + " " + cmb_EndTime.Text);  
					 }
					 catch
					 {
						 dtEndOn = cmb_EndDate.Date; 	
					 }
				}
				else
				{
					strCompletedStatus = "No";
					dtEndOn = dtNull;
					try
					{
						// Not completed: a blank date with a blank time means no follow-up date;
						// otherwise the date and time are combined, falling back to the date alone
						// if parsing fails.
						if (RelateFunctions.IsBlankDate(cmb_EndDate.Date) && cmb_EndTime.Text.Trim().Length == 0)
						{
							dtFollowupOn = dtNull; 
						}
						else
						{
							dtFollowupOn = System.Convert.ToDateTime(cmb_EndDate.Text + " " + cmb_EndTime.Text); 
						}
					}
					catch
					{
						dtFollowupOn = cmb_EndDate.Date; 
					}
				}
				
				string strSql = "";

				
				SqlConnection conn = null;
				try
				{
					conn = new SqlConnection(RelateVariables.ConnectionString);
					if (conn.State == ConnectionState.Open)
						conn.Close();
					conn.Open();
					strSql = "update Communication set FollowupDate = @FollowupDate ,EndDate =@EndDate,Completed =@Completed,StatusID=@StatusId where ID =@ID ";
					SqlCommand cmd = new SqlCommand(strSql, conn);
					AddIntParameter(cmd, "@ID", intID);
					AddIntParameter(cmd,"@StatusID",StatusID);
					AddCharParameter(cmd, "@Completed", strCompletedStatus);
					AddDateParameter(cmd, "@FollowupDate", dtFollowupOn);
					AddDateParameter(cmd, "@EndDate", dtEndOn);
					// A failed update only shows the exception text; the form still closes below.
					cmd.ExecuteNonQuery();
					cmd.Dispose();
				}
				catch(Exception x)
				{
					MessageBox.Show(x.ToString()); 
				}
				finally
				{
					// The connection is disposed whether or not the update succeeded.
					if (conn != null)
						conn.Dispose();
				}
				this.Close();	
		}

	}
	}
