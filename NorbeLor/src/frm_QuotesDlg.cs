/*
 * Shows one quote record in a fixed-size dialog and can insert or update it through
 * VelroZo.Quotes. The detailed constructor fills the lookup combos from the database and loads the
 * passed values into the controls. It also rebuilds the attachment list from a "|"-separated path
 * string. The attachment ListView and the ils_attachment image list are kept in step, so that item
 * k normally uses image k. Most edit handlers only set boolChanged. On OK, ValidateAllFields runs
 * first; it checks fields in a fixed order and also resolves intClientID and intJobID, which
 * AddData or SaveData then copy into a Quotes object before InsertData or UpdateData.
 */
using System;
using System.Data;
using System.IO;
using System.Security.Cryptography;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Relate.Controls;
using System.Data.SqlClient;
using DevExpress.XtraEditors;


namespace NorbeLor
{
    /// <summary>
    /// contains methods to Add a new Quote Record
    /// </summary>

    public partial class frm_QuotesDlg : frm_Master
    {
        /// <summary>
        /// Builds only the designer controls. The ids stay 0, the mode and description stay empty,
        /// and no combo is populated.
        /// </summary>
        public frm_QuotesDlg()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Loads an existing quote for display. The ids go into the private fields because
        /// frm_QuotesDlg_Load reads them again later to reset the combo texts. "Yes" is the only
        /// value that ticks either check box. Attachments is the same "|"-joined list of full paths
        /// that AddData and SaveData write.
        /// </summary>
        public frm_QuotesDlg(int intID, int StatusID, string Accepted, string EngagementLetterAccepted, string Attachments, string Description,
                            string Notes, double Amount, double LastYearFee, DateTime QuoteDate, DateTime StartDate,
                            DateTime FinishDate, string RefNo, int ClientID, int JobID, int intStaffID,DateTime AMLDate,int AMLChecked)
        {
           
            InitializeComponent();
            RelateFunctions.PopulateCombo(cmb_Status, "QuoteStatus", "Description");
            RelateFunctions.PopulateDescLookUpCombo(cmb_Client, "Client", "Code", "Name", "Where ClientType= 'Client'");
            RelateFunctions.PopulateDescLookUpCombo(cmb_Staff, "Staff", "Code", "Name");
            // The job list is filtered to the client passed in, so cmb_Job only offers that
            // client's jobs until cmb_Client_EditValueChanged refills it.
            RelateFunctions.PopulateDescLookUpCombo(cmb_Job, "Job", "Code", "Name", "Where ClientID = " + ClientID.ToString() + " ");
            intAMLChecked = AMLChecked;
            intClient = ClientID;
            intstaff = intStaffID;
            intJob = JobID;
            cmb_Date.Date = QuoteDate;
            this.txt_RefNo.Text = RefNo;
            this.cmb_Client.Text = RelateFunctions.GetDescComboText("Client", "Code", "Name", ClientID);
            this.cmb_Job.Text = RelateFunctions.GetDescComboText("Job", "Code", "Name", JobID);
            this.cmb_Status.Text = RelateFunctions.GetString("QuoteStatus", "Description", StatusID);
            this.cmb_Staff.Text = RelateFunctions.GetString("Staff", "Name", intStaffID);
            txt_LastYrFee.dblValue = LastYearFee;

            if (Accepted == "Yes")
            {
                chk_Accepted.Checked = true;

            }
            else
            {
                chk_Accepted.Checked = false;
            }

            if (EngagementLetterAccepted == "Yes")
            {
                chk_EngagementLetterAccepted.Checked = true;

            }
            else
            {
                chk_EngagementLetterAccepted.Checked = false;
            }

            this.cmb_AMLChecked.Text = RelateFunctions.GetString("Staff", "Name", AMLChecked);
            cmb_AMLDate.Date = AMLDate;

            this.txt_NetAmount.dblValue = Amount;
            this.txt_Narrative.Text = Notes;
            intClientID = ClientID;
            intJobID = JobID;
            cmb_StartDate.Date = StartDate;
            cmb_EndDate.Date = FinishDate;
            strDescription = Description;
            this.txt_Desc.Text = Description;

            // Both collections are cleared together so that the running index j below is both the
            // list position and the image position of each item.
            lvw_Attachments.Items.Clear();
            ils_attachment.Images.Clear();

            if (Attachments.Length > 0)
            {
                string[] strArray = null;
                // Splits on "|", so "C:\a.doc|D:\b.pdf" gives two entries. FileInfo.Name then
                // yields "a.doc" as the visible text, and the full path is kept in SubItems[1].
                strArray = Attachments.Split(Convert.ToChar("|"));
                int j = 0;
                string strFileName = "";
                foreach (var strFilePath in strArray)
                {
                    string strPath = strFilePath.ToString();
                    FileInfo F = new FileInfo(strPath);
                    strFileName = F.Name;
                    System.Drawing.Icon IC = GetFileImageIndex(strFileName);
                    ils_attachment.Images.Add(IC);

                    // Item j is inserted with image index j, which matches the icon just added
                    // because the image list started empty.
                    lvw_Attachments.Items.Insert(j, strFileName, j);
                    lvw_Attachments.Items[j].SubItems.Add(strFilePath);
                    j = j + 1;
                }
                strArray = null;
            }


            // A separate Quotes object, keyed by intID, fetches the bill number for txt_BillNo,
            // which none of the other parameters supply.
            VelroZo.Quotes qt = new VelroZo.Quotes();
            qt.QuoteID = intID;
            qt.Connection = RelateVariables.Conn;
            qt.GetBillNumberandAmount();
            this.txt_BillNo.Text = qt.BillNumber;



        }

