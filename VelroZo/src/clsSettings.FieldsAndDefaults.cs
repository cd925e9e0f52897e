/*
 * Holds the practice-wide settings as private fields with declared defaults, plus a constructor
 * and a reset routine. Most on/off options are stored as text such as "Yes", "No", "Never", "Ask"
 * or "None" rather than as bool, so code reading them compares strings. The constructor only
 * clears the user id and connection and does not call InitializeData, so until InitializeData
 * runs, the fields here keep their declared initial values. InitializeData then writes startup
 * defaults into a large set of fields and properties, many of them declared in other parts of this
 * partial class.
 */
using System;

namespace VelroZo
{
    public partial class clsSettings 
    {
        //Cosec Download**********//
        private string strCosecSystem = "";
        private string strCosecDataPath = "";

        /// <summary>
        /// Personal and corporation tax settings are not assigned in InitializeData, so they keep
        /// their declared empty strings or any value set since.
        /// </summary>
        private string strPersonalTaxSystem = "";
        private string strPersonalTaxDataPath = "";
        private string strPersonalTaxReturnPDFPath = "";
        private string strCorporationTaxSystem = "";
        private string strCorporationTaxDataPath = "";
        //***********************//
        private string strAdestSystem = "";
        /// <summary>
        /// The Adest table name, unlike the Adest system and path, is not reset by InitializeData.
        /// </summary>
        private string strAdestDataPath = "";
        private string strAdestTable = "";
        private string strIRISServer = "";
        private string strIRISdatabase = "";
        private string strXAPLSystem = "";
        private string strXAPLDataPath = "";
        private string strGarrirelSystem = "";
        //****************************************************//
        private bool boolAutoSaveTimeSheet = false;
        private bool boolPassTimeSheet = false;
        private bool boolPassExpense = false;
        //****************************************************//
        private string strHideClosedClients = "No";
        private string strHideClosedJobs = "No";
        private string strHideClosedSuppliers = "No";
        private bool boolShowWIPWarning = false;
        private bool boolTSWeekDiaryFormat = false;
        private string strProformaAlert = "";
        private string strIgnoreWIPAlert = "";
        private string strWIPDescNote = "";
        private string strWordWrap = "";
        private string strDraftBilling = "";
        private string strReview = "";
        private string strApprove = "";
        private string strAutoNumDraftBills = "";
        private string strRefNoMandetoryInBillCrn = "";
        /// <summary>
        /// Report choice starts with standard reports off and user-defined reports on, so the
        /// user-defined path is the default until settings are loaded.
        /// </summary>
        private bool boolUseStandardReports = false;
        private bool boolUseUserDefinedReports = true;
        private bool boolTSAlert = false;
        private string strTSFreq = "";
        private string strTSTolerance = "";
        /// <summary>
        /// Drive access starts off.
        /// </summary>
        private bool boolAllowDrive = false;
        private string strWIP_CC_Mismatch = "";
        private string strTurnOffSuspenseCostCentreAlert = "";
        //**************************************************************************//
        private string strServer = "";
        private string strDatabase = "";
        private string strLFServer = "";
        private string strLFDatabase = "";
        private string strLFUser = "";
        private string strLFPassword = "";
        private string strLFTable = "";
        /// <summary>
        /// These prospect WIP, call prefix, minimum phone length and address defaults match the
        /// values InitializeData writes through the like-named members, so the state is the same
        /// whether or not InitializeData has run.
        /// </summary>
        private string strPostProspectWIP = "No";
        private string strIncomingCallPrefix = "9";
        private string strOutgoingCallPrefix = "9";
        /// <summary>
        /// Minimum phone number length, as a count of characters, defaults to 6.
        /// </summary>
        private int intMinPhoneNoLength = 6;
        private string strPhoneCountryCode = "";
        private string strPhoneAreaCode = "";
        private string strUseAddressLink = "No";
        private string strDeriveWebAddress = "Yes";
        private string strUseCommFolders = "No";
        private string strIsPYearAsBase = "No";
        /// <summary>
        /// Unlike the Yes/No options nearby, sub-contact adding takes "Never" as its default word.
        /// </summary>
        private string strAutoAddSubContact = "Never";
        private string strIsPostCodeLastLine = "No";
        private string strBankRecExcel = "";
        private string strVATReturnExcel = "";
        //*******************Mail Merge Letter Fax*****//
        private string strAutoSaveClientMMerge = "";
        private string strUseClientMMergeCommPath = "";
        private string strDonotCreateClientMMergeFolder = "";
        private string strClientMMergeRootPath = "";
        /// <summary>
        /// Code and name positions start at 0 and are not assigned in InitializeData.
        /// </summary>
        private int intClientMMergeCodePos = 0;
        private int intClientMMergeNamePos = 0;
        private string strClientMMergeSubFolderPath = "";
        private string strClientMMergeAddDate = "";
        //
        private string strAutoSaveContactMMerge = "";
        private string strUseContactMMergeCommPath = "";
        private string strDonotCreateContactMMergeFolder = "";
        private string strContactMMergeRootPath = "";
        private int intContactMMergeNamePos = 0;
        private string strContactMMergeSubFolderPath = "";
        private string strContactMMergeAddDate = "";
        //
        private string strAutoSaveProspectMMerge = "";
        private string strUseProspectMMergeCommPath = "";
        private string strDonotCreateProspectMMergeFolder = "";
        private string strProspectMMergeRootPath = "";
        private int intProspectMMergeCodePos = 0;
        private int intProspectMMergeNamePos = 0;
        private string strProspectMMergeSubFolderPath = "";
        private string strProspectMMergeAddDate = "";
        //
        private string strAutoSaveSupplierMMerge = "";
        private string strUseSupplierMMergeCommPath = "";
        private string strDonotCreateSupplierMMergeFolder = "";
        private string strSupplierMMergeRootPath = "";
        private int intSupplierMMergeCodePos = 0;
        private int intSupplierMMergeNamePos = 0;
        private string strSupplierMMergeSubFolderPath = "";
        private string strSupplierMMergeAddDate = "";
        //***************End of Lettters Faxs Setting****//
        //***********Bill Paragraph for New Settings*****//
        private string strUseBillParagraphDataEntry = "";
        private string strShowBillRTFReadOnly = "";
        private string strUserCanChangePassword = "";
        /// <summary>
        /// With no access modifier these two fields are private, like the others, and are declared
        /// with the String alias rather than string.
        /// </summary>
        String strEnhancedLinkedClientFunction = "";
        String strKeepContact1InMailMerge = "";
        //***********End of Bill Paragraph Setting*********//
        private string strAutoRecovery = "";
        private string strDeletedFeesLog = "";
        private string strDonotCopyAddrJobs = "";

