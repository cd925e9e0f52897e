/*
 * Holds program-wide settings and session state in static fields. Callers reach each value by
 * class name, either through a plain get/set property or, for some, directly as a public field.
 * Nothing here reads a database, file or registry. Every value keeps its initializer or default
 * until a caller assigns it, and each getter then returns exactly the last value written. Because
 * storage is static, a write made from one place is seen by every later reader in the same
 * process, and no lock or validation sits between writer and reader.
 */
using System.Windows.Forms;
using System.Data.SqlClient;

namespace NorbeLor
{
	public class RelateVariables
	{
		/// <summary>
		/// The main connection slot. The property only stores the reference, so opening, closing
		/// and disposing stay with whoever set it, and assigning a new object leaves the previous
		/// one untouched.
		/// </summary>
		private static SqlConnection gConn;
		/// <summary>
		/// A second connection slot with the same ownership rule as gConn; nothing here stops a
		/// caller from storing one object in more than one slot.
		/// </summary>
		private static SqlConnection gReminderConn;
		private static SqlConnection gCommunicationConn;
		/// <summary>
		/// Null until set, unlike the path strings further down, which start as empty text. Nothing
		/// in this class builds it from the server, database and login fields below, so the two can
		/// drift apart if only one side is updated.
		/// </summary>
		private static string gConnString;
		private static string gSelectedMenuOption;
		/// <summary>
		/// 0 until a caller assigns a client.
		/// </summary>
		private static int gClientID;
		private static string gSelectedStaffCode;
		private static string gSelectedStaffName;
		private static VelroZo.CurrentUser gLogonUser;
		private static VelroZo.Registration gRegistrationStatus;
		/// <summary>
		/// Report viewer placement and size are public fields with no property, so callers read and
		/// write them directly; all four start at 0.
		/// </summary>
		public static int gReportViewerLocationX;
		public static int gReportViewerLocationY;
		public static int gReportViewerWidth;
		public static int gReportViewerHeight;
		private static string gServerName;
		private static string gDatabaseName;
		private static string gAuthenticationType;
		private static string gUserName;
		/// <summary>
		/// Kept as plain text and handed back unchanged by DatabasePassword.
		/// </summary>
		private static string gPassword;
		private static string gNetworkProtocol;		

		/// <summary>
		/// Module switches, all false until set. The getters read only these fields, so nothing
		/// else in this class turns a module on.
		/// </summary>
		private static bool boolContact;
		private static bool boolBilling;
		private static bool boolProject;
		private static bool boolMarketing;
		private static bool boolFinancial;
		private static bool boolPurchase;
		private static bool boolMultiCurrency;
		private static bool boolClientAcc;
		private static bool boolDocManagement;
		private static bool boolDeadLineManagement;
		private static bool boolFundManagement;
		private static bool boolUnlimitedClient;
		private static bool boolMultiLingual;
		/// <summary>
		/// Default and suspense cost centres are each stored as three separate values (ID, code,
		/// name). No property updates them together, so a caller that changes one must set the
		/// other two to keep them matching.
		/// </summary>
		private static int gDefaultCostCentreID;
		private static string gDefaultCostCentreCode;
		private static string gDefaultCostCentreName;
		private static int gSuspenseCostCentreID;
		private static string gSuspenseCostCentreCode;
		private static string gSuspenseCostCentreName;
		/// <summary>
		/// Explicitly null, so RecordStatusPanel returns null until a caller supplies a panel and
		/// readers must check before use.
		/// </summary>
		private static StatusBarPanel sbp_RecordStatusPanel = null;
		
		/// <summary>
		/// Per-dialog occurrence counts kept as public ints starting at 0, with no property and no
		/// bounds; code that raises or lowers them writes the field directly.
		/// </summary>
		public static int gTimeDialogOccurance = 0;
		public static int gTimeMessageOccurance = 0;
		public static int gWorkflowBrwOccurance = 0;
		public static int gWorkflowPlannerOccurance = 0;
        public static int gCommunicationDialogOccurance = 0;
        public static int gCommDocDialogOccurance = 0;
        public static int gCommFaxDialogOccurance = 0;
        public static int gCommNoteDialogOccurance = 0;
        public static int gCommPhoneDialogOccurance = 0;
        public static int gCommSMSDialogOccurance = 0;
        public static int gTaskDialogOccurance = 0;
        public static int gScannedDocDialogOccurance = 0;
		public static int gClientStatusDlgOccurance = 0;
		public static int gJobStatusDlgOccurance = 0;

