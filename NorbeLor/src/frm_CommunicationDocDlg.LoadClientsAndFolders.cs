/*
 * Sets up and drives a communication dialog that can be linked to a client, contact, prospect,
 * supplier or job, and files the record into a folder tree. On load it restores the
 * show-all-folders setting, fills the lookup lists, and sets the buttons for the current mode. It
 * then binds the record to a client, supplier or job, based on strType, the mail merge type and
 * intTypeID. Client text in the form "Name [Code]" is turned back into an ID held on objCommData.
 * That ID loads the client's jobs and the folder rows, which are rebuilt into a tree whose node
 * names are folder IDs. Change handlers are attached only after the starting values are set, and
 * boolChanged is reset at the end, so loading is not counted as a user edit.
 */
using System;
using System.Windows.Forms;
using System.Net.Security;
using System.Drawing;
using System.Data;
using System.Data.SqlClient;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;
using RelateControls;
using Relate.Collection;
using VelroZo;
using MstHtmlEditor;
using System.Runtime.ExceptionServices;
using System.Security;
using DevExpress.Utils;
using DevExpress.XtraScheduler;
using System.IO.IsolatedStorage;
using Microsoft.Win32;


namespace NorbeLor
{
	public partial class frm_CommunicationDocDlg : NorbeLor.frm_Master
	{
		/// <summary>
		/// Runs once when the form loads. The checkbox handler and the client TextChanged handler
		/// are attached part-way through, after their controls have their starting values, so
		/// filling the form does not rebuild the folder tree.
		/// </summary>
		private void frm_CommunicationDocDlg_Load(System.Object sender, System.EventArgs e)
		{
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			// Applies the form's saved size and position before any content is filled in.
			SaveFrmDimensions sFD = new SaveFrmDimensions();
			sFD.GetParameters(this);

			string strRefType = "";

            /* By default check 'Show All Indexed' checkbox on form.
             * Retrieve checkbox status for 'ShowAllIndexedFolder'
             * from Registry and display it accordingly.*/
            string strShowAllFolderStatus = GetShowAllFolderStatusInRegistry("Status");

            // With departments in use, the stored value decides the checkbox: "Yes" checks it, and
            // "No" or an empty value unchecks it. Any other value leaves the designer's state.
            if (RelateSettings.UseDepartment == "Yes")
            {
                if (strShowAllFolderStatus == "Yes")
                {
                    chk_ShowAllFolders.CheckState = System.Windows.Forms.CheckState.Checked;
                }
                if (strShowAllFolderStatus == "No" || strShowAllFolderStatus == "")
                {
                    chk_ShowAllFolders.CheckState = System.Windows.Forms.CheckState.Unchecked;
                }
            }
            // Without departments there is nothing to filter on, so the box is forced checked and
            // disabled. PopulateTreeView then always passes department 0 and shows every folder.
            if (RelateSettings.UseDepartment != "Yes")
            {
                chk_ShowAllFolders.CheckState = CheckState.Checked;
                chk_ShowAllFolders.Enabled = false;
            }
            // Attached only now, so setting CheckState above does not trigger a tree rebuild.
            chk_ShowAllFolders.CheckStateChanged += new System.EventHandler(this.chk_ShowAllFolders_CheckStateChanged);
            // Paired with UnLockWindow in the finally block, so painting resumes even if filling
            // the form throws.
            RelateFunctions.LockWindow(this.Handle);
			try
			{
                this.TopMost = true;

                // Next and Previous are shown only when the dialog comes from the main screen in
                // Edit or View mode. In every other case they are hidden and disabled.
                if (boolCalledFromMain)
                {
                    if ((strMode == "Edit") || (strMode == "View"))
                    {
                        tbn_Next.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                        tbn_Next.Enabled = true;

                        tbn_Previous.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                        tbn_Previous.Enabled = true;

                    }
                    else
                    {
                        tbn_Next.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                        tbn_Next.Enabled = false;

                        tbn_Previous.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                        tbn_Previous.Enabled = false;
                    }
                }
                else
                {
                    tbn_Next.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                    tbn_Next.Enabled = false;

                    tbn_Previous.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                    tbn_Previous.Enabled = false;
                }

                // Each entry's display text is "Name [Code]", or just the name when the code is
                // empty. GetClientID and IsClient later split this format back into name and code.
                RelateFunctions.PopulateLookUpCombo(cmb_Client, "Select N.Name as Name,C.Code as Code, DisplayText = CASE WHEN C.Code = '' THEN N.Name ELSE N.Name + ' [' + C.Code +']' END From Client C, Name N Where C.NameId = N.ID And C.ClientType='Client' Order By N.Name, C.Code");
                RelateFunctions.PopulateLookUpCombo(cmb_Supplier, "Select N.Name as Name,S.Code as Code, DisplayText = CASE WHEN S.Code = '' THEN N.Name ELSE N.Name + ' [' + S.Code +']' END From Supplier S, Name N Where S.NameId = N.ID  Order By N.Name, S.Code");
                RelateFunctions.PopulateAllStaffDescLookUpCombo(cmb_Staff);
				RelateFunctions.PopulateAllStaffDescLookUpCombo(cmb_AssnToStaff);
				RelateFunctions.PopulateCombo(cmb_CallType, "CommType", "Description");
				RelateFunctions.PopulateCombo(cmb_CommStatus, "CommStatus", "Description");
				RelateFunctions.PopulateCombo(cmb_Campaign, "Campaign", "CampName", false);
				RelateFunctions.PopulateCheckedListBox(cbx_Interests, "Service", "Description");

				//Populate stage and weighting combo
				string strSelectStage = "Select Distinct Stage as Description From Communication Order By Description";
				RelateFunctions.PopulateCombo(cmb_Stage, strSelectStage);
				strSelectStage = "Select Distinct Weighting as Description From Communication Order By Description";
				RelateFunctions.PopulateCombo(cmb_Weighting, strSelectStage);
				strSelectStage = "Select Distinct CallType as Description From Communication Order By Description";

				// Edit and View both load the stored record. View first hides and disables both
				// save buttons, so the loaded record cannot be saved.
				if (strMode == "Edit")
					PopulateData(intUniqueID);
				if (strMode == "View")
				{
					tbn_SaveClose.Enabled = false;
					tbn_SaveNew.Enabled = false;

					tbn_SaveClose.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
					tbn_SaveNew.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;

					PopulateData(intUniqueID);
				}

				// This additional check is required for some reason probably
				// to override the setting done in PopulateData
				if (strType == "Staff")
					objCommData.StaffID = intTypeID;

				// For a new record, the linked client or supplier ID is copied into objCommData.
				// The job stays read-only until a client is chosen, the start is set to now with
				// Normal priority, and the end date and time stay disabled.
				if (strMode == "Add")
				{
					if ((strType == "Client") && (intTypeID > 0))
						objCommData.ClientID = intTypeID;

					if ((strType == "Supplier") && (intTypeID > 0))
						objCommData.SupplierID = intTypeID;

					RelateFunctions.MakeReadOnly(cmb_Job, true);
					lbl_Job.ReadOnly = true;

					cmb_StartDate.Date = System.DateTime.Today;
					cmb_StartTime.Text = RelateFunctions.GetTime(System.DateTime.Now);
					cmb_Priority.SelectedIndex = cmb_Priority.Items.IndexOf("Normal");

                    cmb_EndDate.Enabled = false;
                    cmb_EndTime.Enabled = false;
                    // Staff defaults to the staff ID already on the record, and otherwise to
                    // StaffId.
                    if (objCommData.StaffID > 0)
						cmb_Staff.Text = RelateFunctions.GetDescComboText("Staff", "Code", "Name", objCommData.StaffID);
					else
						cmb_Staff.Text = RelateFunctions.GetDescComboText("Staff", "Code", "Name", StaffId);

					// Radio index and strIndexOn move together: 0 Client, 1 Contact, 2 Prospect, 3
					// Supplier. For a client link, the stored ClientType picks the index; for
					// example, intTypeID 42 with ClientType "Prospect" gives index 2 and
					// strIndexOn "Prospect".
					if (strType == "Supplier")
					{
						rdg_Indexon.SelectedIndex = 3;
						strIndexOn = "Supplier";
					}
					else
					{
						if ((intTypeID > 0) && (strType == "Client"))
						{
							strRefType = RelateFunctions.GetString("Client", "ClientType", intTypeID);
							strIndexOn = strRefType;

							if (strRefType == "Client")
								rdg_Indexon.SelectedIndex = 0;
							if (strRefType == "Contact")
								rdg_Indexon.SelectedIndex = 1;
							if (strRefType == "Prospect")
								rdg_Indexon.SelectedIndex = 2;
						}
						else
						{
							rdg_Indexon.SelectedIndex = 0;
							strIndexOn = "Client";
						}
					}

					// The client TextChanged handler is not attached yet, so it is called directly
					// to load contact, jobs and folders. Architects registrations skip this call,
					// because there the job selection drives the client.
					if (intCID > 0)
					{
						cmb_Client.Text = GetClientNameCode(intCID).Trim();
						if (RelateVariables.RegistrationType.Trim() == "Architects")
						{ }
						else
							cmb_Client_TextChanged(this, null);
						tbn_Communication.Enabled = true;
					}
					else
						tbn_Communication.Enabled = false;
				}

                // A supplier link binds the supplier and locks its field, unless the mail merge
                // type is itself "Supplier".
                if ((strType == "Supplier") && (strMailMargeType != "Supplier"))
				{
					objCommData.SupplierID = intTypeID;
					cmb_Supplier.Text = objCommData.GetSupplierNameWithCode();

					RelateFunctions.MakeReadOnly(cmb_Supplier, true);

					// Disable the radio button control, as there is no need 
					// to index a Communication under a supplier
					rdg_Indexon.Enabled = false;

					// Enable the tree structure for supplier
					tvw_Generic.Enabled = true;
					lbl_Supplier.ReadOnly = true;
					// Disable the communication language button
					tbn_Communication.Enabled = false;
				}

				// Binds a client unless the mail merge type is "Client/Prospects/Contacts" or
				// "Job". strRefType is filled only in Add mode, so in Edit or View only strType
				// "Client" can enter here.
				if (((strType == "Client") || (strRefType == "Contact") || (strRefType == "Prospect")) && ((strMailMargeType != "Client/Prospects/Contacts") && (strMailMargeType != "Job")))
				{
					objCommData.ClientID = intTypeID;

					RelateFunctions.MakeReadOnly(cmb_Client, true);

					// Disable the radio button control
					rdg_Indexon.Enabled = false;

					lbl_Client.ReadOnly = true;

					if ((strRefType == "Contact") || (strRefType == "Prospect"))
					{
						cmb_ContactProspect.Text = objCommData.GetClientNameWithCode();
						RelateFunctions.MakeReadOnly(cmb_ContactProspect, true);
					}

					if (strType == "Client")
						cmb_Client.Text = objCommData.GetClientNameWithCode();

					// Enable the tree structure
					tvw_Generic.Enabled = true;
					// Enable the communication language button
					tbn_Communication.Enabled = true;
					// Jobs are loaded only when the combo text resolves to a client and carries a
					// bracketed code, which is what IsClient checks.
					if (IsClient(cmb_Client.Text))
					{
						RelateFunctions.MakeEnabled(cmb_Job, true);
						RelateFunctions.PopulateDescLookUpCombo(cmb_Job, "Job", "Code", "Name", "Where ClientID = "
						    + objCommData.ClientID.ToString() + " ");
						RelateFunctions.SetSingleJobToDefault(cmb_Job, strMode);
					}
				}

				// A job link reads the job to find its client, binds both IDs, and locks the
				// client and job fields. The shared connection is opened first if it is closed.
				if ((strType == "Job") && (strMailMargeType != "Job"))
				{
					if (RelateVariables.Conn.State == ConnectionState.Closed)
						RelateVariables.Conn.Open();

					Job objJob = new Job();
					objJob.Connection = RelateVariables.Conn;

					objJob.ID = intTypeID;
					objJob.FetchData();

					objCommData.ClientID = objJob.ClientID;
					objCommData.JobID = intTypeID;

					RelateFunctions.MakeReadOnly(cmb_Client, true);

					// Disable the radio button control
					rdg_Indexon.Enabled = false;

					lbl_Client.ReadOnly = true;
					cmb_Client.Text = objCommData.GetClientNameWithCode();

					// Enable the tree structure
					tvw_Generic.Enabled = true;

					RelateFunctions.PopulateDescLookUpCombo(cmb_Job, "Job", "Code", "Name", "Where ClientID = "
						+ objCommData.ClientID.ToString() + " ");
					cmb_Job.Text = RelateFunctions.GetDescComboText("Job", "Code", "Name", objCommData.JobID);
					RelateFunctions.MakeReadOnly(cmb_Job, true);
					lbl_Job.ReadOnly = true;

					// Enable the communication language button
					tbn_Communication.Enabled = true;
				}
			
				// Select(0, 0) puts the caret at the start with no text highlighted.
				this.cmb_From.Select(0, 0);
				this.cmb_To.Select(0, 0);
				this.cmb_Staff.Select(0, 0);

				// Non-Architects registrations attach the client handler here, after all text has
				// been preset. Architects registrations attach a job handler in
				// ChangeClientJobLocation instead.
				if (RelateVariables.RegistrationType.Trim() == "Architects")
				{ }
				else
					this.cmb_Client.TextChanged += new System.EventHandler(this.cmb_Client_TextChanged);

				this.ActiveControl = cmb_From;
			}
			finally
			{
				// Resetting boolChanged here clears any change flags raised by the programmatic
				// fills above, so a freshly loaded form counts as unchanged.
				this.Refresh();
				RelateFunctions.UnLockWindow();
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				boolChanged = false;
			}


			// Runs after the data is loaded, so the Architects layout and the job list replace
			// what the branches above set.
			ChangeClientJobLocation();

			// With multilingual labels on, Architects and other registrations each get their own
			// label captions.
			if (RelateVariables.RegistrationType.Trim() == "Architects")
			{
				if (RelateVariables.MultiLingual == true)
					RelateFunctions.LebelCaptionChange(this);
			}
			else
			{
				if (RelateVariables.MultiLingual == true)
					RelateFunctions.LabelCaptionChangeToOriginal(this);
			}

            // Runs after every branch above. Whatever those branches chose, these fields end
            // read-only and the radio group and tree end disabled. Because cmb_Client is left
            // read-only, cmb_Client_TextChanged returns at once from here on.
            MakeReadOnly(this, false);
            // Text boxs containg name and code to be marked read only.
            cmb_Client.ReadOnly = true;
            cmb_Job.ReadOnly = true;
            cmb_Supplier.ReadOnly = true;
            cmb_ContactProspect.ReadOnly = true;
            cmb_Contact.ReadOnly = true;
            rdg_Indexon.Enabled = false;
            tvw_Generic.Enabled = false;
		}

