/*
 * Gives the Client class its constructor and its get/set properties over backing fields for
 * personal details, six addresses, contact details, cost centre and per-field "Mandatory"
 * settings. It also holds the helpers that lock the client record and build typed SqlCommand
 * parameters. The properties do no checking, so every rule on these values belongs to the code
 * that sets or saves them. SetLock and ReleaseLock send the lock code "CL" with UserID and ID to
 * UserLock, so both must see the same values. The private Add*Parameter helpers turn blank dates
 * into database nulls and trim strings before the class's commands use them.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using VelroZo;

namespace VelroZo
{
    public partial class Client
    {
        public ArrayList arrColumns = new ArrayList();
        public bool boolGDPRClientDataFetch = false;

        /// <summary>
        /// Starts with no transaction and sets dtNull to DateTime.MinValue, which is also the value
        /// of any DateTime field left unset.
        /// </summary>
        public Client()
        {
            sqlTran				= null;
            dtNull				= new DateTime(1,1,1);
        }
        
        /// <summary>
        /// The status ID and MaritalStatusDesc are set independently, and nothing keeps the
        /// description in step with the ID.
        /// </summary>
        public int MaritalStatusID
        {
            get{return intMaritalStatusID;}
            set{intMaritalStatusID = value;}
        }

        /// <summary>
        /// Left unset, this stays DateTime.MinValue, which AddDateParameter sends as a database
        /// null rather than as a date. SpouseDateOfBirth behaves the same way.
        /// </summary>
        public DateTime DateOfBirth
        {
            get{return dtDateOfBirth;}
            set{dtDateOfBirth = value;}
        }

        public DateTime SpouseDateOfBirth
        {
            get{return dtSpouseDateOfBirth;}
            set{dtSpouseDateOfBirth = value;}
        }

        public string SpouseName
        {
            get{return strSpouseName;}
            set{strSpouseName = value;}
        }

        /// <summary>
        /// Passport number, marital and spouse details are stored as given, with no format or
        /// length check here.
        /// </summary>
        public string PassportNumber
        {
            get{return strPassportNumber;}
            set{strPassportNumber = value;}
        }

        public string ChargeInterest
        {
            get{return strChargeInterest;}
            set{strChargeInterest = value;}
        }

        /// <summary>
        /// Categories and CategoriesDesc are two separate values, and setting one never updates the
        /// other.
        /// </summary>
        public string Categories
        {
            get{return strCategories;}
            set{strCategories = value;}
        }
        
        public string CategoriesDesc
        {
            get{return strCategoriesDesc;}
            set{strCategoriesDesc = value;}
        }
        
        /// <summary>
        /// SetLock and ReleaseLock send this to UserLock with each lock call, so it must be the
        /// same user for both.
        /// </summary>
        public int UserID
        {
            get{return intUserID;}
            set{intUserID = value;}
        }

        /// <summary>
        /// Plain storage. Nothing here stamps CreatedOn or LastChangedOn, and an unset value stays
        /// DateTime.MinValue.
        /// </summary>
        public DateTime CreatedOn
        {
            get{return dtCreatedOn;}
            set{dtCreatedOn = value;}
        }

        public DateTime LastChangedOn
        {
            get{return dtLastChangedOn;}
            set{dtLastChangedOn = value;}
        }
        
        /// <summary>
        /// Addr11 to Addr14 share their first digit with City1, County1, PostCode1, Country1 and
        /// the Addr1xMandatory flags. The same pattern repeats for digits 2 to 6, giving six
        /// independent address blocks.
        /// </summary>
        public string Addr11
        {
            get{return strAddr11;}
            set{strAddr11 = value;}
        }
        public string Addr12
        {
            get{return strAddr12;}
            set{strAddr12 = value;}
        }
        public string Addr13
        {
            get{return strAddr13;}
            set{strAddr13 = value;}
        }
        public string Addr14
        {
            get{return strAddr14;}
            set{strAddr14 = value;}
        }
        
        public string Addr21
        {
            get{return strAddr21;}
            set{strAddr21 = value;}
        }
        public string Addr22
        {
            get{return strAddr22;}
            set{strAddr22 = value;}
        }
        public string Addr23
        {
            get{return strAddr23;}
            set{strAddr23 = value;}
        }
        public string Addr24
        {
            get{return strAddr24;}
            set{strAddr24 = value;}
        }

        public string Addr31
        {
            get{return strAddr31;}
            set{strAddr31 = value;}
        }
        public string Addr32
        {
            get{return strAddr32;}
            set{strAddr32 = value;}
        }
        public string Addr33
        {
            get{return strAddr33;}
            set{strAddr33 = value;}
        }
        public string Addr34
        {
            get{return strAddr34;}
            set{strAddr34 = value;}
        }

        public string Addr41
        {
            get{return strAddr41;}
            set{strAddr41 = value;}
        }
        public string Addr42
        {
            get{return strAddr42;}
            set{strAddr42 = value;}
        }
        public string Addr43
        {
            get{return strAddr43;}
            set{strAddr43 = value;}
        }
        public string Addr44
        {
            get{return strAddr44;}
            set{strAddr44 = value;}
        }

        public string Addr51
        {
            get{return strAddr51;}
            set{strAddr51 = value;}
        }
        public string Addr52
        {
            get{return strAddr52;}
            set{strAddr52 = value;}
        }
        public string Addr53
        {
            get{return strAddr53;}
            set{strAddr53 = value;}
        }
        public string Addr54
        {
            get{return strAddr54;}
            set{strAddr54 = value;}
        }

        public string Addr61
        {
            get{return strAddr61;}
            set{strAddr61 = value;}
        }
        public string Addr62
        {
            get{return strAddr62;}
            set{strAddr62 = value;}
        }
        public string Addr63
        {
            get{return strAddr63;}
            set{strAddr63 = value;}
        }
        public string Addr64
        {
            get{return strAddr64;}
            set{strAddr64 = value;}
        }

        /// <summary>
        /// The city, county, post code and country of each block are free strings with no
        /// validation or lookup here.
        /// </summary>
        public string City1
        {
            get{return strCity1;}
            set{strCity1 = value;}
        }
        public string County1
        {
            get{return strCounty1;}
            set{strCounty1 = value;}
        }
        public string PostCode1
        {
            get{return strPostCode1;}
            set{strPostCode1 = value;}
        }
        public string Country1
        {
            get{return strCountry1;}
            set{strCountry1 = value;}
        }

        public string City2
        {
            get{return strCity2;}
            set{strCity2 = value;}
        }
        public string County2
        {
            get{return strCounty2;}
            set{strCounty2 = value;}
        }
        public string PostCode2
        {
            get{return strPostCode2;}
            set{strPostCode2 = value;}
        }
        public string Country2
        {
            get{return strCountry2;}
            set{strCountry2 = value;}
        }

        public string City3
        {
            get{return strCity3;}
            set{strCity3 = value;}
        }
        public string County3
        {
            get{return strCounty3;}
            set{strCounty3 = value;}
        }
        public string PostCode3
        {
            get{return strPostCode3;}
            set{strPostCode3 = value;}
        }
        public string Country3
        {
            get{return strCountry3;}
            set{strCountry3 = value;}
        }

        public string City4
        {
            get{return strCity4;}
            set{strCity4 = value;}
        }
        public string County4
        {
            get{return strCounty4;}
            set{strCounty4 = value;}
        }
        public string PostCode4
        {
            get{return strPostCode4;}
            set{strPostCode4 = value;}
        }
        public string Country4
        {
            get{return strCountry4;}
            set{strCountry4 = value;}
        }

        public string City5
        {
            get{return strCity5;}
            set{strCity5 = value;}
        }
        public string County5
        {
            get{return strCounty5;}
            set{strCounty5 = value;}
        }
        public string PostCode5
        {
            get{return strPostCode5;}
            set{strPostCode5 = value;}
        }
        public string Country5
        {
            get{return strCountry5;}
            set{strCountry5 = value;}
        }

        public string City6
        {
            get{return strCity6;}
            set{strCity6 = value;}
        }
        public string County6
        {
            get{return strCounty6;}
            set{strCounty6 = value;}
        }
        public string PostCode6
        {
            get{return strPostCode6;}
            set{strPostCode6 = value;}
        }
        public string Country6
        {
            get{return strCountry6;}
            set{strCountry6 = value;}
        }

        /// <summary>
        /// Phone, mobile, fax, email, web and the two Other values are held as entered, with no
        /// format check in these setters.
        /// </summary>
        public string Phone1
        {
            get{return strPhone1;}
            set{strPhone1 = value;}
        }
        public string Phone2
        {
            get{return strPhone2;}
            set{strPhone2 = value;}
        }
        public string Mobile1
        {
            get{return strMobile1;}
            set{strMobile1 = value;}
        }
        public string Mobile2
        {
            get{return strMobile2;}
            set{strMobile2 = value;}
        }
        public string SkypeID
        {
            get { return strSkypeID; }
            set { strSkypeID = value; }
        }
        public string Fax
        {
            get{return strFax;}
            set{strFax = value;}
        }
        public string Email1
        {
            get{return strEmail1;}
            set{strEmail1 = value;}
        }
        public string Email2
        {
            get{return strEmail2;}
            set{strEmail2 = value;}
        }
        public string Web
        {
            get{return strWeb;}
            set{strWeb = value;}
        }
        public string Other1
        {
            get{return strOther1;}
            set{strOther1 = value;}
        }
        public string Other2
        {
            get{return strOther2;}
            set{strOther2 = value;}
        }
        
        /// <summary>
        /// The client status and marital status descriptions are kept as text beside their IDs and
        /// are not derived from them here.
        /// </summary>
        public string ClientStatusDesc
        {
            get{return strClientStatusDesc;}
            set{strClientStatusDesc = value;}
        }
        public string MaritalStatusDesc
        {
            get{return strMaritalStatusDesc;}
            set{strMaritalStatusDesc = value;}
        }
        
        /// <summary>
        /// SetLock writes this on failure and ReleaseLock writes it when an exception is caught. A
        /// successful call leaves any earlier message in place, so the message is only meaningful
        /// after a false return.
        /// </summary>
        public string ErrorMsg
		{
			set{strErrMsg = value;}
			get{return strErrMsg;}
		}

        /// <summary>
        /// SetLock and ReleaseLock pass this to UserLock exactly as it is.
        /// </summary>
        public SqlConnection Connection
        {
            set{sqlConn = value;}
            get{return sqlConn;}
        }
  
        /// <summary>
        /// Each "Mandatory" property is a string setting held per field. Nothing here tests or
        /// interprets its value, so enforcing it is left to the code that reads them.
        /// </summary>
        public string ParentMandatory
		{
			set{strParentMandatory = value;}
			get{return strParentMandatory;}
		}
        public string CampaignMandatory
        {
            set{strCampaignMandatory = value;}
            get{return strCampaignMandatory;}
        }
        public string ClientSourceMandatory
		{
			set{strClientSourceMandatory = value;}
			get{return strClientSourceMandatory;}
		}
        public string RefByMandatory
		{
			set{strRefByMandatory = value;}
			get{return strRefByMandatory;}
		}
        public string OrgPartnerMandatory
		{
			set{strOrgPartnerMandatory = value;}
			get{return strOrgPartnerMandatory;}
		}
        public string TakeOnDateMandatory
		{
			set{strTakeOnDateMandatory = value;}
			get{return strTakeOnDateMandatory;}
		}
        public string BusinessTypeMandatory
		{
			set{strBusinessTypeMandatory = value;}
			get{return strBusinessTypeMandatory;}
		}
        public string NominalMandatory
		{
			set{strNominalMandatory = value;}
			get{return strNominalMandatory;}
		}
        public string VATMandatory
		{
			set{strVATMandatory = value;}
			get{return strVATMandatory;}
		}
        public string CurrencyMandatory
		{
			set{strCurrencyMandatory = value;}
			get{return strCurrencyMandatory;}
		}
        public string CreditTermsMandatory
		{
			set{strCreditTermsMandatory = value;}
			get{return strCreditTermsMandatory;}
		}
        public string SettlementDaysMandatory
		{
			set{strSettlementDaysMandatory = value;}
			get{return strSettlementDaysMandatory;}
		}
        public string SettlementDiscMandatory
		{
			set{strSettlementDiscMandatory = value;}
			get{return strSettlementDiscMandatory;}
		}
        public string WIPDiscMandatory
		{
			set{strWIPDiscMandatory = value;}
			get{return strWIPDiscMandatory;}
		}
        public string FeesLimitMandatory
		{
			set{strFeesLimitMandatory = value;}
			get{return strFeesLimitMandatory;}
		}
        public string FeesBudgetMandatory
		{
			set{strFeesBudgetMandatory = value;}
			get{return strFeesBudgetMandatory;}
		}
        public string FeesBudgetDtMandatory
		{
			set{strFeesBudgetDtMandatory = value;}
			get{return strFeesBudgetDtMandatory;}
		}
        public string FeesProvMandatory
		{
			set{strFeesProvMandatory = value;}
			get{return strFeesProvMandatory;}
		}
        public string FeesProvDtMandatory
		{
			set{strFeesProvDtMandatory = value;}
			get{return strFeesProvDtMandatory;}
		}
        public string GroupWIPLimitMandatory
		{
			set{strGroupWIPLimitMandatory = value;}
			get{return strGroupWIPLimitMandatory;}
		}
        public string WIPLimitMandatory
		{
			set{strWIPLimitMandatory = value;}
			get{return strWIPLimitMandatory;}
		}
        public string WIPBudgetMandatory
		{
			set{strWIPBudgetMandatory = value;}
			get{return strWIPBudgetMandatory;}
		}
        public string WIPBudgetDtMandatory
		{
			set{strWIPBudgetDtMandatory = value;}
			get{return strWIPBudgetDtMandatory;}
		}
        public string WIPProvMandatory
		{
			set{strWIPProvMandatory = value;}
			get{return strWIPProvMandatory;}
		}
        public string WIPProvDtMandatory
		{
			set{strWIPProvDtMandatory = value;}
			get{return strWIPProvDtMandatory;}
		}
        public string OfficeMandatory
		{
			set{strOfficeMandatory = value;}
			get{return strOfficeMandatory;}
		}
        public string PartnerMandatory
		{
			set{strPartnerMandatory = value;}
			get{return strPartnerMandatory;}
		}
        public string DeptMandatory
		{
			set{strDeptMandatory = value;}
			get{return strDeptMandatory;}
		}
        public string ManagerMandatory
		{
			set{strManagerMandatory = value;}
			get{return strManagerMandatory;}
		}
        public string LeadStaffMandatory
		{
			set{strLeadStaffMandatory = value;}
			get{return strLeadStaffMandatory;}
		}
        
		/// <summary>
		/// These flags follow the address properties one to one, Addr11Mandatory to
		/// Addr64Mandatory, together with each block's City, County, Country and PostCode flags.
		/// </summary>
		public string Addr11Mandatory
		{
			set{strAddr11Mandatory = value;}
			get{return strAddr11Mandatory;}
		}
        public string Addr12Mandatory
		{
			set{strAddr12Mandatory = value;}
			get{return strAddr12Mandatory;}
		}
        public string Addr13Mandatory
		{
			set{strAddr13Mandatory = value;}
			get{return strAddr13Mandatory;}
		}
        public string Addr14Mandatory
		{
			set{strAddr14Mandatory = value;}
			get{return strAddr14Mandatory;}
		}
        
        public string City1Mandatory
		{
			set{strCity1Mandatory = value;}
			get{return strCity1Mandatory;}
		}        
        public string County1Mandatory
        {
            set{strCounty1Mandatory = value;}
            get{return strCounty1Mandatory;}
        }        
        public string Country1Mandatory
		{
			set{strCountry1Mandatory = value;}
			get{return strCountry1Mandatory;}
		}        
        public string PostCode1Mandatory
		{
			set{strPostCode1Mandatory = value;}
			get{return strPostCode1Mandatory;}
		}        
		
        public string Addr21Mandatory
		{
			set{strAddr21Mandatory = value;}
			get{return strAddr21Mandatory;}
		}
        public string Addr22Mandatory
		{
			set{strAddr22Mandatory = value;}
			get{return strAddr22Mandatory;}
		}
        public string Addr23Mandatory
		{
			set{strAddr23Mandatory = value;}
			get{return strAddr23Mandatory;}
		}
        public string Addr24Mandatory
		{
			set{strAddr24Mandatory = value;}
			get{return strAddr24Mandatory;}
		}
        
        public string City2Mandatory
		{
			set{strCity2Mandatory = value;}
			get{return strCity2Mandatory;}
		}        
        public string  County2Mandatory
        {
            set{strCounty2Mandatory = value;}
            get{return strCounty2Mandatory;}
        }        
        public string Country2Mandatory
		{
			set{strCountry2Mandatory = value;}
			get{return strCountry2Mandatory;}
		}        
        public string PostCode2Mandatory
		{
			set{strPostCode2Mandatory = value;}
			get{return strPostCode2Mandatory;}
		}
        
        public string Addr31Mandatory
		{
			set{strAddr31Mandatory = value;}
			get{return strAddr31Mandatory;}
		}
        public string Addr32Mandatory
		{
			set{strAddr32Mandatory = value;}
			get{return strAddr32Mandatory;}
		}
        public string Addr33Mandatory
		{
			set{strAddr33Mandatory = value;}
			get{return strAddr33Mandatory;}
		}
        public string Addr34Mandatory
		{
			set{strAddr34Mandatory = value;}
			get{return strAddr34Mandatory;}
		}
        
        public string City3Mandatory
		{
			set{strCity3Mandatory = value;}
			get{return strCity3Mandatory;}
		}        
        public string County3Mandatory
        {
            set{strCounty3Mandatory = value;}
            get{return strCounty3Mandatory;}
        }        
        public string Country3Mandatory
		{
			set{strCountry3Mandatory = value;}
			get{return strCountry3Mandatory;}
		}        
        public string PostCode3Mandatory
		{
			set{strPostCode3Mandatory = value;}
			get{return strPostCode3Mandatory;}
		}
        
        public string Addr41Mandatory
		{
			set{strAddr41Mandatory = value;}
			get{return strAddr41Mandatory;}
		}
        public string Addr42Mandatory
		{
			set{strAddr42Mandatory = value;}
			get{return strAddr42Mandatory;}
		}
        public string Addr43Mandatory
		{
			set{strAddr43Mandatory = value;}
			get{return strAddr43Mandatory;}
		}
        public string Addr44Mandatory
		{
			set{strAddr44Mandatory = value;}
			get{return strAddr44Mandatory;}
		}
        
        public string City4Mandatory
		{
			set{strCity4Mandatory = value;}
			get{return strCity4Mandatory;}
		}        
        public string County4Mandatory
        {
            set{strCounty4Mandatory = value;}
            get{return strCounty4Mandatory;}
        }        
        public string Country4Mandatory
		{
			set{strCountry4Mandatory = value;}
			get{return strCountry4Mandatory;}
		}        
        public string PostCode4Mandatory
		{
			set{strPostCode4Mandatory = value;}
			get{return strPostCode4Mandatory;}
		}
        
        public string Addr51Mandatory
		{
			set{strAddr51Mandatory = value;}
			get{return strAddr51Mandatory;}
		}
        public string Addr52Mandatory
		{
			set{strAddr52Mandatory = value;}
			get{return strAddr52Mandatory;}
		}
        public string Addr53Mandatory
		{
			set{strAddr53Mandatory = value;}
			get{return strAddr53Mandatory;}
		}
        public string Addr54Mandatory
		{
			set{strAddr54Mandatory = value;}
			get{return strAddr54Mandatory;}
		}

        public string City5Mandatory
		{
			set{strCity5Mandatory = value;}
			get{return strCity5Mandatory;}
		}        
        public string County5Mandatory
        {
            set{strCounty5Mandatory = value;}
            get{return strCounty5Mandatory;}
        }        
        public string Country5Mandatory
		{
			set{strCountry5Mandatory = value;}
			get{return strCountry5Mandatory;}
		}        
        public string PostCode5Mandatory
		{
			set{strPostCode5Mandatory = value;}
			get{return strPostCode5Mandatory;}
		}
        
        public string Addr61Mandatory
		{
			set{strAddr61Mandatory = value;}
			get{return strAddr61Mandatory;}
		}
        public string Addr62Mandatory
		{
			set{strAddr62Mandatory = value;}
			get{return strAddr62Mandatory;}
		}
        public string Addr63Mandatory
		{
			set{strAddr63Mandatory = value;}
			get{return strAddr63Mandatory;}
		}
        public string Addr64Mandatory
		{
			set{strAddr64Mandatory = value;}
			get{return strAddr64Mandatory;}
		}

        public string City6Mandatory
		{
			set{strCity6Mandatory = value;}
			get{return strCity6Mandatory;}
		}        
        public string County6Mandatory
        {
            set{strCounty6Mandatory = value;}
            get{return strCounty6Mandatory;}
        }        
        public string Country6Mandatory
		{
			set{strCountry6Mandatory = value;}
			get{return strCountry6Mandatory;}
		}        
        public string PostCode6Mandatory
		{
			set{strPostCode6Mandatory = value;}
			get{return strPostCode6Mandatory;}
		}
        /// <summary>
        /// The contact position ID, like the other IDs here, accepts any integer without a lookup.
        /// </summary>
        public int ClientContactPositionID
        {
            set { intClientContactPositionID = value; }
            get { return intClientContactPositionID; }
        }
        public string ClientContactPositionMandatory
        {
            set { strClientContactPositionMandatory = value; }
            get { return strClientContactPositionMandatory; }
        }
        public string PhoneMandatory
		{
			set{strPhoneMandatory = value;}
			get{return strPhoneMandatory;}
		}
        public string MobileMandatory
		{
			set{strMobileMandatory = value;}
			get{return strMobileMandatory;}
		}		
        public string FaxMandatory
		{
			set{strFaxMandatory = value;}
			get{return strFaxMandatory;}
		}
        public string EmailMandatory
		{
			set{strEmailMandatory = value;}
			get{return strEmailMandatory;}
		}		
        public string WebMandatory
		{
			set{strWebMandatory = value;}
			get{return strWebMandatory;}
		}		
        public string YearEndMandatory
		{
			set{strYearEndMandatory = value;}
			get{return strYearEndMandatory;}
		}		
        public string AnnualReturnMandatory
		{
			set{strAnnualReturnMandatory = value;}
			get{return strAnnualReturnMandatory;}
		}		
        public string Ref1
        {
            set{ref1 = value;}
            get{return ref1;}
        }
        public string Ref2
        {
            set{ref2 = value;}
            get{return ref2;}
        }
        public string Ref3
        {
            set{ref3 = value;}
            get{return ref3;}
        }
        public int DeadLineCountryID
        {
            get { return intDeadLineCountryID; }
            set { intDeadLineCountryID = value; }
        }

        /// <summary>
        /// The cost centre ID, code and name are set separately, and nothing keeps the code and
        /// name matching the ID.
        /// </summary>
        public int CostCentreID
        {
            set { intCostCentreID = value; }
            get { return intCostCentreID; }
        }
        public string CostCentreCode
        {
            set { strCostCentreCode = value; }
            get { return strCostCentreCode; }
        }
        public string CostCentreName
        {
            set { strCostCentreName = value; }
            get { return strCostCentreName; }
        }

        public bool SetLock()
        {
            try
            {
                bool		boolResult;
                // A new UserLock per call carries the connection, user, code and ID for this one
                // request.
                UserLock	objLock = new UserLock();
                objLock.Connection = this.Connection;
                objLock.UserID = UserID;
                // ReleaseLock sends the same "CL" code with ID as LockUNO, so a lock taken here is
                // released only by a matching call.
                objLock.LockCode = "CL";
                objLock.LockUNO = ID;
                // The name is fetched before the lock is attempted and is used only in the failure
                // message. If GetClientName returns false, the message ends with an empty name.
                string strClientName = GetClientName() ? Name : "";
                boolResult = objLock.Insertlock();
                if (!boolResult)
                {
                    // The UserLock message is followed directly by "Client: " and the name, with
                    // no separator added between them.
                    ErrorMsg = objLock.ErrorMsg + "Client: " + strClientName;
                }
                return boolResult;
            }
            catch (Exception ex)
            {
                // Any exception, whether from GetClientName or Insertlock, is stored as its full
                // text and turned into a false return.
                ErrorMsg = ex.ToString();
                return false;
            }
        }

        public bool ReleaseLock()
        {
            try
            {
                UserLock	objLock = new UserLock();
                objLock.Connection = this.Connection;
                objLock.UserID = UserID;
                objLock.LockCode = "CL";
                objLock.LockUNO = ID;
                // The result of Releaselock passes straight through. A false result that comes
                // without an exception leaves ErrorMsg unchanged.
                return objLock.Releaselock();
            }
            catch (Exception ex)
            {
                ErrorMsg = ex.ToString();
                return false;
            }
        }

        #region Private Methods
        /// <summary>
        /// Draws RefID from 1 to 99999998, because Random.Next excludes its upper bound, and
        /// returns true whenever the stored RefID is non-zero.
        /// </summary>
        private bool GenerateID()
		{
			int		intRefID = 0;
            Random rNum = new Random();
			
            intRefID = rNum.Next(1,99999999);
			RefID = intRefID;
			if (RefID == 0) return false;
			else return true;
		}

        private void AddDateParameter(SqlCommand objCmd,string strParameterName, DateTime dtValue)
		{	
			objCmd.Parameters.Add(new SqlParameter(strParameterName,System.Data.SqlDbType.DateTime));
			// A date in year 1, such as an unset field or dtNull, becomes DBNull, because the SQL
			// DateTime type cannot hold that year. Any later date is sent as it is.
			objCmd.Parameters[strParameterName].Value = dtValue.Year>1? dtValue : System.Convert.DBNull;
		}

		private void AddCharParameter(SqlCommand objCmd, string strParameterName, string strValue)
		{
			// Trimming first means "  AB " is sent as "AB". A null string makes Trim throw before
			// any parameter is added.
			strValue = strValue.Trim();
			objCmd.Parameters.Add(new SqlParameter(strParameterName,System.Data.SqlDbType.Char));
			objCmd.Parameters[strParameterName].Value = strValue.Length>0? strValue : "";
		}

        private void AddNTextParameter(SqlCommand objCmd, string strParameterName, string strValue)
        {
            // Applies the same trimming as AddCharParameter but types the parameter as NText, for
            // long Unicode text.
            strValue = strValue.Trim();
            objCmd.Parameters.Add(new SqlParameter(strParameterName, System.Data.SqlDbType.NText));
            objCmd.Parameters[strParameterName].Value = strValue.Length > 0 ? strValue : "";
        }
        
        private void AddIntParameter(SqlCommand objCmd, string strParameterName, int iValue)
		{
			objCmd.Parameters.Add(new SqlParameter(strParameterName,System.Data.SqlDbType.Int));
			objCmd.Parameters[strParameterName].Value = iValue;
		}
		
        private void AddDblParameter(SqlCommand objCmd, string strParameterName, double dblValue)
		{
			// Float is the SQL type that holds the full range of a C# double, so the value is
			// passed without narrowing.
			objCmd.Parameters.Add(new SqlParameter(strParameterName,System.Data.SqlDbType.Float));
			objCmd.Parameters[strParameterName].Value = dblValue;
		}
        #endregion
    }
}
