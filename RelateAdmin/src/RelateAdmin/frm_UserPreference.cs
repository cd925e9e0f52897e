/*
 * A dialog that resets saved staff settings and updates the stored database version. When it is
 * built, it reads the server, database, authentication and protocol settings from the registry and
 * helper functions. It builds a SQL Server connection string from them, tests it, and hands the
 * connection to a Staff object. If the test fails, it shows a change-database dialog and tries
 * again. It then fills two staff lists, each a visible name combo paired by index with a hidden ID
 * combo, and a list of versions counting down from the stored one. Each of the three buttons
 * validates its input, asks for confirmation and calls a Staff reset method, showing ErrorMsg when
 * that method returns false.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Win32;

namespace RelateAdmin
{
	/// <summary>
	/// Dialog that resets saved user-interface or report settings for one staff member or for all
	/// staff, and updates the stored database version.
	/// </summary>
	public class frm_UserPreference : System.Windows.Forms.Form
	{
		private DataTable			dtSet							= new DataTable();
		/// <summary>
		/// The single data-access object behind the staff list, the version lookup and every reset.
		/// ConnectToDatabase replaces it and sets its Connection, so that call must come before
		/// PopulateCombo or any button.
		/// </summary>
		private Staff               objStaff;

		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.ComboBox cmb_StaffID;
		private System.Windows.Forms.ComboBox cmb_Staff;
		private System.Windows.Forms.CheckBox chk_AllStaff;
		private System.Windows.Forms.Button btn_ResetUI;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Button btn_ResetDB;
		private System.Windows.Forms.Button btn_ResetRPT;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.DomainUpDown cmb_DBVersion;
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Base key under HKEY_CURRENT_USER; the registry getters and setters append a Data subkey
		/// path to it.
		/// </summary>
		private string strRegPath          = @"Software\Relate Software\NorbeLor\";	
		private System.Windows.Forms.Label lbl_Staff;
		private System.Windows.Forms.ComboBox cmb_ReportStaffID;
		private System.Windows.Forms.ComboBox cmb_ReportStaff;
		private System.Windows.Forms.CheckBox chk_AllReportStaff;
		private System.Windows.Forms.Label lbl_ReportStaff;
		/// <summary>
		/// Set from the stored version in PopulateCombo and overwritten with the typed value in
		/// btn_ResetDB_Click.
		/// </summary>
		private double dblDBVersion				= 0.0;
	
		/// <summary>
		/// Building the form can show the change-database dialog, possibly several times, before
		/// the form itself appears.
		/// </summary>
		public frm_UserPreference()
		{
			InitializeComponent();
			// objStaff is always created inside ConnectToDatabase, but the lists are filled only
			// when a connection succeeded.
			if(ConnectToDatabase()) PopulateCombo();
		}
		
		#region PopulateCombo
		/// <summary>
		/// Needs objStaff.Connection set. Staff rows must carry Code, Name and ID columns.
		/// </summary>
		public void PopulateCombo()
		{
			DataTable dtStaff = new DataTable();
			string		strText;
			string		strValue;
				  
			cmb_Staff.Items.Clear();
			cmb_StaffID.Items.Clear();
			cmb_Staff.Text		= "";
			cmb_StaffID.Text	= "";

			int iRows			= 0;

			// A connection failure here is not caught, so it propagates to the caller, which is
			// the constructor when the form is opened.
			dtStaff				= objStaff.FetchGridData();
			iRows				= dtStaff.Rows.Count;
			
			if(iRows > 0)
			{
				for (int i = 0; i < iRows; i++)
				{
					// Display text and ID go in at the same index, so the hidden ID combo can
					// follow the visible one by SelectedIndex.
					strText		= dtStaff.Rows[i]["Code"].ToString() + "    " + dtStaff.Rows[i]["Name"].ToString();
					strValue	= dtStaff.Rows[i]["ID"].ToString();
					
					cmb_Staff.Items.Add(strText.Trim());
					cmb_ReportStaff.Items.Add(strText.Trim());
					cmb_StaffID.Items.Add(strValue);
					cmb_ReportStaffID.Items.Add(strValue);
				}
				// Setting SelectedIndex raises SelectedIndexChanged, which moves the hidden ID
				// combo to the matching row.
				cmb_Staff.SelectedIndex			= 0;
				cmb_ReportStaff.SelectedIndex	= 0;
			}
		
			// The version arrives as a string and is parsed below.
			string strDBVersion = objStaff.GetDBVersion();
			// If the stored version does not parse, dblDBVersion stays 0.0 and the loop below adds
			// no entries.
			try
			{
				dblDBVersion = Convert.ToDouble(strDBVersion);
			}
			catch{}

			// Lists versions from the current one downward in steps of 0.001, each padded or cut
			// to five characters. For example, 2 becomes "2.000" and 1.25 becomes "1.250". The
			// padding assumes a single integer digit.
			for(int n = (int)Math.Round(dblDBVersion * 1000); n > 1; n--)
			{
				// Dividing by 1000.0 avoids integer division, so n = 1250 gives 1.25 rather than
				// 1.
				strDBVersion = (n / 1000.0).ToString();
				if(strDBVersion.Length == 1) strDBVersion += ".000";
				if(strDBVersion.Length == 3) strDBVersion += "00";
				if(strDBVersion.Length == 4) strDBVersion += "0";
				// Cuts longer results to five characters, so 10.125 becomes "10.12".
				if(strDBVersion.Length > 5) strDBVersion = strDBVersion.Substring(0, 5);
				
				// Entries are added in descending order, so the first entry is the current version
				// and the last is 0.002, because the loop stops before n reaches 1.
				cmb_DBVersion.Items.Add(strDBVersion);
			}
			// Shows the unpadded value, so 1.2 displays as "1.2" rather than "1.200".
			cmb_DBVersion.Text  = dblDBVersion.ToString();
		}
		#endregion

		#region Dispose
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frm_UserPreference));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.cmb_StaffID = new System.Windows.Forms.ComboBox();
			this.cmb_Staff = new System.Windows.Forms.ComboBox();
			this.chk_AllStaff = new System.Windows.Forms.CheckBox();
			this.lbl_Staff = new System.Windows.Forms.Label();
			this.btn_ResetUI = new System.Windows.Forms.Button();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.cmb_DBVersion = new System.Windows.Forms.DomainUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.btn_ResetDB = new System.Windows.Forms.Button();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.cmb_ReportStaffID = new System.Windows.Forms.ComboBox();
			this.cmb_ReportStaff = new System.Windows.Forms.ComboBox();
			this.chk_AllReportStaff = new System.Windows.Forms.CheckBox();
			this.lbl_ReportStaff = new System.Windows.Forms.Label();
			this.btn_ResetRPT = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.cmb_StaffID);
			this.groupBox1.Controls.Add(this.cmb_Staff);
			this.groupBox1.Controls.Add(this.chk_AllStaff);
			this.groupBox1.Controls.Add(this.lbl_Staff);
			this.groupBox1.Controls.Add(this.btn_ResetUI);
			this.groupBox1.Location = new System.Drawing.Point(8, 5);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(392, 115);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "User Interface";
			// 
			// cmb_StaffID
			// 
			this.cmb_StaffID.Font = new System.Drawing.Font("Tahoma", 8F);
			this.cmb_StaffID.Location = new System.Drawing.Point(80, 64);
			this.cmb_StaffID.Name = "cmb_StaffID";
			this.cmb_StaffID.Size = new System.Drawing.Size(60, 21);
			this.cmb_StaffID.TabIndex = 3;
			this.cmb_StaffID.Visible = false;
			// 
			// cmb_Staff
			// 
			this.cmb_Staff.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmb_Staff.Font = new System.Drawing.Font("Tahoma", 8F);
			this.cmb_Staff.Location = new System.Drawing.Point(64, 30);
			this.cmb_Staff.Name = "cmb_Staff";
			this.cmb_Staff.Size = new System.Drawing.Size(235, 21);
			this.cmb_Staff.TabIndex = 0;
			this.cmb_Staff.SelectedIndexChanged += new System.EventHandler(this.cmb_Staff_SelectedIndexChanged);
			// 
			// chk_AllStaff
			// 
			this.chk_AllStaff.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chk_AllStaff.Location = new System.Drawing.Point(312, 28);
			this.chk_AllStaff.Name = "chk_AllStaff";
			this.chk_AllStaff.Size = new System.Drawing.Size(72, 24);
			this.chk_AllStaff.TabIndex = 1;
			this.chk_AllStaff.Text = "All Staff";
			this.chk_AllStaff.CheckedChanged += new System.EventHandler(this.chk_AllStaff_CheckedChanged);
			// 
			// lbl_Staff
			// 
			this.lbl_Staff.AutoSize = true;
			this.lbl_Staff.Location = new System.Drawing.Point(16, 32);
			this.lbl_Staff.Name = "lbl_Staff";
			this.lbl_Staff.Size = new System.Drawing.Size(31, 13);
			this.lbl_Staff.TabIndex = 4;
			this.lbl_Staff.Text = "Staff";
			// 
			// btn_ResetUI
			// 
			this.btn_ResetUI.Location = new System.Drawing.Point(256, 70);
			this.btn_ResetUI.Name = "btn_ResetUI";
			this.btn_ResetUI.Size = new System.Drawing.Size(120, 30);
			this.btn_ResetUI.TabIndex = 2;
			this.btn_ResetUI.Text = "Reset &User Interface";
			this.btn_ResetUI.Click += new System.EventHandler(this.btn_ResetUI_Click);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.cmb_DBVersion);
			this.groupBox2.Controls.Add(this.label1);
			this.groupBox2.Controls.Add(this.btn_ResetDB);
			this.groupBox2.Location = new System.Drawing.Point(9, 249);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(392, 80);
			this.groupBox2.TabIndex = 2;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Database Version";
			// 
			// cmb_DBVersion
			// 
			this.cmb_DBVersion.InterceptArrowKeys = false;
			this.cmb_DBVersion.Location = new System.Drawing.Point(64, 30);
			this.cmb_DBVersion.Name = "cmb_DBVersion";
			this.cmb_DBVersion.Size = new System.Drawing.Size(72, 21);
			this.cmb_DBVersion.TabIndex = 0;
			this.cmb_DBVersion.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(11, 32);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(42, 13);
			this.label1.TabIndex = 2;
			this.label1.Text = "Version";
			// 
			// btn_ResetDB
			// 
			this.btn_ResetDB.Location = new System.Drawing.Point(256, 25);
			this.btn_ResetDB.Name = "btn_ResetDB";
			this.btn_ResetDB.Size = new System.Drawing.Size(120, 30);
			this.btn_ResetDB.TabIndex = 1;
			this.btn_ResetDB.Text = "Update &DB Version";
			this.btn_ResetDB.Click += new System.EventHandler(this.btn_ResetDB_Click);
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.cmb_ReportStaffID);
			this.groupBox3.Controls.Add(this.cmb_ReportStaff);
			this.groupBox3.Controls.Add(this.chk_AllReportStaff);
			this.groupBox3.Controls.Add(this.lbl_ReportStaff);
			this.groupBox3.Controls.Add(this.btn_ResetRPT);
			this.groupBox3.Location = new System.Drawing.Point(9, 127);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(392, 115);
			this.groupBox3.TabIndex = 1;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Report Settings";
			// 
			// cmb_ReportStaffID
			// 
			this.cmb_ReportStaffID.Font = new System.Drawing.Font("Tahoma", 8F);
			this.cmb_ReportStaffID.Location = new System.Drawing.Point(76, 65);
			this.cmb_ReportStaffID.Name = "cmb_ReportStaffID";
			this.cmb_ReportStaffID.Size = new System.Drawing.Size(60, 21);
			this.cmb_ReportStaffID.TabIndex = 3;
			this.cmb_ReportStaffID.Visible = false;
			// 
			// cmb_ReportStaff
			// 
			this.cmb_ReportStaff.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmb_ReportStaff.Font = new System.Drawing.Font("Tahoma", 8F);
			this.cmb_ReportStaff.Location = new System.Drawing.Point(60, 31);
			this.cmb_ReportStaff.Name = "cmb_ReportStaff";
			this.cmb_ReportStaff.Size = new System.Drawing.Size(235, 21);
			this.cmb_ReportStaff.TabIndex = 0;
			this.cmb_ReportStaff.SelectedIndexChanged += new System.EventHandler(this.cmb_ReportStaff_SelectedIndexChanged);
			// 
			// chk_AllReportStaff
			// 
			this.chk_AllReportStaff.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chk_AllReportStaff.Location = new System.Drawing.Point(308, 29);
			this.chk_AllReportStaff.Name = "chk_AllReportStaff";
			this.chk_AllReportStaff.Size = new System.Drawing.Size(72, 24);
			this.chk_AllReportStaff.TabIndex = 1;
			this.chk_AllReportStaff.Text = "All Staff";
			this.chk_AllReportStaff.CheckedChanged += new System.EventHandler(this.chk_AllReportStaff_CheckedChanged);
			// 
			// lbl_ReportStaff
			// 
			this.lbl_ReportStaff.AutoSize = true;
			this.lbl_ReportStaff.Location = new System.Drawing.Point(12, 33);
			this.lbl_ReportStaff.Name = "lbl_ReportStaff";
			this.lbl_ReportStaff.Size = new System.Drawing.Size(31, 13);
			this.lbl_ReportStaff.TabIndex = 4;
			this.lbl_ReportStaff.Text = "Staff";
			// 
			// btn_ResetRPT
			// 
			this.btn_ResetRPT.Location = new System.Drawing.Point(256, 70);
			this.btn_ResetRPT.Name = "btn_ResetRPT";
			this.btn_ResetRPT.Size = new System.Drawing.Size(120, 30);
			this.btn_ResetRPT.TabIndex = 2;
			this.btn_ResetRPT.Text = "Reset &Report Setting";
			this.btn_ResetRPT.Click += new System.EventHandler(this.btn_ResetRPT_Click);
			// 
			// frm_UserPreference
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(410, 343);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frm_UserPreference";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "User Preference";
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		#region GetDatabaseName
		/// <summary>
		/// Each setting lives in its own subkey under Data and returns "" when that subkey is
		/// absent. A missing value inside an existing subkey throws, and ConnectToDatabase catches
		/// that and uses its default.
		/// </summary>
		private string GetDatabaseName()
		{
			RegistryKey  hkcu  = Registry.CurrentUser;
			RegistryKey  rp    = hkcu.OpenSubKey(strRegPath + "\\Data\\DatabaseName");

			if(rp != null)
			{
				return rp.GetValue("DatabaseName").ToString();
			}
			return "";
		}
		#endregion
		
		#region GetServerName
		/// <summary>
		/// Works the same way as GetDatabaseName, reading the ServerName value from the ServerName
		/// subkey.
		/// </summary>
		private string GetServerName()
		{
			RegistryKey  hkcu  = Registry.CurrentUser;
			RegistryKey  rp    = hkcu.OpenSubKey(strRegPath + "\\Data\\ServerName");

			if(rp != null)
			{
				return rp.GetValue("ServerName").ToString();
			}
			return "";
		}
		#endregion

		#region SetDatbaseName
		/// <summary>
		/// CreateSubKey opens the subkey or creates it if absent, so this works on a first run.
		/// </summary>
		private void SetDatabaseName(string strDatabaseName)
		{
			RegistryKey hkcu  = Registry.CurrentUser;
			RegistryKey rp    = hkcu.CreateSubKey(strRegPath + "\\Data\\DatabaseName");

			rp.SetValue("DatabaseName", strDatabaseName);
		}
		#endregion
		
		#region SetServerName
		/// <summary>
		/// Works the same way as SetDatabaseName, writing under the ServerName subkey.
		/// </summary>
		private void SetServerName(string strServerName)
		{
			RegistryKey hkcu  = Registry.CurrentUser;
			RegistryKey rp    = hkcu.CreateSubKey(strRegPath + "\\Data\\ServerName");

			rp.SetValue("ServerName", strServerName);
		}
		#endregion

		#region ConnectToDatabase()
		/// <summary>
		/// Each setting is read in its own try block, so one failing read falls back to its default
		/// without stopping the others. The connection is opened and closed once as a test and then
		/// handed, closed, to objStaff.
		/// </summary>
		private bool ConnectToDatabase()
		{
			String strConScb;
			String strServer;
			String strDatabase;
			String strAuthenticationType;
			String strNetworkProtocol;
			String strDBUserName;
			String strDBPassword					= "";
			
			// A new Staff is created on every call, including each retry made through
			// ConnectAgain, so the previous instance is discarded.
			objStaff					= new Staff();
			try
			{
				strServer				= GetServerName();
				// An empty name or one made only of spaces falls back to the local default server.
				if(strServer.Trim() == "")strServer = "(local)";
			}
			catch 
			{
				strServer				= "(local)";
			}

			try
			{
				strDatabase				= GetDatabaseName();
				if(strDatabase.Trim() == "")strDatabase = "DRIVE"; 
			}
			catch
			{
				strDatabase				= "DRIVE";
			}

			try
			{
				strAuthenticationType	= RelateFunctions.GetDatabaseAuthenticationType();
			}
			catch
			{
				strAuthenticationType	= "Windows Authentication";
			}
			
			try
			{
				strNetworkProtocol		= RelateFunctions.GetNetworkProtocol();
			}
			catch
			{
				strNetworkProtocol		= "";
			}
			
			try
			{
				strDBUserName			= RelateFunctions.GetDatabaseUserName();
			}
			catch
			{
				strDBUserName			= "";
			}
			
			try
			{
				// If reading the stored password or decrypting it fails, an empty password is
				// used.
				strDBPassword			= EncryptionHelper.Decrypt(RelateFunctions.GetDatabasePassword());
			}
			catch
			{
				strDBPassword			= "";
			}

			try
			{
				try
				{
					// Only the exact text "Windows Authentication" selects a trusted connection;
					// any other value uses the SQL login. Any protocol other than "Named Pipes",
					// including empty, uses TCP/IP (no Net keyword: Mono refuses it, TCP is the default).
					if(strAuthenticationType == "Windows Authentication")
					{
						if(strNetworkProtocol == "Named Pipes") 
							strConScb		= "Server = " + strServer + "; Database = " + strDatabase + "; Trusted_Connection = True; Net = dbnmpntw;";
						else
							strConScb		= "Server = " + strServer + "; Database = " + strDatabase + "; Trusted_Connection = True;";
					}
					else
					{
						if(strNetworkProtocol == "Named Pipes") 
							strConScb		= "Server = " + strServer + "; Database = " + strDatabase + "; User ID = " + strDBUserName + "; Password = " + strDBPassword + "; Trusted_Connection = False; PersistSecurityInfo = True; Net = dbnmpntw;";
						else
							strConScb		= "Server = " + strServer + "; Database = " + strDatabase + "; User ID = " + strDBUserName + "; Password = " + strDBPassword + "; Trusted_Connection = False; PersistSecurityInfo = True;";					
					}

					// For example, with the defaults "(local)" and "DRIVE", Windows authentication
					// and no Named Pipes, the string is "Server = (local); Database = DRIVE;
					// Trusted_Connection = True;".
					SqlConnection pconScb    = new SqlConnection(strConScb);

					pconScb.Open();
					pconScb.Close();

					// The connection is stored closed after the test.
					objStaff.Connection		= pconScb;
				}
				catch 
				{
					// A failed test opens the change-database dialog and retries from the start.
					return ConnectAgain();
				}
			}
			catch
			{
				// Reached only when ConnectAgain itself throws. Failures while building or opening
				// the connection are handled by the inner catch.
				return false;
			}
			
			return true;
		}
		#endregion
		
		#region ConnectAgain
		/// <summary>
		/// On OK this calls ConnectToDatabase again, which can show this dialog again. The cycle
		/// ends only on a successful connection or Cancel.
		/// </summary>
		private bool ConnectAgain()
		{
			// The dialog is disposed on both branches. A retry reads all of its settings afresh
			// from the start.
			frm_ChangeDatabase	objChangeDatabase = new frm_ChangeDatabase();
			if (objChangeDatabase.ShowDialog() == DialogResult.OK)
			{
				objChangeDatabase.Dispose();
				// Each retry adds another level of recursion until a connection succeeds or the
				// user cancels.
				return ConnectToDatabase();
			}
			else
			{
				objChangeDatabase.Dispose();
				return false;
			}
		}
		#endregion

		#region cmb_Staff_SelectedIndexChanged
		private void cmb_Staff_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Works only because both combos were filled in the same order, so equal indexes name
			// the same staff member.
			cmb_StaffID.SelectedIndex = cmb_Staff.SelectedIndex;
		}
		#endregion
		
		#region chk_AllStaff_CheckedChanged
		private void chk_AllStaff_CheckedChanged(object sender, System.EventArgs e)
		{
			// Only the visible combo is disabled; its selection and the hidden ID remain and are
			// still checked by the reset handler.
			cmb_Staff.Enabled = !chk_AllStaff.Checked;
		}
		#endregion
				
		#region cmb_ReportStaff_SelectedIndexChanged
		private void cmb_ReportStaff_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			cmb_ReportStaffID.SelectedIndex = cmb_ReportStaff.SelectedIndex;
		}
		#endregion
		
		#region chk_AllReportStaff_CheckedChanged
		private void chk_AllReportStaff_CheckedChanged(object sender, System.EventArgs e)
		{
			cmb_ReportStaff.Enabled = !chk_AllReportStaff.Checked;
		}	
		#endregion
		
		#region btn_ResetUI_Click
		/// <summary>
		/// Resets the user-interface settings of either the selected staff member or all staff,
		/// after the user confirms.
		/// </summary>
		private void btn_ResetUI_Click(object sender, System.EventArgs e)
		{
			// These checks also apply when All Staff is ticked, so with empty lists neither reset
			// does anything.
			if(cmb_Staff.Text.Trim().Length == 0)return;
			if(cmb_StaffID.Text.Trim().Length == 0)return;

			if(chk_AllStaff.Checked == true)
			{
				if(RelateMessage.MsgResetUI("reset all staff user interface settings") == true)
				{
					// 0 is passed for the all-staff case. A false return shows ErrorMsg, and an
					// exception is swallowed with no message.
					try{
						if(objStaff.ResetAllUISettings(0) == false)
							RelateMessage.MsgInformation(objStaff.ErrorMsg);
					}
					catch{}
				}
			}
			else
			{
				if(RelateMessage.MsgResetUI("reset " + RelateFunctions.GetNameOnly(cmb_Staff.Text) + "'s user interface settings") == true)
				{
					try{
						// The ID comes from the hidden combo's text. If that text is not a whole
						// number, Convert.ToInt32 throws and the catch hides it.
						if(objStaff.ResetAllUISettings(Convert.ToInt32(cmb_StaffID.Text)) == false)
							RelateMessage.MsgInformation(objStaff.ErrorMsg);
					}
					catch{}
				}
			}
		
		}
		#endregion
		
		#region btn_ResetRPT_Click
		/// <summary>
		/// Follows the same steps as btn_ResetUI_Click, but uses the report combos and
		/// ResetReportSettings.
		/// </summary>
		private void btn_ResetRPT_Click(object sender, System.EventArgs e)
		{
			if(cmb_ReportStaff.Text.Trim().Length == 0)return;
			if(cmb_ReportStaffID.Text.Trim().Length == 0)return;

			if(chk_AllReportStaff.Checked == true)
			{
				if(RelateMessage.MsgResetUI("reset all staff report settings") == true)
				{
					try{
						if(objStaff.ResetReportSettings(0) == false)
							RelateMessage.MsgInformation(objStaff.ErrorMsg);
					}
					catch{}
				}
			}
			else
			{
				if(RelateMessage.MsgResetUI("reset " + RelateFunctions.GetNameOnly(cmb_ReportStaff.Text) + "'s report settings") == true)
				{
					try{
						// Unlike the user-interface path, this also stores the ID in objStaff.ID
						// before passing it.
						objStaff.ID	= Convert.ToInt32(cmb_ReportStaffID.Text);
						if(objStaff.ResetReportSettings(objStaff.ID) == false)
						RelateMessage.MsgInformation(objStaff.ErrorMsg);
					}
					catch{}
				}
			}
		}		
		#endregion

		/// <summary>
		/// Checks the typed version in three steps, stopping at the first that fails: length, then
		/// parsing, then range. Each failure shows the same message and puts focus back on the
		/// version box.
		/// </summary>
		private void btn_ResetDB_Click(object sender, System.EventArgs e)
		{
			// Five characters allows forms such as "1.250" or "10.00".
			if(cmb_DBVersion.Text.Trim().Length > 5)
			{
				RelateMessage.MsgInvalid("Database Version");
				RelateFunctions.SetFocus(cmb_DBVersion);
				return;
			}
			try
			{
				// The field takes the typed value before the range check and the confirmation
				// prompt, so a rejected or cancelled value stays in it.
				dblDBVersion = Convert.ToDouble(cmb_DBVersion.Text);
			}
			catch
			{
				RelateMessage.MsgInvalid("Database Version");
				RelateFunctions.SetFocus(cmb_DBVersion);
				return;
			}
			
			// The bound is inclusive, so 10.0 is accepted.
			if(dblDBVersion > 10.0)
			{
				RelateMessage.MsgInvalid("Database Version");
				RelateFunctions.SetFocus(cmb_DBVersion);
				return;
			}
			
			// The Staff call runs only when the confirmation returns true, and a false result from
			// it shows ErrorMsg.
			if(RelateMessage.MsgResetUI("update Database Version of this application") == true)
			{
				try{
					// The text is sent exactly as typed, not reformatted, so "1.2" is stored as
					// "1.2".
					if(objStaff.ResetDBVersion(cmb_DBVersion.Text) == false)
						RelateMessage.MsgInformation(objStaff.ErrorMsg);
				}
				catch{}
			}
		}
		
	}
}
