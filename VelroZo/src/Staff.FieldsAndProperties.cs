/*
 * Holds the in-memory state of one staff record: database handles, identity, contact and address
 * text, mail and alert settings, WIP and cost-centre defaults, two numbered rate sets, and flags
 * saying which inputs are mandatory. Callers reach the record values through properties that pass
 * values straight to and from the backing fields, with no checks or conversions; three of them are
 * read-only. InitDatabaseFields puts the record values back to empty defaults between uses. It
 * leaves the connection, command, reader, transaction, e-mail settings table, ID and mandatory
 * flags as they are, so one object can be cleared and refilled without reconnecting.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;

namespace VelroZo
{
public partial class Staff{
/// <summary>
/// These ADO.NET objects are shared by the class's database work. Nothing in this file creates,
/// opens, closes or resets them, so their lifetime belongs to the methods that use them.
/// InitDatabaseFields does not touch them.
/// </summary>
private SqlDataReader objReader;
private SqlConnection objConnection;
private string strSQL;
private SqlCommand objCommand;
private SqlTransaction objTransaction;
/// <summary>
/// InitDatabaseFields copies this date into every date field. After a reset, an empty date is one
/// equal to dtNull, so code testing whether a date was entered has to compare against this field.
/// </summary>
private DateTime dtNull;
/// <summary>
/// This table is exposed read-only through EMailSettings. InitDatabaseFields does not clear it, so
/// it survives a reset of the record.
/// </summary>
private DataTable tblEMailSettings;
/// <summary>
/// The photo image and the photo file path are separate values; setting one never updates the
/// other. A reset sets the image to null and the path to "".
/// </summary>
private Image imgPhoto;
private string strPhotoFile;
/// <summary>
/// The error text and its type are plain strings that callers read after an operation.
/// InitDatabaseFields blanks both, so a reset also discards the last error.
/// </summary>
private string strErrMsg;
private string strErrType;
/// <summary>
/// The record key is the only identity value InitDatabaseFields leaves alone. A cleared object
/// still points at the same staff row until ID is set again.
/// </summary>
private int intID;
private string strCode;
private string strName;
/// <summary>
/// Three address keys are kept side by side. Each is reset to 0 on its own, and nothing here ties
/// them to the address text fields further down.
/// </summary>
private int intAddrID;
private int intAddrID1;
private int intAddrID2;
private int intOfficeID;
private int intDeptID;
private string strStaffType;
/// <summary>
/// The partner and manager keys are stored apart from their display names. Changing PartnerID or
/// ManagerID does not refresh PartnerName or ManagerName, so a caller must set both together.
/// </summary>
private int intPartnerID;
private int intManagerID;
private string strPartnerName;
private string strManagerName;
private int intGradeID;
private string strTitle;
/// <summary>
/// The mail account settings: user name, password, and POP and SMTP servers with ports. The ports
/// are short, so they hold values from -32768 to 32767, and a reset sets them to 0.
/// </summary>
private string strMailUserName;
private string strMailUserPassword;
private string strPOPServer;
private short intPOPPort;
private string strSMTPServer;
private short intSMTPPort;
private string strAttachmentStore;
/// <summary>
/// This value has a getter but no setter. Outside code can read it but only the class itself can
/// change it, and a reset turns it off.
/// </summary>
private bool boolAttachmentEnabled;
private bool boolAutoSendReceive;
private bool boolSaveEMailasPrivate;
private int intFrequency;
/// <summary>
/// These two settings are strings, unlike the boolean mail options above. A reset sets them to "".
/// </summary>
private string strSendMailUsingInternet;
private string strRepForUsingOutlook;
private bool boolShowNewPhoneAlart;
private bool boolShowNewFaxAlart;
private bool boolShowNewDocumentAlart;
private bool boolShowNewMemoAlart;
private bool boolShowNewScannDocAlart;
/// <summary>
/// Unlike the five boolean alert switches above, the new-mail alert is a string. A reset sets it to
/// "No" rather than "".
/// </summary>
private string strShowNewMailAlart;
private string strMailTransfer;
private string strSMSSubscriberID;
private string strSMSSubscriberPwd;
private string strSMSCallBackNumber;
private int intAccessGrpID;
private string strAccessGrpDesc;
private string strKeepMail;
private string strPassword;
private string strSendMail;
/// <summary>
/// A reset sets this string setting to "Yes", one of only two fields given a non-empty default.
/// </summary>
private string strServerMailCheck;
private string strPhoneIPAddress;
private int intPhonePrefix;
private int intStatusID;
/// <summary>
/// The take-on and leaving dates, like every date here, read as dtNull when unset after a reset.
/// </summary>
private DateTime dtTakeOnDate;
private DateTime dtLeavingDate;
/// <summary>
/// The default chargeable and non-chargeable WIP keys are kept beside their codes. Key and code are
/// set separately, so they match only if the caller keeps them in step.
/// </summary>
private int intDefWIPID;
private int intDefNonChWIPID;
private string strDefWIPCode;
private string strDefNonChWIPCode;
/// <summary>
/// Eight unit values in all: AccUnits plus AccUnits1 to AccUnits7, each reset to 0.
/// </summary>
private double dblAccUnits;
private DateTime dtTSMonitoringStartDate;
private bool boolSetEMailasPrivate;
private double dblAccUnits1;
private double dblAccUnits2;
private double dblAccUnits3;
private double dblAccUnits4;
private double dblAccUnits5;
private double dblAccUnits6;
private double dblAccUnits7;
private string strUseWIPSetup;
/// <summary>
/// The cost-centre key, code and name are independent fields. A reset clears all three, but setting
/// the key alone leaves the old code and name in place.
/// </summary>
private int intCostCentreID;
private string strCostCentreCode;
private string strCostCentreName;
/// <summary>
/// BudgetOn is a string selector stored beside the chargeable and non-chargeable budget amounts,
/// both reset to 0.
/// </summary>
private string strBudgetOn;
private double dblBudgetCh;
private double dblBudgetNonCh;
private string strUseGradeRate;
private DateTime dtRateDate;
/// <summary>
/// This is the first numbered rate set. Nine rates, descriptions and costs share the suffixes 11 to
/// 19, followed by one mileage and one transfer value. The mandatory flags further down refer to
/// this set only.
/// </summary>
private double dblRate11;
private double dblRate12;
private double dblRate13;
private double dblRate14;
private double dblRate15;
private double dblRate16;
private double dblRate17;
private double dblRate18;
private double dblRate19;
private string strDesc11;
private string strDesc12;
private string strDesc13;
private string strDesc14;
private string strDesc15;
private string strDesc16;
private string strDesc17;
private string strDesc18;
private string strDesc19;
private double dblCost11;
private double dblCost12;
private double dblCost13;
private double dblCost14;
private double dblCost15;
private double dblCost16;
private double dblCost17;
private double dblCost18;
private double dblCost19;
private double dblMile1;
private double dblTran1;
/// <summary>
/// This is the second numbered rate set. It has the same shape as the first, with suffixes 21 to 29
/// plus mileage and transfer values ending in 2. No mandatory flags exist for it.
/// </summary>
private double dblRate21;
private double dblRate22;
private double dblRate23;
private double dblRate24;
private double dblRate25;
private double dblRate26;
private double dblRate27;
private double dblRate28;
private double dblRate29;
private string strDesc21;
private string strDesc22;
private string strDesc23;
private string strDesc24;
private string strDesc25;
private string strDesc26;
private string strDesc27;
private string strDesc28;
private string strDesc29;
private double dblCost21;
private double dblCost22;
private double dblCost23;
private double dblCost24;
private double dblCost25;
private double dblCost26;
private double dblCost27;
private double dblCost28;
private double dblCost29;
private double dblMile2;
private double dblTran2;
private string strQualification;
private string strQualificationDesc;
private DateTime dtDateOfBirth;
private int intMaritalStatusID;
private string strSpouseName;
private string strCategories;
private string strCategoriesDesc;
private string strOutOfOffice;
private DateTime dtOutOfOfficeUntil;
private int intAlternativeStaffID;
private string strOutOfOfficeMessage;
private int intCreatedBy;
private DateTime dtCreatedOn;
private int intLastChangedBy;
private DateTime dtLastChangedOn;
private string strMenuSettings;
private string strSBarSettings;
private string strSBarStyle;
private string strGridSettings;
private string strAccessType;
private string strLogMachine;
private int intDefItemTag;
private string strTitleDesc;
private int intTitleID;
private string strFirstName;
private string strMiddleName;
private string strLastName;
private string strSuffix;
private int intSuffixID;
private string strGender;
private string strFormalSalutation;
private string strInformalsalutation;
private string strAddr11;
private string strAddr12;
private string strAddr13;
private string strAddr14;
private string strAddr21;
private string strAddr22;
private string strAddr23;
private string strAddr24;
private string strCity1;
private string strCounty1;
private string strPostCode1;
private string strCountry1;
private string strCity2;
private string strCounty2;
private string strPostCode2;
private string strCountry2;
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
private string strOfficeDesc;
private string strDeptDesc;
private string strStaffGradeDesc;
private string strStaffStatusDesc;
private string strMaritalStatusDesc;
/// <summary>
/// These flags say which inputs are mandatory. They have no properties in this file, and
/// InitDatabaseFields leaves them unchanged, so they keep their values across resets of the record.
/// </summary>
private bool boolTypeMandatory;
private bool boolDefWIPMandatory;
private bool boolDefNonChWIPMandatory;
private bool boolDefCostCentreMandatory;
private bool boolBudgetOnMandatory;
private bool boolBudgetChMandatory;
private bool boolBudgetNonChMandatory;
private bool boolAccUnitsMandatory;
private bool boolAddr1Mandatory;
private bool boolAddr2Mandatory;
private bool boolAddr3Mandatory;
private bool boolAddr4Mandatory;
private bool boolCityMandatory;
private bool boolCountyMandatory;
private bool boolPostCodeMandatory;
private bool boolCountryMandatory;
private bool boolAddr21Mandatory;
private bool boolAddr22Mandatory;
private bool boolAddr23Mandatory;
private bool boolAddr24Mandatory;
private bool boolCity2Mandatory;
private bool boolCounty2Mandatory;
private bool boolPostCode2Mandatory;
private bool boolCountry2Mandatory;
private bool boolPhoneMandatory;
private bool boolMobileMandatory;
private bool boolFaxMandatory;
private bool boolEMailMandatory;
private bool boolWebMandatory;
private bool boolOfficeMandatory;
private bool boolDeptMandatory;
private bool boolGradeMandatory;
private bool boolStatusMandatory;
private bool boolTitleMandatory;
private bool boolTakeOnDateMandatory;
private bool boolLeavingMandatory;
/// <summary>
/// The cost rate, charge-out rate and rate description flags each run 11 to 19, matching the
/// suffixes of the first rate set. The mileage and transfer flags end in 1.
/// </summary>
private bool boolCostRate11Mandatory;
private bool boolCostRate12Mandatory;
private bool boolCostRate13Mandatory;
private bool boolCostRate14Mandatory;
private bool boolCostRate15Mandatory;
private bool boolCostRate16Mandatory;
private bool boolCostRate17Mandatory;
private bool boolCostRate18Mandatory;
private bool boolCostRate19Mandatory;
private bool boolChargeOutRate11Mandatory;
private bool boolChargeOutRate12Mandatory;
private bool boolChargeOutRate13Mandatory;
private bool boolChargeOutRate14Mandatory;
private bool boolChargeOutRate15Mandatory;
private bool boolChargeOutRate16Mandatory;
private bool boolChargeOutRate17Mandatory;
private bool boolChargeOutRate18Mandatory;
private bool boolChargeOutRate19Mandatory;
private bool boolRateDesc11Mandatory;
private bool boolRateDesc12Mandatory;
private bool boolRateDesc13Mandatory;
private bool boolRateDesc14Mandatory;
private bool boolRateDesc15Mandatory;
private bool boolRateDesc16Mandatory;
private bool boolRateDesc17Mandatory;
private bool boolRateDesc18Mandatory;
private bool boolRateDesc19Mandatory;
private bool boolMileageRate1Mandatory;
private bool boolTransferRate1Mandatory;
/// <summary>
/// InitDatabaseFields does not name these two fields directly. It assigns the members Version and
/// Version2 instead.
/// </summary>
private string strVersion1;
private string strVersion2;
/// <summary>
/// This method clears the record in place. It first builds one local default per type (0, "", 0.0,
/// and dtNull for dates) and then copies them into each field, so every integer, string, double and
/// date gets the same empty value. It makes a few exceptions: ports are set to the literal 0
/// because they are short, the photo image becomes null, booleans become false, and two string
/// settings get "No" and "Yes". For example, after a call Photo is null, POPPort is 0,
/// ShowNewMailAlart is "No", ServerMailCheck is "Yes", and ID is unchanged.
/// </summary>
public void InitDatabaseFields(){int intValue = 0;DateTime dtValue = dtNull;string strValue = "";double dblValue = 0;
imgPhoto=null;strPhotoFile=strValue;strErrMsg=strValue;strErrType=strValue;strCode=strValue;strName=strValue;intAddrID=intValue;intAddrID1=intValue;
intAddrID2=intValue;intOfficeID=intValue;intDeptID=intValue;strStaffType=strValue;intPartnerID=intValue;intManagerID=intValue;strPartnerName=strValue;strManagerName=strValue;intGradeID=intValue;
strTitle=strValue;strEmail1=strValue;strMailUserName=strValue;strMailUserPassword=strValue;strPOPServer=strValue;intPOPPort=0;strSMTPServer=strValue;intSMTPPort=0;
strAttachmentStore=strValue;boolAttachmentEnabled=false;boolAutoSendReceive=false;boolSaveEMailasPrivate=false;boolSetEMailasPrivate=false;intFrequency = intValue;
strSendMailUsingInternet=strValue;strRepForUsingOutlook=strValue;boolShowNewPhoneAlart = false;boolShowNewFaxAlart=false;boolShowNewDocumentAlart=false;
// The new-mail alert is reset to "No" here, not to strValue, so a cleared record reads as alert
// off and not as blank.
boolShowNewMemoAlart=false;boolShowNewScannDocAlart=false;strShowNewMailAlart = "No";strMailTransfer=strValue;strSMSSubscriberID=strValue;
strSMSSubscriberPwd=strValue;strSMSCallBackNumber=strValue;strKeepMail=strValue;intAccessGrpID=intValue;strAccessGrpDesc=strValue;
// ServerMailCheck is reset to "Yes" here, not to strValue.
strPassword=strValue;strSendMail=strValue;strServerMailCheck = "Yes";strPhoneIPAddress=strValue;intPhonePrefix=intValue;strMenuSettings=strValue;
strSBarSettings=strValue;strSBarStyle=strValue;strGridSettings=strValue;strAccessType=strValue;strLogMachine=strValue;intDefItemTag=intValue;
intStatusID=intValue;dtTakeOnDate=dtValue;dtLeavingDate=dtValue;intDefWIPID=intValue;intDefNonChWIPID=intValue;strDefWIPCode=strValue;strDefNonChWIPCode=strValue;
dblAccUnits=dblValue;dtTSMonitoringStartDate=dtValue;dblAccUnits1=dblValue;dblAccUnits2=dblValue;dblAccUnits3=dblValue;dblAccUnits4=dblValue;dblAccUnits5=dblValue;
dblAccUnits6=dblValue;dblAccUnits7=dblValue;strUseWIPSetup=strValue;intCostCentreID=intValue;strCostCentreCode=strValue;strCostCentreName=strValue;
strBudgetOn=strValue;dblBudgetCh=dblValue;dblBudgetNonCh=dblValue;strUseGradeRate=strValue;dtRateDate=dtValue;dblRate11=dblValue;dblRate12=dblValue;dblRate13=dblValue;
dblRate14=dblValue;dblRate15=dblValue;dblRate16=dblValue;dblRate17=dblValue;dblRate18=dblValue;dblRate19=dblValue;strDesc11=strValue;
strDesc12=strValue;strDesc13=strValue;strDesc14=strValue;strDesc15=strValue;strDesc16=strValue;strDesc17=strValue;strDesc18=strValue;strDesc19=strValue;dblCost11=dblValue;
dblCost12=dblValue;dblCost13=dblValue;dblCost14=dblValue;dblCost15=dblValue;dblCost16=dblValue;dblCost17=dblValue;dblCost18=dblValue;dblCost19=dblValue;dblMile1=dblValue;
dblTran1=dblValue;dblRate21=dblValue;dblRate22=dblValue;dblRate23=dblValue;dblRate24=dblValue;dblRate25=dblValue;dblRate26=dblValue;dblRate27=dblValue;dblRate28=dblValue;
dblRate29=dblValue;strDesc21=strValue;strDesc22=strValue;strDesc23=strValue;strDesc24=strValue;strDesc25=strValue;strDesc26=strValue;strDesc27=strValue;strDesc28=strValue;
strDesc29=strValue;dblCost21=dblValue;dblCost22=dblValue;dblCost23=dblValue;dblCost24=dblValue;dblCost25=dblValue;dblCost26=dblValue;dblCost27=dblValue;dblCost28=dblValue;
dblCost29=dblValue;dblMile2=dblValue;dblTran2=dblValue;strQualification=strValue;strQualificationDesc=strValue;dtDateOfBirth=dtValue;
intMaritalStatusID=intValue;strSpouseName=strValue;strCategories=strValue;strCategoriesDesc=strValue;strOutOfOffice=strValue;dtOutOfOfficeUntil=dtValue;
intAlternativeStaffID=intValue;strOutOfOfficeMessage=strValue;intCreatedBy=intValue;dtCreatedOn=dtValue;intLastChangedBy=intValue;dtLastChangedOn=dtValue;
strTitleDesc=strValue;intTitleID=intValue;strFirstName=strValue;strMiddleName=strValue;strLastName=strValue;strSuffix=strValue;intSuffixID=intValue;strGender=strValue;
strFormalSalutation=strValue;strInformalsalutation=strValue;strAddr11=strValue;strAddr12=strValue;strAddr13=strValue;strAddr14=strValue;strAddr21=strValue;
strAddr22=strValue;strAddr23=strValue;strAddr24=strValue;strCity1=strValue;strCounty1=strValue;strPostCode1=strValue;strCountry1=strValue;strCity2=strValue;strCounty2=strValue;
strPostCode2=strValue;strCountry2=strValue;strPhone1=strValue;strPhone2=strValue;strMobile1=strValue;strMobile2=strValue;strFax=strValue;
strEmail2=strValue;strWeb=strValue;strOther1=strValue;strOther2=strValue;strOfficeDesc=strValue;strDeptDesc=strValue;strStaffGradeDesc=strValue;strStaffStatusDesc=strValue;
// Besides the fields declared above, the reset also clears strSysadm, strLastTen, intCallTypeID,
// Version and Version2 with the same defaults.
strMaritalStatusDesc=strValue;strSysadm=strValue;strLastTen=strValue;intCallTypeID=intValue;Version=strValue;Version2=strValue;}
#region Properties
/// <summary>
/// This property is read-only. Callers can read the e-mail settings table, or change its rows, but
/// cannot replace the table itself.
/// </summary>
public DataTable EMailSettings{
get{return tblEMailSettings;}}
public string ErrorMsg{
get{return strErrMsg;}
set{strErrMsg=value;}}
public string ErrorType{
get{return strErrType;}
set{strErrType=value;}}
public Image Photo{
get{return imgPhoto;}
set{imgPhoto=value;}}
public string PhotoFile{
get{return strPhotoFile;}
set{strPhotoFile=value;}}
/// <summary>
/// ID survives InitDatabaseFields. Setting it is the only way to move the object to another staff
/// row.
/// </summary>
public int ID{
get{return intID;}
set{intID=value;}}
public string Code{
get{return strCode;}
set{strCode=value;}}
public string Name{
get{return strName;}
set{strName=value;}}
/// <summary>
/// The address keys are set as given. Nothing checks that they match the address text held in the
/// Addr and City fields.
/// </summary>
public int AddrID{
get{return intAddrID;}
set{intAddrID=value;}}
public int AddrID1{
get{return intAddrID1;}
set{intAddrID1=value;}}
public int AddrID2{
get{return intAddrID2;}
set{intAddrID2=value;}}
public int OfficeID{
get{return intOfficeID;}
set{intOfficeID=value;}}
public int DeptID{
get{return intDeptID;}
set{intDeptID=value;}}
public string StaffType{
get{return strStaffType;}
set{strStaffType=value;}}
/// <summary>
/// Setting PartnerID or ManagerID does not change PartnerName or ManagerName. A caller must assign
/// the matching name as well.
/// </summary>
public int PartnerID{
get{return intPartnerID;}
set{intPartnerID=value;}}
public int ManagerID{
get{return intManagerID;}
set{intManagerID=value;}}
public string PartnerName{
get{return strPartnerName;}
set{strPartnerName=value;}}
public string ManagerName{
get{return strManagerName;}
set{strManagerName=value;}}
public int GradeID{
get{return intGradeID;}
set{intGradeID=value;}}
public string Title{
get{return strTitle;}
set{strTitle=value;}}
/// <summary>
/// The menu, status bar and grid settings are opaque strings. They are stored exactly as given and
/// reset to "".
/// </summary>
public string MenuSettings{
get{return strMenuSettings;}
set{strMenuSettings=value;}}
public string SBarSettings{
get{return strSBarSettings;}
set{strSBarSettings=value;}}
public string SBarStyle{
get{return strSBarStyle;}
set{strSBarStyle=value;}}
public string GridSettings{
get{return strGridSettings;}
set{strGridSettings=value;}}
public string AccessType{
get{return strAccessType;}
set{strAccessType=value;}}
public string LogMachine{
get{return strLogMachine;}
set{strLogMachine=value;}}
public int DefItemTag{
get{return intDefItemTag;}
set{intDefItemTag=value;}}
public string MailUserName{
get{return strMailUserName;}
set{strMailUserName=value;}}
/// <summary>
/// The mail password is stored and returned exactly as given, with no transformation in this file.
/// </summary>
public string MailUserPassword{
get{return strMailUserPassword;}
set{strMailUserPassword=value;}}
public string POPServer{
get{return strPOPServer;}
set{strPOPServer=value;}}
/// <summary>
/// The port is a short, so a caller must convert a wider number before assigning it here.
/// </summary>
public short POPPort{
get{return intPOPPort;}
set{intPOPPort=value;}}
public string SMTPServer{
get{return strSMTPServer;}
set{strSMTPServer=value;}}
public short SMTPPort{
get{return intSMTPPort;}
set{intSMTPPort=value;}}
public string AttachmentStore{
get{return strAttachmentStore;}
set{strAttachmentStore=value;}}
/// <summary>
/// This property is read-only. Only code inside the class can enable attachments.
/// </summary>
public bool AttachmentEnabled{
get{return boolAttachmentEnabled;}}
public bool AutoSendReceive{
get{return boolAutoSendReceive;}
set{boolAutoSendReceive=value;}}
public bool SaveEMailasPrivate{
get{return boolSaveEMailasPrivate;}
set{boolSaveEMailasPrivate=value;}}
public bool SetEMailasPrivate{
get{return boolSetEMailasPrivate;}
set{boolSetEMailasPrivate=value;}}
public int Frequency{
get{return intFrequency;}
set{intFrequency=value;}}
public string SendMailUsingInternet{
get{return strSendMailUsingInternet;}
set{strSendMailUsingInternet=value;}}
public string RepForUsingOutlook{
get{return strRepForUsingOutlook;}
set{strRepForUsingOutlook=value;}}
/// <summary>
/// The phone, fax, document, memo and scanned-document alerts are booleans that default to false
/// after a reset.
/// </summary>
public bool ShowNewPhoneAlart{
get{return boolShowNewPhoneAlart;}
set{boolShowNewPhoneAlart=value;}}
public bool ShowNewFaxAlert{
get{return boolShowNewFaxAlart;}
set{boolShowNewFaxAlart=value;}}
public bool ShowNewDocumentAlert{
get{return boolShowNewDocumentAlart;}
set{boolShowNewDocumentAlart=value;}}
public bool ShowNewMemoAlert{
get{return boolShowNewMemoAlart;}
set{boolShowNewMemoAlart=value;}}
public bool ShowNewScannDocAlert{
get{return boolShowNewScannDocAlart;}
set{boolShowNewScannDocAlart=value;}}
/// <summary>
/// This alert is a string rather than a bool. It defaults to "No", so callers compare text rather
/// than test a flag.
/// </summary>
public string ShowNewMailAlart{
get{return strShowNewMailAlart;}
set{strShowNewMailAlart=value;}}
public string MailTransfer{
get{return strMailTransfer;}
set{strMailTransfer=value;}}
public string SMSSubscriberID{
get{return strSMSSubscriberID;}
set{strSMSSubscriberID=value;}}
public string SMSSubscriberPwd{
get{return strSMSSubscriberPwd;}
set{strSMSSubscriberPwd=value;}}
public string SMSCallBackNumber{
get{return strSMSCallBackNumber;}
set{strSMSCallBackNumber=value;}}
public int AccessGrpID{
get{return intAccessGrpID;}
set{intAccessGrpID=value;}}
/// <summary>
/// AccessGrpDesc is read-only, while AccessGrpID can be set. Assigning a new ID does not refresh
/// this description.
/// </summary>
public string AccessGrpDesc{
get{return strAccessGrpDesc;}}
public string KeepMail{
get{return strKeepMail;}
set{strKeepMail=value;}}
public string Password{
get{return strPassword;}
set{strPassword=value;}}
public string SendMail{
get{return strSendMail;}
set{strSendMail=value;}}
/// <summary>
/// ServerMailCheck reads "Yes" after a reset, unlike most string settings, which read "".
/// </summary>
public string ServerMailCheck{
get{return strServerMailCheck;}
set{strServerMailCheck=value;}}
public string PhoneIPAddress{
get{return strPhoneIPAddress;}
set{strPhoneIPAddress=value;}}
public int PhonePrefix{
get{return intPhonePrefix;}
set{intPhonePrefix=value;}}
public int StatusID{
get{return intStatusID;}
set{intStatusID=value;}}
/// <summary>
/// An unset date returns dtNull after a reset, not a nullable value. Callers must compare it
/// against that date to detect "no date".
/// </summary>
public DateTime TakeOnDate{
get{return dtTakeOnDate;}
set{dtTakeOnDate=value;}}
public DateTime LeavingDate{
get{return dtLeavingDate;}
set{dtLeavingDate=value;}}
/// <summary>
/// The WIP keys and codes are set independently, so the caller keeps each key and code pair
/// consistent.
/// </summary>
public int DefWIPID{
get{return intDefWIPID;}
set{intDefWIPID=value;}}
public int DefNonChWIPID{
get{return intDefNonChWIPID;}
set{intDefNonChWIPID=value;}}
public string DefWIPCode{
get{return strDefWIPCode;}
set{strDefWIPCode=value;}}
public string DefNonChWIPCode{
get{return strDefNonChWIPCode;}
set{strDefNonChWIPCode=value;}}
/// <summary>
/// AccUnits and AccUnits1 to AccUnits7 are eight separate doubles with no relation enforced between
/// them.
/// </summary>
public double AccUnits{
get{return dblAccUnits;}
set{dblAccUnits=value;}}
public double AccUnits1{
get{return dblAccUnits1;}
set{dblAccUnits1=value;}}
public double AccUnits2{
get{return dblAccUnits2;}
set{dblAccUnits2=value;}}
public double AccUnits3{
get{return dblAccUnits3;}
set{dblAccUnits3=value;}}
public double AccUnits4{
get{return dblAccUnits4;}
set{dblAccUnits4=value;}}
public double AccUnits5{
get{return dblAccUnits5;}
set{dblAccUnits5=value;}}
public double AccUnits6{
get{return dblAccUnits6;}
set{dblAccUnits6=value;}}
public double AccUnits7{
get{return dblAccUnits7;}
set{dblAccUnits7=value;}}
public string UseWIPSetup{
get{return strUseWIPSetup;}
set{strUseWIPSetup=value;}}
public int CostCentreID{
get{return intCostCentreID;}
set{intCostCentreID=value;}}
public string CostCentreCode{
get{return strCostCentreCode;}
set{strCostCentreCode=value;}}
public string CostCentreName{
get{return strCostCentreName;}
set{strCostCentreName=value;}}
/// <summary>
/// BudgetOn is stored as text alongside the two budget amounts. Nothing here checks that the chosen
/// budget is non-zero.
/// </summary>
public string BudgetOn{
get{return strBudgetOn;}
set{strBudgetOn=value;}}
public double BudgetCh{
get{return dblBudgetCh;}
set{dblBudgetCh=value;}}
public double BudgetNonCh{
get{return dblBudgetNonCh;}
set{dblBudgetNonCh=value;}}
public string UseGradeRate{
get{return strUseGradeRate;}
set{strUseGradeRate=value;}}
/// <summary>
/// RateDate is the single date stored with both numbered rate sets. It resets to dtNull.
/// </summary>
public DateTime RateDate{
get{return dtRateDate;}
set{dtRateDate=value;}}
/// <summary>
/// Rate11 to Rate19 open the first set. Each pairs by suffix with Desc11 to Desc19 and Cost11 to
/// Cost19, so index 14, for example, uses Rate14, Desc14 and Cost14.
/// </summary>
public double Rate11{
get{return dblRate11;}
set{dblRate11=value;}}
public double Rate12{
get{return dblRate12;}
set{dblRate12=value;}}
public double Rate13{
get{return dblRate13;}
set{dblRate13=value;}}
public double Rate14{
get{return dblRate14;}
set{dblRate14=value;}}
public double Rate15{
get{return dblRate15;}
set{dblRate15=value;}}
public double Rate16{
get{return dblRate16;}
set{dblRate16=value;}}
public double Rate17{
get{return dblRate17;}
set{dblRate17=value;}}
public double Rate18{
get{return dblRate18;}
set{dblRate18=value;}}
public double Rate19{
get{return dblRate19;}
set{dblRate19=value;}}
public string Desc11{
get{return strDesc11;}
set{strDesc11=value;}}
public string Desc12{
get{return strDesc12;}
set{strDesc12=value;}}
public string Desc13{
get{return strDesc13;}
set{strDesc13=value;}}
public string Desc14{
get{return strDesc14;}
set{strDesc14=value;}}
public string Desc15{
get{return strDesc15;}
set{strDesc15=value;}}
public string Desc16{
get{return strDesc16;}
set{strDesc16=value;}}
public string Desc17{
get{return strDesc17;}
set{strDesc17=value;}}
public string Desc18{
get{return strDesc18;}
set{strDesc18=value;}}
public string Desc19{
get{return strDesc19;}
set{strDesc19=value;}}
public double Cost11{
get{return dblCost11;}
set{dblCost11=value;}}
public double Cost12{
get{return dblCost12;}
set{dblCost12=value;}}
public double Cost13{
get{return dblCost13;}
set{dblCost13=value;}}
public double Cost14{
get{return dblCost14;}
set{dblCost14=value;}}
public double Cost15{
get{return dblCost15;}
set{dblCost15=value;}}
public double Cost16{
get{return dblCost16;}
set{dblCost16=value;}}
public double Cost17{
get{return dblCost17;}
set{dblCost17=value;}}
public double Cost18{
get{return dblCost18;}
set{dblCost18=value;}}
public double Cost19{
get{return dblCost19;}
set{dblCost19=value;}}
/// <summary>
/// Mile1 and Tran1 close the first set. They are the values the mileage and transfer mandatory
/// flags refer to.
/// </summary>
public double Mile1{
get{return dblMile1;}
set{dblMile1=value;}}
public double Tran1{
get{return dblTran1;}
set{dblTran1=value;}}
/// <summary>
/// Rate21 to Rate29 open the second set. They pair by suffix with Desc21 to Desc29 and Cost21 to
/// Cost29, exactly like the first set.
/// </summary>
public double Rate21{
get{return dblRate21;}
set{dblRate21=value;}}
public double Rate22{
get{return dblRate22;}
set{dblRate22=value;}}
public double Rate23{
get{return dblRate23;}
set{dblRate23=value;}}
public double Rate24{
get{return dblRate24;}
set{dblRate24=value;}}
public double Rate25{
get{return dblRate25;}
set{dblRate25=value;}}
public double Rate26{
get{return dblRate26;}
set{dblRate26=value;}}
public double Rate27{
get{return dblRate27;}
set{dblRate27=value;}}
public double Rate28{
get{return dblRate28;}
set{dblRate28=value;}}
public double Rate29{
get{return dblRate29;}
set{dblRate29=value;}}
public string Desc21{
get{return strDesc21;}
set{strDesc21=value;}}
public string Desc22{
get{return strDesc22;}
set{strDesc22=value;}}
public string Desc23{
get{return strDesc23;}
set{strDesc23=value;}}
public string Desc24{
get{return strDesc24;}
set{strDesc24=value;}}
public string Desc25{
get{return strDesc25;}
set{strDesc25=value;}}
public string Desc26{
get{return strDesc26;}
set{strDesc26=value;}}
public string Desc27{
get{return strDesc27;}
set{strDesc27=value;}}
public string Desc28{
get{return strDesc28;}
set{strDesc28=value;}}
public string Desc29{
get{return strDesc29;}
set{strDesc29=value;}}
public double Cost21{
get{return dblCost21;}
set{dblCost21=value;}}
public double Cost22{
get{return dblCost22;}
set{dblCost22=value;}}
public double Cost23{
get{return dblCost23;}
set{dblCost23=value;}}
public double Cost24{
get{return dblCost24;}
set{dblCost24=value;}}
public double Cost25{
get{return dblCost25;}
set{dblCost25=value;}}
public double Cost26{
get{return dblCost26;}
set{dblCost26=value;}}
public double Cost27{
get{return dblCost27;}
set{dblCost27=value;}}
public double Cost28{
get{return dblCost28;}
set{dblCost28=value;}}
public double Cost29{
get{return dblCost29;}
set{dblCost29=value;}}
/// <summary>
/// Mile2 and Tran2 close the second set and reset to 0 like the rest.
/// </summary>
public double Mile2{
get{return dblMile2;}
set{dblMile2=value;}}
public double Tran2{
get{return dblTran2;}
set{dblTran2=value;}}
/// <summary>
/// Qualification holds the stored value. Its description, strQualificationDesc, has no accessor
/// among these properties.
/// </summary>
public string Qualification{
get{return strQualification;}
set{strQualification=value;}}
#endregion
}
}
