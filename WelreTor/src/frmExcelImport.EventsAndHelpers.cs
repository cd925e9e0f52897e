using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.Windows.Forms;
using ExcelDataReader;
using VelroZo;
using NorbeLor;

namespace WelreTor
{
    /// <summary>
    /// The form's event handlers, the reading of the chosen workbook and the helpers that the
    /// import methods call.
    /// </summary>
    public partial class frmExcelImport : Form
    {
        #region Variables
        /// <summary>
        /// Set by Main when the server and database come from the command line.
        /// </summary>
        private static bool boolConnectByArgument = false;
        /// <summary>
        /// The sheet of the workbook that holds the client "other information" values.
        /// </summary>
        private const string strOtherInfoSheet = "OtherInfo";
        #endregion

        #region Event handlers
        private void frmExcelImport_Load(object sender, EventArgs e)
        {
            txt_Server.Text = RelateVariables.DatabaseServerName;
            txt_DB.Text = RelateVariables.DatabaseName;
            cmb_Authentication.Text = RelateVariables.AuthenticationType;
            txt_Username.Text = RelateVariables.DatabaseUserName;
            txt_Password.Text = RelateVariables.DatabasePassword;
            txt_Password.PasswordChar = '*';
            cmb_Protocol.Text = RelateVariables.NetworkProtocol;
            // Names given on the command line stay as given.
            txt_Server.ReadOnly = boolConnectByArgument;
            txt_DB.ReadOnly = boolConnectByArgument;
            lblServerText.Text = "";
            lbl_Header.Text = "";
            lbl_UpdateText.Text = "Existing clients keep these fields unless ticked.";
            rbtn_Client.Checked = true;
        }

        private void frmExcelImport_Closed(object sender, EventArgs e)
        {
            if (RelateVariables.Conn != null && RelateVariables.Conn.State != ConnectionState.Closed)
                RelateVariables.Conn.Close();
        }

        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void rbtn_Client_CheckedChanged(object sender, EventArgs e)
        {
            SetOption();
        }

        private void rbtn_ClientWithoutjob_CheckedChanged(object sender, EventArgs e)
        {
            SetOption();
        }

        private void rbtn_Job_CheckedChanged(object sender, EventArgs e)
        {
            SetOption();
        }

        private void rbtn_Invoice_CheckedChanged(object sender, EventArgs e)
        {
            SetOption();
        }

        private void rbtn_staff_CheckedChanged(object sender, EventArgs e)
        {
            SetOption();
        }

        private void rbtn_supplier_CheckedChanged(object sender, EventArgs e)
        {
            SetOption();
        }

        /// <summary>
        /// strOption names the template that ValidColumn checks: Client, Job, Bill, Staff or
        /// Supplier. The client fields to update apply to the two client options only.
        /// </summary>
        private void SetOption()
        {
            if (rbtn_Client.Checked || rbtn_ClientWithoutjob.Checked) strOption = "Client";
            else if (rbtn_Job.Checked) strOption = "Job";
            else if (rbtn_Invoice.Checked) strOption = "Bill";
            else if (rbtn_staff.Checked) strOption = "Staff";
            else if (rbtn_supplier.Checked) strOption = "Supplier";
            Gbox_CriticalField.Enabled = strOption == "Client";
            lnkbtn_UpdateField.Enabled = strOption == "Client";
            lbl_download.Text = " " + strOption + " template";
            lbl_guideheadline1.Text = " Completed " + strOption + " template (.xls or .xlsx)";
        }

        private void lblExcelFileName_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            opFileDg.Filter = "Excel files (*.xls;*.xlsx)|*.xls;*.xlsx";
            if (opFileDg.ShowDialog() == DialogResult.OK)
                TxtPath.Text = opFileDg.FileName;
        }

        /// <summary>
        /// Saves a copy of the chosen template (templates\<option>.csv beside the program: the
        /// headings that ValidColumn checks), which Excel opens and saves as a workbook.
        /// </summary>
        private void lnkbtnTemplate_LinkClicked_1(object sender, LinkLabelLinkClickedEventArgs e)
        {
            SaveFileDialog dlgSave = new SaveFileDialog();
            dlgSave.Filter = "CSV (*.csv)|*.csv";
            dlgSave.FileName = strOption + ".csv";
            if (dlgSave.ShowDialog() == DialogResult.OK)
            {
                System.IO.File.Copy(Path.Combine(Path.Combine(Application.StartupPath, "templates"), strOption + ".csv"), dlgSave.FileName, true);
                textBox1.Text = dlgSave.FileName;
            }
        }

