/*
 * Holds one staff record for an admin program: the partial class's fields exposed as properties,
 * read-only flags saying which fields are mandatory, helpers that turn C# values into typed
 * SqlParameters, and three queries that return DataTables for grids. Every fetch method works on
 * the one shared objConnection, so Connection must be set first. They also reuse the shared
 * objCommand, objReader and strSQL fields. None of them throws a database error to the caller for
 * the exceptions it catches; each instead records the failure in strErrMsg and strErrType and
 * still returns a table. FetchGridData also reads strAccess, intFilterID and intID, so these must
 * be set before it runs.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace RelateAdmin
{
	public partial class Staff	
	{
		/// <summary>
		/// "All" means no access limit. FetchGridData checks strAccess only when intFilterID is
		/// above zero.
		/// </summary>
		public string strAccess = "All";
		public int intFilterID = 0;
		
		/// <summary>
		/// Starts with no transaction and no record loaded, then calls InitDatabaseFields.
		/// </summary>
		public Staff()
		{
			objTransaction = null;
			// dtNull stands for "no date". AddDateParameter turns any value in year 1 into a
			// database null.
			dtNull = new DateTime(1, 1, 1);
			// While intID stays zero, the Partnerwise and Managerwise filters in FetchGridData
			// contain S.ID = 0, which matches only a staff row whose ID is zero. Set intID before
			// fetching if the current staff member should appear.
			intID = 0;
			
			InitDatabaseFields();
		}

		/// <summary>
		/// All three fetch methods below run on this connection, and each closes it first if it is
		/// open. The object holds one connection, shared by every query it runs.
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
		/// A null image is sent as a database null.
		/// </summary>
		private void AddImageParameter(SqlCommand objCmd, string strParameterName, Image imgValue)
		{
			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Image));
			// ImageConverter.ConvertTo with typeof(byte[]) gives the image in byte form for the
			// Image column. The parameter is added first and then looked up by name so that its
			// Value can be set.
			objCmd.Parameters[strParameterName].Value = imgValue != null ? new ImageConverter().ConvertTo(imgValue, typeof(byte[])) : Convert.DBNull;
		}

		/// <summary>
		/// A DateTime in year 1, such as dtNull, is stored as a database null, so an unset date
		/// never reaches SQL Server as a real value.
		/// </summary>
		private void AddDateParameter(SqlCommand objCmd, string strParameterName, DateTime dtValue)
		{
			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.DateTime));
			// For example, dtNull (1 January of year 1) and the default DateTime value both have
			// Year 1 and go in as DBNull. A date in year 2 or later is sent unchanged.
			objCmd.Parameters[strParameterName].Value = dtValue.Year > 1 ? dtValue : Convert.DBNull;
		}

		/// <summary>
		/// A null or blank string is stored as an empty string, not a database null, and
		/// surrounding spaces are always trimmed off.
		/// </summary>
		private void AddCharParameter(SqlCommand objCmd, string strParameterName, string strValue)
		{
			// A null string gets a VarChar parameter holding "", so the column receives an empty
			// string rather than a database null.
			if(strValue == null )
			{
				objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.VarChar));
				objCmd.Parameters[strParameterName].Value = "";
			}
			else
			{
				// Trimming comes before the length test, so "   " becomes "" and " Smith " is sent
				// as "Smith".
				strValue = strValue.Trim();
				objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.VarChar));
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
				// For example, "  " trims to "" and is sent as DBNull, while " note " is sent as
				// "note".
				strValue = strValue.Trim();
				objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.NText));
				objCmd.Parameters[strParameterName].Value = strValue.Length > 0 ? strValue : Convert.DBNull;
			}
		}

		/// <summary>
		/// The value is sent as given, so zero is stored as 0 and never as a database null, unlike
		/// the date and text helpers above.
		/// </summary>
		private void AddIntParameter(SqlCommand objCmd, string strParameterName, int intValue)
		{
			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Int));
			objCmd.Parameters[strParameterName].Value = intValue;
		}
		/// <summary>
		/// The double goes into a Float parameter unchanged, so 0.0 is stored as 0, not as a
		/// database null.
		/// </summary>
		private void AddDblParameter(SqlCommand objCmd, string strParameterName, double dblValue)
		{
			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Float));
			objCmd.Parameters[strParameterName].Value = dblValue;
		}
	
		/// <summary>
		/// These fields start as false or empty, and the TSAlert, TSFreq, TSTolerance, Sysadm and
		/// ShowLastTenClients properties further down read and write them.
		/// </summary>
		private bool boolTSAlert = false;
		private string strTSFreq = "";
		private string strTSTolerance = "";
		private string strSysadm = "";
		/// <summary>
		/// This field backs ShowLastTenClients, so its name differs from the property's.
		/// </summary>
		private string strLastTen = "";
		/// <summary>
		/// The CallTypeID property reads and writes this same public field, so setting either one
		/// changes both.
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
		/// The date is kept as given. A year-1 value such as dtNull is what AddDateParameter sends
		/// as a database null.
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
		/// Like the other dates here, a year-1 value means no date once it passes through
		/// AddDateParameter.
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

		/// <summary>
		/// Stored exactly as set, with no check against LastChangedOn.
		/// </summary>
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
		/// The backing field is spelled strInformalsalutation, with a lower-case s.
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
		/// Addr11, Addr12, City1, County1, PostCode1 and Country1 share their names with the
		/// columns that FetchGridData reads from the Address join.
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

		/// <summary>
		/// The Addr2x, City2, County2, PostCode2 and Country2 values are not among the columns that
		/// FetchGridData selects.
		/// </summary>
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
		/// The Is...Mandatory properties have getters only. Their backing flags can be changed only
		/// by code inside the class, not through these properties.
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
		/// Cost rates 11 to 19 each have their own flag. The charge-out rate and rate description
		/// groups below use the same numbering.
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
		/// This property and the next four are plain wrappers over the private fields declared
		/// above with their defaults.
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
		/// This wraps the public intCallTypeID field, so a value set through either name is seen
		/// through the other.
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
		/// Version is backed by strVersion1 and Version2 by strVersion2.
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


		/// <summary>
		/// This lists every staff row except group entries, with all values turned into strings. On
		/// error it returns an empty or partly filled table and sets strErrMsg.
		/// </summary>
		public System.Data.DataTable FetchSpecialStaff()
		{
			// The table is created before the try block, so it is returned even when the query
			// fails.
			System.Data.DataTable objTable = new System.Data.DataTable();
			// Under SQL Server's default null handling, a row whose AccessType is null also fails
			// the != test and is left out, along with 'Group' rows.
			strSQL = "SELECT ID, Code, Name from Staff Where AccessType != 'Group'";
		
			try 
			{
				// This overwrites the shared objCommand field that the other fetch methods also
				// use.
				objCommand = new SqlCommand(strSQL, objConnection);
				// The connection is shared, so it is closed before being opened again. An open
				// connection would make Open throw an exception.
				if (objCommand.Connection.State != ConnectionState.Closed)
				{
					objCommand.Connection.Close();
				}
				
				objCommand.Connection.Open();
				objReader = objCommand.ExecuteReader();
				// All three columns are strings, so ToString turns an ID of 10 into "10" and a
				// DBNull value into "".
				objTable.Columns.Add("ID",System.Type.GetType("System.String"));
				objTable.Columns.Add("Code",System.Type.GetType("System.String"));
				objTable.Columns.Add("Name",System.Type.GetType("System.String"));

				while(objReader.Read())
				{
					objTable.Rows.Add(new object[] 
					{objReader["ID"].ToString(),
						 objReader["Code"].ToString(),
						 objReader["Name"].ToString()
					 }
						);

				}
				//close the reader
				objReader.Close();
				// The connection stays open after the reader closes. The next fetch closes it
				// before opening it again.
				objCommand.Dispose();      

			}
			catch(System.Exception e)
			{
				// e.ToString() keeps the exception type and stack trace. FetchGridDataForMailCheck
				// stores only the message.
				strErrMsg = e.ToString();
				strErrType = "System";
			}
			return objTable;		
		}

		/// <summary>
		/// This lists staff whose mail is checked on the server. A null ServerMailCheck counts as
		/// "Yes", so only rows set to some other value are left out.
		/// </summary>
		public System.Data.DataTable FetchGridDataForMailCheck()
		{
			System.Data.DataTable objTable = new System.Data.DataTable();
			// Fill creates the ID, OutOfOffice and Name columns from the result, with the types
			// the database reports, so no columns are added by hand here.
			strSQL = "SELECT ID,OutOfOffice,Name From Staff where ServerMailCheck = 'Yes' or ServerMailCheck is null";
			try 
			{
				// This adapter is local, unlike the shared objCommand and objReader used by the
				// other two fetch methods.
				SqlDataAdapter objDA = new SqlDataAdapter();
				// Fill opens a closed connection and closes it again when it is done, so closing
				// it first lets Fill manage it itself.
				if (objConnection.State != ConnectionState.Closed) objConnection.Close();
				objDA.SelectCommand = new SqlCommand(strSQL, objConnection);
				objDA.Fill(objTable);
			}
			catch(SqlException e)
			{
				// Only SqlException is caught here. Any other exception raised during Fill goes up
				// to the caller, and then no table is returned.
				strErrMsg = e.Message.ToString();
				strErrType = "System";
			}
			return objTable;		
		}

		/// <summary>
		/// This builds the staff grid, with charge, cost, mileage and transfer rates picked by
		/// effective date. It can be limited by strAccess and intFilterID.
		/// </summary>
		public System.Data.DataTable FetchGridData()
		{
			System.Data.DataTable objTable = new System.Data.DataTable();
			// One of the three branches in the read loop assigns Rate, Cost, Mile and Tran on
			// every row, so no rate carries over from the previous row.
			double Rate, Cost, Mile, Tran, AccUnits;
			// These are object rather than DateTime so that they can hold null for an empty date.
			object TakeOnDate, LeavingDate, DateOfBirth;
			// When no filter applies, strFilterList stays empty and each half of the union ends at
			// its UseGradeRate test.
			string strFilterList = "";
			
			// The access filter applies only when both a positive intFilterID and a known
			// strAccess are given. Any other strAccess value, including "All", leaves the list
			// unfiltered.
			if (intFilterID > 0)
			{
				// Partnerwise and Managerwise also keep the row whose ID is intID, so the current
				// staff member always appears alongside the staff they look after. The other
				// limits use only @FilterID.
				if (strAccess == "Staffwise")
					strFilterList = "And S.ID = @FilterID ";
				else if (strAccess == "Partnerwise")
					strFilterList = "And (S.ID = " + intID + " OR S.PartnerID = @FilterID) ";
				else if (strAccess == "Managerwise")
					strFilterList = "And (S.ID = " + intID + " OR S.ManagerID = @FilterID) ";
				else if (strAccess == "Deptwise")
					strFilterList = "And S.DeptID = @FilterID ";
				else if (strAccess == "Officewise")
					strFilterList = "And S.OfficeID = @FilterID ";
			}
			
			// The first half of the union takes rates from the staff row and the second takes them
			// from the staff grade. Both halves must list the same columns in the same order,
			// because the union matches columns by position. The same strFilterList is added to
			// both halves, so the access limit applies to every row.
			strSQL = "SELECT S.ID, S.Code, S.Name, S.AddrID1, S.OfficeID, S.DeptID, S.StaffType, S.GradeID, S.StatusID, S.TakeOnDate, S.LeavingDate, "
				+ "S.DefWIPID, S.AccUnits, S.BudgetOn, S.BudgetCh, S.BudgetNonCh, S.UseGradeRate, S.Rate11, S.Cost11, "
				+ "S.RateDate as RateDate, S.Rate21, S.Cost21, S.Mile1, S.Tran1,"
				+ "S.Mile2, S.Tran2, S.DateOfBirth, S.MaritalStatusID, S.SpouseName, "
				+ "A.Addr11, A.Addr12, A.City1, A.County1, A.PostCode1, A.Country1, "
				+ "S.Phone1, S.Mobile1, S.Fax, S.Email1, S.Web, S.Other1, "
				+ "O.Description as OfficeDesc, D.Description as DeptDesc, "
				+ "SG.Description as StaffGradeDesc, WA.Code as DefWIPCode, "
				+ "SS.Description as StaffStatusDesc, MS.Description as MaritalStatusDesc, "
				+ "AG.Description as AccessGroupDesc, SP.Name as PartnerName, SM.Name as ManagerName, "
				+ "Cast(S.CategoriesDesc as varchar(255)) as CategoriesDesc "
				+ "from Staff S "
				+ "Left Join Address A on S.AddrID1 = A.ID "
				+ "Left Join Office O on S.OfficeID = O.ID "
				+ "Left Join Department D on S.DeptID = D.ID "
				+ "Left Join StaffGrade SG on S.GradeID = SG.ID "
				+ "Left Join StaffStatus SS on S.StatusID = SS.ID "
				+ "Left Join WIPAnalysis WA on S.DefWIPID = WA.ID  " 
				+ "Left Join MaritalStatus MS on S.MaritalStatusID = MS.ID "
				+ "Left Join AccessGroup AG on S.AccessGrpID = AG.ID "
				+ "Left Join Staff SP on S.PartnerID = SP.ID "
				+ "Left Join Staff SM on S.ManagerID = SM.ID "
				+ "Where S.UseGradeRate != 'Yes' " + strFilterList
				+ "Union "
				+ "SELECT S.ID, S.Code, S.Name, S.AddrID1, S.OfficeID, "
				+ "S.DeptID, S.StaffType, S.GradeID, S.StatusID, S.TakeOnDate, "
				+ "S.LeavingDate, S.DefWIPID, S.AccUnits, S.BudgetOn, S.BudgetCh, "
				+ "S.BudgetNonCh, S.UseGradeRate,  SG.Rate11, SG.Cost11, SG.RateDate as RateDate, "
				+ "SG.Rate21, SG.Cost21, SG.Mile1, SG.Tran1,"
				+ "SG.Mile2, SG.Tran2, S.DateOfBirth, S.MaritalStatusID, S.SpouseName, "
				+ "A.Addr11, A.Addr12, A.City1, A.County1, A.PostCode1, A.Country1, "
				+ "S.Phone1, S.Mobile1, S.Fax, S.Email1, S.Web, S.Other1, "
				+ "O.Description as OfficeDesc, D.Description as DeptDesc, "
				+ "SG.Description as StaffGradeDesc, WA.Code as DefWIPCode,"
				+ "SS.Description as StaffStatusDesc, MS.Description as MaritalStatusDesc, "
				+ "AG.Description as AccessGroupDesc, SP.Name as PartnerName, SM.Name as ManagerName, "
				+ "Cast(S.CategoriesDesc as varchar(255)) as CategoriesDesc "
				+ "from Staff S "
				+ "Left Join Address A on S.AddrID1 = A.ID "
				+ "Left Join Office O on S.OfficeID = O.ID "
				+ "Left Join Department D on S.DeptID = D.ID "
				+ "Left Join StaffGrade SG on S.GradeID = SG.ID "
				+ "Left Join StaffStatus SS on S.StatusID = SS.ID "
				+ "Left Join WIPAnalysis WA on S.DefWIPID = WA.ID  " 
				+ "Left Join MaritalStatus MS on S.MaritalStatusID = MS.ID "
				+ "Left Join AccessGroup AG on S.AccessGrpID = AG.ID "
				+ "Left Join Staff SP on S.PartnerID = SP.ID "
				+ "Left Join Staff SM on S.ManagerID = SM.ID "
				+ "Where S.UseGradeRate = 'Yes' " + strFilterList
				+ "Order by S.ID"
				;

			// The halves split on UseGradeRate = 'Yes' and != 'Yes'. A staff row whose
			// UseGradeRate is null matches neither under default null handling, so it is left out
			// of the grid. Casting CategoriesDesc to varchar(255) gives both halves a plain
			// varchar column for the union, and any text longer than 255 characters is cut off.
			try 
			{
				objCommand = new SqlCommand(strSQL, objConnection);
				// The connection is closed first for the same reason as in FetchSpecialStaff,
				// because Open throws on a connection that is already open.
				if (objCommand.Connection.State != ConnectionState.Closed)
				{
					objCommand.Connection.Close();
				}
				// @FilterID is added only when the filter text can name it, and the condition
				// matches the one used to build strFilterList. If the two conditions ever
				// differed, the query would fail for lack of a parameter.
				if (intFilterID > 0 )
				{
					AddIntParameter(objCommand, "@FilterID", intFilterID);
				}
				
				// The connection is opened only after the parameter is bound. The reader then
				// streams the union's rows in S.ID order.
				objCommand.Connection.Open();
				objReader = objCommand.ExecuteReader();
				// The values given to Rows.Add further down are placed by position, so this column
				// order must match that array item for item. AddrID is second here even though the
				// query selects it fourth.
				objTable.Columns.Add("ID",System.Type.GetType("System.String"));
				objTable.Columns.Add("AddrID",System.Type.GetType("System.String"));
				objTable.Columns.Add("Code",System.Type.GetType("System.String"));
				objTable.Columns.Add("Name",System.Type.GetType("System.String"));
				objTable.Columns.Add("StaffType",System.Type.GetType("System.String"));

				// TakeOnDate, LeavingDate and DateOfBirth are typed DateTime, and AccUnits and the
				// rates are typed Double. At those positions Rows.Add needs a DateTime, a double
				// or null, not text.
				objTable.Columns.Add("TakeOnDate",System.Type.GetType("System.DateTime"));
				objTable.Columns.Add("LeavingDate",System.Type.GetType("System.DateTime"));
				objTable.Columns.Add("DefWIPCode",System.Type.GetType("System.String"));
				objTable.Columns.Add("AccUnits",System.Type.GetType("System.Double"));
				objTable.Columns.Add("BudgetOn",System.Type.GetType("System.String"));
				objTable.Columns.Add("BudgetCh",System.Type.GetType("System.String"));

				objTable.Columns.Add("BudgetNonCh",System.Type.GetType("System.String"));
				objTable.Columns.Add("UseGradeRate",System.Type.GetType("System.String"));
				// The Rate11, Cost11, Mile1 and Tran1 columns hold whichever rate set the loop
				// picks, so they keep the set 1 names even when set 2 values are shown.
				objTable.Columns.Add("Rate11",System.Type.GetType("System.Double"));
				objTable.Columns.Add("Cost11",System.Type.GetType("System.Double"));
				objTable.Columns.Add("Mile1",System.Type.GetType("System.Double"));
				objTable.Columns.Add("Tran1",System.Type.GetType("System.Double"));
				objTable.Columns.Add("DateOfBirth",System.Type.GetType("System.DateTime"));

				objTable.Columns.Add("SpouseName",System.Type.GetType("System.String"));
				objTable.Columns.Add("Addr11",System.Type.GetType("System.String"));
				objTable.Columns.Add("Addr12",System.Type.GetType("System.String"));
				objTable.Columns.Add("City1",System.Type.GetType("System.String"));
				objTable.Columns.Add("County1",System.Type.GetType("System.String"));
				objTable.Columns.Add("PostCode1",System.Type.GetType("System.String"));
	
				objTable.Columns.Add("Country1",System.Type.GetType("System.String"));
				objTable.Columns.Add("Phone1",System.Type.GetType("System.String"));
				objTable.Columns.Add("Mobile1",System.Type.GetType("System.String"));
				objTable.Columns.Add("Fax",System.Type.GetType("System.String"));
				objTable.Columns.Add("Email1",System.Type.GetType("System.String"));
				objTable.Columns.Add("Web",System.Type.GetType("System.String"));
	
				objTable.Columns.Add("Other1",System.Type.GetType("System.String"));
				objTable.Columns.Add("OfficeDesc",System.Type.GetType("System.String"));
				objTable.Columns.Add("DeptDesc",System.Type.GetType("System.String"));
				objTable.Columns.Add("StaffGradeDesc",System.Type.GetType("System.String"));
				objTable.Columns.Add("StaffStatusDesc",System.Type.GetType("System.String"));
				objTable.Columns.Add("MaritalStatusDesc",System.Type.GetType("System.String"));
				// This column is filled from strAccessGrpDesc after the "Special" substitution,
				// not straight from the reader.
				objTable.Columns.Add("AccessGroupDesc",System.Type.GetType("System.String"));
				objTable.Columns.Add("PartnerName",System.Type.GetType("System.String"));
				objTable.Columns.Add("ManagerName",System.Type.GetType("System.String"));
				objTable.Columns.Add("CategoriesDesc",System.Type.GetType("System.String"));
				
				// Each row picks its rates, its access group text and its three dates first, then
				// adds one table row.
				while(objReader.Read())
				{
					// Staff on their own rates read S.RateDate and staff on grade rates read
					// SG.RateDate, both through the RateDate alias. An empty date means the set 2
					// rates have no start date, so set 1 stays in use.
					if (objReader["RateDate"].ToString().Trim().Length > 0)
					{
						// The set 2 rates (Rate21, Cost21, Mile2, Tran2) take over from the first
						// day of RateDate. For example, with RateDate 01/04 and today 31/03 set 1
						// is shown, and from 01/04 on set 2 is shown. Going through ToString and
						// back relies on the current culture reading its own date format back in.
						if (Convert.ToDateTime(objReader["RateDate"].ToString()) <= System.DateTime.Today)
						{
							// ConvertString handles every numeric field, whatever text it is
							// given, so null columns from the grade side come through the same
							// way.
							Rate = ConvertString(objReader["Rate21"].ToString());
							Cost = ConvertString(objReader["Cost21"].ToString());
							Mile = ConvertString(objReader["Mile2"].ToString());
							Tran = ConvertString(objReader["Tran2"].ToString());
						}
						else
						{
							// RateDate is set but still in the future, so set 1 stays in use until
							// that day.
							Rate = ConvertString(objReader["Rate11"].ToString());
							Cost = ConvertString(objReader["Cost11"].ToString());
							Mile = ConvertString(objReader["Mile1"].ToString());
							Tran = ConvertString(objReader["Tran1"].ToString());
						}
					}
					else
					{
						// There is no RateDate for this row, so set 1 is used.
						Rate = ConvertString(objReader["Rate11"].ToString());
						Cost = ConvertString(objReader["Cost11"].ToString());
						Mile = ConvertString(objReader["Mile1"].ToString());
						Tran = ConvertString(objReader["Tran1"].ToString());
					}
					// AccUnits goes through the same ConvertString path as the rates, whatever the
					// value of UseGradeRate.
					AccUnits = ConvertString(objReader["AccUnits"].ToString());

					try
					{
						// A staff member with no access group still comes back with a null
						// AccessGroupDesc through the left join. That empty value is then shown as
						// "Special".
						strAccessGrpDesc = objReader["AccessGroupDesc"].ToString().Trim(); //can be null
					}
					catch
					{
						// If reading the column fails, for example because it is absent from the
						// result, the value falls back to empty, which the next line turns into
						// "Special".
						strAccessGrpDesc = "";					
					}
					// strAccessGrpDesc is a class field, not a local, so after the loop it still
					// holds the last row's value.
					if (strAccessGrpDesc.Length == 0) strAccessGrpDesc = "Special";
					
					// Empty dates go in as null rather than a date, so the DateTime columns hold
					// DBNull and the grid shows a blank cell.
					if (objReader["TakeOnDate"].ToString().Trim().Length > 0)
						TakeOnDate = Convert.ToDateTime(objReader["TakeOnDate"].ToString()); 
					else
						TakeOnDate = null;
					// LeavingDate and DateOfBirth go through the same ToString and
					// Convert.ToDateTime round trip as TakeOnDate, so the same culture dependence
					// applies.
					if (objReader["LeavingDate"].ToString().Trim().Length > 0)
						LeavingDate = Convert.ToDateTime(objReader["LeavingDate"].ToString()); 
					else
						LeavingDate = null;
					if (objReader["DateOfBirth"].ToString().Trim().Length > 0)
						DateOfBirth = Convert.ToDateTime(objReader["DateOfBirth"].ToString()); 
					else
						DateOfBirth = null;
	
					// Each item lines up with the column of the same position added above. For
					// example, AddrID1 comes second to fill AddrID, and Rate comes fourteenth to
					// fill Rate11. The selected MaritalStatusID has no column and is not passed.
					objTable.Rows.Add(new object[] 
					{objReader["ID"].ToString(),
						 objReader["AddrID1"].ToString(),
						 objReader["Code"].ToString(),
						 objReader["Name"].ToString(),
						 objReader["StaffType"].ToString(),
						 TakeOnDate,LeavingDate,
						 objReader["DefWIPCode"].ToString(),
						 AccUnits,
						 objReader["BudgetOn"].ToString(),
						 objReader["BudgetCh"].ToString(),
						 objReader["BudgetNonCh"].ToString(),
						 objReader["UseGradeRate"].ToString(),
						 Rate,
						 Cost,
						 Mile,
						 Tran,
						 DateOfBirth,
						 objReader["SpouseName"].ToString(),
						 objReader["Addr11"].ToString(),
						 objReader["Addr12"].ToString(),
						 objReader["City1"].ToString(),
						 objReader["County1"].ToString(),
						 objReader["PostCode1"].ToString(),
						 
						 objReader["Country1"].ToString(),
						 objReader["Phone1"].ToString(),
						 objReader["Mobile1"].ToString(),
						 objReader["Fax"].ToString(),
						 objReader["Email1"].ToString(),
						 objReader["Web"].ToString(),
						 
						 objReader["Other1"].ToString(),
						 objReader["OfficeDesc"].ToString(),
						 objReader["DeptDesc"].ToString(),
						 objReader["StaffGradeDesc"].ToString(),
						 objReader["StaffStatusDesc"].ToString(),
						 objReader["MaritalStatusDesc"].ToString(),
						 strAccessGrpDesc,
						 objReader["PartnerName"].ToString(),
						 objReader["ManagerName"].ToString(),
						 objReader["CategoriesDesc"].ToString()
					 }
						);
				}
				//close the reader
				objReader.Close();
				// As in FetchSpecialStaff, the connection is left open here and is closed by the
				// next fetch.
				objCommand.Dispose();      
			}
			catch(System.Exception e)
			{
				// Rows added before the failure stay in the table, so the caller must check
				// strErrMsg to know whether the list is complete.
				strErrMsg = e.ToString();
				strErrType = "System";
			}
			// The table is returned in every case, including after a caught error, when it may be
			// empty or hold only the rows read before the failure.
			return objTable;
		}
	}
}
