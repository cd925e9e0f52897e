/*
 * Sets up and saves a communication note dialog. The load handler fills the lookup lists and then
 * branches on strMode (Edit, View, Add) and strType (Staff, Client, Supplier, Job) to prefill and
 * lock the client, supplier and job fields. It then walks the whole control tree to make it
 * read-only. The save handler writes only the status, the completed flag, the follow-up date and
 * the end date of the Communication row whose ID is intUniqueID, using the typed parameter
 * helpers. The shared boolChanged flag ties them together: load clears it at the end, the status
 * and end date/time handlers set it, and save closes without writing while it is false.
 */
using System;
using System.Drawing;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Data;
using Relate;
using DevExpress.XtraTreeList.Nodes;
namespace NorbeLor
{
	public partial class frm_CommunicationNoteDlg : NorbeLor.frm_Master
	{
		/// <summary>
		/// Runs the whole setup. The show-all-folders box gets its state before its
		/// CheckStateChanged handler is attached, and the client TextChanged handler is attached
		/// only near the end, so the assignments made during setup do not raise either handler.
		/// </summary>
		private void frm_CommunicationNoteDlg_Load(object sender, System.EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			string strSQLStatement;
			string strIndex = "";
			SaveFrmDimensions objForm = new SaveFrmDimensions();
            objForm.GetParameters(this);
            // The registry value "Yes" checks the box and "No" or empty unchecks it. Any other
            // value leaves the designer state unchanged.
            var strStatus = GetShowAllFolderStatusInRegistry("Status");
            if(RelateSettings.UseDepartment == "Yes")
            {
                if (strStatus == "Yes")
                {
                    chk_ShowAllFolders.CheckState = CheckState.Checked;
                }

                
                if (strStatus == "No" || strStatus == "")
                {
                    chk_ShowAllFolders.CheckState = CheckState.Unchecked;
                }
            }
            // Without departments the box is forced on and cannot be changed, so all folders
            // always show.
            if(RelateSettings.UseDepartment != "Yes")
            {
                chk_ShowAllFolders.CheckState = CheckState.Checked;
                chk_ShowAllFolders.Enabled = false;            
            }
		    // Attached only after the initial state has been set above, so that assignment does
		    // not count as a user action.
		    chk_ShowAllFolders.CheckStateChanged += new EventHandler(chk_ShowAllFolders_CheckStateChanged);

			// Paired with UnLockWindow in the finally block, so the window is unlocked even if a
			// lookup query throws.
			RelateFunctions.LockWindow(this.Handle);
			try
			{
				TopMost = false;

				// The record navigation buttons are hidden and disabled in every mode.
				tbn_Next.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
				tbn_Next.Enabled = false;

				tbn_Previous.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
				tbn_Previous.Enabled = false;

				// DisplayText shows the name alone when the supplier code is empty, otherwise
				// "Name [Code]". For example, name Alpha with code A1 gives "Alpha [A1]".
				RelateFunctions.PopulateLookUpCombo(cmb_Supplier, "Select N.Name as Name,S.Code as Code, " +
					"DisplayText = CASE WHEN S.Code = '' THEN N.Name ELSE N.Name + ' [' + S.Code +']' END " +
					"From Supplier S, Name N Where S.NameId = N.ID " +
					" Order By N.Name, S.Code");

				RelateFunctions.PopulateAllStaffDescLookUpCombo(cmb_Staff);
				RelateFunctions.PopulateAllStaffDescLookUpCombo(cmb_AssnToStaff);
				RelateFunctions.PopulateCombo(cmb_CallType, "CommType", "Description");
				RelateFunctions.PopulateCombo(cmb_CommStatus, "CommStatus", "Description");
				RelateFunctions.PopulateCombo(cmb_Campaign, "Campaign", "CampName", false);
				RelateFunctions.PopulateCheckedListBox(cbx_Interests, "Service", "Description");

				// Stage and Weighting are filled from the distinct values already stored in
				// Communication rows rather than from a lookup table.
				strSQLStatement = "Select Distinct Stage as Description " +
					"From Communication Order By Description";
				RelateFunctions.PopulateCombo(cmb_Stage, strSQLStatement);

				strSQLStatement = "Select Distinct Weighting as Description " +
					"From Communication Order By Description";
				RelateFunctions.PopulateCombo(cmb_Weighting, strSQLStatement);

				strSQLStatement = "Select Distinct CallType as Description " +
					"From Communication Order By Description";
				
				// A View form is not "Edit", so it also goes through the else branch (two spaces
				// into red_Print) before it loads the record below. Any exception from that
				// assignment is swallowed.
				if (strMode  == "Edit")
					PopulateData(intUniqueID);
				else
				{
					try
					{
						red_Print.Text = "  ";
					}
					catch
					{
					}


				}
			
				// View hides both save buttons. That leaves the save handler unreachable from the
				// toolbar in this mode.
				if(strMode == "View")
				{
					tbn_SaveClose.Enabled = false;
					tbn_SaveNew.Enabled = false;
					
					tbn_SaveClose.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
					tbn_SaveNew.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;					

					PopulateData(intUniqueID);
				}
				// For the Staff type, intTypeID is a staff ID, and it is later used to preselect
				// cmb_Staff in Add mode.
				if(strType == "Staff")
					objCommData.StaffID = intTypeID;

				// Add mode seeds the owning IDs from intTypeID only when it is positive, so a zero
				// ID leaves the note unattached.
				if(strMode == "Add")
				{
					if(strType == "Client" && intTypeID > 0)
						objCommData.ClientID = intTypeID;
					if(strType == "Supplier" && intTypeID > 0)
						objCommData.SupplierID = intTypeID;

					RelateFunctions.MakeReadOnly(cmb_Job, true);
					lbl_Job.ReadOnly = true;

					// The start defaults to now and the end stays blank. The end date and time are
					// disabled further down until the status handler enables them.
					cmb_StartDate.Date = DateTime.Today;
					cmb_StartTime.Text = RelateFunctions.GetTime(DateTime.Now);
					cmb_Priority.SelectedIndex = cmb_Priority.Items.IndexOf("Normal");
					cmb_EndDate.Date =  dtNull;
					cmb_EndTime.Text = "";
					
					// A passed staff ID wins; otherwise the combo shows the logged-in staff member
					// from RelateVariables.StaffID.
					if (objCommData.StaffID > 0)
						cmb_Staff.Text = RelateFunctions.GetDescComboText("Staff","Code","Name",objCommData.StaffID);
					else
						cmb_Staff.Text =RelateFunctions.GetDescComboText("Staff","Code","Name",RelateVariables.StaffID);
					// Radio indexes map as 0 Client, 1 Contact, 2 Prospect and 3 Supplier.
					// strIndexOn keeps the matching text.
					if(strType == "Supplier")
					{
						rdg_Indexon.SelectedIndex = 3;
						strIndexOn = "Supplier";
						tbn_Communication.Enabled = false;
					}
					else
					{
						if(intTypeID > 0 && strType == "Client")
						{
							// The ClientType column of the client row picks the radio option.
							// strIndex keeps the value and later sends Contact and Prospect to the
							// cmb_ContactProspect branch. A ClientType outside the three names
							// sets strIndexOn but leaves the radio index as it was.
							strIndex = RelateFunctions.GetString("Client","ClientType",intTypeID);
							strIndexOn = strIndex;
							if(strIndex == "Client")
								rdg_Indexon.SelectedIndex = 0;
							if(strIndex == "Contact")
								rdg_Indexon.SelectedIndex = 1;
							if(strIndex == "Prospect")
								rdg_Indexon.SelectedIndex = 2;
							tbn_Communication.Enabled = true;
						}
						else
						{
							rdg_Indexon.SelectedIndex = 0;
							strIndexOn = "Client";
							tbn_Communication.Enabled = false;
						}
					}
					cmb_EndDate.Enabled = false;
					cmb_EndTime.Enabled = false;

					// intCID preselects a client by name and code. For the Architects registration
					// the TextChanged handler is not called here and is not subscribed later
					// either.
					if(intCID > 0)
					{
						cmb_Client.Text = GetClientNameCode(intCID).Trim();
					    if (RelateVariables.RegistrationType.Trim() == "Architects")
					    {
					        
					    }
					    else
                            cmb_Client_TextChanged(this, null);
						tbn_Communication.Enabled = true;
					}

				}
				// This runs in every mode, not only Add, so Edit and View forms for a supplier
				// also get the supplier ID and locked supplier fields.
				if(strType == "Supplier")
				{
					objCommData.SupplierID = intTypeID;
					cmb_Supplier.Text = objCommData.GetSupplierNameWithCode();
					RelateFunctions.MakeReadOnly(cmb_Supplier, true);
					rdg_Indexon.Enabled = false;
					lbl_Supplier.ReadOnly = true;
					tvw_Generic.Enabled = true;
					tbn_Communication.Enabled = false;
				}
				// Contact and Prospect names go into cmb_ContactProspect, while cmb_Client text is
				// set only for the Client type. The job combo is filled only when IsClient accepts
				// the text in cmb_Client.
				if(strType == "Client" || strIndex == "Contact" || strIndex == "Prospect")
				{
					objCommData.ClientID = intTypeID;
					RelateFunctions.MakeReadOnly(cmb_Client, true);
					rdg_Indexon.Enabled = false;
					lbl_Client.ReadOnly = true;
					if(strIndex == "Contact" || strIndex == "Prospect")
					{
						cmb_ContactProspect.Text = objCommData.GetClientNameWithCode();
						RelateFunctions.MakeReadOnly(cmb_ContactProspect, true);
					}

					if (strType == "Client")
                        cmb_Client.Text = objCommData.GetClientNameWithCode();

                   
					tvw_Generic.Enabled = true;

					if (IsClient(cmb_Client.Text))
					{
						RelateFunctions.MakeEnabled(cmb_Job, true);
						// The filter is built as a SQL string from the numeric ClientID.
						// SetSingleJobToDefault then receives strMode.
						RelateFunctions.PopulateDescLookUpCombo(cmb_Job, "Job", "Code","Name","Where ClientID = " + objCommData.ClientID.ToString() + " ");
						RelateFunctions.SetSingleJobToDefault(cmb_Job, strMode);
					}
				}
				// The job row is fetched on the shared connection, which is opened first if it is
				// closed, so that its ClientID can fill the client combo. The job combo is then
				// filled for that client and locked on this job.
				if(strType == "Job")
				{
					if (RelateVariables.Conn.State == System.Data.ConnectionState.Closed)
						RelateVariables.Conn.Open();
					VelroZo.Job objJob = new VelroZo.Job();
						objJob.Connection = RelateVariables.Conn;
						objJob.ID = intTypeID;
						objJob.FetchData();

					objCommData.ClientID = objJob.ClientID;
					objCommData.JobID = intTypeID;

					RelateFunctions.MakeReadOnly(cmb_Client, true);
					rdg_Indexon.Enabled = false;
					lbl_Client.ReadOnly = true;
					
					cmb_Client.Text = objCommData.GetClientNameWithCode();
					RelateFunctions.PopulateDescLookUpCombo(cmb_Job, "Job", "Code","Name","Where ClientID = " + objCommData.ClientID.ToString() + " ");
					cmb_Job.Text = RelateFunctions.GetDescComboText("Job","Code","Name",objCommData.JobID);
					RelateFunctions.MakeReadOnly(cmb_Job, true);
					lbl_Job.ReadOnly = true;
					tbn_Communication.Enabled = true;

				}

			    // Subscribing only now means the programmatic cmb_Client.Text assignments above
			    // did not fire the handler, apart from the explicit call in the Add branch.
			    if (RelateVariables.RegistrationType.Trim() == "Architects")
			    {
                    
			    }
			    else
                    cmb_Client.TextChanged += new EventHandler(cmb_Client_TextChanged);

			}
			finally
			{
				// boolChanged is cleared last, so change handlers fired by the setup, such as the
				// status combo or end date, do not count as user edits.
				Refresh();
				RelateFunctions.UnLockWindow();
				Cursor.Current = Cursors.Default;
				boolChanged = false;
			}
            ChangeClientJobLocation();

            // With MultiLingual on, Architects registrations get the alternate captions and all
            // others get the original captions.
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


            // This makes every named, enabled control read-only regardless of mode. The lines
            // below then lock the client, job, supplier and contact fields, and disable the index
            // radio and the tree, even where earlier branches had enabled them.
            MakeReadOnly(this,false);

            lbl_Contact.ReadOnly = true;
            lbl_Contacts.ReadOnly = true;

            cmb_Client.ReadOnly = true;
            cmb_Job.ReadOnly = true;
            cmb_Supplier.ReadOnly = true;
            cmb_ContactProspect.ReadOnly = true;
            cmb_Contact.ReadOnly = true;
            rdg_Indexon.Enabled = false;
            tvw_Generic.Enabled = false;
            
		}
		private void frm_CommunicationNoteDlg_Resize(object sender, System.EventArgs e)
		{
			ResizeForm();
		}