		/// <summary>
		/// Public flags with no property, all false at start.
		/// </summary>
		public static bool boolWriteToLog = false;
        public static bool boolIsTAPIEnabled = false;
        public static bool boolIsTAPIOpened = false;

		/// <summary>
		/// False until set through the matching property; nothing here probes whether a control is
		/// present.
		/// </summary>
		private static bool boolMailControlInstalled = false;
		private static bool boolIMAPControlInstalled = false;  
		private static bool boolScanControlInstalled = false;
		
		/// <summary>
		/// Client folder layout. The root path starts empty, the Pos_ ints start at 0 and the flags
		/// start false, so a reader that runs before settings are assigned sees an empty root and
		/// every position at 0.
		/// </summary>
		private static string strInboxDir = "";
		private static string strClientRoot = "";
		private static int Pos_Client = 0;
		private static int Pos_Job = 0;
		private static int Pos_Year = 0;
		private static int Pos_Office = 0;
		private static int Pos_Department = 0;
		private static bool boolFolderStructure = false;
		private static bool boolUseClientName = false;
		private static bool boolUseClientFileAs = false;
		private static bool boolClientNameFirst = false;
		private static bool boolUseJobName = false;
		private static bool boolJobNameFirst = false;
		/// <summary>
		/// LockGridSettings starts as empty text, while strGridSettings on the next line starts
		/// null. A caller that tests GridSettings for empty must therefore also handle null.
		/// </summary>
		private static string strLockGridSettings = "";
		private static string strGridSettings;
		/// <summary>
		/// Supplier layout mirrors the client one, but with only a supplier position and a year
		/// position and no office, department or job settings.
		/// </summary>
		private static string strSupplierRoot = "";
		private static int Pos_Supplier = 0;
		private static int Pos_SupplierYear = 0;
		private static bool boolUseSupplierName = false;
		private static bool boolUseSupplierFileAs = false;
		
		/// <summary>
		/// The contact/prospect layout has its own root and four positions, but no name-first or
		/// job flags.
		/// </summary>
		private static string strContactProspectRoot = "";
		private static int Pos_ContactProspect = 0;
		private static int Pos_ContactProspectYear = 0;
		private static int Pos_ContactProspectOffice = 0;
		private static int Pos_ContactProspectDepartment = 0;
		private static bool boolUseContactProspectName = false;
		private static bool boolUseContactProspectFileAs = false;
		
		private static bool boolUseExternalViewer = false;

		/// <summary>
		/// The signed-in staff member's ID and the defaults the start loads for them from the
		/// Staff table (folders, department, attachment store) and from MailCheckInfo
		/// (OrganiseBy).
		/// </summary>
		private static int intStaffID = 0;
		private static int intDefClientFolderID = 0;
		private static int intDefSupplierFolderID = 0;
		private static int intDeptID = 0;
		private static string strOrganiseBy = "";
		private static string strAttachmentStore = "";

		/// <summary>
		/// Billing options are kept as text, each starting as "No", so callers compare strings
		/// rather than test a bool; the setters accept any text, including null.
		/// </summary>
		private static string strFixedBill = "No";
		private static string strFixedCrNote = "No";
		private static string strProformaBill = "No";
		private static string strProformaCrNote = "No";
		private static string strIgnoreWIPBill = "No";
		private static string strIgnoreWIPCrNote = "No";

		/// <summary>
		/// Three separate flags. WIPWarning and ShowWIPWarning are distinct properties over
		/// distinct fields, so setting one leaves the other as it was.
		/// </summary>
		private static bool boolWIPWarning = false;
		private static bool boolContactChanged = false;
		private static bool boolShowWIPWarning = false;

