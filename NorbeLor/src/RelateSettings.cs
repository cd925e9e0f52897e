/*
 * Keeps the firm's settings in static fields behind static get and set properties, so every part
 * of the program reads and writes one shared copy. A reload runs in a fixed order. SetProperty
 * calls InitializeData to restore defaults, opens a new SqlConnection from
 * RelateVariables.ConnectionString and copies every SETTINGS row into the fields. It then runs
 * separate queries for the current practice year, the four mandatory-field counts, the
 * registration row and, when multi-currency is on, the currency symbol. SqlException and
 * FormatException are caught and stored as text in ErrorMsg, so a failed load leaves a mix of
 * loaded values and defaults rather than throwing. GetBatchPeriod re-reads one column into
 * OldBatchPeriod, and GetDiarySelection uses the registration type that SetProperty loads, so it
 * belongs after a load.
 */
namespace NorbeLor
{
    using System;
    using System.Data;
    using System.Data.OleDb;
    using System.Data.SqlClient;
    using System.Windows.Forms;
    using VelroZo;
    using Microsoft.Win32;


	/// <summary>
	/// Process-wide cache of the firm's configuration, held in static fields. SetProperty fills it
	/// from the SETTINGS table and a few related tables. Every reader in the application sees the
	/// same values, and a second load overwrites them all.
	/// </summary>
	public class RelateSettings
	{
		/// <summary>
		/// Filled only by GetDiarySelection, from the lookup object it creates. Neither
		/// InitializeData nor SetProperty touches these two fields, so reloading the settings keeps
		/// the last diary selection until GetDiarySelection runs again for a logon staff id.
		/// </summary>
		private static string strLogonStaffDiarySelection = "";
		private static string strOtherStaffDiarySelection = "";
		/// <summary>
		/// Shared by SetProperty and GetBatchPeriod, and each of them replaces it with a new
		/// SqlConnection. After SetProperty finishes normally, the object held here is closed and
		/// disposed. After one of its error paths, it is closed but not disposed. InitializeData
		/// sets it to null just before SetProperty creates the new one.
		/// </summary>
		private static SqlConnection sqlConn;
		/// <summary>
		/// Holds the full ToString text of the last SqlException or FormatException caught by
		/// SetProperty or GetBatchPeriod, which includes the stack trace. InitializeData does not
		/// clear it, so a later load that succeeds leaves an older message in place.
		/// </summary>
		private static string strErrMsg;
		/// <summary>
		/// Control account ids read from SETTINGS. InitializeData sets each one to 0. A reader sees
		/// that 0 when the load stopped before reaching the column, or when a guarded read fell
		/// into its catch.
		/// </summary>
		private static int intProdWIPCont;
		private static int intNonProdWIPCont;
		private static int intBillRaisedCont;
		private static int intWIPBilledCont;
		private static int intOutlayCont;
		private static int intProfitLossCont;
		private static int intLossCont;
		private static int intWIPJournalCont;
		private static int intWriteOffCont;
		private static int intAccruedCont;
		private static int intFeesLedgerCont;
		private static int intFeesLedgerDiscCont;
		private static int intVATCont;
		private static int intDebtorsCont;
		private static int intProformaVATCont;
		private static int intPurchLedgCont;
		private static int intPurchDiscountCont;
		private static int intNominalOutlayCont;
		private static int intTimeOffOTCont;
		private static int intHolidayCont;
		private static int intStudyLeaveCont;
		private static int intExamLeaveCont;
		private static int intPHolidayCont;
		/// <summary>
		/// Five user-defined leave types, each a description paired with a control account id.
		/// SetProperty trims the description. It converts the id from the raw column value and
		/// falls back to 0 when that conversion throws.
		/// </summary>
		private static string strUDLeave1Desc;
		private static int intUDLeave1Cont;
		private static string strUDLeave2Desc;
		private static int intUDLeave2Cont;
		private static string strUDLeave3Desc;
		private static int intUDLeave3Cont;
		private static string strUDLeave4Desc;
		private static int intUDLeave4Cont;
		private static string strUDLeave5Desc;
		private static int intUDLeave5Cont;
		/// <summary>
		/// Set only from the Registration table near the end of SetProperty, after trimming. It
		/// starts as null and InitializeData makes it empty. It stays empty when the load stops
		/// before the Registration query or that table has no rows. GetDiarySelection passes it on
		/// unchanged.
		/// </summary>
		private static string strRegnType;
		private static int intNominalAccrualControl;
		private static int intNominalPrepaymentControl;
		private static int intNominalBadDebtsControl;
		private static int intClientBankAcAssetControl;
		private static int intClientBankAcLiabilityControl;
		private static int intCloseWIPPLControl;
		private static int intCloseWIPBSControl;
		private static int intDefaultBankAccount;
		private static int intRetainedProfitAccount;
		private static int intDefaultCCID;
		private static int intSuspenseCCID;
		private static string strEnforceTSReview;
		private static string strShowTenClients;
		/// <summary>
		/// strWIPTrType backs TimeUnitType and dblWIPMinutes backs MinutesPerTimeUnit. dblWIPHours
		/// backs AccountableUnits, and dblWIPHours1 to dblWIPHours7 back the Monday to Sunday
		/// properties in that order. Each double falls back to 0 when its column text does not
		/// parse.
		/// </summary>
		private static string strWIPTrType;
		private static double dblWIPMinutes;
		private static double dblWIPHours;
		private static double dblWIPHours1;
		private static double dblWIPHours2;
		private static double dblWIPHours3;
		private static double dblWIPHours4;
		private static double dblWIPHours5;
		private static double dblWIPHours6;
		private static double dblWIPHours7;
		private static string strRndOffTSAmt;
		private static string strSetDefNonChTimeValueToZero;
		private static string strDefaultActivityCode;
		private static string strSInvPrefix;
		private static string strPInvPrefix;
		private static string strIndExpPrefix;
		private static int intStartIndExpNo;
		private static string strBuildLodgAmt;
		private static string strAutoInvoice;
		private static string strAutoLodgement;
		private static string strLodgementPrefix;
		private static int intStartLodgementNo;
		private static string strAutoReceipt;
		private static string strReceiptPrefix;
		private static int intStartReceiptNo;
		private static int intPrefixLodgementDigit;
		private static int intPrefixReceiptDigit;
		private static string strPOPServer;
		private static Int16 intPOPPort;
		private static string strSMTPServer;
		private static Int16 intSMTPPort;
		private static string strAttachment;
		private static string strSendMailUsingInternet;
		private static string strSMSProvider;
		private static string strSMSSubscriberID;
		private static string strSMSSubscriberPwd;
		private static string strSMSApiID;
		private static string strSMSUseProxy;
		private static string strSMSProxyAddress;
		private static string strSMSProxyPort;
		private static string strSMSProxyUserName;
		private static string strSMSProxyPassword;
		/// <summary>
		/// Never read from the database. InitializeData sets it to 0 and SetProperty leaves it
		/// there, so after every reload the value is 0 until a caller assigns UserID again.
		/// </summary>
		private static int intUserID;
		private static string strBatchPeriod;
		/// <summary>
		/// Written only by GetBatchPeriod, never by SetProperty or InitializeData. GetBatchPeriod
		/// in turn never writes strBatchPeriod, so the two can hold different readings of the same
		/// column.
		/// </summary>
		private static string strOldBatchPeriod;
		/// <summary>
		/// Practice year bounds from the PeriodsDate row whose YearFlag is 'C'. They are
		/// DateTime.MinValue after InitializeData, and also when SetDateTimeValue cannot convert a
		/// column value.
		/// </summary>
		private static DateTime dtPracticeEnddate;
		private static DateTime dtPracticeStartdate;
		private static string strPracticeName;
		private static int intAddrID;
		private static int intCurrencyID;
		private static string strCurrencyDescription;
		private static string strCurrencySymbol;
		/// <summary>
		/// Not reset by InitializeData. Every SETTINGS row overwrites it, and before the first load
		/// it is null.
		/// </summary>
		private static string strWIPStyle;
		private static string strVATNumber;
		private static string strAutoJobCode;
		private static string strAutoClientCode;
		private static string strCAutoGenFileAsSoleTrader;
		private static string strAutoSupplierCode;
		private static string strAutoStaffCode;
		private static string strAutoAllocate;
		private static string strNetToGross;
		private static int intCClientNoChars;
		private static int intCOfficeNoChars;
		private static int intCPartnerNoChars;
		private static int intCDeptNoChars;
		private static int intCManagerNoChars;
		private static int intCClientPosition;
		private static int intCOfficePosition;
		private static int intCPartnerPosition;
		private static int intCDeptPosition;
		private static int intCManagerPosition;
		private static string strClientSystemDesc;
		private static int intClientSystemNoChars;
		private static int intJJobNoChars;
		private static int intJOfficeNoChars;
		private static int intJPartnerNoChars;
		private static int intJDeptNoChars;
		private static int intJManagerNoChars;
		private static int intJJobPosition;
		private static int intJClientPosition;
		/// <summary>
		/// Loaded from the JClientNoChars column, plural, while the field and its property use the
		/// singular name. InitializeData leaves it unchanged, so between a failed load and the next
		/// good one it holds the earlier value.
		/// </summary>
		private static int intJClientNoChar;
		private static int intJOfficePosition;
		private static int intJPartnerPosition;
		private static int intJDeptPosition;
		private static int intJManagerPosition;
		private static string strJobSystemDesc;
		private static int intJobSystemNoChars;
		private static int intSStaffSurNameNoChars;
		private static int intSStaffForeNameNoChars;
		private static int intSOfficeNoChars;
		private static int intSPartnerNoChars;
		private static int intSDeptNoChars;
		private static int intSManagerNoChars;
		private static int intSStaffSurNamePosition;
		private static int intSStaffForeNamePosition;
		private static int intSOfficePosition;
		private static int intSPartnerPosition;
		private static int intSDeptPosition;
		private static int intSManagerPosition;
		private static string strStaffSystemDesc;
		private static int intStaffSystemNoChars;
		private static int intPSupplierNoChars;
		private static string strSupplierSystemDesc;
		private static int intSupplierSystemNoChars;
		private static string strUseActivity;
		private static string strUseOffice;
		private static string strUseDept;
		private static string strUseManager;
		private static string strUseDefaultJob;
		private static string strHideClosedClients;
		private static string strHideClosedJobs;
		private static string strUseRecJob;
		private static string strDocumentLocation;
		/// <summary>
		/// Set to Application.StartupPath at the start of SetProperty and of GetBatchPeriod, right
		/// after InitializeData has cleared it. It is empty only between those two steps or before
		/// any load.
		/// </summary>
		private static string strAppStartupPath;
		private static string strUseCostCentre;
		private static string strUseQuotes;
		private static string strAutoAddQuoteforNewJobs;
		private static string strPostTimeByJob;
		private static string strOfficeSufficOnJobCode;
		private static string strUseSkype;
		private static string strUsePublishForDocument;
		private static string strActionOnWIPLimitExceeds;
		private static string strActionOnFeesLimitExceeds;
		private static string strActionOnWIPBudgetExceeds;
		private static string strActionOnFeesBudgetExceeds;
		private static string strGenerateRecEntries;
		private static int intAgedDebtPrdNo;
		private static int intAgedCredPrdNo;
		private static int intAgedWIPPrdNo;
		private static int intAgedDebtType;
		private static int intAgedCredType;
		private static int intAgedWIPType;
		private static string strZeroToChar;
		private static string strVATOnPayment;
		private static string strVATOnReceipt;
		private static string strSAPSystem;
		private static string strSAPDataPath;
		/// <summary>
		/// This name, its data path, strAdestTable and the two fields after strAdestDataPath are
		/// not in InitializeData's list. Their getters therefore return null before the first load.
		/// The null-mapping setters further down act only when a caller assigns through the
		/// property.
		/// </summary>
		private static string strAdestSystem;
		private static string strAdestDataPath;
		private static string strIRISSystem;
		private static string strIRISDatabase;
		private static string strIRISServer;
		private static string strCosecSystem;
		private static string strCosecDataPath;
		private static string strPersonalTaxSystem;
		private static string strPersonalTaxDataPath;
		private static string strPersonalTaxReturnPDFPath;
		private static string strCorporationTaxSystem;
		private static string strCorporationTaxDataPath;
		/// <summary>
		/// These database and server names are not reset by InitializeData either. Before the first
		/// load their getters return null. After a load they hold the column text exactly as
		/// SetProperty read it.
		/// </summary>
		private static string strINVUDatabase;
		private static string strINVUServer;
		private static string strXAPLSystem;
		private static string strXAPLDataPath;
		private static string strGarrirelSystem;
		/// <summary>
		/// Each flag is true when its mandatory table counts at least one non-NULL key. For
		/// example, two ClientMandatory rows with a ParentID count 2, which gives true. A failed
		/// count query leaves the false that InitializeData set.
		/// </summary>
		private static bool boolHasClientMandatory;
		private static bool boolHasJobMandatory;
		private static bool boolHasStaffMandatory;
		private static bool boolHasSupplierMandatory;
		/// <summary>
		/// The template format and the eight bill and credit-note template names are not reset by
		/// InitializeData. Each SETTINGS row overwrites all nine, and a NULL column makes a name
		/// empty text.
		/// </summary>
		private static string strTemplateFormat;
		private static string strBillStandWIPTemp;
		private static string strBillStandTemp;
		private static string strBillProfWIPTemp;
		private static string strBillProfTemp;
		private static string strCrNoteStandWIPTemp;
		private static string strCrNoteStandTemp;
		private static string strCrNoteProfWIPTemp;
		private static string strCrNoteProfTemp;
		/// <summary>
		/// Diary working and lunch hours, held as full DateTime values. The defaults put 09:00 and
		/// 17:00 on the date InitializeData ran. Values read from SETTINGS carry whatever date part
		/// the column holds.
		/// </summary>
		private static DateTime dtWorkHrFrom;
		private static DateTime dtWorkHrTo;
		private static DateTime dtLunchHrFrom;
		private static DateTime dtLunchHrTo;
		private static string strAutoInvRecBill;
		private static string strStaffCostCentreTime;
		/// <summary>
		/// Read only when the DecimalAutoInvRecBill column is non-NULL, by converting its text. A
		/// blank but non-NULL value therefore raises FormatException and ends the load at that
		/// point.
		/// </summary>
		private static int intDecimalAutoInvRecBill;
		private static string strDataMining;
		/// <summary>
		/// Timesheet, expense and autosave flags stored as text, with empty initializers.
		/// SetProperty copies the column text as it is, and a NULL becomes empty text.
		/// </summary>
		private static string strPassAllTimeSheet = "";
		private static string strPassAllExpense="";
		private static string strAutoSaveTimeSheet="";
        /// <summary>
        /// Not loaded from the database and not reset by InitializeData. It starts as "No" and
        /// changes only through LockGridSettings.
        /// </summary>
        private static string strLockGridSettings = "No";
        private static string strAdestTable;
        /// <summary>
        /// InitializeData resets both report flags to these same initial values. SetProperty
        /// changes either one only when its column is non-NULL.
        /// </summary>
        private static bool  boolUseStandardReports = false;
        private static bool boolUseUserDefinedReports = true;
        /// <summary>
        /// Outside InitializeData's list. SetProperty assigns it on every row it reaches, so the
        /// initializer's false lasts only until the first load gets that far.
        /// </summary>
        private static bool boolShowWIPWarning = false;
        private static bool boolTSWeekDiaryFormat = false;
        /// <summary>
        /// Alert modes that SetProperty sets to "Ask" when the column is NULL. They start as empty
        /// text, and InitializeData leaves them alone.
        /// </summary>
        private static string strProformaAlert = "";
        private static string strIgnoreWIPAlert = "";
        /// <summary>
        /// Runtime state with no database source. Neither loader reads or writes these two, so they
        /// survive reloads and change only through IsQueryInstance and QueryAnalyzerCnt.
        /// </summary>
        private static bool isQueryInstance = false;
        private static int queryAnalyzerCnt = 0;
        /// <summary>
        /// Timesheet alert settings, plus the drive flag below. InitializeData does not touch them.
        /// SetProperty fills them in try blocks whose catch gives "No" for the alert and the drive
        /// flag, and empty text for frequency and tolerance.
        /// </summary>
        private static string strTSAlert = "";
        private static string strTSFreq = "";
        private static string strTSTolerance = "";
        private static string strAllowDrive = "";
        private static string strWeb = "";
        private static string strSameSequencePurchaseBillCRN;
        private static int intCurrencyGainLossCont;
		/// <summary>
		/// LF connection values, copied verbatim from the LF columns. The initializers make them
		/// empty before the first load, and InitializeData does not reset them.
		/// </summary>
		private static string strLFServer="";
		private static string strLFDatabase="";
		private static string strLFUser="";
		private static string strLFPassword="";
		private static string strLFTable="";
		/// <summary>
		/// Flags whose field initializers InitializeData restates. SetProperty stores the trimmed
		/// column text, or the same default when the column is NULL, so after a load each holds
		/// either that default or the stored text.
		/// </summary>
		private static string strPostProspectWIP="No";
		private static string strShowLinkedClientName="No";
		private static string strAutoSubConAddress="No";
		private static string strDraftBilling="No";
		private static string strReview="No";
		private static string strApprove="No";
		private static string strAutoNumDraftBills="No";
		private static string strAutoAddSubContact="Never";
		private static string strUseAddressLink="No";
		private static string strDeriveWebAddress="Yes";
		private static string strIsPYearAsBase="No";
		private static string strIsPostCodeLastLine="No";
		private static string strUseCommFolders="No";
		private static string strPHolidaySelCountries="";
		private static string strWIPDescNote="";
		private static string strWordWrap="";
		private static string strBankRecExcel="";
		private static string strVATReturnExcel="";
		private static string strAutoSaveClientMMerge="";
		private static string strUseClientMMergeCommPath="";
		private static string strClientMMergeRootPath="";
		/// <summary>
		/// Mail-merge position settings. 0 is both the initializer and the value SetProperty writes
		/// when the column is NULL.
		/// </summary>
		private static int intClientMMergeCodePos=0;
		private static int intClientMMergeNamePos=0;
		private static string strClientMMergeSubFolderPath="";
		private static string strClientMMergeAddDate="";
		private static string strAutoSaveContactMMerge="";
		private static string strUseContactMMergeCommPath="";
		private static string strContactMMergeRootPath="";
		private static int intContactMMergeNamePos=0;
		private static string strContactMMergeSubFolderPath="";
		private static string strContactMMergeAddDate="";
		private static string strAutoSaveProspectMMerge="";
		private static string strUseProspectMMergeCommPath="";
		private static string strProspectMMergeRootPath="";
		private static int intProspectMMergeCodePos=0;
		private static int intProspectMMergeNamePos=0;
		private static string strProspectMMergeSubFolderPath="";
		private static string strProspectMMergeAddDate="";
		private static string strAutoSaveSupplierMMerge="";
		private static string strUseSupplierMMergeCommPath="";
		private static string strSupplierMMergeRootPath="";
		private static int intSupplierMMergeCodePos=0;
		private static int intSupplierMMergeNamePos=0;
		private static string strSupplierMMergeSubFolderPath="";
		private static string strSupplierMMergeAddDate="";
		/// <summary>
		/// Options that InitializeData does not reset. This one, the next and UserCanChangePassword
		/// are copied as plain text. The five fields from strEnhancedLinkedClientFunction to
		/// strDonotCopyAddrJobs go through a check that maps a NULL or blank column to a fixed
		/// default.
		/// </summary>
		private static string strUseBillParagraphDataEntry="";
		private static string strShowBillRTFReadOnly="";
		private static string strUserCanChangePassword="";
		private static string strEnhancedLinkedClientFunction="";
		private static string strKeepContact1InMailMerge="";
		private static string strAutoRecovery="";
		private static string strDeletedFeesLog="";
		private static string strDonotCopyAddrJobs="";
		private static string strDefaultOutlayJob="";
		private static string strDonotCreateClientMMergeFolder="";
		private static string strDonotCreateContactMMergeFolder="";
		private static string strDonotCreateProspectMMergeFolder="";
		private static string strDonotCreateSupplierMMergeFolder="";
		/// <summary>
		/// Every member is static, so an instance carries no state and creating one has no effect
		/// on the shared settings.
		/// </summary>
		public RelateSettings()
		{
		}

