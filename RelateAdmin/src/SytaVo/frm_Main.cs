/*
 * Runs a small Windows Forms administration window for a SQL Server database, and holds the data
 * class it uses for one settings table. On load, frm_Main builds a connection string from registry
 * values and static helper settings, opens and closes it as a test, and hands it to a new
 * MailCheckInfo. That object then reads the settings row, and a non-empty admin password must be
 * confirmed in a password dialog before the window stays open. Each icon and its underlined label
 * share one click handler that opens a modal dialog, and the backup, restore and shrink handlers
 * first ask for the password. MailCheckInfo reopens the shared connection at the start of each
 * call and reports failures through ErrorMsg.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace SytaVo
{
	/// <summary>
	/// In InitializeComponent each icon and its label are wired to the same handler, so renaming or
	/// removing a handler affects both controls of the pair.
	/// </summary>
	public class frm_Main : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ImageList ils_Main;
		private System.ComponentModel.IContainer components;
		private String strServer;
		/// <summary>
		/// The backup, restore and shrink handlers reload strDatabase from the static helper. It
		/// feeds both the password dialog and the backup window caption searched for in
		/// frm_Main_Activated.
		/// </summary>
		private String strDatabase;
		private String strUser;
		private String strPassword = "";
		/// <summary>
		/// Base key under HKEY_CURRENT_USER. GetServerName and GetDatabaseName append a subkey path
		/// to it.
		/// </summary>
		private String strRegPath = @"Software\Relate Software\NorbeLor\";
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.PictureBox rPBxChangeDatabase;
		private System.Windows.Forms.PictureBox rPBxRestore;
		private System.Windows.Forms.PictureBox rPBxBackup;
		private System.Windows.Forms.Label lblBackup;
		private System.Windows.Forms.Label lblRestore;
		private System.Windows.Forms.Label lblChangeDB;
		private System.Windows.Forms.PictureBox rPBxUserAdmin;
		private System.Windows.Forms.Label lblUserAdmin;
		private System.Windows.Forms.Label lblUserPreference;
		private System.Windows.Forms.PictureBox rPBxUserPreference;
		private System.Windows.Forms.Label lblShrinkDB;
		private System.Windows.Forms.PictureBox rPBxShrinkDatabase;

		private bool boolTrustedConnection = true;
		private bool boolConnected = true;
		/// <summary>
		/// Stays null until ConnectToDatabase creates it, which is why frm_Main_Load reads it only
		/// after that call returns true.
		/// </summary>
		private MailCheckInfo objMailCheckInfo;

		/// <summary>
		/// The server and database names come from the static helper, not from this form's private
		/// registry readers. The user and password fields are set to fixed values.
		/// </summary>
		public frm_Main()
		{
			InitializeComponent();

			strServer = RelateFunctions.GetServerName();
            strDatabase = RelateFunctions.GetDatabaseName();
			strUser = "sa";
			strPassword = "";
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components owns the image list, so disposing it releases that list. Controls in the
			// Controls collection are disposed by the base Form.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager (typeof (frm_Main));
			this.ils_Main = new System.Windows.Forms.ImageList(this.components);
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.rPBxChangeDatabase = new System.Windows.Forms.PictureBox();
			this.rPBxRestore = new System.Windows.Forms.PictureBox();
			this.rPBxUserAdmin = new System.Windows.Forms.PictureBox();
			this.rPBxBackup = new System.Windows.Forms.PictureBox();
			this.lblBackup = new System.Windows.Forms.Label();
			this.lblRestore = new System.Windows.Forms.Label();
			this.lblChangeDB = new System.Windows.Forms.Label();
			this.lblUserAdmin = new System.Windows.Forms.Label();
			this.lblUserPreference = new System.Windows.Forms.Label();
			this.rPBxUserPreference = new System.Windows.Forms.PictureBox();
			this.lblShrinkDB = new System.Windows.Forms.Label();
			this.rPBxShrinkDatabase = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.rPBxChangeDatabase)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.rPBxRestore)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.rPBxUserAdmin)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.rPBxBackup)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.rPBxUserPreference)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.rPBxShrinkDatabase)).BeginInit();
			this.SuspendLayout();
			// 
			// ils_Main
			// 
			this.ils_Main.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject ("ils_Main.ImageStream")));
			this.ils_Main.TransparentColor = System.Drawing.Color.Fuchsia;
			this.ils_Main.Images.SetKeyName(0, "");
			this.ils_Main.Images.SetKeyName(1, "");
			this.ils_Main.Images.SetKeyName(2, "");
			this.ils_Main.Images.SetKeyName(3, "");
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject ("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(6, 5);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(144, 161);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBox1.TabIndex = 29;
			this.pictureBox1.TabStop = false;
			// 
			// rPBxChangeDatabase
			// 
			this.rPBxChangeDatabase.Cursor = System.Windows.Forms.Cursors.Hand;
			this.rPBxChangeDatabase.Image = ((System.Drawing.Image)(resources.GetObject ("rPBxChangeDatabase.Image")));
			this.rPBxChangeDatabase.Location = new System.Drawing.Point(326, 18);
			this.rPBxChangeDatabase.Name = "rPBxChangeDatabase";
			this.rPBxChangeDatabase.Size = new System.Drawing.Size(32, 32);
			this.rPBxChangeDatabase.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.rPBxChangeDatabase.TabIndex = 31;
			this.rPBxChangeDatabase.TabStop = false;
			this.rPBxChangeDatabase.Click += new System.EventHandler(this.lblChangeDB_Click);
			// 
			// rPBxRestore
			// 
			this.rPBxRestore.Cursor = System.Windows.Forms.Cursors.Hand;
			this.rPBxRestore.Image = ((System.Drawing.Image)(resources.GetObject ("rPBxRestore.Image")));
			this.rPBxRestore.Location = new System.Drawing.Point(214, 94);
			this.rPBxRestore.Name = "rPBxRestore";
			this.rPBxRestore.Size = new System.Drawing.Size(32, 32);
			this.rPBxRestore.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.rPBxRestore.TabIndex = 32;
			this.rPBxRestore.TabStop = false;
			this.rPBxRestore.Click += new System.EventHandler(this.lblRestore_Click);
			// 
			// rPBxUserAdmin
			// 
			this.rPBxUserAdmin.Cursor = System.Windows.Forms.Cursors.Hand;
			this.rPBxUserAdmin.Image = ((System.Drawing.Image)(resources.GetObject ("rPBxUserAdmin.Image")));
			this.rPBxUserAdmin.Location = new System.Drawing.Point(438, 18);
			this.rPBxUserAdmin.Name = "rPBxUserAdmin";
			this.rPBxUserAdmin.Size = new System.Drawing.Size(32, 32);
			this.rPBxUserAdmin.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.rPBxUserAdmin.TabIndex = 33;
			this.rPBxUserAdmin.TabStop = false;
			this.rPBxUserAdmin.Click += new System.EventHandler(this.lblUserAdmin_Click);
			// 
			// rPBxBackup
			// 
			this.rPBxBackup.Cursor = System.Windows.Forms.Cursors.Hand;
			this.rPBxBackup.Image = ((System.Drawing.Image)(resources.GetObject ("rPBxBackup.Image")));
			this.rPBxBackup.Location = new System.Drawing.Point(214, 18);
			this.rPBxBackup.Name = "rPBxBackup";
			this.rPBxBackup.Size = new System.Drawing.Size(32, 32);
			this.rPBxBackup.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.rPBxBackup.TabIndex = 34;
			this.rPBxBackup.TabStop = false;
			this.rPBxBackup.Click += new System.EventHandler(this.lblBackup_Click);
			// 
			// lblBackup
			// 
			this.lblBackup.AutoSize = true;
			this.lblBackup.Cursor = System.Windows.Forms.Cursors.Hand;
			this.lblBackup.Font = new System.Drawing.Font ("Tahoma", 8F, System.Drawing.FontStyle.Underline);
			this.lblBackup.ForeColor = System.Drawing.Color.Blue;
			this.lblBackup.Location = new System.Drawing.Point(182, 58);
			this.lblBackup.Name = "lblBackup";
			this.lblBackup.Size = new System.Drawing.Size(90, 13);
			this.lblBackup.TabIndex = 35;
			this.lblBackup.Text = "Backup Database";
			this.lblBackup.Click += new System.EventHandler(this.lblBackup_Click);
			// 
			// lblRestore
			// 
			this.lblRestore.AutoSize = true;
			this.lblRestore.Cursor = System.Windows.Forms.Cursors.Hand;
			this.lblRestore.Font = new System.Drawing.Font ("Tahoma", 8F, System.Drawing.FontStyle.Underline);
			this.lblRestore.ForeColor = System.Drawing.Color.Blue;
			this.lblRestore.Location = new System.Drawing.Point(182, 134);
			this.lblRestore.Name = "lblRestore";
			this.lblRestore.Size = new System.Drawing.Size(94, 13);
			this.lblRestore.TabIndex = 36;
			this.lblRestore.Text = "Restore Database";
			this.lblRestore.Click += new System.EventHandler(this.lblRestore_Click);
			// 
			// lblChangeDB
			// 
			this.lblChangeDB.AutoSize = true;
			this.lblChangeDB.Cursor = System.Windows.Forms.Cursors.Hand;
			this.lblChangeDB.Font = new System.Drawing.Font ("Tahoma", 8F, System.Drawing.FontStyle.Underline);
			this.lblChangeDB.ForeColor = System.Drawing.Color.Blue;
			this.lblChangeDB.Location = new System.Drawing.Point(294, 58);
			this.lblChangeDB.Name = "lblChangeDB";
			this.lblChangeDB.Size = new System.Drawing.Size(93, 13);
			this.lblChangeDB.TabIndex = 37;
			this.lblChangeDB.Text = "Change Database";
			this.lblChangeDB.Click += new System.EventHandler(this.lblChangeDB_Click);
			// 
			// lblUserAdmin
			// 
			this.lblUserAdmin.AutoSize = true;
			this.lblUserAdmin.Cursor = System.Windows.Forms.Cursors.Hand;
			this.lblUserAdmin.Font = new System.Drawing.Font ("Tahoma", 8F, System.Drawing.FontStyle.Underline);
			this.lblUserAdmin.ForeColor = System.Drawing.Color.Blue;
			this.lblUserAdmin.Location = new System.Drawing.Point(406, 58);
			this.lblUserAdmin.Name = "lblUserAdmin";
			this.lblUserAdmin.Size = new System.Drawing.Size(100, 13);
			this.lblUserAdmin.TabIndex = 38;
			this.lblUserAdmin.Text = "User Administration";
			this.lblUserAdmin.Click += new System.EventHandler(this.lblUserAdmin_Click);
			// 
			// lblUserPreference
			// 
			this.lblUserPreference.AutoSize = true;
			this.lblUserPreference.Cursor = System.Windows.Forms.Cursors.Hand;
			this.lblUserPreference.Font = new System.Drawing.Font ("Tahoma", 8F, System.Drawing.FontStyle.Underline);
			this.lblUserPreference.ForeColor = System.Drawing.Color.Blue;
			this.lblUserPreference.Location = new System.Drawing.Point(414, 134);
			this.lblUserPreference.Name = "lblUserPreference";
			this.lblUserPreference.Size = new System.Drawing.Size(85, 13);
			this.lblUserPreference.TabIndex = 40;
			this.lblUserPreference.Text = "User Preference";
			this.lblUserPreference.Click += new System.EventHandler(this.lblUserPreference_Click);
			// 
			// rPBxUserPreference
			// 
			this.rPBxUserPreference.Cursor = System.Windows.Forms.Cursors.Hand;
			this.rPBxUserPreference.Image = ((System.Drawing.Image)(resources.GetObject ("rPBxUserPreference.Image")));
			this.rPBxUserPreference.Location = new System.Drawing.Point(438, 94);
			this.rPBxUserPreference.Name = "rPBxUserPreference";
			this.rPBxUserPreference.Size = new System.Drawing.Size(32, 32);
			this.rPBxUserPreference.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.rPBxUserPreference.TabIndex = 39;
			this.rPBxUserPreference.TabStop = false;
			this.rPBxUserPreference.Click += new System.EventHandler(this.lblUserPreference_Click);
			// 
			// lblShrinkDB
			// 
			this.lblShrinkDB.AutoSize = true;
			this.lblShrinkDB.Cursor = System.Windows.Forms.Cursors.Hand;
			this.lblShrinkDB.Font = new System.Drawing.Font ("Tahoma", 8F, System.Drawing.FontStyle.Underline);
			this.lblShrinkDB.ForeColor = System.Drawing.Color.Blue;
			this.lblShrinkDB.Location = new System.Drawing.Point(294, 134);
			this.lblShrinkDB.Name = "lblShrinkDB";
			this.lblShrinkDB.Size = new System.Drawing.Size(85, 13);
			this.lblShrinkDB.TabIndex = 42;
			this.lblShrinkDB.Text = "Shrink Database";
			this.lblShrinkDB.Click += new System.EventHandler(this.lblShrinkDB_Click);
			// 
			// rPBxShrinkDatabase
			// 
			this.rPBxShrinkDatabase.Cursor = System.Windows.Forms.Cursors.Hand;
			this.rPBxShrinkDatabase.Image = ((System.Drawing.Image)(resources.GetObject ("rPBxShrinkDatabase.Image")));
			this.rPBxShrinkDatabase.Location = new System.Drawing.Point(326, 94);
			this.rPBxShrinkDatabase.Name = "rPBxShrinkDatabase";
			this.rPBxShrinkDatabase.Size = new System.Drawing.Size(32, 32);
			this.rPBxShrinkDatabase.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.rPBxShrinkDatabase.TabIndex = 41;
			this.rPBxShrinkDatabase.TabStop = false;
			this.rPBxShrinkDatabase.Click += new System.EventHandler(this.lblShrinkDB_Click);
			// 
			// frm_Main
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.BackColor = System.Drawing.SystemColors.Window;
			this.ClientSize = new System.Drawing.Size(530, 171);
			this.Controls.Add(this.lblShrinkDB);
			this.Controls.Add(this.lblUserPreference);
			this.Controls.Add(this.lblUserAdmin);
			this.Controls.Add(this.lblChangeDB);
			this.Controls.Add(this.lblRestore);
			this.Controls.Add(this.lblBackup);
			this.Controls.Add(this.rPBxShrinkDatabase);
			this.Controls.Add(this.rPBxUserPreference);
			this.Controls.Add(this.rPBxBackup);
			this.Controls.Add(this.rPBxUserAdmin);
			this.Controls.Add(this.rPBxRestore);
			this.Controls.Add(this.rPBxChangeDatabase);
			this.Controls.Add(this.pictureBox1);
			this.Font = new System.Drawing.Font ("Tahoma", 8.25F);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject ("$this.Icon")));
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.Name = "frm_Main";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Relate DRIVE Database Administration 2.1";
			this.Load += new System.EventHandler(this.frm_Main_Load);
			this.Activated += new System.EventHandler(this.frm_Main_Activated);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.rPBxChangeDatabase)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.rPBxRestore)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.rPBxUserAdmin)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.rPBxBackup)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.rPBxUserPreference)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.rPBxShrinkDatabase)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		#region Main Entry Point
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// DoEvents runs before any form exists, so it only drains pending messages. Run then
			// blocks until frm_Main closes, and that ends the program.
			Application.EnableVisualStyles();
			Application.DoEvents();
			Application.Run(new frm_Main());
		}
		#endregion

		/// <summary>
		/// FindWindow returns 0 when no top-level window has the given caption, and
		/// frm_Main_Activated relies on that. Window handles are passed as int in both imports.
		/// </summary>
		[DllImport("user32.dll")]
		private static extern bool SetForegroundWindow(int hWnd);
		[DllImport("user32.dll")]
		private static extern int FindWindow(String _ClassName, String _WindowName);

		/// <summary>
		/// Refresh repaints this form before the modal dialogs take over. An exception from either
		/// dialog lands in the empty catch, so the click ends with no message.
		/// </summary>
		private void lblBackup_Click(object sender, System.EventArgs e)
		{
			this.Refresh();

			try
			{
                strServer=RelateFunctions.GetServerName();
                strDatabase=RelateFunctions.GetDatabaseName();
                // The password dialog is given the database name and true, unlike at start, where
                // the admin password and false are passed. The backup, restore and shrink dialogs
                // open only after it returns OK.
                frm_PasswordDlg dlgPassword = new frm_PasswordDlg(strDatabase, true);

                // The main form owns the password dialog, while the backup dialog is shown without
                // an owner.
                if (dlgPassword.ShowDialog(this) == DialogResult.OK)
                {
                    dlgPassword.Dispose();

                    frm_BackupDlg dlgBackup = new frm_BackupDlg();
                    dlgBackup.ShowDialog();
                    dlgBackup.Dispose();
                    dlgBackup = null;
                }
                else
                    dlgPassword.Dispose();
			}
			catch
			{
			}
		}

		/// <summary>
		/// Follows the same password-gated sequence as lblBackup_Click but opens the restore
		/// dialog. The names are reloaded on each click, so a change made since the last click is
		/// picked up.
		/// </summary>
		private void lblRestore_Click(object sender, System.EventArgs e)
		{
			this.Refresh();

			try
			{
                strServer=RelateFunctions.GetServerName();
                strDatabase=RelateFunctions.GetDatabaseName();
                frm_PasswordDlg dlgPassword = new frm_PasswordDlg(strDatabase, true);

				if (dlgPassword.ShowDialog(this) == DialogResult.OK)
				{
					dlgPassword.Dispose();

					frm_RestoreDlg dlgRestore = new frm_RestoreDlg();
					dlgRestore.ShowDialog();
					dlgRestore.Dispose();
					dlgRestore = null;
				}
				else
					dlgPassword.Dispose();
			}
			catch
			{
			}
		}

		/// <summary>
		/// Unlike the other handlers, this one has no Refresh and no try/catch, so an exception
		/// from the dialog propagates out of the click event. It does not reload strDatabase; the
		/// next backup, restore or shrink click does.
		/// </summary>
		private void lblChangeDB_Click(object sender, System.EventArgs e)
		{
			frm_ChangeDatabase dlgChangeDB = new frm_ChangeDatabase();

			dlgChangeDB.ShowDialog();

			dlgChangeDB.Dispose();
		}

		private void frm_Main_Activated(object sender, System.EventArgs e)
		{
            // The title strings must match the window captions exactly. The backup caption
            // includes strDatabase, which every click handler except lblUserAdmin_Click and
            // lblUserPreference_Click refreshes before opening its dialog.
            int backupHandle = FindWindow(null, "SQL Server Backup - " + strDatabase);
			// The restore caption is a fixed string that does not include the database name.
			int restoreHandle = FindWindow(null, "Restore database");

			// When a backup or restore window is found, it is brought forward each time this form
			// is activated. If both are found, the restore window ends up on top because it is
			// raised last.
			if (backupHandle != 0)
				SetForegroundWindow(backupHandle);

			if (restoreHandle != 0)
				SetForegroundWindow(restoreHandle);
		}

		/// <summary>
		/// Opens user administration with no password check and without reloading the server or
		/// database names.
		/// </summary>
		private void lblUserAdmin_Click(object sender, System.EventArgs e)
		{
			this.Refresh();

			try
			{
				frm_UserAdmin dlgUserAdmin = new frm_UserAdmin();
				dlgUserAdmin.ShowDialog();
				dlgUserAdmin.Dispose();
				dlgUserAdmin = null;
			}
			catch
			{
			}
		}

		private void frm_Main_Load(object sender, System.EventArgs e)
		{
			// Every later step depends on ConnectToDatabase creating objMailCheckInfo and giving
			// it a connection. When it returns false, the form stays open with no password prompt
			// and no message.
			if (ConnectToDatabase())
			{
				// When FetchData fails, ErrorMsg holds the full exception text, and the form stays
				// open without any password prompt.
				if (objMailCheckInfo.FetchData())
				{
					// An empty AdminPassword in MailCheckInfo means no password is asked for at
					// start. When FetchData finds no row, the field keeps its initialised empty
					// value, so a missing row also skips the prompt.
					if (objMailCheckInfo.AdminPassword.Length > 0)
					{
						frm_PasswordDlg dlgPassword = new frm_PasswordDlg(objMailCheckInfo.AdminPassword, false);

						if (dlgPassword.ShowDialog() != DialogResult.OK)
						{
							dlgPassword.Dispose();
							// Closing the form from Load ends Application.Run, so cancelling or
							// failing the password dialog exits the program.
							this.Close();
						}
						else
							dlgPassword.Dispose();
					}
				}
				else
					RelateMessage.MsgInformation(objMailCheckInfo.ErrorMsg);
			}
		}

		/// <summary>
		/// Reads only the current user's hive. A missing key yields an empty string, which
		/// ConnectToDatabase replaces with its default.
		/// </summary>
		private string GetDatabaseName()
		{
			RegistryKey rKeyCurrentUser = Registry.CurrentUser;
			RegistryKey rKey;

			// strRegPath already ends in a backslash, so the key path built here contains a
			// doubled separator. If the key exists but has no such value, GetValue returns null
			// and ToString throws. The caller catches that and uses its default.
			rKey = rKeyCurrentUser.OpenSubKey(strRegPath + @"\Data\DatabaseName");

			if (rKey != null)
			{
				return rKey.GetValue("DatabaseName").ToString();
			}
			else
			{
				return "";
			}
		}

		/// <summary>
		/// Follows the same pattern as GetDatabaseName, using the ServerName subkey and value.
		/// OpenSubKey with one argument opens the key read-only.
		/// </summary>
		private string GetServerName()
		{
			RegistryKey rKeyCurrentUser = Registry.CurrentUser;
			RegistryKey rKey;

			rKey = rKeyCurrentUser.OpenSubKey(strRegPath + @"\Data\ServerName");

			if (rKey != null)
			{
				return rKey.GetValue("ServerName").ToString();
			}
			else
			{
				return "";
			}
		}

		/// <summary>
		/// Chooses one of four connection strings from two settings, authentication type and
		/// network protocol, then tests the chosen string. On success, objMailCheckInfo holds the
		/// closed connection. Returns false when building or opening the connection throws.
		/// </summary>
		private bool ConnectToDatabase()
		{
			// boolConnected is set to true when the field is declared and is not changed anywhere
			// in this form.
			if (!boolConnected)
				return false;

			string		strConnection;
			string		strServerName;
			string		strDatabaseName = "";
			string		strAuthenticationType;
			string		strUserName;
			string		strPassword;
			string		strNetworkProtocol;

			try 
			{
                strServerName = GetServerName();

				// Empty or unreadable registry values fall back to "(local)" for the server and
				// "DRIVE" for the database.
				if (strServerName.Trim() == "")
					strServerName = "(local)";
			}
			catch
			{
				strServerName = "(local)";
			}
		
			try 
			{
                strDatabaseName = GetDatabaseName();

                if (strDatabaseName.Trim() == "")
					strDatabaseName = "DRIVE";
			}
			catch
			{
				strDatabaseName = "DRIVE";
			}

			strAuthenticationType = RelateFunctions.GetDatabaseAuthenticationType();
			strUserName = RelateFunctions.GetDatabaseUserName();
			// The stored password passes through EncryptionHelper.Decrypt before use. The local
			// strPassword shadows the form field of the same name, so this method never changes
			// the field.
			strPassword = EncryptionHelper.Decrypt(RelateFunctions.GetDatabasePassword());
			strNetworkProtocol = RelateFunctions.GetNetworkProtocol();

			// Empty settings fall back to Windows Authentication over Named Pipes.
			if (strAuthenticationType.Trim() == "")
				strAuthenticationType = "Windows Authentication";

			if (strNetworkProtocol.Trim() == "")
				strNetworkProtocol = "Named Pipes";

			// Created before the connection attempt, so after a failed attempt objMailCheckInfo
			// exists but its Connection is still null.
			objMailCheckInfo = new MailCheckInfo();

			try
			{
				// Anything other than exactly "Windows Authentication" uses SQL login with the
				// stored user name and the decrypted password. Anything other than exactly "Named
				// Pipes" uses TCP (no Net keyword).
				if (strAuthenticationType == "Windows Authentication")
				{
					// Example: with the server setting empty, database "Sales" and both defaults
					// kept, the string is "Server = (local); Database = Sales; Trusted_Connection
					// = True; Net = dbnmpntw;".
					if (strNetworkProtocol == "Named Pipes")
						strConnection = "Server = " + strServerName + "; Database = " + strDatabaseName + "; Trusted_Connection = True; Net = dbnmpntw;";
					else
						strConnection = "Server = " + strServerName + "; Database = " + strDatabaseName + "; Trusted_Connection = True;";
				}
				else
				{
					// PersistSecurityInfo = True keeps the password in the connection's
					// ConnectionString after the connection is opened.
					if (strNetworkProtocol == "Named Pipes")
						strConnection = "Server = " + strServerName + "; Database = " + strDatabaseName + "; User ID = " + strUserName + "; Password = " + strPassword + "; Trusted_Connection = False; PersistSecurityInfo = True; Net = dbnmpntw;";
					else
						strConnection = "Server = " + strServerName + "; Database = " + strDatabaseName + "; User ID = " + strUserName + "; Password = " + strPassword + "; Trusted_Connection = False; PersistSecurityInfo = True;";
				}

				// The connection is opened only to prove the settings work, then closed and handed
				// to MailCheckInfo. Every MailCheckInfo method reopens it on its own.
				SqlConnection objConnection = new SqlConnection(strConnection);
				objConnection.Open();
				objConnection.Close();
				objMailCheckInfo.Connection = objConnection;
			}
			catch
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Works like lblUserAdmin_Click: there is no password prompt, and an exception from the
		/// preference dialog ends the click without a message.
		/// </summary>
		private void lblUserPreference_Click(object sender, System.EventArgs e)
		{
			this.Refresh();

			try
			{
				frm_UserPreference dlgUserPref = new frm_UserPreference();
				dlgUserPref.ShowDialog();
				dlgUserPref.Dispose();
				dlgUserPref = null;
			}
			catch
			{
			}
		}

		/// <summary>
		/// Password-gated like backup and restore. The password dialog has this form as owner,
		/// while the shrink dialog is shown without one.
		/// </summary>
		private void lblShrinkDB_Click(object sender, System.EventArgs e)
		{
			this.Refresh();

			try
			{
                strServer = RelateFunctions.GetServerName();
                strDatabase = RelateFunctions.GetDatabaseName();
                frm_PasswordDlg dlgPassword = new frm_PasswordDlg(strDatabase, true);

                if (dlgPassword.ShowDialog(this) == DialogResult.OK)
                {
                    dlgPassword.Dispose();

                    frm_ShrinkDlg dlgShrink = new frm_ShrinkDlg();
                    dlgShrink.ShowDialog();
                    dlgShrink.Dispose();
                    dlgShrink = null;
                }
                else
                    dlgPassword.Dispose();
			}
			catch
			{
			}
		}
	}

	#region MailCheckInfo Class
	/// <summary>
	/// This class holds the single settings row of MailCheckInfo. UpdateData and DeleteData have no
	/// WHERE clause and act on every row, and FetchData reads only the first row returned.
	/// </summary>
	public class MailCheckInfo
	{
		/// <summary>
		/// The reader, command, transaction and SQL text are shared by all methods, so each call
		/// overwrites what the previous call left in them.
		/// </summary>
		SqlDataReader	objReader;
		SqlConnection	objConnection;
		string			strSQL;
		SqlCommand		objCommand;
		SqlTransaction	objTransaction;

		/// <summary>
		/// These five fields mirror the Cycle, Password, AdminPassword, AttachmentStore and
		/// TransferType columns. FetchData fills them, and InsertData and UpdateData send them.
		/// </summary>
		int				intCycle;
		string			strPassword;
		string			strAdminPassword;
		string			strAttachmentStore;
		string			strTransferType;
		/// <summary>
		/// Set only when a method fails, and cleared only by InitDatabaseFields, so after a later
		/// success ErrorMsg can still hold an earlier error.
		/// </summary>
		string			strErrMsg;

		/// <summary>
		/// Resets the row values and the error text. The constructor calls it, and calling it later
		/// discards whatever FetchData loaded.
		/// </summary>
		public void InitDatabaseFields()
		{
			// 15 is the default Cycle. FetchData also falls back to it when the stored value is
			// null or not an integer.
			intCycle = 15;
			strPassword = "";
			strAdminPassword = "";
			strAttachmentStore = "";
			strTransferType = "";
			strErrMsg = "";
		}

		public int Cycle
		{
			get
			{
				return intCycle;
			}
			set
			{
				intCycle = value;
			}
		}

		public string Password
		{
			get
			{
				return strPassword;
			}
			set
			{
				strPassword = value;
			}
		}

		public string AdminPassword
		{
			get
			{
				return strAdminPassword;
			}
			set
			{
				strAdminPassword = value;
			}
		}

		public string AttachmentStore
		{
			get
			{
				return strAttachmentStore;
			}
			set
			{
				strAttachmentStore = value;
			}
		}

		public string TransferType
		{
			get
			{
				return strTransferType;
			}
			set
			{
				strTransferType = value;
			}
		}

		/// <summary>
		/// Holds the whole Exception.ToString text, including the stack trace, not just the
		/// message.
		/// </summary>
		public string ErrorMsg
		{
			get
			{
				return strErrMsg;
			}
		}

		#region Public 

		/// <summary>
		/// Connection starts out null. It must be set before any data method, because each method
		/// reads objConnection.State first and would otherwise fall into its catch.
		/// </summary>
		public MailCheckInfo()
		{
			objTransaction = null;
			InitDatabaseFields();
		}

		public SqlConnection Connection
		{
			get
			{
				return objConnection;
			}
			set
			{
				objConnection = value;
			}
		}

		#endregion

		#region Private
		private void AddCharParameter(SqlCommand objCmd, string strParameterName, string strValue)
		{
		  // A null value is sent as an empty string, never DBNull. Any other value is trimmed
		  // first.
		  if (strValue == null)
			{
				objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.VarChar));
				objCmd.Parameters[strParameterName].Value = "";
			}
			else
			{
				// Example: "  abc " is sent as "abc", so leading and trailing spaces never reach
				// the table.
				strValue = strValue.Trim();

				objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.VarChar));
				objCmd.Parameters[strParameterName].Value = strValue;
			}

		}

		private void AddNTextParameter(SqlCommand objCmd, string strParameterName, string strValue)
		{
			// A null value goes as VarChar DBNull, and a non-null value as trimmed NText.
			if (strValue == null)
			{
				objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.VarChar));
				objCmd.Parameters[strParameterName].Value = System.Convert.DBNull;
			}
			else
			{
				strValue = strValue.Trim();

				// AttachmentStore is the only value sent through this helper, in both the settings
				// statement and the Staff update.
				objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.NText));
				objCmd.Parameters[strParameterName].Value = strValue;
			}

		}

		private void AddIntParameter(SqlCommand objCmd, string strParameterName, int intValue)
		{
			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Int));
			objCmd.Parameters[strParameterName].Value = intValue;
		}
		#endregion

		/// <summary>
		/// Returns the row count of MailCheckInfo. A result of 0 can mean an empty table, an
		/// unconvertible value or a failed query, and only the last of these sets ErrorMsg.
		/// </summary>
		public int RecordCount()
		{
			int intRecordCount = 0;
			strSQL = "Select Count(*) as RecordCount FROM MailCheckInfo";

			try
			{
				// Closing an open connection before reopening lets these methods run in any order
				// on the shared connection.
				if (objConnection.State == ConnectionState.Open) objConnection.Close();
				objConnection.Open();
				objCommand = new SqlCommand (strSQL, objConnection);
				objReader = objCommand.ExecuteReader ();
				// If there are no rows, the reader is not closed here. It stays open until the
				// connection is closed by the next call.
				if (objReader.Read ()) 
				{
					try
					{
						// The count is converted through its string form, for example 1 becomes
						// "1" and then 1 again.
						intRecordCount = Convert.ToInt32(objReader["RecordCount"].ToString());
					}
					catch
					{
						intRecordCount = 0;
					}
			
					objReader.Close ();	
				}
				objCommand.Dispose();
			}

			catch(Exception e)
			{
				// Error text is kept in ErrorMsg, and the count is reported as 0.
				strErrMsg = e.ToString ();
			}
			return (intRecordCount);
		}

		/// <summary>
		/// Loads the first returned row into the fields and returns true. Returns false with
		/// ErrorMsg set when opening, querying or reading throws. On success the connection is
		/// still open when the method returns.
		/// </summary>
		public bool FetchData()
		{
			strSQL = "Select Cycle, AttachmentStore, Password, AdminPassword, TransferType From MailCheckInfo";
			try
			{
				if (objConnection.State == ConnectionState.Open) objConnection.Close();
				objConnection.Open();
				objCommand = new SqlCommand (strSQL, objConnection);
				objReader = objCommand.ExecuteReader ();
				if (objReader.Read ()) 
				{
					try
					{
						// Example: a NULL Cycle gives ToString "", Convert.ToInt32("") throws a
						// FormatException, and intCycle becomes 15.
						intCycle = Convert.ToInt32(objReader["Cycle"].ToString());
					}
					catch
					{
						intCycle = 15;
					}
					// Null columns become empty strings through ToString, and every text field is
					// trimmed.
					strAttachmentStore = objReader["AttachmentStore"].ToString().Trim ();
					strPassword = objReader["Password"].ToString().Trim ();
					strAdminPassword = objReader["AdminPassword"].ToString().Trim ();
					strTransferType = objReader["TransferType"].ToString().Trim ();
					objReader.Close ();	
				}
				objCommand.Dispose();
				// Finding no row still counts as success, and the fields keep their earlier
				// values.
				return true;
			}
			catch(Exception e)
			{
				strErrMsg = e.ToString ();
				return false;
			}

		}

		/// <summary>
		/// Adds a settings row from the current field values, copies AttachmentStore to Staff, and
		/// returns true after the commit. On failure it stores the exception text, rolls back where
		/// possible and returns false.
		/// </summary>
		public bool InsertData()
		{
			try
			{
				if (objConnection.State == ConnectionState.Open) objConnection.Close();
				objConnection.Open();
				// The settings write and the Staff update run in one transaction, so both commit
				// together. The AttachmentStore value is copied to every Staff row.
				objTransaction = objConnection.BeginTransaction();
				objCommand = new SqlCommand();
				objCommand.Transaction = objTransaction;
				objCommand.Connection = objConnection;
				objCommand.CommandText = "INSERT INTO MailCheckInfo " +
					"(Cycle, AttachmentStore, Password, AdminPassword, TransferType) " +
					"VALUES (@Cycle, @AttachmentStore, @Password, @AdminPassword, @TransferType) ";
				AddIntParameter(objCommand, "@Cycle", intCycle);
				AddCharParameter(objCommand, "@Password", strPassword);
				AddCharParameter(objCommand, "@AdminPassword", strAdminPassword);
				AddNTextParameter(objCommand, "@AttachmentStore", strAttachmentStore);
				AddCharParameter(objCommand, "@TransferType", strTransferType);

				objCommand.ExecuteNonQuery();
				// Parameters are cleared so @AttachmentStore can be added again for the second
				// statement without a duplicate name.
				objCommand.Parameters.Clear();

				objCommand.CommandText = "UPDATE Staff SET AttachmentStore = @AttachmentStore";

				AddNTextParameter(objCommand, "@AttachmentStore", strAttachmentStore);

				objCommand.ExecuteNonQuery();
				objCommand.Parameters.Clear();

				objTransaction.Commit();
				objCommand.Dispose();
				return true;
			}
			catch(Exception e)
			{
				strErrMsg = e.ToString ();
				// A transaction's Connection is null once it has been committed or rolled back. If
				// BeginTransaction itself failed, objTransaction may still be the completed one
				// from an earlier call, and this check skips Rollback on it.
				if (objTransaction != null && objTransaction.Connection != null) objTransaction.Rollback();
				if (objCommand != null) objCommand.Dispose();
				return false;
			}
		}

		/// <summary>
		/// Runs the same two-statement transaction as InsertData, but overwrites existing rows
		/// instead of adding one. With an empty table the first UPDATE changes nothing, while the
		/// Staff update still runs and commits.
		/// </summary>
		public bool UpdateData()
		{
			try
			{
				if (objConnection.State == ConnectionState.Open) objConnection.Close();
				objConnection.Open();
				objTransaction = objConnection.BeginTransaction();
				objCommand = new SqlCommand();
				objCommand.Transaction = objTransaction;
				objCommand.Connection = objConnection;
				objCommand.CommandText = "UPDATE MailCheckInfo Set " +
					"Cycle = @Cycle, " +
					"AttachmentStore = @AttachmentStore, " +
					"Password = @Password, " +
					"AdminPassword = @AdminPassword, " +
					"TransferType = @TransferType ";
				AddIntParameter(objCommand, "@Cycle", intCycle);
				AddCharParameter(objCommand, "@Password", strPassword);
				AddCharParameter(objCommand, "@AdminPassword", strAdminPassword);
				AddNTextParameter(objCommand, "@AttachmentStore", strAttachmentStore);
				AddCharParameter(objCommand, "@TransferType", strTransferType);
				objCommand.ExecuteNonQuery();
				objCommand.Parameters.Clear();

				objCommand.CommandText = "UPDATE Staff SET AttachmentStore = @AttachmentStore";

				AddNTextParameter(objCommand, "@AttachmentStore", strAttachmentStore);

				objCommand.ExecuteNonQuery();
				objCommand.Parameters.Clear();

				objTransaction.Commit();
				objCommand.Dispose();
				return true;
			}
			catch(Exception e)
			{
				strErrMsg = e.ToString ();
				if (objTransaction != null && objTransaction.Connection != null) objTransaction.Rollback();
				if (objCommand != null) objCommand.Dispose();
				return false;
			}

		}
		
		/// <summary>
		/// Removes every settings row in its own transaction and leaves Staff untouched. Errors are
		/// handled as in InsertData: ErrorMsg is set, the transaction is rolled back when still
		/// attached, and false is returned.
		/// </summary>
		public bool DeleteData()
		{
			try
			{
				if (objConnection.State == ConnectionState.Open) objConnection.Close();
				objConnection.Open();
				objTransaction = objConnection.BeginTransaction();
				objCommand = new SqlCommand();
				objCommand.Transaction = objTransaction;
				objCommand.Connection = objConnection;
				objCommand.CommandText = "DELETE FROM MailCheckInfo";
				objCommand.ExecuteNonQuery();
				objCommand.Parameters.Clear();
				objTransaction.Commit();
				objCommand.Dispose();
				return true;
			}
			catch(Exception e)
			{
				strErrMsg = e.ToString ();
				if (objTransaction != null && objTransaction.Connection != null) objTransaction.Rollback();
				if (objCommand != null) objCommand.Dispose();
				return false;
			}
		}
	}
	#endregion
}