		/// <summary>
		/// A separate copy of the client folder settings for mail merge. Changing ClientRootDir or
		/// Position_Client does not touch these fields, and changing these does not touch those.
		/// </summary>
		private static string strMailMerge_ClientRoot = "";
		private static int MailMerge_Pos_Client = 0;
		private static int MailMerge_Pos_Job = 0;
		private static int MailMerge_Pos_Year = 0;
		private static int MailMerge_Pos_Office = 0;
		private static int MailMerge_Pos_Department = 0;
		private static bool boolMailMerge_FolderStructure = false;
		private static bool boolMailMerge_UseClientName = false;
		private static bool boolMailMerge_ClientNameFirst = false;
		private static bool boolMailMerge_UseJobName = false;
		private static bool boolMailMerge_JobNameFirst = false;
		
		/// <summary>
		/// Public with no property; starts at 0.
		/// </summary>
		public static int gTimeManager = 0;
		/// <summary>
		/// Public and also wrapped by TimeManagerWidth and TimeManagerHeight, so writes through the
		/// field and through the property reach the same storage.
		/// </summary>
		public static int intTimeManagerWidth = 0;
		public static int intTimeManagerHeight = 0;
		/// <summary>
		/// Calendar view options, all false until set.
		/// </summary>
		private static bool boolMonthShowWeekend = false;
		private static bool boolMonthCompressWeekend = false;
		private static bool boolMonthShowStartTime = false;
		private static bool boolMonthShowEndTime = false;
		private static bool boolMonthShowTimeasClock = false;
		private static bool boolWeekShowStartTime = false;
		private static bool boolWeekShowEndTime = false;
		private static bool boolWeekShowTimeasClock = false;
		private static bool boolDayShowDateNavigator = false;
		private static bool boolWorkWeekShowDateNavigator = false;
		private static bool boolWeekShowDateNavigator = false;
		private static bool boolShowDeadlineDates = false;
		private static bool boolShowJobPlan = false;	
		private static bool boolShowWorkflow = false;
		/// <summary>
		/// Text rather than bool, and null until set, unlike most strings here that start empty.
		/// </summary>
		private static string strViewDiaryforAllStaff;

		/// <summary>
		/// False until SuperUser is assigned; the getter returns the stored flag without looking at
		/// LogonUser.
		/// </summary>
		private static bool boolSuperUser = false;

		/// <summary>
		/// Public fields with no property: a count starting at 0 and two flags starting false.
		/// </summary>
		public static int SkypeAlertCnt = 0;
		public static bool boolCallInProgress = false;
		public static bool IsAlert = false;

		private static bool boolSendIndividual = false;
		private static string strRegnType = "";
		/// <summary>
		/// Read and written through IsPTAXDBExist, whose name differs from the field's.
		/// </summary>
		private static bool boolIsPTAXDB = false;

		#region Constructor
		/// <summary>
		/// Does nothing. Every member is static, so an instance carries no state and all values are
		/// reached through the class name.
		/// </summary>
		public RelateVariables()
		{
		}
		#endregion
		
		#region Accessors
		/// <summary>
		/// The setter only stores the reference and neither opens nor closes the connection; a get
		/// before any set returns null.
		/// </summary>
		public static SqlConnection Conn
		{
			set
			{
				gConn = value;
			}
			get
			{
				return gConn;
			}
		}


		/// <summary>
		/// Same storage-only behaviour as Conn, over its own field.
		/// </summary>
		public static SqlConnection ReminderConn
		{
			set
			{
				gReminderConn = value;
			}
			get
			{
				return gReminderConn;
			}
		}

		public static SqlConnection CommunicationConn
		{
			set
			{
				gCommunicationConn = value;
			}
			get
			{
				return gCommunicationConn;
			}
		}
		
		public static VelroZo.CurrentUser LogonUser
		{
			set
			{
				gLogonUser = value;
			}
			get
			{
				return gLogonUser;
			}
		}

