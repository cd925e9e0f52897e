/*
 * Shows a top-most reminder for one quote. The constructor fills the reference, start and end,
 * client, job and description from the values passed in, and keeps the remaining quote values in
 * fields. On load the dialog restores its saved dimensions and plays a wave sound. The user may
 * pick a snooze interval or stop reminders, and stopping switches the layout. However the dialog
 * closes, the Closing handler records the choice against the quote's ID. The details button
 * reopens the full quote from the stored fields.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlTypes;
using System.Data.SqlClient;
using System.Text;
using System.Runtime.InteropServices;
using DevExpress.XtraEditors;
using Relate.Controls;
using Relate.Collection;


namespace NorbeLor
{
	public class frm_QuotesReminderDlg : frm_Master
	{
		/// <summary>
		/// Takes long parameters and return, and passes them on to the Windows API with its
		/// pointer and 32-bit argument types.
		/// </summary>
		public static long PlaySound(string lpszName,long hModule,long dwFlags)
		{
			// The unchecked cast keeps the low 32 bits of the flags, so -1 becomes 4294967295
			// instead of throwing. In a 32-bit process, new IntPtr throws OverflowException for a
			// module value outside the int range. The native bool is returned as 1 or 0.
			return PlaySoundNative(lpszName, new IntPtr(hModule), unchecked((uint)dwFlags)) ? 1 : 0;
		}

		/// <summary>
		/// The string uses default ANSI marshalling, and the entry point name is resolved the same
		/// way.
		/// </summary>
		[DllImport("winmm.dll", EntryPoint = "PlaySound")]
		private static extern bool PlaySoundNative(string lpszName, IntPtr hModule, uint dwFlags);

		#region Class Variable Declaration

		private System.ComponentModel.IContainer components = null;
		VelroZo.clsSettings objSettings;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private Relate.Controls.RelateButton btn_Close;
		private System.Windows.Forms.Label lbl_Start;
		private System.Windows.Forms.Label lbl_End;
		private Relate.Collection.RelateGroupHeader relateGroupHeader1;
		private Relate.Controls.RelateCheckEdit chk_Alert;
		private System.Windows.Forms.Label Client;
		private System.Windows.Forms.Label lbl_Client;
		private System.Windows.Forms.Label Job;
		private System.Windows.Forms.Label lbl_Job;
		private System.Windows.Forms.Label lbl_Snooze;
		private Relate.Controls.RelateComboBox cmb_SnoozeDateTime;
		private Relate.Controls.RelateMemoEdit red_TaskDesc;
		private Relate.Controls.RelateButton btn_Details;
		private System.Windows.Forms.Label lblRef_No;
		private System.Windows.Forms.Label label4;

		private string strTaskType;
		private string Notes;
		private string Attachments;
		private string BillNumber;
		private string Description;
		private string Accepted;
		private string EngagementLetterAccepted;
	
		private string RefNo;
		/// <summary>
		/// Used only by the Closing handler, which builds a fresh connection from it on each close.
		/// </summary>
		private string strConnectionString;
		private System.DateTime QuoteDate;
		private System.DateTime StartDate;
		private System.DateTime FinishDate;
		
		private string AMLDocumentation;

		private System.DateTime AMLUpToDt;
		private System.DateTime AMLDate;
		private double Amount;
		private double BillAmount;
		private double LastYearFee;
		private int ClientID;
		private int JobID;
		private int QuoteID;
		private int StatusID;
		private int intLastChangedBy;
		private int CreatedBy;
		/// <summary>
		/// The quote ID. It is the key for both snooze updates and is passed to the details dialog.
		/// </summary>
		private int intId;
		private int staffID;
		private int AMLChecked;

		private int intIID = 0;
		/// <summary>
		/// Read only by the Load handler. Nothing in this class sets it false, so the sound always
		/// plays.
		/// </summary>
		private bool boolsound=true; 
		private int intStaffID = 0;
		public  bool chkForMultiple=false;
		public static int intDRIVEStaffID = 0;
		private int intRefID=0;
		#endregion

		/// <summary>
		/// Besides the display fields, keeps every quote value so the details dialog can be opened
		/// without reloading the quote.
		/// </summary>
		public frm_QuotesReminderDlg(string strstrConnectionString, 
										int ID,
										int intStatusID, 
										string strAccepted, 
										string strEngagementLetterAccepted, 
										string strAttachments, 
										string strDescription,
										string strNotes,
										double dblAmount,
										double dblLastYearFee, 
										DateTime dtQuoteDate, 
										DateTime dtStartDate, 
										DateTime dtFinishDate, 
										string strRefNo, 
										int intClientID, 
										int intJobID,
										int intStaffID, 
										DateTime dtAMLDate, 
										int intAMLChecked)
		{
			// Must run before any label is assigned, because the controls do not exist until it
			// creates them.
			InitializeComponent();
			
			// Replaces the designer's title text.
			this.Text  ="Quotes";

			strConnectionString = strstrConnectionString;

			// Both dates are formatted with the current culture's default date and time pattern.
			lbl_Start.Text=dtStartDate.ToString();
			lbl_End.Text =dtFinishDate.ToString();

			// A null reference number throws here, before any quote field is stored. The same
			// holds for a null description further down.
			lblRef_No.Text = strRefNo.ToString();

			// The client's display name is stored on a contact record, so the client's NameID is
			// looked up first and then used to read the name.
			int intContactID =  RelateFunctions.GetID("Client", "NameID", intClientID);
			lbl_Client.Text = RelateFunctions.GetString("Name", "Name", intContactID);
			lbl_Job.Text = RelateFunctions.GetString("Job","Name",intJobID);

			red_TaskDesc.Text =strDescription.ToString();
			// These values are not displayed. They are held only so the details dialog can be
			// built from them.
			AMLChecked = intAMLChecked;
			AMLDate = dtAMLDate;
			
			intId = ID;
			ClientID = intClientID;
			JobID = intJobID;
			staffID = intStaffID;
			StatusID = intStatusID;
			Notes = 
				strNotes;
			Attachments = 
				strAttachments;
			Description = 
				strDescription;
			Accepted = 
				strAccepted;
			EngagementLetterAccepted = strEngagementLetterAccepted;
			RefNo = 
				strRefNo;
			QuoteDate = 
				dtQuoteDate;
			StartDate = 
				dtStartDate;
			FinishDate = 
				dtFinishDate;
			Amount = dblAmount;
			LastYearFee = dblLastYearFee;

		}

		/// <summary>
		/// components is never assigned in this class, so the check is skipped and base disposal
		/// releases the controls.
		/// </summary>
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
		/// <summary>
		/// This method is required for Windows Form Designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frm_QuotesReminderDlg));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lbl_Start = new System.Windows.Forms.Label();
            this.lbl_End = new System.Windows.Forms.Label();
            this.btn_Close = new Relate.Controls.RelateButton();
            this.relateGroupHeader1 = new Relate.Collection.RelateGroupHeader();
            this.chk_Alert = new Relate.Controls.RelateCheckEdit();
            this.lbl_Client = new System.Windows.Forms.Label();
            this.Client = new System.Windows.Forms.Label();
            this.lbl_Job = new System.Windows.Forms.Label();
            this.Job = new System.Windows.Forms.Label();
            this.lbl_Snooze = new System.Windows.Forms.Label();
            this.cmb_SnoozeDateTime = new Relate.Controls.RelateComboBox();
            this.red_TaskDesc = new Relate.Controls.RelateMemoEdit();
            this.btn_Details = new Relate.Controls.RelateButton();
            this.lblRef_No = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.chk_Alert.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_SnoozeDateTime.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.red_TaskDesc.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(16, 73);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(83, 13);
            this.label1.TabIndex = 11;
            this.label1.Text = "Start Date/Time";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(16, 98);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(77, 13);
            this.label2.TabIndex = 12;
            this.label2.Text = "End Date/Time";
            // 
            // lbl_Start
            // 
            this.lbl_Start.AutoSize = true;
            this.lbl_Start.Location = new System.Drawing.Point(112, 73);
            this.lbl_Start.Name = "lbl_Start";
            this.lbl_Start.Size = new System.Drawing.Size(47, 13);
            this.lbl_Start.TabIndex = 13;
            this.lbl_Start.Text = "lbl_Start";
            // 
            // lbl_End
            // 
            this.lbl_End.AutoSize = true;
            this.lbl_End.Location = new System.Drawing.Point(112, 98);
            this.lbl_End.Name = "lbl_End";
            this.lbl_End.Size = new System.Drawing.Size(41, 13);
            this.lbl_End.TabIndex = 14;
            this.lbl_End.Text = "lbl_End";
            // 
            // btn_Close
            // 
            this.btn_Close.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_Close.Location = new System.Drawing.Point(253, 332);
            this.btn_Close.Name = "btn_Close";
            this.btn_Close.Size = new System.Drawing.Size(75, 25);
            this.btn_Close.TabIndex = 17;
            this.btn_Close.Text = "&OK";
            this.btn_Close.Click += new System.EventHandler(this.btn_Close_Click);
            // 
            // relateGroupHeader1
            // 
            this.relateGroupHeader1.Caption = "";
            this.relateGroupHeader1.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.relateGroupHeader1.Image = ((System.Drawing.Bitmap)(resources.GetObject("relateGroupHeader1.Image")));
            this.relateGroupHeader1.Location = new System.Drawing.Point(10, 6);
            this.relateGroupHeader1.Name = "relateGroupHeader1";
            this.relateGroupHeader1.ShowCaption = false;
            this.relateGroupHeader1.ShowImage = true;
            this.relateGroupHeader1.Size = new System.Drawing.Size(318, 41);
            this.relateGroupHeader1.TabIndex = 19;
            this.relateGroupHeader1.TabStop = false;
            // 
            // chk_Alert
            // 
            this.chk_Alert.Location = new System.Drawing.Point(16, 282);
            this.chk_Alert.Name = "chk_Alert";
            this.chk_Alert.Properties.AllowFocused = false;
            this.chk_Alert.Properties.Caption = "Do not Remind again";
            this.chk_Alert.Size = new System.Drawing.Size(134, 19);
            this.chk_Alert.TabIndex = 20;
            this.chk_Alert.CheckedChanged += new System.EventHandler(this.chk_Alert_CheckedChanged);
            // 
            // lbl_Client
            // 
            this.lbl_Client.AutoSize = true;
            this.lbl_Client.Location = new System.Drawing.Point(112, 122);
            this.lbl_Client.Name = "lbl_Client";
            this.lbl_Client.Size = new System.Drawing.Size(34, 13);
            this.lbl_Client.TabIndex = 22;
            this.lbl_Client.Text = "Client";
            // 
            // Client
            // 
            this.Client.AutoSize = true;
            this.Client.Location = new System.Drawing.Point(16, 122);
            this.Client.Name = "Client";
            this.Client.Size = new System.Drawing.Size(34, 13);
            this.Client.TabIndex = 21;
            this.Client.Text = "Client";
            // 
            // lbl_Job
            // 
            this.lbl_Job.AutoSize = true;
            this.lbl_Job.Location = new System.Drawing.Point(112, 146);
            this.lbl_Job.Name = "lbl_Job";
            this.lbl_Job.Size = new System.Drawing.Size(24, 13);
            this.lbl_Job.TabIndex = 24;
            this.lbl_Job.Text = "Job";
            // 
            // Job
            // 
            this.Job.AutoSize = true;
            this.Job.Location = new System.Drawing.Point(16, 146);
            this.Job.Name = "Job";
            this.Job.Size = new System.Drawing.Size(24, 13);
            this.Job.TabIndex = 23;
            this.Job.Text = "Job";
            // 
            // lbl_Snooze
            // 
            this.lbl_Snooze.AutoSize = true;
            this.lbl_Snooze.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lbl_Snooze.Location = new System.Drawing.Point(16, 314);
            this.lbl_Snooze.Name = "lbl_Snooze";
            this.lbl_Snooze.Size = new System.Drawing.Size(99, 13);
            this.lbl_Snooze.TabIndex = 25;
            this.lbl_Snooze.Text = "Remind me again in";
            // 
            // cmb_SnoozeDateTime
            // 
            this.cmb_SnoozeDateTime.EnterMoveNextControl = true;
            this.cmb_SnoozeDateTime.ItemHeight = 7;
            this.cmb_SnoozeDateTime.Location = new System.Drawing.Point(16, 338);
            this.cmb_SnoozeDateTime.MaxLength = 0;
            this.cmb_SnoozeDateTime.MustBeValid = true;
            this.cmb_SnoozeDateTime.Name = "cmb_SnoozeDateTime";
            this.cmb_SnoozeDateTime.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8F);
            this.cmb_SnoozeDateTime.Properties.Appearance.Options.UseFont = true;
            this.cmb_SnoozeDateTime.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmb_SnoozeDateTime.Properties.Items.AddRange(new object[] {
            "5 minutes",
            "10 minutes",
            "15 minutes",
            "30 minutes",
            "1 hour",
            "2 hours",
            "4 hours",
            "8 hours",
            "1 day",
            "2 days",
            "3 days",
            "4 days",
            "1 week"});
            this.cmb_SnoozeDateTime.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.cmb_SnoozeDateTime.ReadOnly = false;
            this.cmb_SnoozeDateTime.Size = new System.Drawing.Size(208, 20);
            this.cmb_SnoozeDateTime.Sorted = false;
            this.cmb_SnoozeDateTime.TabIndex = 26;
            // 
            // red_TaskDesc
            // 
            this.red_TaskDesc.EditValue = "";
            this.red_TaskDesc.Location = new System.Drawing.Point(16, 171);
            this.red_TaskDesc.MaxLength = 0;
            this.red_TaskDesc.Name = "red_TaskDesc";
            this.red_TaskDesc.ReadOnly = false;
            this.red_TaskDesc.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.red_TaskDesc.Size = new System.Drawing.Size(315, 100);
            this.red_TaskDesc.TabIndex = 27;
            // 
            // btn_Details
            // 
            this.btn_Details.Location = new System.Drawing.Point(253, 284);
            this.btn_Details.Name = "btn_Details";
            this.btn_Details.Size = new System.Drawing.Size(75, 25);
            this.btn_Details.TabIndex = 28;
            this.btn_Details.Text = "Show Details";
            this.btn_Details.Click += new System.EventHandler(this.btn_Details_Click);
            // 
            // lblRef_No
            // 
            this.lblRef_No.AutoSize = true;
            this.lblRef_No.Location = new System.Drawing.Point(112, 49);
            this.lblRef_No.Name = "lblRef_No";
            this.lblRef_No.Size = new System.Drawing.Size(47, 13);
            this.lblRef_No.TabIndex = 30;
            this.lblRef_No.Text = "RefNo";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(18, 49);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(40, 13);
            this.label4.TabIndex = 29;
            this.label4.Text = "Ref No";
            // 
            // frm_QuotesReminderDlg
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(346, 372);
            this.Controls.Add(this.lblRef_No);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.btn_Details);
            this.Controls.Add(this.red_TaskDesc);
            this.Controls.Add(this.cmb_SnoozeDateTime);
            this.Controls.Add(this.lbl_Snooze);
            this.Controls.Add(this.lbl_Job);
            this.Controls.Add(this.Job);
            this.Controls.Add(this.lbl_Client);
            this.Controls.Add(this.Client);
            this.Controls.Add(this.lbl_End);
            this.Controls.Add(this.lbl_Start);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.chk_Alert);
            this.Controls.Add(this.relateGroupHeader1);
            this.Controls.Add(this.btn_Close);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(352, 400);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(352, 400);
            this.Name = "frm_QuotesReminderDlg";
            this.Text = "frmQuotesReminderDlg";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.frm_ReminderDlg_Load);
            this.Activated += new System.EventHandler(this.frm_ReminderDlg_Activated);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frm_ReminderDlg_Closing);
            ((System.ComponentModel.ISupportInitialize)(this.chk_Alert.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_SnoozeDateTime.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.red_TaskDesc.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		#region Form events

		/// <summary>
		/// The button's DialogResult is Cancel, so in a modal show the click already ends the
		/// dialog. Close() also covers a modeless show. Either way the Closing handler runs
		/// afterwards.
		/// </summary>
		private void btn_Close_Click(object sender, System.EventArgs e)
		{
			
			
			Close();
		}

		
		private void frm_ReminderDlg_Activated(object sender, System.EventArgs e)
		{
 
			// Repaints when the dialog is brought forward, since it stays on top of other windows.
			this.Refresh();
		}

		private void frm_ReminderDlg_Load(object sender, System.EventArgs e)
		{
			// Applies any saved size and position for this form before it is shown.
			SaveFrmDimensions sf = new SaveFrmDimensions(); 
			sf.GetParameters(this);

			// Flags 0 play the sound synchronously, so the dialog waits until the sound has
			// finished. The file is looked for next to the executable. Without winmm (under Mono)
			// the dialog shows without the sound.
			try { if(boolsound) PlaySound(Application.StartupPath +@"\RelateReminder.wav",0,0); }
			catch (DllNotFoundException) { }
			catch (EntryPointNotFoundException) { }
		}


		#endregion

		#region Functions

		

		/// <summary>
		/// Switches the dialog between its two layouts: with reminders stopped the snooze row is
		/// hidden, the form shrinks to 300 high and both buttons share one row; otherwise the full
		/// 400 high layout returns.
		/// </summary>
		private void chk_Alert_CheckedChanged(object sender, System.EventArgs e)
		{
			if (chk_Alert.Checked)
			{
				lbl_Snooze.Visible = false;
				cmb_SnoozeDateTime.Visible = false;
				this.Height = 300 ;
				// Clearing the interval keeps the closing handler from also saving a snooze once
				// reminders are stopped.
				cmb_SnoozeDateTime.Text = "";
				// Close moves up to the Details row at y 284, and Details shifts left to x 160 so
				// both fit side by side.
				btn_Close.Location = new Point(253, 284);
				btn_Details.Location = new Point(160,284);

			}
			else
			{
				lbl_Snooze.Visible = true;
				cmb_SnoozeDateTime.Visible = true;
				this.Height = 400 ;
				// Restores the designer positions: Details on the upper row, Close below it beside
				// the snooze box.
				btn_Close.Location = new Point(253, 332);
				btn_Details.Location = new Point (253, 284);

			}
		}


		#region Snooze Operations
		/// <summary>
		/// Runs on every close path, including the title-bar close, so snooze and stop choices are
		/// saved however the dialog is dismissed. The data object is handed a connection that is
		/// closed and disposed here once both updates have run.
		/// </summary>
		private void frm_ReminderDlg_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Trimming means an interval made only of spaces counts as empty.
			string strSnooze = cmb_SnoozeDateTime.Text.Trim();
			// A new connection is made per close and handed to the data object before either
			// update is called.
			SqlConnection MyConnection = new SqlConnection(strConnectionString);
			VelroZo.ReminderData objRemData = new VelroZo.ReminderData();
			objRemData.Connection = MyConnection;
			
			// A snooze is saved only when an interval was picked; an empty box leaves the stored
			// snooze state unchanged.
			if (strSnooze != "")
			{
				// The false flag marks a snooze. The visible item text, such as "10 minutes", is
				// passed unchanged, so any conversion to a time happens inside ReminderData.
				objRemData.UpdateSnoozeDateTimeStatusForQuotes(intId, cmb_SnoozeDateTime.Text.Trim(),false);
			}

			// Checking the box clears the snooze text, so the stop-for-good update is always sent
			// with an empty interval and the true flag. Both updates can run only if text was
			// typed after the box was checked.
			if (chk_Alert.Checked)
			{
				objRemData.UpdateSnoozeDateTimeStatusForQuotes(intId, cmb_SnoozeDateTime.Text.Trim(),true);
			}

			// Closed and disposed only after both updates, because the data object uses this
			// connection for each of them.
			MyConnection.Close();
			MyConnection.Dispose();

		}
		#endregion

		private void btn_Details_Click(object sender, System.EventArgs e)
		{
			
			// Opened modally over this dialog and disposed straight after, since ShowDialog does
			// not dispose the form.
			frm_QuotesDlg frmQtsDlg = new frm_QuotesDlg(intId,StatusID, Accepted, EngagementLetterAccepted,Attachments, Description, 
																   Notes, Amount, LastYearFee,QuoteDate,StartDate, FinishDate,  RefNo,
																   ClientID, JobID, staffID, AMLDate, AMLChecked);
			// Making this dialog the owner keeps the details form above it. Nothing is read back
			// after it closes, so edits there do not change the values shown here.
			frmQtsDlg.ShowDialog(this);
			frmQtsDlg.Dispose();

		}

		#endregion
	}
}
