/*
 * Holds the import dialog's control setup, the program entry point and a helper that records a
 * client tab-page definition. Main first fills the shared RelateVariables connection settings and
 * only then runs the form, so the form works from those values. The settings come either from two
 * command-line arguments or from stored settings. CreateExtraTabs queries through
 * RelateVariables.ConnectionString and saves through RelateVariables.Conn, so both must be set
 * before it is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using ExcelDataReader;
using NorbeLor;

using VelroZo;
namespace WelreTor
{
    public partial class frmExcelImport : Form
    {
    /// <summary>
    /// Creates each control, places it, and wires the Click, CheckedChanged, LinkClicked, Load and
    /// Closed events to handlers of this form. Layout is suspended on the form and on every group
    /// box while children are added, then resumed at the end, so positions are computed once.
    /// Controls added to a group box belong to that box, so their Location is relative to it. For
    /// example, txt_Server at (102, 71) sits inside gbox_serverdetail, which itself starts at (8,
    /// 393) on the form.
    /// </summary>
    private void InitializeComponent()
    {
      this.btn_Cancel = new System.Windows.Forms.Button();
      this.btn_Ok = new System.Windows.Forms.Button();
      this.TxtPath = new System.Windows.Forms.TextBox();
      this.opFileDg = new System.Windows.Forms.OpenFileDialog();
      this.prgBar = new System.Windows.Forms.ProgressBar();
      this.lblExcelFileName = new System.Windows.Forms.LinkLabel();
      this.txt_DB = new System.Windows.Forms.TextBox();
      this.label2 = new System.Windows.Forms.Label();
      this.label1 = new System.Windows.Forms.Label();
      this.lbl_Header = new System.Windows.Forms.Label();
      this.txt_Password = new System.Windows.Forms.TextBox();
      this.txt_Username = new System.Windows.Forms.TextBox();
      this.lbl_Password = new System.Windows.Forms.Label();
      this.lbl_Username = new System.Windows.Forms.Label();
      this.lbl_Authentication = new System.Windows.Forms.Label();
      this.cmb_Authentication = new System.Windows.Forms.ComboBox();
      this.Gbox_CriticalField = new System.Windows.Forms.GroupBox();
      this.chk_AccountStatus = new System.Windows.Forms.CheckBox();
      this.lbl_UpdateText = new System.Windows.Forms.Label();
      this.chk_BusinessAddress = new System.Windows.Forms.CheckBox();
      this.chk_EntityType = new System.Windows.Forms.CheckBox();
      this.chk_ClientType = new System.Windows.Forms.CheckBox();
      this.chk_ClientName = new System.Windows.Forms.CheckBox();
      this.gbx_Options = new System.Windows.Forms.GroupBox();
      this.rbtn_ClientWithoutjob = new System.Windows.Forms.RadioButton();
      this.rbtn_supplier = new System.Windows.Forms.RadioButton();
      this.rbtn_staff = new System.Windows.Forms.RadioButton();
      this.rbtn_Invoice = new System.Windows.Forms.RadioButton();
      this.rbtn_Job = new System.Windows.Forms.RadioButton();
      this.rbtn_Client = new System.Windows.Forms.RadioButton();
      this.gboxDownloadupload = new System.Windows.Forms.GroupBox();
      this.lbl_guideheadline1 = new System.Windows.Forms.Label();
      this.gbox_serverdetail = new System.Windows.Forms.GroupBox();
      this.cmb_Protocol = new System.Windows.Forms.ComboBox();
      this.label3 = new System.Windows.Forms.Label();
      this.lblServerText = new System.Windows.Forms.Label();
      this.lnkbtn_UpdateField = new System.Windows.Forms.LinkLabel();
      this.gbox_download = new System.Windows.Forms.GroupBox();
      this.lnkbtnTemplate = new System.Windows.Forms.LinkLabel();
      this.lbl_download = new System.Windows.Forms.Label();
      this.linkLabel2 = new System.Windows.Forms.LinkLabel();
      this.textBox1 = new System.Windows.Forms.TextBox();
      this.lbl_Progress = new System.Windows.Forms.Label();
      this.txt_Server = new System.Windows.Forms.TextBox();
      this.Gbox_CriticalField.SuspendLayout();
      this.gbx_Options.SuspendLayout();
      this.gboxDownloadupload.SuspendLayout();
      this.gbox_serverdetail.SuspendLayout();
      this.gbox_download.SuspendLayout();
      this.SuspendLayout();
      // 
      // btn_Cancel
      // 
      this.btn_Cancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.btn_Cancel.Location = new System.Drawing.Point(406, 702);
      this.btn_Cancel.Name = "btn_Cancel";
      this.btn_Cancel.Size = new System.Drawing.Size(75, 25);
      this.btn_Cancel.TabIndex = 4;
      this.btn_Cancel.Text = "&Cancel";
      this.btn_Cancel.Click += new System.EventHandler(this.btn_Cancel_Click);
      // 
      // btn_Ok
      // 
      this.btn_Ok.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.btn_Ok.Location = new System.Drawing.Point(329, 702);
      this.btn_Ok.Name = "btn_Ok";
      this.btn_Ok.Size = new System.Drawing.Size(75, 25);
      this.btn_Ok.TabIndex = 3;
      this.btn_Ok.Text = "&Import";
      this.btn_Ok.Click += new System.EventHandler(this.btn_Ok_Click);
      // 
      // TxtPath
      // 
      this.TxtPath.Location = new System.Drawing.Point(100, 45);
      this.TxtPath.Multiline = true;
      this.TxtPath.Name = "TxtPath";
      this.TxtPath.Size = new System.Drawing.Size(359, 35);
      this.TxtPath.TabIndex = 0;
      // 
      // prgBar
      // 
      this.prgBar.Location = new System.Drawing.Point(196, 635);
      this.prgBar.Maximum = 999;
      this.prgBar.Name = "prgBar";
      this.prgBar.Size = new System.Drawing.Size(285, 13);
      this.prgBar.TabIndex = 70;
      // 
      // lblExcelFileName
      // 
      this.lblExcelFileName.Location = new System.Drawing.Point(8, 52);
      this.lblExcelFileName.Name = "lblExcelFileName";
      this.lblExcelFileName.Size = new System.Drawing.Size(58, 21);
      this.lblExcelFileName.TabIndex = 72;
      this.lblExcelFileName.TabStop = true;
      this.lblExcelFileName.Text = "Upload ";
      this.lblExcelFileName.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblExcelFileName_LinkClicked);
      // 
      // txt_DB
      // 
      this.txt_DB.Location = new System.Drawing.Point(102, 99);
      this.txt_DB.Name = "txt_DB";
      this.txt_DB.Size = new System.Drawing.Size(361, 20);
      this.txt_DB.TabIndex = 76;
      this.txt_DB.Text = "DRIVE_";
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(8, 103);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(83, 13);
      this.label2.TabIndex = 74;
      this.label2.Text = "Database Name";
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(8, 75);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(69, 13);
      this.label1.TabIndex = 73;
      this.label1.Text = "Server Name";
      // 
      // lbl_Header
      // 
      this.lbl_Header.AutoSize = true;
      this.lbl_Header.Location = new System.Drawing.Point(8, 659);
      this.lbl_Header.Name = "lbl_Header";
      this.lbl_Header.Size = new System.Drawing.Size(18, 13);
      this.lbl_Header.TabIndex = 77;
      this.lbl_Header.Text = "L1";
      // 
      // txt_Password
      // 
      this.txt_Password.Location = new System.Drawing.Point(102, 184);
      this.txt_Password.Name = "txt_Password";
      this.txt_Password.Size = new System.Drawing.Size(361, 20);
      this.txt_Password.TabIndex = 88;
      // 
      // txt_Username
      // 
      this.txt_Username.Location = new System.Drawing.Point(102, 156);
      this.txt_Username.Name = "txt_Username";
      this.txt_Username.Size = new System.Drawing.Size(361, 20);
      this.txt_Username.TabIndex = 87;
      // 
      // lbl_Password
      // 
      this.lbl_Password.AutoSize = true;
      this.lbl_Password.Location = new System.Drawing.Point(8, 188);
      this.lbl_Password.Name = "lbl_Password";
      this.lbl_Password.Size = new System.Drawing.Size(53, 13);
      this.lbl_Password.TabIndex = 86;
      this.lbl_Password.Text = "Password";
      // 
      // lbl_Username
      // 
      this.lbl_Username.AutoSize = true;
      this.lbl_Username.Location = new System.Drawing.Point(8, 160);
      this.lbl_Username.Name = "lbl_Username";
      this.lbl_Username.Size = new System.Drawing.Size(59, 13);
      this.lbl_Username.TabIndex = 85;
      this.lbl_Username.Text = "User Name";
      // 
      // lbl_Authentication
      // 
      this.lbl_Authentication.AutoSize = true;
      this.lbl_Authentication.Location = new System.Drawing.Point(8, 131);
      this.lbl_Authentication.Name = "lbl_Authentication";
      this.lbl_Authentication.Size = new System.Drawing.Size(77, 13);
      this.lbl_Authentication.TabIndex = 84;
      this.lbl_Authentication.Text = "Authentication";
      // 
      // cmb_Authentication
      // 
      this.cmb_Authentication.FormattingEnabled = true;
      this.cmb_Authentication.Items.AddRange(new object[] {
            "Windows Authentication",
            "SQL Server Authentication"});
      this.cmb_Authentication.Location = new System.Drawing.Point(102, 127);
      this.cmb_Authentication.Name = "cmb_Authentication";
      this.cmb_Authentication.Size = new System.Drawing.Size(361, 21);
      this.cmb_Authentication.TabIndex = 83;
      this.cmb_Authentication.Text = "Windows Authentication";
      // 
      // Gbox_CriticalField
      // 
      this.Gbox_CriticalField.Controls.Add(this.chk_AccountStatus);
      this.Gbox_CriticalField.Controls.Add(this.lbl_UpdateText);
      this.Gbox_CriticalField.Controls.Add(this.chk_BusinessAddress);
      this.Gbox_CriticalField.Controls.Add(this.chk_EntityType);
      this.Gbox_CriticalField.Controls.Add(this.chk_ClientType);
      this.Gbox_CriticalField.Controls.Add(this.chk_ClientName);
      this.Gbox_CriticalField.Location = new System.Drawing.Point(8, 113);
      this.Gbox_CriticalField.Name = "Gbox_CriticalField";
      this.Gbox_CriticalField.Size = new System.Drawing.Size(479, 105);
      this.Gbox_CriticalField.TabIndex = 94;
      this.Gbox_CriticalField.TabStop = false;
      this.Gbox_CriticalField.Text = "Select the CLIENT field(s) to update";
      // 
      // chk_AccountStatus
      // 
      this.chk_AccountStatus.AutoSize = true;
      this.chk_AccountStatus.Location = new System.Drawing.Point(173, 80);
      this.chk_AccountStatus.Name = "chk_AccountStatus";
      this.chk_AccountStatus.Size = new System.Drawing.Size(99, 17);
      this.chk_AccountStatus.TabIndex = 98;
      this.chk_AccountStatus.Text = "Account Status";
      this.chk_AccountStatus.UseVisualStyleBackColor = true;
      // 
      // lbl_UpdateText
      // 
      this.lbl_UpdateText.AutoSize = true;
      this.lbl_UpdateText.Location = new System.Drawing.Point(8, 16);
      this.lbl_UpdateText.Name = "lbl_UpdateText";
      this.lbl_UpdateText.Size = new System.Drawing.Size(18, 13);
      this.lbl_UpdateText.TabIndex = 90;
      this.lbl_UpdateText.Text = "L1";
      // 
      // chk_BusinessAddress
      // 
      this.chk_BusinessAddress.AutoSize = true;
      this.chk_BusinessAddress.Location = new System.Drawing.Point(173, 57);
      this.chk_BusinessAddress.Name = "chk_BusinessAddress";
      this.chk_BusinessAddress.Size = new System.Drawing.Size(109, 17);
      this.chk_BusinessAddress.TabIndex = 97;
      this.chk_BusinessAddress.Text = "Business Address";
      this.chk_BusinessAddress.UseVisualStyleBackColor = true;
      // 
      // chk_EntityType
      // 
      this.chk_EntityType.AutoSize = true;
      this.chk_EntityType.Location = new System.Drawing.Point(14, 78);
      this.chk_EntityType.Name = "chk_EntityType";
      this.chk_EntityType.Size = new System.Drawing.Size(81, 17);
      this.chk_EntityType.TabIndex = 96;
      this.chk_EntityType.Text = "Entity Type";
      this.chk_EntityType.UseVisualStyleBackColor = true;
      // 
      // chk_ClientType
      // 
      this.chk_ClientType.AutoSize = true;
      this.chk_ClientType.Location = new System.Drawing.Point(333, 78);
      this.chk_ClientType.Name = "chk_ClientType";
      this.chk_ClientType.Size = new System.Drawing.Size(80, 17);
      this.chk_ClientType.TabIndex = 95;
      this.chk_ClientType.Text = "Client Type";
      this.chk_ClientType.UseVisualStyleBackColor = true;
      this.chk_ClientType.Visible = false;
      // 
      // chk_ClientName
      // 
      this.chk_ClientName.AutoSize = true;
      this.chk_ClientName.Location = new System.Drawing.Point(14, 56);
      this.chk_ClientName.Name = "chk_ClientName";
      this.chk_ClientName.Size = new System.Drawing.Size(83, 17);
      this.chk_ClientName.TabIndex = 94;
      this.chk_ClientName.Text = "Client Name";
      this.chk_ClientName.UseVisualStyleBackColor = true;
      // 
      // gbx_Options
      // 
      this.gbx_Options.Controls.Add(this.rbtn_ClientWithoutjob);
      this.gbx_Options.Controls.Add(this.rbtn_supplier);
      this.gbx_Options.Controls.Add(this.rbtn_staff);
      this.gbx_Options.Controls.Add(this.rbtn_Invoice);
      this.gbx_Options.Controls.Add(this.rbtn_Job);
      this.gbx_Options.Controls.Add(this.rbtn_Client);
      this.gbx_Options.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.gbx_Options.Location = new System.Drawing.Point(8, 6);
      this.gbx_Options.Name = "gbx_Options";
      this.gbx_Options.Size = new System.Drawing.Size(479, 84);
      this.gbx_Options.TabIndex = 95;
      this.gbx_Options.TabStop = false;
      this.gbx_Options.Text = "What do you want to import?";
      // 
      // rbtn_ClientWithoutjob
      // 
      this.rbtn_ClientWithoutjob.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.rbtn_ClientWithoutjob.Location = new System.Drawing.Point(12, 36);
      this.rbtn_ClientWithoutjob.Name = "rbtn_ClientWithoutjob";
      this.rbtn_ClientWithoutjob.Size = new System.Drawing.Size(254, 24);
      this.rbtn_ClientWithoutjob.TabIndex = 5;
      this.rbtn_ClientWithoutjob.Text = "Clients / Prospects/ Contacts only";
      this.rbtn_ClientWithoutjob.CheckedChanged += new System.EventHandler(this.rbtn_ClientWithoutjob_CheckedChanged);
      // 
      // rbtn_supplier
      // 
      this.rbtn_supplier.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.rbtn_supplier.Location = new System.Drawing.Point(333, 32);
      this.rbtn_supplier.Name = "rbtn_supplier";
      this.rbtn_supplier.Size = new System.Drawing.Size(101, 24);
      this.rbtn_supplier.TabIndex = 4;
      this.rbtn_supplier.Text = "Suppliers";
      this.rbtn_supplier.CheckedChanged += new System.EventHandler(this.rbtn_supplier_CheckedChanged);
      // 
      // rbtn_staff
      // 
      this.rbtn_staff.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.rbtn_staff.Location = new System.Drawing.Point(333, 10);
      this.rbtn_staff.Name = "rbtn_staff";
      this.rbtn_staff.Size = new System.Drawing.Size(101, 24);
      this.rbtn_staff.TabIndex = 3;
      this.rbtn_staff.Text = "Staff";
      this.rbtn_staff.CheckedChanged += new System.EventHandler(this.rbtn_staff_CheckedChanged);
      // 
      // rbtn_Invoice
      // 
      this.rbtn_Invoice.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.rbtn_Invoice.Location = new System.Drawing.Point(333, 54);
      this.rbtn_Invoice.Name = "rbtn_Invoice";
      this.rbtn_Invoice.Size = new System.Drawing.Size(140, 24);
      this.rbtn_Invoice.TabIndex = 2;
      this.rbtn_Invoice.Text = "Invoices / Bills ";
      this.rbtn_Invoice.CheckedChanged += new System.EventHandler(this.rbtn_Invoice_CheckedChanged);
      // 
      // rbtn_Job
      // 
      this.rbtn_Job.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.rbtn_Job.Location = new System.Drawing.Point(12, 58);
      this.rbtn_Job.Name = "rbtn_Job";
      this.rbtn_Job.Size = new System.Drawing.Size(104, 24);
      this.rbtn_Job.TabIndex = 1;
      this.rbtn_Job.Text = "Jobs";
      this.rbtn_Job.CheckedChanged += new System.EventHandler(this.rbtn_Job_CheckedChanged);
      // 
      // rbtn_Client
      // 
      this.rbtn_Client.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.rbtn_Client.Location = new System.Drawing.Point(12, 15);
      this.rbtn_Client.Name = "rbtn_Client";
      this.rbtn_Client.Size = new System.Drawing.Size(254, 24);
      this.rbtn_Client.TabIndex = 0;
      this.rbtn_Client.Text = "Clients / Prospects/ Contacts with Default job";
      this.rbtn_Client.CheckedChanged += new System.EventHandler(this.rbtn_Client_CheckedChanged);
      // 
      // gboxDownloadupload
      // 
      this.gboxDownloadupload.Controls.Add(this.lbl_guideheadline1);
      this.gboxDownloadupload.Controls.Add(this.lblExcelFileName);
      this.gboxDownloadupload.Controls.Add(this.TxtPath);
      this.gboxDownloadupload.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.gboxDownloadupload.Location = new System.Drawing.Point(8, 298);
      this.gboxDownloadupload.Name = "gboxDownloadupload";
      this.gboxDownloadupload.Size = new System.Drawing.Size(479, 86);
      this.gboxDownloadupload.TabIndex = 96;
      this.gboxDownloadupload.TabStop = false;
      this.gboxDownloadupload.Text = "Upload completed Excel Template";
      // 
      // lbl_guideheadline1
      // 
      this.lbl_guideheadline1.AutoSize = true;
      this.lbl_guideheadline1.Location = new System.Drawing.Point(8, 23);
      this.lbl_guideheadline1.Name = "lbl_guideheadline1";
      this.lbl_guideheadline1.Size = new System.Drawing.Size(25, 13);
      this.lbl_guideheadline1.TabIndex = 97;
      this.lbl_guideheadline1.Text = " L-1";
      // 
      // gbox_serverdetail
      // 
      this.gbox_serverdetail.Controls.Add(this.cmb_Protocol);
      this.gbox_serverdetail.Controls.Add(this.label3);
      this.gbox_serverdetail.Controls.Add(this.lblServerText);
      this.gbox_serverdetail.Controls.Add(this.label1);
      this.gbox_serverdetail.Controls.Add(this.label2);
      this.gbox_serverdetail.Controls.Add(this.txt_Server);
      this.gbox_serverdetail.Controls.Add(this.txt_DB);
      this.gbox_serverdetail.Controls.Add(this.txt_Password);
      this.gbox_serverdetail.Controls.Add(this.cmb_Authentication);
      this.gbox_serverdetail.Controls.Add(this.txt_Username);
      this.gbox_serverdetail.Controls.Add(this.lbl_Authentication);
      this.gbox_serverdetail.Controls.Add(this.lbl_Password);
      this.gbox_serverdetail.Controls.Add(this.lbl_Username);
      this.gbox_serverdetail.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.gbox_serverdetail.Location = new System.Drawing.Point(8, 393);
      this.gbox_serverdetail.Name = "gbox_serverdetail";
      this.gbox_serverdetail.Size = new System.Drawing.Size(479, 236);
      this.gbox_serverdetail.TabIndex = 96;
      this.gbox_serverdetail.TabStop = false;
      this.gbox_serverdetail.Text = "Server and password Information";
      // 
      // cmb_Protocol
      // 
      this.cmb_Protocol.FormattingEnabled = true;
      this.cmb_Protocol.Items.AddRange(new object[] {
            "Named pipes",
            "TCP/IP"});
      this.cmb_Protocol.Location = new System.Drawing.Point(101, 208);
      this.cmb_Protocol.Name = "cmb_Protocol";
      this.cmb_Protocol.Size = new System.Drawing.Size(180, 21);
      this.cmb_Protocol.TabIndex = 93;
      this.cmb_Protocol.Text = "Named pipes";
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.Location = new System.Drawing.Point(8, 211);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(46, 13);
      this.label3.TabIndex = 92;
      this.label3.Text = "Protocol";
      // 
      // lblServerText
      // 
      this.lblServerText.AutoSize = true;
      this.lblServerText.Location = new System.Drawing.Point(8, 18);
      this.lblServerText.Name = "lblServerText";
      this.lblServerText.Size = new System.Drawing.Size(18, 13);
      this.lblServerText.TabIndex = 89;
      this.lblServerText.Text = "L1";
      // 
      // lnkbtn_UpdateField
      // 
      this.lnkbtn_UpdateField.AutoSize = true;
      this.lnkbtn_UpdateField.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
      this.lnkbtn_UpdateField.LinkColor = System.Drawing.Color.Black;
      this.lnkbtn_UpdateField.Location = new System.Drawing.Point(8, 95);
      this.lnkbtn_UpdateField.Name = "lnkbtn_UpdateField";
      this.lnkbtn_UpdateField.Size = new System.Drawing.Size(183, 13);
      this.lnkbtn_UpdateField.TabIndex = 97;
      this.lnkbtn_UpdateField.TabStop = true;
      this.lnkbtn_UpdateField.Text = "Update existing CLIENT field content";
      // 
      // gbox_download
      // 
      this.gbox_download.Controls.Add(this.lnkbtnTemplate);
      this.gbox_download.Controls.Add(this.lbl_download);
      this.gbox_download.Controls.Add(this.linkLabel2);
      this.gbox_download.Controls.Add(this.textBox1);
      this.gbox_download.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.gbox_download.Location = new System.Drawing.Point(8, 219);
      this.gbox_download.Name = "gbox_download";
      this.gbox_download.Size = new System.Drawing.Size(479, 76);
      this.gbox_download.TabIndex = 99;
      this.gbox_download.TabStop = false;
      this.gbox_download.Text = "Download the Excel Template";
      // 
      // lnkbtnTemplate
      // 
      this.lnkbtnTemplate.Location = new System.Drawing.Point(8, 57);
      this.lnkbtnTemplate.Name = "lnkbtnTemplate";
      this.lnkbtnTemplate.Size = new System.Drawing.Size(58, 16);
      this.lnkbtnTemplate.TabIndex = 98;
      this.lnkbtnTemplate.TabStop = true;
      this.lnkbtnTemplate.Text = "Download ";
      this.lnkbtnTemplate.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkbtnTemplate_LinkClicked_1);
      // 
      // lbl_download
      // 
      this.lbl_download.AutoSize = true;
      this.lbl_download.Location = new System.Drawing.Point(8, 18);
      this.lbl_download.Name = "lbl_download";
      this.lbl_download.Size = new System.Drawing.Size(25, 13);
      this.lbl_download.TabIndex = 97;
      this.lbl_download.Text = " L-1";
      // 
      // linkLabel2
      // 
      this.linkLabel2.Location = new System.Drawing.Point(10, 144);
      this.linkLabel2.Name = "linkLabel2";
      this.linkLabel2.Size = new System.Drawing.Size(58, 21);
      this.linkLabel2.TabIndex = 72;
      this.linkLabel2.TabStop = true;
      this.linkLabel2.Text = "Upload ";
      // 
      // textBox1
      // 
      this.textBox1.Location = new System.Drawing.Point(100, 144);
      this.textBox1.Multiline = true;
      this.textBox1.Name = "textBox1";
      this.textBox1.Size = new System.Drawing.Size(359, 24);
      this.textBox1.TabIndex = 0;
      // 
      // lbl_Progress
      // 
      this.lbl_Progress.AutoSize = true;
      this.lbl_Progress.Location = new System.Drawing.Point(8, 635);
      this.lbl_Progress.Name = "lbl_Progress";
      this.lbl_Progress.Size = new System.Drawing.Size(91, 13);
      this.lbl_Progress.TabIndex = 100;
      this.lbl_Progress.Text = "Progress : Import";
      this.lbl_Progress.Visible = false;
      // 
      // txt_Server
      // 
      this.txt_Server.Location = new System.Drawing.Point(102, 71);
      this.txt_Server.Name = "txt_Server";
      this.txt_Server.Size = new System.Drawing.Size(361, 20);
      this.txt_Server.TabIndex = 75;
      // 
      // frmExcelImport
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(495, 729);
      this.Controls.Add(this.lbl_Progress);
      this.Controls.Add(this.gbox_download);
      this.Controls.Add(this.lnkbtn_UpdateField);
      this.Controls.Add(this.gbox_serverdetail);
      this.Controls.Add(this.gboxDownloadupload);
      this.Controls.Add(this.gbx_Options);
      this.Controls.Add(this.Gbox_CriticalField);
      this.Controls.Add(this.lbl_Header);
      this.Controls.Add(this.prgBar);
      this.Controls.Add(this.btn_Cancel);
      this.Controls.Add(this.btn_Ok);
      this.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "frmExcelImport";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "DRIVE Imports from Excel ";
      this.Closed += new System.EventHandler(this.frmExcelImport_Closed);
      this.Load += new System.EventHandler(this.frmExcelImport_Load);
      this.Gbox_CriticalField.ResumeLayout(false);
      this.Gbox_CriticalField.PerformLayout();
      this.gbx_Options.ResumeLayout(false);
      this.gboxDownloadupload.ResumeLayout(false);
      this.gboxDownloadupload.PerformLayout();
      this.gbox_serverdetail.ResumeLayout(false);
      this.gbox_serverdetail.PerformLayout();
      this.gbox_download.ResumeLayout(false);
      this.gbox_download.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    /// <summary>
    /// The main entry point for the application.
    /// </summary>

        [STAThread]
        private static void Main(string[] args)
        {
            // Both names start blank, so a run with no arguments reaches the stored-settings
            // lookup below, which tests for blank names.
            RelateVariables.DatabaseServerName = "";
            RelateVariables.DatabaseName = "";


            // Arguments are read as server first, then database; any arguments after the second
            // are ignored.
            if (args.Length > 0)
            {
                // A single argument makes args[1] throw; the catch then clears both names so the
                // settings lookup below runs instead of a half-set server.
                try
                {
                    RelateVariables.DatabaseServerName = args[0].ToString();
                    RelateVariables.DatabaseName = args[1].ToString();
                    boolConnectByArgument = true;
                }
                catch
                {
                    RelateVariables.DatabaseServerName = "";
                    RelateVariables.DatabaseName = "";
                }
            }
            // Visual styles are enabled before any form is created, which Windows Forms needs for
            // them to apply to its controls.
            Application.EnableVisualStyles();
            Application.DoEvents();

            try
            {
                // Names passed on the command line skip the stored settings and force Windows
                // authentication over Named Pipes; otherwise server, database, login and protocol
                // are read from stored settings, with the password decrypted.
                if (RelateVariables.DatabaseServerName == "" || RelateVariables.DatabaseName == "")
                {
                    RelateVariables.DatabaseServerName = RelateFunctions.GetServerName();
                    RelateVariables.DatabaseName = RelateFunctions.GetDatabaseName();
                    RelateVariables.AuthenticationType = RelateFunctions.GetDatabaseAuthenticationType();
                    RelateVariables.DatabaseUserName = RelateFunctions.GetDatabaseUserName();
                    RelateVariables.DatabasePassword = RelateAdmin.EncryptionHelper.Decrypt(RelateFunctions.GetDatabasePassword());
                    RelateVariables.NetworkProtocol = RelateFunctions.GetNetworkProtocol();
                }
                else
                {
                    RelateVariables.AuthenticationType = "Windows Authentication";
                    RelateVariables.NetworkProtocol = "Named Pipes";
                }

                // Stored settings may hold blank values, so blank authentication or protocol falls
                // back to Windows Authentication and Named Pipes.
                if (RelateVariables.AuthenticationType.Trim() == "")
                    RelateVariables.AuthenticationType = "Windows Authentication";
                if (RelateVariables.NetworkProtocol.Trim() == "")
                    RelateVariables.NetworkProtocol = "Named Pipes";
            }
            catch
            {
                // Any failure while reading settings leaves blank server and database names with
                // default authentication and protocol, so the form still opens and the user can
                // enter the details.
                RelateVariables.DatabaseServerName = "";
                RelateVariables.DatabaseName = "";
                RelateVariables.AuthenticationType = "Windows Authentication";
                RelateVariables.DatabaseUserName = "";
                RelateVariables.DatabasePassword = "";
                RelateVariables.NetworkProtocol = "Named Pipes";
            }
            try
            {
                // Application.Run blocks until the dialog closes; any exception raised out of it
                // is caught here, and the program then ends without a message.
                Application.Run(new frmExcelImport());
            }
            catch (Exception)
            {
            }
        }



    /// <summary>
    /// Ensures a client "Tab Page" definition named strFieldName exists for every entity type and
    /// for clients, contacts and prospects: matching rows are rewritten with these values,
    /// otherwise one new row is inserted.
    /// </summary>
    private void CreateExtraTabs(string strFieldName)
    {
      // Every row whose FieldDesc equals strFieldName and whose type is 'Tab Page' is loaded. If
      // several definitions share that name, each one is rewritten by the loop below.
      DataTable dtOtherInfoDef = new DataTable();
      String sqlOtherInfoDef = "Select * from ClientOtherInfoDef where FieldDesc=@FieldName and FieldType='Tab Page'";
      SqlDataAdapter daOtherInfoDef = new SqlDataAdapter(sqlOtherInfoDef, RelateVariables.ConnectionString);
      daOtherInfoDef.SelectCommand.Parameters.Clear();
      daOtherInfoDef.SelectCommand.Parameters.Add("@FieldName", SqlDbType.VarChar);
      daOtherInfoDef.SelectCommand.Parameters["@FieldName"].Value = strFieldName;
      daOtherInfoDef.Fill(dtOtherInfoDef);
      VelroZo.OtherInfo objOtherInfo = new VelroZo.OtherInfo();
      ArrayList myResults = new ArrayList();
      String sqlEntityType = "Select ID from Entitytype";
      SqlDataAdapter daEntityType = new SqlDataAdapter(sqlEntityType, RelateVariables.ConnectionString);
      DataTable dtEntityType = new DataTable();
      daEntityType.Fill(dtEntityType);
      foreach (DataRow i in dtEntityType.Rows)
      {
        // Each ID row becomes one string, and the rows are then joined with commas; IDs 1, 2 and 5
        // give "1,2,5". An empty EntityType table gives an empty list.
        myResults.Add(string.Join(";", i.ItemArray));
      }
      string EntityTypes = string.Join(",", myResults.ToArray());
      // The row count alone chooses the path: one or more matches means every match is updated,
      // and zero means a single row is inserted.
      if (dtOtherInfoDef.Rows.Count > 0)
      {
        foreach (DataRow dr in dtOtherInfoDef.Rows)
        {
          // The same OtherInfo object is refilled and saved for each matching row, so every field
          // must be set again on each pass.
          objOtherInfo.Connection = RelateVariables.Conn;
          objOtherInfo.OtherInfoFor = "Client";
          objOtherInfo.ID = Convert.ToInt32(dr["ID"]);
          objOtherInfo.TabPageName = string.Empty;
          objOtherInfo.FieldDesc = dr["FieldDesc"].ToString();
          objOtherInfo.FieldType = "Tab Page";
          objOtherInfo.FieldSize = 0;
          objOtherInfo.FieldDec = 0;
          objOtherInfo.FieldMandatory = "N";
          objOtherInfo.FieldDefault = string.Empty;
          objOtherInfo.FieldLookUp = string.Empty;
          objOtherInfo.FieldCheckList = string.Empty;
          objOtherInfo.EntityType = EntityTypes;
          objOtherInfo.AccessRight = "Yes";
          objOtherInfo.ApplicableFor = "Client,Contact,Prospect";
          // GetAccessID is called again for each row, so each saved definition takes the value it
          // returns at that moment.
          objOtherInfo.AccessGroup = GetAccessID();
          objOtherInfo.UpdateData();
        }
      }
      else
      {
        objOtherInfo.Connection = RelateVariables.Conn;
        objOtherInfo.OtherInfoFor = "Client";
        // ID is not set on the insert path; the row is identified only by the values below.
        objOtherInfo.TabPageName = string.Empty;
        objOtherInfo.FieldDesc = strFieldName;
        objOtherInfo.FieldType = "Tab Page";
        objOtherInfo.FieldSize = 0;
        objOtherInfo.FieldDec = 0;
        objOtherInfo.FieldMandatory = "N";
        objOtherInfo.FieldDefault = string.Empty;
        objOtherInfo.FieldLookUp = string.Empty;
        objOtherInfo.FieldCheckList = string.Empty;
        objOtherInfo.EntityType = EntityTypes;
        objOtherInfo.AccessRight = "Yes";
        objOtherInfo.ApplicableFor = "Client,Contact,Prospect";
        objOtherInfo.AccessGroup = GetAccessID();
        objOtherInfo.InsertData();
      }
      daOtherInfoDef.Dispose();
    }
  }
}