		/// <summary>
		/// Restores defaults before a reload. Fields not listed here, such as WIPStyle, the
		/// template names and OldBatchPeriod, keep whatever they held before.
		/// </summary>
		public static void InitializeData()
		{
			// SetProperty assigns a fresh connection right after this call returns. The null here
			// is seen only by code that reads Connection when InitializeData is called on its own.
			sqlConn = null;
			// The default working day is 09:00 to 17:00 on today's date. The lunch times use
			// 0001-01-01 to mean "not set".
			dtWorkHrFrom = new DateTime( DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, 9, 0, 0 );
			dtWorkHrTo = new DateTime( DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, 17, 0, 0 );
			dtLunchHrFrom = new DateTime( 1, 1, 1 );
			dtLunchHrTo = new DateTime( 1, 1, 1 );
			// Control and leave ids return to 0. The guarded reads in SetProperty fall back to the
			// same 0, so a failed read and a value never set look alike to readers.
			intProdWIPCont = 0;
			intNonProdWIPCont = 0;
			intBillRaisedCont = 0;
			intProfitLossCont = 0;
			intLossCont = 0;
			intWriteOffCont = 0;
			intWIPJournalCont = 0;
			intAccruedCont = 0;
			intWIPBilledCont = 0;
			intOutlayCont = 0;
			intFeesLedgerCont = 0;
			intFeesLedgerDiscCont = 0;
			intVATCont = 0;
			intDebtorsCont = 0;
			intProformaVATCont = 0;
			intPurchLedgCont = 0;
			intPurchDiscountCont = 0;
			intNominalOutlayCont = 0;
			intTimeOffOTCont = 0;
			intHolidayCont = 0;
			intStudyLeaveCont = 0;
			intExamLeaveCont = 0;
			intPHolidayCont = 0;
			strUDLeave1Desc = "";
			intUDLeave1Cont = 0;
			strUDLeave2Desc = "";
			intUDLeave2Cont = 0;
			strUDLeave3Desc = "";
			intUDLeave3Cont = 0;
			strUDLeave4Desc = "";
			intUDLeave4Cont = 0;
			strUDLeave5Desc = "";
			intUDLeave5Cont = 0;
			strRegnType = "";
			intNominalAccrualControl = 0;
			intNominalPrepaymentControl = 0;
			intNominalBadDebtsControl = 0;
			intClientBankAcAssetControl = 0;
			intClientBankAcLiabilityControl = 0;
			intCloseWIPPLControl = 0;
			intCloseWIPBSControl = 0;
			intDefaultBankAccount = 0;
			intRetainedProfitAccount = 0;
			intDefaultCCID = 0;
			intSuspenseCCID = 0;
			// The text flags that follow use "Yes", "No" and a few other words. SetProperty
			// overwrites most of them with the raw column text. The defaults here remain only when
			// the load stops before the column, or for the reads that test for NULL first.
			strEnforceTSReview = "No";
			strShowTenClients = "No";
			strDefaultActivityCode = "";
			strDefaultOutlayJob="";
			strDonotCreateClientMMergeFolder="";
			strDonotCreateContactMMergeFolder="";
			strDonotCreateProspectMMergeFolder="";
			strDonotCreateSupplierMMergeFolder="";
			strWIPTrType = "";
			dblWIPMinutes = 0;
			dblWIPHours = 0;
			dblWIPHours1 = 0;
			dblWIPHours2 = 0;
			dblWIPHours3 = 0;
			dblWIPHours4 = 0;
			dblWIPHours5 = 0;
			dblWIPHours6 = 0;
			dblWIPHours7 = 0;
			strRndOffTSAmt = "No";
			strSetDefNonChTimeValueToZero = "No";
			strSInvPrefix = "";
			strPInvPrefix = "";
			strIndExpPrefix = "";
			intStartIndExpNo = 0;
			strAutoInvoice = "No";
			strBuildLodgAmt = "No";
			strAutoLodgement = "No";
			strLodgementPrefix = "";
			intStartLodgementNo = 0;
			strAutoReceipt = "No";
			strReceiptPrefix = "";
			intStartReceiptNo = 0;
			intPrefixLodgementDigit = 0;
			intPrefixReceiptDigit = 0;
			strPOPServer = "";
			intPOPPort = 0;
			strSMTPServer = "";
			intSMTPPort = 0;
			strAttachment = "";
			strSendMailUsingInternet = "";
			strSMSProvider = "";
			strSMSSubscriberID = "";
			strSMSSubscriberPwd = "";
			strSMSApiID = "";			
			strSMSUseProxy = "";
			strSMSProxyAddress = "";
			strSMSProxyPort = "";
			strSMSProxyUserName = "";
			strSMSProxyPassword = "";
			intUserID = 0;
			strBatchPeriod = "";
			// Convert.ToDateTime(null) returns DateTime.MinValue, so an unloaded practice year
			// reads as 0001-01-01.
			dtPracticeEnddate = Convert.ToDateTime(null);
			dtPracticeStartdate = Convert.ToDateTime(null);
			strPracticeName = "";
			intCurrencyID = 0;
			intAddrID = 0;
			strCurrencyDescription = "";
			strCurrencySymbol = "";
			strVATNumber = "";
			strAutoJobCode = "";
			strAutoClientCode = "";
			strCAutoGenFileAsSoleTrader = "";
			strAutoStaffCode = "";
			strAutoSupplierCode = "";
			strNetToGross = "";
			strAutoAllocate = "";
			// Client code layout, one char count and one position per part. They stay 0 here
			// because SetProperty reads them with no fallback, so a completed load always replaces
			// them.
			intCClientNoChars = 0;
			intCOfficeNoChars = 0;
			intCPartnerNoChars = 0;
			intCDeptNoChars = 0;
			intCManagerNoChars = 0;
			intCClientPosition = 0;
			intCOfficePosition = 0;
			intCPartnerPosition = 0;
			intCDeptPosition = 0;
			intCManagerPosition = 0;
			strClientSystemDesc = "";
			intClientSystemNoChars = 0;
			intJJobNoChars = 0;
			intJOfficeNoChars= 0;
			intJPartnerNoChars = 0;
			intJDeptNoChars = 0;
			intJManagerNoChars = 0;
			intJJobPosition = 0;
			intJClientPosition = 0;
			// The job department char count is reset twice. JClientNoChar is not reset here and
			// keeps its previous value.
			intJDeptNoChars = 0;
			intJOfficePosition = 0;
			intJPartnerPosition = 0;
			intJDeptPosition = 0;
			intJManagerPosition = 0;
			strJobSystemDesc = "";
			intJobSystemNoChars = 0;
			intSStaffSurNameNoChars = 0;
			intSStaffForeNameNoChars = 0;
			intSOfficeNoChars = 0;
			intSPartnerNoChars = 0;
			intSDeptNoChars = 0;
			intSManagerNoChars = 0;
			intSStaffSurNamePosition = 0;
			intSStaffForeNamePosition = 0;
			intSOfficePosition = 0;
			intSPartnerPosition = 0;
			intSDeptPosition = 0;
			intSManagerPosition = 0;
			strStaffSystemDesc = "";
			intStaffSystemNoChars = 0;
			intPSupplierNoChars = 0;
			strSupplierSystemDesc = "";
			intSupplierSystemNoChars = 0;
			// Unlike most flags, the Use* options default to "Yes". A few lines below,
			// UseDefaultJob defaults to "On Request".
			strUseActivity = "Yes";
			strUseOffice = "Yes";
			strUseDept = "Yes";
			strUseManager = "Yes";
			strUseRecJob = "Yes";
			strUseCostCentre = "Yes";
			strUseQuotes = "No";
			strAutoAddQuoteforNewJobs = "No";
			strPostTimeByJob = "No";
			strOfficeSufficOnJobCode = "No";
			strUseSkype = "No";
			strUsePublishForDocument = "No";
			strUseDefaultJob = "On Request";
			// The four limit and budget actions default to "Warn", and recurring-entry generation
			// defaults to "Ask". SetProperty copies the column text over all five with no check
			// against a list of values.
			strActionOnWIPLimitExceeds = "Warn";
			strActionOnFeesLimitExceeds = "Warn";
			strActionOnWIPBudgetExceeds = "Warn";
			strActionOnFeesBudgetExceeds = "Warn";
			strGenerateRecEntries = "Ask";
			strHideClosedClients = "No";
			strHideClosedJobs = "No";
			// Ageing falls back to 6 periods when the settings do not override it.
			intAgedDebtPrdNo = 6;
			intAgedCredPrdNo = 6;
			intAgedWIPPrdNo = 6;
			intAgedDebtType = 0;
			intAgedCredType = 0;
			intAgedWIPType = 0;
			// "<Default>" is the text ZeroToChar returns until SETTINGS supplies a value. A NULL
			// column later replaces it with empty text.
			strZeroToChar = "<Default>";
			strDocumentLocation = "";
			strAppStartupPath = "";
			strVATOnPayment = "No";
			strVATOnReceipt = "No";
			// The integration names reset here go back to "None" and their paths to empty text.
			// Several other integration fields are not in this list and keep their earlier values.
			strIRISSystem = "None";
			strSAPSystem = "None";
			strSAPDataPath = "";
			strCosecSystem = "None";
			strCosecDataPath = "";			
			strPersonalTaxSystem = "None";
			strPersonalTaxDataPath = "";
			strPersonalTaxReturnPDFPath = "";
			strCorporationTaxSystem = "None";
			strCorporationTaxDataPath = "";
			// The mandatory flags are cleared through their properties, whose setters only assign
			// the fields.
			HasClientMandatory = false;
			HasJobMandatory = false;
			HasStaffMandatory = false;
			HasSupplierMandatory = false;
			strDataMining = "";
			strAutoInvRecBill = "No";
			strStaffCostCentreTime = "No";
			intDecimalAutoInvRecBill = 0;
			strPassAllTimeSheet = "";
			strPassAllExpense = "";
			strAutoSaveTimeSheet = "";
            // These two restate the field initializers, so a reload starts with standard reports
            // off and user-defined reports on.
            boolUseStandardReports = false;
            boolUseUserDefinedReports = true; 
			strWeb = "";
			strSameSequencePurchaseBillCRN = "";
			strPostProspectWIP = "No";
			strShowLinkedClientName = "No";
			strAutoSubConAddress = "No";
			strDraftBilling = "No";
			strReview = "No";
			strApprove = "No";
			strAutoNumDraftBills = "No";
			strAutoAddSubContact = "Never";
			strUseAddressLink = "No";
			strDeriveWebAddress = "Yes";
			strIsPYearAsBase = "No";
			strIsPostCodeLastLine = "No";
			strUseCommFolders = "No";
			strPHolidaySelCountries = "";
			intCurrencyGainLossCont = 0;
			strWIPDescNote = "";
			strWordWrap = "";
			strBankRecExcel = "";
			strVATReturnExcel = "";
			// Mail-merge folder options for clients, contacts, prospects and suppliers. Contacts
			// have a name position but no code position.
			strAutoSaveClientMMerge = "";
			strUseClientMMergeCommPath = "";
			strClientMMergeRootPath = "";
			intClientMMergeCodePos = 0;
			intClientMMergeNamePos = 0;
			strClientMMergeSubFolderPath = "";
			strClientMMergeAddDate = "";
			strAutoSaveContactMMerge = "";
			strUseContactMMergeCommPath = "";
			strContactMMergeRootPath = "";
			intContactMMergeNamePos = 0;
			strContactMMergeSubFolderPath = "";
			strContactMMergeAddDate = "";
			strAutoSaveProspectMMerge = "";
			strUseProspectMMergeCommPath = "";
			strProspectMMergeRootPath = "";
			intProspectMMergeCodePos = 0;
			intProspectMMergeNamePos = 0;
			strProspectMMergeSubFolderPath = "";
			strProspectMMergeAddDate = "";
			strAutoSaveSupplierMMerge = "";
			strUseSupplierMMergeCommPath = "";
			strSupplierMMergeRootPath = "";
			intSupplierMMergeCodePos = 0;
			intSupplierMMergeNamePos = 0;
			strSupplierMMergeSubFolderPath = "";
			strSupplierMMergeAddDate = "";
		}

		/// <summary>
		/// Set by GetDiarySelection. The setter also lets a caller replace the text directly,
		/// without running the lookup.
		/// </summary>
		public static string LogonStaffDiarySelection
		{
			get
			{
				return strLogonStaffDiarySelection;
			}
			set
			{
				strLogonStaffDiarySelection = value;
			}
		}

		public static string OtherStaffDiarySelection
		{
			get
			{
				return strOtherStaffDiarySelection;
			}
			set
			{
				strOtherStaffDiarySelection = value;
			}
		}

		/// <summary>
		/// Exposes whichever connection SetProperty or GetBatchPeriod created last. It is null
		/// after InitializeData, and after a completed SetProperty it refers to a disposed object.
		/// </summary>
		public static SqlConnection Connection
		{
			get
			{
				return sqlConn;
			}
			set
			{
				sqlConn = value;
			}
		}

		/// <summary>
		/// A caller can clear this through the setter before calling SetProperty. Loads never clear
		/// it, so a non-empty value afterwards then comes from that run.
		/// </summary>
		public static string ErrorMsg
		{
			get
			{
				return strErrMsg;
			}
			set
			{
				strErrMsg = value;
			}
		}
		public static int ProdWIPControl
		{
			get
			{
				return intProdWIPCont;
			}
			set
			{
				intProdWIPCont = value;
			}
		}
		public static int NonProdWIPControl
		{
			get
			{
				return intNonProdWIPCont;
			}
			set
			{
				intNonProdWIPCont = value;
			}
		}

		public static int BillRaisedControl
		{
			get
			{
				return intBillRaisedCont;
			}
			set
			{
				intBillRaisedCont = value;
			}
		}

		public static int ProfitLossControl
		{
			get
			{
				return intProfitLossCont;
			}
			set
			{
				intProfitLossCont = value;
			}
		}

		/// <summary>
		/// ProfitControl and ProfitLossControl read and write the same field, intProfitLossCont,
		/// which is loaded from ProfitLossCont. Setting either one changes both, while LossControl
		/// has its own field.
		/// </summary>
		public static int ProfitControl
		{
			get
			{
				return intProfitLossCont;
			}
			set
			{
				intProfitLossCont = value;
			}
		}

		public static int LossControl
		{
			get
			{
				return intLossCont;
			}
			set
			{
				intLossCont = value;
			}
		}
		public static int WriteOffControl
		{
			get
			{
				return intWriteOffCont;
			}
			set
			{
				intWriteOffCont = value;
			}
		}
		public static int WIPJournalControl
		{
			get
			{
				return intWIPJournalCont;
			}
			set
			{
				intWIPJournalCont = value;
			}
		}
		public static int AccruedControl
		{
			get
			{
				return intAccruedCont;
			}
			set
			{
				intAccruedCont = value;
			}
		}		

		public static int WIPBilledControl
		{
			get
			{
				return intWIPBilledCont;
			}
			set
			{
				intWIPBilledCont = value;
			}
		}

		public static int OutlayControl
		{
			get
			{
				return intOutlayCont;
			}
			set
			{
				intOutlayCont = value;
			}
		}

		public static int FeesLedgerControl
		{
			get
			{
				return intFeesLedgerCont;
			}
			set
			{
				intFeesLedgerCont = value;
			}
		}

		public static int FeesLedgerDiscControl
		{
			get
			{
				return intFeesLedgerDiscCont;
			}
			set
			{
				intFeesLedgerDiscCont = value;
			}
		}

		public static int VATControl
		{
			get
			{
				return intVATCont;
			}
			set
			{
				intVATCont = value;
			}
		}

		public static int DebtorsControl
		{
			get
			{
				return intDebtorsCont;
			}
			set
			{
				intDebtorsCont = value;
			}
		}

		public static int ProformaVATControl
		{
			get
			{
				return intProformaVATCont;
			}
			set
			{
				intProformaVATCont = value;
			}
		}

		public static int PurchaseLedgControl
		{
			get
			{
				return intPurchLedgCont;
			}
			set
			{
				intPurchLedgCont = value;
			}
		}

		public static int PurchaseDicountControl
		{
			get
			{
				return intPurchDiscountCont;
			}
			set
			{
				intPurchDiscountCont = value;
			}
		}

