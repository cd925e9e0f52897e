/*
 * Writes the practice-wide settings held on this partial class back to the SETTINGS table through
 * one parameterized UPDATE run inside a local transaction. UpdateData builds the SQL text first.
 * It then opens the shared Connection if it is closed, begins a transaction, declares typed
 * SqlParameters named after the placeholders, and copies each field or property into them, turning
 * some booleans into "Yes"/"No" and some empty strings into defaults. It returns true once the
 * commit completes, and false with ErrorMsg filled when a SqlException is raised. The finally
 * block disposes the command and transaction and restores the default cursor on every exit path,
 * including exceptions that escape the catch.
 */
using System;
using System.Data;
using System.Data.SqlTypes;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;

namespace VelroZo
{
    public partial class clsSettings
    {
        // Update your Database with User changes and Defaults
        // <returns>true - success, false - error</returns>
        public bool UpdateData()
        {
            // The whole SQL statement is built up in this one string and handed to the SqlCommand
            // constructor. The empty start value is replaced by the next assignment, so only the
            // concatenation that follows decides what the statement contains.
            string strUpdate = "";
            // Shows the wait cursor before any database work. Cursors.Default is put back only in
            // the finally block, so a normal commit, a caught SqlException and any other exception
            // that escapes all leave the cursor reset. If that reset were moved out of finally,
            // the wait cursor would stay visible after a failure.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            // Each fragment appended below ends in a comma, sometimes followed by a space, so the
            // pieces join into one comma-separated SET list. Only the final fragment ends without
            // one, because a comma just before the end of the statement is a T-SQL syntax error.
            // The statement has no WHERE clause, so every row in SETTINGS receives the same
            // values.
            strUpdate = "UPDATE SETTINGS SET ProdWIPCont = @ProdWIPCont,WIPBilledCont = @WIPBilledCont, WIPJournalCont = @WIPJournalCont, ";
            // Each placeholder in the list needs a parameter of the same name in pcmd.Parameters.
            // If one is missing, SQL Server rejects the whole statement at ExecuteNonQuery, which
            // arrives here as a SqlException and makes the method return false with nothing
            // written.
            strUpdate += "TimeOffOTCont = @TimeOffOTCont,HolidayCont = @HolidayCont,StudyLeaveCont = @StudyLeaveCont, ExamLeaveCont = @ExamLeaveCont, PHolidayCont = @PHolidayCont, ";
            // Each of the five user-defined leave slots takes a VarChar Desc and an Int Cont as
            // separate columns. The Desc and Cont values are assigned in matching pairs further
            // down, so adding a slot means a column pair here, two Add calls and two assignments.
            strUpdate += "UDLeave1Desc = @UDLeave1Desc, UDLeave1Cont = @UDLeave1Cont, UDLeave2Desc = @UDLeave2Desc, UDLeave2Cont = @UDLeave2Cont, ";
            strUpdate += "UDLeave3Desc = @UDLeave3Desc, UDLeave3Cont = @UDLeave3Cont, UDLeave4Desc = @UDLeave4Desc, UDLeave4Cont = @UDLeave4Cont, ";
            strUpdate += "UDLeave5Desc = @UDLeave5Desc, UDLeave5Cont = @UDLeave5Cont, ";
            // The position of a column within the SET list is independent of where its parameter
            // is declared or assigned. NonProdWIPCont and BillRaisedCont appear here, yet their
            // parameters are declared straight after ProdWIPCont.
            strUpdate += "NonProdWIPCont = @NonProdWIPCont, BillRaisedCont=@BillRaisedCont,";
            // DefOutlayJob is the only VarChar column in this run of Int values. Its parameter is
            // declared VarChar, and the DefOutlayJob member is copied into it unchanged.
            strUpdate += "ProfitLossCont=@ProfitLossCont, LossCont=@LossCont, DefOutlayJob=@DefOutlayJob,WriteOffCont=@WriteOffCont,OutlayCont=@OutlayCont,AccruedCont=@AccruedCont, ";
            strUpdate += "FeesLedgerCont = @FeesLedgerCont, FeesLedgerDisc = @FeesLedgerDisc, VATCont = @VATCont,";
            // PurchLedgCont and PurchDiscountCont are fed by members with longer names,
            // PurchaseLedgCont and PurchaseDiscountCont. A search for the column name alone will
            // not find the source field; the link exists only in the assignment statements.
            strUpdate += "DebtorsCont = @DebtorsCont,ProformaVATCont = @ProformaVATCont, PurchLedgCont = @PurchLedgCont, PurchDiscountCont = @PurchDiscountCont, ";
            strUpdate += "NominalOutlayCont = @NominalOutlayCont, NominalAcrulCont=@NominalAcrulCont, ";
            // The column spellings here must match the table exactly, whatever the members are
            // called. NominalBankCont is filled from DefaultBankAccount, NominalAcrulCont from
            // NominalAccrualControl, and NominalPrePaylCont from NominalPrepaymentControl.
            strUpdate += "NominalPrePaylCont=@NominalPrePaylCont, NominalBankCont=@NominalBankCont, NominalBadDebtsCont = @NominalBadDebtsCont, ";
            // The client, job, staff and supplier code blocks share one shape. An AutoCodeGen flag
            // is sent as text through ToString, followed by NoChars and Position Int columns for
            // each code segment, then a SystemDesc and SystemNoChars pair. RetProfCont on this
            // line takes its value from RetainedProfitAccount.
            strUpdate += "RetProfCont=@RetProfCont, CAutoCodeGen=@CAutoCodeGen, ";
            // The client block has five segments, each with a NoChars and a Position column:
            // CClient, COffice, CPartner, CDept and CManager. The Position columns are filled from
            // members ending in Pos, such as CClientPos, rather than Position.
            strUpdate += "CClientNoChars=@CClientNoChars, COfficeNoChars=@COfficeNoChars, ";
            strUpdate += "CPartnerNoChars=@CPartnerNoChars, CDeptNoChars=@CDeptNoChars, ";
            strUpdate += "CManagerNoChars=@CManagerNoChars, CClientPosition=@CClientPosition, ";
            strUpdate += "COfficePosition=@COfficePosition, CPartnerPosition=@CPartnerPosition,";
            strUpdate += "CDeptPosition=@CDeptPosition, CManagerPosition=@CManagerPosition, ";
            strUpdate += "ClientSystemDesc=@ClientSystemDesc, ";
            // Column SelectClientsBy is bound to placeholder @SelectClientBy, whose value comes
            // from ClientSearchBy. The column name, the placeholder and the member all differ;
            // only the placeholder has to match the name used in the Add call and the indexer.
            // ClientAutoGenStartingNo is the only Int among the three ClientAutoGen columns.
            strUpdate += "ClientSystemNoChars=@ClientSystemNoChars,CAutoGenFileAsSoleTrader=@CAutoGenFileAsSoleTrader,ClientAutoGenStartingNo=@ClientAutoGenStartingNo,ClientAutoGenUseSuffix=@ClientAutoGenUseSuffix,SelectClientsBy=@SelectClientBy,";
            strUpdate += "JAutoCodeGen=@JAutoCodeGen, ";
            // Besides the job, office, partner, dept and manager segments, the job code block
            // carries a client segment through JClientNoChars and JClientPosition. That gives six
            // NoChars and six Position columns, against five of each in the client block.
            strUpdate += "JJobNoChars=@JJobNoChars, JOfficeNoChars=@JOfficeNoChars, JClientNoChars=@JClientNoChars, JClientPosition=@JClientPosition, ";
            strUpdate += "JPartnerNoChars=@JPartnerNoChars, JDeptNoChars=@JDeptNoChars, ";
            strUpdate += "JManagerNoChars=@JManagerNoChars, JJobPosition=@JJobPosition, ";
            strUpdate += "JOfficePosition=@JOfficePosition, JPartnerPosition=@JPartnerPosition,";
            strUpdate += "JDeptPosition=@JDeptPosition, JManagerPosition=@JManagerPosition, ";
            strUpdate += "JobSystemDesc=@JobSystemDesc,";
            strUpdate += "JobSystemNoChars=@JobSystemNoChars,";
            // The staff block splits the staff name into SStaffSurName and SStaffForeName
            // segments, each with its own NoChars and Position column. Together with office,
            // partner, dept and manager, that makes six pairs.
            strUpdate += "SAutoCodeGen=@SAutoCodeGen,";
            strUpdate += "SStaffSurNameNoChars=@SStaffSurNameNoChars,";
            strUpdate += "SStaffForeNameNoChars=@SStaffForeNameNoChars, SOfficeNoChars=@SOfficeNoChars, ";
            strUpdate += "SPartnerNoChars=@SPartnerNoChars, SDeptNoChars=@SDeptNoChars, ";
            strUpdate += "SManagerNoChars=@SManagerNoChars, SStaffSurNamePosition=@SStaffSurNamePosition,";
            strUpdate += "SStaffForeNamePosition=@SStaffForeNamePosition,";
            strUpdate += "SOfficePosition=@SOfficePosition, SPartnerPosition=@SPartnerPosition,";
            strUpdate += "SDeptPosition=@SDeptPosition, SManagerPosition=@SManagerPosition, ";
            strUpdate += "StaffSystemDesc=@StaffSystemDesc, ";
            strUpdate += "StaffSystemNoChars=@StaffSystemNoChars, ";
            // The supplier block has a single segment, PSupplierNoChars, and no Position column,
            // unlike the client, job and staff blocks.
            strUpdate += "PAutoCodeGen = @PAutoCodeGen, ";
            strUpdate += "PSupplierNoChars = @PSupplierNoChars, ";
            strUpdate += "SupplierSystemDesc = @SupplierSystemDesc, ";
            strUpdate += "SupplierSystemNoChars = @SupplierSystemNoChars,";
            // WIPMinutes and the eight WIPHours columns are Float. Their values are rebuilt as
            // double through double.Parse on each member's ToString output before binding.
            // TimeSheetReview, ShowTenClients, ActivityCode and WIPTrType are VarChar and also
            // receive ToString text.
            strUpdate += "WIPTrType=@WIPTrType,TimeSheetReview=@TimeSheetReview, ShowTenClients=@ShowTenClients, ActivityCode=@ActivityCode, WIPMinutes=@WIPMinutes,";
            // WIPHours1 to WIPHours7 are filled in order from MondayWIPHours through
            // SundayWIPHours, while WIPHours itself comes from the separate WIPHours member.
            strUpdate += "WIPHours=@WIPHours, WIPHours1=@WIPHours1, WIPHours2=@WIPHours2, WIPHours3=@WIPHours3, WIPHours4=@WIPHours4, ";
            strUpdate += "WIPHours5=@WIPHours5, WIPHours6=@WIPHours6, WIPHours7=@WIPHours7, ";
            strUpdate += "RndOffTSAmt=@RndOffTSAmt, SetDefTimeValueToZero=@SetDefTimeValueToZero, AutoInvoice=@AutoInvoice, ShowLinkedClientName=@ShowLinkedClientName, ";
            // InvCrnDocPath is bound as NText and filled from DocumentLocation, so a long path is
            // not cut to a VarChar length. AutoInvoice, AutoAllocate and InvoiceType are copied
            // from str-prefixed fields without conversion.
            strUpdate += "AutoSubConAddress = @AutoSubConAddress, AutoAllocate=@AutoAllocate, InvoiceType=@InvoiceType, InvCrnDocPath=@InvCrnDocPath, ";
            // Each mail server is stored as a VarChar host paired with an Int port. POPServer and
            // IMAPServer pass through ToString before binding; SMTPServer is bound as it is.
            strUpdate += "POPServer = @POPServer, POPPort = @POPPort,";
            strUpdate += "IMAPServer = @IMAPServer, IMAPPort = @IMAPPort,";
            strUpdate += "SMTPServer = @SMTPServer, SMTPPort = @SMTPPort,";
            strUpdate += "AttachmentStore = @AttachmentStore, SendMailUsingInternet = @SendMailUsingInternet, SMSProvider = @SMSProvider, ";
            // SMSSubscriberPwd and the SMS proxy settings are copied straight from their members.
            // SMSProxyPort is declared VarChar, even though the three mail ports are Int.
            strUpdate += "SMSSubscriberID = @SMSSubscriberID, SMSSubscriberPwd = @SMSSubscriberPwd, SMSApiID = @SMSApiID, ";
            strUpdate += "SMSUseProxy = @SMSUseProxy, SMSProxyAddress = @SMSProxyAddress, ";
            // CallbackNo is filled from the SMSCallback member, not from a member named after the
            // column.
            strUpdate += "SMSProxyPort = @SMSProxyPort, SMSProxyUserName = @SMSProxyUserName, SMSProxyPassword = @SMSProxyPassword,CallbackNo = @CallbackNo, ";
            // LastChangedBy and LastChangedOn are not user settings. They come from UserID and
            // DateTime.Now at the moment the parameters are filled, so every successful save
            // stamps them afresh.
            strUpdate += "LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn, ";
            strUpdate += "BatchPeriod = @BatchPeriod, ";
            strUpdate += "NetToGross = @NetToGross, PracticeName = @Practicename, ";
            // Column AddrID1 is set from placeholder @AddrID, which holds the Int from the AddrID
            // member. The remaining contact columns take same-named VarChar parameters.
            strUpdate += "AddrID1 = @AddrID, Phone1 = @Phone1, Phone2 = @Phone2, Mobile1 = @Mobile1, Mobile2 = @Mobile2, Fax = @Fax, ";
            // VATNumber and CurrencySymbol come from PracticeVATNumber and PracticeCurrencySymbol.
            // CurrencyID is the only Int in this fragment.
            strUpdate += "Email1 = @Email1, Email2 = @Email2, Web = @Web, Other1 = @Other1, Other2 = @Other2, VATNumber = @VATNumber, CurrencyID = @CurrencyID,CurrencySymbol=@CurrencySymbol,";
            strUpdate += "WIPStyle = @WIPStyle, UseActivity = @UseActivity,UseOffice = @UseOffice, UseDept = @UseDept, ";
            // The Use* switches and related flags here are VarChar and receive their members'
            // existing text, with no Yes/No conversion in this method. JOfficeSuffix is filled
            // from OfficeSufficOnJobCode, and AutoConvertProforma from
            // AutoConvertProformaOnceReceiptAllocated.
            strUpdate += "UseManager = @UseManager,UseDefJobs = @UseDefJobs, UseRecJobs = @UseRecJobs, UseCostCentre = @UseCostCentre,UseQuotes = @UseQuotes,AutoConvertProforma=@AutoConvertProforma,JOfficeSuffix=@JOfficeSuffix,AutoAddQuoteforNewJobs=@AutoAddQuoteforNewJobs,PostTimeByJobOnly=@PostTimeByJobOnly, UseSkype = @UseSkype, UsePublishForDocument = @UsePublishForDocument,EMailStatementstoAccountsDepartment=@EMailStatementstoAccountsDepartment, ";
            // Column CheckRecEntries is bound to @GenRecEntries and filled from
            // GenerateRecEntries. The three Aged pairs that start here each store a PrdNo and a
            // Type as Int.
            strUpdate += "ShowClientWithJob = @ShowClientWithJob, CheckRecEntries = @GenRecEntries, AgedDebtPrdNo = @AgedDebtPrdNo, ";
            strUpdate += "AgedDebtType = @AgedDebtType, AgedCredPrdNo = @AgedCredPrdNo, ";
            strUpdate += "AgedCredType = @AgedCredType, AgedWIPPrdNo = @AgedWIPPrdNo, ";
            strUpdate += "AgedWIPType = @AgedWIPType, ZeroToChar = @ZeroToChar, ";
            strUpdate += "VATOnPayment = @VATOnPayment, VATOnReceipt = @VATOnReceipt, ";
            // The four Exceeds columns take their values from members prefixed ActionOn; for
            // example, WIPLimitExceeds is filled from ActionOnWIPLimitExceeds.
            strUpdate += "WIPLimitExceeds = @WIPLimitExceeds, FeesLimitExceeds = @FeesLimitExceeds, ";
            strUpdate += "WIPBudgetExceeds = @WIPBudgetExceeds, FeesBudgetExceeds = @FeesBudgetExceeds, ";
            // CostCentreID and SuspenseCCID are declared VarChar, so both identifiers are sent as
            // text. CostCentreID takes its value from DefaultCCID.
            strUpdate += "CostCentreID = @CostCentreID, SuspenseCCID = @SuspenseCCID, ";
            strUpdate += "IndExpPrefix = @IndExpPrefix, StartIndExpNo = @StartIndExpNo, ";
            // Each numbering scheme pairs a VarChar prefix with an Int starting number:
            // IndExpPrefix with StartIndExpNo, LodgementPrefix with StartLodgementNo, and
            // ReceiptPrefix with StartReceiptNo. BuildLodgAmt, AutoLodgement and AutoReceipt are
            // VarChar flags.
            strUpdate += "BuildLodgAmt = @BuildLodgAmt, AutoLodgement = @AutoLodgement, LodgementPrefix = @LodgementPrefix, StartLodgementNo = @StartLodgementNo, ";
            strUpdate += "AutoReceipt = @AutoReceipt, ReceiptPrefix = @ReceiptPrefix, StartReceiptNo = @StartReceiptNo, ";
            // PrefixLodgementDigit and PrefixReceiptDigit are Int parameters, while the
            // PrefixDigit column written further on is VarChar.
            strUpdate += "PrefixLodgementDigit=@PrefixLodgementDigit,PrefixReceiptDigit=@PrefixReceiptDigit,";
            // These external-system settings mix VarChar switches with NText data paths.
            // SAPDataPath, CosecDataPath, AdestDataPath and XAPLDataPath are NText; the server,
            // database, table and LF credential columns are VarChar. INVUDatabase and INVUServer
            // take their values from the generically named strDatabase and strServer.
            strUpdate += "SAPSystem = @SAPSystem, SAPDataPath = @SAPDataPath, CosecSystem = @CosecSystem, CosecDataPath = @CosecDataPath, IRISSystem = @IRISSystem, IRISDatabase= @IRISDatabase, IRISServer=@IRISServer, AdestSystem = @AdestSystem, AdestDataPath = @AdestDataPath,XAPLSystem = @XAPLSystem,XAPLDataPath = @XAPLDataPath,GarrirelSystem = @GarrirelSystem,AdestTable = @AdestTable,INVUDatabase = @INVUDatabase,INVUServer = @INVUServer,LFServer=@LFServer,LFDatabase=@LFDatabase,LFUserName=@LFUserName,LFPassword=@LFPassword, LFTable=@LFTable, ";
            // MinPhoneNoLength is the only Int in this fragment. The call prefixes, country and
            // area codes and the remaining flags are bound as VarChar text.
            strUpdate += "PostProspectWIP=@PostProspectWIP, IncomingCallPrefix=@IncomingCallPrefix, OutgoingCallPrefix=@OutgoingCallPrefix, MinPhoneNoLength=@MinPhoneNoLength, PhoneCountryCode = @PhoneCountryCode, PhoneAreaCode = @PhoneAreaCode, IsPYearAsBase=@IsPYearAsBase, IsPostCodeLastLine=@IsPostCodeLastLine,UseAddressLink=@UseAddressLink,AutoAddSubContact=@AutoAddSubContact,DeriveWebAddress=@DeriveWebAddress,UseCommFolders=@UseCommFolders,PHolidaySelCountries=@PHolidaySelCountries, ";
            // PersonalTaxDataPath, PersonalTaxReturnPDFPath and CorporationTaxDataPath are NText,
            // like the other data path columns. The two System columns are VarChar.
            strUpdate += "PersonalTaxSystem=@PersonalTaxSystem, PersonalTaxDataPath=@PersonalTaxDataPath, PersonalTaxReturnPDFPath=@PersonalTaxReturnPDFPath, CorporationTaxSystem=@CorporationTaxSystem, CorporationTaxDataPath=@CorporationTaxDataPath, ";
            // The eight template columns come in pairs: bill and credit note, Stand and Prof, each
            // with a WIP and a non-WIP variant. All are VarChar and copied straight from their
            // str-prefixed fields.
            strUpdate += "TemplateFormat=@TemplateFormat, BillStandWIPTemp=@BillStandWIPTemp, BillStandTemp=@BillStandTemp, ";
            strUpdate += "BillProfWIPTemp=@BillProfWIPTemp, BillProfTemp=@BillProfTemp, ";
            strUpdate += "CrNoteStandWIPTemp=@CrNoteStandWIPTemp, CrNoteStandTemp=@CrNoteStandTemp, ";
            strUpdate += "CrNoteProfWIPTemp=@CrNoteProfWIPTemp, CrNoteProfTemp=@CrNoteProfTemp, PrefixDigit=@PrefixDigit, ";
            // DiaryStartTime and DiaryEndTime take full DateTime values from dtWorkHrFrom and
            // dtWorkHrTo. SQL Server's datetime type cannot hold dates before 1753, so an unset
            // DateTime in either field fails when the command executes.
            strUpdate += "DiaryStartTime=@DiaryStartTime,DiaryEndTime=@DiaryEndTime, ";
            // DecimalAutoInvRecBill is Int and comes from intDecimalAutoInvRecBill.
            // PassAllTimeSheet, PassAllExpense and AutoSaveTimeSheet are not copied from strings;
            // they are written as Yes or No from boolean fields.
            strUpdate += "AutoInvRecBill=@AutoInvRecBill,DecimalAutoInvRecBill=@DecimalAutoInvRecBill, StaffCostCentreTime=@StaffCostCentreTime, PassAllTimeSheet=@PassAllTimeSheet,";
            strUpdate += "PassAllExpense=@PassAllExpense, AutoSaveTimeSheet=@AutoSaveTimeSheet,HideClosedClients=@HideClosedClients,HideClosedSuppliers=@HideClosedSuppliers,";
            // ClientBankAcAssetCont and ClientBankAcLiabilityCont here, and CloseWIPPL, CloseWIPBS
            // and CurrencyGainLoss on the next fragment, are Int. UseStandardReports is written as
            // Yes or No from a boolean.
            strUpdate += "ClientBankAcAssetCont=@ClientBankAcAssetCont,ClientBankAcLiabilityCont=@ClientBankAcLiabilityCont,";
            strUpdate += "CloseWIPPL=@CloseWIPPL,CloseWIPBS=@CloseWIPBS,CurrencyGainLoss=@CurrencyGainLoss,UseStandardReports=@UseStandardReports,StatementMessage=@StatementMessage,";
            // StatementMessage plus StatementMessage1 to StatementMessage12 give thirteen NText
            // columns. Each is copied unchanged from the str field with the same number.
            strUpdate += "StatementMessage1 = @StatementMessage1,StatementMessage2 = @StatementMessage2, StatementMessage3 = @StatementMessage3, StatementMessage4 = @StatementMessage4, StatementMessage5 = @StatementMessage5,StatementMessage6 = @StatementMessage6,StatementMessage7=@StatementMessage7, ";
            strUpdate += "StatementMessage8 = @StatementMessage8, StatementMessage9 = @StatementMessage9, StatementMessage10 = @StatementMessage10, StatementMessage11 = @StatementMessage11,StatementMessage12=@StatementMessage12, ";
            strUpdate += "UseUserDefinedReports=@UseUserDefinedReports, ";
            strUpdate += "ShowWIPWarning=@ShowWIPWarning, TSWeekDiaryFormat=@TSWeekDiaryFormat, ";
            // Several columns here get defaults when their source string is empty. ProformaAlert
            // and IgnoreWIPAlert become Ask, WIPDescNote becomes WIP Description, and WordWrap,
            // DraftBilling, Review, Approve, AutoNumDraftBills and RefNoMandatoryinBillCrn become
            // No. TSAlert and AllowDriveToClose come from booleans, and LunchStartTime and
            // LunchEndTime are DateTime.
            strUpdate += "ProformaAlert=@ProformaAlert, IgnoreWIPAlert=@IgnoreWIPAlert,WIPDescNote=@WIPDescNote,WordWrap=@WordWrap,DraftBilling=@DraftBilling,Review=@Review,Approve=@Approve,AutoNumDraftBills=@AutoNumDraftBills,RefNoMandatoryinBillCrn=@RefNoMandatoryinBillCrn,TSAlert=@TSAlert,TSFreq=@TSFreq,TSTolerance=@TSTolerance,WIP_CC_Mismatch=@WIP_CC_Mismatch,AllowDriveToClose=@AllowDriveToClose,LunchStartTime=@LunchStartTime,LunchEndTime=@LunchEndTime,SameSequenceForBillCRN=@SameSequenceForBillCRN,SameSequenceForPurchaseBillCRN=@SameSequenceForPurchaseBillCRN,HideClosedJobs=@HideClosedJobs,";
            // BankRecExcel and VATReturnExcel are VarChar flags copied from members of the same
            // name.
            strUpdate += "BankRecExcel=@BankRecExcel,VATReturnExcel=@VATReturnExcel,";
            // The mail merge settings repeat for Client, Contact, Prospect and Supplier. The
            // Contact group has no CodePos column, so it writes six columns against seven for each
            // of the others.
            strUpdate += "AutoSaveClientMMerge=@AutoSaveClientMMerge,UseClientMMergeCommPath=@UseClientMMergeCommPath,ClientMMergeRootPath=@ClientMMergeRootPath,ClientMMergeCodePos=@ClientMMergeCodePos,";
            strUpdate += "ClientMMergeNamePos=@ClientMMergeNamePos,ClientMMergeSubFolderPath=@ClientMMergeSubFolderPath,ClientMMergeAddDate=@ClientMMergeAddDate,";
            strUpdate += "AutoSaveContactMMerge=@AutoSaveContactMMerge,UseContactMMergeCommPath=@UseContactMMergeCommPath,ContactMMergeRootPath=@ContactMMergeRootPath,";
            strUpdate += "ContactMMergeNamePos=@ContactMMergeNamePos,ContactMMergeSubFolderPath=@ContactMMergeSubFolderPath,ContactMMergeAddDate=@ContactMMergeAddDate,";
            strUpdate += "AutoSaveProspectMMerge=@AutoSaveProspectMMerge,UseProspectMMergeCommPath=@UseProspectMMergeCommPath,ProspectMMergeRootPath=@ProspectMMergeRootPath,ProspectMMergeCodePos=@ProspectMMergeCodePos,";
            strUpdate += "ProspectMMergeNamePos=@ProspectMMergeNamePos,ProspectMMergeSubFolderPath=@ProspectMMergeSubFolderPath,ProspectMMergeAddDate=@ProspectMMergeAddDate,";
            strUpdate += "AutoSaveSupplierMMerge=@AutoSaveSupplierMMerge,UseSupplierMMergeCommPath=@UseSupplierMMergeCommPath,SupplierMMergeRootPath=@SupplierMMergeRootPath,SupplierMMergeCodePos=@SupplierMMergeCodePos,";
            strUpdate += "SupplierMMergeNamePos=@SupplierMMergeNamePos,SupplierMMergeSubFolderPath=@SupplierMMergeSubFolderPath,SupplierMMergeAddDate=@SupplierMMergeAddDate, ";
            // These flags are VarChar and copied as they are. DeletedFeesLog is filled from a
            // member spelled DeletedFeeslog.
            strUpdate += "UseBillParagraphDataEntry=@UseBillParagraphDataEntry,ShowBillRTFReadOnly=@ShowBillRTFReadOnly,UserCanChangePassword=@UserCanChangePassword,EnhancedLinkedClientFunction=@EnhancedLinkedClientFunction,KeepContact1InMailMerge=@KeepContact1InMailMerge,AutoRecovery=@AutoRecovery,DeletedFeesLog=@DeletedFeesLog,DonotCopyAddrJobs=@DonotCopyAddrJobs, ";
            // The four DonotCreate flags, one per mail merge group, are VarChar and copied from
            // same-named members.
            strUpdate += "DonotCreateClientMMergeFolder=@DonotCreateClientMMergeFolder,DonotCreateContactMMergeFolder=@DonotCreateContactMMergeFolder,DonotCreateProspectMMergeFolder=@DonotCreateProspectMMergeFolder,DonotCreateSupplierMMergeFolder=@DonotCreateSupplierMMergeFolder, ";
            // DirectExpenseCont and InDirectExpenseCont are Int columns.
            strUpdate += "DirectExpenseCont=@DirectExpenseCont,InDirectExpenseCont=@InDirectExpenseCont, ";
            // SuppressWIPAllocBillBackRep takes its value from
            // SuppressWIPAllocationinBillBackingReport. TurnOffSuspenseCostCentreAlert is assigned
            // from strTurnOffSuspenseCostCentreAlert before any other value.
            strUpdate += "UseReceiptOnly=@UseReceiptOnly,SuppressWIPAllocBillBackRep=@SuppressWIPAllocBillBackRep,EmailStatementPDF=@EmailStatementPDF,EmailBillPDF=@EmailBillPDF,TurnOffSuspenseCostCentreAlert=@TurnOffSuspenseCostCentreAlert, ";
            // This last fragment ends without a comma, closing the SET list and the statement. A
            // column added after IsMTDCCRepresent needs a comma added here first. InterestRate and
            // PostWhenIntOver are Float; NomForIntCharged, VATForIntCharged and MinCreditTerms are
            // Int; the rest are VarChar.
            strUpdate += "UseInterestCalculation=@UseInterestCalculation,NomForIntCharged=@NomForIntCharged,VATForIntCharged=@VATForIntCharged,InterestRate=@InterestRate,PostWhenIntOver=@PostWhenIntOver,MinCreditTerms=@MinCreditTerms,UseInvoiceGenSuffix=@UseInvoiceGenSuffix,FeesJournalinInterestCalc=@FeesJournalinInterestCalc,IsMTDCCRepresent=@IsMTDCCRepresent ";
            // Declared outside the try and set to null so the catch and finally blocks can reach
            // them and test whether they were created before an exception.
            SqlCommand pcmd = null;
            // Stays null if opening the connection or starting the transaction fails. The rollback
            // and dispose steps check for that.
            SqlTransaction ptrans = null;
            try
            {
                // The command is bound to the class's shared Connection. Creating it sends nothing
                // to the server; the first round trip is the Open below or, if already open,
                // ExecuteNonQuery.
                pcmd = new SqlCommand(strUpdate, Connection);
                // Only a Closed connection is opened; one that is already open is reused as it is.
                // The method leaves the connection open on return either way.
                if (Connection.State == ConnectionState.Closed)
                    Connection.Open();
                // BeginTransaction throws InvalidOperationException if the connection already has
                // a pending transaction, because SqlConnection does not support parallel
                // transactions. That exception is not a SqlException, so it escapes the catch
                // below after finally has run.
                ptrans = Connection.BeginTransaction();
                // A command run on a connection with a pending local transaction must have its
                // Transaction property set to that transaction, or ExecuteNonQuery throws. With it
                // set, the single UPDATE is committed or rolled back as one unit.
                pcmd.Transaction = ptrans;
                // Parameters are declared in a different order from the SET list. SqlClient
                // matches placeholders to parameters by name, so order does not matter, but every
                // name used later with the indexer must be added here. No sizes are given, so
                // VarChar and NText lengths are inferred from each value at execution.
                pcmd.Parameters.Add(new SqlParameter("@ProdWIPCont", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@NonProdWIPCont", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@BillRaisedCont", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@ProfitLossCont", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@LossCont", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@DefOutlayJob", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@WriteOffCont", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@OutlayCont", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@AccruedCont", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@WIPBilledCont", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@WIPJournalCont", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@TimeOffOTCont", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@HolidayCont", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@StudyLeaveCont", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@ExamLeaveCont", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@PHolidayCont", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@UDLeave1Desc", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@UDLeave1Cont", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@UDLeave2Desc", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@UDLeave2Cont", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@UDLeave3Desc", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@UDLeave3Cont", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@UDLeave4Desc", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@UDLeave4Cont", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@UDLeave5Desc", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@UDLeave5Cont", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@FeesLedgerCont", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@FeesLedgerDisc", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@VATCont", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@DebtorsCont", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@ProformaVATCont", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@PurchLedgCont", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@PurchDiscountCont", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@NominalOutlayCont", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@NominalAcrulCont", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@NominalPrePaylCont", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@NominalBankCont", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@NominalBadDebtsCont", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@RetProfCont", SqlDbType.Int));
                // The four AutoCodeGen parameters are VarChar because their values are produced by
                // ToString on the members, whatever type those members have.
                pcmd.Parameters.Add(new SqlParameter("@CAutoCodeGen", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@CClientNoChars", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@COfficeNoChars", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@CPartnerNoChars", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@CDeptNoChars", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@CManagerNoChars", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@CClientPosition", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@COfficePosition", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@CPartnerPosition", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@CDeptPosition", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@CManagerPosition", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@ClientSystemDesc", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@ClientSystemNoChars", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@CAutoGenFileAsSoleTrader", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@ClientAutoGenStartingNo", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@ClientAutoGenUseSuffix", SqlDbType.VarChar));
                // Named @SelectClientBy to match the placeholder, which writes to column
                // SelectClientsBy.
                pcmd.Parameters.Add(new SqlParameter("@SelectClientBy", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@JAutoCodeGen", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@JJobNoChars", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@JOfficeNoChars", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@JClientNoChars", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@JClientPosition", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@JPartnerNoChars", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@JDeptNoChars", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@JManagerNoChars", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@JJobPosition", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@JOfficePosition", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@JPartnerPosition", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@JDeptPosition", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@JManagerPosition", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@JobSystemDesc", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@JobSystemNoChars", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@SAutoCodeGen", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@SStaffSurNameNoChars", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@SStaffForeNameNoChars", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@SOfficeNoChars", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@SPartnerNoChars", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@SDeptNoChars", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@SManagerNoChars", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@SStaffSurNamePosition", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@SStaffForeNamePosition", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@SOfficePosition", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@SPartnerPosition", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@SDeptPosition", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@SManagerPosition", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@StaffSystemDesc", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@StaffSystemNoChars", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@PAutoCodeGen", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@PSupplierNoChars", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@SupplierSystemDesc", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@SupplierSystemNoChars", SqlDbType.Int));

                // The diary times are declared here, and the lunch times of the same DateTime type
                // much later. Both pairs are assigned together further down, since values are
                // looked up by name.
                pcmd.Parameters.Add(new SqlParameter("@DiaryStartTime", SqlDbType.DateTime));
                pcmd.Parameters.Add(new SqlParameter("@DiaryEndTime", SqlDbType.DateTime));
                pcmd.Parameters.Add(new SqlParameter("@TimeSheetReview", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@ShowTenClients", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@ActivityCode", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@WIPTrType", SqlDbType.VarChar));
                // SqlDbType.Float corresponds to a .NET double, which is why the WIP time values
                // are converted with double.Parse before assignment.
                pcmd.Parameters.Add(new SqlParameter("@WIPMinutes", SqlDbType.Float));
                pcmd.Parameters.Add(new SqlParameter("@WIPHours", SqlDbType.Float));
                pcmd.Parameters.Add(new SqlParameter("@WIPHours1", SqlDbType.Float));
                pcmd.Parameters.Add(new SqlParameter("@WIPHours2", SqlDbType.Float));
                pcmd.Parameters.Add(new SqlParameter("@WIPHours3", SqlDbType.Float));
                pcmd.Parameters.Add(new SqlParameter("@WIPHours4", SqlDbType.Float));
                pcmd.Parameters.Add(new SqlParameter("@WIPHours5", SqlDbType.Float));
                pcmd.Parameters.Add(new SqlParameter("@WIPHours6", SqlDbType.Float));
                pcmd.Parameters.Add(new SqlParameter("@WIPHours7", SqlDbType.Float));
                // RndOffTSAmt and SetDefTimeValueToZero are VarChar. They receive the ToString
                // output of RoundOffTSAmt and SetDefNonChTimeValueToZero.
                pcmd.Parameters.Add(new SqlParameter("@RndOffTSAmt", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@SetDefTimeValueToZero", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@POPServer", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@POPPort", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@IMAPServer", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@IMAPPort", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@SMTPServer", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@SMTPPort", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@AttachmentStore", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@SendMailUsingInternet", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@SMSProvider", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@SMSSubscriberID", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@SMSSubscriberPwd", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@SMSApiID", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@SMSUseProxy", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@SMSProxyAddress", SqlDbType.VarChar));
                // SMSProxyPort is declared VarChar, unlike the Int POP, IMAP and SMTP ports
                // declared just above, so its value is sent as text.
                pcmd.Parameters.Add(new SqlParameter("@SMSProxyPort", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@SMSProxyUserName", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@SMSProxyPassword", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@CallbackNo", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@AutoInvoice", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@ShowLinkedClientName", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@AutoSubConAddress", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@AutoAllocate", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@InvoiceType", SqlDbType.VarChar));
                // NText is used here and for the external data paths and statement messages, so
                // those values are not limited to a VarChar column length.
                pcmd.Parameters.Add(new SqlParameter("@InvCrnDocPath", SqlDbType.NText));
                // LastChangedBy is an Int fed from UserID, and LastChangedOn a DateTime fed from
                // DateTime.Now.
                pcmd.Parameters.Add(new SqlParameter("@LastChangedBy", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@LastChangedOn", SqlDbType.DateTime));
                pcmd.Parameters.Add(new SqlParameter("@BatchPeriod", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@NetToGross", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@PracticeName", SqlDbType.VarChar));
                // @AddrID binds to column AddrID1 in the SET list.
                pcmd.Parameters.Add(new SqlParameter("@AddrID", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@Phone1", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@Phone2", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@Mobile1", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@Mobile2", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@Fax", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@Email1", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@Email2", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@Web", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@Other1", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@Other2", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@VATNumber", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@CurrencyID", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@CurrencySymbol", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@WIPStyle", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@UseActivity", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@UseOffice", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@UseDept", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@UseManager", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@UseDefJobs", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@UseRecJobs", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@UseCostCentre", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@UseQuotes", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@AutoConvertProforma", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@EMailStatementstoAccountsDepartment", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@AutoAddQuoteforNewJobs", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@PostTimeByJobOnly", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@JOfficeSuffix", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@UseSkype", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@UsePublishForDocument", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@ShowClientWithJob", SqlDbType.VarChar));
                // @GenRecEntries binds to column CheckRecEntries.
                pcmd.Parameters.Add(new SqlParameter("@GenRecEntries", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@AgedDebtPrdNo", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@AgedDebtType", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@AgedCredPrdNo", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@AgedCredType", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@AgedWIPPrdNo", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@AgedWIPType", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@ZeroToChar", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@VATOnPayment", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@VATOnReceipt", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@WIPLimitExceeds", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@FeesLimitExceeds", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@WIPBudgetExceeds", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@FeesBudgetExceeds", SqlDbType.VarChar));
                // Declared VarChar, so DefaultCCID and SuspenseCCID are sent as text, not as
                // numbers.
                pcmd.Parameters.Add(new SqlParameter("@CostCentreID", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@SuspenseCCID", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@IndExpPrefix", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@StartIndExpNo", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@BuildLodgAmt", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@AutoLodgement", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@LodgementPrefix", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@StartLodgementNo", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@AutoReceipt", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@ReceiptPrefix", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@StartReceiptNo", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@PrefixLodgementDigit", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@PrefixReceiptDigit", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@SAPSystem", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@SAPDataPath", SqlDbType.NText));
                pcmd.Parameters.Add(new SqlParameter("@CosecSystem", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@CosecDataPath", SqlDbType.NText));
                pcmd.Parameters.Add(new SqlParameter("@IRISSystem", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@IRISDatabase", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@IRISServer", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@AdestSystem", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@AdestDataPath", SqlDbType.NText));
                pcmd.Parameters.Add(new SqlParameter("@XAPLSystem", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@XAPLDataPath", SqlDbType.NText));
                pcmd.Parameters.Add(new SqlParameter("@GarrirelSystem", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@AdestTable", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@INVUDatabase", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@INVUServer", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@PersonalTaxSystem", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@PersonalTaxDataPath", SqlDbType.NText));
                pcmd.Parameters.Add(new SqlParameter("@PersonalTaxReturnPDFPath", SqlDbType.NText));
                pcmd.Parameters.Add(new SqlParameter("@CorporationTaxSystem", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@CorporationTaxDataPath", SqlDbType.NText));
                pcmd.Parameters.Add(new SqlParameter("@TemplateFormat", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@BillStandWIPTemp", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@BillStandTemp", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@BillProfWIPTemp", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@BillProfTemp", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@CrNoteStandWIPTemp", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@CrNoteStandTemp", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@CrNoteProfWIPTemp", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@CrNoteProfTemp", SqlDbType.VarChar));
                // PrefixDigit is VarChar, while PrefixLodgementDigit and PrefixReceiptDigit above
                // are Int.
                pcmd.Parameters.Add(new SqlParameter("@PrefixDigit", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@AutoInvRecBill", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@DecimalAutoInvRecBill", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@StaffCostCentreTime", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@PassAllTimeSheet", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@PassAllExpense", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@AutoSaveTimeSheet", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@HideClosedClients", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@HideClosedSuppliers", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@HideClosedJobs", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@ClientBankAcAssetCont", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@ClientBankAcLiabilityCont", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@CloseWIPPL", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@CloseWIPBS", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@CurrencyGainLoss", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@UseStandardReports", SqlDbType.VarChar));
                // Thirteen NText parameters: StatementMessage, then StatementMessage1 through
                // StatementMessage12.
                pcmd.Parameters.Add(new SqlParameter("@StatementMessage", SqlDbType.NText));
                pcmd.Parameters.Add(new SqlParameter("@StatementMessage1", SqlDbType.NText));
                pcmd.Parameters.Add(new SqlParameter("@StatementMessage2", SqlDbType.NText));
                pcmd.Parameters.Add(new SqlParameter("@StatementMessage3", SqlDbType.NText));
                pcmd.Parameters.Add(new SqlParameter("@StatementMessage4", SqlDbType.NText));
                pcmd.Parameters.Add(new SqlParameter("@StatementMessage5", SqlDbType.NText));
                pcmd.Parameters.Add(new SqlParameter("@StatementMessage6", SqlDbType.NText));
                pcmd.Parameters.Add(new SqlParameter("@StatementMessage7", SqlDbType.NText));
                pcmd.Parameters.Add(new SqlParameter("@StatementMessage8", SqlDbType.NText));
                pcmd.Parameters.Add(new SqlParameter("@StatementMessage9", SqlDbType.NText));
                pcmd.Parameters.Add(new SqlParameter("@StatementMessage10", SqlDbType.NText));
                pcmd.Parameters.Add(new SqlParameter("@StatementMessage11", SqlDbType.NText));
                pcmd.Parameters.Add(new SqlParameter("@StatementMessage12", SqlDbType.NText));
                pcmd.Parameters.Add(new SqlParameter("@UseUserDefinedReports", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@ShowWIPWarning", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@TSWeekDiaryFormat", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@ProformaAlert", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@IgnoreWIPAlert", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@WIPDescNote", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@WordWrap", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@DraftBilling", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@Review", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@Approve", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@AutoNumDraftBills", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@RefNoMandatoryinBillCrn", SqlDbType.VarChar));
                // TSAlert is declared among the string settings, but it receives Yes or No derived
                // from boolTSAlert.
                pcmd.Parameters.Add(new SqlParameter("@TSAlert", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@TSFreq", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@TSTolerance", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@WIP_CC_Mismatch", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@AllowDriveToClose", SqlDbType.VarChar));
                // Declared apart from the diary times, but assigned right after them from
                // dtLunchHrFrom and dtLunchHrTo. The same 1753 lower bound of SQL Server datetime
                // applies.
                pcmd.Parameters.Add(new SqlParameter("@LunchStartTime", SqlDbType.DateTime));
                pcmd.Parameters.Add(new SqlParameter("@LunchEndTime", SqlDbType.DateTime));
                pcmd.Parameters.Add(new SqlParameter("@SameSequenceForBillCRN", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@SameSequenceForPurchaseBillCRN", SqlDbType.VarChar));

                // The LF settings, LFPassword included, are VarChar and written as plain values
                // from their str-prefixed fields.
                pcmd.Parameters.Add(new SqlParameter("@LFServer", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@LFDatabase", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@LFUserName", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@LFPassword", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@LFTable", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@PostProspectWIP", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@IncomingCallPrefix", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@OutgoingCallPrefix", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@MinPhoneNoLength", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@PhoneCountryCode", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@PhoneAreaCode", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@IsPYearAsBase", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@IsPostCodeLastLine", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@UseAddressLink", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@AutoAddSubContact", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@DeriveWebAddress", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@UseCommFolders", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@PHolidaySelCountries", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@BankRecExcel", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@VATReturnExcel", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@AutoSaveClientMMerge", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@UseClientMMergeCommPath", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@ClientMMergeRootPath", SqlDbType.VarChar));
                // The CodePos and NamePos parameters of each mail merge group are Int. The Contact
                // group declares NamePos only.
                pcmd.Parameters.Add(new SqlParameter("@ClientMMergeCodePos", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@ClientMMergeNamePos", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@ClientMMergeSubFolderPath", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@ClientMMergeAddDate", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@AutoSaveContactMMerge", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@UseContactMMergeCommPath", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@ContactMMergeRootPath", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@ContactMMergeNamePos", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@ContactMMergeSubFolderPath", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@ContactMMergeAddDate", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@AutoSaveProspectMMerge", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@UseProspectMMergeCommPath", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@ProspectMMergeRootPath", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@ProspectMMergeCodePos", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@ProspectMMergeNamePos", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@ProspectMMergeSubFolderPath", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@ProspectMMergeAddDate", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@AutoSaveSupplierMMerge", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@UseSupplierMMergeCommPath", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@SupplierMMergeRootPath", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@SupplierMMergeCodePos", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@SupplierMMergeNamePos", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@SupplierMMergeSubFolderPath", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@SupplierMMergeAddDate", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@UseBillParagraphDataEntry", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@ShowBillRTFReadOnly", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@UserCanChangePassword", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@EnhancedLinkedClientFunction", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@KeepContact1InMailMerge", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@AutoRecovery", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@DeletedFeesLog", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@DonotCopyAddrJobs", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@DonotCreateClientMMergeFolder", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@DonotCreateContactMMergeFolder", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@DonotCreateProspectMMergeFolder", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@DonotCreateSupplierMMergeFolder", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@DirectExpenseCont", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@InDirectExpenseCont", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@UseReceiptOnly", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@SuppressWIPAllocBillBackRep", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@EmailStatementPDF", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@EmailBillPDF", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@UseInterestCalculation", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@NomForIntCharged", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@VATForIntCharged", SqlDbType.Int));
                // InterestRate and PostWhenIntOver are Float. They receive their members' values
                // directly, without the double.Parse step used for the WIP times.
                pcmd.Parameters.Add(new SqlParameter("@InterestRate", SqlDbType.Float));
                pcmd.Parameters.Add(new SqlParameter("@PostWhenIntOver", SqlDbType.Float));
                pcmd.Parameters.Add(new SqlParameter("@MinCreditTerms", SqlDbType.Int));
                pcmd.Parameters.Add(new SqlParameter("@UseInvoiceGenSuffix", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@TurnOffSuspenseCostCentreAlert", SqlDbType.VarChar));
                pcmd.Parameters.Add(new SqlParameter("@FeesJournalinInterestCalc", SqlDbType.VarChar));
                // Last declaration. From here on, values are set by indexing the collection by
                // name. A name that was never added makes the indexer throw
                // IndexOutOfRangeException, which the SqlException catch does not handle.
                pcmd.Parameters.Add(new SqlParameter("@IsMTDCCRepresent", SqlDbType.VarChar));

                // Values are assigned in an order unrelated to the declarations. Each assignment
                // replaces the Value on the parameter object created above.
                pcmd.Parameters["@TurnOffSuspenseCostCentreAlert"].Value = strTurnOffSuspenseCostCentreAlert;
                // Plain assignments like this send the member's value unchanged. A null member
                // leaves Value null, which SqlClient treats as a parameter not supplied, so SQL
                // Server rejects the statement, a SqlException follows and the method returns
                // false. Only DBNull.Value is sent as SQL NULL.
                pcmd.Parameters["@ProdWIPCont"].Value = ProdWIPCont;
                pcmd.Parameters["@NonProdWIPCont"].Value = NonProdWIPCont;
                pcmd.Parameters["@BillRaisedCont"].Value = BillRaisedCont;
                pcmd.Parameters["@ProfitLossCont"].Value = ProfitLossCont;
                pcmd.Parameters["@LossCont"].Value = LossCont;
                pcmd.Parameters["@DefOutlayJob"].Value = DefOutlayJob;
                pcmd.Parameters["@WriteOffCont"].Value = WriteOffCont;
                pcmd.Parameters["@OutlayCont"].Value = OutlayCont;
                pcmd.Parameters["@AccruedCont"].Value = AccruedCont;

                pcmd.Parameters["@WIPBilledCont"].Value = WIPBilledCont;
                pcmd.Parameters["@WIPJournalCont"].Value = WIPJournalCont;
                pcmd.Parameters["@TimeOffOTCont"].Value = TimeOffOTCont;
                pcmd.Parameters["@HolidayCont"].Value = HolidayCont;
                pcmd.Parameters["@StudyLeaveCont"].Value = StudyLeaveCont;
                pcmd.Parameters["@ExamLeaveCont"].Value = ExamLeaveCont;
                pcmd.Parameters["@PHolidayCont"].Value = PHolidayCont;
                // Description and Cont values for each user-defined leave slot are assigned in
                // pairs, in the same order as in the SET list.
                pcmd.Parameters["@UDLeave1Desc"].Value = UDLeave1Desc;
                pcmd.Parameters["@UDLeave1Cont"].Value = UDLeave1Cont;
                pcmd.Parameters["@UDLeave2Desc"].Value = UDLeave2Desc;
                pcmd.Parameters["@UDLeave2Cont"].Value = UDLeave2Cont;
                pcmd.Parameters["@UDLeave3Desc"].Value = UDLeave3Desc;
                pcmd.Parameters["@UDLeave3Cont"].Value = UDLeave3Cont;
                pcmd.Parameters["@UDLeave4Desc"].Value = UDLeave4Desc;
                pcmd.Parameters["@UDLeave4Cont"].Value = UDLeave4Cont;
                pcmd.Parameters["@UDLeave5Desc"].Value = UDLeave5Desc;
                pcmd.Parameters["@UDLeave5Cont"].Value = UDLeave5Cont;

                pcmd.Parameters["@FeesLedgerCont"].Value = FeesLedgerCont;
                pcmd.Parameters["@FeesLedgerDisc"].Value = FeesLedgerDisc;
                pcmd.Parameters["@VATCont"].Value = VATCont;

                pcmd.Parameters["@DebtorsCont"].Value = DebtorsCont;
                pcmd.Parameters["@ProformaVATCont"].Value = ProformaVATCont;
                // Source members are named PurchaseLedgCont and PurchaseDiscountCont, longer than
                // the column and parameter names.
                pcmd.Parameters["@PurchLedgCont"].Value = PurchaseLedgCont;
                pcmd.Parameters["@PurchDiscountCont"].Value = PurchaseDiscountCont;

                pcmd.Parameters["@NominalOutlayCont"].Value = NominalOutlayCont;
                // These columns are fed from members whose names do not follow the columns:
                // NominalAccrualControl, NominalPrepaymentControl, DefaultBankAccount and
                // RetainedProfitAccount.
                pcmd.Parameters["@NominalAcrulCont"].Value = NominalAccrualControl;
                pcmd.Parameters["@NominalPrePaylCont"].Value = NominalPrepaymentControl;
                pcmd.Parameters["@NominalBankCont"].Value = DefaultBankAccount;
                pcmd.Parameters["@NominalBadDebtsCont"].Value = NominalBadDebtsCont;
                pcmd.Parameters["@RetProfCont"].Value = RetainedProfitAccount;
                // ToString turns CAutoCodeGen into text for its VarChar parameter. JAutoCodeGen,
                // SAutoCodeGen and PAutoCodeGen are converted the same way.
                pcmd.Parameters["@CAutoCodeGen"].Value = CAutoCodeGen.ToString();
                pcmd.Parameters["@CClientNoChars"].Value = CClientNoChars;
                pcmd.Parameters["@COfficeNoChars"].Value = COfficeNoChars;
                pcmd.Parameters["@CPartnerNoChars"].Value = CPartnerNoChars;
                pcmd.Parameters["@CDeptNoChars"].Value = CDeptNoChars;
                pcmd.Parameters["@CManagerNoChars"].Value = CManagerNoChars;
                // Each Position parameter is filled from a member ending in Pos; for example,
                // CClientPos goes to column CClientPosition.
                pcmd.Parameters["@CClientPosition"].Value = CClientPos;
                pcmd.Parameters["@COfficePosition"].Value = COfficePos;
                pcmd.Parameters["@CPartnerPosition"].Value = CPartnerPos;
                pcmd.Parameters["@CDeptPosition"].Value = CDeptPos;
                pcmd.Parameters["@CManagerPosition"].Value = CManagerPos;
                pcmd.Parameters["@ClientSystemDesc"].Value = ClientSystemDesc;
                pcmd.Parameters["@ClientSystemNoChars"].Value = ClientSystemNoChars;
                pcmd.Parameters["@CAutoGenFileAsSoleTrader"].Value = CAutoGenFileAsSoleTrader;
                pcmd.Parameters["@ClientAutoGenStartingNo"].Value = ClientAutoGenStartingNo;
                pcmd.Parameters["@ClientAutoGenUseSuffix"].Value = ClientAutoGenUseSuffix;
                // ClientSearchBy feeds @SelectClientBy, which the SET list writes to column
                // SelectClientsBy.
                pcmd.Parameters["@SelectClientBy"].Value = ClientSearchBy;
                pcmd.Parameters["@JAutoCodeGen"].Value = JAutoCodeGen.ToString();
                pcmd.Parameters["@JJobNoChars"].Value = JJobNoChars;
                pcmd.Parameters["@JOfficeNoChars"].Value = JOfficeNoChars;
                pcmd.Parameters["@JClientNoChars"].Value = JClientNoChars;
                pcmd.Parameters["@JClientPosition"].Value = JClientPos;
                pcmd.Parameters["@JPartnerNoChars"].Value = JPartnerNoChars;
                pcmd.Parameters["@JDeptNoChars"].Value = JDeptNoChars;
                pcmd.Parameters["@JManagerNoChars"].Value = JManagerNoChars;
                pcmd.Parameters["@JJobPosition"].Value = JJobPos;
                pcmd.Parameters["@JOfficePosition"].Value = JOfficePos;
                pcmd.Parameters["@JPartnerPosition"].Value = JPartnerPos;
                pcmd.Parameters["@JDeptPosition"].Value = JDeptPos;
                pcmd.Parameters["@JManagerPosition"].Value = JManagerPos;
                pcmd.Parameters["@JobSystemDesc"].Value = JobSystemDesc;
                pcmd.Parameters["@JobSystemNoChars"].Value = JobSystemNoChars;
                pcmd.Parameters["@SAutoCodeGen"].Value = SAutoCodeGen.ToString();
                pcmd.Parameters["@SStaffSurNameNoChars"].Value = SStaffSurNameNoChars;
                pcmd.Parameters["@SStaffForeNameNoChars"].Value = SStaffForeNameNoChars;
                pcmd.Parameters["@SOfficeNoChars"].Value = SOfficeNoChars;
                pcmd.Parameters["@SPartnerNoChars"].Value = SPartnerNoChars;
                pcmd.Parameters["@SDeptNoChars"].Value = SDeptNoChars;
                pcmd.Parameters["@SManagerNoChars"].Value = SManagerNoChars;
                pcmd.Parameters["@SStaffSurNamePosition"].Value = SStaffSurNamePos;
                pcmd.Parameters["@SStaffForeNamePosition"].Value = SStaffForeNamePos;
                pcmd.Parameters["@SOfficePosition"].Value = SOfficePos;
                pcmd.Parameters["@SPartnerPosition"].Value = SPartnerPos;
                pcmd.Parameters["@SDeptPosition"].Value = SDeptPos;
                pcmd.Parameters["@SManagerPosition"].Value = SManagerPos;
                pcmd.Parameters["@StaffSystemDesc"].Value = StaffSystemDesc;
                pcmd.Parameters["@StaffSystemNoChars"].Value = StaffSystemNoChars;
                pcmd.Parameters["@PAutoCodeGen"].Value = PAutoCodeGen.ToString();
                pcmd.Parameters["@PSupplierNoChars"].Value = PSupplierNoChars;
                pcmd.Parameters["@SupplierSystemDesc"].Value = SupplierSystemDesc;
                pcmd.Parameters["@SupplierSystemNoChars"].Value = SupplierSystemNoChars;
                // The working-hours members dtWorkHrFrom and dtWorkHrTo feed the DiaryStartTime
                // and DiaryEndTime columns.
                pcmd.Parameters["@DiaryStartTime"].Value = dtWorkHrFrom;
                pcmd.Parameters["@DiaryEndTime"].Value = dtWorkHrTo;
                pcmd.Parameters["@LunchStartTime"].Value = dtLunchHrFrom;
                pcmd.Parameters["@LunchEndTime"].Value = dtLunchHrTo;
                // EnforceTSReview, ShowTenClients, SetDefaultActivity and WIPTrType are turned
                // into text with ToString. The stored value is whatever that conversion yields for
                // their types.
                pcmd.Parameters["@TimeSheetReview"].Value = EnforceTSReview.ToString();
                pcmd.Parameters["@ShowTenClients"].Value = ShowTenClients.ToString();
                pcmd.Parameters["@ActivityCode"].Value = SetDefaultActivity.ToString();
                pcmd.Parameters["@WIPTrType"].Value = WIPTrType.ToString();
                // Each value is formatted with ToString and parsed back with double.Parse, both
                // using the current culture. With a comma-decimal culture, 7.5 becomes "7,5" and
                // parses back to 7.5. Text that is not a number throws FormatException, and a null
                // member throws NullReferenceException; neither is caught, so ErrorMsg stays
                // unchanged.
                pcmd.Parameters["@WIPMinutes"].Value = double.Parse(WIPMinutes.ToString());
                pcmd.Parameters["@WIPHours"].Value = double.Parse(WIPHours.ToString());
                // WIPHours1 to WIPHours7 are filled from MondayWIPHours through SundayWIPHours,
                // one parameter per weekday.
                pcmd.Parameters["@WIPHours1"].Value = double.Parse(MondayWIPHours.ToString());
                pcmd.Parameters["@WIPHours2"].Value = double.Parse(TuesdayWIPHours.ToString());
                pcmd.Parameters["@WIPHours3"].Value = double.Parse(WednesdayWIPHours.ToString());
                pcmd.Parameters["@WIPHours4"].Value = double.Parse(ThursdayWIPHours.ToString());
                pcmd.Parameters["@WIPHours5"].Value = double.Parse(FridayWIPHours.ToString());
                pcmd.Parameters["@WIPHours6"].Value = double.Parse(SaturdayWIPHours.ToString());
                pcmd.Parameters["@WIPHours7"].Value = double.Parse(SundayWIPHours.ToString());
                pcmd.Parameters["@RndOffTSAmt"].Value = RoundOffTSAmt.ToString();
                pcmd.Parameters["@SetDefTimeValueToZero"].Value = SetDefNonChTimeValueToZero.ToString();
                // POPServer and IMAPServer go through ToString, while SMTPServer below is assigned
                // directly.
                pcmd.Parameters["@POPServer"].Value = POPServer.ToString();
                pcmd.Parameters["@POPPort"].Value = POPPort;
                pcmd.Parameters["@IMAPServer"].Value = IMAPServer.ToString();
                pcmd.Parameters["@IMAPPort"].Value = IMAPPort;
                pcmd.Parameters["@SMTPServer"].Value = SMTPServer;
                pcmd.Parameters["@SMTPPort"].Value = SMTPPort;
                pcmd.Parameters["@AttachmentStore"].Value = AttachmentStore;
                pcmd.Parameters["@SendMailUsingInternet"].Value = SendMailUsingInternet;
                pcmd.Parameters["@SMSProvider"].Value = SMSProvider;
                pcmd.Parameters["@SMSSubscriberID"].Value = SMSSubscriberID;
                pcmd.Parameters["@SMSSubscriberPwd"].Value = SMSSubscriberPwd;
                pcmd.Parameters["@SMSApiID"].Value = SMSApiID;
                pcmd.Parameters["@SMSUseProxy"].Value = SMSUseProxy;
                pcmd.Parameters["@SMSProxyAddress"].Value = SMSProxyAddress;
                // SMSProxyPort is sent as text to a VarChar parameter, unlike the Int mail ports.
                pcmd.Parameters["@SMSProxyPort"].Value = SMSProxyPort;
                pcmd.Parameters["@SMSProxyUserName"].Value = SMSProxyUserName;
                pcmd.Parameters["@SMSProxyPassword"].Value = SMSProxyPassword;
                // The SMSCallback member feeds the CallbackNo column.
                pcmd.Parameters["@CallbackNo"].Value = SMSCallback;
                // These invoice-related flags are copied unchanged from str-prefixed fields, with
                // no default applied when they are empty.
                pcmd.Parameters["@AutoInvoice"].Value = strAutoInvoice;
                pcmd.Parameters["@ShowLinkedClientName"].Value = strShowLinkedClientName;
                pcmd.Parameters["@AutoSubConAddress"].Value = strAutoSubConAddress;
                pcmd.Parameters["@AutoAllocate"].Value = strAutoAllocate;
                pcmd.Parameters["@InvoiceType"].Value = strInvoiceType;
                // DocumentLocation feeds column InvCrnDocPath through an NText parameter.
                pcmd.Parameters["@InvCrnDocPath"].Value = DocumentLocation;
                // The current user's ID is recorded as LastChangedBy on every successful save.
                pcmd.Parameters["@LastChangedBy"].Value = UserID;
                // DateTime.Now is the local clock of the machine running this code, read when the
                // parameter is filled, just before the UPDATE runs. Any offset between that clock
                // and the server's appears in LastChangedOn.
                pcmd.Parameters["@LastChangedOn"].Value = DateTime.Now;
                pcmd.Parameters["@BatchPeriod"].Value = BatchPeriod;
                pcmd.Parameters["@NetToGross"].Value = NetToGross;
                pcmd.Parameters["@PracticeName"].Value = PracticeName;
                // The AddrID member is written to column AddrID1.
                pcmd.Parameters["@AddrID"].Value = AddrID;
                pcmd.Parameters["@Phone1"].Value = Phone1;
                pcmd.Parameters["@Phone2"].Value = Phone2;
                pcmd.Parameters["@Mobile1"].Value = Mobile1;
                pcmd.Parameters["@Mobile2"].Value = Mobile2;
                pcmd.Parameters["@Fax"].Value = Fax;
                pcmd.Parameters["@Email1"].Value = Email1;
                pcmd.Parameters["@Email2"].Value = Email2;
                pcmd.Parameters["@Web"].Value = Web;
                pcmd.Parameters["@Other1"].Value = Other1;
                pcmd.Parameters["@Other2"].Value = Other2;
                // PracticeVATNumber and PracticeCurrencySymbol feed the VATNumber and
                // CurrencySymbol columns.
                pcmd.Parameters["@VATNumber"].Value = PracticeVATNumber;
                pcmd.Parameters["@CurrencyID"].Value = CurrencyID;
                pcmd.Parameters["@CurrencySymbol"].Value = PracticeCurrencySymbol;
                pcmd.Parameters["@WIPStyle"].Value = WIPStyle;
                pcmd.Parameters["@UseActivity"].Value = UseActivity;
                pcmd.Parameters["@UseOffice"].Value = UseOffice;
                pcmd.Parameters["@UseDept"].Value = UseDepartment;
                pcmd.Parameters["@UseManager"].Value = UseManager;
                pcmd.Parameters["@UseDefJobs"].Value = UseDefaultJob;
                pcmd.Parameters["@UseRecJobs"].Value = UseRecJob;
                pcmd.Parameters["@UseCostCentre"].Value = UseCostCentre;
                // JOfficeSuffix is filled from the member named OfficeSufficOnJobCode.
                pcmd.Parameters["@JOfficeSuffix"].Value = OfficeSufficOnJobCode;
                pcmd.Parameters["@UseQuotes"].Value = UseQuotes;
                // AutoConvertProforma is filled from AutoConvertProformaOnceReceiptAllocated.
                pcmd.Parameters["@AutoConvertProforma"].Value = AutoConvertProformaOnceReceiptAllocated;
                pcmd.Parameters["@EMailStatementstoAccountsDepartment"].Value = EMailStatementstoAccountsDepartment;
                pcmd.Parameters["@AutoAddQuoteforNewJobs"].Value = AutoAddQuoteforNewJobs;
                pcmd.Parameters["@PostTimeByJobOnly"].Value = PostTimeByJobOnly;
                pcmd.Parameters["@UseSkype"].Value = UseSkype;
                pcmd.Parameters["@UsePublishForDocument"].Value = UsePublishForDocument;
                pcmd.Parameters["@ShowClientWithJob"].Value = ShowClientWithJob;
                // GenerateRecEntries reaches column CheckRecEntries through @GenRecEntries.
                pcmd.Parameters["@GenRecEntries"].Value = GenerateRecEntries;
                pcmd.Parameters["@AgedDebtPrdNo"].Value = AgedDebtPrdNo;
                pcmd.Parameters["@AgedDebtType"].Value = AgedDebtType;
                pcmd.Parameters["@AgedCredPrdNo"].Value = AgedCredPrdNo;
                pcmd.Parameters["@AgedCredType"].Value = AgedCredType;
                pcmd.Parameters["@AgedWIPPrdNo"].Value = AgedWIPPrdNo;
                pcmd.Parameters["@AgedWIPType"].Value = AgedWIPType;
                pcmd.Parameters["@ZeroToChar"].Value = ZeroToChar;
                pcmd.Parameters["@VATOnPayment"].Value = VATOnPayment;
                pcmd.Parameters["@VATOnReceipt"].Value = VATOnReceipt;
                // The four Exceeds columns take values from members prefixed ActionOn.
                pcmd.Parameters["@WIPLimitExceeds"].Value = ActionOnWIPLimitExceeds;
                pcmd.Parameters["@FeesLimitExceeds"].Value = ActionOnFeesLimitExceeds;
                pcmd.Parameters["@WIPBudgetExceeds"].Value = ActionOnWIPBudgetExceeds;
                pcmd.Parameters["@FeesBudgetExceeds"].Value = ActionOnFeesBudgetExceeds;
                // DefaultCCID is written to column CostCentreID as text.
                pcmd.Parameters["@CostCentreID"].Value = DefaultCCID;
                pcmd.Parameters["@SuspenseCCID"].Value = SuspenseCCID;
                pcmd.Parameters["@IndExpPrefix"].Value = IndExpPrefix;
                pcmd.Parameters["@StartIndExpNo"].Value = StartIndExpNo;
                pcmd.Parameters["@BuildLodgAmt"].Value = BuildLodgAmt;
                pcmd.Parameters["@AutoLodgement"].Value = AutoLodgement;
                pcmd.Parameters["@LodgementPrefix"].Value = LodgementPrefix;
                pcmd.Parameters["@StartLodgementNo"].Value = StartLodgementNo;
                pcmd.Parameters["@AutoReceipt"].Value = AutoReceipt;
                pcmd.Parameters["@ReceiptPrefix"].Value = ReceiptPrefix;
                pcmd.Parameters["@StartReceiptNo"].Value = StartReceiptNo;
                pcmd.Parameters["@PrefixLodgementDigit"].Value = PrefixLodgementDigit;
                pcmd.Parameters["@PrefixReceiptDigit"].Value = PrefixReceiptDigit;
                pcmd.Parameters["@SAPSystem"].Value = SAPSystem;
                pcmd.Parameters["@SAPDataPath"].Value = SAPDataPath;
                // The Cosec, IRIS, Adest, XAPL and Garrirel values come from str-prefixed fields.
                // The IRIS database field is spelled strIRISdatabase with a lower-case d.
                pcmd.Parameters["@CosecSystem"].Value = strCosecSystem;
                pcmd.Parameters["@CosecDataPath"].Value = strCosecDataPath;
                pcmd.Parameters["@IRISSystem"].Value = strIRISSystem;
                pcmd.Parameters["@IRISDatabase"].Value = strIRISdatabase;
                pcmd.Parameters["@IRISServer"].Value = strIRISServer;
                pcmd.Parameters["@AdestSystem"].Value = strAdestSystem;
                pcmd.Parameters["@AdestDataPath"].Value = strAdestDataPath;
                pcmd.Parameters["@XAPLSystem"].Value = strXAPLSystem;
                pcmd.Parameters["@XAPLDataPath"].Value = strXAPLDataPath;
                pcmd.Parameters["@GarrirelSystem"].Value = strGarrirelSystem;
                pcmd.Parameters["@AdestTable"].Value = strAdestTable;
                // INVUDatabase and INVUServer receive strDatabase and strServer. The names give no
                // hint that these fields belong to the INVU settings.
                pcmd.Parameters["@INVUDatabase"].Value = strDatabase;
                pcmd.Parameters["@INVUServer"].Value = strServer;
                pcmd.Parameters["@PersonalTaxSystem"].Value = strPersonalTaxSystem;
                pcmd.Parameters["@PersonalTaxDataPath"].Value = strPersonalTaxDataPath;
                pcmd.Parameters["@PersonalTaxReturnPDFPath"].Value = strPersonalTaxReturnPDFPath;
                // CorporationTaxSystem is assigned from a member without the str prefix, unlike
                // the other tax values around it.
                pcmd.Parameters["@CorporationTaxSystem"].Value = CorporationTaxSystem;
                pcmd.Parameters["@CorporationTaxDataPath"].Value = strCorporationTaxDataPath;
                pcmd.Parameters["@TemplateFormat"].Value = strTemplateFormat;
                pcmd.Parameters["@BillStandWIPTemp"].Value = strBillStandWIPTemp;
                pcmd.Parameters["@BillStandTemp"].Value = strBillStandTemp;
                pcmd.Parameters["@BillProfWIPTemp"].Value = strBillProfWIPTemp;
                pcmd.Parameters["@BillProfTemp"].Value = strBillProfTemp;
                pcmd.Parameters["@CrNoteStandWIPTemp"].Value = strCrNoteStandWIPTemp;
                pcmd.Parameters["@CrNoteStandTemp"].Value = strCrNoteStandTemp;
                pcmd.Parameters["@CrNoteProfWIPTemp"].Value = strCrNoteProfWIPTemp;
                pcmd.Parameters["@CrNoteProfTemp"].Value = strCrNoteProfTemp;
                // strPrefixDigit is sent to a VarChar parameter, while the lodgement and receipt
                // prefix digits are Int.
                pcmd.Parameters["@PrefixDigit"].Value = strPrefixDigit;
                pcmd.Parameters["@AutoInvRecBill"].Value = strAutoInvRecBill;
                // intDecimalAutoInvRecBill is the Int companion to the VarChar AutoInvRecBill
                // flag.
                pcmd.Parameters["@DecimalAutoInvRecBill"].Value = intDecimalAutoInvRecBill;
                pcmd.Parameters["@StaffCostCentreTime"].Value = strStaffCostCentreTime;
                // Boolean fields are stored as the text Yes or No. For example, boolPassTimeSheet
                // true gives "Yes" and false gives "No", so whatever reads PassAllTimeSheet back
                // has to compare against those exact words.
                if (boolPassTimeSheet)
                    pcmd.Parameters["@PassAllTimeSheet"].Value = "Yes";
                else
                    pcmd.Parameters["@PassAllTimeSheet"].Value = "No";
                // Same Yes/No mapping, from boolPassExpense.
                if (boolPassExpense)
                    pcmd.Parameters["@PassAllExpense"].Value = "Yes";
                else
                    pcmd.Parameters["@PassAllExpense"].Value = "No";
                // Same Yes/No mapping, from boolAutoSaveTimeSheet.
                if (boolAutoSaveTimeSheet)
                    pcmd.Parameters["@AutoSaveTimeSheet"].Value = "Yes";
                else
                    pcmd.Parameters["@AutoSaveTimeSheet"].Value = "No";
                // Same Yes/No mapping, from boolTSAlert.
                if (boolTSAlert)
                    pcmd.Parameters["@TSAlert"].Value = "Yes";
                else
                    pcmd.Parameters["@TSAlert"].Value = "No";
                // Same Yes/No mapping, from boolAllowDrive into column AllowDriveToClose.
                if (boolAllowDrive)
                    pcmd.Parameters["@AllowDriveToClose"].Value = "Yes";
                else
                    pcmd.Parameters["@AllowDriveToClose"].Value = "No";
                // TSFreq and TSTolerance are copied as text from strTSFreq and strTSTolerance,
                // with no default applied.
                pcmd.Parameters["@TSFreq"].Value = strTSFreq;
                pcmd.Parameters["@TSTolerance"].Value = strTSTolerance;
                pcmd.Parameters["@WIP_CC_Mismatch"].Value = strWIP_CC_Mismatch;
                // The three HideClosed values are copied from str-prefixed fields without any
                // Yes/No conversion.
                pcmd.Parameters["@HideClosedClients"].Value = strHideClosedClients;
                pcmd.Parameters["@HideClosedSuppliers"].Value = strHideClosedSuppliers;
                pcmd.Parameters["@HideClosedJobs"].Value = strHideClosedJobs;
                // These five Int settings are copied directly from members of the same name.
                pcmd.Parameters["@ClientBankAcAssetCont"].Value = ClientBankAcAssetCont;
                pcmd.Parameters["@ClientBankAcLiabilityCont"].Value = ClientBankAcLiabilityCont;
                pcmd.Parameters["@CloseWIPPL"].Value = CloseWIPPL;
                pcmd.Parameters["@CloseWIPBS"].Value = CloseWIPBS;
                pcmd.Parameters["@CurrencyGainLoss"].Value = CurrencyGainLoss;
                // Same Yes/No mapping, from boolUseStandardReports.
                if (boolUseStandardReports)
                    pcmd.Parameters["@UseStandardReports"].Value = "Yes";
                else
                    pcmd.Parameters["@UseStandardReports"].Value = "No";
                // Each statement message is copied unchanged into its NText parameter.
                pcmd.Parameters["@StatementMessage"].Value = strStatementMessage;
                pcmd.Parameters["@StatementMessage1"].Value = strStatementMessage1;
                pcmd.Parameters["@StatementMessage2"].Value = strStatementMessage2;
                pcmd.Parameters["@StatementMessage3"].Value = strStatementMessage3;
                pcmd.Parameters["@StatementMessage4"].Value = strStatementMessage4;
                pcmd.Parameters["@StatementMessage5"].Value = strStatementMessage5;
                pcmd.Parameters["@StatementMessage6"].Value = strStatementMessage6;
                pcmd.Parameters["@StatementMessage7"].Value = strStatementMessage7;
                pcmd.Parameters["@StatementMessage8"].Value = strStatementMessage8;
                pcmd.Parameters["@StatementMessage9"].Value = strStatementMessage9;
                pcmd.Parameters["@StatementMessage10"].Value = strStatementMessage10;
                pcmd.Parameters["@StatementMessage11"].Value = strStatementMessage11;
                pcmd.Parameters["@StatementMessage12"].Value = strStatementMessage12;
                // Same Yes/No mapping, from boolUseUserDefinedReports.
                if (boolUseUserDefinedReports)
                    pcmd.Parameters["@UseUserDefinedReports"].Value = "Yes";
                else
                    pcmd.Parameters["@UseUserDefinedReports"].Value = "No";
                // Same Yes/No mapping, from boolShowWIPWarning.
                if (boolShowWIPWarning)
                    pcmd.Parameters["@ShowWIPWarning"].Value = "Yes";
                else
                    pcmd.Parameters["@ShowWIPWarning"].Value = "No";
                // Same Yes/No mapping, from boolTSWeekDiaryFormat.
                if (boolTSWeekDiaryFormat)
                    pcmd.Parameters["@TSWeekDiaryFormat"].Value = "Yes";
                else
                    pcmd.Parameters["@TSWeekDiaryFormat"].Value = "No";
                // An empty string is replaced by a default before writing. Here strProformaAlert
                // "" becomes "Ask". Only the exact empty string triggers the default: a null goes
                // to the else branch and stays null, and a string of spaces is written as it is.
                if (strProformaAlert == "")
                    pcmd.Parameters["@ProformaAlert"].Value = "Ask";
                else
                    pcmd.Parameters["@ProformaAlert"].Value = strProformaAlert;
                // strIgnoreWIPAlert "" is written as "Ask"; any other value is kept.
                if (strIgnoreWIPAlert == "")
                    pcmd.Parameters["@IgnoreWIPAlert"].Value = "Ask";
                else
                    pcmd.Parameters["@IgnoreWIPAlert"].Value = strIgnoreWIPAlert;
                // strWIPDescNote "" is written as "WIP Description"; any other value is kept.
                if (strWIPDescNote == "")
                    pcmd.Parameters["@WIPDescNote"].Value = "WIP Description";
                else
                    pcmd.Parameters["@WIPDescNote"].Value = strWIPDescNote;
                // strWordWrap "" is written as "No"; the same "No" default applies to the draft
                // billing, review, approve, auto-numbering and reference-number flags that follow.
                if (strWordWrap == "")
                    pcmd.Parameters["@WordWrap"].Value = "No";
                else
                    pcmd.Parameters["@WordWrap"].Value = strWordWrap;
                // strDraftBilling "" is written as "No".
                if (strDraftBilling == "")
                    pcmd.Parameters["@DraftBilling"].Value = "No";
                else
                    pcmd.Parameters["@DraftBilling"].Value = strDraftBilling;
                // strReview "" is written as "No".
                if (strReview == "")
                    pcmd.Parameters["@Review"].Value = "No";
                else
                    pcmd.Parameters["@Review"].Value = strReview;
                // strApprove "" is written as "No".
                if (strApprove == "")
                    pcmd.Parameters["@Approve"].Value = "No";
                else
                    pcmd.Parameters["@Approve"].Value = strApprove;

                // strAutoNumDraftBills "" is written as "No".
                if (strAutoNumDraftBills == "")
                    pcmd.Parameters["@AutoNumDraftBills"].Value = "No";
                else
                    pcmd.Parameters["@AutoNumDraftBills"].Value = strAutoNumDraftBills;
                // The source field is spelled strRefNoMandetoryInBillCrn, while the parameter and
                // column use RefNoMandatoryinBillCrn. An empty value is written as "No".
                if (strRefNoMandetoryInBillCrn == "")
                    pcmd.Parameters["@RefNoMandatoryinBillCrn"].Value = "No";
                else
                    pcmd.Parameters["@RefNoMandatoryinBillCrn"].Value = strRefNoMandetoryInBillCrn;

                // The ToString result is trimmed, so leading or trailing whitespace in the
                // converted text is not stored. The purchase bill/credit note flag on the next
                // line is handled the same way.
                pcmd.Parameters["@SameSequenceForBillCRN"].Value = UseSameSequenceBCRN.ToString().Trim();
                pcmd.Parameters["@SameSequenceForPurchaseBillCRN"].Value = UseSameSequencePurchaseBCRN.ToString().Trim();

                // The LF connection values, including the password, are copied from str-prefixed
                // fields into VarChar parameters.
                pcmd.Parameters["@LFServer"].Value = strLFServer;
                pcmd.Parameters["@LFDatabase"].Value = strLFDatabase;
                pcmd.Parameters["@LFUserName"].Value = strLFUser;
                pcmd.Parameters["@LFPassword"].Value = strLFPassword;
                pcmd.Parameters["@LFTable"].Value = strLFTable;
                // The phone and address settings are copied directly. MinPhoneNoLength is the only
                // Int among them.
                pcmd.Parameters["@PostProspectWIP"].Value = PostProspectWIP;
                pcmd.Parameters["@IncomingCallPrefix"].Value = IncomingCallPrefix;
                pcmd.Parameters["@OutgoingCallPrefix"].Value = OutgoingCallPrefix;
                pcmd.Parameters["@MinPhoneNoLength"].Value = MinPhoneNoLength;
                pcmd.Parameters["@PhoneCountryCode"].Value = PhoneCountryCode;
                pcmd.Parameters["@PhoneAreaCode"].Value = PhoneAreaCode;
                pcmd.Parameters["@IsPYearAsBase"].Value = IsPYearAsBase;
                pcmd.Parameters["@IsPostCodeLastLine"].Value = IsPostCodeLastLine;
                pcmd.Parameters["@UseAddressLink"].Value = UseAddressLink;
                pcmd.Parameters["@AutoAddSubContact"].Value = AutoAddSubContact;
                pcmd.Parameters["@DeriveWebAddress"].Value = DeriveWebAddress;
                pcmd.Parameters["@UseCommFolders"].Value = UseCommFolders;
                pcmd.Parameters["@PHolidaySelCountries"].Value = PHolidaySelCountries;
                pcmd.Parameters["@BankRecExcel"].Value = BankRecExcel;
                pcmd.Parameters["@VATReturnExcel"].Value = VATReturnExcel;
                // Each mail merge group is assigned in the same order as its declarations:
                // auto-save flag, comm path flag, root path, positions, subfolder path and
                // add-date flag.
                pcmd.Parameters["@AutoSaveClientMMerge"].Value = AutoSaveClientMMerge;
                pcmd.Parameters["@UseClientMMergeCommPath"].Value = UseClientMMergeCommPath;
                pcmd.Parameters["@ClientMMergeRootPath"].Value = ClientMMergeRootPath;
                pcmd.Parameters["@ClientMMergeCodePos"].Value = ClientMMergeCodePos;
                pcmd.Parameters["@ClientMMergeNamePos"].Value = ClientMMergeNamePos;
                pcmd.Parameters["@ClientMMergeSubFolderPath"].Value = ClientMMergeSubFolderPath;
                pcmd.Parameters["@ClientMMergeAddDate"].Value = ClientMMergeAddDate;
                pcmd.Parameters["@AutoSaveContactMMerge"].Value = AutoSaveContactMMerge;
                pcmd.Parameters["@UseContactMMergeCommPath"].Value = UseContactMMergeCommPath;
                pcmd.Parameters["@ContactMMergeRootPath"].Value = ContactMMergeRootPath;
                // The Contact group has only a NamePos value; there is no ContactMMergeCodePos
                // parameter or column.
                pcmd.Parameters["@ContactMMergeNamePos"].Value = ContactMMergeNamePos;
                pcmd.Parameters["@ContactMMergeSubFolderPath"].Value = ContactMMergeSubFolderPath;
                pcmd.Parameters["@ContactMMergeAddDate"].Value = ContactMMergeAddDate;
                pcmd.Parameters["@AutoSaveProspectMMerge"].Value = AutoSaveProspectMMerge;
                pcmd.Parameters["@UseProspectMMergeCommPath"].Value = UseProspectMMergeCommPath;
                pcmd.Parameters["@ProspectMMergeRootPath"].Value = ProspectMMergeRootPath;
                pcmd.Parameters["@ProspectMMergeCodePos"].Value = ProspectMMergeCodePos;
                pcmd.Parameters["@ProspectMMergeNamePos"].Value = ProspectMMergeNamePos;
                pcmd.Parameters["@ProspectMMergeSubFolderPath"].Value = ProspectMMergeSubFolderPath;
                pcmd.Parameters["@ProspectMMergeAddDate"].Value = ProspectMMergeAddDate;
                pcmd.Parameters["@AutoSaveSupplierMMerge"].Value = AutoSaveSupplierMMerge;
                pcmd.Parameters["@UseSupplierMMergeCommPath"].Value = UseSupplierMMergeCommPath;
                pcmd.Parameters["@SupplierMMergeRootPath"].Value = SupplierMMergeRootPath;
                pcmd.Parameters["@SupplierMMergeCodePos"].Value = SupplierMMergeCodePos;
                pcmd.Parameters["@SupplierMMergeNamePos"].Value = SupplierMMergeNamePos;
                pcmd.Parameters["@SupplierMMergeSubFolderPath"].Value = SupplierMMergeSubFolderPath;
                pcmd.Parameters["@SupplierMMergeAddDate"].Value = SupplierMMergeAddDate;
                // These VarChar flags are copied as they are, with no Yes/No conversion.
                pcmd.Parameters["@UseBillParagraphDataEntry"].Value = UseBillParagraphDataEntry;
                pcmd.Parameters["@ShowBillRTFReadOnly"].Value = ShowBillRTFReadOnly;
                pcmd.Parameters["@UserCanChangePassword"].Value = UserCanChangePassword;
                pcmd.Parameters["@EnhancedLinkedClientFunction"].Value = EnhancedLinkedClientFunction;
                pcmd.Parameters["@KeepContact1InMailMerge"].Value = KeepContact1InMailMerge;
                pcmd.Parameters["@AutoRecovery"].Value = AutoRecovery;
                // The member is spelled DeletedFeeslog with a lower-case l, while the column is
                // DeletedFeesLog.
                pcmd.Parameters["@DeletedFeesLog"].Value = DeletedFeeslog;
                pcmd.Parameters["@DonotCopyAddrJobs"].Value = DonotCopyAddrJobs;
                pcmd.Parameters["@DonotCreateClientMMergeFolder"].Value = DonotCreateClientMMergeFolder;
                pcmd.Parameters["@DonotCreateContactMMergeFolder"].Value = DonotCreateContactMMergeFolder;
                pcmd.Parameters["@DonotCreateProspectMMergeFolder"].Value = DonotCreateProspectMMergeFolder;
                pcmd.Parameters["@DonotCreateSupplierMMergeFolder"].Value = DonotCreateSupplierMMergeFolder;
                pcmd.Parameters["@DirectExpenseCont"].Value = DirectExpenseCont;
                pcmd.Parameters["@InDirectExpenseCont"].Value = InDirectExpenseCont;
                pcmd.Parameters["@UseReceiptOnly"].Value = UseReceiptOnly;
                // The long member name SuppressWIPAllocationinBillBackingReport feeds the shorter
                // column SuppressWIPAllocBillBackRep.
                pcmd.Parameters["@SuppressWIPAllocBillBackRep"].Value = SuppressWIPAllocationinBillBackingReport;
                pcmd.Parameters["@EmailStatementPDF"].Value = EmailStatementPDF;
                pcmd.Parameters["@EmailBillPDF"].Value = EmailBillPDF;
                // Interest calculation settings: the UseInterestCalculation flag is text, while
                // NomForIntCharged and VATForIntCharged are Int.
                pcmd.Parameters["@UseInterestCalculation"].Value = UseInterestCalculation;
                pcmd.Parameters["@NomForIntCharged"].Value = NomForIntCharged;
                pcmd.Parameters["@VATForIntCharged"].Value = VATForIntCharged;
                // InterestRate and PostWhenIntOver go to Float parameters directly, so they must
                // already hold numeric values that SqlClient can convert to double.
                pcmd.Parameters["@InterestRate"].Value = InterestRate;
                pcmd.Parameters["@PostWhenIntOver"].Value = PostWhenIntOver;
                pcmd.Parameters["@MinCreditTerms"].Value = MinCreditTerms;
                pcmd.Parameters["@UseInvoiceGenSuffix"].Value = UseInvoiceGenSuffix;
                pcmd.Parameters["@FeesJournalinInterestCalc"].Value = FeesJournalinInterestCalc;
                pcmd.Parameters["@IsMTDCCRepresent"].Value = IsMTDCCRepresent;
                
                // The row count returned by ExecuteNonQuery is discarded. If SETTINGS has no rows,
                // nothing is written and the method still goes on to commit and return true.
                pcmd.ExecuteNonQuery();
                // The update becomes permanent only here. Any SqlException before this point
                // leaves the catch to roll it back.
                ptrans.Commit();
            }
            catch (SqlException ex)
            {
                // ErrorMsg receives the full exception text, including the stack trace. It is set
                // only on this path and not cleared on success, so it can still hold text from an
                // earlier failed call.
                ErrorMsg = ex.ToString();
                // ptrans is null if the failure happened while opening the connection or starting
                // the transaction. In that case there is nothing to roll back.
                if (ptrans != null)
                    ptrans.Rollback();
                pcmd.Dispose();
                // The false result is returned only after the finally block has disposed the
                // objects and restored the cursor.
                return false;
            }
            finally
            {
                // Runs on success, after the catch, and when an exception other than SqlException
                // escapes. It releases the command in every case.
                if (pcmd != null)
                    pcmd.Dispose();
                // Disposing a SqlTransaction that was neither committed nor rolled back rolls it
                // back. So an escaping non-SQL exception after BeginTransaction still leaves no
                // partial change.
                if (ptrans != null)
                    ptrans.Dispose();
                // Restores the normal cursor on every exit path, matching the wait cursor set at
                // the start.
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
            // Reached only when ExecuteNonQuery and Commit both completed without an exception.
            return true;
        }

    }
}