        private void btn_Ok_Click(object sender, EventArgs e)
        {
            if (TxtPath.Text.Trim() == "" || !System.IO.File.Exists(TxtPath.Text.Trim()))
            {
                MessageBox.Show("Select the Excel file to import");
                return;
            }
            if (!ConnectDatabase())
                return;
            btn_Ok.Enabled = false;
            lbl_Progress.Visible = true;
            try
            {
                string strLog = ImportWorkbook();
                MessageBox.Show(strLog.Trim() == "" ? "Import completed" : strLog, "DRIVE Imports from Excel");
            }
            catch (Exception ex)
            {
                MessageBox.Show("Invalid excel " + ex.Message);
            }
            finally
            {
                btn_Ok.Enabled = true;
                lbl_Progress.Visible = false;
            }
        }
        #endregion

        #region Connection
        /// <summary>
        /// Opens RelateVariables.Conn on the server and database in the form, with Windows or SQL
        /// Server authentication, over Named pipes or TCP/IP.
        /// </summary>
        private bool ConnectDatabase()
        {
            RelateVariables.DatabaseServerName = txt_Server.Text.Trim();
            RelateVariables.DatabaseName = txt_DB.Text.Trim();
            RelateVariables.AuthenticationType = cmb_Authentication.Text;
            RelateVariables.DatabaseUserName = txt_Username.Text.Trim();
            RelateVariables.DatabasePassword = txt_Password.Text;
            RelateVariables.NetworkProtocol = cmb_Protocol.Text;
            sConnection = "Server = " + RelateVariables.DatabaseServerName + "; Database = " + RelateVariables.DatabaseName + ";";
            if (RelateVariables.AuthenticationType == "SQL Server Authentication")
                sConnection += " User ID = " + RelateVariables.DatabaseUserName + "; Password = " + RelateVariables.DatabasePassword + "; Trusted_Connection = False; PersistSecurityInfo = True;";
            else
                sConnection += " Trusted_Connection = True;";
            if (RelateVariables.NetworkProtocol.ToUpper().StartsWith("NAMED"))
                sConnection += " Net = dbnmpntw;";
            try
            {
                SqlConnection objConn = new SqlConnection(sConnection);
                objConn.Open();
                RelateVariables.ConnectionString = sConnection;
                RelateVariables.Conn = objConn;
                strDb = RelateVariables.DatabaseName;
                RelateSettings.SetProperty();
                LogonStaffid = RelateFunctions.GetID("Staff", "Code", "SYSADM");
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unable to connect to the database " + RelateVariables.DatabaseName + ": " + ex.Message);
                return false;
            }
        }
        #endregion

        #region Excel
        /// <summary>
        /// Every sheet of the workbook, one DataTable each named after its sheet. The first row
        /// holds the headings; cells are read as text (dates in the current culture's short form, as
        /// the import reads them back) and empty cells as DBNull.
        /// </summary>
        private static DataSet ReadExcel(string strPath)
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            DataSet dsExcel = new DataSet();
            using (FileStream stream = System.IO.File.Open(strPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(stream))
            {
                do
                {
                    DataTable dtbl = new DataTable(reader.Name);
                    if (reader.Read())
                    {
                        for (int intCol = 0; intCol < reader.FieldCount; intCol++)
                        {
                            string strHeading = Convert.ToString(reader.GetValue(intCol)).Trim();
                            if (strHeading == "" || dtbl.Columns.Contains(strHeading)) strHeading = "Column" + (intCol + 1);
                            dtbl.Columns.Add(strHeading, typeof(string));
                        }
                        while (reader.Read())
                        {
                            DataRow drw = dtbl.NewRow();
                            bool boolEmpty = true;
                            for (int intCol = 0; intCol < dtbl.Columns.Count && intCol < reader.FieldCount; intCol++)
                            {
                                object objValue = reader.GetValue(intCol);
                                if (objValue is DateTime) objValue = ((DateTime)objValue).ToShortDateString();
                                if (objValue != null && Convert.ToString(objValue) != "")
                                {
                                    drw[intCol] = Convert.ToString(objValue);
                                    boolEmpty = false;
                                }
                            }
                            if (!boolEmpty) dtbl.Rows.Add(drw);
                        }
                    }
                    dsExcel.Tables.Add(dtbl);
                } while (reader.NextResult());
            }
            return dsExcel;
        }

        /// <summary>
        /// The other-information sheet of the workbook, or an empty table when it has none.
        /// </summary>
        private DataTable ReadOtherInfoExcel(string strPath)
        {
            DataSet dsExcel = ReadExcel(strPath);
            return dsExcel.Tables.Contains(strOtherInfoSheet) ? dsExcel.Tables[strOtherInfoSheet] : new DataTable();
        }