		public static int NominalOutlayControl
		{
			get
			{
				return intNominalOutlayCont;
			}
			set
			{
				intNominalOutlayCont = value;
			}
		}
		public static int TimeOffOTCont
		{
			get
			{
				return intTimeOffOTCont;
			}
			set
			{
				intTimeOffOTCont = value;
			}
		}

		public static int HolidayCont
		{
			get
			{
				return intHolidayCont;
			}
			set
			{
				intHolidayCont = value;
			}
		}

		public static int StudyLeaveCont
		{
			get
			{
				return intStudyLeaveCont;
			}
			set
			{
				intStudyLeaveCont = value;
			}
		}

		public static int ExamLeaveCont
		{
			get
			{
				return intExamLeaveCont;
			}
			set
			{
				intExamLeaveCont = value;
			}
		}

		public static int PHolidayCont
		{
			get
			{
				return intPHolidayCont;
			}
			set
			{
				intPHolidayCont = value;
			}
		}

		public static string UDLeave1Desc
		{
			get
			{
				return strUDLeave1Desc;
			}
			set
			{
				strUDLeave1Desc = value;
			}
		}

		public static int UDLeave1Cont
		{
			get
			{
				return intUDLeave1Cont;
			}
			set
			{
				intUDLeave1Cont = value;
			}
		}

		public static string UDLeave2Desc
		{
			get
			{
				return strUDLeave2Desc;
			}
			set
			{
				strUDLeave2Desc = value;
			}
		}

		public static int UDLeave2Cont
		{
			get
			{
				return intUDLeave2Cont;
			}
			set
			{
				intUDLeave2Cont = value;
			}
		}

		public static string UDLeave3Desc
		{
			get
			{
				return strUDLeave3Desc;
			}
			set
			{
				strUDLeave3Desc = value;
			}
		}

		public static int UDLeave3Cont
		{
			get
			{
				return intUDLeave3Cont;
			}
			set
			{
				intUDLeave3Cont = value;
			}
		}

		public static string UDLeave4Desc
		{
			get
			{
				return strUDLeave4Desc;
			}
			set
			{
				strUDLeave4Desc = value;
			}
		}

		public static int UDLeave4Cont
		{
			get
			{
				return intUDLeave4Cont;
			}
			set
			{
				intUDLeave4Cont = value;
			}
		}

		public static string UDLeave5Desc
		{
			get
			{
				return strUDLeave5Desc;
			}
			set
			{
				strUDLeave5Desc = value;
			}
		}

		public static int UDLeave5Cont
		{
			get
			{
				return intUDLeave5Cont;
			}
			set
			{
				intUDLeave5Cont = value;
			}
		}

		public static int NominalAccrualControl
		{
			get
			{
				return intNominalAccrualControl;
			}
			set
			{
				intNominalAccrualControl = value;
			}
		}

		public static int NominalPrepaymentControl
		{
			get
			{
				return intNominalPrepaymentControl;
			}
			set
			{
				intNominalPrepaymentControl = value;
			}
		}

		public static int NominalBadDebtsControl
		{
			get
			{
				return intNominalBadDebtsControl;
			}
			set
			{
				intNominalBadDebtsControl = value;
			}
		}

		public static int ClientBankAcAssetControl
		{
			get
			{
				return intClientBankAcAssetControl;
			}
			set
			{
				intClientBankAcAssetControl = value;
			}
		}

		public static int ClientBankAcLiabilityControl
		{
			get
			{
				return intClientBankAcLiabilityControl;
			}
			set
			{
				intClientBankAcLiabilityControl = value;
			}
		}

		public static int CloseWIPPLControl
		{
			get
			{
				return intCloseWIPPLControl;
			}
			set
			{
				intCloseWIPPLControl = value;
			}
		}

		public static int CloseWIPBSControl
		{
			get
			{
				return intCloseWIPBSControl;
			}
			set
			{
				intCloseWIPBSControl = value;
			}
		}

		/// <summary>
		/// DefaultBankAccount is loaded from the NominalBankCont column and RetainedProfitAccount
		/// from RetProfCont. Both keep 0 when their read falls into its empty catch.
		/// </summary>
		public static int DefaultBankAccount
		{
			get
			{
				return intDefaultBankAccount;
			}
			set
			{
				intDefaultBankAccount = value;
			}
		}
		
		public static int RetainedProfitAccount 
		{
			get
			{
				return intRetainedProfitAccount;
			}
			set
			{
				intRetainedProfitAccount = value;
			}
		}

		/// <summary>
		/// DefaultCostCentreID comes from the CostCentreID column and SuspenseCostCentreID from
		/// SuspenseCCID. Both use empty catches that leave 0 in place.
		/// </summary>
		public static int DefaultCostCentreID 
		{
			get
			{
				return intDefaultCCID;
			}
			set
			{
				intDefaultCCID = value;
			}
		}

		public static int SuspenseCostCentreID 
		{
			get
			{
				return intSuspenseCCID;
			}
			set
			{
				intSuspenseCCID = value;
			}
		}
		
		public static string EnforceTSReview
		{
			get
			{
				return strEnforceTSReview;
			}
			set
			{
				strEnforceTSReview = value;
			}
		}
		
		public static string ShowTenClients
		{
			get
			{
				return strShowTenClients;
			}
			set
			{
				strShowTenClients = value;
			}
		}

		public static string DefaultActivityCode
		{
			get
			{
				return strDefaultActivityCode;
			}
			set
			{
				strDefaultActivityCode = value;
			}
		}

		public static string DefaultOutlayJob
		{
			get
			{
				return strDefaultOutlayJob;
			}
			set
			{
				strDefaultOutlayJob = value;
			}
		}

		/// <summary>
		/// Holds the raw WIPTrType text. SetProperty neither trims it nor checks it against any set
		/// of values.
		/// </summary>
		public static string TimeUnitType
		{
			get
			{
				return strWIPTrType;
			}
			set
			{
				strWIPTrType = value;
			}
		}

		/// <summary>
		/// MinutesPerTimeUnit and the accountable-unit properties are doubles parsed from column
		/// text. Each is 0 when parsing fails.
		/// </summary>
		public static double MinutesPerTimeUnit
		{
			get
			{
				return dblWIPMinutes;
			}
			set
			{
				dblWIPMinutes = value;
			}
		}

		public static double AccountableUnits
		{
			get
			{
				return dblWIPHours;
			}
			set
			{
				dblWIPHours = value;
			}
		}

		public static double MondayAccountableUnits
		{
			get
			{
				return dblWIPHours1;
			}
			set
			{
				dblWIPHours1 = value;
			}
		}

		public static double TuesdayAccountableUnits
		{
			get
			{
				return dblWIPHours2;
			}
			set
			{
				dblWIPHours2 = value;
			}
		}
		
		public static double WednesdayAccountableUnits
		{
			get
			{
				return dblWIPHours3;
			}
			set
			{
				dblWIPHours3 = value;
			}
		}

		public static double ThursdayAccountableUnits
		{
			get
			{
				return dblWIPHours4;
			}
			set
			{
				dblWIPHours4 = value;
			}
		}
		
		public static double FridayAccountableUnits
		{
			get
			{
				return dblWIPHours5;
			}
			set
			{
				dblWIPHours5 = value;
			}
		}

		public static double SaturdayAccountableUnits
		{
			get
			{
				return dblWIPHours6;
			}
			set
			{
				dblWIPHours6 = value;
			}
		}
	
		public static double SundayAccountableUnits
		{
			get
			{
				return dblWIPHours7;
			}
			set
			{
				dblWIPHours7 = value;
			}
		}

		public static string RoundOffTSAmt
		{
			get
			{
				return strRndOffTSAmt;
			}
			set
			{
				strRndOffTSAmt = value;
			}
		}

		public static string SetDefNonChTimeValueToZero
		{
			get
			{
				return strSetDefNonChTimeValueToZero;
			}
			set
			{
				strSetDefNonChTimeValueToZero = value;
			}
		}

		/// <summary>
		/// StandBillPrefix maps to the SInvPrefix column and ProfBillPrefix to PInvPrefix. Both are
		/// copied as plain text, so a NULL gives empty text.
		/// </summary>
		public static string StandBillPrefix
		{
			get
			{
				return strSInvPrefix;
			}
			set
			{
				strSInvPrefix = value;
			}
		}

		public static string ProfBillPrefix
		{
			get
			{
				return strPInvPrefix;
			}
			set
			{
				strPInvPrefix = value;
			}
		}

		public static string IndExpPrefix
		{
			get
			{
				return strIndExpPrefix;
			}
			set
			{
				strIndExpPrefix = value;
			}
		}

		public static int StartIndExpNo
		{
			get
			{
				return intStartIndExpNo;
			}
			set
			{
				intStartIndExpNo = value;
			}
		}

		public static string BuildLodgAmt
		{
			get
			{
				return strBuildLodgAmt;
			}
			set
			{
				strBuildLodgAmt = value;
			}
		}

		public static string AutoInvoice
		{
			get
			{
				return strAutoInvoice;
			}
			set
			{
				strAutoInvoice = value;
			}
		}

		public static string AutoLodgement
		{
			get
			{
				return strAutoLodgement;
			}
			set
			{
				strAutoLodgement = value;
			}
		}

		public static string LodgementPrefix
		{
			get
			{
				return strLodgementPrefix;
			}
			set
			{
				strLodgementPrefix = value;
			}
		}

		public static int StartLodgementNo
		{
			get
			{
				return intStartLodgementNo;
			}
			set
			{
				intStartLodgementNo = value;
			}
		}

		public static string AutoReceipt
		{
			get
			{
				return strAutoReceipt;
			}
			set
			{
				strAutoReceipt = value;
			}
		}

		public static string ReceiptPrefix
		{
			get
			{
				return strReceiptPrefix;
			}
			set
			{
				strReceiptPrefix = value;
			}
		}

		public static int StartReceiptNo
		{
			get
			{
				return intStartReceiptNo;
			}
			set
			{
				intStartReceiptNo = value;
			}
		}

		public static int PrefixLodgementDigit
		{
			get
			{
				return intPrefixLodgementDigit;
			}
			set
			{
				intPrefixLodgementDigit = value;
			}
		}

		public static int PrefixReceiptDigit
		{
			get
			{
				return intPrefixReceiptDigit;
			}
			set
			{
				intPrefixReceiptDigit = value;
			}
		}

		public static string POPServer
		{
			get
			{
				return strPOPServer;
			}
			set
			{
				strPOPServer = value;
			}
		}

		public static Int16 POPPort
		{
			get
			{
				return intPOPPort;
			}
			set
			{
				intPOPPort = value;
			}
		}

		public static string SMTPServer
		{
			get
			{
				return strSMTPServer;
			}
			set
			{
				strSMTPServer = value;
			}
		}

		public static Int16 SMTPPort
		{
			get
			{
				return intSMTPPort;
			}
			set
			{
				intSMTPPort = value;
			}
		}

		public static string AttachmentStore
		{
			get
			{
				return strAttachment;
			}
			set
			{
				strAttachment = value;
			}
		}

		/// <summary>
		/// SendMailUsingInternet and the SMS values are plain text copied from SETTINGS through
		/// their setters. A NULL column gives empty text, including for the password values.
		/// </summary>
		public static string SendMailUsingInternet
		{
			get
			{
				return strSendMailUsingInternet;
			}
			set
			{
				strSendMailUsingInternet = value;
			}
		}

		public static string SMSProvider
		{
			get
			{
				return strSMSProvider;
			}
			set
			{
				strSMSProvider = value;
			}
		}

		public static string SMSSubscriberID
		{
			get
			{
				return strSMSSubscriberID;
			}
			set
			{
				strSMSSubscriberID = value;
			}
		}

		public static string SMSSubscriberPwd
		{
			get
			{
				return strSMSSubscriberPwd;
			}
			set
			{
				strSMSSubscriberPwd = value;
			}
		}

		public static string SMSApiID
		{
			get
			{
				return strSMSApiID;
			}
			set
			{
				strSMSApiID = value;
			}
		}

		public static string SMSUseProxy
		{
			get
			{
				return strSMSUseProxy;
			}
			set
			{
				strSMSUseProxy = value;
			}
		}

		public static string SMSProxyAddress
		{
			get
			{
				return strSMSProxyAddress;
			}
			set
			{
				strSMSProxyAddress = value;
			}
		}

		public static string SMSProxyPort
		{
			get
			{
				return strSMSProxyPort;
			}
			set
			{
				strSMSProxyPort = value;
			}
		}

		public static string SMSProxyUserName
		{
			get
			{
				return strSMSProxyUserName;
			}
			set
			{
				strSMSProxyUserName = value;
			}
		}

		public static string SMSProxyPassword
		{
			get
			{
				return strSMSProxyPassword;
			}
			set
			{
				strSMSProxyPassword = value;
			}
		}

		/// <summary>
		/// No loader assigns this. It holds only what a caller set after the last InitializeData,
		/// which resets it to 0.
		/// </summary>
		public static int UserID
		{
			get
			{
				return intUserID;
			}
			set
			{
				intUserID = value;
			}
		}

		/// <summary>
		/// The column text as SetProperty last read it. GetBatchPeriod reads the same column into
		/// OldBatchPeriod and leaves this value alone.
		/// </summary>
		public static string BatchPeriod
		{
			get
			{
				return strBatchPeriod;
			}
			set
			{
				strBatchPeriod = value;
			}
		}

		public static string OldBatchPeriod
		{
			get
			{
				return strOldBatchPeriod;
			}
			set
			{
				strOldBatchPeriod = value;
			}
		}

		/// <summary>
		/// DateTime.MinValue here means the PeriodsDate query found no current-year row, failed, or
		/// was never reached.
		/// </summary>
		public static DateTime PracticeYearStart
		{
			get
			{
				return dtPracticeStartdate;
			}
			set
			{
				dtPracticeStartdate = value;
			}
		}

		public static DateTime PracticeYearEnd
		{
			get
			{
				return dtPracticeEnddate;
			}
			set
			{
				dtPracticeEnddate = value;
			}
		}
		
		public static string PracticeName
		{
			get
			{
				return strPracticeName;
			}
			set
			{
				strPracticeName = value;
			}
		}

		/// <summary>
		/// Loaded from the AddrID1 column with a raw conversion, so a NULL there stops SetProperty.
		/// </summary>
		public static int PracticeAddrID
		{
			get
			{
				return intAddrID;
			}
			set
			{
				intAddrID = value;
			}
		}

		public static string PracticeVATNumber
		{
			get
			{
				return strVATNumber;
			}
			set
			{
				strVATNumber = value;
			}
		}

		/// <summary>
		/// Read from SETTINGS. It drives the Currency symbol query in SetProperty and every read of
		/// CurrencyDescription. Changing it through the setter affects the next description read
		/// but not CurrencySymbol.
		/// </summary>
		public static int CurrencyID
		{
			get
			{
				return intCurrencyID;
			}
			set
			{
				intCurrencyID = value;
			}
		}
		/// <summary>
		/// The getter queries the description from the database on every read using CurrencyID, and
		/// it overwrites any value set through the setter.
		/// </summary>
		public static string CurrencyDescription
		{
			get
			{				
				strCurrencyDescription = GetCurrencyDescription(intCurrencyID);
				return strCurrencyDescription;
			}
			set
			{
				strCurrencyDescription = value;
			}
		}
		/// <summary>
		/// Starts as the SETTINGS CurrencySymbol text. When Registration reports multi-currency and
		/// a Currency row matches CurrencyID, that row's symbol replaces it. With no match, the
		/// SETTINGS value stays.
		/// </summary>
		public static string CurrencySymbol
		{
			get
			{
				return strCurrencySymbol;
			}
			set
			{
				strCurrencySymbol = value;
			}
		}
		
		public static string WIPStyle
		{
			get
			{
				return strWIPStyle;
			}
			set
			{
				strWIPStyle = value;
			}
		}

		public static string AutoJobCode
		{
			get
			{
				return strAutoJobCode;
			}
			set
			{
				strAutoJobCode = value;
			}
		}

		public static string AutoClientCode
		{
			get
			{
				return strAutoClientCode;
			}
			set
			{
				strAutoClientCode = value;
			}
		}
		public static string CAutoGenFileAsSoleTrader
		{
			get
			{
				return strCAutoGenFileAsSoleTrader;
			}
			set
			{
				strCAutoGenFileAsSoleTrader = value;
			}
		}
		public static string AutoSupplierCode
		{
			get
			{
				return strAutoSupplierCode;
			}
			set
			{
				strAutoSupplierCode = value;
			}
		}

		public static string AutoStaffCode
		{
			get
			{
				return strAutoStaffCode;
			}
			set
			{
				strAutoStaffCode = value;
			}
		}

		public static string AutoAllocate
		{
			get
			{
				return strAutoAllocate;
			}
			set
			{
				strAutoAllocate = value;
			}
		}

		public static string NetToGross 
		{
			get
			{
				return strNetToGross;
			}
			set
			{
				strNetToGross = value;
			}
		}

		/// <summary>
		/// Client code layout. For each part, NoChars is a character count and Position a number.
		/// All are read with no fallback, so a NULL in any of them raises an exception that stops
		/// SetProperty and reaches the caller.
		/// </summary>
		public static int ClientNoChars 
		{
			get
			{
				return intCClientNoChars;
			}
			set
			{
				intCClientNoChars = value;
			}
		}
		public static int ClientOfficeNoChars 
		{
			get
			{
				return intCOfficeNoChars;
			}
			set
			{
				intCOfficeNoChars = value;
			}
		}
		public static int ClientPartnerNoChars 
		{
			get
			{
				return intCPartnerNoChars;
			}
			set
			{
				intCPartnerNoChars = value;
			}
		}
		public static int ClientDepartmentNoChars 
		{
			get
			{
				return intCDeptNoChars;
			}
			set
			{
				intCDeptNoChars = value;
			}
		}
		public static int ClientManagerNoChars 
		{
			get
			{
				return intCManagerNoChars;
			}
			set
			{
				intCManagerNoChars = value;
			}
		}