		/// <summary>
		/// With boolSelfOnly set, only ParentControl itself is changed. Otherwise each named,
		/// enabled child is changed and then recursed into, but ParentControl itself is not. A
		/// child that is disabled or has an empty Name is skipped together with its whole subtree.
		/// Types are matched by exact runtime type name, so a subclass with another name is only
		/// recursed into. Most matched types get ReadOnly; a CheckedListBox loses selection and
		/// turns grey; a CheckBox or RelatePictureBox is disabled instead.
		/// </summary>
		private void MakeReadOnly(Control ParentControl, bool boolSelfOnly)
		{
			string strControlName;
			string strControlType = "";
			// The child count is read once before the loop. It is used only in the recursive
			// branch.
			int intU = ParentControl.Controls.Count;
			if(boolSelfOnly)
			{
				strControlName = ParentControl.Name;
				if(strControlName != "")
				{
					if(ParentControl.Enabled)
					{
						strControlType = ParentControl.GetType().Name;
						if(strControlType == "RelateTextEdit")
						{
							Relate.Controls.RelateTextEdit cCtl = ParentControl as Relate.Controls.RelateTextEdit;
							cCtl.ReadOnly = true;
							ParentControl = cCtl;
						}
						if(strControlType == "RelateFloatEdit")
						{
							Relate.Controls.RelateFloatEdit cCtl = ParentControl as Relate.Controls.RelateFloatEdit;
							cCtl.ReadOnly = true;
							ParentControl = cCtl;
						}
						if(strControlType == "RelateIntegerEdit")
						{
							Relate.Controls.RelateIntegerEdit cCtl = ParentControl as Relate.Controls.RelateIntegerEdit;
							cCtl.ReadOnly = true;
							ParentControl = cCtl;
						}
						if(strControlType == "RelateDateEdit")
						{
							Relate.Controls.RelateDateEdit cCtl = ParentControl as Relate.Controls.RelateDateEdit;
							cCtl.ReadOnly = true;
							ParentControl = cCtl;
						}
						if(strControlType == "RelateSpinEdit")
						{
							Relate.Controls.RelateSpinEdit cCtl = ParentControl as Relate.Controls.RelateSpinEdit;
							cCtl.ReadOnly = true;
							ParentControl = cCtl;
						}
						if(strControlType == "AddressCollection")
						{
							Relate.Collection.AddressCollection cCtl = ParentControl as Relate.Collection.AddressCollection;
							cCtl.ReadOnly = true;
							ParentControl = cCtl;
						}
						if(strControlType == "CommunicationCollection")
						{
							Relate.Collection.CommunicationCollection cCtl = ParentControl as Relate.Collection.CommunicationCollection;
							cCtl.ReadOnly = true;
							ParentControl = cCtl;
						}
						if(strControlType == "RichTextBox")
						{
							RichTextBox cCtl = ParentControl as RichTextBox;
							cCtl.ReadOnly =true;
							cCtl.BackColor = SystemColors.Control;
							ParentControl = cCtl;
						}
						if(strControlType == "CheckedListBox")
						{
							System.Windows.Forms.CheckedListBox cCtl = ParentControl as System.Windows.Forms.CheckedListBox;
							cCtl.SelectionMode = SelectionMode.None;
							cCtl.BackColor = SystemColors.Control;
							ParentControl = cCtl;
						}
						if(strControlType == "RelateComboBox")
						{
							Relate.Controls.RelateComboBox cCtl = ParentControl as Relate.Controls.RelateComboBox;
							cCtl.ReadOnly = true;
							ParentControl = cCtl;
						}
						if(strControlType == "RelateLookUpCombo")
						{
							Relate.Controls.RelateLookUpCombo cCtl = ParentControl as Relate.Controls.RelateLookUpCombo;
							cCtl.ReadOnly = true;
							ParentControl = cCtl;
						}
						if(strControlType == "RelateLabel")
						{
							Relate.Controls.RelateLabel cCtl = ParentControl as Relate.Controls.RelateLabel;
							cCtl.ReadOnly = true;
							ParentControl = cCtl;
						}
						if(strControlType == "CheckBox")
						{
							System.Windows.Forms.CheckBox cCtl = ParentControl as System.Windows.Forms.CheckBox;
							cCtl.Enabled = false;
							ParentControl = cCtl;
						}
						if(strControlType == "RelatePictureBox")
						{
							ParentControl.Enabled = false;
						}
					}
				}
			}
			else
			{
				strControlType = "";
				for (int intI=0;intI < intU; intI++)
				{
					Control ctrlObject = ParentControl.Controls[intI];
					strControlName = ctrlObject.Name;
					
					if(strControlName != "")
					{
						if(ctrlObject.Enabled)
						{
							strControlType = ctrlObject.GetType().Name;
							if(strControlType == "RelateTextEdit")
							{
								Relate.Controls.RelateTextEdit cCtl = ctrlObject as Relate.Controls.RelateTextEdit;
								cCtl.ReadOnly = true;
								ctrlObject = cCtl;
							}
							if(strControlType == "RelateFloatEdit")
							{
								Relate.Controls.RelateFloatEdit cCtl = ctrlObject as Relate.Controls.RelateFloatEdit;
								cCtl.ReadOnly = true;
								ctrlObject = cCtl;
							}
							if(strControlType == "RelateIntegerEdit")
							{
								Relate.Controls.RelateIntegerEdit cCtl = ctrlObject as Relate.Controls.RelateIntegerEdit;
								cCtl.ReadOnly = true;
								ctrlObject = cCtl;
							}
							if(strControlType == "RelateDateEdit")
							{
								Relate.Controls.RelateDateEdit cCtl = ctrlObject as Relate.Controls.RelateDateEdit;
								cCtl.ReadOnly = true;
								ctrlObject = cCtl;
							}
							if(strControlType == "RelateSpinEdit")
							{
								Relate.Controls.RelateSpinEdit cCtl = ctrlObject as Relate.Controls.RelateSpinEdit;
								cCtl.ReadOnly = true;
								ctrlObject = cCtl;
							}
							if(strControlType == "AddressCollection")
							{
								Relate.Collection.AddressCollection cCtl = ctrlObject as Relate.Collection.AddressCollection;
								cCtl.ReadOnly = true;
								ctrlObject = cCtl;
							}
							if(strControlType == "CommunicationCollection")
							{
								Relate.Collection.CommunicationCollection cCtl = ctrlObject as Relate.Collection.CommunicationCollection;
								cCtl.ReadOnly = true;
								ctrlObject = cCtl;
							}
							if(strControlType == "RichTextBox")
							{
								RichTextBox cCtl = ctrlObject as RichTextBox;
								cCtl.ReadOnly =true;
								cCtl.BackColor = SystemColors.Control;
								ctrlObject = cCtl;
							}
							if(strControlType == "CheckedListBox")
							{
								System.Windows.Forms.CheckedListBox cCtl = ctrlObject as System.Windows.Forms.CheckedListBox;
								cCtl.SelectionMode = SelectionMode.None;
								cCtl.BackColor = SystemColors.Control;
								ctrlObject = cCtl;
							}
							if(strControlType == "RelateComboBox")
							{
								Relate.Controls.RelateComboBox cCtl = ctrlObject as Relate.Controls.RelateComboBox;
								cCtl.ReadOnly = true;
								ctrlObject = cCtl;
							}
							if(strControlType == "RelateLookUpCombo")
							{
								Relate.Controls.RelateLookUpCombo cCtl = ctrlObject as Relate.Controls.RelateLookUpCombo;
								cCtl.ReadOnly = true;
								ctrlObject = cCtl;
							}
							if(strControlType == "RelateLabel")
							{
								Relate.Controls.RelateLabel cCtl = ctrlObject as Relate.Controls.RelateLabel;
								cCtl.ReadOnly = true;
								ctrlObject = cCtl;
							}
							if(strControlType == "CheckBox")
							{
								System.Windows.Forms.CheckBox cCtl = ctrlObject as System.Windows.Forms.CheckBox;
								cCtl.Enabled = false;
								ctrlObject = cCtl;
							}
							if(strControlType == "RelatePictureBox")
							{
								ctrlObject.Enabled = false;
							}

							// Recursion happens for every named, enabled child of any type, so
							// panels and group boxes pass the call down to the editors inside
							// them.
							MakeReadOnly(ctrlObject,false);
						}
					}
				}
			}
		}