        /// <summary>
        /// Imports each sheet of the workbook with the chosen option: a check of its headings,
        /// a check pass that logs the refused rows, and an insert pass over the other rows.
        /// Returns the log, which is also saved beside the workbook.
        /// </summary>
        private string ImportWorkbook()
        {
            string strPath = TxtPath.Text.Trim();
            SetOption();
            strLogData = "";
            foreach (DataTable dtbl in ReadExcel(strPath).Tables)
            {
                if (dtbl.TableName == strOtherInfoSheet || dtbl.Rows.Count == 0) continue;
                strColumn = "";
                ValidColumn(strOption, dtbl);
                if (strColumn != "")
                {
                    strLogData = strLogData + dtbl.TableName + ":" + strColumn + '\n';
                    continue;
                }
                strNewLogFile = ""; strDuplicateLogFile = ""; strOtherLogfile = "";
                if (!RunImport(dtbl, false)) continue;
                strValidColumn = strNewLogFile;
                strOtherLogfile1 = strOtherLogfile;
                // The rows that the check pass logged (" Line No: n") are left out of the insert pass.
                DataTable dtblInsert = dtbl.Clone();
                for (int intRow = 0; intRow < dtbl.Rows.Count; intRow++)
                {
                    if (!System.Text.RegularExpressions.Regex.IsMatch(strValidColumn, "Line No: " + (intRow + 1) + "\\D"))
                        dtblInsert.ImportRow(dtbl.Rows[intRow]);
                }
                if (dtblInsert.Rows.Count > 0) RunImport(dtblInsert, true);
                strLogData = strLogData + strValidColumn + strOtherLogfile1;
                if (strDuplicateLogFile != "") strLogData = strLogData + " Duplicate rows:" + strDuplicateLogFile + '\n';
            }
            if (strLogData.Trim() != "")
                System.IO.File.WriteAllText(Path.ChangeExtension(strPath, ".log.txt"), strLogData);
            return strLogData;
        }

        private bool RunImport(DataTable dtbl, bool boolInsert)
        {
            if (rbtn_Client.Checked || rbtn_ClientWithoutjob.Checked)
            {
                // InsertClient starts its log afresh, so the master-record messages are put back in front of it.
                InsertMasterrecord(dtbl, boolInsert);
                string strMasterLog = strNewLogFile;
                bool boolResult = InsertClient(dtbl, boolInsert);
                strNewLogFile = strMasterLog + strNewLogFile;
                return boolResult;
            }
            if (rbtn_Job.Checked) return ImportJob(dtbl, boolInsert);
            if (rbtn_staff.Checked) return InsertStaffimport(dtbl, boolInsert);
            if (rbtn_supplier.Checked) return InsertSupplier(dtbl, boolInsert);
            return ImportBill(dtbl, boolInsert);
        }

