/*
 * Holds one client record in memory: identity and naming, six address blocks, two contacts,
 * referral sources, accounting settings, fee and WIP figures, staff assignment, status and audit
 * values, plus text flags that mark which inputs are mandatory. InitDatabaseFields clears the data
 * fields to 0, empty strings and the dtNull date. InitMandatoryVariables separately sets every
 * flag to "No". Neither method calls the other, so a blank record with default rules needs both
 * calls. The properties read and write their backing fields directly, so a value set through them
 * stays as given until the next reset.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace VelroZo
{
    public partial class Client
    {
        /// <summary>
        /// Database reader, connection, command text, command and transaction are instance fields,
        /// so each Client object holds its own set alongside the record values.
        /// </summary>
        SqlDataReader oReader;
        SqlConnection sqlConn;
        String strSQL;
        SqlCommand sqlComm;
        SqlTransaction sqlTran;

        /// <summary>
        /// Empty-date marker. As a DateTime field it starts at default(DateTime), which is
        /// DateTime.MinValue (midnight, 1 January of year 1). InitDatabaseFields copies whatever it
        /// holds at the moment of the call into each date field it resets.
        /// </summary>
        DateTime dtNull;
        /// <summary>
        /// Backing field for ID. InitDatabaseFields does not reset it, so an object cleared for
        /// reuse still carries the key it had before.
        /// </summary>
        Int32 intID;
        /// <summary>
        /// Reset to 0 by InitDatabaseFields, unlike intID. After a reset, RefID reads 0 while ID
        /// keeps its old value.
        /// </summary>
        Int32 intRefID;
        String strCode;
        Int32 intNameID;
        String strName;
        /// <summary>
        /// Many values here come in pairs: an Int32 id and a String description or name, as with
        /// entity type. The two are separate fields, and setting one through its property never
        /// changes the other.
        /// </summary>
        Int32 intEntityTypeID;
        String strEntityTypeDesc;
        String strClientType;
        /// <summary>
        /// Kept apart from the title, first, middle, last and suffix fields below. Setting those
        /// parts does not rebuild this value, nor does setting this one split it.
        /// </summary>
        String strPersonalName;
        Int32 intTitleID;
        String strTitle;
        String strFirstName;
        String strMiddleName;
        String strLastName;
        Int32 intSuffixID;
        String strSuffix;
        String strGender;
        String strFormalSalutation;
        String strInformalSalutation;
        String strFileAs;
        /// <summary>
        /// Parent id and its description form one of the id/text pairs. Both are cleared by
        /// InitDatabaseFields.
        /// </summary>
        Int32 intParentID;
        String strParentDesc;
        String strOtherRef;
        /// <summary>
        /// One address id for each of the six address blocks below. InitDatabaseFields sets each
        /// one to 0.
        /// </summary>
        Int32 intAddrID1;
        Int32 intAddrID2;
        Int32 intAddrID3;
        Int32 intAddrID4;
        Int32 intAddrID5;
        Int32 intAddrID6;
        String strAddr11;
        String strAddr12;
        String strAddr13;
        String strAddr14;
        String strCity1;
        String strCounty1;
        String strPostCode1;
        String strCountry1;
        String strAddr21;
        String strAddr22;
        String strAddr23;
        String strAddr24;
        String strCity2;
        String strCounty2;
        String strPostCode2;
        String strCountry2;
        String strAddr31;
        String strAddr32;
        String strAddr33;
        String strAddr34;
        String strCity3;
        String strCounty3;
        String strPostCode3;
        String strCountry3;
        String strAddr41;
        String strAddr42;
        String strAddr43;
        String strAddr44;
        String strCity4;
        String strCounty4;
        String strPostCode4;
        String strCountry4;
        String strAddr51;
        String strAddr52;
        String strAddr53;
        String strAddr54;
        String strCity5;
        String strCounty5;
        String strPostCode5;
        String strCountry5;
        String strAddr61;
        String strAddr62;
        String strAddr63;
        String strAddr64;
        String strCity6;
        String strCounty6;
        String strPostCode6;
        String strCountry6;
        /// <summary>
        /// Contact channels: two phones, two mobiles, fax, Skype id, two e-mails, web and two free
        /// "other" values, all stored as plain text.
        /// </summary>
        String strPhone1;
        String strPhone2;
        String strMobile1;
        String strMobile2;
        String strFax;
        String strSkypeID;
        String strEmail1;
        String strEmail2;
        String strWeb;
        String strOther1;
        String strOther2;
        /// <summary>
        /// Fields for two contacts, each with an id, name text, address id and position. Both
        /// contacts' name ids are declared together here, out of the per-contact order, and each
        /// has its own property.
        /// </summary>
        Int32 intContact1ID;
        String strContact1;
        Int32 intContact1NameID;
        Int32 intContact2NameID;
        Int32 intContact1AddrID;
        String strPosition1;
        Int32 intContact2ID;
        String strContact2;
        Int32 intContact2AddrID;
        String strPosition2;
        /// <summary>
        /// Campaign, client source, referred-by and organisation partner, each kept as an id plus
        /// its text.
        /// </summary>
        Int32 intCampaignID;
        String strCampaignName;
        Int32 intClientSourceID;
        String strClientSourceDesc;
        Int32 intRefByID;
        String strRefByDesc;
        Int32 intOrgPartnerID;
        String strOrgPartnerName;
        /// <summary>
        /// Reset to the dtNull value rather than to the current date, so a newly reset record shows
        /// no take-on date.
        /// </summary>
        DateTime dtTakeOnDate;
        Int32 intBusinessTypeID;
        String strBusinessTypeDesc;
        /// <summary>
        /// Year end and annual return date are each stored twice: as a DateTime here and as a
        /// day-month string. The string forms are exposed as YearEndDayMonth and ARDateDayMonth.
        /// The properties do not link the two forms, so updating one leaves the other as it was.
        /// </summary>
        DateTime dtYearEnd;
        String strYearEnd;
        DateTime dtARDate;
        String strARDate;
        /// <summary>
        /// Incorporation and trading start dates stand alone, with no string copy.
        /// </summary>
        DateTime dtIncorporationDate;
        DateTime dtTradingStartDate;
        /// <summary>
        /// Nominal and VAT settings. VAT has an id, a code, a registration number and a rate, all
        /// set independently.
        /// </summary>
        Int32 intNominalID;
        String strNominalCode;
        Int32 intVATID;
        String strVATCode;
        String strVATNumber;
        /// <summary>
        /// Held as a double with no range applied here. After a reset it reads 0.
        /// </summary>
        double dblVATRate;
        Int32 intCurrencyID;
        String strCurrencyDesc;
        Int32 intCreditTermsID;
        String strCreditTermsDesc;
        /// <summary>
        /// Settlement terms are stored as a whole number of days and a double discount.
        /// </summary>
        Int32 intSettlementDays;
        double dblSettlementDisc;
        /// <summary>
        /// The WIP discount has both an id and a double value. InitDatabaseFields clears both.
        /// </summary>
        Int32 intWIPDiscID;
        double dblWIPDisc;
        double dblGroupFeesLimit;
        /// <summary>
        /// StatementMessage plus twelve numbered messages make thirteen separate strings. Each one
        /// is reset on its own to an empty string.
        /// </summary>
        String strStatementMessage;
        String strStatementMessage1;
        String strStatementMessage2;
        String strStatementMessage3;
        String strStatementMessage4;
        String strStatementMessage5;
        String strStatementMessage6;
        String strStatementMessage7;
        String strStatementMessage8;
        String strStatementMessage9;
        String strStatementMessage10;
        String strStatementMessage11;
        String strStatementMessage12;
        /// <summary>
        /// Fees figures: a limit, a budget and a provision. The budget and the provision each carry
        /// their own date. There are also a current balance and a last-year figure.
        /// </summary>
        double dblFeesLimit;
        double dblFeesBudget;
        DateTime dtFeesBudgetDt;
        double dblFeesProv;
        DateTime dtFeesProvDt;
        double dblFeesBal;
        double dblFeesLastYear;
        /// <summary>
        /// WIP figures follow the same shape as fees: group limit, limit, budget with date,
        /// provision with date, balance and last year.
        /// </summary>
        double dblGroupWIPLimit;
        double dblWIPLimit;
        double dblWIPBudget;
        DateTime dtWIPBudgetDt;
        double dblWIPProv;
        DateTime dtWIPProvDt;
        double dblWIPBal;
        double dblWIPLastYear;
        /// <summary>
        /// Bank identifiers are kept as free text, with no format check in this class.
        /// </summary>
        String strBICNo;
        String strIBANNo;
        /// <summary>
        /// Staff assignment: office, partner, department, manager and lead staff, each as an id
        /// plus its display text.
        /// </summary>
        Int32 intOfficeID;
        String strOfficeDesc;
        Int32 intPartnerID;
        String strPartnerName;
        Int32 intDeptID;
        String strDeptDesc;
        Int32 intManagerID;
        String strManagerName;
        Int32 intLeadStaffID;
        String strLeadStaffName;
        /// <summary>
        /// Services used are held as text plus a description. Both are reset to empty strings.
        /// </summary>
        String strServicesUsed;
        String strServicesUsedDesc;
        /// <summary>
        /// Status block: status id and description, a reason, who set the status and when. The date
        /// is reset to the dtNull value.
        /// </summary>
        Int32 intStatusID;
        String strClientStatusDesc;
        String strReason;
        Int32 intSetByID;
        String strSetByName;
        DateTime dtDateSet;
        /// <summary>
        /// Stored and returned exactly as set. Nothing in this class transforms it.
        /// </summary>
        String strPassword;
        /// <summary>
        /// These hold text, not booleans, so their meaning depends on the strings callers place in
        /// them. A reset leaves them empty.
        /// </summary>
        String strSendMail;
        String strSynciPhone;
        /// <summary>
        /// Personal details: marital status pair, own and spouse dates of birth, spouse name and
        /// passport number.
        /// </summary>
        Int32 intMaritalStatusID;
        String strMaritalStatusDesc;
        DateTime dtDateOfBirth;
        DateTime dtSpouseDateOfBirth;
        String strSpouseName;
        String strPassportNumber;
        /// <summary>
        /// Also text rather than a boolean. Cleared to an empty string by InitDatabaseFields.
        /// </summary>
        String strChargeInterest;
        String strCategories;
        String strCategoriesDesc;
        /// <summary>
        /// Audit values: user id plus created and last-changed dates. A reset sets the dates to
        /// dtNull, so a reset record carries no audit times.
        /// </summary>
        Int32 intUserID;
        DateTime dtCreatedOn;
        DateTime dtLastChangedOn;
        /// <summary>
        /// Error message text, cleared by InitDatabaseFields.
        /// </summary>
        String strErrMsg;
        /// <summary>
        /// Cost centre id, code and name. They are the first fields InitDatabaseFields resets.
        /// </summary>
        Int32 intCostCentreID;
        String strCostCentreCode;
        String strCostCentreName;



        /// <summary>
        /// Mandatory flags, one per input that can be required. They are strings, not bools. The
        /// only value InitMandatoryVariables assigns is "No", so any other value must come from
        /// code outside that method.
        /// </summary>
        String strParentMandatory;
        String strCampaignMandatory;
        String strClientSourceMandatory;
        String strRefByMandatory;
        String strOrgPartnerMandatory;
        String strTakeOnDateMandatory;
        String strBusinessTypeMandatory;
        String strNominalMandatory;
        String strVATMandatory;
        String strCurrencyMandatory;
        String strCreditTermsMandatory;
        String strSettlementDaysMandatory;
        String strSettlementDiscMandatory;
        String strWIPDiscMandatory;
        String strFeesLimitMandatory;
        String strFeesBudgetMandatory;
        String strFeesBudgetDtMandatory;
        String strFeesProvMandatory;
        String strFeesProvDtMandatory;
        String strGroupWIPLimitMandatory;
        String strWIPLimitMandatory;
        String strWIPBudgetMandatory;
        String strWIPBudgetDtMandatory;
        String strWIPProvMandatory;
        String strWIPProvDtMandatory;
        String strOfficeMandatory;
        String strPartnerMandatory;
        String strDeptMandatory;
        String strManagerMandatory;
        String strLeadStaffMandatory;
        /// <summary>
        /// Flags for address block 1, one per line, city, county, country and post code. Blocks 2
        /// to 6 follow with the same eight flags each.
        /// </summary>
        String strAddr11Mandatory;
        String strAddr12Mandatory;
        String strAddr13Mandatory;
        String strAddr14Mandatory;        
        String strCity1Mandatory;
        String strCounty1Mandatory;
        String strCountry1Mandatory;
        String strPostCode1Mandatory;        
        String strAddr21Mandatory;
        String strAddr22Mandatory;
        String strAddr23Mandatory;
        String strAddr24Mandatory;
        String strCity2Mandatory;
        String strCounty2Mandatory;
        String strCountry2Mandatory;
        String strPostCode2Mandatory;    
        String strAddr31Mandatory;
        String strAddr32Mandatory;
        String strAddr33Mandatory;
        String strAddr34Mandatory;
        String strCity3Mandatory;
        String strCounty3Mandatory;
        String strCountry3Mandatory;
        String strPostCode3Mandatory;         
        String strAddr41Mandatory;
        String strAddr42Mandatory;
        String strAddr43Mandatory;
        String strAddr44Mandatory;
        String strCity4Mandatory;
        String strCounty4Mandatory;
        String strCountry4Mandatory;
        String strPostCode4Mandatory;    
        String strAddr51Mandatory;
        String strAddr52Mandatory;
        String strAddr53Mandatory;
        String strAddr54Mandatory;
        String strCity5Mandatory;
        String strCounty5Mandatory;
        String strCountry5Mandatory;
        String strPostCode5Mandatory;          
        String strAddr61Mandatory;
        String strAddr62Mandatory;
        String strAddr63Mandatory;
        String strAddr64Mandatory;
        String strCity6Mandatory;
        String strCounty6Mandatory;
        String strCountry6Mandatory;
        String strPostCode6Mandatory;    
        /// <summary>
        /// Contact channels have one flag per kind, not one per numbered field, so phone covers
        /// both phone fields.
        /// </summary>
        String strPhoneMandatory;
        String strMobileMandatory;
        String strFaxMandatory;
        String strEmailMandatory;
        String strWebMandatory;
        String strYearEndMandatory;
        String strAnnualReturnMandatory;
        /// <summary>
        /// Flag and id for the client contact position. InitMandatoryVariables resets the id to 0
        /// along with the flags.
        /// </summary>
        String strClientContactPositionMandatory;
        Int32 intClientContactPositionID;
        /// <summary>
        /// Three reference strings, reset by InitDatabaseFields with a literal "" instead of
        /// strNull; the value is the same.
        /// </summary>
        String ref1;
        String ref2;
        String ref3;
        /// <summary>
        /// Neither reset method assigns this field, so it keeps its value across both
        /// InitDatabaseFields and InitMandatoryVariables.
        /// </summary>
        String strTempTableWorkFlowStatus;
        /// <summary>
        /// Reset to 0 by InitDatabaseFields.
        /// </summary>
        Int32 intDeadLineCountryID;

        #region Initialisation
        /// <summary>
        /// Sets the record's data fields to empty values: 0 for ints and doubles, "" for strings
        /// and the current dtNull for dates. It leaves intID, the mandatory flags,
        /// intClientContactPositionID, strTempTableWorkFlowStatus and the database objects
        /// untouched. Each assignment stands alone, so the order of the lines has no effect on the
        /// result.
        /// </summary>
        public void InitDatabaseFields()
        {
            // Local empties. Strings get "" rather than null, so after a reset the string
            // properties return an empty string that can be compared or measured without a null
            // check.
            Int32 intNull = 0;
            // dtNull is read once here, so every date in this reset gets the same value. If dtNull
            // still holds its starting value, each date becomes DateTime.MinValue.
            DateTime dtNewDate = dtNull;
            String strNull = "";
            double dblNull = 0;

            intCostCentreID = intNull;
            strCostCentreCode = strNull;
            strCostCentreName = strNull;
            // intID is skipped on purpose by the code as written, which starts from RefID. A reset
            // object therefore keeps its ID.
            intRefID = intNull;
            strCode = strNull;
            intNameID = intNull;
            strName = strNull;
            intEntityTypeID = intNull;
            strEntityTypeDesc = strNull;
            strClientType = strNull;
            strPersonalName = strNull;
            intTitleID = intNull;
            strTitle = strNull;
            strFirstName = strNull;
            strMiddleName = strNull;
            strLastName = strNull;
            intSuffixID = intNull;
            strSuffix = strNull;
            strGender = strNull;
            strFormalSalutation = strNull;
            strInformalSalutation = strNull;
            strFileAs = strNull;
            strOtherRef = strNull;
            intParentID = intNull;
            strParentDesc = strNull;
            // All six address ids go to 0 before the address text is cleared. Both sides end empty
            // no matter what the old values were.
            intAddrID1 = intNull;
            intAddrID2 = intNull;
            intAddrID3 = intNull;
            intAddrID4 = intNull;
            intAddrID5 = intNull;
            intAddrID6 = intNull;
            // Clears all eight text fields of each address block in turn, from block 1 through
            // block 6.
            strAddr11 = strNull;
            strAddr12 = strNull;
            strAddr13 = strNull;
            strAddr14 = strNull;
            strCity1 = strNull;
            strCounty1 = strNull;
            strPostCode1 = strNull;
            strCountry1 = strNull;
            strAddr21 = strNull;
            strAddr22 = strNull;
            strAddr23 = strNull;
            strAddr24 = strNull;
            strCity2 = strNull;
            strCounty2 = strNull;
            strPostCode2 = strNull;
            strCountry2 = strNull;
            strAddr31 = strNull;
            strAddr32 = strNull;
            strAddr33 = strNull;
            strAddr34 = strNull;
            strCity3 = strNull;
            strCounty3 = strNull;
            strPostCode3 = strNull;
            strCountry3 = strNull;
            strAddr41 = strNull;
            strAddr42 = strNull;
            strAddr43 = strNull;
            strAddr44 = strNull;
            strCity4 = strNull;
            strCounty4 = strNull;
            strPostCode4 = strNull;
            strCountry4 = strNull;
            strAddr51 = strNull;
            strAddr52 = strNull;
            strAddr53 = strNull;
            strAddr54 = strNull;
            strCity5 = strNull;
            strCounty5 = strNull;
            strPostCode5 = strNull;
            strCountry5 = strNull;
            strAddr61 = strNull;
            strAddr62 = strNull;
            strAddr63 = strNull;
            strAddr64 = strNull;
            strCity6 = strNull;
            strCounty6 = strNull;
            strPostCode6 = strNull;
            strCountry6 = strNull;
            strPhone1 = strNull;
            strPhone2 = strNull;
            strMobile1 = strNull;
            strMobile2 = strNull;
            strFax = strNull;
            strSkypeID = strNull;
            strEmail1 = strNull;
            strEmail2 = strNull;
            strWeb = strNull;
            strOther1 = strNull;
            strOther2 = strNull;
            // Contact ids, address ids and name ids for both contacts are zeroed. Names and
            // positions become empty strings.
            intContact1ID = intNull;
            strContact1 = strNull;
            intContact1AddrID = intNull;
            intContact1NameID = intNull;
            intContact2NameID = intNull;
            strPosition1 = strNull;
            intContact2ID = intNull;
            strContact2 = strNull;
            intContact2AddrID = intNull;
            strPosition2 = strNull;
            intCampaignID = intNull;
            strCampaignName = strNull;
            intClientSourceID = intNull;
            strClientSourceDesc = strNull;
            intRefByID = intNull;
            strRefByDesc = strNull;
            intOrgPartnerID = intNull;
            strOrgPartnerName = strNull;
            // Take-on date gets the dtNull copy. TakeOnDate then returns that value, which callers
            // can compare against to detect "no date".
            dtTakeOnDate = dtNewDate;
            intBusinessTypeID = intNull;
            strBusinessTypeDesc = strNull;
            // Both forms of the year end and annual return date are cleared together here, since
            // neither property keeps them in step.
            dtYearEnd = dtNewDate;
            strYearEnd = strNull;
            dtARDate = dtNewDate;
            strARDate = strNull;
            dtIncorporationDate = dtNewDate;
            dtTradingStartDate = dtNewDate;
            intNominalID = intNull;
            strNominalCode = strNull;
            intVATID = intNull;
            strVATCode = strNull;
            strVATNumber = strNull;
            dblVATRate = dblNull;
            intCurrencyID = intNull;
            strCurrencyDesc = strNull;
            intCreditTermsID = intNull;
            strCreditTermsDesc = strNull;
            intSettlementDays = intNull;
            dblSettlementDisc = dblNull;
            // Clears both the WIP discount id and its value.
            intWIPDiscID = intNull;            
            dblWIPDisc = dblNull;
            dblGroupFeesLimit = dblNull;
            dblFeesLimit = dblNull;
            // All thirteen statement messages are cleared, starting with the unnumbered one.
            strStatementMessage = strNull;
            strStatementMessage1 = strNull;
            strStatementMessage2 = strNull;
            strStatementMessage3 = strNull;
            strStatementMessage4 = strNull;
            strStatementMessage5 = strNull;
            strStatementMessage6 = strNull;
            strStatementMessage7 = strNull;
            strStatementMessage8 = strNull;
            strStatementMessage9 = strNull;
            strStatementMessage10 = strNull;
            strStatementMessage11 = strNull;
            strStatementMessage12 = strNull;
            // Fees budget, provision, their dates, the balance and last-year figure go to 0 or
            // dtNull, followed by the same reset for the WIP figures.
            dblFeesBudget = dblNull;
            dtFeesBudgetDt = dtNewDate;
            dblFeesProv = dblNull; 
            dtFeesProvDt = dtNewDate;
            dblFeesBal = dblNull;
            dblFeesLastYear = dblNull;
            dblGroupWIPLimit = dblNull;
            dblWIPLimit = dblNull; 
            dblWIPBudget= dblNull;
            dtWIPBudgetDt = dtNewDate;
            dblWIPProv = dblNull;   
            dtWIPProvDt = dtNewDate;
            dblWIPBal = dblNull;
            dblWIPLastYear = dblNull;
            // Bank identifiers become empty strings.
            strBICNo = strNull;
            strIBANNo = strNull;
            // Staff assignment ids go to 0 and their names and descriptions to "".
            intOfficeID = intNull;
            strOfficeDesc = strNull;
            intPartnerID = intNull;
            strPartnerName = strNull;
            intDeptID = intNull;
            strDeptDesc = strNull;
            intManagerID = intNull;
            strManagerName = strNull;
            intLeadStaffID = intNull;
            strLeadStaffName = strNull;
            strServicesUsed = strNull;
            strServicesUsedDesc = strNull;
            // Status, reason, setter and date set are cleared. dtDateSet takes the dtNull copy.
            intStatusID = intNull;
            strClientStatusDesc = strNull;
            strReason = strNull;
            intSetByID = intNull;
            strSetByName = strNull;
            dtDateSet = dtNewDate;
            // Password and the two text switches become empty strings.
            strPassword = strNull;
            strSendMail = strNull;
            strSynciPhone = strNull;
            intMaritalStatusID = intNull;
            strMaritalStatusDesc = strNull;
            dtDateOfBirth = dtNewDate;
            dtSpouseDateOfBirth = dtNewDate;
            strSpouseName = strNull;
            strPassportNumber = strNull;
            strChargeInterest = strNull;
            strCategories = strNull;
            strCategoriesDesc = strNull;
            intUserID = intNull;
            // Audit dates take the dtNull copy, so after a reset CreatedOn and LastChangedOn show
            // no real time.
            dtCreatedOn = dtNewDate;
            dtLastChangedOn = dtNewDate;
            // Clearing the error text lets a later step write a fresh message without leftovers
            // from a previous one.
            strErrMsg = strNull;
            ref1 = "";
            ref2 = "";
            ref3 = "";
            intDeadLineCountryID = intNull;
        }

        /// <summary>
        /// Marks every input as optional by setting each mandatory flag to "No" and the contact
        /// position id to 0. It touches no data field, and InitDatabaseFields touches no flag, so
        /// either method can be called without undoing the other.
        /// </summary>
        public void InitMandatoryVariables()
        {
            strParentMandatory = "No";
            strCampaignMandatory = "No";
            strClientSourceMandatory = "No";
            strRefByMandatory = "No";
            strOrgPartnerMandatory = "No";
            strTakeOnDateMandatory = "No";
            strBusinessTypeMandatory = "No";
            strNominalMandatory = "No";
            strVATMandatory = "No";
            strCurrencyMandatory = "No";
            strCreditTermsMandatory = "No";
            strSettlementDaysMandatory = "No";
            strSettlementDiscMandatory = "No";
            strWIPDiscMandatory = "No";
            strFeesLimitMandatory = "No";
            strFeesBudgetMandatory = "No";
            strFeesBudgetDtMandatory = "No";
            strFeesProvMandatory = "No";
            strFeesProvDtMandatory = "No";
            strGroupWIPLimitMandatory = "No";
            strWIPLimitMandatory = "No";
            strWIPBudgetMandatory = "No";
            strWIPBudgetDtMandatory = "No";
            strWIPProvMandatory = "No";
            strWIPProvDtMandatory = "No";
            strOfficeMandatory = "No";
            strPartnerMandatory = "No";
            strDeptMandatory = "No";
            strManagerMandatory = "No";
            strLeadStaffMandatory = "No";
            // Each of the six address blocks has eight flags reset here, covering four lines,
            // city, county, country and post code; that is 48 assignments.
            strAddr11Mandatory = "No";
            strAddr12Mandatory = "No";
            strAddr13Mandatory = "No";
            strAddr14Mandatory = "No";
            strCity1Mandatory = "No";
            strCounty1Mandatory = "No";
            strCountry1Mandatory = "No";
            strPostCode1Mandatory = "No";
            strAddr21Mandatory = "No";
            strAddr22Mandatory = "No";
            strAddr23Mandatory = "No";
            strAddr24Mandatory = "No";
            strCity2Mandatory = "No";
            strCounty2Mandatory = "No";
            strCountry2Mandatory = "No";
            strPostCode2Mandatory = "No";
            strAddr31Mandatory = "No";
            strAddr32Mandatory = "No";
            strAddr33Mandatory = "No";
            strAddr34Mandatory = "No";
            strCity3Mandatory = "No";
            strCounty3Mandatory = "No";
            strCountry3Mandatory = "No";
            strPostCode3Mandatory = "No";
            strAddr41Mandatory = "No";
            strAddr42Mandatory = "No";
            strAddr43Mandatory = "No";
            strAddr44Mandatory = "No";
            strCity4Mandatory = "No";
            strCounty4Mandatory = "No";
            strCountry4Mandatory = "No";
            strPostCode4Mandatory = "No";
            strAddr51Mandatory = "No";
            strAddr52Mandatory = "No";
            strAddr53Mandatory = "No";
            strAddr54Mandatory = "No";
            strCity5Mandatory = "No";
            strCounty5Mandatory = "No";
            strCountry5Mandatory = "No";
            strPostCode5Mandatory = "No";
            strAddr61Mandatory = "No";
            strAddr62Mandatory = "No";
            strAddr63Mandatory = "No";
            strAddr64Mandatory = "No";
            strCity6Mandatory = "No";
            strCounty6Mandatory = "No";
            strCountry6Mandatory = "No";
            strPostCode6Mandatory = "No";
            // Single flags for phone, mobile, fax, e-mail and web, matching their declarations.
            strPhoneMandatory = "No";
            strMobileMandatory = "No";
            strFaxMandatory = "No";
            strEmailMandatory = "No"; 
            strWebMandatory = "No";
            strYearEndMandatory = "No";
            strAnnualReturnMandatory = "No";
            // The position flag and its id are reset together, so the id reads 0 whenever the flag
            // has just been set to "No" here.
            strClientContactPositionMandatory = "No";
            intClientContactPositionID = 0;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// The properties from here on are plain pass-throughs. Get returns the backing field, and
        /// set stores the value with no check, trimming or conversion. A null string stored through
        /// a setter stays null until the next InitDatabaseFields.
        /// </summary>
        public int ID
        {
            get { return intID; }
            set { intID = value; }
        }

        /// <summary>
        /// After a reset this reads 0 while ID still returns the old key.
        /// </summary>
        public int RefID
        {
            get { return intRefID; }
            set { intRefID = value; }
        }

        public string Code
        {
            get { return strCode; }
            set { strCode = value; }
        }

        public int NameID
        {
            get { return intNameID; }
            set { intNameID = value; }
        }

        public String Name
        {
            get { return strName; }
            set { strName = value; }
        }

        public int EntityTypeID
        {
            get { return intEntityTypeID; }
            set { intEntityTypeID = value; }
        }

        /// <summary>
        /// The description is not looked up from EntityTypeID. Callers set the id and the text
        /// separately.
        /// </summary>
        public string EntityTypeDesc
        {
            get { return strEntityTypeDesc; }
            set { strEntityTypeDesc = value; }
        }
        
        public String ClientType 
        { 
            get { return strClientType; } 
            set { strClientType = value; } 
        }
 
        /// <summary>
        /// Independent of FirstName, MiddleName and LastName. Changing those does not update this
        /// value.
        /// </summary>
        public string PersonalName
        {
            get { return strPersonalName; }
            set { strPersonalName = value; }
        }

        public int TitleID
        {
            get { return intTitleID; }
            set { intTitleID = value; }
        }

        public String Title
        {
            get { return strTitle; }
            set { strTitle = value; }
        }

        public String FirstName
        {
            get { return strFirstName; }
            set { strFirstName = value; }
        }

        public String MiddleName
        {
            get { return strMiddleName; }
            set { strMiddleName = value; }
        }

        public String LastName
        {
            get { return strLastName; }
            set { strLastName = value; }
        }

        /// <summary>
        /// Suffix id and Suffix text form an unlinked pair, as do TitleID and Title.
        /// </summary>
        public int SuffixID
        {
            get { return intSuffixID; }
            set { intSuffixID = value; }
        }
        public String Suffix
        {
            get { return strSuffix; }
            set { strSuffix = value; }
        }

        public String Gender
        {
            get { return strGender; }
            set { strGender = value; }
        }
        /// <summary>
        /// Both salutations are free text, with nothing derived from gender, title or names.
        /// </summary>
        public String FormalSalutation
        {
            get { return strFormalSalutation; }
            set { strFormalSalutation = value; }
        }

        public String InformalSalutation
        {
            get { return strInformalSalutation; }
            set { strInformalSalutation = value; }
        }

        /// <summary>
        /// Stored as given and not built from the name parts.
        /// </summary>
        public String FileAs
        {
            get { return strFileAs; }
            set { strFileAs = value; }
        }

        /// <summary>
        /// Sets only the parent id. The parent description field stays as it was.
        /// </summary>
        public int ParentID
        {
            get { return intParentID; }
            set { intParentID = value; }
        }

        public string OtherRef
        {
            get { return strOtherRef; }
            set { strOtherRef = value; }
        }

        /// <summary>
        /// Each AddrID property maps to the address id of the same number. AddrID3 reads
        /// intAddrID3.
        /// </summary>
        public int AddrID1
        {
            get { return intAddrID1; }
            set { intAddrID1 = value; }
        }

        public int AddrID2
        {
            get { return intAddrID2; }
            set { intAddrID2 = value; }
        }

        public int AddrID3
        {
            get { return intAddrID3; }
            set { intAddrID3 = value; }
        }

        public int AddrID4
        {
            get { return intAddrID4; }
            set { intAddrID4 = value; }
        }

        public int AddrID5
        {
            get { return intAddrID5; }
            set { intAddrID5 = value; }
        }

        public int AddrID6
        {
            get { return intAddrID6; }
            set { intAddrID6 = value; }
        }

        /// <summary>
        /// Contact 1 id. Its name id, address id and position each have their own property.
        /// </summary>
        public int Contact1ID
        {
            get { return intContact1ID; }
            set { intContact1ID = value; }
        }

        public String Contact1
        {
            get { return strContact1; }
            set { strContact1 = value; }
        }

        public int Contact1NameID
        {
            get { return intContact1NameID; }
            set { intContact1NameID = value; }
        }

        /// <summary>
        /// Second contact's name id, declared beside the first contact's name id.
        /// </summary>
        public int Contact2NameID
        {
            get { return intContact2NameID; }
            set { intContact2NameID = value; }
        }

        public int Contact1AddrID
        {
            get { return intContact1AddrID; }
            set { intContact1AddrID = value; }
        }

        public String Position1
        {
            get { return strPosition1; }
            set { strPosition1 = value; }
        }

        public int Contact2ID
        {
            get { return intContact2ID; }
            set { intContact2ID = value; }
        }

        public String Contact2
        {
            get { return strContact2; }
            set { strContact2 = value; }
        }
        public int Contact2AddrID
        {
            get { return intContact2AddrID; }
            set { intContact2AddrID = value; }
        }

        public String Position2
        {
            get { return strPosition2; }
            set { strPosition2 = value; }
        }

        public int CampaignID
        {
            get { return intCampaignID; }
            set { intCampaignID = value; }
        }

        public int RefByID
        {
            get { return intRefByID; }
            set { intRefByID = value; }
        }

        public int ClientSourceID
        {
            get { return intClientSourceID; }
            set { intClientSourceID = value; }

        }
        public int OrgPartnerID
        {
            get { return intOrgPartnerID; }
            set { intOrgPartnerID = value; }
        }

        public String OrgPartnerName
        {
            get { return strOrgPartnerName; }
            set { strOrgPartnerName = value; }
        }

        /// <summary>
        /// Returns the dtNull copy after a reset, usually DateTime.MinValue, rather than a null
        /// value.
        /// </summary>
        public DateTime TakeOnDate
        {
            get { return dtTakeOnDate; }
            set { dtTakeOnDate = value; }
        }

        public int BusinessTypeID
        {
            get { return intBusinessTypeID; }
            set { intBusinessTypeID = value; }
        }

        /// <summary>
        /// DateTime form of the year end. YearEndDayMonth holds the separate text form.
        /// </summary>
        public DateTime YearEnd
        {
            get { return dtYearEnd; }
            set { dtYearEnd = value; }
        }

        public DateTime ARDate
        {
            get { return dtARDate; }
            set { dtARDate = value; }
        }

        public DateTime IncorporationDate
        {
            get { return dtIncorporationDate; }
            set { dtIncorporationDate = value; }
        }

        public DateTime TradingStartDate
        {
            get { return dtTradingStartDate; }
            set { dtTradingStartDate = value; }
        }

        /// <summary>
        /// Returns strYearEnd, the text form of the year end. Setting it leaves the YearEnd date
        /// unchanged.
        /// </summary>
        public string YearEndDayMonth
        {
            get { return strYearEnd; }
            set { strYearEnd = value; }
        }

        /// <summary>
        /// Returns strARDate. The ARDate property holds the separate DateTime form.
        /// </summary>
        public string ARDateDayMonth
        {
            get { return strARDate; }
            set { strARDate = value; }
        }
      
        public int NominalID
        {
            get { return intNominalID; }
            set { intNominalID = value; }
        }

        public int VATID
        {
            get { return intVATID; }
            set { intVATID = value; }
        }

        public String VATCode
        {
            get { return strVATCode; }
            set { strVATCode = value; }
        }

        /// <summary>
        /// No range check: any double, negative included, is stored as given.
        /// </summary>
        public double VATRate
        {
            get { return dblVATRate; }
            set { dblVATRate = value; }
        }

        public String VATNumber
        {
            get { return strVATNumber; }
            set { strVATNumber = value; }
        }

        public int CurrencyID
        {
            get { return intCurrencyID; }
            set { intCurrencyID = value; }
        }

        public int CreditTermsID
        {
            get { return intCreditTermsID; }
            set { intCreditTermsID = value; }
        }

        /// <summary>
        /// Whole days. A negative value is stored as given.
        /// </summary>
        public int SettlementDays
        {
            get { return intSettlementDays; }
            set { intSettlementDays = value; }
        }

        /// <summary>
        /// Settlement discount, stored as a double with no limits applied.
        /// </summary>
        public double SettlementDisc
        {
            get { return dblSettlementDisc; }
            set { dblSettlementDisc = value; }
        }

        /// <summary>
        /// Exposes only the WIP discount id; the discount value sits in a separate field.
        /// </summary>
        public int WIPDiscID
        {
            get { return intWIPDiscID; }
            set { intWIPDiscID = value; }
        }

        /// <summary>
        /// Group-level fees limit, distinct from FeesLimit below. Each has its own field.
        /// </summary>
        public double GroupFeesLimit
        {
            get { return dblGroupFeesLimit; }
            set { dblGroupFeesLimit = value; }
        }

        public double FeesLimit
        {
            get { return dblFeesLimit; }
            set { dblFeesLimit = value; }
        }

        /// <summary>
        /// The unnumbered message. StatementMessage1 to StatementMessage12 follow, each mapped to
        /// the field with the same number.
        /// </summary>
        public String StatementMessage
        {
            get { return strStatementMessage; }
            set { strStatementMessage = value; }
        }

        public String StatementMessage1
        {
            get { return strStatementMessage1; }
            set { strStatementMessage1 = value; }
        }
        public String StatementMessage2
        {
            get { return strStatementMessage2; }
            set { strStatementMessage2 = value; }
        }
        public String StatementMessage3
        {
            get { return strStatementMessage3; }
            set { strStatementMessage3 = value; }
        }
        public String StatementMessage4
        {
            get { return strStatementMessage4; }
            set { strStatementMessage4 = value; }
        }
        public String StatementMessage5
        {
            get { return strStatementMessage5; }
            set { strStatementMessage5 = value; }
        }
        public String StatementMessage6
        {
            get { return strStatementMessage6; }
            set { strStatementMessage6 = value; }
        }
        public String StatementMessage7
        {
            get { return strStatementMessage7; }
            set { strStatementMessage7 = value; }
        }
        public String StatementMessage8
        {
            get { return strStatementMessage8; }
            set { strStatementMessage8 = value; }
        }
        public String StatementMessage9
        {
            get { return strStatementMessage9; }
            set { strStatementMessage9 = value; }
        }
        public String StatementMessage10
        {
            get { return strStatementMessage10; }
            set { strStatementMessage10 = value; }
        }
        public String StatementMessage11
        {
            get { return strStatementMessage11; }
            set { strStatementMessage11 = value; }
        }
        public String StatementMessage12
        {
            get { return strStatementMessage12; }
            set { strStatementMessage12 = value; }
        }
 
        /// <summary>
        /// Budget amount. Its date is exposed separately through FeesBudgetDt.
        /// </summary>
        public double FeesBudget
        {
             get { return dblFeesBudget; }
            set { dblFeesBudget = value; }
        }
        public DateTime FeesBudgetDt
        {
             get { return dtFeesBudgetDt; }
            set { dtFeesBudgetDt = value; }
        }
        /// <summary>
        /// Provision amount, paired with FeesProvDt.
        /// </summary>
        public double FeesProv
        {
             get { return dblFeesProv; }
            set { dblFeesProv = value; }
        }
        public DateTime FeesProvDt
        {
            get { return dtFeesProvDt; }
            set { dtFeesProvDt = value; }
        }
        /// <summary>
        /// Backed by dblFeesBal. The property name and the field name differ.
        /// </summary>
        public double FeesBalance
        {
            get { return dblFeesBal; }
            set { dblFeesBal = value; }
        }
        public double FeesLastYear
        {
            get { return dblFeesLastYear; }
            set { dblFeesLastYear = value; }
        }
        /// <summary>
        /// Group WIP limit, kept apart from WIPLimit.
        /// </summary>
        public double GroupWIPLimit
        {
            get { return dblGroupWIPLimit; }
            set { dblGroupWIPLimit = value; }
        }
        public double WIPLimit
        {
            get { return dblWIPLimit; }
            set { dblWIPLimit = value; }
        }
        public double WIPBudget
        {
            get { return dblWIPBudget; }
            set { dblWIPBudget = value; }
        }
        public DateTime WIPBudgetDt
        {
             get { return dtWIPBudgetDt; }
            set { dtWIPBudgetDt = value; }
        }
        public double WIPProv
        {
             get { return dblWIPProv; }
            set { dblWIPProv = value; }
        }
        /// <summary>
        /// Declared between WIPProv and WIPProvDt, but the two are unrelated: BICNo maps only to
        /// strBICNo.
        /// </summary>
        public String BICNo
        {
            get { return strBICNo; }
            set { strBICNo = value; }
        }
        public String IBANNo
        {
             get { return strIBANNo; }
            set { strIBANNo = value; }
        }
        public DateTime WIPProvDt
        {
             get { return dtWIPProvDt; }
            set { dtWIPProvDt = value; }
        }
        /// <summary>
        /// Backed by dblWIPBal, mirroring FeesBalance.
        /// </summary>
        public double WIPBalance
        {
             get { return dblWIPBal; }
            set { dblWIPBal = value; }
        }
        public double WIPLastYear
        {
             get { return dblWIPLastYear; }
            set { dblWIPLastYear = value; }
        }

        /// <summary>
        /// Office id. OfficeDesc is a separate, unlinked text value.
        /// </summary>
        public int OfficeID
        {
            get { return intOfficeID; }
            set { intOfficeID = value; }
        }

        public string OfficeDesc
        {
            get { return strOfficeDesc; }
            set { strOfficeDesc = value; }
        }

        /// <summary>
        /// The partner id and name are set independently, as with department, manager and lead
        /// staff.
        /// </summary>
        public int PartnerID
        {
            get { return intPartnerID; }
            set { intPartnerID = value; }
        }

        public string PartnerName
        {
            get { return strPartnerName; }
            set { strPartnerName = value; }
        }

        public int DeptID
        {
            get { return intDeptID; }
            set { intDeptID = value; }
        }

        public string DeptDesc
        {
            get { return strDeptDesc; }
            set { strDeptDesc = value; }
        }

        public int ManagerID
        {
            get { return intManagerID; }
            set { intManagerID = value; }
        }

        public string ManagerName
        {
            get { return strManagerName; }
            set { strManagerName = value; }
        }

        public int LeadStaffID
        {
            get { return intLeadStaffID; }
            set { intLeadStaffID = value; }
        }

        public string LeadStaffName
        {
            get { return strLeadStaffName; }
            set { strLeadStaffName = value; }
        }

        /// <summary>
        /// ServicesUsed and ServicesUsedDesc are separate strings. Neither is derived from the
        /// other.
        /// </summary>
        public string ServicesUsed
        {
            get { return strServicesUsed; }
            set { strServicesUsed = value; }
        }

        public string ServicesUsedDesc
        {
            get { return strServicesUsedDesc; }
            set { strServicesUsedDesc = value; }
        }

        /// <summary>
        /// Status id only. The status description field is not reachable through this property.
        /// </summary>
        public int StatusID
        {
            get { return intStatusID; }
            set { intStatusID = value; }
        }

        public string Reason
        {
            get { return strReason; }
            set { strReason = value; }
        }

        /// <summary>
        /// Id of whoever set the status, paired with DateSet.
        /// </summary>
        public int SetByID
        {
            get { return intSetByID; }
            set { intSetByID = value; }
        }

        /// <summary>
        /// After a reset this returns the dtNull copy.
        /// </summary>
        public DateTime DateSet
        {
            get { return dtDateSet; }
            set { dtDateSet = value; }
        }
        /// <summary>
        /// Returns the stored text exactly as set.
        /// </summary>
        public string Password
        {
            get { return strPassword; }
            set { strPassword = value; }
        }

        /// <summary>
        /// A text value rather than a bool. After a reset it returns an empty string.
        /// </summary>
        public string SendMail
        {
            get { return strSendMail; }
            set { strSendMail = value; }
        }

        /// <summary>
        /// Like SendMail, plain text that is empty after a reset.
        /// </summary>
        public string SynciPhone
        {
            get { return strSynciPhone; }
            set { strSynciPhone = value; }
        }
        #endregion
    }
}
