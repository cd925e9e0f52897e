/*
 * Holds one job record from the Job table, with the descriptions of its linked rows, and does all
 * job database work through one SqlConnection that the caller supplies through Connection. A
 * typical edit runs: set Connection, UserID and ID, call SetLock, call FetchData to fill the
 * fields, change properties, call UpdateData or InsertData, then ReleaseLock. The grid methods
 * build DataTables for job lists, and DeleteData removes a job only after checking every table
 * that refers to it. The duplicate and numbering methods support code entry on the form. All
 * methods share the objCommand, oReader, objTransaction and strSQL fields, and each closes the
 * connection before reopening it, so calls on one instance must not overlap; failures come back as
 * false, null or an empty table, with the text in ErrorMsg.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;

namespace VelroZo
{
    /// <summary>
    /// Summary description for Job.
    /// </summary>
    public class Job
    {
        /// <summary>
        /// Reader field shared by the query methods. Each of them assigns a new reader here, so a
        /// reader from one call cannot be used once another method on this instance has run.
        /// </summary>
        SqlDataReader oReader;
        /// <summary>
        /// The only connection this class uses. It is never created here and must be assigned
        /// through Connection before any database method runs. Each method closes it if it is open,
        /// opens it for its own work, and most close it again before they return.
        /// </summary>
        SqlConnection sqlConn;
        /// <summary>
        /// Holds the SQL text of the latest query built by the methods that use it. Several helpers
        /// declare a local of the same name instead, so this field does not always show the last
        /// statement that ran.
        /// </summary>
        string strSQL;
        /// <summary>
        /// Command field reused by nearly every method. Helpers such as GetJobName and
        /// IsAddressExists replace it, so a method must be finished with its own command before it
        /// calls one of them.
        /// </summary>
        SqlCommand objCommand;
        /// <summary>
        /// Transaction used by the insert, update and delete methods. It stays null until the first
        /// of them runs, which is why their catch blocks test it for null before rolling back.
        /// </summary>
        SqlTransaction objTransaction;
        /// <summary>
        /// The "no date" value, set in the constructor. After InitDatabaseFields every date field
        /// holds it, and the save helpers turn it into NULL.
        /// </summary>
        DateTime dtNull;
        // Database Variables
        int intID;
        /// <summary>
        /// Client that owns the job. The grid methods treat a value above 0 as a client filter, and
        /// UpdateData(string) writes it back to the row, which can move the job to another client.
        /// </summary>
        int intClientID;
        int intCategoryID;
        string strCategoryDesc;
        /// <summary>
        /// Key of the job this one follows on from. It is stored in the PrevYearJobID column, and
        /// IsJobDeletable refuses to delete a job that another job names there.
        /// </summary>
        int intPrevYrJobID;
        /// <summary>
        /// Key of a WorkSchedule row; the grid methods join it to show the schedule description as
        /// ScheduleDesc.
        /// </summary>
        int intScheduleID;
        string strCode;
        string strName;
        string strOtherRef;
        /// <summary>
        /// Keys of the job's three Address rows. FetchData fills them from the Job row, DeleteData
        /// checks each one with IsAddressDeletable, and DeleteJob removes only those that passed
        /// the check.
        /// </summary>
        int intAddrID1;
        int intAddrID2;
        int intAddrID3;
        /// <summary>
        /// Address text fields. Addr11 to Addr13 and City1 to Country1 share their names with the
        /// Address columns the grid reads through AddrID1, and FetchJobDefaultData fills all three
        /// sets from JobMandatory columns of the same names.
        /// </summary>
        string strAddr11;
        string strAddr12;
        string strAddr13;
        string strAddr14;
        string strCity1;
        string strCounty1;
        string strPostCode1;
        string strCountry1;
        string strAddr21;
        string strAddr22;
        string strAddr23;
        string strAddr24;
        string strCity2;
        string strCounty2;
        string strPostCode2;
        string strCountry2;
        string strAddr31;
        string strAddr32;
        string strAddr33;
        string strAddr34;
        string strCity3;
        string strCounty3;
        string strPostCode3;
        string strCountry3;
        string strPhone1;
        string strPhone2;
        string strMobile1;
        string strMobile2;
        string strFax;
        string strEmail1;
        string strEmail2;
        string strWeb;
        string strOther1;
        string strOther2;
        /// <summary>
        /// Key of the first Contact row. FetchData and the grid follow it through Contact to Name
        /// to show the contact's name and position.
        /// </summary>
        int intContact1ID;
        string strContact1;
        /// <summary>
        /// Contact1AddrID and Contact2AddrID are written to the Job row by the save methods and
        /// read back by FetchData; no other method in this class looks at them.
        /// </summary>
        int intContact1AddrID;
        string strPosition1;
        int intContact2ID;
        string strContact2;
        int intContact2AddrID;
        string strPosition2;
        /// <summary>
        /// Key of a Campaign row, whose CampName column is shown as CampaignName.
        /// </summary>
        int intCampaignID;
        string strCampaignName;
        int intOrgPartnerID;
        string strOrgPartnerName;
        /// <summary>
        /// Start and year-end dates begin as dtNull. AddDateParameter writes that value as NULL, so
        /// a date left unset is saved as empty rather than as a real date.
        /// </summary>
        DateTime dtStartDate;
        DateTime dtYearEnd;
        int intNominalID;
        string strNominalCode;
        /// <summary>
        /// VAT key. The save methods also write VATCode and VATRate onto the job row next to it.
        /// </summary>
        int intVATID;
        string strVATCode;
        double dblVATRate;
        int intCreditTermsID;
        string strCreditTermsDesc;
        /// <summary>
        /// Settlement days and discount. The grid overloads that build their own table turn a NULL
        /// SettlementDays into 0 and a NULL discount into 0 through ConvertString.
        /// </summary>
        int intSettlementDays;
        double dblSettlementDisc;
        /// <summary>
        /// Charge-out rate agreed for this job, written as a Float by InsertData and by both
        /// UpdateData overloads.
        /// </summary>
        double dblAgreedChargeOutRate;
        int intWIPDiscID;
        double dblWIPDisc;
        /// <summary>
        /// Fee and WIP limits, budgets and provisions, each budget and provision with its own date.
        /// FetchData loads them, and InsertData and the UpdateData overloads save them, as one
        /// group.
        /// </summary>
        double dblFeesLimit;
        double dblFeesBudget;
        DateTime dtFeesBudgetDt;
        double dblFeesProv;
        DateTime dtFeesProvDt;
        /// <summary>
        /// Last year's fees. FetchData loads this value, but the general save methods do not write
        /// it; UpdateLastYearFees is the only method that stores it.
        /// </summary>
        double dblFeesLastYear;
        double dblWIPLimit;
        double dblWIPBudget;
        DateTime dtWIPBudgetDt;
        double dblWIPProv;
        DateTime dtWIPProvDt;
        /// <summary>
        /// Last year's WIP, stored only through UpdateLastYearWIP; the general save methods leave
        /// the column as it is.
        /// </summary>
        double dblWIPLastYear;
        /// <summary>
        /// Cost-centre key. Its code and description come from the CostCentre join in FetchData and
        /// in the grid methods.
        /// </summary>
        int intCostCentreID;
        string strCostCentreCode;
        string strCostCentreName;
        /// <summary>
        /// Office key. FetchGridDataForOffice always joins Office on it and filters on the
        /// description, and the Officewise access filter compares it with the filtering staff
        /// member's OfficeID.
        /// </summary>
        int intOfficeID;
        string strOfficeDesc;
        /// <summary>
        /// Partner, department, manager and lead-staff keys. The grid access filters compare them
        /// with the filter ID: Partnerwise with PartnerID, Managerwise with ManagerID, Staffwise
        /// with LeadStaffID, and Deptwise through the staff member's own DeptID.
        /// </summary>
        int intPartnerID;
        string strPartnerName;
        int intDeptID;
        string strDeptDesc;
        int intManagerID;
        string strManagerName;
        int intLeadStaffID;
        string strLeadStaffName;
        /// <summary>
        /// Services text and its description, both sent as NText. The grid overloads that build
        /// their own columns put ServicesUsedDesc into the ServicesUsed column.
        /// </summary>
        string strServicesUsed;
        string strServicesUsedDesc;
        /// <summary>
        /// Status key. The JobStatus description behind it is what the closed-job filter tests when
        /// HideClosedJobs is "Yes".
        /// </summary>
        int intStatusID;
        string strStatusDesc;
        /// <summary>
        /// Who set the status and when. SetByName is filled from the Staff join, and the date
        /// follows the same dtNull rule as the other dates.
        /// </summary>
        int intSetByID;
        string strSetByName;
        DateTime dtDateSet;
        /// <summary>
        /// Text stored in the Password column; it is loaded and saved through the same helpers as
        /// the other text fields.
        /// </summary>
        string strPassword;
        /// <summary>
        /// Categories text and its description, both sent as NText by the save methods.
        /// </summary>
        string strCategories;
        string strCategoriesDesc;
        /// <summary>
        /// User acting on the job. It keys the edit lock with ID, and the save methods write it as
        /// CreatedBy and LastChangedBy.
        /// </summary>
        int intUserID;
        /// <summary>
        /// Created and changed times are taken from the properties exactly as the caller set them;
        /// nothing in this class fills them with the current time.
        /// </summary>
        DateTime dtCreatedOn;
        DateTime dtLastChangedOn;
        /// <summary>
        /// Skype ID text, loaded by FetchData from the job row and written through
        /// AddCharParameter.
        /// </summary>
        string strSkypeId;

        //Error Message
        string strErrMsg;
        //Job Mandatory fields
        string
           strJobTypeMandatory,
           strStartDateMandatory,
           strCampaignMandatory,
           strOrgPartnerMandatory,
           strNominalMandatory,
           strVATMandatory,
           strCreditTermsMandatory,
           strSettlementDaysMandatory,
           strSettlementDiscMandatory,
           strWIPDiscMandatory,
           strFeesLimitMandatory,
           strFeesBudgetMandatory,
           strFeesBudgetDtMandatory,
           strFeesProvMandatory,
           strFeesProvDtMandatory,
           strWIPLimitMandatory,
           strWIPBudgetMandatory,
           strWIPBudgetDtMandatory,
           strWIPProvMandatory,
           strWIPProvDtMandatory,
           strOfficeMandatory,
           strPartnerMandatory,
           strDeptMandatory,
           strManagerMandatory,
           strLeadStaffMandatory,
           strAddr11Mandatory,
           strAddr12Mandatory,
           strAddr13Mandatory,
           strAddr14Mandatory,
           strCity1Mandatory,
           strCounty1Mandatory,
           strCountry1Mandatory,
           strPostCode1Mandatory,
           strAddr21Mandatory,
           strAddr22Mandatory,
           strAddr23Mandatory,
           strAddr24Mandatory,
           strCity2Mandatory,
           strCounty2Mandatory,
           strCountry2Mandatory,
           strPostCode2Mandatory,
           strAddr31Mandatory,
           strAddr32Mandatory,
           strAddr33Mandatory,
           strAddr34Mandatory,
           strCity3Mandatory,
           strCounty3Mandatory,
           strCountry3Mandatory,
           strPostCode3Mandatory,
           strPhoneMandatory,
           strMobileMandatory,
           strFaxMandatory,
           strEmailMandatory,
           strWebMandatory,
           strSkypeMandatory
           ;
        /// <summary>
        /// Keys of the Name rows behind the two contacts. FetchData fills them from the NCON1 and
        /// NCON2 joins; none of the save methods write them.
        /// </summary>
        int intContact1NameID,intContact2NameID;
        /// <summary>
        /// Resets every loaded value to 0, dtNull or an empty string. ID, the connection and the
        /// mandatory flags are left as they are, so FetchData can reload the same job.
        /// </summary>
        public void InitDatabaseFields()
        {
            // Typed zero and empty values feed the chained assignments below, one chain per field
            // type.
            int intNull = 0;
            // This local copy of the instance field is what the date chain below assigns from.
            DateTime dtNull = this.dtNull;
            // Empty text rather than null, so the string parameter helpers, which call Trim on
            // their value, can run on fields that were never set.
            string strNull = "";
            double dblNull = 0;
            // A chained assignment stores the right-most value into each listed field in turn, so
            // every field in the chain gets 0. A new int field must be added to this chain to be
            // cleared when a job is reloaded.
            intClientID =
            intCategoryID =
            intPrevYrJobID =
            intScheduleID =
            intAddrID1 =
            intAddrID2 =
            intAddrID3 =
            intContact1ID =
            intContact1AddrID =
            intContact2ID =
            intContact2AddrID =
            intOrgPartnerID =
            intNominalID =
            intVATID =
            intCreditTermsID =
            intSettlementDays =
            intWIPDiscID =
            intCampaignID =
            intCostCentreID =
            intOfficeID =
            intPartnerID =
            intManagerID =
            intLeadStaffID =
            intDeptID =
            intStatusID =
            intSetByID =
            intContact1NameID=
            intContact2NameID=
                intUserID  = intNull;

            // Every date gets the marker, which AddDateParameter later turns into NULL, so a date
            // that was NULL when the job was loaded is still NULL when it is saved.
            dtFeesBudgetDt =
            dtFeesProvDt =
            dtWIPBudgetDt =
            dtWIPProvDt =
            dtStartDate =
            dtYearEnd =
            dtCreatedOn =
            dtLastChangedOn =
            dtDateSet = dtNull;

            // Numbers reset to 0. Unlike dates, a 0 here is written to the database as 0 and not
            // as NULL.
            dblFeesLimit =
            dblFeesBudget =
            dblFeesProv =
            dblFeesLastYear =
            dblVATRate =
            dblWIPLimit =
            dblWIPBudget =
            dblWIPProv =
            dblWIPLastYear =
            dblSettlementDisc =
            dblWIPDisc =
            dblAgreedChargeOutRate = dblNull;

            // strErrMsg is in this chain, so every reset, including the one at the start of
            // FetchData and FetchJobDefaultData, also clears the last error message.
            strCategoryDesc =
            strCode =
            strName =
            strOtherRef =
            strAddr11 =
            strAddr12 =
            strAddr13 =
            strAddr14 =
            strCity1 =
            strCounty1 =
            strPostCode1 =
            strCountry1 =
            strAddr21 =
            strAddr22 =
            strAddr23 =
            strAddr24 =
            strCity2 =
            strCounty2 =
            strPostCode2 =
            strCountry2 =
            strAddr31 =
            strAddr32 =
            strAddr33 =
            strAddr34 =
            strCity3 =
            strCounty3 =
            strPostCode3 =
            strCountry3 =
            strPhone1 =
            strPhone2 =
            strMobile1 =
            strMobile2 =
            strFax =
            strEmail1 =
            strEmail2 =
            strWeb =
            strOther1 =
            strOther2 =
            strContact1 =
            strPosition1 =
            strContact2 =
            strPosition2 =
            strCampaignName =
            strOrgPartnerName =
            strNominalCode =
            strVATCode =
            strCreditTermsDesc =
            strCostCentreCode =
            strCostCentreName =
            strOfficeDesc =
            strPartnerName =
            strDeptDesc =
            strManagerName =
            strLeadStaffName =
            strServicesUsed =
            strServicesUsedDesc =
            strStatusDesc =
            strSetByName =
            strPassword =
            strCategories =
            strCategoriesDesc =
            strErrMsg =
            strSkypeId=strNull;
        }

        /// <summary>
        /// Sets every mandatory flag to "No". FetchJobMandatoryData calls this first, so a column
        /// that is empty in JobMandatory leaves its field optional.
        /// </summary>
        public void InitMandatoryVariables()
        {
            // FetchJobMandatoryData replaces a flag with whatever text its column holds, so after
            // a load each flag is "No" or the stored text, and callers compare the flags as
            // strings.
            strJobTypeMandatory = "No";
            strCampaignMandatory = "No";
            strStartDateMandatory = "No";
            strOrgPartnerMandatory = "No";
            strNominalMandatory = "No";
            strVATMandatory = "No";
            strCreditTermsMandatory = "No";
            strSettlementDaysMandatory = "No";
            strSettlementDiscMandatory = "No";
            strWIPDiscMandatory = "No";
            strFeesLimitMandatory = "No";
            strFeesBudgetMandatory = "No";
            strFeesBudgetDtMandatory = "No";
            strFeesProvMandatory = "No";
            strFeesProvDtMandatory = "No";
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
            strPhoneMandatory = "No";
            strMobileMandatory = "No";
            strFaxMandatory = "No";
            strEmailMandatory = "No";
            strWebMandatory = "No";
        }
        // Database Properties
        public int ID
        {
            // Primary key of the job. 0 means there is no saved record: DeleteData refuses it, and
            // InsertData replaces it with the new identity.
            get { return intID; }
            set { intID = value; }
        }
        public int ClientID
        {
            // A value above 0 adds a client condition to FetchGridData(string, int) and to
            // FetchGridDataForOffice.
            get { return intClientID; }
            set { intClientID = value; }
        }
        public int CategoryID
        {
            get { return intCategoryID; }
            set { intCategoryID = value; }
        }
        public string CategoryDesc
        {
            get { return strCategoryDesc; }
            set { strCategoryDesc = value; }
        }
        public int PrevYrJobID
        {
            // Written to and read from the PrevYearJobID column, whose name differs from this
            // property's.
            get { return intPrevYrJobID; }
            set { intPrevYrJobID = value; }
        }
        public string Code
        {
            get { return strCode; }
            set { strCode = value; }
        }
        public string Name
        {
            get { return strName; }
            set { strName = value; }
        }
        public string OtherRef
        {
            get { return strOtherRef; }
            set { strOtherRef = value; }
        }
        public int ScheduleID
        {
            get { return intScheduleID; }
            set { intScheduleID = value; }
        }
        public int AddrID1
        {
            // FetchData sets these only when the column is not NULL; otherwise they stay 0 from
            // the reset.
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

        public int Contact1NameID
        {
            // Filled by FetchData from the contact's Name row; the save methods never write it.
            get { return intContact1NameID; }
            set { intContact1NameID = value; }
        }
        public int Contact2NameID
        {
            get { return intContact2NameID; }
            set { intContact2NameID = value; }
        }
        public int Contact1ID
        {
            // Written to the Contact1ID column by the save methods; FetchData and the grid follow
            // it to the Contact row.
            get { return intContact1ID; }
            set { intContact1ID = value; }
        }
        public string Contact1
        {
            get { return strContact1; }
            set { strContact1 = value; }
        }
        public int Contact1AddrID
        {
            get { return intContact1AddrID; }
            set { intContact1AddrID = value; }
        }
        public string Position1
        {
            get { return strPosition1; }
            set { strPosition1 = value; }
        }
        public int Contact2ID
        {
            get { return intContact2ID; }
            set { intContact2ID = value; }
        }
        public string Contact2
        {
            get { return strContact2; }
            set { strContact2 = value; }
        }
        public int Contact2AddrID
        {
            get { return intContact2AddrID; }
            set { intContact2AddrID = value; }
        }
        public string Position2
        {
            get { return strPosition2; }
            set { strPosition2 = value; }
        }
        public int CampaignID
        {
            get { return intCampaignID; }
            set { intCampaignID = value; }
        }
        public int OrgPartnerID
        {
            get { return intOrgPartnerID; }
            set { intOrgPartnerID = value; }
        }
        public DateTime StartDate
        {
            // Holds dtNull (year 1) when unset, and AddDateParameter turns that into NULL on save.
            get { return dtStartDate; }
            set { dtStartDate = value; }
        }
        public DateTime YearEnd
        {
            // Stored as a full date. The grid overloads that build their own table show only its
            // day and month.
            get { return dtYearEnd; }
            set { dtYearEnd = value; }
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
        public string VATCode
        {
            get { return strVATCode; }
            set { strVATCode = value; }
        }
        public double VATRate
        {
            // FetchData fills this from the VATRate master row, and the save methods copy it onto
            // the job row.
            get { return dblVATRate; }
            set { dblVATRate = value; }
        }
        public int CreditTermsID
        {
            get { return intCreditTermsID; }
            set { intCreditTermsID = value; }
        }
        public int SettlementDays
        {
            // Whole days; FetchData reads the column with int.Parse.
            get { return intSettlementDays; }
            set { intSettlementDays = value; }
        }
        public double SettlementDisc
        {
            get { return dblSettlementDisc; }
            set { dblSettlementDisc = value; }
        }
        public double AgreedChargeOutRate
        {
            // Sent as a Float parameter by InsertData and both UpdateData overloads.
            get { return dblAgreedChargeOutRate; }
            set { dblAgreedChargeOutRate = value; }
        }
        public int WIPDiscID
        {
            get { return intWIPDiscID; }
            set { intWIPDiscID = value; }
        }
        public double FeesLimit
        {
            get { return dblFeesLimit; }
            set { dblFeesLimit = value; }
        }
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
        public double FeesLastYear
        {
            // Saved only by UpdateLastYearFees.
            get { return dblFeesLastYear; }
            set { dblFeesLastYear = value; }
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
        public DateTime WIPProvDt
        {
            get { return dtWIPProvDt; }
            set { dtWIPProvDt = value; }
        }
        public double WIPLastYear
        {
            // Saved only by UpdateLastYearWIP.
            get { return dblWIPLastYear; }
            set { dblWIPLastYear = value; }
        }
        public int CostCentreID
        {
            get { return intCostCentreID; }
            set { intCostCentreID = value; }
        }
        public string CostCentreCode
        {
            get { return strCostCentreCode; }
            set { strCostCentreCode = value; }
        }
        public string CostCentreName
        {
            get { return strCostCentreName; }
            set { strCostCentreName = value; }
        }
        public int OfficeID
        {
            get { return intOfficeID; }
            set { intOfficeID = value; }
        }
        public int PartnerID
        {
            get { return intPartnerID; }
            set { intPartnerID = value; }
        }
        public int DeptID
        {
            get { return intDeptID; }
            set { intDeptID = value; }
        }
        public int ManagerID
        {
            get { return intManagerID; }
            set { intManagerID = value; }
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
        public string ServicesUsed
        {
            // Sent as NText under the @Services parameter, which fills the ServicesUsed column.
            get { return strServicesUsed; }
            set { strServicesUsed = value; }
        }
        public string ServicesUsedDesc
        {
            get { return strServicesUsedDesc; }
            set { strServicesUsedDesc = value; }
        }
        public int StatusID
        {
            // Status key; after FetchData its description is available as StatusDesc.
            get { return intStatusID; }
            set { intStatusID = value; }
        }
        public int SetByID
        {
            get { return intSetByID; }
            set { intSetByID = value; }
        }
        public DateTime DateSet
        {
            get { return dtDateSet; }
            set { dtDateSet = value; }
        }
        public string Password
        {
            // Loaded and saved as text through AddCharParameter, like the other text fields.
            get { return strPassword; }
            set { strPassword = value; }
        }
        public string Categories
        {
            get { return strCategories; }
            set { strCategories = value; }
        }
        public string CategoriesDesc
        {
            get { return strCategoriesDesc; }
            set { strCategoriesDesc = value; }
        }
        public int UserID
        {
            // Owner of the lock in SetLock and ReleaseLock, and the user written as CreatedBy and
            // LastChangedBy when saving.
            get { return intUserID; }
            set { intUserID = value; }
        }
        public DateTime CreatedOn
        {
            // Taken as given; when left at dtNull it is written as NULL.
            get { return dtCreatedOn; }
            set { dtCreatedOn = value; }
        }
        public DateTime LastChangedOn
        {
            // The update methods write this value as LastChangedOn, so the caller sets it before
            // saving.
            get { return dtLastChangedOn; }
            set { dtLastChangedOn = value; }
        }
        public string OrgPartnerName
        {
            get { return strOrgPartnerName; }
            set { strOrgPartnerName = value; }
        }
        public string PartnerName
        {
            get { return strPartnerName; }
            set { strPartnerName = value; }
        }
        public string ManagerName
        {
            get { return strManagerName; }
            set { strManagerName = value; }
        }
        public string Addr11
        {
            // FetchData fills this from the Address row on AddrID1; FetchJobDefaultData fills it
            // from the JobMandatory column of the same name.
            get { return strAddr11; }
            set { strAddr11 = value; }
        }
        public string Addr12
        {
            get { return strAddr12; }
            set { strAddr12 = value; }
        }
        public string Addr13
        {
            get { return strAddr13; }
            set { strAddr13 = value; }
        }
        public string Addr14
        {
            get { return strAddr14; }
            set { strAddr14 = value; }
        }
        public string Addr21
        {
            get { return strAddr21; }
            set { strAddr21 = value; }
        }
        public string Addr22
        {
            get { return strAddr22; }
            set { strAddr22 = value; }
        }
        public string Addr23
        {
            get { return strAddr23; }
            set { strAddr23 = value; }
        }
        public string Addr24
        {
            get { return strAddr24; }
            set { strAddr24 = value; }
        }
        public string Addr31
        {
            get { return strAddr31; }
            set { strAddr31 = value; }
        }
        public string Addr32
        {
            get { return strAddr32; }
            set { strAddr32 = value; }
        }
        public string Addr33
        {
            get { return strAddr33; }
            set { strAddr33 = value; }
        }
        public string Addr34
        {
            get { return strAddr34; }
            set { strAddr34 = value; }
        }
        public string City1
        {
            get { return strCity1; }
            set { strCity1 = value; }
        }
        public string County1
        {
            get { return strCounty1; }
            set { strCounty1 = value; }
        }
        public string PostCode1
        {
            get { return strPostCode1; }
            set { strPostCode1 = value; }
        }
        public string Country1
        {
            get { return strCountry1; }
            set { strCountry1 = value; }
        }
        public string City2
        {
            get { return strCity2; }
            set { strCity2 = value; }
        }
        public string County2
        {
            get { return strCounty2; }
            set { strCounty2 = value; }
        }
        public string PostCode2
        {
            get { return strPostCode2; }
            set { strPostCode2 = value; }
        }
        public string Country2
        {
            get { return strCountry2; }
            set { strCountry2 = value; }
        }
        public string City3
        {
            get { return strCity3; }
            set { strCity3 = value; }
        }
        public string County3
        {
            get { return strCounty3; }
            set { strCounty3 = value; }
        }
        public string PostCode3
        {
            get { return strPostCode3; }
            set { strPostCode3 = value; }
        }
        public string Country3
        {
            get { return strCountry3; }
            set { strCountry3 = value; }
        }
        public string Phone1
        {
            // FetchJobDefaultData fills only Phone1, Mobile1 and Email1 of each pair, because the
            // defaults hold one value of each.
            get { return strPhone1; }
            set { strPhone1 = value; }
        }
        public string Phone2
        {
            get { return strPhone2; }
            set { strPhone2 = value; }
        }
        public string Mobile1
        {
            get { return strMobile1; }
            set { strMobile1 = value; }
        }
        public string Mobile2
        {
            get { return strMobile2; }
            set { strMobile2 = value; }
        }
        public string Fax
        {
            get { return strFax; }
            set { strFax = value; }
        }
        public string Email1
        {
            get { return strEmail1; }
            set { strEmail1 = value; }
        }
        public string Email2
        {
            get { return strEmail2; }
            set { strEmail2 = value; }
        }
        public string Web
        {
            get { return strWeb; }
            set { strWeb = value; }
        }
        public string Other1
        {
            get { return strOther1; }
            set { strOther1 = value; }
        }
        public string Other2
        {
            get { return strOther2; }
            set { strOther2 = value; }
        }
        public string OfficeDesc
        {
            // Description from the Office join, filled by FetchData and by FetchJobDefaultData.
            get { return strOfficeDesc; }
            set { strOfficeDesc = value; }
        }
        public string DeptDesc
        {
            get { return strDeptDesc; }
            set { strDeptDesc = value; }
        }
        public string StatusDesc
        {
            get { return strStatusDesc; }
            set { strStatusDesc = value; }
        }
        // Error Message Property
        public string ErrorMsg
        {
            // Holds the last failure text. Some methods store only the exception message and
            // others the full ToString text with stack trace, so its length varies.
            get { return strErrMsg; }
            set { strErrMsg = value; }
        }

        //Connection Property
        public SqlConnection Connection
        {
            // Shared by every database method in the class. It must be set before any of them is
            // called.
            get { return sqlConn; }
            set { sqlConn = value; }
        }

        // Mandatory Properties
        public string JobTypeMandatory
        {
            // Filled from the CategoryIDMandatory column by FetchJobMandatoryData.
            get { return strJobTypeMandatory; }
            set { strJobTypeMandatory = value; }
        }
        public string CampaignMandatory
        {
            get { return strCampaignMandatory; }
            set { strCampaignMandatory = value; }
        }
        public string OrgPartnerMandatory
        {
            get { return strOrgPartnerMandatory; }
            set { strOrgPartnerMandatory = value; }
        }
        public string StartDateMandatory
        {
            get { return strStartDateMandatory; }
            set { strStartDateMandatory = value; }
        }
        public string NominalMandatory
        {
            get { return strNominalMandatory; }
            set { strNominalMandatory = value; }
        }
        public string VATMandatory
        {
            get { return strVATMandatory; }
            set { strVATMandatory = value; }
        }
        public string CreditTermsMandatory
        {
            get { return strCreditTermsMandatory; }
            set { strCreditTermsMandatory = value; }
        }
        public string SettlementDaysMandatory
        {
            get { return strSettlementDaysMandatory; }
            set { strSettlementDaysMandatory = value; }
        }
        public string SettlementDiscMandatory
        {
            get { return strSettlementDiscMandatory; }
            set { strSettlementDiscMandatory = value; }
        }
        public string WIPDiscMandatory
        {
            get { return strWIPDiscMandatory; }
            set { strWIPDiscMandatory = value; }
        }
        public string FeesLimitMandatory
        {
            get { return strFeesLimitMandatory; }
            set { strFeesLimitMandatory = value; }
        }
        public string FeesBudgetMandatory
        {
            get { return strFeesBudgetMandatory; }
            set { strFeesBudgetMandatory = value; }
        }
        public string FeesBudgetDtMandatory
        {
            get { return strFeesBudgetDtMandatory; }
            set { strFeesBudgetDtMandatory = value; }
        }
        public string FeesProvMandatory
        {
            get { return strFeesProvMandatory; }
            set { strFeesProvMandatory = value; }
        }
        public string FeesProvDtMandatory
        {
            get { return strFeesProvDtMandatory; }
            set { strFeesProvDtMandatory = value; }
        }
        public string WIPLimitMandatory
        {
            get { return strWIPLimitMandatory; }
            set { strWIPLimitMandatory = value; }
        }
        public string WIPBudgetMandatory
        {
            get { return strWIPBudgetMandatory; }
            set { strWIPBudgetMandatory = value; }
        }
        public string WIPBudgetDtMandatory
        {
            get { return strWIPBudgetDtMandatory; }
            set { strWIPBudgetDtMandatory = value; }
        }
        public string WIPProvMandatory
        {
            get { return strWIPProvMandatory; }
            set { strWIPProvMandatory = value; }
        }
        public string WIPProvDtMandatory
        {
            get { return strWIPProvDtMandatory; }
            set { strWIPProvDtMandatory = value; }
        }
        public string OfficeMandatory
        {
            // Filled from OfficeIDMandatory; the other HR flags are read from their own
            // ...IDMandatory columns in the same way.
            get { return strOfficeMandatory; }
            set { strOfficeMandatory = value; }
        }
        public string PartnerMandatory
        {
            get { return strPartnerMandatory; }
            set { strPartnerMandatory = value; }
        }
        public string DeptMandatory
        {
            get { return strDeptMandatory; }
            set { strDeptMandatory = value; }
        }
        public string ManagerMandatory
        {
            get { return strManagerMandatory; }
            set { strManagerMandatory = value; }
        }
        public string LeadStaffMandatory
        {
            get { return strLeadStaffMandatory; }
            set { strLeadStaffMandatory = value; }
        }
        public string Addr11Mandatory
        {
            get { return strAddr11Mandatory; }
            set { strAddr11Mandatory = value; }
        }
        public string Addr12Mandatory
        {
            get { return strAddr12Mandatory; }
            set { strAddr12Mandatory = value; }
        }
        public string Addr13Mandatory
        {
            get { return strAddr13Mandatory; }
            set { strAddr13Mandatory = value; }
        }
        public string Addr14Mandatory
        {
            get { return strAddr14Mandatory; }
            set { strAddr14Mandatory = value; }
        }
        public string City1Mandatory
        {
            get { return strCity1Mandatory; }
            set { strCity1Mandatory = value; }
        }
        public string County1Mandatory
        {
            get { return strCounty1Mandatory; }
            set { strCounty1Mandatory = value; }
        }
        public string Country1Mandatory
        {
            get { return strCountry1Mandatory; }
            set { strCountry1Mandatory = value; }
        }
        public string PostCode1Mandatory
        {
            get { return strPostCode1Mandatory; }
            set { strPostCode1Mandatory = value; }
        }
        public string Addr21Mandatory
        {
            get { return strAddr21Mandatory; }
            set { strAddr21Mandatory = value; }
        }
        public string Addr22Mandatory
        {
            get { return strAddr22Mandatory; }
            set { strAddr22Mandatory = value; }
        }
        public string Addr23Mandatory
        {
            get { return strAddr23Mandatory; }
            set { strAddr23Mandatory = value; }
        }
        public string Addr24Mandatory
        {
            get { return strAddr24Mandatory; }
            set { strAddr24Mandatory = value; }
        }
        public string City2Mandatory
        {
            get { return strCity2Mandatory; }
            set { strCity2Mandatory = value; }
        }
        public string County2Mandatory
        {
            get { return strCounty2Mandatory; }
            set { strCounty2Mandatory = value; }
        }
        public string Country2Mandatory
        {
            get { return strCountry2Mandatory; }
            set { strCountry2Mandatory = value; }
        }
        public string PostCode2Mandatory
        {
            get { return strPostCode2Mandatory; }
            set { strPostCode2Mandatory = value; }
        }
        public string Addr31Mandatory
        {
            get { return strAddr31Mandatory; }
            set { strAddr31Mandatory = value; }
        }
        public string Addr32Mandatory
        {
            get { return strAddr32Mandatory; }
            set { strAddr32Mandatory = value; }
        }
        public string Addr33Mandatory
        {
            get { return strAddr33Mandatory; }
            set { strAddr33Mandatory = value; }
        }
        public string Addr34Mandatory
        {
            get { return strAddr34Mandatory; }
            set { strAddr34Mandatory = value; }
        }
        public string City3Mandatory
        {
            get { return strCity3Mandatory; }
            set { strCity3Mandatory = value; }
        }
        public string County3Mandatory
        {
            get { return strCounty3Mandatory; }
            set { strCounty3Mandatory = value; }
        }
        public string Country3Mandatory
        {
            get { return strCountry3Mandatory; }
            set { strCountry3Mandatory = value; }
        }
        public string PostCode3Mandatory
        {
            get { return strPostCode3Mandatory; }
            set { strPostCode3Mandatory = value; }
        }
        public string PhoneMandatory
        {
            // One flag covers both phone fields, read from the single PhoneMandatory column.
            get { return strPhoneMandatory; }
            set { strPhoneMandatory = value; }
        }
        public string MobileMandatory
        {
            get { return strMobileMandatory; }
            set { strMobileMandatory = value; }
        }
        public string FaxMandatory
        {
            get { return strFaxMandatory; }
            set { strFaxMandatory = value; }
        }
        public string EmailMandatory
        {
            get { return strEmailMandatory; }
            set { strEmailMandatory = value; }
        }
        public string WebMandatory
        {
            get { return strWebMandatory; }
            set { strWebMandatory = value; }
        }
        public string SkypeId
        {
            // Loaded by FetchData from the SkypeId column.
            get { return strSkypeId; }
            set { strSkypeId = value; }
        }
       
            /// <summary>
            /// Takes the edit lock for this job (lock code "JB", keyed on ID and UserID). When the
            /// lock cannot be taken, ErrorMsg is the lock's own message followed by the job name,
            /// so the user can see which job is held.
            /// </summary>
            public bool SetLock()
        {
            // Any exception, whether from the name lookup or from the lock insert, is caught below
            // and reported as false.
            try
            {
                bool blnRet;

                // A fresh UserLock is built on each call and shares this object's connection; none
                // of its state is kept after the method returns.
                UserLock objLock = new UserLock();

                objLock.Connection = this.Connection;
                objLock.UserID = UserID;
                objLock.LockCode = "JB";
                // The lock is keyed on the job's ID, so ID must be set before calling.
                objLock.LockUNO = ID;

                string strJobName;
                // The name is read before the lock is inserted, so it is ready for the message if
                // the insert fails. GetJobName opens and closes sqlConn itself.
                strJobName= GetJobName(ID);

                // Insertlock reports success as true; on false its own ErrorMsg explains why.
                blnRet = objLock.Insertlock();

                if(blnRet==false)
                {
                    // For example, a lock message "Record in use " and a job named "Annual
                    // accounts" give "Record in use Job: Annual accounts".
                    ErrorMsg=objLock.ErrorMsg + "Job: " + strJobName;

                }

                return blnRet;
            }
            catch(Exception ex)
            {
                // ToString keeps the exception type and stack trace, not just the message.
                ErrorMsg = ex.ToString();

                return false;

            }
            
        }

        /// <summary>
        /// Releases the lock taken by SetLock. It must use the same "JB" code, ID and UserID, or
        /// the lock row will not match.
        /// </summary>
        public bool ReleaseLock()
        {
            try
            {
                // Built the same way as in SetLock, with a new UserLock on the shared connection.
                UserLock objLock = new UserLock();

                objLock.Connection = this.Connection;
                objLock.UserID = UserID;
                objLock.LockCode = "JB";
                objLock.LockUNO = ID;

                // The result of Releaselock is passed straight back; any message it sets stays on
                // the UserLock object and does not reach this job's ErrorMsg.
                return objLock.Releaselock();
            }
            catch(Exception ex)
            {

                // Only an exception thrown during the release reaches ErrorMsg here.
                ErrorMsg = ex.ToString();

                return false;

            }
           

        }

   

        /// <summary>
        /// Names of the columns the grid will show. FetchGridData(string, int) and
        /// FetchGridDataForOffice test it with IndexOf, which compares whole entries exactly, so
        /// "office" does not match "Office". The caller fills it before those calls; the other two
        /// grid overloads do not read it.
        /// </summary>
        public ArrayList arrColumns = new ArrayList();
        /// <summary>
        /// A new Job holds no connection; Connection must be assigned before any database method is
        /// called.
        /// </summary>
        public Job() 
        {
            // No transaction exists until a save or delete method starts one.
            objTransaction = null;
            // dtNull must be set before InitDatabaseFields runs, because that method copies it
            // into every date field. It is the only "no date" value the save helpers recognise.
            dtNull = new DateTime(1, 1, 1);
            InitDatabaseFields();
        }
        //Method to Add a Date Parameter
        private void AddDateParameter(SqlCommand objCmd, string strParameterName, DateTime dtValue)
        {
            // The parameter is added and then looked up by its name to set the value, so
            // strParameterName must be unique on the command.
            objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.DateTime));
            // Only a year above 1 is sent as a date. The unset marker dtNull (1 January of year
            // 1), which InitDatabaseFields puts in every date field, is written as DBNull, so an
            // unset date is stored as NULL rather than as a real date.
            objCmd.Parameters[strParameterName].Value = (dtValue.Year > 1) ? dtValue : System.Convert.DBNull;
        }
        //Method to Add a Char Parameter
        private void AddCharParameter(SqlCommand objCmd, string strParameterName, string strValue)
        {
         
                // strValue must not be null, because Trim is called on it. InitDatabaseFields sets
                // every text field to an empty string and the loaders assign reader text, so a
                // field is only null if a caller sets it to null.
                strValue.Trim();

                // Each call adds a new parameter, so the command must not already hold one with
                // this name.
                objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Char));
                // An empty string is sent as an empty value, not DBNull. Text columns written
                // through this helper are therefore never NULL, even when the property was never
                // set.
                objCmd.Parameters[strParameterName].Value = (strValue.Length > 0) ? strValue : "";
            
           
        }
        //Method to Add a Text Parameter
        private void AddNTextParameter(SqlCommand objCmd, string strParameterName, string strValue)
        {
            // Used for the long text fields: ServicesUsed, its description, Categories and
            // CategoriesDesc. As with AddCharParameter, the value must not be null.
            strValue.Trim();
            objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.NText));
            objCmd.Parameters[strParameterName].Value = (strValue.Length > 0) ? strValue : "";
        }
        //Method to Add a Integer Parameter
        private void AddIntParameter(SqlCommand objCmd, string strParameterName, int iValue)
        {
            // The int is sent as it is, so a 0 key is stored as 0 and not NULL. Link columns
            // therefore hold 0 when nothing is chosen, and the LEFT JOINs in the grid find no row
            // for them.
            objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Int));
            objCmd.Parameters[strParameterName].Value = iValue;
        }
                    
        //Method to Add a Double Parameter
        private void AddDblParameter(SqlCommand objCmd, string strParameterName, double dblValue)
        {
            // SqlDbType.Float carries a C# double without loss; 0 is stored as 0, not NULL.
            objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Float));
            objCmd.Parameters[strParameterName].Value = dblValue;
        }
        // Method to validate
        private bool ValidData()
        {

            // Only the job code is checked. Trim ignores surrounding spaces, so a code of "   "
            // also fails; for example, a blank code with Name "Payroll" gives "Job cannot be saved
            // with out Job Code - Payroll".
            if (Code.Trim() == "")
            {
                ErrorMsg = "Job cannot be saved with out Job Code - " + Name;
                return false;
            }
            else
                return true;
        }
        /// <summary>
        /// Reads the HideClosedJobs setting. It returns the text of the last row read, or "" when
        /// Settings has no row; callers compare the result with "Yes".
        /// </summary>
        private string GetHideClosedJobs()
        {
            // Stays "" when the query returns no row, and every caller treats "" the same as any
            // value other than "Yes".
            string strRet = "";
            // Reads every row of Settings; the loop below keeps the last one, so with one Settings
            // row the result is that row's value.
            string sSQL = "SELECT HideClosedJobs from Settings";
            SqlCommand objCommand = new SqlCommand(sSQL, sqlConn);
            // The shared connection is closed first so that Open below cannot fail on a connection
            // that is already open.
            if (objCommand.Connection.State != System.Data.ConnectionState.Closed)
            {
                objCommand.Connection.Close();
            }
            objCommand.Connection.Open();
            oReader = objCommand.ExecuteReader();
            while (oReader.Read())
            {
                // The empty catch leaves strRet as it was when this row's value cannot be read.
                try
                {
                    strRet = oReader["HideClosedJobs"].ToString();
                }
                catch
                {
                }
            }
            // The reader and then the connection are closed, leaving the shared connection closed
            // for the caller.
            oReader.Close();
            objCommand.Connection.Close();
            objCommand.Dispose();
            return strRet;
        }
        // This Method returns a data set to bind
        // it to the Job Grid
        public DataTable FetchGridData(string strAccess,int intFilterID)
        {
            // Shows the wait cursor while the query runs. It is reset before returning on both the
            // success and the error path.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            // The setting is read first because it decides both whether JobStatus is joined and
            // whether the closed-job condition goes into the WHERE clause.
            string strSetting= GetHideClosedJobs();

            // The adapter fills this table, so its column names are exactly the names and aliases
            // of the SELECT list built below, such as JobCode and JobDescription.
            DataTable dtGrid = new DataTable();
            string strSQL1 = "";
            string strJOIN = "";
            string strWhere = "";
            
            // The SELECT list is built in step with the join list. Each lookup table is joined
            // only when arrColumns asks for one of its columns, so a grid that shows fewer columns
            // needs fewer joins.
            strSQL1 = "SELECT J.ID, J.ClientID, J.CategoryID, J.Code as JobCode, J.Name as JobDescription, J.OtherRef, J.ScheduleID, ";
            // AddrID1 is always selected; the address text itself comes only from the optional
            // Address join.
            strSQL1 += "J.AddrID1,";
            // Every join is a LEFT JOIN, so a job whose lookup key is 0 or NULL still appears,
            // with NULL in the looked-up columns.
            strJOIN = "FROM Job J ";
            // JobOtherInfo is always joined, because any "Field..." column in arrColumns is read
            // from it further down.
            strJOIN += " Left Join JobOtherInfo JOI on J.ID = JOI.JobID ";
            // Either name brings in both fields, because Contact supplies the position and Name
            // supplies the contact's name, and the Name join goes through the Contact row.
            if (arrColumns.IndexOf("Contact1") >= 0 || arrColumns.IndexOf("Position1") >= 0)
            {
                strSQL1 += "NCON1.Name as Contact1, CON1.CPosition as Position1,";

                strJOIN += "Left Join Contact CON1 on J.Contact1ID = CON1.ID ";
                strJOIN += "Left Join Name NCON1 on CON1.NameID = NCON1.ID ";
            }
        
            // Same pair of joins for the second contact, under the aliases CON2 and NCON2 so they
            // do not clash with the first pair.
            if (arrColumns.IndexOf("Contact2") >= 0 || arrColumns.IndexOf("Position2") >= 0)
            {
                strSQL1 += "NCON2.Name as Contact2, CON2.CPosition as Position2, ";

                strJOIN += "Left Join Contact CON2 on J.Contact2ID = CON2.ID ";
                strJOIN += "Left Join Name NCON2 on CON2.NameID = NCON2.ID ";
            }
            // These key and date columns are always selected, whatever arrColumns holds.
            strSQL1 += "J.OrgPartnerID, J.StartDate, J.YearEnd, J.CampaignID, ";
            strSQL1 += "J.NominalID, J.VATID, J.CreditTermsID, J.CostCentreID,";
            // Code and name come from one CostCentre join, so either column name brings in both.
            if (arrColumns.IndexOf("CCCode") >= 0 || arrColumns.IndexOf("CCName") >= 0)
            {
                strSQL1 += "CS.Code as CCCode, CS.Description as CCName,";
                strJOIN +=  "Left Join CostCentre CS on J.CostCentreID = CS.ID ";
        
            }
            // Fixed block of the job's own money and date columns. The adapter copies them as
            // stored, so NULL values reach the grid as DBNull.
            strSQL1 += "J.SettlementDays, J.SettlementDisc,J.AgreedChargeOutRate, J.WIPDiscID, J.FeesLimit, J.FeesBudget, J.FeesBudgetDt, ";
            strSQL1 += "J.FeesProv, J.FeesProvDt, J.WIPLimit, J.WIPBudget, J.WIPBudgetDt, J.WIPProv, J.WIPProvDt,  ";
            strSQL1 += "J.OfficeID, J.PartnerID, J.DeptID, J.ManagerID, J.LeadStaffID, J.ServicesUsed, J.ServicesUsedDesc, J.StatusID,  ";
            // Each fragment ends with a comma. The list is closed by the fixed J.CategoriesDesc at
            // the end, which has no trailing comma, so optional fragments can be inserted in any
            // order.
            strSQL1 += "J.SetByID, J.DateSet,  J.Password, J.WIPBalance, J.FeesBalance, ";
         

            // CategoryType is the JobCategory description; the job's own CategoryID stays in the
            // fixed list above.
            if (arrColumns.IndexOf("CategoryType") >= 0)
            {
                
                strSQL1 += "JC.Description as CategoryType, ";
                strJOIN += "Left Join JobCategory JC on J.CategoryID = JC.ID ";
              
            }
           

            // ScheduleDesc is the WorkSchedule description for J.ScheduleID.
            if (arrColumns.IndexOf("ScheduleDesc") >= 0)
            {
                strSQL1 += "JS.Description as ScheduleDesc, ";
                strJOIN += "Left Join WorkSchedule JS on J.ScheduleID = JS.ID ";
               
            }
           

            // Any one of these five names brings in the whole Address join and all five output
            // columns. The Address value joins the first three lines with single spaces, and under
            // SQL Server's usual setting a NULL line makes the whole value NULL.
            if (arrColumns.IndexOf("Address") >=0 || arrColumns.IndexOf("City1") >= 0 || arrColumns.IndexOf("County1") >= 0 || arrColumns.IndexOf("PostCode1") >= 0|| arrColumns.IndexOf("Country1") >= 0)
            {
                strSQL1 += "A.Addr11 + ' ' + A.Addr12 + ' ' + A.Addr13 as Address, A.City1, ";
                strSQL1 += "A.County1, A.PostCode1, A.Country1, ";
                strJOIN += "Left Join Address A on J.AddrID1 = A.ID ";
              
            }


            // Contact numbers and web details come straight from the job row and are always
            // selected.
            strSQL1 += "J.Phone1, J.Phone2, J.Mobile1, J.Mobile2, J.Fax, ";
            strSQL1 += "J.Email1,";
            strSQL1 += "J.Web, J.Other1, J.Other2,";
           

            // Campaign names come from the CampName column of Campaign.
            if (arrColumns.IndexOf("CampaignName") >= 0)
            {
                strSQL1 += "CA.CampName as CampaignName,";

                strJOIN += "Left Join Campaign CA on J.CampaignID = CA.ID ";
             
            }
           

            // Staff is joined once per role under its own alias (OP, SP, SM, LS and SS), so
            // several staff names can appear on one row without clashing.
            if (arrColumns.IndexOf("OrgPartner") >= 0)
            {
                strSQL1 += "OP.Name as OrgPartner,  ";

                 strJOIN += "Left Join Staff OP on J.OrgPartnerID = OP.ID ";
          
            }
           

            // NominalCode is the code of the NominalAnalysis row for J.NominalID.
            if (arrColumns.IndexOf("NominalCode") >= 0)
            {
                strSQL1 += "NA.Code as NominalCode,";
                
                strJOIN += "Left Join NominalAnalysis NA on J.NominalID = NA.ID ";
          
            }
            

            // Code and rate come from the VATRate master table for J.VATID, so either name brings
            // in both.
            if (arrColumns.IndexOf("VATCode") >= 0 || arrColumns.IndexOf("VATRate") >= 0)
            {
                strSQL1 += "VR.Code as VATCode, VR.Rate as VATRate, ";
                
                strJOIN += "Left Join VATRate VR on J.VATID = VR.ID ";
               
            }
          

            // CreditTerms is the description of the job's CreditTerms row.
            if (arrColumns.IndexOf("CreditTerms") >= 0)
            {
                strSQL1 += "CT.Description as CreditTerms,  ";
               
                strJOIN += "Left Join CreditTerms CT on J.CreditTermsID = CT.ID ";
          
            }
            

            // WIPDisc shows the Discount value of the WIPDiscount row.
            if (arrColumns.IndexOf("WIPDisc") >= 0)
            {
                strSQL1 += "WD.Discount as WIPDisc, ";
                
                strJOIN += "Left Join WIPDiscount WD on J.WIPDiscID = WD.ID ";
           
            }
            
            // Office is optional here; FetchGridDataForOffice adds it unconditionally instead.
            if (arrColumns.IndexOf("Office") >= 0)
            {
                strSQL1 += "O.Description as Office, ";

                strJOIN += "Left Join Office O on J.OfficeID = O.ID ";
            
            }
            

            if (arrColumns.IndexOf("Partner") >= 0)
            {
                strSQL1 += "SP.Name as Partner,";

                strJOIN += "Left Join Staff SP on J.PartnerID = SP.ID ";
       
            }
           

            // Department is the description of the row for J.DeptID.
            if (arrColumns.IndexOf("Department") >= 0)
            {
                strSQL1 += "D.Description as Department,  ";
                
                strJOIN += "Left Join Department D on J.DeptID = D.ID ";
           
            }
         

            if (arrColumns.IndexOf("Manager") >= 0)
            {
                strSQL1 += "SM.Name as Manager,";
                
                strJOIN += "Left Join Staff SM on J.ManagerID = SM.ID ";
         
            }
         

            if (arrColumns.IndexOf("LeadStaff") >= 0)
            {
                strSQL1 += "LS.Name as LeadStaff,";
               
                strJOIN += "Left Join Staff LS on J.LeadStaffID = LS.ID ";
           
            }
           

            // JobStatus is also joined when HideClosedJobs is "Yes", because the closed-job filter
            // in the WHERE clause refers to JBS.Description even when the status column is not
            // shown.
            if (arrColumns.IndexOf("JobStatus") >= 0 || strSetting=="Yes")
            {
                strSQL1 += "JBS.Description as JobStatus,";
               
                strJOIN += "Left Join JobStatus JBS on J.StatusID = JBS.ID ";
            
            }
          

            // SetBy is the name of the staff member recorded in J.SetByID.
            if (arrColumns.IndexOf("SetBy") >= 0)
            {
                strSQL1 += "SS.Name as SetBy,";
               
                strJOIN += "Left Join Staff SS on J.SetByID = SS.ID ";
        
            }
           
            // The client code comes from Client and the client name from that client's Name row,
            // so both joins are added together.
            if (arrColumns.IndexOf("ClientCode") >= 0 || arrColumns.IndexOf("ClientName") >= 0)
            {
                strSQL1 += "CL.Code as ClientCode, NameCL.Name as ClientName, ";
                
                strJOIN += "Left Join Client CL on J.ClientID = CL.ID ";
                strJOIN += "Left Join Name NameCL on CL.NameID = NameCL.ID ";

                
            }

            // QuoteBalance is selected for every job, whether or not the grid shows it.
            strSQL1 += " J.QuoteBalance, ";
            strSQL1 += "J.CategoriesDesc ";

            // Holds one qualified JOI column name at a time.
            string strField="";
       


            // Every arrColumns entry containing "Field" is added as a JOI column under its own
            // name. For example, "Field3" becomes ",JOI.Field3". Each one comes after
            // CategoriesDesc, so it needs a leading comma.
            for (int h = 0;h<arrColumns.Count;h++)
            {
                // Entries are trimmed before the test, so " Field1 " also qualifies and is written
                // as JOI.Field1. A name that is not a JobOtherInfo column makes the query fail,
                // and the error reaches ErrorMsg with an empty table returned.
                string strLookUp = arrColumns[h].ToString().Trim();
                // IndexOf finds "Field" anywhere in the entry and is case-sensitive, so
                // "UserField2" qualifies and "field2" does not.
                if(strLookUp.IndexOf("Field")>=0)
                {
                    strField = "JOI." + arrColumns[h].ToString().Trim();

                    strSQL1 = strSQL1 + "," + strField + " ";
                }
            }
            
            // With a client set, the WHERE clause always starts with the client, and the access
            // filter and the closed filter are appended with AND.
            if (ClientID > 0)
            {
                // With ClientID 25 the clause starts as " WHERE J.ClientID = @ClientID", and every
                // later condition is appended with AND.
                strWhere = " WHERE J.ClientID = @ClientID";
                // For example, ClientID 25, access "Managerwise" and filter 8 give " WHERE
                // J.ClientID = @ClientID AND J.ManagerID = @FilterID ".
                if (intFilterID > 0)
                {
                    // The strAccess value picks which staff link restricts the rows. Deptwise and
                    // Officewise go through the staff member's own DeptID or OfficeID. Any other
                    // value adds no filter, even when intFilterID is above 0.
                    if (strAccess == "Staffwise")
                        strWhere += " AND J.LeadStaffID = @FilterID ";
                    else if (strAccess == "Managerwise")
                        strWhere += " AND J.ManagerID = @FilterID ";
                    else if (strAccess == "Deptwise")
                        strWhere += " AND J.DeptID = (SELECT DEPTID FROM STAFF WHERE ID = @FilterID) ";
                    else if (strAccess == "Partnerwise")
                        strWhere += " AND J.PartnerID = @FilterID ";
                    else if (strAccess == "Officewise")
                        strWhere += " AND J.OfficeID = (SELECT OFFICEID FROM STAFF WHERE ID = @FilterID) ";
                }

                // The IS NULL branch keeps jobs with no status row, because NULL <> 'Closed' is
                // not true in SQL and would otherwise drop them.
                if(strSetting=="Yes")
                    strWhere += " AND (JBS.Description <> 'Closed' OR JBS.Description IS NULL)";

            }
            else
            {
                // Without a client, the access filter must open the WHERE clause itself, so these
                // branches assign the string instead of appending to it. Under any other access
                // value the closed filter opens it.
                if (intFilterID >0)
                {
                    // For example, no client, access "Deptwise" and filter 7 give " WHERE J.DeptID
                    // = (SELECT DEPTID FROM STAFF WHERE ID = @FilterID) ": the subquery returns
                    // the department of staff 7, and jobs in that department are listed.
                    if (strAccess == "Staffwise")
                        strWhere = " WHERE J.LeadStaffID = @FilterID ";
                    else if (strAccess == "Managerwise")
                        strWhere = " WHERE J.ManagerID = @FilterID ";
                    else if (strAccess == "Deptwise")
                        strWhere = " WHERE J.DeptID = (SELECT DEPTID FROM STAFF WHERE ID = @FilterID) ";
                    else if (strAccess == "Partnerwise")
                        strWhere = " WHERE J.PartnerID = @FilterID ";
                    else if (strAccess == "Officewise")
                        strWhere = " WHERE J.OfficeID = (SELECT OFFICEID FROM STAFF WHERE ID = @FilterID) ";
                    // When strAccess matched none of the names, strWhere is still "" here, so the
                    // closed filter must open the clause with WHERE; otherwise it is joined with
                    // AND.
                    if(strSetting=="Yes")
                        strWhere += (strWhere == "" ? " WHERE" : " AND") + " (JBS.Description <> 'Closed' OR JBS.Description IS NULL)";

                }
                else
                {
                    // No client and no filter: the only possible condition is the closed-job one.
                    if (strSetting == "Yes")
                        strWhere=" WHERE (JBS.Description <> 'Closed' OR JBS.Description IS NULL)";
                }
            }
            // The three parts join directly, because strSQL1 ends with a space and strJOIN starts
            // with "FROM". The full text stays in the strSQL field after the call.
            strSQL = strSQL1 + strJOIN + strWhere;
            // Rows come back ordered by job code.
            strSQL += " Order By J.CODE";

         
            try
            {
                SqlDataAdapter objAdapter = new SqlDataAdapter();
                // The adapter opens and closes the connection itself during Fill. Closing it first
                // gives Fill a known closed state to start from.
                if (sqlConn.State != System.Data.ConnectionState.Closed)
                    sqlConn.Close();
                // The SQL text is final at this point; only the parameters below are added to it.
                objAdapter.SelectCommand = new SqlCommand(strSQL, sqlConn);
                // Parameters are added under the same conditions that put them into the SQL text,
                // so each placeholder has exactly one value.
                if (ClientID > 0)
                {
                    objAdapter.SelectCommand.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
                    objAdapter.SelectCommand.Parameters["@ClientID"].Value = ClientID;
                }
                if (intFilterID > 0)
                {
                    // @FilterID is added whenever the filter is above 0, including when strAccess
                    // matched no branch and the text never refers to it.
                    objAdapter.SelectCommand.Parameters.Add(new SqlParameter("@FilterID", SqlDbType.Int));
                    objAdapter.SelectCommand.Parameters["@FilterID"].Value = intFilterID;
                }
                // Allows up to 300 seconds, because the grid query can join many lookup tables
                // over every job.
                objAdapter.SelectCommand.CommandTimeout = 300;
                // On success dtGrid holds one row per matching job, with columns named as in the
                // SELECT list.
                objAdapter.Fill(dtGrid);
            }
            catch (Exception e)
            {
                // On failure only the message is kept, and the empty or partly filled table is
                // still returned. Callers must check ErrorMsg.
                ErrorMsg = e.Message;
            }
           

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            return dtGrid;
        }

        // This Method returns a data set to bind
        // it to the Job Grid
        public DataTable FetchGridDataForOffice(string strAccess, int intFilterID,string strOffice)
        {
            // Builds the same query as FetchGridData(string, int) but always joins Office and
            // keeps only jobs whose office description equals strOffice. Its column and join lists
            // repeat those of that method line for line.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            // Read before any SQL is built, for the same reasons as in FetchGridData.
            string strSetting = GetHideClosedJobs();

            DataTable dtGrid = new DataTable();
            string strSQL1 = "";
            string strJOIN = "";
            string strWhere = "";

            strSQL1 = "SELECT J.ID, J.ClientID, J.CategoryID, J.Code as JobCode, J.Name as JobDescription, J.OtherRef, J.ScheduleID, ";
            strSQL1 += "J.AddrID1,";
            strJOIN = "FROM Job J ";
            // JobOtherInfo is joined for the Field columns in the same way as in FetchGridData.
            strJOIN += " Left Join JobOtherInfo JOI on J.ID = JOI.JobID ";
            if (arrColumns.IndexOf("Contact1") >= 0 || arrColumns.IndexOf("Position1") >= 0)
            {
                strSQL1 += "NCON1.Name as Contact1, CON1.CPosition as Position1,";

                strJOIN += "Left Join Contact CON1 on J.Contact1ID = CON1.ID ";
                strJOIN += "Left Join Name NCON1 on CON1.NameID = NCON1.ID ";
            }

            if (arrColumns.IndexOf("Contact2") >= 0 || arrColumns.IndexOf("Position2") >= 0)
            {
                strSQL1 += "NCON2.Name as Contact2, CON2.CPosition as Position2, ";

                strJOIN += "Left Join Contact CON2 on J.Contact2ID = CON2.ID ";
                strJOIN += "Left Join Name NCON2 on CON2.NameID = NCON2.ID ";
            }
            strSQL1 += "J.OrgPartnerID, J.StartDate, J.YearEnd, J.CampaignID, ";
            strSQL1 += "J.NominalID, J.VATID, J.CreditTermsID, J.CostCentreID,";
            if (arrColumns.IndexOf("CCCode") >= 0 || arrColumns.IndexOf("CCName") >= 0)
            {
                strSQL1 += "CS.Code as CCCode, CS.Description as CCName,";
                strJOIN += "Left Join CostCentre CS on J.CostCentreID = CS.ID ";

            }
            strSQL1 += "J.SettlementDays, J.SettlementDisc,J.AgreedChargeOutRate, J.WIPDiscID, J.FeesLimit, J.FeesBudget, J.FeesBudgetDt, ";
            strSQL1 += "J.FeesProv, J.FeesProvDt, J.WIPLimit, J.WIPBudget, J.WIPBudgetDt, J.WIPProv, J.WIPProvDt,  ";
            strSQL1 += "J.OfficeID, J.PartnerID, J.DeptID, J.ManagerID, J.LeadStaffID, J.ServicesUsed, J.ServicesUsedDesc, J.StatusID,  ";
            strSQL1 += "J.SetByID, J.DateSet,  J.Password, J.WIPBalance, J.FeesBalance, ";


            if (arrColumns.IndexOf("CategoryType") >= 0)
            {

                strSQL1 += "JC.Description as CategoryType, ";
                strJOIN += "Left Join JobCategory JC on J.CategoryID = JC.ID ";

            }


            if (arrColumns.IndexOf("ScheduleDesc") >= 0)
            {
                strSQL1 += "JS.Description as ScheduleDesc, ";
                strJOIN += "Left Join WorkSchedule JS on J.ScheduleID = JS.ID ";

            }


            if (arrColumns.IndexOf("Address") >= 0 || arrColumns.IndexOf("City1") >= 0 || arrColumns.IndexOf("County1") >= 0 || arrColumns.IndexOf("PostCode1") >= 0 || arrColumns.IndexOf("Country1") >= 0)
            {
                strSQL1 += "A.Addr11 + ' ' + A.Addr12 + ' ' + A.Addr13 as Address, A.City1, ";
                strSQL1 += "A.County1, A.PostCode1, A.Country1, ";
                strJOIN += "Left Join Address A on J.AddrID1 = A.ID ";

            }


            strSQL1 += "J.Phone1, J.Phone2, J.Mobile1, J.Mobile2, J.Fax, ";
            strSQL1 += "J.Email1,";
            strSQL1 += "J.Web, J.Other1, J.Other2,";


            if (arrColumns.IndexOf("CampaignName") >= 0)
            {
                strSQL1 += "CA.CampName as CampaignName,";

                strJOIN += "Left Join Campaign CA on J.CampaignID = CA.ID ";

            }


            if (arrColumns.IndexOf("OrgPartner") >= 0)
            {
                strSQL1 += "OP.Name as OrgPartner,  ";

                strJOIN += "Left Join Staff OP on J.OrgPartnerID = OP.ID ";

            }


            if (arrColumns.IndexOf("NominalCode") >= 0)
            {
                strSQL1 += "NA.Code as NominalCode,";

                strJOIN += "Left Join NominalAnalysis NA on J.NominalID = NA.ID ";

            }


            if (arrColumns.IndexOf("VATCode") >= 0 || arrColumns.IndexOf("VATRate") >= 0)
            {
                strSQL1 += "VR.Code as VATCode, VR.Rate as VATRate, ";

                strJOIN += "Left Join VATRate VR on J.VATID = VR.ID ";

            }


            if (arrColumns.IndexOf("CreditTerms") >= 0)
            {
                strSQL1 += "CT.Description as CreditTerms,  ";

                strJOIN += "Left Join CreditTerms CT on J.CreditTermsID = CT.ID ";

            }


            if (arrColumns.IndexOf("WIPDisc") >= 0)
            {
                strSQL1 += "WD.Discount as WIPDisc, ";

                strJOIN += "Left Join WIPDiscount WD on J.WIPDiscID = WD.ID ";

            }

                // Added unconditionally, because the office filter at the end of the WHERE clause
                // refers to O.Description.
                strSQL1 += "O.Description as Office, ";

                strJOIN += "Left Join Office O on J.OfficeID = O.ID ";


            if (arrColumns.IndexOf("Partner") >= 0)
            {
                strSQL1 += "SP.Name as Partner,";

                strJOIN += "Left Join Staff SP on J.PartnerID = SP.ID ";

            }


            if (arrColumns.IndexOf("Department") >= 0)
            {
                strSQL1 += "D.Description as Department,  ";

                strJOIN += "Left Join Department D on J.DeptID = D.ID ";

            }


            if (arrColumns.IndexOf("Manager") >= 0)
            {
                strSQL1 += "SM.Name as Manager,";

                strJOIN += "Left Join Staff SM on J.ManagerID = SM.ID ";

            }


            if (arrColumns.IndexOf("LeadStaff") >= 0)
            {
                strSQL1 += "LS.Name as LeadStaff,";

                strJOIN += "Left Join Staff LS on J.LeadStaffID = LS.ID ";

            }


            // As in FetchGridData, the setting forces the JobStatus join that the closed filter
            // needs.
            if (arrColumns.IndexOf("JobStatus") >= 0 || strSetting == "Yes")
            {
                strSQL1 += "JBS.Description as JobStatus,";

                strJOIN += "Left Join JobStatus JBS on J.StatusID = JBS.ID ";

            }


            if (arrColumns.IndexOf("SetBy") >= 0)
            {
                strSQL1 += "SS.Name as SetBy,";

                strJOIN += "Left Join Staff SS on J.SetByID = SS.ID ";

            }

            if (arrColumns.IndexOf("ClientCode") >= 0 || arrColumns.IndexOf("ClientName") >= 0)
            {
                strSQL1 += "CL.Code as ClientCode, NameCL.Name as ClientName, ";

                strJOIN += "Left Join Client CL on J.ClientID = CL.ID ";
                strJOIN += "Left Join Name NameCL on CL.NameID = NameCL.ID ";


            }

            strSQL1 += " J.QuoteBalance, ";
            strSQL1 += "J.CategoriesDesc ";

            string strField = "";



            // Same Field loop as in FetchGridData, appending each JOI column with a leading comma.
            for (int h = 0; h < arrColumns.Count; h++  )
            {
                string strLookUp = arrColumns[h].ToString().Trim();
                if (strLookUp.IndexOf("Field") >= 0)
                {
                    strField = "JOI." + arrColumns[h].ToString().Trim();

                    strSQL1 = strSQL1 + "," + strField + " ";
                }
            }

            // The client, access and closed conditions are built exactly as in FetchGridData; the
            // office condition is added after them.
            if (ClientID > 0)
            {
                strWhere = " WHERE J.ClientID = @ClientID";
                if (intFilterID > 0)
                {
                    if (strAccess == "Staffwise")
                        strWhere += " AND J.LeadStaffID = @FilterID ";
                    else if (strAccess == "Managerwise")
                        strWhere += " AND J.ManagerID = @FilterID ";
                    else if (strAccess == "Deptwise")
                        strWhere += " AND J.DeptID = (SELECT DEPTID FROM STAFF WHERE ID = @FilterID) ";
                    else if (strAccess == "Partnerwise")
                        strWhere += " AND J.PartnerID = @FilterID ";
                    else if (strAccess == "Officewise")
                        strWhere += " AND J.OfficeID = (SELECT OFFICEID FROM STAFF WHERE ID = @FilterID) ";
                }

                if (strSetting == "Yes")
                    strWhere += " AND (JBS.Description <> 'Closed' OR JBS.Description IS NULL)";

            }
            else
            {
                // If strAccess names no known filter, strWhere stays empty here, and either the
                // closed filter or the office condition below opens the clause.
                if (intFilterID > 0)
                {
                    if (strAccess == "Staffwise")
                        strWhere = " WHERE J.LeadStaffID = @FilterID ";
                    else if (strAccess == "Managerwise")
                        strWhere = " WHERE J.ManagerID = @FilterID ";
                    else if (strAccess == "Deptwise")
                        strWhere = " WHERE J.DeptID = (SELECT DEPTID FROM STAFF WHERE ID = @FilterID) ";
                    else if (strAccess == "Partnerwise")
                        strWhere = " WHERE J.PartnerID = @FilterID ";
                    else if (strAccess == "Officewise")
                        strWhere = " WHERE J.OfficeID = (SELECT OFFICEID FROM STAFF WHERE ID = @FilterID) ";
                    if (strSetting == "Yes")
                        strWhere += (strWhere == "" ? " WHERE" : " AND") + " (JBS.Description <> 'Closed' OR JBS.Description IS NULL)";

                }
                else
                {
                    if (strSetting == "Yes")
                        strWhere = " WHERE (JBS.Description <> 'Closed' OR JBS.Description IS NULL)";
                }
            }
            // The office condition either opens the WHERE clause or is ANDed onto it, depending on
            // whether any earlier filter was written.
            if (strWhere.Length == 0)
                strWhere += " Where O.Description=@Office ";
            else
                strWhere += " and O.Description=@Office ";
            // For example, no client, filter 0, setting "No" and office "North" give a WHERE
            // clause of only " Where O.Description=@Office ". Jobs with no office never match,
            // because a NULL description is never equal to @Office.
            strSQL = strSQL1 + strJOIN + strWhere;
            strSQL += " Order By J.CODE";


            try
            {
                SqlDataAdapter objAdapter = new SqlDataAdapter();
                if (sqlConn.State != System.Data.ConnectionState.Closed)
                    sqlConn.Close();
                // The command is built on the closed connection; Fill opens it.
                objAdapter.SelectCommand = new SqlCommand(strSQL, sqlConn);
                // @Office is always supplied, because the office condition is always present in
                // this overload.
                objAdapter.SelectCommand.Parameters.Add(new SqlParameter("@Office", SqlDbType.VarChar));
                // The description is compared as text, so strOffice must be the office's
                // description and not its key.
                objAdapter.SelectCommand.Parameters["@Office"].Value = strOffice;
                if (ClientID > 0)
                {
                    objAdapter.SelectCommand.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
                    objAdapter.SelectCommand.Parameters["@ClientID"].Value = ClientID;
                }
                if (intFilterID > 0)
                {
                    objAdapter.SelectCommand.Parameters.Add(new SqlParameter("@FilterID", SqlDbType.Int));
                    objAdapter.SelectCommand.Parameters["@FilterID"].Value = intFilterID;
                }
                // Same 300-second limit as FetchGridData.
                objAdapter.SelectCommand.CommandTimeout = 300;
                objAdapter.Fill(dtGrid);
            }
            catch (Exception e)
            {
                ErrorMsg = e.Message;
            }


            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            return dtGrid;
        }
        // This Method returns a data set to bind
        // it to the Job Grid
        public DataTable FetchGridData(string strAccess, int intFilterID,string strArchitect)
        {
            // Unlike the two methods above, this overload joins every lookup table, defines its
            // own DataTable columns and converts money, day and date values row by row. It does
            // not read arrColumns, and the ClientID property does not narrow the rows; only the
            // access filter and the closed-job setting do.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            // This Data Table contains all the Jobs details
            DataTable dtGrid = new DataTable();
            // These row values are reassigned on every row, by a try or by its catch, so nothing
            // carries over from the previous row.
            int iSettlementDays = 0;
            string strStartDate = null;
            string strYearEnd = null;
            string strFeesBudgetDt = null;
            string strFeesProvDt = null;
            string strWIPBudgetDt = null;
            string strWIPProvDt = null;
            string strDateSet = null;
            // Every lookup table is joined here, so the column names read below (CategoryDesc,
            // OfficeDesc, JobStatusDesc and so on) must stay in step with this alias list.
            strSQL = "SELECT J.ID, J.ClientID, J.CategoryID, J.Code, J.Name, J.OtherRef, J.ScheduleID, J.AddrID1, NCON1.Name as Contact1, CON1.CPosition as Position1, NCON2.Name as Contact2, CON2.CPosition as Position2, J.OrgPartnerID, J.StartDate, J.YearEnd, J.CampaignID, J.NominalID, J.VATID, J.CreditTermsID, J.CostCentreID, CS.Code as CostCentreCode, CS.Description as CostCentreName, J.SettlementDays, J.SettlementDisc,J.AgreedChargeOutRate, J.WIPDiscID, J.FeesLimit, J.FeesBudget, J.FeesBudgetDt, J.FeesProv, J.FeesProvDt, J.WIPLimit, J.WIPBudget, J.WIPBudgetDt, J.WIPProv, J.WIPProvDt,  J.OfficeID, J.PartnerID, J.DeptID, J.ManagerID, J.LeadStaffID, J.ServicesUsed, J.ServicesUsedDesc, J.StatusID,  J.SetByID, J.DateSet,  J.Password, J.WIPBalance, J.FeesBalance, JC.Description as CategoryDesc, JS.Description as ScheduleDesc, A.Addr11 + ' ' + A.Addr12 + ' ' + A.Addr13 as Addr1, A.City1, A.County1, A.PostCode1, A.Country1, J.Phone1, J.Phone2, J.Mobile1, J.Mobile2,  J.Fax, J.Email1, J.Email2, J.Web, J.Other1, J.Other2, CA.CampName as CampaignName, OP.Name as OrgPartnerName,  NA.Code as NominalCode, VR.Code as VATCode, VR.Rate as VATRate, CT.Description as CreditTerms,  WD.Discount as WIPDisc, O.Description as OfficeDesc, SP.Name as PartnerName, D.Description as DeptDesc,  SM.Name as ManagerName, LS.Name as LeadStaffName,  JBS.Description as JobStatusDesc, SS.Name as SetByName, J.CategoriesDesc,J.QuoteBalance FROM Job J Left Join Contact CON1 on J.Contact1ID = CON1.ID Left Join Name NCON1 on CON1.NameID = NCON1.ID Left Join Contact CON2 on J.Contact2ID = CON2.ID Left Join Name NCON2 on CON2.NameID = NCON2.ID Left Join JobCategory JC on J.CategoryID = JC.ID Left Join WorkSchedule JS on J.ScheduleID = JS.ID Left Join Address A on J.AddrID1 = A.ID Left Join Campaign CA on J.CampaignID = CA.ID Left Join Staff OP on J.OrgPartnerID = OP.ID Left Join NominalAnalysis NA on J.NominalID = NA.ID Left Join VATRate VR on J.VATID = VR.ID Left Join CreditTerms CT on J.CreditTermsID = CT.ID Left Join WIPDiscount WD on J.WIPDiscID = WD.ID Left Join CostCentre CS on J.CostCentreID = CS.ID Left Join Office O on J.OfficeID = O.ID Left Join Staff SP on J.PartnerID = SP.ID Left Join Department D on J.DeptID = D.ID Left Join Staff SM on J.ManagerID = SM.ID Left Join Staff LS on J.LeadStaffID = LS.ID Left Join JobStatus JBS on J.StatusID = JBS.ID Left Join Staff SS on J.SetByID = SS.ID WHERE 1 = 1 ";
            // The base text ends with WHERE 1 = 1, so each condition can be appended with AND
            // without tracking whether a WHERE already exists.
            if (intFilterID > 0)
            {
                if (strAccess == "Staffwise")
                    strSQL += " AND J.LeadStaffID = @FilterID ";
                else if (strAccess == "Managerwise")
                    strSQL += " AND J.ManagerID = @FilterID ";
                else if (strAccess == "Deptwise")
                    strSQL += " AND J.DeptID = (SELECT DEPTID FROM STAFF WHERE ID = @FilterID) ";
                else if (strAccess == "Partnerwise")
                    strSQL += " AND J.PartnerID = @FilterID ";
                else if (strAccess == "Officewise")
                    strSQL += " AND J.OfficeID = (SELECT OFFICEID FROM STAFF WHERE ID = @FilterID) ";
            }
            // GetHideClosedJobs opens and closes the shared connection on its own; it runs before
            // the command below is created.
            if(GetHideClosedJobs()=="Yes")
                strSQL += " AND (JBS.Description <> 'Closed' OR JBS.Description IS NULL)";
            strSQL += " Order By J.CODE";
            try
            {
                // The command goes into the shared objCommand field, which the catch below also
                // uses.
                objCommand = new SqlCommand(strSQL, sqlConn);
                if (objCommand.Connection.State != System.Data.ConnectionState.Closed)
                {
                    objCommand.Connection.Close();
                }

                // @ClientID is always added, even though the text built here does not refer to it.
                // An unused parameter does not cause an error.
                objCommand.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
                objCommand.Parameters["@ClientID"].Value = ClientID;
                if (intFilterID > 0)
                {
                    objCommand.Parameters.Add(new SqlParameter("@FilterID", SqlDbType.Int));
                    objCommand.Parameters["@FilterID"].Value = intFilterID;
                }

                // The connection is opened only after the parameters are in place.
                objCommand.Connection.Open();
                // The reader stays open while the table is built and every row is read.
                oReader = objCommand.ExecuteReader();

                // Each row below is added by position, so the order of these columns must match
                // the order of the values in Rows.Add exactly.
                dtGrid.Columns.Add("ID", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("ClientID", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("CategoryID", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("AddrID", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("JobCode", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("JobDescription", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("CategoryType", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("Office", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("Partner", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("Department", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("Manager", System.Type.GetType("System.String"));
                // Money columns are typed Double so the grid sorts them as numbers; ConvertString
                // supplies 0 wherever the database has NULL.
                dtGrid.Columns.Add("WIPBalance", System.Type.GetType("System.Double"));
                dtGrid.Columns.Add("FeesBalance", System.Type.GetType("System.Double"));
                dtGrid.Columns.Add("CCCode", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("CCName", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("ScheduleDesc", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("Address", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("City1", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("County1", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("Phone1", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("Contact1", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("OtherRef", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("PostCode1", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("Country1", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("Phone2", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("Mobile1", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("Mobile2", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("Fax", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("Email1", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("Email2", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("Web", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("Other1", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("Other2", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("Position1", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("Contact2", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("Position2", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("CampaignName", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("OrgPartner", System.Type.GetType("System.String"));
                // Dates are passed in as text from the loop below; the DataTable converts that
                // text to DateTime as each row is added, and a null leaves the cell empty.
                dtGrid.Columns.Add("StartDate", System.Type.GetType("System.DateTime"));
                // YearEnd is held as text because it is shown as day and month only, for example
                // "22nd June".
                dtGrid.Columns.Add("YearEnd", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("NominalCode", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("VATCode", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("VATRate", System.Type.GetType("System.Double"));
                dtGrid.Columns.Add("CreditTerms", System.Type.GetType("System.String"));
                // Int32 column fed from iSettlementDays.
                dtGrid.Columns.Add("SettlementDays", System.Type.GetType("System.Int32"));
                dtGrid.Columns.Add("SettlementDisc", System.Type.GetType("System.Double"));
                dtGrid.Columns.Add("WIPDisc", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("FeesLimit", System.Type.GetType("System.Double"));
                dtGrid.Columns.Add("FeesBudget", System.Type.GetType("System.Double"));
                dtGrid.Columns.Add("FeesBudgetDt", System.Type.GetType("System.DateTime"));
                dtGrid.Columns.Add("FeesProv", System.Type.GetType("System.Double"));
                dtGrid.Columns.Add("FeesProvDt", System.Type.GetType("System.DateTime"));
                dtGrid.Columns.Add("WIPLimit", System.Type.GetType("System.Double"));
                dtGrid.Columns.Add("WIPBudget", System.Type.GetType("System.Double"));
                dtGrid.Columns.Add("WIPBudgetDt", System.Type.GetType("System.DateTime"));
                dtGrid.Columns.Add("WIPProv", System.Type.GetType("System.Double"));
                // Unlike the other date columns, WIPProvDt is text, so its value is kept in the
                // form ToString produced.
                dtGrid.Columns.Add("WIPProvDt", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("LeadStaff", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("ServicesUsed", System.Type.GetType("System.String"));
                // JobStatus receives the JobStatusDesc alias from the query.
                dtGrid.Columns.Add("JobStatus", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("SetBy", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("DateSet", System.Type.GetType("System.DateTime"));
                dtGrid.Columns.Add("Password", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("CategoriesDesc", System.Type.GetType("System.String"));
                // QuoteBalance is a text column; the double from ConvertString is stored as its
                // text form.
                dtGrid.Columns.Add("QuoteBalance", System.Type.GetType("System.String"));
                double dWIPBalance;
                double dFeesBalance;
                double dVATRate;
                double dSettlementDisc;
                double dFeesLimit;
                double dFeesBudget;
                double dFeesProv;
                double dWIPLimit;
                double dWIPBudget;
                double dWIPProv;
                // Holds the joined address text for the Address column.
                string strContact="";
                while (oReader.Read())
                {
                    // ConvertString turns the reader text into a double, and a NULL column gives
                    // "" and so 0. For example, a WIPBalance of 1500.50 becomes 1500.5, and NULL
                    // becomes 0.
                    dWIPBalance = ConvertString(oReader["WIPBalance"].ToString());
                    dFeesBalance = ConvertString(oReader["FeesBalance"].ToString());
                    dVATRate = ConvertString(oReader["VATRate"].ToString());
                    dSettlementDisc = ConvertString(oReader["SettlementDisc"].ToString());
                    dFeesLimit = ConvertString(oReader["FeesLimit"].ToString());
                    dFeesBudget = ConvertString(oReader["FeesBudget"].ToString());
                    dFeesProv = ConvertString(oReader["FeesProv"].ToString());
                    dWIPLimit = ConvertString(oReader["WIPLimit"].ToString());
                    dWIPBudget = ConvertString(oReader["WIPBudget"].ToString());
                    dWIPProv = ConvertString(oReader["WIPProv"].ToString());
                    // A NULL SettlementDays becomes 0, so the Int32 column never receives DBNull.
                    if (oReader.IsDBNull(oReader.GetOrdinal("SettlementDays")) == false)
                    {
                        // The value goes through text and Convert.ToInt32, so a stored 30 becomes
                        // 30.
                        iSettlementDays = System.Convert.ToInt32(oReader["SettlementDays"].ToString());
                    }
                    else
                    {
                        iSettlementDays = 0;
                    }

                    // Convert.ToDateTime throws on DBNull. The catch turns a missing date into a
                    // null cell instead of failing the whole grid.
                    try
                    {
                        // The date is turned into text in the current culture's format, which the
                        // DataTable parses back into its DateTime column.
                        strStartDate = System.Convert.ToDateTime(oReader["StartDate"]).ToString();
                    }
                    catch
                    {
                        strStartDate=null;
                    }
                    try
                    {
                    strYearEnd = System.Convert.ToDateTime(oReader["YearEnd"]).ToString();
                    // This writes the instance field dtYearEnd, so after the call the YearEnd
                    // property holds the year end of the last row that had one.
                    dtYearEnd = Convert.ToDateTime(oReader["YearEnd"]);
                    // The year is dropped and only the day, a suffix and the month name are shown.
                    // For example, 22 June gives "22nd June", and 1 March gives "1st March".
                    string strMonthName = GetMonthName(dtYearEnd.Month);
                    // Day has no leading zero, so the 5th gives "5".
                    string strDay = dtYearEnd.Day.ToString();
                    // The suffix is chosen from the last digit of the day only.
                    if (strDay.Trim().EndsWith("1"))
                        strDay += "st ";
                    else if (strDay.Trim().EndsWith("2"))
                        strDay += "nd ";
                    else if (strDay.Trim().EndsWith("3"))
                        strDay += "rd ";
                    else
                        strDay += "th ";
                    // For example, 30 April gives "30th April" and 5 September gives "5th
                    // September"; the suffix ends with the space that separates it from the month.
                    strYearEnd = strDay + strMonthName;
                    }
                    catch
                    {
                        strYearEnd=null;
                    }
                    try
                    {
                        // The remaining dates follow the same pattern: text when the column has a
                        // value, null when it is NULL.
                        strFeesBudgetDt = System.Convert.ToDateTime(oReader["FeesBudgetDt"]).ToString();
                    }
                    catch
                    {
                        strFeesBudgetDt=null;
                    }
                    try
                    {
                        strFeesProvDt = System.Convert.ToDateTime(oReader["FeesProvDt"]).ToString();
                    }
                    catch
                    {
                        strFeesProvDt=null;
                    }
                    try
                    {
                        strWIPBudgetDt = System.Convert.ToDateTime(oReader["WIPBudgetDt"]).ToString();
                    }
                    catch
                    {
                        strWIPBudgetDt=null;
                    }
                    try
                    {
                        strWIPProvDt = System.Convert.ToDateTime(oReader["WIPProvDt"]).ToString();
                    }
                    catch
                    {
                        strWIPProvDt=null;
                    }
                    try
                    {
                        strDateSet = System.Convert.ToDateTime(oReader["DateSet"]).ToString();
                    }
                    catch
                    {
                        strDateSet=null;
                    }
                    // Addr1 is the first three address lines joined with spaces. If any part is
                    // NULL, SQL concatenation gives NULL, which turns into "" here.
                    strContact = oReader["Addr1"].ToString().Trim();
                    // Values are listed in column order. Lookups such as "postCode1" and "EMail1"
                    // differ in case from the query's names and still find those columns, and the
                    // ServicesUsed column receives ServicesUsedDesc.
                    dtGrid.Rows.Add(new object[] { oReader["ID"].ToString(),
                                                   oReader["ClientID"].ToString(),
                                                   oReader["CategoryID"].ToString(),
                                                   oReader["AddrID1"].ToString(),
                                                   oReader["Code"].ToString(),
                                                   oReader["Name"].ToString(),
                                                   oReader["CategoryDesc"].ToString(),
                                                   oReader["OfficeDesc"].ToString(),
                                                   oReader["PartnerName"].ToString(),
                                                   oReader["DeptDesc"].ToString(),
                                                   oReader["ManagerName"].ToString(),
                                                   dWIPBalance,
                                                    dFeesBalance,
                                                   oReader["CostCentreCode"].ToString(),
                                                   oReader["CostCentreName"].ToString(),
                                                   oReader["ScheduleDesc"].ToString(),
                                                  strContact.Trim(),
                                                   oReader["City1"].ToString(),
                                                   oReader["County1"].ToString(),
                                                   oReader["Phone1"].ToString(),
                                                    oReader["Contact1"].ToString(),
                                                   oReader["OtherRef"].ToString(),
                                                   oReader["postCode1"].ToString(),
                                                   oReader["Country1"].ToString(),
                                                   oReader["Phone2"].ToString(),
                                                    oReader["Mobile1"].ToString(),
                                                    oReader["Mobile2"].ToString(),
                                                   oReader["Fax"].ToString(),
                                                    oReader["EMail1"].ToString(),
                                                    oReader["EMail2"].ToString(),
                                                    oReader["Web"].ToString(),
                                                   oReader["Other1"].ToString(),
                                                    oReader["Other2"].ToString(),
                                                    oReader["Position1"].ToString(),
                                                    oReader["Contact2"].ToString(),
                                                    oReader["Position2"].ToString(),
                                                   oReader["CampaignName"].ToString(),
                                                    oReader["OrgPartnerName"].ToString(),
                                                    strStartDate,
                                                    strYearEnd,
                                                   oReader["NominalCode"].ToString(),
                                                    oReader["VATCode"].ToString(),
                                                    dVATRate,
                                                    oReader["CreditTerms"].ToString(),
                                                    iSettlementDays,
                                                    dSettlementDisc,
                                                    oReader["WIPDisc"].ToString(),
                                                    dFeesLimit,
                                                    dFeesBudget,
                                                    strFeesBudgetDt,
                                                     dFeesProv,
                                                    strFeesProvDt,
                                                    dWIPLimit,
                                                    dWIPBudget,
                                                    strWIPBudgetDt,
                                                    dWIPProv,
                                                    strWIPProvDt,
                                                    oReader["LeadStaffName"].ToString(),
                                                    oReader["ServicesUsedDesc"].ToString(),
                                                    oReader["JobStatusDesc"].ToString(),
                                                    oReader["SetByName"].ToString(),
                                                    strDateSet,
                                                    oReader["Password"].ToString(),
                                                    oReader["CategoriesDesc"].ToString(),
                                                    ConvertString(oReader["QuoteBalance"].ToString())});
                }

                // Normal path: the reader, the connection and the command are released in that
                // order.
                oReader.Close();
                objCommand.Connection.Close();
                objCommand.Dispose();


            }
            catch (Exception e)
            {
                // The command is closed and disposed on failure too. Rows added before the error
                // stay in the returned table.
                objCommand.Connection.Close();
                // The connection has just been closed, which also ends the reader the exception
                // left open.
                objCommand.Dispose();
                // The full exception text, with its stack trace, is kept.
                ErrorMsg = e.ToString();

            }


            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            return dtGrid;

        }

        // This Method returns a data set to bind
        // it to the Job Grid
        public DataTable FetchGridData(string strAccess, int intFilterID, string strArchitect,int intClientID)
        {
            // Builds the same row-by-row table as the three-argument overload, adding the Client
            // and client Name joins and the ClientCode and ClientName columns. The client filter
            // comes from intClientID, not from the ClientID property.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            // This Data Table contains all the Jobs details
            DataTable dtGrid = new DataTable();
            int iSettlementDays = 0;
            string strStartDate = null;
            string strYearEnd = null;
            string strFeesBudgetDt = null;
            string strFeesProvDt = null;
            string strWIPBudgetDt = null;
            string strWIPProvDt = null;
            string strDateSet = null;
            // Client text for each row, trimmed before it goes into the row.
            string strClientCode = "";
            string strClientName = "";
            // Differs from the three-argument query by the Client and NameCL joins and the
            // ClientCode and ClientName aliases, and by leaving AgreedChargeOutRate out of the
            // list.
            strSQL = "SELECT J.ID, J.ClientID, J.CategoryID, J.Code, J.Name, J.OtherRef, J.ScheduleID, J.AddrID1, NCON1.Name as Contact1, CON1.CPosition as Position1, NCON2.Name as Contact2, CON2.CPosition as Position2, J.OrgPartnerID, J.StartDate, J.YearEnd, J.CampaignID, J.NominalID, J.VATID, J.CreditTermsID, J.CostCentreID, CS.Code as CostCentreCode, CS.Description as CostCentreName, J.SettlementDays, J.SettlementDisc, J.WIPDiscID, J.FeesLimit, J.FeesBudget, J.FeesBudgetDt, J.FeesProv, J.FeesProvDt, J.WIPLimit, J.WIPBudget, J.WIPBudgetDt, J.WIPProv, J.WIPProvDt,  J.OfficeID, J.PartnerID, J.DeptID, J.ManagerID, J.LeadStaffID, J.ServicesUsed, J.ServicesUsedDesc, J.StatusID,  J.SetByID, J.DateSet,  J.Password, J.WIPBalance, J.FeesBalance, JC.Description as CategoryDesc, JS.Description as ScheduleDesc, A.Addr11 + ' ' + A.Addr12 + ' ' + A.Addr13 as Addr1, A.City1, A.County1, A.PostCode1, A.Country1, J.Phone1, J.Phone2, J.Mobile1, J.Mobile2,  J.Fax, J.Email1, J.Email2, J.Web, J.Other1, J.Other2, CA.CampName as CampaignName, OP.Name as OrgPartnerName,  NA.Code as NominalCode, VR.Code as VATCode, VR.Rate as VATRate, CT.Description as CreditTerms,  WD.Discount as WIPDisc, O.Description as OfficeDesc, SP.Name as PartnerName, D.Description as DeptDesc,  SM.Name as ManagerName, LS.Name as LeadStaffName,  JBS.Description as JobStatusDesc, SS.Name as SetByName, J.CategoriesDesc,CL.Code as ClientCode,NameCL.Name as ClientName,J.QuoteBalance FROM Job J Left Join Contact CON1 on J.Contact1ID = CON1.ID Left Join Name NCON1 on CON1.NameID = NCON1.ID Left Join Contact CON2 on J.Contact2ID = CON2.ID Left Join Name NCON2 on CON2.NameID = NCON2.ID Left Join JobCategory JC on J.CategoryID = JC.ID Left Join WorkSchedule JS on J.ScheduleID = JS.ID Left Join Address A on J.AddrID1 = A.ID Left Join Campaign CA on J.CampaignID = CA.ID Left Join Staff OP on J.OrgPartnerID = OP.ID Left Join NominalAnalysis NA on J.NominalID = NA.ID Left Join VATRate VR on J.VATID = VR.ID Left Join CreditTerms CT on J.CreditTermsID = CT.ID Left Join WIPDiscount WD on J.WIPDiscID = WD.ID Left Join CostCentre CS on J.CostCentreID = CS.ID Left Join Office O on J.OfficeID = O.ID Left Join Staff SP on J.PartnerID = SP.ID Left Join Department D on J.DeptID = D.ID Left Join Staff SM on J.ManagerID = SM.ID Left Join Staff LS on J.LeadStaffID = LS.ID Left Join JobStatus JBS on J.StatusID = JBS.ID Left Join Staff SS on J.SetByID = SS.ID Left Join Client CL on J.ClientID = CL.ID Left Join Name NameCL on CL.NameID = NameCL.ID WHERE 1 = 1";
            // A client of 0 or less selects jobs for every client.
            if (intClientID > 0)
                strSQL += " AND J.ClientID = @ClientID";
            // Access filter as in the other overloads; an unknown strAccess adds nothing.
            if (intFilterID > 0)
            {
                if (strAccess == "Staffwise")
                    strSQL += " AND J.LeadStaffID = @FilterID ";
                else if (strAccess == "Managerwise")
                    strSQL += " AND J.ManagerID = @FilterID ";
                else if (strAccess == "Deptwise")
                    strSQL += " AND J.DeptID = (SELECT DEPTID FROM STAFF WHERE ID = @FilterID) ";
                else if (strAccess == "Partnerwise")
                    strSQL += " AND J.PartnerID = @FilterID ";
                else if (strAccess == "Officewise")
                    strSQL += " AND J.OfficeID = (SELECT OFFICEID FROM STAFF WHERE ID = @FilterID) ";
            }
            // Called while the text is being built; it opens and closes the connection before the
            // command is created.
            if (GetHideClosedJobs() == "Yes")
                strSQL += " AND (JBS.Description <> 'Closed' OR JBS.Description IS NULL)";

            strSQL += " Order By J.CODE";
            try
            {
                objCommand = new SqlCommand(strSQL, sqlConn);
                if (objCommand.Connection.State != System.Data.ConnectionState.Closed)
                {
                    objCommand.Connection.Close();
                }

                // The parameter is always added; the text refers to it only when intClientID is
                // above 0.
                objCommand.Parameters.Add(new SqlParameter("@ClientID", SqlDbType.Int));
                objCommand.Parameters["@ClientID"].Value = intClientID;
                if (intFilterID > 0)
                {
                    objCommand.Parameters.Add(new SqlParameter("@FilterID", SqlDbType.Int));
                    objCommand.Parameters["@FilterID"].Value = intFilterID;
                }

                objCommand.Connection.Open();
                oReader = objCommand.ExecuteReader();

                // Columns up to CategoriesDesc match the three-argument overload, and the values
                // in Rows.Add follow the same order.
                dtGrid.Columns.Add("ID", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("ClientID", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("CategoryID", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("AddrID", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("JobCode", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("JobDescription", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("CategoryType", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("Office", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("Partner", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("Department", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("Manager", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("WIPBalance", System.Type.GetType("System.Double"));
                dtGrid.Columns.Add("FeesBalance", System.Type.GetType("System.Double"));
                dtGrid.Columns.Add("CCCode", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("CCName", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("ScheduleDesc", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("Address", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("City1", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("County1", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("Phone1", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("Contact1", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("OtherRef", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("PostCode1", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("Country1", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("Phone2", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("Mobile1", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("Mobile2", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("Fax", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("Email1", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("Email2", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("Web", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("Other1", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("Other2", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("Position1", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("Contact2", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("Position2", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("CampaignName", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("OrgPartner", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("StartDate", System.Type.GetType("System.DateTime"));
                dtGrid.Columns.Add("YearEnd", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("NominalCode", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("VATCode", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("VATRate", System.Type.GetType("System.Double"));
                dtGrid.Columns.Add("CreditTerms", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("SettlementDays", System.Type.GetType("System.Int32"));
                dtGrid.Columns.Add("SettlementDisc", System.Type.GetType("System.Double"));
                dtGrid.Columns.Add("WIPDisc", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("FeesLimit", System.Type.GetType("System.Double"));
                dtGrid.Columns.Add("FeesBudget", System.Type.GetType("System.Double"));
                dtGrid.Columns.Add("FeesBudgetDt", System.Type.GetType("System.DateTime"));
                dtGrid.Columns.Add("FeesProv", System.Type.GetType("System.Double"));
                dtGrid.Columns.Add("FeesProvDt", System.Type.GetType("System.DateTime"));
                dtGrid.Columns.Add("WIPLimit", System.Type.GetType("System.Double"));
                dtGrid.Columns.Add("WIPBudget", System.Type.GetType("System.Double"));
                dtGrid.Columns.Add("WIPBudgetDt", System.Type.GetType("System.DateTime"));
                dtGrid.Columns.Add("WIPProv", System.Type.GetType("System.Double"));
                dtGrid.Columns.Add("WIPProvDt", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("LeadStaff", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("ServicesUsed", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("JobStatus", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("SetBy", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("DateSet", System.Type.GetType("System.DateTime"));
                dtGrid.Columns.Add("Password", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("CategoriesDesc", System.Type.GetType("System.String"));
                // These two columns sit before QuoteBalance, so the row values below follow the
                // same order.
                dtGrid.Columns.Add("ClientCode", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("ClientName", System.Type.GetType("System.String"));
                dtGrid.Columns.Add("QuoteBalance", System.Type.GetType("System.String"));
                double dWIPBalance;
                double dFeesBalance;
                double dVATRate;
                double dSettlementDisc;
                double dFeesLimit;
                double dFeesBudget;
                double dFeesProv;
                double dWIPLimit;
                double dWIPBudget;
                double dWIPProv;
                string strContact = "";
                while (oReader.Read())
                {
                    // Money values turn NULL into 0 through ConvertString, as in the
                    // three-argument overload.
                    dWIPBalance = ConvertString(oReader["WIPBalance"].ToString());
                    dFeesBalance = ConvertString(oReader["FeesBalance"].ToString());
                    dVATRate = ConvertString(oReader["VATRate"].ToString());
                    dSettlementDisc = ConvertString(oReader["SettlementDisc"].ToString());
                    dFeesLimit = ConvertString(oReader["FeesLimit"].ToString());
                    dFeesBudget = ConvertString(oReader["FeesBudget"].ToString());
                    dFeesProv = ConvertString(oReader["FeesProv"].ToString());
                    dWIPLimit = ConvertString(oReader["WIPLimit"].ToString());
                    dWIPBudget = ConvertString(oReader["WIPBudget"].ToString());
                    dWIPProv = ConvertString(oReader["WIPProv"].ToString());
                    if (oReader.IsDBNull(oReader.GetOrdinal("SettlementDays")) == false)
                    {
                        iSettlementDays = System.Convert.ToInt32(oReader["SettlementDays"].ToString());
                    }
                    else
                    {
                        iSettlementDays = 0;
                    }

                    try
                    {
                        strStartDate = System.Convert.ToDateTime(oReader["StartDate"]).ToString();
                    }
                    catch
                    {
                        strStartDate = null;
                    }
                    try
                    {
                        // Same day-and-month formatting as the three-argument overload, and it
                        // also leaves dtYearEnd set from the last row that has a year end.
                        strYearEnd = System.Convert.ToDateTime(oReader["YearEnd"]).ToString();
                        dtYearEnd = Convert.ToDateTime(oReader["YearEnd"]);
                        string strMonthName = GetMonthName(dtYearEnd.Month);
                        string strDay = dtYearEnd.Day.ToString();
                        if (strDay.Trim().EndsWith("1"))
                            strDay += "st ";
                        else if (strDay.Trim().EndsWith("2"))
                            strDay += "nd ";
                        else if (strDay.Trim().EndsWith("3"))
                            strDay += "rd ";
                        else
                            strDay += "th ";
                        strYearEnd = strDay + strMonthName;
                    }
                    catch
                    {
                        strYearEnd = null;
                    }
                    try
                    {
                        strFeesBudgetDt = System.Convert.ToDateTime(oReader["FeesBudgetDt"]).ToString();
                    }
                    catch
                    {
                        strFeesBudgetDt = null;
                    }
                    try
                    {
                        strFeesProvDt = System.Convert.ToDateTime(oReader["FeesProvDt"]).ToString();
                    }
                    catch
                    {
                        strFeesProvDt = null;
                    }
                    try
                    {
                        strWIPBudgetDt = System.Convert.ToDateTime(oReader["WIPBudgetDt"]).ToString();
                    }
                    catch
                    {
                        strWIPBudgetDt = null;
                    }
                    try
                    {
                        strWIPProvDt = System.Convert.ToDateTime(oReader["WIPProvDt"]).ToString();
                    }
                    catch
                    {
                        strWIPProvDt = null;
                    }
                    try
                    {
                        strDateSet = System.Convert.ToDateTime(oReader["DateSet"]).ToString();
                    }
                    catch
                    {
                        strDateSet = null;
                    }
                    strContact = oReader["Addr1"].ToString().Trim();
                    // Trimmed of surrounding spaces before being placed in the row.
                    strClientCode = oReader["ClientCode"].ToString().Trim();
                    strClientName = oReader["ClientName"].ToString().Trim();
                    // Values follow the column order. As in the other overload, ServicesUsed
                    // receives ServicesUsedDesc, and the mixed-case names find their columns
                    // without regard to case.
                    dtGrid.Rows.Add(new object[] { oReader["ID"].ToString(),
                                                   oReader["ClientID"].ToString(),
                                                   oReader["CategoryID"].ToString(),
                                                   oReader["AddrID1"].ToString(),
                                                   oReader["Code"].ToString(),
                                                   oReader["Name"].ToString(),
                                                   oReader["CategoryDesc"].ToString(),
                                                   oReader["OfficeDesc"].ToString(),
                                                   oReader["PartnerName"].ToString(),
                                                   oReader["DeptDesc"].ToString(),
                                                   oReader["ManagerName"].ToString(),
                                                   dWIPBalance,
                                                    dFeesBalance,
                                                   oReader["CostCentreCode"].ToString(),
                                                   oReader["CostCentreName"].ToString(),
                                                   oReader["ScheduleDesc"].ToString(),
                                                  strContact.Trim(),
                                                   oReader["City1"].ToString(),
                                                   oReader["County1"].ToString(),
                                                   oReader["Phone1"].ToString(),
                                                    oReader["Contact1"].ToString(),
                                                   oReader["OtherRef"].ToString(),
                                                   oReader["postCode1"].ToString(),
                                                   oReader["Country1"].ToString(),
                                                   oReader["Phone2"].ToString(),
                                                    oReader["Mobile1"].ToString(),
                                                    oReader["Mobile2"].ToString(),
                                                   oReader["Fax"].ToString(),
                                                    oReader["EMail1"].ToString(),
                                                    oReader["EMail2"].ToString(),
                                                    oReader["Web"].ToString(),
                                                   oReader["Other1"].ToString(),
                                                    oReader["Other2"].ToString(),
                                                    oReader["Position1"].ToString(),
                                                    oReader["Contact2"].ToString(),
                                                    oReader["Position2"].ToString(),
                                                   oReader["CampaignName"].ToString(),
                                                    oReader["OrgPartnerName"].ToString(),
                                                    strStartDate,
                                                    strYearEnd,
                                                   oReader["NominalCode"].ToString(),
                                                    oReader["VATCode"].ToString(),
                                                    dVATRate,
                                                    oReader["CreditTerms"].ToString(),
                                                    iSettlementDays,
                                                    dSettlementDisc,
                                                    oReader["WIPDisc"].ToString(),
                                                    dFeesLimit,
                                                    dFeesBudget,
                                                    strFeesBudgetDt,
                                                     dFeesProv,
                                                    strFeesProvDt,
                                                    dWIPLimit,
                                                    dWIPBudget,
                                                    strWIPBudgetDt,
                                                    dWIPProv,
                                                    strWIPProvDt,
                                                    oReader["LeadStaffName"].ToString(),
                                                    oReader["ServicesUsedDesc"].ToString(),
                                                    oReader["JobStatusDesc"].ToString(),
                                                    oReader["SetByName"].ToString(),
                                                    strDateSet,
                                                    oReader["Password"].ToString(),
                                                    oReader["CategoriesDesc"].ToString(),
                                                    strClientCode,
                                                    strClientName,
                                                    ConvertString(oReader["QuoteBalance"].ToString())});
                }

                // Normal path: the reader, the connection and the command are closed in that
                // order.
                oReader.Close();
                objCommand.Connection.Close();
                objCommand.Dispose();


            }
            catch (Exception e)
            {
                // Closing the connection also ends any reader the failure left open.
                objCommand.Connection.Close();
                objCommand.Dispose();
                ErrorMsg = e.ToString();

            }


            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            return dtGrid;

        }

        double ConvertString(string strValue)
        {
            strValue.Trim();
            double dValue = 0;
            if(strValue.Length>0)
            {
                // For example, "250.75" gives 250.75 under a culture whose decimal separator is a
                // dot.
                dValue = System.Convert.ToDouble(strValue);
            }
            return dValue;
        }
        // This Method returns a a row from the Jobs.
        // This revolves round the ID in the Job class
        public bool FetchData()
        {
            // The fields are cleared first, so any column that is NULL in the row keeps its empty
            // default instead of a value left over from an earlier load.
            InitDatabaseFields();

            // J.* supplies the job's own columns. The lookup values come in under aliases (for
            // example, Contact1Name and VATMasterRate) so that they do not collide with Job
            // columns of the same name.
            strSQL = "SELECT J.*, JC.Description as CategoryDesc, JS.Description as ScheduleDesc, CS.Code as CostCentreCode, CS.Description as CostCentreName, A.Addr11, A.Addr12, A.Addr13, A.City1, A.County1, A.PostCode1, A.Country1, NCON1.Name as Contact1Name,NCON1.ID as Contact1NameID, CON1.CPosition as Position1Name, NCON2.Name as Contact2Name,NCON2.ID as Contact2NameID, CON2.CPosition as Position2Name, CA.CampName as CampaignName, OP.Name as OrgPartnerName, NA.Code as NominalCode, CT.Description as CreditTerms, WD.Discount as WIPDisc, O.Description as OfficeDesc, SP.Name as PartnerName, D.Description as DeptDesc, SM.Name as ManagerName, LS.Name as LeadStaffName, JBS.Description as JobStatus, SS.Name as SetByName, VR.Rate as VATMasterRate, VR.Code as VATMasterCode FROM Job J Left Join JobCategory JC on J.CategoryID = JC.ID Left Join WorkSchedule JS on J.ScheduleID = JS.ID Left Join CostCentre CS on J.CostCentreID = CS.ID Left Join Address A on J.AddrID1 = A.ID Left Join Contact CON1 on J.Contact1ID = CON1.ID Left Join Name NCON1 on CON1.NameID = NCON1.ID Left Join Contact CON2 on J.Contact2ID = CON2.ID Left Join Name NCON2 on CON2.NameID = NCON2.ID Left Join Campaign CA on J.CampaignID = CA.ID Left join STAFF OP on J.OrgPartnerID = OP.ID Left Join NominalAnalysis NA on J.NominalID = NA.ID Left Join CreditTerms CT on J.CreditTermsID = CT.ID Left Join WIPDiscount WD on J.WIPDiscID = WD.ID Left Join Office O on J.OfficeID = O.ID Left Join Staff SP on J.PartnerID = SP.ID Left Join Department D on J.DeptID = D.ID Left Join Staff SM on J.ManagerID = SM.ID Left Join Staff LS on J.LeadStaffID = LS.ID Left Join JobStatus JBS on J.StatusID = JBS.ID Left Join Staff SS on J.SetByID = SS.ID Left Join VATRate VR on J.VATID = VR.ID WHERE J.ID = @ID ";
            // Only SqlException is caught below; the connection is closed on every path that
            // reaches a return.
            try
            {

               // Built on the shared connection. ID must be set beforehand, because it is the only
               // parameter.
               objCommand = new SqlCommand(strSQL, sqlConn);

               if (objCommand.Connection.State != System.Data.ConnectionState.Closed)
               {
                   objCommand.Connection.Close();
               }

               // With ID 42 the query returns the Job row whose key is 42, joined to its lookup
               // rows, or nothing.
               objCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
               objCommand.Parameters["@ID"].Value = ID;

               objCommand.Connection.Open();
               oReader = objCommand.ExecuteReader();

               // Only the first row is read. When none comes back the method returns false with
               // every field still at its reset value.
               if (oReader.Read())
               {
                   // Each ID is parsed only when the column is not NULL, because DBNull gives an
                   // empty string and int.Parse would throw on it.
                   if (oReader["ClientID"].ToString().Length > 0) { ClientID = int.Parse(oReader["ClientID"].ToString()); }
                   if (oReader["CategoryID"].ToString().Length > 0) { CategoryID = int.Parse(oReader["CategoryID"].ToString()); }
                   // Plain text columns are copied as they are, and a NULL gives an empty string.
                   CategoryDesc = oReader["CategoryDesc"].ToString();
                   if (oReader["ScheduleID"].ToString().Length > 0) { ScheduleID = int.Parse(oReader["ScheduleID"].ToString()); }
                   if (oReader["CostCentreID"].ToString().Length > 0) { CostCentreID = int.Parse(oReader["CostCentreID"].ToString()); }
                   // Code and Name come from the job row itself.
                   Code = oReader["Code"].ToString();
                   Name = oReader["Name"].ToString();
                   // The database column is PrevYearJobID, while the property is PrevYrJobID.
                   if (oReader["PrevYearJobID"].ToString().Length > 0) { PrevYrJobID = int.Parse(oReader["PrevYearJobID"].ToString()); }
                   //ADDRESS DETAILS
                   Addr11 = oReader["Addr11"].ToString();
                   City1 = oReader["City1"].ToString();
                   County1 = oReader["County1"].ToString();
                   // Phone, mobile, email, web, fax and the other fields are the job's own
                   // columns.
                   Phone1 = oReader["Phone1"].ToString();
                   Phone2 = oReader["Phone2"].ToString();
                   Mobile1 = oReader["Mobile1"].ToString();
                   Mobile2 = oReader["Mobile2"].ToString();
                   Email1 = oReader["Email1"].ToString();
                   Email2 = oReader["Email2"].ToString();
                   Web = oReader["Web"].ToString();
                   Fax = oReader["Fax"].ToString();
                   Other1 = oReader["Other1"].ToString();
                   Other2 = oReader["Other2"].ToString();

                   // Cost-centre code and name come from the CostCentre join under their aliases.
                   CostCentreCode = oReader["CostCentreCode"].ToString();
                   CostCentreName = oReader["CostCentreName"].ToString();
                   //CONTACT DETAILS
                   if (oReader["Contact1ID"].ToString().Length > 0) { Contact1ID = int.Parse(oReader["Contact1ID"].ToString()); }
                   // Each contact key is parsed only when present; a missing contact leaves 0.
                   if (oReader["Contact1AddrID"].ToString().Length > 0) { Contact1AddrID = int.Parse(oReader["Contact1AddrID"].ToString()); }
                   // Contact1NameID and Contact2NameID are the aliases of NCON1.ID and NCON2.ID,
                   // the Name rows behind the two contacts.
                   if (oReader["Contact1NameID"].ToString().Length > 0) { Contact1NameID = int.Parse(oReader["Contact1NameID"].ToString()); }
                   if (oReader["Contact2NameID"].ToString().Length > 0) { Contact2NameID = int.Parse(oReader["Contact2NameID"].ToString()); }
                   // Contact1 is filled from the Name row reached through the Contact join (alias
                   // Contact1Name), not from the Contact1 text column that the save methods write.
                   Contact1 = oReader["Contact1Name"].ToString();
                   OtherRef = oReader["OtherRef"].ToString();
                   if (oReader["AddrID1"].ToString().Length > 0) { AddrID1 = int.Parse(oReader["AddrID1"].ToString()); }
                   if (oReader["AddrID2"].ToString().Length > 0) { AddrID2 = int.Parse(oReader["AddrID2"].ToString()); }
                   if (oReader["AddrID3"].ToString().Length > 0) { AddrID3 = int.Parse(oReader["AddrID3"].ToString()); }
                   // Positions come from the CPosition column of each Contact row.
                   Position1 = oReader["Position1Name"].ToString();
                   if (oReader["Contact2ID"].ToString().Length > 0) { Contact2ID = int.Parse(oReader["Contact2ID"].ToString()); }
                   if (oReader["Contact2AddrID"].ToString().Length > 0) { Contact2AddrID = int.Parse(oReader["Contact2AddrID"].ToString()); }
                   Contact2 = oReader["Contact2Name"].ToString();
                   Position2 = oReader["Position2Name"].ToString();
                   // END OF CONTACT DETAILS
                   //BEGIN JOB ADMIN

                   if (oReader["OrgPartnerID"].ToString().Length > 0) { OrgPartnerID = int.Parse(oReader["OrgPartnerID"].ToString()); }
                   // OrgPartnerName is the Staff name joined on OrgPartnerID.
                   OrgPartnerName = oReader["OrgPartnerName"].ToString();
                   // Dates go through text and Convert.ToDateTime, so they are read back in the
                   // current culture's format.
                   if (oReader["StartDate"].ToString().Length > 0) { StartDate = Convert.ToDateTime(oReader["StartDate"].ToString()); }
                   if (oReader["YearEnd"].ToString().Length > 0) { YearEnd = Convert.ToDateTime(oReader["YearEnd"].ToString()); }
                   if (oReader["CampaignID"].ToString().Length > 0) { CampaignID = int.Parse(oReader["CampaignID"].ToString()); }
                   if (oReader["NominalID"].ToString().Length > 0) { NominalID = int.Parse(oReader["NominalID"].ToString()); }
                   if (oReader["VATID"].ToString().Length > 0) { VATID = int.Parse(oReader["VATID"].ToString()); }
                   // VAT code and rate are taken from the VATRate master row, not from the copies
                   // stored on the job.
                   VATCode = oReader["VATMasterCode"].ToString();
                   if (oReader["VATMasterRate"].ToString().Length > 0) { VATRate = Convert.ToDouble(oReader["VATMasterRate"].ToString()); }
                   if (oReader["CreditTermsID"].ToString().Length > 0) { CreditTermsID = int.Parse(oReader["CreditTermsID"].ToString()); }
                   // int.Parse expects whole-number text, which an int column gives.
                   if (oReader["SettlementDays"].ToString().Length > 0) { SettlementDays = int.Parse(oReader["SettlementDays"].ToString()); }
                   if (oReader["SettlementDisc"].ToString().Length > 0) { SettlementDisc = Convert.ToDouble(oReader["SettlementDisc"].ToString()); }
                   if (oReader["WIPDiscID"].ToString().Length > 0) { WIPDiscID = int.Parse(oReader["WIPDiscID"].ToString()); }
                   //BEGIN Fees and WIP
                   if (oReader["FeesLimit"].ToString().Length > 0) { FeesLimit = Convert.ToDouble(oReader["FeesLimit"].ToString()); }
                   // Each money value is parsed only when present, so a NULL leaves 0 from the
                   // reset.
                   if (oReader["FeesBudget"].ToString().Length > 0) { FeesBudget = Convert.ToDouble(oReader["FeesBudget"].ToString()); }
                   if (oReader["FeesBudgetDt"].ToString().Length > 0) { FeesBudgetDt = Convert.ToDateTime(oReader["FeesBudgetDt"].ToString()); }
                   if (oReader["FeesProv"].ToString().Length > 0) { FeesProv = Convert.ToDouble(oReader["FeesProv"].ToString()); }
                   if (oReader["FeesProvDt"].ToString().Length > 0) { FeesProvDt = Convert.ToDateTime(oReader["FeesProvDt"].ToString()); }
                   // FeesLastYear and WIPLastYear are loaded here but saved only by their own
                   // update methods.
                   if (oReader["FeesLastYear"].ToString().Length > 0) { FeesLastYear = Convert.ToDouble(oReader["FeesLastYear"].ToString()); }
                   if (oReader["WIPLimit"].ToString().Length > 0) { WIPLimit = Convert.ToDouble(oReader["WIPLimit"].ToString()); }
                   if (oReader["WIPBudget"].ToString().Length > 0) { WIPBudget = Convert.ToDouble(oReader["WIPBudget"].ToString()); }
                   if (oReader["WIPBudgetDt"].ToString().Length > 0) { WIPBudgetDt = Convert.ToDateTime(oReader["WIPBudgetDt"].ToString()); }
                   if (oReader["WIPProv"].ToString().Length > 0) { WIPProv = Convert.ToDouble(oReader["WIPProv"].ToString()); }
                   if (oReader["WIPProvDt"].ToString().Length > 0) { WIPProvDt = Convert.ToDateTime(oReader["WIPProvDt"].ToString()); }
                   if (oReader["WIPLastYear"].ToString().Length > 0) { WIPLastYear = Convert.ToDouble(oReader["WIPLastYear"].ToString()); }
                   //END Fees and WIP
                   //BEGIN HR
                   if (oReader["OfficeID"].ToString().Length > 0) { OfficeID = int.Parse(oReader["OfficeID"].ToString()); }
                   // Each HR key is followed by the description from its join.
                   OfficeDesc = oReader["OfficeDesc"].ToString();
                   if (oReader["PartnerID"].ToString().Length > 0) { PartnerID = int.Parse(oReader["PartnerID"].ToString()); }
                   PartnerName = oReader["PartnerName"].ToString();
                   if (oReader["DeptID"].ToString().Length > 0) { DeptID = int.Parse(oReader["DeptID"].ToString()); }
                   DeptDesc = oReader["DeptDesc"].ToString();
                   if (oReader["ManagerID"].ToString().Length > 0) { ManagerID = int.Parse(oReader["ManagerID"].ToString()); }
                   ManagerName = oReader["ManagerName"].ToString();
                   if (oReader["LeadStaffID"].ToString().Length > 0) { LeadStaffID = int.Parse(oReader["LeadStaffID"].ToString()); }
                   LeadStaffName = oReader["LeadStaffName"].ToString();
                   // Services text and its description are the job's own columns.
                   ServicesUsed = oReader["ServicesUsed"].ToString();
                   ServicesUsedDesc = oReader["ServicesUsedDesc"].ToString();
                   //END JOB ADMIN
                   // BEGIN STATUS BY
                   if (oReader["StatusID"].ToString().Length > 0) { StatusID = int.Parse(oReader["StatusID"].ToString()); }
                   // StatusDesc comes from the JobStatus join under the alias JobStatus.
                   StatusDesc = oReader["JobStatus"].ToString();
                   if (oReader["SetByID"].ToString().Length > 0) { SetByID = int.Parse(oReader["SetByID"].ToString()); }
                   // DateSet stays at dtNull when the column is NULL.
                   if (oReader["DateSet"].ToString().Length > 0) { DateSet = Convert.ToDateTime(oReader["DateSet"].ToString()); }
                   Password = oReader["Password"].ToString();
                   // Categories and CategoriesDesc are the job's own text columns.
                   Categories = oReader["Categories"].ToString();
                   CategoriesDesc = oReader["CategoriesDesc"].ToString();
                   // SkypeId is read from the job row through J.*.
                   SkypeId = oReader["SkypeId"].ToString();
                   // Any failure to read the rate, including DBNull, sets it to 0 instead of
                   // failing the load.
                   try
                   {
                       AgreedChargeOutRate = Convert.ToDouble(oReader["AgreedChargeOutRate"].ToString());
                   }
                   catch
                   {
                       AgreedChargeOutRate = 0;
                   }
                   //END STATUS BY;
                   oReader.Close();
                   objCommand.Connection.Close();
                   objCommand.Dispose();
                   // true means the row was found and copied into the fields.
                   return true;
               }
               else     // could not find the record
               {
                   // ErrorMsg stays empty on this path, which lets a caller tell a missing job
                   // from a SQL error.
                   objCommand.Connection.Close();
                   objCommand.Dispose();
                   return false;
               }
            }
            catch (SqlException e)
            {
                // A SQL error is also shown to the user in a message box, as well as being stored
                // in ErrorMsg.
                System.Windows.Forms.MessageBox.Show(e.Message);
                // The message is stored after the box is shown, and the method reports failure.
                ErrorMsg = e.Message.ToString();
                objCommand.Connection.Close();
                objCommand.Dispose();
                return false;
            }
            finally
            {
            }
        }

        //Method to fetch job defaults
        public bool FetchJobDefaultData()
        {
            // Starts from a cleared object so that fields the defaults row does not hold stay
            // empty or 0.
            InitDatabaseFields();
            
            // Reads default values for a new job from JobMandatory, the same table
            // FetchJobMandatoryData reads its flags from. There is no WHERE clause, so the first
            // row returned supplies the defaults.
            strSQL = "SELECT J.CategoryID,J.CampaignID,J.OrgPartnerID,J.StartDate,J.NominalID,J.VATID,J.CreditTermsID,J.SettlementDays,J.SettlementDisc,J.WIPDiscID,J.FeesLimit,J.FeesBudget,J.FeesBudgetDt,J.FeesProv,J.FeesProvDt,J.WIPLimit,J.WIPBudget,J.WIPBudgetDt,J.WIPProv,J.WIPProvDt,J.OfficeID,J.PartnerID,J.DeptID,J.ManagerID,J.LeadStaffID,J.Addr11,J.Addr12,J.Addr13,J.Addr14,J.City1,J.County1,J.Country1,J.PostCode1,J.Addr21,J.Addr22,J.Addr23,J.Addr24,J.City2,J.County2,J.Country2,J.PostCode2,J.Addr31,J.Addr32,J.Addr33,J.Addr34,J.City3,J.County3,J.Country3,J.PostCode3,J.Phone,J.Mobile,J.Fax,J.Email,J.Web, JC.Description as CategoryDesc, CA.CampName as CampaignName, OP.Name as OrgPartnerName, NA.Code as NominalCode, VR.Code VatCode, VR.Rate VatRate, CT.Description as CreditTerms, WD.Discount as WIPDisc, O.Description as OfficeDesc, SP.Name as PartnerName, D.Description as DeptDesc, SM.Name as ManagerName, LS.Name as LeadStaffName FROM JobMandatory J Left Join JobCategory JC on J.CategoryID = JC.ID Left Join Campaign CA on J.CampaignID = CA.ID Left join STAFF OP on J.OrgPartnerID = OP.ID Left Join NominalAnalysis NA on J.NominalID = NA.ID Left Join VATRate VR on J.VATID = VR.ID Left Join CreditTerms CT on J.CreditTermsID = CT.ID Left Join WIPDiscount WD on J.WIPDiscID = WD.ID Left Join Office O on J.OfficeID = O.ID Left Join Staff SP on J.PartnerID = SP.ID Left Join Department D on J.DeptID = D.ID Left Join Staff SM on J.ManagerID = SM.ID Left Join Staff LS on J.LeadStaffID = LS.ID ";
            try
            {
                // Shared command on the shared connection, closed first and opened only for this
                // query.
                objCommand = new SqlCommand(strSQL, sqlConn);

                if (objCommand.Connection.State != System.Data.ConnectionState.Closed)
                {
                    objCommand.Connection.Close();
                }

                objCommand.Connection.Open();
                oReader = objCommand.ExecuteReader();

                // No row means no defaults: the method returns false and the fields keep their
                // reset values.
                if (oReader.Read())
                {
                    if (oReader["CategoryID"].ToString().Length > 0) { CategoryID = int.Parse(oReader["CategoryID"].ToString()); }
                    if (oReader["CampaignID"].ToString().Length > 0) { CampaignID = int.Parse(oReader["CampaignID"].ToString()); }
                    if (oReader["OrgPartnerID"].ToString().Length > 0) { OrgPartnerID = int.Parse(oReader["OrgPartnerID"].ToString()); }
                    // Descriptions come from the joins, so the form can show them without another
                    // lookup.
                    OrgPartnerName = oReader["OrgPartnerName"].ToString();
                    if (oReader["StartDate"].ToString().Length > 0) { StartDate = Convert.ToDateTime(oReader["StartDate"].ToString()); }
                    if (oReader["NominalID"].ToString().Length > 0) { NominalID = int.Parse(oReader["NominalID"].ToString()); }
                    if (oReader["VATID"].ToString().Length > 0) { VATID = int.Parse(oReader["VATID"].ToString()); }
                    // VATCode and VATRate use the aliases VatCode and VatRate, and the reader
                    // finds them despite the case difference.
                    VATCode = oReader["VATCode"].ToString();
                    if (oReader["VATRate"].ToString().Length > 0) { VATRate = Convert.ToDouble(oReader["VATRate"].ToString()); }
                    if (oReader["CreditTermsID"].ToString().Length > 0) { CreditTermsID = int.Parse(oReader["CreditTermsID"].ToString()); }
                    if (oReader["SettlementDays"].ToString().Length > 0) { SettlementDays = int.Parse(oReader["SettlementDays"].ToString()); }
                    if (oReader["SettlementDisc"].ToString().Length > 0) { SettlementDisc = Convert.ToDouble(oReader["SettlementDisc"].ToString()); }
                    if (oReader["WIPDiscID"].ToString().Length > 0) { WIPDiscID = int.Parse(oReader["WIPDiscID"].ToString()); }
                    //Begin Fees and WIP
                    if (oReader["FeesLimit"].ToString().Length > 0) { FeesLimit = Convert.ToDouble(oReader["FeesLimit"].ToString()); }
                    if (oReader["FeesBudget"].ToString().Length > 0) { FeesBudget = Convert.ToDouble(oReader["FeesBudget"].ToString()); }
                    // Default dates are read only when present; otherwise they stay at dtNull.
                    if (oReader["FeesBudgetDt"].ToString().Length > 0) { FeesBudgetDt = Convert.ToDateTime(oReader["FeesBudgetDt"].ToString()); }
                    if (oReader["FeesProv"].ToString().Length > 0) { FeesProv = Convert.ToDouble(oReader["FeesProv"].ToString()); }
                    if (oReader["FeesProvDt"].ToString().Length > 0) { FeesProvDt = Convert.ToDateTime(oReader["FeesProvDt"].ToString()); }
                    if (oReader["WIPLimit"].ToString().Length > 0) { WIPLimit = Convert.ToDouble(oReader["WIPLimit"].ToString()); }
                    if (oReader["WIPBudget"].ToString().Length > 0) { WIPBudget = Convert.ToDouble(oReader["WIPBudget"].ToString()); }
                    if (oReader["WIPBudgetDt"].ToString().Length > 0) { WIPBudgetDt = Convert.ToDateTime(oReader["WIPBudgetDt"].ToString()); }
                    if (oReader["WIPProv"].ToString().Length > 0) { WIPProv = Convert.ToDouble(oReader["WIPProv"].ToString()); }
                    if (oReader["WIPProvDt"].ToString().Length > 0) { WIPProvDt = Convert.ToDateTime(oReader["WIPProvDt"].ToString()); }
                    //End Fees and WIP
                    if (oReader["OfficeID"].ToString().Length > 0) { OfficeID = int.Parse(oReader["OfficeID"].ToString()); }
                    OfficeDesc = oReader["OfficeDesc"].ToString();
                    if (oReader["PartnerID"].ToString().Length > 0) { PartnerID = int.Parse(oReader["PartnerID"].ToString()); }
                    PartnerName = oReader["PartnerName"].ToString();
                    if (oReader["DeptID"].ToString().Length > 0) { DeptID = int.Parse(oReader["DeptID"].ToString()); }
                    DeptDesc = oReader["DeptDesc"].ToString();
                    if (oReader["ManagerID"].ToString().Length > 0) { ManagerID = int.Parse(oReader["ManagerID"].ToString()); }
                    ManagerName = oReader["ManagerName"].ToString();
                    if (oReader["LeadStaffID"].ToString().Length > 0) { LeadStaffID = int.Parse(oReader["LeadStaffID"].ToString()); }
                    LeadStaffName = oReader["LeadStaffName"].ToString();
                    //ADDRESS
                    CategoryDesc = oReader["CategoryDesc"].ToString();
                    // CategoryDesc comes from the JobCategory join on the default CategoryID. All
                    // three address sets are copied from the JobMandatory row's own columns, not
                    // from Address rows, and no AddrID is set.
                    Addr11 = oReader["Addr11"].ToString();
                    Addr12 = oReader["Addr12"].ToString();
                    Addr13 = oReader["Addr13"].ToString();
                    Addr14 = oReader["Addr14"].ToString();
                    City1 = oReader["City1"].ToString();
                    County1 = oReader["County1"].ToString();
                    Country1 = oReader["Country1"].ToString();
                    PostCode1 = oReader["PostCode1"].ToString();
                    Addr21 = oReader["Addr21"].ToString();
                    Addr22 = oReader["Addr22"].ToString();
                    Addr23 = oReader["Addr23"].ToString();
                    Addr24 = oReader["Addr24"].ToString();
                    City2 = oReader["City2"].ToString();
                    County2 = oReader["County2"].ToString();
                    Country2 = oReader["Country2"].ToString();
                    PostCode2 = oReader["PostCode2"].ToString();
                    Addr31 = oReader["Addr31"].ToString();
                    Addr32 = oReader["Addr32"].ToString();
                    Addr33 = oReader["Addr33"].ToString();
                    Addr34 = oReader["Addr34"].ToString();
                    City3 = oReader["City3"].ToString();
                    County3 = oReader["County3"].ToString();
                    Country3 = oReader["Country3"].ToString();
                    PostCode3 = oReader["PostCode3"].ToString();
                    // In the defaults table, Phone, Mobile and EMail are single fields. They fill
                    // only the first of each pair on the job.
                    Phone1 = oReader["Phone"].ToString();
                    // Mobile, fax, email and web follow the same single-value pattern as the
                    // phone.
                    Mobile1 = oReader["Mobile"].ToString();
                    Fax = oReader["Fax"].ToString();
                    Email1 = oReader["EMail"].ToString();
                    Web = oReader["Web"].ToString();
                    // No charge-out rate default is stored, so it is always reset to 0.
                    AgreedChargeOutRate = 0;

                    // Normal path: the reader, the connection and the command are closed.
                    oReader.Close();
                    objCommand.Connection.Close();
                    objCommand.Dispose();
                    return true;
                }
                else     // could not find the record
                {
                    objCommand.Connection.Close();
                    objCommand.Dispose();
                    return false;
                }
            }
            catch (SqlException e)
            {
                // Only a SQL error is reported through ErrorMsg, and the method returns false.
                ErrorMsg = e.Message.ToString();
                objCommand.Connection.Close();
                objCommand.Dispose();
                return false;
            }
            
        }

        //Method to fetch job mandatory
        public bool FetchJobMandatoryData()
        {
            InitMandatoryVariables();

            // Each ...Mandatory column holds the flag text for one field on the job form. With no
            // WHERE clause, the first row returned decides every flag.
            strSQL = "SELECT J.CategoryIDMandatory,J.CampaignIDMandatory,J.OrgPartnerIDMandatory,J.StartDateMandatory,J.NominalIDMandatory,J.VATIDMandatory,J.CreditTermsIDMandatory,J.SettlementDaysMandatory,J.SettlementDiscMandatory,J.WIPDiscIDMandatory,J.FeesLimitMandatory,J.FeesBudgetMandatory,J.FeesBudgetDtMandatory,J.FeesProvMandatory,J.FeesProvDtMandatory,J.WIPLimitMandatory,J.WIPBudgetMandatory,J.WIPBudgetDtMandatory, J.WIPProvMandatory,J.WIPProvDtMandatory,J.OfficeIDMandatory,J.PartnerIDMandatory,J.DeptIDMandatory,J.ManagerIDMandatory,J.LeadStaffIDMandatory,J.Addr11Mandatory,J.Addr12Mandatory,J.Addr13Mandatory,J.Addr14Mandatory,J.City1Mandatory,J.County1Mandatory,J.Country1Mandatory,J.PostCode1Mandatory,J.Addr21Mandatory,J.Addr22Mandatory,J.Addr23Mandatory,J.Addr24Mandatory,J.City2Mandatory,J.County2Mandatory,J.Country2Mandatory,J.PostCode2Mandatory,J.Addr31Mandatory,J.Addr32Mandatory,J.Addr33Mandatory,J.Addr34Mandatory,J.City3Mandatory,J.County3Mandatory,J.Country3Mandatory,J.PostCode3Mandatory,J.PhoneMandatory,J.MobileMandatory,J.FaxMandatory,J.EmailMandatory,J.WebMandatory FROM JobMandatory J";

            try
            {
                // Shared command on the shared connection, closed first.
                objCommand = new SqlCommand(strSQL, sqlConn);

                if (objCommand.Connection.State != System.Data.ConnectionState.Closed)
                {
                    objCommand.Connection.Close();
                }

                objCommand.Connection.Open();
                oReader = objCommand.ExecuteReader();

                // Without a row every flag stays "No", and the method still returns true below.
                if (oReader.Read())
                {
                    //MANDATORY DETAILS

                    if (oReader["CategoryIDMandatory"].ToString().Length > 0) { JobTypeMandatory = oReader["CategoryIDMandatory"].ToString(); }
                    // Only non-empty text replaces the "No" default; the job type flag above comes
                    // from CategoryIDMandatory.
                    if (oReader["CampaignIDMandatory"].ToString().Length > 0) { CampaignMandatory = oReader["CampaignIDMandatory"].ToString(); }
                    if (oReader["OrgPartnerIDMandatory"].ToString().Length > 0) { OrgPartnerMandatory = oReader["OrgPartnerIDMandatory"].ToString(); }
                    if (oReader["StartDateMandatory"].ToString().Length > 0) { StartDateMandatory = oReader["StartDateMandatory"].ToString(); }
                    if (oReader["NominalIDMandatory"].ToString().Length > 0) { NominalMandatory = oReader["NominalIDMandatory"].ToString(); }
                    if (oReader["VATIDMandatory"].ToString().Length > 0) { VATMandatory = oReader["VATIDMandatory"].ToString(); }
                    if (oReader["CreditTermsIDMandatory"].ToString().Length > 0) { CreditTermsMandatory = oReader["CreditTermsIDMandatory"].ToString(); }
                    if (oReader["SettlementDaysMandatory"].ToString().Length > 0) { SettlementDaysMandatory = oReader["SettlementDaysMandatory"].ToString(); }
                    if (oReader["SettlementDiscMandatory"].ToString().Length > 0) { SettlementDiscMandatory = oReader["SettlementDiscMandatory"].ToString(); }
                    if (oReader["WIPDiscIDMandatory"].ToString().Length > 0) { WIPDiscMandatory = oReader["WIPDiscIDMandatory"].ToString(); }
                    //Begin Fees and WIP Mandatory Details
                    if (oReader["FeesLimitMandatory"].ToString().Length > 0) { FeesLimitMandatory = oReader["FeesLimitMandatory"].ToString(); }
                    // Fee and WIP flags share their column names with their properties.
                    if (oReader["FeesBudgetMandatory"].ToString().Length > 0) { FeesBudgetMandatory = oReader["FeesBudgetMandatory"].ToString(); }
                    if (oReader["FeesBudgetDtMandatory"].ToString().Length > 0) { FeesBudgetDtMandatory = oReader["FeesBudgetDtMandatory"].ToString(); }
                    if (oReader["FeesProvMandatory"].ToString().Length > 0) { FeesProvMandatory = oReader["FeesProvMandatory"].ToString(); }
                    if (oReader["FeesProvDtMandatory"].ToString().Length > 0) { FeesProvDtMandatory = oReader["FeesProvDtMandatory"].ToString(); }
                    if (oReader["WIPLimitMandatory"].ToString().Length > 0) { WIPLimitMandatory = oReader["WIPLimitMandatory"].ToString(); }
                    if (oReader["WIPBudgetMandatory"].ToString().Length > 0) { WIPBudgetMandatory = oReader["WIPBudgetMandatory"].ToString(); }
                    if (oReader["WIPBudgetDtMandatory"].ToString().Length > 0) { WIPBudgetDtMandatory = oReader["WIPBudgetDtMandatory"].ToString(); }
                    if (oReader["WIPProvMandatory"].ToString().Length > 0) { WIPProvMandatory = oReader["WIPProvMandatory"].ToString(); }
                    if (oReader["WIPProvDtMandatory"].ToString().Length > 0) { WIPProvDtMandatory = oReader["WIPProvDtMandatory"].ToString(); }
                    //End Fees and WIP Mandatory Details
                    //BEGIN HR Mandatory
                    if (oReader["OfficeIDMandatory"].ToString().Length > 0) { OfficeMandatory = oReader["OfficeIDMandatory"].ToString(); }
                    // HR flags read the ...IDMandatory columns for office, partner, department,
                    // manager and lead staff.
                    if (oReader["PartnerIDMandatory"].ToString().Length > 0) { PartnerMandatory = oReader["PartnerIDMandatory"].ToString(); }
                    if (oReader["DeptIDMandatory"].ToString().Length > 0) { DeptMandatory = oReader["DeptIDMandatory"].ToString(); }
                    if (oReader["ManagerIDMandatory"].ToString().Length > 0) { ManagerMandatory = oReader["ManagerIDMandatory"].ToString(); }
                    if (oReader["LeadStaffIDMandatory"].ToString().Length > 0) { LeadStaffMandatory = oReader["LeadStaffIDMandatory"].ToString(); }
                    //END HR Mandatory
                    //BEGIN ADDRESS MANDATORY
                    if (oReader["Addr11Mandatory"].ToString().Length > 0) { Addr11Mandatory = oReader["Addr11Mandatory"].ToString(); }
                    // Address flags cover all three address sets: four lines each, plus city,
                    // county, country and post code.
                    if (oReader["Addr12Mandatory"].ToString().Length > 0) { Addr12Mandatory = oReader["Addr12Mandatory"].ToString(); }
                    if (oReader["Addr13Mandatory"].ToString().Length > 0) { Addr13Mandatory = oReader["Addr13Mandatory"].ToString(); }
                    if (oReader["Addr14Mandatory"].ToString().Length > 0) { Addr14Mandatory = oReader["Addr14Mandatory"].ToString(); }
                    if (oReader["City1Mandatory"].ToString().Length > 0) { City1Mandatory = oReader["City1Mandatory"].ToString(); }
                    if (oReader["County1Mandatory"].ToString().Length > 0) { County1Mandatory = oReader["County1Mandatory"].ToString(); }
                    if (oReader["Country1Mandatory"].ToString().Length > 0) { Country1Mandatory = oReader["Country1Mandatory"].ToString(); }
                    if (oReader["PostCode1Mandatory"].ToString().Length > 0) { PostCode1Mandatory = oReader["PostCode1Mandatory"].ToString(); }
                    if (oReader["Addr21Mandatory"].ToString().Length > 0) { Addr21Mandatory = oReader["Addr21Mandatory"].ToString(); }
                    if (oReader["Addr22Mandatory"].ToString().Length > 0) { Addr22Mandatory = oReader["Addr22Mandatory"].ToString(); }
                    if (oReader["Addr23Mandatory"].ToString().Length > 0) { Addr23Mandatory = oReader["Addr23Mandatory"].ToString(); }
                    if (oReader["Addr24Mandatory"].ToString().Length > 0) { Addr24Mandatory = oReader["Addr24Mandatory"].ToString(); }
                    if (oReader["City2Mandatory"].ToString().Length > 0) { City2Mandatory = oReader["City2Mandatory"].ToString(); }
                    if (oReader["County2Mandatory"].ToString().Length > 0) { County2Mandatory = oReader["County2Mandatory"].ToString(); }
                    if (oReader["Country2Mandatory"].ToString().Length > 0) { Country2Mandatory = oReader["Country2Mandatory"].ToString(); }
                    if (oReader["PostCode2Mandatory"].ToString().Length > 0) { PostCode2Mandatory = oReader["PostCode2Mandatory"].ToString(); }
                    if (oReader["Addr31Mandatory"].ToString().Length > 0) { Addr31Mandatory = oReader["Addr31Mandatory"].ToString(); }
                    if (oReader["Addr32Mandatory"].ToString().Length > 0) { Addr32Mandatory = oReader["Addr32Mandatory"].ToString(); }
                    if (oReader["Addr33Mandatory"].ToString().Length > 0) { Addr33Mandatory = oReader["Addr33Mandatory"].ToString(); }
                    if (oReader["Addr34Mandatory"].ToString().Length > 0) { Addr34Mandatory = oReader["Addr34Mandatory"].ToString(); }
                    if (oReader["City3Mandatory"].ToString().Length > 0) { City3Mandatory = oReader["City3Mandatory"].ToString(); }
                    if (oReader["County3Mandatory"].ToString().Length > 0) { County3Mandatory = oReader["County3Mandatory"].ToString(); }
                    if (oReader["Country3Mandatory"].ToString().Length > 0) { Country3Mandatory = oReader["Country3Mandatory"].ToString(); }
                    if (oReader["PostCode3Mandatory"].ToString().Length > 0) { PostCode3Mandatory = oReader["PostCode3Mandatory"].ToString(); }
                    //END ADDRESS MANDATORY
                    //BEGIN CONTACT MANDATORY
                    if (oReader["PhoneMandatory"].ToString().Length > 0) { PhoneMandatory = oReader["PhoneMandatory"].ToString(); }
                    // Contact flags cover one phone, mobile, fax, email and web entry each.
                    if (oReader["MobileMandatory"].ToString().Length > 0) { MobileMandatory = oReader["MobileMandatory"].ToString(); }
                    if (oReader["FaxMandatory"].ToString().Length > 0) { FaxMandatory = oReader["FaxMandatory"].ToString(); }
                    // The existence check uses "EmailMandatory" and the read uses
                    // "EMailMandatory". Reader lookups by name fall back to a case-insensitive
                    // match, so both find the same column.
                    if (oReader["EmailMandatory"].ToString().Length > 0) { EmailMandatory = oReader["EMailMandatory"].ToString(); }
                    if (oReader["WebMandatory"].ToString().Length > 0) { WebMandatory = oReader["WebMandatory"].ToString(); }
                    //END CONTACT MANDATORY

                    oReader.Close();
                    objCommand.Connection.Close();
                    objCommand.Dispose();
                }
                else     // could not find the record
                {
                    objCommand.Connection.Close();
                    objCommand.Dispose();
                }



                // true means the query ran, whether or not a row was found; only a SqlException
                // returns false.
                return true;
            }
            catch (SqlException e)
            {
                ErrorMsg = e.Message.ToString();
                objCommand.Connection.Close();
                objCommand.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Inserts a new job inside a transaction and sets ID to the new identity. On any SQL error
        /// the transaction is rolled back and ErrorMsg holds the message.
        /// </summary>
        public bool InsertData()
        {
            // Method to insert a new record to the Database
            SqlDataReader oSQLReader = null;

            // Validations before saving the record

            if (ValidData() == false)
            {
                // Data is not Valid - cannot save - ErrorMsg is set in ValidData()
                return false;
            }

            // Validation has passed, and from here the insert runs inside one transaction on the
            // shared connection.
            try
            {
                // The shared connection is reopened from closed so that BeginTransaction starts on
                // a fresh session.
                if (sqlConn.State == System.Data.ConnectionState.Open) sqlConn.Close();
                sqlConn.Open();

                // The transaction must be attached to the command below, because SqlClient rejects
                // a command on a connection with an open local transaction unless the command is
                // enlisted in it.
                objTransaction = sqlConn.BeginTransaction();
                objCommand = new SqlCommand();
                objCommand.Transaction = objTransaction;
                objCommand.Connection = sqlConn;

                // The INSERT and a SELECT of @@IDENTITY run as one batch, so the new key is read
                // in the same session and transaction as the insert.
                objCommand.CommandText =
                   "INSERT INTO Job (ClientID, CategoryID, Code, Name, ScheduleID, PrevYearJobID, OtherRef, AddrID, AddrID1, AddrID2, AddrID3, Phone1, Phone2, Mobile1, Mobile2, Email1, Email2, Fax, Web, Other1, Other2, Contact1ID, Contact1, Contact1AddrID, Position1, Contact2ID, Contact2, Contact2AddrID, Position2, OrgPartnerID, StartDate, YearEnd, CampaignID, NominalID, VATID, VATCode, VATRate, CreditTermsID, SettlementDays, SettlementDisc, WIPDiscID, FeesLimit, FeesBudget, FeesBudgetDt, FeesProv, FeesProvDt, WIPLimit, WIPBudget, WIPBudgetDt, WIPProv, WIPProvDt, CostCentreID, OfficeID, PartnerID, DeptID, ManagerID, LeadStaffID, ServicesUsed, ServicesUsedDesc, StatusID, SetByID, DateSet, Password, Categories, CategoriesDesc, FeesBalance,WIPBalance, CreatedBy, CreatedOn, LastChangedBy, LastChangedOn,SkypeId,AgreedChargeOutRate) " +
                   "VALUES (@ClientID, @CategoryID, @Code, @Name, @ScheduleID, @PrevYearJobID, @OtherRef, @AddrID, @AddrID1, @AddrID2, @AddrID3, @Phone1, @Phone2, @Mobile1, @Mobile2, @Email1, @Email2, @Fax, @Web, @Other1, @Other2, @Contact1ID, @Contact1, @Contact1AddrID, @Position1, @Contact2ID, @Contact2, @Contact2AddrID, @Position2, @OrgPartnerID, @StartDate, @YearEnd, @CampaignID, @NominalID, @VATID, @VATCode, @VATRate, @CreditTermsID, @SettlementDays, @SettlementDisc, @WIPDiscID, @FeesLimit, @FeesBudget, @FeesBudgetDt, @FeesProv, @FeesProvDt, @WIPLimit, @WIPBudget, @WIPBudgetDt, @WIPProv, @WIPProvDt, @CostCentreID, @OfficeID, @PartnerID, @DeptID, @ManagerID, @LeadStaffID, @Services, @ServicesDesc, @StatusID, @SetByID, @DateSet, @Password, @Categories, @CategoriesDesc, @FeesBalance,@WIPBalance, @CreatedBy, @CreatedOn, @LastChangedBy, @LastChangedOn,@SkypeId,@AgreedChargeOutRate) SELECT @@IDENTITY AS ID";

                // Parameters bind by name, so the order of adding them does not matter; adding
                // @SkypeId first has no effect on the statement.
                AddCharParameter(objCommand, "@SkypeId", SkypeId);
                //Add parameters to Command Object
                // Begin Job Details
                AddIntParameter(objCommand, "@ClientID", ClientID);
                // Keys are sent as ints; 0 means nothing is chosen.
                AddIntParameter(objCommand, "@CategoryID", CategoryID);
                // Code and Name are sent as Char, and ValidData has already made sure Code is not
                // blank.
                AddCharParameter(objCommand, "@Code", Code);
                AddCharParameter(objCommand, "@Name", Name);
                AddIntParameter(objCommand, "@ScheduleID", ScheduleID);
                // The PrevYrJobID property goes to the PrevYearJobID column.
                AddIntParameter(objCommand, "@PrevYearJobID", PrevYrJobID);
                AddCharParameter(objCommand, "@OtherRef", OtherRef);
                // AddrID is always written as 0; only AddrID1 to AddrID3 carry addresses.
                AddIntParameter(objCommand, "@AddrID", 0);
                // Address keys are written as given; 0 means no address.
                AddIntParameter(objCommand, "@AddrID1", AddrID1);
                AddIntParameter(objCommand, "@AddrID2", AddrID2);
                AddIntParameter(objCommand, "@AddrID3", AddrID3);
                AddCharParameter(objCommand, "@Phone1", Phone1);
                AddCharParameter(objCommand, "@Phone2", Phone2);
                AddCharParameter(objCommand, "@Mobile1", Mobile1);
                AddCharParameter(objCommand, "@Mobile2", Mobile2);
                AddCharParameter(objCommand, "@Email1", Email1);
                AddCharParameter(objCommand, "@Email2", Email2);
                AddCharParameter(objCommand, "@Fax", Fax);
                AddCharParameter(objCommand, "@Web", Web);
                AddCharParameter(objCommand, "@Other1", Other1);
                AddCharParameter(objCommand, "@Other2", Other2);
                AddIntParameter(objCommand, "@Contact1ID", Contact1ID);
                // The contact's name text is stored on the job alongside the contact key.
                AddCharParameter(objCommand, "@Contact1", Contact1);
                AddIntParameter(objCommand, "@Contact1AddrID", Contact1AddrID);
                AddCharParameter(objCommand, "@Position1", Position1);
                AddIntParameter(objCommand, "@Contact2ID", Contact2ID);
                AddCharParameter(objCommand, "@Contact2", Contact2);
                AddIntParameter(objCommand, "@Contact2AddrID", Contact2AddrID);
                AddCharParameter(objCommand, "@Position2", Position2);
                AddIntParameter(objCommand, "@OrgPartnerID", OrgPartnerID);
                // Dates still at dtNull are written as NULL by AddDateParameter.
                AddDateParameter(objCommand, "@StartDate", StartDate);
                AddDateParameter(objCommand, "@YearEnd", YearEnd);
                AddIntParameter(objCommand, "@CampaignID", CampaignID);
                AddIntParameter(objCommand, "@NominalID", NominalID);
                AddIntParameter(objCommand, "@VATID", VATID);
                // The VAT code and rate held on this object are copied onto the job row.
                AddCharParameter(objCommand, "@VATCode", VATCode);
                AddDblParameter(objCommand, "@VATRate", VATRate);
                AddIntParameter(objCommand, "@CreditTermsID", CreditTermsID);
                AddIntParameter(objCommand, "@SettlementDays", SettlementDays);
                AddDblParameter(objCommand, "@SettlementDisc", SettlementDisc);
                AddIntParameter(objCommand, "@WIPDiscID", WIPDiscID);
                AddDblParameter(objCommand, "@FeesLimit", FeesLimit);
                AddDblParameter(objCommand, "@FeesBudget", FeesBudget);
                AddDateParameter(objCommand, "@FeesBudgetDt", FeesBudgetDt);
                AddDblParameter(objCommand, "@FeesProv", FeesProv);
                AddDateParameter(objCommand, "@FeesProvDt", FeesProvDt);
                AddDblParameter(objCommand, "@WIPLimit", WIPLimit);
                AddDblParameter(objCommand, "@WIPBudget", WIPBudget);
                AddDateParameter(objCommand, "@WIPBudgetDt", WIPBudgetDt);
                AddDblParameter(objCommand, "@WIPProv", WIPProv);
                AddDateParameter(objCommand, "@WIPProvDt", WIPProvDt);
                AddIntParameter(objCommand, "@CostCentreID", CostCentreID);
                AddIntParameter(objCommand, "@OfficeID", OfficeID);
                AddIntParameter(objCommand, "@PartnerID", PartnerID);
                AddIntParameter(objCommand, "@DeptID", DeptID);
                AddIntParameter(objCommand, "@ManagerID", ManagerID);
                AddIntParameter(objCommand, "@LeadStaffID", LeadStaffID);
                // @Services and @ServicesDesc fill the ServicesUsed and ServicesUsedDesc columns.
                AddNTextParameter(objCommand, "@Services", ServicesUsed);
                AddNTextParameter(objCommand, "@ServicesDesc", ServicesUsedDesc);
                AddIntParameter(objCommand, "@StatusID", StatusID);
                AddIntParameter(objCommand, "@SetByID", SetByID);
                AddDateParameter(objCommand, "@DateSet", DateSet);
                // Password goes through AddCharParameter like the other text fields.
                AddCharParameter(objCommand, "@Password", Password);
                AddNTextParameter(objCommand, "@Categories", Categories);
                AddNTextParameter(objCommand, "@CategoriesDesc", CategoriesDesc);
                // A new job always starts with zero fees and WIP balances.
                AddDblParameter(objCommand, "@FeesBalance", 0);
                AddDblParameter(objCommand, "@WIPBalance", 0);
                // The same UserID is recorded as the creator and as the last changer of the new
                // row.
                AddIntParameter(objCommand, "@CreatedBy", UserID);
                // CreatedOn and LastChangedOn come from the properties. When the caller leaves
                // them unset, they are written as NULL.
                AddDateParameter(objCommand, "@CreatedOn", CreatedOn);
                AddIntParameter(objCommand, "@LastChangedBy", UserID);
                AddDateParameter(objCommand, "@LastChangedOn", LastChangedOn);
                // Last parameter; every placeholder in the text now has a value.
                AddDblParameter(objCommand, "@AgreedChargeOutRate", AgreedChargeOutRate);
                
                //  Excecute the query
                oSQLReader = objCommand.ExecuteReader();
                // @@IDENTITY comes back as a numeric value, which Convert.ToInt32 turns into the
                // int key.
                if (oSQLReader.Read())
                {
                    // If no row comes back, ID keeps its previous value.
                    ID = Convert.ToInt32(oSQLReader["ID"]);
                }

                // The reader must be closed before Commit, because the connection cannot run other
                // work while a reader is open on it.
                oSQLReader.Close();

                // Only after this Commit does the insert become permanent.
                objTransaction.Commit();

                // The connection is closed before the command and the transaction are disposed.
                sqlConn.Close();
                objCommand.Dispose();
                objTransaction.Dispose();
                return true; // Record SuccessFully Inserted
            }

            catch (SqlException e)
            {
                // Only SqlException is handled here; the message, not the full text, goes to
                // ErrorMsg.
                ErrorMsg = e.Message.ToString();
                // A transaction that has already completed has a null Connection, so this test
                // skips Rollback for it.
                if (objTransaction != null && objTransaction.Connection != null) objTransaction.Rollback();
                sqlConn.Close();
                // objCommand and objTransaction are fields and may hold objects from an earlier
                // call; each is disposed when present.
                if (objCommand != null) objCommand.Dispose();
                if (objTransaction != null) objTransaction.Dispose();
                return false; // Error ocured
            }
            finally
            {
            }
        }

        /// <summary>
        /// Updates the job row for ID in one transaction. ClientID, the balances and the created
        /// fields are not changed here.
        /// </summary>
        public bool UpdateData()
        {
            // Method to update an existing record to the Database

            // Validations before saving the record

            if (ValidData() == false)
            {
                // Data is not Valid - cannot Update - ErrorMsg is set in ValidData()
                return false;
            }

            try
            {
                // Same transaction pattern as InsertData: reopen the shared connection, start a
                // transaction and bind it to a new command.
                if (sqlConn.State == System.Data.ConnectionState.Open) sqlConn.Close();
                sqlConn.Open();

                objTransaction = sqlConn.BeginTransaction();
                objCommand = new SqlCommand();
                objCommand.Transaction = objTransaction;
                objCommand.Connection = sqlConn;

                // Every column in the SET list is overwritten, so fields that were not loaded or
                // set beforehand are stored as their reset values: 0, empty text or NULL dates.
                objCommand.CommandText = "UPDATE JOB Set CategoryID = @CategoryID, Code = @Code, Name = @Name, PrevYearJobID = @PrevYearJobID, ScheduleID = @ScheduleID, OtherRef = @OtherRef, AddrID1 = @AddrID1, AddrID2 = @AddrID2, AddrID3 = @AddrID3,Phone1 = @Phone1, Phone2 = @Phone2, Mobile1 = @Mobile1, Mobile2 = @Mobile2, Email1 = @Email1, Email2 = @Email2, Fax = @Fax, Web = @Web, Other1 = @Other1, Other2 = @Other2, Contact1ID = @Contact1ID, Contact1 = @Contact1, Contact1AddrID = @Contact1AddrID, Position1 = @Position1, Contact2ID = @Contact2ID, Contact2 = @Contact2, Contact2AddrID = @Contact2AddrID, Position2 = @Position2, OrgPartnerID  = @OrgPartnerID, StartDate = @StartDate, YearEnd = @YearEnd, CampaignID = @CampaignID, NominalID = @NominalID, VATID = @VATID, VATCode = @VATCode, VATRate = @VATRate, CreditTermsID = @CreditTermsID, SettlementDays = @SettlementDays, SettlementDisc = @SettlementDisc, WIPDiscID = @WIPDiscID, FeesLimit = @FeesLimit, FeesBudget = @FeesBudget, FeesBudgetDt = @FeesBudgetDt, FeesProv = @FeesProv, FeesProvDt = @FeesProvDt, WIPLimit = @WIPLimit, WIPBudget = @WIPBudget, WIPBudgetDt = @WIPBudgetDt, WIPProv = @WIPProv, WIPProvDt = @WIPProvDt, CostCentreID = @CostCentreID, OfficeID = @OfficeID, PartnerID = @PartnerID, DeptID = @DeptID, ManagerID\t= @ManagerID, LeadStaffID = @LeadStaffID, ServicesUsed = @Services, ServicesUsedDesc = @ServicesDesc,StatusID = @StatusID, SetByID = @SetByID, DateSet = @DateSet, Password = @Password, Categories = @Categories, CategoriesDesc = @CategoriesDesc, LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn,SkypeId=@SkypeId,AgreedChargeOutRate=@AgreedChargeOutRate Where ID = @ID";
                AddIntParameter(objCommand, "@ID", ID);
                // The name "@categoryID" differs in case from "@CategoryID" in the SQL text. SQL
                // Server matches parameter names case-insensitively under the usual collations.
                AddIntParameter(objCommand, "@categoryID", CategoryID);
                // Text fields go through AddCharParameter, so none of them is written as NULL.
                AddCharParameter(objCommand, "@Code", Code);
                AddCharParameter(objCommand, "@Name", Name);
                AddIntParameter(objCommand, "@PrevYearJobID", PrevYrJobID);
                AddIntParameter(objCommand, "@ScheduleID", ScheduleID);
                AddCharParameter(objCommand, "@OtherRef", OtherRef);
                AddIntParameter(objCommand, "@AddrID1", AddrID1);
                AddIntParameter(objCommand, "@AddrID2", AddrID2);
                AddIntParameter(objCommand, "@AddrID3", AddrID3);
                AddCharParameter(objCommand, "@Phone1", Phone1);
                AddCharParameter(objCommand, "@Phone2", Phone2);
                AddCharParameter(objCommand, "@Mobile1", Mobile1);
                AddCharParameter(objCommand, "@Mobile2", Mobile2);
                AddCharParameter(objCommand, "@Email1", Email1);
                AddCharParameter(objCommand, "@Email2", Email2);
                AddCharParameter(objCommand, "@Fax", Fax);
                AddCharParameter(objCommand, "@Web", Web);
                AddCharParameter(objCommand, "@Other1", Other1);
                AddCharParameter(objCommand, "@Other2", Other2);
                AddIntParameter(objCommand, "@Contact1ID", Contact1ID);
                AddCharParameter(objCommand, "@Contact1", Contact1);
                AddIntParameter(objCommand, "@Contact1AddrID", Contact1AddrID);
                AddCharParameter(objCommand, "@Position1", Position1);
                AddIntParameter(objCommand, "@Contact2ID", Contact2ID);
                AddCharParameter(objCommand, "@Contact2", Contact2);
                AddIntParameter(objCommand, "@Contact2AddrID", Contact2AddrID);
                AddCharParameter(objCommand, "@Position2", Position2);
                AddIntParameter(objCommand, "@OrgPartnerID", OrgPartnerID);
                AddDateParameter(objCommand, "@StartDate", StartDate);
                AddDateParameter(objCommand, "@YearEnd", YearEnd);
                AddIntParameter(objCommand, "@CampaignID", CampaignID);
                AddIntParameter(objCommand, "@NominalID", NominalID);
                AddIntParameter(objCommand, "@VATID", VATID);
                AddCharParameter(objCommand, "@VATCode", VATCode);
                AddDblParameter(objCommand, "@VATRate", VATRate);
                AddIntParameter(objCommand, "@CreditTermsID", CreditTermsID);
                AddIntParameter(objCommand, "@SettlementDays", SettlementDays);
                AddDblParameter(objCommand, "@SettlementDisc", SettlementDisc);
                AddIntParameter(objCommand, "@WIPDiscID", WIPDiscID);
                AddDblParameter(objCommand, "@FeesLimit", FeesLimit);
                AddDblParameter(objCommand, "@FeesBudget", FeesBudget);
                AddDateParameter(objCommand, "@FeesBudgetDt", FeesBudgetDt);
                AddDblParameter(objCommand, "@FeesProv", FeesProv);
                AddDateParameter(objCommand, "@FeesProvDt", FeesProvDt);
                AddDblParameter(objCommand, "@WIPLimit", WIPLimit);
                AddDblParameter(objCommand, "@WIPBudget", WIPBudget);
                AddDateParameter(objCommand, "@WIPBudgetDt", WIPBudgetDt);
                AddDblParameter(objCommand, "@WIPProv", WIPProv);
                AddDateParameter(objCommand, "@WIPProvDt", WIPProvDt);
                AddIntParameter(objCommand, "@CostCentreID", CostCentreID);
                AddIntParameter(objCommand, "@OfficeID", OfficeID);
                AddIntParameter(objCommand, "@PartnerID", PartnerID);
                AddIntParameter(objCommand, "@DeptID", DeptID);
                AddIntParameter(objCommand, "@ManagerID", ManagerID);
                AddIntParameter(objCommand, "@LeadStaffID", LeadStaffID);
                AddNTextParameter(objCommand, "@Services", ServicesUsed);
                AddNTextParameter(objCommand, "@ServicesDesc", ServicesUsedDesc);
                AddIntParameter(objCommand, "@StatusID", StatusID);
                AddIntParameter(objCommand, "@SetByID", SetByID);
                AddDateParameter(objCommand, "@DateSet", DateSet);
                AddCharParameter(objCommand, "@Password", Password);
                AddNTextParameter(objCommand, "@Categories", Categories);
                AddNTextParameter(objCommand, "@CategoriesDesc", CategoriesDesc);
                // LastChangedBy is set from UserID, while CreatedBy is left as stored.
                AddIntParameter(objCommand, "@LastChangedBy", UserID);
                AddDateParameter(objCommand, "@LastChangedOn", LastChangedOn);
                AddCharParameter(objCommand, "@SkypeId", SkypeId);
                AddDblParameter(objCommand, "@AgreedChargeOutRate", AgreedChargeOutRate);
                //  Excecute the query
                objCommand.ExecuteNonQuery();
                objCommand.Parameters.Clear();

                // The row count from ExecuteNonQuery is not read, so the commit and the true
                // result follow whenever no SQL error occurred, including when no row has this ID.
                objTransaction.Commit();

                sqlConn.Close();
                objCommand.Dispose();
                objTransaction.Dispose();

                return true; // Record SuccessFully Updated
            }
            catch (SqlException e)
            {
                ErrorMsg = e.Message.ToString();
                // Same guard as in InsertData: Rollback runs only on a transaction still tied to
                // its connection.
                if (objTransaction != null && objTransaction.Connection != null) objTransaction.Rollback();
                sqlConn.Close();
                if (objCommand != null) objCommand.Dispose();
                if (objTransaction != null) objTransaction.Dispose();
                return false; // Error ocured
            }
            finally
            {
            }
        }

        /// <summary>
        /// Same as UpdateData(), but this one also moves the job to ClientID and does not write
        /// SkypeId.
        /// </summary>
        public bool UpdateData(string strArchitect)
        {
            // Method to update an existing record to the Database

            // Validations before saving the record

            if (ValidData() == false)
            {
                // Data is not Valid - cannot Update - ErrorMsg is set in ValidData()
                return false;
            }

            try
            {
                // Follows UpdateData() step for step; the differences lie in the SET list.
                if (sqlConn.State == System.Data.ConnectionState.Open) sqlConn.Close();
                sqlConn.Open();

                objTransaction = sqlConn.BeginTransaction();
                objCommand = new SqlCommand();
                objCommand.Transaction = objTransaction;
                objCommand.Connection = sqlConn;

                // ClientID = @ClientID takes the place of SkypeId = @SkypeId at the end of the SET
                // list; everything else matches UpdateData().
                objCommand.CommandText = "UPDATE JOB Set CategoryID = @CategoryID, Code = @Code, Name = @Name, PrevYearJobID = @PrevYearJobID, ScheduleID = @ScheduleID, OtherRef = @OtherRef, AddrID1 = @AddrID1, AddrID2 = @AddrID2, AddrID3 = @AddrID3,Phone1 = @Phone1, Phone2 = @Phone2, Mobile1 = @Mobile1, Mobile2 = @Mobile2, Email1 = @Email1, Email2 = @Email2, Fax = @Fax, Web = @Web, Other1 = @Other1, Other2 = @Other2, Contact1ID = @Contact1ID, Contact1 = @Contact1, Contact1AddrID = @Contact1AddrID, Position1 = @Position1, Contact2ID = @Contact2ID, Contact2 = @Contact2, Contact2AddrID = @Contact2AddrID, Position2 = @Position2, OrgPartnerID  = @OrgPartnerID, StartDate = @StartDate, YearEnd = @YearEnd, CampaignID = @CampaignID, NominalID = @NominalID, VATID = @VATID, VATCode = @VATCode, VATRate = @VATRate, CreditTermsID = @CreditTermsID, SettlementDays = @SettlementDays, SettlementDisc = @SettlementDisc, WIPDiscID = @WIPDiscID, FeesLimit = @FeesLimit, FeesBudget = @FeesBudget, FeesBudgetDt = @FeesBudgetDt, FeesProv = @FeesProv, FeesProvDt = @FeesProvDt, WIPLimit = @WIPLimit, WIPBudget = @WIPBudget, WIPBudgetDt = @WIPBudgetDt, WIPProv = @WIPProv, WIPProvDt = @WIPProvDt, CostCentreID = @CostCentreID, OfficeID = @OfficeID, PartnerID = @PartnerID, DeptID = @DeptID, ManagerID\t= @ManagerID, LeadStaffID = @LeadStaffID, ServicesUsed = @Services, ServicesUsedDesc = @ServicesDesc,StatusID = @StatusID, SetByID = @SetByID, DateSet = @DateSet, Password = @Password, Categories = @Categories, CategoriesDesc = @CategoriesDesc, LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn,ClientID = @ClientID,AgreedChargeOutRate=@AgreedChargeOutRate Where ID = @ID";
                AddIntParameter(objCommand, "@ID", ID);
                AddIntParameter(objCommand, "@categoryID", CategoryID);
                AddCharParameter(objCommand, "@Code", Code);
                AddCharParameter(objCommand, "@Name", Name);
                AddIntParameter(objCommand, "@PrevYearJobID", PrevYrJobID);
                AddIntParameter(objCommand, "@ScheduleID", ScheduleID);
                AddCharParameter(objCommand, "@OtherRef", OtherRef);
                // ClientID is always written, so it must hold the intended client even when the
                // job is not being moved.
                AddIntParameter(objCommand, "@ClientID", ClientID);
                AddIntParameter(objCommand, "@AddrID1", AddrID1);
                AddIntParameter(objCommand, "@AddrID2", AddrID2);
                AddIntParameter(objCommand, "@AddrID3", AddrID3);
                AddCharParameter(objCommand, "@Phone1", Phone1);
                AddCharParameter(objCommand, "@Phone2", Phone2);
                AddCharParameter(objCommand, "@Mobile1", Mobile1);
                AddCharParameter(objCommand, "@Mobile2", Mobile2);
                AddCharParameter(objCommand, "@Email1", Email1);
                AddCharParameter(objCommand, "@Email2", Email2);
                AddCharParameter(objCommand, "@Fax", Fax);
                AddCharParameter(objCommand, "@Web", Web);
                AddCharParameter(objCommand, "@Other1", Other1);
                AddCharParameter(objCommand, "@Other2", Other2);
                AddIntParameter(objCommand, "@Contact1ID", Contact1ID);
                AddCharParameter(objCommand, "@Contact1", Contact1);
                AddIntParameter(objCommand, "@Contact1AddrID", Contact1AddrID);
                AddCharParameter(objCommand, "@Position1", Position1);
                AddIntParameter(objCommand, "@Contact2ID", Contact2ID);
                AddCharParameter(objCommand, "@Contact2", Contact2);
                AddIntParameter(objCommand, "@Contact2AddrID", Contact2AddrID);
                AddCharParameter(objCommand, "@Position2", Position2);
                AddIntParameter(objCommand, "@OrgPartnerID", OrgPartnerID);
                AddDateParameter(objCommand, "@StartDate", StartDate);
                AddDateParameter(objCommand, "@YearEnd", YearEnd);
                AddIntParameter(objCommand, "@CampaignID", CampaignID);
                AddIntParameter(objCommand, "@NominalID", NominalID);
                AddIntParameter(objCommand, "@VATID", VATID);
                AddCharParameter(objCommand, "@VATCode", VATCode);
                AddDblParameter(objCommand, "@VATRate", VATRate);
                AddIntParameter(objCommand, "@CreditTermsID", CreditTermsID);
                AddIntParameter(objCommand, "@SettlementDays", SettlementDays);
                AddDblParameter(objCommand, "@SettlementDisc", SettlementDisc);
                AddIntParameter(objCommand, "@WIPDiscID", WIPDiscID);
                AddDblParameter(objCommand, "@FeesLimit", FeesLimit);
                AddDblParameter(objCommand, "@FeesBudget", FeesBudget);
                AddDateParameter(objCommand, "@FeesBudgetDt", FeesBudgetDt);
                AddDblParameter(objCommand, "@FeesProv", FeesProv);
                AddDateParameter(objCommand, "@FeesProvDt", FeesProvDt);
                AddDblParameter(objCommand, "@WIPLimit", WIPLimit);
                AddDblParameter(objCommand, "@WIPBudget", WIPBudget);
                AddDateParameter(objCommand, "@WIPBudgetDt", WIPBudgetDt);
                AddDblParameter(objCommand, "@WIPProv", WIPProv);
                AddDateParameter(objCommand, "@WIPProvDt", WIPProvDt);
                AddIntParameter(objCommand, "@CostCentreID", CostCentreID);
                AddIntParameter(objCommand, "@OfficeID", OfficeID);
                AddIntParameter(objCommand, "@PartnerID", PartnerID);
                AddIntParameter(objCommand, "@DeptID", DeptID);
                AddIntParameter(objCommand, "@ManagerID", ManagerID);
                AddIntParameter(objCommand, "@LeadStaffID", LeadStaffID);
                AddNTextParameter(objCommand, "@Services", ServicesUsed);
                AddNTextParameter(objCommand, "@ServicesDesc", ServicesUsedDesc);
                AddIntParameter(objCommand, "@StatusID", StatusID);
                AddIntParameter(objCommand, "@SetByID", SetByID);
                AddDateParameter(objCommand, "@DateSet", DateSet);
                AddCharParameter(objCommand, "@Password", Password);
                AddNTextParameter(objCommand, "@Categories", Categories);
                AddNTextParameter(objCommand, "@CategoriesDesc", CategoriesDesc);
                // LastChangedBy takes UserID here too.
                AddIntParameter(objCommand, "@LastChangedBy", UserID);
                AddDateParameter(objCommand, "@LastChangedOn", LastChangedOn);
                AddDblParameter(objCommand, "@AgreedChargeOutRate", AgreedChargeOutRate);
                //  Excecute the query
                objCommand.ExecuteNonQuery();
                objCommand.Parameters.Clear();

                // All changes, including a change of client, are committed together.
                objTransaction.Commit();

                sqlConn.Close();
                objCommand.Dispose();
                objTransaction.Dispose();

                return true; // Record SuccessFully Updated
            }
            catch (SqlException e)
            {
                ErrorMsg = e.Message.ToString();
                if (objTransaction != null && objTransaction.Connection != null) objTransaction.Rollback();
                sqlConn.Close();
                if (objCommand != null) objCommand.Dispose();
                if (objTransaction != null) objTransaction.Dispose();
                return false; // Error ocured
            }
            finally
            {
            }
        }
        /// <summary>
        /// Writes only WIPLastYear, together with who changed it and when, for the job with this
        /// ID.
        /// </summary>
        public bool UpdateLastYearWIP()
        {
            // Method to update an existing record to the Database

            try
            {
                // Uses its own transaction, although only one row is changed.
                if (sqlConn.State == System.Data.ConnectionState.Open) sqlConn.Close();
                sqlConn.Open();

                objTransaction = sqlConn.BeginTransaction();
                objCommand = new SqlCommand();
                objCommand.Transaction = objTransaction;
                objCommand.Connection = sqlConn;

                // "@WIPLAstYear" in the text and "@WIPLastYear" below differ only in case, and SQL
                // Server binds them as the same parameter.
                objCommand.CommandText = "UPDATE JOB Set WIPLastYear = @WIPLAstYear, LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn Where ID = @ID";
                // ID picks the job. No validation runs here, so a job without a code can still be
                // updated.
                AddIntParameter(objCommand, "@ID", ID);
                AddDblParameter(objCommand, "@WIPLastYear", WIPLastYear);
                AddIntParameter(objCommand, "@LastChangedBy", UserID);
                // LastChangedOn comes from the property as the caller set it.
                AddDateParameter(objCommand, "@LastChangedOn", LastChangedOn);
                //  Excecute the query
                objCommand.ExecuteNonQuery();
                objCommand.Parameters.Clear();
                // Commit makes the new WIPLastYear permanent.
                objTransaction.Commit();

                sqlConn.Close();
                objCommand.Dispose();
                objTransaction.Dispose();

                return true; // Record SuccessFully Updated
            }
            catch (SqlException e)
            {
                ErrorMsg = e.Message.ToString();
                if (objTransaction != null && objTransaction.Connection != null) objTransaction.Rollback();
                sqlConn.Close();
                if (objCommand != null) objCommand.Dispose();
                if (objTransaction != null) objTransaction.Dispose();
                return false; // Error ocured
            }
            finally
            {
            }
        }
        /// <summary>
        /// Writes only FeesLastYear, together with who changed it and when, for the job with this
        /// ID.
        /// </summary>
        public bool UpdateLastYearFees()
        {
            // Method to update an existing record to the Database

            try
            {
                // Same steps as UpdateLastYearWIP, writing FeesLastYear instead.
                if (sqlConn.State == System.Data.ConnectionState.Open) sqlConn.Close();
                sqlConn.Open();

                objTransaction = sqlConn.BeginTransaction();
                objCommand = new SqlCommand();
                objCommand.Transaction = objTransaction;
                objCommand.Connection = sqlConn;

                // The placeholder "@FeesLAstYear" binds to the "@FeesLastYear" parameter below in
                // the same way as the WIP version.
                objCommand.CommandText = "UPDATE JOB Set FeesLastYear = @FeesLAstYear, LastChangedBy = @LastChangedBy, LastChangedOn = @LastChangedOn Where ID = @ID";
                AddIntParameter(objCommand, "@ID", ID);
                AddDblParameter(objCommand, "@FeesLastYear", FeesLastYear);
                AddIntParameter(objCommand, "@LastChangedBy", UserID);
                AddDateParameter(objCommand, "@LastChangedOn", LastChangedOn);
                //  Excecute the query
                objCommand.ExecuteNonQuery();
                objCommand.Parameters.Clear();
                // One statement and one commit.
                objTransaction.Commit();

                sqlConn.Close();
                objCommand.Dispose();
                objTransaction.Dispose();

                return true; // Record SuccessFully Updated
            }
            catch (SqlException e)
            {
                ErrorMsg = e.Message.ToString();
                if (objTransaction != null && objTransaction.Connection != null) objTransaction.Rollback();
                sqlConn.Close();
                if (objCommand != null) objCommand.Dispose();
                if (objTransaction != null) objTransaction.Dispose();
                return false; // Error ocured
            }
            finally
            {
            }
        }



        /// <summary>
        /// Deletes the job only when nothing refers to it. Its own addresses are removed only when
        /// no other record uses them, and its contacts are removed first. It returns false when ID
        /// is 0 or when a reference is found; ErrorMsg says why.
        /// </summary>
        public bool DeleteData()
        {
            // Method to delete a record from the Database

            if (ID == 0)
            {
                // Nothing is checked or deleted without a key.
                ErrorMsg = "Job ID is Missing";
                return false;
            }
            else
            {
                // Reloads the record so that AddrID1 to AddrID3 hold the stored addresses before
                // they are checked.
                FetchData();
                // The reference checks run before anything is removed; on false, ErrorMsg already
                // names the first blocking table.
                if (IsJobDeletable(ID) == false)
                {
                   
                    return false;
                }
                else
                {
                   
                    //Delete Address
                    bool blnDelAddrID1;
                    bool blnDelAddrID2;
                    bool blnDelAddrID3;
                    // Each address is checked while the job still exists. The "Job" option allows
                    // one Job reference, this job's own; any other user blocks deletion of that
                    // address.
                    blnDelAddrID1 = IsAddressDeletable("Job", AddrID1);
                    // If FetchData found no row, AddrID1 to AddrID3 are 0, and the checks then
                    // count rows whose address columns hold 0.
                    blnDelAddrID2 = IsAddressDeletable("Job", AddrID2);
                    // The three flags are fixed before anything is deleted. DeleteContacts then
                    // runs and commits in its own transaction, and DeleteJob removes the job and
                    // the flagged addresses in another.
                    blnDelAddrID3 = IsAddressDeletable("Job", AddrID3);
                    //Delete Contacts
                    DeleteContacts("Job", ID);
                    //DeleteData the Job
                    return DeleteJob(blnDelAddrID1,blnDelAddrID2,blnDelAddrID3);
                }

            }
        }

        /// <summary>
        /// Checks every table that can point to a job. The first match sets ErrorMsg and returns
        /// false. The order only decides which message is shown.
        /// </summary>
        public bool IsJobDeletable(int iJobID)
        {
            // Each check is a separate COUNT query on the shared connection, run in order until
            // one finds a row. For example, a job with no previous-year link but one WIP row stops
            // at the second check, and the remaining tables are not queried.
            if (IsJobExists("JOB", "PrevYearJobID", iJobID))
            {
                // Another job names this one in its PrevYearJobID column.
                ErrorMsg = "This Job is Linked to another Job, cannot delete";
                return false;
            }
            else if (IsJobExists("WIP", "JobID", iJobID))
            {
                // WIP, journals, work schedules, receipts, payments and transfers all share this
                // message.
                ErrorMsg = "Transaction already exists for this Job, cannot delete";
                return false;
            }
            else if (IsJobExists("JOURNAL", "JobID", iJobID))
            {
                ErrorMsg = "Transaction already exists for this Job, cannot delete";
                return false;
            }
            else if (IsJobExists("WORKSCHEDULE", "JobID", iJobID))
            {
                ErrorMsg = "Transaction already exists for this Job, cannot delete";
                return false;
            }
            else if (IsJobExists("ClientReceipt", "JobID", iJobID))
            {
                ErrorMsg = "Transaction already exists for this Job, cannot delete";
                return false;
            }
            else if (IsJobExists("ClientPayments", "JobID", iJobID))
            {
                ErrorMsg = "Transaction already exists for this Job, cannot delete";
                return false;
            }
            else if (IsJobExists("ClientTransfers", "FromJobID", iJobID))
            {
                // A transfer out of this job blocks deletion; the next check covers transfers into
                // it.
                ErrorMsg = "Transaction already exists for this Job, cannot delete";
                return false;
            }
            else if (IsJobExists("ClientTransfers", "ToJobID", iJobID))
            {
                ErrorMsg = "Transaction already exists for this Job, cannot delete";
                return false;
            }
            else if (IsJobExists("Quote", "JobID", iJobID))
            {
                // Quotes get their own message.
                ErrorMsg = "You cannot delete this Job as it already has a Quote";
                return false;
            }
            else
                return true;
        }

        /// <summary>
        /// Counts the rows in strTableName where strFieldName equals the job. The table and field
        /// names are put into the SQL text directly, so only the fixed names passed in
        /// IsJobDeletable reach it.
        /// </summary>
        private bool IsJobExists(string strTableName, string strFieldName, int intJobsID)
        {
            // Stays 0 when the count row cannot be read.
            int iRetCount = 0;

            // COUNT(ID) needs an ID column in each table passed in.
            strSQL = "SELECT COUNT(ID) AS RECCOUNT from " + strTableName + " Where " + strFieldName + " = @JobID";

            try
            {
                objCommand = new SqlCommand(strSQL, sqlConn);

                if (objCommand.Connection.State != System.Data.ConnectionState.Closed)
                {
                    objCommand.Connection.Close();
                }

                // The job key is the only parameter; the table and field names are already in the
                // text.
                AddIntParameter(objCommand, "@JobID", intJobsID);

                objCommand.Connection.Open();
                oReader = objCommand.ExecuteReader();

                if (oReader.Read())
                {
                    // COUNT returns one row, read through text into an int.
                    iRetCount = Convert.ToInt32(oReader["RECCOUNT"].ToString());
                }

                oReader.Close();
                objCommand.Connection.Close();
                objCommand.Dispose();

                // Any count above 0 means the job is referenced.
                if (iRetCount > 0)
                    return true;
                else
                    return false;
            }
            catch (Exception e)
            {
                objCommand.Connection.Close();
                // The full exception text replaces any earlier message.
                ErrorMsg = e.ToString();
                // A failed count is treated as "referenced", so an error blocks deletion rather
                // than allowing it.
                return true;
            }
        }

        /// <summary>
        /// Removes every contact of this source and reference. Each contact's name and addresses go
        /// only where PrepareContactDelete marked "Yes", and everything runs in one transaction,
        /// which is rolled back if any delete fails.
        /// </summary>
        private bool DeleteContacts(string strSource, int intRefID)
        {
            // The contact list and its Yes/No flags are worked out first, with the shared
            // connection opened and closed by each check, before this method's transaction opens.
            DataTable dtDel = PrepareContactDelete(strSource, intRefID);

            // No contacts, or a failed lookup that returned an empty table, count as success.
            if (dtDel == null)
                return true;
            // No contacts means nothing to delete, so no transaction is started.
            if (dtDel.Rows.Count == 0)
                return true;

            // The connection is reopened so that the transaction below starts fresh, whatever
            // state the checks left it in.
            if (sqlConn.State == System.Data.ConnectionState.Open) sqlConn.Close();
            sqlConn.Open();

            // Every delete in the loop runs in this one transaction.
            objTransaction = sqlConn.BeginTransaction();
            objCommand = new SqlCommand();
            objCommand.Transaction = objTransaction;
            objCommand.Connection = sqlConn;

            try
            {
                // For each contact the Contact row is removed before its name and addresses, so no
                // remaining contact row points at them when they go.
                foreach (DataRow dRow in dtDel.Rows)
                {
                    // The same command is reused for every statement, and its parameters are
                    // cleared after each one so @ID is never added twice.
                    objCommand.CommandText = "DELETE FROM CONTACT WHERE ID = @ID";
                    AddIntParameter(objCommand, "@ID", SetIntegerValue(dRow["ID"]));
                    objCommand.ExecuteNonQuery();
                    objCommand.Parameters.Clear();
                    //Delete Name
                    if (dRow["DelName"].ToString() == "Yes")
                    {
                        // Only "Yes" deletes: "No" means the name is used elsewhere, and "" means
                        // the contact had no name key.
                        objCommand.CommandText = "DELETE FROM NAME WHERE ID = @ID";
                        AddIntParameter(objCommand, "@ID", SetIntegerValue(dRow["NameID"]));
                        objCommand.ExecuteNonQuery();
                        objCommand.Parameters.Clear();
                    }
                    //Delete Address
                    if (dRow["DelAddr1"].ToString() == "Yes")
                    {
                        objCommand.CommandText = "DELETE FROM ADDRESS WHERE ID = @ID";
                        AddIntParameter(objCommand, "@ID", SetIntegerValue(dRow["AddrID1"]));
                        objCommand.ExecuteNonQuery();
                        objCommand.Parameters.Clear();
                    }
                    // Each of the three address slots is handled on its own flag.
                    if (dRow["DelAddr2"].ToString() == "Yes")
                    {
                        objCommand.CommandText = "DELETE FROM ADDRESS WHERE ID = @ID";
                        AddIntParameter(objCommand, "@ID", SetIntegerValue(dRow["AddrID2"]));
                        objCommand.ExecuteNonQuery();
                        objCommand.Parameters.Clear();
                    }
                    if (dRow["DelAddr3"].ToString() == "Yes")
                    {
                        objCommand.CommandText = "DELETE FROM ADDRESS WHERE ID = @ID";
                        AddIntParameter(objCommand, "@ID", SetIntegerValue(dRow["AddrID3"]));
                        objCommand.ExecuteNonQuery();
                        objCommand.Parameters.Clear();
                    }

                }
                // The commit covers every contact processed above.
                objTransaction.Commit();
                objCommand.Dispose();
                return true;
            }
            catch (Exception e)
            {
                // The full exception text goes into the error field.
                strErrMsg = e.ToString();
                // Rollback undoes every delete made for every contact in this call.
                objTransaction.Rollback();
                objCommand.Dispose();
                return false;
            }

        }

        /// <summary>
        /// Lists the contacts of this source and reference. For each name and address it marks
        /// DelName and DelAddr1 to DelAddr3 "Yes" or "No". A zero or missing ID leaves the flag "",
        /// which the delete loop skips.
        /// </summary>
        private DataTable PrepareContactDelete(string strSource, int intRefID)
        {
            // Returned to DeleteContacts even when the query fails, in which case it may have no
            // rows.
            DataTable dtDel = new DataTable();

            // Contacts are found by RefID and Type, here the job's ID and "Job". The local strSQL
            // hides the field of the same name.
            string strSQL = "SELECT C.ID, C.NameID, C.AddrID1, C.AddrID2, C.AddrID3 FROM Contact C WHERE C.RefID = @RefID AND C.Type = @Type Order By C.ID";
            int intNameID;


            try
            {
                objCommand = new SqlCommand(strSQL, sqlConn);

                if (objCommand.Connection.State != System.Data.ConnectionState.Closed)
                {
                    objCommand.Connection.Close();
                }
                objCommand.Parameters.Add(new SqlParameter("@RefID", SqlDbType.Int));
                objCommand.Parameters["@RefID"].Value = intRefID;
                // @Type holds strSource as VarChar.
                objCommand.Parameters.Add(new SqlParameter("@Type", SqlDbType.VarChar));
                objCommand.Parameters["@Type"].Value = strSource;

                objCommand.Connection.Open();
                oReader = objCommand.ExecuteReader();

                // ID is an Int32 column, and the reader's text is converted when each row is
                // added. The key columns are text, so NULL keys arrive as "" and SetIntegerValue
                // later turns them into 0.
                dtDel.Columns.Add("ID", System.Type.GetType("System.Int32"));
                dtDel.Columns.Add("NameID", System.Type.GetType("System.String"));
                dtDel.Columns.Add("AddrID1", System.Type.GetType("System.String"));
                dtDel.Columns.Add("AddrID2", System.Type.GetType("System.String"));
                dtDel.Columns.Add("AddrID3", System.Type.GetType("System.String"));
                dtDel.Columns.Add("DelName", System.Type.GetType("System.String"));
                dtDel.Columns.Add("DelAddr1", System.Type.GetType("System.String"));
                dtDel.Columns.Add("DelAddr2", System.Type.GetType("System.String"));
                dtDel.Columns.Add("DelAddr3", System.Type.GetType("System.String"));

                while (oReader.Read())
                {
                    // The four flag columns start as "" for every contact.
                    dtDel.Rows.Add(new object[] { oReader["ID"].ToString(),
                                              oReader["NameID"].ToString(),
                                              oReader["AddrID1"].ToString(),
                                              oReader["AddrID2"].ToString(),
                                              oReader["AddrID3"].ToString(),
                                              "", "", "", "" });
                }
                oReader.Close();
                objCommand.Connection.Close();
                objCommand.Dispose();
            }
            catch (Exception e)
            {
                objCommand.Connection.Close();
                objCommand.Dispose();
                // On failure the table may hold some or no rows, and the code below handles it the
                // same way.
                ErrorMsg = e.ToString();

            }
            // The reference checks below each open the shared connection themselves, so they must
            // run after the reader above has been closed.
            if (dtDel.Rows.Count == 0)
                return dtDel;


            // The local starts at 0 and is reassigned before each use.
            intNameID = 0;
            foreach (DataRow dRow in dtDel.Rows)
            {

                // The same local is reused for the name ID and then for each address ID.
                intNameID = SetIntegerValue(dRow["NameID"]);
                if (intNameID > 0)
                {
                    // This contact row still exists during the check, so the "Contact" option lets
                    // its own single use through. For example, a name used only by this contact
                    // gives a Contact count of 1, which is not above 1, and with no other user the
                    // flag becomes "Yes".
                    if (IsNameDeletable("Contact", intNameID))
                        dRow["DelName"] = "Yes";
                    else
                        dRow["DelName"] = "No";
                }

                intNameID = SetIntegerValue(dRow["AddrID1"]);
                if (intNameID > 0)
                {
                    // The same rule applies to each address: its own contact counts once, and any
                    // other user blocks it.
                    if (IsAddressDeletable("Contact", intNameID))
                        dRow["DelAddr1"] = "Yes";
                    else
                        dRow["DelAddr1"] = "No";
                }

                intNameID = SetIntegerValue(dRow["AddrID2"]);
                if (intNameID > 0)
                {
                    if (IsAddressDeletable("Contact", intNameID))
                        dRow["DelAddr2"] = "Yes";
                    else
                        dRow["DelAddr2"] = "No";
                }

                intNameID = SetIntegerValue(dRow["AddrID3"]);
                if (intNameID > 0)
                {
                    if (IsAddressDeletable("Contact", intNameID))
                        dRow["DelAddr3"] = "Yes";
                    else
                        dRow["DelAddr3"] = "No";
                }

                // AcceptChanges marks the flag edits as accepted, which does not change the values
                // DeleteContacts reads.
                dtDel.AcceptChanges();
            }

            // Each row now carries its keys and "Yes", "No" or "" for the name and for each of the
            // three addresses.
            return dtDel;
        }



        /// <summary>
        /// Returns 0 for anything Convert.ToInt32 cannot turn into an int. For example, "" and
        /// DBNull both give 0, which callers treat as "no record".
        /// </summary>
        private int SetIntegerValue(object Val)
        {
            int iRetVal = 0;
            try
            {
                // Strings are parsed, so the text keys from PrepareContactDelete, such as "42",
                // come back as 42; values that cannot be converted end in the empty catch.
                iRetVal = Convert.ToInt32(Val);
            }
            catch
            {
            }
            return iRetVal;

        }

        /// <summary>
        /// Deletes the job, its JobOtherInfo rows and whichever of its three addresses were marked
        /// deletable, all in one transaction. An error rolls everything back.
        /// </summary>
        private bool DeleteJob(bool DelAddrID1,bool DelAddrID2,bool DelAddrID3)
        {
            try
            {
                // Opened fresh, so the transaction below is the only work on this connection.
                if (sqlConn.State == System.Data.ConnectionState.Open) sqlConn.Close();
                sqlConn.Open();

                objTransaction = sqlConn.BeginTransaction();
                objCommand = new SqlCommand();
                objCommand.Transaction = objTransaction;
                objCommand.Connection = sqlConn;

                // The other deletes are in the same transaction, so nothing is removed unless all
                // of them succeed.
                objCommand.CommandText = "DELETE FROM JOB WHERE ID = @ID";
                // ID is the job that DeleteData loaded and checked.
                AddIntParameter(objCommand, "@ID", ID);
                objCommand.ExecuteNonQuery();
                objCommand.Parameters.Clear();
                //Delete the entries in JobOtherInfo
                objCommand.CommandText = "DELETE FROM JobOtherInfo WHERE JobID = @JobID";
                // Extra field values kept for the job in JobOtherInfo are removed by JobID.
                AddIntParameter(objCommand, "@JobID", ID);
                objCommand.ExecuteNonQuery();
                objCommand.Parameters.Clear();
                // The flags came from IsAddressDeletable and were computed before the job row was
                // removed.
                if (DelAddrID1)
                {
                    objCommand.CommandText = "DELETE FROM Address WHERE ID = @ID";
                    // AddrID1 is still the value FetchData loaded.
                    AddIntParameter(objCommand, "@ID", AddrID1);
                    objCommand.ExecuteNonQuery();
                    objCommand.Parameters.Clear();
                }
                if (DelAddrID2)
                {
                    objCommand.CommandText = "DELETE FROM Address WHERE ID = @ID";
                    AddIntParameter(objCommand, "@ID", AddrID2);
                    objCommand.ExecuteNonQuery();
                    objCommand.Parameters.Clear();
                }
                if (DelAddrID3)
                {
                    objCommand.CommandText = "DELETE FROM Address WHERE ID = @ID";
                    AddIntParameter(objCommand, "@ID", AddrID3);
                    objCommand.ExecuteNonQuery();
                    objCommand.Parameters.Clear();  
                }

                // One commit covers the job, its JobOtherInfo rows and the flagged addresses.
                objTransaction.Commit();
                objCommand.Connection.Close();

                objCommand.Dispose();
                objTransaction.Dispose();
                return true; // Delete was successfull

            }
            catch (Exception e)
            {
                // The full exception text goes into the error field.
                strErrMsg = e.ToString();
                if (objTransaction != null && objTransaction.Connection != null) objTransaction.Rollback();
                objCommand.Connection.Close();
                if (objCommand != null) objCommand.Dispose();
                if (objTransaction != null) objTransaction.Dispose();
                return false; // Delete failed
            }

        }

        // Method to check if an address can be deleted on a delete. This is called
        // for primary and secondary addresses
        private bool IsAddressDeletable(string strOption, int intAddrID)
        {
            // Check in Client
            if (IsAddressExists("Client", intAddrID))
            {
                // strOption names the table the caller is deleting from. Each table is checked in
                // turn: an address used in a table other than strOption is blocked, and one used
                // in the strOption table is blocked only when more than one row there uses it. For
                // example, a job address used by that job alone passes every check, while one also
                // used by a client fails at the first check.
                if (strOption == "Client")
                {
                    // A count of 1 is the record being deleted; 2 or more means it is shared.
                    if (GetAddressCount("Client", intAddrID) > 1)
                    {
                        ErrorMsg = "Address already exists for other Clients, cannot delete";
                        return false;  //Address already in use; cannot delete
                    }
                }
                else
                {
                    // Any use by a client blocks deletion unless the caller is deleting a client.
                    ErrorMsg = "Address already exists for Client, cannot delete";
                    return false;  //Address already in use; cannot delete
                }
            }

            // Check in Staff
            if (IsAddressExists("Staff", intAddrID))
            {
                // Staff rows are counted over two address columns only, as IsAddressExists builds
                // its query.
                if (strOption == "Staff")
                {
                    if (GetAddressCount("Staff", intAddrID) > 1)
                    {
                        ErrorMsg = "Address already exists for other Staff, cannot delete";
                        return false;  //Address already in use; cannot delete
                    }
                }
                else
                {
                    ErrorMsg = "Address already exists for Staff, cannot delete";
                    return false;  //Address already in use; cannot delete
                }
            }

            // Check in Supplier
            if (IsAddressExists("Supplier", intAddrID))
            {
                if (strOption == "Supplier")
                {
                    if (GetAddressCount("Supplier", intAddrID) > 1)
                    {
                        ErrorMsg = "Address already exists for other Suppliers, cannot delete";
                        return false;  //Address already in use; cannot delete
                    }
                }
                else
                {
                    ErrorMsg = "Address already exists for Supplier, cannot delete";
                    return false;  //Address already in use; cannot delete
                }
            }
            // Check in Job
            if (IsAddressExists("Job", intAddrID))
            {
                // This is the check that DeleteData's "Job" option passes for the job's own
                // address.
                if (strOption == "Job")
                {
                    if (GetAddressCount("Job", intAddrID) > 1)
                    {
                        ErrorMsg = "Address already exists for other Jobs, cannot delete";
                        return false;  //Address already in use; cannot delete
                    }
                }
                else
                {
                    ErrorMsg = "Address already exists for Job, cannot delete";
                    return false;  //Address already in use; cannot delete
                }
            }

            // Check in RecurringJob
            if (IsAddressExists("RecurringJob", intAddrID))
            {
                // RecurringJob is counted over the same three address columns as Job.
                if (strOption == "RecurringJob")
                {
                    if (GetAddressCount("RecurringJob", intAddrID) > 1)
                    {
                        ErrorMsg = "Address already exists for other RecurringJobs, cannot delete";
                        return false;  //Address already in use; cannot delete
                    }
                }
                else
                {
                    ErrorMsg = "Address already exists for RecurringJob, cannot delete";
                    return false;  //Address already in use; cannot delete
                }
            }


            // Check in Banker
            if (IsAddressExists("Banker", intAddrID))
            {
                if (strOption == "Banker")
                {
                    if (GetAddressCount("Banker", intAddrID) > 1)
                    {
                        ErrorMsg = "Address already exists for other Bankers, cannot delete";
                        return false;  //Address already in use; cannot delete
                    }
                }
                else
                {
                    ErrorMsg = "Address already exists for Banker, cannot delete";
                    return false;  //Address already in use; cannot delete
                }
            }

            // Check in Solicitor
            if (IsAddressExists("Solicitor", intAddrID))
            {
                if (strOption == "Solicitor")
                {
                    if (GetAddressCount("Solicitor", intAddrID) > 1)
                    {
                        ErrorMsg = "Address already exists for other Solicitors, cannot delete";
                        return false;  //Address already in use; cannot delete
                    }
                }
                else
                {
                    ErrorMsg = "Address already exists for Solicitor, cannot delete";
                    return false;  //Address already in use; cannot delete
                }
            }

            //  Check in Office
            if (IsAddressExists("Office", intAddrID))
            {
                // Office addresses follow the same rule as the tables above.
                if (strOption == "Office")
                {
                    if (GetAddressCount("Office", intAddrID) > 1)
                    {
                        ErrorMsg = "Address already exists for other Offices, cannot delete";
                        return false;  //Address already in use; cannot delete
                    }
                }
                else
                {
                    ErrorMsg = "Address already exists for Office, cannot delete";
                    return false;  //Address already in use; cannot delete
                }
            }


            //  Check in TaxOffice
            if (IsAddressExists("TaxOffice", intAddrID))
            {
                if (strOption == "TaxOffice")
                {
                    if (GetAddressCount("TaxOffice", intAddrID) > 1)
                    {
                        ErrorMsg = "Address already exists for other Tax Offices, cannot delete";
                        return false;  //Address already in use; cannot delete
                    }
                }
                else
                {
                    ErrorMsg = "Address already exists for Tax Office, cannot delete";
                    return false;  //Address already in use; cannot delete
                }
            }

            // Check in VATOffice
            if (IsAddressExists("VATOffice", intAddrID))
            {
                if (strOption == "VATOffice")
                {
                    if (GetAddressCount("VATOffice", intAddrID) > 1)
                    {
                        ErrorMsg = "Address already exists for other VAT Offices, cannot delete";
                        return false;  //Address already in use; cannot delete
                    }
                }
                else
                {
                    ErrorMsg = "Address already exists for VAT Office, cannot delete";
                    return false;  //Address already in use; cannot delete
                }
            }

            //  Check in Contact
            if (IsAddressExists("Contact", intAddrID))
            {
                // Contact is the option PrepareContactDelete passes.
                if (strOption == "Contact")
                {
                    if (GetAddressCount("Contact", intAddrID) > 1)
                    {
                        ErrorMsg = "Address already exists for other Contacts, cannot delete";
                        return false;  //Address already in use; cannot delete
                    }
                }
                else
                {
                    ErrorMsg = "Address already exists for Contact, cannot delete";
                    return false;  //Address already in use; cannot delete
                }
            }
            //  Check in Settings
            if (IsAddressExists("Settings", intAddrID))
            {
                // Settings is the last table checked.
                if (strOption == "Settings")
                {
                    if (GetAddressCount("Settings", intAddrID) > 1)
                    {
                        ErrorMsg = "Address already exists for other Settings, cannot delete";
                        return false;  //Address already in use; cannot delete
                    }
                }
                else
                {
                    ErrorMsg = "Address already exists for Settings, cannot delete";
                    return false;  //Address already in use; cannot delete
                }
            }
            // Reached only when no table blocked the address; ErrorMsg keeps whatever it held
            // before.
            return true;
        }

        // Method to find if an address is being used

        private bool IsAddressExists(string strTableName, int intAddrID)
        {
            // Reader kept local, so the shared oReader field is not touched.
            SqlDataReader rsAddr = null;
            int iRetCount = 0;
            string strSQL = "";

            // Counts rows in strTableName that use the address in any address column; the table
            // name is placed directly in the text.
            strSQL = "SELECT COUNT(*) AS RECCOUNT from " + strTableName + " Where AddrID1 = @AddressKey or AddrID2 = @AddressKey ";
            // Staff has only two address columns, so AddrID3 is left out for that table.
            if (strTableName != "Staff") strSQL += " or AddrID3 = @AddressKey";
            // Client has six address columns, so three more conditions are added for it, and for
            // Client the text ends "... or AddrID3 = @AddressKey or AddrID4 = @AddressKey or
            // AddrID5 = @AddressKey or AddrID6 = @AddressKey".
            if (strTableName == "Client") strSQL += " or AddrID4 = @AddressKey or AddrID5 = @AddressKey or AddrID6 = @AddressKey";

            try
            {
                objCommand = new SqlCommand(strSQL, sqlConn);
                if (objCommand.Connection.State != System.Data.ConnectionState.Closed)
                {
                    objCommand.Connection.Close();
                }
                // One parameter serves every condition, since each compares with the same key.
                objCommand.Parameters.Add(new SqlParameter("@AddressKey", SqlDbType.Int));
                objCommand.Parameters["@AddressKey"].Value = intAddrID;

                objCommand.Connection.Open();
                rsAddr = objCommand.ExecuteReader();

                if (rsAddr.Read())
                {
                    iRetCount = Convert.ToInt32(rsAddr["RECCOUNT"].ToString());
                }

                rsAddr.Close();
                objCommand.Connection.Close();
                objCommand.Dispose();

                // Any row using the address counts as in use.
                if (iRetCount > 0)
                    return true;
                else
                    return false;
            }
            catch (Exception e)
            {
                ErrorMsg = e.ToString();
                objCommand.Connection.Close();
                objCommand.Dispose();
                // An error counts as "in use", which keeps the address.
                return true;
            }

        }

        // Method to find how many times the address is being used
        private int GetAddressCount(string strTableName, int intAddrID)
        {
            // Unlike IsAddressExists, this returns the count itself, so the caller can tell one
            // use from several.
            SqlDataReader rsAddr = null;
            int iRetCount = 0;
            string strSQL = "";

            // COUNT(ID) counts rows whose ID is not NULL; the conditions match those in
            // IsAddressExists.
            strSQL = "SELECT COUNT(ID) AS RECCOUNT from " + strTableName + " Where AddrID1 = @AddressKey or AddrID2 = @AddressKey ";
            // Without the leading space the text would read "@AddressKey or AddrID3". SQL still
            // accepts this, because the previous fragment ends in a space.
            if (strTableName != "Staff") strSQL += "or AddrID3 = @AddressKey";
            // Client again gets its three extra address columns.
            if (strTableName == "Client") strSQL += " or AddrID4 = @AddressKey or AddrID5 = @AddressKey or AddrID6 = @AddressKey";

            try
            {
                objCommand = new SqlCommand(strSQL, sqlConn);
                if (objCommand.Connection.State != System.Data.ConnectionState.Closed)
                {
                    objCommand.Connection.Close();
                }
                objCommand.Parameters.Add(new SqlParameter("@AddressKey", SqlDbType.Int));
                objCommand.Parameters["@AddressKey"].Value = intAddrID;

                objCommand.Connection.Open();
                rsAddr = objCommand.ExecuteReader();

                if (rsAddr.Read())
                {
                    iRetCount = Convert.ToInt32(rsAddr["RECCOUNT"].ToString());
                }

                rsAddr.Close();
                objCommand.Connection.Close();
                objCommand.Dispose();

                // For example, an address used by two jobs gives 2, which IsAddressDeletable
                // treats as shared.
                return iRetCount;
            }
            catch (Exception e)
            {
                ErrorMsg = e.ToString();
                objCommand.Connection.Close();
                objCommand.Dispose();
                // Returns 0 when the count fails.
                return 0;
            }

        }

        // Method to check if an name can be deleted on a delete. This is called
        // for primary and contact names
        private bool IsNameDeletable(string strOption, int intMasterNameID)
        {

            //Check in Client
            if (IsNameExists("Client", intMasterNameID))
            {
                // Same rule as IsAddressDeletable, applied to NameID columns: a use in another
                // table blocks deletion, and a use in the strOption table blocks it only when more
                // than one row holds the name. A second pass below checks the tables that refer to
                // names through Contact1ID and Contact2ID.
                if (strOption == "Client")
                {
                    if (GetNameCount("Client", intMasterNameID) > 1)
                    {
                        ErrorMsg = "Name already exists for other Clients, cannot delete";
                        return false;  //Name already in use; cannot delete
                    }
                }
                else
                {
                    ErrorMsg = "Name already exists for Client, cannot delete";
                    return false;  //Name already in use; cannot delete
                }
            }

            //  Check in Supplier
            if (IsNameExists("Supplier", intMasterNameID))
            {
                if (strOption == "Supplier")
                {
                    if (GetNameCount("Supplier", intMasterNameID) > 1)
                    {
                        ErrorMsg = "Name already exists for other Suppliers, cannot delete";
                        return false;  //Name already in use; cannot delete
                    }
                }
                else
                {
                    ErrorMsg = "Name already exists for Supplier, cannot delete";
                    return false;  //Name already in use; cannot delete
                }
            }

            // Check in Banker
            if (IsNameExists("Banker", intMasterNameID))
            {
                if (strOption == "Banker")
                {
                    if (GetNameCount("Banker", intMasterNameID) > 1)
                    {
                        ErrorMsg = "Name already exists for other Bankers, cannot delete";
                        return false;  //Name already in use; cannot delete
                    }
                }
                else
                {
                    ErrorMsg = "Name already exists for Banker, cannot delete";
                    return false;  //Name already in use; cannot delete
                }
            }
            // Check in Solicitor
            if (IsNameExists("Solicitor", intMasterNameID))
            {
                if (strOption == "Solicitor")
                {
                    if (GetNameCount("Solicitor", intMasterNameID) > 1)
                    {
                        ErrorMsg = "Name already exists for other Solicitors, cannot delete";
                        return false;  //Name already in use; cannot delete
                    }
                }
                else
                {
                    ErrorMsg = "Name already exists for Solicitor, cannot delete";
                    return false;  //Name already in use; cannot delete
                }
            }

            //  Check in TaxOffice
            if (IsNameExists("TaxOffice", intMasterNameID))
            {
                if (strOption == "TaxOffice")
                {
                    if (GetNameCount("TaxOffice", intMasterNameID) > 1)
                    {
                        ErrorMsg = "Name already exists for other Tax Offices, cannot delete";
                        return false;  //Name already in use; cannot delete
                    }
                }
                else
                {
                    ErrorMsg = "Name already exists for Tax Office, cannot delete";
                    return false;  //Name already in use; cannot delete
                }
            }

            // Check in VATOffice
            if (IsNameExists("VATOffice", intMasterNameID))
            {
                if (strOption == "VATOffice")
                {
                    if (GetNameCount("VATOffice", intMasterNameID) > 1)
                    {
                        ErrorMsg = "Name already exists for other VAT Offices, cannot delete";
                        return false;  //Name already in use; cannot delete
                    }
                }
                else
                {
                    ErrorMsg = "Name already exists for VAT Office, cannot delete";
                    return false;  //Name already in use; cannot delete
                }
            }

            //  Check in Contact
            if (IsNameExists("Contact", intMasterNameID))
            {
                // The Contact row being deleted still exists, so its own use counts once here.
                if (strOption == "Contact")
                {
                    if (GetNameCount("Contact", intMasterNameID) > 1)
                    {
                        ErrorMsg = "Name already exists for other Contacts, cannot delete";
                        return false;  //Name already in use; cannot delete
                    }
                }
                else
                {
                    ErrorMsg = "Name already exists for Contact, cannot delete";
                    return false;  //Name already in use; cannot delete
                }
            }
            //  Check in Bankers Contact
            if (IsNameExistsAsContact("Banker", intMasterNameID))
            {
                // From here the same name is checked as Contact1ID or Contact2ID of each table.
                if (strOption == "Banker")
                {
                    if (GetNameCountAsContact("Banker", intMasterNameID) > 1)
                    {
                        ErrorMsg = "Name already exists for other Bankers Contact, cannot delete";
                        return false;  //Name already in use; cannot delete
                    }
                }
                else
                {
                    ErrorMsg = "Name already exists for Banker Contact, cannot delete";
                    return false;  //Name already in use; cannot delete
                }
            }

            //  Check in Solicitors Contact
            if (IsNameExistsAsContact("Solicitor", intMasterNameID))
            {
                if (strOption == "Solicitor")
                {
                    if (GetNameCountAsContact("Solicitor", intMasterNameID) > 1)
                    {
                        ErrorMsg = "Name already exists for other Solicitors Contact, cannot delete";
                        return false;  //Name already in use; cannot delete
                    }
                }
                else
                {
                    ErrorMsg = "Name already exists for Solicitor Contact, cannot delete";
                    return false;  //Name already in use; cannot delete
                }
            }
            //  Check in TaxOffices Contact
            if (IsNameExistsAsContact("TaxOffice", intMasterNameID))
            {
                if (strOption == "TaxOffice")
                {
                    if (GetNameCountAsContact("TaxOffice", intMasterNameID) > 1)
                    {
                        ErrorMsg = "Name already exists for other Tax Offices Contact, cannot delete";
                        return false;  //Name already in use; cannot delete
                    }
                }
                else
                {
                    ErrorMsg = "Name already exists for Tax Office Contact, cannot delete";
                    return false;  //Name already in use; cannot delete
                }
            }
            //  Check in VATOffices Contact
            if (IsNameExistsAsContact("VATOffice", intMasterNameID))
            {
                if (strOption == "VATOffice")
                {
                    if (GetNameCountAsContact("VATOffice", intMasterNameID) > 1)
                    {
                        ErrorMsg = "Name already exists for other VAT Offices Contact, cannot delete";
                        return false;  //Name already in use; cannot delete
                    }
                }
                else
                {
                    ErrorMsg = "Name already exists for VAT Office Contact, cannot delete";
                    return false;  //Name already in use; cannot delete
                }
            }
            //  Check in Contact
            if (IsNameExistsAsContact("Contact", intMasterNameID))
            {
                // Contact is checked through its contact columns as well.
                if (strOption == "Contact")
                {
                    if (GetNameCountAsContact("Contact", intMasterNameID) > 1)
                    {
                        ErrorMsg = "Name already exists for other Contacts, cannot delete";
                        return false;  //Name already in use; cannot delete
                    }
                }
                else
                {
                    ErrorMsg = "Name already exists for Contact, cannot delete";
                    return false;  //Name already in use; cannot delete
                }
            }
            //Settings Contact will not exist

            return true;
        }

        // Method to find if a name is being used
        private bool IsNameExists(string strTableName, int intMasterNameID)
        {
            // Local reader, leaving the shared oReader alone.
            SqlDataReader rsName = null;
            int iRetCount = 0;
            string strSQL = "";

            // Counts rows whose NameID is the given key; the table name goes into the text.
            strSQL = "SELECT COUNT(*) AS RECCOUNT from " + strTableName + " Where NameID = @NameKey ";

            try
            {
                objCommand = new SqlCommand(strSQL, sqlConn);
                if (objCommand.Connection.State != System.Data.ConnectionState.Closed)
                {
                    objCommand.Connection.Close();
                }
                objCommand.Parameters.Add(new SqlParameter("@NameKey", SqlDbType.Int));
                objCommand.Parameters["@NameKey"].Value = intMasterNameID;

                objCommand.Connection.Open();
                rsName = objCommand.ExecuteReader();

                if (rsName.Read())
                {
                    iRetCount = Convert.ToInt32(rsName["RECCOUNT"].ToString());
                }

                rsName.Close();
                objCommand.Connection.Close();
                objCommand.Dispose();

                if (iRetCount > 0)
                    return true;
                else
                    return false;
            }
            catch (Exception e)
            {
                ErrorMsg = e.ToString();
                objCommand.Connection.Close();
                objCommand.Dispose();
                // An error counts as "in use", so the name is kept.
                return true;
            }
        }

        // Method to find if a name is being used as a contact
        private bool IsNameExistsAsContact(string strTableName, int intMasterNameID)
        {
            SqlDataReader rsName = null;
            int iRetCount = 0;
            string strSQL = "";

            // Checks both contact columns of the table against the name key.
            strSQL = "SELECT COUNT(*) AS RECCOUNT from " + strTableName + " Where Contact1ID = @NameKey OR Contact2ID = @NameKey";

            try
            {
                objCommand = new SqlCommand(strSQL, sqlConn);
                if (objCommand.Connection.State != System.Data.ConnectionState.Closed)
                {
                    objCommand.Connection.Close();
                }
                objCommand.Parameters.Add(new SqlParameter("@NameKey", SqlDbType.Int));
                objCommand.Parameters["@NameKey"].Value = intMasterNameID;

                objCommand.Connection.Open();
                rsName = objCommand.ExecuteReader();

                if (rsName.Read())
                {
                    iRetCount = Convert.ToInt32(rsName["RECCOUNT"].ToString());
                }

                rsName.Close();
                objCommand.Connection.Close();
                objCommand.Dispose();

                if (iRetCount > 0)
                    return true;
                else
                    return false;
            }
            catch (Exception e)
            {
                ErrorMsg = e.ToString();
                objCommand.Connection.Close();
                objCommand.Dispose();
                // As with IsNameExists, an error is treated as in use.
                return true;
            }
        }

        // Method to find how many times the name is being used
        private int GetNameCount(string strTableName, int intMasterNameID)
        {
            SqlDataReader rsName = null;
            int iRetCount = 0;
            string strSQL = "";

            // Returns how many rows hold the name, so a single own use can be told from sharing.
            strSQL = "SELECT COUNT(ID) AS RECCOUNT from " + strTableName + " Where NameID = @NameKey";


            try
            {
                objCommand = new SqlCommand(strSQL, sqlConn);
                if (objCommand.Connection.State != System.Data.ConnectionState.Closed)
                {
                    objCommand.Connection.Close();
                }
                objCommand.Parameters.Add(new SqlParameter("@NameKey", SqlDbType.Int));
                objCommand.Parameters["@NameKey"].Value = intMasterNameID;

                objCommand.Connection.Open();
                rsName = objCommand.ExecuteReader();

                if (rsName.Read())
                {
                    iRetCount = Convert.ToInt32(rsName["RECCOUNT"].ToString());
                }

                rsName.Close();
                objCommand.Connection.Close();
                objCommand.Dispose();

                return iRetCount;
            }
            catch (Exception e)
            {
                ErrorMsg = e.ToString();
                objCommand.Connection.Close();
                objCommand.Dispose();
                // Returns 0 when the count fails.
                return 0;
            }

        }

        // Method to find how many times the name is being used as Contact1id and Contact2 id for tables Bankers,Solicitors,Taxoffices,vatoffices 
        private int GetNameCountAsContact(string strTableName, int intMasterNameID)
        {
            SqlDataReader rsName = null;
            int iRetCount = 0;
            string strSQL = "";

            // Counts rows where either contact column holds the name; a row holding it in both
            // columns counts once.
            strSQL = "SELECT COUNT(ID) AS RECCOUNT from " + strTableName + " Where Contact1ID = @NameKey OR Contact2ID = @NameKey";


            try
            {
                objCommand = new SqlCommand(strSQL, sqlConn);
                if (objCommand.Connection.State != System.Data.ConnectionState.Closed)
                {
                    objCommand.Connection.Close();
                }
                objCommand.Parameters.Add(new SqlParameter("@NameKey", SqlDbType.Int));
                objCommand.Parameters["@NameKey"].Value = intMasterNameID;

                objCommand.Connection.Open();
                rsName = objCommand.ExecuteReader();

                if (rsName.Read())
                {
                    iRetCount = Convert.ToInt32(rsName["RECCOUNT"].ToString());
                }

                rsName.Close();
                objCommand.Connection.Close();
                objCommand.Dispose();

                return iRetCount;
            }
            catch (Exception e)
            {
                ErrorMsg = e.ToString();
                objCommand.Connection.Close();
                objCommand.Dispose();
                return 0;
            }

        }

        /// <summary>
        /// Does nothing and always reports success.
        /// </summary>
        public bool DeleteData(int intJobID, int intAddressID1, int intAddressID2, int intAddressID3)
        {
            return true;
        }
        //To Get staffname from staff id
        private string GetStaffName(int iStaffID)
        {
            // Returns "" when no staff row has this ID, for example for a partner key of 0.
            string strRet = "";

            // Uses the shared strSQL, objCommand and oReader fields.
            strSQL = "SELECT Name from Staff where ID = @ID";

            objCommand = new SqlCommand(strSQL, sqlConn);

            if (objCommand.Connection.State != System.Data.ConnectionState.Closed)
            {
                objCommand.Connection.Close();
            }

            objCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
            objCommand.Parameters["@ID"].Value = iStaffID;

            objCommand.Connection.Open();
            oReader = objCommand.ExecuteReader();

            // The loop keeps the name of the last row read.
            while (oReader.Read())
            {
                strRet = oReader["Name"].ToString();
            }
            oReader.Close();

            objCommand.Connection.Close();
            objCommand.Dispose();

            return strRet;
        }
        
        //To Get staffcode and staffname from staff id
        private string GetStaffCodeAndName(int iStaffID)
        {
            string strRet = "";
            string strCode = "";
            string strName = "";

            strSQL = "SELECT Code,Name from Staff where ID = @ID";

            objCommand = new SqlCommand(strSQL, sqlConn);

            if (objCommand.Connection.State != System.Data.ConnectionState.Closed)
            {
                objCommand.Connection.Close();
            }

            objCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
            objCommand.Parameters["@ID"].Value = iStaffID;

            objCommand.Connection.Open();
            oReader = objCommand.ExecuteReader();

            while (oReader.Read())
            {
                strCode = oReader["Code"].ToString();
                strName = oReader["Name"].ToString();
                // Code and name are trimmed and joined with four spaces, so "P01" and "Senior
                // Partner" give "P01    Senior Partner".
                strRet = strCode.Trim() + "    " + strName.Trim();
            }
            oReader.Close();

            objCommand.Connection.Close();
            objCommand.Dispose();

            // Returns "" when no row is found.
            return strRet;
        }
        //To get Partner name from Staff id
        public string GetPartner(int intStaffID)
        {
            // Stays 0 when the staff member has no partner or does not exist, and GetStaffName(0)
            // then looks up staff 0.
            int intPartner = 0;
            
            // Two lookups: this one finds the staff member's PartnerID, and GetStaffName turns
            // that key into a name. For example, staff 12 with PartnerID 4 returns the name of
            // staff 4.
            strSQL = "SELECT PartnerID from Staff WHERE ID = @ID";

            objCommand = new SqlCommand(strSQL, sqlConn);

            if (objCommand.Connection.State != System.Data.ConnectionState.Closed)
            {
                objCommand.Connection.Close();
            }

            AddIntParameter(objCommand, "@ID", intStaffID);
          
            objCommand.Connection.Open();
            oReader = objCommand.ExecuteReader();

            while (oReader.Read())
            {
                 // A NULL PartnerID gives an empty string, which leaves no partner (0).
                 if (oReader["PartnerID"].ToString().Length > 0) intPartner= Convert.ToInt32(oReader["PartnerID"].ToString());
            }
            oReader.Close();

            objCommand.Connection.Close();
            objCommand.Dispose();
            // The first query's reader and command are closed before GetStaffName replaces them.
            return GetStaffName(intPartner);
        }

        //To get Partner code and Partner name from Staff id
        public string GetPartnerCodeAndName(int intStaffID)
        {
            // Same two-step lookup as GetPartner, ending in the code-and-name text.
            int intPartner = 0;

            strSQL = "SELECT PartnerID from Staff WHERE ID = @ID";

            objCommand = new SqlCommand(strSQL, sqlConn);

            if (objCommand.Connection.State != System.Data.ConnectionState.Closed)
            {
                objCommand.Connection.Close();
            }

            AddIntParameter(objCommand, "@ID", intStaffID);

            objCommand.Connection.Open();
            oReader = objCommand.ExecuteReader();

            while (oReader.Read())
            {
                if (oReader["PartnerID"].ToString().Length > 0) intPartner = Convert.ToInt32(oReader["PartnerID"].ToString());
            }
            oReader.Close();

            objCommand.Connection.Close();
            objCommand.Dispose();
            return GetStaffCodeAndName(intPartner);
        }
        //To Get job name from job id
        private string GetJobName(int iJobID)
        {
            // Returns "" when no job has this ID, so SetLock's message then ends in "Job: ".
            string strRet = "";

            // This replaces the shared strSQL, objCommand and oReader.
            strSQL = "SELECT Name from Job where ID = @ID";

            objCommand = new SqlCommand(strSQL, sqlConn);

            if (objCommand.Connection.State != System.Data.ConnectionState.Closed)
            {
                objCommand.Connection.Close();
            }

            objCommand.Parameters.Add(new SqlParameter("@ID", SqlDbType.Int));
            objCommand.Parameters["@ID"].Value = iJobID;

            objCommand.Connection.Open();
            oReader = objCommand.ExecuteReader();

            while (oReader.Read())
            {
                strRet = oReader["Name"].ToString();
            }
            oReader.Close();

            objCommand.Connection.Close();
            objCommand.Dispose();

            return strRet;
        }
        /// <summary>
        /// Tells whether another job of the same client already uses this code. Passing iJobID
        /// above 0 leaves that job out, so a job being edited does not clash with itself. It
        /// returns false on a SQL error.
        /// </summary>
        public bool IsDuplicateJobCode(int iClientID, string strJobCode, int iJobID)
        {
            // Starts false, so any path that does not reach a count above 0 reports no duplicate.
            bool blnRetDupli = false;

            string strSQL;
            SqlDataReader sqlRecord = null;

            try
            {
                // this.Connection is the same object as sqlConn.
                if (this.Connection.State == System.Data.ConnectionState.Open)
                {
                    this.Connection.Close();
                }

                // Counts the client's jobs with this exact code. SQL Server's = ignores trailing
                // spaces, so "AB1" matches a stored "AB1 ".
                strSQL = "SELECT COUNT(Code) AS CNT FROM Job WHERE ClientID = @ClntID AND Code = @JobCode ";
                if (iJobID > 0)
                {
                    // With iJobID 15 the text becomes "... AND Code = @JobCode  AND ID !=@JobID",
                    // so job 15's own code is not counted.
                    strSQL += " AND ID ";
                    strSQL += "!=@JobID";
                }
                objCommand = new SqlCommand(strSQL, this.Connection);
                objCommand.Parameters.Add(new SqlParameter("@ClntID", SqlDbType.Int));
                objCommand.Parameters["@ClntID"].Value = iClientID;


                // The code is sent as VarChar text.
                objCommand.Parameters.Add(new SqlParameter("@JobCode", SqlDbType.VarChar));
                objCommand.Parameters["@JobCode"].Value = strJobCode;
                if (iJobID > 0)
                {
                    objCommand.Parameters.Add(new SqlParameter("@JobID", SqlDbType.Int));
                    objCommand.Parameters["@JobID"].Value = iJobID;
                }

                objCommand.Connection.Open();
                sqlRecord = objCommand.ExecuteReader();

                if (sqlRecord != null)
                {
                    if (sqlRecord.Read())
                    {
                        // One or more matches means the code is taken.
                        if (Convert.ToInt32(sqlRecord["CNT"].ToString()) >= 1)
                        {
                            blnRetDupli = true;

                        }
                    }
                    sqlRecord.Close();
                }
                objCommand.Connection.Close();
                objCommand.Dispose();
                // Closing a connection that is already closed does nothing.
                sqlConn.Close();
                return blnRetDupli;
            }
            catch (SqlException e)
            {
                ErrorMsg = e.Message;
                sqlConn.Close();
                objCommand.Dispose();
                return false;
            }
            finally
            {
            }
        }
        /// <summary>
        /// Same check as IsDuplicateJobCode, but on the job name.
        /// </summary>
        public bool IsDuplicateJobName(int iClientID, string strJobName, int iJobID)
        {
            bool blnRetDupli = false;

            string strSQL;
            SqlDataReader sqlRecord = null;

            try
            {
                if (this.Connection.State == System.Data.ConnectionState.Open)
                {
                    this.Connection.Close();
                }

                // Same query shape as IsDuplicateJobCode, matching Name instead of Code.
                strSQL = "SELECT COUNT(Code) AS CNT FROM Job WHERE ClientID = @ClntID AND Name = @JobName ";
                if (iJobID > 0)
                {
                    // The edited job is left out in the same way.
                    strSQL += " AND ID ";
                    strSQL += "!=@JobID";
                }
                objCommand = new SqlCommand(strSQL, this.Connection);
                objCommand.Parameters.Add(new SqlParameter("@ClntID", SqlDbType.Int));
                objCommand.Parameters["@ClntID"].Value = iClientID;


                objCommand.Parameters.Add(new SqlParameter("@JobName", SqlDbType.VarChar));
                objCommand.Parameters["@JobName"].Value = strJobName;
                if (iJobID > 0)
                {
                    objCommand.Parameters.Add(new SqlParameter("@JobID", SqlDbType.Int));
                    objCommand.Parameters["@JobID"].Value = iJobID;
                }

                objCommand.Connection.Open();
                sqlRecord = objCommand.ExecuteReader();

                if (sqlRecord != null)
                {
                    if (sqlRecord.Read())
                    {
                        if (Convert.ToInt32(sqlRecord["CNT"].ToString()) >= 1)
                        {
                            blnRetDupli = true;

                        }
                    }
                    sqlRecord.Close();
                }
                objCommand.Connection.Close();
                objCommand.Dispose();
                sqlConn.Close();
                return blnRetDupli;
            }
            catch (SqlException e)
            {
                ErrorMsg = e.Message;
                sqlConn.Close();
                objCommand.Dispose();
                return false;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Returns the highest number that follows strPrefix in job codes, optionally for one
        /// client. It returns "0" when none is found and null on a SQL error. For example, with
        /// prefix "AB" and codes AB7 and AB12, it reads from character 3 for up to 10 characters
        /// and returns "12".
        /// </summary>
        public string GetUniqueNumber(string strPrefix, int intClID)
        {
            // Default result when no code matches.
            string strRetVal = "0";
            int iStartPos = 0;
            int iStringLength = 0;


            // LEFT uses the prefix length to match the prefix. SUBSTRING starts one character
            // later, because SQL positions count from 1.
            iStartPos = strPrefix.Length;
            iStringLength = strPrefix.Length + 1;


            //Get the Max number
            strSQL = "SELECT distinct MAX(CAST(SUBSTRING(Code," + iStringLength.ToString() + ",10) AS int)) as MaxJobNo FROM Job ";
            strSQL = strSQL + "WHERE LEFT(Code," + iStartPos.ToString() + ")= @Prefix ";
            // Only codes whose remainder ISNUMERIC accepts are cast to int.
            strSQL = strSQL + "AND ISNUMERIC(SUBSTRING(Code," + iStringLength.ToString() + ",10))<>0 ";
            // A client above 0 limits the search to that client's codes; otherwise every job is
            // searched.
            if (intClID > 0)
                strSQL += "AND ClientID = @ClntID";
            
            try
            {
                objCommand = new SqlCommand(strSQL, sqlConn);
                if (intClID > 0)
                {
                    objCommand.Parameters.Add(new SqlParameter("@ClntID", SqlDbType.Int));
                    objCommand.Parameters["@ClntID"].Value = intClID;
                }
                // The prefix is sent as VarChar and compared with the first n characters of Code.
                objCommand.Parameters.Add(new SqlParameter("@Prefix", SqlDbType.VarChar));
                objCommand.Parameters["@Prefix"].Value = strPrefix;
                if (objCommand.Connection.State != System.Data.ConnectionState.Closed)
                {
                    objCommand.Connection.Close();
                }
                objCommand.Connection.Open();
                oReader = objCommand.ExecuteReader();
                if (oReader.Read())
                {
                    // MAX over no rows gives NULL, which reads as "" and leaves the result "0".
                    if (oReader["MaxJobNo"].ToString().Trim().Length > 0)
                    {
                        strRetVal = oReader["MaxJobNo"].ToString();
                    }
                    else
                        strRetVal = "0";
                }

                // Closing the connection also ends the reader.
                objCommand.Connection.Close();

                objCommand.Dispose();
            }
            catch (SqlException e)
            {
                objCommand.Connection.Close();
                objCommand.Dispose();
                ErrorMsg = e.Message.ToString();
                // null tells the caller the lookup failed, unlike "0", which means no number was
                // found.
                strRetVal = null;
                
            }

            finally
            {
               
            }
            
            return strRetVal;

        }
        // Method to get the Name of the month
        public  string GetMonthName(int intMonth)
        {
            // Returns "" for any value outside 1 to 12, for example 0 or 13.
            string strMonthName ="";
            //Get the Month name
            switch (intMonth)
            {
                // Month numbers follow DateTime.Month, where 1 is January.
                case 1:
                    strMonthName = "January";
                    break;
                case 2:
                    strMonthName = "February";
                    break;
                case 3:
                    strMonthName = "March";
                    break;
                case 4:
                    strMonthName = "April";
                    break;
                case 5:
                    strMonthName = "May";
                    break;
                case 6:
                    strMonthName = "June";
                    break;
                case 7:
                    strMonthName = "July";
                    break;
                case 8:
                    strMonthName = "August";
                    break;
                case 9:
                    strMonthName = "September";
                    break;
                case 10:
                    strMonthName = "October";
                    break;
                case 11:
                    strMonthName = "November";
                    break;
                case 12:
                    strMonthName = "December";
                    break;
                default:
                    break;
            }
            // The grid overloads append this to the day text to build the YearEnd column.
            return strMonthName;
        }

    }
}