        /// <summary>
        /// Keeps only the mode ("Add" or "Edit" are the values btn_OK_Click acts on) and the quote
        /// id that SaveData sends with the update. No combo is populated here.
        /// </summary>
        public frm_QuotesDlg(string Mode, int QuoteID)
        {
            InitializeComponent();
            strMode = Mode;
            intQuoteID = QuoteID;
            
        }

      

        private void lbl_Attachments_Click(object sender, EventArgs e)
        {
            AttachFiles();
        }  

        /// <summary>
        /// Lets the user pick several files and adds each one to the attachment list, with its path
        /// in SubItems[1]. Choosing nothing or cancelling leaves the list and boolChanged
        /// untouched.
        /// </summary>
        private void AttachFiles()
        {
            string[] strArray = null;
            opendlg_Attachment.Multiselect = true;
            DialogResult drResult = this.opendlg_Attachment.ShowDialog(this);
            System.Drawing.Icon IC;
            int intCount;
            string strFileName;
            string strFilePath;
          
            if (drResult == DialogResult.OK)
            {
                boolChanged = true;
                FileInfo F;
                // The insert position is the count before this batch, so the new items go at the
                // end of the existing list.
                intCount = lvw_Attachments.Items.Count;
                strArray = opendlg_Attachment.FileNames;
                int iNextImage;
                foreach (var strFilePathName in strArray)
                {
                    strFilePath = strFilePathName.ToString();
                    F = new FileInfo(strFilePath);
                    strFileName = F.Name;

                    // The icon is added only when File.Exists holds for the dialog's FileName,
                    // which is the first selected file, not the current strFilePath.
                    if (File.Exists(opendlg_Attachment.FileName))
                    {
                        IC = GetFileImageIndex(strFilePath);
                        ils_attachment.Images.Add(IC);
                    }
                
                    // The item uses the last image in the list. When no icon was added in this
                    // pass, that is whatever image was last before it.
                    iNextImage = ils_attachment.Images.Count - 1;

                    lvw_Attachments.Items.Insert(intCount, strFileName, iNextImage);
                    lvw_Attachments.Items[intCount].SubItems.Add(strFilePath);
                }
            }
        }

        /// <summary>
        /// Returns the small shell icon for the given name via FileIcon.GetFileIcon, not an index.
        /// The constructor and the drag-drop handler pass only the file name, while AttachFiles
        /// passes the full path.
        /// </summary>
        private System.Drawing.Icon GetFileImageIndex(string strFileName)
        {
            return FileIcon.GetFileIcon(strFileName, FileIcon.IconSize.Small, false);
        }

        private void lbl_Client_Click(object sender, EventArgs e)
        {
            OpenClient();
        }

        private void OpenClient()
        {
           
           
        }

