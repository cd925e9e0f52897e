/*
 * Shows one stored diary or task entry in a DevExpress form with every editor locked. Load first
 * fills the task-type list from settings. It then fills the client, supplier, staff, call-type and
 * location lists from SQL queries. LoadData then fetches the entry through DiaryData by the form's
 * Tag and writes it into the editors, turning stored IDs into display text with small lookup
 * queries whose output has the same shape as the lookup lists' DisplayText. After the data is in
 * place, MakeReadOnly walks the control tree to lock the editors, and ResizeForm positions
 * controls from the body panel's size on Load and on every Resize. One SqlConnection is shared by
 * the entry fetch and some lookups, the other helpers open their own, and the shared one is
 * disposed when the form closes.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;
using VelroZo;
using Relate.Controls;
using Relate.Collection;


namespace NorbeLor
{
	/// <summary>
	/// Read-only window for one diary or task entry. Every editor is locked once the data is
	/// loaded.
	/// </summary>
	public class frm_TaskDlg : frm_Master
	{
		/// <summary>
		/// Must equal the four spaces in the staff DisplayText query, so GetDescComboText's text
		/// matches a lookup row.
		/// </summary>
		private const string SEPARATOR = "    ";
		private const string REG_PATH = @"Software\Relate Software\NorbeLor\";

		/// <summary>
		/// Shared by the start, finish and reminder time combos. The entries must keep the "HH:mm"
		/// form that GetTime produces, or loaded times will not match an item.
		/// </summary>
		private static readonly object[] QuarterHourTimes = new object[]
		{
			"00:00", "00:15", "00:30", "00:45", "01:00", "01:15", "01:30", "01:45",
			"02:00", "02:15", "02:30", "02:45", "03:00", "03:15", "03:30", "03:45",
			"04:00", "04:15", "04:30", "04:45", "05:00", "05:15", "05:30", "05:45",
			"06:00", "06:15", "06:30", "06:45", "07:00", "07:15", "07:30", "07:45",
			"08:00", "08:15", "08:30", "08:45", "09:00", "09:15", "09:30", "09:45",
			"10:00", "10:15", "10:30", "10:45", "11:00", "11:15", "11:30", "11:45",
			"12:00", "12:15", "12:30", "12:45", "13:00", "13:15", "13:30", "13:45",
			"14:00", "14:15", "14:30", "14:45", "15:00", "15:15", "15:30", "15:45",
			"16:00", "16:15", "16:30", "16:45", "17:00", "17:15", "17:30", "17:45",
			"18:00", "18:15", "18:30", "18:45", "19:00", "19:15", "19:30", "19:45",
			"20:00", "20:15", "20:30", "20:45", "21:00", "21:15", "21:30", "21:45",
			"22:00", "22:15", "22:30", "22:45", "23:00", "23:15", "23:30", "23:45"
		};

		private static DefaultLookAndFeel objLookAndFeel = new DefaultLookAndFeel();
		/// <summary>
		/// These statics are shared by every open instance. Each Load resets boolEditFirstTime and
		/// replaces dtblDate.
		/// </summary>
		public static bool boolEditFirstTime = true;
		public static DataTable dtblDate = null;
		public static DataTable TempdtblDate = null;

		/// <summary>
		/// Shared by DiaryData, GetAttendee, GetStaff and GetClientNameWithCode. Each of those
		/// closes it first if it is open and then reopens it. The list-filling helpers and
		/// GetDescComboText/GetString build their own connections from strConnectionString instead.
		/// </summary>
		private SqlConnection objConnection;
		private BarDockControl barDockControl1;
		private BarDockControl barDockControl2;
		private BarDockControl barDockControl3;
		private BarDockControl barDockControl4;
		private BarLargeButtonItem tbn_Close;
		private PersistentRepository persistentRepository1;
		private BarManager bMgrTask;
		private IContainer components;
		private string strTaskType;
		private int intIndex;
		private int intType;
		private DateTime dtDefaultDate;
		private int intStaffID;
		private int intClientID;
		private int intJobID;
		private int intSupplierID;
		private int intAssignToID;
		private Bar bar1;
		private int intTaskID;
		private DateTime dtOldRemindTime;
		private DevExpress.XtraScheduler.SchedulerControl control;
		private DevExpress.XtraScheduler.UI.AppointmentFormController controller;
		private int intWIPID;
		private int intCostID;
		private int intActivityID;
		private int intRateID;
		private string strAllDay;
		private string strStartTime;
		private string strEndTime;
		private BarAndDockingController barAndDockingController1;
		private ImageCollection ils_task;
		private clsSettings objSettings;
		public string strStaffID;
		public SqlConnection Conn;
		private OpenFileDialog opendlg_Attachment;
		private System.Windows.Forms.ToolTip Tt_Attachment;
		private ImageList ils_attachment;
		private string[] strArAttachments;
		private string strFileNameAndPath;
		private ImageList imageList1;
		private Panel pnlBody;
		public RelateTextEdit txtApprovedBy;
		private Label lblApprovedBy;
		public RelateCheckEdit chkApproved;
		private RadioGroup rdg_IndexOn;
		private RelateLookUpCombo cmb_ContactProspect;
		private ListView lvw_Attachments;
		private RelateLabel lbl_Attachments;
		private RelateLookUpCombo cmb_AssnToStaff;
		private RelateLabel lbl_AssnToStaff;
		private Label lbl_Recurrence;
		private RelateComboBox cmb_Location;
		private Label lbl_Location;
		private RelateGroupHeader relateGroupHeader1;
		private RelateLabel lbl_Staff;
		private RelateLookUpCombo cmb_Staff;
		private RelateLabel lbl_CallType;
		private RelateComboBox cmb_CallType;
		private RelateComboBox cmb_Contact;
		private RelateLookUpCombo cmb_Supplier;
		private RelateLabel lbl_Supplier;
		private RelateGroupHeader hd_5;
		private RelateLookUpCombo txt_Client;
		private RelateLabel lbl_Contact;
		private RelateLabel lbl_Job;
		private RelateLookUpCombo cmb_Job;
		private RelateLabel lbl_Client;
		private RelateMemoEdit red_Notes;
		private RelateComboBox cmb_ReminderTime;
		private RelateDateEdit cmb_ReminderDate;
		private RelateCheckEdit chk_Reminder;
		private RelateComboBox cmb_Priority;
		private Label lbl_Priority;
		private RelateComboBox cmb_FinishTime;
		private RelateComboBox cmb_StartTime;
		private RelateComboBox cmb_Status;
		private RelateDateEdit cmb_FinishDate;
		private RelateDateEdit cmb_StartDate;
		private Label lbl_Status;
		private Label lbl_FinishDateTime;
		private Label lbl_StartDateTime;
		private Label lbl_Description;
		private RelateTextEdit txt_Description;
		private RelateComboBox cmb_TaskType;
		private Label lbl_TaskType;
		private Label lblApprove;
		private TextBox txt_Staff;
		private int intUniqueID;

		/// <summary>
		/// Set once by the constructor. Every helper that opens a private connection builds it from
		/// this string, so all queries go to the same database as the shared connection.
		/// </summary>
		private string strConnectionString = "";
		private string strAddEditMode = "View";
		private string strRecurrence = "";
		private string strRecID = "";
		private string strInstance = "";
		private bool boolNewCommunication = false;
		private bool boolCommunication = false;
		private DataTable dtblWIPBatch = new DataTable();
		private DataTable dtblPublicHolidays = new DataTable();
		private DataTable dtblStaffDailyAccUnits = new DataTable();
		private DataTable dtblTimeSheets = new DataTable();
		private double dblUnits = 0d;
		private double dblNetAmount = 0d;
		private double dblRateAmount = 0d;
		private int intWIPRefID = 0;
		private string staffName = "";
		private string staffcode = "";
		private string strDiaryView = "";
		private int TaskID = 0;
		private string CheckedID = "";
		private string strIndexOn = "Client";
		/// <summary>
		/// Null until LoadData runs. LoadData then replaces it with the object returned by
		/// FetchData, so after Load it holds the fetched entry rather than the request.
		/// </summary>
		private DiaryData objDiaryData = null;
		public bool boolCalledFromRemDlg = false;
		public bool boolIsRecurring = false;
		public bool boolEditFromGrid = false;

		/// <summary>
		/// The connection is created here but opened only by the helpers that use it. It is
		/// disposed when the form closes.
		/// </summary>
		public frm_TaskDlg(int iTaskID, string strConnString, clsSettings objSett)
		{
			InitializeComponent();
			strConnectionString = strConnString;
			intTaskID = iTaskID;
			intUniqueID = iTaskID;
			objSettings = objSett;
			// The connection string is copied before this line, so this connection and the
			// helpers' own connections point at the same server and database.
			objConnection = new SqlConnection(strConnectionString);
		}

		public int ID
		{
			get { return TaskID; }
			set { TaskID = value; }
		}

		public string CheckedStaffID
		{
			get { return CheckedID; }
			set { CheckedID = value; }
		}

		/// <summary>
		/// Read by LoadData only in the attendee branch, to name the staff member in the read-only
		/// text box. Left at 0, it is looked up as staff ID 0; if no staff row has that ID, the
		/// text box shows only the " (Including other selected staff)" suffix.
		/// </summary>
		public int StaffID
		{
			get { return intStaffID; }
			set { intStaffID = value; }
		}

		/// <summary>
		/// SupplierID, ClientID, AssignToID and JobID are all overwritten by LoadData from the
		/// fetched entry. A value set before the form loads is replaced, and reading these after
		/// Load gives the stored IDs.
		/// </summary>
		public int SupplierID
		{
			get { return intSupplierID; }
			set { intSupplierID = value; }
		}

		public int ClientID
		{
			get { return intClientID; }
			set { intClientID = value; }
		}

		public int AssignToID
		{
			get { return intAssignToID; }
			set { intAssignToID = value; }
		}

		public int JobID
		{
			get { return intJobID; }
			set { intJobID = value; }
		}

		/// <summary>
		/// Assigning this rewrites the title at once. Load sets its own title, so the "&lt;mode&gt;
		/// Task/Meeting/Event" title only stays when the mode is assigned after the form has
		/// loaded.
		/// </summary>
		public string AddEditMode
		{
			get { return strAddEditMode; }
			set
			{
				strAddEditMode = value;
				SetAddEdit();
			}
		}

		public string TaskType
		{
			get { return strTaskType; }
			set { strTaskType = value; }
		}

		public string Recurrence
		{
			get { return strRecurrence; }
			set { strRecurrence = value; }
		}

		public int Index
		{
			get { return intIndex; }
			set { intIndex = value; }
		}

		public string RecID
		{
			get { return strRecID; }
			set { strRecID = value; }
		}

		public string Instance
		{
			get { return strInstance; }
			set { strInstance = value; }
		}

		public int Type
		{
			get { return intType; }
			set { intType = value; }
		}

		public string AllDay
		{
			get { return strAllDay; }
			set { strAllDay = value; }
		}

		public string StartTime
		{
			get { return strStartTime; }
			set { strStartTime = value; }
		}

		public string EndTime
		{
			get { return strEndTime; }
			set { strEndTime = value; }
		}

		public string DiaryView
		{
			get { return strDiaryView; }
			set { strDiaryView = value; }
		}

		public DateTime DefaultDate
		{
			get { return dtDefaultDate; }
			set { dtDefaultDate = value; }
		}

		public bool CommunicationNew
		{
			get { return boolNewCommunication; }
			set { boolNewCommunication = value; }
		}

		public bool Communication
		{
			get { return boolCommunication; }
			set { boolCommunication = value; }
		}

		protected override void Dispose(bool disposing)
		{
			// Only the designer container is released here. The shared SqlConnection is closed and
			// disposed earlier, in the Closing handler.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the toolbar with a single Close button and the body panel of labels and editors
		/// at a design size of 842 by 567. It fills the three time combos from QuarterHourTimes and
		/// wires the Load, Resize, Closing and FormClosed handlers. The BeginInit/EndInit and
		/// SuspendLayout/ResumeLayout pairs bracket the property changes so the editors and layout
		/// apply them together.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(frm_TaskDlg));
			this.barDockControl1 = new BarDockControl();
			this.barDockControl2 = new BarDockControl();
			this.barDockControl3 = new BarDockControl();
			this.barDockControl4 = new BarDockControl();
			this.bMgrTask = new BarManager();
			this.bar1 = new Bar();
			this.tbn_Close = new BarLargeButtonItem();
			this.barAndDockingController1 = new BarAndDockingController();
			this.ils_task = new ImageCollection();
			this.persistentRepository1 = new PersistentRepository();
			this.opendlg_Attachment = new OpenFileDialog();
			this.Tt_Attachment = new System.Windows.Forms.ToolTip();
			this.ils_attachment = new ImageList();
			this.imageList1 = new ImageList();
			this.pnlBody = new Panel();
			this.txt_Staff = new TextBox();
			this.lblApprove = new Label();
			this.txtApprovedBy = new RelateTextEdit();
			this.lblApprovedBy = new Label();
			this.chkApproved = new RelateCheckEdit();
			this.rdg_IndexOn = new RadioGroup();
			this.cmb_ContactProspect = new RelateLookUpCombo();
			this.lvw_Attachments = new ListView();
			this.lbl_Attachments = new RelateLabel();
			this.cmb_AssnToStaff = new RelateLookUpCombo();
			this.lbl_AssnToStaff = new RelateLabel();
			this.lbl_Recurrence = new Label();
			this.cmb_Location = new RelateComboBox();
			this.lbl_Location = new Label();
			this.relateGroupHeader1 = new RelateGroupHeader();
			this.lbl_Staff = new RelateLabel();
			this.cmb_Staff = new RelateLookUpCombo();
			this.lbl_CallType = new RelateLabel();
			this.cmb_CallType = new RelateComboBox();
			this.cmb_Contact = new RelateComboBox();
			this.cmb_Supplier = new RelateLookUpCombo();
			this.lbl_Supplier = new RelateLabel();
			this.hd_5 = new RelateGroupHeader();
			this.txt_Client = new RelateLookUpCombo();
			this.lbl_Contact = new RelateLabel();
			this.lbl_Job = new RelateLabel();
			this.cmb_Job = new RelateLookUpCombo();
			this.lbl_Client = new RelateLabel();
			this.red_Notes = new RelateMemoEdit();
			this.cmb_ReminderTime = new RelateComboBox();
			this.cmb_ReminderDate = new RelateDateEdit();
			this.chk_Reminder = new RelateCheckEdit();
			this.cmb_Priority = new RelateComboBox();
			this.lbl_Priority = new Label();
			this.cmb_FinishTime = new RelateComboBox();
			this.cmb_StartTime = new RelateComboBox();
			this.cmb_Status = new RelateComboBox();
			this.cmb_FinishDate = new RelateDateEdit();
			this.cmb_StartDate = new RelateDateEdit();
			this.lbl_Status = new Label();
			this.lbl_FinishDateTime = new Label();
			this.lbl_StartDateTime = new Label();
			this.lbl_Description = new Label();
			this.txt_Description = new RelateTextEdit();
			this.cmb_TaskType = new RelateComboBox();
			this.lbl_TaskType = new Label();
			((ISupportInitialize)(this.bMgrTask)).BeginInit();
			((ISupportInitialize)(this.barAndDockingController1)).BeginInit();
			((ISupportInitialize)(this.ils_task)).BeginInit();
			this.pnlBody.SuspendLayout();
			((ISupportInitialize)(this.txtApprovedBy.Properties)).BeginInit();
			((ISupportInitialize)(this.chkApproved.Properties)).BeginInit();
			((ISupportInitialize)(this.rdg_IndexOn.Properties)).BeginInit();
			((ISupportInitialize)(this.cmb_ContactProspect.Properties)).BeginInit();
			((ISupportInitialize)(this.cmb_AssnToStaff.Properties)).BeginInit();
			((ISupportInitialize)(this.cmb_Location.Properties)).BeginInit();
			((ISupportInitialize)(this.cmb_Staff.Properties)).BeginInit();
			((ISupportInitialize)(this.cmb_CallType.Properties)).BeginInit();
			((ISupportInitialize)(this.cmb_Contact.Properties)).BeginInit();
			((ISupportInitialize)(this.cmb_Supplier.Properties)).BeginInit();
			((ISupportInitialize)(this.txt_Client.Properties)).BeginInit();
			((ISupportInitialize)(this.cmb_Job.Properties)).BeginInit();
			((ISupportInitialize)(this.red_Notes.Properties)).BeginInit();
			((ISupportInitialize)(this.cmb_ReminderTime.Properties)).BeginInit();
			((ISupportInitialize)(this.cmb_ReminderDate.Properties.CalendarTimeProperties)).BeginInit();
			((ISupportInitialize)(this.cmb_ReminderDate.Properties)).BeginInit();
			((ISupportInitialize)(this.chk_Reminder.Properties)).BeginInit();
			((ISupportInitialize)(this.cmb_Priority.Properties)).BeginInit();
			((ISupportInitialize)(this.cmb_FinishTime.Properties)).BeginInit();
			((ISupportInitialize)(this.cmb_StartTime.Properties)).BeginInit();
			((ISupportInitialize)(this.cmb_Status.Properties)).BeginInit();
			((ISupportInitialize)(this.cmb_FinishDate.Properties.CalendarTimeProperties)).BeginInit();
			((ISupportInitialize)(this.cmb_FinishDate.Properties)).BeginInit();
			((ISupportInitialize)(this.cmb_StartDate.Properties.CalendarTimeProperties)).BeginInit();
			((ISupportInitialize)(this.cmb_StartDate.Properties)).BeginInit();
			((ISupportInitialize)(this.txt_Description.Properties)).BeginInit();
			((ISupportInitialize)(this.cmb_TaskType.Properties)).BeginInit();
			this.SuspendLayout();

			this.barDockControl1.CausesValidation = false;
			this.barDockControl1.Dock = DockStyle.Top;
			this.barDockControl1.Location = new Point(0, 0);
			this.barDockControl1.Size = new Size(842, 47);

			this.barDockControl2.CausesValidation = false;
			this.barDockControl2.Dock = DockStyle.Bottom;
			this.barDockControl2.Location = new Point(0, 567);
			this.barDockControl2.Size = new Size(842, 0);

			this.barDockControl3.CausesValidation = false;
			this.barDockControl3.Dock = DockStyle.Left;
			this.barDockControl3.Location = new Point(0, 47);
			this.barDockControl3.Size = new Size(0, 520);

			this.barDockControl4.CausesValidation = false;
			this.barDockControl4.Dock = DockStyle.Right;
			this.barDockControl4.Location = new Point(842, 47);
			this.barDockControl4.Size = new Size(0, 520);

			this.bMgrTask.AllowCustomization = false;
			this.bMgrTask.AllowMoveBarOnToolbar = false;
			this.bMgrTask.AllowQuickCustomization = false;
			this.bMgrTask.AutoSaveInRegistry = true;
			this.bMgrTask.Bars.AddRange(new Bar[] { this.bar1 });
			this.bMgrTask.Controller = this.barAndDockingController1;
			this.bMgrTask.DockControls.Add(this.barDockControl1);
			this.bMgrTask.DockControls.Add(this.barDockControl2);
			this.bMgrTask.DockControls.Add(this.barDockControl3);
			this.bMgrTask.DockControls.Add(this.barDockControl4);
			this.bMgrTask.Form = this;
			this.bMgrTask.Images = this.ils_task;
			this.bMgrTask.Items.AddRange(new BarItem[] { this.tbn_Close });
			this.bMgrTask.MaxItemId = 8;

			this.bar1.BarName = "Standard";
			this.bar1.DockCol = 0;
			this.bar1.DockRow = 0;
			this.bar1.DockStyle = BarDockStyle.Top;
			this.bar1.FloatLocation = new Point(204, 165);
			this.bar1.FloatSize = new Size(29, 23);
			this.bar1.LinksPersistInfo.AddRange(new LinkPersistInfo[] { new LinkPersistInfo(this.tbn_Close) });
			this.bar1.OptionsBar.AllowQuickCustomization = false;
			this.bar1.OptionsBar.DisableClose = true;
			this.bar1.OptionsBar.DisableCustomization = true;
			this.bar1.OptionsBar.DrawDragBorder = false;
			this.bar1.OptionsBar.UseWholeRow = true;
			this.bar1.Text = "Standard";

			this.tbn_Close.Caption = "Close";
			this.tbn_Close.Id = 0;
			this.tbn_Close.ImageIndex = 7;
			this.tbn_Close.Name = "tbn_Close";
			this.tbn_Close.PaintStyle = BarItemPaintStyle.CaptionGlyph;
			this.tbn_Close.ItemClick += new ItemClickEventHandler(this.tbn_Close_ItemClick);

			this.barAndDockingController1.LookAndFeel.SkinName = "Blue";
			this.barAndDockingController1.PropertiesBar.AllowLinkLighting = false;
			this.barAndDockingController1.PropertiesBar.DefaultGlyphSize = new Size(16, 16);
			this.barAndDockingController1.PropertiesBar.DefaultLargeGlyphSize = new Size(32, 32);

			this.ils_task.ImageSize = new Size(32, 32);
			this.ils_task.ImageStream = ((ImageCollectionStreamer)(resources.GetObject("ils_task.ImageStream")));
			this.ils_task.Images.SetKeyName(7, "close.png");

			this.ils_attachment.ColorDepth = ColorDepth.Depth16Bit;
			this.ils_attachment.ImageSize = new Size(24, 24);
			this.ils_attachment.TransparentColor = Color.White;

			this.imageList1.ImageStream = ((ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "Folder Open.png");
			this.imageList1.Images.SetKeyName(1, "Folder Closed.png");

			this.pnlBody.Controls.Add(this.txt_Staff);
			this.pnlBody.Controls.Add(this.lblApprove);
			this.pnlBody.Controls.Add(this.txtApprovedBy);
			this.pnlBody.Controls.Add(this.lblApprovedBy);
			this.pnlBody.Controls.Add(this.chkApproved);
			this.pnlBody.Controls.Add(this.rdg_IndexOn);
			this.pnlBody.Controls.Add(this.cmb_ContactProspect);
			this.pnlBody.Controls.Add(this.lvw_Attachments);
			this.pnlBody.Controls.Add(this.lbl_Attachments);
			this.pnlBody.Controls.Add(this.cmb_AssnToStaff);
			this.pnlBody.Controls.Add(this.lbl_AssnToStaff);
			this.pnlBody.Controls.Add(this.lbl_Recurrence);
			this.pnlBody.Controls.Add(this.cmb_Location);
			this.pnlBody.Controls.Add(this.lbl_Location);
			this.pnlBody.Controls.Add(this.relateGroupHeader1);
			this.pnlBody.Controls.Add(this.lbl_Staff);
			this.pnlBody.Controls.Add(this.cmb_Staff);
			this.pnlBody.Controls.Add(this.lbl_CallType);
			this.pnlBody.Controls.Add(this.cmb_CallType);
			this.pnlBody.Controls.Add(this.cmb_Contact);
			this.pnlBody.Controls.Add(this.cmb_Supplier);
			this.pnlBody.Controls.Add(this.lbl_Supplier);
			this.pnlBody.Controls.Add(this.hd_5);
			this.pnlBody.Controls.Add(this.txt_Client);
			this.pnlBody.Controls.Add(this.lbl_Contact);
			this.pnlBody.Controls.Add(this.lbl_Job);
			this.pnlBody.Controls.Add(this.cmb_Job);
			this.pnlBody.Controls.Add(this.lbl_Client);
			this.pnlBody.Controls.Add(this.red_Notes);
			this.pnlBody.Controls.Add(this.cmb_ReminderTime);
			this.pnlBody.Controls.Add(this.cmb_ReminderDate);
			this.pnlBody.Controls.Add(this.chk_Reminder);
			this.pnlBody.Controls.Add(this.cmb_Priority);
			this.pnlBody.Controls.Add(this.lbl_Priority);
			this.pnlBody.Controls.Add(this.cmb_FinishTime);
			this.pnlBody.Controls.Add(this.cmb_StartTime);
			this.pnlBody.Controls.Add(this.cmb_Status);
			this.pnlBody.Controls.Add(this.cmb_FinishDate);
			this.pnlBody.Controls.Add(this.cmb_StartDate);
			this.pnlBody.Controls.Add(this.lbl_Status);
			this.pnlBody.Controls.Add(this.lbl_FinishDateTime);
			this.pnlBody.Controls.Add(this.lbl_StartDateTime);
			this.pnlBody.Controls.Add(this.lbl_Description);
			this.pnlBody.Controls.Add(this.txt_Description);
			this.pnlBody.Controls.Add(this.cmb_TaskType);
			this.pnlBody.Controls.Add(this.lbl_TaskType);
			this.pnlBody.Dock = DockStyle.Fill;
			this.pnlBody.Location = new Point(0, 47);
			this.pnlBody.Name = "pnlBody";
			this.pnlBody.Size = new Size(842, 520);
			this.pnlBody.TabIndex = 25;

			this.txt_Staff.Location = new Point(129, 17);
			this.txt_Staff.Name = "txt_Staff";
			this.txt_Staff.ReadOnly = true;
			this.txt_Staff.Size = new Size(211, 21);
			this.txt_Staff.TabIndex = 144;
			this.txt_Staff.Visible = false;

			this.lblApprove.AutoSize = true;
			this.lblApprove.Location = new Point(468, 90);
			this.lblApprove.Name = "lblApprove";
			this.lblApprove.Size = new Size(48, 13);
			this.lblApprove.TabIndex = 143;
			this.lblApprove.Text = "Approve";

			this.txtApprovedBy.CharacterCasing = CharacterCasing.Normal;
			this.txtApprovedBy.EnterMoveNextControl = true;
			this.txtApprovedBy.Location = new Point(543, 112);
			this.txtApprovedBy.MaxLength = 0;
			this.txtApprovedBy.Name = "txtApprovedBy";
			this.txtApprovedBy.PasswordChar = '\0';
			this.txtApprovedBy.Properties.LookAndFeel.Style = LookAndFeelStyle.Office2003;
			this.txtApprovedBy.Size = new Size(160, 20);
			this.txtApprovedBy.TabIndex = 140;

			this.lblApprovedBy.AutoSize = true;
			this.lblApprovedBy.Location = new Point(468, 116);
			this.lblApprovedBy.Name = "lblApprovedBy";
			this.lblApprovedBy.Size = new Size(69, 13);
			this.lblApprovedBy.TabIndex = 142;
			this.lblApprovedBy.Text = "Approved By";

			this.chkApproved.Location = new Point(543, 89);
			this.chkApproved.Name = "chkApproved";
			this.chkApproved.Properties.AllowFocused = false;
			this.chkApproved.Properties.Caption = "";
			this.chkApproved.Properties.GlyphAlignment = HorzAlignment.Far;
			this.chkApproved.Properties.LookAndFeel.Style = LookAndFeelStyle.Office2003;
			this.chkApproved.RightToLeft = RightToLeft.Yes;
			this.chkApproved.Size = new Size(18, 19);
			this.chkApproved.TabIndex = 139;

			this.rdg_IndexOn.EditValue = true;
			this.rdg_IndexOn.Location = new Point(543, 146);
			this.rdg_IndexOn.Name = "rdg_IndexOn";
			this.rdg_IndexOn.Properties.Appearance.BackColor = SystemColors.Control;
			this.rdg_IndexOn.Properties.Appearance.Options.UseBackColor = true;
			this.rdg_IndexOn.Properties.Items.AddRange(new RadioGroupItem[] {
				new RadioGroupItem(true, "Client"),
				new RadioGroupItem(false, "Contact"),
				new RadioGroupItem(false, "Prospect"),
				new RadioGroupItem(false, "Supplier")});
			this.rdg_IndexOn.Size = new Size(160, 70);
			this.rdg_IndexOn.TabIndex = 138;

			this.cmb_ContactProspect.EnterMoveNextControl = true;
			this.cmb_ContactProspect.ItemHeight = 20;
			this.cmb_ContactProspect.Location = new Point(413, 172);
			this.cmb_ContactProspect.MaxLength = 0;
			this.cmb_ContactProspect.MustBeValid = false;
			this.cmb_ContactProspect.Name = "cmb_ContactProspect";
			this.cmb_ContactProspect.Properties.Appearance.Font = new Font("Tahoma", 8F);
			this.cmb_ContactProspect.Properties.Appearance.Options.UseFont = true;
			this.cmb_ContactProspect.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
			this.cmb_ContactProspect.Properties.DropDownRows = 20;
			this.cmb_ContactProspect.Properties.LookAndFeel.Style = LookAndFeelStyle.Office2003;
			this.cmb_ContactProspect.Properties.NullText = "";
			this.cmb_ContactProspect.Properties.TextEditStyle = TextEditStyles.Standard;
			this.cmb_ContactProspect.Size = new Size(220, 20);
			this.cmb_ContactProspect.TabIndex = 137;
			this.cmb_ContactProspect.Visible = false;

			this.lvw_Attachments.BackColor = SystemColors.Window;
			this.lvw_Attachments.Location = new Point(130, 275);
			this.lvw_Attachments.Name = "lvw_Attachments";
			this.lvw_Attachments.Size = new Size(573, 42);
			this.lvw_Attachments.TabIndex = 136;
			this.lvw_Attachments.UseCompatibleStateImageBehavior = false;
			this.lvw_Attachments.View = System.Windows.Forms.View.List;

			this.lbl_Attachments.AutoSize = true;
			this.lbl_Attachments.Cursor = Cursors.Hand;
			this.lbl_Attachments.Font = new Font("Tahoma", 8F, FontStyle.Underline);
			this.lbl_Attachments.ForeColor = Color.Blue;
			this.lbl_Attachments.Location = new Point(15, 276);
			this.lbl_Attachments.Name = "lbl_Attachments";
			this.lbl_Attachments.ReadOnly = false;
			this.lbl_Attachments.Size = new Size(68, 13);
			this.lbl_Attachments.TabIndex = 135;
			this.lbl_Attachments.Text = "Attachments";

			this.cmb_AssnToStaff.EnterMoveNextControl = true;
			this.cmb_AssnToStaff.ItemHeight = 20;
			this.cmb_AssnToStaff.Location = new Point(130, 113);
			this.cmb_AssnToStaff.MaxLength = 0;
			this.cmb_AssnToStaff.MustBeValid = true;
			this.cmb_AssnToStaff.Name = "cmb_AssnToStaff";
			this.cmb_AssnToStaff.Properties.Appearance.Font = new Font("Tahoma", 8F);
			this.cmb_AssnToStaff.Properties.Appearance.Options.UseFont = true;
			this.cmb_AssnToStaff.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
			this.cmb_AssnToStaff.Properties.DropDownRows = 20;
			this.cmb_AssnToStaff.Properties.LookAndFeel.Style = LookAndFeelStyle.Office2003;
			this.cmb_AssnToStaff.Properties.NullText = "";
			this.cmb_AssnToStaff.Properties.TextEditStyle = TextEditStyles.Standard;
			this.cmb_AssnToStaff.Size = new Size(210, 20);
			this.cmb_AssnToStaff.TabIndex = 6;

			this.lbl_AssnToStaff.AutoSize = true;
			this.lbl_AssnToStaff.Cursor = Cursors.Hand;
			this.lbl_AssnToStaff.Font = new Font("Tahoma", 8F, FontStyle.Underline);
			this.lbl_AssnToStaff.ForeColor = Color.Blue;
			this.lbl_AssnToStaff.Location = new Point(15, 116);
			this.lbl_AssnToStaff.Name = "lbl_AssnToStaff";
			this.lbl_AssnToStaff.ReadOnly = false;
			this.lbl_AssnToStaff.Size = new Size(53, 13);
			this.lbl_AssnToStaff.TabIndex = 132;
			this.lbl_AssnToStaff.Text = "Assign To";

			this.lbl_Recurrence.AutoSize = true;
			this.lbl_Recurrence.Location = new Point(547, 16);
			this.lbl_Recurrence.Name = "lbl_Recurrence";
			this.lbl_Recurrence.Size = new Size(0, 13);
			this.lbl_Recurrence.TabIndex = 130;
			this.lbl_Recurrence.Visible = false;

			this.cmb_Location.EnterMoveNextControl = true;
			this.cmb_Location.ItemHeight = 7;
			this.cmb_Location.Location = new Point(130, 321);
			this.cmb_Location.MaxLength = 100;
			this.cmb_Location.MustBeValid = false;
			this.cmb_Location.Name = "cmb_Location";
			this.cmb_Location.Properties.Appearance.Font = new Font("Tahoma", 8F);
			this.cmb_Location.Properties.Appearance.Options.UseFont = true;
			this.cmb_Location.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
			this.cmb_Location.Properties.LookAndFeel.Style = LookAndFeelStyle.Office2003;
			this.cmb_Location.Properties.MaxLength = 100;
			this.cmb_Location.Size = new Size(573, 20);
			this.cmb_Location.Sorted = false;
			this.cmb_Location.TabIndex = 25;

			this.lbl_Location.AutoSize = true;
			this.lbl_Location.Location = new Point(15, 323);
			this.lbl_Location.Name = "lbl_Location";
			this.lbl_Location.Size = new Size(47, 13);
			this.lbl_Location.TabIndex = 129;
			this.lbl_Location.Text = "Location";

			this.relateGroupHeader1.Caption = "";
			this.relateGroupHeader1.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.relateGroupHeader1.Image = ((Bitmap)(resources.GetObject("relateGroupHeader1.Image")));
			this.relateGroupHeader1.Location = new Point(0, 216);
			this.relateGroupHeader1.Name = "relateGroupHeader1";
			this.relateGroupHeader1.ShowCaption = false;
			this.relateGroupHeader1.ShowImage = false;
			this.relateGroupHeader1.Size = new Size(715, 9);
			this.relateGroupHeader1.TabIndex = 126;
			this.relateGroupHeader1.TabStop = false;

			this.lbl_Staff.AutoSize = true;
			this.lbl_Staff.Cursor = Cursors.Hand;
			this.lbl_Staff.Font = new Font("Tahoma", 8F, FontStyle.Underline);
			this.lbl_Staff.ForeColor = Color.Blue;
			this.lbl_Staff.Location = new Point(16, 18);
			this.lbl_Staff.Name = "lbl_Staff";
			this.lbl_Staff.ReadOnly = false;
			this.lbl_Staff.Size = new Size(72, 13);
			this.lbl_Staff.TabIndex = 115;
			this.lbl_Staff.Text = "Staff Member";

			this.cmb_Staff.EnterMoveNextControl = true;
			this.cmb_Staff.ItemHeight = 20;
			this.cmb_Staff.Location = new Point(130, 15);
			this.cmb_Staff.MaxLength = 0;
			this.cmb_Staff.MustBeValid = true;
			this.cmb_Staff.Name = "cmb_Staff";
			this.cmb_Staff.Properties.Appearance.Font = new Font("Tahoma", 8F);
			this.cmb_Staff.Properties.Appearance.Options.UseFont = true;
			this.cmb_Staff.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
			this.cmb_Staff.Properties.DropDownRows = 20;
			this.cmb_Staff.Properties.LookAndFeel.Style = LookAndFeelStyle.Office2003;
			this.cmb_Staff.Properties.NullText = "";
			this.cmb_Staff.Properties.TextEditStyle = TextEditStyles.Standard;
			this.cmb_Staff.Size = new Size(210, 20);
			this.cmb_Staff.TabIndex = 0;

			this.lbl_CallType.AutoSize = true;
			this.lbl_CallType.Cursor = Cursors.Hand;
			this.lbl_CallType.Font = new Font("Tahoma", 8F, FontStyle.Underline);
			this.lbl_CallType.ForeColor = Color.Blue;
			this.lbl_CallType.Location = new Point(468, 18);
			this.lbl_CallType.Name = "lbl_CallType";
			this.lbl_CallType.ReadOnly = false;
			this.lbl_CallType.Size = new Size(31, 13);
			this.lbl_CallType.TabIndex = 114;
			this.lbl_CallType.Text = "Type";

			this.cmb_CallType.EnterMoveNextControl = true;
			this.cmb_CallType.ItemHeight = 7;
			this.cmb_CallType.Location = new Point(543, 15);
			this.cmb_CallType.MaxLength = 20;
			this.cmb_CallType.MustBeValid = true;
			this.cmb_CallType.Name = "cmb_CallType";
			this.cmb_CallType.Properties.Appearance.Font = new Font("Tahoma", 8F);
			this.cmb_CallType.Properties.Appearance.Options.UseFont = true;
			this.cmb_CallType.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
			this.cmb_CallType.Properties.LookAndFeel.Style = LookAndFeelStyle.Office2003;
			this.cmb_CallType.Properties.MaxLength = 20;
			this.cmb_CallType.Size = new Size(160, 20);
			this.cmb_CallType.Sorted = false;
			this.cmb_CallType.TabIndex = 7;

			this.cmb_Contact.EnterMoveNextControl = true;
			this.cmb_Contact.ItemHeight = 7;
			this.cmb_Contact.Location = new Point(130, 197);
			this.cmb_Contact.MaxLength = 0;
			this.cmb_Contact.MustBeValid = false;
			this.cmb_Contact.Name = "cmb_Contact";
			this.cmb_Contact.Properties.Appearance.Font = new Font("Tahoma", 8F);
			this.cmb_Contact.Properties.Appearance.Options.UseFont = true;
			this.cmb_Contact.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
			this.cmb_Contact.Properties.LookAndFeel.Style = LookAndFeelStyle.Office2003;
			this.cmb_Contact.Size = new Size(210, 20);
			this.cmb_Contact.Sorted = false;
			this.cmb_Contact.TabIndex = 13;

			this.cmb_Supplier.EnterMoveNextControl = true;
			this.cmb_Supplier.ItemHeight = 20;
			this.cmb_Supplier.Location = new Point(393, 196);
			this.cmb_Supplier.MaxLength = 0;
			this.cmb_Supplier.MustBeValid = true;
			this.cmb_Supplier.Name = "cmb_Supplier";
			this.cmb_Supplier.Properties.Appearance.Font = new Font("Tahoma", 8F);
			this.cmb_Supplier.Properties.Appearance.Options.UseFont = true;
			this.cmb_Supplier.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
			this.cmb_Supplier.Properties.DropDownRows = 20;
			this.cmb_Supplier.Properties.LookAndFeel.Style = LookAndFeelStyle.Office2003;
			this.cmb_Supplier.Properties.NullText = "";
			this.cmb_Supplier.Properties.TextEditStyle = TextEditStyles.Standard;
			this.cmb_Supplier.Size = new Size(263, 20);
			this.cmb_Supplier.TabIndex = 12;
			this.cmb_Supplier.Visible = false;

			this.lbl_Supplier.AutoSize = true;
			this.lbl_Supplier.Cursor = Cursors.Hand;
			this.lbl_Supplier.Font = new Font("Tahoma", 8F, FontStyle.Underline);
			this.lbl_Supplier.ForeColor = Color.Blue;
			this.lbl_Supplier.Location = new Point(362, 176);
			this.lbl_Supplier.Name = "lbl_Supplier";
			this.lbl_Supplier.ReadOnly = false;
			this.lbl_Supplier.Size = new Size(45, 13);
			this.lbl_Supplier.TabIndex = 111;
			this.lbl_Supplier.Text = "Supplier";
			this.lbl_Supplier.Visible = false;

			this.hd_5.Caption = "";
			this.hd_5.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.hd_5.Image = ((Bitmap)(resources.GetObject("hd_5.Image")));
			this.hd_5.Location = new Point(8, 132);
			this.hd_5.Name = "hd_5";
			this.hd_5.ShowCaption = false;
			this.hd_5.ShowImage = false;
			this.hd_5.Size = new Size(720, 8);
			this.hd_5.TabIndex = 109;
			this.hd_5.TabStop = false;

			this.txt_Client.EnterMoveNextControl = true;
			this.txt_Client.ItemHeight = 20;
			this.txt_Client.Location = new Point(130, 146);
			this.txt_Client.MaxLength = 0;
			this.txt_Client.MustBeValid = true;
			this.txt_Client.Name = "txt_Client";
			this.txt_Client.Properties.Appearance.Font = new Font("Tahoma", 8F);
			this.txt_Client.Properties.Appearance.Options.UseFont = true;
			this.txt_Client.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
			this.txt_Client.Properties.DropDownRows = 20;
			this.txt_Client.Properties.LookAndFeel.Style = LookAndFeelStyle.Office2003;
			this.txt_Client.Properties.NullText = "";
			this.txt_Client.Properties.TextEditStyle = TextEditStyles.Standard;
			this.txt_Client.Size = new Size(210, 20);
			this.txt_Client.TabIndex = 10;

			this.lbl_Contact.AutoSize = true;
			this.lbl_Contact.Cursor = Cursors.Hand;
			this.lbl_Contact.Font = new Font("Tahoma", 8F, FontStyle.Underline);
			this.lbl_Contact.ForeColor = Color.Blue;
			this.lbl_Contact.Location = new Point(15, 200);
			this.lbl_Contact.Name = "lbl_Contact";
			this.lbl_Contact.ReadOnly = false;
			this.lbl_Contact.Size = new Size(45, 13);
			this.lbl_Contact.TabIndex = 6;
			this.lbl_Contact.Text = "Contact";

			this.lbl_Job.AutoSize = true;
			this.lbl_Job.Cursor = Cursors.Hand;
			this.lbl_Job.Font = new Font("Tahoma", 8F, FontStyle.Underline);
			this.lbl_Job.ForeColor = Color.Blue;
			this.lbl_Job.Location = new Point(15, 174);
			this.lbl_Job.Name = "lbl_Job";
			this.lbl_Job.ReadOnly = false;
			this.lbl_Job.Size = new Size(24, 13);
			this.lbl_Job.TabIndex = 4;
			this.lbl_Job.Text = "Job";

			this.cmb_Job.EnterMoveNextControl = true;
			this.cmb_Job.ItemHeight = 20;
			this.cmb_Job.Location = new Point(130, 172);
			this.cmb_Job.MaxLength = 0;
			this.cmb_Job.MustBeValid = true;
			this.cmb_Job.Name = "cmb_Job";
			this.cmb_Job.Properties.Appearance.Font = new Font("Tahoma", 8F);
			this.cmb_Job.Properties.Appearance.Options.UseFont = true;
			this.cmb_Job.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
			this.cmb_Job.Properties.DropDownRows = 20;
			this.cmb_Job.Properties.LookAndFeel.Style = LookAndFeelStyle.Office2003;
			this.cmb_Job.Properties.NullText = "";
			this.cmb_Job.Properties.TextEditStyle = TextEditStyles.Standard;
			this.cmb_Job.Size = new Size(210, 20);
			this.cmb_Job.TabIndex = 11;

			this.lbl_Client.AutoSize = true;
			this.lbl_Client.Cursor = Cursors.Hand;
			this.lbl_Client.Font = new Font("Tahoma", 8F, FontStyle.Underline);
			this.lbl_Client.ForeColor = Color.Blue;
			this.lbl_Client.Location = new Point(15, 149);
			this.lbl_Client.Name = "lbl_Client";
			this.lbl_Client.ReadOnly = false;
			this.lbl_Client.Size = new Size(34, 13);
			this.lbl_Client.TabIndex = 2;
			this.lbl_Client.Text = "Client";

			this.red_Notes.EditValue = "";
			this.red_Notes.Location = new Point(18, 348);
			this.red_Notes.MaxLength = 0;
			this.red_Notes.Name = "red_Notes";
			this.red_Notes.Properties.LookAndFeel.Style = LookAndFeelStyle.Office2003;
			this.red_Notes.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.red_Notes.Size = new Size(685, 174);
			this.red_Notes.TabIndex = 26;

			this.cmb_ReminderTime.Enabled = false;
			this.cmb_ReminderTime.EnterMoveNextControl = true;
			this.cmb_ReminderTime.ItemHeight = 7;
			this.cmb_ReminderTime.Location = new Point(236, 227);
			this.cmb_ReminderTime.MaxLength = 0;
			this.cmb_ReminderTime.MustBeValid = false;
			this.cmb_ReminderTime.Name = "cmb_ReminderTime";
			this.cmb_ReminderTime.Properties.Appearance.Font = new Font("Tahoma", 8F);
			this.cmb_ReminderTime.Properties.Appearance.Options.UseFont = true;
			this.cmb_ReminderTime.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
			this.cmb_ReminderTime.Properties.Items.AddRange(QuarterHourTimes);
			this.cmb_ReminderTime.Properties.LookAndFeel.Style = LookAndFeelStyle.Office2003;
			this.cmb_ReminderTime.Size = new Size(80, 20);
			this.cmb_ReminderTime.Sorted = false;
			this.cmb_ReminderTime.TabIndex = 23;

			this.cmb_ReminderDate.Date = new DateTime(0L);
			this.cmb_ReminderDate.EditValue = null;
			this.cmb_ReminderDate.Enabled = false;
			this.cmb_ReminderDate.EnterMoveNextControl = true;
			this.cmb_ReminderDate.Location = new Point(130, 227);
			this.cmb_ReminderDate.Name = "cmb_ReminderDate";
			this.cmb_ReminderDate.Properties.Appearance.Font = new Font("Tahoma", 8F);
			this.cmb_ReminderDate.Properties.Appearance.Options.UseFont = true;
			this.cmb_ReminderDate.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
			this.cmb_ReminderDate.Properties.CalendarTimeProperties.Buttons.AddRange(new EditorButton[] { new EditorButton() });
			this.cmb_ReminderDate.Properties.DisplayFormat.FormatString = "dd/MM/yyyy";
			this.cmb_ReminderDate.Properties.DisplayFormat.FormatType = FormatType.DateTime;
			this.cmb_ReminderDate.Properties.EditFormat.FormatString = "dd/MM/yyyy";
			this.cmb_ReminderDate.Properties.EditFormat.FormatType = FormatType.DateTime;
			this.cmb_ReminderDate.Properties.LookAndFeel.Style = LookAndFeelStyle.Office2003;
			this.cmb_ReminderDate.Properties.Mask.EditMask = "(0?[1-9]|[1-2][0-9]|30|31)/(0?[1-9]|10|11|12)/\\d{2}\\d{2}?";
			this.cmb_ReminderDate.Properties.Mask.MaskType = MaskType.RegEx;
			this.cmb_ReminderDate.Properties.Mask.PlaceHolder = ' ';
			this.cmb_ReminderDate.Properties.NullText = " ";
			this.cmb_ReminderDate.Size = new Size(100, 20);
			this.cmb_ReminderDate.TabIndex = 22;

			this.chk_Reminder.Enabled = false;
			this.chk_Reminder.Location = new Point(15, 227);
			this.chk_Reminder.Name = "chk_Reminder";
			this.chk_Reminder.Properties.AllowFocused = false;
			this.chk_Reminder.Properties.Caption = "Set Reminder";
			this.chk_Reminder.Properties.GlyphAlignment = HorzAlignment.Far;
			this.chk_Reminder.Properties.LookAndFeel.Style = LookAndFeelStyle.Office2003;
			this.chk_Reminder.Size = new Size(109, 19);
			this.chk_Reminder.TabIndex = 21;

			this.cmb_Priority.EnterMoveNextControl = true;
			this.cmb_Priority.ItemHeight = 7;
			this.cmb_Priority.Location = new Point(543, 64);
			this.cmb_Priority.MaxLength = 0;
			this.cmb_Priority.MustBeValid = true;
			this.cmb_Priority.Name = "cmb_Priority";
			this.cmb_Priority.Properties.Appearance.Font = new Font("Tahoma", 8F);
			this.cmb_Priority.Properties.Appearance.Options.UseFont = true;
			this.cmb_Priority.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
			this.cmb_Priority.Properties.Items.AddRange(new object[] {
				"Low",
				"Normal",
				"High"});
			this.cmb_Priority.Properties.LookAndFeel.Style = LookAndFeelStyle.Office2003;
			this.cmb_Priority.Size = new Size(160, 20);
			this.cmb_Priority.Sorted = false;
			this.cmb_Priority.TabIndex = 9;

			this.lbl_Priority.AutoSize = true;
			this.lbl_Priority.Location = new Point(468, 67);
			this.lbl_Priority.Name = "lbl_Priority";
			this.lbl_Priority.Size = new Size(41, 13);
			this.lbl_Priority.TabIndex = 16;
			this.lbl_Priority.Text = "Priority";

			this.cmb_FinishTime.EnterMoveNextControl = true;
			this.cmb_FinishTime.ItemHeight = 7;
			this.cmb_FinishTime.Location = new Point(260, 89);
			this.cmb_FinishTime.MaxLength = 0;
			this.cmb_FinishTime.MustBeValid = false;
			this.cmb_FinishTime.Name = "cmb_FinishTime";
			this.cmb_FinishTime.Properties.Appearance.Font = new Font("Tahoma", 8F);
			this.cmb_FinishTime.Properties.Appearance.Options.UseFont = true;
			this.cmb_FinishTime.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
			this.cmb_FinishTime.Properties.Items.AddRange(QuarterHourTimes);
			this.cmb_FinishTime.Properties.LookAndFeel.Style = LookAndFeelStyle.Office2003;
			this.cmb_FinishTime.Size = new Size(80, 20);
			this.cmb_FinishTime.Sorted = false;
			this.cmb_FinishTime.TabIndex = 5;

			this.cmb_StartTime.EnterMoveNextControl = true;
			this.cmb_StartTime.ItemHeight = 7;
			this.cmb_StartTime.Location = new Point(260, 64);
			this.cmb_StartTime.MaxLength = 0;
			this.cmb_StartTime.MustBeValid = false;
			this.cmb_StartTime.Name = "cmb_StartTime";
			this.cmb_StartTime.Properties.Appearance.Font = new Font("Tahoma", 8F);
			this.cmb_StartTime.Properties.Appearance.Options.UseFont = true;
			this.cmb_StartTime.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
			this.cmb_StartTime.Properties.Items.AddRange(QuarterHourTimes);
			this.cmb_StartTime.Properties.LookAndFeel.Style = LookAndFeelStyle.Office2003;
			this.cmb_StartTime.Size = new Size(80, 20);
			this.cmb_StartTime.Sorted = false;
			this.cmb_StartTime.TabIndex = 3;

			this.cmb_Status.EnterMoveNextControl = true;
			this.cmb_Status.ItemHeight = 7;
			this.cmb_Status.Location = new Point(543, 39);
			this.cmb_Status.MaxLength = 0;
			this.cmb_Status.MustBeValid = true;
			this.cmb_Status.Name = "cmb_Status";
			this.cmb_Status.Properties.Appearance.Font = new Font("Tahoma", 8F);
			this.cmb_Status.Properties.Appearance.Options.UseFont = true;
			this.cmb_Status.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
			this.cmb_Status.Properties.Items.AddRange(new object[] {
				"Completed",
				"Outstanding",
				"Not Started",
				"In Progress",
				"Waiting on someone else",
				"Deferred"});
			this.cmb_Status.Properties.LookAndFeel.Style = LookAndFeelStyle.Office2003;
			this.cmb_Status.Size = new Size(160, 20);
			this.cmb_Status.Sorted = false;
			this.cmb_Status.TabIndex = 8;

			this.cmb_FinishDate.Date = new DateTime(0L);
			this.cmb_FinishDate.EditValue = "  /  /    ";
			this.cmb_FinishDate.EnterMoveNextControl = true;
			this.cmb_FinishDate.Location = new Point(130, 89);
			this.cmb_FinishDate.Name = "cmb_FinishDate";
			this.cmb_FinishDate.Properties.Appearance.Font = new Font("Tahoma", 8F);
			this.cmb_FinishDate.Properties.Appearance.Options.UseFont = true;
			this.cmb_FinishDate.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
			this.cmb_FinishDate.Properties.CalendarTimeProperties.Buttons.AddRange(new EditorButton[] { new EditorButton() });
			this.cmb_FinishDate.Properties.DisplayFormat.FormatString = "dd/MM/yyyy";
			this.cmb_FinishDate.Properties.DisplayFormat.FormatType = FormatType.DateTime;
			this.cmb_FinishDate.Properties.EditFormat.FormatString = "dd/MM/yyyy";
			this.cmb_FinishDate.Properties.EditFormat.FormatType = FormatType.DateTime;
			this.cmb_FinishDate.Properties.EditValueChangedFiringMode = EditValueChangedFiringMode.Buffered;
			this.cmb_FinishDate.Properties.LookAndFeel.Style = LookAndFeelStyle.Office2003;
			this.cmb_FinishDate.Properties.Mask.EditMask = "(0?[1-9]|[1-2][0-9]|30|31)/(0?[1-9]|10|11|12)/\\d{2}\\d{2}?";
			this.cmb_FinishDate.Properties.Mask.MaskType = MaskType.RegEx;
			this.cmb_FinishDate.Properties.Mask.PlaceHolder = ' ';
			this.cmb_FinishDate.Properties.NullText = " ";
			this.cmb_FinishDate.Size = new Size(123, 20);
			this.cmb_FinishDate.TabIndex = 4;

			this.cmb_StartDate.Date = new DateTime(0L);
			this.cmb_StartDate.EditValue = "  /  /    ";
			this.cmb_StartDate.EnterMoveNextControl = true;
			this.cmb_StartDate.Location = new Point(130, 64);
			this.cmb_StartDate.Name = "cmb_StartDate";
			this.cmb_StartDate.Properties.Appearance.Font = new Font("Tahoma", 8F);
			this.cmb_StartDate.Properties.Appearance.Options.UseFont = true;
			this.cmb_StartDate.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
			this.cmb_StartDate.Properties.CalendarTimeProperties.Buttons.AddRange(new EditorButton[] { new EditorButton() });
			this.cmb_StartDate.Properties.DisplayFormat.FormatString = "dd/MM/yyyy";
			this.cmb_StartDate.Properties.DisplayFormat.FormatType = FormatType.DateTime;
			this.cmb_StartDate.Properties.EditFormat.FormatString = "dd/MM/yyyy";
			this.cmb_StartDate.Properties.EditFormat.FormatType = FormatType.DateTime;
			this.cmb_StartDate.Properties.EditValueChangedFiringMode = EditValueChangedFiringMode.Buffered;
			this.cmb_StartDate.Properties.LookAndFeel.Style = LookAndFeelStyle.Office2003;
			this.cmb_StartDate.Properties.Mask.EditMask = "(0?[1-9]|[1-2][0-9]|30|31)/(0?[1-9]|10|11|12)/\\d{2}\\d{2}?";
			this.cmb_StartDate.Properties.Mask.MaskType = MaskType.RegEx;
			this.cmb_StartDate.Properties.Mask.PlaceHolder = ' ';
			this.cmb_StartDate.Properties.NullText = " ";
			this.cmb_StartDate.Size = new Size(123, 20);
			this.cmb_StartDate.TabIndex = 2;

			this.lbl_Status.AutoSize = true;
			this.lbl_Status.Location = new Point(468, 42);
			this.lbl_Status.Name = "lbl_Status";
			this.lbl_Status.Size = new Size(38, 13);
			this.lbl_Status.TabIndex = 14;
			this.lbl_Status.Text = "Status";

			this.lbl_FinishDateTime.AutoSize = true;
			this.lbl_FinishDateTime.Location = new Point(15, 92);
			this.lbl_FinishDateTime.Name = "lbl_FinishDateTime";
			this.lbl_FinishDateTime.Size = new Size(86, 13);
			this.lbl_FinishDateTime.TabIndex = 11;
			this.lbl_FinishDateTime.Text = "Finish Date/Time";

			this.lbl_StartDateTime.AutoSize = true;
			this.lbl_StartDateTime.Location = new Point(15, 67);
			this.lbl_StartDateTime.Name = "lbl_StartDateTime";
			this.lbl_StartDateTime.Size = new Size(83, 13);
			this.lbl_StartDateTime.TabIndex = 8;
			this.lbl_StartDateTime.Text = "Start Date/Time";

			this.lbl_Description.AutoSize = true;
			this.lbl_Description.Location = new Point(15, 252);
			this.lbl_Description.Name = "lbl_Description";
			this.lbl_Description.Size = new Size(60, 13);
			this.lbl_Description.TabIndex = 18;
			this.lbl_Description.Text = "Description";

			this.txt_Description.CharacterCasing = CharacterCasing.Normal;
			this.txt_Description.EditValue = "";
			this.txt_Description.EnterMoveNextControl = true;
			this.txt_Description.Location = new Point(130, 250);
			this.txt_Description.MaxLength = 254;
			this.txt_Description.Name = "txt_Description";
			this.txt_Description.PasswordChar = '\0';
			this.txt_Description.Properties.LookAndFeel.Style = LookAndFeelStyle.Office2003;
			this.txt_Description.Properties.MaxLength = 254;
			this.txt_Description.Size = new Size(573, 20);
			this.txt_Description.TabIndex = 24;

			this.cmb_TaskType.EnterMoveNextControl = true;
			this.cmb_TaskType.ItemHeight = 7;
			this.cmb_TaskType.Location = new Point(130, 39);
			this.cmb_TaskType.MaxLength = 0;
			this.cmb_TaskType.MustBeValid = true;
			this.cmb_TaskType.Name = "cmb_TaskType";
			this.cmb_TaskType.Properties.AllowNullInput = DefaultBoolean.False;
			this.cmb_TaskType.Properties.Appearance.Font = new Font("Tahoma", 8F);
			this.cmb_TaskType.Properties.Appearance.Options.UseFont = true;
			this.cmb_TaskType.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
			this.cmb_TaskType.Properties.Items.AddRange(new object[] {
				"Event",
				"Task",
				"Meeting",
				"Holiday",
				"Study Leave",
				"Examination Leave"});
			this.cmb_TaskType.Properties.LookAndFeel.Style = LookAndFeelStyle.Office2003;
			this.cmb_TaskType.Size = new Size(210, 20);
			this.cmb_TaskType.Sorted = false;
			this.cmb_TaskType.TabIndex = 1;

			this.lbl_TaskType.AutoSize = true;
			this.lbl_TaskType.Location = new Point(15, 42);
			this.lbl_TaskType.Name = "lbl_TaskType";
			this.lbl_TaskType.Size = new Size(85, 13);
			this.lbl_TaskType.TabIndex = 0;
			this.lbl_TaskType.Text = "Diary/Task Type";

			this.AutoScaleBaseSize = new Size(5, 14);
			this.ClientSize = new Size(842, 567);
			this.Controls.Add(this.pnlBody);
			this.Controls.Add(this.barDockControl3);
			this.Controls.Add(this.barDockControl4);
			this.Controls.Add(this.barDockControl2);
			this.Controls.Add(this.barDockControl1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimumSize = new Size(850, 600);
			this.Name = "frm_TaskDlg";
			this.SizeGripStyle = SizeGripStyle.Hide;
			this.Text = "Event Details";
			this.Closing += new CancelEventHandler(this.frm_TaskDlg_Closing);
			this.FormClosed += new FormClosedEventHandler(this.frm_TaskDlg_FormClosed);
			this.Load += new EventHandler(this.frm_TaskDlg_Load);
			this.Resize += new EventHandler(this.frm_TaskDlg_Resize);
			((ISupportInitialize)(this.bMgrTask)).EndInit();
			((ISupportInitialize)(this.barAndDockingController1)).EndInit();
			((ISupportInitialize)(this.ils_task)).EndInit();
			this.pnlBody.ResumeLayout(false);
			this.pnlBody.PerformLayout();
			((ISupportInitialize)(this.txtApprovedBy.Properties)).EndInit();
			((ISupportInitialize)(this.chkApproved.Properties)).EndInit();
			((ISupportInitialize)(this.rdg_IndexOn.Properties)).EndInit();
			((ISupportInitialize)(this.cmb_ContactProspect.Properties)).EndInit();
			((ISupportInitialize)(this.cmb_AssnToStaff.Properties)).EndInit();
			((ISupportInitialize)(this.cmb_Location.Properties)).EndInit();
			((ISupportInitialize)(this.cmb_Staff.Properties)).EndInit();
			((ISupportInitialize)(this.cmb_CallType.Properties)).EndInit();
			((ISupportInitialize)(this.cmb_Contact.Properties)).EndInit();
			((ISupportInitialize)(this.cmb_Supplier.Properties)).EndInit();
			((ISupportInitialize)(this.txt_Client.Properties)).EndInit();
			((ISupportInitialize)(this.cmb_Job.Properties)).EndInit();
			((ISupportInitialize)(this.red_Notes.Properties)).EndInit();
			((ISupportInitialize)(this.cmb_ReminderTime.Properties)).EndInit();
			((ISupportInitialize)(this.cmb_ReminderDate.Properties.CalendarTimeProperties)).EndInit();
			((ISupportInitialize)(this.cmb_ReminderDate.Properties)).EndInit();
			((ISupportInitialize)(this.chk_Reminder.Properties)).EndInit();
			((ISupportInitialize)(this.cmb_Priority.Properties)).EndInit();
			((ISupportInitialize)(this.cmb_FinishTime.Properties)).EndInit();
			((ISupportInitialize)(this.cmb_StartTime.Properties)).EndInit();
			((ISupportInitialize)(this.cmb_Status.Properties)).EndInit();
			((ISupportInitialize)(this.cmb_FinishDate.Properties.CalendarTimeProperties)).EndInit();
			((ISupportInitialize)(this.cmb_FinishDate.Properties)).EndInit();
			((ISupportInitialize)(this.cmb_StartDate.Properties.CalendarTimeProperties)).EndInit();
			((ISupportInitialize)(this.cmb_StartDate.Properties)).EndInit();
			((ISupportInitialize)(this.txt_Description.Properties)).EndInit();
			((ISupportInitialize)(this.cmb_TaskType.Properties)).EndInit();
			this.ResumeLayout(false);
		}

		private void frm_TaskDlg_FormClosed(object sender, FormClosedEventArgs e)
		{
		}

		/// <summary>
		/// Runs each time AddEditMode is assigned. Example: assigning "View" gives the title "View
		/// Task/Meeting/Event".
		/// </summary>
		private void SetAddEdit()
		{
			// Example: mode "Edit" gives "Edit Task/Meeting/Event".
			this.Text = AddEditMode + " Task/Meeting/Event";
		}

		/// <summary>
		/// Order matters here: the task-type items and lookup lists come before LoadData so the
		/// text it writes finds matching items. The saved size is restored before the first
		/// ResizeForm, and the recurrence table is built fresh on every Load.
		/// </summary>
		private void frm_TaskDlg_Load(object sender, System.EventArgs e)
		{
			// MakeReadOnly skips disabled controls. The staff combo and its label are enabled here
			// so that LoadData's MakeReadOnly reaches them and locks them through ReadOnly instead
			// of leaving them untouched.
			cmb_Staff.Enabled = true;
			lbl_Staff.Enabled = true;
			// Cleared on each Load, like CheckedStaffID below, so no staff selection from an
			// earlier use of this instance carries into the new view.
			strStaffID = "";

			// Extra task types are added before LoadData. That way the names LoadData writes into
			// cmb_TaskType for TOIL and user-defined leave are already in the list. A leave type
			// is added only when its count is above zero and its description is not blank.
			if (objSettings.TimeOffOTCont > 0)
				cmb_TaskType.Items.Add("TOIL");
			if (objSettings.UDLeave1Cont > 0 && objSettings.UDLeave1Desc.Trim().Length > 0)
				cmb_TaskType.Items.Add(objSettings.UDLeave1Desc.Trim());
			if (objSettings.UDLeave2Cont > 0 && objSettings.UDLeave2Desc.Trim().Length > 0)
				cmb_TaskType.Items.Add(objSettings.UDLeave2Desc.Trim());
			if (objSettings.UDLeave3Cont > 0 && objSettings.UDLeave3Desc.Trim().Length > 0)
				cmb_TaskType.Items.Add(objSettings.UDLeave3Desc.Trim());
			if (objSettings.UDLeave4Cont > 0 && objSettings.UDLeave4Desc.Trim().Length > 0)
				cmb_TaskType.Items.Add(objSettings.UDLeave4Desc.Trim());
			if (objSettings.UDLeave5Cont > 0 && objSettings.UDLeave5Desc.Trim().Length > 0)
				cmb_TaskType.Items.Add(objSettings.UDLeave5Desc.Trim());

			CheckedStaffID = "";
			// All lookup lists are filled before LoadData sets their text. PopulateCombo clears
			// any text not in its list, so filling them afterwards would wipe such values.
			PopulateLookUpCombo(txt_Client, "Select N.Name as Name,C.Code as Code, DisplayText = CASE WHEN C.Code = '' THEN N.Name ELSE N.Name + ' [' + C.Code +']' END From Client C, Name N Where C.NameId = N.ID And ClientType='Client' Order By N.Name, C.Code");
			// Three-argument overload: this builds "SELECT Description FROM CommType ORDER BY
			// Description". Each Description, trimmed, becomes one call-type item.
			PopulateCombo(cmb_CallType, "CommType", "Description");
			// Offers every distinct location already stored on tasks. Locations come only from
			// that query, so a new location text has no item until some task stores it.
			PopulateCombo(cmb_Location, "Select distinct Location From Task order by Location");
			// Same Name, Code, DisplayText shape as the client query. DisplayText is "Name
			// [Code]", or just Name when Code is empty, and the later three-column branch makes it
			// the display member.
			PopulateLookUpCombo(cmb_Supplier, "Select N.Name as Name,S.Code as Code, DisplayText = CASE WHEN S.Code = '' THEN N.Name ELSE N.Name + ' [' + S.Code +']' END From Supplier S, Name N Where S.NameId = N.ID  Order By N.Name, S.Code");
			// Both staff combos get the same Code/Name/DisplayText source. The "Code    Name" text
			// that GetDescComboText produces for either combo can therefore match a row.
			PopulateAllStaffDescLookUpCombo(cmb_Staff);
			PopulateAllStaffDescLookUpCombo(cmb_AssnToStaff);

			// This is a static field, so resetting it here affects every open instance of the
			// dialog, not just this one.
			boolEditFirstTime = true;
			// This replaces any title set through AddEditMode before the form loaded.
			this.Text = "View Diary/Task Entry";

			SaveFrmDimensions frmDimensions = new SaveFrmDimensions();
			// Restores the saved window size before the layout is computed.
			frmDimensions.GetParameters(this);

			// Approval details are hidden and locked here. LoadData later hides the approve label
			// and checkbox too, so no approval field is visible in this view.
			lblApprovedBy.Visible = false;
			txtApprovedBy.Visible = false;
			txtApprovedBy.ReadOnly = true;

			// Must run after the lists are filled, because it writes display text that is meant to
			// match their rows.
			LoadData();

			// The recurrence table is rebuilt on every Load, so rows added by one instance are
			// lost when another loads.
			dtblDate = new DataTable();
			// Fourteen typed columns describe one recurrence rule. Rows added later must use these
			// names and types; for example Weekly_No and Monthly_Day take ints, while Daily_Day
			// and Weekly_Week take strings.
			dtblDate.Columns.Add(new DataColumn("StartDate", typeof(DateTime)));
			dtblDate.Columns.Add(new DataColumn("EndDate", typeof(DateTime)));
			dtblDate.Columns.Add(new DataColumn("Frequency", typeof(string)));
			dtblDate.Columns.Add(new DataColumn("Daily_Day", typeof(string)));
			dtblDate.Columns.Add(new DataColumn("Weekly_No", typeof(int)));
			dtblDate.Columns.Add(new DataColumn("Weekly_Week", typeof(string)));
			dtblDate.Columns.Add(new DataColumn("Monthly_Day", typeof(int)));
			dtblDate.Columns.Add(new DataColumn("Monthly_Month", typeof(int)));
			dtblDate.Columns.Add(new DataColumn("Yearly_Month", typeof(int)));
			dtblDate.Columns.Add(new DataColumn("Yearly_Day", typeof(int)));
			dtblDate.Columns.Add(new DataColumn("FromDate", typeof(DateTime)));
			dtblDate.Columns.Add(new DataColumn("NoOfEntries", typeof(int)));
			dtblDate.Columns.Add(new DataColumn("ToDate", typeof(DateTime)));
			dtblDate.Columns.Add(new DataColumn("NoEndDate", typeof(string)));

			// Run once after loading so widths and positions match the restored window size.
			ResizeForm();
		}

		/// <summary>
		/// Only the first character of the trimmed text becomes the ID, so the text must begin with
		/// a single digit. Example: "3 Standard" gives 3. Empty text gives 0, and a non-digit first
		/// character throws FormatException.
		/// </summary>
		public int GetRateComboID(RelateComboBox RateCombo)
		{
			if (RateCombo.Text.Trim() == "")
				return 0;
			return Convert.ToInt32(RateCombo.Text.Trim().Substring(0, 1));
		}

		/// <summary>
		/// The text is the "HH:mm" form from GetTime. The date part of dtTime is not used here; it
		/// is shown by the matching date editor.
		/// </summary>
		private void SetAppointmentTime(RelateComboBox cmb_Time, DateTime dtTime)
		{
			cmb_Time.Text = GetTime(dtTime);
		}

		private void LoadData()
		{
			// The shared connection is handed to DiaryData before FetchData runs, so the fetch
			// uses the same connection that GetAttendee and GetClientNameWithCode later close and
			// reopen.
			objDiaryData = new DiaryData();
			objDiaryData.Connection = objConnection;
			// The entry is looked up by the form's Tag, not by the iTaskID passed to the
			// constructor. Tag must hold a value Convert.ToInt32 accepts before Load runs; a null
			// Tag gives ID 0.
			objDiaryData.ID = Convert.ToInt32(this.Tag);
			// FetchData's result replaces the request object, so every read below comes from the
			// fetched entry.
			objDiaryData = objDiaryData.FetchData();

			// The loaded IDs and amounts are copied into fields, so the ID properties report the
			// stored entry once Load has finished.
			intClientID = objDiaryData.ClientID;
			intJobID = objDiaryData.JobID;
			intSupplierID = objDiaryData.SupplierID;
			intAssignToID = objDiaryData.AssignToID;
			intWIPID = objDiaryData.WIPID;
			intActivityID = objDiaryData.ActivityID;
			intCostID = objDiaryData.CostID;
			intRateID = objDiaryData.RateID;
			dblNetAmount = objDiaryData.Amount;
			dblUnits = objDiaryData.Unit;
			dblRateAmount = objDiaryData.RateAmount;

			// If the entry has any TaskDetail rows, a read-only text box replaces the staff combo.
			// Its text is built from the StaffID property the caller set, not from the fetched
			// entry's StaffID.
			if (GetAttendee(objDiaryData.ID))
			{
				// The text box takes the combo's place, so it copies the combo's width.
				txt_Staff.Text = GetDescComboText("Staff", "Code", "Name", intStaffID) + " (Including other selected staff)";
				txt_Staff.Visible = true;
				cmb_Staff.Visible = false;
				txt_Staff.Width = cmb_Staff.Width;
			}
			else
			{
				// This branch uses the fetched entry's own StaffID. The text is "Code    Name",
				// which matches a DisplayText row of the staff lookup.
				cmb_Staff.Text = GetDescComboText("Staff", "Code", "Name", objDiaryData.StaffID);
				txt_Staff.Visible = false;
				cmb_Staff.Visible = true;
			}

			// An AssignToID with no matching staff row, or a failed query, gives "" and leaves the
			// assign-to combo blank.
			cmb_AssnToStaff.Text = GetDescComboText("Staff", "Code", "Name", objDiaryData.AssignToID);
			// A CallTypeID of 0 leaves the type blank without a query, because GetString returns
			// "" for ID 0.
			cmb_CallType.Text = GetString("CommType", "Description", objDiaryData.CallTypeID);

			// Stored short codes are shown by their display names. UDLeave1–5 take their names
			// from the settings. Any other stored value is shown as it is.
			switch (objDiaryData.TaskType)
			{
				case "SLeave":
					cmb_TaskType.Text = "Study Leave";
					break;
				case "ELeave":
					cmb_TaskType.Text = "Examination Leave";
					break;
				case "UDLeave1":
					cmb_TaskType.Text = objSettings.UDLeave1Desc.Trim();
					break;
				case "UDLeave2":
					cmb_TaskType.Text = objSettings.UDLeave2Desc.Trim();
					break;
				case "UDLeave3":
					cmb_TaskType.Text = objSettings.UDLeave3Desc.Trim();
					break;
				case "UDLeave4":
					cmb_TaskType.Text = objSettings.UDLeave4Desc.Trim();
					break;
				case "UDLeave5":
					cmb_TaskType.Text = objSettings.UDLeave5Desc.Trim();
					break;
				default:
					cmb_TaskType.Text = objDiaryData.TaskType;
					break;
			}

			cmb_Contact.Text = objDiaryData.ContactName;
			txt_Description.Text = objDiaryData.TaskDesc;
			cmb_Location.Text = objDiaryData.Location;
			// The date editors get the full DateTime, but they display only the date
			// ("dd/MM/yyyy"); the time combos below show the hour and minute.
			cmb_StartDate.Date = objDiaryData.StartDateTime;
			cmb_FinishDate.Date = objDiaryData.EndDateTime;
			SetAppointmentTime(cmb_StartTime, objDiaryData.StartDateTime);
			SetAppointmentTime(cmb_FinishTime, objDiaryData.EndDateTime);
			// Status and priority are trimmed so that values stored with trailing spaces still
			// equal the fixed items, such as "Completed" or "High".
			cmb_Status.Text = objDiaryData.TaskStatus.Trim();
			cmb_Priority.Text = objDiaryData.TaskPriority.Trim();

			// The reminder box is ticked only when the trimmed value is exactly "Yes"; the
			// comparison is case-sensitive.
			chk_Reminder.Checked = objDiaryData.TaskRemind.Trim() == "Yes";

			// A reminder time of 0001-01-01 00:00:00 means no reminder. The reminder date and time
			// are then left empty, and dtOldRemindTime keeps its default.
			if (!IsBlankDate(objDiaryData.RemindTime))
			{
				cmb_ReminderDate.Date = objDiaryData.RemindTime;
				dtOldRemindTime = objDiaryData.RemindTime;
				SetAppointmentTime(cmb_ReminderTime, objDiaryData.RemindTime);
			}

			red_Notes.Text = objDiaryData.TaskNotes;

			// Both lists are cleared first. Running LoadData again therefore rebuilds the
			// attachments instead of appending to them.
			lvw_Attachments.Items.Clear();
			ils_attachment.Images.Clear();
			if (objDiaryData.Attachments.Length > 0)
			{
				// Attachments are stored as full paths joined by '|'. Icons are added in the same
				// order as the items, so each item's image index equals its position. Subitem 1
				// holds the full path for later use.
				strArAttachments = objDiaryData.Attachments.Split('|');
				int itemIndex = 0;
				foreach (string attachment in strArAttachments)
				{
					strFileNameAndPath = attachment;
					// FileInfo.Name drops the directory. Example: "C:\Docs\plan.pdf" gives
					// "plan.pdf", which becomes the item's text.
					string fileName = new FileInfo(strFileNameAndPath).Name;
					// The icon is chosen from the file name only, so the file does not need to
					// exist for an icon to be requested.
					ils_attachment.Images.Add(GetFileImageIndex(fileName));
					// Insert(index, text, imageIndex) uses itemIndex for both. Example:
					// "C:\a\x.doc|C:\b\y.pdf" gives x.doc with image 0 and y.pdf with image 1.
					lvw_Attachments.Items.Insert(itemIndex, fileName, itemIndex);
					lvw_Attachments.Items[itemIndex].SubItems.Add(strFileNameAndPath);
					itemIndex++;
				}
				// Only the array is released; strFileNameAndPath keeps the last path read.
				strArAttachments = null;
			}

			// The WIP reference is kept in a field. The approval fields are left locked and hidden
			// whatever the entry holds.
			intWIPRefID = objDiaryData.WIPRefID;
			txtApprovedBy.ReadOnly = true;
			// Built as "Name [Code]" so the text matches a DisplayText row from the client query
			// filled in Load.
			txt_Client.Text = GetClientNameWithCode(objDiaryData.ClientID);
			// The job text is "Code    Name" from the Job table, trimmed. A JobID with no row
			// leaves the job combo blank.
			cmb_Job.Text = GetDescComboText("Job", "Code", "Name", objDiaryData.JobID).Trim();
			lblApprove.Visible = false;
			chkApproved.Visible = false;

			// Recursion starts at the form and touches only named, enabled controls. The three
			// controls below are disabled one by one because SetControlReadOnly has no case for
			// their type names.
			MakeReadOnly(this, false);
			rdg_IndexOn.Enabled = false;
			chk_Reminder.Enabled = false;
			red_Notes.Enabled = false;
		}

		/// <summary>
		/// The staff code and name are left in staffcode and staffName. The return value is always
		/// "".
		/// </summary>
		public string GetStaff(int intID)
		{
			// The result string stays "". Callers read staffcode and staffName instead.
			string strResult = "";
			try
			{
				if (objConnection.State == ConnectionState.Open)
					objConnection.Close();
				// Reopening the shared connection gives each call a fresh open connection,
				// whatever state an earlier helper left it in.
				objConnection.Open();

				SqlCommand cmd = new SqlCommand("Select name,code from staff where ID = @intID", objConnection);
				cmd.Parameters.Add(new SqlParameter("@intID", SqlDbType.Int));
				cmd.Parameters["@intID"].Value = intID;
				SqlDataReader reader = cmd.ExecuteReader();
				// With several rows for one ID, the last row's values are kept. With no row,
				// staffcode and staffName keep whatever they held before.
				while (reader.Read())
				{
					staffcode = reader["code"].ToString();
					staffName = reader["name"].ToString();
				}
				reader.Close();
				cmd.Dispose();
				return strResult;
			}
			catch
			{
				return strResult;
			}
		}

		/// <summary>
		/// True when the task has at least one TaskDetail row. Errors are swallowed, and the value
		/// found so far is returned.
		/// </summary>
		public bool GetAttendee(int intTaskID)
		{
			bool boolFound = false;
			try
			{
				// The shared connection is closed first if already open, so Open never meets an
				// open connection.
				if (objConnection.State == ConnectionState.Open)
					objConnection.Close();
				objConnection.Open();

				// Only whether a row exists matters here; the StaffID values read are not copied
				// anywhere.
				SqlCommand cmd = new SqlCommand("Select StaffID from TaskDetail where TaskID = @TaskID", objConnection);
				cmd.Parameters.Add(new SqlParameter("@TaskID", SqlDbType.Int));
				cmd.Parameters["@TaskID"].Value = intTaskID;
				SqlDataReader reader = cmd.ExecuteReader();
				// The loop reads every row, but the flag only ever turns from false to true. One
				// attendee or ten give the same result.
				while (reader.Read())
				{
					boolFound = true;
				}
				reader.Close();
				cmd.Dispose();
				// The shared connection is closed again, so the next helper that uses it opens it
				// from a closed state.
				objConnection.Close();
				return boolFound;
			}
			catch
			{
				// On a failed open or query the result is false, so LoadData shows the staff combo
				// instead of the attendee text box.
				return boolFound;
			}
		}

		private void lbl_TaskType_Click(object sender, System.EventArgs e)
		{
		}

		private void OpenClientLookup(object sender, System.EventArgs e)
		{
		}

		private void OpenJobLookup(object sender, System.EventArgs e)
		{
		}

		private System.Drawing.Icon GetFileImageIndex(string strFileName)
		{
			// Returns the small icon for the file's type, worked out from the name passed in,
			// which LoadData adds to ils_attachment.
			return FileIcon.GetFileIcon(strFileName, FileIcon.IconSize.Small, false);
		}

		/// <summary>
		/// Closes and disposes the shared connection. Any error here is ignored, so closing is
		/// never blocked.
		/// </summary>
		private void frm_TaskDlg_Closing(object sender, CancelEventArgs e)
		{
			try
			{
				// Runs before the form is gone. Disposing here means no later call in this
				// instance can reopen the shared connection.
				objConnection.Close();
				objConnection.Dispose();
			}
			catch
			{
			}
		}

		private void cmb_Contact_KeyDown(object sender, KeyEventArgs e)
		{
		}

		private void cmb_Job_KeyDown(object sender, KeyEventArgs e)
		{
		}

		private void txt_Client_KeyDown(object sender, KeyEventArgs e)
		{
		}

		private void lbl_Contact_Click(object sender, System.EventArgs e)
		{
		}

		private void cmb_Contact_Enter(object sender, System.EventArgs e)
		{
		}

		private void frm_TaskDlg_Resize(object sender, System.EventArgs e)
		{
			// Every resize recomputes all positions from fixed design offsets, so repeated resizes
			// to the same size give the same layout.
			ResizeForm();
		}

		private void ResizeForm()
		{
			// Layout is suspended while many controls move. ResumeLayout at the end applies all of
			// the changes in one pass.
			this.SuspendLayout();

			// Layout offsets are measured from a design width of 670. Example: the body panel is
			// 842 wide, so widthDiff is 172 and halfDiff is 86. cmb_Staff then becomes 382 wide
			// and the client, job and contact combos 296. With an odd difference, Math.Floor
			// rounds the half down, and for a negative difference it rounds away from zero (-5
			// gives -3).
			int widthDiff = pnlBody.Width - 670;
			int halfDiff = Convert.ToInt32(Math.Floor(widthDiff / 2d));

			// Both divider headers span the panel's full width, whatever the window size.
			hd_5.Width = pnlBody.Width;
			relateGroupHeader1.Width = pnlBody.Width;

			// The right-hand column moves by the full width difference. At 842 wide the labels sit
			// at 597, and the editors at 672, with chkApproved at 669.
			lbl_CallType.Left = 425 + widthDiff;
			lbl_Status.Left = 425 + widthDiff;
			lbl_Priority.Left = 425 + widthDiff;
			lblApprove.Left = 425 + widthDiff;
			lblApprovedBy.Left = 425 + widthDiff;

			cmb_CallType.Left = 500 + widthDiff;
			cmb_Status.Left = 500 + widthDiff;
			cmb_Priority.Left = 500 + widthDiff;
			txtApprovedBy.Left = 500 + widthDiff;
			chkApproved.Left = 497 + widthDiff;

			// These grow by the full difference. At 842 wide, cmb_TaskType and both date editors
			// become 295 wide, and the start and finish time combos move to 432.
			cmb_Staff.Width = 210 + widthDiff;
			cmb_AssnToStaff.Width = 210 + widthDiff;
			cmb_TaskType.Width = 123 + widthDiff;
			cmb_StartDate.Width = 123 + widthDiff;
			cmb_StartTime.Left = 260 + widthDiff;
			cmb_FinishDate.Width = 123 + widthDiff;
			cmb_FinishTime.Left = 260 + widthDiff;

			// strIndexOn is never reassigned in this class, so only the Client branch runs.
			if (strIndexOn == "Client")
			{
				cmb_Contact.Width = 210 + halfDiff;
				txt_Client.Width = 210 + halfDiff;
				cmb_Job.Width = 210 + halfDiff;
			}
			else if (strIndexOn == "Supplier")
			{
				cmb_Supplier.Width = 210 + halfDiff;
				cmb_Contact.Width = 210 + halfDiff;
			}
			else if (strIndexOn == "Contact" || strIndexOn == "Prospect")
			{
				cmb_ContactProspect.Width = 210 + halfDiff;
				cmb_Contact.Width = 210 + halfDiff;
				if (strIndexOn == "Prospect" && objSettings.PostProspectWIP == "Yes")
					cmb_Job.Width = 210 + halfDiff;
			}

			// At 842 wide the radio group sits at 672; description, attachments and location
			// become 705 wide, and the notes box 820.
			rdg_IndexOn.Left = 500 + widthDiff;
			cmb_ReminderDate.Width = 100 + widthDiff;
			cmb_ReminderTime.Left = 236 + widthDiff;
			txt_Description.Width = 533 + widthDiff;
			lvw_Attachments.Width = 533 + widthDiff;
			cmb_Location.Width = 533 + widthDiff;
			red_Notes.Width = 648 + widthDiff;

			// The notes box fills the space left below the fixed rows. A 520-high panel gives 91.
			// Without the location row, the box moves up 25 and grows by 25.
			if (cmb_Location.Visible)
			{
				red_Notes.Top = 348;
				red_Notes.Height = pnlBody.Height - 429;
			}
			else
			{
				red_Notes.Top = 323;
				red_Notes.Height = pnlBody.Height - 429 + 25;
			}

			// Select(0, 0) removes any text selection the combos are left with after text is set
			// or widths change.
			cmb_CallType.Select(0, 0);
			cmb_AssnToStaff.Select(0, 0);
			cmb_Status.Select(0, 0);
			cmb_Priority.Select(0, 0);
			cmb_Staff.Select(0, 0);
			cmb_TaskType.Select(0, 0);
			txt_Client.Select(0, 0);
			cmb_Job.Select(0, 0);
			cmb_Supplier.Select(0, 0);
			cmb_Contact.Select(0, 0);
			cmb_StartTime.Select(0, 0);
			cmb_FinishTime.Select(0, 0);
			cmb_ReminderTime.Select(0, 0);

			// ResumeLayout without arguments also performs the pending layout, so the new bounds
			// take effect at once.
			this.ResumeLayout();
		}

		private void cmb_Location_VisibleChanged(object sender, System.EventArgs e)
		{
			if (cmb_Location.Visible)
			{
				red_Notes.Top = 348;
				red_Notes.Height = this.Height - 429;
				lbl_Location.Visible = true;
			}
			else
			{
				red_Notes.Top = 323;
				red_Notes.Height = this.Height - 429 + 25;
				lbl_Location.Visible = false;
			}
		}

		private void lbl_AssnToStaff_Click(object sender, System.EventArgs e)
		{
		}

		private void cmb_AssnToStaff_KeyDown(object sender, KeyEventArgs e)
		{
		}

		private int SetIntegerValue(object Val)
		{
			int intValue = 0;
			try
			{
				intValue = Convert.ToInt32(Val);
			}
			catch
			{
			}
			return intValue;
		}

		private void cmb_TaskType_KeyDown(object sender, KeyEventArgs e)
		{
			e.Handled = false;
		}

		private void lvw_Attachments_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				if (lvw_Attachments.FocusedItem.Index >= 0)
				{
					string strPath = lvw_Attachments.Items[lvw_Attachments.FocusedItem.Index].SubItems[1].Text.Trim();
					Tt_Attachment.SetToolTip(lvw_Attachments, strPath);
				}
				else
				{
					Tt_Attachment.SetToolTip(lvw_Attachments, "");
				}
			}
			catch
			{
			}
		}

		private void lvw_Attachments_DoubleClick(object sender, System.EventArgs e)
		{
			int itemIndex = lvw_Attachments.FocusedItem.Index;
			string strPath = lvw_Attachments.Items[itemIndex].SubItems[1].Text.Trim();
			try
			{
				System.Diagnostics.Process.Start(strPath);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message + ".\nFile Name : " + strPath);
			}
		}

		/// <summary>
		/// Fractions of a second are not checked, so any time within the first second of
		/// DateTime.MinValue counts as blank.
		/// </summary>
		private bool IsBlankDate(DateTime dt)
		{
			return dt.Year == 1 && dt.Month == 1 && dt.Day == 1 && dt.Hour == 0 && dt.Minute == 0 && dt.Second == 0;
		}

		private bool PopulateLookUpCombo(RelateLookUpCombo objLookUpCombo, string strTableName, string strFieldName)
		{
			DataSet dsData = new DataSet();
			string strSql = "SELECT " + strFieldName + " FROM " + strTableName + " ORDER BY " + strFieldName;
			SqlConnection conn = new SqlConnection(strConnectionString);
			SqlDataAdapter adapter = new SqlDataAdapter();
			adapter.SelectCommand = new SqlCommand(strSql, conn);
			try
			{
				if (conn.State == ConnectionState.Open)
					conn.Close();
				conn.Open();
				adapter.Fill(dsData);
				conn.Close();
				conn.Dispose();
				adapter.Dispose();

				string strText = objLookUpCombo.Text;
				objLookUpCombo.Properties.Columns.Clear();
				objLookUpCombo.DataBindings.Clear();
				objLookUpCombo.Properties.DisplayMember = strFieldName;
				objLookUpCombo.Properties.Columns.Add(new LookUpColumnInfo(strFieldName));
				objLookUpCombo.Properties.PopupFormMinSize = new Size(200, 0);
				objLookUpCombo.Properties.DataSource = dsData.Tables[0];
				dsData.Dispose();
				objLookUpCombo.Text = strText;
				return false;
			}
			catch
			{
				conn.Close();
				conn.Dispose();
				adapter.Dispose();
				return false;
			}
		}

		/// <summary>
		/// Returns true only if the query gave at least one row. The current text is cleared when
		/// it is not one of the new items.
		/// </summary>
		private bool PopulateCombo(RelateComboBox objCombo, string strQry)
		{
			// Each call opens and disposes its own connection, so filling several combos in a row
			// does not depend on the shared one.
			DataSet dsData = new DataSet();
			bool boolFilled = false;
			SqlConnection conn = new SqlConnection(strConnectionString);
			SqlDataAdapter adapter = new SqlDataAdapter();
			adapter.SelectCommand = new SqlCommand(strQry, conn);
			try
			{
				if (conn.State == ConnectionState.Open)
					conn.Close();
				conn.Open();
				adapter.Fill(dsData);

				// Old items are removed first, so calling this again replaces the list instead of
				// adding duplicates.
				objCombo.Items.Clear();
				foreach (DataRow row in dsData.Tables[0].Rows)
				{
					// Only the first column of each row is used, and it is trimmed. Example:
					// "Office  " is added as "Office".
					objCombo.Items.Add(row[0].ToString().Trim());
					boolFilled = true;
				}
				// The match is exact and case-sensitive. Example: text "board room" is cleared
				// when the list holds only "Board Room".
				if (objCombo.Items.IndexOf(objCombo.Text) < 0)
					objCombo.Text = "";

				conn.Close();
				conn.Dispose();
				adapter.Dispose();
				// True means at least one item was added. An empty result gives false, leaves the
				// list empty and, by the check above, clears the text.
				return boolFilled;
			}
			catch
			{
				conn.Close();
				conn.Dispose();
				adapter.Dispose();
				// On failure the list may already be cleared, and the method reports false.
				return false;
			}
		}

		/// <summary>
		/// Builds "SELECT f FROM t ORDER BY f". Names go into the SQL text as given, so only fixed
		/// table and column names belong here.
		/// </summary>
		private bool PopulateCombo(RelateComboBox objCombo, string strTableName, string strFieldName)
		{
			// Example: ("CommType", "Description") becomes "SELECT Description FROM CommType ORDER
			// BY Description".
			return PopulateCombo(objCombo, "SELECT " + strFieldName + " FROM " + strTableName + " ORDER BY " + strFieldName);
		}

		/// <summary>
		/// The query's column count decides the layout, and the last column is always the display
		/// member. Example: the client query returns Name, Code and DisplayText, so three columns.
		/// DisplayText is shown, Name and Code appear in the popup, and Code is narrowed to 10
		/// because the first caption is not "CODE". This always returns false.
		/// </summary>
		private bool PopulateLookUpCombo(RelateLookUpCombo objLookUpCombo, string strQry)
		{
			DataSet dsData = new DataSet();
			SqlConnection conn = new SqlConnection(strConnectionString);
			SqlDataAdapter adapter = new SqlDataAdapter();
			adapter.SelectCommand = new SqlCommand(strQry, conn);
			try
			{
				dsData.Clear();
				if (conn.State == ConnectionState.Open)
					conn.Close();
				conn.Open();
				adapter.Fill(dsData);
				conn.Close();
				conn.Dispose();
				adapter.Dispose();

				// Text is saved before the rebinding and written back afterwards, so a value set
				// earlier survives the new DataSource.
				string strText = objLookUpCombo.Text;
				DataTable table = dsData.Tables[0];
				objLookUpCombo.Properties.Columns.Clear();
				objLookUpCombo.DataBindings.Clear();
				objLookUpCombo.Properties.PopupFormMinSize = new Size(300, 0);

				// Four columns: the last is shown as the text, the first three appear in the
				// popup, and the first two are narrowed to 10.
				if (table.Columns.Count == 4)
				{
					objLookUpCombo.Properties.DisplayMember = table.Columns[3].Caption;
					objLookUpCombo.Properties.Columns.Add(new LookUpColumnInfo(table.Columns[0].Caption));
					objLookUpCombo.Properties.Columns.Add(new LookUpColumnInfo(table.Columns[1].Caption));
					objLookUpCombo.Properties.Columns.Add(new LookUpColumnInfo(table.Columns[2].Caption));
					objLookUpCombo.Properties.Columns[table.Columns[0].Caption].Width = 10;
					objLookUpCombo.Properties.Columns[table.Columns[1].Caption].Width = 10;
				}
				else if (table.Columns.Count == 3)
				{
					objLookUpCombo.Properties.DisplayMember = table.Columns[2].Caption;
					objLookUpCombo.Properties.Columns.Add(new LookUpColumnInfo(table.Columns[0].Caption));
					objLookUpCombo.Properties.Columns.Add(new LookUpColumnInfo(table.Columns[1].Caption));
					if (table.Columns[0].Caption.ToUpper() == "CODE")
						objLookUpCombo.Properties.Columns[table.Columns[0].Caption].Width = 10;
					else
						objLookUpCombo.Properties.Columns[table.Columns[1].Caption].Width = 10;
				}
				else if (table.Columns.Count == 2)
				{
					// Two columns: the second is the display text, and both appear in the popup
					// with the first narrowed to 10.
					objLookUpCombo.Properties.DisplayMember = table.Columns[1].Caption;
					objLookUpCombo.Properties.Columns.Add(new LookUpColumnInfo(table.Columns[0].Caption));
					objLookUpCombo.Properties.Columns.Add(new LookUpColumnInfo(table.Columns[1].Caption));
					objLookUpCombo.Properties.Columns[table.Columns[0].Caption].Width = 10;
				}
				else if (table.Columns.Count == 1)
				{
					// One column is both the display text and the only data. No popup columns are
					// added, so the popup uses the lookup's default columns.
					objLookUpCombo.Properties.DisplayMember = table.Columns[0].Caption;
				}

				objLookUpCombo.Properties.DataSource = table;
				table.Dispose();
				dsData.Dispose();
				objLookUpCombo.Text = strText;
				return false;
			}
			catch
			{
				conn.Close();
				conn.Dispose();
				adapter.Dispose();
				// Failure leaves the combo as it was before the call, except for anything already
				// cleared, and the caller gets false as on success.
				return false;
			}
		}

		/// <summary>
		/// DisplayText joins Code and Name with four spaces, the same as SEPARATOR. That lets the
		/// text GetDescComboText writes for a staff ID match a row here. Example: Code "AB" and
		/// Name "Smith" give "AB    Smith".
		/// </summary>
		private bool PopulateAllStaffDescLookUpCombo(RelateLookUpCombo objLookUpCombo)
		{
			DataSet dsData = new DataSet();
			string strSql = "SELECT Code, Name,Code+'    '+Name As DisplayText FROM Staff ORDER BY Code, Name";
			SqlConnection conn = new SqlConnection(strConnectionString);
			SqlDataAdapter adapter = new SqlDataAdapter();
			adapter.SelectCommand = new SqlCommand(strSql, conn);
			try
			{
				if (conn.State == ConnectionState.Open)
					conn.Close();
				conn.Open();
				adapter.Fill(dsData);
				conn.Close();
				conn.Dispose();
				adapter.Dispose();

				string strText = objLookUpCombo.Text;
				objLookUpCombo.Properties.Columns.Clear();
				objLookUpCombo.DataBindings.Clear();
				// The shown text is DisplayText, while the popup lists Code and Name separately,
				// with Code narrowed to 10 so Name takes most of the width.
				objLookUpCombo.Properties.DisplayMember = "DisplayText";
				objLookUpCombo.Properties.Columns.Add(new LookUpColumnInfo("Code"));
				objLookUpCombo.Properties.Columns.Add(new LookUpColumnInfo("Name"));
				objLookUpCombo.Properties.Columns["Code"].Width = 10;
				objLookUpCombo.Properties.PopupFormMinSize = new Size(250, 0);
				objLookUpCombo.Properties.DataSource = dsData.Tables[0];
				dsData.Dispose();
				objLookUpCombo.Text = strText;
				return false;
			}
			catch
			{
				conn.Close();
				conn.Dispose();
				adapter.Dispose();
				return false;
			}
		}

		/// <summary>
		/// "HH:mm" is 24-hour, the same form as the QuarterHourTimes entries. A time off the
		/// quarter hour, such as 14:05, is shown but is not one of the listed items.
		/// </summary>
		private string GetTime(DateTime DateValue)
		{
			string strTime = "";
			try
			{
				// "HH" is 24-hour, so a 2:30 pm start becomes "14:30", matching the
				// QuarterHourTimes item.
				strTime = DateValue.ToString("HH:mm");
			}
			catch
			{
			}
			// The result is trimmed. An empty string from the catch stays empty.
			return strTime.Trim();
		}

		/// <summary>
		/// A disabled control is skipped together with all its children. With boolSelfOnly true,
		/// only the parent itself is handled.
		/// </summary>
		private void MakeReadOnly(Control ParentControl, bool boolSelfOnly)
		{
			if (boolSelfOnly)
			{
				// With boolSelfOnly true, the children are not visited even when the parent is
				// locked.
				if (ParentControl.Name != "" && ParentControl.Enabled)
					SetControlReadOnly(ParentControl);
			}
			else
			{
				// Walks the tree depth-first. Example: pnlBody, a Panel with no case in
				// SetControlReadOnly, is itself unchanged, but every named, enabled editor inside
				// it is then locked.
				int intCount = ParentControl.Controls.Count;
				for (int i = 0; i < intCount; i++)
				{
					Control ctl = ParentControl.Controls[i];
					if (ctl.Name != "" && ctl.Enabled)
					{
						SetControlReadOnly(ctl);
						// Recursing after locking means a container's own flag is set before its
						// children, whatever depth they are at.
						MakeReadOnly(ctl, false);
					}
				}
			}
		}

		/// <summary>
		/// The match is on the exact runtime type name, so a subclass of any listed control is not
		/// matched and is left editable.
		/// </summary>
		private void SetControlReadOnly(Control ctl)
		{
			// GetType().Name is the short class name without namespace. That is why each case is a
			// bare name such as "RelateComboBox".
			switch (ctl.GetType().Name)
			{
				case "RelateTextEdit":
					(ctl as RelateTextEdit).ReadOnly = true;
					break;
				case "RelateFloatEdit":
					(ctl as RelateFloatEdit).ReadOnly = true;
					break;
				case "RelateIntegerEdit":
					(ctl as RelateIntegerEdit).ReadOnly = true;
					break;
				case "RelateDateEdit":
					(ctl as RelateDateEdit).ReadOnly = true;
					break;
				case "RelateSpinEdit":
					(ctl as RelateSpinEdit).ReadOnly = true;
					break;
				case "AddressCollection":
					(ctl as AddressCollection).ReadOnly = true;
					break;
				case "CommunicationCollection":
					(ctl as CommunicationCollection).ReadOnly = true;
					break;
				// A RichTextBox gets the control background colour as well as ReadOnly, so the
				// locked state is visible.
				case "RichTextBox":
					RichTextBox rtb = ctl as RichTextBox;
					rtb.ReadOnly = true;
					rtb.BackColor = SystemColors.Control;
					break;
				// SelectionMode.None stops items from being selected; the list itself stays
				// enabled.
				case "CheckedListBox":
					System.Windows.Forms.CheckedListBox checkList = ctl as System.Windows.Forms.CheckedListBox;
					checkList.SelectionMode = SelectionMode.None;
					checkList.BackColor = SystemColors.Control;
					break;
				case "RelateComboBox":
					(ctl as RelateComboBox).ReadOnly = true;
					break;
				case "RelateLookUpCombo":
					(ctl as RelateLookUpCombo).ReadOnly = true;
					break;
				case "RelateLabel":
					(ctl as RelateLabel).ReadOnly = true;
					break;
				// A WinForms CheckBox has no ReadOnly property, so it is disabled instead.
				case "CheckBox":
					(ctl as System.Windows.Forms.CheckBox).Enabled = false;
					break;
				// Picture boxes are also disabled rather than set read-only.
				case "RelatePictureBox":
					ctl.Enabled = false;
					break;
			}
		}

		/// <summary>
		/// For Client and Supplier, the name comes from the Name table and the field arguments are
		/// replaced with Code and Name. The result is "Code    Name", trimmed. With several rows
		/// the last one wins, and no row or an error gives "".
		/// </summary>
		private string GetDescComboText(string strTableName, string strCodeFieldName, string strDescFieldName, int intID)
		{
			string strResult = "";
			string strSql;
			// The reader columns are then Code and Name whatever the caller passed. Example:
			// ("Supplier", "X", "Y", 5) still reads S.Code and N.Name for supplier 5.
			if (strTableName == "Client" || strTableName == "Supplier")
			{
				strSql = "SELECT C.Code, N.Name FROM " + strTableName + " C, Name N WHERE C.NameID = N.ID AND C.ID = @ID";
				strCodeFieldName = "Code";
				strDescFieldName = "Name";
			}
			else
			{
				// Table and field names go into the SQL text as given, and only the ID is a
				// parameter. Example: ("Staff", "Code", "Name", 7) gives "SELECT Code,Name FROM
				// Staff WHERE ID = @ID".
				strSql = "SELECT " + strCodeFieldName + "," + strDescFieldName + " FROM " + strTableName + " WHERE ID = @ID";
			}

			SqlConnection conn = new SqlConnection(strConnectionString);
			SqlCommand cmd = new SqlCommand(strSql, conn);
			cmd.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
			cmd.Parameters["@ID"].Value = intID;
			try
			{
				// The connection was just created, so it is always closed here and is always
				// opened.
				if (conn.State == ConnectionState.Closed)
					conn.Open();
				SqlDataReader reader = cmd.ExecuteReader();
				// Each row overwrites the result, so only the last row's text is returned.
				while (reader.Read())
				{
					strResult = reader[strCodeFieldName].ToString() + SEPARATOR + reader[strDescFieldName].ToString();
				}
				reader.Close();
				cmd.Dispose();
				conn.Close();
				conn.Dispose();
				// Trimming removes outer spaces only. Example: Code "AB" with Name "Smith" gives
				// "AB    Smith", with the inner four spaces kept.
				return strResult.Trim();
			}
			catch
			{
				cmd.Dispose();
				conn.Close();
				conn.Dispose();
				return strResult.Trim();
			}
		}

		/// <summary>
		/// ID 0 returns "" without querying the database.
		/// </summary>
		private string GetString(string strTable, string strField, int intID)
		{
			// The early return skips the connection altogether for an unset ID, which LoadData
			// relies on for entries without a call type.
			if (intID == 0)
				return "";

			string strResult = "";
			// Example: ("CommType", "Description", 3) gives "SELECT Description FROM CommType
			// WHERE ID = @ID" with @ID set to 3.
			string strSql = "SELECT " + strField + " FROM " + strTable + " WHERE ID = @ID";
			SqlConnection conn = new SqlConnection(strConnectionString);
			SqlCommand cmd = new SqlCommand(strSql, conn);
			cmd.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
			cmd.Parameters["@ID"].Value = intID;
			try
			{
				if (conn.State == ConnectionState.Closed)
					conn.Open();
				SqlDataReader reader = cmd.ExecuteReader();
				while (reader.Read())
				{
					// The last row read wins, and with no row the result stays "".
					strResult = reader[strField].ToString();
				}
				reader.Close();
				cmd.Dispose();
				conn.Close();
				conn.Dispose();
				return strResult.Trim();
			}
			catch
			{
				cmd.Dispose();
				conn.Close();
				conn.Dispose();
				return strResult.Trim();
			}
		}

		/// <summary>
		/// Gives "Name [Code]", or the bare name when the trimmed code is empty. This is the same
		/// shape as the DisplayText in the client lookup query, so the text matches a list row.
		/// Example: "Hill Farm" with code "HF01" gives "Hill Farm [HF01]". No row, or an error,
		/// gives "".
		/// </summary>
		public string GetClientNameWithCode(int intClientID)
		{
			string strName = "";
			string strCode = "";
			// The left join keeps the client row even when its Name row is missing. Name is then
			// empty, and the result is " [Code]", or "" if the code is empty too.
			string strSql = "SELECT CL.Code, NCL.Name FROM Client CL Left Join Name NCL on NCL.ID = CL.NameID WHERE CL.ID = @ID";
			try
			{
				if (objConnection.State == ConnectionState.Open)
					objConnection.Close();
				objConnection.Open();

				SqlCommand cmd = new SqlCommand(strSql, objConnection);
				cmd.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
				cmd.Parameters["@ID"].Value = intClientID;
				SqlDataReader reader = cmd.ExecuteReader();
				// Only the first row is read. ID is matched exactly, so several rows would mean
				// duplicate client IDs.
				if (reader.Read())
				{
					strCode = reader["Code"].ToString().Trim();
					strName = reader["Name"].ToString().Trim();
					// strCode is reused to hold the finished text, so from here on it no longer
					// holds the raw code.
					if (strCode.Length > 0)
						strCode = strName + " [" + strCode + "]";
					else
						strCode = strName;
				}
				reader.Close();
				cmd.Dispose();
			}
			catch
			{
			}
			// On an exception before the read, strCode is still "", so an unreachable server gives
			// a blank client.
			return strCode;
		}

		private void tbn_Close_ItemClick(object sender, ItemClickEventArgs e)
		{
			// Close raises the Closing event, whose handler disposes the shared connection before
			// the form goes away.
			Close();
		}
	}
}
