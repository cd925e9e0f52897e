/*
 * Part of the Staff class that sets up a new instance, holds its database connection, adds typed
 * SqlCommand parameters, and exposes staff data through properties. The constructor clears the
 * transaction, sets the dtNull "no date" value, zeroes intID and then calls InitDatabaseFields.
 * Each Add*Parameter helper adds one named parameter to a command and sets its value, mapping
 * unset input on the way: a year-1 date becomes a database null, null or blank VarChar text
 * becomes an empty string, and null or blank NText becomes a database null. The rest is plain
 * get/set properties over personal, address, contact, audit, out-of-office and timesheet fields,
 * plus getter-only Is*Mandatory flags that report whether each field must be filled in.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace VelroZo
{
	public partial class Staff	
	{
		/// <summary>
		/// "All" means no access limit. FetchGridData checks strAccess only when intFilterID is
		/// above zero.
		/// </summary>
		public string strAccess = "All";
		public int intFilterID = 0;
		
		public Staff()
		{
			// Every instance starts with no transaction, whatever any earlier Staff object used.
			objTransaction = null;
			// dtNull stands for "no date". AddDateParameter turns any value in year 1 into a
			// database null.
			dtNull = new DateTime(1, 1, 1);
			// intID starts at zero and is set before InitDatabaseFields runs, so that call sees
			// the ID, the transaction and dtNull already in their starting state.
			intID = 0;
			
			// InitDatabaseFields runs last, so any value it assigns overrides the assignments
			// above and the field initializers.
			InitDatabaseFields();
		}

		/// <summary>
		/// The setter only stores the reference. It does not open, close or check the connection,
		/// so the caller manages its state.
		/// </summary>
		public SqlConnection Connection
		{
			get
			{
				return objConnection;
			}
			set
			{
				objConnection = value;
			}
		}

		/// <summary>
		/// A DateTime in year 1, such as dtNull, is stored as a database null, so an unset date
		/// never reaches SQL Server as a real value.
		/// </summary>
		private void AddDateParameter(SqlCommand objCmd, string strParameterName, DateTime dtValue)
		{
			// The parameter is added first and then its value is set through the collection's name
			// indexer, so strParameterName is used both to create the parameter and to find it
			// again.
			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.DateTime));
			// Example: dtNull has Year 1 and is sent as DBNull. Any date in year 2 or later, even
			// 1 Jan 0002, is sent unchanged.
			objCmd.Parameters[strParameterName].Value = dtValue.Year > 1 ? dtValue : Convert.DBNull;
		}

		/// <summary>
		/// A null or blank string is stored as an empty string, not a database null, and
		/// surrounding spaces are always trimmed off.
		/// </summary>
		private void AddCharParameter(SqlCommand objCmd, string strParameterName, string strValue)
		{
			// The null case is handled before Trim, which would throw on a null string.
			if(strValue == null )
			{
				objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.VarChar));
				objCmd.Parameters[strParameterName].Value = "";
			}
			else
			{
				// Trimming comes before the length check, so whitespace-only input counts as
				// blank.
				strValue = strValue.Trim();
				objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.VarChar));
				// Example: "  Ann " is stored as "Ann", while "   " trims to length 0 and is
				// stored as "". That makes null, blank and whitespace-only input all the same
				// empty string.
				objCmd.Parameters[strParameterName].Value = strValue.Length > 0 ? strValue : "";
			}
		}

		/// <summary>
		/// Unlike AddCharParameter, null and blank text are both stored as a database null. The
		/// null case is given the Char type, and the other cases NText.
		/// </summary>
		private void AddNTextParameter(SqlCommand objCmd, string strParameterName, string strValue)
		{
			if(strValue == null )
			{
				objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Char));
				objCmd.Parameters[strParameterName].Value = Convert.DBNull;
			}
			else
			{
				strValue = strValue.Trim();
				objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.NText));
				// Example: " note " is stored as NText "note", while "   " trims to length 0 and
				// becomes DBNull.
				objCmd.Parameters[strParameterName].Value = strValue.Length > 0 ? strValue : Convert.DBNull;
			}
		}

		/// <summary>
		/// Unlike the date and text helpers, no value is mapped to null here: zero is sent as the
		/// integer 0.
		/// </summary>
		private void AddIntParameter(SqlCommand objCmd, string strParameterName, int intValue)
		{
			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Int));
			objCmd.Parameters[strParameterName].Value = intValue;
		}
		/// <summary>
		/// The double is sent as SQL float with no rounding and no null mapping, so 0.0 is stored
		/// as 0.
		/// </summary>
		private void AddDblParameter(SqlCommand objCmd, string strParameterName, double dblValue)
		{
			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Float));
			objCmd.Parameters[strParameterName].Value = dblValue;
		}
	
		/// <summary>
		/// Field initializers run before the constructor body, so these timesheet, sysadm and
		/// last-ten settings already hold false or "" when InitDatabaseFields is called.
		/// </summary>
		private bool boolTSAlert = false;
		private string strTSFreq = "";
		private string strTSTolerance = "";
		private string strSysadm = "";
		private string strLastTen = "";
		/// <summary>
		/// intCallTypeID is public and also backs CallTypeID, so writes through either one change
		/// the same value.
		/// </summary>
		public int intCallTypeID = 0;

		public string QualificationDesc
		{
			get
			{
				return strQualificationDesc;
			}
			set
			{
				strQualificationDesc = value;
			}
		}

		/// <summary>
		/// No check is made here. A year-1 value such as dtNull is written as a database null only
		/// if it is saved through AddDateParameter.
		/// </summary>
		public System.DateTime DateOfBirth
		{
			get
			{
				return dtDateOfBirth;
			}
			set
			{
				dtDateOfBirth = value;
			}
		}

		public int MaritalStatusID
		{
			get
			{
				return intMaritalStatusID;
			}
			set
			{
				intMaritalStatusID = value;
			}
		}

		public string SpouseName
		{
			get
			{
				return strSpouseName;
			}
			set
			{
				strSpouseName = value;
			}
		}
		public string Categories
		{
			get
			{
				return strCategories;
			}
			set
			{
				strCategories = value;
			}
		}

		public string CategoriesDesc
		{
			get
			{
				return strCategoriesDesc;
			}
			set
			{
				strCategoriesDesc = value;
			}
		}
		
		public string OutOfOffice
		{
			get
			{
				return strOutOfOffice;
			}
			set
			{
				strOutOfOffice = value;
			}
		}
		
		/// <summary>
		/// Same rule as the other dates: a year-1 value means "until not set" only once it passes
		/// through AddDateParameter.
		/// </summary>
		public System.DateTime OutOfOfficeUntil
		{
			get
			{
				return dtOutOfOfficeUntil;
			}
			set
			{
				dtOutOfOfficeUntil = value;
			}
		}
		
		/// <summary>
		/// Any int is accepted, including zero or negative values, with no lookup of the staff
		/// member it refers to.
		/// </summary>
		public int AlternativeStaffID
		{
			get
			{
				return intAlternativeStaffID;
			}
			set
			{
				intAlternativeStaffID = value;
			}
		}

		public string OutOfOfficeMessage
		{
			get
			{
				return strOutOfOfficeMessage;
			}
			set
			{
				strOutOfOfficeMessage = value;
			}
		}

		/// <summary>
		/// The audit properties CreatedBy, CreatedOn, LastChangedBy and LastChangedOn are plain
		/// settable values; nothing in them stamps a user or time on its own.
		/// </summary>
		public int CreatedBy
		{
			get
			{
				return intCreatedBy;
			}
			set
			{
				intCreatedBy = value;
			}
		}

		public System.DateTime CreatedOn
		{
			get
			{
				return dtCreatedOn;
			}
			set
			{
				dtCreatedOn = value;
			}
		}
		
		public int LastChangedBy
		{
			get
			{
				return intLastChangedBy;
			}
			set
			{
				intLastChangedBy = value;
			}
		}
		
		public System.DateTime LastChangedOn
		{
			get
			{
				return dtLastChangedOn;
			}
			set
			{
				dtLastChangedOn = value;
			}
		}

		public int TitleID
		{
			get
			{
				return intTitleID;
			}
			set
			{
				intTitleID = value;
			}
		}

		public string TitleDesc
		{
			get
			{
				return strTitleDesc;
			}
			set
			{
				strTitleDesc = value;
			}
		}

		public string FirstName
		{
			get
			{
				return strFirstName;
			}
			set
			{
				strFirstName = value;
			}
		}

		public string MiddleName
		{
			get
			{
				return strMiddleName;
			}
			set
			{
				strMiddleName = value;
			}
		}

		public string LastName
		{
			get
			{
				return strLastName;
			}
			set
			{
				strLastName = value;
			}
		}

		public int SuffixID
		{
			get
			{
				return intSuffixID;
			}
			set
			{
				intSuffixID = value;
			}
		}
		
		public string Suffix
		{
			get
			{
				return strSuffix;
			}
			set
			{
				strSuffix = value;
			}
		}

		public string Gender
		{
			get
			{
				return strGender;
			}
			set
			{
				strGender = value;
			}
		}

		public string FormalSalutation
		{
			get
			{
				return strFormalSalutation;
			}
			set
			{
				strFormalSalutation = value;
			}
		}

		/// <summary>
		/// The backing field is spelled strInformalsalutation with a lower-case s, so a search for
		/// strInformalSalutation does not find it.
		/// </summary>
		public string InformalSalutation
		{
			get
			{
				return strInformalsalutation;
			}
			set
			{
				strInformalsalutation = value;
			}
		}

		/// <summary>
		/// The first address block is Addr11 to Addr14 with City1, County1, PostCode1 and Country1;
		/// the second is Addr21 to Addr24 with the matching names ending in 2.
		/// </summary>
		public string Addr11
		{
			get
			{
				return strAddr11;
			}
			set
			{
				strAddr11 = value;
			}
		}

		public string Addr12
		{
			get
			{
				return strAddr12;
			}
			set
			{
				strAddr12 = value;
			}
		}

		public string Addr13
		{
			get
			{
				return strAddr13;
			}
			set
			{
				strAddr13 = value;
			}
		}

		public string Addr14
		{
			get
			{
				return strAddr14;
			}
			set
			{
				strAddr14 = value;
			}
		}

		public string Addr21
		{
			get
			{
				return strAddr21;
			}
			set
			{
				strAddr21 = value;
			}
		}

		public string Addr22
		{
			get
			{
				return strAddr22;
			}
			set
			{
				strAddr22 = value;
			}
		}
		
		public string Addr23
		{
			get
			{
				return strAddr23;
			}
			set
			{
				strAddr23 = value;
			}
		}
		
		public string Addr24
		{
			get
			{
				return strAddr24;
			}
			set
			{
				strAddr24 = value;
			}
		}
		
		public string City1
		{
			get
			{
				return strCity1;
			}
			set
			{
				strCity1 = value;
			}
		}
		
		public string County1
		{
			get
			{
				return strCounty1;
			}
			set
			{
				strCounty1 = value;
			}
		}
		
		public string PostCode1
		{
			get
			{
				return strPostCode1;
			}
			set
			{
				strPostCode1 = value;
			}
		}
		
		public string Country1
		{
			get
			{
				return strCountry1;
			}
			set
			{
				strCountry1 = value;
			}
		}
		
		public string City2
		{
			get
			{
				return strCity2;
			}
			set
			{
				strCity2 = value;
			}
		}
		
		public string County2
		{
			get
			{
				return strCounty2;
			}
			set
			{
				strCounty2 = value;
			}
		}

		public string PostCode2
		{
			get
			{
				return strPostCode2;
			}
			set
			{
				strPostCode2 = value;
			}
		}
		
		public string Country2
		{
			get
			{
				return strCountry2;
			}
			set
			{
				strCountry2 = value;
			}
		}

		/// <summary>
		/// Contact values are stored exactly as assigned, without trimming; blanks are only changed
		/// when they pass through AddCharParameter or AddNTextParameter.
		/// </summary>
		public string Phone1
		{
			get
			{
				return strPhone1;
			}
			set
			{
				strPhone1 = value;
			}
		}

		public string Phone2
		{
			get
			{
				return strPhone2;
			}
			set
			{
				strPhone2 = value;
			}
		}

		public string Mobile1
		{
			get
			{
				return strMobile1;
			}
			set
			{
				strMobile1 = value;
			}
		}

		public string Mobile2
		{
			get
			{
				return strMobile2;
			}
			set
			{
				strMobile2 = value;
			}
		}

		public string Fax
		{
			get
			{
				return strFax;
			}
			set
			{
				strFax = value;
			}
		}

		public string Email1
		{
			get
			{
				return strEmail1;
			}
			set
			{
				strEmail1 = value;
			}
		}
		
		public string Email2
		{
			get
			{
				return strEmail2;
			}
			set
			{
				strEmail2 = value;
			}
		}

		public string Web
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
		
		public string Other1
		{
			get
			{
				return strOther1;
			}
			set
			{
				strOther1 = value;
			}
		}

		public string Other2
		{
			get
			{
				return strOther2;
			}
			set
			{
				strOther2 = value;
			}
		}
		
		public string OfficeDesc
		{
			get
			{
				return strOfficeDesc;
			}
			set
			{
				strOfficeDesc = value;
			}
		}
		public string DeptDesc
		{
			get
			{
				return strDeptDesc;
			}
			set
			{
				strDeptDesc = value;
			}
		}

		public string StaffGradeDesc
		{
			get
			{
				return strStaffGradeDesc;
			}
			set
			{
				strStaffGradeDesc = value;
			}
		}
		public string StaffStatusDesc
		{
			get
			{
				return strStaffStatusDesc;
			}
			set
			{
				strStaffStatusDesc = value;
			}
		}

		public string MaritalStatusDesc
		{
			get
			{
				return strMaritalStatusDesc;
			}
			set
			{
				strMaritalStatusDesc = value;
			}
		}
		
		/// <summary>
		/// The Is*Mandatory properties have getters only, so callers can read which fields are
		/// required but cannot change the flags through them.
		/// </summary>
		public bool IsTypeMandatory
		{
			get
			{
				return boolTypeMandatory;
			}
		}

		public bool IsDefWIPMandatory
		{
			get
			{
				return boolDefWIPMandatory;
			}
		}
		public bool IsDefNonChWIPMandatory
		{
			get
			{
				return boolDefNonChWIPMandatory;
			}
		}

		public bool IsDefCostCentreMandatory
		{
			get
			{
				return boolDefCostCentreMandatory;
			}
		}

		public bool IsBudgetOnMandatory
		{
			get
			{
				return boolBudgetOnMandatory;
			}
		}

		public bool IsBudgetChMandatory
		{
			get
			{
				return boolBudgetChMandatory;
			}
		}
		public bool IsBudgetNonChMandatory
		{
			get
			{
				return boolBudgetNonChMandatory;
			}
		}
		public bool IsAccUnitsMandatory
		{
			get
			{
				return boolAccUnitsMandatory;
			}
		}

		/// <summary>
		/// The first-address flags use bare names (IsAddr1Mandatory to IsAddr4Mandatory,
		/// IsCityMandatory, IsCountyMandatory, IsPostCodeMandatory, IsCountryMandatory) rather than
		/// a 1 suffix.
		/// </summary>
		public bool IsAddr1Mandatory
		{
			get
			{
				return boolAddr1Mandatory;
			}
		}
		public bool IsAddr2Mandatory
		{
			get
			{
				return boolAddr2Mandatory;
			}
		}
		public bool IsAddr3Mandatory
		{
			get
			{
				return boolAddr3Mandatory;
			}
		}
		public bool IsAddr4Mandatory
		{
			get
			{
				return boolAddr4Mandatory;
			}
		}
		public bool IsCityMandatory
		{
			get
			{
				return boolCityMandatory;
			}
		}
		public bool IsCountyMandatory
		{
			get
			{
				return boolCountyMandatory;
			}
		}
		public bool IsPostCodeMandatory
		{
			get
			{
				return boolPostCodeMandatory;
			}
		}
		public bool IsCountryMandatory
		{
			get
			{
				return boolCountryMandatory;
			}
		}

		/// <summary>
		/// The second-address flags use 21 to 24 and a 2 suffix, matching the Addr2x, City2,
		/// County2, PostCode2 and Country2 properties.
		/// </summary>
		public bool IsAddr21Mandatory
		{
			get
			{
				return boolAddr21Mandatory;
			}
		}
		public bool IsAddr22Mandatory
		{
			get
			{
				return boolAddr22Mandatory;
			}
		}
		public bool IsAddr23Mandatory
		{
			get
			{
				return boolAddr23Mandatory;
			}
		}
		public bool IsAddr24Mandatory
		{
			get
			{
				return boolAddr24Mandatory;
			}
		}
		public bool IsCity2Mandatory
		{
			get
			{
				return boolCity2Mandatory;
			}
		}
		public bool IsCounty2Mandatory
		{
			get
			{
				return boolCounty2Mandatory;
			}
		}
		public bool IsPostCode2Mandatory
		{
			get
			{
				return boolPostCode2Mandatory;
			}
		}
		public bool IsCountry2Mandatory
		{
			get
			{
				return boolCountry2Mandatory;
			}
		}
		
		/// <summary>
		/// Phone and mobile each have a single flag, while the values come in pairs (Phone1 and
		/// Phone2, Mobile1 and Mobile2).
		/// </summary>
		public bool IsPhoneMandatory 
		{
			get
			{
				return boolPhoneMandatory;
			}
		}
		public bool IsMobileMandatory 
		{
			get
			{
				return boolMobileMandatory;
			}
		}
		public bool IsFaxMandatory
		{
			get
			{
				return boolFaxMandatory;
			}
		}
		public bool IsEMailMandatory
		{
			get
			{
				return boolEMailMandatory;
			}
		}
		public bool IsWebMandatory 
		{
			get
			{
				return boolWebMandatory;
			}
		}

		public bool IsOfficeMandatory 
		{
			get
			{
				return boolOfficeMandatory;
			}
		}
		public bool IsDeptMandatory 
		{
			get
			{
				return boolDeptMandatory;
			}
		}

		public bool IsGradeMandatory 
		{
			get
			{
				return boolGradeMandatory;
			}
		}

		public bool IsStatusMandatory 
		{
			get
			{
				return boolStatusMandatory;
			}
		}
		public bool IsTitleMandatory 
		{
			get
			{
				return boolTitleMandatory;
			}
		}
		public bool IsTakeOnDateMandatory
		{
			get
			{
				return boolTakeOnDateMandatory;
			}
		}	
		public bool IsLeavingMandatory
		{
			get
			{
				return boolLeavingMandatory;
			}
		}

		/// <summary>
		/// Cost rates, charge-out rates and rate descriptions each have nine flags numbered 11 to
		/// 19, in matching order.
		/// </summary>
		public bool IsCostRate11Mandatory
		{
			get
			{
				return boolCostRate11Mandatory;
			}
		}
		public bool IsCostRate12Mandatory 
		{
			get
			{
				return boolCostRate12Mandatory;
			}
		}
		public bool IsCostRate13Mandatory
		{
			get
			{
				return boolCostRate13Mandatory;
			}
		}
		public bool IsCostRate14Mandatory
		{
			get
			{
				return boolCostRate14Mandatory;
			}
		}
		public bool IsCostRate15Mandatory
		{
			get
			{
				return boolCostRate15Mandatory;
			}
		}
		public bool IsCostRate16Mandatory
		{
			get
			{
				return boolCostRate16Mandatory;
			}
		}
		public bool IsCostRate17Mandatory
		{
			get
			{
				return boolCostRate17Mandatory;
			}
		}
		public bool IsCostRate18Mandatory
		{
			get
			{
				return boolCostRate18Mandatory;
			}
		}
		public bool IsCostRate19Mandatory
		{
			get
			{
				return boolCostRate19Mandatory;
			}
		}

		public bool IsChargeOutRate11Mandatory
		{
			get
			{
				return boolChargeOutRate11Mandatory;
			}
		}
		public bool IsChargeOutRate12Mandatory
		{
			get
			{
				return boolChargeOutRate12Mandatory;
			}
		}
		public bool IsChargeOutRate13Mandatory
		{
			get
			{
				return boolChargeOutRate13Mandatory;
			}
		}
		public bool IsChargeOutRate14Mandatory
		{
			get
			{
				return boolChargeOutRate14Mandatory;
			}
		}
		public bool IsChargeOutRate15Mandatory
		{
			get
			{
				return boolChargeOutRate15Mandatory;
			}
		}
		public bool IsChargeOutRate16Mandatory
		{
			get
			{
				return boolChargeOutRate16Mandatory;
			}
		}
		public bool IsChargeOutRate17Mandatory
		{
			get
			{
				return boolChargeOutRate17Mandatory;
			}
		}
		public bool IsChargeOutRate18Mandatory
		{
			get
			{
				return boolChargeOutRate18Mandatory;
			}
		}
		public bool IsChargeOutRate19Mandatory
		{
			get
			{
				return boolChargeOutRate19Mandatory;
			}
		}

		public bool IsRateDesc11Mandatory
		{
			get
			{
				return boolRateDesc11Mandatory;
			}
		}
		public bool IsRateDesc12Mandatory
		{
			get
			{
				return boolRateDesc12Mandatory;
			}
		}
		public bool IsRateDesc13Mandatory
		{
			get
			{
				return boolRateDesc13Mandatory;
			}
		}
		public bool IsRateDesc14Mandatory
		{
			get
			{
				return boolRateDesc14Mandatory;
			}
		}
		public bool IsRateDesc15Mandatory
		{
			get
			{
				return boolRateDesc15Mandatory;
			}
		}
		public bool IsRateDesc16Mandatory
		{
			get
			{
				return boolRateDesc16Mandatory;
			}
		}
		public bool IsRateDesc17Mandatory
		{
			get
			{
				return boolRateDesc17Mandatory;
			}
		}
		public bool IsRateDesc18Mandatory
		{
			get
			{
				return boolRateDesc18Mandatory;
			}
		}
		public bool IsRateDesc19Mandatory
		{
			get
			{
				return boolRateDesc19Mandatory;
			}
		}

		/// <summary>
		/// Mileage and transfer rates each have a single flag, numbered 1.
		/// </summary>
		public bool IsMileageRate1Mandatory
		{
			get
			{
				return boolMileageRate1Mandatory;
			}
		}
		public bool IsTransferRate1Mandatory
		{
			get
			{
				return boolTransferRate1Mandatory;
			}
		}

		/// <summary>
		/// TSAlert, TSFreq and TSTolerance read and write the private timesheet fields declared
		/// above; TSFreq and TSTolerance are kept as strings, not numbers.
		/// </summary>
		public bool TSAlert
		{
			get
			{
				return boolTSAlert;
			}
			set
			{
				boolTSAlert = value;
			}
		}

		public string TSFreq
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

		public string TSTolerance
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
		/// Like the other dates, a year-1 start date is written as a database null when saved
		/// through AddDateParameter.
		/// </summary>
		public System.DateTime TSMonitoringStartDate
		{
			get
			{
				return dtTSMonitoringStartDate;
			}
			set
			{
				dtTSMonitoringStartDate = value;
			}
		}

		public string Sysadm
		{
			get
			{
				return strSysadm;
			}
			set
			{
				strSysadm = value;
			}
		}

		/// <summary>
		/// The property name differs from its backing field strLastTen, and the value is a string,
		/// not a bool.
		/// </summary>
		public string ShowLastTenClients
		{
			get
			{
				return strLastTen;
			}
			set
			{
				strLastTen = value;
			}
		}

		/// <summary>
		/// This property wraps the public intCallTypeID field, so code may read or write either
		/// one.
		/// </summary>
		public int CallTypeID
		{
			get
			{
				return intCallTypeID;
			}
			set
			{
				intCallTypeID = value;
			}
		}	

		/// <summary>
		/// Version is backed by strVersion1 and Version2 by strVersion2, so the property without a
		/// number maps to the field ending in 1.
		/// </summary>
		public string Version
		{
			get
			{
				return strVersion1;
			}
			set
			{
				strVersion1 = value;
			}
		}

		public string Version2
		{
			get
			{
				return strVersion2;
			}
			set
			{
				strVersion2 = value;
			}
		}

	}
}