        /// <summary>
        /// Runs after whichever constructor built the form. It resets the client, job, staff and
        /// AML-checked texts and the description from the ids and text the detailed constructor
        /// stored.
        /// </summary>
        private void frm_QuotesDlg_Load(object sender, EventArgs e)
        {
            this.cmb_Client.Text = RelateFunctions.GetDescComboText("Client", "Code", "Name", intClient);
            this.cmb_Job.Text = RelateFunctions.GetDescComboText("Job", "Code", "Name", intJob);
            this.cmb_Staff.Text = RelateFunctions.GetString("Staff", "Name", intstaff);
            this.cmb_AMLChecked.Text = RelateFunctions.GetString("Staff", "Name", intAMLChecked);
            this.txt_Desc.Text =  strDescription;
        }

        /// <summary>
        /// Returns the next numeric serial for FieldName in TableName as a string. It takes MAX of
        /// the values that ISNUMERIC accepts, cast to int, and adds 1, so a maximum of 41 gives
        /// "42". Both names are concatenated straight into the SQL text. It uses the shared
        /// RelateVariables.Conn, opening it if closed and not closing it afterwards.
        /// </summary>
        public static string GenerateNextSerialNo(string TableName, string FieldName)
        {
            string strSql = "";
            string strNextSerialNo = "";
            SqlCommand cmdRef = null;
            SqlDataReader drRef = null;

            try
            {
                strSql = "SELECT Max(cast(" + FieldName + " as int)) MaxRefNo FROM " + TableName.Trim() + " ";
                
                strSql = strSql + "WHERE ";
                strSql = strSql + " isnumeric(" + FieldName + ") > 0 ";
                cmdRef = new SqlCommand(strSql, RelateVariables.Conn);
                if (RelateVariables.Conn.State == ConnectionState.Closed)
                {
                    RelateVariables.Conn.Open();
                }

                drRef = cmdRef.ExecuteReader();
                strNextSerialNo = "" ;

                if (drRef.Read())
                {
                    // A DBNull result, for example MAX over no matching rows, is not null, so
                    // Convert.ToInt32 throws. The catch below then returns "1".
                    if (drRef["MaxRefNo"] != null)
                    {
                        strNextSerialNo = Convert.ToString(Convert.ToInt32(drRef["MaxRefNo"]) + 1);
                        cmdRef.Dispose();
                        drRef.Close();
                        return strNextSerialNo.Trim();
                    }
                }

                cmdRef.Dispose();
                drRef.Close();
                // Covers the case where the reader returned no row at all.
                if (strNextSerialNo == "") strNextSerialNo = "1";
                return strNextSerialNo.Trim();
            }
            catch (Exception exRef)
            {
                // Any failure, including a SQL error or a bad cast, falls back to "1" after
                // releasing the reader and the command. The exception text is discarded.
                if (strNextSerialNo == "") strNextSerialNo = "1";
                string strError = exRef.ToString();
                if (drRef != null) drRef.Close();
                if (cmdRef != null) cmdRef.Dispose();
                return strNextSerialNo.Trim();
            }
        }

        /// <summary>
        /// Each change to the client text marks the form dirty and looks up the client id by its
        /// code/name text. A match refills the job list with that client's jobs and unlocks the job
        /// combo and label.
        /// </summary>
        private void cmb_Client_EditValueChanged(object sender, EventArgs e)
        {
            boolChanged = true;
            intClientID = RelateFunctions.GetCodeID("Client", "Code", "Name", cmb_Client.Text.Trim());

           if (intClientID > 0)
           {
               RelateFunctions.PopulateDescLookUpCombo(cmb_Job, "Job", "Code", "Name", "Where ClientID = " + intClientID.ToString() + " ");
               cmb_Job.ReadOnly = false;
               lbl_Job.ReadOnly = false;

           }
           else
           {
               // No matching client, or an id of 0 or below, clears the job and locks it again, so
               // a job can't stay selected without a valid client.
               cmb_Job.Text = "";
               cmb_Job.ReadOnly = true;
               lbl_Job.ReadOnly = true;
           }

        }