        /// <summary>
        /// The Bill template: each row is an invoice to a client's job, posted as a fees journal
        /// line for its gross amount; unless the row ignores WIP, its net amount is taken off the
        /// job's WIP. With boolInsert false the rows are only checked and the refused ones logged
        /// in strNewLogFile; with boolInsert true the rows that pass are posted.
        /// </summary>
        private bool ImportBill(DataTable dtbl, bool boolInsert)
        {
            prgBar.Minimum = 0;
            prgBar.Maximum = dtbl.Rows.Count;
            foreach (DataRow dr in dtbl.Rows)
            {
                int intLine = dtbl.Rows.IndexOf(dr) + 1;
                prgBar.Value = intLine;
                string strError = "";
                string strInvoiceNo = Convert.ToString(dr["Invoice No"]).Trim();
                string strClientCode = Convert.ToString(dr["Client Code"]).Trim();
                if (strInvoiceNo == "") strError = strError + " Invoice No," + '\n';
                int intClientID = strClientCode == "" ? 0 : RelateFunctions.GetID("Client", "Code", strClientCode);
                if (intClientID <= 0) strError = strError + " Client code not exist : " + strClientCode + "," + '\n';
                int intJobID = intClientID <= 0 ? 0 : RelateFunctions.GetJobID(intClientID, "Code", Convert.ToString(dr["Job Code"]).Trim());
                if (intClientID > 0 && intJobID <= 0) strError = strError + " Job code not exist : " + Convert.ToString(dr["Job Code"]).Trim() + "," + '\n';
                DateTime dtDate = SetDateTimeValue(dr["Date"]);
                if (dtDate == DateTime.MinValue) strError = strError + " Date," + '\n';
                double dblNet = SetDoubleValue(Convert.ToString(dr["Net Amount"]));
                double dblVAT = SetDoubleValue(Convert.ToString(dr["VAT Amount"]));
                double dblGross = SetDoubleValue(Convert.ToString(dr["Gross Amount"]));
                if (dblGross == 0) dblGross = dblNet + dblVAT;
                if (dblGross == 0) strError = strError + " Gross Amount," + '\n';
                if (strError != "")
                {
                    if (!boolInsert)
                        strNewLogFile = strNewLogFile + " Line No: " + intLine + ". Invoice -" + strInvoiceNo + ": " + Convert.ToString(dr["Name"]).Trim()
                            + " :- following fields are either blank or Invalid data " + '\n' + strError.Trim() + '\n' + '\n';
                    continue;
                }
                if (!boolInsert) continue;
                ExecuteScalar("Insert into Journal (TranType, TranSubType, DocNo, ClientID, JobID, NominalID, TranDate, Debit, NetAmount, VATCode, VATRate, VATAmount, GrossAmount, Balance, ProformaBill, IgnoreWIP, Narration, CreatedBy, CreatedOn) "
                    + "values ('FEES', 'Bill', @P0, @P1, @P2, @P3, @P4, @P5, @P6, @P7, @P8, @P9, @P5, @P5, @P10, @P11, @P12, @P13, @P14)",
                    strInvoiceNo, intClientID, intJobID, RelateFunctions.GetID("NominalAnalysis", "Code", Convert.ToString(dr["Nom Code"]).Trim()), dtDate, dblGross, dblNet,
                    Convert.ToString(dr["VATCODE"]).Trim(), SetDoubleValue(Convert.ToString(dr["VAT Rate"])), dblVAT, Convert.ToString(dr["Proforma (Yes/No)"]).Trim(),
                    Convert.ToString(dr["Ignore WIP(Yes/NO)"]).Trim(), "Invoice " + strInvoiceNo, LogonStaffid, DateTime.Now);
                ExecuteScalar("Update Job set FeesBalance = IsNull(FeesBalance, 0) + @P0 where ID = @P1", dblGross, intJobID);
                if (Convert.ToString(dr["Ignore WIP(Yes/NO)"]).Trim().ToUpper() != "YES")
                    InsertWIPJournal(intClientID, -dblNet, "Invoice " + strInvoiceNo, intJobID, dtDate);
            }
            return true;
        }
        #endregion

        #region Values
        /// <summary>
        /// The number in the text, or 0 when it is blank or not a number.
        /// </summary>
        private double SetDoubleValue(string strValue)
        {
            double dblValue;
            return double.TryParse(Convert.ToString(strValue).Trim(), out dblValue) ? dblValue : 0;
        }

        /// <summary>
        /// The date in the cell, or DateTime.MinValue when it is blank or not a date.
        /// </summary>
        private DateTime SetDateTimeValue(object objValue)
        {
            DateTime dtValue;
            if (objValue is DateTime) return (DateTime)objValue;
            return DateTime.TryParse(Convert.ToString(objValue), out dtValue) ? dtValue : DateTime.MinValue;
        }

        /// <summary>
        /// SQL Server datetime starts in 1753: earlier dates (the "no date" MinValue) go as NULL.
        /// </summary>
        private static object DateParameter(DateTime dtValue)
        {
            return dtValue.Year < 1753 ? DBNull.Value : dtValue;
        }

        private object ExecuteScalar(string strSQL, params object[] objParameters)
        {
            using (SqlConnection connection = new SqlConnection(RelateVariables.ConnectionString))
            using (SqlCommand cmd = new SqlCommand(strSQL, connection))
            {
                for (int k = 0; k < objParameters.Length; k++)
                    cmd.Parameters.AddWithValue("@P" + k, objParameters[k] ?? DBNull.Value);
                connection.Open();
                return cmd.ExecuteScalar();
            }
        }

        private int ExecuteID(string strSQL, params object[] objParameters)
        {
            object objID = ExecuteScalar(strSQL, objParameters);
            return (objID == null || objID == DBNull.Value) ? 0 : Convert.ToInt32(objID);
        }

        /// <summary>
        /// Whether the text holds an apostrophe, which codes may not contain. The import's checks
        /// call it beside RelateFunctions.IsSpaceExist; NorbeLor's RelateFunctions has no copy of it.
        /// </summary>
        private static bool IsApostropheExist(string strText)
        {
            return strText.IndexOf('\'') >= 0;
        }
        #endregion

        #region Lookups
        /// <summary>
        /// The ID of the first row of strTable whose strField equals strValue, or 0.
        /// </summary>
        private int GetIbyName(string strTable, string strField, string strValue)
        {
            return ExecuteID("Select ID from " + strTable + " where " + strField + " = @P0", strValue);
        }

        /// <summary>
        /// The Name ID of this client's contact called strName, or 0.
        /// </summary>
        private int GetNameID(int intClientID, string strName)
        {
            return ExecuteID("Select N.ID from Contact C, Name N where C.NameID = N.ID and C.RefID = @P0 and N.Name = @P1", intClientID, strName.Trim());
        }

