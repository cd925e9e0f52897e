/*
 * Shows the current user locks in a grid and lets the user remove one lock, remove all locks, or
 * change the administration password. The constructor creates the lock, access group, staff and
 * mail-check objects, then calls ConnectToDatabase. That method builds a connection string from
 * saved settings, falling back to defaults, and hands one shared SqlConnection to every object.
 * GetData fills the grid only after a successful connection. When connecting fails, ConnectAgain
 * shows a database settings dialog and retries until a connection opens or the dialog is
 * cancelled.
 */
using System;
using System.Data;
using System.Drawing;
using System.Data.SqlClient;
using System.Windows.Forms;
using Microsoft.Win32;

namespace RelateAdmin
{
	public class frm_UserAdmin :  System.Windows.Forms.Form
	{
		/// <summary>
		/// Builds the layout; the grid columns bind by DataPropertyName to UserName, MachineName,
		/// ActivityDesc and LockItem, and the hidden LockItem column is still read when a lock is
		/// deleted.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frm_UserAdmin));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.btn_DeleteAll = new System.Windows.Forms.Button();
			this.gridView1 = new System.Windows.Forms.DataGridView();
			this.colUserName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colMachineName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colActivityDesc = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colLockItem = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.btn_Refresh = new System.Windows.Forms.Button();
			this.btn_Delete = new System.Windows.Forms.Button();
			this.gbx_Adminpass = new System.Windows.Forms.GroupBox();
			this.btn_ChangePassword = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
			this.gbx_Adminpass.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.btn_DeleteAll);
			this.groupBox1.Controls.Add(this.gridView1);
			this.groupBox1.Controls.Add(this.btn_Refresh);
			this.groupBox1.Controls.Add(this.btn_Delete);
			this.groupBox1.Location = new System.Drawing.Point(8, 5);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(432, 344);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "User Activity";
			// 
			// btn_DeleteAll
			// 
			this.btn_DeleteAll.Location = new System.Drawing.Point(265, 310);
			this.btn_DeleteAll.Name = "btn_DeleteAll";
			this.btn_DeleteAll.Size = new System.Drawing.Size(75, 25);
			this.btn_DeleteAll.TabIndex = 2;
			this.btn_DeleteAll.Text = "Delete &All";
			this.btn_DeleteAll.Click += new System.EventHandler(this.btn_DeleteAll_Click);
			// 
			// gridView1
			// 
			this.gridView1.AllowUserToAddRows = false;
			this.gridView1.AllowUserToDeleteRows = false;
			this.gridView1.AllowUserToOrderColumns = true;
			this.gridView1.AllowUserToResizeColumns = false;
			this.gridView1.AllowUserToResizeRows = false;
			this.gridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colUserName,
            this.colMachineName,
            this.colActivityDesc,
            this.colLockItem});
			this.gridView1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gridView1.Location = new System.Drawing.Point(15, 21);
			this.gridView1.MultiSelect = false;
			this.gridView1.Name = "gridView1";
			this.gridView1.ReadOnly = true;
			this.gridView1.RowHeadersVisible = false;
			this.gridView1.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.gridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.gridView1.Size = new System.Drawing.Size(403, 281);
			this.gridView1.TabIndex = 0;
			// 
			// colUserName
			// 
			this.colUserName.DataPropertyName = "UserName";
			this.colUserName.HeaderText = "User Name";
			this.colUserName.Name = "colUserName";
			this.colUserName.ReadOnly = true;
			this.colUserName.Width = 150;
			// 
			// colMachineName
			// 
			this.colMachineName.DataPropertyName = "MachineName";
			this.colMachineName.HeaderText = "Machine Name";
			this.colMachineName.Name = "colMachineName";
			this.colMachineName.ReadOnly = true;
			// 
			// colActivityDesc
			// 
			this.colActivityDesc.DataPropertyName = "ActivityDesc";
			this.colActivityDesc.HeaderText = "Activity";
			this.colActivityDesc.Name = "colActivityDesc";
			this.colActivityDesc.ReadOnly = true;
			this.colActivityDesc.Width = 149;
			// 
			// colLockItem
			// 
			this.colLockItem.DataPropertyName = "LockItem";
			this.colLockItem.HeaderText = "LockItem";
			this.colLockItem.Name = "colLockItem";
			this.colLockItem.ReadOnly = true;
			this.colLockItem.Visible = false;
			// 
			// btn_Refresh
			// 
			this.btn_Refresh.Location = new System.Drawing.Point(345, 310);
			this.btn_Refresh.Name = "btn_Refresh";
			this.btn_Refresh.Size = new System.Drawing.Size(75, 25);
			this.btn_Refresh.TabIndex = 3;
			this.btn_Refresh.Text = "&Refresh";
			this.btn_Refresh.Click += new System.EventHandler(this.btn_Refresh_Click);
			// 
			// btn_Delete
			// 
			this.btn_Delete.Location = new System.Drawing.Point(185, 310);
			this.btn_Delete.Name = "btn_Delete";
			this.btn_Delete.Size = new System.Drawing.Size(75, 25);
			this.btn_Delete.TabIndex = 1;
			this.btn_Delete.Text = "&Delete";
			this.btn_Delete.Click += new System.EventHandler(this.btn_Delete_Click);
			// 
			// gbx_Adminpass
			// 
			this.gbx_Adminpass.Controls.Add(this.btn_ChangePassword);
			this.gbx_Adminpass.Location = new System.Drawing.Point(8, 361);
			this.gbx_Adminpass.Name = "gbx_Adminpass";
			this.gbx_Adminpass.Size = new System.Drawing.Size(432, 55);
			this.gbx_Adminpass.TabIndex = 11;
			this.gbx_Adminpass.TabStop = false;
			this.gbx_Adminpass.Text = "Administration Password";
			// 
			// btn_ChangePassword
			// 
			this.btn_ChangePassword.Location = new System.Drawing.Point(315, 16);
			this.btn_ChangePassword.Name = "btn_ChangePassword";
			this.btn_ChangePassword.Size = new System.Drawing.Size(105, 25);
			this.btn_ChangePassword.TabIndex = 11;
			this.btn_ChangePassword.Text = "Change &Password";
			this.btn_ChangePassword.Click += new System.EventHandler(this.btn_ChangePassword_Click);
			// 
			// frm_UserAdmin
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(450, 423);
			this.Controls.Add(this.gbx_Adminpass);
			this.Controls.Add(this.groupBox1);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frm_UserAdmin";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "User Administration";
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
			this.gbx_Adminpass.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#region Variable Declaration
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Replaced by the table each GetData call returns, and emptied in place when all locks are
		/// deleted.
		/// </summary>
		private System.Data.DataTable dtSet = new DataTable();
		
		private UserLock objUserLock;
		private AccessGroup objAccessGroup;
		private Staff objStaff;
		private MailCheckInfo objMailCheckInfo;
		
		/// <summary>
		/// Base registry path under the current user; the getters and setters append one subkey for
		/// each stored value.
		/// </summary>
		private string strRegPath = @"Software\Relate Software\NorbeLor\";
		

		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button btn_DeleteAll;		
		public System.Windows.Forms.DataGridView gridView1;
		private System.Windows.Forms.DataGridViewTextBoxColumn colLockItem;
		private System.Windows.Forms.DataGridViewTextBoxColumn colUserName;
		private System.Windows.Forms.DataGridViewTextBoxColumn colMachineName;
		private System.Windows.Forms.DataGridViewTextBoxColumn colActivityDesc;
		private System.Windows.Forms.Button btn_Refresh;
		private System.Windows.Forms.Button btn_Delete;
		private System.Windows.Forms.GroupBox gbx_Adminpass;
			private System.Windows.Forms.Button btn_ChangePassword;

		#endregion
	
		#region Constructor and Destructor

		public frm_UserAdmin()
		{
			InitializeComponent();
			
			objUserLock = new UserLock();
			objAccessGroup = new AccessGroup();
			objStaff  = new Staff();
			objMailCheckInfo = new MailCheckInfo();

			if (ConnectToDatabase())
				GetData();
		}
		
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

		
		#region Normal Methods
		/// <summary>
		/// Any exception while loading is reported with the lock object's last error message, and
		/// false is returned.
		/// </summary>
		private bool GetData()
		{
			try
			{
				dtSet.Rows.Clear();
				dtSet = objUserLock.FetchGridData();
				gridView1.DataSource = dtSet;
				return true;
			}
			catch
			{
				RelateMessage.MsgInformation(objUserLock.ErrorMsg);
				return false;
			}
		}
		
		/// <summary>
		/// Returns an empty string when the key is missing; if the key exists but lacks the value,
		/// GetValue gives null and ToString throws, which ConnectToDatabase catches and replaces
		/// with its default.
		/// </summary>
		private string GetDatabaseName()
		{
			RegistryKey root = Registry.CurrentUser;
			
			RegistryKey keyData = root.OpenSubKey(strRegPath + @"\Data\DatabaseName");
			
			if (keyData != null)
			{
				return keyData.GetValue("DatabaseName").ToString();
			}
			else
			{
				return "";
			}
		}

		private string GetServerName()
		{
			RegistryKey root = Registry.CurrentUser;
			
			RegistryKey keyData = root.OpenSubKey(strRegPath + @"\Data\ServerName");
			
			if (keyData != null)
			{
				return keyData.GetValue("ServerName").ToString();
			}
			else
			{
				return "";
			}
		}
		
		/// <summary>
		/// CreateSubKey opens the key for writing, creating it first if it does not exist.
		/// </summary>
		private void SetDatabaseName(string strDatabaseName)
		{
			RegistryKey root = Registry.CurrentUser;
			
			RegistryKey keyData = root.CreateSubKey(strRegPath + @"\Data\DatabaseName");
			
			keyData.SetValue("DatabaseName", strDatabaseName);
		}

		private void SetServerName(string strServerName)
		{
			RegistryKey root = Registry.CurrentUser;
			
			RegistryKey keyData = root.CreateSubKey(strRegPath + @"\Data\ServerName");
			
			keyData.SetValue("ServerName", strServerName);
		}

		/// <summary>
		/// Each setting is read in its own try block, so one failing read falls back alone: the
		/// server becomes "(local)", the database a fixed default name, authentication Windows, and
		/// protocol, user and password empty.
		/// </summary>
		private bool ConnectToDatabase()
		{
			string strConnection, strServer, strDatabase, strUserName;
			string strPassword = "";

			string strAuthenticationType;
			string strNetworkProtocol;
			
			try
			{
				strServer = GetServerName();
				if (strServer.Trim() == "")
					strServer = "(local)";
			}
			catch 
			{
				strServer = "(local)";
			}
			
			try
			{
				strDatabase = GetDatabaseName();
				if (strDatabase.Trim() == "")
					strDatabase = "DRIVE";
			}
			catch
			{
				strDatabase = "DRIVE";
			}

			try
			{
				strAuthenticationType = RelateFunctions.GetDatabaseAuthenticationType();
			}
			catch
			{
				strAuthenticationType = "Windows Authentication";
			}
			
			try
			{
				strNetworkProtocol = RelateFunctions.GetNetworkProtocol();
			}
			catch
			{
				strNetworkProtocol = "";
			}

			try
			{
				strUserName = RelateFunctions.GetDatabaseUserName();
			}
			catch
			{
				strUserName = "";
			}

			try
			{
				strPassword = EncryptionHelper.Decrypt(RelateFunctions.GetDatabasePassword());
			}
			catch
			{
				strPassword = "";
			}

			try
			{
				try
				{ 
					if (strAuthenticationType == "Windows Authentication")
					{
						// "Named Pipes" selects dbnmpntw. Any other value, including empty,
						// leaves Net out, which selects TCP/IP.
						if (strNetworkProtocol == "Named Pipes")
							strConnection = "Server = " + strServer + "; Database = " + strDatabase + "; Trusted_Connection = True; Net = dbnmpntw;";
						else
							strConnection = "Server = " + strServer + "; Database = " + strDatabase + "; Trusted_Connection = True;";
					}
					else
					{
						if (strNetworkProtocol == "Named Pipes")
							strConnection = "Server = " + strServer + "; Database = " + strDatabase + "; User ID = " + strUserName + "; Password = " + strPassword  + "; Trusted_Connection = False; PersistSecurityInfo = True; Net = dbnmpntw;";
						else
							strConnection = "Server = " + strServer + "; Database = " + strDatabase + "; User ID = " + strUserName + "; Password = " + strPassword  + "; Trusted_Connection = False; PersistSecurityInfo = True;";
					}

					// The connection is opened and closed once only to test the settings; every
					// object then receives the same instance, so one object's Close also closes it
					// for the others.
					SqlConnection sqlConn = new SqlConnection(strConnection);
					sqlConn.Open();
					sqlConn.Close();
					objUserLock.Connection = sqlConn;
					objAccessGroup.Connection = sqlConn;
					objStaff.Connection = sqlConn;

					objMailCheckInfo.Connection = sqlConn;

				}
				catch
				{
					// Any failure while building or test-opening goes to ConnectAgain, which calls
					// back into this method, so the loop ends only on success or when the dialog
					// is cancelled.
					return ConnectAgain();
				}
			}
			catch
			{
				return false;
			}

			return true;
		}

		private bool ConnectAgain()
		{
			frm_ChangeDatabase frmChangeDatabase = new frm_ChangeDatabase();

			if (frmChangeDatabase.ShowDialog() == DialogResult.OK)
			{
				frmChangeDatabase.Dispose();
				return ConnectToDatabase();
			}
			else
			{
				frmChangeDatabase.Dispose();
				return false;
			}
		}
		#endregion

		#region Udf
		/// <summary>
		/// Acts only when exactly one row is selected and the user confirms. The hidden lock item
		/// and machine name identify the lock, and after the refresh the cursor returns to the same
		/// row index; the empty catch ignores an index now past the end, as after deleting the last
		/// row.
		/// </summary>
		public void DeleteUserLock()
		{
			if (gridView1.CurrentCell == null)
				return;

			int iRowIndex = gridView1.CurrentCell.RowIndex;
			
			string strLockItem = "";
			string strMachineName = "";

			foreach (DataGridViewRow row in gridView1.SelectedRows)
			{
				if (gridView1.SelectedRows.Count == 1)
				{
					if (RelateMessage.MsgDelete("User Lock"))
					{
						strLockItem = row.Cells["colLockItem"].Value.ToString();
						strMachineName = row.Cells["colMachineName"].Value.ToString();
					
						if (objUserLock.DeleteData(strMachineName, strLockItem))
						{
							GetData();
					
							try
							{
								gridView1.CurrentCell = gridView1[0, iRowIndex];
							}
							catch{}
						}
						else
						{
							RelateMessage.MsgInformation(objUserLock.ErrorMsg);
						}
					}
				}
			}
		}

		/// <summary>
		/// Needs a current row, so nothing happens on an empty grid; after the lock table is reset
		/// the local rows are cleared instead of fetched again.
		/// </summary>
		public void DeleteAllUserLock()
		{
			if (gridView1.CurrentCell == null)
				return;

			int iRowIndex = gridView1.CurrentCell.RowIndex;
			
			if (iRowIndex < 0)
				return;
			
			
			if (RelateMessage.MsgDelete("All User Lock"))
			{
				if(objUserLock.InitializeLockTable())
				{
					dtSet.Rows.Clear();
					gridView1.DataSource = dtSet;
				}
				else
				{
					RelateMessage.MsgInformation(objUserLock.ErrorMsg);
				}
			}
		}

		
		private void SelectRow(int iID)
		{
			int iRow = 0;
			int iControlRowCount = gridView1.RowCount;

			while(iRow < iControlRowCount)
			{
				iRow++;
			}
		}
		#endregion

		#region Control Event
		private void btn_Cancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void btn_Refresh_Click(object sender, System.EventArgs e)
		{
			GetData();
		}

		private void btn_Delete_Click(object sender, System.EventArgs e)
		{
			DeleteUserLock();
		}

		private void btn_DeleteAll_Click(object sender, System.EventArgs e)
		{
			DeleteAllUserLock();
		}

		/// <summary>
		/// The existing settings are fetched first, and a failed fetch shows the error without
		/// opening the dialog. After OK, the new password is updated when a record exists and
		/// inserted otherwise.
		/// </summary>
		private void btn_ChangePassword_Click(object sender, EventArgs e)
		{
			if (objMailCheckInfo.FetchData())
			{
				frm_ChangePasswordDlg frmChangePasswordDlg = new frm_ChangePasswordDlg(objMailCheckInfo.AdminPassword);
				
				if (frmChangePasswordDlg.ShowDialog() == DialogResult.OK)
				{
					objMailCheckInfo.AdminPassword = frmChangePasswordDlg.Password;
					
					if (objMailCheckInfo.RecordCount() > 0)
					{
						if (!objMailCheckInfo.UpdateData())
							RelateMessage.MsgInformation(objMailCheckInfo.ErrorMsg);
					}
					else
					{
						if (!objMailCheckInfo.InsertData())
							RelateMessage.MsgInformation(objMailCheckInfo.ErrorMsg);
					}
				}

				frmChangePasswordDlg.Dispose();
			}
			else
				RelateMessage.MsgInformation(objMailCheckInfo.ErrorMsg);
		}
		#endregion
		
	}
}