		public static int ClientPosition 
		{
			get
			{
				return intCClientPosition;
			}
			set
			{
				intCClientPosition = value;
			}
		}
		public static int ClientOfficePosition 
		{
			get
			{
				return intCOfficePosition;
			}
			set
			{
				intCOfficePosition = value;
			}
		}
		public static int ClientPartnerPosition 
		{
			get
			{
				return intCPartnerPosition;
			}
			set
			{
				intCPartnerPosition = value;
			}
		}
		public static int ClientDepartmentPosition 
		{
			get
			{
				return intCDeptPosition;
			}
			set
			{
				intCDeptPosition = value;
			}
		}
		public static int ClientManagerPosition 
		{
			get
			{
				return intCManagerPosition;
			}
			set
			{
				intCManagerPosition = value;
			}
		}

		public static int ClientSystemNoChars 
		{
			get
			{
				return intClientSystemNoChars;
			}
			set
			{
				intClientSystemNoChars = value;
			}
		}
		public static string ClientSystemDesc 
		{
			get
			{
				return strClientSystemDesc;
			}
			set
			{
				strClientSystemDesc = value;
			}
		}

		/// <summary>
		/// Job code layout, loaded the same way as the client layout. The client part of a job code
		/// has its own JClientPosition and JClientNoChar.
		/// </summary>
		public static int JobNoChars 
		{
			get
			{
				return intJJobNoChars;
			}
			set
			{
				intJJobNoChars = value;
			}
		}
		public static int JobOfficeNoChars 
		{
			get
			{
				return intJOfficeNoChars;
			}
			set
			{
				intJOfficeNoChars = value;
			}
		}
		public static int JobPartnerNoChars 
		{
			get
			{
				return intJPartnerNoChars;
			}
			set
			{
				intJPartnerNoChars = value;
			}
		}
		public static int JobDepartmentNoChars 
		{
			get
			{
				return intJDeptNoChars;
			}
			set
			{
				intJDeptNoChars = value;
			}
		}
		public static int JobManagerNoChars 
		{
			get
			{
				return intJManagerNoChars;
			}
			set
			{
				intJManagerNoChars = value;
			}
		}

		public static int JClientPosition
		{
			get
			{
				return intJClientPosition;
			}
			set
			{
				intJClientPosition = value;
			}
		}

		public static int JClientNoChar
		{
			get
			{
				return intJClientNoChar;
			}
			set
			{
				intJClientNoChar = value;
			}
		}
		public static int JobPosition 
		{
			get
			{
				return intJJobPosition;
			}
			set
			{
				intJJobPosition = value;
			}
		}
		public static int JobOfficePosition 
		{
			get
			{
				return intJOfficePosition;
			}
			set
			{
				intJOfficePosition = value;
			}
		}
		public static int JobPartnerPosition 
		{
			get
			{
				return intJPartnerPosition;
			}
			set
			{
				intJPartnerPosition = value;
			}
		}
		public static int JobDepartmentPosition 
		{
			get
			{
				return intJDeptPosition;
			}
			set
			{
				intJDeptPosition = value;
			}
		}
		public static int JobManagerPosition 
		{
			get
			{
				return intJManagerPosition;
			}
			set
			{
				intJManagerPosition = value;
			}
		}

		public static int JobSystemNoChars 
		{
			get
			{
				return intJobSystemNoChars;
			}
			set
			{
				intJobSystemNoChars = value;
			}
		}
		public static string JobSystemDesc 
		{
			get
			{
				return strJobSystemDesc;
			}
			set
			{
				strJobSystemDesc = value;
			}
		}

		/// <summary>
		/// Staff code layout, with separate surname and forename parts, loaded with no fallback
		/// like the client and job layouts.
		/// </summary>
		public static int StaffSurNameNoChars 
		{
			get
			{
				return intSStaffSurNameNoChars;
			}
			set
			{
				intSStaffSurNameNoChars = value;
			}
		}
		public static int StaffForeNameNoChars 
		{
			get
			{
				return intSStaffForeNameNoChars;
			}
			set
			{
				intSStaffForeNameNoChars = value;
			}
		}
		public static int StaffOfficeNoChars 
		{
			get
			{
				return intSOfficeNoChars;
			}
			set
			{
				intSOfficeNoChars = value;
			}
		}
		public static int StaffPartnerNoChars 
		{
			get
			{
				return intSPartnerNoChars;
			}
			set
			{
				intSPartnerNoChars = value;
			}
		}
		public static int StaffDepartmentNoChars 
		{
			get
			{
				return intSDeptNoChars;
			}
			set
			{
				intSDeptNoChars = value;
			}
		}
		public static int StaffManagerNoChars 
		{
			get
			{
				return intSManagerNoChars;
			}
			set
			{
				intSManagerNoChars = value;
			}
		}

		public static int StaffSurNamePosition
		{
			get
			{
				return intSStaffSurNamePosition;
			}
			set
			{
				intSStaffSurNamePosition = value;
			}
		}
		public static int StaffForeNamePosition
		{
			get
			{
				return intSStaffForeNamePosition;
			}
			set
			{
				intSStaffForeNamePosition = value;
			}
		}
		public static int StaffOfficePosition
		{
			get
			{
				return intSOfficePosition;
			}
			set
			{
				intSOfficePosition = value;
			}
		}
		public static int StaffPartnerPosition
		{
			get
			{
				return intSPartnerPosition;
			}
			set
			{
				intSPartnerPosition = value;
			}
		}
		/// <summary>
		/// StaffDepartnerPosition returns the staff department position, loaded from the
		/// SDeptPosition column.
		/// </summary>
		public static int StaffDepartnerPosition
		{
			get
			{
				return intSDeptPosition;
			}
			set
			{
				intSDeptPosition = value;
			}
		}
		public static int StaffManagerPosition
		{
			get
			{
				return intSManagerPosition;
			}
			set
			{
				intSManagerPosition = value;
			}
		}

		public static int StaffSystemNoChars 
		{
			get
			{
				return intStaffSystemNoChars;
			}
			set
			{
				intStaffSystemNoChars = value;
			}
		}
		public static string StaffSystemDesc 
		{
			get
			{
				return strStaffSystemDesc;
			}
			set
			{
				strStaffSystemDesc = value;
			}
		}
		/// <summary>
		/// SupplierNoChars comes from the PSupplierNoChars column, and the supplier system values
		/// below from their own columns, all with no fallback.
		/// </summary>
		public static int SupplierNoChars 
		{
			get
			{
				return intPSupplierNoChars;
			}
			set
			{
				intPSupplierNoChars = value;
			}
		}
		public static string SupplierSystemDesc 
		{
			get
			{
				return strSupplierSystemDesc;
			}
			set
			{
				strSupplierSystemDesc = value;
			}
		}
		public static int SupplierSystemNoChars 
		{
			get
			{
				return intSupplierSystemNoChars;
			}
			set
			{
				intSupplierSystemNoChars = value;
			}
		}

		/// <summary>
		/// The Use* properties hold the raw column text. A NULL column turns the "Yes" default into
		/// empty text, so a reader checking for "No" treats NULL as switched on and one checking
		/// for "Yes" treats it as switched off.
		/// </summary>
		public static string UseActivity 
		{
			get
			{
				return strUseActivity;
			}
			set
			{
				strUseActivity = value;
			}
		}

		public static string UseOffice 
		{
			get
			{
				return strUseOffice;
			}
			set
			{
				strUseOffice = value;
			}
		}

		public static string UseDepartment 
		{
			get
			{
				return strUseDept;
			}
			set
			{
				strUseDept = value;
			}
		}

		public static string UseManager 
		{
			get
			{
				return strUseManager;
			}
			set
			{
				strUseManager = value;
			}
		}

		/// <summary>
		/// UseDefaultJob is read from the UseDefJobs column and UseRecurringJob from UseRecJobs.
		/// </summary>
		public static string UseDefaultJob 
		{
			get
			{
				return strUseDefaultJob;
			}
			set
			{
				strUseDefaultJob = value;
			}
		}

		public static string UseRecurringJob 
		{
			get
			{
				return strUseRecJob;
			}
			set
			{
				strUseRecJob = value;
			}
		}

		public static string UseCostCentre 
		{
			get
			{
				return strUseCostCentre;
			}
			set
			{
				strUseCostCentre = value;
			}
		}

		public static string UseQuotes 
		{
			get
			{
				return strUseQuotes;
			}
			set
			{
				strUseQuotes = value;
			}
		}

		public static string AutoAddQuoteforNewJobs 
		{
			get
			{
				return strAutoAddQuoteforNewJobs;
			}
			set
			{
				strAutoAddQuoteforNewJobs = value;
			}
		}

		public static string PostTimeByJob 
		{
			get
			{
				return strPostTimeByJob;
			}
			set
			{
				strPostTimeByJob = value;
			}
		}

		/// <summary>
		/// Loaded from the JOfficeSuffix column as plain text.
		/// </summary>
		public static string OfficeSufficOnJobCode 
		{
			get
			{
				return strOfficeSufficOnJobCode;
			}
			set
			{
				strOfficeSufficOnJobCode = value;
			}
		}

		public static string UseSkype 
		{
			get
			{
				return strUseSkype;
			}
			set
			{
				strUseSkype = value;
			}
		}

		public static string SameSequencePurchaseBillCRN
		{
			get
			{
				return strSameSequencePurchaseBillCRN;
			}
			set
			{
				strSameSequencePurchaseBillCRN = value;
			}
		}
		

		public static string UsePublishForDocument 
		{
			get
			{
				return strUsePublishForDocument;
			}
			set
			{
				strUsePublishForDocument = value;
			}
		}

		public static string HideClosedClients 
		{
			get
			{
				return strHideClosedClients;
			}
			set
			{
				strHideClosedClients = value;
			}
		}

		public static string HideClosedJobs 
		{
			get
			{
				return strHideClosedJobs;
			}
			set
			{
				strHideClosedJobs = value;
			}
		}

		/// <summary>
		/// The four Action properties come from the WIPLimitExceeds, FeesLimitExceeds,
		/// WIPBudgetExceeds and FeesBudgetExceeds columns. GenerateRecEntries comes from
		/// CheckRecEntries.
		/// </summary>
		public static string ActionOnWIPLimitExceeds 
		{
			get
			{
				return strActionOnWIPLimitExceeds;
			}
			set
			{
				strActionOnWIPLimitExceeds = value;
			}
		}

		public static string ActionOnFeesLimitExceeds 
		{
			get
			{
				return strActionOnFeesLimitExceeds;
			}
			set
			{
				strActionOnFeesLimitExceeds = value;
			}
		}
		
		public static string ActionOnWIPBudgetExceeds 
		{
			get
			{
				return strActionOnWIPBudgetExceeds;
			}
			set
			{
				strActionOnWIPBudgetExceeds = value;
			}
		}

		public static string ActionOnFeesBudgetExceeds 
		{
			get
			{
				return strActionOnFeesBudgetExceeds;
			}
			set
			{
				strActionOnFeesBudgetExceeds = value;
			}
		}

		public static string GenerateRecEntries 
		{
			get
			{
				return strGenerateRecEntries;
			}
			set
			{
				strGenerateRecEntries = value;
			}
		}
		
		/// <summary>
		/// Ageing period counts and types. The counts start at 6 and the types at 0, but
		/// SetProperty converts all six with no fallback, so a NULL raises an exception and the
		/// rest of the load is not done.
		/// </summary>
		public static int AgedDebtPrdNo
		{
			get
			{
				return intAgedDebtPrdNo;
			}
			set
			{
				intAgedDebtPrdNo = value;
			}
		}

		public static int AgedDebtType
		{
			get
			{
				return intAgedDebtType;
			}
			set
			{
				intAgedDebtType = value;
			}
		}

		public static int AgedCredPrdNo
		{
			get
			{
				return intAgedCredPrdNo;
			}
			set
			{
				intAgedCredPrdNo = value;
			}
		}
		
		public static int AgedCredType
		{
			get
			{
				return intAgedCredType;
			}
			set
			{
				intAgedCredType = value;
			}
		}
		
		public static int AgedWIPPrdNo
		{
			get
			{
				return intAgedWIPPrdNo;
			}
			set
			{
				intAgedWIPPrdNo = value;
			}
		}

		public static int AgedWIPType
		{
			get
			{
				return intAgedWIPType;
			}
			set
			{
				intAgedWIPType = value;
			}
		}

		public static string ZeroToChar 
		{
			get
			{
				return strZeroToChar;
			}
			set
			{
				strZeroToChar = value;
			}
		}
        
		/// <summary>
		/// Loaded from the InvCrnDocPath column as plain text.
		/// </summary>
		public static string DocumentLocation 
		{
			get
			{
				return strDocumentLocation;
			}
			set
			{
				strDocumentLocation = value;
			}
		}

		public static string AppStartupPath 
		{
			get
			{
				return strAppStartupPath;
			}
			set
			{
				strAppStartupPath = value;
			}
		}

		public static string VATOnPayment 
		{
			get
			{
				return strVATOnPayment;
			}
			set
			{
				strVATOnPayment = value;
			}
		}
		
		public static string VATOnReceipt 
		{
			get
			{
				return strVATOnReceipt;
			}
			set
			{
				strVATOnReceipt = value;
			}
		}
		
		public static string SAPSystem 
		{
			get
			{
				return strSAPSystem;
			}
			set
			{
				strSAPSystem = value;
			}
		}

		public static string SAPDataPath 
		{
			get
			{
				return strSAPDataPath;
			}
			set
			{
				strSAPDataPath = value;
			}
		}

		public static string CosecSystem 
		{
			get
			{
				return strCosecSystem;
			}
			set
			{
				strCosecSystem = value;
			}
		}

		/// <summary>
		/// Unlike the system-name setters around it, this setter stores null as it is.
		/// </summary>
		public static string AdestDataPath 
		{
			get
			{
				return strAdestDataPath;
			}
			set
			{
				strAdestDataPath = value;
			}
		}

		public static string AdestTable 
		{
			get
			{
				return strAdestTable;
			}
			set
			{
				strAdestTable = value;
			}
		}

		public static string AdestSystem 
		{
			get
			{
				return strAdestSystem;
			}
			// A null value is stored as "None", the marker used for "no integration configured".
			// SetProperty writes the field directly, so this mapping does not apply there.
			set
			{
				if (value == null)
				{
                    strAdestSystem = "None";
                }
                else
                {
                    strAdestSystem = value;
                }
			}
		}

        public static string XAPLSystem
        {
            get
            {
                return strXAPLSystem;
            }
            set
            {
                if (value == null)
                {
                    strXAPLSystem = "None";
                }
                else
                {
                    strXAPLSystem = value;
                }
            }
        }

        public static string GarrirelSystem
        {
            get
            {
                return strGarrirelSystem;
            }
            set
            {
                if (value == null)
                {
                    strGarrirelSystem = "None";
                }
                else
                {
                    strGarrirelSystem = value;
                }
            }
        }

        public static string XAPLDataPath
        {
            get
            {
                return strXAPLDataPath;
            }
            set
            {
                // A null value becomes "None", the same marker the system settings use, not an
                // empty path.
                if (value == null)
                {
                    strXAPLDataPath = "None";
                }
                else
                {
                    strXAPLDataPath = value;
                }
            }
        }

		/// <summary>
		/// This setter has no null mapping, unlike the database and server setters that follow. Of
		/// these three fields, InitializeData resets only this one, to "None".
		/// </summary>
		public static string IRISSystem 
		{
			get
			{
				return strIRISSystem;
			}
			set
			{
				strIRISSystem = value;
			}
		}

		public static string IRISDatabase 
		{
			get
			{
				return strIRISDatabase;
			}
			// A null value is stored as an empty string, so readers can rely on a non-null value
			// after any set.
			set
			{
				if (value == null)
				{
					strIRISDatabase = "";
				}
				else
				{
					strIRISDatabase = value;
				}
			}
		}
		
		public static string IRISServer 
		{
			get
			{
				return strIRISServer;
			}
			set
			{
				if (value == null)
				{
					strIRISServer = "";
				}
				else
				{
					strIRISServer = value;
				}
			}
		}

		public static string CosecDataPath 
		{
			get
			{
				return strCosecDataPath;
			}
			set
			{
				strCosecDataPath = value;
			}
		}

		public static string PersonalTaxSystem 
		{
			get
			{
				return strPersonalTaxSystem;
			}
			set
			{
				strPersonalTaxSystem = value;
			}
		}

		public static string PersonalTaxDataPath 
		{
			get
			{
				return strPersonalTaxDataPath;
			}
			set
			{
				strPersonalTaxDataPath = value;
			}
		}

		public static string PersonalTaxReturnPDFPath 
		{
			get
			{
				return strPersonalTaxReturnPDFPath;
			}
			set
			{
				strPersonalTaxReturnPDFPath = value;
			}
		}

		public static string CorporationTaxSystem 
		{
			get
			{
				return strCorporationTaxSystem;
			}
			set
			{
				strCorporationTaxSystem = value;
			}
		}

		public static string CorporationTaxDataPath 
		{
			get
			{
				return strCorporationTaxDataPath;
			}
			set
			{
				strCorporationTaxDataPath = value;
			}
		}

		/// <summary>
		/// Each mandatory flag is set by one count query at the end of SetProperty, once the
		/// SETTINGS rows have been read.
		/// </summary>
		public static bool HasClientMandatory
		{
			get
			{
				return boolHasClientMandatory;
			}
			set
			{
				boolHasClientMandatory = value;
			}
		}
		public static bool HasJobMandatory
		{
			get
			{
				return boolHasJobMandatory;
			}
			set
			{
				boolHasJobMandatory = value;
			}
		}
		public static bool HasStaffMandatory
		{
			get
			{
				return boolHasStaffMandatory;
			}
			set
			{
				boolHasStaffMandatory = value;
			}
		}
		public static bool HasSupplierMandatory
		{
			get
			{
				return boolHasSupplierMandatory;
			}
			set
			{
				boolHasSupplierMandatory = value;
			}
		}

		public static string TemplateFormat
		{
			get
			{
				return strTemplateFormat;
			}
			set
			{
				strTemplateFormat = value;
			}
		}

		public static string BillStandWIPTemp
		{
			get
			{
				return strBillStandWIPTemp;
			}
			set
			{
				strBillStandWIPTemp = value;
			}
		}

		public static string BillStandTemp
		{
			get
			{
				return strBillStandTemp;
			}
			set
			{
				strBillStandTemp = value;
			}
		}

		public static string BillProfWIPTemp
		{
			get
			{
				return strBillProfWIPTemp;
			}
			set
			{
				strBillProfWIPTemp = value;
			}
		}