		public static VelroZo.Registration RegistrationStatus
		{
			set
			{
				gRegistrationStatus = value;
			}
			get
			{
				return gRegistrationStatus;
			}
		}
		/// <summary>
		/// Backed by strRegnType, which starts as empty text. RegistrationStatus above holds a
		/// separate object, so setting one does not update the other.
		/// </summary>
		public static string RegistrationType
		{
			set
			{
				strRegnType = value;
			}
			get
			{
				return strRegnType;
			}
		}
		/// <summary>
		/// Returns null until set. Later changes to DatabaseServerName, DatabaseName, the
		/// credentials or NetworkProtocol do not rebuild this string.
		/// </summary>
		public static string ConnectionString
		{
			set
			{
				gConnString = value;
			}
			get
			{
				return gConnString;
			}
		}
		public static string SelectedMenuOption
		{
			set
			{
				gSelectedMenuOption = value;
			}
			get
			{
				return gSelectedMenuOption;
			}
		}
		public static int ClientID
		{
			set
			{
				gClientID = value;
			}
			get
			{
				return gClientID;
			}
		}
		public static string SelectedStaffCode
		{
			set
			{
				gSelectedStaffCode = value;
			}
			get
			{
				return gSelectedStaffCode;
			}
		}
		public static string SelectedStaffName
		{
			set
			{
				gSelectedStaffName = value;
			}
			get
			{
				return gSelectedStaffName;
			}
		}
		/// <summary>
		/// Backed by gServerName, null until set.
		/// </summary>
		public static string DatabaseServerName
		{
			set
			{
				gServerName = value;
			}
			get
			{
				return gServerName;
			}
		}
		public static string DatabaseName
		{
			set
			{
				gDatabaseName = value;
			}
			get
			{
				return gDatabaseName;
			}
		}
		public static string AuthenticationType
		{
			set
			{
				gAuthenticationType = value;
			}
			get
			{
				return gAuthenticationType;
			}
		}
		/// <summary>
		/// Backed by gUserName; DatabasePassword below is backed by gPassword, and both are null
		/// until set.
		/// </summary>
		public static string DatabaseUserName
		{
			set
			{
				gUserName = value;
			}
			get
			{
				return gUserName;
			}
		}
		public static string DatabasePassword
		{
			set
			{
				gPassword = value;
			}
			get
			{
				return gPassword;
			}
		}
		public static string NetworkProtocol
		{
			set
			{
				gNetworkProtocol = value;
			}
			get
			{
				return gNetworkProtocol;
			}
		}

		/// <summary>
		/// Returns only what was last assigned, false by default; the same holds for the IMAP and
		/// scan flags below.
		/// </summary>
		public static bool MailControlInstalled
		{
			set
			{
				boolMailControlInstalled = value
					;
			}
			get
			{
				return boolMailControlInstalled;
			}
		}

		public static bool IMAPControlInstalled
		{
			set
			{
				boolIMAPControlInstalled = value;
			}
			get
			{
				return boolIMAPControlInstalled;
			}
		}

		public static bool ScanControlInstalled
		{
			set
			{
				boolScanControlInstalled = value;
			}
			get
			{
				return boolScanControlInstalled;
			}
		}
	