		/// <summary>
		/// Attached only for Architects registrations. It takes the code from the selected "Name
		/// [Code]" job text, finds that job's client, and shows the client's name and code. Empty
		/// job text leaves the client field as it is.
		/// </summary>
		private void cmb_Job_TextChanged(object sender, System.EventArgs e)
		{
			string strcode = "";
			int intJobID = 0;
			int intClientID = 0;

			if (cmb_Job.Text.Trim() != "")
			{
				strcode = RelateFunctions.GetCodeFromCodeDescCombo(cmb_Job.Text.Trim());
				intJobID = RelateFunctions.GetID("Job", "Code", strcode);
				intClientID = RelateFunctions.GetClientID("Job", "ClientID", intJobID);
				cmb_Client.Text = cmb_Client.Text = GetClientNameCode(intClientID).Trim();
			}
		}

		/// <summary>
		/// Opens its own connection for one lookup and returns "Name [Code]", or only the name when
		/// the code is blank; for example, "Smith Ltd" with code "SM01" gives "Smith Ltd [SM01]".
		/// No matching row, or any exception, gives an empty string.
		/// </summary>
		private string GetClientNameCode(int intClientID)
		{
			string strreturn = "";
			string strName = "";
			SqlConnection myConnection = null;
			try
			{

				// A new connection is created for each call and disposed of at the end.
				myConnection = new SqlConnection(RelateVariables.ConnectionString);

				if (myConnection.State == ConnectionState.Open)
					myConnection.Close();

				myConnection.Open();

				SqlCommand myCommand = new SqlCommand("Select C.Code as ClientCode,N.Name as ClientName from Client C Left Join Name N on N.ID = C.NameID Where C.ID = " + intClientID.ToString().Trim(), myConnection);

				SqlDataReader myReader = myCommand.ExecuteReader();

				// Only the first row is read; the left join still returns a row when the name is
				// missing, which gives an empty name.
				if (myReader.Read())
				{
					strName = myReader["ClientName"].ToString().Trim();
					if (myReader["ClientCode"].ToString().Trim().Length > 0)
					{
						strreturn = strName + " [" + myReader["ClientCode"].ToString().Trim() + "]";
					}
					else
					{
						strreturn = strName.Trim();
					}
				}
				myReader.Close();
				myCommand.Dispose();

			}
			catch (System.Exception)
			{

			}
			finally
			{
				// Disposed in finally, so the connection is released even when the query fails.
				if (myConnection != null) myConnection.Dispose();
			}
			return strreturn.Trim();
		}
		/// <summary>
		/// For Architects registrations, the job row moves above the client row (job at y 117,
		/// client at y 139). The job list holds every client's jobs, and picking a job fills the
		/// client. Other registrations are left unchanged.
		/// </summary>
		private void ChangeClientJobLocation()
		{
			if (RelateVariables.RegistrationType.Trim() == "Architects")
			{
				lbl_Job.Location = new System.Drawing.Point(10, 121);
				cmb_Job.Location = new System.Drawing.Point(88, 117);

				RelateFunctions.PopulateDescLookUpCombo(cmb_Job, "Job", "Code", "Name");
				cmb_Job.TextChanged += new System.EventHandler(this.cmb_Job_TextChanged);

				lbl_Client.Location = new System.Drawing.Point(10, 142);
				cmb_Client.Location = new System.Drawing.Point(88, 139);

				lbl_Client.ReadOnly = true;
				cmb_Client.ReadOnly = true;

				rdg_Indexon.Enabled = false;

				// Hide the Client Information Button
				btn_ClientInfo.Visible = false;

			}
		}
		/// <summary>
		/// Returns true only when the text ends in a bracketed code and the name and code resolve
		/// to an ID above 0. Text without a code returns false even if the name alone matches. For
		/// example, "Smith Ltd [SM01]" has "[" at 10 and "]" at 15, so the code is Substring(11, 4)
		/// = "SM01" and the name is "Smith Ltd".
		/// </summary>
		private bool IsClient(string strComboValue)
		{
			int intReturn = 0;
			string strName = "";
			string strCode = "";

			strComboValue = strComboValue.Trim();

			if (strComboValue.Length > 0)
			{
				int beginIndex = strComboValue.LastIndexOf("[");

				//we will start at the next index
				beginIndex = beginIndex + 1;

				//find the index of the ] which marks the end of the field value we are trying to extract
				int endIndex = strComboValue.LastIndexOf("]");

				// A missing "[" makes beginIndex 0, and a "[" at position 0 makes it 1; both fail
				// this test. A "]" placed before the last "[" fails the next test. In all these
				// cases the whole text is used as the name with an empty code.
				if ((beginIndex > 1) && (endIndex > 0))
				{
					if (endIndex >= beginIndex)
					{
						strCode = strComboValue.Substring(beginIndex, (endIndex - beginIndex));
						strName = strComboValue.Substring(0, beginIndex - 1);
						strName = strName.Trim();
					}
					else
						strName = strComboValue;
				}
				else
					strName = strComboValue;

				intReturn = objCommData.GetClientIDByCodeAndName(strName, strCode);

			}

			if ((intReturn > 0) && (strCode.Length > 0))
				return true;
			else
				return false;
		}

