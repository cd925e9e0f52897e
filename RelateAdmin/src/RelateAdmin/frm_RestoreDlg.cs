/*
 * Dialog that restores a SQL Server database from a backup file and then prepares the restored
 * database's lock table. When the form is built, and again whenever the server box loses focus, it
 * connects to master and fills the database list from sysdatabases. OK runs a fixed chain: test a
 * master connection and hand it to the Restore object, check the database name and file, run the
 * restore, open a connection to the restored database for a new UserLock, then initialize its lock
 * table. Each connection step tries one login method and falls back to another. A step that
 * reports failure shows a message and stops the chain.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;

namespace RelateAdmin
{
    public class frm_RestoreDlg : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button btn_Cancel;
        private System.Windows.Forms.Button btn_OK;
        private System.Windows.Forms.TextBox memo_Location;
        private System.Windows.Forms.TextBox memo_Description;
        private System.Windows.Forms.TextBox txt_Name;
        private System.Windows.Forms.Label lbl_Description;
        private System.Windows.Forms.Label lbl_Name;
        private System.Windows.Forms.Label lbl_Database;
        /// <summary>
        /// Start as the application's configured server and database. After each reload,
        /// PopulateDatabase uses strDatabase to choose the default selection.
        /// </summary>
        private string strServer;
        private string strDatabase;
        private string strUser;
        private System.Windows.Forms.Label lbl_Location;
        private System.Windows.Forms.OpenFileDialog opendlg_Backup;
        private System.Windows.Forms.ComboBox cmb_Database;
        /// <summary>
        /// Created only if PopulateDatabase returns without throwing. SetConnection assigns its
        /// Connection, and RestoreData sets its Database and Files.
        /// </summary>
        private Restore objRestore;
        private bool boolConnected;
        private string strPassword = "";

		/// <summary>
		/// A new instance is created by each ConnectToDatabase call. btn_OK_Click then uses it to
		/// initialize the lock table.
		/// </summary>
		private UserLock objUserLock;
        private System.Windows.Forms.TextBox txt_Server;
        private System.Windows.Forms.Label lbl_Server;


        private System.ComponentModel.Container components = null;

        public frm_RestoreDlg()
        {
            InitializeComponent();
            strServer = RelateFunctions.GetServerName();
            strDatabase = RelateFunctions.GetDatabaseName();
            // strUser and strPassword are used only for the SQL-login fallback in SetConnection,
            // after the Windows-authentication attempt throws.
            strUser = "sa";
            strPassword = "";


            txt_Server.Text = strServer;
            cmb_Database.Text = strDatabase;
		
            // If loading the list throws, objRestore is never created, so OK is disabled and
            // btn_OK_Click, which needs objRestore, cannot run.
            try
            {
                PopulateDatabase(strServer);
                objRestore = new Restore();

            }
            catch (System.Exception Exc)
            {
                btn_OK.Enabled = false;
                RelateMessage.MsgInformation (Exc.Message );
            }

        }

     

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frm_RestoreDlg));
			this.btn_Cancel = new System.Windows.Forms.Button();
			this.btn_OK = new System.Windows.Forms.Button();
			this.memo_Location = new System.Windows.Forms.TextBox();
			this.memo_Description = new System.Windows.Forms.TextBox();
			this.txt_Name = new System.Windows.Forms.TextBox();
			this.lbl_Description = new System.Windows.Forms.Label();
			this.lbl_Name = new System.Windows.Forms.Label();
			this.lbl_Database = new System.Windows.Forms.Label();
			this.lbl_Location = new System.Windows.Forms.Label();
			this.opendlg_Backup = new System.Windows.Forms.OpenFileDialog();
			this.cmb_Database = new System.Windows.Forms.ComboBox();
			this.txt_Server = new System.Windows.Forms.TextBox();
			this.lbl_Server = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// btn_Cancel
			// 
			this.btn_Cancel.Location = new System.Drawing.Point(391, 200);
			this.btn_Cancel.Name = "btn_Cancel";
			this.btn_Cancel.Size = new System.Drawing.Size(75, 25);
			this.btn_Cancel.TabIndex = 5;
			this.btn_Cancel.Text = "&Cancel";
			this.btn_Cancel.Click += new System.EventHandler(this.btn_Cancel_Click);
			// 
			// btn_OK
			// 
			this.btn_OK.Location = new System.Drawing.Point(311, 200);
			this.btn_OK.Name = "btn_OK";
			this.btn_OK.Size = new System.Drawing.Size(75, 25);
			this.btn_OK.TabIndex = 4;
			this.btn_OK.Text = "&OK";
			this.btn_OK.Click += new System.EventHandler(this.btn_OK_Click);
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
			// memo_Description
			// 
			this.memo_Description.Location = new System.Drawing.Point(149, 103);
			this.memo_Description.Multiline = true;
			this.memo_Description.Name = "memo_Description";
			this.memo_Description.ReadOnly = true;
			this.memo_Description.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.memo_Description.Size = new System.Drawing.Size(319, 41);
			this.memo_Description.TabIndex = 4;
			// 
			// txt_Name
			// 
			this.txt_Name.Location = new System.Drawing.Point(149, 74);
			this.txt_Name.Name = "txt_Name";
			this.txt_Name.ReadOnly = true;
			this.txt_Name.Size = new System.Drawing.Size(319, 21);
			this.txt_Name.TabIndex = 3;
			this.txt_Name.TabStop = false;
			// 
			// lbl_Description
			// 
			this.lbl_Description.AutoSize = true;
			this.lbl_Description.Location = new System.Drawing.Point(12, 104);
			this.lbl_Description.Name = "lbl_Description";
			this.lbl_Description.Size = new System.Drawing.Size(116, 13);
			this.lbl_Description.TabIndex = 0;
			this.lbl_Description.Text = "Backup Set Description";
			// 
			// lbl_Name
			// 
			this.lbl_Name.AutoSize = true;
			this.lbl_Name.Location = new System.Drawing.Point(12, 77);
			this.lbl_Name.Name = "lbl_Name";
			this.lbl_Name.Size = new System.Drawing.Size(90, 13);
			this.lbl_Name.TabIndex = 0;
			this.lbl_Name.Text = "Backup Set Name";
			// 
			// lbl_Database
			// 
			this.lbl_Database.AutoSize = true;
			this.lbl_Database.Location = new System.Drawing.Point(12, 48);
			this.lbl_Database.Name = "lbl_Database";
			this.lbl_Database.Size = new System.Drawing.Size(83, 13);
			this.lbl_Database.TabIndex = 0;
			this.lbl_Database.Text = "Database Name";
			// 
			// lbl_Location
			// 
			this.lbl_Location.AutoSize = true;
			this.lbl_Location.Cursor = System.Windows.Forms.Cursors.Hand;
			this.lbl_Location.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Underline);
			this.lbl_Location.ForeColor = System.Drawing.Color.Blue;
			this.lbl_Location.Location = new System.Drawing.Point(12, 152);
			this.lbl_Location.Name = "lbl_Location";
			this.lbl_Location.Size = new System.Drawing.Size(72, 13);
			this.lbl_Location.TabIndex = 0;
			this.lbl_Location.Text = "Restore From";
			this.lbl_Location.Click += new System.EventHandler(this.lbl_Location_Click);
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
			// cmb_Database
			// 
			this.cmb_Database.Font = new System.Drawing.Font("Tahoma", 8F);
			this.cmb_Database.Location = new System.Drawing.Point(149, 45);
			this.cmb_Database.Name = "cmb_Database";
			this.cmb_Database.Size = new System.Drawing.Size(200, 21);
			this.cmb_Database.TabIndex = 2;
			this.cmb_Database.Enter += new System.EventHandler(this.cmb_Database_Enter);
			// 
			// txt_Server
			// 
			this.txt_Server.Location = new System.Drawing.Point(149, 16);
			this.txt_Server.Name = "txt_Server";
			this.txt_Server.Size = new System.Drawing.Size(200, 21);
			this.txt_Server.TabIndex = 1;
			this.txt_Server.TabStop = false;
			this.txt_Server.Leave += new System.EventHandler(this.txt_Server_Leave);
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
			// frm_RestoreDlg
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(482, 240);
			this.Controls.Add(this.txt_Server);
			this.Controls.Add(this.lbl_Server);
			this.Controls.Add(this.cmb_Database);
			this.Controls.Add(this.lbl_Location);
			this.Controls.Add(this.lbl_Description);
			this.Controls.Add(this.lbl_Name);
			this.Controls.Add(this.lbl_Database);
			this.Controls.Add(this.memo_Location);
			this.Controls.Add(this.memo_Description);
			this.Controls.Add(this.txt_Name);
			this.Controls.Add(this.btn_Cancel);
			this.Controls.Add(this.btn_OK);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frm_RestoreDlg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Restore DRIVE Data";
			this.ResumeLayout(false);
			this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Each step depends on the one before it: SetConnection gives objRestore its connection,
        /// and ConnectToDatabase creates the objUserLock that the lock-table step uses. The dialog
        /// closes after a successful lock-table step or a failed one. On other failures it stays
        /// open so the user can try again.
        /// </summary>
        private void btn_OK_Click(object sender, System.EventArgs e)
        {
 			if (!SetConnection (txt_Server.Text.Trim (),strUser ,strPassword ))
            {
                RelateMessage.MsgInformation ("Could not connect to server " + txt_Server.Text.Trim ());
                return;
            }

            if (RestoreData() )
            {
                if (ConnectToDatabase ())
                {                    
                    if (objUserLock.InitializeLockTable ())
                    {
                        MessageBox.Show ("Restore of '" + cmb_Database.Text.Trim() + "' Completed successfully","Information",MessageBoxButtons.OK ,MessageBoxIcon.Information );
                        Close();
                    }
                    else
                    {
                        RelateMessage.MsgInformation (objUserLock.ErrorMsg);
                        Close ();
                    }
                }
                else
                    RelateMessage.MsgInformation ("Could not connect to database " + cmb_Database.Text.Trim () + " on server " + txt_Server.Text.Trim ());
            }
        }

        private void btn_Cancel_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Returns false when either field is empty, and the validator has already shown a message,
        /// or when the restore fails.
        /// The wait cursor is reset on every path that leaves the try.
        /// </summary>
        private bool RestoreData()
        {
            if (!IsValidFile()) 
                return false;
            else
            {
                try
                {
                    Cursor.Current = Cursors.WaitCursor;
                    // Both values are set just before SQLRestore. The database name is trimmed,
                    // while the location text is passed as typed.
                    objRestore.Database = cmb_Database.Text.Trim ();
                    objRestore.Files  = memo_Location.Text ;
                    try
                    {
                        if (!objRestore.SQLRestore ())
                        {
                            Cursor.Current = Cursors.Default;
                            RelateMessage.MsgInformation ("Could not restore database " + cmb_Database.Text.Trim ());
                            return false;
                        }
                    }
                    catch
                    {
                    }
                    Cursor.Current = Cursors.Default;
                    return true;
                }
                catch (System.Exception Exc)
                {
                    Cursor.Current = Cursors.Default;
                    RelateMessage.MsgInformation (Exc.Message );
                    return false;
                }
            }
        }
		
		/// <summary>
		/// Tests a connection to master with Windows authentication first, then falls back to a
		/// login with the given user and password. The parameters hide the fields of the same names.
		/// The connection is opened and closed only as a test, and is handed to objRestore closed.
		/// </summary>
		private bool SetConnection(string strServer,string strUser,string strPassword)
		{
			string strConn ; 
			SqlConnection  objConn = new SqlConnection ();
		    try 
		    {
                strConn = "data source = " +  strServer  + "; initial catalog=master";
                strConn += ";trusted_connection=true;persist security info=False";
			    objConn.ConnectionString = strConn ;
			    objConn.Open ();
			    objConn.Close ();
			    objRestore.Connection = objConn;
            }
			catch 
			{
                // The Windows authentication attempt threw, so the same SqlConnection object is
                // reused with the given user and password.
                strConn = "data source = " +  strServer  + "; initial catalog=master";
                strConn += ";trusted_connection=false;persist security info=False;";
                strConn += "user id=" + strUser + ";password=" + strPassword;
				objConn.ConnectionString = strConn ;
				try
				{
					objConn.Open ();
					objConn.Close ();
					objRestore.Connection = objConn;
				}
				catch
				{
					return false;
				}
			}			
			return true;

		}

        /// <summary>
        /// Tests a connection to the chosen database, first as sa with no password and then with
        /// integrated security. The connection that opens is handed, closed, to a new UserLock.
        /// Returns false if neither login opens.
        /// </summary>
        private bool ConnectToDatabase()
        {
            string strConn,strServer;
			string strDB="";

            objUserLock  = new UserLock ();
            
            strServer = txt_Server.Text.Trim ();
			strDB = cmb_Database.Text.Trim ();
           
            try
            {
                SqlConnection objConn;
                try
                {

                    strConn = "data source = " +  strServer  + "; initial catalog=" + strDB;
                    strConn += ";persist security info=False;";
                    strConn += "user id=sa";
                    // A new SqlConnection is built for each attempt, unlike SetConnection, which
                    // reuses one object.
                    objConn = new SqlConnection (strConn);
                    objConn.Open ();
                    objConn.Close ();
                    objUserLock.Connection  = objConn;
                }
                catch
                {
                    strConn = "data source = " +  strServer  + "; initial catalog=" + strDB;
                    strConn += ";integrated security=SSPI;persist security info=False";
                    objConn = new SqlConnection (strConn);
                    try
                    {
                        objConn.Open ();
                        objConn.Close ();
                    }
                    catch
                    {
                        return false;
                    }
                    objUserLock.Connection  = objConn;
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Appends .Bak only when the chosen path has no dot after its first character, and a dot
        /// anywhere in the path counts. Example: C:\Backup\Relate becomes C:\Backup\Relate.Bak.
        /// CheckFileExists and ValidateNames are off, so a new or typed name is accepted.
        /// </summary>
        private void lbl_Location_Click(object sender, System.EventArgs e)
        {
            if (opendlg_Backup.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string strFileName="";
                int intPos=0;
                strFileName = opendlg_Backup.FileName ;
                intPos = strFileName.IndexOf (".");
                if (!(intPos>0))
                    strFileName += ".Bak";
                memo_Location.Text  = strFileName ;
            }       
        }

        /// <summary>
        /// Clears the list, and leaves it empty for a blank server. Otherwise it tries a master
        /// connection with Windows authentication, then as sa with no password, lists database
        /// names in name order, and reselects strDatabase if it is present.
        /// </summary>
        private void PopulateDatabase (string strServer)
        {
            cmb_Database.Items.Clear ();
            if (strServer.Trim().Length == 0)
                return;

            bool boolConnect = false;
            string strConn;
            // One SqlConnection is reused for both login attempts and the query, so the query
            // opens whichever connection string was set last.
            SqlConnection  objConn = new SqlConnection ();

			try 
			{
				strConn = "data source = " +  strServer  + "; initial catalog = master";
                strConn += ";trusted_connection=true;persist security info=False";
                objConn.ConnectionString = strConn;
				objConn.Open  ();
				objConn.Close ();
				boolConnect = true;
            }
			catch 
			{
				strConn = "data source = " +  strServer  + "; initial catalog = master";
                strConn += ";trusted_connection=false;persist security info=False;";
                strConn += "user id=sa";
				objConn.ConnectionString = strConn ;
				try
				{
					objConn.Open ();
					objConn.Close ();
					boolConnect = true;
				}
				catch  
				{
				}
			}
	
			int intConnect=1;         
            boolConnect = (intConnect>0);
            if (intConnect>0)
            {
                string strSQL="";
                             
                strSQL = @"SELECT Name FROM sysdatabases  ORDER BY Name " ;
                SqlCommand cmdDelete = new SqlCommand (strSQL,objConn);
                try
                {
                    // Both test attempts close the connection, so it is normally reopened here
                    // with the last connection string set.
                    if (objConn.State == ConnectionState.Closed)
                    {
                        objConn.Open ();
                    }
                    SqlDataReader drDelete = null;
                    drDelete  = cmdDelete.ExecuteReader();
                    cmb_Database.Items.Clear ();                
                    while (drDelete.Read ()==true)
                    {
                        cmb_Database.Items.Add (drDelete["Name"].ToString ());
                    }
                    drDelete.Close();
                }
                catch  (SqlException )
                {
                    objConn.Close ();
                    cmdDelete.Dispose();            
                }
            }
            objConn.Dispose ();
            
            if (strDatabase.Trim().Length > 0)
            {
                // Items.IndexOf needs the whole string to match, so a name the server does not
                // list gives -1 and the text is cleared.
                cmb_Database.SelectedIndex = cmb_Database.Items.IndexOf (strDatabase);
                if (cmb_Database.SelectedIndex == -1)
                    cmb_Database.Text = "";
                    
            }

        }

        /// <summary>
        /// Checks the database name first and then the backup location, stopping at the first blank
        /// one. That check prompts through MsgEnter and moves focus to the field that needs
        /// filling.
        /// </summary>
        private bool IsValidFile()
        {
           if (cmb_Database.Text.Trim().Length == 0) 
            {
                RelateMessage.MsgEnter ("or Select Database Name");
                RelateFunctions.SetFocus(cmb_Database );                
                return false;
            }

            if (memo_Location.Text.Trim().Length == 0) 
            {
                RelateMessage.MsgEnter ("Backup directory and filename");
                RelateFunctions.SetFocus(memo_Location );                
                return false;
            }

            return true;

        }

        private void cmb_Database_Enter(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Reloads the list for whatever server is typed, each time the box loses focus. strServer
        /// is not updated, because the OK path reads txt_Server.Text directly.
        /// </summary>
        private void txt_Server_Leave(object sender, System.EventArgs e)
        {
            PopulateDatabase(txt_Server.Text.Trim());	
        }
    }
}