		/// <summary>
		/// Module flag properties pass values straight through with no dependency between them, so
		/// enabling one module does not enable another.
		/// </summary>
		public static bool Contact
		{
			set
			{
				boolContact = value;
			}
			get
			{
				return boolContact;
			}
		}
		public static bool Billing
		{
			set
			{
				boolBilling = value;
			}
			get
			{
				return boolBilling;
			}
		}
		public static bool Project
		{
			set
			{
				boolProject = value;
			}
			get
			{
				return boolProject;
			}
		}
		public static bool Marketing
		{
			set
			{
				boolMarketing = value;
			}
			get
			{
				return boolMarketing;
			}
		}
		public static bool Financial
		{
			set
			{
				boolFinancial = value;
			}
			get
			{
				return boolFinancial;
			}
		}
		public static bool Purchase
		{
			set
			{
				boolPurchase = value;
			}
			get
			{
				return boolPurchase;
			}
		}
		public static bool MultiCurrency
		{
			set
			{
				boolMultiCurrency = value;
			}
			get
			{
				return boolMultiCurrency;
			}
		}
		public static bool ClientAcc
		{
			set
			{
				boolClientAcc = value;
			}
			get
			{
				return boolClientAcc;
			}
		}
		public static bool DocManagement
		{
			set
			{
				boolDocManagement = value;
			}
			get
			{
				return boolDocManagement;
			}
		}
		public static bool DeadLineManagement
		{
			set
			{
				boolDeadLineManagement = value;
			}
			get
			{
				return boolDeadLineManagement;
			}
		}
		public static bool FundManagement
		{
			set
			{
				boolFundManagement = value;
			}
			get
			{
				return boolFundManagement;
			}
		}
		public static bool UnlimitedClient
		{
			set
			{
				boolUnlimitedClient = value;
			}
			get
			{
				return boolUnlimitedClient;
			}
		}
		/// <summary>
		/// No check ties this ID to DefaultCostCentreCode or DefaultCostCentreName.
		/// </summary>
		public static int DefaultCostCentreID
		{
			set
			{
				gDefaultCostCentreID = value;
			}
			get
			{
				return gDefaultCostCentreID;
			}
		}
		public static string DefaultCostCentreCode
		{
			set
			{
				gDefaultCostCentreCode = value;
			}
			get
			{
				return gDefaultCostCentreCode;
			}
		}
		public static string DefaultCostCentreName
		{
			set
			{
				gDefaultCostCentreName = value;
			}
			get
			{
				return gDefaultCostCentreName;
			}
		}
		/// <summary>
		/// As with the default cost centre, the ID, code and name are set independently.
		/// </summary>
		public static int SuspenseCostCentreID
		{
			set
			{
				gSuspenseCostCentreID = value;
			}
			get
			{
				return gSuspenseCostCentreID;
			}
		}
		public static string SuspenseCostCentreCode
		{
			set
			{
				gSuspenseCostCentreCode = value;
			}
			get
			{
				return gSuspenseCostCentreCode;
			}
		}
		public static string SuspenseCostCentreName
		{
			set
			{
				gSuspenseCostCentreName = value;
			}
			get
			{
				return gSuspenseCostCentreName;
			}
		}
		/// <summary>
		/// Returns the stored panel or null; this class never creates one.
		/// </summary>
		public static StatusBarPanel RecordStatusPanel
		{
			set
			{
				sbp_RecordStatusPanel = value;
			}
			get
			{
				return sbp_RecordStatusPanel;
			}
		}
		public static bool MultiLingual
		{
			set
			{
				boolMultiLingual = value;
			}
			get
			{
				return boolMultiLingual;
			}
		}