        /// <summary>
        /// Character count and position settings for the client part of a job code. InitializeData
        /// writes 0 to JClientNoChars and JClientPos by name, not to these fields.
        /// </summary>
        private int intJClientNoChars = 0;
        private int intJClientPos = 0;
        private string strUseReceiptOnly = "";
        //**********************************************************//
        private string strSuppressWIPAllocationinBillBackingReport = "";
        private string strEmailStatementPDF = "";
        private string strEmailBillPDF = "";
        //**********************************************************//
        private string strUseInterestCalculation = "";
        private int intNomForIntCharged = 0;
        private int intVATForIntCharged = 0;
        /// <summary>
        /// Rate and threshold are doubles starting at 0.00.
        /// </summary>
        private double dblInterestRate = 0.00;
        private double dblPostWhenIntOver = 0.00;
        private int intMinCreditTerms = 0;
        private string strUseInvoiceGenSuffix = "";
        private string strFeesJournalinInterestCalc = "";
        private string strIsMTDCCRepresent = "";

        /// <summary>
        /// Only clears the user id and connection. Callers wanting the full defaults must call
        /// InitializeData as well.
        /// </summary>
        public clsSettings()
        {
            intUserID = 0;
            Connection = null;            
        }

        /// <summary>
        /// Writes defaults into the fields and properties named below, in order, and returns
        /// nothing. Members not named here, such as the mail merge and interest fields, keep
        /// whatever they already held, so calling it again resets only this set.
        /// </summary>
        public void InitializeData()
        {
            
            // Convert.ToDateTime with null gives DateTime.MinValue, so each working and lunch hour
            // bound starts at that value rather than a real time of day.
            dtWorkHrFrom = Convert.ToDateTime(null);
            dtWorkHrTo = Convert.ToDateTime(null);
            dtLunchHrFrom = Convert.ToDateTime(null);
            dtLunchHrTo = Convert.ToDateTime(null);
            strPHolidaySelCountries = "";
            
            // Control account ids start at 0, which stands for none chosen until settings are
            // loaded.
            ProdWIPCont = 0;
            NonProdWIPCont = 0;
            BillRaisedCont = 0;
            ProfitLossCont = 0;
            intLossCont = 0;
            DefOutlayJob = "";
            WriteOffCont = 0;
            OutlayCont = 0;
            AccruedCont = 0;
            WIPBilledCont = 0;
            WIPJournalCont = 0;
            TimeOffOTCont = 0;
            HolidayCont = 0;
            StudyLeaveCont = 0;
            ExamLeaveCont = 0;
            PHolidayCont = 0;
            UDLeave1Desc = "";
            UDLeave1Cont = 0;
            UDLeave2Desc = "";
            strCheckVersion = "";
            UDLeave2Cont = 0;
            UDLeave3Desc = "";
            UDLeave3Cont = 0;
            UDLeave4Desc = "";
            UDLeave4Cont = 0;
            UDLeave5Desc = "";
            UDLeave5Cont = 0;
            
            WIPTrType = "";
            WIPHours = 0;
            SundayWIPHours = 0;
            MondayWIPHours = 0;
            TuesdayWIPHours = 0;
            WednesdayWIPHours = 0;
            ThursdayWIPHours = 0;
            FridayWIPHours = 0;
            SaturdayWIPHours = 0;
            WIPMinutes = 0;
            RoundOffTSAmt = "No";
            SetDefaultActivity = "";
            ShowTenClients = "No";
            EnforceTSReview = "No";
            // These two are assigned straight to their fields, while most nearby values go through
            // like-named members.
            strAutoNumDraftBills = "No";
            strRefNoMandetoryInBillCrn = "No";
            
            IndExpPrefix = "";
            StartIndExpNo = 0;
            //
            CAutoCodeGen = "No";
            CClientNoChars = 0;
            COfficeNoChars = 0;
            CPartnerNoChars = 0;
            CDeptNoChars = 0;
            CManagerNoChars = 0;
            CClientPos = 0;
            COfficePos = 0;
            CPartnerPos = 0;
            CDeptPos = 0;
            CManagerPos = 0;
            // This description text is a default and is kept exactly as written.
            ClientSystemDesc = "System Unique Numner";
            ClientSearchBy = "Name";
            ClientSystemNoChars = 0;
            CAutoGenFileAsSoleTrader = "No";
            ClientAutoGenStartingNo = 0;
            ClientAutoGenUseSuffix = "No";

            // Job code generation defaults mirror the client ones: off, with all lengths and
            // positions at 0.
            JAutoCodeGen = "No";
            JJobNoChars = 0;
            JOfficeNoChars = 0;
            JPartnerNoChars = 0;
            JClientNoChars = 0;
            JClientPos = 0;
            JDeptNoChars = 0;
            JManagerNoChars = 0;

            JJobPos = 0;
            JOfficePos = 0;
            JPartnerPos = 0;
            JDeptPos = 0;
            JManagerPos = 0;
            JobSystemDesc = "System Unique Numner";
            JobSystemNoChars = 0;

            // Staff code generation starts off, with surname, forename and other part lengths and
            // positions at 0.
            SAutoCodeGen = "No";
            SStaffSurNameNoChars = 0;
            SStaffForeNameNoChars = 0;
            SOfficeNoChars = 0;
            SPartnerNoChars = 0;
            SDeptNoChars = 0;
            SManagerNoChars = 0;
            SStaffSurNamePos = 0;
            SStaffForeNamePos = 0;
            SOfficePos = 0;
            SPartnerPos = 0;
            SDeptPos = 0;
            SManagerPos = 0;
            StaffSystemDesc = "System Unique Number";
            StaffSystemNoChars = 0;
            //
            //Email Setting
            BatchPeriod = "";

            //
            NetToGross = "Yes";
            Frequency = "";
            StartNumber = 0;
            strPracticeName = "";
            strWIPStyle = "";
            CurrencyID = 0;
            strCurrencySymbol = "";
            AddrID = 0;
            Phone1 = "";
            Phone2 = "";
            Mobile1 = "";
            Mobile2 = "";
            Fax = "";
            Email1 = "";
            Email2 = "";
            Web = "";
            Other1 = "";
            Other2 = "";

            PracticeVATNumber = "";
            // Ledger, VAT, bank and cost centre account ids all start at 0.
            FeesLedgerCont = 0;
            FeesLedgerDisc = 0;
            VATCont = 0;
            DebtorsCont = 0;
            ProformaVATCont = 0;
            intPurchLedgerCont = 0;
            intPurchDiscountCont = 0;
            intNomOutlayCont = 0;
            intNominalAccrualControl = 0;
            intNominalPrepaymentControl = 0;
            intNominalBadDebtsCont = 0;
            intClientBankAcAssetCont = 0;
            intClientBankAcLiabilityCont = 0;
            intCloseWIPPL = 0;
            intCloseWIPBS = 0;
            intCurrGainLoss = 0;
            intDirectExpenseCont = 0;
            intInDirectExpenseCont = 0;
            intDefaultBankAccount = 0;
            intRetProfAccount = 0;
            intDefaultCCID = 0;
            intSuspenseCCID = 0;
            // Lodgement and receipt numbering start off, with empty prefixes, a starting number of
            // 0 and a prefix digit count of 0.
            BuildLodgAmt = "No";
            AutoLodgement = "No";
            LodgementPrefix = "";
            StartLodgementNo = 0;
            AutoReceipt = "No";
            ReceiptPrefix = "";
            StartReceiptNo = 0;
            intPrefixLodgementDigit = 0;
            intPrefixReceiptDigit = 0;

            // The six "Use" switches for activity, office, department, manager, recurring job and
            // cost centre start as "Yes", so those fields are in use by default.
            strUseActivity = "Yes";
            strUseOffice = "Yes";
            strUseDept = "Yes";
            strUseManager = "Yes";
            strUseRecJob = "Yes";
            strUseCostCentre = "Yes";

            strUseQuotes = "No";
            strAutoConvertProformaOnceReceiptAllocated = "No";
            EMailStatementstoAccountsDepartment = "Yes";
            strAutoAddQuoteforNewJobs = "No";
            strPostTimeByJobOnly = "No";

            strOfficeSufficOnJobCode = "No";
            strUseSkype = "No";
            strUsePublishForDocument = "No";
            
            // The default-job option takes "On Request" rather than a Yes/No word.
            strUseDefaultJob = "On Request";
            strShowClientWithJob = "No";
            AutoInvoice = "No";
            AutoAllocate = "No";
            ShowLinkedClientName = "No";
            strAutoSubConAddress = "No";

            InvoiceType = "";
            DocumentLocation = "";

            strActionOnFeesLimitExceeds = "";
            strActionOnWIPLimitExceeds = "";
            strActionOnFeesBudgetExceeds = "";
            strActionOnWIPBudgetExceeds = "";
            //
            strGenerateRecEntries = "Ask";

            //
            intAgedDebtPrdNo = 6;
            intAgedCredPrdNo = 6;
            intAgedWIPPrdNo = 6;
            //
            intAgedDebtType = 0;
            intAgedCredType = 0;
            intAgedWIPType = 0;
            //
            strZeroToChar = "<Default>";
            //
            strVATOnPayment = "No";
            strVATOnReceipt = "No";
            //
            strSAPSystem = "None";
            strSAPDataPath = "";
            //Cosec Download Settings*********//
            strCosecSystem = "None";
            strCosecDataPath = "";
            strAdestSystem = "None";
            strAdestDataPath = "";
            strIRISSystem = "None";
            strIRISdatabase = "";
            strIRISServer = "";
            // XAPL and Garrirel systems are reset to empty, not "None", unlike the other packages.
            strXAPLSystem = "";
            strXAPLDataPath = "";
            strGarrirelSystem = "";            
            //********Template Setting**********//
            strTemplateFormat = "";
            strBillStandWIPTemp = "";
            strBillStandTemp = "";
            strBillProfTemp = "";
            strBillProfWIPTemp = "";
            //
            strCrNoteProfTemp = "";
            strCrNoteProfWIPTemp = "";
            strCrNoteStandTemp = "";
            strCrNoteStandWIPTemp = "";
            strPrefixDigit = "";
            AutoInvRecBill = "";
            StaffCostCentreTime = "";

            SendMailUsingInternet = "";

            // SMS provider, login, proxy and callback values all start empty.
            SMSProvider = "";
            SMSSubscriberID = "";
            SMSSubscriberPwd = "";
            SMSApiID = "";
            SMSUseProxy = "";
            SMSProxyAddress = "";
            SMSProxyPort = "";
            SMSProxyUserName = "";
            SMSProxyPassword = "";
            SMSCallback = "";
            // Writes the same values that the field initializers for prospect WIP, call prefixes,
            // phone length and address options hold.
            PostProspectWIP = "No";
            IncomingCallPrefix = "9";
            OutgoingCallPrefix = "9";
            MinPhoneNoLength = 6;
            PhoneCountryCode = "";
            PhoneAreaCode = "";
            UseCommFolders = "No";
            UseAddressLink = "No";
            DeriveWebAddress = "Yes";
            IsPYearAsBase = "No";
            IsPostCodeLastLine = "No";
            AutoAddSubContact = "Never";

            // Output and folder layout: each position starts at 0 and each naming option starts
            // false.
            strOutput = "";
            intClientPos = 0;
            intJobPos = 0;
            intOfficePos = 0;
            intDepartmentPos = 0;
            intYearPos = 0;
            boolFolderStructure = false;
            boolUseClientName = false;
            boolClientNameFirst = false;
            boolUseJobName = false;
            boolJobNameFirst = false;

            // Footer text, its HTML form and the global footer choice end the reset as empty
            // strings.
            strFooterText = "";
            strFooterTextHTML = "";
            strUseGlobalFooter = "";
        }

        //#####################################################//
    }
}
