/*
 * Holds the settings as public read-write properties. Each one passes straight through to a
 * private backing field, with no validation, conversion or side effect. Reading a property returns
 * the field's current value, and writing stores the given value unchanged, so a later read on the
 * same instance sees it unless other code assigns the field directly. Many settings are typed as
 * string, while some similar ones use Boolean; compare UseQuotes with UseClientName. Callers of
 * the string ones must compare text themselves, and nothing here limits which text is accepted.
 * Properties can be read or written in any order.
 */
using System;

namespace VelroZo
{
    public partial class clsSettings
    {
        /// <summary>
        /// DirectExpenseCont and InDirectExpenseCont store whatever int is assigned. Zero, negative
        /// values and values that match no record are all kept as given, so any lookup or range
        /// check belongs to the code that reads them.
        /// </summary>
        public int DirectExpenseCont { get { return intDirectExpenseCont; } set { intDirectExpenseCont = value; } }
        public int InDirectExpenseCont { get { return intInDirectExpenseCont; } set { intInDirectExpenseCont = value; } }
        public int DefaultBankAccount { get { return intDefaultBankAccount; } set { intDefaultBankAccount = value; } }
        /// <summary>
        /// The property name and its field name differ here: RetainedProfitAccount reads and writes
        /// intRetProfAccount. Search for the field name when tracing where the value is loaded or
        /// saved.
        /// </summary>
        public int RetainedProfitAccount { get { return intRetProfAccount; } set { intRetProfAccount = value; } }
        /// <summary>
        /// DefaultCCID and SuspenseCCID are independent fields. Setting one never changes the
        /// other, and nothing stops both from holding the same number.
        /// </summary>
        public int DefaultCCID { get { return intDefaultCCID; } set { intDefaultCCID = value; } }
        public int SuspenseCCID { get { return intSuspenseCCID; } set { intSuspenseCCID = value; } }
        /// <summary>
        /// The Use... string settings from here down accept any string, including null and empty.
        /// Comparing the stored text against whatever values the callers expect, and handling
        /// letter case, is left to the reader of the property.
        /// </summary>
        public string UseActivity { get { return strUseActivity; } set { strUseActivity = value; } }
        public string UseOffice { get { return strUseOffice; } set { strUseOffice = value; } }
        /// <summary>
        /// UseDepartment is backed by strUseDept, not by a field named after the property.
        /// </summary>
        public string UseDepartment { get { return strUseDept; } set { strUseDept = value; } }
        public string UseManager { get { return strUseManager; } set { strUseManager = value; } }
        public string UseCostCentre { get { return strUseCostCentre; } set { strUseCostCentre = value; } }
        public string UseQuotes { get { return strUseQuotes; } set { strUseQuotes = value; } }
        /// <summary>
        /// The long property names here match their fields exactly with the str prefix added. This
        /// makes them easy to trace, unlike the few properties elsewhere whose field names are
        /// shortened.
        /// </summary>
        public string AutoConvertProformaOnceReceiptAllocated { get { return strAutoConvertProformaOnceReceiptAllocated; } set { strAutoConvertProformaOnceReceiptAllocated = value; } }
        public string EMailStatementstoAccountsDepartment { get { return strEMailStatementstoAccountsDepartment; } set { strEMailStatementstoAccountsDepartment = value; } }
        public string AutoAddQuoteforNewJobs { get { return strAutoAddQuoteforNewJobs; } set { strAutoAddQuoteforNewJobs = value; } }
        public string PostTimeByJobOnly { get { return strPostTimeByJobOnly; } set { strPostTimeByJobOnly = value; } }
        public string OfficeSufficOnJobCode { get { return strOfficeSufficOnJobCode; } set { strOfficeSufficOnJobCode = value; } }
        public string UseSkype { get { return strUseSkype; } set { strUseSkype = value; } }
        public string UsePublishForDocument { get { return strUsePublishForDocument; } set { strUsePublishForDocument = value; } }
        /// <summary>
        /// The four Action...Exceeds settings (WIP limit, fees limit, WIP budget, fees budget) are
        /// separate strings. Changing the action for one threshold leaves the other three as they
        /// were.
        /// </summary>
        public string ActionOnWIPLimitExceeds { get { return strActionOnWIPLimitExceeds; } set { strActionOnWIPLimitExceeds = value; } }
        public string ActionOnFeesLimitExceeds { get { return strActionOnFeesLimitExceeds; } set { strActionOnFeesLimitExceeds = value; } }
        public string ActionOnWIPBudgetExceeds { get { return strActionOnWIPBudgetExceeds; } set { strActionOnWIPBudgetExceeds = value; } }
        public string ActionOnFeesBudgetExceeds { get { return strActionOnFeesBudgetExceeds; } set { strActionOnFeesBudgetExceeds = value; } }
        public string UseDefaultJob { get { return strUseDefaultJob; } set { strUseDefaultJob = value; } }
        public string UseRecJob { get { return strUseRecJob; } set { strUseRecJob = value; } }
        public string GenerateRecEntries { get { return strGenerateRecEntries; } set { strGenerateRecEntries = value; } }
        /// <summary>
        /// TemplateFormat is stored apart from the eight template properties below it. Setting it
        /// does not rewrite or check any of them.
        /// </summary>
        public string TemplateFormat { get { return strTemplateFormat; } set { strTemplateFormat = value; } }
        /// <summary>
        /// The eight template strings form a grid of bill and credit note, each in a Stand and a
        /// Prof form, each with and without WIP. For example, a credit note in the Prof form
        /// without WIP reads CrNoteProfTemp. Each cell has its own field, so updating one cell
        /// never fills another.
        /// </summary>
        public string BillStandWIPTemp { get { return strBillStandWIPTemp; } set { strBillStandWIPTemp = value; } }
        public string BillStandTemp { get { return strBillStandTemp; } set { strBillStandTemp = value; } }
        public string BillProfWIPTemp { get { return strBillProfWIPTemp; } set { strBillProfWIPTemp = value; } }
        public string BillProfTemp { get { return strBillProfTemp; } set { strBillProfTemp = value; } }
        public string CrNoteStandWIPTemp { get { return strCrNoteStandWIPTemp; } set { strCrNoteStandWIPTemp = value; } }
        public string CrNoteStandTemp { get { return strCrNoteStandTemp; } set { strCrNoteStandTemp = value; } }
        public string CrNoteProfWIPTemp { get { return strCrNoteProfWIPTemp; } set { strCrNoteProfWIPTemp = value; } }
        public string CrNoteProfTemp { get { return strCrNoteProfTemp; } set { strCrNoteProfTemp = value; } }
        /// <summary>
        /// PrefixDigit is a string even though its name mentions a digit. Any text, including
        /// non-digits or several characters, is stored as given, and any parsing is up to the
        /// caller.
        /// </summary>
        public string PrefixDigit { get { return strPrefixDigit; } set { strPrefixDigit = value; } }
        public string ShowClientWithJob { get { return strShowClientWithJob; } set { strShowClientWithJob = value; } }
        /// <summary>
        /// The aged reports come in three pairs of ints: debt, credit and WIP, each with a PrdNo
        /// and a Type. No range is enforced, so a PrdNo of 0 or -1 is stored exactly like 4.
        /// </summary>
        public int AgedDebtPrdNo { get { return intAgedDebtPrdNo; } set { intAgedDebtPrdNo = value; } }
        public int AgedDebtType { get { return intAgedDebtType; } set { intAgedDebtType = value; } }
        public int AgedCredPrdNo { get { return intAgedCredPrdNo; } set { intAgedCredPrdNo = value; } }
        public int AgedCredType { get { return intAgedCredType; } set { intAgedCredType = value; } }
        public int AgedWIPPrdNo { get { return intAgedWIPPrdNo; } set { intAgedWIPPrdNo = value; } }
        public int AgedWIPType { get { return intAgedWIPType; } set { intAgedWIPType = value; } }
        /// <summary>
        /// ZeroToChar, like the other string switches, keeps its text unchanged. An empty string
        /// and null are two distinct stored values, and callers that treat them alike must test for
        /// both.
        /// </summary>
        public string ZeroToChar { get { return strZeroToChar; } set { strZeroToChar = value; } }
        public string AutoInvoice { get { return strAutoInvoice; } set { strAutoInvoice = value; } }
        public string ShowLinkedClientName { get { return strShowLinkedClientName; } set { strShowLinkedClientName = value; } }
        public string AutoSubConAddress { get { return strAutoSubConAddress; } set { strAutoSubConAddress = value; } }
        public string AutoAllocate { get { return strAutoAllocate; } set { strAutoAllocate = value; } }
        public string InvoiceType { get { return strInvoiceType; } set { strInvoiceType = value; } }
        /// <summary>
        /// DocumentLocation is backed by strDocLocation. The path is held as plain text, with no
        /// check that it exists or is well formed.
        /// </summary>
        public string DocumentLocation { get { return strDocLocation; } set { strDocLocation = value; } }
        public string VATOnPayment { get { return strVATOnPayment; } set { strVATOnPayment = value; } }
        public string VATOnReceipt { get { return strVATOnReceipt; } set { strVATOnReceipt = value; } }
        /// <summary>
        /// The external-system settings mostly come in pairs of a System string and a DataPath
        /// string. Each half is set separately, so a System value can be present while its DataPath
        /// is empty, or the other way round.
        /// </summary>
        public string SAPSystem { get { return strSAPSystem; } set { strSAPSystem = value; } }
        public string IRISSystem { get { return strIRISSystem; } set { strIRISSystem = value; } }
        public string SAPDataPath { get { return strSAPDataPath; } set { strSAPDataPath = value; } }
        public string CosecSystem { get { return strCosecSystem; } set { strCosecSystem = value; } }
        public string CosecDataPath { get { return strCosecDataPath; } set { strCosecDataPath = value; } }
        public string AdestSystem { get { return strAdestSystem; } set { strAdestSystem = value; } }
        public string AdestDataPath { get { return strAdestDataPath; } set { strAdestDataPath = value; } }
        public string XAPLSystem { get { return strXAPLSystem; } set { strXAPLSystem = value; } }
        /// <summary>
        /// GarrirelSystem has no DataPath partner among these properties. It sits between
        /// XAPLSystem and XAPLDataPath, which belong together.
        /// </summary>
        public string GarrirelSystem { get { return strGarrirelSystem; } set { strGarrirelSystem = value; } }
        public string XAPLDataPath { get { return strXAPLDataPath; } set { strXAPLDataPath = value; } }
        public string AdestTable { get { return strAdestTable; } set { strAdestTable = value; } }
        public string IRISServer { get { return strIRISServer; } set { strIRISServer = value; } }
        /// <summary>
        /// IRISDatabase is backed by strIRISdatabase. The letter case differs from the property
        /// name, which matters when searching a case-sensitive editor.
        /// </summary>
        public string IRISDatabase { get { return strIRISdatabase; } set { strIRISdatabase = value; } }
        public string PersonalTaxSystem { get { return strPersonalTaxSystem; } set { strPersonalTaxSystem = value; } }
        public string PersonalTaxDataPath { get { return strPersonalTaxDataPath; } set { strPersonalTaxDataPath = value; } }
        public string PersonalTaxReturnPDFPath { get { return strPersonalTaxReturnPDFPath; } set { strPersonalTaxReturnPDFPath = value; } }
        public string CorporationTaxSystem { get { return strCorporationTaxSystem; } set { strCorporationTaxSystem = value; } }
        public string CorporationTaxDataPath { get { return strCorporationTaxDataPath; } set { strCorporationTaxDataPath = value; } }
        /// <summary>
        /// The diary and lunch times are DateTime values. DateTime is a value type, so each read
        /// returns a copy, and changing that copy never alters the stored setting. Nothing checks
        /// that a From time comes before its To time.
        /// </summary>
        public DateTime DiaryWorkHrFrom { get { return dtWorkHrFrom; } set { dtWorkHrFrom = value; } }
        /// <summary>
        /// PHolidaySelCountries is declared between DiaryWorkHrFrom and DiaryWorkHrTo. It is a
        /// separate string and has no link to those two times.
        /// </summary>
        public string PHolidaySelCountries { get { return strPHolidaySelCountries; } set { strPHolidaySelCountries = value; } }
        /// <summary>
        /// DiaryWorkHrTo is backed by dtWorkHrTo, and DiaryWorkHrFrom by dtWorkHrFrom. The Diary
        /// prefix appears only on the property names.
        /// </summary>
        public DateTime DiaryWorkHrTo { get { return dtWorkHrTo; } set { dtWorkHrTo = value; } }
        public DateTime LunchHrFrom { get { return dtLunchHrFrom; } set { dtLunchHrFrom = value; } }
        public DateTime LunchHrTo { get { return dtLunchHrTo; } set { dtLunchHrTo = value; } }
        /// <summary>
        /// ID is an ordinary settable int like the rest. Nothing here prevents it from being
        /// reassigned after the object has been filled.
        /// </summary>
        public int ID { get { return intID; } set { intID = value; } }
        public string Output { get { return strOutput; } set { strOutput = value; } }
        /// <summary>
        /// The five ...Pos ints (client, job, office, department, year) are independent. Two of
        /// them may hold the same position number, and negative numbers are accepted.
        /// </summary>
        public int ClientPos { get { return intClientPos; } set { intClientPos = value; } }
        public int JobPos { get { return intJobPos; } set { intJobPos = value; } }
        public int OfficePos { get { return intOfficePos; } set { intOfficePos = value; } }
        public int DepartmentPos { get { return intDepartmentPos; } set { intDepartmentPos = value; } }
        public int YearPos { get { return intYearPos; } set { intYearPos = value; } }
        /// <summary>
        /// These Boolean settings hold only true or false. Unlike the string switches, they cannot
        /// be empty or null.
        /// </summary>
        public Boolean FolderStructure { get { return boolFolderStructure; } set { boolFolderStructure = value; } }
        public Boolean UseClientName { get { return boolUseClientName; } set { boolUseClientName = value; } }
        public Boolean ClientNameFirst { get { return boolClientNameFirst; } set { boolClientNameFirst = value; } }
        public Boolean UseJobName { get { return boolUseJobName; } set { boolUseJobName = value; } }
        public Boolean JobNameFirst { get { return boolJobNameFirst; } set { boolJobNameFirst = value; } }
        public Boolean UseStandardReports { get { return boolUseStandardReports; } set { boolUseStandardReports = value; } }
        /// <summary>
        /// StatementMessage plus StatementMessage1 to StatementMessage12 make thirteen separate
        /// string properties, not an array. Code that handles all of them must name each one, and
        /// adding a fourteenth means adding both a field and a property.
        /// </summary>
        public string StatementMessage { get { return strStatementMessage; } set { strStatementMessage = value; } }
        public string StatementMessage1 { get { return strStatementMessage1; } set { strStatementMessage1 = value; } }
        public string StatementMessage2 { get { return strStatementMessage2; } set { strStatementMessage2 = value; } }
        public string StatementMessage3 { get { return strStatementMessage3; } set { strStatementMessage3 = value; } }
        public string StatementMessage4 { get { return strStatementMessage4; } set { strStatementMessage4 = value; } }
        public string StatementMessage5 { get { return strStatementMessage5; } set { strStatementMessage5 = value; } }
        public string StatementMessage6 { get { return strStatementMessage6; } set { strStatementMessage6 = value; } }
        public string StatementMessage7 { get { return strStatementMessage7; } set { strStatementMessage7 = value; } }
        public string StatementMessage8 { get { return strStatementMessage8; } set { strStatementMessage8 = value; } }
        public string StatementMessage9 { get { return strStatementMessage9; } set { strStatementMessage9 = value; } }
        public string StatementMessage10 { get { return strStatementMessage10; } set { strStatementMessage10 = value; } }
        public string StatementMessage11 { get { return strStatementMessage11; } set { strStatementMessage11 = value; } }
        public string StatementMessage12 { get { return strStatementMessage12; } set { strStatementMessage12 = value; } }
        public Boolean UseUserDefinedReports { get { return boolUseUserDefinedReports; } set { boolUseUserDefinedReports = value; } }
        public Boolean ShowWIPWarning { get { return boolShowWIPWarning; } set { boolShowWIPWarning = value; } }
        public Boolean TSWeekDiaryFormat { get { return boolTSWeekDiaryFormat; } set { boolTSWeekDiaryFormat = value; } }
        /// <summary>
        /// ProformaAlert and IgnoreWIPAlert are separate strings. Setting one never clears or
        /// overrides the other; how they interact is decided by the readers.
        /// </summary>
        public string ProformaAlert { get { return strProformaAlert; } set { strProformaAlert = value; } }
        public string IgnoreWIPAlert { get { return strIgnoreWIPAlert; } set { strIgnoreWIPAlert = value; } }
        public string WIPDescNote { get { return strWIPDescNote; } set { strWIPDescNote = value; } }
        public string WordWrap { get { return strWordWrap; } set { strWordWrap = value; } }
        public string DraftBilling { get { return strDraftBilling; } set { strDraftBilling = value; } }
        /// <summary>
        /// Review and Approve are stored independently of DraftBilling. Nothing here requires
        /// DraftBilling to be set before these two can hold a value.
        /// </summary>
        public string Review { get { return strReview; } set { strReview = value; } }
        public string Approve { get { return strApprove; } set { strApprove = value; } }
        public string AutoNumDraftBills { get { return strAutoNumDraftBills; } set { strAutoNumDraftBills = value; } }
        public string RefNoMandetoryInBillCrn { get { return strRefNoMandetoryInBillCrn; } set { strRefNoMandetoryInBillCrn = value; } }
        /// <summary>
        /// ArchiveDocumentLocation is backed by strArcDocLocation. It is kept apart from
        /// DocumentLocation, so the two paths can differ or be equal.
        /// </summary>
        public string ArchiveDocumentLocation { get { return strArcDocLocation; } set { strArcDocLocation = value; } }
        public string TurnOffSuspenseCostCentreAlert { get { return strTurnOffSuspenseCostCentreAlert; } set { strTurnOffSuspenseCostCentreAlert = value; } }
        public Boolean TSAlert { get { return boolTSAlert; } set { boolTSAlert = value; } }
        /// <summary>
        /// TSFreq and TSTolerance are strings, not numbers. A value such as "5" must be parsed by
        /// the caller, and text that does not parse is still stored here without error.
        /// </summary>
        public string TSFreq { get { return strTSFreq; } set { strTSFreq = value; } }
        public string WIP_CC_Mismatch { get { return strWIP_CC_Mismatch; } set { strWIP_CC_Mismatch = value; } }
        public string TSTolerance { get { return strTSTolerance; } set { strTSTolerance = value; } }
        public Boolean AllowDrive { get { return boolAllowDrive; } set { boolAllowDrive = value; } }
        /// <summary>
        /// UseSameSequence and UseSamePurchaseSequence are backed by UseSameSequenceBCRN and
        /// UseSameSequencePurchaseBCRN. Those field names lack the str prefix the other string
        /// fields carry.
        /// </summary>
        public string UseSameSequence { get { return UseSameSequenceBCRN; } set { UseSameSequenceBCRN = value; } }
        public string UseSamePurchaseSequence { get { return UseSameSequencePurchaseBCRN; } set { UseSameSequencePurchaseBCRN = value; } }
        /// <summary>
        /// The connection values Server, Database and the LF... group are plain strings returned
        /// exactly as stored. Nothing here combines them into a connection or checks that they are
        /// filled.
        /// </summary>
        public string Database { get { return strDatabase; } set { strDatabase = value; } }
        public string Server { get { return strServer; } set { strServer = value; } }
        public string LFServer { get { return strLFServer; } set { strLFServer = value; } }
        public string LFDatabase { get { return strLFDatabase; } set { strLFDatabase = value; } }
        /// <summary>
        /// LFUserName is backed by strLFUser. The property name is longer than the field name.
        /// </summary>
        public string LFUserName { get { return strLFUser; } set { strLFUser = value; } }
        public string LFPassword { get { return strLFPassword; } set { strLFPassword = value; } }
        public string LFTable { get { return strLFTable; } set { strLFTable = value; } }
        public string PostProspectWIP { get { return strPostProspectWIP; } set { strPostProspectWIP = value; } }
        public string IncomingCallPrefix { get { return strIncomingCallPrefix; } set { strIncomingCallPrefix = value; } }
        public string OutgoingCallPrefix { get { return strOutgoingCallPrefix; } set { strOutgoingCallPrefix = value; } }
        /// <summary>
        /// MinPhoneNoLength takes any int. A value of 0 or less is stored unchanged, and how such a
        /// minimum is applied is up to the code that reads it.
        /// </summary>
        public int MinPhoneNoLength { get { return intMinPhoneNoLength; } set { intMinPhoneNoLength = value; } }
        /// <summary>
        /// PhoneCountryCode and PhoneAreaCode are strings, so leading zeros or a plus sign in the
        /// text stay exactly as entered.
        /// </summary>
        public string PhoneCountryCode { get { return strPhoneCountryCode; } set { strPhoneCountryCode = value; } }
        public string PhoneAreaCode { get { return strPhoneAreaCode; } set { strPhoneAreaCode = value; } }
        public string IsPYearAsBase { get { return strIsPYearAsBase; } set { strIsPYearAsBase = value; } }
        public string IsPostCodeLastLine { get { return strIsPostCodeLastLine; } set { strIsPostCodeLastLine = value; } }
        public string UseAddressLink { get { return strUseAddressLink; } set { strUseAddressLink = value; } }
        public string AutoAddSubContact { get { return strAutoAddSubContact; } set { strAutoAddSubContact = value; } }
        public string DeriveWebAddress { get { return strDeriveWebAddress; } set { strDeriveWebAddress = value; } }
        public string UseCommFolders { get { return strUseCommFolders; } set { strUseCommFolders = value; } }
        public string BankRecExcel { get { return strBankRecExcel; } set { strBankRecExcel = value; } }
        public string VATReturnExcel { get { return strVATReturnExcel; } set { strVATReturnExcel = value; } }
        /// <summary>
        /// Each mail-merge group (client, contact, prospect, supplier) has its own AutoSave,
        /// UseCommPath, RootPath, SubFolderPath and AddDate settings. Changing one group never
        /// changes another.
        /// </summary>
        public string AutoSaveClientMMerge { get { return strAutoSaveClientMMerge; } set { strAutoSaveClientMMerge = value; } }
        public string UseClientMMergeCommPath { get { return strUseClientMMergeCommPath; } set { strUseClientMMergeCommPath = value; } }
        public string ClientMMergeRootPath { get { return strClientMMergeRootPath; } set { strClientMMergeRootPath = value; } }
        /// <summary>
        /// ClientMMergeCodePos and ClientMMergeNamePos are independent ints. Both may hold the same
        /// value, and neither is range checked.
        /// </summary>
        public int ClientMMergeCodePos { get { return intClientMMergeCodePos; } set { intClientMMergeCodePos = value; } }
        public int ClientMMergeNamePos { get { return intClientMMergeNamePos; } set { intClientMMergeNamePos = value; } }
        public string ClientMMergeSubFolderPath { get { return strClientMMergeSubFolderPath; } set { strClientMMergeSubFolderPath = value; } }
        public string ClientMMergeAddDate { get { return strClientMMergeAddDate; } set { strClientMMergeAddDate = value; } }
        public string AutoSaveContactMMerge { get { return strAutoSaveContactMMerge; } set { strAutoSaveContactMMerge = value; } }
        public string UseContactMMergeCommPath { get { return strUseContactMMergeCommPath; } set { strUseContactMMergeCommPath = value; } }
        public string ContactMMergeRootPath { get { return strContactMMergeRootPath; } set { strContactMMergeRootPath = value; } }
        /// <summary>
        /// The contact group has only ContactMMergeNamePos. It has no CodePos, unlike the client,
        /// prospect and supplier groups.
        /// </summary>
        public int ContactMMergeNamePos { get { return intContactMMergeNamePos; } set { intContactMMergeNamePos = value; } }
        public string ContactMMergeSubFolderPath { get { return strContactMMergeSubFolderPath; } set { strContactMMergeSubFolderPath = value; } }
        public string ContactMMergeAddDate { get { return strContactMMergeAddDate; } set { strContactMMergeAddDate = value; } }
        public string AutoSaveProspectMMerge { get { return strAutoSaveProspectMMerge; } set { strAutoSaveProspectMMerge = value; } }
        public string UseProspectMMergeCommPath { get { return strUseProspectMMergeCommPath; } set { strUseProspectMMergeCommPath = value; } }
        public string ProspectMMergeRootPath { get { return strProspectMMergeRootPath; } set { strProspectMMergeRootPath = value; } }
        public int ProspectMMergeCodePos { get { return intProspectMMergeCodePos; } set { intProspectMMergeCodePos = value; } }
        public int ProspectMMergeNamePos { get { return intProspectMMergeNamePos; } set { intProspectMMergeNamePos = value; } }
        public string ProspectMMergeSubFolderPath { get { return strProspectMMergeSubFolderPath; } set { strProspectMMergeSubFolderPath = value; } }
        public string ProspectMMergeAddDate { get { return strProspectMMergeAddDate; } set { strProspectMMergeAddDate = value; } }
        public string AutoSaveSupplierMMerge { get { return strAutoSaveSupplierMMerge; } set { strAutoSaveSupplierMMerge = value; } }
        public string UseSupplierMMergeCommPath { get { return strUseSupplierMMergeCommPath; } set { strUseSupplierMMergeCommPath = value; } }
        public string SupplierMMergeRootPath { get { return strSupplierMMergeRootPath; } set { strSupplierMMergeRootPath = value; } }
        public int SupplierMMergeCodePos { get { return intSupplierMMergeCodePos; } set { intSupplierMMergeCodePos = value; } }
        public int SupplierMMergeNamePos { get { return intSupplierMMergeNamePos; } set { intSupplierMMergeNamePos = value; } }
        public string SupplierMMergeSubFolderPath { get { return strSupplierMMergeSubFolderPath; } set { strSupplierMMergeSubFolderPath = value; } }
        public string SupplierMMergeAddDate { get { return strSupplierMMergeAddDate; } set { strSupplierMMergeAddDate = value; } }
        public string UseBillParagraphDataEntry { get { return strUseBillParagraphDataEntry; } set { strUseBillParagraphDataEntry = value; } }
        public string ShowBillRTFReadOnly { get { return strShowBillRTFReadOnly; } set { strShowBillRTFReadOnly = value; } }
        public string UserCanChangePassword { get { return strUserCanChangePassword; } set { strUserCanChangePassword = value; } }
        public string EnhancedLinkedClientFunction { get { return strEnhancedLinkedClientFunction; } set { strEnhancedLinkedClientFunction = value; } }
        public string KeepContact1InMailMerge { get { return strKeepContact1InMailMerge; } set { strKeepContact1InMailMerge = value; } }
        public string AutoRecovery { get { return strAutoRecovery; } set { strAutoRecovery = value; } }
        /// <summary>
        /// DeletedFeeslog is backed by strDeletedFeesLog. The letter case of "log" differs between
        /// the property and the field.
        /// </summary>
        public string DeletedFeeslog { get { return strDeletedFeesLog; } set { strDeletedFeesLog = value; } }
        public string DonotCopyAddrJobs { get { return strDonotCopyAddrJobs; } set { strDonotCopyAddrJobs = value; } }
        /// <summary>
        /// The four DonotCreate...MMergeFolder strings sit alongside the AutoSave settings of the
        /// same groups. Nothing here keeps a group's DonotCreate value consistent with its AutoSave
        /// value.
        /// </summary>
        public string DonotCreateClientMMergeFolder { get { return strDonotCreateClientMMergeFolder; } set { strDonotCreateClientMMergeFolder = value; } }
        public string DonotCreateContactMMergeFolder { get { return strDonotCreateContactMMergeFolder; } set { strDonotCreateContactMMergeFolder = value; } }
        public string DonotCreateProspectMMergeFolder { get { return strDonotCreateProspectMMergeFolder; } set { strDonotCreateProspectMMergeFolder = value; } }
        public string DonotCreateSupplierMMergeFolder { get { return strDonotCreateSupplierMMergeFolder; } set { strDonotCreateSupplierMMergeFolder = value; } }
        public string UseReceiptOnly { get { return strUseReceiptOnly; } set { strUseReceiptOnly = value; } }
        public string SuppressWIPAllocationinBillBackingReport { get { return strSuppressWIPAllocationinBillBackingReport; } set { strSuppressWIPAllocationinBillBackingReport = value; } }
        public string EmailStatementPDF { get { return strEmailStatementPDF; } set { strEmailStatementPDF = value; } }
        public string EmailBillPDF { get { return strEmailBillPDF; } set { strEmailBillPDF = value; } }
        public string UseInterestCalculation { get { return strUseInterestCalculation; } set { strUseInterestCalculation = value; } }
        /// <summary>
        /// NomForIntCharged and VATForIntCharged are plain ints, stored with no check that they
        /// refer to an existing record.
        /// </summary>
        public int NomForIntCharged { get { return intNomForIntCharged; } set { intNomForIntCharged = value; } }
        public int VATForIntCharged { get { return intVATForIntCharged; } set { intVATForIntCharged = value; } }
        /// <summary>
        /// InterestRate and PostWhenIntOver are doubles stored with no rounding. A value written as
        /// 2.5 reads back as exactly 2.5, but a decimal such as 0.1 has no exact binary form.
        /// Negative values and NaN are also accepted.
        /// </summary>
        public double InterestRate { get { return dblInterestRate; } set { dblInterestRate = value; } }
        public double PostWhenIntOver { get { return dblPostWhenIntOver; } set { dblPostWhenIntOver = value; } }
        /// <summary>
        /// MinCreditTerms is an int with no lower bound. A value of 0 or a negative number is
        /// stored as given.
        /// </summary>
        public int  MinCreditTerms { get { return intMinCreditTerms; } set { intMinCreditTerms = value; } }
        public string UseInvoiceGenSuffix { get { return strUseInvoiceGenSuffix; } set { strUseInvoiceGenSuffix = value; } }
        public string UseGlobalFooter { get { return strUseGlobalFooter; } set { strUseGlobalFooter = value; } }
        /// <summary>
        /// FooterTextHTML and FooterText are separate fields. Setting one does not convert or
        /// update the other, so the two can hold different footers at the same time.
        /// </summary>
        public string FooterTextHTML { get { return strFooterTextHTML; } set { strFooterTextHTML = value; } }
        public string FooterText { get { return strFooterText; } set { strFooterText = value; } }
        public string FeesJournalinInterestCalc { get { return strFeesJournalinInterestCalc; } set { strFeesJournalinInterestCalc = value; } }
        /// <summary>
        /// IsMTDCCRepresent follows the same pass-through pattern as the other string switches. Any
        /// text is stored unchanged for callers to interpret.
        /// </summary>
        public string IsMTDCCRepresent { get { return strIsMTDCCRepresent; } set { strIsMTDCCRepresent = value; } }
    }
}