		/// <summary>
		/// Returns empty text, not null, until set.
		/// </summary>
		public static string InboxDir
		{
			set
			{
				strInboxDir = value;
			}
			get
			{
				return strInboxDir;
			}
		}
		public static string ClientRootDir
		{
			set
			{
				strClientRoot = value;
			}
			get
			{
				return strClientRoot;
			}
		}
		/// <summary>
		/// The Position_ properties expose the Pos_ ints unchanged, with no range check, so a
		/// negative or repeated position is stored as given.
		/// </summary>
		public static int Position_Client
		{
			set
			{
				Pos_Client = value;
			}
			get
			{
				return Pos_Client;
			}
		}
		public static int Position_Job
		{
			set
			{
				Pos_Job = value;
			}
			get
			{
				return Pos_Job;
			}
		}
		public static int Position_Year
		{
			set
			{
				Pos_Year = value;
			}
			get
			{
				return Pos_Year;
			}
		}
		public static int Position_Office
		{
			set
			{
				Pos_Office = value;
			}
			get
			{
				return Pos_Office;
			}
		}
		public static int Position_Department
		{
			set
			{
				Pos_Department = value;
			}
			get
			{
				return Pos_Department;
			}
		}
		/// <summary>
		/// Backed by boolFolderStructure.
		/// </summary>
		public static bool UseFolderStructure
		{
			set
			{
				boolFolderStructure = value;
			}
			get
			{
				return boolFolderStructure;
			}
		}
		public static bool UseClientName
		{
			set
			{
				boolUseClientName = value;
			}
			get
			{
				return boolUseClientName;
			}
		}
		public static bool UseClientFileAs
		{
			set
			{
				boolUseClientFileAs = value;
			}
			get
			{
				return boolUseClientFileAs;
			}
		}
		public static bool ClientNameFirst
		{
			set
			{
				boolClientNameFirst = value;
			}
			get
			{
				return boolClientNameFirst;
			}
		}
		public static bool UseJobName
		{
			set
			{
				boolUseJobName = value;
			}
			get
			{
				return boolUseJobName;
			}
		}
		public static bool JobNameFirst
		{
			set
			{
				boolJobNameFirst = value;
			}
			get
			{
				return boolJobNameFirst;
			}
		}
		public static string LockGridSettings
		{
			set
			{
				strLockGridSettings = value;
			}
			get
			{
				return strLockGridSettings;
			}
		}
		/// <summary>
		/// Null until set, whereas LockGridSettings starts empty.
		/// </summary>
		public static string GridSettings
		{
			set
			{
				strGridSettings = value;
			}
			get
			{
				return strGridSettings;
			}
		}
		/// <summary>
		/// Null until set; the value is text, so callers compare strings.
		/// </summary>
		public static string ViewDiaryforAllStaff
		{
			set
			{
				strViewDiaryforAllStaff = value;
			}
			get
			{
				return strViewDiaryforAllStaff;
			}
		}
		/// <summary>
		/// Accepts any text. If null is stored, the getter returns null rather than the initial
		/// "No".
		/// </summary>
		public static string FixedBill
		{
			set
			{
				strFixedBill = value;
			}
			get
			{
				return strFixedBill;
			}
		}
		public static string FixedCrNote
		{
			set
			{
				strFixedCrNote = value;
			}
			get
			{
				return strFixedCrNote;
			}
		}
		public static string ProformaBill
		{
			set
			{
				strProformaBill = value;
			}
			get
			{
				return strProformaBill;
			}
		}
		public static string ProformaCrNote
		{
			set
			{
				strProformaCrNote = value;
			}
			get
			{
				return strProformaCrNote;
			}
		}
		public static string IgnoreWIPBill
		{
			set
			{
				strIgnoreWIPBill = value;
			}
			get
			{
				return strIgnoreWIPBill;
			}
		}
		public static string IgnoreWIPCrNote
		{
			set
			{
				strIgnoreWIPCrNote = value;
			}
			get
			{
				return strIgnoreWIPCrNote;
			}
		}
		public static bool ContactChanged
		{
			set
			{
				boolContactChanged = value;
			}
			get
			{
				return boolContactChanged;
			}
		}
		/// <summary>
		/// Separate from ShowWIPWarning further down.
		/// </summary>
		public static bool WIPWarning
		{
			set
			{
				boolWIPWarning = value;
			}
			get
			{
				return boolWIPWarning;
			}
		}
		/// <summary>
		/// Mail-merge positions are independent of the Position_ ones above; the default for each
		/// is 0.
		/// </summary>
		public static int MailMerge_Position_Client
		{
			set
			{
				MailMerge_Pos_Client = value;
			}
			get
			{
				return MailMerge_Pos_Client;
			}
		}
		public static int MailMerge_Position_Job
		{
			set
			{
				MailMerge_Pos_Job = value;
			}
			get
			{
				return MailMerge_Pos_Job;
			}
		}
		public static int MailMerge_Position_Year
		{
			set
			{
				MailMerge_Pos_Year = value;
			}
			get
			{
				return MailMerge_Pos_Year;
			}
		}
		public static int MailMerge_Position_Office
		{
			set
			{
				MailMerge_Pos_Office = value;
			}
			get
			{
				return MailMerge_Pos_Office;
			}
		}
		public static int MailMerge_Position_Department
		{
			set
			{
				MailMerge_Pos_Department = value;
			}
			get
			{
				return MailMerge_Pos_Department;
			}
		}
		public static bool MailMerge_UseFolderStructure
		{
			set
			{
				boolMailMerge_FolderStructure = value;
			}
			get
			{
				return boolMailMerge_FolderStructure;
			}
		}
		public static bool MailMerge_UseClientName
		{
			set
			{
				boolMailMerge_UseClientName = value;
			}
			get
			{
				return boolMailMerge_UseClientName;
			}
		}
		public static bool MailMerge_ClientNameFirst
		{
			set
			{
				boolMailMerge_ClientNameFirst = value;
			}
			get
			{
				return boolMailMerge_ClientNameFirst;
			}
		}
		public static bool MailMerge_UseJobName
		{
			set
			{
				boolMailMerge_UseJobName = value;
			}
			get
			{
				return boolMailMerge_UseJobName;
			}
		}
		public static bool MailMerge_JobNameFirst
		{
			set
			{
				boolMailMerge_JobNameFirst = value;
			}
			get
			{
				return boolMailMerge_JobNameFirst;
			}
		}
		/// <summary>
		/// Empty text until set, independent of ClientRootDir.
		/// </summary>
		public static string MailMerge_ClientRootDir
		{
			set
			{
				strMailMerge_ClientRoot = value;
			}
			get
			{
				return strMailMerge_ClientRoot;
			}
		}
		public static bool ShowWIPWarning
		{
			set
			{
				boolShowWIPWarning = value;
			}
			get
			{
				return boolShowWIPWarning;
			}
		}