		/// <summary>
		/// Rebuilds the tree for the current strIndexOn with the new department filter. Contacts
		/// and prospects use the client folder set, and other values leave the tree as it is. The
		/// folder returned by PopulateTreeView is then selected again. boolFolderChanged is saved
		/// and restored around the selection, so reselecting the stored folder leaves the flag as
		/// it was.
		/// </summary>
		private void chk_ShowAllFolders_CheckStateChanged(object sender, EventArgs e)
		{
			string strTempFolderID = "";

			if (strIndexOn == "Client" || strIndexOn == "Contact" || strIndexOn == "Prospect")
				strTempFolderID = PopulateTreeView("Client");

			if (strIndexOn == "Supplier")
				strTempFolderID = PopulateTreeView(strIndexOn);

			bool boolFolderSelectColor;
			TreeNode[] tnode = tvw_Generic.Nodes.Find(strTempFolderID, true);

			boolFolderSelectColor = boolFolderChanged;
			if (tnode.Length > 0)    // If at least one node was found
				tvw_Generic.SelectedNode = tnode[0];
			boolFolderChanged = boolFolderSelectColor;
		}

        /// <summary>
        /// Does nothing while boolReturn is set or the combo is read-only. It resolves the typed
        /// text to a client; if found, it fills the contact, loads jobs when IsClient holds, and
        /// rebuilds the folder tree when folders are enabled. Empty or unknown text disables the
        /// tree, the job and the communication button. Every path that gets past the first two
        /// checks sets boolChanged.
        /// </summary>
        private void cmb_Client_TextChanged(object sender, System.EventArgs e)
		{
            if (boolReturn)
                return;
            if (cmb_Client.ReadOnly)
                return;

            string strCode = "";
			string strClientName = "";
			bool BlnReturn;

			strClientName = cmb_Client.Text.Trim();

			if (strClientName.Length > 0)
			{
				objCommData.ClientID = GetClientID(strClientName);


				if (objCommData.ClientID > 0)
				{
					cmb_Contact.Text = RelateFunctions.GetString("Client", "Contact1", objCommData.ClientID, "ID").Trim();
					tbn_Communication.Enabled = true;
					if (IsClient(strClientName))
					{
						RelateFunctions.MakeEnabled(cmb_Job, true);
						// Populate a list of the jobs for this client
						BlnReturn = RelateFunctions.PopulateDescLookUpCombo(cmb_Job, "Job", "Code", "Name", "Where ClientID = " + objCommData.ClientID.ToString() + " ");
						// The first job is auto-selected only when the list loaded, the form is
						// not in View mode, and no job is shown yet.
						if ((BlnReturn == true) && (strMode != "View") && (cmb_Job.Text.Length == 0))
							cmb_Job.ItemIndex = 0;
					}
					else
					{
						cmb_Job.Text = "";
						RelateFunctions.MakeReadOnly(cmb_Job, true);
						lbl_Job.ReadOnly = true;
					}

					string strFolderNum;
					TreeNode[] tnode;
					if (RelateSettings.UseCommFolders == "Yes")
					{
						// Populate Generic Communication folder structure
						strFolderNum = PopulateTreeView("Client");

						// A record with no folder ("0") falls back to the default client folder,
						// and to "0" again if that value cannot be converted.
						if (strFolderNum == "0")
						{
							try
							{
								strFolderNum = Convert.ToString(RelateVariables.DefClientFolderID);
							}
							catch
							{
								strFolderNum = "0";
							}
						}

						// Node names hold folder IDs, so a search over all levels finds the folder
						// at any depth.
						tnode = tvw_Generic.Nodes.Find(strFolderNum, true);
						if (tnode.Length > 0)    // If at least one node was found
						{
							tvw_Generic.SelectedNode = tnode[0];
							// The root node is named "0" and has blank text, so filing at the root
							// shows no footer.
							if (tvw_Generic.SelectedNode.Name == "0")
							{
								pnl_FolderFooter.Visible = false;
							}
							else
							{
								pnl_FolderFooter.Visible = true;
								lbl_FolderFooter.Text = "This Communication has been indexed into " + tvw_Generic.SelectedNode.FullPath + " folder.";
							}
							tvw_Generic.Enabled = true;
						}
					}
				}
				else
				{
					tvw_Generic.Enabled = false;
					pnl_FolderFooter.Visible = false;
					cmb_Job.Text = "";
					RelateFunctions.MakeReadOnly(cmb_Job, true);
					lbl_Job.ReadOnly = true;
					tbn_Communication.Enabled = false;
				}
			}
			else
			{
				tvw_Generic.Enabled = false;
				pnl_FolderFooter.Visible = false;
				cmb_Job.Text = "";
				RelateFunctions.MakeReadOnly(cmb_Job, true);
				lbl_Job.ReadOnly = true;
				tbn_Communication.Enabled = false;
			}
			boolChanged = true;
		}