        /// <summary>
        /// The IDs of every access group, comma separated.
        /// </summary>
        private string GetAccessID()
        {
            ArrayList arrIDs = new ArrayList();
            using (SqlDataAdapter adapter = new SqlDataAdapter("Select ID from AccessGroup", RelateVariables.ConnectionString))
            {
                DataTable dtbl = new DataTable();
                adapter.Fill(dtbl);
                foreach (DataRow drw in dtbl.Rows) arrIDs.Add(drw["ID"].ToString());
            }
            return string.Join(",", (string[])arrIDs.ToArray(typeof(string)));
        }

        /// <summary>
        /// The client's ID when its status is Closed, otherwise 0.
        /// </summary>
        private int GetClientId(int intClientID)
        {
            return ExecuteID("Select C.ID from Client C, ClientStatus S where C.StatusID = S.ID and C.ID = @P0 and S.Description = 'Closed'", intClientID);
        }

        /// <summary>
        /// Of the clients of this type with this name, the one whose business address is
        /// intAddressID, or 0.
        /// </summary>
        private int GetDuplicateClientNameID(int intNameID, int intAddressID, string strClientType)
        {
            return ExecuteID("Select ID from Client where NameID = @P0 and AddrID1 = @P1 and ClientType = @P2", intNameID, intAddressID, strClientType);
        }

        private int IsDirectorExists(int ClientID, int NameID, string strtype)
        {
            return ExecuteID("Select C.ID from Contact C, Name N where C.NameID = N.ID and C.RefID = @P0 and C.NameID = @P1 and C.Type = @P2 and C.ContactType = 'Director'", ClientID, NameID, strtype);
        }
        #endregion

        #region Codes
        private string GenerateAutoClientCode(int intClientID, string strClientName, string strEntityType, string strLastName, string strDepartment, string strManager, string strPartner, string strOffice)
        {
            CodeGeneration objCodeGeneration = new CodeGeneration();
            objCodeGeneration.DefaultType = "Client";
            objCodeGeneration.ClientName = (strEntityType == "Individual" && strLastName.Trim() != "") ? strLastName.Trim() : strClientName.Trim();
            objCodeGeneration.DepartmentName = strDepartment.Trim();
            objCodeGeneration.ManagerName = strManager.Trim();
            objCodeGeneration.PartnerName = strPartner.Trim();
            objCodeGeneration.OfficeName = strOffice.Trim();
            objCodeGeneration.ClientNoChars = RelateSettings.ClientNoChars;
            objCodeGeneration.ClientPosition = RelateSettings.ClientPosition;
            objCodeGeneration.OfficeNoChars = RelateSettings.ClientOfficeNoChars;
            objCodeGeneration.OfficePosition = RelateSettings.ClientOfficePosition;
            objCodeGeneration.PartnerNoChars = RelateSettings.ClientPartnerNoChars;
            objCodeGeneration.PartnerPosition = RelateSettings.ClientPartnerPosition;
            objCodeGeneration.DepartmentNoChars = RelateSettings.ClientDepartmentNoChars;
            objCodeGeneration.DepartmentPosition = RelateSettings.ClientDepartmentPosition;
            objCodeGeneration.ManagerNoChars = RelateSettings.ClientManagerNoChars;
            objCodeGeneration.ManagerPosition = RelateSettings.ClientManagerPosition;
            string strAutoGenCode = objCodeGeneration.Generate();
            VelroZo.Token objToken = new VelroZo.Token();
            objToken.Connection = RelateVariables.Conn;
            objToken.FetchData();
            int intNo = objToken.LastClientID + 1;
            while (!RelateFunctions.CheckValidated("Client", "Code", GetFullCode(strAutoGenCode, intNo.ToString()), intClientID)) intNo++;
            objToken.LastClientID = intNo;
            objToken.UserID = 0;
            objToken.UpdateData();
            return GetFullCode(strAutoGenCode, intNo.ToString());
        }

        /// <summary>
        /// The next staff number: the token's last staff number plus one with "System Unique
        /// Number", else one more than the staff codes that start with the generated stem.
        /// </summary>
        private string StaffGetNextUniqueNo(string strAutoGenCode)
        {
            if (RelateSettings.StaffSystemDesc == "System Unique Number")
            {
                VelroZo.Token objToken = new VelroZo.Token();
                objToken.Connection = RelateVariables.Conn;
                objToken.FetchData();
                return (objToken.LastStaffID + 1).ToString();
            }
            return (ExecuteID("Select Count(*) from Staff where Code like @P0", strAutoGenCode + "%") + 1).ToString();
        }