        private void lvw_Attachments_DragEnter(object sender, DragEventArgs e)
        {
            // Only file drops are accepted, and they are shown as a copy. Any other data is
            // refused, so DragDrop only receives FileDrop data.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = DragDropEffects.Copy;
            else
                e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// Appends each dropped file to the end of the list. The new item's image index equals its
        /// list index, which assumes the image list and item list have the same length beforehand.
        /// </summary>
        private void lvw_Attachments_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                object Files = e.Data.GetData(DataFormats.FileDrop);
                string[] fileNames = Files as string[];
                int intCount = lvw_Attachments.Items.Count;
                string strFilePathName = "";
                string strFileName = "";
                foreach (var strFilePath in fileNames)
                {
                    strFilePathName = strFilePath.ToString();

                    FileInfo F = new FileInfo(strFilePathName);
                    strFileName = F.Name;
                    // Only the file name, not the full path, is passed for the icon lookup.
                    System.Drawing.Icon IC = GetFileImageIndex(strFileName);
                    ils_attachment.Images.Add(IC);

                    lvw_Attachments.Items.Insert(intCount, strFileName, intCount);
                    lvw_Attachments.Items[intCount].SubItems.Add(strFilePathName);
                    intCount = intCount + 1;
                    boolChanged = true;
                }
            }
            catch { }
        }

        /// <summary>
        /// Delete removes the focused attachment, or item 0 when nothing has focus, together with
        /// the image at the same index. It then renumbers the later items so that item k points to
        /// image k again.
        /// </summary>
        private void lvw_Attachments_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
               
