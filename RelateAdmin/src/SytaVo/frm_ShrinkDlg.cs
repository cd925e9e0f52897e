/*
 * Lets the user pick a SQL Server and database and shrink that database through a Shrink object.
 * Server and database names are prefilled from RelateFunctions, and entering the database box
 * refills its list from the server's sysdatabases. On Shrink, IsValidData checks the two text
 * fields and tests a connection to the chosen database. The three-argument SetConnection then
 * tests a connection to master and hands it to objShrink, after which the option flags and percent
 * are set and ShrinkDBase runs. Each connection attempt tries Windows authentication first and
 * falls back to the sa login.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data .SqlClient;
using System.Data .SqlTypes;
using System.Security.Principal;

namespace SytaVo
{
    /// <summary>
    /// Summary description for frm_ShrinkDlg.
    /// </summary>
    public class frm_ShrinkDlg : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button btn_Cancel;
        private System.Windows.Forms.Button btn_OK;
        /// <summary>
        /// Prefilled by the constructor and overwritten with the trimmed text-box values by
        /// IsValidData, which the two SetConnection overloads then read.
        /// </summary>
        private String strServer;
        private String strDatabase;
        private String strUser;
        /// <summary>
        /// Created once per dialog and reused for every Shrink click, which is why btn_OK_Click
        /// resets its fields before each run.
        /// </summary>
        private Shrink objShrink;
        private System.Windows.Forms.DialogResult DlgResult;
        private System.Windows.Forms.OpenFileDialog opendlg_Backup;
        private System.Windows.Forms.Label lbl_Database;
        public String BackUpFileName;
        private System.Windows.Forms.ComboBox cmb_Database;
        private System.Windows.Forms.Label lbl_Server;
        private System.Windows.Forms.NumericUpDown spn_percent;
        private System.Windows.Forms.Label lbl_percent;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton rbtn_Default;
        private System.Windows.Forms.RadioButton rbtn_EmptyFile;
        private System.Windows.Forms.RadioButton rbtn_NoTruncate;
        private System.Windows.Forms.RadioButton rbtn_TruncateOnly;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txt_Server;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit Dispose, where disposing is true, and not
            // from a finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
     
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frm_ShrinkDlg));
            btn_Cancel = new System.Windows.Forms.Button();
            btn_OK = new System.Windows.Forms.Button();
            opendlg_Backup = new System.Windows.Forms.OpenFileDialog();
            lbl_Database = new System.Windows.Forms.Label();
            cmb_Database = new System.Windows.Forms.ComboBox();
            lbl_Server = new System.Windows.Forms.Label();
            txt_Server = new System.Windows.Forms.TextBox();
            spn_percent = new System.Windows.Forms.NumericUpDown();
            lbl_percent = new System.Windows.Forms.Label();
            groupBox1 = new System.Windows.Forms.GroupBox();
            rbtn_TruncateOnly = new System.Windows.Forms.RadioButton();
            rbtn_NoTruncate = new System.Windows.Forms.RadioButton();
            rbtn_EmptyFile = new System.Windows.Forms.RadioButton();
            rbtn_Default = new System.Windows.Forms.RadioButton();
            label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(spn_percent)).BeginInit();
            groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btn_Cancel
            // 
            btn_Cancel.Location = new System.Drawing.Point(248, 176);
            btn_Cancel.Name = "btn_Cancel";
            btn_Cancel.Size = new System.Drawing.Size(72, 23);
            btn_Cancel.TabIndex = 6;
            btn_Cancel.Text = "&Cancel";
            btn_Cancel.Click += new System.EventHandler(this.btn_Cancel_Click);
            // 
            // btn_OK
            // 
            btn_OK.Location = new System.Drawing.Point(168, 176);
            btn_OK.Name = "btn_OK";
            btn_OK.Size = new System.Drawing.Size(72, 23);
            btn_OK.TabIndex = 5;
            btn_OK.Text = "&Shrink";
            btn_OK.Click += new System.EventHandler(this.btn_OK_Click);
            // 
            // opendlg_Backup
            // 
            opendlg_Backup.CheckFileExists = false;
            opendlg_Backup.DefaultExt = "Bak";
            opendlg_Backup.Filter = "Orbis Backup Files (*.Bak)|*.Bak|All files (*.*)|*.*";
            opendlg_Backup.RestoreDirectory = true;
            opendlg_Backup.Title = "Select Backup File";
            opendlg_Backup.ValidateNames = false;
            // 
            // lbl_Database
            // 
            lbl_Database.AutoSize = true;
            lbl_Database.Location = new System.Drawing.Point(20, 44);
            lbl_Database.Name = "lbl_Database";
            lbl_Database.Size = new System.Drawing.Size(85, 13);
            lbl_Database.TabIndex = 0;
            lbl_Database.Text = "Select Database";
            // 
            // cmb_Database
            // 
            cmb_Database.Font = new System.Drawing.Font("Tahoma", 8F);
            cmb_Database.Location = new System.Drawing.Point(122, 42);
            cmb_Database.Name = "cmb_Database";
            cmb_Database.Size = new System.Drawing.Size(196, 21);
            cmb_Database.TabIndex = 1;
            cmb_Database.Enter += new System.EventHandler(this.cmb_Database_Enter);
            // 
            // lbl_Server
            // 
            lbl_Server.AutoSize = true;
            lbl_Server.Location = new System.Drawing.Point(20, 12);
            lbl_Server.Name = "lbl_Server";
            lbl_Server.Size = new System.Drawing.Size(69, 13);
            lbl_Server.TabIndex = 0;
            lbl_Server.Text = "Server Name";
            // 
            // txt_Server
            // 
            txt_Server.Location = new System.Drawing.Point(122, 10);
            txt_Server.Name = "txt_Server";
            txt_Server.Size = new System.Drawing.Size(196, 21);
            txt_Server.TabIndex = 0;
            // 
            // spn_percent
            // 
            spn_percent.Location = new System.Drawing.Point(265, 72);
            spn_percent.Maximum = new decimal(new int[] {
                                                            99,
                                                            0,
                                                            0,
                                                            0});
            spn_percent.Name = "spn_percent";
            spn_percent.Size = new System.Drawing.Size(51, 21);
            spn_percent.TabIndex = 3;
            spn_percent.Value = new decimal(new int[] {
                                                          5,
                                                          0,
                                                          0,
                                                          0});
            // 
            // lbl_percent
            // 
            lbl_percent.AutoSize = true;
            lbl_percent.Location = new System.Drawing.Point(20, 76);
            lbl_percent.Name = "lbl_percent";
            lbl_percent.Size = new System.Drawing.Size(210, 13);
            lbl_percent.TabIndex = 10;
            lbl_percent.Text = "Maximum free space in files after shrinking";
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(rbtn_TruncateOnly);
            groupBox1.Controls.Add(rbtn_NoTruncate);
            groupBox1.Controls.Add(rbtn_EmptyFile);
            groupBox1.Controls.Add(rbtn_Default);
            groupBox1.Location = new System.Drawing.Point(11, 106);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(310, 59);
            groupBox1.TabIndex = 4;
            groupBox1.TabStop = false;
            groupBox1.Text = "Shrink Option";
            // 
            // rbtn_TruncateOnly
            // 
            rbtn_TruncateOnly.FlatStyle = System.Windows.Forms.FlatStyle.System;
            rbtn_TruncateOnly.Location = new System.Drawing.Point(205, 24);
            rbtn_TruncateOnly.Name = "rbtn_TruncateOnly";
            rbtn_TruncateOnly.Size = new System.Drawing.Size(95, 20);
            rbtn_TruncateOnly.TabIndex = 2;
            rbtn_TruncateOnly.TabStop = true;
            rbtn_TruncateOnly.Text = "Truncate Only";
            // 
            // rbtn_NoTruncate
            // 
            rbtn_NoTruncate.FlatStyle = System.Windows.Forms.FlatStyle.System;
            rbtn_NoTruncate.Location = new System.Drawing.Point(102, 24);
            rbtn_NoTruncate.Name = "rbtn_NoTruncate";
            rbtn_NoTruncate.Size = new System.Drawing.Size(90, 20);
            rbtn_NoTruncate.TabIndex = 1;
            rbtn_NoTruncate.TabStop = true;
            rbtn_NoTruncate.Text = "No Truncate";
            // 
            // rbtn_EmptyFile
            // 
            rbtn_EmptyFile.FlatStyle = System.Windows.Forms.FlatStyle.System;
            rbtn_EmptyFile.Location = new System.Drawing.Point(176, 66);
            rbtn_EmptyFile.Name = "rbtn_EmptyFile";
            rbtn_EmptyFile.Size = new System.Drawing.Size(95, 20);
            rbtn_EmptyFile.TabIndex = 1;
            rbtn_EmptyFile.Text = "Empty File";
            rbtn_EmptyFile.Visible = false;
            // 
            // rbtn_Default
            // 
            rbtn_Default.Checked = true;
            rbtn_Default.FlatStyle = System.Windows.Forms.FlatStyle.System;
            rbtn_Default.Location = new System.Drawing.Point(10, 24);
            rbtn_Default.Name = "rbtn_Default";
            rbtn_Default.Size = new System.Drawing.Size(78, 20);
            rbtn_Default.TabIndex = 0;
            rbtn_Default.TabStop = true;
            rbtn_Default.Text = "Default";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(317, 76);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(18, 13);
            label1.TabIndex = 12;
            label1.Text = "%";
            // 
            // frm_ShrinkDlg
            // 
            AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            ClientSize = new System.Drawing.Size(339, 208);
            Controls.Add(label1);
            Controls.Add(groupBox1);
            Controls.Add(lbl_percent);
            Controls.Add(txt_Server);
            Controls.Add(lbl_Server);
            Controls.Add(lbl_Database);
            Controls.Add(spn_percent);
            Controls.Add(cmb_Database);
            Controls.Add(btn_Cancel);
            Controls.Add(btn_OK);
            Font = new System.Drawing.Font("Tahoma", 8.25F);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frm_ShrinkDlg";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "Shrink DRIVE Data";
            ((System.ComponentModel.ISupportInitialize)(spn_percent)).EndInit();
            groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Passed, together with strUser, to the three-argument SetConnection.
        /// </summary>
        private string strPassword = "";


        /// <summary>
        /// Server and database are prefilled from the registry. The login is fixed to sa with an
        /// empty password.
        /// </summary>
        public frm_ShrinkDlg()
        {
            DlgResult = DialogResult.None;
            InitializeComponent();
            strServer = RelateFunctions.GetServerName();
            strDatabase = RelateFunctions.GetDatabaseName();
            strUser = "sa";
            strPassword = "";
            txt_Server.Text = strServer;
            cmb_Database.Text = strDatabase;
            try
            {
                // If construction throws, the Shrink button is disabled, so btn_OK_Click cannot
                // run with objShrink unset.
                objShrink = new Shrink();
            }
            catch (Exception exp)
            {
                btn_OK.Enabled = false;
                RelateMessage.MsgInformation(exp.Message);
            }
        }

        /// <summary>
        /// Closing a form shown with ShowDialog without setting DialogResult gives the caller
        /// Cancel.
        /// </summary>
        private void btn_Cancel_Click(object sender, System.EventArgs e)
        {
                Close();
        }

        /// <summary>
        /// Refills the list with database names read from master's sysdatabases, trying Windows
        /// authentication first and then sa. A blank server leaves the list empty.
        /// </summary>
        private void PopulateDatabase(String strServer)
        {
          // Cleared before the blank-server check, so a blank server leaves the list empty rather
          // than stale.
          cmb_Database.Items.Clear();
          if (strServer.Trim().Length == 0) return;

          bool boolConnect = false;
          String strConnection;
          SqlConnection objConnection = new SqlConnection();
          try
          {
            // First attempt uses Windows authentication against master, which holds sysdatabases.
            strConnection = "data source = " + strServer + @"; initial catalog = master";
			strConnection += ";trusted_connection=true;persist security info=False";
            objConnection.ConnectionString = strConnection;
            objConnection.Open();
            objConnection.Close();
            boolConnect = true;
          }
          catch
          {
            // Fallback login as sa. The same connection object is reused, and after a failed Open
            // it is closed, so its connection string can be replaced.
            strConnection = "data source = " + strServer + @"; initial catalog = master";
            strConnection += ";trusted_connection=false;persist security info=False;";
            strConnection += "user id=sa";
            objConnection.ConnectionString = strConnection;
            try
            {
              objConnection.Open();
              objConnection.Close();
              boolConnect = true; 
            }
            catch
            {} 
          }


          // intLogin is always 1, so the query runs whatever the connection attempts returned. A
          // failed connection then ends in the SqlException handler, leaving the list empty.
          int intLogin = 1;
          boolConnect = (intLogin != 0 ? true : false);
          if (intLogin != 0 )
          {
            String strSQL = "";
            strSQL = "SELECT Name FROM sysdatabases "
              + " ORDER BY Name ";

            // Runs on whichever connection string was set last: the Windows one if that test
            // opened, otherwise the sa one.
            SqlCommand objCommand = new SqlCommand(strSQL,objConnection);
            try
            {
                // The test connections above end closed, so the connection is reopened for the
                // reader.
                if (objConnection.State == ConnectionState.Closed)
                {
                    objConnection.Open();
                }
              SqlDataReader objReader=null;
              objReader = objCommand.ExecuteReader();

              cmb_Database.Items.Clear();
              while (objReader.Read())
              {
                cmb_Database.Items.Add(objReader["Name"].ToString());
              }
              // The reader is closed, but the connection stays open until the Dispose below.
              objReader.Close();
            }
            catch(SqlException )
            {
              // Only SqlException is caught here; any other exception escapes to the Enter event
              // of the combo box.
              objConnection.Close();
              objCommand.Dispose();
            }
          }
          // Reached on the success path and after a SqlException, releasing the connection either
          // way.
          objConnection.Dispose();
        }

    private bool ConnectDatabase()
    {
        return false;
    }

    private bool ConnectServer()
    {
        return false;
    }

    /// <summary>
    /// Checks in order: server text, database text, then a test connection. The first failure shows
    /// a message, moves the focus and returns false.
    /// </summary>
    private bool IsValidData()
    {
      bool boolReturn = true;

      // The server is checked before the database, so with both blank only the server message is
      // shown.
      if (txt_Server.Text.Trim().Length == 0) 
      {
          RelateMessage.MsgEnter("Server ");
          RelateFunctions.SetFocus(txt_Server);
          return false;
      }
      if (cmb_Database.Text.Trim().Length == 0) 
      {
          RelateMessage.MsgEnter("Database ");
          RelateFunctions.SetFocus(cmb_Database);
          return false;
      }
      // Stored trimmed, so a value such as " DB1 " reaches the connection string as "DB1".
      strServer = txt_Server.Text.Trim();
      strDatabase = cmb_Database.Text.Trim();
      if (!SetConnection())
      {
          RelateFunctions.SetFocus(txt_Server);
          return false;
      }
      return boolReturn;
    }

    /// <summary>
    /// Tests the server and database taken from the text boxes by IsValidData.
    /// The connection is only tested and never kept.
    /// </summary>
    private bool SetConnection()
    {
          String strConnection;
          SqlConnection objConn = new SqlConnection();
          try
          {
              // Unlike the master connection used for the shrink, this names the chosen database,
              // so a database the login cannot open fails both attempts.
              strConnection = "data source = " + strServer + @"; initial catalog=" + strDatabase;
              strConnection += ";trusted_connection=true;persist security info=False";
              objConn.ConnectionString = strConnection;
              objConn.Open();
              objConn.Close();
          }
          catch
          {
              strConnection = "data source = " + strServer + @"; initial catalog=" + strDatabase;
              strConnection += ";trusted_connection=false;persist security info=False;";
              strConnection += "user id=sa";
              // A fresh connection object carries the sa string; the failed Windows one is left
              // for collection.
              objConn = new SqlConnection(strConnection);
              try
              {
                  objConn.Open();
                  objConn.Close();
              }
              catch
              {
                  return false;
              }
          }
          return true;
      }

    private void btn_OK_Click(object sender, System.EventArgs e)
    {
        if (IsValidData())
        {
            // Shown while the connection tests and the shrink run, which can take up to the Shrink
            // command timeout.
            Cursor.Current = Cursors.WaitCursor;
            // Connects to master on the server entered in the dialog, using the three-argument overload below.
            if (SetConnection(strServer, strUser, strPassword)) 
            {
                try
                {
                    // Reset first so that only the option of the currently checked radio button is
                    // "Y".
                    objShrink.InitDatabaseFields();
                    // Same trimmed text that IsValidData just tested.
                    objShrink.Database = cmb_Database.Text.Trim();
                    // The spinner's maximum is 99, so the cast to int never loses a value.
                    objShrink.Percent = (int)spn_percent.Value;

                    // The radio buttons share groupBox1, so at most one is checked; rbtn_Default
                    // starts checked and rbtn_EmptyFile is hidden, so one of the three visible
                    // options sets its flag.
                    if (rbtn_Default.Checked)     objShrink.Default = "Y";
                    if (rbtn_EmptyFile.Checked)   objShrink.EmptyFile = "Y";
                    if (rbtn_NoTruncate.Checked) objShrink.NoTruncate = "Y";
                    if (rbtn_TruncateOnly.Checked) objShrink.TruncateOnly = "Y";
                    // A false result shows no message and leaves the dialog open for another try.
                    if (objShrink.ShrinkDBase())
                    {
                        RelateMessage.MsgInformation("The database has been shrunk successfully");
                        // For a form shown with ShowDialog, setting DialogResult closes it and
                        // returns OK to the caller.
                        DialogResult = DialogResult.OK;
                    }
                }
                catch(Exception exp)
                {
                    // Shows the full exception text, stack trace included, rather than only the
                    // message.
                    RelateMessage.MsgInformation(exp.ToString());
                }
            }
            // Restored after success, failure or a caught exception alike.
            Cursor.Current = Cursors.Default;
        }
    }
    /// <summary>
    /// Connects to master because the shrink names its target database through a parameter. The
    /// tested, closed connection is handed to objShrink, which opens it itself. Returns false only
    /// when both Windows and sa logins fail.
    /// </summary>
    private bool SetConnection(String strServer,String strUser,String strPassword)
    {
          String strConnection;
          SqlConnection objConn = new SqlConnection();
          try
          {
              // Always master here, whatever database was chosen, since the target name goes to
              // ShrinkDBase as a parameter.
              strConnection = "data source = " + strServer + @"; initial catalog=master";
              strConnection += ";trusted_connection=true;persist security info=False";
              objConn.ConnectionString = strConnection;
              objConn.Open();
              objConn.Close();
              // The connection is stored closed; ShrinkDBase opens it itself before running the
              // command.
              objShrink.Connection = objConn;
          }
          catch
          {
              strConnection = "data source = " + strServer + @"; initial catalog=master";
              strConnection += ";trusted_connection=false;persist security info=False;";
              strConnection += "user id=sa";
              // Safe to reassign the string because the failed Open leaves the connection closed.
              objConn.ConnectionString = strConnection;
              try
              {
                  objConn.Open();
                  objConn.Close();
                  objShrink.Connection = objConn;
              }
              catch
              {
                  // Both logins failed, so objShrink keeps whatever connection an earlier click
                  // gave it and the shrink is skipped.
                  return false;
              }
          }
          return true;
      }

    private void btn_Populate_Click(object sender, System.EventArgs e)
    {
    }

    /// <summary>
    /// Wired to the Enter event in InitializeComponent, so a server name typed after the last visit
    /// is picked up the next time the box gets the focus.
    /// </summary>
    private void cmb_Database_Enter(object sender, System.EventArgs e)
    {
        // The list is rebuilt each time the combo box gets the focus, using the server name as
        // currently typed.
        PopulateDatabase(txt_Server.Text.Trim());
    }

    }
}