        private string StaffGetFullCode(string strAutoGenCode, string strNumber)
        {
            return GetFullCode(strAutoGenCode, strNumber);
        }

        /// <summary>
        /// The stem followed by the number, padded with zeros to the staff number length.
        /// </summary>
        private string GetFullCode(string strAutoGenCode, string strNumber)
        {
            return strAutoGenCode + strNumber.PadLeft(RelateSettings.StaffSystemNoChars, '0');
        }

        private void UpdateRAPCode(string strRAPCode, int intClientID)
        {
            if (strRAPCode.Trim() == "") return;
            ExecuteScalar("Update Client set RAPCode = @P0 where ID = @P1", strRAPCode.Trim(), intClientID);
        }

        /// <summary>
        /// Entity types that are no copy of another count as their own original.
        /// </summary>
        private void UpdateCloneID()
        {
            ExecuteScalar("Update EntityType set CopyOfID = ID where CopyOfID is null or CopyOfID = 0");
        }

        /// <summary>
        /// Entity types added by the import (no copy set) are copies of "Other".
        /// </summary>
        private void UpdateCopyOfIDforOthers()
        {
            int intOtherID = RelateFunctions.GetID("EntityType", "Description", "Other");
            if (intOtherID > 0)
                ExecuteScalar("Update EntityType set CopyOfID = @P0 where (CopyOfID is null or CopyOfID = 0) and ID <> @P0", intOtherID);
        }
        #endregion

        #region Jobs and postings
        /// <summary>
        /// The default cost centre: DEF, created when missing.
        /// </summary>
        private void InsertCostCentre()
        {
            intDefaultCostCentreID = RelateFunctions.GetID("CostCentre", "Code", "DEF");
            if (intDefaultCostCentreID > 0) return;
            CostCentre objCostCentre = new CostCentre();
            objCostCentre.Connection = RelateVariables.Conn;
            objCostCentre.Code = "DEF";
            objCostCentre.Description = "Default";
            objCostCentre.UserID = LogonStaffid;
            objCostCentre.InsertData();
            intDefaultCostCentreID = RelateFunctions.GetID("CostCentre", "Code", "DEF");
        }

        /// <summary>
        /// The client's default job, code DEF, with the client's partner, manager, office and
        /// department.
        /// </summary>
        private void InsertJob(int intClientID)
        {
            Job job = new Job();
            job.Connection = RelateVariables.Conn;
            job.InitDatabaseFields();
            job.ClientID = intClientID;
            job.Code = "DEF";
            job.Name = "Default";
            job.CategoryID = RelateFunctions.GetID("JobCategory", "Description", "Default");
            job.CostCentreID = intDefaultCostCentreID;
            job.UserID = LogonStaffid;
            job.CreatedOn = DateTime.Now;
            SetJobStaff(job, intClientID);
            job.InsertData();
        }

        private void UpdateJob(int intClientID, int intJobID)
        {
            if (intJobID <= 0)
            {
                InsertJob(intClientID);
                return;
            }
            Job job = new Job();
            job.Connection = RelateVariables.Conn;
            job.ID = intJobID;
            job.FetchData();
            SetJobStaff(job, intClientID);
            job.UserID = LogonStaffid;
            job.UpdateData();
        }

        private void SetJobStaff(Job job, int intClientID)
        {
            Client objClient = new Client();
            objClient.Connection = RelateVariables.Conn;
            objClient.InitDatabaseFields();
            objClient.ID = intClientID;
            objClient.FetchData();
            job.PartnerID = objClient.PartnerID;
            job.ManagerID = objClient.ManagerID;
            job.LeadStaffID = objClient.LeadStaffID;
            job.OfficeID = objClient.OfficeID;
            job.DeptID = objClient.DeptID;
        }

        private void InsertDebitFees(int intClientID, double dblAmount, int intJobID, string strNarration, DateTime dtDate)
        {
            InsertFees(intClientID, dblAmount, intJobID, strNarration, dtDate, dblAmount, 0);
        }

        private void InsertCreditFees(int intClientID, double dblAmount, int intJobID, string strNarration, DateTime dtDate)
        {
            InsertFees(intClientID, dblAmount, intJobID, strNarration, dtDate, 0, dblAmount);
        }