                int iCount = lvw_Attachments.Items.Count;
                int i = 0;
                if (iCount > 0)
                {
                    if (lvw_Attachments.FocusedItem != null) i = lvw_Attachments.FocusedItem.Index;
                    if (i > -1)
                    {
                        lvw_Attachments.Items.RemoveAt(i);
                        ils_attachment.Images.RemoveAt(i);
                    }
                    // Example: with 3 items, deleting index 1 runs k from 1 to 1 and sets the
                    // former item 2, now at index 1, to ImageIndex 1.
                    for (int k = i; k < iCount - 1; k++) lvw_Attachments.Items[k].ImageIndex = k;
                    boolChanged = true;
                }
            }
        }

        /// <summary>
        /// Parses combo text of the form "Name [Code]" and returns the Client id for the code. For
        /// "Acme Ltd [AC01]", pos1 is 9 and pos2 is 14, so the code is Substring(10, 4) = "AC01".
        /// </summary>
        private int GetClientID(string strComboValue)
        {
            int intClientRef = 0;
            string strName = "";
            string strCode = "";

            strComboValue = strComboValue.Trim();

            if (strComboValue.Length > 0)
            {
                int pos1 = strComboValue.LastIndexOf("[");
                int pos2 = strComboValue.LastIndexOf("]");
                // A '[' at position 0 or a missing bracket sends the whole text to strName, so
                // strCode stays empty for the lookup below.
                if (pos1 > 0 && pos2 > 0)
                {
                    if (pos2 > pos1)
                    {
                        strCode = strComboValue.Substring(pos1 + 1, pos2 - pos1 - 1);
                        strName = strComboValue.Substring(0, pos1);
                        strName = strName.Trim();
                    }
                    else
                        strName = strComboValue;
                }
                else
                    strName = strComboValue;

                // Only the code takes part in the lookup. An empty string returns 0 for the whole
                // method without querying.
                intClientRef = RelateFunctions.GetID("Client", "Code", strCode.Trim());
            }
            return intClientRef;
        }

        /// <summary>
        /// Shows the focused attachment's full path, kept in SubItems[1], as the ListView tooltip.
        /// When nothing is focused, FocusedItem is null and the catch leaves the tooltip as it was.
        /// </summary>
        private void lvw_Attachments_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (lvw_Attachments.FocusedItem.Index >= 0)
                {
                    string strItem = lvw_Attachments.Items[lvw_Attachments.FocusedItem.Index].SubItems[1].Text.Trim();
                    Tt_Attachment.SetToolTip(this.lvw_Attachments, strItem);
                }
                else
                {
                    Tt_Attachment.SetToolTip(this.lvw_Attachments, "");
                }
            }
            catch { } 
        }

        private void lbl_BillNo_Click(object sender, EventArgs e)
        {
           
        }

      

        private void lbl_Status_Click(object sender, EventArgs e)
        {
            OpenStatusLookUp();
        }

        private void OpenStatusLookUp()
        {
          
        }

     
        private void lbl_Job_Click(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Clears the dirty flag before closing, so nothing is saved and the DialogResult is not
        /// set to OK here.
        /// </summary>
        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            boolChanged = false;
            Close();
        }

     
        /// <summary>
        /// Treats 1/1/0001 as no date and accepts only years 1753 to 9999, which is the range of
        /// the SQL Server datetime type.
        /// </summary>
        private bool IsValidDate(DateTime dtGeneral)
        {
            try
            {
                DateTime dtTemp = dtGeneral;
                if (IsBlankDate(dtGeneral)) return false;
                if (dtTemp.Date.Year < 1753 || dtTemp.Date.Year > 9999)
                {
                    return false;
                }

                if (dtTemp.Date.Month < 1 || dtTemp.Date.Month > 12)
                {
                    return false;
                }

                if (dtTemp.Date.Day < 1 || dtTemp.Date.Day > 31)
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// DateTime.MinValue (year 1, month 1, day 1) is what an unset date control holds here, so
        /// it counts as blank.
        /// </summary>
        private bool IsBlankDate(DateTime dt)
        {
            if (dt.Year == 1 && dt.Month == 1 && dt.Day == 1)
            {
                return true;
            }
            else return false;
        }

        /// <summary>
        /// "Edit" validates and then updates, and "Add" validates and then inserts. The dialog
        /// closes with DialogResult.OK only when the save reports success. Any other mode does
        /// nothing.
        /// </summary>
        private void btn_OK_Click(object sender, EventArgs e)
        {

            if (strMode == "Edit")
            {
                if (ValidateAllFields())
                {
                    if (SaveData())
                    {
                        boolChanged = false;
                        DialogResult = DialogResult.OK;
                        Close();
                    }
                }
            }

            if (strMode == "Add")
            {
                if (ValidateAllFields())
                {
                    if (AddData())
                    {
                        boolChanged = false;
                        DialogResult = DialogResult.OK;
                        Close();
                    }
                }
            }
      
        }

        /// <summary>
        /// Checks fields in a fixed order and stops at the first failure. Each failure shows a
        /// message, moves focus to the offending control and returns false. The order matters
        /// because the later checks assume the earlier ones passed, for example comparing start and
        /// finish dates only once both are non-blank.
        /// </summary>
        private bool ValidateAllFields()
        {
            if (RelateFunctions.IsBlankDate(cmb_Date.Date))
            {
                bool boolDate = true;
                // A blank date whose text still contains any digit 0 to 9 means something was
                // typed but produced no date. That gives the "Enter Valid" message instead of the
                // "Enter" message.
                for (int i = 0; i <= 9; i++)
                {
                    if (this.cmb_Date.Text.Trim().IndexOf(i.ToString(), 0) >= 0)
                    {
                        boolDate = false;
                        break;
                    }
                }

                if (boolDate)
                {
                    RelateMessage.MsgInformation("Enter Quote Date");
                    RelateFunctions.SetFocus(cmb_Date);
                    return false;
                }
                else
                {
                    RelateMessage.MsgInformation("Enter Valid Quote Date");
                    RelateFunctions.SetFocus(cmb_Date);
                    return false;
                }
            }
            else if (RelateFunctions.IsBlankDate(cmb_StartDate.Date))
            {
                bool boolStartDate = true;
                for (int i = 0; i <= 9; i++)
                {
                    if (this.cmb_StartDate.Text.Trim().IndexOf(i.ToString(), 0) >= 0)
                    {
                        boolStartDate = false;
                        break;
                    }
                }

                if (boolStartDate)
                {
                    RelateMessage.MsgInformation("Enter Start Date");
                    RelateFunctions.SetFocus(cmb_StartDate);
                    return false;
                }
                else
                {
                    RelateMessage.MsgInformation("Enter Valid Start Date");
                    RelateFunctions.SetFocus(cmb_StartDate);
                    return false;
                }
            }
            else if (RelateFunctions.IsBlankDate(cmb_EndDate.Date))
            {
                bool boolEndDate = true;
                for (int i = 0; i <= 9; i++)
                {
                    if (this.cmb_EndDate.Text.Trim().IndexOf(i.ToString(), 0) >= 0)
                    {
                        boolEndDate = false;
                        break;
                    }
                }

                if (boolEndDate)
                {
                    RelateMessage.MsgInformation("Enter Finish Date");
                    RelateFunctions.SetFocus(cmb_EndDate);
                    return false;
                }
                else
                {
                    RelateMessage.MsgInformation("Enter Valid Finish Date");
                    RelateFunctions.SetFocus(cmb_EndDate);
                    return false;
                }
            }
            else if (this.cmb_Client.Text == "")
            {
                RelateMessage.MsgEnter("Client");
                RelateFunctions.SetFocus(cmb_Client);
                return false;
            }
            else if (this.cmb_Status.Text == "")
            {
                RelateMessage.MsgEnter("Status");
                RelateFunctions.SetFocus(cmb_Status);
                return false;
            }
            else if (this.txt_LastYrFee.Text.Trim() == "")
            {
                RelateMessage.MsgInformation("Enter Last Year Fee");
                RelateFunctions.SetFocus(txt_LastYrFee);
                return false;
            }

            else if (this.txt_RefNo.Text.Trim() == "")
            {
                RelateMessage.MsgInformation("Enter Ref No.");
                RelateFunctions.SetFocus(txt_RefNo);
                return false;
            }
            else if (IsQuoteDuplicate(this.txt_RefNo.Text, strMode))
            {
                RelateMessage.MsgInformation("Ref No. cannot be duplicate");
                RelateFunctions.SetFocus(txt_RefNo);
                return false;
            }
            else if (!RelateFunctions.IsValidComboTextEntry(cmb_Client))
            {
                RelateMessage.MsgInvalid("Client Name");
                RelateFunctions.SetFocus(cmb_Client);
                return false;
            }
            else if (!RelateFunctions.IsValidComboTextEntry(cmb_Job))
            {
                RelateMessage.MsgInvalid("Job Name");
                RelateFunctions.SetFocus(cmb_Job);
                return false;
            }
            else if (this.txt_NetAmount.dblValue == 0)
            {
                RelateMessage.MsgInformation("Enter Quote Amount");
                RelateFunctions.SetFocus(txt_NetAmount);
                return false;
            }
            else if (this.txt_NetAmount.dblValue < 0)
            {

                RelateMessage.MsgInformation("Negative number cannot be entered in the Quote Amount");
                RelateFunctions.SetFocus(txt_NetAmount);
                return false;
            }
            else if (GetAppointmentDate(cmb_StartDate) > GetAppointmentDate(cmb_EndDate))
            {
                RelateMessage.MsgInformation("Start Date must be before Finish Date");
                RelateFunctions.SetFocus(cmb_EndDate);
                return false;
            }
            else
            {
                // A successful validation also resolves intClientID and intJobID from the combo
                // texts. AddData and SaveData copy these fields, so the validation must run before
                // either save method.
                intClientID = RelateFunctions.GetCodeID("Client", "Code", "Name", cmb_Client.Text.Trim());

                // With an empty job text, intJobID keeps whatever it already held, which is the
                // constructor's JobID or 0.
                if (cmb_Job.Text.Trim() != "")
                {
                    string strCode = RelateFunctions.GetCodeFromCodeDescCombo(cmb_Job.Text.Trim());
                    intJobID = RelateFunctions.GetJobID(intClientID, "Code", strCode);
                }
                
                return true;
            }
        }

        /// <summary>
        /// Returns the control's Date unchanged. The formatted string computed here plays no part
        /// in the result.
        /// </summary>
        private DateTime GetAppointmentDate(RelateDateEdit cmb_Date)
        {
            string strSelectedDate = cmb_Date.Date.ToString("d");
            return cmb_Date.Date;
        }

        /// <summary>
        /// In Edit mode this returns false at once, so an existing quote never clashes with its own
        /// RefNo. Otherwise it counts Quote rows with the same RefNo, sent as a VarChar parameter,
        /// and reports true if the count is above 0.
        /// </summary>
        public bool IsQuoteDuplicate(string ReferenceNo, string Mode)
        {
            if (Mode == "Edit")
                return false;
            else
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                bool boolDuplicate = false;
                string strSQLCommand = "";

                strSQLCommand = "SELECT COUNT(*) AS CNT FROM Quote WHERE RefNo = @RefNo";
            
                // Uses its own connection built from RelateVariables.ConnectionString instead of
                // the shared Conn.
                SqlConnection objMySqlConnection = new SqlConnection(RelateVariables.ConnectionString);
                if (objMySqlConnection.State == ConnectionState.Closed)
                {
                    objMySqlConnection.Open();
                }

                SqlCommand objMySqlCommand = new SqlCommand(strSQLCommand, objMySqlConnection);

                SqlDataReader dr = null;
                try
                {                   
                    objMySqlCommand.Parameters.Add(new SqlParameter("@RefNo", SqlDbType.VarChar));
                    objMySqlCommand.Parameters["@RefNo"].Value = ReferenceNo;

                    dr = objMySqlCommand.ExecuteReader();
                    while (dr.Read())
                    {
                        if (dr["CNT"] != System.DBNull.Value)
                        {
                            if (int.Parse(dr["CNT"].ToString()) > 0)
                            {
                                boolDuplicate = true;
                                break;
                            }
                        }
                    }
                    dr.Close();
                    objMySqlCommand.Dispose();

                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                    return boolDuplicate;
                }
                catch (SqlException)
                {
                    if (dr != null) dr.Close();
                    objMySqlCommand.Dispose();
                    return false;
                }
            }
        }

        private void cmb_Date_TextChanged(object sender, EventArgs e)
        {
            boolChanged = true;
        }

        /// <summary>
        /// This handler is shared by several text controls (narrative, ref no, bill no, status and
        /// job) to mark the form as changed.
        /// </summary>
        private void cmb_Job_TextChanged(object sender, EventArgs e)
        {
            boolChanged = true;
        }

        private void frm_QuotesDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            
        }

        #region Save_Data
        /// <summary>
        /// Builds a new Quotes record from the controls and inserts it. It returns true only when
        /// InsertData returns a positive value. CreatedBy and LastChangedBy are both set to the
        /// logged-on staff id.
        /// </summary>
        private bool AddData()
        {
            VelroZo.Quotes objTrans = new VelroZo.Quotes();
            objTrans.Connection = RelateVariables.Conn;

            // A date is only assigned when its control shows text. An empty control leaves that
            // Quotes property at its default.
            if (this.cmb_Date.Text.Trim() != "")
            {
                objTrans.QuoteDate = cmb_Date.Date;
            }

            objTrans.RefNo = txt_RefNo.Text.Trim();

            if (this.cmb_StartDate.Text.Trim() != "")
            {
                objTrans.StartDate = cmb_StartDate.Date;
            }

            if (cmb_EndDate.Text.Trim() != "")
            {
                objTrans.FinishDate = cmb_EndDate.Date;
            }
            objTrans.JobID = intJobID;
            objTrans.ClientID = intClientID;
            objTrans.JournalID = strJournalID;
            objTrans.CreatedBy = RelateVariables.LogonUser.StaffID;
            objTrans.LastChangedBy = RelateVariables.LogonUser.StaffID;

            objTrans.Description = txt_Desc.Text.Trim();
            objTrans.Notes = txt_Narrative.Text.Trim();
            // The amount is read from the formatted text, such as "1,250.00", and not from
            // dblValue.
            objTrans.Amount = Convert.ToDouble(txt_NetAmount.Text.Trim());

            // The check boxes are stored as the strings "Yes"/"No", the same values the detailed
            // constructor tests for.
            if (chk_Accepted.Checked)
                objTrans.Accepted = "Yes";
            else
                objTrans.Accepted = "No";

            if (chk_EngagementLetterAccepted.Checked)
                objTrans.EngagementLetterAccepted = "Yes";
            else
                objTrans.EngagementLetterAccepted = "No";

            string strAttachment = "";
            int iCount = lvw_Attachments.Items.Count;

            // Joins the non-empty SubItems[1] paths with a leading "|" each and then drops the
            // first character. For example, "|C:\a.doc|D:\b.pdf" becomes "C:\a.doc|D:\b.pdf", the
            // format the constructor splits.
            if (iCount > 0)
            {
                string strTest;
                for (short X = 0; X < iCount; X++)
                {
                    strTest = lvw_Attachments.Items[X].SubItems[1].Text.Trim();
                    if (strTest != "")
                        strAttachment = strAttachment + "|" + strTest;
                }
                strAttachment = strAttachment.Substring(1);
            }

            objTrans.Attachments = strAttachment;
            objTrans.LastYearFee = Convert.ToDouble(txt_LastYrFee.Text.Trim());
            // The status is stored as the id looked up from its description text in QuoteStatus.
            objTrans.StatusID = RelateFunctions.GetID("QuoteStatus", "Description", this.cmb_Status.Text.Trim());

            if (objTrans.InsertData() > 0)

                return true;
            else
                return false;
        }

        /// <summary>
        /// Opens the focused attachment's full path with its associated program through the shell.
        /// TopMost is cleared first so the opened window can appear above this dialog. Launch
        /// errors are shown together with the file path.
        /// </summary>
        private void lvw_Attachments_DoubleClick(object sender, EventArgs e)
        {
            string strAttachment;
            int iCount = lvw_Attachments.FocusedItem.Index;
            {
                strAttachment = lvw_Attachments.Items[iCount].SubItems[1].Text.Trim();
                try
                {
                    this.TopMost = false;
                    System.Diagnostics.Process.Start(strAttachment);
                }
                catch (Exception ex)
                {
                    RelateMessage.MsgInformation(ex.Message + ".\nFile Name : " + strAttachment);
                }
            }

        }

        /// <summary>
        /// Updates the quote with intQuoteID using the same field mapping as AddData. Unlike
        /// AddData, it also sends BillChanged and leaves CreatedBy unset, so only LastChangedBy
        /// records the current user. It returns true when UpdateData reports more than 0.
        /// </summary>
        private bool SaveData()
        {
            VelroZo.Quotes objTrans = new VelroZo.Quotes();
            objTrans.Connection = RelateVariables.Conn;

            if (this.cmb_Date.Text.Trim() != "")
            {
                objTrans.QuoteDate = cmb_Date.Date;
            }

            objTrans.QuoteID = intQuoteID;
            objTrans.RefNo = txt_RefNo.Text.Trim();

            if (this.cmb_StartDate.Text.Trim() != "")
            {
                objTrans.StartDate = cmb_StartDate.Date;
            }

            if (cmb_EndDate.Text.Trim() != "")
            {
                objTrans.FinishDate = cmb_EndDate.Date;
            }
            objTrans.JobID = intJobID;
            objTrans.BillChanged = boolBillChanged;
            objTrans.ClientID = intClientID;
            objTrans.JournalID = strJournalID;
            objTrans.LastChangedBy = RelateVariables.LogonUser.StaffID;

            objTrans.Description = txt_Desc.Text.Trim();
            objTrans.Notes = txt_Narrative.Text.Trim();
            objTrans.Amount = Convert.ToDouble(txt_NetAmount.Text.Trim());

            if (chk_Accepted.Checked)
                objTrans.Accepted = "Yes";
            else
                objTrans.Accepted = "No";

            if (chk_EngagementLetterAccepted.Checked)
                objTrans.EngagementLetterAccepted = "Yes";
            else
                objTrans.EngagementLetterAccepted = "No";

            string strAttachment = "";
            int iCount = lvw_Attachments.Items.Count;

            if (iCount > 0)
            {
                string strTest;
                for (short X = 0; X < iCount; X++)
                {
                    strTest = lvw_Attachments.Items[X].SubItems[1].Text.Trim();
                    if (strTest != "")
                        strAttachment = strAttachment + "|" + strTest;
                }
                strAttachment = strAttachment.Substring(1);
            }

            objTrans.Attachments = strAttachment;
            objTrans.LastYearFee = Convert.ToDouble(txt_LastYrFee.Text.Trim());
            objTrans.StatusID = RelateFunctions.GetID("QuoteStatus", "Description", this.cmb_Status.Text.Trim());

            if (objTrans.UpdateData() > 0)

                return true;
            else
                return false;
        }

        #endregion

        private void lbl_Desc_Click(object sender, EventArgs e)
        {
            
        }

        private void lbl_Notes_Click(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Ticking or clearing the accepted box only marks the form as changed. The box starts
        /// disabled in the designer.
        /// </summary>
        private void chk_Accepted_CheckedChanged(object sender, EventArgs e)
        {
            boolChanged = true;
        }
    }
}
