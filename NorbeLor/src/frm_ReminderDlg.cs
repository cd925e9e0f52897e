/*
 * Shows a topmost pop-up for one due diary task, fills it from the constructor arguments, and can
 * play a sound file when it loads. The user either picks a snooze interval or ticks "Do not Remind
 * again", which hides the snooze row and resizes the form. When the form closes, the closing
 * handler opens a SqlConnection from the stored string and writes the choice through ReminderData,
 * and through DiaryData too for the single-task stop path. Show Details opens a modal task dialog
 * with the same id, connection string and settings. Nothing touches the database until the dialog
 * closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using Relate;
using DevExpress.XtraTab;
using System.Runtime.InteropServices;
using VelroZo;

namespace NorbeLor
{
	/// <summary>
	/// Pop-up for one due diary task; closing it saves the snooze or stop choice.
	/// </summary>
	public class frm_ReminderDlg : frm_Master 
	{
		/// <summary>
		/// Used for the writes made at close time and passed on to the details dialog.
		/// </summary>
		private string strConnectionString;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private Relate.Controls.RelateButton btn_Close;
		private System.Windows.Forms.Label lbl_Start;
		private System.Windows.Forms.Label lbl_End;
		private Relate.Collection.RelateGroupHeader relateGroupHeader1;
		private VelroZo.clsSettings objSettings;

		[DllImport("winmm.dll", EntryPoint = "PlaySound")]
		private static extern bool PlaySoundNative(string lpszName, IntPtr hModule, uint dwFlags);

		/// <summary>
		/// Converts the long arguments to the native IntPtr and uint types, and maps the native
		/// bool result to 1 for true and 0 for false.
		/// </summary>
		public static long PlaySound(string lpszName, long hModule, long dwFlags)
		{
			return PlaySoundNative(lpszName, new IntPtr(hModule), (uint)dwFlags) ? 1 : 0;
		}
		private Relate.Controls.RelateCheckEdit chk_Alert;
		private System.Windows.Forms.Label Client;
		private System.Windows.Forms.Label lbl_Client;
		private System.Windows.Forms.Label Job;
		private System.Windows.Forms.Label lbl_Job;
		private System.Windows.Forms.Label lbl_Snooze;
		private Relate.Controls.RelateComboBox cmb_SnoozeDateTime;
		private Relate.Controls.RelateMemoEdit red_TaskDesc;
		private Relate.Controls.RelateButton btn_Details;
		private System.ComponentModel.IContainer components = null;
		public static int intDRIVEStaffID = 0;
		
		/// <summary>
		/// Task id used for every reminder update, as DiaryData.ID, and as the details dialog's id
		/// and default Tag.
		/// </summary>
		private int intIID = 0;
		private bool boolsound = true;
		private int intStaffID = 0;
		string strTaskType;
		/// <summary>
		/// Zero marks a single task; any other value is handed to the details dialog as a recurring
		/// reference.
		/// </summary>
		private int intRefID = 0;
		/// <summary>
		/// Picks the per-staff reminder update methods when the dialog is closed.
		/// </summary>
		public bool chkForMultiple = false;

		/// <summary>
		/// Only stores values and fills labels here; the dates are shown with ToString, so their
		/// format follows the current culture.
		/// </summary>
		public frm_ReminderDlg( DateTime dtRemindTime,DateTime dtStartTime,DateTime dtEndTime, string strTaskDesc,int intID ,string strClient,string strJob, bool sound, string strTaskType, int intStaffID,int intRefID,string strConnString,VelroZo.clsSettings objSett,bool chkForMultiplefrom)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.strConnectionString	=	strConnString;
			this.Text = "Reminder - " + dtRemindTime.ToString() ; 
			this.lbl_Start.Text =	dtStartTime.ToString();
			this.lbl_End.Text =	dtEndTime.ToString();
			red_TaskDesc.Text = strTaskDesc;
			lbl_Client.Text = strClient; 
			lbl_Job.Text = strJob ; 
			chk_Alert.Checked = false ;
			this.intIID = intID;
			boolsound = sound;
			this.strTaskType = strTaskType;
			this.intStaffID = intStaffID;
			this.intRefID = intRefID;
			this.chkForMultiple = chkForMultiplefrom;
			this.objSettings = objSett;
		}

		/// <summary>
		/// Clean up any resources being used.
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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frm_ReminderDlg));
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
			((System.ComponentModel.ISupportInitialize)(this.chk_Alert.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmb_SnoozeDateTime.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.red_TaskDesc.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(16, 55);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(83, 13);
			this.label1.TabIndex = 11;
			this.label1.Text = "Start Date/Time";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(16, 80);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(77, 13);
			this.label2.TabIndex = 12;
			this.label2.Text = "End Date/Time";
			// 
			// lbl_Start
			// 
			this.lbl_Start.AutoSize = true;
			this.lbl_Start.Location = new System.Drawing.Point(112, 55);
			this.lbl_Start.Name = "lbl_Start";
			this.lbl_Start.Size = new System.Drawing.Size(47, 13);
			this.lbl_Start.TabIndex = 13;
			this.lbl_Start.Text = "lbl_Start";
			// 
			// lbl_End
			// 
			this.lbl_End.AutoSize = true;
			this.lbl_End.Location = new System.Drawing.Point(112, 80);
			this.lbl_End.Name = "lbl_End";
			this.lbl_End.Size = new System.Drawing.Size(41, 13);
			this.lbl_End.TabIndex = 14;
			this.lbl_End.Text = "lbl_End";
			// 
			// btn_Close
			// 
			this.btn_Close.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btn_Close.Location = new System.Drawing.Point(253, 314);
			this.btn_Close.Name = "btn_Close";
			this.btn_Close.Size = new System.Drawing.Size(75, 25);
			this.btn_Close.TabIndex = 17;
			this.btn_Close.TabStop = false;
			this.btn_Close.Text = "&OK";
			this.btn_Close.Click += new System.EventHandler(this.btn_Close_Click);
			// 
			// relateGroupHeader1
			// 
			this.relateGroupHeader1.Caption = "";
			this.relateGroupHeader1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
			this.chk_Alert.Location = new System.Drawing.Point(16, 264);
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
			this.lbl_Client.Location = new System.Drawing.Point(112, 104);
			this.lbl_Client.Name = "lbl_Client";
			this.lbl_Client.Size = new System.Drawing.Size(34, 13);
			this.lbl_Client.TabIndex = 22;
			this.lbl_Client.Text = "Client";
			// 
			// Client
			// 
			this.Client.AutoSize = true;
			this.Client.Location = new System.Drawing.Point(16, 104);
			this.Client.Name = "Client";
			this.Client.Size = new System.Drawing.Size(34, 13);
			this.Client.TabIndex = 21;
			this.Client.Text = "Client";
			// 
			// lbl_Job
			// 
			this.lbl_Job.AutoSize = true;
			this.lbl_Job.Location = new System.Drawing.Point(112, 128);
			this.lbl_Job.Name = "lbl_Job";
			this.lbl_Job.Size = new System.Drawing.Size(24, 13);
			this.lbl_Job.TabIndex = 24;
			this.lbl_Job.Text = "Job";
			// 
			// Job
			// 
			this.Job.AutoSize = true;
			this.Job.Location = new System.Drawing.Point(16, 128);
			this.Job.Name = "Job";
			this.Job.Size = new System.Drawing.Size(24, 13);
			this.Job.TabIndex = 23;
			this.Job.Text = "Job";
			// 
			// lbl_Snooze
			// 
			this.lbl_Snooze.AutoSize = true;
			this.lbl_Snooze.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lbl_Snooze.Location = new System.Drawing.Point(16, 296);
			this.lbl_Snooze.Name = "lbl_Snooze";
			this.lbl_Snooze.Size = new System.Drawing.Size(99, 13);
			this.lbl_Snooze.TabIndex = 25;
			this.lbl_Snooze.Text = "Remind me again in";
			// 
			// cmb_SnoozeDateTime
			// 
			this.cmb_SnoozeDateTime.EnterMoveNextControl = true;
			this.cmb_SnoozeDateTime.ItemHeight = 7;
			this.cmb_SnoozeDateTime.Location = new System.Drawing.Point(16, 320);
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
			this.red_TaskDesc.Location = new System.Drawing.Point(16, 153);
			this.red_TaskDesc.MaxLength = 0;
			this.red_TaskDesc.Name = "red_TaskDesc";
			this.red_TaskDesc.ReadOnly = false;
			this.red_TaskDesc.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.red_TaskDesc.Size = new System.Drawing.Size(315, 100);
			this.red_TaskDesc.TabIndex = 27;
			// 
			// btn_Details
			// 
			this.btn_Details.Location = new System.Drawing.Point(253, 266);
			this.btn_Details.Name = "btn_Details";
			this.btn_Details.Size = new System.Drawing.Size(75, 25);
			this.btn_Details.TabIndex = 28;
			this.btn_Details.Text = "Show Details";
			this.btn_Details.Click += new System.EventHandler(this.btn_Details_Click);
			// 
			// frm_ReminderDlg
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(346, 352);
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
			this.MaximumSize = new System.Drawing.Size(352, 380);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(352, 380);
			this.Name = "frm_ReminderDlg";
			this.Text = "frmReminderDlg";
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
	

		private void btn_Close_Click(object sender, System.EventArgs e)
		{
			// Close raises the Closing event, so the save logic in frm_ReminderDlg_Closing runs
			// from here too; the button's DialogResult is Cancel.
			this.Close();		  
		}
		
		private void frm_ReminderDlg_Activated(object sender, System.EventArgs e)
		{
			this.Refresh();
		}

		private void frm_ReminderDlg_Load(object sender, System.EventArgs e)
		{
			SaveFrmDimensions Save = new SaveFrmDimensions();
			Save.GetParameters(this);
			
			// With flags 0 the call plays the sound synchronously, so Load waits until the sound
			// ends. The file is looked for in the startup folder. Without winmm (under Mono) the
			// dialog shows without the sound.
			try
			{
			// Set from the constructor's sound argument, so the caller decides whether this dialog
			// plays the sound.
			if (boolsound == true)
			PlaySound(System.Windows.Forms.Application.StartupPath + @"\RelateReminder.wav", 0, 0);
			}
			catch (DllNotFoundException) { }
			catch (EntryPointNotFoundException) { }
		}

		private void chk_Alert_CheckedChanged(object sender, System.EventArgs e)
		{
			if ( this.chk_Alert.Checked == true )
			{
				this.lbl_Snooze.Visible = false;
				this.cmb_SnoozeDateTime.Visible = false;
				// These two heights switch between a layout without the snooze row and one with
				// it, with the buttons moved to match.
				this.Height = 328; 
				this.cmb_SnoozeDateTime.Text = "";
				this.btn_Close.Location = new System.Drawing.Point(253,266);
				this.btn_Details.Location = new System.Drawing.Point(160,266);
			}
			else
			{
				this.lbl_Snooze.Visible = true;
				this.cmb_SnoozeDateTime.Visible = true;
				this.Height = 384;
				this.btn_Close.Location = new System.Drawing.Point(253,314);
				this.btn_Details.Location = new System.Drawing.Point(253,266);
			}
		}

		/// <summary>
		/// Runs however the dialog is closed (OK, title bar or otherwise), so the chosen snooze or
		/// "do not remind" choice is saved on every close.
		/// </summary>
		private void frm_ReminderDlg_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Trimming means text made only of spaces counts as no snooze, for example "  "
			// becomes "" and no snooze row is written.
			string snoozeResponse = this.cmb_SnoozeDateTime.Text.Trim() ;
			// One connection is shared by the reminder and diary objects and is closed and
			// disposed at the end of this handler.
			SqlConnection odbcConn = new SqlConnection( strConnectionString );
			VelroZo.ReminderData objReminder = new VelroZo.ReminderData();
			objReminder.Connection = odbcConn;
			// Checking chk_Alert empties the combo, so this snooze write is skipped on the "do not
			// remind" path; unchecking does not restore the old choice.
			if ( snoozeResponse != "" ) 
			{
				if( this.chkForMultiple ==false)
					objReminder.UpdateSnoozeDateTimeStatus(intIID,this.cmb_SnoozeDateTime.Text.Trim(),false);
				else
					objReminder.UpdateSnoozeDateTimeStatusForMultiple(intIID,this.cmb_SnoozeDateTime.Text.Trim(),false,this.intStaffID);
			}

			// On this path the combo text is already empty, so the stop updates below pass "" as
			// the snooze text together with true.
			if ( this.chk_Alert.Checked == true )
			{
				VelroZo.DiaryData objDiary = new VelroZo.DiaryData();
				objDiary.Connection = odbcConn;
				// Ties the status update below to the same task id that the reminder calls use.
				objDiary.ID = intIID;
				// The single-task path also updates the diary task's status; the multiple path
				// only updates the reminder rows for this staff member.
				if( this.chkForMultiple ==false)
				{
					objDiary.UpdateStatus() ;					
					objReminder.UpdateSnoozeDateTimeStatus(intIID,this.cmb_SnoozeDateTime.Text.Trim(),true);
				}
				else
				{
					objReminder.UpdateSnoozeDateTimeStatusForMultiple(intIID,this.cmb_SnoozeDateTime.Text.Trim(),true,this.intStaffID);
				}
			}
			// Close comes before Dispose, and it only runs once every update call above has
			// returned.
			odbcConn.Close();
			odbcConn.Dispose();
		}

		private void btn_Details_Click(object sender, System.EventArgs e)
		{
			// The details dialog receives the same id, connection string and settings object this
			// reminder holds.
			NorbeLor.frm_TaskDlg taskD = new NorbeLor.frm_TaskDlg(intIID,strConnectionString,objSettings);
			taskD.AddEditMode = "Edit";
			taskD.Tag = intIID;
			taskD.StaffID = intStaffID;
			taskD.boolCalledFromRemDlg = true;
			// A zero intRefID means a single task; otherwise the details dialog gets intRefID in
			// Tag and opens as a recurring task.
			if(intRefID == 0)
				taskD.boolIsRecurring = false;
			else
			{
				// Replaces the Tag set just above, so a recurring task's dialog sees intRefID
				// rather than intIID.
				taskD.Tag = intRefID;
				taskD.boolIsRecurring = true;
			}
			taskD.ShowDialog(this);
			// Clears the flags once the modal dialog returns, before it is disposed.
			taskD.boolCalledFromRemDlg = false;
			taskD.boolIsRecurring = false;
			// Each click creates and disposes its own details dialog, so no state carries over
			// from one click to the next.
			taskD.Dispose();
			
		}
	}
}
