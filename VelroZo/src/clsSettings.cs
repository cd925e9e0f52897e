/*
 * Holds practice-wide settings as a flat set of private fields, each exposed through a public
 * property whose setter stores the given value and whose getter returns it unchanged. No member
 * here runs a query, so values only enter through the setters. The Connection property just keeps
 * a SqlConnection reference for other code to use. No setter validates, converts or defaults its
 * input, and no order of calls is enforced, so any field not yet assigned keeps its C# default: 0
 * for numbers, null for strings, false for bools and DateTime.MinValue for dates. Each instance
 * carries its own values, and several properties expose a backing field whose name differs from
 * the property's.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace VelroZo
{
    public partial class clsSettings
    {
        /// <summary>
        /// Assigned only through Connection. The class keeps the reference it was given and never
        /// opens, closes or disposes it, so the caller that assigned the connection still controls
        /// its lifetime.
        /// </summary>
        private SqlConnection sqlConn;
        /// <summary>
        /// Backs ErrorMsg. No member of this class writes to it apart from that setter, so it stays
        /// null until a caller assigns a message.
        /// </summary>
        private string strErrMsg;
        /// <summary>
        /// DateTime is a value type, so this field can never be null. Until RecBillDate is set it
        /// holds DateTime.MinValue, and a caller checking whether it has been set must compare
        /// against that value.
        /// </summary>
        private System.DateTime dtRecBillDate;
        /// <summary>
        /// Backs StartNumber. It defaults to 0 and accepts any int, negatives included, because the
        /// setter performs no range check.
        /// </summary>
        private int intStartNumber;
        private string strFrequency;
        /// <summary>
        /// The int fields from here through intPHolidayCont each back a property ending in Cont and
        /// are stored exactly as given. They default to 0 until assigned.
        /// </summary>
        private int intProdWIPCont;
        private int intNonProdWIPCont;
        private int intBillRaisedCont;
        private int intWIPBilledCont;
        private int intWIPJournalCont;
        private int intTimeOffOTCont;
        /// <summary>
        /// Exposed as HolidayCont rather than under its own name, so a search for the property name
        /// will not find this field.
        /// </summary>
        private int intHoliday;
        /// <summary>
        /// Exposed as StudyLeaveCont. The field name leaves off the Cont suffix the property
        /// carries.
        /// </summary>
        private int intStudyLeave;
        /// <summary>
        /// Exposed as ExamLeaveCont, following the same naming split as intStudyLeave.
        /// </summary>
        private int intExamLeave;
        private int intPHolidayCont;
        /// <summary>
        /// Backs CheckVersion. The value is kept as a string and is neither parsed nor compared
        /// anywhere in this class.
        /// </summary>
        private string strCheckVersion;
        /// <summary>
        /// Five independent pairs follow, each a description string and an int, exposed as
        /// UDLeave1Desc/UDLeave1Cont through UDLeave5Desc/UDLeave5Cont. Setting one member of a
        /// pair never touches the other, so a description can exist with a 0 int value and the
        /// reverse.
        /// </summary>
        private string strUDLeave1Desc;
        private int intUDLeave1Cont;
        private string strUDLeave2Desc;
        private int intUDLeave2Cont;
        private string strUDLeave3Desc;
        private int intUDLeave3Cont;
        private string strUDLeave4Desc;
        private int intUDLeave4Cont;
        private string strUDLeave5Desc;
        private int intUDLeave5Cont;
        private int intProfitLossCont;
        private int intLossCont;
        private int intWriteOffCont;
        private int intOutlayCont;
        private int intAccruedCont;
        /// <summary>
        /// Backs AutoInvRecBill. It is paired by name with intDecimalAutoInvRecBill, but the two
        /// are stored separately and neither setter reads the other.
        /// </summary>
        private string strAutoInvRecBill;
        private int intDecimalAutoInvRecBill;
        private string strStaffCostCentreTime;
        /// <summary>
        /// Exposed as SetDefaultActivity. Despite the leading Set, that property is an ordinary
        /// get/set pair over this field.
        /// </summary>
        private string strDefActivity;
        private string strShowTenClients;
        private string strEnforceTSReview;

        /// <summary>
        /// Backs IndExpPrefix. It is kept apart from intStartIndExpNo, which holds the separate
        /// starting number; neither setter combines the two values.
        /// </summary>
        private string strIndExpPrefix;
        private int intStartIndExpNo;

        private string strWIPTrType;
        /// <summary>
        /// The WIP minute, hour and per-day hour values are all doubles stored independently. For
        /// example, setting MondayWIPHours to 8 leaves WIPHours and WIPMinutes exactly as they
        /// were, because no setter derives or checks one from another.
        /// </summary>
        private double dblWIPMinutes;
        private double dblWIPHours;
        private double dblSundayWIPHours;
        private double dblMondayWIPHours;
        private double dblTuesdayWIPHours;
        private double dblWednesdayWIPHours;
        private double dblThursdayWIPHours;
        private double dblFridayWIPHours;
        private double dblSaturdayWIPHours;
        /// <summary>
        /// Exposed as RoundOffTSAmt. The field name uses Rnd where the property spells out Round.
        /// </summary>
        private string strRndOffTSAmt;
        private string strSetDefNonChTimeValueToZero;

        /// <summary>
        /// The client group pairs a NoChars int with a Pos int for each code component (client,
        /// office, partner, dept, manager). The setters store each number alone; nothing here
        /// checks that positions are distinct or that counts are positive.
        /// </summary>
        private string strCAutoCodeGen;
        private int intCClientNoChars;
        private int intCOfficeNoChars;
        private int intCPartnerNoChars;
        private int intCDeptNoChars;
        private int intCManagerNoChars;
        private int intCClientPos;
        private int intCOfficePos;
        private int intCPartnerPos;
        private int intCDeptPos;
        private int intCManagerPos;
        /// <summary>
        /// Backs ClientSystemDesc. It pairs by name with intClientSystemNoChars, but the two are
        /// set separately.
        /// </summary>
        private string strClientSystemDesc;
        private int intClientSystemNoChars;
        private string strCAutoGenFileAsSoleTrader;
        /// <summary>
        /// Backs ClientAutoGenStartingNo. It defaults to 0 and is not incremented by this class; it
        /// is only stored and returned.
        /// </summary>
        private int intClientAutoGenStartingNo;
        private string strClientAutoGenUseSuffix;
        private string strClientSearchBy;

        /// <summary>
        /// The job group mirrors the client group, with NoChars and Pos values for job, office,
        /// partner, dept and manager. The JClientPos and JClientNoChars properties add a client
        /// component to this layout.
        /// </summary>
        private string strJAutoCodeGen;
        private int intJJobNoChars;
        private int intJOfficeNoChars;
        private int intJPartnerNoChars;
        private int intJDeptNoChars;
        private int intJManagerNoChars;
        private int intJJobPos;
        private int intJOfficePos;
        private int intJPartnerPos;
        private int intJDeptPos;
        private int intJManagerPos;
        private string strJobSystemDesc;
        private int intJobSystemNoChars;

        /// <summary>
        /// The staff group splits the staff component into surname and forename, each with its own
        /// NoChars and Pos, alongside office, partner, dept and manager.
        /// </summary>
        private string strSAutoCodeGen;
        private int intSStaffSurNameNoChars;
        private int intSStaffForeNameNoChars;
        private int intSOfficeNoChars;
        private int intSPartnerNoChars;
        private int intSDeptNoChars;
        private int intSManagerNoChars;
        private int intSStaffSurNamePos;
        private int intSStaffForeNamePos;
        private int intSOfficePos;
        private int intSPartnerPos;
        private int intSDeptPos;
        private int intSManagerPos;
        private string strStaffSystemDesc;
        private int intStaffSystemNoChars;

        /// <summary>
        /// The supplier group has only a single NoChars value for the supplier component and no Pos
        /// values, unlike the client, job and staff groups.
        /// </summary>
        private string strPAutoCodeGen;
        private int intPSupplierNoChars;
        private string strSupplierSystemDesc;
        private int intSupplierSystemNoChars;

        /// <summary>
        /// Server names are strings and ports are shorts, so each port holds -32768 to 32767. An
        /// int port must be cast before assignment; for example, (short)40000 wraps to -25536 in an
        /// unchecked context.
        /// </summary>
        private string strPOPServer;
        private short intPOPPort;
        private string strIMAPServer;
        private short intIMAPPort;
        private string strSMTPServer;
        private short intSMTPPort;
        /// <summary>
        /// Exposed as AttachmentStore, which names it differently from this field.
        /// </summary>
        private string strAttachment;
        private string strSendMailUsingInternet;

        /// <summary>
        /// The SMS settings are all strings, including the proxy port. Unlike the short mail ports,
        /// strSMSProxyPort is not converted to a number anywhere in this class.
        /// </summary>
        private string strSMSProvider;
        private string strSMSSubscriberID;
        private string strSMSSubscriberPwd;
        private string strSMSApiID;
        private string strSMSUseProxy;
        private string strSMSProxyAddress;
        private string strSMSProxyPort;
        private string strSMSProxyUserName;
        private string strSMSProxyPassword;
        private string strSMSCallback;

        /// <summary>
        /// Backs UserID. It defaults to 0 until assigned.
        /// </summary>
        private int intUserID;

        private string strBatchPeriod;

        /// <summary>
        /// The practice detail fields run through strPHolidaySelCountries. Only some of them are
        /// exposed as properties in this class, and those that are map one-to-one to a getter and
        /// setter.
        /// </summary>
        private string strPracticeName;
        private string strWIPStyle;
        /// <summary>
        /// Exposed as CurrencyID, while strCurrencySymbol is exposed separately as
        /// PracticeCurrencySymbol. Setting one does not update the other.
        /// </summary>
        private int intCurrency;
        private string strCurrencySymbol;
        /// <summary>
        /// Exposed as NetToGross. The field name spells it Netto where the property uses Net.
        /// </summary>
        private string strNettoGross;
        private int intAddrID;
        private string strPhone1;
        private string strPhone2;
        private string strMobile1;
        private string strMobile2;
        private string strFax;
        private string strEmail1;
        private string strEmail2;
        private string strWeb;
        private string strOther1;
        private string strOther2;
        /// <summary>
        /// Exposed as PracticeVATNumber rather than under a name matching this field.
        /// </summary>
        private string strVATNumber;
        private string strUseActivity;
        private string strUseOffice;
        private string strUseDept;
        private string strUseManager;
        private string strUseDefaultJob;
        private string strUseRecJob;
        private string strShowClientWithJob;
        private string strAutoAllocate;
        private string strUseCostCentre;
        private string strUseSkype;
        private string strUsePublishForDocument;
        private string strActionOnWIPLimitExceeds;
        private string strActionOnFeesLimitExceeds;
        private string strActionOnWIPBudgetExceeds;
        private string strActionOnFeesBudgetExceeds;
        private string strGenerateRecEntries;
        private string strUseQuotes;
        private string strAutoConvertProformaOnceReceiptAllocated;
        private string strEMailStatementstoAccountsDepartment;
        private string strAutoAddQuoteforNewJobs;
        private string strOfficeSufficOnJobCode;
        private string strPostTimeByJobOnly;
        private string strTemplateFormat;
        private string strBillStandWIPTemp;
        private string strBillStandTemp;
        private string strBillProfWIPTemp;
        private string strBillProfTemp;
        private string strCrNoteStandWIPTemp;
        private string strCrNoteStandTemp;
        private string strCrNoteProfWIPTemp;
        private string strCrNoteProfTemp;
        private string strPrefixDigit;
        private int intAgedDebtPrdNo;
        private int intAgedCredPrdNo;
        private int intAgedWIPPrdNo;
        private int intAgedDebtType;
        private int intAgedCredType;
        private int intAgedWIPType;
        private string strZeroToChar;
        private string strAutoInvoice;
        private string strInvoiceType;
        private string strDocLocation;
        private string strShowLinkedClientName;
        private string strAutoSubConAddress;
        private string strVATOnPayment;
        private string strVATOnReceipt;
        private string strIRISSystem;
        private string strSAPSystem;
        private string strSAPDataPath;
        private System.DateTime dtWorkHrFrom;
        private System.DateTime dtWorkHrTo;
        private System.DateTime dtLunchHrFrom;
        private System.DateTime dtLunchHrTo;
        private string strDefOutlayJob;
        private string strPHolidaySelCountries;

        /// <summary>
        /// Lodgement and receipt numbering each use an Auto flag string, a prefix string and a
        /// starting int. The digit ints further down are stored through their own properties and
        /// are not combined with these by any setter.
        /// </summary>
        private string strBuildLodgAmt;
        private string strAutoLodgement;
        private string strLodgementPrefix;
        private int intStartLodgementNo;
        private string strAutoReceipt;
        private string strReceiptPrefix;
        private int intStartReceiptNo;

        private int intPrefixLodgementDigit;
        private int intPrefixReceiptDigit;

        private int intID;
        private string strOutput;
        private int intClientPos;
        private int intJobPos;
        private int intOfficePos;
        private int intDepartmentPos;
        private int intYearPos;

        /// <summary>
        /// The int fields from here to intInDirectExpenseCont hold numeric identifiers in the same
        /// way as the earlier Cont fields. Each defaults to 0, and only some have properties in
        /// this class.
        /// </summary>
        private int intFeesLedgerCont;
        private int intFeesLedgerDisc;
        private int intVATCont;
        private int intDebtorsCont;
        private int intProformaVATCont;

        /// <summary>
        /// Exposed as NominalOutlayCont. The field abbreviates Nominal to Nom.
        /// </summary>
        private int intNomOutlayCont;
        /// <summary>
        /// Exposed as PurchaseLedgCont, while intPurchDiscountCont below is exposed as
        /// PurchaseDiscountCont. Both property names differ from their fields.
        /// </summary>
        private int intPurchLedgerCont;
        private int intPurchDiscountCont;
        private int intNominalAccrualControl;
        private int intNominalPrepaymentControl;
        private int intDefaultBankAccount;
        private int intRetProfAccount;
        private int intDefaultCCID;
        private int intSuspenseCCID;
        private int intNominalBadDebtsCont;
        private int intClientBankAcAssetCont;
        private int intClientBankAcLiabilityCont;
        private int intCloseWIPPL;
        private int intCloseWIPBS;
        /// <summary>
        /// Exposed as CurrencyGainLoss. The field shortens Currency to Curr.
        /// </summary>
        private int intCurrGainLoss;
        private int intDirectExpenseCont;
        private int intInDirectExpenseCont;

        private bool boolFolderStructure;
        private bool boolUseClientName;
        private bool boolClientNameFirst;
        private bool boolUseJobName;
        private bool boolJobNameFirst;

        private string strStatementMessage;
        private string strStatementMessage1;
        private string strStatementMessage2;
        private string strStatementMessage3;
        private string strStatementMessage4;
        private string strStatementMessage5;
        private string strStatementMessage6;
        private string strStatementMessage7;
        private string strStatementMessage8;
        private string strStatementMessage9;
        private string strStatementMessage10;
        private string strStatementMessage11;
        private string strStatementMessage12;
        private string strArcDocLocation;

        private string UseSameSequenceBCRN;
        private string UseSameSequencePurchaseBCRN;


        private string strFooterText;
        private string strFooterTextHTML;
        private string strUseGlobalFooter;

        /// <summary>
        /// Both accessors share the reference directly: reading Connection returns the same
        /// SqlConnection object that was assigned, not a copy, so any state change made through it
        /// is seen by every holder.
        /// </summary>
        public SqlConnection Connection
        {
            set
            {
                sqlConn = value;
            }
            get
            {
                return sqlConn;
            }
        }

        /// <summary>
        /// Returns DateTime.MinValue until a date is assigned. The setter stores the date without
        /// adjusting its time of day or Kind.
        /// </summary>
        public DateTime RecBillDate
        {
            set
            {
                dtRecBillDate = value;
            }
            get
            {
                return dtRecBillDate;
            }
        }

        /// <summary>
        /// Accepts any int. Assigning 100 and then reading returns 100, and assigning -5 returns -5
        /// because no range check is made.
        /// </summary>
        public int StartNumber
        {
            set
            {
                intStartNumber = value;
            }
            get
            {
                return intStartNumber;
            }
        }

        /// <summary>
        /// The string is stored verbatim, so null, an empty string and differing case are all kept
        /// exactly as given.
        /// </summary>
        public string Frequency
        {
            set
            {
                strFrequency = value;
            }
            get
            {
                return strFrequency;
            }
        }

        public string AutoInvRecBill
        {
            set
            {
                strAutoInvRecBill = value;
            }
            get
            {
                return strAutoInvRecBill;
            }
        }

        /// <summary>
        /// Stored as a plain int with no bounds. A value of 0 is indistinguishable from one that
        /// was never assigned.
        /// </summary>
        public int DecimalAutoInvRecBill
        {
            set
            {
                intDecimalAutoInvRecBill = value;
            }
            get
            {
                return intDecimalAutoInvRecBill;
            }
        }

        public string StaffCostCentreTime
        {
            set
            {
                strStaffCostCentreTime = value;
            }
            get
            {
                return strStaffCostCentreTime;
            }
        }

        /// <summary>
        /// The class itself never sets this property; it carries whatever message the last caller
        /// assigned, and returns null before that.
        /// </summary>
        public string ErrorMsg
        {
            set
            {
                strErrMsg = value;
            }
            get
            {
                return strErrMsg;
            }
        }
        /// <summary>
        /// This and the Cont properties that follow up to PHolidayCont are plain int wrappers.
        /// Their defaults are 0 and no setter rejects negative or duplicate values.
        /// </summary>
        public int ProdWIPCont
        {
            set
            {
                intProdWIPCont = value;
            }
            get
            {
                return intProdWIPCont;
            }
        }
        public int NonProdWIPCont
        {
            set
            {
                intNonProdWIPCont = value;
            }
            get
            {
                return intNonProdWIPCont;
            }
        }
        public int BillRaisedCont
        {
            set
            {
                intBillRaisedCont = value;
            }
            get
            {
                return intBillRaisedCont;
            }
        }
        public int WIPBilledCont
        {
            set
            {
                intWIPBilledCont = value;
            }
            get
            {
                return intWIPBilledCont;
            }
        }
        public int WIPJournalCont
        {
            set
            {
                intWIPJournalCont = value;
            }
            get
            {
                return intWIPJournalCont;
            }
        }
        public int TimeOffOTCont
        {
            set
            {
                intTimeOffOTCont = value;
            }
            get
            {
                return intTimeOffOTCont;
            }
        }
        /// <summary>
        /// The getter and setter use intHoliday, so renaming the field requires updating both
        /// accessors here.
        /// </summary>
        public int HolidayCont
        {
            set
            {
                intHoliday = value;
            }
            get
            {
                return intHoliday;
            }
        }
        public int StudyLeaveCont
        {
            set
            {
                intStudyLeave = value;
            }
            get
            {
                return intStudyLeave;
            }
        }
        public int ExamLeaveCont
        {
            set
            {
                intExamLeave = value;
            }
            get
            {
                return intExamLeave;
            }
        }
        public int PHolidayCont
        {
            set
            {
                intPHolidayCont = value;
            }
            get
            {
                return intPHolidayCont;
            }
        }
        /// <summary>
        /// The string is stored without trimming or parsing, so any version comparison has to
        /// happen in the calling code.
        /// </summary>
        public string CheckVersion
        {
            set
            {
                strCheckVersion = value;
            }
            get
            {
                return strCheckVersion;
            }
        }

        /// <summary>
        /// Each UDLeave description is stored independently of its matching Cont value below it.
        /// </summary>
        public string UDLeave1Desc
        {
            set
            {
                strUDLeave1Desc = value;
            }
            get
            {
                return strUDLeave1Desc;
            }
        }
        public int UDLeave1Cont
        {
            set
            {
                intUDLeave1Cont = value;
            }
            get
            {
                return intUDLeave1Cont;
            }
        }

        public string UDLeave2Desc
        {
            set
            {
                strUDLeave2Desc = value;
            }
            get
            {
                return strUDLeave2Desc;
            }
        }
        public int UDLeave2Cont
        {
            set
            {
                intUDLeave2Cont = value;
            }
            get
            {
                return intUDLeave2Cont;
            }
        }

        public string UDLeave3Desc
        {
            set
            {
                strUDLeave3Desc = value;
            }
            get
            {
                return strUDLeave3Desc;
            }
        }
        public int UDLeave3Cont
        {
            set
            {
                intUDLeave3Cont = value;
            }
            get
            {
                return intUDLeave3Cont;
            }
        }

        public string UDLeave4Desc
        {
            set
            {
                strUDLeave4Desc = value;
            }
            get
            {
                return strUDLeave4Desc;
            }
        }
        public int UDLeave4Cont
        {
            set
            {
                intUDLeave4Cont = value;
            }
            get
            {
                return intUDLeave4Cont;
            }
        }

        public string UDLeave5Desc
        {
            set
            {
                strUDLeave5Desc = value;
            }
            get
            {
                return strUDLeave5Desc;
            }
        }
        public int UDLeave5Cont
        {
            set
            {
                intUDLeave5Cont = value;
            }
            get
            {
                return intUDLeave5Cont;
            }
        }

        /// <summary>
        /// Like the other Cont properties, this is a plain int wrapper with a default of 0.
        /// </summary>
        public int ProfitLossCont
        {
            set
            {
                intProfitLossCont = value;
            }
            get
            {
                return intProfitLossCont;
            }
        }

        /// <summary>
        /// The string is stored as given, with no lookup or check that it matches an existing
        /// value.
        /// </summary>
        public string DefOutlayJob
        {
            set
            {
                strDefOutlayJob = value;
            }
            get
            {
                return strDefOutlayJob;
            }
        }
        public int LossCont
        {
            set
            {
                intLossCont = value;
            }
            get
            {
                return intLossCont;
            }
        }
        public int WriteOffCont
        {
            set
            {
                intWriteOffCont = value;
            }
            get
            {
                return intWriteOffCont;
            }
        }
        public int OutlayCont
        {
            set
            {
                intOutlayCont = value;
            }
            get
            {
                return intOutlayCont;
            }
        }
        public int AccruedCont
        {
            set
            {
                intAccruedCont = value;
            }
            get
            {
                return intAccruedCont;
            }
        }

        /// <summary>
        /// Reads and writes strDefActivity. Assigning through this property is the only way this
        /// class changes that field.
        /// </summary>
        public string SetDefaultActivity
        {
            set
            {
                strDefActivity = value;
            }
            get
            {
                return strDefActivity;
            }
        }

        public string ShowTenClients
        {
            set
            {
                strShowTenClients = value;
            }
            get
            {
                return strShowTenClients;
            }
        }

        /// <summary>
        /// The flag is a string, so the stored text is returned exactly as assigned and is not
        /// interpreted here.
        /// </summary>
        public string EnforceTSReview
        {
            set
            {
                strEnforceTSReview = value;
            }
            get
            {
                return strEnforceTSReview;
            }
        }

        public string WIPTrType
        {
            set
            {
                strWIPTrType = value;
            }
            get
            {
                return strWIPTrType;
            }
        }

        /// <summary>
        /// Stores minutes as a double, independent of WIPHours. Setting 30 here leaves WIPHours
        /// unchanged, since nothing converts between the two.
        /// </summary>
        public double WIPMinutes
        {
            set
            {
                dblWIPMinutes = value;
            }
            get
            {
                return dblWIPMinutes;
            }
        }
        public double WIPHours
        {
            set
            {
                dblWIPHours = value;
            }
            get
            {
                return dblWIPHours;
            }
        }

        /// <summary>
        /// The seven per-day properties from Sunday to Saturday each keep their own double. Nothing
        /// sums them into WIPHours or checks that they stay within 24.
        /// </summary>
        public double SundayWIPHours
        {
            set
            {
                dblSundayWIPHours = value;
            }
            get
            {
                return dblSundayWIPHours;
            }
        }

        public double MondayWIPHours
        {
            set
            {
                dblMondayWIPHours = value;
            }
            get
            {
                return dblMondayWIPHours;
            }
        }

        public double TuesdayWIPHours
        {
            set
            {
                dblTuesdayWIPHours = value;
            }
            get
            {
                return dblTuesdayWIPHours;
            }
        }
        public double WednesdayWIPHours
        {
            set
            {
                dblWednesdayWIPHours = value;
            }
            get
            {
                return dblWednesdayWIPHours;
            }
        }
        public double ThursdayWIPHours
        {
            set
            {
                dblThursdayWIPHours = value;
            }
            get
            {
                return dblThursdayWIPHours;
            }
        }
        public double FridayWIPHours
        {
            set
            {
                dblFridayWIPHours = value;
            }
            get
            {
                return dblFridayWIPHours;
            }
        }
        public double SaturdayWIPHours
        {
            set
            {
                dblSaturdayWIPHours = value;
            }
            get
            {
                return dblSaturdayWIPHours;
            }
        }
        /// <summary>
        /// Wraps strRndOffTSAmt. The string flag is not interpreted by this class.
        /// </summary>
        public string RoundOffTSAmt
        {
            set
            {
                strRndOffTSAmt = value;
            }
            get
            {
                return strRndOffTSAmt;
            }
        }
        /// <summary>
        /// Stores the string as given. Whether it acts as a flag is decided by the code that reads
        /// it.
        /// </summary>
        public string SetDefNonChTimeValueToZero
        {
            set
            {
                strSetDefNonChTimeValueToZero = value;
            }
            get
            {
                return strSetDefNonChTimeValueToZero;
            }
        }
        public string IndExpPrefix
        {
            set
            {
                strIndExpPrefix = value;
            }
            get
            {
                return strIndExpPrefix;
            }
        }
        /// <summary>
        /// Defaults to 0. The value is not advanced when read, so reading it twice returns the same
        /// number.
        /// </summary>
        public int StartIndExpNo
        {
            set
            {
                intStartIndExpNo = value;
            }
            get
            {
                return intStartIndExpNo;
            }
        }

        /// <summary>
        /// Lodgement properties begin here. Each one stores its own value with no cross-check
        /// between AutoLodgement, LodgementPrefix and StartLodgementNo.
        /// </summary>
        public string BuildLodgAmt
        {
            set
            {
                strBuildLodgAmt = value;
            }
            get
            {
                return strBuildLodgAmt;
            }
        }
        public string AutoLodgement
        {
            set
            {
                strAutoLodgement = value;
            }
            get
            {
                return strAutoLodgement;
            }
        }
        public string LodgementPrefix
        {
            set
            {
                strLodgementPrefix = value;
            }
            get
            {
                return strLodgementPrefix;
            }
        }
        /// <summary>
        /// Defaults to 0 and accepts negative values, since no check is made.
        /// </summary>
        public int StartLodgementNo
        {
            set
            {
                intStartLodgementNo = value;
            }
            get
            {
                return intStartLodgementNo;
            }
        }
        public string AutoReceipt
        {
            set
            {
                strAutoReceipt = value;
            }
            get
            {
                return strAutoReceipt;
            }
        }
        public string ReceiptPrefix
        {
            set
            {
                strReceiptPrefix = value;
            }
            get
            {
                return strReceiptPrefix;
            }
        }
        /// <summary>
        /// Like StartLodgementNo, this is a stored starting number that this class never
        /// increments.
        /// </summary>
        public int StartReceiptNo
        {
            set
            {
                intStartReceiptNo = value;
            }
            get
            {
                return intStartReceiptNo;
            }
        }

        /// <summary>
        /// Reads and writes intPrefixLodgementDigit, which has no link in this class to
        /// LodgementPrefix.
        /// </summary>
        public int PrefixLodgementDigit
        {
            set
            {
                intPrefixLodgementDigit = value;
            }
            get
            {
                return intPrefixLodgementDigit;
            }
        }

        public int PrefixReceiptDigit
        {
            set
            {
                intPrefixReceiptDigit = value;
            }
            get
            {
                return intPrefixReceiptDigit;
            }
        }

        /// <summary>
        /// Client code generation settings start here. The flag and the NoChars/Pos values are
        /// independent, so turning the flag on does not require any count to be non-zero.
        /// </summary>
        public string CAutoCodeGen
        {
            set
            {
                strCAutoCodeGen = value;
            }
            get
            {
                return strCAutoCodeGen;
            }
        }
        public int CClientNoChars
        {
            set
            {
                intCClientNoChars = value;
            }
            get
            {
                return intCClientNoChars;
            }
        }

        public string CAutoGenFileAsSoleTrader
        {
            set
            {
                strCAutoGenFileAsSoleTrader = value;
            }
            get
            {
                return strCAutoGenFileAsSoleTrader;
            }
        }

        /// <summary>
        /// The bool defaults to false until set. Its backing field, boolPassTimeSheet, is not among
        /// the fields declared at the top of this class body.
        /// </summary>
        public bool PassTimeSheet
        {
            set
            {
                boolPassTimeSheet = value;
            }
            get
            {
                return boolPassTimeSheet;
            }
        }
        
        public bool PassExpense
        {
            set
            {
                boolPassExpense = value;
            }
            get
            {
                return boolPassExpense;
            }
        }

        /// <summary>
        /// The bool defaults to false, so automatic saving stays off unless a caller sets it to
        /// true.
        /// </summary>
        public bool AutoSaveTimeSheet
        {
            set
            {
                boolAutoSaveTimeSheet = value;
            }
            get
            {
                return boolAutoSaveTimeSheet;
            }
        }

        /// <summary>
        /// Unlike the three bool properties above, the HideClosed settings are strings and are
        /// returned exactly as stored.
        /// </summary>
        public string HideClosedClients
        {
            set
            {
                strHideClosedClients = value;
            }
            get
            {
                return strHideClosedClients;
            }
        }
        
        public string HideClosedSuppliers
        {
            set
            {
                strHideClosedSuppliers = value;
            }
            get
            {
                return strHideClosedSuppliers;
            }
        }
        
        public string HideClosedJobs
        {
            set
            {
                strHideClosedJobs = value;
            }
            get
            {
                return strHideClosedJobs;
            }
        }

        /// <summary>
        /// The remaining client NoChars properties follow the same pattern as CClientNoChars: a
        /// plain int with no validation.
        /// </summary>
        public int COfficeNoChars
        {
            set
            {
                intCOfficeNoChars = value;
            }
            get
            {
                return intCOfficeNoChars;
            }
        }
        public int CPartnerNoChars
        {
            set
            {
                intCPartnerNoChars = value;
            }
            get
            {
                return intCPartnerNoChars;
            }
        }
        public int CDeptNoChars
        {
            set
            {
                intCDeptNoChars = value;
            }
            get
            {
                return intCDeptNoChars;
            }
        }
        public int CManagerNoChars
        {
            set
            {
                intCManagerNoChars = value;
            }
            get
            {
                return intCManagerNoChars;
            }
        }

        /// <summary>
        /// Pos values are stored independently of one another, so two components can be given the
        /// same position with no error raised here.
        /// </summary>
        public int CClientPos
        {
            set
            {
                intCClientPos = value;
            }
            get
            {
                return intCClientPos;
            }
        }
        public int COfficePos
        {
            set
            {
                intCOfficePos = value;
            }
            get
            {
                return intCOfficePos;
            }
        }
        public int CPartnerPos
        {
            set
            {
                intCPartnerPos = value;
            }
            get
            {
                return intCPartnerPos;
            }
        }
        public int CDeptPos
        {
            set
            {
                intCDeptPos = value;
            }
            get
            {
                return intCDeptPos;
            }
        }
        public int CManagerPos
        {
            set
            {
                intCManagerPos = value;
            }
            get
            {
                return intCManagerPos;
            }
        }

        /// <summary>
        /// Stores the description text. The matching width is held separately in
        /// ClientSystemNoChars.
        /// </summary>
        public string ClientSystemDesc
        {
            set
            {
                strClientSystemDesc = value;
            }
            get
            {
                return strClientSystemDesc;
            }
        }
        public int ClientSystemNoChars
        {
            set
            {
                intClientSystemNoChars = value;
            }
            get
            {
                return intClientSystemNoChars;
            }
        }

        /// <summary>
        /// Defaults to 0. Reading it does not consume or advance the value.
        /// </summary>
        public int ClientAutoGenStartingNo
        {
            set
            {
                intClientAutoGenStartingNo = value;
            }
            get
            {
                return intClientAutoGenStartingNo;
            }
        }
        public string ClientAutoGenUseSuffix
        {
            set
            {
                strClientAutoGenUseSuffix = value;
            }
            get
            {
                return strClientAutoGenUseSuffix;
            }
        }
        /// <summary>
        /// The string is stored as given. This class does not restrict which values are accepted.
        /// </summary>
        public string ClientSearchBy
        {
            set
            {
                strClientSearchBy = value;
            }
            get
            {
                return strClientSearchBy;
            }
        }

        /// <summary>
        /// JClientPos and JClientNoChars add a client component to the job code layout. Like the
        /// other job settings, they store plain ints.
        /// </summary>
        public int JClientPos
        {
            set
            {
                intJClientPos = value;
            }
            get
            {
                return intJClientPos;
            }
        }

        public int JClientNoChars
        {
            set
            {
                intJClientNoChars = value;
            }
            get
            {
                return intJClientNoChars;
            }
        }

        /// <summary>
        /// Job code generation settings start here and mirror the client set: a flag string
        /// followed by NoChars and Pos ints for each component.
        /// </summary>
        public string JAutoCodeGen
        {
            set
            {
                strJAutoCodeGen = value;
            }
            get
            {
                return strJAutoCodeGen;
            }
        }
        public int JJobNoChars
        {
            set
            {
                intJJobNoChars = value;
            }
            get
            {
                return intJJobNoChars;
            }
        }
        public int JOfficeNoChars
        {
            set
            {
                intJOfficeNoChars = value;
            }
            get
            {
                return intJOfficeNoChars;
            }
        }
        public int JPartnerNoChars
        {
            set
            {
                intJPartnerNoChars = value;
            }
            get
            {
                return intJPartnerNoChars;
            }
        }
        public int JDeptNoChars
        {
            set
            {
                intJDeptNoChars = value;
            }
            get
            {
                return intJDeptNoChars;
            }
        }
        public int JManagerNoChars
        {
            set
            {
                intJManagerNoChars = value;
            }
            get
            {
                return intJManagerNoChars;
            }
        }

        /// <summary>
        /// The job Pos values, like the client ones, are not checked for overlap or order.
        /// </summary>
        public int JJobPos
        {
            set
            {
                intJJobPos = value;
            }
            get
            {
                return intJJobPos;
            }
        }
        public int JOfficePos
        {
            set
            {
                intJOfficePos = value;
            }
            get
            {
                return intJOfficePos;
            }
        }
        public int JPartnerPos
        {
            set
            {
                intJPartnerPos = value;
            }
            get
            {
                return intJPartnerPos;
            }
        }
        public int JDeptPos
        {
            set
            {
                intJDeptPos = value;
            }
            get
            {
                return intJDeptPos;
            }
        }
        public int JManagerPos
        {
            set
            {
                intJManagerPos = value;
            }
            get
            {
                return intJManagerPos;
            }
        }

        public string JobSystemDesc
        {
            set
            {
                strJobSystemDesc = value;
            }
            get
            {
                return strJobSystemDesc;
            }
        }
        public int JobSystemNoChars
        {
            set
            {
                intJobSystemNoChars = value;
            }
            get
            {
                return intJobSystemNoChars;
            }
        }

        /// <summary>
        /// Staff code generation settings start here. The staff name is split into separate surname
        /// and forename counts and positions.
        /// </summary>
        public string SAutoCodeGen
        {
            set
            {
                strSAutoCodeGen = value;
            }
            get
            {
                return strSAutoCodeGen;
            }
        }
        public int SStaffSurNameNoChars
        {
            set
            {
                intSStaffSurNameNoChars = value;
            }
            get
            {
                return intSStaffSurNameNoChars;
            }
        }
        public int SStaffForeNameNoChars
        {
            set
            {
                intSStaffForeNameNoChars = value;
            }
            get
            {
                return intSStaffForeNameNoChars;
            }
        }
        public int SOfficeNoChars
        {
            set
            {
                intSOfficeNoChars = value;
            }
            get
            {
                return intSOfficeNoChars;
            }
        }
        public int SPartnerNoChars
        {
            set
            {
                intSPartnerNoChars = value;
            }
            get
            {
                return intSPartnerNoChars;
            }
        }
        public int SDeptNoChars
        {
            set
            {
                intSDeptNoChars = value;
            }
            get
            {
                return intSDeptNoChars;
            }
        }
        public int SManagerNoChars
        {
            set
            {
                intSManagerNoChars = value;
            }
            get
            {
                return intSManagerNoChars;
            }
        }

        /// <summary>
        /// Surname and forename positions are stored separately, so the caller must keep them
        /// distinct if distinct positions are required.
        /// </summary>
        public int SStaffSurNamePos
        {
            set
            {
                intSStaffSurNamePos = value;
            }
            get
            {
                return intSStaffSurNamePos;
            }
        }
        public int SStaffForeNamePos
        {
            set
            {
                intSStaffForeNamePos = value;
            }
            get
            {
                return intSStaffForeNamePos;
            }
        }
        public int SOfficePos
        {
            set
            {
                intSOfficePos = value;
            }
            get
            {
                return intSOfficePos;
            }
        }
        public int SPartnerPos
        {
            set
            {
                intSPartnerPos = value;
            }
            get
            {
                return intSPartnerPos;
            }
        }
        public int SDeptPos
        {
            set
            {
                intSDeptPos = value;
            }
            get
            {
                return intSDeptPos;
            }
        }
        public int SManagerPos
        {
            set
            {
                intSManagerPos = value;
            }
            get
            {
                return intSManagerPos;
            }
        }

        public string StaffSystemDesc
        {
            set
            {
                strStaffSystemDesc = value;
            }
            get
            {
                return strStaffSystemDesc;
            }
        }
        public int StaffSystemNoChars
        {
            set
            {
                intStaffSystemNoChars = value;
            }
            get
            {
                return intStaffSystemNoChars;
            }
        }

        /// <summary>
        /// Supplier code generation has a flag, a supplier character count and a system description
        /// with its own count, but no position values.
        /// </summary>
        public string PAutoCodeGen
        {
            set
            {
                strPAutoCodeGen = value;
            }
            get
            {
                return strPAutoCodeGen;
            }
        }
        public int PSupplierNoChars
        {
            set
            {
                intPSupplierNoChars = value;
            }
            get
            {
                return intPSupplierNoChars;
            }
        }

        public string SupplierSystemDesc
        {
            set
            {
                strSupplierSystemDesc = value;
            }
            get
            {
                return strSupplierSystemDesc;
            }
        }
        public int SupplierSystemNoChars
        {
            set
            {
                intSupplierSystemNoChars = value;
            }
            get
            {
                return intSupplierSystemNoChars;
            }
        }

        /// <summary>
        /// The mail server names are stored as strings. This class does not resolve or connect to
        /// them.
        /// </summary>
        public string POPServer
        {
            set
            {
                strPOPServer = value;
            }
            get
            {
                return strPOPServer;
            }
        }
        /// <summary>
        /// The short type caps the port at 32767. An int source value must be cast when assigned.
        /// </summary>
        public short POPPort
        {
            set
            {
                intPOPPort = value;
            }
            get
            {
                return intPOPPort;
            }
        }
        public string IMAPServer
        {
            set
            {
                strIMAPServer = value;
            }
            get
            {
                return strIMAPServer;
            }
        }
        public short IMAPPort
        {
            set
            {
                intIMAPPort = value;
            }
            get
            {
                return intIMAPPort;
            }
        }
        public string SMTPServer
        {
            set
            {
                strSMTPServer = value;
            }
            get
            {
                return strSMTPServer;
            }
        }
        public short SMTPPort
        {
            set
            {
                intSMTPPort = value;
            }
            get
            {
                return intSMTPPort;
            }
        }
        /// <summary>
        /// Exposes strAttachment under a different name, so searching for AttachmentStore will not
        /// find the field.
        /// </summary>
        public string AttachmentStore
        {
            set
            {
                strAttachment = value;
            }
            get
            {
                return strAttachment;
            }
        }
        public string SendMailUsingInternet
        {
            set
            {
                strSendMailUsingInternet = value;
            }
            get
            {
                return strSendMailUsingInternet;
            }
        }

        /// <summary>
        /// The SMS properties from here through SMSCallback are all string wrappers that store
        /// their values verbatim.
        /// </summary>
        public string SMSProvider
        {
            set
            {
                strSMSProvider = value;
            }
            get
            {
                return strSMSProvider;
            }
        }

        public string SMSSubscriberID
        {
            set
            {
                strSMSSubscriberID = value;
            }
            get
            {
                return strSMSSubscriberID;
            }
        }

        public string SMSSubscriberPwd
        {
            set
            {
                strSMSSubscriberPwd = value;
            }
            get
            {
                return strSMSSubscriberPwd;
            }
        }

        public string SMSApiID
        {
            set
            {
                strSMSApiID = value;
            }
            get
            {
                return strSMSApiID;
            }
        }

        public string SMSUseProxy
        {
            set
            {
                strSMSUseProxy = value;
            }
            get
            {
                return strSMSUseProxy;
            }
        }

        public string SMSProxyAddress
        {
            set
            {
                strSMSProxyAddress = value;
            }
            get
            {
                return strSMSProxyAddress;
            }
        }

        /// <summary>
        /// The port is a string here, unlike the short mail ports above, so no numeric conversion
        /// or range check happens on assignment.
        /// </summary>
        public string SMSProxyPort
        {
            set
            {
                strSMSProxyPort = value;
            }
            get
            {
                return strSMSProxyPort;
            }
        }

        public string SMSProxyUserName
        {
            set
            {
                strSMSProxyUserName = value;
            }
            get
            {
                return strSMSProxyUserName;
            }
        }

        public string SMSProxyPassword
        {
            set
            {
                strSMSProxyPassword = value;
            }
            get
            {
                return strSMSProxyPassword;
            }
        }

        public string SMSCallback
        {
            set
            {
                strSMSCallback = value;
            }
            get
            {
                return strSMSCallback;
            }
        }

        /// <summary>
        /// Defaults to 0 until set. The class does not tie this value to the Connection in any way.
        /// </summary>
        public int UserID
        {
            set
            {
                intUserID = value;
            }
            get
            {
                return intUserID;
            }
        }

        /// <summary>
        /// The string is stored as given, with no parsing into a date or number.
        /// </summary>
        public string BatchPeriod
        {
            set
            {
                strBatchPeriod = value;
            }
            get
            {
                return strBatchPeriod;
            }
        }

        /// <summary>
        /// The practice contact properties that follow, from PracticeName to Other2, are string
        /// wrappers. AddrID, the one int among them, defaults to 0.
        /// </summary>
        public string PracticeName
        {
            set
            {
                strPracticeName = value;
            }
            get
            {
                return strPracticeName;
            }
        }

        public int AddrID
        {
            set
            {
                intAddrID = value;
            }
            get
            {
                return intAddrID;
            }
        }
        public string Phone1
        {
            set
            {
                strPhone1 = value;
            }
            get
            {
                return strPhone1;
            }
        }
        public string Phone2
        {
            set
            {
                strPhone2 = value;
            }
            get
            {
                return strPhone2;
            }
        }
        public string Mobile1
        {
            set
            {
                strMobile1 = value;
            }
            get
            {
                return strMobile1;
            }
        }
        public string Mobile2
        {
            set
            {
                strMobile2 = value;
            }
            get
            {
                return strMobile2;
            }
        }

        public string Fax
        {
            set
            {
                strFax = value;
            }
            get
            {
                return strFax;
            }
        }
        public string Email1
        {
            set
            {
                strEmail1 = value;
            }
            get
            {
                return strEmail1;
            }
        }
        public string Email2
        {
            set
            {
                strEmail2 = value;
            }
            get
            {
                return strEmail2;
            }
        }
        public string Web
        {
            set
            {
                strWeb = value;
            }
            get
            {
                return strWeb;
            }
        }

        public string Other1
        {
            set
            {
                strOther1 = value;
            }
            get
            {
                return strOther1;
            }
        }

        public string Other2
        {
            set
            {
                strOther2 = value;
            }
            get
            {
                return strOther2;
            }
        }

        /// <summary>
        /// Reads and writes intCurrency. It is kept apart from PracticeCurrencySymbol, so the id
        /// and the symbol can disagree if only one of them is set.
        /// </summary>
        public int CurrencyID
        {
            set
            {
                intCurrency = value;
            }
            get
            {
                return intCurrency;
            }
        }

        public string PracticeCurrencySymbol
        {
            set
            {
                strCurrencySymbol = value;
            }
            get
            {
                return strCurrencySymbol;
            }
        }

        /// <summary>
        /// The string is returned exactly as stored. Interpreting the style is left to the calling
        /// code.
        /// </summary>
        public string WIPStyle
        {
            set
            {
                strWIPStyle = value;
            }
            get
            {
                return strWIPStyle;
            }
        }

        public string PracticeVATNumber
        {
            set
            {
                strVATNumber = value;
            }
            get
            {
                return strVATNumber;
            }
        }

        /// <summary>
        /// Wraps strNettoGross, whose field name uses a different spelling from this property.
        /// </summary>
        public string NetToGross
        {
            set
            {
                strNettoGross = value;
            }
            get
            {
                return strNettoGross;
            }
        }

        /// <summary>
        /// The ledger identifier properties from here to CurrencyGainLoss are plain int wrappers.
        /// Each defaults to 0 and accepts any value, including duplicates of another property.
        /// </summary>
        public int FeesLedgerCont
        {
            set
            {
                intFeesLedgerCont = value;
            }
            get
            {
                return intFeesLedgerCont;
            }
        }

        public int FeesLedgerDisc
        {
            set
            {
                intFeesLedgerDisc = value;
            }
            get
            {
                return intFeesLedgerDisc;
            }
        }

        public int VATCont
        {
            set
            {
                intVATCont = value;
            }
            get
            {
                return intVATCont;
            }
        }

        public int DebtorsCont
        {
            set
            {
                intDebtorsCont = value;
            }
            get
            {
                return intDebtorsCont;
            }
        }
        public int ProformaVATCont
        {
            set
            {
                intProformaVATCont = value;
            }
            get
            {
                return intProformaVATCont;
            }
        }

        /// <summary>
        /// Backed by intNomOutlayCont. That field is distinct from intOutlayCont, which is exposed
        /// as OutlayCont, so setting one leaves the other unchanged.
        /// </summary>
        public int NominalOutlayCont
        {
            set
            {
                intNomOutlayCont = value;
            }
            get
            {
                return intNomOutlayCont;
            }
        }

        public int PurchaseLedgCont
        {
            set
            {
                intPurchLedgerCont = value;
            }
            get
            {
                return intPurchLedgerCont;
            }
        }

        public int PurchaseDiscountCont
        {
            set
            {
                intPurchDiscountCont = value;
            }
            get
            {
                return intPurchDiscountCont;
            }
        }

        public int NominalAccrualControl
        {
            set
            {
                intNominalAccrualControl = value;
            }
            get
            {
                return intNominalAccrualControl;
            }
        }

        public int NominalPrepaymentControl
        {
            set
            {
                intNominalPrepaymentControl = value;
            }
            get
            {
                return intNominalPrepaymentControl;
            }
        }

        /// <summary>
        /// Stored with no check against the other Cont ids, so the same number can be assigned here
        /// and elsewhere.
        /// </summary>
        public int NominalBadDebtsCont
        {
            set
            {
                intNominalBadDebtsCont = value;
            }
            get
            {
                return intNominalBadDebtsCont;
            }
        }

        public int ClientBankAcAssetCont
        {
            set
            {
                intClientBankAcAssetCont = value;
            }
            get
            {
                return intClientBankAcAssetCont;
            }
        }

        public int ClientBankAcLiabilityCont
        {
            set
            {
                intClientBankAcLiabilityCont = value;
            }
            get
            {
                return intClientBankAcLiabilityCont;
            }
        }

        /// <summary>
        /// CloseWIPPL and CloseWIPBS are separate ints. Setting one never adjusts the other.
        /// </summary>
        public int CloseWIPPL
        {
            set
            {
                intCloseWIPPL = value;
            }
            get
            {
                return intCloseWIPPL;
            }
        }

        public int CloseWIPBS
        {
            set
            {
                intCloseWIPBS = value;
            }
            get
            {
                return intCloseWIPBS;
            }
        }

        /// <summary>
        /// Wraps intCurrGainLoss. It is the last of the ledger identifier properties in this class.
        /// </summary>
        public int CurrencyGainLoss
        {
            set
            {
                intCurrGainLoss = value;
            }
            get
            {
                return intCurrGainLoss;
            }
        }
    }
}