		public static string BillProfTemp
		{
			get
			{
				return strBillProfTemp;
			}
			set
			{
				strBillProfTemp = value;
			}
		}

		public static string CrNoteStandWIPTemp
		{
			get
			{
				return strCrNoteStandWIPTemp;
			}
			set
			{
				strCrNoteStandWIPTemp = value;
			}
		}

		public static string CrNoteStandTemp
		{
			get
			{
				return strCrNoteStandTemp;
			}
			set
			{
				strCrNoteStandTemp = value;
			}
		}

		public static string CrNoteProfWIPTemp
		{
			get
			{
				return strCrNoteProfWIPTemp;
			}
			set
			{
				strCrNoteProfWIPTemp = value;
			}
		}

		public static string CrNoteProfTemp
		{
			get
			{
				return strCrNoteProfTemp;
			}
			set
			{
				strCrNoteProfTemp = value;
			}
		}
		/// <summary>
		/// When the column cannot be converted, the diary hours fall back to 09:00 and 17:00 on the
		/// current date.
		/// </summary>
		public static DateTime DiaryWorkHrFrom
		{
			get
			{
				return dtWorkHrFrom;
			}
			set
			{
				dtWorkHrFrom= value;
			}			
		}

		public static DateTime DiaryWorkHrTo
		{
			get
			{
				return dtWorkHrTo;
			}
			set
			{
				dtWorkHrTo = value;
			}			
		}

		public static DateTime LunchHrFrom
		{
			get
			{
				return dtLunchHrFrom;
			}
			set
			{
				dtLunchHrFrom = value;
			}			
		}
		
		public static DateTime LunchHrTo
		{
			get
			{
				return dtLunchHrTo;
			}
			set
			{
				dtLunchHrTo = value;
			}			
		}

		public static string DataMiningPath
		{
			get
			{
				return strDataMining;
			}
			set
			{
				strDataMining = value;
			}
		}

		/// <summary>
		/// AutoInvRecBill and StaffCostCentreTime are assigned through their properties only when
		/// the column is non-NULL. Otherwise they keep InitializeData's "No".
		/// </summary>
		public static string AutoInvRecBill
		{
			get
			{
				return strAutoInvRecBill;
			}
			set
			{
				strAutoInvRecBill = value;
			}
		}

		public static int DecimalAutoInvRecBill
		{
			get
			{
				return intDecimalAutoInvRecBill;
			}
			set
			{
				intDecimalAutoInvRecBill = value;
			}
		}

		public static string StaffCostCentreTime
		{
			get
			{
				return strStaffCostCentreTime;
			}
			set
			{
				strStaffCostCentreTime = value;
			}
		}

		public static string PassAllTimeSheet
		{
			get
			{
				return strPassAllTimeSheet;
			}
			set
			{
				strPassAllTimeSheet = value;
			}
		}

		public static string PassAllExpense
		{
			get
			{
				return strPassAllExpense;
			}
			set
			{
				strPassAllExpense = value;
			}
		}

		public static string AutoSaveTimeSheet
		{
			get
			{
				return strAutoSaveTimeSheet;
			}
			set
			{
				strAutoSaveTimeSheet = value;
			}
		}

		public static string LockGridSettings
		{
			get
			{
				return strLockGridSettings;
			}
			set
			{
				strLockGridSettings = value;
			}
		}

		public static bool UseStandardReports
		{
			get
			{
				return boolUseStandardReports;
			}
			set
			{
				boolUseStandardReports = value;
			}
		}
		
		public static bool UseUserDefinedReports
		{
			get
			{
				return boolUseUserDefinedReports;
			}
			set
			{
				boolUseUserDefinedReports = value;
			}
		}

		public static bool ShowWIPWarning
		{
			get
			{
				return boolShowWIPWarning;
			}
			set
			{
				boolShowWIPWarning= value;
			}
		}

		public static bool TSWeekDiaryFormat
		{
			get
			{
				return boolTSWeekDiaryFormat;
			}
			set
			{
				boolTSWeekDiaryFormat = value;
			}
		}

		public static string ProformaAlert
		{
			get
			{
				return strProformaAlert;
			}
			set
			{
				strProformaAlert = value;
			}
		}

		public static string IgnoreWIPAlert
		{
			get
			{
				return strIgnoreWIPAlert;
			}
			set
			{
				strIgnoreWIPAlert = value;
			}
		}

		public static bool IsQueryInstance
		{
			get
			{
				return isQueryInstance;
			}
			set
			{
				isQueryInstance = value;
			}
		}
		public static int QueryAnalyzerCnt
		{
			get
			{
				return queryAnalyzerCnt;
			}
			set
			{
				queryAnalyzerCnt = value;
			}
		}

		public static string TSAlert
		{
			get
			{
				return strTSAlert;
			}
			set
			{
				strTSAlert = value;
			}
		}

		public static string TSFreq
		{
			get
			{
				return strTSFreq;
			}
			set
			{
				strTSFreq = value;
			}
		}

		public static string TSTolerance
		{
			get
			{
				return strTSTolerance;
			}
			set
			{
				strTSTolerance = value;
			}
		}

		/// <summary>
		/// Loaded from the AllowDriveToClose column, with "No" when that column cannot be read.
		/// </summary>
		public static string AllowDrive
		{
			get
			{
				return strAllowDrive;
			}
			set
			{
				strAllowDrive = value;
			}
		}

		public static string Web
		{
			get
			{
				return strWeb;
			}
			set
			{
				strWeb = value;
			}
		}

		/// <summary>
		/// A null value becomes empty text, the same rule as the IRIS database and server setters.
		/// </summary>
		public static string INVUDatabase 
		{
			get
			{
				return strINVUDatabase;
			}
			set
			{
				if (value == null)
				{
					strINVUDatabase = "";
				}
				else
				{
					strINVUDatabase = value;
				}
			}
		}
		
		public static string INVUServer 
		{
			get
			{
				return strINVUServer;
			}
			set
			{
				if (value == null)
				{
					strINVUServer = "";
				}
				else
				{
					strINVUServer = value;
				}
			}
		}

		/// <summary>
		/// The LF properties map to the LFServer, LFDatabase, LFUserName, LFPassword and LFTable
		/// columns, all copied as plain text.
		/// </summary>
		public static string LaserficheServer 
		{
			get
			{
				return strLFServer;
			}
			set
			{
				strLFServer = value;
			}
		}

		public static string LaserficheDatabase 
		{
			get
			{
				return strLFDatabase;
			}
			set
			{
				strLFDatabase = value;
			}
		}

		public static string LaserficheUserName 
		{
			get
			{
				return strLFUser;
			}
			set
			{
				strLFUser = value;
			}
		}

		public static string LaserfichePassword 
		{
			get
			{
				return strLFPassword;
			}
			set
			{
				strLFPassword = value;
			}
		}

		public static string LaserficheTable 
		{
			get
			{
				return strLFTable;
			}
			set
			{
				strLFTable = value;
			}
		}

		public static string PostProspectWIP 
		{
			get
			{
				return strPostProspectWIP;
			}
			set
			{
				strPostProspectWIP = value;
			}
		}

		public static string ShowLinkedClientName 
		{
			get
			{
				return strShowLinkedClientName;
			}
			set
			{
				strShowLinkedClientName = value;
			}
		}

		public static string AutoSubConAddress 
		{
			get
			{
				return strAutoSubConAddress;
			}
			set
			{
				strAutoSubConAddress = value;
			}
		}
		public static string DraftBilling 
		{
			get
			{
				return strDraftBilling;
			}
			set
			{
				strDraftBilling = value;
			}
		}

		public static string Review 
		{
			get
			{
				return strReview;
			}
			set
			{
				strReview = value;
			}
		}

		public static string Approve 
		{
			get
			{
				return strApprove;
			}
			set
			{
				strApprove = value;
			}
		}

		public static string AutoNumDraftBills 
		{
			get
			{
				return strAutoNumDraftBills;
			}
			set
			{
				strAutoNumDraftBills = value;
			}
		}

		public static string AutoAddSubContact 
		{
			get
			{
				return strAutoAddSubContact;
			}
			set
			{
				strAutoAddSubContact = value;
			}
		}

		public static string UseAddressLink 
		{
			get
			{
				return strUseAddressLink;
			}
			set
			{
				strUseAddressLink = value;
			}
		}

		public static string DeriveWebAddress 
		{
			get
			{
				return strDeriveWebAddress;
			}
			set
			{
				strDeriveWebAddress = value;
			}
		}

		public static string IsPYearAsBase 
		{
			get
			{
				return strIsPYearAsBase;
			}
			set
			{
				strIsPYearAsBase = value;
			}
		}

		public static string IsPostCodeLastLine 
		{
			get
			{
				return strIsPostCodeLastLine;
			}
			set
			{
				strIsPostCodeLastLine = value;
			}
		}

		public static string UseCommFolders 
		{
			get
			{
				return strUseCommFolders;
			}
			set
			{
				strUseCommFolders = value;
			}
		}

		public static string PHolidaySelCountries 
		{
			get
			{
				return strPHolidaySelCountries;
			}
			set
			{
				strPHolidaySelCountries = value;
			}
		}

		/// <summary>
		/// Loaded from the CurrencyGainLoss column with no fallback.
		/// </summary>
		public static int CurrencyGainLossCont
		{
			get
			{
				return intCurrencyGainLossCont;
			}
			set
			{
				intCurrencyGainLossCont = value;
			}
		}

		public static string WIPDescNote 
		{
			get
			{
				return strWIPDescNote;
			}
			set
			{
				strWIPDescNote = value;
			}
		}

		public static string WordWrap 
		{
			get
			{
				return strWordWrap;
			}
			set
			{
				strWordWrap = value;
			}
		}

		public static string BankRecExcel 
		{
			get
			{
				return strBankRecExcel;
			}
			set
			{
				strBankRecExcel = value;
			}
		}

		public static string VATReturnExcel 
		{
			get
			{
				return strVATReturnExcel;
			}
			set
			{
				strVATReturnExcel = value;
			}
		}

		/// <summary>
		/// The client, contact, prospect and supplier mail-merge properties share one shape: an
		/// auto-save value, a common-path value, a root path, code and name positions, a subfolder
		/// path and an AddDate value. All of them are plain pass-throughs to their fields.
		/// </summary>
		public static string AutoSaveClientMMerge 
		{
			get
			{
				return strAutoSaveClientMMerge;
			}
			set
			{
				strAutoSaveClientMMerge = value;
			}
		}

		public static string UseClientMMergeCommPath 
		{
			get
			{
				return strUseClientMMergeCommPath;
			}
			set
			{
				strUseClientMMergeCommPath = value;
			}
		}

		public static string ClientMMergeRootPath 
		{
			get
			{
				return strClientMMergeRootPath;
			}
			set
			{
				strClientMMergeRootPath = value;
			}
		}

		public static int ClientMMergeCodePos 
		{
			get
			{
				return intClientMMergeCodePos;
			}
			set
			{
				intClientMMergeCodePos = value;
			}
		}

		public static int ClientMMergeNamePos 
		{
			get
			{
				return intClientMMergeNamePos;
			}
			set
			{
				intClientMMergeNamePos = value;
			}
		}

		public static string ClientMMergeSubFolderPath 
		{
			get
			{
				return strClientMMergeSubFolderPath;
			}
			set
			{
				strClientMMergeSubFolderPath = value;
			}
		}

		public static string ClientMMergeAddDate 
		{
			get
			{
				return strClientMMergeAddDate;
			}
			set
			{
				strClientMMergeAddDate = value;
			}
		}

		public static string AutoSaveContactMMerge 
		{
			get
			{
				return strAutoSaveContactMMerge;
			}
			set
			{
				strAutoSaveContactMMerge = value;
			}
		}

		public static string UseContactMMergeCommPath 
		{
			get
			{
				return strUseContactMMergeCommPath;
			}
			set
			{
				strUseContactMMergeCommPath = value;
			}
		}

		public static string ContactMMergeRootPath 
		{
			get
			{
				return strContactMMergeRootPath;
			}
			set
			{
				strContactMMergeRootPath = value;
			}
		}

		public static int ContactMMergeNamePos 
		{
			get
			{
				return intContactMMergeNamePos;
			}
			set
			{
				intContactMMergeNamePos = value;
			}
		}

		public static string ContactMMergeSubFolderPath 
		{
			get
			{
				return strContactMMergeSubFolderPath;
			}
			set
			{
				strContactMMergeSubFolderPath = value;
			}
		}

		public static string ContactMMergeAddDate 
		{
			get
			{
				return strContactMMergeAddDate;
			}
			set
			{
				strContactMMergeAddDate = value;
			}
		}
		public static string AutoSaveProspectMMerge 
		{
			get
			{
				return strAutoSaveProspectMMerge;
			}
			set
			{
				strAutoSaveProspectMMerge = value;
			}
		}

		public static string UseProspectMMergeCommPath 
		{
			get
			{
				return strUseProspectMMergeCommPath;
			}
			set
			{
				strUseProspectMMergeCommPath = value;
			}
		}

		public static string ProspectMMergeRootPath 
		{
			get
			{
				return strProspectMMergeRootPath;
			}
			set
			{
				strProspectMMergeRootPath = value;
			}
		}

		public static int ProspectMMergeCodePos 
		{
			get
			{
				return intProspectMMergeCodePos;
			}
			set
			{
				intProspectMMergeCodePos = value;
			}
		}

		public static int ProspectMMergeNamePos 
		{
			get
			{
				return intProspectMMergeNamePos;
			}
			set
			{
				intProspectMMergeNamePos = value;
			}
		}

		public static string ProspectMMergeSubFolderPath 
		{
			get
			{
				return strProspectMMergeSubFolderPath;
			}
			set
			{
				strProspectMMergeSubFolderPath = value;
			}
		}

		public static string ProspectMMergeAddDate 
		{
			get
			{
				return strProspectMMergeAddDate;
			}
			set
			{
				strProspectMMergeAddDate = value;
			}
		}

		public static string AutoSaveSupplierMMerge 
		{
			get
			{
				return strAutoSaveSupplierMMerge;
			}
			set
			{
				strAutoSaveSupplierMMerge = value;
			}
		}

		public static string UseSupplierMMergeCommPath 
		{
			get
			{
				return strUseSupplierMMergeCommPath;
			}
			set
			{
				strUseSupplierMMergeCommPath = value;
			}
		}

		public static string SupplierMMergeRootPath 
		{
			get
			{
				return strSupplierMMergeRootPath;
			}
			set
			{
				strSupplierMMergeRootPath = value;
			}
		}

		public static int SupplierMMergeCodePos 
		{
			get
			{
				return intSupplierMMergeCodePos;
			}
			set
			{
				intSupplierMMergeCodePos = value;
			}
		}

		public static int SupplierMMergeNamePos 
		{
			get
			{
				return intSupplierMMergeNamePos;
			}
			set
			{
				intSupplierMMergeNamePos = value;
			}
		}

		public static string SupplierMMergeSubFolderPath 
		{
			get
			{
				return strSupplierMMergeSubFolderPath;
			}
			set
			{
				strSupplierMMergeSubFolderPath = value;
			}
		}

		public static string SupplierMMergeAddDate 
		{
			get
			{
				return strSupplierMMergeAddDate;
			}
			set
			{
				strSupplierMMergeAddDate = value;
			}
		}

		public static string UseBillParagraphDataEntry 
		{
			get
			{
				return strUseBillParagraphDataEntry;
			}
			set
			{
				strUseBillParagraphDataEntry = value;
			}
		}

		public static string ShowBillRTFReadOnly 
		{
			get
			{
				return strShowBillRTFReadOnly;
			}
			set
			{
				strShowBillRTFReadOnly = value;
			}
		}

		public static string UserCanChangePassword 
		{
			get
			{
				return strUserCanChangePassword;
			}
			set
			{
				strUserCanChangePassword = value;
			}
		}

		public static string EnhancedLinkedClientFunction 
		{
			get
			{
				return strEnhancedLinkedClientFunction;
			}
			set
			{
				strEnhancedLinkedClientFunction = value;
			}
		}

		public static string KeepContact1InMailMerge 
		{
			get
			{
				return strKeepContact1InMailMerge;
			}
			set
			{
				strKeepContact1InMailMerge = value;
			}
		}	

		public static string AutoRecovery 
		{
			 get
			{
				return strAutoRecovery; 
			}
		    set
		    { 
				strAutoRecovery = value;
			}
		}	

		public static string DeletedFeesLog 
		{
			get
			{
				return strDeletedFeesLog; 
			}
			set
			{
				strDeletedFeesLog = value;
			}
		}	

		public static string DonotCopyAddrJobs 
		{
			get
			{
				return strDonotCopyAddrJobs; 
			}
			set
			{
				strDonotCopyAddrJobs = value;
			}
		}	

		public static string DonotCreateClientMMergeFolder 
		{
			get
			{
				return strDonotCreateClientMMergeFolder; 
			}
			set
			{
				strDonotCreateClientMMergeFolder = value;
			}
		}	

		public static string DonotCreateContactMMergeFolder 
		{
			get
			{
				return strDonotCreateContactMMergeFolder; 
			}
			set
			{
				strDonotCreateContactMMergeFolder = value;
			}
		}	

		public static string DonotCreateProspectMMergeFolder 
		{
			get
			{
				return strDonotCreateProspectMMergeFolder; 
			}
			set
			{
				strDonotCreateProspectMMergeFolder = value;
			}
		}	

		public static string DonotCreateSupplierMMergeFolder 
		{
			get
			{
				return strDonotCreateSupplierMMergeFolder; 
			}
			set
			{
				strDonotCreateSupplierMMergeFolder = value;
			}
		}