		/// <summary>
		/// Uses the same "Name [Code]" split as IsClient, but returns the resolved ID even when
		/// there is no code, passing an empty code with the name. Empty text returns 0 without a
		/// lookup.
		/// </summary>
		private int GetClientID(string strComboValue)
		{
			int intReturn = 0;
			string strName = "";
			string strCode = "";

			strComboValue = strComboValue.Trim();
			if (strComboValue.Length > 0)
			{
				int beginIndex = strComboValue.LastIndexOf("[");

				//we will start at the next index
				beginIndex = beginIndex + 1;

				//find the index of the ] which marks the end of the field value we are trying to extract
				int endIndex = strComboValue.LastIndexOf("]");

				if ((beginIndex > 1) && (endIndex > 0))
				{
					if (endIndex >= beginIndex)
					{
						strCode = strComboValue.Substring(beginIndex, (endIndex - beginIndex));
						strName = strComboValue.Substring(0, beginIndex - 1);
						strName = strName.Trim();
					}
					else
						strName = strComboValue;
				}
				else
					strName = strComboValue;


				intReturn = objCommData.GetClientIDByCodeAndName(strName, strCode);
			}

			return intReturn;
		}

        /// <summary>
        /// Lays the form out against a design size of 765 body width and 513 form height.
        /// Right-hand columns shift by the body difference, and most single fields grow by it. The
        /// paired name fields grow by half of it, rounded down; for example, a body of 865 gives
        /// Diff_body 100, which shifts those columns by 100 and makes cmb_Client 340 wide.
        /// </summary>
        private void ResizeForm()
        {
            this.SuspendLayout();

            int Diff_body = this.pnl_Body.Width - 765;
            int Diff_height = this.Height - 513;

            hd_1.Width = this.Width;
            hd_2.Width = this.pnl_Body.Width;
            hd_5.Width = this.pnl_Body.Width;
            relateGroupHeader1.Width = this.pnl_Body.Width;

            lbl_CallType.Left = 509 + Diff_body;
            lbl_CommStatus.Left = 509 + Diff_body;
            lbl_TimeComplete.Left = 509 + Diff_body;
            cmb_CallType.Left = 598 + Diff_body;
            cmb_CommStatus.Left = 598 + Diff_body;
            cmb_EndDate.Left = 598 + Diff_body;
            cmb_EndTime.Left = 685 + Diff_body;

            lbl_TimeIn.Left = 270 + Diff_body;
            lbl_Priority.Left = 270 + Diff_body;
            lbl_Published.Left = 270 + Diff_body;
            chk_Published.Left = 327 + Diff_body;
            cmb_StartDate.Left = 330 + Diff_body;
            cmb_Priority.Left = 330 + Diff_body;
            cmb_StartTime.Left = 420 + Diff_body;

            cmb_From.Width = 170 + Diff_body;
            cmb_To.Width = 170 + Diff_body;
            cmb_Staff.Width = 170 + Diff_body;
            cmb_AssnToStaff.Width = 170 + Diff_body;

            lbl_Stage.Left = 270 + Diff_body;
            lbl_Weighting.Left = 270 + Diff_body;
            cmb_Stage.Left = 330 + Diff_body;
            cmb_Weighting.Left = 330 + Diff_body;

            lbl_Interests.Left = 520 + Diff_body;
            cbx_Interests.Left = 595 + Diff_body;

            cmb_Campaign.Width = 170 + Diff_body;
            // Never narrower than 50; a body of 700 would otherwise give 100 - 65 = 35.
            txt_CampaignValue.Width = Math.Max(50, 100 + Diff_body);

            // Only the fields shown for the current index type are widened. Math.Floor rounds odd
            // negative differences down; for example, a body of 754 gives Diff_body -11 and a
            // half-step of -6.
            if (strIndexOn == "Client")
            {
                btn_ClientInfo.Left = 379 + System.Convert.ToInt32(Math.Floor(Diff_body / 2d));
                cmb_Contact.Width = 290 + System.Convert.ToInt32(Math.Floor(Diff_body / 2d));
                cmb_Client.Width = 290 + System.Convert.ToInt32(Math.Floor(Diff_body / 2d));
                cmb_Job.Width = 290 + System.Convert.ToInt32(Math.Floor(Diff_body / 2d));
            }
            else if (strIndexOn == "Supplier")
            {
                cmb_Supplier.Width = 290 + System.Convert.ToInt32(Math.Floor(Diff_body / 2d));
                cmb_Contact.Width = 290 + System.Convert.ToInt32(Math.Floor(Diff_body / 2d));
            }
            else if ((strIndexOn == "Contact") || (strIndexOn == "Prospect"))
            {
                btn_ClientInfo.Left = 379 + System.Convert.ToInt32(Math.Floor(Diff_body / 2d));
                cmb_ContactProspect.Width = 290 + System.Convert.ToInt32(Math.Floor(Diff_body / 2d));
                cmb_Contact.Width = 290 + System.Convert.ToInt32(Math.Floor(Diff_body / 2d));
                if (strIndexOn == "Prospect" && RelateSettings.PostProspectWIP == "Yes")
                    cmb_Job.Width = 290 + System.Convert.ToInt32(Math.Floor(Diff_body / 2d));
            }

            // The attachment list also takes up the extra form height, so it grows as the form
            // gets taller.
            rdg_Indexon.Left = 595 + Diff_body;
            txt_OtherRef.Width = 170 + Diff_body;
            txt_Subject.Width = 669 + Diff_body;
            lvw_Attachments.Width = 669 + Diff_body;
            lvw_Attachments.Height = 160 + Diff_height;

            // Clears any highlighted text left in the combos after they were resized.
            this.cmb_From.Select(0, 0);
            this.cmb_Priority.Select(0, 0);
            this.cmb_CallType.Select(0, 0);
            this.cmb_CommStatus.Select(0, 0);
            this.cmb_Client.Select(0, 0);
            this.cmb_Job.Select(0, 0);
            this.cmb_Supplier.Select(0, 0);
            this.cmb_Contact.Select(0, 0);
            this.cmb_Campaign.Select(0, 0);
            this.cmb_Stage.Select(0, 0);
            this.cmb_Weighting.Select(0, 0);
            this.cmb_EndTime.Select(0, 0);
            this.cmb_Staff.Select(0, 0);
            this.cmb_AssnToStaff.Select(0, 0);

            this.ResumeLayout();
        }


