/*
 * Loads the stored connection settings into the dialog, lets the user edit them, and writes them
 * back through RelateFunctions once IsValidData passes. Every connection string is built by hand
 * from the current control values, with a Named Pipes variant that adds Net = dbnmpntw and a
 * TCP/IP variant without it. PopulateDatabase connects to master to fill the database list.
 * TestConnection opens the chosen database and reports the result. The authentication combo
 * decides whether the user name and password boxes are used at all, and the Load and
 * SelectedIndexChanged handlers keep those two boxes locked or unlocked to match.
 */
using System;
using Microsoft.Win32;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace RelateAdmin
{
	/// <summary>
	/// This is the connection settings dialog. OK, or Enter in the database box, stores every
	/// setting and closes with DialogResult.OK. Cancel stores nothing.
	/// </summary>
	public class frm_ChangeDatabase : System.Windows.Forms.Form
	{
		/// <summary>
		/// cmb_Database takes typed text as well as picks from the list that PopulateDatabase
		/// fills, so the stored name need not be one of the listed items.
		/// </summary>
		private System.Windows.Forms.Label lbl_Server;
		private System.Windows.Forms.Label lbl_Database;
		private System.Windows.Forms.Button btn_Cancel;
		private System.Windows.Forms.Button btn_Ok;
		private System.Windows.Forms.PictureBox pbx_Logo;
		private System.Windows.Forms.ComboBox cmb_Database;
		private System.Windows.Forms.ComboBox cmb_Authentication;
		private System.Windows.Forms.Label lbl_Authentication;
		private System.Windows.Forms.TextBox txt_Username;
		private System.Windows.Forms.Label lbl_Username;
		private System.Windows.Forms.TextBox txt_Password;
		private System.Windows.Forms.Label lbl_Password;
		private System.Windows.Forms.Button btn_Test;
		private System.Windows.Forms.ComboBox cmb_Protocol;
		private System.Windows.Forms.Label lbl_Protocol;
		private System.Windows.Forms.Button btn_PopulateDatabase;
		private System.Windows.Forms.TextBox txt_Server;

		/// <summary>
		/// components is disposed only on an explicit Dispose (disposing true), not from a
		/// finalizer.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Wires every event handler used below, so renaming a handler means changing its hookup
		/// here. Tab order runs server 0, database 1, authentication 2, user 3, password 4,
		/// protocol 5, OK and Cancel 6, Test 8. The "..." button has TabStop false, so Tab skips
		/// it.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frm_ChangeDatabase));
			this.lbl_Server = new System.Windows.Forms.Label();
			this.lbl_Database = new System.Windows.Forms.Label();
			this.btn_Cancel = new System.Windows.Forms.Button();
			this.btn_Ok = new System.Windows.Forms.Button();
			this.pbx_Logo = new System.Windows.Forms.PictureBox();
			this.txt_Server = new System.Windows.Forms.TextBox();
			this.cmb_Database = new System.Windows.Forms.ComboBox();
			this.cmb_Authentication = new System.Windows.Forms.ComboBox();
			this.lbl_Authentication = new System.Windows.Forms.Label();
			this.txt_Username = new System.Windows.Forms.TextBox();
			this.lbl_Username = new System.Windows.Forms.Label();
			this.txt_Password = new System.Windows.Forms.TextBox();
			this.lbl_Password = new System.Windows.Forms.Label();
			this.btn_Test = new System.Windows.Forms.Button();
			this.cmb_Protocol = new System.Windows.Forms.ComboBox();
			this.lbl_Protocol = new System.Windows.Forms.Label();
			this.btn_PopulateDatabase = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.pbx_Logo)).BeginInit();
			this.SuspendLayout();
			// 
			// lbl_Server
			// 
			this.lbl_Server.AutoSize = true;
			this.lbl_Server.Location = new System.Drawing.Point(132, 12);
			this.lbl_Server.Name = "lbl_Server";
			this.lbl_Server.Size = new System.Drawing.Size(69, 13);
			this.lbl_Server.TabIndex = 0;
			this.lbl_Server.Text = "Server Name";
			// 
			// lbl_Database
			// 
			this.lbl_Database.AutoSize = true;
			this.lbl_Database.Location = new System.Drawing.Point(132, 35);
			this.lbl_Database.Name = "lbl_Database";
			this.lbl_Database.Size = new System.Drawing.Size(83, 13);
			this.lbl_Database.TabIndex = 0;
			this.lbl_Database.Text = "Database Name";
			// 
			// btn_Cancel
			// 
			this.btn_Cancel.Location = new System.Drawing.Point(394, 166);
			this.btn_Cancel.Name = "btn_Cancel";
			this.btn_Cancel.Size = new System.Drawing.Size(72, 25);
			this.btn_Cancel.TabIndex = 6;
			this.btn_Cancel.Text = "&Cancel";
			this.btn_Cancel.Click += new System.EventHandler(this.btn_Cancel_Click);
			// 
			// btn_Ok
			// 
			this.btn_Ok.Location = new System.Drawing.Point(314, 166);
			this.btn_Ok.Name = "btn_Ok";
			this.btn_Ok.Size = new System.Drawing.Size(72, 25);
			this.btn_Ok.TabIndex = 6;
			this.btn_Ok.Text = "&OK";
			this.btn_Ok.Click += new System.EventHandler(this.btn_Ok_Click);
			// 
			// pbx_Logo
			// 
			this.pbx_Logo.Image = ((System.Drawing.Image)(resources.GetObject("pbx_Logo.Image")));
			this.pbx_Logo.Location = new System.Drawing.Point(5, 6);
			this.pbx_Logo.Name = "pbx_Logo";
			this.pbx_Logo.Size = new System.Drawing.Size(121, 127);
			this.pbx_Logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pbx_Logo.TabIndex = 6;
			this.pbx_Logo.TabStop = false;
			// 
			// txt_Server
			// 
			this.txt_Server.Location = new System.Drawing.Point(253, 8);
			this.txt_Server.MaxLength = 0;
			this.txt_Server.Name = "txt_Server";
			this.txt_Server.Size = new System.Drawing.Size(213, 21);
			this.txt_Server.TabIndex = 0;
			this.txt_Server.Leave += new System.EventHandler(this.txt_Server_Leave);
			// 
			// cmb_Database
			// 
			this.cmb_Database.ItemHeight = 13;
			this.cmb_Database.Location = new System.Drawing.Point(253, 33);
			this.cmb_Database.Name = "cmb_Database";
			this.cmb_Database.Size = new System.Drawing.Size(192, 21);
			this.cmb_Database.TabIndex = 1;
			this.cmb_Database.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cmb_Database_KeyDown);
			// 
			// cmb_Authentication
			// 
			this.cmb_Authentication.ItemHeight = 13;
			this.cmb_Authentication.Items.AddRange(new object[] {
            "Windows Authentication",
            "SQL Server Authentication"});
			this.cmb_Authentication.Location = new System.Drawing.Point(253, 58);
			this.cmb_Authentication.Name = "cmb_Authentication";
			this.cmb_Authentication.Size = new System.Drawing.Size(213, 21);
			this.cmb_Authentication.TabIndex = 2;
			this.cmb_Authentication.SelectedIndexChanged += new System.EventHandler(this.cmb_Authentication_SelectedIndexChanged);
			// 
			// lbl_Authentication
			// 
			this.lbl_Authentication.AutoSize = true;
			this.lbl_Authentication.Location = new System.Drawing.Point(132, 61);
			this.lbl_Authentication.Name = "lbl_Authentication";
			this.lbl_Authentication.Size = new System.Drawing.Size(77, 13);
			this.lbl_Authentication.TabIndex = 7;
			this.lbl_Authentication.Text = "Authentication";
			// 
			// txt_Username
			// 
			this.txt_Username.Location = new System.Drawing.Point(253, 84);
			this.txt_Username.MaxLength = 0;
			this.txt_Username.Name = "txt_Username";
			this.txt_Username.Size = new System.Drawing.Size(213, 21);
			this.txt_Username.TabIndex = 3;
			// 
			// lbl_Username
			// 
			this.lbl_Username.AutoSize = true;
			this.lbl_Username.Location = new System.Drawing.Point(132, 88);
			this.lbl_Username.Name = "lbl_Username";
			this.lbl_Username.Size = new System.Drawing.Size(59, 13);
			this.lbl_Username.TabIndex = 9;
			this.lbl_Username.Text = "User Name";
			// 
			// txt_Password
			// 
			this.txt_Password.Location = new System.Drawing.Point(253, 111);
			this.txt_Password.MaxLength = 0;
			this.txt_Password.Name = "txt_Password";
			this.txt_Password.PasswordChar = '*';
			this.txt_Password.Size = new System.Drawing.Size(213, 21);
			this.txt_Password.TabIndex = 4;
			// 
			// lbl_Password
			// 
			this.lbl_Password.AutoSize = true;
			this.lbl_Password.Location = new System.Drawing.Point(132, 114);
			this.lbl_Password.Name = "lbl_Password";
			this.lbl_Password.Size = new System.Drawing.Size(53, 13);
			this.lbl_Password.TabIndex = 11;
			this.lbl_Password.Text = "Password";
			// 
			// btn_Test
			// 
			this.btn_Test.Location = new System.Drawing.Point(5, 166);
			this.btn_Test.Name = "btn_Test";
			this.btn_Test.Size = new System.Drawing.Size(111, 25);
			this.btn_Test.TabIndex = 8;
			this.btn_Test.Text = "Test Connection";
			this.btn_Test.Click += new System.EventHandler(this.btn_Test_Click);
			// 
			// cmb_Protocol
			// 
			this.cmb_Protocol.Font = new System.Drawing.Font("Tahoma", 8F);
			this.cmb_Protocol.ItemHeight = 13;
			this.cmb_Protocol.Items.AddRange(new object[] {
            "Named Pipes",
            "TCP/IP"});
			this.cmb_Protocol.Location = new System.Drawing.Point(253, 137);
			this.cmb_Protocol.Name = "cmb_Protocol";
			this.cmb_Protocol.Size = new System.Drawing.Size(213, 21);
			this.cmb_Protocol.TabIndex = 5;
			// 
			// lbl_Protocol
			// 
			this.lbl_Protocol.AutoSize = true;
			this.lbl_Protocol.Location = new System.Drawing.Point(132, 140);
			this.lbl_Protocol.Name = "lbl_Protocol";
			this.lbl_Protocol.Size = new System.Drawing.Size(89, 13);
			this.lbl_Protocol.TabIndex = 14;
			this.lbl_Protocol.Text = "Network Protocol";
			// 
			// btn_PopulateDatabase
			// 
			this.btn_PopulateDatabase.Location = new System.Drawing.Point(447, 33);
			this.btn_PopulateDatabase.Name = "btn_PopulateDatabase";
			this.btn_PopulateDatabase.Size = new System.Drawing.Size(19, 17);
			this.btn_PopulateDatabase.TabIndex = 0;
			this.btn_PopulateDatabase.TabStop = false;
			this.btn_PopulateDatabase.Text = "...";
			this.btn_PopulateDatabase.Click += new System.EventHandler(this.btn_PopulateDatabase_Click);
			// 
			// frm_ChangeDatabase
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.BackColor = System.Drawing.SystemColors.Window;
			this.ClientSize = new System.Drawing.Size(479, 203);
			this.Controls.Add(this.btn_PopulateDatabase);
			this.Controls.Add(this.cmb_Protocol);
			this.Controls.Add(this.lbl_Protocol);
			this.Controls.Add(this.btn_Test);
			this.Controls.Add(this.txt_Password);
			this.Controls.Add(this.lbl_Password);
			this.Controls.Add(this.txt_Username);
			this.Controls.Add(this.lbl_Username);
			this.Controls.Add(this.cmb_Authentication);
			this.Controls.Add(this.lbl_Authentication);
			this.Controls.Add(this.cmb_Database);
			this.Controls.Add(this.txt_Server);
			this.Controls.Add(this.lbl_Database);
			this.Controls.Add(this.lbl_Server);
			this.Controls.Add(this.pbx_Logo);
			this.Controls.Add(this.btn_Cancel);
			this.Controls.Add(this.btn_Ok);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frm_ChangeDatabase";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Change Database";
			this.Load += new System.EventHandler(this.frm_ChangeDatabase_Load);
			((System.ComponentModel.ISupportInitialize)(this.pbx_Logo)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		/// <summary>
		/// InitializeComponent never assigns this, so it stays null and the check in Dispose skips
		/// it.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Only builds the controls; the stored settings are read later, in the Load handler.
		/// </summary>
		public frm_ChangeDatabase()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// The password is stored encrypted and is decrypted only for display. An empty
		/// authentication type falls back to Windows Authentication, and an empty protocol falls
		/// back to Named Pipes.
		/// </summary>
		private void frm_ChangeDatabase_Load(object sender, System.EventArgs e)
		{
			txt_Server.Text = RelateFunctions.GetServerName();
			cmb_Database.Text = RelateFunctions.GetDatabaseName();
			cmb_Authentication.Text = RelateFunctions.GetDatabaseAuthenticationType();
			txt_Username.Text = RelateFunctions.GetDatabaseUserName();
            // Decrypt reverses the Encrypt call used when the settings are stored, so both must
            // use the same scheme.
            txt_Password.Text = EncryptionHelper.Decrypt(RelateFunctions.GetDatabasePassword());
			cmb_Protocol.Text = RelateFunctions.GetNetworkProtocol();

			// Because of Trim, a stored value made only of spaces also gets the default.
			if (cmb_Authentication.Text.Trim()=="") cmb_Authentication.Text="Windows Authentication";
			if (cmb_Protocol.Text.Trim()=="") cmb_Protocol.Text="Named Pipes";

			// Windows Authentication sends no user name or password, so both boxes are cleared and
			// locked. The same rule is in cmb_Authentication_SelectedIndexChanged; change both
			// together.
			if (cmb_Authentication.Text.Trim()=="Windows Authentication")
			{
				txt_Username.Text="";
				txt_Password.Text="";
				txt_Username.Enabled=false;
				txt_Password.Enabled=false;
			}
			else
			{
	  			txt_Username.Enabled=true;
				txt_Password.Enabled=true;
			}


		}

		/// <summary>
		/// Checks the server, then the database, then the user name. The user name is checked only
		/// for SQL Server Authentication. The first failure prompts, focuses that field and returns
		/// false. An empty password is accepted.
		/// </summary>
		private bool IsValidData()
		{
			bool boolIsValid=true;

			if (txt_Server.Text.Trim().Length == 0)
			{
				RelateMessage.MsgEnter("Server Name");
				RelateFunctions.SetFocus(txt_Server);
				return false;
			}
			else if (cmb_Database.Text.Trim().Length == 0)
			{
				RelateMessage.MsgEnter("Database Name");
				RelateFunctions.SetFocus(cmb_Database);
				return false;
			}
			else
			{
				// The comparison is exact and untrimmed, so only this exact text triggers the
				// user-name check.
				if (cmb_Authentication.Text=="SQL Server Authentication")
				{
					if (txt_Username.Text.Trim()=="")
					{
						RelateMessage.MsgEnter("User Name");
						RelateFunctions.SetFocus(txt_Username);
						return false;
					}
				}

			}
			// Reached only when no check returned early, so the result here is true.
			return boolIsValid;

		}//IsValidData

		/// <summary>
		/// Values are trimmed before storing, and the password is encrypted before it is stored.
		/// Setting DialogResult closes the dialog.
		/// </summary>
		private void btn_Ok_Click(object sender, System.EventArgs e)
		{
			// On failure nothing is stored and the dialog stays open with focus on the bad field.
			if (IsValidData())
			{
				RelateFunctions.SetServerName(txt_Server.Text.Trim());
				RelateFunctions.SetDatabaseName(cmb_Database.Text.Trim());
				RelateFunctions.SetDatabaseAuthenticationType(cmb_Authentication.Text.Trim());
				RelateFunctions.SetDatabaseUserName(txt_Username.Text.Trim());
				// Trimming before encryption means leading or trailing spaces in a password are
				// not kept.
				RelateFunctions.SetDatabasePassword(EncryptionHelper.Encrypt(txt_Password.Text.Trim()));
				RelateFunctions.SetNetworkProtocol(cmb_Protocol.Text.Trim());
				DialogResult=DialogResult.OK;
			}
		}

		private void btn_Cancel_Click(object sender, System.EventArgs e)
		{
			// The form closes and the caller sees Cancel.
			DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// This connects to master, because the list is needed before a database is chosen. Only
		/// names containing DRIVE are listed. If the connection fails, nothing is shown and the
		/// list stays unchanged.
		/// </summary>
		private void PopulateDatabase(string strServer)
		{
			//Fill Database Combobox

			bool boolConnected=false;
			string strConnection;
			// One connection object serves both the probe and the listing query and is disposed at
			// the end of the method.
			SqlConnection objConnection= new SqlConnection();
			string strSQL;
			SqlCommand objCommand;
			SqlDataReader objReader;

			//Check connection to server
			if (cmb_Authentication.Text=="Windows Authentication")
			{
				try
				{
					// Net dbnmpntw selects named pipes; without Net, TCP/IP is used. Any protocol
					// text other than Named Pipes uses TCP/IP.
					if (cmb_Protocol.Text=="Named Pipes")
						strConnection="Server = " + strServer + "; Database = master; Trusted_Connection = True; Net = dbnmpntw;" ;
					else
						strConnection="Server = " + strServer + "; Database = master; Trusted_Connection = True;" ;
					// Open throws when the server cannot be reached or the login fails; the empty
					// catch then leaves boolConnected false so no query is run.
					objConnection.ConnectionString=strConnection;
					objConnection.Open();
					objConnection.Close();
					boolConnected=true;
				}
				catch
				{
				}
			}
			else
			{
				// Any authentication text other than exactly "Windows Authentication" lands here
				// and uses the typed user name and password.
				try
				{
					if (cmb_Protocol.Text=="Named Pipes")
						strConnection="Server = " + strServer + "; Database = master; User ID = " + 
							txt_Username.Text.Trim() + "; Password = " + txt_Password.Text.Trim() + 
							"; Trusted_Connection = False; PersistSecurityInfo = True; Net = dbnmpntw;" ;
					else
						strConnection="Server = " + strServer + "; Database = master; User ID = " + 
							txt_Username.Text.Trim() + "; Password = " + txt_Password.Text.Trim() + 
							"; Trusted_Connection = False; PersistSecurityInfo = True;" ;
					objConnection.ConnectionString=strConnection;
					objConnection.Open();
					objConnection.Close();
					boolConnected=true;
				}
				catch
				{
				}
			}

			//Populate databases
			if (boolConnected)
			{
				strSQL="";
                // The pattern matches DRIVE anywhere in the name, so both DRIVE and XDRIVE_01 are
                // listed, sorted by name.
                strSQL = "SELECT Name FROM sysdatabases WHERE Name LIKE '%DRIVE%' ORDER BY Name ";

				objCommand= new SqlCommand(strSQL, objConnection);
				try
				{
					// The probe above closed the connection, so it is reopened for the query.
					if (objConnection.State ==ConnectionState.Closed)
					{
						objConnection.Open();
					}
					objReader=null;
					objReader=objCommand.ExecuteReader();
					// The list is cleared only after the query has run, so a failed query keeps
					// the previous entries.
					cmb_Database.Items.Clear();
					while (objReader.Read())
					{
						// Each row's Name column is added as plain text.
						cmb_Database.Items.Add(objReader["Name"].ToString());
					}
					// The reader is closed only when every row has been read without error.
					objReader.Close();	  
				}
				catch(SqlException)
				{
					// Only SqlException is handled here. Any other exception leaves this method.
					objConnection.Close();
					// Disposes the command only on the error path; the connection itself is
					// disposed below either way.
					objCommand.Dispose();
				}
			}
			// Runs whether or not the probe connected.
			objConnection.Dispose();

		}//PopulateDatabase

		private void txt_Server_Leave(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Enter stores the settings exactly like btn_Ok_Click; keep the two in step.
		/// </summary>
		private void cmb_Database_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Only Return acts; every other key is left to the combo box.
			if (e.KeyCode==Keys.Return)
			{
				if (IsValidData())
				{
					RelateFunctions.SetServerName(txt_Server.Text.Trim());
					RelateFunctions.SetDatabaseName(cmb_Database.Text.Trim());
					RelateFunctions.SetDatabaseAuthenticationType(cmb_Authentication.Text.Trim());
					RelateFunctions.SetDatabaseUserName(txt_Username.Text.Trim());
					RelateFunctions.SetDatabasePassword(EncryptionHelper.Encrypt(txt_Password.Text.Trim()));
					RelateFunctions.SetNetworkProtocol(cmb_Protocol.Text.Trim());
					DialogResult=DialogResult.OK;
				}
			}
		}

		/// <summary>
		/// Switching to Windows Authentication throws away any credentials already typed.
		/// </summary>
		private void cmb_Authentication_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The trimmed comparison here differs from the exact comparison in IsValidData,
			// PopulateDatabase and TestConnection, so text with surrounding spaces locks the boxes
			// here but counts as a SQL login there.
			if (cmb_Authentication.Text.Trim()=="Windows Authentication")
			{
				txt_Username.Text="";
				txt_Password.Text="";
				txt_Username.Enabled=false;
				txt_Password.Enabled=false;
			}
			else
			{
				txt_Username.Enabled=true;
				txt_Password.Enabled=true;
			}
		}

		/// <summary>
		/// Unlike PopulateDatabase, this opens the chosen database, so it also fails when that
		/// database is missing or the login cannot reach it. Success or the error text is shown
		/// either way.
		/// </summary>
		private void TestConnection()
		{
			string strConnection="";
			SqlConnection objConnection= new SqlConnection();
			

			// The string is built from the current control values, not from the stored settings,
			// so the test covers unsaved edits. For example, server SRV1, database DRIVE01 and
			// Named Pipes give "Server = SRV1; Database = DRIVE01; Trusted_Connection = True; Net
			// = dbnmpntw;".
			if (cmb_Authentication.Text=="Windows Authentication")
			{
				//Check connection to server
				try
				{
					if (cmb_Protocol.Text=="Named Pipes")
						strConnection="Server = " + txt_Server.Text.Trim() + "; Database = " + cmb_Database.Text.Trim() +
							"; Trusted_Connection = True; Net = dbnmpntw;" ;
					else
						strConnection="Server = " + txt_Server.Text.Trim() + "; Database = " + cmb_Database.Text.Trim() +
							"; Trusted_Connection = True;" ;
					objConnection.ConnectionString=strConnection;
					objConnection.Open();
					objConnection.Close();
					// Reached only when Open succeeded.
					RelateMessage.MsgInformation("Database Connection is successful!");
				}
				catch(Exception Ex)
				{
					RelateMessage.MsgInformation(Ex.Message);
				}
			}
			else
			{
				try
				{
					if (cmb_Protocol.Text=="Named Pipes")
						strConnection="Server = " + txt_Server.Text.Trim() + "; Database = " + cmb_Database.Text.Trim() +
							"; User ID = " + txt_Username.Text.Trim() + "; Password = " + txt_Password.Text.Trim() +
							"; Trusted_Connection = False; PersistSecurityInfo = True; Net = dbnmpntw;" ;
					else
						strConnection="Server = " + txt_Server.Text.Trim() + "; Database = " + cmb_Database.Text.Trim() +
							"; User ID = " + txt_Username.Text.Trim() + "; Password = " + txt_Password.Text.Trim() +
							"; Trusted_Connection = False; PersistSecurityInfo = True;" ;
					objConnection.ConnectionString=strConnection;
					objConnection.Open();
					objConnection.Close();
					RelateMessage.MsgInformation("Database Connection is successful!");
				}
				catch(Exception Ex)
				{
					RelateMessage.MsgInformation(Ex.Message);
				}
			}
		}

		/// <summary>
		/// Validation runs first, so an empty server or database name is never tried.
		/// </summary>
		private void btn_Test_Click(object sender, System.EventArgs e)
		{
			// Failed validation has already prompted and focused the field, so no test runs.
			if (IsValidData()) this.TestConnection();
		}

		private void btn_PopulateDatabase_Click(object sender, System.EventArgs e)
		{
			// The server name is not validated first. An empty name just fails the probe silently
			// and leaves the list as it was.
			PopulateDatabase(txt_Server.Text.Trim());
		}

	}//class frm_ChangeDatabase
}//namespace RelateAdmin