		/// <summary>
		/// A null value is stored as an empty VarChar, and an empty string also stays "", so this
		/// helper never sends NULL.
		/// </summary>
		private void AddCharParameter(SqlCommand objCmd, string strParameterName, string strValue)
		{
			if(strValue == null)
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
		/// A null value is sent as NULL with type Char, an empty string as NULL with type NText,
		/// and anything else as NText text.
		/// </summary>
		private void AddNTextParameter(SqlCommand objCmd, string strParameterName, string strValue)
		{
			if(strValue == null)
			{
				objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Char));
				objCmd.Parameters[strParameterName].Value = System.Convert.DBNull;
			}
			else
			{
				strValue.Trim();
				objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.NText));				
				objCmd.Parameters[strParameterName].Value = (strValue.Length > 0 ? strValue : System.Convert.DBNull);
			}
		}
		/// <summary>
		/// Any date in year 1, including a default DateTime, is sent as NULL. Every later date is
		/// sent as given.
		/// </summary>
		private void AddDateParameter(SqlCommand objCmd, string strParameterName, DateTime dtValue)
		{

			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.DateTime));
			objCmd.Parameters[strParameterName].Value = (dtValue.Year > 1 ? dtValue : System.Convert.DBNull);
		}
		/// <summary>
		/// The int and float helpers always send the value itself, so zero is stored as 0, not
		/// NULL.
		/// </summary>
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
		/// The end date and time fields serve two roles. For status "Completed" they become
		/// EndDate, Completed becomes "Yes" and FollowupDate becomes null. For any other status
		/// they become FollowupDate, unless both are blank, while EndDate becomes null and
		/// Completed becomes "No". Date text and time text are joined and parsed; if that fails,
		/// only the date part is used. For example, a time text that cannot be parsed keeps the
		/// picked date at midnight.
		/// </summary>
		private void btn_SaveClose_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if(!boolChanged)
			{
				Close();
				return;
			}

			boolSaveClick = true;
			DateTime dtCommDate = dtNull;
			DateTime dtEndDate = dtNull;
			string str = "";

			// The status ID is looked up by the trimmed description shown in the combo.
			int intCommStatusID = RelateFunctions.GetID("CommStatus", "Description", cmb_CommStatus.Text.Trim());
			if(cmb_CommStatus.Text == "Completed")
			{
				str = "Yes";
				dtCommDate = dtNull;
				try
				{
					dtEndDate = Convert.ToDateTime(cmb_EndDate.Text + " " + cmb_EndTime.Text);
				}
				catch
				{
					dtEndDate = cmb_EndDate.Date;
				}
			}
			else
			{
				str = "No";
				dtEndDate = dtNull;
				try
				{
					if (RelateFunctions.IsBlankDate(cmb_EndDate.Date) && cmb_EndTime.Text.Trim().Length == 0 )
					{
						dtCommDate = dtNull;
					}
					else
					{
						dtCommDate = Convert.ToDateTime(cmb_EndDate.Text + " " + cmb_EndTime.Text);
					}
				}
				catch
				{
					dtCommDate = cmb_EndDate.Date;
				}
			}
			try
			{
                // Each save opens its own connection from the connection string, and the using
                // block disposes it.
                using (SqlConnection cnnRelate = new SqlConnection(RelateVariables.ConnectionString))
                {
				if(cnnRelate.State == System.Data.ConnectionState.Open)
					cnnRelate.Close();
				cnnRelate.Open();

				string strSql = "";	
				strSql = "update Communication set FollowupDate = @FollowupDate ,EndDate =@EndDate,Completed =@Completed,StatusID=@StatusId where ID =@ID ";
				SqlCommand objCmd = new SqlCommand(strSql,cnnRelate);
								
				AddIntParameter(objCmd,"@ID",intUniqueID);

				AddIntParameter(objCmd,"@StatusID",intCommStatusID);
				AddCharParameter(objCmd,"@Completed",str);
				AddDateParameter(objCmd,"@FollowupDate",dtCommDate);
				AddDateParameter(objCmd,"@EndDate",dtEndDate);
				
				objCmd.ExecuteNonQuery();
				objCmd.Dispose();
                }
			}
			catch(Exception ex)
			{
                // The form still closes after the message, whether or not the update succeeded.
                MessageBox.Show(ex.ToString());
			}
			Close();
		}
		/// <summary>
		/// Ignored in View mode. Choosing "Completed" fills the end fields with now and focuses
		/// them. Any other status clears them for a follow-up date. The label shows "Follow-up
		/// Date" only when the status text is not blank.
		/// </summary>
		private void cmb_CommStatus_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(strMode != "View")
			{
				boolChanged = true;
				if(cmb_CommStatus.Text == "Completed")
				{
					cmb_EndDate.Enabled = true;
					cmb_EndTime.Enabled  = true;

					cmb_EndDate.Date = DateTime.Today;
					cmb_EndTime.Text = RelateFunctions.GetTime(DateTime.Now);

					RelateFunctions.SetFocus(cmb_EndDate);
					lbl_TimeComplete.Text = "Completed on"; 
			
				}
				else
				{
					cmb_EndDate.Date =  dtNull;
					cmb_EndTime.Text = "";
					cmb_EndDate.Enabled = true;
					cmb_EndTime.Enabled = true;
					if(cmb_CommStatus.Text != "")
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
		/// Marks the form dirty, so save writes instead of just closing.
		/// </summary>
		private void cmb_EndDate_EditValueChanged(object sender, System.EventArgs e)
		{
			boolChanged = true;
		}
		/// <summary>
		/// Same as the end date handler: any change to the end time forces a write on save.
		/// </summary>
		private void cmb_EndTime_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			boolChanged = true;
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The designer components container is disposed only on explicit disposal, not from a
			// finalizer call.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
	}
}