		/// <summary>
		/// Reloads the service list, unchecks every item, and then checks each item whose
		/// description matches a service ID in the comma-separated text. For example, "3,7," checks
		/// the services with IDs 3 and 7, and the empty last entry is skipped.
		/// </summary>
		private void RefreshServiceList(string strServicesPos)
		{
			RelateFunctions.PopulateCheckedListBox(cbx_Interests, "Service", "Description");
			string strServiceDescription = "";
			string[] strArray = null;

			for (int i = 0; i <= cbx_Interests.Items.Count - 1; i++)
			{
				cbx_Interests.SetItemCheckState(i, CheckState.Unchecked);
			}

			strArray = strServicesPos.Split(',');

			foreach (object obj in strArray)
			{
				if (obj.ToString().Trim().Length > 0)
				{
					strServiceDescription = RelateFunctions.GetString("Service", "Description", Convert.ToInt32(obj.ToString().Trim()));
					// IDs that return no description are skipped, so they check nothing.
					if (strServiceDescription.Trim() != "")
					{
						foreach (DevExpress.XtraEditors.Controls.CheckedListBoxItem objItem in cbx_Interests.Items)
						{
							if (objItem.Value.Equals(strServiceDescription))
							{
								objItem.CheckState = CheckState.Checked;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Loads the client or supplier folder rows into a fresh table and rebuilds the tree from
		/// them. Department 0 is passed when show-all is checked, and otherwise the user's DeptID.
		/// The tree is enabled only when the matching ID is non-zero. Any other reference type
		/// rebuilds nothing, and every path returns objCommData.FolderID as text, or "0" if it
		/// cannot be converted.
		/// </summary>
		private string PopulateTreeView(string strRefType)
		{
			FolderInfo objFolderInfo = new FolderInfo();
			objFolderInfo.ConnStr = RelateVariables.ConnectionString;

			if (strRefType == "Client")
			{
				dtClientStructure = new DataTable();
				dtClientStructure = objFolderInfo.FetchClientFolderInfo(objCommData.ClientID, "Client", (chk_ShowAllFolders.Checked) ? 0 : RelateVariables.DeptID);

				CreateDefaultFolderTree(tvw_Generic, dtClientStructure);

				if (objCommData.ClientID == 0)
					tvw_Generic.Enabled = false;
				else
					tvw_Generic.Enabled = true;
			}

			if (strRefType == "Supplier")
			{
				dtSupplierStructure = new DataTable();
				dtSupplierStructure = objFolderInfo.FetchClientFolderInfo(objCommData.SupplierID, "Supplier", (chk_ShowAllFolders.Checked) ? 0 : RelateVariables.DeptID);

				CreateDefaultFolderTree(tvw_Generic, dtSupplierStructure);

				if (objCommData.SupplierID == 0)
					tvw_Generic.Enabled = false;
				else
					tvw_Generic.Enabled = true;
			}

			// Select the communication folder
			string strFolderNum;

			try
			{
				strFolderNum = Convert.ToString(objCommData.FolderID);
			}
			catch
			{
				strFolderNum = "0";
			}
			return strFolderNum;
		}

		/// <summary>
		/// Rebuilds the tree under a root named "0" with blank text, from rows linked by
		/// ParentFolderID. BeginUpdate and EndUpdate hold back repainting while nodes are added.
		/// When nothing is selected, the collapsed view selects the root and expands it. The
		/// expanded view restores a selection only if one exists.
		/// </summary>
		private void CreateDefaultFolderTree(TreeView treeView, DataTable dtFolderStructure)
		{
			treeView.Nodes.Clear();
			TreeNode rootNode = new TreeNode("");
			rootNode.Name = "0";

			treeView.BeginUpdate();
			AddChildNodes(rootNode, 0, dtFolderStructure);

			treeView.Nodes.Add(rootNode);

			TreeNode tempSelectedNode = treeView.SelectedNode;

			if (chk_ExpandAllFolders.CheckState == CheckState.Checked)
			{
				treeView.ExpandAll();
				if (tempSelectedNode != null)
				{
					treeView.SelectedNode = tempSelectedNode;
					treeView.SelectedNode.EnsureVisible();
				}
			}
			else
			{
				treeView.CollapseAll();

				if (tempSelectedNode == null)
					treeView.SelectedNode = rootNode;
				else
					treeView.SelectedNode = tempSelectedNode;

				treeView.SelectedNode.Expand();
				treeView.SelectedNode.EnsureVisible();
			}

			treeView.EndUpdate();
		}

		/// <summary>
		/// Adds, for the given parent ID, one node per row and then that row's own children;
		/// top-level folders are the rows with ParentFolderID 0. Each node's Name holds its
		/// FolderID, which Nodes.Find relies on. Parent links must not form a loop, because each
		/// call recurses into every child it finds.
		/// </summary>
		private void AddChildNodes(TreeNode tnRoot, int parentId, DataTable dtClientFolderStructure)
		{
			foreach (DataRow child in dtClientFolderStructure.Select("ParentFolderID=" + parentId))
			{
				TreeNode chlNode = new TreeNode(child["FolderDesc"].ToString());
				chlNode.Name = Convert.ToInt32(child["FolderID"]).ToString();
				tnRoot.Nodes.Add(chlNode);
				AddChildNodes(chlNode, Convert.ToInt32(child["FolderID"]), dtClientFolderStructure);
			}
		}
		/// <summary>
		/// Hides and empties the client, job, supplier, contact and contact/prospect fields
		/// together. Emptying cmb_Client raises its TextChanged event; if the client handler is
		/// attached and the combo is not read-only, that handler disables the tree and the job
		/// field.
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

			lbl_Contacts.Visible = false;
			cmb_ContactProspect.Visible = false;
			cmb_ContactProspect.Text = "";
		}
	}
}
