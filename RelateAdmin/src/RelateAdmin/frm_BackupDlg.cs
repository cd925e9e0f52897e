/*
 * Dialog that backs up a SQL Server database to a file through a BackUp object. The constructor
 * fills in default server, database and backup set name. Loading the form, and leaving the server
 * box, fill the database list from the server's master catalog. Clicking the location label picks
 * a target file. OK validates the input, gives objBackUp a connection and the backup options, and
 * runs SQLBackup, closing with OK on success.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;

namespace RelateAdmin
{
	public class frm_BackupDlg : System.Windows.Forms.Form
	{
		private string strServer, strDatabase, strUser;
		private BackUp objBackUp;
		private System.Windows.Forms.DialogResult DlgResult;
		private System.Windows.Forms.Button btn_Cancel;
		private System.Windows.Forms.Button btn_OK;
		private System.Windows.Forms.OpenFileDialog opendlg_Backup;
		private System.Windows.Forms.Label lbl_Location;
		private System.Windows.Forms.Label lbl_Database;
		private System.Windows.Forms.Label lbl_Name;
		private System.Windows.Forms.Label lbl_Description;
		private System.Windows.Forms.TextBox txt_Name;
		private System.Windows.Forms.TextBox memo_Description;
		private System.Windows.Forms.TextBox memo_Location;
		public string BackUpFileName;
		private System.Windows.Forms.ComboBox cmb_Database;
		private System.Windows.Forms.Label lbl_Server;
		private System.Windows.Forms.TextBox txt_Server;
		private System.ComponentModel.IContainer components = null;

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


		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
    		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frm_BackupDlg));
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.btn_OK = new System.Windows.Forms.Button();
            this.lbl_Location = new System.Windows.Forms.Label();
            this.opendlg_Backup = new System.Windows.Forms.OpenFileDialog();
            this.lbl_Database = new System.Windows.Forms.Label();
            this.lbl_Name = new System.Windows.Forms.Label();
            this.lbl_Description = new System.Windows.Forms.Label();
            this.txt_Name = new System.Windows.Forms.TextBox();
            this.memo_Description = new System.Windows.Forms.TextBox();
            this.memo_Location = new System.Windows.Forms.TextBox();
            this.cmb_Database = new System.Windows.Forms.ComboBox();
            this.lbl_Server = new System.Windows.Forms.Label();
            this.txt_Server = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.Location = new System.Drawing.Point(392, 205);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new System.Drawing.Size(75, 25);
            this.btn_Cancel.TabIndex = 5;
            this.btn_Cancel.Text = "&Cancel";
            this.btn_Cancel.Click += new System.EventHandler(this.btn_Cancel_Click);
            // 
            // btn_OK
            // 
            this.btn_OK.Location = new System.Drawing.Point(312, 205);
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.Size = new System.Drawing.Size(75, 25);
            this.btn_OK.TabIndex = 4;
            this.btn_OK.Text = "&OK";
            this.btn_OK.Click += new System.EventHandler(this.btn_OK_Click);
            // 
            // lbl_Location
            // 
            this.lbl_Location.AutoSize = true;
            this.lbl_Location.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbl_Location.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Underline);
            this.lbl_Location.ForeColor = System.Drawing.Color.Blue;
            this.lbl_Location.Location = new System.Drawing.Point(12, 152);
            this.lbl_Location.Name = "lbl_Location";
            this.lbl_Location.Size = new System.Drawing.Size(54, 13);
            this.lbl_Location.TabIndex = 0;
            this.lbl_Location.Text = "Backup to";
            this.lbl_Location.Click += new System.EventHandler(this.lblLocation_Click);
            // 
            // opendlg_Backup
            // 
            this.opendlg_Backup.CheckFileExists = false;
            this.opendlg_Backup.DefaultExt = "Bak";
            this.opendlg_Backup.Filter = "Relate Backup Files (*.Bak)|*.Bak|All files (*.*)|*.*";
            this.opendlg_Backup.RestoreDirectory = true;
            this.opendlg_Backup.Title = "Select Backup File";
            this.opendlg_Backup.ValidateNames = false;
            // 
            // lbl_Database
            // 
            this.lbl_Database.AutoSize = true;
            this.lbl_Database.Location = new System.Drawing.Point(12, 48);
            this.lbl_Database.Name = "lbl_Database";
            this.lbl_Database.Size = new System.Drawing.Size(84, 13);
            this.lbl_Database.TabIndex = 0;
            this.lbl_Database.Text = "Database Name";
            // 
            // lbl_Name
            // 
            this.lbl_Name.AutoSize = true;
            this.lbl_Name.Location = new System.Drawing.Point(12, 77);
            this.lbl_Name.Name = "lbl_Name";
            this.lbl_Name.Size = new System.Drawing.Size(94, 13);
            this.lbl_Name.TabIndex = 0;
            this.lbl_Name.Text = "Backup Set Name";
            // 
            // lbl_Description
            // 
            this.lbl_Description.AutoSize = true;
            this.lbl_Description.Location = new System.Drawing.Point(12, 104);
            this.lbl_Description.Name = "lbl_Description";
            this.lbl_Description.Size = new System.Drawing.Size(119, 13);
            this.lbl_Description.TabIndex = 0;
            this.lbl_Description.Text = "Backup Set Description";
            // 
            // txt_Name
            // 
            this.txt_Name.Location = new System.Drawing.Point(149, 74);
            this.txt_Name.Name = "txt_Name";
            this.txt_Name.Size = new System.Drawing.Size(319, 20);
            this.txt_Name.TabIndex = 3;
            // 
            // memo_Description
            // 
            this.memo_Description.Location = new System.Drawing.Point(149, 103);
            this.memo_Description.Multiline = true;
            this.memo_Description.Name = "memo_Description";
            this.memo_Description.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.memo_Description.Size = new System.Drawing.Size(319, 40);
            this.memo_Description.TabIndex = 4;
            // 
            // memo_Location
            // 
            this.memo_Location.Location = new System.Drawing.Point(149, 151);
            this.memo_Location.Multiline = true;
            this.memo_Location.Name = "memo_Location";
            this.memo_Location.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.memo_Location.Size = new System.Drawing.Size(319, 40);
            this.memo_Location.TabIndex = 5;
            // 
            // cmb_Database
            // 
            this.cmb_Database.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmb_Database.Font = new System.Drawing.Font("Tahoma", 8F);
            this.cmb_Database.Location = new System.Drawing.Point(149, 45);
            this.cmb_Database.Name = "cmb_Database";
            this.cmb_Database.Size = new System.Drawing.Size(200, 21);
            this.cmb_Database.TabIndex = 2;
            this.cmb_Database.Enter += new System.EventHandler(this.cmb_Database_Enter);
            // 
            // lbl_Server
            // 
            this.lbl_Server.AutoSize = true;
            this.lbl_Server.Location = new System.Drawing.Point(12, 19);
            this.lbl_Server.Name = "lbl_Server";
            this.lbl_Server.Size = new System.Drawing.Size(69, 13);
            this.lbl_Server.TabIndex = 0;
            this.lbl_Server.Text = "Server Name";
            // 
            // txt_Server
            // 
            this.txt_Server.Location = new System.Drawing.Point(149, 16);
            this.txt_Server.Name = "txt_Server";
            this.txt_Server.Size = new System.Drawing.Size(200, 20);
            this.txt_Server.TabIndex = 1;
            this.txt_Server.TabStop = false;
            this.txt_Server.Leave += new System.EventHandler(this.txt_Server_Leave);
            // 
            // frm_BackupDlg
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(482, 240);
            this.Controls.Add(this.txt_Server);
            this.Controls.Add(this.lbl_Server);
            this.Controls.Add(this.lbl_Description);
            this.Controls.Add(this.lbl_Name);
            this.Controls.Add(this.lbl_Database);
            this.Controls.Add(this.lbl_Location);
            this.Controls.Add(this.cmb_Database);
            this.Controls.Add(this.memo_Location);
            this.Controls.Add(this.memo_Description);
            this.Controls.Add(this.txt_Name);
            this.Controls.Add(this.btn_Cancel);
            this.Controls.Add(this.btn_OK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frm_BackupDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Backup DRIVE Data";
            this.Load += new System.EventHandler(this.frm_BackUpRestoreDlg_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
		}
		#endregion


		string strPassword = "";
		public frm_BackupDlg()
		{
			DlgResult =DialogResult.None;
			InitializeComponent();

			strServer=RelateFunctions.GetServerName();
			strDatabase =RelateFunctions.GetDatabaseName();
			strUser ="sa";
			strPassword="";
			txt_Server.Text =strServer ;
			cmb_Database.Text =strDatabase;
			try
			{
				// Builds the default set name from the database and today's short date, e.g.
				// "Sales Backup as on " plus the date; a failure here or in creating BackUp
				// disables OK, since the button handler needs objBackUp.
				txt_Name.Text =cmb_Database.Text.Trim()+" Backup as on "+ System.DateTime.Now.ToShortDateString() ;
				objBackUp =new BackUp();
			}
			catch(System.Exception Ex)
			{
				btn_OK.Enabled =false;
				RelateMessage.MsgInformation(Ex.Message);
			}
		}


		private void btn_OK_Click(object sender, System.EventArgs e)
		{
			// IsValidFile also copies the trimmed location into BackUpFileName, which is read
			// below, so it must run before the backup options are set.
			if(IsValidFile())
			{
				try
				{
					// Tries a Windows-authenticated connection first, then a SQL login with the
					// stored user and password; objBackUp.Connection is set only when one of them
					// opens.
					SetConnection(txt_Server.Text.Trim(),strUser,strPassword);
					System.Windows.Forms.Cursor.Current =Cursors.WaitCursor;
					objBackUp.SkipTapeHeader =true;
					objBackUp.Database =cmb_Database.Text;
					objBackUp.Initialize =true;
					objBackUp.Files =BackUpFileName;
					// The name and description are passed on only when non-blank, so blank boxes
					// leave those BackUp properties as they were.
					if(txt_Name.Text.Trim().Length >0)
					{
						objBackUp.MediaName =txt_Name.Text.Trim();
					}
					if(memo_Description.Text.Trim().Length >0)
					{
						objBackUp.MediaDescription =memo_Description.Text.Trim();
						// The description text serves as both the media description and the backup
						// set name.
						objBackUp.BackupSetName =memo_Description.Text.Trim();
					}
					if(objBackUp.SQLBackup())
					{
						System.Windows.Forms.Cursor.Current =Cursors.Default;
						RelateMessage.MsgInformation("The backup operation has been completed successfully");
						// Assigning DialogResult on a modal form closes it and returns OK to the
						// caller.
						DialogResult =System.Windows.Forms.DialogResult.OK;
					}
				}
				catch(System.Exception ex)
				{
					System.Windows.Forms.Cursor.Current =Cursors.Default;
					RelateMessage.MsgInformation(ex.Message);
				}
		
			}
		}

		private void lblLocation_Click(object sender, System.EventArgs e)
		{
			if(opendlg_Backup.ShowDialog()==DialogResult.OK)
			{
				string		strFile ="";
				int			i=0;
				strFile=opendlg_Backup.FileName ;
				
				// Any dot in the path, even one in a folder name, counts as an extension; a dot at
				// index 0 or none at all gets ".Bak" added, so C:\Data\relate becomes
				// C:\Data\relate.Bak.
				i=strFile.IndexOf(".");
				if(i<=0) 
					strFile=strFile+".Bak";

				memo_Location.Text   =strFile;
			}
		}

		bool IsValidFile()
		{

			// With a DropDownList combo, Text is the selected item, so this fails when nothing is
			// selected.
			if (cmb_Database.Text.Trim().Length ==0)
			{
				RelateMessage.MsgEnter("or Select Database Name");
                RelateFunctions.SetFocus(cmb_Database);
				return false;
			}
			BackUpFileName=memo_Location.Text.Trim() ;

			if(memo_Location.Text.Trim().Length ==0)
			{                     
				RelateMessage.MsgEnter("Backup directory and filename");
				RelateFunctions.SetFocus(memo_Location);
				return false;
			}

			return true;
		}

		private void btn_Cancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}


		private void frm_BackUpRestoreDlg_Load(object sender, System.EventArgs e)
		{
			PopulateDatabase(txt_Server.Text.Trim());
		}

		void PopulateDatabase(string strServer)
		{

			cmb_Database.Items.Clear();
		
		   bool BlnSql =false;
			string strConn;

			// Tests integrated security against master first and falls back to the sa login;
			// whichever connection string was assigned last is the one used for the query below.
			SqlConnection conn1=new SqlConnection();
			try
			{
				strConn ="data source = "+ strServer+ "; initial catalog = master";
				strConn+=";trusted_connection=true;persist security info=False";
				conn1.ConnectionString=strConn;
				conn1.Open();
				conn1.Close();
			  	BlnSql =true;
			}
			catch
			{
				strConn  ="data source = "+ strServer+ "; initial catalog = master";
				strConn+=";trusted_connection=false;persist security info=False;";
				strConn = strConn+"user id=sa";
				conn1.ConnectionString=strConn;
				try
				{
					conn1.Open();
					conn1.Close();
					BlnSql =true;
				}
				catch
				{
				}
			}

			int iIsSqlDatabase =1;
			BlnSql = iIsSqlDatabase==1;

			if(iIsSqlDatabase==1)
			{
				string strSql ="";
				strSql ="SELECT Name FROM sysdatabases " +
					" ORDER BY Name " ;

				SqlCommand RelSqlCommand = new SqlCommand(strSql,conn1);
				try
				{
					// The test connections are closed after opening, so the connection is reopened
					// here; if both tests failed this Open throws a SqlException, which is caught
					// and leaves the list empty.
					if(conn1.State ==ConnectionState.Closed)
					{
						conn1.Open();
					}
					SqlDataReader objDataReader =null;
					objDataReader = RelSqlCommand.ExecuteReader();

					cmb_Database.Items.Clear();
					while(objDataReader.Read())
					{
						cmb_Database.Items.Add(objDataReader["Name"].ToString());
					}
					objDataReader.Close();
				}
				catch(System.Data.SqlClient.SqlException )
				{
					conn1.Close();
					RelSqlCommand.Dispose();

				}

			}

			conn1.Dispose();
			// IndexOf returns -1 when the default database is not in the list, and setting
			// SelectedIndex to -1 leaves nothing selected.
			if (strDatabase.Trim().Length >0)
				cmb_Database.SelectedIndex =cmb_Database.Items.IndexOf(strDatabase);

		}

		private bool ConnectDatabase()
		{
			return false;
		}

		/// <summary>
		/// Returns true when either the integrated or the user/password connection opens; the
		/// connection is handed to objBackUp closed.
		/// </summary>
		private bool SetConnection(string strServer,string strUser,string strPassword)
		{
			string strConn;
			SqlConnection Conn =new SqlConnection();
			try
			{
				strConn = "data source = "+ strServer+ "; initial catalog=master";
				strConn+=";trusted_connection=true;persist security info=False";
				Conn.ConnectionString=strConn;
				Conn.Open();
				Conn.Close();
				objBackUp.Connection=Conn;
			}
			catch
			{
				strConn ="data source = "+ strServer+ "; initial catalog=master";
				strConn+=";trusted_connection=false;persist security info=False;";
				strConn = strConn+"user id="+strUser+";password="+strPassword;
				Conn = new SqlConnection(strConn);

				try
				{
					Conn.Open();
					Conn.Close();
					objBackUp.Connection=Conn;
				}
				catch
				{
					return false;
				}

			}
			return true;
		}

		private void cmb_Database_Enter(object sender, System.EventArgs e)
		{
		}

		private void txt_Server_Leave(object sender, System.EventArgs e)
		{
			// Reloads the database list so it matches whatever server name was typed.
			PopulateDatabase(txt_Server.Text.Trim());
		}
	}
}