		/// <summary>
		/// Reloads every setting. It resets everything to defaults first, then reads SETTINGS row
		/// by row, so if SETTINGS holds several rows the last row wins. The practice year, the
		/// mandatory-field flags, the registration type and the currency symbol are each read
		/// afterwards by their own query on the same connection.
		/// </summary>
		public static void SetProperty()
		{
			// The reset must come first. Fields the reader skips, or whose swallowed catch blocks
			// leave them untouched, then keep the InitializeData default rather than a value from
			// an earlier load.
			InitializeData();

			// The wait cursor is set back to Cursors.Default at the normal end and in each handled
			// catch.
			Cursor.Current = Cursors.WaitCursor;
			
			strAppStartupPath = Application.StartupPath;
			string strSelect = "SELECT * FROM SETTINGS";
			// This replaces the connection exposed through Connection. Any caller holding the
			// previous object keeps a separate instance.
			sqlConn = new SqlConnection();
			// Built from RelateVariables.ConnectionString. GetDiarySelection, by contrast, hands
			// RelateVariables.Conn to its lookup.
			sqlConn.ConnectionString = RelateVariables.ConnectionString;

			// One command object serves every query in this method. Later steps change only
			// CommandText, and the currency step also adds a parameter.
			SqlCommand sqlCmd = new SqlCommand(strSelect, sqlConn);

			try
			{
				if(sqlConn.State == ConnectionState.Closed)
				{
					sqlConn.Open();
				}
				SqlDataReader sqlDR = null;
				// A column name missing from the result set makes the indexer throw
				// IndexOutOfRangeException. Inside a bare catch that leads to the fallback.
				// Outside one, SetProperty handles only SqlException and FormatException, so the
				// exception leaves the method.
				sqlDR = sqlCmd.ExecuteReader();

				
				// Each row assigns the fields again. Reads that skip a NULL column keep the
				// previous row's value. For example, with DecimalAutoInvRecBill 2 in the first row
				// and NULL in the second, the field ends as 2, not 0.
				while (sqlDR.Read())
				{
					try
					{
						// Convert.ToDateTime on a DBNull throws InvalidCastException. A NULL start
						// time therefore lands in the catch and becomes 09:00 today.
						dtWorkHrFrom = Convert.ToDateTime(sqlDR["DiaryStartTime"]);
					}
					catch
					{
						dtWorkHrFrom = new DateTime( DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, 9, 0, 0 );
					}

					try
					{
						dtWorkHrTo = Convert.ToDateTime(sqlDR["DiaryEndTime"]);
					}
					catch
					{
						dtWorkHrTo = new DateTime( DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, 17, 0, 0 );
					}

					try
					{
						dtLunchHrFrom = Convert.ToDateTime(sqlDR["LunchStartTime"]);
					}
					catch
					{
						dtLunchHrFrom = new DateTime( 1, 1, 1 );
					}

					try
					{
						dtLunchHrTo = Convert.ToDateTime(sqlDR["LunchEndTime"]);
					}
					catch
					{
						dtLunchHrTo = new DateTime( 1, 1, 1 );
					}

					// These control accounts have no try/catch. A NULL or non-numeric value makes
					// Convert.ToInt32 on an empty string throw FormatException, which the outer
					// catch handles by abandoning the rest of the load.
					intProdWIPCont = Convert.ToInt32(sqlDR["ProdWIPCont"].ToString());
					intNonProdWIPCont = Convert.ToInt32(sqlDR["NonProdWIPCont"].ToString());
					intBillRaisedCont = Convert.ToInt32(sqlDR["BillRaisedCont"].ToString());

					intProfitLossCont = Convert.ToInt32(sqlDR["ProfitLossCont"].ToString());
					intLossCont = Convert.ToInt32(sqlDR["LossCont"].ToString());
					intWriteOffCont = Convert.ToInt32(sqlDR["WriteOffCont"].ToString());
					intWIPJournalCont = Convert.ToInt32(sqlDR["WIPJournalCont"].ToString());
					intAccruedCont = Convert.ToInt32(sqlDR["AccruedCont"].ToString());
					intWIPBilledCont = Convert.ToInt32(sqlDR["WIPBilledCont"].ToString());
					intOutlayCont = Convert.ToInt32(sqlDR["OutlayCont"].ToString());

					intFeesLedgerCont = Convert.ToInt32(sqlDR["FeesLedgerCont"].ToString());
					// The column is FeesLedgerDisc, without the Cont suffix the other control
					// columns carry.
					intFeesLedgerDiscCont = Convert.ToInt32(sqlDR["FeesLedgerDisc"].ToString());
					intVATCont = Convert.ToInt32(sqlDR["VATCont"].ToString());
					intDebtorsCont = Convert.ToInt32(sqlDR["DebtorsCont"].ToString());
					intProformaVATCont = Convert.ToInt32(sqlDR["ProformaVATCont"].ToString());

					intPurchLedgCont = Convert.ToInt32(sqlDR["PurchLedgCont"].ToString());
					intPurchDiscountCont = Convert.ToInt32(sqlDR["PurchDiscountCont"].ToString());
					intNominalOutlayCont = Convert.ToInt32(sqlDR["NominalOutlayCont"].ToString());

					// Optional columns. If the column is missing or NULL, the catch is empty and
					// the field keeps its InitializeData value of 0.
					try
					{
						intNominalAccrualControl = Convert.ToInt32(sqlDR["NominalAcrulCont"]);
					}
					catch
					{
					}
					
					try
					{
						intNominalPrepaymentControl = Convert.ToInt32(sqlDR["NominalPrePaylCont"]);
					}
					catch
					{
					}
				
					try
					{
						intNominalBadDebtsControl = Convert.ToInt32(sqlDR["NominalBadDebtsCont"]);
					}
					catch
					{
					}
				
					try
					{
						intDefaultBankAccount = Convert.ToInt32(sqlDR["NominalBankCont"]);
					}
					catch
					{
					}
					
					try
					{
						intRetainedProfitAccount = Convert.ToInt32(sqlDR["RetProfCont"]);
					}
					catch
					{
					}
				
					try
					{
						intDefaultCCID = Convert.ToInt32(sqlDR["CostCentreID"]);
					}
					catch
					{
					}

					try
					{
						intSuspenseCCID = Convert.ToInt32(sqlDR["SuspenseCCID"]);
					}
					catch
					{
					}

					try
					{
						// ToString on a DBNull gives empty text, so this catch matters only when
						// the column is absent.
						strDefaultActivityCode = sqlDR["ActivityCode"].ToString();
					}
					catch
					{
					}

					try
					{
						// Feeds DefaultOutlayJob. As with the activity code, a NULL becomes empty
						// text and only an absent column reaches the catch.
						strDefaultOutlayJob = sqlDR["DefOutlayJob"].ToString();
					}
					catch
					{
					}

					// These two have no catch. An absent column stops the load, and a NULL
					// replaces the "No" default with empty text.
					strShowTenClients = sqlDR["ShowTenClients"].ToString();
					strEnforceTSReview = sqlDR["TimeSheetReview"].ToString();
					
					// Leave controls fall back to 0 when absent or unparseable, so 0 stands for
					// "no control account".
					try
					{
						// Going through the text form turns a NULL into empty text, and
						// Convert.ToInt32 then throws FormatException, which this catch turns into
						// 0.
						intTimeOffOTCont = Convert.ToInt32(sqlDR["TimeOffOTCont"].ToString());		
					}
					catch
					{
						intTimeOffOTCont = 0;
					}

					try
					{
						intHolidayCont = Convert.ToInt32(sqlDR["HolidayCont"].ToString());
					}
					catch
					{
						intHolidayCont = 0;
					}
				
					try
					{
						intStudyLeaveCont = Convert.ToInt32(sqlDR["StudyLeaveCont"].ToString());
					}
					catch
					{
						intStudyLeaveCont = 0;
					}
				
					try
					{
						intExamLeaveCont = Convert.ToInt32(sqlDR["ExamLeaveCont"].ToString());
					}
					catch
					{
						intExamLeaveCont = 0;
					}

					try
					{
						intPHolidayCont = Convert.ToInt32(sqlDR["PHolidayCont"].ToString());
					}
					catch
					{
						intPHolidayCont = 0;
					}

					// The description is read without a guard. A missing column throws, but a NULL
					// becomes an empty string through ToString.
					strUDLeave1Desc = sqlDR["UDLeave1Desc"].ToString().Trim();

					try
					{
						// Here the raw value is converted, so a NULL raises InvalidCastException
						// rather than FormatException. The catch gives 0 either way.
						intUDLeave1Cont = Convert.ToInt32(sqlDR["UDLeave1Cont"]);
					}
					catch
					{
						intUDLeave1Cont = 0;
					}

					strUDLeave2Desc = sqlDR["UDLeave2Desc"].ToString().Trim();
				
					try
					{
						intUDLeave2Cont = Convert.ToInt32(sqlDR["UDLeave2Cont"]);
					}
					catch
					{
						intUDLeave2Cont = 0;
					}

					strUDLeave3Desc = sqlDR["UDLeave3Desc"].ToString().Trim();
				
					try
					{
						intUDLeave3Cont = Convert.ToInt32(sqlDR["UDLeave3Cont"]);
					}
					catch
					{
						intUDLeave3Cont = 0;
					}	

					strUDLeave4Desc = sqlDR["UDLeave4Desc"].ToString().Trim();
				
					try
					{
						intUDLeave4Cont = Convert.ToInt32(sqlDR["UDLeave4Cont"]);
					}
					catch
					{
						intUDLeave4Cont = 0;
					}

					strUDLeave5Desc = sqlDR["UDLeave5Desc"].ToString().Trim();
				
					try
					{
						intUDLeave5Cont = Convert.ToInt32(sqlDR["UDLeave5Cont"]);
					}
					catch
					{
						intUDLeave5Cont = 0;
					}

					// Stored as it is, with no trimming, unlike the leave descriptions above.
					strWIPTrType = sqlDR["WIPTrType"].ToString();								
					
					try
					{
						dblWIPMinutes = Convert.ToDouble(sqlDR["WIPMinutes"].ToString());
					}
					catch
					{
						dblWIPMinutes = 0;
					}

					try
					{
						dblWIPHours = Convert.ToDouble(sqlDR["WIPHours"].ToString());
					}
					catch
					{
						dblWIPHours = 0;
					}

					// The suffixes 1 to 7 map Monday to Sunday through the weekday properties.
					try
					{
						dblWIPHours1 = Convert.ToDouble(sqlDR["WIPHours1"].ToString());
					}
					catch
					{
						dblWIPHours1 = 0;
					}

					try
					{
						dblWIPHours2 = Convert.ToDouble(sqlDR["WIPHours2"].ToString());
					}
					catch
					{
						dblWIPHours2 = 0;
					}

					try
					{
						dblWIPHours3 = Convert.ToDouble(sqlDR["WIPHours3"].ToString());
					}
					catch
					{
						dblWIPHours3 = 0;
					}

					try
					{
						dblWIPHours4 = Convert.ToDouble(sqlDR["WIPHours4"].ToString());
					}
					catch
					{
						dblWIPHours4 = 0;
					}

					try
					{
						dblWIPHours5 = Convert.ToDouble(sqlDR["WIPHours5"].ToString());
					}
					catch
					{
						dblWIPHours5 = 0;
					}

					try
					{
						dblWIPHours6 = Convert.ToDouble(sqlDR["WIPHours6"].ToString());
					}
					catch
					{
						dblWIPHours6 = 0;
					}

					try
					{
						dblWIPHours7 = Convert.ToDouble(sqlDR["WIPHours7"].ToString());
					}
					catch
					{
						dblWIPHours7 = 0;
					}




					// Timesheet rounding and the non-chargeable default flag are loaded from
					// RndOffTSAmt and SetDefTimeValueToZero as plain text.
					strRndOffTSAmt = sqlDR["RndOffTSAmt"].ToString();
					strSetDefNonChTimeValueToZero = sqlDR["SetDefTimeValueToZero"].ToString();
					
					strPOPServer = sqlDR["POPServer"].ToString();
					// Int16 limits the port to 32767. A NULL or an out-of-range value falls back
					// to 0.
					try
					{
						intPOPPort = Convert.ToInt16(sqlDR["POPPort"].ToString());
					}
					catch
					{
						intPOPPort = 0;
					}
					strSMTPServer = sqlDR["SMTPServer"].ToString();
					try
					{
						intSMTPPort = Convert.ToInt16(sqlDR["SMTPPort"].ToString());
					}
					catch
					{
						intSMTPPort = 0;
					}
					strAttachment = sqlDR["AttachmentStore"].ToString();
					// Assigned through the property rather than the field. These setters have no
					// extra logic, so the effect is the same.
					SendMailUsingInternet = sqlDR["SendMailUsingInternet"].ToString();

					// The SMS values pass through setters that only assign, and a NULL column
					// stores empty text.
					SMSProvider = sqlDR["SMSProvider"].ToString();
					SMSSubscriberID = sqlDR["SMSSubscriberID"].ToString();
					SMSSubscriberPwd = sqlDR["SMSSubscriberPwd"].ToString();
					SMSApiID = sqlDR["SMSApiID"].ToString();
					SMSUseProxy = sqlDR["SMSUseProxy"].ToString();
					SMSProxyAddress = sqlDR["SMSProxyAddress"].ToString();
					SMSProxyPort = sqlDR["SMSProxyPort"].ToString();
					SMSProxyUserName = sqlDR["SMSProxyUserName"].ToString();
					SMSProxyPassword = sqlDR["SMSProxyPassword"].ToString();

					strBatchPeriod = sqlDR["BatchPeriod"].ToString();
					// Convert.ToString on a DBNull also returns empty text, so these reads behave
					// like the ToString calls around them.
					strAutoInvoice = Convert.ToString(sqlDR["AutoInvoice"]);

					strPracticeName = Convert.ToString(sqlDR["PracticeName"]);
					// Convert.ToInt32 on the raw value throws InvalidCastException for a NULL.
					// SetProperty does not catch that type, so a NULL address or currency id ends
					// SetProperty and passes the exception to the caller.
					intAddrID = Convert.ToInt32(sqlDR["AddrID1"]);
					intCurrencyID = Convert.ToInt32(sqlDR["CurrencyID"]);
					strCurrencySymbol = Convert.ToString(sqlDR["CurrencySymbol"]);
					strVATNumber = Convert.ToString(sqlDR["VATNumber"]);

					strAutoClientCode = Convert.ToString(sqlDR["CAutoCodeGen"]);
					strCAutoGenFileAsSoleTrader = sqlDR["CAutoGenFileAsSoleTrader"].ToString();
					strAutoJobCode = Convert.ToString(sqlDR["JAutoCodeGen"]);

					strAutoStaffCode = Convert.ToString(sqlDR["SAutoCodeGen"]);
					strAutoSupplierCode = Convert.ToString(sqlDR["PAutoCodeGen"]);
					strAutoAllocate = Convert.ToString(sqlDR["AutoAllocate"]);
					strNetToGross = Convert.ToString(sqlDR["NetToGross"]);
					// The indexer returns DBNull, never null, so this branch does not catch a NULL
					// column. A NULL column gives an empty string instead.
					if (sqlDR["WIPStyle"] == null)
						strWIPStyle = "Standard";
					else
						strWIPStyle = sqlDR["WIPStyle"].ToString();

					// All the numbering layout columns use the raw conversion, so every one of
					// them must hold a number for the load to get past this point.
					intCClientNoChars = Convert.ToInt32(sqlDR["CClientNoChars"]);
					intCOfficeNoChars = Convert.ToInt32(sqlDR["COfficeNoChars"]);
					intCPartnerNoChars = Convert.ToInt32(sqlDR["CPartnerNoChars"]);
					intCDeptNoChars = Convert.ToInt32(sqlDR["CDeptNoChars"]);
					intCManagerNoChars = Convert.ToInt32(sqlDR["CManagerNoChars"]);

					intCClientPosition = Convert.ToInt32(sqlDR["CClientPosition"]);
					intCOfficePosition = Convert.ToInt32(sqlDR["COfficePosition"]);
					intCPartnerPosition = Convert.ToInt32(sqlDR["CPartnerPosition"]);
					intCDeptPosition = Convert.ToInt32(sqlDR["CDeptPosition"]);
					intCManagerPosition = Convert.ToInt32(sqlDR["CManagerPosition"]);

					strClientSystemDesc = Convert.ToString(sqlDR["ClientSystemDesc"]);
					intClientSystemNoChars = Convert.ToInt32(sqlDR["ClientSystemNoChars"]);

					intJJobNoChars = Convert.ToInt32(sqlDR["JJobNoChars"]);
					intJOfficeNoChars= Convert.ToInt32(sqlDR["JOfficeNoChars"]);
					intJPartnerNoChars = Convert.ToInt32(sqlDR["JPartnerNoChars"]);
					intJDeptNoChars = Convert.ToInt32(sqlDR["JDeptNoChars"]);
					intJManagerNoChars = Convert.ToInt32(sqlDR["JManagerNoChars"]);

					intJClientNoChar = Convert.ToInt32(sqlDR["JClientNoChars"]);
					intJClientPosition = Convert.ToInt32(sqlDR["JClientPosition"]);
					intJJobPosition = Convert.ToInt32(sqlDR["JJobPosition"]);
					intJOfficePosition = Convert.ToInt32(sqlDR["JOfficePosition"]);
					intJPartnerPosition = Convert.ToInt32(sqlDR["JPartnerPosition"]);
					intJDeptPosition = Convert.ToInt32(sqlDR["JDeptPosition"]);
					intJManagerPosition = Convert.ToInt32(sqlDR["JManagerPosition"]);

					strJobSystemDesc = Convert.ToString(sqlDR["JobSystemDesc"]);
					intJobSystemNoChars = Convert.ToInt32(sqlDR["JobSystemNoChars"]);

					intSStaffSurNameNoChars = Convert.ToInt32(sqlDR["SStaffSurNameNoChars"]);
					intSStaffForeNameNoChars = Convert.ToInt32(sqlDR["SStaffForeNameNoChars"]);
					intSOfficeNoChars = Convert.ToInt32(sqlDR["SOfficeNoChars"]);
					intSPartnerNoChars = Convert.ToInt32(sqlDR["SPartnerNoChars"]);
					intSDeptNoChars = Convert.ToInt32(sqlDR["SDeptNoChars"]);
					intSManagerNoChars = Convert.ToInt32(sqlDR["SManagerNoChars"]);

					intSStaffSurNamePosition = Convert.ToInt32(sqlDR["SStaffSurNamePosition"]);
					intSStaffForeNamePosition = Convert.ToInt32(sqlDR["SStaffForeNamePosition"]);
					intSOfficePosition = Convert.ToInt32(sqlDR["SOfficePosition"]);
					intSPartnerPosition = Convert.ToInt32(sqlDR["SPartnerPosition"]);
					intSDeptPosition = Convert.ToInt32(sqlDR["SDeptPosition"]);
					intSManagerPosition = Convert.ToInt32(sqlDR["SManagerPosition"]);

					strStaffSystemDesc = Convert.ToString(sqlDR["StaffSystemDesc"]);
					intStaffSystemNoChars = Convert.ToInt32(sqlDR["StaffSystemNoChars"]);

					intPSupplierNoChars = Convert.ToInt32(sqlDR["PSupplierNoChars"]);
					
					strSupplierSystemDesc = Convert.ToString(sqlDR["SupplierSystemDesc"]);
					intSupplierSystemNoChars = Convert.ToInt32(sqlDR["SupplierSystemNoChars"]);

					// A NULL in any of these columns becomes empty text and replaces the "Yes"
					// default. UseSkype is trimmed and the others are not.
					strUseActivity = sqlDR["UseActivity"].ToString();
					strUseOffice = sqlDR["UseOffice"].ToString();
					strUseDept = sqlDR["UseDept"].ToString();
					strUseManager = sqlDR["UseManager"].ToString();
					strUseDefaultJob = sqlDR["UseDefJobs"].ToString();	
					strUseRecJob = sqlDR["UseRecJobs"].ToString();
					strUseCostCentre = sqlDR["UseCostCentre"].ToString();
					strUseQuotes = sqlDR["UseQuotes"].ToString();
					strAutoAddQuoteforNewJobs = sqlDR["AutoAddQuoteforNewJobs"].ToString();
					strPostTimeByJob = sqlDR["PostTimeByJobOnly"].ToString();
					strOfficeSufficOnJobCode = sqlDR["JOfficeSuffix"].ToString();
					strUseSkype = sqlDR["UseSkype"].ToString().Trim();
					UsePublishForDocument  = sqlDR["UsePublishForDocument"].ToString(); 
					strActionOnWIPLimitExceeds = sqlDR["WIPLimitExceeds"].ToString(); 
					strActionOnFeesLimitExceeds = sqlDR["FeesLimitExceeds"].ToString(); 
					strActionOnWIPBudgetExceeds = sqlDR["WIPBudgetExceeds"].ToString(); 
					strActionOnFeesBudgetExceeds = sqlDR["FeesBudgetExceeds"].ToString(); 
					// Read from CheckRecEntries. A NULL column replaces the "Ask" default with
					// empty text.
					strGenerateRecEntries = sqlDR["CheckRecEntries"].ToString(); 

					// If HideClosedClients is missing, the catch skips HideClosedJobs as well, and
					// both keep the default "No".
					try
					{
						strHideClosedClients = sqlDR["HideClosedClients"].ToString();
						strHideClosedJobs = sqlDR["HideClosedJobs"].ToString();
						
					}
					catch
					{
					}

					// Six conversions with no fallback. The default of 6 periods survives only
					// when the load stops at or before these lines, and every field read after
					// them then keeps its InitializeData value as well.
					intAgedDebtPrdNo = Convert.ToInt32(sqlDR["AgedDebtPrdNo"]);
					intAgedDebtType = Convert.ToInt32(sqlDR["AgedDebtType"]);
					intAgedCredPrdNo = Convert.ToInt32(sqlDR["AgedCredPrdNo"]);
					intAgedCredType = Convert.ToInt32(sqlDR["AgedCredType"]);
					intAgedWIPPrdNo= Convert.ToInt32(sqlDR["AgedWIPPrdNo"]);
					intAgedWIPType = Convert.ToInt32(sqlDR["AgedWIPType"]);

					strZeroToChar = sqlDR["ZeroToChar"].ToString();

					strDocumentLocation = sqlDR["InvCrnDocPath"].ToString();
					strSInvPrefix = sqlDR["SInvPrefix"].ToString();
					strPInvPrefix = sqlDR["PInvPrefix"].ToString();
					strVATOnPayment = sqlDR["VATOnPayment"].ToString();
					strVATOnReceipt = sqlDR["VATOnReceipt"].ToString();
					
					strIndExpPrefix = sqlDR["IndExpPrefix"].ToString();
					// int.Parse on the text form makes an empty or NULL value fall back to 0, the
					// same as a bad number.
					try
					{
						intStartIndExpNo = int.Parse(sqlDR["StartIndExpNo"].ToString());
					}
					catch
					{
						intStartIndExpNo = 0;
					}

					// Lodgement and receipt numbering. The flags and prefixes are copied as text,
					// and each start number uses the int.Parse fallback above.
					strBuildLodgAmt = sqlDR["BuildLodgAmt"].ToString();
					strAutoLodgement = sqlDR["AutoLodgement"].ToString();
					strLodgementPrefix = sqlDR["LodgementPrefix"].ToString();
					try
					{
						intStartLodgementNo = int.Parse(sqlDR["StartLodgementNo"].ToString());
					}
					catch
					{
						intStartLodgementNo = 0;
					}

					strAutoReceipt = sqlDR["AutoReceipt"].ToString();
					strReceiptPrefix = sqlDR["ReceiptPrefix"].ToString();
					try
					{
						intStartReceiptNo = int.Parse(sqlDR["StartReceiptNo"].ToString());
					}
					catch
					{
						intStartReceiptNo = 0;
					}

					try
					{
						intPrefixLodgementDigit = int.Parse(sqlDR["PrefixLodgementDigit"].ToString());
					}
					catch
					{
						intPrefixLodgementDigit = 0;
					}

					try
					{
						intPrefixReceiptDigit = int.Parse(sqlDR["PrefixReceiptDigit"].ToString());
					}
					catch
					{
						intPrefixReceiptDigit = 0;
					}

					// Integration system names and data paths, copied as plain text. A NULL column
					// replaces the "None" default with empty text.
					strSAPSystem = sqlDR["SAPSystem"].ToString();
					strSAPDataPath = sqlDR["SAPDataPath"].ToString();
					strCosecSystem = sqlDR["CosecSystem"].ToString();
					strCosecDataPath = sqlDR["CosecDataPath"].ToString();
					// These are written straight to the fields, bypassing the setters that map
					// null to "None". A NULL column gives an empty string here, not "None".
					strAdestSystem = sqlDR["AdestSystem"].ToString();
					strAdestDataPath = sqlDR["AdestDataPath"].ToString();
                    strXAPLSystem = sqlDR["XAPLSystem"].ToString();
                    strXAPLDataPath = sqlDR["XAPLDataPath"].ToString();
                    strGarrirelSystem = sqlDR["GarrirelSystem"].ToString();
					strAdestTable = sqlDR["AdestTable"].ToString();

					strINVUDatabase = sqlDR["INVUDatabase"].ToString();
					strINVUServer= sqlDR["INVUServer"].ToString();
										
					strIRISSystem = sqlDR["IRISSystem"].ToString();
					strIRISDatabase = sqlDR["IRISDatabase"].ToString();
					strIRISServer = sqlDR["IRISServer"].ToString();
					
					strPersonalTaxSystem = sqlDR["PersonalTaxSystem"].ToString();
					strPersonalTaxDataPath = sqlDR["PersonalTaxDataPath"].ToString();
					strPersonalTaxReturnPDFPath = sqlDR["PersonalTaxReturnPDFPath"].ToString();
					strCorporationTaxSystem = sqlDR["CorporationTaxSystem"].ToString();
					strCorporationTaxDataPath= sqlDR["CorporationTaxDataPath"].ToString();


					// LF connection values, including the password, are copied as plain column
					// text with no trimming.
					strLFServer=sqlDR["LFServer"].ToString();
					strLFDatabase=sqlDR["LFDatabase"].ToString();
					strLFUser=sqlDR["LFUserName"].ToString();
					strLFPassword=sqlDR["LFPassword"].ToString();
					strLFTable=sqlDR["LFTable"].ToString();

					// A NULL column gets a fixed default. An empty but non-NULL value is kept as
					// an empty string after Trim.
					if(!(sqlDR["PostProspectWIP"]==System.DBNull.Value))
						PostProspectWIP=sqlDR["PostProspectWIP"].ToString().Trim();
					else
						PostProspectWIP="No";

					if(!(sqlDR["ShowLinkedClientName"]==System.DBNull.Value))
						ShowLinkedClientName=sqlDR["ShowLinkedClientName"].ToString().Trim();
					else
						ShowLinkedClientName="No";

					if(!(sqlDR["AutoSubConAddress"]==System.DBNull.Value))
						AutoSubConAddress =sqlDR["AutoSubConAddress"].ToString().Trim();
					else
						AutoSubConAddress ="No";

					if(!(sqlDR["DraftBilling"]==System.DBNull.Value))
						DraftBilling=sqlDR["DraftBilling"].ToString().Trim();
					else
						DraftBilling="No";

					if(!(sqlDR["Review"]==System.DBNull.Value))
						Review=sqlDR["Review"].ToString().Trim();
					else
						Review="No";

					if(!(sqlDR["Approve"]==System.DBNull.Value))
						Approve=sqlDR["Approve"].ToString().Trim();
					else
						Approve="No";

					if(!(sqlDR["AutoNumDraftBills"]==System.DBNull.Value))
						AutoNumDraftBills=sqlDR["AutoNumDraftBills"].ToString().Trim();
					else
						AutoNumDraftBills="No";


					if(!(sqlDR["AutoAddSubContact"]==System.DBNull.Value))
						AutoAddSubContact =sqlDR["AutoAddSubContact"].ToString().Trim();
					else
						AutoAddSubContact ="Never";

					if(!(sqlDR["UseAddressLink"]==System.DBNull.Value))
						UseAddressLink =sqlDR["UseAddressLink"].ToString().Trim();
					else
						UseAddressLink ="No";

					if(!(sqlDR["DeriveWebAddress"]==System.DBNull.Value))
						DeriveWebAddress =sqlDR["DeriveWebAddress"].ToString().Trim();
					else
						DeriveWebAddress ="Yes";

					if(!(sqlDR["IsPYearAsBase"]==System.DBNull.Value))
						IsPYearAsBase =sqlDR["IsPYearAsBase"].ToString().Trim();
					else
						IsPYearAsBase ="No";

					if(!(sqlDR["IsPostCodeLastLine"]==System.DBNull.Value))
						IsPostCodeLastLine =sqlDR["IsPostCodeLastLine"].ToString().Trim();
					else
						IsPostCodeLastLine ="No";

					if(!(sqlDR["UseCommFolders"]==System.DBNull.Value))
						UseCommFolders =sqlDR["UseCommFolders"].ToString().Trim();
					else
						UseCommFolders ="No";

					if(!(sqlDR["PHolidaySelCountries"]==System.DBNull.Value))
						PHolidaySelCountries =sqlDR["PHolidaySelCountries"].ToString().Trim();
					else
						PHolidaySelCountries ="";
					
					// Template names are assigned on every row, so a NULL column clears a name to
					// empty text.
					strTemplateFormat = sqlDR["TemplateFormat"].ToString();
					strBillStandWIPTemp = sqlDR["BillStandWIPTemp"].ToString();
					strBillStandTemp = sqlDR["BillStandTemp"].ToString();
					strBillProfWIPTemp = sqlDR["BillProfWIPTemp"].ToString();
					strBillProfTemp = sqlDR["BillProfTemp"].ToString();
					strCrNoteStandWIPTemp = sqlDR["CrNoteStandWIPTemp"].ToString();
					strCrNoteStandTemp = sqlDR["CrNoteStandTemp"].ToString();
					strCrNoteProfWIPTemp = sqlDR["CrNoteProfWIPTemp"].ToString();
					strCrNoteProfTemp = sqlDR["CrNoteProfTemp"].ToString();
					strDataMining = sqlDR["DataMiningPath"].ToString();

					// When these columns are NULL, the values set by InitializeData stay: 0 and
					// "No".
					if (!(sqlDR["DecimalAutoInvRecBill"] == System.DBNull.Value))
						intDecimalAutoInvRecBill = Convert.ToInt32(sqlDR["DecimalAutoInvRecBill"].ToString());
					if (!(sqlDR["AutoInvRecBill"] == System.DBNull.Value))
						AutoInvRecBill = sqlDR["AutoInvRecBill"].ToString();
					if (!(sqlDR["StaffCostCentreTime"] == System.DBNull.Value))
						StaffCostCentreTime = sqlDR["StaffCostCentreTime"].ToString();
					// Copied with no guard, so an absent column stops the load.
					strPassAllTimeSheet = sqlDR["PassAllTimeSheet"].ToString();
					strPassAllExpense = sqlDR["PassAllExpense"].ToString();
					strAutoSaveTimeSheet = sqlDR["AutoSaveTimeSheet"].ToString();

					try
					{
						// Client bank and WIP-closing control ids keep 0 through these empty
						// catches when the column is NULL or absent.
						intClientBankAcAssetControl = Convert.ToInt32(sqlDR["ClientBankAcAssetCont"]);
					}
					catch
					{
					}

					try
					{
						intClientBankAcLiabilityControl = Convert.ToInt32(sqlDR["ClientBankAcLiabilityCont"]);
					}
					catch
					{
					}

					try
					{
						intCloseWIPPLControl = Convert.ToInt32(sqlDR["CloseWIPPL"]);
					}
					catch
					{
					}

					try
					{
						intCloseWIPBSControl = Convert.ToInt32(sqlDR["CloseWIPBS"]);
					}
					catch
					{
					}

                    // Only the exact text "Yes" counts as true, so "yes" or "Y" read as false. A
                    // NULL leaves the field-initializer defaults in place: standard reports off,
                    // user-defined reports on.
                    if (!(sqlDR["UseStandardReports"] == System.DBNull.Value))
                        boolUseStandardReports = sqlDR["UseStandardReports"].ToString() == "Yes";

                    if (!(sqlDR["UseUserDefinedReports"] == System.DBNull.Value))
                        boolUseUserDefinedReports = sqlDR["UseUserDefinedReports"].ToString() == "Yes";

                    // When the column is NULL, the warning defaults to on here, even though the
                    // field initializer starts it off.
                    if (!(sqlDR["ShowWIPWarning"] == System.DBNull.Value))
                        boolShowWIPWarning = sqlDR["ShowWIPWarning"].ToString() == "Yes";
                    else
                        boolShowWIPWarning = true;

                    // A NULL column switches the week diary format off, the same as the field
                    // initializer.
                    if (!(sqlDR["TSWeekDiaryFormat"] == System.DBNull.Value))
                        boolTSWeekDiaryFormat = sqlDR["TSWeekDiaryFormat"].ToString() == "Yes";
                    else
                        boolTSWeekDiaryFormat = false;

                    // A NULL column gives "Ask". Any other text, empty text included, is stored
                    // unchanged.
                    if (!(sqlDR["ProformaAlert"] == System.DBNull.Value))
                        strProformaAlert = sqlDR["ProformaAlert"].ToString();
                    else
                        strProformaAlert = "Ask";

                    if (!(sqlDR["IgnoreWIPAlert"] == System.DBNull.Value))
                        strIgnoreWIPAlert = sqlDR["IgnoreWIPAlert"].ToString();
                    else
                        strIgnoreWIPAlert = "Ask";                    
					
					// The catch covers a missing column. A NULL column yields an empty string, not
					// "No".
					try
					{
						strTSAlert = sqlDR["TSAlert"].ToString();
					}
					catch
					{
						strTSAlert = "No";
					}

					try
					{
						strAllowDrive = sqlDR["AllowDriveToClose"].ToString();
					}
					catch
					{
						strAllowDrive = "No";
					}

					try
					{
						strTSFreq = sqlDR["TSFreq"].ToString();
					}
					catch
					{
						strTSFreq = "";
					}

					try
					{
						strTSTolerance = sqlDR["TSTolerance"].ToString();
					}
					catch
					{
						strTSTolerance = "";
					}

					// Web and the purchase bill sequence flag are trimmed and stored with no NULL
					// check, so a NULL gives empty text.
					strWeb=sqlDR["Web"].ToString().Trim();

					strSameSequencePurchaseBillCRN=sqlDR["SameSequenceForPurchaseBillCRN"].ToString().Trim();

					// This conversion is unguarded. A NULL column throws FormatException.
					intCurrencyGainLossCont=Convert.ToInt32(sqlDR["CurrencyGainLoss"].ToString());

					// A NULL column gets the text "WIP Description". An empty value is kept as it
					// is.
					if(sqlDR["WIPDescNote"]==System.DBNull.Value)
						strWIPDescNote="WIP Description";
					else
						strWIPDescNote=sqlDR["WIPDescNote"].ToString();

					// A NULL gives "No" here, while InitializeData sets this field to empty text.
					// A non-NULL value is stored untrimmed.
					if(sqlDR["WordWrap"]==System.DBNull.Value)
						strWordWrap="No";
					else
						strWordWrap=sqlDR["WordWrap"].ToString();

					strBankRecExcel = sqlDR["BankRecExcel"].ToString().Trim();
					strVATReturnExcel = sqlDR["VATReturnExcel"].ToString().Trim();
					// Mail-merge settings go through their plain setters. The position columns are
					// checked for NULL and then converted from text, so a blank but non-NULL
					// position raises FormatException and ends the load.
					AutoSaveClientMMerge=sqlDR["AutoSaveClientMMerge"].ToString();
					UseClientMMergeCommPath=sqlDR["UseClientMMergeCommPath"].ToString();
					ClientMMergeRootPath=sqlDR["ClientMMergeRootPath"].ToString();
					if(!(sqlDR["ClientMMergeCodePos"]==System.DBNull.Value))
						ClientMMergeCodePos=Convert.ToInt32(sqlDR["ClientMMergeCodePos"].ToString());
					else
						ClientMMergeCodePos=0;

					if(!(sqlDR["ClientMMergeNamePos"]==System.DBNull.Value))
						ClientMMergeNamePos=Convert.ToInt32(sqlDR["ClientMMergeNamePos"].ToString());
					else
						ClientMMergeNamePos=0;

					ClientMMergeSubFolderPath=sqlDR["ClientMMergeSubFolderPath"].ToString();
					ClientMMergeAddDate=sqlDR["ClientMMergeAddDate"].ToString();
					AutoSaveContactMMerge=sqlDR["AutoSaveContactMMerge"].ToString();
					UseContactMMergeCommPath=sqlDR["UseContactMMergeCommPath"].ToString();
					ContactMMergeRootPath=sqlDR["ContactMMergeRootPath"].ToString();
					// Contacts have only a name position, so no code position column is read for
					// them.
					if(!(sqlDR["ContactMMergeNamePos"]==System.DBNull.Value))
						ContactMMergeNamePos=Convert.ToInt32(sqlDR["ContactMMergeNamePos"].ToString());
					else
						ContactMMergeNamePos=0;

					ContactMMergeSubFolderPath=sqlDR["ContactMMergeSubFolderPath"].ToString();
					ContactMMergeAddDate=sqlDR["ContactMMergeAddDate"].ToString();
					AutoSaveProspectMMerge=sqlDR["AutoSaveProspectMMerge"].ToString();
					UseProspectMMergeCommPath=sqlDR["UseProspectMMergeCommPath"].ToString();
					ProspectMMergeRootPath=sqlDR["ProspectMMergeRootPath"].ToString();
					if(!(sqlDR["ProspectMMergeCodePos"]==System.DBNull.Value))
						ProspectMMergeCodePos=Convert.ToInt32(sqlDR["ProspectMMergeCodePos"].ToString());
					else
						ProspectMMergeCodePos=0;

					if(!(sqlDR["ProspectMMergeNamePos"]==System.DBNull.Value))
						ProspectMMergeNamePos=Convert.ToInt32(sqlDR["ProspectMMergeNamePos"].ToString());
					else
						ProspectMMergeNamePos=0;

					ProspectMMergeSubFolderPath=sqlDR["ProspectMMergeSubFolderPath"].ToString();
					ProspectMMergeAddDate=sqlDR["ProspectMMergeAddDate"].ToString();
					AutoSaveSupplierMMerge=sqlDR["AutoSaveSupplierMMerge"].ToString();
					UseSupplierMMergeCommPath=sqlDR["UseSupplierMMergeCommPath"].ToString();
					SupplierMMergeRootPath=sqlDR["SupplierMMergeRootPath"].ToString();
					if(!(sqlDR["SupplierMMergeCodePos"]==System.DBNull.Value))
						SupplierMMergeCodePos=Convert.ToInt32(sqlDR["SupplierMMergeCodePos"].ToString());
					else
						SupplierMMergeCodePos=0;

					if(!(sqlDR["SupplierMMergeNamePos"]==System.DBNull.Value))
						SupplierMMergeNamePos=Convert.ToInt32(sqlDR["SupplierMMergeNamePos"].ToString());
					else
						SupplierMMergeNamePos=0;

					SupplierMMergeSubFolderPath=sqlDR["SupplierMMergeSubFolderPath"].ToString();
					SupplierMMergeAddDate=sqlDR["SupplierMMergeAddDate"].ToString();

					// Copied as text through the properties, and a NULL gives empty text.
					UseBillParagraphDataEntry = sqlDR["UseBillParagraphDataEntry"].ToString();
					ShowBillRTFReadOnly = sqlDR["ShowBillRTFReadOnly"].ToString();

					UserCanChangePassword = sqlDR["UserCanChangePassword"].ToString();

					// Both NULL and blank or whitespace-only values map to the default. A
					// non-blank value is stored untrimmed.
					if(!(sqlDR["EnhancedLinkedClientFunction"]==System.DBNull.Value))
					{
						if(sqlDR["EnhancedLinkedClientFunction"].ToString().Trim()!="")
							EnhancedLinkedClientFunction=sqlDR["EnhancedLinkedClientFunction"].ToString();
						else
							EnhancedLinkedClientFunction="No";
					}
					else
						EnhancedLinkedClientFunction="No";

					if(!(sqlDR["KeepContact1InMailMerge"]==System.DBNull.Value))
					{
						if(sqlDR["KeepContact1InMailMerge"].ToString().Trim()!="")
							KeepContact1InMailMerge=sqlDR["KeepContact1InMailMerge"].ToString();
						else
							KeepContact1InMailMerge="No";
					}
					else
						KeepContact1InMailMerge="No";

					// This is the one flag in the group that defaults to "Yes".
					if(!(sqlDR["AutoRecovery"]==System.DBNull.Value))
					{
						if(sqlDR["AutoRecovery"].ToString().Trim()!="")
							AutoRecovery=sqlDR["AutoRecovery"].ToString();
						else
							AutoRecovery="Yes";
					}
					else
						AutoRecovery="Yes";

					if(!(sqlDR["DeletedFeesLog"]==System.DBNull.Value))
					{
						if(sqlDR["DeletedFeesLog"].ToString().Trim()!="")
							DeletedFeesLog=sqlDR["DeletedFeesLog"].ToString();
						else
							DeletedFeesLog="No";
					}
					else
						DeletedFeesLog="No";

					if(!(sqlDR["DonotCopyAddrJobs"]==System.DBNull.Value))
					{
						if(sqlDR["DonotCopyAddrJobs"].ToString().Trim()!="")
							DonotCopyAddrJobs=sqlDR["DonotCopyAddrJobs"].ToString();
						else
							DonotCopyAddrJobs="No";
					}
					else
						DonotCopyAddrJobs="No";

					if(!(sqlDR["DonotCreateClientMMergeFolder"]==System.DBNull.Value))
					{
						if(sqlDR["DonotCreateClientMMergeFolder"].ToString().Trim()!="")
							DonotCreateClientMMergeFolder=sqlDR["DonotCreateClientMMergeFolder"].ToString();
						else
							DonotCreateClientMMergeFolder="No";
					}
					else
						DonotCreateClientMMergeFolder="No";

					if(!(sqlDR["DonotCreateContactMMergeFolder"]==System.DBNull.Value))
					{
						if(sqlDR["DonotCreateContactMMergeFolder"].ToString().Trim()!="")
							DonotCreateContactMMergeFolder=sqlDR["DonotCreateContactMMergeFolder"].ToString();
						else
							DonotCreateContactMMergeFolder="No";
					}
					else
						DonotCreateContactMMergeFolder="No";

					if(!(sqlDR["DonotCreateProspectMMergeFolder"]==System.DBNull.Value))
					{
						if(sqlDR["DonotCreateProspectMMergeFolder"].ToString().Trim()!="")
							DonotCreateProspectMMergeFolder=sqlDR["DonotCreateProspectMMergeFolder"].ToString();
						else
							DonotCreateProspectMMergeFolder="No";
					}
					else
						DonotCreateProspectMMergeFolder="No";

					if(!(sqlDR["DonotCreateSupplierMMergeFolder"]==System.DBNull.Value))
					{
						if(sqlDR["DonotCreateSupplierMMergeFolder"].ToString().Trim()!="")
							DonotCreateSupplierMMergeFolder=sqlDR["DonotCreateSupplierMMergeFolder"].ToString();
						else
							DonotCreateSupplierMMergeFolder="No";
					}
					else
						DonotCreateSupplierMMergeFolder="No";

				}
				// The connection is closed and reopened around each follow-up query. Only one
				// reader can be open on a connection at a time, and sqlCmd is reused with a new
				// CommandText.
				sqlDR.Close();
				sqlConn.Close();

				// The row with YearFlag 'C' supplies the practice year. If there is no such row,
				// both dates stay at Convert.ToDateTime(null), which is DateTime.MinValue.
				strSelect = "SELECT PracticeYearStart, PracticeYearEnd FROM PeriodsDate ";
				strSelect += "WHERE YearFlag = 'C' ";
				// Reusing sqlCmd keeps its connection, so only the SQL text changes.
				sqlCmd.CommandText = strSelect;
				try
				{
					if(sqlConn.State == ConnectionState.Closed)
					{
						sqlConn.Open();
					}
					sqlDR = sqlCmd.ExecuteReader();
					if (sqlDR.Read())
					{
						// SetDateTimeValue takes care of a NULL or unconvertible date, so a bad
						// value gives 0001-01-01 instead of an exception.
						dtPracticeStartdate = SetDateTimeValue(sqlDR["PracticeYearStart"]);
						dtPracticeEnddate = SetDateTimeValue(sqlDR["PracticeYearEnd"]);
					}
				}
				catch(SqlException sqlE)
				{
					// A failure here is recorded and the load moves on to the next query. The
					// cursor is set back to the default and stays there, because no later step
					// sets the wait cursor again.
					Cursor.Current = Cursors.Default;
					strErrMsg = sqlE.ToString();
				}
				// If ExecuteReader threw, sqlDR still refers to the earlier reader, which is
				// already closed. Closing it again does nothing.
				sqlDR.Close();
				sqlConn.Close();

				//----To define whether Client Mandatory Chekbox are checked or not
				strSelect = "SELECT COUNT(ParentID) AS CNT FROM ClientMandatory";
				// COUNT over a column skips NULLs. A ClientMandatory table whose rows all have a
				// NULL ParentID counts 0, so HasClientMandatory stays false.
				sqlCmd.CommandText = strSelect;
				try
				{
					if(sqlConn.State == ConnectionState.Closed)
					{
						sqlConn.Open();
					}
					sqlDR = sqlCmd.ExecuteReader();
					if (sqlDR.Read())
					{
						HasClientMandatory = Convert.ToInt32(sqlDR["CNT"]) > 0;
					}
				}

				catch(SqlException sqlE)
				{
					Cursor.Current = Cursors.Default;
					strErrMsg = sqlE.ToString();
				}			
				sqlDR.Close();
				sqlConn.Close();
				
				//----To define whether Job Mandatory Chekbox are checked or not
				strSelect = "SELECT COUNT(CategoryID) AS CNT FROM JobMandatory";
				// Same pattern as the client count, here counting non-NULL CategoryID values in
				// JobMandatory.
				sqlCmd.CommandText = strSelect;
				try
				{
					if(sqlConn.State == ConnectionState.Closed)
					{
						sqlConn.Open();
					}
					sqlDR = sqlCmd.ExecuteReader();
					if (sqlDR.Read())
					{
						HasJobMandatory = Convert.ToInt32(sqlDR["CNT"]) > 0;
					}
				}

				catch(SqlException sqlE)
				{
					Cursor.Current = Cursors.Default;
					strErrMsg = sqlE.ToString();
				}			
				sqlDR.Close();
				sqlConn.Close();

				//----To define whether Staff Mandatory Chekbox are checked or not
				strSelect = "SELECT COUNT(OfficeID) AS CNT FROM StaffMandatory";
				// Counts non-NULL OfficeID values in StaffMandatory, and any count above 0 sets
				// HasStaffMandatory.
				sqlCmd.CommandText = strSelect;
				try
				{
					if(sqlConn.State == ConnectionState.Closed)
					{
						sqlConn.Open();
					}
					sqlDR = sqlCmd.ExecuteReader();
					if (sqlDR.Read())
					{
						HasStaffMandatory = Convert.ToInt32(sqlDR["CNT"]) > 0;
					}
				}

				catch(SqlException sqlE)
				{
					Cursor.Current = Cursors.Default;
					strErrMsg = sqlE.ToString();
				}			
				sqlDR.Close();
				sqlConn.Close();
				
				//----To define whether Supplier Mandatory Chekbox are checked or not
				strSelect = "SELECT COUNT(Addr11) AS CNT FROM SupplierMandatory";
				// Counts non-NULL Addr11 values in SupplierMandatory, and any count above 0 sets
				// HasSupplierMandatory.
				sqlCmd.CommandText = strSelect;
				try
				{
					if(sqlConn.State == ConnectionState.Closed)
					{
						sqlConn.Open();
					}
					sqlDR = sqlCmd.ExecuteReader();
					if (sqlDR.Read())
					{
						HasSupplierMandatory = Convert.ToInt32(sqlDR["CNT"]) > 0;
					}
				}

				catch(SqlException sqlE)
				{
					Cursor.Current = Cursors.Default;
					strErrMsg = sqlE.ToString();
				}			
				sqlDR.Close();
				sqlConn.Close();

				//----To define regnType
				bool multiCurrency = false;
				// multiCurrency stays false when Registration has no rows or its query fails, and
				// the Currency lookup below is then skipped.
				strSelect = "SELECT MultiCurrency, RegnType FROM Registration";
				sqlCmd.CommandText = strSelect;
				try
				{
					if(sqlConn.State == ConnectionState.Closed)
					{
						sqlConn.Open();
					}
					sqlDR = sqlCmd.ExecuteReader();
					if (sqlDR.Read())
					{
						// Only the exact text "No" turns multi-currency off. Any other value,
						// including an empty one, turns it on.
						if (sqlDR["MultiCurrency"].ToString() == "No")
							multiCurrency = false;
						else
							multiCurrency = true;
						// Trimmed before it is stored. GetDiarySelection passes this value on as
						// it is.
						strRegnType = sqlDR["RegnType"].ToString().Trim();
						
					}
				}
				catch(SqlException sqlE)
				{
					Cursor.Current = Cursors.Default;
					strErrMsg = sqlE.ToString();
				}			
				sqlDR.Close();
				sqlConn.Close();

				if (multiCurrency)
				{
					strSelect = "SELECT CurrencySymbol FROM Currency where ID=@ID";
					sqlCmd.CommandText = strSelect;
					// The parameter is added only in this branch, after the last use of sqlCmd, so
					// the earlier queries never carry it.
					sqlCmd.Parameters.Add(new SqlParameter( "@ID", SqlDbType.Int));
					// intCurrencyID was read from SETTINGS earlier in this same call, so the
					// symbol matches the currency that the load just set.
					sqlCmd.Parameters["@ID"].Value = intCurrencyID;
					try
					{
						if(sqlConn.State == ConnectionState.Closed)
						{
							sqlConn.Open();
						}
						sqlDR = sqlCmd.ExecuteReader();
						// When no Currency row matches, Read returns false and the SETTINGS symbol
						// remains.
						if (sqlDR.Read())
						{
							//Showing symbol instead of description
							CurrencySymbol = sqlDR["CurrencySymbol"].ToString();
						}
					}
					catch(SqlException sqlE)
					{
						Cursor.Current = Cursors.Default;
						strErrMsg = sqlE.ToString();
					}			
				}
				// When multiCurrency is false, sqlDR still refers to the Registration reader,
				// which was closed above, so this Close has no further effect.
				sqlDR.Close();
				sqlConn.Close();

				// Disposal happens only on this path. The catches below close the connection and
				// dispose the command, but they leave the connection object undisposed.
				sqlCmd.Dispose();
				sqlConn.Dispose();

				Cursor.Current = Cursors.Default;

			}
			catch(SqlException sqlE)
			{
				// Every field already assigned keeps its new value, and everything after it keeps
				// the InitializeData default. The follow-up queries for the practice year,
				// mandatory flags, registration type and currency symbol do not run.
				Cursor.Current = Cursors.Default;
				strErrMsg = sqlE.ToString();
				sqlCmd.Dispose();
				sqlConn.Close();
			}
			catch(FormatException fE)
			{
				// For example, when only the CurrencyGainLoss column is NULL, the fields read
				// before it are loaded. WIPDescNote, WordWrap and the mail-merge settings then
				// keep their defaults, the practice year stays DateTime.MinValue and the
				// registration type stays empty.
				Cursor.Current = Cursors.Default;
				strErrMsg = fE.ToString();
				sqlCmd.Dispose();
				sqlConn.Close();
			}
		}