        /// <summary>
        /// One fees journal line of an opening balance; the debit line also adds the amount to
        /// the job's fees balance. Nothing is posted for a zero amount.
        /// </summary>
        private void InsertFees(int intClientID, double dblAmount, int intJobID, string strNarration, DateTime dtDate, double dblDebit, double dblCredit)
        {
            if (dblAmount == 0) return;
            // A narration that is no nominal code posts to 0001, the fees code the client import checks.
            int intNominalID = RelateFunctions.GetID("NominalAnalysis", "Code", strNarration);
            if (intNominalID <= 0) intNominalID = RelateFunctions.GetID("NominalAnalysis", "Code", "0001");
            ExecuteScalar("Insert into Journal (TranType, TranSubType, ClientID, JobID, NominalID, TranDate, Debit, Credit, NetAmount, GrossAmount, Balance, Narration, CostCentreID, CreatedBy, CreatedOn) "
                + "values ('FEES', @P0, @P1, @P2, @P3, @P4, @P5, @P6, @P7, @P7, @P7, @P8, @P9, @P10, @P11)",
                dblDebit != 0 ? "Debit" : "Credit", intClientID, intJobID, intNominalID, DateParameter(dtDate), dblDebit, dblCredit, dblAmount, strNarration, intDefaultCostCentreID, LogonStaffid, DateTime.Now);
            if (dblDebit != 0)
                ExecuteScalar("Update Job set FeesBalance = IsNull(FeesBalance, 0) + @P0 where ID = @P1", dblAmount, intJobID);
        }

        /// <summary>
        /// A WIP journal line of an opening WIP balance for the job, numbered by intJournalNo;
        /// the amount is added to the job's WIP balance. Nothing is posted for a zero amount.
        /// </summary>
        private void InsertWIPJournal(int intClientID, double dblAmount, string strAnalysisCode, int intJobID, DateTime dtDate)
        {
            if (dblAmount == 0) return;
            intJournalNo = intJournalNo + 1;
            // Text that is no WIP analysis code posts to A000, the WIP code the client import checks.
            int intWIPID = RelateFunctions.GetID("WIPAnalysis", "Code", strAnalysisCode);
            if (intWIPID <= 0) intWIPID = RelateFunctions.GetID("WIPAnalysis", "Code", "A000");
            ExecuteScalar("Insert into WIP (TranType, TranSubType, ClientID, JobID, WIPDrID, TranDate, PostDate, NetAmount, GrossAmount, Balance, Narration, JournalID, CostCentreID, StaffID, CreatedBy, CreatedOn) "
                + "values ('WIPJ', 'Opening', @P0, @P1, @P2, @P3, @P4, @P5, @P5, @P5, @P6, @P7, @P8, @P9, @P9, @P4)",
                intClientID, intJobID, intWIPID, DateParameter(dtDate), DateTime.Now, dblAmount, strAnalysisCode, intJournalNo, intDefaultCostCentreID, LogonStaffid);
            ExecuteScalar("Update Job set WIPBalance = IsNull(WIPBalance, 0) + @P0 where ID = @P1", dblAmount, intJobID);
        }

        /// <summary>
        /// The opening balance of a supplier as a purchase invoice on its nominal code.
        /// </summary>
        private void InsertPurchaseInvoice(int intSupplierID, double dblBalance, double dblVATAmount, int intNominalID, DateTime dtDate)
        {
            if (dblBalance == 0) return;
            ExecuteScalar("Insert into Journal (TranType, TranSubType, SupplierID, NominalID, TranDate, NetAmount, VATAmount, GrossAmount, Balance, Narration, CreatedBy, CreatedOn) "
                + "values ('PINV', 'Opening', @P0, @P1, @P2, @P3, @P4, @P5, @P5, 'Opening balance brought forward', @P6, @P7)",
                intSupplierID, intNominalID, DateParameter(dtDate), dblBalance - dblVATAmount, dblVATAmount, dblBalance, LogonStaffid, DateTime.Now);
            boolBalance = true;
        }
        #endregion

        #region Contacts
        private void InsertContact(int intClientID, string strContact, string strContactEmail, string strContactPosition, int intContactIndex)
        {
            InsertContact(intClientID, "", strContact, strContactEmail, "", "", "", "", "Contact" + intContactIndex);
        }

        private void InsertContactforDefaultjob(int intClientID, int intJobID, string strContact, string strContactEmail, string strContactPosition, int intContactIndex)
        {
            InsertContactforJob(intClientID, intJobID, strContact, strContactEmail, strContactPosition, intContactIndex, "Job");
        }

        private void InsertContactforJob(int intClientID, int intJobID, string strContact, string strContactEmail, string strContactPosition, int intContactIndex, string strType)
        {
            if (intJobID > 0) InsertContactRecord(intClientID, intJobID, strType, "Other", strContact, strContactEmail, strContactPosition);
        }

        private void InsertDirector(int intClientID, string strDirector, string strDirectorEmail, string strDirectorPosition, int intDirectorIndex)
        {
            InsertContactRecord(intClientID, intClientID, "Client", "Director", strDirector, strDirectorEmail, strDirectorPosition);
        }