		/// <summary>
		/// Wraps the public intTimeManagerWidth, so direct field writes show up here too; the same
		/// holds for TimeManagerHeight.
		/// </summary>
		public static int TimeManagerWidth
		{
			set
			{
				intTimeManagerWidth = value;
			}
			get
			{
				return intTimeManagerWidth;
			}
		}
		public static int TimeManagerHeight
		{
			set
			{
				intTimeManagerHeight = value;
			}
			get
			{
				return intTimeManagerHeight;
			}
		}
		/// <summary>
		/// Calendar view properties pass the flags through unchanged; none of them depends on
		/// another.
		/// </summary>
		public static bool MonthShowWeekend
		{
			set
			{
				boolMonthShowWeekend = value;
			}
			get
			{
				return boolMonthShowWeekend;
			}
		}
		public static bool MonthCompressWeekend
		{
			set
			{
				boolMonthCompressWeekend = value;
			}
			get
			{
				return boolMonthCompressWeekend;
			}
		}
		public static bool MonthShowStartTime
		{
			set
			{
				boolMonthShowStartTime = value;
			}
			get
			{
				return boolMonthShowStartTime;
			}
		}
		public static bool MonthShowEndTime
		{
			set
			{
				boolMonthShowEndTime = value;
			}
			get
			{
				return boolMonthShowEndTime;
			}
		}
		public static bool MonthShowTimeasClock
		{
			set
			{
				boolMonthShowTimeasClock = value;
			}
			get
			{
				return boolMonthShowTimeasClock;
			}
		}
		public static bool WeekShowStartTime
		{
			set
			{
				boolWeekShowStartTime = value;
			}
			get
			{
				return boolWeekShowStartTime;
			}
		}
		public static bool WeekShowEndTime
		{
			set
			{
				boolWeekShowEndTime = value;
			}
			get
			{
				return boolWeekShowEndTime;
			}
		}
		public static bool WeekShowTimeasClock
		{
			set
			{
				boolWeekShowTimeasClock = value;
			}
			get
			{
				return boolWeekShowTimeasClock;
			}
		}
		public static bool DayShowDateNavigator
		{
			set
			{
				boolDayShowDateNavigator = value;
			}
			get
			{
				return boolDayShowDateNavigator;
			}
		}
		public static bool WeekShowDateNavigator
		{
			set
			{
				boolWeekShowDateNavigator = value;
			}
			get
			{
				return boolWeekShowDateNavigator;
			}
		}
		public static bool WorkWeekShowDateNavigator
		{
			set
			{
				boolWorkWeekShowDateNavigator = value;
			}
			get
			{
				return boolWorkWeekShowDateNavigator;
			}
		}
		public static bool ShowDeadlineDates
		{
			set
			{
				boolShowDeadlineDates = value;
			}
			get
			{
				return boolShowDeadlineDates;
			}
		}

		public static bool ShowJobPlan
		{
			set
			{
				boolShowJobPlan = value;
			}
			get
			{
				return boolShowJobPlan;
			}
		}

		public static bool ShowWorkflow
		{
			set
			{
				boolShowWorkflow = value;
			}
			get
			{
				return boolShowWorkflow;
			}
		}