		/// <summary>
		/// Reads only BatchPeriod into OldBatchPeriod, leaving BatchPeriod itself untouched. If
		/// SETTINGS has no rows, OldBatchPeriod stays empty.
		/// </summary>
		public static void GetBatchPeriod()
		{
			
			// Uses the same pattern as SetProperty but reads one column. It does not call
			// InitializeData, so every other field keeps its loaded value.
			Cursor.Current = Cursors.WaitCursor;
			strAppStartupPath = Application.StartupPath;
			strOldBatchPeriod = "";
			string strSelect = "SELECT BatchPeriod FROM SETTINGS";
			// This also replaces the shared sqlConn, so Connection afterwards returns this
			// connection, which is closed but not disposed.
			sqlConn = new SqlConnection();
			sqlConn.ConnectionString = RelateVariables.ConnectionString;

			SqlCommand sqlCmd = new SqlCommand(strSelect, sqlConn);

			try
			{
				if(sqlConn.State == ConnectionState.Closed)
				{
					sqlConn.Open();
				}
				SqlDataReader sqlDR = null;
				sqlDR = sqlCmd.ExecuteReader();
				// With several rows the last one wins, the same as in SetProperty.
				while (sqlDR.Read())
				{
					// ToString turns a NULL into empty text, so this read cannot raise
					// FormatException, and SqlException is the only failure handled here.
					strOldBatchPeriod = sqlDR["BatchPeriod"].ToString();						
				}
				sqlDR.Close();
				sqlConn.Close();
				Cursor.Current = Cursors.Default;
			}
			catch(SqlException sqlE)
			{
				// On failure, OldBatchPeriod keeps the empty text it was given before the query.
				Cursor.Current = Cursors.Default;
				strErrMsg = sqlE.ToString();
				sqlCmd.Dispose();
				sqlConn.Close();
			}
		}
		/// <summary>
		/// Uses the registration type loaded by SetProperty. If SetProperty has not run,
		/// strRegnType is null.
		/// </summary>
		public static void GetDiarySelection(int intLognStaff)
		{
			// The lookup works on RelateVariables.Conn, not on the connection this class keeps. It
			// receives the staff id and the registration type.
			DiarySelections sl = new DiarySelections();
			sl.Connection = RelateVariables.Conn;
			sl.LogonStaffID = intLognStaff;
			sl.FetchSelection(strRegnType);
			// Both selections are replaced from the lookup object, so a second call for a
			// different staff id overwrites the results of the first.
			strLogonStaffDiarySelection = sl.LogonStaffDiarySelection;
			strOtherStaffDiarySelection = sl.OtherStaffDiarySelection;
		}

		/// <summary>
		/// Any value that fails to convert, including DBNull, becomes 0001-01-01 instead of
		/// throwing.
		/// </summary>
		private static DateTime SetDateTimeValue(object Val)
		{
			
			// Starts at 0001-01-01, the value returned when the conversion throws.
			DateTime DateTemp = new DateTime( 1, 1, 1);
			try
			{
				// A DateTime value passes through unchanged, and a string is parsed with the
				// current culture.
				DateTemp = Convert.ToDateTime( Val );
			}
			catch
			{
			}
			return DateTemp;
		}


		/// <summary>
		/// Passes the table name "Currency", the column "Description" and the id to
		/// RelateFunctions.GetString, and returns its result unchanged.
		/// </summary>
		private static string GetCurrencyDescription(int CurrID)
		{
			return RelateFunctions.GetString("Currency","Description",CurrID);
		}
	}
}