        private void UpdateContactforJob(int intClientID, int intJobID, int intNameID, string strContact, string strContactEmail, string strContactPosition, int intContactIndex, string strType)
        {
            UpdateContactforDefaultjob(intClientID, intNameID, intJobID, strContact, strContactEmail, strContactPosition, intContactIndex);
        }

        private void UpdateContactSuppliers(int intSupplierID, int intNameID, string strContact, string strContactEmail, string strContactPosition, int intContactIndex)
        {
            Contacts objContact = new Contacts();
            objContact.Connection = RelateVariables.Conn;
            objContact.ID = IsSupContactExists(intSupplierID, intNameID);
            if (!objContact.FetchData()) return;
            objContact.Email1 = strContactEmail;
            objContact.Position = strContactPosition;
            objContact.UpdateDataRouting();
        }

        /// <summary>
        /// A contact of the given owner (strType and intRefID) for the person strContact, whose
        /// Name row is found within the client, then by name, and otherwise added.
        /// </summary>
        private void InsertContactRecord(int intClientID, int intRefID, string strType, string strContactType, string strContact, string strContactEmail, string strContactPosition)
        {
            if (strContact.Trim() == "") return;
            Contacts objContact = new Contacts();
            objContact.Connection = RelateVariables.Conn;
            objContact.NameID = GetNameID(intClientID, strContact);
            if (objContact.NameID <= 0) objContact.NameID = RelateFunctions.GetID("Name", "Name", strContact.Trim());
            if (objContact.NameID <= 0)
            {
                NameMaster objName = new NameMaster();
                objName.Connection = RelateVariables.Conn;
                objName.Name = strContact.Trim();
                objName.UserID = LogonStaffid;
                objName.CreatedOn = DateTime.Now;
                objName.LastChangedOn = DateTime.Now;
                if (objName.InsertData()) objContact.NameID = objName.ID;
            }
            objContact.Name = strContact.Trim();
            objContact.FileAs = strContact.Trim();
            objContact.RefID = intRefID;
            objContact.Type = strType;
            objContact.ContactType = strContactType;
            objContact.DisplayContactType = strContactType;
            objContact.Email1 = strContactEmail;
            objContact.Position = strContactPosition;
            objContact.InsertData();
        }
        #endregion

        #region Other information
        /// <summary>
        /// Checks the row's values for the client's other-information fields: a mandatory field
        /// may not be blank and a value may not be longer than its field size. Returns the
        /// fields that fail, comma separated.
        /// </summary>
        private string ValidImportClientOthersupdate(DataRow dtrow)
        {
            string strErrors = "";
            foreach (DataRow drDef in GetOtherInfoDefs().Rows)
            {
                string strField = drDef["FieldDesc"].ToString();
                if (!dtrow.Table.Columns.Contains(strField)) continue;
                string strValue = Convert.ToString(dtrow[strField]).Trim();
                int intSize = drDef["FieldSize"] == DBNull.Value ? 0 : Convert.ToInt32(drDef["FieldSize"]);
                if ((drDef["FieldMandatory"].ToString() == "Y" && strValue == "") || (intSize > 0 && strValue.Length > intSize))
                    strErrors = strErrors + (strErrors == "" ? "" : ",") + strField;
            }
            return strErrors;
        }

        /// <summary>
        /// Writes the row's other-information values into the client's ClientOtherInfo row, in
        /// the column Field{ID of the field's definition}.
        /// </summary>
        private void ImportClientOthersupdate(int intClientID, DataRow dtrow, bool boolInsert)
        {
            if (!boolInsert || intClientID <= 0) return;
            if (ExecuteID("Select Count(*) from ClientOtherInfo where ClientID = @P0", intClientID) == 0)
                ExecuteScalar("Insert into ClientOtherInfo (ClientID) values (@P0)", intClientID);
            foreach (DataRow drDef in GetOtherInfoDefs().Rows)
            {
                string strField = drDef["FieldDesc"].ToString();
                if (!dtrow.Table.Columns.Contains(strField) || dtrow[strField] == DBNull.Value) continue;
                ExecuteScalar("Update ClientOtherInfo set Field" + Convert.ToInt32(drDef["ID"]) + " = @P0 where ClientID = @P1", Convert.ToString(dtrow[strField]).Trim(), intClientID);
            }
        }

        private DataTable GetOtherInfoDefs()
        {
            DataTable dtbl = new DataTable();
            using (SqlDataAdapter adapter = new SqlDataAdapter("Select ID, FieldDesc, FieldSize, FieldMandatory from ClientOtherInfoDef where FieldType <> 'Tab Page'", RelateVariables.ConnectionString))
                adapter.Fill(dtbl);
            return dtbl;
        }
        #endregion
    }
}