		/// <summary>
		/// Starts as empty text, independent of ClientRootDir.
		/// </summary>
		public static string SupplierRootDir
		{
			set
			{
				strSupplierRoot = value;
			}
			get
			{
				return strSupplierRoot;
			}
		}
		public static int Position_Supplier
		{
			set
			{
				Pos_Supplier = value;
			}
			get
			{
				return Pos_Supplier;
			}
		}
		public static int Position_SupplierYear
		{
			set
			{
				Pos_SupplierYear = value;
			}
			get
			{
				return Pos_SupplierYear;
			}
		}
		public static bool UseSupplierName
		{
			set
			{
				boolUseSupplierName = value;
			}
			get
			{
				return boolUseSupplierName;
			}
		}
		public static bool UseSupplierFileAs
		{
			set
			{
				boolUseSupplierFileAs = value;
			}
			get
			{
				return boolUseSupplierFileAs;
			}
		}
		
		/// <summary>
		/// Starts as empty text; this root has its own Position_ContactProspect properties below.
		/// </summary>
		public static string ContactProspectRootDir
		{
			set
			{
				strContactProspectRoot = value;
			}
			get
			{
				return strContactProspectRoot;
			}
		}
		public static int Position_ContactProspect
		{
			set
			{
				Pos_ContactProspect = value;
			}
			get
			{
				return Pos_ContactProspect;
			}
		}
		public static int Position_ContactProspectYear
		{
			set
			{
				Pos_ContactProspectYear = value;
			}
			get
			{
				return Pos_ContactProspectYear;
			}
		}
		public static int Position_ContactProspectOffice
		{
			set
			{
				Pos_ContactProspectOffice = value;
			}
			get
			{
				return Pos_ContactProspectOffice;
			}
		}
		public static int Position_ContactProspectDepartment
		{
			set
			{
				Pos_ContactProspectDepartment = value;
			}
			get
			{
				return Pos_ContactProspectDepartment;
			}
		}
		public static bool UseContactProspectName
		{
			set
			{
				boolUseContactProspectName = value;
			}
			get
			{
				return boolUseContactProspectName;
			}
		}
		public static bool UseContactProspectFileAs
		{
			set
			{
				boolUseContactProspectFileAs = value;
			}
			get
			{
				return boolUseContactProspectFileAs;
			}
		}

		public static bool SuperUser
		{
			set
			{
				boolSuperUser = value;
			}
			get
			{
				return boolSuperUser;
			}
		}

		/// <summary>
		/// False until set.
		/// </summary>
		public static bool SendIndividual 
		{
			set
			{
				boolSendIndividual = value;
			}
			get
			{
				return boolSendIndividual;
			}
		}

		/// <summary>
		/// False until set.
		/// </summary>
		public static bool UseExternalViewer
		{
			set
			{
				boolUseExternalViewer = value;
			}
			get
			{
				return boolUseExternalViewer;
			}
		}
		/// <summary>
		/// The name differs from the backing field boolIsPTAXDB. The getter returns the flag last
		/// set, false by default, and does no database check itself.
		/// </summary>
		public static bool IsPTAXDBExist
		{
			set
			{
				boolIsPTAXDB = value;
			}
			get
			{
				return boolIsPTAXDB;
			}
		}
		/// <summary>
		/// 0 until set; the departmental and folder IDs below also start at 0.
		/// </summary>
		public static int StaffID
		{
			set
			{
				intStaffID = value;
			}
			get
			{
				return intStaffID;
			}
		}
		public static int DefClientFolderID
		{
			set
			{
				intDefClientFolderID = value;
			}
			get
			{
				return intDefClientFolderID;
			}
		}
		public static int DefSupplierFolderID
		{
			set
			{
				intDefSupplierFolderID = value;
			}
			get
			{
				return intDefSupplierFolderID;
			}
		}
		public static int DeptID
		{
			set
			{
				intDeptID = value;
			}
			get
			{
				return intDeptID;
			}
		}
		/// <summary>
		/// Empty text until set, as does AttachmentStore.
		/// </summary>
		public static string OrganiseBy
		{
			set
			{
				strOrganiseBy = value;
			}
			get
			{
				return strOrganiseBy;
			}
		}
		public static string AttachmentStore
		{
			set
			{
				strAttachmentStore = value;
			}
			get
			{
				return strAttachmentStore;
			}
		}
		#endregion
	}
}
